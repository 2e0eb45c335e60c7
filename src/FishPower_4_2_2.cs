using UnityEngine;

/// <summary>
/// A bubble of the fish power burst: starts at the burst's cell, drifts out in a random direction
/// and is gone.
/// </summary>
public class FishPower_4_2_2 : MonoBehaviour {

    private const float FLY_TIME = 0.4f;

    /// <summary>
    /// pos is the burst's cell on the power panel.
    /// </summary>
    public void SetTarget(Vector3 pos)
    {
        transform.localPosition = pos;

        float angle = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
        float distance = Random.Range(60.0f, 160.0f);
        Vector3 endPos = new Vector3(pos.x + Mathf.Cos(angle) * distance, pos.y + Mathf.Sin(angle) * distance, pos.z);
        iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        GameObject.Destroy(gameObject);
    }
}
