/*
 * Starts and stops the plugin inside the iiko front host. The constructor configures Serilog,
 * initializes the plugin context and view session, then passes a shared subscription stack to
 * Main.Run. Dispose tears these down in roughly the reverse order. Any startup exception is caught
 * and written to the host log, so construction itself never throws to the host.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Serilog;
using PluginContext = Resto.Front.Api.PluginContext;

#endregion

namespace Plugin
{
	[PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
	public sealed class EntryPoint : IFrontPlugin
	{
		/// <summary>
		/// Main.Run fills this stack and Dispose empties it, so items are disposed in the reverse
		/// of the order they were pushed.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions;

		public EntryPoint()
		{
			subscriptions = new Stack<IDisposable>();
			try
			{
				// Runs before ViewSession and Main so the Serilog logger already exists when they
				// log.
				InitializeComponents();
				ViewSession.Initialize();
				Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
				Serilog.Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
			}
			catch (Exception ex)
			{
				// Writes to the host log rather than Serilog, because Serilog may not be
				// configured if InitializeLogger itself threw.
				PluginContext.Log.Error(ex.Message, ex);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();
			SailPlay.PluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			Serilog.Log.Logger =
				new Serilog.LoggerConfiguration()
					.Enrich.WithProperty("ProjectName", Consts.ProjectName)
					.Enrich.WithProperty("SourceName", Consts.SourceName)
					.Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
					.Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
					.WriteTo.Sentry(options =>
					{
						options.Dsn = Consts.SentryDsn;
						options.SendDefaultPii = true;
						options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
						options.MaxBreadcrumbs = 100;
						options.Environment = Consts.ReleaseType;
						options.Release = Consts.ReleaseVersion;
						options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
						// Information events are kept only as breadcrumbs, while Warning and above
						// are sent as events, so the startup Warning reaches Sentry.
						options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
						options.DefaultTags.Add(nameof(Consts.ProjectName), Consts.ProjectName);
						options.DefaultTags.Add(nameof(Consts.SourceName), Consts.SourceName);
						options.DefaultTags.Add(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion);
						options.DefaultTags.Add(nameof(Consts.ReleaseType), Consts.ReleaseType);
						AddIikoTags(options);
					}).WriteTo.IikoSink()
					.CreateLogger();
		}

		/// <summary>
		/// Tags every reported event with the host terminal and restaurant, so reports can be
		/// traced to a site.
		/// </summary>
		private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
		{
			var iikoTerminal = PluginContext.Operations.GetHostTerminal();
			options.DefaultTags.Add("TerminalId", iikoTerminal.Id.ToString());
			options.DefaultTags.Add("TerminalName", iikoTerminal.Name);
			var restaurant = PluginContext.Operations.GetHostRestaurant();
			options.DefaultTags.Add("RestaurantName", restaurant.Name);
			options.DefaultTags.Add(nameof(restaurant.DepartmentCode), restaurant.DepartmentCode);
		}

		public void Dispose()
		{
			try
			{
				Main.Stop();
			}
			catch (InvalidComObjectException) {}
			catch (Exception ex)
			{
				PluginContext.Log.Error(ex.Message, ex);
			}
			// Each disposal has its own try, so one failure does not skip the rest.
			// InvalidComObjectException is ignored because it arises when the underlying host COM
			// object has already been released.
			while (subscriptions.Any())
			{
				try
				{
					subscriptions.Pop().Dispose();
				}
				catch (InvalidComObjectException) {}
				catch (Exception ex)
				{
					PluginContext.Log.Error(ex.Message, ex);
				}
			}
			try
			{
				ViewSession.Shutdown();
			}
			catch (Exception ex)
			{
				PluginContext.Log.Error(ex.Message, ex);
			}
			// Flushes buffered Serilog events last, after all teardown steps that might still log.
			Serilog.Log.CloseAndFlush();
			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
