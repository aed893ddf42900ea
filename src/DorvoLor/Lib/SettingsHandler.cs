/*
 * Keeps one in-memory DorvoLorSettingsClass for the process and moves it to and from the user's
 * settings.xml with XmlSerializer. On load, a missing file is first seeded from the embedded
 * default settings resource. The data read then passes up to three upgrade steps: a V4 sound-mode
 * reset, copying legacy volume fields into per-mode option blocks, and a refresh of the bundled
 * templates. If any step ran, the result is written back. InitializeSettingsXml fills the
 * in-memory store only while it holds no profiles, and OpenSettingsFromXml merges an imported file
 * into it, renaming clashing names. GetSettingsCollection snapshots a MainForm into a profile that
 * can be saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using DorvoLor.Lib;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Static store for the process-wide settings, with the load, migrate, import and save steps
    /// for Documents\DorvoLor\settings.xml. Errors are logged and swallowed, so callers see null,
    /// false or a partly applied change instead of an exception.
    /// </summary>
    public class SettingsHandler
    {
        /// <summary>
        /// One logger shared by the static methods and the nested settings classes.
        /// </summary>
        private static readonly SimpleLogger Logger = new SimpleLogger();

        /// <summary>
        /// Root element ApplicationSettings. Profiles serialize under UserSettings as Settings
        /// elements, and global hotkeys under GlobalHotkeys as Hotkey elements.
        /// </summary>
        [Serializable, System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = true)]
        [XmlRoot("ApplicationSettings")]
        public class DorvoLorSettingsClass
        {
            /// <summary>
            /// Creates both lists up front, so a document that lacks the UserSettings or
            /// GlobalHotkeys element still gives empty lists instead of null.
            /// </summary>
            public DorvoLorSettingsClass()
            {
                try
                {
                    if (SettingsList == null) SettingsList = new List<SettingsCollection>();
                    if (GlobalHotkeys == null) GlobalHotkeys = new List<HotkeySerializable>();
                }
                catch (Exception ex)
                {
                    Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                }
            }

            /// <summary>
            /// The default is "V4.0", so a document without a Version element reads as V4 and gets
            /// the V4 upgrade on load.
            /// </summary>
            private string _version = "V4.0";
            public string Version
            {
                get { return _version; }
                set { _version = value; }
            }

            [XmlArray("UserSettings")]
            [XmlArrayItem(typeof(SettingsCollection), ElementName = "Settings")]
            public List<SettingsCollection> SettingsList { get; set; }

            [XmlArray("GlobalHotkeys")]
            [XmlArrayItem(typeof(HotkeySerializable), ElementName = "Hotkey")]
            public List<HotkeySerializable> GlobalHotkeys { get; set; }
        }

        /// <summary>
        /// One named profile. Flat legacy fields such as MinVol, MaxSoundVol and TradeSoundsEnabled
        /// sit beside the Options object, and MergeLegacySettings copies them into Options.
        /// </summary>
        [Serializable, System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = true)]
        public class SettingsCollection
        {
            [XmlElement]
            public UserOptions Options { get; set; }
            [XmlAttribute]
            public string SettingsName { get; set; }

            [XmlElement]
            public string ExpiryDate { get; set; }
            [XmlElement]
            public string LeftSpeaker { get; set; }
            /// <summary>
            /// These plain public fields are still written as elements by XmlSerializer;
            /// GetSettingsCollection always sets all four to empty strings.
            /// </summary>
            public string BaseIp;
            public string BasePort;
            public string HeartBeat;
            public string LogPath;
            [XmlElement]
            public string RightSpeaker { get; set; }
            [XmlElement]
            public string TradeBidSound { get; set; }
            [XmlElement]
            public string TradeAskSound { get; set; }
            [XmlElement]
            public string AlertSound { get; set; }
            [XmlElement]
            public string SoundInterval { get; set; }
            /// <summary>
            /// Legacy three-level volume mapping: the long thresholds pair with the int sound
            /// levels, and MergeLegacySettings copies all six into the block chosen by
            /// Options.VolumeMode.
            /// </summary>
            [XmlElement]
            public int MaxSoundVol { get; set; }
            [XmlElement]
            public long MaxVol { get; set; }
            [XmlElement]
            public int MidSoundVol { get; set; }
            [XmlElement]
            public long MidVol { get; set; }
            [XmlElement]
            public int MinSoundVol { get; set; }
            [XmlElement]
            public long MinVol { get; set; }
            [XmlElement]
            public int NoteDuration { get; set; }
            [XmlElement]
            public int AlertDuration { get; set; }
            [XmlElement]
            public int TimeWindow { get; set; }
            [XmlElement]
            public int AutoCenter { get; set; }
            [XmlElement]
            public int AggregateVolume { get; set; }
            [XmlElement]
            public bool TradeSoundsEnabled { get; set; }
            [XmlElement]
            public bool AlertSoundsEnabled { get; set; }
            [XmlElement]
            public bool VolumeControlEnabled { get; set; }
            /// <summary>
            /// When true, MergeLegacySettings switches the profile's Options to the inside-market
            /// squawk.
            /// </summary>
            [XmlElement]
            public bool NewBidAskEnabled { get; set; }
            [XmlElement]
            public bool NewPriceOnlyEnabled { get; set; }
            [XmlElement]
            public bool StereoSelected { get; set; }
            [XmlElement]
            public bool MonoSelected { get; set; }
            [XmlElement]
            public bool LeftSpeakerSelected { get; set; }
            [XmlElement]
            public bool VolumeAtPriceEnabled { get; set; }
            [XmlElement]
            public bool VolumeInTimeEnabled { get; set; }
            [XmlElement]
            public bool SmartVolumeEnabled { get; set; }
            [XmlElement]
            public bool AggregateVolumeEnabled { get; set; }
            [XmlElement]
            public bool BidAskPitchEnabled { get; set; }
            [XmlElement]
            public bool AutoCenterEnabled { get; set; }
            [XmlElement]
            public bool AlwaysOnTop { get; set; }
            [XmlElement]
            public string Name { get; set; }
            [XmlElement]
            public string Symbol { get; set; }
            [XmlElement]
            public Dimensions Dimensions { get; set; }
            [XmlArray("UserAlerts")]
            [XmlArrayItem(typeof(double), ElementName = "AlertPrice")]
            public List<double> AlertsList { get; set; }

            [XmlArray("GridLayout")]
            [XmlArrayItem(typeof(MainForm.ColumnOrderItem), ElementName = "Column")]
            public List<MainForm.ColumnOrderItem> DataGridLayout { get; set; }

            [XmlArray("LocalHotkeys")]
            [XmlArrayItem(typeof(HotkeySerializable), ElementName = "Hotkey")]
            public List<HotkeySerializable> LocalHotkeys { get; set; }
        }

        /// <summary>
        /// Window position and size, taken from the form's Top, Left, Height and Width.
        /// </summary>
        [Serializable, System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = true)]
        public class Dimensions
        {
            public int Top { get; set; }
            public int Left { get; set; }
            public int Height { get; set; }
            public int Width { get; set; }
        }

        /// <summary>
        /// Starts as an empty instance, so the Count check in InitializeSettingsXml works before
        /// anything is loaded.
        /// </summary>
        private static DorvoLorSettingsClass _xmlSettings = new DorvoLorSettingsClass();

        /// <summary>
        /// The setter replaces the whole store; code that still holds the old instance keeps seeing
        /// the old lists.
        /// </summary>
        public static DorvoLorSettingsClass XmlSettings
        {
            set { _xmlSettings = value; }
            get { return _xmlSettings; }
        }

        /// <summary>
        /// Guards the create and read of settings.xml in GetDorvoLorSavedXmlSettings and the write
        /// in SaveSettingsToXml, so a save cannot truncate the file while that read is in progress.
        /// </summary>
        private static readonly object SettingsLock = new object();

        /*Takes the settings.xml file and adds user settings to our in-memory settings*/
        public static DorvoLorSettingsClass InitializeSettingsXml()
        {
            try
            {
                var appXmlPref = GetDorvoLorSavedXmlSettings();

                // Only an empty store is filled, so calling this again returns the file's contents
                // without adding the profiles to memory a second time. If loading failed,
                // appXmlPref is null: UpdateXmlSettings logs the resulting error itself, and null
                // is returned rather than the empty default below.
                if (_xmlSettings.SettingsList.Count == 0)
                {
                    UpdateXmlSettings(appXmlPref);
                }

                return appXmlPref;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return new DorvoLorSettingsClass();
        }

        public static DorvoLorSettingsClass GetDorvoLorSavedXmlSettings()
        {
            try
            {
                // Documents\DorvoLor\ with a trailing separator. OpenSettingsFromXml and
                // SaveSettingsToXml each build the same path separately, so all three must stay in
                // step.
                var mydocsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DorvoLor\\";

                var settingsPath = Path.Combine(mydocsPath, "settings.xml");
                // The same serializer is passed on so UpdateExampleSettings can parse the embedded
                // defaults with it.
                var xs = new XmlSerializer(typeof(DorvoLorSettingsClass));

                DorvoLorSettingsClass readXml;
                lock (SettingsLock)
                {
                    // On first run the directory and a copy of the embedded default settings are
                    // created, so the read below finds a file.
                    if (!File.Exists(settingsPath))
                    {
                        Directory.CreateDirectory(mydocsPath);
                        File.WriteAllText(settingsPath, DorvoLor.Lib.Properties.Resources.settings);
                    }
                    // Builds the path by concatenation. It names the same file as settingsPath
                    // because mydocsPath ends with a separator.
                    using (Stream file = File.OpenRead(mydocsPath + "settings.xml"))
                        readXml = (DorvoLorSettingsClass)xs.Deserialize(file);
                }
                {
                    // Each upgrade step only edits readXml, and a single save at the end writes
                    // all of their changes.
                    var updateFile = false;

                    // Any version string that contains "V4" takes this step, including the "V4.0"
                    // default given to a file without a Version element.
                    if (readXml.Version.Contains("V4"))
                    {
                        UpgradeV4Settings(ref readXml, xs);   
                        updateFile = true;
                    }

                    // Reads the raw file text again, outside the lock. A file whose text lacks the
                    // string AutoVolumeSettings gets the legacy merge.
                    if (!File.ReadAllText(settingsPath).Contains("AutoVolumeSettings"))
                    {
                        MergeLegacySettings(ref readXml);
                        updateFile = true;
                    }

                    // Any version other than the running MainForm.PsVersion refreshes the bundled
                    // templates. SaveSettingsToXml then stamps PsVersion, so after a successful
                    // save this step does not run again until the version changes.
                    if (!readXml.Version.Equals(MainForm.PsVersion))
                    {
                        UpdateExampleSettings(xs, readXml);
                        updateFile = true;
                    }

                    // Saves only when a step ran. The object returned is the one that was saved,
                    // so it now carries PsVersion.
                    if (updateFile) SaveSettingsToXml(readXml);
                    return readXml;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            // Returns null on any failure, including a settings.xml that cannot be read or parsed.
            return null;
        }

        private static void UpdateExampleSettings(XmlSerializer xs, DorvoLorSettingsClass xmlSettings)
        {
            try
            {
                using (StringReader textReader = new StringReader(DorvoLor.Lib.Properties.Resources.settings))
                {
                    // Parses the embedded default settings resource, not the user's file.
                    var newXmlSettings = (DorvoLorSettingsClass) xs.Deserialize(textReader);

                    /* Merge updated example settings */
                    foreach (var setting in newXmlSettings.SettingsList)
                    {
                        // Profiles match by exact SettingsName. A default profile with the same
                        // name replaces the user's copy entirely, and a new name is appended. A
                        // default named "Workspace" can replace an existing one but is never
                        // added. If an error stops the loop, the replacements already made stay.
                        if (xmlSettings.SettingsList.FindIndex(x => x.SettingsName.Equals(setting.SettingsName)) is int ndx && ndx >= 0)
                        {
                            xmlSettings.SettingsList[ndx] = setting;
                        }
                        else if (!setting.SettingsName.Equals("Workspace"))
                        {
                            xmlSettings.SettingsList.Add(setting);
                        }
                    }
                }

                Logger.AddLog(LogEntryType.Error, $"Added new default templates to existing settings.");
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private static void UpgradeV4Settings(ref DorvoLorSettingsClass xmlSettings, XmlSerializer xs)
        {
            try
            {
                Logger.AddLog(LogEntryType.Error, $"Found V4 settings - Upgrading to V5.");

                // Resets every profile's sound mode to Soundfont.Default. The version string is
                // left alone and is replaced only when the caller saves. A profile without Options
                // throws, the catch logs it, and later profiles are not reset.
                foreach (var setting in xmlSettings.SettingsList)
                {
                    setting.Options.SoundMode = Soundfont.Default;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private static void MergeLegacySettings(ref DorvoLorSettingsClass settings)
        {
            try
            {
                foreach (var setting in settings.SettingsList)
                {
                    #region Add New Options
                    // Profiles flagged NewBidAskEnabled get the inside-market squawk, with the
                    // bid/ask voice and trade-volume reuse turned off.
                    if (setting.NewBidAskEnabled)
                    {
                        setting.Options.Squawk = SquawkMode.InsideMarket;
                        setting.Options.EnableBidAskVoice = false;
                        setting.Options.SquawkUseTradeSoundVolume = false;
                        setting.Options.InsideMarketEnabled = true;
                    }

                    // Turns off trade sounds and volume alerts in the Time & Sales and auto blocks
                    // of every profile. This must come before the switch, which may turn
                    // EnableTradeSounds back on for the active mode.
                    setting.Options.TimeSalesVolumeSettings.EnableTradeSounds = false;
                    setting.Options.TimeSalesVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;

                    setting.Options.AutoVolumeSettings.EnableTradeSounds = false;
                    setting.Options.AutoVolumeSettings.VolumeAlertMode = VolumeAlertMode.Off;
                    #endregion

                    // Only the block matching VolumeMode receives the legacy thresholds, sound
                    // levels and trade-sound flag. For example, SmartVolume with MinVol 100 sets
                    // SmartVolumeSettings.MinimumThreshold to 100. Other blocks keep their values
                    // apart from the resets above, and a mode not listed copies nothing.
                    switch (setting.Options.VolumeMode)
                    {
                        case VolumeControlMode.Auto:
                            setting.Options.AutoVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.AutoVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.AutoVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.AutoVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.AutoVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.AutoVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.AutoVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                        case VolumeControlMode.SmartVolume:
                            setting.Options.SmartVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.SmartVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.SmartVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.SmartVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.SmartVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.SmartVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.SmartVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                        case VolumeControlMode.TimeAndSales:
                            setting.Options.TimeSalesVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.TimeSalesVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.TimeSalesVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.TimeSalesVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.TimeSalesVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.TimeSalesVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.TimeSalesVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                        case VolumeControlMode.VolumeAtPrice:
                            setting.Options.VolAtPriceVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.VolAtPriceVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.VolAtPriceVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.VolAtPriceVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.VolAtPriceVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.VolAtPriceVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.VolAtPriceVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                        case VolumeControlMode.VolumeInTime:
                            setting.Options.VolInTimeVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.VolInTimeVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.VolInTimeVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.VolInTimeVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.VolInTimeVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.VolInTimeVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.VolInTimeVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                        case VolumeControlMode.VolumeProfileFixed:
                            setting.Options.VpVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.VpVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.VpVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.VpVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.VpVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.VpVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.VpVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                        case VolumeControlMode.VolumeProfileRelative:
                            setting.Options.RelativeVpVolumeSettings.MinimumThreshold = setting.MinVol;
                            setting.Options.RelativeVpVolumeSettings.MiddleThreshold = setting.MidVol;
                            setting.Options.RelativeVpVolumeSettings.MaximumThreshold = setting.MaxVol;
                            setting.Options.RelativeVpVolumeSettings.MinimumSoundLevel = setting.MinSoundVol;
                            setting.Options.RelativeVpVolumeSettings.MiddleSoundLevel = setting.MidSoundVol;
                            setting.Options.RelativeVpVolumeSettings.MaximumSoundLevel = setting.MaxSoundVol;
                            setting.Options.RelativeVpVolumeSettings.EnableTradeSounds = setting.TradeSoundsEnabled;
                            break;
                    }
                }

                Logger.AddLog(LogEntryType.Error, $"Merged legacy settings.");
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }


        /*Merges the given settings into the in-memory settings*/
        private static void UpdateXmlSettings(DorvoLorSettingsClass xmlSettings)
        {
            try
            {
                foreach (var setting in xmlSettings.SettingsList)
                {
                    // A clash appends the counter to the name as already changed, so a clash on
                    // "Main" tries "Main2", then "Main23", then "Main234" until the name is free.
                    // Each profile is added before the next one is checked, so duplicates within
                    // the incoming file are renamed too. The incoming object itself gets the new
                    // name.
                    var counter = 2;
                    while (_xmlSettings.SettingsList.Exists(x => x.SettingsName.Equals(setting.SettingsName)))
                    {
                        setting.SettingsName = setting.SettingsName + counter++;
                    }
                    _xmlSettings.SettingsList.Add(setting);
                }

                // Global hotkeys merge by Sequence: an incoming hotkey whose sequence is already
                // stored is dropped, even if its Name differs.
                foreach (var ghk in xmlSettings.GlobalHotkeys)
                {
                    if (!_xmlSettings.GlobalHotkeys.Exists(x => x.Sequence.Equals(ghk.Sequence)))
                        _xmlSettings.GlobalHotkeys.Add(ghk);
                }

                // The store takes the version string of the settings just merged.
                _xmlSettings.Version = xmlSettings.Version;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
        /*Adds settings(including user created settings) to the in-memory settings from an external source*/
        public static bool OpenSettingsFromXml(string fullPath)
        {
            try
            {
                // Starts as an empty default. A file that fails to parse is reported and nothing
                // is merged or cleared.
                DorvoLorSettingsClass xmlSettings = new DorvoLorSettingsClass();

                var xs = new XmlSerializer(typeof(DorvoLorSettingsClass));

                // If File.OpenRead fails, for example on a missing file or no access, the error
                // falls to the outer catch and is only logged. A parse error shows a message box
                // instead.
                using (Stream file = File.OpenRead(fullPath))
                {
                    try
                    {
                        xmlSettings = (DorvoLorSettingsClass)xs.Deserialize(file);
                    }
                    catch
                    {
                        MessageBox.Show("Unable to load DorvoLor settings from file. Please contact support@vendor.example.",
                            "File Error", MessageBoxButtons.OK);
                        return false;
                    }
                }

                /* V4 Settings */
                if (xmlSettings.Version.Contains("V4"))
                {
                    // The same sound-mode reset as UpgradeV4Settings, applied only to the imported
                    // copy; nothing is saved here.
                    Logger.AddLog(LogEntryType.Error, $"Found V4 settings - Upgrading to V5.");

                    foreach (var setting in xmlSettings.SettingsList)
                    {
                        setting.Options.SoundMode = Soundfont.Default;
                    }
                }

                // Compared by exact string. Opening the user's own settings file through this
                // exact path replaces the in-memory profiles instead of adding renamed copies,
                // while a path that differs in case or form does not match.
                var userMyDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DorvoLor\\settings.xml";

                /* Clear in-memory settings if importing our own settings file */
                if (fullPath.Equals(userMyDocs))
                {
                    // Only SettingsList is cleared; global hotkeys are still merged by sequence.
                    _xmlSettings.SettingsList.Clear();
                }

                // UpdateXmlSettings catches its own errors, so true is returned even if the merge
                // stopped partway.
                UpdateXmlSettings(xmlSettings);

                return true;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }
        /*Writes settings to settings.xml file*/
        public static void SaveSettingsToXml(DorvoLorSettingsClass settings)
        {
            try
            {
                lock (SettingsLock)
                {
                    {
                        var mydocsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DorvoLor\\";

                        if (!Directory.Exists(mydocsPath))
                        {
                            Directory.CreateDirectory(mydocsPath);
                        }

                        // Stamping the running version on the passed object is what keeps the next
                        // GetDorvoLorSavedXmlSettings from refreshing the templates again.
                        settings.Version = MainForm.PsVersion;

                        var xs = new XmlSerializer(typeof(DorvoLorSettingsClass));

                        // File.Create truncates an existing file before writing; holding the lock
                        // keeps the guarded read in GetDorvoLorSavedXmlSettings from seeing it
                        // mid-write.
                        using (var file = File.Create(mydocsPath + "settings.xml"))
                            xs.Serialize(file, settings);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
        /*Fetches all current settings from the active MainForm instance*/
        public static SettingsCollection GetSettingsCollection(MainForm ps)
        {
            // Builds a new profile from the form's current state. The connection fields, Symbol
            // and ExpiryDate are written as empty strings. Members not set here, such as the
            // legacy Min/Mid/Max values and NewBidAskEnabled, keep their defaults of zero or
            // false.
            return new SettingsCollection
            {
                Options = ps.Options,
                SettingsName = ps.SettingsName,
                Name = ps.Text,
                BaseIp = "",
                BasePort = "",
                LogPath = "",
                HeartBeat = "",
                Symbol = "",
                ExpiryDate = "",
                Dimensions = new Dimensions
                {
                    Top = ps.Top,
                    Left = ps.Left,
                    Height = ps.Height,
                    Width = ps.Width
                },
                DataGridLayout = ps.DataGridLayout,
                NoteDuration = ps.NoteDuration,
                AlertDuration = ps.AlertDuration,
                TimeWindow = ps.TimeWindow,
                AutoCenter = ps.AutoCenter,
                AggregateVolume = ps.AggregateVolume,
                LeftSpeaker = ps.LeftSpeaker,
                RightSpeaker = ps.RightSpeaker,
                TradeBidSound = ps.TradeBidSound,
                TradeAskSound = ps.TradeAskSound,
                AlertSound = ps.AlertSound,
                SoundInterval = ps.SoundInterval,
                TradeSoundsEnabled = ps.TradeSoundsEnabled,
                AlertSoundsEnabled = ps.AlertSoundsEnabled,
                VolumeControlEnabled = ps.VolumeControlEnabled,
                NewPriceOnlyEnabled = ps.NewPriceOnlyEnabled,
                StereoSelected = ps.StereoSelected,
                MonoSelected = ps.MonoSelected,
                LeftSpeakerSelected = ps.LeftSpeakerSelected,
                AggregateVolumeEnabled = ps.AggregateVolumeEnabled,
                BidAskPitchEnabled = ps.BidAskPitchEnabled,
                AutoCenterEnabled = ps.AutoCenterEnabled,
                AlwaysOnTop = ps.AlwaysOnTop,
                AlertsList = ps.AlertsList,
                LocalHotkeys = ps.LocalHotkeys
            };
        }

    }
}
