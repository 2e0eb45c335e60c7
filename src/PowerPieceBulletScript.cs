using UnityEngine;

/// <summary>
/// Base of the power pieces that fly to a cell on the game panel (TargetPos, local) and work on
/// the cube there, CubeObj, with the power PowerFlag (sun output, super power piece).
/// </summary>
public class PowerPieceBulletScript : TargetPosBulletScript {

    // The engine sets it on every piece: the power code of a super piece, the fruit type of a sun
    // output piece; -1 none.
    protected int powerFlag = -1;
    protected GameObject cubeObj = null;

    public int PowerFlag
    {
        get { return powerFlag; }
        set { powerFlag = value; }
    }

    public GameObject CubeObj
    {
        get { return cubeObj; }
        set { cubeObj = value; }
    }

    protected override float FlyTime()
    {
        return 0.4f;
    }

    protected override bool FlyInLocal()
    {
        return true;
    }
}
