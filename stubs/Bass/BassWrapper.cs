// Stand-in for the native BASS/BASSMIDI audio library (bass.dll, bassmidi.dll, bassflac.dll) that
// MidiSynthPlayer drives. It has only the calls MidiSynthPlayer makes. It keeps handles and returns
// success and error codes as BASS would, but plays nothing: every MIDI event it receives is written
// as one line on standard output, so a run shows what would sound.
namespace MidiSynth
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static class BassWrapper
    {
        // BASS error codes (bass.h).
        private const int BassOk = 0;
        private const int BassErrorFileOpen = 2;
        private const int BassErrorHandle = 5;
        private const int BassErrorInit = 8;
        private const int BassErrorAlready = 14;
        private const int BassErrorIllParam = 20;

        private static readonly object _lock = new object();

        /// <summary>
        /// Only the two options of BassOption are here, so a value cast to any other option makes
        /// BASS_GetConfig throw KeyNotFoundException in this stub, unlike BASS, which returns -1
        /// and sets BASS_ERROR_ILLPARAM.
        /// </summary>
        private static readonly Dictionary<BassOption, uint> _config = new Dictionary<BassOption, uint>
        {
            { BassOption.BassConfigBuffer, 500 },
            { BassOption.BassConfigUpdatePeriod, 100 }
        };

        private static readonly Dictionary<int, string> _plugins = new Dictionary<int, string>();

        private static readonly Dictionary<int, Dictionary<BassAttribute, float>> _streams = new Dictionary<int, Dictionary<BassAttribute, float>>();

        private static readonly Dictionary<int, string> _fonts = new Dictionary<int, string>();

        [ThreadStatic]
        private static int _errorCode;

        private static bool _initialized;

        private static int _lastHandle;

        public enum BassFlag
        {
            BassDefault = 0,
            BassMidiFontNofx = 0x80000
        }

        public enum BassOption
        {
            BassConfigBuffer = 0,
            BassConfigUpdatePeriod = 1
        }

        public enum BassAttribute
        {
            BassAttribMidiCpu = 0x12001
        }

        public struct BassInfo
        {
            public uint Minbuf;
            public uint Latency;
        }

        public struct BassMidiFont
        {
            public int Font;
            public int Preset;
            public int Bank;
        }

        public struct BassMidiFontInfo
        {
            public IntPtr Name;
            public IntPtr Comment;
            public uint Presets;
            public uint Samsize;
            public uint Samload;
            public uint Samtype;
        }

        public static int BASS_ErrorGetCode()
        {
            return _errorCode;
        }

        public static bool BASS_Init(int device, int freq, int flags, int win, IntPtr clsid)
        {
            lock (_lock)
            {
                if (_initialized)
                {
                    return Fail(BassErrorAlready);
                }

                _initialized = true;
                return Succeed();
            }
        }

        public static int BASS_GetDevice()
        {
            lock (_lock)
            {
                // -1 in BASS_Init selects the default device, which is device 1.
                return _initialized ? Succeed(1) : Fail(BassErrorInit, -1);
            }
        }

        public static bool BASS_Free()
        {
            lock (_lock)
            {
                if (!_initialized)
                {
                    return Fail(BassErrorInit);
                }

                _streams.Clear();
                _initialized = false;
                return Succeed();
            }
        }

        public static bool BASS_GetInfo(ref BassInfo info)
        {
            lock (_lock)
            {
                // There is no device behind this stand-in, so its buffer and latency are 0.
                info = default(BassInfo);
                return _initialized ? Succeed() : Fail(BassErrorInit);
            }
        }

        public static bool BASS_SetConfig(BassOption option, uint value)
        {
            lock (_lock)
            {
                _config[option] = value;
                return Succeed();
            }
        }

        public static uint BASS_GetConfig(BassOption option)
        {
            lock (_lock)
            {
                return Succeed(_config[option]);
            }
        }

        public static uint BASS_GetVersion()
        {
            // A fixed value in this stub, unlike BASS, which reports the version of the library it
            // loaded.
            return 0x02040000;
        }

        public static int BASS_PluginLoad(string file, BassFlag flags)
        {
            lock (_lock)
            {
                // The file is never opened, so a path that does not exist still gets a handle,
                // unlike BASS, which fails with BASS_ERROR_FILEOPEN.
                if (_plugins.ContainsValue(file))
                {
                    return Fail(BassErrorAlready, 0);
                }

                int handle = ++_lastHandle;
                _plugins[handle] = file;
                return Succeed(handle);
            }
        }

        public static bool BASS_PluginFree(int handle)
        {
            lock (_lock)
            {
                return _plugins.Remove(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static int BASS_MIDI_StreamCreate(uint channels, uint flags, int freq)
        {
            lock (_lock)
            {
                if (!_initialized)
                {
                    return Fail(BassErrorInit, 0);
                }

                // The channels, flags and freq arguments are ignored in this stub.
                int handle = ++_lastHandle;
                _streams[handle] = new Dictionary<BassAttribute, float>();
                return Succeed(handle);
            }
        }

        public static bool BASS_StreamFree(int handle)
        {
            lock (_lock)
            {
                return _streams.Remove(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (_lock)
            {
                return _streams.ContainsKey(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static bool BASS_ChannelSetAttribute(int handle, BassAttribute attrib, float value)
        {
            lock (_lock)
            {
                if (!_streams.ContainsKey(handle))
                {
                    return Fail(BassErrorHandle);
                }

                _streams[handle][attrib] = value;
                return Succeed();
            }
        }

        public static bool BASS_ChannelGetAttribute(int handle, BassAttribute attrib, ref float value)
        {
            lock (_lock)
            {
                float stored;
                // An attribute that was never set fails here with BASS_ERROR_HANDLE, unlike BASS,
                // which gives the attribute's current value.
                if (!_streams.ContainsKey(handle) || !_streams[handle].TryGetValue(attrib, out stored))
                {
                    return Fail(BassErrorHandle);
                }

                value = stored;
                return Succeed();
            }
        }

        public static bool BASS_MIDI_StreamSetFonts(int handle, BassMidiFont[] fonts, int count)
        {
            lock (_lock)
            {
                if (!_streams.ContainsKey(handle))
                {
                    return Fail(BassErrorHandle);
                }

                return fonts.Take(count).All(x => _fonts.ContainsKey(x.Font)) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        /// <summary>
        /// Writes one line: the stream, the channel, the event type and its parameter.
        /// </summary>
        public static bool BASS_MIDI_StreamEvent(int handle, uint chan, uint eventType, uint param)
        {
            lock (_lock)
            {
                if (!_streams.ContainsKey(handle))
                {
                    return Fail(BassErrorHandle);
                }

                Console.WriteLine("BASS stream {0} channel {1}: event {2:X2} param {3}", handle, chan, eventType, param);
                return Succeed();
            }
        }

        /// <summary>
        /// Takes one raw MIDI message. A channel added to the BASS_MIDI_EVENTS_RAW mode (0x10000)
        /// overrides the status byte's channel, +1 being the first stream channel. Writes one line:
        /// the stream, the stream channel and the message bytes in hex.
        /// </summary>
        public static int BASS_MIDI_StreamEvents(int handle, uint mode, byte[] events, int length)
        {
            lock (_lock)
            {
                if (!_streams.ContainsKey(handle))
                {
                    return Fail(BassErrorHandle, -1);
                }

                uint channel = (mode & 0xffff) > 0 ? (mode & 0xffff) - 1 : (uint)(events[0] & 0x0f);
                Console.WriteLine("BASS stream {0} channel {1}: {2}", handle, channel, BitConverter.ToString(events, 0, length).Replace("-", " "));
                // Returns 1 whatever length is, where BASS returns the number of events it
                // processed.
                return Succeed(1);
            }
        }

        public static int BASS_MIDI_FontInit(string path, BassFlag flags)
        {
            lock (_lock)
            {
                // Only the file's existence is checked; BASS also rejects a file that is not a
                // soundfont.
                if (!File.Exists(path))
                {
                    return Fail(BassErrorFileOpen, 0);
                }

                int handle = ++_lastHandle;
                _fonts[handle] = path;
                return Succeed(handle);
            }
        }

        public static bool BASS_MIDI_FontLoad(int handle, int preset, int bank)
        {
            lock (_lock)
            {
                return _fonts.ContainsKey(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static bool BASS_MIDI_FontUnload(int handle, int preset, int bank)
        {
            lock (_lock)
            {
                return _fonts.ContainsKey(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static bool BASS_MIDI_FontFree(int handle)
        {
            lock (_lock)
            {
                return _fonts.Remove(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        /// <summary>
        /// The stand-in reads no font, so it reports no name, no comment and no presets.
        /// </summary>
        public static bool BASS_MIDI_FontGetInfo(int handle, ref BassMidiFontInfo info)
        {
            lock (_lock)
            {
                info = default(BassMidiFontInfo);
                return _fonts.ContainsKey(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static bool BASS_MIDI_FontGetPresets(int handle, uint[] presets)
        {
            lock (_lock)
            {
                // The presets array is left untouched, where BASS fills it with the font's
                // presets.
                return _fonts.ContainsKey(handle) ? Succeed() : Fail(BassErrorHandle);
            }
        }

        public static IntPtr BASS_MIDI_FontGetPreset(int handle, int preset, int bank)
        {
            lock (_lock)
            {
                // Always fails in this stub, even for a preset the font has; BASS returns the
                // preset's name.
                return _fonts.ContainsKey(handle) ? Fail(BassErrorIllParam, IntPtr.Zero) : Fail(BassErrorHandle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Writes the font out to outPath as it is; the stand-in decodes no samples.
        /// </summary>
        public static bool BASS_MIDI_FontUnpack(int handle, string outPath, int flags)
        {
            lock (_lock)
            {
                if (!_fonts.ContainsKey(handle))
                {
                    return Fail(BassErrorHandle);
                }

                File.Copy(_fonts[handle], outPath, true);
                return Succeed();
            }
        }

        private static bool Succeed()
        {
            return Succeed(true);
        }

        private static T Succeed<T>(T result)
        {
            _errorCode = BassOk;
            return result;
        }

        private static bool Fail(int errorCode)
        {
            return Fail(errorCode, false);
        }

        private static T Fail<T>(int errorCode, T result)
        {
            _errorCode = errorCode;
            return result;
        }
    }
}
