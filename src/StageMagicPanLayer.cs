using UnityEngine;

/// <summary>
/// Magic pan levels by colour. Level 1 has no colour of its own and uses the plain drop effect.
/// </summary>
public class StageMagicPanLayer {
    public const int GREEN = 2;
    public const int PURPLE = 3;
    public const int RED = 4;
    public const int YELLOW = 5;
    public const int SILVER = 6;
}
