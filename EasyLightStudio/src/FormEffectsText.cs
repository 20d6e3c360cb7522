/*
 * Builds a text animation in which a string moves in a straight line from a start point to an end
 * point. Each frame can be previewed on a zoomable, pannable view, and a background worker then
 * writes every frame into a new animation placed in the project's animation list. RefreshText
 * draws frame m_CurrentFrame into m_TextBitmap through m_gr. The UI thread and the worker both
 * call it, so m_RenderLock guards that shared bitmap and frame index. m_ProjectViewRect and
 * m_ZoomFactor hold the mapping between project pixels and picture-box pixels, which the mouse
 * handlers and the paint handler share. The caller constructs the dialog and then calls Exec; OK
 * starts the worker, and the worker sets DialogResult, which ends the modal loop.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace EasyLightStudio
{
    /// <summary>
    /// Dialog that builds a text animation of m_NFrames frames. It previews one frame at a time and
    /// inserts the result into the project at m_Position.
    /// </summary>
    public class FormEffectsText : System.Windows.Forms.Form
    {
        /// <summary>
        /// Receives the new animation; its Width and Height also size the text bitmap and the
        /// zoomed view.
        /// </summary>
        private Project m_Project;
        /// <summary>
        /// Index in m_Project.Animations where the animation is inserted, and the same index that
        /// is removed on cancel.
        /// </summary>
        private int m_Position;
        /// <summary>
        /// Where the project image sits in the picture box, in screen pixels. Its size is the
        /// project size times m_ZoomFactor, and its X and Y are the offsets that
        /// GetProjectCoordByMouse subtracts.
        /// </summary>
        private Rectangle m_ProjectViewRect;
        private bool m_IsPanning;
        /// <summary>
        /// Screen-pixel anchor of a middle-button pan, moved to the mouse after every step.
        /// </summary>
        private Point m_PanMouseStartPos;
        /// <summary>
        /// Screen pixels per project pixel, clamped to 1 through 300 by the wheel and by
        /// SetInitialZoom.
        /// </summary>
        private double m_ZoomFactor;
        private bool m_IsDraggingL;
        /// <summary>
        /// Project-pixel anchor of the left drag. Only differences from it are used, so its
        /// absolute value does not matter.
        /// </summary>
        private Point m_DragMouseStartPosL;
        private bool m_IsDraggingR;
        /// <summary>
        /// Project-pixel anchor of the right drag, kept the same way as the left one.
        /// </summary>
        private Point m_DragMouseStartPosR;
        /// <summary>
        /// Text origin at frame 0, in project pixels. Values may be negative or beyond the project
        /// size.
        /// </summary>
        private Point m_TextStartPos;
        /// <summary>
        /// Text origin at the last frame. The frames in between are interpolated from this and
        /// m_TextStartPos.
        /// </summary>
        private Point m_TextEndPos;

        /// <summary>
        /// Paint copies m_TextBitmap into this bitmap, which is then scaled onto the screen.
        /// </summary>
        private DirectBitmap m_FrameBitmap;   //img inside this project
        /// <summary>
        /// Holds one rendered frame. The worker hands this same object to Animation.SaveBitmap for
        /// each frame.
        /// </summary>
        private DirectBitmap m_TextBitmap;
        /// <summary>
        /// Created once for m_TextBitmap and reused for every frame, so every draw through it must
        /// happen under m_RenderLock.
        /// </summary>
        Graphics m_gr;
        /// <summary>
        /// The worker and the UI thread both write m_CurrentFrame and m_TextBitmap. Holding this
        /// lock keeps a frame's index, drawing and save together.
        /// </summary>
        private readonly object m_RenderLock = new object();

        private Font m_TextFont;
        private StringFormat m_TextFormat;
        private Color m_TextColor;
        private Color m_BackGroundColor;
        /// <summary>
        /// Stays at 2 or more, because TextBoxNFrames_TextValidated rejects smaller values.
        /// </summary>
        int m_NFrames;
        /// <summary>
        /// Milliseconds per frame, kept positive by TextBoxDuration_TextValidated.
        /// </summary>
        int m_Duration;
        /// <summary>
        /// Frame index that RefreshText draws. The slider sets it for the preview, and the worker
        /// overwrites it while generating.
        /// </summary>
        private int m_CurrentFrame;

        #region Functions

        /// <summary>
        /// Created once here. Its handlers are attached only when OK is clicked.
        /// </summary>
        private BackgroundWorker m_BackgroundScanWorker;
        /// <summary>
        /// Written on the UI thread and polled by the worker without a lock. It is volatile so the
        /// worker's loop sees each change.
        /// </summary>
        private volatile bool m_AddPause;

        public FormEffectsText(Project project, int position)
        {
            m_Project = project;
            m_Position = position;
            // The defaults, 100 ms over 10 frames, give a one-second animation.
            m_Duration = 100;
            m_NFrames = 10;
            m_TextStartPos.X = 0;
            m_TextStartPos.Y = 0;
            m_TextEndPos.X = 0;
            m_TextEndPos.Y = 0;
            m_BackgroundScanWorker = new System.ComponentModel.BackgroundWorker();

            // The preview draws into this bitmap rather than through project.FrameBitmap.
            m_FrameBitmap = project.FrameBitmap.Clone();
            // One pixel of the text bitmap per project pixel, so each frame is rendered at project
            // size.
            m_TextBitmap = new DirectBitmap(m_Project.Width,m_Project.Height,false);
            // The Graphics stays bound to m_TextBitmap for the dialog's lifetime.
            m_gr = Graphics.FromImage(m_TextBitmap.Bitmap);

            m_TextColor = Color.White;
            m_TextFont = new Font("Arial", 20);
            m_TextFormat= new StringFormat();
            m_BackGroundColor = Color.Black;

            // The controls exist only after this call, so every control setting comes after it.
            InitializeComponent();
            PictureBoxTextColor.BackColor = m_TextColor;
            PictureBoxBackgroundColor.BackColor = m_BackGroundColor;

            TextBoxDuration.Text = m_Duration.ToString();
            TextBoxNFrames.Text = m_NFrames.ToString();
            TrackAnimation.Minimum = 0;
            // The slider runs over frame indices 0 to m_NFrames - 1.
            TrackAnimation.Maximum = m_NFrames - 1;
            TrackAnimation.SmallChange = 1;
            TrackAnimation.LargeChange = 1;

            TextBoxStartX.Text = m_TextStartPos.X.ToString();
            TextBoxStartY.Text = m_TextStartPos.Y.ToString();
            TextBoxEndX.Text = m_TextEndPos.X.ToString();
            TextBoxEndY.Text = m_TextEndPos.Y.ToString();

            this.Icon = Resource.logo;
        }

        /// <summary>
        /// Returns true only when the dialog ends with OK. The worker sets OK after every frame has
        /// been saved.
        /// </summary>
        public bool Exec()      //return false if cancelled
        {
            // Reset runs before every showing, so each run starts from a fitted view with both
            // points at 0,0.
            Reset();
            // ShowDialog blocks until DialogResult is set by the Cancel button or by the worker.
            if (ShowDialog() == DialogResult.OK)
                return true;
            return false;
        }

        /// <summary>
        /// Clears the pan and drag state and zeroes both points, then refits the view. The zoom of
        /// 1 set here is replaced by SetInitialZoom.
        /// </summary>
        public void Reset()
        {
            m_ZoomFactor = 1;
            m_IsPanning = false;
            m_IsDraggingL = false;
            m_IsDraggingR = false;

            m_TextStartPos.X = 0;
            m_TextStartPos.Y = 0;
            m_TextEndPos.X = 0;
            m_TextEndPos.Y = 0;

            SetInitialZoom();
        }

        /// <summary>
        /// Both drag anchors and every later point come from this mapping. Truncation therefore
        /// affects each of them alike, and their differences stay in whole project pixels.
        /// </summary>
        private Point GetProjectCoordByMouse(MouseEventArgs e)
        {
            // Inverse of the view mapping. With the view at X 40 and zoom 4, mouse X 60 maps to
            // project X (60 - 40) / 4 = 5. The result is truncated and can fall outside the
            // project when the mouse is off the image.
            Point p2 = new Point((int)((e.Location.X - m_ProjectViewRect.X) / m_ZoomFactor), (int)((e.Location.Y - m_ProjectViewRect.Y) / m_ZoomFactor));
            return p2;
        }

        private void PictureBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // A wheel event outside the display area leaves the zoom unchanged.
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                return;
            }

            // The old zoom is kept so the view offset can be scaled by the ratio of new to old.
            double initialZoom = m_ZoomFactor;
            double newZoom = m_ZoomFactor;
            if (e.Delta > 0)
            {
                m_ZoomFactor *= 1.25;

                // Above 5 the zoom snaps to whole numbers. If the product is already whole, it
                // steps one further so the wheel never stalls. For example, 8 * 1.25 = 10 becomes
                // 11, and 6 * 1.25 = 7.5 becomes 7.
                if (m_ZoomFactor > 5)
                {
                    newZoom = (int)m_ZoomFactor;
                    if (newZoom == m_ZoomFactor)
                        ++newZoom;
                }
                else
                    newZoom = m_ZoomFactor;

            }
            else
            {
                m_ZoomFactor *= 0.8;

                // Zooming out snaps the same way above 5. For example, 10 * 0.8 = 8 becomes 7, and
                // 8 * 0.8 = 6.4 becomes 6.
                if (m_ZoomFactor > 5)
                {
                    newZoom = (int)m_ZoomFactor;
                    if (newZoom == m_ZoomFactor)
                        --newZoom;
                }
                else
                    newZoom = m_ZoomFactor;
            }

            // The zoom always stays between 1 and 300 project pixels per screen pixel.
            if (newZoom > 300)
                newZoom = 300;
            // This clamp also catches a wheel-down from zoom 1, where 0.8 is raised back to 1.
            if (newZoom < 1)
                newZoom = 1;

            // Zooms about the cursor, so the project pixel under the mouse stays where it is. With
            // the view at X 100, the mouse at 300 and zoom going from 2 to 2.5, X becomes 300 -
            // 1.25 * 200 = 50.
            m_ProjectViewRect.X = (int)(e.X - (newZoom / initialZoom) * (e.X - m_ProjectViewRect.X));
            m_ProjectViewRect.Y = (int)(e.Y - (newZoom / initialZoom) * (e.Y - m_ProjectViewRect.Y));
            // Width and Height are recomputed from the project size, not scaled from their old
            // values, so rounding does not build up over many wheel steps.
            m_ProjectViewRect.Width = (int)(m_Project.Width * newZoom);
            m_ProjectViewRect.Height = (int)(m_Project.Height * newZoom);

            // Only the snapped and clamped value is stored. The raw product written to
            // m_ZoomFactor above is discarded.
            m_ZoomFactor = newZoom;
            // Zooming about the cursor can push the image off screen, so the 80-pixel rule is
            // reapplied.
            CheckBitmapOut();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Keeps at least 80 screen pixels of the image inside the picture box on every side, so
        /// panning or zooming cannot lose it.
        /// </summary>
        public void CheckBitmapOut()
        {
            if (m_ProjectViewRect.Left > (m_PictureBox.Width - 80))
                m_ProjectViewRect.X = m_PictureBox.Width - 80;
            // Same rule for the top edge. Together with the check above, the image's top-left
            // corner stays at least 80 pixels inside the right and bottom sides.
            if (m_ProjectViewRect.Top > (m_PictureBox.Height - 80))
                m_ProjectViewRect.Y = m_PictureBox.Height - 80;
            // Puts the right edge exactly at 80.
            if (m_ProjectViewRect.Right < 80)
                m_ProjectViewRect.X = 80 - m_ProjectViewRect.Width;
            // Puts the bottom edge exactly at 80 when the image has moved too far up.
            if (m_ProjectViewRect.Bottom < 80)
                m_ProjectViewRect.Y = 80 - m_ProjectViewRect.Height;
            m_PictureBox.Invalidate();
        }

        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // A release outside the display area ends panning and the right drag. The left drag is
            // ended by MouseMove when the mouse leaves.
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                if (e.Button == MouseButtons.Right)
                    m_IsDraggingR = false;
                return;
            }

            // Releasing the middle button ends a pan and clamps the view back in range.
            if (e.Button == MouseButtons.Middle)
            {
                CheckBitmapOut();
                m_PictureBox.Invalidate();
                m_PictureBox.Cursor = Cursors.Cross;
                m_IsPanning = false;
            }

            if (e.Button == MouseButtons.Left)
                m_IsDraggingL = false;

            // Each button is checked separately, so releasing one button ends only its own action.
            if (e.Button == MouseButtons.Right)
                m_IsDraggingR = false;
        }

        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Leaving the image area stops panning and the left drag. A right drag keeps going
            // until its button is released.
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                // The cursor is reset because the cross is set only while the mouse is over the
                // image area.
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                m_IsDraggingL = false;
                return;
            }

            // A left drag moves the start point and a right drag moves the end point, both in
            // project pixels. The anchor moves with the mouse, so each event adds only the step
            // since the previous one.
            if (m_IsDraggingL == true)
            {
                // With the view at X 40 and zoom 8, mouse X 41, 45 and 49 give project X 0, 0 and
                // 1, so the start moves by 0 and then by 1.
                Point p = GetProjectCoordByMouse(e); 
                m_TextStartPos.X += (p.X - m_DragMouseStartPosL.X);
                m_TextStartPos.Y += (p.Y - m_DragMouseStartPosL.Y);

                // This updates only the displayed text; the value is already in m_TextStartPos.
                TextBoxStartX.Text = m_TextStartPos.X.ToString();
                TextBoxStartY.Text = m_TextStartPos.Y.ToString();

                m_DragMouseStartPosL.X = p.X;
                m_DragMouseStartPosL.Y = p.Y;

                m_PictureBox.Invalidate();
            }

            if (m_IsDraggingR == true)
            {
                // Uses the same step-by-step update as the left drag, but on m_TextEndPos and its
                // own anchor.
                Point p = GetProjectCoordByMouse(e);
                m_TextEndPos.X += (p.X - m_DragMouseStartPosR.X);
                m_TextEndPos.Y += (p.Y - m_DragMouseStartPosR.Y);

                TextBoxEndX.Text = m_TextEndPos.X.ToString();
                TextBoxEndY.Text = m_TextEndPos.Y.ToString();

                m_DragMouseStartPosR.X = p.X;
                m_DragMouseStartPosR.Y = p.Y;

                m_PictureBox.Invalidate();
            }

            // Panning works in screen pixels and moves only the view, not the text.
            if (m_IsPanning)
            {
                // The pan step is added in screen pixels, without zoom scaling, so the image
                // follows the mouse one to one.
                m_ProjectViewRect.X += e.X - m_PanMouseStartPos.X;
                m_ProjectViewRect.Y += e.Y - m_PanMouseStartPos.Y;

                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;

                m_PictureBox.Invalidate();
            }
            else
                m_PictureBox.Cursor = Cursors.Cross;

        }

        private void PictureBox_MouseHover(object sender, EventArgs e)
        {
            // Gives the picture box focus so it receives mouse wheel events.
            m_PictureBox.Focus();
        }

        private void PictureBox_MouseLeave(object sender, EventArgs e)
        {
            // Clamping when the mouse leaves catches a view left out of range by a pan that ended
            // outside the box.
            CheckBitmapOut();
            this.Cursor = Cursors.Default;
        }

        private void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            // The pan anchor is kept in screen pixels because panning moves only
            // m_ProjectViewRect.
            if (e.Button == MouseButtons.Middle && m_IsPanning == false)
            {
                m_IsPanning = true;
                m_PictureBox.Cursor = Cursors.SizeAll;
                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;
            }

            // The drag anchor is in project pixels because the drag moves m_TextStartPos.
            if (e.Button == MouseButtons.Left && m_IsDraggingL == false)
            {
                m_IsDraggingL = true;
                m_DragMouseStartPosL = GetProjectCoordByMouse(e);
            }

            // Buttons are handled independently, so left and right drags can run together and move
            // both points at once.
            if (e.Button == MouseButtons.Right && m_IsDraggingR == false)
            {
                m_IsDraggingR = true;
                m_DragMouseStartPosR = GetProjectCoordByMouse(e);
            }
        }

        /// <summary>
        /// Double-clicking refits and recentres the view. The text positions are unchanged.
        /// </summary>
        private void PictureBox_DoubleClick(object sender, EventArgs e)
        {
            SetInitialZoom();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Fits the whole project with a 40 pixel margin on each side along the tighter axis, then
        /// centres it. A 880x480 box and a 100x50 project give ratios 1.83 and 2, so the width
        /// decides: (880 - 80) / 100 = 8. The result is an 800x400 view at 40,40.
        /// </summary>
        public void SetInitialZoom()
        {
            m_ZoomFactor = 1;
            // Compares width-to-height ratios. A box wider than the project, relative to its
            // height, is limited by its height.
            double PicBoxRatio = (double)m_PictureBox.Width / (double)m_PictureBox.Height;
            double ProjectRatio = (double)m_Project.Width / (double)m_Project.Height;

            if (PicBoxRatio > ProjectRatio)
            {
                // The 80 is a 40-pixel margin above and below.
                m_ZoomFactor = (double)(m_PictureBox.Height - 80) / m_Project.Height;
            }
            else
            {
                m_ZoomFactor = (double)(m_PictureBox.Width - 80) / m_Project.Width;
            }

            // As with the wheel, zooms above 5 are whole numbers. A project too large for the box
            // still shows at 1 and overflows it.
            if (m_ZoomFactor > 5)
                m_ZoomFactor = (int)m_ZoomFactor;

            if (m_ZoomFactor > 300)
                m_ZoomFactor = 300;
            if (m_ZoomFactor < 1)
                m_ZoomFactor = 1;

            m_ProjectViewRect.Width = (int)(m_ZoomFactor * m_Project.Width);
            m_ProjectViewRect.Height = (int)(m_ZoomFactor * m_Project.Height);

            // Centres the view. When the image is larger than the box, X or Y becomes negative.
            m_ProjectViewRect.X = (m_PictureBox.Width - m_ProjectViewRect.Width) / 2;
            m_ProjectViewRect.Y = (m_PictureBox.Height - m_ProjectViewRect.Height) / 2;

            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Draws frame m_CurrentFrame into m_TextBitmap. It runs on the UI thread from the input
        /// handlers and Paint, and on the worker thread while frames are generated.
        /// </summary>
        void RefreshText()
        {
            lock (m_RenderLock)
            {
            m_TextBitmap.SetBlack();
            // The background colour fills the whole bitmap, so every saved frame carries it.
            m_gr.FillRectangle(new SolidBrush(m_BackGroundColor), new Rectangle(0, 0, m_TextBitmap.Width, m_TextBitmap.Height));
            // Anti-aliased glyph edges are blended with the background colour filled just above.
            m_gr.TextRenderingHint = TextRenderingHint.AntiAlias;
            PointF unitPoint = new PointF((float)m_TextStartPos.X, (float)m_TextStartPos.Y);
            // Moves the text in a straight line from start to end. Frame 0 lands on the start and
            // frame m_NFrames - 1 on the end. The integer division truncates: with start X 0, end
            // X 100 and 10 frames, frame 3 gives 3 * 100 / 9 = 33. m_NFrames must stay above 1 or
            // this divides by zero.
            unitPoint.X = (float)(m_TextStartPos.X + ((m_CurrentFrame * (m_TextEndPos.X - m_TextStartPos.X)) / (m_NFrames - 1)));
            unitPoint.Y = (float)(m_TextStartPos.Y + ((m_CurrentFrame * (m_TextEndPos.Y - m_TextStartPos.Y)) / (m_NFrames - 1)));

            // Reads TextBoxText.Text on every draw, so each frame uses whatever the box holds at
            // that moment.
            m_gr.DrawString(TextBoxText.Text, m_TextFont, new SolidBrush(m_TextColor), unitPoint, m_TextFormat);
            }
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Every repaint redraws the text for m_CurrentFrame and copies it into the frame
            // bitmap before scaling.
            lock (m_RenderLock)
            {
                // RefreshText takes m_RenderLock again on this thread. Monitor locks are
                // reentrant, so this nesting does not block.
                RefreshText();
                // The copy happens inside the same lock, so the worker cannot change the frame
                // between drawing and copying.
                m_FrameBitmap.CopyImageNoAlpha(m_TextBitmap, 0, 0);
            }

            // Nearest neighbour shows each project pixel as a solid block.
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            // A gradient fills the whole picture box behind the image, so the area outside the
            // project stays visible.
            Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0,0), new Point(0, m_PictureBox.Height), Color.FromArgb(255, 50, 50, 200), Color.FromArgb(255, 10, 50, 10));
            e.Graphics.FillRectangle(b, new Rectangle(new Point(0, 0), m_PictureBox.Size));
            // Half pixel offset lines those blocks up with the view rectangle instead of shifting
            // them by half a cell.
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            e.Graphics.DrawImage(m_FrameBitmap.Bitmap, m_ProjectViewRect);
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
            // A 3-pixel grey border drawn outside m_ProjectViewRect, so it never covers project
            // pixels.
            DrawBorder(e, false, new Pen(Color.Gray, 3), m_ProjectViewRect);
        }

        /// <summary>
        /// With the pen centred on the line, the rectangle is shifted by half a stroke. This puts
        /// the border entirely inside the rectangle (interno) or entirely outside it. For odd
        /// widths outside, a 3 pixel pen moves X back by 2 and adds 3 to the width.
        /// </summary>
        void DrawBorder(PaintEventArgs e, bool interno, Pen pen, Rectangle rect)
        {
            // The offsets below assume a centred pen, so the alignment is set here instead of
            // trusting the caller's pen.
            pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
            // The pen width is truncated to whole pixels for the offset arithmetic.
            int strokeSize = (int)pen.Width;

            if (strokeSize % 2 == 0) //stroke sizes are even
            {
                if (interno)
                {
                    // For an even pen drawn inside, a 4-pixel pen moves X and Y in by 2 and
                    // shrinks Width and Height by 4.
                    rect.X += strokeSize / 2;
                    rect.Y += strokeSize / 2;
                    rect.Width -= strokeSize;
                    rect.Height -= strokeSize;
                }
                else
                {
                    rect.X -= strokeSize / 2;
                    rect.Y -= strokeSize / 2;
                    rect.Width += strokeSize;
                    rect.Height += strokeSize;
                }
            }
            else //stroke sizes are odd
            {
                if (interno)
                {
                    // For an odd pen drawn inside, a 3-pixel pen moves X in by 1 and shrinks Width
                    // by 3.
                    rect.X += (strokeSize - 1) / 2;
                    rect.Y += (strokeSize - 1) / 2;
                    rect.Width -= strokeSize;
                    rect.Height -= strokeSize;
                }
                else
                {
                    rect.X -= (strokeSize + 1) / 2;
                    rect.Y -= (strokeSize + 1) / 2;
                    rect.Width += strokeSize;
                    rect.Height += strokeSize;
                }
            }

            e.Graphics.DrawRectangle(pen, rect);
        }
           
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Locks frame count, duration and slider so m_NFrames and m_Duration stay fixed while
            // the worker reads them.
            TextBoxDuration.Enabled = false;
            TextBoxNFrames.Enabled = false;
            TrackAnimation.Enabled = false;
            ButtonOK.Enabled = false;

            ProgressBar.Minimum = 0;
            // The bar runs from 0 to m_NFrames, while reports carry frame indices 0 to m_NFrames -
            // 1.
            ProgressBar.Maximum = m_NFrames;
            ProgressBar.Step = 1;

            m_BackgroundScanWorker.WorkerSupportsCancellation = true;
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.DoWork +=
                            new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
            m_BackgroundScanWorker.ProgressChanged +=
                            new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
            // DoWork runs on a pool thread. ProgressChanged returns to the UI thread that started
            // the worker.
            m_BackgroundScanWorker.RunWorkerAsync();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // While frames are being generated, the user must confirm first. m_AddPause holds the
            // worker while the question is shown. When no work is running, the dialog just closes
            // with Cancel.
            if (m_BackgroundScanWorker.IsBusy)
            {
                m_AddPause = true;
                if (MessageBox.Show(L.s("FORM_ANIMTXT_CANCEL_MSG"), L.s("FORM_ANIMTXT_CANCEL_MSG_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    m_AddPause = false;
                    // CancelAsync only sets CancellationPending. The worker sees it after
                    // finishing and reporting the current frame, and then removes the animation.
                    m_BackgroundScanWorker.CancelAsync();
                    // Disabled so the confirmation cannot be raised again while cancelling is
                    // under way.
                    ButtonCancel.Enabled = false;
                }
                else
                    m_AddPause = false;
            }
            else
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Validated runs when focus leaves the box, not on every keystroke.
        /// </summary>
        private void TextBoxDuration_TextValidated(object sender, EventArgs e)
        {
            int tempfps = 0;
            if (int.TryParse(TextBoxDuration.Text, out tempfps))
            {
                // A duration must be positive. Anything else restores the previous value.
                if (tempfps > 0)
                {
                    m_Duration = tempfps;
                    return;
                }
            }

            // Non-numeric, zero or negative input puts the last accepted duration back into the
            // box.
            TextBoxDuration.Text = m_Duration.ToString();
        }

        private void TextBoxNFrames_TextValidated(object sender, EventArgs e)
        {
            int tempfps = 0;
            // At least 2 frames are needed, since the interpolation divides by m_NFrames - 1. Bad
            // input restores the last good value.
            if (int.TryParse(TextBoxNFrames.Text, out tempfps) && tempfps > 1)
            {
                m_NFrames = tempfps;
            }
            else
                TextBoxNFrames.Text = m_NFrames.ToString();

            // The slider is pulled into the new range so m_CurrentFrame stays a valid frame index.
            TrackAnimation.Maximum = m_NFrames - 1;
            if (TrackAnimation.Value > TrackAnimation.Maximum)
                TrackAnimation.Value = TrackAnimation.Maximum;
            // The preview follows the clamped slider value, so a shrinking frame count can move
            // the shown frame.
            m_CurrentFrame = TrackAnimation.Value;
            RefreshText();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Moving the slider changes only the previewed frame; the frame positions themselves are
        /// unchanged.
        /// </summary>
        private void TrackAnimation_Scroll(object sender, EventArgs e)
        {
            m_CurrentFrame = TrackAnimation.Value;
            RefreshText();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Paint reads TextBoxText.Text directly, so a repaint is enough to update the preview.
        /// </summary>
        private void TextBoxText_KeyDown(object sender, KeyEventArgs e)
        {
            m_PictureBox.Invalidate();
        }

        private void ButtonFont_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current font, and cancelling leaves m_TextFont unchanged.
            FontDialog fd = new FontDialog();
            fd.Font = m_TextFont;
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_TextFont = fd.Font;
                RefreshText();
                m_PictureBox.Invalidate();
            }
        }

        private void TextBoxStartX_TextValidated(object sender, EventArgs e)
        {
            int temp = 0;
            // Any integer is accepted, including negatives, so the text may start or end outside
            // the frame.
            if (int.TryParse(TextBoxStartX.Text, out temp))
            {
                m_TextStartPos.X = temp;
            }
            else
                TextBoxStartX.Text = m_TextStartPos.X.ToString();
            RefreshText();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Same parse-or-restore rule as the start X box, applied to the start Y.
        /// </summary>
        private void TextBoxStartY_TextValidated(object sender, EventArgs e)
        {
            int temp = 0;
            if (int.TryParse(TextBoxStartY.Text, out temp))
            {
                m_TextStartPos.Y = temp;
            }
            else
                TextBoxStartY.Text = m_TextStartPos.Y.ToString();
            RefreshText();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// The end X accepts any integer, and bad input restores the previous value.
        /// </summary>
        private void TextBoxEndX_TextValidated(object sender, EventArgs e)
        {
            int temp = 0;
            if (int.TryParse(TextBoxEndX.Text, out temp))
            {
                m_TextEndPos.X = temp;
            }
            else
                TextBoxEndX.Text = m_TextEndPos.X.ToString();
            RefreshText();
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Same as the end X box, applied to the end Y.
        /// </summary>
        private void TextBoxEndY_TextValidated(object sender, EventArgs e)
        {
            int temp = 0;
            if (int.TryParse(TextBoxEndY.Text, out temp))
            {
                m_TextEndPos.Y = temp;
            }
            else
                TextBoxEndY.Text = m_TextEndPos.Y.ToString();
            RefreshText();
            m_PictureBox.Invalidate();
        }

        private void ButtonResetStart_Click(object sender, EventArgs e)
        {
            // Zero puts the text origin at the project's top-left corner.
            m_TextStartPos.X = 0;
            m_TextStartPos.Y = 0;
            TextBoxStartX.Text = m_TextStartPos.X.ToString();
            TextBoxStartY.Text = m_TextStartPos.Y.ToString();
            RefreshText();
            m_PictureBox.Invalidate();
        }

        private void ButtonResetEnd_Click(object sender, EventArgs e)
        {
            // Puts the end back at 0,0. With the start also at 0,0 the text stays still in every
            // frame.
            m_TextEndPos.X = 0;
            m_TextEndPos.Y = 0;
            TextBoxEndX.Text = m_TextEndPos.X.ToString();
            TextBoxEndY.Text = m_TextEndPos.Y.ToString();
            RefreshText();
            m_PictureBox.Invalidate();
        }

        //Asynchronous working 
        private void BackgroundScanWorker_AddFrames(object sender, DoWorkEventArgs e)
        {
            // Built from m_Project, and its timing and size fields are set before it is inserted.
            Animation a = new Animation(m_Project);
            // m_Duration is taken as milliseconds per frame, and Animation wants microseconds. 100
            // ms and 10 frames give 1,000,000 us in total and 100,000 us per frame.
            a.Duration_us = m_Duration*m_NFrames*1000;
            a.Frame_Duration_us = m_Duration*1000;
            // Frame indices written below run from 0 to m_NFrames - 1, matching this count.
            a.N_Frames = m_NFrames;
            // The name comes from the localisation table through L.s.
            a.Name = L.s("WORD_text");
            // The animation is inserted before its frames are written. Cancelling removes it again
            // at the same index, so the list must not change at m_Position meanwhile.
            m_Project.Animations.Insert(m_Position, a);

            // The loop waits here while m_AddPause is set, so no frame is written while the cancel
            // question is open.
            for (int f = 0; f < m_NFrames;f++)
            {
                while (m_AddPause) System.Threading.Thread.Sleep(1);

                // RefreshText reads m_CurrentFrame, so it must be set before each frame is drawn
                // and saved.
                lock (m_RenderLock)
                {
                    m_CurrentFrame = f;
                    RefreshText();
                    // The save happens while the lock is still held, so a repaint cannot redraw
                    // m_TextBitmap during it.
                    a.SaveBitmap(f,m_TextBitmap);
                }

                // The progress value carries the frame index, not a percentage.
                m_BackgroundScanWorker.ReportProgress(f);

                // Cancellation is checked after each saved frame, so at least one frame is always
                // written before the removal.
                if (m_BackgroundScanWorker.CancellationPending)
                {
                    // Removes the animation from the same index it was inserted at, discarding the
                    // frames written so far.
                    m_Project.Animations.RemoveAt(m_Position);
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    return;
                }
            }
            // Reached only after the loop saves all m_NFrames frames. It ends ShowDialog with OK,
            // so Exec returns true.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void BackgroundScanWorker_AddFramesProgress(object sender,
                                              ProgressChangedEventArgs e)
        {
            // Clamped to the bar's range of 0 to m_NFrames.
            int progperc = e.ProgressPercentage;
            if (progperc < 0) progperc = 0;
            if (progperc > ProgressBar.Maximum) progperc = ProgressBar.Maximum;
            ProgressBar.Value = progperc;

            // Shows the frame index and the total. With 10 frames the last report reads 9 of 10,
            // because indices start at 0.
            this.Text = String.Format(L.s("FORM_ANIMTXT_PRGRS"), e.ProgressPercentage, m_NFrames);
        }

        private void PictureBoxFontColor_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            // The dialog opens on the current text colour; only OK replaces it.
            cd.Color = m_TextColor;
            if(cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_TextColor = cd.Color;
                // The swatch mirrors the chosen colour so the control shows what will be drawn.
                PictureBoxTextColor.BackColor = m_TextColor;
                RefreshText();
                m_PictureBox.Invalidate();
            }
        }

        private void PictureBoxBackgroundColor_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = m_BackGroundColor;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_BackGroundColor = cd.Color;
                // The background colour is stored, shown on its swatch, and used to fill each
                // frame from the next RefreshText on.
                PictureBoxBackgroundColor.BackColor = m_BackGroundColor;
                RefreshText();
                m_PictureBox.Invalidate();
            }

        }

        private void FormEffectsText_Resize(object sender, EventArgs e)
        {
            // Resizing only repaints; m_ProjectViewRect keeps its offset and zoom until a
            // double-click refits it.
            m_PictureBox.Invalidate();
        }

        private void FormEffectsText_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so F1 reaches the form even while a child control has focus.
            if (e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_text.htm");
            }
        }


        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        /// <summary>
        /// Preview surface. m_ProjectViewRect and every mouse position are relative to this
        /// control.
        /// </summary>
        private System.Windows.Forms.PictureBox m_PictureBox;
        /// <summary>
        /// Filled from 0 to m_NFrames by the worker's progress reports.
        /// </summary>
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TextBoxDuration;
        private System.Windows.Forms.TextBox TextBoxNFrames;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its Maximum tracks m_NFrames - 1, and its Value is the previewed frame.
        /// </summary>
        private System.Windows.Forms.TrackBar TrackAnimation;
        /// <summary>
        /// Text that RefreshText draws, read again for every frame.
        /// </summary>
        private System.Windows.Forms.TextBox TextBoxText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button ButtonFont;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TextBoxStartX;
        private System.Windows.Forms.TextBox TextBoxStartY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox TextBoxEndY;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TextBoxEndX;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button ButtonResetStart;
        private System.Windows.Forms.Button ButtonResetEnd;
        private System.Windows.Forms.PictureBox PictureBoxTextColor;
        private System.Windows.Forms.PictureBox PictureBoxBackgroundColor;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;

        /// <summary>
        /// Disposes the designer component container before the base form's cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localised layout from resources and wires every handler.
        /// CancelButton makes Escape click ButtonCancel, and its DialogResult is then reset to
        /// None, so the click alone does not close the dialog and ButtonCancel_Click decides.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsText));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.TextBoxDuration = new System.Windows.Forms.TextBox();
            this.TextBoxNFrames = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TrackAnimation = new System.Windows.Forms.TrackBar();
            this.TextBoxText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ButtonFont = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.TextBoxStartX = new System.Windows.Forms.TextBox();
            this.TextBoxStartY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.TextBoxEndY = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TextBoxEndX = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.ButtonResetStart = new System.Windows.Forms.Button();
            this.ButtonResetEnd = new System.Windows.Forms.Button();
            this.PictureBoxTextColor = new System.Windows.Forms.PictureBox();
            this.PictureBoxBackgroundColor = new System.Windows.Forms.PictureBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrackAnimation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxTextColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxBackgroundColor)).BeginInit();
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
            this.m_PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBox_Paint);
            this.m_PictureBox.DoubleClick += new System.EventHandler(this.PictureBox_DoubleClick);
            this.m_PictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseDown);
            this.m_PictureBox.MouseLeave += new System.EventHandler(this.PictureBox_MouseLeave);
            this.m_PictureBox.MouseHover += new System.EventHandler(this.PictureBox_MouseHover);
            this.m_PictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseMove);
            this.m_PictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseUp);
            this.m_PictureBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseWheel);
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TextBoxDuration
            // 
            this.TextBoxDuration.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxDuration, "TextBoxDuration");
            this.TextBoxDuration.Name = "TextBoxDuration";
            this.TextBoxDuration.Validated += new System.EventHandler(this.TextBoxDuration_TextValidated);
            // 
            // TextBoxNFrames
            // 
            this.TextBoxNFrames.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxNFrames, "TextBoxNFrames");
            this.TextBoxNFrames.Name = "TextBoxNFrames";
            this.TextBoxNFrames.Validated += new System.EventHandler(this.TextBoxNFrames_TextValidated);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TrackAnimation
            // 
            resources.ApplyResources(this.TrackAnimation, "TrackAnimation");
            this.TrackAnimation.Name = "TrackAnimation";
            this.TrackAnimation.Scroll += new System.EventHandler(this.TrackAnimation_Scroll);
            // 
            // TextBoxText
            // 
            this.TextBoxText.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxText, "TextBoxText");
            this.TextBoxText.Name = "TextBoxText";
            this.TextBoxText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxText_KeyDown);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ButtonFont
            // 
            resources.ApplyResources(this.ButtonFont, "ButtonFont");
            this.ButtonFont.Name = "ButtonFont";
            this.ButtonFont.UseVisualStyleBackColor = true;
            this.ButtonFont.Click += new System.EventHandler(this.ButtonFont_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // TextBoxStartX
            // 
            this.TextBoxStartX.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxStartX, "TextBoxStartX");
            this.TextBoxStartX.Name = "TextBoxStartX";
            this.TextBoxStartX.Validated += new System.EventHandler(this.TextBoxStartX_TextValidated);
            // 
            // TextBoxStartY
            // 
            this.TextBoxStartY.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxStartY, "TextBoxStartY");
            this.TextBoxStartY.Name = "TextBoxStartY";
            this.TextBoxStartY.Validated += new System.EventHandler(this.TextBoxStartY_TextValidated);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // TextBoxEndY
            // 
            this.TextBoxEndY.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxEndY, "TextBoxEndY");
            this.TextBoxEndY.Name = "TextBoxEndY";
            this.TextBoxEndY.Validated += new System.EventHandler(this.TextBoxEndY_TextValidated);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // TextBoxEndX
            // 
            this.TextBoxEndX.AcceptsReturn = true;
            resources.ApplyResources(this.TextBoxEndX, "TextBoxEndX");
            this.TextBoxEndX.Name = "TextBoxEndX";
            this.TextBoxEndX.Validated += new System.EventHandler(this.TextBoxEndX_TextValidated);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // ButtonResetStart
            // 
            resources.ApplyResources(this.ButtonResetStart, "ButtonResetStart");
            this.ButtonResetStart.Name = "ButtonResetStart";
            this.ButtonResetStart.UseVisualStyleBackColor = true;
            this.ButtonResetStart.Click += new System.EventHandler(this.ButtonResetStart_Click);
            // 
            // ButtonResetEnd
            // 
            resources.ApplyResources(this.ButtonResetEnd, "ButtonResetEnd");
            this.ButtonResetEnd.Name = "ButtonResetEnd";
            this.ButtonResetEnd.UseVisualStyleBackColor = true;
            this.ButtonResetEnd.Click += new System.EventHandler(this.ButtonResetEnd_Click);
            // 
            // PictureBoxTextColor
            // 
            resources.ApplyResources(this.PictureBoxTextColor, "PictureBoxTextColor");
            this.PictureBoxTextColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PictureBoxTextColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PictureBoxTextColor.Name = "PictureBoxTextColor";
            this.PictureBoxTextColor.TabStop = false;
            this.PictureBoxTextColor.Click += new System.EventHandler(this.PictureBoxFontColor_Click);
            // 
            // PictureBoxBackgroundColor
            // 
            resources.ApplyResources(this.PictureBoxBackgroundColor, "PictureBoxBackgroundColor");
            this.PictureBoxBackgroundColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PictureBoxBackgroundColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PictureBoxBackgroundColor.Name = "PictureBoxBackgroundColor";
            this.PictureBoxBackgroundColor.TabStop = false;
            this.PictureBoxBackgroundColor.Click += new System.EventHandler(this.PictureBoxBackgroundColor_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // FormEffectsText
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ControlBox = false;
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.PictureBoxBackgroundColor);
            this.Controls.Add(this.PictureBoxTextColor);
            this.Controls.Add(this.ButtonResetEnd);
            this.Controls.Add(this.ButtonResetStart);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.TextBoxEndY);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.TextBoxEndX);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.TextBoxStartY);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TextBoxStartX);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ButtonFont);
            this.Controls.Add(this.TextBoxText);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TrackAnimation);
            this.Controls.Add(this.TextBoxNFrames);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TextBoxDuration);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.m_PictureBox);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEffectsText";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsText_KeyDown);
            this.Resize += new System.EventHandler(this.FormEffectsText_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrackAnimation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxTextColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxBackgroundColor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
