using UnityEngine;

/// <summary>
/// A boss's shot: flies from the boss anchor to a fruit and turns it into the bullet's fruit type.
/// Counted in FlyingBossBullet while it flies, so BossAtttacking holds until it lands.
/// </summary>
public class BossAttackBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.6f;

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
        GameEngine.GetInstance().FlyingBossBullet++;
        if (_targetCube == null)
        {
            MoveTweenCompleteHandle();
            return;
        }
        // The power panel lies over the game panel, so cell positions hold in it too.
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

        GameEngine.GetInstance().FlyingBossBullet--;
        GameObject.Destroy(gameObject);
    }
}
