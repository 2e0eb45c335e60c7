/*
 * Holds the state and inspector-set prefabs for one board cube, plus a few behaviours that act on
 * child objects and properties. Drag feedback shares two child objects found by name:
 * "CubeFocusCover" (a dark tint) and "CubeHightlight" (a rotating ring), both built from
 * FruitChainPrefab. Only one of the two is kept while dragging. The CubeDragging setter only
 * raises scale flags, and UpdateDragHighlightScale must run every frame to animate them. OutputNum
 * clamps and filters the per-cube output count and keeps its "+N" sprite in step. Covered tints
 * the "Background" child sprite.
 */
using UnityEngine;

public partial class GameCube : MonoBehaviour {

    /// <summary>
    /// Of these prefab fields, FruitChainPrefab is the only one instantiated in the code here. It
    /// is the base object for both the focus cover and the rotating highlight.
    /// </summary>
    public GameObject eggGrowStarPrefab;
    public GameObject  cubeDestroyStarBurstPrefab;
    public GameObject  bombPowerStarBurstPrefab;
    public GameObject  kingPowerDisplayPrefab;
    public GameObject  kingRowPowerDisplayPrefab;
    private UISprite   kingPowerDisplaySprite;
    public GameObject  superPowerLightPrefab;
    public GameObject  boost2BulletPrefab;
    public GameObject  boost3BulletPrefab;
    public GameObject  bombCounterLabelPrefab;
    public GameObject  CubeDisappearAnimPrefab;
    public GameObject bombEffectPrefab;
    public GameObject soapPaoEffectPrefab;
    public GameObject lightingEffectPrefab;
    public GameObject DestroyEffectCube1;
    public GameObject DestroyEffectCube2;
    public GameObject DestroyEffectCube3;
    public GameObject DestroyEffectCube4;
    public GameObject DestroyEffectCube5;
    public GameObject DestroyEffectCube6;
    public GameObject DestroyEffectRed;
    public GameObject DestroyEffectBlue;
    public GameObject DestroyEffectYellow;
    public GameObject DestroyEffectGreen;
    public GameObject DestroyEffectOri;
    public GameObject DestroyEffectPurple;
    public GameObject SelecteEffect;
    public GameObject iceDestroyPrefab;
    public GameObject chainDestroyPrefab;
    public GameObject cloudDestroyPrefab;
    public GameObject muskDestroyPrefab;
    public GameObject rockDestroyEffectPrefab;
    public GameObject mushroomDowngradePrefab;
    public GameObject lightRingPrefab;
    public GameObject EggBulletPrefab;
    public GameObject fruitTrappedBulletPrefab;
    public GameObject cubePowerPrefab;
    private GameObject _cubePowerObj = null;
    public GameObject  DestroyingEffectPrefab;

    public GameObject FruitScorePrefab;
    public GameObject GatherBulletPrefab;
    public GameObject TrappedPrefab;        // The trapped prefab
    public GameObject TrappedLabelPrefab;   // The trapped label.
    public GameObject FruitChainPrefab;
    public GameObject SliderSpritePrefab;
    public GameObject TrappedEffectPrefab;

    public GameObject bombSplashPrefab;

    /// <summary>
    /// Grid coordinates of this cube. The Covered setter prints them in its log message when the
    /// background sprite cannot be found.
    /// </summary>
    private int _xCo;
    private int _yCo;

    private int _lastCOX = -1;
    private int _lastCOY = -1;
    private int _lastXTemp = -1;
    private int _lastYTemp = -1;

    private int _dragCurrentX;
    private int _dragCurrentY;

    private int _currentPosX;
    private int _currentPosY;

    /// <summary>
    /// Direction codes kept in _arrowMovingDirection. Zero means no arrow movement is in progress.
    /// </summary>
    public const int ARROW_MOVE_NONE = 0;
    public const int ARROW_MOVE_LEFT = 1;
    public const int ARROW_MOVE_RIGHT = 2;
    public const int ARROW_MOVE_UP = 3;
    public const int ARROW_MOVE_DOWN = 4;
    private int _arrowMovingDirection;
    private int _arrowMovingTargetY = 1;
    private bool _arrowMovingHalfFlag;

    private bool _volutionMovingFlag;
    private bool _volutionHalfFlag;
    private Vector3 volutionP1 = Vector3.zero;
    private Vector3 volutionP2 = Vector3.zero;

    private Vector3 _arrowMovingHalfPos;
    private int _arrowMovingTargetX;

    private bool _moving;
    private float _moveSpeed;

    private bool _reinitFlying;
    public const int CUBE_SPRITE_WIDTH = 80;
    public const int CUBE_SPRITE_HEIGHT = 80;
    private int _reinitFlyDirectionX;
    private int _reinitFlyDirectionY;
    private int _reinitFlyFrameIndex;
    /// <summary>
    /// Frame count paired with _reinitFlyFrameIndex. 30 frames is half a second at 60 frames per
    /// second.
    /// </summary>
    public const int REINIT_FLY_FRAMES = 30;

    private int _powerFrameIndex;
    public const int POWER_FRAME_GAP = 3;

