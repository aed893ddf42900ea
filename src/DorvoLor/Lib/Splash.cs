using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Borderless "loading" window laid over a window while that window is being set up. MainForm
    /// keeps one instance, so CloseForm only hides it and ShowSplashScreen can show it again.
    /// </summary>
    public class Splash : Form
    {
        private readonly SimpleLogger _logger = new SimpleLogger();
        private Label labelTitle;
        private Label labelMsg;

        public Splash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the splash at the given position and size, with a title and a first message.
        /// </summary>
        public void ShowSplashScreen(int x, int y, Size size, string text, string msg)
        {
            try
            {
                Location = new Point(x, y);
                Size = size;
                labelTitle.Text = text;
                labelMsg.Text = msg;
                Show();
                // The caller keeps the UI thread busy, so the splash is painted now.
                Refresh();
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void SetMsg(string msg)
        {
            try
            {
                labelMsg.Text = msg;
                Refresh();
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Hides the splash. Safe to call when it is not showing.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                Hide();
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.labelMsg = new Label();
            this.SuspendLayout();
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(300, 120);
            this.labelTitle.TextAlign = ContentAlignment.BottomCenter;
            this.labelMsg.Dock = DockStyle.Fill;
            this.labelMsg.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelMsg.Name = "labelMsg";
            this.labelMsg.TextAlign = ContentAlignment.TopCenter;
            this.labelMsg.Padding = new Padding(0, 20, 0, 0);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(300, 300);
            this.Controls.Add(this.labelMsg);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
