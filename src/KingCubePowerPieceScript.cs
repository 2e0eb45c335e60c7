using UnityEngine;

/// <summary>
/// A king power piece: sweeps from the king's neighbour cell outward along the row or column and
/// raises the output of each fruit it passes, until it leaves the visible window. Counted with
/// PowerBirth/PowerDestroy while it flies.
/// </summary>
public class KingCubePowerPieceScript : LinePowerPieceScript {

    protected override bool HitCell(int x, int y)
    {
        GameEngine.GetInstance().IncreaseFruitsOutputWithTargetByTarget(x, y);
        return false;
    }
}
