/*
 * Drives a background frame tile that can slide to a grid cell and show one of several sand or Pao
 * sprites. SetCordinate sets the cell and StartMove begins the slide. Update then steps toward
 * that cube's position, offset by half a tile, flickering random SandMove sprites, until it
 * arrives and re-applies the stored type through SetType. SetType sets the sprite and reports the
 * cell to StageManager.
 */
using UnityEngine;

public class GameCubeBackgroundFrame : MonoBehaviour
{
    int _xCo = 0;
    int _yCo = 0;
    bool _moving = false;
    public const int MOVE_SPEED = 160;
    int _type = 0;

    UISprite _sprite;
    
    // Use this for initialization
    void Start ()
    {
        // SetType repeats this lookup because it can be called before Start has run.
        _sprite = (UISprite)(GetComponent(typeof(UISprite)));
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(_moving)
        {
            // Random.Range with int bounds excludes the maximum, so the names run from SandMove1
            // to SandMove6.
            _sprite.spriteName = "SandMove" + Random.Range(1, 7);

            Vector3 des = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);
            des = new Vector3(des.x - GameEngine.GetInstance().tileWidth / 2, des.y - GameEngine.GetInstance().tileHeight / 2, des.z);

            // Arrival is checked before stepping, so SetType runs on the frame after the position
            // reaches des. Exact float equality works here because each step snaps onto the target
            // once it is within one step.
            if(transform.localPosition.x == des.x && transform.localPosition.y == des.y)
            {
                _moving = false;

                SetType(_type);
            }

            // Each axis moves at most MoveSpeed per frame and both axes move in the same frame, so
            // paths can be diagonal. Every step also resets local z to 0.
            if(transform.localPosition.y != des.y)
            {
                if(transform.localPosition.y > des.y)
                {
                    if(transform.localPosition.y - des.y < MoveSpeed)
                        transform.localPosition = new Vector3(transform.localPosition.x, des.y, 0);
                    else
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - MoveSpeed, 0);
                }
                else
                {

                    if (des.y - transform.localPosition.y < MoveSpeed)
                        transform.localPosition = new Vector3(transform.localPosition.x, des.y, 0);
                    else
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + MoveSpeed, 0);
                }
            }

            if (transform.localPosition.x != des.x)
            {
                if (transform.localPosition.x > des.x)
                {
                    if (transform.localPosition.x - des.x < MoveSpeed)
                        transform.localPosition = new Vector3(des.x, transform.localPosition.y, 0);
                    else
                        transform.localPosition = new Vector3(transform.localPosition.x - MoveSpeed, transform.localPosition.y, 0);
                }
                else
                {

                    if (des.x - transform.localPosition.x < MoveSpeed)
                        transform.localPosition = new Vector3(des.x, transform.localPosition.y, 0);
                    else
                        transform.localPosition = new Vector3(transform.localPosition.x + MoveSpeed, transform.localPosition.y, 0);
                }
            }



        }
    }

    public void SetCordinate(int x, int y)
    {
        _xCo = x;
        _yCo = y;

    }

    public int GetCOX()
    {
        return _xCo;
    }

    public int GetCOY()
    {
        return _yCo;
    }

    public void StartMove()
    {
        _moving = true;
    }

    /// <summary>
    /// 160 units per second scaled by frame time: a 0.02 s frame moves 3.2 units.
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            return MOVE_SPEED * Time.deltaTime;
        }
    }

    /// <summary>
    /// Only codes 664, 665 and 18–21 change the sprite and report to StageManager; any other value
    /// is just stored. The report uses the current _xCo/_yCo, so SetCordinate must be called first.
    /// </summary>
    public void SetType(int t)
    {
        _type = t;

        if(_sprite == null)
        {
            _sprite = (UISprite)(GetComponent(typeof(UISprite)));
        }

        switch(t)
        {
            case 664:
                _sprite.spriteName = "CubeSand1";

                StageManager.GetInstance().SetBackgroundFrameSand1(_xCo, _yCo);
                break;
            case 665:
                _sprite.spriteName = "CubeSand2";
                StageManager.GetInstance().SetBackgroundFrameSand2(_xCo, _yCo);
                break;
            case 18:
                _sprite.spriteName = "CubePao1";
                StageManager.GetInstance().SetBackgroundFramePao1(_xCo, _yCo);
                break;
            case 19:
                _sprite.spriteName = "CubePao2";
                StageManager.GetInstance().SetBackgroundFramePao2(_xCo, _yCo);
                break;
            case 20:
                _sprite.spriteName = "CubePao3";
                StageManager.GetInstance().SetBackgroundFramePao3(_xCo, _yCo);
                break;
            case 21:
                _sprite.spriteName = "CubePao4";
                StageManager.GetInstance().SetBackgroundFramePao4(_xCo, _yCo);
                break;

        }
    }
}
