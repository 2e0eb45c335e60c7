using UnityEngine;

/// <summary>
/// Base of the pieces that sweep from their cell along the row or column (rocket, bear's ice, king
/// power) and work on each cell they pass, until they leave the visible window or their work stops
/// them. Counted with PowerBirth/PowerDestroy while they fly.
/// </summary>
public class LinePowerPieceScript : MonoBehaviour {

    // Panel units per second, about fifteen tiles.
    private const float MOVE_SPEED = 1200.0f;

    // 1 is x+1 (up a row), 2 is x-1, 3 is y-1 (left a column), 4 is y+1.
    private int _direction = 0;
    private int _lastX = -1;
    private int _lastY = -1;

    public void SetDirection(int direct)
    {
        _direction = direct;
    }

    // Works the piece on cell (x, y); true stops the piece there.
    protected virtual bool HitCell(int x, int y)
    {
        return false;
    }

    protected void Start()
    {
        GameEngine.GetInstance().PowerBirth();
    }

    protected void Update()
    {
        GameEngine engine = GameEngine.GetInstance();
        // The cell under the piece; GetCubePosition puts cell (x, y) at the centre of its tile.
        int x = Mathf.FloorToInt(transform.localPosition.y / engine.tileHeight);
        int y = Mathf.FloorToInt(transform.localPosition.x / engine.tileWidth);

        if (x < engine.CurrentWindowStartRow || x >= engine.CurrentWindowStartRow + 9 || y < 0 || y >= engine.colum)
        {
            PieceFinished();
            return;
        }

        // Each cell is hit once, on the first frame the piece is over it.
        if (x != _lastX || y != _lastY)
        {
            _lastX = x;
            _lastY = y;
            if (HitCell(x, y))
            {
                PieceFinished();
                return;
            }
        }

        float step = MOVE_SPEED * Time.deltaTime;
        switch (_direction)
        {
            case 1:
                transform.localPosition += new Vector3(0, step, 0);
                break;
            case 2:
                transform.localPosition -= new Vector3(0, step, 0);
                break;
            case 3:
                transform.localPosition -= new Vector3(step, 0, 0);
                break;
            case 4:
                transform.localPosition += new Vector3(step, 0, 0);
                break;
        }
    }

    private void PieceFinished()
    {
        GameEngine.GetInstance().PowerDestroy();
        GameObject.Destroy(gameObject);
        // Destroy takes effect at the end of the frame; this stops a second count in between.
        enabled = false;
    }
}