    private int _cubeDiamondIndex = -1;
    private int _cubeRandomIndex = -1;
    /// <summary>
    /// Picks a variant index on the first call and returns the same value after that, with -1
    /// meaning "not chosen yet". The int overload of UnityEngine.Random.Range excludes its upper
    /// bound, so the result is 1 to 5.
    /// </summary>
    public int GetCubeDiamondIndex() {
        if(_cubeDiamondIndex < 0)
        {
            _cubeDiamondIndex = UnityEngine.Random.Range(1, 6);
        }
        return _cubeDiamondIndex;
    }
    /// <summary>
    /// Uses the same lazy pattern as GetCubeDiamondIndex but with its own cached field. The two
    /// indices are therefore drawn independently, and each stays fixed once drawn unless its field
    /// is reset to a negative value.
    /// </summary>
    public int GetCubeRandomIndex()
    {
        if(_cubeRandomIndex < 0)
        {
            _cubeRandomIndex = UnityEngine.Random.Range(1, 6);
        }
        return _cubeRandomIndex;
    }

    public const int POWER_SNIFF_MAX = 10;

    private float destroyingTweenTime = 0.5f;

    private const float SPEED_FACTOR_STEP = 1.0f;

    private float _speedFactor = SPEED_FACTOR_STEP;

    private float destroyingShakeFactor = 0.6f;

    /// <summary>
    /// Stored output count behind OutputNum. The setter keeps it at 9 or below and forces it to 1
    /// for special, chained or musked cubes.
    /// </summary>
    private int _outputNum = 1;

    private int _pendingOutput = 1;

    /// <summary>
    /// Public field written by NotifyCubePowerGen. It holds one of CUBE_POWER_DIRECTION_LR (1) or
    /// CUBE_POWER_DIRECTION_UD (2).
    /// </summary>
    public int _cubePowerDirection = CUBE_POWER_DIRECTION_LR;
    private int _flowerCubeType = -1;

    private int _trappedType = TRAPPED_TYPE_1;

    private int _fruitScore = 200;

    private int _windmillSecNum = 6;
    /// <summary>
    /// Rotation speed starts at WINDMILL_ROTATE_MIN_SPEED, which is 40. WINDMILL_ROTATE_MAX_SPEED
    /// sets the top of the range at 500.
    /// </summary>
    private float _windmillRotateSpeed = WINDMILL_ROTATE_MIN_SPEED;

    private int _eggyPotLevel = 1;

    private int _ballSpotLevel = 1;

    private int _washerLevel = 1;

    private int _bowlingLevel = 1;

    private int _panLevel = 1;

    private int _bearLevel = 1;
    private int _bearMaxLevel = 1;
    /// <summary>
    /// Starts at BEAR_ATTACK_COUNTER, which is 3.
    /// </summary>
    private int _bearAttackCounter = BEAR_ATTACK_COUNTER;

    private bool _falled;
    private bool _focus;

    private int _type;

    /// <summary>
    /// Destruction is deferred. _pendingDestroyFrameCount counts frames against one of the two
    /// delay lengths below, 4 or 12 frames, and _destroying marks the phase after the delay.
    /// </summary>
    private bool _pendingDestroy;
    private int _pendingDestroyFrameCount;
    private bool _destroying;
    private const int PENDING_DESTROY_FRAME_COUNT = 4;
    private const int PENDING_DESTROY_FRAME_COUNT_FALL = 12;

    /// <summary>
    /// Same deferral scheme for falling, with a delay of 6 frames.
    /// </summary>
    private bool _pendingFall;
    private bool _falling;
    private int _pendingFallFrameCount;
    private const int PENDING_FALL_FRAME_COUNT = 6;

    private bool _fallingClear;

    private int _delayFrames;

    private Vector3 lastPosition;

    private Quaternion cubeLineOrigRotation;

    private int _sniff;
    private bool _sniffFlag;

    private float _sniffHorAmt;
    private float _sniffHorAmtMax;
    private Vector3 _sniffOriPosition;

    private Quaternion _sniffOriRotate;

    private Vector3 _sniffOriScale;
    private float _sniffRotateAmt;
    private float _sniffRotateAmttMax;

    /// <summary>
    /// Identifiers for the sniff animations. Zero means no sniff is running.
    /// </summary>
    private const int SNIFF_TYPE_NONE = 0;
    private const int SNIFF_TYPE_FALL_JUMP = 1;
    private const int SNIFF_TYPE_SELECT_JUMP = 2;
    private const int SNIFF_TYPE_STAGE_JUMP = 3;
    private const int SNIFF_TYPE_DRAG_SWIPE = 4;
    private const int SNIFF_TYPE_VER_SCALE = 5;
    private const int SNIFF_TYPE_ROTATE = 6;
    private const int SNIFF_TYPE_DESTROY_SCALE = 7;
    private const int SNIFF_TYPE_OUTPUT_INCREASE = 8;

    private const int SNIFF_RATE_MAX = 10000;

    /// <summary>
    /// Each sniff animation keeps its own direction flag, current scale amount, repetition count
    /// and constant step. Because of this, two effects never share progress. The steps differ
    /// widely: 3 for the fall jump, 1 for the select jump, 0.075 for the stage jump and 0.04 for
    /// the drag swipe.
    /// </summary>
    private bool sniffOutputIncreaseDirection = true;
    private float sniffOutputIncreaseWScaleAmt = 1;
    private int sniffOutputIncreaseScaleTimes = 1;
    private const float sniffOutputIncreaseScaleStep = 3;

