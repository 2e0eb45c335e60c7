/*
 * Holds the player's roster of heroes and stores it under "CharacterRecord". Each hero is stored
 * as a 10-byte unit: HeroID and Exp as 32-bit integers, then one byte each for Unlock and Onboard.
 * Start registers the instance and loads the record. A record that is too short is replaced by
 * defaults built from HeroManager, which must already be available. AddExp splits experience among
 * the unlocked heroes that are onboard and saves straight away.
 */
using UnityEngine;
using System.Collections;
using System;

public class CharacterManager : MonoBehaviour {

    private static CharacterManager _instance = null;

    private ArrayList characters = null;

    private const String RECORD_NAME = "CharacterRecord";
    /// <summary>
    /// 4 + 4 + 1 + 1 gives 10 bytes per hero, so a full record for 26 heroes is 260 bytes.
    /// </summary>
    private const int RECORD_UNIT_LEN = 4 + 4 + 1 + 1;
    private const int RECORD_PREDEF_CHARACTER_COUNT = 26;
    private const int RECORD_LEN = RECORD_PREDEF_CHARACTER_COUNT * RECORD_UNIT_LEN;

    private const bool LEVEL_DEBUG = false;

    // Use this for initialization
    void Start () {
        _instance = this;

        characters = new ArrayList();

        InitFromRecord();
    }


    public static CharacterManager GetInstance()
    {
        return _instance;
    }

    private void InitDefault() {
        CharacterVO vo;

        // Creates one entry per hero with IDs 1 to GetHeroCount(), each starting at the experience
        // LevelToExpEx(0, 0) returns and not onboard. Heroes with a price above zero start locked;
        // free ones start unlocked.
        for (int i = 0; i < HeroManager.GetInstance().GetHeroCount(); ++i) {
            vo = new CharacterVO();
            vo.HeroID = i + 1;

            vo.Exp = ExpManager.LevelToExpEx(0, 0);
            if (HeroManager.GetInstance().GetHeroPrice(vo.HeroID) > 0) {
                vo.Unlock = false;
            } else {
                vo.Unlock = true;
            }

            if (i == 0) {
                vo.Onboard = false;
            } else {
                vo.Onboard = false;
            }

            characters.Add(vo);
        }
    }

    private void InitFromRecord()
    {
        ParseRecord(DataManager.loadRecord(RECORD_NAME));
    }

    private void ParseRecord(byte[] data)
    {
        // A record shorter than 260 bytes, including an empty one, is discarded: defaults are
        // built and immediately saved over it.
        if (data.Length < RECORD_LEN)
        {
            InitDefault();
            Debug.Log("Character parse record failed.");
            Flush();
            return;
        }

        Debug.Log("Character parse record succeed.");

        CharacterVO vo;
        // Reads as many whole units as the data holds. A 265-byte record gives 26 entries and
        // ignores the last 5 bytes, and a longer record can give more than 26 entries.
        for(int i = 0 ; i < data.Length / RECORD_UNIT_LEN ; ++i) {
            vo = new CharacterVO();
            // BitConverter uses the machine's byte order, which matches how Flush writes the same
            // offsets.
            vo.HeroID = BitConverter.ToInt32(data, i * RECORD_UNIT_LEN);
            vo.Exp = BitConverter.ToInt32(data, i * RECORD_UNIT_LEN + 4);
            vo.Unlock = BitConverter.ToBoolean(data, i * RECORD_UNIT_LEN + 8);
            vo.Onboard = BitConverter.ToBoolean(data, i * RECORD_UNIT_LEN + 9);
            characters.Add(vo);
        }
    }

    public void Flush()
    {
        // The buffer is sized by the current list count, so the record grows or shrinks with the
        // roster instead of staying at 260 bytes.
        byte[] data = new byte[RECORD_UNIT_LEN * characters.Count];
        int i = 0;
        for (i = 0; i < characters.Count; ++i)
        {
            CharacterVO vo = characters[i] as CharacterVO;
            BufferTool.CopyMemory(data, i * RECORD_UNIT_LEN, BitConverter.GetBytes(vo.HeroID), 0, 4);
            BufferTool.CopyMemory(data, i * RECORD_UNIT_LEN + 4, BitConverter.GetBytes(vo.Exp), 0, 4);
            BufferTool.CopyMemory(data, i * RECORD_UNIT_LEN + 8, BitConverter.GetBytes(vo.Unlock), 0, 1);
            BufferTool.CopyMemory(data, i * RECORD_UNIT_LEN + 9, BitConverter.GetBytes(vo.Onboard), 0, 1);
        }

        DataManager.saveRecord(RECORD_NAME, data);
    }

    public ArrayList GetCharacters() {
        return characters;
    }

    public CharacterVO GetCharacter(int index) {
        if (index < 0 || index >= characters.Count) {
            return null;
        }

        return characters[index] as CharacterVO;
    }

    public int GetCharacterCount() {
        return characters.Count;
    }

    public ArrayList GetOnboardCharacters() {
        ArrayList on = new ArrayList();
        for (int i = 0; i < characters.Count; ++i) {
            // A hero counts as onboard only if it is also unlocked; an onboard but locked hero is
            // left out.
            if ((characters[i] as CharacterVO).Unlock && (characters[i] as CharacterVO).Onboard) {
                on.Add(characters[i]);
            }
        }
        return on;
    }

    public int GetOnboardCharacterCount() {
        int count = 0;
        for (int i = 0; i < characters.Count; ++i) {
            if ((characters[i] as CharacterVO).Unlock && (characters[i] as CharacterVO).Onboard) {
                count++;
            }
        }
        return count;
    }

    public void AddExp(int exp) {
        int count = GetOnboardCharacterCount();
        if (count == 0) {
            return;
        }
        // Integer division drops the remainder: 100 experience split among 3 heroes gives 33 each,
        // and 1 point is lost. With no onboard heroes the method returns before saving.
        exp = exp / count;

        CharacterVO vo;
        for (int i = 0; i < characters.Count; ++i) {
            vo = characters[i] as CharacterVO;
            if (vo.Unlock && vo.Onboard) {
                vo.Exp += exp;
            }
        }

        Flush();
    }

    /// <summary>
    /// Returns the stored experience of the first entry matching both the hero ID and the level. If
    /// none matches, it falls back to ExpManager.LevelToExpEx for that hero and level.
    /// </summary>
    public int GetCharacterExp(int heroID, int level) {
        CharacterVO vo;
        for (int i = 0; i < characters.Count; ++i) {
            vo = characters[i] as CharacterVO;
            if (vo.HeroID == heroID && vo.Level == level) {
                return vo.Exp;
            }
        }
        return ExpManager.LevelToExpEx(heroID, level);
    }
}
