/*
 * Runs the licence check that the host starts with its window until it completes, and calls the
 * window's private hooks directly. It checks that a refused check leaves the licence unlicensed,
 * marks the title and turns off the features the licence reserves.
 */
using System.Reflection;
using System.Windows.Forms;
using DorvoLor.Lib;
using DorvoLor.Wrapper;
using ZenvoRix.InstallKey.Common;
using Xunit;

namespace DorvoLor.Tests
{
    public class LicenceTests
    {
        private static object PsLicense(string property)
        {
            // Reads a static property of PsLicense by name, through the assembly that holds
            // MainForm.
            return typeof(MainForm).Assembly.GetType("DorvoLor.Lib.PsLicense").GetProperty(property).GetValue(null);
        }

        [Fact]
        public void TheCheckStartedWithTheWindowEndsRefusedAndLeavesTheLicenceUnlicensed()
        {
            // MessageBoxes is static and shared across tests, so clearing it keeps earlier tests'
            // boxes out of the Contains check below.
            Ui.MessageBoxes.Clear();
            Ui.Run(() =>
            {
                var host = new Host();
                host.Initialize(0.25, 4500, "ES 12-25", new Host.DorvoLorSettings());
                host.Show();
                var form = host.Instance;

                // Pumps so the check's completion can run on the window thread; it gives up after
                // ten seconds.
                Assert.True(Ui.PumpUntil(() => Ui.Field<bool>(form, "_licensingComplete")));
                Assert.NotEqual(1, (int)PsLicense("Status"));
                Assert.False((bool)PsLicense("Licensed"));
                Assert.Equal("ES 12-25 (License Invalid)", form.Text);
                Assert.Contains(Ui.MessageBoxes, m => m.StartsWith("Cannot connect to server to validate your DorvoLor license."));
            });
        }

        [Fact]
        public void AnEmptyInstallationKeyIsRefusedWithTen()
        {
            var verify = typeof(License).GetMethod("VerifyInstallKey", BindingFlags.NonPublic | BindingFlags.Instance);

            // Invoke returns the int boxed, and Assert.Equal compares the two boxed values.
            Assert.Equal(10, verify.Invoke(new License(), new object[] { null, "" }));
        }

        [Fact]
        public void SetInfoWithARefusalMarksTheTitleAndDisablesSquawk()
        {
            Ui.Run(() =>
            {
                var form = new MainForm { Text = "ES 12-25" };
                form.Show();
                var squawk = Ui.Field<ToolStripMenuItem>(form, "SquawkModeToolStripMenuItem");
                Assert.True(squawk.Enabled);

                typeof(MainForm).GetMethod("SetInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { (int)EnumValidationStatus.Failed });

                Assert.Equal("ES 12-25 (License Invalid)", form.Text);
                Assert.False(squawk.Enabled);
                Assert.Equal(SquawkMode.Off, Ui.Field<UserOptions>(form, "_options").Squawk);
            });
        }
    }
}
