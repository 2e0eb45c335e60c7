using UnityEngine;

/// <summary>
/// Plays music and sound effects. The stand-in engine has no audio, so each sound is written to
/// the log; effects are skipped when the player has turned them off.
/// </summary>
public class MusicManager : MonoBehaviour {

	private static MusicManager _instance = null;

	public const int SE_DOWNGRADE_MUSHROOM = 60;
	public const int SE_DOWNGRADE_ENEMY = 61;
	private const int SE_BUTTON_CLICK = 1;

	private int _currentBGM = -1;

	void Awake () {
		_instance = this;
	}

	public static MusicManager GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// se is the effect number, volume its loudness and channel the source it plays on.
	/// </summary>
	public void PlaySE(int se, float volume, int channel)
	{
		if (!SettingManager.GetInstance().IsSEEnable())
			return;
		Debug.Log("MusicManager PlaySE " + se + " volume=" + volume + " channel=" + channel);
	}

	public void PlayBGM(int bgm, int volume)
	{
		_currentBGM = bgm;
		Debug.Log("MusicManager PlayBGM " + _currentBGM + " volume=" + volume);
	}

	public void PlayButtonClickSound()
	{
		PlaySE(SE_BUTTON_CLICK, 100, 1);
	}
}
