using UnityEngine;

/// <summary>
/// A line of the fish power burst: starts at the burst's cell, turned along a random direction,
/// shoots out that way and is gone.
/// </summary>
public class FishPower_4_2_1 : MonoBehaviour {

    private const float FLY_TIME = 0.3f;

    /// <summary>
    /// pos is the burst's cell on the power panel.
    /// </summary>
    public void SetTarget(Vector3 pos)
    {
        transform.localPosition = pos;

        float degree = Random.Range(0.0f, 360.0f);
        float distance = Random.Range(100.0f, 200.0f);
        transform.Rotate(new Vector3(0, 0, 1), degree);
        Vector3 endPos = new Vector3(pos.x + Mathf.Cos(degree * Mathf.Deg2Rad) * distance, pos.y + Mathf.Sin(degree * Mathf.Deg2Rad) * distance, pos.z);
        iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        GameObject.Destroy(gameObject);
    }
}
