using UnityEngine;
using ProxGame;

// The cube's type, its place on the board, the kind predicates and the properties the engine
// reads under their own names.
public partial class GameCube : MonoBehaviour {

    // The pig the pig stage drops in, the walking eggs whose match the engine remembers, and the
    // first UFO state a damaged UFO reverts to.
    private const int PIG_TYPE = (int)FruitType.PIG;
    private const int EGG_TYPE_MIN = (int)FruitType.EGG;
    private const int EGG_TYPE_MAX = (int)FruitType.EGG + 2;
    private const int UFO_TYPE_1 = (int)FruitType.UFO_1;

    /////////////////////////// type ///////////////////////////

    /// <summary>
    /// Sets the kind and refreshes the sprite. The engine reports the new type itself.
    /// </summary>
    public void SetCubeType(int t, bool selected) {
        _type = t;
        _selected = selected;

        if (_cubeBackgroundSprite == null) {
            _cubeBackgroundSprite = transform.Find("Background").GetComponent(typeof(UISprite)) as UISprite;
        }

        // The super powers keep the sprite ChangeToPowerCube gave them.
        if (!_powerDestroyThisType && !_powerDestroyAll) {
            UpdateTypeSprite();
        }
    }

    public int GetCubeType() {
        return _type;
    }

    // Plain fruits show one of five drawings of their colour, other kinds their own sprite.
    private void UpdateTypeSprite() {
        if (_type >= 1 && _type <= 7) {
            _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + GetCubeRandomIndex();
        } else if (IsDiamondCube()) {
            _cubeBackgroundSprite.spriteName = "CubeDiamond" + GetCubeDiamondIndex();
        } else if (IsFlowerCube()) {
            _cubeBackgroundSprite.spriteName = "CubeFlower" + _flowerCubeType;
        } else {
            _cubeBackgroundSprite.spriteName = "Cube" + _type;
        }
    }

    /// <summary>
    /// The cube turns into another kind where it stands; the caller reports the change.
    /// </summary>
    public void ChangeCubeType(int t) {
        SetCubeType(t, _selected);
        SniffSelectJump();
    }

    /// <summary>
    /// A cube on a colour frame takes a new random fruit colour, and the board learns it.
    /// </summary>
    public void ChangeToRandomType() {
        if (IsNonCanReinitCube() || IsPowerCube()) {
            return;
        }
        int t = Random.Range(1, StageManager.GetInstance().CubeTypeCount + 1);
        SetCubeType(t, _selected);
        GameEngine.GetInstance().NotifyCubeTypeChanged(_xCo, _yCo, _type, this);
    }

    /// <summary>
    /// Reshuffle by colour: a free fruit takes a new random colour without a match check; the
    /// engine checks the whole board when the reshuffle ends.
    /// </summary>
    public void ReinitTypes() {
        if (IsNonCanReinitCube() || IsPowerCube()) {
            return;
        }
        int t = Random.Range(1, StageManager.GetInstance().CubeTypeCount + 1);
        SetCubeType(t, _selected);
        SniffSelectJump();
        GameEngine.GetInstance().NotifyCubeTypeChangedNoCheck(_xCo, _yCo, _type, this);
    }

    /////////////////////////// place ///////////////////////////

    /// <summary>
    /// The cell the cube is sent to. It gets there with one of the StartMove calls.
    /// </summary>
    public void SetGameCoordinate(int x, int y) {
        _xCo = x;
        _yCo = y;
    }

    public int GetCOX() {
        return _xCo;
    }

    public int GetCOY() {
        return _yCo;
    }

    // The cell the cube last came to rest on, -1 before it ever did.
    public int GetLastX() {
        return _lastCOX;
    }

    public int GetLastY() {
        return _lastCOY;
    }

    // The cell the cube stands on now; while it moves, the cell it left.
    public int GetPrevX() {
        return _lastCOX;
    }

    public int GetPrevY() {
        return _lastCOY;
    }

    /////////////////////////// power ///////////////////////////

    public bool IsPowerCube() {
        return _powerFlag;
    }

    // Codes as InvokePowerGemEx takes them.
    public int GetPowerType() {
        if (_powerDestroyAll) return POWER_DESTROY_ALL;
        if (_powerDestroyThisType) return POWER_DESTROY_THIS_TYPE;
        if (_powerBomb5) return POWER_BOMB5;
        if (_powerBomb) return POWER_BOMB;
        if (_powerDestroyCross) return POWER_DESTROY_CROSS;
        if (_powerDestroyRow) return POWER_DESTROY_ROW;
        if (_powerDestroyColum) return POWER_DESTROY_COLUM;
        if (_powerLight) return POWER_LIGHT;
        if (_powerButterFly) return POWER_BUTTERFLY;
        return POWER_NONE;
    }

    public string GetPowerDebugMessage() {
        return "[" + _xCo + "," + _yCo + "] type=" + _type + " power=" + GetPowerType();
    }

