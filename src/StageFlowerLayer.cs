using UnityEngine;

/// <summary>
/// Flower kinds, in the order of the flower destroy effects (1 to 6).
/// </summary>
public class StageFlowerLayer {
    public const int WHITE = 1;
    public const int YELLOW = 2;
    public const int RED = 3;
    public const int BLUE = 4;
    public const int YELLOW_BOX = 5;
    public const int GREEN_BOX = 6;
}
