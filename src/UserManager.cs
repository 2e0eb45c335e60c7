using UnityEngine;

/// <summary>
/// Keeps the player's progress and purse: the stage reached, coins ("corns"), diamonds and
/// whether ads were bought off. Each value is saved to PlayerPrefs as soon as it changes.
/// </summary>
public class UserManager : MonoBehaviour {

	private static UserManager _instance = null;

	private const string STAGE_RECORD = "UserStage";
	private const string CORNS_RECORD = "UserCorns";
	private const string DIAMONDS_RECORD = "UserDiamonds";
	private const string AD_DISABLED_RECORD = "UserAdDisabled";

	// Coins one hammer blow costs.
	public int CHUI_COST_CORNS = 100;

	private int _stage;
	private int _corns;
	private int _diamonds;
	private bool _adDisabled;

	void Awake () {
		_instance = this;

		_stage = PlayerPrefs.GetInt(STAGE_RECORD, 1);
		_corns = PlayerPrefs.GetInt(CORNS_RECORD, 0);
		_diamonds = PlayerPrefs.GetInt(DIAMONDS_RECORD, 0);
		_adDisabled = PlayerPrefs.GetInt(AD_DISABLED_RECORD, 0) == 1;
	}

	public static UserManager GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// The highest stage the player has reached.
	/// </summary>
	public int Stage
	{
		get { return _stage; }
		set
		{
			_stage = value;
			PlayerPrefs.SetInt(STAGE_RECORD, _stage);
			PlayerPrefs.Save();
		}
	}

	public int Corns
	{
		get { return _corns; }
	}

	public int Diamonds
	{
		get { return _diamonds; }
	}

	public bool AdDisabled
	{
		get { return _adDisabled; }
		set
		{
			_adDisabled = value;
			PlayerPrefs.SetInt(AD_DISABLED_RECORD, _adDisabled ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public void AddCorns(int num)
	{
		_corns += num;
		SaveCorns();
	}

	/// <summary>
	/// Callers check the purse first; this only takes the coins.
	/// </summary>
	public void UseCorns(int num)
	{
		Debug.Log("UserManager UseCorns " + num + " of " + _corns);
		_corns -= num;
		SaveCorns();
	}

	public void AddDiamonds(int num)
	{
		_diamonds += num;
		PlayerPrefs.SetInt(DIAMONDS_RECORD, _diamonds);
		PlayerPrefs.Save();
	}

	private void SaveCorns()
	{
		PlayerPrefs.SetInt(CORNS_RECORD, _corns);
		PlayerPrefs.Save();
	}
}
