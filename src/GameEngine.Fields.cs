/*
 * Holds the shared state of the GameEngine component: tuning constants, the per-cell grids of
 * cubes and background pieces, the panels and prefabs filled in from the scene, and the many flags
 * and counters that the other parts of the class read and write across frames. No method is
 * declared here; the grids are sized row by colum when a board is built, as
 * GenerateGameTileBackground does for the tile sprites. Several fields work in groups, such as the
 * two swapped cells with their arrival count, or a pending flag with its frame counter, and they
 * have to be set and reset together.
 */
using UnityEngine;
using System;
using System.Collections;

// The engine's state, its constants, the panels and prefabs the scene assigns, and the start-up
// Unity drives (Awake/Start).
public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Awake stores the component here; since the field is static, a second GameEngine that wakes
	/// later replaces the first.
	/// </summary>
	private static GameEngine _instance;

	// ---- constants ----
	// Frames of stillness before the stuck check.
	private const int PENDING_CHECK_FRAME_GAP = 10;
	// Start speed of the view window scroll.
	private const int VIEW_WINDOW_MOVE_INIT_SPEED = 100;
	private const int VIEW_WINDOW_MOVE_SPEED_MAX = 240;
	/// <summary>
	/// ShowGameText adds 4.5, half of this value, to _currentWindowStartRow to centre its text:
	/// with start row 3 and 80-unit tiles the text sits at y = (3 + 4.5) * 80 = 600.
	/// </summary>
	private const int WINDOW_HEIGHT = 9;
	private const int GAME_STATE_INIT = 1;
	// Power codes of a clicked group: 11 row, 12 colum, 13 bomb, 14 bomb5, 15 super.
	private const int BLOCKS_POWER_COLUM = 12;
	private const int BLOCKS_POWER_BOMB3 = 13;
	private const int BLOCKS_POWER_BOMB5 = 14;
	// How long after the last destruction the board still counts as destroying.
	private const int DESTORYING_CUBES_TIME_MS = 400;
	private const int DIMAOND_TIPS_FRAME_GAP_TOTAL = 60;
	private const float GAME_TILE_BACKGROUND_POWER_ALPHA = 0.8f;
	/// <summary>
	/// These two are static fields rather than constants, so a change made at run time is shared by
	/// every GameEngine and by any code that reads them.
	/// </summary>
	public static float FRAME_ARROW_ALPHA_MIN = 0.3f;
	// Alpha change per second of the arrow pulse.
	public static float FRAME_ARROW_ALPHA_STEP = 0.5f;
	private const int STAGE_MAGIC_ROW_SKILL = 2;
	private const int STAGE_MAGIC_COLUM_SKILL = 3;
	// Foam destroy effects: NORMAL_CUBE uses the normal prefab, the colours prefabs 1 to 6.
	private const int NORMAL_CUBE = 0;
	private const int SUPER_RED = 1;
	private const int SUPER_PURPLE = 2;
	private const int SUPER_ORANGE = 3;
	private const int SUPER_GREEN = 4;
	private const int SUPER_BLUE = 5;
	private const int SUPER_WHITE = 6;
	private const string PURCHASE_TOTAL_AMT_RECORD = "PurchaseTotalAmount";
	private const string PURCHASE_TOTAL_TIMES_RECORD = "PurchaseTotalTimes";

	/// <summary>
	/// CubeAtPosition acts only when touchType equals CUBE_DIAMOND, that is 1; any other value
	/// makes it return at once.
	/// </summary>
	public enum GAME_CUBE_TOUCH
	{
		CUBE_DIAMOND = 1
	}

	// ---- board ----
	// Rows of the stage (set by GameStart); the columns come from the stage data (colum).
	public int row;
	// Tile size in panel units, the size of the cube sprites.
	public float tileWidth = 80f;
	/// <summary>
	/// The row index runs along the vertical axis and the column index along the horizontal one:
	/// the tile of cell (2, 3) sits at local position (3 * 80, 2 * 80) = (240, 160), with z 2.
	/// </summary>
	public float tileHeight = 80f;
	private int[,] _data;
	private GameObject[,] _cubeData;
	private GameObject[,] _backgroundBlockObjs;
	private Queue birthQueue;
	private ArrayList fallingCubes;
	private ArrayList allCubes;
	private int[,] cubesTypeReflection;
	private GameCube[,] cubesScriptReflection;
	// Look cubes up in the reflection grids rather than by scanning allCubes.
	private bool _userCubesReflection = true;
	private int _cubeTypeCount;
	private float _cubeMoveSpeed = 600f;

	// ---- background grids ----
	private GameObject[,] _backgroundBlock;
	private GameObject[,] _backgroundFrameArrow;
	private GameObject[,] _backgroundFrameBorderRight;
	private GameObject[,] _backgroundFrameBorderBottom;
	/// <summary>
	/// A null entry means the cell has no colour frame, and UpdateGameFrameColors skips it, as it
	/// skips cells whose GetCubeTypeEx value is 0 or less; a frame under a type-3 fruit gets the
	/// sprite CubeColorMusk3.
	/// </summary>
	private GameObject[,] _backgroundFrameColor;
	private GameObject[,] _backgroundFrameVolutionIn;
	private GameObject[,] _backgroundFrameVolutionOut;
	private GameObject[,] _backgroundFrameSand;
	private GameObject[,] _backgroundFramePao;
	private bool[,] backgroundBlockDestroyFlag;
	private bool[,] _backgroundFrameBorderBottomDestroyFlag;
	private bool[,] _backgroundFrameBorderRightDestroyFlag;
	/// <summary>
	/// GenerateGameTileBackground sizes this row by colum, and wall cells keep null. The
	/// _backgroundShadowBlock property returns this same array, so power shadows and highlights
	/// write to one set of sprites.
	/// </summary>
	private UISprite[,] _backgroundTileSpriteArray;
	private bool[,] _backgroundTileSpriteShadowFlag;
	/// <summary>
	/// ResetBgPowerGenFlags sets every entry of these two arrays to false and reads their Length,
	/// so both must be allocated before it is called.
	/// </summary>
	private bool[] shadowRowFlag;
	private bool[] shadowColumFlag;
	private GameObject _cubeBackground;
	private UISprite[] diamondTipsSprites;
	private int diamondTipsNum;
	private int diamondTipsFrameIndex;

	// ---- panels and labels (assigned in the scene) ----
	public UIPanel _gamePanel;
	public UIPanel _backgroundPanel;
	/// <summary>
	/// GenerateGameTileBackground parents every tile to this panel, scaled to one tile and placed
	/// at z 2.
	/// </summary>
	public UIPanel _backgroundTilePanel;
	public UIPanel _background1Panel;
	public UIPanel _powerPanel;
	public GameObject _gameParticleObjs;
	public UISprite _fruitNumDraggedBgSprite;
	public UILabel _fruitsNumDraggedLabel;

	// ---- prefabs (assigned in the scene) ----
	public GameObject cubePrefab;
	/// <summary>
	/// This prefab is instantiated once per non-wall cell. It must carry a UISprite, because
	/// GenerateGameTileBackground uses that component without a null check.
	/// </summary>
	public GameObject cubeBackgroundPrefab;
	public GameObject cubeFramePrefab;
	public GameObject cubeTestPrefab;
	public GameObject volutionInPrefab;
	public GameObject volutionOutPrefab;
	public GameObject cubePowerPrefab;
	public GameObject cubePowerPiecePrefab;
	public GameObject cubeIcePowerPiecePrefab;
	public GameObject kingCubePowerPiecePrefab;
	public GameObject magicPowerPiecePrefab;
	public GameObject superPowerPiecePrefab;
	public GameObject cubePowerGenBulletPrefab;
	public GameObject prop3BulletPrefab;
	public GameObject booster2Prefab;
	public GameObject butterFlyBulletPrefab;
	public GameObject splashBulletPrefab;
	public GameObject gatherGeneralBulletPrefab;
	public GameObject gatherGeneralSpriteBulletPrefab;
	public GameObject gatherCandyBulletPrefab;
	public GameObject honeyBulletPrefab;
	public GameObject mudBulletPrefab;
	public GameObject pumpkinBulletPrefab;
	public GameObject piggyBulletPrefab;
	public GameObject ballBulletPrefab;
	public GameObject eggyBulletPrefab;
	public GameObject spreadIceBulletPrefab;
	public GameObject bossBulletPrefab;
	public GameObject outputStarPrefab;
	public GameObject victorySpritePrefab;
	public GameObject gameVictoryParticlePrefab;
	public GameObject myStarParticle1;
	public GameObject finalCatchPrefab;
	public GameObject wellDownPrefab;
	public GameObject diamondTipsPrefab;
	public GameObject fishPowerPrefab_4_1;
	public GameObject fishPowerPrefab_4_2;
	public GameObject fishPowerPrefab_4_2_1;
	public GameObject fishPowerPrefab_4_2_2;
	public GameObject fishPowerPrefab_4_3;
	public GameObject fishPowerPrefab_4_4;
	public GameObject fishPowerPrefab_4_5;
	public GameObject fishPowerPrefab_5_1;
	public GameObject fishPowerPrefab_5_2;
	public GameObject fishPowerPrefab_5_3;
	public GameObject fishPowerPrefab_5_4;
	public GameObject fishPowerPrefab_c_1;
	public GameObject superPowerEffectPrefab;
	public GameObject DestroyPaoEffectPrefab;
	public GameObject DestroySandEffectPrefab;
	public GameObject borderDowngradePrefab;
	public GameObject mudDowngradePrefab;
	public GameObject downgradeFoamPrefab;
	public GameObject flowerDowngradePrefab;
	public GameObject mushroomDowngradePrefab;
	public GameObject eggDowngradePrefab;
	public GameObject eggyDowngradePrefab;
	public GameObject enemyDowngradePrefab;
	public GameObject piggyDowngradePrefab1;
	public GameObject piggyDowngradePrefab2;
	public GameObject spreadIceBreakPrefab;
	public GameObject destroyUFOPrefab;
	public GameObject destroyBallPrefab;
	public GameObject destroyPiggyPrefab;
	public GameObject destroyFlowerPrefab1;
	public GameObject destroyFlowerPrefab2;
	public GameObject destroyFlowerPrefab3;
	public GameObject destroyFlowerPrefab4;
	public GameObject destroyFlowerPrefab5;
	public GameObject destroyFlowerPrefab6;
	public GameObject destroyFlowerPrefabUniversal;
	public GameObject destroyFoamEffectNormalPrefab;
	public GameObject destroyFoamEffect1Prefab;
	public GameObject destroyFoamEffect2Prefab;
	public GameObject destroyFoamEffect3Prefab;
	public GameObject destroyFoamEffect4Prefab;
	public GameObject destroyFoamEffect5Prefab;
	public GameObject destroyFoamEffect6Prefab;
	public GameObject destroyFoamFixPrefab;
	public GameObject candyPotBreakPrefab;
	public GameObject candyPotCoverBreakPrefab1;
	public GameObject candyPotCoverBreakPrefab2;
	public GameObject candyPotCoverBreakPrefab3;
	public GameObject candyPotCoverBreakPrefab4;
	public GameObject candyPotCoverBreakPrefab5;
	public GameObject candyPotCoverBreakPrefab6;
	public GameObject bowlingBallDropPrefab;
	public GameObject bowlingBreakPrefab;
	public GameObject panDropEffectPrefab_1;
	public GameObject panDropEffectPrefab_2;
	public GameObject panDropEffectPrefab_3;
	public GameObject panDropEffectPrefab_4;
	public GameObject panDropEffectPrefab_5;
	public GameObject panDropEffectPrefab_6;
	public GameObject panBreakEffectPrefab;
	public GameObject bearDropEffectPrefab;
	// Shows a coordinate test cube under every cell while building the background.
	public bool testCube = false;

	// ---- game state ----
	private int _gameState;
	private bool _gamePlaying;
	private bool _gamePause;
	private bool _gamePendingV;
	private bool _pendingGameLose;
	private bool _pendingGameVictory;
	private bool _loseAnimingFlag;
	private bool victoryAnimingFlag;
	private bool _victoryDialogAniming;
	private bool _newGameFlag;
	private bool gameInitFinished;
	private bool _timeBonus;
	private bool timeMode;
	private bool _addMovesFlag;
	/// <summary>
	/// NotifyCubeSwitchFinished sets this to true once a swap counts, in the same step that uses up
	/// the move.
	/// </summary>
	private bool _userPlayedThisRound;
	private bool _videoAdsBonusFlag;
	private DateTime _gameStartTime;
	private DateTime backupPauseTime;
	/// <summary>
	/// Set to DateTime.Now at the end of each swap that counts.
	/// </summary>
	private DateTime lastMatchTime;
	/// <summary>
	/// Raised by one for each swap that counts, in the same step that lowers StageMoves and
	/// refreshes the banner's move label.
	/// </summary>
	private int _movesUsed;
	private int _matchNum;
	private int _pendingFrameCount;

	// building the board, one row per frame
	private int _gameInitIndexX;
	private int _gameInitIndexY;
	private int _gameInitFrameIndex;
	private int birthQueueIndex;

	// deferred checks
	private bool _pendingCheckIfCanSwitch;
	/// <summary>
	/// NotifyCubeSwitchFinished sets _pendingCheckIfCanSwitch and resets this counter to 0 in one
	/// step, so the wait before that check starts over after each counted swap.
	/// </summary>
	private int _pendingCheckFrameIndex;
	private bool _pendingCheckEmpty;
	private int _pendingCheckEmptyFrameIndex;
	/// <summary>
	/// These three are set together after a counted swap, with both flags true and the frame
	/// counter back at 0, so the checks that wait for a still board begin afresh.
	/// </summary>
	private bool _pendingCheckFruitsMoveFlag;
	private int _pendingCheckFruitsFrameIndex;
	private bool _checkFruitsMovingFlag;
	private bool _checkTraningPending;
	private int _checkTraningPendingFrameIndex;

	// reinit (shuffle when no move is left)
	private bool _gameReinitFlaging;
	private int _gameReinitFrameIndex;
	private int _gameReinitX;
	private int _gameReinitY;
	private bool _gameNewReinitFlaging;
	private int _gameNewReinitFrameIndex;
	private int reinitTryTimes;

	// destroying
	private bool destroyingCubesFlag;
	/// <summary>
	/// DestroyingCubesStopCo sets this and destroyingCubesLastIndex back to 0 when it clears
	/// destroyingCubesFlag.
	/// </summary>
	private int destroyingCubesFrameIndex;
	private int destroyingCubesLastIndex;
	/// <summary>
	/// DestroyingCubesEx compares this time with DateTime.Now. If it was set 250 ms ago, 250 &lt;
	/// 400 and the board still counts as destroying. At its default value the difference is huge,
	/// so only destroyingCubesFlag decides.
	/// </summary>
	private DateTime destroyingTime;
	private bool destroyCubeCurrentFrameFlag;

	// view window
	private int _currentWindowStartRow;
	private bool _viewWindowSlipping;
	private float viewWindowSpeed = VIEW_WINDOW_MOVE_INIT_SPEED;
	private Vector3 _orignalPosition;

	// frame rate
	private float updateInterval = 1.0f;
	private float timeleft = 1.0f;
	private int frames;
	private int currentFrameRate;

	// touch and switch
	private int _pressedCubeX = -1;
	/// <summary>
	/// Both coordinates start at -1, which lies outside every board index, so they name no cell
	/// until they are set.
	/// </summary>
	private int _pressedCubeY = -1;
	private int _draggedCubeX;
	private int _draggedCubeY;
	private int _lastDragX;
	private int _lastDragY;
	private bool _userDragFlag;
	private bool _userDragMatched;
	private bool _switching;
	/// <summary>
	/// When this is true, the second arrival in NotifyCubeSwitchFinished only ends the swap: no
	/// power or match check runs and no move is used.
	/// </summary>
	private bool _switchingPass;
	/// <summary>
	/// NotifyCubeSwitchFinished adds one for each arriving cube and goes on only from the second.
	/// It never lowers the count, so the count must be below 2 again whenever a new swap or its
	/// return pass starts.
	/// </summary>
	private int _switchingCount;
	/// <summary>
	/// These are the two cells of the current swap. Once both cubes arrive, the cubes found at
	/// these cells are tested for a super bomb, and both cells are checked for matches, the first
	/// cell first.
	/// </summary>
	private int _switchingCube1X;
	private int _switchingCube1Y;
	private int _switchingCube2X;
	private int _switchingCube2Y;
	private bool escPressed;
	private bool slideFlag = true;

	// scoring
	private int magicFactor = 1;
	private int scoreFactor = 1;
	private int scoreFactorMagic = 1;
	private int matchCombo;
	private int totalJewels;
	private GameCube _lastEggScript;
	private bool _output2Flag;

	// stage specials
	private bool stage2PowerFlag;
	private bool stage3PowerFlag;
	/// <summary>
	/// NotifySuperPowerBlockPos sets this when a super block reports its cell; the cell itself is
	/// only logged.
	/// </summary>
	private bool stage5PowerFlag;
	private bool _stageBomb1Flag;
	private bool _stageBomb2Flag;
	private bool _stageBomb3Flag;
	private bool _stageBomb5Flag;
	private int _stageBomb1CounterBase;
	private int _stageBomb2CounterBase;
	private int _stageBomb3CounterBase;
	private int _stageBomb5CounterBase;
	/// <summary>
	/// CubeAtPosition lowers this by one for each diamond gathered at the bottom of its column.
	/// </summary>
	private int _currentDiamondNum;
	private int _leftDiamondNum;
	private int _nextDiamondPos;
	private int gatherType1;
	private int gatherType2;
	private int gatherType3;
	private int gatherType4;
	private bool _bugDestroyed;
	private bool _spreadIceDestroyed;
	private bool chuiMode;
	private int chuiX = -1;
	private int chuiY = -1;

	// trapped fruits
	private GameObject _trappedFruit1;
	private GameObject _trappedFruit2;
	private int _trappedFruit1Type;
	private int _trappedFruit2Type;
	private bool _trapped1FruitSelected;
	private bool _trapped2FruitSelected;

	// selection and shadows (clicked groups)
	private int _selectedJewels;
	private int _selectedJewelType;
	private int shadowPowerSelectedNum;
	private int shadowDirect;
	private int lastShadowDirect;

	// powers
	private GameObject cubePowerObj;
	private int _cubePower;
	private int _cubePower1Direction;
	private int _cubePowerX;
	private int _cubePowerY;
	private int _5PowerCubeType;
	private int _5PowerX;
	private int _5PowerY;
	private bool _superPowerFlag;
	private int _superPowerFrameIndex;
	private GameObject _superBombTargetCube;
	private int _superBombTargetCubeType;
	private int _superBombTargetPowerType = -1;
	private GameCube _superTargetCubeScript;
	private GameCube superPowerInvokeRecordTScript;
	private int superPowerInvokeRecordCubeType;
	private int superPowerInvokeRecordX;
	private int superPowerInvokeRecordY;
	private int superPowerInvokeX1;
	private int superPowerInvokeY1;
	private int superPowerInvokeX2;
	private int superPowerInvokeY2;
	/// <summary>
	/// When this is true at the end of a swap, both swapped cubes are destroyed by power even if
	/// neither is a super bomb, provided both cells still hold a cube.
	/// </summary>
	private bool _powerCubesCombine;
	private int _powerCubeType1;
	private int _powerCubeType2;
	private GameCube _powerCubeScript1;
	private GameCube _powerCubeScript2;
	private int _powerFlyNum;
	private int _powerGenNum;
	private int _butterFlyPowerNum;
	private bool _invokeButterFlyCubeFlag;
	private bool powerAnimingFlag;
	private int flyingCubePowerCount;
	private int powerAmtType1;
	private int powerAmtType2;
	private int powerAmtType3;
	private int powerAmtType4;
	private int powerAmtType5;
	private int disType;
	private float _rowPowerCoDelayTime;
	private int _rowPowerCoX;
	private int _rowPowerCoY;
	private float _columPowerCoDelayTime;
	private int _columPowerCoX;
	private int _columPowerCoY;
	private int _powerTipsFrameIndex;

	// fish powers: the cells recorded for the running coroutine
	private int fpx1, fpx2, fpx3, fpx4, fpx5;
	private int fpy1, fpy2, fpy3, fpy4, fpy5;
	private int fishPowerDisplayCount;
	private bool fishPowerDisplaying;
	private int fishPower5BulletNum;

	// things in flight
	private int _eggFlyingNum;
	private int _flyingBeansNum;
	private int _flyingHoneyNum;
	private int _flyingMudNum;
	private int flyingPropsNum;
	private int flyingBossBullet;
	private int flyingGatherBulletNum;
	private int flyingGatherBulletSpriteNum;
	private int splashBulletNum;
	private int _cubeArrowMovingNum;
	private int _cubeColorChangingNum;
	private int _cubeColorTypeChangingNum;
	private int _moveMuskNum;
	private bool _boostAttackingFlag;

	// splash (bonus after victory)
	private bool _splashTime;
	private int _splashTimeIndex;
	private int _splashMaxStep;

	// victory particles
	private GameObject particleObj1;
	private GameObject particleObj2;

	// hints
	private bool _hintValid;
	private int hintX;
	private int hintY;
	private int hintDirection;
	private int hintX1;
	private int hintY1;
	private int hintX2;
	private int hintY2;
	private int hintCubeType;

	// purchases
	private bool _purchaseTestFlag;
	private int _purchaseTotalAmount;
	private int _purchaseTotalTimes;
}
