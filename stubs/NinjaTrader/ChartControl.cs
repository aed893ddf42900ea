// A stand-in for the NinjaTrader platform: the chart an indicator is drawn on.
namespace NinjaTrader.Gui.Chart
{
    /// <summary>
    /// A plain class, not a control: a control with no window could never take focus.
    /// </summary>
    public class ChartControl
    {
        public bool CanFocus { get; set; } = true;
    }
}
