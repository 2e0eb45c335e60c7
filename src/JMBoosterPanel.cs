using UnityEngine;

/// <summary>
/// The boosters the player picks before a stage: 1 gives +5 moves, 3 doubles the output. A
/// picked booster lasts one game.
/// </summary>
public class JMBoosterPanel : MonoBehaviour {

	private static JMBoosterPanel _instance = null;

	private bool[] _enableFlags = new bool[5];

	void Awake () {
		_instance = this;
	}

	public static JMBoosterPanel GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// The panel's booster button.
	/// </summary>
	public void EnableBoost(int index)
	{
		_enableFlags[index] = true;
	}

	public bool IsBoostEnable(int index)
	{
		return _enableFlags[index];
	}

	public void ResetEnableFlags()
	{
		for (int i = 0; i < _enableFlags.Length; i++)
			_enableFlags[i] = false;
	}
}
