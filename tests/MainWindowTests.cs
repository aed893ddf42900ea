/*
 * Checks the main window itself: its ladder columns, its config tab and a menu handler. It also
 * covers price formatting under a comma culture, repainting of the bar cell, reading a control
 * from another thread and cancelling the colour editor. Each test runs inside Ui.Run on an STA
 * thread of its own, and tests that build a Host close it through HostTests.Close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DorvoLor.Lib;
using DorvoLor.Wrapper;
using Xunit;

namespace DorvoLor.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void TheProgramsWindowHasItsLadderColumnsConfigControlsAndWiredMenus()
        {
            Ui.Run(() =>
            {
                var form = new MainForm();
                form.Show();
                // Lets the window handle the messages of being shown before its fields are read.
                Ui.Pump(200);

                var grid = Ui.Field<DataGridView>(form, "dataGridView1");
                Assert.Equal(new[] { "Price", "Equalizer", "Alert" },
                    new[] { grid.Columns["ColPrice"].DataPropertyName, grid.Columns["ColVol"].DataPropertyName, grid.Columns["ColAlert"].DataPropertyName });
                Assert.IsType<DataGridViewProgressColumn>(grid.Columns["ColVol"]);

                var tabs = Ui.Field<TabControl>(form, "tabControlMain");
                var config = Ui.Field<TabPage>(form, "tabPageConfig");
                Assert.Same(tabs, config.Parent);
                Assert.True(config.Contains(Ui.Field<TrackBar>(form, "trackBarVolumeMin")));
                Assert.True(config.Contains(Ui.Field<TrackBar>(form, "trackBarGlobalVol")));

                Ui.Field<ToolStripMenuItem>(form, "AlwaysOnTopToolStripMenuItem").PerformClick();
                Assert.True(form.TopMost);
            });
        }

        [Fact]
        public void WithACommaDecimalTheLadderShowsItsPricesWithACommaOnly()
        {
            Ui.Run(() =>
            {
                // Set on Run's own thread, so the culture ends with that thread and reaches no
                // other test.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var host = new Host();
                host.Initialize(0.25, 4500, "ES 12-25", new Host.DorvoLorSettings());
                var grid = Ui.Field<DataGridView>(host.Instance, "dataGridView1");

                // The ladder opened at 4500 with a 0.25 tick holds one row at 4500.25; Single
                // throws if there is none or more than one.
                var shown = (string)grid.Rows.Cast<DataGridViewRow>().Single(x => (double)x.Cells["ColPrice"].Value == 4500.25).Cells["ColPrice"].FormattedValue;

                Assert.EndsWith("0,25", shown);
                // In de-DE '.' is the group separator, so this also rules out 4.500,25.
                Assert.DoesNotContain(".", shown);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void ALadderBarThatShrinksLeavesTheCellsBackgroundBehind()
        {
            Ui.Run(() =>
            {
                var host = new Host();
                host.Initialize(0.25, 4500, "ES 12-25", new Host.DorvoLorSettings());
                var grid = Ui.Field<DataGridView>(host.Instance, "dataGridView1");
                var cell = grid.Rows[0].Cells["ColVol"];
                var style = cell.InheritedStyle;
                var bounds = new Rectangle(0, 0, 100, 20);
                var paint = typeof(DataGridViewProgressCell).GetMethod("Paint", BindingFlags.Instance | BindingFlags.NonPublic);

                using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
                using (var g = Graphics.FromImage(bitmap))
                {
                    // A full bar, then one a tenth as long, painted as the grid repaints the cell.
                    foreach (var value in new[] { 100, 10 })
                    {
                        var bar = new MainForm.AnimationCell { Mode = MainForm.EqualizerMode.Equalizer, AnimationValue = value, AnimationBarColor = Color.Blue };
                        // Both values paint into one bitmap with the same bounds, as repeated grid
                        // repaints of one cell would.
                        paint.Invoke(cell, new object[] { g, bounds, bounds, 0, DataGridViewElementStates.None, bar, null, "", style, new DataGridViewAdvancedBorderStyle(), DataGridViewPaintParts.All });
                    }

                    // x = 60 lies inside the full bar but past the tenth-length one, so it shows
                    // whether the second paint covered the old bar with the background.
                    Assert.Equal(style.BackColor.ToArgb(), bitmap.GetPixel(60, 10).ToArgb());
                }
                HostTests.Close(host);
            });
        }

        [Fact]
        public void SafeValueGivesAnotherThreadTheSelectedIndex()
        {
            Ui.Run(() =>
            {
                var form = new MainForm();
                form.Show();
                var box = Ui.Field<ComboBox>(form, "comboBoxRightSpeaker");
                // Reading Handle creates the box's window before another thread asks for its
                // value.
                Assert.NotEqual(IntPtr.Zero, box.Handle);
                box.Items.AddRange(new object[] { "Bid", "Ask" });
                box.SelectedIndex = box.Items.Count - 1;

                var read = Task.Run(() => form.SafeValue(box));

                // Pumping instead of waiting on Result lets any call SafeValue marshals to this
                // thread run; blocking here could stall both threads.
                Assert.True(Ui.PumpUntil(() => read.IsCompleted));
                Assert.Equal(box.Items.Count - 1, read.Result);
            });
        }

        [Fact]
        public void CancellingTheOptionsColourDialogKeepsTheColour()
        {
            Ui.Run(() =>
            {
                var options = new UserOptions { BackgroundColor = Color.Red };
                var editor = (UITypeEditor)TypeDescriptor.GetProperties(options)["BackgroundColor"].GetEditor(typeof(UITypeEditor));
                // Registered before EditValue, which blocks in the dialog's modal loop; the
                // WinForms timer still ticks there and cancels the Color dialog.
                Ui.OnForm("Color", dialog => dialog.DialogResult = DialogResult.Cancel);

                Assert.Equal(Color.Red, editor.EditValue(null, null, options.BackgroundColor));
            });
        }
    }
}
