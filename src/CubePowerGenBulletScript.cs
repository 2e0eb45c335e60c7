using UnityEngine;

/// <summary>
/// Flies from a cleared cube of a clicked group to the clicked cube and makes that one the group's
/// power cube. Counted with PowerGenNumIncrease/Decrease, so HavePowerFlying waits for it.
/// </summary>
public class CubePowerGenBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.3f;

    private GameCube targetCubeScript = null;
    // Power code for ChangeToPowerCube; 0 gives none.
    private int powerType = 0;

    public GameCube TargetCubeScript
    {
        get { return targetCubeScript; }
        set { targetCubeScript = value; }
    }

    public int PowerType
    {
        get { return powerType; }
        set { powerType = value; }
    }

    void Start()
    {
        GameEngine.GetInstance().PowerGenNumIncrease();
        if (targetCubeScript == null)
        {
            MoveTweenCompleteHandle();
            return;
        }
        Vector3 pos = GameEngine.GetInstance().GetCubePosition(targetCubeScript.GetCOX(), targetCubeScript.GetCOY());
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.localPosition.z), "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        // Every bullet of the group makes the same call; once the cube holds the power the later
        // calls leave it as it is.
        if (targetCubeScript != null && powerType > 0)
        {
            targetCubeScript.NotifyCubePowerGenEx(powerType);
        }

        GameEngine.GetInstance().PowerGenNumDecrease();
        GameObject.Destroy(gameObject);
    }
}
