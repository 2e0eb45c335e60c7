using UnityEngine;

/// <summary>
/// The stage map's pop-ups: the stage view (a stage's details before playing) and the stage pass
/// view (shown after a stage is passed).
/// </summary>
public class MainView : MonoBehaviour {

	private static MainView _instance = null;

	private bool _stageViewShow = false;
	private bool _stagePassViewShow = false;

	void Awake () {
		_instance = this;
	}

	public static MainView GetInstance()
	{
		return _instance;
	}

	public bool IsStageViewShow()
	{
		return _stageViewShow;
	}

	public void HideStageView()
	{
		_stageViewShow = false;
	}

	public bool IsStagePassViewShow()
	{
		return _stagePassViewShow;
	}

	public void HideStagePassView()
	{
		_stagePassViewShow = false;
	}
}
