// Replacement for the MIDI library's messages. Each is sent at once with SendNow, or at its time
// by Clock.Schedule.
namespace Midi
{
    public abstract class Message
    {
        /// <summary>
        /// In this stub the constructor and Time are internal, so only this assembly can derive a
        /// message or read its time, and no MakeTimeShiftedCopy is declared. The MIDI library's
        /// Message has a protected constructor, a public Time and an abstract MakeTimeShiftedCopy.
        /// </summary>
        internal Message(float time)
        {
            Time = time;
        }

        /// <summary>
        /// The clock time, in beats, that the message is sent at.
        /// </summary>
        internal float Time { get; private set; }

        public abstract void SendNow();
    }

    public class NoteOnMessage : Message
    {
        private readonly OutputDevice _device;
        private readonly Channel _channel;
        private readonly Pitch _pitch;
        private readonly int _velocity;

        public NoteOnMessage(OutputDevice device, Channel channel, Pitch pitch, int velocity, float time)
            : base(time)
        {
            _device = device;
            _channel = channel;
            _pitch = pitch;
            _velocity = velocity;
        }

        public override void SendNow()
        {
            _device.SendNoteOn(_channel, _pitch, _velocity);
        }
    }

    /// <summary>
    /// A note-on whose note-off is scheduled on the clock, duration beats after the note-on's time.
    /// </summary>
    public class NoteOnOffMessage : Message
    {
        private readonly OutputDevice _device;
        private readonly Channel _channel;
        private readonly Pitch _pitch;
        private readonly int _velocity;
        private readonly Clock _clock;
        private readonly float _duration;

        public NoteOnOffMessage(OutputDevice device, Channel channel, Pitch pitch, int velocity, float time, Clock clock, float duration)
            : base(time)
        {
            _device = device;
            _channel = channel;
            _pitch = pitch;
            _velocity = velocity;
            _clock = clock;
            _duration = duration;
        }

        public override void SendNow()
        {
            _device.SendNoteOn(_channel, _pitch, _velocity);
            _clock.Schedule(new NoteOffMessage(_device, _channel, _pitch, _velocity, Time + _duration));
        }
    }

    public class ProgramChangeMessage : Message
    {
        private readonly OutputDevice _device;
        private readonly Channel _channel;
        private readonly Instrument _instrument;

        public ProgramChangeMessage(OutputDevice device, Channel channel, Instrument instrument, float time)
            : base(time)
        {
            _device = device;
            _channel = channel;
            _instrument = instrument;
        }

        public override void SendNow()
        {
            _device.SendProgramChange(_channel, _instrument);
        }
    }

    public class ControlChangeMessage : Message
    {
        private readonly OutputDevice _device;
        private readonly Channel _channel;
        private readonly Control _control;
        private readonly int _value;

        public ControlChangeMessage(OutputDevice device, Channel channel, Control control, int value, float time)
            : base(time)
        {
            _device = device;
            _channel = channel;
            _control = control;
            _value = value;
        }

        public override void SendNow()
        {
            _device.SendControlChange(_channel, _control, _value);
        }
    }

    /// <summary>
    /// A percussion hit: its note on channel 10, the General MIDI percussion channel.
    /// </summary>
    public class PercussionMessage : Message
    {
        private readonly OutputDevice _device;
        private readonly Percussion _percussion;
        private readonly int _velocity;

        public PercussionMessage(OutputDevice device, Percussion percussion, int velocity, float time)
            : base(time)
        {
            _device = device;
            _percussion = percussion;
            _velocity = velocity;
        }

        public override void SendNow()
        {
            _device.SendNoteOn(Channel.Channel10, (Pitch)_percussion, _velocity);
        }
    }

    /// <summary>
    /// Calls back with its time. Scheduled on a clock, it runs on the clock's thread.
    /// </summary>
    public class CallbackMessage : Message
    {
        private readonly CallbackType _callback;

        public CallbackMessage(CallbackType callback, float time)
            : base(time)
        {
            _callback = callback;
        }

        public delegate void CallbackType(float time);

        public override void SendNow()
        {
            _callback(Time);
        }
    }

    internal class NoteOffMessage : Message
    {
        private readonly OutputDevice _device;
        private readonly Channel _channel;
        private readonly Pitch _pitch;
        private readonly int _velocity;

        internal NoteOffMessage(OutputDevice device, Channel channel, Pitch pitch, int velocity, float time)
            : base(time)
        {
            _device = device;
            _channel = channel;
            _pitch = pitch;
            _velocity = velocity;
        }

        public override void SendNow()
        {
            _device.SendNoteOff(_channel, _pitch, _velocity);
        }
    }
}
