/*
 * Generates a random flash animation and inserts it into the project at a given position. The
 * dialog edits the frame count, the lit pixels per frame, the frame duration and two colors, and
 * its text boxes always fall back to the last valid value. ButtonOK_Click checks that the pixel
 * count fits the grid, then starts a BackgroundWorker. The worker inserts the new animation first;
 * then, for each frame, it fills the background, draws distinct random cells with
 * GenerateRandomPixels and saves the frame. The Cancel button and the worker share m_AddPause to
 * hold the loop during confirmation, and a confirmed cancel removes the inserted animation again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace EasyLightStudio
{
    public partial class FormEffectsFlash : Form
    {
        private Project m_Project;
        /// <summary>
        /// Index in m_Project.Animations where the new animation is inserted and, on cancel,
        /// removed again.
        /// </summary>
        private int m_Position;
        /// <summary>
        /// Pure black (R, G and B all zero, alpha ignored) means each lit pixel gets its own random
        /// color instead.
        /// </summary>
        private Color m_Color;
        private Color m_BackgroundColor;
        private int m_FrameDuration;
        /// <summary>
        /// Frame count and lit cells per frame; the text-box handlers keep both at 1 or more.
        /// </summary>
        private int m_NFrames;
        private int m_NPixels;
        private BackgroundWorker m_BackgroundScanWorker;
        private volatile Boolean m_AddPause;
        /// <summary>
        /// Created once and reused for every frame, so each call continues the same random
        /// sequence.
        /// </summary>
        Random m_Rand = new Random();

        public FormEffectsFlash(Project project, int position)
        {
            InitializeComponent();
            m_BackgroundScanWorker = new BackgroundWorker();
            m_Project = project;
            m_Position = position;
            m_Color = Color.White;
            m_BackgroundColor = Color.Black;
            // Defaults are 100 ms per frame, 10 frames and 1 pixel, white on black; the text boxes
            // are filled from these values.
            m_FrameDuration = 100;
            TextBoxFrameDuration.Text = m_FrameDuration.ToString();
            m_NFrames = 10;
            TextBoxFrames.Text = m_NFrames.ToString();
            m_NPixels = 1;
            TextBoxPixels.Text = m_NPixels.ToString();
            Icon = Resource.logo;
        }
        public bool Exec()
        {
            // The worker sets DialogResult to OK only after generating every frame, so true means
            // the whole animation was built.
            if (ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fills points[0..m_NPixels-1] with cells that are distinct within one call, redrawing a
        /// position until it matches none of the earlier ones. Both arrays need at least m_NPixels
        /// entries, and colors is written only when random_colors is true. The retry loop can
        /// finish only while m_NPixels is at most width times height, which ButtonOK_Click checks;
        /// near that limit, most draws hit a taken cell.
        /// </summary>
        private void GenerateRandomPixels(Point[] points, Color[] colors,bool random_colors)
        {
            Point p;
            p = new Point();

            int width = m_Project.Width;
            int height = m_Project.Height;

            for (int i = 0; i < m_NPixels; ++i)
            {
                if (random_colors == true)
                {
                    // Next(256) returns 0 to 255, covering each channel's full range; FromArgb
                    // with three values gives an opaque color.
                    colors[i] = Color.FromArgb(m_Rand.Next(256), m_Rand.Next(256), m_Rand.Next(256));
                }
                bool found= true;
                while (found == true)
                {
                    p = new Point(m_Rand.Next(width), m_Rand.Next(height));
                    found = false;
                    // Only slots before i are compared, since later slots still hold the previous
                    // frame's positions.
                    for (int j = 0; j < i; ++j)
                    {
                        if (points[j].X == p.X && points[j].Y == p.Y)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                points[i] = p;
            }
        }

        private void BackgroundScanWorker_AddFrames(object sender, DoWorkEventArgs e)
        {
            DirectBitmap bitmap;
            bitmap = new DirectBitmap(m_Project.Width, m_Project.Height,false);
            // Sized once from m_NPixels, whose text box is disabled before the worker starts.
            Point[] points = new Point[m_NPixels];
            Color[] colors = new Color[m_NPixels];

            bool random_colors = false;
            if (m_Color.R == 0 && m_Color.G == 0 && m_Color.B == 0)
            {
                random_colors = true;
            }
            Animation animation;
            animation = new Animation(m_Project);
            // Durations are stored in microseconds: 100 ms per frame and 10 frames give
            // Frame_Duration_us 100000 and Duration_us 1000000.
            animation.Duration_us = m_FrameDuration * m_NFrames *1000;
            animation.Frame_Duration_us = m_FrameDuration *1000;
            animation.N_Frames = m_NFrames;
            animation.Name = L.s("WORD_flash");
            // Inserted before any frame is generated, so each SaveBitmap writes into an animation
            // already in the project; the cancel path removes it at the same index.
            m_Project.Animations.Insert(m_Position, animation);
            for (int i = 0; i < m_NFrames; i++)
            {
                while (m_AddPause == true)
                {
                    System.Threading.Thread.Sleep(1);
                }
                // The background is refilled each frame, so cells lit in the previous frame are
                // cleared.
                bitmap.SetBackgroundColor(m_BackgroundColor);
                GenerateRandomPixels(points,colors,random_colors);
                for(int j=0;j<m_NPixels;++j)
                {
                    if (random_colors == true)
                    {
                        bitmap.SetPixel(points[j].X, points[j].Y, colors[j]);
                    }else
                    {
                        bitmap.SetPixel(points[j].X, points[j].Y, m_Color);
                    }
                }
                animation.SaveBitmap(i, bitmap);
                m_BackgroundScanWorker.ReportProgress(i);
                // Checked after the frame is saved; a cancel drops the whole animation, not just
                // the remaining frames.
                if (m_BackgroundScanWorker.CancellationPending)
                {
                    m_Project.Animations.RemoveAt(m_Position);
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }

            // Closes the dialog, so Exec returns true.
            DialogResult = DialogResult.OK;
        }

        private void BackgroundScanWorker_AddFramesProgress(object sender, ProgressChangedEventArgs e)
        {
            int percentage;
            percentage = e.ProgressPercentage;
            // The frame index is clamped to the bar's range, since an out-of-range Value throws.
            if (percentage < 0)
                percentage = 0;
            if (percentage > ProgressBar.Maximum)
                percentage = ProgressBar.Maximum;
            ProgressBar.Value = percentage;
            Text = String.Format(L.s("FORM_ANIMFLASH_PRGRS"), e.ProgressPercentage, m_NFrames);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            int max = m_Project.Width * m_Project.Height;
            // More distinct cells than the grid holds cannot be chosen, so the count is rejected
            // before anything starts. A 16 by 8 project, for example, allows at most 128.
            if (m_NPixels > max)
            {
                MessageBox.Show(string.Format(L.s("FLASH_TOOMANY"), max), L.s("WORD_Error"));
                return;
            }
            // Inputs are locked so the values read by the worker stay fixed during generation.
            TextBoxFrameDuration.Enabled = false;
            TextBoxFrames.Enabled = false;
            TextBoxPixels.Enabled = false;
            ButtonOK.Enabled=false;
            ProgressBar.Minimum=0;
            ProgressBar.Maximum=m_NFrames;
            ProgressBar.Step=1;
            m_BackgroundScanWorker.WorkerSupportsCancellation=true;
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.DoWork += new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
            m_BackgroundScanWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
            // start the asynchronous operation
            m_BackgroundScanWorker.RunWorkerAsync();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // While generating, the worker is held between frames until the user answers. No
            // resumes it; Yes requests cancellation, which the worker honors after its current
            // frame.
            if (m_BackgroundScanWorker.IsBusy == true)
            {
                m_AddPause=true;
                if (MessageBox.Show(L.s("FORM_ANIMFLASH_CANCEL_MSG"), L.s("FORM_ANIMFLASH_CANCEL_MSG_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    m_AddPause = false;
                    return;
                }
                m_AddPause = false;
                m_BackgroundScanWorker.CancelAsync();
                ButtonCancel.Enabled=false;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void PictureBoxColor_Paint(object sender, PaintEventArgs e)
        {
            // Fills the whole box with the current foreground color; Invalidate in the click
            // handler triggers this repaint.
            Rectangle p= new Rectangle(new Point(0,0), PictureBoxColor.Size);
            Region myRegion = new Region(p);
            e.Graphics.FillRegion( new SolidBrush(m_Color), myRegion);
        }

        private void PictureBoxBackgroundColor_Paint(object sender, PaintEventArgs e)
        {
            Rectangle p = new Rectangle(new Point(0, 0), PictureBoxBackgroundColor.Size);
            Region myRegion = new Region(p);
            e.Graphics.FillRegion(new SolidBrush(m_BackgroundColor), myRegion);
        }

        
        private void TextBoxFrames_TextChanged(object sender, EventArgs e)
        {
            int i;
            // Invalid input, or a value below 1, puts the last accepted value back. That
            // assignment raises TextChanged again, and the second pass then parses cleanly. An
            // empty box fails TryParse too, so the field can't be left blank.
            if (Int32.TryParse(TextBoxFrames.Text, out i) == false)
            {
                TextBoxFrames.Text = m_NFrames.ToString();
                return;
            }
            if (i < 1)
            {
                TextBoxFrames.Text = m_NFrames.ToString();
                return;
            }
            m_NFrames = i;
        }

        /// <summary>
        /// Validated like the frame count; the upper bound against the grid size is checked only in
        /// ButtonOK_Click.
        /// </summary>
        private void TextBoxPixels_TextChanged(object sender, EventArgs e)
        {
            int i;
            if (Int32.TryParse(TextBoxPixels.Text, out i) == false)
            {
                TextBoxPixels.Text = m_NPixels.ToString();
                return;
            }
            if (i < 1)
            {
                TextBoxPixels.Text = m_NPixels.ToString();
                return;
            }
            m_NPixels = i;
        }

        /// <summary>
        /// Frame duration in milliseconds, validated like the other fields before being scaled to
        /// microseconds by the worker.
        /// </summary>
        private void TextBoxDuration_TextChanged(object sender, EventArgs e)
        {
            int i;
            if (Int32.TryParse(TextBoxFrameDuration.Text, out i) == false)
            {
                TextBoxFrameDuration.Text = m_FrameDuration.ToString();
                return;
            }
            if (i < 1)
            {
                TextBoxFrameDuration.Text = m_FrameDuration.ToString();
                return;
            }
            m_FrameDuration = i;
        }

        private void PictureBoxColor_Click(object sender, EventArgs e)
        {
            // Cancelling the color dialog leaves the current color unchanged.
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                m_Color = colorDialog.Color;
                PictureBoxColor.Invalidate();
            }
        }

        private void PictureBoxBackgroundColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                m_BackgroundColor = colorDialog.Color;
                PictureBoxBackgroundColor.Invalidate();
            }
        }

        private void FormEffectsFlash_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // KeyPreview lets the form see F1 before the focused control and open the flash
                // help topic.
                Help.ShowHelp(this, Globals.HelpFile, "animation_flash.htm");
            }

        }

    }
}
