using UnityEngine;
using System.Collections;
using ProxGame;

// Hits and destruction, and what lies on a cube: chains, musk, a trap, a bomb counter.
public partial class GameCube : MonoBehaviour {

    private bool _destroyCheckWall = true;
    private float _destroyingTime;
    private GameCube _muskMoveTarget;
    private int _windmillSecCount;

    /////////////////////////// destruction ///////////////////////////

    /// <summary>
    /// A hit. A chain or musk on the cube takes it first; obstacle kinds step down a level or
    /// send out what they hold. Anything else is destroyed after delayFrames frames.
    /// </summary>
    public void DestroyMe(int delayFrames, bool checkWall) {
        if (IsDestroying()) {
            return;
        }
        haveDestroyed = true;

        if (HitCover() || HitKind()) {
            return;
        }

        _destroyCheckWall = checkWall;
        _pendingDestroy = true;
        _pendingDestroyFrameCount = PENDING_DESTROY_FRAME_COUNT + delayFrames;
        GameEngine.GetInstance().NotifyDestroying(_xCo, _yCo, gameObject);
    }

    // Cleared by a match.
    public void DestroyMeNormal(int delayFrames) {
        DestroyMe(delayFrames, true);
    }

    // Hit by a power; a part of a big piece passes the hit on to its base cube. A diamond leaves
    // the board only at the bottom (CubeAtPosition), never by a power.
    public void DestroyMeByPower(bool grow) {
        if (IsDiamondCube()) {
            return;
        }
        if (_panBaseCube != null) {
            _panBaseCube.DestroyMeByPower(true);
            return;
        }
        if (haveDestroyedByPower && (IsBowlingCubeAll() || IsPanCubeAll() || IsBearCubeAll())) {
            return;
        }
        haveDestroyedByPower = true;
        DestroyMe(0, true);
    }

    public void DestroyMeBySuperPower(bool invoke) {
        haveDestroyedBySuperPower = true;
        DestroyMeByPower(false);
    }

    /// <summary>
    /// Removes the cube at once, with no effect and no report; the caller tells the board.
    /// </summary>
    public void DestroyMeIm() {
        _pendingDestroy = false;
        _destroying = true;
        Destroy(gameObject);
    }

    // A hit beside a piggy makes it grow; past its third level it bursts.
    public void DestroyMePiggy() {
        if (IsDestroying()) {
            return;
        }
        _liveLives++;
        GameEngine.GetInstance().PlayPiggyDowngradeEffect(transform.position, _liveLives);
        SniffSelectJump();
        if (_liveLives > 3) {
            GameEngine.GetInstance().BirthAPiggyBulletRandom(_xCo, _yCo, transform.position);
            StartDestroyingKind();
        }
    }

    // Each colour cleared beside a windmill fills one sector; when all are full it flies off.
    public void DestroyMeWindmill(int cubeType) {
        if (IsDestroying() || cubeType < 1 || cubeType > 6) {
            return;
        }
        bool filled;
        switch (cubeType) {
        case 1: filled = _windmillSec1Flag; _windmillSec1Flag = true; break;
        case 2: filled = _windmillSec2Flag; _windmillSec2Flag = true; break;
        case 3: filled = _windmillSec3Flag; _windmillSec3Flag = true; break;
        case 4: filled = _windmillSec4Flag; _windmillSec4Flag = true; break;
        case 5: filled = _windmillSec5Flag; _windmillSec5Flag = true; break;
        default: filled = _windmillSec6Flag; _windmillSec6Flag = true; break;
        }
        if (filled) {
            return;
        }
        _windmillSecCount++;
        _windmillRotateSpeed = WINDMILL_ROTATE_MAX_SPEED;
        if (_windmillSecCount >= _windmillSecNum) {
            GameEngine.GetInstance().BirthAWindmillRandom(_xCo, _yCo, transform.position, cubeType);
            StartDestroyingKind();
        }
    }

    public bool IsDestroying() {
        return _pendingDestroy || _destroying;
    }

    // Obstacles that break go through the same destroying steps as a fruit.
    private void StartDestroyingKind() {
        _destroyCheckWall = true;
        _pendingDestroy = true;
        _pendingDestroyFrameCount = PENDING_DESTROY_FRAME_COUNT;
        GameEngine.GetInstance().NotifyDestroying(_xCo, _yCo, gameObject);
    }

