// Stand-in for Unity's UnityEngine.SceneManagement: the game imports it but calls nothing in it
// (the host builds the one scene), so the class is empty; it lets the namespace exist.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
