using UnityEngine;
using ProxGame;

/// <summary>
/// Flies from an eggy pot to a fruit and turns it into an eggy when it lands. The engine counts
/// the bullet in FlyingBeansNum at launch; the landing takes it back off. Eggy targets are not
/// marked.
/// </summary>
public class EggyBulletScript : CubeBulletScript {

    // The landing births the kind the bullet is named after, whatever its bullet type.
    protected override void HitTarget()
    {
        ChangeTargetType((int)FruitType.EGGY);
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingBeansNum--;
    }
}
