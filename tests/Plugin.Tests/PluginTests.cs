/*
 * Runs the plug-in's EntryPoint against the stubbed host and checks the text it writes: the
 * constructor points PluginContext.Log at a StringWriter, then each test either sets
 * PluginContext.Operations or builds its own Serilog logger.
 */
using System;
using System.Globalization;
using System.IO;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    // PluginContext and Serilog's Log are static: xunit runs the tests of one class one after another.
    public class PluginTests
    {
        /// <summary>
        /// xunit makes a new class instance for each test, so each test reads only the lines
        /// written during it.
        /// </summary>
        private readonly StringWriter log = new StringWriter();

        public PluginTests()
        {
            PluginContext.Log = new PluginLog(log);
        }

        /// <summary>
        /// Only the terminal, restaurant and agent id are set, and the other host values stay null.
        /// </summary>
        private static PluginOperations Host(Restaurant restaurant) => new PluginOperations
        {
            Terminal = new Terminal { Id = Guid.NewGuid(), Name = "Bar 2" },
            Restaurant = restaurant,
            AgentId = Guid.NewGuid(),
        };

        [Fact]
        public void StartWritesDeviceInformationAndStopEndsTheLog()
        {
            PluginContext.Operations = Host(new Restaurant { Name = "Cafe Lira", DepartmentCode = "D-07" });

            // Disposing right after construction puts both the start lines and the stop line in
            // the log, so EndsWith can check that the stop line comes last.
            new EntryPoint().Dispose();

            var text = log.ToString();
            Assert.Contains("WARN Start project:\"iiko-ixtano\", version:\"0.5.30\", env:\"dev\"", text);
            Assert.Contains("Name: \"Bar 2\" }", text);
            Assert.Contains("Restaurant { Name: \"Cafe Lira\", DepartmentCode: \"D-07\" }", text);
            Assert.EndsWith("INFO Plugin stopped." + Environment.NewLine, text);
        }

        [Fact]
        public void StartOnHostWithoutRestaurantWritesErrorAndGoesOn()
        {
            PluginContext.Operations = Host(null);

            // There is no Dispose here: the test expects the constructor to log the failure and
            // return without throwing.
            new EntryPoint();

            var text = log.ToString();
            Assert.StartsWith("ERROR Object reference not set", text);
            Assert.Contains("NullReferenceException", text);
            Assert.DoesNotContain("Terminal:", text);
        }

        [Fact]
        public void IikoSinkWritesEachLevelToItsMethodWithTheGivenFormat()
        {
            var exception = new InvalidOperationException("boom");
            // Verbose lets the Debug call reach the sink, and the German culture renders 1.5 as
            // 1,5.
            using (var logger = new LoggerConfiguration().MinimumLevel.Verbose()
                                   .WriteTo.IikoSink(CultureInfo.GetCultureInfo("de-DE")).CreateLogger())
            {
                logger.Error(exception, "Failed {Value}", 1.5);
                logger.Error("Error");
                logger.Information("Info");
                logger.Debug("Debug");
            }

            // The test expects Debug to come out as WARN. The exception is never thrown, so it has
            // no stack trace and its text stays on one line. RemoveEmptyEntries drops the empty
            // piece after the last newline.
            Assert.Equal(
                new[] { "ERROR Failed 1,5 " + exception, "ERROR Error", "INFO Info", "WARN Debug" },
                log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
