/*
 * Chooses target cells for butterflies and pigs, moves jumping pieces, and runs the board checks
 * that follow a move, all as part of GameEngine. Every method reads the same shared state: the
 * allCubes list, the _cubeData and _data grids, the cubesTypeReflection and cubesScriptReflection
 * grids, the visible window that starts at _currentWindowStartRow, and the StageManager singleton.
 * GetARandomFruitForButterFly tries several sources in turn. One of them is
 * GetARandomUnfinishedNonCubeTargetForButtonFly, which uses HaveCube7, HavePumpkinCube and
 * HaveBallSpot to decide which goal passes run. CheckFruitsMoving runs once each time its flag is
 * raised, and it calls the jump, sun, bomb and trapped-piece steps in a fixed order.
 */
using UnityEngine;
using System.Collections;


public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// Walks the stage's gather goals in a fixed order: mushroom, pumpkin, ball, ball spot, piggy,
    /// musk, mud, pao frame, washer, flower, egg, fixed foam and enemy. It returns the first cube
    /// that fits the active goal, is not excluded by IsNonButterFlyCanTargetCube, and is not
    /// already ButterflyTargeted. The outputs are that cube's GetCOX and GetCOY. If no enabled pass
    /// finds a match, it returns null. cubeType matters only in the flower pass.
    /// </summary>
    public GameObject GetARandomUnfinishedNonCubeTargetForButtonFly(out int xCo, out int yCo, int cubeType)
    {
        // Zeroing the outputs first means a null return always comes with (0,0). No pass writes
        // the outputs except just before it returns a cube.
        xCo = yCo = 0;

        if (StageManager.GetInstance().IsGatherMushroomAndNotFinished())
        {
            // Random.Range(0, 9) on ints yields 0 to 8, so the scan starts at an index that is a
            // multiple of colum. For example, colum 9 and a draw of 3 give startPos 27.
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                // The modulo visits every index exactly once and wraps past the end. With 81 cubes
                // and startPos 27 it visits 27 to 80, then 0 to 26. If allCubes is empty, the loop
                // does not run.
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                // These three tests form the filter shared by every allCubes pass: the cube must
                // be the right kind, must not be excluded for butterflies, and must not already be
                // claimed.
                if (!scriptTmp.IsMushroomCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                // Skipping cubes that are already claimed keeps this search from handing out a
                // cube whose ButterflyTargeted flag is still set.
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // Pumpkins become targets only when three things hold. The cube-7 goal must be open. No
        // free type-7 cube may remain, and HaveCube7 ignores cubes that are claimed or being
        // destroyed. At least one pumpkin must exist from the window start downward.
        if (StageManager.GetInstance().IsGatherCube7AndNotFinished() && !HaveCube7() && HavePumpkinCube())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsPumpkinCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // While the ball goal is open, ball cubes are tried before ball spots.
        if (StageManager.GetInstance().IsGatherBallAndNotFinished())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsBallCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }
        // This uses the same ball condition as the previous pass, so the ball-spot search is
        // reached only when no ball cube qualified. HaveBallSpot first confirms that at least one
        // spot exists.
        if (StageManager.GetInstance().IsGatherBallAndNotFinished() && HaveBallSpot())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsBallSpotCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // Piggy cubes are targeted only while the piggy goal is unfinished.
        if (StageManager.GetInstance().IsGatherPiggyAndNotFinished())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsPiggyCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // The musk goal targets cubes for which IsMusked is true.
        if (StageManager.GetInstance().IsGatherMusk())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsMusked())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // Mud is a background layer, so this pass walks the WINDOW_HEIGHT window rows through
        // BackgroundMudAll instead of allCubes. It skips only claimed cubes and does not consult
        // IsNonButterFlyCanTargetCube.
        if (StageManager.GetInstance().IsGatherMud())
        {
            // startRow is 0 to WINDOW_HEIGHT-1 and only changes which window row is visited first.
            // Columns are always scanned from 0 upward.
            int startRow = Random.Range(0, WINDOW_HEIGHT);

            // targetRow wraps inside the nine window rows. For example, with window start 3 and
            // startRow 5 the rows visited are 11, 3, 4, …, 10.
            for (int r = CurrentWindowStartRow; r < CurrentWindowStartRow + WINDOW_HEIGHT; ++r)
            {
                int targetRow = CurrentWindowStartRow + (r + startRow) % WINDOW_HEIGHT;

                for (int c = 0; c < colum; ++c)
                {
                    if (StageManager.GetInstance().BackgroundMudAll(targetRow, c))
                    {
                        GameCube scriptTmp = GetCubeScriptWithTarget(targetRow, c);
                        // When no script comes back for a mud cell, that column is passed over.
                        if (scriptTmp != null)
                        {
                            if (scriptTmp.ButterflyTargeted)
                            {
                                continue;
                            }

                            xCo = scriptTmp.GetCOX();
                            yCo = scriptTmp.GetCOY();
                            return scriptTmp.gameObject;
                        }
                    }
                }
            }
        }
        // The pao goal stays open while GetGatherPaoNum is below GetGatherPaoTarget. This first
        // pass checks background pao-frame cells in the window, in the same rotated row order as
        // the mud pass.
        if (StageManager.GetInstance().IsGatherPao()
            && StageManager.GetInstance().GetGatherPaoNum() < StageManager.GetInstance().GetGatherPaoTarget())
        {
            int startRow = Random.Range(0, WINDOW_HEIGHT);

            for (int r = CurrentWindowStartRow; r < CurrentWindowStartRow + WINDOW_HEIGHT; ++r)
            {
                int targetRow = CurrentWindowStartRow + (r + startRow) % WINDOW_HEIGHT;

                for (int c = 0; c < colum; ++c)
                {
                    if (StageManager.GetInstance().BackgroundFramePaoAll(targetRow, c))
                    {
                        GameCube scriptTmp = GetCubeScriptWithTarget(targetRow, c);
                        if (scriptTmp != null)
                        {
                            if (scriptTmp.ButterflyTargeted)
                            {
                                continue;
                            }

                            xCo = scriptTmp.GetCOX();
                            yCo = scriptTmp.GetCOY();
                            return scriptTmp.gameObject;
                        }
                    }
                }
            }
        }

        // The condition is identical to the frame pass, so washer cubes are tried only when no
        // unclaimed frame cell was found.
        if (StageManager.GetInstance().IsGatherPao() 
            && StageManager.GetInstance().GetGatherPaoNum() < StageManager.GetInstance().GetGatherPaoTarget())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsWasherCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // Flower cubes must also pass IsFlowerOfCubeType for the caller's cubeType, so this pass
        // depends on the type passed in.
        if (StageManager.GetInstance().IsGatherFlower())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsFlowerCube())
                {
                    continue;
                }
                if (!scriptTmp.IsFlowerOfCubeType(cubeType))
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // The bird goal is served by targeting egg cubes.
        if (StageManager.GetInstance().IsGatherBirdAndNotFinished())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsEggCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // The fixed-foam goal targets cubes for which IsFoamCubeFix is true.
        if (StageManager.GetInstance().IsGatherFoamFix())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsFoamCubeFix())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // The enemy goal is the last pass tried.
        if (StageManager.GetInstance().IsGatherEnemy())
        {
            int startPos = Random.Range(0, 9) * colum;
            for (int i = 0; i < allCubes.Count; ++i)
            {
                int targetPos = (i + startPos) % allCubes.Count;
                GameCube scriptTmp = (allCubes[targetPos] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
                if (!scriptTmp.IsEnemyCube())
                {
                    continue;
                }

                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return allCubes[targetPos] as GameObject;
            }
        }

        // Reached only when every enabled goal pass found nothing, so both outputs are still 0.
        return null;
    }

    /// <summary>
    /// Picks a butterfly target from four sources in turn, moving on only when the previous one
    /// yields null. First comes a butterfly cube, but only when InvokeButterFlyCubeFlag is set.
    /// Next comes a goal target, then a cube of the stage's unfinished cube type. Last comes any
    /// eligible cube, chosen by random probes or by a full scan.
    /// </summary>
    public GameObject GetARandomFruitForButterFly(out int xCo, out int yCo, int cubeType)
    {
        GameCube scriptTmp;
        bool found = false;

        int count=0;
        xCo = yCo = 0;
        // debug is a local switch set to false. Setting it to true logs which source supplied the
        // target.
        bool debug = false;

        if(InvokeButterFlyCubeFlag)
        {
            GameObject giftCube = GetAButterFlyCube(out xCo, out yCo);
            if(giftCube != null)
            {
                if(debug)
                {
                    Debug.Log("GetARandomFruitForButterFly  find a butter fly cube ["
                          + xCo + "," + yCo + "]");
                }
                return giftCube;
            }
        }

        // This call resets xCo and yCo to 0 before it searches. That discards any coordinates
        // GetAButterFlyCube left behind when it found nothing.
        GameObject tmpObj = GetARandomUnfinishedNonCubeTargetForButtonFly(out xCo, out yCo, cubeType);
        if (tmpObj != null)
        {
            if(debug)
            {
                Debug.Log("GetARandomFruitForButterFly  find a unfinished target cube ["
                      + xCo + "," + yCo + "]");
            }
            return tmpObj;
        }

        int cubeTypeToIn = StageManager.GetInstance().GetUnfinishedCubeType();
        // A value of 0 or less means there is no unfinished cube type, so this source is skipped.
        if (cubeTypeToIn > 0)
        {
            tmpObj = GetACubeByTypeForButtonFly(cubeTypeToIn, out xCo, out yCo);
            if (debug)
            {
                Debug.Log("GetARandomFruitForButterFly  find a unfinished target cube 1 ["
                     + xCo + "," + yCo + "]");
            }
            if (tmpObj != null)
            {
                return tmpObj;
            }
        }


        // Makes up to 1000 random probes inside the visible window. Random.Range on ints excludes
        // its upper bound, so rows run from _currentWindowStartRow to
        // _currentWindowStartRow+WINDOW_HEIGHT-1 and columns from 0 to colum-1. An empty cell, an
        // excluded cube or a claimed cube just uses up one probe.
        while (count < 1000)
        {
            count++;
            xCo = Random.Range(_currentWindowStartRow,_currentWindowStartRow+WINDOW_HEIGHT);
            yCo = Random.Range(0, colum);

            if (_cubeData[xCo, yCo] == null)
            {
                continue;
            }
            scriptTmp = _cubeData[xCo, yCo]
                        .GetComponent(typeof(GameCube)) as GameCube;

            if (scriptTmp.IsNonButterFlyCanTargetCube())
            {
                continue;
            }
            if (scriptTmp.ButterflyTargeted)
                continue;

            // found records that xCo and yCo now point at an eligible cell, and the else branch
            // returns that cell.
            found = true;
            break; //找到了就结束
        }

        // After 1000 misses, the first eligible cube in allCubes order is taken, using the same
        // two filters.
        if (!found)
        {
            foreach (GameObject obj in allCubes)
            {
                scriptTmp = obj.GetComponent(typeof(GameCube)) as GameCube;
                if (scriptTmp.IsNonButterFlyCanTargetCube())
                {
                    continue;
                }
                if (scriptTmp.ButterflyTargeted)
                    continue;

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();

                if (debug)
                {
                    Debug.Log("GetARandomFruitForButterFly  find a normal cube ["
                          + xCo + "," + yCo + "]");
                }

                return obj;
            }
        }
        else
            return _cubeData[xCo, yCo];

        // Reached only when neither the probes nor the scan found an eligible cube. xCo and yCo
        // then keep the values of the last random probe.
        return null;
    }

    /// <summary>
    /// Uses the same probe-then-scan scheme as the butterfly search, but its only filter is
    /// IsNonPiggyCanMoveCube. There is no goal priority and no ButterflyTargeted check. When
    /// nothing qualifies, it returns null and the outputs keep the last probe's coordinates.
    /// </summary>
    public GameObject GetARandomFruitForPiggy(out int xCo, out int yCo)
    {
        GameCube scriptTmp;
        bool found = false;

        int count = 0;
        xCo = yCo = 0;

        while (count < 1000)
        {
            count++;
            xCo = Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
            yCo = Random.Range(0, colum);

            if (_cubeData[xCo, yCo] == null)
            {
                continue;
            }

            scriptTmp = _cubeData[xCo, yCo]
                        .GetComponent(typeof(GameCube)) as GameCube;

            if (scriptTmp.IsNonPiggyCanMoveCube())
            {
                continue;
            }

            found = true;
            break; //找到了就结束
        }

        if (!found)
        {
            foreach (GameObject obj in allCubes)
            {
                scriptTmp = obj.GetComponent(typeof(GameCube)) as GameCube;
                if (scriptTmp.IsNonPiggyCanMoveCube())
                {
                    continue;
                }

                xCo = scriptTmp.GetCOX();
                yCo = scriptTmp.GetCOY();
                return obj;
            }
        }
        else
            return _cubeData[xCo, yCo];

        return null;
    }

    /// <summary>
    /// Checks the source and target cells, then starts srcScript's jump onto the target cube and
    /// returns true. A false result means no jump started. Rows are bounded by
    /// _currentWindowStartRow and row, the bottom of the board, not by the end of the window. The
    /// source coordinates are only range-checked; srcScript drives the jump.
    /// </summary>
    public bool PiggyJumpToCube(GameCube srcScript, int xCo, int yCo, int tX, int tY)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
        {
            return false;
        }

        if (yCo < 0 || yCo >= colum)
            return false;

        if (tX < _currentWindowStartRow || tX >= row)
            return false;
        if (tY < 0 || tY >= colum)
            return false;

        // The target must hold a cube that a pig may move onto, and that cube must not be moving,
        // being destroyed or falling.
        if (_cubeData[tX, tY] == null)
            return false;
        GameCube scriptTmp = _cubeData[tX, tY]
                        .GetComponent(typeof(GameCube)) as GameCube;

        if (scriptTmp.IsNonPiggyCanMoveCube())
            return false;

        if (scriptTmp.IsMoving() || scriptTmp.IsDestroying() || scriptTmp.IsFalling())
            return false;

        srcScript.JumpPiggyToCube(scriptTmp);
        return true;
    }

    /// <summary>
    /// Mirrors PiggyJumpToCube for musk pieces. It uses IsNonMuskCanMoveCube as the filter and
    /// MoveDMuskToCube to start the move.
    /// </summary>
    public bool MuskJumpToCube(GameCube srcScript, int xCo, int yCo, int tX, int tY)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
        {
            return false;
        }

        if (yCo < 0 || yCo >= colum)
            return false;

        if (tX < _currentWindowStartRow || tX >= row)
            return false;
        if (tY < 0 || tY >= colum)
            return false;

        if (_cubeData[tX, tY] == null)
            return false;
        GameCube scriptTmp = _cubeData[tX, tY]
                        .GetComponent(typeof(GameCube)) as GameCube;

        if (scriptTmp.IsNonMuskCanMoveCube())
            return false;

        if (scriptTmp.IsMoving() || scriptTmp.IsDestroying() || scriptTmp.IsFalling())
            return false;

        srcScript.MoveDMuskToCube(scriptTmp);
        return true;
    }

    /// <summary>
    /// First collects every IsDMusk cube, then gives each one a destination from
    /// GetARandomFruitForMusk and tries the jump. Collecting first fixes the set of jumpers before
    /// any jump begins. A null destination or a rejected jump leaves that musk where it is, because
    /// MuskJumpToCube's result is not used.
    /// </summary>
    public void CheckDMuskJump()
    {
        GameCube scriptTmp;

        int x, y, tX, tY;

        ArrayList tmpList = new ArrayList();

        foreach (GameObject tmpObj in allCubes)
        {
            scriptTmp = tmpObj.GetComponent(typeof(GameCube)) as GameCube;
            if (scriptTmp.IsDMusk())
            {
                tmpList.Add(tmpObj);
            }
        }

        if (tmpList.Count <= 0)
            return;

        GameObject objTmp;
        for (int i = 0; i < tmpList.Count; i++)
        {
            scriptTmp = (tmpList[i] as GameObject).GetComponent(typeof(GameCube)) as GameCube;

            x = scriptTmp.GetCOX();
            y = scriptTmp.GetCOY();

            objTmp = GetARandomFruitForMusk(out tX, out tY);
            if (objTmp == null)
                continue;

            MuskJumpToCube(scriptTmp, x, y, tX, tY);
        }
    }

    /// <summary>
    /// Applies the same two-phase pattern to IsPiggyCube3 cubes, with GetARandomFruitForPiggy
    /// choosing each destination. Each piggy draws its own destination, and a failed
    /// PiggyJumpToCube is ignored.
    /// </summary>
    public void CheckPiggyJump()
    {
        GameCube scriptTmp;

        int x, y, tX, tY;

        ArrayList tmpList = new ArrayList();

        foreach (GameObject tmpObj in allCubes)
        {
            scriptTmp = tmpObj.GetComponent(typeof(GameCube)) as GameCube;
            if (scriptTmp.IsPiggyCube3())
            {
                tmpList.Add(tmpObj);
            }
        }

        if (tmpList.Count <= 0)
            return;

        GameObject objTmp;
        for (int i = 0; i < tmpList.Count; i++)
        {
            scriptTmp = (tmpList[i] as GameObject).GetComponent(typeof(GameCube)) as GameCube;

            x = scriptTmp.GetCOX();
            y = scriptTmp.GetCOY();

            objTmp = GetARandomFruitForPiggy(out tX, out tY);
            if (objTmp == null) 
                continue;

            PiggyJumpToCube(scriptTmp, x, y, tX, tY);
        }
    }

    /// <summary>
    /// A cell counts as a fruit when it lies on the board, has a script in cubesScriptReflection,
    /// and its cube type is 7 or below. Unlike IsValidStar, it does not reject chained, bug or egg
    /// cubes.
    /// </summary>
    public bool IsValidFruit(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo] == null)
        {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo].GetCubeType() <= 7)
            return true;

        return false;
    }


    /// <summary>
    /// Reports true while cubes are being destroyed or the board is reiniting, and otherwise false
    /// in every other stage mode. This keeps CheckPigDuplicate from spawning pigs mid-cascade.
    /// </summary>
    public bool HavePigs()
    {
        if (DestroyingCubes)
        {
            return true;
        }

        if (IsGameReiniting())
        {
            return true;
        }

        // Only stage mode 12 scans for actual pigs. The scan runs from the window start to the
        // last board row, and a cell counts only with a positive type and a script present.
        if (StageManager.GetInstance().StageMode != 12)
            return false;

        for (int i = _currentWindowStartRow; i < row; i++)
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null &&
                    cubesScriptReflection[i, j].IsPigCube())
                {
                    return true;
                }
            }
        return false;
    }

    /// <summary>
    /// Scans from the window start to the bottom of the board. A cell counts only when
    /// cubesTypeReflection is positive and a script exists. It gates the pumpkin pass of the
    /// butterfly goal search.
    /// </summary>
    public bool HavePumpkinCube()
    {
        for (int i = _currentWindowStartRow; i < row; i++)
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null &&
                    cubesScriptReflection[i, j].IsPumpkinCube())
                {
                    return true;
                }
            }
        return false;
    }

    /// <summary>
    /// Uses the same scan as HavePumpkinCube. It gates the ball-spot pass that follows the ball
    /// pass.
    /// </summary>
    public bool HaveBallSpot()
    {
        for (int i = _currentWindowStartRow; i < row; i++)
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null &&
                    cubesScriptReflection[i, j].IsBallSpotCube())
                {
                    return true;
                }
            }
        return false;
    }

    /// <summary>
    /// Looks for a type-7 cube that no butterfly has claimed and that is not being destroyed. This
    /// way a cube already promised to a butterfly does not hold back the pumpkin targets.
    /// </summary>
    public bool HaveCube7()
    {
        for (int i = _currentWindowStartRow; i < row; i++)
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null &&
                    cubesScriptReflection[i, j].GetCubeType() == 7
                    && !cubesScriptReflection[i, j].ButterflyTargeted
                    && !cubesScriptReflection[i, j].IsDestroying())
                {
                    return true;
                }
            }
        return false;
    }

    public void DestoryAllPigs()
    {
        if (StageManager.GetInstance().StageMode != 12)
            return;

        for (int i = _currentWindowStartRow; i < row; i++)
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null &&
                    cubesScriptReflection[i, j].IsPigCube())
                {
                }
            }
    }

    /// <summary>
    /// Moves the cubes of column srcCol between rows startX and endX, working from endX down to
    /// startX. Each cube is given coordinate (i, destCol) and starts a move of 1.0. Its source cell
    /// is then cleared in both _cubeData and _data. Every call is logged.
    /// </summary>
    public void MoveColumSecToLeft(int srcCol, int startX, int endX, int destCol)
    {
        Debug.Log("MoveColumSecToLeft  col[" + srcCol + "]-[" + startX + "," + endX + "] to destCol=" + destCol);

        for (int i = endX; i >= startX; i--)
        {
            if (_cubeData[i, srcCol] == null)
                continue;

            GameCube script = _cubeData[i, srcCol].GetComponent(typeof(GameCube)) as GameCube;
            script.SetGameCoordinate(i, destCol);
            script.StartMove(1.0f);

            // Clearing the cell before FallOneLevel means that call sees the cell as empty.
            _cubeData[i, srcCol] = null;
            _data[i, srcCol] = 0;
            FallOneLevel(i, srcCol);
        }
    }

    /// <summary>
    /// A cell is empty when it is on the board, its _data value is 0, no block-wall background sits
    /// there, and HaveCubeWithTarget reports nothing for it. Cells off the board are never empty.
    /// </summary>
    public bool IsEmptyBlock(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (_data[xCo, yCo] == 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo, yCo)
            && !HaveCubeWithTarget(xCo,yCo))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when every cell from startX to endX in col is empty, and both ends must
    /// lie inside the window. For example, with window start 3 and height 9, rows 3 to 11 are
    /// allowed. If startX is greater than endX, the loop does not run and the result is true.
    /// </summary>
    public bool IsEmyptColum(int col, int startX, int endX)
    {
        if (col < 0 || col >= colum)
            return false;

        if (startX < _currentWindowStartRow || startX >= _currentWindowStartRow+WINDOW_HEIGHT)
            return false;

        if (endX < _currentWindowStartRow || endX >= _currentWindowStartRow+WINDOW_HEIGHT)
            return false;

        for (int i = startX; i <= endX; i++)
        {
            if (!IsEmptyBlock(i, col))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same bounds and type-7 limit as IsValidFruit, but also rejects cubes that are
    /// chained, bug cubes or egg cubes.
    /// </summary>
    public bool IsValidStar(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo] == null)
        {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo].IsChained())
            return false;

        if (cubesScriptReflection[xCo, yCo].IsBugCube())
            return false;

        if (cubesScriptReflection[xCo, yCo].IsEggCube())
            return false;

        if (cubesScriptReflection[xCo, yCo].GetCubeType() <= 7)
            return true;

        return false;
    }

    /// <summary>
    /// Spawns new pigs only in stage mode 12 and only once none are left on the board.
    /// </summary>
    public void CheckPigDuplicate()
    {
        if (StageManager.GetInstance().StageMode != 12)
            return;

        // HavePigs is true while cubes are being destroyed, so new pigs wait until none remain and
        // the board has settled.
        if (HavePigs())
        {
            return;
        }

        int pigCount;

        // Caps each batch at 3 so that the total never goes past PigTarget. For example, with
        // PigTarget 10 and PigNum 8, 8+3 is more than 10, so pigCount is 2. When PigNum has
        // already reached the target, pigCount is 0 or less and no pig is made.
        if (StageManager.GetInstance().PigNum + 3 >
            StageManager.GetInstance().PigTarget)
        {
            pigCount = StageManager.GetInstance().PigTarget - StageManager.GetInstance().PigNum;
        }
        else
        {
            pigCount = 3;
        }

        GameObject temp;
        GameCube scriptTmp;
        int x, y;

        for (int i = 0; i < pigCount; i++)
        {
            // Each chosen cube changes its type in place. It is lowered 20 local units in y and
            // then started on StartMoveSlow.
            temp = GetARandomFruit(out x, out y);
            scriptTmp = temp.GetComponent(typeof(GameCube)) as GameCube;

            scriptTmp.transform.localPosition = new Vector3(scriptTmp.transform.localPosition.x,
                                                            scriptTmp.transform.localPosition.y - 20,
                                                            scriptTmp.transform.localPosition.z);
            scriptTmp.SetCubeType(65, false);
            scriptTmp.StartMoveSlow();
        }
    }

    /// <summary>
    /// For every sun background cell, sends a MagicPower piece from the sun toward each of its
    /// eight neighbours that is a valid fruit. Each piece is created under _gamePanel at the sun's
    /// position and rotated to face its target.
    /// </summary>
    public void CheckSunOutput()
    {
        GameObject magicPowerPieceObj;
        PropBulletScript magicScript;
        Vector3 tagPos;
        KingBoosterPowerPieceScript king;
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                if (StageManager.GetInstance().BackgroundSun(i, j))
                {
                    // Covers the 3x3 block around the sun. IsValidFruit rejects neighbours off the
                    // board, and the inner test skips the sun's own cell.
                    for (int x = i - 1; x <= i + 1; x++)
                    {
                        for (int y = j - 1; y <= j + 1; y++)
                        {
                            if (IsValidFruit(x, y))
                            {
                                if (x != i || y != j)
                                {
                                    magicPowerPieceObj = Instantiate(magicPowerPiecePrefab) as GameObject;
                                    magicPowerPieceObj.transform.parent = _gamePanel.transform;
                                    magicPowerPieceObj.name = "MagicPower";

                                    magicPowerPieceObj.transform.localPosition = GetCubePosition(i, j);

                                    magicPowerPieceObj.transform.localScale = new Vector3(1, 1, 1);

                                    // tagPos points from the target back to the sun. Atan gives
                                    // -90 to 90 degrees, so 180 is subtracted when tagPos.x is
                                    // negative. For example, tagPos (100, 100) gives 45, while
                                    // (-100, 100) gives -45 - 180 = -225.
                                    tagPos = magicPowerPieceObj.transform.localPosition -
                                        GetCubePosition(x, y);

                                    //计算倾角
                                    if (tagPos.x >= 0)
                                        magicPowerPieceObj.transform.Rotate(new Vector3(0, 0, 1),
                                                        Mathf.Atan(tagPos.y / tagPos.x) * 180 / 3.1415926f);
                                    else
                                        magicPowerPieceObj.transform.Rotate(new Vector3(0, 0, 1),
                                                        Mathf.Atan(tagPos.y / tagPos.x) * 180 / 3.1415926f - 180);

                                    // The piece's script receives the target cell's position and
                                    // its cube object, with PowerFlag set to 6.
                                    king = magicPowerPieceObj.GetComponent(typeof(KingBoosterPowerPieceScript))
                                                    as KingBoosterPowerPieceScript;
                                    king.TargetPos = GetCubePosition(x, y);
                                    king.PowerFlag = 6;

                                    king.CubeObj = _cubeData[x, y];
                                }
                            }
                        }
                    }
                }
            }//end for
        }//end for
    }

    /// <summary>
    /// Collects the bomb cubes first, then calls UpdateBombCounter once on each.
    /// </summary>
    public void CheckBombCounter()
    {
        GameCube scriptTmp;

        int x, y;

        ArrayList tmpList = new ArrayList();

        foreach (GameObject tmpObj in allCubes)
        {
            scriptTmp = tmpObj.GetComponent(typeof(GameCube)) as GameCube;
            if (scriptTmp.IsBombCube())
            {
                tmpList.Add(tmpObj);
            }
        }

        if (tmpList.Count <= 0)
            return;
        
        for (int i = 0; i < tmpList.Count; i++)
        {
            scriptTmp = (tmpList[i] as GameObject).GetComponent(typeof(GameCube)) as GameCube;

            x = scriptTmp.GetCOX();
            y = scriptTmp.GetCOY();

            scriptTmp.UpdateBombCounter();
        }
    }

    /// <summary>
    /// Runs once each time _checkFruitsMovingFlag is raised. The flag is cleared first, so further
    /// calls do nothing until it is set again. The per-turn checks then run in the order shown.
    /// After that, each trapped piece that exists tries to take one step, except in stage mode 13.
    /// </summary>
    public void CheckFruitsMoving()
    {
        if (!_checkFruitsMovingFlag) 
            return;

        _checkFruitsMovingFlag = false;
        CheckBugDuplicate();
        CheckSpreadIceSpread();
        CheckArrowMove();
        CheckColorTypeChange();
        CheckMuskMove();
        CheckSandMove();
        CheckDMuskJump();
        CheckPiggyJump();
        CheckSunOutput();
        CheckBombCounter();
        
        // In stage mode 13 the trapped pieces never move.
        if (StageManager.GetInstance().StageMode == 13)
            return;

        GameCube tmpScript;
        int randomN;

        // Tries the four neighbours, starting in a random direction and rotating 1, 2, 3, 4, then
        // back to 1. For example, randomN 3 tries column+1, then row-1, then column-1, then row+1.
        // The first neighbour that CheckFruitCanMoveTo accepts gets the move, and setting i to 10
        // ends the loop. If no neighbour is accepted, the piece stays put.
        if (_trappedFruit1 != null)
        {
            tmpScript = _trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;

            // Random.Range(1, 5) gives 1 to 4, one value for each case.
            randomN = Random.Range(1, 5);

            for (int i = 0; i < 4; i++)
            {
                switch (randomN)
                {
                    case 1:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX(),
                                                tmpScript.GetCOY() - 1))
                        {
                            MoveFruitsTo(_trappedFruit1,
                                         tmpScript.GetCOX(),
                                         tmpScript.GetCOY() - 1);
                            i = 10;
                        }
                        break;
                    case 2:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX() + 1,
                                                tmpScript.GetCOY()))
                        {
                            MoveFruitsTo(_trappedFruit1,
                                         tmpScript.GetCOX() + 1,
                                         tmpScript.GetCOY());
                            i = 10;
                        }
                        break;
                    case 3:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX(),
                                                tmpScript.GetCOY() + 1))
                        {
                            MoveFruitsTo(_trappedFruit1,
                                         tmpScript.GetCOX(),
                                         tmpScript.GetCOY() + 1);
                            i = 10;
                        }
                        break;
                    case 4:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX() - 1,
                                                tmpScript.GetCOY()))
                        {
                            MoveFruitsTo(_trappedFruit1,
                                         tmpScript.GetCOX() - 1,
                                         tmpScript.GetCOY());
                            i = 10;
                        }
                        break;
                }
                randomN++;
                if (randomN > 4)
                    randomN = 1;
            }
        }

        // Applies the same direction rotation to the second trapped piece, with its own random
        // starting direction.
        if (_trappedFruit2 != null)
        {
            tmpScript = _trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;

            randomN = Random.Range(1, 5);

            for (int i = 0; i < 4; i++)
            {
                switch (randomN)
                {
                    case 1:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX(),
                                                tmpScript.GetCOY() - 1))
                        {
                            MoveFruitsTo(_trappedFruit2,
                                         tmpScript.GetCOX(),
                                         tmpScript.GetCOY() - 1);
                            i = 10;
                        }
                        break;
                    case 2:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX() + 1,
                                                tmpScript.GetCOY()))
                        {
                            MoveFruitsTo(_trappedFruit2,
                                         tmpScript.GetCOX() + 1,
                                         tmpScript.GetCOY());
                            i = 10;
                        }
                        break;
                    case 3:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX(),
                                                tmpScript.GetCOY() + 1))
                        {
                            MoveFruitsTo(_trappedFruit2,
                                         tmpScript.GetCOX(),
                                         tmpScript.GetCOY() + 1);
                            i = 10;
                        }
                        break;
                    case 4:
                        if (CheckFruitCanMoveTo(tmpScript.GetCOX() - 1,
                                                tmpScript.GetCOY()))
                        {
                            MoveFruitsTo(_trappedFruit2,
                                         tmpScript.GetCOX() - 1,
                                         tmpScript.GetCOY());
                            i = 10;
                        }
                        break;
                }
                randomN = randomN + 1;
                if (randomN > 4)
                    randomN = 1;
            }
        }

    }

    /// <summary>
    /// Turns the cube at a window cell into a power cube and destroys it at once. Cells outside the
    /// window, empty cells and cubes with a type above 7 are left alone. PowerFruitsLiveOneStepFlag
    /// is set before DestroyMe runs.
    /// </summary>
    private void ChangeToPowerCubeAndInvoke(int xCo, int yCo)
    {
        if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow+WINDOW_HEIGHT))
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
        GameCube scriptTmp = _cubeData[xCo, yCo]
                        .GetComponent(typeof(GameCube)) as GameCube;
        if (scriptTmp.GetCubeType() > 7)
        {
            return;
        }

        scriptTmp.ChangeToPowerCube(1);
        scriptTmp.PowerFruitsLiveOneStepFlag = true;
        scriptTmp.DestroyMe(0, true);
    }
}
