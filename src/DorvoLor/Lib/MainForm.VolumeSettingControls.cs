/*
 * Keeps the volume and speaker controls of the settings panel in step with the options object.
 * SetVolumeSettings picks one of eight per-mode VolumeSettings objects by _options.VolumeMode and
 * loads it into the threshold boxes, trackbars and checkboxes through
 * SetVolumeSettingControlValues. User edits flow back the other way: the validated and
 * check-changed handlers call UpdateVolumeSettings, which writes the controls into the settings
 * object of the current mode. Other handlers copy one value into a property, play a preview note
 * through SoundOutput, or set MIDI pan on the bid, ask and alert channels, and then raise
 * OnSettingsChanged. Every method except checkBoxDeltaVol_CheckedChanged wraps its body in a try
 * that logs any exception.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

using DorvoLor.Logger.Logging;
using Midi;

namespace DorvoLor.Lib
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Loads the controls from the settings object that belongs to the active volume mode. Each
        /// mode keeps its own thresholds and levels, so switching modes shows what was last stored
        /// for that mode instead of carrying the old values over. Every case repaints the three
        /// threshold boxes: LimeGreen for VolumeProfileRelative and Auto, and the system window
        /// colour for the others. The time window box is enabled only for VolumeInTime and Auto. A
        /// mode value outside these eight cases leaves the controls as they are.
        /// </summary>
        private void SetVolumeSettings()
        {
            try
            {
                switch (_options.VolumeMode)
                {
                    case VolumeControlMode.TimeAndSales:
                        upDownTimeWindow.Enabled = false;
                        textBoxVolumeMin.BackColor = SystemColors.Window;
                        textBoxVolumeMid.BackColor = SystemColors.Window;
                        textBoxVolumeMax.BackColor = SystemColors.Window;
                        upDownTimeWindow.Enabled = false;
                        SetVolumeSettingControlValues(_options.TimeSalesVolumeSettings);
                        break;
                    case VolumeControlMode.VolumeAtPrice:
                        textBoxVolumeMin.BackColor = SystemColors.Window;
                        textBoxVolumeMid.BackColor = SystemColors.Window;
                        textBoxVolumeMax.BackColor = SystemColors.Window;
                        upDownTimeWindow.Enabled = false;
                        SetVolumeSettingControlValues(_options.VolAtPriceVolumeSettings);
                        break;
                    case VolumeControlMode.VolumeInTime:
                        textBoxVolumeMin.BackColor = SystemColors.Window;
                        textBoxVolumeMid.BackColor = SystemColors.Window;
                        textBoxVolumeMax.BackColor = SystemColors.Window;
                        upDownTimeWindow.Enabled = true;
                        SetVolumeSettingControlValues(_options.VolInTimeVolumeSettings);
                        break;
                    case VolumeControlMode.SmartVolume:
                        textBoxVolumeMin.BackColor = SystemColors.Window;
                        textBoxVolumeMid.BackColor = SystemColors.Window;
                        textBoxVolumeMax.BackColor = SystemColors.Window;
                        upDownTimeWindow.Enabled = false;
                        SetVolumeSettingControlValues(_options.SmartVolumeSettings);
                        // Runs after the smart settings are loaded. It clears the accumulated
                        // smart-volume data only when both trade sounds and alerts are off in
                        // those settings.
                        ResetSmartVolume();
                        break;
                    case VolumeControlMode.VolumeProfileFixed:
                        upDownTimeWindow.Enabled = false;
                        textBoxVolumeMin.BackColor = SystemColors.Window;
                        textBoxVolumeMid.BackColor = SystemColors.Window;
                        textBoxVolumeMax.BackColor = SystemColors.Window;
                        SetVolumeSettingControlValues(_options.VpVolumeSettings);
                        break;
                    case VolumeControlMode.VolumeProfileRelative:
                        upDownTimeWindow.Enabled = false;
                        textBoxVolumeMin.BackColor = Color.LimeGreen;
                        textBoxVolumeMid.BackColor = Color.LimeGreen;
                        textBoxVolumeMax.BackColor = Color.LimeGreen;
                        SetVolumeSettingControlValues(_options.RelativeVpVolumeSettings);
                        break;
                    case VolumeControlMode.Auto:
                        upDownTimeWindow.Enabled = true;
                        textBoxVolumeMin.BackColor = Color.LimeGreen;
                        textBoxVolumeMid.BackColor = Color.LimeGreen;
                        textBoxVolumeMax.BackColor = Color.LimeGreen;
                        SetVolumeSettingControlValues(_options.AutoVolumeSettings);
                        break;
                    case VolumeControlMode.BidOfferVolume:
                        upDownTimeWindow.Enabled = false;
                        textBoxVolumeMin.BackColor = SystemColors.Window;
                        textBoxVolumeMid.BackColor = SystemColors.Window;
                        textBoxVolumeMax.BackColor = SystemColors.Window;
                        SetVolumeSettingControlValues(_options.BidOfferAlertSettings);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Copies one settings object into the threshold fields, the text boxes, the trackbars and
        /// the two checkboxes. The handlers are detached for the duration so that loading is not
        /// taken for user input and written back.
        /// </summary>
        private void SetVolumeSettingControlValues(UserOptions.VolumeSettings settings)
        {
            try
            {
                textBoxVolumeMin.Validated -= TextBoxVolumeMinValidated;
                textBoxVolumeMid.Validated -= TextBoxVolumeMidValidated;
                textBoxVolumeMax.Validated -= TextBoxVolumeMaxValidated;
                // Setting Checked below raises CheckStateChanged. With the trade-sounds handler
                // attached, UpdateVolumeSettings would save the half-loaded trackbar positions
                // into the current mode's settings. With the alerts handler attached, the stored
                // VolumeAlertMode would be replaced by Down, Both or Off.
                checkBoxTradeSounds.CheckStateChanged -= CheckBoxTradeSoundsCheckStateChanged;
                checkBoxVolumeAlerts.CheckStateChanged -= CheckBoxVolumeAlertsCheckStateChanged;

                // The fields come straight from the stored integers rather than from parsing the
                // text. MinVol, MidVol and MaxVol are what UpdateVolumeSettings later saves as
                // thresholds.
                MinVol = settings.MinimumThreshold;
                MidVol = settings.MiddleThreshold;
                MaxVol = settings.MaximumThreshold;
                textBoxVolumeMin.Text = settings.MinimumThreshold.ToString();
                textBoxVolumeMid.Text = settings.MiddleThreshold.ToString();
                textBoxVolumeMax.Text = settings.MaximumThreshold.ToString();
                // This is the inverse of the scaling in UpdateVolumeSettings, clamped to the
                // trackbar's range of 0 to 127, which a global volume of 0 would leave. With
                // GlobalVolume 100, a stored level of 50 gives 50 * 127 / 100 = 63.5, truncated to
                // 63. Saving 63 back gives 49.6, so a load followed by a save can lower the level
                // slightly.
                trackBarVolumeMin.Value = Math.Max(0, Math.Min(127, (int)((settings.MinimumSoundLevelAdj * 127.0) / _options.GlobalVolume)));
                trackBarVolumeMid.Value = Math.Max(0, Math.Min(127, (int)((settings.MiddleSoundLevelAdj * 127.0) / _options.GlobalVolume)));
                trackBarVolumeMax.Value = Math.Max(0, Math.Min(127, (int)((settings.MaximumSoundLevelAdj * 127.0) / _options.GlobalVolume)));
                checkBoxTradeSounds.Checked = settings.EnableTradeSounds;
                // The box shows as checked for every alert mode other than Off. Which non-Off mode
                // is stored is not visible in the UI.
                checkBoxVolumeAlerts.Checked = settings.VolumeAlertMode != VolumeAlertMode.Off;

                // The handlers are reattached only after every control holds the new values, so
                // later user edits are tracked again.
                textBoxVolumeMin.Validated += TextBoxVolumeMinValidated;
                textBoxVolumeMid.Validated += TextBoxVolumeMidValidated;
                textBoxVolumeMax.Validated += TextBoxVolumeMaxValidated;
                checkBoxTradeSounds.CheckStateChanged += CheckBoxTradeSoundsCheckStateChanged;
                checkBoxVolumeAlerts.CheckStateChanged += CheckBoxVolumeAlertsCheckStateChanged;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //When the trade duration changes, start a sound with the new seetings
        private void UpDownDurationMainValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The new duration is stored before SoundOutput runs, so the C4 preview plays with
                // it at the global volume. The fourth argument is false here and true in the
                // alert-duration handler; that is the only difference between the two previews.
                NoteDuration = (int)upDownDurationMain.Value;
                SoundOutput(_noteChanBid, Pitch.C4, _options.GlobalVolume, false, 0);
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //When the auto center tick-radius changes
        private void UpDownAutoCenterTicksValueChanged(object sender, EventArgs e)
        {
            try
            {
                // AutoCenter must be set before SetPitchBoundaries runs, because the boundaries
                // are recomputed from it. Tune 2 is then scheduled and settings listeners are
                // notified.
                AutoCenter = (int)upDownAutoCenterTicks.Value;
                SetPitchBoundaries();

                ScheduleEventTune(2);
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //When the timewindow changes
        private void UpDownTimeWindowValueChanged(object sender, EventArgs e)
        {
            try
            {
                // SetVolumeSettings enables this control only in the VolumeInTime and Auto modes,
                // so in other modes this handler is reached only through a programmatic change to
                // the value.
                TimeWindow = (int)upDownTimeWindow.Value;
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //When the Alerts duration changes, start a sound with the new seetings
        private void UpDownDurationAlertValueChanged(object sender, EventArgs e)
        {
            try
            {
                AlertDuration = (int)upDownDurationAlert.Value;
                SoundOutput(_noteChanBid, Pitch.C4, _options.GlobalVolume, true, 0);
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //Invoked by clicking the mute button, this toggles the boolean _silence
        private void ButtonMuteClick(object sender, EventArgs e)
        {
            try
            {
                // _silence flips on each click. The toolbar button and the mute button always get
                // the same image, so both show the new state.
                if (_silence)
                {
                    toolStripButton1.Image = Properties.Resources.SoundOn;
                    buttonMute.Image = Properties.Resources.SoundOn;
                    _silence = false;
                }
                else
                {
                    toolStripButton1.Image = Properties.Resources.SoundOff;
                    buttonMute.Image = Properties.Resources.SoundOff;
                    _silence = true;
                }

                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void CheckBoxTradeSoundsCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // UpdateVolumeSettings raises its own OnSettingsChanged with "Options", so one
                // click sends two notifications. If the form is not yet initialized,
                // UpdateVolumeSettings returns early, but the empty notification on the next line
                // is still raised.
                UpdateVolumeSettings();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void CheckBoxVolumeAlertsCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The checkbox can only switch a mode's alerts between Off and one fixed on-value:
                // Both for Auto and Down for every other mode. Unchecking and rechecking therefore
                // turns any other stored alert mode into that value. Only the settings of the
                // active mode are touched.
                switch (_options.VolumeMode)
                {
                    case VolumeControlMode.Auto:
                        _options.AutoVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Both : VolumeAlertMode.Off;
                        break;
                    case VolumeControlMode.SmartVolume:
                        _options.SmartVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        // If trade sounds are also off, turning alerts off here makes
                        // ResetSmartVolume flush the collected smart-volume data.
                        ResetSmartVolume();
                        break;
                    case VolumeControlMode.TimeAndSales:
                        _options.TimeSalesVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        break;
                    case VolumeControlMode.VolumeAtPrice:
                        _options.VolAtPriceVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        break;
                    case VolumeControlMode.VolumeInTime:
                        _options.VolInTimeVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        break;
                    case VolumeControlMode.VolumeProfileFixed:
                        _options.VpVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        break;
                    case VolumeControlMode.VolumeProfileRelative:
                        _options.RelativeVpVolumeSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        break;
                    case VolumeControlMode.BidOfferVolume:
                        _options.BidOfferAlertSettings.VolumeAlertMode = checkBoxVolumeAlerts.Checked ? VolumeAlertMode.Down : VolumeAlertMode.Off;
                        break;
                }

                // The tool strip indicators are rebuilt after the alert mode changes, before
                // listeners are notified.
                InitializeToolStripIndicators();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The stereo and mono boxes act as a pair where at most one can be checked. Checking
        /// stereo unchecks mono, which raises mono's own CheckStateChanged and clears its flag and
        /// radio buttons before this handler reaches InitializeSpeakerDirection. Unchecking stereo
        /// leaves both boxes off, and InitializeSpeakerDirection then centres every channel.
        /// </summary>
        private void CheckBoxStereoCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                //They chose stereo
                if (checkBoxStereo.Checked)
                {
                    StereoSelected = true;
                    // StereoSelected is already true when this line runs. Any speaker setup that
                    // runs from the mono side during this change therefore takes the stereo
                    // branch.
                    checkBoxMono.Checked = false;
                    comboBoxLeftSpeaker.Enabled = true;
                    comboBoxRightSpeaker.Enabled = true;
                }
                else
                {
                    StereoSelected = false;
                    comboBoxLeftSpeaker.Enabled = false;
                    comboBoxRightSpeaker.Enabled = false;
                }

                InitializeSpeakerDirection();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void CheckBoxMonoCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Checking mono selects the left speaker by default. Unchecking it clears and
                // disables both radio buttons, so neither side stays selected while mono is off.
                if (checkBoxMono.Checked)
                {
                    MonoSelected = true;
                    checkBoxStereo.Checked = false;
                    radioButtonLeft.Enabled = true;
                    radioButtonRight.Enabled = true;
                    radioButtonLeft.Checked = true;
                }
                else
                {
                    MonoSelected = false;
                    radioButtonLeft.Checked = false;
                    radioButtonLeft.Enabled = false;
                    radioButtonRight.Checked = false;
                    radioButtonRight.Enabled = false;
                }

                InitializeSpeakerDirection();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //Whether or not the controller re-centers after the user-defined number of trades
        private void CheckBoxAutoCenterCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                AutoCenterEnabled = checkBoxAutoCenter.Checked;
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //AskPitch (split between bid and ask)
        private void CheckBoxBidAskPitchCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The flag is set first because SetBidPitchMode and SetAskPitchMode choose between
                // the varied and fixed pitch modes based on it.
                BidAskPitchEnabled = checkBoxBidAskPitch.Checked;
                SetBidPitchMode();
                SetAskPitchMode();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //Turns notes pitch off/on if volume ladder is used.
        private void SetAskPitchMode()
        {
            try
            {
                if (comboBoxAskSound.SelectedItem == null) return;
                string item;
                if (CheckIfAlertSound(comboBoxAskSound.SelectedItem.ToString(), out item))
                {
                    _askPitchMode = PitchMode.AlertFixed;
                }
                else if (_tradeAskSound.ToLower().Contains("volume"))
                {
                    if (_tradeAskSound.ToLower().Contains("emini"))
                    {
                        _askPitchMode = BidAskPitchEnabled ? PitchMode.EminiPriceVaried : PitchMode.EminiPriceFixed;
                    }
                    CenterPitchLadder();
                }
                else
                {
                    _askPitchMode = BidAskPitchEnabled ? PitchMode.Default : PitchMode.BidAskFixed;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //Turns notes pitch off/on if volume ladder is used.
        private void SetBidPitchMode()
        {
            try
            {
                if (comboBoxBidSound.SelectedItem == null) return;

                string item;
                if (CheckIfAlertSound(comboBoxBidSound.SelectedItem.ToString(), out item))
                {
                    _bidPitchMode = PitchMode.AlertFixed;
                }
                else if (_tradeBidSound.ToLower().Contains("volume"))
                {
                    if (_tradeBidSound.ToLower().Contains("emini"))
                    {
                        _bidPitchMode = BidAskPitchEnabled ? PitchMode.EminiPriceVaried : PitchMode.EminiPriceFixed;
                    }
                    CenterPitchLadder();
                }
                else
                {
                    _bidPitchMode = BidAskPitchEnabled ? PitchMode.Default : PitchMode.BidAskFixed;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void CheckBoxAggregateVolCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The aggregate-volume text box is editable only while aggregation is on. Turning
                // aggregation off disables the box but leaves its text as it was.
                if (checkBoxAggregateVol.Checked)
                {
                    AggregateVolumeEnabled = true;
                    textBoxAggregateVol.Enabled = true;
                }
                else
                {
                    textBoxAggregateVol.Enabled = false;
                    AggregateVolumeEnabled = false;
                }

                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void checkBoxDeltaVol_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox maps directly onto the two accumulate modes: checked gives DeltaVolume
            // and unchecked gives TotalVolume.
            if (checkBoxDeltaVol.Checked)
            {
                _options.VolumeAccumulateMode = VolumeAccumulateMode.DeltaVolume;
            }
            else
            {
                _options.VolumeAccumulateMode = VolumeAccumulateMode.TotalVolume;
            }

            OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
        }

        private void RadioButtonLeftCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both radio handlers redo the whole speaker setup rather than acting on only the
                // changed side. InitializeSpeakerDirection itself reads radioButtonRight to decide
                // which side to use.
                InitializeSpeakerDirection();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void RadioButtonRightCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                InitializeSpeakerDirection();
                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Applies the stereo or mono choice to the open MIDI output. Nothing happens while the
        /// device is null or closed, so choices made before it opens take effect on a later call.
        /// Pan values follow the MIDI range: 0 is hard left, 127 is hard right and 63 is near the
        /// centre. Stereo calls SpeakerSetup and PanControl for both sides and centres the alert
        /// channel. Mono sends all three channels fully left or right. With neither selected, all
        /// three channels are centred.
        /// </summary>
        private void InitializeSpeakerDirection()
        {
            try
            {
                if (_soundOutputDevice == null) return;
                if (_soundOutputDevice.IsOpen == false) return;

                if (StereoSelected)
                {
                    SpeakerSetup();
                    PanControl(true);
                    PanControl(false);

                    //So the bell and controller sounds are sent to both speakers
                    if ((int)_noteChanAlerts > -1)
                    {
                        _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.Pan, 63);
                    }

                    //Provide a vocal indicator that both is selected
                    ScheduleEventTune(5);
                }
                else if (MonoSelected)
                {
                    StereoSelected = false;
                    // Right is used only when its radio button is checked. Any other state,
                    // including both buttons off, falls through to left.
                    if (radioButtonRight.Checked)
                    {
                        LeftSpeakerSelected = false;

                        if ((int)_noteChanBid > -1)
                        {
                            _soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.Pan, 127);
                        }
                        if ((int)_noteChanAsk > -1)
                        {
                            _soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.Pan, 127);
                        }
                        if ((int)_noteChanAlerts > -1)
                        {
                            _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.Pan, 127);
                        }

                        //Confirm to the user that right speaker has been selected
                        SoundOutput(_noteChanAsk, Pitch.C4, _options.GlobalVolume, false, 0);
                    }
                    else
                    {
                        LeftSpeakerSelected = true;

                        if ((int)_noteChanBid > -1)
                        {
                            _soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.Pan, 0);
                        }
                        if ((int)_noteChanAsk > -1)
                        {
                            _soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.Pan, 0);
                        }
                        if ((int)_noteChanAlerts > -1)
                        {
                            _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.Pan, 0);
                        }

                        //Confirm to the user that left speaker has been selected
                        SoundOutput(_noteChanBid, Pitch.C4, _options.GlobalVolume, false, 0);
                    }
                }
                else
                {
                    if ((int)_noteChanBid > -1)
                    {
                        _soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.Pan, 63);
                    }
                    if ((int)_noteChanAsk > -1)
                    {
                        _soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.Pan, 63);
                    }
                    if ((int)_noteChanAlerts > -1)
                    {
                        _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.Pan, 63);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //Check for only numbers in the text boxes.
        private void NumericTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Every key except backspace (8) is swallowed unless char.IsNumber accepts it.
                // Enter (13) is therefore blocked as a character too, and the block below then
                // asks the box's parent to take focus. If the sender is not a TextBox, only the
                // filtering applies.
                if (Convert.ToInt32(e.KeyChar) != 8)		//Allow backspace and only numbers
                    e.Handled = !char.IsNumber(e.KeyChar);

                //Make enter change focus
                if (Convert.ToInt32(e.KeyChar) == 13)
                {
                    var textBox = sender as TextBox;
                    if (textBox != null)
                    {
                        textBox.Parent.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Parses the minimum threshold and pushes the other thresholds up so that Min &lt;= Mid
        /// &lt;= Max still holds. For example, with Mid 300 and Max 400, entering 500 sets both Mid
        /// and Max to 500. Empty or non-numeric text, or a number too large for Convert.ToInt32,
        /// throws before MinVol changes; the catch logs it and nothing is saved.
        /// </summary>
        private void TextBoxVolumeMinValidated(object sender, EventArgs e)
        {
            try
            {
                MinVol = Convert.ToInt32(textBoxVolumeMin.Text);

                //Grow the window if I go past it's limits
                if (Convert.ToInt32(textBoxVolumeMin.Text) > MidVol)
                {
                    // Assigning Text from code does not raise Validated, so the Mid handler does
                    // not run again here.
                    textBoxVolumeMid.Text = Convert.ToString(MinVol);
                    MidVol = MinVol;
                }
                if (Convert.ToInt32(textBoxVolumeMin.Text) > MaxVol)
                {
                    textBoxVolumeMax.Text = Convert.ToString(MinVol);
                    MaxVol = MinVol;
                }

                // A C4 preview is played at MinSoundVol before the new values are saved.
                SoundOutput(_noteChanBid, Pitch.C4, MinSoundVol, false, 0);

                UpdateVolumeSettings();

                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Writes the panel into the settings object of the active mode only. The other modes'
        /// stored values stay untouched, and VolumeAlertMode is left to the alerts checkbox
        /// handler. Nothing is written until IsInitialized is true, so control events raised during
        /// startup do not overwrite loaded options. Thresholds come from the MinVol, MidVol and
        /// MaxVol fields, not from the text boxes. Sound levels are scaled as trackbar *
        /// GlobalVolume / 127: with GlobalVolume 80, a trackbar at 127 stores 80.0 and one at 64
        /// stores about 40.31.
        /// </summary>
        private void UpdateVolumeSettings()
        {
            try
            {
                if (!IsInitialized) return;

                switch (_options.VolumeMode)
                {
                    case VolumeControlMode.Auto:
                        _options.AutoVolumeSettings.MinimumThreshold = MinVol;
                        _options.AutoVolumeSettings.MiddleThreshold = MidVol;
                        _options.AutoVolumeSettings.MaximumThreshold = MaxVol;
                        _options.AutoVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.AutoVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.AutoVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.AutoVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                    case VolumeControlMode.SmartVolume:
                        _options.SmartVolumeSettings.MinimumThreshold = MinVol;
                        _options.SmartVolumeSettings.MiddleThreshold = MidVol;
                        _options.SmartVolumeSettings.MaximumThreshold = MaxVol;
                        _options.SmartVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.SmartVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.SmartVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.SmartVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        // Runs after EnableTradeSounds is saved, so unchecking trade sounds while
                        // smart alerts are off flushes the smart-volume data at once.
                        ResetSmartVolume();
                        break;
                    case VolumeControlMode.TimeAndSales:
                        _options.TimeSalesVolumeSettings.MinimumThreshold = MinVol;
                        _options.TimeSalesVolumeSettings.MiddleThreshold = MidVol;
                        _options.TimeSalesVolumeSettings.MaximumThreshold = MaxVol;
                        _options.TimeSalesVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.TimeSalesVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.TimeSalesVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.TimeSalesVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                    case VolumeControlMode.VolumeAtPrice:
                        _options.VolAtPriceVolumeSettings.MinimumThreshold = MinVol;
                        _options.VolAtPriceVolumeSettings.MiddleThreshold = MidVol;
                        _options.VolAtPriceVolumeSettings.MaximumThreshold = MaxVol;
                        _options.VolAtPriceVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.VolAtPriceVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.VolAtPriceVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.VolAtPriceVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                    case VolumeControlMode.VolumeInTime:
                        _options.VolInTimeVolumeSettings.MinimumThreshold = MinVol;
                        _options.VolInTimeVolumeSettings.MiddleThreshold = MidVol;
                        _options.VolInTimeVolumeSettings.MaximumThreshold = MaxVol;
                        _options.VolInTimeVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.VolInTimeVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.VolInTimeVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.VolInTimeVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                    case VolumeControlMode.VolumeProfileFixed:
                        _options.VpVolumeSettings.MinimumThreshold = MinVol;
                        _options.VpVolumeSettings.MiddleThreshold = MidVol;
                        _options.VpVolumeSettings.MaximumThreshold = MaxVol;
                        _options.VpVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.VpVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.VpVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.VpVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                    case VolumeControlMode.VolumeProfileRelative:
                        _options.RelativeVpVolumeSettings.MinimumThreshold = MinVol;
                        _options.RelativeVpVolumeSettings.MiddleThreshold = MidVol;
                        _options.RelativeVpVolumeSettings.MaximumThreshold = MaxVol;
                        _options.RelativeVpVolumeSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.RelativeVpVolumeSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.RelativeVpVolumeSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.RelativeVpVolumeSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                    case VolumeControlMode.BidOfferVolume:
                        _options.BidOfferAlertSettings.MinimumThreshold = MinVol;
                        _options.BidOfferAlertSettings.MiddleThreshold = MidVol;
                        _options.BidOfferAlertSettings.MaximumThreshold = MaxVol;
                        _options.BidOfferAlertSettings.MinimumSoundLevelAdj = (trackBarVolumeMin.Value * _options.GlobalVolume) / 127.0;
                        _options.BidOfferAlertSettings.MiddleSoundLevelAdj = (trackBarVolumeMid.Value * _options.GlobalVolume) / 127.0;
                        _options.BidOfferAlertSettings.MaximumSoundLevelAdj = (trackBarVolumeMax.Value * _options.GlobalVolume) / 127.0;
                        _options.BidOfferAlertSettings.EnableTradeSounds = checkBoxTradeSounds.Checked;
                        break;
                }

                InitializeToolStripIndicators();
                // Unlike the empty argument used by the other handlers, this notification carries
                // "Options".
                OnSettingsChanged(new SettingsChangedEventArgs("Options"));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Flushing happens only when all three conditions hold: smart trade sounds are off, smart
        /// alerts are off, and some profiles exist. While either feature is on, the data keeps
        /// accumulating. Re-enabling after a flush starts from an empty collection, index 0 and
        /// volume 0.0.
        /// </summary>
        private void ResetSmartVolume()
        {
            try
            {
                //If the smartVolume system is reset, flush the collections and start from zero to prevent false alerts
                if (!_options.SmartVolumeSettings.EnableTradeSounds && (_options.SmartVolumeSettings.VolumeAlertMode == VolumeAlertMode.Off) && _smartVolumeProfiles.Count > 0)
                {
                    _smartVolumeProfiles.Clear();
                    _smartVolumeIndex = 0;
                    _smartVolume = 0.0;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        //The Second Textbox controls both min and max values'
        private void TextBoxVolumeMidValidated(object sender, EventArgs e)
        {
            try
            {
                MidVol = Convert.ToInt32(textBoxVolumeMid.Text);

                //Grow the window if I go past it's limits
                if (Convert.ToInt32(textBoxVolumeMid.Text) < MinVol)
                {
                    textBoxVolumeMin.Text = Convert.ToString(MidVol);
                    MinVol = MidVol;
                }
                if (Convert.ToInt32(textBoxVolumeMid.Text) > MaxVol)
                {
                    textBoxVolumeMax.Text = Convert.ToString(MidVol);
                    MaxVol = MidVol;
                }

                // The preview uses _midSoundVol, so the note reflects the middle level rather than
                // the global volume.
                SoundOutput(_noteChanBid, Pitch.C4, _midSoundVol, false, 0);

                UpdateVolumeSettings();

                OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
