using UnityEngine;

/// <summary>
/// A bonus bullet of the splash after victory: flies from the moves counter to a fruit and makes
/// it a power fruit. Counted in SplashBulletNum, which the splash waits on.
/// </summary>
public class SplashBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.5f;

    // World position of the target fruit.
    private Vector3 targetPos = new Vector3();
    // The power to give; -2 lets the bullet pick a row or a column rocket.
    private int powerFlag = 0;
    private GameCube cubeScript = null;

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

    public GameCube CubeScript
    {
        get { return cubeScript; }
        set { cubeScript = value; }
    }

    void Start()
    {
        GameEngine.GetInstance().SplashBulletNum++;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(targetPos.x, targetPos.y, transform.position.z), "time", FLY_TIME, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        if (cubeScript != null && !cubeScript.IsDestroying())
        {
            int power = powerFlag;
            if (power <= 0)
            {
                // Integer Random.Range excludes the upper bound: 2 is a row, 3 a column.
                power = Random.Range(2, 4);
            }
            cubeScript.ChangeToPowerCube(power);
        }

        GameEngine.GetInstance().SplashBulletNum--;
        GameObject.Destroy(gameObject);
    }
}
