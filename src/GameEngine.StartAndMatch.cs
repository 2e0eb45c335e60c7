/*
 * Sets up a match-three board for a stage and finds and clears matches on it. GameStart resets the
 * per-round flags, loads the stage's size and gaps from StageManager, positions the panels,
 * applies boosters and then allocates the grids the other methods read. GenerateRandomType picks
 * each new cube's type: while the state is GAME_STATE_INIT it avoids ready-made runs, and
 * otherwise it can mix in BALL, HAT and five-bomb types. CheckDisappearAll walks the visible
 * window calling CheckDisappear, which measures the runs through a cell, destroys them or turns
 * the centre into a power cube, and updates magicFactor and scoreFactor. The other methods spawn
 * bullet, butterfly and super-power objects that fly from a grid cell to a target cube.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameEngine : MonoBehaviour {

	/// <summary>
	/// Resets every per-round counter and flag, then builds the stage. The order matters: the stage
	/// data must be reinitialised before row, the gaps and the diamond count are read, and row must
	/// be set before InitCubeData sizes its arrays from it.
	/// </summary>
	public void GameStart()
	{
		_addMovesFlag = false;
		_userPlayedThisRound = false;
		VideoAdsBonusFlag = false;
		_movesUsed = 0;
		_matchNum = 0;

		_stageBomb1Flag = false;
		_stageBomb2Flag = false;
		_stageBomb3Flag = false;
		_stageBomb5Flag = false;

		lastMatchTime = System.DateTime.Now;

		GameView.GetInstance ().Score = 0;

		_newGameFlag = true;

		matchCombo = 0;
		totalJewels = 0;

		stage3PowerFlag = true;
		stage2PowerFlag = true;

		gameInitFinished = false;

		_switching = false;
		_checkFruitsMovingFlag = false;
		_currentDiamondNum = 0;

		// Entering GAME_STATE_INIT first means every cube created while the board fills goes
		// through the no-match branch of GenerateRandomType.
		ToState (GAME_STATE_INIT);

		// The start time is taken only when no game is already running, so a restart during play
		// keeps the first start time.
		if (_gamePlaying == false) {
			_gameStartTime = System.DateTime.Now;
		}

		_gamePause = false;
		_pendingGameLose = false;
		_gamePlaying = true;
		_gamePendingV = false;

		StageManager.GetInstance().ReInitStageData(GameView.GetInstance().Stage);
		row = StageData.GetInstance().GetStageRow();
		_cubeTypeCount = StageManager.GetInstance().CubeTypeCount;
		_leftDiamondNum = StageManager.GetInstance().TargetDiamondNum;

		int leftGap = StageManager.GetInstance().GetLeftGap();
		int rightGap = StageManager.GetInstance().GetRightGap();
		int topGap = StageManager.GetInstance().GetTopGap();
		int bottomGap = StageManager.GetInstance().GetBottomGap();

		// gapWidth and gapHeight are the board's total gap width and height in pixels; the panels
		// are shifted so the playable area sits centred between unequal gaps. Example: leftGap=1,
		// rightGap=3, tileWidth=80 gives gapWidth=320 and x = 160 - 80 = 80.
		float gapWidth = (leftGap + rightGap) * tileWidth;
		float gapHeight = (bottomGap + topGap) * tileHeight;
		// When the stage fits in the window, the panels are centred on both axes; a taller stage
		// keeps y at 0 and is only centred horizontally, because the visible rows are chosen
		// through _currentWindowStartRow instead.
		if (row <= WINDOW_HEIGHT) {
			_gamePanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, gapHeight / 2.0f - bottomGap * tileHeight, 0);
			_backgroundPanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, gapHeight / 2.0f - bottomGap * tileHeight, 0);
			_backgroundTilePanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, gapHeight / 2.0f - bottomGap * tileHeight, 0);
			// The power panel sits at z = -10, in front of the cube and background panels, which
			// all stay at z = 0.
			_powerPanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, gapHeight / 2.0f - bottomGap * tileHeight, -10);
			_gameParticleObjs.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, gapHeight / 2.0f - bottomGap * tileHeight, 0);
		} else {
			_gamePanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, 0, 0);
			_backgroundPanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, 0, 0);
			_backgroundTilePanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, 0, 0);
			_powerPanel.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, 0, -10);
			_gameParticleObjs.transform.localPosition = new Vector3 (gapWidth / 2.0f - leftGap * tileWidth, 0, 0);
		}

		if (StageManager.GetInstance().StageMode == 3) {
			GenerateGatherType ();
		}

		// The diamond column is chosen here only for mode 4 or gather-diamond stages, which are
		// the same two cases in which GenerateRandomType can spawn a HAT.
		if (StageManager.GetInstance().StageMode == 4 || StageManager.GetInstance().IsGatherDiamond()) {
			GenerateDiamondPos();
		}

		// Booster 1 adds five moves to the stage total before UpdateMoves runs, so the top banner
		// shows the raised count from the start.
		if (JMBoosterPanel.GetInstance ().IsBoostEnable (1)) {
			StageManager.GetInstance ().StageMoves += 5;	
		}

		if (JMBoosterPanel.GetInstance ().IsBoostEnable (3)) {
			_output2Flag = true;
		} else {
			_output2Flag = false;
		}

		GameTopBannerView.GetInstance().UpdateMoves();

		BossManager.GetInstance().InitBossdata();

		InitViewWindow();

		InitCubeData();

		GenerateGameBackground ();

		InitCubeFocus ();
	}

	private void InitCubeFocus()
	{
	}

    /// <summary>
    /// Allocates row × colum grids for the type codes, the cube objects, the background blocks and
    /// the type and script reflections, plus empty lists for spawning, falling and all cubes. It
    /// must run after row is set in GameStart.
    /// </summary>
    private void InitCubeData()
	{
        _data = new int[row, colum];
        _cubeData = new GameObject[row, colum];
		_backgroundBlockObjs = new GameObject[row, colum];

        birthQueue = new Queue();
        fallingCubes = new ArrayList();
        allCubes = new ArrayList();

        cubesTypeReflection = new int[row, colum];
        cubesScriptReflection = new GameCube[row, colum];

		for (int x = 0; x < row; x++) {
			for (int y = 0; y < colum; y++) {
				cubesTypeReflection [x, y] = 0;
			}
		}


		_gameInitIndexX = 0;	// row Number
		_gameInitIndexY = 0;	// colum Number
		_gameInitFrameIndex = 0;

		// -1 in both pressed coordinates means no cube is currently pressed.
		_pressedCubeX = -1;
		_pressedCubeY = -1;
    }

	/// <summary>
	/// Returns the previous state, so a caller can switch and later restore it.
	/// </summary>
	private int ToState(int newState)
	{
		int oldState = _gameState;
		_gameState = newState;

		return oldState;
	}

	private bool InState(int state)
	{
		return _gameState == state;
	}

	// require: the xCo and yCo are legal
	private void SetBirthPlace(GameObject obj, int xCo, int yCo)
	{
		obj.transform.localPosition = new Vector3((yCo+1) * tileWidth - tileWidth/2, (row+1) * tileHeight, 0);       // set the y , and x to be colum * width
	}

    /// <summary>
    /// Returns -1 for a coordinate off the grid or an empty cell, so callers can probe neighbours
    /// without bounds checks; otherwise returns the code stored in _data.
    /// </summary>
    public int GetCubeTypeEx(int xCo, int yCo)
    {
		if( xCo < 0 ||  xCo >= row)
		{
			return -1;
		}

		if (yCo < 0 || yCo >= colum) {
			return -1;
		}

		if (_cubeData [xCo, yCo] == null) {
			return -1;
		}

        return _data[xCo, yCo];
    }

	public int CurrentDiamondNum 
	{
		get{ return _currentDiamondNum;}
		set{_currentDiamondNum = value;}
	}
	/// <summary>
	/// Draws random columns until the topmost row in that column carries none of the listed
	/// backgrounds and the column is not barred from diamond births. The loop finishes only if at
	/// least one column passes every test.
	/// </summary>
	private void GenerateDiamondPos()
	{
		_nextDiamondPos = UnityEngine.Random.Range (0, colum);

		while (StageManager.GetInstance ().BackgroundBlankFruitBug (StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) == true ||
			StageManager.GetInstance().BackgroundCube6ChainAll(StageManager.GetInstance ().GetToppestRow (), _nextDiamondPos) == true ||
			StageManager.GetInstance().BackgroundMushroomAll(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) == true ||
			StageManager.GetInstance().BackgroundFlower1(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) == true ||
			StageManager.GetInstance().BackgroundBlockEnemyAll(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) == true ||
			StageManager.GetInstance().BackgroundCloudWallAll(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) == true ||
			StageManager.GetInstance().IsDiamondForbiddenBirthInColum(_nextDiamondPos) == true  || 
			StageManager.GetInstance().BackgroundBlockWall(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) == true ) {

			_nextDiamondPos = UnityEngine.Random.Range (0, colum);
		}


	}

	/// <summary>
	/// Finds a type by scanning allCubes and comparing each GameCube's own coordinates, not by
	/// reading _data. An off-board coordinate such as xCo-1 = -1 matches no cube and gives -1. Each
	/// object in allCubes needs a GameCube component for this to work.
	/// </summary>
	private int GetCubeTypeEx1(int xCo, int yCo)
	{
		GameCube cubeScript;
		foreach (GameObject cube in allCubes){
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.GetCOX () == xCo && cubeScript.GetCOY () == yCo) {
				return cubeScript.GetCubeType ();
			}
		}

		return -1;
	}


	// input must be base Cube type
	public bool IsTheSameType(int t1, int t2)
	{
		if (t1 == t2) {
			return true;
		}

		if (t1 == (int)ProxGame.FruitType.JUNGLE_FIVE && t2 == 1) {
			return true;
		}

		if (t1 == (int)ProxGame.FruitType.APPLE_FIVE && t2 == 2) {
			return true;
		}

		if (t1 == (int)ProxGame.FruitType.KIWI_FIVE && t2 == 3) {
			return true;
		}

		if (t1 == (int)ProxGame.FruitType.CONTRA_FIVE && t2 == 5) {
			return true;
		}

		if (t2 == (int)ProxGame.FruitType.JUNGLE_FIVE && t1 == 1) {
			return true;
		}

		if (t2 == (int)ProxGame.FruitType.APPLE_FIVE && t1 == 2) {
			return true;
		}

		if (t2 == (int)ProxGame.FruitType.KIWI_FIVE && t1 == 3) {
			return true;
		}

		if (t2 == (int)ProxGame.FruitType.CONTRA_FIVE && t1 == 5) {
			return true;
		}

		return false;
	}

 	// require the xCo and yCo are legal
	private int GenerateRandomType(int xCo, int yCo)
	{
		// Range with int arguments leaves out the upper bound, so this draws 1.._cubeTypeCount
		// inclusive; with 5 types it yields 1-5.
		int type = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
		if (InState (GAME_STATE_INIT)) {
			// Avoid matched environment
			int type0 = -1;
			int type1 = -1;
			int type2 = -1;
			int type3 = -1;

			// Looks two cells back along x (xCo-1, xCo-2) and two back along y (yCo-1, yCo-2), the
			// cells filled before this one. In gather-bird stages a neighbour of the gather start
			// type is replaced by DIAMOND before the comparison.
			type0 = GetCubeTypeEx1 (xCo - 1, yCo);

			if (StageManager.GetInstance().IsGatherBird () && type0 == StageManager.GetInstance ().GetGatherBirtStartType ()) {
				type0 = (int)ProxGame.FruitType.DIAMOND;
			}

			type1 = GetCubeTypeEx1 (xCo - 2, yCo);

			if (StageManager.GetInstance().IsGatherBird () && type1 == StageManager.GetInstance ().GetGatherBirtStartType ()) {
				type1 = (int)ProxGame.FruitType.DIAMOND;
			}

			type2 = GetCubeTypeEx1 (xCo, yCo - 1);

			if (StageManager.GetInstance().IsGatherBird () && type2 == StageManager.GetInstance ().GetGatherBirtStartType ()) {
				type2 = (int)ProxGame.FruitType.DIAMOND;
			}

			type3 = GetCubeTypeEx1 (xCo, yCo - 2);

			if (StageManager.GetInstance ().IsGatherBird () && type3 == StageManager.GetInstance ().GetGatherBirtStartType ()) {
				type3 = (int)ProxGame.FruitType.DIAMOND;
			}

			// && binds tighter than ||, so a redraw happens when the type equals both x-neighbours
			// or both y-neighbours, i.e. when it would complete a run of three. If the two pairs
			// hold different types, at least three cube types are needed for the loop to end.
			while (IsTheSameType(type, type0) && IsTheSameType(type, type1) || IsTheSameType(type, type2) && IsTheSameType(type, type3)) {
				type = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
			}

		} else {
			// Generate Golden Cube
			if (StageManager.GetInstance ().IsBirthBall ()) {
				// Range leaves out its upper bound, so a golden cube (745) appears only when the
				// draw lands exactly on _cubeTypeCount + 1.
				if (UnityEngine.Random.Range (1, _cubeTypeCount + 10) == _cubeTypeCount + 1) {
					type = (int)ProxGame.FruitType.BALL;
				}
			}
		}


		//Generate Diamond
		if (!InState (GAME_STATE_INIT) && xCo == StageManager.GetInstance ().GetToppestRow () && 
			StageManager.GetInstance ().IsDiamondForbiddenBirthInColum (yCo) == false) {
			if (StageManager.GetInstance ().StageMode == 4 || StageManager.GetInstance().IsGatherDiamond()) {
				if (_leftDiamondNum > 0) {
					if (_currentDiamondNum < 1) {
						type = (int)ProxGame.FruitType.HAT;
						_currentDiamondNum++;
						_leftDiamondNum--;

						return type;
					}
				}
			}
		}

		// Swaps a DIAMOND result for the gather start type, the reverse of the neighbour swap made
		// during init.
		if (StageManager.GetInstance().IsGatherBird () && type == (int)ProxGame.FruitType.DIAMOND) {
			type = StageManager.GetInstance ().GetGatherBirtStartType ();
		}

		if (type == (int)ProxGame.FruitType.HAT) {
			return type;
		}

		// Each enabled bomb flag rolls Range(1, 30) == 2, a 1-in-29 chance, checked in the order
		// 1, 2, 3, 5; the first hit returns at once and replaces any BALL chosen above. GameStart
		// clears all four flags.
		if (!InState (GAME_STATE_INIT) && _stageBomb1Flag)
		{
			if (UnityEngine.Random.Range (1, 30) == 2) {
				type = (int)ProxGame.FruitType.JUNGLE_FIVE;

				return type;
			}
		}

		if (!InState (GAME_STATE_INIT) && _stageBomb2Flag)
		{
			if (UnityEngine.Random.Range (1, 30) == 2) {
				type = (int)ProxGame.FruitType.APPLE_FIVE;

				return type;
			}
		}

		if (!InState (GAME_STATE_INIT) && _stageBomb3Flag)
		{
			if (UnityEngine.Random.Range (1, 30) == 2) {
				type = (int)ProxGame.FruitType.KIWI_FIVE;

				return type;
			}
		}


		// The CONTRA_FIVE roll also requires the stage's cubeTypeCount to be at least 5, matching
		// IsTheSameType's pairing of CONTRA_FIVE with type 5.
		if (!InState (GAME_STATE_INIT) && StageManager.GetInstance ().cubeTypeCount >= 5 && _stageBomb5Flag)
		{
			if (UnityEngine.Random.Range (1, 30) == 2) {
				type = (int)ProxGame.FruitType.CONTRA_FIVE;

				return type;
			}
		}

		return type;
	}
		
	public int GetMagicFactor()
	{
		// magicFactor is set to 1 by a match made during a switch and increased by 1 by each other
		// match in CheckDisappear.
		return magicFactor;
	}

	// require: do this every time when a Cube is settled
	public bool CheckDisappearAll()
	{
		bool isDisappeared = false;
		for (int x = _currentWindowStartRow; x < _currentWindowStartRow + WINDOW_HEIGHT; x++) {
			for (int y = 0; y < colum; y++) {

	            if (ISDestroying(x, y)) {
					continue;
				}

				if (CheckDisappear(x, y)) {
	                isDisappeared = true;
				}
			}
		}

		return isDisappeared;
	}

	/// <summary>
	/// Spawns a tile-sized bullet under the game panel at the source cell, at 0.7 alpha, and hands
	/// it the target cube's script; its prefab must carry UISprite and CubePowerGenBulletScript
	/// components.
	/// </summary>
	private void PowerGenBulletFromTo(int srcX, int srcY, GameCube targetCubeScript)
	{
		GameObject bulletObj;
		bulletObj = ((GameObject)Instantiate(cubePowerGenBulletPrefab));
		bulletObj.transform.parent = _gamePanel.transform;
		bulletObj.transform.localPosition = GetCubePosition(srcX, srcY);
		bulletObj.transform.localScale = new Vector3(tileWidth, tileHeight, 1.0f);

		UISprite uiSpriteScript = bulletObj.GetComponent(typeof(UISprite)) as UISprite;
		uiSpriteScript.alpha = 0.7f;

		CubePowerGenBulletScript powerGenBulletScript = bulletObj.GetComponent(typeof(CubePowerGenBulletScript)) as CubePowerGenBulletScript;
		powerGenBulletScript.TargetCubeScript = targetCubeScript;    
	}


	/// <summary>
	/// Counts the run of same-typed cells through (xCo, yCo) along x, limited to the visible
	/// window, and along y, across all columns. A run of 3 or more on either axis is destroyed; a
	/// qualifying centre may become a power cube instead. Returns true if any run was cleared, and
	/// shows the total score above the centre.
	/// </summary>
	private bool CheckDisappear(int xCo, int yCo)
	{
		int horiCount, verticalCount;
		bool isDestroying = false;

		bool isMatched = false;

		bool havingEgg = false;

		int totalScore = 0;
		int totalScore2 = 0;
		int matchIndex = 0;
		bool generated = false;
		int horiType;

		// make sure the center of the region is not already disappeared.
		if (_cubeData[xCo, yCo] == null)
			return isDestroying;

		// A cell outside the visible window is never matched, even if it holds a cube.
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + WINDOW_HEIGHT) {
			return isDestroying;
		}


		// The centre type is read once here, before anything is destroyed, so the later destroy
		// loops compare against a fixed type even if the centre cell changes during the horizontal
		// pass.
		horiType = _data [xCo, yCo];

		GameCube baseScript, cubeScript;
		baseScript = cubeScript = _cubeData [xCo, yCo].GetComponent (typeof(GameCube)) as GameCube;

		if (cubeScript.IsPowerSuperBomb ()) {
			return false;
		}

		if (cubeScript.IsMusked ()) {
			return false;
		}

		// Apart from egg cubes and cubes of type 7, only codes 1-6 can start a match; any other
		// code returns false at once.
		if (cubeScript.IsEggCube () == false && cubeScript.GetCubeType() != 7) {
			if (horiType > 6 || horiType <= 0) {
				return false;
			}
		}
			
		horiCount = 1;
		// horiCountWhite counts only the matches on the larger-x side, so the first destroy loop
		// can start at the far end of that side.
		int horiCountWhite = 0;

		for (int c = xCo - 1; c >= _currentWindowStartRow; c--) {

			if (IsCubeOfType(c, yCo, _data[xCo,yCo]) == true) {
				horiCount++;
			} else {
				c = -1;
			}
		}
		for (int c = xCo + 1; c < _currentWindowStartRow + WINDOW_HEIGHT; c++) {

			if (IsCubeOfType(c, yCo, _data[xCo,yCo]) == true) {
				horiCount++;
				horiCountWhite++;
			} else {
				// Stops the loop by setting c to 100, which does this only
				// if that value is at least _currentWindowStartRow + WINDOW_HEIGHT. The same holds for the
				// vertical scan below.
				c = 100;
			}
		}

		int verType = _data[xCo,yCo];

		verticalCount = 1;

		for (int c = yCo - 1; c >= 0; c--) {
			if (IsCubeOfType(xCo, c, verType) == true) {
				verticalCount++;
			} else {
				c = -1;
			}
		}
		for (int c = yCo + 1; c < colum; c++) {
			if (IsCubeOfType(xCo, c, verType) == true) {
				verticalCount++;
			} else {
				c = 100;
			}
		}

		int powerFlag = -1;

		// Run lengths decide the power type: 5 or more on either axis gives 5, 3+ on both axes
		// gives 1, more than 3 along y gives 3, more than 3 along x gives 2, and anything else
		// stays -1. For example hori=3, vert=3 gives 1; hori=4, vert=1 gives 2; hori=2, vert=4
		// gives 3.
		if (horiCount >= 5 || verticalCount >= 5) {
			powerFlag = 5;
		} else if (horiCount >= 3 && verticalCount >= 3) {
				powerFlag = 1;

		} else if (verticalCount >3) {

				powerFlag = 3;

				// Taking this branch also clears stage2PowerFlag, the first time a y-run longer
				// than 3 is found; powerFlag stays 3 either way.
				if (stage2PowerFlag)
				{
					powerFlag = 3;
					stage2PowerFlag = false;
				}

		} else if (horiCount > 3) {
			powerFlag = 2;
		}

		if (horiCount >= 3 || verticalCount >= 3) {
			_userDragMatched = true;
		}

		if (horiCount >= 3) {

			if (horiType == 32 || horiType == 33 || horiType == 34) {
				_lastEggScript = cubeScript;
			}

			// A match made while _switching resets magicFactor to 1 and closes the training
			// banner; other matches raise it by 1, and scoreFactor grows by the run length either
			// way.
			if (_switching) {
				magicFactor = 1;
				MessageWindow.GetInstance ().CloseTrainingBanner ();
				GameTopBannerView.GetInstance ().UpdateMoves ();
			} else {
				magicFactor += 1;
			}
			scoreFactor += horiCount;

			if (havingEgg) {
				InvokeSkillMagic (xCo, yCo, _data [xCo, yCo]);
			}

			// Destroys the larger-x side first, from its far end back toward the centre, then
			// handles the centre, then the smaller-x side. matchIndex rises by one for each cube
			// destroyed in this pass, and trapped cubes have their targets stored before they are
			// removed.
			for (int c = xCo + horiCountWhite; c > xCo; c--) {
				if (IsCubeOfTypeExDestroying(c, yCo, horiType)) {
					if (havingEgg && _data[xCo, yCo] != 4) {
						InvokeSkillMagic (c, yCo, _data[xCo, yCo]);
					}

					if (IsTrappedCube (c, yCo)) {
						StoreTrappedTargetsEx (c, yCo);
					}
					totalScore += DestroyCubeByMatch (c, yCo, matchIndex++, _lastEggScript, false, powerFlag == 1);
				} else {
					c = -1;
				}
			}

			// The centre is looked up again, and may be null, before the power-cube test.
			cubeScript = _cubeData [xCo, yCo] == null ? null : _cubeData [xCo, yCo].GetComponent (typeof(GameCube)) as GameCube;

			//Combo relevant
			if (cubeScript != null && (powerFlag > 0) && UserManager.GetInstance ().Stage >= 2 &&
				!cubeScript.IsPowerCube () && !cubeScript.IsEggCube()) {

				// play power cube SE
				MusicManager.GetInstance ().PlaySE (41, 100, 4);

				cubeScript.ChangeToPowerCube (powerFlag);

				generated = true;
			} else {
				if (IsTrappedCube (xCo, yCo)) {
					StoreTrappedTargetsEx (xCo, yCo);
				}

				totalScore += DestroyCubeByMatch (xCo, yCo, matchIndex++, _lastEggScript, false, powerFlag == 1);
			}

			for (int c = xCo - 1; c >= _currentWindowStartRow; c--) {
				if (IsCubeOfTypeExDestroying(c, yCo, horiType)) {
					if (havingEgg && _data[xCo, yCo] != 4) {
						InvokeSkillMagic (c, yCo, _data[xCo, yCo]);
					}

					if (IsTrappedCube (c, yCo)) {
						StoreTrappedTargetsEx (c, yCo);
					}
					totalScore += DestroyCubeByMatch (c, yCo, matchIndex++, _lastEggScript, false, powerFlag == 1);
				} else {
					c = -1;
				}
			}

			isMatched = true;

		} //if (horiCount >= 3) {

		if (verticalCount >= 3) {

			if (verType == 32 || verType == 33 || verType == 34) {
				_lastEggScript = cubeScript;
			}

			if (_switching) {
				magicFactor = 1;
				MessageWindow.GetInstance ().CloseTrainingBanner ();
				GameTopBannerView.GetInstance ().UpdateMoves ();
			} else {
				magicFactor += 1;
			}

			scoreFactor += verticalCount;

			// Looked up again so this pass sees the centre as the x pass left it.
			cubeScript = _cubeData [xCo, yCo] == null ? null : _cubeData [xCo, yCo].GetComponent (typeof(GameCube)) as GameCube;

			if (cubeScript != null && (powerFlag > 0) && UserManager.GetInstance ().Stage >= 2 &&
				!cubeScript.IsPowerCube () && !cubeScript.IsEggCube()) {

				// play power cube SE
				MusicManager.GetInstance ().PlaySE (41, 100, 4);

				cubeScript.ChangeToPowerCube (powerFlag);
			} else {
				// If the x pass has just made the centre a power cube, it is neither converted
				// again nor destroyed here, so an L or T match keeps the new power cube.
				if (cubeScript != null && cubeScript.IsPowerCube() && generated) {
					
				} else {
					if (IsTrappedCube (xCo, yCo)) {
						StoreTrappedTargetsEx (xCo, yCo);
					}

					// The y pass handles the centre before its neighbours and passes index 0 and
					// true to every DestroyCubeByMatch call, unlike the x pass's rising matchIndex
					// and false.
					totalScore2 += DestroyCubeByMatch (xCo, yCo, 0, _lastEggScript, true, powerFlag == 1);
				}
			}

			if (havingEgg) {
				InvokeSkillMagic (xCo, yCo, _data [xCo, yCo]);
			}
				
			for (int c = yCo-1; c >= 0; c--) {
				if (IsCubeOfTypeExDestroying(xCo, c, verType)) {
					if (havingEgg && _data[xCo, yCo] != 4) {
						InvokeSkillMagic (xCo, c, _data[xCo, yCo]);
					}

					if (IsTrappedCube (xCo, c)) {
						StoreTrappedTargetsEx (xCo, c);
					}
					totalScore2 += DestroyCubeByMatch (xCo, c, 0, _lastEggScript, true, powerFlag == 1);
				} else {
					c = -1;
				}
			}

			for (int c = yCo+1; c < colum; c++) {
				if (IsCubeOfTypeExDestroying(xCo, c, verType)) {
					if (havingEgg && _data[xCo, yCo] != 4) {
						InvokeSkillMagic (xCo, c, _data[xCo, yCo]);
					}
					if (IsTrappedCube (xCo, c)) {
						StoreTrappedTargetsEx (xCo, c);
					}
					totalScore2 += DestroyCubeByMatch (xCo, c, 0, _lastEggScript, true, powerFlag == 1);
				} else {
					c = 100;
				}
			}

			isMatched = true;
		} //if (verticalCount >= 3)


		if (horiCount >= 3 || verticalCount >= 3) {
			_userDragMatched = true;

		} //if (horiCount >= 3 || verticalCount >= 3) 

		if (totalScore + totalScore2 > 0) {
			// baseScript still points at the original centre, because cubeScript may have been
			// reassigned or set to null above, so the score text appears where the match was
			// found.
			ShowGameTextAt (baseScript.transform.localPosition.x, baseScript.transform.localPosition.y, "+" + (totalScore + totalScore2).ToString ());
		}

		return isMatched;
	} // CHECK_DISAPPEAR

	public bool IsSuperPowerSplashing()
	{
		return _superPowerFlag;
	}

	/// <summary>
	/// Spawns a prop3 bullet at the source cell that follows the target cube's transform and
	/// carries the current _superBombTargetPowerType. It returns without spawning if the source is
	/// outside the visible window or the column range.
	/// </summary>
	private void SuperPowerPieceFlyFromToCube1(int x1, int y1, GameObject cube){
		if( x1 < _currentWindowStartRow ||  x1 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}
		if (y1 < 0 || y1 >= colum)
		{
			return;
		}
		GameObject starObj;   // the bullet !!!!!!!!!
		GameCube cubeScript;
		cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
		starObj = ((GameObject)Instantiate(prop3BulletPrefab));

		starObj.transform.parent = _gamePanel.transform;
		starObj.name = "SuperPower";
		//star power particle generation && movement
		starObj.transform.localPosition = GetCubePosition(x1, y1);
		starObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Props3PowerScript1 superPowerScript = starObj.GetComponent(typeof(Props3PowerScript1)) as Props3PowerScript1;
		superPowerScript.targetTransform = cubeScript.transform;
		superPowerScript.PowerFlag = _superBombTargetPowerType;
		superPowerScript.cubeScript = cubeScript;
	}		

	/// <summary>
	/// Gives an existing butterfly a new random target of its own cube type, marks that cube as
	/// targeted, and updates the stored target position, object and script.
	/// </summary>
	public void ButterFlyBulletReflyToAnotherCube(ButterFlyBulletScript butterflyScript){
		int x3, y3;
		GameObject targetCube = GetARandomFruitForButterFly (out x3, out y3, butterflyScript.CubeType);
		GameCube cubeScript;
		cubeScript = targetCube.GetComponent(typeof(GameCube)) as GameCube;
		cubeScript.ButterflyTargeted = true;
		butterflyScript.TargetPos = GetCubePosition (cubeScript.GetCOX (), cubeScript.GetCOY ());
		butterflyScript.CubeObj = targetCube;
		butterflyScript.CubeBaseScript = cubeScript;
	}

	/// <summary>
	/// Sets the source cube's FruitScore to 800, plays the sound, launches one butterfly at a
	/// random cube of cubeType, then starts the PowerLast coroutine by name with 0.1f. The score,
	/// sound and coroutine happen even if the launch returns early for an out-of-window source.
	/// </summary>
	public void BirthAButterFlyToCube(int srcXCo, int srcYCo, GameCube srcCubeScript, int cubeType, int powerType = 0){
		srcCubeScript.FruitScore = 800;
		MusicManager.GetInstance().PlaySE(5, 100, 3);

		int x3, y3;

			GameObject targetCube = GetARandomFruitForButterFly (out x3, out y3, cubeType);
			ButterFlyBulletFlyFromToCube (srcXCo, srcYCo, targetCube, cubeType, powerType);

		StartCoroutine ("PowerLast", 0.1f);
	}

	/// <summary>
	/// Spawns the butterfly bullet at the source cell, links it and the target cube to each other,
	/// starts the target's light animation and turns the sprite toward the target.
	/// </summary>
	private void ButterFlyBulletFlyFromToCube(int x1, int y1, GameObject cube, int cubeType, int powerType = 0){
		if( x1 < _currentWindowStartRow ||  x1 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}

		if (y1 < 0 || y1 >= colum)
		{
			return;
		}

		GameObject starObj;
		GameCube cubeScript;
		cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
		starObj = ((GameObject)Instantiate(butterFlyBulletPrefab));

		starObj.transform.parent = _gamePanel.transform;
		starObj.name = "ButterFlyBullet";
		starObj.transform.localPosition = GetCubePosition(x1, y1);
		starObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Vector3 tempVec = GetCubePosition(x1, y1) - GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY());

		ButterFlyBulletScript butterFlyScript = starObj.GetComponent(typeof(ButterFlyBulletScript)) as ButterFlyBulletScript;
		butterFlyScript.TargetPos = GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY());
		butterFlyScript.CubeObj = cube;
		butterFlyScript.CubeBaseScript = cubeScript;
		butterFlyScript.CubeType = cubeType;
		butterFlyScript.PowerType = powerType;

		cubeScript.ButterflyTargeted = true;
		cubeScript.ButterflyScript = butterFlyScript;
		cubeScript.DisplaySuperPowerLightAnim ();

		tempVec = (starObj.transform.localPosition - GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY()));


		// tempVec runs from the target to the source. A zero x is handled separately, giving 90°
		// or 270°, so the atan of y/x is never taken with x zero. For negative x, 180 is
		// subtracted to reach the left half-plane: (-80, -80) gives atan(1) = 45°, minus 180 =
		// -135°.
		if (tempVec.x == 0) {
			if (tempVec.y >= 0) {
				starObj.transform.Rotate (new Vector3 (0, 0, 1), 90);
			} else {
				starObj.transform.Rotate (new Vector3 (0, 0, 1), 270);
			}
		} else if (tempVec.x > 0) {
			starObj.transform.Rotate (new Vector3 (0, 0, 1), Mathf.Atan (tempVec.y / tempVec.x) * 180 / Mathf.PI);
		} else {
			starObj.transform.Rotate (new Vector3 (0, 0, 1), Mathf.Atan (tempVec.y / tempVec.x) * 180 / Mathf.PI - 180);
		}
	}

	/// <summary>
	/// Spawns a super-power piece at the source cell, aimed at a given cube object, and stores the
	/// target's grid position, object and script along with the current power type.
	/// </summary>
	private void SuperPowerPieceFlyFromToCube(int x1, int y1, GameObject cube){
		if( x1 < _currentWindowStartRow ||  x1 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}

		if (y1 < 0 || y1 >= colum)
		{
			return;
		}

		GameObject starObj;
		GameCube cubeScript;
		cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
		starObj = ((GameObject)Instantiate(superPowerPiecePrefab));

		starObj.transform.parent = _gamePanel.transform;
		starObj.name = "SuperPower";
		//star power particle generation && movement
		starObj.transform.localPosition = GetCubePosition(x1, y1);
		starObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Vector3 tempVec = GetCubePosition(x1, y1) - GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY());

		// The same target-to-source angle as above, but with no separate zero-x case; when x is
		// zero and y is not, y/x is infinite and Atan gives ±90°.
		if (tempVec.x >= 0) {
			starObj.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(tempVec.y / tempVec.x) * 180 / Mathf.PI);
		} else {
			starObj.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(tempVec.y / tempVec.x) * 180 / Mathf.PI - 180);
		}

		SuperPowerScript superPowerScript = starObj.GetComponent(typeof(SuperPowerScript)) as SuperPowerScript;
		superPowerScript.TargetPos = GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY());
		superPowerScript.PowerFlag = _superBombTargetPowerType;
		superPowerScript.CubeObj = cube;
		superPowerScript.CubeBaseScript = cubeScript;
	}

	// require, x2, y2 are the position of center of the effect.
	private void SuperPowerPieceFlyFromTo1(int x1, int y1, int x2, int y2, GameCube cubeScript)
	{
		if( x1 < _currentWindowStartRow ||  x1 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}
		if( x2 < _currentWindowStartRow ||  x2 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}
		if (y1 < 0 || y1 >= colum) {
			return;
		}

		if (y2 < 0 || y2 >= colum) {
			return;
		}

		if (cubeScript.transform.localPosition.y > row * tileHeight) {
			return;
		}


		GameObject starObj;   // the bullet !!!!!!!!!

		starObj = ((GameObject)Instantiate(prop3BulletPrefab));

		starObj.transform.parent = _gamePanel.transform;
		starObj.name = "SuperPower";
		//star power particle generation && movement
		starObj.transform.localPosition = GetCubePosition(x1, y1);
		starObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Props3PowerScript1 superPowerScript = starObj.GetComponent(typeof(Props3PowerScript1)) as Props3PowerScript1;
		superPowerScript.targetTransform = cubeScript.transform;
		superPowerScript.PowerFlag = _superBombTargetPowerType;
		superPowerScript.cubeScript = cubeScript;
		// This flag is what sets this variant apart from SuperPowerPieceFlyFromToCube1, which uses
		// the same prefab and script but leaves it unset.
		superPowerScript.CheckDestroyTypeWallFlag = true;
	}



	// require, x2, y2 are the position of center of the effect.
	private void SuperPowerPieceFlyFromTo(int x1, int y1, int x2, int y2)
	{
		if( x1 < _currentWindowStartRow ||  x1 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}

		if( x2 < _currentWindowStartRow ||  x2 >= _currentWindowStartRow + WINDOW_HEIGHT)
		{
			return;
		}

		if (y1 < 0 || y1 >= colum) {
			return;
		}

		if (y2 < 0 || y2 >= colum) {
			return;
		}

		if (_cubeData[x2, y2] == null) {
			return;
		}


		GameObject starObj;   // the bullet !!!!!!!!!

		starObj = ((GameObject)Instantiate(superPowerPiecePrefab));

		starObj.transform.parent = _gamePanel.transform;
		starObj.name = "SuperPower";
		//star power particle generation && movement
		starObj.transform.localPosition = GetCubePosition(x1, y1);
		starObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Vector3 tempVec = GetCubePosition(x1, y1) - GetCubePosition(x2, y2);

		if (tempVec.x >= 0) {
			starObj.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(tempVec.y / tempVec.x) * 180 / Mathf.PI);
		} else {
			starObj.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(tempVec.y / tempVec.x) * 180 / Mathf.PI - 180);
		}

		SuperPowerScript superPowerScript = starObj.GetComponent(typeof(SuperPowerScript)) as SuperPowerScript;
		superPowerScript.TargetPos = GetCubePosition(x2, y2);
		superPowerScript.PowerFlag = _superBombTargetPowerType;
		superPowerScript.CubeObj = _cubeData[x2, y2];
	}
}
