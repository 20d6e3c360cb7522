/*
 * Builds a new animation of moving rainbow stripes and inserts it into the project at a given
 * position. The text boxes feed numeric fields when they lose focus, and ButtonOK_Click commits
 * any pending edit before it derives the stripe speed, start offset and end cut-off. It then runs
 * a background worker that draws each frame with ProcessFrame from a 1536-entry colour table and
 * saves it into the animation. Cancel pauses the worker while asking for confirmation; on a
 * confirmed cancel the worker removes the animation it inserted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormEffectsRainbow : Form
    {
        private Project m_Project;
        private int m_Position;

        private int m_FrameDuration_ms;
        private int m_Duration_ms;
        private int m_NFrames;
        private int m_CycleDuration_ms;
        private int m_CycleLength;
        private float m_Fps;
        private bool m_StartEmpty;
        private bool m_EndEmpty;
        private int m_Direction;

        /// <summary>
        /// Which text box has keystrokes not yet committed by its Leave handler: 0 frame duration,
        /// 1 duration, 2 cycle duration, 3 cycle length, -1 none.
        /// </summary>
        private int m_nLastEdit = -1;

        /// <summary>
        /// Pixels the stripe pattern moves per frame, set in ButtonOK_Click.
        /// </summary>
        private double m_delta_step;
        /// <summary>
        /// Largest colour value still drawn when the end-empty option is on; larger values are
        /// drawn black so the picture clears by the last frame.
        /// </summary>
        private double m_max_dstep;
        /// <summary>
        /// Rows or columns the pattern is pushed back so that frame 0 is all black when the
        /// start-empty option is on; 0 otherwise.
        /// </summary>
        private int m_offset;

        private BackgroundWorker m_BackgroundScanWorker;
        /// <summary>
        /// Set by the UI thread while the cancel prompt is open; the worker spins before each frame
        /// until it is cleared.
        /// </summary>
        private volatile bool m_AddPause;

        /// <summary>
        /// Shared colour wheel tables, 1536 entries each, indexed by a colour value modulo 1536;
        /// rebuilt each time the form is constructed.
        /// </summary>
        private static byte[] m_Red = null;
        private static byte[] m_Green = null;
        private static byte[] m_Blue = null;

        public FormEffectsRainbow(Project project, int position)
        {
            this.InitializeComponent();

            m_BackgroundScanWorker = new BackgroundWorker();

            m_Project = project;
            m_Position = position;

            m_NFrames = 100;
            m_FrameDuration_ms = 100;
            m_Duration_ms = 10000;
            m_CycleDuration_ms = 5000;
            // Integer division before the float store, so 1000 / 100 gives 10 and 1000 / 300 gives
            // 3.
            m_Fps = 1000 / m_FrameDuration_ms;
            m_CycleLength = 20;
            m_StartEmpty = true;
            m_Direction = 0;

            TextBoxFrameDuration.Text = m_FrameDuration_ms.ToString();
            TextBoxFps.Text = m_Fps.ToString();
            TextBoxDuration.Text = m_Duration_ms.ToString();
            TextBoxNFrames.Text = m_NFrames.ToString();
            TextBoxCycleDuration.Text = m_CycleDuration_ms.ToString();
            TextBoxCycleLength.Text = m_CycleLength.ToString();
            CheckBoxStartEmpty.Checked = true;
            // m_EndEmpty is not assigned here; it follows this check box only through
            // CheckBoxEndEmpty_CheckedChanged.
            CheckBoxEndEmpty.Checked = true;

            this.InitComboDirection();

            this.Icon = Resource.logo; 

            InitColors();
        }

        public void InitComboDirection()
        {
            this.ComboBoxDirection.Items.Add(L.s("UP"));
            this.ComboBoxDirection.Items.Add(L.s("DOWN"));
            this.ComboBoxDirection.Items.Add(L.s("->"));
            this.ComboBoxDirection.Items.Add(L.s("<-"));
            // The index order matters: ButtonOK_Click copies SelectedIndex into m_Direction, and
            // ProcessFrame treats 0 and 1 as row stripes and 2 and 3 as column stripes.
            this.ComboBoxDirection.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills six ramps of 256 steps, raising or lowering one channel at a time, from red
        /// through yellow, green, cyan, blue and magenta back to red. Index 0 is (255,0,0), 255 is
        /// (255,255,0), and 1535 is (255,0,0) again, so wrapping at 1536 gives no visible jump.
        /// </summary>
        private static void InitColors()
        {
            m_Red = new byte[1536];
            m_Green = new byte[1536];
            m_Blue = new byte[1536];

            int n;
            int r = 0;
            int g = 0;
            int b = 0;

            for (n = 0; n < 256; n++)
            {
                m_Red[r++] = 255;
                m_Green[g++] = (byte)n;
                m_Blue[b++] = 0;
            }

            for (n = 0; n < 256; n++)
            {
                m_Red[r++] = (byte)(255 - n);
                m_Green[g++] = 255;
                m_Blue[b++] = 0;
            }

            for (n = 0; n < 256; n++)
            {
                m_Red[r++] = 0;
                m_Green[g++] = 255;
                m_Blue[b++] = (byte)n;
            }

            for (n = 0; n < 256; n++)
            {
                m_Red[r++] = 0;
                m_Green[g++] = (byte)(255 - n);
                m_Blue[b++] = 255;
            }

            for (n = 0; n < 256; n++)
            {
                m_Red[r++] = (byte)n;
                m_Green[g++] = 0;
                m_Blue[b++] = 255;
            }

            for (n = 0; n < 256; n++)
            {
                m_Red[r++] = 255;
                m_Green[g++] = 0;
                m_Blue[b++] = (byte)(255 - n);
            }
        }

        /// <summary>
        /// Shows the form modally and returns true only when it closes with DialogResult.OK, which
        /// the worker sets after every frame has been saved.
        /// </summary>
        public bool Exec()
        {
            if (this.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Enter triggers this as AcceptButton without the focused box losing focus, so the box's
        /// Leave handler is run here to commit its text before any value is used.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (m_nLastEdit == 0)
            {
                TextBoxFrameDuration_Leave(null, null);
            }
            if (m_nLastEdit == 1)
            {
                TextBoxDuration_Leave(null, null);
            }
            if (m_nLastEdit == 2)
            {
                TextBoxCycleDuration_Leave(null, null);
            }
            if (m_nLastEdit == 3)
            {
                TextBoxCycleLength_Leave(null, null);
            }

            m_Direction = ComboBoxDirection.SelectedIndex;

            // With the defaults, 20 px × 100 ms / 5000 ms gives 0.4 px per frame, so a 20 px cycle
            // passes a point in 50 frames, which is 5000 ms.
            m_delta_step = (double)(m_CycleLength * m_FrameDuration_ms) / m_CycleDuration_ms;
            m_offset = 0;
            if (m_StartEmpty == true)
            {
                // With an offset equal to the full height or width, every pixel's colour value is
                // negative at frame 0, so the first frame is black.
                if ((m_Direction == 0) || (m_Direction == 1))
                {
                    m_offset = m_Project.Height;
                }
                if ((m_Direction == 2) || (m_Direction == 3))
                {
                    m_offset = m_Project.Width;
                }
            }
            CalcMaxStep();

            // Disabling OK keeps the worker from being started twice or getting its handlers
            // attached again.
            ButtonOK.Enabled = false;
            ProgressBar.Minimum = 0;
            ProgressBar.Maximum = m_NFrames;
            ProgressBar.Step = 1;
            m_BackgroundScanWorker.WorkerSupportsCancellation = true;
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.DoWork += new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
            m_BackgroundScanWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
            m_BackgroundScanWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The button's DialogResult is None, so the form closes only when this handler or the
        /// worker sets DialogResult. While frames are being built, the worker is held paused during
        /// the prompt; answering No resumes it. Answering Yes requests cancellation, which the
        /// worker checks after the frame it is on.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (m_BackgroundScanWorker.IsBusy)
            {
                m_AddPause = true;
                if (MessageBox.Show(L.s("Вы уверены, что хотите остановить конвертирование кадров ?"), Resource.application_name, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    m_AddPause = false;
                    return;
                }
                m_AddPause = false;
                m_BackgroundScanWorker.CancelAsync();
                this.ButtonCancel.Enabled = false;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Finds the colour value at the far edge at frame z, where z leaves (int)(extent / step) +
        /// 2 frames for that colour to cross the picture. For example, Height 16, step 0.4, start
        /// empty, 100 frames: i = 40, z = 58, and max = (0 + 23.2) × 1536 / 20 = 1781.76. At frame
        /// 99, row 0 has (0 - 16 + 39.6) × 76.8 = 1812.48, so the last frame is fully black. The -1
        /// in directions 1 and 2 matches the far-edge index those directions map. z can go negative
        /// when there are few frames.
        /// </summary>
        private void CalcMaxStep()
        {
            double i;
            int z;
            if (m_Direction == 0)
            {
                i = m_Project.Height / m_delta_step;
                z = m_NFrames - (int)i - 2;
                m_max_dstep = ((m_Project.Height - m_offset) + m_delta_step * z) * 1536 / m_CycleLength;
            }
            if (m_Direction == 1)
            {
                i = m_Project.Height / m_delta_step;
                z = m_NFrames - (int)i - 2;
                m_max_dstep = ((m_Project.Height - 1 - m_offset) + m_delta_step * z) * 1536 / m_CycleLength;
            }
            if (m_Direction == 2)
            {
                i = m_Project.Width / m_delta_step;
                z = m_NFrames - (int)i - 2;
                m_max_dstep = ((m_Project.Width - 1 - m_offset) + m_delta_step * z) * 1536 / m_CycleLength;
            }
            if (m_Direction == 3)
            {
                i = m_Project.Width / m_delta_step;
                z = m_NFrames - (int)i - 2;
                m_max_dstep = ((m_Project.Width - m_offset) + m_delta_step * z) * 1536 / m_CycleLength;
            }
        }

        /// <summary>
        /// The colour value grows with position and with frame number, and 1536 units span
        /// m_CycleLength pixels. Direction 0 writes row k directly, so a colour moves toward row 0
        /// as frames advance; direction 1 mirrors the rows. For columns, the value is taken from
        /// the mirrored index, so in direction 2 a colour moves toward higher columns and direction
        /// 3 mirrors that.
        /// </summary>
        private void ProcessFrame(int i_frame, DirectBitmap bmp, Graphics gr)
        {
            Color color;
            double d_rgb;

            int n;
            int s;
            int k;

            if ((m_Direction == 0) || (m_Direction == 1))
            {
                for (k = 0; k < m_Project.Height; k++)
                {
                    d_rgb = ((k - m_offset + m_delta_step * i_frame) * 1536) / m_CycleLength;

                    if ((m_EndEmpty == true) && (d_rgb > m_max_dstep))
                    {
                        d_rgb = -1;
                    }

                    if (d_rgb < 0)
                    {
                        color = Color.Black;
                    }
                    else
                    {
                        // Truncating and taking the remainder wraps the value around the colour
                        // wheel, so the stripes repeat every m_CycleLength pixels.
                        s = (int)d_rgb % 1536;
                        color = Color.FromArgb(m_Red[s], m_Green[s], m_Blue[s]);
                    }

                    for (n = 0; n < m_Project.Width; n++)
                    {
                        if (m_Direction == 0)
                        {
                            bmp.SetPixel(n, k, color);
                        }
                        if (m_Direction == 1)
                        {
                            bmp.SetPixel(n, m_Project.Height - k - 1, color);
                        }
                    }
                }
            }
            if ((m_Direction == 2) || (m_Direction == 3))
            {
                for (n = 0; n < m_Project.Width; n++)
                {
                    d_rgb = (((m_Project.Width - n - 1) - m_offset + m_delta_step * i_frame) * 1536) / m_CycleLength;

                    if ((m_EndEmpty == true) && (d_rgb > m_max_dstep))
                    {
                        d_rgb = -1;
                    }

                    if (d_rgb < 0)
                    {
                        color = Color.Black;
                    }
                    else
                    {
                        s = (int)d_rgb % 1536;
                        color = Color.FromArgb(m_Red[s], m_Green[s], m_Blue[s]);
                    }

                    for (k = 0; k < m_Project.Height; k++)
                    {
                        if (m_Direction == 2)
                        {
                            bmp.SetPixel(n, k, color);
                        }
                        if (m_Direction == 3)
                        {
                            bmp.SetPixel(m_Project.Width - n - 1, k, color);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. The animation is inserted before any frame exists, and on
        /// cancellation it is removed again at the same position. Frame duration is stored in
        /// microseconds, so 100 ms gives 100000 and a total of 10000000 over 100 frames.
        /// </summary>
        private void BackgroundScanWorker_AddFrames(object sender, DoWorkEventArgs e)
        {
            DirectBitmap bmp;
            Graphics gr;
            Animation anim;
            int iFrame;

            bmp = new DirectBitmap(m_Project.Width, m_Project.Height, false);
            gr = Graphics.FromImage(bmp.Bitmap);

            anim = new Animation(m_Project);
            anim.N_Frames = m_NFrames;
            anim.Frame_Duration_us = m_FrameDuration_ms * 1000;
            anim.Duration_us = anim.Frame_Duration_us * anim.N_Frames;
            anim.Name = L.s("NoName_Rainbow");

            m_Project.Animations.Insert(m_Position, anim);

            for (iFrame = 0; iFrame < m_NFrames; iFrame++)
            {
                while (m_AddPause == true) { System.Threading.Thread.Sleep(1); }

                // Clearing first matters because ProcessFrame writes over the bitmap, which is
                // reused for every frame.
                bmp.SetBlack();

                ProcessFrame(iFrame, bmp, gr);
                anim.SaveBitmap(iFrame, bmp);

                // The frame index is passed in the percentage slot; the progress handler reads it
                // back as a frame index, not a percentage.
                m_BackgroundScanWorker.ReportProgress(iFrame);

                if (m_BackgroundScanWorker.CancellationPending)
                {
                    m_Project.Animations.RemoveAt(m_Position);
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clamps the index to the bar's range of 0 to m_NFrames before assigning it. The title
        /// shows the zero-based index against the total.
        /// </summary>
        private void BackgroundScanWorker_AddFramesProgress(object sender, ProgressChangedEventArgs e)
        {
            int iFrame;

            iFrame = e.ProgressPercentage;
            if (iFrame < 0)
            {
                iFrame = 0;
            }
            if (iFrame > ProgressBar.Maximum)
            {
                iFrame = ProgressBar.Maximum;
            }
            ProgressBar.Value = iFrame;
            this.Text = string.Format(L.s("Конвертирование кадров {0} из {1} ..."), e.ProgressPercentage, m_NFrames);
        }

        /// <summary>
        /// Resets the pending-edit marker first so ButtonOK_Click does not apply this box again. A
        /// change keeps the frame count and recomputes the total duration; for example, 50 ms over
        /// 100 frames gives 5000 ms and 20 fps.
        /// </summary>
        private void TextBoxFrameDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;

            int frameDuration;
            // Text that is not a number or is below 1 brings back the last value that was accepted.
            if (!int.TryParse(TextBoxFrameDuration.Text, out frameDuration) || frameDuration < 1)
            {
                TextBoxFrameDuration.Text = m_FrameDuration_ms.ToString();
                return;
            }

            m_FrameDuration_ms = frameDuration;
            m_Fps = 1000 / m_FrameDuration_ms;
            m_Duration_ms = m_NFrames * m_FrameDuration_ms;
            TextBoxFps.Text = m_Fps.ToString();
            TextBoxDuration.Text = m_Duration_ms.ToString();
        }

        /// <summary>
        /// Keeps the frame duration and derives the frame count, truncating; for example, 10050 ms
        /// at 100 ms per frame gives 100 frames.
        /// </summary>
        private void TextBoxDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;

            if (!int.TryParse(TextBoxDuration.Text, out m_Duration_ms))
            {
                return;
            }

            m_NFrames = m_Duration_ms / m_FrameDuration_ms;
            TextBoxNFrames.Text = m_NFrames.ToString();
        }

        /// <summary>
        /// Values below 1 are refused, which also keeps the divisor in ButtonOK_Click from being
        /// zero.
        /// </summary>
        private void TextBoxCycleDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;

            int cycleDuration;
            if (!int.TryParse(TextBoxCycleDuration.Text, out cycleDuration) || cycleDuration < 1)
            {
                TextBoxCycleDuration.Text = m_CycleDuration_ms.ToString();
                return;
            }
            m_CycleDuration_ms = cycleDuration;
        }

        /// <summary>
        /// Values below 1 are refused; this value divides every colour value in ProcessFrame and
        /// CalcMaxStep.
        /// </summary>
        private void TextBoxCycleLength_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int cycleLength;
            if (!int.TryParse(TextBoxCycleLength.Text, out cycleLength) || cycleLength < 1)
            {
                TextBoxCycleLength.Text = m_CycleLength.ToString();
                return;
            }
            m_CycleLength = cycleLength;
        }

        /// <summary>
        /// Any key press marks this box as holding an uncommitted edit until its Leave handler
        /// runs.
        /// </summary>
        private void TextBoxFrameDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 0;
        }

        private void TextBoxDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 1;
        }

        private void TextBoxCycleDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 2;
        }

        private void TextBoxCycleLength_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 3;
        }

        private void CheckBoxEmpty_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxStartEmpty.Checked == true)
            {
                m_StartEmpty = true;
            }
            else
            {
                m_StartEmpty = false;
            }
        }

        private void CheckBoxEndEmpty_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxEndEmpty.Checked == true)
            {
                m_EndEmpty = true;
            }
            else
            {
                m_EndEmpty = false;
            }
        }

        /// <summary>
        /// The form receives F1 before the focused control because KeyPreview is set.
        /// </summary>
        private void FormEffectsRainbow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_rainbow.htm");
            }
        }
    }
}
