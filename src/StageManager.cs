using UnityEngine;
using ProxGame;

/// <summary>
/// Answers the board rules about the current stage: its layout cell by cell (x is the row, 0 at
/// the bottom; y is the column), its targets and its moves. The layers are copies of StageData's,
/// so the game can change cells while StageData keeps the stage as loaded.
/// </summary>
public partial class StageManager {

    // Gather codes of targets that are no cube type of their own. Cube kinds are gathered under
    // their cube type (plain fruits 1 to 7, FruitType.CANDY, FruitType.HAT for diamonds, ...).
    public const int GATHER_MUD = 18;
    public const int GATHER_SAND = 664;
    public const int GATHER_PAO = 789;
    public const int GATHER_CHAIN = 850;
    public const int GATHER_MUSK = 851;
    public const int GATHER_MUSHROOM = 852;
    public const int GATHER_ENEMY = 853;
    public const int GATHER_RESCUE = 854;
    public const int GATHER_RESCUE_IN_MUD = 855;

    private static StageManager _instance;

    // The highest stage started so far.
    public static int HighestStage = 0;

    private int _currentStage;
    private int _stageMode;
    private int _stageMoves;
    public int cubeTypeCount;
    private int _colorSeqCount;
    private int _pigNum;

    // Gather slots 1 to 4 (0 is not used); a type of 0 is an empty slot.
    private int[] _gatherType = new int[5];
    private int[] _gatherTarget = new int[5];
    private int[] _gatherNum = new int[5];

    private int[,] _data;
    private int[,] _dataMud;
    private int[,] _dataPao;
    private int[,] _dataSand;
    private int[,] _dataChain;
    private int[,] _dataColor;
    private int[,] _dataArrow;
    private int[,] _dataVolution;
    private int[,] _dataBorderBottom;
    private int[,] _dataBorderRight;

    public static StageManager GetInstance() {
        if(_instance == null) {
            _instance = new StageManager();
        }
        return _instance;
    }

    public int CurrentStage {
        get { return _currentStage; }
    }

    public int StageMode {
        get { return _stageMode; }
    }

    public int StageMoves {
        get { return _stageMoves; }
        set { _stageMoves = value; }
    }

    public int CubeTypeCount {
        get { return cubeTypeCount; }
    }

    // How many steps of the colour sequence are done (stage mode 9).
    public int ColorSeqCount {
        get { return _colorSeqCount; }
        set { _colorSeqCount = value; }
    }

    public int PigNum {
        get { return _pigNum; }
        set { _pigNum = value; }
    }

    public int PigTarget {
        get { return StageData.GetInstance().pigTarget; }
    }

    // Diamonds are gathered under FruitType.HAT.
    public int TargetDiamondNum {
        get { return GetGatherTarget(GatherSlot((int)FruitType.HAT)); }
    }

    /// <summary>
    /// Loads the stage file and starts the stage afresh: moves, targets and working layers.
    /// </summary>
    public void ReInitStageData(int stage) {
        Debug.Log("StageManager ReInitStageData  stage=" + stage);
        _currentStage = stage;
        if(stage > HighestStage) {
            HighestStage = stage;
        }

        StageData data = StageData.GetInstance();
        data.LoadStage(stage);

        _stageMode = data.mode;
        _stageMoves = data.moves;
        cubeTypeCount = data.cubeTypeCount;
        _colorSeqCount = 0;
        _pigNum = 0;

        for(int i = 1; i <= 4; i++) {
            _gatherType[i] = 0;
            _gatherTarget[i] = 0;
            _gatherNum[i] = 0;
            if(i <= data.gatherTypes.Count) {
                _gatherType[i] = data.gatherTypes[i - 1];
                _gatherTarget[i] = data.gatherTargets[i - 1];
            }
            // A target the file leaves out is what the layout holds of the kind.
            if(_gatherTarget[i] < 0) {
                _gatherTarget[i] = GetLayoutTarget(_gatherType[i]);
            }
        }

        _data = (int[,])data._data.Clone();
        _dataMud = (int[,])data._dataMud.Clone();
        _dataPao = (int[,])data._dataPao.Clone();
        _dataSand = (int[,])data._dataSand.Clone();
        _dataChain = (int[,])data._dataChain.Clone();
        _dataColor = (int[,])data._dataColor.Clone();
        _dataArrow = (int[,])data._dataArrow.Clone();
        _dataVolution = (int[,])data._dataVolution.Clone();
        _dataBorderBottom = (int[,])data._dataBorderBottom.Clone();
        _dataBorderRight = (int[,])data._dataBorderRight.Clone();
    }

