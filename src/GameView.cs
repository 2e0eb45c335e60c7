using UnityEngine;

/// <summary>
/// The game screen: which stage is played, its score, and the victory dialog.
/// </summary>
public class GameView : MonoBehaviour {

	private static GameView _instance = null;

	public UILabel victoryScoreLabel;

	private int _stage = 1;
	private int _score = 0;
	private bool _victoryWindowShow = false;

	void Awake () {
		_instance = this;
	}

	public static GameView GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// The stage being played, set by the stage map before GameEngine.GameStart.
	/// </summary>
	public int Stage
	{
		get { return _stage; }
		set { _stage = value; }
	}

	public int Score
	{
		get { return _score; }
		set { _score = value; }
	}

	public bool IsVictoryWindowShow()
	{
		return _victoryWindowShow;
	}

	/// <summary>
	/// Shows the victory dialog and opens the next stage when this was the highest one reached.
	/// </summary>
	public void StageVictory()
	{
		Debug.Log("GameView StageVictory stage=" + _stage + " score=" + _score);
		_victoryWindowShow = true;
		victoryScoreLabel.text = _score.ToString();
		if (_stage == UserManager.GetInstance().Stage)
			UserManager.GetInstance().Stage = _stage + 1;
	}

	/// <summary>
	/// Moves ran out: the player is offered more moves before the stage is lost.
	/// </summary>
	public void StageLose()
	{
		Debug.Log("GameView StageLose stage=" + _stage);
		MessageWindow.GetInstance().ShowOutMovesWindow();
	}

	/// <summary>
	/// The victory dialog's close button: back to the stage map.
	/// </summary>
	public void CloseVictoryWindow()
	{
		_victoryWindowShow = false;
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(1);
	}
}
