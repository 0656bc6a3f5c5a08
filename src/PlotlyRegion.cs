/*
 * Registers the plot region with the host as a plugin. It creates new regions from a toolbar
 * button in a menu group and adds a context-menu entry that opens the format dialog. At Initialize
 * it copies the embedded page and script resources to files beside the plugin assembly,
 * overwriting earlier copies. Any failure there is swallowed, so loading continues. No
 * drag-and-drop file types or clipboard formats are offered.
 */
using System;
using System.IO;
using System.Reflection;
using SMath.Controls;
using SMath.Manager;

namespace plotlyns
{
	public class PlotlyRegion : IPluginCustomRegion
	{
		#region Members
		public string Page
		{
			get { return "index.html"; }
		}

		public string PlotlyJS
		{
			get { return "plotly-latest.min.js"; }
		}

		public static Assembly ExecAssembly
		{
			get { return Assembly.GetExecutingAssembly(); }
		}

		public String CurrentDir
		{
			// CodeBase is a URI; Uri.LocalPath turns it into a file path before the directory is
			// taken.
			get { return Path.GetDirectoryName(new Uri(ExecAssembly.CodeBase).LocalPath); }
		}

		public static string LogFile
		{
			// Same path with the extension swapped, e.g. C:\p\x.dll becomes C:\p\x.log.
			get { return Path.ChangeExtension(new Uri(ExecAssembly.CodeBase).LocalPath, ".log"); }
		}

		/// <summary>
		/// Null until Initialize sets it to an empty array.
		/// </summary>
		public DragAndDropFileType[] DragAndDropFileTypes { get; private set; }

		public bool IsCurrentClipboardSupported
		{
			get { return false; }
		}
		public Type RegionType
		{
			get { return typeof(Plotly); }
		}
		public string[] SupportedClipboardFormats
		{
			get { return new string[0]; }
		}
		public string TagName { get; } = "plotly";

		#endregion

		#region Methods
		public RegionBase CreateNew(SessionProfile sessionProfile)
		{
			return new Plotly(sessionProfile);
		}

		/// <summary>
		/// Adds items to the main context menu.
		/// </summary>
		public MenuButton[] GetContextMenuItems(MenuContext context)
		{
			// The label is Russian when the current language abbreviation is RUS, and English
			// otherwise.
			MenuButton formatButton =
				new MenuButton(context.SessionProfile.CurrentLanguage.Abbr == "RUS" ? "Формат..." : "Format...");
			
			// The action casts the current region to Plotly and opens its format dialog.
			formatButton.Action = delegate(MenuButtonArgs args)
			{
				((Plotly)args.CurrentRegion).ShowFormatDialog();
			};
	
			return new[] {formatButton};
		}


		/// <summary>
		/// Adds items to the program's main menu.
		/// </summary>
		public MenuButton[] GetMenuItems(SessionProfile sessionProfile)
		{
			MenuButton itemPlotlyRegion = new MenuButton("Plotly");
			itemPlotlyRegion.Behavior = MenuButtonBehavior.ToolBarButton;
			itemPlotlyRegion.Icon = SMath.Drawing.Graphics.Specifics.BitmapFromNativeImage<System.Drawing.Bitmap>(Properties.Resources.icon);
            itemPlotlyRegion.Action = delegate(MenuButtonArgs args)
			{
				// Stores a fresh region, built with the session profile of the click, in
				// args.CurrentRegion.
				args.CurrentRegion = CreateNew(args.SessionProfile);
			};

			// The group label comes from the host's GUI string table at index 151.
			MenuButton itemGroup = new MenuButton(sessionProfile.CurrentLanguage.StringsGUI[151]);
			itemGroup.AppendChild(itemPlotlyRegion);

			return new[] {itemGroup};
		}


		public void Initialize()
		{
			DragAndDropFileTypes = new DragAndDropFileType[0];
			
			// The empty catch swallows any exception, so startup never fails here. A failure while
			// writing the page also skips the script extraction.
			try
			{
				// extract html file
				string resourceName = Array.Find(ExecAssembly.GetManifestResourceNames(), s => s.EndsWith(Page));
				// Array.Find returns the first resource name ending in the page name, or null when
				// none does, in which case the write below is skipped.
				string filePath = Path.Combine(CurrentDir, Page);

				{
					// The file is written afresh at each start, so a copy cut short by an earlier
					// failure is replaced; it is written only when the resource was found.
					if (!String.IsNullOrEmpty(resourceName))
					using (var exportFileStream = File.Create(filePath))
					{
						// The lookup can return null, hence the null-conditional seek and the
						// guarded copy.
						var resourcesStream = ExecAssembly.GetManifestResourceStream(resourceName);
						resourcesStream?.Seek(0, SeekOrigin.Begin);
						if (resourcesStream != null)
							resourcesStream.CopyTo(exportFileStream);
					}
				}



				// extract javascript file
				resourceName = Array.Find(ExecAssembly.GetManifestResourceNames(), s => s.EndsWith(PlotlyJS));
				// Same steps for the script. If this step fails, the page written above stays on
				// disk.
				filePath = Path.Combine(CurrentDir, PlotlyJS);

				{
					if (!String.IsNullOrEmpty(resourceName))
						using (var exportFileStream = File.Create(filePath))
						{
							var resourcesStream = ExecAssembly.GetManifestResourceStream(resourceName);
							resourcesStream?.Seek(0, SeekOrigin.Begin);
							if (resourcesStream != null)
								resourcesStream.CopyTo(exportFileStream);
						}
				}
			}
			catch { }
		}

		/// <summary>
		/// Nothing is released here, and the extracted files are left in place.
		/// </summary>
		public void Dispose()
		{

		}

		#endregion
	}
}
