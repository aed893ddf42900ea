/*
 * Turns volume and time-and-sales alert events into audio: prerecorded alert notes, spoken volumes
 * or prices, and, for maximum-level alerts on a sound device whose name starts with "twitter", a
 * market event carrying a small JSON payload. PitSoundHandling tracks whether volume is rising or
 * falling and decides whether to announce at all. ScheduleSpeechOrSounds then routes either to
 * sound-bank notes or to the speech path, which splits into volume-only, bid/offer and
 * time-and-sales handling. The speech path mostly ends in PlayVolumeVoiceAlert, SquawkVolumeEngine
 * or SquawkPriceEngine, and the note-playing code schedules follow-up callbacks on _clock2 so
 * later alerts can be sequenced. Shared state includes _autoLoopState, the last increased and
 * decreased levels, _squawkActive and _squawkHandshake. Each method logs and swallows its own
 * exceptions, so a failure drops that alert without reaching the caller.
 */
namespace DorvoLor.Lib
{
	#region Using Directives

	using Logger.Logging;
	using System;
	using System.Reflection;
	using System.Threading;
	using System.Web;
	using System.Windows.Forms;
	using Timer = System.Windows.Forms.Timer;

	#endregion

	public partial class MainForm : Form
	{
		/// <summary>
		/// Gates volume alerts through a small state machine held in _autoLoopState. The first
		/// alert after Init is always announced and starts the loop timer. Later rising alerts are
		/// announced only when they climb above the last rising level, and falling alerts are only
		/// recorded. The rising/falling split depends on VolumeAlert ordering, where every value at
		/// or above MinimumIncreasing counts as rising.
		/// </summary>
		private void PitSoundHandling(VolumeAlertSchedule alert, UserOptions.VolumeSettings settings)
		{
			try
			{
				// Only the Init state announces without comparing against a previous level,
				// because there is no earlier level to compare with.
				if (_autoLoopState == AutoLoopState.Init)
				{
					ScheduleSpeechOrSounds(alert, settings, _options.AutoVolumeGeneralAlerts);

					// Records the direction of this first alert so the next call compares against
					// it rather than re-entering Init.
					if (alert.Next >= VolumeAlert.MinimumIncreasing)
					{
						_autoLoopState = AutoLoopState.VolumeIncreased;
						_lastIncreasedVolumeState = alert.Next;
					}
					else
					{
						_autoLoopState = AutoLoopState.VolumeDropped;
						_lastDecreasedVolumeState = alert.Next;
					}

					// The loop callback is scheduled only from this Init branch, PitInterval * 100
					// clock units ahead; for example, PitInterval 5 at clock time 1000 fires at
					// 1500. Other branches leave the timer alone.
					_clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerLoopSound, _clock2.Time + (_options.PitInterval * 100)));
				}
				else if (alert.Next >= VolumeAlert.MinimumIncreasing)
				{
					// NOTE: only squawk if there's volume increase
					if (alert.Next > _lastIncreasedVolumeState)
					{
						// Strictly greater is required, so repeating the same level stays silent.
						// For example, MiddleIncreasing after MiddleIncreasing is not announced,
						// but MaximumIncreasing after MiddleIncreasing is.
						ScheduleSpeechOrSounds(alert, settings, _options.AutoVolumeGeneralAlerts);
					}
					else
					{
						// Clearing _squawkActive marks that nothing is being announced for this
						// alert.
						_squawkActive = false;
					}

					// The level is stored even when it is lower than before, so a drop from Middle
					// to Minimum followed by a rise back to Middle is announced again.
					_lastIncreasedVolumeState = alert.Next;
					_autoLoopState = AutoLoopState.VolumeIncreased;
				}
				else if (alert.Next < VolumeAlert.MinimumIncreasing)
				{
					// Falling alerts make no sound here; they only record the level and clear the
					// active flag. This test is the exact complement of the one above, so it is
					// always true when reached.
					_autoLoopState = AutoLoopState.VolumeDropped;
					_lastDecreasedVolumeState = alert.Next;
					_squawkActive = false;
				}
			}
			catch (Exception ex)
			{
				// A failure is logged and swallowed; any state already assigned before the
				// exception stays as it is.
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Picks between sound-bank notes and speech. It relies on VolumeAlertMode ordering: any
		/// mode above FullVolume uses notes. Any sound mode other than DorvoLor also uses notes,
		/// whatever the alert mode.
		/// </summary>
		private void ScheduleSpeechOrSounds(VolumeAlertSchedule type, UserOptions.VolumeSettings settings, UserOptions.GeneralVolumeAlerts alerts)
		{
			// The alerts argument matters only on the speech branch, and even there a bid/offer
			// alert replaces it with the bid/offer alert set.
			try
			{
				if (settings.VolumeAlertMode > VolumeAlertMode.FullVolume || _options.SoundMode != Soundfont.DorvoLor)
				{
					// The note-bank path ignores the general alert set and handles every alert
					// type itself.
					VolumeAlertSounds(type, settings, 0);
				}
				else
				{
					SquawkVolumeAlert(type, settings, alerts);
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Splits speech alerts by control mode. Bid/offer alerts carry bid/offer VolumeAlert
		/// values, which need a separate switch and a differently typed alert set taken from
		/// _options.
		/// </summary>
		void SquawkVolumeAlert(MainForm.VolumeAlertSchedule type, UserOptions.VolumeSettings settings, UserOptions.GeneralVolumeAlerts alerts)
		{
			try
			{
				if (type.Type == VolumeControlMode.BidOfferVolume)
				{
					SquawkBidOfferAlert(type, settings, this._options.BidOfferVolumeAlerts);
				}
				else
				{
					SquawkVolumeOnlyAlert(type, settings, alerts);
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Speaks or plays a volume-level alert. FullSpeech mode has SquawkVolumeEngine say the
		/// threshold number with a spoken suffix. Every other mode plays a prerecorded alert,
		/// optionally followed 70 units later by a buy or sell cue. Falling alerts announce the
		/// threshold of the level below: MaximumDecreasing speaks MiddleThreshold, and
		/// MiddleDecreasing speaks MinimumThreshold. A VolumeAlert value with no case here produces
		/// no sound.
		/// </summary>
		void SquawkVolumeOnlyAlert(MainForm.VolumeAlertSchedule type, UserOptions.VolumeSettings settings, UserOptions.GeneralVolumeAlerts alerts)
		{
			try
			{
				// A configured VolumeAlertSound overrides the default, and the male-voice flag
				// picks between the two built-in names only when no override is set.
				string volumeSquawk = string.IsNullOrEmpty(settings.VolumeAlertSound) ? settings.EnableVolumeMaleVoice ? "TradedMale" : "Traded" : settings.VolumeAlertSound;
				// These cues stay empty unless the mode and accumulation checks below fill them.
				// An empty cue makes PlayVolumeVoiceAlert play just the main alert.
				string buySquawk = "";
				string sellSquawk = "";

				// Buy and sell cues exist only for Auto or VolumeInTime alerts in DeltaVolume
				// accumulation, where the alert can tell buying from selling pressure.
				if (type.Type == VolumeControlMode.Auto || type.Type == VolumeControlMode.VolumeInTime)
				{
					if (this._options.VolumeAccumulateMode == VolumeAccumulateMode.DeltaVolume)
					{
						sellSquawk = string.IsNullOrEmpty(settings.VolumeAlertSellingSound) ? settings.EnableVolumeMaleVoice ? "SellingMale" : "Selling" : settings.VolumeAlertSellingSound;
						// A configured VolumeAlertSound also replaces the buy cue, so with an
						// override set the main sound and the buy cue are the same name.
						buySquawk = string.IsNullOrEmpty(settings.VolumeAlertSound) ? settings.EnableVolumeMaleVoice ? "BuyingMale" : "Buying" : settings.VolumeAlertSound;
					}
				}

				switch (type.Next)
				{
					// Rising buy-side or total-volume levels speak with volumeSquawk in FullSpeech
					// mode. Only the prerecorded path appends buySquawk.
					case MainForm.VolumeAlert.MinimumIncreasing:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MinimumThreshold, volumeSquawk, settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MinVolumeMale : alerts.MinVolume, settings.MinimumSoundLevel, buySquawk);
						break;

					case MainForm.VolumeAlert.MiddleIncreasing:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MiddleThreshold, volumeSquawk, settings.MiddleSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MidVolumeMale : alerts.MidVolume, settings.MiddleSoundLevel, buySquawk);
						break;

					case MainForm.VolumeAlert.MaximumIncreasing:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MaximumThreshold, volumeSquawk, settings.MaximumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MaxVolumeMale : alerts.MaxVolume, settings.MaximumSoundLevel, buySquawk);

						// Only the maximum levels publish a market event, and only for a device
						// name with this prefix; the sound above still plays first.
						if (_options.SoundDevice.StartsWith("twitter"))
						{
							TwitterHandler(type);
						}
						break;

					case MainForm.VolumeAlert.MinimumDecreasing:
						// Dropping below the minimum has no threshold to speak, so 0 is passed
						// with a fixed "BelowMinVolume" phrase.
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(0, "BelowMinVolume", settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.BelowMinVolumeMale : alerts.BelowMinVolume, settings.MinimumSoundLevel, buySquawk);
						break;

					case MainForm.VolumeAlert.MiddleDecreasing:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MinimumThreshold, volumeSquawk, settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MinVolumeMale : alerts.MinVolume, settings.MinimumSoundLevel, buySquawk);
						break;

					case MainForm.VolumeAlert.MaximumDecreasing:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MiddleThreshold, volumeSquawk, settings.MiddleSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MidVolumeMale : alerts.MidVolume, settings.MiddleSoundLevel, buySquawk);
						break;

					// The selling variants mirror the buying cases but use sellSquawk on both the
					// speech and the prerecorded paths.
					case MainForm.VolumeAlert.MinimumIncreasingSelling:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MinimumThreshold, sellSquawk, settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MinVolumeMale : alerts.MinVolume, settings.MinimumSoundLevel, sellSquawk);
						break;

					case MainForm.VolumeAlert.MiddleIncreasingSelling:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MiddleThreshold, sellSquawk, settings.MiddleSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MidVolumeMale : alerts.MidVolume, settings.MiddleSoundLevel, sellSquawk);
						break;

					case MainForm.VolumeAlert.MaximumIncreasingSelling:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MaximumThreshold, sellSquawk, settings.MaximumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MaxVolumeMale : alerts.MaxVolume, settings.MaximumSoundLevel, sellSquawk);

						if (_options.SoundDevice.StartsWith("twitter"))
						{
							TwitterHandler(type);
						}
						break;

					case MainForm.VolumeAlert.MinimumDecreasingSelling:
						// The selling drop below the minimum speaks the fixed phrase
						// "NormalVolume" instead of "BelowMinVolume".
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(0, "NormalVolume", settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.BelowMinVolumeMale : alerts.BelowMinVolume, settings.MinimumSoundLevel, sellSquawk);
						break;

					case MainForm.VolumeAlert.MiddleDecreasingSelling:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MinimumThreshold, sellSquawk, settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MinVolumeMale : alerts.MinVolume, settings.MinimumSoundLevel, sellSquawk);
						break;

					case MainForm.VolumeAlert.MaximumDecreasingSelling:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MiddleThreshold, sellSquawk, settings.MiddleSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(settings.EnableVolumeMaleVoice ? alerts.MidVolumeMale : alerts.MidVolume, settings.MiddleSoundLevel, sellSquawk);
						break;
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Publishes a maximum-level alert as a MarketEventArgs with a name and a JSON object
		/// holding price, size and stream. Doubled braces in the format string produce literal
		/// braces. The cast truncates size toward zero: Price 4500.25 and Volume 1234.7 give
		/// {"price":"4500.25","size":"1234","stream":"&lt;SoundDevice&gt;"}. Control modes with no
		/// case here, such as VolumeInTime, raise no event.
		/// </summary>
		private void TwitterHandler(MainForm.VolumeAlertSchedule type)
		{
			try
			{
				switch (type.Type)
				{
					case VolumeControlMode.Auto:
						// In TotalVolume mode the event is not split by direction. Otherwise
						// _deltaSellingPressure picks the selling or the buying event name.
						if (_options.VolumeAccumulateMode == VolumeAccumulateMode.TotalVolume)
							OnMarketEvent(new MarketEventArgs("AutoVolumeMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", type.Price, (int) type.Volume, _options.SoundDevice)));
						else if (_deltaSellingPressure)
							OnMarketEvent(new MarketEventArgs("SellingPressureMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", type.Price, (int) type.Volume, _options.SoundDevice)));
						else
							OnMarketEvent(new MarketEventArgs("BuyingPressureMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", type.Price, (int) type.Volume, _options.SoundDevice)));
						break;

					case VolumeControlMode.SmartVolume:
						OnMarketEvent(new MarketEventArgs("SmartVolumeMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", type.Price, (int) type.Volume, _options.SoundDevice)));
						break;

