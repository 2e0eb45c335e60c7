// Stand-in for Unity's UnityEngine.Time: game time advanced by EngineLoop.RunFrame, 1/60 s a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time;
		public static int frameCount;
	}
}
