using UnityEngine;

/// <summary>
/// The settings button and the buttons it unfolds (sound, music, back to splash).
/// </summary>
public class SettingButton : MonoBehaviour {

	private static SettingButton _instance = null;

	private bool _buttonsShow = false;

	void Awake () {
		_instance = this;
	}

	public static SettingButton GetInstance()
	{
		return _instance;
	}

	public void HideButtons()
	{
		_buttonsShow = false;
	}
}
