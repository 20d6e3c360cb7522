using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Shows the five GPIO bits of the current animation as check boxes, highest bit first as
	/// Animation.GPIO_Format writes them. The caller stores GPIO in the animation after OK.
	/// </summary>
	public class FormGPIO : System.Windows.Forms.Form
	{
		public byte GPIO;

		// m_CheckBoxes[k] holds the bit 0x10 >> k, so the outputs read 5 4 3 2 1 from the left.
		private CheckBox[] m_CheckBoxes = new CheckBox[5];

		public FormGPIO(Project project)
		{
			InitializeComponent();

			GPIO = ((Animation)project.Animations[project.i_Animation]).GPIO;
			Text = L.s("CTX_ANM_GPIO");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");
			for (int k = 0; k < 5; k++)
			{
				m_CheckBoxes[k].Checked = (GPIO & (0x10 >> k)) != 0;
			}

			Icon = Resource.logo;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			GPIO = 0;
			for (int k = 0; k < 5; k++)
			{
				if (m_CheckBoxes[k].Checked)
					GPIO |= (byte)(0x10 >> k);
			}
			this.DialogResult = DialogResult.OK;
		}

		private void FormGPIO_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#gpio");
		}

		private void InitializeComponent()
		{
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			for (int k = 0; k < 5; k++)
			{
				m_CheckBoxes[k] = new System.Windows.Forms.CheckBox();
				m_CheckBoxes[k].Location = new Point(22 + k * 50, 15);
				m_CheckBoxes[k].Name = "CheckBoxGPIO" + (5 - k);
				m_CheckBoxes[k].Size = new Size(45, 20);
				m_CheckBoxes[k].TabIndex = k;
				m_CheckBoxes[k].Text = (5 - k).ToString();
				Controls.Add(m_CheckBoxes[k]);
			}

			ButtonOK.Location = new Point(114, 50);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 5;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 50);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 6;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 85);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormGPIO_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
