/*
 * Writes a Serilog information entry naming the plug-in, taken from Consts, when the plug-in runs
 * and again when it stops.
 */
using System;
using System.Collections.Generic;
using Plugin.Extension;
using Serilog;

namespace Ixtano
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("Run plugin:{PluginName}", Consts.PluginName);
        }

        public static void Stop()
        {
            Log.Information("Stop plugin:{PluginName}", Consts.PluginName);
        }
    }
}
