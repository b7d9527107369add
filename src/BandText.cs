/*
 * The caller sets TX, Band and CurBandText, calls ShowCurrent, then shows the dialog; DialogResult
 * tells OK from Program (Yes) and Cancel, and GetNewName reads the edited name, which the box
 * limits to 8 characters.
 */
using System;
using System.Windows.Forms;

namespace Tortoise
{
    // Renames a band: OK renames it on screen, Program also programs it into the unit
    public class BandText : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox BandName;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Program;
        private System.Windows.Forms.Button Cancel;

        public int TX;
        public int Band;
        public string CurBandText;

        public BandText()
        {
            InitializeComponent();
        }

        public void ShowCurrent()
        {
            label1.Text = "TX" + TX + " Band " + Band;
            // Trailing NULs of the fixed-width name are cut so the box holds only the text, e.g.
            // "LOW" followed by five NULs shows as "LOW".
            BandName.Text = CurBandText.TrimEnd('\0');
        }

        // Copies at most 8 characters of the new name into txt
        public void GetNewName(char[] txt)
        {
            // txt needs room for 8 characters; a shorter name such as "LOW" writes only txt[0] to
            // txt[2] and leaves the rest of txt as it was.
            BandName.Text.CopyTo(0, txt, 0, Math.Min(BandName.Text.Length, 8));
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
            this.BandName = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Program = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 20);
            // 
            // BandName
            // 
            this.BandName.Location = new System.Drawing.Point(12, 40);
            this.BandName.MaxLength = 8;
            this.BandName.Name = "BandName";
            this.BandName.Size = new System.Drawing.Size(260, 20);
            this.BandName.TabIndex = 0;
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(12, 75);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(80, 25);
            this.OK.TabIndex = 1;
            this.OK.Text = "OK";
            // 
            // Program
            // 
            this.Program.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Program.Location = new System.Drawing.Point(102, 75);
            this.Program.Name = "Program";
            this.Program.Size = new System.Drawing.Size(80, 25);
            this.Program.TabIndex = 2;
            this.Program.Text = "Program";
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(192, 75);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(80, 25);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = "Cancel";
            // 
            // BandText
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(284, 112);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BandName);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Program);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BandText";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Band Name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
