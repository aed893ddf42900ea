namespace DorvoLor.Lib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DorvoLor.Logger.Logging;

    public class HotkeyUserControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button HKDeleteButton;
        private System.Windows.Forms.Label HKName;
        private System.Windows.Forms.TextBox HKInputTextBox;

        public string HotkeyAction { get; set; }

        public string HotkeyDescription
        {
            get { return this.HKName.Text; }
            set
            {
                this.HKName.Text = value;
            }
        }

        public HotkeyUserControl()
        {
            InitializeComponent();
        }

        private void HKInputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            HotkeyForm.NewHKKeyDown(this.HKInputTextBox, e);
        }

        private void HKInputTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            HotkeyForm.NewHKKeyUp(this.HKInputTextBox, this.HotkeyAction, e);
        }

        private void HKInputTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control)
            {
                e.IsInputKey = true;
            }

            if (e.KeyCode == Keys.V)
            {
                e.IsInputKey = true;
            }
        }

        private void HKInputTextBox_Enter(object sender, EventArgs e)
        {
            HotkeyForm.NewHKEnter(this.HKInputTextBox, this.HotkeyAction);
        }

        private void HKInputTextBox_Leave(object sender, EventArgs e)
        {
            HotkeyForm.NewHKLeave(this.HKInputTextBox, this.HotkeyAction);
        }

        private void HKDeleteButton_Click(object sender, EventArgs e)
        {
            HotkeyForm.DeleteHK(this.HKInputTextBox, this.HotkeyAction);
        }

        private void HotkeyUserControl_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                string keySequence = string.Empty;
                if (HotkeyForm.HotkeyLookup(this.HotkeyAction, out keySequence))
                {
                    this.HKInputTextBox.Text = keySequence;
                }

                if (GlobalHotkeyRegister.Instance.Lookup(this.HotkeyAction, out keySequence))
                {
                    this.HKInputTextBox.Text = keySequence;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.HKDeleteButton = new System.Windows.Forms.Button();
            this.HKName = new System.Windows.Forms.Label();
            this.HKInputTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();

            this.HKDeleteButton.Location = new System.Drawing.Point(269, 3);
            this.HKDeleteButton.Name = "HKDeleteButton";
            this.HKDeleteButton.Size = new System.Drawing.Size(48, 20);
            this.HKDeleteButton.TabIndex = 11;
            this.HKDeleteButton.Text = "Delete";
            this.HKDeleteButton.UseVisualStyleBackColor = true;
            this.HKDeleteButton.Click += new System.EventHandler(this.HKDeleteButton_Click);

            this.HKName.AutoSize = true;
            this.HKName.Location = new System.Drawing.Point(0, 6);
            this.HKName.Name = "HKName";
            this.HKName.Size = new System.Drawing.Size(60, 13);
            this.HKName.TabIndex = 10;
            this.HKName.Text = "Description";
            
            this.HKInputTextBox.BackColor = System.Drawing.Color.White;
            this.HKInputTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.HKInputTextBox.Location = new System.Drawing.Point(77, 3);
            this.HKInputTextBox.Name = "HKInputTextBox";
            this.HKInputTextBox.ReadOnly = true;
            this.HKInputTextBox.ShortcutsEnabled = false;
            this.HKInputTextBox.Size = new System.Drawing.Size(186, 20);
            this.HKInputTextBox.TabIndex = 9;
            this.HKInputTextBox.TabStop = false;
            this.HKInputTextBox.Enter += new System.EventHandler(this.HKInputTextBox_Enter);
            this.HKInputTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HKInputTextBox_KeyDown);
            this.HKInputTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HKInputTextBox_KeyUp);
            this.HKInputTextBox.Leave += new System.EventHandler(this.HKInputTextBox_Leave);
            this.HKInputTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.HKInputTextBox_PreviewKeyDown);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.HKDeleteButton);
            this.Controls.Add(this.HKName);
            this.Controls.Add(this.HKInputTextBox);
            this.Name = "HotkeyUserControl";
            this.Size = new System.Drawing.Size(323, 27);
            this.Load += new System.EventHandler(this.HotkeyUserControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
