using UnityEngine;

/// <summary>
/// Honey from a honey pot: flies to a fruit and turns it into the bullet's type when it lands.
/// The engine counts it in FlyingHoneyNum at launch; the landing takes it back off.
/// </summary>
public class HoneyBulletScript : CubeBulletScript {

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingHoneyNum--;
    }
}
