/*
 * Opens on the controller stored under the given address in the project's ControllersMap. It fills
 * the address text, the channel mode list and the RGB order list from that controller. OK runs
 * ReadValues, which copies the choices into the public New* fields and checks the address. On an
 * error a message box is shown and the dialog stays open; otherwise it closes with OK. The
 * controller itself is not changed here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Edits the address, channel mode and RGB order of one controller. The caller applies the
	/// values left in NewAddress, NewChannelModeIndex and NewRGBOrder after OK.
	/// </summary>
	public class FormEditController : System.Windows.Forms.Form
	{
		private Project m_Project;
		/// <summary>
		/// The address the form opened with, so ReadValues can tell an unchanged address from one
		/// already taken.
		/// </summary>
		private int m_Address;

		public int NewAddress;
		public int NewChannelModeIndex;
		public int NewRGBOrder;

		public FormEditController(Project project, int address)
		{
			InitializeComponent();
			m_Project = project;
			m_Address = address;
			Controller controller = m_Project.ControllersMap[address];

			Text = L.s("FORM_EDITCTR_TITLE") + " " + controller.Name;
			label1.Text = L.s("FORM_EDITCTR_ADDRESS");
			label2.Text = L.s("WORD_Channels");
			label3.Text = L.s("WORD_OrderRGB");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			// As in FormAddController, a SMART project offers only the SMART mode.
			if (m_Project.IsSmart)
			{
				// Mode 5 is the only SMART entry, so the list holds one item at index 0, and
				// ReadValues maps it back to 5.
				ComboChannels.Items.Add(Globals.ChannelModeText[5]);
				ComboChannels.SelectedIndex = 0;
				Text = Text + " <SMART>";
			}
			else
			{
				// The first five modes fill the list in order, so a list index equals the mode
				// index and ChannelModeIndex can be used directly as SelectedIndex.
				for (int i = 0; i < 5; ++i)
				{
					ComboChannels.Items.Add(Globals.ChannelModeText[i]);
				}
				ComboChannels.SelectedIndex = controller.ChannelModeIndex;
			}

			for (int i = 0; i < Globals.RGBOrder.Length; ++i)
			{
				ComboRGB.Items.Add(Globals.RGBOrder[i]);
			}
			// RGBOrder entries are listed in array order, so RGB_Order serves directly as the list
			// index.
			ComboRGB.SelectedIndex = controller.RGB_Order;
			TextBoxAddress.Text = address.ToString();

			Icon = Resource.logo;
		}

		/// <summary>
		/// Reads the controls into the New* fields. Returns the error text, or null when the
		/// address is a number that no other controller has.
		/// </summary>
		internal string ReadValues()
		{
			NewChannelModeIndex = m_Project.IsSmart ? 5 : ComboChannels.SelectedIndex;
			NewRGBOrder = ComboRGB.SelectedIndex;

			if (!int.TryParse(TextBoxAddress.Text, out NewAddress))
			{
				return L.s("FORM_EDITCTR_ADDR_ERR");
			}
			// The caller adds the controller under the new address, which must not be taken.
			if (NewAddress != m_Address && m_Project.ControllersMap.ContainsKey(NewAddress))
			{
				return String.Format(L.s("FORM_EDITCTR_ADDR_USED"), NewAddress);
			}
			return null;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			string error = ReadValues();
			if (error != null)
			{
				MessageBox.Show(error, L.s("WORD_Error"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void FormEditController_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "add_controller.htm");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			TextBoxAddress = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			ComboChannels = new System.Windows.Forms.ComboBox();
			label3 = new System.Windows.Forms.Label();
			ComboRGB = new System.Windows.Forms.ComboBox();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			TextBoxAddress.Location = new Point(130, 12);
			TextBoxAddress.Name = "TextBoxAddress";
			TextBoxAddress.Size = new Size(140, 20);
			TextBoxAddress.TabIndex = 0;

			label2.Location = new Point(12, 44);
			label2.Size = new Size(110, 13);
			ComboChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboChannels.Location = new Point(130, 41);
			ComboChannels.Name = "ComboChannels";
			ComboChannels.Size = new Size(140, 21);
			ComboChannels.TabIndex = 1;

			label3.Location = new Point(12, 73);
			label3.Size = new Size(110, 13);
			ComboRGB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboRGB.Location = new Point(130, 70);
			ComboRGB.Name = "ComboRGB";
			ComboRGB.Size = new Size(140, 21);
			ComboRGB.TabIndex = 2;

			ButtonOK.Location = new Point(114, 106);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 3;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 106);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 4;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 141);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(label1);
			Controls.Add(TextBoxAddress);
			Controls.Add(label2);
			Controls.Add(ComboChannels);
			Controls.Add(label3);
			Controls.Add(ComboRGB);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormEditController_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TextBoxAddress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox ComboChannels;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox ComboRGB;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
