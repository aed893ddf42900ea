/*
 * Runs the main form's price grid, its alert checkbox column and header checkbox, and the sound
 * and settings combo boxes, plus start-up helpers that turn options into audio driver settings,
 * scheduled alert times and an equalizer mode. Checking a row or the header checkbox edits
 * AlertsList and _activeAlertList and keeps _totalCheckedCheckBoxes in step with the header state.
 * The _isHeaderCheckBoxClicked flag suppresses per-row handling while the header sets every row.
 * Scrolling to either end of the grid grows _priceList by up to 100 tick-spaced prices, and each
 * price cell is reformatted for display as it is drawn. Most handlers end by raising
 * OnSettingsChanged with a tag naming the change, and most catch and log their own exceptions.
 */
namespace DorvoLor.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Web.Services.Description;
    using System.Windows.Forms;

    using LogEntryType = DorvoLor.Logger.Logging.LogEntryType;

    public partial class MainForm : Form
    {
        #region AudioDriver methods

        /// <summary>
        /// Passes the buffer, update period and CPU settings to the audio driver.
        /// </summary>
        private void AdvancedAudioConfiguration()
        {
            // Copies three option values into _audioParameters and hands the whole dictionary to
            // the driver, but only while an open output device exists.
            try
            {
                if (_soundOutputDevice == null || !_soundOutputDevice.IsOpen)
                {
                    return;
                }

                // keyCount and count both count non-negative values across the whole dictionary,
                // before and after the three options are written. The early return below skips
                // Configure only when no entry was non-negative before or after. For example, with
                // all three options at -1 and no other non-negative entry, nothing is sent.
                int keyCount = _audioParameters.Values.Count(x => x >= 0);

                _audioParameters["BassConfigBuffer"] = _options.AudioBufferSize;
                _audioParameters["BassConfigUpdatePeriod"] = _options.AudioUpdatePeriod;
                _audioParameters["BassAttribMidiCpu"] = _options.CpuThrottle;

                int count = _audioParameters.Values.Count(x => x >= 0);
                if (keyCount <= 0 && count <= 0)
                {
                    return;
                }

                // Configure receives every entry in the dictionary, not only the three keys set
                // here; its bool result only decides which log line is written.
                if (_soundOutputDevice.Configure(_audioParameters))
                {
                    Logger.AddLog(LogEntryType.Debug, "Successfully configured audio driver.");
                }
                else
                {
                    Logger.AddLog(LogEntryType.Error, "Error configuring audio driver.");
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        #endregion
        #region CHART Methods

        /// <summary>
        /// Initializes the alert times.
        /// </summary>
        internal void InitializeAlertTimes()
        {
            try
            {
                // Parses the comma-separated option string into _scheduledAlertTimes and picks
                // _nextScheduledAlert, which comes back as DateTime.MaxValue when nothing is
                // scheduled.
                this.InitializeScheduledAlerts(
                    _options.AlertTimes, ref _scheduledAlertTimes, ref _nextScheduledAlert);

                // The warning time is moved only when a real alert exists and a positive lead is
                // set. For example, an alert at 14:30 with AlertPreWarning 5 gives a warning at
                // 14:25. Otherwise _nextScheduledAlertWarning keeps whatever value it already had.
                if (_nextScheduledAlert.CompareTo(DateTime.MaxValue) < 0 && _options.AlertPreWarning > 0)
                {
                    _nextScheduledAlertWarning = _nextScheduledAlert.AddMinutes(-_options.AlertPreWarning);
                }

                // Scheduled alerts are switched on only when at least one future time survived
                // parsing.
                _enableScheduledAlerts = _scheduledAlertTimes.Count > 0;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Initializes the equalizer mode.
        /// </summary>
        internal void InitializeEqualizerMode()
        {
            try
            {
                // The mode is rebuilt from scratch on each call, then one flag is ORed in per
                // enabled option, so text and equalizer enabled gives Disabled | VpText |
                // Equalizer.
                _equalizerMode = EqualizerMode.Disabled;
                if (_options.VolumeProfileTextEnabled)
                {
                    _equalizerMode |= EqualizerMode.VpText;
                }

                if (_options.VolumeProfileEnabled)
                {
                    _equalizerMode |= EqualizerMode.VpBar;
                }

                if (_options.EqualizerEnabled)
                {
                    _equalizerMode |= EqualizerMode.Equalizer;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Initialize the scheduled alerts.
        /// </summary>
        /// <param name="times">
        /// String from settings file
        /// </param>
        /// <param name="timeAlertsList">
        /// The time list.
        /// </param>
        /// <param name="nextAlert">
        /// The next alert.
        /// </param>
        private void InitializeScheduledAlerts(string times, ref List<DateTime> timeAlertsList, ref DateTime nextAlert)
        {
            try
            {
                // An empty option string clears the list and marks no next alert. A null string
                // throws here; the catch logs it and both ref arguments stay untouched.
                if (times.Equals(string.Empty))
                {
                    timeAlertsList.Clear();
                    nextAlert = DateTime.MaxValue;
                    return;
                }

                // Each comma-separated piece is parsed with DateTime.TryParse under the current
                // culture, and a piece holding only a time gets today's date.
                string[] sessionTimes = times.Split(new[] { ',' });
                timeAlertsList.Clear();
                foreach (string str in sessionTimes)
                {
                    DateTime sessionTime;
                    if (DateTime.TryParse(str, out sessionTime))
                    {
                        // Entries earlier than the current date and time are dropped silently, so
                        // "09:00,14:30" read at 10:00 keeps only 14:30.
                        if (sessionTime.CompareTo(DateTime.Now) >= 0)
                        {
                            timeAlertsList.Add(sessionTime);
                        }
                    }
                    else
                    {
                        // One unparseable piece shows a message box, logs the text and empties the
                        // list. This discards entries already accepted from earlier pieces, and
                        // later pieces are not read.
                        MessageBox.Show(
                            string.Format("Incorrect session format: {0}", str), "Incorrect Session Date/Time Format");
                        Logger.AddLog(
                            LogEntryType.Error, string.Format("Incorrect session format: {0}", str));
                        timeAlertsList.Clear();
                        break;
                    }
                }

                if (timeAlertsList.Count > 0)
                {
                    // After sorting, the first entry whose time of day is later than the current
                    // time of day becomes the next alert. The comparison ignores the date, so a
                    // future entry on a later day with an earlier clock time is passed over. If
                    // nothing qualifies, nextAlert stays DateTime.MaxValue.
                    timeAlertsList.Sort();
                    nextAlert = DateTime.MaxValue;
                    foreach (DateTime alert in timeAlertsList)
                    {
                        if (DateTime.Now.TimeOfDay.CompareTo(alert.TimeOfDay) < 0)
                        {
                            nextAlert = alert;
                            break;
                        }
                    }
                }
                else
                {
                    nextAlert = DateTime.MaxValue;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        #endregion
        #region DATAGRIDVIEW Methods

        /// <summary>
        /// Clears the grid selection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DataGridView1SelectionChanged(object sender, EventArgs e)
        {
            // Any selection is cleared as soon as it appears, so grid rows never stay highlighted.
            dataGridView1.ClearSelection();
        }

        /// <summary>
        /// Datagridview1s the current cell dirty state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DataGridView1CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Committing as soon as the cell turns dirty makes CellValueChanged fire the
                // moment a checkbox is toggled, rather than only when the current cell loses
                // focus.
                if (dataGridView1.IsCurrentCellDirty)
                {
                    dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }

                // Checkbox cells are committed again whether or not they are dirty.
                if (dataGridView1.CurrentCell is DataGridViewCheckBoxCell)
                {
                    dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Datagridview1s the column display index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewColumnEventArgs"/> instance containing the event data.</param>
        private void DataGridView1ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Reordering a column raises a settings change tagged "Grid", while a width change
            // below uses the tag "Column".
            this.OnSettingsChanged(new SettingsChangedEventArgs("Grid"));
        }

        /// <summary>
        /// Datagridview1s the column width changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewColumnEventArgs"/> instance containing the event data.</param>
        private void DataGridView1ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.OnSettingsChanged(new SettingsChangedEventArgs("Column"));
        }

        /// <summary>
        /// Exceptions from DataGridView control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="anError">The <see cref="System.Windows.Forms.DataGridViewDataErrorEventArgs"/> instance containing the event data.</param>
        private void DataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs anError)
        {
            try
            {
                // The context is a flags value, and the checks below compare with ==, so a
                // combined context such as Parsing | Commit is logged only by this first line.
                Logger.AddLog(LogEntryType.Error, "DGV Error:  " + anError.Context);

                if (anError.Context == DataGridViewDataErrorContexts.Commit)
                {
                    Logger.AddLog(LogEntryType.Error, "DGV Commit error");
                }

                if (anError.Context == DataGridViewDataErrorContexts.CurrentCellChange)
                {
                    Logger.AddLog(LogEntryType.Error, "DGV Cell change");
                }

                if (anError.Context == DataGridViewDataErrorContexts.Parsing)
                {
                    Logger.AddLog(LogEntryType.Error, "DGV parsing error");
                }

                if (anError.Context == DataGridViewDataErrorContexts.LeaveControl)
                {
                    Logger.AddLog(LogEntryType.Error, "DGV leave control error");
                }

                // Only a ConstraintException puts error text on the row and cell and sets
                // ThrowException to false so the grid does not raise it. For other exceptions,
                // ThrowException is not touched.
                if (anError.Exception is ConstraintException)
                {
                    var view = (DataGridView)sender;
                    view.Rows[anError.RowIndex].ErrorText = "an error";
                    view.Rows[anError.RowIndex].Cells[anError.ColumnIndex].ErrorText = "an error";

                    anError.ThrowException = false;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Method to track the first display rows for prices.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event arguments container.</param>
        private void VScrollBarScroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Only the EndScroll event acts, comparing the visible window with the row count
                // to find the two ends. Example: first visible row 50 with 30 rows shown gives
                // lastRow 79, and with RowCount 80 (totalRows 79) that is the bottom.
                int firstRow = dataGridView1.FirstDisplayedScrollingRowIndex;

                int displayedRows = dataGridView1.DisplayedRowCount(true);

                int lastRow = firstRow + displayedRows - 1;
                int totalRows = dataGridView1.RowCount - 1;

                double locPrice;

                if (e.Type == ScrollEventType.EndScroll)
                {
                    // Downward scroll
                    if (lastRow == totalRows)
                    {
                        // The bottom test runs first, so when every row fits on screen the list
                        // grows downward rather than upward.
                        this.SuspendLayout();

                        // Grid row indices are used as _priceList indices in these handlers, so
                        // both must list the same prices in the same order. An empty list throws
                        // here and the catch logs it.
                        locPrice = _priceList[_priceList.Count - 1].Price;
                        if (locPrice > 0)
                        {
                            // Add 100 lower price rows at the bottom...
                            for (int i = 1; i <= 100; i++)
                            {
                                // Each new price is one tick below the last. It is rounded to 8
                                // decimals so repeated subtraction leaves no tiny binary error in
                                // the stored price. A row is flagged as an alert when AlertsList
                                // holds a price within EPSILON of it.
                                double newPrice = Math.Round(locPrice - _tickSize * i, 8);
                                var isAlert = AlertsList.FindIndex(x => Math.Abs(x - newPrice) < EPSILON) >= 0;
                                _priceList.Add(new PriceData(newPrice, 0, isAlert));
                                // Adding stops once a price rounds to zero, so no negative prices
                                // appear. With a last price of 0.03 and tick 0.01, only 0.02, 0.01
                                // and 0 are added. Nothing is added when the last price is already
                                // zero or below.
                                if (Math.Abs(Math.Round(locPrice - _tickSize * i, 7) - 0) < EPSILON)
                                {
                                    break;
                                }
                            }
                        }

                        this.ResumeLayout();
                    }

                    // Upward scroll
                    else if (firstRow == 0)
                    {
                        this.SuspendLayout();

                        locPrice = _priceList[0].Price;
                        // Each row is inserted at index 0, one tick higher than the one before.
                        // After the loop, index 0 holds the original top price plus 100 ticks and
                        // the order stays descending. No upper bound applies.
                        for (int i = 1; i <= 100; i++)
                        {
                            double newPrice = Math.Round(locPrice + _tickSize * i, 8);
                            var isAlert = AlertsList.FindIndex(x => Math.Abs(x - newPrice) < EPSILON) >= 0;
                            _priceList.Insert(0, new PriceData(newPrice, 0, isAlert));
                        }
                        // Moving the scroll position to row 100 keeps the row that was at the top
                        // before the insert in view.
                        dataGridView1.FirstDisplayedScrollingRowIndex = 100;

                        this.ResumeLayout();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Toggles the alerts.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void HeaderCheckBoxMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The CheckBox has already toggled when MouseClick fires, so HeaderCheckBoxClick
                // reads the new Checked state.
                this.HeaderCheckBoxClick((CheckBox)sender);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Toggles the alerts.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void HeaderCheckBoxKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the space bar applies the header state from the keyboard; other keys are
                // ignored.
                if (e.KeyValue == (int)Keys.Space)
                {
                    this.HeaderCheckBoxClick((CheckBox)sender);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Called when [checkbox clicked event].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void DataGridView1CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // While HeaderCheckBoxClick sets every row, each cell assignment raises this
                // event. The flag skips per-row counting and list edits during that time, because
                // the header handler updates AlertsList and the counter itself.
                if (!_isHeaderCheckBoxClicked)
                {
                    RowCheckBoxClick(dataGridView1[e.ColumnIndex, e.RowIndex]);

                    // The price row's Alert flag is read after the commit made in the dirty-state
                    // handler, so it is expected to hold the new check state.
                    var loc_price = _priceList[e.RowIndex].Price;
                    if (_priceList[e.RowIndex].Alert)
                    {
                        // Checking adds the row's price to AlertsList. Unchecking removes one
                        // exactly equal entry from AlertsList and every active alert within
                        // EPSILON of it. Each branch raises its own settings-change tag.
                        AlertsList.Add(loc_price);
                        this.OnSettingsChanged(new SettingsChangedEventArgs("Alert Added"));
                    }
                    else
                    {
                        AlertsList.Remove(loc_price);
                        _activeAlertList.RemoveAll(x => Math.Abs(x.Price - loc_price) < EPSILON);
                        this.OnSettingsChanged(new SettingsChangedEventArgs("Alert Removed"));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Event handler that resets the location of the header check box
        /// when there is a horizontal scroll change in DataGridView.
        /// </summary>
        /// <param name="sender">
        /// The event invoker object, i.e. DataGridView.
        /// </param>
        /// <param name="e">
        /// The DataGridViewCellPaintingEventArgs.
        /// </param>
        private void DataGridView1CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // RowIndex -1 is the header row. The checkbox is re-placed whenever the ColAlert
                // header cell is painted, so it follows the column when the header is redrawn
                // after a scroll or resize.
                if (e.RowIndex == -1 && dataGridView1.Columns[e.ColumnIndex].Name == "ColAlert")
                {
                    this.ResetLocation(e.ColumnIndex, e.RowIndex);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Method that adds the header check box into the DataGridView cell.
        /// </summary>
        private void AddHeaderCheckBox()
        {
            try
            {
                // The checkbox and its two handlers are created once and reused by later calls, so
                // the handlers are never subscribed twice.
                if (_headerCheckBox == null)
                {
                    _headerCheckBox = new CheckBox { Size = new Size(15, 15) };

                    _headerCheckBox.KeyUp += this.HeaderCheckBoxKeyUp;
                    _headerCheckBox.MouseClick += this.HeaderCheckBoxMouseClick;
                }

                // A call from another thread queues the add on the UI thread with BeginInvoke, so
                // the checkbox may not be in the grid yet when this method returns. The Contains
                // test keeps it from being added more than once.
                if (dataGridView1.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        if (!dataGridView1.Controls.Contains(_headerCheckBox))
                        {
                            dataGridView1.Controls.Add(_headerCheckBox);
                        }
                    });
                }
                else
                {
                    if (!dataGridView1.Controls.Contains(_headerCheckBox))
                    {
                        dataGridView1.Controls.Add(_headerCheckBox);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This method is responsible for properly resetting the location of the checkbox on the column.
        /// This method has to be called in several places because the operation needs to be done
        /// anytime a change happens on the column, such as resizing, or scrolling.
        /// </summary>
        /// <param name="columnIndex">
        /// The DataGridView column index.
        /// </param>
        /// <param name="rowIndex">
        /// The DataGridView row index.
        /// </param>
        private void ResetLocation(int columnIndex, int rowIndex)
        {
            try
            {
                // Passing true clips the rectangle to the visible part of the cell.
                Rectangle oRectangle = dataGridView1.GetCellDisplayRectangle(
                    columnIndex, rowIndex, true);

                if (_headerCheckBox != null)
                {
                    // Centers the box in the header cell plus one pixel, using integer division.
                    // Example: a cell at X 200, Y 0, 60 wide and 25 high with the 15-pixel box
                    // gives X 200 + 22 + 1 = 223 and Y 0 + 5 + 1 = 6. A column scrolled out of
                    // view yields an empty rectangle and puts the box at (-6, -6).
                    Point loc = new Point
                    {
                        X = oRectangle.Location.X + (oRectangle.Width - _headerCheckBox.Width) / 2 + 1,
                        Y = oRectangle.Location.Y + (oRectangle.Height - _headerCheckBox.Height) / 2 + 1
                    };

                    _headerCheckBox.Location = loc;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Click handler for Header checkbox
        /// </summary>
        /// <param name="hCheckBox">
        /// Name of checkbox being clicked
        /// </param>
        private void HeaderCheckBoxClick(CheckBox hCheckBox)
        {
            try
            {
                // The flag mutes DataGridView1CellValueChanged while every row is set below, and
                // it is cleared at the end.
                _isHeaderCheckBoxClicked = true;
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    // When checking, only rows that were unchecked add their price, so prices
                    // already on AlertsList are not added a second time.
                    if (hCheckBox.Checked && !(bool)row.Cells["ColAlert"].Value)
                    {
                        AlertsList.Add((double)row.Cells["ColPrice"].Value);
                    }

                    row.Cells["ColAlert"].Value = hCheckBox.Checked;
                }

                // Unchecking clears AlertsList and _activeAlertList entirely rather than row by
                // row, which also drops any alert whose price has no row.
                if (!hCheckBox.Checked)
                {
                    AlertsList.Clear();
                    _activeAlertList.Clear();
                }

                // RefreshEdit redraws the cell being edited so it shows the value just written.
                dataGridView1.RefreshEdit();

                // The counter is set straight to all or none to match the header.
                _totalCheckedCheckBoxes = hCheckBox.Checked ? _totalCheckBoxes : 0;
                _isHeaderCheckBoxClicked = false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        ///  <summary>
        /// Method to impose checkbox mutual exclusion logic.
        ///  </summary>
        ///  <param name="rCheckBox">
        /// String of checkbox being processed
        ///  </param>
        private void RowCheckBoxClick(DataGridViewCell rCheckBox)
        {
            try
            {
                // Keeps _totalCheckedCheckBoxes between 0 and _totalCheckBoxes, then syncs the
                // header. Example: with 5 rows and 4 checked, checking the fifth raises the count
                // to 5 and checks the header. Unchecking any row then drops it to 4 and clears the
                // header.
                if (rCheckBox != null)
                {
                    if ((bool)rCheckBox.Value && _totalCheckedCheckBoxes < _totalCheckBoxes)
                    {
                        _totalCheckedCheckBoxes++;
                    }
                    else if (_totalCheckedCheckBoxes > 0)
                    {
                        _totalCheckedCheckBoxes--;
                    }

                    if (_totalCheckedCheckBoxes < _totalCheckBoxes)
                    {
                        if (_headerCheckBox != null)
                        {
                            // Setting Checked in code raises neither MouseClick nor KeyUp, so
                            // HeaderCheckBoxClick is not re-entered from here.
                            _headerCheckBox.Checked = false;
                        }
                    }
                    else if (_totalCheckedCheckBoxes == _totalCheckBoxes)
                    {
                        if (_headerCheckBox != null)
                        {
                            _headerCheckBox.Checked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #endregion
        #region Event Methods

        #region DataGridView1

        /// <summary>
        /// Datagridview1s the cell formatting.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellFormattingEventArgs"/> instance containing the event data.</param>
        private void DataGridView1CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                double doubleValue;
                // Only non-null, parseable values in the ColPrice column are reformatted; other
                // cells keep the grid's normal formatting.
                if (e.ColumnIndex >= 0
                    && e.Value != null
                    && dataGridView1.Columns[e.ColumnIndex].Name == "ColPrice"
                    && double.TryParse(e.Value.ToString(), out doubleValue))
                {
                    var returnVal = new StringBuilder();

                    // bin counts the fraction in tenths of a 32nd, at 320 per unit.
                    // Convert.ToInt64 rounds to nearest with ties to even, and subtracting 0.0001
                    // makes an exact half round down, so 7.5 gives 7 rather than 8.
                    double units = Math.Truncate(doubleValue);
                    Int64 bin = Convert.ToInt64(320 * Math.Abs(doubleValue - units) - 0.0001);
                    if (Math.Abs(_tickSize - (1.0 / 32)) < EPSILON)
                    {
                        // For 32nds the tenths digit is dropped and two digits are shown.
                        // 101.15625 gives bin 50, then 5, displayed as 101'05, and 101.5 gives bin
                        // 160, shown as 101'16.
                        bin = bin / 10;
                        if (bin < 10)
                        {
                            returnVal.Append(units.ToString());
                            returnVal.Append("\'0");
                            returnVal.Append(bin.ToString());
                        }
                        else
                        {
                            returnVal.Append(units.ToString());
                            returnVal.Append("\'");
                            returnVal.Append(bin.ToString());
                        }
                    }
                    else if (Math.Abs(_tickSize - (1.0 / 64)) < EPSILON
                        || Math.Abs(_tickSize - (1.0 / 128)) < EPSILON
                        || Math.Abs(_tickSize - (1.0 / 256)) < EPSILON)
                    {
                        // Assemble fractional portions
                        if (bin < 10)
                        {
                            // For 64ths, 128ths and 256ths all three digits are kept, zero-padded.
                            // 101.015625 gives bin 5 and shows 101'005. 101.0234375 gives 7.5,
                            // which rounds down to 7 and shows 101'007.
                            returnVal.Append(units.ToString());
                            returnVal.Append("\'00");
                            returnVal.Append(bin.ToString());
                        }
                        else if (bin < 100)
                        {
                            returnVal.Append(units.ToString());
                            returnVal.Append("\'0");
                            returnVal.Append(bin.ToString());
                        }
                        else
                        {
                            returnVal.Append(units.ToString());
                            returnVal.Append("\'");
                            returnVal.Append(bin.ToString());
                        }
                    }
                    else
                    {
                        // Other tick sizes print the plain number, using the current culture when
                        // _tickFormat is 2 and the invariant culture otherwise. _tickFormat 1 pads
                        // to _tickLength digits after a point, and 2 pads after a comma. With
                        // _tickLength 2, 12.5 becomes 12.50 and 12 becomes 12.00.
                        returnVal.Append(doubleValue.ToString(_tickFormat == 2 ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture));
                        if (_tickFormat == 1)
                        {
                            if (!returnVal.ToString().Contains(".")) returnVal.Append(".0");
                            while (returnVal.ToString().Split(new[] { '.' })[1].Length < _tickLength)
                            {
                                returnVal.Append("0");
                            }
                        }
                        else if (_tickFormat == 2)
                        {
                            if (!returnVal.ToString().Contains(",")) returnVal.Append(",0");
                            while (returnVal.ToString().Split(new[] { ',' })[1].Length < _tickLength)
                            {
                                returnVal.Append("0");
                            }
                        }
                    }

                    // Only the rightmost PriceDigits characters are kept, so with PriceDigits 5,
                    // "1234.50" becomes "34.50".
                    string formattedValue = returnVal.Length > _options.PriceDigits
                        ? returnVal.ToString().Substring(returnVal.Length - _options.PriceDigits)
                        : returnVal.ToString();

                    // Before the grid is shown, each formatted cell gets its own copy of the
                    // default style.
                    if (!_dataGridShown)
                    {
                        // Clone the style so we don't alter the original one
                        DataGridViewCellStyle style = dataGridView1.DefaultCellStyle.Clone();
                        e.CellStyle = style;
                    }

                    e.Value = formattedValue;
                    e.FormattingApplied = true;

                    // The last-trade highlight is one-shot. The matching row gets the traded
                    // colors, its index moves to _lastTradeCellIndexPrev and _lastTradeCellIndex
                    // becomes -1, so later formatting passes of that row do not apply these colors
                    // here.
                    if (_dataGridShown && e.RowIndex == _lastTradeCellIndex)
                    {
                        e.CellStyle.BackColor = _options.PriceTradedBackgroundColor;
                        e.CellStyle.ForeColor = _options.PriceTradedTextColor;
                        _lastTradeCellIndexPrev = _lastTradeCellIndex;
                        _lastTradeCellIndex = -1;
                    }

                    // _statusBarPrice holds whichever price cell was formatted most recently.
                    _statusBarPrice = formattedValue;
                }
            }
            catch (FormatException)
            {
                // A FormatException leaves the raw value for the grid to format.
                e.FormattingApplied = false;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        #endregion
        #region COMBO BOX Handlers

        /// <summary>
        /// Method to handle the bid combo box change event.
        /// </summary>
        /// <param name="sender">
        /// Instance that raises the event.
        /// </param>
        /// <param name="e">
        /// EventArg from combo box handler.
        /// </param>
        private void ComboBoxBidSoundSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Nothing is sent unless the bid channel is non-negative and the device is open. A
                // null _soundOutputDevice throws here and is logged, and the pitch mode and
                // settings change after the block are then skipped.
                if (_noteChanBid >= 0 && _soundOutputDevice.IsOpen)  // midi effects enabled
                {
                    string alert;
                    bool isAlert = this.CheckIfAlertSound(comboBoxBidSound.SelectedItem.ToString(), out alert);

                    _tradeBidSoundIndex = GetProgram(comboBoxBidSound);
                    // A note-off for _notePitch is sent before the program change so that note
                    // does not keep sounding on the new instrument.
                    _soundOutputDevice.SendNoteOff(_noteChanBid, _notePitch, 0);
                    _soundOutputDevice.SendProgramChange(_noteChanBid, (Midi.Instrument)_tradeBidSoundIndex);

                    // With a null sender only the instrument is switched; the stored selection,
                    // alert index and preview are left as they were.
                    if (sender != null)
                    {
                        TradeBidSound = (string)comboBoxBidSound.SelectedItem;

                        // An alert item stores its note as _bidAlertIndex and, when sound is
                        // enabled, plays that note at once as a preview. Any other item sets
                        // _bidAlertIndex to -1 and schedules event tune 3.
                        if (isAlert)
                        {
                            _bidAlertIndex = AlertLookups[alert].Note;
                            if (_enableSound)
                            {
                                var note = new Midi.NoteOnOffMessage(
                                    _soundOutputDevice,
                                    _noteChanBid,
                                    (Midi.Pitch)AlertLookups[alert].Note,
                                    _options.GlobalVolume,
                                    _clock.Time,
                                    _clock,
                                    _noteDuration);
                                note.SendNow();
                            }
                        }
                        else
                        {
                            _bidAlertIndex = -1;
                            this.ScheduleEventTune(3);
                        }
                    }
                }

                // The pitch mode update and settings change run even when the audio block was
                // skipped.
                this.SetBidPitchMode();
                this.OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Determine if we're dealing with an alert sound
        /// </summary>
        /// <param name="comboBoxItem">
        /// String in combo box
        /// </param>
        /// <param name="alert">
        /// The alert.
        /// </param>
        /// <returns>
        /// Determined if alert sound
        /// </returns>
        private bool CheckIfAlertSound(string comboBoxItem, out string alert)
        {
            alert = "";
            try
            {
                // Only items starting with "**" can be alerts. Replace removes every "**", not
                // just the leading one, so "**Chime**" looks up "Chime".
                if (!comboBoxItem.StartsWith("**")) return false;

                alert = comboBoxItem.Replace("**", string.Empty);

                if (IsAlert(alert))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The raw item text is logged first so the failing entry can be identified next to
                // the exception.
                Logger.AddLog(LogEntryType.Error, comboBoxItem);
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }

            // Every path that is not a confirmed alert, including a caught exception, ends with an
            // empty alert name and false.
            alert = "";
            return false;
        }

        /// <summary>
        /// Determine if we're dealing with an alert sound
        /// </summary>
        /// <param name="alert">
        /// String in combo box
        /// </param>
        /// <returns>
        /// Determined if alert sound
        /// </returns>
        private static bool IsAlert(string alert)
        {
            try
            {
                // Any name that is a key of AlertLookups counts as an alert; lookup failures are
                // logged and reported as false.
                if (AlertLookups.ContainsKey(alert))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// Updates the ask sound.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxAskSoundSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Follows the bid handler's flow on the ask channel, storing _askAlertIndex and
                // scheduling event tune 7 for non-alert items.
                if (_noteChanAsk >= 0 && _soundOutputDevice.IsOpen)  // midi effects enabled
                {
                    string alert;
                    bool isAlert = this.CheckIfAlertSound(
                        comboBoxAskSound.SelectedItem.ToString(), out alert);

                    // Extract sound index
                    _tradeAskSoundIndex = GetProgram(comboBoxAskSound);

                    // Send change instruction
                    _soundOutputDevice.SendNoteOff(_noteChanAsk, _notePitch, 0);
                    _soundOutputDevice.SendProgramChange(_noteChanAsk, (Midi.Instrument)_tradeAskSoundIndex);

                    if (sender != null)
                    {
                        TradeAskSound = (string)comboBoxAskSound.SelectedItem;

                        if (isAlert)
                        {
                            _askAlertIndex = AlertLookups[alert].Note;
                            if (_enableSound)
                            {
                                var note = new Midi.NoteOnOffMessage(
                                    _soundOutputDevice,
                                    _noteChanAsk,
                                    (Midi.Pitch)AlertLookups[alert].Note,
                                    _options.GlobalVolume,
                                    _clock.Time,
                                    _clock,
                                    _noteDuration);
                                note.SendNow();
                            }
                        }
                        else
                        {
                            _askAlertIndex = -1;
                            this.ScheduleEventTune(7);
                        }
                    }
                }

                this.SetAskPitchMode();
                this.OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Updates the alert sound.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxAlertSoundSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Unlike the bid and ask handlers there is no null-sender check, so AlertSound and
                // the preview are updated on every call that reaches the device.
                if (_noteChanAlerts >= 0 && _soundOutputDevice.IsOpen)  // midi effects enabled
                {
                    string alert;
                    bool isAlert = this.CheckIfAlertSound(
                        comboBoxAlertSound.SelectedItem.ToString(), out alert);

                    // Extract sound index
                    _alertSoundIndex = GetProgram(comboBoxAlertSound);

                    // Send change instruction
                    _soundOutputDevice.SendNoteOff(_noteChanAlerts, _notePitch, 0);
                    // A program change is sent only for indexes up to 127, the highest MIDI
                    // program number. Larger values switch no instrument, but the alert logic
                    // below still runs.
                    if (_alertSoundIndex <= 127)
                    {
                        _soundOutputDevice.SendProgramChange(
                            _noteChanAlerts, (Midi.Instrument)_alertSoundIndex);
                    }

                    AlertSound = (string)comboBoxAlertSound.SelectedItem;
                    if (isAlert)
                    {
                        _alertAlertIndex = AlertLookups[alert].Note;
                        if (_enableSound)
                        {
                            var note = new Midi.NoteOnOffMessage(
                                _soundOutputDevice,
                                _noteChanAlerts,
                                (Midi.Pitch)AlertLookups[alert].Note,
                                _options.GlobalVolume,
                                _clock.Time,
                                _clock,
                                _noteDuration);
                            note.SendNow();
                        }
                    }
                    else
                    {
                        _alertAlertIndex = -1;
                        this.ScheduleEventTune(6);
                    }
                }

                this.OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Updates the scheduled event and settings changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxNoteIntervalSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxNoteInterval != null)
                {
                    // The selected position is cast straight to Midi.Interval, so item order must
                    // match the enum's values. With no selection, SelectedIndex is -1.
                    _interval = (Midi.Interval)comboBoxNoteInterval.SelectedIndex;
                    SoundInterval = comboBoxNoteInterval.Text;

                    this.ScheduleEventTune(4);
                }

                this.OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Updates the left speaker setting.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxLeftSpeakerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Both speaker handlers store the chosen item, call SpeakerSetup and raise an
                // untagged settings change.
                LeftSpeaker = (string)comboBoxLeftSpeaker.SelectedItem;
                SpeakerSetup();

                this.OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Updates the right speaker setting.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxRightSpeakerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RightSpeaker = (string)comboBoxRightSpeaker.SelectedItem;
                SpeakerSetup();

                this.OnSettingsChanged(new SettingsChangedEventArgs(string.Empty));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Updates the combo box settings list.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void ComboBoxSettingsMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The list is rebuilt on each click so it is current when opened.
                UpdateSettingsComboBoxList();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Updates the combo box value to point to the
        /// specified value in XmlSettings SettingsList.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxSettingsSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // This will act like a single setting action: Load ONLY
                SettingsHandler.DorvoLorSettingsClass psettings = SettingsHandler.XmlSettings;
                // Settings sets are matched by exact name against the selected item, and -1 means
                // no match.
                var index = psettings.SettingsList.FindIndex(x => x.SettingsName == (string)comboBoxSettings.SelectedItem);

                // Disallow workspace deletion
                if (comboBoxSettings.SelectedItem.ToString().Equals("Workspace"))
                {
                    // The set named Workspace cannot be saved over or deleted from here, while
                    // every other set enables both buttons.
                    buttonSave.Enabled = false;
                    buttonDelete.Enabled = false;
                }
                else
                {
                    buttonSave.Enabled = true;
                    buttonDelete.Enabled = true;
                }

                // Alert previews in the sound combo box handlers play only while _enableSound is
                // true, so any of those handlers that fire while the set is applied stay silent.
                _enableSound = false;

                if (index >= 0)
                {
                    SettingsHandler.SettingsCollection sc = psettings.SettingsList[index];
                    this.SetSettingsFromCollection(sc);
                    InitializeAudio();
                }
                else
                {
                    // A missing name is only logged; the ladder is still centered and sound
                    // re-enabled below.
                    Logger.AddLog(
                        LogEntryType.Error,
                        "Cannot find settings name: " + comboBoxSettings.SelectedItem);
                }

                this.CenterPitchLadder();

                _enableSound = true;
                _squawkActive = false;

                // "Multiple Finished" closes the batch opened by the "Multiple Start" tag from the
                // SelectedValueChanged handler.
                this.OnSettingsChanged(new SettingsChangedEventArgs("Multiple Finished"));
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Signals the start of a multiple settings change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxSettingsSelectedValueChanged(object sender, EventArgs e)
        {
            // Marks the start of a batch of setting changes that
            // ComboBoxSettingsSelectedIndexChanged ends with "Multiple Finished".
            this.OnSettingsChanged(new SettingsChangedEventArgs("Multiple Start"));
        }

        /// <summary>
        /// Updates the volume settings.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxVolumeModeSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedValue is cast to VolumeControlMode, and a null value throws and is
                // logged, leaving the option and volume settings as they were.
                _options.VolumeMode = (VolumeControlMode)comboBoxVolumeMode.SelectedValue;
                this.SetVolumeSettings();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #endregion

        #endregion
    }
}
