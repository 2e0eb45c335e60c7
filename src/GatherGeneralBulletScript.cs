using UnityEngine;

/// <summary>
/// A gathered piece flying from its cell to its target on the top banner, where it counts one of
/// GatherType. Counted in FlyingGatherBulletNum while it flies.
/// </summary>
public class GatherGeneralBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.6f;

    // World position of the banner slot, taken when the piece is made.
    private Vector3 targetPos = new Vector3();
    private int gatherType = 0;

    public Vector3 TargetPos
    {
        get { return targetPos; }
        set { targetPos = value; }
    }

    public int GatherType
    {
        get { return gatherType; }
        set { gatherType = value; }
    }

    void Start()
    {
        GameEngine.GetInstance().FlyingGatherBulletNum++;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(targetPos.x, targetPos.y, transform.position.z), "time", FLY_TIME, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        StageManager.GetInstance().AddGatherNum(gatherType, 1);
        GameTopBannerView.GetInstance().UpdateTargetObj();

        GameEngine.GetInstance().FlyingGatherBulletNum--;
        GameObject.Destroy(gameObject);

        GameEngine.GetInstance().PlayStarEffect(transform.position);
    }
}
