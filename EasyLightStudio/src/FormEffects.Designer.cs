namespace EasyLightStudio
{
    public partial class FormEffects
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

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffects));
            EffectsList = new System.Windows.Forms.ListView();
            SuspendLayout();
            //
            // EffectsList
            //
            resources.ApplyResources(EffectsList, "EffectsList");
            EffectsList.Cursor = System.Windows.Forms.Cursors.Hand;
            EffectsList.MultiSelect = false;
            EffectsList.Name = "EffectsList";
            EffectsList.UseCompatibleStateImageBehavior = false;
            EffectsList.DoubleClick += new System.EventHandler(EffectsList_DoubleClick);
            EffectsList.KeyDown += new System.Windows.Forms.KeyEventHandler(EffectsList_KeyDown);
            //
            // FormEffects
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(EffectsList);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormEffects";
            ShowInTaskbar = false;
            KeyDown += new System.Windows.Forms.KeyEventHandler(FormEffects_KeyDown);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView EffectsList;
    }
}
