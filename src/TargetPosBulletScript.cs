using UnityEngine;

/// <summary>
/// Base of the bullets that fly straight to TargetPos and work there when they land (splash bonus,
/// sun output, super power piece, gathered piece, spreading ice). Each bullet keeps its own class
/// for its prefab and gives its flight time, its space, its count and its landing.
/// </summary>
public class TargetPosBulletScript : MonoBehaviour {

    // Where the bullet lands: world position, or local on the game panel when FlyInLocal.
    protected Vector3 targetPos = new Vector3();

    public Vector3 TargetPos
    {
        get { return targetPos; }
        set { targetPos = value; }
    }

    // Seconds the flight takes.
    protected virtual float FlyTime()
    {
        return 0.5f;
    }

    // True when TargetPos is a local position.
    protected virtual bool FlyInLocal()
    {
        return false;
    }

    // Counts the bullet while it flies.
    protected virtual void FlightStarted()
    {
    }

    // The landing's work, before the bullet goes.
    protected virtual void Arrived()
    {
    }

    protected void Start()
    {
        FlightStarted();
        bool local = FlyInLocal();
        float z = local ? transform.localPosition.z : transform.position.z;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(targetPos.x, targetPos.y, z), "time", FlyTime(), "islocal", local, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    protected void MoveTweenCompleteHandle()
    {
        Arrived();
        GameObject.Destroy(gameObject);
    }
}
