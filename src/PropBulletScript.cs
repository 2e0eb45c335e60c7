using UnityEngine;

/// <summary>
/// The magic piece's script type. CheckSunOutput declares a variable of it but drives the pieces
/// through KingBoosterPowerPieceScript, so it holds nothing.
/// </summary>
public class PropBulletScript : MonoBehaviour {
}
