/*
 * Dialog that collects a new controller's channel mode, address and colour order; after a
 * DialogResult.OK the caller reads the public fields channel_mode_index, address and rgb_order. A
 * smart project offers only channel mode 5 and other projects offer modes 0 to 4. The address box
 * starts at the lowest address not yet in ControllersMap.
 */
using System;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public partial class FormAddController : System.Windows.Forms.Form
	{
		private Project m_Project;

		public int channel_mode_index;
		public int address;
		public int rgb_order;

        public FormAddController(Project project)
		{
			InitializeComponent();
			m_Project = project;

		    if (m_Project.IsSmart)
		    {
		        ComboChannels.Items.Add(Globals.ChannelModeText[5]);
		        ComboChannels.SelectedIndex = 0;
		        channel_mode_index = 5;
		        Text = Text + "<SMART>";
		    }
		    else
		    {
		        for (int i = 0; i < 5; ++i)
		        {
		            ComboChannels.Items.Add(Globals.ChannelModeText[i]);
		        }
		        ComboChannels.SelectedIndex = 0;
		        channel_mode_index = 0;
		    }

            for (int i = 0; i < Globals.RGBOrder.Length; ++i)
            {
                ComboRGB.Items.Add(Globals.RGBOrder[i]);
            }
            ComboRGB.SelectedIndex = Globals.RGB_ORDER_RGB;

            // search for free address
            int a;
            // There are Count+1 candidates against Count keys, so a free value is found by a=Count
            // at the latest; e.g. keys {0,1,3} give 2, and keys {0,1,2} give 3.
            for (a = 0; a < m_Project.ControllersMap.Count; ++a)
            {
                if (!m_Project.ControllersMap.ContainsKey(a)) break;
            }
            TextBoxAddress.Text = a.ToString();

            Icon = Resource.logo;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
		    if (m_Project.IsSmart)
		    {
		        // The single item in the smart list stands for mode 5, so its SelectedIndex (0)
		        // cannot be used as the mode.
		        channel_mode_index = 5;
		    }
		    else
		    {
                channel_mode_index = ComboChannels.SelectedIndex;
		    }

            if (!int.TryParse(TextBoxAddress.Text, out address))
            {
                MessageBox.Show(L.s("WORD_Error"));
                return;
            }
            rgb_order = ComboRGB.SelectedIndex;

			if (m_Project.ControllersMap.ContainsKey(address))
			{
				MessageBox.Show(String.Format(L.s(""), address.ToString()), L.s("WORD_Error"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

        private void FormAddController_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                Help.ShowHelp(this, Globals.HelpFile, "add_controller.htm#add");
        }
    }
}
