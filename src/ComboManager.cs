using UnityEngine;

/// <summary>
/// Counts the player's matches in a row; a wrong move breaks the run.
/// </summary>
public class ComboManager : MonoBehaviour {

	private static ComboManager _instance = null;

	private int _combo = 0;

	void Awake () {
		_instance = this;
	}

	public static ComboManager GetInstance()
	{
		return _instance;
	}

	public void Wrong()
	{
		Debug.Log("ComboManager Wrong, combo " + _combo + " lost");
		_combo = 0;
	}
}
