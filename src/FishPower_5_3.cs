using UnityEngine;

/// <summary>
/// A star stick of the five-fruit fish power; FishPowerStickScript stretches and fades it.
/// </summary>
public class FishPower_5_3 : FishPowerStickScript {
}
