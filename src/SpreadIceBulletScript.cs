using UnityEngine;

/// <summary>
/// Shows the ice spreading from one cube to the next. The engine has already iced the target, so
/// the bullet only flies there and goes.
/// </summary>
public class SpreadIceBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.3f;

    // World position of the cube the ice spreads to.
    private Vector3 targetPos = new Vector3();

    public Vector3 TargetPos
    {
        get { return targetPos; }
        set { targetPos = value; }
    }

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(targetPos.x, targetPos.y, transform.position.z), "time", FLY_TIME, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        GameObject.Destroy(gameObject);
    }
}
