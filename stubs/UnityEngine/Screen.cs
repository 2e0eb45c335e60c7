// Stand-in for Unity's UnityEngine.Screen: a screen size the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;

		public static void SetSize(int w, int h)
		{
			width = w;
			height = h;
		}
	}
}
