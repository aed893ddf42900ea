/*
 * The help text is fixed in InitializeComponent, and the constructor then fills the info box and
 * picks the starting tab. The info entries are joined by three spaces on one line because that box
 * is single-line, so long details run past its width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Quick help for the main window: page 0 describes the ladder tab and page 1 the config tab.
    /// The licence details it is given are listed under the pages.
    /// </summary>
    public class HelpWindow : Form
    {
        private TabControl tabControlHelp;
        private TabPage tabPageLadder;
        private TabPage tabPageConfig;
        private TextBox textBoxLadder;
        private TextBox textBoxConfig;
        private TextBox textBoxInfo;
        private Button buttonOk;

        public HelpWindow(Dictionary<string, string> aboutInfo, int page)
        {
            InitializeComponent();
            textBoxInfo.Text = "DorvoLor " + MainForm.PsVersion + "   " +
                               string.Join("   ", aboutInfo.Select(item => item.Key + ": " + item.Value));
            // This must come after InitializeComponent, because the tabs exist only then. 0
            // selects Ladder and 1 selects Config.
            tabControlHelp.SelectedIndex = page;
        }

        private void InitializeComponent()
        {
            this.tabControlHelp = new TabControl();
            this.tabPageLadder = new TabPage();
            this.textBoxLadder = new TextBox();
            this.tabPageConfig = new TabPage();
            this.textBoxConfig = new TextBox();
            this.textBoxInfo = new TextBox();
            this.buttonOk = new Button();
            this.tabControlHelp.SuspendLayout();
            this.tabPageLadder.SuspendLayout();
            this.tabPageConfig.SuspendLayout();
            this.SuspendLayout();
            this.tabControlHelp.Controls.Add(this.tabPageLadder);
            this.tabControlHelp.Controls.Add(this.tabPageConfig);
            this.tabControlHelp.Location = new Point(12, 12);
            this.tabControlHelp.Name = "tabControlHelp";
            this.tabControlHelp.Size = new Size(460, 330);
            this.tabControlHelp.TabIndex = 1;
            this.tabPageLadder.Controls.Add(this.textBoxLadder);
            this.tabPageLadder.Name = "tabPageLadder";
            this.tabPageLadder.Text = "Ladder";
            this.textBoxLadder.Dock = DockStyle.Fill;
            this.textBoxLadder.Multiline = true;
            this.textBoxLadder.Name = "textBoxLadder";
            this.textBoxLadder.ReadOnly = true;
            this.textBoxLadder.ScrollBars = ScrollBars.Vertical;
            this.textBoxLadder.Text = string.Join(Environment.NewLine, new[]
                {
                    "Price ladder: the highest price is at the top and the last traded price is highlighted.",
                    "Volume column: the volume profile and the trade equaliser.",
                    "Alert column: tick a price to alert when it trades; the header box ticks or clears every price. " +
                    "Alerts are acknowledged with the Ack Alert hotkeys.",
                    "Scroll to the very top or bottom to add more prices.",
                    "Right click > Clear Profile resets the volume profile.",
                    "",
                    "Toolbar: the speaker mutes all sounds; Center re-centres the pitch and the ladder on the last price.",
                    "Sound menu: Trade Sounds, Alerts, Volume Control, Volume Alerts, Squawk and New Price Only.",
                    "Misc menu: Wizard, Options, Hotkeys, Always on Top, License, Register and About."
                });
            this.tabPageConfig.Controls.Add(this.textBoxConfig);
            this.tabPageConfig.Name = "tabPageConfig";
            this.tabPageConfig.Text = "Config";
            this.textBoxConfig.Dock = DockStyle.Fill;
            this.textBoxConfig.Multiline = true;
            this.textBoxConfig.Name = "textBoxConfig";
            this.textBoxConfig.ReadOnly = true;
            this.textBoxConfig.ScrollBars = ScrollBars.Vertical;
            this.textBoxConfig.Text = string.Join(Environment.NewLine, new[]
                {
                    "Settings: pick a saved profile, or Save, Save As, Delete or Open a settings file.",
                    "Sounds: the instruments for trades at the bid and at the ask, and for alerts.",
                    "Interval: the pitch step per price tick. Auto Center re-centres the pitch after the given number of ticks.",
                    "Duration and Alert Duration: the length of trade and alert notes.",
                    "Bid/Ask Pitch: map price to pitch for each side. Aggregate: combine trades up to the given size.",
                    "Volume: the overall sound level; the speaker button mutes.",
                    "Stereo: what the left and right speakers play. Mono: all sounds on one side.",
                    "",
                    "Volume Control: pick a volume mode. Trade Sounds and Volume Alerts switch it on.",
                    "Min, Mid and Max: the volume thresholds; the slider beside each sets its loudness and Play previews it.",
                    "Time (s): the time window of the volume modes that use one. Delta: count delta volume instead of total volume."
                });
            this.textBoxInfo.Location = new Point(12, 348);
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.Size = new Size(379, 20);
            this.textBoxInfo.TabIndex = 2;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(397, 346);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(484, 381);
            this.Controls.Add(this.tabControlHelp);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpWindow";
            this.ShowInTaskbar = false;
            this.Text = "DorvoLor Help";
            this.tabControlHelp.ResumeLayout(false);
            this.tabPageLadder.ResumeLayout(false);
            this.tabPageLadder.PerformLayout();
            this.tabPageConfig.ResumeLayout(false);
            this.tabPageConfig.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
