using UnityEngine;

/// <summary>
/// Keeps the stage boss. Attacking is set while the boss's attack plays, and the board takes no
/// input meanwhile.
/// </summary>
public class BossManager : MonoBehaviour {

	private static BossManager _instance = null;

	public bool Attacking = false;

	void Awake () {
		_instance = this;
	}

	public static BossManager GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// A new game starts with the boss at rest.
	/// </summary>
	public void InitBossdata()
	{
		Attacking = false;
	}

	public void Hide()
	{
		Debug.Log("BossManager Hide");
		Attacking = false;
	}
}
