/*
 * Drives a WinForms PictureBox that shows a Project either as the current animation frame bitmap
 * or as the LED layout bitmap, scaled into a screen rectangle with zoom, panning and pixel
 * selection. Init wires the picture box events and the layout context menu, and must run before
 * any other member because the picture box, project and selection objects are only set there. The
 * mouse handlers change shared state (m_ProjectViewRect, m_ZoomFactor, m_SelectedPixel,
 * m_SelectedPixelPrev, m_Command) and call Invalidate, and OnPaint redraws everything from that
 * state. Adding LEDs is a small command mode: the context menu starts ADD_LED_COMMAND, then each
 * left click on an empty pixel inserts the next LED of the same channel right after the previously
 * placed one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace EasyLightStudio
{
    public class ProjectViewManager
    {
        /// <summary>
        /// Screen rectangle, in picture box client coordinates, where the project bitmap is drawn.
        /// Width and Height are the project size times the zoom. X and Y move with centering,
        /// panning and zooming, and can be negative when the project is larger than the box.
        /// </summary>
        Rectangle m_ProjectViewRect;

        bool m_IsPanning;
        /// <summary>
        /// Last mouse position seen during a middle-button pan; it is updated on every move, so
        /// each move shifts the view only by the change since the previous event.
        /// </summary>
        Point m_PanMouseStartPos;        
        /// <summary>
        /// Screen pixels per project pixel. It is clamped to 1..300, and any value above 5 is a
        /// whole number. Selection, grid and overlays only appear at larger values.
        /// </summary>
        double m_ZoomFactor;
        /// <summary>
        /// Points in project coordinates, drawn by DrawPattern as a red polyline while
        /// ADD_LED_PATTERN_COMMAND is active. This class only reads the list.
        /// </summary>
        public ArrayList PatternCoord = new ArrayList();

        /// <summary>
        /// True shows frame mode and false shows layout mode. It is copied from
        /// Globals.Preferences.ProjectViewFrame in Init and in RefreshView.
        /// </summary>
        public bool IsFrameOrLayout;

        SelectedPixelInfo m_SelectedPixel;
        /// <summary>
        /// Snapshot of the selection before the latest change. While adding LEDs it holds the last
        /// placed LED, which the next LED is chained after.
        /// </summary>
        SelectedPixelInfo m_SelectedPixelPrev;

        /// <summary>
        /// Corners of the red area highlight, in project coordinates, shown during the pattern
        /// command. Both are (-1,-1) after Reset.
        /// </summary>
        Point m_SelectedAreaStart;
        Point m_SelectedAreaEnd;

        Command m_Command;

        /// <summary>
        /// The frame menu has no items, so right-clicking in frame mode shows an empty menu.
        /// </summary>
        ContextMenuStrip m_ContextMenuLayout;
        ContextMenuStrip m_ContextMenuFrame;

        enum Command
        {
            NO_COMMAND,
            ADD_LED_COMMAND,
            ADD_LED_PATTERN_COMMAND
        }

        public Project Project;
        public MainForm MainForm;
        public PictureBox PictureBox;

        /// <summary>
        /// Order matters here: PictureBox must be assigned before InitContextMenu, which sets its
        /// ContextMenuStrip, and the selection objects must exist before Reset, which clears
        /// m_SelectedPixel.
        /// </summary>
        public void Init(MainForm mainform, PictureBox picturebox, Project project)
        {
            MainForm = mainform;

            PictureBox = picturebox;
            this.Project = project;
            m_SelectedPixel = new SelectedPixelInfo(project);
            m_SelectedPixelPrev = new SelectedPixelInfo(project);

            IsFrameOrLayout = Globals.Preferences.ProjectViewFrame;

            m_Command = Command.NO_COMMAND;

            PictureBox.Paint += new PaintEventHandler(this.OnPaint);
            PictureBox.MouseDoubleClick += new MouseEventHandler(this.OnMouseDoubleClick);
            PictureBox.MouseMove += new MouseEventHandler(this.OnMouseMove);
            PictureBox.MouseDown += new MouseEventHandler(this.OnMouseDown);
            PictureBox.MouseUp += new MouseEventHandler(this.OnMouseUp);
            PictureBox.MouseHover += new EventHandler(this.OnMouseHover);
            PictureBox.MouseWheel += new MouseEventHandler(this.OnMouseWheel);
            PictureBox.SizeChanged += new EventHandler(this.OnSizeChanged);
            PictureBox.MouseLeave += new EventHandler(this.OnMouseLeave);

           
            InitContextMenu();
            Reset();
        }

        public void AddNameOnBar()
        {
            MainForm.AddNameOnBar();
        }

        /// <summary>
        /// The item order fixes the indices 0 to 4 that the Click wiring below and the enable logic
        /// in OnMouseDown rely on, so new items must be appended or every index updated.
        /// </summary>
        private void InitContextMenu()
        {           
            m_ContextMenuFrame = new ContextMenuStrip();
            m_ContextMenuLayout = new ContextMenuStrip();
            m_ContextMenuLayout.Items.Add(L.s("CTX_PRJ_ADDL"));
            m_ContextMenuLayout.Items.Add(L.s("CTX_PRJ_REML"));
            m_ContextMenuLayout.Items.Add(L.s("CTX_PRJ_REMCH"));
            m_ContextMenuLayout.Items.Add(L.s("CTX_PRJ_REMCTR"));
            m_ContextMenuLayout.Items.Add(L.s("CTX_PRJ_ADDP"));
            

            m_ContextMenuLayout.Items[0].Click += new EventHandler(this.ContextMenuAddLED_Click);
            m_ContextMenuLayout.Items[1].Click += new EventHandler(this.ContextMenuRemoveLED_Click);
            m_ContextMenuLayout.Items[2].Click += new EventHandler(this.ContextMenuRemoveChannel_Click);
            m_ContextMenuLayout.Items[3].Click += new EventHandler(this.ContextMenuRemoveController_Click);
            m_ContextMenuLayout.Items[4].Click += new EventHandler(this.ContextMenuAddPatternLED_Click);

            PictureBox.ContextMenuStrip = m_ContextMenuLayout;            
        }

     
        /// <summary>
        /// Works only on an empty pixel. The command is set for the whole time the dialogs are
        /// open, so layout painting draws the area highlight and pattern instead of the
        /// single-pixel box. FormAddLEDPattern receives this manager, through which
        /// SetSelectedAreaEnd and PatternCoord are reachable.
        /// </summary>
        private void ContextMenuAddPatternLED_Click(object s, EventArgs e)
        {
            if (!m_SelectedPixel.IsPixel || m_SelectedPixel.IsLED)
                return;

             m_Command = Command.ADD_LED_PATTERN_COMMAND;
            

            // The first dialog chooses the controller and channel that the pattern dialog then
            // receives.
            FormAddLED form = new FormAddLED(this.Project);
            if (form.ShowDialog() == DialogResult.OK)
            {
                m_SelectedAreaStart.X = m_SelectedPixel.X;
                m_SelectedAreaStart.Y = m_SelectedPixel.Y;
            
                FormAddLEDPattern formPattern = new FormAddLEDPattern(this.Project, this, m_SelectedAreaStart, form.SelectedController, form.SelectedChannel);
                if (formPattern.ShowDialog() == DialogResult.OK)
                {
                    // Re-reads the pixel after a successful pattern, so IsLED, Controller and
                    // Channel describe what now sits there.
                    Point p = new Point(m_SelectedPixel.X, m_SelectedPixel.Y);
                    m_SelectedPixel.GetFromPixel(p);

                    Project.IsToSave = true;
                    Project.IsToCompile = true;
                }
            }
            // Whatever the dialogs return, the pattern mode ends here so the next paint goes back
            // to normal highlighting.
            m_Command = Command.NO_COMMAND;
            PictureBox.Invalidate();
        }

        /// <summary>
        /// Starts or resumes the LED chain. On a pixel that already holds an LED it simply makes
        /// that LED the anchor. On an empty pixel it asks for a controller and channel first and
        /// places the first LED there.
        /// </summary>
        private void ContextMenuAddLED_Click(object s, EventArgs e)
        {
            if (!m_SelectedPixel.IsPixel)
                return;

            // Continue command if this pixel it is the last
            if (m_SelectedPixel.IsLED)
            {
                m_SelectedPixelPrev.Clone(m_SelectedPixel);
                m_Command = Command.ADD_LED_COMMAND;
                return;
            }
            

            FormAddLED form = new FormAddLED(this.Project);
            if (form.ShowDialog() == DialogResult.OK)
            {
                m_SelectedPixel.Controller = form.SelectedController;
                m_SelectedPixel.Channel = form.SelectedChannel;
                // The new LED goes at the end of the channel: a channel holding 3 LEDs gets index
                // 3, which the info text shows as LED 4.
                m_SelectedPixel.iLED = m_SelectedPixel.Channel.LEDs.Count;
                
                Project.InsertLEDByAddress(m_SelectedPixel.X, m_SelectedPixel.Y, m_SelectedPixel.Controller.Address, m_SelectedPixel.Channel.ChannelIndex, m_SelectedPixel.iLED);

                Project.HighlightController(m_SelectedPixel.Controller);

                m_SelectedPixel.IsLED = true;

                // Copying the new LED into the previous-pixel snapshot makes it the anchor for the
                // next left click in OnMouseDown.
                m_SelectedPixelPrev.Clone(m_SelectedPixel);
                m_Command = Command.ADD_LED_COMMAND;

                Project.IsToSave = true;
                Project.IsToCompile = true;
            }
        }

        /// <summary>
        /// Does nothing unless the selected pixel holds an LED. Clearing the selection afterwards
        /// stops later paints from using the removed LED's channel.
        /// </summary>
        private void ContextMenuRemoveLED_Click(object s, EventArgs e)
        {
            if (m_SelectedPixel.IsLED)
            {
                Project.RemoveLED(m_SelectedPixel.X, m_SelectedPixel.Y);
                m_SelectedPixel.Clear();
                PictureBox.Invalidate();
                Project.IsToSave = true;
                Project.IsToCompile = true;
            }
        }

        private void ContextMenuRemoveChannel_Click(object s, EventArgs e)
        {
            if (m_SelectedPixel.IsLED)
            {
                // Only an explicit Yes proceeds. Cancel is the default button, so pressing Enter
                // keeps the channel.
                DialogResult r = MessageBox.Show(L.s("PRJ_REMCH_MSG"), L.s("WORD_Warning"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                if (r != DialogResult.Yes)
                    return;

                Project.RemoveChannel(m_SelectedPixel.Controller.Address, m_SelectedPixel.Channel.ChannelIndex);
                m_SelectedPixel.Clear();

                PictureBox.Invalidate();

                Project.IsToSave = true;
                Project.IsToCompile = true;
            }
        }
       
        private void ContextMenuRemoveController_Click(object s, EventArgs e)
        {
            if (m_SelectedPixel.IsLED)
            {
                DialogResult r = MessageBox.Show(L.s("PRJ_REMCTR_MSG"), L.s("WORD_Warning"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                if (r != DialogResult.Yes)
                    return;

                // The whole controller under the selected LED is removed after the same Yes-only
                // confirmation.
                Project.RemoveControllerByAddress(m_SelectedPixel.Controller.Address);
                m_SelectedPixel.Clear();
                PictureBox.Invalidate();

                Project.IsToSave = true;
                Project.IsToCompile = true;                
            }
        }

        /// <summary>
        /// Zoom 1 is only a starting value, because SetInitialZoom recomputes the fit at the end.
        /// The frame bitmap is rebuilt for the current animation at frame 0.
        /// </summary>
        public void Reset()
        {
            m_ZoomFactor = 1;
            m_IsPanning = false;

            m_SelectedPixel.Clear();
            m_Command = Command.NO_COMMAND;

            m_SelectedAreaStart = new Point(-1, -1);
            m_SelectedAreaEnd = new Point(-1, -1);
                                           
            // Must run before SetInitialZoom, because the size that gets fitted comes from
            // Project.Width and Project.Height.
            Project.RefreshFrameBitmap(Project.i_Animation, 0);

            SetInitialZoom();
        }

        /// <summary>
        /// The choice is saved to the preferences and then read back by RefreshView, so the
        /// preference is the single source of the current mode.
        /// </summary>
        public void SwitchView()
        {
            Globals.Preferences.ProjectViewFrame = !Globals.Preferences.ProjectViewFrame;
            Globals.Preferences.Save();

            RefreshView();
        }

        public void SwitchToLayout()
        {
            Globals.Preferences.ProjectViewFrame = false;
            Globals.Preferences.Save();

            RefreshView();
        }

        public void SwitchToFrame()
        {
            Globals.Preferences.ProjectViewFrame = true;
            Globals.Preferences.Save();

            RefreshView();
        }

        /// <summary>
        /// Any running command is dropped, because its overlays only make sense in layout mode.
        /// </summary>
        public void RefreshView()
        {

            IsFrameOrLayout = Globals.Preferences.ProjectViewFrame;
            m_Command = Command.NO_COMMAND;

            SetInitialZoom();                                                         
        }

        /// <summary>
        /// Fits the whole project into the box with an 80-pixel total margin, limited by whichever
        /// side is tighter. For a box of 800x600 and a project of 64x32, 1.33 &lt; 2, so the width
        /// limits: (800-80)/64 = 11.25, which is truncated to 11. The rectangle becomes 704x352 at
        /// (48,124).
        /// </summary>
        private void ResetZoom()
        {
            double viewProp = (double)PictureBox.Width / (double)PictureBox.Height;
            double projectProp = (double)Project.Width / (double)Project.Height;

            // calculate the current zoom factor based on the window proportions
            if (viewProp > projectProp)
                m_ZoomFactor = (double)(PictureBox.Height - 10 * 8) / (double)Project.Height;
            else
                m_ZoomFactor = (double)(PictureBox.Width - 10 * 8) / (double)Project.Width;

            // Above 5 the zoom is truncated so each project pixel covers a whole number of screen
            // pixels.
            if (m_ZoomFactor > 5)
                m_ZoomFactor = (int)m_ZoomFactor;

            if (m_ZoomFactor > 300)
                m_ZoomFactor = 300;
            // With the floor at 1, a project wider than the box overflows it and has to be panned.
            if (m_ZoomFactor < 1)
                m_ZoomFactor = 1;

            m_ProjectViewRect.Width = (int)(m_ZoomFactor * Project.Width);
            m_ProjectViewRect.Height = (int)(m_ZoomFactor * Project.Height);

            // Centers the rectangle; the result is negative when the rectangle is larger than the
            // box.
            m_ProjectViewRect.X = (PictureBox.Width - m_ProjectViewRect.Width) / 2;
            m_ProjectViewRect.Y = (PictureBox.Height - m_ProjectViewRect.Height) / 2;
        }

        /// <summary>
        /// Clears the selection and command because stored screen-dependent state no longer matches
        /// the new placement.
        /// </summary>
        public void SetInitialZoom()
        {
            ResetZoom();
            m_SelectedPixel.Clear();
            m_Command = Command.NO_COMMAND;

            PictureBox.Invalidate();
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            // Nearest-neighbor scaling keeps each project pixel a sharp solid block instead of a
            // blurred blend.
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

            // A vertical gradient from the top to the bottom of the box, filled over the whole
            // client area before the project image is drawn.
            LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, PictureBox.Height), Globals.Preferences.ScreenGradient1, Globals.Preferences.ScreenGradient2);
            e.Graphics.FillRectangle(brush, new Rectangle(new Point(0, 0), PictureBox.Size));

            if (IsFrameOrLayout)
                OnPaintFrameMode(e);
            else
                OnPaintLayoutMode(e);
        }

        private void OnPaintFrameMode(PaintEventArgs e)
        {            
            // With PixelOffsetMode.Half, nearest-neighbor sampling is not shifted by half a pixel,
            // so the edge rows and columns are drawn at full size. The mode is restored afterwards
            // so the lines drawn later are not offset.
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(Project.FrameBitmap.Bitmap, m_ProjectViewRect);
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;

            // Drawn outside the rectangle (interno false), so the border never covers edge pixels.
            DrawBorder(e,
                        false,
                        new Pen(Color.Gray, 3),
                        m_ProjectViewRect);

            
            PaintTextSelectedAnimation(e);
        }

        /// <summary>
        /// Picks one of three texts: no animation selected, an animation with no frame selected, or
        /// a specific frame. Durations are stored in microseconds and shown in whole milliseconds
        /// by integer division, so 33333 us shows as 33.
        /// </summary>
        private void PaintTextSelectedAnimation(PaintEventArgs e)
        {
            Font font = new Font("Courier", 15);
            StringFormat centerText = new StringFormat();
            centerText.Alignment = StringAlignment.Near;
            centerText.LineAlignment = StringAlignment.Near;
                   
            SolidBrush brush = new SolidBrush(Color.White);

            string text;
            if (Project.i_Animation != (-1))
            {
                if (Project.i_Frame != (-1))
                {
                    Animation animation = (Animation)Project.Animations[Project.i_Animation];

                    int duration = animation.Frame_Duration_us / 1000;
            
                    text = string.Format(L.s("PRJVIEW_FRAME_INFO2"), 
                                                animation.Name, 
                                                duration.ToString(),
                                                animation.N_Frames.ToString(), 
                                                animation.GPIO_Format, 
                                                Project.i_Frame);
                }
                else    
                {
                    Animation animation = (Animation)Project.Animations[Project.i_Animation];
                    int x = (int)(animation.Duration_us/1000);

                    text = string.Format(L.s("PRJVIEW_FRAME_INFO"),   
                                                animation.Name,
                                                x.ToString(),
                                                animation.N_Frames.ToString(),
                                                animation.GPIO_Format);
                }
            }
            else
                text = L.s("PRJVIEW_FRAME_INFO3");

            e.Graphics.DrawString(text, font, brush, new Point(0,0), centerText);
        }


        /// <summary>
        /// Paint order: bitmap, grid, border, then the overlays. Overlays need a zoom above 10,
        /// because below that the cells are too small to click or annotate.
        /// </summary>
        private void OnPaintLayoutMode(PaintEventArgs e)
        {           
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(Project.LayoutBitmap.Bitmap, m_ProjectViewRect);
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;

            DrawGrid(e);

            DrawBorder(e,
                        false,
                        new Pen(Color.Gray, 3),
                        m_ProjectViewRect);
            
            if (m_ZoomFactor > 10)
            {
                if (m_SelectedPixel.IsPixel)
                {
                    PaintTextSelectedPixel(e);

                    // During the pattern command the area and pattern replace the single yellow
                    // pixel box.
                    if (m_Command == Command.ADD_LED_PATTERN_COMMAND)
                    {
                        HighlightProjectPixelArea(e);                          
                        DrawPattern(e);
                    }

                    else            
                        HighlightProjectPixel(e, m_SelectedPixel);                        
                    

                    if (m_SelectedPixel.IsLED)
                    {
                        PaintChannelSequence(e);
                    }
                }

                // This runs even without a selected pixel, because the rubber-band line depends
                // only on the previous LED.
                if (m_Command == Command.ADD_LED_COMMAND)                
                    CommandAddLEDPaintLine(e);
                
            }
        }

        /// <summary>
        /// Converts each project point to the center of its screen cell: x*zoom + zoom/2 + rect.X.
        /// With zoom 12 and rect.X 48, column 3 maps to 36+6+48 = 90. A single point gets no line
        /// but still gets the green start dot.
        /// </summary>
        private void DrawPattern(PaintEventArgs e)
        {
            Pen pen = new Pen(Color.Red, 5);
            pen.LineJoin = LineJoin.Bevel;

            int n = PatternCoord.Count;
            if (n > 0)
            {
                Point[] points = new Point[n];

               
                for (int i = 0; i < n; i++)
                {   
                    points[i] = (Point)PatternCoord[i];     // recover expected points from project
                    points[i].X = (int)(points[i].X * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.X;
                    points[i].Y = (int)(points[i].Y * m_ZoomFactor + m_ZoomFactor/2 ) + m_ProjectViewRect.Y;
                }

                if (n > 1)
                    e.Graphics.DrawLines(pen, points);
                              

                // The start dot's diameter is half a cell and it is centered on the first point,
                // so at zoom 12 it is 6 pixels wide.
                double diameter = m_ZoomFactor / 2;
                float r = (float)diameter / 2;
                RectangleF pointRect = new RectangleF((float)(points[0].X - r - 0.5), (float)(points[0].Y - r - 0.5), (float)diameter, (float)diameter);

                e.Graphics.FillEllipse(new SolidBrush(Color.Green), pointRect);
            }
        }

        /// <summary>
        /// Coordinates and the LED index are shown one-based. Channel mode and RGB order texts are
        /// looked up in Globals tables by the controller's indices.
        /// </summary>
        private void PaintTextSelectedPixel(PaintEventArgs e)
        {
            Font font = new Font("Courier", 15);
            StringFormat centerText = new StringFormat();
            centerText.Alignment = StringAlignment.Near;
            centerText.LineAlignment = StringAlignment.Near;
            SolidBrush brush = new SolidBrush(Color.White);
            string text;

            if (m_SelectedPixel.IsLED)
                text = string.Format(L.s("PRJVIEW_LAYT_INFO"), 
                                        m_SelectedPixel.X + 1, 
                                        m_SelectedPixel.Y + 1, 
                                        m_SelectedPixel.Controller.Name, 
                                        Globals.ChannelModeText[m_SelectedPixel.Controller.ChannelModeIndex], 
                                        Globals.RGBOrder[m_SelectedPixel.Controller.RGB_Order], 
                                        m_SelectedPixel.Channel.Label,
                                        m_SelectedPixel.iLED + 1);
            else
                text = string.Format("({0},{1})", m_SelectedPixel.X + 1, m_SelectedPixel.Y + 1);

            e.Graphics.DrawString(text, font, brush, new Point(0, 0), centerText);
        }

        /// <summary>
        /// Draws the selected LED's whole channel as a polyline in stored LED order, in that
        /// channel's color, then writes each LED's one-based position at its cell center.
        /// </summary>
        private void PaintChannelSequence(PaintEventArgs e)
        {
            Pen pen;
            pen = new Pen(Globals.ChannelColors[m_SelectedPixel.Channel.ChannelIndex], 5);

            pen.LineJoin = LineJoin.Bevel;            

            int n = m_SelectedPixel.Channel.LEDs.Count;
            Point[] ledPoints = new Point[n];
            for (int i = 0; i < n; i++)
            {
                ledPoints[i] = (Point)m_SelectedPixel.Channel.LEDs[i];
                ledPoints[i].X = (int)(ledPoints[i].X * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.X;
                ledPoints[i].Y = (int)(ledPoints[i].Y * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.Y;
            }

            if (n > 1)
                e.Graphics.DrawLines(pen, ledPoints);

            // The label size grows with the zoom: a zoom of 20 gives 5-point text.
            Font font = new Font("Courier", (float)(m_ZoomFactor / 4));
            SolidBrush brush = new SolidBrush(Globals.ChannelTextColors[m_SelectedPixel.Channel.ChannelIndex]);           

            StringFormat centerText = new StringFormat();
            centerText.Alignment = StringAlignment.Center;
            centerText.LineAlignment = StringAlignment.Center;

            // i2 walks the list from zero, while iLED is the one-based number printed on each LED.
            int i2 = 0;
            int iLED = 1;
            while (i2 < n)
            {
                Point p2 = (Point)m_SelectedPixel.Channel.LEDs[i2];
                p2.X = (int)(p2.X * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.X;
                p2.Y = (int)(p2.Y * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.Y;

                e.Graphics.DrawString(iLED.ToString(),
                                        font,
                                        brush,
                                        p2,
                                        centerText);
                i2++;
                iLED++;
            }

        }

        /// <summary>
        /// A rubber-band line from the center of the previous LED to the current cursor.
        /// OnMouseMove invalidates on every move during ADD_LED_COMMAND, so the line follows the
        /// mouse.
        /// </summary>
        private void CommandAddLEDPaintLine(PaintEventArgs e)
        {
            if (m_SelectedPixelPrev.IsLED)
            {
                Point p1 = new Point();
                p1.X = (int)(m_SelectedPixelPrev.X * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.X;
                p1.Y = (int)(m_SelectedPixelPrev.Y * m_ZoomFactor + m_ZoomFactor / 2) + m_ProjectViewRect.Y;

                e.Graphics.DrawLine(new Pen(Color.Azure, 1), p1, PictureBox.PointToClient(Control.MousePosition));
            }

        }

        /// <summary>
        /// The highlight is the cell's exact screen area with the border kept inside it, so
        /// neighboring cells stay uncovered.
        /// </summary>
        private void HighlightProjectPixel(PaintEventArgs e, SelectedPixelInfo p)
        {
            Rectangle r = new Rectangle();
            r.X = m_ProjectViewRect.X + (int)(p.X * m_ZoomFactor);
            r.Y = m_ProjectViewRect.Y + (int)(p.Y * m_ZoomFactor);
            r.Width = (int)m_ZoomFactor;
            r.Height = (int)m_ZoomFactor;

            DrawBorder(e,
                        true,
                        new Pen(Color.Yellow, 3),
                        r);
        }

        /// <summary>
        /// Takes project coordinates, because HighlightProjectPixelArea scales them by the zoom.
        /// </summary>
        public void SetSelectedAreaEnd(Point p)
        {
            m_SelectedAreaEnd.X = p.X; 
            m_SelectedAreaEnd.Y = p.Y; 
        }

        /// <summary>
        /// Normalizes the two corners in any drag direction and counts both inclusively. Start
        /// (2,5) and end (4,3) give a 3x3 area with its top-left at (2,3).
        /// </summary>
        private void HighlightProjectPixelArea(PaintEventArgs e)
        {
            int w = Math.Abs(m_SelectedAreaStart.X - m_SelectedAreaEnd.X) + 1;
            int h = Math.Abs(m_SelectedAreaStart.Y - m_SelectedAreaEnd.Y) + 1;   

            Point p = new Point();
            p.X = Math.Min(m_SelectedAreaStart.X, m_SelectedAreaEnd.X);
            p.Y = Math.Min(m_SelectedAreaStart.Y, m_SelectedAreaEnd.Y);

            Rectangle r = new Rectangle();
            r.X = m_ProjectViewRect.X + (int)(p.X * m_ZoomFactor);
            r.Y = m_ProjectViewRect.Y + (int)(p.Y * m_ZoomFactor);
            r.Width = (int)(m_ZoomFactor * w);
            r.Height = (int)(m_ZoomFactor * h);

            DrawBorder(e,
                        true,
                        new Pen(Color.Red, 3),
                        r);
        }

        /// <summary>
        /// The pen is centered on the outline, so the rectangle is shifted to put the whole stroke
        /// inside (interno true) or outside it. For width 3 inside, X grows by 1 and Width shrinks
        /// by 3, so the stroke covers X..X+2 on the left and ends at X+Width-1 on the right.
        /// </summary>
        private void DrawBorder(PaintEventArgs e, bool interno, Pen pen, Rectangle rect)
        {
            pen.Alignment = PenAlignment.Center;

            int w = (int)pen.Width;

            if (w % 2 == 0)
            {
                if (interno)
                {
                    rect.X += (w / 2);
                    rect.Y += (w / 2);

                    rect.Width -= w;
                    rect.Height -= w;
                }
                else
                {
                    rect.X -= (w / 2);
                    rect.Y -= (w / 2);

                    rect.Width += w;
                    rect.Height += w;
                }
            }
            else
            {
                if (interno)
                {
                    rect.X += (w - 1) / 2;
                    rect.Y += (w - 1) / 2;

                    rect.Width -= w;
                    rect.Height -= w;
                }
                else
                {
                    rect.X -= (w + 1) / 2;
                    rect.Y -= (w + 1) / 2;

                    rect.Width += w;
                    rect.Height += w;
                }
            }

            e.Graphics.DrawRectangle(pen, rect);
        }

        /// <summary>
        /// Only from zoom 20 upward, where the labels fit. Column numbers go half a cell above and
        /// below the image and row numbers half a cell left and right, all one-based.
        /// </summary>
        private void DrawCoord(PaintEventArgs e)
        {
            if (m_ZoomFactor < 20)
                return;

            Point p = new Point();
            Font font = new Font("Courier", (float)(m_ZoomFactor / 4));
            SolidBrush brush = new SolidBrush(Color.White);

            StringFormat centerText = new StringFormat();
            centerText.Alignment = StringAlignment.Center;
            centerText.LineAlignment = StringAlignment.Center;

            int w = Project.Width;
            int h = Project.Height;

            //draw width indexes
            for (int i = 0; i < w; i++)
            {
                p.X = m_ProjectViewRect.X + (int)(m_ZoomFactor * i + m_ZoomFactor / 2);
                p.Y = m_ProjectViewRect.Y - (int)(m_ZoomFactor / 2);
                e.Graphics.DrawString((i + 1).ToString(), font, brush, p, centerText);

                p.Y = m_ProjectViewRect.Y + m_ProjectViewRect.Height + (int)(m_ZoomFactor / 2);
                e.Graphics.DrawString((i + 1).ToString(), font, brush, p, centerText);
            }

            //draw height indexes
            for (int i = 0; i < h; i++)
            {
                p.X = m_ProjectViewRect.X - (int)(m_ZoomFactor / 2);
                p.Y = m_ProjectViewRect.Y + (int)(m_ZoomFactor * i + m_ZoomFactor / 2);
                e.Graphics.DrawString((i + 1).ToString(), font, brush, p, centerText);

                p.X = m_ProjectViewRect.X + m_ProjectViewRect.Width + (int)(m_ZoomFactor / 2);
                e.Graphics.DrawString((i + 1).ToString(), font, brush, p, centerText);
            }
        }

        /// <summary>
        /// Draws only the w-1 and h-1 inner boundaries between cells. Every tenth boundary (i%10 ==
        /// 9, after columns 10, 20 and so on) is light gray and the rest are dark. The two
        /// conditions never overlap, so no line is drawn twice. At zoom 12 with rect.X 48, the
        /// first line is at x 60 and the tenth at 168.
        /// </summary>
        private void DrawGrid(PaintEventArgs e)
        {
            int w = Project.Width;
            int h = Project.Height;

            Pen p1 = new Pen(Color.FromArgb(40, 40, 40), 2);
            Pen p2 = new Pen(Color.FromArgb(150, 150, 150), 2);
            
            if (m_ZoomFactor >= 10) 
            {
                double x = m_ProjectViewRect.X + m_ZoomFactor;
                for (int i = 0; i < w - 1;i++)
                {
                    // Lines outside the box are skipped, which saves work when the project is
                    // zoomed far beyond the view.
                    if ((x > 0) && (x < PictureBox.Width) && (i % 10 == 9))
                        e.Graphics.DrawLine(p2, (int)x, m_ProjectViewRect.Top, (int)x, m_ProjectViewRect.Bottom);
                    x += m_ZoomFactor;
                }

                double y = m_ProjectViewRect.Y + m_ZoomFactor;
                for (int i = 0; i < h - 1; i++)
                {
                    if ((y > 0) && (y < PictureBox.Height) && (i % 10 == 9))
                        e.Graphics.DrawLine(p2, m_ProjectViewRect.Left, (int)y, m_ProjectViewRect.Right, (int)y);
                    y += m_ZoomFactor;
                }

                x = m_ProjectViewRect.X + m_ZoomFactor;
                for (int i = 0; i < w - 1; i++)
                {     
                    if ((x > 0) && (x < PictureBox.Width) && (i % 10 != 9))
                        e.Graphics.DrawLine(p1, (int)x, m_ProjectViewRect.Top, (int)x, m_ProjectViewRect.Bottom);
                    x += m_ZoomFactor;
                }

                y = m_ProjectViewRect.Y + m_ZoomFactor;
                for (int i = 0; i < h - 1; i++)
                {
                    if ((y > 0) && (y < PictureBox.Height) && (i % 10 != 9))    
                        e.Graphics.DrawLine(p1, m_ProjectViewRect.Left, (int)y, m_ProjectViewRect.Right, (int)y);
                    y += m_ZoomFactor;
                }
                

                // Coordinates are only drawn from here, so they appear in layout mode and only
                // when the grid does.
                DrawCoord(e); 
            }            
        }

        /// <summary>
        /// The view is not refitted; it is only pulled back so that part of it stays visible. The
        /// selection is cleared because the layout shifted.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            CheckBitmapOut();
            m_SelectedPixel.Clear();
            m_Command = Command.NO_COMMAND;
            PictureBox.Invalidate();
        }

        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // SetInitialZoom already invalidates, so the next line only repeats the repaint
            // request.
            SetInitialZoom();
            PictureBox.Invalidate();
           
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            CheckBitmapOut();                   
            MainForm.Cursor = Cursors.Default;
        }

        public void OnMouseMove(object sender, MouseEventArgs e) 
        {            
            // Invalidating before the bounds check keeps the rubber-band line updating even when
            // the cursor leaves the image.
            if (m_Command == Command.ADD_LED_COMMAND)
                PictureBox.Invalidate();            

            if (!PictureBox.DisplayRectangle.Contains(e.Location))
            {
                PictureBox.Cursor = Cursors.Default;
                
                m_IsPanning = false;
                return;
            }

            if (m_IsPanning)
            {
                // Moves the image by the cursor's change since the last event, then makes the
                // current position the new reference.
                m_ProjectViewRect.X += e.X - m_PanMouseStartPos.X;
                m_ProjectViewRect.Y += e.Y - m_PanMouseStartPos.Y;

                m_PanMouseStartPos.X = e.X;
                m_PanMouseStartPos.Y = e.Y;

                PictureBox.Invalidate();

            }
            else
            {
                PictureBox.Cursor = Cursors.Cross;  
            }
        }

        /// <summary>
        /// Middle button starts panning. Right button prepares the context menu for the current
        /// mode. Left button in layout mode selects a pixel and, during ADD_LED_COMMAND, extends
        /// the LED chain.
        /// </summary>
        public void OnMouseDown(object sender, MouseEventArgs e)
        {              
            if (!PictureBox.DisplayRectangle.Contains(e.Location))
            {
                PictureBox.Cursor = Cursors.Default;                                
                m_IsPanning = false;
                return;
            }


            // pan project
            if (e.Button == MouseButtons.Middle)
            {
                if (!m_IsPanning)
                {
                    m_IsPanning = true;
                    PictureBox.Cursor = Cursors.SizeAll;

                    m_PanMouseStartPos.X = e.X;
                    m_PanMouseStartPos.Y = e.Y;
                }
            }

            //context menu
            if (e.Button == MouseButtons.Right)
            {               
                // Assigning the strip here picks the menu that opens for this click, since the
                // menu appears after the button press.
                if (IsFrameOrLayout)
                    PictureBox.ContextMenuStrip = m_ContextMenuFrame;
                else
                {
                    PictureBox.ContextMenuStrip = m_ContextMenuLayout;

                    if (m_ZoomFactor > 10)
                    {
                        SelectPixel(e);
                    }

                    // A right click always cancels a running command, so the menu actions start
                    // from a clean state.
                    m_Command = Command.NO_COMMAND;

                    // Menu rules: add LED needs any pixel, the three removals need an LED, and add
                    // pattern needs an empty pixel.
                    if (m_SelectedPixel.IsPixel)
                        m_ContextMenuLayout.Items[0].Enabled = true;
                    else
                        m_ContextMenuLayout.Items[0].Enabled = false;

                    if (m_SelectedPixel.IsLED)
                        m_ContextMenuLayout.Items[1].Enabled = true;
                    else
                        m_ContextMenuLayout.Items[1].Enabled = false;

                    if (m_SelectedPixel.IsLED)
                        m_ContextMenuLayout.Items[2].Enabled = true;
                    else
                        m_ContextMenuLayout.Items[2].Enabled = false;

                    if (m_SelectedPixel.IsLED)
                        m_ContextMenuLayout.Items[3].Enabled = true;
                    else
                        m_ContextMenuLayout.Items[3].Enabled = false;

                    if ((m_SelectedPixel.IsPixel && (!m_SelectedPixel.IsLED)))
                        m_ContextMenuLayout.Items[4].Enabled = true;
                    else
                        m_ContextMenuLayout.Items[4].Enabled = false;
                    
                }
            }
            
            //left mouse button creating a line when the command is activated
            if (e.Button == MouseButtons.Left)
            {
                if (IsFrameOrLayout)
                    return;

                if (m_ZoomFactor > 10)
                {
                    // SelectPixel first copies the current selection into m_SelectedPixelPrev.
                    // After a previous insert both hold the new LED, so the snapshot becomes the
                    // anchor for this click.
                    SelectPixel(e);

                    if (m_Command == Command.ADD_LED_COMMAND)
                    {
                        if (m_SelectedPixel.IsPixel && !m_SelectedPixel.IsLED && m_SelectedPixelPrev.IsLED)  //insert a led
                        {
                                   
                            // The new LED's index is one past the anchor's index in MapLED, so it
                            // is inserted right after the anchor in the channel order.
                            int iLED = Project.MapLED[m_SelectedPixelPrev.X, m_SelectedPixelPrev.Y].iLED + 1;

                            int address = m_SelectedPixelPrev.Controller.Address;
                            int iChannel = m_SelectedPixelPrev.Channel.ChannelIndex;

                            int result = Project.InsertLEDByAddress(m_SelectedPixel.X,
                                                                    m_SelectedPixel.Y,
                                                                    address,
                                                                    iChannel,
                                                                    iLED);
                            // A nonzero result ends the chain. On zero the clicked pixel becomes
                            // the new anchor.
                            if (result != 0)
                                m_Command = Command.NO_COMMAND;
                            else
                            {
                                Project.HighlightController(m_SelectedPixelPrev.Controller);

                                // GetFromPixel read this pixel while it was still empty, so its
                                // controller and channel are copied from the anchor.
                                m_SelectedPixel.Controller = m_SelectedPixelPrev.Controller;
                                m_SelectedPixel.Channel = m_SelectedPixelPrev.Channel;
                                m_SelectedPixel.IsLED = true;

                                m_SelectedPixelPrev.Clone(m_SelectedPixel);

                                Project.IsToSave = true;
                                Project.IsToCompile = true;
                            }
                        }
                        else    //no command (selected pixel has already a led)
                        {
                            // Clicking a pixel that already holds an LED ends the chain.
                            if (m_SelectedPixel.IsLED)
                                m_Command = Command.NO_COMMAND;
                        }
                    }
                    PictureBox.Invalidate();
                }

            }

        }

        /// <summary>
        /// Clears only the command and the LED fields; the pixel coordinates and IsPixel are left
        /// as they are.
        /// </summary>
        public void DeselectPixels()
        {
            m_Command = Command.NO_COMMAND;
            m_SelectedPixel.Controller = null;
            m_SelectedPixel.Channel = null;
            m_SelectedPixel.IsLED = false;

            PictureBox.Invalidate();
        }
        
        public void OnMouseUp(object sender, MouseEventArgs e)
        {             
            if (!PictureBox.DisplayRectangle.Contains(e.Location)) {
                PictureBox.Cursor = Cursors.Default;
                m_IsPanning = false;
                return;
            }

            // Ending a middle-button pan pulls the image back into reach and restores the cross
            // cursor.
            if (e.Button == MouseButtons.Middle)
            {
                CheckBitmapOut();
                PictureBox.Invalidate();
                PictureBox.Cursor = Cursors.Cross;  //this is the cursor inside the rectangle
                m_IsPanning = false;
            }

        }

        private void OnMouseHover(object sender, EventArgs e)
        {    
            // Taking focus on hover lets the box receive mouse wheel events, which go to the
            // focused control.
            PictureBox.Focus();
        }

        /// <summary>
        /// Unlike OnMouseDoubleClick, this refits the view but keeps the selection and command.
        /// </summary>
        public void OnMouseDoubleClickFromChild()
        {
            ResetZoom();                        
            PictureBox.Invalidate();            
        }

        /// <summary>
        /// Wheel events from another control arrive in screen coordinates and are converted to this
        /// box's client coordinates before reuse.
        /// </summary>
        public void OnMouseWheelFromChild(object sender, int delta, Point p)
        {            
            Point pClient = PictureBox.PointToClient(p);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, pClient.X, pClient.Y, delta);
            OnMouseWheel(sender, e);
        }

        /// <summary>
        /// Each step scales the zoom by 1.25 or by 0.8. Above 5 the result is snapped to a whole
        /// number that is sure to differ from the old one. Zoom 8 becomes 10.0, which already
        /// equals its truncation, so it is bumped to 11. Zoom 10 zoomed out gives 8.0, which
        /// becomes 7.
        /// </summary>
        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (!PictureBox.DisplayRectangle.Contains(e.Location)) {
                PictureBox.Cursor = Cursors.Default;                
                return;
            }

            double old_factor = m_ZoomFactor;
            double z;

            if (e.Delta > 0)    
            {
                m_ZoomFactor = 1.25 * m_ZoomFactor;

                if (m_ZoomFactor > 5)
                {
                    z = (int)m_ZoomFactor;                  //round down
                    if (z == m_ZoomFactor)                  //if is not closed rounded, round up
                        z++;
                }
                else
                    z = m_ZoomFactor;
            }
            else
            {
                m_ZoomFactor = 0.8 * m_ZoomFactor;
                if (m_ZoomFactor > 5)
                {
                    z = (int)m_ZoomFactor;
                    if (z == m_ZoomFactor)
                        z--;
                }
                else
                    z = m_ZoomFactor;
            }
            
            if (z > 300)
                z = 300;

            if (z < 1)
                z = 1;

            // displace to looks correct when zooming in the mouse position
            m_ProjectViewRect.X = (int)(e.X - (z / old_factor) * (e.X - m_ProjectViewRect.X));
            m_ProjectViewRect.Y = (int)(e.Y - (z / old_factor) * (e.Y - m_ProjectViewRect.Y));


            m_ProjectViewRect.Width = (int)(Project.Width * z);
            m_ProjectViewRect.Height = (int)(Project.Height * z);

            // Assigned last, because the lines above need the old factor and the new one together.
            m_ZoomFactor = z;

            CheckBitmapOut();
            PictureBox.Invalidate();
        }

        /// <summary>
        /// Inside the image the current selection is copied to the previous snapshot and then
        /// replaced by the clicked pixel. Outside it both the selection and any command are
        /// cleared. The box is repainted only if a highlight was showing.
        /// </summary>
        private void SelectPixel(MouseEventArgs e)
        {
            if (m_ProjectViewRect.Contains(e.Location))   //if the mouse is inside the region of the frame
            {                
                m_SelectedPixelPrev.Clone(m_SelectedPixel);

                Point p;
                p = GetProjectCoordByMouse(e);

                if ((p.X >= 0) && (p.Y >= 0) && (p.X < Project.Width) && (p.Y < Project.Height))
                {
                    m_SelectedPixel.GetFromPixel(p);                    

                    PictureBox.Invalidate();                    
                }
            }
            else
            {
                if (m_SelectedPixel.IsPixel)
                    PictureBox.Invalidate();
                m_SelectedPixel.Clear();
                m_Command = Command.NO_COMMAND;
            }
        }

        /// <summary>
        /// The inverse of the cell-center mapping, using truncation. With zoom 12 and rect.X 48,
        /// mouse x 100 gives 52/12 = 4.33, so column 4, shown as 5. Points outside the image return
        /// (-1,-1).
        /// </summary>
        private Point GetProjectCoordByMouse(MouseEventArgs e)
        {            
            if (!m_ProjectViewRect.Contains(e.Location))
                return new Point(-1, -1);

            Point p = e.Location;

            return new Point(
                    (int)((p.X - m_ProjectViewRect.X) / m_ZoomFactor),
                    (int)((e.Location.Y - m_ProjectViewRect.Y) / m_ZoomFactor));
        }

        /// <summary>
        /// Keeps at least 80 pixels of the image inside the box on each side, and always
        /// invalidates. With a box 800 wide, the left edge is capped at 720, and the right edge is
        /// never allowed below 80.
        /// </summary>
        public void CheckBitmapOut()
        {
            // mantains the bitmap inside the  graphic context
            if (m_ProjectViewRect.Left > PictureBox.Width - 8 * 10)
                m_ProjectViewRect.X = PictureBox.Width - 8 * 10;
            if (m_ProjectViewRect.Top > PictureBox.Height - 8 * 10)
                m_ProjectViewRect.Y = PictureBox.Height - 8 * 10;
            if (m_ProjectViewRect.Right < 8 * 10)
                m_ProjectViewRect.X = 8 * 10 - m_ProjectViewRect.Width;
            if (m_ProjectViewRect.Bottom < 8 * 10)
                m_ProjectViewRect.Y = 8 * 10 - m_ProjectViewRect.Height;

            PictureBox.Invalidate();
        }
    }
}
