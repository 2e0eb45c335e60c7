using UnityEngine;

/// <summary>
/// The banner below the board: the in-game boosters with how many the player owns, and the
/// hammer. Booster numbers follow GameEngine.InvokeMagicBoosterAt (2 lucky bomb, 3 magic wand,
/// 4 golden shovel, 5 +2 moves). Counts are saved in PlayerPrefs.
/// </summary>
public class GameBottomBannerView : MonoBehaviour {

	private static GameBottomBannerView _instance = null;

	private const string BOOST_NUM_RECORD = "BoostNum";
	private const int BOOST_COUNT = 6;

	private int[] _boostNums = new int[BOOST_COUNT];
	// The booster button last pressed, 0 when none.
	private int _selectedBoost = 0;

	void Awake () {
		_instance = this;
		for (int i = 0; i < BOOST_COUNT; i++)
			_boostNums[i] = PlayerPrefs.GetInt(BOOST_NUM_RECORD + i, 0);
	}

	public static GameBottomBannerView GetInstance()
	{
		return _instance;
	}

	public int GetBoostNum(int index)
	{
		return _boostNums[index];
	}

	public void AddBoostByNumberEx(int index, int num)
	{
		_boostNums[index] += num;
		SaveBoostNum(index);
	}

	public void UseBoost(int index)
	{
		_boostNums[index]--;
		SaveBoostNum(index);
	}

	/// <summary>
	/// Puts every booster button back to not pressed.
	/// </summary>
	public void ResetAllBoosters()
	{
		_selectedBoost = 0;
	}

	/// <summary>
	/// A booster button, then the cell it is aimed at (the magic wand takes that cell's fruit
	/// type). The engine takes the used booster for 3 and 4 itself.
	/// </summary>
	public void ClickBoost(int index, int xCo, int yCo)
	{
		if (_boostNums[index] <= 0)
			return;
		_selectedBoost = index;
		GameEngine.GetInstance().InvokeMagicBoosterAt(index, xCo, yCo, GameEngine.GetInstance().GetCubeTypeEx(xCo, yCo));
		if (index != 3 && index != 4)
			UseBoost(index);
	}

	/// <summary>
	/// The hammer button: takes the hammer up if the player has the coins for a blow, or puts it
	/// away. The blow itself is taken by GameCubeBackground.
	/// </summary>
	public void ClickChui()
	{
		if (GameEngine.GetInstance().ChuiMode)
		{
			GameEngine.GetInstance().ChuiMode = false;
			return;
		}
		if (UserManager.GetInstance().Corns < UserManager.GetInstance().CHUI_COST_CORNS)
		{
			MessageWindow.GetInstance().ShowWarning("Not enough coins!");
			return;
		}
		GameEngine.GetInstance().ChuiMode = true;
	}

	private void SaveBoostNum(int index)
	{
		PlayerPrefs.SetInt(BOOST_NUM_RECORD + index, _boostNums[index]);
		PlayerPrefs.Save();
	}
}
