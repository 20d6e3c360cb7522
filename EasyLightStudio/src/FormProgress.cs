/*
 * Shows a small fixed window with a caption, a text line and a progress bar, and it has no control
 * box. Callers can set the range, which defaults to 0 to 100, and then push the bar value and
 * label text together through SetValueLabel. Whenever the form loses focus, it takes focus back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public class FormProgress : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        public FormProgress()
        {
            InitializeComponent();
            // With the 0 to 100 default, callers can pass percentages without calling SetRange
            // first.
            this.SetRange(0, 100);
            this.Text = "";
            this.Label.Text = "";
            this.Icon = global::EasyLightStudio.Resource.logo; 
        }

        public void SetRange(int min, int max)
        {
            this.ProgressBar.Minimum = min;
            this.ProgressBar.Maximum = max;
            this.ProgressBar.Step = 1;
        }

        public void SetTitle(string text)
        {
            this.Text = text;
        }

        public void SetValueLabel(int val, string text)
        {
            // A value outside Minimum to Maximum makes ProgressBar throw
            // ArgumentOutOfRangeException, so the label is then not updated.
            this.ProgressBar.Value = val;
            this.Label.Text = text;
        }

        private void FormProgress_LostFocus(object sender, System.EventArgs e)
        {
            // Pulls focus back on every focus loss, which keeps this window in front of the user.
            this.Focus();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            this.ProgressBar.Location = new System.Drawing.Point(12, 36);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(260, 27);
            this.ProgressBar.TabIndex = 0;
            // 
            // Label
            // 
            this.Label.AutoSize = true;
            this.Label.Location = new System.Drawing.Point(12, 9);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(35, 13);
            this.Label.TabIndex = 1;
            this.Label.Text = "label1";
            // 
            // FormProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 75);
            this.ControlBox = false;
            this.Controls.Add(this.Label);
            this.Controls.Add(this.ProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Progress...";
            this.LostFocus += new System.EventHandler(this.FormProgress_LostFocus);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Label Label;
    }
}
