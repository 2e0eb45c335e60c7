using UnityEngine;

/// <summary>
/// Flies from a cube to a cell and lays mud there, or a bubble on a bubble stage; the same prefab
/// serves both. Counted in FlyingMudNum while it flies.
/// </summary>
public class MudBulletScript : MonoBehaviour {

    private const float FLY_TIME = 0.5f;

    private int _bulletType = 0;
    private GameObject _targetBlock = null;
    private int _targetX = 0;
    private int _targetY = 0;

    public void SetBulletType(int t)
    {
        _bulletType = t;
    }

    // The background block of the target cell; its sprite shows the new mud.
    public void SetTargetCube(GameObject c)
    {
        _targetBlock = c;
    }

    public void SetTargetCo(int x, int y)
    {
        _targetX = x;
        _targetY = y;
    }

    void Start()
    {
        GameEngine.GetInstance().FlyingMudNum++;
        Vector3 pos = GameEngine.GetInstance().GetCubePosition(_targetX, _targetY);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, transform.localPosition.z), "time", FLY_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        if (StageManager.GetInstance().IsGatherPao())
        {
            GameEngine.GetInstance().ChangeBlockToPao(_targetX, _targetY);
        }
        else if (!StageManager.GetInstance().BackgroundMudAll(_targetX, _targetY))
        {
            // A cell that already holds mud keeps its level.
            StageManager.GetInstance().SetBackgroundMud1(_targetX, _targetY);
            if (_targetBlock != null)
            {
                UISprite background = _targetBlock.GetComponent(typeof(UISprite)) as UISprite;
                background.spriteName = "CubeMud1";
                background.alpha = 1;
                background.depth = 10;
                background.MarkAsChanged();
            }
        }
        GameTopBannerView.GetInstance().UpdateTargetObj();

        GameEngine.GetInstance().FlyingMudNum--;
        GameObject.Destroy(gameObject);
    }
}
