/*
 * Checks sound output by the text MidiLines captures from the MIDI player. It covers the ask
 * note's channel and pitch, the delta volume kept per tenth of a second, the preset names
 * LoadAlerts builds, and the order Clock delivers messages scheduled for one time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using DorvoLor.Lib;
using DorvoLor.Wrapper;
using Midi;
using MidiSynth;
using Xunit;

namespace DorvoLor.Tests
{
    public class SoundTests
    {
        [Fact]
        public void ATradeAtTheAskPlaysANoteOnTheAskChannelAtThePitchTheLadderGives()
        {
            using (var midi = new MidiLines())
            {
                Ui.Run(() =>
                {
                    var host = new Host();
                    host.Initialize(0.25, 4500, "ES 12-25", new Host.DorvoLorSettings { BidAskPitchEnabled = true });
                    HostTests.WaitForSound(host);
                    // Only text written after this mark is searched, so notes from start-up do not
                    // count.
                    var mark = midi.Text.Length;
                    // Price 4500.5, size 10, bid 4500.25, ask 4500.5: the trade is at the ask.
                    host.UpdateL1Data(4500.5, 10, 4500.25, 4500.5);

                    // Two ticks above the first price, a semitone a tick: two semitones above C4.
                    Assert.True(midi.WaitForNoteOn(mark, Ui.Field<Channel>(host.Instance, "_noteChanAsk"), Pitch.D4));
                    HostTests.Close(host);
                });
            }
        }

        [Fact]
        public void InDeltaModeEachTradeOfATenthOfASecondAddsItsSideToTheDeltaVolume()
        {
            Ui.Run(() =>
            {
                var form = new MainForm();
                form.Options.VolumeAccumulateMode = VolumeAccumulateMode.DeltaVolume;
                var trade = typeof(MainForm).GetMethod("VolumeInTimeControl", BindingFlags.Instance | BindingFlags.NonPublic);
                var time = new DateTime(2026, 12, 18, 10, 0, 0, 120);

                // 5 sold at the bid, then 3 bought at the offer in the same tenth of a second.
                trade.Invoke(form, new object[] { 4500.0, 5.0, time, true });
                // At 120 and 170 ms both trades fall in the same tenth of a second.
                trade.Invoke(form, new object[] { 4500.0, 3.0, time.AddMilliseconds(50), false });

                // The bid-side 5 counts as -5 and the offer-side 3 as +3, giving -2.
                Assert.Equal(-2, Ui.Field<double>(form, "_deltaVolumeInTime"));
            });
        }

        [Fact]
        public void LoadAlertsAddsAnEntryPerAlertWithItsDistanceFromTheMarkerAsTheNote()
        {
            var player = new MidiSynthPlayer();
            player.Presets.Add("Bell");

            typeof(MidiSynthPlayer).GetMethod("LoadAlerts", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(player, new object[] { "alerts=Bell,Welcome,Up,,Price <Up> & Down,Up,alerts=Voice,Up" });

            // Numbers count entries after each alerts= marker, empty ones included: Welcome 1, Up
            // 2, the empty entry 3, the price entry 4 with spaces as _, angle brackets as - and &
            // as and, then the repeated Up 5 as Up2; the Voice group starts again at 1, and the
            // Bell added first stays at the head.
            Assert.Equal(
                new[] { "Bell", "PSAlerts|Bell|Welcome|1", "PSAlerts|Bell|Up|2", "PSAlerts|Bell|Price_-Up-_and_Down|4", "PSAlerts|Bell|Up2|5", "PSAlerts|Voice|Up|1" },
                player.Presets);
        }

        [Fact]
        public void ProgramChangeScheduledBeforeANoteAtTheSameTimeReachesThePlayerFirst()
        {
            string text;
            using (var midi = new MidiLines())
            {
                var device = OutputDevice.InstalledDevices.First(x => x.Name == "DorvoLor MidiSynth");
                if (!device.IsOpen)
                {
                    device.Open();
                }

                var clock = new Clock(6000);
                var done = new ManualResetEvent(false);
                clock.Schedule(new ProgramChangeMessage(device, Channel.Channel3, Instrument.Trumpet, 5));
                // The program change and the note on both fall at time 5; the note off follows 10
                // later, and the callback at 20 comes after it.
                clock.Schedule(new NoteOnOffMessage(device, Channel.Channel3, Pitch.C4, 100, 5, clock, 10));
                clock.Schedule(new CallbackMessage(t => done.Set(), 20));
                clock.Start();
                Assert.True(done.WaitOne(5000));
                clock.Stop();
                text = midi.Text;
            }

            // Channel3 is stream channel 2; Trumpet is program 0x38 and C4 is note 0x3C.
            var lines = text.Split('\n').Where(x => x.Contains(" channel 2: ")).Select(x => x.Substring(x.IndexOf(':') + 2).Trim()).ToList();
            // C2 is a program change on channel 2, 92 and 82 are note on and note off, and 64 is
            // the velocity 100.
            Assert.Equal(new[] { "C2 38", "92 3C 64", "82 3C 64" }, lines);
        }
    }
}
