/*
 * The box takes up to 11 characters, the length of ddd.ddd.ddd; after OK the caller reads the
 * public MAC box or calls CopyMAC.
 */
using System;
using System.Windows.Forms;

namespace Tortoise
{
    // Asks for the unit's MAC, written ddd.ddd.ddd
    public class GetMAC : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox MAC;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;

        public GetMAC()
        {
            InitializeComponent();
        }

        // Copies the entered MAC into mac
        public void CopyMAC(char[] mac)
        {
            // The copy stops at whichever is shorter, so a short entry leaves the tail of mac
            // untouched and a longer one is cut at mac.Length.
            MAC.Text.CopyTo(0, mac, 0, Math.Min(MAC.Text.Length, mac.Length));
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
            this.label1 = new System.Windows.Forms.Label();
            this.MAC = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.label1.Text = "Supplied MAC (ddd.ddd.ddd)";
            // 
            // MAC
            // 
            this.MAC.Location = new System.Drawing.Point(12, 40);
            this.MAC.MaxLength = 11;
            this.MAC.Name = "MAC";
            this.MAC.Size = new System.Drawing.Size(200, 20);
            this.MAC.TabIndex = 0;
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(12, 75);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(95, 25);
            this.OK.TabIndex = 1;
            this.OK.Text = "OK";
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(117, 75);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(95, 25);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel";
            // 
            // GetMAC
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(224, 112);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MAC);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetMAC";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MAC";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
