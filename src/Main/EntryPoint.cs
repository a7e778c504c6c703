/*
 * Starts a front-terminal plugin and tears it down again. The constructor sets up Serilog, which
 * writes both to Sentry and to a host sink. It then initializes the Ixtano context and the view
 * session, and starts Ixtano.Main, which fills a shared stack with subscriptions. Finally it logs
 * details about the host device. Dispose undoes these steps in reverse order and closes the logger
 * last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Resto.Front.Api.Data.Organization;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Log = Serilog.Log;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Ixtano.Main.Run pushes into this stack. Dispose pops it, so the subscription registered
        /// last is released first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // The steps must run in this order, because later steps log through the Serilog logger
            // configured first. An exception in any step skips the remaining steps but is only
            // logged, so construction still completes.
            try
            {
                InitializeComponents();
                Awesome.Iiko.ViewSession.ViewSession.Initialize();
                Ixtano.Main.Run(subscriptions);
                ShowCashRegisterData();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void ShowCashRegisterData()
        {
            try
            {
                // Warning level is used so these startup lines reach the Sentry MinimumEventLevel
                // and are sent as events, not only kept as breadcrumbs.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                            Consts.ProjectName,
                            Consts.ReleaseVersion,
                            Consts.ReleaseType);
                var terminal = PluginContext.Operations.GetHostTerminal();
                var restaurant = PluginContext.Operations.GetHostRestaurant();
                var delivery = PluginContext.Operations.GetHostDeliverySettings();
                var agentId = PluginContext.Operations.GetHostAgentId();
                var points = PluginContext.Operations.GetHostTerminalPointsOfSale();
                var hostTerminalSettings = PluginContext.Operations.GetHostTerminalSettings();
                var hostTerminalsGroup = PluginContext.Operations.GetHostTerminalsGroup();
                var deliverySection = PluginContext.Operations.GetDeliverySection();
                // The @ in each placeholder makes Serilog destructure the object into its
                // properties instead of calling ToString on it.
                Log.Warning(
                    "Информация об устрйостве:\n" +
                    " Terminal: {@Terminal}\n" +
                    " Restaurant: {@Restaurant}\n" +
                    " DeliverySettings: {@DeliverySettings}\n" +
                    " HostAgentId: {HostAgentId}\n" +
                    " PointOfSales: {@PointOfSales}\n" +
                    " HostTerminalSettings: {@HostTerminalSettings}\n" +
                    " TerminalsGroup: {@TerminalsGroup}\n" +
                    " RestaurantSection: {@RestaurantSection}",
                    terminal,
                    restaurant,
                    delivery,
                    agentId,
                    points,
                    hostTerminalSettings,
                    hostTerminalsGroup,
                    deliverySection);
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
        }

        private static void InitializeLogger()
        {
            // Serilog's default minimum level is Information, so Debug and Verbose events are
            // dropped before they reach either sink.
            Log.Logger = new LoggerConfiguration()
                         .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                         .Enrich.WithProperty("SourceName", Consts.SourceName)
                         .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                         .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                         .WriteTo.Sentry(item =>
                         {
                             item.Dsn = "https://00000000000000000000000000000000@sentry.example/1";
                             item.SendDefaultPii = true;
                             item.StackTraceMode = StackTraceMode.Enhanced;
                             item.MaxBreadcrumbs = 300;
                             item.Environment = Consts.ReleaseType;
                             item.Release = Consts.ReleaseVersion;
                             // With these two levels, Information events are only recorded as
                             // breadcrumbs, up to 300 per event. Warning and above become Sentry
                             // events that carry those breadcrumbs.
                             item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                             item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                             // DefaultTags is a dictionary, so Add throws on a duplicate key.
                             // These four keys and the five added by AddIikoTags must stay
                             // distinct.
                             item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                             item.DefaultTags.Add("SourceName", Consts.SourceName);
                             item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                             item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                             AddIikoTags(item);
                         })
                         .WriteTo.IikoSink()
                         .CreateLogger();
        }

        /// <summary>
        /// Queries the host terminal while the Sentry options are configured, so the tags describe
        /// the terminal as it was when the logger was built. They are attached to every Sentry
        /// event.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var hostAgentId = PluginContext.Operations.GetHostAgentId();
            item.DefaultTags.Add("HostAgentId", hostAgentId.ToString());

            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Releases resources in the reverse order of construction: Ixtano.Main first, then its
        /// subscriptions, then the view session, then the logger.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Ixtano.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each subscription is disposed in its own try block, so one failure does not prevent
            // the rest from being released. InvalidComObjectException is ignored without logging,
            // as it is for Stop.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                Awesome.Iiko.ViewSession.ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushes any buffered events to the sinks. The final message goes to
            // PluginContext.Log because the Serilog logger is closed at this point.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