					case VolumeControlMode.BidOfferVolume:
						// Bid/offer alerts publish only at the maximum levels; lower bid/offer
						// levels fall through without an event.
						switch (type.Next)
						{
							case MainForm.VolumeAlert.MaximumVolAtBid:
								OnMarketEvent(new MarketEventArgs("BidVolumeMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", type.Price, (int) type.Volume, _options.SoundDevice)));
								break;

							case MainForm.VolumeAlert.MaximumVolAtOffer:
								OnMarketEvent(new MarketEventArgs("OfferVolumeMax", string.Format("{{\"price\":\"{0}\",\"size\":\"{1}\",\"stream\":\"{2}\"}}", type.Price, (int) type.Volume, _options.SoundDevice)));
								break;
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
		/// Speaks or plays a bid/offer volume alert. Bid alerts take the Sell* prerecorded alerts
		/// and offer alerts take the Buy* ones. Below-minimum alerts always go through
		/// SquawkVolumeEngine with 0, whatever the alert mode, and pass an alert-set name as the
		/// spoken suffix. No buy or sell cue is appended on this path.
		/// </summary>
		void SquawkBidOfferAlert(MainForm.VolumeAlertSchedule type, UserOptions.VolumeSettings settings, UserOptions.TimeSalesSizeGeneralAlerts alerts)
		{
			try
			{
				// Any VolumeAlert value not listed as a bid case, including unexpected ones, is
				// treated as the offer side.
				var isBid = false;

				switch (type.Next)
				{
					case MainForm.VolumeAlert.BelowMinimumVolAtBid:
					case MainForm.VolumeAlert.MinimumVolAtBid:
					case MainForm.VolumeAlert.MediumVolAtBid:
					case MainForm.VolumeAlert.MaximumVolAtBid:
						isBid = true;
						break;
				}

				string squawk;
				if (isBid)
					squawk = string.IsNullOrEmpty(this._options.BidAlertSound) ? settings.EnableVolumeMaleVoice ? "OnBidMale" : "OnBid" : this._options.BidAlertSound;
				else
					squawk = string.IsNullOrEmpty(settings.VolumeAlertSound) ? settings.EnableVolumeMaleVoice ? "OnOfferMale" : "OnOffer" : settings.VolumeAlertSound;

				switch (type.Next)
				{
					case MainForm.VolumeAlert.MinimumVolAtBid:
					case MainForm.VolumeAlert.MinimumVolAtOffer:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MinimumThreshold, squawk, settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(isBid ? settings.EnableVolumeMaleVoice ? alerts.SellMinSizeMale : alerts.SellMinSize : settings.EnableVolumeMaleVoice ? alerts.BuyMinSizeMale : alerts.BuyMinSize, settings.MinimumSoundLevel);
						break;

					case MainForm.VolumeAlert.MediumVolAtBid:
					case MainForm.VolumeAlert.MediumVolAtOffer:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MiddleThreshold, squawk, settings.MiddleSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(isBid ? settings.EnableVolumeMaleVoice ? alerts.SellMidSizeMale : alerts.SellMidSize : settings.EnableVolumeMaleVoice ? alerts.BuyMidSizeMale : alerts.BuyMidSize, settings.MiddleSoundLevel);
						break;

					case MainForm.VolumeAlert.MaximumVolAtBid:
					case MainForm.VolumeAlert.MaximumVolAtOffer:
						if (settings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							SquawkVolumeEngine(settings.MaximumThreshold, squawk, settings.MaximumSoundLevel, settings.EnableVolumeMaleVoice);
						else
							PlayVolumeVoiceAlert(isBid ? settings.EnableVolumeMaleVoice ? alerts.SellMaxSizeMale : alerts.SellMaxSize : settings.EnableVolumeMaleVoice ? alerts.BuyMaxSizeMale : alerts.BuyMaxSize, settings.MaximumSoundLevel);
						// As with volume-only alerts, only the maximum level publishes a market
						// event.
						if (_options.SoundDevice.StartsWith("twitter"))
						{
							TwitterHandler(type);
						}
						break;

					case MainForm.VolumeAlert.BelowMinimumVolAtBid:
					case MainForm.VolumeAlert.BelowMinimumVolAtOffer:
						// This case has no FullSpeech check, so it behaves the same in every alert
						// mode.
						SquawkVolumeEngine(0, isBid ? settings.EnableVolumeMaleVoice ? alerts.SellBelowMinSizeMale : alerts.SellBelowMinSize : settings.EnableVolumeMaleVoice ? alerts.BuyBelowMinSizeMale : alerts.BuyBelowMinSize, settings.MinimumSoundLevel, settings.EnableVolumeMaleVoice);
						break;
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Announces a single time-and-sales print, or its price when Next is VolumeAlert.Price.
		/// Bid-side and below-bid prints use the hit sound and Sell* alerts, while offer-side and
		/// above-offer prints use the lift sound and Buy* alerts. The male parameter picks only the
		/// prerecorded alert files; spoken phrases use the settings' voice flag.
		/// </summary>
		void SquawkTimeSales(MainForm.VolumeAlertSchedule type, bool male)
		{
			try
			{
				// The trade-through sounds depend on enum ordering: any Next at or above
				// BelowMinimumSizeAboveOffer selects them. A Price alert is compared by its own
				// position in that ordering too.
				var hitSquawk = type.Next >= VolumeAlert.BelowMinimumSizeAboveOffer ? this._options.BelowBidTradeSound : this._options.HitAlertSound;
				var liftSquawk = type.Next >= VolumeAlert.BelowMinimumSizeAboveOffer ? this._options.AboveOfferTradeSound : this._options.TimeSalesVolumeSettings.VolumeAlertSound;

				// Empty or missing configured names fall back to built-in names, chosen by the
				// time-and-sales male-voice setting.
				hitSquawk = string.IsNullOrEmpty(hitSquawk) ? this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice ? "HitMale" : "Hit2" : hitSquawk;
				liftSquawk = string.IsNullOrEmpty(liftSquawk) ? this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice ? "LiftMale" : "Lift2" : liftSquawk;

				var pricePrefix = string.IsNullOrEmpty(this._options.TimeSalesVolumeSettings.PriceAnnouncePrefix) ? this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice ? "TradingM" : "Trading" : this._options.TimeSalesVolumeSettings.PriceAnnouncePrefix;

				// For a price announcement, Direction supplies the size bucket, so the price is
				// spoken at that bucket's sound level. Other alerts switch on Next directly.
				switch (type.Next == VolumeAlert.Price ? type.Direction : type.Next)
				{
					case MainForm.VolumeAlert.BelowMinimumSizeAtBid:
					case MainForm.VolumeAlert.BelowMinimumSizeBelowBid:
						if (type.Next == VolumeAlert.Price)
						{
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
						}
						else
						{
							// FullVolume speaks the actual print size. Because the mode test that
							// follows is a separate if, FullVolume also falls into its else and
							// plays the prerecorded alert after the spoken size.
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, hitSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								// Below-minimum prints have no threshold, so FullSpeech speaks 0
								// with the hit sound; the sized cases further down pass their
								// threshold instead.
								SquawkVolumeEngine(0, hitSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.SellBelowMinSizeMale : this._options.TimeSalesSizeAlerts.SellBelowMinSize, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.BelowMinimumSizeAtOffer:
					case MainForm.VolumeAlert.BelowMinimumSizeAboveOffer:
						if (type.Next == VolumeAlert.Price)
						{
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, liftSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								SquawkVolumeEngine(0, liftSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.BuyBelowMinSizeMale : this._options.TimeSalesSizeAlerts.BuyBelowMinSize, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.MinimumSizeAtBid:
					case MainForm.VolumeAlert.MinimumSizeBelowBid:
						if (type.Next == VolumeAlert.Price)
						{
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, hitSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								// From here on, FullSpeech speaks the bucket threshold rather than
								// the print's own size.
								SquawkVolumeEngine(this._options.TimeSalesVolumeSettings.MinimumThreshold, hitSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.SellMinSizeMale : this._options.TimeSalesSizeAlerts.SellMinSize, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.MinimumSizeAtOffer:
					case MainForm.VolumeAlert.MinimumSizeAboveOffer:
						if (type.Next == VolumeAlert.Price)
						{
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, liftSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								SquawkVolumeEngine(this._options.TimeSalesVolumeSettings.MinimumThreshold, liftSquawk, this._options.TimeSalesVolumeSettings.MinimumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.BuyMinSizeMale : this._options.TimeSalesSizeAlerts.BuyMinSize, this._options.TimeSalesVolumeSettings.MinimumSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.MediumSizeAtBid:
					case MainForm.VolumeAlert.MediumSizeBelowBid:
						if (type.Next == VolumeAlert.Price)
						{
							// Medium prints use MiddleSoundLevel for the price, the spoken size
							// and the alert alike.
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MiddleSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, hitSquawk, this._options.TimeSalesVolumeSettings.MiddleSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								SquawkVolumeEngine(this._options.TimeSalesVolumeSettings.MiddleThreshold, hitSquawk, this._options.TimeSalesVolumeSettings.MiddleSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.SellMidSizeMale : this._options.TimeSalesSizeAlerts.SellMidSize, this._options.TimeSalesVolumeSettings.MiddleSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.MediumSizeAtOffer:
					case MainForm.VolumeAlert.MediumSizeAboveOffer:
						if (type.Next == VolumeAlert.Price)
						{
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MiddleSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, liftSquawk, this._options.TimeSalesVolumeSettings.MiddleSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								SquawkVolumeEngine(this._options.TimeSalesVolumeSettings.MiddleThreshold, liftSquawk, this._options.TimeSalesVolumeSettings.MiddleSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.BuyMidSizeMale : this._options.TimeSalesSizeAlerts.BuyMidSize, this._options.TimeSalesVolumeSettings.MiddleSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.MaximumSizeAtBid:
					case MainForm.VolumeAlert.MaximumSizeBelowBid:
						if (type.Next == VolumeAlert.Price)
						{
							// Maximum prints use MaximumSoundLevel. Unlike the volume-only and
							// bid/offer paths, this path publishes no market event.
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MaximumSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, hitSquawk, this._options.TimeSalesVolumeSettings.MaximumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								SquawkVolumeEngine(this._options.TimeSalesVolumeSettings.MaximumThreshold, hitSquawk, this._options.TimeSalesVolumeSettings.MaximumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.SellMaxSizeMale : this._options.TimeSalesSizeAlerts.SellMaxSize, this._options.TimeSalesVolumeSettings.MaximumSoundLevel);
							}
						}
						break;

					case MainForm.VolumeAlert.MaximumSizeAtOffer:
					case MainForm.VolumeAlert.MaximumSizeAboveOffer:
						if (type.Next == VolumeAlert.Price)
						{
							SquawkPriceEngine(type.Price, pricePrefix, this._options.TimeSalesVolumeSettings.MaximumSoundLevel);
						}
						else
						{
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullVolume)
							{
								SquawkVolumeEngine(type.Volume, liftSquawk, this._options.TimeSalesVolumeSettings.MaximumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							if (this._options.TimeSalesVolumeSettings.VolumeAlertMode == VolumeAlertMode.FullSpeech)
							{
								SquawkVolumeEngine(this._options.TimeSalesVolumeSettings.MaximumThreshold, liftSquawk, this._options.TimeSalesVolumeSettings.MaximumSoundLevel, this._options.TimeSalesVolumeSettings.EnableVolumeMaleVoice);
							}
							else
							{
								PlayVolumeVoiceAlert(male ? this._options.TimeSalesSizeAlerts.BuyMaxSizeMale : this._options.TimeSalesSizeAlerts.BuyMaxSize, this._options.TimeSalesVolumeSettings.MaximumSoundLevel);
							}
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
		/// Plays a prerecorded alert now and schedules the volume-alert callback once the sound
		/// sequence is done. When a cue follows, it is sent 70 units after the alert, and the
		/// callback is pushed 40 units past that cue. For example, at clock time 1000 with no cue
		/// the callback fires at 1070, and with a cue it fires at 1110. Null and empty cues are
		/// treated alike.
		/// </summary>
		private void PlayVolumeVoiceAlert(string alert, int volume, string additionalMsg = "")
		{
			try
			{

				// The time is read once, before any sending, so both scheduled times are measured
				// from the same instant.
				var now = _clock2.Time;

				var buySquawkOffset = 70; // 70ms

				SendAlert(alert, volume, 0);

				if (string.IsNullOrEmpty(additionalMsg))
				{
					_clock2.Schedule(new Midi.CallbackMessage(
						CallbackHandlerClockVolumeAlertEvents,
						now + (buySquawkOffset)));
				}
				else
				{
					SendAlert(additionalMsg, volume, buySquawkOffset);
					_clock2.Schedule(new Midi.CallbackMessage(
						CallbackHandlerClockVolumeAlertEvents,
						now + (buySquawkOffset) + 40f));
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Plays a named alert as a note on the alert channel and schedules the squawk callback
		/// that continues the sequence. Disabled "BidAsk" alerts and names missing from
		/// AlertLookups both skip the sound but still schedule the callback, so the sequence keeps
		/// moving.
		/// </summary>
		private void Squawk(string alert)
		{
			try
			{
				if (_options.EnableBidAskAlert == false
					&& alert.StartsWith("BidAsk"))
				{
					// This early return also skips the handshake flag below, so a suppressed
					// bid/ask alert never sets _squawkHandshake.
					_clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 10f));
					return;
				}

				// With SquawkUseTradeSoundVolume set, alerts follow the current _globalVolume;
				// otherwise they use the configured GlobalVolume.
				var volume = _options.SquawkUseTradeSoundVolume ? this._globalVolume : _options.GlobalVolume;

				if (AlertLookups.ContainsKey(alert))
				{
					// The program change is sent before the note so the note plays with this
					// alert's instrument on the shared alert channel.
					new Midi.ProgramChangeMessage(_soundOutputDevice, _noteChanAlerts, (Midi.Instrument)AlertLookups[alert].Program, 0f).SendNow();
					new Midi.NoteOnMessage(_soundOutputDevice, this._noteChanAlerts, (Midi.Pitch)AlertLookups[alert].Note, volume, 0f).SendNow();
					// The callback waits 70 units after the note starts, giving the alert time to
					// sound before the next step.
					_clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time + 70f));
				}
				else
				{
					// An unknown name plays nothing, and the callback is scheduled at the current
					// clock time.
					_clock2.Schedule(new Midi.CallbackMessage(CallbackHandlerClockSquawkEvents, _clock2.Time));
				}

				// The handshake is set only when no price announcement is pending and the volume
				// is above zero, so silent or price-bound alerts leave _squawkHandshake unchanged.
				if (_priceToAnnounce == InsideMarketEvent.None && volume > 0)
				{
					_squawkHandshake = true;
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}
	}
}
