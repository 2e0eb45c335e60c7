using UnityEngine;

/// <summary>
/// Shows the ice spreading from one cube to the next (TargetPos, the world position of the cube
/// the ice spreads to). The engine has already iced the target, so the bullet only flies there
/// and goes.
/// </summary>
public class SpreadIceBulletScript : TargetPosBulletScript {

    protected override float FlyTime()
    {
        return 0.3f;
    }
}
