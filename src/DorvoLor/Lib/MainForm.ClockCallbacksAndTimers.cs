/*
 * Plays market and alert announcements as MIDI notes on the _clock2 scheduler, and keeps the
 * price-ladder grid, its bid and offer cells and its equalizer animation in step with incoming
 * ticks. A squawk timer starts at most one announcement per tick and sets _squawkActive. It then
 * schedules the notes together with a clock callback at their end time that clears the flag, so a
 * new announcement waits until the previous one's time has passed. Separate form timers drain the
 * queued trade and inside-market updates into the grid, advance the equalizer animation and redraw
 * the volume profile. The methods share state through fields such as the pending event list,
 * _priceToAnnounce, the last bid and ask rows and the last traded row index.
 */
namespace DorvoLor.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Windows.Forms;
    using Logger.Logging;
    using Midi;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Plays each non-empty entry of alerts one after another on the clock, with "Handle"
        /// taking a 30-unit gap and any other entry 80. For example, ["40", "Handle", "20"] starts
        /// the notes at +0, +80 and +110 from the clock time, and the release callback lands at
        /// +190, when _squawkActive is cleared.
        /// </summary>
        private void SquawkPrice(string[] alerts, int vol)
        {
            try
            {
                // The start time is read once, so the release callback is placed after the sum of
                // all gaps; SendAlert adds each gap to the clock time it reads itself.
                float first = _clock2.Time;
                int delay = 0;
                foreach (string str in from alert in alerts where !string.IsNullOrEmpty(alert) select alert)
                {
                    SendAlert(str, vol, delay);
                    if (str.Equals("Handle"))
                        delay += 30;
                    else
                        delay += 80;
                }
                _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, first + delay));
                // Set only once everything above is scheduled; an exception earlier leaves it
                // unchanged.
                _squawkHandshake = true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed here, as in every method of this file, so
                // errors are written to the log instead of leaving the timer and clock callbacks.
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays the entries of alerts in order, with a gap set by each entry's length (1 char 30,
        /// 2 chars 40, 3 chars 50, 4 or more 70). At the first null or empty entry it plays
        /// "Traded", adds 45 and stops, ignoring anything after it. For ["5", "120", null, "7"],
        /// notes start at +0 and +30, "Traded" at +80, "7" is never played, and the release
        /// callback lands at +125. An array with no empty entry plays no "Traded".
        /// </summary>
        private void SquawkVolume(string[] alerts, int volume)
        {
            try
            {
                float first = _clock2.Time;
                int delay = 0;
                foreach (string alert in alerts)
                {
                    if (!string.IsNullOrEmpty(alert))
                    {
                        SendAlert(alert, volume, delay);
                        // Each case continues to the next entry, so the "Traded" lines below run
                        // only for an empty entry.
                        switch (alert.Length)
                        {
                            case 1:
                                delay += 30;
                                continue;
                            case 2:
                                delay += 40;
                                continue;
                            case 3:
                                delay += 50;
                                continue;
                            case 4:
                                delay += 70;
                                continue;
                            default:
                                delay += 70;
                                continue;
                        }
                    }
                    SendAlert("Traded", volume, delay);
                    delay += 45;
                    break;
                }
                // The callback clears _squawkActive once the last sound's gap has passed; an empty
                // alerts array makes it fire at the current time.
                _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, first + delay));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Schedules one sound delay clock units from now. A name IsAlert accepts uses the program
        /// and note stored in AlertLookups. Any other name is looked up in comboBoxAlertSound, and
        /// its list index is used as the instrument, played on C4 for 70 units.
        /// </summary>
        private void SendAlert(string alert, int volume, int delay = 0)
        {
            try
            {
                float timeNow = _clock2.Time + delay;
                bool isAlert = IsAlert(alert);
                // FindStringExact returns -1 when no item matches, and the check below then
                // schedules nothing.
                int program = isAlert ? AlertLookups[alert].Program : comboBoxAlertSound.FindStringExact(alert);
                if (program >= 0)
                {
                    // Both messages share timeNow; the program change is scheduled first, so the
                    // instrument switch is queued before the note.
                    var pcm = new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)program, timeNow);
                    if (isAlert)
                    {
                        // The stored note is sent as a plain note-on, with no off message
                        // scheduled here.
                        var nm = new NoteOnMessage(_soundOutputDevice, _noteChanAlerts, (Pitch)AlertLookups[alert].Note,
                            volume, timeNow);
                        _clock2.Schedule(pcm);
                        _clock2.Schedule(nm);
                    }
                    else
                    {
                        // NoteOnOffMessage is given the clock along with the note length of 70F
                        // clock units.
                        var nom = new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, Pitch.C4, volume, timeNow,
                            _clock2, 70F);
                        _clock2.Schedule(pcm);
                        _clock2.Schedule(nom);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays one sound at the current clock time, the same way SendAlert does, but list sounds
        /// get a 100-unit note. When raiseCallback is true, it also schedules the squawk release.
        /// CallbackHandlerLoopSound passes false, so its looped sound leaves _squawkActive alone.
        /// </summary>
        private void ScheduledAlert(string alert, int volume, bool raiseCallback = true)
        {
            try
            {
                bool isAlert = IsAlert(alert);
                int program = isAlert ? AlertLookups[alert].Program : comboBoxAlertSound.FindStringExact(alert);
                if (program >= 0)
                {
                    float timeNow = _clock2.Time;
                    var pcm = new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)program, timeNow);
                    if (isAlert)
                    {
                        var nm = new NoteOnMessage(_soundOutputDevice, _noteChanAlerts, (Pitch)AlertLookups[alert].Note,
                            volume, timeNow);
                        _clock2.Schedule(pcm);
                        _clock2.Schedule(nm);
                    }
                    else
                    {
                        var nom = new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, Pitch.C4, volume, timeNow,
                            _clock2, 100F);
                        _clock2.Schedule(pcm);
                        _clock2.Schedule(nom);
                    }
                    // The 100F offset matches the length of the list-sound note, so the release
                    // comes as that note ends.
                    if (raiseCallback)
                        _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 100F));
                }
                else
                {
                    // Nothing to play, so _squawkActive is released at once, unless raiseCallback
                    // is false, and the squawk timer isn't left waiting.
                    if (raiseCallback)
                        _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        // This callback just scrolls the inside market into centered view horizontally
        public void CallbackHandlerClock1(float time)
        {
            // The InvokeRequired test lets this run from a thread other than the UI thread; in
            // that case the work is posted with BeginInvoke, which returns without waiting for
            // CenterPitchLadder.
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(CenterPitchLadder));
                }
                else
                {
                    CenterPitchLadder();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Scheduled by SquawkPrice and ScheduledAlert at the end of their sounds. Clearing
        /// _squawkActive lets the next TimerSquawkTickCallback start another announcement. The time
        /// argument is not used.
        /// </summary>
        public void CallbackHandlerClockSquawkEvents(float time)
        {
            try
            {
                _squawkActive = false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Repeats the volume alert sound every PitInterval * 100 clock units while the automatic
        /// volume state stays at the level that started the loop. Each run checks the stored
        /// VolumeAlert against _autoVolumeState. On a match, it plays and reschedules itself.
        /// Otherwise, it clears the stored states, sets NoLoop and schedules no further call.
        /// </summary>
        public void CallbackHandlerLoopSound(float time)
        {
            try
            {
                // Silence, background sound turned off, or a mode other than OneOff end the loop
                // here before anything plays, by returning without rescheduling.
                if (_silence || !_options.PitBackGround ||
                    _options.AutoVolumeSettings.VolumeAlertMode != VolumeAlertMode.OneOff)
                {
                    _lastIncreasedVolumeState = VolumeAlert.None;
                    _lastDecreasedVolumeState = VolumeAlert.None;
                    _lastSteadyVolumeState = VolumeAlert.None;
                    _autoLoopState = AutoLoopState.NoLoop; //Indicate to reschedule loops to stop...
                    return;
                }
                var newState = VolumeAlert.None;
                switch (_autoLoopState)
                {
                    case AutoLoopState.VolumeIncreased:
                        // The VolumeAlert value minus 9 has to equal _autoVolumeState for the loop
                        // to go on; any other state ends it below.
                        if ((int)_lastIncreasedVolumeState - 9 == _autoVolumeState)
                            newState = _lastIncreasedVolumeState;
                        break;
                    case AutoLoopState.VolumeDropped:
                        // Here the state has to equal 3 minus the VolumeAlert value. Clearing the
                        // increased state keeps an earlier increase from being treated as the loop
                        // to continue.
                        if (3 - (int)_lastDecreasedVolumeState == _autoVolumeState)
                            newState = _lastDecreasedVolumeState;
                        _lastIncreasedVolumeState = VolumeAlert.None;
                        break;
                    case AutoLoopState.VolumeSteady:
                        _lastIncreasedVolumeState = VolumeAlert.None;
                        _lastDecreasedVolumeState = VolumeAlert.None;
                        // In steady mode, the stored alert is matched to one state:
                        // MinimumDecreasing to 0, MinimumIncreasing and MiddleDecreasing to 1,
                        // MiddleIncreasing and MaximumDecreasing to 2, and MaximumIncreasing to 3.
                        // Any other value leaves newState None and ends the loop.
                        switch (_lastSteadyVolumeState)
                        {
                            case VolumeAlert.MinimumDecreasing:
                                if (_autoVolumeState == 0)
                                    newState = _lastSteadyVolumeState;
                                break;
                            case VolumeAlert.MinimumIncreasing:
                            case VolumeAlert.MiddleDecreasing:
                                if (_autoVolumeState == 1)
                                    newState = _lastSteadyVolumeState;
                                break;
                            case VolumeAlert.MiddleIncreasing:
                            case VolumeAlert.MaximumDecreasing:
                                if (_autoVolumeState == 2)
                                    newState = _lastSteadyVolumeState;
                                break;
                            case VolumeAlert.MaximumIncreasing:
                                if (_autoVolumeState == 3)
                                    newState = _lastSteadyVolumeState;
                                break;
                        }
                        break;
                }
                if (newState != VolumeAlert.None)
                {
                    // After one loop sound plays, later calls take the steady branch, so a loop
                    // started by an increase or a drop carries on as steady.
                    _autoLoopState = AutoLoopState.VolumeSteady;
                    _lastSteadyVolumeState = newState; //Store the state so that we know how to check steadiness
                    int volume = 0;
                    // An increasing alert plays at the level it reached, and a decreasing one
                    // plays at the level below it, with MinimumDecreasing using
                    // AutoBelowMinVolume. Any other value leaves volume at 0.
                    switch (newState)
                    {
                        case VolumeAlert.MinimumIncreasing:
                            volume = _options.AutoVolumeSettings.MinimumSoundLevel;
                            break;
                        case VolumeAlert.MiddleIncreasing:
                            volume = _options.AutoVolumeSettings.MiddleSoundLevel;
                            break;
                        case VolumeAlert.MaximumIncreasing:
                            volume = _options.AutoVolumeSettings.MaximumSoundLevel;
                            break;

                        case VolumeAlert.MinimumDecreasing:
                            volume = _options.AutoBelowMinVolume;
                            break;
                        case VolumeAlert.MiddleDecreasing:
                            volume = _options.AutoVolumeSettings.MinimumSoundLevel;
                            break;
                        case VolumeAlert.MaximumDecreasing:
                            volume = _options.AutoVolumeSettings.MiddleSoundLevel;
                            break;
                    }
                    string selectedSound = string.IsNullOrEmpty(_options.AutoVolumeSettings.VolumeAlertSound)
                        ? AlertSound
                        : _options.AutoVolumeSettings.VolumeAlertSound;
                    // raiseCallback false stops this looped sound from scheduling a squawk
                    // release, so it does not clear _squawkActive during another announcement.
                    ScheduledAlert(selectedSound, volume, false);

                    // The interval is PitInterval times 100 clock units, so a PitInterval of 5
                    // puts the next check 500 units later.
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerLoopSound,
                        _clock2.Time + _options.PitInterval * 100));
                }
                else
                {
                    _autoLoopState = AutoLoopState.NoLoop;
                    _lastIncreasedVolumeState = VolumeAlert.None;
                    _lastDecreasedVolumeState = VolumeAlert.None;
                    _lastSteadyVolumeState = VolumeAlert.None;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Runs on the squawk timer and starts at most one announcement per tick, in priority
        /// order: a pending price alert, a scheduled alert, a queued volume alert, then
        /// inside-market events or a pending price announcement. Each branch shown here sets
        /// _squawkActive before scheduling, and until a clock callback clears it, every tick
        /// returns at the top.
        /// </summary>
        private void TimerSquawkTickCallback(object sender, EventArgs e)
        {
            try
            {
                if (_squawkActive)
                    return; //Returns if the synth is busy.
                
                if (_alertSoundsEnabled)
                {
                    // Price alerts are tried while squawking is on, or in any squawk mode while
                    // trade sounds are disabled; a false result falls through to the later
                    // sources.
                    if (_options.Squawk > SquawkMode.Off || !_tradeSoundsEnabled)
                    {
                        if (SquawkPriceAlert())
                            return;
                    }
                }
                if (_enableScheduledAlerts && ScheduledAlertsMonitor())
                {
                    return;
                }
                // The volume alert queue is read under _volumeAlertLock, and only one entry is
                // played per tick.
                lock (_volumeAlertLock)
                {
                    if (_volumeAlertList.Count > 0)
                    {
                        _squawkActive = true;
                        DorvoLorVolumeAlert(_volumeAlertList.Dequeue());
                        return;
                    }
                }
                //Check for squawk events and announce them...
                if (_squawkEventList.Count > 0)
                {
                    // GetInsideEventType empties the event list and may set _priceToAnnounce. In
                    // Both and InsideMarket modes, that price is not cleared here, so it can be
                    // spoken on a later tick through the else branch below once the event list is
                    // empty.
                    InsideMarketEvent imEvent = GetInsideEventType();
                    if (_options.Squawk == SquawkMode.Both || _options.Squawk == SquawkMode.InsideMarket)
                    {
                        //Squawk the market best, when in InsideMarket or Both modes.
                        _squawkActive = true;
                        ScheduleSquawk(imEvent, _clock2.Time);
                    }
                    else
                    {
                        //If within Price only Mode
                        if (_priceToAnnounce == InsideMarketEvent.None) return;
                        //If a price change has occurred announce complete market ie. '40.20 20 x 40 40 x 59'
                        _squawkActive = true;
                        ScheduleSquawk(_priceToAnnounce, _clock2.Time);
                        // Clearing _priceToAnnounce after scheduling makes each price announcement
                        // play once.
                        _priceToAnnounce = InsideMarketEvent.None;
                    }
                }
                else
                {
                    if (_priceToAnnounce == InsideMarketEvent.None) return;
                    //If a price change has occurred announce complete market ie. '40.20 20 x 40 40 x 59'
                    _squawkActive = true;
                    ScheduleSquawk(_priceToAnnounce, _clock2.Time);
                    _priceToAnnounce = InsideMarketEvent.None;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Announces the first active price alert not yet squawked, marking it squawked before
        /// announcing it, so each alert is picked once. It returns true only when an alert was
        /// started, and false when none remain or on an exception, which lets the tick try other
        /// sources.
        /// </summary>
        private bool SquawkPriceAlert()
        {
            try
            {
                int index = _activeAlertList.FindIndex(x => x.Squawked == false);
                if (index >= 0)
                {
                    _squawkActive = true;
                    _activeAlertList[index].Squawked = true;
                    // The sound is PriceAlertSound, or AlertSound when that option is empty.
                    string alert = string.IsNullOrEmpty(_options.PriceAlertSound)
                        ? AlertSound
                        : _options.PriceAlertSound;
                    SquawkPriceEngine(_activeAlertList[index].Price, alert);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
            return false;
        }

        /// <summary>
        /// Takes and clears every pending inside-market event under _padLock. It sums them into a
        /// net bid count (higher bids minus lower bids) and a net offer count (higher offers minus
        /// lower offers); other event types are not counted. The pair of signs picks the event to
        /// squawk. In modes above the one after Off, a price announcement is also queued in
        /// _priceToAnnounce. The result is kept in _lastInsideEvent, and an exception returns None.
        /// </summary>
        private InsideMarketEvent GetInsideEventType()
        {
            try
            {
                int countNewHigherBid = 0, countNewHigherOffer = 0, countNewLowerBid = 0, countNewLowerOffer = 0;
                lock (_padLock)
                {
                    foreach (var insideMarketEvent in _squawkEventList.Select(squawkEvent => (InsideMarketEvent)squawkEvent))
                    {
                        switch (insideMarketEvent)
                        {
                            case InsideMarketEvent.NewHigherBid:
                                countNewHigherBid++;
                                break;
                            case InsideMarketEvent.NewLowerBid:
                                countNewLowerBid++;
                                break;
                            case InsideMarketEvent.NewLowerOffer:
                                countNewLowerOffer++;
                                break;
                            case InsideMarketEvent.NewHigherOffer:
                                countNewHigherOffer++;
                                break;
                        }
                    }
                    _squawkEventList.Clear();
                }
                int countBid = countNewHigherBid - countNewLowerBid;
                int countOffer = countNewHigherOffer - countNewLowerOffer;
                InsideMarketEvent insideEvent;
                InsideMarketEvent priceAnnouncement;
                // When both sides rise, equal counts give OfferLifted with the bid price and
                // unequal ones give OfferPulled with the ask price. For example, two higher bids
                // and two higher offers give 2 and 2, so OfferLifted. One higher bid and two
                // higher offers give 1 and 2, so OfferPulled.
                if (countBid > 0 && countOffer > 0)
                {
                    if (countOffer == countBid)
                    {
                        insideEvent = InsideMarketEvent.OfferLifted;
                        priceAnnouncement = InsideMarketEvent.BidPriceAnnounce;
                    }
                    else
                    {
                        insideEvent = InsideMarketEvent.OfferPulled;
                        priceAnnouncement = InsideMarketEvent.AskPriceAnnounce;
                    }
                }
                else if (countBid < 0 && countOffer < 0)
                {
                    // When both sides fall, equal counts give BidTaken with the ask price and
                    // unequal ones give BidPulled with the bid price.
                    if (countBid == countOffer)
                    {
                        insideEvent = InsideMarketEvent.BidTaken;
                        priceAnnouncement = InsideMarketEvent.AskPriceAnnounce;
                    }
                    else
                    {
                        insideEvent = InsideMarketEvent.BidPulled;
                        priceAnnouncement = InsideMarketEvent.BidPriceAnnounce;
                    }
                }
                else if (countBid > 0 && countOffer == 0)
                {
                    // If only the bid moved, a rise gives NewBid and a fall gives BidPulled, each
                    // with the bid price. If only the offer moved, a fall gives NewOffer and a
                    // rise gives OfferPulled, each with the ask price.
                    insideEvent = InsideMarketEvent.NewBid;
                    priceAnnouncement = InsideMarketEvent.BidPriceAnnounce;
                }
                else if (countBid < 0 && countOffer == 0)
                {
                    insideEvent = InsideMarketEvent.BidPulled;
                    priceAnnouncement = InsideMarketEvent.BidPriceAnnounce;
                }
                else if (countOffer < 0 && countBid == 0)
                {
                    insideEvent = InsideMarketEvent.NewOffer;
                    priceAnnouncement = InsideMarketEvent.AskPriceAnnounce;
                }
                else if (countOffer > 0 && countBid == 0)
                {
                    insideEvent = InsideMarketEvent.OfferPulled;
                    priceAnnouncement = InsideMarketEvent.AskPriceAnnounce;
                }
                else
                {
                    // Opposite moves and no net change end here. Unknown never queues a price
                    // announcement, so priceAnnouncement has no effect.
                    insideEvent = InsideMarketEvent.Unknown;
                    priceAnnouncement = _lastInsideEvent >= InsideMarketEvent.NewBid ? InsideMarketEvent.BidPulled : InsideMarketEvent.OfferPulled;
                }
                // Unknown never sets _priceToAnnounce, so an announcement already pending survives
                // a batch with no net change.
                if (_options.Squawk > SquawkMode.Off + 1 && insideEvent != InsideMarketEvent.Unknown)
                {
                    _priceToAnnounce = priceAnnouncement;
                }
                _lastInsideEvent = insideEvent;
                return insideEvent;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
            return InsideMarketEvent.None;
        }

        /// <summary>
        /// Scheduled by SquawkVolume after its last sound. Like CallbackHandlerClockSquawkEvents,
        /// it clears _squawkActive so the squawk timer can go on.
        /// </summary>
        public void CallbackHandlerClockVolumeAlertEvents(float time)
        {
            try
            {
                _squawkActive = false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Scrolls the grid so the row for price sits near the middle of the visible rows. A price
        /// of 0, a missing grid or no displayed rows do nothing, and _centerDisplay stays set, so
        /// TimerUpdateViewTick tries again. The flag is cleared once the price is found in
        /// _priceList, whether or not a scroll was needed.
        /// </summary>
        private void CenterDisplay(double price)
        {
            try
            {
                if ((Math.Abs(price - 0.0) > EPSILON) && dataGridView1 != null && dataGridView1.DisplayedRowCount(false) > 0)
                {
                    int halfDisplayedRowCount = dataGridView1.DisplayedRowCount(false) / 2;
                    int targetRow =
                        _priceList.IndexOf(_priceList.SingleOrDefault(x => Math.Abs(x.Price - price) < EPSILON));
                    if (targetRow >= 0)
                    {
                        // Whether to scroll is decided by _lastItemChangedIndex, not by price, and
                        // the scroll is skipped only when neither test holds. With the first shown
                        // row at 100 and 21 rows shown (half 10), index 110 skips the scroll.
                        if (dataGridView1.FirstDisplayedScrollingRowIndex + halfDisplayedRowCount > _lastItemChangedIndex || dataGridView1.FirstDisplayedScrollingRowIndex + dataGridView1.DisplayedRowCount(false) - halfDisplayedRowCount <= _lastItemChangedIndex)
                        {
                            // Starting the view half a screen above the target row puts the target
                            // near the middle. Math.Max keeps the index at 0 or above, so row 5
                            // with half 10 scrolls to row 0.
                            targetRow = Math.Max(targetRow - halfDisplayedRowCount, 0);
                            // Off the UI thread, the scroll is posted with BeginInvoke, using the
                            // targetRow computed here.
                            if (dataGridView1.InvokeRequired)
                                BeginInvoke(new MethodInvoker(() => { dataGridView1.FirstDisplayedScrollingRowIndex = targetRow; }));
                            else
                                dataGridView1.FirstDisplayedScrollingRowIndex = targetRow;
                        }
                        _centerDisplay = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Advances the equalizer animation once per tick. _animationList is reduced to one cell
        /// per price, the one with the largest AnimationVolume. Each price row's Volume serves as
        /// the animation progress: it rises by 10 while below 100 and by 20 from 100 on. At 200,
        /// the row is reset to 0 and the cell is dropped. Starting from 0, that is 10 ticks to
        /// reach 100 and 5 more to reach 200, 15 ticks in all.
        /// </summary>
        private void TimerEqualizerTick(object sender, EventArgs e)
        {
            try
            {
                // A paused view leaves the list as it is, so the animation resumes where it
                // stopped; silence or an empty list clears it in the else branch.
                if (_pauseView) return;
                if (_animationList != null && _animationList.Count > 0 && !_silence)
                {
                    List<AnimationCell> animationGroups =
                        _animationList.GroupBy(a => a.AnimationPrice)
                            .Select(p => p.Aggregate((agg, next) => next.AnimationVolume > agg.AnimationVolume ? next : agg))
                            .ToList();
                    // Prices with more than one cell since the last tick restart their row's
                    // animation from 0. Such a price with no row is dropped from the kept cells.
                    List<double> groups = _animationList.GroupBy(x => x.AnimationPrice)
                        .Where(g => g.Count() > 1)
                        .Select(g => g.Key)
                        .ToList();
                    foreach (double price in groups)
                    {
                        var animationPrice = _priceList.FirstOrDefault(x => Math.Abs(x.Price - price) < EPSILON);
                        if (animationPrice != null)
                        {
                            int targetRow = _priceList.IndexOf(animationPrice);
                            _priceList[targetRow].Volume = 0;
                        }
                        else
                            animationGroups.RemoveAll(x => Math.Abs(x.AnimationPrice - price) < EPSILON);
                    }
                    foreach (var animationPrice in animationGroups)
                    {
                        PriceData targetPrice =
                            _priceList.FirstOrDefault(x => Math.Abs(x.Price - animationPrice.AnimationPrice) < EPSILON);
                        if (targetPrice != null)
                        {
                            int targetRow = _priceList.IndexOf(targetPrice);
                            // The cell's colour and volume are copied into the row's equalizer
                            // only when an animation starts, while progress is 0.
                            if (_priceList[targetRow].Volume < EPSILON)
                            {
                                _priceList[targetRow].Equalizer.AnimationBarColor = animationPrice.AnimationBarColor;
                                _priceList[targetRow].Equalizer.AnimationVolume = animationPrice.AnimationVolume;
                            }
                            if (_priceList[targetRow].Volume >= 0 && _priceList[targetRow].Volume < 100)
                                _priceList[targetRow].Volume += 10;
                            else
                                _priceList[targetRow].Volume += 20;
                            if (_priceList[targetRow].Volume >= 200)
                            {
                                _priceList[targetRow].Volume = 0;
                                // A price of 0 marks the cell as finished, and the RemoveAll below
                                // drops it.
                                animationPrice.AnimationPrice = 0;
                            }
                        }
                    }
                    animationGroups.RemoveAll(x => x.AnimationPrice < EPSILON);
                    _animationList = animationGroups;
                }
                else
                {
                    if (_animationList != null)
                        _animationList.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Refreshes the view each tick. UpdateGridView first applies pending trade ticks and sets
        /// _lastGridViewIndex. Then every queued inside-market update is drained under
        /// _insideMarketLock, and centring and the session check run last. The order matters
        /// because each UpdateInsideMarket call is given the trade row just found, to decide which
        /// row shows the traded volume.
        /// </summary>
        private void TimerUpdateViewTick(object sender, EventArgs e)
        {
            try
            {
                if (_pauseView) return;
                double displayVolume = DisplayVolume();
                UpdateGridView(displayVolume);
                lock (_insideMarketLock)
                {
                    while (_insideMarketUpdateList.Count > 0)
                    {
                        //==============BID ASK MONITOR================
                        var nextTick = _insideMarketUpdateList.Dequeue();
                        // With bid and offer alerts on, each bid or offer update is checked
                        // against the alert levels. VolumeControl gives a target state; a negative
                        // one plays nothing but is still stored as the current state.
                        if(_options.BidOfferAlertSettings.VolumeAlertMode != VolumeAlertMode.Off)
                        {
                            if (nextTick.Event == InsideMarketEvent.BidUpdate)
                            {
                                int targetState;
                                VolumeControl(nextTick.Volume, _options.BidOfferAlertSettings, out targetState);
                                if (targetState >= 0)
                                    BidOfferAlertHandling(targetState, _bidAlertState, VolumeControlMode.BidOfferVolume, nextTick.Volume, nextTick.Price, true);
                                _bidAlertState = targetState;
                            }
                            if (nextTick.Event == InsideMarketEvent.OfferUpdate)
                            {
                                int targetState;
                                VolumeControl(nextTick.Volume, _options.BidOfferAlertSettings, out targetState);
                                if (targetState >= 0)
                                    BidOfferAlertHandling(targetState, _offerAlertState, VolumeControlMode.BidOfferVolume, nextTick.Volume, nextTick.Price, false);
                                _offerAlertState = targetState;
                            }
                        }
                        //==============BID ASK MONITOR================
                        UpdateInsideMarket(nextTick, displayVolume, _lastGridViewIndex >= 0 ? _lastGridViewIndex : _lastItemChangedIndex);
                    }
                }
                // After all updates have used the old value, the newest trade row becomes
                // _lastItemChangedIndex, which CenterDisplay and the next UpdateGridView compare
                // against.
                if (_lastGridViewIndex >= 0)
                {
                    _lastItemChangedIndex = _lastGridViewIndex;
                }
                if (_centerDisplay)
                {
                    CenterDisplay(_lastTickPrice);
                }
                SessionMonitor();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Applies everything in _updateViewStack in one pass and then clears it, so each batch is
        /// drawn once. The item Peek returns sets the trade row, price and volume shown. With an
        /// empty stack nothing changes, and _lastGridViewIndex keeps its last value.
        /// </summary>
        private void UpdateGridView(double displayVolume)
        {
            try
            {
                if (_updateViewStack.Count > 0)
                {
                    var nextTick = _updateViewStack.Peek();
                    double lastTickPrice = nextTick.Price;
                    double lastTickVolume = nextTick.Volume;
                    var pendingTickPriceList = _updateViewStack.Select(x => x.Price).ToList();
                    double maxTickPrice = pendingTickPriceList.Max();
                    double minTickPrice = pendingTickPriceList.Min();
                    // Only the highest and lowest pending prices are passed to UpdateDataGrid; the
                    // prices between them are not passed one by one.
                    UpdateDataGrid(maxTickPrice);
                    UpdateDataGrid(minTickPrice);
                    _dataGridShown = true;

                    var rowToUpdate =
                        _priceList.FirstOrDefault(x => Math.Abs(x.Price - lastTickPrice) < EPSILON);
                    // A price with no row gives an index of -1, which the test below rules out.
                    _lastGridViewIndex = _priceList.IndexOf(rowToUpdate);

                    // The price cells of the new and previous trade rows are invalidated so they
                    // repaint. This happens only when the row changed and _lastTradeCellIndex is
                    // -1.
                    if (_lastGridViewIndex != _lastItemChangedIndex && _lastGridViewIndex != -1 && dataGridView1.RowCount > _lastGridViewIndex && _lastTradeCellIndex == -1)
                    {
                        _lastTradeCellIndex = _lastGridViewIndex;
                        dataGridView1.InvalidateCell(dataGridView1.Columns["ColPrice"].Index, _lastTradeCellIndex);
                        dataGridView1.InvalidateCell(dataGridView1.Columns["ColPrice"].Index, _lastTradeCellIndexPrev);
                    }
                    UpdateStatusBar(_lastGridViewIndex, lastTickVolume, displayVolume, nextTick);
                    UpdateIndicator(displayVolume);
                    _updateViewStack.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Redraws the volume profile at most once per tick, however many times
        /// _volumeProfileUpdateFlag was set. An exception escaping UpdateVolumeProfile skips the
        /// clear, so the redraw is tried again next tick.
        /// </summary>
        private void TimerUpdateVolumeProfile(object sender, EventArgs e)
        {
            try
            {
                if (_volumeProfileUpdateFlag)
                    UpdateVolumeProfile();
                _volumeProfileUpdateFlag = false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Writes one bid or offer update into its price row. Updates whose price has no row, or
        /// lies past the grid's rows, are dropped, and other event types are ignored. When a side
        /// moves to a new row, the old row is reset first. Then both the moved side and the other
        /// side's last row are rewritten, so each shows the traded volume only if it is the
        /// lastIndex row.
        /// </summary>
        private void UpdateInsideMarket(InsideMarketUpdate insideMarketUpdate, double tradedVolume, int lastIndex)
        {
            try
            {
                var rowToUpdate = _priceList.FirstOrDefault(x => Math.Abs(x.Price - insideMarketUpdate.Price) < EPSILON);
                int lastGridViewRowIndex = -1;
                if (rowToUpdate != null)
                    lastGridViewRowIndex = _priceList.IndexOf(rowToUpdate);
                else 
                    return;
                if (dataGridView1 == null)
                {
                    Logger.AddLog(LogEntryType.Error, "dataGridView NULL.. How can that be?");
                    return;
                }
                if (lastGridViewRowIndex < 0 || dataGridView1.RowCount <= lastGridViewRowIndex)
                    return;
                switch (insideMarketUpdate.Event)
                {
                    case InsideMarketEvent.NewHigherBid:
                    case InsideMarketEvent.NewLowerBid:
                    case InsideMarketEvent.BidUpdate:
                        if (_lastBidIndex != lastGridViewRowIndex)
                            ResetVpAtPrice(_lastBidIndex);
                        UpdateBidOrOffer(insideMarketUpdate, lastGridViewRowIndex, true, tradedVolume, lastIndex);
                        // Rewriting the ask row from the stored ask update keeps its volume and
                        // colour while its trade text is recomputed against lastIndex.
                        UpdateBidOrOffer(_lastAskUpdate, _lastAskIndex, false, tradedVolume, lastIndex);
                        _lastBidUpdate = insideMarketUpdate;
                        _lastBidIndex = lastGridViewRowIndex;
                        break;
                    case InsideMarketEvent.NewLowerOffer:
                    case InsideMarketEvent.NewHigherOffer:
                    case InsideMarketEvent.OfferUpdate:
                        if (_lastAskIndex != lastGridViewRowIndex)
                            ResetVpAtPrice(_lastAskIndex);
                        UpdateBidOrOffer(insideMarketUpdate, lastGridViewRowIndex, false, tradedVolume, lastIndex);
                        UpdateBidOrOffer(_lastBidUpdate, _lastBidIndex, true, tradedVolume, lastIndex);
                        _lastAskUpdate = insideMarketUpdate;
                        _lastAskIndex = lastGridViewRowIndex;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Replaces the row's equalizer with a new cell that shows the update's volume as text and
        /// bar, in the bid colour when bidOrAsk is true and the ask colour otherwise. The traded
        /// volume appears only on the row whose index equals lastIndex; other rows get 0. Fields
        /// set elsewhere on the previous cell, such as the animation colour and volume that
        /// TimerEqualizerTick copies in, are not carried over.
        /// </summary>
        private void UpdateBidOrOffer(InsideMarketUpdate insideMarketUpdate, int index, bool bidOrAsk, double tradedVolume, int lastIndex)
        {
            try
            {
                var animationCell = new AnimationCell
                {
                    Mode = EqualizerMode.VpText | EqualizerMode.VpBar,
                    VpMultiplier = 1F,
                    VolumeText = insideMarketUpdate.Volume,
                    VpTextColor = _options.VPTextColor,
                    VpBarColor =
                        bidOrAsk
                            ? _options.BidBarColor
                            : _options.AskBarColor,
                    TradeText = index == lastIndex ? tradedVolume : 0
                };
                _priceList[index].Equalizer = animationCell;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
    }
}
