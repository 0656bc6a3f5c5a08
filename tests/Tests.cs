/*
 * xUnit tests that drive the plug-in as the host would. Each test gets its region from the menu's
 * only button. The tests cover the files Initialize writes, menu captions, repainting on mouse-up,
 * evaluation of a matrix into traces, and the persistence of Layout.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using plotlyns;
using SMath.Controls;
using SMath.Manager;
using SMath.Math;
using Xunit;

public class Tests
{
	readonly PlotlyRegion plugin = new PlotlyRegion();
	/// <summary>
	/// xUnit builds a new instance for each test, so changing this profile's language does not
	/// carry into other tests.
	/// </summary>
	readonly SessionProfile profile = new SessionProfile { CurrentLanguage = { StringsGUI = { [151] = "Insert" } } };

	Plotly Insert()
	{
		MenuButtonArgs args = new MenuButtonArgs { SessionProfile = profile };
		plugin.GetMenuItems(profile)[0].Children[0].Action(args);
		// The button's action stores the region it creates in args.CurrentRegion.
		return (Plotly)args.CurrentRegion;
	}

	[Fact]
	public void InitializeWritesPageAndScriptOverACopyCutShort()
	{
		string page = Path.Combine(plugin.CurrentDir, plugin.Page), script = Path.Combine(plugin.CurrentDir, plugin.PlotlyJS);
		// Cutting the page short and deleting the script checks that Initialize rewrites both
		// files.
		File.WriteAllText(page, "<html");
		File.Delete(script);
		plugin.Initialize();
		Assert.Contains(plugin.PlotlyJS, File.ReadAllText(page));
		Assert.True(new FileInfo(script).Length > 1000000);
	}

	[Fact]
	public void MenuGroupHoldsPlotlyButtonThatInsertsRegion()
	{
		// Single throws unless there is exactly one group holding exactly one button.
		MenuButton group = plugin.GetMenuItems(profile).Single(), button = group.Children.Single();
		Assert.Equal("Insert", group.Text);
		Assert.Equal("Plotly", button.Text);
		Assert.Equal(MenuButtonBehavior.ToolBarButton, button.Behavior);
		Assert.NotNull(button.Icon);
		Assert.IsType<Plotly>(Insert());
	}

	[Fact]
	public void SecondMouseUpRepaints()
	{
		Plotly region = Insert();
		int repaints = 0;
		region.Invalidated += delegate { repaints++; };
		// The first mouse-up raises no Invalidated event, and the second raises exactly one.
		region.OnMouseUp(null);
		Assert.Equal(0, repaints);
		region.OnMouseUp(null);
		Assert.Equal(1, repaints);
	}

	[Fact]
	public void EvaluationPlotsFurtherColumnsAgainstFirst()
	{
		Plotly region = Insert();
		region.Terms = new[] { new Term("M") };
		// The first column 1,2,3 is x for every trace, and columns two and three become y values
		// 2,4.5,6 and 3,-6,9.
		region.OnEvaluation(new Store { ["M"] = new double[,] { { 1, 2, 3 }, { 2, 4.5, -6 }, { 3, 6, 9 } } });
		Assert.Equal("[{\"x\":[1,2,3],\"y\":[2,4.5,6]},{\"x\":[1,2,3],\"y\":[3,-6,9]}]", region.canv.Traces);

		region = Insert();
		// "2" is not in the store, so Evaluate parses it as the number 2. Evaluation then throws,
		// and Traces stays "[]".
		region.Terms = new[] { new Term("2") };
		Assert.Throws<ArgumentException>(() => region.OnEvaluation(new Store()));
		Assert.Equal("[]", region.canv.Traces);
	}

	[Fact]
	public void FormatCaptionFollowsLanguageAndListsLayoutAlone()
	{
		MenuContext context = new MenuContext { SessionProfile = profile };
		Assert.Equal("Format...", plugin.GetContextMenuItems(context)[0].Text);
		// "RUS" switches the caption to Russian.
		profile.CurrentLanguage.Abbr = "RUS";
		Assert.Equal("Формат...", plugin.GetContextMenuItems(context)[0].Text);

		Canvas canvas = Insert().canv;
		PropertyDescriptorCollection settings = TypeDescriptor.GetConverter(canvas).GetProperties(canvas);
		// The canvas's type converter lists Layout as its only setting.
		Assert.Equal("Layout", settings.Cast<PropertyDescriptor>().Single().Name);
	}

	[Fact]
	public void LayoutSurvivesSaveLoadAndClone()
	{
		Plotly region = Insert(), loaded = Insert();
		region.canv.Layout = "{\"title\":\"T\"}";
		// DescriptionLocation is checked only on the clone, not after loading.
		region.DescriptionLocation = ElementPosition.Top;
		StringWriter xml = new StringWriter();
		using (XmlWriter writer = XmlWriter.Create(xml))
		{
			writer.WriteStartElement(plugin.TagName);
			region.ToXml(new StorageWriter { Writer = writer }, new FileParsingContext());
		}
		XmlReader reader = XmlReader.Create(new StringReader(xml.ToString()));
		// MoveToContent puts the reader on the saved element, so FromXml can read its attributes.
		reader.MoveToContent();
		loaded.FromXml(new StorageReader { Reader = reader }, new FileParsingContext());
		Assert.Equal(region.canv.Layout, loaded.canv.Layout);

		Plotly clone = (Plotly)region.Clone();
		Assert.Equal(region.canv.Layout, clone.canv.Layout);
		Assert.Equal(ElementPosition.Top, clone.DescriptionLocation);
	}
}
