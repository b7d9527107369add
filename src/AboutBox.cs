/*
 * Shows a fixed dialog with the product name and a version line taken from the assembly; OK is
 * both the accept and the cancel button, so Enter, Escape and a click all close it with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace Tortoise
{
    // Help > About: the program's name and version
    public class AboutBox : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Button OK;

        public AboutBox()
        {
            InitializeComponent();
            labelVersion.Text = "Version " + typeof(AboutBox).Assembly.GetName().Version.ToString(2);
        }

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
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.Location = new System.Drawing.Point(12, 15);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(260, 20);
            this.labelProduct.Text = "EVRAFEN Tortoise CDMA Interface";
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(12, 40);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(260, 20);
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(192, 72);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(80, 25);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.OK;
            this.ClientSize = new System.Drawing.Size(284, 109);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
