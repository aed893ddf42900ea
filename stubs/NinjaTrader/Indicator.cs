// A stand-in for the NinjaTrader platform: the indicator base class, with the members the
// indicator uses. The host program (Program.cs) sets the context and calls the event methods.
using System.Threading;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.Indicator
{
    public delegate void CustomEvent(object state);

    public class Indicator
    {
        /// <summary>
        /// The context of the thread that created the indicator, which runs the message loop.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public Indicator()
        {
            Close = new DataSeries();
            Closes = new[] { Close };
            Volume = new DataSeries();
            ChartControl = new ChartControl();
        }

        public string Name { get; set; }

        public bool Overlay { get; set; }

        public bool CalculateOnBarClose { get; set; }

        /// <summary>
        /// The host sends real-time data only, so this stays false.
        /// </summary>
        public bool Historical { get; }

        public bool FirstTickOfBar { get; }

        public double TickSize { get; internal set; }

        public Instrument Instrument { get; internal set; }

        public DataSeries Close { get; private set; }

        public DataSeries[] Closes { get; private set; }

        public DataSeries Volume { get; private set; }

        public ChartControl ChartControl { get; private set; }

        protected internal virtual void Initialize()
        {
        }

        protected internal virtual void OnStartUp()
        {
        }

        protected internal virtual void OnBarUpdate()
        {
        }

        protected internal virtual void OnMarketData(MarketDataEventArgs e)
        {
        }

        protected internal virtual void OnTermination()
        {
        }

        /// <summary>
        /// Runs customEvent on the thread that created the indicator; from any thread, such as a
        /// timer's.
        /// </summary>
        public void TriggerCustomEvent(CustomEvent customEvent, int barsIndex, object state)
        {
            if (_context == null)
            {
                customEvent(state);
            }
            else
            {
                _context.Post(s => customEvent(s), state);
            }
        }
    }
}
