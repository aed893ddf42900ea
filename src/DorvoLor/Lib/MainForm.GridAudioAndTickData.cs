/*
 * Builds the price-ladder grid, sets up MIDI output and the sound selections, and turns incoming
 * ticks into batched sound events for the form. Callers of UpdateTickData enqueue TimeAndSales
 * records under DataLock. The first tick after sound is enabled may rebuild the ladder around its
 * price and plays the market-open alert. BackgroundWorker1DoWork drains that queue on a worker
 * thread: DataQueueHandling merges runs of matching ticks and classifies each with BidOrAsk,
 * AudioHandling plays the result, and ReportProgress passes it on. InitializeAudio opens the
 * device, assigns the bid, ask and alert channels and fills the sound combo boxes and
 * AlertLookups; sound stays disabled until CallbackHandlerClock1Start runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Midi;
using Logging = DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The alert channel is switched to the "MarketOpen" program before the note is sent, so
        /// the note sounds with that alert's instrument. It plays only in DorvoLor sound mode when
        /// that lookup was loaded, and at the global volume.
        /// </summary>
        private void PlayMarketOpen()
        {
            try
            {
                // The ContainsKey test keeps the two indexer reads below from failing.
                // AlertLookups is rebuilt by InitializeSoundEffectOptions, so this sound can only
                // play after that method has run with alert entries present.
                if (_soundOutputDevice.IsOpen && _options.SoundMode == Soundfont.DorvoLor && AlertLookups.ContainsKey("MarketOpen"))
                {
                    new Midi.ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts,
                        (Midi.Instrument)AlertLookups["MarketOpen"].Program, _clock.Time).SendNow();


                    new Midi.NoteOnMessage(_soundOutputDevice, _noteChanAlerts,
                        (Midi.Pitch)AlertLookups["MarketOpen"].Note, _options.GlobalVolume, _clock.Time).SendNow();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed alert never stops UpdateTickData
                // from enqueuing the tick that triggered it.
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Builds the ladder once and wires the grid events; ReInitializeGrid later rebuilds the
        /// rows but reuses the handlers attached here.
        /// </summary>
        private void InitializeGrid(double initialPrice, double tickSize)
        {
            try
            {

                // A NaN or near-zero price has no ladder to center on, so a single unchecked
                // zero-price row is added. The first real tick then matches no row, and
                // UpdateTickData rebuilds the ladder around it.
                if (!(double.IsNaN(initialPrice) || (Math.Abs(initialPrice) <= EPSILON)))
                {
                    AddRowsToGrid(initialPrice, tickSize);
                }
                else
                {
                    _priceList.Add(new PriceData(0.0, 0.0, false));
                }

                // Column order is restored only when a saved layout exists; an empty layout keeps
                // the current order.
                if (_dataGridLayout.Count > 0)
                {
                    SetColumnOrder(_dataGridLayout);
                }

                AddHeaderCheckBox();

                //Add CellValueChanged event handler
                dataGridView1.CellValueChanged += DataGridView1CellValueChanged;

                //Add CurrentCellDirtyStateChanged event handler
                dataGridView1.CurrentCellDirtyStateChanged += DataGridView1CurrentCellDirtyStateChanged;
                // Mono raises no CurrentCellDirtyStateChanged for a checkbox click, so the click
                // ends the edit itself.
                dataGridView1.CellContentClick += (sender, e) => dataGridView1.EndEdit();

                //Add CellPainting event handler
                dataGridView1.CellPainting += DataGridView1CellPainting;


                // Scroll handlers attach to the grid's own vertical scrollbar child controls; if
                // none exist yet, no handler is attached.
                foreach (VScrollBar scrBar in dataGridView1.Controls.OfType<VScrollBar>())
                {
                    scrBar.Scroll += VScrollBarScroll;
                }


                // These counts are taken here and again after each rebuild in ReInitializeGrid;
                // RowCount reflects whatever rows the grid shows at this moment.
                _totalCheckBoxes = dataGridView1.RowCount;
                _totalCheckedCheckBoxes = AlertsList.Count;

                // The refresh timer is started only after the rows and handlers are in place.
                if (timerUpdateView.Enabled == false)
                    timerUpdateView.Enabled = true;
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

        }

        /// <summary>
        /// Rebuilds the ladder around a new price. The callers in UpdateTickData reject NaN and
        /// zero prices before calling; this method does no such check.
        /// </summary>
        private void ReInitializeGrid(double initialPrice, double tickSize)
        {
            try
            {
                Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Reinitalize grid. Price: {0}  TickSize: {1}", initialPrice, tickSize));

                // _pauseView stays true from here to the last step, covering the whole time
                // _priceList is empty or partly refilled.
                _pauseView = true;
                dataGridView1.SuspendLayout();
            

                // The grid is unbound before _priceList is cleared and is bound again only after
                // the refill, so it is never bound to a half-built list.
                dataGridView1.DataSource = null;

                //Remove CellValueChanged event handler
                dataGridView1.CellValueChanged -= DataGridView1CellValueChanged;

                //Remove CurrentCellDirtyStateChanged event handler
                dataGridView1.CurrentCellDirtyStateChanged -= DataGridView1CurrentCellDirtyStateChanged;

                //Remove CellPainting event handler
                dataGridView1.CellPainting -= DataGridView1CellPainting;

                // Clearing is required because AddRowsToGrid only appends and inserts; without it
                // the new ladder would be added to the old rows.
                _priceList.Clear();

                AddRowsToGrid(initialPrice, tickSize);


                //Add CellValueChanged event handler
                dataGridView1.CellValueChanged += DataGridView1CellValueChanged;

                //Add CurrentCellDirtyStateChanged event handler
                dataGridView1.CurrentCellDirtyStateChanged += DataGridView1CurrentCellDirtyStateChanged;

                //Add CellPainting event handler
                dataGridView1.CellPainting += DataGridView1CellPainting;

                dataGridView1.DataSource = _priceList;

                dataGridView1.ResumeLayout();

                _totalCheckBoxes = dataGridView1.RowCount;
                _totalCheckedCheckBoxes = AlertsList.Count;

                _pauseView = false;

            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

        }

        /// <summary>
        /// Builds a descending ladder of 199 rows: initialPrice with 99 prices below it, then 99
        /// above. Example with initialPrice 100 and tickSize 0.25: the first loop appends 100,
        /// 99.75 down to 75.25. The second inserts 100.25, 100.5 up to 124.75 at index 0 each time,
        /// so 124.75 ends on top.
        /// </summary>
        private void AddRowsToGrid(double initialPrice, double tickSize)
        {
            try
            {
                var below = 100.0;
                var above = 100.0;

                for (var i = 0; i < below; i++)
                {
                    // Rounding to 7 decimals removes floating-point drift from i * tickSize, so
                    // row prices compare within EPSILON to stored alert prices and to incoming
                    // tick prices.
                    var rowPrice = Math.Round(initialPrice - (i * tickSize), 7);

                    // A row starts checked when any price in AlertsList lies within EPSILON of it;
                    // alert prices outside the ladder stay in AlertsList but get no row.
                    var isChecked = AlertsList.FindIndex(x => Math.Abs(x - rowPrice) < EPSILON) >= 0;
                    _priceList.Add(new PriceData(rowPrice, 0, isChecked));
                }

                // Starting at 1 skips initialPrice itself, which the first loop already added.
                for (var i = 1; i < above; i++)
                {
                    var rowPrice = Math.Round(initialPrice + (i * tickSize), 7);

                    var isChecked = AlertsList.FindIndex(x => Math.Abs(x - rowPrice) < EPSILON) >= 0;

                    // Insert(0) puts each higher price above the previous one, keeping the list
                    // sorted from highest to lowest.
                    _priceList.Insert(0, new PriceData(rowPrice, 0, isChecked));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

        }

        private void InitializeAudio()
        {
            try
            {
                // Sound stays off until CallbackHandlerClock1Start sets it again, which also holds
                // back the first-tick step in UpdateTickData.
                _enableSound = false;
                ResetClocks();
                _autoLoopState = AutoLoopState.NoLoop;

                // The device is a shared singleton; the form keeps its own reference to the MIDI
                // output that it opened.
                SoundOutputDevice.Instance.Initialize(_options.SoundMode, _options.SoundDevice, _options.SoundFont);
                _soundOutputDevice = SoundOutputDevice.Instance.MidiOutputDevice;

                // Channels must be assigned before anything below sends messages.
                // InitializeAudioChannels compares the device name with _lastOutputDevice, which
                // this method updates only at its end.
                InitializeAudioChannels();

                // -1 is the unassigned marker. If the bid channel is still unassigned, channel
                // setup failed and the rest of the audio setup is skipped.
                if (_noteChanBid == (Midi.Channel)(-1))
                {
                    return;
                }

                // The combo index is cast straight to Midi.Interval, which relies on the combo
                // listing intervals in enum order, as ComboBoxIntervalInitialize does.
                _interval = (Midi.Interval)comboBoxNoteInterval.SelectedIndex;

                // Needs _interval set first, because the pitch range is derived from it.
                SetPitchBoundaries();

                // Combo boxes must be changed on the UI thread. BeginInvoke queues the work and
                // returns at once, so the steps after this block can run before the combos are
                // filled.
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)(() =>
                    {
                        InitializeSoundEffectOptions(_soundOutputDevice.GetSoundfontPresets());
                        SetSoundEffectComboBoxIndexes();
                        // Calling the change handlers with null arguments runs each one for the
                        // selection that was just set.
                        ComboBoxBidSoundSelectedIndexChanged(null, null);
                        ComboBoxAskSoundSelectedIndexChanged(null, null);
                        ComboBoxAlertSoundSelectedIndexChanged(null, null);
                    }));
                }
                else
                {
                    InitializeSoundEffectOptions(_soundOutputDevice.GetSoundfontPresets());
                    SetSoundEffectComboBoxIndexes();
                    ComboBoxBidSoundSelectedIndexChanged(null, null);
                    ComboBoxAskSoundSelectedIndexChanged(null, null);
                    ComboBoxAlertSoundSelectedIndexChanged(null, null);
                }

                InitializeSpeakerDirection();

                CreateStream();

                AdvancedAudioConfiguration();

                PlayWelcomeMelody();

                // Recorded last so the next call can tell whether the device changed and close the
                // previous device's channels.
                _lastOutputDevice = _soundOutputDevice.Name;
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Maps a sound combo's selection to a MIDI program. An alert entry resolves through
        /// AlertLookups to its stored program index; any other entry uses its combo index as the
        /// program number, so index 40 of the default list returns 40.
        /// </summary>
        private int GetProgram(ComboBox comboBox)
        {
            try
            {
                string instrument;
                return CheckIfAlertSound(comboBox.SelectedItem.ToString(),out instrument) ? AlertLookups[instrument].Program : comboBox.SelectedIndex;
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            // Reached only after an exception, such as a null SelectedItem when nothing is
            // selected; program 0 is then returned.
            return 0;
        }

        private void SetPitchBoundaries()
        {
            try
            {
                // An _interval of 0 counts as 1, so the range still widens with _autoCenter.
                // Example: _interval 4 and _autoCenter 12 give delta 48, so pitches run from 12 to
                // 108 around middle C (60).
                var delta = (_interval > 0 ? (int)_interval : 1) * _autoCenter;
                _maxPitch = delta + 60;
                _minPitch = 60 - delta;

                // The range is clamped to the MIDI note range 0 to 127. With delta 80, the raw
                // bounds 140 and -20 become 127 and 0.
                if (_maxPitch > 127)
                {
                    _maxPitch = 127;
                }

                if (_minPitch < 0)
                {
                    _minPitch = 0;
                }

            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void InitializeAudioChannels()
        {
            try
            {
                // Zero means no new channel was requested for that role. A role that is already
                // assigned keeps its channel and stays 0 here.
                int askChan =0;
                int bidChan =0;
                int alertChan=0;

                
                // When the device changed since the last setup, channels held on the previous
                // device are released first.
                if (!_soundOutputDevice.Name.Equals(_lastOutputDevice))
                {
                    CloseChannels(_lastOutputDevice);
                }

                if (_noteChanBid == (Midi.Channel)(-1))
                {
                    // Only roles still at -1 get a channel. On _platform 11 the fixed 1-based
                    // channels 1, 2 and 3 are used. Elsewhere the device hands out one channel per
                    // call, and a negative result means none was left.
                    if (_platform != 11)
                        bidChan = SoundOutputDevice.Instance.GetChannel(_soundOutputDevice.Name);
                    else
                    {
                        bidChan = 1;
                    }
                }

                if (_noteChanAsk == (Midi.Channel)(-1))
                {
                    if (_platform != 11)
                        askChan = SoundOutputDevice.Instance.GetChannel(_soundOutputDevice.Name);
                    else
                    {
                        askChan = 2;
                    }
                }

                if (_noteChanAlerts == (Midi.Channel)(-1))
                {
                    if (_platform != 11)
                        alertChan = SoundOutputDevice.Instance.GetChannel(_soundOutputDevice.Name);

                    else
                    {
                        alertChan = 3;
                    }
                }


                // A failed bid channel stops here, so neither the ask nor the alert channel is
                // assigned on this call.
                if (bidChan > 0)
                {
                    SetChannels(0, bidChan);
                }
                else if (bidChan < 0)
                {
                    MessageBox.Show(
                        "Sound effect limit reached. Please close an instrument or try a different Sound Mode (DorvoLor or Default)",
                        "Sound Effect Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (askChan > 0)
                {
                    SetChannels(1, askChan);
                }
                else if (askChan < 0)
                {
                    MessageBox.Show(
                        "Sound effect limit reached for 'Ask Sound'. Bid sound effect will be used for Ask and Alert sounds.Please close an instrument or try a different Sound Mode (DorvoLor or Default)",
                        "Sound Effect Error", MessageBoxButtons.OK, MessageBoxIcon.Error);


                    // If the bid channel was obtained on this call, ask and alerts share it and
                    // the method returns. When bid was assigned earlier, bidChan is 0 here and
                    // control falls through to the alert checks.
                    if (bidChan > 0)
                    {
                        askChan = bidChan;
                        SetChannels(1, askChan);
                        SetChannels(2, askChan);
                        return;
                    }    
                }

                if (alertChan > 0)
                {
                    SetChannels(2, alertChan);
                }
                else if (alertChan < 0)
                {
                    MessageBox.Show(
                        "Sound effect limit reached for 'Alert sound'. Bid sound effect will be used for Alert sounds.Please close an instrument or try a different Sound Mode (DorvoLor or Default)",
                        "Sound Effect Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The alert role takes this call's bidChan. If that is 0 because bid was
                    // assigned earlier, SetChannels stores channel -1, the unassigned marker.
                    alertChan = bidChan; 
                    SetChannels(2, alertChan);
                }

            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Runs when the clock starts; from then on, UpdateTickData may run its first-tick step.
        /// </summary>
        private void CallbackHandlerClock1Start(float t)
        {
            _enableSound = true;
        }

        /// <summary>
        /// bidAsk selects the target: 0 is bid, 1 is ask, 2 is alerts, and any other value is
        /// ignored. channelNumber is 1-based, while Midi.Channel is 0-based, so channel number 1 is
        /// stored as Midi.Channel 0.
        /// </summary>
        private void SetChannels(int bidAsk, int channelNumber)
        {
            try
            {
                // A channelNumber of 0 gives Midi.Channel -1, the value the rest of this code
                // treats as no channel.
                var channel = (Midi.Channel)(channelNumber - 1);

                switch (bidAsk)
                {
                    case 0:
                    {
                        _noteChanBid = channel;
                        Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Opened {1} Bid Channel: {0}", _noteChanBid, _soundOutputDevice.Name));
                        break;
                    }

                    case 1:
                    {
                        _noteChanAsk = channel;
                        Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Opened {1} Ask Channel: {0}", _noteChanAsk, _soundOutputDevice.Name)); 
                        break;
                    }

                    case 2:
                    {
                        _noteChanAlerts = channel;
                        Logger.AddLog(Logging.LogEntryType.Debug, string.Format("Opened {1} Alerts Channel: {0}", _noteChanAlerts, _soundOutputDevice.Name)); 
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void InitializeSoundEffectOptions(string[] sounds)
        {
            try
            {
                // Lookups are rebuilt from scratch on each call, so entries from an earlier
                // soundfont cannot linger.
                AlertLookups.Clear();

                //if "DorvoLor MidiSynth" is not current output device or is current output device and alert sounds not loaded initialize comboboxes with default GM program names
                if (!_soundOutputDevice.Name.Equals("DorvoLor MidiSynth") || sounds[0].ToLower().Equals("default"))
                {
                    ComboBoxBidSoundInitializeDefault(TradeBidSound);
                    ComboBoxAskSoundInitializeDefault(TradeAskSound);
                    ComboBoxAlertSoundInitializeDefault(AlertSound);

                }

                //otherwise fill combo boxes with alert and general midi sound names
                else
                {
                    // SetSoundEffectComboBoxes selects by an index found in this list, so combo
                    // positions match list positions only while every entry adds exactly one item.
                    // Skipped alert entries shift all later items.
                    var list = sounds.ToList();

                    if (comboBoxBidSound.Items.Count > 0)
                    {
                        comboBoxBidSound.Items.Clear();
                    }

                    if (comboBoxAskSound.Items.Count > 0)
                    {
                        comboBoxAskSound.Items.Clear();
                    }

                    if (comboBoxAlertSound.Items.Count > 0)
                    {
                        comboBoxAlertSound.Items.Clear();
                    }

                    // Once an alert entry yields "01", that entry and every later alert entry stay
                    // out of the combos, although InitializeAlertLookup has already stored each
                    // one in AlertLookups.
                    var ignoreAlerts = false;

                    foreach (var item in list)
                    {
                        if (item.StartsWith("PSAlerts"))
                        {
                            var itemChanged = InitializeAlertLookup(item, list);
                            if (itemChanged.Equals("01"))
                            {
                                ignoreAlerts = true;
                            }
                            // An empty name means the entry failed to parse and is skipped. Alert
                            // names are added with a ** prefix; plain program names are added
                            // unchanged.
                            if (!string.IsNullOrEmpty(itemChanged) && !ignoreAlerts)
                            {
                                comboBoxBidSound.Items.Add("**" + itemChanged);
                                comboBoxAskSound.Items.Add("**" + itemChanged);
                                comboBoxAlertSound.Items.Add("**" + itemChanged);
                            }
                           
                        }
                        else
                        {
                            comboBoxBidSound.Items.Add(item);
                            comboBoxAskSound.Items.Add(item);
                            comboBoxAlertSound.Items.Add(item);
                        }

                    }

                    // Selections are set only after all three combos are filled.
                    SetSoundEffectComboBoxes(list);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void SetSoundEffectComboBoxes(List<string> soundList)
        {
            try
            {
                // An alert setting is matched by its |name| field inside a raw PSAlerts entry, and
                // a plain one by case-insensitive equality. Example: an alert named Bell matches
                // PSAlerts|Piano|Bell|72.
                var intBid = soundList.FindIndex(x => IsAlert(TradeBidSound) 
                         ? x.Contains("|" + TradeBidSound + "|") 
                         : x.ToLower().Equals(TradeBidSound.ToLower()));

                // An index past the combo's last item leaves the selection unchanged. A not-found
                // result (-1) falls back to 0 here, and the ask and alert selections below fall
                // back to 1 and 2.
                if (intBid < comboBoxBidSound.Items.Count)
                {
                    comboBoxBidSound.SelectedIndex = intBid > -1 ? intBid : 0;
                }

                var intAsk = soundList.FindIndex(x => IsAlert(TradeAskSound)
                         ? x.Contains("|" + TradeAskSound + "|")
                         : x.ToLower().Equals(TradeAskSound.ToLower()));
                if (intAsk < comboBoxAskSound.Items.Count)
                {
                    comboBoxAskSound.SelectedIndex = intAsk > -1 ? intAsk : 1;
                }

                var intAlert = soundList.FindIndex(x => IsAlert(AlertSound)
                         ? x.Contains("|" + AlertSound + "|")
                         : x.ToLower().Equals(AlertSound.ToLower()));
                if (intAlert < comboBoxAlertSound.Items.Count)
                {
                    comboBoxAlertSound.SelectedIndex = intAlert > -1 ? intAlert : 2;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private static string InitializeAlertLookup(string item, List<string> soundList)
        {
            try
            {
                // Fields are split on |: [1] is a program name looked up in soundList, [2] is the
                // lookup name and key, and [3] is the note. Example: PSAlerts|Piano|Bell|72 stores
                // Bell with note 72 and the index of Piano in soundList, or -1 when no entry
                // equals Piano.
                var alert = item.Split('|');
                var lookup = alert[2];

                AlertLookups.Add(lookup, new AlertLookup
                {
                    Name = lookup,
                    Note = Convert.ToInt32(alert[3]),
                    Program = soundList.FindIndex(x => x.Equals(alert[1]))
                });

                return lookup;
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            // An entry with fewer than four fields or a non-numeric note ends here; the empty
            // result tells the caller to skip it.
            return string.Empty;
        }

        private void ComboBoxBidSoundInitializeDefault(string sInstrument)
        {
            try
            {
                if (comboBoxBidSound.Items.Count > 0)
                {
                    comboBoxBidSound.Items.Clear();
                }

                // Names are added in Enum.GetValues order, and the selection below uses the enum
                // value as the combo index, which depends on that order.
                foreach (var i in Enum.GetValues(typeof(Midi.Instrument)))
                {
                    comboBoxBidSound.Items.Add(((Midi.Instrument)i).Name());
                }

                    
                    // Saved names are normalized to enum identifiers by removing spaces and
                    // capitalizing and joining a parenthesized suffix. Example: Guitar (nylon)
                    // becomes Guitar(nylon), then GuitarNylon.
                    var s = sInstrument.Replace(" ", string.Empty);
                    if (s.Contains('('))
                    {
                        var split = s.Split('(');
                        var tmpArray = split[1].ToCharArray();
                        tmpArray[0] = char.ToUpper(tmpArray[0]);
                        s = split[0] + new string(tmpArray).Replace(")", string.Empty);
                    }

                    // An unknown name selects index 4. A name ending in ( leaves split[1] empty,
                    // so tmpArray[0] throws and the catch leaves the selection unset.
                    if (Enum.IsDefined(typeof(Midi.Instrument), s))
                    {
                        var instrument = Enum.Parse(typeof(Midi.Instrument), s);
                        _tradeBidSoundIndex = (int)instrument;
                        comboBoxBidSound.SelectedIndex = (int)instrument;
                    }
                    else
                    {
                        _tradeBidSoundIndex = 4;
                        comboBoxBidSound.SelectedIndex = 4;
                    }
                
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ComboBoxAskSoundInitializeDefault(string sInstrument)
        {
            try
            {
                if (comboBoxAskSound.Items.Count > 0)
                {
                    comboBoxAskSound.Items.Clear();
                }

                foreach (var i in Enum.GetValues(typeof(Midi.Instrument)))
                {
                    comboBoxAskSound.Items.Add(((Midi.Instrument)i).Name());
                }

                    // Uses the same normalization as the bid list; the fallback index here is 56.
                    var s = sInstrument.Replace(" ", string.Empty);
                    if (s.Contains('('))
                    {
                        var split = s.Split('(');
                        var tmpArray = split[1].ToCharArray();
                        tmpArray[0] = char.ToUpper(tmpArray[0]);
                        s = split[0] + new string(tmpArray).Replace(")", string.Empty);
                    }

                    if (Enum.IsDefined(typeof(Midi.Instrument), s))
                    {
                        var instrument = Enum.Parse(typeof(Midi.Instrument), s);
                        _tradeAskSoundIndex = (int)instrument;
                        comboBoxAskSound.SelectedIndex = (int)instrument;
                    }
                    else
                    {
                        _tradeAskSoundIndex = 56;
                        comboBoxAskSound.SelectedIndex = 56;
                    }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ComboBoxIntervalInitialize(string sInterval)
        {
            try
            {
                foreach (var i in Enum.GetValues(typeof(Midi.Interval)))
                {
                    comboBoxNoteInterval.Items.Add(((Midi.Interval)i).Name());
                }

                
                    // Title-casing under the current culture and then removing spaces turns a
                    // saved name such as major third into MajorThird before the enum lookup; an
                    // unknown name selects index 1.
                    var s = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(sInterval);
                    s = s.Replace(" ", string.Empty);

                    if (Enum.IsDefined(typeof(Midi.Interval), s))
                    {
                        var interval = Enum.Parse(typeof(Midi.Interval), s);

                        comboBoxNoteInterval.SelectedIndex = (int)interval;
                    }
                    else
                    {
                        comboBoxNoteInterval.SelectedIndex = 1;
                    }
                
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ComboBoxAlertSoundInitializeDefault(string sInstrument)
        {
            try
            {
                if (comboBoxAlertSound.Items.Count > 0)
                {
                    comboBoxAlertSound.Items.Clear();
                }

                foreach (var i in Enum.GetValues(typeof(Midi.Instrument)))
                {
                    comboBoxAlertSound.Items.Add(((Midi.Instrument)i).Name());
                }

                // Percussion names are appended after the instrument names, so their combo indexes
                // come after every instrument's.
                foreach (var i in Enum.GetValues(typeof(Midi.Percussion)))
                {
                    comboBoxAlertSound.Items.Add(((Midi.Percussion)i).Name());
                }
                
                
                    // No parenthesis handling is done here, unlike the bid and ask lists. A name
                    // is tried as an instrument first, then as percussion.
                    var s = sInstrument.Replace(" ", string.Empty);
                    if (Enum.IsDefined(typeof(Midi.Instrument), s))
                    {
                        var instrument = Enum.Parse(typeof(Midi.Instrument), s);

                        comboBoxAlertSound.SelectedIndex = (int)instrument;
                    }
                    else if (Enum.IsDefined(typeof(Midi.Percussion), s))
                    {
                        var percussion = Enum.Parse(typeof(Midi.Percussion), s);

                        // Percussion values are shifted down by 35 and placed after the
                        // instruments, so a value of 35 maps to index 128 and 36 to 129.
                        comboBoxAlertSound.SelectedIndex = 128 + (int)percussion - 35;
                    }
                    else
                    {
                        comboBoxAlertSound.SelectedIndex = 127;
                    }

                    // Stored after whichever branch ran, so _alertSoundIndex matches the selection
                    // made here.
                    _alertSoundIndex = comboBoxAlertSound.SelectedIndex;
                
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ComboBoxLeftSpeakerInitialize(string sLeftSpeaker)
        {
            try
            {
                comboBoxLeftSpeaker.Items.Add("Bid");
                comboBoxLeftSpeaker.Items.Add("Ask");
                comboBoxLeftSpeaker.Items.Add("Mute");

                // With no saved choice, the left speaker defaults to Bid here and the right
                // speaker to Ask.
                if (sLeftSpeaker != null)
                {
                    comboBoxLeftSpeaker.SelectedItem = sLeftSpeaker;
                }
                else
                {
                    comboBoxLeftSpeaker.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ComboBoxRightSpeakerInitialize(string sRightSpeaker)
        {
            try
            {
                comboBoxRightSpeaker.Items.Add("Bid");
                comboBoxRightSpeaker.Items.Add("Ask");
                comboBoxRightSpeaker.Items.Add("Mute");

                if (sRightSpeaker != null)
                {
                    comboBoxRightSpeaker.SelectedItem = sRightSpeaker;
                }
                else
                {
                    comboBoxRightSpeaker.SelectedIndex = 1;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void UpdateTickData(double tickPrice, double tickVol, double bidPrice, double askPrice)
        {

            try
            {
                // BidOrAsk is -1 here, which makes the BidOrAsk method classify the tick by
                // comparing its price with the bid and ask.
                var data = new TimeAndSales
                {
                    Time = DateTime.Now,
                    Price = tickPrice,
                    Vol = tickVol,
                    Bid = bidPrice,
                    Ask = askPrice,
                    BidOrAsk = -1
                };

                // Runs once, on the first tick after sound is enabled; _firstTick is cleared
                // below, so later ticks go straight to the queue.
                if (_firstTick && _enableSound)
                {
                    // ToList searches a copy of _priceList rather than the live list. As in the
                    // other overload, a NaN or zero tick price never triggers a rebuild.
                    var index = _priceList.ToList().FindIndex(x => Math.Abs(x.Price - tickPrice) < EPSILON);
                    if (index < 0 && dataGridView1 != null && !double.IsNaN(tickPrice) && Math.Abs(tickPrice) > EPSILON)
                    {
                        // When called off the UI thread, the rebuild is queued with BeginInvoke
                        // and runs later, so CenterPitchLadder and PlayMarketOpen below can run
                        // before the ladder moves.
                        if (dataGridView1.InvokeRequired)
                        {
                            BeginInvoke((MethodInvoker)(() =>
                            {
                                ReInitializeGrid(tickPrice, _tickSize);

                            }));
                        }
                        else
                        {
                            ReInitializeGrid(tickPrice, _tickSize);
                        }
                        
                    }

                    CenterPitchLadder();

                    _firstTick = false;

                    PlayMarketOpen();
                }

                // Every tick, including the first, is queued under DataLock;
                // BackgroundWorker1DoWork drains the queue under the same lock.
                lock (DataLock)
                {
                    _dataQueue.Enqueue(data);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void UpdateTickData(double tickPrice, double tickVol, double bidPrice, double askPrice, int bidOrAsk)
        {

            try
            {
                // bidOrAsk is a side code read by the BidOrAsk method: 0 is ask, 1 is bid, 3 is
                // above ask and 4 is below bid. Other non-negative codes reuse the last direction,
                // and negative ones trigger the price comparison.
                var data = new TimeAndSales
                {
                    Time = DateTime.Now,
                    Price = tickPrice,
                    Vol = tickVol,
                    Bid = bidPrice,
                    Ask = askPrice,
                    BidOrAsk = bidOrAsk
                };

                // Same first-tick step as the overload without a side code.
                if (_firstTick && _enableSound)
                {
                    var index = _priceList.ToList().FindIndex(x => Math.Abs(x.Price - tickPrice) < EPSILON);
                    if (index < 0 && dataGridView1 != null && !double.IsNaN(tickPrice) && Math.Abs(tickPrice) > EPSILON)
                    {
                        if (dataGridView1.InvokeRequired)
                        {
                            BeginInvoke((MethodInvoker)(() =>
                            {
                                ReInitializeGrid(tickPrice, _tickSize);

                            }));
                        }
                        else
                        {
                            ReInitializeGrid(tickPrice, _tickSize);
                        }
                        
                    }

                    CenterPitchLadder();

                    _firstTick = false;
                    PlayMarketOpen();
                }

                lock (DataLock)
                {
                    _dataQueue.Enqueue(data);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void BackgroundWorker1DoWork(object sender, DoWorkEventArgs e)
        {
            // The local queue lives for the whole worker run, so ticks that DataQueueHandling
            // leaves behind are handled on the next pass before newer ones.
            var dataQueue = new Queue<TimeAndSales>();

            try
            {
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = "DorvoLorWorkerThread";
                }

                var soundCompleteData = new SoundCompleteEventArgs();

                while (!backgroundWorker1.CancellationPending)
                {
                    lock (DataLock)
                    {
                        // Count is read once, so the drain stops at the ticks present now and
                        // DataLock is held only for the copy while UpdateTickData waits to
                        // enqueue.
                        var queueCount = _dataQueue.Count;
                        for (var i = 0; i < queueCount; i++)
                        {
                            dataQueue.Enqueue(_dataQueue.Dequeue());
                        }
                    }

                    if (dataQueue.Count > 0)
                    {

                        // Each call consumes one merged run of ticks, which is not necessarily the
                        // whole local queue.
                        soundCompleteData = DataQueueHandling(ref dataQueue);

                        int avgVolume;
                        soundCompleteData.PlayedSound = AudioHandling(soundCompleteData, out avgVolume);

                        // With VolumeIntensity on, the average volume from AudioHandling is used;
                        // otherwise the fixed global volume.
                        soundCompleteData.SoundVolume = _options.VolumeIntensity 
                            ? avgVolume : _options.GlobalVolume;

                        // Progress is reported only once the form has a window handle, so earlier
                        // batches are processed but not reported.
                        if (IsHandleCreated)
                        {
                            backgroundWorker1.ReportProgress(0, soundCompleteData);
                        }

                        // Kept for the next batch, because DataQueueHandling starts its Price and
                        // Bid from _lastTickPrice.
                        _lastTickPrice = soundCompleteData.Price;
                        _lastTickDirection = soundCompleteData.BidOrAsk;
                    }

                    // The sleep is skipped while ticks remain from a partial batch, so leftovers
                    // are handled at once. Otherwise the loop waits 10 ms when _platform is 10 or
                    // more, and 2 ms below that.
                    if (!soundCompleteData.QueueHandlingIncomplete)
                    {
                        Thread.Sleep(_platform >= 10 ? 10 : 2);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch is outside the loop, so an exception is logged and ends the worker,
                // and no further ticks are processed.
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private SoundCompleteEventArgs DataQueueHandling(ref Queue<TimeAndSales> dataQueue)
        {
            // These defaults cover fields that no tick sets. MinSize starts at double.MaxValue so
            // the first tick's volume replaces it.
            var soundCompleteData = new SoundCompleteEventArgs
            {
                Price = _lastTickPrice,
                Volume = 0,
                Bid = _lastTickPrice,
                AggregateVolumeTotal = 0,
                NewAggregateSound = false,
                PlayedSound = false,
                MaxSize = 0,
                MaxSizeDirection = 0,
                MinSize = double.MaxValue,
                MinSizeDirection = 0,
                TimeStamp = DateTime.Now
            };

            try
            {
                // The first tick is the reference for the whole batch, and later ticks are
                // compared with it rather than with their neighbor. Peek throws on an empty queue,
                // which the caller prevents by checking Count.
                var tickData = dataQueue.Peek();
                while (dataQueue.Count > 0)
                {
                    var thisTick = dataQueue.Dequeue();
                    // Volume sums over the batch, while Price, Bid, TimeStamp and BidOrAsk end up
                    // holding the last tick's values.
                    soundCompleteData.Volume += thisTick.Vol;
                    soundCompleteData.Price = thisTick.Price;
                    soundCompleteData.Bid = thisTick.Bid;
                    soundCompleteData.TimeStamp = thisTick.Time;
                    var direction = -1;

                    #region tick direction

                    direction = BidOrAsk(thisTick, direction);
                    soundCompleteData.BidOrAsk = direction;

                    #endregion

                    // The strict comparisons keep the earliest tick on ties, for both the largest
                    // and the smallest size.
                    if (thisTick.Vol > soundCompleteData.MaxSize)
                    {
                        soundCompleteData.MaxSize = thisTick.Vol;
                        soundCompleteData.MaxSizeDirection = direction;
                        soundCompleteData.MaxSizePrice = thisTick.Price;
                    }

                    if (thisTick.Vol < soundCompleteData.MinSize)
                    {
                        soundCompleteData.MinSize = thisTick.Vol;
                        soundCompleteData.MinSizeDirection = direction;
                    }


                    #region AggregateVolume

                    if (AggregateVolumeEnabled)
                    {
                        // _aggregateVolumeCounter carries across batches. Example: with a
                        // threshold of 100 and ticks of 60 then 50, the second tick brings it to
                        // 110. That marks a new aggregate sound with total 110, resets the counter
                        // to 0 and ends the batch.
                        _aggregateVolumeCounter += thisTick.Vol;

                        if (_aggregateVolumeCounter >= _aggregateVolume)
                        {
                            soundCompleteData.NewAggregateSound = true;
                            soundCompleteData.AggregateVolumeTotal = _aggregateVolumeCounter;
                            _aggregateVolumeCounter = 0;
                            break;
                        }
                    }

                    #endregion

	    #region QueueHandling
                    if (dataQueue.Count > 0)
                    {
                        var peek = dataQueue.Peek();

                        // The batch ends before a tick whose price differs from the reference,
                        // whose raw side code differs (_platform below 10), or whose bid or ask
                        // differs (_platform 10 or more). Example: prices 10, 10, 10.25 merge the
                        // first two and leave 10.25 queued.
                        if (Math.Abs(peek.Price - tickData.Price) > EPSILON
                            || (_platform < 10 && peek.BidOrAsk != tickData.BidOrAsk)
                            || (_platform >= 10 && (Math.Abs(peek.Bid - tickData.Bid) > EPSILON ||  Math.Abs(peek.Ask - tickData.Ask) > EPSILON))
                            )
                        {
                            break;
                        }
                    }
                    #endregion
                }

                // Tells the worker to skip its sleep and handle the remaining ticks at once.
                soundCompleteData.QueueHandlingIncomplete = dataQueue.Count > 0;
                return soundCompleteData;
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                return soundCompleteData;
            }
        }

        private int BidOrAsk(TimeAndSales tickData, int bidOrAsk)
        {
            try
            {
             
                // Negative codes come from the overload without a side code, so the side is
                // inferred from prices. Example with bid 99.75 and ask 100: price 100 gives Ask,
                // 100.25 AboveAsk and 99.5 BelowBid, while 99.875 lies between and reuses the last
                // direction.
                if (tickData.BidOrAsk < 0)
                {
                    // The bid test comes first, so a price equal to both a locked bid and ask
                    // counts as Bid.
                    if (Math.Abs(tickData.Price - tickData.Bid) < EPSILON)
                    {
                        bidOrAsk = (int) PriceDirection.Bid;

                        // _lastTradeDirection persists across ticks and batches and is the answer
                        // whenever a tick cannot be classified.
                        _lastTradeDirection = (int) PriceDirection.Bid;
                    }

                    else if (Math.Abs(tickData.Price - tickData.Ask) < EPSILON)
                    {
                        bidOrAsk = (int) PriceDirection.Ask;

                        _lastTradeDirection = (int) PriceDirection.Ask;
                    }

                    else if (tickData.Price - tickData.Ask > EPSILON)
                    {
                        bidOrAsk = (int) PriceDirection.AboveAsk;

                        _lastTradeDirection = (int) PriceDirection.AboveAsk;
                    }

                    else if (tickData.Bid - tickData.Price > EPSILON)
                    {
                        bidOrAsk = (int) PriceDirection.BelowBid;

                        _lastTradeDirection = (int) PriceDirection.BelowBid;
                    }

                    else
                    {
                        bidOrAsk = _lastTradeDirection;
                    }
                }
                else
                {
                    // Side codes map 0 to Ask and 1 to Bid. Code 2 and any code above 4 reuse the
                    // last direction and leave it unchanged.
                    switch (tickData.BidOrAsk)
                    {
                        case 0:
                            bidOrAsk = (int) PriceDirection.Ask;
                            _lastTradeDirection = (int) PriceDirection.Ask;
                            break;
                        case 1:
                            bidOrAsk = (int) PriceDirection.Bid;
                            _lastTradeDirection = (int) PriceDirection.Bid;
                            break;
                        case 3:
                            bidOrAsk = (int) PriceDirection.AboveAsk;
                            _lastTradeDirection = (int) PriceDirection.AboveAsk;
                            break;
                        case 4:
                            bidOrAsk = (int) PriceDirection.BelowBid;
                            _lastTradeDirection = (int) PriceDirection.BelowBid;
                            break;
                        default:
                            bidOrAsk = _lastTradeDirection;
                            break;
                    }
                }

                return bidOrAsk;
            }
            catch (Exception ex)
            {
                Logger.AddLog(Logging.LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            // Reached only after a logged exception; every other path replaces the incoming value
            // before returning.
            return 0;
        }
    }
}
