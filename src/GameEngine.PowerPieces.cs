/*
 * Drives the board's special effects and end-of-round bookkeeping: power pieces launched along
 * rows, columns and rings, gather bullets flying to the top banner, cube covering, win/lose
 * pending states and the board reshuffle. The counter _powerFlyNum (raised by PowerBirth, lowered
 * by PowerDestroy), together with _powerGenNum, decides HavePowerFlying. Start5PowerAnim waits on
 * that check, and GameLosePending refuses to act while it is true. Coroutines raise
 * PowerAnimingFlag while they run. Victory is reached either by turning a pending loss into a win
 * or by running GameVictoryAnim1Co. A reshuffle goes GameReinit, then GameReinitNew, then
 * WaitForCheckNewReinit, which either ends the retries or asks for another reshuffle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// True while _butterFlyPowerNum is positive; nothing in this file changes that count.
    /// </summary>
    public bool HaveButterFlyBulletFlying()
    {
        return this._butterFlyPowerNum > 0;
    }

    /// <summary>
    /// Pairs with PowerDestroy; each birth must be matched by one destroy, or HavePowerFlying stays
    /// true and blocks the lose check and the five-match animation.
    /// </summary>
    public void PowerBirth()
    {
        this._powerFlyNum++;
    }

    public void PowerDestroy()
    {
        this._powerFlyNum--;
    }

    /// <summary>
    /// Counts only launched pieces; HavePowerFlying also includes pieces still being generated.
    /// </summary>
    public bool HavePowerPieceFlying()
    {
        return this._powerFlyNum > 0;
    }

    /// <summary>
    /// Waited on by Start5PowerAnim and required false by GameLosePending before a loss can be
    /// recorded.
    /// </summary>
    public bool HavePowerFlying()
    {
        return (this._powerFlyNum > 0) || (this._powerGenNum > 0);
    }

    /// <summary>
    /// Plain wrapper over powerAnimingFlag; the coroutines here set it at their start and clear it
    /// at their end.
    /// </summary>
    public bool PowerAnimingFlag
    {
        get
        {
            return this.powerAnimingFlag;
        }
        set
        {
            this.powerAnimingFlag = value;
        }
    }

    /// <summary>
    /// Expanding-ring blast between two trigger cells. PowerBirth is called here and PowerDestroy
    /// at the end, so the whole blast counts as a flying power piece.
    /// </summary>
    private IEnumerator InvokeSuperPowerAnimCo()
    {
        this.PowerAnimingFlag = true;
        this.PowerBirth();
        // Effects play at the original trigger cells, before the corners are reordered below.
        this.PlaySuperPowerEffect(this.superPowerInvokeX1, this.superPowerInvokeY1);
        this.PlaySuperPowerEffect(this.superPowerInvokeX2, this.superPowerInvokeY2);
        // Orders the corners so that X1 <= X2 and Y1 <= Y2; the growth loop assumes X1/Y1 is the
        // low corner.
        if (this.superPowerInvokeX1 > this.superPowerInvokeX2)
        {
            int temp = this.superPowerInvokeX1;
            this.superPowerInvokeX1 = this.superPowerInvokeX2;
            this.superPowerInvokeX2 = temp;
        }
        if (this.superPowerInvokeY1 > this.superPowerInvokeY2)
        {
            int temp = this.superPowerInvokeY1;
            this.superPowerInvokeY1 = this.superPowerInvokeY2;
            this.superPowerInvokeY2 = temp;
        }
        bool finishFlag = false;
        // Each pass grows the rectangle by one cell on every side and destroys its border.
        // Example: corners (3,4) and (2,5) become X 2..3, Y 4..5; the first pass makes X 1..4, Y
        // 3..6, clears y=3 and y=6 for x 1..4, then x=1 and x=4 for y 4..6.
        while (!finishFlag)
        {
            this.superPowerInvokeX1--;
            this.superPowerInvokeY1--;
            this.superPowerInvokeX2++;
            this.superPowerInvokeY2++;
            // The top and bottom edges at Y1 and Y2, including the corners.
            for (int a = this.superPowerInvokeX1; a <= this.superPowerInvokeX2; a++)
            {
                this.DestroyCubeWithLastPosForFruitSplashHero(a, this.superPowerInvokeY1);
                this.DestroyCubeWithLastPosForFruitSplashHero(a, this.superPowerInvokeY2);
            }
            // The side edges at X1 and X2, starting one past Y1 because that corner was already
            // cleared above.
            for (int b = this.superPowerInvokeY1 + 1; b <= this.superPowerInvokeY2; b++)
            {
                this.DestroyCubeWithLastPosForFruitSplashHero(this.superPowerInvokeX1, b);
                this.DestroyCubeWithLastPosForFruitSplashHero(this.superPowerInvokeX2, b);
            }
            // Stops only once the ring lies outside the visible rows (CurrentWindowStartRow up to
            // WINDOW_HEIGHT rows further) and outside columns 0..colum-1 on all four sides. The
            // check comes after the clear, so the last ring is still processed.
            if (((this.superPowerInvokeX1 < this.CurrentWindowStartRow && this.superPowerInvokeX2 >= (WINDOW_HEIGHT + this.CurrentWindowStartRow)) && this.superPowerInvokeY1 < 0) && this.superPowerInvokeY2 >= this.colum)
            {
                finishFlag = true;
            }
            // 0.1 s between rings gives the outward sweep; the fields are changed in place, so
            // they do not keep the trigger cells after the blast.
            yield return new WaitForSeconds(0.1f);
        }
        // Extra delay keeps the power count raised while the last destructions finish.
        yield return new WaitForSeconds(0.3f);
        this.PowerDestroy();
        this.PowerAnimingFlag = false;
    }

    /// <summary>
    /// Five-match effect: sends a piece from (_5PowerX, _5PowerY) to every matching cube in the
    /// visible window, but only once no other power piece is flying or being generated.
    /// </summary>
    private IEnumerator Start5PowerAnim()
    {
        this.PowerAnimingFlag = true;
        // The short first wait lets pieces started in the same frame register before the polling
        // starts.
        yield return new WaitForSeconds(0.1f);
        while (this.HavePowerFlying())
        {
            yield return new WaitForSeconds(0.05f);
        }
        MusicManager.GetInstance().PlaySE(44, 1f, 4);
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript != null)
            {
                int posX = cubeScript.GetCOX();
                int posY = cubeScript.GetCOY();
                // A target must match _5PowerCubeType under IsTheSameType, must not be a super
                // bomb, must not already be destroying, and must sit in rows
                // [_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT).
                if (((this.IsTheSameType(cubeScript.GetCubeType(), this._5PowerCubeType) && !cubeScript.IsPowerSuperBomb()) && ((posX >= this._currentWindowStartRow) && (posX < (this._currentWindowStartRow + WINDOW_HEIGHT)))) && !cubeScript.IsDestroying())
                {
                    this.SuperPowerPieceFlyFromTo1(this._5PowerX, this._5PowerY, posX, posY, cubeScript);
                }
            }
        }
        // Raises _superPowerFlag with its frame counter restarted at 0. The animating flag is
        // cleared here, once the pieces are launched, not when they land.
        this._superPowerFlag = true;
        this._superPowerFrameIndex = 0;
        this.PowerAnimingFlag = false;
    }

    /// <summary>
    /// Launches a sprite-style gather bullet, but only in stage mode 3. The counter is raised
    /// before spawning so the bullet counts as flying from this frame on.
    /// </summary>
    public void GatherWithTypeSprite(Vector3 cubePos, int gType)
    {
        if (StageManager.GetInstance().StageMode == 3)
        {
            GetInstance().FlyingGatherBulletSpriteNum++;
            GameObject splashBulletObj = UnityEngine.Object.Instantiate<GameObject>(this.gatherGeneralSpriteBulletPrefab);
            // Parented to the panel's parent, not the panel itself, unlike GatherWithType. World
            // position is set first, then local z is pulled 10 units forward so it draws over the
            // board.
            splashBulletObj.transform.parent = this._gamePanel.transform.parent;
            splashBulletObj.name = "SplashBullet";
            splashBulletObj.transform.position = cubePos;
            splashBulletObj.transform.localPosition = new Vector3(splashBulletObj.transform.localPosition.x, splashBulletObj.transform.localPosition.y, splashBulletObj.transform.localPosition.z - 10f);
            splashBulletObj.transform.localScale = new Vector3(1f, 1f, 1f);
            GatherGeneralSpriteBulletScript gatherBulletScript = splashBulletObj.GetComponent(typeof(GatherGeneralSpriteBulletScript)) as GatherGeneralSpriteBulletScript;
            // The target is the banner slot whose gather type equals gType, checked in slot order
            // 1 to 4. If no slot matches, targetTransform is left unset.
            if (gType == StageManager.GetInstance().GetGatherType(1))
            {
                gatherBulletScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
            }
            else if (gType == StageManager.GetInstance().GetGatherType(2))
            {
                gatherBulletScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
            }
            else if (gType == StageManager.GetInstance().GetGatherType(3))
            {
                gatherBulletScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
            }
            else if (gType == StageManager.GetInstance().GetGatherType(4))
            {
                gatherBulletScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
            }
            gatherBulletScript.cubeType = gType;
            UISprite spriteBackground = (splashBulletObj.transform.Find("s").GetComponent(typeof(UISprite)) as UISprite);
            // Only types 18 and 789 get a special sprite name; any other type keeps the prefab's
            // sprite.
            switch (gType)
            {
                case 18:
                    spriteBackground.spriteName = "CubeMudGather";
                    break;

                case 789:
                    spriteBackground.spriteName = "CubePaoGather";
                    break;
            }
            spriteBackground.depth = 25;
        }
    }

    /// <summary>
    /// Stage-mode-3 gather bullet that flies to a fixed world position taken from the banner slot
    /// at spawn time. Super-block types are skipped unless the stage gathers five-power pieces.
    /// </summary>
    public void GatherWithType(Vector3 cubePos, int gType)
    {
        if (StageManager.GetInstance().StageMode == 3)
        {
            if ((gType == (int)ProxGame.FruitType.SUPER_BLOCK) && !StageManager.GetInstance().IsGather5Power())
            {
                return;
            }
            GameObject splashBulletObj = UnityEngine.Object.Instantiate<GameObject>(this.gatherGeneralBulletPrefab);
            splashBulletObj.transform.parent = this._gamePanel.transform;
            splashBulletObj.name = "SplashBullet";
            splashBulletObj.transform.position = cubePos;
            splashBulletObj.transform.localPosition = new Vector3(splashBulletObj.transform.localPosition.x, splashBulletObj.transform.localPosition.y, splashBulletObj.transform.localPosition.z - 10f);
            splashBulletObj.transform.localScale = new Vector3(1f, 1f, 1f);
            GatherGeneralBulletScript gatherBulletScript = splashBulletObj.GetComponent(typeof(GatherGeneralBulletScript)) as GatherGeneralBulletScript;
            // Same slot matching as GatherWithTypeSprite, but it copies a position rather than
            // following a transform. If no slot matches, TargetPos keeps the prefab's default.
            if (gType == StageManager.GetInstance().GetGatherType(1))
            {
                gatherBulletScript.TargetPos = GameTopBannerView.GetInstance()._gatherFruit1.transform.position;
            }
            else if (gType == StageManager.GetInstance().GetGatherType(2))
            {
                gatherBulletScript.TargetPos = GameTopBannerView.GetInstance()._gatherFruit2.transform.position;
            }
            else if (gType == StageManager.GetInstance().GetGatherType(3))
            {
                gatherBulletScript.TargetPos = GameTopBannerView.GetInstance()._gatherFruit3.transform.position;
            }
            else if (gType == StageManager.GetInstance().GetGatherType(4))
            {
                gatherBulletScript.TargetPos = GameTopBannerView.GetInstance()._gatherFruit4.transform.position;
            }
            gatherBulletScript.GatherType = gType;
            MusicManager.GetInstance().PlaySE(58, 1f, 3);
        }
    }

    /// <summary>
    /// Spawns one king power piece on the neighbour cell in the given direction: 1 is x+1, 2 is
    /// x-1, 3 is y-1, 4 is y+1. Any other value spawns nothing.
    /// </summary>
    public void InvokeKingPowerPieceAt(int xCo, int yCo, int direct)
    {
        int leftGap = StageManager.GetInstance().GetLeftGap();
        int rightGap = StageManager.GetInstance().GetRightGap();
        int topGap = StageManager.GetInstance().GetTopGap();
        int bottomGap = StageManager.GetInstance().GetBottomGap();
        int stageRows = StageData.GetInstance().GetStageRow();
        int stageColums = StageData.GetInstance().GetStageColum();
        switch (direct)
        {
            case 1:
            {
                // Skipped when the neighbour would pass the top gap. Example: 9 stage rows and
                // topGap 1 give a limit of 7, so xCo 7 or more spawns nothing.
                if (xCo >= (stageRows - 1) - topGap)
                {
                    return;
                }
                GameObject powerTag = UnityEngine.Object.Instantiate<GameObject>(this.kingCubePowerPiecePrefab);
                powerTag.transform.parent = this._gamePanel.transform;
                powerTag.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                powerTag.transform.localPosition = this.GetCubePosition(xCo + 1, yCo);
                // Copies the panel rotation, so the piece is oriented like the board; it is scaled
                // to 0.7 of the prefab.
                powerTag.transform.localRotation = this._gamePanel.transform.localRotation;
                KingCubePowerPieceScript kingCubePowerScript3 = powerTag.GetComponent(typeof(KingCubePowerPieceScript)) as KingCubePowerPieceScript;
                kingCubePowerScript3.SetDirection(direct);
                powerTag.name = "powerTag";
                return;
            }
            case 2:
            {
                // No piece when xCo is at or below bottomGap, so x-1 never enters the bottom
                // margin.
                if (xCo <= bottomGap)
                {
                    return;
                }
                GameObject powerTag2 = UnityEngine.Object.Instantiate<GameObject>(this.kingCubePowerPiecePrefab);
                powerTag2.transform.parent = this._gamePanel.transform;
                powerTag2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                powerTag2.transform.localPosition = this.GetCubePosition(xCo - 1, yCo);
                powerTag2.transform.localRotation = this._gamePanel.transform.localRotation;
                KingCubePowerPieceScript kingCubePowerScript4 = powerTag2.GetComponent(typeof(KingCubePowerPieceScript)) as KingCubePowerPieceScript;
                kingCubePowerScript4.SetDirection(direct);
                powerTag2.name = "powerTag";
                return;
            }
            case 3:
            {
                // No piece when yCo is at or below leftGap.
                if (yCo <= leftGap)
                {
                    return;
                }
                GameObject powerTag3 = UnityEngine.Object.Instantiate<GameObject>(this.kingCubePowerPiecePrefab);
                powerTag3.transform.parent = this._gamePanel.transform;
                powerTag3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                powerTag3.transform.localPosition = this.GetCubePosition(xCo, yCo - 1);
                powerTag3.transform.localRotation = this._gamePanel.transform.localRotation;
                KingCubePowerPieceScript kingCubePowerScript5 = powerTag3.GetComponent(typeof(KingCubePowerPieceScript)) as KingCubePowerPieceScript;
                kingCubePowerScript5.SetDirection(direct);
                powerTag3.name = "powerTag";
                return;
            }
            case 4:
            {
                // No piece when yCo+1 would pass the last column minus rightGap.
                if (yCo >= (stageColums - 1) - rightGap)
                {
                    return;
                }
                GameObject powerTag4 = UnityEngine.Object.Instantiate<GameObject>(this.kingCubePowerPiecePrefab);
                powerTag4.transform.parent = this._gamePanel.transform;
                powerTag4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                powerTag4.transform.localPosition = this.GetCubePosition(xCo, yCo + 1);
                powerTag4.transform.localRotation = this._gamePanel.transform.localRotation;
                KingCubePowerPieceScript kingCubePowerScript6 = powerTag4.GetComponent(typeof(KingCubePowerPieceScript)) as KingCubePowerPieceScript;
                kingCubePowerScript6.SetDirection(direct);
                powerTag4.name = "powerTag";
                return;
            }
        }
    }

    /// <summary>
    /// Ice row blast as two pieces on adjacent cells: direction 3 at (x,y) unrotated, and direction
    /// 4 at (x,y+1) turned 180 degrees so its art faces the other way.
    /// </summary>
    private void InvokeIceRowPowerAt(int xCo, int yCo)
    {
        GameObject powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubeIcePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo);
        CubeIcePowerPieceScript cubePowerScript = powerTag.GetComponent(typeof(CubeIcePowerPieceScript)) as CubeIcePowerPieceScript;
        cubePowerScript.SetDirection(3);
        powerTag.name = "powerTag";
        powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubeIcePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo + 1);
        powerTag.transform.Rotate(new Vector3(0f, 0f, 1f), 180f);
        cubePowerScript = powerTag.GetComponent(typeof(CubeIcePowerPieceScript)) as CubeIcePowerPieceScript;
        cubePowerScript.SetDirection(4);
        powerTag.name = "powerTag";
    }

    /// <summary>
    /// Ice column blast: direction 1 one row up at (x+1,y), turned 90 degrees, and direction 2 at
    /// (x,y), turned 270 degrees, matching the 1 is x+1, 2 is x-1 convention.
    /// </summary>
    private void InvokeIceColumPowerAt(int xCo, int yCo)
    {
        GameObject powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubeIcePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo + 1, yCo);
        powerTag.transform.Rotate(new Vector3(0f, 0f, 1f), 90f);
        CubeIcePowerPieceScript cubePowerScript = powerTag.GetComponent(typeof(CubeIcePowerPieceScript)) as CubeIcePowerPieceScript;
        cubePowerScript.SetDirection(1);
        powerTag.name = "powerTag";
        powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubeIcePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo);
        powerTag.transform.Rotate(new Vector3(0f, 0f, 1f), 270f);
        cubePowerScript = powerTag.GetComponent(typeof(CubeIcePowerPieceScript)) as CubeIcePowerPieceScript;
        cubePowerScript.SetDirection(2);
        powerTag.name = "powerTag";
    }

    /// <summary>
    /// Fires three row blasts on rows x+1, x and x-1. The _rowPowerCo fields are read after the
    /// delay, so a change made to them during the wait moves the blast.
    /// </summary>
    private IEnumerator Invoke3RowPowerAtCo()
    {
        yield return new WaitForSeconds(this._rowPowerCoDelayTime);
        this.InvokeRowPowerAt(this._rowPowerCoX + 1, this._rowPowerCoY);
        this.InvokeRowPowerAt(this._rowPowerCoX, this._rowPowerCoY);
        this.InvokeRowPowerAt(this._rowPowerCoX - 1, this._rowPowerCoY);
    }

    /// <summary>
    /// Column version: columns y+1, y and y-1, with the same late read of the _columPowerCo fields.
    /// </summary>
    private IEnumerator Invoke3ColumPowerAtCo()
    {
        yield return new WaitForSeconds(this._columPowerCoDelayTime);
        this.InvokeColumPowerAt(this._columPowerCoX, this._columPowerCoY + 1);
        this.InvokeColumPowerAt(this._columPowerCoX, this._columPowerCoY);
        this.InvokeColumPowerAt(this._columPowerCoX, this._columPowerCoY - 1);
    }

    /// <summary>
    /// Both pieces start at the same cell and travel opposite ways (3 and 4), the second turned 180
    /// degrees. While Splashing is set, each is flagged with DestroyFlag.
    /// </summary>
    private void InvokeRowPowerAt(int xCo, int yCo)
    {
        GameObject powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo);
        CubePowerPieceScript cubePowerScript = powerTag.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
        cubePowerScript.SetDirection(3);
        if (this.Splashing)
        {
            cubePowerScript.DestroyFlag = true;
        }
        powerTag.name = "powerTag";
        powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo);
        powerTag.transform.Rotate(new Vector3(0f, 0f, 1f), 180f);
        cubePowerScript = powerTag.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
        cubePowerScript.SetDirection(4);
        if (this.Splashing)
        {
            cubePowerScript.DestroyFlag = true;
        }
        powerTag.name = "powerTag";
    }

    /// <summary>
    /// Vertical counterpart: pieces turned 90 and 270 degrees with directions 1 and 2, both flagged
    /// for DestroyFlag while Splashing.
    /// </summary>
    private void InvokeColumPowerAt(int xCo, int yCo)
    {
        GameObject powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo);
        powerTag.transform.Rotate(new Vector3(0f, 0f, 1f), 90f);
        CubePowerPieceScript cubePowerScript = powerTag.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
        cubePowerScript.SetDirection(1);
        powerTag.name = "powerTag";
        if (this.Splashing)
        {
            cubePowerScript.DestroyFlag = true;
        }
        powerTag = UnityEngine.Object.Instantiate<GameObject>(this.cubePowerPiecePrefab);
        powerTag.transform.parent = this._gamePanel.transform;
        powerTag.transform.localScale = new Vector3(1f, 1f, 1f);
        powerTag.transform.localPosition = this.GetCubePosition(xCo, yCo);
        powerTag.transform.Rotate(new Vector3(0f, 0f, 1f), 270f);
        cubePowerScript = powerTag.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
        cubePowerScript.SetDirection(2);
        powerTag.name = "powerTag";
        if (this.Splashing)
        {
            cubePowerScript.DestroyFlag = true;
        }
    }

    /// <summary>
    /// Moves the single power marker to a cell and records its power and coordinates. The marker is
    /// created on first use and reused afterwards.
    /// </summary>
    private void MoveCubePowerTo(int xCo, int yCo, int power)
    {
        if (this.cubePowerObj == null)
        {
            this.cubePowerObj = UnityEngine.Object.Instantiate<GameObject>(this.cubePowerPrefab);
            // Orientation is chosen only at creation: power 1 uses _cubePower1Direction, any other
            // power uses 0. A non-zero value turns it 90 degrees, and later calls never turn it
            // again.
            int direction = (power != 1) ? 0 : this._cubePower1Direction;
            if (direction != 0)
            {
                this.cubePowerObj.transform.Rotate(new Vector3(0f, 0f, 1f), 90f);
            }
            this.cubePowerObj.transform.parent = this._gamePanel.transform;
            UISprite cubePowerSprite1 = this.cubePowerObj.GetComponent(typeof(UISprite)) as UISprite;
            cubePowerSprite1.MakePixelPerfect();
        }
        UISprite cubePowerSprite = this.cubePowerObj.GetComponent(typeof(UISprite)) as UISprite;
        // Sprite name is indexed from zero, so power 3 selects "power2".
        cubePowerSprite.spriteName = "power" + (power - 1).ToString();
        this.cubePowerObj.transform.localPosition = this.GetCubePosition(xCo, yCo);
        this._cubePower = power;
        this._cubePowerX = xCo;
        this._cubePowerY = yCo;
    }

    private void NotifyCubeSelected(int xCo, int yCo)
    {
    }

    private void NotifyCubeDeselected(int xCo, int yCo)
    {
    }

    /// <summary>
    /// ppos is a flat list of (x, y) pairs. The loop bound drops a trailing odd element: length 5
    /// reads pairs at 0 and 2 and stops at i=4. Empty cells are logged and skipped.
    /// </summary>
    public void CoverCubesEx(int[] ppos)
    {
        int i = 0;
        while (i < (ppos.Length - 1))
        {
            if (this._cubeData[ppos[i], ppos[i + 1]] == null)
            {
                Debug.Log("CoverCubesExceptPos  [" + ppos[i] + ",]" + ppos[i + 1] + " NULL");
            }
            else
            {
                GameCube cubeScript2 = this._cubeData[ppos[i], ppos[i + 1]].GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript2 != null)
                {
                    cubeScript2.CoveredEx = true;
                }
            }
            i += 2;
        }
    }

    /// <summary>
    /// Covers every cube, then uncovers the listed (x, y) pairs, with the same pair layout and
    /// odd-length handling as CoverCubesEx.
    /// </summary>
    public void CoverCubesExceptPos(int[] ppos)
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript1 = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript1 != null)
            {
                cubeScript1.Covered = true;
            }
        }
        int i = 0;
        while (i < (ppos.Length - 1))
        {
            if (this._cubeData[ppos[i], ppos[i + 1]] == null)
            {
                Debug.Log("CoverCubesExceptPos  [" + ppos[i] + ",]" + ppos[i + 1] + " NULL");
            }
            else
            {
                GameCube cubeScript2 = this._cubeData[ppos[i], ppos[i + 1]].GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript2 != null)
                {
                    cubeScript2.Covered = false;
                }
            }
            i += 2;
        }
    }

    /// <summary>
    /// Compares the raw type with ==, not IsTheSameType. Cubes of type t are left in whatever cover
    /// state they already had.
    /// </summary>
    public void CoverCubesExceptType(int t)
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript.GetCubeType() != t)
            {
                cubeScript.Covered = true;
            }
        }
    }

    public void UnCoverAllCubes()
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            cubeScript.Covered = false;
        }
    }

    public void CoverAllCubes()
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            cubeScript.Covered = true;
        }
    }

    /// <summary>
    /// Searches every cube by its own coordinates rather than indexing _cubeData, so any cube
    /// reporting that position is affected.
    /// </summary>
    public void CoverCube(int xCo, int yCo)
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if ((cubeScript.GetCOX() == xCo) && (cubeScript.GetCOY() == yCo))
            {
                cubeScript.Covered = false;
            }
        }
    }

    /// <summary>
    /// Same coordinate scan as CoverCube.
    /// </summary>
    public void UnCoverCube(int xCo, int yCo)
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if ((cubeScript.GetCOX() == xCo) && (cubeScript.GetCOY() == yCo))
            {
                cubeScript.Covered = true;
            }
        }
    }

    public static GameEngine GetInstance()
    {
        return _instance;
    }

    public bool GameTimePlaying()
    {
        return this._gamePlaying;
    }

    /// <summary>
    /// Arms the training check by setting its flag and restarting its frame counter at 0.
    /// </summary>
    public void CheckTrainingPending()
    {
        this._checkTraningPending = true;
        this._checkTraningPendingFrameIndex = 0;
    }

    public bool GamePendingEnd()
    {
        return (this._pendingGameLose || this._pendingGameVictory);
    }

    /// <summary>
    /// Records a loss only when nothing is pending and the board is fully at rest: no moving cubes,
    /// power, props, gather bullets or eggs, no lose animation, and no extended destruction.
    /// Otherwise the call does nothing and must be repeated later.
    /// </summary>
    public void GameLosePending()
    {
        if (((((!this._pendingGameLose && !this._pendingGameVictory) && !this.HaveMovingCubes()) && (!this.HavePowerFlying() && !this.HavePropsFlying())) && (!this._loseAnimingFlag && !this.HaveGatherBulletFlying())) && (!this.HaveEggFlying() && !this.DestroyingCubesEx))
        {
            this._pendingFrameCount = 0;
            this._pendingGameLose = true;
            // Setting _gamePlaying false here makes GameTimePlaying report false from this point
            // on.
            this._gamePlaying = false;
        }
    }

    /// <summary>
    /// A pending loss becomes a victory at once, with no animation. Otherwise the animation starts
    /// only if nothing is pending, _gamePendingV is unset and no victory animation is running.
    /// </summary>
    public void GameVictoryPending()
    {
        if (this._pendingGameLose)
        {
            this._pendingGameLose = false;
            this._pendingGameVictory = true;
        }
        else if ((!this._pendingGameLose && !this._pendingGameVictory) && (!this._gamePendingV && !this.victoryAnimingFlag))
        {
            MessageWindow.GetInstance().CloseOutMovesWindow();
            // Started by name, so StopCoroutine with the same string can cancel it. The coroutine
            // sets victoryAnimingFlag before its first yield, which blocks a second start in the
            // same frame.
            base.StartCoroutine("GameVictoryAnim1Co");
        }
    }

    /// <summary>
    /// With moves left, waits for the board and gather bullets to settle, then plays the
    /// celebration sequence. With no moves left, it only plays the splash and particles. Both paths
    /// end by marking victory pending.
    /// </summary>
    private IEnumerator GameVictoryAnim1Co()
    {
        this.victoryAnimingFlag = true;
        if (StageManager.GetInstance().StageMoves > 0)
        {
            while (this.HaveMovingCubes() || this.HaveGatherBulletFlying())
            {
                // Polls every 0.4 s, so the celebration can start up to that long after the board
                // settles.
                yield return new WaitForSeconds(0.4f);
            }
            MusicManager.GetInstance().PlaySE(11, 1f, 3);
            this.particleObj1 = UnityEngine.Object.Instantiate<GameObject>(this.myStarParticle1);
            this.particleObj1.transform.parent = GameView.GetInstance().transform;
            this.particleObj1.transform.localScale = new Vector3(1f, 1f, 1f);
            this.particleObj1.transform.localPosition = new Vector3(-400f, 0f, -80f);
            this.particleObj2 = UnityEngine.Object.Instantiate<GameObject>(this.myStarParticle1);
            this.particleObj2.transform.parent = GameView.GetInstance().transform;
            this.particleObj2.transform.localScale = new Vector3(1f, 1f, 1f);
            this.particleObj2.transform.localPosition = new Vector3(400f, 0f, -80f);
            // The two star particles start at x = -400 and x = 400, meet at the centre over 0.5 s,
            // and are destroyed by the completion callbacks below.
            iTween.MoveTo(this.particleObj1, iTween.Hash(new object[] { 
            "position", new Vector3(0f, 0f, this.particleObj1.transform.localPosition.z), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "VictoryParticle1TweenComplete", "onCompleteTarget",
             base.gameObject
         }));
            iTween.MoveTo(this.particleObj2, iTween.Hash(new object[] {
            "position", new Vector3(0f, 0f, this.particleObj2.transform.localPosition.z), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "VictoryParticle2TweenComplete", "onCompleteTarget",
             base.gameObject
         }));
            yield return new WaitForSeconds(0.45f);
            BackgroundSplashSprite.GetInstance().StartVictorySplash(0.4f);
            this.ShowVictoryParticle();
            // Offsets subtract the power panel's own local position. With the panel unscaled and
            // unrotated, the spawned objects sit at (320, 400) in the panel's parent space.
            float magicX = this._powerPanel.transform.localPosition.x;
            float magicY = this._powerPanel.transform.localPosition.y;
            GameObject obj = UnityEngine.Object.Instantiate<GameObject>(this.wellDownPrefab);
            obj.transform.parent = this._powerPanel.transform;
            // Starts at zero scale, so it is invisible until something scales it up.
            obj.transform.localScale = new Vector3(0f, 0f, 0f);
            obj.transform.localPosition = new Vector3((320f - magicX), (400f - magicY), 0f);
            yield return new WaitForSeconds(0.25f);
            obj = UnityEngine.Object.Instantiate<GameObject>(this.finalCatchPrefab);
            obj.transform.parent = this._powerPanel.transform;
            obj.transform.localPosition = new Vector3((320f - magicX), (400f - magicY), 0f);
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            BackgroundSplashSprite.GetInstance().StartVictorySplash(0.4f);
            this.ShowVictoryParticle();
        }
        // Reached on both paths. These flags make GamePendingEnd true and stop GameVictoryPending
        // from starting the animation again.
        this._pendingFrameCount = 0;
        this._pendingGameVictory = true;
        this._gamePendingV = true;
        this.victoryAnimingFlag = false;
    }

    private void VictoryParticle1TweenComplete()
    {
        UnityEngine.Object.Destroy(this.particleObj1);
    }

    private void VictoryParticle2TweenComplete()
    {
        UnityEngine.Object.Destroy(this.particleObj2);
    }

    /// <summary>
    /// Checks after the fixed-step reshuffle: 0.65 s later it clears the flag and reshuffles again
    /// only when CheckDisappearAll is false and no swap is possible.
    /// </summary>
    private IEnumerator WaitForCheckReinit()
    {
        yield return new WaitForSeconds(0.65f);
        this._gameReinitFlaging = false;
        if (this.CheckDisappearAll())
        {
        }
        else if (!this.CheckIfCanSwitch())
        {
            this.GameReinit();
        }
    }

    /// <summary>
    /// True if any cube is still flying to its reshuffled place; the first one found ends the scan.
    /// </summary>
    private bool HaveCubesReinitFlying()
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript.IsReinitFlying())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Follow-up to GameReinitNew. It waits for the cubes to land, then either ends the retries
    /// (matches exist, or a swap is possible) or asks for another reshuffle, which counts against
    /// the ten-try limit.
    /// </summary>
    private IEnumerator WaitForCheckNewReinit()
    {
        while (this.HaveCubesReinitFlying())
        {
            yield return new WaitForSeconds(0.05f);
        }
        this.ResetBackgroundBlockFlags();
        yield return new WaitForSeconds(0.4f);
        this._gameNewReinitFlaging = false;
        if (this.CheckDisappearAll())
        {
            this.reinitTryTimes = 0;
        }
        else if (!this.CheckIfCanSwitch())
        {
            this.GameReinit();
        }
        else
        {
            this.reinitTryTimes = 0;
            this.UpdateAllCubesPowerTips();
        }
    }

    /// <summary>
    /// Arms the other reshuffle path, starting from row index row - 1 and column 0 with the frame
    /// counter at 0.
    /// </summary>
    public void GameReinitEx()
    {
        this._gameReinitFlaging = true;
        this._gameReinitFrameIndex = 0;
        this._gameReinitX = this.row - 1;
        this._gameReinitY = 0;
    }

    public bool IsGameReiniting()
    {
        return (this._gameReinitFlaging || this._gameNewReinitFlaging);
    }

    /// <summary>
    /// Only x and y are scaled; z stays 1. Cubes that cannot be reshuffled keep their scale.
    /// </summary>
    private void SetAllCubesScale(float scale)
    {
        foreach (GameObject cube in this.allCubes)
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (!cubeScript.IsNonCanReinitCube())
            {
                cubeScript.transform.localScale = new Vector3(scale, scale, 1f);
            }
        }
    }

    /// <summary>
    /// Walks the panel's children rather than allCubes, skipping children that have no GameCube.
    /// Random.Range with ints excludes the maximum, so a _cubeTypeCount of 5 gives types 1 to 5.
    /// </summary>
    private void ReinitCubesTypes()
    {
        int count = this._gamePanel.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameCube cubeScript = this._gamePanel.transform.GetChild(i).GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript == null)
            {
                continue;
            }
            if (!cubeScript.IsNonCanReinitCube())
            {
                int newType = UnityEngine.Random.Range(1, this._cubeTypeCount + 1);
                cubeScript.SetCubeType(newType, false);
                this.NotifyCubeTypeChangedNoCheck(cubeScript.GetCOX(), cubeScript.GetCOY(), newType, cubeScript);
            }
        }
    }

    public void GameReinit()
    {
        this.GameReinitNew();
    }

    /// <summary>
    /// Once reinitTryTimes exceeds 9, the game is torn down and the stage is reported failed
    /// instead of reshuffling again.
    /// </summary>
    public void GameReinitNew()
    {
        if (this.reinitTryTimes > 9)
        {
            GetInstance().GameDestroy();
            MessageWindow.GetInstance().StageFailed(true);
        }
        else
        {
            this._gameNewReinitFlaging = true;
            this._gameNewReinitFrameIndex = 0;
        }
    }

    /// <summary>
    /// Caches the four gather types from StageManager; the gather methods above query StageManager
    /// directly rather than this cache.
    /// </summary>
    public void GenerateGatherType()
    {
        this.gatherType1 = StageManager.GetInstance().GetGatherType(1);
        this.gatherType2 = StageManager.GetInstance().GetGatherType(2);
        this.gatherType3 = StageManager.GetInstance().GetGatherType(3);
        this.gatherType4 = StageManager.GetInstance().GetGatherType(4);
    }

    /// <summary>
    /// Returns the cached type for slots 1 to 4 and 0 for any other index, including before
    /// GenerateGatherType has run.
    /// </summary>
    public int GetGatherType(int index)
    {
        if (index == 1)
        {
            return this.gatherType1;
        }
        if (index == 2)
        {
            return this.gatherType2;
        }
        if (index == 3)
        {
            return this.gatherType3;
        }
        if (index == 4)
        {
            return this.gatherType4;
        }
        return 0;
    }

    public void GenerateTrappedCubes()
    {
    }

    /// <summary>
    /// Compares _gameState with GAME_STATE_INIT.
    /// </summary>
    public bool IsInitState()
    {
        return (this._gameState == GAME_STATE_INIT);
    }

    /// <summary>
    /// Read-only view of _userPlayedThisRound; nothing in this file sets it.
    /// </summary>
    public bool UserPlayedThisRound
    {
        get
        {
            return this._userPlayedThisRound;
        }
    }

    /// <summary>
    /// Plain wrapper over _videoAdsBonusFlag.
    /// </summary>
    public bool VideoAdsBonusFlag
    {
        get
        {
            return this._videoAdsBonusFlag;
        }
        set
        {
            this._videoAdsBonusFlag = value;
        }
    }

    /// <summary>
    /// Plain wrapper over _addMovesFlag.
    /// </summary>
    public bool AddMovesFlag
    {
        get
        {
            return this._addMovesFlag;
        }
        set
        {
            this._addMovesFlag = value;
        }
    }
}
