/*
 * Wraps one MainForm window for a host platform. The constructor builds the form and hooks an
 * app-domain exception logger. An Initialize method then hands the form its tick size, price, name
 * and settings and subscribes to its settings-change event, after which the L1/L2 update methods
 * forward market data whenever the form reports itself initialized. Each settings change is
 * re-raised as PSSettingsChanged; a "Form" change in the Normal window state is also cached as
 * size and location. The Settings getter snapshots the form, and SerializeSettings upserts that
 * snapshot by name into the saved XML store, while Close or JTClose unhooks events, cleans up the
 * form and drops it.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

// For Xml serialization
using System.Xml;
using System.Xml.Serialization;
using System.IO;

// For Settings.
using DorvoLor.Wrapper.Properties;

using DorvoLor.Lib;

using DorvoLor.Logger.Logging;

namespace DorvoLor.Wrapper
{
    public class Host
    {
        /// <summary>
        /// The form this host drives; Close and JTClose set it to null, after which IsInitialized
        /// and Visible report false and the update, Show and Hide calls skip it.
        /// </summary>
        private MainForm _ps;
        /// <summary>
        /// Price passed to JTInitialize, stored with the other JTInitialize arguments.
        /// </summary>
        private double _initialPrice;

        /// <summary>
        /// Handler on the form's SettingsChanged event, attached by the Initialize methods and
        /// detached on close. It re-raises every change to PSSettingsChanged first, then caches the
        /// bounds only while the window is Normal, so minimizing or maximizing never overwrites the
        /// last restored size and position that Settings reports while minimized.
        /// </summary>
        private void SaveSettingsEvent(object sender, MainForm.SettingsChangedEventArgs e)
        {
            OnSettingsChanged(new PSSettingsChangedEventArgs(e.SettingName));

            // Can't use WindowState.Minimized here, since we need to get prior to minimizing.
            if (e.SettingName.Equals("Form") && _ps.WindowState == FormWindowState.Normal)
            {
                _formSize = _ps.Size;
                _formLocation = _ps.Location;
            }
        }

        /// <summary>
        /// Raised once for each SettingsChanged event of the form, carrying only the setting name;
        /// the sender is this Host, not the form.
        /// </summary>
        public event EventHandler<PSSettingsChangedEventArgs> PSSettingsChanged;
        protected virtual void OnSettingsChanged(PSSettingsChangedEventArgs e)
        {
            // With no subscribers the delegate is null, and invoking it would throw.
            if (PSSettingsChanged != null)
            {
                PSSettingsChanged(this, e);
            }
        }

        /// <summary>
        /// Used by the catch blocks in this class, which log errors here instead of passing them to
        /// the caller.
        /// </summary>
        readonly private SimpleLogger _logger = new SimpleLogger();
        /// <summary>
        /// _tickSize and _tickMultiplier drive RoundToTickSize, with the multiplier stored as the
        /// reciprocal so rounding multiplies instead of dividing. Both start at 1, which rounds
        /// prices to whole units until JTInitialize sets them.
        /// </summary>
        private double _tickSize = 1;
        private double _tickMultiplier = 1;
        /// <summary>
        /// Settings given to JTInitialize; JTClose sets this to null.
        /// </summary>
        private DorvoLorSettings _savedSettings = new DorvoLorSettings();
        /// <summary>
        /// Decides in JTUpdateL1Data whether prices pass through unchanged (Jigsaw) or are rounded;
        /// it stays Stock unless JTInitialize sets it.
        /// </summary>
        private int _platform = (int)LibValue.PSMainPlatform.Stock;
        private string _name = string.Empty;
        /// <summary>
        /// These are the bounds reported while minimized if no "Form" change has arrived in the
        /// Normal state. They differ from the 360 x 850 default in DorvoLorSettings.
        /// </summary>
        private Size _formSize = new Size(360, 740);
        /// <summary>
        /// Cached together with _formSize, so while minimized the location reads (0,0) until a
        /// Normal-state "Form" change arrives.
        /// </summary>
        private Point _formLocation = new Point(0,0);
        /// <summary>
        /// Registers the exception logger before building the form, so any unhandled exception in
        /// the app domain from then on is logged. If MainForm's constructor throws, _ps stays null
        /// and the host behaves as uninitialized.
        /// </summary>
        public Host()
        {
            try
            {
                AppDomain currentDomain = AppDomain.CurrentDomain;
                // Stays attached until Close or JTClose removes it; the AppDomain event holds a
                // reference to this instance until then.
                currentDomain.UnhandledException += UnhandledExceptionHandler;

                _ps = new MainForm();

                // Records the creating thread, since WinForms controls must be used from the
                // thread that created them.
                _logger.AddLog(LogEntryType.Debug, "New form thread ID: " + Thread.CurrentThread.ManagedThreadId.ToString());
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This handles any exceptions thrown maybe by another thread, not running in try-catch block.
        /// </summary>
        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // Logging cannot prevent the process from ending; IsTerminating is recorded to show
            // whether it will.
            var ex = (Exception)args.ExceptionObject;
            
            _logger.AddLog(LogEntryType.Error, String.Format("Unhandled exception caught. Message: {0} Source: {1} Runtime terminating: {2} Stacktrace: {3} TargetSite: {4}",
                ex.Message, ex.Source, args.IsTerminating, ex.StackTrace, ex.TargetSite));
        }

        /// <summary>
        /// Returns the form itself, or null once the host has been closed.
        /// </summary>
        public MainForm Instance
        {
            get
            {
                try
                {
                    
                    return _ps;
                }
                catch (Exception exception)
                {
                    _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
                }

                return null;
            }
        }

        /// <summary>
        /// Gate for all four data-update methods: false when the form is gone or has not completed
        /// its own initialization, and also false if reading the form's flag throws.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                try
                {
                    return _ps != null && _ps.IsInitialized;
                }
                catch (Exception exception)
                {
                    _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
                }

                return false;
            }
        }

        /// <summary>
        /// False once the form is gone or if reading its visibility throws.
        /// </summary>
        public bool Visible
        {
            get
            {
                try
                {
                    return _ps != null && _ps.Visible;
                }
                catch (Exception exception)
                {
                    _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
                }

                return false;
            }
        }

        /// <summary>
        /// Holds the last snapshot built by the Settings getter or the value assigned through its
        /// setter; after the form is closed this is what the getter returns.
        /// </summary>
        private DorvoLorSettings _settings = new DorvoLorSettings();
        /// <summary>
        /// Each read builds a fresh snapshot from the form's current state while the form exists
        /// and stores it in _settings, so a value set through the setter is only seen after the
        /// form is closed. BaseIp, BasePort, HeartBeat, LogPath, SettingsName, ExpiryDate and
        /// Symbol are not read from the form and keep their constructor defaults.
        /// </summary>
        public DorvoLorSettings Settings
        {
            get
            {
                try
                {
                    if (_ps != null)
                    {
                        // Name comes from the window title. While minimized, the form's own Size
                        // and Location are not its restored bounds, so the cached Normal-state
                        // values are used; in any other state the live values are taken.
                        var newSettings = new DorvoLorSettings
                        {
                            Options = _ps.Options,
                            LeftSpeaker = _ps.LeftSpeaker,
                            RightSpeaker = _ps.RightSpeaker,

                            TradeBidSound = _ps.TradeBidSound,
                            TradeAskSound = _ps.TradeAskSound,
                            AlertSound = _ps.AlertSound,

                            SoundInterval = _ps.SoundInterval,

                            MaxSoundVol = _ps.MaxSoundVol,
                            MaxVol = _ps.MaxVol,

                            MidSoundVol = _ps.MidSoundVol,
                            MidVol = _ps.MidVol,

                            MinSoundVol = _ps.MinSoundVol,
                            MinVol = _ps.MinVol,

                            NoteDuration = _ps.NoteDuration,
                            AlertDuration = _ps.AlertDuration,

                            TimeWindow = _ps.TimeWindow,

                            AutoCenter = _ps.AutoCenter,

                            AggregateVolume = _ps.AggregateVolume,

                            TradeSoundsEnabled = _ps.TradeSoundsEnabled,
                            AlertSoundsEnabled = _ps.AlertSoundsEnabled,
                            VolumeControlEnabled = _ps.VolumeControlEnabled,

                            NewBidAskEnabled = _ps.NewBidAskEnabled,
                            NewPriceOnlyEnabled = _ps.NewPriceOnlyEnabled,

                            StereoSelected = _ps.StereoSelected,
                            MonoSelected = _ps.MonoSelected,
                            LeftSpeakerSelected = _ps.LeftSpeakerSelected,

                            VolumeAtPriceEnabled = _ps.VolumeAtPriceEnabled,
                            VolumeInTimeEnabled = _ps.VolumeInTimeEnabled,
                            SmartVolumeEnabled = _ps.SmartVolumeEnabled,

                            AggregateVolumeEnabled = _ps.AggregateVolumeEnabled,
                            BidAskPitchEnabled = _ps.BidAskPitchEnabled,
                            AutoCenterEnabled = _ps.AutoCenterEnabled,
                            AlwaysOnTop = _ps.AlwaysOnTop,

                            Name = _ps.Text,

                            FormSize = _ps.WindowState == FormWindowState.Minimized ? _formSize : _ps.Size,
                            FormLocation =  _ps.WindowState == FormWindowState.Minimized ? _formLocation : _ps.Location,

                            DataGridLayout = GetPSDataGridLayout(),

                            AlertsList = _ps.AlertsList,
                            LocalHotkeys = _ps.LocalHotkeys
                        };

                        _settings = newSettings;
                    }

                    return _settings;
                }
                catch (Exception exception)
                {
                    _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
                }

                // The fallback on failure is a default-constructed object, not the previous
                // snapshot.
                return new DorvoLorSettings();
            }
            set
            {
                _settings = value;
            }
        }

        /// <summary>
        /// Copies the form's column layout item by item into serializable PSColumnIndex records,
        /// keeping their order; GetDataGridLayout maps the other way. Any failure returns an empty
        /// list, never a partial one.
        /// </summary>
        private List<PSColumnIndex> GetPSDataGridLayout()
        {
            try
            {
                var psDataGridLayout = new List<PSColumnIndex>();

                foreach (MainForm.ColumnOrderItem item in _ps.DataGridLayout)
                {
                    var columnIndex = new PSColumnIndex
                                          {
                                              ColumnIndex = item.ColumnIndex,
                                              DisplayIndex = item.DisplayIndex,
                                              Visible = item.Visible,
                                              Width = item.Width
                                          };

                    psDataGridLayout.Add(columnIndex);
                }

                return psDataGridLayout;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }

            return new List<PSColumnIndex>();
        }

        /// <summary>
        /// Unhooks both event subscriptions before tearing down the form, so no settings event
        /// reaches this host during Cleanup or Close. Unlike JTClose it always closes the form and
        /// leaves _savedSettings as is. A second call does nothing to the form because _ps is
        /// checked for null.
        /// </summary>
        public void Close()
        {
            try
            {
                AppDomain currentDomain = AppDomain.CurrentDomain;
                currentDomain.UnhandledException -= UnhandledExceptionHandler;

                if (_ps != null)
                {
                    _ps.SettingsChanged -= SaveSettingsEvent;
                    _ps.Cleanup();
                    _ps.Close();
                    // Once the reference is dropped, IsInitialized is false and all data updates
                    // stop.
                    _ps = null;
                }

            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Passes the settings to the form as a SettingsHandler collection, then records tick size,
        /// price, name, settings and platform for later rounding and closing. If the form's
        /// Initialize throws, the rest of the block is skipped, so no field is updated and no
        /// subscription is added. Each successful call adds another SaveSettingsEvent subscription.
        /// </summary>
        public void JTInitialize(double tickSize, double initialPrice, string name, DorvoLorSettings settings, int platform)
        {
            try
            {
                _logger.AddLog(LogEntryType.Info, String.Format("Jigsaw: JTInitialize, TickSize: {0}, InitialPrice: {1}, Name: {2}, ThreadID: {3}",
                    tickSize, initialPrice, name, Thread.CurrentThread.ManagedThreadId));

                _ps.Initialize(tickSize, initialPrice, true, name, GetDorvoLorSettingsCollection(settings), platform);

                _tickSize = tickSize;
                // Reciprocal for RoundToTickSize: tick size 0.25 gives multiplier 4. A zero or
                // negative tick size sets the multiplier to 1 while _tickSize keeps that value, so
                // with a zero tick size every rounded price becomes 0.
                _tickMultiplier = tickSize > 0 ? 1.0 / tickSize : 1;
                _initialPrice = initialPrice;
                _name = name;
                _savedSettings = settings;
                _platform = platform;
                _ps.SettingsChanged += SaveSettingsEvent;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Serializes the given settings with XmlSerializer into an XML string; returns an empty
        /// string if serialization throws.
        /// </summary>
        public string ToXML(DorvoLorSettings settings)
        {
            try
            {
                var stringWriter = new StringWriter();
                var serializer = new XmlSerializer(typeof(DorvoLorSettings));
                serializer.Serialize(stringWriter, settings);

                return stringWriter.ToString();
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }

            return string.Empty;
        }

        /// <summary>
        /// For the Jigsaw platform prices are forwarded exactly as received; for any other platform
        /// tick, bid and ask prices are snapped to the tick grid first, while volume and trade side
        /// pass through unchanged. Example with tick size 0.25: 100.13 is 400.52 ticks, rounds to
        /// 401, and becomes 100.25.
        /// </summary>
        public void JTUpdateL1Data(double tickPrice, double tickVol, double bidPrice, double askPrice, int tradeBidOrAsk)
        {
            try
            {
                if (IsInitialized)
                {
                    if (_platform == (int)LibValue.PSMainPlatform.Jigsaw)
                    {
                        _ps.UpdateTickData(tickPrice, tickVol, bidPrice, askPrice, tradeBidOrAsk);
                    }
                    else
                    {
                        _ps.UpdateTickData(RoundToTickSize(tickPrice), tickVol, RoundToTickSize(bidPrice), RoundToTickSize(askPrice), tradeBidOrAsk);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Depth prices are snapped to the tick grid on every platform, unlike JTUpdateL1Data.
        /// Volume is 0 when omitted.
        /// </summary>
        public void JTUpdateL2Data(int eventType, double eventPrice, int volume = 0)
        {
            try
            {
                if (IsInitialized)
                {
                    _ps.UpdateDepthData(eventType, RoundToTickSize(eventPrice), volume);
                }
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Same teardown as Close, except that for the Jigsaw platform the form is only hidden, not
        /// closed, before the reference is dropped. The platform argument decides this, not the
        /// stored _platform.
        /// </summary>
        public void JTClose(int platform)
        {
            try
            {
                _logger.AddLog(LogEntryType.Debug, String.Format("Jigsaw: JTClose, Platform: {0}, ThreadID: {1}", platform, Thread.CurrentThread.ManagedThreadId));

                AppDomain currentDomain = AppDomain.CurrentDomain;
                currentDomain.UnhandledException -= UnhandledExceptionHandler;

                if (_ps != null)
                {
                    _ps.SettingsChanged -= SaveSettingsEvent;
                    _ps.Cleanup();

                    if (platform != (int)LibValue.PSMainPlatform.Jigsaw)
                    {
                        _ps.Close();
                    }
                    else
                    {
                        _ps.Hide();
                    }
                    
                    _ps = null;
                }

                // Cleared even when the form was already gone.
                _savedSettings = null;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Changes visibility only; initialization and subscriptions stay as they are, and nothing
        /// happens once the host is closed.
        /// </summary>
        public void Hide()
        {
            try
            {
                if (_ps != null)
                {
                    _ps.Hide();
                }
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }
        
        /// <summary>
        /// Changes visibility only; nothing happens once the host is closed.
        /// </summary>
        public void Show()
        {
            try
            {
                if (_ps != null)
                {
                    _ps.Show();
                }
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Initializes the form as the Stock platform but leaves _tickSize, _tickMultiplier and
        /// _platform unchanged, so JTUpdateL1Data and JTUpdateL2Data keep rounding with the values
        /// they already hold (1 by default).
        /// </summary>
        public void Initialize(double tickSize, double initialPrice, string name, DorvoLorSettings settings)
        {
            try
            {
                _ps.Initialize(tickSize, initialPrice, true, name, GetDorvoLorSettingsCollection(settings), (int)LibValue.PSMainPlatform.Stock);
                _ps.SettingsChanged += SaveSettingsEvent;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Lets the form load its settings by name instead of from an object; like the other
        /// overload, it does not update the host's tick or platform fields.
        /// </summary>
        public void Initialize(double tickSize, double initialPrice, string name, string xmlSettingsName)
        {
            try
            {
                _ps.Initialize(tickSize, initialPrice, true, name, xmlSettingsName);
                _ps.SettingsChanged += SaveSettingsEvent;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }

        /// <summary>
        /// Forwards prices unrounded and without a trade-side argument, using the form's shorter
        /// UpdateTickData overload.
        /// </summary>
        public void UpdateL1Data(double tickPrice, double tickVol, double bidPrice, double askPrice)
        {
            try
            {
                if (IsInitialized)
                {
                    _ps.UpdateTickData(tickPrice, tickVol, bidPrice, askPrice);
                }
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }
        }
        
        /// <summary>
        /// Forwards depth events unrounded, unlike JTUpdateL2Data.
        /// </summary>
        public void UpdateL2Data(int eventType, double eventPrice, int volume)
        {
            if (IsInitialized)
            {
                try
                {
                    _ps.UpdateDepthData(eventType, eventPrice, volume);
                }
                catch (Exception exception)
                {
                    _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
                }
            }
        }

        /// <summary>
        /// Snapshots the current settings, names them and upserts them into the saved XML store: an
        /// entry with the same trimmed name is replaced in place, otherwise one is appended, and
        /// the whole list is written back. A null or empty name becomes "_AutoSave_" plus
        /// GetUniqueName's string, so equal settings map to the same auto-save entry. The stored
        /// name is trimmed, the returned one is not. Exceptions here are not caught.
        /// </summary>
        public string SerializeSettings(string name)
        {
            var currentSettings = Settings;

            if (name == string.Empty || name == null)
            {
                name = String.Format("_AutoSave_{0}", GetUniqueName(Settings));
            }

            currentSettings.SettingsName = name.Trim();

            var settingsCollectionList = SettingsHandler.GetDorvoLorSavedXmlSettings();

            // The comparison is exact and case-sensitive; -1 means no saved entry carries this
            // name.
            var existingIndex = settingsCollectionList.SettingsList.FindIndex(x => x.SettingsName == name.Trim());
            if (existingIndex == -1)
            {
                settingsCollectionList.SettingsList.Add(GetDorvoLorSettingsCollection(currentSettings));
            }
            else
            {
                settingsCollectionList.SettingsList[existingIndex] = GetDorvoLorSettingsCollection(currentSettings);
            }

            // Writes back the whole collection, including entries this call did not touch.
            SettingsHandler.SaveSettingsToXml(settingsCollectionList);

            return name;
        }

        /// <summary>
        /// Maps a DorvoLorSettings to SettingsHandler's collection type field by field.
        /// FormLocation and FormSize become the Dimensions block (X to Left, Y to Top), and
        /// GetDataGridLayout converts the columns. If anything throws, for example with null
        /// settings, the error is logged and an empty collection is returned.
        /// </summary>
        private SettingsHandler.SettingsCollection GetDorvoLorSettingsCollection(DorvoLorSettings settings)
        {
            try
            {
                var psSettingsCollection = new SettingsHandler.SettingsCollection
                {
                    Options = settings.Options,

                    BaseIp = settings.BaseIp,
                    BasePort = settings.BasePort,
                    HeartBeat = settings.HeartBeat,
                    LogPath = settings.LogPath,

                    SettingsName = settings.SettingsName,
                    ExpiryDate = settings.ExpiryDate,

                    LeftSpeaker = settings.LeftSpeaker,
                    RightSpeaker = settings.RightSpeaker,

                    TradeBidSound = settings.TradeBidSound,
                    TradeAskSound = settings.TradeAskSound,
                    AlertSound = settings.AlertSound,

                    SoundInterval = settings.SoundInterval,

                    MaxSoundVol = settings.MaxSoundVol,
                    MaxVol = settings.MaxVol,

                    MidSoundVol = settings.MidSoundVol,
                    MidVol = settings.MidVol,

                    MinSoundVol = settings.MinSoundVol,
                    MinVol = settings.MinVol,

                    NoteDuration = settings.NoteDuration,
                    AlertDuration = settings.AlertDuration,

                    TimeWindow = settings.TimeWindow,

                    AutoCenter = settings.AutoCenter,

                    AggregateVolume = settings.AggregateVolume,

                    TradeSoundsEnabled = settings.TradeSoundsEnabled,
                    AlertSoundsEnabled = settings.AlertSoundsEnabled,
                    VolumeControlEnabled = settings.VolumeControlEnabled,

                    NewBidAskEnabled = settings.NewBidAskEnabled,
                    NewPriceOnlyEnabled = settings.NewPriceOnlyEnabled,

                    StereoSelected = settings.StereoSelected,
                    MonoSelected =  settings.MonoSelected,
                    LeftSpeakerSelected =  settings.LeftSpeakerSelected,

                    VolumeAtPriceEnabled = settings.VolumeAtPriceEnabled,
                    VolumeInTimeEnabled = settings.VolumeInTimeEnabled,
                    SmartVolumeEnabled = settings.SmartVolumeEnabled,

                    AggregateVolumeEnabled = settings.AggregateVolumeEnabled,
                    BidAskPitchEnabled = settings.BidAskPitchEnabled,
                    AutoCenterEnabled = settings.AutoCenterEnabled,
                    AlwaysOnTop = settings.AlwaysOnTop,

                    Name = settings.Name,
                    Symbol = settings.Symbol,

                    Dimensions = new SettingsHandler.Dimensions
                    {
                        Left = settings.FormLocation.X,
                        Top = settings.FormLocation.Y,
                        Height = settings.FormSize.Height,
                        Width = settings.FormSize.Width
                    },

                    DataGridLayout = GetDataGridLayout(settings),

                   AlertsList = settings.AlertsList,
                   LocalHotkeys = settings.LocalHotkeys
                };

                return psSettingsCollection;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }

            return new SettingsHandler.SettingsCollection();
        }

        /// <summary>
        /// Turns stored PSColumnIndex records into the form's ColumnOrderItem type in the same
        /// order; a null DataGridLayout throws inside the loop and yields an empty list.
        /// </summary>
        private List<MainForm.ColumnOrderItem> GetDataGridLayout(DorvoLorSettings settings)
        {
            try
            {
                var dataGridLayout = new List<MainForm.ColumnOrderItem>();

                foreach (PSColumnIndex item in settings.DataGridLayout)
                {
                    var columnOrderItem = new MainForm.ColumnOrderItem
                    {
                        ColumnIndex = item.ColumnIndex,
                        DisplayIndex = item.DisplayIndex,
                        Visible = item.Visible,
                        Width = item.Width
                    };

                    dataGridLayout.Add(columnOrderItem);
                }

                return dataGridLayout;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }

            return new List<MainForm.ColumnOrderItem>();
        }

        /// <summary>
        /// Appends setting values in a fixed order with no separators, each as its ToString text
        /// (True/False for flags, the Size and Point text forms for bounds). Options, NoteDuration,
        /// Symbol, the column layout, alerts and hotkeys are left out, so settings differing only
        /// in those give the same string.
        /// </summary>
        private string GetUniqueName(DorvoLorSettings settings)
        {
            try
            {
                var tempString = new System.Text.StringBuilder();

                tempString.Append(settings.LeftSpeaker);
                tempString.Append(settings.RightSpeaker);

                tempString.Append(settings.TradeBidSound);
                tempString.Append(settings.TradeAskSound);
                tempString.Append(settings.AlertSound);

                tempString.Append(settings.SoundInterval);

                tempString.Append(settings.MaxSoundVol);
                tempString.Append(settings.MaxVol);

                tempString.Append(settings.MidSoundVol);
                tempString.Append(settings.MidVol);

                tempString.Append(settings.MinSoundVol);
                tempString.Append(settings.MinVol);

                tempString.Append(settings.AlertDuration);

                tempString.Append(settings.TimeWindow);

                tempString.Append(settings.AutoCenter);

                tempString.Append(settings.AggregateVolume);

                tempString.Append(settings.TradeSoundsEnabled);
                tempString.Append(settings.AlertSoundsEnabled);
                tempString.Append(settings.VolumeControlEnabled);

                tempString.Append(settings.NewBidAskEnabled);
                tempString.Append(settings.NewPriceOnlyEnabled);

                tempString.Append(settings.StereoSelected);
                tempString.Append(settings.MonoSelected);
                tempString.Append(settings.LeftSpeakerSelected);

                tempString.Append(settings.VolumeAtPriceEnabled);
                tempString.Append(settings.VolumeInTimeEnabled);
                tempString.Append(settings.SmartVolumeEnabled);

                tempString.Append(settings.AggregateVolumeEnabled);
                tempString.Append(settings.BidAskPitchEnabled);
                tempString.Append(settings.AutoCenterEnabled);
                tempString.Append(settings.AlwaysOnTop);

                tempString.Append(settings.Name);

                tempString.Append(settings.FormSize);
                tempString.Append(settings.FormLocation);

                return tempString.ToString();
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }

            return string.Empty;
        }

        /// <summary>
        /// Snaps a price to the nearest multiple of _tickSize by scaling to ticks, rounding and
        /// scaling back. Math.Round rounds halves to even by default: with tick 0.5, 100.25 is
        /// 200.5 ticks, rounds to 200, and gives 100.0.
        /// </summary>
        private double RoundToTickSize(double price)
        {
            try
            {
                return Math.Round(price * _tickMultiplier) * _tickSize;
            }
            catch (Exception exception)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), exception);
            }

            return 0;
        }

        /// <summary>
        /// Carries only the name of the changed setting; the field is readonly, so one handler
        /// cannot alter it for later subscribers.
        /// </summary>
        public class PSSettingsChangedEventArgs : EventArgs
        {
            public readonly string SettingName = "";

            public PSSettingsChangedEventArgs(string settingName)
            {
                SettingName = settingName;
            }
        }

        /// <summary>
        /// Settings record with public get/set properties and a parameterless constructor, as
        /// XmlSerializer in ToXML requires. The constructor fills in defaults so a new instance
        /// works as a fallback, with every list starting empty rather than null.
        /// </summary>
        [Serializable]
        [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
        public class DorvoLorSettings
        {
            public UserOptions Options { get; set; }

            public string BaseIp { get; set; }
            public string BasePort { get; set; }
            public string HeartBeat { get; set; }
            public string LogPath { get; set; }

            public string SettingsName { get; set; }
            public string ExpiryDate { get; set; }

            public string LeftSpeaker { get; set; }
            public string RightSpeaker { get; set; }

            public string TradeBidSound { get; set; }
            public string TradeAskSound { get; set; }
            public string AlertSound { get; set; }
            public string SoundInterval { get; set; }
            public string Name { get; set; }
            public string Symbol { get; set; }

            public int MaxSoundVol { get; set; }
            public long MaxVol { get; set; }

            public int MidSoundVol { get; set; }
            public long MidVol { get; set; }

            public int MinSoundVol { get; set; }
            public long MinVol { get; set; }

            public int NoteDuration { get; set; }
            public int AlertDuration { get; set; }
            
            public int TimeWindow { get; set; }
            
            public int AutoCenter { get; set; }
            
            public int AggregateVolume { get; set; }
            
            public bool TradeSoundsEnabled { get; set; }
            public bool AlertSoundsEnabled { get; set; }
            public bool VolumeControlEnabled { get; set; }
            
            public bool NewBidAskEnabled { get; set; }
            public bool NewPriceOnlyEnabled { get; set; }
            
            public bool StereoSelected { get; set; }
            public bool MonoSelected { get; set; }
            public bool LeftSpeakerSelected { get; set; }
            
            public bool VolumeAtPriceEnabled { get; set; }
            public bool VolumeInTimeEnabled { get; set; }
            public bool SmartVolumeEnabled { get; set; }
            
            public bool AggregateVolumeEnabled { get; set; }
            public bool BidAskPitchEnabled { get; set; }
            
            public bool AutoCenterEnabled { get; set; }
            public bool AlwaysOnTop { get; set; }

            /// <summary>
            /// Restored window bounds; while the form is minimized the Settings getter fills these
            /// from the cached Normal-state values.
            /// </summary>
            public Size FormSize { get; set; }
            public Point FormLocation { get; set; }

            public List<PSColumnIndex> DataGridLayout { get; set; }

            public List<double> AlertsList { get; set; }
            
            public List<HotkeySerializable> LocalHotkeys { get; set; }

            public DorvoLorSettings()
            {
                Options = new UserOptions();

                BaseIp = string.Empty;
                BasePort = string.Empty;
                HeartBeat = string.Empty;
                LogPath = string.Empty;

                SettingsName = string.Empty;
                ExpiryDate = string.Empty;

                LeftSpeaker = "Bid";
                RightSpeaker = "Ask";
                
                TradeBidSound = "Sell Female";
                TradeAskSound = "Buy Female";
                AlertSound = "PriceAlert";
                
                SoundInterval = "Semitone";
                Name = string.Empty;
                Symbol = string.Empty;

                MaxSoundVol = 127;
                MaxVol = 20;
                
                MidSoundVol = 70;
                MidVol = 5;
                
                MinSoundVol = 40;
                MinVol = 0;
                
                NoteDuration = 50;
                AlertDuration = 50;
                
                TimeWindow = 30;
                
                AutoCenter = 20;
                
                AggregateVolume = 50;
                
                TradeSoundsEnabled = true;
                AlertSoundsEnabled = true;
                VolumeControlEnabled = true;
                
                NewBidAskEnabled = false;
                NewPriceOnlyEnabled = false;
                
                StereoSelected = true;
                MonoSelected = false;
                LeftSpeakerSelected = false;
                
                VolumeAtPriceEnabled = false;
                VolumeInTimeEnabled = false;
                SmartVolumeEnabled = false;
                
                AggregateVolumeEnabled = false;
                BidAskPitchEnabled = false;  
                AutoCenterEnabled = false;
                AlwaysOnTop = false;

                FormSize = new Size(360, 850);
                FormLocation = new Point(0, 0);

                DataGridLayout = new List<PSColumnIndex>();
                AlertsList = new List<double>();
                LocalHotkeys = new List<HotkeySerializable>();
            }
        }

        /// <summary>
        /// One data-grid column's index, display order, width and visibility, mapped to and from
        /// the form's ColumnOrderItem.
        /// </summary>
        [Serializable]
        [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
        public class PSColumnIndex
        {
            public int ColumnIndex { get; set; }
            public int DisplayIndex { get; set; }
            
            public int Width { get; set; }
            public bool Visible { get; set; }
        }
    }
}
