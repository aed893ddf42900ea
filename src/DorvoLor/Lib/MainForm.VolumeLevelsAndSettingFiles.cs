/*
 * Handles the main form's volume inputs, alert preview buttons, help dialog, shutdown and named
 * settings profiles. The maximum volume text box and the three level sliders write into the form's
 * volume properties, play a C4 preview note on the bid channel, then call UpdateVolumeSettings and
 * raise OnSettingsChanged. The global slider instead rescales every mode's stored sound level
 * adjustments by the ratio of new to old global volume. The save, save-as, delete and open
 * handlers work on two copies of the profile list: the one read from and written back to the XML
 * file, and SettingsHandler.XmlSettings in memory. After those handlers change the list, they
 * reselect an entry in the settings combo box. Cleanup detaches handlers, stops timers and
 * workers, and ends by closing the MIDI channels through CloseChannels.
 */
namespace DorvoLor.Lib
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Management;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Midi;
    using Properties;
    using DorvoLor.Logger.Logging;
    #endregion

    /// <summary>
    /// Main program.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Called when textBoxVolumeMax loses focus.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="e">Class EventArgs type, not used.</param>
        void TextBoxVolumeMaxValidated(object sender, EventArgs e)
        {
            // Like most methods here, the body sits in a try/catch that logs failures. A
            // non-numeric entry makes Convert.ToInt32 throw FormatException, so nothing after the
            // failing parse runs and no settings-changed event is raised.
            try
            {

                MaxVol = Convert.ToInt32(textBoxVolumeMax.Text);

                // Lowering the maximum pulls the middle and minimum down with it so neither
                // exceeds it; raising it leaves them alone. Example: max 20 with mid 80 and min 30
                // sets both mid and min to 20, while max 50 with the same values changes only mid,
                // to 50.
                if (Convert.ToInt32(textBoxVolumeMax.Text) < MidVol)
                {
                    textBoxVolumeMid.Text = Convert.ToString(MaxVol);
                    MidVol = MaxVol;
                }

                if (Convert.ToInt32(textBoxVolumeMax.Text) < MinVol)
                {
                    textBoxVolumeMin.Text = Convert.ToString(MaxVol);
                    MinVol = MaxVol;
                }

                // Plays a C4 preview on the bid channel at the maximum sound volume.
                SoundOutput(this._noteChanBid, Pitch.C4, this._maxSoundVol, false, 0);
                // Runs after the clamping above, so the pushed settings already hold the adjusted
                // middle and minimum values.
                UpdateVolumeSettings();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception error)
            {
                // MethodBase.GetCurrentMethod records which handler failed; the exception is
                // swallowed so the form keeps running.
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Bad text throws before the assignment, so AggregateVolume keeps its old value and no
        /// settings-changed event fires.
        /// </summary>
        void TextBoxAggregateVolValidated(object sender, EventArgs e)
        {
            try
            {
                AggregateVolume = Convert.ToInt32(textBoxAggregateVol.Text);     
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Each of the three slider handlers recomputes all three sound volumes, not just its own,
        /// so all three track the current GlobalVolume whichever slider moved.
        /// </summary>
        void TrackBarVolumeMaxValueChanged(object sender, MouseEventArgs e)
        {
            try
            {
                // Each slider value is scaled by GlobalVolume/127, multiplying first. Example:
                // slider 100 with GlobalVolume 127 gives 100, and with GlobalVolume 64 gives about
                // 50.
                this.MaxSoundVol = this.trackBarVolumeMax.Value * _options.GlobalVolume / 127;
                this.MidSoundVol = this.trackBarVolumeMid.Value * _options.GlobalVolume / 127;
                this.MinSoundVol = this.trackBarVolumeMin.Value * _options.GlobalVolume / 127;

                // Previews the level the moved slider now produces, here the maximum.
                SendNoteOnOff(this._noteChanBid, Pitch.C4, this.MaxSoundVol);

                UpdateVolumeSettings();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Same computation as the maximum handler; only the previewed level differs.
        /// </summary>
        void TrackBarVolumeMidValueChanged(object sender, MouseEventArgs e)
        {
            try
            {
                this.MaxSoundVol = this.trackBarVolumeMax.Value * _options.GlobalVolume / 127;
                this.MidSoundVol = this.trackBarVolumeMid.Value * _options.GlobalVolume / 127;
                this.MinSoundVol = this.trackBarVolumeMin.Value * _options.GlobalVolume / 127;

                // Previews the middle level just computed.
                SendNoteOnOff(this._noteChanBid, Pitch.C4, this.MidSoundVol);

                UpdateVolumeSettings();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Same computation as the other two slider handlers, previewing the minimum level.
        /// </summary>
        void TrackBarVolumeMinValueChanged(object sender, MouseEventArgs e)
        {
            try
            {
                this.MaxSoundVol = this.trackBarVolumeMax.Value * _options.GlobalVolume / 127;
                this.MidSoundVol = this.trackBarVolumeMid.Value * _options.GlobalVolume / 127;
                this.MinSoundVol = this.trackBarVolumeMin.Value * _options.GlobalVolume / 127;

                // Previews the minimum level just computed.
                SendNoteOnOff(this._noteChanBid, Pitch.C4, this.MinSoundVol);

                UpdateVolumeSettings();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        void TrackBarGlobalVolValueChanged(object sender, MouseEventArgs e)
        {
            try
            {
                // The old global value must be read before it is overwritten, because the rescale
                // below needs the ratio of new to old.
                double prevGlobalVol = _options.GlobalVolume;

                _options.GlobalVolume = trackBarGlobalVol.Value;

                // Previews C4 at the new global volume itself rather than at one of the per-level
                // volumes.
                SendNoteOnOff(this._noteChanBid, Pitch.C4, _options.GlobalVolume);
                // UpdateVolumeSettingsGlobalChanged runs here in place of UpdateVolumeSettings, so
                // the stored adjustments follow the global change.
                UpdateVolumeSettingsGlobalChanged(prevGlobalVol);
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        private void UpdateVolumeSettingsGlobalChanged(double prevValue)
        {
            try
            {
                // The factor is new/old global volume. Example: moving from 100 to 50 gives 0.5,
                // so a maximum adjustment of 80 becomes 40; moving back to 100 gives 2 and
                // restores 80. The previous value must be non-zero for the factor to be finite.
                // Eight settings groups are rescaled in turn, and each call catches its own
                // errors, so a failure on one group is logged while the rest are still rescaled.
                var volumeSettingsChange = _options.GlobalVolume / prevValue;
                
                // Update current volume settings.
                UpdateVolumeSettingsSoundLevel(_options.TimeSalesVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.VolAtPriceVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.SmartVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.VolInTimeVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.AutoVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.VpVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.RelativeVpVolumeSettings, volumeSettingsChange);
                UpdateVolumeSettingsSoundLevel(_options.BidOfferAlertSettings, volumeSettingsChange);
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Multiplies the minimum, middle and maximum adjustments of one group by the same factor,
        /// so their ratios to each other are kept.
        /// </summary>
        private void UpdateVolumeSettingsSoundLevel(UserOptions.VolumeSettings settings, double change)
        {
            try
            {
                settings.MinimumSoundLevelAdj = settings.MinimumSoundLevelAdj * change;
                settings.MiddleSoundLevelAdj = settings.MiddleSoundLevelAdj * change;
                settings.MaximumSoundLevelAdj = settings.MaximumSoundLevelAdj * change;
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        void ButtonMinPlayClick(object sender, EventArgs e)
        {
            try
            {
                // The alerts passed depend on the mode. Time-and-sales mode passes the minimum
                // size alerts at bid and at offer with None as the next alert. Bid/offer volume
                // mode passes the minimum volume alerts at bid and offer with MinimumIncreasing as
                // the next alert. Every other mode passes the minimum increasing and decreasing
                // alerts under the current mode.
                if (_options.VolumeMode == VolumeControlMode.TimeAndSales)
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MinimumSizeAtBid, VolumeControlMode.TimeAndSales,
                        VolumeAlert.None, 0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MinimumSizeAtOffer, VolumeControlMode.TimeAndSales,
                        VolumeAlert.None, 0, 0);
                }
                else if (_options.VolumeMode == VolumeControlMode.BidOfferVolume)
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MinimumVolAtBid, VolumeControlMode.BidOfferVolume,
                        VolumeAlert.MinimumIncreasing, 0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MinimumVolAtOffer, VolumeControlMode.BidOfferVolume,
                        VolumeAlert.MinimumIncreasing, 0, 0);
                }
                else
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MinimumIncreasing, _options.VolumeMode, VolumeAlert.None,
                        0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MinimumDecreasing, _options.VolumeMode, VolumeAlert.None,
                        0, 0);
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Same three-way choice as ButtonMinPlayClick, using the medium and middle level alerts.
        /// </summary>
        void ButtonMidPlayClick(object sender, EventArgs e)
        {
            try
            {
                if (_options.VolumeMode == VolumeControlMode.TimeAndSales)
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MediumSizeAtBid, VolumeControlMode.TimeAndSales,
                        VolumeAlert.None, 0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MediumSizeAtOffer, VolumeControlMode.TimeAndSales,
                        VolumeAlert.None, 0, 0);
                }
                else if (_options.VolumeMode == VolumeControlMode.BidOfferVolume)
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MediumVolAtBid, VolumeControlMode.BidOfferVolume,
                        VolumeAlert.MiddleIncreasing, 0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MediumVolAtOffer, VolumeControlMode.BidOfferVolume,
                        VolumeAlert.MiddleIncreasing, 0, 0);
                }
                else
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MiddleIncreasing, _options.VolumeMode, VolumeAlert.None, 0,
                        0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MiddleDecreasing, _options.VolumeMode, VolumeAlert.None, 0,
                        0);
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Same three-way choice as the other preview buttons, using the maximum level alerts.
        /// </summary>
        void ButtonMaxPlayClick(object sender, EventArgs e)
        {
            try
            {
                if (_options.VolumeMode == VolumeControlMode.TimeAndSales)
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MaximumSizeAtBid, VolumeControlMode.TimeAndSales,
                        VolumeAlert.None, 0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MaximumSizeAtOffer, VolumeControlMode.TimeAndSales,
                        VolumeAlert.None, 0, 0);
                }
                else if (_options.VolumeMode == VolumeControlMode.BidOfferVolume)
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MaximumVolAtBid, VolumeControlMode.BidOfferVolume,
                        VolumeAlert.MaximumIncreasing, 0, 0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MaximumVolAtOffer, VolumeControlMode.BidOfferVolume,
                        VolumeAlert.MaximumIncreasing, 0, 0);
                }
                else
                {
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MaximumIncreasing, _options.VolumeMode, VolumeAlert.None, 0,
                        0);
                    SetCurrentAndNextVolumeAlert(VolumeAlert.MaximumDecreasing, _options.VolumeMode, VolumeAlert.None, 0,
                        0);
                }

                // Only in auto mode, with a sound device whose name starts with "twitter", does
                // the maximum preview also raise an AutoVolumeMax market event. The doubled braces
                // escape string.Format, so the payload is a JSON-style object with price and size
                // filled from _lastTickPrice and _autoVolume. A null SoundDevice makes StartsWith
                // throw, which the catch logs.
                if (_options.SoundDevice.StartsWith("twitter") && _options.VolumeMode == VolumeControlMode.Auto)
                {
                    OnMarketEvent(new MarketEventArgs("AutoVolumeMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\"}}", _lastTickPrice, _autoVolume)));
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Called when the help button on the tool strip is clicked.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="e">Class EventArgs type, not used.</param>
        public void ToolStripButtonHelpClick(object sender, EventArgs e)
        {
            try
            {
                // Opens help at index 0 when tabPage3 is the selected tab, and at index 1 for any
                // other tab.
                DisplayHelpForm(this.tabControlMain.SelectedTab == this.tabPage3 ? 0 : 1);
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        private void DisplayHelpForm(int index)
        {
            try
            {
                // Shown modally with this form as owner; the using block disposes the window once
                // ShowDialog returns.
                using (HelpWindow helpWin = new HelpWindow(_aboutInfo, index))
                {
                    helpWin.ShowIcon = false;
                    helpWin.StartPosition = FormStartPosition.CenterScreen;
                    helpWin.FormBorderStyle = FormBorderStyle.FixedDialog;
                    helpWin.SizeGripStyle = SizeGripStyle.Hide;
                    helpWin.ShowDialog(this);
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }
        /// <summary>
        /// Close Midi Channels
        /// </summary>
        public void CloseChannels(string device)
        {
            try
            {
                // The three blocks repeat one pattern for the bid, ask and alert channels. A
                // channel is closed only if it was assigned (value 0 or above) and the output
                // device is open. AllNotesOff and AllControllersOff go out first so no note keeps
                // sounding. The channel value is passed plus one, so channel value 0 is closed as
                // 1.
                if (_noteChanBid >= 0 && this._soundOutputDevice.IsOpen)
                {
                    this._soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.AllNotesOff, 0);
                    this._soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.AllControllersOff, 0);
                    SoundOutputDevice.Instance.CloseDeviceChannel((int)this._noteChanBid + 1, device);
                    // In the format string, {1} takes the device name and {0} the channel.
                    Logger.AddLog(LogEntryType.Debug, string.Format("Closed {1} Bid Channel: {0}", this._noteChanBid, device));
                }

                if (_noteChanAsk >= 0 && this._soundOutputDevice.IsOpen)
                {
                    this._soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.AllNotesOff, 0);
                    this._soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.AllControllersOff, 0);
                    SoundOutputDevice.Instance.CloseDeviceChannel((int)this._noteChanAsk + 1, device);
                    Logger.AddLog(LogEntryType.Debug, string.Format("Closed {1} Ask Channel: {0}", this._noteChanAsk, device));
                }

                if (_noteChanAlerts >= 0 && this._soundOutputDevice.IsOpen)
                {
                    this._soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.AllNotesOff, 0);
                    this._soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.AllControllersOff, 0);
                    SoundOutputDevice.Instance.CloseDeviceChannel((int)this._noteChanAlerts + 1, device);
                    Logger.AddLog(LogEntryType.Debug, string.Format("Closed {1} Alert Channel: {0}", this._noteChanAlerts, device));
                }

                // Resetting to -1 marks every channel unassigned, so a second call skips all three
                // blocks. The reset happens whether or not the device was open.
                _noteChanBid = (Channel)(-1);
                _noteChanAsk = (Channel)(-1);
                _noteChanAlerts = (Channel)(-1);
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }
        /// <summary>
        /// Cleanup resources
        /// </summary>
        public void Cleanup()
        {
            // All teardown steps share one try block, so an exception in any step skips every step
            // after it, including the final channel close.
            try
            {
                if (this.comboBoxSettings != null)
                {
                    // Handlers are detached before the controls and timers are released, so no
                    // event reaches this form during teardown.
                    this.comboBoxSettings.SelectedIndexChanged -= ComboBoxSettingsSelectedIndexChanged;
                }

                if (this.dataGridView1 != null)
                {
                    dataGridView1.CellValueChanged -= DataGridView1CellValueChanged;
                    dataGridView1.CurrentCellDirtyStateChanged -= DataGridView1CurrentCellDirtyStateChanged;
                    dataGridView1.CellPainting -= DataGridView1CellPainting;

                    // Removes the scroll handler from each vertical scroll bar hosted in the
                    // grid's Controls collection; with none present, the loop does nothing.
                    foreach (var vScrollBar in dataGridView1.Controls.OfType<VScrollBar>())
                    {
                        vScrollBar.Scroll -= VScrollBarScroll;
                    }

                    // Clearing DataSource detaches the grid from its bound data.
                    this.dataGridView1.DataSource = null;
                }

                // header check box
                if (_headerCheckBox != null)
                {
                    _headerCheckBox.KeyUp -= HeaderCheckBoxKeyUp;
                    _headerCheckBox.MouseClick -= HeaderCheckBoxMouseClick;
                }
                
                if (backgroundWorker1 != null)
                {
                    // BackgroundWorker.CancelAsync throws InvalidOperationException unless
                    // WorkerSupportsCancellation is true, so the flag is set first. CancelAsync
                    // only sets CancellationPending; it does not stop work already running.
                    backgroundWorker1.WorkerSupportsCancellation = true;
                    backgroundWorker1.CancelAsync();
                    backgroundWorker1.Dispose();
                }

                if (_backgroundWorkerLicensing != null)
                {
                    // Here the licensing worker only has its DoWork and completion handlers
                    // detached.
                    this._backgroundWorkerLicensing.DoWork -= this.BackgroundWorkerLicensingDoWork;
                    this._backgroundWorkerLicensing.RunWorkerCompleted -= this.BackgroundWorkerLicensingCompleted;
                }

                if (this._clock != null)
                {
                    // A running clock is stopped, then reset and dropped. Nulling the field makes
                    // a repeated Cleanup skip this block, and the same applies to _clock2.
                    if (this._clock.IsRunning)
                    {
                        this._clock.Stop();
                    }

                    this._clock.Reset();
                    this._clock = null;
                }

                if (this._clock2 != null)
                {
                    if (this._clock2.IsRunning)
                    {
                        this._clock2.Stop();
                    }

                    this._clock2.Reset();
                    this._clock2 = null;
                }

                if (this.timerEqualizer != null)
                {
                    // Tick is detached before Stop and Dispose so no tick handler runs after the
                    // timer is released. The other timers below follow the same order and are
                    // nulled so a second call skips them.
                    this.timerEqualizer.Tick -= TimerEqualizerTick;
                    this.timerEqualizer.Stop();
                    this.timerEqualizer.Dispose();
                    this.timerEqualizer = null;
                }

                if (this._ackTimer != null)
                {
                    // _ackTimer raises Elapsed rather than Tick, so that is the event detached.
                    this._ackTimer.Elapsed -= _ackTimer_Elapsed;
                    this._ackTimer.Stop();
                    this._ackTimer.Dispose();
                    this._ackTimer = null;
                }

                if (this.timerUpdateView != null)
                {
                    timerUpdateView.Tick -= TimerUpdateViewTick;
                    timerUpdateView.Stop();
                    timerUpdateView.Dispose();
                    timerUpdateView = null;
                }

                if (this.timerUpdateProfile != null)
                {
                    timerUpdateProfile.Tick -= TimerUpdateVolumeProfile;
                    timerUpdateProfile.Stop();
                    timerUpdateProfile.Dispose();
                    timerUpdateProfile = null;
                }

                if (this.timerSquawk != null)
                {
                    timerSquawk.Tick -= TimerSquawkTickCallback;
                    timerSquawk.Stop();
                    timerSquawk.Dispose();
                    timerSquawk = null;
                }
                
                //Cleanup SplashForm
                if (this._splash != null)
                {
                    // Both the splash and the wizard fields are nulled after closing.
                    this._splash.CloseForm();
                    this._splash = null;
                }

                //Cleanup WizardForm
                if (this._wizard != null)
                {
                    // The wizard is closed only while it is visible, but the field is cleared in
                    // either case.
                    if (_wizard.Visible)
                    {
                        this._wizard.Close();
                    }
                    this._wizard = null;
                }

                if (buttonMute != null)
                {
                    // Removing a new EventHandler instance still detaches the original, because
                    // delegate equality compares target and method.
                    buttonMute.VisibleChanged -= new EventHandler(buttonMute_VisibleChanged);
                }

                // Channels are closed last, against the device name stored in _lastOutputDevice.
                CloseChannels(this._lastOutputDevice);
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        /// <summary>
        /// Check limits
        /// </summary>
        /// <param name="val">Value to check</param>
        /// <returns>Pitch</returns>
        private Pitch PitchCheck(int val)
        {
            try
            {
                // Clamps to the MIDI note range 0 to 127. Example: 130 gives G9, -5 gives CNeg1,
                // and 60 is cast straight to the Pitch with value 60.
                if (val > 127)
                {
                    return Pitch.G9;
                }

                if (val < 0)
                {
                    return Pitch.CNeg1;
                }

                return (Pitch)val;
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }

            return Pitch.CNeg1;
        }
        /// <summary>
        /// Set L/R Speaker Selection
        /// </summary>
        private void SpeakerSetup()
        {
            // The two combo selections are joined into one key; for example, "Bid" and "Ask" give
            // "BidAsk". A null selection adds nothing to the string, so the key then usually
            // matches no case below. This method has no try/catch, so a failed cast of a
            // non-string item reaches the caller.
            var speakerPair = (string)comboBoxLeftSpeaker.SelectedItem + (string)comboBoxRightSpeaker.SelectedItem;

            // With stereo off, the combos are ignored. Non-mono sets both sides to 3, and mono
            // sets both to 0 when the left speaker is selected or 127 otherwise.
            if (!checkBoxStereo.Checked)
            {
                if (!MonoSelected)
                {
                    this._bidSpeaker = 3;
                    this._askSpeaker = 3;
                    return;
                }

                var speaker = LeftSpeakerSelected ? 0 : 127;
                this._bidSpeaker = speaker;
                this._askSpeaker = speaker;
                return;
            }

            // Every case returns, so the assignments after the switch apply only to a pair not
            // listed. Those fallback values match "BidAsk".
            switch (speakerPair)
            {
                case "BidBid":
                    this._bidSpeaker = 3;
                    this._askSpeaker = 0;
                    return;
                case "BidAsk":
                    this._bidSpeaker = 1;
                    this._askSpeaker = 2;
                    return;
                case "BidMute":
                    this._bidSpeaker = 1;
                    this._askSpeaker = 0;
                    return;
                case "AskBid":
                    this._bidSpeaker = 2;
                    this._askSpeaker = 1;
                    return;
                case "AskAsk":
                    this._bidSpeaker = 0;
                    this._askSpeaker = 3;
                    return;
                case "AskMute":
                    this._bidSpeaker = 0;
                    this._askSpeaker = 1;
                    return;
                case "MuteBid":
                    this._bidSpeaker = 2;
                    this._askSpeaker = 0;
                    return;
                case "MuteAsk":
                    this._bidSpeaker = 0;
                    this._askSpeaker = 2;
                    return;
                case "MuteMute":
                    this._bidSpeaker = 0;
                    this._askSpeaker = 0;
                    return;
            }

            //default value
            this._bidSpeaker = 1;
            this._askSpeaker = 2;
        }

        /// <summary>
        /// Called when btnSave is clicked.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="e">Class EventArgs type, not used.</param>
        private void ButtonSaveClick(object sender, EventArgs e)
        {
            // Writes the form's current values over the saved profile of the same name, or adds
            // them as a new profile when none matches.
            try
            {
                var ps = SettingsHandler.GetDorvoLorSavedXmlSettings();
                var currentSettings = SettingsHandler.GetSettingsCollection(this);

                // On a match, the file is rewritten first and the same replacement is then applied
                // to SettingsHandler.XmlSettings, keeping the in-memory list in step with the
                // file. With no match, AddSetting appends a profile under the current name and
                // only the file is written.
                if (UpdateSetting(ref ps, currentSettings))
                {
                    // saved settings were update
                    SettingsHandler.SaveSettingsToXml(ps);

                    // update current settings
                    var settings = SettingsHandler.XmlSettings;

                    if (UpdateSetting(ref settings, currentSettings))
                    {
                        SettingsHandler.XmlSettings = settings;
                    }
                }
                else if (AddSetting(currentSettings.SettingsName, ref ps))
                {
                    // new setting was created
                    SettingsHandler.SaveSettingsToXml(ps);
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        private bool UpdateSetting(ref SettingsHandler.DorvoLorSettingsClass settings,
            SettingsHandler.SettingsCollection currentSettings)
        {
            try
            {
                // The name comparison uses string.Equals, so it is exact and case-sensitive: "Day"
                // and "day" are different profiles. Only the first match is replaced. A profile
                // with a null name makes the lookup throw, which the catch turns into false.
                var index =
                    settings.SettingsList.FindIndex(
                        delegate(SettingsHandler.SettingsCollection x)
                            {return x.SettingsName.Equals(currentSettings.SettingsName);});

                if (index != -1)
                {
                    settings.SettingsList[index] = currentSettings;
                    return true;
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }

            return false;
        }

        /// <summary>
        /// Called when btnSaveAs is clicked.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="e">Class EventArgs type, not used.</param>
        private void ButtonSaveAsClick(object sender, EventArgs e)
        {
            try
            {
                var ps = SettingsHandler.GetDorvoLorSavedXmlSettings();
                // A cancelled or empty prompt returns before anything is written.
                var name = Prompt.ShowDialog("Enter Name", "Save As", true);
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                // AddSetting stores the name trimmed, so the lookup below also trims to find the
                // new entry.
                if (AddSetting(name, ref ps))
                {
                    // save new setting
                    SettingsHandler.SaveSettingsToXml(ps);
                    // Unlike Save, this replaces the in-memory list with the whole list just
                    // written to the file, then points the combo box at the new entry.
                    SettingsHandler.XmlSettings = ps;
                    var i = SettingsHandler.XmlSettings.SettingsList.FindIndex(delegate(SettingsHandler.SettingsCollection x) { return x.SettingsName.Equals(name.Trim()); });
                    UpdateSettingsComboBox(i);
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }
        
        /// <summary>
        /// Takes a snapshot of the form's current values under the trimmed name and appends it
        /// unless a profile with exactly that trimmed name exists. Example: " Scalp " is stored as
        /// "Scalp". If "Scalp" already exists, the user sees an error and false is returned.
        /// "scalp" differs by case and is added.
        /// </summary>
        private bool AddSetting(string name, ref SettingsHandler.DorvoLorSettingsClass settings)
        {
            try
            {
                var currentSettings = SettingsHandler.GetSettingsCollection(this);
                currentSettings.SettingsName = name.Trim();
                if (settings.SettingsList.FindIndex(delegate(SettingsHandler.SettingsCollection x) { return x.SettingsName == name.Trim(); }) == -1)
                {
                    settings.SettingsList.Add(currentSettings);
                    return true;
                }

                MessageBox.Show("Name is already used. Please enter a different name.", "Save Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
            return false;
        }
        
        /// <summary>
        /// Called when btnDelete is clicked.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="e">Class EventArgs type, not used.</param>
        private void ButtonDeleteClick(object sender, EventArgs e)
        {
            try
            {
                var ps = SettingsHandler.GetDorvoLorSavedXmlSettings();
                // SelectedItem is passed as an object; it matches a profile only when
                // string.Equals(object) finds an equal string.
                var currentSettingsName = comboBoxSettings.SelectedItem;

                // The profile is removed from the file copy first. Only if that succeeds is the
                // file rewritten and the in-memory copy updated.
                if (RemoveSetting(ref ps, currentSettingsName))
                {
                    SettingsHandler.SaveSettingsToXml(ps);

                    var settings = SettingsHandler.XmlSettings;

                    if (RemoveSetting(ref settings, currentSettingsName))
                    {
                        SettingsHandler.XmlSettings = settings;
                    }

                    // After a deletion the combo box moves to the "Workspace" profile, or to index
                    // 0 if no profile has that name.
                    var index = settings.SettingsList.FindIndex(delegate(SettingsHandler.SettingsCollection x) { return x.SettingsName == "Workspace"; });
                    UpdateSettingsComboBox(index < 0 ? 0 : index);
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }

        private bool RemoveSetting(ref SettingsHandler.DorvoLorSettingsClass settings, object currentSettingsName)
        {
            try
            {
                // FindIndex confirms that a match exists, FirstOrDefault fetches it and
                // List.Remove deletes that entry. Only the first profile with the name is removed;
                // any later duplicates stay.
                if (settings.SettingsList.FindIndex(delegate(SettingsHandler.SettingsCollection x) { return x.SettingsName.Equals(currentSettingsName); }) >= 0)
                {
                    var setting = settings.SettingsList.FirstOrDefault(delegate(SettingsHandler.SettingsCollection x) { return x.SettingsName.Equals(currentSettingsName); });
                    if (settings.SettingsList.Remove(setting))
                    {
                        return true;
                    }

                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }

            return false;
        }

        /// <summary>
        /// Called when btnOpen is clicked.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="e">Class EventArgs type, not used.</param>
        private void ButtonOpenClick(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialogSettings.ShowDialog(this) == DialogResult.OK)
                {
                    if (SettingsHandler.OpenSettingsFromXml(openFileDialogSettings.FileName))
                    {
                        // After a file loads, the previous combo selection is looked up in the new
                        // list so it stays selected when present; otherwise the first profile is
                        // selected. A cancelled dialog or a false return from OpenSettingsFromXml
                        // leaves the combo box untouched here.
                        var index = SettingsHandler.XmlSettings.SettingsList.FindIndex(
                            delegate(SettingsHandler.SettingsCollection x)
                            {return x.SettingsName.Equals(comboBoxSettings.SelectedItem);});
                        UpdateSettingsComboBox(index >= 0 ? index : 0);
                    }
                }
            }
            catch (Exception error)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), error);
            }
        }
    }
}
