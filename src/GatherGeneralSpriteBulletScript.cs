using UnityEngine;

/// <summary>
/// A cleared layer piece (mud, bubble) flying from its cell to its target on the top banner, where
/// it counts one of cubeType. The engine counts it in FlyingGatherBulletSpriteNum when it makes
/// it; the landing takes it back off.
/// </summary>
public class GatherGeneralSpriteBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.6f;

    // The banner slot the piece counts on.
    public Transform targetTransform = null;
    public int cubeType = 0;

    void Start()
    {
        // A type no slot gathers leaves no target; the piece lands at once.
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
        StageManager.GetInstance().AddGatherNum(cubeType, 1);
        GameTopBannerView.GetInstance().UpdateTargetObj();

        GameEngine.GetInstance().FlyingGatherBulletSpriteNum--;
        GameObject.Destroy(gameObject);

        GameEngine.GetInstance().PlayStarEffect(transform.position);
    }
}
