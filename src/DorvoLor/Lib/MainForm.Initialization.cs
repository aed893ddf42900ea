/*
 * Sets up the main form for one instrument: it clears old prices, creates two MIDI clocks, works
 * out the tick size and display format, and then loads hotkeys, the price grid, options, control
 * states, status-strip indicators and audio in a fixed order. It also starts backgroundWorker1 and
 * a one-second timer, and runs a license check on its own background worker. The license result
 * comes back to the UI thread through SetInfo. SetInfo changes the title, starts or cancels
 * backgroundWorker1, and calls SetLicenseFeatures, which turns options and controls on or off by
 * license type. The remaining methods fill the settings combo box from the XML settings store,
 * re-register local hotkeys, play a start-up sequence on the second clock and reset both clocks.
 */
using Logging = DorvoLor.Logger.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using File = System.IO.File;
using Timer = System.Timers.Timer;

namespace DorvoLor.Lib
{
    public partial class MainForm
    {
        /// <summary>
        /// Runs the whole start-up chain inside one try block. If any step throws, the error is
        /// logged and the later steps are skipped, so IsInitialized and _enableSound are not set by
        /// this call. The method can run again for a new instrument: the clocks, timer and worker
        /// are reused or replaced, not duplicated.
        /// </summary>
        private void InitializeCommon(double tickSize, double initialPrice, string name, int platform)
        {
            try
            {
                // Empties the price list so a second initialization does not mix the previous
                // instrument's prices with the new ones.
                _priceList.Clear();

                // The lock makes sure each clock field is created only once, even if two threads
                // race here. On later calls the existing clocks are kept.
                lock (_clockLock)
                {
                    if (_clock == null) _clock = new Midi.Clock(6000);
                    if (_clock2 == null) _clock2 = new Midi.Clock(6000);
                }

                // The SoundDevice option doubles as a title prefix. For example, "stream1" with
                // name "ES" gives the title "stream1 ES". Any value that contains neither "stream"
                // nor "twitter" leaves the title as just the name.
                var streamToken = _options.SoundDevice;
                var streamName = "";
                if (streamToken.Contains("stream") || streamToken.Contains("twitter"))
                    streamName = streamToken;

                Text = string.IsNullOrEmpty(streamName) ? name : streamName + " " + name;

                _lastTickPrice = initialPrice;
                _tickSize = tickSize;
                // Example: a tickSize of 0.25 gives a multiplier of 4. A tickSize of zero gives
                // positive infinity rather than an exception, because this is double division.
                _tickMultiplier = 1.0 / _tickSize;

                // The format prints up to 20 decimals, drops trailing zeros and uses the current
                // culture's decimal separator. So 0.25 becomes "0.25" (_tickFormat 1, _tickLength
                // 2), and becomes "0,25" in a comma culture (_tickFormat 2). A whole tick such as
                // 1 prints "1" and leaves both fields at their earlier values.
                var stringSize = _tickSize.ToString("0.####################");
                if (stringSize.Contains('.'))
                {
                    _tickFormat = 1;
                    _tickLength = stringSize.Split('.')[1].Length;
                }
                else if (stringSize.Contains(','))
                {
                    _tickFormat = 2;
                    _tickLength = stringSize.Split(',')[1].Length;
                }

                // _splash is optional; when it is null, progress messages are simply not shown.
                if (_splash != null)
                    _splash.SetMsg("Loading hotkeys..");

                // Hotkeys are registered against the form's window Handle, so this step needs the
                // handle to exist or be creatable at this point.
                InitializeHotkeys();
                ValidateChildren();

                if (_splash != null)
                    _splash.SetMsg("Loading ladder..");

                // The grid is built from the initial price before options and control states are
                // applied, and before CenterPitchLadder runs further down.
                InitializeGrid(initialPrice, tickSize);

                if (_splash != null)
                    _splash.SetMsg("Configuring..");

                InitializeOptions();
                InitializeControlsState();
                InitializeToolStripIndicators();

                if (_splash != null)
                    _splash.SetMsg("Starting audio..");

                InitializeAudio();

                // RunWorkerAsync throws InvalidOperationException on a worker that is already
                // busy, so this guard lets re-initialization leave a running worker alone.
                if (!backgroundWorker1.IsBusy)
                    backgroundWorker1.RunWorkerAsync();

                CenterPitchLadder();

                // _aboutInfo is the dictionary that SetInfo and SetLicenseFeatures read later for
                // the "Type" and "IsRegistered" entries.
                _aboutInfo = GetLicenseInfo();

                BringToFront();

                // Disposes any earlier timer before creating a new one, so a repeat initialization
                // does not leave two timers firing. A System.Timers.Timer raises Elapsed on a
                // thread-pool thread every 1000 ms.
                if (_ackTimer != null) _ackTimer.Dispose();
                _ackTimer = new Timer(1000);
                _ackTimer.Elapsed += _ackTimer_Elapsed;
                _ackTimer.Enabled = true;

                // The license check starts only after the UI is built. Its completion handler
                // later changes the title and the enabled controls through SetInfo.
                StartLicenseHandler(platform);

                toolStripStatusLabel1.ForeColor = Color.DarkBlue;

                // Platform 12 counts as initialized whatever the prices are. Any other platform
                // needs both values above EPSILON; for example, an initialPrice of 0 leaves
                // IsInitialized unset.
                switch (platform)
                {
                    case 12:
                        IsInitialized = true;
                        break;
                    default:
                        if (initialPrice > EPSILON && tickSize > EPSILON)
                            IsInitialized = true;
                        break;
                }
                _enableSound = true;
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Rebuilds the bottom tool-strip panel with one indicator row for each volume source that
        /// has trade sounds on or an alert mode above Off. Rows follow a fixed order: Auto, Time
        /// and Sales, Smart, Volume In Time, Volume At Price, fixed profile, relative profile, then
        /// Bid/Offer. SuspendLayout and ResumeLayout(true) batch the layout work into one pass.
        /// </summary>
        private void InitializeToolStripIndicators()
        {
            ToolStripContainer tsc = toolStripContainer1;
            tsc.BottomToolStripPanel.SuspendLayout();
            // Clearing the panel also removes statusStrip1, which is why it is added back at the
            // end. Clearing _indicators keeps the list in step with the rows shown.
            tsc.BottomToolStripPanel.Controls.Clear();
            _indicators.Clear();

            int row = 0;

            if (_options.AutoVolumeSettings.EnableTradeSounds || _options.AutoVolumeSettings.VolumeAlertMode >
                VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.Auto);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.TimeSalesVolumeSettings.EnableTradeSounds ||
                _options.TimeSalesVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.TimeAndSales);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.SmartVolumeSettings.EnableTradeSounds ||
                _options.SmartVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.SmartVolume);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.VolInTimeVolumeSettings.EnableTradeSounds ||
                _options.VolInTimeVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.VolumeInTime);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.VolAtPriceVolumeSettings.EnableTradeSounds ||
                _options.VolAtPriceVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.VolumeAtPrice);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.VpVolumeSettings.EnableTradeSounds ||
                _options.VpVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.VolumeProfileFixed);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.RelativeVpVolumeSettings.EnableTradeSounds ||
                _options.RelativeVpVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.VolumeProfileRelative);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            if (_options.BidOfferAlertSettings.EnableTradeSounds ||
                _options.BidOfferAlertSettings.VolumeAlertMode > VolumeAlertMode.Off)
            {
                var ptsi = new ToolStripIndicator(VolumeControlMode.BidOfferVolume);
                tsc.BottomToolStripPanel.Controls.Add(ptsi.GetToolStripIndicator(row++));
                _indicators.Add(ptsi);
            }

            // Runs once every indicator has been added, so the sizing sees the final set.
            ResizeIndicators();

            // Puts the status strip below the indicator rows at 25 pixels per row. With three
            // indicators, row ends at 3 and the strip sits at y = 75; with none, it sits at y = 0.
            statusStrip1.Location = new Point(0, row*25);
            tsc.BottomToolStripPanel.Controls.Add(statusStrip1);
            tsc.BottomToolStripPanel.ResumeLayout(true);
        }

        #region License Handling

        /// <summary>
        /// Creates a new cancellable worker on each call and passes the platform as the DoWork
        /// argument. Any failure while starting it is logged, not thrown.
        /// </summary>
        private void StartLicenseHandler(int platform)
        {
            try
            {
                _backgroundWorkerLicensing = new AbortableBackgroundWorker {WorkerSupportsCancellation = true};
                _backgroundWorkerLicensing.DoWork += BackgroundWorkerLicensingDoWork;
                _backgroundWorkerLicensing.RunWorkerCompleted += BackgroundWorkerLicensingCompleted;
                _backgroundWorkerLicensing.RunWorkerAsync(platform);
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Runs on a worker thread. The lock allows only one license check at a time. A fresh check
        /// runs when the last one is more than 24 hours old or the cached status is -1. For
        /// example, a check 30 hours ago triggers a new one, while a check 2 hours ago with status
        /// 1 just returns 1 as the result.
        /// </summary>
        private void BackgroundWorkerLicensingDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                lock (LicenseCheckLock)
                {
                    if (DateTime.UtcNow.Subtract(PsLicense.LastChecked) > TimeSpan.FromHours(24) || PsLicense.Status == -1)
                    {
                        var license = new PsLicense();
                        // The argument is the platform boxed by StartLicenseHandler; the unboxing
                        // cast expects an int.
                        var platform = (int) e.Argument;
                        e.Result = license.Check(this, platform, PsVersion);

                        if (PsLicense.IsFirstTime)
                        {
                            // The tooltip is built on the UI thread through BeginInvoke, because
                            // this code runs on the worker thread and controls must only be
                            // touched from the thread that owns them.
                            BeginInvoke((MethodInvoker) delegate
                                {
                                    var tool = new ToolTip
                                        {
                                            IsBalloon = true,
                                            ToolTipIcon = ToolTipIcon.None,
                                            ShowAlways = true
                                        };

                                    Focus();
                                    var p = new Point(125, 65);
                                    tool.Show(string.Empty, this, p);
                                    tool.Show("Run the DorvoLor Wizard here.\r\n\r\nConfigure your squawk, trade sounds, alerts\r\nand more by running the wizard\r\nfrom the Misc menu.",
                                              this, p);
                                });
                        }
                    }
                    else
                    {
                        e.Result = PsLicense.Status;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                Logger.AddLog(Logging.LogEntryType.Debug, "License check aborted");
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Handles the license result. It returns early when the form has no window handle, because
        /// BeginInvoke and the UI updates in SetInfo need one. SetInfo is marshalled to the UI
        /// thread only when needed. A result of 15 also shows an error message box.
        /// </summary>
        private void BackgroundWorkerLicensingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (!IsHandleCreated) return;

                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker) (() => SetInfo((int) e.Result)));
                }
                else
                {
                    SetInfo((int) e.Result);
                }

                if ((int) e.Result == 15)
                {
                    MessageBox.Show("Thank you for trying DorvoLor Desktop. Your license is activated for " +
                                    "the Add-on version of DorvoLor only. " +
                                    "Please contact support@vendor.example for upgrade options.",
                        "DorvoLor License Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                backgroundWorker1.CancelAsync();
                throw;
            }
        }

        /// <summary>
        /// Public handler for the license form closing. It passes the form's status to SetInfo on
        /// the UI thread, the same way the worker's completion handler does.
        /// </summary>
        public void LicenseFormClosed(object sender, LicenseForm.LicenseFormClosedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker) (() => SetInfo(e.LicenseStatus)));
                }
                else
                {
                    SetInfo(e.LicenseStatus);
                }
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Applies a license status to the UI. Status 1 removes the title suffixes and starts
        /// backgroundWorker1. Status 12 adds " (Free version)" only while the worker is running,
        /// not cancelling, and the suffix is absent. Any other value adds " (License Invalid)",
        /// cancels the worker and turns off squawk and both timers. Example: with status 1, the
        /// title "ES (License Invalid)" becomes "ES". Registration UI and license features are then
        /// updated for every status.
        /// </summary>
        private void SetInfo(int licensed)
        {
            try
            {
                // Marks licensing as complete whatever the status, so this is set even for invalid
                // results.
                _licensingComplete = true;
                // Refreshes the license data on a new PsLicense before _aboutInfo is read again
                // further down.
                var lic = new PsLicense();
                lic.UpdateLicenseInfo();

                var txt = Text;

                if (licensed == 1)
                {
                    // Both suffix checks test the original title in txt, so each one can only
                    // remove a suffix that ends that title.
                    if (txt.EndsWith(" (License Invalid)"))
                    {
                        Text = txt.Substring(0, txt.Length - " (License Invalid)".Length);
                    }
                    if (txt.EndsWith(" (Free version)"))
                        Text = txt.Substring(0, txt.Length - " (Free version)".Length);
                    if (!backgroundWorker1.IsBusy)
                        backgroundWorker1.RunWorkerAsync();
                }
                else if (licensed == 12)
                {
                    if (backgroundWorker1.IsBusy && !backgroundWorker1.CancellationPending && !txt.Contains("Free version"))
                        Text = txt + " (Free version)";
                }
                else
                {
                    Text = txt + " (License Invalid)";
                    if (backgroundWorker1.IsBusy)
                        backgroundWorker1.CancelAsync();
                    _options.Squawk = SquawkMode.Off;
                    SquawkModeToolStripMenuItem.Checked = false;
                    SquawkModeToolStripMenuItem.Enabled = false;
                    timerSquawk.Enabled = false;
                    timerUpdateView.Enabled = false;
                }

                // _aboutInfo must be refreshed before SetLicenseFeatures, which reads its "Type"
                // entry.
                _aboutInfo = GetLicenseInfo();
                SetLicenseFeatures();

                // The "IsRegistered" value is read with Convert.ToBoolean. True hides the register
                // button and disables its menu item; false shows both and nudges the user.
                if (Convert.ToBoolean(_aboutInfo["IsRegistered"]))
                {
                    toolStripButtonRegister.Visible = false;
                    registerDorvoLorToolStripMenuItem.Text = "Registered";
                    registerDorvoLorToolStripMenuItem.Enabled = false;
                }
                else
                {
                    toolStripButtonRegister.Visible = true;
                    registerDorvoLorToolStripMenuItem.Enabled = true;
                    registerDorvoLorToolStripMenuItem.Text = "Register DorvoLor";

                    // On a first run the license worker already shows the wizard balloon, so the
                    // register tooltip is skipped then.
                    if (!PsLicense.IsFirstTime)
                        ShowTooltip("Please register your DorvoLor software " +
                                "\r\nto receive the latest updates, trading tips and your " +
                                "\r\nintroductory offer.", new Point(280, 65));

                    // Plays the "Register" alert on _clock2 only if AlertLookups has that key: a
                    // program change first, then a note-on using that entry's program and note.
                    if (AlertLookups.ContainsKey("Register"))
                    {
                        _clock2.Schedule(new Midi.ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts,
                            (Midi.Instrument) AlertLookups["Register"].Program, 0));
                        _clock2.Schedule(new Midi.NoteOnMessage(_soundOutputDevice, _noteChanAlerts,
                            (Midi.Pitch) AlertLookups["Register"].Note, 127, 80));
                    }
                }

                // Status -1 first goes through the invalid branch above, so the title is marked
                // and features are disabled. Only after that does this connection-error box
                // appear.
                if (licensed == -1)
                {
                    MessageBox.Show("Cannot connect to server to validate your DorvoLor license. " +
                                    "Please check your internet connection and try again. Contact support if you continue to get this error.",
                                    "Server Connection Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            } 
            catch (Exception)
            {
                backgroundWorker1.CancelAsync();
                throw;
            }
        }

        #endregion

        #region Settings XML Manager

        /// <summary>
        /// Loads the XML settings and makes sure an entry named "Workspace" exists. If none does,
        /// one is built from the current form state and saved. All names then go into the combo
        /// box, Workspace is selected, and Save and Delete are disabled for it. The selection
        /// handler is attached in finally, after SelectedIndex is set, so the initial selection
        /// does not fire it. Each call adds one more subscription.
        /// </summary>
        private void InitializeSettings()
        {
            try
            {
                var pss = SettingsHandler.InitializeSettingsXml();

                int i = pss.SettingsList.FindIndex(x => x.SettingsName == "Workspace");

                if (i == -1)
                {
                    var newSettings = SettingsHandler.GetSettingsCollection(this);

                    newSettings.SettingsName = "Workspace";

                    pss.SettingsList.Add(newSettings);
                    SettingsHandler.SaveSettingsToXml(pss);
                }

                foreach (var setting in pss.SettingsList)
                {
                    comboBoxSettings.Items.Add(setting.SettingsName);
                }

                // The lookup runs again because the entry may have just been added. Combo items
                // are added in list order, so this list index is also the combo index.
                i = pss.SettingsList.FindIndex(x => x.SettingsName == "Workspace");

                comboBoxSettings.SelectedIndex = i;
                buttonSave.Enabled = !comboBoxSettings.SelectedItem.ToString().Equals("Workspace");
                buttonDelete.Enabled = !comboBoxSettings.SelectedItem.ToString().Equals("Workspace");

            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
            finally
            {
                // Runs even when loading fails, so the combo box still reacts to later user
                // selections.
                comboBoxSettings.SelectedIndexChanged += ComboBoxSettingsSelectedIndexChanged;
            }
        }

        /// <summary>
        /// Local hotkeys are rebuilt first, and then the form's handle is registered with the
        /// shared global register.
        /// </summary>
        private void InitializeHotkeys()
        {
            try
            {
                InitializeLocalHotkeys();
                GlobalHotkeyRegister.Instance.RegisterNewForm(Handle);
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Unregisters every hotkey tracked in _hkRegister, then registers one GlobalHotkey for
        /// each entry in _hotkeyRegister. The loop runs over a ToList copy, so removing keys does
        /// not break the enumeration. A hotkey whose Register call returns false is skipped without
        /// logging. A duplicate ID makes Add throw; that is logged and the loop goes on.
        /// </summary>
        private void InitializeLocalHotkeys()
        {
            try
            {
                // Clear old hotkey types from _hkRegister
                if (_hkRegister.Count > 0 && _hkRegister != null)
                {
                    foreach (var gh in _hkRegister.ToList())
                    {
                        gh.Value.Unregister();
                        _hkRegister.Remove(gh.Key);
                        Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Removed local hotkey: {0}", gh.Value.GetKeySequence()));
                    }

                }

                if (_hotkeyRegister != null && _hotkeyRegister.Count > 0)
                {
                    foreach (var sc in _hotkeyRegister)
                    {
                        var gh = new GlobalHotkey(sc.Sequence, Handle, sc.Name);
                        if (gh.Register())
                        {
                            Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Local Hotkey registered: {0}", sc.Sequence));
                            try
                            {
                                _hkRegister.Add(gh.ID, gh);
                            }
                            catch (Exception)
                            {
                                Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Failed adding hotkey: {0} {1}", sc.Sequence, sc.Name));
                            }
                        }
                    }    
                }
                
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }
    
        /// <summary>
        /// Same as the other overload, but it selects and applies the named settings collection
        /// instead of making sure Workspace exists. Items are added to the combo box without
        /// clearing it first. If the name is missing, the exception thrown here is caught right
        /// away and logged, so Save and Delete keep their earlier state. The handler is still
        /// attached in finally.
        /// </summary>
        private void InitializeSettings(string xmlSettingsName)
        {
            try
            {
                var pss = SettingsHandler.InitializeSettingsXml();

                foreach (var setting in pss.SettingsList)
                {
                    comboBoxSettings.Items.Add(setting.SettingsName);
                }

                var index = pss.SettingsList.FindIndex(x => x.SettingsName.Equals(xmlSettingsName));

                if (index >= 0)
                {
                    // The selection is set before the handler is attached in finally, so the
                    // settings are applied only once, through SetSettingsFromCollection.
                    comboBoxSettings.SelectedIndex = index;
                    SetSettingsFromCollection(pss.SettingsList[index]);
                }
                else
                {
                    throw new Exception("Cannot find settings name in xml file: " + xmlSettingsName);
                }

                buttonSave.Enabled = !comboBoxSettings.SelectedItem.ToString().Equals("Workspace");
                buttonDelete.Enabled = !comboBoxSettings.SelectedItem.ToString().Equals("Workspace");


            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
            finally
            {
                comboBoxSettings.SelectedIndexChanged += ComboBoxSettingsSelectedIndexChanged;
            }
        }

        /// <summary>
        /// Items.Clear inside the list rebuild drops the selection, so the index is set again
        /// afterwards. An index outside the new item range throws ArgumentOutOfRangeException,
        /// which is logged.
        /// </summary>
        private void UpdateSettingsComboBox(int index)
        {
            try
            {
                UpdateSettingsComboBoxList();
                comboBoxSettings.SelectedIndex = index;
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Reads SettingsHandler.XmlSettings rather than calling InitializeSettingsXml, so the list
        /// shows the settings held in memory, not a fresh load of the file.
        /// </summary>
        private void UpdateSettingsComboBoxList()
        {
            try
            {
                var pss = SettingsHandler.XmlSettings;
                comboBoxSettings.Items.Clear();

                foreach (var setting in pss.SettingsList)
                {
                    comboBoxSettings.Items.Add(setting.SettingsName);
                }
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        #endregion

        #region Toolstip Buttons and Menu Items

        /// <summary>
        /// Copies option values into the controls. A combo box with no items is filled through its
        /// initializer; one that already has items just gets the stored value selected. If any
        /// assignment throws, for example a NumericUpDown value outside its range, the error is
        /// logged and the rest, including SetVolumeSettings, is skipped.
        /// </summary>
        private void InitializeControlsState()
        {
            try
            {

                if (comboBoxNoteInterval.Items.Count == 0)
                {
                    ComboBoxIntervalInitialize(SoundInterval);
                }
                else
                {
                    comboBoxNoteInterval.SelectedItem = SoundInterval;
                }

                if (comboBoxLeftSpeaker.Items.Count == 0)
                {
                    ComboBoxLeftSpeakerInitialize(LeftSpeaker);
                }
                else
                {
                    comboBoxLeftSpeaker.SelectedItem = LeftSpeaker;
                }

                if (comboBoxRightSpeaker.Items.Count == 0)
                {
                    ComboBoxRightSpeakerInitialize(RightSpeaker);
                }
                else
                {
                    comboBoxRightSpeaker.SelectedItem = RightSpeaker;
                }

                // The combo index is the enum's integer value, so the item order must match the
                // order of the VolumeControlMode values.
                comboBoxVolumeMode.SelectedIndex = (int) _options.VolumeMode;

                TradeSoundsToolStripMenuItem.Checked = TradeSoundsEnabled;
                AlertsToolStripMenuItem.Checked = AlertSoundsEnabled;
                VolumeControlToolStripMenuItem.Checked = VolumeControlEnabled;
                VolumeAlertsToolStripMenuItem.Checked = _options.EnableVolumeAlerts;
                SquawkModeToolStripMenuItem.Checked = _options.Squawk != SquawkMode.Off;
                _lastSquawkMode = _options.Squawk;
                PriceEntryOnlyToolStripMenuItem.Checked = NewPriceOnlyEnabled;
                AlwaysOnTopToolStripMenuItem.Checked = AlwaysOnTop;
                checkBoxStereo.Checked = StereoSelected;
                checkBoxMono.Checked = MonoSelected;
                radioButtonLeft.Checked = LeftSpeakerSelected;
                radioButtonRight.Checked = !LeftSpeakerSelected;
                checkBoxAggregateVol.Checked = AggregateVolumeEnabled;
                checkBoxBidAskPitch.Checked = BidAskPitchEnabled;
                checkBoxAutoCenter.Checked = AutoCenterEnabled;
                checkBoxDeltaVol.Checked = _options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume;
                textBoxAggregateVol.Text = Convert.ToString(AggregateVolume);
                // A stored zero becomes the control's Minimum, because setting a NumericUpDown
                // below Minimum throws ArgumentOutOfRangeException.
                upDownDurationMain.Value = NoteDuration == 0 ? upDownDurationMain.Minimum : NoteDuration;
                upDownAutoCenterTicks.Value = AutoCenter == 0 ? upDownAutoCenterTicks.Minimum : AutoCenter;
                upDownTimeWindow.Value = TimeWindow == 0 ? upDownTimeWindow.Minimum : TimeWindow;
                upDownDurationAlert.Value = AlertDuration == 0 ? upDownDurationAlert.Minimum : AlertDuration;
                trackBarGlobalVol.Value = _options.GlobalVolume;

                SetVolumeSettings();

            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Turns features on or off from the license "Type". Any type other than "Professional"
        /// turns off trade sounds and alerts for six volume sources, forces the TimeAndSales volume
        /// mode, turns off squawk and profile display, and disables the matching controls. A "Free"
        /// type also disables volume control, volume alerts, session and scheduled alerts, and
        /// switches to the default soundfont. The two checks are independent, so a Free license
        /// goes through both restricting branches.
        /// </summary>
        private void SetLicenseFeatures()
        {
            try
            {
                var proLic = _aboutInfo["Type"] == "Professional";
                _options.IsPro = proLic;

                if (!proLic)
                {
                    _options.AutoVolumeSettings.EnableTradeSounds = false;
                    _options.VolAtPriceVolumeSettings.EnableTradeSounds = false;
                    _options.RelativeVpVolumeSettings.EnableTradeSounds = false;
                    _options.SmartVolumeSettings.EnableTradeSounds = false;
                    _options.VpVolumeSettings.EnableTradeSounds = false;
                    _options.VolInTimeVolumeSettings.EnableTradeSounds = false;

                    _options.AutoVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;
                    _options.VolAtPriceVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;
                    _options.RelativeVpVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;
                    _options.SmartVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;
                    _options.VpVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;
                    _options.VolInTimeVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;


                    SquawkModeToolStripMenuItem.Checked = false;
                    SquawkModeToolStripMenuItem.Enabled = false;
                    _options.Squawk = SquawkMode.Off;
                    PriceEntryOnlyToolStripMenuItem.Checked = false;
                    PriceEntryOnlyToolStripMenuItem.Enabled = false;
                    comboBoxVolumeMode.SelectedIndex = 0;
                    comboBoxVolumeMode.Enabled = false;
                    _options.VolumeMode = VolumeControlMode.TimeAndSales;
                    checkBoxAggregateVol.Checked = false;
                    checkBoxAggregateVol.Enabled = false;
                    checkBoxBidAskPitch.Checked = false;
                    checkBoxBidAskPitch.Enabled = false;
                    textBoxAggregateVol.Enabled = false;
                    upDownTimeWindow.Enabled = false;
                    _options.VolumeProfileEnabled = false;
                    _options.VolumeProfileTextEnabled = false;

                    // These clear only the VpBar and VpText flags and keep any other equalizer
                    // flags.
                    _equalizerMode &= ~EqualizerMode.VpBar;
                    _equalizerMode &= ~EqualizerMode.VpText;

                }
                else
                {
                    // The Professional branch re-enables controls but does not restore the option
                    // values that an earlier non-Professional pass switched off.
                    SquawkModeToolStripMenuItem.Enabled = true;
                    PriceEntryOnlyToolStripMenuItem.Enabled = true;
                    comboBoxVolumeMode.Enabled = true;
                    checkBoxAggregateVol.Enabled = true;
                    checkBoxBidAskPitch.Enabled = true;
                    textBoxAggregateVol.Enabled = true;
                    // The time window control is enabled only for the Auto and VolumeInTime modes.
                    upDownTimeWindow.Enabled = _options.VolumeMode == VolumeControlMode.Auto ||
                                               _options.VolumeMode == VolumeControlMode.VolumeInTime;
                }

                var freeLic = _aboutInfo["Type"] == "Free";

                if (freeLic)
                {
                    // Not licensed
                    VolumeControlToolStripMenuItem.Checked = false;
                    VolumeControlToolStripMenuItem.Enabled = false;
                    _options.EnableSessionAlerts = false;
                    _options.InsideMarketEnabled = false;
                    _enableScheduledAlerts = false;
                    textBoxVolumeMax.Enabled = false;
                    textBoxVolumeMin.Enabled = false;
                    textBoxVolumeMid.Enabled = false;

                    VolumeAlertsToolStripMenuItem.Enabled = false;
                    VolumeAlertsToolStripMenuItem.Checked = false;

                    // Changing the soundfont needs the audio set up again, so InitializeAudio runs
                    // here even though InitializeCommon has already run it once.
                    _options.SoundMode = Soundfont.Default;
                    InitializeAudio();
                }
                else
                {
                    VolumeControlToolStripMenuItem.Enabled = true;
                    VolumeAlertsToolStripMenuItem.Enabled = true;
                    textBoxVolumeMin.Enabled = true;
                    textBoxVolumeMid.Enabled = true;
                    textBoxVolumeMax.Enabled = true;

                    _enableScheduledAlerts = true;
                }


            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        #endregion

        #region Melody

        /// <summary>
        /// If the sequence has already played, it only re-enables sound and makes sure _clock2 is
        /// running. Otherwise it needs the MIDI output to be open. Platform 11 plays the
        /// "Connected" alert if one exists; otherwise the "Welcome" alert is used if one exists.
        /// Failing both, it plays a six-note phrase. _welcomeMsgPlayed is set only after
        /// scheduling, so a closed device means the attempt is made again on the next call.
        /// </summary>
        private void PlayWelcomeMelody()
        {
            try
            {
                if (_welcomeMsgPlayed)
                {
                    _enableSound = true;
                    if (!_clock2.IsRunning) 
                        _clock2.Start();

                    return;
                }

                if (SoundOutputDevice.Instance.MidiOutputDevice.IsOpen)
                {
                    // Each alert branch schedules a program change, then one note using that
                    // entry's program and note, then the callback 5 time units after the note's
                    // last argument (100 and 105, or 200 and 205).
                    if (_platform == 11 && AlertLookups.ContainsKey("Connected"))
                    {
                        _clock2.Schedule(new Midi.ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Midi.Instrument)AlertLookups["Connected"].Program, 0));
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, (Midi.Pitch)AlertLookups["Connected"].Note, _options.GlobalVolume, 5, _clock2, 100));
                        _clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClock1Start, 105));

                    }
                    else if (AlertLookups.ContainsKey("Welcome"))
                    {
                        _clock2.Schedule(new Midi.ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Midi.Instrument) AlertLookups["Welcome"].Program, 0));
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, (Midi.Pitch) AlertLookups["Welcome"].Note, _options.GlobalVolume, 5, _clock2, 200));
                        _clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClock1Start, 205));
                    }
                    else
                    {

                        // A zero pitch defaults to C4, so the phrase always has a root note.
                        if (_notePitch == 0)
                            _notePitch = Midi.Pitch.C4;

                        // Ask
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck((int)_notePitch), _options.GlobalVolume, 0, _clock2, (NoteDuration)));
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck((int)_notePitch + 7), _options.GlobalVolume, NoteDuration + 10, _clock2, (NoteDuration)));
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck((int)_notePitch + 7 + 7), _options.GlobalVolume, NoteDuration + NoteDuration + 10, _clock2, (NoteDuration)));

                        // Bid
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck((int)_notePitch + 7 + 7), _options.GlobalVolume, NoteDuration + NoteDuration + NoteDuration + 50, _clock2, (NoteDuration)));
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck((int)_notePitch + 7), _options.GlobalVolume, NoteDuration + NoteDuration + NoteDuration + NoteDuration + 60, _clock2, (NoteDuration)));
                        _clock2.Schedule(new Midi.NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck((int)_notePitch), _options.GlobalVolume, NoteDuration + NoteDuration + NoteDuration + NoteDuration + NoteDuration + 60, _clock2, (NoteDuration)));

                        _clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClock1Start, NoteDuration * 6 + 60));
                    }
                    // start second clock to schedule the melody
                    _clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClock1Start, 0));
                    if (!_clock2.IsRunning) 
                        _clock2.Start();

                    _welcomeMsgPlayed = true;
                }
                else
                {
                    Logger.AddLog(Logging.LogEntryType.Error, "Sound output device failed to open.");
                }
            }

            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Stops and resets only clocks that exist and are running, so it can be called before
        /// InitializeCommon has created them. A stopped clock is left as it is.
        /// </summary>
        private void ResetClocks()
        {
            try
            {
                if (_clock != null && _clock.IsRunning)
                {
                    Logger.AddLog(Logging.LogEntryType.Debug, "Reset midi clock 1.");
                    _clock.Stop();
                    _clock.Reset();
                }

                if (_clock2 != null && (_clock2.IsRunning ))
                {
                    Logger.AddLog(Logging.LogEntryType.Debug, "Reset midi clock 2.");
                    _clock2.Stop();
                    _clock2.Reset();
                }
            }
            catch (Exception exc)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), exc);
            }
        }

        #endregion
    }

}
