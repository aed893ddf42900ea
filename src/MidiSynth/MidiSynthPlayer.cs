/*
 * Drives a software MIDI synthesizer through the BASS audio library and its MIDI plugin.
 * Initialize opens the default output device, applies buffer and update-period settings through
 * Configure, creates and starts a 128-channel MIDI stream, and then loads a soundfont.
 * LoadSoundFont either uses the given path or finds, unpacks or extracts a default font, then
 * builds the Presets list from the font's bank-0 preset names followed by alert entries parsed
 * from the font's comment text. PlayMidiMessage sends raw MIDI bytes to the stream and, until a
 * five-second timer started by Configure fires, also records program-change and system messages in
 * the static ConfigMessages queue. PlayAlert triggers notes, Reset silences all 128 channels, and
 * Close or Dispose release the font, the stream, the plugin and the library in that order.
 */
namespace MidiSynth
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using DorvoLor.Logger.Logging;
    using Environment = System.Environment;
    using SpecialFolder = System.Environment.SpecialFolder;

    public class MidiSynthPlayer : IDisposable
    {
        /// <summary>
        /// Static, so one queue is shared by every instance. Each constructor call adds two
        /// entries, and PlayMidiMessage adds more until IsConfigured becomes true. Entries use the
        /// same four-byte layout that PlayMidiMessage reads.
        /// </summary>
        public static Queue<byte[]> ConfigMessages = new Queue<byte[]>();

        private readonly SimpleLogger _logger;

        /// <summary>
        /// A one-element font table handed to BASS_MIDI_StreamSetFonts. LoadSoundFont fills its
        /// only slot.
        /// </summary>
        private readonly BassWrapper.BassMidiFont[] _midiSfont = new BassWrapper.BassMidiFont[1];

        /// <summary>
        /// Used both as the channel count when the stream is created and as the loop bound in
        /// Reset, so both always cover the same channels.
        /// </summary>
        private uint _channelCount = 128;

        /// <summary>
        /// The list index of a sound entry is its bank-0 program number, because LoadSounds pads
        /// the gaps. PlayWelcomeMessage relies on this when it sends the found index as a program
        /// change. Alert entries are appended after the sounds.
        /// </summary>
        private List<string> _presets = new List<string>();

        /// <summary>
        /// Stays at the default of 60 until LoadAlerts finds a "welcome" item, which then replaces
        /// it with that item's position after the alerts marker.
        /// </summary>
        private int _welcomeMessageNote = 60;

        private bool _disposed;

        /// <summary>
        /// A nonzero value means the MIDI plugin is loaded. Close also uses it to decide whether
        /// BASS_Free is called.
        /// </summary>
        private int _midiPluginHandle;

        private int _midiSfontHandle;

        private int _midiStream;

        /// <summary>
        /// The preset name taken from the "alerts=" item of the font comment. PlayWelcomeMessage
        /// looks for the first list entry that starts with it.
        /// </summary>
        private string _welcomeMessageProgram;

        public MidiSynthPlayer()
        {
            this._logger = new SimpleLogger();
            // Both arrays are queued on every construction, so creating several players adds
            // several copies to the shared queue.
            ConfigMessages.Enqueue(new byte[] { 0xc2, 0x35, 0x00, 0x02 });
            ConfigMessages.Enqueue(new byte[] { 0x92, 0x2c, 0x7f, 0x02 });
        }

        /// <summary>
        /// The setter replaces the list reference. Code that holds _presets and code that uses
        /// Presets see the same list only while no other list has been assigned.
        /// </summary>
        public List<string> Presets
        {
            get
            {
                return this._presets;
            }

            set
            {
                this._presets = value;
            }
        }

        public bool SoundFontLoaded { get; set; }

        public bool IsInitialized { get; set; }

        /// <summary>
        /// Set only by the one-shot timer that Configure starts. While it is false, PlayMidiMessage
        /// records configuration-type messages.
        /// </summary>
        private bool IsConfigured { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close runs for both explicit disposal and finalization, because the resources are native
        /// BASS handles rather than managed objects. _disposed is set even when Close returns
        /// false, so a failed release is not retried. It is not set if Close throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (this._disposed)
                {
                    return;
                }

                this.Close();

                this._disposed = true;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        ~MidiSynthPlayer()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases resources in a fixed order: soundfont, stream, plugin, then the library. It
        /// returns false at the first failure, which leaves the later handles nonzero, so a
        /// repeated call retries only what is still held. Each handle is zeroed only after its own
        /// free succeeds.
        /// </summary>
        public bool Close()
        {
            try
            {
                this._logger.AddLog(LogEntryType.Debug, "MidiSynth Close.");

                if (!this.UnloadFreeSoundFont())
                {
                    return false;
                }

                if (this._midiStream != 0)
                {
                    if (!BassWrapper.BASS_StreamFree(this._midiStream))
                    {
                        var error = BassWrapper.BASS_ErrorGetCode();
                        this._logger.AddLog(LogEntryType.Error, string.Format(" BASS Stream free error: {0}", error));
                        return false;
                    }

                    this._logger.AddLog(LogEntryType.Debug, string.Format("Free'd bass stream resources"));
                    this._midiStream = 0;
                }

                // BASS_Free runs only inside this branch, so the library is shut down only when
                // the MIDI plugin handle is nonzero.
                if (this._midiPluginHandle != 0)
                {
                    if (!BassWrapper.BASS_PluginFree(this._midiPluginHandle))
                    {
                        var error = BassWrapper.BASS_ErrorGetCode();
                        this._logger.AddLog(LogEntryType.Error, string.Format("BASS Plugin free error: {0}", error));
                        return false;
                    }

                    this._logger.AddLog(LogEntryType.Debug, string.Format("Free'd midi plugin resources"));

                    if (!BassWrapper.BASS_Free())
                    {
                        var error = BassWrapper.BASS_ErrorGetCode();
                        this._logger.AddLog(LogEntryType.Error, string.Format("BASS free error: {0}", error));
                        return false;
                    }

                    this._logger.AddLog(LogEntryType.Debug, string.Format("Free'd bass resources"));
                    this._midiPluginHandle = 0;
                }

                this.IsInitialized = false;
                return true;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// The font is unloaded before it is freed. Passing -1 for preset and bank unloads all of
        /// the font's samples. If either call fails, the handle and SoundFontLoaded are left
        /// unchanged.
        /// </summary>
        private bool UnloadFreeSoundFont()
        {
            try
            {
                if (this._midiSfontHandle != 0)
                {
                    if (!BassWrapper.BASS_MIDI_FontUnload(this._midiSfontHandle, -1, -1))
                    {
                        var error = BassWrapper.BASS_ErrorGetCode();
                        this._logger.AddLog(LogEntryType.Error, string.Format("BASS Font unload error: {0}", error));
                        return false;
                    }

                    this._logger.AddLog(LogEntryType.Debug, string.Format("Unloaded soundfont for sfont handle: " + this._midiSfontHandle));

                    if (!BassWrapper.BASS_MIDI_FontFree(this._midiSfontHandle))
                    {
                        var error = BassWrapper.BASS_ErrorGetCode();
                        this._logger.AddLog(LogEntryType.Error, string.Format("BASS Font free error: {0}", error));
                        return false;
                    }

                    this._logger.AddLog(LogEntryType.Debug, string.Format("Freed soundfont resources for sfont handle: " + this._midiSfontHandle));
                    this._midiSfontHandle = 0;
                    this.SoundFontLoaded = false;
                }

                return true;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// Each step depends on the one before it, and any failure returns early with a log entry,
        /// leaving only the handles acquired so far for Close to release. IsInitialized is set
        /// before the soundfont is loaded, so a missing font still leaves a playing, initialized
        /// stream that simply has no font.
        /// </summary>
        public void Initialize(string sfontPath)
        {
            try
            {
                this._logger.AddLog(LogEntryType.Debug, "Initializing MidiSynth..");

                // -1 selects the default output device and 44100 is the sample rate in Hz.
                if (!BassWrapper.BASS_Init(-1, 44100, 256, 0, IntPtr.Zero))
                {
                    var error = BassWrapper.BASS_ErrorGetCode();
                    this._logger.AddLog(LogEntryType.Error, string.Format("Audio initialization error: {0}", error));
                    return;
                }

                this._logger.AddLog(LogEntryType.Debug, string.Format("Audio device selected: {0}", BassWrapper.BASS_GetDevice()));

                this._midiPluginHandle = BassWrapper.BASS_PluginLoad("bassmidi.dll", BassWrapper.BassFlag.BassDefault);
                if (this._midiPluginHandle == 0)
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Audio initialization error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    return;
                }

                this._logger.AddLog(LogEntryType.Debug, "Midi plugin loaded.");

                // The -1 values ask Configure for its derived defaults: device minimum buffer plus
                // 10 ms, and an update period of 5.
                Dictionary<string, int> configParams = new Dictionary<string, int>();
                configParams["BassConfigBuffer"] = -1;
                configParams["BassConfigUpdatePeriod"] = -1;
                // This call runs before the stream exists, so its MIDI CPU step is skipped here
                // because _midiStream is still 0.
                if (!this.Configure(configParams))
                {
                    return;
                }

                this._midiStream = BassWrapper.BASS_MIDI_StreamCreate(this._channelCount, 335872u, 0);
                if (this._midiStream == 0)
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Audio initialization error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    return;
                }

                this._logger.AddLog(LogEntryType.Debug, "Midi stream created " + this._midiStream);

                // A MIDI stream with no file plays live input, so it is started at once and later
                // events sound immediately.
                if (!BassWrapper.BASS_ChannelPlay(this._midiStream, true))
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Failed to play / restart MIDI channel. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    return;
                }

                this.IsInitialized = true;

                if (!this.LoadSoundFont(sfontPath))
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Unable to load soundfont: {0}", sfontPath));
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Recognised keys are BassConfigBuffer, BassConfigUpdatePeriod and BassAttribMidiCpu, and
        /// for each one -1 means "use the default". The method changes -1 entries in the caller's
        /// dictionary to the values it applies. It returns true only if no step failed, and each
        /// call starts a new five-second timer that sets IsConfigured.
        /// </summary>
        public bool Configure(Dictionary<string, int> param)
        {
            try
            {
                System.Threading.Timer t = null;
                bool error = false;
                BassWrapper.BassInfo info;
                if (param.ContainsKey("BassConfigBuffer"))
                {
                    if (param["BassConfigBuffer"] == -1)
                    {
                        info = default(BassWrapper.BassInfo);
                        if (BassWrapper.BASS_GetInfo(ref info))
                        {
                            // SetMinimumBuffer returns true on failure, so its result is stored
                            // directly in the error flag. Example: a device minimum of 30 ms gives
                            // a buffer of 40.
                            error = this.SetMinimumBuffer(info.Minbuf + 10);
                        }
                        else
                        {
                            // A fixed 80 is used when the device info cannot be read.
                            error = this.SetMinimumBuffer(80);
                            this._logger.AddLog(LogEntryType.Error, string.Format("Failed to get device minimum buffer. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                        }

                        this._logger.AddLog(LogEntryType.Debug, string.Format("Sound device buffer size: {0}  Latency: {1}", info.Minbuf, info.Latency));
                    }
                    else
                    {
                        // A negative value other than -1 is cast to uint and becomes a very large
                        // number.
                        error = this.SetMinimumBuffer((uint)param["BassConfigBuffer"]);
                    }
                }

                if (param.ContainsKey("BassConfigUpdatePeriod"))
                {
                    if (param["BassConfigUpdatePeriod"] == -1)
                    {
                        param["BassConfigUpdatePeriod"] = 5;
                    }

                    if (!BassWrapper.BASS_SetConfig(BassWrapper.BassOption.BassConfigUpdatePeriod, (uint)param["BassConfigUpdatePeriod"]))
                    {
                        this._logger.AddLog(LogEntryType.Error, string.Format("Failed to set BassConfigUpdatePeriod. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                        error = true;
                    }
                    else
                    {
                        this._logger.AddLog(LogEntryType.Debug, string.Format("Set BassConfigUpdatePeriod to: {0}", param["BassConfigUpdatePeriod"]));
                    }
                }

                float cpuUsage = -1.0f;
                // Skipped when the stream has not been created yet, as it is during Initialize.
                if (param.ContainsKey("BassAttribMidiCpu") && this._midiStream != 0)
                {
                    if (param["BassAttribMidiCpu"] == -1)
                    {
                        param["BassAttribMidiCpu"] = 0;
                    }

                    if (!BassWrapper.BASS_ChannelSetAttribute(this._midiStream, BassWrapper.BassAttribute.BassAttribMidiCpu, (float)(uint)param["BassAttribMidiCpu"]))
                    {
                        this._logger.AddLog(LogEntryType.Error, string.Format("Failed to set BassAttribMidiCpu. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                        error = true;
                    }
                    else
                    {
                        this._logger.AddLog(LogEntryType.Debug, string.Format("Set BassAttribMidiCpu to: {0}", param["BassAttribMidiCpu"]));
                    }

                    // Reads back the value the stream now holds, so the log below reports the
                    // applied value. It stays -1 when this branch is skipped.
                    BassWrapper.BASS_ChannelGetAttribute(this._midiStream, BassWrapper.BassAttribute.BassAttribMidiCpu, ref cpuUsage);
                }

                uint deviceBuffer = BassWrapper.BASS_GetConfig(BassWrapper.BassOption.BassConfigBuffer);
                uint updatePeriod = BassWrapper.BASS_GetConfig(BassWrapper.BassOption.BassConfigUpdatePeriod);
                uint version = BassWrapper.BASS_GetVersion();
                this._logger.AddLog(
                    LogEntryType.Debug,
                    string.Format("Sound device buffer size: {0}  update period: {1} cpu: {2} version: {3}", deviceBuffer, updatePeriod, cpuUsage, version.ToString("X")));

                // The dueTime is 5000 ms and the period is -1, so the callback runs once. It
                // disposes the timer through the captured variable, which is assigned before the
                // callback can run.
                t = new System.Threading.Timer(
                        (object obj) =>
                            {
                                this.IsConfigured = true;
                                t.Dispose();
                            }, null, 5000, -1);

                return !error;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// The return value is inverted: true means the buffer could not be set, including when an
        /// exception is caught. False means success.
        /// </summary>
        private bool SetMinimumBuffer(uint bufferSize)
        {
            try
            {
                if (!BassWrapper.BASS_SetConfig(BassWrapper.BassOption.BassConfigBuffer, bufferSize))
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Failed to set BassConfigBuffer. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    return true;
                }

                this._logger.AddLog(LogEntryType.Debug, string.Format("Set BassConfigBuffer to: {0}", bufferSize));
                return false;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return true;
        }

        private void PlayMidiStream()
        {
            try
            {
                if (this._midiStream == 0)
                {
                    return;
                }

                if (!BassWrapper.BASS_ChannelPlay(this._midiStream, true))
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Failed to play / restart MIDI channel. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The first preset entry whose name starts with the welcome program name gives the program
        /// number. A program change to channel 1 is sent, then a note at velocity 127. Nothing is
        /// played when no entry matches.
        /// </summary>
        private void PlayWelcomeMessage()
        {
            try
            {
                int index = this._presets.FindIndex(x => x.StartsWith(this._welcomeMessageProgram));
                if (index > -1)
                {
                    BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, 1, 0x0002, (uint)index);

                    // The note parameter holds the velocity in the high byte and the key in the
                    // low byte. Example: key 60 gives 32512 + 60 = 32572.
                    if (!BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, 1, 0x0001, (uint)((127 << 8) + this._welcomeMessageNote)))
                    {
                        this._logger.AddLog(LogEntryType.Error, string.Format("Stream event error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Unrecognised alert names do nothing. The two fixed alerts send program 53 to channel 1,
        /// then one note at velocity 127. Example: "check connection" sends (127 &lt;&lt; 8) | 72 =
        /// 32584.
        /// </summary>
        public void PlayAlert(string alert)
        {
            try
            {
                switch (alert)
                {
                    case "welcome":
                        this.PlayWelcomeMessage();
                        break;
                    case "check connection":
                        BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, 1, 0x0002, 53);
                        BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, 1, 0x0001, (uint)((127 << 8) | 72));
                        break;
                    case "connected":
                        BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, 1, 0x0002, 53);
                        BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, 1, 0x0001, (uint)((127 << 8) | 103));
                        break;
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Returns true only after the font is initialised, fully loaded and attached to the
        /// stream. A missing file resets Presets to a single "Default" entry and returns false. The
        /// empty-path search can show a message box, so it must run on a thread that may open UI.
        /// </summary>
        public bool LoadSoundFont(string path)
        {
            try
            {
                bool foundFile = true;
                if (string.IsNullOrEmpty(path))
                {
                    // Search order for an empty path: DorvoLor.sf2 under Documents, then an
                    // unpacked copy in the temp folder, then unpacking the packed file from
                    // Documents, then unpacking the embedded resource. Every unpack writes
                    // DorvoLor.sf2 to the temp folder, so a later start finds it at the second
                    // step.
                    string tempPath = Path.Combine(Environment.GetFolderPath(SpecialFolder.Personal), "DorvoLor\\Sounds\\DorvoLor.sf2");

                    // When the Documents copy exists, foundFile stays true and that path is used
                    // directly.
                    if (!File.Exists(tempPath))
                    {
                        tempPath = Path.Combine(EmbeddedDllClass.TempFolder, "DorvoLor.sf2");
                        foundFile = File.Exists(tempPath);
                    }

                    // Larger soundfonts are stored packed
                    if (!foundFile)
                    {
                        string packedPath = Path.Combine(Environment.GetFolderPath(SpecialFolder.Personal), "DorvoLor\\Sounds\\DorvoLorPacked.sf2");

                        if (File.Exists(packedPath))
                        {
                            tempPath = Path.Combine(EmbeddedDllClass.TempFolder, "DorvoLor.sf2");
                            foundFile = this.UnpackSoundFont(packedPath, tempPath);
                        }

                        if (!foundFile)
                        {
                            // The embedded bytes are first written as a packed file in the temp
                            // folder, because UnpackSoundFont works on file paths.
                            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MidiSynth.DorvoLorPacked.sf2"))
                            {
                                if (stream != null)
                                {
                                    byte[] buffer = new byte[stream.Length];
                                    stream.Read(buffer, 0, buffer.Length);

                                    EmbeddedDllClass.ExtractEmbeddedFile("pspacked.sf2pack", buffer);
                                    packedPath = Path.Combine(EmbeddedDllClass.TempFolder, "pspacked.sf2pack");
                                    tempPath = Path.Combine(EmbeddedDllClass.TempFolder, "DorvoLor.sf2");

                                    foundFile = this.UnpackSoundFont(packedPath, tempPath);
                                }
                            }
                        }
                    }

                    if (foundFile)
                    {
                        this._logger.AddLog(LogEntryType.Debug, "Successfully found unpacked dorvolor soundfont at: " + tempPath);
                    }
                    else
                    {
                        this._logger.AddLog(LogEntryType.Error, "Unable to find DorvoLor soundfont: " + tempPath);
                        MessageBox.Show("There was an issue loading the necessary sound library. Please switch to legacy sound mode from the Misc Menu -> Options -> Audio Settings -> Set SoundMode = Default. Please contact support@soundalerts.example to resolve.", "WelsaNo Sound Error!");
                        return false;
                    }

                    path = tempPath;
                }

                if (File.Exists(path))
                {
                    // Releases the current font first if its internal name is not part of the new
                    // path. A matching font keeps its handle, which the call below then replaces.
                    this.CheckSoundFontLoaded(path);

                    // The flag passed here disables the font's effects settings. A handle of 0
                    // means failure and falls through to return false.
                    this._midiSfontHandle = BassWrapper.BASS_MIDI_FontInit(path, BassWrapper.BassFlag.BassMidiFontNofx);
                    if (this._midiSfontHandle == 0)
                    {
                        this._logger.AddLog(LogEntryType.Info, "Soundfont initialization error.");
                        this._logger.AddLog(LogEntryType.Error, string.Format("Soundfont initialization error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    }
                    else
                    {
                        this._logger.AddLog(LogEntryType.Debug, "Load Soundfont - Soundfont Initialized.");

                        // -1 for preset and bank loads all of the font's samples now, rather than
                        // on first use.
                        bool fontLoaded = BassWrapper.BASS_MIDI_FontLoad(this._midiSfontHandle, -1, -1);
                        if (!fontLoaded)
                        {
                            this._logger.AddLog(LogEntryType.Info, "Soundfont load error.");
                            this._logger.AddLog(LogEntryType.Error, string.Format("Soundfont load error: {0}", BassWrapper.BASS_ErrorGetCode()));
                            // The initialised but unloaded font is freed and its handle cleared,
                            // so Close does not try to unload it.
                            BassWrapper.BASS_MIDI_FontFree(this._midiSfontHandle);
                            this._midiSfontHandle = 0;
                        }
                        else
                        {
                            // Preset -1 maps all of the font's presets, and Bank 0 is the base
                            // bank they are assigned to.
                            this._midiSfont[0] = new BassWrapper.BassMidiFont
                            {
                                Font = this._midiSfontHandle,
                                Preset = -1,
                                Bank = 0
                            };

                            if (!BassWrapper.BASS_MIDI_StreamSetFonts(this._midiStream, this._midiSfont, this._midiSfont.Length))
                            {
                                this._logger.AddLog(LogEntryType.Info, "Soundfont load error.");
                                this._logger.AddLog(LogEntryType.Error, string.Format("Soundfont error: {0} {1} {2}", BassWrapper.BASS_ErrorGetCode(), this._midiSfont.Length, this._midiStream));
                                // Returns without setting SoundFontLoaded, but the font handle
                                // stays set, so Close still frees it.
                                return false;
                            }
                            else
                            {
                                // The preset list and the alert entries are rebuilt only after the
                                // stream has accepted the font.
                                this.GetPresetList();

                                // Only paths other than the default DorvoLor.sf2 get an Info log.
                                if (!path.ToLower().Contains("dorvolor.sf2"))
                                {
                                    this._logger.AddLog(LogEntryType.Info, string.Format("Load Soundfont - Successfully loaded from: {0}", path));
                                }
                            }

                            this.SoundFontLoaded = true;
                            return true;
                        }
                    }
                }
                else
                {
                    this._logger.AddLog(LogEntryType.Info, string.Format("Could not find SoundFont file location: {0}.", path));
                    this.Presets.Clear();
                    this.Presets.Add("Default");
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// Does nothing when no font is held. Otherwise it reads the held font's name and unloads
        /// it when the new path does not contain that name. Unload failures are only logged, so
        /// loading continues either way.
        /// </summary>
        private void CheckSoundFontLoaded(string path)
        {
            try
            {
                if (this._midiSfontHandle != 0)
                {
                    this._logger.AddLog(LogEntryType.Debug, string.Format("Soundfont already loaded..."));
                    var info = default(BassWrapper.BassMidiFontInfo);
                    if (BassWrapper.BASS_MIDI_FontGetInfo(this._midiSfontHandle, ref info))
                    {
                        if (info.Name != IntPtr.Zero)
                        {
                            var sfontName = Marshal.PtrToStringAnsi(info.Name);
                            this._logger.AddLog(LogEntryType.Debug, string.Format("Soundfont name: " + sfontName));

                            if (sfontName == null || !path.Contains(sfontName))
                            {
                                if (!this.UnloadFreeSoundFont())
                                {
                                    this._logger.AddLog(LogEntryType.Error, "Error unloading soundfont. Error: " + BassWrapper.BASS_ErrorGetCode());
                                }
                            }
                        }

                        this._logger.AddLog(LogEntryType.Debug, string.Format("Presets: {0} Samsize: {1} Samload: {2} Samtype: {3}", info.Presets, info.Samsize, info.Samload, info.Samtype));
                    }
                    else
                    {
                        this._logger.AddLog(LogEntryType.Error, "Unable to retrieve soundfont info. Error: " + BassWrapper.BASS_ErrorGetCode());
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Packed fonts need the FLAC plugin to decode their samples, so the plugin is loaded
        /// first. Error code 14 is treated as "already loaded", as the log line states, and in that
        /// case the returned handle is 0. The packed font handle is freed on both the success and
        /// the failure path, and only the unpacked file at unpackedPath remains.
        /// </summary>
        private bool UnpackSoundFont(string packedPath, string unpackedPath)
        {
            try
            {
                int flacPlugin = BassWrapper.BASS_PluginLoad("bassflac.dll", BassWrapper.BassFlag.BassDefault);
                if (flacPlugin == 0)
                {
                    int errorCode = BassWrapper.BASS_ErrorGetCode();
                    if (errorCode != 14)
                    {
                        this._logger.AddLog(LogEntryType.Error, string.Format("Flac plugin initialization error: {0}", errorCode));
                        return false;
                    }

                    this._logger.AddLog(LogEntryType.Debug, string.Format("Flac plugin already loaded."));
                }

                this._logger.AddLog(LogEntryType.Debug, "FLAC plugin loaded.");

                int hPackedFont = BassWrapper.BASS_MIDI_FontInit(packedPath, BassWrapper.BassFlag.BassDefault);
                if (hPackedFont == 0)
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Packed soundfont initialization error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    if (flacPlugin != 0) BassWrapper.BASS_PluginFree(flacPlugin);
                    return false;
                }
                else if (BassWrapper.BASS_MIDI_FontUnpack(hPackedFont, unpackedPath, 0))
                {
                    this._logger.AddLog(LogEntryType.Debug, "Successfully unpacked dorvolor soundfont.");
                    // A plugin handle of 0 means it was loaded before, and freeing 0 would free
                    // every plugin, so only a plugin loaded here is freed.
                    BassWrapper.BASS_MIDI_FontFree(hPackedFont);
                    if (flacPlugin != 0) BassWrapper.BASS_PluginFree(flacPlugin);
                }
                else
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Soundfont unpack error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    BassWrapper.BASS_MIDI_FontFree(hPackedFont);
                    if (flacPlugin != 0) BassWrapper.BASS_PluginFree(flacPlugin);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// msg must hold at least four bytes: up to three MIDI bytes followed by an extra byte. A
        /// program change, with a high nibble of 0xC0, sends only two bytes, and every other status
        /// sends three. The fourth byte plus one is added to the 0x10000 mode value. Example: a
        /// fourth byte of 2 gives 0x10003.
        /// </summary>
        public void PlayMidiMessage(byte[] msg)
        {
            try
            {
                uint dwParam = (uint)msg[3] + 1;
                int msgLen = 3;
                if ((msg[0] & 0xF0) == 0xc0)
                {
                    msgLen = 2;
                }

                if (BassWrapper.BASS_MIDI_StreamEvents(this._midiStream, 0x10000u + dwParam, msg, msgLen) == -1)
                {
                    this._logger.AddLog(LogEntryType.Error, string.Format("Unable to stream midi event. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                    this._logger.AddLog(LogEntryType.Debug, string.Format("Midi stream handle: {0}", this._midiStream));
                }

                // After the Configure timer fires, messages are only played. Before it fires,
                // program-change and system messages are also kept in the shared queue.
                if (this.IsConfigured)
                {
                    return;
                }

                switch (msg[0] & 0xF0)
                {
                    case 0xC0:
                    case 0xF0:
                        // The same array instance is queued, so later changes to it by the caller
                        // also change the queued entry.
                        ConfigMessages.Enqueue(msg);
                        break;
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Sends event 0x10 and then 0x11 with parameter 0 to each of the 128 channels, which the
        /// log text names the sound-off and reset commands. A failure on one channel is logged and
        /// the loop continues.
        /// </summary>
        public void Reset()
        {
            try
            {
                this._logger.AddLog(LogEntryType.Debug, "MidiSynth Reset.");
                if (this.IsInitialized)
                {
                    if (this._midiStream != 0)
                    {
                        for (uint channel = 0; channel < this._channelCount; channel++)
                        {
                            if (!BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, channel, 0x10, 0))
                            {
                                this._logger.AddLog(LogEntryType.Error, string.Format("Error during midi reset 'sound off command'. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                            }

                            if (!BassWrapper.BASS_MIDI_StreamEvent(this._midiStream, channel, 0x11, 0))
                            {
                                this._logger.AddLog(LogEntryType.Error, string.Format("Error during midi reset 'reset command'. Error: {0}", BassWrapper.BASS_ErrorGetCode()));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        public static string ByteArrayToString(byte[] ba)
        {
            // Example: bytes 0x0A and 0xFF become "0A:FF".
            return BitConverter.ToString(ba).Replace("-", ":");
        }

        /// <summary>
        /// Rebuilds Presets from the loaded font: bank-0 sound names first, then alert entries from
        /// the font's comment. When the font info cannot be read, or no bank-0 names are found, the
        /// list is left as a single "Default" entry and no alerts are parsed.
        /// </summary>
        private void GetPresetList()
        {
            try
            {
                if (this.Presets.Count > 0)
                {
                    this.Presets.Clear();
                }

                var info = default(BassWrapper.BassMidiFontInfo);
                if (!BassWrapper.BASS_MIDI_FontGetInfo(this._midiSfontHandle, ref info))
                {
                    this.Presets.Add("Default");
                    this._logger.AddLog(LogEntryType.Error, "Failed to get info for sounfont.");
                    return;
                }

                // The array is sized to the font's preset count, which BASS_MIDI_FontGetPresets
                // then fills.
                uint[] presets = new uint[info.Presets];
                var comment = Marshal.PtrToStringAnsi(info.Comment);

                this.LoadSounds(presets);

                if (this.Presets.Count == 0)
                {
                    this.Presets.Add("Default");
                    this._logger.AddLog(LogEntryType.Error, "Failed to load sound names from soundfont bank 0.");
                    return;
                }

                this.LoadAlerts(comment);
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Each packed value holds the preset in its low 16 bits and the bank in its high 16 bits,
        /// and only bank 0 is kept. Gaps are padded with "-Nothing-" so that a name lands at its
        /// program number. Example: presets 0, 1 and 5 fill indexes 0 and 1, then pad 2 to 4 before
        /// index 5.
        /// </summary>
        private void LoadSounds(uint[] presets)
        {
            try
            {
                if (BassWrapper.BASS_MIDI_FontGetPresets(this._midiSfontHandle, presets))
                {
                    foreach (var packed in presets)
                    {
                        int preset = (int)(packed & 0xffff);
                        int bank = (int)((packed & 0xffff0000) >> 16);

                        if (bank == 0)
                        {
                            while (preset > this.Presets.Count())
                            {
                                this.Presets.Add("-Nothing-");
                            }

                            // Load the sound's description.
                            IntPtr p = BassWrapper.BASS_MIDI_FontGetPreset(this._midiSfontHandle, preset, bank);
                            if (p != IntPtr.Zero)
                            {
                                var result = Marshal.PtrToStringAnsi(p);
                                if (result != null)
                                {
                                    var sound = result;

                                    int soundCount = 2;
                                    // Repeated names get a numeric suffix starting at 2. Example:
                                    // a second "Piano" becomes "Piano2" and a third becomes
                                    // "Piano3".
                                    while (this.Presets.Contains(sound))
                                    {
                                        sound = result + soundCount++;
                                    }

                                    this.Presets.Add(sound);
                                }
                            }
                            else
                            {
                                // A missing name still takes one slot so that later indexes keep
                                // matching their program numbers.
                                this.Presets.Add("NoNameSound");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The comment is split on commas. An item containing "alerts=" (in any case) sets the
        /// preset name to the text after its first seven characters. Each later non-empty item
        /// becomes an entry "PSAlerts|preset|item|n", where n is its distance from the marker.
        /// Example: "alerts=Bell,welcome,low cash" adds "PSAlerts|Bell|welcome|1" and
        /// "PSAlerts|Bell|low_cash|2", and makes Bell with note 1 the welcome sound.
        /// </summary>
        private void LoadAlerts(string alerts)
        {
            try
            {
                if (!string.IsNullOrEmpty(alerts))
                {
                    string[] items = alerts.Split(new char[] { ',' });
                    string audioPreset = "";
                    int markerIndex = -1;

                    for (int i = 0; i < items.Count(); i++)
                    {
                        string item = items[i];
                        if (item.ToLower().Contains("alerts="))
                        {
                            audioPreset = item.Substring(7, item.Length - 7);
                            markerIndex = i;
                        }
                        else
                        {
                            // Items that come before any marker are ignored.
                            if (markerIndex >= 0 && !string.IsNullOrEmpty(item))
                            {
                                // Spaces, angle brackets and ampersands are replaced, so the item
                                // can be used as a segment of the pipe-separated entry.
                                item = item.Replace(" ", "_");
                                item = item.Replace("<", "-");
                                item = item.Replace(">", "-");
                                item = item.Replace("&", "and");

                                int alertCount = 2;
                                var startsWithValue = string.Format("PSAlerts|{0}|{1}|", audioPreset, item);

                                // While an existing entry past the first list position already
                                // starts with this prefix, a counter starting at 2 is appended to
                                // the item. The final number after the prefix still comes from the
                                // item's position.
                                while (this._presets.FindIndex(x => x.StartsWith(startsWithValue)) > 0)
                                {
                                    startsWithValue = string.Format("PSAlerts|{0}|{1}{2}|", audioPreset, item, alertCount++);
                                }

                                this._presets.Add(string.Format("{0}{1}", startsWithValue, i - markerIndex));

                                if (item.ToLower().Contains("welcome"))
                                {
                                    this._welcomeMessageProgram = audioPreset;
                                    this._welcomeMessageNote = i - markerIndex;
                                }
                            }
                        }
                    }
                }
                else
                {
                    this._logger.AddLog(LogEntryType.Info, "No alert sounds found in soundfont.");
                }
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        public bool CreateStream(string name, int port)
        {
            try
            {
                return false;
            }
            catch (Exception ex)
            {
                this._logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// XmlSerializer maps this root to a "sounds" element whose "instrument" children become
        /// Sound objects.
        /// </summary>
        [Serializable]
        [XmlRoot("sounds")]
        [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
        public class Sounds
        {
            [XmlElement("instrument")]
            public List<Sound> InstrumentList = new List<Sound>();

            public Sounds()
            {
            }
        }

        [Serializable]
        [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
        public class Sound
        {
            [XmlElement("alert")]
            public List<Note> Notes = new List<Note>();

            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlAttribute("bank")]
            public int Bank { get; set; }

            [XmlAttribute("program")]
            public int Program { get; set; }

            [XmlAttribute("lowest")]
            public int LowPitch { get; set; }

            [XmlAttribute("highest")]
            public int HighPitch { get; set; }

            [XmlAttribute("middlePrice")]
            public double MiddlePrice { get; set; }
        }

        [Serializable]
        [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
        public class Note
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlAttribute("pitch")]
            public int Pitch { get; set; }
        }
    }
}
