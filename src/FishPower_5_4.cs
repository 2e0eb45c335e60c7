using UnityEngine;

/// <summary>
/// A bullet of the five-fruit fish power: flies from the power's cell to a fruit of the matched
/// type and crushes it. Counted in FishPower5BulletNum while it flies.
/// </summary>
public class FishPower_5_4 : MonoBehaviour {

    private const float FLY_TIME = 0.3f;

    private GameCube _targetCube = null;

    public void SetTargetCube(GameCube c)
    {
        _targetCube = c;
    }

    void Start()
    {
        GameEngine.GetInstance().FishPower5BulletNum++;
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
            GameEngine.GetInstance().NotifyFishPower5CrushAt(_targetCube);
            _targetCube.DestroyMeByPower(false);
        }

        GameEngine.GetInstance().FishPower5BulletNum--;
        GameObject.Destroy(gameObject);
    }
}
