using UnityEngine;

/// <summary>
/// A cleared layer piece (mud, bubble) flying from its cell to its target on the top banner, where
/// it counts one of cubeType. The engine counts it in FlyingGatherBulletSpriteNum when it makes
/// it; the landing takes it back off.
/// </summary>
public class GatherGeneralSpriteBulletScript : GatherBulletScript {

    void Start()
    {
        FlyToTarget();
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingGatherBulletSpriteNum--;
    }
}