    private int GetLayoutTarget(int gType) {
        StageData data = StageData.GetInstance();
        switch(gType) {
        case GATHER_MUD: return data.GetStageTargetMud();
        case GATHER_PAO: return data.GetStageTargetPao();
        case (int)FruitType.FOAM_1_1: return data.GetStageTargetFoam();
        case (int)FruitType.FOAM_FIX_1: return data.GetStageTargetFoamFix();
        case (int)FruitType.EGGY: return data.GetStageTargetEggy();
        }
        Debug.Log("StageManager GetLayoutTarget  no count for gather type " + gType);
        return 0;
    }

    /// <summary>
    /// Called by GameEngine every frame: once every target is met the stage is won, also when a
    /// loss is already pending (the last pieces may land after the last move).
    /// </summary>
    public void Update() {
        GameEngine engine = GameEngine.GetInstance();
        if((engine.GameTimePlaying() || engine.GamePendingEnd()) && CheckVictory()) {
            engine.GameVictoryPending();
        }
    }

    public bool CheckVictory() {
        for(int i = 1; i <= 4; i++) {
            if(_gatherType[i] != 0 && _gatherNum[i] < _gatherTarget[i]) {
                return false;
            }
        }
        if(_pigNum < PigTarget) {
            return false;
        }
        if(_stageMode == 9 && _colorSeqCount < StageData.GetInstance().colorSeq.Length) {
            return false;
        }
        return true;
    }

    // Lost when the moves are used up before the targets are met.
    public bool CheckLose() {
        return _stageMoves <= 0 && !CheckVictory();
    }

    // A loss or victory is already on its way, so there is nothing more to check.
    public bool IsPendingCheckLose() {
        return GameEngine.GetInstance().GamePendingEnd();
    }

    // The count the player has to reach in step i of the colour sequence, 0 past its end.
    public int GetColorSeq(int i) {
        int[] seq = StageData.GetInstance().colorSeq;
        if(i < 0 || i >= seq.Length) {
            return 0;
        }
        return seq[i];
    }

    public int GetLeftGap() {
        return StageData.GetInstance().leftGap;
    }

    public int GetRightGap() {
        return StageData.GetInstance().rightGap;
    }

    public int GetTopGap() {
        return StageData.GetInstance().topGap;
    }

    public int GetBottomGap() {
        return StageData.GetInstance().bottomGap;
    }

    public int GetToppestRow() {
        return StageData.GetInstance().GetToppestRow();
    }

    public int GetBottomRow() {
        return StageData.GetInstance().GetBottomRow();
    }

    public int GetStageKeyNum() {
        return StageData.GetInstance().GetStageKeyNum();
    }

    public bool IsDiamondForbiddenBirthInColum(int c) {
        return StageData.GetInstance().DiamondForbiddenBirthInColum(c);
    }

    public int GetRescueCredit(int i) {
        return StageData.GetInstance().GetRescueCredit(i);
    }

    // In a gather-bird stage the fruit rolled as FruitType.DIAMOND is born as this egg.
    public int GetGatherBirtStartType() {
        return (int)FruitType.EGG;
    }

    // Golden cubes are born while balls are gathered.
    public bool IsBirthBall() {
        return IsGatherBall();
    }

