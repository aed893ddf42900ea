using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace DorvoLor.Lib
{
    /// <summary>
    /// The user options of one window: saved in settings.xml (SettingsHandler.SettingsCollection)
    /// and shown in the PropertyGrid of OptionsForm. The DisplayName of a property is the grid label
    /// that MainForm's PropertyChangedHandler switches on. Colours are saved through their Html
    /// twins, since XmlSerializer cannot write a Color.
    /// </summary>
    [Serializable]
    public class UserOptions
    {
        public UserOptions()
        {
            SoundMode = Soundfont.DorvoLor;
            SoundDevice = "DorvoLor MidiSynth";
            SoundFont = string.Empty;
            GlobalVolume = 127;
            AudioBufferSize = -1;
            AudioUpdatePeriod = -1;
            CpuThrottle = -1;

            CombinedTradeSoundMode = TradeSoundMode.Any;
            AboveOfferTradeSound = string.Empty;
            BelowBidTradeSound = string.Empty;
            VolumeIntensity = true;
            TicksToPitch = 1;

            VolumeMode = VolumeControlMode.TimeAndSales;
            VolumeAccumulateMode = VolumeAccumulateMode.TotalVolume;
            AutoBelowMinVolume = 20;
            Sensitivity = 1.5;
            Smoothing = 0.8;
            VolumeAnalysisLookback = 10;
            SmartVolumeRange = 10;

            VolumeProfileEnabled = true;
            VolumeProfileTextEnabled = true;
            EqualizerEnabled = true;
            VolumeProfileMinMultipler = 0.3;
            VolumeProflieMidMultiplier = 0.6;
            VolumeProfileMaxMultipler = 1.0;

            EnableVolumeAlerts = true;
            OnSizeChange = true;
            MiddleSizeAlertAlert = true;
            MaximumSizeAlert = true;
            PitInterval = 5;

            AlertSound = string.Empty;
            WarningSound = string.Empty;
            AlertTimes = string.Empty;
            AlertPreWarning = 5;
            SessionTimes = string.Empty;
            AcknowledgeTimeout = 30;
            PriceAlertSound = string.Empty;
            HitAlertSound = string.Empty;
            BidAlertSound = string.Empty;
            CenterAlertMode = RecenterAlert.Legacy;
            CenterAlertSound = string.Empty;
            CenterAlertSoundLift = string.Empty;

            Squawk = SquawkMode.Off;
            EnableBidAskVoice = true;
            EnableBidAskAlert = true;

            BackgroundColor = Color.Black;
            PriceColor = Color.White;
            PriceTradedBackgroundColor = Color.Yellow;
            PriceTradedTextColor = Color.Black;
            BidBarColor = Color.Red;
            AskBarColor = Color.LimeGreen;
            DefaultBarColor = Color.Gray;
            VPBarColor = Color.SteelBlue;
            VPTextColor = Color.White;
            TextSize = 10;
            RowHeight = 20;
            PriceDigits = 8;

            // Time and sales is the starting mode and the only one with trade sounds on. Its
            // thresholds are trade sizes; the others count accumulated volume.
            TimeSalesVolumeSettings = new VolumeSettings { MinimumThreshold = 1, MiddleThreshold = 5, MaximumThreshold = 20, EnableTradeSounds = true };
            AutoVolumeSettings = new VolumeSettings();
            VolAtPriceVolumeSettings = new VolumeSettings();
            VolInTimeVolumeSettings = new VolumeSettings();
            SmartVolumeSettings = new VolumeSettings();
            VpVolumeSettings = new VolumeSettings();
            RelativeVpVolumeSettings = new VolumeSettings();
            BidOfferAlertSettings = new VolumeSettings();

            AutoVolumeAlerts = new VolumeAlerts();
            VolInTimeVolumeAlerts = new VolumeAlerts();
            VolAtPriceVolumeAlerts = new VolumeAlerts();
            SmartVolumeAlerts = new VolumeAlerts();
            VPVolumeAlerts = new VolumeAlerts();
            RelativeVpVolumeAlerts = new VolumeAlerts();
            BidOfferAlerts = new VolumeAlerts();

            AutoVolumeGeneralAlerts = new GeneralVolumeAlerts();
            VolInTimeGeneralAlerts = new GeneralVolumeAlerts();
            VolAtPriceVolumeGeneralAlerts = new GeneralVolumeAlerts();
            SmartVolumeGeneralAlerts = new GeneralVolumeAlerts();
            VpVolumeGeneralAlerts = new GeneralVolumeAlerts();
            RelativeVpVolumeGeneralAlerts = new GeneralVolumeAlerts();

            TimeSalesSizeAlerts = new TimeSalesSizeGeneralAlerts();
            BidOfferVolumeAlerts = new TimeSalesSizeGeneralAlerts();
        }

        #region Sound

        [Category("Sound"), DisplayName("Sound Mode")]
        public Soundfont SoundMode { get; set; }

        /// <summary>
        /// The output device for External mode. A "stream:host[:port]" value streams the sound,
        /// and a value starting with "twitter" posts the market events.
        /// </summary>
        [Category("Sound"), DisplayName("Device Name")]
        public string SoundDevice { get; set; }

        /// <summary>
        /// The soundfont for Custom mode.
        /// </summary>
        [Category("Sound"), DisplayName("Soundfont Path")]
        public string SoundFont { get; set; }

        /// <summary>
        /// Setting it with the DorvoLor soundfont on a Pro licence picks the Emini price sounds.
        /// </summary>
        [Category("Sound"), DisplayName("Emini Prices")]
        public bool EminiPrices { get; set; }

        /// <summary>
        /// The loudest MIDI velocity (1 to 127, as its slider allows); every other level is at or below it.
        /// </summary>
        [Category("Sound"), DisplayName("Global Volume Level")]
        public int GlobalVolume { get; set; }

        /// <summary>
        /// Set from the licence type; not an option of its own.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool IsPro { get; set; }

        /// <summary>
        /// -1 leaves the audio driver's default.
        /// </summary>
        [Category("Audio Driver")]
        public int AudioBufferSize { get; set; }

        /// <summary>
        /// -1 leaves the audio driver's default.
        /// </summary>
        [Category("Audio Driver")]
        public int AudioUpdatePeriod { get; set; }

        /// <summary>
        /// -1 leaves the audio driver's default.
        /// </summary>
        [Category("Audio Driver")]
        public int CpuThrottle { get; set; }

        #endregion

        #region Trade Sounds

        [Category("Trade Sounds")]
        public TradeSoundMode CombinedTradeSoundMode { get; set; }

        /// <summary>
        /// Sound of trades above the ask; empty plays them as other trades.
        /// </summary>
        [Category("Trade Sounds"), DisplayName("Above Ask Sound")]
        public string AboveOfferTradeSound { get; set; }

        /// <summary>
        /// Sound of trades below the bid; empty plays them as other trades.
        /// </summary>
        [Category("Trade Sounds"), DisplayName("Below Bid Sound")]
        public string BelowBidTradeSound { get; set; }

        /// <summary>
        /// The equalizer shows the loudness of each trade instead of the global volume.
        /// </summary>
        [Category("Trade Sounds")]
        public bool VolumeIntensity { get; set; }

        /// <summary>
        /// Price ticks per pitch step; must not be 0.
        /// </summary>
        [Category("Trade Sounds")]
        public int TicksToPitch { get; set; }

        [Category("Trade Sounds")]
        public bool InversePitch { get; set; }

        #endregion

        #region Volume Control

        [Category("Volume Control")]
        public VolumeControlMode VolumeMode { get; set; }

        [Category("Volume Control")]
        public VolumeAccumulateMode VolumeAccumulateMode { get; set; }

        /// <summary>
        /// Velocity of auto volume below its minimum level.
        /// </summary>
        [Category("Volume Control")]
        public int AutoBelowMinVolume { get; set; }

        /// <summary>
        /// IQR multiple of the auto volume outlier fences.
        /// </summary>
        [Category("Volume Control")]
        public double Sensitivity { get; set; }

        /// <summary>
        /// Weight of the previous value in the auto volume moving average (0 to 1).
        /// </summary>
        [Category("Volume Control")]
        public double Smoothing { get; set; }

        /// <summary>
        /// Last lower outlier fence of the auto volume analysis; worked out, not set.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public long DeltaLowOutlier { get; set; }

        /// <summary>
        /// Minutes of volume the auto volume analysis looks back over.
        /// </summary>
        [Category("Volume Control")]
        public int VolumeAnalysisLookback { get; set; }

        /// <summary>
        /// Price levels the smart volume profile keeps.
        /// </summary>
        [Category("Volume Control")]
        public int SmartVolumeRange { get; set; }

        [Category("Volume Control")]
        public bool DisplaySmartVolume { get; set; }

        [Category("Volume Control"), DisplayName("Auto Volume Settings")]
        public VolumeSettings AutoVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings TimeSalesVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings VolAtPriceVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings VolInTimeVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings SmartVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings VpVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings RelativeVpVolumeSettings { get; set; }

        [Category("Volume Control")]
        public VolumeSettings BidOfferAlertSettings { get; set; }

        #endregion

        #region Volume Profile

        [Category("Volume Profile")]
        public bool VolumeProfileEnabled { get; set; }

        [Category("Volume Profile")]
        public bool VolumeProfileTextEnabled { get; set; }

        [Category("Volume Profile")]
        public bool EqualizerEnabled { get; set; }

        /// <summary>
        /// Volume of one bar step; 0 or less sizes the bars relative to the largest level.
        /// </summary>
        [Category("Volume Profile")]
        public double VPIncrements { get; set; }

        /// <summary>
        /// Share of the largest profile level that makes the relative minimum threshold.
        /// </summary>
        [Category("Volume Profile"), DisplayName("Minimum Multiplier")]
        public double VolumeProfileMinMultipler { get; set; }

        [Category("Volume Profile"), DisplayName("Middle Multiplier")]
        public double VolumeProflieMidMultiplier { get; set; }

        [Category("Volume Profile"), DisplayName("Maximum Multiplier")]
        public double VolumeProfileMaxMultipler { get; set; }

        #endregion

        #region Volume Alerts

        [Category("Volume Alerts")]
        public bool EnableVolumeAlerts { get; set; }

        /// <summary>
        /// Time and sales size alerts sound only when the size level changes.
        /// </summary>
        [Category("Volume Alerts")]
        public bool OnSizeChange { get; set; }

        [Category("Volume Alerts")]
        public bool BelowMinimumSizeAlertAlert { get; set; }

        [Category("Volume Alerts")]
        public bool MinimumSizeAlertAlert { get; set; }

        [Category("Volume Alerts")]
        public bool MiddleSizeAlertAlert { get; set; }

        [Category("Volume Alerts")]
        public bool MaximumSizeAlert { get; set; }

        /// <summary>
        /// Auto volume one-off alerts repeat as a background loop.
        /// </summary>
        [Category("Volume Alerts")]
        public bool PitBackGround { get; set; }

        /// <summary>
        /// Seconds between the repeats of the background loop.
        /// </summary>
        [Category("Volume Alerts")]
        public int PitInterval { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts AutoVolumeAlerts { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts VolInTimeVolumeAlerts { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts VolAtPriceVolumeAlerts { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts SmartVolumeAlerts { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts VPVolumeAlerts { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts RelativeVpVolumeAlerts { get; set; }

        [Category("Volume Alerts")]
        public VolumeAlerts BidOfferAlerts { get; set; }

        [Category("Volume Alerts")]
        public GeneralVolumeAlerts AutoVolumeGeneralAlerts { get; set; }

        [Category("Volume Alerts")]
        public GeneralVolumeAlerts VolInTimeGeneralAlerts { get; set; }

        [Category("Volume Alerts")]
        public GeneralVolumeAlerts VolAtPriceVolumeGeneralAlerts { get; set; }

        [Category("Volume Alerts")]
        public GeneralVolumeAlerts SmartVolumeGeneralAlerts { get; set; }

        [Category("Volume Alerts")]
        public GeneralVolumeAlerts VpVolumeGeneralAlerts { get; set; }

        [Category("Volume Alerts")]
        public GeneralVolumeAlerts RelativeVpVolumeGeneralAlerts { get; set; }

        [Category("Volume Alerts")]
        public TimeSalesSizeGeneralAlerts TimeSalesSizeAlerts { get; set; }

        [Category("Volume Alerts")]
        public TimeSalesSizeGeneralAlerts BidOfferVolumeAlerts { get; set; }

        #endregion

        #region Alerts

        /// <summary>
        /// Sound of the scheduled alerts; empty plays "Number".
        /// </summary>
        [Category("Alerts"), DisplayName("Alert Sound")]
        public string AlertSound { get; set; }

        /// <summary>
        /// Sound of the warning before a scheduled alert; empty plays "NewsInOne".
        /// </summary>
        [Category("Alerts"), DisplayName("Warning Sound")]
        public string WarningSound { get; set; }

        /// <summary>
        /// Comma-separated times of the scheduled alerts, such as "09:30,16:00".
        /// </summary>
        [Category("Alerts")]
        public string AlertTimes { get; set; }

        /// <summary>
        /// Minutes before a scheduled alert that the warning sounds; 0 gives no warning.
        /// </summary>
        [Category("Alerts")]
        public int AlertPreWarning { get; set; }

        /// <summary>
        /// Comma-separated session start times, at which the volume profile is reset.
        /// </summary>
        [Category("Alerts")]
        public string SessionTimes { get; set; }

        [Category("Alerts")]
        public bool EnableSessionAlerts { get; set; }

        /// <summary>
        /// Seconds a price alert stays after it was acknowledged.
        /// </summary>
        [Category("Alerts")]
        public double AcknowledgeTimeout { get; set; }

        [Category("Alerts"), DisplayName("Price Alert Sound")]
        public string PriceAlertSound { get; set; }

        [Category("Alerts"), DisplayName("Hit Alert Sound")]
        public string HitAlertSound { get; set; }

        [Category("Alerts"), DisplayName("Bid Alert Sound")]
        public string BidAlertSound { get; set; }

        [Category("Alerts")]
        public RecenterAlert CenterAlertMode { get; set; }

        /// <summary>
        /// Recentre sound when the ladder recentres from below.
        /// </summary>
        [Category("Alerts"), DisplayName("Center Alert Sound")]
        public string CenterAlertSound { get; set; }

        /// <summary>
        /// Recentre sound when the ladder recentres from above.
        /// </summary>
        [Category("Alerts")]
        public string CenterAlertSoundLift { get; set; }

        #endregion

        #region Squawk

        [Category("Squawk"), DisplayName("Squawk Mode")]
        public SquawkMode Squawk { get; set; }

        [Category("Squawk")]
        public bool EnableMaleVoice { get; set; }

        /// <summary>
        /// Inside market events are spoken instead of played on the bid and ask sounds.
        /// </summary>
        [Category("Squawk")]
        public bool EnableBidAskVoice { get; set; }

        [Category("Squawk")]
        public bool EnableBidAskAlert { get; set; }

        [Category("Squawk")]
        public bool SquawkUseTradeSoundVolume { get; set; }

        [Category("Squawk")]
        public bool InsideMarketEnabled { get; set; }

        #endregion

        #region Display

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color BackgroundColor { get; set; }

        [XmlElement("BackgroundColor"), Browsable(false)]
        public string BackgroundColorHtml
        {
            get { return ColorTranslator.ToHtml(BackgroundColor); }
            set { BackgroundColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color PriceColor { get; set; }

        [XmlElement("PriceColor"), Browsable(false)]
        public string PriceColorHtml
        {
            get { return ColorTranslator.ToHtml(PriceColor); }
            set { PriceColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color PriceTradedBackgroundColor { get; set; }

        [XmlElement("PriceTradedBackgroundColor"), Browsable(false)]
        public string PriceTradedBackgroundColorHtml
        {
            get { return ColorTranslator.ToHtml(PriceTradedBackgroundColor); }
            set { PriceTradedBackgroundColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color PriceTradedTextColor { get; set; }

        [XmlElement("PriceTradedTextColor"), Browsable(false)]
        public string PriceTradedTextColorHtml
        {
            get { return ColorTranslator.ToHtml(PriceTradedTextColor); }
            set { PriceTradedTextColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color BidBarColor { get; set; }

        [XmlElement("BidBarColor"), Browsable(false)]
        public string BidBarColorHtml
        {
            get { return ColorTranslator.ToHtml(BidBarColor); }
            set { BidBarColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color AskBarColor { get; set; }

        [XmlElement("AskBarColor"), Browsable(false)]
        public string AskBarColorHtml
        {
            get { return ColorTranslator.ToHtml(AskBarColor); }
            set { AskBarColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color DefaultBarColor { get; set; }

        [XmlElement("DefaultBarColor"), Browsable(false)]
        public string DefaultBarColorHtml
        {
            get { return ColorTranslator.ToHtml(DefaultBarColor); }
            set { DefaultBarColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color VPBarColor { get; set; }

        [XmlElement("VPBarColor"), Browsable(false)]
        public string VPBarColorHtml
        {
            get { return ColorTranslator.ToHtml(VPBarColor); }
            set { VPBarColor = ColorTranslator.FromHtml(value); }
        }

        [Category("Display"), XmlIgnore, Editor(typeof(MyColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(MyTypeConverter))]
        public Color VPTextColor { get; set; }

        [XmlElement("VPTextColor"), Browsable(false)]
        public string VPTextColorHtml
        {
            get { return ColorTranslator.ToHtml(VPTextColor); }
            set { VPTextColor = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        /// Font size of the price ladder.
        /// </summary>
        [Category("Display")]
        public int TextSize { get; set; }

        [Category("Display")]
        public int RowHeight { get; set; }

        /// <summary>
        /// Characters of a price shown, counted from its right.
        /// </summary>
        [Category("Display")]
        public int PriceDigits { get; set; }

        #endregion

        /// <summary>
        /// Thresholds, sound levels and alerts of one volume control mode.
        /// </summary>
        [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
        public class VolumeSettings
        {
            public VolumeSettings()
            {
                MinimumThreshold = 100;
                MiddleThreshold = 500;
                MaximumThreshold = 1000;
                MinimumSoundLevelAdj = 40;
                MiddleSoundLevelAdj = 70;
                MaximumSoundLevelAdj = 127;
                VolumeAlertMode = VolumeAlertMode.Off;
                VolumeAlertSound = string.Empty;
                VolumeAlertSellingSound = string.Empty;
                PriceAnnouncePrefix = string.Empty;
            }

            public long MinimumThreshold { get; set; }

            public long MiddleThreshold { get; set; }

            public long MaximumThreshold { get; set; }

            /// <summary>
            /// Velocity at the minimum threshold, as the volume trackbar sets it and the global
            /// volume scales it. The SoundLevel properties read it as a whole velocity.
            /// </summary>
            public double MinimumSoundLevelAdj { get; set; }

            public double MiddleSoundLevelAdj { get; set; }

            public double MaximumSoundLevelAdj { get; set; }

            [XmlIgnore, Browsable(false)]
            public int MinimumSoundLevel
            {
                get { return (int)Math.Round(MinimumSoundLevelAdj); }
                set { MinimumSoundLevelAdj = value; }
            }

            [XmlIgnore, Browsable(false)]
            public int MiddleSoundLevel
            {
                get { return (int)Math.Round(MiddleSoundLevelAdj); }
                set { MiddleSoundLevelAdj = value; }
            }

            [XmlIgnore, Browsable(false)]
            public int MaximumSoundLevel
            {
                get { return (int)Math.Round(MaximumSoundLevelAdj); }
                set { MaximumSoundLevelAdj = value; }
            }

            public bool EnableTradeSounds { get; set; }

            public VolumeAlertMode VolumeAlertMode { get; set; }

            public bool EnableVolumeMaleVoice { get; set; }

            /// <summary>
            /// Alert sound, or the traded/buying phrase; empty uses the built-in one.
            /// </summary>
            [DisplayName("Volume Alert Sound 1")]
            public string VolumeAlertSound { get; set; }

            /// <summary>
            /// Selling phrase; empty uses the built-in one.
            /// </summary>
            [DisplayName("Volume Alert Sound 2")]
            public string VolumeAlertSellingSound { get; set; }

            public bool PriceAnnounce { get; set; }

            /// <summary>
            /// Phrase spoken before an announced price; empty uses "Trading".
            /// </summary>
            public string PriceAnnouncePrefix { get; set; }
        }

        /// <summary>
        /// Which level crossings of a volume control mode alert. Rises alert, drops do not.
        /// </summary>
        [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
        public class VolumeAlerts
        {
            public VolumeAlerts()
            {
                MinimumVolumeIncreasingAlert = true;
                MiddleVolumeIncreasingAlert = true;
                MaximumVolumeIncreasingAlert = true;
            }

            public bool MinimumVolumeIncreasingAlert { get; set; }

            public bool MiddleVolumeIncreasingAlert { get; set; }

            public bool MaximumVolumeIncreasingAlert { get; set; }

            public bool MinimumVolumeDecreasingAlert { get; set; }

            public bool MiddleVolumeDecreasingAlert { get; set; }

            public bool MaximumVolumeDecreasingAlert { get; set; }
        }

        /// <summary>
        /// The voice clips of the volume level alerts. Each defaults to the clip of its own name.
        /// </summary>
        [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
        public class GeneralVolumeAlerts
        {
            public GeneralVolumeAlerts()
            {
                BelowMinVolume = "BelowMinVolume";
                BelowMinVolumeMale = "BelowMinVolumeMale";
                MinVolume = "MinVolume";
                MinVolumeMale = "MinVolumeMale";
                MidVolume = "MidVolume";
                MidVolumeMale = "MidVolumeMale";
                MaxVolume = "MaxVolume";
                MaxVolumeMale = "MaxVolumeMale";
            }

            public string BelowMinVolume { get; set; }

            [DisplayName("BelowMinVolMale")]
            public string BelowMinVolumeMale { get; set; }

            public string MinVolume { get; set; }

            public string MinVolumeMale { get; set; }

            public string MidVolume { get; set; }

            public string MidVolumeMale { get; set; }

            public string MaxVolume { get; set; }

            public string MaxVolumeMale { get; set; }
        }

        /// <summary>
        /// The voice clips of the trade size alerts, Buy at the offer and Sell at the bid. Each
        /// defaults to the clip of its own name.
        /// </summary>
        [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
        public class TimeSalesSizeGeneralAlerts
        {
            public TimeSalesSizeGeneralAlerts()
            {
                BuyBelowMinSize = "BuyBelowMinSize";
                BuyBelowMinSizeMale = "BuyBelowMinSizeMale";
                BuyMinSize = "BuyMinSize";
                BuyMinSizeMale = "BuyMinSizeMale";
                BuyMidSize = "BuyMidSize";
                BuyMidSizeMale = "BuyMidSizeMale";
                BuyMaxSize = "BuyMaxSize";
                BuyMaxSizeMale = "BuyMaxSizeMale";
                SellBelowMinSize = "SellBelowMinSize";
                SellBelowMinSizeMale = "SellBelowMinSizeMale";
                SellMinSize = "SellMinSize";
                SellMinSizeMale = "SellMinSizeMale";
                SellMidSize = "SellMidSize";
                SellMidSizeMale = "SellMidSizeMale";
                SellMaxSize = "SellMaxSize";
                SellMaxSizeMale = "SellMaxSizeMale";
            }

            public string BuyBelowMinSize { get; set; }

            public string BuyBelowMinSizeMale { get; set; }

            public string BuyMinSize { get; set; }

            public string BuyMinSizeMale { get; set; }

            public string BuyMidSize { get; set; }

            public string BuyMidSizeMale { get; set; }

            public string BuyMaxSize { get; set; }

            public string BuyMaxSizeMale { get; set; }

            public string SellBelowMinSize { get; set; }

            public string SellBelowMinSizeMale { get; set; }

            public string SellMinSize { get; set; }

            public string SellMinSizeMale { get; set; }

            public string SellMidSize { get; set; }

            public string SellMidSizeMale { get; set; }

            public string SellMaxSize { get; set; }

            public string SellMaxSizeMale { get; set; }
        }
    }
}
