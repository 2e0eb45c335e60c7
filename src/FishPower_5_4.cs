using UnityEngine;

/// <summary>
/// A bullet of the five-fruit fish power: flies from the power's cell to a fruit of the matched
/// type and crushes it. Counted in FishPower5BulletNum while it flies; its bullet type is unused.
/// </summary>
public class FishPower_5_4 : CubeBulletScript {

    protected override float FlyTime()
    {
        return 0.3f;
    }

    protected override void FlightStarted()
    {
        GameEngine.GetInstance().FishPower5BulletNum++;
    }

    protected override void HitTarget()
    {
        GameEngine.GetInstance().NotifyFishPower5CrushAt(_targetCube);
        _targetCube.DestroyMeByPower(false);
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FishPower5BulletNum--;
    }
}
