/*
 * The colour is edited in PictureBoxColor's BackColor, white by default, and a click on it opens a
 * ColorDialog. On OK one bitmap of the project's size is filled with that colour and saved once
 * per frame index into a new Animation. That animation is then inserted into the project's list at
 * m_Position; Cancel adds nothing. Exec shows the form modally and reports whether OK was chosen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Inserts at m_Position a new animation whose frames are all one colour, chosen with a
	/// ColorDialog, for the frame duration and frame count given.
	/// </summary>
	public class FormEffectsFixed : System.Windows.Forms.Form
	{
		private Project m_Project;
		private int m_Position;

		public FormEffectsFixed(Project project, int position)
		{
			InitializeComponent();
			m_Project = project;
			m_Position = position;

			Text = L.s("FORM_ANIM_ANIM10");
			label1.Text = L.s("FORM_ANIMFIX_COLOR");
			label2.Text = L.s("FORM_ANIM_FRMDUR");
			label3.Text = L.s("FORM_ANIM_NFRAMES");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");
			// Defaults as in the fade: 40 ms per frame and 100 frames.
			NumericDuration.Value = 40;
			NumericNFrames.Value = 100;

			Icon = Resource.logo;
		}

		public bool Exec()
		{
			return ShowDialog() == DialogResult.OK;
		}

		private void PictureBoxColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = PictureBoxColor.BackColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				PictureBoxColor.BackColor = colorDialog.Color;
			}
		}

		internal void ButtonOK_Click(object sender, System.EventArgs e)
		{
			Animation animation = new Animation(m_Project);
			animation.Name = L.s("WORD_fixed");
			// The cast comes before the multiplication because the control has no decimals. The
			// Maximum of int.MaxValue / 1000 keeps the µs value within int, so 40 ms gives 40000
			// µs.
			animation.Frame_Duration_us = (int)NumericDuration.Value * 1000;
			animation.N_Frames = (int)NumericNFrames.Value;
			// Widening to long before multiplying keeps up to 100000 frames at the largest
			// duration from overflowing int.
			animation.Duration_us = (long)animation.N_Frames * animation.Frame_Duration_us;

			// The same bitmap is reused for every frame, since all the frames are identical.
			DirectBitmap frame = new DirectBitmap(m_Project.Width, m_Project.Height, false);
			frame.SetBackgroundColor(PictureBoxColor.BackColor);
			for (int i_frame = 0; i_frame < animation.N_Frames; i_frame++)
			{
				animation.SaveBitmap(i_frame, frame);
			}
			m_Project.Animations.Insert(m_Position, animation);
			this.DialogResult = DialogResult.OK;
		}

		private void FormEffectsFixed_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "animation_fixed.htm");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			PictureBoxColor = new System.Windows.Forms.PictureBox();
			label2 = new System.Windows.Forms.Label();
			NumericDuration = new System.Windows.Forms.NumericUpDown();
			label3 = new System.Windows.Forms.Label();
			NumericNFrames = new System.Windows.Forms.NumericUpDown();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			PictureBoxColor.BackColor = Color.White;
			PictureBoxColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			PictureBoxColor.Cursor = System.Windows.Forms.Cursors.Hand;
			PictureBoxColor.Location = new Point(130, 12);
			PictureBoxColor.Name = "PictureBoxColor";
			PictureBoxColor.Size = new Size(140, 20);
			PictureBoxColor.Click += new System.EventHandler(PictureBoxColor_Click);

			label2.Location = new Point(12, 44);
			label2.Size = new Size(110, 13);
			NumericDuration.Location = new Point(130, 41);
			NumericDuration.Name = "NumericDuration";
			NumericDuration.Size = new Size(140, 20);
			NumericDuration.Minimum = 1;
			NumericDuration.Maximum = int.MaxValue / 1000;
			NumericDuration.TabIndex = 0;

			label3.Location = new Point(12, 73);
			label3.Size = new Size(110, 13);
			NumericNFrames.Location = new Point(130, 70);
			NumericNFrames.Name = "NumericNFrames";
			NumericNFrames.Size = new Size(140, 20);
			NumericNFrames.Minimum = 1;
			NumericNFrames.Maximum = 100000;
			NumericNFrames.TabIndex = 1;

			ButtonOK.Location = new Point(114, 106);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 2;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 106);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 3;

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
			Controls.Add(PictureBoxColor);
			Controls.Add(label2);
			Controls.Add(NumericDuration);
			Controls.Add(label3);
			Controls.Add(NumericNFrames);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormEffectsFixed_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox PictureBoxColor;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown NumericDuration;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown NumericNFrames;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
