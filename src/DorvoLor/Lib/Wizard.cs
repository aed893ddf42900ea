/*
 * Runs a four-page yes/no settings wizard on top of the main form. Each answer goes through
 * NoClick or YesClick to mark the chosen button, then writes a setting, shows a tip in the page's
 * info box and points at the matching main-form control with a tooltip. Most answers write
 * straight into the live main form's controls and Options. The Squawk answers write into
 * NewSettings. Initialize must run before the form is shown: it takes an XML deep-copy snapshot
 * that Cancel hands back, while Finish closes and keeps everything already applied. Page changes
 * reset the navigation buttons and the main form highlight, and most handlers log exceptions
 * through SimpleLogger instead of letting them escape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DorvoLor.Logger.Logging;
using DorvoLor.Lib;

namespace DorvoLor.Lib
{
    /// <summary>
    /// The wizard holds no copy of the main form's state beyond the snapshot. Its handlers reach
    /// into the main form passed to the constructor through its public controls, Options and
    /// Initialize methods, so effects appear on the main form while the wizard is still open.
    /// </summary>
    public class Wizard : Form
    {
        #region Properties

        /// <summary>
        /// Filled in Initialize from the main form's current settings. The Squawk page answers
        /// write here, while most other answers write straight to the main form.
        /// </summary>
        public SettingsHandler.SettingsCollection NewSettings { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Each wizard has its own logger. Every catch block passes MethodBase.GetCurrentMethod(),
        /// so a log entry names the handler that failed rather than a shared helper.
        /// </summary>
        private readonly SimpleLogger _logger = new SimpleLogger();
        /// <summary>
        /// Set only by BackupSettings, and this is what Cancel hands back to the main form.
        /// </summary>
        private SettingsHandler.SettingsCollection _oldSettings;
        /// <summary>
        /// Every handler dereferences this main form. If it were null, each handler inside a try
        /// block would only log a NullReferenceException and change nothing.
        /// </summary>
        private readonly MainForm _dorvoLor;

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The four navigation buttons are added to the form itself, below the tab control, so they
        /// stay on screen whichever page is selected.
        /// </summary>
        private Button buttonNext;
        private Button buttonPrev;
        private Button buttonCancel;
        private Button buttonFinish;
        /// <summary>
        /// Page index 0, holding four question groups with the shared tip box below them.
        /// </summary>
        private TabPage tabPageSquawk;
        /// <summary>
        /// The loudness question. Its Enabled state is tied to groupBoxSquawkMF: Squawk Yes and
        /// Inside Yes enable both, and Inside No disables both when no squawk remains.
        /// </summary>
        private GroupBox groupBoxLoud;
        private TextBox textBoxSquawkVolume;
        private Button buttonSquawkVolYes;
        private Button buttonSquawkVolNo;
        /// <summary>
        /// The inside-market commentary question. No handler disables this group, so it can always
        /// be answered.
        /// </summary>
        private GroupBox groupBox1;
        private TextBox textBoxSquawkInside;
        private Button buttonSquawkInsideYes;
        private Button buttonSquawkInsideNo;
        private GroupBox groupBoxSquawkMF;
        private Button buttonSquawkFemale;
        private TextBox textBoxSquawkMaleFemale;
        private Button buttonSquawkMale;
        private GroupBox groupBoxSquawk;
        private TextBox textBoxStepSquawkPrices;
        private Button buttonSquawkYes;
        private Button buttonSquawkNo;
        /// <summary>
        /// The Squawk page's tip box. NoClick writes into it even when the answer was given on
        /// another page.
        /// </summary>
        private TextBox textBoxSquawkInfo;
        private TextBox textBoxIntro;
        /// <summary>
        /// The order in which the pages are added in InitializeComponent fixes their indices at 0
        /// to 3, which the Next and Previous bounds depend on.
        /// </summary>
        private TabControl tabControlWizard;
        private TabPage tabPageTape;
        /// <summary>
        /// The combine, filter and pitch groups on the Tape page are switched on and off together
        /// by the Trade Sounds answers.
        /// </summary>
        private GroupBox groupBoxTradeCombine;
        private TextBox textBoxCombine;
        private Button buttonCombineYes;
        private Button buttonCombineNo;
        private GroupBox groupBoxTradeFilter;
        private TextBox textBoxFilterTrades;
        private Button buttonFilterYes;
        private Button buttonFilterNo;
        private GroupBox groupBoxTradePitch;
        private Button buttonPitchYes;
        private TextBox textBoxTradePitch;
        private Button buttonPitchNo;
        private GroupBox groupBox6;
        private TextBox textBoxTradeSounds;
        private Button buttonTradeSoundsYes;
        private Button buttonTradeSoundsNo;
        /// <summary>
        /// The Tape page's tip box. It is reset to the intro text every time the page is entered.
        /// </summary>
        private TextBox textBoxTapeInfo;
        private TabPage tabPageAlerts;
        private GroupBox groupBox7;
        private TextBox textBoxScheduleAlerts;
        private Button buttonScheduleYes;
        private Button buttonScheduleNo;
        private GroupBox groupBox8;
        private TextBox textBoxPriceAlerts;
        private Button buttonPriceAlertsYes;
        private Button buttonPriceAlertsNo;
        /// <summary>
        /// The speech question for volume alerts. It is disabled by Alerts No and re-enabled by
        /// Alerts Yes.
        /// </summary>
        private GroupBox groupBoxSpeakAlerts;
        private Button buttonAlertsSpeechYes;
        private TextBox textBoxSpeechAlerts;
        private Button buttonAlertsSpeechNo;
        private GroupBox groupBox10;
        private TextBox textBoxAlertsEnable;
        private Button buttonAlertsYes;
        private Button buttonAlertsNo;
        /// <summary>
        /// The Alerts page's tip box. It is multiline with AcceptsReturn set, and it is reset to
        /// the intro text on each entry to the page.
        /// </summary>
        private TextBox textBoxAlerts;
        private TabPage tabPageGeneral;
        private GroupBox groupBox11;
        private TextBox textBoxSave;
        private Button buttonSaveYes;
        private Button buttonSaveNo;
        /// <summary>
        /// This group is created disabled and nothing in this class enables it, so its Yes, No and
        /// URL controls cannot receive clicks while it stays disabled.
        /// </summary>
        private GroupBox groupBoxStreaming;
        private TextBox textBoxAudioStream;
        private Button buttonStreamYes;
        private Button buttonStreamNo;
        private GroupBox groupBox13;
        private Button buttonInsideYes;
        private TextBox textBoxInsideView;
        private Button buttonInsideNo;
        private GroupBox groupBox14;
        /// <summary>
        /// The read-only question label for the volume profile group.
        /// </summary>
        private TextBox textBox5;
        private Button buttonProfileYes;
        private Button buttonProfileNo;
        private TextBox textBoxGeneral;
        /// <summary>
        /// The editable entry box for scheduled alert times. It is created disabled with a two-time
        /// default text; Schedule Yes enables it and attaches the key and focus handlers.
        /// </summary>
        private TextBox textBoxScheduledAlerts;
        /// <summary>
        /// Enabled and disabled by the Stream answers, but it sits inside groupBoxStreaming, so its
        /// own Enabled value only matters once that group is enabled.
        /// </summary>
        private TextBox textBoxStreamUrl;

        #endregion

        #region Constructors

        /// <summary>
        /// Esc is routed to Cancel, which restores the snapshot, and Enter is routed to Finish. The
        /// scheduled-alerts box swaps AcceptButton out and back while it is being edited.
        /// </summary>
        public Wizard(MainForm mainForm)
        {
            // This must run first, because the CancelButton and AcceptButton assignments below
            // refer to buttons that InitializeComponent creates; before this call those fields are
            // null.
            InitializeComponent();
            // Only the reference is stored here. The snapshot and NewSettings are not read until
            // Initialize runs.
            _dorvoLor = mainForm;
            CancelButton = buttonCancel;
            AcceptButton = buttonFinish;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on every page change, including those made by Next and Previous. The cases match
        /// the tab captions set in InitializeComponent, so renaming a caption silently skips its
        /// case. Previous is disabled only on Squawk and Next only on General.
        /// </summary>
        private void tabControlWizard_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Undoes the blue highlight that Filter Yes and Alerts Yes put on the main form's
                // volume control group, so the highlight lasts only until the next page change.
                _dorvoLor.groupBoxVolumeControl.BackColor = Color.WhiteSmoke;
                _dorvoLor.groupBoxVolumeControl.ForeColor = SystemColors.ControlText;
                // If no tab is selected, SelectedTab is null, the switch throws and the catch logs
                // it. In that case the main form highlight has already been reset by the two lines
                // above.
                switch (tabControlWizard.SelectedTab.Text)
                {
                    case "Squawk":
                        // Squawk and General show the main form's tabControlMain index 0. Tape and
                        // Alerts get index 1 through the VisibleChanged hooks added in Initialize.
                        _dorvoLor.tabControlMain.SelectedIndex = 0;
                        // Disabling Previous here is cosmetic on top of the > 0 bound in
                        // buttonPrev_Click, which already turns a click on page 0 into a no-op.
                        buttonPrev.Enabled = false;
                        buttonNext.Enabled = true;
                        break;
                    case "Tape":
                        // Assigning the intro text on every entry replaces whatever tip the last
                        // Tape answer left. Coming back to the page therefore always shows this
                        // text first.
                        textBoxTapeInfo.Text =
                            "Trade sounds function as an audible time and sales with advanced size and volume filtering options. Listen to buy and sell trade sounds of different size, in the context of : Volume accumulated at prices and over time, the inside bid / offer size and more.  The loudness of trade sounds (or silence) provides continuous feedback of the aggression of buyers vs sellers and the volume flow in markets.";
                        buttonPrev.Enabled = true;
                        buttonNext.Enabled = true;
                        break;
                    case "Alerts":
                        // Like the Tape case, this overwrites the last Alerts answer's tip on
                        // every entry to the page.
                        textBoxAlerts.Text =
                            "Enable Price Alerts, Scheduled (time) Alerts and configure Volume Alerts when min / middle / max thresholds crossed.";
                        buttonPrev.Enabled = true;
                        buttonNext.Enabled = true;
                        break;
                    case "General":
                        // General shows index 0 on entry. The Save answers on this page may then
                        // switch the main form to index 1.
                        _dorvoLor.tabControlMain.SelectedIndex = 0;
                        buttonPrev.Enabled = true;
                        buttonNext.Enabled = false;
                        // This replaces any tip left by an earlier General answer each time the
                        // page is entered.
                        textBoxGeneral.Text = "Note: Audio streaming disabled in this release.";
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failed page switch is only logged, so the wizard stays on the new page with
                // whatever button states were already set.
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Call this before showing the form; the constructor does neither step. The backup is
        /// taken before NewSettings is fetched, so the snapshot holds the state from before any
        /// answer. Each call adds another pair of VisibleChanged subscriptions.
        /// </summary>
        public void Initialize()
        {
            try
            {
                BackupSettings(_dorvoLor);
                NewSettings = SettingsHandler.GetSettingsCollection(_dorvoLor);
                // Cursor.Current is reset to the default arrow after the two settings reads have
                // finished.
                Cursor.Current = Cursors.Default;

                // Both hook handlers only ever set SelectedIndex to 1, so the duplicate
                // subscriptions left by repeated Initialize calls repeat the same assignment
                // without changing the result.
                buttonTradeSoundsYes.VisibleChanged += buttonTradeSoundsYes_VisibleChanged;
                buttonAlertsNo.VisibleChanged += buttonAlertsNo_VisibleChanged;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// buttonAlertsNo sits on the Alerts page, so it becomes visible when that page is
        /// selected. This works as an "Alerts page entered" hook that shows the main form's
        /// tabControlMain index 1, which the tab switch handler does not do for Alerts.
        /// </summary>
        private void buttonAlertsNo_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // VisibleChanged also fires with Visible false when the user leaves the Alerts
                // page, and the check ignores that case so that leaving does not switch the main
                // form tab.
                if (buttonAlertsNo.Visible) _dorvoLor.tabControlMain.SelectedIndex = 1;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// buttonTradeSoundsYes sits on the Tape page, so this acts as the "Tape page entered" hook
        /// that shows tabControlMain index 1.
        /// </summary>
        private void buttonTradeSoundsYes_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // This guard skips the VisibleChanged raised with Visible false when the Tape page
                // is left.
                if (buttonTradeSoundsYes.Visible) _dorvoLor.tabControlMain.SelectedIndex = 1;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This is a deep copy made by an XML round trip, so later edits to the live settings
        /// cannot reach the snapshot that Cancel restores. Only members that XmlSerializer writes
        /// survive the copy. On failure the error is logged and _oldSettings keeps its previous
        /// value, which is null on the first call.
        /// </summary>
        private void BackupSettings(MainForm dorvoLor)
        {
            try
            {
                // This reads the live settings from the main form. It is a separate call from the
                // one in Initialize, so the snapshot and NewSettings are distinct objects.
                var currentSettings = SettingsHandler.GetSettingsCollection(dorvoLor);
                // The serializer is built from the runtime type, so a derived settings type
                // round-trips with its own members.
                var serializer = new XmlSerializer(currentSettings.GetType());
                // The round trip happens entirely in memory through a StringWriter and a
                // StringReader; no file is read or written.
                var sb = new StringWriter();
                serializer.Serialize(sb, currentSettings);
                var sr = new StringReader(sb.ToString());
                // If Deserialize throws, _oldSettings is left unchanged because the assignment
                // never happens.
                _oldSettings = (SettingsHandler.SettingsCollection)serializer.Deserialize(sr);
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Marks the clicked button as the chosen answer and clears the highlight on its partner.
        /// It also always overwrites textBoxSquawkInfo, whatever page it is called from. The Squawk
        /// handlers set their own tip after this call so that their text wins.
        /// </summary>
        private void NoClick(object sender, Control yesButton)
        {
            try
            {
                // A sender that is not a Control yields null, and the method then does nothing: no
                // highlight change and no tip.
                var btn = sender as Control;
                if (btn != null)
                    if (btn.BackColor != Color.Red)
                    {
                        // Once the guard passes, No gets IndianRed and its partner is reset to
                        // Transparent, so at most one of the pair shows a highlight colour. For
                        // example, clicking No after Yes turns No IndianRed and clears Yes's
                        // SteelBlue.
                        btn.BackColor = Color.IndianRed;
                        yesButton.BackColor = Color.Transparent;
                        textBoxSquawkInfo.Text =
                            "Enable and disable the Squawk from the Sound menu. Bid and Offer prices are announced for new Bid and Offer prices.";
                    }
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The Yes counterpart of NoClick. It colours the sender SteelBlue and clears the partner,
        /// and unlike NoClick it writes no tip text.
        /// </summary>
        private void YesClick(object sender, Control noButton)
        {
            try
            {
                // Senders that are not Controls are ignored, the same as in NoClick.
                var btn = sender as Control;
                if (btn != null)
                    if (btn.BackColor != Color.Green)
                    {
                        // A sender whose BackColor is exactly Color.Green is left as it is. Any
                        // other sender, including one already SteelBlue, is set to SteelBlue
                        // again.
                        btn.BackColor = Color.SteelBlue;
                        noButton.BackColor = Color.Transparent;
                    }
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Fills the first page's tip once the form is on screen. The null arguments are ignored by
        /// that handler.
        /// </summary>
        private void Wizard_Shown(object sender, EventArgs e)
        {
            try
            {
                tabPageSquawk_Click(null, null);
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Closes without restoring anything, so every answer already applied to the live settings
        /// is kept.
        /// </summary>
        private void buttonFinish_Click(object sender, EventArgs e)
        {
            try
            {
                // Enter reaches this handler too, because the constructor makes buttonFinish the
                // AcceptButton, except while the scheduled-alerts box has cleared it.
                Close();
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The snapshot is restored before closing. If the restore throws, Close is skipped, so the
        /// wizard stays open and the error is logged.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // _oldSettings is still null when the backup failed. How SetSettingsFromCollection
                // handles null decides whether Close on the next line is reached.
                _dorvoLor.SetSettingsFromCollection(_oldSettings);
                Close();
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The wizard has four pages, at indices 0 to 3. Adding a page needs this bound raised.
        /// Changing SelectedIndex raises SelectedIndexChanged, which updates the Previous and Next
        /// buttons.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            try
            {
                // On the last page, index 3, the click is a no-op. The page change itself raises
                // SelectedIndexChanged, which updates the buttons.
                if (tabControlWizard.SelectedIndex < 3) tabControlWizard.SelectedIndex += 1;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This mirrors Next. On page 0 a click does nothing, and otherwise the page change runs
        /// the same SelectedIndexChanged update.
        /// </summary>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex never goes below 0 through this button.
                if (tabControlWizard.SelectedIndex > 0) tabControlWizard.SelectedIndex -= 1;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        #region Squawk

        /// <summary>
        /// Sets Off outright, replacing any inside-market choice made earlier on this page.
        /// </summary>
        private void buttonSquawkNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonSquawkYes);
                // NewSettings is null until Initialize has run. In that case this line throws, the
                // catch logs it, and the tip and tooltip below are skipped.
                NewSettings.Options.Squawk = SquawkMode.Off;
                textBoxSquawkInfo.Text =
                    "Enable and disable Squawk mode from the Sound menu. Enable inside market commentary without prices below.";
                // The tooltip is placed on the main form at a fixed point. It is not attached to
                // any control there.
                _dorvoLor.ShowTooltip("Click the Sound Menu to enable / disable Squawk mode.",
                                         new Point(75, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Sets Price outright, replacing any InsideMarket or Both chosen earlier. It also
        /// re-enables the voice and loudness groups that Inside No may have disabled.
        /// </summary>
        private void buttonSquawkYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonSquawkNo);
                // Re-enabling both groups here means a later Inside No on mode Price leaves them
                // enabled, because its switch has no case for Price.
                groupBoxSquawkMF.Enabled = true;
                groupBoxLoud.Enabled = true;
                // This overwrites any mode built up by the inside-market buttons; for example,
                // Both from an earlier Inside Yes becomes Price.
                NewSettings.Options.Squawk = SquawkMode.Price;
                textBoxSquawkInfo.Text =
                    "Enable and disable Squawk mode from the Sound menu. Bid and Offer prices are announced when the inside bid and offer prices change.";
                _dorvoLor.ShowTooltip("Click the Sound Menu to enable / disable Squawk mode.",
                                         new Point(75, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Male sits in the No slot, so it goes through NoClick and Female through YesClick. The
        /// voice is stored in NewSettings and also written directly to each of the seven live
        /// volume settings objects on the main form.
        /// </summary>
        private void buttonSquawkMale_Click(object sender, EventArgs e)
        {
            try
            {
                // NoClick writes its generic tip first; the Male-specific tip a few lines down
                // replaces it.
                NoClick(sender, buttonSquawkFemale);
                // Setting NewSettings alone would not reach the main form's volume settings, so
                // each of the seven settings objects below is also written.
                NewSettings.Options.EnableMaleVoice = true;
                _dorvoLor.Options.VolAtPriceVolumeSettings.EnableVolumeMaleVoice = true;
                _dorvoLor.Options.VolInTimeVolumeSettings.EnableVolumeMaleVoice = true;
                _dorvoLor.Options.SmartVolumeSettings.EnableVolumeMaleVoice = true;
                _dorvoLor.Options.AutoVolumeSettings.EnableVolumeMaleVoice = true;
                _dorvoLor.Options.VpVolumeSettings.EnableVolumeMaleVoice = true;
                _dorvoLor.Options.RelativeVpVolumeSettings.EnableVolumeMaleVoice = true;
                _dorvoLor.Options.TimeSalesVolumeSettings.EnableVolumeMaleVoice = true;
                // This tip is the same for Male and Female, so only the button colour shows which
                // voice was chosen.
                textBoxSquawkInfo.Text = "Click the Misc Menu -> Options to access additional squawk settings.";
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to access further squawk settings.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonSquawkFemale_Click(object sender, EventArgs e)
        {
            try
            {
                // Female is the Yes slot, so YesClick colours it SteelBlue and clears Male.
                YesClick(sender, buttonSquawkMale);
                // Both false writes mirror the seven assignments in the Male handler. A change to
                // that list has to be made in both places to keep the voices consistent.
                NewSettings.Options.EnableMaleVoice = false;
                _dorvoLor.Options.VolAtPriceVolumeSettings.EnableVolumeMaleVoice = false;
                _dorvoLor.Options.VolInTimeVolumeSettings.EnableVolumeMaleVoice = false;
                _dorvoLor.Options.SmartVolumeSettings.EnableVolumeMaleVoice = false;
                _dorvoLor.Options.AutoVolumeSettings.EnableVolumeMaleVoice = false;
                _dorvoLor.Options.VpVolumeSettings.EnableVolumeMaleVoice = false;
                _dorvoLor.Options.RelativeVpVolumeSettings.EnableVolumeMaleVoice = false;
                _dorvoLor.Options.TimeSalesVolumeSettings.EnableVolumeMaleVoice = false;
                textBoxSquawkInfo.Text = "Click the Misc Menu -> Options to access additional squawk settings.";
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to access further squawk settings.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The answer is folded into the mode left by the price question, not stored as a separate
        /// flag.
        /// </summary>
        private void buttonSquawkInsideNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonSquawkInsideYes);
                // Off means neither question was answered Yes, so the voice and loudness groups
                // are disabled; InsideMarket becomes Off. Both drops back to Price, keeping spoken
                // prices while removing the inside commentary.
                switch (NewSettings.Options.Squawk)
                {
                    // Price has no case here, so it stays Price and the voice and loudness groups
                    // keep their current state.
                    case SquawkMode.Off:
                        groupBoxSquawkMF.Enabled = false;
                        groupBoxLoud.Enabled = false;
                        break;
                    // For example, after Price Yes then Inside Yes the mode is Both; Inside No
                    // brings it back to Price and the tip points to the Options menu.
                    case SquawkMode.Both:
                        NewSettings.Options.Squawk = SquawkMode.Price;
                        break;
                    case SquawkMode.InsideMarket:
                        NewSettings.Options.Squawk = SquawkMode.Off;
                        // The jump reuses the Off case, so InsideMarket ends up Off with both
                        // groups disabled in one path.
                        goto case SquawkMode.Off;
                }
                // The tip depends on the mode after the switch above, not the mode before it.
                if (NewSettings.Options.Squawk != SquawkMode.Off)
                {
                    textBoxSquawkInfo.Text =
                        "Click the Misc Menu -> Options to access additional squawk settings.";
                }
                else
                {
                    textBoxSquawkInfo.Text =
                        "Enable the Squawk in the future using this wizard or from the Sound Menu. The Squawk can come in useful for monitoring price action and bid / offer gaming in leading and correlated markets  which you may not watch closely.";
                }
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to access further squawk settings.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonSquawkInsideYes_Click(object sender, EventArgs e)
        {
            try
            {
                // Any earlier Inside No that disabled the groups is undone here before the mode is
                // recomputed.
                YesClick(sender, buttonSquawkInsideNo);
                groupBoxSquawkMF.Enabled = true;
                groupBoxLoud.Enabled = true;
                // Inside-market answer mapping: Off becomes InsideMarket, Price becomes Both, and
                // Both and InsideMarket are left as they are. The price question's
                // buttons overwrite this mode outright, so answering them after this one replaces
                // the result.
                switch (NewSettings.Options.Squawk)
                {
                    // For example, Off becomes InsideMarket, so commentary runs without spoken
                    // prices.
                    case SquawkMode.Off:
                        NewSettings.Options.Squawk = SquawkMode.InsideMarket;
                        break;
                    // Price answered Yes earlier plus inside Yes now gives Both.
                    case SquawkMode.Price:
                        NewSettings.Options.Squawk = SquawkMode.Both;
                        break;
                    case SquawkMode.Both:
                        NewSettings.Options.Squawk = SquawkMode.Both;
                        break;
                }
                // This tip is the same whatever the starting mode was.
                textBoxSquawkInfo.Text =
                    "In your user options 'Squawk Settings' set 'Enable Speech' to false to use your Bid / Ask sound effects instead of speech for monitoring inside bid / offer activity.";
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to access further squawk settings.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The main form is switched to tabControlMain index 1 before the tooltip is shown for the
        /// global volume track bar.
        /// </summary>
        private void buttonSquawkVolNo_Click(object sender, EventArgs e)
        {
            // This handler and buttonSquawkVolYes_Click have no try block, unlike the rest of this
            // page's handlers.
            NoClick(sender, buttonSquawkVolYes);
            // Only NewSettings records the loudness choice. No live main-form option is written
            // here.
            NewSettings.Options.SquawkUseTradeSoundVolume = false;
            textBoxSquawkInfo.Text = "When Squawk mode is enabled it will play at full volume.";
            // Index 1 is selected before the tooltip so that trackBarGlobalVol, passed as the
            // anchor, is on screen when the tip appears.
            _dorvoLor.tabControlMain.SelectedIndex = 1;
            _dorvoLor.ShowTooltip("DorvoLor sound volume controller.",
                                     _dorvoLor.trackBarGlobalVol);
        }

        private void buttonSquawkVolYes_Click(object sender, EventArgs e)
        {
            YesClick(sender, buttonSquawkVolNo);
            // True here lets trade sound volume drive the squawk loudness, as the tip below
            // explains.
            NewSettings.Options.SquawkUseTradeSoundVolume = true;
            textBoxSquawkInfo.Text =
                "The Squawk will utilize your T&S (tape) trade sound volume and filtering to change market commentary sound volume based on current market conditions. e.g. Squawk is loud when large size trading with strong volume absorbption";
            // Index 1 is shown before the tooltip at a fixed point on the main form.
            _dorvoLor.tabControlMain.SelectedIndex = 1;
            _dorvoLor.ShowTooltip(
                "Volume Control settings are used to increase / decrease\n trade and squawk sound volume.",
                new Point(130, 455));
        }


        /// <summary>
        /// Wired to the Squawk page's Click in InitializeComponent and called with nulls from
        /// Wizard_Shown. It only resets the tip text and does not touch the senders.
        /// </summary>
        private void tabPageSquawk_Click(object sender, EventArgs e)
        {
            textBoxSquawkInfo.Text =
                "Squawk mode enables a digital squawk-box for commentating price action and inside market activity. The squawk will assist you in following multiple correlated markets audibly and keep you tuned in to your traded market's price action.";
        }

        #endregion

        #region TradeSounds

        /// <summary>
        /// Trade sounds off disables the pitch, filter and combine questions, since they only apply
        /// while trade sounds play. The Yes answer re-enables them. The flag is written to the live
        /// main form, not to NewSettings.
        /// </summary>
        private void buttonTradeSoundsNo_Click(object sender, EventArgs e)
        {
            try
            {
                // NoClick's tip lands on the Squawk page's box, not on textBoxTapeInfo, which is
                // set below.
                NoClick(sender, buttonTradeSoundsYes);
                // The trade sound flag is written to the live main form, so the effect is
                // immediate and is undone only by Cancel's restore.
                _dorvoLor.TradeSoundsEnabled = false;
                // These three groups stay disabled until Trade Sounds Yes runs, even across page
                // changes.
                groupBoxTradePitch.Enabled = false;
                groupBoxTradeFilter.Enabled = false;
                groupBoxTradeCombine.Enabled = false;
                textBoxTapeInfo.Text = "Enable and disable Trade sounds from the Sound menu.";
                _dorvoLor.ShowTooltip(
                    "Click the Sound Menu to enable / disable Trade sounds.",
                    new Point(75, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonTradeSoundsYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonTradeSoundsNo);
                // Yes reverses all three disables from the No answer.
                _dorvoLor.TradeSoundsEnabled = true;
                groupBoxTradePitch.Enabled = true;
                groupBoxTradeFilter.Enabled = true;
                groupBoxTradeCombine.Enabled = true;
                textBoxTapeInfo.Text =
                    "Choose different Buy and Sell trade sound effects for different markets via the Bid and Ask Sound menus on the config tab. Enable and disable Trade sounds from the Sound menu.";
                // The tooltip is anchored to the main form's bid sound combo box rather than to a
                // fixed point.
                _dorvoLor.ShowTooltip("Select unique sounds for trades at the\n Bid and Offer/Ask.",
                                         _dorvoLor.comboBoxBidSound);
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The answer is inverted onto the checkbox. Checking Bid Ask Pitch is the "No" case,
        /// meaning trade sounds do not follow price; Yes unchecks it.
        /// </summary>
        private void buttonPitchNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonPitchYes);
                // Writing Checked on the main form's checkbox fires any CheckedChanged handler
                // that form has attached.
                _dorvoLor.checkBoxBidAskPitch.Checked = true;
                textBoxTapeInfo.Text =
                    "Trade sounds will not reflect price action. Disable (uncheck) Bid Ask Pitch Mode to map price to pitch.";
                _dorvoLor.ShowTooltip("Bid Ask Mode controls if price is mapped\r\nto pitch for each trade sound.",
                                         _dorvoLor.checkBoxBidAskPitch);
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonPitchYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonPitchNo);
                // Unchecking the box is what turns pitch mapping on here, which inverts the Yes
                // answer.
                _dorvoLor.checkBoxBidAskPitch.Checked = false;
                textBoxTapeInfo.Text =
                    "Pitch Interval setting lets you tweek Pitch changes per Price increment. Automatically reset the Pitch to the middle every X ticks using the Auto Center alert settings which can also be used to alert every X ticks price movement (useful for following volatile market price action).";
                _dorvoLor.ShowTooltip(
                    "Tweek pitch interval (change per tick) and\r\ntick range before pitch re-centers.",
                    new Point(160, 300));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonFilterNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonFilterYes);
                // This flag is written to the live main form and is restored only if Cancel
                // succeeds.
                _dorvoLor.VolumeControlEnabled = false;
                textBoxTapeInfo.Text =
                    "All buy and sell trade sounds will be heard at full sound volume. Enable Volume Control from the Sound Menu to filter trades.";
                _dorvoLor.ShowTooltip(
                    "Click the Sound Menu to turn on Volume Control (filtering).",
                    new Point(75, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The blue highlight set here lasts until the next page change.
        /// </summary>
        private void buttonFilterYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonFilterNo);
                // The live flag is set before the highlight, so the volume controls are already in
                // effect when the user looks at them.
                _dorvoLor.VolumeControlEnabled = true;
                textBoxTapeInfo.Text =
                    "1. Select the volume mode/s you are interested in\r\n2. Tick the 'Trade Sounds' check-box\r\n3. Enter minimum/middle/maximum values to filter and change trade sound volume\r\nTrade sounds can be used to identify increased buying / selling activity in the context of volume conditions and price action.";
                // Blue background with white text marks the volume control area. The next
                // SelectedIndexChanged restores WhiteSmoke and ControlText.
                _dorvoLor.groupBoxVolumeControl.BackColor = Color.Blue;
                _dorvoLor.groupBoxVolumeControl.ForeColor = Color.White;
                _dorvoLor.ShowTooltip(
                    "Select a volume mode from menu and\r\nclick 'Trade Sounds' then enter useful\r\nmin/mid/max settings.",
                    new Point(100, 440));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// No means TradeSoundMode.Any and Yes means TradeSoundMode.Layered.
        /// </summary>
        private void buttonCombineNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonCombineYes);
                // The mode is written straight into the live Options, not into NewSettings.
                _dorvoLor.Options.CombinedTradeSoundMode = TradeSoundMode.Any;
                textBoxTapeInfo.Text =
                    "Check out the User Manual and DorvoLor blog for more information on combining volume modes.";
                _dorvoLor.ShowTooltip("Click '?' button to access user manual and more.",
                                         new Point(245, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonCombineYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonCombineNo);
                // Layered requires all enabled conditions together, as in the tip's example of
                // three thresholds that must all be met.
                _dorvoLor.Options.CombinedTradeSoundMode = TradeSoundMode.Layered;
                textBoxTapeInfo.Text =
                    "Different enabled volume modes can be controlling trade sounds at any one point. Combine modes so that all conditions must be in effect to increase trade sound volume. e.g. > 1000 volume at price AND > 500 Bid AND 100 Hit to hear a sell trade sound. Reference the user manual for more info on the the different volume combination modes available in user options 'Volume Control'.";
                _dorvoLor.ShowTooltip("Click '?' button to access user manual and more.",
                                         new Point(245, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This handler is wired to the Tape page's Click in InitializeComponent; removing it means
        /// removing that subscription too.
        /// </summary>
        private void tabPageTape_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Alerts

        /// <summary>
        /// Volume alerts off disables the speech question, because its answers only rewrite volume
        /// alert settings.
        /// </summary>
        private void buttonAlertsNo_Click(object sender, EventArgs e)
        {
            try
            {
                // The speech group is disabled before the option is cleared. Any speech answer
                // already given stays applied to the alert settings.
                NoClick(sender, buttonAlertsYes);
                groupBoxSpeakAlerts.Enabled = false;
                _dorvoLor.Options.EnableVolumeAlerts = false;
                textBoxAlerts.Text =
                    "Turn on Volume Alerts from the Sound menu and enable specific volume alerts in the volume control area.";
                _dorvoLor.ShowTooltip("Click the Sound Menu to turn on Volume Alerts.",
                                         new Point(75, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonAlertsYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonAlertsNo);
                // The option is set before the speech group is re-enabled, so that question works
                // on alerts that are already active.
                _dorvoLor.Options.EnableVolumeAlerts = true;
                groupBoxSpeakAlerts.Enabled = true;
                textBoxAlerts.Text =
                    "1. Select the volume mode/s you are interested in\r\n2. Tick the 'Volume Alert' check-box\r\n3. Enter the minimum/middle/maximum values to alert on (do this now before the next step)";
                _dorvoLor.groupBoxVolumeControl.BackColor = Color.Blue;
                _dorvoLor.groupBoxVolumeControl.ForeColor = Color.White;
                _dorvoLor.ShowTooltip(
                    "Select a volume mode from menu and\r\nclick 'Volume Alerts' then enter useful\r\nmin/mid/max settings.",
                    new Point(100, 440));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Only modes with a MinimumThreshold above 0 are changed; a mode at 0 keeps its current
        /// alert mode and sound. For example, VolAtPrice with a minimum of 500 becomes OneOff with
        /// "LargeVolumeAtPrice", while a minimum of 0 leaves it untouched.
        /// </summary>
        private void buttonAlertsSpeechNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonAlertsSpeechYes);
                // Each mode is tested on its own, so a mix is possible. For example, VolAtPrice at
                // 500 and VolInTime at 0 gives a VolAtPrice switch to OneOff while VolInTime keeps
                // its current mode.
                if (_dorvoLor.Options.VolAtPriceVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.VolAtPriceVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    // The names assigned here are sound keys that match the defaults listed in the
                    // tip text below.
                    _dorvoLor.Options.VolAtPriceVolumeSettings.VolumeAlertSound = "LargeVolumeAtPrice";
                }
                if (_dorvoLor.Options.VolInTimeVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.VolInTimeVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.VolInTimeVolumeSettings.VolumeAlertSound = "VolumeTrading";
                }

                if (_dorvoLor.Options.SmartVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.SmartVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.SmartVolumeSettings.VolumeAlertSound = "Absorbed";
                }
                if (_dorvoLor.Options.RelativeVpVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.RelativeVpVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.RelativeVpVolumeSettings.VolumeAlertSound = "Profile";
                }
                if (_dorvoLor.Options.VpVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.VpVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.VpVolumeSettings.VolumeAlertSound = "VolumeProfile";
                }

                // The bid/offer pair needs two names: the bid sound lives on
                // Options.BidAlertSound, and the offer sound on BidOfferAlertSettings.
                if (_dorvoLor.Options.BidOfferAlertSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.BidOfferAlertSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.BidAlertSound = "LargeBid";
                    _dorvoLor.Options.BidOfferAlertSettings.VolumeAlertSound = "LargeOffer";
                }
                // Auto and Time-and-Sales follow the same rule: a minimum of 0 leaves them as they
                // are.
                if (_dorvoLor.Options.AutoVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.AutoVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.AutoVolumeSettings.VolumeAlertSound = "IncreasedVolume";
                }
                if (_dorvoLor.Options.TimeSalesVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.TimeSalesVolumeSettings.VolumeAlertMode = VolumeAlertMode.OneOff;
                    _dorvoLor.Options.TimeSalesVolumeSettings.VolumeAlertSound = "LargeTrade";
                }
                // The tip lists every default sound assigned above, including modes that may have
                // been skipped by the threshold rule.
                textBoxAlerts.Text =
                    "Alert sound is played at different sound volumes for min/mid/max.\r\nDefaults: VAP = 'Large Volume at Price', Time = 'Volume Trading',Smart = 'Absorbed', Rel. VP = 'Profile'\r\nVP = 'Volume Profile', Bid/Offer = 'Large Bid/Large Offer'\r\nAuto = 'Increased Volume', T&S = 'Large Trade'";
                _dorvoLor.ShowTooltip("Change the alert volume level \nusing the min/mid/max volume controllers",
                                         new Point(240, 510));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The same threshold rule as the No answer applies: modes at a minimum of 0 are left
        /// untouched. Each changed mode gets a speech alert mode and has its alert sound name
        /// cleared.
        /// </summary>
        private void buttonAlertsSpeechYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonAlertsSpeechNo);
                // For example, VolAtPrice with a minimum of 200 becomes FullSpeech with an empty
                // sound name; at 0 it keeps its earlier alert mode and sound.
                if (_dorvoLor.Options.VolAtPriceVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.VolAtPriceVolumeSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                    _dorvoLor.Options.VolAtPriceVolumeSettings.VolumeAlertSound = "";
                }
                if (_dorvoLor.Options.VolInTimeVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.VolInTimeVolumeSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                    _dorvoLor.Options.VolInTimeVolumeSettings.VolumeAlertSound = "";
                }
                if (_dorvoLor.Options.SmartVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.SmartVolumeSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                    _dorvoLor.Options.SmartVolumeSettings.VolumeAlertSound = "";
                }
                if (_dorvoLor.Options.RelativeVpVolumeSettings.MinimumThreshold > 0)
                {
                    // Relative VP and Auto get GeneralSpeech rather than FullSpeech. Relative VP
                    // also forces the male voice, whatever was answered on the Squawk page.
                    _dorvoLor.Options.RelativeVpVolumeSettings.VolumeAlertMode = VolumeAlertMode.GeneralSpeech;
                    _dorvoLor.Options.RelativeVpVolumeSettings.EnableVolumeMaleVoice = true;
                    _dorvoLor.Options.RelativeVpVolumeSettings.VolumeAlertSound = "";
                }
                if (_dorvoLor.Options.VpVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.VpVolumeSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                    _dorvoLor.Options.VpVolumeSettings.VolumeAlertSound = "";
                }

                // As in the No answer, the bid and offer pair spans two settings; both sound names
                // are cleared so that neither side plays a file sound.
                if (_dorvoLor.Options.BidOfferAlertSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.BidOfferAlertSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                    _dorvoLor.Options.BidAlertSound = "";
                    _dorvoLor.Options.BidOfferAlertSettings.VolumeAlertSound = "";
                }
                // Auto gets GeneralSpeech here, so its alerts use the min/mid/max wording
                // described in the tip.
                if (_dorvoLor.Options.AutoVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.AutoVolumeSettings.VolumeAlertMode = VolumeAlertMode.GeneralSpeech;
                    _dorvoLor.Options.AutoVolumeSettings.VolumeAlertSound = "";
                }
                if (_dorvoLor.Options.TimeSalesVolumeSettings.MinimumThreshold > 0)
                {
                    _dorvoLor.Options.TimeSalesVolumeSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                    _dorvoLor.Options.TimeSalesVolumeSettings.VolumeAlertSound = "";
                }
                textBoxAlerts.Text =
                    "Volume alerts are announced in full e.g. '100 Hit / Lift'. Auto and Relative VP are generalised to Min/Mid/Max volume. Customize the event word (e.g. 'Lift') and enable specific alerts only (e.g. maximum alert)in your user options volume settings.";
                _dorvoLor.ShowTooltip("Change the alert volume level \nusing the min/mid/max volume controllers",
                                         new Point(240, 510));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonPriceAlertsNo_Click(object sender, EventArgs e)
        {
            try
            {
                // AlertSoundsEnabled on the live main form stores the price-alert answer.
                NoClick(sender, buttonPriceAlertsYes);
                // Turning off the main form's alert sounds takes effect at once. Cancel is the
                // only path in this class that can restore it.
                _dorvoLor.AlertSoundsEnabled = false;
                textBoxAlerts.Text = "Turn on Price Alerts from the Sound menu.";
                _dorvoLor.ShowTooltip("Click the Sound Menu to turn on Volume Alerts.",
                                         new Point(75, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Shows tabControlMain index 0 before the tooltip is shown at the price area.
        /// </summary>
        private void buttonPriceAlertsYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonPriceAlertsNo);
                _dorvoLor.AlertSoundsEnabled = true;
                // Index 0 is selected before the tooltip so that the price area it points at is
                // showing.
                _dorvoLor.tabControlMain.SelectedIndex = 0;
                textBoxAlerts.Text =
                    "If Squawk mode is enabled prices are announced after the alert otherwise the 'Alert Sound' from the config page is played for each trade at the alert price. Configure a hotkey (Misc menu) for acknowledging alerts.";
                _dorvoLor.ShowTooltip("Tick the prices you want to alert at.",
                                         new Point(230, 265));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The typed times are cleared from the box, but Options.AlertTimes is not written here.
        /// InitializeAlertTimes runs with whatever that option already holds.
        /// </summary>
        private void buttonScheduleNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonScheduleYes);
                // Emptying the box does not remove the key and focus handlers that Schedule Yes
                // attached; they stay subscribed while the box is disabled.
                textBoxScheduledAlerts.Text = "";
                _dorvoLor.InitializeAlertTimes();
                // A disabled box cannot take focus or keys, so its KeyDown handler cannot commit
                // new times until Yes enables it again.
                textBoxScheduledAlerts.Enabled = false;
                textBoxAlerts.Text =
                    "Configure Scheduled alerts in the user options 'Scheduled Alerts' settings.";
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonScheduleYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonScheduleNo);
                // The box is enabled before the handlers are attached, so it can be typed into as
                // soon as this click finishes.
                textBoxScheduledAlerts.Enabled = true;
                // Removing before adding keeps exactly one subscription of each handler: -= on a
                // handler that is not subscribed does nothing, so repeated Yes clicks never stack
                // duplicate commits.
                textBoxScheduledAlerts.KeyDown -= textBoxScheduledAlerts_KeyDown;
                textBoxScheduledAlerts.LostFocus -= textBoxScheduledAlerts_LostFocus;
                textBoxScheduledAlerts.KeyDown += new KeyEventHandler(textBoxScheduledAlerts_KeyDown);
                textBoxScheduledAlerts.LostFocus += new EventHandler(textBoxScheduledAlerts_LostFocus);
                // The tip gives the accepted time format and the Enter-to-activate step that the
                // KeyDown handler implements.
                textBoxAlerts.Text =
                    "Enter alerts in 24 hour format with optional date:\r\n [yyyy-MM-dd] HH:mm:ss\r\nSeparate each alert time by a comma then press 'ENTER' key to activate.\r\nBy default a warning is raised one minute before alert.\r\nAccess user options 'Scheduled Alerts' to configure.";
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Pairs with the KeyDown handler: leaving the box puts Finish back as AcceptButton, so
        /// Enter elsewhere closes the wizard again.
        /// </summary>
        private void textBoxScheduledAlerts_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Every focus loss resets AcceptButton, even when no key was pressed in the box.
                AcceptButton = buttonFinish;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Any key in the scheduled-alerts box clears the form's AcceptButton, so a later Enter
        /// here commits the alert times instead of pressing Finish and closing the wizard. The
        /// LostFocus handler restores Finish as the AcceptButton.
        /// </summary>
        private void textBoxScheduledAlerts_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // AcceptButton is cleared before the Return check, so even the first Enter typed
                // in the box commits times instead of triggering Finish.
                AcceptButton = null;

                // Only Return commits. Other keys just keep AcceptButton cleared until focus
                // leaves the box.
                if (e.KeyCode == Keys.Return)
                {
                    // The raw comma-separated text is stored first and only then re-read by
                    // InitializeAlertTimes. Reversing the two calls would initialise from the
                    // previous value.
                    _dorvoLor.Options.AlertTimes = textBoxScheduledAlerts.Text;
                    _dorvoLor.InitializeAlertTimes();
                }
            }
            catch (Exception ex)
            {
                // A failure in storing or re-reading the alert times is only logged. In that case
                // AcceptButton has already been cleared and stays that way until focus leaves the
                // box.
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        #endregion

        #region General

        /// <summary>
        /// Both profile flags must be set before the two Initialize calls, which apply the options
        /// to the main form display.
        /// </summary>
        private void buttonProfileNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonProfileYes);
                // The main text flag and the text overlay flag are both turned off, so neither
                // part of the profile stays visible.
                _dorvoLor.Options.VolumeProfileEnabled = false;
                _dorvoLor.Options.VolumeProfileTextEnabled = false;
                // The equalizer is re-initialised before the profile, the same order every General
                // display answer uses.
                _dorvoLor.InitializeEqualizerMode();
                _dorvoLor.InitializeVolumeProfile();
                textBoxGeneral.Text =
                    "Enable the volume profile from user options 'Volume Profile Settings'";
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to access 'Volume Profile Settings'.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonProfileYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonProfileNo);
                // Yes turns on both the profile and its text overlay, mirroring the No answer.
                _dorvoLor.Options.VolumeProfileEnabled = true;
                _dorvoLor.Options.VolumeProfileTextEnabled = true;
                _dorvoLor.InitializeEqualizerMode();
                _dorvoLor.InitializeVolumeProfile();
                textBoxGeneral.Text =
                    "Change the volume profile color, enable / disable VP text and modify profile reset conditions from user options 'Volume Profile Settings'. Reset the VP by right-clicking on the ladder or enabling a hotkey (Misc menu).";
                _dorvoLor.ShowTooltip("Reset the volume profile by right clicking \r\n and selecting 'Clear Profile'",
                                         new Point(150, 150));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// In these two handlers the inside view and the equalizer are mutually exclusive: turning
        /// one on turns the other off. Yes also switches VolumeMode to VolumeAtPrice before the
        /// display is re-initialised.
        /// </summary>
        private void buttonInsideNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonInsideYes);
                // For example, after No the equalizer is enabled and the inside view is off, and
                // both Initialize calls then redraw the main form with that state.
                _dorvoLor.Options.InsideMarketEnabled = false;
                _dorvoLor.Options.EqualizerEnabled = true;
                _dorvoLor.InitializeEqualizerMode();
                _dorvoLor.InitializeVolumeProfile();
                textBoxGeneral.Text =
                    "Enable the inside market view from user options 'Squawk Settings' 'Inside View' setting or enable the Squawk from the Sound menu.";
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to access 'Inside View' setting.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonInsideYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonInsideNo);
                _dorvoLor.Options.InsideMarketEnabled = true;
                _dorvoLor.Options.EqualizerEnabled = false;
                // The volume mode is forced to VolumeAtPrice, replacing any mode chosen elsewhere,
                // before the two Initialize calls redraw the display.
                _dorvoLor.Options.VolumeMode = VolumeControlMode.VolumeAtPrice;
                _dorvoLor.InitializeEqualizerMode();
                _dorvoLor.InitializeVolumeProfile();
                textBoxGeneral.Text =
                    "Turn on/off the inside market view from user options 'Squawk Settings'. The inside view uses the equalizer 'Ask Bar' and 'Bid Bar' color (user options 'Equalizer Setting').\r\nFormat: Bid or Ask Volume / Traded Volume.\r\n Where Traded Volume is the currently selected 'Volume Mode' in your volume control config e.g. Volume at Price.";
                _dorvoLor.ShowTooltip(
                    "Click the Misc Menu then Options to \r\naccess 'Squawk Settings' and 'Inside View' setting.",
                    new Point(145, 65));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Only the URL box is disabled. No streaming option is written anywhere in this handler.
        /// </summary>
        private void buttonStreamNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonStreamYes);
                // While groupBoxStreaming stays disabled, this has no visible effect on the box.
                textBoxStreamUrl.Enabled = false;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void buttonStreamYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonStreamNo);
                // The URL box is enabled, but no handler reads its text.
                textBoxStreamUrl.Enabled = true;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Shows tabControlMain index 1 so the Save As button that the tip refers to is on screen.
        /// </summary>
        private void buttonSaveNo_Click(object sender, EventArgs e)
        {
            try
            {
                NoClick(sender, buttonSaveYes);
                // Index 1 is selected so that the Save As button named by the tip and tooltip is
                // on screen.
                _dorvoLor.tabControlMain.SelectedIndex = 1;
                textBoxGeneral.Text =
                    "To save your settings at any time independent of the platform workspace click the 'Save As' button under Settings.\r\nPreconfigured settings are available from the Settings dropdown menu.";
                _dorvoLor.ShowTooltip("Click Save As to save your settings.",
                                         new Point(140, 160));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Save As is clicked only once it can be seen. If tabControlMain is not on index 1, the
        /// handler is hooked first and then the tab is switched, so the click happens when the
        /// button becomes visible. Switching before hooking would miss that change.
        /// </summary>
        private void buttonSaveYes_Click(object sender, EventArgs e)
        {
            try
            {
                YesClick(sender, buttonSaveNo);
                // If the main form is already on index 1, Save As is visible and can be clicked at
                // once. Otherwise the click waits for the visibility change.
                if (_dorvoLor.tabControlMain.SelectedIndex != 1)
                {
                    // Each Yes click made from another tab adds one more subscription. The handler
                    // removes only itself, one subscription per VisibleChanged event.
                    _dorvoLor.buttonSaveAs.VisibleChanged += buttonSaveAs_VisibleChanged;
                    _dorvoLor.tabControlMain.SelectedIndex = 1;
                }
                else
                {
                    // PerformClick runs the main form's Save As handler immediately, before the
                    // tip and tooltip below are shown.
                    _dorvoLor.buttonSaveAs.PerformClick();
                }
                textBoxGeneral.Text =
                    "To save your settings at any time independent of the platform workspace click the 'Save As' button under Settings.\r\nPreconfigured settings are available from the Settings dropdown menu e.g. 'T-Note Squawk','Virtual Trading Pit' etc..";
                _dorvoLor.ShowTooltip("Click Save As to save your settings.",
                                         new Point(140, 160));
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This is a one-shot handler. It unhooks itself after the first VisibleChanged, whether or
        /// not the button became visible, so later tab switches on the main form never open another
        /// save dialog.
        /// </summary>
        private void buttonSaveAs_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // The click only happens on the change to visible, so a VisibleChanged that hides
                // the button unhooks without opening a dialog.
                if (_dorvoLor.buttonSaveAs.Visible) _dorvoLor.buttonSaveAs.PerformClick();
                // Unhooking after the click means that, if PerformClick throws, the handler stays
                // subscribed and the next visibility change tries again.
                _dorvoLor.buttonSaveAs.VisibleChanged -= buttonSaveAs_VisibleChanged;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        #endregion
        #endregion

        #region Designer

        /// <summary>
        /// Since components is always null here, only base.Dispose does work, and Form's dispose
        /// releases the child controls added in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every page, group and button, and attaches each Click handler together with the
        /// tab change and Shown handlers. The tab captions set here are the strings the tab switch
        /// handler matches. The pages are added in Squawk, Tape, Alerts, General order, giving
        /// indices 0 to 3. The scheduled-alerts box, the stream URL box and the streaming group
        /// start disabled. The form uses a fixed single border with no maximize box, so its size
        /// cannot change.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonNext = new Button();
            this.buttonPrev = new Button();
            this.buttonCancel = new Button();
            this.buttonFinish = new Button();
            this.tabPageSquawk = new TabPage();
            this.groupBoxLoud = new GroupBox();
            this.textBoxSquawkVolume = new TextBox();
            this.buttonSquawkVolYes = new Button();
            this.buttonSquawkVolNo = new Button();
            this.groupBox1 = new GroupBox();
            this.textBoxSquawkInside = new TextBox();
            this.buttonSquawkInsideYes = new Button();
            this.buttonSquawkInsideNo = new Button();
            this.groupBoxSquawkMF = new GroupBox();
            this.buttonSquawkFemale = new Button();
            this.textBoxSquawkMaleFemale = new TextBox();
            this.buttonSquawkMale = new Button();
            this.groupBoxSquawk = new GroupBox();
            this.textBoxStepSquawkPrices = new TextBox();
            this.buttonSquawkYes = new Button();
            this.buttonSquawkNo = new Button();
            this.textBoxSquawkInfo = new TextBox();
            this.textBoxIntro = new TextBox();
            this.tabControlWizard = new TabControl();
            this.tabPageTape = new TabPage();
            this.groupBoxTradeCombine = new GroupBox();
            this.textBoxCombine = new TextBox();
            this.buttonCombineYes = new Button();
            this.buttonCombineNo = new Button();
            this.groupBoxTradeFilter = new GroupBox();
            this.textBoxFilterTrades = new TextBox();
            this.buttonFilterYes = new Button();
            this.buttonFilterNo = new Button();
            this.groupBoxTradePitch = new GroupBox();
            this.buttonPitchYes = new Button();
            this.textBoxTradePitch = new TextBox();
            this.buttonPitchNo = new Button();
            this.groupBox6 = new GroupBox();
            this.textBoxTradeSounds = new TextBox();
            this.buttonTradeSoundsYes = new Button();
            this.buttonTradeSoundsNo = new Button();
            this.textBoxTapeInfo = new TextBox();
            this.tabPageAlerts = new TabPage();
            this.groupBox7 = new GroupBox();
            this.textBoxScheduledAlerts = new TextBox();
            this.textBoxScheduleAlerts = new TextBox();
            this.buttonScheduleYes = new Button();
            this.buttonScheduleNo = new Button();
            this.groupBox8 = new GroupBox();
            this.textBoxPriceAlerts = new TextBox();
            this.buttonPriceAlertsYes = new Button();
            this.buttonPriceAlertsNo = new Button();
            this.groupBoxSpeakAlerts = new GroupBox();
            this.buttonAlertsSpeechYes = new Button();
            this.textBoxSpeechAlerts = new TextBox();
            this.buttonAlertsSpeechNo = new Button();
            this.groupBox10 = new GroupBox();
            this.textBoxAlertsEnable = new TextBox();
            this.buttonAlertsYes = new Button();
            this.buttonAlertsNo = new Button();
            this.textBoxAlerts = new TextBox();
            this.tabPageGeneral = new TabPage();
            this.groupBox11 = new GroupBox();
            this.textBoxSave = new TextBox();
            this.buttonSaveYes = new Button();
            this.buttonSaveNo = new Button();
            this.groupBoxStreaming = new GroupBox();
            this.textBoxStreamUrl = new TextBox();
            this.textBoxAudioStream = new TextBox();
            this.buttonStreamYes = new Button();
            this.buttonStreamNo = new Button();
            this.groupBox13 = new GroupBox();
            this.buttonInsideYes = new Button();
            this.textBoxInsideView = new TextBox();
            this.buttonInsideNo = new Button();
            this.groupBox14 = new GroupBox();
            this.textBox5 = new TextBox();
            this.buttonProfileYes = new Button();
            this.buttonProfileNo = new Button();
            this.textBoxGeneral = new TextBox();
            this.tabPageSquawk.SuspendLayout();
            this.groupBoxLoud.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxSquawkMF.SuspendLayout();
            this.groupBoxSquawk.SuspendLayout();
            this.tabControlWizard.SuspendLayout();
            this.tabPageTape.SuspendLayout();
            this.groupBoxTradeCombine.SuspendLayout();
            this.groupBoxTradeFilter.SuspendLayout();
            this.groupBoxTradePitch.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPageAlerts.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBoxSpeakAlerts.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBoxStreaming.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new Point(269, 537);
            this.buttonNext.Margin = new Padding(3, 2, 3, 2);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(88, 34);
            this.buttonNext.TabIndex = 11;
            this.buttonNext.Text = "Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // buttonPrev
            // 
            this.buttonPrev.Location = new Point(176, 537);
            this.buttonPrev.Margin = new Padding(3, 2, 3, 2);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new Size(88, 34);
            this.buttonPrev.TabIndex = 10;
            this.buttonPrev.Text = "Previous";
            this.buttonPrev.UseVisualStyleBackColor = true;
            this.buttonPrev.Click += new EventHandler(this.buttonPrev_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(364, 537);
            this.buttonCancel.Margin = new Padding(3, 2, 3, 2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(88, 34);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonFinish
            // 
            this.buttonFinish.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
            this.buttonFinish.FlatAppearance.BorderSize = 2;
            this.buttonFinish.FlatStyle = FlatStyle.Flat;
            this.buttonFinish.Location = new Point(459, 537);
            this.buttonFinish.Margin = new Padding(3, 2, 3, 2);
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.Size = new Size(88, 34);
            this.buttonFinish.TabIndex = 0;
            this.buttonFinish.Text = "Finish";
            this.buttonFinish.UseVisualStyleBackColor = true;
            this.buttonFinish.Click += new EventHandler(this.buttonFinish_Click);
            // 
            // tabPageSquawk
            // 
            this.tabPageSquawk.BackColor = Color.Transparent;
            this.tabPageSquawk.Controls.Add(this.groupBoxLoud);
            this.tabPageSquawk.Controls.Add(this.groupBox1);
            this.tabPageSquawk.Controls.Add(this.groupBoxSquawkMF);
            this.tabPageSquawk.Controls.Add(this.groupBoxSquawk);
            this.tabPageSquawk.Controls.Add(this.textBoxSquawkInfo);
            this.tabPageSquawk.Controls.Add(this.textBoxIntro);
            this.tabPageSquawk.Location = new Point(4, 4);
            this.tabPageSquawk.Margin = new Padding(3, 2, 3, 2);
            this.tabPageSquawk.Name = "tabPageSquawk";
            this.tabPageSquawk.Padding = new Padding(3, 2, 3, 2);
            this.tabPageSquawk.Size = new Size(538, 522);
            this.tabPageSquawk.TabIndex = 0;
            this.tabPageSquawk.Text = "Squawk";
            this.tabPageSquawk.Click += new EventHandler(this.tabPageSquawk_Click);
            // 
            // groupBoxLoud
            // 
            this.groupBoxLoud.Controls.Add(this.textBoxSquawkVolume);
            this.groupBoxLoud.Controls.Add(this.buttonSquawkVolYes);
            this.groupBoxLoud.Controls.Add(this.buttonSquawkVolNo);
            this.groupBoxLoud.Location = new Point(25, 304);
            this.groupBoxLoud.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxLoud.Name = "groupBoxLoud";
            this.groupBoxLoud.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxLoud.Size = new Size(477, 86);
            this.groupBoxLoud.TabIndex = 3;
            this.groupBoxLoud.TabStop = false;
            // 
            // textBoxSquawkVolume
            // 
            this.textBoxSquawkVolume.BackColor = SystemColors.Control;
            this.textBoxSquawkVolume.BorderStyle = BorderStyle.None;
            this.textBoxSquawkVolume.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxSquawkVolume.Location = new Point(5, 10);
            this.textBoxSquawkVolume.Margin = new Padding(3, 2, 3, 2);
            this.textBoxSquawkVolume.Multiline = true;
            this.textBoxSquawkVolume.Name = "textBoxSquawkVolume";
            this.textBoxSquawkVolume.ReadOnly = true;
            this.textBoxSquawkVolume.Size = new Size(467, 25);
            this.textBoxSquawkVolume.TabIndex = 0;
            this.textBoxSquawkVolume.Text = "Let DorvoLor vary the loudness?";
            this.textBoxSquawkVolume.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonSquawkVolYes
            // 
            this.buttonSquawkVolYes.Location = new Point(233, 39);
            this.buttonSquawkVolYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkVolYes.Name = "buttonSquawkVolYes";
            this.buttonSquawkVolYes.Size = new Size(88, 34);
            this.buttonSquawkVolYes.TabIndex = 8;
            this.buttonSquawkVolYes.Text = "Yes";
            this.buttonSquawkVolYes.UseVisualStyleBackColor = true;
            this.buttonSquawkVolYes.Click += new EventHandler(this.buttonSquawkVolYes_Click);
            // 
            // buttonSquawkVolNo
            // 
            this.buttonSquawkVolNo.Location = new Point(139, 39);
            this.buttonSquawkVolNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkVolNo.Name = "buttonSquawkVolNo";
            this.buttonSquawkVolNo.Size = new Size(88, 34);
            this.buttonSquawkVolNo.TabIndex = 7;
            this.buttonSquawkVolNo.Text = "No";
            this.buttonSquawkVolNo.UseVisualStyleBackColor = true;
            this.buttonSquawkVolNo.Click += new EventHandler(this.buttonSquawkVolNo_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxSquawkInside);
            this.groupBox1.Controls.Add(this.buttonSquawkInsideYes);
            this.groupBox1.Controls.Add(this.buttonSquawkInsideNo);
            this.groupBox1.Location = new Point(25, 142);
            this.groupBox1.Margin = new Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(3, 2, 3, 2);
            this.groupBox1.Size = new Size(477, 75);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // textBoxSquawkInside
            // 
            this.textBoxSquawkInside.BackColor = SystemColors.Control;
            this.textBoxSquawkInside.BorderStyle = BorderStyle.None;
            this.textBoxSquawkInside.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxSquawkInside.Location = new Point(5, 9);
            this.textBoxSquawkInside.Margin = new Padding(3, 2, 3, 2);
            this.textBoxSquawkInside.Multiline = true;
            this.textBoxSquawkInside.Name = "textBoxSquawkInside";
            this.textBoxSquawkInside.ReadOnly = true;
            this.textBoxSquawkInside.Size = new Size(467, 25);
            this.textBoxSquawkInside.TabIndex = 0;
            this.textBoxSquawkInside.Text = "Commentate inside market activity?";
            this.textBoxSquawkInside.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonSquawkInsideYes
            // 
            this.buttonSquawkInsideYes.Location = new Point(233, 36);
            this.buttonSquawkInsideYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkInsideYes.Name = "buttonSquawkInsideYes";
            this.buttonSquawkInsideYes.Size = new Size(88, 34);
            this.buttonSquawkInsideYes.TabIndex = 6;
            this.buttonSquawkInsideYes.Text = "Yes";
            this.buttonSquawkInsideYes.UseVisualStyleBackColor = true;
            this.buttonSquawkInsideYes.Click += new EventHandler(this.buttonSquawkInsideYes_Click);
            // 
            // buttonSquawkInsideNo
            // 
            this.buttonSquawkInsideNo.Location = new Point(139, 36);
            this.buttonSquawkInsideNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkInsideNo.Name = "buttonSquawkInsideNo";
            this.buttonSquawkInsideNo.Size = new Size(88, 34);
            this.buttonSquawkInsideNo.TabIndex = 5;
            this.buttonSquawkInsideNo.Text = "No";
            this.buttonSquawkInsideNo.UseVisualStyleBackColor = true;
            this.buttonSquawkInsideNo.Click += new EventHandler(this.buttonSquawkInsideNo_Click);
            // 
            // groupBoxSquawkMF
            // 
            this.groupBoxSquawkMF.Controls.Add(this.buttonSquawkFemale);
            this.groupBoxSquawkMF.Controls.Add(this.textBoxSquawkMaleFemale);
            this.groupBoxSquawkMF.Controls.Add(this.buttonSquawkMale);
            this.groupBoxSquawkMF.Location = new Point(25, 223);
            this.groupBoxSquawkMF.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxSquawkMF.Name = "groupBoxSquawkMF";
            this.groupBoxSquawkMF.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxSquawkMF.Size = new Size(477, 76);
            this.groupBoxSquawkMF.TabIndex = 3;
            this.groupBoxSquawkMF.TabStop = false;
            // 
            // buttonSquawkFemale
            // 
            this.buttonSquawkFemale.Location = new Point(233, 38);
            this.buttonSquawkFemale.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkFemale.Name = "buttonSquawkFemale";
            this.buttonSquawkFemale.Size = new Size(88, 34);
            this.buttonSquawkFemale.TabIndex = 4;
            this.buttonSquawkFemale.Text = "Female";
            this.buttonSquawkFemale.UseVisualStyleBackColor = true;
            this.buttonSquawkFemale.Click += new EventHandler(this.buttonSquawkFemale_Click);
            // 
            // textBoxSquawkMaleFemale
            // 
            this.textBoxSquawkMaleFemale.BackColor = SystemColors.Control;
            this.textBoxSquawkMaleFemale.BorderStyle = BorderStyle.None;
            this.textBoxSquawkMaleFemale.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxSquawkMaleFemale.Location = new Point(5, 11);
            this.textBoxSquawkMaleFemale.Margin = new Padding(3, 2, 3, 2);
            this.textBoxSquawkMaleFemale.Multiline = true;
            this.textBoxSquawkMaleFemale.Name = "textBoxSquawkMaleFemale";
            this.textBoxSquawkMaleFemale.ReadOnly = true;
            this.textBoxSquawkMaleFemale.Size = new Size(467, 25);
            this.textBoxSquawkMaleFemale.TabIndex = 0;
            this.textBoxSquawkMaleFemale.Text = "Male or Female voice?";
            this.textBoxSquawkMaleFemale.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonSquawkMale
            // 
            this.buttonSquawkMale.Location = new Point(139, 38);
            this.buttonSquawkMale.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkMale.Name = "buttonSquawkMale";
            this.buttonSquawkMale.Size = new Size(88, 34);
            this.buttonSquawkMale.TabIndex = 3;
            this.buttonSquawkMale.Text = "Male";
            this.buttonSquawkMale.UseVisualStyleBackColor = true;
            this.buttonSquawkMale.Click += new EventHandler(this.buttonSquawkMale_Click);
            // 
            // groupBoxSquawk
            // 
            this.groupBoxSquawk.Controls.Add(this.textBoxStepSquawkPrices);
            this.groupBoxSquawk.Controls.Add(this.buttonSquawkYes);
            this.groupBoxSquawk.Controls.Add(this.buttonSquawkNo);
            this.groupBoxSquawk.Location = new Point(25, 60);
            this.groupBoxSquawk.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxSquawk.Name = "groupBoxSquawk";
            this.groupBoxSquawk.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxSquawk.Size = new Size(477, 76);
            this.groupBoxSquawk.TabIndex = 3;
            this.groupBoxSquawk.TabStop = false;
            // 
            // textBoxStepSquawkPrices
            // 
            this.textBoxStepSquawkPrices.BackColor = SystemColors.Control;
            this.textBoxStepSquawkPrices.BorderStyle = BorderStyle.None;
            this.textBoxStepSquawkPrices.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxStepSquawkPrices.Location = new Point(5, 12);
            this.textBoxStepSquawkPrices.Margin = new Padding(3, 2, 3, 2);
            this.textBoxStepSquawkPrices.Multiline = true;
            this.textBoxStepSquawkPrices.Name = "textBoxStepSquawkPrices";
            this.textBoxStepSquawkPrices.ReadOnly = true;
            this.textBoxStepSquawkPrices.Size = new Size(467, 25);
            this.textBoxStepSquawkPrices.TabIndex = 0;
            this.textBoxStepSquawkPrices.Text = "Do you want to hear spoken Bid & Offer prices?";
            this.textBoxStepSquawkPrices.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonSquawkYes
            // 
            this.buttonSquawkYes.BackColor = Color.Transparent;
            this.buttonSquawkYes.Location = new Point(233, 39);
            this.buttonSquawkYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkYes.Name = "buttonSquawkYes";
            this.buttonSquawkYes.Size = new Size(88, 34);
            this.buttonSquawkYes.TabIndex = 2;
            this.buttonSquawkYes.Text = "Yes";
            this.buttonSquawkYes.UseVisualStyleBackColor = false;
            this.buttonSquawkYes.Click += new EventHandler(this.buttonSquawkYes_Click);
            // 
            // buttonSquawkNo
            // 
            this.buttonSquawkNo.Location = new Point(139, 39);
            this.buttonSquawkNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonSquawkNo.Name = "buttonSquawkNo";
            this.buttonSquawkNo.Size = new Size(88, 34);
            this.buttonSquawkNo.TabIndex = 1;
            this.buttonSquawkNo.Text = "No";
            this.buttonSquawkNo.UseVisualStyleBackColor = true;
            this.buttonSquawkNo.Click += new EventHandler(this.buttonSquawkNo_Click);
            // 
            // textBoxSquawkInfo
            // 
            this.textBoxSquawkInfo.BackColor = SystemColors.Control;
            this.textBoxSquawkInfo.BorderStyle = BorderStyle.None;
            this.textBoxSquawkInfo.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxSquawkInfo.Location = new Point(25, 395);
            this.textBoxSquawkInfo.Margin = new Padding(3, 2, 3, 2);
            this.textBoxSquawkInfo.Multiline = true;
            this.textBoxSquawkInfo.Name = "textBoxSquawkInfo";
            this.textBoxSquawkInfo.Size = new Size(477, 110);
            this.textBoxSquawkInfo.TabIndex = 0;
            this.textBoxSquawkInfo.Text = "Tip:";
            // 
            // textBoxIntro
            // 
            this.textBoxIntro.BackColor = SystemColors.Control;
            this.textBoxIntro.BorderStyle = BorderStyle.None;
            this.textBoxIntro.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.textBoxIntro.Location = new Point(33, 25);
            this.textBoxIntro.Margin = new Padding(3, 2, 3, 2);
            this.textBoxIntro.Multiline = true;
            this.textBoxIntro.Name = "textBoxIntro";
            this.textBoxIntro.ReadOnly = true;
            this.textBoxIntro.Size = new Size(487, 37);
            this.textBoxIntro.TabIndex = 0;
            this.textBoxIntro.Text = "Let's configure DorvoLor!";
            this.textBoxIntro.TextAlign = HorizontalAlignment.Center;
            // 
            // tabControlWizard
            // 
            this.tabControlWizard.Alignment = TabAlignment.Right;
            this.tabControlWizard.Controls.Add(this.tabPageSquawk);
            this.tabControlWizard.Controls.Add(this.tabPageTape);
            this.tabControlWizard.Controls.Add(this.tabPageAlerts);
            this.tabControlWizard.Controls.Add(this.tabPageGeneral);
            this.tabControlWizard.Dock = DockStyle.Top;
            this.tabControlWizard.Location = new Point(0, 0);
            this.tabControlWizard.Margin = new Padding(3, 2, 3, 2);
            this.tabControlWizard.Multiline = true;
            this.tabControlWizard.Name = "tabControlWizard";
            this.tabControlWizard.SelectedIndex = 0;
            this.tabControlWizard.Size = new Size(567, 530);
            this.tabControlWizard.TabIndex = 0;
            this.tabControlWizard.SelectedIndexChanged += new EventHandler(this.tabControlWizard_SelectedIndexChanged);
            // 
            // tabPageTape
            // 
            this.tabPageTape.BackColor = Color.Transparent;
            this.tabPageTape.Controls.Add(this.groupBoxTradeCombine);
            this.tabPageTape.Controls.Add(this.groupBoxTradeFilter);
            this.tabPageTape.Controls.Add(this.groupBoxTradePitch);
            this.tabPageTape.Controls.Add(this.groupBox6);
            this.tabPageTape.Controls.Add(this.textBoxTapeInfo);
            this.tabPageTape.Location = new Point(4, 4);
            this.tabPageTape.Margin = new Padding(3, 2, 3, 2);
            this.tabPageTape.Name = "tabPageTape";
            this.tabPageTape.Padding = new Padding(3, 2, 3, 2);
            this.tabPageTape.Size = new Size(538, 522);
            this.tabPageTape.TabIndex = 1;
            this.tabPageTape.Text = "Tape";
            this.tabPageTape.Click += new EventHandler(this.tabPageTape_Click);
            // 
            // groupBoxTradeCombine
            // 
            this.groupBoxTradeCombine.Controls.Add(this.textBoxCombine);
            this.groupBoxTradeCombine.Controls.Add(this.buttonCombineYes);
            this.groupBoxTradeCombine.Controls.Add(this.buttonCombineNo);
            this.groupBoxTradeCombine.Location = new Point(25, 254);
            this.groupBoxTradeCombine.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxTradeCombine.Name = "groupBoxTradeCombine";
            this.groupBoxTradeCombine.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxTradeCombine.Size = new Size(477, 86);
            this.groupBoxTradeCombine.TabIndex = 3;
            this.groupBoxTradeCombine.TabStop = false;
            // 
            // textBoxCombine
            // 
            this.textBoxCombine.BackColor = SystemColors.Control;
            this.textBoxCombine.BorderStyle = BorderStyle.None;
            this.textBoxCombine.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxCombine.Location = new Point(5, 10);
            this.textBoxCombine.Margin = new Padding(3, 2, 3, 2);
            this.textBoxCombine.Multiline = true;
            this.textBoxCombine.Name = "textBoxCombine";
            this.textBoxCombine.ReadOnly = true;
            this.textBoxCombine.Size = new Size(467, 25);
            this.textBoxCombine.TabIndex = 0;
            this.textBoxCombine.Text = "Combine filter conditions into one global filter?";
            this.textBoxCombine.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonCombineYes
            // 
            this.buttonCombineYes.Location = new Point(233, 39);
            this.buttonCombineYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonCombineYes.Name = "buttonCombineYes";
            this.buttonCombineYes.Size = new Size(88, 34);
            this.buttonCombineYes.TabIndex = 1;
            this.buttonCombineYes.Text = "Yes";
            this.buttonCombineYes.UseVisualStyleBackColor = true;
            this.buttonCombineYes.Click += new EventHandler(this.buttonCombineYes_Click);
            // 
            // buttonCombineNo
            // 
            this.buttonCombineNo.Location = new Point(139, 39);
            this.buttonCombineNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonCombineNo.Name = "buttonCombineNo";
            this.buttonCombineNo.Size = new Size(88, 34);
            this.buttonCombineNo.TabIndex = 2;
            this.buttonCombineNo.Text = "No";
            this.buttonCombineNo.UseVisualStyleBackColor = true;
            this.buttonCombineNo.Click += new EventHandler(this.buttonCombineNo_Click);
            // 
            // groupBoxTradeFilter
            // 
            this.groupBoxTradeFilter.Controls.Add(this.textBoxFilterTrades);
            this.groupBoxTradeFilter.Controls.Add(this.buttonFilterYes);
            this.groupBoxTradeFilter.Controls.Add(this.buttonFilterNo);
            this.groupBoxTradeFilter.Location = new Point(25, 174);
            this.groupBoxTradeFilter.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxTradeFilter.Name = "groupBoxTradeFilter";
            this.groupBoxTradeFilter.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxTradeFilter.Size = new Size(477, 75);
            this.groupBoxTradeFilter.TabIndex = 3;
            this.groupBoxTradeFilter.TabStop = false;
            // 
            // textBoxFilterTrades
            // 
            this.textBoxFilterTrades.BackColor = SystemColors.Control;
            this.textBoxFilterTrades.BorderStyle = BorderStyle.None;
            this.textBoxFilterTrades.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxFilterTrades.Location = new Point(5, 11);
            this.textBoxFilterTrades.Margin = new Padding(3, 2, 3, 2);
            this.textBoxFilterTrades.Multiline = true;
            this.textBoxFilterTrades.Name = "textBoxFilterTrades";
            this.textBoxFilterTrades.ReadOnly = true;
            this.textBoxFilterTrades.Size = new Size(467, 25);
            this.textBoxFilterTrades.TabIndex = 0;
            this.textBoxFilterTrades.Text = "Do you want to filter trades by volume / size?";
            this.textBoxFilterTrades.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonFilterYes
            // 
            this.buttonFilterYes.Location = new Point(233, 34);
            this.buttonFilterYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonFilterYes.Name = "buttonFilterYes";
            this.buttonFilterYes.Size = new Size(88, 34);
            this.buttonFilterYes.TabIndex = 1;
            this.buttonFilterYes.Text = "Yes";
            this.buttonFilterYes.UseVisualStyleBackColor = true;
            this.buttonFilterYes.Click += new EventHandler(this.buttonFilterYes_Click);
            // 
            // buttonFilterNo
            // 
            this.buttonFilterNo.Location = new Point(139, 34);
            this.buttonFilterNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonFilterNo.Name = "buttonFilterNo";
            this.buttonFilterNo.Size = new Size(88, 34);
            this.buttonFilterNo.TabIndex = 2;
            this.buttonFilterNo.Text = "No";
            this.buttonFilterNo.UseVisualStyleBackColor = true;
            this.buttonFilterNo.Click += new EventHandler(this.buttonFilterNo_Click);
            // 
            // groupBoxTradePitch
            // 
            this.groupBoxTradePitch.Controls.Add(this.buttonPitchYes);
            this.groupBoxTradePitch.Controls.Add(this.textBoxTradePitch);
            this.groupBoxTradePitch.Controls.Add(this.buttonPitchNo);
            this.groupBoxTradePitch.Location = new Point(25, 91);
            this.groupBoxTradePitch.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxTradePitch.Name = "groupBoxTradePitch";
            this.groupBoxTradePitch.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxTradePitch.Size = new Size(477, 76);
            this.groupBoxTradePitch.TabIndex = 3;
            this.groupBoxTradePitch.TabStop = false;
            // 
            // buttonPitchYes
            // 
            this.buttonPitchYes.Location = new Point(233, 38);
            this.buttonPitchYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonPitchYes.Name = "buttonPitchYes";
            this.buttonPitchYes.Size = new Size(88, 34);
            this.buttonPitchYes.TabIndex = 1;
            this.buttonPitchYes.Text = "Yes";
            this.buttonPitchYes.UseVisualStyleBackColor = true;
            this.buttonPitchYes.Click += new EventHandler(this.buttonPitchYes_Click);
            // 
            // textBoxTradePitch
            // 
            this.textBoxTradePitch.BackColor = SystemColors.Control;
            this.textBoxTradePitch.BorderStyle = BorderStyle.None;
            this.textBoxTradePitch.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxTradePitch.Location = new Point(5, 11);
            this.textBoxTradePitch.Margin = new Padding(3, 2, 3, 2);
            this.textBoxTradePitch.Multiline = true;
            this.textBoxTradePitch.Name = "textBoxTradePitch";
            this.textBoxTradePitch.ReadOnly = true;
            this.textBoxTradePitch.Size = new Size(467, 25);
            this.textBoxTradePitch.TabIndex = 0;
            this.textBoxTradePitch.Text = "Change Pitch of trade sounds as price changes?";
            this.textBoxTradePitch.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonPitchNo
            // 
            this.buttonPitchNo.Location = new Point(139, 38);
            this.buttonPitchNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonPitchNo.Name = "buttonPitchNo";
            this.buttonPitchNo.Size = new Size(88, 34);
            this.buttonPitchNo.TabIndex = 2;
            this.buttonPitchNo.Text = "No";
            this.buttonPitchNo.UseVisualStyleBackColor = true;
            this.buttonPitchNo.Click += new EventHandler(this.buttonPitchNo_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.textBoxTradeSounds);
            this.groupBox6.Controls.Add(this.buttonTradeSoundsYes);
            this.groupBox6.Controls.Add(this.buttonTradeSoundsNo);
            this.groupBox6.Location = new Point(25, 10);
            this.groupBox6.Margin = new Padding(3, 2, 3, 2);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new Padding(3, 2, 3, 2);
            this.groupBox6.Size = new Size(477, 76);
            this.groupBox6.TabIndex = 3;
            this.groupBox6.TabStop = false;
            // 
            // textBoxTradeSounds
            // 
            this.textBoxTradeSounds.BackColor = SystemColors.Control;
            this.textBoxTradeSounds.BorderStyle = BorderStyle.None;
            this.textBoxTradeSounds.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxTradeSounds.Location = new Point(5, 12);
            this.textBoxTradeSounds.Margin = new Padding(3, 2, 3, 2);
            this.textBoxTradeSounds.Multiline = true;
            this.textBoxTradeSounds.Name = "textBoxTradeSounds";
            this.textBoxTradeSounds.ReadOnly = true;
            this.textBoxTradeSounds.Size = new Size(467, 25);
            this.textBoxTradeSounds.TabIndex = 0;
            this.textBoxTradeSounds.Text = "Do you want to hear buy and sell Trade Sounds? ";
            this.textBoxTradeSounds.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonTradeSoundsYes
            // 
            this.buttonTradeSoundsYes.Location = new Point(233, 39);
            this.buttonTradeSoundsYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonTradeSoundsYes.Name = "buttonTradeSoundsYes";
            this.buttonTradeSoundsYes.Size = new Size(88, 34);
            this.buttonTradeSoundsYes.TabIndex = 1;
            this.buttonTradeSoundsYes.Text = "Yes";
            this.buttonTradeSoundsYes.UseVisualStyleBackColor = true;
            this.buttonTradeSoundsYes.Click += new EventHandler(this.buttonTradeSoundsYes_Click);
            // 
            // buttonTradeSoundsNo
            // 
            this.buttonTradeSoundsNo.Location = new Point(139, 39);
            this.buttonTradeSoundsNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonTradeSoundsNo.Name = "buttonTradeSoundsNo";
            this.buttonTradeSoundsNo.Size = new Size(88, 34);
            this.buttonTradeSoundsNo.TabIndex = 2;
            this.buttonTradeSoundsNo.Text = "No";
            this.buttonTradeSoundsNo.UseVisualStyleBackColor = true;
            this.buttonTradeSoundsNo.Click += new EventHandler(this.buttonTradeSoundsNo_Click);
            // 
            // textBoxTapeInfo
            // 
            this.textBoxTapeInfo.BackColor = SystemColors.Control;
            this.textBoxTapeInfo.BorderStyle = BorderStyle.None;
            this.textBoxTapeInfo.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxTapeInfo.Location = new Point(25, 345);
            this.textBoxTapeInfo.Margin = new Padding(3, 2, 3, 2);
            this.textBoxTapeInfo.Multiline = true;
            this.textBoxTapeInfo.Name = "textBoxTapeInfo";
            this.textBoxTapeInfo.Size = new Size(477, 158);
            this.textBoxTapeInfo.TabIndex = 0;
            this.textBoxTapeInfo.Text = "Tip:";
            // 
            // tabPageAlerts
            // 
            this.tabPageAlerts.BackColor = Color.Transparent;
            this.tabPageAlerts.Controls.Add(this.groupBox7);
            this.tabPageAlerts.Controls.Add(this.groupBox8);
            this.tabPageAlerts.Controls.Add(this.groupBoxSpeakAlerts);
            this.tabPageAlerts.Controls.Add(this.groupBox10);
            this.tabPageAlerts.Controls.Add(this.textBoxAlerts);
            this.tabPageAlerts.Location = new Point(4, 4);
            this.tabPageAlerts.Margin = new Padding(3, 2, 3, 2);
            this.tabPageAlerts.Name = "tabPageAlerts";
            this.tabPageAlerts.Padding = new Padding(3, 2, 3, 2);
            this.tabPageAlerts.Size = new Size(538, 522);
            this.tabPageAlerts.TabIndex = 2;
            this.tabPageAlerts.Text = "Alerts";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.textBoxScheduledAlerts);
            this.groupBox7.Controls.Add(this.textBoxScheduleAlerts);
            this.groupBox7.Controls.Add(this.buttonScheduleYes);
            this.groupBox7.Controls.Add(this.buttonScheduleNo);
            this.groupBox7.Location = new Point(25, 254);
            this.groupBox7.Margin = new Padding(3, 2, 3, 2);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new Padding(3, 2, 3, 2);
            this.groupBox7.Size = new Size(477, 108);
            this.groupBox7.TabIndex = 3;
            this.groupBox7.TabStop = false;
            // 
            // textBoxScheduledAlerts
            // 
            this.textBoxScheduledAlerts.Enabled = false;
            this.textBoxScheduledAlerts.Location = new Point(7, 78);
            this.textBoxScheduledAlerts.Margin = new Padding(4);
            this.textBoxScheduledAlerts.Name = "textBoxScheduledAlerts";
            this.textBoxScheduledAlerts.Size = new Size(463, 22);
            this.textBoxScheduledAlerts.TabIndex = 3;
            this.textBoxScheduledAlerts.Text = "09:00, 16:30";
            this.textBoxScheduledAlerts.TextAlign = HorizontalAlignment.Center;
            // 
            // textBoxScheduleAlerts
            // 
            this.textBoxScheduleAlerts.BackColor = SystemColors.Control;
            this.textBoxScheduleAlerts.BorderStyle = BorderStyle.None;
            this.textBoxScheduleAlerts.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxScheduleAlerts.Location = new Point(5, 10);
            this.textBoxScheduleAlerts.Margin = new Padding(3, 2, 3, 2);
            this.textBoxScheduleAlerts.Multiline = true;
            this.textBoxScheduleAlerts.Name = "textBoxScheduleAlerts";
            this.textBoxScheduleAlerts.ReadOnly = true;
            this.textBoxScheduleAlerts.Size = new Size(467, 25);
            this.textBoxScheduleAlerts.TabIndex = 0;
            this.textBoxScheduleAlerts.Text = "Do you want to schedule news / event reminders?";
            this.textBoxScheduleAlerts.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonScheduleYes
            // 
            this.buttonScheduleYes.Location = new Point(233, 39);
            this.buttonScheduleYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonScheduleYes.Name = "buttonScheduleYes";
            this.buttonScheduleYes.Size = new Size(88, 34);
            this.buttonScheduleYes.TabIndex = 1;
            this.buttonScheduleYes.Text = "Yes";
            this.buttonScheduleYes.UseVisualStyleBackColor = true;
            this.buttonScheduleYes.Click += new EventHandler(this.buttonScheduleYes_Click);
            // 
            // buttonScheduleNo
            // 
            this.buttonScheduleNo.Location = new Point(139, 39);
            this.buttonScheduleNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonScheduleNo.Name = "buttonScheduleNo";
            this.buttonScheduleNo.Size = new Size(88, 34);
            this.buttonScheduleNo.TabIndex = 2;
            this.buttonScheduleNo.Text = "No";
            this.buttonScheduleNo.UseVisualStyleBackColor = true;
            this.buttonScheduleNo.Click += new EventHandler(this.buttonScheduleNo_Click);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.textBoxPriceAlerts);
            this.groupBox8.Controls.Add(this.buttonPriceAlertsYes);
            this.groupBox8.Controls.Add(this.buttonPriceAlertsNo);
            this.groupBox8.Location = new Point(25, 174);
            this.groupBox8.Margin = new Padding(3, 2, 3, 2);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new Padding(3, 2, 3, 2);
            this.groupBox8.Size = new Size(477, 75);
            this.groupBox8.TabIndex = 3;
            this.groupBox8.TabStop = false;
            // 
            // textBoxPriceAlerts
            // 
            this.textBoxPriceAlerts.BackColor = SystemColors.Control;
            this.textBoxPriceAlerts.BorderStyle = BorderStyle.None;
            this.textBoxPriceAlerts.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxPriceAlerts.Location = new Point(5, 11);
            this.textBoxPriceAlerts.Margin = new Padding(3, 2, 3, 2);
            this.textBoxPriceAlerts.Multiline = true;
            this.textBoxPriceAlerts.Name = "textBoxPriceAlerts";
            this.textBoxPriceAlerts.ReadOnly = true;
            this.textBoxPriceAlerts.Size = new Size(467, 25);
            this.textBoxPriceAlerts.TabIndex = 0;
            this.textBoxPriceAlerts.Text = "Enable Price Alerts?";
            this.textBoxPriceAlerts.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonPriceAlertsYes
            // 
            this.buttonPriceAlertsYes.Location = new Point(233, 34);
            this.buttonPriceAlertsYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonPriceAlertsYes.Name = "buttonPriceAlertsYes";
            this.buttonPriceAlertsYes.Size = new Size(88, 34);
            this.buttonPriceAlertsYes.TabIndex = 1;
            this.buttonPriceAlertsYes.Text = "Yes";
            this.buttonPriceAlertsYes.UseVisualStyleBackColor = true;
            this.buttonPriceAlertsYes.Click += new EventHandler(this.buttonPriceAlertsYes_Click);
            // 
            // buttonPriceAlertsNo
            // 
            this.buttonPriceAlertsNo.Location = new Point(139, 34);
            this.buttonPriceAlertsNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonPriceAlertsNo.Name = "buttonPriceAlertsNo";
            this.buttonPriceAlertsNo.Size = new Size(88, 34);
            this.buttonPriceAlertsNo.TabIndex = 2;
            this.buttonPriceAlertsNo.Text = "No";
            this.buttonPriceAlertsNo.UseVisualStyleBackColor = true;
            this.buttonPriceAlertsNo.Click += new EventHandler(this.buttonPriceAlertsNo_Click);
            // 
            // groupBoxSpeakAlerts
            // 
            this.groupBoxSpeakAlerts.Controls.Add(this.buttonAlertsSpeechYes);
            this.groupBoxSpeakAlerts.Controls.Add(this.textBoxSpeechAlerts);
            this.groupBoxSpeakAlerts.Controls.Add(this.buttonAlertsSpeechNo);
            this.groupBoxSpeakAlerts.Location = new Point(25, 91);
            this.groupBoxSpeakAlerts.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxSpeakAlerts.Name = "groupBoxSpeakAlerts";
            this.groupBoxSpeakAlerts.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxSpeakAlerts.Size = new Size(477, 76);
            this.groupBoxSpeakAlerts.TabIndex = 3;
            this.groupBoxSpeakAlerts.TabStop = false;
            // 
            // buttonAlertsSpeechYes
            // 
            this.buttonAlertsSpeechYes.Location = new Point(233, 38);
            this.buttonAlertsSpeechYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonAlertsSpeechYes.Name = "buttonAlertsSpeechYes";
            this.buttonAlertsSpeechYes.Size = new Size(88, 34);
            this.buttonAlertsSpeechYes.TabIndex = 1;
            this.buttonAlertsSpeechYes.Text = "Yes";
            this.buttonAlertsSpeechYes.UseVisualStyleBackColor = true;
            this.buttonAlertsSpeechYes.Click += new EventHandler(this.buttonAlertsSpeechYes_Click);
            // 
            // textBoxSpeechAlerts
            // 
            this.textBoxSpeechAlerts.BackColor = SystemColors.Control;
            this.textBoxSpeechAlerts.BorderStyle = BorderStyle.None;
            this.textBoxSpeechAlerts.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxSpeechAlerts.Location = new Point(5, 11);
            this.textBoxSpeechAlerts.Margin = new Padding(3, 2, 3, 2);
            this.textBoxSpeechAlerts.Multiline = true;
            this.textBoxSpeechAlerts.Name = "textBoxSpeechAlerts";
            this.textBoxSpeechAlerts.ReadOnly = true;
            this.textBoxSpeechAlerts.Size = new Size(467, 25);
            this.textBoxSpeechAlerts.TabIndex = 0;
            this.textBoxSpeechAlerts.Text = "Announce alerts using the speech engine?";
            this.textBoxSpeechAlerts.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonAlertsSpeechNo
            // 
            this.buttonAlertsSpeechNo.Location = new Point(139, 38);
            this.buttonAlertsSpeechNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonAlertsSpeechNo.Name = "buttonAlertsSpeechNo";
            this.buttonAlertsSpeechNo.Size = new Size(88, 34);
            this.buttonAlertsSpeechNo.TabIndex = 2;
            this.buttonAlertsSpeechNo.Text = "No";
            this.buttonAlertsSpeechNo.UseVisualStyleBackColor = true;
            this.buttonAlertsSpeechNo.Click += new EventHandler(this.buttonAlertsSpeechNo_Click);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.textBoxAlertsEnable);
            this.groupBox10.Controls.Add(this.buttonAlertsYes);
            this.groupBox10.Controls.Add(this.buttonAlertsNo);
            this.groupBox10.Location = new Point(25, 10);
            this.groupBox10.Margin = new Padding(3, 2, 3, 2);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new Padding(3, 2, 3, 2);
            this.groupBox10.Size = new Size(477, 76);
            this.groupBox10.TabIndex = 3;
            this.groupBox10.TabStop = false;
            // 
            // textBoxAlertsEnable
            // 
            this.textBoxAlertsEnable.BackColor = SystemColors.Control;
            this.textBoxAlertsEnable.BorderStyle = BorderStyle.None;
            this.textBoxAlertsEnable.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxAlertsEnable.Location = new Point(5, 12);
            this.textBoxAlertsEnable.Margin = new Padding(3, 2, 3, 2);
            this.textBoxAlertsEnable.Multiline = true;
            this.textBoxAlertsEnable.Name = "textBoxAlertsEnable";
            this.textBoxAlertsEnable.ReadOnly = true;
            this.textBoxAlertsEnable.Size = new Size(467, 25);
            this.textBoxAlertsEnable.TabIndex = 0;
            this.textBoxAlertsEnable.Text = "Do you want to hear Alerts for volume & size?";
            this.textBoxAlertsEnable.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonAlertsYes
            // 
            this.buttonAlertsYes.Location = new Point(233, 39);
            this.buttonAlertsYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonAlertsYes.Name = "buttonAlertsYes";
            this.buttonAlertsYes.Size = new Size(88, 34);
            this.buttonAlertsYes.TabIndex = 1;
            this.buttonAlertsYes.Text = "Yes";
            this.buttonAlertsYes.UseVisualStyleBackColor = true;
            this.buttonAlertsYes.Click += new EventHandler(this.buttonAlertsYes_Click);
            // 
            // buttonAlertsNo
            // 
            this.buttonAlertsNo.Location = new Point(139, 39);
            this.buttonAlertsNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonAlertsNo.Name = "buttonAlertsNo";
            this.buttonAlertsNo.Size = new Size(88, 34);
            this.buttonAlertsNo.TabIndex = 2;
            this.buttonAlertsNo.Text = "No";
            this.buttonAlertsNo.UseVisualStyleBackColor = true;
            this.buttonAlertsNo.Click += new EventHandler(this.buttonAlertsNo_Click);
            // 
            // textBoxAlerts
            // 
            this.textBoxAlerts.AcceptsReturn = true;
            this.textBoxAlerts.BackColor = SystemColors.Control;
            this.textBoxAlerts.BorderStyle = BorderStyle.None;
            this.textBoxAlerts.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxAlerts.Location = new Point(25, 367);
            this.textBoxAlerts.Margin = new Padding(3, 2, 3, 2);
            this.textBoxAlerts.Multiline = true;
            this.textBoxAlerts.Name = "textBoxAlerts";
            this.textBoxAlerts.Size = new Size(477, 135);
            this.textBoxAlerts.TabIndex = 0;
            this.textBoxAlerts.Text = "Tip:";
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = Color.Transparent;
            this.tabPageGeneral.Controls.Add(this.groupBox11);
            this.tabPageGeneral.Controls.Add(this.groupBoxStreaming);
            this.tabPageGeneral.Controls.Add(this.groupBox13);
            this.tabPageGeneral.Controls.Add(this.groupBox14);
            this.tabPageGeneral.Controls.Add(this.textBoxGeneral);
            this.tabPageGeneral.Location = new Point(4, 4);
            this.tabPageGeneral.Margin = new Padding(3, 2, 3, 2);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new Padding(3, 2, 3, 2);
            this.tabPageGeneral.Size = new Size(538, 522);
            this.tabPageGeneral.TabIndex = 3;
            this.tabPageGeneral.Text = "General";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.textBoxSave);
            this.groupBox11.Controls.Add(this.buttonSaveYes);
            this.groupBox11.Controls.Add(this.buttonSaveNo);
            this.groupBox11.Location = new Point(25, 281);
            this.groupBox11.Margin = new Padding(3, 2, 3, 2);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Padding = new Padding(3, 2, 3, 2);
            this.groupBox11.Size = new Size(477, 86);
            this.groupBox11.TabIndex = 3;
            this.groupBox11.TabStop = false;
            // 
            // textBoxSave
            // 
            this.textBoxSave.BackColor = SystemColors.Control;
            this.textBoxSave.BorderStyle = BorderStyle.None;
            this.textBoxSave.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxSave.Location = new Point(5, 10);
            this.textBoxSave.Margin = new Padding(3, 2, 3, 2);
            this.textBoxSave.Multiline = true;
            this.textBoxSave.Name = "textBoxSave";
            this.textBoxSave.ReadOnly = true;
            this.textBoxSave.Size = new Size(467, 25);
            this.textBoxSave.TabIndex = 0;
            this.textBoxSave.Text = "Do you want to save these settings?";
            this.textBoxSave.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonSaveYes
            // 
            this.buttonSaveYes.Location = new Point(233, 39);
            this.buttonSaveYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonSaveYes.Name = "buttonSaveYes";
            this.buttonSaveYes.Size = new Size(88, 34);
            this.buttonSaveYes.TabIndex = 1;
            this.buttonSaveYes.Text = "Yes";
            this.buttonSaveYes.UseVisualStyleBackColor = true;
            this.buttonSaveYes.Click += new EventHandler(this.buttonSaveYes_Click);
            // 
            // buttonSaveNo
            // 
            this.buttonSaveNo.Location = new Point(139, 39);
            this.buttonSaveNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonSaveNo.Name = "buttonSaveNo";
            this.buttonSaveNo.Size = new Size(88, 34);
            this.buttonSaveNo.TabIndex = 2;
            this.buttonSaveNo.Text = "No";
            this.buttonSaveNo.UseVisualStyleBackColor = true;
            this.buttonSaveNo.Click += new EventHandler(this.buttonSaveNo_Click);
            // 
            // groupBoxStreaming
            // 
            this.groupBoxStreaming.Controls.Add(this.textBoxStreamUrl);
            this.groupBoxStreaming.Controls.Add(this.textBoxAudioStream);
            this.groupBoxStreaming.Controls.Add(this.buttonStreamYes);
            this.groupBoxStreaming.Controls.Add(this.buttonStreamNo);
            this.groupBoxStreaming.Enabled = false;
            this.groupBoxStreaming.Location = new Point(25, 174);
            this.groupBoxStreaming.Margin = new Padding(3, 2, 3, 2);
            this.groupBoxStreaming.Name = "groupBoxStreaming";
            this.groupBoxStreaming.Padding = new Padding(3, 2, 3, 2);
            this.groupBoxStreaming.Size = new Size(477, 107);
            this.groupBoxStreaming.TabIndex = 3;
            this.groupBoxStreaming.TabStop = false;
            // 
            // textBoxStreamUrl
            // 
            this.textBoxStreamUrl.Enabled = false;
            this.textBoxStreamUrl.Location = new Point(11, 78);
            this.textBoxStreamUrl.Margin = new Padding(4);
            this.textBoxStreamUrl.Name = "textBoxStreamUrl";
            this.textBoxStreamUrl.Size = new Size(459, 22);
            this.textBoxStreamUrl.TabIndex = 3;
            // 
            // textBoxAudioStream
            // 
            this.textBoxAudioStream.BackColor = SystemColors.Control;
            this.textBoxAudioStream.BorderStyle = BorderStyle.None;
            this.textBoxAudioStream.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxAudioStream.Location = new Point(5, 11);
            this.textBoxAudioStream.Margin = new Padding(3, 2, 3, 2);
            this.textBoxAudioStream.Multiline = true;
            this.textBoxAudioStream.Name = "textBoxAudioStream";
            this.textBoxAudioStream.ReadOnly = true;
            this.textBoxAudioStream.Size = new Size(467, 25);
            this.textBoxAudioStream.TabIndex = 0;
            this.textBoxAudioStream.Text = "Enable audio streaming? (disabled)";
            this.textBoxAudioStream.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonStreamYes
            // 
            this.buttonStreamYes.Location = new Point(233, 37);
            this.buttonStreamYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonStreamYes.Name = "buttonStreamYes";
            this.buttonStreamYes.Size = new Size(88, 34);
            this.buttonStreamYes.TabIndex = 1;
            this.buttonStreamYes.Text = "Yes";
            this.buttonStreamYes.UseVisualStyleBackColor = true;
            this.buttonStreamYes.Click += new EventHandler(this.buttonStreamYes_Click);
            // 
            // buttonStreamNo
            // 
            this.buttonStreamNo.Location = new Point(139, 37);
            this.buttonStreamNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonStreamNo.Name = "buttonStreamNo";
            this.buttonStreamNo.Size = new Size(88, 34);
            this.buttonStreamNo.TabIndex = 2;
            this.buttonStreamNo.Text = "No";
            this.buttonStreamNo.UseVisualStyleBackColor = true;
            this.buttonStreamNo.Click += new EventHandler(this.buttonStreamNo_Click);
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.buttonInsideYes);
            this.groupBox13.Controls.Add(this.textBoxInsideView);
            this.groupBox13.Controls.Add(this.buttonInsideNo);
            this.groupBox13.Location = new Point(25, 91);
            this.groupBox13.Margin = new Padding(3, 2, 3, 2);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new Padding(3, 2, 3, 2);
            this.groupBox13.Size = new Size(477, 76);
            this.groupBox13.TabIndex = 3;
            this.groupBox13.TabStop = false;
            // 
            // buttonInsideYes
            // 
            this.buttonInsideYes.Location = new Point(233, 38);
            this.buttonInsideYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonInsideYes.Name = "buttonInsideYes";
            this.buttonInsideYes.Size = new Size(88, 34);
            this.buttonInsideYes.TabIndex = 1;
            this.buttonInsideYes.Text = "Yes";
            this.buttonInsideYes.UseVisualStyleBackColor = true;
            this.buttonInsideYes.Click += new EventHandler(this.buttonInsideYes_Click);
            // 
            // textBoxInsideView
            // 
            this.textBoxInsideView.BackColor = SystemColors.Control;
            this.textBoxInsideView.BorderStyle = BorderStyle.None;
            this.textBoxInsideView.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxInsideView.Location = new Point(5, 11);
            this.textBoxInsideView.Margin = new Padding(3, 2, 3, 2);
            this.textBoxInsideView.Multiline = true;
            this.textBoxInsideView.Name = "textBoxInsideView";
            this.textBoxInsideView.ReadOnly = true;
            this.textBoxInsideView.Size = new Size(467, 25);
            this.textBoxInsideView.TabIndex = 0;
            this.textBoxInsideView.Text = "Show the inside market bid & offer?";
            this.textBoxInsideView.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonInsideNo
            // 
            this.buttonInsideNo.Location = new Point(139, 38);
            this.buttonInsideNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonInsideNo.Name = "buttonInsideNo";
            this.buttonInsideNo.Size = new Size(88, 34);
            this.buttonInsideNo.TabIndex = 2;
            this.buttonInsideNo.Text = "No";
            this.buttonInsideNo.UseVisualStyleBackColor = true;
            this.buttonInsideNo.Click += new EventHandler(this.buttonInsideNo_Click);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.textBox5);
            this.groupBox14.Controls.Add(this.buttonProfileYes);
            this.groupBox14.Controls.Add(this.buttonProfileNo);
            this.groupBox14.Location = new Point(25, 10);
            this.groupBox14.Margin = new Padding(3, 2, 3, 2);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new Padding(3, 2, 3, 2);
            this.groupBox14.Size = new Size(477, 76);
            this.groupBox14.TabIndex = 3;
            this.groupBox14.TabStop = false;
            // 
            // textBox5
            // 
            this.textBox5.BackColor = SystemColors.Control;
            this.textBox5.BorderStyle = BorderStyle.None;
            this.textBox5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBox5.Location = new Point(5, 12);
            this.textBox5.Margin = new Padding(3, 2, 3, 2);
            this.textBox5.Multiline = true;
            this.textBox5.Name = "textBox5";
            this.textBox5.ReadOnly = true;
            this.textBox5.Size = new Size(467, 25);
            this.textBox5.TabIndex = 0;
            this.textBox5.Text = "Do you want to show the volume profile?";
            this.textBox5.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonProfileYes
            // 
            this.buttonProfileYes.Location = new Point(233, 39);
            this.buttonProfileYes.Margin = new Padding(3, 2, 3, 2);
            this.buttonProfileYes.Name = "buttonProfileYes";
            this.buttonProfileYes.Size = new Size(88, 34);
            this.buttonProfileYes.TabIndex = 1;
            this.buttonProfileYes.Text = "Yes";
            this.buttonProfileYes.UseVisualStyleBackColor = true;
            this.buttonProfileYes.Click += new EventHandler(this.buttonProfileYes_Click);
            // 
            // buttonProfileNo
            // 
            this.buttonProfileNo.Location = new Point(139, 39);
            this.buttonProfileNo.Margin = new Padding(3, 2, 3, 2);
            this.buttonProfileNo.Name = "buttonProfileNo";
            this.buttonProfileNo.Size = new Size(88, 34);
            this.buttonProfileNo.TabIndex = 2;
            this.buttonProfileNo.Text = "No";
            this.buttonProfileNo.UseVisualStyleBackColor = true;
            this.buttonProfileNo.Click += new EventHandler(this.buttonProfileNo_Click);
            // 
            // textBoxGeneral
            // 
            this.textBoxGeneral.BackColor = SystemColors.Control;
            this.textBoxGeneral.BorderStyle = BorderStyle.None;
            this.textBoxGeneral.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxGeneral.Location = new Point(25, 372);
            this.textBoxGeneral.Margin = new Padding(3, 2, 3, 2);
            this.textBoxGeneral.Multiline = true;
            this.textBoxGeneral.Name = "textBoxGeneral";
            this.textBoxGeneral.Size = new Size(477, 130);
            this.textBoxGeneral.TabIndex = 0;
            this.textBoxGeneral.Text = "Tip:";
            // 
            // Wizard
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(567, 578);
            this.Controls.Add(this.buttonPrev);
            this.Controls.Add(this.buttonFinish);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.tabControlWizard);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.Name = "Wizard";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "DorvoLor Wizard";
            this.Shown += new EventHandler(this.Wizard_Shown);
            this.tabPageSquawk.ResumeLayout(false);
            this.tabPageSquawk.PerformLayout();
            this.groupBoxLoud.ResumeLayout(false);
            this.groupBoxLoud.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxSquawkMF.ResumeLayout(false);
            this.groupBoxSquawkMF.PerformLayout();
            this.groupBoxSquawk.ResumeLayout(false);
            this.groupBoxSquawk.PerformLayout();
            this.tabControlWizard.ResumeLayout(false);
            this.tabPageTape.ResumeLayout(false);
            this.tabPageTape.PerformLayout();
            this.groupBoxTradeCombine.ResumeLayout(false);
            this.groupBoxTradeCombine.PerformLayout();
            this.groupBoxTradeFilter.ResumeLayout(false);
            this.groupBoxTradeFilter.PerformLayout();
            this.groupBoxTradePitch.ResumeLayout(false);
            this.groupBoxTradePitch.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPageAlerts.ResumeLayout(false);
            this.tabPageAlerts.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBoxSpeakAlerts.ResumeLayout(false);
            this.groupBoxSpeakAlerts.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBoxStreaming.ResumeLayout(false);
            this.groupBoxStreaming.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
