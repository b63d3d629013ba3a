/*
 * Keeps a logger tagged Module = State, built from Serilog's global logger as it stands when
 * Initialize runs; Log is null until then.
 */
using Serilog;

namespace Plugin.State
{
    public static class PluginContext
    {
        public static ILogger Log { get; private set; }

        public static void Initialize()
        {
            Log = Serilog.Log.ForContext("Module", "State");
        }
    }
}
