using UnityEngine;
using System;
using System.Collections;

// Start-up, the properties over the state fields, and the small board helpers the other parts
// call.
public partial class GameEngine : MonoBehaviour
{
	// Optional: an arrow under a tall board telling how many rows lie below the window.
	public UISprite _bottomArrowSprite;
	public UILabel _bottomArrowLabel;
	private int _bottomArrowRows;

	void Awake ()
	{
		_instance = this;
	}

	void Start ()
	{
		ReadPurchaseRecords ();
		HideFruitNumDragged ();
		HideBottomArrow ();
	}

	// The board is as wide as the stage layout.
	public int colum {
		get { return StageData.GetInstance ().GetStageColum (); }
	}

	public bool DestroyingCubes {
		get { return destroyingCubesFlag; }
	}

	// Also true for a short while after the last cube was destroyed.
	public bool DestroyingCubesEx {
		get { return destroyingCubesFlag || DateTime.Now.Subtract (destroyingTime).TotalMilliseconds < DESTORYING_CUBES_TIME_MS; }
	}

	// Power tips flash a white overlay rather than swapping the fruit sprite.
	public bool PowerTipsFlashWhiteFlag {
		get { return true; }
	}

	public int PowerTipsFrameIndex {
		get { return _powerTipsFrameIndex; }
	}

	// The power shadow of a cell is drawn on its background tile.
	private UISprite[,] _backgroundShadowBlock {
		get { return _backgroundTileSpriteArray; }
	}

	private IEnumerator DestroyingCubesStopCo ()
	{
		yield return new WaitForSeconds (DESTORYING_CUBES_TIME_MS / 1000.0f);
		destroyingCubesFlag = false;
		destroyingCubesFrameIndex = 0;
		destroyingCubesLastIndex = 0;
	}

