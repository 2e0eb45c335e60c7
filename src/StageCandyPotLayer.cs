using UnityEngine;

/// <summary>
/// Colour codes of a candy pot cover, in the order of the cover-break effects (1 to 6).
/// </summary>
public class StageCandyPotLayer {
    public const int RED = 1;
    public const int PURPLE = 2;
    public const int ORANGE = 3;
    public const int GREEN = 4;
    public const int BLUE = 5;
    public const int FULL = 6;
}