    // Every power made counts toward the hero's attack.
    public void InvokeCubeAttack() {
        HaloManager.GetInstance().CharacterAttack();
    }

    /////////////////////////// kinds ///////////////////////////

    private bool TypeIn(FruitType first, int count) {
        return _type >= (int)first && _type < (int)first + count;
    }

    public bool IsBallCube() {
        return _type == (int)FruitType.BALL;
    }

    public bool IsBallSpotCube() {
        return _type == (int)FruitType.BALL_SPOT;
    }

    public bool IsBearCubeAll() {
        return _type == (int)FruitType.POWER_BEAR_ALL;
    }

    public bool IsBombCube() {
        return _type == (int)FruitType.JUNGLE_FIVE || _type == (int)FruitType.APPLE_FIVE
            || _type == (int)FruitType.KIWI_FIVE || _type == (int)FruitType.CONTRA_FIVE;
    }

    // Each bomb carries one fruit colour and matches with that fruit: bomb 1, 2, 3 and 5.
    public bool IsBombOfCubeType(int t) {
        return (_type == (int)FruitType.JUNGLE_FIVE && t == 1) || (_type == (int)FruitType.APPLE_FIVE && t == 2)
            || (_type == (int)FruitType.KIWI_FIVE && t == 3) || (_type == (int)FruitType.CONTRA_FIVE && t == 5);
    }

    public bool IsBowlingCubeAll() {
        return _type == (int)FruitType.BOWLING;
    }

    public bool IsCandyBoxCube() {
        return TypeIn(FruitType.CANDY_BOX_1, 4);
    }

    // Six colours of candy pot, four levels each.
    public bool IsCandyPotCube() {
        return TypeIn(FruitType.CANDY_POT_1_1, 24);
    }

    private bool IsCandyPotOfColour(int c) {
        return _type >= (int)FruitType.CANDY_POT_1_1 + (c - 1) * 4 && _type < (int)FruitType.CANDY_POT_1_1 + c * 4;
    }

    public bool IsCandyPotCube1() { return IsCandyPotOfColour(1); }
    public bool IsCandyPotCube2() { return IsCandyPotOfColour(2); }
    public bool IsCandyPotCube3() { return IsCandyPotOfColour(3); }
    public bool IsCandyPotCube4() { return IsCandyPotOfColour(4); }
    public bool IsCandyPotCube5() { return IsCandyPotOfColour(5); }
    public bool IsCandyPotCube6() { return IsCandyPotOfColour(6); }

    public bool IsCloudWallCube() {
        return _type == (int)FruitType.MUSK_WALL_1 || _type == (int)FruitType.MUSK_WALL_2 || _type == (int)FruitType.MUSK_WALL_3;
    }

    public bool IsEggCube() {
        return _type >= EGG_TYPE_MIN && _type <= EGG_TYPE_MAX;
    }

    public bool IsEggyCube() {
        return _type == (int)FruitType.EGGY;
    }

    public bool IsEggyPotCube() {
        return _type == (int)FruitType.EGGY_POT;
    }

    public bool IsEnemyCube() {
        return _type == (int)FruitType.PAPER_COW || _type == (int)FruitType.PAPER_TIGER || _type == (int)FruitType.PAPER_MONKEY;
    }

    public bool IsFlowerCube() {
        return _type == (int)FruitType.FLOWER;
    }

    public bool IsHoneyPotCube() {
        return _type == (int)FruitType.CANYON || _type == (int)FruitType.UNKNOWN_PLANET || _type == (int)FruitType.MARINE;
    }

    // A pan covers four cells: the anchor, and the top, right and top-right parts that point
    // back to it through PanBaseCube.
    public bool IsPanCubeAll() {
        return _type == (int)FruitType.POWER_PAN_ALL;
    }

    public bool IsPanCube() {
        return IsPanCubeAll() && _panBaseCube == null;
    }

    public bool IsPanTopCube() {
        return IsPanCubeAll() && _panBaseCube != null && _panBaseCube.GetCOX() == _xCo - 1 && _panBaseCube.GetCOY() == _yCo;
    }

    public bool IsPanRightCube() {
        return IsPanCubeAll() && _panBaseCube != null && _panBaseCube.GetCOX() == _xCo && _panBaseCube.GetCOY() == _yCo - 1;
    }

    public bool IsPanTopRightCube() {
        return IsPanCubeAll() && _panBaseCube != null && _panBaseCube.GetCOX() == _xCo - 1 && _panBaseCube.GetCOY() == _yCo - 1;
    }

    public bool IsPigCube() {
        return _type == PIG_TYPE;
    }

    public bool IsPiggyCube() {
        return _type == (int)FruitType.PIGGY;
    }

    // A piggy that has grown to its third level jumps about the board.
    public bool IsPiggyCube3() {
        return IsPiggyCube() && _liveLives >= 3;
    }

    public bool IsPumpkinCube() {
        return _type == (int)FruitType.JUNGLE;
    }

