/*
 * Builds the text once, in the constructor, after InitializeComponent has created the box. The
 * single OK button is both accept and cancel button, so Enter and Esc both close the window with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Shows the program version and the licence details it is given (key, name, expiry, trial,
    /// type, platform, registration), one "name: value" line each. The text can be copied.
    /// </summary>
    public class About : Form
    {
        private TextBox textBoxInfo;
        private Button buttonOk;

        public About(Dictionary<string, string> aboutInfo)
        {
            InitializeComponent();
            // Entries appear in the dictionary's enumeration order, and an empty dictionary leaves
            // only the version line and a blank line.
            textBoxInfo.Text = "DorvoLor " + MainForm.PsVersion + Environment.NewLine + Environment.NewLine +
                               string.Join(Environment.NewLine, aboutInfo.Select(item => item.Key + ": " + item.Value));
        }

        private void InitializeComponent()
        {
            this.textBoxInfo = new TextBox();
            this.buttonOk = new Button();
            this.SuspendLayout();
            this.textBoxInfo.Location = new Point(12, 12);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.Size = new Size(320, 140);
            this.textBoxInfo.TabIndex = 1;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(257, 160);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(344, 195);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.Text = "About DorvoLor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
