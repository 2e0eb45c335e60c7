using UnityEngine;

/// <summary>
/// A boss's shot: flies from the boss anchor to a fruit and turns it into the bullet's fruit type.
/// Counted in FlyingBossBullet while it flies, so BossAtttacking holds until it lands.
/// </summary>
public class BossAttackBulletScript : CubeBulletScript {

    protected override float FlyTime()
    {
        return 0.6f;
    }

    protected override void FlightStarted()
    {
        GameEngine.GetInstance().FlyingBossBullet++;
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingBossBullet--;
    }
}
