using UnityEngine;

/// <summary>
/// Keeps which full-screen view is up. View numbers: 1 is the stage map, 2 the game; 3, 4, 5, 7
/// and 8 are pages reached from the map, and 13 a second map page (see GameEngine.OnGUI).
/// </summary>
public class UIManager : MonoBehaviour {

	private static UIManager _instance = null;

	public class VIEW_INDEX {
		public const int SPLASH = 0;
	}

	private int _currentView = VIEW_INDEX.SPLASH;

	void Awake () {
		_instance = this;
	}

	public static UIManager GetInstance()
	{
		return _instance;
	}

	public int CurrentView()
	{
		return _currentView;
	}

	public void ShowView(int index)
	{
		Debug.Log("UIManager ShowView " + index);
		_currentView = index;
	}
}
