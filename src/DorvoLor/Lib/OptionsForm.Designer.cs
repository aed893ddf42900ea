namespace DorvoLor.Lib
{
    partial class OptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyGridOptions = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGridOptions
            // 
            this.propertyGridOptions.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.propertyGridOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridOptions.Location = new System.Drawing.Point(0, 0);
            this.propertyGridOptions.Margin = new System.Windows.Forms.Padding(4);
            this.propertyGridOptions.Name = "propertyGridOptions";
            this.propertyGridOptions.Size = new System.Drawing.Size(548, 324);
            this.propertyGridOptions.TabIndex = 0;
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 324);
            this.Controls.Add(this.propertyGridOptions);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsFormLoad);
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.PropertyGrid propertyGridOptions;
    }
}
