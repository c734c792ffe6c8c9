// Resto.Front.Api, iikoFront's plugin API: a plain stand-in of the host program, set by the host side (example, tests).
// The licence attribute is only an attribute: the licence check is iikoFront's, and nothing here checks or grants one.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Organization;

namespace Resto.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	public static class PluginContext
	{
		public static HostLog Log { get; set; }

		public static HostOperations Operations { get; set; }
	}

	public class HostLog
	{
		public readonly List<string> Lines = new List<string>();

		public void Error(string message, Exception exception) => Write("ERROR", message + " (" + exception.GetType().Name + ")");

		public void Error(string message) => Write("ERROR", message);

		public void Info(string message) => Write("INFO", message);

		public void Warn(string message) => Write("WARN", message);

		private void Write(string level, string message)
		{
			var line = level + " " + message;
			Lines.Add(line);
			Console.WriteLine(line);
		}
	}

	public class HostOperations
	{
		private readonly Terminal terminal;
		private readonly Restaurant restaurant;

		public HostOperations(Terminal terminal, Restaurant restaurant)
		{
			this.terminal = terminal;
			this.restaurant = restaurant;
		}

		public Terminal GetHostTerminal() => terminal;

		public Restaurant GetHostRestaurant() => restaurant;
	}
}

namespace Resto.Front.Api.Attributes
{
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
		}
	}
}

namespace Resto.Front.Api.Data.Organization
{
	public class Terminal
	{
		public Guid Id { get; set; }

		public string Name { get; set; }
	}

	public class Restaurant
	{
		public string Name { get; set; }

		public string DepartmentCode { get; set; }
	}
}
