/*
 * Turns market events and volume alerts into sound, either as MIDI notes and instrument changes on
 * the `_clock2` scheduler through `_soundOutputDevice`, or as named voice clips passed to
 * `Squawk`, `SquawkPrice` and `SquawkVolume`. Volume and size alerts either hand off to
 * `ScheduledAlert` in one-off mode or play a short two-note figure, then schedule
 * `CallbackHandlerClockVolumeAlertEvents`. Bid/ask events play short interval patterns and then
 * schedule `CallbackHandlerClockSquawkEvents`, so each callback's timing follows from the note
 * timings. Spoken prices are built in `SquawkPriceEngine`, which shares `_inhibitHandle` across
 * calls to drop a repeated handle and clears `_squawkActive` when it gives up. Each method catches
 * and logs its own exceptions, so callers never see a failure.
 */
using System;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using Midi;
using DorvoLor.Logger.Logging;
// ReSharper disable LocalizableElement

namespace DorvoLor.Lib

{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Plays a volume alert as a two-note figure rising or falling by `_interval` from `pitch`,
        /// or as one note from the `AlertLookups` table, then schedules
        /// `CallbackHandlerClockVolumeAlertEvents` after the figure plus `delay`.
        /// </summary>
        private void PlayVolumeAlertSequence(UserOptions.VolumeSettings settings, float delay, int pitch, int volume, bool increasing = true, bool deltaNegative = false)
        {
            try
            {
                var noteChan = _noteChanAlerts;
                int duration = _alertDuration;
                float time = _clock2.Time;
                // `deltaNegative` picks the selling sound, otherwise the normal sound; either one
                // falls back to `AlertSound` when unset or empty.
                var alert = deltaNegative
                    ? string.IsNullOrEmpty(settings.VolumeAlertSellingSound) ? AlertSound : settings.VolumeAlertSellingSound
                    : string.IsNullOrEmpty(settings.VolumeAlertSound) ? AlertSound : settings.VolumeAlertSound;

                // One-off mode hands the whole alert to `ScheduledAlert` and schedules no callback
                // here.
                if (settings.VolumeAlertMode == VolumeAlertMode.OneOff)
                {
                    ScheduledAlert(alert, volume, true);
                    return;
                }

                var isAlert = IsAlert(alert);
                // A table alert supplies its own program number. Any other name is looked up by
                // its position in the sound combo box, and that position is used as the General
                // MIDI instrument number. A name not in the list gives -1.
                int index = isAlert ? AlertLookups[alert].Program : comboBoxAlertSound.FindStringExact(alert);

                if (index >= 0)
                {
                    new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)index, _clock2.Time).SendNow();
                }
                else
                {
                    // With no instrument found, nothing is played, but the callback is still
                    // scheduled at the current time so its handler runs.
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, _clock2.Time));
                    return;
                }

                if (isAlert)
                    {
                    // Table alerts send a single note-on with the table's note and no matching
                    // note-off. Only `delay` separates it from the callback.
                    new NoteOnMessage(_soundOutputDevice, noteChan, (Pitch)AlertLookups[alert].Note, volume, _clock2.Time).SendNow();
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, time + delay));
                }
                else if (increasing)
                {
                    // Rising figure: the second note starts 20 units after the first ends. For
                    // example, time 1000, duration 100 and delay 250 give notes at 1000 and 1120
                    // and the callback at 1350. The callback time leaves out the 20-unit gap.
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, noteChan, PitchCheck(pitch), volume, time, _clock2, duration));
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, noteChan, PitchCheck(pitch + (int)_interval), volume, time + 20 + duration, _clock2, duration));
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, time + duration + delay));
                }
                else
                {
                    // Same timing as the rising figure, but the second note is `_interval` lower.
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, noteChan, PitchCheck(pitch), volume, time, _clock2, duration));
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, noteChan, PitchCheck(pitch - (int)_interval), volume, time + 20 + duration, _clock2, duration));
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, time + duration + delay));
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. Any messages scheduled before the failure stay
                // scheduled.
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays a time-and-sales size alert whose base note moves away from C4 by multiples of
        /// `interval`, depending on size and side, then a second note `_interval` up at the bid or
        /// down at the offer.
        /// </summary>
        private void PlaySizeAlertSequence(float delay, int interval, VolumeAlert size, int volume, bool atBid = true)
        {
            try
            {
                var duration = _noteDuration;
                var playTime = _clock2.Time;
                // This relies on `VolumeAlert` declaration order. Values at or above
                // `BelowMinimumSizeBelowBid` use the below-bid and above-offer trade sounds. Lower
                // values use the hit-alert and time-and-sales sounds.
                var bidSideSound = size >= VolumeAlert.BelowMinimumSizeBelowBid ? _options.BelowBidTradeSound : _options.HitAlertSound;
                var offerSideSound = size >= VolumeAlert.BelowMinimumSizeBelowBid ? _options.AboveOfferTradeSound : _options.TimeSalesVolumeSettings.VolumeAlertSound;
                var selectedSound = atBid ? bidSideSound : offerSideSound;

                // One-off mode, with the same empty-name fallback to `TradeBidSound` or
                // `TradeAskSound`, goes to `ScheduledAlert` and schedules no callback.
                if (_options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.OneOff)
                {
                    if (string.IsNullOrEmpty(selectedSound))
                        selectedSound = atBid ? TradeBidSound : TradeAskSound;

                    ScheduledAlert(selectedSound, volume, true);
                    return;
                }

                if (string.IsNullOrEmpty(selectedSound))
                    selectedSound = atBid ? TradeBidSound : TradeAskSound;

                var isAlert = IsAlert(selectedSound);
                // The index lookup matches `PlayVolumeAlertSequence`. An unknown name schedules
                // only the callback and returns.
                int index = isAlert ? AlertLookups[selectedSound].Program : comboBoxAlertSound.FindStringExact(selectedSound);

                if (index >= 0)
                {
                    new ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Instrument)index, _clock2.Time).SendNow();
                }
                else
                {
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, _clock2.Time));
                    return;
                }

                // Table alerts keep the table note. Instrument sounds start from C4 and are
                // shifted by the size switch below.
                var alertNote = isAlert ? AlertLookups[selectedSound].Note : (int)Pitch.C4;

                if (!isAlert)
                {
                    // Bid-side sizes step down in pitch as size grows: below minimum +interval,
                    // minimum 0, medium −interval, maximum −2·interval. Offer-side sizes step up:
                    // −interval, 0, +interval, +2·interval. With interval 4, `MaximumSizeAtBid` is
                    // C4−8 and `MaximumSizeAtOffer` is C4+8. Sizes not listed stay at C4.
                    switch (size)
                    {
                        case VolumeAlert.BelowMinimumSizeAtBid:
                        case VolumeAlert.BelowMinimumSizeBelowBid:
                            alertNote = (int)Pitch.C4 + interval;
                            break;
                        case VolumeAlert.MinimumSizeAtBid:
                        case VolumeAlert.MinimumSizeBelowBid:
                            alertNote = (int)Pitch.C4;
                            break;
                        case VolumeAlert.MediumSizeAtBid:
                        case VolumeAlert.MediumSizeBelowBid:
                            alertNote = (int)Pitch.C4 - interval;
                            break;
                        case VolumeAlert.MaximumSizeAtBid:
                        case VolumeAlert.MaximumSizeBelowBid:
                            alertNote = (int)Pitch.C4 - (interval * 2);
                            break;
                        case VolumeAlert.BelowMinimumSizeAtOffer:
                        case VolumeAlert.BelowMinimumSizeAboveOffer:
                            alertNote = (int)Pitch.C4 - interval;
                            break;
                        case VolumeAlert.MinimumSizeAtOffer:
                        case VolumeAlert.MinimumSizeAboveOffer:
                            alertNote = (int)Pitch.C4;
                            break;
                        case VolumeAlert.MediumSizeAtOffer:
                        case VolumeAlert.MediumSizeAboveOffer:
                            alertNote = (int)Pitch.C4 + interval;
                            break;
                        case VolumeAlert.MaximumSizeAtOffer:
                        case VolumeAlert.MaximumSizeAboveOffer:
                            alertNote = (int)Pitch.C4 + (interval * 2);
                            break;
                    }
                }

                // The switch uses the `interval` parameter, but the second note moves by the
                // `_interval` field. For table alerts it moves by `Unison`, so the same note
                // repeats.
                if (atBid)
                {
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, PitchCheck(alertNote), volume, playTime, _clock2, duration));
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, PitchCheck(alertNote + (int)(isAlert ? Interval.Unison : _interval)), volume, playTime + 20 + duration, _clock2, duration));
                    // The callback waits for both notes, the 20-unit gap and `delay`. Play time 0,
                    // duration 100 and delay 50 give notes at 0 and 120 and the callback at 270.
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, playTime + 20 + duration + duration + delay));
                }
                else
                {
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, PitchCheck(alertNote), volume, playTime, _clock2, duration));
                    _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAlerts, PitchCheck(alertNote - (int)(isAlert ? Interval.Unison : _interval)), volume, playTime + 20 + duration, _clock2, duration));
                    _clock2.Schedule(new CallbackMessage(CallbackHandlerClockVolumeAlertEvents, playTime + 20 + duration + duration + delay));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Plays the bid/ask event pattern on the MIDI clock, or voice clips when the DorvoLor
        /// soundfont and voice are enabled. A time of 0 means now. Nothing happens while the MIDI
        /// output is closed.
        /// </summary>
        public void ScheduleSquawk(InsideMarketEvent type, float time = 0, bool tuneSeq = false)
        {
            try
            {
                // `note` is the base pitch for every interval pattern below. Pitches built from it
                // go through `PitchCheck` before sending.
                int note = (int)_notePitch;

                // A closed MIDI output ends the call before any voice clip or callback is
                // scheduled.
                if (!SoundOutputDevice.Instance.MidiOutputDevice.IsOpen)
                    return;

                // The `EPSILON` comparison treats any near-zero float as "now" and replaces it
                // with the clock's current time.
                if (Math.Abs(time) < EPSILON)
                    time = _clock2.Time;

                if (_options.SoundMode == Soundfont.DorvoLor && _options.EnableBidAskVoice)
                {
                    // The voice path replaces the MIDI patterns entirely and schedules no squawk
                    // callback here.
                    DorvoLorSquawk(type);
                    return;
                }

                // With `SquawkUseTradeSoundVolume` set, squawks follow the running trade-sound
                // volume in `_globalVolume`. Otherwise they use the configured global volume.
                var volume = _options.SquawkUseTradeSoundVolume ? _globalVolume : _options.GlobalVolume;

                switch (type)
                {
                    case InsideMarketEvent.BidPriceAnnounce:

                        // A configured alert index is sent directly as the note number on the bid
                        // channel. In both price-announce cases the callback is timed from the
                        // clock's current time plus 70, not from `time`.
                        if (_bidAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanBid, (Pitch)_bidAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 70));
                        }
                        else
                        {
                            // The bid note comes from `GetBidPitch`, which takes the price's
                            // `Range` by ref and is sent at once, not queued on the clock.
                            var range = Range(_lastBidPrice);
                            new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, GetBidPitch(_lastBidPrice, ref range), volume, time, _clock2, _noteDuration).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 70));
                        }
                        break;
                    case InsideMarketEvent.AskPriceAnnounce:

                        if (_askAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanAsk, (Pitch)_askAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 70));
                        }
                        else
                        {
                            var range = Range(_lastAskPrice);
                            new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, GetAskPitch(_lastAskPrice, ref range), volume, time, _clock2, _noteDuration).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 70));
                        }
                        break;
                    case InsideMarketEvent.OfferLifted:
                        int liftedPan;

                        // `GetPanValue` returns true when the speaker setting is 0. The event is
                        // then skipped completely, with no note and no callback. The pan value it
                        // outputs is not used here.
                        if (GetPanValue(_askSpeaker, out liftedPan))
                            return;

                        if (_askAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanAsk, (Pitch)_askAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 50));
                        }
                        else
                        {
                            // Offer lifted climbs in major thirds: note+4, +8 and +12. Each note
                            // starts 10 units after the previous one ends. With time 0 and
                            // duration 100, notes fall at 10, 120 and 230 and the callback at 330.
                            var third = 4;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third + third), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third + third + third), volume, time + 30 + _noteDuration + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 30 + _noteDuration + _noteDuration + _noteDuration));
                        }
                        break;
                    case InsideMarketEvent.BidTaken:
                        int takenPan;

                        if (GetPanValue(_bidSpeaker, out takenPan))
                            return;

                        if (_bidAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanBid, (Pitch)_bidAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 50));
                        }
                        else
                        {
                            // Bid taken mirrors offer lifted downward in minor thirds: note−3, −6
                            // and −9, with the same timing.
                            var third = 3;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third - third), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third - third - third), volume, time + 30 + _noteDuration + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 30 + _noteDuration + _noteDuration + _noteDuration));
                        }
                        break;
                    case InsideMarketEvent.Unknown:

                        // With bid/ask alerts disabled, no sound plays, but the callback is still
                        // scheduled 10 units later.
                        if (!_options.EnableBidAskAlert)
                        {
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 10));
                        }
                        else if (_alertAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanAlerts, (Pitch)_alertAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 70));
                        }
                        else
                        {
                            // The fallback is a five-note arc: note−3, note, note+3, note, note−3.
                            // Gaps grow by 10 each time. With time 0 and duration 100, notes start
                            // at 10, 120, 230, 340 and 450 and the callback at 570.
                            var third = 3;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note + third), volume, time + 30 + _noteDuration + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note), volume, time + 40 + _noteDuration + _noteDuration + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third), volume, time + 50 + _noteDuration + _noteDuration + _noteDuration + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 70 + _noteDuration + _noteDuration + _noteDuration + _noteDuration + _noteDuration));
                        }
                        break;
                    case InsideMarketEvent.NewBid:
                        int newBidPan;

                        // New bid checks `_askSpeaker` and plays its fallback on `_noteChanAsk`,
                        // while its alert-index branch uses the bid index and bid channel.
                        if (GetPanValue(_askSpeaker, out newBidPan))
                            return;

                        if (_bidAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanBid, (Pitch)_bidAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 50));
                        }
                        else
                        {
                            // Two rising major thirds (note+4 and +8). The callback lands when the
                            // second note ends: time 0 and duration 100 give 10, 120 and 220.
                            var third = 4;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third + third), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 20 + _noteDuration + _noteDuration));
                        }

                        break;
                    case InsideMarketEvent.NewOffer:
                        int newOfferPan;

                        // New offer checks `_bidSpeaker` and plays its alert index on the ask
                        // channel. The fallback is two falling minor thirds on the bid channel.
                        if (GetPanValue(_bidSpeaker, out newOfferPan))
                            return;

                        if (_askAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanAsk, (Pitch)_askAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 50));
                        }
                        else
                        {
                            var third = 3;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third - third), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 20 + _noteDuration + _noteDuration));
                        }
                        break;
                    case InsideMarketEvent.BidPulled:
                        int bidPulledPan;

                        if (GetPanValue(_bidSpeaker, out bidPulledPan))
                            return;

                        if (_bidAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanBid, (Pitch)_bidAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 50));
                        }
                        else
                        {
                            // Bid pulled starts one minor third lower than new offer: note−6, then
                            // −9.
                            var third = 3;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third - third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanBid, PitchCheck(note - third - third - third), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 20 + _noteDuration + _noteDuration));
                        }
                        break;
                    case InsideMarketEvent.OfferPulled:
                        int offerPulledPan;

                        if (GetPanValue(_askSpeaker, out offerPulledPan))
                            return;

                        if (_askAlertIndex >= 0)
                        {
                            new NoteOnMessage(_soundOutputDevice, _noteChanAsk, (Pitch)_askAlertIndex, volume, time).SendNow();
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 50));
                        }
                        else
                        {
                            // Offer pulled starts one major third higher than new bid: note+8,
                            // then +12.
                            var third = 4;
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third + third), volume, time + 10, _clock2, _noteDuration));
                            _clock2.Schedule(new NoteOnOffMessage(_soundOutputDevice, _noteChanAsk, PitchCheck(note + third + third + third), volume, time + 20 + _noteDuration, _clock2, _noteDuration));
                            _clock2.Schedule(new CallbackMessage(CallbackHandlerClockSquawkEvents, time + 20 + _noteDuration + _noteDuration));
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
        /// Maps a speaker setting to a MIDI pan value (0 far left, 127 far right, 63 near centre)
        /// and reports whether the speaker is off. Setting 0 returns true with pan 0. Settings 1, 2
        /// and 3 give 0, 127 and 63. Any other value gives 127. Every other path returns false.
        /// </summary>
        private static bool GetPanValue(int speaker, out int panValue)
        {
            panValue = 0;

            try
            {
                switch (speaker)
                {
                    case 0:
                        return true;
                    case 1:
                        panValue = 0;
                        break;
                    case 2:
                        panValue = 127;
                        break;
                    case 3:
                        panValue = 63;
                        break;
                    default:
                        panValue = 127;
                        break;

                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                return false;
            }
        }

        /// <summary>
        /// Voice version of `ScheduleSquawk`. Price announcements are built by `SquawkPriceEngine`,
        /// and every other event plays one fixed clip. A "Male" suffix selects the male recording,
        /// and events not listed play nothing.
        /// </summary>
        private void DorvoLorSquawk(InsideMarketEvent type)
        {
            try
            {
                var maleVoice = _options.EnableMaleVoice;

                switch (type)
                {
                    case InsideMarketEvent.BidPriceAnnounce:
                        SquawkPriceEngine(_lastBidPrice, @"Bid");
                        break;
                    case InsideMarketEvent.AskPriceAnnounce:
                        SquawkPriceEngine(_lastAskPrice, @"Offer");
                        break;
                    case InsideMarketEvent.NewBid:
                        Squawk(maleVoice ? "NewBidMale" : "NewBid");
                        break;
                    case InsideMarketEvent.NewOffer:
                        Squawk(maleVoice ? "NewOfferMale" : "NewOffer");
                        break;
                    case InsideMarketEvent.BidPulled:
                        Squawk(maleVoice ? "BidPulledMale" : "BidPulled");
                        break;
                    case InsideMarketEvent.OfferPulled:
                        Squawk(maleVoice ? "OfferPulledMale" : "OfferPulled");
                        break;
                    case InsideMarketEvent.BidTaken:
                        Squawk(maleVoice ? "BidTakenMale" : "BidTaken");
                        break;
                    case InsideMarketEvent.OfferLifted:
                        Squawk(maleVoice ? "OfferLiftedMale" : "OfferLifted");
                        break;
                    case InsideMarketEvent.Unknown:
                        Squawk(maleVoice ? "BidAskMale" : "BidAsk");
                        break;
                    case InsideMarketEvent.TradePriceAnnounce:
                        // Recentre announcements pass a configured sound name as the direction.
                        // Unless that name contains "Bid" or "Offer", `SquawkPriceEngine` speaks
                        // it first as its own clip, before the price.
                        SquawkPriceEngine(_recenterPrice, _recenterFromLow ? _options.CenterAlertSound : _options.CenterAlertSoundLift);
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Builds up to five clip names (an optional leading clip, "Handle" plus handle digits, a
        /// fraction clip, and a direction) and passes them to `SquawkPrice`. The handle is left out
        /// when it matches the one spoken last for a bid or offer.
        /// </summary>
        private void SquawkPriceEngine(double price, string direction, int volume = 0)
        {
            try
            {
                // Five slots cover the longest sequence: leading clip, Handle, handle number and
                // fraction for non-bid/offer, or Handle, number, fraction and direction for
                // bid/offer. Unused slots stay null.
                var send = new string[5];
                var c = 0;
                var isBidOffer = direction.Contains("Bid") || direction.Contains("Offer");

                var vol = volume == 0 ? _options.GlobalVolume : volume;
                if (isBidOffer)
                {
                    // For bid/offer the `volume` argument is ignored. A resulting volume of 0
                    // clears `_squawkActive` and speaks nothing.
                    vol = _options.SquawkUseTradeSoundVolume ? _globalVolume : _options.GlobalVolume;
                    if (vol == 0)
                    {
                        _squawkActive = false;
                        return;
                    }
                }

                if (!isBidOffer)
                {
                    send[c++] = direction;
                }

                // For fractional tick sizes, the handle is the last two digits of the whole part.
                // For example, 4512.25 gives whole part 4512, fraction 0.25 and handle clip "12".
                if (_tickSize < 1)
                {
                    var wholeNumber = (int)Math.Truncate(price);
                    var fraction = price - wholeNumber;
                    var handle = wholeNumber % 100;

                    // `_inhibitHandle` holds the last handle spoken. A bid or offer with the same
                    // handle skips it, while other announcements always say it and update it.
                    if (handle != _inhibitHandle || !isBidOffer)
                    {
                        send[c++] = _options.EnableMaleVoice ? "HandleM" : "Handle";
                        send[c++] = _options.EnableMaleVoice ? (wholeNumber % 100).ToString("D2") + "M" : (wholeNumber % 100).ToString("D2");
                        _inhibitHandle = handle;
                    }

                    // A whole price ends the sequence with one "Evens" clip, joined to the
                    // direction for bid/offer, for example "EvensBid". The grid lookup below is
                    // skipped.
                    if (Math.Abs(fraction) < EPSILON)
                    {
                        if (isBidOffer)
                        {
                            send[c] = _options.EnableMaleVoice ? "Evens" + direction + "M" : "Evens" + direction;
                        }
                        else
                        {
                            send[c] = _options.EnableMaleVoice ? "EvensM" : "Evens";
                        }

                        SquawkPrice(send, vol);
                        return;
                    }
                }
                else if (price > 100)
                {
                    // For whole-number ticks above 100, the handle is the hundreds digit. For
                    // example, 15230 gives 152.3 % 10, which truncates to 2, so the clip is "200".
                    var firstNumber = (int)Math.Abs(price / 100 % 10);
                    var firstNumber1K = (int)Math.Abs(price / 1000 % 10);

                    if (firstNumber != _inhibitHandle || !isBidOffer)
                    {
                        send[c++] = _options.EnableMaleVoice ? "HandleM" : "Handle";

                        // When the hundreds digit is 0 at 1000 or more, the thousands digit is
                        // spoken instead. For example, 13050 gives hundreds digit 0 and thousands
                        // digit 3, so the clip is "3000".
                        if (firstNumber == 0 && price >= 1000)
                        {
                            send[c++] = _options.EnableMaleVoice ? (firstNumber1K * 1000).ToString("D2") + "M" : (firstNumber1K * 1000).ToString("D2");

                        }
                        else
                        {
                            send[c++] = _options.EnableMaleVoice ? (firstNumber * 100).ToString("D2") + "M" : (firstNumber * 100).ToString("D2");
                        }

                        _inhibitHandle = firstNumber;
                    }
                }

                // The price must match a `_priceList` entry within `EPSILON`. No match clears
                // `_squawkActive` and returns before anything is spoken.
                var priceRow = _priceList.FirstOrDefault(x => Math.Abs(x.Price - price) < EPSILON);
                var index = _priceList.IndexOf(priceRow);

                if(index == -1)
                {
                    _squawkActive = false;
                    return;
                }

                // This reads the displayed price from `dataGridView1` at the same index, so it
                // relies on grid rows being in the same order as `_priceList`.
                string cell = dataGridView1.Rows[index].Cells["ColPrice"].EditedFormattedValue.ToString();
                // The fraction clip is the last two displayed characters plus "s", with dots
                // turned into zeros. "4512.25" gives "25s", "4512.5" gives ".5s" and then "05s",
                // and "15230" gives "30s".
                string fractionClip = cell.Substring(cell.Length - 2) + "s";
                fractionClip = fractionClip.Replace(".", "0");

                // Quarter fractions have recordings joined with the direction, such as "25sBid",
                // so they fill the last slot. Other fractions are followed by a separate direction
                // clip.
                if (fractionClip == "25s" || fractionClip == "50s" || fractionClip == "75s")
                {
                    if (isBidOffer)
                    {
                        send[c] = _options.EnableMaleVoice ? fractionClip + direction + "M" : fractionClip + direction;
                    }
                    else
                    {
                        send[c] = _options.EnableMaleVoice ? fractionClip + "M" : fractionClip;
                    }
                }
                else
                {
                    send[c++] = _options.EnableMaleVoice ? fractionClip + "M" : fractionClip;

                    if (isBidOffer)
                    {
                        send[c] = _options.EnableMaleVoice ? direction + "M" : direction;
                    }
                }

                SquawkPrice(send, vol);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Speaks a volume as place-value clips, largest first, followed by the `action` clip,
        /// through `SquawkVolume` at `level`. Zero places are skipped, so 3056 is spoken as "3000",
        /// "56".
        /// </summary>
        private void SquawkVolumeEngine(double volume, string action, int level, bool maleVoice = false)
        {
            try
            {
                var placeValues = new string[10];
                var count = 0;
                // The last two digits form one clip, padded to two characters. A volume of 0 adds
                // no number clip, so only the action is spoken.
                var amount = volume % 100;

                if (amount != 0)
                {
                    placeValues[count++] = amount.ToString("00");
                }

                // Each pass isolates one digit's value: `volume % n` minus `volume % (n/10)`. The
                // loop continues while `volume` exceeds `n/100`. For 3456, n=1000 gives 400,
                // n=10000 gives 3000, n=100000 gives 0 (skipped), and the loop ends at n=1000000.
                // `placeValues` holds at most ten entries.
                for (var n = 1000; volume * 10 > n / 10; n = n * 10)
                {
                    amount = volume % n - volume % (n / 10);

                    if (amount != 0)
                    {
                        placeValues[count++] = amount.ToString("00");
                    }
                }

                var itemCount = count;
                var clips = new string[count + 1];

                // placeValues runs from smallest to largest, and reading it backwards puts
                // them in spoken order: "3000", "400", "56", then the action clip. count is
                // decremented here, which is why itemCount keeps the original length.
                for (var i = 0; i < itemCount; i++)
                {
                    clips[i] = maleVoice ? placeValues[--count] + "M" : placeValues[--count];
                }

                // The action clip always comes last, after the numbers in `clips`.
                clips[itemCount] = action;
                SquawkVolume(clips, level);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Routes a scheduled volume alert by its source to that source's settings and
        /// general-alert options. Types not listed do nothing.
        /// </summary>
        private void DorvoLorVolumeAlert(VolumeAlertSchedule alert)
        {
            try
            {
                var type = alert.Type;

                switch (type)
                {
                    // This guarded case has to stay above the plain TimeAndSales case, which would
                    // otherwise take every TimeAndSales alert. Time and sales is spoken only with
                    // the DorvoLor soundfont and VolumeAlertMode values of 3 or below. Everything
                    // else goes to sound alerts.
                    case VolumeControlMode.TimeAndSales when (int)_options.TimeSalesVolumeSettings.VolumeAlertMode <= 3 && _options.SoundMode == Soundfont.DorvoLor:
                        var timeVoice = _options.TimeSalesVolumeSettings.EnableVolumeMaleVoice;
                        SquawkTimeSales(alert, timeVoice);
                        break;

                    case VolumeControlMode.TimeAndSales:
                        VolumeAlertSounds(alert, _options.TimeSalesVolumeSettings);
                        break;

                    case VolumeControlMode.VolumeAtPrice:
                    {
                        var settings = _options.VolAtPriceVolumeSettings;
                        // `ScheduleSpeechOrSounds` decides between speech and sounds for each of
                        // these sources, using that source's own settings object.
                        ScheduleSpeechOrSounds(alert, settings, _options.VolAtPriceVolumeGeneralAlerts);
                        break;
                    }
                    case VolumeControlMode.VolumeInTime:
                        {
                            var settings = _options.VolInTimeVolumeSettings;
                            ScheduleSpeechOrSounds(alert, settings, _options.VolInTimeGeneralAlerts);
                            break;
                        }
                    case VolumeControlMode.Auto:
                        {
                            var settings = _options.AutoVolumeSettings;

                            // Auto alerts with pit background enabled and one-off mode go to
                            // `PitSoundHandling`. All other cases use the common speech-or-sounds
                            // path.
                            if (_options.PitBackGround && _options.AutoVolumeSettings.VolumeAlertMode == VolumeAlertMode.OneOff)
                            {
                                PitSoundHandling(alert, settings);
                            }
                            else
                            {
                                ScheduleSpeechOrSounds(alert, settings, _options.AutoVolumeGeneralAlerts);
                            }
                            break;
                        }
                    case VolumeControlMode.VolumeProfileFixed:
                        {
                            var settings = _options.VpVolumeSettings;
                            ScheduleSpeechOrSounds(alert, settings, _options.VpVolumeGeneralAlerts);
                            break;
                        }
                    case VolumeControlMode.VolumeProfileRelative:
                        {
                            var settings = _options.RelativeVpVolumeSettings;
                            ScheduleSpeechOrSounds(alert, settings, _options.RelativeVpVolumeGeneralAlerts);
                            break;
                        }
                    case VolumeControlMode.SmartVolume:
                       {
                            var settings = _options.SmartVolumeSettings;
                            ScheduleSpeechOrSounds(alert, settings, _options.SmartVolumeGeneralAlerts);
                            break;
                        }
                    case VolumeControlMode.BidOfferVolume:
                        {
                            var settings = _options.BidOfferAlertSettings;
                            // Bid/offer volume alerts use `BidOfferAlertSettings` but pass the
                            // auto-volume general alerts.
                            ScheduleSpeechOrSounds(alert, settings, _options.AutoVolumeGeneralAlerts);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
