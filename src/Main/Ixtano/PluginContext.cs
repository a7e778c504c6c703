/*
 * Writes one Serilog information entry naming the plug-in on initialization.
 */
using Plugin.Extension;
using Serilog;

namespace Ixtano
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("Initialize plugin:{PluginName}", Consts.PluginName);
        }
    }
}
