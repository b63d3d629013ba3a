/*
 * Starts and stops a front-terminal plugin. The constructor sets up the Serilog logger and the
 * Ixtano and State plugin contexts, initializes the view session, then runs Ixtano.Main and
 * State.Main, which get the shared subscription stack. Any start-up exception is logged through
 * the host log and swallowed, so the plugin can stay loaded after starting only in part. Dispose
 * undoes this in reverse: it stops both mains, disposes the subscriptions, shuts down the view
 * session and flushes Serilog. Each teardown step has its own guard, so a failure in one does not
 * skip the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack, so Dispose releases subscriptions last-in-first-out, the reverse of the order
        /// they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;
        
        public EntryPoint()
        {

            subscriptions = new Stack<IDisposable>();
            try
            {
                // All start-up steps share one try block, so if initialization throws, the view
                // session and both Run calls are skipped.
                InitializeComponents();
                ViewSession.Initialize();
                Ixtano.Main.Run(subscriptions);
                State.Main.Run(subscriptions);

                ShowStartInfo();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void ShowStartInfo()
        {
            try
            {
                Serilog.Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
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
            // Assigning the static Serilog.Log.Logger sends every Serilog.Log call in the process,
            // such as the Warning in ShowStartInfo, to both the Sentry sink and IikoSink.
            Serilog.Log.Logger = new Serilog.LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.Release = Consts.ReleaseVersion;
                    item.Environment = Consts.ReleaseType;
                    item.MaxBreadcrumbs = 300;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    // Information-level events are kept only as breadcrumbs, and Warning and above
                    // are sent as Sentry events, so the start message in ShowStartInfo becomes an
                    // event.
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            // These host queries run while the logger is being configured; if one throws,
            // Serilog.Log.Logger is never replaced and the constructor's catch logs the error.
            var hostAgentId = PluginContext.Operations.GetHostAgentId();
            item.DefaultTags.Add("HostAgentId", hostAgentId.ToString());

            var hostTerminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", hostTerminal.Name);

            var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            item.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                // An InvalidComObjectException is ignored without logging; any other exception is
                // written to the host log, not to Serilog.
                Ixtano.Main.Stop();
            }
            catch (InvalidComObjectException){}
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            try
            {
                State.Main.Stop();
            }
            catch (InvalidComObjectException){}
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Pop runs before Dispose, so a throwing subscription is still removed and the loop
            // always ends once the stack is empty.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException){}
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushing comes after every teardown step, so any Serilog output from those steps is
            // still written before the sinks close.
            Serilog.Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
