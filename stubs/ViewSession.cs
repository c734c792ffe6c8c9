// Awesome.Iiko.ViewSession, the library that shows the plugin's windows on iikoFront's screen: a plain stand-in, UI is not rebuilt.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static void Initialize()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
