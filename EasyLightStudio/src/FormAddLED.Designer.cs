namespace EasyLightStudio
{
    partial class FormAddLED
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddLED));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ControllerList = new System.Windows.Forms.ListView();
            this.ChannelList = new System.Windows.Forms.ListView();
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
            // ControllerList
            // 
            resources.ApplyResources(this.ControllerList, "ControllerList");
            this.ControllerList.GridLines = true;
            this.ControllerList.HideSelection = false;
            this.ControllerList.MultiSelect = false;
            this.ControllerList.Name = "ControllerList";
            this.ControllerList.UseCompatibleStateImageBehavior = false;
            this.ControllerList.View = System.Windows.Forms.View.Details;
            this.ControllerList.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ControllerList_ColumnWidthChanging);
            this.ControllerList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.ControllerList_ItemSelectionChanged);
            // 
            // ChannelList
            // 
            resources.ApplyResources(this.ChannelList, "ChannelList");
            this.ChannelList.GridLines = true;
            this.ChannelList.HideSelection = false;
            this.ChannelList.MultiSelect = false;
            this.ChannelList.Name = "ChannelList";
            this.ChannelList.UseCompatibleStateImageBehavior = false;
            this.ChannelList.View = System.Windows.Forms.View.Details;
            this.ChannelList.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ChannelList_ColumnWidthChanging);
            this.ChannelList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.ChannelList_ItemSelectionChanged);
            // 
            // FormAddLED
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.ChannelList);
            this.Controls.Add(this.ControllerList);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddLED";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAddLED_KeyDown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.ListView ControllerList;
        private System.Windows.Forms.ListView ChannelList;
    }
}
