/*
 * Tests play the host for the plug-in's EntryPoint. PlayHost sets the host's static
 * PluginContext.Log and Operations; each test then creates EntryPoint and checks what reached
 * HostLog or what Sentry captured. HostLog records every call as a level, message and exception
 * tuple, so assertions can compare single calls or whole sequences. Host answers the three lookups
 * from fixed HostObject records, or null. Because this state is static, PlayHost has to run before
 * new EntryPoint in each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Plugin.Extension;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    // One class, so that no two tests run in parallel: Serilog's Log.Logger and the Sentry SDK are static.
    // Each test plays the host after its licence check has passed.
    public class EntryPointTests
    {
        private sealed class HostLog : ILog
        {
            /// <summary>
            /// Calls keep their order of arrival: the stop test reads the last three, and the sink
            /// test compares the full list.
            /// </summary>
            public readonly List<(string Level, string Message, Exception Exception)> Calls = new();
            public void Info(string message) => Calls.Add(("Info", message, null));
            public void Warn(string message) => Calls.Add(("Warn", message, null));
            public void Error(string message) => Calls.Add(("Error", message, null));
            public void Error(string message, Exception exception) => Calls.Add(("Error", message, exception));
        }

        /// <summary>
        /// A single record implements all three host interfaces, so one type serves as terminal,
        /// group or restaurant; fields a role doesn't use keep null or default.
        /// </summary>
        private sealed record HostObject(Guid Id, string Name, string DepartmentCode = null, string CompanyName = null, Guid DepartmentId = default)
            : ITerminal, ITerminalsGroup, IRestaurant;

        private sealed record Host(HostObject Terminal, HostObject Group, HostObject Restaurant) : IOperationService
        {
            public ITerminal GetHostTerminal() => Terminal;
            public ITerminalsGroup GetHostTerminalsGroup() => Group;
            public IRestaurant GetHostRestaurant() => Restaurant;
        }

        /// <summary>
        /// The restaurant's Id is Guid.Empty; the tags test compares only its DepartmentId, which
        /// is a fresh Guid.
        /// </summary>
        private static readonly Host Front = new(
            new HostObject(Guid.NewGuid(), "Bar terminal"),
            new HostObject(Guid.NewGuid(), "Hall"),
            new HostObject(Guid.Empty, "Corner Bistro", "D-7", "Bistro Ltd", Guid.NewGuid()));

        private static HostLog PlayHost(IOperationService operations)
        {
            var log = new HostLog();
            PluginContext.Log = log;
            PluginContext.Operations = operations;
            return log;
        }

        /// <summary>
        /// A successful start must log both modules' start lines and a Warn naming project, version
        /// and environment, with no Error call at all.
        /// </summary>
        private static void AssertStarted(HostLog log)
        {
            Assert.Contains(("Info", "Ixtano module started.", null), log.Calls);
            Assert.Contains(("Info", "State module started.", null), log.Calls);
            Assert.Contains(("Warn", "Start project:\"iiko-ixtano\", version:\"0.5.1.128\", env:\"dev\"", null), log.Calls);
            Assert.DoesNotContain(log.Calls, call => call.Level == "Error");
        }

        [Fact]
        public void StartRunsBothModulesAndLogsStartInfo()
        {
            var log = PlayHost(Front);
            using (new EntryPoint())
            {
                AssertStarted(log);
            }
        }

        [Fact]
        public void StartCompletesWhenHostAnswersNull()
        {
            // All three lookups answer null here, and the start is expected to log exactly as with
            // a full host.
            var log = PlayHost(new Host(null, null, null));
            using (new EntryPoint())
            {
                AssertStarted(log);
            }
        }

        [Fact]
        public void FailingStartStepIsLoggedAndStartsNoModule()
        {
            // With Operations null, the start must fail in one step: exactly one Error call
            // carrying a NullReferenceException, and no module start lines.
            var log = PlayHost(null);
            new EntryPoint();
            var call = Assert.Single(log.Calls);
            Assert.Equal("Error", call.Level);
            Assert.IsType<NullReferenceException>(call.Exception);
        }

        [Fact]
        public void WarningReachesSentryTaggedWithHostAndEarlierInformationAsBreadcrumb()
        {
            PlayHost(Front);
            using (new EntryPoint())
            {
                var events = new List<SentryEvent>();
                // The processor collects each event and returns null, so Sentry drops it instead
                // of sending it, and the test still sees what would have gone out.
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e => { events.Add(e); return null; }));
                Log.Information("Order opened");
                // Information is expected to stay a breadcrumb and Warning to become the single
                // event, carrying the earlier message with it.
                Log.Warning("Order stuck");

                var reported = Assert.Single(events);
                Assert.Equal("Order stuck", reported.Message.Message);
                Assert.Contains(reported.Breadcrumbs, crumb => crumb.Message == "Order opened");
                var tags = new Dictionary<string, string>
                {
                    ["TerminalId"] = Front.Terminal.Id.ToString(),
                    ["TerminalName"] = "Bar terminal",
                    ["TerminalsGroupId"] = Front.Group.Id.ToString(),
                    ["TerminalsGroupName"] = "Hall",
                    ["RestaurantName"] = "Corner Bistro",
                    ["DepartmentCode"] = "D-7",
                    ["CompanyName"] = "Bistro Ltd",
                    ["DepartmentId"] = Front.Restaurant.DepartmentId.ToString(),
                };
                Assert.All(tags, tag => Assert.Equal(tag.Value, reported.Tags[tag.Key]));
            }
        }

        [Fact]
        public void StopStopsModulesThenLoggerLast()
        {
            var log = PlayHost(Front);
            // The warning after Dispose must not appear among the last three messages, so nothing
            // may reach the host log after "Plugin stopped.".
            new EntryPoint().Dispose();
            Log.Warning("After stop");

            Assert.Equal(
                new[] { "Ixtano module stopped.", "State module stopped.", "Plugin stopped." },
                log.Calls.Select(call => call.Message).TakeLast(3));
        }

        [Fact]
        public void IikoSinkKeepsErrorAndInformationAndWarnsTheRest()
        {
            var log = PlayHost(null);
            var exception = new InvalidOperationException();
            // The de-DE culture makes the sink render 1.5 as "1,5".
            using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink(new CultureInfo("de-DE")).CreateLogger())
            {
                logger.Error(exception, "failed");
                logger.Error("failed alone");
                logger.Information("{Amount}", 1.5);
                logger.Verbose("verbose");
                logger.Debug("debug");
                logger.Warning("warning");
                logger.Fatal("fatal");
            }

            // Error keeps its exception and Information maps to Info; Verbose, Debug, Warning and
            // Fatal all arrive as Warn.
            Assert.Equal(new (string, string, Exception)[]
            {
                ("Error", "failed", exception),
                ("Error", "failed alone", null),
                ("Info", "1,5", null),
                ("Warn", "verbose", null),
                ("Warn", "debug", null),
                ("Warn", "warning", null),
                ("Warn", "fatal", null),
            }, log.Calls);
        }
    }
}
