using UnityEngine;

/// <summary>
/// A bonus bullet of the splash after victory: flies from the moves counter to a fruit (TargetPos,
/// world) and makes it a power fruit. Counted in SplashBulletNum, which the splash waits on.
/// </summary>
public class SplashBulletScript : TargetPosBulletScript {

    // The power to give; -2 lets the bullet pick a row or a column rocket.
    private int powerFlag = 0;
    private GameCube cubeScript = null;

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

    protected override void FlightStarted()
    {
        GameEngine.GetInstance().SplashBulletNum++;
    }

    protected override void Arrived()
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
    }
}
