/*
 * Main editor window of a light-animation tool. It keeps one Project and one ProjectViewManager,
 * shows the project's animations and frames in the left tree and the found controllers in the
 * right tree, and turns menu and context-menu clicks into edits, compiles and uploads. Edit
 * handlers share one path: change the project, set IsToSave and IsToCompile, retitle the window,
 * refresh the frame bitmap, repaint the picture box and rebuild the animation tree. Compiling
 * renders every frame of every animation for each mapped controller and writes one padded .pack
 * file per controller beside the project file. Uploads either send those packs or build temporary
 * ones, using Globals.Smart for SMART projects and Comm otherwise, where each controller is
 * stopped, programmed and started in that order.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace EasyLightStudio
{
	/// <summary>
	/// State shared by all handlers lives in m_Project. i_Animation and i_Frame follow the tree
	/// selection and are -1 when nothing, or no frame, is chosen. SelectedControllerAddress follows
	/// the controller tree. IsToSave drives the title asterisk and the save prompts, and
	/// IsToCompile makes the program commands compile first. Editing handlers set both flags,
	/// saving clears only IsToSave, compiling clears only IsToCompile and opening a file clears
	/// both.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.PictureBox m_ProjectPictureBox;
		private System.Windows.Forms.MenuStrip MenuForm;
		private System.Windows.Forms.ToolStripMenuItem MenuFile;
		private System.Windows.Forms.ToolStripMenuItem MenuFileNew;
		private System.Windows.Forms.ToolStripMenuItem MenuFileOpen;
		private System.Windows.Forms.ToolStripMenuItem MenuFileSave;
		private System.Windows.Forms.ToolStripMenuItem MenuFileSaveAs;
		private System.Windows.Forms.ToolStripMenuItem MenuFileExit;

		private System.Windows.Forms.ToolStripMenuItem MenuProject;
		private System.Windows.Forms.ToolStripMenuItem MenuProjectResize;
		private System.Windows.Forms.ToolStripMenuItem MenuProjectView;
		private System.Windows.Forms.ToolStripMenuItem MenuProjectControllers;
		private System.Windows.Forms.ToolStripMenuItem MenuNetwork;
		private System.Windows.Forms.ToolStripMenuItem MenuNetworkScan;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimation;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationAdd;
		private System.Windows.Forms.TreeView AnimTreeView;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationAddBefore;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationAddAfter;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationRemove;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationMoveUp;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationMoveDown;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationPreview;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationGPIO;
		private System.Windows.Forms.TreeView ControllerTreeView;
		private System.Windows.Forms.ToolStripMenuItem MenuNetworkProgram;
		private System.Windows.Forms.ToolStripMenuItem MenuNetworkProgramAll;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationEditFrame;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationEditDuration;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationClone;
		private System.Windows.Forms.ToolStripMenuItem MenuProjectCompile;
		private System.Windows.Forms.ToolStripMenuItem MenuNetworkSendPacksAll;
		private System.Windows.Forms.ToolStripMenuItem MenuNetworkSendPack;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationRename;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationLevels;
		private System.Windows.Forms.ToolStripMenuItem MenuTools;
		private System.Windows.Forms.ToolStripMenuItem MenuToolsDesktopColor;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationMove;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationExport;
		private System.Windows.Forms.ToolStripMenuItem MenuToolsServicePassword;
		private System.Windows.Forms.ToolStripMenuItem MenuHelp;
		private System.Windows.Forms.ToolStripMenuItem MenuHelpGuida;
		private System.Windows.Forms.ToolStripMenuItem MenuHelpAbout;
		private System.Windows.Forms.ToolStripMenuItem MenuAnimationSetFrame;
		private System.Windows.Forms.ToolStripMenuItem MenuToolsLanguage;
		private System.Windows.Forms.ToolStripMenuItem MenuNetworkConfig;

		/// <summary>
		/// This form never replaces this instance. New and Open reload it in place through
		/// CreateNew and Open, so the view manager and the dialogs that were handed this reference
		/// keep seeing the current project.
		/// </summary>
		public Project m_Project = new Project();
		/// <summary>
		/// View state for the picture box; preview, controllers and desktop-colour dialogs receive
		/// it together with the project.
		/// </summary>
		public ProjectViewManager m_ProjectViewManager = new ProjectViewManager();
 
		public MainForm()
		{
			// 
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The context menus are built first because RefreshAnimContextMenu and
			// RefreshControllerContextMenu index their items by position and would fail on an
			// empty strip.
			AnimListSetMenu();
			ControllerListSetMenu();
			// Starts with a blank 30 by 10 project with the SMART flag off; the arguments are
			// width, height and SMART flag, as MenuFileNew_Click passes them.
			m_Project.CreateNew(30,10,false);
			// Clearing both flags right after CreateNew keeps the untouched start project from
			// asking to be saved or compiled, and from getting an asterisk in the title.
			m_Project.IsToSave = false;
			m_Project.IsToCompile = false;
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			AddNameOnBar();
			m_ProjectViewManager.Init(this, m_ProjectPictureBox, m_Project);
			this.Icon = Resource.logo;
			// A file named on the command line goes through the normal Open handler. Since
			// IsToSave was just cleared, that handler shows no save prompt before loading it.
			if(Globals.IsCommandLineFile)
			{
				MenuFileOpen_Click(null,null);
			}
		}

		/// <summary>
		/// Rebuilds the whole title from the project each time, so any change to FileName,
		/// IsToSave, IsSmart or the licence state needs a call afterwards. Example: FileName
		/// "show.ELSP" with unsaved changes and IsSmart set gives "EasyLight Studio DELTA -
		/// show.ELSP* &lt;SMART&gt;", followed by the demo or licence label.
		/// </summary>
		public void AddNameOnBar()
		{

			string LocalFileName;
			LocalFileName = m_Project.FileName;
			// A project that was never saved has an empty FileName and is shown as "noname".
			if(LocalFileName == "") 
				LocalFileName = "noname";
			if(m_Project.IsToSave)
			{
				if(m_Project.IsSmart)
					this.Text = string.Format("EasyLight Studio DELTA - {0}* <SMART>", LocalFileName);
				else
					this.Text = string.Format("EasyLight Studio DELTA - {0}*", LocalFileName);
			}
			else
			{
				if(m_Project.IsSmart)
					this.Text = string.Format("EasyLight Studio DELTA - {0} <SMART>", LocalFileName);
				else
					this.Text = string.Format("EasyLight Studio DELTA - {0}", LocalFileName);
			}
			// Demo mode appends the localized demo label; otherwise the licence label and the user
			// name read from the USB key are appended.
			if(Globals.IsDemo) 
			{
				this.Text += " - " + L.s("WORD_DEMO_LABEL");
			}
			else
			{
				this.Text += " - " + L.s("WORD_LICENSE_LABEL") + " " + Globals.USB_Key.GetUserName();
			}
		}
		
		/// <summary>
		/// Lays out three columns in the client area: the animation tree in a 250-pixel left strip,
		/// the picture box filling the middle, and the controller tree in a 250-pixel right strip.
		/// Each column starts 40 pixels down and leaves 20 at the bottom. Example, 1280 by 800
		/// client area: picture box at (250,40), 780 by 740; animation tree at (20,40), 210 by 740;
		/// controller tree at (1050,40), 210 by 740.
		/// </summary>
		private void ResizeControls()
		{

			// Skipped while minimized, because ClientSize then collapses and the computed widths
			// and heights would go negative.
			if(WindowState != FormWindowState.Minimized)
			{
				int PictureBoxWidth = 250;
				int ListsWidth = 250;
				int ControlTop = 40;
				int ControlBottomSpace = 20;
				m_ProjectPictureBox.Location = new System.Drawing.Point(PictureBoxWidth, ControlTop);
				m_ProjectPictureBox.Width = ClientSize.Width - PictureBoxWidth - ListsWidth ;
				m_ProjectPictureBox.Height = ClientSize.Height - ControlTop - ControlBottomSpace;

				int x = 20, y = ControlTop, w = PictureBoxWidth - 2*20, h = m_ProjectPictureBox.Height;
				AnimTreeView.Location = new System.Drawing.Point(x, y);
				AnimTreeView.Width = w;
				AnimTreeView.Height = h;

				// The right column starts after the left margin, the tree width, a gap, the
				// picture box width and another gap.
				x = 20 + w + 20 + m_ProjectPictureBox.Width + 20; 
				y = ControlTop;
				w = ListsWidth - 2*20;
				h = m_ProjectPictureBox.Height;
				ControllerTreeView.Location = new System.Drawing.Point(x, y);
				ControllerTreeView.Width = w;
				ControllerTreeView.Height = h;
			}
		}

		// Le Liste di destra contengono le label del menu context menu
		private void ControllerListSetMenu()
		{
			// The six items are addressed by position from here on: 0 calls MenuNetworkScan_Click,
			// 1 MenuNetworkProgram_Click, 2 MenuNetworkProgramAll_Click, 3
			// MenuNetworkSendPacksAll_Click, 4 MenuNetworkSendPack_Click and 5
			// MenuNetworkConfig_Click. RefreshControllerContextMenu uses the same numbers, so
			// adding or reordering an item means renumbering both methods.
			ControllerTreeView.ContextMenuStrip = new ContextMenuStrip();
			ControllerTreeView.ContextMenuStrip.Items.Add(L.s("CTX_CTR_SCAN"));
			ControllerTreeView.ContextMenuStrip.Items.Add(L.s("CTX_CTR_PRG"));
			ControllerTreeView.ContextMenuStrip.Items.Add(L.s("CTX_CTR_PRGA"));
			ControllerTreeView.ContextMenuStrip.Items.Add(L.s("CTX_CTR_PKTA"));
			ControllerTreeView.ContextMenuStrip.Items.Add(L.s("CTX_CTR_PKT"));
			ControllerTreeView.ContextMenuStrip.Items.Add(L.s("CTX_CTR_CFG"));
			// Each chained assignment gives the context item and its menu-bar twin the same state.
			// Only scanning starts enabled; the others wait for a scan or a selection.
			ControllerTreeView.ContextMenuStrip.Items[0].Click += new EventHandler(MenuNetworkScan_Click);
			ControllerTreeView.ContextMenuStrip.Items[0].Enabled = MenuNetworkScan.Enabled = true;
			ControllerTreeView.ContextMenuStrip.Items[1].Click += new EventHandler(MenuNetworkProgram_Click);
			ControllerTreeView.ContextMenuStrip.Items[1].Enabled = MenuNetworkProgram.Enabled = false;
			ControllerTreeView.ContextMenuStrip.Items[2].Click += new EventHandler(MenuNetworkProgramAll_Click);
			ControllerTreeView.ContextMenuStrip.Items[2].Enabled = MenuNetworkProgramAll.Enabled = false;
			ControllerTreeView.ContextMenuStrip.Items[3].Click += new EventHandler(MenuNetworkSendPacksAll_Click);
			ControllerTreeView.ContextMenuStrip.Items[3].Enabled = MenuNetworkSendPacksAll.Enabled = false;
			ControllerTreeView.ContextMenuStrip.Items[4].Click += new EventHandler(MenuNetworkSendPack_Click);
			ControllerTreeView.ContextMenuStrip.Items[4].Enabled = MenuNetworkSendPack.Enabled = false;
			ControllerTreeView.ContextMenuStrip.Items[5].Click += new EventHandler(MenuNetworkConfig_Click);
			ControllerTreeView.ContextMenuStrip.Items[5].Enabled = MenuNetworkConfig.Enabled = false;
		}
		/// <summary>
		/// Builds sixteen context items in the same order as the Animation menu, so position k
		/// here, in RefreshAnimContextMenu and in that menu names the same command. Item 15 runs
		/// AnimMenuSetFrame_Click.
		/// </summary>
		private void AnimListSetMenu()
		{
			AnimTreeView.ContextMenuStrip = new ContextMenuStrip();
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_ADD"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_ADDB"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_ADDA"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_REM"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_MOVU"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_MOVD"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_PRV"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_GPIO"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_EDT"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_EDTD"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_CLN"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_REN"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_LVL"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_MOV"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_EXP"));
			AnimTreeView.ContextMenuStrip.Items.Add(L.s("CTX_ANM_TRNC"));

			// Only Add starts enabled, since nothing is selected yet; RefreshAnimContextMenu
			// enables the rest once an animation or frame is chosen.
			AnimTreeView.ContextMenuStrip.Items[0].Click += new EventHandler(AnimMenuAdd_Click);
			AnimTreeView.ContextMenuStrip.Items[0].Enabled = MenuAnimationAdd.Enabled = true;
			AnimTreeView.ContextMenuStrip.Items[1].Click += new EventHandler(AnimMenuAddBefore_Click);
			AnimTreeView.ContextMenuStrip.Items[1].Enabled = MenuAnimationAddBefore.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[2].Click += new EventHandler(AnimMenuAddAfter_Click);
			AnimTreeView.ContextMenuStrip.Items[2].Enabled = MenuAnimationAddAfter.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[3].Click += new EventHandler(AnimMenuRemove_Click);
			AnimTreeView.ContextMenuStrip.Items[3].Enabled = MenuAnimationRemove.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[4].Click += new EventHandler(AnimMenuMoveUp_Click);
			AnimTreeView.ContextMenuStrip.Items[4].Enabled = MenuAnimationMoveUp.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[5].Click += new EventHandler(AnimMenuMoveDown_Click);
			AnimTreeView.ContextMenuStrip.Items[5].Enabled = MenuAnimationMoveDown.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[6].Click += new EventHandler(AnimMenuPreview_Click);
			AnimTreeView.ContextMenuStrip.Items[6].Enabled = MenuAnimationPreview.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[7].Click += new EventHandler(AnimMenuGPIO_Click);
			AnimTreeView.ContextMenuStrip.Items[7].Enabled = MenuAnimationGPIO.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[8].Click += new EventHandler(AnimMenuEditFrame_Click);
			AnimTreeView.ContextMenuStrip.Items[8].Enabled = MenuAnimationEditFrame.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[9].Click += new EventHandler(AnimMenuEditDuration_Click);
			AnimTreeView.ContextMenuStrip.Items[9].Enabled = MenuAnimationEditDuration.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[10].Click += new EventHandler(AnimMenuClone_Click);
			AnimTreeView.ContextMenuStrip.Items[10].Enabled = MenuAnimationClone.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[11].Click += new EventHandler(AnimMenuRename_Click);
			AnimTreeView.ContextMenuStrip.Items[11].Enabled = MenuAnimationRename.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[12].Click += new EventHandler(AnimMenuLevels_Click);
			AnimTreeView.ContextMenuStrip.Items[12].Enabled = MenuAnimationLevels.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[13].Click += new EventHandler(AnimMenuMove_Click);
			AnimTreeView.ContextMenuStrip.Items[13].Enabled = MenuAnimationMove.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[14].Click += new EventHandler(AnimMenuExport_Click);
			AnimTreeView.ContextMenuStrip.Items[14].Enabled = MenuAnimationExport.Enabled = false;
			AnimTreeView.ContextMenuStrip.Items[15].Click += new EventHandler(AnimMenuSetFrame_Click);
			AnimTreeView.ContextMenuStrip.Items[15].Enabled = MenuAnimationSetFrame.Enabled = false;

		}

		/// <summary>
		/// Stores the dialog's GPIO value on the selected animation. The non-SMART compile and
		/// program paths write it into every frame record of that animation as gpio_status.
		/// </summary>
		private void AnimMenuGPIO_Click(object sender, EventArgs e)
		{
			if(m_Project.i_Animation < 0) return;

			FormGPIO GPIODialog = new FormGPIO(m_Project);
			if(GPIODialog.ShowDialog() == DialogResult.OK)
			{
				Animation a;
				a = (Animation) m_Project.Animations[m_Project.i_Animation];
				a.GPIO = GPIODialog.GPIO;
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				m_ProjectPictureBox.Invalidate();
				RefreshAnimList();
			}
		}
		
		private void AnimMenuPreview_Click(object sender, EventArgs e)
		{
			// Modal preview of the selected animation. It sets no flags, so nothing is refreshed
			// afterwards.
			FormAnimationPreview fp = new FormAnimationPreview(m_Project,m_ProjectViewManager, m_Project.i_Animation);
			fp.ShowDialog();
		}
		
		/// <summary>
		/// Hands the selected index to FormEffects as the position for the new animation. On
		/// success that index is selected again, so the newly created animation becomes the current
		/// one.
		/// </summary>
		private void AnimMenuAddBefore_Click(object sender, EventArgs e)
		{
			// There must be a valid selection to insert relative to.
			if(m_Project.i_Animation < 0 || m_Project.i_Animation >= m_Project.Animations.Count) return;

			int currentAnimation = m_Project.i_Animation;
			FormEffects animationForm = new FormEffects(m_Project, currentAnimation);
			if(animationForm.Exec() == true)
			{
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				// Setting i_Animation before RefreshAnimList makes the rebuilt tree select the
				// node at this index.
				m_Project.i_Animation = currentAnimation;
				RefreshAnimContextMenu();
				m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
				m_ProjectPictureBox.Invalidate();
				RefreshAnimList();
			}
		}

		private void AnimMenuAddAfter_Click(object sender, EventArgs e)
		{
			if(m_Project.i_Animation < 0 || m_Project.i_Animation >= m_Project.Animations.Count) return;

			// One past the selection, so the new animation follows it. With the last of 4
			// animations selected (index 3) this is 4, the same index Add would use.
			int currentAnimation = m_Project.i_Animation+1;
			FormEffects animationForm = new FormEffects(m_Project, currentAnimation);
			if(animationForm.Exec() == true)
			{
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				m_Project.i_Animation = currentAnimation;
				RefreshAnimContextMenu();
				m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
				m_ProjectPictureBox.Invalidate();
				RefreshAnimList();
			}

		}								   

		private void AnimMenuAdd_Click(object sender, EventArgs e)
		{
			// Count is the index just past the end, so the new animation is placed after all
			// existing ones.
			int currentAnimation = m_Project.Animations.Count;
			FormEffectsBitmap animationFormBitmap = new FormEffectsBitmap(m_Project, currentAnimation);
			FormEffects animationForm = new FormEffects(m_Project, currentAnimation);
			if(animationForm.Exec() == true)
			{
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				m_Project.i_Animation = currentAnimation;
				RefreshAnimContextMenu();
				m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
				m_ProjectPictureBox.Invalidate();
				RefreshAnimList();
			}

		}

		/// <summary>
		/// Swaps the selected animation with the one above it by reversing the two-element range
		/// that starts one before it. With i_Animation 3, Reverse(2,2) exchanges entries 2 and 3,
		/// and the selection follows to 2. This needs i_Animation of at least 1;
		/// RefreshAnimContextMenu disables the command at index 0.
		/// </summary>
		private void AnimMenuMoveUp_Click(object sender, EventArgs e)
		{
			int currentAnimation = m_Project.i_Animation;
			if(currentAnimation < 0) return;
			// The confirmation text receives the zero-based index as its format argument.
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("ANM_MOVU_MSG"), m_Project.i_Animation), L.s("ANM_MOVU_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;

			m_Project.IsToSave = true;
			m_Project.IsToCompile= true;
			AddNameOnBar();
			m_Project.Animations.Reverse(currentAnimation-1, 2);
			m_Project.i_Animation--;
			RefreshAnimContextMenu();
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			m_ProjectPictureBox.Invalidate();
			RefreshAnimList();
		}

		/// <summary>
		/// Reverse(i,2) exchanges entries i and i+1, for example 3 and 4, and the selection follows
		/// to i+1. The command is disabled on the last animation, where there is no i+1.
		/// </summary>
		private void AnimMenuMoveDown_Click(object sender, EventArgs e)
		{
			int currentAnimation = m_Project.i_Animation;
			if(currentAnimation < 0) return;
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("ANM_MOVD_MSG"), m_Project.i_Animation), L.s("ANM_MOVD_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;

			m_Project.IsToSave = true;
			m_Project.IsToCompile= true;
			AddNameOnBar();
			m_Project.Animations.Reverse(currentAnimation, 2);
			m_Project.i_Animation++;
			RefreshAnimContextMenu();
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			m_ProjectPictureBox.Invalidate();
			RefreshAnimList();
		}

		private void AnimMenuRemove_Click(object sender, EventArgs e)
		{
			// The confirmation comes before the selection check, so with nothing selected the user
			// is asked and then nothing changes.
			if ( System.Windows.Forms.MessageBox.Show(L.s("ANM_REM_MSG"), L.s("ANM_REM_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;
			int i = m_Project.i_Animation;
			if(i < 0) return;
			m_Project.IsToSave = true;
			m_Project.IsToCompile= true;
			AddNameOnBar();
			m_Project.EraseAnimation(i);
			// The selection stays on the same index unless it fell off the end. Removing index 2
			// of 3 leaves 2 animations and selects index 1; removing the only animation leaves -1.
			int l=m_Project.Animations.Count;
			if(i>=l)m_Project.i_Animation=m_Project.Animations.Count-1;
			RefreshAnimContextMenu();
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			m_ProjectPictureBox.Invalidate();
			RefreshAnimList();
		}

		private void AnimMenuEditFrame_Click(object sender, EventArgs e)
		{
			// Only a frame node qualifies; animation nodes have no parent.
			if(AnimTreeView.SelectedNode == null) return;
			if(AnimTreeView.SelectedNode.Parent == null) return;
			// Loads the chosen frame into the project's bitmap so Edit receives FileFrameBitmap
			// holding that frame.
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,m_Project.i_Frame);
			FormEffectsPixels pixelsForm = new FormEffectsPixels(m_Project, m_Project.i_Animation);
			if(pixelsForm.Edit(m_Project.FileFrameBitmap, m_Project.i_Animation, m_Project.i_Frame) == true)
			{
				// RefreshAnimList below reselects the animation node, and AnimTreeView_AfterSelect
				// then resets i_Frame to -1. The frame index is therefore saved here, restored
				// afterwards, and its node selected again.
				int currentFrame = m_Project.i_Frame;
				m_Project.RefreshFrameBitmap(m_Project.i_Animation, m_Project.i_Frame);
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				RefreshAnimList();
				RefreshAnimContextMenu();
				m_ProjectPictureBox.Invalidate();
				m_Project.i_Frame = currentFrame;
				// Selecting the frame node fires AnimTreeView_AfterSelect, which sets i_Frame
				// again and shows the edited frame.
				AnimTreeView.SelectedNode = AnimTreeView.Nodes[m_Project.i_Animation].Nodes[m_Project.i_Frame];
			}
		}
		
		/// <summary>
		/// On OK the tree is rebuilt so the time column shows the new Duration_us, and the
		/// animation node is reselected by its saved index.
		/// </summary>
		private void AnimMenuEditDuration_Click(object sender, EventArgs e)
		{
			FormAnimationEditDuration epm = new FormAnimationEditDuration(m_Project.i_Animation, m_Project);
			if(epm.ShowDialog() == DialogResult.OK)
			{
				int currentAnimation = m_Project.i_Animation;
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				RefreshAnimList();
				RefreshAnimContextMenu();
				m_ProjectPictureBox.Invalidate();
				AnimTreeView.SelectedNode = AnimTreeView.Nodes[currentAnimation];
			}
		}

		/// <summary>
		/// Builds a new Animation with the original's durations, GPIO, name, sound index and frame
		/// count. It then copies the frames one at a time through a single scratch bitmap, inserts
		/// the copy right after the original and selects it.
		/// </summary>
		private void AnimMenuClone_Click(object sender, EventArgs e)
		{
			if(m_Project.i_Animation < 0 || m_Project.i_Animation >= m_Project.Animations.Count) return;
			// The confirmation shows the one-based position of the animation being cloned.
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("ANM_CLN_MSG"), m_Project.i_Animation+1), L.s("ANM_CLN_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;

			// Make the clone of animation
			Animation an, anclone;
			DirectBitmap db;
			// A clone of the current frame bitmap serves as a buffer of the project's size that
			// carries each frame from LoadBitmap to SaveBitmap.
			db = m_Project.FrameBitmap.Clone();
			an = (Animation)m_Project.Animations[m_Project.i_Animation];
			int currentAnimation = m_Project.i_Animation+1;
			anclone = new Animation(m_Project);
			anclone.Duration_us = an.Duration_us;
			anclone.Frame_Duration_us = an.Frame_Duration_us;
			anclone.GPIO = an.GPIO;
			anclone.Name = String.Copy(an.Name);
			anclone.SoundIndex = an.SoundIndex;
			anclone.N_Frames = an.N_Frames;
			int frames = an.N_Frames;
			FormProgress pr = new FormProgress();
			pr.Show();
			int progress=0;
			int progressold=0;
			pr.SetRange(0,100);
			pr.SetTitle(L.s("ANM_CLN_MSG_PRGRS"));
			for(int i=0;i<frames;i++)
			{
				an.LoadBitmap(i,db);
				anclone.SaveBitmap(i,db);
				// Integer percentage. The label and DoEvents run only when it grows, so with 400
				// frames they run at i = 4, 8, 12 and so on, not on every frame; DoEvents lets the
				// progress window repaint during the loop.
				progress = i * 100/frames;
				if(progress > progressold)
				{
					pr.SetValueLabel(progress,String.Format(L.s("ANM_CLN_MSG_PRGRS_LBL"),i+1,frames, progress));
					Application.DoEvents();
					progressold = progress;
				}
			}
			pr.Close();
			// The copy goes in at the original index plus one, and only after all of its frames
			// are stored.
			m_Project.Animations.Insert(currentAnimation, anclone);
			m_Project.IsToSave   = true;
			m_Project.IsToCompile= true;
			AddNameOnBar();
			m_Project.i_Animation = currentAnimation;
			RefreshAnimContextMenu();
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			m_ProjectPictureBox.Invalidate();
			RefreshAnimList();
		}

		/// <summary>
		/// On OK the dialog's AnimationName replaces the selected animation's name, which is the
		/// first column of its tree label.
		/// </summary>
		private void AnimMenuRename_Click(object sender, EventArgs e)
		{
			if(m_Project.i_Animation < 0 || m_Project.i_Animation >= m_Project.Animations.Count) return;
			Animation a;
			a = (Animation)m_Project.Animations[m_Project.i_Animation];

			FormAnimationRename RenameDlg= new FormAnimationRename(a.Name, m_Project.i_Animation);
			if (RenameDlg.ShowDialog() != DialogResult.OK ) return;
			a.Name = RenameDlg.AnimationName;

			m_Project.IsToSave = true;
			m_Project.IsToCompile = true;
			AddNameOnBar();
			RefreshAnimContextMenu();
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			m_ProjectPictureBox.Invalidate();
			RefreshAnimList();
		}

		private void AnimMenuLevels_Click(object sender, EventArgs e)
		{
			if(m_Project.i_Animation < 0) return;

			int currentAnimation = m_Project.i_Animation;
			// The current frame is passed as well, which is -1 when an animation node is selected.
			// On OK frame 0 is shown and the tree is rebuilt.
			FormAnimationLevels levelsForm = new FormAnimationLevels(m_Project, m_Project.i_Animation, m_Project.i_Frame);
			if(levelsForm.ShowDialog() == DialogResult.OK)
			{
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				m_Project.i_Animation = currentAnimation;
				RefreshAnimContextMenu();
				m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
				m_ProjectPictureBox.Invalidate();
				RefreshAnimList();
			}
		}

		/// <summary>
		/// Removes the selected animation and reinserts it at DestAnimationIndex, so that index
		/// counts positions in the list after the removal. i_Animation keeps its old value.
		/// </summary>
		private void AnimMenuMove_Click(object sender, EventArgs e)
		{
			int currentAnimation = m_Project.i_Animation;
			if(currentAnimation < 0) return;

			FormAnimationMove moveForm = new FormAnimationMove(m_Project, m_Project.i_Animation);
			// Any result other than Cancel counts as confirmation.
			if(moveForm.ShowDialog() == DialogResult.Cancel) return;
			m_Project.IsToSave = true;
			m_Project.IsToCompile= true;
			AddNameOnBar();
			Animation an;
			an = (Animation) m_Project.Animations[currentAnimation];
			m_Project.Animations.RemoveAt(currentAnimation);
			m_Project.Animations.Insert(moveForm.DestAnimationIndex, an);
			RefreshAnimContextMenu();
			m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
			m_ProjectPictureBox.Invalidate();
			RefreshAnimList();
		}

		private void AnimMenuSetFrame_Click(object sender, EventArgs e)
		{
			if(m_Project.i_Animation < 0) return;

			int currentAnimation = m_Project.i_Animation;
			// On OK the same animation stays selected, its first frame is shown and the tree is
			// rebuilt.
			FormAnimationSetFrame setFrameForm = new FormAnimationSetFrame(m_Project, m_Project.i_Animation);
			if(setFrameForm.ShowDialog() == DialogResult.OK)
			{
				m_Project.IsToSave = true;
				m_Project.IsToCompile= true;
				AddNameOnBar();
				m_Project.i_Animation = currentAnimation;
				RefreshAnimContextMenu();
				m_Project.RefreshFrameBitmap(m_Project.i_Animation,0);
				m_ProjectPictureBox.Invalidate();
				RefreshAnimList();
			}
		}
		

		/// <summary>
		/// Empties the controller tree after New or Open, then recomputes the network commands from
		/// SelectedControllerAddress and NetworkControllers in the project.
		/// </summary>
		private void ResetControllerList()
		{
			ControllerTreeView.Nodes.Clear();
			RefreshControllerContextMenu();
		}

		/// <summary>
		/// Rebuilds the whole tree from m_Project.Animations. Each top node's Tag is its animation
		/// index and each child's Tag is its frame index, which AnimTreeView_AfterSelect relies on.
		/// The node whose index equals i_Animation is selected while building; this fires
		/// AfterSelect and so resets i_Frame to -1.
		/// </summary>
		private void RefreshAnimList()
		{
			int count = m_Project.Animations.Count;
			// As it removes the selected node, Mono's tree selects another node of the old list,
			// whose animation may be gone: the list is cleared without AfterSelect.
			AnimTreeView.AfterSelect -= AnimTreeView_AfterSelect;
			AnimTreeView.Nodes.Clear();
			AnimTreeView.AfterSelect += AnimTreeView_AfterSelect;
			for(int i=0;i<count;i++)
			{
				Animation an= (Animation)m_Project.Animations[i];
				// Duration_us is divided by 1000 to whole milliseconds, then split into minutes,
				// seconds and milliseconds. Example: 83,456,000 gives 83456, then 456 ms, 83 s, 1
				// minute and 23 s, shown as "1:23.456". Minutes are not folded into hours.
				int len_10ms = (int)( an.Duration_us / 1000);
				int len_ms = len_10ms % 1000;
				int len_s  = len_10ms / 1000;
				int len_m  = len_s / 60;
				int len_sr  = len_s % 60;

				// The name is left-aligned in a 12-character field; longer names push the time to
				// the right.
				string a = String.Format("{0,-12} {1}:{2:00}.{3:000}", an.Name,len_m, len_sr, len_ms);
				TreeNode tn = new TreeNode(a);
				tn.Tag = i;
				AnimTreeView.Nodes.Add(tn);
				int frames = an.N_Frames;
				for(int j=0;j<frames;j++)
				{
					// Frame labels are zero-based, matching the index stored in Tag.
					TreeNode sn = new TreeNode("Frame " + j.ToString());
					sn.Tag = j;
					tn.Nodes.Add(sn);
				}
				if(m_Project.i_Animation == i) AnimTreeView.SelectedNode = tn;
			}
			RefreshAnimContextMenu();
		}


		private void OnSizeChanged(object sender, System.EventArgs e)
		{
			// Every size change of the window recomputes the initial zoom of the view manager.
			m_ProjectViewManager.SetInitialZoom();
		}

		private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) 
		{
			// Uses the same three-way prompt as New and Open: Cancel keeps the window open, No
			// closes and drops the changes, Yes saves first.
			if(m_Project.IsToSave)
			{
				DialogResult r = MessageBox.Show(L.s("FILE_SAV_MSG"),L.s("FILE_SAV_MSG_TITLE"),MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button3);
				if (r == DialogResult.Cancel) e.Cancel = true;
				if (r == DialogResult.Yes) MenuFileSave_Click(sender, e);
				// A Save As that was cancelled leaves the project unsaved: the window stays open.
				if (r == DialogResult.Yes && m_Project.IsToSave) e.Cancel = true;
			}
		}

		/// <summary>
		/// With changes pending, Cancel or a cancelled Save As abandons the command. Otherwise the
		/// dialog's width, height and SMART flag rebuild the project in place. The result is marked
		/// unsaved and uncompiled, and both trees are reset.
		/// </summary>
		private void MenuFileNew_Click(object sender, System.EventArgs e)
		{
			DialogResult r;
			if(m_Project.IsToSave)
			{
				r = MessageBox.Show(L.s("FILE_SAV_MSG"),L.s("FILE_SAV_MSG_TITLE"),MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button3);
				if (r == DialogResult.Cancel) return;
				if (r == DialogResult.Yes) MenuFileSave_Click(sender, e);
				if (r == DialogResult.Yes && m_Project.IsToSave) return;
			}
			FormNewProject NewForm = new FormNewProject();
			if (NewForm.ShowDialog() == DialogResult.Cancel ) return;
			m_ProjectViewManager.SwitchToLayout();
			m_ProjectPictureBox.Invalidate();
			m_Project.CreateNew(NewForm.ProjectWidth, NewForm.ProjectHeight, NewForm.IsSmart);
			m_ProjectViewManager.Reset();
			m_Project.IsToSave = true;
			m_Project.IsToCompile = true;
			RefreshAnimList();
			ResetControllerList();
			AddNameOnBar();
		}
		private void MenuFileOpen_Click(object sender, System.EventArgs e)
		{
			DialogResult r;
			if(m_Project.IsToSave)
			{
				r = MessageBox.Show(L.s("FILE_SAV_MSG"),L.s("FILE_SAV_MSG_TITLE"),MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button3);
				if (r == DialogResult.Cancel) return;
				if (r == DialogResult.Yes) MenuFileSave_Click(sender, e);
				if (r == DialogResult.Yes && m_Project.IsToSave) return;
			}
			OpenFileDialog OpenDialog = new OpenFileDialog();
			OpenDialog.InitialDirectory = Globals.Preferences.LastPath;
			OpenDialog.Filter = "ELS Delta project files (*.ELSP)|*.ELSP";
			String OpenFileName;
			// A command-line file replaces the dialog only once. The flag is cleared so that later
			// Open clicks show the dialog again.
			if(Globals.IsCommandLineFile)
			{
				OpenFileName = Globals.CommandLineFile;
				Globals.IsCommandLineFile = false;
			}
			else
			{
				if (OpenDialog.ShowDialog() == DialogResult.Cancel) return;
				OpenFileName = OpenDialog.FileName;
			}

			// The extension test is an exact, case-sensitive match: "show.elsp" is refused with an
			// error, while "show.ELSP" opens.
			if ( ! Path.GetExtension(OpenFileName).Equals(".ELSP"))
			{
				MessageBox.Show(L.s("INVLD_PRJ"),L.s("WORD_Error"));
				return;
			}
			// The folder of the accepted file becomes the start folder for later Open and Save As
			// dialogs, and the preferences are written at once.
			Globals.Preferences.LastPath = Path.GetDirectoryName(OpenFileName);
			Globals.Preferences.Save();
			m_Project.Open(OpenFileName);
			m_ProjectViewManager.Reset();
			// A freshly opened project matches its file, so both flags are cleared and the program
			// commands will not recompile before sending.
			m_Project.IsToSave   = false;
			m_Project.IsToCompile= false;
			RefreshAnimList();
			ResetControllerList();
			AddNameOnBar();
		}

		private void MenuFileSave_Click(object sender, System.EventArgs e)
		{
			// A project without a file name goes to Save As, which clears the flag and retitles
			// the window itself; hence the early return.
			if(m_Project.FileName == "")
			{
				MenuFileSaveAs_Click(sender, e);
				return;
			}
			else
			{
				m_Project.Save();
				Globals.Preferences.LastPath = Path.GetDirectoryName( m_Project.FileName);
				Globals.Preferences.Save();
			}
			m_Project.IsToSave = false;
			AddNameOnBar();
		}

		/// <summary>
		/// Cancelling leaves FileName and IsToSave unchanged, which is how OnClosing, New and Open
		/// notice a cancelled save. The chosen name is stored before Save writes the project.
		/// </summary>
		private void MenuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "ELS Delta project files (*.ELSP)|*.ELSP";
			sfd.InitialDirectory = Globals.Preferences.LastPath;
			if(sfd.ShowDialog() == DialogResult.Cancel) return;
			m_Project.FileName = sfd.FileName;
			Globals.Preferences.LastPath = Path.GetDirectoryName( m_Project.FileName);
			Globals.Preferences.Save();
			m_Project.Save();
			m_Project.IsToSave = false;
			AddNameOnBar();
		}

		private void MenuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void MenuProjectResize_Click(object sender, System.EventArgs e)
		{
			FormResize fnp = new FormResize(m_Project);
			// On OK the tree is rebuilt, both flags are set and the view manager is reset for the
			// new dimensions.
			if (fnp.ShowDialog() == DialogResult.Cancel ) return;
			RefreshAnimList();
			m_Project.IsToSave = true;
			m_Project.IsToCompile= true;
			AddNameOnBar();
			m_ProjectViewManager.Reset();
		}

		private void MenuProjectView_Click(object sender, System.EventArgs e)
		{
			// Toggles the view manager's view, then refreshes the animation commands and repaints.
			m_ProjectViewManager.SwitchView();
			RefreshAnimContextMenu();
			m_ProjectPictureBox.Invalidate();
		}

		private void MenuProjectControllers_Click(object sender, System.EventArgs e)
		{
			// The controllers dialog works on the project and view manager; the picture box is
			// repainted whatever the result, and no flags are set here.
			FormControllers ControllersEditDialog = new FormControllers(m_Project, m_ProjectViewManager);
			ControllersEditDialog.ShowDialog();
			m_ProjectViewManager.PictureBox.Invalidate();
		}
				
		/// <summary>
		/// Pack files are named after the project file, so an unsaved project with an empty
		/// FileName cannot be compiled. IsSmart picks the pack format.
		/// </summary>
		private void MenuProjectCompile_Click(object sender, System.EventArgs e)
		{
			if (m_Project.FileName == "")
			{
				MessageBox.Show(L.s("NO_SAVED"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(m_Project.IsSmart)
				MenuProjectCompileSMART_Click(sender, e);
			else 
				MenuProjectCompileNOSMART_Click(sender, e);
		}
		
		/// <summary>
		/// Renders each frame once and appends one record per mapped controller to that
		/// controller's pack. The pack name comes from Path.ChangeExtension: project "show.ELSP"
		/// and controller "A1" give "show.A1.pack". FileMode.Create truncates packs left by an
		/// earlier compile. A record holds lastframe, duration, sound, soundstart, soundstop,
		/// padding and the controller's data, in that order.
		/// </summary>
		private void MenuProjectCompileSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FrameDataSMART fdata = new FrameDataSMART();
			DirectBitmap frameBitmap = new DirectBitmap(m_Project.Width, m_Project.Height, false);    
			FormProgress fprg = new FormProgress();
			fprg.Show();  

			// Crea i file e gli stream di output
			ArrayList fsstreamers = new ArrayList();
			ArrayList bwriters = new ArrayList();
			// Streams and writers are stored in ControllersMap order, so index n in bwriters
			// matches ControllersMap.Values.ElementAt(n).
			int controllers = m_Project.ControllersMap.Count;
			int n;
			string fileName;
			FileStream fs;
			for(n=0; n<controllers; n++)
			{
				fileName = Path.ChangeExtension(m_Project.FileName, string.Format("{0}.pack", m_Project.ControllersMap.Values.ElementAt(n).Name));
				fs = File.Open(fileName, FileMode.Create, FileAccess.Write);
				fsstreamers.Add(fs);
				bwriters.Add(new BinaryWriter(fs));
			}

			fprg.SetRange(0, 100);
			fprg.SetTitle(L.s("COMPILING"));
			int progress = 0, progressold = 0;
			int totalwritten = 0;
			int framecount = 0;
			// Frame count over all animations, used below to mark the final record.
			int totalframes = m_Project.GetTotalFrames();
			int nAnim = m_Project.Animations.Count;
			for(int a = 0; a < nAnim; a++)
			{
				Animation animation = (Animation)m_Project.Animations[a];
				int frames = animation.N_Frames;
				int duration = animation.Frame_Duration_us;
				progress = 0;
				progressold = 0;
				for(int k=0; k<frames; k++)
				{
					animation.LoadBitmap(k, frameBitmap);

					// Without a valid USB key, frame durations are summed in microseconds. Frames
					// that push the sum past 10,000,000 (10 s) are blacked out. Past 15,000,000
					// the sum drops by 15,000,000, so the output alternates roughly 10 s of
					// picture with 5 s of black.
					if(!Globals.USB_Key.Check())
					{
						totalwritten += duration; 
						if(totalwritten > 10000000) 
						{
							frameBitmap.SetBlack();
							if(totalwritten > 15000000) totalwritten -= 15000000;
						}
					}

					// Progress restarts at 0 for each animation, and the label names the animation
					// number out of nAnim.
					progress = k * 100/frames;
					if(progress > progressold)
					{
						fprg.SetValueLabel(progress, String.Format(L.s("COMPILING_PRGRS"), a+1, nAnim, progress));
						Application.DoEvents();
						progressold = progress;
					}

					for(n=0; n<controllers; n++)
					{
						int address = m_Project.ControllersMap.Values.ElementAt(n).Address;
						BinaryWriter bw = (BinaryWriter)bwriters[n];
						// SetFrameData refills the one fdata object from the frame for the
						// controller at this address, so it is reused for every controller and
						// frame.
						m_Project.SetFrameData(fdata, frameBitmap, address);
						// Only the last frame of the last animation gets lastframe 1; all other
						// records get 0.
						if(framecount == totalframes - 1)
							fdata.lastframe = 1;
						else
							fdata.lastframe = 0;
						fdata.duration = duration;
						// Sound is off in SMART packs: sound 0 and both markers -1.
						fdata.sound = 0;
						fdata.soundstart = -1;
						fdata.soundstop = -1;
						bw.Write(fdata.lastframe);
						bw.Write(fdata.duration);
						bw.Write(fdata.sound);
						bw.Write(fdata.soundstart);
						bw.Write(fdata.soundstop);
						bw.Write(fdata.Padding);
						bw.Write(fdata.Data);
					}
					framecount++;
				}
			}

			// Porta la lunghezza di ogni file a un multiplo di 32 blocchi da 512 byte
			long block_r, block;
			for(n=0; n<controllers; n++)
			{
				fs = (FileStream)fsstreamers[n];
				// Pads each pack to whole 16,384-byte units (32 blocks of 512). A 20,000-byte pack
				// has remainder 3,616 and quotient 1, so it is extended to 32,768 bytes; an exact
				// multiple is left as it is.
				block = fs.Position % 16384;
				block_r = fs.Position / 16384;
				if(block != 0) fs.SetLength((block_r + 1) * 32 * 512);
				fs.Flush();
				fs.Close();
			}
			fprg.Close();
			// Only a finished compile clears IsToCompile; IsToSave is left as it was.
			m_Project.IsToCompile = false;
		}

		/// <summary>
		/// Same loop as the SMART compile, but with FrameData records. A record holds the total
		/// frame count, the running frame index, the frame duration, three audio fields, GPIO,
		/// Mode, three lengths, data and padding, in that order. MenuNetworkSendPackNOSMART_Click
		/// reads values back from byte 32 of a pack, so this field order fixes what sits there.
		/// </summary>
		private void MenuProjectCompileNOSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FrameData fdata = new FrameData();
			DirectBitmap frameBitmap = new DirectBitmap(m_Project.Width, m_Project.Height, false);    
			FormProgress fprg = new FormProgress();
			fprg.Show();  

			// Crea i file e gli stream di output
			ArrayList fsstreamers = new ArrayList();
			ArrayList bwriters = new ArrayList();
			int n, controllers = m_Project.ControllersMap.Count;
			string fileName;
			FileStream fs;
			for(n=0; n<controllers; n++)
			{
				fileName = Path.ChangeExtension(m_Project.FileName, string.Format("{0}.pack", m_Project.ControllersMap.Values.ElementAt(n).Name));
				fs = File.Open(fileName, FileMode.Create, FileAccess.Write);
				fsstreamers.Add(fs);
				bwriters.Add(new BinaryWriter(fs));
			}

			Controller c;
			// CalcDataSize runs for every mapped controller before any SetFrameData call for it.
			for(n = 0; n < controllers; n++) 
			{
				c = m_Project.ControllersMap.Values.ElementAt(n);
				c.CalcDataSize();
			}

			fprg.SetRange(0, 100);
			fprg.SetTitle(L.s("COMPILING"));
			int progress = 0, progressold = 0;
			int totalwritten = 0;
			int framecount = 0;
			int totalframes = m_Project.GetTotalFrames();
			int nAnim = m_Project.Animations.Count;
			for(int a = 0; a < nAnim; a++)
			{
				Animation animation = (Animation)m_Project.Animations[a];
				int frames = animation.N_Frames;
				int duration = animation.Frame_Duration_us;
				progress = 0;
				progressold = 0;
				for(int k=0; k<frames; k++)
				{
					animation.LoadBitmap(k, frameBitmap);

					if(!Globals.USB_Key.Check())
					{
						totalwritten += duration; 
						if(totalwritten > 10000000) 
						{
							frameBitmap.SetBlack();
							if(totalwritten > 15000000) totalwritten -= 15000000;
						}
					}

					progress = k * 100/frames;
					if(progress > progressold)
					{
						fprg.SetValueLabel(progress, string.Format(L.s("COMPILING_PRGRS"), a+1, nAnim, progress));
						Application.DoEvents();
						progressold = progress;
					}

					for(n=0; n<controllers; n++)
					{
						int address = m_Project.ControllersMap.Values.ElementAt(n).Address;
						BinaryWriter bw = (BinaryWriter)bwriters[n];
						m_Project.SetFrameData(fdata, frameBitmap, address);
						fdata.gpio_status = animation.GPIO;
						fdata.duration_us = duration;
						// Every record carries the show's total frame count and its own zero-based
						// position in the whole show, for example 0 to 599 for 600 frames.
						fdata.n_frames = totalframes;
						fdata.i_frame = framecount;
						bw.Write(fdata.n_frames);               
						bw.Write(fdata.i_frame);                
						bw.Write(fdata.duration_us);            
						bw.Write(fdata.audio_start_frame);      
						bw.Write(fdata.audio_total_frame);      
						bw.Write(fdata.audio_byte_length);      
						bw.Write(fdata.gpio_status);            
						bw.Write(fdata.Mode);                   
						bw.Write(fdata.Len1);                   
						bw.Write(fdata.Len2);                   
						bw.Write(fdata.Len3);                   
						bw.Write(fdata.Data);                   
						bw.Write(fdata.Padding);
					}
					framecount++;
				}
			}

			// Porta la lunghezza di ogni file a un multiplo di 23 blocchi da 512 byte
			long block_r, block;
			for(n=0; n<controllers; n++)
			{
				fs = (FileStream)fsstreamers[n];
				// Here the padding unit is 11,776 bytes (23 blocks of 512): a 20,000-byte pack
				// becomes 23,552 bytes.
				block = fs.Position % 11776;
				block_r = fs.Position / 11776;
				if(block != 0) fs.SetLength((block_r + 1) * 23 * 512);
				fs.Flush();
				fs.Close();
			}
			fprg.Close();
			m_Project.IsToCompile = false;
		}

		/// <summary>
		/// Checks for animations, confirmation and a saved file name, compiles when needed, then
		/// hands over to the send-all path for the project's type. That path asks its own
		/// confirmation questions.
		/// </summary>
		private void MenuNetworkProgramAll_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(string.Format(L.s(""), m_Project.i_Animation), L.s(""),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;
			if (m_Project.FileName == "")
			{
				MessageBox.Show(L.s("NO_SAVED"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// A completed compile clears IsToCompile, so the send path then skips its question
			// about sending packs that are out of date.
			if(m_Project.IsToCompile) MenuProjectCompile_Click(sender, e);
			if(m_Project.IsSmart)
				MenuNetworkSendPacksAllSMART_Click(sender, e);
			else 
				MenuNetworkSendPacksAllNOSMART_Click(sender, e);
		}
		
		/// <summary>
		/// Builds the packs in temporary files and uploads them at once to each mapped controller
		/// found by the last scan. Controllers missing from NetworkControllers are listed in a
		/// message and skipped; the method stops only when none is reachable.
		/// </summary>
		private void MenuNetworkProgramAllNOSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(string.Format(L.s(""), m_Project.i_Animation), L.s(""),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;

			ArrayList missings = new ArrayList();
			Dictionary<int, NetController> networks = new Dictionary<int, NetController>();

			int count = m_Project.ControllersMap.Count;
			int address, i;
			for(i=0; i<count; i++)
			{
				address = m_Project.ControllersMap.Keys.ElementAt(i);
				if(!m_Project.NetworkControllers.ContainsKey(address))
				{
					// The address is shown four digits wide: 7 becomes "SIGI-0007".
					missings.Add(string.Format("SIGI-{0:0000}", address));
					continue;
				}
				networks.Add(address, m_Project.NetworkControllers[address]);
			}
			if(missings.Count > 0)
			{
				string m;
				m = string.Format(L.s(""));
				for(i=0; i<missings.Count; i++)
				{
					m = m + missings[i] + "\n\r";
				}
				MessageBox.Show(m, L.s("WORD_Error"));
			}
			if(networks.Count == 0)
			{
				MessageBox.Show(L.s("NO_CTR"), L.s("WORD_Error"));
				return;
			}

			FrameData fdata = new FrameData();
			DirectBitmap frameBitmap = new DirectBitmap(m_Project.Width, m_Project.Height,false);    
			int nfiles = networks.Count;
			FormProgress fprg = new FormProgress();
			fprg.Show();  
			ArrayList files = new ArrayList();
			ArrayList binwriters = new ArrayList();
			for(i=0; i<nfiles; i++)
			{
				// GetTempFileName creates an empty file. It is reopened for reading and writing
				// because Comm later reads the same stream that was written here.
				FileStream fs = File.Open(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite);
				files.Add(fs);
				binwriters.Add(new BinaryWriter(fs));

			}
			Controller c;
			for(i=0; i<nfiles; i++)
			{
				c = m_Project.ControllersMap.Values.ElementAt(i);
				c.CalcDataSize();
			}
			int[] blocks = new int[nfiles];

			int imax = m_Project.GetTotalFrames();
			int framecount = 0;
			int nAnim = m_Project.Animations.Count;
			int progress = 0, progressold = 0;
			fprg.SetRange(0, 100);
			fprg.SetTitle(L.s("COMPILING"));

			for(int a = 0; a < nAnim; a++)
			{
				Animation animation = (Animation)m_Project.Animations[a];
				int frames = animation.N_Frames;
				int duration = animation.Frame_Duration_us;
				progress = 0; 
				progressold = 0;
				for(i=0; i<frames; i++)
				{
					animation.LoadBitmap(i, frameBitmap);
					progress = i * 100/frames;
					if(progress > progressold)
					{
						fprg.SetValueLabel(progress, String.Format(L.s(""), a+1, nAnim, progress));
						Application.DoEvents();
						progressold = progress;
					}
					for(int j=0; j<nfiles; j++)
					{
						int add = networks.Keys.ElementAt(j);
						m_Project.SetFrameData(fdata, frameBitmap, add);
						fdata.gpio_status = animation.GPIO;
						fdata.duration_us = duration;
						fdata.n_frames = imax;
						fdata.i_frame = framecount;
						BinaryWriter bw = (BinaryWriter)binwriters[j];

						bw.Write(fdata.n_frames);               
						bw.Write(fdata.i_frame);                
						bw.Write(fdata.duration_us);            
						bw.Write(fdata.audio_start_frame);      
						bw.Write(fdata.audio_total_frame);      
						bw.Write(fdata.audio_byte_length);      
						bw.Write(fdata.gpio_status);            
						bw.Write(fdata.Mode);                   
						bw.Write(fdata.Len1);                   
						bw.Write(fdata.Len2);                   
						bw.Write(fdata.Len3);                   
						bw.Write(fdata.Data);                   
						bw.Write(fdata.Padding);
						// blocks[j] ends up holding the record length of the last frame written
						// for that controller, 44 plus the three data lengths. It is passed to
						// SendProgram with the frame count.
						blocks[j] = 44 + fdata.Len1 + fdata.Len2 + fdata.Len3;
					}
					framecount++;
				}
			}
			// Adatta la lunghezza del file alla lunghezza di un pacchetto
			for(i=0; i<nfiles; i++)
			{
				FileStream fs = (FileStream)files[i];
				long block_r = fs.Position;
				long block = block_r%11776;
				if( block != 0)
				{
					fs.SetLength(((block_r/11776) + 1) * 23 * 512);
				}
				fs.Flush();
			}

			fprg.Close();
			int v=0;
			Comm comm = new Comm();
			// Every controller is stopped before any is programmed, and all are programmed before
			// any is started. The first failing command shows a message and returns.
			for(int j=0; j<nfiles; j++)
			{
				NetController network = networks.Values.ElementAt(j);
				v = comm.SendStop(network.IP, network.Name);
				if(v != 0)
				{
					MessageBox.Show("ERROR STOP COMMAND");
					return;
				}
			}
			for(i=0; i<nfiles; i++)
			{
				NetController network = networks.Values.ElementAt(i);
				v = comm.SendProgram(network.IP, (FileStream) files[i], imax, blocks[i], 0, network.Name, new FormProgress());
				if(v != 0){MessageBox.Show("ERROR PROG COMMAND");	return;}

			}
			for(i=0; i<nfiles; i++)
			{
				NetController network = networks.Values.ElementAt(i);
				v = comm.SendStart(network.IP, network.Name);
				if(v != 0){MessageBox.Show("ERROR START COMMAND");	return;}
			}

			// The temporary files are closed and deleted after the start commands.
			for(i=0; i<nfiles; i++)
			{
				FileStream fs = (FileStream)files[i];
				fs.Close();
				File.Delete(fs.Name);
			}
			if(v == 0) MessageBox.Show(L.s("PROG_OK"));
			else MessageBox.Show(L.s("PROG_KO"));
		}

		/// <summary>
		/// Programs the controller selected in the right tree: compiles first when needed, then
		/// sends its pack through the single-pack path for the project type.
		/// </summary>
		private void MenuNetworkProgram_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("PRGRM_MSG"), m_Project.i_Animation), L.s("PRGRM_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;
			if (m_Project.FileName == "")
			{
				MessageBox.Show(L.s("NO_SAVED"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(m_Project.IsToCompile) MenuProjectCompile_Click(sender, e);
			if(m_Project.IsSmart)
				MenuNetworkSendPackSMART_Click(sender, e);
			else 
				MenuNetworkSendPackNOSMART_Click(sender, e);
		}
		
		/// <summary>
		/// Renders packs only for SelectedControllerAddress into one temporary file and pads it to
		/// 11,776-byte units. It then uploads the file to the controller whose node is selected,
		/// and deletes the file afterwards whatever the status.
		/// </summary>
		private void MenuNetworkProgramNOSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("PRGRM_MSG"), m_Project.i_Animation), L.s("PRGRM_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;

			FrameData fdata = new FrameData();
			DirectBitmap frameBitmap = new DirectBitmap(m_Project.Width, m_Project.Height, false);    
			string fileName = Path.GetTempFileName();
			FileStream fs = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite);
			BinaryWriter bw = new BinaryWriter(fs);
			int count = m_Project.ControllersMap.Count;
			int framebuflen, i;
			Controller c;
			for(i=0; i<count; i++)
			{
				c = m_Project.ControllersMap.Values.ElementAt(i);
				c.CalcDataSize();
			}

			framebuflen = 11776;
			FormProgress fprg = new FormProgress();
			fprg.Show();  

			int progress = 0, progressold = 0;
			fprg.SetRange(0, 100);
			fprg.SetTitle(L.s("COMPILING"));
			int framecount = 0;
			int frames = m_Project.GetTotalFrames();
			int nAnim = m_Project.Animations.Count;
			for(int a = 0; a < nAnim; a++)
			{
				Animation animation = (Animation)m_Project.Animations[a];
				int fr = animation.N_Frames;
				int duration = animation.Frame_Duration_us;
				progress = 0;
				progressold = 0;
			
				for(i=0; i<fr; i++)
				{
					animation.LoadBitmap(i, frameBitmap);
					m_Project.SetFrameData(fdata, frameBitmap, m_Project.SelectedControllerAddress);
					fdata.gpio_status = animation.GPIO;
					fdata.duration_us = duration;
					fdata.n_frames = frames;
					fdata.i_frame = framecount;
					bw.Write(fdata.n_frames);               
					bw.Write(fdata.i_frame);                
					bw.Write(fdata.duration_us);            
					bw.Write(fdata.audio_start_frame);      
					bw.Write(fdata.audio_total_frame);      
					bw.Write(fdata.audio_byte_length);      
					bw.Write(fdata.gpio_status);            
					bw.Write(fdata.Mode);                               
					bw.Write(fdata.Len1);                               
					bw.Write(fdata.Len2);                               
					bw.Write(fdata.Len3);                               
					bw.Write(fdata.Data);                               
					bw.Write(fdata.Padding);
					// framebuflen ends up holding the last frame's record length, 44 plus the
					// three data lengths.
					framebuflen = 44 + fdata.Len1 + fdata.Len2 + fdata.Len3;
					progress = i * 100/fr;
					if(progress > progressold)
					{
						fprg.SetValueLabel(progress, String.Format(L.s("PRGRM_ANIM"), a+1, nAnim, progress));
						Application.DoEvents();
						progressold = progress;
					}
					framecount++;
				}
			}
			long block_r = fs.Position;
			long block = block_r%11776;
			if( block != 0)
			{
				fs.SetLength(((block_r/11776) + 1) * 23 * 512);
			}
			fs.Flush();
			fprg.Close();
			TreeNode tn = ControllerTreeView.SelectedNode;
			int add = (int) tn.Tag;
			NetController net = m_Project.NetworkControllers[add];
			string name = net.Name;
			string ip = net.IP;
			Comm comm = new Comm();
			int status = 0;
			status = comm.SendStop(ip, name);
			// Each step runs only if the previous one returned 0, so status keeps the first
			// nonzero code.
			if(status == 0)
			{
				status = comm.SendProgram(ip, fs, frames, framebuflen, 0, name, new FormProgress());
				if(status == 0) status = comm.SendStart(ip, name);
			}
			
			fs.Flush();
			fs.Close();
			File.Delete(fs.Name);
			if(status == 0) MessageBox.Show(L.s("PROG_OK"));
			else MessageBox.Show(L.s("PROG_KO"));
		}

		/// <summary>
		/// Needs a saved project because the pack is looked up next to the project file; IsSmart
		/// picks the transfer method.
		/// </summary>
		private void MenuNetworkSendPack_Click(object sender, System.EventArgs e)
		{
			if (m_Project.FileName == "")
			{
				MessageBox.Show(L.s("NO_SAVED"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(m_Project.IsSmart)
				MenuNetworkSendPackSMART_Click(sender, e);
			else 
				MenuNetworkSendPackNOSMART_Click(sender, e);
		}
		
		/// <summary>
		/// Sends the selected controller's existing pack through Globals.Smart in 512-byte chunks
		/// between SendProg and SendEndProg. A 32,768-byte pack gives 64 chunks. Since compiled
		/// SMART packs are padded to 16,384-byte units, the division leaves no remainder.
		/// </summary>
		private void MenuNetworkSendPackSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("SEND_PKT_MSG"), m_Project.i_Animation), L.s("SEND_PKT_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;			
			// Out-of-date packs are sent only if the user confirms; nothing is recompiled here.
			if(m_Project.IsToCompile)
			{
				DialogResult r;
				r = MessageBox.Show(L.s("SEND_PKT_CMPL_MSG"),L.s("SEND_PKT_CMPL_MSG_TITLE"),MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (r == DialogResult.No) return;				
			}
			// The selected node's Tag is the controller address, which is also its key in
			// NetworkControllers.
			TreeNode tn = ControllerTreeView.SelectedNode;
			int add = (int) tn.Tag;
			NetController net = m_Project.NetworkControllers[add];
			string name = net.Name;
			string fileName = Path.ChangeExtension(m_Project.FileName, string.Format("{0}.pack", name));
			if(! File.Exists(fileName))
			{
				MessageBox.Show(string.Format(L.s("SEND_PKT_FNF_MSG"), fileName), L.s("WORD_Error"));
				return;
			}
			FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			int status = 0;
			int len = (int) (fs.Length/512);
			Globals.Smart.OpenDeviceByAddress(add);
			Globals.Smart.SendProg();
			FormProgress fprg = new FormProgress();
			fprg.Show();  
			int progress = 0;
			int progressold = 0;
			fprg.SetRange(0, 100);
			fprg.SetTitle(L.s("SENDING_PACK"));
			byte[] buf;
			for(int i=0; i<len; i++)
			{
				progress = i * 100/len;
				if(progress > progressold)
				{
					fprg.SetValueLabel(progress, String.Format(L.s("SND_PCK"), i+1, len, progress));
					Application.DoEvents();
					progressold = progress;
				}
				buf = br.ReadBytes(512);
				// The first failed chunk ends the transfer. SendEndProg is then skipped, but the
				// device is still closed.
				if(!Globals.Smart.SendData(buf)) { status = 1; break; }
			}


			Random rnd = new Random();
			// Each successful upload passes a fresh random value to SendEndProg.
			int seed = rnd.Next();
			if(status == 0) Globals.Smart.SendEndProg((uint)seed);
			Globals.Smart.CloseDevice();
			fs.Close();
			fprg.Close();
			if(status == 0) MessageBox.Show(L.s("PROG_OK"));
			else MessageBox.Show(L.s("PROG_KO"));
		}
		
		/// <summary>
		/// Takes the frame record length from the pack itself instead of recomputing it, then
		/// stops, programs and starts the selected controller.
		/// </summary>
		private void MenuNetworkSendPackNOSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("SEND_PKT_MSG"), m_Project.i_Animation), L.s("SEND_PKT_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;
			if(m_Project.IsToCompile)
			{
				DialogResult r;
				r = MessageBox.Show(L.s("SEND_PKT_CMPL_MSG"),L.s("SEND_PKT_CMPL_MSG_TITLE"),MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (r == DialogResult.No) return;				
			}
			TreeNode tn = ControllerTreeView.SelectedNode;
			int add = (int) tn.Tag;
			NetController net = m_Project.NetworkControllers[add];
			string name = net.Name;
			string myip = net.IP;
			string fileName = Path.ChangeExtension(m_Project.FileName, string.Format("{0}.pack", name));
			if(! File.Exists(fileName))
			{
				MessageBox.Show(string.Format(L.s("SEND_PKT_FNF_MSG"), fileName), L.s("WORD_Error"));
				return;
			}
			FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			int frames = m_Project.GetTotalFrames();
			// The three 32-bit values at byte 32 plus 44 give the record length. The stream is
			// then rewound to 0 so SendProgram sends the whole pack.
			fs.Position = 32;
			int i2s      = br.ReadInt32();
			int fsaux    = br.ReadInt32();
			int fillusion= br.ReadInt32();
			int framebuflen = 44 + i2s + fsaux + fillusion;
			fs.Position = 0;
			Comm comm = new Comm();
			int status = 0;
			status = comm.SendStop(myip, name);
			if(status == 0)
			{
				status = comm.SendProgram(myip, fs, frames, framebuflen, 0, name, new FormProgress());
				if(status == 0) status = comm.SendStart(myip, name);
			}

			fs.Close();
			if(status == 0) MessageBox.Show(L.s("PROG_OK"));
			else MessageBox.Show(L.s("PROG_KO"));
		}

		/// <summary>
		/// Same saved-project requirement and SMART dispatch as the single-pack send.
		/// </summary>
		private void MenuNetworkSendPacksAll_Click(object sender, System.EventArgs e)
		{
			if (m_Project.FileName == "")
			{
				MessageBox.Show(L.s("NO_SAVED"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(m_Project.IsSmart)
				MenuNetworkSendPacksAllSMART_Click(sender, e);
			else 
				MenuNetworkSendPacksAllNOSMART_Click(sender, e);
		}
		
		/// <summary>
		/// Any mapped controller not found by the last scan aborts the whole send, and every pack
		/// must exist before any device is opened.
		/// </summary>
		private void MenuNetworkSendPacksAllSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("SEND_PKTA_MSG"), m_Project.i_Animation), L.s("SEND_PKTA_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;			
			if(m_Project.IsToCompile)
			{
				DialogResult r;
				r = MessageBox.Show(L.s("SEND_PKTA_CMPL_MSG"),L.s("SEND_PKTA_CMPL_MSG_TITLE"),MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (r == DialogResult.No) return;				
			}

			ArrayList missings = new ArrayList();
			Dictionary<int, NetController> networks = new Dictionary<int, NetController>();

			int count = m_Project.ControllersMap.Count;
			int address, i;
			for(i=0; i<count; i++)
			{
				address = m_Project.ControllersMap.Keys.ElementAt(i);
				if(!m_Project.NetworkControllers.ContainsKey(address))
				{
					missings.Add(string.Format("SIGI-{0:0000}", address));
					continue;
				}
				networks.Add(address, m_Project.NetworkControllers[address]);
			}
			if(missings.Count > 0)
			{
				string m;
				m = string.Format(L.s(""));
				for(i=0; i<missings.Count; i++)
				{
					m = m + missings[i] + "\n\r";
				}
				MessageBox.Show(m, L.s("WORD_Error"));
				return;
			}
			if(networks.Count == 0)
			{
				MessageBox.Show(L.s("NO_CTR"), L.s("WORD_Error"));
				return;
			}

			int nfiles = networks.Count;
			ArrayList files = new ArrayList();
			ArrayList binreaders = new ArrayList();
			// Pack names follow ControllersMap order, and networks was filled in that same order.
			for(i=0; i<nfiles; i++)
			{
				string fileName = Path.ChangeExtension(m_Project.FileName, string.Format("{0}.pack", m_Project.ControllersMap.Values.ElementAt(i).Name));
				if(! File.Exists(fileName))
				{
					MessageBox.Show(string.Format("File {0} non trovato", fileName), L.s("WORD_Error"));
					return;
				}
				FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
				files.Add(fs);
				binreaders.Add(new BinaryReader(fs));
			}
			int status = 0;
			// Devices are programmed one after another: open, SendProg, 512-byte chunks,
			// SendEndProg, close. A failed chunk closes that device and stops the loop, so later
			// devices are not touched.
			for(int j=0; j<nfiles; j++)
			{
				NetController net = networks.Values.ElementAt(j);
				FileStream fs = (FileStream)files[j];
				BinaryReader br = (BinaryReader)binreaders[j];
				int len = (int) (fs.Length/512);
				byte[] buf;
				int ad = net.Address;
				Globals.Smart.OpenDeviceByAddress(ad);
				Globals.Smart.SendProg();
				for(i=0; i<len; i++)
				{
					buf = br.ReadBytes(512);
					if (!Globals.Smart.SendData(buf))
					{
						status=1;
						break;
					}
				}
				if(status==1)
				{
					Globals.Smart.CloseDevice();
					break;
				}
				Random r = new Random();
				int seed = r.Next();
				Globals.Smart.SendEndProg((uint)seed);
				Globals.Smart.CloseDevice();
			}
			for(i=0; i<nfiles; i++)
			{
				FileStream fs = (FileStream)files[i];
				fs.Close();
			}
			if(status == 0) MessageBox.Show(L.s("PROG_OK"));
			else MessageBox.Show(L.s("PROG_KO"));
		}

		/// <summary>
		/// Stops every reachable controller, then for each one reads its record length from its own
		/// pack and programs it, then starts them all. Any failing command shows a message and
		/// returns; success shows no message.
		/// </summary>
		private void MenuNetworkSendPacksAllNOSMART_Click(object sender, System.EventArgs e)
		{
			if (m_Project.Animations.Count == 0)
			{
				MessageBox.Show(L.s("NO_ANIM"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if ( System.Windows.Forms.MessageBox.Show(String.Format(L.s("SEND_PKTA_MSG"), m_Project.i_Animation), L.s("SEND_PKTA_MSG_TITLE"),	
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
				== DialogResult.No ) return;			
			if(m_Project.IsToCompile)
			{
				DialogResult r;
				r = MessageBox.Show(L.s("SEND_PKTA_CMPL_MSG"),L.s("SEND_PKTA_CMPL_MSG_TITLE"),MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (r == DialogResult.No) return;				
			}
		
			ArrayList missings = new ArrayList();
			Dictionary<int, NetController> networks = new Dictionary<int, NetController>();

			int count = m_Project.ControllersMap.Count;
			int address, i;
			for(i=0; i<count; i++)
			{
				address = m_Project.ControllersMap.Keys.ElementAt(i);
				if(!m_Project.NetworkControllers.ContainsKey(address))
				{
					missings.Add(string.Format("SIGI-{0:0000}", address));
					continue;
				}
				networks.Add(address, m_Project.NetworkControllers[address]);
			}
			if(missings.Count > 0)
			{
				string m;
				m = string.Format(L.s(""));
				for(i=0; i<missings.Count; i++)
				{
					m = m + missings[i] + "\n\r";
				}
				MessageBox.Show(m, L.s("WORD_Error"));
				return;
			}
			if(networks.Count == 0)
			{
				MessageBox.Show(L.s("NO_CTR"), L.s("WORD_Error"));
				return;
			}

			int nfiles = networks.Count;
			ArrayList files = new ArrayList();
			ArrayList binreaders = new ArrayList();
			for(i=0; i<nfiles; i++)
			{
				string fileName = Path.ChangeExtension(m_Project.FileName, string.Format("{0}.pack", m_Project.ControllersMap.Values.ElementAt(i).Name));
				if(! File.Exists(fileName))
				{
					MessageBox.Show(string.Format("File {0} non trovato", fileName), L.s("WORD_Error"));
					return;
				}
				FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
				files.Add(fs);
				binreaders.Add(new BinaryReader(fs));
			}
			Comm comm = new Comm();
			int status = 0;
			int j;
			NetController net;
			for(j=0; j<nfiles; j++)
			{
				net = networks.Values.ElementAt(j);
				status = comm.SendStop(net.IP, net.Name);
				if(status != 0)
				{
					MessageBox.Show("ERROR ON STOP COMMAND");
					return;
				}
			}

			int frames = m_Project.GetTotalFrames();
			int[] framebuflen = new int[nfiles];
			for(int k=0; k<nfiles; k++)
			{
				BinaryReader br = (BinaryReader)binreaders[k];
				FileStream fs = (FileStream)files[k];
				// Each pack's record length comes from its own header at byte 32, plus 44, as in
				// the single-pack send.
				fs.Position = 32;
				int i2s      = br.ReadInt32();
				int fsaux    = br.ReadInt32();
				int fillusion= br.ReadInt32();
				framebuflen[k] = 44 + i2s + fsaux + fillusion;
				net = networks.Values.ElementAt(k);
				status = comm.SendProgram(net.IP, (FileStream) files[k], frames, framebuflen[k], 0, net.Name, new FormProgress());
				if(status != 0)
				{
					MessageBox.Show("ERROR ON PROG COMMAND");
					return;
				}

			}
			for(j=0; j<nfiles; j++)
			{
				net = networks.Values.ElementAt(j);
				status = comm.SendStart(net.IP, net.Name);
				if(status != 0)
				{
					MessageBox.Show("ERROR ON START COMMAND");
					return;
				}
			}
			for(i=0; i<nfiles; i++)
			{
				FileStream fs = (FileStream)files[i];
				fs.Close();
			}
		}
		
		private void MenuNetworkConfig_Click(object sender, System.EventArgs e)
		{
			if(m_Project.IsSmart)
			{
				TreeNode tn = ControllerTreeView.SelectedNode;
				if (tn == null) return;
				int add = (int) tn.Tag;
				string name = m_Project.NetworkControllers[add].Name;
				FormSmartEditAddress fea = new FormSmartEditAddress(name);
				if(fea.ShowDialog() == DialogResult.Cancel) return;
				Globals.Smart.OpenDeviceByAddress(add);
				Globals.Smart.SendAddress(fea.NewAddress);
				Globals.Smart.CloseDevice();
				NetController nc = new NetController(fea.NewAddress);
				// Remove then Add moves the entry to the new key, with a NetController rebuilt
				// from the new address.
				m_Project.NetworkControllers.Remove(add);
				m_Project.NetworkControllers.Add(nc.Address, nc);
				MenuNetworkScan_Click(null, null);
				return;
			}
			TreeNode tn2 = ControllerTreeView.SelectedNode;
			if (tn2 == null) return;
			int add2 = (int) tn2.Tag;
			NetController net = m_Project.NetworkControllers[add2];
			string url = "http://" + net.IP;
			// Mono's Process.Start hands no URL to the desktop's opener; xdg-open takes it.
			if(Type.GetType("Mono.Runtime") != null) System.Diagnostics.Process.Start("xdg-open", url);
			else System.Diagnostics.Process.Start(url);
		}		

		/// <summary>
		/// A SMART scan fills Globals.Smart.nDevices and Address, from which NetworkControllers and
		/// the tree are rebuilt with each node's Tag set to the address; otherwise FormScan fills
		/// the tree. Either way SelectedControllerAddress follows the tree's selection, or -1,
		/// before the commands are refreshed.
		/// </summary>
		private void MenuNetworkScan_Click(object sender, System.EventArgs e)
		{
			if(m_Project.IsSmart)
			{
				Globals.Smart.Scan();
				ControllerTreeView.Nodes.Clear();
				m_Project.NetworkControllers.Clear();
				for(int i=0; i<Globals.Smart.nDevices; i++) 
				{
					int add = Globals.Smart.Address[i];
					NetController net = new NetController(add);
					m_Project.NetworkControllers.Add(add, net);
					TreeNode tn = new TreeNode(net.Name);
					tn.Tag = add;
					ControllerTreeView.Nodes.Add(tn);
				}
				if(ControllerTreeView.SelectedNode != null) m_Project.SelectedControllerAddress = (int)ControllerTreeView.SelectedNode.Tag;
				else m_Project.SelectedControllerAddress = -1;
				RefreshControllerContextMenu();
				return;
			}
			ControllerTreeView.Nodes.Clear();
			FormScan fs = new FormScan(ControllerTreeView, m_Project);
			fs.ShowDialog();
			if(ControllerTreeView.SelectedNode != null) 
				m_Project.SelectedControllerAddress = (int)ControllerTreeView.SelectedNode.Tag;
			else
				m_Project.SelectedControllerAddress = -1;
			RefreshControllerContextMenu();
		}

		/// <summary>
		/// Item 0 (scan) is never changed here. Items 1, 4 and 5 need a selected address of 0 or
		/// more; items 2 and 3 need at least one found controller. Each context item is kept in
		/// step with its menu-bar entry.
		/// </summary>
		private void RefreshControllerContextMenu()
		{
			if(m_Project.SelectedControllerAddress < 0)
			{
				ControllerTreeView.ContextMenuStrip.Items[1].Enabled = false;
				MenuNetworkProgram.Enabled = false;
			}
			else
			{
				ControllerTreeView.ContextMenuStrip.Items[1].Enabled = true;
				MenuNetworkProgram.Enabled = true;
			}
			if(m_Project.NetworkControllers.Count == 0)
			{
				ControllerTreeView.ContextMenuStrip.Items[2].Enabled = false;
				MenuNetworkProgramAll.Enabled = false;
			}
			else
			{
				ControllerTreeView.ContextMenuStrip.Items[2].Enabled = true;
				MenuNetworkProgramAll.Enabled = true;
			}
			if(m_Project.NetworkControllers.Count == 0)
			{
				ControllerTreeView.ContextMenuStrip.Items[3].Enabled = false;
				MenuNetworkSendPacksAll.Enabled = false;
			}
			else
			{
				ControllerTreeView.ContextMenuStrip.Items[3].Enabled = true;
				MenuNetworkSendPacksAll.Enabled = true;
			}
			if(m_Project.SelectedControllerAddress < 0)
			{
				ControllerTreeView.ContextMenuStrip.Items[4].Enabled = false;
				MenuNetworkSendPack.Enabled = false;
			}
			else
			{
				ControllerTreeView.ContextMenuStrip.Items[4].Enabled = true;
				MenuNetworkSendPack.Enabled = true;
			}
			if(m_Project.SelectedControllerAddress < 0)
			{
				ControllerTreeView.ContextMenuStrip.Items[5].Enabled = false;
				MenuNetworkConfig.Enabled = false;
			}
			else
			{
				ControllerTreeView.ContextMenuStrip.Items[5].Enabled = true;
				MenuNetworkConfig.Enabled = true;
			}
		}

		/// <summary>
		/// Recomputes the animation commands from i_Animation, i_Frame and the animation count;
		/// item 0 (add) is never changed here. Most items need a selected animation; Preview needs
		/// any animation, Edit frame a selected frame, Move at least two animations. Example: 3
		/// animations with index 2 selected gives Move up on and Move down off.
		/// </summary>
		private void RefreshAnimContextMenu()
		{
			int count = m_Project.Animations.Count;
			if(m_Project.i_Animation < 0)
				AnimTreeView.ContextMenuStrip.Items[1].Enabled = MenuAnimationAddBefore.Enabled = false;
			else
				AnimTreeView.ContextMenuStrip.Items[1].Enabled = MenuAnimationAddBefore.Enabled = true;
			if(m_Project.i_Animation < 0)
				AnimTreeView.ContextMenuStrip.Items[2].Enabled = MenuAnimationAddAfter.Enabled = false;
			else
				AnimTreeView.ContextMenuStrip.Items[2].Enabled = MenuAnimationAddAfter.Enabled = true;
			if(m_Project.i_Animation < 0)
				AnimTreeView.ContextMenuStrip.Items[3].Enabled = MenuAnimationRemove.Enabled = false;
			else
				AnimTreeView.ContextMenuStrip.Items[3].Enabled = MenuAnimationRemove.Enabled = true;
			if(count == 0)
				AnimTreeView.ContextMenuStrip.Items[6].Enabled = MenuAnimationPreview.Enabled = false;
			else
				AnimTreeView.ContextMenuStrip.Items[6].Enabled = MenuAnimationPreview.Enabled = true;

			// Move up starts enabled, then is turned off for no selection or for the first
			// animation.
			AnimTreeView.ContextMenuStrip.Items[4].Enabled = MenuAnimationMoveUp.Enabled = true;
			if(m_Project.i_Animation < 0) AnimTreeView.ContextMenuStrip.Items[4].Enabled = MenuAnimationMoveUp.Enabled = false;
			if(m_Project.i_Animation == 0) AnimTreeView.ContextMenuStrip.Items[4].Enabled = MenuAnimationMoveUp.Enabled = false;

			AnimTreeView.ContextMenuStrip.Items[5].Enabled = true;MenuAnimationMoveDown.Enabled = true;
			if(m_Project.i_Animation < 0) AnimTreeView.ContextMenuStrip.Items[5].Enabled = MenuAnimationMoveDown.Enabled = false;
			else if(m_Project.i_Animation == count - 1)  AnimTreeView.ContextMenuStrip.Items[5].Enabled = MenuAnimationMoveDown.Enabled = false;

			if(m_Project.i_Animation < 0) 
				AnimTreeView.ContextMenuStrip.Items[7].Enabled = MenuAnimationGPIO.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[7].Enabled = MenuAnimationGPIO.Enabled = true;
		
			if(m_Project.i_Frame >= 0) AnimTreeView.ContextMenuStrip.Items[8].Enabled = MenuAnimationEditFrame.Enabled = true;
			else AnimTreeView.ContextMenuStrip.Items[8].Enabled = MenuAnimationEditFrame.Enabled = false;

			if(m_Project.i_Animation < 0) 
				AnimTreeView.ContextMenuStrip.Items[9].Enabled = MenuAnimationEditDuration.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[9].Enabled = MenuAnimationEditDuration.Enabled = true;

			if(m_Project.i_Animation < 0) 
				AnimTreeView.ContextMenuStrip.Items[10].Enabled = MenuAnimationClone.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[10].Enabled = MenuAnimationClone.Enabled = true;

			if(m_Project.i_Animation < 0) 
				AnimTreeView.ContextMenuStrip.Items[11].Enabled = MenuAnimationRename.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[11].Enabled = MenuAnimationRename.Enabled = true;

			if(m_Project.i_Animation < 0) 
				AnimTreeView.ContextMenuStrip.Items[12].Enabled = MenuAnimationLevels.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[12].Enabled = MenuAnimationLevels.Enabled = true;

			if(m_Project.i_Animation < 0) AnimTreeView.ContextMenuStrip.Items[13].Enabled = MenuAnimationMove.Enabled = false;
			else if(m_Project.Animations.Count<2) AnimTreeView.ContextMenuStrip.Items[13].Enabled = MenuAnimationMove.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[13].Enabled = MenuAnimationMove.Enabled = true;

			if(m_Project.i_Animation < 0) AnimTreeView.ContextMenuStrip.Items[14].Enabled = MenuAnimationExport.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[14].Enabled = MenuAnimationExport.Enabled = true;

			if(m_Project.i_Animation < 0) AnimTreeView.ContextMenuStrip.Items[15].Enabled = MenuAnimationSetFrame.Enabled = false;
			else AnimTreeView.ContextMenuStrip.Items[15].Enabled = MenuAnimationSetFrame.Enabled = true;
		}

		/// <summary>
		/// A top-level node selects its animation with no frame (i_Frame -1) and shows frame 0. A
		/// child node selects its parent's animation and its own frame. Both Tags come from
		/// RefreshAnimList.
		/// </summary>
		private void AnimTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.Parent == null)
			{
				m_Project.i_Animation = (int) e.Node.Tag;
				m_Project.i_Frame = -1;
				m_Project.RefreshFrameBitmap(m_Project.i_Animation, 0);
			}
			else
			{
				m_Project.i_Animation = (int) e.Node.Parent.Tag;
				m_Project.i_Frame =  (int) e.Node.Tag;
				m_Project.RefreshFrameBitmap(m_Project.i_Animation, m_Project.i_Frame);
			}
			RefreshAnimContextMenu();
			m_ProjectPictureBox.Invalidate();
		}

		/// <summary>
		/// A right click does not select a TreeView node by itself, so the clicked node is selected
		/// here and the context menu then acts on it.
		/// </summary>
		private void AnimTreeView_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			AnimTreeView.SelectedNode = e.Node;
		}

		private void ControllerTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Tag holds the controller address set when the tree was filled.
			int add = (int) e.Node.Tag;
			m_Project.SelectedControllerAddress = add;
			RefreshControllerContextMenu();
			m_ProjectPictureBox.Invalidate();
		}

		private void ControllerTreeView_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			ControllerTreeView.SelectedNode = e.Node;
		}

		/// <summary>
		/// Hovering gives the tree keyboard focus.
		/// </summary>
		private void AnimTreeView_MouseHover(object sender, System.EventArgs e)
		{
			AnimTreeView.Focus();
		}

		private void ControllerTreeView_MouseHover(object sender, System.EventArgs e)
		{
			ControllerTreeView.Focus();		
		}

		/// <summary>
		/// Wired to the desktop-colour menu item; the picture box is repainted only on OK.
		/// </summary>
		private void MenuToolsPreferences_Click(object sender, System.EventArgs e)
		{
			FormDesktopColor fp = new FormDesktopColor(m_ProjectViewManager, this, m_Project);
			if(fp.ShowDialog() == DialogResult.OK)
			{
				m_ProjectViewManager.PictureBox.Invalidate();
			}
		}

		private void MenuToolsServicePassword_Click(object sender, System.EventArgs e)
		{
			FormServicePassword psf = new FormServicePassword(this);
			psf.ShowDialog();
		}
		
		/// <summary>
		/// Export checks the USB key when clicked. Without the key the program switches to demo
		/// mode, retitles the window and shows the no-key message instead of the export dialog.
		/// </summary>
		private void AnimMenuExport_Click(object sender, System.EventArgs e)
		{
			if(Globals.USB_Key.Check())AddNameOnBar();
			else 
			{
				Globals.IsDemo = true; 
				AddNameOnBar();
				Globals.USB_Key.NoKeyMsg();
				return;
			}
			FormAnimExport fae = new FormAnimExport(m_Project, m_Project.i_Animation);
			fae.ShowDialog();
		}

		private void MenuHelpGuida_Click(object sender, System.EventArgs e)
		{
			// Opens Globals.HelpFile through the WinForms help system.
			System.Windows.Forms.Help.ShowHelp(this, Globals.HelpFile);
		
		}

		private void MenuHelpAbout_Click(object sender, System.EventArgs e)
		{
			FormAbout fa = new FormAbout();
			fa.ShowDialog();
		}

		/// <summary>
		/// After the language dialog closes, only the form is repainted.
		/// </summary>
		private void MenuToolsLanguage_Click(object sender, System.EventArgs e)
		{
			FormLanguage lf = new FormLanguage();
			lf.ShowDialog();
			Invalidate();
		}

		/// <summary>
		/// Disposes the designer's components only when disposing and when they exist, then lets
		/// the base form release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built setup: creates the controls, applies localized resources, fills the six
		/// top menus and wires every Click handler. The Animation and Network menus list their
		/// items in the same order as the two context menus. AnimTreeView.AfterSelect is attached
		/// here and briefly detached by RefreshAnimList.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.m_ProjectPictureBox = new System.Windows.Forms.PictureBox();
			this.MenuForm = new System.Windows.Forms.MenuStrip();
			this.MenuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuFileNew = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuProject = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuProjectResize = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuProjectView = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuProjectControllers = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuProjectCompile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimation = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationAddBefore = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationAddAfter = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationGPIO = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationEditFrame = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationEditDuration = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationClone = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationRename = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationLevels = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationMove = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationExport = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuAnimationSetFrame = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetwork = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetworkScan = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetworkProgram = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetworkProgramAll = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetworkSendPacksAll = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetworkSendPack = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuNetworkConfig = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuTools = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuToolsDesktopColor = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuToolsServicePassword = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuToolsLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuHelpGuida = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.AnimTreeView = new System.Windows.Forms.TreeView();
			this.ControllerTreeView = new System.Windows.Forms.TreeView();
			((System.ComponentModel.ISupportInitialize)(this.m_ProjectPictureBox)).BeginInit();
			this.MenuForm.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ProjectPictureBox
			// 
			resources.ApplyResources(this.m_ProjectPictureBox, "m_ProjectPictureBox");
			this.m_ProjectPictureBox.BackColor = System.Drawing.Color.LightGray;
			this.m_ProjectPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_ProjectPictureBox.Name = "m_ProjectPictureBox";
			this.m_ProjectPictureBox.TabStop = false;
			// 
			// MenuForm
			// 
			resources.ApplyResources(this.MenuForm, "MenuForm");
			this.MenuForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuFile,
				this.MenuProject,
				this.MenuAnimation,
				this.MenuNetwork,
				this.MenuTools,
				this.MenuHelp});
			this.MenuForm.Name = "MenuForm";
			// 
			// MenuFile
			// 
			resources.ApplyResources(this.MenuFile, "MenuFile");
			this.MenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuFileNew,
				this.MenuFileOpen,
				this.MenuFileSave,
				this.MenuFileSaveAs,
				this.MenuFileExit});
			this.MenuFile.Name = "MenuFile";
			// 
			// MenuFileNew
			// 
			resources.ApplyResources(this.MenuFileNew, "MenuFileNew");
			this.MenuFileNew.Name = "MenuFileNew";
			this.MenuFileNew.Click += new System.EventHandler(this.MenuFileNew_Click);
			// 
			// MenuFileOpen
			// 
			resources.ApplyResources(this.MenuFileOpen, "MenuFileOpen");
			this.MenuFileOpen.Name = "MenuFileOpen";
			this.MenuFileOpen.Click += new System.EventHandler(this.MenuFileOpen_Click);
			// 
			// MenuFileSave
			// 
			resources.ApplyResources(this.MenuFileSave, "MenuFileSave");
			this.MenuFileSave.Name = "MenuFileSave";
			this.MenuFileSave.Click += new System.EventHandler(this.MenuFileSave_Click);
			// 
			// MenuFileSaveAs
			// 
			resources.ApplyResources(this.MenuFileSaveAs, "MenuFileSaveAs");
			this.MenuFileSaveAs.Name = "MenuFileSaveAs";
			this.MenuFileSaveAs.Click += new System.EventHandler(this.MenuFileSaveAs_Click);
			// 
			// MenuFileExit
			// 
			resources.ApplyResources(this.MenuFileExit, "MenuFileExit");
			this.MenuFileExit.Name = "MenuFileExit";
			this.MenuFileExit.Click += new System.EventHandler(this.MenuFileExit_Click);
			// 
			// MenuProject
			// 
			resources.ApplyResources(this.MenuProject, "MenuProject");
			this.MenuProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuProjectResize,
				this.MenuProjectView,
				this.MenuProjectControllers,
				this.MenuProjectCompile});
			this.MenuProject.Name = "MenuProject";
			// 
			// MenuProjectResize
			// 
			resources.ApplyResources(this.MenuProjectResize, "MenuProjectResize");
			this.MenuProjectResize.Name = "MenuProjectResize";
			this.MenuProjectResize.Click += new System.EventHandler(this.MenuProjectResize_Click);
			// 
			// MenuProjectView
			// 
			resources.ApplyResources(this.MenuProjectView, "MenuProjectView");
			this.MenuProjectView.Name = "MenuProjectView";
			this.MenuProjectView.Click += new System.EventHandler(this.MenuProjectView_Click);
			// 
			// MenuProjectControllers
			// 
			resources.ApplyResources(this.MenuProjectControllers, "MenuProjectControllers");
			this.MenuProjectControllers.Name = "MenuProjectControllers";
			this.MenuProjectControllers.Click += new System.EventHandler(this.MenuProjectControllers_Click);
			// 
			// MenuProjectCompile
			// 
			resources.ApplyResources(this.MenuProjectCompile, "MenuProjectCompile");
			this.MenuProjectCompile.Name = "MenuProjectCompile";
			this.MenuProjectCompile.Click += new System.EventHandler(this.MenuProjectCompile_Click);
			// 
			// MenuAnimation
			// 
			resources.ApplyResources(this.MenuAnimation, "MenuAnimation");
			this.MenuAnimation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuAnimationAdd,
				this.MenuAnimationAddBefore,
				this.MenuAnimationAddAfter,
				this.MenuAnimationRemove,
				this.MenuAnimationMoveUp,
				this.MenuAnimationMoveDown,
				this.MenuAnimationPreview,
				this.MenuAnimationGPIO,
				this.MenuAnimationEditFrame,
				this.MenuAnimationEditDuration,
				this.MenuAnimationClone,
				this.MenuAnimationRename,
				this.MenuAnimationLevels,
				this.MenuAnimationMove,
				this.MenuAnimationExport,
				this.MenuAnimationSetFrame});
			this.MenuAnimation.Name = "MenuAnimation";
			// 
			// MenuAnimationAdd
			// 
			resources.ApplyResources(this.MenuAnimationAdd, "MenuAnimationAdd");
			this.MenuAnimationAdd.Name = "MenuAnimationAdd";
			this.MenuAnimationAdd.Click += new System.EventHandler(this.AnimMenuAdd_Click);
			// 
			// MenuAnimationAddBefore
			// 
			resources.ApplyResources(this.MenuAnimationAddBefore, "MenuAnimationAddBefore");
			this.MenuAnimationAddBefore.Name = "MenuAnimationAddBefore";
			this.MenuAnimationAddBefore.Click += new System.EventHandler(this.AnimMenuAddBefore_Click);
			// 
			// MenuAnimationAddAfter
			// 
			resources.ApplyResources(this.MenuAnimationAddAfter, "MenuAnimationAddAfter");
			this.MenuAnimationAddAfter.Name = "MenuAnimationAddAfter";
			this.MenuAnimationAddAfter.Click += new System.EventHandler(this.AnimMenuAddAfter_Click);
			// 
			// MenuAnimationRemove
			// 
			resources.ApplyResources(this.MenuAnimationRemove, "MenuAnimationRemove");
			this.MenuAnimationRemove.Name = "MenuAnimationRemove";
			this.MenuAnimationRemove.Click += new System.EventHandler(this.AnimMenuRemove_Click);
			// 
			// MenuAnimationMoveUp
			// 
			resources.ApplyResources(this.MenuAnimationMoveUp, "MenuAnimationMoveUp");
			this.MenuAnimationMoveUp.Name = "MenuAnimationMoveUp";
			this.MenuAnimationMoveUp.Click += new System.EventHandler(this.AnimMenuMoveUp_Click);
			// 
			// MenuAnimationMoveDown
			// 
			resources.ApplyResources(this.MenuAnimationMoveDown, "MenuAnimationMoveDown");
			this.MenuAnimationMoveDown.Name = "MenuAnimationMoveDown";
			this.MenuAnimationMoveDown.Click += new System.EventHandler(this.AnimMenuMoveDown_Click);
			// 
			// MenuAnimationPreview
			// 
			resources.ApplyResources(this.MenuAnimationPreview, "MenuAnimationPreview");
			this.MenuAnimationPreview.Name = "MenuAnimationPreview";
			this.MenuAnimationPreview.Click += new System.EventHandler(this.AnimMenuPreview_Click);
			// 
			// MenuAnimationGPIO
			// 
			resources.ApplyResources(this.MenuAnimationGPIO, "MenuAnimationGPIO");
			this.MenuAnimationGPIO.Name = "MenuAnimationGPIO";
			this.MenuAnimationGPIO.Click += new System.EventHandler(this.AnimMenuGPIO_Click);
			// 
			// MenuAnimationEditFrame
			// 
			resources.ApplyResources(this.MenuAnimationEditFrame, "MenuAnimationEditFrame");
			this.MenuAnimationEditFrame.Name = "MenuAnimationEditFrame";
			this.MenuAnimationEditFrame.Click += new System.EventHandler(this.AnimMenuEditFrame_Click);
			// 
			// MenuAnimationEditDuration
			// 
			resources.ApplyResources(this.MenuAnimationEditDuration, "MenuAnimationEditDuration");
			this.MenuAnimationEditDuration.Name = "MenuAnimationEditDuration";
			this.MenuAnimationEditDuration.Click += new System.EventHandler(this.AnimMenuEditDuration_Click);
			// 
			// MenuAnimationClone
			// 
			resources.ApplyResources(this.MenuAnimationClone, "MenuAnimationClone");
			this.MenuAnimationClone.Name = "MenuAnimationClone";
			this.MenuAnimationClone.Click += new System.EventHandler(this.AnimMenuClone_Click);
			// 
			// MenuAnimationRename
			// 
			resources.ApplyResources(this.MenuAnimationRename, "MenuAnimationRename");
			this.MenuAnimationRename.Name = "MenuAnimationRename";
			this.MenuAnimationRename.Click += new System.EventHandler(this.AnimMenuRename_Click);
			// 
			// MenuAnimationLevels
			// 
			resources.ApplyResources(this.MenuAnimationLevels, "MenuAnimationLevels");
			this.MenuAnimationLevels.Name = "MenuAnimationLevels";
			this.MenuAnimationLevels.Click += new System.EventHandler(this.AnimMenuLevels_Click);
			// 
			// MenuAnimationMove
			// 
			resources.ApplyResources(this.MenuAnimationMove, "MenuAnimationMove");
			this.MenuAnimationMove.Name = "MenuAnimationMove";
			this.MenuAnimationMove.Click += new System.EventHandler(this.AnimMenuMove_Click);
			// 
			// MenuAnimationExport
			// 
			resources.ApplyResources(this.MenuAnimationExport, "MenuAnimationExport");
			this.MenuAnimationExport.Name = "MenuAnimationExport";
			this.MenuAnimationExport.Click += new System.EventHandler(this.AnimMenuExport_Click);
			// 
			// MenuAnimationSetFrame
			// 
			resources.ApplyResources(this.MenuAnimationSetFrame, "MenuAnimationSetFrame");
			this.MenuAnimationSetFrame.Name = "MenuAnimationSetFrame";
			this.MenuAnimationSetFrame.Click += new System.EventHandler(this.AnimMenuSetFrame_Click);
			// 
			// MenuNetwork
			// 
			resources.ApplyResources(this.MenuNetwork, "MenuNetwork");
			this.MenuNetwork.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuNetworkScan,
				this.MenuNetworkProgram,
				this.MenuNetworkProgramAll,
				this.MenuNetworkSendPacksAll,
				this.MenuNetworkSendPack,
				this.MenuNetworkConfig});
			this.MenuNetwork.Name = "MenuNetwork";
			// 
			// MenuNetworkScan
			// 
			resources.ApplyResources(this.MenuNetworkScan, "MenuNetworkScan");
			this.MenuNetworkScan.Name = "MenuNetworkScan";
			this.MenuNetworkScan.Click += new System.EventHandler(this.MenuNetworkScan_Click);
			// 
			// MenuNetworkProgram
			// 
			resources.ApplyResources(this.MenuNetworkProgram, "MenuNetworkProgram");
			this.MenuNetworkProgram.Name = "MenuNetworkProgram";
			this.MenuNetworkProgram.Click += new System.EventHandler(this.MenuNetworkProgram_Click);
			// 
			// MenuNetworkProgramAll
			// 
			resources.ApplyResources(this.MenuNetworkProgramAll, "MenuNetworkProgramAll");
			this.MenuNetworkProgramAll.Name = "MenuNetworkProgramAll";
			this.MenuNetworkProgramAll.Click += new System.EventHandler(this.MenuNetworkProgramAll_Click);
			// 
			// MenuNetworkSendPacksAll
			// 
			resources.ApplyResources(this.MenuNetworkSendPacksAll, "MenuNetworkSendPacksAll");
			this.MenuNetworkSendPacksAll.Name = "MenuNetworkSendPacksAll";
			this.MenuNetworkSendPacksAll.Click += new System.EventHandler(this.MenuNetworkSendPacksAll_Click);
			// 
			// MenuNetworkSendPack
			// 
			resources.ApplyResources(this.MenuNetworkSendPack, "MenuNetworkSendPack");
			this.MenuNetworkSendPack.Name = "MenuNetworkSendPack";
			this.MenuNetworkSendPack.Click += new System.EventHandler(this.MenuNetworkSendPack_Click);
			// 
			// MenuNetworkConfig
			// 
			resources.ApplyResources(this.MenuNetworkConfig, "MenuNetworkConfig");
			this.MenuNetworkConfig.Name = "MenuNetworkConfig";
			this.MenuNetworkConfig.Click += new System.EventHandler(this.MenuNetworkConfig_Click);
			// 
			// MenuTools
			// 
			resources.ApplyResources(this.MenuTools, "MenuTools");
			this.MenuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuToolsDesktopColor,
				this.MenuToolsServicePassword,
				this.MenuToolsLanguage});
			this.MenuTools.Name = "MenuTools";
			// 
			// MenuToolsDesktopColor
			// 
			resources.ApplyResources(this.MenuToolsDesktopColor, "MenuToolsDesktopColor");
			this.MenuToolsDesktopColor.Name = "MenuToolsDesktopColor";
			this.MenuToolsDesktopColor.Click += new System.EventHandler(this.MenuToolsPreferences_Click);
			// 
			// MenuToolsServicePassword
			// 
			resources.ApplyResources(this.MenuToolsServicePassword, "MenuToolsServicePassword");
			this.MenuToolsServicePassword.Name = "MenuToolsServicePassword";
			this.MenuToolsServicePassword.Click += new System.EventHandler(this.MenuToolsServicePassword_Click);
			// 
			// MenuToolsLanguage
			// 
			resources.ApplyResources(this.MenuToolsLanguage, "MenuToolsLanguage");
			this.MenuToolsLanguage.Name = "MenuToolsLanguage";
			this.MenuToolsLanguage.Click += new System.EventHandler(this.MenuToolsLanguage_Click);
			// 
			// MenuHelp
			// 
			resources.ApplyResources(this.MenuHelp, "MenuHelp");
			this.MenuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.MenuHelpGuida,
				this.MenuHelpAbout});
			this.MenuHelp.Name = "MenuHelp";
			// 
			// MenuHelpGuida
			// 
			resources.ApplyResources(this.MenuHelpGuida, "MenuHelpGuida");
			this.MenuHelpGuida.Name = "MenuHelpGuida";
			this.MenuHelpGuida.Click += new System.EventHandler(this.MenuHelpGuida_Click);
			// 
			// MenuHelpAbout
			// 
			resources.ApplyResources(this.MenuHelpAbout, "MenuHelpAbout");
			this.MenuHelpAbout.Name = "MenuHelpAbout";
			this.MenuHelpAbout.Click += new System.EventHandler(this.MenuHelpAbout_Click);
			// 
			// AnimTreeView
			// 
			resources.ApplyResources(this.AnimTreeView, "AnimTreeView");
			this.AnimTreeView.FullRowSelect = true;
			this.AnimTreeView.HideSelection = false;
			this.AnimTreeView.Name = "AnimTreeView";
			this.AnimTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.AnimTreeView_AfterSelect);
			this.AnimTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.AnimTreeView_NodeMouseClick);
			this.AnimTreeView.MouseHover += new System.EventHandler(this.AnimTreeView_MouseHover);
			// 
			// ControllerTreeView
			// 
			resources.ApplyResources(this.ControllerTreeView, "ControllerTreeView");
			this.ControllerTreeView.FullRowSelect = true;
			this.ControllerTreeView.HideSelection = false;
			this.ControllerTreeView.Name = "ControllerTreeView";
			this.ControllerTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ControllerTreeView_AfterSelect);
			this.ControllerTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ControllerTreeView_NodeMouseClick);
			this.ControllerTreeView.MouseHover += new System.EventHandler(this.ControllerTreeView_MouseHover);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.ControllerTreeView);
			this.Controls.Add(this.AnimTreeView);
			this.Controls.Add(this.m_ProjectPictureBox);
			this.Controls.Add(this.MenuForm);
			this.MainMenuStrip = this.MenuForm;
			this.Name = "MainForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.m_ProjectPictureBox)).EndInit();
			this.MenuForm.ResumeLayout(false);
			this.MenuForm.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