    private float sniffOutputIncreaseAmt = 1;

    private const float sniffOutputIncreaseStep = 1.16F;

    private bool sniffFallJumpDirection = true;
    private float sniffFallJumpWScaleAmt = 1;
    private int sniffFallJumpScaleTimes = 1;
    private const float sniffFallJumpScaleStep = 3;

    private bool sniffSelectJumpDirection;
    private float sniffSelectJumpWScaleAmt = 1;
    private int sniffSelectJumpScaleTimes = 1;
    private const float sniffSelectJumpScaleStep = 1;

    private bool sniffStageJumpDirection = true;
    private float sniffStageJumpWScaleAmt = 1;
    private int sniffStageJumpScaleTimes = 1;
    private const float sniffStageJumpScaleStep = 0.075F;

    private bool sniffDragSwiping;
    private bool sniffDragSwipLeft= true;
    private bool sniffDragSwipMagicFlag = true;
    private bool sniffDragSwipeDirection = true;
    private float sniffDragSwipeWScaleAmt = 1;
    private int sniffDragSwipeScaleTimes = 1;
    private const float sniffDragSwipeScaleStep = 0.04F;

    private bool sniffDestroyScaleDirection = true;
    private float sniffDestroyScaleAmt = 1;
    private int sniffDestroyScaleTimes = 1;
    private const float sniffDestroyScaleStep = 1.16F;

    private bool sniffHintFlag;
    private int sniffHintTimes;
    private int maxSniffHintTimes;
    private int sniffHintFrameIndex;

    /// <summary>
    /// Hint timing values: 30 frames, an offset of 8 and a gap of 3 frames. sniffHintDirection
    /// starts at 4.
    /// </summary>
    private const int SNIFF_HINT_FRAME = 30;
    private const int SNIFF_HINT_OFFSET = 8;
    private const int SNIFF_HINT_FRAME_GAP = 3;
    private int sniffHintDirection = 4;

    private int shakeSniffIndex;
    /// <summary>
    /// The shake lasts 80 frames with a scale step of 0.001.
    /// </summary>
    private const int SNIFF_SHAKE_FRAME_COUNT = 80;
    private const float SNIFF_SHAKE_SCALE_STEP = 0.001f;

    private bool _press;
    private Vector3 _touchStartPosition;

    /// <summary>
    /// These codes are numbered differently from ARROW_MOVE_* and SELECTED_*. Here UP is 1, while
    /// in those sets LEFT is 1, so a value from one set cannot be passed as another without mapping
    /// it.
    /// </summary>
    public const int TOUCH_DIRECTION_NONE = 0;
    public const int TOUCH_DIRECTION_UP = 1;
    public const int TOUCH_DIRECTION_DOWN = 2;
    public const int TOUCH_DIRECTION_LEFT = 3;
    public const int TOUCH_DIRECTION_RIGHT = 4;

    private int _backupDragDirection;

    private UILabel _label;
    private UISprite _foregroundSprite;

    /// <summary>
    /// Power codes 0 to 9. Each nonzero code has a matching bool flag below, from _powerBomb to
    /// _powerDestroyAll.
    /// </summary>
    public const int POWER_NONE = 0;
    public const int POWER_BOMB = 1;
    public const int POWER_DESTROY_ROW = 2;
    public const int POWER_DESTROY_COLUM = 3;
    public const int POWER_DESTROY_CROSS = 4;
    public const int POWER_DESTROY_THIS_TYPE = 5;
    public const int POWER_BOMB5 = 6;
    public const int POWER_LIGHT = 7;
    public const int POWER_BUTTERFLY = 8;
    public const int POWER_DESTROY_ALL = 9;

    private bool _powerBomb;
    private bool _powerBomb5;
    private bool _powerButterFly;
    private bool _powerDestroyRow;
    private bool _powerDestroyColum;
    private bool _powerDestroyCross;
    private bool _powerDestroyThisType;
    private bool _powerLight;
    private bool _powerDestroyAll;

    private GameObject _cubePowerObject;
    public GameObject _powerBombPrefab;
    public GameObject _powerDestroyRowPrefab;
    public GameObject _powerDestroyColumPrefab;
    public GameObject _powerDestroyThisTypePrefab;

    private bool _selected;
    private int _selectedType;

    /// <summary>
    /// Selection directions: the four sides (1 to 4), then the four diagonals (5 to 8).
    /// </summary>
    private const int SELECTED_NONE = 0;
    private const int SELECTED_LEFT = 1;
    private const int SELECTED_RIGHT = 2;
    private const int SELECTED_UP = 3;
    private const int SELECTED_DOWN = 4;
    private const int SELECTED_LEFTUP = 5;
    private const int SELECTED_LEFTDOWN = 6;
    private const int SELECTED_RIGHTUP = 7;
    private const int SELECTED_RIGHTDOWN = 8;

    private bool _cubeDragging;

    /// <summary>
    /// Growth rate per second, because it is multiplied by Time.deltaTime. 0.6 per second takes the
    /// scale from 1.0 past the 1.1 limit in about 0.17 seconds, which is about 10 frames at 60
    /// frames per second.
    /// </summary>
    private const float CUBE_DRAGGING_HIGHLIGHT_SCALE_STEP = 6.0f / 10;

