using UnityEngine;
using ProxGame;

/// <summary>
/// Flies from a ball spot to a fruit and turns it into a ball when it lands. The engine counts
/// the bullet in FlyingBeansNum and marks the target BallTargetd at launch; the landing takes
/// both back.
/// </summary>
public class BallBulletScript : CubeBulletScript {

    // The landing births the kind the bullet is named after, whatever its bullet type.
    protected override void HitTarget()
    {
        _targetCube.BallTargetd = false;
        ChangeTargetType((int)FruitType.BALL);
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingBeansNum--;
    }
}