    // The destroy effect plays, a power fires, and a gathered fruit flies to its target.
    private void StartDestroying() {
        _pendingDestroy = false;
        _destroying = true;
        _destroyingTime = 0;

        PlayEffect(DestroyingEffectPrefab);

        GameView.GetInstance().Score += _fruitScore;

        if (_powerFlag) {
            InvokePower();
        } else if (ButterflyTargeted && ButterflyScript != null) {
            ButterflyScript.NotifyTargetDestroyed();
        }

        // Kinds that send their own gather bullet when they break are not counted here.
        if ((_type <= 7 || IsFlowerCube() || IsDiamondCube()) && StageManager.GetInstance().CubeTypeInGather(_type)) {
            int n = Mathf.Max(1, _outputNum);
            for (int i = 0; i < n; i++) {
                GameEngine.GetInstance().GatherWithType(transform.position, _type);
            }
        }
        if (IsMushroomCube()) {
            GameEngine.GetInstance().GatherWithType(transform.position, StageManager.GATHER_MUSHROOM);
        }
        if (IsEnemyCube()) {
            GameEngine.GetInstance().GatherWithType(transform.position, StageManager.GATHER_ENEMY);
        }
    }

    private void UpdateDestroying() {
        _destroyingTime += Time.deltaTime;
        float s = Mathf.Max(0, 1 - _destroyingTime / destroyingTweenTime);
        transform.localScale = new Vector3(s, s, 1);
        if (_destroyingTime >= destroyingTweenTime) {
            FinishDestroying();
        }
    }

