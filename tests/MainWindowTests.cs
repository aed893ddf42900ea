using System.Windows.Forms;
using DorvoLor.Lib;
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
                Ui.Pump(200);

                var grid = Ui.Field<DataGridView>(form, "dataGridView1");
                Assert.Equal(new[] { "Price", "Equalizer", "Alert" },
                    new[] { grid.Columns["ColPrice"].DataPropertyName, grid.Columns["ColVol"].DataPropertyName, grid.Columns["ColAlert"].DataPropertyName });
                Assert.IsType<DataGridViewProgressColumn>(grid.Columns["ColVol"]);

                var tabs = Ui.Field<TabControl>(form, "tabHotkeys");
                var config = Ui.Field<TabPage>(form, "tabPageConfig");
                Assert.Same(tabs, config.Parent);
                Assert.True(config.Contains(Ui.Field<TrackBar>(form, "trackBarVolumeMin")));
                Assert.True(config.Contains(Ui.Field<TrackBar>(form, "trackBarGlobalVol")));

                Ui.Field<ToolStripMenuItem>(form, "AlwaysOnTopToolStripMenuItem").PerformClick();
                Assert.True(form.TopMost);
            });
        }
    }
}
