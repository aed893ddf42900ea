using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using DorvoLor.Lib;
using DorvoLor.Wrapper;
using Midi;
using Instrument = NinjaTrader.Cbi.Instrument;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Indicator;
using Xunit;

namespace DorvoLor.Tests
{
    public class HostTests
    {
        [Fact]
        public void ATradeThroughTheIndicatorReachesTheMidiOutputAsANote()
        {
            using (var midi = new MidiLines())
            {
                Ui.Run(() =>
                {
                    var indicator = StartIndicator();
                    var host = Ui.Field<Host>(indicator, "DorvoLor");
                    indicator.OnMarketData(new MarketDataEventArgs(MarketDataType.Bid, 4499.75, 42));
                    indicator.OnMarketData(new MarketDataEventArgs(MarketDataType.Ask, 4500, 38));
                    WaitForSound(host);
                    var mark = midi.Text.Length;
                    indicator.OnMarketData(new MarketDataEventArgs(MarketDataType.Last, 4500, 10));

                    Assert.True(midi.WaitForNoteOn(mark, Ui.Field<Channel>(host.Instance, "_noteChanAsk"), Pitch.C4));
                    Ui.PumpUntil(() => Ui.Field<bool>(host.Instance, "_licensingComplete"));
                    indicator.OnTermination();
                });
            }
        }

        [Fact]
        public void IndicatorsOnTwoChartsKeepTheirOwnTimersAndOneRemovedBeforeStartUpEndsQuietly()
        {
            Ui.Run(() =>
            {
                // Added and removed in the platform's dialog: start-up never ran.
                var removed = new DorvoLor_V5();
                removed.Initialize();
                removed.OnTermination();

                var first = StartIndicator();
                var second = StartIndicator();
                Ui.PumpUntil(() => Ui.Field<bool>(Ui.Field<Host>(second, "DorvoLor").Instance, "_licensingComplete"));
                first.OnTermination();

                Assert.True(Ui.Field<System.Timers.Timer>(second, "tmrMonitor").Enabled);
                second.OnTermination();
            });
        }

        [Theory]
        [InlineData(LibValue.PSMainPlatform.Stock, 4500.25)]
        [InlineData(LibValue.PSMainPlatform.Jigsaw, 4500.2)]
        public void JTUpdateL1DataRoundsToTheTickExceptOnJigsawAndJTUpdateL2DataAlwaysRounds(LibValue.PSMainPlatform platform, double tradePrice)
        {
            Ui.Run(() =>
            {
                var host = new Host();
                host.JTInitialize(0.25, 4500, "ES 12-25", new Host.DorvoLorSettings(), (int)platform);
                var form = host.Instance;
                host.JTUpdateL2Data(1, 4499.8);
                host.JTUpdateL1Data(4500.2, 1, 4499.8, 4500.2, 0);

                // The worker takes the trade's price as the last one. Messages are not pumped, so
                // the licence refusal cannot stop the worker first.
                Assert.True(SpinWait.SpinUntil(() => Ui.Field<double>(form, "_lastTickPrice") != 4500, 5000));
                Assert.Equal(tradePrice, Ui.Field<double>(form, "_lastTickPrice"));
                Assert.Equal(4499.75, Ui.Field<double>(form, "_lastBidPrice"));
                Close(host);
            });
        }

        [Fact]
        public void TheSettingsSnapshotReadsTheFormAndToXmlWritesIt()
        {
            Ui.Run(() =>
            {
                var host = new Host();
                var form = host.Instance;
                form.Text = "ES 12-25";
                form.MaxSoundVol = 100;
                form.AlertsList.Add(4510.25);

                var settings = host.Settings;
                var written = (Host.DorvoLorSettings)new XmlSerializer(typeof(Host.DorvoLorSettings)).Deserialize(new StringReader(host.ToXML(settings)));

                foreach (var copy in new[] { settings, written })
                {
                    Assert.Equal(new object[] { "ES 12-25", 100, form.Size, 4510.25 }, new object[] { copy.Name, copy.MaxSoundVol, copy.FormSize, copy.AlertsList.Single() });
                }
                host.Close();
            });
        }

