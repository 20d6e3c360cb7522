/*
 * Lets the user pick one or more image files, preview them scaled and positioned on the project's
 * frame, and insert them as a new animation at a given index, one frame per file. Exec opens the
 * file dialog, test-loads every file, takes the first file's size and aspect ratio as the starting
 * point, and shows the form modally. Each size or offset edit rescales the current source into
 * m_FileFrameBitmap and copies it onto m_FrameBitmap, which the paint handler stretches into
 * m_ProjectViewRect at m_ZoomFactor. OK passes the same size, offset and duration to a
 * BackgroundWorker, which reloads every file, builds and saves one frame per file, and ends the
 * dialog through DialogResult. Panning and wheel zoom change only the on-screen view, never the
 * saved frames.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;


namespace EasyLightStudio
{
    /// <summary>
    /// ControlBox is off, and Escape reaches ButtonCancel through CancelButton, so closing is
    /// handled by the cancel handler and by the worker setting DialogResult.
    /// </summary>
    public class FormEffectsBitmap : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        public System.Windows.Forms.PictureBox m_PictureBox;

        //=============================================================
        private Project m_Project;			// animation
        /// <summary>
        /// The worker inserts the new animation at this index in m_Project.Animations and, on
        /// cancel, removes it again at the same index.
        /// </summary>
        private int m_Position;			// position to insert in the project's animations
        /// <summary>
        /// Screen rectangle inside the picture box where the project frame is drawn; its size is
        /// the project size times m_ZoomFactor, and panning, wheel zoom and CheckBitmapOut move it.
        /// </summary>
        private Rectangle m_ProjectViewRect;
        private bool m_IsPanning;
        private Point m_PanMouseStartPos;
        /// <summary>
        /// Screen pixels per project pixel; the zoom code keeps it between 1 and 300 and rounds it
        /// down to a whole number once it is above 5.
        /// </summary>
        private double m_ZoomFactor;
        private bool m_IsDragging;
        private Point m_DragMouseStartPos;
        /// <summary>
        /// Position, in project pixels, of the scaled source's top-left corner on the frame; it may
        /// be negative, which crops the left or top of the image.
        /// </summary>
        private Point m_BitmapOffset;
        /// <summary>
        /// Preview frame drawn by the paint handler; the worker also takes the width and height of
        /// every saved frame from it.
        /// </summary>
        private DirectBitmap m_FrameBitmap;
        /// <summary>
        /// Current source image scaled to m_FileBitmapWidth by m_FileBitmapHeight;
        /// RefreshFileFrameBitmapWithZoom rebuilds it after each size change or file change.
        /// </summary>
        private DirectBitmap m_FileFrameBitmap;
        /// <summary>
        /// Unscaled image of the file being previewed or processed; it is disposed and replaced
        /// whenever the track bar or the worker moves to another file.
        /// </summary>
        private System.Drawing.Bitmap m_FileFrameBitmapOriginal;
        private int m_FileBitmapWidth;
        private int m_FileBitmapHeight;
        /// <summary>
        /// Size of the first selected file; Set Original Size restores these values, even if later
        /// files have other sizes.
        /// </summary>
        private int m_FileBitmapWidthOriginal;
        private int m_FileBitmapHeightOriginal;
        /// <summary>
        /// Set from the selected-file count when OK is pressed; the worker loops over this many
        /// files and the progress caption shows it as the total.
        /// </summary>
        private int m_NFrames;
        private int m_Duration;				// the duration in milliseconds
        /// <summary>
        /// Used only inside RefreshFileFrameBitmapWithZoom, which creates and disposes it on each
        /// call.
        /// </summary>
        private System.Drawing.Graphics m_gr;
        private int m_WidthTextBoxOldValue;
        private int m_HeightTextBoxOldValue;
        private BackgroundWorker m_BackgroundScanWorker;
        /// <summary>
        /// Volatile so that a change made on the UI thread is seen by the worker's wait loop.
        /// </summary>
        private volatile bool m_AddPause;				// pauses the working thread while the cancel question is shown
        /// <summary>
        /// Width divided by height of the first file; when the aspect check box is ticked, it
        /// derives one dimension from the other.
        /// </summary>
        private double m_AspectRatio;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TextBoxDuration;
        private System.Windows.Forms.TextBox TextBoxWidth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TextBoxHeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button ButtonSetOriginalSize;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.CheckBox CheckBoxAspectRatio;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TextBoxOffsetY;
        private System.Windows.Forms.TextBox TextBoxOffsetX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar BitmapTrackBar;
        private System.Windows.Forms.OpenFileDialog m_ofd;

        //=============================================================

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. ButtonCancel.DialogResult is first set to Cancel and later
        /// overwritten with None, so pressing Cancel does not close the form by itself;
        /// ButtonCancel_Click decides.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsBitmap));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TextBoxDuration = new System.Windows.Forms.TextBox();
            this.TextBoxWidth = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TextBoxHeight = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ButtonSetOriginalSize = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TextBoxOffsetY = new System.Windows.Forms.TextBox();
            this.TextBoxOffsetX = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.CheckBoxAspectRatio = new System.Windows.Forms.CheckBox();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.BitmapTrackBar = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // m_PictureBox
            // 
            resources.ApplyResources(this.m_PictureBox, "m_PictureBox");
            this.m_PictureBox.BackColor = System.Drawing.Color.LightGray;
            this.m_PictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.TabStop = false;
            this.m_PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBox_OnPaint);
            this.m_PictureBox.DoubleClick += new System.EventHandler(this.PictureBox_DoubleClick);
            this.m_PictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseDown);
            this.m_PictureBox.MouseLeave += new System.EventHandler(this.PictureBox_MouseLeave);
            this.m_PictureBox.MouseHover += new System.EventHandler(this.PictureBox_MouseHover);
            this.m_PictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseMove);
            this.m_PictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseUp);
            this.m_PictureBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseWheel);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TextBoxDuration
            // 
            resources.ApplyResources(this.TextBoxDuration, "TextBoxDuration");
            this.TextBoxDuration.Name = "TextBoxDuration";
            this.TextBoxDuration.Click += new System.EventHandler(this.DurationTextBox_Click);
            this.TextBoxDuration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxDuration_KeyDown);
            this.TextBoxDuration.Leave += new System.EventHandler(this.TextBoxDuration_Leave);
            // 
            // TextBoxWidth
            // 
            resources.ApplyResources(this.TextBoxWidth, "TextBoxWidth");
            this.TextBoxWidth.Name = "TextBoxWidth";
            this.TextBoxWidth.Click += new System.EventHandler(this.TextBoxWidth_Click);
            this.TextBoxWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxWidth_KeyDown);
            this.TextBoxWidth.Leave += new System.EventHandler(this.TextBoxWidth_Leave);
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ButtonSetOriginalSize
            // 
            resources.ApplyResources(this.ButtonSetOriginalSize, "ButtonSetOriginalSize");
            this.ButtonSetOriginalSize.Name = "ButtonSetOriginalSize";
            this.ButtonSetOriginalSize.UseVisualStyleBackColor = true;
            this.ButtonSetOriginalSize.Click += new System.EventHandler(this.ButtonSetOriginalSize_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.TextBoxOffsetY);
            this.groupBox1.Controls.Add(this.TextBoxOffsetX);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.CheckBoxAspectRatio);
            this.groupBox1.Controls.Add(this.ButtonSetOriginalSize);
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
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            // 
            // BitmapTrackBar
            // 
            resources.ApplyResources(this.BitmapTrackBar, "BitmapTrackBar");
            this.BitmapTrackBar.Name = "BitmapTrackBar";
            this.BitmapTrackBar.ValueChanged += new System.EventHandler(this.BitmapTrackBar_ValueChanged);
            // 
            // FormEffectsBitmap
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ControlBox = false;
            this.Controls.Add(this.BitmapTrackBar);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TextBoxDuration);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_PictureBox);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEffectsBitmap";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsBitmap_KeyDown);
            this.Resize += new System.EventHandler(this.FormEffectsBitmap_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Each KeyDown handler sets this and each Leave handler resets it to -1. ButtonOK_Click
        /// uses it to commit a value that was typed but not yet applied, for example when Enter
        /// fires the accept button while the text box still has focus.
        /// </summary>
        int m_nLastEdit = -1;		// 0 width, 1 height, 2 duration, 3 offset x, 4 offset y

        //======================================================
        //======================================================
        //======================================================
        public FormEffectsBitmap(Project project, int position)
        {
            // Must run first, because the following lines set properties on controls it creates.
            InitializeComponent();

            // The worker's DoWork and ProgressChanged handlers are attached only in
            // ButtonOK_Click.
            m_BackgroundScanWorker = new BackgroundWorker();

            m_Project = project;
            m_Position = position;
            TextBoxDuration.Text = "1000";   // milliseconds
            m_Duration = 1000;
            m_FrameBitmap = project.FrameBitmap.Clone();
            // Aspect lock starts on, so editing width or height recomputes the other.
            CheckBoxAspectRatio.Checked = true;

            Icon = Resource.logo;

            m_ofd = new OpenFileDialog();
            // Each selected file becomes one frame, in the order of FileNames.
            m_ofd.Multiselect = true;
            m_ofd.InitialDirectory = Globals.Preferences.LastPath;
            m_ofd.Filter = L.s("FORM_ANIMBMP_FILTER");

        }
        //=============================================================
        public bool Exec()
        {
            // If the file dialog is dismissed, the form is never shown and Exec reports false.
            if (m_ofd.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            // Each file is opened as a Bitmap and disposed at once, only to check that it loads.
            // fileName holds the name last tried, so the error names the failing file; the first
            // failure closes the progress window and aborts.
            int n = m_ofd.FileNames.Length;
            string fileName = "";
            FormProgress fg = new FormProgress();
            fg.SetRange(0, n);
            fg.SetTitle(L.s("FORM_ANIMBMP_PRGRS"));
            fg.Show();

            try
            {
                for (int i = 0; i < n; i++)
                {
                    fg.SetValueLabel(i, String.Format(L.s("FORM_ANIMBMP_PRGRS2"), i, n));
                    // Lets the progress window repaint while the loop runs on the UI thread.
                    Application.DoEvents();
                    fileName = m_ofd.FileNames[i];
                    m_FileFrameBitmapOriginal = new Bitmap(fileName);
                    m_FileFrameBitmapOriginal.Dispose();
                }
            }
            catch
            {
                string msg = String.Format(L.s("FORM_ANIMBMP_RDERR"),
                    Path.GetFileName(fileName));
                MessageBox.Show(msg, L.s("WORD_Error"));
                fg.Close();
                return false;
            }
            fg.Close();

            // The folder of the first file becomes the next starting folder for the file dialog.
            Globals.Preferences.LastPath = Path.GetDirectoryName(m_ofd.FileNames[0]);

            // The first file stays open as the preview source, and its size is the starting target
            // size.
            m_FileFrameBitmapOriginal = new Bitmap(m_ofd.FileNames[0]);

            m_FileBitmapWidth = m_FileFrameBitmapOriginal.Width;
            m_FileBitmapHeight = m_FileFrameBitmapOriginal.Height;

            m_FileBitmapWidthOriginal = m_FileBitmapWidth;
            m_FileBitmapHeightOriginal = m_FileBitmapHeight;

            // we need to compute these in order to have the thing zoomed
            m_AspectRatio = (double)m_FileBitmapWidthOriginal / (double)m_FileBitmapHeightOriginal;


            // Text boxes start at the file's own size and a zero offset.
            TextBoxWidth.Text = m_FileBitmapWidth.ToString();
            TextBoxHeight.Text = m_FileBitmapHeight.ToString();
            TextBoxOffsetX.Text = "0";
            TextBoxOffsetY.Text = "0";

            m_WidthTextBoxOldValue = m_FileBitmapWidth;
            m_HeightTextBoxOldValue = m_FileBitmapHeight;

            // Builds the scaled source and copies it onto the preview frame at 0,0.
            RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, 0, 0);

            // Track bar positions map directly to FileNames indexes; with a single file the range
            // is 0 to 0.
            BitmapTrackBar.SetRange(0, m_ofd.FileNames.Length - 1);

            
            // Clears offsets and drag or pan state and fits the view before the form appears.
            Reset();

            // Blocks until DialogResult is set, either by the cancel handler or by the worker when
            // it finishes or is cancelled.
            if (ShowDialog() == DialogResult.OK)
            {
                return true;
            }

            return false;
        }
        //=============================================================
        private void RefreshFileFrameBitmapWithZoom(int width, int height)
        {
            // Disposes the previous scaled bitmap, allocates one of the requested size and
            // stretches the original into it. The worker also calls this for every file.
            if (m_FileFrameBitmap != null)
                m_FileFrameBitmap.Dispose();
            m_FileFrameBitmap = new DirectBitmap(width, height, false);
            m_gr = System.Drawing.Graphics.FromImage(m_FileFrameBitmap.Bitmap);
            // Half pixel offset during the stretch keeps edge pixels aligned instead of shifted by
            // half a pixel; the mode is restored afterwards.
            m_gr.PixelOffsetMode = PixelOffsetMode.Half;
            m_gr.DrawImage(m_FileFrameBitmapOriginal, 0, 0, width, height);
            m_gr.PixelOffsetMode = PixelOffsetMode.Default;
            m_gr.Dispose();

        }

        //=============================================================
        public void Reset()
        {
            // The zoom is reset here, then SetInitialZoom recomputes it to fit the project.
            m_ZoomFactor = 1.0;
            m_IsPanning = false;
            m_IsDragging = false;

            m_BitmapOffset.X = 0;
            m_BitmapOffset.Y = 0;

            SetInitialZoom();
        }
        //=============================================================
        private Point GetProjectCoordByMouse(MouseEventArgs e)
        {
            // Converts a mouse position to project pixels: subtract the view origin, divide by the
            // zoom, truncate. Example: view X 40, zoom 4, mouse X 57 gives (57-40)/4 = 4.25, so 4.
            Point point = e.Location;

            Point cords = new Point(
                (int)((point.X - m_ProjectViewRect.X) / m_ZoomFactor),
                (int)((e.Location.Y - m_ProjectViewRect.Y) / m_ZoomFactor));
            return cords;
        }
        //=============================================================
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            // While the worker runs, Cancel first asks for confirmation. m_AddPause holds the
            // worker before its next frame for as long as the question is open; No resumes the
            // work.
            if (m_BackgroundScanWorker.IsBusy)
            {
                m_AddPause = true;
                if (MessageBox.Show(L.s("FORM_ANIMBMP_CANCEL_MSG"),
                    L.s("FORM_ANIMBMP_CANCEL_MSG_TITLE"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    m_AddPause = false;
                    return;
                }
                m_AddPause = false;
                // The worker sees the request after saving its current frame, then removes the
                // inserted animation and sets Cancel. The button is disabled so the request cannot
                // be repeated.
                m_BackgroundScanWorker.CancelAsync();
                ButtonCancel.Enabled = false;
                return;
            }
            // With no work running, this closes the dialog, since the button's own DialogResult is
            // None.
            DialogResult = DialogResult.Cancel;
        }
        //==================================================
        private void DrawBorder(PaintEventArgs e, bool interno, Pen pen, Rectangle rect)
        {
            // A center-aligned pen straddles the edge, so the rectangle is moved to keep the whole
            // stroke inside when interno is true, or outside when it is false. Example: width 3,
            // outside gives X and Y -2 and Width and Height +3; width 4, outside gives -2 and +4.
            pen.Alignment = PenAlignment.Center;


            int width = (int)pen.Width;
            if (width % 2 == 0)
            {
                if (interno)
                {
                    rect.X += width / 2;
                    rect.Y += width / 2;
                    rect.Width -= width;
                    rect.Height -= width;
                }
                else
                {
                    rect.X -= width / 2;
                    rect.Y -= width / 2;
                    rect.Width += width;
                    rect.Height += width;
                }
            }
            else
            {
                if (interno)
                {
                    rect.X += (width - 1) / 2;
                    rect.Y += (width - 1) / 2;
                    rect.Width -= width;
                    rect.Height -= width;
                }
                else
                {
                    rect.X -= (width + 1) / 2;
                    rect.Y -= (width + 1) / 2;
                    rect.Width += width;
                    rect.Height += width;
                }
            }

            e.Graphics.DrawRectangle(pen, rect);
        }
        //==================================================
        public void SetInitialZoom()
        {
            m_ZoomFactor = 1.0;

            // Compares aspect ratios to find the limiting side, then fits that side with 80 pixels
            // of total margin. Example: box 800x400, project 32x16, both ratios 2, so width
            // limits: (800-80)/32 = 22.5, truncated to 22 because it is above 5.
            double rControl = (double)m_PictureBox.Width / m_PictureBox.Height;
            double rProject = (double)m_Project.Width / m_Project.Height;

            if (rControl > rProject)
            {
                m_ZoomFactor = (double)(m_PictureBox.Height - 80) / m_Project.Height;
            }
            else
            {
                m_ZoomFactor = (double)(m_PictureBox.Width - 80) / (double)m_Project.Width;
            }

            // integer zoom
            if (m_ZoomFactor > 5)
                m_ZoomFactor = (int)m_ZoomFactor;

            // screen is too big
            if (m_ZoomFactor > 300.0)
                m_ZoomFactor = 300.0;

            // screen is too small
            if (m_ZoomFactor < 1.0)
                m_ZoomFactor = 1;

            // Centers the view. In the example, 704x352 at X (800-704)/2 = 48 and Y 24.
            m_ProjectViewRect.Width = (int)(m_ZoomFactor * m_Project.Width);
            m_ProjectViewRect.Height = (int)(m_ZoomFactor * m_Project.Height);
            m_ProjectViewRect.X = (m_PictureBox.Width - m_ProjectViewRect.Width) / 2;
            m_ProjectViewRect.Y = (m_PictureBox.Height - m_ProjectViewRect.Height) / 2;

            m_PictureBox.Invalidate();
        }
        //==================================================
        private void PictureBox_OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Nearest-neighbor interpolation keeps each project pixel a sharp square when it is
            // enlarged.
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Create a linear gradient brush.
            LinearGradientBrush linGrBrush = new LinearGradientBrush(
                new Point(0, 0),
                new Point(0, m_PictureBox.Height),
                Globals.Preferences.ScreenGradient1,
                Globals.Preferences.ScreenGradient2);
            // The gradient fills the whole box, so leftovers from the previous view do not remain.
            e.Graphics.FillRectangle(linGrBrush,
                new Rectangle(new Point(0, 0), m_PictureBox.Size));

            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            // The preview frame is stretched into the view rectangle, using the same half pixel
            // offset as the scaling code.
            e.Graphics.DrawImage(m_FrameBitmap.Bitmap, m_ProjectViewRect);
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;

            // A 3-pixel gray border drawn just outside the frame, so it never covers frame pixels.
            DrawBorder(e, false, new Pen(Color.Gray, 3), m_ProjectViewRect);

            // The grid is drawn last, over the image.
            DrawGrid(e);
        }
        //=====================================================================
        private void DrawGrid(PaintEventArgs e)
        {
            Pen pen1 = new Pen(Color.FromArgb(40, 40, 40), 2);
            Pen pen10 = new Pen(Color.FromArgb(150, 150, 150), 2);

            int w = m_Project.Width;
            int h = m_Project.Height;

            // The grid appears only at zoom 10 or more, when each cell is at least 10 screen
            // pixels. Lines sit on the w-1 and h-1 inner pixel boundaries, and lines outside the
            // box are skipped.
            if (m_ZoomFactor >= 10)
            {
                // First pass draws the light lines where I % 10 == 9, which is the boundary after
                // every tenth pixel. Example: zoom 10, view X 50 puts I=0 at x 60 and the light
                // line I=9 at x 150.
                double x = m_ProjectViewRect.X + m_ZoomFactor;
                for (int I = 0; I < w - 1; I++)
                {
                    if (x > 0 && x < m_PictureBox.Width)
                        if (I % 10 == 9)
                            e.Graphics.DrawLine(pen10, (int)x, m_ProjectViewRect.Top,
                                (int)x, m_ProjectViewRect.Bottom);
                    x += m_ZoomFactor;
                }
                double y = m_ProjectViewRect.Y + m_ZoomFactor;
                for (int I = 0; I < h - 1; I++)
                {
                    if (y > 0 && y < m_PictureBox.Height)
                        if (I % 10 == 9)
                            e.Graphics.DrawLine(pen10, m_ProjectViewRect.Left, (int)y,
                                m_ProjectViewRect.Right, (int)y);
                    y += m_ZoomFactor;
                }

                // Second pass draws the dark lines at every other boundary, so the two passes
                // never draw the same line twice.
                x = m_ProjectViewRect.X + m_ZoomFactor;
                for (int I = 0; I < w - 1; I++)
                {
                    if (x > 0 && x < m_PictureBox.Width)
                        if (I % 10 != 9)
                            e.Graphics.DrawLine(pen1, (int)x, m_ProjectViewRect.Top,
                                 (int)x, m_ProjectViewRect.Bottom);
                    x += m_ZoomFactor;
                }
                y = m_ProjectViewRect.Y + m_ZoomFactor;
                for (int I = 0; I < h - 1; I++)
                {
                    if (y > 0 && y < m_PictureBox.Height)
                        if (I % 10 != 9)
                            e.Graphics.DrawLine(pen1, m_ProjectViewRect.Left, (int)y,
                                m_ProjectViewRect.Right, (int)y);
                    y += m_ZoomFactor;
                }
            }
        }
        //================================================
        private void PictureBox_DoubleClick(object sender, System.EventArgs e)
        {
            // Ignored while the worker runs. Otherwise moves the image back to offset 0,0 and
            // refits the view.
            if (m_BackgroundScanWorker.IsBusy)
                return;
            m_BitmapOffset.X = 0;
            m_BitmapOffset.Y = 0;
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            SetInitialZoom();
            m_PictureBox.Invalidate();

        }
        //================================================
        private void PictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Leaving the display area ends both panning and dragging.
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                m_IsDragging = false;
                return;
            }

            // While the worker runs, dragging is ignored, because the worker reads m_BitmapOffset.
            if (m_IsDragging && !m_BackgroundScanWorker.IsBusy)
            {
                //get the latest (zoomed) position
                Point currentPos = GetProjectCoordByMouse(e);

                //calculate the delta and update the offset
                m_BitmapOffset.X += currentPos.X - m_DragMouseStartPos.X;
                // Adds only the change since the last event, in project pixels. Example: start
                // (4,4), now (6,3) gives offset +2, -1.
                m_BitmapOffset.Y += currentPos.Y - m_DragMouseStartPos.Y;

                //update the starting position for the next loop
                m_DragMouseStartPos.X = currentPos.X;
                m_DragMouseStartPos.Y = currentPos.Y;

                m_FrameBitmap.SetBlackNoAlpha();
                m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
                // The offset boxes mirror the dragged offset.
                TextBoxOffsetX.Text = m_BitmapOffset.X.ToString();
                TextBoxOffsetY.Text = m_BitmapOffset.Y.ToString();
                m_PictureBox.Invalidate();
            }

            // Panning moves the view by the mouse change in screen pixels. The early return keeps
            // the pan cursor instead of the cross.
            if (m_IsPanning)
            {
                m_ProjectViewRect.X += e.X - m_PanMouseStartPos.X;
                m_ProjectViewRect.Y += e.Y - m_PanMouseStartPos.Y;
                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;
                m_PictureBox.Invalidate();
                return;
            }
            m_PictureBox.Cursor = Cursors.Cross;

        }
        //================================================
        private void PictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            // Select middle mouse button for panning, start dragging
            if (e.Button == MouseButtons.Middle && !m_IsPanning)
            {
                // Middle button starts panning the view.
                m_IsPanning = true;
                m_PictureBox.Cursor = Cursors.SizeAll;
                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;
            }

            // Select left mouse button for draging the background bitmap
            if (e.Button == MouseButtons.Left && !m_IsDragging)
            {
                m_IsDragging = true;
                // Left button starts dragging the image. The start point is stored in project
                // pixels so drag changes are in project pixels too.
                m_DragMouseStartPos = GetProjectCoordByMouse(e);
            }
        }
        //================================================
        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            // When a pan ends, the view is pulled back so part of it stays visible.
            if (e.Button == MouseButtons.Middle)
            {
                CheckBitmapOut();
                m_PictureBox.Invalidate();
                m_PictureBox.Cursor = Cursors.Cross;
                m_IsPanning = false;
            }

            if (e.Button == MouseButtons.Left)
            {
                m_IsDragging = false;
            }

        }
        //==================================================
        public void CheckBitmapOut()
        {
            // Keeps at least 80 screen pixels of the view inside the box on every side. Example:
            // box width 800 and view X 780 gives X 720; if the right edge is under 80, X becomes
            // 80 minus the width.
            if (m_ProjectViewRect.Left > m_PictureBox.Width - 80)
            {
                m_ProjectViewRect.X = m_PictureBox.Width - 80;
            }
            if (m_ProjectViewRect.Top > m_PictureBox.Height - 80)
            {
                m_ProjectViewRect.Y = m_PictureBox.Height - 80;
            }
            if (m_ProjectViewRect.Right < 80)
            {
                m_ProjectViewRect.X = 80 - m_ProjectViewRect.Width;
            }
            if (m_ProjectViewRect.Bottom < 80)
            {
                m_ProjectViewRect.Y = 80 - m_ProjectViewRect.Height;
            }

            m_PictureBox.Invalidate();

        }
        //================================================
        private void PictureBox_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                return;
            }

            // One wheel step multiplies the zoom by 1.25 in or 0.8 out. Above 5 it is rounded
            // down; if the result is already whole it moves one more step. Examples: 8 to 10 gives
            // 11, 6 to 7.5 gives 7, 10 to 8 gives 7.
            double oldzoom = m_ZoomFactor;
            double tempzoom = m_ZoomFactor;

            if (e.Delta > 0)
            {
                m_ZoomFactor = 1.25 * m_ZoomFactor;
                if (m_ZoomFactor > 5)
                {
                    tempzoom = (int)m_ZoomFactor;
                    if (tempzoom == m_ZoomFactor)
                        tempzoom = tempzoom + 1;
                }
                else
                    tempzoom = m_ZoomFactor;
            }
            else
            {
                m_ZoomFactor = 0.8 * m_ZoomFactor;
                if (m_ZoomFactor > 5)
                {
                    tempzoom = (int)m_ZoomFactor;
                    if (tempzoom == m_ZoomFactor)
                        tempzoom = tempzoom - 1;
                }
                else
                    tempzoom = m_ZoomFactor;

            }

            // The rounded zoom is clamped to 1 through 300.
            if (tempzoom > 300.0) tempzoom = 300.0;
            if (tempzoom < 1.0) tempzoom = 1.0;

            // Keeps the project point under the cursor fixed. Example: mouse X 200, view X 100,
            // zoom 4 to 5 gives 200 - 1.25*100 = 75.
            m_ProjectViewRect.X = (int)(e.X - (tempzoom / oldzoom) * (e.X - m_ProjectViewRect.X));
            m_ProjectViewRect.Y = (int)(e.Y - (tempzoom / oldzoom) * (e.Y - m_ProjectViewRect.Y));
            m_ProjectViewRect.Width = (int)(m_Project.Width * tempzoom);
            m_ProjectViewRect.Height = (int)(m_Project.Height * tempzoom);

            // The stored zoom is the rounded, clamped value, not the raw product.
            m_ZoomFactor = tempzoom;


            CheckBitmapOut();

            m_PictureBox.Invalidate();
        }
        //================================================
        private void PictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            // The view is clamped on mouse leave as well, in case it was left off screen.
            CheckBitmapOut();
            this.Cursor = Cursors.Default;

        }
        //================================================
        private void PictureBox_MouseHover(object sender, System.EventArgs e)
        {
            // Focusing the picture box on hover lets it receive wheel events without a click.
            m_PictureBox.Focus();
        }
        //==============================================================
        private void BackgroundScanWorker_AddFrames(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The animation is inserted before its frames are saved;
            // its total and per-frame durations are in microseconds. Example: 5 files at 1000 ms
            // gives 5,000,000 and 1,000,000.
            int n = m_NFrames;
            Animation oAnimation = new Animation(m_Project);
            m_Project.Animations.Insert(m_Position, oAnimation);
            // save Frames
            oAnimation.Duration_us = n * m_Duration * 1000;
            oAnimation.Name = L.s("WORD_image");
            oAnimation.Frame_Duration_us = m_Duration * 1000;
            oAnimation.N_Frames = n;
            for (int i = 0; i < n; i++)
            {
                // Waits here while the cancel question is open.
                while (m_AddPause)
                { System.Threading.Thread.Sleep(1); }
                // For each file: reload it, rescale to the chosen size, and copy it at the chosen
                // offset onto a fresh bitmap the size of the frame, which is saved as frame i.
                m_FileFrameBitmapOriginal.Dispose();
                m_FileFrameBitmapOriginal = new Bitmap(m_ofd.FileNames[i]);
                RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);
                DirectBitmap oDirectBitmap = new DirectBitmap(m_FrameBitmap.Width, m_FrameBitmap.Height, false);
                oDirectBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
                oAnimation.SaveBitmap(i, oDirectBitmap);
                // Reports the zero-based index; the progress handler clamps it.
                m_BackgroundScanWorker.ReportProgress(i);
                // Cancellation is checked only after a frame is saved. It removes the inserted
                // animation, and setting DialogResult ends ShowDialog, so Exec returns false.
                if (m_BackgroundScanWorker.CancellationPending)
                {
                    m_FileFrameBitmapOriginal.Dispose();
                    m_Project.Animations.RemoveAt(m_Position);
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            m_FileFrameBitmapOriginal.Dispose();
            // Ends ShowDialog with OK, so Exec returns true.
            DialogResult = DialogResult.OK;

        }
        //===============================================================
        private void BackgroundScanWorker_AddFramesProgress(object sender, ProgressChangedEventArgs e)
        {
            // The value is clamped to 0 through Maximum, which is m_NFrames. The title is built
            // from the localized pattern using the reported index and the total.
            int v = e.ProgressPercentage;
            if (v < 0)
                v = 0;
            if (v > ProgressBar.Maximum)
                v = ProgressBar.Maximum;
            ProgressBar.Value = v;
            Text = String.Format(L.s("FORM_ANIMBMP_PRGRS3"), e.ProgressPercentage, m_NFrames);
        }
        //===============================================================




        //=================================================
        // BUTTON OK start thread to add images to the animation
        private void ButtonOK_Click(object sender, EventArgs e)
        {


            // check what is the last edit now
            // Width - 0
            // Height - 1
            // Duration - 2
            // Offset X - 3
            // Offset Y - 4
            if (m_nLastEdit == 0)
                TextBoxWidth_Leave(null, null);
            if (m_nLastEdit == 1)
                TextBoxHeight_Leave(null, null);
            if (m_nLastEdit == 2)
                TextBoxDuration_Leave(null, null);
            if (m_nLastEdit == 3)
                TextBoxOffsetX_Leave(null, null);
            if (m_nLastEdit == 4)
                TextBoxOffsetY_Leave(null, null);


            // The chain above commits any value typed but not yet applied. All editing controls
            // are then disabled so the worker's inputs cannot change during the work.
            TextBoxWidth.Enabled = false;
            TextBoxHeight.Enabled = false;
            TextBoxDuration.Enabled = false;
            ButtonOK.Enabled = false;
            ButtonSetOriginalSize.Enabled = false;
            TextBoxOffsetX.Enabled = false;
            TextBoxOffsetY.Enabled = false;
            CheckBoxAspectRatio.Enabled = false;
            BitmapTrackBar.Enabled = false;

            // One frame per selected file; the bar runs from 0 to this count.
            m_NFrames = (int)m_ofd.FileNames.Length;
            ProgressBar.Minimum = 0;
            ProgressBar.Maximum = m_NFrames;
            ProgressBar.Step = 1;

            // the working thread loads its own bitmaps
            m_FileFrameBitmapOriginal.Dispose();



            // start the thread
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.WorkerSupportsCancellation = true;
            // Handlers are attached here, and OK is already disabled, so this happens once per
            // dialog.
            m_BackgroundScanWorker.DoWork += new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
            m_BackgroundScanWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
            // The form stays open; the worker closes it by setting DialogResult.
            m_BackgroundScanWorker.RunWorkerAsync();
        }



        //======================================================
        // BUTTON SET ORIGINAL SIZE
        private void ButtonSetOriginalSize_Click(object sender, EventArgs e)
        {
            // Restores the first file's size and a zero offset, updates the boxes, rebuilds the
            // preview and refits the view.
            m_FileBitmapWidth = m_FileBitmapWidthOriginal;
            m_FileBitmapHeight = m_FileBitmapHeightOriginal;
            m_BitmapOffset.X = 0;
            m_BitmapOffset.Y = 0;

            TextBoxWidth.Text = m_FileBitmapWidth.ToString();
            TextBoxHeight.Text = m_FileBitmapHeight.ToString();
            TextBoxOffsetX.Text = m_BitmapOffset.X.ToString();
            TextBoxOffsetY.Text = m_BitmapOffset.Y.ToString();

            RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            SetInitialZoom();
            m_PictureBox.Invalidate();
        }





        //=========================================================================================
        // LINEDIT: WIDTH
        //=========================================================================================
        private void TextBoxWidth_Click(object sender, EventArgs e)
        {
            // Selecting all on click makes typing replace the value.
            TextBoxWidth.SelectAll();
            TextBoxWidth.Focus();
        }
        //=========================================================================================
        // LINEDIT: HEIGHT
        //=========================================================================================
        private void TextBoxHeight_Click(object sender, EventArgs e)
        {
            TextBoxHeight.SelectAll();
            TextBoxHeight.Focus();
        }
        //=========================================================================================
        // LINEDIT: DURATION
        //=========================================================================================
        private void DurationTextBox_Click(object sender, EventArgs e)
        {
            TextBoxDuration.SelectAll();
            TextBoxDuration.Focus();
        }
        //=========================================================================================
        // EVENT: WIDTH 
        //=========================================================================================
        private void TextBoxWidth_Leave(object sender, EventArgs e)
        {
            // Resets the pending flag first so OK does not apply this edit again. Text that is not
            // a number, or is below 1, is reverted to the current width.
            m_nLastEdit = -1;
            int w = 1;
            int h = 1;
            if (!int.TryParse(TextBoxWidth.Text, out w) || w < 1)
            {
                TextBoxWidth.Text = m_FileBitmapWidth.ToString();
                return;
            }
            if (CheckBoxAspectRatio.Checked)
            {
                // With the lock on, height is width over ratio, truncated, at least 1. Example: a
                // 640x480 source and width 100 give 100/1.333 = 75. With the lock off, height
                // stays as it was.
                h = (int)(w / m_AspectRatio);
                if (h < 1) h = 1;
                TextBoxHeight.Text = h.ToString();
                m_FileBitmapHeight = h;

            }
            m_FileBitmapWidth = w;
            // Rebuilds the scaled source and preview, then refits the view.
            RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            SetInitialZoom();
            m_PictureBox.Invalidate();
        }
        //=========================================================================================
        // EVENT: HEIGHT
        //=========================================================================================
        private void TextBoxHeight_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int w = 1;
            int h = 1;
            // Text that is not a number, or is below 1, reverts to the current height. With the
            // lock on, width is ratio times height, truncated. Example: 640x480 and height 75 give
            // 100.
            if (!int.TryParse(TextBoxHeight.Text, out h) || h < 1)
            {
                TextBoxHeight.Text = m_FileBitmapHeight.ToString();
                return;
            }
            if (CheckBoxAspectRatio.Checked)
            {
                w = (int)(m_AspectRatio * h);
                if (w < 1) w = 1;
                TextBoxWidth.Text = w.ToString();
                m_FileBitmapWidth = w;
            }
            m_FileBitmapHeight = h;
            RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            SetInitialZoom();
            m_PictureBox.Invalidate();
        }
        //=========================================================================================
        // EVENT: DURATION
        //=========================================================================================
        private void TextBoxDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int newDuration = 1;
            // Duration in milliseconds per frame. Text that is not a number, or is below 1,
            // reverts; the worker reads the value.
            if (!int.TryParse(TextBoxDuration.Text, out newDuration) || newDuration < 1)
            {
                TextBoxDuration.Text = m_Duration.ToString();
                return;
            }
            m_Duration = newDuration;
        }
        //=========================================================================================
        // EVENT: POS X
        //=========================================================================================
        private void TextBoxOffsetX_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int offset = 0;
            // Any integer is accepted, negatives included. The box is rewritten in plain form, so
            // " 07" becomes "7". Offsets only recopy the source; they do not rescale or refit.
            if (!int.TryParse(TextBoxOffsetX.Text, out offset))
            {
                TextBoxOffsetX.Text = m_BitmapOffset.X.ToString();
                return;
            }
            TextBoxOffsetX.Text = offset.ToString();
            m_BitmapOffset.X = offset;
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            m_PictureBox.Invalidate();
        }
        //=========================================================================================
        // EVENT: POS Y
        //=========================================================================================
        private void TextBoxOffsetY_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int offset = 0;
            // Same rules as the horizontal offset, applied to the vertical one.
            if (!int.TryParse(TextBoxOffsetY.Text, out offset))
            {
                TextBoxOffsetY.Text = m_BitmapOffset.Y.ToString();
                return;
            }
            TextBoxOffsetY.Text = offset.ToString();
            m_BitmapOffset.Y = offset;
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            m_PictureBox.Invalidate();
        }


        //=========================================================================================
        // LAST EDIT
        //=========================================================================================
        private void TextBoxWidth_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key in the box, even one that does not edit, marks it as pending for OK.
            m_nLastEdit = 0;
        }
        private void TextBoxHeight_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 1;
        }
        private void TextBoxDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 2;

        }
        private void TextBoxOffsetX_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 3;
        }
        private void TextBoxOffsetY_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 4;
        }


        //==============================================
        private void FormEffectsBitmap_Resize(object sender, System.EventArgs e)
        {
            // Skipped while the worker runs. Otherwise redraws the preview at the current view
            // without refitting the zoom.
            if (m_BackgroundScanWorker.IsBusy)
                return;
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            m_PictureBox.Invalidate();
        }
        //==============================================
        private void BitmapTrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            // Previews the file at the track bar index using the current size and offset. This
            // affects only the preview; the worker reloads each file itself.
            m_FileFrameBitmapOriginal.Dispose();
            m_FileFrameBitmapOriginal = new Bitmap(m_ofd.FileNames[BitmapTrackBar.Value]);
            RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);
            m_FrameBitmap.SetBlackNoAlpha();
            m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
            m_PictureBox.Invalidate();
        }
        //==============================================
        private void FormEffectsBitmap_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is on, so F1 reaches the form even when a child control has focus.
            if (e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_image.htm");
            }
        }
    }
}
