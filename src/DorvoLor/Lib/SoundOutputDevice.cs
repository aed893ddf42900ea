using System.Collections.Generic;
using System.Linq;
using Midi;

namespace DorvoLor.Lib
{
    /// <summary>
    /// The one MIDI output device that every MainForm plays through, and the channels on it that
    /// the MainForms hold.
    /// </summary>
    public class SoundOutputDevice
    {
        private const string MidiSynthName = "DorvoLor MidiSynth";

        /// <summary>
        /// The MidiSynth plays a 128-channel stream; other devices have the 16 MIDI channels.
        /// </summary>
        private const int MidiSynthChannels = 128;

        private const int MidiChannels = 16;

        private static readonly SoundOutputDevice _instance = new SoundOutputDevice();

        private readonly object _lock = new object();

        /// <summary>
        /// The 1-based channels held on each device, by device name.
        /// </summary>
        private readonly Dictionary<string, HashSet<int>> _deviceChannels = new Dictionary<string, HashSet<int>>();

        /// <summary>
        /// The soundfont path the MidiSynth was last given; empty is the DorvoLor soundfont, which
        /// Open loads.
        /// </summary>
        private string _soundFont;

        private SoundOutputDevice()
        {
            // MainForm asks whether the device is open before Initialize has run (its settings
            // fire the combo box handlers first), so there is a closed device to ask from the start.
            MidiOutputDevice = OutputDevice.InstalledDevices.FirstOrDefault();
        }

        public static SoundOutputDevice Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The device opened by Initialize, and before that the first installed device, still
        /// closed; null when the named external device is not installed.
        /// </summary>
        public OutputDevice MidiOutputDevice { get; private set; }

        /// <summary>
        /// Opens the device for the mode: External the installed device named device, DorvoLor and
        /// Custom the MidiSynth with the DorvoLor soundfont or the one at soundFont, Default the
        /// first installed device. A device already open stays open, and the MidiSynth gets a new
        /// soundfont only when the mode asks for another one.
        /// </summary>
        public void Initialize(Soundfont mode, string device, string soundFont)
        {
            lock (_lock)
            {
                switch (mode)
                {
                    case Soundfont.External:
                        MidiOutputDevice = OutputDevice.InstalledDevices.FirstOrDefault(x => x.Name.Equals(device));
                        break;
                    case Soundfont.DorvoLor:
                    case Soundfont.Custom:
                        MidiOutputDevice = OutputDevice.InstalledDevices.FirstOrDefault(x => x.Name.Equals(MidiSynthName));
                        break;
                    default:
                        MidiOutputDevice = OutputDevice.InstalledDevices.FirstOrDefault();
                        break;
                }

                if (MidiOutputDevice == null)
                {
                    return;
                }

                if (!MidiOutputDevice.IsOpen)
                {
                    MidiOutputDevice.Open();
                    _soundFont = string.Empty;
                }

                if (mode == Soundfont.DorvoLor || mode == Soundfont.Custom)
                {
                    var path = mode == Soundfont.Custom ? soundFont ?? string.Empty : string.Empty;
                    if (path != _soundFont)
                    {
                        MidiOutputDevice.ChangeSoundFont(path);
                        _soundFont = path;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the lowest free 1-based channel on the device, passing over channel 10 of every
        /// 16 (the percussion channel). Returns -1 when none is left.
        /// </summary>
        public int GetChannel(string deviceName)
        {
            lock (_lock)
            {
                HashSet<int> channels;
                if (!_deviceChannels.TryGetValue(deviceName, out channels))
                {
                    channels = new HashSet<int>();
                    _deviceChannels[deviceName] = channels;
                }

                var count = deviceName == MidiSynthName ? MidiSynthChannels : MidiChannels;
                for (int channel = 1; channel <= count; channel++)
                {
                    if (channel % MidiChannels != 10 && channels.Add(channel))
                    {
                        return channel;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Gives a 1-based channel on the device back.
        /// </summary>
        public void CloseDeviceChannel(int channel, string deviceName)
        {
            lock (_lock)
            {
                HashSet<int> channels;
                if (deviceName != null && _deviceChannels.TryGetValue(deviceName, out channels))
                {
                    channels.Remove(channel);
                }
            }
        }
    }
}
