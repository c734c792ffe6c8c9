// Plays iikoFront's part: gives the stand-in host a terminal and a restaurant (with three arguments), loads the plugin, unloads it after one line of input.
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

PluginContext.Log = new HostLog();
// With fewer than three arguments the terminal is null, so Main.Run throws reading its name.
PluginContext.Operations = args.Length < 3
	? new HostOperations(null, null)
	: new HostOperations(new Terminal { Id = System.Guid.NewGuid(), Name = args[0] }, new Restaurant { Name = args[1], DepartmentCode = args[2] });
var plugin = new Plugin.EntryPoint();
System.Console.ReadLine();
plugin.Dispose();
