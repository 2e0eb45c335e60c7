using UnityEngine;

/// <summary>
/// A sun's output piece: flies from the sun to a neighbouring cell and works the king power of
/// fruit type PowerFlag on the cube there (more output, or the cube cleared). Counted with
/// PowerBirth/PowerDestroy while it flies.
/// </summary>
public class KingBoosterPowerPieceScript : PowerPieceBulletScript {

    protected override void FlightStarted()
    {
        GameEngine.GetInstance().PowerBirth();
    }

    protected override void Arrived()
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
    }
}
