using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
    partial class FormControllers : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControllers));
            this.ControllerView = new System.Windows.Forms.ListView();
            this.ButtonAdd = new System.Windows.Forms.Button();
            this.ButtonDel = new System.Windows.Forms.Button();
            this.ButtonEdit = new System.Windows.Forms.Button();
            this.ButtonClose = new System.Windows.Forms.Button();
            this.ButtonSwap = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ControllerView
            // 
            resources.ApplyResources(this.ControllerView, "ControllerView");
            this.ControllerView.FullRowSelect = true;
            this.ControllerView.GridLines = true;
            this.ControllerView.HideSelection = false;
            this.ControllerView.MultiSelect = false;
            this.ControllerView.Name = "ControllerView";
            this.ControllerView.UseCompatibleStateImageBehavior = false;
            this.ControllerView.View = System.Windows.Forms.View.Details;
            this.ControllerView.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ControllerView_ColumnWidthChanging);
            this.ControllerView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.ControllerView_ItemSelectionChanged);
            // 
            // ButtonAdd
            // 
            resources.ApplyResources(this.ButtonAdd, "ButtonAdd");
            this.ButtonAdd.Name = "ButtonAdd";
            this.ButtonAdd.UseVisualStyleBackColor = true;
            this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // ButtonDel
            // 
            resources.ApplyResources(this.ButtonDel, "ButtonDel");
            this.ButtonDel.Name = "ButtonDel";
            this.ButtonDel.UseVisualStyleBackColor = true;
            this.ButtonDel.Click += new System.EventHandler(this.ButtonDel_Click);
            // 
            // ButtonEdit
            // 
            resources.ApplyResources(this.ButtonEdit, "ButtonEdit");
            this.ButtonEdit.Name = "ButtonEdit";
            this.ButtonEdit.UseVisualStyleBackColor = true;
            this.ButtonEdit.Click += new System.EventHandler(this.ButtonEdit_Click);
            // 
            // ButtonClose
            // 
            resources.ApplyResources(this.ButtonClose, "ButtonClose");
            this.ButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonClose.Name = "ButtonClose";
            this.ButtonClose.UseVisualStyleBackColor = true;
            this.ButtonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // ButtonSwap
            // 
            resources.ApplyResources(this.ButtonSwap, "ButtonSwap");
            this.ButtonSwap.Name = "ButtonSwap";
            this.ButtonSwap.UseVisualStyleBackColor = true;
            this.ButtonSwap.Click += new System.EventHandler(this.ButtonSwap_Click);
            // 
            // FormControllers
            // 
            this.AcceptButton = this.ButtonClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonClose;
            this.ControlBox = false;
            this.Controls.Add(this.ButtonSwap);
            this.Controls.Add(this.ButtonClose);
            this.Controls.Add(this.ButtonEdit);
            this.Controls.Add(this.ButtonDel);
            this.Controls.Add(this.ButtonAdd);
            this.Controls.Add(this.ControllerView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormControllers";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormControllers_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        private ListView ControllerView;
        private Button ButtonAdd;
        private Button ButtonDel;
        private Button ButtonEdit;
        private Button ButtonClose;
        private Button ButtonSwap;
    }
}
