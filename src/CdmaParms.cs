/*
 * Four spin boxes take PN offset (0 to 511), chip and subchip (0 to 100, the control's default
 * range) and call delay (0 to 65535); Send sets Send and closes with OK, after which the caller
 * reads Delay and the three label strings, e.g. PN offset 37 gives "PN Offset: 37".
 */
using System;
using System.Windows.Forms;

namespace Tortoise
{
    // Asks for the CDMA parameters that Set CDMA Parameters sends to the unit
    public class CdmaParms : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown PnOffset;
        private System.Windows.Forms.NumericUpDown Chip;
        private System.Windows.Forms.NumericUpDown Subchip;
        private System.Windows.Forms.NumericUpDown CallDelay;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Stays false unless Send was clicked, so Cancel, Escape or closing the window all leave
        /// it false.
        /// </summary>
        public Boolean Send;

        public CdmaParms()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The box tops out at 65535, so the value fits an int.
        /// </summary>
        public int Delay { get { return (int)CallDelay.Value; } }
        public string PnStr { get { return "PN Offset: " + PnOffset.Value; } }
        public string ChipStr { get { return "Chip: " + Chip.Value; } }
        public string SubchipStr { get { return "Subchip: " + Subchip.Value; } }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Under Mono a field may show a typed number that its Value has not taken: take what each shows
            foreach (NumericUpDown field in new NumericUpDown[] { PnOffset, Chip, Subchip, CallDelay })
            {
                decimal shown;
                // Text that does not parse, such as an empty box, leaves Value as it was.
                if (decimal.TryParse(field.Text, out shown))
                    field.Value = Math.Max(field.Minimum, Math.Min(field.Maximum, shown));
            }
            Send = true;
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
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.PnOffset = new System.Windows.Forms.NumericUpDown();
            this.Chip = new System.Windows.Forms.NumericUpDown();
            this.Subchip = new System.Windows.Forms.NumericUpDown();
            this.CallDelay = new System.Windows.Forms.NumericUpDown();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.PnOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Chip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Subchip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CallDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "PN Offset";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Chip";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Subchip";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.Text = "Call Delay";
            // 
            // PnOffset
            // 
            this.PnOffset.Location = new System.Drawing.Point(120, 12);
            this.PnOffset.Maximum = new decimal(new int[] { 511, 0, 0, 0 });
            this.PnOffset.Name = "PnOffset";
            this.PnOffset.Size = new System.Drawing.Size(100, 20);
            this.PnOffset.TabIndex = 0;
            // 
            // Chip
            // 
            this.Chip.Location = new System.Drawing.Point(120, 42);
            this.Chip.Name = "Chip";
            this.Chip.Size = new System.Drawing.Size(100, 20);
            this.Chip.TabIndex = 1;
            // 
            // Subchip
            // 
            this.Subchip.Location = new System.Drawing.Point(120, 72);
            this.Subchip.Name = "Subchip";
            this.Subchip.Size = new System.Drawing.Size(100, 20);
            this.Subchip.TabIndex = 2;
            // 
            // CallDelay
            // 
            this.CallDelay.Location = new System.Drawing.Point(120, 102);
            this.CallDelay.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.CallDelay.Name = "CallDelay";
            this.CallDelay.Size = new System.Drawing.Size(100, 20);
            this.CallDelay.TabIndex = 3;
            // 
            // btnSend
            // 
            this.btnSend.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSend.Location = new System.Drawing.Point(12, 140);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(100, 25);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(120, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // CdmaParms
            // 
            this.AcceptButton = this.btnSend;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(234, 177);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.PnOffset);
            this.Controls.Add(this.Chip);
            this.Controls.Add(this.Subchip);
            this.Controls.Add(this.CallDelay);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CdmaParms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CDMA Parameters";
            ((System.ComponentModel.ISupportInitialize)(this.PnOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Chip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Subchip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CallDelay)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
