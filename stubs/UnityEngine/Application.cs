// Stand-in for Unity's UnityEngine.Application: facts about the running program.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor;
		public static int targetFrameRate = -1;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}
	}
}