    /// <summary>
    /// The cube type a big block cell starts as. The pan and bear types are turned into
    /// POWER_PAN_ALL and POWER_BEAR_ALL by GameEngine.
    /// </summary>
    public int GetBackgroundBlockType(int x, int y) {
        int c = Cell(x, y);
        if(c >= StageData.BACKGROUND_FOAMBLOCK_1_1 && c <= StageData.BACKGROUND_FOAMBLOCK_6_6) {
            return (int)FruitType.FOAM_1_1 + c - StageData.BACKGROUND_FOAMBLOCK_1_1;
        }
        if(c >= StageData.BACKGROUND_FOAMBLOCK_Normal_1 && c <= StageData.BACKGROUND_FOAMBLOCK_Normal_6) {
            return (int)FruitType.FOAM_NORMAL_1 + c - StageData.BACKGROUND_FOAMBLOCK_Normal_1;
        }
        if(c >= StageData.BACKGROUND_FOAMBLOCK_FIX_1 && c <= StageData.BACKGROUND_FOAMBLOCK_FIX_6) {
            return (int)FruitType.FOAM_FIX_1 + c - StageData.BACKGROUND_FOAMBLOCK_FIX_1;
        }
        if(BackgroundCandyBox(x, y)) {
            return (int)FruitType.CANDY_BOX_1 + c - StageData.BACKGROUND_CANDY_BOX_1;
        }
        if(BackgroundCandyPot(x, y)) {
            return (int)FruitType.CANDY_POT_1_1 + c - StageData.BACKGROUND_CANDY_POT_1_1;
        }
        if(c >= StageData.BACKGROUND_HAT_1 && c <= StageData.BACKGROUND_HAT_6) {
            return (int)FruitType.HAT_CUBE_1 + c - StageData.BACKGROUND_HAT_1;
        }
        if(c == StageData.BACKGROUND_HAT) {
            return (int)FruitType.HAT_CUBE_NORMAL;
        }
        if(BackgroundEggy(x, y)) {
            return (int)FruitType.EGGY;
        }
        if(BackgroundBowlingAll(x, y)) {
            return (int)FruitType.BOWLING;
        }
        if(BackgroundPanAll(x, y)) {
            return (int)FruitType.POWER_PAN1;
        }
        if(BackgroundBearAll(x, y)) {
            return (int)FruitType.POWER_BEAR_INIT;
        }
        switch(c) {
        case StageData.BACKGROUND_WASHER: return (int)FruitType.WASHER;
        case StageData.BACKGROUND_SOAP: return (int)FruitType.SOAP;
        case StageData.BACKGROUND_BALL: return (int)FruitType.BALL;
        case StageData.BACKGROUND_BALL_SPOT: return (int)FruitType.BALL_SPOT;
        case StageData.BACKGROUND_PIGGY: return (int)FruitType.PIGGY;
        case StageData.BACKGROUND_UFO_1: return (int)FruitType.UFO_1;
        case StageData.BACKGROUND_UFO_2: return (int)FruitType.UFO;
        case StageData.BACKGROUND_WINDMILL: return (int)FruitType.WINDMILL;
        case StageData.BACKGROUND_EGGY_POT: return (int)FruitType.EGGY_POT;
        }
        return 0;
    }

    // ---------------------------------------------------------------- targets

    // The type of gather slot i (1 to 4), 0 for an empty slot or another index.
    public int GetGatherType(int i) {
        if(i < 1 || i > 4) {
            return 0;
        }
        return _gatherType[i];
    }

    // How many of slot i the stage asks for.
    public int GetGatherTarget(int i) {
        if(i < 1 || i > 4) {
            return 0;
        }
        return _gatherTarget[i];
    }

    // How many of slot i are gathered so far.
    public int GetGatherNum(int i) {
        if(i < 1 || i > 4) {
            return 0;
        }
        return _gatherNum[i];
    }

    // Counts num more pieces of gType toward its target; a type the stage does not gather is ignored.
    public void AddGatherNum(int gType, int num) {
        int i = GatherSlot(gType);
        if(i == 0) {
            return;
        }
        _gatherNum[i] += num;
        Debug.Log("StageManager AddGatherNum  type=" + gType + " " + _gatherNum[i] + "/" + _gatherTarget[i]);
    }

    // The slot gathering gType, 0 when none does.
    private int GatherSlot(int gType) {
        for(int i = 1; i <= 4; i++) {
            if(gType > 0 && _gatherType[i] == gType) {
                return i;
            }
        }
        return 0;
    }

    private bool IsGather(int gType) {
        return GatherSlot(gType) != 0;
    }

    private bool IsGatherAndNotFinished(int gType) {
        int i = GatherSlot(gType);
        return i != 0 && _gatherNum[i] < _gatherTarget[i];
    }

    public bool CubeTypeInGather(int t) {
        return IsGather(t);
    }

    public bool IsCubeTypeInGather(int t) {
        return IsGather(t);
    }

    // The first plain fruit type still to be gathered, 0 when none is left.
    public int GetUnfinishedCubeType() {
        for(int i = 1; i <= 4; i++) {
            if(_gatherType[i] >= 1 && _gatherType[i] <= 7 && _gatherNum[i] < _gatherTarget[i]) {
                return _gatherType[i];
            }
        }
        return 0;
    }

    public int GetGatherPaoNum() {
        return GetGatherNum(GatherSlot(GATHER_PAO));
    }

    public int GetGatherPaoTarget() {
        return GetGatherTarget(GatherSlot(GATHER_PAO));
    }

