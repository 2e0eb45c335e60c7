using UnityEngine;

/// <summary>
/// One hero. The player's heroes keep Exp, Unlock and Onboard in the saved record and take their
/// Level from Exp; the AI opponents only use HeroID and AILevel.
/// </summary>
public class CharacterVO {
    private int _heroID;
    private int _exp;
    private bool _unlock;
    private bool _onboard;
    private int _aiLevel;

    public int HeroID
    {
        get
        {
            return _heroID;
        }
        set
        {
            _heroID = value;
        }
    }

    public int Exp
    {
        get
        {
            return _exp;
        }
        set
        {
            _exp = value;
        }
    }

    public bool Unlock
    {
        get
        {
            return _unlock;
        }
        set
        {
            _unlock = value;
        }
    }

    public bool Onboard
    {
        get
        {
            return _onboard;
        }
        set
        {
            _onboard = value;
        }
    }

    public int AILevel
    {
        get
        {
            return _aiLevel;
        }
        set
        {
            _aiLevel = value;
        }
    }

    /// <summary>
    /// The highest level whose experience this hero has reached.
    /// </summary>
    public int Level
    {
        get
        {
            int level = 0;
            while (level < ExpManager.MAX_LEVEL && ExpManager.LevelToExpEx(_heroID, level + 1) <= _exp)
            {
                level++;
            }
            return level;
        }
    }
}
