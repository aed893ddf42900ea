/*
 * Provides a three-segment ToolStrip indicator whose segments are colored from an integer state,
 * and a rolling statistics tracker over recent numeric samples. ToolStripIndicator creates its
 * controls once per instance, labels the strip from its VolumeControlMode and recolors the three
 * boxes on each SetState call. VolumeAnalysis keeps samples sorted by value and drops those older
 * than the lookback window on each add. It then recomputes the average and, once more than ten
 * samples remain, the median and quartiles. CalculateIQM runs separately and uses the quartiles
 * from the last dispersion pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
  /// <summary>
  /// Builds and recolors a horizontal strip made of a mode label and three equally sized text boxes
  /// used as bar segments; each instance owns one set of controls, so it yields one strip.
  /// </summary>
  class ToolStripIndicator
  {
    /// <summary>
    /// Row height in pixels; it also sets the vertical offset between strips, so strip n starts at
    /// y = n * 25.
    /// </summary>
    const int INDICATOR_HEIGHT = 25;
    /// <summary>
    /// Starting segment width, which ResizeIndicator can later replace.
    /// </summary>
    const int INDICATOR_BAR_WIDTH = 60;
    const int INICATOR_LABEL_WIDTH = 40;

    ToolStrip toolStrip = new ToolStrip();
    ToolStripTextBox toolStripTextBoxMin = new ToolStripTextBox();
    ToolStripTextBox toolStripTextBoxMid = new ToolStripTextBox();
    ToolStripTextBox toolStripTextBoxMax = new ToolStripTextBox();
    ToolStripSeparator toolStripSeparator1 = new ToolStripSeparator();
    ToolStripSeparator toolStripSeparator2 = new ToolStripSeparator();
    ToolStripLabel toolStripLabel = new ToolStripLabel();

    public ToolStripIndicator(VolumeControlMode volumeMode)
    {
      VolumeMode = volumeMode;
    }

    public VolumeControlMode VolumeMode { get; set; }

    /// <summary>
    /// Adds the label, the three segments and two separators to the strip, sizes them and returns
    /// the strip; index stacks strips vertically, e.g. index 2 places it at y = 50. Layout is
    /// suspended while items are configured and resumed with a forced layout at the end. The name
    /// includes the VolumeMode enum name, so strips for different modes get distinct names.
    /// </summary>
    public ToolStrip GetToolStripIndicator(int index)
    {
      toolStrip.SuspendLayout();
      toolStrip.Dock = DockStyle.None;
      toolStrip.Items.AddRange(new ToolStripItem[] { 
            toolStripLabel,
            toolStripTextBoxMin, 
            toolStripSeparator1, 
            toolStripTextBoxMid, 
            toolStripSeparator2, 
            toolStripTextBoxMax});
      toolStrip.Location = new Point(0, index * INDICATOR_HEIGHT);
      toolStrip.Name = String.Format("toolStripIndicator{0}", VolumeMode);
      toolStrip.Size = new Size(253, INDICATOR_HEIGHT);
      toolStrip.TabIndex = 2;
      //
      // toolStripLabel
      //
      toolStripLabel.AutoSize = false;
      toolStripLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
      // GetVolumeModeLabel builds a new label object on each call; a mode it does not list gives
      // an empty text and an empty tooltip.
      toolStripLabel.Text = GetVolumeModeLabel().Abbrev;
      toolStripLabel.ToolTipText = GetVolumeModeLabel().Full;
      toolStripLabel.TextAlign = ContentAlignment.MiddleLeft;
      toolStripLabel.Name = "toolStripLabel";
      toolStripLabel.Size = new Size(INICATOR_LABEL_WIDTH, INDICATOR_HEIGHT);
      toolStripLabel.Margin = new Padding(0);
      //
      // toolStripTextBoxMin
      //
      toolStripTextBoxMin.AutoSize = false;
      toolStripTextBoxMin.BackColor = Color.ForestGreen;
      toolStripTextBoxMin.BorderStyle = BorderStyle.None;
      toolStripTextBoxMin.CausesValidation = false;
      // ForeColor equal to BackColor keeps any text in the box invisible against the segment
      // color.
      toolStripTextBoxMin.ForeColor = Color.ForestGreen;
      toolStripTextBoxMin.Margin = new Padding(0);
      toolStripTextBoxMin.Name = "toolStripTextBoxMin";
      toolStripTextBoxMin.Size = new Size(INDICATOR_BAR_WIDTH, INDICATOR_HEIGHT);
      //
      // toolStripSeparator1
      //
      toolStripSeparator1.Name = "toolStripSeparator1";
      toolStripSeparator1.Size = new Size(6, INDICATOR_HEIGHT);
      //
      // toolStripTextBoxMid
      //
      toolStripTextBoxMid.AutoSize = false;
      toolStripTextBoxMid.BackColor = Color.ForestGreen;
      toolStripTextBoxMid.BorderStyle = BorderStyle.None;
      toolStripTextBoxMid.ForeColor = Color.ForestGreen;
      toolStripTextBoxMid.Name = "toolStripTextBoxMid";
      toolStripTextBoxMid.Size = new Size(INDICATOR_BAR_WIDTH, INDICATOR_HEIGHT);
      //
      // toolStripSeparator2
      //
      toolStripSeparator2.Name = "toolStripSeparator2";
      toolStripSeparator2.Size = new Size(6, INDICATOR_HEIGHT);
      //
      // toolStripTextBoxMax
      //
      toolStripTextBoxMax.AutoSize = false;
      toolStripTextBoxMax.BackColor = Color.ForestGreen;
      toolStripTextBoxMax.BorderStyle = BorderStyle.None;
      toolStripTextBoxMax.ForeColor = Color.ForestGreen;
      toolStripTextBoxMax.Name = "toolStripTextBoxMax";
      toolStripTextBoxMax.Size = new Size(INDICATOR_BAR_WIDTH, INDICATOR_HEIGHT);
      toolStrip.ResumeLayout(false);
      toolStrip.PerformLayout();
      return toolStrip;
    }

    /// <summary>
    /// Sets all three segments to the same width; the label and separators keep their sizes.
    /// </summary>
    public void ResizeIndicator(int width)
    {
      toolStripTextBoxMin.Width = toolStripTextBoxMid.Width = toolStripTextBoxMax.Width = width;
    }

    /// <summary>
    /// Fills segments from left to right by magnitude. A positive state colors the first min(state,
    /// 3) segments green, or all three blue when state exceeds 10. A negative state colors the
    /// first |state| segments red, and the remaining segments revert to the system control color.
    /// For example, state 2 gives green, green, control; state -1 gives red, control, control;
    /// state 0 clears all three.
    /// </summary>
    public void SetState(int state)
    {
      // Three backcolors per state - actually easier to set them all
      toolStripTextBoxMin.BackColor = (state >= 1 ? (state > 10 ? Color.Blue : Color.ForestGreen) : (state <= -1 ? Color.Red : SystemColors.Control));
      toolStripTextBoxMid.BackColor = (state >= 2 ? (state > 10 ? Color.Blue : Color.ForestGreen) : (state <= -2 ? Color.Red : SystemColors.Control));
      toolStripTextBoxMax.BackColor = (state >= 3 ? (state > 10 ? Color.Blue : Color.ForestGreen) : (state <= -3 ? Color.Red : SystemColors.Control));
    }

    /// <summary>
    /// Maps the mode to a short strip text and a longer tooltip text.
    /// </summary>
    private IndicatorLabel GetVolumeModeLabel()
    {
      switch (VolumeMode)
      {
        case VolumeControlMode.TimeAndSales:
          return new IndicatorLabel("T&S", "Time & Sales");
        case VolumeControlMode.SmartVolume:
          return new IndicatorLabel("Smart", "Smart Volume");
        case VolumeControlMode.VolumeProfileFixed:
          return new IndicatorLabel("VPF", "Volume Profile Fixed");
        case VolumeControlMode.VolumeProfileRelative:
          return new IndicatorLabel("VPR", "Volume Profile Relative");
        case VolumeControlMode.VolumeInTime:
          return new IndicatorLabel("ViT", "Volume in Time");
        case VolumeControlMode.VolumeAtPrice:
          return new IndicatorLabel("VaP", "Volume at Price");
        case VolumeControlMode.BidOfferVolume:
          return new IndicatorLabel("BOV", "Bid Offer Volume");
        case VolumeControlMode.Auto:
          return new IndicatorLabel("Auto", "Auto Volume");
        default:
          return new IndicatorLabel("", "");
      }
    }

    /// <summary>
    /// Pairs the short text shown in the strip with the longer text used as its tooltip.
    /// </summary>
    class IndicatorLabel
    {
      public string Abbrev { get; set; }
      public string Full { get; set; }

      public IndicatorLabel(string abbrev, string full)
      {
        Abbrev = abbrev;
        Full = full;
      }
    }
  }

  /// <summary>
  /// Tracks samples from the last Lookback minutes and derives the average, median, quartiles and
  /// IQR from them, plus the interquartile mean on request. Each of its methods, and the comparer,
  /// catches and logs its own exceptions, so a failed step leaves the earlier results in place.
  /// </summary>
  class VolumeAnalysis
  {
    #region Private Fields

    /// <summary>
    /// Static, so it is shared by all instances and also used by the nested comparer.
    /// </summary>
    private static readonly SimpleLogger _logger = new SimpleLogger();
    private int _lookbackMinutes = 10;
    /// <summary>
    /// Ordered by Value ascending, not by time; the median and quartile indexes depend on this
    /// order.
    /// </summary>
    private List<DataSeriesItem> DataValues = new List<DataSeriesItem>();
    private IComparer<DataSeriesItem> dataComparer = new DataComparer();
    #endregion Private Fields

    #region Nested Types

    public class DataSeriesItem
    {
      #region Public Properties

      public DateTime TS { get; set; }

      public double Value { get; set; }
      #endregion Public Properties
    }

    public class DataComparer : IComparer<DataSeriesItem>
    {
      #region Public Methods

      /// <summary>
      /// Orders items by Value ascending. A null first argument sorts before anything, including
      /// another null, and a null second argument sorts after. Because only the sign of the
      /// difference is tested, NaN compares equal to every value.
      /// </summary>
      public int Compare(DataSeriesItem x, DataSeriesItem y)
      {
        try
        {
          if (x == null)
            return -1;

          if (y == null)
            return 1;


          double ret = x.Value - y.Value;
          if (ret > 0)
            return 1;
          if (ret < 0)
            return -1;

          return 0;
        }
        catch (Exception ex)
        {
          _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
        }
        return 0;
      }
      #endregion Public Methods
    }
    #endregion Nested Types

    #region Public Properties

    public double Average { get; set; }

    public double LowerQuartileValue { get; set; }

    public double UpperQuartileValue { get; set; }

    public double IQM { get; set; }

    public double IQR { get; set; }

    public double Median { get; set; }

    public double Max { get; set; }

    public double Min { get; set; }

    public double MaxOutlier { get; set; }

    public double MinOutlier { get; set; }

    public VolumeControlMode Mode { get; set; }

    public VolumeAnalysis.DataSeriesItem PrevDataValue { get; set; }

    public string Timings { get; set; }

    /// <summary>
    /// Reflects the list after the latest removal of old items.
    /// </summary>
    public int Count { get { return DataValues.Count; } }

    /// <summary>
    /// A new value takes effect at the next removal pass; items already outside the new window stay
    /// until then.
    /// </summary>
    public int Lookback { get { return _lookbackMinutes; } set { _lookbackMinutes = value; } }
    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Stamps the sample with the current local time and inserts it at its sorted position, found
    /// by binary search. A negative result is the bitwise complement of the insertion point, e.g.
    /// -3 means index 2. A non-negative result means an equal value exists, and the new item goes
    /// before that match. Removal runs after insertion, so the average covers only in-window items,
    /// and dispersion waits until at least 11 items remain.
    /// </summary>
    public void AddNewCalcData(double data)
    {
      try
      {
        DataSeriesItem item = new DataSeriesItem { TS = DateTime.Now, Value = data };

        // http://stackoverflow.com/a/434299
        var index = DataValues.BinarySearch(item, dataComparer);
        if (index < 0)
          DataValues.Insert(~index, item);
        else
          DataValues.Insert(index, item);

        RemoveOldDataItems();
        // With a lookback of zero or less, the new item itself is removed and the list is empty.
        // Average then throws, the error is logged and the old average stays.
        CalculateAverage();
        if (Count > 10)
          CalculateDispersion();
      }
      catch (Exception ex)
      {
        _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Drops every item stamped at or before now minus the lookback, so an item exactly on the
    /// boundary is removed.
    /// </summary>
    public void RemoveOldDataItems()
    {
      try
      {
        var startTime = DateTime.Now.Subtract(TimeSpan.FromMinutes(_lookbackMinutes));
        DataValues.RemoveAll(x => x.TS.CompareTo(startTime) <= 0);
      }
      catch (Exception ex)
      {
        _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Empties the window and zeroes the average, median, quartiles, IQR and IQM. Max, Min, the
    /// outlier values, PrevDataValue, Timings, Mode and Lookback are left unchanged.
    /// </summary>
    public void Reset()
    {
      try
      {
        DataValues.Clear();
        IQM = 0;
        IQR = 0;
        Median = 0;
        LowerQuartileValue = 0;
        UpperQuartileValue = 0;
        Average = 0;
      }
      catch (Exception ex)
      {
        _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Averages every in-window value; on an empty list Average throws, and the error is caught so
    /// the previous Average remains.
    /// </summary>
    private void CalculateAverage()
    {
      try
      {
        // https://stackoverflow.com/questions/1703739/fastest-way-to-collect-min-max-and-average-from-a-generic-list
        Average = DataValues.Average(x => x.Value);
      }
      catch (Exception ex)
      {
        _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Reads the median and quartiles straight from the sorted list by index. With Count 12, n is 6
    /// and the median averages items 5 and 6; with Count 11 it is item 5.
    /// </summary>
    private void CalculateDispersion()
    {
      try
      {
        // Data is kept sorted in ascending order as it is added
        double n = (double)Count / 2;

        // Since we're using .NET 4:  https://stackoverflow.com/a/4140557
        if (Count % 2 == 0)
        {
          var x = DataValues[(int)Math.Floor(n) - 1].Value;
          var y = DataValues[(int)Math.Ceiling(n)].Value;
          Median = ((x + y) / 2);
        }
        else
        {
          Median = DataValues[Count / 2].Value;
        }

        // Quartiles take single items rather than interpolating: Count 12 gives indexes 3 and 9,
        // and Count 11 gives 2 and 9. Callers run this only for more than ten items, where the
        // upper index stays below Count.
        LowerQuartileValue = DataValues[(int)Math.Floor((double)Count / 4)].Value;
        UpperQuartileValue = DataValues[(int)Math.Ceiling((double)Count * 3 / 4)].Value;

        IQR = UpperQuartileValue - LowerQuartileValue;
      }
      catch (Exception ex)
      {
        _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }

    // http://www.ljmu.ac.uk/AIIT/ECM/files/IQMBOOKLET.pdf
    public void CalculateIQM()
    {
      // Interquartile Mean (IQM)
      //
      // The IQM is a special type of truncated mean, a central location statistic
      // that lies between median and mean; in fact the former is a special case.
      //
      // It calculated by discarding an equal number of data items from each end
      // (the highest and lowest) of a dataset, and calculating the arithmetic mean
      // of the remaining middle datapoints...

      // Discard the lowest and highest 25% (IQR range) of data
      // Take an average of the remainder
      try
      {
        // Averages the values lying inside the last computed quartile bounds, inclusive, so ties
        // at either bound are kept. Before any dispersion pass both bounds are zero and only zero
        // values qualify. If no value qualifies, Average throws, the error is logged and IQM keeps
        // its previous value.
        IQM = (from v in DataValues
               select v.Value).Where(x => x >= LowerQuartileValue && x <= UpperQuartileValue).Average();
      }
      catch (Exception ex)
      {
        _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }
    #endregion Private Methods
  }
}
