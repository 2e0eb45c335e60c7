using UnityEngine;

/// <summary>
/// Base of the gathered pieces that fly to their slot on the top banner (targetTransform) and
/// count cubeType there when they land (candy and the like, cleared layers). Each piece keeps its
/// own class for its prefab and gives its flight time, its count and its counter.
/// </summary>
public class GatherBulletScript : MonoBehaviour {

    // The banner slot the piece counts on.
    public Transform targetTransform = null;
    public int cubeType = 0;

    // Seconds the flight to the banner takes.
    protected virtual float FlyTime()
    {
        return 0.6f;
    }

    // Pieces counted when it lands.
    protected virtual int GatherCount()
    {
        return 1;
    }

    // Takes the piece back off its counter.
    protected virtual void FlightStopped()
    {
    }

    protected void FlyToTarget()
    {
        // A type no slot gathers leaves no target; the piece lands at once.
        if (targetTransform == null)
        {
            MoveTweenCompleteHandle();
            return;
        }
        Vector3 pos = targetTransform.position;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.position.z), "time", FlyTime(), "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    protected void MoveTweenCompleteHandle()
    {
        StageManager.GetInstance().AddGatherNum(cubeType, GatherCount());
        GameTopBannerView.GetInstance().UpdateTargetObj();

        FlightStopped();
        GameObject.Destroy(gameObject);

        GameEngine.GetInstance().PlayStarEffect(transform.position);
    }
}
