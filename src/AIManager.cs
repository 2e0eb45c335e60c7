/*
 * Supplies the opponent team for a stage: GetAIs takes a stage level and returns a list of
 * CharacterVO entries, each pairing a hero ID with an AI level. Levels 1 to 23 and 30 to 45 use a
 * fixed table of one to five opponents. Levels 24 to 29, and any level outside 1 to 45, fall
 * through to RandomLevel, which draws distinct heroes up to HeroManager's hero count and gives
 * them AI levels near twice the stage level. The component registers itself as the shared instance
 * in Start, and every GetAIs call refills and returns the same list object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A MonoBehaviour, so Unity creates it on a scene object and calls Start; other code reaches it
/// through GetInstance rather than constructing it.
/// </summary>
public class AIManager : MonoBehaviour {

	/// <summary>
	/// Set only in Start, so GetInstance returns null until Unity has run Start on this component;
	/// callers from other Start methods depend on script execution order.
	/// </summary>
	private static AIManager _instance = null;

	/// <summary>
	/// The one list that GetAIs clears, fills and hands back; its elements are CharacterVO objects
	/// stored untyped in an ArrayList.
	/// </summary>
	private ArrayList ais;

	// Use this for initialization
	void Start () {
        _instance = this;

        // Created before InitFromRecord, which adds to it directly.
        ais = new ArrayList();

        InitFromRecord();
	}

    /// <summary>
    /// Returns the component registered in Start rather than creating one, so it stays null if no
    /// scene object carries this script.
    /// </summary>
    public static AIManager GetInstance() {
        return _instance;
    }

    /// <summary>
    /// Seeds the list with five entries, hero IDs 10 through 14, each at AI level 1. GetAIs clears
    /// the list before filling it, so these entries are what it holds only until the first GetAIs
    /// call.
    /// </summary>
    private void InitFromRecord() {
        CharacterVO character = new CharacterVO();
        character.HeroID = 10;
        character.AILevel = 1;

        ais.Add(character);

        // The variable is reused but a new CharacterVO is created before each Add, so the five
        // entries are separate objects and do not share fields.
        character = new CharacterVO();
        character.HeroID = 11;
        character.AILevel = 1;

        ais.Add(character);

        character = new CharacterVO();
        character.HeroID = 12;
        character.AILevel = 1;

        ais.Add(character);

        character = new CharacterVO();
        character.HeroID = 13;
        character.AILevel = 1;

        ais.Add(character);

        character = new CharacterVO();
        character.HeroID = 14;
        character.AILevel = 1;

        ais.Add(character);
    }

    /// <summary>
    /// Builds the opponents for the given stage level. The switch adds a fixed team for levels that
    /// have one; if it added nothing, RandomLevel fills the list instead. List order is the order
    /// of the Add calls, and the result is the shared field itself, not a copy.
    /// </summary>
    public ArrayList GetAIs(int level) {
        // Empties the shared list first, which also empties any list a caller kept from an earlier
        // call, since both are the same object.
        ais.Clear();

        // Each case reuses the local variable but creates a new CharacterVO before every Add, so
        // no two entries are the same object.
        switch (level) {
            // Level 1 is one opponent, hero 1 at AI level 2. Up to level 9 most stages hold a
            // single hero, with the AI level rising by two or three per stage: 2, 4, 7, 9, 11, 14,
            // 16, 18, 20.
            case 1:
                CharacterVO character = new CharacterVO();
                character.HeroID = 1;
                character.AILevel = 2;

                ais.Add(character);
                break;
            case 2:
                character = new CharacterVO();
                character.HeroID = 2;
                character.AILevel = 4;

                ais.Add(character);
                break;
            // Level 3 is the first two-opponent team, heroes 4 and 3, both at AI level 7.
            case 3:
                character = new CharacterVO();
                character.HeroID = 4;
                character.AILevel = 7;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 3;
                character.AILevel = 7;

                ais.Add(character);
                break;
            case 4:
                character = new CharacterVO();
                character.HeroID = 1;
                character.AILevel = 9;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 3;
                character.AILevel = 9;

                ais.Add(character);
                break;
            case 5:
                character = new CharacterVO();
                character.HeroID = 5;
                character.AILevel = 11;

                ais.Add(character);

                break;
            case 6:
                character = new CharacterVO();
                character.HeroID = 6;
                character.AILevel = 14;

                ais.Add(character);
                break;
            case 7:
                character = new CharacterVO();
                character.HeroID = 7;
                character.AILevel = 16;

                ais.Add(character);
                break;
            case 8:
                character = new CharacterVO();
                character.HeroID = 9;
                character.AILevel = 18;

                ais.Add(character);
                break;
            case 9:
                character = new CharacterVO();
                character.HeroID = 10;
                character.AILevel = 20;

                ais.Add(character);
                break;
            // Level 10 fields three opponents with different AI levels: hero 11 at 25, hero 4 at
            // 22 and hero 3 at 20.
            case 10:
                character = new CharacterVO();
                character.HeroID = 11;
                character.AILevel = 25;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 4;
                character.AILevel = 22;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 3;
                character.AILevel = 20;

                ais.Add(character);
                break;
            // Level 11 is a single opponent again, hero 12 at AI level 25, so team size does not
            // grow steadily with level.
            case 11:
                character = new CharacterVO();
                character.HeroID = 12;
                character.AILevel = 25;

                ais.Add(character);
                break;
            case 12:
                character = new CharacterVO();
                character.HeroID = 10;
                character.AILevel = 20;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 13;
                character.AILevel = 27;

                ais.Add(character);
                break;
            case 13:
                character = new CharacterVO();
                character.HeroID = 15;
                character.AILevel = 30;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 14;
                character.AILevel = 30;

                ais.Add(character);
                break;
            // Level 14 has three opponents, heroes 15, 16 and 17, all at AI level 30.
            case 14:
                character = new CharacterVO();
                character.HeroID = 15;
                character.AILevel = 30;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 16;
                character.AILevel = 30;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 17;
                character.AILevel = 30;

                ais.Add(character);
                break;
            case 15:
                character = new CharacterVO();
                character.HeroID = 18;
                character.AILevel = 32;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 17;
                character.AILevel = 35;

                ais.Add(character);
                break;
            case 16:
                character = new CharacterVO();
                character.HeroID = 19;
                character.AILevel = 35;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 14;
                character.AILevel = 36;

                ais.Add(character);
                break;
            case 17:
                character = new CharacterVO();
                character.HeroID = 20;
                character.AILevel = 38;

                ais.Add(character);
                break;
            case 18:
                character = new CharacterVO();
                character.HeroID = 21;
                character.AILevel = 40;

                ais.Add(character);
                break;
            case 19:
                character = new CharacterVO();
                character.HeroID = 22;
                character.AILevel = 40;

                ais.Add(character);
                break;
            case 20:
                character = new CharacterVO();
                character.HeroID = 23;
                character.AILevel = 44;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 20;
                character.AILevel = 44;

                ais.Add(character);
                break;
            case 21:
                character = new CharacterVO();
                character.HeroID = 24;
                character.AILevel = 45;

                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 10;
                character.AILevel = 45;

                ais.Add(character);
                break;
            case 22:
                character = new CharacterVO();
                character.HeroID = 25;
                character.AILevel = 48;

                ais.Add(character);
                break;
            // Level 23 is the last fixed stage before the random band: hero 26 at AI level 50.
            case 23:
                character = new CharacterVO();
                character.HeroID = 26;
                character.AILevel = 50;

                ais.Add(character);
                break;
            // Levels 24 through 29 add nothing, so the list stays empty and the random branch
            // below builds their teams.
            case 24:
                break;
            case 25:
                break;
            case 26:
                break;
            case 27:
                break;
            case 28:
                break;
            case 29:
                break;
            // From level 30 the table returns two to five opponents per stage, with AI levels from
            // 60 upward; level 30 itself has five heroes with AI levels 60 to 66.
            case 30:
                character = new CharacterVO();
                character.HeroID = 16;
                character.AILevel = 63;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 22;
                character.AILevel = 62;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 26;
                character.AILevel = 66;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 15;
                character.AILevel = 60;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 11;
                character.AILevel = 61;
                ais.Add(character);
                break;
            case 31:
                character = new CharacterVO();
                character.HeroID = 23;
                character.AILevel = 64;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 22;
                character.AILevel = 64;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 20;
                character.AILevel = 64;
                ais.Add(character);
                break;
            case 32:
                character = new CharacterVO();
                character.HeroID = 13;
                character.AILevel = 66;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 23;
                character.AILevel = 66;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 18;
                character.AILevel = 66;
                ais.Add(character);
                break;
            case 33:
                character = new CharacterVO();
                character.HeroID = 23;
                character.AILevel = 68;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 10;
                character.AILevel = 68;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 4;
                character.AILevel = 68;
                ais.Add(character);
                break;
            // Level 34 has two opponents, heroes 2 and 22, both at AI level 68.
            case 34:
                character = new CharacterVO();
                character.HeroID = 2;
                character.AILevel = 68;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 22;
                character.AILevel = 68;
                ais.Add(character);
                break;
            case 35:
                character = new CharacterVO();
                character.HeroID = 20;
                character.AILevel = 70;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 25;
                character.AILevel = 71;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 26;
                character.AILevel = 70;
                ais.Add(character);
                break;
            case 36:
                character = new CharacterVO();
                character.HeroID = 1;
                character.AILevel = 73;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 12;
                character.AILevel = 72;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 15;
                character.AILevel = 73;
                ais.Add(character);
                break;
            case 37:
                character = new CharacterVO();
                character.HeroID = 16;
                character.AILevel = 75;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 5;
                character.AILevel = 75;
                ais.Add(character);
                break;
            case 38:
                character = new CharacterVO();
                character.HeroID = 24;
                character.AILevel = 79;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 20;
                character.AILevel = 78;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 6;
                character.AILevel = 78;
                ais.Add(character);
                break;
            case 39:
                character = new CharacterVO();
                character.HeroID = 2;
                character.AILevel = 83;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 1;
                character.AILevel = 82;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 19;
                character.AILevel = 83;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 18;
                character.AILevel = 60;
                ais.Add(character);
                break;
            case 40:
                character = new CharacterVO();
                character.HeroID = 4;
                character.AILevel = 84;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 11;
                character.AILevel = 84;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 26;
                character.AILevel = 85;
                ais.Add(character);
                break;
            case 41:
                character = new CharacterVO();
                character.HeroID = 19;
                character.AILevel = 90;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 13;
                character.AILevel = 90;
                ais.Add(character);
                break;
            case 42:
                character = new CharacterVO();
                character.HeroID = 24;
                character.AILevel = 90;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 19;
                character.AILevel = 90;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 13;
                character.AILevel = 90;
                ais.Add(character);
                break;
            // Level 43 has five opponents with AI levels from 90 to 95.
            case 43:
                character = new CharacterVO();
                character.HeroID = 10;
                character.AILevel = 95;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 13;
                character.AILevel = 90;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 24;
                character.AILevel = 93;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 25;
                character.AILevel = 94;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 17;
                character.AILevel = 93;
                ais.Add(character);
                break;
            // Level 44 has five opponents with AI levels from 97 to 100.
            case 44:
                character = new CharacterVO();
                character.HeroID = 18;
                character.AILevel = 98;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 23;
                character.AILevel = 100;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 6;
                character.AILevel = 98;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 20;
                character.AILevel = 99;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 9;
                character.AILevel = 97;
                ais.Add(character);
                break;
            // Level 45 is the last table entry: five heroes all at AI level 100, the highest value
            // anywhere in the table.
            case 45:
                character = new CharacterVO();
                character.HeroID = 26;
                character.AILevel = 100;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 11;
                character.AILevel = 100;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 22;
                character.AILevel = 100;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 1;
                character.AILevel = 100;
                ais.Add(character);

                character = new CharacterVO();
                character.HeroID = 18;
                character.AILevel = 100;
                ais.Add(character);
                break;
        }

        //random
        if (ais.Count == 0) {
            // Runs only when the switch added nothing: levels 24 to 29 and any level outside 1 to
            // 45, such as 0, a negative level, or 46 and above.
            RandomLevel(ais, level);
        }

        // The caller gets the shared field, so the contents stay valid only until the next GetAIs
        // call.
        return ais;
    }

    /// <summary>
    /// Appends a random team to the given list. Team size depends on the stage level, hero IDs are
    /// unique within the list, and AI levels are tied to twice the stage level. GetAIs passes an
    /// empty list, so uniqueness is only checked against heroes added in this same call.
    /// </summary>
    private void RandomLevel(ArrayList ais, int level) {
        CharacterVO character;
        int count = UnityEngine.Random.Range(2, 6);
        // Team size by level: 24 gives 2, 25 and 26 give 3, 27 and 28 give 4, 29 gives 5. Every
        // other level, which here means levels outside the table, also gets 5.
        switch (level) {
            case 24:
                count = 2;
                break;
            case 25:
                count = 3;
                break;
            case 26:
                count = 3;
                break;
            case 27:
                count = 4;
                break;
            case 28:
                count = 4;
                break;
            case 29:
                count = 5;
                break;
            default:
                count = 5;
                break;
        }
        // Each pass creates one new entry, so the list grows by exactly count entries.
        for (int i = 0; i < count; ++i) {
            character = new CharacterVO();
            // The integer overload of Random.Range excludes its maximum, so this draws an ID from
            // 1 to GetHeroCount() inclusive, matching the 1-based hero IDs that CharacterManager
            // assigns.
            character.HeroID = UnityEngine.Random.Range(1, HeroManager.GetInstance().GetHeroCount() + 1);
            // Redraws until the ID is not already in the list; the loop can only finish if
            // HeroManager reports at least as many heroes as count.
            while (ContainID(ais, character.HeroID)) {
                character.HeroID = UnityEngine.Random.Range(1, HeroManager.GetInstance().GetHeroCount() + 1);
            }
            // The maximum is excluded here too, so the AI level falls from level*2 to level*2+5.
            // For level 26 that is 52 to 57; for level 46 it is 92 to 97.
            character.AILevel = UnityEngine.Random.Range(level * 2, level * 2 + 6);

            ais.Add(character);
        }
    }

    /// <summary>
    /// Linear search of the list for an entry with the given hero ID, reading each element as a
    /// CharacterVO. It returns false for an empty list and stops at the first match.
    /// </summary>
    private bool ContainID(ArrayList ais, int id) {
        CharacterVO character;
        for (int i = 0; i < ais.Count; ++i) {
            character = ais[i] as CharacterVO;
            if (character.HeroID == id) {
                return true;
            }
        }
        return false;
    }

    public void FlushRecord() {
    }
}
