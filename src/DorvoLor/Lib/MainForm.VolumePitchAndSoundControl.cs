using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
// ReSharper disable InconsistentlySynchronizedField
// ReSharper disable UseObjectOrCollectionInitializer
// ReSharper disable StringLastIndexOfIsCultureSpecific.1
// ReSharper disable StringLastIndexOfIsCultureSpecific.2
// ReSharper disable StringIndexOfIsCultureSpecific.1
// ReSharper disable StringIndexOfIsCultureSpecific.2
// ReSharper disable CompareOfFloatsByEqualityOperator
// ReSharper disable SuspiciousTypeConversion.Global
// ReSharper disable DoNotCallOverridableMethodsInConstructor
using System.Management;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DorvoLor.Logger.Logging;
using Message = System.Windows.Forms.Message;

namespace DorvoLor.Lib
{
    public partial class MainForm : Form
    {
        #region Volume Control

        /// <summary>
        ///     MainForm method - User selectable modes for 'Smart' Volume Profile calculated at defined intervals from Volume At
        ///     Price. Processing not necessary for mute values.
        /// </summary>
        private void SmartVolumeProfileDisplay()
        {
            try
            {
                // Waits at most 100 ms for the feed thread, which holds this lock while updating
                // the profile. If the lock is busy, this redraw is skipped rather than blocking.
                if (!Monitor.TryEnter(_smartVolumeLock, 100))
                {
                    return;
                }
                try
                {
                    foreach (VolumeProfile vp in _smartVolumeProfiles)
                    {
                        PriceData priceData = _priceList.FirstOrDefault(x => Math.Abs(x.Price - vp.Price) < EPSILON);
                        int idx = 0;
                        if (priceData == null)
                        {
                            // The first profile price missing from the ladder ends the pass, so
                            // later profiles are not drawn on this call.
                            break;
                        }
                        idx = _priceList.IndexOf(priceData);

                        //also prevents double highlighting of last ask/bid
                        if (idx == _lastAskIndex || idx == _lastBidIndex)
                        {
                            if (_options.InsideMarketEnabled)
                            {
                                continue;
                            }
                        }

                        AnimationCell animationCell = _priceList[idx].Equalizer;
                        double vpMultiplier;
                        if (_options.VPIncrements <= 0)
                        {
                            // Relative mode sizes bars as a fraction of the largest level. For
                            // example, 300 against a max of 1200 gives 0.25.
                            vpMultiplier = _smartVolumeMax > 0 ? (vp.Vol / _smartVolumeMax) : 0.0; //multiplier relative to current max
                        }
                        else
                        {
                            //multiples of option multiplier
                            vpMultiplier = (float)(vp.Vol / _options.VPIncrements);
                            // Increment mode counts whole multiples. With VPIncrements 100, a
                            // volume of 250 gives 2.5 and a volume of 80 gives no bar.
                            if (vpMultiplier < 1)
                            {
                                vpMultiplier = 0;
                            }
                        }
                        animationCell.VpMultiplier = (float)vpMultiplier;
                        animationCell.VolumeText = vp.Vol;
                        animationCell.Mode = _equalizerMode;
                        animationCell.VpBarColor = _options.VPBarColor;
                        animationCell.VpTextColor = _options.VPTextColor;
                        // Assigned back so the change holds even if AnimationCell is a value type.
                        _priceList[idx].Equalizer = animationCell;
                    }
                }
                finally
                {
                    Monitor.Exit(_smartVolumeLock);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method -  Simple Volume Profile bar graph. Processing not necessary for mute values.
        /// </summary>
        private void FullVolumeProfileDisplay()
        {
            try
            {
                // Same 100 ms wait as the smart profile, against the profile's own lock.
                if (!Monitor.TryEnter(_volumeProfile.VpLock, 100))
                {
                    return;
                }
                try
                {
                    foreach (VolumeProfile vp in _volumeProfile.VP)
                    {
                        PriceData priceData = _priceList.FirstOrDefault(x => Math.Abs(x.Price - vp.Price) < EPSILON);
                        int idx = 0;
                        if (priceData == null)
                        {
                            break;
                        }
                        idx = _priceList.IndexOf(priceData);

                        //also prevents double highlighting of last ask/bid
                        if (idx == _lastAskIndex || idx == _lastBidIndex)
                        {
                            if (_options.InsideMarketEnabled)
                            {
                                continue;
                            }
                        }

                        AnimationCell animationCell = _priceList[idx].Equalizer;
                        double vpMultiplier;
                        if (_options.VPIncrements <= 0)
                        {
                            // With an empty profile or a Max of 0, the bar is 0 rather than a
                            // division by zero.
                            vpMultiplier = _volumeProfile.Max > 0 ? (vp.Vol / _volumeProfile.Max) : 0.0; //multiplier relative to current max
                        }
                        else
                        {
                            //multiples of option multiplier
                            vpMultiplier = (float)(vp.Vol / _options.VPIncrements);
                            if (vpMultiplier < 1)
                            {
                                vpMultiplier = 0;
                            }
                        }
                        animationCell.VpMultiplier = (float)vpMultiplier;
                        animationCell.VolumeText = vp.Vol;
                        animationCell.Mode = _equalizerMode;
                        animationCell.VpBarColor = _options.VPBarColor;
                        animationCell.VpTextColor = _options.VPTextColor;
                        // Assigned back so the change holds even if AnimationCell is a value type.
                        _priceList[idx].Equalizer = animationCell;
                    }
                }
                finally
                {
                    Monitor.Exit(_volumeProfile.VpLock);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - Animation cells are a pool of 20 used to simulate an equalizer in a circular pattern of moving
        ///     bars
        ///     as trades occur. In SetAnimation method, each cell's values are calculated and drawing done out of synch with
        ///     datafeed.
        /// </summary>
        /// <param name="arg"></param>
        /// <param name="price"></param>
        private void EqualizerUpdate(SoundCompleteEventArgs arg, double price)
        {
            try
            {
                //arg BidOrAsk - 0 = Ask, 1 = Bid, 2 = Spread
                Color barColor;
                // 0 is ask and 1 is bid; every other code, including spread, uses the default
                // colour.
                switch (arg.BidOrAsk)
                {
                    case 0:
                        barColor = _options.AskBarColor;
                        break;
                    case 1:
                        barColor = _options.BidBarColor;
                        break;
                    default:
                        barColor = _options.DefaultBarColor;
                        break;
                }
                // Alpha scales with loudness relative to global volume, in integer arithmetic. For
                // example, 64 of 127 gives 255 × 64 / 127 = 128. Loudness above GlobalVolume
                // pushes alpha past 255, and a GlobalVolume of 0 divides by zero. Both throw, are
                // logged, and no cell is added.
                barColor = Color.FromArgb(255 * arg.SoundVolume / _options.GlobalVolume, barColor);
                _animationList.Add(new AnimationCell { AnimationPrice = price, AnimationBarColor = barColor, AnimationVolume = arg.SoundVolume });
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - Updates the data grid display with new prices. If DataGrid is empty, it's first populated. As
        ///     market
        ///     moves beyond grid boundaries, items are added at top or bottom.
        /// </summary>
        /// <param name="price"></param>
        private void UpdateDataGrid(double price)
        {
            try
            {
                // Runs only when the price is not already a ladder row. The ladder is held
                // highest-first: index 0 is the top price and the last index is the lowest.
                if (_priceList != null && _priceList.Count > 0 && _priceList.FirstOrDefault(x => Math.Abs(x.Price - price) < EPSILON) == null)
                {
                    if (price < _priceList[_priceList.Count - 1].Price)
                    {
                        double lastPrice = _priceList[_priceList.Count - 1].Price;
                        // The row count is truncated. For example, a gap of 0.25 with
                        // _tickMultiplier 4 gives 0.25 × 4 × 10 = 10 rows, each one _tickSize
                        // further down.
                        int numberToAdd = (int)((lastPrice - price) * _tickMultiplier * 10);
                        for (int i = 1; i <= numberToAdd; i++)
                        {
                            // Rounded to 8 places so repeated additions of _tickSize do not drift
                            // past EPSILON and break the price lookups.
                            double newPrice = Math.Round(lastPrice - _tickSize * i, 8);
                            bool isAlert = AlertsList.FindIndex(x => Math.Abs(x - newPrice) < EPSILON) >= 0;
                            _priceList.Add(new PriceData(newPrice, 0, isAlert));
                        }
                    }
                    else
                    {
                        double firstPrice = _priceList[0].Price;
                        // A result of zero or less adds no rows.
                        int numberToAdd = (int)((price - firstPrice) * _tickMultiplier * 10);
                        for (int i = 1; i <= numberToAdd; i++)
                        {
                            double newPrice = Math.Round(firstPrice + _tickSize * i, 8);
                            bool isAlert = AlertsList.FindIndex(x => Math.Abs(x - newPrice) < EPSILON) >= 0;
                            _priceList.Insert(0, new PriceData(newPrice, 0, isAlert));
                            // Inserting at index 0 pushes every existing row down one, so the
                            // stored row indexes are moved with them to keep pointing at the same
                            // prices.
                            _lastItemChangedIndex++;
                            _lastAskIndex++;
                            _lastBidIndex++;
                        }
                    }
                    CenterDisplay(price);
                    //must be set
                    this._totalCheckBoxes = dataGridView1.RowCount;
                    dataGridView1.Refresh();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - Calculates ladder pitches from price changes. Media wheel oscillation on/off is selected in the
        ///     user
        ///     interface UI. Media wheel can also be chosen in the options menu. Contemporary media wheels perform better than
        ///     oscillation.
        /// </summary>
        private Midi.Pitch PitchControl(double price, bool atBid)
        {
            try
            {
                int range = Range(price);
                _notePitch = atBid ? GetBidPitch(price, ref range) : GetAskPitch(price, ref range);

                // Triggers when the pitch range reaches _autoCenter steps either side of the last
                // centre price.
                if (Math.Abs(range) >= _autoCenter)
                {
                    if (AutoCenterEnabled && !_silence)
                    {
                        if (_autoCenterState == 0)  //no wait for buttonTime
                        {
                            _recenterPrice = price;
                            _recenterFromLow = range < 0;
                            // Posted with BeginInvoke so the feed thread does not wait on the UI
                            // thread. Setting the state to 1 stops further scheduling until
                            // CenterPitchLadder resets it to 0.
                            BeginInvoke(new MethodInvoker(() => ScheduleEventTune(1)));
                            _autoCenterState = 1;
                        }
                    }
                    else
                    {
                        // Without auto centre, or while silenced, the ladder recentres at once and
                        // this call still returns the pitch computed before recentring.
                        CenterPitchLadder();
                    }
                }
                return _notePitch;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                // C0 is the note played after a logged error.
                return Midi.Pitch.C0;
            }
        }

        /// <summary>
        ///     MainForm method - Translates market range to pitch "range" of sound device.
        /// </summary>
        private int Range(double price)
        {

            try
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to even, rather
                // than truncating.
                int diff = Convert.ToInt32((price - _lastCenterPrice) * _tickMultiplier);
                // Divides as decimal and floors, so negative moves round toward lower pitch: diff
                // -3 with TicksToPitch 2 gives -2, while diff 3 gives 1. A TicksToPitch of 0
                // throws, is logged, and yields range 0.
                int range = (int)Math.Floor(diff / (decimal)_options.TicksToPitch);
                range = _options.InversePitch ? range * -1 : range;
                return range;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return 0;
        }

        /// <summary>
        ///     MainForm method - Modes determine whether pitches are adjacent notes from Midi middle C or oscillate up and down
        ///     octaves.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        private Midi.Pitch GetAskPitch(double price, ref int range)
        {

            try
            {
                switch (_askPitchMode)
                {
                    // Uses only the fractional part of the price. For example, 1234.75 gives 58 +
                    // 3 = 61, and 1234.00 gives 58.
                    case PitchMode.EminiPriceFixed:
                        {
                            //get last two digits of price as midi pitch offset from c4
                            return (Midi.Pitch)(int)(58 + 4 * (price - Math.Truncate(price)));
                        }
                    case PitchMode.EminiPriceVaried:
                        {
                            // 60 is middle C in MIDI numbering. _pitchOffset is set in
                            // CenterPitchLadder so this matches the fixed mode at the centre
                            // price.
                            return (Midi.Pitch)(60 + range + _pitchOffset);
                        }
                    case PitchMode.AlertFixed:
                        {
                            return (Midi.Pitch)_askAlertIndex;
                        }
                    case PitchMode.BidAskFixed:
                        {
                            return Midi.Pitch.C4;
                        }

                    default:
                        {
                            // For example, range 2 with an interval of 12 gives 84 before
                            // PitchCheck.
                            return PitchCheck(60 + range * (int)_interval);
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return Midi.Pitch.C4;
        }

        /// <summary>
        ///     MainForm method - Modes determine whether pitches are adjacent notes from Midi middle C or oscillate up and down
        ///     octaves.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        private Midi.Pitch GetBidPitch(double price, ref int range)
        {


            try
            {
                switch (_bidPitchMode)
                {
                    // Same fraction-to-pitch mapping as the ask side: 58 + 4 × fractional part.
                    case PitchMode.EminiPriceFixed:
                        {
                            //get last two digits of price as midi pitch offset from c4
                            return (Midi.Pitch)(int)(58 + 4 * (price - Math.Truncate(price)));
                        }
                    case PitchMode.EminiPriceVaried:
                        {
                            return (Midi.Pitch)(60 + range + _pitchOffset);
                        }
                    case PitchMode.AlertFixed:
                        {
                            return (Midi.Pitch)_bidAlertIndex;
                        }
                    case PitchMode.BidAskFixed:
                        {
                            return Midi.Pitch.C4;
                        }

                    default:
                        {
                            return PitchCheck(60 + range * (int)_interval);
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return Midi.Pitch.C4;
        }

        /// <summary>
        ///     MainForm method - Centers ladder when range exceeds slider limits - triggers auto tune if enabled.
        /// </summary>
        private void CenterPitchLadder()
        {
            try
            {
                _centerDisplay = true;
                _notePitch = Midi.Pitch.C4;
                if (_bidPitchMode == PitchMode.EminiPriceVaried || _askPitchMode == PitchMode.EminiPriceVaried)
                {
                    // Lines varied mode up with fixed mode at the recentre price: fixed gives 58 +
                    // 4f and varied gives 60 + 0 + (4f - 2). At price x.75 both give 61, at x.25
                    // both give 59.
                    _pitchOffset = (int)(4 * (_lastTickPrice - Math.Truncate(_lastTickPrice)) - 2); //reset difference
                }
                _lastCenterPrice = _lastTickPrice; //prevent continual trigger
                // Re-arms auto centring so PitchControl can schedule the next tune.
                _autoCenterState = 0;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method -  Determines midi volume adjustment based on volume settings. At least one level of volume is
        ///     active.
        /// </summary>
        /// <param name="vol"></param>
        /// <returns></returns>
        private static int VolumeControl(double vol, UserOptions.VolumeSettings volumeSettings, out int state)
        {
            try
            {
                int sound = 0;
                state = 0;
                // Thresholds are tested low to high and each later match overwrites the earlier
                // one, so the highest threshold reached wins. With 100/500/1000 and a volume of
                // 600, the result is the middle level and state 2. Below the minimum, the result
                // is 0 with state 0.
                if (vol >= volumeSettings.MinimumThreshold)
                {
                    sound = volumeSettings.MinimumSoundLevel;
                    state = 1;
                }
                if (vol >= volumeSettings.MiddleThreshold)
                {
                    sound = volumeSettings.MiddleSoundLevel;
                    state = 2;
                }
                if (vol >= volumeSettings.MaximumThreshold)
                {
                    sound = volumeSettings.MaximumSoundLevel;
                    state = 3;
                }
                // -1 marks trade sounds as disabled, while state still reports the band for
                // alerts.
                if (!volumeSettings.EnableTradeSounds)
                {
                    sound = -1;
                }

                return sound;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                state = 0;
                return 0;
            }
        }

        /// <summary>
        ///     MainForm method - Auto volume control delta mode specifics
        /// </summary>
        /// <param name="vol"></param>
        /// <param name="volumeSettings"></param>
        /// <param name="state"></param>
        /// <returns>sound level for mute</returns>
        private int AutoDeltaVolumeControl(double vol, UserOptions.VolumeSettings volumeSettings, out int state)
        {

            try
            {
                int sound = 0;
                state = 0;
                // Both tails count, so unusually low volume or strong negative delta is also
                // voiced. The bands are the quartiles, then the half-IQR fences, then the outlier
                // fences. A later band overwrites an earlier one, so the outermost band reached
                // wins.
                if (vol <= _volumeAnalysisSeries.LowerQuartileValue || vol >= _volumeAnalysisSeries.UpperQuartileValue)
                {
                    sound = volumeSettings.MinimumSoundLevel;
                    state = 1;
                }
                if (vol <= _volumeAnalysisSeries.Min || vol >= _volumeAnalysisSeries.Max)
                {
                    sound = volumeSettings.MiddleSoundLevel;
                    state = 2;
                }
                if (vol <= _volumeAnalysisSeries.MinOutlier || vol >= _volumeAnalysisSeries.MaxOutlier)
                {
                    sound = volumeSettings.MaximumSoundLevel;
                    state = 3;
                }
                //_selling set in Feed handling method, unchanged from delta volume
                _deltaSellingPressure = vol < _volumeAnalysisSeries.Median;
                if (!volumeSettings.EnableTradeSounds)
                {
                    sound = -1;
                }

                // State -1 means alerts are off for this mode, which differs from 0, meaning no
                // band was reached.
                if (volumeSettings.VolumeAlertMode == VolumeAlertMode.Off)
                {
                    state = -1;
                }

                return sound;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                state = 0;
                return 0;
            }
        }

        /// <summary>
        ///     MainForm method - determines a mute or override level for prices and stereo.
        /// </summary>
        /// <param name="alertPrice"></param>
        /// <param name="atBid"></param>
        /// <param name="newVol"></param>
        /// <returns></returns>
        private bool OverrideVolumeControl(bool alertPrice, bool atBid, out int newVol)
        {
            try
            {
                // Returning true tells the caller to use newVol. Alert prices, or volume control
                // switched off, play at GlobalVolume.
                if (alertPrice || !_volumeControlEnabled)
                {
                    //relies on global volume being highest
                    newVol = _options.GlobalVolume;
                    return true;
                }
                // In stereo, a side whose speaker setting is 0 is forced silent.
                if (_stereoSelected)
                {
                    //left - bid and right - ask
                    if (atBid)
                    {
                        //override silenced state for bid
                        if (_bidSpeaker == 0)
                        {
                            {
                                newVol = 0;
                                return true;
                            }
                        }
                    }
                    else if (_askSpeaker == 0)
                    {
                        {
                            newVol = 0;
                            return true;
                        }
                    }
                }
                // Returning false means no override applies, and newVol carries no meaning.
                newVol = 0;
                return false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            newVol = 0;
            return false;
        }

        /// <summary>
        ///     MainForm method - UI exposed three threshold volume levels derived in the below method.
        /// </summary>
        /// <param name="vol"></param>
        private void AutoVolumeControl(double vol)
        {
            try
            {
                // Calculate an exponential moving average
                double ema = _options.Smoothing * _prevSmoothedVolume + (1 - _options.Smoothing) * vol;
                // The EMA keeps this value between calls. For example, Smoothing 0.8, a previous
                // 1000 and a new 2000 give 0.8 × 1000 + 0.2 × 2000 = 1200. Smoothing nearer 1
                // reacts more slowly.
                _prevSmoothedVolume = ema;

                //Calculate quartiles and outliers using inter-quartile-range
                double maxOutlierVolume;
                double minOutlierVolume;
                // For example, Q1 200, Q3 600, IQR 400 and Sensitivity 1.5 give MaxOutlier 1200
                // and MinOutlier -400.
                maxOutlierVolume = _volumeAnalysisSeries.MaxOutlier = _volumeAnalysisSeries.UpperQuartileValue + _options.Sensitivity * _volumeAnalysisSeries.IQR;
                minOutlierVolume = _volumeAnalysisSeries.MinOutlier = _volumeAnalysisSeries.LowerQuartileValue - _options.Sensitivity * _volumeAnalysisSeries.IQR;

                // Fences at half an IQR. With the figures above, Min is 0 and Max is 800.
                _volumeAnalysisSeries.Min = _volumeAnalysisSeries.LowerQuartileValue - 0.5 * _volumeAnalysisSeries.IQR;  //mx way off, limit to 1/2 iqr
                _volumeAnalysisSeries.Max = _volumeAnalysisSeries.UpperQuartileValue + 0.5 * _volumeAnalysisSeries.IQR;
                _autoVolume = (long)ema;

                // The thresholds come from the series before this EMA is added below, so they lag
                // by one sample.
                _options.AutoVolumeSettings.MinimumThreshold = (long)_volumeAnalysisSeries.LowerQuartileValue;
                _options.AutoVolumeSettings.MiddleThreshold = (long)_volumeAnalysisSeries.UpperQuartileValue;
                _options.AutoVolumeSettings.MaximumThreshold = (long)maxOutlierVolume;
                _options.DeltaLowOutlier = (long)minOutlierVolume;
                _volumeAnalysisSeries.AddNewCalcData(ema);
                //update display text boxes if open 'isHandleCreated'
                if (textBoxVolumeMin.IsHandleCreated && _options.VolumeMode == VolumeControlMode.Auto)
                {
                    // Invoke blocks the feed thread until the UI thread has written the boxes. The
                    // handle check above prevents calling it before the form has a handle.
                    Invoke(new MethodInvoker(() => UpdateVolumeValues((long)_volumeAnalysisSeries.LowerQuartileValue, (long)_volumeAnalysisSeries.UpperQuartileValue, (long)maxOutlierVolume, (long)minOutlierVolume, (long)_volumeAnalysisSeries.Min, (long)_volumeAnalysisSeries.Max)));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }


        /// <summary>
        ///     MainForm method - updates output text boxes for volume levels.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="middle"></param>
        /// <param name="maxOutlier"></param>
        /// <param name="minOutlier"></param>
        void UpdateVolumeValues(long min, long middle, long maxOutlier, long minOutlier = 0, long minimum = 0, long maximum = 0)
        {
            try
            {
                // Total mode shows one value per box. The other modes show low/high pairs: the
                // quartiles, the half-IQR fences, and the outlier fences.
                if (_options.VolumeAccumulateMode == VolumeAccumulateMode.TotalVolume)
                {
                    textBoxVolumeMin.Text = ToKMB(min);
                    textBoxVolumeMid.Text = ToKMB(middle);
                    textBoxVolumeMax.Text = ToKMB(maxOutlier);
                }
                else
                {
                    textBoxVolumeMin.Text = ToKMB(min) + "/" + ToKMB(middle);
                    textBoxVolumeMid.Text = ToKMB(minimum) + "/" + ToKMB(maximum);
                    textBoxVolumeMax.Text = ToKMB(minOutlier) + "/" + ToKMB(maxOutlier);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - Variables of a handful of decimal places are too much for screen real estate to display. Rounding
        ///     causes the loss of some significance. This converts these variables into abbreviations of millions (M), thousands
        ///     (K), or billions (B).
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string ToKMB(long num)
        {
            // Each comma before the decimal point divides by 1000. For example, 1,234,567,890
            // shows as 1.235B, 2,500,000 as 2.5M, 1500 as 1.5K, and 999 as 999.
            if (num > 999999999 || num < -999999999)
            {
                return num.ToString("0,,,.###B", CultureInfo.InvariantCulture);
            }
            if (num > 999999 || num < -999999)
            {
                return num.ToString("0,,.##M", CultureInfo.InvariantCulture);
            }
            // 999,999 stays in this branch and rounds to 1000K.
            if (num > 999 || num < -999)
            {
                return num.ToString("0,.#K", CultureInfo.InvariantCulture);
            }
            return num.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     MainForm method -  Needs to be called before any return conditions for accurate volume calculations.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="tickVol"></param>
        /// <param name="timeStamp"></param>
        /// <param name="atBid"></param>
        private void CalculateTradedVolume(double price, double tickVol, DateTime timeStamp, bool atBid)
        {

            try
            {
                // Must run before the caller updates _lastTickPrice, because VolumeAtPriceControl
                // compares against it to detect a new price.
                VolumeAtPriceControl(price, tickVol);
                VolumeInTimeControl(price, tickVol, timeStamp, atBid);

                //prevent counting offline
                if (_options.SmartVolumeSettings.EnableTradeSounds || _options.SmartVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    SmartVolumeControl(price, tickVol);
                }
                else
                {
                    // With smart volume off, _smartVolume mirrors the volume at the current price
                    // and the smart profile list does not grow.
                    _smartVolume = _volumeAtPrice;
                }
                VolumeProfileControl(price, tickVol);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - Adds each trade price and volume to a structure that displays a bar graph representing the
        ///     accumulated
        ///     volume at each price for a defined period 'Volume Profile'.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="tickVol"></param>
        private void VolumeProfileControl(double price, double tickVol)
        {
            try
            {
                _volumeProfileAtPrice = _volumeProfile.Add(price, tickVol);
                double lastMax = _volumeProfile.Max;
                if (_options.RelativeVpVolumeSettings.MaximumThreshold != lastMax)
                {
                    UpdateVpRelativeThresholds();
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - self contained method for updating relative VP thresholds
        /// </summary>
        private void UpdateVpRelativeThresholds()
        {
            try
            {
                // For example, a max of 10,000 with multipliers 1.0, 0.6 and 0.3 gives thresholds
                // 10,000, 6,000 and 3,000, truncated to whole numbers.
                double max = _volumeProfile.Max;
                long maxThreshold = (long)(max * _options.VolumeProfileMaxMultipler);
                long midThreshold = (long)(max * _options.VolumeProflieMidMultiplier);
                long minThreshold = (long)(max * _options.VolumeProfileMinMultipler);

                _options.RelativeVpVolumeSettings.MinimumThreshold = minThreshold;
                _options.RelativeVpVolumeSettings.MiddleThreshold = midThreshold;
                _options.RelativeVpVolumeSettings.MaximumThreshold = maxThreshold;

                if (_options.VolumeMode == VolumeControlMode.VolumeProfileRelative)
                {
                    // Blocks the calling thread until the UI thread shows the values.
                    Invoke(new MethodInvoker(() => UpdateVolumeValues(minThreshold, midThreshold, maxThreshold)));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - accumulates volume traded at individual price levels
        /// </summary>
        /// <param name="price"></param>
        /// <param name="volume"></param>
        private void VolumeAtPriceControl(double price, double volume)
        {

            try
            {
                // A new price restarts the count. For example, 5 then 3 at 100.25 gives 8, and the
                // next trade at 100.50 starts from its own volume.
                if (Math.Abs(price - _lastTickPrice) > EPSILON)
                {
                    _volumeAtPrice = 0;
                    _volumeAtPriceState = 0;
                    _timeSalesState = 0;
                }
                _volumeAtPrice += volume;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

        }

        /// <summary>
        ///     MainForm method -  Accumulates all traded volume at all prices by a fixed 'Time Window + Tenths of a second'.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="volume"></param>
        /// <param name="timeStamp"></param>
        /// <param name="atBid"></param>
        private void VolumeInTimeControl(double price, double volume, DateTime timeStamp, bool atBid)
        {

            try
            {
                // DateTime ticks are 100 ns, so dividing by 1,000,000 buckets trades into tenths
                // of a second. Trades at 10:00:00.12 and 10:00:00.18 share a bucket; one at
                // 10:00:00.21 starts a new one.
                long timeStampTenths = (timeStamp.Ticks / 1000000);
                if (timeStampTenths == _lastTimeStampTenths)
                {
                    if (_options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume)
                    {
                        _totalTenthsDeltaVolume += atBid ? 0 - volume : volume;
                        _deltaVolumeInTime += atBid ? 0 - volume : volume;
                    }
                    _totalTenthsVolume += volume;
                    _volumeInTime += volume;
                }
                else
                {
                    // Must run before the bucket totals are reset below, because it is handed the
                    // finished bucket's totals. It also rebuilds _volumeInTime and
                    // _deltaVolumeInTime from the window, and the new bucket's volume is then
                    // added on top.
                    ManageShortTermTs(price, _totalTenthsVolume, timeStampTenths, _totalTenthsDeltaVolume);
                    if (_options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume)
                    {
                        _totalTenthsDeltaVolume = atBid ? 0 - volume : volume;
                        _deltaVolumeInTime = _deltaVolumeInTime + _totalTenthsDeltaVolume;
                    }
                    _totalTenthsVolume = volume;
                    _volumeInTime = _volumeInTime + _totalTenthsVolume;
                    _lastTimeStampTenths = timeStampTenths;

                    // Runs once per closed bucket, not per trade, so the auto thresholds move at
                    // most ten times a second.
                    if (_options.AutoVolumeSettings.EnableTradeSounds || _options.AutoVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                    {
                        AutoVolumeControl(_options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume ? _deltaVolumeInTime : _volumeInTime);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

        }

        /// <summary>
        ///     Assembles a history of trades for a defined 'time window', removing items that have aged off and fall outside the
        ///     'window'.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="volume"></param>
        /// <param name="timeStamp"></param>
        /// <param name="delta"></param>
        private void ManageShortTermTs(double price, double volume, long timeStamp, double delta)
        {

            try
            {
                // Rebuilds a DateTime at the start of the tenth from the bucket number that
                // VolumeInTimeControl produced.
                DateTime newDate = new DateTime(timeStamp * 1000000);
                DateTime threshold = newDate.Subtract(TimeSpan.FromSeconds(TimeWindow));
                int count = _timeAndSalesList.Count - 1;
                // With an empty list the running totals are left as they are and only the first
                // entry is added.
                if (_timeAndSalesList.Count > 0)
                {
                    _volumeInTime = 0;
                    _deltaVolumeInTime = 0;


                    // Walks from newest to oldest and sums only entries newer than the threshold.
                    // It stops at the first entry at or before the threshold, so the list must
                    // stay in time order. The entry being added below is not part of this sum.
                    for (; count >= 0; count--)
                    {
                        if (_timeAndSalesList[count].Time.CompareTo(threshold) <= 0)
                        {
                            break;
                        }
                        _volumeInTime += _timeAndSalesList[count].Vol;
                        _deltaVolumeInTime += _timeAndSalesList[count].Delta;
                    }

                    // count is the newest entry that aged out, so this removes it and everything
                    // older. With TimeWindow 5 and a bucket at 10:00:07.3, every entry at or
                    // before 10:00:02.3 goes.
                    if (count > -1)
                    {
                        _timeAndSalesList.RemoveRange(0, count + 1);
                    }
                }

                _timeAndSalesList.Add(new TimeAndSales
                {
                    Time = newDate,
                    Vol = volume,
                    Price = price,
                    Delta = delta,
                });
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     Screens the volume at price object for 'Session' volume totals. Adjusts display key for easier pattern
        ///     identification.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="volume"></param>
        private void SmartVolumeControl(double price, double volume)
        {
            try
            {
                lock (_smartVolumeLock)
                {
                    // Shared with SmartVolumeProfileDisplay, which only waits up to 100 ms for it.
                    int priceIndex = _smartVolumeProfiles.FindIndex(x => Math.Abs(x.Price - price) < EPSILON);
                    // Captured before the update so the trim step knows which price came before
                    // this trade.
                    int prevIndex = _smartVolumeIndex;
                    if (priceIndex > -1) //if price found adjust volume
                    {
                        _smartVolumeProfiles[priceIndex].Vol += volume;
                        _smartVolume = _smartVolumeProfiles[priceIndex].Vol;
                        _smartVolumeIndex = priceIndex; //record current index for animation box
                    }
                    else //else new price, so add new VolProf object
                    {
                        // A first trade at a price adds a new entry, and its index becomes the
                        // current one.
                        _smartVolumeProfiles.Add(new VolumeProfile(price, volume));
                        _smartVolume = volume;
                        _smartVolumeIndex = _smartVolumeProfiles.Count - 1;
                    }
                    ManageSmartVolumeProfile(price, prevIndex); //pass previous index for animation box referencing
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     Trims old price entries from two sides with a sliding 'window'.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="prevIndex"></param>
        private void ManageSmartVolumeProfile(double price, int prevIndex)
        {
            try
            {
                // Tracks the largest level seen, which sets the bar scale in relative mode.
                if (_smartVolumeProfiles[_smartVolumeIndex].Vol > _smartVolumeMax)
                {
                    _smartVolumeMax = _smartVolumeProfiles[_smartVolumeIndex].Vol; //store for animationbox width calcs
                }

                // Counts only non-zero entries. Once there are more than SmartVolumeRange, one
                // edge is cleared: the lowest after a rise and the highest after a fall. An
                // unchanged price clears nothing.
                if (_smartVolumeProfiles.Count(x => x.Vol > 0) > _options.SmartVolumeRange)
                {
                    double prevPrice = _smartVolumeProfiles[prevIndex].Price;

                    int lowestIndex = _smartVolumeProfiles.Count;
                    double lowestPrice = price;

                    double highestPrice = 0;
                    int highestIndex = 0;
                    _smartVolumeMax = 0;
                    for (int i = 0; i < _smartVolumeProfiles.Count; i++)
                    {
                        if (_smartVolumeProfiles[i].Price < lowestPrice && _smartVolumeProfiles[i].Vol > 0)
                        {
                            lowestPrice = _smartVolumeProfiles[i].Price;
                            lowestIndex = i;
                        }
                        if (_smartVolumeProfiles[i].Price > highestPrice && _smartVolumeProfiles[i].Vol > 0)
                        {
                            highestPrice = _smartVolumeProfiles[i].Price;
                            highestIndex = i;
                        }
                        if (_smartVolumeProfiles[i].Vol > _smartVolumeMax)
                        {
                            _smartVolumeMax = _smartVolumeProfiles[i].Vol; //store for animationbox width calcs
                        }
                    }
                    //update display window
                    if (price > prevPrice)
                    {
                        // Entries are zeroed rather than removed, so stored indexes stay valid and
                        // a revisited price reuses its slot.
                        _smartVolumeProfiles[lowestIndex].Vol = 0;
                        _smartVolumeProfiles[lowestIndex].FixedState = 0; // if remnant volume of old day
                    }
                    else if (price < prevPrice)
                    {
                        _smartVolumeProfiles[highestIndex].Vol = 0;
                        _smartVolumeProfiles[highestIndex].FixedState = 0; // if remnant volume of old day
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
        #endregion
        #region Panning Control

        /// <summary>
        ///     MainForm method -  Default and custom control of channel panning. Typically used used to draw attention to either
        ///     side
        ///     of a trigger, 50 String Layer volume at start of deployments.
        /// </summary>
        /// <param name="selling"></param>
        private void PanControl(bool selling)
        {
            try
            {
                // A negative channel means no instrument is assigned, so no pan is sent.
                if (_noteChanAsk < 0 || _noteChanBid < 0)
                {
                    return;
                }
                // Pan is only sent in stereo mode. Bid notes use the bid channel and ask notes use
                // the ask channel.
                if (_stereoSelected)
                {
                    int panLevel;
                    if (selling) //pan control sends note "warnings" to left or right speakers for directional context.
                    {
                        switch (_bidSpeaker) //-1 Off, 0 Edit, 1 Center, 2 Alert, 3 Both
                        {
                            case 0:
                                {
                                    // MIDI pan runs from 0 (hard left) to 127 (hard right). 63
                                    // sits just left of centre.
                                    panLevel = 63;
                                    break;
                                }
                            case 1:
                                {
                                    panLevel = 0;
                                    break;
                                }
                            case 2:
                                {
                                    panLevel = 127;
                                    break;
                                }
                            case 3:
                                {
                                    panLevel = 63;
                                    break;
                                }
                            default:
                                {
                                    // Any other bid setting pans hard left.
                                    panLevel = 0;
                                    break;
                                }
                        }
                        _soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.Pan, panLevel);
                    }
                    else
                    {
                        switch (_askSpeaker) //-1 Off, 0 Edit, 1 Center, 2 Alert, 3 Both
                        {
                            case 0:
                                {
                                    panLevel = 63;
                                    break;
                                }
                            case 1:
                                {
                                    panLevel = 0;
                                    break;
                                }
                            case 2:
                                {
                                    panLevel = 127;
                                    break;
                                }
                            case 3:
                                {
                                    panLevel = 63;
                                    break;
                                }
                            default:
                                {
                                    // Any other ask setting pans hard right.
                                    panLevel = 127;
                                    break;
                                }
                        }
                        _soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.Pan, panLevel);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
        #endregion
        #region Alert Control

        /// <summary>
        ///     MainForm method -  Checks for prices that fall in the user selected 'Alert Price List'.
        /// </summary>
        /// <param name="price"></param>
        /// <returns></returns>
        //alert current price, alert passing of alert price, or highlight alert price in grid
        private bool AlertControl(double price)
        {
            try
            {
                bool isAlert = false;
                if (_alertSoundsEnabled)
                {
                    // An exact match on an alert price skips the gap scan.
                    if (AlertsList.FindIndex(p => Math.Abs(p - price) < EPSILON) >= 0)
                    {
                        return CheckAlertStatus(price, true);
                    }
                    // Checks every tick skipped since the last trade, so a jump through an alert
                    // still counts. For example, from 100.00 to 100.75 with tick 0.25, it checks
                    // 100.25, 100.50 and 100.75.
                    int ticksMoved = (int)(Math.Abs(price - _lastTickPrice) / _tickSize);

                    if (price > _lastTickPrice)
                    {
                        for (int i = 1; i <= ticksMoved; i++)
                        {
                            double priceSearch = _lastTickPrice + (i * _tickSize);
                            if (AlertsList.FindIndex(p => Math.Abs(p - priceSearch) < EPSILON) >= 0)
                            {
                                isAlert = true;
                                break;
                            }
                        }
                    }
                    if (price < _lastTickPrice)
                    {
                        for (int i = 1; i <= ticksMoved; i++)
                        {
                            double priceSearch = _lastTickPrice - (i * _tickSize);
                            if (AlertsList.FindIndex(p => Math.Abs(p - priceSearch) < EPSILON) >= 0)
                            {
                                isAlert = true;
                                break;
                            }
                        }
                    }
                }
                // A crossed alert is tracked in _activeAlertList under the traded price, not the
                // alert level it passed.
                return CheckAlertStatus(price, isAlert);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            // After a logged error, the trade is treated as an alert.
            return true;
        }

        /// <summary>
        ///     MainForm method - used by AlertControl
        /// </summary>
        /// <param name="isAlert"></param>
        /// <returns></returns>
        private bool CheckAlertStatus(double price, bool isAlert)
        {
            if (isAlert)
            {
                // A known alert keeps sounding until it is acknowledged.
                int index = _activeAlertList.FindIndex(p => Math.Abs(p.Price - price) < EPSILON);
                if (index >= 0)
                {
                    return !_activeAlertList[index].Acknowledged;
                }
                // The first hit registers the alert as unacknowledged and sounds.
                _activeAlertList.Add(new Alert(price, false));
                return true;
            }
            return false;
        }
        #endregion
        #region Sound Control

        /// <summary>
        ///     MainForm method - Central point for sound selection. For example, most active sound pairs are used by auto volume
        ///     or volume profile, whereas, market spread sounds are fixed pitch.
        /// </summary>
        /// <param name="price"></param>
        /// <param name="pitch"></param>
        /// <param name="loudness"></param>
        /// <param name="isAlert"></param>
        /// <param name="sellingSound"></param>
        /// <param name="bidOrAsk"></param>
        private void SoundControl(double price, Midi.Pitch pitch, int loudness, bool isAlert, bool sellingSound, int bidOrAsk)
        {

            try
            {
                // Silence blocks every sound path, including alerts.
                if (_silence)
                {
                    return;
                }
                //'pitch' must be in the range of 0 to 127, overflow check for MidiToPitch

                Midi.Channel chan = sellingSound ? _noteChanBid : _noteChanAsk;
                // Compares against _lastTickPrice, so this must run while that still holds the
                // previous trade price.
                if (NewPriceOnlyEnabled)
                {
                    if (Math.Abs(price - _lastTickPrice) > EPSILON)
                    {
                        SoundOutput(chan, pitch, loudness, isAlert, bidOrAsk);
                    }
                }
                else
                {
                    SoundOutput(chan, pitch, loudness, isAlert, bidOrAsk);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        ///     MainForm method - Continually loops with no awaits. Will play sound using 'SetNote' with a defined channel, noteOn
        ///     with pitch and volume and a noteOff based on time synced from midi clock loop.
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="pitch"></param>
        /// <param name="loudness"></param>
        /// <param name="isAlert"></param>
        /// <param name="bidOrAsk"></param>
        private void SoundOutput(Midi.Channel ch, Midi.Pitch pitch, int loudness, bool isAlert = false, int bidOrAsk = 0)
        {

            try
            {
                // A negative channel means none is assigned.
                if (!_enableSound || !IsInitialized || !_soundOutputDevice.IsOpen || ch < 0)
                {
                    return;
                }

                //sound device needs midi clock input to determine note on/off length
                if (!_clock.IsRunning)
                {
                    _clock.Start();
                }
                // Alerts are also gated by this flag.
                if (_tradeSoundsEnabled)
                {
                    if (!isAlert)
                    {
                        // 0 is at ask, 1 at bid, 3 above ask and 4 below bid. Any other code plays
                        // a plain note.
                        switch (bidOrAsk)
                        {
                            case 3: //high over Ask
                                {
                                    AboveAskTradeSound(ch, pitch, loudness);
                                    break;
                                }
                            case 4: //low below Bid
                                {
                                    BelowBidTradeSound(ch, pitch, loudness);
                                    break;
                                }
                            case 0: //at Ask
                                {
                                    AtAskTradeSound(ch, pitch, loudness);
                                    break;
                                }
                            case 1: //at Bid
                                {
                                    AtBidTradeSound(ch, pitch, loudness);
                                    break;
                                }
                            default: //standard sound formatting
                                {
                                    SendNoteOnOff(ch, pitch, loudness);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // Alerts ignore the passed loudness and channel and play at GlobalVolume.
                        PlayPriceAlert(pitch, _options.GlobalVolume);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        #endregion
    }
}
