/*
 * Handles presses on a board background tile while the engine's ChuiMode is on. The first press on
 * a tile moves the ChuiScript marker there and records the tile as ChuiX/ChuiY. A second press on
 * the same tile spends coins, destroys the cube there through the engine and ends ChuiMode.
 */
using UnityEngine;

public class GameCubeBackground : MonoBehaviour
{
    int _xCo = 0;
    int _yCo = 0;

	void Start()
    {
	
	}

	void Update()
    {
	
	}

    void OnPress(bool press)
    {
        // Grid coordinates come from the local position divided by 80, with y giving _xCo and x
        // giving _yCo: local (160, 240) gives _xCo 3, _yCo 2. Releases are ignored.
        _xCo = (int)(transform.localPosition.y / 80f);
        _yCo = (int)(transform.localPosition.x / 80f);

        if(StageManager.GetInstance().BackgroundBlockWall(_xCo, _yCo))
        {
            return;
        }

        if (GameEngine.GetInstance().ChuiMode == true)
        {
            if (press == true)
            {
                if (GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY == _yCo)
                {
                    DestroyByChui();
                    GameEngine.GetInstance().ChuiMode = false;
                }
                else
                {
                    ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x + 40, transform.localPosition.y + 40, -2);
                    GameEngine.GetInstance().ChuiX = _xCo;
                    GameEngine.GetInstance().ChuiY = _yCo;
                }
            }
        }
    }
    void DestroyByChui()
    {
        UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);

        MusicManager.GetInstance().PlaySE(EnumSoundSE.se_cha, 100, 1);

        GameEngine.GetInstance().DestroyCubeByBooster(_xCo, _yCo);
    }
}
