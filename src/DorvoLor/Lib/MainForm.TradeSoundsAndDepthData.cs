/*
 * Turns market events into MIDI sound. It plays trade notes at, below and above the bid and offer,
 * price and recenter alerts, short scale tunes, and volume and size alert sequences, sending them
 * to _soundOutputDevice either at once or scheduled on _clock or _clock2. Below-bid and
 * above-offer trades change the channel's program and set a flag, and the next at-bid or at-ask
 * trade clears that flag after running the matching combo handler. UpdateDepthData stores the
 * latest bid and ask and feeds two lock-guarded queues, while SetCurrentAndNextVolumeAlert feeds
 * _volumeAlertList with VolumeAlertSchedule entries, the type VolumeAlertSounds dispatches on.
 * Every method wraps its body in try/catch and logs exceptions rather than throwing them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Media;

using DorvoLor.Logger.Logging;


using Midi;

namespace DorvoLor.Lib
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// Set by BelowBidTradeSound after it sends its own program change on the bid channel, and
        /// cleared by the next AtBidTradeSound once that method has run the bid combo handler. The
        /// combo handler therefore runs only after a below-bid sound, not on every at-bid trade.
        /// </summary>
        private bool _programChangeBid;
        /// <summary>
        /// Offer-side twin of _programChangeBid: AboveAskTradeSound sets it, and AtAskTradeSound
        /// clears it.
        /// </summary>
        private bool _programChangeOffer;
        #endregion

        private void AtBidTradeSound(Channel ch, Pitch pitch, int loudness)
        {
            try
            {
                // The combo handler runs before the note is sent. A note played right after a
                // below-bid trade therefore goes out after the handler, not under the program the
                // below-bid path left on the channel.
                if (_programChangeBid)
                {
                    // Null sender and args are passed, so the handler is run directly rather than
                    // through a real selection change.
                    ComboBoxBidSoundSelectedIndexChanged(null, null);
                    // Cleared only after the handler returns. If the handler throws, the catch
                    // logs it and the flag stays set, so the next at-bid trade tries again.
                    _programChangeBid = false;
                }
                SendNoteOnOff(ch, pitch, loudness);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void AtAskTradeSound(Channel ch, Pitch pitch, int loudness)
        {
            try
            {
                // Same sequence as the bid side: the ask combo handler runs once, the flag is
                // cleared, and then the note is played.
                if (_programChangeOffer)
                {
                    ComboBoxAskSoundSelectedIndexChanged(null, null);
                    _programChangeOffer = false;
                }
                SendNoteOnOff(ch, pitch, loudness);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void BelowBidTradeSound(Channel ch, Pitch pitch, int loudness)
        {
            try
            {
                // With the below-bid option off, the trade sounds exactly like an at-bid trade on
                // the same channel, and the flag is left untouched.
                if (_belowBidSound)
                {
                    // _options.BelowBidTradeSound is a sound name. SendNoteOnOffProgramChange
                    // resolves it to a program and, for alert keys, a fixed note.
                    SendNoteOnOffProgramChange(ch, pitch, loudness, _options.BelowBidTradeSound);
                    // Set even if the name did not resolve and nothing was sent. The next at-bid
                    // trade then still runs the bid combo handler.
                    _programChangeBid = true;
                }
                else
                {
                    SendNoteOnOff(ch, pitch, loudness);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void AboveAskTradeSound(Channel ch, Pitch pitch, int loudness)
        {
            try
            {
                // Mirror of BelowBidTradeSound for trades above the offer, using _aboveOfferSound,
                // AboveOfferTradeSound and _programChangeOffer.
                if (_aboveOfferSound)
                {
                    SendNoteOnOffProgramChange(ch, pitch, loudness, _options.AboveOfferTradeSound);
                    _programChangeOffer = true;
                }
                else
                {
                    SendNoteOnOff(ch, pitch, loudness);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Sends a note-on that schedules its own note-off NoteDuration later on _clock. It does
        /// not change the channel's program, so the note plays with whatever program the channel
        /// already holds.
        /// </summary>
        private void SendNoteOnOff(Channel ch, Pitch pitch, int loudness)
        {
            try
            {
                new NoteOnOffMessage(_soundOutputDevice, ch, pitch, loudness, _clock.Time, _clock, NoteDuration).SendNow();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Changes the channel's program and then plays a note. Alert keys supply both the program
        /// and the note from AlertLookups. Any other name is looked up by exact text in
        /// comboBoxAlertSound, whose item index is used as the program, and the caller's pitch is
        /// kept.
        /// </summary>
        private void SendNoteOnOffProgramChange(Channel ch, Pitch pitch, int loudness, string sound)
        {
            try
            {
                bool isAlert = IsAlert(sound);

                // FindStringExact returns -1 when no item matches exactly. In that case both the
                // program change and the note are skipped.
                int programId = isAlert ? AlertLookups[sound].Program : comboBoxAlertSound.FindStringExact(sound);
                if (programId >= 0)
                {
                    // The program change is stamped with _clock2.Time, while the note below uses
                    // _clock.Time and _clock. The program change is sent first, so the note sounds
                    // with the new program.
                    new ProgramChangeMessage(_soundOutputDevice, ch, (Instrument)programId, _clock2.Time).SendNow();

                    // For an alert key, the caller's pitch is replaced by the lookup note. For
                    // example, a lookup note of 64 plays pitch 64 whatever pitch was passed in.
                    int p = isAlert ? AlertLookups[sound].Note : (int)pitch;
                    new NoteOnOffMessage(_soundOutputDevice, ch, (Pitch)p, loudness, _clock.Time, _clock, NoteDuration).SendNow();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays a single price-alert sound on _noteChanAlerts or the percussion channel, chosen by
        /// SoundMode and _alertSoundIndex.
        /// </summary>
        private void PlayPriceAlert(Pitch pitch, int loudness)
        {
            try
            {
                if (_options.SoundMode != Soundfont.DorvoLor)
                {
                    // MIDI programs run from 0 to 127, so any index in that range is used directly
                    // as an instrument. Larger indexes take the percussion branch.
                    if (_alertSoundIndex <= 127)
                    {
                        // The message is built before the program change but sent after it, so the
                        // note always starts under the new program.
                        var msg = new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, pitch, loudness, _clock.Time, _clock, _alertDuration);
                        _soundOutputDevice.SendProgramChange(_noteChanAlerts, (Instrument)_alertSoundIndex);
                        msg.SendNow();
                    }
                    else
                    {
                        // The offset maps indexes above 127 down into the percussion range. For
                        // example, index 130 gives 37, which is used both as the program value and
                        // as the Percussion value.
                        int perc = _alertSoundIndex - 93;
                        // Channel 10 is the General MIDI percussion channel, so this path ignores
                        // _noteChanAlerts.
                        _soundOutputDevice.SendProgramChange(Channel.Channel10, (Instrument)perc);
                        // Sent immediately with time 0. No note-off or duration is scheduled for
                        // the hit.
                        new PercussionMessage(_soundOutputDevice, (Percussion)perc, loudness, 0f).SendNow();
                    }
                }
                else
                {
                    // In DorvoLor mode, a non-negative _alertAlertIndex replaces the caller's
                    // pitch. For example, 72 plays pitch 72, and -1 keeps the pitch passed in.
                    var msg = new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, _alertAlertIndex > -1 ? (Pitch)_alertAlertIndex : pitch, loudness, _clock.Time, _clock, _alertDuration);
                    // Unlike the other branch, this one sends _alertSoundIndex as a program with
                    // no 127 check.
                    _soundOutputDevice.SendProgramChange(_noteChanAlerts, (Instrument)_alertSoundIndex);
                    msg.SendNow();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Reads a combo box's SelectedIndex from any thread. It marshals the read onto the UI
        /// thread with Invoke when called from another thread, because WinForms controls must be
        /// read on their own thread.
        /// </summary>
        public int SafeValue(ComboBox box)
        {
            // This value is returned if the read throws, so a failure is indistinguishable from
            // selecting the first item. An empty selection still comes back as -1 from
            // SelectedIndex.
            int value = 0;
            try
            {
                if (box.InvokeRequired)
                {
                    // Invoke blocks until the delegate has run, so value is set before the return
                    // below.
                    this.Invoke((MethodInvoker)delegate { value = box.SelectedIndex; });
                }
                else
                {
                    value = box.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return value;
        }

        /// <summary>
        /// Takes a raw event code with its price and size. It updates the last-known bid or ask,
        /// then queues the event for squawk playback and inside-market processing when those
        /// features are on.
        /// </summary>
        public void UpdateDepthData(int insideEvent, double eventPrice, int vol)
        {
            try
            {
                // The int is cast without a range check. A code with no matching enum member
                // matches no case below, so only the queueing steps apply to it.
                var insideMarketEvent = (InsideMarketEvent)insideEvent;

                // Events that are not listed, such as trade announcements, leave the stored bid
                // and ask unchanged.
                switch (insideMarketEvent)
                {
                    case InsideMarketEvent.NewHigherBid:
                    case InsideMarketEvent.NewLowerBid:
                    case InsideMarketEvent.BidUpdate:
                        _lastBidPrice = eventPrice;
                        _lastBidVol = vol;
                        break;
                    case InsideMarketEvent.NewLowerOffer:
                    case InsideMarketEvent.NewHigherOffer:
                    case InsideMarketEvent.OfferUpdate:
                        _lastAskPrice = eventPrice;
                        _lastAskVol = vol;
                        break;
                }

                // The raw int code is queued only for codes 1 through 29, with squawk on and not
                // silenced. Codes 0, 30 and above are never queued here.
                if (_options.Squawk != SquawkMode.Off && !_silence && insideEvent > 0 && insideEvent < 30)
                {
                    // _padLock guards _squawkEventList, so every other reader or writer of that
                    // list needs the same lock.
                    lock (_padLock)
                    {
                        _squawkEventList.Add(insideEvent);
                    }
                }

                // The update is queued when either the inside-market display or a volume alert
                // mode above Off needs it. It is skipped only when both are off.
                if (_options.InsideMarketEnabled || (_options.BidOfferAlertSettings.VolumeAlertMode > VolumeAlertMode.Off))
                {
                    var upd = new InsideMarketUpdate() { Event = (InsideMarketEvent)insideEvent, Price = eventPrice, Volume = vol };

                    // A separate lock from _padLock, so squawk and inside-market producers do not
                    // block each other.
                    lock (_insideMarketLock)
                    {
                        _insideMarketUpdateList.Enqueue(upd);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Clears one price row's volume profile. It gives the row a fresh AnimationCell in the
        /// current _equalizerMode and sets its volume to 0. An out-of-range index throws inside the
        /// try and is only logged.
        /// </summary>
        private void ResetVpAtPrice(int lastIndex)
        {
            try
            {
                var a = new AnimationCell() { Mode = _equalizerMode };
                _priceList[lastIndex].Equalizer = a;
                _priceList[lastIndex].Volume = 0;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays a tune chosen by a numeric type, from 1 to 8, mostly by scheduling messages on
        /// _clock relative to its current time. Any other type does nothing.
        /// </summary>
        public void ScheduleEventTune(int type)
        {
            try
            {
                // Returns before touching the clock when the MIDI output device is closed or sound
                // is disabled. In that case no messages are scheduled, and the clock is not
                // started.
                if (!(SoundOutputDevice.Instance.MidiOutputDevice.IsOpen)) return;
	            if (!_enableSound) return; // Return early with option
	            // Scheduled messages only fire while the clock runs, so the clock is started
	            // before the current time is read.
	            if (!_clock.IsRunning)
                    _clock.Start();
                float time = _clock.Time;
                switch (type)
                {
                    case 1:
                        //recentred algo
                        switch(_options.CenterAlertMode)
                        {
                            case RecenterAlert.AlertSound:

                                // The same lookup key is used twice, for both the program and the
                                // note. It depends on _recenterFromLow: CenterAlertSound when that
                                // is true, CenterAlertSoundLift otherwise.
                                _clock.Schedule(new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)AlertLookups[_recenterFromLow ? _options.CenterAlertSound : _options.CenterAlertSoundLift].Program, time));
                                _clock.Schedule(new NoteOnMessage(_soundOutputDevice, _noteChanAlerts, (Pitch)AlertLookups[_recenterFromLow ? _options.CenterAlertSound : _options.CenterAlertSoundLift].Note, _options.GlobalVolume, time));
                                // At time + 100, the alert channel's program is switched back to
                                // the alert combo's program, so later alerts on that channel are
                                // not left on the recenter sound.
                                _clock.Schedule(new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)GetProgram(comboBoxAlertSound), time + 100));
                                // The callback is due at the same moment as the program restore.
                                _clock.Schedule(new CallbackMessage(CallbackHandlerClock1, time + 100.0f));
                                break;
                            case RecenterAlert.LastTrade:

                                // Nothing is played here. The announcement is left to whatever
                                // CallbackHandlerClock1 does when the callback fires.
                                _priceToAnnounce = InsideMarketEvent.TradePriceAnnounce;
                                _clock.Schedule(new CallbackMessage(CallbackHandlerClock1, time + 100.0f));
                                break;
                            case RecenterAlert.Legacy:
                                PlayAutoCenterAlert(time);
                                break;

                        }
                        break;
                    case 2:
                        //release scale algo
                        //note duration is the time between each note
                        //max pitch / resistance/ gun -- bid sound
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(_maxPitch), _options.GlobalVolume, time + 10, _clock,_noteDuration));
                        //max pitch trigger -- ask sound
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(_maxPitch), _options.GlobalVolume, time + _noteDuration + 10, _clock, _noteDuration));
                        //min pitch / resistance/ gun -- bid sound
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(_minPitch), _options.GlobalVolume, time + _noteDuration + _noteDuration + 10, _clock, _noteDuration));
                        //min pitch / resistance/ gun -- ask sound
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(_minPitch), _options.GlobalVolume, time + _noteDuration + _noteDuration + _noteDuration + 10, _clock, _noteDuration));
                        break;
                    case 3:
                        //bid
                        PlaySoundSample("bid");
                        break;
                    case 4:
                        //interval algo
                        PlaySoundSample("interval");
                        break;
                    case 5:
                        //midpoint algo aka recentre
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, Pitch.C4, _options.GlobalVolume, time + 10 + _noteDuration, _clock,_noteDuration));
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, Pitch.C4, _options.GlobalVolume, time + 10 + _noteDuration + _noteDuration, _clock, _noteDuration));
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, Pitch.C4, _options.GlobalVolume, time + 10 + _noteDuration + _noteDuration + _noteDuration, _clock, _noteDuration));
                        _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, Pitch.C4, _options.GlobalVolume, time + 10 + _noteDuration + _noteDuration + _noteDuration + _noteDuration, _clock, _noteDuration));
                        break;
                    case 6:
                        //alert algo
                        if (_alertSoundIndex <= 127)
                        {
                            PlaySoundSample("alert1");
                        }
                        else
                        {
                            // Same offset as PlayPriceAlert. For example, index 130 gives
                            // Percussion 37.
                            int percussion = _alertSoundIndex - 93;
                            //c4
                            _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume, time));
                            _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume,
                                                                  time + _noteDuration + 10));
                            _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume,
                                                                  time + _noteDuration + _noteDuration + 10));
                            _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume,
                                                                  time + _noteDuration + _noteDuration + _noteDuration +10));
                        }
                        break;
                    case 7:
                        //offer
                        PlaySoundSample("ask");
                        break;
                    case 8:
                        //algo auto center aka rebar
                        if (_options.SoundMode == Soundfont.DorvoLor)
                        {
                            // DorvoLor mode plays one note on the alert channel, using
                            // _alertAlertIndex when it is non-negative and 60 otherwise. Its
                            // callback is due as that note's duration ends.
                            _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, (Pitch)(_alertAlertIndex > -1 ? _alertAlertIndex : 60), _options.GlobalVolume , time, _clock, _alertDuration));
                            _clock.Schedule(new CallbackMessage(CallbackHandlerClock1, time + _alertDuration));
                        }
                        else
                        {
                            PlayAutoCenterAlert(time);
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Schedules the multi-note auto-center alert on _clock from the given start time, then a
        /// CallbackHandlerClock1 callback once the sequence is done.
        /// </summary>
        private void PlayAutoCenterAlert(float fTime)
        {
            try
            {
                //If we are dealing with an actual midi instrument rather than a percussion set or device like a keyboard
                if (_alertSoundIndex <= 127)
                {
					// The program change is due at fTime + 10, and the first note waits one
					// further _alertDuration, so the program is in place well before any note.
					_clock.Schedule(new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)_alertSoundIndex, fTime + 10)); //c4
                    // With _alertDuration 300, the three C4 notes start at fTime + 310, 610 and
                    // 910.
                    _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, Pitch.C4, _options.GlobalVolume, fTime + 10 + _alertDuration, _clock, _alertDuration));
					_clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, Pitch.C4, _options.GlobalVolume, fTime + 10 + _alertDuration + _alertDuration, _clock, _alertDuration));
					//page 04 of http://www.midi.org/techspecs/midimessages.php
					_clock.Schedule(new ControlChangeMessage(_soundOutputDevice, _noteChanAlerts, Midi.Control.SustainPedal, 127, fTime + 10 + _alertDuration + _alertDuration + _alertDuration));
					// The sustain pedal goes on as the third note starts, at fTime + 10 + 3 ×
					// _alertDuration, so that note keeps ringing until the pedal is released.
					_clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, Pitch.C4, _options.GlobalVolume, fTime + 10 + _alertDuration + _alertDuration + _alertDuration, _clock, _alertDuration));
					// Value 0 lifts the pedal one _alertDuration later. Without it, the channel
					// would keep sustaining later notes.
					_clock.Schedule(new ControlChangeMessage(_soundOutputDevice, _noteChanAlerts, Midi.Control.SustainPedal, 0, fTime + 10 + _alertDuration + _alertDuration + _alertDuration + _alertDuration));
					// Scheduled for the same moment the pedal lifts, so the callback comes after
					// the last note has been released.
					_clock.Schedule(new CallbackMessage(CallbackHandlerClock1, fTime + 10 + _alertDuration + _alertDuration + _alertDuration + _alertDuration));
                }
                else
                {
                    // Same offset as the other percussion paths. Here the three hits are one
                    // _alertDuration apart, with the callback due one step after the last hit.
                    int percussion = _alertSoundIndex - 93;
                    _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume, fTime + 10)); //c4
                    _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume,
                                                          fTime + 10 + _alertDuration));
                    _clock.Schedule(new PercussionMessage(_soundOutputDevice, (Percussion) percussion, _options.GlobalVolume,
                                                          fTime + 10 + _alertDuration + _alertDuration));
                    _clock.Schedule(new CallbackMessage(CallbackHandlerClock1,
                                                        fTime + 10 + _alertDuration + _alertDuration + _alertDuration));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays a five-note figure on one channel: 60 − th, 60, 60 + th, 60, 60 − th. Each note
        /// goes through PitchCheck and is spaced _noteDuration apart, after a program change.
        /// </summary>
        private void PlaySoundSample(string sound)
        {
            try
            {
                int pitchV = 60;
                float time = _clock.Time;
                // Only "interval" uses the _interval setting as the step. Every other sound uses
                // 3, so for example "bid" plays 57, 60, 63, 60, 57.
                int th = sound.Equals("interval") ? (int)_interval : 3;

                Channel chan;
                Instrument instr;
                switch (sound)
                {
                    case "bid":
                        chan = _noteChanBid;
                        instr = (Instrument)_tradeBidSoundIndex;
                        break;
                    case "ask":
                        chan = _noteChanAsk;
                        instr = (Instrument)_tradeAskSoundIndex;
                        break;
                    case "alert1":
                        chan = _noteChanAlerts;
                        instr = (Instrument)_alertSoundIndex;
                        break;
                    // Any other name, including "interval", uses the bid channel and the bid trade
                    // instrument.
                    default:
                        chan = _noteChanBid;
                        instr = (Instrument)_tradeBidSoundIndex;
                        break;
                }
                // The program change is due at time and the first note at time + 10, so the
                // instrument is set before the notes start.
                _clock.Schedule(new ProgramChangeMessage(_soundOutputDevice, chan, instr, time));
                _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, chan, PitchCheck(pitchV - th), _options.GlobalVolume, time + 10, _clock,_noteDuration));
                _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, chan, PitchCheck(pitchV), _options.GlobalVolume, time + _noteDuration + 10, _clock,_noteDuration));
                _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, chan, PitchCheck(pitchV + th), _options.GlobalVolume, time + _noteDuration + _noteDuration + 10, _clock, _noteDuration));
                _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, chan, PitchCheck(pitchV), _options.GlobalVolume, time + _noteDuration + _noteDuration + _noteDuration + 10, _clock, _noteDuration));
                _clock.Schedule(new NoteOnOffMessage(_soundOutputDevice, chan, PitchCheck(pitchV - th), _options.GlobalVolume, time + _noteDuration + _noteDuration + _noteDuration + _noteDuration + 10, _clock, _noteDuration));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Queues a volume alert under _volumeAlertLock, with Current and Next both set to type.
        /// Duplicates are capped per alert and mode: one pending entry for BidOfferVolume, two for
        /// other modes.
        /// </summary>
        public void SetCurrentAndNextVolumeAlert(VolumeAlert type, VolumeControlMode mode, VolumeAlert direction = VolumeAlert.None, double volume = 0, double price = 0)
        {
            try
            {
                // Nothing is queued while the device is closed or silence is on, so those alerts
                // are dropped rather than delayed.
                if (!(SoundOutputDevice.Instance.MidiOutputDevice.IsOpen) || _silence) return;

                lock (_volumeAlertLock)
                {
                    if (mode == VolumeControlMode.BidOfferVolume)
                    {
                        // The check counts entries with the same Next and Type already in the
                        // queue. A second identical bid/offer alert is dropped until the first one
                        // leaves.
                        if (_volumeAlertList.Count(x => x.Next == type && x.Type == mode) == 0)
                        {
                            _volumeAlertList.Enqueue(new VolumeAlertSchedule()
                                                         {
                                                             Current = type,
                                                             Next = type,
                                                             Type = mode,
                                                             Direction = direction,
                                                             Volume = volume,
                                                             Price = price
                                                         });
                        }
                    }
                    else
                    {
                        // Other modes allow two pending entries per alert, so a third identical
                        // request is dropped.
                        if (_volumeAlertList.Count(x => x.Next == type && x.Type == mode) < 2)
                        {
                            _volumeAlertList.Enqueue(new VolumeAlertSchedule()
                                                         {
                                                             Current = type,
                                                             Next = type,
                                                             Type = mode,
                                                             Direction = direction,
                                                             Volume = volume,
                                                             Price = price
                                                         });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Maps a scheduled alert's Next value to a sequence. Vol-at-bid/offer alerts go to
        /// PlayBidOfferAlertSequence. Increasing and decreasing alerts go to
        /// PlayVolumeAlertSequence with base pitch 60, 65 or 70 for Minimum, Middle and Maximum,
        /// and size alerts go to PlaySizeAlertSequence. Values not listed play nothing.
        /// </summary>
        private void VolumeAlertSounds(VolumeAlertSchedule type, UserOptions.VolumeSettings modeSettings, float delay = 0)
        {
            try
            {
                int pitchStep = 5;
                switch (type.Next)
                {
                    case VolumeAlert.BelowMinimumVolAtBid:
                    case VolumeAlert.BelowMinimumVolAtOffer:
                    case VolumeAlert.MinimumVolAtBid:
                    case VolumeAlert.MinimumVolAtOffer:
                    case VolumeAlert.MediumVolAtBid:
                    case VolumeAlert.MediumVolAtOffer:
                    case VolumeAlert.MaximumVolAtBid:
                    case VolumeAlert.MaximumVolAtOffer:

                        // These cases ignore modeSettings and delay. PlayBidOfferAlertSequence
                        // takes its levels from _options.BidOfferAlertSettings and its timing from
                        // _clock2.
                        PlayBidOfferAlertSequence(type);

                        break;
                    case VolumeAlert.MinimumIncreasing:
                        // Increasing alerts pass true, and their Selling variants add a second
                        // true. The rest of each call matches the non-Selling case.
                        PlayVolumeAlertSequence(modeSettings, delay, 60, modeSettings.MinimumSoundLevel, true);
                        break;
                    case VolumeAlert.MinimumIncreasingSelling:
                        PlayVolumeAlertSequence(modeSettings, delay, 60, modeSettings.MinimumSoundLevel, true, true);
                        break;
                    case VolumeAlert.MiddleIncreasing:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep, modeSettings.MiddleSoundLevel, true);
                        break;
                    case VolumeAlert.MiddleIncreasingSelling:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep, modeSettings.MiddleSoundLevel, true, true);
                        break;
                    case VolumeAlert.MaximumIncreasing:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep + pitchStep, modeSettings.MaximumSoundLevel, true);
                        break;
                    case VolumeAlert.MaximumIncreasingSelling:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep + pitchStep, modeSettings.MaximumSoundLevel, true, true);
                        break;
                    case VolumeAlert.MinimumDecreasing:
                        // Each decreasing alert plays one level below its increasing twin: Maximum
                        // uses Middle, Middle uses Minimum, and Minimum uses two thirds of
                        // Minimum. Multiplying before dividing keeps the fraction, so a level of
                        // 90 gives 60.
                        PlayVolumeAlertSequence(modeSettings, delay, 60, (modeSettings.MinimumSoundLevel * 2 / 3));
                        break;
                    case VolumeAlert.MinimumDecreasingSelling:
                        PlayVolumeAlertSequence(modeSettings, delay, 60, (modeSettings.MinimumSoundLevel * 2 / 3), false, true);
                        break;
                    case VolumeAlert.MiddleDecreasing:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep, (modeSettings.MinimumSoundLevel));
                        break;
                    case VolumeAlert.MiddleDecreasingSelling:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep, (modeSettings.MinimumSoundLevel), false, true);
                        break;
                    case VolumeAlert.MaximumDecreasing:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep + pitchStep, modeSettings.MiddleSoundLevel);
                        break;
                    case VolumeAlert.MaximumDecreasingSelling:
                        PlayVolumeAlertSequence(modeSettings, delay, 60 + pitchStep + pitchStep, modeSettings.MiddleSoundLevel, false, true);
                        break;
                    case VolumeAlert.BelowMinimumSizeAtBid:
                    case VolumeAlert.BelowMinimumSizeBelowBid:
                        // Bid-side size alerts pass true and offer-side ones leave it out. The at
                        // and beyond variants of each size share a case, and type.Current is
                        // passed through.
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MinimumSoundLevel * 2 / 3, true);
                        break;
                    case VolumeAlert.MinimumSizeAtBid:
                    case VolumeAlert.MinimumSizeBelowBid:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MinimumSoundLevel, true);
                        break;
                    case VolumeAlert.MediumSizeAtBid:
                    case VolumeAlert.MediumSizeBelowBid:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MiddleSoundLevel, true);
                        break;
                    case VolumeAlert.MaximumSizeAtBid:
                    case VolumeAlert.MaximumSizeBelowBid:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MaximumSoundLevel, true);
                        break;
                    case VolumeAlert.BelowMinimumSizeAtOffer:
                    case VolumeAlert.BelowMinimumSizeAboveOffer:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MinimumSoundLevel * 2 / 3);
                        break;
                    case VolumeAlert.MinimumSizeAtOffer:
                    case VolumeAlert.MinimumSizeAboveOffer:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MinimumSoundLevel);
                        break;
                    case VolumeAlert.MediumSizeAtOffer:
                    case VolumeAlert.MediumSizeAboveOffer:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MiddleSoundLevel);
                        break;
                    case VolumeAlert.MaximumSizeAtOffer:
                    case VolumeAlert.MaximumSizeAboveOffer:
                        PlaySizeAlertSequence(delay, pitchStep, type.Current, modeSettings.MaximumSoundLevel);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays a bid/offer volume alert on the alert channel using _clock2. Next picks bid or
        /// offer, and Direction picks the base pitch, the level and whether the second note rises
        /// or falls. The method always ends by scheduling CallbackHandlerClockVolumeAlertEvents,
        /// unless it hands off to ScheduledAlert in OneOff mode or throws.
        /// </summary>
        private void PlayBidOfferAlertSequence(VolumeAlertSchedule alertType)
        {
            try
            {
                var alertChannel = _noteChanAlerts;
                int alertDuration = _alertDuration;
                // Taken once, so both notes and the callback are timed from the same moment.
                float baseTimePitch = _clock2.Time;
                int callbackOffset = 0;
                bool bid = false;
                Pitch vbase = Pitch.C4;
                int pitchStep = 5;
                int pitchVol = 0;
                bool asc = false;

                switch (alertType.Next)
                {
                    case VolumeAlert.BelowMinimumVolAtBid:
                    case VolumeAlert.MinimumVolAtBid:
                    case VolumeAlert.MediumVolAtBid:
                    case VolumeAlert.MaximumVolAtBid:
                        bid = true;
                        break;
                }
                // A Direction not listed here leaves C4, level 0 and a falling second note.
                switch (alertType.Direction)
                {
                    case VolumeAlert.MinimumIncreasing:
                        vbase = Pitch.C4;
                        pitchVol = _options.BidOfferAlertSettings.MinimumSoundLevel;
                        asc = true;
                        break;
                    case VolumeAlert.MiddleIncreasing:
                        // Adding an int to a Pitch gives a Pitch. With a step of 5, Middle is
                        // pitch 65 and Maximum is pitch 70.
                        vbase = (Pitch)60 + pitchStep;
                        pitchVol = _options.BidOfferAlertSettings.MiddleSoundLevel;
                        asc = true;
                        break;
                    case VolumeAlert.MaximumIncreasing:
                        vbase = (Pitch)60 + pitchStep + pitchStep;
                        pitchVol = _options.BidOfferAlertSettings.MaximumSoundLevel;
                        asc = true;
                        break;
                    case VolumeAlert.MaximumDecreasing:
                        vbase = (Pitch)60 + pitchStep + pitchStep;
                        pitchVol = _options.BidOfferAlertSettings.MaximumSoundLevel;
                        break;
                    case VolumeAlert.MiddleDecreasing:
                        vbase = (Pitch)60 + pitchStep;
                        pitchVol = _options.BidOfferAlertSettings.MiddleSoundLevel;
                        break;
                    case VolumeAlert.MinimumDecreasing:
                        vbase = Pitch.C4;
                        pitchVol = _options.BidOfferAlertSettings.MinimumSoundLevel;
                        break;
                }
                // Bid alerts use BidAlertSound and offer alerts use the volume alert sound. An
                // empty or null name falls back to the matching trade sound.
                var alertSound = bid ? _options.BidAlertSound : _options.BidOfferAlertSettings.VolumeAlertSound;
                if (string.IsNullOrEmpty(alertSound))
                {
                    alertSound = bid ? TradeBidSound : TradeAskSound;
                }
                //if we don't do this, in a race condition, the note will not get shut off leading to the alert sound and the price notes playing over the top of each other
                //adding 20ms is more than enough time for tha to happen before the note off message is sent, then the next alert can resume with a new note
                //even if you did change the timings, you would not notice a difference
                if (_options.BidOfferAlertSettings.VolumeAlertMode == VolumeAlertMode.OneOff)
                {
                    // OneOff mode hands the whole alert to ScheduledAlert and returns, so no
                    // program change or callback is scheduled here.
                    ScheduledAlert(alertSound, pitchVol, true);
                    return;
                }
                bool isAlert = IsAlert(alertSound);

                // Resolved the same way as in SendNoteOnOffProgramChange: either the alert
                // lookup's program or the exact combo index.
                int programId = isAlert ? AlertLookups[alertSound].Program : comboBoxAlertSound.FindStringExact(alertSound);

                //race condition prevention
                if (programId >= 0)
                {
                    // Sent immediately rather than scheduled, so the program is already set when
                    // the first scheduled note fires at baseTimePitch.
                    new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)programId, _clock2.Time).SendNow();
                }
                else
                {
                    // An unresolved sound still schedules the callback at once, so whatever waits
                    // on that callback is not left hanging.
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, _clock2.Time));
                    return; // Should NEVER happen
                }
                if (isAlert)
                {
                    // An alert key plays its fixed note with only a note-on. The callback is due
                    // at once, since callbackOffset is 0.
                    new NoteOnMessage(_soundOutputDevice, alertChannel, (Pitch)AlertLookups[alertSound].Note, pitchVol, _clock2.Time).SendNow();
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, baseTimePitch + callbackOffset));
                }
                else
                {
                    if (asc)
                    {
                        // With alertDuration 300 and _interval 4, a rising alert plays vbase from
                        // base to base + 300, then vbase + 4 from base + 320. The callback is due
                        // at base + 300.
                        _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, alertChannel, PitchCheck((int)vbase), pitchVol, baseTimePitch, _clock2, alertDuration));
                        _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, alertChannel, PitchCheck((int)vbase + (int)_interval), pitchVol, baseTimePitch + 20.0f + alertDuration, _clock2, alertDuration));
                        _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, baseTimePitch + alertDuration + callbackOffset));
                    }
                    else
                    {
                        // The falling twin plays the second note at vbase − _interval, with the
                        // same timing and callback.
                        _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, alertChannel, PitchCheck((int)vbase), pitchVol, baseTimePitch, _clock2, alertDuration));
                        _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, alertChannel, PitchCheck((int)vbase - (int)_interval), pitchVol, baseTimePitch + 20.0f + alertDuration, _clock2, alertDuration));
                        _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, baseTimePitch + alertDuration + callbackOffset));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here is logged. No callback is scheduled on this path.
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
