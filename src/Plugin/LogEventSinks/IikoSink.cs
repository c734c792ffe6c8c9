/*
 * Forwards Serilog events to the host plugin log. Error maps to Error, passing the exception when
 * there is one, and Information maps to Info. Every other level, including Debug, Verbose and
 * Fatal, falls through to Warn.
 */
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.LogEventSinks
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
			var renderMessage = logEvent.RenderMessage(_formatProvider);
			if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
			{
				PluginContext.Log.Error(renderMessage, logEvent.Exception);
			}
			else if (logEvent.Level == LogEventLevel.Error)
			{
				PluginContext.Log.Error(renderMessage);
			}
			else if (logEvent.Level == LogEventLevel.Information)
			{
				PluginContext.Log.Info(renderMessage);
			}
			else
			{
				PluginContext.Log.Warn(renderMessage);
			}
		}
	}
}
