/*
 * Runs the board's turn-by-turn environment effects on the shared grids _data, _cubeData and
 * _backgroundFrameSand. Arrow cells shift cubes, color frames reroll cube types, and UFO cubes
 * gain lives and revert. Spreading ice and bug cubes grow into one neighbour, while musk cubes and
 * sand frames step to a free neighbour. Most checks first gather candidates into a list or into
 * grid copies and only then act, so what changes during a pass does not feed back into the same
 * scan. Every neighbour search starts at a random direction and wraps through four offsets (column
 * -1, column +1, row +1, row -1), and the ...ToCube helpers decide whether each cell is legal.
 * Cell flags come from StageManager, and several scans cover only the WINDOW_HEIGHT rows starting
 * at _currentWindowStartRow.
 */
using UnityEngine;
using System.Collections;

public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// Shifts every cube on an arrow cell in one simultaneous step. Plain and Start arrows move it
    /// to the adjacent cell, and End arrows move it to the (ti, tj) that StageManager returns.
    /// Reads come from _data and _cubeData while writes go to copies, so a cube pushed into (i,
    /// j-1) is not pushed again when the scan later reaches that cell.
    /// </summary>
    public void CheckArrowMove()
    {
        // The copies start as full duplicates, so any cell that no arrow writes keeps its current
        // data value and cube.
        int[,] tData = new int[row, colum];
        GameObject[,] tCubeData = new GameObject[row, colum];
        for (int i = 0; i < row; ++i)
        {
            for (int j = 0; j <  colum; ++j)
            {
                tData[i, j] = _data[i, j];
                tCubeData[i, j] = _cubeData[i, j];
            }
        }

        for (int i = 0; i < row; ++i)
        {
            for (int j = 0; j < colum; ++j)
            {
                // Empty arrow cells still forward their data value and a null cube reference. In a
                // chain of arrow cells, this clears the cell ahead unless another write lands
                // there.
                if (_cubeData[i, j] == null)
                {
                    // The Start and End queries fill ti and tj, but only the End branches use them
                    // as the destination; Start arrows step one cell just like plain arrows.
                    int ti = 0;
                    int tj = 0;
                    // Left is column j-1, right is j+1, up is row i+1 and down is row i-1. The
                    // neighbour index is used without a bounds check, so stage data must not put
                    // an arrow that points off the grid.
                    if (StageManager.GetInstance().BackgroundFrameArrowLeft(i, j) || StageManager.GetInstance().BackgroundFrameArrowLeftStart(i, j, out ti, out tj))
                    {
                        tData[i, j - 1] = _data[i, j];
                        tCubeData[i, j - 1] = _cubeData[i, j];
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowLeftEnd(i, j, out ti, out tj))
                    {
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];

                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowRight(i, j) || StageManager.GetInstance().BackgroundFrameArrowRightStart(i, j, out ti, out tj))
                    {
                        tData[i, j + 1] = _data[i, j];
                        tCubeData[i, j + 1] = _cubeData[i, j];
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowRightEnd(i, j, out ti, out tj))
                    {
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowUp(i, j) || StageManager.GetInstance().BackgroundFrameArrowUpStart(i, j, out ti, out tj))
                    {
                        tData[i + 1, j] = _data[i, j];
                        tCubeData[i + 1, j] = _cubeData[i, j];
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowUpEnd(i, j, out ti, out tj))
                    {
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowDown(i, j) || StageManager.GetInstance().BackgroundFrameArrowDownStart(i, j, out ti, out tj))
                    {
                        tData[i - 1, j] = _data[i, j];
                        tCubeData[i - 1, j] = _cubeData[i, j];
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowDownEnd(i, j, out ti, out tj))
                    {
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                    }
                }
                else
                {
                    // For an occupied cell, the grid move is paired with the cube's own update: it
                    // gets its new coordinate and an arrow move call. Code 1 goes with left, 2
                    // with right, 3 with up and 4 with down.
                    int ti = 0;
                    int tj = 0;
                    if (StageManager.GetInstance().BackgroundFrameArrowLeft(i, j) || StageManager.GetInstance().BackgroundFrameArrowLeftStart(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[i, j - 1] = _data[i, j];
                        tCubeData[i, j - 1] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(i, j - 1);
                        srcGamecube.StartMoveArrow(1, 1.0f);
                    }

                    // End cells send the cube to StageManager's (ti, tj) rather than to an
                    // adjacent cell, and they still use the direction code of their arrow.
                    if (StageManager.GetInstance().BackgroundFrameArrowLeftEnd(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(ti, tj);
                        srcGamecube.StartMoveArrow(1, 1.0f);
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowRight(i, j) || StageManager.GetInstance().BackgroundFrameArrowRightStart(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[i, j + 1] = _data[i, j];
                        tCubeData[i, j + 1] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(i, j + 1);
                        srcGamecube.StartMoveArrow(2, 1.0f);
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowRightEnd(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(ti, tj);
                        srcGamecube.StartMoveArrow(2, 1.0f);
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowUp(i, j) || StageManager.GetInstance().BackgroundFrameArrowUpStart(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[i + 1, j] = _data[i, j];
                        tCubeData[i + 1, j] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(i + 1, j);
                        srcGamecube.StartMoveArrow(3, 1.0f);
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowUpEnd(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(ti, tj);
                        srcGamecube.StartMoveArrow(3, 1.0f);
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowDown(i, j) || StageManager.GetInstance().BackgroundFrameArrowDownStart(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[i - 1, j] = _data[i, j];
                        tCubeData[i - 1, j] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(i - 1, j);
                        srcGamecube.StartMoveArrow(4, 1.0f);
                    }

                    if (StageManager.GetInstance().BackgroundFrameArrowDownEnd(i, j, out ti, out tj))
                    {
                        GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                        tData[ti, tj] = _data[i, j];
                        tCubeData[ti, tj] = _cubeData[i, j];
                        srcGamecube.SetGameCoordinate(ti, tj);
                        srcGamecube.StartMoveArrow(4, 1.0f);
                    }
                }
            }
        }

        // The copies replace the live grids only after every cell has been read; this is what
        // keeps the shift simultaneous.
        for (int i = 0; i < row; ++i)
        {
            for (int j = 0; j < colum; ++j)
            {
                _data[i, j] = tData[i, j];
                _cubeData[i, j] = tCubeData[i, j];
            }
        }
    }

    public int CubeColorTypeChangingNum
    {
        get { return _cubeColorTypeChangingNum; }
        set { _cubeColorTypeChangingNum = value; }
    }

    public int CubeColorChangingNum
    {
        get { return _cubeColorChangingNum; }
        set { _cubeColorChangingNum = value; }
    }

    /// <summary>
    /// Reports true only while CubeColorChangingNum is above zero, so a zero or negative count
    /// reads as not changing.
    /// </summary>
    public bool IsCubeColorChanging()
    {
        return _cubeColorChangingNum > 0;
    }

    /// <summary>
    /// Rerolls the type of every cube standing on a color frame cell across all rows, not just the
    /// visible window. Frame colors are refreshed once after the whole pass rather than per cube.
    /// </summary>
    public void CheckColorTypeChange()
    {
        for (int i = 0; i < row; ++i)
        {
            for (int j = 0; j < colum; ++j)
            {
                if (_cubeData[i, j] == null)
                {
                    continue;
                }

                if (StageManager.GetInstance().BackgroundFrameColor(i, j))
                {
                    GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                    srcGamecube.ChangeToRandomType();
                }
            }
        }

        UpdateGameFrameColors();
    }

    /// <summary>
    /// Adds one life to each UFO cube in the window rows that was not destroyed by a power. The
    /// rows run from _currentWindowStartRow + WINDOW_HEIGHT - 1 down to _currentWindowStartRow, and
    /// all columns are included.
    /// </summary>
    public void UpdateUFOLives()
    {
        for (int i = _currentWindowStartRow + WINDOW_HEIGHT - 1; i >= _currentWindowStartRow; --i)
        {
            for (int j = 0; j < colum; ++j)
            {
                if (_cubeData[i, j] == null)
                {
                    continue;
                }

                GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                if (srcGamecube.IsUFOCube() && !srcGamecube.HaveDestroyedByPower)
                {
                    srcGamecube.LiveLives++;
                }
            }
        }
    }

    /// <summary>
    /// Converts every second-form UFO cube in the window that holds at least one life into type 750
    /// and reports each conversion.
    /// </summary>
    public void CheckUFORevert()
    {
        // All candidates are gathered before any type changes, so a converted cube cannot alter
        // the result of the scan.
        ArrayList ufos = new ArrayList();

        for (int i = _currentWindowStartRow + WINDOW_HEIGHT - 1; i >= _currentWindowStartRow; --i)
        {
            for (int j = 0; j < colum; ++j)
            {
                if (_cubeData[i, j] == null)
                {
                    continue;
                }

                GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                if (srcGamecube.IsUFOCube2())
                {
                    ufos.Add(_cubeData[i, j]);
                }
            }
        }


        // No candidates means nothing to convert or notify.
        if (ufos.Count <= 0)
        {
            return;
        }



        for (int i = 0; i < ufos.Count; ++i)
        {
            GameCube srcGamecube = (ufos[i] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
            // Cubes whose LiveLives is zero or negative are skipped; UpdateUFOLives is what raises
            // this count.
            if (srcGamecube.LiveLives < 1)
            {
                continue;
            }

            // The type changes before NotifyCubeTypeChanged, so the notification carries the same
            // value 750 for a cube that already has it, along with its current coordinates.
            srcGamecube.ChangeCubeType(750);
            NotifyCubeTypeChanged(srcGamecube.GetCOX(), srcGamecube.GetCOY(), 750, srcGamecube);
            srcGamecube.SniffSelectJump();
        }

    }

    public bool SpreadIceDestroyed
    {
        get { return _spreadIceDestroyed; }
        set { _spreadIceDestroyed = value; }
    }

    /// <summary>
    /// Spreads ice from at most one spreading-ice cube into one neighbouring cube per call.
    /// </summary>
    public void CheckSpreadIceSpread()
    {
        // While the SpreadIceDestroyed flag is set, every call returns at once.
        if (SpreadIceDestroyed)
        {
            return;
        }

        ArrayList tGameCubes = new ArrayList();

        // Candidates come from allCubes, not from the window scan; window and grid bounds are
        // enforced later by SpreadIceSpreadToCube.
        foreach (GameObject tCube in allCubes)
        {
            GameCube srcGamecube = tCube.GetComponent(typeof(GameCube)) as GameCube;
            if (srcGamecube.IsMuskSpreadIce())
            {
                tGameCubes.Add(tCube);
            }
        }

        if (tGameCubes.Count <= 0)
        {
            return;
        }


        // The search starts at a random candidate and wraps around, so each candidate is tried
        // once. With 3 candidates and curMusk = 2, the order is 2, 0, 1.
        int curMusk = UnityEngine.Random.Range(0, tGameCubes.Count);


        for (int k = 0; k < tGameCubes.Count; ++k)
        {
            GameCube srcGamecube = (tGameCubes[curMusk] as GameObject).GetComponent(typeof(GameCube)) as GameCube;

            int xCo = srcGamecube.GetCOX();
            int yCo = srcGamecube.GetCOY();
            // Direction 0 is column -1, 1 is column +1, 2 is row +1 and 3 is row -1. Starting at a
            // random one and wrapping covers all four; a start of 2 gives 2, 3, 0, 1.
            int moveType = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < 4; ++i)
            {
                switch (moveType)
                {
                    case 0:
                        {
                            // The first successful spread returns from the whole method, so other
                            // candidates get no turn in this call.
                            if (SpreadIceSpreadToCube(xCo, yCo, xCo, yCo - 1, srcGamecube))
                            {
                                // spreadtoother
                                return;
                            }
                        }
                        break;
                    case 1:
                        {
                            if (SpreadIceSpreadToCube(xCo, yCo, xCo, yCo + 1, srcGamecube))
                            {
                                // spreadtoother
                                return;
                            }
                        }
                        break;
                    case 2:
                        {
                            if (SpreadIceSpreadToCube(xCo, yCo, xCo + 1, yCo, srcGamecube))
                            {
                                // spreadtoother
                                return;
                            }
                        }
                        break;
                    case 3:
                        {
                            if (SpreadIceSpreadToCube(xCo, yCo, xCo - 1, yCo, srcGamecube))
                            {
                                // spreadtoother
                                return;
                            }
                        }
                        break;
                    default:
                        break;
                }

                ++moveType;
                if (moveType >= 4)
                {
                    moveType = 0;
                }
            }

            ++curMusk;
            if (curMusk >= tGameCubes.Count)
            {
                curMusk = 0;
            }

        }
    }

    /// <summary>
    /// Spreads ice from (xCo, yCo) into (tX, tY) and returns true, or returns false with no side
    /// effects as soon as a check fails. Rows must lie from _currentWindowStartRow up to row - 1,
    /// so the upper limit is the grid's last row, not the window's. The source coordinates are only
    /// range-checked; the bullet's starting point comes from srcCube itself.
    /// </summary>
    public bool SpreadIceSpreadToCube(int xCo, int yCo, int tX, int tY, GameCube srcCube)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (tX < _currentWindowStartRow || tX >= row)
        {
            return false;
        }
        if (tY < 0 || tY >= colum)
        {
            return false;
        }

        // Empty target cells, cube types excluded by IsNonSpreadIceCanSpreadCube, and cubes that
        // are moving, being destroyed or falling are all refused.
        if (_cubeData[tX, tY] == null)
        {
            return false;
        }

        GameCube targetCube = _cubeData[tX, tY].GetComponent(typeof(GameCube)) as GameCube;
        if (targetCube.IsNonSpreadIceCanSpreadCube())
        {
            return false;
        }

        if (targetCube.IsMoving() || targetCube.IsDestroying() || targetCube.IsFalling())
        {
            return false;
        }

        // The target is marked before the banner and power-tip refreshes, so both of those see it
        // already carrying spreading ice.
        targetCube.EnableMuskSpreadIce();

        GameTopBannerView.GetInstance().UpdateTargetObj();

        // A bullet object is created under the game panel at the source cube's world position,
        // offset by -0.1 in z, and is given the target cube's position as TargetPos.
        GameObject tBullatObj = (GameObject.Instantiate(spreadIceBulletPrefab)) as GameObject;
        tBullatObj.transform.parent = _gamePanel.transform;									// attach to UI target
        tBullatObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        tBullatObj.transform.position = new Vector3(srcCube.transform.position.x, srcCube.transform.position.y, srcCube.transform.position.z - 0.1f);
        SpreadIceBulletScript srcBullet = tBullatObj.GetComponent(typeof(SpreadIceBulletScript)) as SpreadIceBulletScript;
        srcBullet.TargetPos = targetCube.transform.position;


        UpdateAllCubesPowerTips();

        // A true result tells CheckSpreadIceSpread to stop searching.
        return true;
    }

    /// <summary>
    /// Uses the same search as CheckSpreadIceSpread, but for bug cubes, is guarded by BugDestroyed,
    /// and passes each attempt to BugDuplicateToCube. The first attempt that returns true ends the
    /// method, so at most one successful duplication happens per call.
    /// </summary>
    public void CheckBugDuplicate()
    {
        ArrayList tGameCubes = new ArrayList();

        if (BugDestroyed)
        {
            return;
        }

        foreach (GameObject tCube in allCubes)
        {
            GameCube srcGamecube = tCube.GetComponent(typeof(GameCube)) as GameCube;
            if (srcGamecube.IsBugCube())
            {
                tGameCubes.Add(tCube);
            }
        }

        if (tGameCubes.Count <= 0)
        {
            return;
        }


        // The search starts at a random bug and wraps, so each bug gets one turn. With 4 bugs and
        // curBug = 1, the order is 1, 2, 3, 0.
        int curBug = UnityEngine.Random.Range(0, tGameCubes.Count);

        for (int k = 0; k < tGameCubes.Count; ++k)
        {
            GameCube srcGamecube = (tGameCubes[curBug] as GameObject).GetComponent(typeof(GameCube)) as GameCube;

            int xCo = srcGamecube.GetCOX();
            int yCo = srcGamecube.GetCOY();
            // Directions use the same encoding as the ice spread: 0 and 1 change the column by -1
            // and +1, and 2 and 3 change the row by +1 and -1.
            int moveType = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < 4; ++i)
            {
                switch (moveType)
                {
                    case 0:
                        {
                            if (BugDuplicateToCube(xCo, yCo, xCo, yCo - 1))
                            {
                                return;
                            }
                        }
                        break;
                    case 1:
                        {
                            if (BugDuplicateToCube(xCo, yCo, xCo, yCo + 1))
                            {
                                return;
                            }
                        }
                        break;
                    case 2:
                        {
                            if (BugDuplicateToCube(xCo, yCo, xCo + 1, yCo))
                            {
                                return;
                            }
                        }
                        break;
                    case 3:
                        {
                            if (BugDuplicateToCube(xCo, yCo, xCo - 1, yCo))
                            {
                                return;
                            }
                        }
                        break;
                    default:
                        break;
                }

                ++moveType;
                if (moveType >= 4)
                {
                    moveType = 0;
                }
            }

            ++curBug;
            if (curBug >= tGameCubes.Count)
            {
                curBug = 0;
            }


        }



    }


    /// <summary>
    /// Reports true while the moving-musk counter is above zero.
    /// </summary>
    public bool HaveMuskMoving()
    {
        return _moveMuskNum > 0;
    }

    /// <summary>
    /// Counts musk moves in progress. Its setter drives the board flow whenever a value of zero or
    /// below is assigned.
    /// </summary>
    public int MoveMuskNum
    {
        get { return _moveMuskNum; }
        set
        {
            _moveMuskNum = value;
            // Any assignment of zero or below runs this, even if the count was already zero. If
            // CheckDisappearAll returns true, the setter stops there. Otherwise, a false result
            // from CheckIfCanSwitch calls GameReinit.
            if (_moveMuskNum <= 0)
            {
                if (CheckDisappearAll())
                {
                    return;
                }
                if (!CheckIfCanSwitch())
                {
                    GameReinit();
                }
            }
        }
    }

    /// <summary>
    /// Validates a musk move from (xCo, yCo) to (tX, tY) with the same range and target checks as
    /// SpreadIceSpreadToCube, using IsNonMuskCanMoveCube for exclusion. If the checks pass, it
    /// hands the move to the musk's GameCube. It returns true only after MoveMuskToCube has been
    /// called, and returns false with no effect otherwise.
    /// </summary>
    public bool MuskMoveToCube(GameCube srcScript, int xCo, int yCo, int tX, int tY)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (tX < _currentWindowStartRow || tX >= row)
        {
            return false;
        }
        if (tY < 0 || tY >= colum)
        {
            return false;
        }

        if (_cubeData[tX, tY] == null)
        {
            return false;
        }

        GameCube targetCube = _cubeData[tX, tY].GetComponent(typeof(GameCube)) as GameCube;
        if (targetCube.IsNonMuskCanMoveCube())
        {
            return false;
        }

        if (targetCube.IsMoving() || targetCube.IsDestroying() || targetCube.IsFalling())
        {
            return false;
        }

        srcScript.MoveMuskToCube(targetCube);

        return true;
    }

    /// <summary>
    /// Moves a sand frame from (xCo, yCo) to (tX, tY) in three places: the StageManager level
    /// flags, the _backgroundFrameSand grid and the frame script. The target must be in range and
    /// carry no sand level, single wall, sun or sand object, so sand never stacks.
    /// </summary>
    public bool SandMoveToCube(GameCubeBackgroundFrame srcScript, int xCo, int yCo, int tX, int tY)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (tX < _currentWindowStartRow || tX >= row)
        {
            return false;
        }
        if (tY < 0 || tY >= colum)
        {
            return false;
        }

        if (StageManager.GetInstance().BackgroundFrameSand2(tX, tY) || StageManager.GetInstance().BackgroundFrameSand1(tX, tY))
        {
            return false;
        }

        if (StageManager.GetInstance().BackgroundWallSingle(tX, tY) || StageManager.GetInstance().BackgroundSun(tX, tY))
        {
            return false;
        }

        // other sand on target
        if (_backgroundFrameSand[tX, tY] != null)
        {
            return false;
        }

        // The object reference moves first. The level flags are read from the source cell
        // afterwards, so the source is reset to level 0 only after both level checks have copied
        // its level to the target.
        _backgroundFrameSand[tX, tY] = _backgroundFrameSand[xCo, yCo];
        _backgroundFrameSand[xCo, yCo] = null;

        // Level 2 sand arrives as level 2 with frame type 665, and level 1 sand arrives as level 1
        // with type 664.
        if (StageManager.GetInstance().BackgroundFrameSand2(xCo, yCo))
        {
            StageManager.GetInstance().SetBackgroundFrameSand2(tX, tY);
            srcScript.SetType(665);
        }

        if (StageManager.GetInstance().BackgroundFrameSand1(xCo, yCo))
        {
            StageManager.GetInstance().SetBackgroundFrameSand1(tX, tY);
            srcScript.SetType(664);
        }

        StageManager.GetInstance().SetBackgroundFrameSand0(xCo, yCo);

        // The frame is told its new cell and starts moving only after the flags and the grid
        // already reflect the move.
        srcScript.SetCordinate(tX, tY);
        srcScript.StartMove();

        return true;
    }


    /// <summary>
    /// Gives every musk cube of the three forms found in the window one chance to move into a
    /// neighbour. Unlike the ice spread, one success does not end the call; each musk tries up to
    /// four directions.
    /// </summary>
    public void CheckMuskMove()
    {
        ArrayList tGameCubes = new ArrayList();

        for (int i = _currentWindowStartRow + WINDOW_HEIGHT - 1; i >= _currentWindowStartRow; --i)
        {
            for (int j = 0; j < colum; ++j)
            {
                if (_cubeData[i, j] == null)
                {
                    continue;
                }

                GameCube srcGamecube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
                if (srcGamecube.IsMusk1() || srcGamecube.IsMusk2() || srcGamecube.IsMusk3())
                {
                    tGameCubes.Add(_cubeData[i, j]);
                }
            }
        }

        // With no musks in the window there is nothing to move.
        if (tGameCubes.Count <= 0)
        {
            return;
        }

        for (int k = 0; k < tGameCubes.Count; ++k)
        {
            GameCube srcGamecube = (tGameCubes[k] as GameObject).GetComponent(typeof(GameCube)) as GameCube;

            int xCo = srcGamecube.GetCOX();
            int yCo = srcGamecube.GetCOY();
            // Each musk gets its own random starting direction, using the same four offsets as the
            // ice spread.
            int moveType = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < 4; ++i)
            {
                switch (moveType)
                {
                    case 0:
                        {
                            if (MuskMoveToCube(srcGamecube, xCo, yCo, xCo, yCo - 1))
                            {
                                // Setting i to 99 ends the direction loop after this success; the
                                // moveType increment below still runs, but its result is unused.
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    case 1:
                        {
                            if (MuskMoveToCube(srcGamecube, xCo, yCo, xCo, yCo + 1))
                            {
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    case 2:
                        {
                            if (MuskMoveToCube(srcGamecube, xCo, yCo, xCo + 1, yCo))
                            {
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    case 3:
                        {
                            if (MuskMoveToCube(srcGamecube, xCo, yCo, xCo - 1, yCo))
                            {
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    default:
                        break;
                }

                ++moveType;
                if (moveType >= 4)
                {
                    moveType = 0;
                }
            }
        }
    }

    /// <summary>
    /// Collects the sand frame objects on window cells flagged as sand level 1 or 2, and gives each
    /// one up to four directions to move, in scan order. SandMoveToCube refuses cells that already
    /// hold sand, so a frame that moved first blocks later frames from its new cell.
    /// </summary>
    public void CheckSandMove()
    {
        ArrayList tGameCubes = new ArrayList();

        for (int i = _currentWindowStartRow + WINDOW_HEIGHT - 1; i >= _currentWindowStartRow; --i)
        {
            for (int j = 0; j < colum; ++j)
            {
                if (StageManager.GetInstance().BackgroundFrameSand2(i, j) || StageManager.GetInstance().BackgroundFrameSand1(i, j))
                {
                    // The object is taken from _backgroundFrameSand, so every flagged cell is
                    // expected to hold a frame object there; a null entry would fail at the
                    // GetComponent call below.
                    tGameCubes.Add(_backgroundFrameSand[i, j]);
                }
            }
        }

        if (tGameCubes.Count <= 0)
        {
            return;
        }

        for (int k = 0; k < tGameCubes.Count; ++k)
        {
            GameCubeBackgroundFrame srcScript = (tGameCubes[k] as GameObject).GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame;
            // Coordinates come from the frame script, not from the scan indices.
            int xCo = srcScript.GetCOX();
            int yCo = srcScript.GetCOY();
            int moveType = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < 4; ++i)
            {
                switch (moveType)
                {
                    case 0:
                        {
                            if (SandMoveToCube(srcScript, xCo, yCo, xCo, yCo - 1))
                            {
                                // As with musks, setting i to 99 stops further direction attempts
                                // for this frame once one move succeeds.
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    case 1:
                        {
                            if (SandMoveToCube(srcScript, xCo, yCo, xCo, yCo + 1))
                            {
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    case 2:
                        {
                            if (SandMoveToCube(srcScript, xCo, yCo, xCo + 1, yCo))
                            {
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    case 3:
                        {
                            if (SandMoveToCube(srcScript, xCo, yCo, xCo - 1, yCo))
                            {
                                i = 99;
                                // movetoother
                            }
                        }
                        break;
                    default:
                        break;
                }

                ++moveType;
                if (moveType >= 4)
                {
                    moveType = 0;
                }
            }
        }
    }

    /// <summary>
    /// Picks a cube a musk may move onto. It first tries up to 1000 random cells in the window,
    /// then falls back to the first eligible cube in allCubes order. If neither finds one, it
    /// returns null, with xCo and yCo left at the last random draw.
    /// </summary>
    public GameObject GetARandomFruitForMusk(out int xCo, out int yCo)
    {
        bool found = false;
        int times = 0;
        xCo = yCo = 0;
        while (times < 1000)
        {
            ++times;
            // Integer Random.Range excludes its upper bound. Rows therefore run from
            // _currentWindowStartRow to _currentWindowStartRow + WINDOW_HEIGHT - 1, and columns
            // run from 0 to colum - 1.
            xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
            yCo = UnityEngine.Random.Range(0, colum);

            if (_cubeData[xCo, yCo] == null)
            {
                continue;
            }

            GameCube targetCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
            // Cells that are empty or hold a type excluded by IsNonMuskCanMoveCube use up one of
            // the 1000 attempts and are redrawn.
            if (targetCube.IsNonMuskCanMoveCube())
            {
                continue;
            }

            found = true;
            break;
        }

        if (!found)
        {
            // The fallback walks allCubes in list order, so whenever the random search fails, it
            // returns the same cube each time for an unchanged list.
            foreach (GameObject tCube in allCubes)
            {
                GameCube targetCube = tCube.GetComponent(typeof(GameCube)) as GameCube;
                if (targetCube.IsNonMuskCanMoveCube())
                {
                    continue;
                }

                xCo = targetCube.GetCOX();
                yCo = targetCube.GetCOY();
                return tCube;
            }
        }
        else
        {
            // On stage 3 with stage3PowerFlag set, the picked coordinates are replaced by the
            // fixed cell (1, 3), and whatever _cubeData holds there is returned.
            if (UserManager.GetInstance().Stage == 3 && stage3PowerFlag)
            {
                xCo = 1;
                yCo = 3;
            }
            return _cubeData[xCo, yCo];
        }

        return null;
    }

    public bool InvokeButterFlyCubeFlag
    {
        get { return _invokeButterFlyCubeFlag; }
        set { _invokeButterFlyCubeFlag = value; }
    }

    /// <summary>
    /// Returns the first cube in allCubes order that is a butterfly power, not excluded by
    /// IsNonButterFlyCanTargetCube, and not already ButterflyTargeted, along with its coordinates.
    /// If none qualifies, it returns null with coordinates (0, 0).
    /// </summary>
    private GameObject GetAButterFlyCube(out int xCo, out int yCo)
    {
        xCo = yCo = 0;

        foreach (GameObject tCube in allCubes)
        {
            GameCube srcGamecube = tCube.GetComponent(typeof(GameCube)) as GameCube;
            if (!srcGamecube.IsPowerButterFly())
            {
                continue;
            }

            if (srcGamecube.IsNonButterFlyCanTargetCube())
            {
                continue;
            }

            if (srcGamecube.ButterflyTargeted)
            {
                continue;
            }

            xCo = srcGamecube.GetCOX();
            yCo = srcGamecube.GetCOY();
            return tCube;
        }

        return null;
    }

    /// <summary>
    /// Finds a cube of type cType that is not excluded and not already ButterflyTargeted, starting
    /// at a random index and wrapping so each cube is checked once. With 5 cubes and start 3, the
    /// order is 3, 4, 0, 1, 2. If allCubes is empty, the loop never runs and null is returned with
    /// coordinates (0, 0).
    /// </summary>
    private GameObject GetACubeByTypeForButtonFly(int cType, out int xCo, out int yCo)
    {
        xCo = yCo = 0;

        int start = UnityEngine.Random.Range(0, allCubes.Count);
        for (int i = 0; i < allCubes.Count; ++i)
        {
            int index = (i + start) % allCubes.Count;
            GameCube srcGamecube = (allCubes[index] as GameObject).GetComponent(typeof(GameCube)) as GameCube;


            if (srcGamecube.GetCubeType() != cType)
            {
                continue;
            }

            if (srcGamecube.IsNonButterFlyCanTargetCube())
            {
                continue;
            }

            if (srcGamecube.ButterflyTargeted)
            {
                continue;
            }

            xCo = srcGamecube.GetCOX();
            yCo = srcGamecube.GetCOY();
            return allCubes[index] as GameObject;
        }

        return null;

    }
}
