/*
 * Copies the host's Operations into this namespace's static property, which Initialize must fill
 * before anything reads it.
 */
using Resto.Front.Api;

namespace Plugin.SailPlay
{
	public static class PluginContext
	{
		public static HostOperations Operations { get; private set; }

		public static void Initialize()
		{
			Operations = Resto.Front.Api.PluginContext.Operations;
		}
	}
}
