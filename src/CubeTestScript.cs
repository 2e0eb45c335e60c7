using UnityEngine;

/// <summary>
/// A debug marker laid on each cell when test cubes are on; it keeps the cell it marks.
/// </summary>
public class CubeTestScript : MonoBehaviour {

    private int _xCo = 0;
    private int _yCo = 0;

    public void SetCoordinates(int x, int y)
    {
        _xCo = x;
        _yCo = y;
    }
}
