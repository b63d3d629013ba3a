/*
 * Logs start and stop through PluginContext.Log, whose Module property fills {Module}, so
 * PluginContext.Initialize must run before Run or Stop.
 */
using System;
using System.Collections.Generic;

namespace Plugin.State
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            PluginContext.Log.Information("Module {Module} started");
        }

        public static void Stop()
        {
            PluginContext.Log.Information("Module {Module} stopped");
        }
    }
}
