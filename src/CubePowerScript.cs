using UnityEngine;

/// <summary>
/// The power a power cube carries. When its cube is destroyed by a power sweep, the power flies on
/// to a random fruit and that fruit carries it from then on.
/// </summary>
public class CubePowerScript : MonoBehaviour {

    private const float FLY_TIME = 0.5f;

    private GameCube _targetCube = null;

    /// <summary>
    /// Called after the object has been moved onto the power panel and unlinked from its cube.
    /// </summary>
    public void FlyToRandomFruitEx()
    {
        int xCo, yCo;
        GameObject target = GameEngine.GetInstance().GetARandomFruitForPower(out xCo, out yCo);
        if (target == null)
        {
            // No fruit can take the power, so it is lost.
            GameObject.Destroy(gameObject);
            return;
        }

        _targetCube = target.GetComponent(typeof(GameCube)) as GameCube;
        // Keeps a second power from picking the same fruit while this one flies.
        _targetCube.PowerTargeted = true;

        GameEngine.GetInstance().NotifyCubePowerFlyStarted();
        GameEngine.GetInstance().PowerBirth();

        // The power panel lies over the game panel, so cell positions hold in it too.
        Vector3 pos = GameEngine.GetInstance().GetCubePosition(xCo, yCo);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.localPosition.z), "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        if (_targetCube != null && !_targetCube.IsDestroying())
        {
            _targetCube.PowerTargeted = false;
            transform.parent = _targetCube.transform;
            transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
            // The cube keeps this object as its power, or destroys it if it cannot carry one.
            _targetCube.NotifyCubePowerGen(gameObject, GameCube.CUBE_POWER_DIRECTION_LR);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }

        GameEngine.GetInstance().NotifyCubePowerFlyStopped();
        GameEngine.GetInstance().PowerDestroy();
    }
}
