/*
 * Checks the plugin against the FrontHost stub in three ways: loading and unloading it, the
 * Serilog sink that writes to iikoFront's log, and a warning forwarded to Sentry. xUnit builds a
 * fresh instance for each test. Its constructor captures the console and points Resto.Front.Api's
 * PluginContext at a stub host. Each test then compares the captured console text or a captured
 * Sentry event.
 */
using System;
using System.IO;
using Plugin.Extension;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    // One class, as the tests share static state; iikoFront's log is FrontHost's console log.
    public sealed class PluginTests
    {
        private readonly StringWriter output = new StringWriter();
        private readonly FrontHost.Program host = new FrontHost.Program(new[] { null, "Bar 1", "Cafe Braleria", "D-42" });

        public PluginTests()
        {
            Console.SetOut(output);
            // An empty reader makes ReadLine return null at once, so FrontHost.Main disposes the
            // plugin right after creating it.
            Console.SetIn(new StringReader(""));
            PluginContext.Log = host;
            PluginContext.Operations = host;
        }

        [Fact]
        public void HostLoadsAndUnloadsThePlugin()
        {
            FrontHost.Program.Main(new[] { typeof(EntryPoint).Assembly.Location, "Bar 1", "Cafe Braleria", "D-42" });
            Assert.Equal(@"INFO  Module ""Ixtano"" started
INFO  Module ""State"" started
WARN  Start project:""iiko-ixtano"", version:""0.5.50.3"", env:""official""
INFO  Module ""Ixtano"" stopped
INFO  Module ""State"" stopped
INFO  Plugin stopped.
", output.ToString());
        }

        [Fact]
        public void IikoSinkRoutesEachLevelToItsLogCall()
        {
            var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger();
            // The exception is never thrown, so it has no stack trace and prints as type and
            // message after the rendered "failed 7".
            logger.Error(new InvalidOperationException("boom"), "failed {Code}", 7);
            logger.Error("failed");
            logger.Information("done");
            logger.Warning("odd");
            Assert.Equal(@"ERROR failed 7 System.InvalidOperationException: boom
ERROR failed
INFO  done
WARN  odd
", output.ToString());
        }

        [Fact]
        public void WarningReachesSentryWithTheTerminalsTags()
        {
            SentryEvent captured = null;
            using (new EntryPoint())
            {
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
                {
                    captured = e;
                    // Returning null drops the event, so nothing leaves the process while the test
                    // still holds it.
                    return null;
                }));
                Log.Warning("Drawer {Drawer} open", 2);
            }

            Assert.Equal("Drawer 2 open", captured.Message.Message);
            // Warning is Serilog level 3, which the stub maps to SentryLevel 3 - 1, Warning; the
            // Information breadcrumb checked below gets 2 - 2, Info.
            Assert.Equal(SentryLevel.Warning, captured.Level);
            Assert.Equal("Bar 1", captured.Tags["TerminalName"]);
            Assert.Equal("Cafe Braleria", captured.Tags["RestaurantName"]);
            Assert.Equal("D-42", captured.Tags["DepartmentCode"]);
            Assert.Contains(captured.Breadcrumbs, crumb => crumb.Message == "Module \"State\" started" && crumb.Level == BreadcrumbLevel.Info);
        }
    }
}
