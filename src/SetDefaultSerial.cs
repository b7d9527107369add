/*
 * The constructor checks the radio button for the current port, and after OK GetSerialPort turns
 * the checked one back into a port name.
 */
using System;
using System.Windows.Forms;

namespace Tortoise
{
    // Chooses the serial port used by Connect via RS-232
    public class SetDefaultSerial : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton COM1;
        private System.Windows.Forms.RadioButton COM2;
        private System.Windows.Forms.RadioButton COM3;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;

        // curport 1 to 3 is the port chosen now, 4 is none
        public SetDefaultSerial(Int16 curport)
        {
            InitializeComponent();
            // Any curport outside 1 to 3, such as 4, leaves all three unchecked; the buttons share
            // one container, so checking one clears the others.
            COM1.Checked = curport == 1;
            COM2.Checked = curport == 2;
            COM3.Checked = curport == 3;
        }

        public string GetSerialPort()
        {
            if (COM2.Checked) return "COM2";
            if (COM3.Checked) return "COM3";
            // COM1 also covers nothing checked, so curport 4 left unchanged comes back as "COM1".
            return "COM1";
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
            this.COM1 = new System.Windows.Forms.RadioButton();
            this.COM2 = new System.Windows.Forms.RadioButton();
            this.COM3 = new System.Windows.Forms.RadioButton();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // COM1
            // 
            this.COM1.Location = new System.Drawing.Point(12, 12);
            this.COM1.Name = "COM1";
            this.COM1.Size = new System.Drawing.Size(100, 22);
            this.COM1.TabIndex = 0;
            this.COM1.Text = "COM1";
            // 
            // COM2
            // 
            this.COM2.Location = new System.Drawing.Point(12, 38);
            this.COM2.Name = "COM2";
            this.COM2.Size = new System.Drawing.Size(100, 22);
            this.COM2.TabIndex = 1;
            this.COM2.Text = "COM2";
            // 
            // COM3
            // 
            this.COM3.Location = new System.Drawing.Point(12, 64);
            this.COM3.Name = "COM3";
            this.COM3.Size = new System.Drawing.Size(100, 22);
            this.COM3.TabIndex = 2;
            this.COM3.Text = "COM3";
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(12, 98);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(80, 25);
            this.OK.TabIndex = 3;
            this.OK.Text = "OK";
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(102, 98);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(80, 25);
            this.Cancel.TabIndex = 4;
            this.Cancel.Text = "Cancel";
            // 
            // SetDefaultSerial
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(194, 135);
            this.Controls.Add(this.COM1);
            this.Controls.Add(this.COM2);
            this.Controls.Add(this.COM3);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetDefaultSerial";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RS232";
            this.ResumeLayout(false);
        }
    }
}
