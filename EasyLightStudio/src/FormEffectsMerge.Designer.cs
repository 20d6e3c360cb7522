namespace EasyLightStudio {
	partial class FormEffectsMerge {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsMerge));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ListViewAnimA = new System.Windows.Forms.ListView();
			this.ListViewAnimB = new System.Windows.Forms.ListView();
			this.ProgressBar = new System.Windows.Forms.ProgressBar();
			this.label3 = new System.Windows.Forms.Label();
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
			// ListViewAnimA
			// 
			resources.ApplyResources(this.ListViewAnimA, "ListViewAnimA");
			this.ListViewAnimA.FullRowSelect = true;
			this.ListViewAnimA.GridLines = true;
			this.ListViewAnimA.HideSelection = false;
			this.ListViewAnimA.MultiSelect = false;
			this.ListViewAnimA.Name = "ListViewAnimA";
			this.ListViewAnimA.UseCompatibleStateImageBehavior = false;
			this.ListViewAnimA.View = System.Windows.Forms.View.Details;
			this.ListViewAnimA.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ListViewAnimA_ColumnWidthChanging);
			// 
			// ListViewAnimB
			// 
			resources.ApplyResources(this.ListViewAnimB, "ListViewAnimB");
			this.ListViewAnimB.FullRowSelect = true;
			this.ListViewAnimB.GridLines = true;
			this.ListViewAnimB.HideSelection = false;
			this.ListViewAnimB.MultiSelect = false;
			this.ListViewAnimB.Name = "ListViewAnimB";
			this.ListViewAnimB.UseCompatibleStateImageBehavior = false;
			this.ListViewAnimB.View = System.Windows.Forms.View.Details;
			this.ListViewAnimB.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ListViewAnimB_ColumnWidthChanging);
			// 
			// ProgressBar
			// 
			resources.ApplyResources(this.ProgressBar, "ProgressBar");
			this.ProgressBar.Name = "ProgressBar";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// FormEffectsMerge
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			this.ControlBox = false;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ProgressBar);
			this.Controls.Add(this.ListViewAnimB);
			this.Controls.Add(this.ListViewAnimA);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEffectsMerge";
			this.ShowInTaskbar = false;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsMerge_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.ListView ListViewAnimA;
		private System.Windows.Forms.ListView ListViewAnimB;
		private System.Windows.Forms.ProgressBar ProgressBar;
		private System.Windows.Forms.Label label3;
	}
}
