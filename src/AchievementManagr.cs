/*
 * Keeps seven achievements and saves which ones are finished. The single instance, created on the
 * first GetInstance call, builds the default list and then overlays the finished flags from the
 * stored record, one byte per achievement in list order. A missing or wrongly sized record is
 * replaced by saving the defaults. Callers change entries through the returned list and call Flush
 * to save.
 */
using UnityEngine;
using System.Collections;
using System;


public class AchievementManagr {

    private static AchievementManagr _instance = null;
    private ArrayList _achievements = null;
    private const String RECORD_NAME = "AchievementRecord";
    private const int RECORD_NUM = 7;
    /// <summary>
    /// One byte per achievement, so the stored record is exactly 7 bytes long.
    /// </summary>
    private const int RECORD_LEN = 1 * RECORD_NUM;
    
    private AchievementManagr()
    {
        InitFromRecord();
    }

    public static AchievementManagr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AchievementManagr();
        }
        return _instance;
    }

    private void InitDefault()
    {
        AchievementVO vo = new AchievementVO();
        vo.Id = 1;
        vo.Name = "Achievement 1";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);

        vo = new AchievementVO();
        vo.Id = 2;
        vo.Name = "Achievement 2";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);

        vo = new AchievementVO();
        vo.Id = 3;
        vo.Name = "Achievement 3";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);

        vo = new AchievementVO();
        vo.Id = 4;
        vo.Name = "Achievement 4";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);

        vo = new AchievementVO();
        vo.Id = 5;
        vo.Name = "Achievement 5";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);

        vo = new AchievementVO();
        vo.Id = 6;
        vo.Name = "Achievement 6";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);

        vo = new AchievementVO();
        vo.Id = 7;
        vo.Name = "Achievement 7";
        vo.Detail = "Battle 5 times";
        vo.Image = "AchievementIcon1";
        vo.Finish = false;
        _achievements.Add(vo);
    }

    private void InitFromRecord()
    {
        _achievements = new ArrayList();
        // Defaults must exist before parsing, because ParseRecord only overwrites the Finish flags
        // of entries already in the list.
        InitDefault();
        ParseRecord(DataManager.loadRecord(RECORD_NAME));
    }

    private void ParseRecord(byte[] data)
    {
        // Any record whose length is not exactly 7 bytes, including an empty one, is rejected. The
        // defaults stay in place with nothing finished, and Flush overwrites the stored record
        // with them.
        if (data.Length == 0 || data.Length != RECORD_LEN)
        {
            Debug.Log("Achievement parse record failed.");
            Flush();
            return;
        }

        Debug.Log("Achievement parse record succeed.");

        for (int i = 0; i < _achievements.Count; ++i) {
            AchievementVO vo = _achievements[i] as AchievementVO;
            // Byte i belongs to achievement i; BitConverter.ToBoolean reads any nonzero byte as
            // true.
            vo.Finish = BitConverter.ToBoolean(data, i);
        }
    }

    public void Flush()
    {
        byte[] data = new byte[RECORD_LEN];

        for (int i = 0; i < _achievements.Count; ++i)
        {
            AchievementVO vo = _achievements[i] as AchievementVO;
            // BitConverter.GetBytes on a bool gives a single byte, 1 or 0, written at the
            // achievement's list index.
            BufferTool.CopyMemory(data, i, BitConverter.GetBytes(vo.Finish), 0, 1);
        }

        DataManager.saveRecord(RECORD_NAME, data);
    }

    /// <summary>
    /// Returns the internal list itself; changes made through it are saved only when Flush is
    /// called.
    /// </summary>
    public ArrayList GetArchievements()
    {
        return _achievements;
    }

    /// <summary>
    /// Returns null for an index outside 0 to Count-1 instead of throwing.
    /// </summary>
    public AchievementVO GetArchievement(int index)
    {
        if (index < 0 || index >= _achievements.Count)
        {
            return null;
        }

        return _achievements[index] as AchievementVO;
    }

    public int GetArchievementCount()
    {
        return _achievements.Count;
    }
}
