/*
 * Exposes the PIM application settings as static properties: font, window size, panel hidden flags
 * and splitter positions each read and write one field of PimSettings.Default, and Save hands
 * persisting to that settings object. Callers change values through these properties and then call
 * Save to keep them.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Zalvifen
{
	public class PimSettingsStore
	{
		public static Font PimFont {
			get{ return Zalvifen.Pim.PimSettings.Default.Font ;}
			set{ Zalvifen.Pim.PimSettings.Default.Font = value ;}
		}
		public static Color DefaultBackColor {
			get{ return ColorTheme.LightBlue;}
			set{Zalvifen.Pim.PimSettings.Default.defaultbackcolor = value;}
		}
		public static Size WindowSize {
			get{ return Zalvifen.Pim.PimSettings.Default.pimWinSize;}
			set{ Zalvifen.Pim.PimSettings.Default.pimWinSize = value;}
		}
		public static bool FolderListHidden {
			get{ return Zalvifen.Pim.PimSettings.Default.folderListHidden;}
			set{ Zalvifen.Pim.PimSettings.Default.folderListHidden = value; }
		}
		public static bool DataListHidden {
			get{ return Zalvifen.Pim.PimSettings.Default.dataListHidden;}
			set{ Zalvifen.Pim.PimSettings.Default.dataListHidden = value; }
		}
		public static int NavBarSplitterPos {
			get{ return Zalvifen.Pim.PimSettings.Default.navBarSplitterPos;}
			set{ Zalvifen.Pim.PimSettings.Default.navBarSplitterPos = value; }
		}
		public static int MainSplitterPos {
			get{ return Zalvifen.Pim.PimSettings.Default.mainSplitterPos;}
			set{ Zalvifen.Pim.PimSettings.Default.mainSplitterPos = value; }
		}

		public static void Save(){
			Zalvifen.Pim.PimSettings.Default.Save();
		}
	}
}
