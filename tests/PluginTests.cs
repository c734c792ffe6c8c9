/*
 * Each test installs a fresh stub host through Host and checks the exact lines its HostLog
 * recorded: start and stop with a terminal, start without one, and IikoSink's level mapping.
 */
using System;
using System.Globalization;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Sentry;
using Serilog;
using Xunit;

// One class: the tests share static state (PluginContext, Serilog.Log.Logger, SentrySdk) and so never run in parallel.
public class PluginTests
{
	/// <summary>
	/// Replaces both static host parts on each call, so a test sees only its own lines.
	/// </summary>
	private static HostLog Host(Terminal terminal)
	{
		PluginContext.Log = new HostLog();
		PluginContext.Operations = new HostOperations(terminal, new Restaurant { Name = "Sail Cafe", DepartmentCode = "D-042" });
		return PluginContext.Log;
	}

	[Fact]
	public void StartAndStop()
	{
		var log = Host(new Terminal { Id = Guid.NewGuid(), Name = "Front 1" });
		var plugin = new EntryPoint();
		Assert.Equal(new[] { "INFO SailPlay runs: project:\"iiko-sailplay\", version:\"10.12.6\", env:\"dev\", terminal:\"Front 1\"", "WARN Start project:\"iiko-sailplay\", version:\"10.12.6\", env:\"dev\"" }, log.Lines);
		Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
		plugin.Dispose();
		// GetRange(2, …) skips the two start lines, leaving only the lines logged by Dispose.
		Assert.Equal(new[] { "INFO SailPlay stopped: project:\"iiko-sailplay\"", "INFO Plugin stopped." }, log.Lines.GetRange(2, log.Lines.Count - 2));
	}

	[Fact]
	public void StartFailureIsLoggedAndStopStillRuns()
	{
		var log = Host(null);
		var plugin = new EntryPoint();
		plugin.Dispose();
		// A new NullReferenceException supplies the runtime's message text, and Dispose must still
		// log its stop line after the failed start.
		Assert.Equal(new[] { "ERROR " + new NullReferenceException().Message + " (NullReferenceException)", "INFO Plugin stopped." }, log.Lines);
	}

	[Fact]
	public void LogEventsAreRoutedByLevel()
	{
		var log = Host(null);
		// A comma decimal separator makes 1.5 render as 1,5 in the expected line.
		using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink(new NumberFormatInfo { NumberDecimalSeparator = "," }).CreateLogger())
		{
			logger.Error(new InvalidOperationException(), "failed {Value}", 1.5);
			logger.Error("error");
			logger.Information("info");
			logger.Verbose("verbose");
			logger.Debug("debug");
			logger.Warning("warning");
			logger.Fatal("fatal");
		}
		// Error becomes ERROR with the exception type in brackets, Information becomes INFO, and
		// every other level, Fatal included, becomes WARN.
		Assert.Equal(new[] { "ERROR failed 1,5 (InvalidOperationException)", "ERROR error", "INFO info", "WARN verbose", "WARN debug", "WARN warning", "WARN fatal" }, log.Lines);
	}
}
