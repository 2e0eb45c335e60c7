using UnityEngine;

/// <summary>
/// The friends' leaderboard shown beside the stage view.
/// </summary>
public class FacebookLeaderboardPannel : MonoBehaviour {

	private static FacebookLeaderboardPannel _instance = null;

	void Awake () {
		_instance = this;
	}

	public static FacebookLeaderboardPannel GetInstance()
	{
		return _instance;
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}
}
