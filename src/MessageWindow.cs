using UnityEngine;

/// <summary>
/// The pop-up windows over the game: the message and warning boxes, the pause window, the
/// out-of-moves window, the stage-failed window, the training banners and the purchase windows.
/// Each keeps whether it is shown; texts go on the labels.
/// </summary>
public class MessageWindow : MonoBehaviour {

	private static MessageWindow _instance = null;

	private const string STAGE_TRAINED_RECORD = "StageTrained";
	// Coins five more moves cost in the out-of-moves window.
	private const int ADD_MOVES_COST_CORNS = 200;
	private const int ADD_MOVES_NUM = 5;
	// The stages that teach something; GameEngine builds them from fixed layouts until trained.
	private static readonly int[] TRAINING_STAGES = { 1, 2, 3, 6, 14, 21, 27, 34, 381 };

	public UILabel messageTitleLabel;
	public UILabel messageTextLabel;
	public UILabel warningLabel;
	public UILabel christmasDiamondsLabel;

	private bool _messageShow = false;
	// What the message box asks; 8 is the quit question.
	private int _messageType = 0;
	private bool _warningShow = false;
	private bool _pauseShow = false;
	private bool _outMovesShow = false;
	private bool _stageFailedShow = false;
	private bool _trainingBannerShow = false;
	private int _trainingStep = 0;
	private bool _stageTargetBannerShow = false;
	private bool _boostTrainingShow = false;
	private bool _touchToUseShow = false;
	private bool _purchaseDiamondsShow = false;
	private bool _firstPurchaseSplashShow = false;
	private bool _christmasPurchaseSplashShow = false;
	private bool _limitOfferShow = false;

	void Awake () {
		_instance = this;
	}

	public static MessageWindow GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// True while one of the windows the back key closes is shown.
	/// </summary>
	public bool IsMessageWindowOn()
	{
		return _messageShow || _warningShow || _pauseShow || _stageFailedShow || _purchaseDiamondsShow ||
			_firstPurchaseSplashShow || _christmasPurchaseSplashShow || _limitOfferShow;
	}

	/// <summary>
	/// The back key: closes those windows, each the way its close button does.
	/// </summary>
	public void Hide()
	{
		_messageShow = false;
		_warningShow = false;
		_purchaseDiamondsShow = false;
		_firstPurchaseSplashShow = false;
		_christmasPurchaseSplashShow = false;
		_limitOfferShow = false;
		if (_pauseShow)
			ClosePauseWindow();
		if (_stageFailedShow)
			CloseStageFailedWindow();
	}

	public void ShowMessage(string title, string text, int type)
	{
		_messageShow = true;
		_messageType = type;
		messageTitleLabel.text = title;
		messageTextLabel.text = text;
	}

	public void ShowWarning(string text)
	{
		Debug.Log("MessageWindow warning: " + text);
		_warningShow = true;
		warningLabel.text = text;
	}

	#region pause
	public void ShowPauseWindow()
	{
		_pauseShow = true;
		GameEngine.GetInstance().GamePause();
	}

	/// <summary>
	/// The pause window's resume button.
	/// </summary>
	public void ClosePauseWindow()
	{
		_pauseShow = false;
		GameEngine.GetInstance().GameResume();
	}
	#endregion

	#region out of moves and failed
	public bool IsShowOutMovesWindow()
	{
		return _outMovesShow;
	}

	public void ShowOutMovesWindow()
	{
		_outMovesShow = true;
	}

	public void CloseOutMovesWindow()
	{
		_outMovesShow = false;
	}

	/// <summary>
	/// The out-of-moves window's buy button: five more moves for coins, and play goes on.
	/// </summary>
	public void OutMovesBuyMoves()
	{
		if (UserManager.GetInstance().Corns < ADD_MOVES_COST_CORNS)
		{
			ShowWarning("Not enough coins!");
			return;
		}
		UserManager.GetInstance().UseCorns(ADD_MOVES_COST_CORNS);
		StageManager.GetInstance().StageMoves += ADD_MOVES_NUM;
		GameTopBannerView.GetInstance().UpdateMoves();
		CloseOutMovesWindow();
		GameEngine.GetInstance().NotifyGamePlayOn();
	}

	/// <summary>
	/// The out-of-moves window's give-up button: the stage is lost.
	/// </summary>
	public void OutMovesGiveUp()
	{
		GameEngine.GetInstance().ShowLoseDialog();
	}

	public bool IsStageFailedShow()
	{
		return _stageFailedShow;
	}

	public void StageFailed(bool show)
	{
		Debug.Log("MessageWindow StageFailed " + show);
		_stageFailedShow = show;
	}

	/// <summary>
	/// The stage-failed window's close button: back to the stage map.
	/// </summary>
	public void CloseStageFailedWindow()
	{
		_stageFailedShow = false;
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(1);
	}
	#endregion

	#region training
	/// <summary>
	/// A training stage is played with its fixed board until its training banner was closed once.
	/// </summary>
	public bool IsStageTrained(int stage)
	{
		return PlayerPrefs.GetInt(STAGE_TRAINED_RECORD + stage, 0) == 1;
	}

	public bool IsShowTrainingBanner()
	{
		return _trainingBannerShow;
	}

	/// <summary>
	/// Shows the next training step while the stage played teaches something and is not trained
	/// yet.
	/// </summary>
	public void CheckNextTrainingStep()
	{
		int stage = UserManager.GetInstance().Stage;
		if (System.Array.IndexOf(TRAINING_STAGES, stage) < 0 || IsStageTrained(stage))
			return;
		_trainingStep++;
		_trainingBannerShow = true;
		Debug.Log("MessageWindow training step " + _trainingStep);
	}

	public void CheckNextTrainingStepForStage3()
	{
		CheckNextTrainingStep();
	}

	/// <summary>
	/// The player did what the banner asked: the stage counts as trained.
	/// </summary>
	public void CloseTrainingBanner()
	{
		if (!_trainingBannerShow)
			return;
		_trainingBannerShow = false;
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD + UserManager.GetInstance().Stage, 1);
		PlayerPrefs.Save();
	}

	public bool IsBoostTrainingWindowShow()
	{
		return _boostTrainingShow;
	}

	public void CloseBoostTrainingWindow()
	{
		_boostTrainingShow = false;
	}

	public void CloseTouchToUseWindow()
	{
		_touchToUseShow = false;
	}

	public bool IsShowStargetTargetBanner()
	{
		return _stageTargetBannerShow;
	}

	/// <summary>
	/// Shows the stage's targets for two seconds.
	/// </summary>
	public void ShowStageTargetBanner()
	{
		_stageTargetBannerShow = true;
		Invoke("CloseStageTargetBannerIm", 2.0f);
	}

	public void CloseStageTargetBannerIm()
	{
		CancelInvoke("CloseStageTargetBannerIm");
		_stageTargetBannerShow = false;
		GameEngine.GetInstance().NotifyStageTargetBannerHidden();
	}
	#endregion

	#region purchase
	public void PurchaseDiamondsClose()
	{
		_purchaseDiamondsShow = false;
	}

	public void ShowFirstPurchaseSplashWindow()
	{
		_firstPurchaseSplashShow = true;
	}

	public void ShowChristmasPurchaseSplashWindow(int diamonds)
	{
		_christmasPurchaseSplashShow = true;
		christmasDiamondsLabel.text = "+" + diamonds;
	}

	public void CloseLimitOfferWindow()
	{
		_limitOfferShow = false;
	}
	#endregion
}
