using System;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public partial class FormServicePassword : System.Windows.Forms.Form
	{
		// The form needs access to the Mainform to refresh the name in the windows titlebar
		// once the password has been checked.
		private MainForm m_Mainform;

		public FormServicePassword(MainForm mainform)
		{
			m_Mainform = mainform;
			InitializeComponent();
			this.Icon = Resource.logo;
			TextBoxPassword.Select();
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			Globals.Preferences.ServicePassword = TextBoxPassword.Text;
			Globals.Preferences.Save();

			if (Globals.USB_Key.CheckServicePassword()) MessageBox.Show(L.s("FORM_TOOLPASS_OK"));
			else MessageBox.Show(L.s("FORM_TOOLPASS_KO"));

			if (!Globals.USB_Key.Check())
			{
				Globals.IsDemo = true;
			}
			else
			{
				Globals.IsDemo = false;
			}

			// Updating title Bar
			m_Mainform.AddNameOnBar();
			this.DialogResult = DialogResult.OK;
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
