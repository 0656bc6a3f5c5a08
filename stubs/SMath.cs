// A plain stand-in for the host program's SMath assemblies: only the members that the plug-in,
// the example and the tests call. The host itself (worksheet, evaluation engine) is not rebuilt.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using SMath.Controls;
using SMath.Math;

namespace SMath.Manager
{
	public class Language
	{
		public string Abbr;
		public Dictionary<int, string> StringsGUI = new Dictionary<int, string>();
	}

	public class SessionProfile
	{
		public Language CurrentLanguage = new Language();
	}

	public interface IPluginCustomRegion : IDisposable { }

	public enum MenuButtonBehavior { None, ToolBarButton }

	public class MenuButton
	{
		public string Text;
		public MenuButtonBehavior Behavior;
		public Bitmap Icon;
		public Action<MenuButtonArgs> Action;
		public List<MenuButton> Children = new List<MenuButton>();
		public MenuButton(string text) { Text = text; }
		public void AppendChild(MenuButton child) { Children.Add(child); }
	}

	public class MenuButtonArgs
	{
		public SessionProfile SessionProfile;
		public RegionBase CurrentRegion;
	}

	public class MenuContext
	{
		public SessionProfile SessionProfile;
	}

	public class DragAndDropFileType { }
	public class FileParsingContext { }

	public class StorageWriter
	{
		public XmlWriter Writer;
	}

	public class StorageReader
	{
		public XmlReader Reader;
	}
}

namespace SMath.Controls
{
	using SMath.Manager;

	public enum ElementPosition { Top, Bottom }

	public class KeyEventOptions { }
	public class MouseEventOptions { }

	public class PaintEventOptions
	{
		public System.Drawing.Graphics Graphics;
	}

	public class RegionBase
	{
		public SessionProfile SessionProfile;
		public Color BackColor;
		public bool Border, Focused;
		public Size Size;
		public event EventHandler Invalidated;

		public RegionBase(SessionProfile sessionProfile) { SessionProfile = sessionProfile; }
		protected RegionBase(RegionBase region) : this(region.SessionProfile) { Size = region.Size; }

		public virtual RegionBase Clone() { return (RegionBase)MemberwiseClone(); }
		public void Invalidate() { Invalidated?.Invoke(this, EventArgs.Empty); }
		public virtual void ToXml(StorageWriter storage, FileParsingContext parsingContext) { }
		public virtual void FromXml(StorageReader storage, FileParsingContext parsingContext) { }
		public virtual void OnKeyDown(KeyEventOptions e) { }
		public virtual void OnKeyUp(KeyEventOptions e) { }
		public virtual void OnMouseDown(MouseEventOptions e) { }
		public virtual void OnMouseUp(MouseEventOptions e) { }
		public virtual void OnPaint(PaintEventOptions e) { }
	}

	/// <summary>An evaluable region painted as its canvas of type T, with a math region.</summary>
	public class RegionHolder<T> : RegionBase where T : RegionBase
	{
		public Term[] Terms = new Term[0];
		public T canv;
		public RegionBase math;
		public bool DrawBase;
		public ElementPosition DescriptionLocation;

		public RegionHolder(SessionProfile sessionProfile) : base(sessionProfile)
		{
			canv = (T)Activator.CreateInstance(typeof(T), sessionProfile);
			math = new RegionBase(sessionProfile);
		}

		public RegionHolder(RegionHolder<T> region) : base(region)
		{
			Terms = region.Terms;
			canv = (T)region.canv.Clone();
			math = region.math.Clone();
		}

		public virtual void OnEvaluation(Store store) { }

		public override void OnPaint(PaintEventOptions e) { canv.OnPaint(e); }
	}
}

namespace SMath.Math
{
	public class Term
	{
		public string Text;
		public Term(string text) { Text = text; }
	}

	public class Entry
	{
		public Term[] Terms;
		public static Entry Create(Term[] terms) { return new Entry { Terms = terms }; }
	}

	/// <summary>The worksheet's definitions: a name gives its value, a number itself.</summary>
	public class Store : Dictionary<string, object>
	{
		public object Evaluate(Entry entry)
		{
			string text = string.Concat(entry.Terms.Select(t => t.Text));
			if (TryGetValue(text, out object value))
				return value;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
				return number;
			throw new ArgumentException("Not defined: " + text);
		}
	}
}

namespace SMath.Drawing.Graphics
{
	public static class Specifics
	{
		public static T BitmapFromNativeImage<T>(Image image) where T : Image { return (T)image; }
	}
}
