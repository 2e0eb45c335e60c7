using UnityEngine;

/// <summary>
/// Honey from a honey pot: flies to a fruit and turns it into the bullet's type when it lands.
/// The engine counts it in FlyingHoneyNum at launch; the landing takes it back off.
/// </summary>
public class HoneyBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.5f;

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
        if (_targetCube != null && !_targetCube.IsDestroying())
        {
            _targetCube.ChangeCubeType(_bulletType);
            GameEngine.GetInstance().NotifyCubeTypeChanged(_targetCube.GetCOX(), _targetCube.GetCOY(), _bulletType, _targetCube);
        }

        GameEngine.GetInstance().FlyingHoneyNum--;
        GameObject.Destroy(gameObject);
    }
}
