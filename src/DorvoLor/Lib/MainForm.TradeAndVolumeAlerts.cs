/*
 * Turns each completed trade into a trade sound and spoken volume alerts for the main form.
 * AudioHandling takes a trade event, works out pitch and alert, and when volume control or volume
 * alerts are on, asks ManageTradeSoundsAndVolumeAlerts to fold every enabled volume control into
 * one trade sound volume, which then goes to SoundControl. Each control's new state is compared
 * with its previous state, kept in a form field, to pick an alert. The alert is filtered through
 * the per-control option flags and queued with SetCurrentAndNextVolumeAlert. The stored states and
 * volume counters are read again by UpdateIndicator and DisplayVolume, so they must be written
 * before the display runs. The handlers that compare states must be called before the field
 * holding the previous state is overwritten.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Media;
using System.Reflection;
using DorvoLor;
using DorvoLor.Lib;

namespace DorvoLor.Lib
{
    public partial class MainForm : Form
    {
        #region "AudioHandling"

        /// <summary>
        /// Returns true when a trade sound was sent to SoundControl, and also when an exception was
        /// caught. Returns false when aggregate volume is on and this event is not a new aggregate
        /// sound, or when the final volume is zero or below. Even in the false cases
        /// tradeSoundVolume carries the computed volume and _globalVolume has already been updated.
        /// </summary>
        private bool AudioHandling(SoundCompleteEventArgs sound, out int tradeSoundVolume)
        {
            var price = sound.Price; 
            var volume = sound.Volume; 
            var timeStamp = sound.TimeStamp;
            // Seeds the out value with the global option, so a caller gets that volume when volume
            // processing is skipped or an exception is thrown before any later assignment.
            tradeSoundVolume = _options.GlobalVolume;

            try
            {
                // Side codes 1 (at the bid) and 4 (below the bid) both count as atBid here, as in
                // TimeSalesAlertHandling.
                var atBid = sound.BidOrAsk == 1 || sound.BidOrAsk == 4;

                // Pitch and alert are worked out before any volume logic, so OverrideVolumeControl
                // and SoundControl below get them for this same trade.
                var pitch = PitchControl(price, atBid);
                var alert = AlertControl(price);
                // Must be set before ManageTradeSoundsAndVolumeAlerts, whose time-and-sales
                // control reads _timeSalesSize. TwitterHandling and DisplayVolume read the same
                // field later.
                _timeSalesSize = (int)sound.MaxSize;

                // With both switches off, no control runs and no state field changes, so
                // tradeSoundVolume stays at the global option.
                if(_volumeControlEnabled || _options.EnableVolumeAlerts)
                {
                    // Gets price, volume, time stamp and side of this trade ahead of
                    // ManageTradeSoundsAndVolumeAlerts in the same call.
                    CalculateTradedVolume(price, volume, timeStamp, atBid);
                    tradeSoundVolume = ManageTradeSoundsAndVolumeAlerts(atBid, sound); //controlled by main Volume mode
                }

                // volume override when alert sound is played - used for some special alert volume overrides
                int alertVolumeOverride;
                // Runs after the combined control volume, so a true result replaces whatever the
                // controls produced for this trade.
                if(OverrideVolumeControl(alert, atBid, out alertVolumeOverride))
                    tradeSoundVolume = alertVolumeOverride;

                // lower volume has first priority over other volume alerts or sounds.. even the Bid/Offer volume
                if(tradeSoundVolume < _globalVolume)
                {
                    // A quieter trade lowers _globalVolume only when the handshake flag is set,
                    // and clearing it lets just one drop through per handshake. A louder or equal
                    // trade always raises it. Example: _globalVolume 80, trade volume 50, flag
                    // false leaves 80. With the flag true it becomes 50 and the flag is cleared.
                    if(_squawkHandshake)
                    {
                        _globalVolume = tradeSoundVolume;
                        _squawkHandshake = false;
                    }
                }
                else if(tradeSoundVolume >= _globalVolume)
                    _globalVolume = tradeSoundVolume;

                // should we discard individual trade lot sounds?
                if(AggregateVolumeEnabled && !sound.NewAggregateSound)
                    return false;

                // are there any trade sounds that should be played
                if(tradeSoundVolume > 0)
                {
                    // By default pressure comes from this trade's side. Codes 1 and 4 give true,
                    // which marks selling.
                    var sellingPressure = atBid; //the original AtBid MD bid/offer logic

                    // "cancellation" order processing for supporting "Delta Volume" type volume controls.  Delta Selling Pressure Indication.
                    if(_options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume)
                    { 
                        // In delta mode with Auto or Volume in Time trade sounds on, the sound
                        // follows the cached delta direction rather than this trade's side. It
                        // passes -1 in place of the side code and returns at once, so the call at
                        // the end is skipped.
                        if(_options.AutoVolumeSettings.EnableTradeSounds || _options.VolInTimeVolumeSettings.EnableTradeSounds)
                        {
                            sellingPressure = _deltaSellingPressure; //reset to the cached delta settings
                            SoundControl(price, pitch, tradeSoundVolume, alert, sellingPressure, -1);
                            return true;
                        }
                      
                    }    
                    
                    // Reached in every other case with the trade's own side code, including delta
                    // mode when neither of those two controls has trade sounds on.
                    SoundControl(price, pitch, tradeSoundVolume, alert, sellingPressure, sound.BidOrAsk);
                    return true;
                }
              
                // A zero or negative volume means every control and override left this trade
                // silent.
                return false;
            }
            catch(Exception ex)
            {
                // The error is logged and true is returned. tradeSoundVolume keeps whatever value
                // it had been given before the throw.
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
                return true;
            }
        }

        /// <summary>
        /// Builds one volume from up to eight controls, checked in a fixed order. Each enabled
        /// control gets a level from VolumeControl, or AutoDeltaVolumeControl for Auto in delta
        /// mode. A result of zero or more counts as triggered and is folded into combinedVolume.
        /// When CombinedTradeSoundMode is not Any, the fold takes the minimum, starting from
        /// GlobalVolume; in Any mode it takes the maximum, starting from 0. If nothing triggers,
        /// GlobalVolume is returned. After an exception the result is 0.
        /// </summary>
        private int ManageTradeSoundsAndVolumeAlerts(bool atBid, SoundCompleteEventArgs sound)
        {
            try
            {
                var bidOrAsk = sound.BidOrAsk;
                var alarmTriggered = false;
                // True for every mode except Any. It chooses a minimum fold, where the quietest
                // triggered control wins, over a maximum fold, where the loudest wins.
                var combinedMin = (_options.CombinedTradeSoundMode != TradeSoundMode.Any);
                // A minimum fold needs a ceiling to start from, so it starts at the global volume.
                // A maximum fold starts at 0, so any triggered control can only raise it.
                var combinedVolume = combinedMin ? _options.GlobalVolume : 0; //start Min with defaults (from Global combined sounds)

                #region Volume at Price

                // Each block runs when either its trade sounds or its alert mode is on. The state
                // is recorded in both cases, so alerts work with sounds off and the indicator
                // still updates.
                if(_options.VolAtPriceVolumeSettings.EnableTradeSounds ||
                   _options.VolAtPriceVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    int state;
                    // The out state is the level band the measure fell into. It is compared with
                    // the stored previous state below before that is replaced.
                    var vapVol = VolumeControl(_volumeAtPrice, _options.VolAtPriceVolumeSettings, out state);
                    if(vapVol >= 0)
                    {
                        // Volume at Price is first, so it assigns instead of folding and replaces
                        // even the GlobalVolume start value. Example: minimum fold, GlobalVolume
                        // 70 and vapVol 90 gives 90 here. A later Volume in Time of 60 then lowers
                        // it to 60.
                        combinedVolume = vapVol;
                        alarmTriggered = true;
                    }

                    // alert announcements
                    if(_options.VolAtPriceVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off) 
                        VolumeAlertHandling(state, _volumeAtPriceState, VolumeControlMode.VolumeAtPrice, _volumeAtPrice, sound.Price);             

                    // Written only after VolumeAlertHandling has compared the new state with the
                    // old one. Moving this line up would make every comparison equal and stop all
                    // Volume at Price alerts.
                    _volumeAtPriceState = state;
                }

                #endregion

                #region Volume in Time

                if(_options.VolInTimeVolumeSettings.EnableTradeSounds ||
                   _options.VolInTimeVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    int state;
                    // In delta mode the size of the net delta is compared with the thresholds, so
                    // heavy selling reaches the same levels as heavy buying. Example: delta -500
                    // is tested as 500. The alert below still reports _volumeInTime.
                    var volumeValue = _options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume ? Math.Abs(_deltaVolumeInTime) : _volumeInTime;

                    // Same out-state pattern as Volume at Price, but from here on each triggered
                    // result is folded with min or max instead of overwriting.
                    var vitVol = VolumeControl(volumeValue, _options.VolInTimeVolumeSettings, out state);
                    if(vitVol >= 0)
                    {
                        combinedVolume = combinedMin ? Math.Min(vitVol, combinedVolume) : Math.Max(vitVol, combinedVolume); 
                        alarmTriggered = true;
                    }

                    if(_options.VolInTimeVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off) 
                        VolumeAlertHandling(state, _volumeInTimeState, VolumeControlMode.VolumeInTime, _volumeInTime, sound.Price);      

                    // Kept for the next trade's comparison and read directly by UpdateIndicator.
                    _volumeInTimeState = state;
                }

                #endregion

                #region Smart Volume

                if(_options.SmartVolumeSettings.EnableTradeSounds ||
                   _options.SmartVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    int state;
                    // Smart volume keeps its previous state per profile, in the entry at
                    // _smartVolumeIndex, rather than in one field.
                    var smartVol = VolumeControl(_smartVolume, _options.SmartVolumeSettings, out state);
                    if(smartVol >= 0)
                    {
                        combinedVolume = combinedMin ? Math.Min(smartVol, combinedVolume) : Math.Max(smartVol, combinedVolume);
                        alarmTriggered = true;
                    }

                    if(_options.SmartVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                        VolumeAlertHandling(state, _smartVolumeProfiles[_smartVolumeIndex].FixedState, VolumeControlMode.SmartVolume, _smartVolume, sound.Price);
                        
                    // Stored in the active profile so that its next comparison uses its own
                    // history. It is also copied to _lastSmartState, the value the indicator
                    // reads.
                    _smartVolumeProfiles[_smartVolumeIndex].FixedState = state;
                    _lastSmartState = state;
                }

                #endregion

                #region Volume Profile Fixed

                if(_options.VpVolumeSettings.EnableTradeSounds ||
                   _options.VpVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    int state;
                    // The fixed and relative profile blocks both measure _volumeProfileAtPrice but
                    // use different settings and separate stored states in the current profile
                    // entry.
                    var fixedVol = VolumeControl(_volumeProfileAtPrice, _options.VpVolumeSettings, out state);
                    if (fixedVol >= 0)
                    {
                        combinedVolume = combinedMin ? Math.Min(fixedVol, combinedVolume) : Math.Max(fixedVol, combinedVolume);
                        alarmTriggered = true;
                    }

                    if(_options.VpVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off) 
                        VolumeAlertHandling(state, _volumeProfile.VP[_volumeProfile.Index].FixedState, VolumeControlMode.VolumeProfileFixed, _volumeProfileAtPrice, sound.Price);

                    _volumeProfile.VP[_volumeProfile.Index].FixedState = state;
                    // Fixed and relative both write _lastVolumeProfileState. When both are
                    // enabled, the relative block runs later and its state is what the indicators
                    // show.
                    _lastVolumeProfileState = state;
                }

                #endregion

                #region Volume Profile Relative

                if (_options.RelativeVpVolumeSettings.EnableTradeSounds ||
                    _options.RelativeVpVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    int state;
                    // Same measure as the fixed block, judged against the relative settings, so
                    // the two can land in different bands for one trade.
                    var relativeVol = VolumeControl(_volumeProfileAtPrice, _options.RelativeVpVolumeSettings, out state);
                    if(relativeVol >= 0)
                    {
                        combinedVolume = combinedMin ? Math.Min(relativeVol, combinedVolume) : Math.Max(relativeVol, combinedVolume);   
                        alarmTriggered = true;
                    }
                   
                    if(_options.RelativeVpVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off) 
                        VolumeAlertHandling(state, _volumeProfile.VP[_volumeProfile.Index].RelativeState, VolumeControlMode.VolumeProfileRelative, _volumeProfileAtPrice, sound.Price);

                    _volumeProfile.VP[_volumeProfile.Index].RelativeState = state;
                    // Overwrites the fixed block's value from the same trade, as noted above.
                    _lastVolumeProfileState = state;
                }
                #endregion

                #region Auto Volume
                if(_options.AutoVolumeSettings.EnableTradeSounds || _options.AutoVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    // Without a positive maximum threshold the Auto control is skipped entirely.
                    // No volume is folded, no alert is raised and _autoVolumeState keeps its old
                    // value.
                    if(_options.AutoVolumeSettings.MaximumThreshold > 0)
                    {
                        int state;
                        if(_options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume)
                        {
                            // Delta mode uses the delta-aware control. It assigns state through
                            // its out parameter just like VolumeControl, so the alert call after
                            // the branch always has a value.
                            var autoVol = AutoDeltaVolumeControl(_autoVolume, _options.AutoVolumeSettings, out state);
                            if(autoVol >= 0)
                            {
                                // Inside the interquartile band the trade is treated as ordinary
                                // and gets the below-minimum volume. Example: quartiles 100 and
                                // 400 with _autoVolume 250 gives AutoBelowMinVolume. At exactly
                                // 400 the control's own level is kept, because both tests are
                                // strict.
                                if(_autoVolume > _volumeAnalysisSeries.LowerQuartileValue && _autoVolume < _volumeAnalysisSeries.UpperQuartileValue)
                                    autoVol = _options.AutoBelowMinVolume;

                                combinedVolume = combinedMin ? Math.Min(autoVol, combinedVolume) : Math.Max(autoVol, combinedVolume); 
                                alarmTriggered = true;
                            }
                        }
                        else
                        {
                            var autoVol = VolumeControl(_autoVolume, _options.AutoVolumeSettings, out state);
                            if(autoVol >= 0)
                            {
                                // In total mode the quiet case is a fixed minimum threshold
                                // instead of quartiles. Example: minimum 50 and _autoVolume 30
                                // gives AutoBelowMinVolume.
                                if(_autoVolume < _options.AutoVolumeSettings.MinimumThreshold)
                                    autoVol = _options.AutoBelowMinVolume;

                                combinedVolume = combinedMin ? Math.Min(autoVol, combinedVolume) : Math.Max(autoVol, combinedVolume);   
                                alarmTriggered = true;
                            }
                        }

                        if(_options.AutoVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                        {
                            VolumeAlertHandling(state, _autoVolumeState, VolumeControlMode.Auto, _autoVolume, sound.Price);
                        }

                        // Stored only when the maximum threshold is positive, after the alert has
                        // compared it.
                        _autoVolumeState = state;
                    }
                }
                #endregion

                #region BidOffer

                // Bid/offer takes part only through trade sounds. No alert handler is called here,
                // and its state is kept just for the indicator.
                if (_options.BidOfferAlertSettings.EnableTradeSounds)
                {
                    int state;
                    // A bid-side trade is measured against the last bid volume, and any other
                    // trade against the last ask volume.
                    var bidOffering = atBid ? _lastBidVol : _lastAskVol; //control by mode for Bid or Offer situation
                    var bidOffer = VolumeControl(bidOffering, _options.BidOfferAlertSettings, out state);

                    if(bidOffer >= 0)
                    {
                        combinedVolume = combinedMin ? Math.Min(bidOffer, combinedVolume) : Math.Max(bidOffer, combinedVolume);
                        alarmTriggered = true;
                    }

                    // UpdateIndicator shows this value plus 10 when bid/offer alert mode is off.
                    _bidOfferLastState = state;
                }

                #endregion

                #region Time and Sales Size Alerts

                if(_options.TimeSalesVolumeSettings.EnableTradeSounds || _options.TimeSalesVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                {
                    int state;
                    // Uses the trade's largest size, set from MaxSize in AudioHandling.
                    var timeSalesVol = VolumeControl(_timeSalesSize, _options.TimeSalesVolumeSettings, out state);

                    if(timeSalesVol >= 0)
                    {
                        // When the mode is Any, a size below the minimum threshold silences the
                        // trade even if other controls triggered. Otherwise the louder of the size
                        // volume and the combined volume applies, where the combined volume counts
                        // only if an earlier control triggered. Example: size 5 with minimum 10
                        // gives 0.
                        if(_options.CombinedTradeSoundMode == TradeSoundMode.Any)
                            combinedVolume = _timeSalesSize < _options.TimeSalesVolumeSettings.MinimumThreshold ? 0 : Math.Max(timeSalesVol, (alarmTriggered ? combinedVolume : 0));
                        else
                            combinedVolume = combinedMin ? Math.Min(timeSalesVol, combinedVolume) : Math.Max(timeSalesVol, combinedVolume);

                        alarmTriggered = true;
                    }

                    // The raw side code is passed so the alert can tell at-quote trades from ones
                    // beyond the quote. The handler compares with _timeSalesState before the
                    // assignment below replaces it.
                    if(_options.TimeSalesVolumeSettings.VolumeAlertMode > VolumeAlertMode.Off)
                        TimeSalesAlertHandling(state, bidOrAsk, (int)_timeSalesSize, sound.Price);

                    // TimeSalesAlertHandling may already have written this field. Assigning here
                    // also covers the case where alert mode is off and the handler never ran.
                    _timeSalesState = state;
                }

                #endregion

                // When no control produced a level of zero or more, the trade plays at the global
                // volume, whatever the fold mode.
                return !alarmTriggered ? _options.GlobalVolume : combinedVolume; 
            }
           catch(Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            } 

            // Reached only after an exception, and gives a silent trade.
            return 0;
        }

        /// <summary>
        /// Raises a market event only for trades whose state is at least SecondLevel, and only when
        /// the sound device name starts with the prefix tested below.
        /// </summary>
        private void TwitterHandling(bool atBid, SoundCompleteEventArgs sound, int state)
        {
            // Tweet on every trade Alert if selected in the trade sound device
            if(_options.SoundDevice.StartsWith("twitter"))
            {
                // Comparing the int state with the enum's value lets any state at or above
                // SecondLevel pass.
                if(state >= (int)TradeSoundState.SecondLevel)
                {
                    var size = (int)_timeSalesSize;
                    if(atBid)
                    {
                        // Doubled braces in string.Format become literal braces, so the payload is
                        // a small JSON object. Example: price 10.5 and size 200 give
                        // {"price":"10.5","size":"200","stream":"<device>"}. Bid-side trades are
                        // reported as sells, all others as buys.
                        OnMarketEvent(new MarketEventArgs("LargeSell", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", sound.Price, size, _options.SoundDevice)));
                    }
                    else
                    {
                        OnMarketEvent(new MarketEventArgs("LargeBuy", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", sound.Price, size, _options.SoundDevice)));
                    }
                }
            }
        }

        #endregion

        #region Sound Volume Controls

        /// <summary>
        /// sets the alert used in the text-only announcements
        /// </summary>
        private void VolumeAlertHandling(int state, int prevState, VolumeControlMode type, double volume = 0, double price = 0)
        {
            // Turns a change between two of the four states into one alert. A rise is named for
            // the level reached: DefaultVolume gives Minimum, FirstLevel gives Middle, SecondLevel
            // gives Maximum. A fall is named for the level just above the target, so SecondLevel
            // to FirstLevel gives MaximumDecreasing and FirstLevel to Disabled gives
            // MinimumDecreasing. When _deltaSellingPressure is set, the Selling variant is used
            // instead.
            try
            {
                //only set the alerts on the initial crossover boundaries being tripped - and make sure the alert is enabled
                if (state == prevState || !_options.EnableVolumeAlerts) 
                    return;

                var volumeAlert = VolumeAlert.None;
                // A state or previous state outside the four listed values leaves the alert as
                // None, so nothing is scheduled.
                switch(prevState)
                {
                    case ((int)TradeSoundState.Disabled) :
                        switch(state)
                        {
                            case (int)TradeSoundState.DefaultVolume : volumeAlert = _deltaSellingPressure ? VolumeAlert.MinimumIncreasingSelling : VolumeAlert.MinimumIncreasing;
                                break;
                            case (int)TradeSoundState.FirstLevel : volumeAlert = _deltaSellingPressure ? VolumeAlert.MiddleIncreasingSelling : VolumeAlert.MiddleIncreasing;
                                break;
                            case (int)TradeSoundState.SecondLevel : volumeAlert = _deltaSellingPressure ? VolumeAlert.MaximumIncreasingSelling : VolumeAlert.MaximumIncreasing;
                                break;
                        }
                        break;
                    case ((int)TradeSoundState.DefaultVolume) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.Disabled) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MinimumDecreasingSelling : VolumeAlert.MinimumDecreasing;
                                break;
                            case ((int)TradeSoundState.FirstLevel) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MiddleIncreasingSelling : VolumeAlert.MiddleIncreasing;
                                break;
                            case ((int)TradeSoundState.SecondLevel) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MaximumIncreasingSelling : VolumeAlert.MaximumIncreasing;
                                break;
                        }
                        break;
                    case ((int)TradeSoundState.FirstLevel) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.Disabled) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MinimumDecreasingSelling : VolumeAlert.MinimumDecreasing;
                                break;
                            case ((int)TradeSoundState.DefaultVolume) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MiddleDecreasingSelling : VolumeAlert.MiddleDecreasing;
                                break;
                            case ((int)TradeSoundState.SecondLevel) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MaximumIncreasingSelling : VolumeAlert.MaximumIncreasing;
                                break;
                        }
                        break;
                    case ((int)TradeSoundState.SecondLevel) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.Disabled) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MinimumDecreasingSelling : VolumeAlert.MinimumDecreasing;
                                break;
                            case ((int)TradeSoundState.DefaultVolume) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MiddleDecreasingSelling : VolumeAlert.MiddleDecreasing;
                                break;
                            case ((int)TradeSoundState.FirstLevel) : volumeAlert = _deltaSellingPressure ? VolumeAlert.MaximumDecreasingSelling : VolumeAlert.MaximumDecreasing;
                                break;
                        }
                        break;
                }

                // Scheduling still checks the per-control flags for the mode passed in, so a
                // transition can be computed here and then dropped.
                if (volumeAlert != VolumeAlert.None)
                    GeneralVolumeAlertSchedule(volumeAlert, type, volume, price);
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        private void BidOfferAlertHandling(int state, int prevState, VolumeControlMode type, double volume, double price, bool isBidAlert = false)
        {
            // Like VolumeAlertHandling, but builds two values. volumeAlert names the level and
            // side, such as MediumVolAtBid. volumeAlertOptions names the generic direction, such
            // as MiddleIncreasing, and is used for the enabled check. Example: FirstLevel to
            // DefaultVolume on the bid gives MinimumVolAtBid with MiddleDecreasing.
            try
            {
                // only set the alerts on the initial crossover boundaries being tripped - and make sure the alert is enabled
                if (state == prevState || !_options.EnableVolumeAlerts) 
                    return;

                // volumeAlertOptions is passed on as the third argument of
                // SetCurrentAndNextVolumeAlert, while volumeAlert is what gets announced.
                var volumeAlert = VolumeAlert.None;
                var volumeAlertOptions = VolumeAlert.None;

                switch(prevState)
                {
                    case ((int)TradeSoundState.Disabled) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.DefaultVolume) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MinimumVolAtBid : VolumeAlert.MinimumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MinimumIncreasing;
                                break;
                            case ((int)TradeSoundState.FirstLevel) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MediumVolAtBid : VolumeAlert.MediumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MiddleIncreasing;
                                break;
                            case ((int)TradeSoundState.SecondLevel) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MaximumVolAtBid : VolumeAlert.MaximumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MaximumIncreasing;
                                break;
                        }
                        break;
                    case ((int)TradeSoundState.DefaultVolume) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.Disabled) : 
                                volumeAlert = isBidAlert ? VolumeAlert.BelowMinimumVolAtBid : VolumeAlert.BelowMinimumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MinimumDecreasing;
                                break;
                            case ((int)TradeSoundState.FirstLevel) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MediumVolAtBid : VolumeAlert.MediumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MiddleIncreasing;
                                break;
                            case ((int)TradeSoundState.SecondLevel) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MaximumVolAtBid : VolumeAlert.MaximumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MaximumIncreasing;
                                break;
                        }
                        break;
                    case ((int)TradeSoundState.FirstLevel) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.Disabled) : 
                                volumeAlert = isBidAlert ? VolumeAlert.BelowMinimumVolAtBid : VolumeAlert.BelowMinimumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MinimumDecreasing;
                                break;
                            case ((int)TradeSoundState.DefaultVolume) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MinimumVolAtBid : VolumeAlert.MinimumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MiddleDecreasing;
                                break;
                            case ((int)TradeSoundState.SecondLevel) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MaximumVolAtBid : VolumeAlert.MaximumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MaximumIncreasing;
                                break;
                        }
                        break;
                    case ((int)TradeSoundState.SecondLevel) :
                        switch(state)
                        {
                            case ((int)TradeSoundState.Disabled) : 
                                volumeAlert = isBidAlert ? VolumeAlert.BelowMinimumVolAtBid : VolumeAlert.BelowMinimumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MinimumDecreasing;
                                break;
                            case ((int)TradeSoundState.DefaultVolume) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MinimumVolAtBid : VolumeAlert.MinimumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MiddleDecreasing;
                                break;
                            case ((int)TradeSoundState.FirstLevel) : 
                                volumeAlert = isBidAlert ? VolumeAlert.MediumVolAtBid : VolumeAlert.MediumVolAtOffer;
                                volumeAlertOptions = VolumeAlert.MaximumDecreasing;
                                break;
                        }
                        break;
                }

                if (volumeAlert != VolumeAlert.None)
                {
                    // The generic alert is checked rather than the side-specific one, so a side
                    // alert is gated by the same increasing and decreasing flags the other
                    // controls use.
                    if(!IsAlertEnabled(volumeAlertOptions, type))
                        return;

                    SetCurrentAndNextVolumeAlert(volumeAlert, type, volumeAlertOptions, volume, price);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        private void GeneralVolumeAlertSchedule(VolumeAlert volumeAlert, VolumeControlMode mode, double volume = 0, double price = 0)
        {
            // Checks the per-control flag for this alert, then queues it with None as the
            // companion alert.
            try
            {
                if (!IsAlertEnabled(volumeAlert, mode)) 
                    return;

                SetCurrentAndNextVolumeAlert(volumeAlert, mode, VolumeAlert.None, volume, price);
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #endregion Sound Volume Controls


        private bool IsAlertEnabled(VolumeAlert volumeAlert, VolumeControlMode type)
        {
            // Picks the alert option set that belongs to the control mode. TimeAndSales and any
            // other unlisted mode return false, and time-and-sales alerts are gated by their own
            // option flags in TimeSalesAlertSchedule instead.
            try
            {
                var returnValue = false;

                switch (type)
                {
                    case VolumeControlMode.Auto:
                        returnValue = CheckEnabled(volumeAlert, _options.AutoVolumeAlerts);
                        break;
                    case VolumeControlMode.VolumeInTime:
                        returnValue = CheckEnabled(volumeAlert, _options.VolInTimeVolumeAlerts);
                        break;
                    case VolumeControlMode.VolumeAtPrice:
                        returnValue = CheckEnabled(volumeAlert, _options.VolAtPriceVolumeAlerts);
                        break;
                    case VolumeControlMode.SmartVolume:
                        returnValue = CheckEnabled(volumeAlert, _options.SmartVolumeAlerts);
                        break;
                    case VolumeControlMode.VolumeProfileFixed:
                        returnValue = CheckEnabled(volumeAlert, _options.VPVolumeAlerts);
                        break;
                    case VolumeControlMode.VolumeProfileRelative:
                        returnValue = CheckEnabled(volumeAlert, _options.RelativeVpVolumeAlerts);
                        break;
                    case VolumeControlMode.BidOfferVolume:
                        returnValue = CheckEnabled(volumeAlert, _options.BidOfferAlerts);
                        break;
                }            

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }

            return false;
        }

        private bool CheckEnabled(VolumeAlert volumeAlert, UserOptions.VolumeAlerts alert)
        {
            // Plain and Selling variants share one flag each. The side-specific bid/offer alerts
            // are mapped onto the generic flags that can produce them. Alerts not listed, such as
            // the size alerts and Price, return false.
            try
            {
                var returnValue = false;

                switch(volumeAlert)
                {
                    case VolumeAlert.MinimumIncreasing :
                    case VolumeAlert.MinimumIncreasingSelling :
                        returnValue = alert.MinimumVolumeIncreasingAlert;
                        break;
                    case VolumeAlert.MiddleIncreasing :
                    case VolumeAlert.MiddleIncreasingSelling :
                        returnValue = alert.MiddleVolumeIncreasingAlert;
                        break;
                    case VolumeAlert.MaximumIncreasing :
                    case VolumeAlert.MaximumIncreasingSelling :
                        returnValue = alert.MaximumVolumeIncreasingAlert;
                        break;
                    case VolumeAlert.MaximumDecreasing :
                    case VolumeAlert.MaximumDecreasingSelling :
                        returnValue = alert.MaximumVolumeDecreasingAlert;
                        break;
                    case VolumeAlert.MiddleDecreasing :
                    case VolumeAlert.MiddleDecreasingSelling :
                        returnValue = alert.MiddleVolumeDecreasingAlert;
                        break;
                    case VolumeAlert.MinimumDecreasing :
                    case VolumeAlert.MinimumDecreasingSelling :
                        returnValue = alert.MinimumVolumeDecreasingAlert;
                        break;
                    case VolumeAlert.BelowMinimumVolAtBid :
                    case VolumeAlert.BelowMinimumVolAtOffer :
                        // Falling below the minimum at the bid or offer is gated by the
                        // minimum-decreasing flag.
                        returnValue = alert.MinimumVolumeDecreasingAlert;
                        break;
                    case VolumeAlert.MinimumVolAtBid :
                    case VolumeAlert.MinimumVolAtOffer :
                        // Minimum at bid or offer is reached either by rising from Disabled or by
                        // falling from a higher level, so either of those two flags enables it.
                        returnValue = alert.MinimumVolumeIncreasingAlert || alert.MiddleVolumeDecreasingAlert;
                        break;
                    case VolumeAlert.MediumVolAtBid :
                    case VolumeAlert.MediumVolAtOffer :
                        // Medium is reached by rising into the middle band or by falling from the
                        // maximum band, hence the two flags.
                        returnValue = alert.MiddleVolumeIncreasingAlert || alert.MaximumVolumeDecreasingAlert;
                        break;
                    case VolumeAlert.MaximumVolAtBid :
                    case VolumeAlert.MaximumVolAtOffer :
                        returnValue = alert.MaximumVolumeIncreasingAlert;
                        break;
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
            return false;
        }

        private void TimeSalesAlertHandling(int state, int bidOrAsk, int size, double price)
        {
            // Unlike the volume controls, a size alert is raised on every trade unless
            // OnSizeChange is set, in which case only a change from the stored state raises one.
            // Disabled also produces an alert, for a size below the minimum.
            try
            {
                var alert = VolumeAlert.None;
                if (!_options.EnableVolumeAlerts) 
                    return;

                // _timeSalesState still holds the previous trade's state here, because the caller
                // assigns it only after this call returns.
                if (_options.OnSizeChange && state == _timeSalesState) 
                    return;
                
                var atQuote = false;

                // Codes 1 and 4 are bid-side: 1 is at the bid and 4 is below the bid. The others
                // are offer-side: 0 is at the offer and any other is above the offer. atQuote
                // tells a trade at the bid or offer from one beyond it.
                if(bidOrAsk == 1 || bidOrAsk == 4) 
                {
                    // Example: code 4 in state SecondLevel gives MaximumSizeBelowBid, and code 1
                    // in DefaultVolume gives MinimumSizeAtBid.
                    atQuote = bidOrAsk == 1;
                    switch (state)
                    {
                        case ((int) TradeSoundState.Disabled) :
                            alert = atQuote ? VolumeAlert.BelowMinimumSizeAtBid : VolumeAlert.BelowMinimumSizeBelowBid;
                            break;
                        case ((int) TradeSoundState.DefaultVolume) :
                            alert = atQuote ? VolumeAlert.MinimumSizeAtBid : VolumeAlert.MinimumSizeBelowBid;
                            break;
                        case ((int) TradeSoundState.FirstLevel) :
                            alert = atQuote ? VolumeAlert.MediumSizeAtBid : VolumeAlert.MediumSizeBelowBid;
                            break;
                        case ((int) TradeSoundState.SecondLevel) :
                            alert = atQuote ? VolumeAlert.MaximumSizeAtBid : VolumeAlert.MaximumSizeBelowBid;
                            break;
                    }
                }
                else
                {
                    // Offer side: code 0 gives the at-offer alerts and any other code gives the
                    // above-offer ones. Example: code 2 in FirstLevel gives MediumSizeAboveOffer.
                    atQuote = bidOrAsk == 0;
                    switch (state)
                    {
                        case ((int) TradeSoundState.Disabled) :
                            alert = atQuote ? VolumeAlert.BelowMinimumSizeAtOffer : VolumeAlert.BelowMinimumSizeAboveOffer;
                            break;
                        case ((int) TradeSoundState.DefaultVolume) :
                            alert = atQuote ? VolumeAlert.MinimumSizeAtOffer : VolumeAlert.MinimumSizeAboveOffer;
                            break;
                        case ((int) TradeSoundState.FirstLevel) :
                            alert = atQuote ? VolumeAlert.MediumSizeAtOffer : VolumeAlert.MediumSizeAboveOffer;
                            break;
                        case ((int) TradeSoundState.SecondLevel) :
                            alert = atQuote ? VolumeAlert.MaximumSizeAtOffer : VolumeAlert.MaximumSizeAboveOffer;
                            break;
                    }
                }

                // Stored before scheduling, so an exception inside TimeSalesAlertSchedule, which
                // it catches itself, still leaves the new state recorded.
                _timeSalesState = state; //which can be every change state, if OnSizeChange is set to false
                if (alert != VolumeAlert.None)
                    TimeSalesAlertSchedule(alert, size, price);
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        private void TimeSalesAlertSchedule(VolumeAlert volumeAlert, int size, double price)
        {
            // Each size level has one option flag, shared by its bid and offer variants. A passing
            // alert is queued with itself as the companion alert and the trade size as the volume,
            // without a price.
            try
            {
                var success = false;

                switch (volumeAlert)
                {
                    case VolumeAlert.BelowMinimumSizeAtBid :
                    case VolumeAlert.BelowMinimumSizeBelowBid :
                        if (_options.BelowMinimumSizeAlertAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.MinimumSizeAtBid :
                    case VolumeAlert.MinimumSizeBelowBid :
                        if (_options.MinimumSizeAlertAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.MediumSizeAtBid :
                    case VolumeAlert.MediumSizeBelowBid :
                        if (_options.MiddleSizeAlertAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.MaximumSizeAtBid :
                    case VolumeAlert.MaximumSizeBelowBid :
                        if (_options.MaximumSizeAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.BelowMinimumSizeAtOffer :
                    case VolumeAlert.BelowMinimumSizeAboveOffer :
                        if (_options.BelowMinimumSizeAlertAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.MinimumSizeAtOffer :
                    case VolumeAlert.MinimumSizeAboveOffer :
                        if (_options.MinimumSizeAlertAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.MediumSizeAtOffer :
                    case VolumeAlert.MediumSizeAboveOffer :
                        if (_options.MiddleSizeAlertAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                    case VolumeAlert.MaximumSizeAtOffer :
                    case VolumeAlert.MaximumSizeAboveOffer :
                        if (_options.MaximumSizeAlert)
                        {
                            SetCurrentAndNextVolumeAlert(volumeAlert, VolumeControlMode.TimeAndSales, volumeAlert, size);
                            success = true;
                        }
                        break;
                }

                // announce the price after the size alert
                if(success && _options.TimeSalesVolumeSettings.PriceAnnounce)
                    SetCurrentAndNextVolumeAlert(VolumeAlert.Price, VolumeControlMode.TimeAndSales, volumeAlert, size, price);
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
        /// <summary>
        /// Performs updates in the UI thread.
        /// This method acts as the padding between the reports made by the
        /// bgWorkers thread and the updates made on the UI thread</summary>
        private void BackgroundWorker1ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState must be a SoundCompleteEventArgs. Any other payload throws at the cast,
            // which the catch logs. The handler only queues the event and sets a flag, leaving the
            // rest of the work to the consumers of the stack and the flag.
            try
            {
                var sound = (SoundCompleteEventArgs) e.UserState;
                var price = sound.Price;

                // The event is stacked for the view update, and the profile flag marks that a
                // redraw is due. This way the volume profile is not rebuilt for each of many sound
                // events.
                _updateViewStack.Push(sound);
                _volumeProfileUpdateFlag = true; //throttle this, since it gets pinged for each sound event - which is a lot

                // the rest should be off of the UI thread DoWork(), since it's slowing down the message queue processing
                if(sound.PlayedSound && _options.EqualizerEnabled)
                    EqualizerUpdate(sound, price);
            }
            catch(Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #region Display Updates
        /// <summary>Updates the status bar</summary>
        /// <param name="priceIndex">The index of the Price cell in the grid</param>
        /// <param name="volume">Current aggregate sound</param>
        /// <param name="displayVolume">The volume to display in the status bar</param>
        private void UpdateStatusBar(int priceIndex, double volume, double displayVolume,  SoundCompleteEventArgs e)
        {
            // Builds the status text from _statusBarPrice, the size and the display volume. The
            // text changes only when the grid has more rows than priceIndex.
            try
            {
                // With aggregation on, Sz shows the aggregate total when this event starts a new
                // aggregate sound, and the running counter otherwise.
                if(AggregateVolumeEnabled)
                    volume = (e.NewAggregateSound ? e.AggregateVolumeTotal : _aggregateVolumeCounter);

                // The cast to long drops the fraction before formatting. Example: 1234.9 is
                // formatted from 1234.
                var displayVolumeKMB = ToKMB((long)displayVolume);
               
                if (dataGridView1.Rows.Count > priceIndex)
                {
                    var newStatusBarText = string.Format("Pr:  {0}  Sz:  {1}  Vol:  {2}", _statusBarPrice, volume, displayVolumeKMB);
                    toolStripStatusLabel1.Text = newStatusBarText;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Pushes the stored state of each indicator's chosen control into that indicator. Signed
        /// states let an indicator show selling when negative, and the BidOfferVolume case also
        /// offsets some states by 10.
        /// </summary>
        private void UpdateIndicator(double displayVolume)
        {
            // update any volume indicators in the list
            foreach(var indicator in _indicators)
            {
                var mode = indicator.VolumeMode;
                switch (mode)
                {
                    case VolumeControlMode.TimeAndSales :
                        indicator.SetState(_timeSalesState);break;
                    case VolumeControlMode.VolumeAtPrice :
                        indicator.SetState(_volumeAtPriceState);break;
                    case VolumeControlMode.VolumeInTime : 
                        // In total mode the raw state is shown. In delta mode a negative display
                        // volume flips it. Example: state 2 with display volume -300 shows -2.
                        if(_options.VolumeAccumulateMode != VolumeAccumulateMode.DeltaVolume)
                            indicator.SetState(_volumeInTimeState);
                        else
                        {
                            var state = _volumeInTimeState;
                            if(displayVolume < 0)
                                state = state * -1;
                            indicator.SetState(state);
                        }
                        break;
                    case VolumeControlMode.SmartVolume :
                        indicator.SetState(_lastSmartState); break;
                    case VolumeControlMode.VolumeProfileFixed :
                        indicator.SetState(_lastVolumeProfileState); break;
                    case VolumeControlMode.VolumeProfileRelative :
                        indicator.SetState(_lastVolumeProfileState); break;
                    case VolumeControlMode.BidOfferVolume :
                    {
                        var state = 0;
                        if(_options.BidOfferAlertSettings.VolumeAlertMode == VolumeAlertMode.Off)
                        { 
                          // With bid/offer alerts off, only the trade-sound state exists. Adding
                          // 10 moves it into the indicator's separate neutral range.
                          indicator.SetState(_bidOfferLastState + 10);
                        }
                        else
                        {
                            // The stronger side wins, and the offer is shown negative. Example:
                            // offer 2 and bid 1 give -2, bid 3 and offer 1 give 3, and both at 1
                            // give 11.
                            if(_offerAlertState > _bidAlertState)
                                state = _offerAlertState * -1; //opposite state for offer
                            else if(_bidAlertState > _offerAlertState)
                                state = _bidAlertState;
                            else
                                state = _bidAlertState + 10; //just set it to the middle since both states should be equal
                            
                            indicator.SetState(state);
                        }
                    }
                        break;
                    case VolumeControlMode.Auto : 
                        if(_options.VolumeAccumulateMode != VolumeAccumulateMode.DeltaVolume)
                            indicator.SetState(_autoVolumeState);
                        else
                        {
                            var state = _autoVolumeState;
                            // In delta mode the Auto state is flipped when the cached delta
                            // direction is selling, the same pressure AudioHandling uses for delta
                            // sounds.
                            if(_deltaSellingPressure)
                                state = state * -1;
                            indicator.SetState(state);
                        }
                        break;
                    default :
                        // Modes not listed show the Volume at Price state.
                        indicator.SetState(_volumeAtPriceState);
                        break;
                }
            }         
        }
        #endregion Display Updates

        /// <summary>
        /// Returns the measure behind the main volume mode for display. A zero measure falls back
        /// to the trade size, and an exception gives 0.
        /// </summary>
        private double DisplayVolume()
        {
            try
            {
                var mode = _options.VolumeMode;
                var displayVol = 0d;

                switch(mode)
                {
                    case VolumeControlMode.TimeAndSales :
                        displayVol = _timeSalesSize; 
                        break;
                    case VolumeControlMode.VolumeAtPrice :
                        displayVol = _volumeAtPrice; 
                        break;
                    case VolumeControlMode.VolumeInTime : 
                        // Only TotalVolume shows the running total. Every other accumulate mode
                        // shows the delta, which can be negative.
                        displayVol = _options.VolumeAccumulateMode == VolumeAccumulateMode.TotalVolume ? _volumeInTime : _deltaVolumeInTime;
                        break;
                    case VolumeControlMode.SmartVolume :
                        displayVol = _smartVolume; 
                        break;
                    case VolumeControlMode.VolumeProfileFixed :
                        displayVol = _volumeProfileAtPrice; 
                        break;
                    case VolumeControlMode.VolumeProfileRelative :
                        displayVol = _volumeProfileAtPrice; 
                        break;
                    case VolumeControlMode.Auto :
                        displayVol = _autoVolume; 
                        break;
                    default :
                        displayVol = _volumeAtPrice; //default to volume at price
                        break;
                }

                // Example: Volume at Price mode with _volumeAtPrice 0 and trade size 300 returns
                // 300. A negative delta is not zero, so it is returned unchanged.
                return displayVol == 0 ? _timeSalesSize : displayVol;
            }
            catch(Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }

            return 0;
        }
        #region "Volume Settings"

        #region "VolumeProfile"

        /// <summary>
        /// Redraws the volume profile when either the graphic or the text profile is on.
        /// DisplaySmartVolume chooses between the full profile and the smart profile.
        /// </summary>
        private void UpdateVolumeProfile()
        {
            try
            {
                if(_options.VolumeProfileEnabled || _options.VolumeProfileTextEnabled)
                {
                    if(!_options.DisplaySmartVolume) //are we showing all of the volumes used
                        FullVolumeProfileDisplay();

                    // separate out the Smart Volume Profile from displaying the full profile
                    if(_options.DisplaySmartVolume)
                    {
                        // The smart profile is drawn only when smart volume sounds are on or its
                        // alert mode is not Off. Otherwise nothing is drawn while
                        // DisplaySmartVolume is set.
                        if(_options.SmartVolumeSettings.EnableTradeSounds ||
                           _options.SmartVolumeSettings.VolumeAlertMode != VolumeAlertMode.Off)
                            SmartVolumeProfileDisplay();
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.AddLog(DorvoLor.Logger.Logging.LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #endregion VolumeProfile

        #endregion "Volume Settings"
    }
}
