/*
 * Shows a modal dialog whose values reach the caller only through OK. OK copies the width, height
 * and SMART choice into the public fields and writes the size back to the preferences, so the next
 * dialog starts from it. Cancel leaves the fields at their defaults and the preferences untouched.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Asks the size of a new project and whether it drives SMART controllers. It starts from
	/// Preferences.ProjectStartSize and stores the size chosen back there.
	/// </summary>
	public class FormNewProject : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only by ButtonOK_Click; read them after ShowDialog returns OK.
		/// </summary>
		public int ProjectWidth;
		public int ProjectHeight;
		public bool IsSmart;

		public FormNewProject()
		{
			InitializeComponent();

			Text = L.s("FORM_NEWPRJ_TITLE");
			label1.Text = L.s("WORD_Width");
			label2.Text = L.s("WORD_Height");
			CheckBoxSmart.Text = L.s("FORM_NEWPRJ_SMART");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			Size size = Globals.Preferences.ProjectStartSize;
			// Clamping to 1..Maximum matters because NumericUpDown throws when Value is set
			// outside its range: a stored width of 20000 comes in as 10000, and 0 comes in as 1.
			NumericWidth.Value = System.Math.Max(1, System.Math.Min(size.Width, (int)NumericWidth.Maximum));
			NumericHeight.Value = System.Math.Max(1, System.Math.Min(size.Height, (int)NumericHeight.Maximum));

			Icon = Resource.logo;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			ProjectWidth = (int)NumericWidth.Value;
			ProjectHeight = (int)NumericHeight.Value;
			IsSmart = CheckBoxSmart.Checked;
			Globals.Preferences.ProjectStartSize = new Size(ProjectWidth, ProjectHeight);
			Globals.Preferences.Save();
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// KeyPreview lets F1 reach this handler whichever control has focus.
		/// </summary>
		private void FormNewProject_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "file_menu.htm#new");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			NumericWidth = new System.Windows.Forms.NumericUpDown();
			label2 = new System.Windows.Forms.Label();
			NumericHeight = new System.Windows.Forms.NumericUpDown();
			CheckBoxSmart = new System.Windows.Forms.CheckBox();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			NumericWidth.Location = new Point(130, 12);
			NumericWidth.Name = "NumericWidth";
			NumericWidth.Size = new Size(140, 20);
			NumericWidth.Minimum = 1;
			NumericWidth.Maximum = 10000;
			NumericWidth.TabIndex = 0;

			label2.Location = new Point(12, 44);
			label2.Size = new Size(110, 13);
			NumericHeight.Location = new Point(130, 41);
			NumericHeight.Name = "NumericHeight";
			NumericHeight.Size = new Size(140, 20);
			NumericHeight.Minimum = 1;
			NumericHeight.Maximum = 10000;
			NumericHeight.TabIndex = 1;

			CheckBoxSmart.Location = new Point(130, 70);
			CheckBoxSmart.Name = "CheckBoxSmart";
			CheckBoxSmart.Size = new Size(140, 20);
			CheckBoxSmart.TabIndex = 2;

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
			Controls.Add(NumericWidth);
			Controls.Add(label2);
			Controls.Add(NumericHeight);
			Controls.Add(CheckBoxSmart);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormNewProject_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown NumericWidth;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown NumericHeight;
		private System.Windows.Forms.CheckBox CheckBoxSmart;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
