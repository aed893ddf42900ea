// A stand-in for the NinjaTrader platform: market data events and price series.
using System.Collections.Generic;

namespace NinjaTrader.Data
{
    public enum MarketDataType
    {
        Ask,
        Bid,
        Last
    }

    public class MarketDataEventArgs
    {
        public MarketDataEventArgs(MarketDataType marketDataType, double price, long volume)
        {
            MarketDataType = marketDataType;
            Price = price;
            Volume = volume;
        }

        public MarketDataType MarketDataType { get; private set; }

        public double Price { get; private set; }

        public long Volume { get; private set; }
    }

    /// <summary>
    /// One value a bar; [0] is the current bar, [1] the one before.
    /// </summary>
    public class DataSeries
    {
        private readonly List<double> _values = new List<double>();

        public double this[int barsAgo]
        {
            get { return _values[_values.Count - 1 - barsAgo]; }
        }

        internal void Add(double value)
        {
            _values.Add(value);
        }
    }
}
