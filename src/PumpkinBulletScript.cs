using UnityEngine;

/// <summary>
/// A bean from a pumpkin: flies to a fruit and turns it into the bullet's type when it lands. The
/// engine counts it in FlyingBeansNum at launch; the landing takes it back off.
/// </summary>
public class PumpkinBulletScript : CubeBulletScript {

    public override void SetTargetCube(GameCube c)
    {
        _targetCube = c;
        // GetARandomFruitForBeans passes over targeted fruits until this bean lands.
        _targetCube.PumpkinTarget = true;
    }

    protected override void HitTarget()
    {
        _targetCube.PumpkinTarget = false;
        base.HitTarget();
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingBeansNum--;
    }
}
