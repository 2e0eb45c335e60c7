using UnityEngine;

/// <summary>
/// A sun's output piece: flies from the sun to a neighbouring cell and works the king power of
/// fruit type PowerFlag on the cube there (more output, or the cube cleared). Counted with
/// PowerBirth/PowerDestroy while it flies.
/// </summary>
public class KingBoosterPowerPieceScript : MonoBehaviour {

    private const float FLY_TIME = 0.4f;

    // Local position of the target cell on the game panel.
    private Vector3 targetPos = new Vector3();
    private int powerFlag = 0;
    private GameObject cubeObj = null;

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

    void Start()
    {
        GameEngine.GetInstance().PowerBirth();
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(targetPos.x, targetPos.y, transform.localPosition.z), "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        if (cubeObj != null)
        {
            // The cell comes back from its centre, as GetCubePosition gave it.
            GameEngine engine = GameEngine.GetInstance();
            int xCo = Mathf.FloorToInt(targetPos.y / engine.tileHeight);
            int yCo = Mathf.FloorToInt(targetPos.x / engine.tileWidth);
            engine.DestroyCubeWithTargetByKingPower(xCo, yCo, powerFlag);
        }

        GameEngine.GetInstance().PowerDestroy();
        GameObject.Destroy(gameObject);
    }
}
