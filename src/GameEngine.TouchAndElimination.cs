/*
 * Handles board input and elimination for the game engine. In stage mode 9 it totals the dragged
 * cubes of the selected type against the stage's colour sequence. It routes the Escape key to
 * close the topmost window or change view. It gates cube presses and clicks, and answers grid
 * questions about movable, empty and edge cubes and frame borders. It flood-fills same-type groups
 * by setting each cube's Focus flag, which DoElimination then uses up one cube at a time. Cube
 * state is shared through _cubeData (objects), _data (type codes) and the visible row window from
 * _currentWindowStartRow spanning WINDOW_HEIGHT rows.
 */
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// Sums OutputNum over cubes of _selectedJewelType in rows _currentWindowStartRow up to the
    /// last board row. It counts cubes already Selected, plus unselected cubes whose shadow block
    /// is more opaque than 0.7. Example: selected cubes worth 1 and 2 plus one shaded, unselected
    /// cube worth 1 give 4.
    /// </summary>
    int GetFruitNumDraggedSelected()
    {
        int selected_num = 0;

        foreach (GameObject cube in allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;

            // GetCOX is the cube's row; rows above the window start or past the board are not
            // counted.
            if (cubeScript.GetCOX() < _currentWindowStartRow || cubeScript.GetCOX() >= row)
                continue;

            if (cubeScript.Selected && IsTheSameType(cubeScript.GetCubeType(), _selectedJewelType))
            {
                selected_num += cubeScript.OutputNum;
            }
        }

        for (int i = _currentWindowStartRow; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                // Shading above 0.7 counts as under the current drag; the !Selected test on the
                // next line keeps a cube found by the first loop from being added twice.
                if (_backgroundShadowBlock[i, j] != null && _backgroundShadowBlock[i, j].alpha > 0.7f && _cubeData[i,j] != null)
                {
                    GameCube cubeScript = _cubeData[i,j].GetComponent(typeof(GameCube)) as GameCube;
                    if (!cubeScript.Selected && IsTheSameType(cubeScript.GetCubeType(), _selectedJewelType))
                    {
                        selected_num += cubeScript.OutputNum;
                    }
                }
            }
        }
        return selected_num;
    }

    /// <summary>
    /// Moves the colour-sequence counter forward once the dragged total reaches the current target.
    /// Example: target 5 and total 5 gives 5 &gt; 5 false, so ColorSeqCount goes up; a total of 4
    /// leaves it unchanged.
    /// </summary>
    void UpdateFruitNumDragged(int count)
    {
        if (StageManager.GetInstance().StageMode != 9)
            return;
        int selected_num = GetFruitNumDraggedSelected();

        int counter_count = StageManager.GetInstance().ColorSeqCount;
        if ( StageManager.GetInstance().GetColorSeq(counter_count) > selected_num )
        {
            return;
        }

        StageManager.GetInstance().ColorSeqCount++;
    }

    /// <summary>
    /// Shows "selected/target" beside the cell of the last drag, in stage mode 9 only, and hides
    /// the label when the total is zero.
    /// </summary>
    void ShowFruitNumDragged(float x11, float y11)
    {

        if ( StageManager.GetInstance().StageMode != 9)
            return;

        Vector3 pos = GetCubePosition(_lastDragX, _lastDragY);

        int selected_num = GetFruitNumDraggedSelected();
        if (selected_num <= 0)
        {
            HideFruitNumDragged();
            return;
        }

        _fruitsNumDraggedLabel.alpha = 1.0f;
        _fruitNumDraggedBgSprite.alpha = 1.0f;

        int counter_count = StageManager.GetInstance().ColorSeqCount;
        _fruitsNumDraggedLabel.text = selected_num.ToString() + "/" + StageManager.GetInstance().GetColorSeq(counter_count);

        // On the last row (row - 1) the label is moved half a tile toward -y, on any other row
        // half a tile toward +y.
        if (_lastDragX == (row - 1))
        {
            _fruitsNumDraggedLabel.transform.localPosition = new Vector3(pos.x, pos.y - tileHeight / 2.0f, _fruitsNumDraggedLabel.transform.localPosition.z);
            // The background sprite takes the label's z so both sit at the same depth.
            _fruitNumDraggedBgSprite.transform.localPosition = new Vector3(pos.x, pos.y - tileHeight / 2.0f, _fruitsNumDraggedLabel.transform.localPosition.z);
        }
        else
        {
            _fruitsNumDraggedLabel.transform.localPosition = new Vector3(pos.x, pos.y + tileHeight / 2.0f, _fruitsNumDraggedLabel.transform.localPosition.z);
            _fruitNumDraggedBgSprite.transform.localPosition = new Vector3(pos.x, pos.y + tileHeight / 2.0f, _fruitsNumDraggedLabel.transform.localPosition.z);
        }
    }

    void HideFruitNumDragged()
    {
        _fruitsNumDraggedLabel.alpha = 0.0f;
        _fruitNumDraggedBgSprite.alpha = 0.0f;
    }

    /// <summary>
    /// Handles Escape as one press-and-release: escPressed must be set by a key-down before a
    /// key-up acts, and it is cleared on the first handled release, so further OnGUI calls in the
    /// same frame do nothing. Open layers are checked in this order: message window, stage pass
    /// view, boost training window, stage target banner, stage view. Only the first one found is
    /// closed before returning.
    /// </summary>
    void OnGUI()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            escPressed = true;
        }
        if (Input.GetKeyUp(KeyCode.Escape) && escPressed == true)
        {
            escPressed = false;
            {
                if (MessageWindow.GetInstance().IsMessageWindowOn())
                {
                    if (SettingManager.GetInstance().IsSEEnable())
                    {
                        MusicManager.GetInstance().PlayButtonClickSound();
                    }
                    MessageWindow.GetInstance().Hide();
                    return;
                }

                if (MainView.GetInstance().IsStagePassViewShow())
                {
                    if (SettingManager.GetInstance().IsSEEnable())
                    {
                        MusicManager.GetInstance().PlayButtonClickSound();
                    }
                    MainView.GetInstance().HideStagePassView();
                    return;
                }

                if (MessageWindow.GetInstance().IsBoostTrainingWindowShow())
                {
                    MessageWindow.GetInstance().CloseBoostTrainingWindow();
                    // Closing the training window also uncovers the cubes.
                    GameEngine.GetInstance().UnCoverAllCubes();
                    return;
                }
                if (MessageWindow.GetInstance().IsShowStargetTargetBanner())
                {
                    MessageWindow.GetInstance().CloseStageTargetBannerIm();
                    return;
                }


                if (MainView.GetInstance().IsStageViewShow())
                {
                    if (SettingManager.GetInstance().IsSEEnable())
                    {
                        MusicManager.GetInstance().PlayButtonClickSound();
                    }
                    MainView.GetInstance().HideStageView();
                    return;
                }

                // The current view code decides the action. View 2 opens the pause window. Views
                // 3, 4, 5, 7 and 8 go to view 1. Views 1 and 13 either hide the stage view and
                // leaderboard panel or ask to quit with message code 8.
                switch (UIManager.GetInstance().CurrentView())
                {
                    // Pausing is refused while splashing, while the game is about to end, when the
                    // game timer is not running, or while the view window is moving.
                    case 2:
                        if (GameEngine.GetInstance().Splashing)
                        {
                            return;
                        }
                        if (GameEngine.GetInstance().GamePendingEnd())
                        {
                            return;
                        }
                        if (false == GameEngine.GetInstance().GameTimePlaying())
                        {
                            return;
                        }
                        if (GameEngine.GetInstance().IsViewWindowMoving())
                        {
                            return;
                        }
                        if (SettingManager.GetInstance().IsSEEnable())
                        {
                            MusicManager.GetInstance().PlayButtonClickSound();
                        }
                        MessageWindow.GetInstance().ShowPauseWindow();
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 7:
                    case 8:
                        if (SettingManager.GetInstance().IsSEEnable())
                        {
                            MusicManager.GetInstance().PlayButtonClickSound();
                        }
                        UIManager.GetInstance().ShowView(1);
                        break;
                    case 1:
                    case 13:
                        if (SettingManager.GetInstance().IsSEEnable())
                        {
                            MusicManager.GetInstance().PlayButtonClickSound();
                        }
                        if (MainView.GetInstance().IsStageViewShow())
                        {
                            MainView.GetInstance().HideStageView();
                            FacebookLeaderboardPannel.GetInstance().HideWindow();
                        }
                        else
                            MessageWindow.GetInstance().ShowMessage("Quit game?", "Are your sure to quit game?", 8);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only stamps lastMatchTime; the coordinates are not used.
    /// </summary>
    public void NotifyCubeRelease(int xCo, int yCo)
    {
        lastMatchTime = DateTime.Now;
    }

    /// <summary>
    /// Runs a chain of guards on a press, and only a press that passes all of them refreshes
    /// lastMatchTime. With no moves left it starts the pending loss, if no loss check is already
    /// pending and CheckLose agrees, and then stops.
    /// </summary>
    public void NotifyCubePress(int xCo, int yCo, GameCube cubeS, Vector3 startP)
    {
        // These are stored before any guard, so even a rejected press changes the cell that Switch
        // later uses as its first cube.
        _pressedCubeX = xCo;
		_pressedCubeY = yCo;

        if (!_gamePlaying || _loseAnimingFlag)
            return;

        if (StageManager.GetInstance().StageMoves <= 0)
        {
            if ( !StageManager.GetInstance().IsPendingCheckLose() && StageManager.GetInstance().CheckLose())
            {
                GameLosePending();
            }
            return;
        }

        // Presses on rows outside the visible window [_currentWindowStartRow,
        // _currentWindowStartRow + WINDOW_HEIGHT) are ignored.
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
            return;

        if (victoryAnimingFlag || _victoryDialogAniming)
            return;

        if (BossAtttacking)
            return;
        if (BossManager.GetInstance().Attacking)
            return;

        if (IsViewWindowMoving())
        {
            PrintDebugMessage("GameEngine NotifyCubePress ViewWindow moving");
            return;
        }

		if (_pendingGameLose || _pendingGameVictory || _gamePendingV)
        {
            PrintDebugMessage("GameEngine NotifyCubePress _pendingGameVictory");
            return;
        }
        if (HaveMovingCubesEx())
        {
            PrintDebugMessage("GameEngine NotifyCubePress HaveMovingCubes");
            return;
        }
		if (DestroyingCubes)
        {
            PrintDebugMessage("GameEngine NotifyCubePress DestroyingCubes");
            return;
        }
		if (ISDestroying(xCo, yCo))
        {
            PrintDebugMessage("GameEngine NotifyCubePress ISDestroying(xCo,yCo)");
            return;
        }
        if (IsCubeChained(xCo, yCo))
        {
            PrintDebugMessage("GameEngine NotifyCubePress BackgroundBlockDChain");
            return;
        }

        // Checked again last, so a press that passes every other guard can still start the pending
        // loss.
        if (StageManager.GetInstance().CheckLose())
        {
            GameLosePending();
            return;
        }

		lastMatchTime = DateTime.Now;
    }

	/// <summary>
	/// True if any cell in row r, across all columns, passes IsMovableCube.
	/// </summary>
	public bool HaveMovableCubeRow(int r)
	{
		// The loop variable hides the colum field, so the bound has to be written as this.colum.
		for(int colum = 0; colum < this.colum;colum++ )
		{
			if(IsMovableCube(r, colum))
			{
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// True if any cell in column c passes IsMovableCube, scanning every board row and not just the
	/// visible window.
	/// </summary>
	public bool HaveMovableCubeColum(int c)
	{
		for(int row = 0;row<this.row;row++)
		{
			if(IsMovableCube(row, c))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// A cell can fall only if it is on the board, holds a cube, has an entry in
	/// cubesScriptReflection, and that cube is not fixed.
	/// </summary>
	public bool IsFallableCube(int xCo, int yCo)
	{
		if(xCo<0 || xCo>=row)
		{
			return false;
		}
		
		if(yCo<0 || yCo>=colum)
		{
			return false;
		}
		
		if (_cubeData [xCo, yCo] == null) 
		{
			return false;
		}
		
		if(cubesScriptReflection[xCo,yCo] == null)
		{
			return false;
		}
		
		GameCube script = (_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube);
		if(script.IsFixedCube())
		{
			return false;
		}
		
		return true;
	}

    /// <summary>
    /// Cells off the board count as not empty, as do wall cells and cells where HaveCubeWithTarget
    /// finds a cube.
    /// </summary>
    public bool IsEmptyCube(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
        {
            return false;
        }
        if (HaveCubeWithTarget(xCo, yCo))
        {
            return false;
        }
        return true;
    }

	/// <summary>
	/// A cube can be moved only if it is on the board, present, and is none of the special kinds:
	/// fixed, diamond, enemy, piggy, eggy, UFO or ball.
	/// </summary>
	public bool IsMovableCube(int xCo, int yCo)
	{
		if(xCo<0 || xCo>=row)
		{
			return false;
		}
		
		if(yCo<0 || yCo>=colum)
		{
			return false;
		}
		
		if (_cubeData [xCo, yCo] == null) 
		{
			return false;
		}
		
		GameCube script = (_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube);
        if (script.IsFixedCube())
		{
			return false;
		}
        if (script.IsDiamondCube())
        {
            return false;
        }
        if (script.IsEnemyCube())
        {
            return false;
        }
        if (script.IsPiggyCube())
        {
            return false;
        }
        if (script.IsEggyCube())
        {
            return false;
        }
        if (script.IsUFOCube())
        {
            return false;
        }
        if (script.IsBallCube())
        {
            return false;
        }

        return true;
	}

    /// <summary>
    /// Compares rendered local x positions, not column indices, with the other cubes in the same
    /// row, skipping empty cells, itself and non-dragging cubes. The diamond test is on the cube
    /// passed in, so for a diamond every comparison is skipped and the result is true.
    /// </summary>
    bool IsMostLeftCube(GameCube cubeScript)
    {
        for (int i = 0; i <= (colum - 1); i++)
        {
            GameCube script = GetCubeScriptWithTarget(cubeScript.GetCOX(), i);
            if (script == null)
                continue;
            if (script.Equals(cubeScript))
                continue;
            if (script.IsNonDraggingCube())
                continue;
            if (cubeScript.IsDiamondCube())
                continue;
            if (script.transform.localPosition.x < cubeScript.transform.localPosition.x)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Mirror of IsMostLeftCube: false as soon as any counted cube in the row sits further right in
    /// local x.
    /// </summary>
    bool IsMostRightCube(GameCube cubeScript)
    {
        for (int i = 0; i <= (colum - 1); i++)
        {
            GameCube script = GetCubeScriptWithTarget(cubeScript.GetCOX(), i);
            if (script == null)
                continue;

            if (script.Equals(cubeScript))
                continue;
            if (script.IsNonDraggingCube())
                continue;
            if (cubeScript.IsDiamondCube())
                continue;
            if (script.transform.localPosition.x > cubeScript.transform.localPosition.x)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Scans only the visible window rows in the cube's column; a larger local y counts as higher,
    /// and any counted cube above makes the result false.
    /// </summary>
    bool IsMostTopCube(GameCube cubeScript)
    {
        for (int i = _currentWindowStartRow; i <= _currentWindowStartRow + WINDOW_HEIGHT - 1; i++)
        {
            GameCube script = GetCubeScriptWithTarget(i, cubeScript.GetCOY());
            if (script == null)
                continue;
            if (script.Equals(cubeScript))
                continue;
            if (script.IsNonDraggingCube())
                continue;
            if (cubeScript.IsDiamondCube())
                continue;
            if (script.transform.localPosition.y > cubeScript.transform.localPosition.y)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same window scan as IsMostTopCube, but a smaller local y counts as lower.
    /// </summary>
    bool IsMostBottomCube(GameCube cubeScript)
    {
        for (int i = _currentWindowStartRow; i <= _currentWindowStartRow + WINDOW_HEIGHT - 1; i++)
        {
            GameCube script = GetCubeScriptWithTarget(i, cubeScript.GetCOY());
            if (script == null)
                continue;
            if (script.Equals(cubeScript))
                continue;
            if (script.IsNonDraggingCube())
                continue;
            if (cubeScript.IsDiamondCube())
                continue;
            if (script.transform.localPosition.y < cubeScript.transform.localPosition.y)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Borders are stored only as right and bottom edges of cells. Direction 1 therefore reads the
    /// right edge of the left neighbour (yCo - 1), 2 the cell's own right edge, 3 the bottom edge
    /// of the row xCo + 1, and 4 the cell's own bottom edge. Example: direction 1 at (2,3) checks
    /// the right borders of (2,2). Any other direction returns false.
    /// </summary>
    public bool CheckFrameBorder(int xCo, int yCo, int direction)
    {
        switch (direction)
        {
            case 1:
                if (StageManager.GetInstance().BackgroundFrameBorderRight1(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight2(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight3(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight4(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRightFix(xCo, yCo - 1) 
                    )
                    return true;
                break;
            case 2:
                if (StageManager.GetInstance().BackgroundFrameBorderRight1(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight2(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight3(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight4(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRightFix(xCo, yCo) 
                    )
                    return true;
                break;
            case 3:
                if (StageManager.GetInstance().BackgroundFrameBorderBottom1(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom2(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom3(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom4(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottomFix(xCo + 1, yCo) 
                    )
                    return true;
                break;
            case 4:
                if (StageManager.GetInstance().BackgroundFrameBorderBottom1(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom2(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom3(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom4(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottomFix(xCo, yCo)
                    )
                    return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// True if any cell in row r has one of the five right-border kinds.
    /// </summary>
    public bool CheckFrameBorderRow(int r)
    {
        for (int i = 0; i < colum; i++)
        {
            if (StageManager.GetInstance().BackgroundFrameBorderRight1(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRight2(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRight3(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRight4(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRightFix(r, i)
                )
                return true;
        }
        return false;
    }

    /// <summary>
    /// True if any visible-window cell in column c has one of the five bottom-border kinds.
    /// </summary>
    public bool CheckFrameBorderColum(int c)
    {
        for (int i = _currentWindowStartRow; i <= _currentWindowStartRow + WINDOW_HEIGHT - 1; i++)
        {
            if (StageManager.GetInstance().BackgroundFrameBorderBottom1(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottom2(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottom3(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottom4(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottomFix(i, c)
                )
                return true;
        }
        return false;
    }

    /// <summary>
    /// When a power will be made and this cube is not the clicked one, spawns a bullet at the
    /// cube's position, sized to one tile at 0.7 alpha, aimed at the clicked cube and carrying the
    /// power type. The cube is destroyed in every case.
    /// </summary>
    void DestroyCubePopStone(int xCo, int yCo, int index, int resPower, GameCube clickedCubeScript)
    {
        GameCube cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        if (resPower > 0 && !cubeScript.Equals(clickedCubeScript))
        {
            GameObject bullet = (GameObject)Instantiate(cubePowerGenBulletPrefab);
            bullet.transform.parent = _gamePanel.transform;
            bullet.transform.localPosition = cubeScript.transform.localPosition;
            bullet.transform.localScale = new Vector3(tileWidth, tileHeight, 1);

            UISprite bulletSprite = (UISprite)bullet.GetComponent(typeof(UISprite));
            bulletSprite.alpha = 0.7f;

            CubePowerGenBulletScript script = (CubePowerGenBulletScript)bullet.GetComponent(typeof(CubePowerGenBulletScript));
            script.TargetCubeScript = clickedCubeScript;
            script.PowerType = resPower;
        }
        cubeScript.DestroyMeNormal(0);
    }

    /// <summary>
    /// Finds the first Focus cube scanning from the window start to the last row. If a power is due
    /// and this is the clicked cube, it is kept and flagged PowerToBeFlag; any other Focus cube is
    /// destroyed. Focus is cleared before each true return, so repeated calls run out and finally
    /// return false.
    /// </summary>
    public bool DoEliminationOneCube(int resPower, GameCube clickedCubeScript)
    {
        for (int i = _currentWindowStartRow; i <= row - 1; i++)
        {
            for (int j = 0; j <= (colum - 1); j++)
            {
                if (_cubeData[i, j] != null)
                {
                    GameCube cubeScript = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                    if (cubeScript.Focus)
                    {
                        if (resPower > 0 && cubeScript.Equals(clickedCubeScript))
                        {
                            cubeScript.Focus = false;
                            cubeScript.PowerToBeFlag = true;

                            return true;
                        }
                        cubeScript.Focus = false;

                        DestroyCubePopStone(i, j, 0,resPower,clickedCubeScript);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses a power from the group size and the user's stage, taking the first rule that fits.
    /// Example: 8 blocks at stage 4 fails the 11 and 9 rules and gets BLOCKS_POWER_BOMB3. Any group
    /// below 5, or any group at stage 1, gets 0 and no power cube.
    /// </summary>
    void DoElimination(int blocksNum, GameCube clickedCubeScript)
    {
        int resPower = 0;
        if (blocksNum >= 11 && UserManager.GetInstance().Stage >= 5 )
        {
            resPower = BLOCKS_POWER_BOMB5;
        }
        else if (blocksNum >= 9 && UserManager.GetInstance().Stage >= 4)
        {
            resPower = 15;
        }
        else if (blocksNum >= 7 && UserManager.GetInstance().Stage >= 3)
        {
            resPower = BLOCKS_POWER_BOMB3;
        }
        else if (blocksNum >= 5 && UserManager.GetInstance().Stage >= 2)
        {
            // Range(1, 3) on ints excludes 3, so power 11 and BLOCKS_POWER_COLUM each have an even
            // chance.
            if ( UnityEngine.Random.Range(1, 3) == 1)
                resPower = 11;
            else
                resPower = BLOCKS_POWER_COLUM;
        }

        // Removes one Focus cube per pass until none are left, then records destroyingTime and
        // starts the DestroyingCubesStopCo coroutine once.
        while (true)
        {
            if (DoEliminationOneCube (resPower, clickedCubeScript))
            {
                continue;
            }
            else
            {
                destroyingTime = DateTime.Now;
                StartCoroutine("DestroyingCubesStopCo");
            }
            break;
        }
    }

    /// <summary>
    /// Recursive four-way flood fill within the visible window. It counts cubes whose _data code
    /// equals type and that are neither power cubes nor masked. Focus marks a cell as visited,
    /// which stops the recursion; the flags stay set until ClearSelection or DoElimination clears
    /// them. Example: three same-type cubes in an L shape return 1 + 1 + 1 = 3.
    /// </summary>
    int CheckCanEliminate(int xCo, int yCo, int type)
    {
        int cannum = 0;
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
            return cannum;
        if (yCo < 0 || yCo >= colum)
            return cannum;
        if (_cubeData[xCo, yCo] == null)
            return cannum;
        GameCube cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
        if (cubeScript.IsPowerCube())
            return cannum;
        if (cubeScript.IsMusked())
            return cannum;
        if (_data[xCo, yCo] != type)
            return cannum;
        if (cubeScript.Focus)
            return cannum;
        cannum++;
        cubeScript.Focus = true;
        cannum += CheckCanEliminate(xCo - 1, yCo, type);
        cannum += CheckCanEliminate(xCo + 1, yCo, type);
        cannum += CheckCanEliminate(xCo, yCo - 1, type);
        cannum += CheckCanEliminate(xCo, yCo + 1, type);
        return cannum;
    }

    /// <summary>
    /// Same flood fill across all board rows, without the mask test, and calling ShowHint on each
    /// cube it counts; it also leaves Focus set.
    /// </summary>
    int CheckHintCanEliminate(int xCo, int yCo, int type)
    {
        int cannum = 0;
        if (xCo < 0 || xCo >= row)
            return cannum;
        if (yCo < 0 || yCo >= colum)
            return cannum;
        if (_cubeData[xCo, yCo] == null)
            return cannum;
        GameCube cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
        if (cubeScript.IsPowerCube())
            return cannum;
        if (_data[xCo, yCo] != type)
            return cannum;
        if (cubeScript.Focus)
            return cannum;
        cannum++;
        cubeScript.Focus = true;
        cubeScript.ShowHint();
        cannum += CheckHintCanEliminate(xCo - 1, yCo, type);
        cannum += CheckHintCanEliminate(xCo + 1, yCo, type);
        cannum += CheckHintCanEliminate(xCo, yCo - 1, type);
        cannum += CheckHintCanEliminate(xCo, yCo + 1, type);
        return cannum;
    }

    /// <summary>
    /// Type test over the whole board; masked cubes never match, power cubes can.
    /// </summary>
    bool CubeOfType(int xCo, int yCo, int type)
    {
        if (xCo < 0 || xCo >= row)
            return false;
        if (yCo < 0 || yCo >= colum)
            return false;
        if (_cubeData[xCo, yCo] == null)
            return false;
        GameCube cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
        if (cubeScript.IsMusked())
            return false;
        return _data[xCo, yCo] == type;
    }

    /// <summary>
    /// Stricter type test: only visible-window rows, and masked and power cubes never match.
    /// </summary>
    bool CubeOfType1(int xCo, int yCo, int type)
    {
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
            return false;
        if (yCo < 0 || yCo >= colum)
            return false;
        if (_cubeData[xCo, yCo] == null)
            return false;
        GameCube cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
        if (cubeScript.IsMusked())
            return false;
        if (cubeScript.IsPowerCube())
            return false;
        return _data[xCo, yCo] == type;
    }

    /// <summary>
    /// Returns false on every path. Its only effect is to record the pressed cell when every guard
    /// passes. Before init has finished, clicks still pass this guard while the training banner is
    /// shown.
    /// </summary>
    public bool NotifyClickCube(int xCo, int yCo, GameObject cube)
    {
        if (_switching)
            return false;
        if (!gameInitFinished && !MessageWindow.GetInstance().IsShowTrainingBanner())
            return false;
        if (StageManager.GetInstance().StageMoves <= 0)
            return false;
        if (_pendingGameLose || _pendingGameVictory)
            return false;
        if (victoryAnimingFlag || _gamePendingV)
            return false;
        if (!_gamePlaying)
            return false;
        if (ISDestroying(xCo, yCo))
            return false;

        _pressedCubeX = xCo;
        _pressedCubeY = yCo;
        return false;
    }

    /// <summary>
    /// Clears Focus on every cube on the board, including rows outside the window, so the next
    /// flood fill starts fresh.
    /// </summary>
    public void ClearSelection()
    {
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                if (_cubeData[i, j] != null)
                {
                    GameCube cubeScript = (_cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube);
                    cubeScript.Focus = false;
                }
            }
        }
    }

    /// <summary>
    /// Swaps back the pair recorded by Switch; _switchingPass = true marks this as the reverse
    /// move, and ComboManager.Wrong records the failed swap.
    /// </summary>
    void ReSwitch()
    {
        _switching = true;
        _switchingPass = true;
        _switchingCount = 0;

        if (_cubeData[_switchingCube1X, _switchingCube1Y] == null)
            return;
        if (_cubeData[_switchingCube2X, _switchingCube2Y] == null)
            return;

        GameCube cubeScript = (_cubeData[_switchingCube1X, _switchingCube1Y].GetComponent(typeof(GameCube)) as GameCube);
        cubeScript.SetGameCoordinate(_switchingCube2X, _switchingCube2Y);
        cubeScript.StartMoveSwitch();
        // While the swap animates, the cell's type code is set to -2, so checks that read _data
        // compare against -2 instead of the old type.
        _data[_switchingCube1X, _switchingCube1Y] = -2;

        cubeScript = (_cubeData[_switchingCube2X, _switchingCube2Y].GetComponent(typeof(GameCube)) as GameCube);
        cubeScript.SetGameCoordinate(_switchingCube1X, _switchingCube1Y);
        cubeScript.StartMoveSwitch();
        _data[_switchingCube2X, _switchingCube2Y] = -2;

        ComboManager.GetInstance().Wrong();
    }

    /// <summary>
    /// Starts a swap between the pressed cell (from NotifyCubePress or NotifyClickCube) and (xCo,
    /// yCo). It stores the pair for ReSwitch and resets matchCombo; with either cell empty nothing
    /// changes.
    /// </summary>
    void Switch(int xCo, int yCo)
    {
        if (_cubeData[_pressedCubeX, _pressedCubeY] == null || _cubeData[xCo, yCo] == null)
        {
            Debug.Log("Switch   one null");
            return;
        }

        matchCombo = 0;
        _switching = true;
        _switchingPass = false;
        _switchingCube1X = _pressedCubeX;
        _switchingCube1Y = _pressedCubeY;
        _switchingCube2X = xCo;
        _switchingCube2Y = yCo;
        _switchingCount = 0;

        GameCube cubeScript = (_cubeData[_pressedCubeX, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube);
        cubeScript.SetGameCoordinate(xCo, yCo);
        cubeScript.StartMoveSwitch();
        _data[_pressedCubeX, _pressedCubeY] = -2;

        cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
        cubeScript.SetGameCoordinate(_pressedCubeX, _pressedCubeY);
        cubeScript.StartMoveSwitch();
        _data[xCo, yCo] = -2;
    }

    /// <summary>
    /// Within the window, an empty cell on a blank background is set to gold. Otherwise a non-power
    /// cube's score is set to 100 + 10 * scoreFactor (scoreFactor 3 gives 130), its LastEggScript
    /// is recorded, and it is destroyed after delayFrames.
    /// </summary>
    void DestroyCubeEx(int xCo, int yCo, GameCube lastEggScript, int delayFrames = 0)
    {
        if (xCo < 0 || xCo >= row)
            return;
        if (yCo < 0 || yCo >= colum)
            return;
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
            return;
        if (_cubeData[xCo, yCo] == null)
        {
            if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
            {
                StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
            }
        }
        else
        {
            GameCube cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
            if (!cubeScript.IsPowerCube())
            {
                cubeScript.FruitScore = 100 + 10 * scoreFactor;
            }
            cubeScript.LastEggScript = lastEggScript;
            cubeScript.DestroyMe(delayFrames, true);
        }
    }

    /// <summary>
    /// Returns the cube's OutputNum when its type is 7 or less and in the stage's gather set,
    /// otherwise 0, so callers can total gathered output.
    /// </summary>
    int DestroyCubeByMatch(int xCo, int yCo, int delayFrames, GameCube lastScript, bool rowMatch, bool crossed = false)
    {
        int res = 0;
        if (xCo < 0 || xCo >= row)
            return 0;
        if (yCo < 0 || yCo >= colum)
            return 0;
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
            return 0;

        if (_cubeData[xCo, yCo] == null)
        {
            if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
            {
                StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
            }
        }
        else
        {
            GameCube cubeScript = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube);
            if (cubeScript.GetCubeType() <= 7 && StageManager.GetInstance().IsCubeTypeInGather(cubeScript.GetCubeType()))
            {
                res = cubeScript.OutputNum;
            }

            if (!cubeScript.IsPowerCube())
            {
                cubeScript.FruitScore = 100 + 10 * scoreFactor;
            }
            cubeScript.LastEggScript = lastScript;

            // A cube already hit by a match in the other direction becomes power cube 1, unless
            // crossed or already holding both flags. Example: a row match sets MatchRowFlag; a
            // later column match converts the cube and sets MatchColumFlag, and a third match sees
            // both flags and does not convert it again.
            if ((rowMatch && cubeScript.MatchColumFlag == true ||
                !rowMatch && cubeScript.MatchRowFlag == true)
                )
            {
                if (!crossed)
                {
                    if (!(cubeScript.MatchRowFlag == true && cubeScript.MatchColumFlag == true))
                    {
                        cubeScript.ChangeToPowerCube(1);
                        MusicManager.GetInstance().PlaySE(48, 100, 4);
                    }
                }
            }
            // Crossed matches neither convert nor leave a direction flag.
            if (!crossed)
            {
                if (rowMatch)
                    cubeScript.MatchRowFlag = true;
                else
                    cubeScript.MatchColumFlag = true;
            }
            cubeScript.DestroyMeNormal(delayFrames);
        }
        return res;
    }

    /// <summary>
    /// Same as DestroyCubeEx without setting LastEggScript: blank empty cells turn gold, and
    /// non-power cubes get 100 + 10 * scoreFactor before being destroyed.
    /// </summary>
    void DestroyCube(int xCo, int yCo, int delayFrames = 0)
    {
        if (xCo < 0 || xCo >= row)
            return;
        if (yCo < 0 || yCo >= colum)
            return;
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
            return;
        
        if( _cubeData[xCo,yCo] == null )
        {
            if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
            {
                StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
            }
        }
        else
        {
            GameCube cubeScript = (_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube);
			if(!cubeScript.IsPowerCube())
			{
			    cubeScript.FruitScore = 100 + 10 * scoreFactor;
			}

			cubeScript.DestroyMe(delayFrames,true);
		}
	}
}
