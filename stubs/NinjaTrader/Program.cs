// A stand-in for the NinjaTrader platform: the host program. It loads an indicator assembly as
// the platform loads its plug-ins, and feeds the indicator the market data of a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NinjaTrader.Cbi;
using NinjaTrader.Data;

namespace NinjaTrader
{
    static class Program
    {
        /// <summary>
        /// NinjaTrader.exe indicator.dll market-data.txt [instrument] [tick size]
        /// The file has one event a line: type (Last, Bid or Ask), price and volume, such as
        /// "Last 4500.25 3"; blank lines and lines starting with # are skipped. The events are sent
        /// four a second, then the indicator is terminated and the program ends.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: NinjaTrader.exe <indicator.dll> <market data file> [instrument] [tick size]");
                return 1;
            }

            Type indicatorType = Assembly.LoadFrom(Path.GetFullPath(args[0])).GetTypes()
                .First(t => t.IsSubclassOf(typeof(Indicator.Indicator)));
            List<MarketDataEventArgs> events = File.ReadAllLines(args[1])
                .Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#"))
                .Select(l => l.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(f => new MarketDataEventArgs((MarketDataType)Enum.Parse(typeof(MarketDataType), f[0], true),
                    double.Parse(f[1], CultureInfo.InvariantCulture), long.Parse(f[2], CultureInfo.InvariantCulture)))
                .ToList();
            string instrumentName = args.Length > 2 ? args[2] : "ES 12-25";
            double tickSize = args.Length > 3 ? double.Parse(args[3], CultureInfo.InvariantCulture) : 0.25;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Indicator.TriggerCustomEvent posts to this thread through it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            Indicator.Indicator indicator = null;
            int next = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 250 };
            timer.Tick += (sender, e) =>
            {
                if (indicator == null)
                {
                    // Created inside the message loop, on its thread, as the indicator's windows need.
                    indicator = (Indicator.Indicator)Activator.CreateInstance(indicatorType);
                    indicator.Instrument = new Instrument { FullName = instrumentName, MasterInstrument = new MasterInstrument { TickSize = tickSize } };
                    indicator.TickSize = tickSize;
                    // The first close is the first trade's price.
                    indicator.Close.Add((events.FirstOrDefault(m => m.MarketDataType == MarketDataType.Last) ?? events[0]).Price);
                    indicator.Initialize();
                    indicator.OnStartUp();
                }
                else if (next < events.Count)
                {
                    indicator.OnMarketData(events[next++]);
                }
                else
                {
                    if (next++ == events.Count)
                    {
                        indicator.OnTermination();
                    }

                    // Repeated on later ticks: under Mono, an exit asked for while a message box
                    // is open ends only the message box's loop.
                    Application.Exit();
                }
            };
            timer.Start();
            Application.Run();
            return 0;
        }
    }
}
