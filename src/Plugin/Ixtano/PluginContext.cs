using Serilog;

namespace Plugin.Ixtano
{
    internal static class PluginContext
    {
        public static ILogger Log { get; private set; }

        /// <summary>
        /// Runs after the Serilog logger is set up: the module logs with its name as the context.
        /// </summary>
        public static void Initialize()
        {
            Log = Serilog.Log.ForContext(Serilog.Core.Constants.SourceContextPropertyName, "Ixtano");
        }
    }
}