        [Fact]
        public void SerializeSettingsAddsAnEntryOrReplacesTheOneWithTheSameTrimmedName()
        {
            Ui.Run(() =>
            {
                var host = new Host();
                var others = SettingsHandler.GetDorvoLorSavedXmlSettings().SettingsList.Count(x => x.SettingsName != "Host test");
                host.Instance.MaxSoundVol = 100;
                host.SerializeSettings(" Host test ");
                host.Instance.MaxSoundVol = 90;
                host.SerializeSettings("Host test");

                var saved = SettingsHandler.GetDorvoLorSavedXmlSettings();
                var entry = saved.SettingsList.Single(x => x.SettingsName == "Host test");
                Assert.Equal(others + 1, saved.SettingsList.Count);
                Assert.Equal(90, entry.MaxSoundVol);

                saved.SettingsList.Remove(entry);
                SettingsHandler.SaveSettingsToXml(saved);
                host.Close();
            });
        }

        [Fact]
        public void JTCloseHidesTheFormOnJigsawAndClosesItElsewhere()
        {
            Ui.Run(() =>
            {
                var jigsaw = new Host();
                var hidden = jigsaw.Instance;
                var stock = new Host();
                var closed = stock.Instance;

                jigsaw.JTClose((int)LibValue.PSMainPlatform.Jigsaw);
                stock.JTClose((int)LibValue.PSMainPlatform.Stock);

                Assert.Equal(new[] { false, false }, new[] { hidden.Visible, hidden.IsDisposed });
                Assert.True(closed.IsDisposed);
                Assert.Null(jigsaw.Instance);
                Assert.Null(stock.Instance);
            });
        }

        /// <summary>
        /// The indicator as the platform starts it on a chart: its instrument, tick size and first
        /// close.
        /// </summary>
        private static DorvoLor_V5 StartIndicator()
        {
            var indicator = new DorvoLor_V5 { Instrument = new Instrument { FullName = "ES 12-25", MasterInstrument = new MasterInstrument { TickSize = 0.25 } }, TickSize = 0.25 };
            indicator.Close.Add(4500);
            indicator.Initialize();
            indicator.OnStartUp();
            return indicator;
        }

        /// <summary>
        /// Waits, without pumping messages, until the window plays trades: the welcome that
        /// Initialize schedules turns its sound on from the clock's thread a moment later.
        /// </summary>
        internal static void WaitForSound(Host host)
        {
            var form = host.Instance;
            Assert.True(SpinWait.SpinUntil(() => Ui.Field<bool>(form, "_enableSound"), 5000));
        }

        /// <summary>
        /// Lets the licence check that Initialize started end, as in a run, in its refusal; then
        /// closes the host.
        /// </summary>
        internal static void Close(Host host)
        {
            var form = host.Instance;
            Ui.PumpUntil(() => Ui.Field<bool>(form, "_licensingComplete"));
            host.Close();
        }
    }

    /// <summary>
    /// Collects the console, where the BASS stand-in prints each MIDI event it would play, until
    /// disposed.
    /// </summary>
    internal sealed class MidiLines : IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _output = new StringWriter();
        private readonly TextWriter _synchronized;

        public MidiLines()
        {
            _synchronized = TextWriter.Synchronized(_output);
            Console.SetOut(_synchronized);
        }

        public string Text
        {
            get
            {
                // The synchronized writer locks itself while it writes.
                lock (_synchronized)
                {
                    return _output.ToString();
                }
            }
        }

        /// <summary>
        /// Waits, without pumping messages, for a note-on on channel, of pitch if given, printed
        /// after mark. A licence result is applied on the UI thread, so it cannot come in meanwhile.
        /// </summary>
        public bool WaitForNoteOn(int mark, Channel channel, Pitch? pitch = null)
        {
            var line = NoteOn(channel) + (pitch.HasValue ? string.Format("{0:X2} ", (int)pitch.Value) : string.Empty);
            return SpinWait.SpinUntil(() => Text.Substring(mark).Contains(line), 5000);
        }

        /// <summary>
        /// The start of the line that a note-on on channel prints.
        /// </summary>
        public static string NoteOn(Channel channel)
        {
            return string.Format(" channel {0}: {1:X2} ", (int)channel, 0x90 | (int)channel % 16);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
        }
    }
}
