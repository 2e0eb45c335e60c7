// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: one scene, which the host
// builds; loading a scene is not modelled.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { name = "Game" };
		}
	}
}
