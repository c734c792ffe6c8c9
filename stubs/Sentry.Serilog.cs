// Sentry.Serilog (not served here): a small working replacement that hands on to the Sentry SDK.
using System;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
	public class SentrySerilogOptions : SentryOptions
	{
		/// <summary>
		/// Both levels default to Verbose here, unlike Sentry.Serilog's Information for breadcrumbs
		/// and Error for events, so options left unset pass every level.
		/// </summary>
		public LogEventLevel MinimumBreadcrumbLevel { get; set; }

		public LogEventLevel MinimumEventLevel { get; set; }
	}

	public sealed class SentrySink : ILogEventSink, IDisposable
	{
		private readonly SentrySerilogOptions options;
		private readonly IDisposable sdk;

		public SentrySink(SentrySerilogOptions options)
		{
			this.options = options;
			sdk = SentrySdk.Init(options);
		}

		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage();
			if (logEvent.Level >= options.MinimumEventLevel)
			{
				SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1) });
			}
			if (logEvent.Level >= options.MinimumBreadcrumbLevel)
			{
				SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Math.Max(-1, (int)logEvent.Level - 2));
			}
		}

		public void Dispose() => sdk.Dispose();
	}
}

namespace Serilog
{
	public static class SentrySinkExtensions
	{
		public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
		{
			var options = new SentrySerilogOptions();
			configure(options);
			return loggerConfiguration.Sink(new SentrySink(options));
		}
	}
}
