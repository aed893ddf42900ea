// A stand-in for the NinjaTrader platform: the instrument members the indicator uses.
using System;

namespace NinjaTrader.Cbi
{
    public class Instrument
    {
        public string FullName { get; set; }

        public MasterInstrument MasterInstrument { get; set; }
    }

    public class MasterInstrument
    {
        public double TickSize { get; set; }

        /// <summary>
        /// Rounds a price to the nearest multiple of the tick size.
        /// </summary>
        public double Round2TickSize(double price)
        {
            return Math.Round(Math.Round(price / TickSize) * TickSize, 10);
        }
    }
}
