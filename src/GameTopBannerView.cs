using UnityEngine;

/// <summary>
/// The banner above the board: moves left and the stage targets. Gathered fruits and bullets fly
/// to the target anchors kept here.
/// </summary>
public class GameTopBannerView : MonoBehaviour {

	private static GameTopBannerView _instance = null;

	public UILabel movesLabel;
	// The moves counter; splash bullets start from it.
	public GameObject targetMovesObj;
	// Where each of the four gather targets is shown, with a label of how many are left;
	// gathered fruits fly there.
	public GameObject _gatherFruit1;
	public GameObject _gatherFruit2;
	public GameObject _gatherFruit3;
	public GameObject _gatherFruit4;
	// Where the boss's bullets start.
	public GameObject bossCubeTargetAnchor;
	// The star that flashes where a gathered fruit lands.
	public GameObject gatherStarPrefab;

	private bool _windowShow = false;

	void Awake () {
		_instance = this;
	}

	public static GameTopBannerView GetInstance()
	{
		return _instance;
	}

	public bool IsWindowShow()
	{
		return _windowShow;
	}

	public void ShowWindow()
	{
		_windowShow = true;
		UpdateMoves();
		UpdateTargetObj();
		// The stage's targets are shown next; when they go, the game takes touches.
		MessageWindow.GetInstance().ShowStageTargetBanner();
	}

	public void HideWindow()
	{
		_windowShow = false;
	}

	public void UpdateMoves()
	{
		movesLabel.text = StageManager.GetInstance().StageMoves.ToString();
	}

	/// <summary>
	/// Shows on each target how many are still to gather; an unused slot shows nothing.
	/// </summary>
	public void UpdateTargetObj()
	{
		StageManager stage = StageManager.GetInstance();
		GameObject[] slots = { _gatherFruit1, _gatherFruit2, _gatherFruit3, _gatherFruit4 };
		for (int i = 1; i <= 4; i++)
		{
			int left = Mathf.Max(0, stage.GetGatherTarget(i) - stage.GetGatherNum(i));
			slots[i - 1].GetComponentInChildren<UILabel>().text = stage.GetGatherType(i) == 0 ? "" : left.ToString();
		}
	}
}
