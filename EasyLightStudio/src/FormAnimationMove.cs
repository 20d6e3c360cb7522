/*
 * Runs a modal dialog in which the user picks a new position for one animation in a project. The
 * list view shows every animation numbered from 1. The four buttons move the item at
 * DestAnimationIndex up, down, to the top or to the bottom, and the index follows the item's
 * current row. Only the list view is reordered here; the caller reads the public
 * DestAnimationIndex after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAnimationMove : System.Windows.Forms.Form
	{
		private Project m_Project;
		private int m_SorgAnimationIndex;
		public int DestAnimationIndex;
		/// <summary>
		/// Animation count taken once at construction; the down and bottom buttons treat it minus
		/// one as the last row.
		/// </summary>
		private int m_NAnimations;

		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;		
		private System.Windows.Forms.ListView ListViewAnim;
		private System.Windows.Forms.Button ButtonUp;
		private System.Windows.Forms.Button ButtonDown;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button BottonTop;
		private System.Windows.Forms.Button ButtonBottom;

		public FormAnimationMove(Project project, int position)
		{
			InitializeComponent();
			m_Project = project;
			m_SorgAnimationIndex = position;
			DestAnimationIndex = m_SorgAnimationIndex;
			m_NAnimations = project.Animations.Count;
			Icon = Resource.logo;
			PopulateAnimList();
		}

		private void PopulateAnimList()
		{
			ColumnHeader ch = new ColumnHeader();
			ch.Text = L.s("WORD_Animations");
			ch.Width = 120;
			ListViewAnim.Columns.Add(ch);

			int NAnimations = m_Project.Animations.Count;

			for (int i = 0; i < NAnimations; i++)
			{
				Animation anim = (Animation) m_Project.Animations[i];
				// Shows the 1-based number, then the name left-aligned and padded to 12
				// characters, so index 0 named Intro becomes "1 Intro" plus padding. Tag keeps the
				// 0-based index.
				ListViewItem item = new ListViewItem(
					String.Format("{0} {1,-12}", i+1, anim.Name));
				item.Tag = i;
				ListViewAnim.Items.Add(item);
				ListViewAnim.Items[i].Selected = false;
				if (m_Project.i_Animation == i)
				{
					ListViewAnim.Items[i].Selected = true;
				}
			}
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it with that result.
			DialogResult = DialogResult.OK;
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void ButtonUp_Click(object sender, System.EventArgs e)
		{
			if (DestAnimationIndex == 0)
			{
				return;
			}

			// Removes the item, reinserts it one row earlier and moves the index with it; at row 0
			// nothing changes.
			ListViewItem item = ListViewAnim.Items[DestAnimationIndex];
			ListViewAnim.Items[DestAnimationIndex].Remove();
			ListViewAnim.Items.Insert(DestAnimationIndex - 1, item);
			DestAnimationIndex--;
		}

		private void ButtonDown_Click(object sender, System.EventArgs e)
		{
			if (DestAnimationIndex == m_NAnimations-1)
			{
				return;
			}

			ListViewItem item = ListViewAnim.Items[DestAnimationIndex];
			ListViewAnim.Items[DestAnimationIndex].Remove();
			ListViewAnim.Items.Insert(DestAnimationIndex + 1, item);
			DestAnimationIndex++;
		}

		private void BottonTop_Click(object sender, System.EventArgs e)
		{
			if (DestAnimationIndex == 0)
			{
				return;
			}
			
			ListViewItem item = ListViewAnim.Items[DestAnimationIndex];
			ListViewAnim.Items[DestAnimationIndex].Remove();
			ListViewAnim.Items.Insert(0, item);
			DestAnimationIndex = 0;
		}

		private void ButtonBottom_Click(object sender, System.EventArgs e)
		{
			if (DestAnimationIndex == m_NAnimations-1)
			{
				return;
			}

			// After the removal the list holds one item fewer, so inserting at m_NAnimations-1
			// puts the item at the end.
			ListViewItem item = ListViewAnim.Items[DestAnimationIndex];
			ListViewAnim.Items[DestAnimationIndex].Remove();
			ListViewAnim.Items.Insert(m_NAnimations-1, item);
			DestAnimationIndex = m_NAnimations-1;
		}

		private void FormAnimationMove_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				Help.ShowHelp(this, Globals.HelpFile, @"animation_menu.htm#move");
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAnimationMove));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ListViewAnim = new System.Windows.Forms.ListView();
			this.ButtonUp = new System.Windows.Forms.Button();
			this.ButtonDown = new System.Windows.Forms.Button();
			this.BottonTop = new System.Windows.Forms.Button();
			this.ButtonBottom = new System.Windows.Forms.Button();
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
			// ListViewAnim
			// 
			this.ListViewAnim.GridLines = true;
			resources.ApplyResources(this.ListViewAnim, "ListViewAnim");
			this.ListViewAnim.HideSelection = false;
			this.ListViewAnim.MultiSelect = false;
			this.ListViewAnim.Name = "ListViewAnim";
			this.ListViewAnim.UseCompatibleStateImageBehavior = false;
			this.ListViewAnim.View = System.Windows.Forms.View.Details;
			// 
			// ButtonUp
			// 
			resources.ApplyResources(this.ButtonUp, "ButtonUp");
			this.ButtonUp.Name = "ButtonUp";
			this.ButtonUp.UseVisualStyleBackColor = true;
			this.ButtonUp.Click += new System.EventHandler(this.ButtonUp_Click);
			// 
			// ButtonDown
			// 
			resources.ApplyResources(this.ButtonDown, "ButtonDown");
			this.ButtonDown.Name = "ButtonDown";
			this.ButtonDown.UseVisualStyleBackColor = true;
			this.ButtonDown.Click += new System.EventHandler(this.ButtonDown_Click);
			// 
			// BottonTop
			// 
			resources.ApplyResources(this.BottonTop, "BottonTop");
			this.BottonTop.Name = "BottonTop";
			this.BottonTop.UseVisualStyleBackColor = true;
			this.BottonTop.Click += new System.EventHandler(this.BottonTop_Click);
			// 
			// ButtonBottom
			// 
			resources.ApplyResources(this.ButtonBottom, "ButtonBottom");
			this.ButtonBottom.Name = "ButtonBottom";
			this.ButtonBottom.UseVisualStyleBackColor = true;
			this.ButtonBottom.Click += new System.EventHandler(this.ButtonBottom_Click);
			// 
			// FormAnimationMove
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.ButtonBottom);
			this.Controls.Add(this.BottonTop);
			this.Controls.Add(this.ButtonDown);
			this.Controls.Add(this.ButtonUp);
			this.Controls.Add(this.ListViewAnim);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAnimationMove";
			this.ShowInTaskbar = false;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAnimationMove_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
