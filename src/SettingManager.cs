using UnityEngine;

/// <summary>
/// Keeps the player's sound setting, saved in PlayerPrefs.
/// </summary>
public class SettingManager : MonoBehaviour {

	private static SettingManager _instance = null;

	private const string SE_RECORD = "SettingSE";

	void Awake () {
		_instance = this;
	}

	public static SettingManager GetInstance()
	{
		return _instance;
	}

	public bool IsSEEnable()
	{
		return PlayerPrefs.GetInt(SE_RECORD, 1) == 1;
	}
}
