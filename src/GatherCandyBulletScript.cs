using UnityEngine;

/// <summary>
/// A gathered piece (candy, eggy, ball, ...) flying from its cell to its target on the top banner,
/// where it counts Output pieces of cubeType. It first swings out sideways, to the left when
/// LeftFlag is set, then flies to the banner. Counted in FlyingGatherBulletNum while it flies.
/// </summary>
public class GatherCandyBulletScript : MonoBehaviour {

    private const float SWING_TIME = 0.2f;
    private const float FLY_TIME = 0.5f;
    private const float SWING_OFFSET = 60.0f;

    // The banner slot the piece counts on.
    public Transform targetTransform = null;
    public int cubeType = 0;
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
        // A stage slot that does not gather this type leaves no target; the piece lands at once.
        if (targetTransform == null)
        {
            MoveTweenCompleteHandle();
            return;
        }
        Vector3 pos = targetTransform.position;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.position.z), "time", FLY_TIME, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        StageManager.GetInstance().AddGatherNum(cubeType, Output);
        GameTopBannerView.GetInstance().UpdateTargetObj();

        GameEngine.GetInstance().FlyingGatherBulletNum--;
        GameObject.Destroy(gameObject);

        GameEngine.GetInstance().PlayStarEffect(transform.position);
    }
}
