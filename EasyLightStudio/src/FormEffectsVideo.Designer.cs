namespace EasyLightStudio
{
	partial class FormEffectsVideo
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsVideo));
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_PictureBox = new System.Windows.Forms.PictureBox();
			this.m_TrackBar = new System.Windows.Forms.TrackBar();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.TextBoxOffsetY = new System.Windows.Forms.TextBox();
			this.TextBoxOffsetX = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.CheckBoxAspectRatio = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ButtonOriginal = new System.Windows.Forms.Button();
			this.TextBoxFps = new System.Windows.Forms.TextBox();
			this.ButtonCropOUT = new System.Windows.Forms.Button();
			this.ButtonCropIN = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.TextBoxHeight = new System.Windows.Forms.TextBox();
			this.TextBoxWidth = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ButtonGoToStart = new System.Windows.Forms.Button();
			this.ButtonGoToEnd = new System.Windows.Forms.Button();
			this.ButtonGoPrev = new System.Windows.Forms.Button();
			this.ButtonGoNext = new System.Windows.Forms.Button();
			this.ButtonSelectionStart = new System.Windows.Forms.Button();
			this.ButtonSelectionEnd = new System.Windows.Forms.Button();
			this.TextBoxCurrentFrame = new System.Windows.Forms.TextBox();
			this.CheckBoxGrid = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_TrackBar)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// ProgressBar
			// 
			resources.ApplyResources(this.ProgressBar, "ProgressBar");
			this.ProgressBar.Name = "ProgressBar";
			// 
			// m_PictureBox
			// 
			resources.ApplyResources(this.m_PictureBox, "m_PictureBox");
			this.m_PictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_PictureBox.Name = "m_PictureBox";
			this.m_PictureBox.TabStop = false;
			this.m_PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.m_PictureBox_Paint);
			this.m_PictureBox.DoubleClick += new System.EventHandler(this.m_PictureBox_DoubleClick);
			this.m_PictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_PictureBox_MouseDown);
			this.m_PictureBox.MouseLeave += new System.EventHandler(this.m_PictureBox_MouseLeave);
			this.m_PictureBox.MouseHover += new System.EventHandler(this.m_PictureBox_MouseHover);
			this.m_PictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_PictureBox_MouseMove);
			this.m_PictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_PictureBox_MouseUp);
			this.m_PictureBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.m_PictureBox_MouseWheel);
			// 
			// m_TrackBar
			// 
			resources.ApplyResources(this.m_TrackBar, "m_TrackBar");
			this.m_TrackBar.Name = "m_TrackBar";
			this.m_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.m_TrackBar.ValueChanged += new System.EventHandler(this.m_TrackBar_ValueChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.TextBoxOffsetY);
			this.groupBox1.Controls.Add(this.TextBoxOffsetX);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.CheckBoxAspectRatio);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.ButtonOriginal);
			this.groupBox1.Controls.Add(this.TextBoxFps);
			this.groupBox1.Controls.Add(this.ButtonCropOUT);
			this.groupBox1.Controls.Add(this.ButtonCropIN);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.TextBoxHeight);
			this.groupBox1.Controls.Add(this.TextBoxWidth);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// TextBoxOffsetY
			// 
			resources.ApplyResources(this.TextBoxOffsetY, "TextBoxOffsetY");
			this.TextBoxOffsetY.Name = "TextBoxOffsetY";
			this.TextBoxOffsetY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxOffsetY_KeyDown);
			this.TextBoxOffsetY.Leave += new System.EventHandler(this.TextBoxOffsetY_Leave);
			// 
			// TextBoxOffsetX
			// 
			resources.ApplyResources(this.TextBoxOffsetX, "TextBoxOffsetX");
			this.TextBoxOffsetX.Name = "TextBoxOffsetX";
			this.TextBoxOffsetX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxOffsetX_KeyDown);
			this.TextBoxOffsetX.Leave += new System.EventHandler(this.TextBoxOffsetX_Leave);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// CheckBoxAspectRatio
			// 
			resources.ApplyResources(this.CheckBoxAspectRatio, "CheckBoxAspectRatio");
			this.CheckBoxAspectRatio.Name = "CheckBoxAspectRatio";
			this.CheckBoxAspectRatio.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ButtonOriginal
			// 
			resources.ApplyResources(this.ButtonOriginal, "ButtonOriginal");
			this.ButtonOriginal.Name = "ButtonOriginal";
			this.ButtonOriginal.UseVisualStyleBackColor = true;
			this.ButtonOriginal.Click += new System.EventHandler(this.ButtonOriginal_Click);
			// 
			// TextBoxFps
			// 
			resources.ApplyResources(this.TextBoxFps, "TextBoxFps");
			this.TextBoxFps.Name = "TextBoxFps";
			this.TextBoxFps.ReadOnly = true;
			// 
			// ButtonCropOUT
			// 
			resources.ApplyResources(this.ButtonCropOUT, "ButtonCropOUT");
			this.ButtonCropOUT.Name = "ButtonCropOUT";
			this.ButtonCropOUT.UseVisualStyleBackColor = true;
			this.ButtonCropOUT.Click += new System.EventHandler(this.ButtonCropOUT_Click);
			// 
			// ButtonCropIN
			// 
			resources.ApplyResources(this.ButtonCropIN, "ButtonCropIN");
			this.ButtonCropIN.Name = "ButtonCropIN";
			this.ButtonCropIN.UseVisualStyleBackColor = true;
			this.ButtonCropIN.Click += new System.EventHandler(this.ButtonCropIN_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// TextBoxHeight
			// 
			resources.ApplyResources(this.TextBoxHeight, "TextBoxHeight");
			this.TextBoxHeight.Name = "TextBoxHeight";
			this.TextBoxHeight.Click += new System.EventHandler(this.TextBoxHeight_Click);
			this.TextBoxHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxHeight_KeyDown);
			this.TextBoxHeight.Leave += new System.EventHandler(this.TextBoxHeight_Leave);
			// 
			// TextBoxWidth
			// 
			resources.ApplyResources(this.TextBoxWidth, "TextBoxWidth");
			this.TextBoxWidth.Name = "TextBoxWidth";
			this.TextBoxWidth.Click += new System.EventHandler(this.TextBoxWidth_Click);
			this.TextBoxWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxWidth_KeyDown);
			this.TextBoxWidth.Leave += new System.EventHandler(this.TextBoxWidth_Leave);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// ButtonGoToStart
			// 
			resources.ApplyResources(this.ButtonGoToStart, "ButtonGoToStart");
			this.ButtonGoToStart.Name = "ButtonGoToStart";
			this.ButtonGoToStart.UseVisualStyleBackColor = true;
			this.ButtonGoToStart.Click += new System.EventHandler(this.ButtonGoToStart_Click);
			// 
			// ButtonGoToEnd
			// 
			resources.ApplyResources(this.ButtonGoToEnd, "ButtonGoToEnd");
			this.ButtonGoToEnd.Name = "ButtonGoToEnd";
			this.ButtonGoToEnd.UseVisualStyleBackColor = true;
			this.ButtonGoToEnd.Click += new System.EventHandler(this.ButtonGoToEnd_Click);
			// 
			// ButtonGoPrev
			// 
			resources.ApplyResources(this.ButtonGoPrev, "ButtonGoPrev");
			this.ButtonGoPrev.Name = "ButtonGoPrev";
			this.ButtonGoPrev.UseVisualStyleBackColor = true;
			this.ButtonGoPrev.Click += new System.EventHandler(this.ButtonGoPrev_Click);
			// 
			// ButtonGoNext
			// 
			resources.ApplyResources(this.ButtonGoNext, "ButtonGoNext");
			this.ButtonGoNext.Name = "ButtonGoNext";
			this.ButtonGoNext.UseVisualStyleBackColor = true;
			this.ButtonGoNext.Click += new System.EventHandler(this.ButtonGoNext_Click);
			// 
			// ButtonSelectionStart
			// 
			resources.ApplyResources(this.ButtonSelectionStart, "ButtonSelectionStart");
			this.ButtonSelectionStart.Name = "ButtonSelectionStart";
			this.ButtonSelectionStart.UseVisualStyleBackColor = true;
			this.ButtonSelectionStart.Click += new System.EventHandler(this.ButtonSelectionStart_Click);
			// 
			// ButtonSelectionEnd
			// 
			resources.ApplyResources(this.ButtonSelectionEnd, "ButtonSelectionEnd");
			this.ButtonSelectionEnd.Name = "ButtonSelectionEnd";
			this.ButtonSelectionEnd.UseVisualStyleBackColor = true;
			this.ButtonSelectionEnd.Click += new System.EventHandler(this.ButtonSelectionEnd_Click);
			// 
			// TextBoxCurrentFrame
			// 
			resources.ApplyResources(this.TextBoxCurrentFrame, "TextBoxCurrentFrame");
			this.TextBoxCurrentFrame.Name = "TextBoxCurrentFrame";
			this.TextBoxCurrentFrame.ReadOnly = true;
			// 
			// CheckBoxGrid
			// 
			resources.ApplyResources(this.CheckBoxGrid, "CheckBoxGrid");
			this.CheckBoxGrid.Name = "CheckBoxGrid";
			this.CheckBoxGrid.UseVisualStyleBackColor = true;
			this.CheckBoxGrid.CheckedChanged += new System.EventHandler(this.CheckBoxGrid_CheckedChanged);
			// 
			// FormEffectsVideo
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			this.ControlBox = false;
			this.Controls.Add(this.CheckBoxGrid);
			this.Controls.Add(this.TextBoxCurrentFrame);
			this.Controls.Add(this.ButtonSelectionEnd);
			this.Controls.Add(this.ButtonSelectionStart);
			this.Controls.Add(this.ButtonGoNext);
			this.Controls.Add(this.ButtonGoPrev);
			this.Controls.Add(this.ButtonGoToEnd);
			this.Controls.Add(this.ButtonGoToStart);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_TrackBar);
			this.Controls.Add(this.m_PictureBox);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.ProgressBar);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEffectsVideo";
			this.ShowInTaskbar = false;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormEffectsVideo_Paint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsVideo_KeyDown);
			this.Resize += new System.EventHandler(this.FormEffectsVideo_Resize);
			((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_TrackBar)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.ProgressBar ProgressBar;
		private System.Windows.Forms.PictureBox m_PictureBox;
		private System.Windows.Forms.TrackBar m_TrackBar;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TextBoxHeight;
		private System.Windows.Forms.TextBox TextBoxWidth;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button ButtonCropOUT;
		private System.Windows.Forms.Button ButtonCropIN;
		private System.Windows.Forms.Button ButtonOriginal;
		private System.Windows.Forms.Button ButtonGoToStart;
		private System.Windows.Forms.Button ButtonGoToEnd;
		private System.Windows.Forms.Button ButtonGoPrev;
		private System.Windows.Forms.Button ButtonGoNext;
		private System.Windows.Forms.Button ButtonSelectionStart;
		private System.Windows.Forms.Button ButtonSelectionEnd;
		private System.Windows.Forms.TextBox TextBoxCurrentFrame;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TextBoxFps;
		private System.Windows.Forms.CheckBox CheckBoxAspectRatio;
		private System.Windows.Forms.CheckBox CheckBoxGrid;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox TextBoxOffsetY;
		private System.Windows.Forms.TextBox TextBoxOffsetX;
		private System.Windows.Forms.Label label5;
	}
}
