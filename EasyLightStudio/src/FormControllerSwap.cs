/*
 * Lists the project's other controllers, sorted by address, and hands the chosen one to the caller
 * through SelectedController. The constructor fills m_Controllers and the list items in step, so a
 * list index maps straight to its controller. ButtonOK_Click reads that index and sets
 * DialogResult to OK only when an item is selected.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Lists the project's other controllers by name; the one chosen is left in
	/// SelectedController for the caller, which swaps the two addresses.
	/// </summary>
	public class FormControllerSwap : System.Windows.Forms.Form
	{
		public Controller SelectedController;

		// The other controllers, in the order of the list's items.
		private List<Controller> m_Controllers = new List<Controller>();

		public FormControllerSwap(Project project, Controller controller)
		{
			InitializeComponent();

			Text = L.s("FORM_CTRSWAP_TITLE");
			label1.Text = string.Format(L.s("FORM_CTRSWAP_LABEL"), controller.Name);
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			// Listed by ascending address, as FormControllers lists them.
			List<int> sorted = new List<int>(project.ControllersMap.Keys);
			sorted.Sort();
			foreach (int address in sorted)
			{
				Controller c = project.ControllersMap[address];
				// Compared by reference: the controller being swapped is left out, so three
				// controllers give a list of two.
				if (c != controller)
				{
					m_Controllers.Add(c);
					ListBoxControllers.Items.Add(c.Name);
				}
			}
			if (ListBoxControllers.Items.Count > 0)
			{
				// Preselecting the first item lets OK work at once; an empty list keeps
				// SelectedIndex at -1.
				ListBoxControllers.SelectedIndex = 0;
			}

			Icon = Resource.logo;
		}

		internal void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// With no other controller there is nothing to swap with.
			if (ListBoxControllers.SelectedIndex < 0)
			{
				// SelectedController stays null and the dialog stays open, since DialogResult is
				// not set.
				return;
			}
			SelectedController = m_Controllers[ListBoxControllers.SelectedIndex];
			this.DialogResult = DialogResult.OK;
		}

		private void FormControllerSwap_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "add_controller.htm");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			ListBoxControllers = new System.Windows.Forms.ListBox();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 9);
			label1.Size = new Size(258, 26);
			ListBoxControllers.Location = new Point(12, 38);
			ListBoxControllers.Name = "ListBoxControllers";
			ListBoxControllers.Size = new Size(258, 134);
			ListBoxControllers.TabIndex = 0;

			ButtonOK.Location = new Point(114, 182);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 1;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 182);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 2;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 217);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(label1);
			Controls.Add(ListBoxControllers);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormControllerSwap_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox ListBoxControllers;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
