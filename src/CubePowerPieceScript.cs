using UnityEngine;

/// <summary>
/// One half of a rocket power: sweeps from its cell along the row or column and destroys each cube
/// it passes, until it leaves the visible window or meets an obstacle that stops rockets. Counted
/// with PowerBirth/PowerDestroy while it flies.
/// </summary>
public class CubePowerPieceScript : LinePowerPieceScript {

    // Set while the victory splash runs: the piece then clears its whole line.
    private bool destroyFlag = false;

    public bool DestroyFlag
    {
        get { return destroyFlag; }
        set { destroyFlag = value; }
    }

    protected override bool HitCell(int x, int y)
    {
        if (destroyFlag)
        {
            GameEngine.GetInstance().DestroyCubeByPower(x, y);
            return false;
        }
        return GameEngine.GetInstance().DestroyCubeWithLastPosPowerDisappear(x, y);
    }
}
