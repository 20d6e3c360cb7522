/*
 * Takes an animation from the project's list by index and shows its frame duration in a
 * NumericUpDown. OK writes both duration fields back into that same Animation object, and Cancel
 * leaves it untouched. F1 opens the help page through KeyPreview.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Sets the frame duration of an animation, in ms with µs decimals, and its total duration
	/// N_Frames * Frame_Duration_us as Project.TryOpen computes it.
	/// </summary>
	public class FormAnimationEditDuration : System.Windows.Forms.Form
	{
		private Animation m_Animation;

		public FormAnimationEditDuration(int i_animation, Project project)
		{
			InitializeComponent();
			m_Animation = (Animation)project.Animations[i_animation];

			Text = L.s("CTX_ANM_EDTD") + " - " + m_Animation.Name;
			label1.Text = L.s("FORM_ANIM_FRMDUR");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");
			// Dividing by 1000m turns µs into ms with three decimals, so 40000 µs shows as 40.000.
			// Values under 1 ms are raised to the 1 ms minimum so that setting Value stays in
			// range.
			NumericDuration.Value = System.Math.Max(NumericDuration.Minimum, m_Animation.Frame_Duration_us / 1000m);

			Icon = Resource.logo;
		}

		internal void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// The Maximum of int.MaxValue / 1000m keeps this product within int, so 12.345 ms
			// becomes 12345 µs.
			m_Animation.Frame_Duration_us = (int)(NumericDuration.Value * 1000);
			// Widening to long before multiplying keeps a large frame count from overflowing int.
			m_Animation.Duration_us = (long)m_Animation.N_Frames * m_Animation.Frame_Duration_us;
			this.DialogResult = DialogResult.OK;
		}

		private void FormAnimationEditDuration_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#edit_duration");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			NumericDuration = new System.Windows.Forms.NumericUpDown();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			NumericDuration.DecimalPlaces = 3;
			NumericDuration.Location = new Point(130, 12);
			NumericDuration.Name = "NumericDuration";
			NumericDuration.Size = new Size(140, 20);
			NumericDuration.Minimum = 1;
			NumericDuration.Maximum = int.MaxValue / 1000m;
			NumericDuration.TabIndex = 0;

			ButtonOK.Location = new Point(114, 48);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 1;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 48);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 2;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 83);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(label1);
			Controls.Add(NumericDuration);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormAnimationEditDuration_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown NumericDuration;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