    private const float CUBE_DRAGGING_HIGHLIGHT_SCALE_MAX = 1.1F;

    private bool _cubeDragScaleUp;

    private bool _cubeDragScaleDown;

    public bool CubeDragging { 
        get {
            return _cubeDragging;
        }
        // An unchanged value returns at once, so the highlight is not rebuilt and an animation in
        // progress is not restarted. Setting true starts the scale-up, adds the highlight ring and
        // removes the focus cover. Setting false starts the scale-down and removes the ring. The
        // scale flags do nothing until UpdateDragHighlightScale runs.
        set {
            if (_cubeDragging == value){

                return;
            }

            _cubeDragging = value;

            if (_cubeDragging){
                _cubeDragScaleUp = true;
                _cubeDragScaleDown = false;
                ShowHightlight();
                HideDragFocus();
            }else{
                _cubeDragScaleUp = false;
                _cubeDragScaleDown = true;
                HideHighlight();
            }
        }
    }

    public const float POWER_DIRECTION_TWEEN_TIME = 0.6F;
    private bool _matchRowFlag;
    private bool _matchColumFlag;

    public bool MatchRowFlag { 
        get {
            return _matchRowFlag;
        } 
        // Writes are ignored unless IsDestroying() is true, so this flag can only change while the
        // cube is being destroyed. Outside that phase, a caller setting it sees no effect.
        set {
            if (!IsDestroying()){

                return;
            }

            _matchRowFlag = value;
        }
    }
    
    public bool MatchColumFlag { 
        get {
            return _matchColumFlag;
        } 
        // Same gate as MatchRowFlag: the column flag can only change while IsDestroying() is true.
        set {
            if (!IsDestroying()){

                return;
            }

            _matchColumFlag = value;
        }
    }

    private UISprite _outputNumSprite;
    private bool _powerSpriteFlag;

    private bool _covered;

    public const int CUBE_POWER_DIRECTION_LR = 1;
    public const int CUBE_POWER_DIRECTION_UD = 2;

    public GameObject _cubePowerObjEx;

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame. Within the same frame the child can
    /// still be found, so ShowDragFocus called right after this returns early without making a new
    /// cover.
    /// </summary>
    public void HideDragFocus(){

        if (transform.Find("CubeFocusCover") == null){
            return;
        }

        Destroy(transform.Find("CubeFocusCover").gameObject);
    }

    /// <summary>
    /// While dragging, the cover is removed instead of shown. Otherwise the highlight ring is
    /// removed, and an existing cover is kept as is, so a cube never holds two covers. The child
    /// name set below is what HideDragFocus searches for, so the two must match.
    /// </summary>
    public void ShowDragFocus(){

        if (CubeDragging){
            HideDragFocus();
            return;
        }

        HideHighlight();

        if (transform.Find("CubeFocusCover") != null){

            return;
        }

        GameObject obj = (GameObject)Instantiate(FruitChainPrefab);

        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        // Sizes the cover to one tile's width and height, taken from GameEngine's tileWidth and
        // tileHeight.
        obj.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1.0f);
        obj.name = "CubeFocusCover";
        
