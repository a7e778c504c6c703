// Stand-in for iikoFront's plug-in API (Resto.Front.Api), which can't be had here: only what the plug-in calls.
// The host's part (the example or a test) sets PluginContext.Log and PluginContext.Operations.
// The licence check for the plug-in's module is iikoFront's: this stand-in makes none and passes none.
using System;
using System.IO;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static PluginLog Log { get; set; }
        public static PluginOperations Operations { get; set; }
    }

    public sealed class PluginLog
    {
        private readonly TextWriter writer;

        public PluginLog(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Info(string message) => Write("INFO " + message);
        public void Warn(string message) => Write("WARN " + message);
        public void Error(string message) => Write("ERROR " + message);
        public void Error(string message, Exception exception) => Write("ERROR " + message + " " + exception);

        private void Write(string line) => writer.WriteLine(line);
    }

    public sealed class PluginOperations
    {
        public Data.Organization.Terminal Terminal { get; set; }
        public Data.Organization.Restaurant Restaurant { get; set; }
        public object DeliverySettings { get; set; }
        public Guid AgentId { get; set; }
        public object PointsOfSale { get; set; }
        public object TerminalSettings { get; set; }
        public object TerminalsGroup { get; set; }
        public object DeliverySection { get; set; }

        public Data.Organization.Terminal GetHostTerminal() => Terminal;
        public Data.Organization.Restaurant GetHostRestaurant() => Restaurant;
        public object GetHostDeliverySettings() => DeliverySettings;
        public Guid GetHostAgentId() => AgentId;
        public object GetHostTerminalPointsOfSale() => PointsOfSale;
        public object GetHostTerminalSettings() => TerminalSettings;
        public object GetHostTerminalsGroup() => TerminalsGroup;
        public object GetDeliverySection() => DeliverySection;
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public sealed class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}

namespace Resto.Front.Api.Attributes.JetBrains
{
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
