using UnityEngine;

/// <summary>
/// Keeps the player's lives and the most lives they can hold, saved in PlayerPrefs.
/// </summary>
public class LifeManager : MonoBehaviour {

	private static LifeManager _instance = null;

	private const string LIVES_RECORD = "LifeLives";
	private const string MAX_LIVES_RECORD = "LifeMaxLives";
	private const int DEFAULT_MAX_LIVES = 5;

	private int _lives;
	private int _maxLives;

	void Awake () {
		_instance = this;

		_maxLives = PlayerPrefs.GetInt(MAX_LIVES_RECORD, DEFAULT_MAX_LIVES);
		_lives = PlayerPrefs.GetInt(LIVES_RECORD, _maxLives);
	}

	public static LifeManager GetInstance()
	{
		return _instance;
	}

	public int Lives
	{
		get { return _lives; }
	}

	public int MaxLives
	{
		get { return _maxLives; }
	}

	/// <summary>
	/// Bought lives are added as they are, even above the most lives.
	/// </summary>
	public void AddLife(int num)
	{
		_lives += num;
		Save();
	}

	/// <summary>
	/// Raises the most lives and fills the lives up to it.
	/// </summary>
	public void ExpandMaxLivesTo(int maxLives)
	{
		_maxLives = maxLives;
		if (_lives < _maxLives)
			_lives = _maxLives;
		Save();
	}

	private void Save()
	{
		PlayerPrefs.SetInt(LIVES_RECORD, _lives);
		PlayerPrefs.SetInt(MAX_LIVES_RECORD, _maxLives);
		PlayerPrefs.Save();
	}
}
