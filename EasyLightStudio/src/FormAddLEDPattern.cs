/*
 * Runs a modal dialog that places a rectangular block of LEDs on one controller channel, starting
 * at a given grid cell. Width, height, starting corner and one of four fill orders come from the
 * controls. Any change recomputes the inclusive end cell and an ordered coordinate list, which
 * goes to the ProjectViewManager as a live preview. The size handlers keep the block inside the
 * project grid and stop it before cells that already have a controller. OK re-applies those
 * checks, adds an LED at each listed cell, and removes the mouse-wheel filter the constructor
 * installed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAddLEDPattern : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
	{
		private Project m_Project;
		private ProjectViewManager m_ProjectViewManager;
		/// <summary>
		/// Top-left cell of the block, fixed after construction; both size checks measure from it.
		/// </summary>
		private System.Drawing.Point m_StartArea;
		/// <summary>
		/// Bottom-right cell, inclusive: start plus size minus one on each axis.
		/// </summary>
		private System.Drawing.Point m_EndArea;
		/// <summary>
		/// Cell of the corner named by the chosen orientation; every fill pattern begins here.
		/// </summary>
		private System.Drawing.Point m_FirstLED;
		/// <summary>
		/// Step along X and Y away from the starting corner, +1 or -1, set by the radio handlers.
		/// </summary>
		private int m_dx = 1;
		private int m_dy = 1;
		private Controller m_controller;
		private Channel m_channel;
		/// <summary>
		/// Last accepted width and height; the ValueChanged handlers compare against these to find
		/// which columns or rows are new and must be checked.
		/// </summary>
		private int	m_NumericWidthValue = 1;
		private	int m_NumericHeightValue = 1;
		/// <summary>
		/// Ordered cells for the new LEDs; the same list object is handed to the view manager, so
		/// the preview and OK read the same data.
		/// </summary>
		private ArrayList m_PatternCoord = new ArrayList();
		private enum Orientation
		{
			NW, NE, SE, SW
		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton RadioSE;
		private System.Windows.Forms.RadioButton RadioSW;
		private System.Windows.Forms.RadioButton RadioNE;
		private System.Windows.Forms.RadioButton RadioNW;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button ButtonZoomReset;
		private Orientation m_Orientation;
		private System.Windows.Forms.ListBox ListPattern;
		private System.Windows.Forms.NumericUpDown NumericUpDownWidth;
		private System.Windows.Forms.NumericUpDown NumericUpDownHeight;

		public FormAddLEDPattern(Project project, ProjectViewManager manager, 
			System.Drawing.Point start, Controller controller, Channel channel)
		{
			m_Project = project;
			m_ProjectViewManager = manager;
			this.m_StartArea.X = start.X;
			this.m_StartArea.Y = start.Y;
			m_controller = controller;
			m_channel = channel;
			InitializeComponent();

			PopulateListPattern();

			// Needed to work with zooms
			Application.AddMessageFilter(this);

			Icon = Resource.logo;
		}

		/// <summary>
		/// Passes mouse-wheel messages to the view manager so the project view can still zoom while
		/// this dialog is open. Returning true swallows the message so no dialog control handles it
		/// too.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			const int WM_MOUSEWHEEL = 522;
			if (m.Msg == WM_MOUSEWHEEL)
			{
				int lparam, wparam, x, y, delta;
				System.Drawing.Point p;

				IntPtr l = m.LParam;
				lparam = l.ToInt32();
				wparam = unchecked((int)m.WParam.ToInt64());

				// X is the remainder of lParam by 65536 and Y its upper 16 bits; the delta is the
				// upper 16 bits of wParam, and the shift keeps it signed.
				x = lparam % 65536;
				y = lparam >> 16;
				delta = wparam >> 16;

				p = new System.Drawing.Point(x, y);

				m_ProjectViewManager.OnMouseWheelFromChild(this, delta, p);

				// Mouse wheel rotated.
				return true;
			}
			else
			{
				return false;
			}
		}

		private void PopulateListPattern()
		{
			// The order of these entries sets the meaning of each index in CalculateCoordLED.
			ListPattern.Items.Add(L.s("FORM_ADDLEDP_DIR1"));
			ListPattern.Items.Add(L.s("FORM_ADDLEDP_DIR2"));
			ListPattern.Items.Add(L.s("FORM_ADDLEDP_DIR3"));
			ListPattern.Items.Add(L.s("FORM_ADDLEDP_DIR4"));
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// Re-runs both size handlers so the clamp, the occupied-cell check and the coordinate
			// list match the current control values before any LED is added.
			NumericUpDownWidth_ValueChanged(null, null);
			NumericUpDownHeight_ValueChanged(null, null);

			for (int i=0; i<m_PatternCoord.Count; i++)
			{
				Point p = (Point)m_PatternCoord[i];
				m_Project.AddLEDByController(p.X, p.Y, m_controller, m_channel.ChannelIndex, true);
			}
			
			DialogResult = DialogResult.OK;
			Application.RemoveMessageFilter(this);
			Close();
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Application.RemoveMessageFilter(this);
			Close();
		}

		private void FormAddLEDPattern_Shown(object sender, System.EventArgs e)
		{
			// Each time the dialog appears it resets to a 1x1 block, the NW corner and the first
			// pattern, then draws the preview.
			RadioNW.Checked = true;
			RadioNE.Checked = false;
			RadioSW.Checked = false;
			RadioSE.Checked = false;
			m_Orientation   = Orientation.NW;

			m_dx = 1;
			m_dy = 1;

			NumericUpDownWidth.Value = 1;
			NumericUpDownHeight.Value = 1;
			ListPattern.SelectedIndex = 0;

			CalculateArea();
			m_ProjectViewManager.SetSelectedAreaEnd(m_EndArea);
			m_ProjectViewManager.PictureBox.Invalidate();
		}

		private void CalculateArea()
		{
			// Start (3,2) with width 4 and height 2 gives end (6,3).
			m_EndArea.X = m_StartArea.X + (int)NumericUpDownWidth.Value - 1;
			m_EndArea.Y = m_StartArea.Y + (int)NumericUpDownHeight.Value - 1;
			m_ProjectViewManager.SetSelectedAreaEnd(m_EndArea);

			CalculateCoordLED();

			m_ProjectViewManager.PatternCoord = m_PatternCoord;

			m_ProjectViewManager.PictureBox.Invalidate();
		}

		private void CalculateCoordLED()
		{
			// NW starts at the start cell, NE at the right end of the top row, SE at the end cell,
			// SW at the left end of the bottom row; m_dx and m_dy then point back into the block.
			if (m_Orientation == Orientation.NW)
			{
				m_FirstLED.X = m_StartArea.X;
				m_FirstLED.Y = m_StartArea.Y;
			}
			if (m_Orientation == Orientation.NE)
			{
				m_FirstLED.X = m_StartArea.X + (int)NumericUpDownWidth.Value - 1;
				m_FirstLED.Y = m_StartArea.Y;
			}
			if (m_Orientation == Orientation.SE)
			{
				m_FirstLED.X = m_StartArea.X + (int)NumericUpDownWidth.Value - 1;
				m_FirstLED.Y = m_StartArea.Y + (int)NumericUpDownHeight.Value - 1;
			}
			if (m_Orientation == Orientation.SW)
			{
				m_FirstLED.X = m_StartArea.X;
				m_FirstLED.Y = m_StartArea.Y + (int)NumericUpDownHeight.Value - 1;
			}

			// With no selection (-1) no generator runs and the list keeps its previous contents.
			if (ListPattern.SelectedIndex == 0)
			{
				CalculateCoordLEDPatternLinVert();
			}
			if (ListPattern.SelectedIndex == 1)
			{
				CalculateCoordLEDPatternLinHoriz();
			}
			if (ListPattern.SelectedIndex == 2)
			{
				CalculateCoordLEDPatternZigVert();
			}
			if (ListPattern.SelectedIndex == 3)
			{
				CalculateCoordLEDPatternZigHoriz();
			}
		}

		private void CalculateCoordLEDPatternLinVert()
		{
			// The count is capped by the room left on the channel, MaxLength minus LEDs already on
			// it; at zero or less the loop never runs and the list stays empty.
			int	MaxNumberOfValidLEDs = m_channel.MaxLength - m_channel.LEDs.Count;
			int MaximumNumberLEDs = (int)NumericUpDownWidth.Value * (int)NumericUpDownHeight.Value;
			int NumberLedsNeeded = System.Math.Min(MaxNumberOfValidLEDs, MaximumNumberLEDs);

			m_PatternCoord.Clear();

			// Fills column by column: each column runs Height cells along m_dy, then X moves by
			// m_dx and Y returns to the first row. NW with width 2 and height 3 gives offsets
			// (0,0),(0,1),(0,2),(1,0),(1,1),(1,2).
			Point currentCoord = new Point(m_FirstLED.X, m_FirstLED.Y);
			int i		= 0;
			int y		= m_dy;
			int x		= m_dx;
			int tempi	= 0;
			while (i < NumberLedsNeeded)
			{
				m_PatternCoord.Add(currentCoord); 
				i++; tempi++;
				if (i == NumberLedsNeeded)
				{
					return;
				}
				if (tempi == (int)NumericUpDownHeight.Value)
				{
					tempi = 0;
					currentCoord.X += x;
					currentCoord.Y = m_FirstLED.Y;
				}
				else
				{
					currentCoord.Y += y;
				}

			}
	
		}

		private void CalculateCoordLEDPatternLinHoriz()
		{
			int	MaxNumberOfValidLEDs = m_channel.MaxLength - m_channel.LEDs.Count;
			int MaximumNumberLEDs = (int)NumericUpDownWidth.Value * (int)NumericUpDownHeight.Value;
			int NumberLedsNeeded = System.Math.Min(MaxNumberOfValidLEDs, MaximumNumberLEDs);

			m_PatternCoord.Clear();

			// Row-by-row fill: each row runs Width cells along m_dx, then Y moves by m_dy and X
			// returns to the first column.
			Point currentCoord = new Point(m_FirstLED.X, m_FirstLED.Y);
			int i		= 0;
			int y		= m_dy;
			int x		= m_dx;
			int tempi	= 0;
			while (i < NumberLedsNeeded)
			{
				m_PatternCoord.Add(currentCoord); 
				i++; tempi++;
				if (i == NumberLedsNeeded)
				{
					return;
				}
				if (tempi == (int)NumericUpDownWidth.Value)
				{
					tempi = 0;
					currentCoord.Y += y;
					currentCoord.X = m_FirstLED.X;
				}
				else
				{
					currentCoord.X += x;
				}
			}
		}

		private void CalculateCoordLEDPatternZigVert()
		{
			int	MaxNumberOfValidLEDs = m_channel.MaxLength - m_channel.LEDs.Count;
			int MaximumNumberLEDs = (int)NumericUpDownWidth.Value * (int)NumericUpDownHeight.Value;
			int NumberLedsNeeded = System.Math.Min(MaxNumberOfValidLEDs, MaximumNumberLEDs);

			m_PatternCoord.Clear();

			// Y is not reset at the end of a column; the Y step flips instead. NW with width 2 and
			// height 3 gives (0,0),(0,1),(0,2),(1,2),(1,1),(1,0).
			Point currentCoord = new Point(m_FirstLED.X, m_FirstLED.Y);
			int i		= 0;
			int y		= m_dy;
			int x		= m_dx;
			int tempi	= 0;
			while (i < NumberLedsNeeded)
			{
				m_PatternCoord.Add(currentCoord); 
				i++; tempi++;
				if (i == NumberLedsNeeded)
				{
					return;
				}
				if (tempi == (int)NumericUpDownHeight.Value)
				{
					tempi = 0;
					currentCoord.X += x;
					y = -y;
				}
				else
				{
					currentCoord.Y += y;
				}
			}
		}

		private void CalculateCoordLEDPatternZigHoriz()
		{
			int	MaxNumberOfValidLEDs = m_channel.MaxLength - m_channel.LEDs.Count;
			int MaximumNumberLEDs = (int)NumericUpDownWidth.Value * (int)NumericUpDownHeight.Value;
			int NumberLedsNeeded = System.Math.Min(MaxNumberOfValidLEDs, MaximumNumberLEDs);

			m_PatternCoord.Clear();

			// At each row end Y advances and the X step flips, so alternate rows run back toward
			// the starting side.
			Point currentCoord = new Point(m_FirstLED.X, m_FirstLED.Y);
			int i		= 0;
			int y		= m_dy;
			int x		= m_dx;
			int tempi	= 0;
			while (i < NumberLedsNeeded)
			{
				m_PatternCoord.Add(currentCoord); 
				i++; tempi++;
				if (i == NumberLedsNeeded)
				{
					return;
				}
				if (tempi == (int)NumericUpDownWidth.Value)
				{
					tempi = 0;
					currentCoord.Y += y;
					x = -x;
				}
				else
				{
					currentCoord.X += x;
				}
			}
		}

		private void RadioNW_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Orientation = Orientation.NW;
			// +1,+1 moves right and down from the top-left corner; each of the other radio
			// handlers sets the signs that point inward from its own corner.
			m_dx = 1; m_dy = 1;
			CalculateArea();
		}

		private void RadioNE_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Orientation = Orientation.NE;
			m_dx = -1; m_dy = 1;
			CalculateArea();
		}

		private void RadioSW_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Orientation = Orientation.SW;
			m_dx = 1; m_dy = -1;
			CalculateArea();
		}

		private void RadioSE_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Orientation = Orientation.SE;
			m_dx = -1; m_dy = -1;
			CalculateArea();
		}

		private void ButtonZoomReset_Click(object sender, System.EventArgs e)
		{
			m_ProjectViewManager.OnMouseDoubleClickFromChild();
		}

		private void ListPattern_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CalculateArea();
		}

		private void NumericUpDownHeight_GotFocus(object sender, System.EventArgs e)
		{
			// Selects the whole text on focus so a typed number replaces the old value.
			NumericUpDownHeight.Select(0, NumericUpDownHeight.Text.Length);
		}

		private void NumericUpDownWidth_GotFocus(object sender, System.EventArgs e)
		{
			NumericUpDownWidth.Select(0, NumericUpDownWidth.Text.Length);
		}

		private void NumericUpDownWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps start.X plus width within the project width; start X 8 in a 10-wide project
			// allows width 2 at most.
			if (m_StartArea.X + (int)NumericUpDownWidth.Value > m_Project.Width)
				NumericUpDownWidth.Value = m_Project.Width-m_StartArea.X;

			// When the width grows, each new column is checked across the current height, and the
			// width is cut back to end just before the first column that holds a controller. Old
			// width 2, new width 5, occupied cell in the fourth column (i = 1): the width becomes
			// 3.
			if (((int)NumericUpDownWidth.Value - m_NumericWidthValue) > 0)
			{
				int diference = (int)NumericUpDownWidth.Value-m_NumericWidthValue;
				for (int i=0; i<diference; i++)
				{
					for (int j=0; j<(int)m_NumericHeightValue; j++)
					{
						int posx = m_StartArea.X + m_NumericWidthValue + i;
						int posy = m_StartArea.Y + j;
						if (m_Project.MapLED[posx, posy].Controller != null)
						{
							m_NumericWidthValue += i;
							// Assigning Value raises ValueChanged again; that nested call sees no
							// growth, records the width and recalculates the preview, so this path
							// returns without doing so.
							NumericUpDownWidth.Value = m_NumericWidthValue;
							return;
						}
					}
				}
			}
			m_NumericWidthValue = (int)NumericUpDownWidth.Value;
			CalculateArea();
		}

		private void NumericUpDownHeight_ValueChanged(object sender, System.EventArgs e)
		{
			// Same clamp and scan as the width handler with the axes swapped: each new row is
			// checked across the current width.
			if (m_StartArea.Y + (int)NumericUpDownHeight.Value > m_Project.Height)
				NumericUpDownHeight.Value = m_Project.Height-m_StartArea.Y;

			if (((int)NumericUpDownHeight.Value - m_NumericHeightValue) > 0)
			{
				int diference = (int)NumericUpDownHeight.Value-m_NumericHeightValue;
				for (int i=0; i<diference; i++)
				{
					for (int j=0; j<(int)m_NumericWidthValue; j++)
					{
						int posx = m_StartArea.X + j;
						int posy = m_StartArea.Y + m_NumericHeightValue + i;
						if (m_Project.MapLED[posx, posy].Controller != null)
						{
							m_NumericHeightValue += i;
							NumericUpDownHeight.Value = m_NumericHeightValue;
							return;
						}
					}
				}
			}
			m_NumericHeightValue = (int)NumericUpDownHeight.Value;
			CalculateArea();
		}

		private void FormAddLEDPattern_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so F1 reaches this handler whichever control has focus.
			if (e.KeyCode == Keys.F1)
			{
				Help.ShowHelp(this, Globals.HelpFile, @"add_led.htm#group");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddLEDPattern));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.NumericUpDownHeight = new System.Windows.Forms.NumericUpDown();
			this.NumericUpDownWidth = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.RadioSE = new System.Windows.Forms.RadioButton();
			this.RadioSW = new System.Windows.Forms.RadioButton();
			this.RadioNE = new System.Windows.Forms.RadioButton();
			this.RadioNW = new System.Windows.Forms.RadioButton();
			this.ButtonZoomReset = new System.Windows.Forms.Button();
			this.ListPattern = new System.Windows.Forms.ListBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownWidth)).BeginInit();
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
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.NumericUpDownHeight);
			this.groupBox1.Controls.Add(this.NumericUpDownWidth);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.RadioSE);
			this.groupBox1.Controls.Add(this.RadioSW);
			this.groupBox1.Controls.Add(this.RadioNE);
			this.groupBox1.Controls.Add(this.RadioNW);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// NumericUpDownHeight
			// 
			resources.ApplyResources(this.NumericUpDownHeight, "NumericUpDownHeight");
			this.NumericUpDownHeight.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.NumericUpDownHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.NumericUpDownHeight.Name = "NumericUpDownHeight";
			this.NumericUpDownHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.NumericUpDownHeight.ValueChanged += new System.EventHandler(this.NumericUpDownHeight_ValueChanged);
			this.NumericUpDownHeight.GotFocus += new System.EventHandler(this.NumericUpDownHeight_GotFocus);
			// 
			// NumericUpDownWidth
			// 
			resources.ApplyResources(this.NumericUpDownWidth, "NumericUpDownWidth");
			this.NumericUpDownWidth.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.NumericUpDownWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.NumericUpDownWidth.Name = "NumericUpDownWidth";
			this.NumericUpDownWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.NumericUpDownWidth.ValueChanged += new System.EventHandler(this.NumericUpDownWidth_ValueChanged);
			this.NumericUpDownWidth.GotFocus += new System.EventHandler(this.NumericUpDownWidth_GotFocus);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// RadioSE
			// 
			resources.ApplyResources(this.RadioSE, "RadioSE");
			this.RadioSE.Name = "RadioSE";
			this.RadioSE.UseVisualStyleBackColor = true;
			this.RadioSE.CheckedChanged += new System.EventHandler(this.RadioSE_CheckedChanged);
			// 
			// RadioSW
			// 
			resources.ApplyResources(this.RadioSW, "RadioSW");
			this.RadioSW.Name = "RadioSW";
			this.RadioSW.UseVisualStyleBackColor = true;
			this.RadioSW.CheckedChanged += new System.EventHandler(this.RadioSW_CheckedChanged);
			// 
			// RadioNE
			// 
			resources.ApplyResources(this.RadioNE, "RadioNE");
			this.RadioNE.Name = "RadioNE";
			this.RadioNE.UseVisualStyleBackColor = true;
			this.RadioNE.CheckedChanged += new System.EventHandler(this.RadioNE_CheckedChanged);
			// 
			// RadioNW
			// 
			resources.ApplyResources(this.RadioNW, "RadioNW");
			this.RadioNW.Name = "RadioNW";
			this.RadioNW.UseVisualStyleBackColor = true;
			this.RadioNW.CheckedChanged += new System.EventHandler(this.RadioNW_CheckedChanged);
			// 
			// ButtonZoomReset
			// 
			resources.ApplyResources(this.ButtonZoomReset, "ButtonZoomReset");
			this.ButtonZoomReset.Name = "ButtonZoomReset";
			this.ButtonZoomReset.UseVisualStyleBackColor = true;
			this.ButtonZoomReset.Click += new System.EventHandler(this.ButtonZoomReset_Click);
			// 
			// ListPattern
			// 
			resources.ApplyResources(this.ListPattern, "ListPattern");
			this.ListPattern.FormattingEnabled = true;
			this.ListPattern.Name = "ListPattern";
			this.ListPattern.SelectedIndexChanged += new System.EventHandler(this.ListPattern_SelectedIndexChanged);
			// 
			// FormAddLEDPattern
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.ListPattern);
			this.Controls.Add(this.ButtonZoomReset);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddLEDPattern";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.FormAddLEDPattern_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAddLEDPattern_KeyDown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownWidth)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
