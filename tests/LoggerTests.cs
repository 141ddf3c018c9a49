/*
 * Checks that both the uDTM and uDPI loggers write through a log4net file appender set up from a
 * temporary config file. The pattern prints the logger name before each message, so the assertions
 * show which name each call logged under. Each test reads the file only after resetting log4net,
 * which closes the appender.
 */
using System;
using System.IO;
using Xunit;

namespace DeviceSD3.Tests
{
    // log4net's configuration is global, so every logger test lives in this one class and runs in turn.
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance, removed in Dispose.
        /// </summary>
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _Config;

        public LoggerTests()
        {
            Directory.CreateDirectory(_Dir);
            _Config = Path.Combine(_Dir, "log4net.config");
            File.WriteAllText(_Config, "<log4net><appender name='File' type='log4net.Appender.FileAppender'>"
                + "<file type='log4net.Util.PatternString' value='%property{LogFile}'/>"
                + "<layout type='log4net.Layout.PatternLayout'><conversionPattern value='%logger %message%newline'/></layout>"
                + "</appender><root><level value='ALL'/><appender-ref ref='File'/></root></log4net>");
        }

        public void Dispose()
        {
            // Resetting first releases the log file so the folder can be deleted.
            log4net.LogManager.ResetConfiguration();
            Directory.Delete(_Dir, true);
        }

        private string Written(string file)
        {
            log4net.LogManager.ResetConfiguration();
            return File.ReadAllText(file);
        }

        [Fact]
        public void UdtmLoggerWritesToTheFileInItsFolder()
        {
            // The uDTM logger is expected to log under its file name.
            new uDTM.Common.Logger("udtm.log", _Dir, _Config).Info("udtm line");
            Assert.Contains("udtm.log udtm line", Written(Path.Combine(_Dir, "udtm.log")));
        }

        [Fact]
        public void UdpiLoggersWriteToTheConfiguredFile()
        {
            string file = Path.Combine(_Dir, "dpi.log");
            // Each log type becomes the logger name in the output, as "Application" and "Traffic"
            // show.
            uDPI.Log.ILogger log = new uDPI.Log.Logger(file, _Config, uDPI.Log.LogType.Application, uDPI.Log.LogType.Traffic);
            log.Info("app line");
            log.Error("traffic line", uDPI.Log.LogType.Traffic);
            new uDPI.Log.Logger("DPI", _Dir).Warning("factory line", uDPI.Log.LogType.Application);
            string text = Written(file);
            Assert.Contains("Application app line", text);
            Assert.Contains("Traffic traffic line", text);
            Assert.Contains("DPI factory line", text);
        }
    }
}
