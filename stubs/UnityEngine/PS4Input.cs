// Stand-in for the engine's console pad input (UnityEngine.PS4): the light bar colour is recorded.
namespace UnityEngine.PS4
{
	public static class PS4Input
	{
		public static (int handle, int red, int green, int blue) LightBar;

		public static void PadSetLightBar(int handle, int red, int green, int blue) => LightBar = (handle, red, green, blue);
	}
}
