using System;
using System.Collections.Generic;

namespace Plugin.State
{
    internal static class Main
    {
        /// <summary>
        /// The module subscribes to no host notification yet, so nothing is pushed onto subscriptions.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions)
        {
            PluginContext.Log.Information("State module started.");
        }

        public static void Stop()
        {
            PluginContext.Log.Information("State module stopped.");
        }
    }
}
