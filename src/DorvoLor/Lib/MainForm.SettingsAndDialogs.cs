/*
 * Applies a saved settings collection to the main window and exposes the window's settings as
 * properties whose setters clamp or validate incoming values. SetSettingsFromCollection pushes
 * each stored value through those setters, then rebuilds alerts, column order, hotkeys, control
 * state and options from the normalized fields. Menu handlers open the about, license and wizard
 * dialogs, and a splash form covers the wait while the wizard or the config tab loads. Settings
 * edits raise SettingsChanged. Closing the form unregisters every local hotkey, and the tooltip
 * helpers keep at most one balloon alive at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    public partial class MainForm : Form
    {
        #region Methods

        /// <summary>
        /// Copies every stored setting into this form, then runs the initializers that depend on
        /// those values. Because all assignments go through the property setters, out-of-range
        /// numbers and unknown speaker names are normalized here. Everything sits in one try block,
        /// so an exception on any step skips all later steps and is only logged. For example, a bad
        /// layout would leave the hotkeys, control state and options unapplied.
        /// </summary>
        internal void SetSettingsFromCollection(SettingsHandler.SettingsCollection settingCollection)
        {
            try
            {
                // The Options setter ignores null, so a collection without options keeps the
                // current _options.
                Options = settingCollection.Options;
                SettingsName = settingCollection.SettingsName;
                MinVol = settingCollection.MinVol;
                MidVol = settingCollection.MidVol;
                MaxVol = settingCollection.MaxVol;
                MinSoundVol = settingCollection.MinSoundVol;
                MidSoundVol = settingCollection.MidSoundVol;
                MaxSoundVol = settingCollection.MaxSoundVol;
                NoteDuration = settingCollection.NoteDuration;
                AlertDuration = settingCollection.AlertDuration;
                AggregateVolume = settingCollection.AggregateVolume;
                TimeWindow = settingCollection.TimeWindow;
                AutoCenter = settingCollection.AutoCenter;
                LeftSpeaker = settingCollection.LeftSpeaker;
                RightSpeaker = settingCollection.RightSpeaker;
                TradeBidSound = settingCollection.TradeBidSound;
                TradeAskSound = settingCollection.TradeAskSound;
                AlertSound = settingCollection.AlertSound;
                SoundInterval = settingCollection.SoundInterval;
                TradeSoundsEnabled = settingCollection.TradeSoundsEnabled;
                AlertSoundsEnabled = settingCollection.AlertSoundsEnabled;
                VolumeControlEnabled = settingCollection.VolumeControlEnabled;
                NewBidAskEnabled = settingCollection.NewBidAskEnabled;
                NewPriceOnlyEnabled = settingCollection.NewPriceOnlyEnabled;
                StereoSelected = settingCollection.StereoSelected;
                MonoSelected = settingCollection.MonoSelected;
                LeftSpeakerSelected = settingCollection.LeftSpeakerSelected;
                AggregateVolumeEnabled = settingCollection.AggregateVolumeEnabled;
                BidAskPitchEnabled = settingCollection.BidAskPitchEnabled;
                AutoCenterEnabled = settingCollection.AutoCenterEnabled;
                AlwaysOnTop = settingCollection.AlwaysOnTop;
                // Left and Top are assigned first so that the Location built below reflects the
                // stored position.
                Left = settingCollection.Dimensions.Left;
                Top = settingCollection.Dimensions.Top;
                var h = settingCollection.Dimensions.Height;
                var w = settingCollection.Dimensions.Width;
                // The size is clamped twice: first to at least 40x100 here, then to at least
                // 100x200 below. For example, a stored height of 30 and width of 50 become 40 and
                // 100, and the final Size is 200 wide by 100 high.
                Height = Math.Max(h, 40);
                Width = Math.Max(w, 100);
                Location = new Point(Left, Top);
                Size = new Size(Math.Max(200, Width), Math.Max(100, Height));
                Symbol = settingCollection.Symbol;
                ExpiryDate = settingCollection.ExpiryDate;
                // The setter only stores the list in _dataGridLayout, while the getter reads the
                // live grid through GetColumnOrder. That is why the next check reads the field
                // directly.
                DataGridLayout = settingCollection.DataGridLayout;
                // An empty stored layout leaves the grid's current column order untouched.
                if (_dataGridLayout.Count > 0)
                {
                    SetColumnOrder(_dataGridLayout);
                }
                // Alerts are applied after Symbol and ExpiryDate are set and before the
                // control-state refresh. InitializeAlerts only marks rows that already exist in
                // _priceList.
                InitializeAlerts(settingCollection);
                // The setter stores the list in _hotkeyRegister for InitializeLocalHotkeys. The
                // getter instead builds its list from the live _hkRegister, so reading back does
                // not return this list.
                LocalHotkeys = settingCollection.LocalHotkeys;
                InitializeLocalHotkeys();
                InitializeControlsState();
                InitializeOptions();
                // License restrictions are reapplied only once licensing has finished and the
                // about info's Type is not "Professional". This prevents loaded settings from
                // enabling features the license does not cover.
                if (_licensingComplete && _aboutInfo["Type"] != "Professional")
                {
                    SetLicenseFeatures();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Stores the alert prices and flags each price row that matches one. A match is a price
        /// within EPSILON of the alert, which avoids exact floating-point equality.
        /// </summary>
        private void InitializeAlerts(SettingsHandler.SettingsCollection settingCollection)
        {
            try
            {
                AlertsList = settingCollection.AlertsList;
                // With no price rows yet, the alert list is still kept, but no row is flagged.
                if (_priceList.Count == 0)
                {
                    return;
                }
                // An alert with no matching row is skipped silently. Duplicate alerts simply flag
                // the same row again.
                foreach (var alert in AlertsList)
                {
                    var priceRow = _priceList.FirstOrDefault(x => Math.Abs(x.Price - alert) < EPSILON);
                    var index = 0;
                    if (priceRow != null)
                    {
                        index = _priceList.IndexOf(priceRow);
                        _priceList[index].Alert = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Selects the stored sound in each of the three combo boxes. An item may be listed either
        /// plainly or with a "**" prefix, so both spellings are tried. If neither is found, a fixed
        /// default index is used when the list is long enough, otherwise the first item.
        /// </summary>
        private void SetSoundEffectComboBoxIndexes()
        {
            try
            {
                // Nothing is selected until all three lists are populated, so a partly filled form
                // keeps its selections.
                if (comboBoxBidSound.Items.Count == 0 || comboBoxAskSound.Items.Count == 0 || comboBoxAlertSound.Items.Count == 0)
                {
                    return;
                }
                if (comboBoxBidSound.Items.Contains(TradeBidSound))
                {
                    comboBoxBidSound.SelectedItem = TradeBidSound;
                }
                else if (comboBoxBidSound.Items.Contains("**" + TradeBidSound))
                {
                    comboBoxBidSound.SelectedItem = "**" + TradeBidSound;
                }
                else
                {
                    // The fallback is index 2 if the list has more than two items, else index 0.
                    // Ask and alert follow the same pattern with 3 and 4.
                    comboBoxBidSound.SelectedIndex = comboBoxBidSound.Items.Count > 2 ? 2 : 0;
                }
                if (comboBoxAskSound.Items.Contains(TradeAskSound))
                {
                    comboBoxAskSound.SelectedItem = TradeAskSound;
                }
                else if (comboBoxAskSound.Items.Contains("**" + TradeAskSound))
                {
                    comboBoxAskSound.SelectedItem = "**" + TradeAskSound;
                }
                else
                {
                    comboBoxAskSound.SelectedIndex = comboBoxAskSound.Items.Count > 3 ? 3 : 0;
                }
                if (comboBoxAlertSound.Items.Contains(AlertSound))
                {
                    comboBoxAlertSound.SelectedItem = AlertSound;
                }
                else if (comboBoxAlertSound.Items.Contains("**" + AlertSound))
                {
                    comboBoxAlertSound.SelectedItem = "**" + AlertSound;
                }
                else
                {
                    comboBoxAlertSound.SelectedIndex = comboBoxAlertSound.Items.Count > 4 ? 4 : 0;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Opens the about dialog modally with this form as owner. The using block disposes it once
        /// the dialog closes.
        /// </summary>
        private void AboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                using (var aboutForm = new About(_aboutInfo))
                {
                    aboutForm.ShowIcon = false;
                    aboutForm.StartPosition = FormStartPosition.CenterScreen;
                    aboutForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                    aboutForm.SizeGripStyle = SizeGripStyle.Hide;
                    aboutForm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Runs when the window is closing. It detaches the form from the global hotkey register
        /// and then unregisters and removes each local hotkey, logging each one.
        /// </summary>
        private void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                GlobalHotkeyRegister.Instance.DeregisterForm(Handle);
                if (_hkRegister.Count > 0 && _hkRegister != null)
                {
                    // Iterating over a ToList copy lets entries be removed from _hkRegister inside
                    // the loop without changing the sequence being enumerated.
                    foreach (var item in _hkRegister.ToList())
                    {
                        item.Value.Unregister();
                        _hkRegister.Remove(item.Key);
                        Logger.AddLog(LogEntryType.Debug, string.Format("Removed local hotkey: {0}", item.Value.GetKeySequence()));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void LicenseToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                ShowLicenseForm();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Public, so it can be called from outside the menu handler. LicenseFormClosed is attached
        /// before the modal ShowDialog call so it can react when the dialog closes. The form is
        /// disposed afterwards.
        /// </summary>
        public void ShowLicenseForm()
        {
            try
            {
                using (var licenseForm = new LicenseForm(_platform))
                {
                    licenseForm.ShowIcon = false;
                    licenseForm.StartPosition = FormStartPosition.CenterScreen;
                    licenseForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                    licenseForm.SizeGripStyle = SizeGripStyle.Hide;
                    licenseForm.LicenseFormClosed += LicenseFormClosed;
                    licenseForm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ClearProfileToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // ResetVp does the actual clearing. This handler only guards and logs failures.
                ResetVp();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Fires when the user resizes any one row. That height becomes the grid-wide row height
        /// and is stored in the options.
        /// </summary>
        private void DataGridView1RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            try
            {
                _options.RowHeight = e.Row.Height;
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    row.Height = _options.RowHeight;
                }
                // Updating RowTemplate makes rows added later use the new height too, not just the
                // rows present now.
                dataGridView1.RowTemplate.Height = _options.RowHeight;
                // Raised with an empty string argument, unlike the wizard close, which passes
                // "Options".
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        #endregion Methods

        #region Events

        public event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        /// <summary>
        /// Raises SettingsChanged only when at least one handler is attached.
        /// </summary>
        protected virtual void OnSettingsChanged(SettingsChangedEventArgs e)
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(this, e);
            }
        }

        public event EventHandler<MarketEventArgs> MarketEvent;

        protected virtual void OnMarketEvent(MarketEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = MarketEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Null assignments are ignored, so _options keeps its previous value rather than becoming
        /// null.
        /// </summary>
        public UserOptions Options
        {
            get
            {
                return _options;
            }
            set
            {
                if (value != null)
                {
                    _options = value;
                }
            }
        }

        /// <summary>
        /// Reading always queries the grid's current order, while writing only stores the value for
        /// SetColumnOrder to apply later.
        /// </summary>
        public List<ColumnOrderItem> DataGridLayout
        {
            get
            {
                return GetColumnOrder();
            }
            set
            {
                _dataGridLayout = value;
            }
        }

        /// <summary>
        /// Each registered hotkey is turned into a name and key-sequence pair on every read, so the
        /// result is a fresh snapshot list.
        /// </summary>
        public List<HotkeySerializable> LocalHotkeys
        {
            get
            {
                var hotkeyList = new List<HotkeySerializable>();
                foreach (var hotkey in _hkRegister)
                {
                    hotkeyList.Add(new HotkeySerializable()
                    {
                        Name = hotkey.Value.Name,
                        Sequence = hotkey.Value.GetKeySequence()
                    });
                }
                return hotkeyList;
            }
            set
            {
                _hotkeyRegister = value;
            }
        }

        public string SettingsName
        {
            get
            {
                return _settingsName;
            }
            set
            {
                _settingsName = value;
            }
        }

        /// <summary>
        /// The volume thresholds are floored at zero. Negative input becomes 0, and there is no
        /// upper bound.
        /// </summary>
        public long MaxVol
        {
            get
            {
                return _maxVol;
            }
            set
            {
                _maxVol = Math.Max(0, value);
            }
        }

        public long MidVol
        {
            get
            {
                return _midVol;
            }
            set
            {
                _midVol = Math.Max(0, value);
            }
        }

        public long MinVol
        {
            get
            {
                return _minVol;
            }
            set
            {
                _minVol = Math.Max(0, value);
            }
        }

        public string SoundInterval
        {
            get
            {
                return _soundInterval;
            }
            set
            {
                _soundInterval = value;
            }
        }

        /// <summary>
        /// Any "**" marker is removed on read, so the plain sound name is returned. Note that
        /// Replace removes every occurrence, not just the leading one. For example, "**Bell" reads
        /// as "Bell", while the field keeps "**Bell".
        /// </summary>
        public string AlertSound
        {
            get
            {
                if (_alertSound.StartsWith("**"))
                {
                    return _alertSound.Replace("**", string.Empty);
                }
                return _alertSound;
            }
            set
            {
                _alertSound = value;
            }
        }

        public string TradeBidSound
        {
            get
            {
                if (_tradeBidSound.StartsWith("**"))
                {
                    return _tradeBidSound.Replace("**", string.Empty);
                }
                return _tradeBidSound;
            }
            set
            {
                _tradeBidSound = value;
            }
        }

        public string TradeAskSound
        {
            get
            {
                if (_tradeAskSound.StartsWith("**"))
                {
                    return _tradeAskSound.Replace("**", string.Empty);
                }
                return _tradeAskSound;
            }
            set
            {
                _tradeAskSound = value;
            }
        }

        /// <summary>
        /// Clamped to 0 through 127. For example, -5 becomes 0 and 200 becomes 127.
        /// </summary>
        public int MaxSoundVol
        {
            get
            {
                return _maxSoundVol;
            }
            set
            {
                _maxSoundVol = Math.Min(Math.Max(0, value), 127);
            }
        }

        public int MidSoundVol
        {
            get
            {
                return _midSoundVol;
            }
            set
            {
                _midSoundVol = Math.Min(Math.Max(0, value), 127);
            }
        }

        public int MinSoundVol
        {
            get
            {
                return _minSoundVol;
            }
            set
            {
                _minSoundVol = Math.Min(Math.Max(0, value), 127);
            }
        }

        /// <summary>
        /// Clamped to 1 through 1000. For example, 0 becomes 1 and 5000 becomes 1000.
        /// </summary>
        public int NoteDuration
        {
            get
            {
                return _noteDuration;
            }
            set
            {
                _noteDuration = Math.Min(Math.Max(1, value), 1000);
            }
        }

        public int AlertDuration
        {
            get
            {
                return _alertDuration;
            }
            set
            {
                _alertDuration = Math.Min(Math.Max(1, value), 1000);
            }
        }

        /// <summary>
        /// Unlike the other durations, this value is stored unclamped.
        /// </summary>
        public int AcknowledgeDuration
        {
            get
            {
                return _acknowledgeDuration;
            }
            set
            {
                _acknowledgeDuration = value;
            }
        }

        /// <summary>
        /// Clamped to 1 through 63.
        /// </summary>
        public int AutoCenter
        {
            get
            {
                return _autoCenter;
            }
            set
            {
                _autoCenter = Math.Min(Math.Max(1, value), 63);
            }
        }

        /// <summary>
        /// Clamped to 1 through 300. For example, 0 becomes 1 and 600 becomes 300.
        /// </summary>
        public int TimeWindow
        {
            get
            {
                return _timeWindow;
            }
            set
            {
                _timeWindow = Math.Min(Math.Max(1, value), 300);
            }
        }

        public bool IsInitialized { get; set; }

        /// <summary>
        /// Only the exact, case-sensitive values "Bid", "Ask" or "Mute" are kept. Anything else,
        /// including null or "bid", falls back to "Bid".
        /// </summary>
        public string LeftSpeaker
        {
            get
            {
                return _leftSpeaker;
            }
            set
            {
                if (string.Equals(value, "Bid") || string.Equals(value, "Ask") || string.Equals(value, "Mute"))
                {
                    _leftSpeaker = value;
                }
                else
                {
                    _leftSpeaker = "Bid";
                }
            }
        }

        /// <summary>
        /// Uses the same rule as LeftSpeaker, but an unknown value falls back to "Ask".
        /// </summary>
        public string RightSpeaker
        {
            get
            {
                return _rightSpeaker;
            }
            set
            {
                if (string.Equals(value, "Bid") || string.Equals(value, "Ask") || string.Equals(value, "Mute"))
                {
                    _rightSpeaker = value;
                }
                else
                {
                    _rightSpeaker = "Ask";
                }
            }
        }

        /// <summary>
        /// Clamped to 1 through 10,000,000.
        /// </summary>
        public int AggregateVolume
        {
            get
            {
                return _aggregateVolume;
            }
            set
            {
                _aggregateVolume = Math.Min(Math.Max(1, value), 10000000);
            }
        }

        public bool AggregateVolumeEnabled { get; set; }

        public bool BidAskPitchEnabled { get; set; }

        public bool TradeSoundsEnabled
        {
            get
            {
                return _tradeSoundsEnabled;
            }
            set
            {
                _tradeSoundsEnabled = value;
            }
        }

        public bool AlertSoundsEnabled
        {
            get
            {
                return _alertSoundsEnabled;
            }
            set
            {
                _alertSoundsEnabled = value;
            }
        }

        public bool VolumeControlEnabled
        {
            get
            {
                return _volumeControlEnabled;
            }
            set
            {
                _volumeControlEnabled = value;
            }
        }

        public bool NewBidAskEnabled { get; set; }

        public bool NewPriceOnlyEnabled { get; set; }

        public bool StereoSelected
        {
            get
            {
                return _stereoSelected;
            }
            set
            {
                _stereoSelected = value;
            }
        }

        public bool MonoSelected { get; set; }

        public bool LeftSpeakerSelected { get; set; }

        public bool VolumeAtPriceEnabled { get; set; }

        public bool VolumeInTimeEnabled { get; set; }

        public bool SmartVolumeEnabled { get; set; }

        public bool AutoCenterEnabled { get; set; }

        public bool AlwaysOnTop { get; set; }

        /// <summary>
        /// Null is ignored, so a collection lacking a symbol keeps the current one.
        /// </summary>
        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                if (value != null)
                {
                    _symbol = value;
                }
            }
        }

        /// <summary>
        /// As with Symbol, null leaves the existing value in place.
        /// </summary>
        public string ExpiryDate
        {
            get
            {
                return _expiryDate;
            }
            set
            {
                if (value != null)
                {
                    _expiryDate = value;
                }
            }
        }

        /// <summary>
        /// Static, so the value is shared by every MainForm instance.
        /// </summary>
        public static string PsVersion
        {
            get
            {
                return _psVersion;
            }
            set
            {
                _psVersion = value;
            }
        }

        /// <summary>
        /// Turns on double buffering for the grid to reduce flicker during redraws.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (dataGridView1 != null)
                    {
                        // DoubleBuffered is protected on Control, so it can only be set from
                        // outside through reflection with NonPublic binding.
                        typeof (DataGridView).InvokeMember(
                            "DoubleBuffered",
                            BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, dataGridView1,
                            new object[] {true});
                    }
                }
                catch (Exception ex)
                {
                    // A reflection failure is logged at Debug level and the form keeps loading.
                    // The outer catch never sees it.
                    Logger.AddLog(LogEntryType.Debug, MethodBase.GetCurrentMethod(), ex);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Opens the wizard beside the main window. It goes to the right edge if it fits on the
        /// current screen, otherwise to the left. For example, a screen right edge of 1920, a main
        /// window at X 1500 that is 400 wide and a wizard 300 wide give 1900 + 300 &gt; 1920, so
        /// the wizard goes to 1500 - 300 = 1200.
        /// </summary>
        private void wizardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var desktop = Screen.FromControl(this).Bounds;
                var width = desktop.Right;
                var loc = Location;
                var mainPlusWidth = loc.X + Size.Width;
                // A splash is shown only the first time the wizard opens. Later opens build a new
                // Wizard without a splash.
                if (_wizard == null)
                {
                    _wizard = new Wizard(this);
                    if (mainPlusWidth + _wizard.Width > width)
                    {
                        loc = Location;
                        mainPlusWidth = loc.X - _wizard.Width;
                    }
                    // The splash is offset 5 pixels left of the wizard position and matches the
                    // wizard's size, so it covers the wizard's area while the wizard initializes.
                    var splashX = mainPlusWidth - 5;
                    loc = Location;
                    ShowSplash(splashX, loc.Y, _wizard.Size, "DorvoLor Wizard", "Loading wizard..");
                }
                else
                {
                    _wizard = new Wizard(this);
                    if (mainPlusWidth + _wizard.Width > width)
                    {
                        loc = Location;
                        mainPlusWidth = loc.X - _wizard.Width;
                    }
                }
                _wizard.Initialize();
                _wizard.StartPosition = FormStartPosition.Manual;
                _wizard.Location = new Point(mainPlusWidth, Location.Y);
                // Closing the wizard is observed here so the main form can refresh its controls
                // and licensing from whatever the wizard changed.
                _wizard.Closed += wizard_Closed;
                _wizard.Show(this);
                // The splash is closed only after the wizard is shown, so the splash stays up
                // during Initialize.
                _splash.CloseForm();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Reapplies control state and license features after the wizard closes and resets the
        /// volume group's colors. It then raises SettingsChanged with "Options" so listeners see
        /// the new options.
        /// </summary>
        private void wizard_Closed(object sender, EventArgs e)
        {
            try
            {
                InitializeControlsState();
                SetLicenseFeatures();
                groupBoxVolumeControl.BackColor = Color.WhiteSmoke;
                groupBoxVolumeControl.ForeColor = SystemColors.ControlText;
                OnSettingsChanged(new SettingsChangedEventArgs("Options"));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Creates the splash form lazily the first time it is needed and reuses it after that.
        /// </summary>
        private void ShowSplash(int x, int y, Size size, string text, string msg)
        {
            try
            {
                if (_splash == null)
                {
                    _splash = new Splash();
                }
                _splash.ShowSplashScreen(x, y, size, text, msg);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        // The balloon shown last, released when the next one is made.
        private ToolTip _lastTooltip;

        /// <summary>
        /// Shows a balloon tip at a point relative to this form, replacing any previous balloon.
        /// The previous ToolTip is disposed so only one stays alive.
        /// </summary>
        public void ShowTooltip(string tip, Point location)
        {
            try
            {
                if (_lastTooltip != null) _lastTooltip.Dispose();
                var tt = _lastTooltip = new ToolTip
                {
                    IsBalloon = true,
                    ToolTipIcon = ToolTipIcon.None,
                    ForeColor = Color.White,
                    BackColor = Color.Blue,
                    AutomaticDelay = 1000,
                    ShowAlways = true
                };
                // required, to get the first ToolTip reliably shown
                Focus();
                // A zero-duration empty show comes before the real text, as the comment above
                // explains.
                tt.Show(string.Empty, this, 0);
                tt.Show(tip, this,location);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Same as the point overload, except the balloon is anchored to the given control at its
        /// default position.
        /// </summary>
        public void ShowTooltip(string tip, Control control)
        {
            try
            {
                if (_lastTooltip != null) _lastTooltip.Dispose();
                var tt = _lastTooltip = new ToolTip
                {
                    IsBalloon = true,
                    ToolTipIcon = ToolTipIcon.None,
                    ForeColor = Color.White,
                    BackColor = Color.Blue,
                    AutomaticDelay = 1000,
                    ShowAlways = true
                };
                // required, to get the first ToolTip reliably shown
                Focus();
                tt.Show(string.Empty, control, 0);
                tt.Show(tip, control);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Shows a splash the first time the config tab is being selected. The splash stays up
        /// until buttonMute's visibility changes, which signals that the tab's contents have
        /// appeared.
        /// </summary>
        private void tabControlMain_Selecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                if (e.TabPage == tabPageConfig && !_configLoaded)
                {
                    // The handler is attached here and removes itself after its first run.
                    buttonMute.VisibleChanged += buttonMute_VisibleChanged;
                    ShowSplash(Location.X, Location.Y, Size, Text, "Loading config..");
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Marks the config tab as loaded, closes the splash and detaches itself. This way only the
        /// first visibility change ends the loading wait.
        /// </summary>
        private void buttonMute_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _configLoaded = true;
                if (_splash != null)
                {
                    _splash.CloseForm();
                }
                buttonMute.VisibleChanged -= buttonMute_VisibleChanged;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not when called from a
            // finalizer. The base class then releases the window itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
