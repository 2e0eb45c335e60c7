using UnityEngine;

/// <summary>
/// A star stick of the fish power; FishPowerStickScript stretches and fades it.
/// </summary>
public class FishPower_4_5 : FishPowerStickScript {
}
