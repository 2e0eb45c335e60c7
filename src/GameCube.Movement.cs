using UnityEngine;

// Moving on the board, touches, and the small per-frame animations.
public partial class GameCube : MonoBehaviour {

    private const int MOVE_NORMAL = 0;
    private const int MOVE_SWITCH = 1;
    private const int MOVE_SLOW = 2;
    private const int MOVE_ARROW = 3;
    private const int MOVE_VOLUTION = 4;
    private const int MOVE_JUMP = 5;
    private int _moveKind;

    // A finger has to travel this far before the drag counts as a swap.
    private const float DRAG_MIN_DISTANCE = 20f;
    private Vector2 _dragAmount;

    void Start() {
        if (_cubeBackgroundSprite == null && transform.Find("Background") != null) {
            _cubeBackgroundSprite = transform.Find("Background").GetComponent(typeof(UISprite)) as UISprite;
        }
        origRotation = transform.localRotation;

        // The "+N" badge of a fruit that counts more than once, hidden until OutputNum rises.
        GameObject num = transform.Find("OutputNum") != null ? transform.Find("OutputNum").gameObject : (GameObject)Instantiate(FruitChainPrefab);
        num.name = "OutputNum";
        num.transform.parent = transform;
        num.transform.localPosition = new Vector3(GameEngine.GetInstance().tileWidth / 4, -GameEngine.GetInstance().tileHeight / 4, -2);
        num.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth / 2, GameEngine.GetInstance().tileHeight / 2, 1);
        _outputNumSprite = num.GetComponent(typeof(UISprite)) as UISprite;
        _outputNumSprite.depth = 30;
        HideOutputNum();
    }

    void Update() {
        if (_reinitFlying) {
            UpdateReinitFly();
        } else if (_moving) {
            UpdateMove();
        }

        if (_pendingDestroy) {
            _pendingDestroyFrameCount--;
            if (_pendingDestroyFrameCount <= 0) {
                StartDestroying();
            }
        } else if (_destroying) {
            UpdateDestroying();
        }

        if (_muskMoveType != MUSK_MOVE_NONE) {
            UpdateMuskMove();
        }

        if (_powerFlag) {
            // The power sprite pulses a little every few frames.
            _powerFrameIndex++;
            if (_powerFrameIndex % POWER_FRAME_GAP == 0 && transform.Find("powerSPriTe") != null) {
                float s = 1 + 0.05f * Mathf.Sin(_powerFrameIndex * 0.2f);
                transform.Find("powerSPriTe").localScale = new Vector3(GameEngine.GetInstance().tileWidth * s, GameEngine.GetInstance().tileHeight * s, 1);
            }
        }

        UpdateSniff();
        UpdateDragHighlightScale();
        UpdatePowerTips();
    }

    /////////////////////////// moves ///////////////////////////

    private void BeginMove(int kind, float speedFactor) {
        _moveKind = kind;
        _speedFactor = speedFactor;
        _moving = true;

        // The board's cube map follows the cube to the cell it heads for; _lastXTemp is where the
        // map had it before.
        GameEngine.GetInstance().NotifyMoveCubes(_lastXTemp, _lastYTemp, gameObject, _type, _xCo, _yCo);
        _lastXTemp = _xCo;
        _lastYTemp = _yCo;
    }

    /// <summary>
    /// Falls or slides to the cell set with SetGameCoordinate.
    /// </summary>
    public void StartMove(float speedFactor = 1f) {
        BeginMove(MOVE_NORMAL, speedFactor);
    }

    // One half of a swap made by the player (or the swap back).
    public void StartMoveSwitch() {
        BeginMove(MOVE_SWITCH, 1f);
    }

    // A gentle slide back into the own cell, after the cube was shown somewhere else.
    public void StartMoveSlow() {
        BeginMove(MOVE_SLOW, 0.3f);
    }

    /// <summary>
    /// Carried one cell by a conveyor arrow: 1 left, 2 right, 3 up, 4 down. A cube leaving the
    /// belt at its end comes in again at the belt's start.
    /// </summary>
    public void StartMoveArrow(int direction, float speedFactor) {
        _arrowMovingDirection = direction;
        _arrowMovingHalfFlag = false;
        Vector3 step = ArrowStep(direction);
        _arrowMovingHalfPos = transform.localPosition + step * 0.5f;
        GameEngine.GetInstance().CubeArrowMovingNum++;
        BeginMove(MOVE_ARROW, speedFactor);
    }

    private Vector3 ArrowStep(int direction) {
        float w = GameEngine.GetInstance().tileWidth;
        float h = GameEngine.GetInstance().tileHeight;
        switch (direction) {
        case ARROW_MOVE_LEFT: return new Vector3(-w, 0, 0);
        case ARROW_MOVE_RIGHT: return new Vector3(w, 0, 0);
        case ARROW_MOVE_UP: return new Vector3(0, h, 0);
        case ARROW_MOVE_DOWN: return new Vector3(0, -h, 0);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Goes through a volution portal: down to p1 at the exit edge, then on from p2 at the
    /// entrance edge of the target cell.
    /// </summary>
    public void StartMoveVolution(int direction, Vector3 p1, Vector3 p2) {
        volutionP1 = p1;
        volutionP2 = p2;
        _volutionMovingFlag = true;
        _volutionHalfFlag = false;
        _falling = true;
        BeginMove(MOVE_VOLUTION, 1f);
    }

    // The engine has emptied the cell below; the cube drops into it.
    public void FallOneLevel() {
        SetGameCoordinate(_xCo - 1, _yCo);
        _falling = true;
    }

    public void FallNLevel(int n) {
        SetGameCoordinate(_xCo - n, _yCo);
        _falling = true;
        StartMove(1f);
    }

    public bool IsMoving() {
        return _moving || _reinitFlying;
    }

    public bool IsFalling() {
        return _falling;
    }

    // Steps one axis toward its target without passing it.
    private static float StepTo(float from, float to, float step) {
        if (Mathf.Abs(to - from) <= step) {
            return to;
        }
        return from < to ? from + step : from - step;
    }

    private bool StepToward(Vector3 des, float step) {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(StepTo(p.x, des.x, step), StepTo(p.y, des.y, step), des.z);
        return transform.localPosition.x == des.x && transform.localPosition.y == des.y;
    }

    private void UpdateMove() {
        float step;
        if (_moveKind == MOVE_NORMAL || _moveKind == MOVE_VOLUTION) {
            step = GameEngine.GetInstance().GetCubeFallSpeed() * Time.deltaTime * _speedFactor;
        } else {
            step = GameEngine.GetInstance().GetCubeMoveSpeed() * _speedFactor;
        }

        Vector3 des = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);

        if (_moveKind == MOVE_ARROW && !_arrowMovingHalfFlag) {
            if (!StepToward(_arrowMovingHalfPos, step)) {
                return;
            }
            _arrowMovingHalfFlag = true;
            // Off the end of the belt: come in again half a cell before the target.
            if (Vector3.Distance(transform.localPosition, des) > GameEngine.GetInstance().tileWidth) {
                transform.localPosition = des - ArrowStep(_arrowMovingDirection) * 0.5f;
            }
            return;
        }

        if (_moveKind == MOVE_VOLUTION && !_volutionHalfFlag) {
            if (!StepToward(volutionP1, step)) {
                return;
            }
            _volutionHalfFlag = true;
            transform.localPosition = volutionP2;
            return;
        }

        if (StepToward(des, step)) {
            MoveArrived();
        }
    }

    /// <summary>
    /// The cube stands on its cell: the board takes it in at that cell, and each kind of move
    /// tells the engine what it waits for.
    /// </summary>
    private void MoveArrived() {
        int kind = _moveKind;
        bool fell = _falling;
        _moving = false;
        _falling = false;
        _volutionMovingFlag = false;
        _lastCOX = _xCo;
        _lastCOY = _yCo;

        GameEngine.GetInstance().NotifyCubeReinitAtPosition(_xCo, _yCo, _type, gameObject);

        switch (kind) {
        case MOVE_SWITCH:
            // Each half of a swap reports here once it stands on its new cell (already taken in
            // by NotifyCubeReinitAtPosition above); with both in, the engine checks the pair for
            // a match or swaps it back (ReSwitch) and ends _switching.
            GameEngine.GetInstance().NotifyCubeSwitchFinished(_xCo, _yCo, this);
            break;
        case MOVE_ARROW:
            GameEngine.GetInstance().CubeArrowMovingNum--;
            GameEngine.GetInstance().NotifyCubeArrowMoveFinish(_xCo, _yCo, this);
            break;
        default:
            if (fell) {
                SniffFallJump();
                // A cell below may still be empty (a blank it fell into): the engine refills
                // empty cells once the board settles.
                GameEngine.GetInstance().NotifyCubeArrowMoveFinish(_xCo, _yCo, this);
            }
            if (IsDiamondCube()) {
                GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
            }
            GameEngine.GetInstance().NotifyPendingCheckIfCanSwitch();
            break;
        }
    }

    /// <summary>
    /// Reshuffle: flies to the new cell in REINIT_FLY_FRAMES frames and lands there.
    /// </summary>
    public void StartReinitFly() {
        _reinitFlying = true;
        _reinitFlyFrameIndex = 0;
        lastPosition = transform.localPosition;
        GameEngine.GetInstance().NotifyMoveCubes(_lastXTemp, _lastYTemp, gameObject, _type, _xCo, _yCo);
        _lastXTemp = _xCo;
        _lastYTemp = _yCo;
    }

    public bool IsReinitFlying() {
        return _reinitFlying;
    }

    private void UpdateReinitFly() {
        _reinitFlyFrameIndex++;
        Vector3 des = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);
        transform.localPosition = Vector3.Lerp(lastPosition, des, (float)_reinitFlyFrameIndex / REINIT_FLY_FRAMES);
        if (_reinitFlyFrameIndex >= REINIT_FLY_FRAMES) {
            transform.localPosition = des;
            _reinitFlying = false;
            _lastCOX = _xCo;
            _lastCOY = _yCo;
            GameEngine.GetInstance().NotifyCubeReinitAtPosition(_xCo, _yCo, _type, gameObject);
        }
    }

    /// <summary>
    /// The piggy jumps onto the target cell and the fruit there takes the piggy's place.
    /// </summary>
    public void JumpPiggyToCube(GameCube target) {
        int tx = target.GetCOX();
        int ty = target.GetCOY();
        target.PiggyTarget = false;
        target.SetGameCoordinate(_xCo, _yCo);
        SetGameCoordinate(tx, ty);
        target.StartMove(1f);
        BeginMove(MOVE_JUMP, 1f);
        SniffSelectJump();
    }

    /////////////////////////// touches ///////////////////////////

    // NGUI sends these to the cube under the finger.
    void OnPress(bool pressed) {
        if (pressed) {
            _press = true;
            _dragAmount = Vector2.zero;
            _backupDragDirection = TOUCH_DIRECTION_NONE;
            _touchStartPosition = transform.localPosition;
            GameEngine.GetInstance().NotifyCubePress(_xCo, _yCo, this, _touchStartPosition);
            if (!IsNonDraggableCube()) {
                CubeDragging = true;
            }
        } else {
            _press = false;
            CubeDragging = false;
            GameEngine.GetInstance().NotifyCubeRelease(_xCo, _yCo);
        }
    }

    // One swap per press: the first time the finger has gone far enough, its main direction is
    // sent to the engine.
    void OnDrag(Vector2 delta) {
        if (!_press || _backupDragDirection != TOUCH_DIRECTION_NONE) {
            return;
        }
        _dragAmount += delta;
        if (Mathf.Abs(_dragAmount.x) < DRAG_MIN_DISTANCE && Mathf.Abs(_dragAmount.y) < DRAG_MIN_DISTANCE) {
            return;
        }

        // Row numbers grow upward and columns to the right (GetCubePosition).
        if (Mathf.Abs(_dragAmount.x) > Mathf.Abs(_dragAmount.y)) {
            _backupDragDirection = _dragAmount.x > 0 ? TOUCH_DIRECTION_RIGHT : TOUCH_DIRECTION_LEFT;
        } else {
            _backupDragDirection = _dragAmount.y > 0 ? TOUCH_DIRECTION_UP : TOUCH_DIRECTION_DOWN;
        }
        CubeDragging = false;
        GameEngine.GetInstance().NotifyCubeDragged(_xCo, _yCo, _backupDragDirection, gameObject);
    }

    void OnClick() {
        GameEngine.GetInstance().NotifyClickCube(_xCo, _yCo, gameObject);
    }

    /////////////////////////// sniffs ///////////////////////////

    private void StartSniff(int type, int times) {
        if (_sniffFlag) {
            EndSniff();
        }
        _sniff = type;
        _sniffFlag = true;
        sniffHintTimes = times;
        sniffHintFrameIndex = 0;
        _sniffOriScale = transform.localScale;
    }

    private void EndSniff() {
        _sniffFlag = false;
        _sniff = SNIFF_TYPE_NONE;
        transform.localScale = _sniffOriScale;
        if (_cubeBackgroundSprite != null) {
            _cubeBackgroundSprite.transform.localPosition = Vector3.zero;
        }
    }

    public void SniffSelectJump() {
        StartSniff(SNIFF_TYPE_SELECT_JUMP, 1);
    }

    public void SniffStageJump() {
        StartSniff(SNIFF_TYPE_STAGE_JUMP, 1);
    }

    public void SniffOutputIncrease() {
        StartSniff(SNIFF_TYPE_OUTPUT_INCREASE, 1);
    }

    private void SniffFallJump() {
        StartSniff(SNIFF_TYPE_FALL_JUMP, 1);
    }

    /// <summary>
    /// Nudges the fruit toward a neighbour, times times: 1 left, 2 right, 3 up, 4 down.
    /// </summary>
    public void ShowHintSniff(int direction, int times) {
        sniffHintDirection = direction;
        StartSniff(SNIFF_TYPE_DRAG_SWIPE, times);
        maxSniffHintTimes = times;
    }

    // Sniffs scale the cube or nudge its fruit sprite, so they never disturb its place.
    private void UpdateSniff() {
        if (!_sniffFlag) {
            return;
        }
        sniffHintFrameIndex++;
        float t = (float)sniffHintFrameIndex / SNIFF_HINT_FRAME;
        float wave = Mathf.Sin(t * Mathf.PI);

        if (_sniff == SNIFF_TYPE_DRAG_SWIPE) {
            if (_cubeBackgroundSprite != null) {
                Vector3 dir = Vector3.zero;
                switch (sniffHintDirection) {
                case 1: dir = new Vector3(-1, 0, 0); break;
                case 2: dir = new Vector3(1, 0, 0); break;
                case 3: dir = new Vector3(0, 1, 0); break;
                case 4: dir = new Vector3(0, -1, 0); break;
                }
                _cubeBackgroundSprite.transform.localPosition = dir * SNIFF_HINT_OFFSET * wave;
            }
        } else {
            float s = 1 + 0.15f * wave;
            transform.localScale = new Vector3(_sniffOriScale.x * s, _sniffOriScale.y * s, _sniffOriScale.z);
        }

        if (sniffHintFrameIndex >= SNIFF_HINT_FRAME) {
            sniffHintFrameIndex = 0;
            sniffHintTimes--;
            if (sniffHintTimes <= 0) {
                bool swipe = _sniff == SNIFF_TYPE_DRAG_SWIPE;
                EndSniff();
                if (swipe) {
                    GameEngine.GetInstance().NotifyCubeDragSwipeFinished(_lastCOX, _lastCOY, gameObject);
                }
            }
        }
    }
}
