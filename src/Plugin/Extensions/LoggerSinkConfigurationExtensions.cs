/*
 * Adds an IikoSink() step to Serilog configuration and registers the sink at Verbose, so events of
 * every level reach it.
 */
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;
using System;

namespace Plugin.Extensions
{
	public static class LoggerSinkConfigurationExtensions
	{
		public static LoggerConfiguration IikoSink(
	  this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null) =>
			loggerConfiguration.Sink(new IikoSink(formatProvider), LogEventLevel.Verbose);
	}
}
