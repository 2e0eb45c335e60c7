using UnityEngine;

/// <summary>
/// Base of the bullets that fly from a cell to a target cube and work on it when they land (ball,
/// eggy, piggy, pumpkin, honey, boss shot, five-fruit fish bullet). Each bullet keeps its own
/// class for its prefab and gives its flight time, its count and its landing.
/// </summary>
public class CubeBulletScript : MonoBehaviour {

    // The engine's code for the bullet.
    protected int _bulletType = 0;
    protected GameCube _targetCube = null;

    public void SetBulletType(int t)
    {
        _bulletType = t;
    }

    public virtual void SetTargetCube(GameCube c)
    {
        _targetCube = c;
    }

    // Seconds the flight takes.
    protected virtual float FlyTime()
    {
        return 0.5f;
    }

    // Counts the bullet when it starts; most are counted by the engine at launch instead.
    protected virtual void FlightStarted()
    {
    }

    // Takes the bullet back off its count.
    protected virtual void FlightStopped()
    {
    }

    // Works the bullet on a target still standing: by default it turns into the bullet's type.
    protected virtual void HitTarget()
    {
        ChangeTargetType(_bulletType);
    }

    protected void ChangeTargetType(int type)
    {
        _targetCube.ChangeCubeType(type);
        GameEngine.GetInstance().NotifyCubeTypeChanged(_targetCube.GetCOX(), _targetCube.GetCOY(), type, _targetCube);
    }

    protected void Start()
    {
        FlightStarted();
        // The target can be gone before the first frame; the bullet then lands where it is.
        if (_targetCube == null)
        {
            MoveTweenCompleteHandle();
            return;
        }
        // The bullet sits on the game panel or the power panel over it; cell positions hold in both.
        Vector3 pos = GameEngine.GetInstance().GetCubePosition(_targetCube.GetCOX(), _targetCube.GetCOY());
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.localPosition.z), "time", FlyTime(), "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    protected void MoveTweenCompleteHandle()
    {
        // A target destroyed during the flight is left alone.
        if (_targetCube != null && !_targetCube.IsDestroying())
        {
            HitTarget();
        }

        FlightStopped();
        GameObject.Destroy(gameObject);
    }
}