        UISprite comp = obj.GetComponent(typeof(UISprite)) as UISprite;
        comp.spriteName = "CubeFocusCover";
        // Depth 200 draws the cover above the highlight ring, which uses depth 0. The black colour
        // at 0.3 alpha darkens the cube without hiding it.
        comp.depth = 200;
        comp.color = new Color(0, 0, 0, 0.3f);
    }

    public void SetPowerDirection(int direction){
    }

    public void ResetPowerDirection(){
    }

    public void ShowHint(){
        SniffSelectJump ();
    }

    /// <summary>
    /// Creates the ring only if the "CubeHightlight" child does not exist yet. The ring is 10 units
    /// larger than the tile in each direction so it shows around the cube's edge. HideHighlight
    /// looks the ring up by this exact name.
    /// </summary>
    public void ShowHightlight(){

        if (transform.Find("CubeHightlight") != null){

            return;
        }

        GameObject obj = (GameObject)Instantiate(FruitChainPrefab);

        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth + 10, GameEngine.GetInstance().tileHeight + 10, 1.0f);
        obj.name = "CubeHightlight";
        
        UISprite comp = obj.GetComponent(typeof(UISprite)) as UISprite;
        comp.spriteName = "CubeHighlight";
        comp.alpha = 0.8f;
        comp.depth = 0;
        
        // Adds a RotateMyself component to the ring with speed set to 45.
        RotateMyself rm = obj.AddComponent<RotateMyself>();
        rm.speed = 45;
    }

    public void HideHighlight(){

        if (transform.Find("CubeHightlight") == null){
            return;
        }

        Destroy(transform.Find("CubeHightlight").gameObject);
    }

    /// <summary>
    /// Must be called every frame, because it advances the animation whose flags the CubeDragging
    /// setter raises. The scale-up branch is checked first. On the way up the value is not clamped,
    /// so it may end slightly above 1.1. On the way down it is snapped to exactly 1. The z scale is
    /// always written as 1.
    /// </summary>
    public void UpdateDragHighlightScale(){

        if (_cubeDragScaleUp){
            // At 60 frames per second, deltaTime is about 0.0167, so each frame adds about 0.01 to
            // x and y.
            transform.localScale = new Vector3(transform.localScale.x + CUBE_DRAGGING_HIGHLIGHT_SCALE_STEP * Time.deltaTime, 
                                               transform.localScale.y + CUBE_DRAGGING_HIGHLIGHT_SCALE_STEP * Time.deltaTime, 1);
            if (transform.localScale.x > CUBE_DRAGGING_HIGHLIGHT_SCALE_MAX){

                _cubeDragScaleUp = false;
            }
        }else if (_cubeDragScaleDown){

            transform.localScale = new Vector3(transform.localScale.x - CUBE_DRAGGING_HIGHLIGHT_SCALE_STEP * Time.deltaTime, 
                                               transform.localScale.y - CUBE_DRAGGING_HIGHLIGHT_SCALE_STEP * Time.deltaTime, 1);

            if (transform.localScale.x < 1){

                _cubeDragScaleDown = false;
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    public void OutputUpdate(){
    }

    /// <summary>
    /// Plain storage. Unlike OutputNum, it has no clamp and no filtering.
    /// </summary>
    public int PendingOutput { 
        get {
            return _pendingOutput;
        }
        set {
            _pendingOutput = value;
        }
    }

    public int OutputNum {
        get {

            // Chained and musked cubes report 0, even though the setter stores 1 for them.
            if (IsChained()){

                return 0;
            }

            if (IsMusked()){

                return 0;
            }

            return _outputNum;
        }
        set{

            // Writes are dropped while the cube is selected, being destroyed, or waiting to become
            // a power cube. In those states the old count stays.
            if(_selected || IsDestroying()){
                return;
            }

            if (PowerToBeFlag){

                return;
            }

            _outputNum = value;
            
            // Only the upper bound is clamped. 12 becomes 9, but 0 or a negative value is stored
            // unchanged and hides the sprite below.
            if (_outputNum > 9){
                _outputNum = 9;
            }

            // These special cube kinds always produce exactly one, whatever value was written.
            if (IsMushroomCube() || IsFlowerCube() || IsFoamCubeFix() || IsFoamCube() || IsWasherCube() || 
                IsSoapCube() || IsCandyBoxCube() || IsCandyPotCube() || IsBallCube() || IsBallSpotCube() ||
                IsPiggyCube() || IsUFOCube() || IsHatCube() || IsWindmillCube() || 
                IsEggyCube() || IsEggyPotCube() || IsBowlingCubeAll () || IsPanCubeAll () || IsBearCubeAll()){

                _outputNum = 1;
            }

            if (IsChained()){

                _outputNum = 1;
            }

            if (IsMusked()){

                _outputNum = 1;
            }

            // Without an output sprite the value is still stored, but no sniff animation runs.
            if (_outputNumSprite == null){

                return;
            }

            if (_outputNum > 1){
                SniffOutputIncrease ();
            }

            // The "+N" sprite appears only when the count is above 1, the cube type is part of the
            // stage's gather goals, and the cube is neither trapped nor a power cube. For example,
            // writing 3 to such a cube sets the sprite to "+3". Any other case hides the sprite.
            if (_outputNum > 1 && StageManager.GetInstance().CubeTypeInGather(_type) && !Trapped && !IsPowerCube()){

                _outputNumSprite.gameObject.SetActive(true);

                _outputNumSprite.alpha = 1;
                _outputNumSprite.spriteName = "+" + _outputNum.ToString();
            }else{

                _outputNumSprite.alpha = 0;
                _outputNumSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the "+N" sprite the same way as the setter's else branch, without changing the stored
    /// count.
    /// </summary>
    public void HideOutputNum(){

        if (_outputNumSprite != null){

            _outputNumSprite.alpha = 0;
            _outputNumSprite.gameObject.active = false;
        }
    }

    public bool PowerSpriteFlag { 
        get {
            return _powerSpriteFlag;
        } 
        set {
            _powerSpriteFlag = value;
        }
    }

    /// <summary>
    /// Sets the covered state without touching the background sprite, unlike Covered.
    /// </summary>
    public bool CoveredEx { 
        get {
            return _covered;
        } 
        set {
            _covered = value;
        }
    }
    
    public bool Covered { 
        get {
            return _covered;
        } 
        set {
            _covered = value;

            // Expects a child named "Background" with a UISprite.
            UISprite bg = transform.Find("Background").GetComponent(typeof(UISprite)) as UISprite;

            // A covered cube is tinted dark grey at full opacity.
            if (_covered)
            {
                if (bg == null) {
                    Debug.Log("Sprite null [" + _xCo + "," + _yCo + "]");
                }

                bg.color = new Color(0.3f, 0.3f, 0.3f, 1);
            }
            else
            {
                // When uncovered, the white tint is restored only if the background is visible. A
                // background at alpha 0 stays hidden, while a partly transparent one becomes fully
                // opaque, because the new colour has alpha 1.
                if(bg.alpha > 0)                

                {
                    bg.color = new Color(1, 1, 1, 1.0f);
                }

            }
        }
    }

    private UISprite _cubeLine;

    public void NotifyCubePowerGen(GameObject cubeObj, int direct){
        // A cube whose _type is above 7 destroys the object it was given and leaves its own state
        // unchanged.
        if (_type > 7)
        {
            Destroy (cubeObj);
            return;
        }
        // Stores the object and direction, then re-applies the current type and selection through
        // SetCubeType. The call runs after both fields are set.
        _cubePowerObjEx = cubeObj;
        _cubePowerDirection = direct;

        SetCubeType (_type, _selected);

        return;
    }

    private bool _trapped;

    /// <summary>
    /// Current and target trapped credit are kept separately, together with a filled sprite and a
    /// label.
    /// </summary>
    private int _trappedCredit;

    private int _targetTrappedCredit;

    private UIFilledSprite _trappedFillSprite;

    private UILabel _trappedLabel;

    public const int TRAPPED_TYPE_1 = 1;
    public const int TRAPPED_TYPE_IN_MUD = 2; // 果泥

    private UILabel testLabel;

    private bool testCube;

    private UISprite _piggySprite;

    private const int PIGGY_ROTATE_SPEED = 90;

    private GameObject _windmillWrapperObj;

    private UISprite _windmillSec1;
    private UISprite _windmillSec2;
    private UISprite _windmillSec3;
    private UISprite _windmillSec4;
    private UISprite _windmillSec5_1;
    private UISprite _windmillSec5_2;
    private UISprite _windmillSec6;

    private UISprite _windmillBall;

    private Quaternion _windmillOrigRotation;

    private bool  _windmillSec1Flag;
    private bool _windmillSec2Flag;
    private bool _windmillSec3Flag;
    private bool _windmillSec4Flag;
    private bool _windmillSec5Flag;
    private bool _windmillSec6Flag;

    private const float WINDMILL_ROTATE_MIN_SPEED = 40.0f;
    private const float WINDMILL_ROTATE_MAX_SPEED = 500.0f;
    private const float WINDMILL_ROTATE_MINUSE_ACC = 200;
    private const float WINDMILL_ALPHA_MINUSE_ACC = 0.8f;

    private UISprite _eggyPotBg;

    private UISprite _eggyEgg1;
    private UISprite _eggyEgg2;
    private UISprite _eggyEgg3;

    private Vector3 _eggyEggOrigPosition1;
    private Vector3 _eggyEggOrigPosition2;
    private Vector3 _eggyEggOrigPosition3;

    /// <summary>
    /// Evaluates to 0.6.
    /// </summary>
    private const float EGGY_VIBORATE_GAP = 6 * 0.1f;

    private UISprite _ballSpotSprite;

    private Quaternion _ballSpotOrigRotation;

    private bool _ballScaleDirectionFlag;

    private const float BALL_SPOT_SCALE_TWEEN_TIME = 0.2f;

    private const int BALL_SPOT_ROTATE_SPEED = 360;

    /// <summary>
    /// Scale values 10, 20, 10, 20, 40 and 50.
    /// </summary>
    private const int BALL_SPOT_SCALE_1 = 10;
    private const int BALL_SPOT_SCALE_2 = 20;
    private const int BALL_SPOT_SCALE_3 = 10;
    private const int BALL_SPOT_SCALE_4 = 20;
    private const int BALL_SPOT_SCALE_5 = 40;
    private const int BALL_SPOT_SCALE_6 = 50;

    private UISprite _washerSprite;

    /// <summary>
    /// Ranges for the washer: 3 births, speeds 1000 and 2000, and values 2 and 4.
    /// </summary>
    private const int WASHER_BIRTH_NUM = 3;

    private const int WASHER_SPEED_1 = 1000;
    private const int WASHER_SPEED_2 = 2000;

    private const int WASHER_FIBORATE_1 = 2;
    private const int WASHER_FIBORATE_2 = 4;

    private Quaternion _washerOrigRotation;

    private int _bowlingFrameIndex;
    private bool _bowlingShakeFlag;

    private const int BOWLING_SHAKE_FRAME_COUNT = 60;
    private const int BOWLING_SHAKE_FRAME_GAP = 3;

    private float _bowlingShakeGap;

    private const float BOWLING_SHAKE_ACC = 1.0f;
    private const float BOWLING_SHAKE_BG_GAP = 2.0f;
    private const float BOWLING_SHAKE_BALL_GAP = 1.0f;
    private const float BOWLING_SHAKE_BALL_ROTATE_GAP = 2.0f;

    /// <summary>
    /// These arrays have no initializer, so they stay null until assigned. They are sized by
    /// BOWLING_BALL_COUNT, which is 10.
    /// </summary>
    private UISprite[] _bowlingBallSprites;
    private const int BOWLING_BALL_COUNT = 10;

    private Vector3 _bowlingOrigPosition;
    private Vector3[] _bowlingBallOrigPosition;

    private Quaternion _bowlingBallOrigRotation;

    private GameCube _panBaseCube;
    private int _panFrameIndex;
    private bool _panShakeFlag;
    
    private const int PAN_SHAKE_FRAME_COUNT = 90;
    private const int PAN_SHAKE_FRAME_GAP = 3;
    
    private float _panShakeGap;
    
    private const float PAN_SHAKE_ACC = 1.0f;
    private const float PAN_SHAKE_BG_GAP = 2.0f;
    private const float PAN_SHAKE_BALL_GAP = 1.0f;
    private const float PAN_SHAKE_BALL_ROTATE_GAP = 2.0f;
    
    /// <summary>
    /// Pan arrays follow the bowling layout, sized by PAN_BALL_COUNT (6). They also stay null until
    /// assigned.
    /// </summary>
    private UISprite[] _panSprites;
    private const int PAN_BALL_COUNT = 6;
    
    private Vector3 _panOrigPosition;
    private Vector3[] _panBallOrigPosition;
    
    private GameCube _bearBaseCube;
    private int _bearFrameIndex;
    private bool _bearShakeFlag;

    /// <summary>
    /// The bear shake lasts 75 frames in steps of 2 frames, shorter than the pan's 90 frames in
    /// steps of 3.
    /// </summary>
    private const int BEAR_SHAKE_FRAME_COUNT = 75;
    private const int BEAR_SHAKE_FRAME_GAP = 2;

    private float _bearShakeGap;

    private const float BEAR_SHAKE_ACC = 1.0f;

    private Vector3 _bearOrigPosition;

    private const float BEAR_SHAKE_GAP = 2f;

    private const float BEAR_BAR_ALPHA_SPEED = 0.1f;

    /// <summary>
    /// Four background and foreground life-bar pairs, numbered 1 to 4. Their alpha changes by 0.1
    /// per step.
    /// </summary>
    private UISprite _bearLifeBarBg_1;
    private UISprite _bearLifeBarFg_1;
    private UISprite _bearLifeBarBg_2;
    private UISprite _bearLifeBarFg_2;
    private UISprite _bearLifeBarBg_3;
    private UISprite _bearLifeBarFg_3;
    private UISprite _bearLifeBarBg_4;
    private UISprite _bearLifeBarFg_4;

    private const int BEAR_ATTACK_COUNTER = 3;

    UISprite _cubeBackgroundSprite;

    /// <summary>
    /// Split animation values: an alpha step of 0.04, and a scale step of 1.01 with a maximum of
    /// 1.1.
    /// </summary>
    private const float SPLIT_ALPHA_STEP = 0.04f;

    private const float SPLIT_SCALE_STEP = 1.01f;
    private const float SPLIT_SCALE_MAX = 1.1f;
    
    private bool _piggyTarget;
    private bool _pumpkinTarget;

    public GameObject cubeLinePrefab;

    private GameCube _lastEggScript;
    
    public int DragCurrentX
    {
        get {
            return _dragCurrentX;
        }
        set {
            _dragCurrentX = value;
        }   
    }
    
    public int DragCurrentY
    {
        get {
            return _dragCurrentY;
        }
        set {
            _dragCurrentY = value;
        }   
    }

    private const float BLOCK_FALL_ROTATE_SPEED = 480f;

    private bool _backupedPos;

    /// <summary>
    /// Move type codes. Zero is no move, and the two move kinds last 26 and 50 frames.
    /// </summary>
    private int _muskMoveType;
    public const int MUSK_MOVE_NONE = 0;
    public const int MUSK_MOVE_NORMAL = 1;
    public const int MUSK_MOVE_D = 2;
    
    private int _muskMoveFrameIndex;
    public const int MUSK_MOVE_FRAME_NORMAL = 26;
    public const int MUSK_MOVE_FRAME_D = 50;
    public const float MUSK_D_MOVE_OFFSET_FACTOR = 1f;

    private UISprite _muskSprite;

    /// <summary>
    /// Starts with left-right movement, code 1. Up-down is code 2.
    /// </summary>
    private int _muskMoveDirection = MUSK_MOVE_DIRECTION_LEFTRIGHT;
    public const int MUSK_MOVE_DIRECTION_LEFTRIGHT = 1;
    public const int MUSK_MOVE_DIRECTION_UPDOWN = 2;

    private Quaternion _muskOrigRotation;

    private bool _flowerRotating;
    
    private const float FLOWER_ROATE_STEP = 300;

    /// <summary>
    /// The flower rotation runs at most 30 frames, with a step of 300.
    /// </summary>
    private const int FLOWER_ROTATE_FRAME_MAX = 30;
    private int _flowerRotateFrameIndex;

    private Quaternion origRotation;

    private int _bombCounter;
    private UILabel _bombCounterLabel;

    private bool _bombLabelDownFlag;
    private bool _bombLabelUpFlag;

    /// <summary>
    /// The bomb label alpha moves 0.08 per step, up or down as set by the two flags above.
    /// </summary>
    private const float BOMB_LABEL_ALPHA_STEP = 0.08f;

    private bool _eggGrowFlag;

    private int _eggBulletNum;

    /// <summary>
    /// Chain kinds: 1 to 5 are plain levels, 6 is honey, and 7 to 9 are the three cloud levels.
    /// OutputNum treats any chained cube as producing nothing.
    /// </summary>
    public const int CHAIN_NONE = 0;
    public const int CHAIN_1 = 1;
    public const int CHAIN_2 = 2;
    public const int CHAIN_3 = 3;
    public const int CHAIN_4 = 4;
    public const int CHAIN_5 = 5;
    public const int CHAIN_HONEY = 6;
    public const int CHAIN_CLOUD_1 = 7;
    public const int CHAIN_CLOUD_2 = 8;
    public const int CHAIN_CLOUD_3 = 9;
    private int chainType = CHAIN_NONE;

    /// <summary>
    /// Musk kinds: 1 to 3 are levels, 4 is D (the kind with the longer 50-frame move), and 5 is
    /// spread ice. OutputNum treats any musked cube as producing nothing.
    /// </summary>
    public const int MUSK_NONE = 0;
    public const int MUSK_1 = 1;
    public const int MUSK_2 = 2;
    public const int MUSK_3 = 3;
    public const int MUSK_D = 4;
    public const int MUSK_SPREAD_ICE = 5;

    private const float MUSK_ALPHA_SPEED = 2.5f;

    private const float X_MOVE_SPEED_FACTOR = 1F;
    
    private bool _fruitsDragFlag;
    private bool _fruitsMoveFlag;
    
    private int muskType;
    private bool _trappedFill;
    private bool haveDestroyed;

    private int destroyedTimesThisRound;
    
    /// <summary>
    /// A diamond gather waits 12 frames, counted in _pendingDiamondFrameIndex.
    /// </summary>
    private bool _pendingDiamondGather;
    private int _pendingDiamondFrameIndex;
    private const int DIAMOND_GATHER_PENDING_FRAMES = 12;
    
    private bool _splitting;
    
    private bool powerTargeted;
    
    private bool ballTargeted;
    
    private bool butterflyTargeted;
    
    private ButterFlyBulletScript butterflyScript;
    
    private bool haveDestroyedByPower;
    
    private bool haveDestroyedBySuperPower;
    
    private bool powerFruitsLiveOneStepFlag;
    
    private bool _pendingSlide;
    
    /// <summary>
    /// Both tween times are 0.3.
    /// </summary>
    public const float REINIT_TWEEN_TIME = 0.3F;
    public const float NEW_REINIT_TWEEN_TIME = 0.3F;
    
    private int _pendingSlideFrameIndex;
    
    private int _pendingSlideX;
    private int _pendingSlideY;
    
    private bool _colorTypeChanging;
    
    private bool _colorTypeChangingDownFlag;
    
    private bool _colorTypeChangedFlag;
    
    private const float ALPHA_STEP_COLOR_TYPE = 0.1F;
    
    private GameObject _diamondLightRing;
    
    private int _liveLives;

    private UISprite _spreadIceSprite;

    /// <summary>
    /// _powerFlag and _powerToBeFlag are separate states. While PowerToBeFlag is true, writes to
    /// OutputNum are ignored.
    /// </summary>
    private bool _powerFlag;
    private bool _powerToBeFlag;

    private int _powerToBeType;
    private int _powerToBeBulletNum;

    /// <summary>
    /// Bomb arrow values run between 70 and 88, with a 140-frame total. Row arrow positions run
    /// between 32 and 42, with a 120-frame total.
    /// </summary>
    private const int POWER_BOMB_ARROW_END_SCALE = 88;
    private const int POWER_BOMB_ARROW_START_SCALE = 70;
    private const int POWER_BOMB_SNIFF_FRAME_TOTAL = 140;

    private const int POWER_ROW_ARROW_END_POS = 42;
    private const int POWER_ROW_ARROW_START_POS = 32;
    private const int POWER_ROW_SNIFF_FRAME_TOTAL = 120;

    private UISprite _powerRowArrow1;
    private UISprite _powerRowArrow2;
    private UISprite _powerColumArrow1;
    private UISprite _powerColumArrow2;

    private UISprite _powerBombArrow1;
    private UISprite _powerBombArrow2;

    private UISprite _powerLight1;
    private UISprite _powerLight2;

    private UISprite _powerSuperCircle1;
    private UISprite _powerSuperCircle2;

    private UISprite _powerCubeLight;

    private GameObject _powerLightingEffect;

    public const int POWER_TIPS_FRAME_COUNT = 100;

    private bool _powerTipsFlag;

    private GameCube _powerTipsTargetCube;
    private int _powerTipsTargetBlockNum;

    private UISprite _powerTipsSprite;
    private int _powerTipsType;

    private bool _powerTipsAlphaIncreaseFlag = true;

    /// <summary>
    /// Tip alpha stays between 0.05 and 0.6. The hide speed is 1.5 against a show speed of 0.7, so
    /// hiding is about twice as fast as showing.
    /// </summary>
    private const float POWER_TIPS_SHOW_ALPHA_MIN = 0.05f;
    private const float POWER_TIPS_SHOW_ALPHA_MAX = 0.6f;
    private const float POWER_TIPS_SHOW_ALPHA_SPEED = 0.7f;
    
    private const float POWER_TIPS_HIDE_ALPHA_SPEED = 1.5f;
    
    /// <summary>
    /// The tip sprite is 50 in size. It sits at y = -5, with a horizontal gap of 5.
    /// </summary>
    private const int POWER_TIPES_SPRITE_SIZE = 50;
    
    private const float POWER_TIPS_SPRITE_POS_Y = -5f;
    
    private const float POWER_TIPS_SPRITE_POS_X_GAP = 5f;
}
