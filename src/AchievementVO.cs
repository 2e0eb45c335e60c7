/*
 * Data holder for one achievement: id, display name, detail text, icon sprite name and finished
 * flag. Each value is a property over a private field, and the setters store values without any
 * checks.
 */
using UnityEngine;

public class AchievementVO {
    private int _id;
    private string _name;
    private string _detail;
    private bool _finish;
    private string _image;

    public int Id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public string Detail
    {
        get
        {
            return _detail;
        }
        set
        {
            _detail = value;
        }
    }

    /// <summary>
    /// The only value AchievementManagr saves, as one byte per achievement; the other fields come
    /// from its defaults on every start.
    /// </summary>
    public bool Finish
    {
        get
        {
            return _finish;
        }
        set
        {
            _finish = value;
        }
    }

    public string Image
    {
        get
        {
            return _image;
        }
        set
        {
            _image = value;
        }
    }
}
