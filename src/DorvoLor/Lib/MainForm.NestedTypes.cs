/*
 * Holds the nested data types, enums and shared static state that MainForm works with, along with
 * a small modal text prompt. PriceData is one bindable price row: its setters raise
 * PropertyChanged, and it hands out an AnimationCell whose AnimationValue is refreshed from the
 * row's volume on every read. VolumeProfileList builds a volume profile by adding traded volume to
 * the entry for a matching price, or creating a new entry, while holding its own lock. The enums
 * label alerts, inside-market changes, platforms and pricing modes with fixed numeric values.
 * Errors inside the profile list go to the shared static Logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DorvoLor.Logger.Logging;
using System.Reflection;

namespace DorvoLor.Lib
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private static string _psVersion = "5.8";
        private static readonly object LicenseCheckLock = new object();
        /// <summary>
        /// One logger instance shared by the whole form and its nested classes; VolumeProfileList
        /// writes its caught exceptions here.
        /// </summary>
        private static readonly SimpleLogger Logger = new SimpleLogger();
        private static Dictionary<string, string> _aboutInfo = new Dictionary<string, string>();

        //THREADING:**********************************
        #region THREADING - System threads

        private static readonly object DataLock = new object();
        private static readonly object AnimationLock = new object();
        /// <summary>
        /// Static, so every MainForm instance shares the same lookups; readonly fixes only the
        /// reference, and entries can still be added or removed.
        /// </summary>
        private static readonly Dictionary<string, AlertLookup> AlertLookups = new Dictionary<string, AlertLookup>();

        #endregion

        #region Custom Defined Types

        /// <summary>
        /// Each named value is a separate bit, so modes can be combined: VpText | VpBar gives 0x3,
        /// all three gives 0x7, and Disabled (0) means no bit is set. Test a mode with a bitmask or
        /// HasFlag, not with equality.
        /// </summary>
        [Flags]
        public enum EqualizerMode
        {
            Disabled = 0,
            VpText = 0x1,
            VpBar = 0x2,
            Equalizer = 0x4
        }

        private class Alert
        {
            /// <summary>
            /// TriggerTime is stamped from the local clock when the alert is created. Squawked
            /// starts false and AckTime keeps its default until something sets them.
            /// </summary>
            public Alert(double price, bool ack)
            {
                Price = price;
                Acknowledged = ack;
                TriggerTime = DateTime.Now;
            }

            public double Price { get; set; }

            public bool Acknowledged { get; set; }

            public bool Squawked { get; set; }

            public DateTime AckTime { get; set; }

            public DateTime TriggerTime { get; set; }
        }

        private class VolumeAlertSchedule
        {
            public VolumeAlertSchedule() { }

            public VolumeAlert Current { get; set; }
            public VolumeAlert Next { get; set; }
            public VolumeControlMode Type { get; set; }
            public VolumeAlert Direction { get; set; }
            public double Volume { get; set; }
            public double Price { get; set; }
        }

        /// <summary>
        /// Serializable record of one grid column's layout, so it can be stored and restored:
        /// display position, width, visibility and the underlying column index.
        /// </summary>
        [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
        [Serializable]
        public class ColumnOrderItem
        {
            public int DisplayIndex { get; set; }
            public int Width { get; set; }
            public bool Visible { get; set; }
            public int ColumnIndex { get; set; }
        }

        public class AlertLookup
        {
            public string Name { get; set; }
            public int Note { get; set; }
            public int Program { get; set; }
        }

        private class InsideMarketUpdate
        {
            public InsideMarketEvent Event { get; set; }
            public int Volume { get; set; }
            public double Price { get; set; }
        }

        #region EVENTS

        public class PriceData : INotifyPropertyChanged
        {
            /// <summary>
            /// The constructor writes the backing fields directly, so no PropertyChanged events
            /// fire while a row is being built.
            /// </summary>
            public PriceData(double dPrice, double dVolume, bool bAlert)
            {
                _dPrice = dPrice;
                _dVolume = dVolume;
                _bAlert = bAlert;
            }

            private bool _bAlert;
            private double _dPrice;
            private double _dVolume;

            /// <summary>
            /// One cell per row, reused across reads; the Equalizer getter mutates it rather than
            /// creating a new one.
            /// </summary>
            private AnimationCell _equalizer = new AnimationCell();

            public double Price
            {
                get
                {
                    return _dPrice;
                }
                set
                {
                    _dPrice = value;
                    NotifyPropertyChanged("Price");
                }
            }

            public double Volume
            {
                get
                {
                    return _dVolume;
                }
                set
                {
                    // A volume change raises "Equalizer" and not "Volume". The Equalizer getter
                    // recomputes its cell from _dVolume, so this makes bound views re-read the
                    // cell and pick up the new volume.
                    _dVolume = value;
                    NotifyPropertyChanged("Equalizer");
                }
            }

            public bool Alert
            {
                get
                {
                    return _bAlert;
                }
                set
                {
                    _bAlert = value;
                    NotifyPropertyChanged("Alert");
                }
            }

            public AnimationCell Equalizer
            {
                get
                {
                    // Every read overwrites the cell's AnimationValue with the current volume, so
                    // the value a reader gets always matches Volume at that moment.
                    _equalizer.AnimationValue = _dVolume;
                    return _equalizer;
                }
                set
                {
                    // A replacement cell has its AnimationValue overwritten with the row's volume
                    // on the next get.
                    _equalizer = value;
                    NotifyPropertyChanged("Equalizer");
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises only when there are subscribers. The name passed must match a property name
            /// exactly, or data bindings will not refresh that property.
            /// </summary>
            public void NotifyPropertyChanged(String name)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public class AnimationCell
        {
            public AnimationCell()
            {
                AnimationPrice = 0;
                AnimationValue = 0;
                VolumeText = 0;
                TradeText = 0;
                AnimationVolume = 0;
                AnimationBarColor = Color.White;
                VpBarColor = Color.Blue;
                VpTextColor = Color.White;
                VpMultiplier = 0f;
                // Starts with all three display flags set (0x7), so the text, bar and equalizer
                // are all drawn unless a caller clears bits.
                Mode = EqualizerMode.Equalizer | EqualizerMode.VpBar | EqualizerMode.VpText;
            }

            public double AnimationPrice { get; set; }

            public double AnimationValue { get; set; }

            public int AnimationVolume { get; set; }

            public double VolumeText { get; set; }

            public double TradeText { get; set; }

            public EqualizerMode Mode { get; set; }

            public float VpMultiplier { get; set; }

            public Color AnimationBarColor { get; set; }

            public Color VpBarColor { get; set; }

            public Color VpTextColor { get; set; }
        }

        public class SettingsChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Readonly, so the setting name is fixed once the event args are created.
            /// </summary>
            public readonly string SettingName;

            public SettingsChangedEventArgs(string settingName)
            {
                this.SettingName = settingName;
            }
        }

        #endregion


        #region SOUND

        private class SoundCompleteEventArgs : EventArgs
        {
            public double Price { get; set; }
            public double Volume { get; set; }
            public double Bid { get; set; }
            public double MaxSize { get; set; }
            public double MaxSizePrice { get; set; }
            public int MaxSizeDirection { get; set; }
            public double MinSize { get; set; }
            public int MinSizeDirection { get; set; }
            public bool PlayedSound { get; set; }
            public bool NewAggregateSound { get; set; }
            public bool QueueHandlingIncomplete { get; set; }
            public double AggregateVolumeTotal { get; set; }
            public int BidOrAsk { get; set; }
            public int SoundVolume { get; set; }
            public DateTime TimeStamp { get; set; }
        }
        public class TimeAndSales
        {
            public DateTime Time { get; set; }
            public double Vol { get; set; }
            public double Price { get; set; }
            public double Bid { get; set; }
            public double Ask { get; set; }
            public int BidOrAsk { get; set; }
            public double Delta { get; set; }
        }

        #endregion

        #region DATA STORAGE

        /// <summary>
        /// Stores per-price accumulated volume in insertion order, not sorted by price.
        /// </summary>
        public class VolumeProfileList
        {
            /// <summary>
            /// This lock is public, so outside code can take the same lock while reading or
            /// iterating VP.
            /// </summary>
            public object VpLock = new object();

            public VolumeProfileList()
            {
                VP = new List<VolumeProfile>();
            }

            public List<VolumeProfile> VP { get; private set; }

            public double Max
            {
                // Scans every entry on each read and returns 0 for an empty profile.
                get { return VP.Count > 0 ? VP.Max(x => x.Vol) : 0; }
            }

            /// <summary>
            /// Overwritten by every Add, so it holds the position of the entry most recently added
            /// to or created.
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// Adds to the entry whose price is within EPSILON of the given price, otherwise
            /// appends a new entry, and returns that entry's new total. Example: with {100: 5},
            /// Add(100, 3) sets Index 0 and returns 8; Add(101, 2) then appends, sets Index 1 and
            /// returns 2.
            /// </summary>
            public double Add(double price, double volume)
            {
                var retVal = (double)0;

                try
                {
                    lock (VpLock)
                    {
                        Index = VP.FindIndex(x => Math.Abs(x.Price - price) < EPSILON);
                        if (Index > -1)
                        {
                            VP[Index].Vol += volume;
                            retVal = VP[Index].Vol;
                        }
                        else
                        {
                            VP.Add(new VolumeProfile(price, volume));
                            Index = VP.Count - 1;
                            retVal = volume;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the error is logged and the method returns 0, which looks
                    // the same as adding zero volume.
                    Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
                }

                return retVal;
            }

            /// <summary>
            /// Empties the profile but leaves Index at its last value.
            /// </summary>
            public void Reset()
            {
                try
                {
                    if (VP.Count > 0)
                        VP.Clear();
                }
                catch (Exception ex)
                {
                    Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
                }
            }
        }

        public class VolumeProfile
        {
            public VolumeProfile(double price, double volume)
            {
                this.Vol = volume;
                this.Price = price;
            }

            public double Vol { get; set; }
            public double Price { get; set; }

            /// <summary>
            /// FixedState and RelativeState are only stored here; nothing in this class sets or
            /// reads them.
            /// </summary>
            public int FixedState { get; set; }
            public int RelativeState { get; set; }
        }

        #endregion

        #region Global

        public enum Platform
        {
            JigsawNinjaTrader = 0,
            JigsawOec = 1,
            NinjaTrader = 10,
            Desktop = 11,
            Sierra = 12,
        }

        public enum PriceMode
        {
            Emini = 0,
            Cents = 1,
            Decimal = 2,
        }

        public enum SquawkEvent
        {
            None = 0,
            Trade = 50,
            Volume = 51
        }

        /// <summary>
        /// Values are grouped in blocks of ten. The size, volume and outside-the-market groups
        /// (20s, 30s, 40s) alternate, with even values on the bid side and odd values on the offer
        /// side. Casts from integers therefore depend on these exact numbers.
        /// </summary>
        public enum VolumeAlert
        {
            None = 0,
            MaximumDecreasing = 1,
            MiddleDecreasing = 2,
            MinimumDecreasing = 3,
            MaximumDecreasingSelling = 5,
            MiddleDecreasingSelling = 6,
            MinimumDecreasingSelling = 7,
            MinimumIncreasing = 10,
            MiddleIncreasing = 11,
            MaximumIncreasing = 12,
            MinimumIncreasingSelling = 15,
            MiddleIncreasingSelling = 16,
            MaximumIncreasingSelling = 17,
            BelowMinimumSizeAtBid = 20,
            BelowMinimumSizeAtOffer = 21,
            MinimumSizeAtBid = 22,
            MinimumSizeAtOffer = 23,
            MediumSizeAtBid = 24,
            MediumSizeAtOffer = 25,
            MaximumSizeAtBid = 26,
            MaximumSizeAtOffer = 27,
            BelowMinimumVolAtBid = 30,
            BelowMinimumVolAtOffer = 31,
            MinimumVolAtBid = 32,
            MinimumVolAtOffer = 33,
            MediumVolAtBid = 34,
            MediumVolAtOffer = 35,
            MaximumVolAtBid = 36,
            MaximumVolAtOffer = 37,
            BelowMinimumSizeBelowBid = 40,
            BelowMinimumSizeAboveOffer = 41,
            MinimumSizeBelowBid = 42,
            MinimumSizeAboveOffer = 43,
            MediumSizeBelowBid = 44,
            MediumSizeAboveOffer = 45,
            MaximumSizeBelowBid = 46,
            MaximumSizeAboveOffer = 47,
            Price = 50,
            Inhibit = 99
        }

        /// <summary>
        /// Numeric gaps separate the groups: price-level changes 1–4, queue changes 10–17, Unknown
        /// 20, and plain updates or announcements 30–34. Keep the numbers fixed if any code stores
        /// or compares them as integers.
        /// </summary>
        public enum InsideMarketEvent
        {
            None = 0,
            NewHigherBid = 1,
            NewLowerBid = 2,
            NewLowerOffer = 3,
            NewHigherOffer = 4,
            NewBid = 10,
            OfferLifted = 11,
            BidPulled = 12,
            NewOffer = 15,
            OfferPulled = 16,
            BidTaken = 17,
            Unknown = 20,
            BidUpdate = 30,
            OfferUpdate = 31,
            BidPriceAnnounce = 32,
            AskPriceAnnounce = 33,
            TradePriceAnnounce = 34
        }

        public class MarketEventArgs : EventArgs
        {
            public readonly string EventType;
            public readonly string EventDetails;

            public MarketEventArgs(string eventType, string eventDetails)
            {
                this.EventType = eventType;
                this.EventDetails = eventDetails;
            }
        }

        private enum PitchMode
        {
            Default = 0,
            EminiPriceFixed = 1,
            EminiPriceVaried = 2,
            BidAskFixed = 3,
            AlertFixed = 4,
        }

        #endregion
        #endregion

        public static class Prompt
        {
            /// <summary>
            /// Builds and shows a modal fixed-size dialog centred on screen. In input mode it shows
            /// a narrow label, a text box and a Cancel button; otherwise it shows a wider label
            /// with only OK.
            /// </summary>
            public static string ShowDialog(string text, string caption, bool input)
            {
                using (Form prompt = new Form())
                {
                    prompt.Width = 250;
                    prompt.Height = 120;

                    prompt.Text = caption;
                    Label textLabel;
                    // The label is narrowed to 70 px in input mode so it fits to the left of the
                    // text box, which starts at x = 80.
                    if (input == true)
                        textLabel = new Label() { Left = 5, Top = 10, Width = 70, Text = text };
                    else
                        textLabel = new Label() { Left = 10, Top = 10, Width = 210, Text = text };
                    prompt.ShowIcon = false;
                    prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
                    prompt.SizeGripStyle = SizeGripStyle.Hide;
                    prompt.StartPosition = FormStartPosition.CenterScreen;
                    // The text box is always created but only added to the form in input mode, so
                    // message-only prompts return the text of a box the user never saw.
                    TextBox textBox = new TextBox() { Left = 80, Top = 10, Width = 140 };
                    Button okButton = new Button() { Text = "Ok", Left = 10, Width = 50, Top = 40 };
                    // OK and Cancel both just close the form and set no DialogResult, so the
                    // returned text does not show which button was pressed.
                    okButton.Click += (sender, e) => { if (prompt != null) prompt.Close(); };
                    prompt.Controls.Add(okButton);
                    // Setting AcceptButton makes Enter act like OK.
                    prompt.AcceptButton = okButton;
                    prompt.Controls.Add(textLabel);
                    if (input == true)
                    {
                        prompt.Controls.Add(textBox);
                        Button cancel = new Button() { Text = "Cancel", Left = 160, Width = 50, Top = 40 };
                        cancel.Click += (sender, e) => { if (prompt != null) prompt.Close(); };
                        prompt.Controls.Add(cancel);
                    }
                    // Blocks until the dialog closes.
                    prompt.ShowDialog();
                    // The text is read inside the using block, so it is taken before the form and
                    // its controls are disposed.
                    return textBox.Text;
                }
            }
        }

    }
}
