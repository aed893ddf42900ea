// Replacement for the MIDI library's clock: it sends scheduled messages at their time from its own
// background thread.
namespace Midi
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using DorvoLor.Logger.Logging;

    /// <summary>
    /// Time is counted in beats from 0: at 6000 beats per minute a beat is 10 ms. The time runs only
    /// while the clock is running; Reset puts it back to 0 and drops every pending message.
    /// Messages go out in time order, and those for the same time in the order they were scheduled.
    /// A message whose time has passed goes out at once; messages scheduled while the clock is
    /// stopped wait for Start. Schedule may be called from any thread, the clock's own included.
    /// </summary>
    public class Clock
    {
        private readonly object _lock = new object();

        private readonly List<Message> _messages = new List<Message>();

        private readonly Stopwatch _stopwatch = new Stopwatch();

        private readonly SimpleLogger _logger = new SimpleLogger();

        private readonly float _beatsPerMinute;

        private Thread _thread;

        private bool _running;

        /// <summary>
        /// The time of the message being sent, which is what Time gives on the clock's thread.
        /// </summary>
        private float _sendingTime;

        public Clock(float beatsPerMinute)
        {
            _beatsPerMinute = beatsPerMinute;
        }

        public bool IsRunning
        {
            get
            {
                lock (_lock)
                {
                    return _running;
                }
            }
        }

        /// <summary>
        /// The time in beats. On the clock's own thread it is the time of the message being sent.
        /// </summary>
        public float Time
        {
            get
            {
                lock (_lock)
                {
                    return Thread.CurrentThread == _thread ? _sendingTime : Beats;
                }
            }
        }

        private float Beats
        {
            get
            {
                return (float)(_stopwatch.Elapsed.TotalMinutes * _beatsPerMinute);
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                if (_running)
                {
                    throw new InvalidOperationException("The clock is already running.");
                }

                _running = true;
                _stopwatch.Start();
                _thread = new Thread(Run) { IsBackground = true, Name = "Midi.Clock" };
                _thread.Start();
            }
        }

        /// <summary>
        /// Stops the clock and waits for its thread, unless called from that thread.
        /// </summary>
        public void Stop()
        {
            Thread thread;
            lock (_lock)
            {
                if (!_running)
                {
                    throw new InvalidOperationException("The clock is not running.");
                }

                _running = false;
                _stopwatch.Stop();
                thread = _thread;
                Monitor.PulseAll(_lock);
            }

            if (thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        public void Reset()
        {
            lock (_lock)
            {
                if (_running)
                {
                    throw new InvalidOperationException("A running clock cannot be reset.");
                }

                _messages.Clear();
                _stopwatch.Reset();
            }
        }

        public void Schedule(Message message)
        {
            lock (_lock)
            {
                // After every message of the same or an earlier time.
                int index = _messages.Count;
                while (index > 0 && _messages[index - 1].Time > message.Time)
                {
                    index--;
                }

                _messages.Insert(index, message);
                Monitor.PulseAll(_lock);
            }
        }

        private void Run()
        {
            while (true)
            {
                Message message;
                lock (_lock)
                {
                    while (true)
                    {
                        if (!_running || _thread != Thread.CurrentThread)
                        {
                            return;
                        }

                        if (_messages.Count == 0)
                        {
                            Monitor.Wait(_lock);
                        }
                        else if (_messages[0].Time > Beats)
                        {
                            Monitor.Wait(_lock, (int)Math.Min(int.MaxValue, Math.Max(1, Math.Ceiling((_messages[0].Time - Beats) * 60000 / _beatsPerMinute))));
                        }
                        else
                        {
                            break;
                        }
                    }

                    message = _messages[0];
                    _messages.RemoveAt(0);
                    _sendingTime = message.Time;
                }

                // A message that fails is logged, and the clock goes on with the next one.
                try
                {
                    message.SendNow();
                }
                catch (Exception ex)
                {
                    _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                }
            }
        }
    }
}