    public bool IsGatherMud() { return IsGather(GATHER_MUD); }
    public bool IsGatherPao() { return IsGather(GATHER_PAO); }
    public bool IsGatherSand() { return IsGather(GATHER_SAND); }
    public bool IsGatherChain() { return IsGather(GATHER_CHAIN); }
    public bool IsGatherMusk() { return IsGather(GATHER_MUSK); }
    public bool IsGatherMushroom() { return IsGather(GATHER_MUSHROOM); }
    public bool IsGatherEnemy() { return IsGather(GATHER_ENEMY); }
    public bool IsGatherRescue() { return IsGather(GATHER_RESCUE); }
    public bool IsGatherRescueInMud() { return IsGather(GATHER_RESCUE_IN_MUD); }
    public bool IsGatherTrapped() { return IsGatherRescue() || IsGatherRescueInMud(); }
    public bool IsGatherCube6() { return IsGather((int)FruitType.YARN); }
    public bool IsGatherDiamond() { return IsGather((int)FruitType.HAT); }
    public bool IsGatherBird() { return IsGather((int)FruitType.BIRD); }
    public bool IsGatherFlower() { return IsGather((int)FruitType.FLOWER); }
    public bool IsGatherCandy() { return IsGather((int)FruitType.CANDY); }
    public bool IsGatherHat() { return IsGather((int)FruitType.HAT_GATHER); }
    public bool IsGatherBowling() { return IsGather((int)FruitType.BOWLING); }
    public bool IsGatherPan() { return IsGather((int)FruitType.POWER_PAN_ALL); }
    public bool IsGatherBear() { return IsGather((int)FruitType.POWER_BEAR_ALL); }
    public bool IsGatherWindmill() { return IsGather((int)FruitType.WINDMILL); }
    public bool IsGatherPiggy() { return IsGather((int)FruitType.PIGGY); }
    public bool IsGatherSpreadIce() { return IsGather((int)FruitType.SPREAD_ICE); }
    public bool IsGatherFoam() { return IsGather((int)FruitType.FOAM_1_1); }
    public bool IsGatherFoamFix() { return IsGather((int)FruitType.FOAM_FIX_1); }
    public bool IsGatherBomb5() { return IsGather((int)FruitType.BOMB5_GATHER); }
    public bool IsGatherUFO() { return IsGather((int)FruitType.UFO); }
    public bool IsGatherEggy() { return IsGather((int)FruitType.EGGY); }
    public bool IsGatherBall() { return IsGather((int)FruitType.BALL); }
    // The five-power piece is gathered as the super block.
    public bool IsGatherSuperBlock() { return IsGather((int)FruitType.SUPER_BLOCK); }
    public bool IsGather5Power() { return IsGather((int)FruitType.SUPER_BLOCK); }

    public bool IsGatherMushroomAndNotFinished() { return IsGatherAndNotFinished(GATHER_MUSHROOM); }
    public bool IsGatherCube7AndNotFinished() { return IsGatherAndNotFinished(7); }
    public bool IsGatherBallAndNotFinished() { return IsGatherAndNotFinished((int)FruitType.BALL); }
    public bool IsGatherPiggyAndNotFinished() { return IsGatherAndNotFinished((int)FruitType.PIGGY); }
    public bool IsGatherBirdAndNotFinished() { return IsGatherAndNotFinished((int)FruitType.BIRD); }

    // ---------------------------------------------------------------- layer cells

    // The main layer code at (x, y); -1, which is no code, off the stage.
    private int Cell(int x, int y) {
        return LayerCell(_data, x, y);
    }

    private int LayerCell(int[,] layer, int x, int y) {
        if(layer == null || x < 0 || y < 0 || x >= layer.GetLength(0) || y >= layer.GetLength(1)) {
            return -1;
        }
        return layer[x, y];
    }

    private bool CellIs(int x, int y, params int[] codes) {
        int c = Cell(x, y);
        for(int i = 0; i < codes.Length; i++) {
            if(c == codes[i]) {
                return true;
            }
        }
        return false;
    }

    // The code lies in first..last, a run of codes numbered one after another.
    private bool CellIn(int x, int y, int first, int last) {
        int c = Cell(x, y);
        return c >= first && c <= last;
    }

    // Whether the layer cell holds code; the out values are the cell it is linked to.
    private bool LinkedCell(int[,] layer, int code, int x, int y, out int targetRow, out int targetColum) {
        targetRow = 0;
        targetColum = 0;
        if(LayerCell(layer, x, y) != code) {
            return false;
        }
        targetRow = StageData.GetInstance()._linkRow[x, y];
        targetColum = StageData.GetInstance()._linkColum[x, y];
        return true;
    }
}
