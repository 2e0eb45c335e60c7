/*
 * Draws a lightning-like bolt from this object toward a target cube and, once its animation
 * finishes, applies the butterfly's effect to that cube. Start stretches the sprite to the
 * distance to the target and tells GameEngine a bullet was born. Update cycles the sprite frames,
 * asks GameEngine to pick a new target whenever the target object is gone, and calls
 * MoveTweenCompleteHandle after the last frame. That handler destroys this object and reports the
 * destruction, pairing with the birth call.
 */
using UnityEngine;

public class ButterFlyBulletScript : MonoBehaviour {

    private UISprite _sprite=null;

    public const float UPDOWN_FLOAT_Y_STEP = 2.0f;

    private int _frameIndex = 0;

    private const float TWEEN_TIME = 0.8f;


    private int targetX;

    private int targetY;

    private int _spriteIndex = 1;

    private Vector3 targetPos = new Vector3();

    private int cubeType =0;
    private int powerType = 0;

    public int CubeType
    {
        get { return cubeType; }
        set { cubeType = value; }
    }

    public Vector3 TargetPos
    {
        get {
            return targetPos;
        }
        set { 
            targetPos = value; 
        }
    }


    // Use this for initialization
    void Start()
    {
        _sprite = transform.Find("background").GetComponent(typeof(UISprite)) as UISprite;
        _sprite.depth = 200;

        // Reads CubeBaseScript, so the spawner must set it before Start runs; the target position
        // comes from the cube's COX and COY through GameEngine.
        _len = Vector3.Distance(GameEngine.GetInstance().GetCubePosition(cubeBaseScript.GetCOX(), cubeBaseScript.GetCOY()), transform.localPosition);


        // Height equals the distance and width is a quarter of it, but at least 60: a distance of
        // 400 gives 100 by 400, while 200 gives 60 by 200.
        _sprite.transform.localScale = new Vector3(_len/4<60?60:_len/4, _len, _sprite.transform.localScale.z);

        GameEngine.GetInstance().ButterFlyBulletBirth();

    }

    public int PowerType {
        get { return powerType; }
        set { powerType = value; }
    }

    public GameObject CubeObj {
        get { return cubeObj; }
        set { cubeObj = value; }
    }

    public GameCube CubeBaseScript {
        get { return cubeBaseScript; }
        set { cubeBaseScript = value; }
    }

    /// <summary>
    /// If the target object still exists, it shows the light animation and then either chains
    /// another butterfly from a butterfly-power cube or triggers this bullet's power. Power type 1
    /// is a bomb; types 2 and 3 clear a row or a column. The cube is then untargeted and destroyed.
    /// </summary>
    private void MoveTweenCompleteHandle() {
        GameCube gameCube = null;
        if (cubeObj != null)
        {
            gameCube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;

            gameCube.DisplaySuperPowerLightAnim();

            if (gameCube.IsPowerButterFly()) {
                GameEngine.GetInstance().BirthAButterFlyToCube(gameCube.GetCOX(), gameCube.GetCOY(), gameCube, CubeType,0);
            }else{ //always allow super power
                if (powerType > 0) {
                    switch (powerType) {
                        case 1:
                            gameCube.DisplayBombPowerParticle();

                            GameEngine.GetInstance().InvokePowerGemEx(gameCube.GetCOX(), gameCube.GetCOY(), GameCube.POWER_BOMB, gameCube, -1);
                            break;
                        case 2:
                        case 3:
                            // The integer Random.Range(1, 3) yields 1 or 2, so a column or a row
                            // is chosen with even odds.
                            if (UnityEngine.Random.Range(1, 3) == 1) {
                                GameEngine.GetInstance().InvokePowerGemEx(gameCube.GetCOX(), gameCube.GetCOY(), GameCube.POWER_DESTROY_COLUM, gameCube, -1);
                            } else {
                                GameEngine.GetInstance().InvokePowerGemEx(gameCube.GetCOX(), gameCube.GetCOY(), GameCube.POWER_DESTROY_ROW, gameCube, -1);
                            }
                            break;
                       
                    }

                    // Set only when a power was actually triggered on the cube.
                    gameCube.PowerFruitsLiveOneStepFlag = true;
                }
            }

            gameCube.ButterflyTargeted = false;
            gameCube.DestroyMeBySuperPower(false);
        }
        // Unity defers Destroy to the end of the frame, so the call below still runs.
        GameObject.Destroy(gameObject);

       

        GameEngine.GetInstance().ButterFlyBulletDestroy();
    }

    //if the target be destroyed, butterfly fly to another cube to check
    public void NotifyTargetDestroyed(){
        Debug.Log("ButterFlyBulletScript  NotifyTargetDestroyed  enter");

        GameEngine.GetInstance().ButterFlyBulletReflyToAnotherCube(this);
    }

    // Update is called once per frame
    void Update()
    {
        _frameIndex++;

        // A new image is chosen every 3 Updates. The index rises from 2 at Update 3 to 7 at Update
        // 18, then is mirrored by 14 minus the index, falling back to 1 at Update 36.
        if (_frameIndex % SPRITE_LOOP_FRAME_GAP == 0) {
            _spriteIndex = _frameIndex / SPRITE_LOOP_FRAME_GAP + 1;

            if (_spriteIndex > 7) {
                _spriteIndex = 14 - _spriteIndex;
            }
            _sprite.spriteName = "lighting-"+_spriteIndex;
        }

        // Checked on every Update, so the redirect request repeats until a target object is set
        // again.
        if (cubeObj == null) {
            GameEngine.GetInstance().ButterFlyBulletReflyToAnotherCube(this);
        }

        // The condition first holds at Update 39, when the frame index divided by 3 reaches 13.
        if (_frameIndex / SPRITE_LOOP_FRAME_GAP + 1 > SPRITE_LOOP_TOTAL_COUNT)
        {
            //run the animation complete callback.
            MoveTweenCompleteHandle();
        }
    }

    private const int SPRITE_LOOP_FRAME_GAP = 3;
    private const int SPRITE_LOOP_TOTAL_COUNT = 13;

    private float _len = 0;
    private const float TOP_WING_ROTATION_MAX = 15.0f;
    private const float TOP_WING_ROTATION_MIN = -5.0f;
    private const float BOTTOM_WING_ROTATION_MAX = 15.0f;
    private const float BOTTOM_WING_ROTATION_MIN = -5.0f;
        
    private const float TOP_WIN_SCALE_MAX = 1.0f;
    private const float TOP_WIN_SCALE_MIN = 0.3f;
    private const float BOTTOM_WIN_SCALE_MAX = 1.0f;
    private const float BOTTOM_WIN_SCALE_MIN = 0.3f;


    private GameObject cubeObj = null;
    private GameCube cubeBaseScript = null;
}
