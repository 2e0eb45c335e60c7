using UnityEngine;

/// <summary>
/// A super power piece: flies to its target cell and clears the cube there by super power, first
/// giving it PowerFlag's power when there is one.
/// </summary>
public class SuperPowerScript : PowerPieceBulletScript {

    private GameCube cubeBaseScript = null;

    public GameCube CubeBaseScript
    {
        get { return cubeBaseScript; }
        set { cubeBaseScript = value; }
    }

    protected override void Arrived()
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
    }
}
