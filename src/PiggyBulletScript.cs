using UnityEngine;
using ProxGame;

/// <summary>
/// Flies to a fruit and births a piggy there when it lands. The engine counts the bullet in
/// FlyingBeansNum and marks the target PiggyTarget at launch, so no second piggy aims at it;
/// the landing takes both back.
/// </summary>
public class PiggyBulletScript : CubeBulletScript {

    // The landing births the kind the bullet is named after, whatever its bullet type.
    protected override void HitTarget()
    {
        _targetCube.PiggyTarget = false;
        ChangeTargetType((int)FruitType.PIGGY);
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingBeansNum--;
    }
}
