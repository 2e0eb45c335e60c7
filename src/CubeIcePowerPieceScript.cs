using UnityEngine;

/// <summary>
/// One half of a bear's ice attack: sweeps from its cell along the row or column and chains each
/// cube it passes in ice, until it leaves the visible window. Counted with PowerBirth/PowerDestroy
/// while it flies.
/// </summary>
public class CubeIcePowerPieceScript : LinePowerPieceScript {

    protected override bool HitCell(int x, int y)
    {
        GameEngine.GetInstance().ChangeCubeToIceWithLastPox(x, y);
        return false;
    }
}
