/*
 * Opens a modal dialog for painting single pixels of one frame. It either inserts a new one-frame
 * animation at a given position in the project (Exec) or rewrites one frame of an existing
 * animation (Edit). The left and right mouse buttons write the first or second chosen color into a
 * pixel bitmap, which is then copied onto the display bitmap and drawn scaled into
 * m_ProjectViewRect. Wheel zoom, middle-button panning and double-click reset all share
 * m_ZoomFactor and m_ProjectViewRect. GetProjectCoordByMouse uses the same two values to map mouse
 * points back to project pixels. On OK the pixel bitmap is saved into the animation; the duration
 * box only feeds the add path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormEffectsPixels : Form
    {
        /// <summary>
        /// Project whose Width and Height define the canvas and whose Animations list receives a
        /// new animation; m_Position is the insert index used by ButtonOK_Add.
        /// </summary>
        private Project m_Project;
        private int m_Position;

        /// <summary>
        /// Where the project bitmap is drawn inside the picture box; its size is always the project
        /// size times m_ZoomFactor, truncated to int.
        /// </summary>
        private Rectangle m_ProjectViewRect;
        /// <summary>
        /// True only between a middle-button press and its release (or the mouse leaving the
        /// display area); m_PanMouseStartPos is reset on every move, so each move pans by the step
        /// since the last event.
        /// </summary>
        private bool m_IsPanning = false;
        private Point m_PanMouseStartPos;

        /// <summary>
        /// Screen pixels per project pixel, kept between 1 and 300; above 5 it is a whole number
        /// after SetInitialZoom and after each wheel step.
        /// </summary>
        private double m_ZoomFactor;

        private DirectBitmap m_FrameBitmap;//bitmap for draw  with pixels
        /// <summary>
        /// Holds the painted pixels and is the bitmap saved on OK; each stroke copies it over
        /// m_FrameBitmap.
        /// </summary>
        private DirectBitmap m_FrameBitmapPixel;//bitmap is original after hide pixels

        /// <summary>
        /// Changed only by TextBoxDuration_Leave, and only to integers of 1 or more.
        /// </summary>
        private int m_Duration;//duration in ms
        /// <summary>
        /// m_Color1 is painted by the left button and m_Color2 by the right one.
        /// </summary>
        private Color m_Color1;
        private Color m_Color2;

        /// <summary>
        /// Chooses the OK handler and the F1 help page; set true only in Edit.
        /// </summary>
        private bool m_IsEdit;//edit or add

        /// <summary>
        /// Target animation and frame index written by ButtonOK_Edit.
        /// </summary>
        Animation m_Anim;//anim form edit
        int m_iFrame;
        /// <summary>
        /// Sets up add mode: 1000 ms duration, a display bitmap from the project's frame bitmap and
        /// a black pixel bitmap of the same size. Edit replaces both bitmaps later.
        /// </summary>
        public FormEffectsPixels(Project project, int position)
        {
            InitializeComponent();

            m_IsEdit = false;
            m_Project = project;
            m_Position = position;
            TextBoxDuration.Text = "1000";
            m_Duration = 1000;
            m_FrameBitmap = project.FrameBitmap.Clone();
            m_FrameBitmapPixel = new DirectBitmap(m_FrameBitmap.Width, m_FrameBitmap.Height, false);
            m_FrameBitmapPixel.SetBlack();

            m_Color1 = Color.Red;
            m_Color2 = Color.Black;

            Icon = Resource.logo;
        }

        /// <summary>
        /// Fills the whole swatch with the current color; the color click handler invalidates it
        /// after a new pick.
        /// </summary>
        private void PictureBoxColor1_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(new Point(0, 0), PictureBoxColor1.Size);
            Region region = new Region(rect);
            e.Graphics.FillRegion(new SolidBrush(m_Color1), region);
        }

        private void PictureBoxColor2_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(new Point(0, 0), PictureBoxColor2.Size);
            Region region = new Region(rect);
            e.Graphics.FillRegion(new SolidBrush(m_Color2), region);
        }

        /// <summary>
        /// Shows the dialog in add mode with the fit-to-box zoom and a blanked display bitmap;
        /// returns true only when ButtonOK_Add set DialogResult.OK after inserting the animation.
        /// </summary>
        public bool Exec()
        {
            m_iFrame = 0;//not used
            Reset();
            m_FrameBitmap.SetBlackNoAlpha();
            if (ShowDialog() == DialogResult.OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the dialog in edit mode for frame i_frame of animation i_anim, painting over a
        /// clone of filebitmap. The duration box is disabled because ButtonOK_Edit saves only the
        /// bitmap. m_IsEdit must be set before ShowDialog so OK and F1 take the edit branch.
        /// </summary>
        public bool Edit(DirectBitmap filebitmap, int i_anim, int i_frame)
        {
            m_Anim = (Animation)m_Project.Animations[i_anim];
            m_iFrame = i_frame;

            Reset();
            m_IsEdit = true;
            m_FrameBitmap = m_Project.FrameBitmap.Clone();
            m_FrameBitmapPixel = filebitmap.Clone();
            TextBoxDuration.Enabled = false;
            if (ShowDialog() == DialogResult.OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stops any pan and recomputes the fit zoom; SetInitialZoom overwrites the zoom assigned
        /// here.
        /// </summary>
        public void Reset()
        {
            m_ZoomFactor = 1;
            m_IsPanning = false;
            SetInitialZoom();
        }

        /// <summary>
        /// Fits the project inside the picture box with an 80 px margin on the tighter axis, then
        /// centers it. Example: box 800x600, project 64x32; the control aspect (1.33) is below the
        /// project's (2), so zoom = 720/64 = 11.25, truncated to 11; the view is 704x352 at
        /// (48,124).
        /// </summary>
        public void SetInitialZoom()
        {
            m_ZoomFactor = 1;
            double dAspectControl = (double)m_PictureBox.Width / (double)m_PictureBox.Height;
            double dAspectProject = (double)m_Project.Width / (double)m_Project.Height;

            // A control wider than the project's aspect means the height limits the fit.
            if (dAspectControl > dAspectProject)
            {
                m_ZoomFactor = (double)(m_PictureBox.Height - 80) / m_Project.Height;//to horizontal align scroll
            }
            else
            {
                m_ZoomFactor = (double)(m_PictureBox.Width - 80) / m_Project.Width;//vertical
            }

            // Whole factors above 5 make every project pixel span the same number of screen
            // pixels, which keeps the grid evenly spaced.
            if (m_ZoomFactor > 5)
            {
                m_ZoomFactor = (int)m_ZoomFactor;
            }

            //max zoom
            if (m_ZoomFactor > 300)
            {
                m_ZoomFactor = 300;
            }

            // min zoom
            if (m_ZoomFactor < 1)
            {
                m_ZoomFactor = 1;
            }

            m_ProjectViewRect.Width = (int)(m_ZoomFactor * m_Project.Width);
            m_ProjectViewRect.Height = (int)(m_ZoomFactor * m_Project.Height);

            m_ProjectViewRect.X = (m_PictureBox.Width - m_ProjectViewRect.Width) / 2;
            m_ProjectViewRect.Y = (m_PictureBox.Height - m_ProjectViewRect.Height) / 2;

            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Each wheel notch multiplies the zoom by 1.25 or 0.8. Above 5 the result is truncated to
        /// a whole number, and if truncation leaves it unchanged it steps by one more. Example:
        /// zoom 8 up gives 10, which is already whole, so 11; zoom 11 down gives 8.8, which becomes
        /// 8. The result is clamped to 1..300. m_ZoomFactor is scaled here only as scratch and is
        /// overwritten at the end.
        /// </summary>
        private void PictureBox_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                return;
            }

            //calculate zoom factor
            double dZoomFactorOld = m_ZoomFactor;
            double dZoomFactorNew = m_ZoomFactor;

            if (e.Delta > 0)
            {
                m_ZoomFactor *= 1.25;

                if (m_ZoomFactor > 5)
                {
                    dZoomFactorNew = (int)m_ZoomFactor;
                    if (dZoomFactorNew == m_ZoomFactor)
                    {
                        dZoomFactorNew += 1;
                    }
                }
                else
                {
                    dZoomFactorNew = m_ZoomFactor;
                }

            }
            else
            {
                m_ZoomFactor *= 0.8;

                if (m_ZoomFactor > 5)
                {
                    dZoomFactorNew = (int)m_ZoomFactor;
                    if (dZoomFactorNew == m_ZoomFactor)
                    {
                        dZoomFactorNew -= 1;
                    }
                }
                else
                {
                    dZoomFactorNew = m_ZoomFactor;
                }
            }

            //max zoom
            if (dZoomFactorNew > 300)
            {
                dZoomFactorNew = 300;
            }

            // min zoom
            if (dZoomFactorNew < 1)
            {
                dZoomFactorNew = 1;
            }

            //change project view rect so zoom is centered to the mouse
            m_ProjectViewRect.X = (int)(e.X - dZoomFactorNew / dZoomFactorOld * (e.X - m_ProjectViewRect.X));
            m_ProjectViewRect.Y = (int)(e.Y - dZoomFactorNew / dZoomFactorOld * (e.Y - m_ProjectViewRect.Y));

            // Size is rebuilt from the project size rather than scaled from the old rectangle, so
            // int truncation does not build up over many steps.
            m_ProjectViewRect.Width = (int)(m_Project.Width * dZoomFactorNew);
            m_ProjectViewRect.Height = (int)(m_Project.Height * dZoomFactorNew);
            m_ZoomFactor = dZoomFactorNew;

            CheckBitmapOut();
            m_PictureBox.Invalidate();
        }

        //verify bitmap always out of area
        public void CheckBitmapOut()
        {
            // Keeps at least 80 screen pixels of the view inside the box on each side, so zooming
            // or panning cannot push the image out of reach. Example: box width 800 and view left
            // 750 moves the view to 720; a right edge below 80 moves the view so that edge sits at
            // 80.
            if (m_ProjectViewRect.Left > m_PictureBox.Width-80)//right
            {
                m_ProjectViewRect.X = m_PictureBox.Width-80;
            }
            if (m_ProjectViewRect.Top > m_PictureBox.Height-80)//bottom
            {
                m_ProjectViewRect.Y = m_PictureBox.Height-80;
            }

            if (m_ProjectViewRect.Right < 80)//left
            {
                m_ProjectViewRect.X = 80-m_ProjectViewRect.Width;
            }
            if (m_ProjectViewRect.Bottom < 80)//top
            {
                m_ProjectViewRect.Y = 80 - m_ProjectViewRect.Height;
            }

            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Ends a middle-button pan and pulls the view back into range; releasing outside the
        /// display area cancels panning without that check.
        /// </summary>
        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                CheckBitmapOut();
                m_PictureBox.Invalidate();
                m_PictureBox.Cursor = Cursors.Cross;
                m_IsPanning = false;
            }
        }

        /// <summary>
        /// Called on both mouse down and mouse move, so dragging with a button held paints
        /// continuously. Each stroke writes one pixel and then copies the whole pixel bitmap onto
        /// the display bitmap. With no button, or with only the middle button, it shows the 1-based
        /// pixel under the cursor in the title instead.
        /// </summary>
        private void DrawPixelByMouse(MouseEventArgs e)
        {
            // Inside the view the mapped coordinate is always 0 to size-1, because the view width
            // is at most zoom times the project width; this check keeps SetPixel in range.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
                && !m_ProjectViewRect.Contains(e.Location))
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Point pos = GetProjectCoordByMouse(e);
                m_FrameBitmapPixel.SetPixel(pos.X, pos.Y, m_Color1);
                m_FrameBitmap.CopyImageNoAlpha(m_FrameBitmapPixel,0,0);
                m_PictureBox.Invalidate();
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                Point pos = GetProjectCoordByMouse(e);
                m_FrameBitmapPixel.SetPixel(pos.X, pos.Y, m_Color2);
                m_FrameBitmap.CopyImageNoAlpha(m_FrameBitmapPixel, 0, 0);
                m_PictureBox.Invalidate();
            }
            else//no buttons
            {
                Point pos = GetProjectCoordByMouse(e);
                ++pos.X;//starts at 0
                ++pos.Y;
                this.Text = "(" + pos.X.ToString() + " " + pos.Y.ToString()+")";
            }
        }

        /// <summary>
        /// Leaving the display area cancels a pan. While panning, the view moves by the offset
        /// since the previous event and is clamped only on release or leave.
        /// </summary>
        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            DrawPixelByMouse(e);

            if (m_IsPanning)
            {
                m_ProjectViewRect.X += e.X - m_PanMouseStartPos.X;
                m_ProjectViewRect.Y += e.Y - m_PanMouseStartPos.Y;

                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;

                m_PictureBox.Invalidate();
            }
            else
            {
                m_PictureBox.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Gives the picture box focus so that it receives wheel events.
        /// </summary>
        private void PictureBox_MouseHover(object sender, EventArgs e)
        {
            m_PictureBox.Focus();
        }

        /// <summary>
        /// Clamps the view when the cursor leaves and restores the form cursor.
        /// </summary>
        private void PictureBox_MouseLeave(object sender, EventArgs e)
        {
            CheckBitmapOut();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A middle press starts panning from this point; DrawPixelByMouse then paints on a plain
        /// click with no movement.
        /// </summary>
        private void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
            {
                m_PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Middle && m_IsPanning == false)
            {
                m_IsPanning = true;
                m_PictureBox.Cursor = Cursors.SizeAll;
                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;
            }

            DrawPixelByMouse(e);
        }

        /// <summary>
        /// Inverts the view mapping. Example: zoom 11, view X 48, mouse X 100 gives 52 / 11 = 4.7,
        /// truncated to pixel 4. The int cast rounds toward zero, so points up to one zoom step
        /// left of or above the view also map to 0.
        /// </summary>
        private Point GetProjectCoordByMouse(MouseEventArgs e)
        {
            Point pxMouse = e.Location;
            int pxProjectX = (int)((pxMouse.X - m_ProjectViewRect.X) / m_ZoomFactor);
            int pxProjectY = (int)((e.Location.Y - m_ProjectViewRect.Y) / m_ZoomFactor);
            Point pxProject = new Point(pxProjectX, pxProjectY);

            return pxProject;
        }

        /// <summary>
        /// Restores the fit zoom and the centering.
        /// </summary>
        private void PictureBox_DoubleClick(object sender, EventArgs e)
        {
            SetInitialZoom();
            m_PictureBox.Invalidate();
        }


        /// <summary>
        /// Draws the outline fully inside (interno) or fully outside rect by shifting a centered
        /// stroke half the pen width. Example: width 3, outside, rect X 100 W 50 becomes X 98 W 53.
        /// Odd widths round the shift up on the outside and down on the inside.
        /// </summary>
        private void DrawBorder(System.Windows.Forms.PaintEventArgs e, bool interno, Pen pen, Rectangle rect)
        {
            pen.Alignment = PenAlignment.Center;
            int iWidth = (int)pen.Width;

            //center
            if ((iWidth % 2) == 0)
            {
                if (interno)
                {
                    rect.X += iWidth / 2;
                    rect.Y += iWidth / 2;
                    rect.Width -= iWidth;
                    rect.Height -= iWidth;
                }
                else
                {
                    rect.X -= iWidth / 2;
                    rect.Y -= iWidth / 2;
                    rect.Width += iWidth;
                    rect.Height += iWidth;
                }
            }
            else
            {
                if (interno)
                {
                    rect.X += (iWidth - 1) / 2;
                    rect.Y += (iWidth - 1) / 2;
                    rect.Width -= iWidth;
                    rect.Height -= iWidth;
                }
                else
                {
                    rect.X -= (iWidth + 1) / 2;
                    rect.Y -= (iWidth + 1) / 2;
                    rect.Width += iWidth;
                    rect.Height += iWidth;
                }
            }
            e.Graphics.DrawRectangle(pen, rect);
        }

        /// <summary>
        /// Paints the preference gradient, then the bitmap with nearest-neighbor, so each project
        /// pixel is a solid block. Half pixel offset lines the blocks up with the rectangle edges.
        /// Default offset is restored before the border and grid lines are drawn.
        /// </summary>
        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            LinearGradientBrush br = new LinearGradientBrush(new Point(0, 0), new Point(0, m_PictureBox.Height),
                  (Color)Globals.Preferences.ScreenGradient1, (Color)Globals.Preferences.ScreenGradient2);

            e.Graphics.FillRectangle(br, new Rectangle(new Point(0, 0), m_PictureBox.Size));

            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(m_FrameBitmap.Bitmap, m_ProjectViewRect);
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;

            DrawBorder(e, false, new Pen(Color.Gray, 3), m_ProjectViewRect);

            DrawGrid(e);
        }

        /// <summary>
        /// Draws the grid only at zoom 10 or more. Line iX lies at view X + (iX + 1) * zoom, which
        /// gives width - 1 inner lines. Every tenth boundary (iX % 10 == 9) is light gray and the
        /// others are dark. The light pass runs first, so dark lines cover light ones where they
        /// cross. Example: zoom 11, view X 48 puts the first line at 59 and the first light line at
        /// 158. Lines outside the box's span are skipped.
        /// </summary>
        private void DrawGrid(System.Windows.Forms.PaintEventArgs e)
        {
            Pen penGrid = new Pen(Color.FromArgb(40, 40, 40), 2);
            Pen penGrid5 = new Pen(Color.FromArgb(150, 150, 150), 2);

            int iWidthProject=m_Project.Width;
            int iHeightProject=m_Project.Height;
            if (m_ZoomFactor >= 10)
            {
                //vertical lines
                double dx = m_ProjectViewRect.X + m_ZoomFactor;
                for (int iX = 0; iX < iWidthProject - 1; ++iX)
                {
                    if (dx > 0 && dx < m_PictureBox.Width && (iX % 10) == 9)
                    {
                        e.Graphics.DrawLine(penGrid5, (int)dx, m_ProjectViewRect.Top, (int)dx, m_ProjectViewRect.Bottom);
                    }
                    dx += m_ZoomFactor;
                }

                //horizontal lines
                double dy = m_ProjectViewRect.Y + m_ZoomFactor;
                for (int iY = 0; iY < iHeightProject - 1; ++iY)
                {
                    if (dy > 0 && dy < m_PictureBox.Height && (iY % 10) == 9)
                    {
                        e.Graphics.DrawLine(penGrid5, m_ProjectViewRect.Left, (int)dy, m_ProjectViewRect.Right, (int)dy);
                    }
                    dy += m_ZoomFactor;
                }

                //vertical lines
                dx = m_ProjectViewRect.X + m_ZoomFactor;
                for (int iX = 0; iX < iWidthProject - 1; ++iX)
                {
                    if (dx > 0 && dx < m_PictureBox.Width && (iX % 10) != 9)
                    {
                        e.Graphics.DrawLine(penGrid, (int)dx, m_ProjectViewRect.Top, (int)dx, m_ProjectViewRect.Bottom);
                    }
                    dx += m_ZoomFactor;
                }

                //horizontal lines
                dy = m_ProjectViewRect.Y + m_ZoomFactor;
                for (int iY = 0; iY < iHeightProject - 1; ++iY)
                {
                    if (dy > 0 && dy < m_PictureBox.Height && (iY % 10) != 9)
                    {
                        e.Graphics.DrawLine(penGrid, m_ProjectViewRect.Left, (int)dy, m_ProjectViewRect.Right, (int)dy);
                    }
                    dy += m_ZoomFactor;
                }
            }
        }

        /// <summary>
        /// m_IsEdit decides whether OK inserts a new animation or rewrites the frame chosen in
        /// Edit.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (m_IsEdit)
            {
                ButtonOK_Edit(sender, e);
            }
            else
            {
                ButtonOK_Add(sender, e);
            }
        }

        /// <summary>
        /// Enter triggers the accept button while the duration box keeps focus, so its Leave
        /// handler may not have run; a pending key press forces the commit first. The new animation
        /// has one frame at index m_Position. Milliseconds become microseconds, so 1000 ms is
        /// 1,000,000. N_Frames is set before frame 0 is saved.
        /// </summary>
        private void ButtonOK_Add(object sender, EventArgs e)
        {
            if (m_nLastEdit == 0)//duration
            {
                TextBoxDuration_Leave(null, null);
            }
            Animation anim = new Animation(m_Project);
            m_Project.Animations.Insert(m_Position, anim);
            anim.Duration_us = m_Duration * 1000;
            anim.Name = L.s("WORD_pixels");
            anim.N_Frames = 1;
            anim.SaveBitmap(0, m_FrameBitmapPixel);
            anim.Frame_Duration_us = m_Duration * 1000;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Overwrites only the bitmap of frame m_iFrame; the animation's durations stay unchanged.
        /// </summary>
        private void ButtonOK_Edit(object sender, EventArgs e)
        {
            m_Anim.SaveBitmap(m_iFrame, m_FrameBitmapPixel);
            DialogResult = DialogResult.OK;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;//is not necessary
        }

        /// <summary>
        /// The color changes only when the picker returns OK; the swatch then repaints with it.
        /// </summary>
        private void PictureBoxColor1_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                m_Color1 = dlg.Color;
                PictureBoxColor1.Invalidate();
            }
        }

        private void PictureBoxColor2_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                m_Color2 = dlg.Color;
                PictureBoxColor2.Invalidate();
            }
        }

        /// <summary>
        /// Only repaints; m_ProjectViewRect keeps its position until a double-click refits it.
        /// </summary>
        private void FormEffectsPixels_Resize(object sender, EventArgs e)
        {
            m_PictureBox.Invalidate();
        }

        /// <summary>
        /// Commits the duration text. Non-integers or values below 1 restore the last valid
        /// m_Duration; for example "0" or "abc" shows "1000" again. This also clears the
        /// pending-edit flag.
        /// </summary>
        private void TextBoxDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;//none is inconsitent
            int nValue=1;
            if (!int.TryParse(TextBoxDuration.Text, out nValue) || nValue < 1)
            {
                TextBoxDuration.Text = m_Duration.ToString();
                return;
            }

            m_Duration = nValue;
        }

        /// <summary>
        /// 0 after any key in the duration box, -1 once TextBoxDuration_Leave has committed it;
        /// ButtonOK_Add checks it.
        /// </summary>
        int m_nLastEdit = -1;//no edit
        private void TextBoxDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 0;//duration
        }

        /// <summary>
        /// F1 opens a different help topic for edit mode than for add mode; KeyPreview lets the
        /// form see the key first.
        /// </summary>
        private void FormEffectsPixels_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_IsEdit && e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#edit_frame");
            }

            if (!m_IsEdit && e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_pixel.htm");
            }
        }
    }
}
