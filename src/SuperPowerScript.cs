using UnityEngine;

/// <summary>
/// A super power piece: flies to its target cell and clears the cube there by super power, first
/// giving it PowerFlag's power when there is one.
/// </summary>
public class SuperPowerScript : MonoBehaviour {

    private const float FLY_TIME = 0.4f;

    // Local position of the target cell on the game panel.
    private Vector3 targetPos = new Vector3();
    // Power code the target takes before it is cleared; -1 none.
    private int powerFlag = -1;
    private GameObject cubeObj = null;
    private GameCube cubeBaseScript = null;

    public Vector3 TargetPos
    {
        get { return targetPos; }
        set { targetPos = value; }
    }

    public int PowerFlag
    {
        get { return powerFlag; }
        set { powerFlag = value; }
    }

    public GameObject CubeObj
    {
        get { return cubeObj; }
        set { cubeObj = value; }
    }

    public GameCube CubeBaseScript
    {
        get { return cubeBaseScript; }
        set { cubeBaseScript = value; }
    }

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(targetPos.x, targetPos.y, transform.localPosition.z), "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        if (cubeObj != null)
        {
            GameCube gameCube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
            if (!gameCube.IsDestroying())
            {
                if (powerFlag > 0)
                {
                    gameCube.ChangeToPowerCube(powerFlag);
                }
                gameCube.DestroyMeBySuperPower(false);
            }
        }
        GameObject.Destroy(gameObject);
    }
}
