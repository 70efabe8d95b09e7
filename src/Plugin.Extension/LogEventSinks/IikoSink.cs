/*
 * Serilog sink that renders each event's message with the given format provider and writes it to
 * the host's PluginContext.Log, choosing Error, Info or Warn by event level.
 */
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.Extension.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(_formatProvider);

            // Only Error events that carry an exception pass it on to the host log; an Error
            // without one falls to the next branch.
            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(message, logEvent.Exception);
            }
            else if (logEvent.Level == LogEventLevel.Error)
            {
                PluginContext.Log.Error(message);
            }
            else if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(message);
            }
            else
            {
                // Every other level, including Verbose, Debug, Warning and Fatal, is written as a
                // warning.
                PluginContext.Log.Warn(message);
            }
        }
    }
}
