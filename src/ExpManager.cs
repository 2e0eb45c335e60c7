using UnityEngine;

/// <summary>
/// The experience curve of the heroes.
/// </summary>
public class ExpManager {

    public const int MAX_LEVEL = 100;

    /// <summary>
    /// Total experience a hero needs to reach the level; level 0 needs none. Every hero shares
    /// the same curve: 100 times the level squared, so level 1 needs 100 and level 10 needs
    /// 10000.
    /// </summary>
    public static int LevelToExpEx(int heroID, int level)
    {
        return 100 * level * level;
    }
}
