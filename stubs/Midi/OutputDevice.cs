// Replacement for the MIDI library's output device. Its one installed device is "DorvoLor
// MidiSynth": it hands each message to MidiSynth.MidiSynthPlayer.PlayMidiMessage in the player's
// four-byte layout (status, data1, data2, channel) and passes the soundfont, stream and audio
// configuration calls to the player.
namespace Midi
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using MidiSynth;

    public class OutputDevice
    {
        private static readonly ReadOnlyCollection<OutputDevice> _installedDevices =
            new ReadOnlyCollection<OutputDevice>(new[] { new OutputDevice("DorvoLor MidiSynth") });

        private readonly object _lock = new object();

        private MidiSynthPlayer _player;

        private OutputDevice(string name)
        {
            Name = name;
        }

        public static ReadOnlyCollection<OutputDevice> InstalledDevices
        {
            get
            {
                return _installedDevices;
            }
        }

        public string Name { get; private set; }

        /// <summary>
        /// True once Open has started the player.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                lock (_lock)
                {
                    return _player != null && _player.IsInitialized;
                }
            }
        }

        /// <summary>
        /// Starts the player with the DorvoLor soundfont. ChangeSoundFont loads another one.
        /// </summary>
        public void Open()
        {
            lock (_lock)
            {
                if (IsOpen)
                {
                    throw new InvalidOperationException(Name + " is already open.");
                }

                _player = new MidiSynthPlayer();
                _player.Initialize(string.Empty);
            }
        }

        public void SendControlChange(Channel channel, Control control, int value)
        {
            Send(0xb0, channel, (int)control, value);
        }

        public void SendNoteOff(Channel channel, Pitch pitch, int velocity)
        {
            Send(0x80, channel, (int)pitch, velocity);
        }

        public void SendProgramChange(Channel channel, Instrument instrument)
        {
            Send(0xc0, channel, (int)instrument, 0);
        }

        /// <summary>
        /// The player's preset names, then its "PSAlerts|preset|alert|note" entries.
        /// </summary>
        public string[] GetSoundfontPresets()
        {
            lock (_lock)
            {
                CheckOpen();
                return _player.Presets.ToArray();
            }
        }

        /// <summary>
        /// Loads the soundfont at path; an empty path loads the DorvoLor soundfont.
        /// </summary>
        public bool ChangeSoundFont(string path)
        {
            lock (_lock)
            {
                CheckOpen();
                return _player.LoadSoundFont(path);
            }
        }

        public bool CreateStream(string host, int port)
        {
            lock (_lock)
            {
                CheckOpen();
                return _player.CreateStream(host, port);
            }
        }

        /// <summary>
        /// Keys BassConfigBuffer, BassConfigUpdatePeriod and BassAttribMidiCpu; -1 selects the
        /// player's automatic value.
        /// </summary>
        public bool Configure(Dictionary<string, int> parameters)
        {
            lock (_lock)
            {
                CheckOpen();
                return _player.Configure(parameters);
            }
        }

        internal void SendNoteOn(Channel channel, Pitch pitch, int velocity)
        {
            Send(0x90, channel, (int)pitch, velocity);
        }

        /// <summary>
        /// The status byte carries the channel's low four bits; the fourth byte carries the whole
        /// channel, which is the player's stream channel (0..127).
        /// </summary>
        private void Send(int status, Channel channel, int data1, int data2)
        {
            CheckRange((int)channel, "channel");
            CheckRange(data1, "data1");
            CheckRange(data2, "data2");

            lock (_lock)
            {
                CheckOpen();
                _player.PlayMidiMessage(new[] { (byte)(status | ((int)channel & 0x0f)), (byte)data1, (byte)data2, (byte)channel });
            }
        }

        private static void CheckRange(int value, string name)
        {
            if (value < 0 || value > 127)
            {
                throw new ArgumentOutOfRangeException(name, value, "A MIDI value must be 0..127.");
            }
        }

        private void CheckOpen()
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException(Name + " is not open.");
            }
        }
    }
}
