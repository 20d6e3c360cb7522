using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Program-wide settings, tables and services, set up once by Init() at start.
	/// </summary>
	internal static class Globals
	{
		public static ApplicationPreferences Preferences;
		public static USBKey USB_Key;
		public static SmartUSB Smart;

		public static bool IsDemo = true;
		public static bool IsCommandLineFile = false;
		public static string CommandLineFile = "";
		public static string LanguageCode = "en";
		public static string HelpFile;

		// Values are the indexes of the same names in RGBOrder; they are saved in project files.
		public const int RGB_ORDER_RGB = 0;
		public const int RGB_ORDER_RBG = 1;
		public const int RGB_ORDER_GRB = 2;
		public const int RGB_ORDER_GBR = 3;
		public const int RGB_ORDER_BRG = 4;
		public const int RGB_ORDER_BGR = 5;
		public static readonly string[] RGBOrder = { "RGB", "RBG", "GRB", "GBR", "BRG", "BGR" };

		// Channel modes of a controller: channels x LEDs per channel. The five normal modes fill
		// at most the 11520 data bytes of a frame (3840 LEDs); mode 5 is the SMART controller.
		public static readonly string[] ChannelModeText = { "4 x 960", "8 x 480", "16 x 240", "2 x 1920", "1 x 3840", "SMART1024" };
		public static readonly int[] ChannelNumbers = { 4, 8, 16, 2, 1, 1 };
		public static readonly int[] ChannelLength = { 960, 480, 240, 1920, 3840, 1024 };

		public static readonly Color[] ChannelColors =
		{
			Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta, Color.Orange, Color.White,
			Color.DeepPink, Color.SpringGreen, Color.DodgerBlue, Color.Gold, Color.Turquoise, Color.Violet, Color.Coral, Color.Silver
		};
		public static readonly Color[] ChannelTextColors =
		{
			Color.White, Color.Black, Color.White, Color.Black, Color.Black, Color.White, Color.Black, Color.Black,
			Color.White, Color.Black, Color.White, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black
		};
		public static readonly Color[] ControllerColors =
		{
			Color.DarkRed, Color.DarkGreen, Color.DarkBlue, Color.DarkOrange, Color.DarkCyan, Color.DarkMagenta, Color.Olive, Color.SaddleBrown
		};
		public static readonly int nControllerColors = ControllerColors.Length;

		public static void Init()
		{
			Preferences = new ApplicationPreferences();
			// Mono's settings provider saves a setting still at its default as an empty value, so
			// each one is set once to its own value.
			foreach (SettingsProperty property in Preferences.Properties)
			{
				Preferences[property.Name] = Preferences[property.Name];
			}
			LanguageCode = (Preferences.LanguageCode == "it") ? "it" : "en";
			L.Init_Languages_Strings();
			HelpFile = Path.Combine(Application.StartupPath, "EasyLightStudio.chm");
			USB_Key = new USBKey();
			Smart = new SmartUSB();
		}
	}
}