    /// <summary>
    /// The cell is given back to the board, which refills it, and the object goes.
    /// </summary>
    private void FinishDestroying() {
        // Destroy takes effect at the end of the frame, so the reports below still see the cube.
        Destroy(gameObject);

        GameEngine engine = GameEngine.GetInstance();
        engine.NotifyFalling(_xCo, _yCo, gameObject);

        if (IsBallCube()) {
            engine.BirthBallBulletRandom(_xCo, _yCo, transform.position, 1, _type);
            engine.NotifyBallDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY);
        } else if (IsBugCube()) {
            engine.NotifyBugDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY);
        } else if (IsEnemyCube()) {
            engine.NotifyEnemyDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY);
        } else if (IsMushroomCube()) {
            engine.NotifyMushroomDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY);
        } else {
            engine.NotifyCubeDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY, _destroyCheckWall);
        }

        // The other cells of a big piece go with their base cube.
        foreach (Transform t in transform.parent) {
            GameCube part = t.GetComponent(typeof(GameCube)) as GameCube;
            if (part != null && part.PanBaseCube == this) {
                part.PanBaseCube = null;
                part.StartDestroyingKind();
            }
        }
    }

    /////////////////////////// hits on kinds ///////////////////////////

    // A chain or musk takes the hit and loses a level; the cube is free when the last goes.
    private bool HitCover() {
        if (IsChained()) {
            PlayEffect(IsCloudChained() ? cloudDestroyPrefab : chainDestroyPrefab);
            if (chainType == CHAIN_HONEY || chainType == CHAIN_1 || chainType == CHAIN_CLOUD_1) {
                if (chainType == CHAIN_1) {
                    GameEngine.GetInstance().GatherWithType(transform.position, StageManager.GATHER_CHAIN);
                }
                SetChain(CHAIN_NONE);
                GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
            } else {
                SetChain(chainType - 1);
            }
            return true;
        }

        if (IsMusked()) {
            if (IsMuskSpreadIce()) {
                GameEngine.GetInstance().PlaySpreadIceBreakEffect(transform.position);
                GameEngine.GetInstance().BirthASpreadIceBulletRandom(_xCo, _yCo, transform.position);
            } else {
                PlayEffect(muskDestroyPrefab);
            }
            if (muskType == MUSK_2 || muskType == MUSK_3) {
                SetMusk(muskType - 1);
            } else {
                if (!IsMuskSpreadIce()) {
                    GameEngine.GetInstance().GatherWithType(transform.position, StageManager.GATHER_MUSK);
                }
                SetMusk(MUSK_NONE);
                GameEngine.GetInstance().NotifyCubeNMusked(_xCo, _yCo, this);
            }
            return true;
        }

        // A trapped fruit stays until its rescue credit is full.
        if (_trapped) {
            return true;
        }
        return false;
    }

    // Steps an obstacle down, or lets a holder give out what it holds. True while it stays.
    private bool HitKind() {
        GameEngine engine = GameEngine.GetInstance();
        Vector3 pos = transform.position;

        if (IsMushroomCube() && !IsMushroom1()) {
            engine.PlayMushroomDowngradeEffect(pos);
            ChangeKindLevel(_type - 1);
            return true;
        }
        if (IsFoamCube()) {
            if (IsFoamCubeLevel1()) {
                engine.PlayFoamDestroyEffect(pos, _type);
                engine.BirthAFoamBulletRandom(_xCo, _yCo, pos, _type);
                return false;
            }
            engine.PlayFoamDowngradeEffect(pos);
            ChangeKindLevel(_type - 1);
            return true;
        }
        if (IsFoamCubeFix()) {
            engine.PlayFoamFixDestroyEffect(pos);
            engine.BirthAFoamFixBulletRandom(_xCo, _yCo, pos);
            return false;
        }
        if (IsCloudWallCube() && _type != (int)FruitType.MUSK_WALL_1) {
            ChangeKindLevel(_type - 1);
            return true;
        }
        if (IsEnemyCube() && _type != (int)FruitType.PAPER_COW) {
            engine.PlayEnemyDowngradeEffect(pos);
            ChangeKindLevel(_type - 1);
            return true;
        }
        if (IsCandyPotCube()) {
            int level = (_type - (int)FruitType.CANDY_POT_1_1) % 4 + 1;
            int colour = (_type - (int)FruitType.CANDY_POT_1_1) / 4 + 1;
            if (level < 4) {
                ChangeKindLevel(_type + 1);
                return true;
            }
            engine.PlayCandyPotBreakEffect(pos, colour);
            engine.BirthCandyRandom(_xCo, _yCo, pos, 4, colour);
            return false;
        }
        if (IsCandyBoxCube()) {
            engine.BirthCandyRandom(_xCo, _yCo, pos, 1, _type - (int)FruitType.CANDY_BOX_1 + 1);
            SniffSelectJump();
            return true;
        }
        if (IsHatCube()) {
            engine.BirthAHatRandom(_xCo, _yCo, pos, IsHatCubeNormal() ? 0 : _type - (int)FruitType.HAT_CUBE_1 + 1);
            SniffSelectJump();
            return true;
        }
        if (IsWasherCube()) {
            engine.BirthPaoRandom(_xCo, _yCo);
            SniffSelectJump();
            return true;
        }
        if (IsEggyPotCube()) {
            engine.GrowEggyRandom(_xCo, _yCo);
            SniffSelectJump();
            return true;
        }
        if (IsBallSpotCube()) {
            engine.GrowBallRandom(_xCo, _yCo);
            SniffSelectJump();
            return true;
        }
        if (IsPumpkinCube()) {
            engine.GrowPumpkingRandom(_xCo, _yCo);
            SniffSelectJump();
            return true;
        }
        if (IsHoneyPotCube()) {
            engine.GrowHoneyRandom(_xCo, _yCo);
            SniffSelectJump();
            return true;
        }
        if (IsSoapCube()) {
            engine.BirthPaoAround(_xCo, _yCo);
            return false;
        }
        if (IsFlowerCube()) {
            engine.PlayFlowerDestroyEffect(pos, _flowerCubeType);
            return false;
        }
        if (IsEggyCube()) {
            engine.PlayEggyDowngradeEffect(pos);
            engine.BirthAEggyBulletRandom(_xCo, _yCo, pos);
            return false;
        }
        if (IsUFOCube()) {
            if (!IsUFOCube2()) {
                _liveLives = 0;
                ChangeKindLevel((int)FruitType.UFO);
                return true;
            }
            engine.PlayUFODestroyEffect(pos);
            engine.BirthAUFOBulletRandom(_xCo, _yCo, pos);
            return false;
        }
        if (IsPiggyCube()) {
            DestroyMePiggy();
            return true;
        }
        if (IsWindmillCube()) {
            return true;
        }
        if (IsBowlingCubeAll()) {
            _bowlingLevel++;
            engine.PlayBowlingBallDropEffect(pos);
            if (_bowlingLevel <= BOWLING_BALL_COUNT) {
                return true;
            }
            engine.PlayBowlingBreakEffect(pos);
            engine.BirthABowlingRandom(_xCo, _yCo, pos);
            return false;
        }
        if (IsPanCubeAll()) {
            _panLevel--;
            engine.PlayPanDropEffect(pos, _panLevel);
            if (_panLevel > 0) {
                return true;
            }
            engine.PlayPanBreakEffect(pos);
            engine.BirthAPanRandom(_xCo, _yCo, pos);
            return false;
        }
        if (IsBearCubeAll()) {
            _bearLevel++;
            engine.PlayBearDropEffect(pos);
            _bearAttackCounter--;
            if (_bearAttackCounter <= 0) {
                _bearAttackCounter = BEAR_ATTACK_COUNTER;
                engine.InvokeBearAttack(_xCo, _yCo);
            }
            if (_bearLevel <= _bearMaxLevel) {
                return true;
            }
            engine.BirthABearRandom(_xCo, _yCo, pos);
            return false;
        }
        return false;
    }

    // An obstacle steps to its next level where it stands.
    private void ChangeKindLevel(int t) {
        SetCubeType(t, _selected);
        SniffSelectJump();
        GameEngine.GetInstance().NotifyCubeTypeChangedNoCheck(_xCo, _yCo, _type, this);
    }

    /////////////////////////// effects ///////////////////////////

    private void PlayEffect(GameObject prefab) {
        GameObject fx = (GameObject)Instantiate(prefab);
        fx.transform.parent = transform.parent;
        fx.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
        fx.transform.localScale = new Vector3(1, 1, 1);
    }

    public void ShowDestroyStarParticle() {
        PlayEffect(cubeDestroyStarBurstPrefab);
    }

    public void DisplayBombPowerParticle() {
        PlayEffect(bombPowerStarBurstPrefab);
    }

    public void DisplayPowerHitEffect() {
        SniffSelectJump();
    }

    public void DisplaySuperPowerLightAnim() {
        PlayEffect(superPowerLightPrefab);
    }

    // A cube chosen to become a power turns into it when the power reaches it.
    public void TryToGenPowerSprite() {
        if (!_powerToBeFlag) {
            return;
        }
        _powerToBeFlag = false;
        ChangeToPowerCube(_powerToBeType);
    }

    /// <summary>
    /// A power cube leaving the top of the window hands its power to a fruit still on the board.
    /// </summary>
    public void FruitPowerFlyToRandomFruit() {
        int x, y;
        GameObject target = GameEngine.GetInstance().GetARandomFruitForPower(out x, out y);
        if (target == null) {
            return;
        }
        int power = GetPowerType();
        DisablePower();
        (target.GetComponent(typeof(GameCube)) as GameCube).ChangeToPowerCube(power);
    }

    /////////////////////////// chains ///////////////////////////

    // The chain or musk is drawn as a named child sprite over the fruit.
    private void ShowCover(string childName, string spriteName) {
        Transform old = transform.Find(childName);
        if (old != null) {
            Destroy(old.gameObject);
        }
        if (spriteName == null) {
            return;
        }
        GameObject obj = (GameObject)Instantiate(FruitChainPrefab);
        obj.name = childName;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 0, -1);
        obj.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
        UISprite sprite = obj.GetComponent(typeof(UISprite)) as UISprite;
        sprite.spriteName = spriteName;
        sprite.depth = 20;
    }

    private void SetChain(int c) {
        chainType = c;
        string name = null;
        if (c >= CHAIN_1 && c <= CHAIN_5) {
            name = "CubeChain" + c;
        } else if (c == CHAIN_HONEY) {
            name = "CubeHoney";
        } else if (c >= CHAIN_CLOUD_1) {
            name = "CubeCloud" + (c - CHAIN_CLOUD_1 + 1);
        }
        ShowCover("Chain", name);
    }

    public void EnableChain1() { SetChain(CHAIN_1); }
    public void EnableChain2() { SetChain(CHAIN_2); }
    public void EnableChain3() { SetChain(CHAIN_3); }
    public void EnableChain4() { SetChain(CHAIN_4); }
    public void EnableChain5() { SetChain(CHAIN_5); }
    public void EnableChainHoney() { SetChain(CHAIN_HONEY); }
    public void EnableChainCloud1() { SetChain(CHAIN_CLOUD_1); }
    public void EnableChainCloud2() { SetChain(CHAIN_CLOUD_2); }
    public void EnableChainCloud3() { SetChain(CHAIN_CLOUD_3); }

    /////////////////////////// musk ///////////////////////////

    private void SetMusk(int m) {
        muskType = m;
        string name = null;
        if (m >= MUSK_1 && m <= MUSK_3) {
            name = "CubeMusk" + m;
        } else if (m == MUSK_D) {
            name = "CubeDMusk";
        } else if (m == MUSK_SPREAD_ICE) {
            name = "CubeSpreadIce";
        }
        ShowCover("Musk", name);
    }

    public void EnableMusk1() { SetMusk(MUSK_1); }
    public void EnableMusk2() { SetMusk(MUSK_2); }
    public void EnableMusk3() { SetMusk(MUSK_3); }
    public void EnableDMusk() { SetMusk(MUSK_D); }
    public void EnableMuskSpreadIce() { SetMusk(MUSK_SPREAD_ICE); }

    /// <summary>
    /// The musk crawls over to the target cube. The target has it at once; the sprite takes
    /// MUSK_MOVE_FRAME_NORMAL frames to get there, and the engine counts it as moving meanwhile.
    /// </summary>
    public void MoveMuskToCube(GameCube target) {
        StartMuskMove(target, MUSK_MOVE_NORMAL);
    }

    // The jumping musk: the same, slower.
    public void MoveDMuskToCube(GameCube target) {
        StartMuskMove(target, MUSK_MOVE_D);
    }

    private void StartMuskMove(GameCube target, int moveType) {
        int m = muskType;
        muskType = MUSK_NONE;
        target.muskType = m;
        _muskMoveTarget = target;
        _muskMoveType = moveType;
        _muskMoveFrameIndex = 0;
        GameEngine.GetInstance().MoveMuskNum++;
    }

    private void UpdateMuskMove() {
        _muskMoveFrameIndex++;
        int frames = _muskMoveType == MUSK_MOVE_D ? MUSK_MOVE_FRAME_D : MUSK_MOVE_FRAME_NORMAL;
        Transform musk = transform.Find("Musk");
        if (musk != null && _muskMoveTarget != null) {
            musk.position = Vector3.Lerp(transform.position, _muskMoveTarget.transform.position, (float)_muskMoveFrameIndex / frames);
        }
        if (_muskMoveFrameIndex < frames) {
            return;
        }
        _muskMoveType = MUSK_MOVE_NONE;
        SetMusk(MUSK_NONE);
        if (_muskMoveTarget != null) {
            _muskMoveTarget.SetMusk(_muskMoveTarget.muskType);
        }
        _muskMoveTarget = null;
        GameEngine.GetInstance().MoveMuskNum--;
        GameEngine.GetInstance().NotifyCubeNMusked(_xCo, _yCo, this);
    }

    /////////////////////////// trapped fruit ///////////////////////////

    /// <summary>
    /// Shows the rescue credit; a full credit frees the fruit, which then goes like a cleared one.
    /// </summary>
    public void UpdateTrappedCredit() {
        if (!_trapped) {
            ShowCover("Trapped", null);
            return;
        }
        if (transform.Find("Trapped") == null) {
            ShowCover("Trapped", _trappedType == TRAPPED_TYPE_IN_MUD ? "CubeTrappedMud" : "CubeTrapped");
        }
        if (_targetTrappedCredit > 0 && _trappedCredit >= _targetTrappedCredit) {
            _trapped = false;
            ShowCover("Trapped", null);
            GameEngine.GetInstance().GatherWithType(transform.position, _trappedType == TRAPPED_TYPE_IN_MUD ? StageManager.GATHER_RESCUE_IN_MUD : StageManager.GATHER_RESCUE);
            GameEngine.GetInstance().NotifyTrappedCubeDestroyed(_xCo, _yCo, this, _lastCOX, _lastCOY);
            DestroyMe(0, true);
        }
    }

    // A new step starts: the credit shown is brought up to date.
    public void TrappedRefill() {
        UpdateTrappedCredit();
    }

    /////////////////////////// bomb ///////////////////////////

    public void SetBombCounter(int n) {
        _bombCounter = n;
        if (_bombCounterLabel == null) {
            GameObject obj = (GameObject)Instantiate(bombCounterLabelPrefab);
            obj.transform.parent = transform;
            obj.transform.localPosition = new Vector3(0, 0, -2);
            obj.transform.localScale = new Vector3(1, 1, 1);
            _bombCounterLabel = obj.GetComponent(typeof(UILabel)) as UILabel;
        }
        _bombCounterLabel.text = _bombCounter.ToString();
    }

    // One step less on the bomb; at zero it goes off and the stage is lost.
    public void UpdateBombCounter() {
        if (IsDestroying()) {
            return;
        }
        SetBombCounter(_bombCounter - 1);
        if (_bombCounter <= 0) {
            // The bomb takes the moves left, so the lose sequence ends in the out-of-moves window.
            StageManager.GetInstance().StageMoves = 0;
            GameTopBannerView.GetInstance().UpdateMoves();
            GameEngine.GetInstance().StartCoroutine(BombLoseCo());
        }
    }

    // The loss is raised once the board rests, as the engine does when the moves run out; it runs
    // on the engine, so a bomb broken in the same cascade does not stop it.
    private IEnumerator BombLoseCo() {
        while (GameEngine.GetInstance().GameTimePlaying() && StageManager.GetInstance().StageMoves <= 0) {
            GameEngine.GetInstance().GameLosePending();
            yield return null;
        }
    }
}
