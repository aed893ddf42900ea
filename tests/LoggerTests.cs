/*
 * Writes an info line and an error with its exception through the logger, then finds both in the
 * log file under the user's Personal folder.
 */
using System;
using System.IO;
using System.Reflection;
using DorvoLor.Logger.Logging;
using Xunit;

namespace DorvoLor.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void AddLogAppendsTextAndExceptionToTheDorvoLorLog()
        {
            // A new GUID ties the lines to this run, since the file also holds entries from
            // earlier runs.
            var marker = Guid.NewGuid().ToString();
            var logger = new SimpleLogger();
            logger.AddLog(LogEntryType.Info, "text " + marker);
            logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), new InvalidOperationException("boom " + marker));

            var log = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DorvoLor", "DorvoLor.log"));
            Assert.Contains("Info\ttext " + marker, log);
            Assert.Contains("Error\tDorvoLor.Tests.LoggerTests.AddLogAppendsTextAndExceptionToTheDorvoLorLog: System.InvalidOperationException: boom " + marker, log);
        }
    }
}