	/// <summary>
	/// One background tile per cell that is not a wall, on the tile panel. Highlights and power
	/// shadows colour it; at rest it is dark at alpha 0.3.
	/// </summary>
	private void GenerateGameTileBackground ()
	{
		_backgroundTileSpriteArray = new UISprite[row, colum];
		_backgroundTileSpriteShadowFlag = new bool[row, colum];

		for (int x = 0; x < row; x++) {
			for (int y = 0; y < colum; y++) {
				if (StageManager.GetInstance ().BackgroundBlockWall (x, y)) {
					continue;
				}
				GameObject tile = Instantiate (cubeBackgroundPrefab) as GameObject;
				tile.name = "backgroundTile";
				tile.transform.parent = _backgroundTilePanel.transform;
				tile.transform.localScale = new Vector3 (tileWidth, tileHeight, 1.0f);
				tile.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 2.0f);

				UISprite tileSprite = tile.GetComponent (typeof(UISprite)) as UISprite;
				tileSprite.spriteName = "cubeTile";
				tileSprite.color = new Color (0, 0, 0, 0.3f);
				_backgroundTileSpriteArray [x, y] = tileSprite;
			}
		}
	}

	/// <summary>
	/// Colour frames show the colour of the fruit lying on them.
	/// </summary>
	private void UpdateGameFrameColors ()
	{
		for (int x = 0; x < row; x++) {
			for (int y = 0; y < colum; y++) {
				if (_backgroundFrameColor [x, y] == null || GetCubeTypeEx (x, y) <= 0) {
					continue;
				}
				UISprite musk = _backgroundFrameColor [x, y].GetComponent (typeof(UISprite)) as UISprite;
				musk.spriteName = "CubeColorMusk" + GetCubeTypeEx (x, y);
			}
		}
	}

	// A text floating over the middle of the visible board.
	public void ShowGameText (string text)
	{
		ShowGameTextAt (colum * tileWidth / 2, (_currentWindowStartRow + 4.5f) * tileHeight, text);
	}

	// A text floating at a point of the game panel, such as the score of a match.
	public void ShowGameTextAt (float x, float y, string text)
	{
		FloatingTextManager.GetInstance ().DisplayTextAt (_gamePanel.transform, x, y, text);
	}

	// startRow rows of a tall board lie below the window.
	private void ShowBottomArrow (int startRow)
	{
		if (startRow <= 0) {
			HideBottomArrow ();
			return;
		}
		_bottomArrowRows = startRow;
		if (_bottomArrowSprite != null) {
			_bottomArrowSprite.alpha = 1.0f;
		}
		if (_bottomArrowLabel != null) {
			_bottomArrowLabel.alpha = 1.0f;
		}
	}

	public void HideBottomArrow ()
	{
		_bottomArrowRows = 0;
		if (_bottomArrowSprite != null) {
			_bottomArrowSprite.alpha = 0;
		}
		if (_bottomArrowLabel != null) {
			_bottomArrowLabel.alpha = 0;
		}
	}

	private void UpdateBottomArrowLabel ()
	{
		if (_bottomArrowLabel != null && _bottomArrowRows > 0) {
			_bottomArrowLabel.text = _bottomArrowRows.ToString ();
		}
	}

	/// <summary>
	/// Each half of a swap reports here once it stands on its new cell. With both in: on the
	/// return pass the swap is over; otherwise a super bomb, or two power cubes swapped together,
	/// go off, the two cells are checked for matches, and a swap that did neither is sent back.
	/// A swap that counts uses one move.
	/// </summary>
	public void NotifyCubeSwitchFinished (int xCo, int yCo, GameCube cubeScript)
	{
		_switchingCount++;
		if (_switchingCount < 2) {
			return;
		}
		if (_switchingPass) {
			_switching = false;
			return;
		}

		GameCube cube1 = GetCubeScriptWithTarget (_switchingCube1X, _switchingCube1Y);
		GameCube cube2 = GetCubeScriptWithTarget (_switchingCube2X, _switchingCube2Y);
		bool fired = false;
		if (cube1 != null && cube2 != null &&
			(cube1.IsPowerSuperBomb () || cube2.IsPowerSuperBomb () || _powerCubesCombine)) {
			if (cube1.IsPowerSuperBomb () || _powerCubesCombine) {
				cube1.DestroyMeByPower (false);
			}
			if (cube2.IsPowerSuperBomb () || _powerCubesCombine) {
				cube2.DestroyMeByPower (false);
			}
			fired = true;
		}
		// Both cells are checked, so a swap may clear a run on each side.
		bool matched1 = CheckDisappear (_switchingCube1X, _switchingCube1Y);
		bool matched2 = CheckDisappear (_switchingCube2X, _switchingCube2Y);
		if (!fired && !matched1 && !matched2) {
			ReSwitch ();
			return;
		}

		// A diamond swapped onto the bottom row is gathered as one that fell there.
		if (cube1 != null && cube1.IsDiamondCube ()) {
			CubeAtPosition (_switchingCube1X, _switchingCube1Y, (int)GAME_CUBE_TOUCH.CUBE_DIAMOND, cube1.gameObject);
		}
		if (cube2 != null && cube2.IsDiamondCube ()) {
			CubeAtPosition (_switchingCube2X, _switchingCube2Y, (int)GAME_CUBE_TOUCH.CUBE_DIAMOND, cube2.gameObject);
		}
		_switching = false;
		_userPlayedThisRound = true;
		_movesUsed++;
		StageManager.GetInstance ().StageMoves--;
		GameTopBannerView.GetInstance ().UpdateMoves ();
		// Once the board is still, the per-move updates run and the lose check follows.
		_checkFruitsMovingFlag = true;
		_pendingCheckFruitsMoveFlag = true;
		_pendingCheckFruitsFrameIndex = 0;
		_pendingCheckIfCanSwitch = true;
		_pendingCheckFrameIndex = 0;
		lastMatchTime = DateTime.Now;
	}

	// Only cubes that keep no special kind are swapped by the shuffle.
	private bool IsCubeCanReinit (GameCube script)
	{
		return !script.IsNonCanReinitCube ();
	}

	/// <summary>
	/// A cube has come to rest at (xCo, yCo). A diamond that reaches the bottom of its column is
	/// gathered and taken off the board, and the next diamond may then be born.
	/// </summary>
	public void CubeAtPosition (int xCo, int yCo, int touchType, GameObject cube)
	{
		if (touchType != (int)GAME_CUBE_TOUCH.CUBE_DIAMOND || !DoNotHaveCubesDown (xCo, yCo)) {
			return;
		}
		Debug.Log ("GameEngine CubeAtPosition diamond gathered at [" + xCo + "," + yCo + "]");
		GameCube cs = cube.GetComponent (typeof(GameCube)) as GameCube;
		// Gather bullets fly in stage mode 3 only, so in the other modes it is counted here.
		if (StageManager.GetInstance ().StageMode != 3) {
			StageManager.GetInstance ().AddGatherNum (cs.GetCubeType (), 1);
			GameTopBannerView.GetInstance ().UpdateTargetObj ();
		}
		cs.DestroyMe (0, true);
		_currentDiamondNum--;
	}

	// Stage 5 teaches the super block: it remembers that one is on the board.
	public void NotifySuperPowerBlockPos (int xCo, int yCo)
	{
		Debug.Log ("GameEngine NotifySuperPowerBlockPos [" + xCo + "," + yCo + "]");
		stage5PowerFlag = true;
	}

	// Each step a row or column may be shadowed by a power again.
	private void ResetBgPowerGenFlags ()
	{
		for (int r = 0; r < shadowRowFlag.Length; r++) {
			shadowRowFlag [r] = false;
		}
		for (int c = 0; c < shadowColumFlag.Length; c++) {
			shadowColumFlag [c] = false;
		}
	}
}