    public bool IsSoapCube() {
        return _type == (int)FruitType.SOAP;
    }

    public bool IsUFOCube() {
        return _type == UFO_TYPE_1 || _type == (int)FruitType.UFO;
    }

    // The damaged UFO; it reverts to the first state while it still has a life.
    public bool IsUFOCube2() {
        return _type == (int)FruitType.UFO;
    }

    public bool IsWasherCube() {
        return _type == (int)FruitType.WASHER;
    }

    public bool IsWindmillCube() {
        return _type == (int)FruitType.WINDMILL || _type == (int)FruitType.POWER_WINDMILL;
    }

    /////////////////////////// chains and musk ///////////////////////////

    public int GetChainType() {
        return chainType;
    }

    public bool IsChained() {
        return chainType != CHAIN_NONE;
    }

    // A plain chain, not honey or cloud.
    public bool IsChainedSingle() {
        return chainType >= CHAIN_1 && chainType <= CHAIN_5;
    }

    public bool IsChain1() { return chainType == CHAIN_1; }
    public bool IsChain2() { return chainType == CHAIN_2; }
    public bool IsChain3() { return chainType == CHAIN_3; }
    public bool IsChain4() { return chainType == CHAIN_4; }
    public bool IsChain5() { return chainType == CHAIN_5; }

    public bool IsCloudChained() {
        return chainType == CHAIN_CLOUD_1 || chainType == CHAIN_CLOUD_2 || chainType == CHAIN_CLOUD_3;
    }

    public bool IsMusked() {
        return muskType != MUSK_NONE;
    }

    public bool IsMusk1() { return muskType == MUSK_1; }
    public bool IsMusk2() { return muskType == MUSK_2; }
    public bool IsMusk3() { return muskType == MUSK_3; }

    public bool IsDMusk() {
        return muskType == MUSK_D;
    }

    public bool IsMuskSpreadIce() {
        return muskType == MUSK_SPREAD_ICE;
    }

    /////////////////////////// properties ///////////////////////////

    public bool Selected {
        get { return _selected; }
        set { _selected = value; }
    }

    public bool Focus {
        get { return _focus; }
        set { _focus = value; }
    }

    public bool PowerTargeted {
        get { return powerTargeted; }
        set { powerTargeted = value; }
    }

    public bool BallTargetd {
        get { return ballTargeted; }
        set { ballTargeted = value; }
    }

    public bool ButterflyTargeted {
        get { return butterflyTargeted; }
        set { butterflyTargeted = value; }
    }

    public ButterFlyBulletScript ButterflyScript {
        get { return butterflyScript; }
        set { butterflyScript = value; }
    }

    public bool PiggyTarget {
        get { return _piggyTarget; }
        set { _piggyTarget = value; }
    }

    public bool PumpkinTarget {
        get { return _pumpkinTarget; }
        set { _pumpkinTarget = value; }
    }

    public bool HaveDestroyed {
        get { return haveDestroyed; }
        set { haveDestroyed = value; }
    }

    public bool HaveDestroyedByPower {
        get { return haveDestroyedByPower; }
        set { haveDestroyedByPower = value; }
    }

    public bool HaveDestroyedBySuperPower {
        get { return haveDestroyedBySuperPower; }
        set { haveDestroyedBySuperPower = value; }
    }

    public bool PowerFruitsLiveOneStepFlag {
        get { return powerFruitsLiveOneStepFlag; }
        set { powerFruitsLiveOneStepFlag = value; }
    }

    public int FruitScore {
        get { return _fruitScore; }
        set { _fruitScore = value; }
    }

    public GameCube LastEggScript {
        get { return _lastEggScript; }
        set { _lastEggScript = value; }
    }

    public int LiveLives {
        get { return _liveLives; }
        set { _liveLives = value; }
    }

    public int FlowerCubeType {
        get { return _flowerCubeType; }
        set {
            _flowerCubeType = value;
            if (_cubeBackgroundSprite != null && IsFlowerCube()) {
                UpdateTypeSprite();
            }
        }
    }

    public GameCube PanBaseCube {
        get { return _panBaseCube; }
        set { _panBaseCube = value; }
    }

    public int PanLevel {
        get { return _panLevel; }
        set { _panLevel = value; }
    }

    public int BearMaxLevel {
        get { return _bearMaxLevel; }
        set { _bearMaxLevel = value; }
    }

    public int WindmillSecNum {
        get { return _windmillSecNum; }
        set { _windmillSecNum = value; }
    }

    public bool Trapped {
        get { return _trapped; }
        set {
            _trapped = value;
            UpdateTrappedCredit();
        }
    }

    public int TrappedType {
        get { return _trappedType; }
        set { _trappedType = value; }
    }

    public int TrappedCredit {
        get { return _trappedCredit; }
        set { _trappedCredit = value; }
    }

    public int TargetTrappedCredit {
        get { return _targetTrappedCredit; }
        set { _targetTrappedCredit = value; }
    }
}
