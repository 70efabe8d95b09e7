/*
 * Sets up the plugin's logging and starts its modules, then tears them down in reverse when
 * disposed. The constructor builds the Serilog logger, initializes the view session and both
 * plugin contexts, then runs the Ixtano and State modules. Both modules receive a shared stack and
 * push their disposable subscriptions onto it. Dispose stops both modules, pops and disposes every
 * subscription, shuts down the view session and flushes Serilog. A startup exception is written to
 * the host log instead of being thrown, so the steps after the failing one do not run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Plugin.Extension;
using Serilog;
using Sentry.Serilog;
using Awesome.Iiko.ViewSession;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Ixtano.Main.Run and State.Main.Run fill this stack, and Dispose empties it, so the
        /// subscription added last is released first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            try
            {
                // Runs first because ShowStartInfo writes through Log, which only has its sinks
                // once InitializeComponents has built the logger.
                InitializeComponents();
                ViewSession.Initialize();
                Ixtano.Main.Run(subscriptions);
                State.Main.Run(subscriptions);
                ShowStartInfo();
            }
            catch (Exception e)
            {
                // Uses the host log rather than Serilog because the Serilog logger may not exist
                // yet if startup failed early.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void ShowStartInfo()
        {
            try
            {
                // Logged at Warning so it meets the Sentry MinimumEventLevel below and is sent as
                // an event, not only as a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                            Consts.ProjectName,
                            Consts.ReleaseVersion,
                            Consts.ReleaseType);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Ixtano.PluginContext.Initialize();
            State.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Every event carries project, source, release version and release type properties,
            // and goes to both the Sentry sink and the iiko sink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = "https://public-key@sentry.example/1";
                    options.SendDefaultPii = true;
                    options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 300;
                    options.Environment = Consts.ReleaseType;
                    options.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs, up to 300 of them. Only
                    // Warning and above become Sentry events.
                    options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    // Reads host terminal data while the logger is being built, so
                    // PluginContext.Operations must already be usable at that point.
                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions options)
        {
            // The null-conditional calls mean a missing terminal, group or restaurant still adds
            // its tags, with null values, instead of throwing.
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal?.Name);

            var terminalsGroup = PluginContext.Operations.GetHostTerminalsGroup();
            options.DefaultTags.Add("TerminalsGroupId", terminalsGroup?.Id.ToString());
            options.DefaultTags.Add("TerminalsGroupName", terminalsGroup?.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant?.Name);
            options.DefaultTags.Add("DepartmentCode", restaurant?.DepartmentCode);
            options.DefaultTags.Add("CompanyName", restaurant?.CompanyName);
            options.DefaultTags.Add("DepartmentId", restaurant?.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // Each cleanup step has its own try, so one failure does not skip the others. An
                // InvalidComObjectException is swallowed without logging.
                Ixtano.Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            try
            {
                State.Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // The loop pops until the stack is empty, which disposes subscriptions in reverse
            // order of registration. A failing Dispose is logged and the loop goes on to the next
            // one.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                    // silence
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                } 
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushed last so that messages written during shutdown still reach the sinks. The
            // final message goes through the host log, which is not affected by closing Serilog.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
