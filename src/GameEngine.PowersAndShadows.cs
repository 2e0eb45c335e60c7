/*
 * Runs the board's power effects, booster props and the shadow preview of lines a power will
 * clear, and tracks the two trapped fruits and their credits. Bottom-banner boosters enter through
 * InvokeMagicBoosterAt, and gem powers enter through InvokePowerGemEx or the staggered
 * SuperPowerInvokeCo coroutine. Both spawn projectiles or flights at cubes in the visible window,
 * rows CurrentWindowStartRow up to but not including CurrentWindowStartRow + WINDOW_HEIGHT. For
 * the shadow preview, ShowShadowAt marks rows and columns in shadowRowFlag and shadowColumFlag,
 * spreading through unselected power cubes, and PowerShadowAt then fires a row or column power on
 * every marked line. All of it shares the _cubeData grid, indexed [row, column], so xCo is a row
 * and yCo a column.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour
{
    public int TotalJewels
    {
        get
        {
            return totalJewels;
        }
    }
    public int ScoreFactor
    {
        get
        {
            return scoreFactor;
        }
    }

    /// <summary>
    /// Dispatches a bottom-banner booster by index 1 to 5; any other index does nothing. Cases 2 to
    /// 4 end by resetting the banner's booster state and background block flags and hiding the
    /// background particle, while case 5 only resets the banner and flags and shows a text.
    /// </summary>
    public void InvokeMagicBoosterAt(int boostIndex, int xCo, int yCo, int targetType = 0)
    {
        switch (boostIndex)
        {
            case 1:
                //神奇方块
                break;
            // Spawns one booster2Prefab object under the game panel, placed by GetCubePosition
            // with the given xCo and 0; the object it spawns carries the effect from there.
            case 2:
                //幸运炸弹
                GameObject bulMb = Instantiate(booster2Prefab) as GameObject;
                bulMb.transform.parent = this._gamePanel.transform;
                bulMb.name = "MagicPower";
                bulMb.transform.localPosition = new Vector3(200, -45, 0);
                bulMb.transform.localScale = new Vector3(1f, 1f, 1f);
                bulMb.transform.localPosition = GetCubePosition(xCo, 0);
                // Cases 2 to 4 do the same cleanup after spawning, so any booster added to this
                // switch should repeat these calls or the banner stays in its selected state.
                GameBottomBannerView.GetInstance().ResetAllBoosters();
                ResetBackgroundBlockFlags();
                GameEngine.GetInstance().HideGameBackgroundParticle();
                break;
            // Fires one bullet at every cube in the visible window whose type equals targetType,
            // skipping empty cells and super bombs. For example, with three matching cubes on
            // screen, three Props3PowerScript1 bullets start from the same panel point.
            case 3:
                for (int r = CurrentWindowStartRow; r < CurrentWindowStartRow + WINDOW_HEIGHT; r++)
               {
                    for (int c = 0; c < colum; c++)
                    {
                        if (_cubeData[r, c] == null)
                        {
                            continue;
                        }
                        //创建子弹传向被选类型的水果
                        GameCube tScript = _cubeData[r, c].GetComponent(typeof(GameCube)) as GameCube;
                        // The super-bomb check keeps a same-typed super bomb from being hit, since
                        // that would set off its own power.
                        if (tScript.GetCubeType() != targetType || tScript.IsPowerSuperBomb())
                        {
                            continue;
                        }
                        // Each bullet holds both the target's transform, to fly toward, and its
                        // GameCube script, for the hit.
                        bulMb = Instantiate(prop3BulletPrefab) as GameObject;
                        bulMb.transform.parent = this._gamePanel.transform;
                        bulMb.name = "MagicPower";
                        bulMb.transform.localPosition = new Vector3(430, -45, 0);
                        bulMb.transform.localScale = new Vector3(1f, 1f, 1f);
                        Props3PowerScript1 boost3Script = bulMb.GetComponent(typeof(Props3PowerScript1)) as Props3PowerScript1;
                        boost3Script.targetTransform = tScript.transform;
                        boost3Script.cubeScript = tScript;
                    }
                } GameBottomBannerView.GetInstance().ResetAllBoosters();
                // Unlike case 2, cases 3 and 4 also record the use with UseBoost, passing their
                // own index.
                GameBottomBannerView.GetInstance().UseBoost(3);//魔法棒炸弹
                ResetBackgroundBlockFlags();
                GameEngine.GetInstance().HideGameBackgroundParticle();
                break;
            // Fires a bullet at every visible cube whose type belongs to the stage's gather set
            // and is below 7. The bullets match case 3 except for PowerFlag.
            case 4:
                for (int r = CurrentWindowStartRow; r < CurrentWindowStartRow + WINDOW_HEIGHT; r++)
                {
                    for (int c = 0; c < colum; c++)
                    {
                        if (_cubeData[r, c] == null)
                        {
                            continue;
                        }
                        //创建子弹传向随机的营救水果
                        GameCube cubeScript = _cubeData[r, c].GetComponent(typeof(GameCube)) as GameCube;
                        // A cube must pass both tests to be targeted: its type is in the gather
                        // set, and its type is under 7.
                        if (!StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())
                            || cubeScript.GetCubeType() >= 7)
                        {
                            continue;
                        }
                        bulMb = Instantiate(prop3BulletPrefab) as GameObject;
                        bulMb.transform.parent = this._gamePanel.transform;
                        bulMb.name = "MagicPower";
                        bulMb.transform.localPosition = new Vector3(430, -45, 0);
                        bulMb.transform.localScale = new Vector3(1f, 1f, 1f);
                        Props3PowerScript1 boostScript = bulMb.GetComponent(typeof(Props3PowerScript1)) as Props3PowerScript1;
                        boostScript.targetTransform = cubeScript.transform;
                        boostScript.PowerFlag = -2;
                        boostScript.cubeScript = cubeScript;
                    }
                } GameBottomBannerView.GetInstance().ResetAllBoosters();
                GameBottomBannerView.GetInstance().UseBoost(4);//金铲子
                ResetBackgroundBlockFlags();
                GameEngine.GetInstance().HideGameBackgroundParticle();
                break;
            case 5:
                //+2步
                StageManager.GetInstance().StageMoves += 2;
                // Adds two moves directly to the stage's move count; no prefab is spawned, so
                // nothing else has to finish first.
                GameBottomBannerView.GetInstance().ResetAllBoosters();    //重置道具的使用状态
                ShowGameText("+2 Moves");
                ResetBackgroundBlockFlags();
                break;
        }
    }
    /// <summary>
    /// Starts PowerLast by its string name, so it can be stopped by that same name; the seconds
    /// value is passed as the coroutine's single argument.
    /// </summary>
    public void StartPowerLastForSeconds(float seconds)
    {
        StartCoroutine("PowerLast", seconds);
    }
    /// <summary>
    /// Calls PowerBirth, waits the given scaled time, then calls PowerDestroy. If the coroutine is
    /// stopped during the wait, PowerDestroy is never reached.
    /// </summary>
    private IEnumerator PowerLast(float seconds)
    {
        PowerBirth();
        yield return new WaitForSeconds(seconds);
        PowerDestroy();
    }
    /// <summary>
    /// Runs a super-bomb colour clear over several frames, so the pieces fly out one by one. It
    /// reads superPowerInvokeRecordX, superPowerInvokeRecordY, superPowerInvokeRecordTScript and
    /// superPowerInvokeRecordCubeType, which must be set before it starts. PowerAnimingFlag stays
    /// true until the last step.
    /// </summary>
    IEnumerator SuperPowerInvokeCo()
    {
        MusicManager.GetInstance().PlaySE(44, 100, 4);
        int elimateType = UnityEngine.Random.Range(1, this._cubeTypeCount + 1);
        PowerAnimingFlag = true;
        // Gives the source cube a fixed score of 1500 before any piece flies.
        superPowerInvokeRecordTScript.FruitScore = 1500;
        int tempCubeType;
        
        // A pending target cube sets the colour to clear, but only the fallback path stores that
        // colour in _superBombTargetCubeType.
        if(_superBombTargetCube != null)
        {
            GameCube tempCubeScript = _superBombTargetCube.GetComponent(typeof(GameCube)) as GameCube;
            tempCubeType = tempCubeScript.GetCubeType();
        }
        else
        {
            tempCubeType = superPowerInvokeRecordTScript.GetCubeType();
            _superBombTargetCubeType = tempCubeType;
        }
        
        // Fixed pause after every flight is launched, before anything is destroyed.
        ArrayList tempCubes = new ArrayList();
        float time = 0.75f;

        // The first pass only collects matching cubes, by current coordinates, in the visible
        // rows. With _currentWindowStartRow 10 and WINDOW_HEIGHT 9, only rows 10 to 18 count.
        // Super bombs are left out.
        foreach (GameObject e in allCubes)
        {
            GameCube cubeScript = e.GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript != null)
            {
                int posX = cubeScript.GetCOX();
                int posY = cubeScript.GetCOY();

                if (IsTheSameType(cubeScript.GetCubeType(), tempCubeType) && !cubeScript.IsPowerSuperBomb()
                    && (posX >= _currentWindowStartRow) && (posX < _currentWindowStartRow + WINDOW_HEIGHT))
                {
                    tempCubes.Add(cubeScript);
                }
            }
        }
        // The second pass checks each collected cube again, now by its last coordinates, and
        // launches a flight from the bomb's cell for each one that still matches.
        for (int i = 0; i < tempCubes.Count; i++)
        {
            GameCube cubeScript = tempCubes[i] as GameCube;
            if (cubeScript != null)
            {
                int lastX = cubeScript.GetLastX();
                int lastY = cubeScript.GetLastY();

                if (IsTheSameType(cubeScript.GetCubeType(), tempCubeType) && !(cubeScript.IsPowerSuperBomb())
                    && (lastX >= _currentWindowStartRow) && (lastX < _currentWindowStartRow + WINDOW_HEIGHT))
                {
                    SuperPowerPieceFlyFromTo1(superPowerInvokeRecordX, superPowerInvokeRecordY,
                        lastX, lastY, cubeScript);
                    // Each flight waits 0.03 seconds before the next, so 20 matching cubes take
                    // about 0.6 seconds to launch.
                    yield return new WaitForSeconds(0.03f);
                }
            }
        }

        // The target cube gets its own flight without the 0.03-second gap.
        if (_superBombTargetCube != null)
        {
            GameCube cube = _superBombTargetCube.GetComponent(typeof(GameCube)) as GameCube;
            SuperPowerPieceFlyFromTo1(
                                superPowerInvokeRecordX, superPowerInvokeRecordY,
                                cube.GetLastX(), cube.GetLastY(), cube);
        }
        // After the 0.75-second pause, destruction starts, so the flights have time to play before
        // any cube disappears.
        yield return new WaitForSeconds(time);

        // Destroys the bomb's own cube only when the cleared colour differs from its recorded type
        // and its cell is still filled. Its power is disabled first, so destroying it does not
        // fire again.
        if (tempCubeType != superPowerInvokeRecordCubeType
            && _cubeData[superPowerInvokeRecordX, superPowerInvokeRecordY] != null)
        {
            GameCube cubeScript = _cubeData[superPowerInvokeRecordX, superPowerInvokeRecordY].GetComponent(typeof(GameCube)) as GameCube;
            cubeScript.DisablePower();
            cubeScript.DestroyMeBySuperPower(false);
        }

        // Every cube from the first pass is destroyed, even one whose flight the second pass
        // skipped.
        foreach (GameCube e in tempCubes)
        {
            e.DestroyMeBySuperPower(false);
        }

        // Hands off to per-frame processing by raising _superPowerFlag with the frame index reset
        // to 0. It also clears the target power type and the animating flag, so another super
        // power can start.
        _superPowerFlag = true;
        _superPowerFrameIndex = 0;
        MessageWindow.GetInstance().CloseTrainingBanner();
        _superBombTargetPowerType = -1;
        PowerAnimingFlag = false;
    }
    /// <summary>
    /// Fires a gem power of the given type at board cell (xCo, yCo); tScript is the gem's own cube.
    /// Types 6 and 1 clear squares, 9 and 5 send flights to many cubes, and 3 and 2 pass to the
    /// column and row powers.
    /// </summary>
    public void InvokePowerGemEx(int xCo, int yCo, int type, GameCube tScript, int cubeType = -1)
    {
        switch (type)
        {
            // Clears a 5 by 5 square centred on the gem, rows xCo-2 to xCo+2 and columns yCo-2 to
            // yCo+2, 25 calls in all including the centre. Cells off the board are still passed to
            // DestroyCubeByPower.
            case 6:
                //最中间的水果不被计算在分数里面, 在动画显示的最后增加 
                tScript.FruitScore = 800;
                MusicManager.GetInstance().PlaySE(42, 100, 4);
                for (int x1 = xCo + 2; x1 >= xCo - 2; x1--)
                {
                    for (int y1 = yCo + 2; y1 >= yCo - 2; y1--)
                    {
                        DestroyCubeByPower(x1, y1);
                    }
                }
                MessageWindow.GetInstance().CloseTrainingBanner();
                // The power effect runs for 0.5 seconds here against 0.3 seconds for the smaller
                // blast in case 1.
                StartCoroutine("PowerLast", 0.5f);
                break;
            // Same as case 6, but over a 3 by 3 square, nine calls, with a 0.3-second effect.
            case 1:
                //最中间的水果不被计算在分数里面, 在动画显示的最后增加 
                tScript.FruitScore = 800;
                MusicManager.GetInstance().PlaySE(42, 100, 4);
                //8个周围的水果
                for (int x1 = xCo + 1; x1 >= xCo - 1; x1--)
                {
                    for (int y1 = yCo + 1; y1 >= yCo - 1; y1--)
                    {
                        DestroyCubeByPower(x1, y1);
                    }
                }
                MessageWindow.GetInstance().CloseTrainingBanner();
                StartCoroutine("PowerLast", 0.3f);
                break;
            // Sends a flight to every cube in allCubes for which IsNonBoosterCanDestroy is false,
            // with no visible-window filter, unlike case 5.
            case 9:
                MusicManager.GetInstance().PlaySE(44, 100, 4);
                foreach (GameObject e in allCubes)
                {
                    GameCube cubeScript = e.GetComponent(typeof(GameCube)) as GameCube;
                    if (cubeScript != null)
                    {
                        int posX = cubeScript.GetCOX();
                        int posY = cubeScript.GetCOY();

                        // Coordinates are current ones (GetCOX and GetCOY), not the last ones used
                        // by the coroutine.
                        if (!cubeScript.IsNonBoosterCanDestroy())
                        {
                            // 不是障碍
                            SuperPowerPieceFlyFromTo1(xCo, yCo, posX, posY, cubeScript);
                        }
                    }
                }
                //超级炸弹对超级炸弹的特效处理， 使其将盘面上的随机一种营救水果（非桥）爆炸掉
                if (_superBombTargetCube != null)
                {
                    // A pending target cube gets its own flight after the board sweep.
                    SuperPowerPieceFlyFromToCube1(xCo, yCo, _superBombTargetCube);
                }

                // As in the coroutine, _superPowerFlag and a zeroed frame index hand the flights
                // over to per-frame processing.
                _superPowerFlag = true;
                _superPowerFrameIndex = 0;
                MessageWindow.GetInstance().CloseTrainingBanner();
                _superBombTargetPowerType = -1;
                break;
            // The immediate form of SuperPowerInvokeCo: all flights are launched in the same
            // frame, and nothing is destroyed here except the gem's own cell.
            case 5:
                MusicManager.GetInstance().PlaySE(44, 100, 4);
                int elimateType = UnityEngine.Random.Range(1, this._cubeTypeCount + 1);
                int totalEliCount = 0;
                tScript.FruitScore = 1500;
                int tempCubeType;
                // The colour comes from the pending target cube if there is one, and otherwise
                // from the gem itself, which is then stored as the target type.
                if (_superBombTargetCube != null)
                {
                    GameCube tempCubeScript = _superBombTargetCube.GetComponent(typeof(GameCube)) as GameCube;
                    tempCubeType = tempCubeScript.GetCubeType();
                }
                else
                {
                    tempCubeType = tScript.GetCubeType();
                    _superBombTargetCubeType = tempCubeType;
                }
                foreach (GameObject e in allCubes)
                {
                    GameCube cubeScript = e.GetComponent(typeof(GameCube)) as GameCube;
                    if (cubeScript != null)
                    {
                        int posX = cubeScript.GetCOX();
                        int posY = cubeScript.GetCOY();

                        // Only cubes of the chosen colour, in the visible rows, that are not super
                        // bombs get a flight.
                        if (IsTheSameType(cubeScript.GetCubeType(), tempCubeType) && !cubeScript.IsPowerSuperBomb()
                            && (posX >= _currentWindowStartRow) && (posX < _currentWindowStartRow + WINDOW_HEIGHT))
                        {
                            SuperPowerPieceFlyFromTo1(xCo, yCo, posX, posY, cubeScript);
                        }
                    }
                }
                if (_superBombTargetCube != null)
                {
                    SuperPowerPieceFlyFromToCube1(xCo, yCo, _superBombTargetCube);
                }

                // With the default cubeType of -1, any colour counts as different, so the gem's
                // cell is destroyed whenever it is filled.
                if (tempCubeType != cubeType
                    && _cubeData[xCo, yCo] != null)
                {
                    GameCube cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
                    cubeScript.DestroyMeByPower(false);
                }

                _superPowerFlag = true;
                _superPowerFrameIndex = 0;
                MessageWindow.GetInstance().CloseTrainingBanner();
                _superBombTargetPowerType = -1;
                break;
            // Type 3 clears the column through the gem.
            case 3:
                //竖
                MusicManager.GetInstance().PlaySE(43, 100, 4);  //改为纵向消除身旁的素材
                InvokeColumPowerAt(xCo, yCo);
                break;
            // Type 2 clears the row through the gem.
            case 2:
                //横
                MusicManager.GetInstance().PlaySE(43, 100, 4);   //改为横向消除水果
                InvokeRowPowerAt(xCo, yCo);
                break;
		  case 4: //炸弹闪特效爆炸(不再需要)
			break;
        }

    }
    public void InvokeSkillMagic(int xCo, int yCo, int type)
    {
    }
    /// <summary>
    /// Resumes play and asks for a new check of whether any swap is possible. The frame counter for
    /// that check restarts at 0.
    /// </summary>
    public void NotifyGamePlayOn()
    {
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
        _gamePlaying = true;
        _addMovesFlag = true;
    }
    /// <summary>
    /// Extends a timed game by moving _gameStartTime later, which shortens the time counted as
    /// played. The extension is capped at the whole seconds already played.
    /// </summary>
    public void AddTime(float second)
    {
        int addedTime = 0;
        System.DateTime currentTime = System.DateTime.Now;
        double mSecond = currentTime.Subtract(_gameStartTime).TotalMilliseconds;
        // Truncates to whole seconds. For example, 12.7 seconds played gives 12.
        addedTime = (int)(mSecond / 1000);
        // Asking for 20 seconds after 12.7 played adds only 12, leaving about 0.7 seconds counted.
        // Asking for 3.5 adds exactly 3.5.
        if (second > addedTime)
        {
            second = addedTime;
        }
        _gameStartTime = _gameStartTime.AddSeconds(second);
    }
    /// <summary>
    /// A drag target is a valid swap only if a cube is pressed (both coordinates 0 or more) and the
    /// target is exactly one step up, down, left or right. With (3,4) pressed, (3,5) passes, while
    /// (4,5) is two steps away and fails, as does (3,4) itself.
    /// </summary>
    private bool CheckCanMove(int xCo, int yCo)
    {
        if (_pressedCubeX == xCo && _pressedCubeY == yCo)
        {
            return false;
        }
        else if (_pressedCubeX >= 0 && _pressedCubeY >= 0 &&
                Mathf.Abs(xCo - _pressedCubeX) + Mathf.Abs(yCo - _pressedCubeY) == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fires the row power on every row marked in shadowRowFlag, at column yCo, and the column
    /// power on every marked column, at row xCo. Marked rows go first.
    /// </summary>
    public void PowerShadowAt(int xCo, int yCo)
    {
        for (int r = 0; r < row; r++)
        {
            if (IsRowPower(r))
            {
                InvokeRowPowerAt(r, yCo);
            }
        }
        for (int c = 0; c < colum; c++)
        {
            if (IsColumPower(c))
            {
                InvokeColumPowerAt(xCo, c);
            }
        }
        this.SetAllCubePowerUnShadow();
    }

    /// <summary>
    /// Returns false for an index off the board, so callers can test neighbouring lines without
    /// their own range checks.
    /// </summary>
    private bool IsRowPower(int r)
    {
        if (r < 0 || r >= row)
        {
            return false;
        }
        return shadowRowFlag[r];
    }

    private bool IsColumPower(int c)
    {
        if (c < 0 || c >= colum)
        {
            return false;
        }
        return shadowColumFlag[c];
    }

    //这一行有没有水果，不是透明的
    private bool HaveFruitInRow(int r)
    {
        if (r < 0 || r >= row)
        {
            return false;
        }
        return true;
    }

    //这一列有没有水果，不是透明的
    private bool HaveFruitInColum(int c)
    {
        if (c < 0 || c >= colum)
        {
            return false;
        }
        return true;
    }

    private bool IsBackgroundShadow(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Credit for a selected trapped fruit is the selected jewel count, plus five per shadow power,
    /// plus one. For example, 4 jewels and 2 shadow powers give 4 + 10 + 1 = 15. With no jewels
    /// selected the result is 0, whatever the shadow powers.
    /// </summary>
    private int GetSelectedCredits()
    {
        if (_selectedJewels > 0)
        {
            return _selectedJewels + shadowPowerSelectedNum * 5 + 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns a selected trapped fruit of type cType, or null if none matches. If both are
    /// selected and both match, one is picked at random.
    /// </summary>
    public GameObject GetRandomTrappedTarget(int cType)
    {
        if (_trapped1FruitSelected && _trapped2FruitSelected)
        {
            if (_trappedFruit1Type == cType && _trappedFruit2Type == cType)
            {
                // Range(1, 31) gives an integer from 1 to 30, which has 15 odd and 15 even values,
                // so each fruit is picked half the time.
                int roll = UnityEngine.Random.Range(1, 31);
                if (roll % 2 == 1)
                {
                    return _trappedFruit1;
                }
                else
                {
                    return _trappedFruit2;
                }
            }
            else if (_trappedFruit1Type == cType)
            {
                return _trappedFruit1;
            }
            else if (_trappedFruit2Type == cType)
            {
                return _trappedFruit2;
            }
        }
        else
        {
            if (_trapped1FruitSelected && _trappedFruit1Type == cType)
            {
                return _trappedFruit1;
            }
            else if (_trapped2FruitSelected && _trappedFruit2Type == cType)
            {
                return _trappedFruit2;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Same choice without the type filter: a random pick when both are selected, the only selected
    /// one otherwise, and null when neither is selected.
    /// </summary>
    public GameObject GetRandomTrappedTarget()
    {
        if (_trapped1FruitSelected && _trapped2FruitSelected)
        {
            int roll = UnityEngine.Random.Range(1, 31);
            if (roll % 2 == 1)
            {
                return _trappedFruit1;
            }
            else
            {
                return _trappedFruit2;
            }
        }
        else if (_trapped1FruitSelected)
        {
            return _trappedFruit1;
        }
        else if (_trapped2FruitSelected)
        {
            return _trappedFruit2;
        }
        return null;
    }

    /// <summary>
    /// Clears both selected flags; call it before a run of StoreTrappedTargetsEx, which only ever
    /// sets them.
    /// </summary>
    private void ResetStoreTrappedTargetsEx()
    {
        _trapped1FruitSelected = false;
        _trapped2FruitSelected = false;
    }

    /// <summary>
    /// Marks a trapped fruit as selected when it occupies cell (xCo, yCo). Off-board and empty
    /// cells are ignored, and flags are never cleared here, so results build up over several calls.
    /// </summary>
    private void StoreTrappedTargetsEx(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return;
        }
        // Equals compares the cell's object with each trapped fruit. Both checks run, so the same
        // cell can set both flags.
        if (_cubeData[xCo, yCo].Equals(_trappedFruit1))
        {
            _trapped1FruitSelected = true;
        }
        if (_cubeData[xCo, yCo].Equals(_trappedFruit2))
        {
            _trapped2FruitSelected = true;
        }
    }

    /// <summary>
    /// Recomputes both selected flags from each trapped fruit's own Selected state; a missing fruit
    /// counts as not selected.
    /// </summary>
    private void StoreTrappedTargets()
    {
        GameCube tGameCube;
        if (this._trappedFruit1 != null)
        {
            tGameCube = this._trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            if (tGameCube.Selected == true)
            {
                _trapped1FruitSelected = true;
            }
            else
            {
                _trapped1FruitSelected = false;
            }
        }
        else
        {
            _trapped1FruitSelected = false;
        }
        if (this._trappedFruit2 != null)
        {
            tGameCube = this._trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            if (tGameCube.Selected == true)
            {
                _trapped2FruitSelected = true;
            }

            else
            {
                _trapped2FruitSelected = false;
            }
        }
        else
        {
            _trapped2FruitSelected = false;
        }
    }

    /// <summary>
    /// Reports true as soon as either existing trapped fruit is moving.
    /// </summary>
    public bool IsTrappedFruitsMoving()
    {
        GameCube tGameCube;
        if (this._trappedFruit1 != null)
        {
            tGameCube = this._trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            if (tGameCube.IsMoving() == true)
            {
                return true;
            }
        }

        if (this._trappedFruit2 != null)
        {
            tGameCube = this._trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            if (tGameCube.IsMoving() == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes the shown credit of both trapped fruits, but only in stage modes 6 and 8 or the
    /// two gather-rescue modes; any other stage returns at once.
    /// </summary>
    private void UpdateCubeCredits()
    {
        if (StageManager.GetInstance().StageMode != 6
            && StageManager.GetInstance().StageMode != 8
            && !StageManager.GetInstance().IsGatherRescue()
            && !StageManager.GetInstance().IsGatherRescueInMud())
        {
            return;
        }
        GameCube tGameCube;
        if (this._trappedFruit1 != null)
        {
            tGameCube = this._trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            tGameCube.UpdateTrappedCredit();
        }

        if (this._trappedFruit2 != null)
        {
            tGameCube = this._trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            tGameCube.UpdateTrappedCredit();
        }
    }

    /// <summary>
    /// Assigns each trapped fruit a credit, under the same stage gate as UpdateCubeCredits. A
    /// selected fruit gets GetSelectedCredits(). Otherwise it gets five per shadow power when
    /// IsBackgroundShadow reports its cell, and zero if not.
    /// </summary>
    private void SetCubeCredits()
    {
        if (StageManager.GetInstance().StageMode != 6
            && StageManager.GetInstance().StageMode != 8
            && !StageManager.GetInstance().IsGatherRescue()
            && !StageManager.GetInstance().IsGatherRescueInMud())
        {
            return;
        }
        GameCube tGameCube;
        if (this._trappedFruit1 != null)
        {
            tGameCube = this._trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            if (tGameCube.Selected == true)
            {
                tGameCube.TrappedCredit = GetSelectedCredits();
            }
            else if (IsBackgroundShadow(tGameCube.GetCOX(), tGameCube.GetCOY()))
            {
                tGameCube.TrappedCredit = shadowPowerSelectedNum * 5;
            }
            else
            {
                tGameCube.TrappedCredit = 0;
            }
        }

        if (this._trappedFruit2 != null)
        {
            tGameCube = this._trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            if (tGameCube.Selected == true)
            {
                tGameCube.TrappedCredit = GetSelectedCredits();
            }
            else if (IsBackgroundShadow(tGameCube.GetCOX(), tGameCube.GetCOY()))
            {
                tGameCube.TrappedCredit = shadowPowerSelectedNum * 5;
            }
            else
            {
                tGameCube.TrappedCredit = 0;
            }
        }
    }

    /// <summary>
    /// Marks the rows and columns that the selected shadow powers will clear, centred on (xCo, yCo)
    /// or on the last drag cell when a coordinate is negative. It then updates the trapped-fruit
    /// credits to match.
    /// </summary>
    public void ShowShadowAt(int xCo = -1, int yCo = -1)
    {
        if (xCo < 0)
        {
            xCo = _lastDragX;
        }
        if (yCo < 0)
        {
            yCo = _lastDragY;
        }
        // Called before marking so the new preview starts clean.
        SetAllCubePowerUnShadow();
        // With one shadow power, shadowDirect picks a single line: 1 marks row xCo, and any other
        // value marks column yCo.
        if (shadowPowerSelectedNum == 1)
        {
            if (shadowDirect == 1)
            {
                SetCubePowerShadowByRow(xCo);
            }
            else
            {
                SetCubePowerShadowByColum(yCo);
            }
        }
        else if (shadowPowerSelectedNum > 1)
        {
            // Each step up in count adds lines in a fixed order: an even count adds both a row and
            // a column further out, while an odd count above 2 adds one line in the
            // lastShadowDirect direction. For 9 to 16 the whole board is marked, and counts above
            // 16 mark nothing.
            switch (shadowPowerSelectedNum)
            {
                case 2:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    break;
                // Three powers give a cross plus one extra line beside it, a row if
                // lastShadowDirect is 1 and a column otherwise.
                case 3:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if (lastShadowDirect == 1)
                    {
                        // HaveFruitInRow and HaveFruitInColum only check that the index is on the
                        // board. So the next row down (xCo+1) is used unless xCo is the last row,
                        // when xCo-1 is used instead. For columns the order is reversed: yCo-1
                        // first, and yCo+1 only when yCo is 0.
                        if (HaveFruitInRow(xCo + 1))
                        {
                            SetCubePowerShadowByRow(xCo + 1);
                        }
                        else
                        {
                            SetCubePowerShadowByRow(xCo - 1);
                        }
                    }
                    else
                    {
                        if (HaveFruitInColum(yCo - 1))
                        {
                            SetCubePowerShadowByColum(yCo - 1);
                        }
                        else
                        {
                            SetCubePowerShadowByColum(yCo + 1);
                        }
                    }
                    break;
                // Four powers give a cross plus one extra row and one extra column, both one step
                // away.
                case 4:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if (HaveFruitInRow(xCo + 1))
                    {
                        SetCubePowerShadowByRow(xCo + 1);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    break;
                // Five powers add a line two steps away, in the lastShadowDirect direction, to the
                // four-power pattern.
                case 5:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if (HaveFruitInRow(xCo + 1))
                    {
                        SetCubePowerShadowByRow(xCo + 1);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (lastShadowDirect == 1)
                    {
                        if (HaveFruitInRow(xCo + 2))
                        {
                            SetCubePowerShadowByRow(xCo + 2);
                        }
                        else
                        {
                            SetCubePowerShadowByRow(xCo - 2);
                        }
                    }
                    else
                    {
                        if (HaveFruitInColum(yCo - 2))
                        {
                            SetCubePowerShadowByColum(yCo - 2);
                        }
                        else
                        {
                            SetCubePowerShadowByColum(yCo + 2);
                        }
                    }
                    break;
                // Six powers add both a row and a column two steps away, each with the same edge
                // fallback.
                case 6:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if (HaveFruitInRow(xCo + 1))
                    {
                        SetCubePowerShadowByRow(xCo + 1);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (HaveFruitInRow(xCo + 2))
                    {
                        SetCubePowerShadowByRow(xCo + 2);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 2);
                    }
                    if (HaveFruitInColum(yCo - 2))
                    {
                        SetCubePowerShadowByColum(yCo - 2);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 2);
                    }
                    break;
                // Seven powers add a line three steps away in the lastShadowDirect direction.
                case 7:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if (HaveFruitInRow(xCo + 1))
                    {
                        SetCubePowerShadowByRow(xCo + 1);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (HaveFruitInRow(xCo + 2))
                    {
                        SetCubePowerShadowByRow(xCo + 2);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 2);
                    }
                    if (HaveFruitInColum(yCo - 2))
                    {
                        SetCubePowerShadowByColum(yCo - 2);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 2);
                    }
                    if (lastShadowDirect == 1)
                    {
                        if (HaveFruitInRow(xCo + 3))
                        {
                            SetCubePowerShadowByRow(xCo + 3);
                        }
                        else
                        {
                            SetCubePowerShadowByRow(xCo - 3);
                        }
                    }
                    else
                    {
                        if (HaveFruitInColum(yCo - 3))
                        {
                            SetCubePowerShadowByColum(yCo - 3);
                        }
                        else
                        {
                            SetCubePowerShadowByColum(yCo + 3);
                        }
                    }
                    break;
                // Eight powers mark three extra rows and three extra columns around the cross.
                case 8:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if (HaveFruitInRow(xCo + 1))
                    {
                        SetCubePowerShadowByRow(xCo + 1);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (HaveFruitInRow(xCo + 2))
                    {
                        SetCubePowerShadowByRow(xCo + 2);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 2);
                    }
                    if (HaveFruitInColum(yCo - 2))
                    {
                        SetCubePowerShadowByColum(yCo - 2);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 2);
                    }
                    if (HaveFruitInRow(xCo + 3))
                    {
                        SetCubePowerShadowByRow(xCo + 3);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 3);
                    }
                    if (HaveFruitInColum(yCo - 3))
                    {
                        SetCubePowerShadowByColum(yCo - 3);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 3);
                    }
                    break;
                // Nine or more powers mark every row and column of the board.
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                    for (int r = 0; r < row; r++)
                    {
                        SetCubePowerShadowByRow(r);
                    }
                    for (int c = 0; c < colum; c++)
                    {
                        SetCubePowerShadowByColum(c);
                    }
                    break;
            }
        }
        // Credits are updated after the flags are set, so they reflect the new selection.
        SetCubeCredits();
    }

    /// <summary>
    /// Reports whether the cube at a board cell is selected; off-board or empty cells give false.
    /// </summary>
    private bool IsSelectedCube(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }
        GameCube tScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;

        return tScript.Selected;
    }

    /// <summary>
    /// Reports whether the cube at a board cell is a power cube; off-board or empty cells give
    /// false.
    /// </summary>
    private bool IsPowerCube(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }
        GameCube tScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;

        return tScript.IsPowerCube();
    }
    //设置一行
    public void SetCubePowerShadowByRow(int r)
    {
        // Marks row r and tints each of its cells. When the row crosses an unselected power cube,
        // that cube's column is marked too, and so on through the board. Example: marking row 2
        // finds a power cube at (2,4), which marks column 4, and a power cube there at (6,4) marks
        // row 6.
        if (r < 0 || r >= row)
        {
            return;
        }
        // Because each line is flagged before its cells are visited, the two methods can call each
        // other without looping forever. Each row and each column is handled at most once.
        if (shadowRowFlag[r]) //如果该行已经被PowerShadow
        {
            return;
        }
        shadowRowFlag[r] = true;
        for (int c = 0; c < colum; c++)
        {
            SetCubePowerShadow(r, c, true);
            if (IsPowerCube(r, c) && !IsSelectedCube(r, c))
            {
                SetCubePowerShadowByColum(c);
            }
        }
    }

    /// <summary>
    /// Mirror of the row method: it marks column c, tints its cells, and chains into the row of
    /// every unselected power cube it finds.
    /// </summary>
    public void SetCubePowerShadowByColum(int c)
    {
        if (c < 0 || c >= colum)
        {
            return;
        }
        if (shadowColumFlag[c]) //如果该列已经被PowerShadow
        {
            return;
        }
        shadowColumFlag[c] = true;
        for (int r = 0; r < row; r++)
        {
            SetCubePowerShadow(r, c, true);
            if (IsPowerCube(r, c) && !IsSelectedCube(r, c))
            {
                SetCubePowerShadowByRow(r);
            }
        }
    }

    /// <summary>
    /// Tints the shadow block of a board cell green at the power-alpha level when a background
    /// block exists there. Off-board cells are ignored, and the _enable argument is not read.
    /// </summary>
    public void SetCubePowerShadow(int xCo, int yCo, bool _enable)
    {
        if (xCo < 0 || xCo >= row)
        {
            return;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return;
        }
        if (_backgroundBlock[xCo, yCo] != null)
        {
            _backgroundShadowBlock[xCo, yCo].color = new Color(0, 0.5f, 0.1f, GAME_TILE_BACKGROUND_POWER_ALPHA);
        }
    }

    public void SetAllCubePowerUnShadow()
    {
    }

    public int SelectedJewels
    {
        get { return _selectedJewels; }
    }
    public bool Stage3PowerFlag
    {
        get { return stage3PowerFlag; }
    }

    public bool Stage2PowerFlag
    {
        get { return stage2PowerFlag; }
    }

    public bool Stage5PowerFlag
    {
        get { return stage5PowerFlag; }
    }

    /// <summary>
    /// Counts power pieces still in flight; each start must be paired with a call to
    /// NotifyCubePowerFlyStopped.
    /// </summary>
    public void NotifyCubePowerFlyStarted()
    {
        flyingCubePowerCount++;
    }

    /// <summary>
    /// When the last flight lands during user stage 3, the training moves to its next step.
    /// </summary>
    public void NotifyCubePowerFlyStopped()
    {
        flyingCubePowerCount--;
        if (flyingCubePowerCount <= 0 && UserManager.GetInstance().Stage == 3)
        {
            MessageWindow.GetInstance().CheckNextTrainingStepForStage3();
        }
        // Stage 3's power flag is cleared on every landing, not only on the last one.
        stage3PowerFlag = false;
    }
    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Resets all five per-type power counters that GetPowerAmtType reads.
    /// </summary>
    private void ReinitPowerAmtType()
    {
        powerAmtType1 = 0;
        powerAmtType2 = 0;
        powerAmtType3 = 0;
        powerAmtType4 = 0;
        powerAmtType5 = 0;
    }

    /// <summary>
    /// Returns the counter for power types 1 to 5; any other type gives 0.
    /// </summary>
    private int GetPowerAmtType(int pType)
    {
        switch (pType)
        {
            case 1:
                return powerAmtType1;
            case 2:
                return powerAmtType2;
            case 3:
                return powerAmtType3;
            case 4:
                return powerAmtType4;
            case 5:
                return powerAmtType5;
        }
        return 0;
    }
}
