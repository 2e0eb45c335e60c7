using UnityEngine;

/// <summary>
/// A gathered piece flying from its cell to its target on the top banner (TargetPos, the slot's
/// world position taken when the piece is made), where it counts one of GatherType. Counted in
/// FlyingGatherBulletNum while it flies.
/// </summary>
public class GatherGeneralBulletScript : TargetPosBulletScript {

    private int gatherType = 0;

    public int GatherType
    {
        get { return gatherType; }
        set { gatherType = value; }
    }

    protected override float FlyTime()
    {
        return 0.6f;
    }

    protected override void FlightStarted()
    {
        GameEngine.GetInstance().FlyingGatherBulletNum++;
    }

    protected override void Arrived()
    {
        StageManager.GetInstance().AddGatherNum(gatherType, 1);
        GameTopBannerView.GetInstance().UpdateTargetObj();

        GameEngine.GetInstance().FlyingGatherBulletNum--;
        GameEngine.GetInstance().PlayStarEffect(transform.position);
    }
}
