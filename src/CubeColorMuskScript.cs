using UnityEngine;

/// <summary>
/// Sits on a colour musk frame. All musks share one object name, so the cell they cover is kept
/// here instead.
/// </summary>
public class CubeColorMuskScript : MonoBehaviour {

    private int _xCo = 0;
    private int _yCo = 0;

    public void SetXY(int x, int y)
    {
        _xCo = x;
        _yCo = y;
    }
}
