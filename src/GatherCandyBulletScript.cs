using UnityEngine;

/// <summary>
/// A gathered piece (candy, eggy, ball, ...) flying from its cell to its target on the top banner,
/// where it counts Output pieces of cubeType. It first swings out sideways, to the left when
/// LeftFlag is set, then flies to the banner. Counted in FlyingGatherBulletNum while it flies.
/// </summary>
public class GatherCandyBulletScript : GatherBulletScript {

    private const float SWING_TIME = 0.2f;
    private const float SWING_OFFSET = 60.0f;

    public bool LeftFlag = false;
    // Pieces this bullet counts when it lands.
    public int Output = 1;

    void Start()
    {
        GameEngine.GetInstance().FlyingGatherBulletNum++;

        float side = LeftFlag ? -SWING_OFFSET : SWING_OFFSET;
        Vector3 swingPos = new Vector3(transform.position.x + side, transform.position.y + SWING_OFFSET, transform.position.z);
        iTween.MoveTo(gameObject, iTween.Hash("position", swingPos, "time", SWING_TIME, "easetype", iTween.EaseType.linear, "oncomplete", "SwingTweenCompleteHandle"));
    }

    private void SwingTweenCompleteHandle()
    {
        FlyToTarget();
    }

    protected override float FlyTime()
    {
        return 0.5f;
    }

    protected override int GatherCount()
    {
        return Output;
    }

    protected override void FlightStopped()
    {
        GameEngine.GetInstance().FlyingGatherBulletNum--;
    }
}
