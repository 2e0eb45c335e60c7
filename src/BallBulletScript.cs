using UnityEngine;
using ProxGame;

/// <summary>
/// Flies from a ball spot to a fruit and turns it into a ball when it lands. The engine counts
/// the bullet in FlyingBeansNum and marks the target BallTargetd at launch; the landing takes
/// both back.
/// </summary>
public class BallBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.5f;

    // The engine's code for the bullet; the landing births the kind the bullet is named after.
    private int _bulletType = 0;
    private GameCube _targetCube = null;

    public void SetBulletType(int t)
    {
        _bulletType = t;
    }

    public void SetTargetCube(GameCube c)
    {
        _targetCube = c;
    }

    void Start()
    {
        // The target can be gone before the first frame; the bullet then lands where it is.
        if (_targetCube == null)
        {
            MoveTweenCompleteHandle();
            return;
        }
        Vector3 pos = GameEngine.GetInstance().GetCubePosition(_targetCube.GetCOX(), _targetCube.GetCOY());
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.localPosition.z), "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        // A target destroyed during the flight is left alone.
        if (_targetCube != null && !_targetCube.IsDestroying())
        {
            _targetCube.BallTargetd = false;
            _targetCube.ChangeCubeType((int)FruitType.BALL);
            GameEngine.GetInstance().NotifyCubeTypeChanged(_targetCube.GetCOX(), _targetCube.GetCOY(), (int)FruitType.BALL, _targetCube);
        }

        GameEngine.GetInstance().FlyingBeansNum--;
        GameObject.Destroy(gameObject);
    }
}
