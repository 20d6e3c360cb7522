/*
 * Drives four dialogs without showing them: controller edit, controller swap, language and desktop
 * colours. Each test finds child controls by name, sets their values, then calls the dialog's read
 * or OK method and checks the values or saved preferences it leaves. Tests that change saved
 * preferences put the old values back in a finally block, so later tests read the settings they
 * began with.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EasyLightStudio;
using Xunit;

// Test classes share Globals (preferences, language strings), which Globals.Init() rebuilds in each
// class's constructor, so the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
	public class ControllerDialogTests
	{
		public ControllerDialogTests()
		{
			Globals.Init();
		}

		private static T Find<T>(Form form, string name) where T : Control
		{
			// Searches only the form's direct children and takes the first match; a name that is
			// not found throws on the index.
			return (T)form.Controls.Find(name, false)[0];
		}

		private static Project ProjectWith(bool smart, params int[] addresses)
		{
			Project project = new Project();
			project.CreateNew(4, 4, smart);
			foreach (int a in addresses)
			{
				// The first argument is 5 in a SMART project and 0 otherwise; the SMART edit test
				// expects 5 back as the channel mode index.
				project.AddController(smart ? 5 : 0, a, Globals.RGB_ORDER_RGB);
			}
			return project;
		}

		[Fact]
		public void EditRefusesTakenAddressAndReturnsNewValues()
		{
			FormEditController form = new FormEditController(ProjectWith(false, 1, 2), 1);
			TextBox address = Find<TextBox>(form, "TextBoxAddress");
			address.Text = "2";
			// A non-null result means the values were refused, here because address 2 belongs to
			// the other controller; on null the New* properties hold the accepted values.
			Assert.NotNull(form.ReadValues());
			address.Text = "5";
			Find<ComboBox>(form, "ComboChannels").SelectedIndex = 3;
			Find<ComboBox>(form, "ComboRGB").SelectedIndex = Globals.RGB_ORDER_BGR;
			Assert.Null(form.ReadValues());
			Assert.Equal((5, 3, Globals.RGB_ORDER_BGR), (form.NewAddress, form.NewChannelModeIndex, form.NewRGBOrder));

			// Its own address is not taken, and a SMART project keeps the SMART mode.
			form = new FormEditController(ProjectWith(true, 1, 2), 1);
			// Address 1 is the edited controller's own, so it is accepted unchanged.
			Assert.Null(form.ReadValues());
			Assert.Equal((1, 5), (form.NewAddress, form.NewChannelModeIndex));
		}

		[Fact]
		public void SwapReturnsChosenController()
		{
			Project project = ProjectWith(false, 1, 2, 3);
			FormControllerSwap form = new FormControllerSwap(project, project.ControllersMap[2]);
			ListBox list = Find<ListBox>(form, "ListBoxControllers");
			// Controller 2 is the one being swapped, so only the other two are listed, and index 1
			// picks address 3.
			Assert.Equal(new object[] { "SIGI-0001", "SIGI-0003" }, list.Items.Cast<object>());
			list.SelectedIndex = 1;
			form.ButtonOK_Click(null, EventArgs.Empty);
			Assert.Same(project.ControllersMap[3], form.SelectedController);
			Assert.Equal(DialogResult.OK, form.DialogResult);
		}

		[Fact]
		public void LanguageSwitchesTextsToItalian()
		{
			string saved = Globals.Preferences.LanguageCode;
			try
			{
				Globals.LanguageCode = "en";
				L.Init_Languages_Strings();
				Assert.Equal("Cancel", L.s("WORD_Cancel"));
				FormLanguage form = new FormLanguage();
				Find<ComboBox>(form, "ComboLanguage").SelectedIndex = 1;
				form.ButtonOK_Click(null, EventArgs.Empty);
				Assert.Equal("Annulla", L.s("WORD_Cancel"));
				// Reloading from storage shows that OK saved the choice, not only set it in
				// memory.
				Globals.Preferences.Reload();
				Assert.Equal(("it", "it"), (Globals.LanguageCode, Globals.Preferences.LanguageCode));
			}
			finally
			{
				Globals.Preferences.LanguageCode = saved;
				Globals.Preferences.Save();
				// Rebuilds the language strings for the restored code.
				Globals.Init();
			}
		}

		[Fact]
		public void DesktopColoursAreSaved()
		{
			Color top = Globals.Preferences.ScreenGradient1, bottom = Globals.Preferences.ScreenGradient2;
			try
			{
				FormDesktopColor form = new FormDesktopColor(null, null, null);
				Find<Button>(form, "ButtonColor1").BackColor = Color.FromArgb(1, 2, 3);
				Find<Button>(form, "ButtonColor2").BackColor = Color.FromArgb(4, 5, 6);
				form.ButtonOK_Click(null, EventArgs.Empty);
				Globals.Preferences.Reload();
				// ToArgb is compared because Color equality also looks at the colour's name, which
				// a reloaded value may not share.
				Assert.Equal((Color.FromArgb(1, 2, 3).ToArgb(), Color.FromArgb(4, 5, 6).ToArgb()),
					(Globals.Preferences.ScreenGradient1.ToArgb(), Globals.Preferences.ScreenGradient2.ToArgb()));
			}
			finally
			{
				Globals.Preferences.ScreenGradient1 = top;
				Globals.Preferences.ScreenGradient2 = bottom;
				Globals.Preferences.Save();
			}
		}
	}
}
