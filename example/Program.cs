// Does iikoFront's part: hands the plug-in a log on the console and the host's data, loads it, then unloads it.
// Arguments: terminal name, restaurant name, department code.
using System;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

PluginContext.Log = new PluginLog(Console.Out);
PluginContext.Operations = new PluginOperations
{
    Terminal = new Terminal { Id = Guid.NewGuid(), Name = args[0] },
    Restaurant = new Restaurant { Name = args[1], DepartmentCode = args[2] },
    DeliverySettings = "Delivery off",
    AgentId = Guid.NewGuid(),
    PointsOfSale = new[] { "POS 1" },
    TerminalSettings = "Default",
    TerminalsGroup = "Hall",
    DeliverySection = "Section 1",
};
// The constructor starts the plug-in as iikoFront's loading would, and Dispose stops it at once,
// so one run logs both start and stop.
new Plugin.EntryPoint().Dispose();
