/*
 * Checks the saved records and start-up answers of the achievement, hero, AI and halo managers
 * against the static engine. Each test first clears the engine or builds the managers through
 * BuildManagers, whose frame runs their start-up code so records are read or written. Reloading is
 * checked by making a new manager over the same saved records without clearing them, so what one
 * instance saves is what the next one reads.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The stand-in engine is static (one scene, one PlayerPrefs), so tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EarlyTests
{
	// The scene's hero and AI managers, started on the first frame as Unity does. The saved
	// records are kept unless clear is set.
	static void BuildManagers (bool clear)
	{
		if (clear) {
			// Reset clears the scene and the saved records; skipping it lets this scene read what
			// an earlier one saved.
			EngineLoop.Reset ();
		}
		GameObject managers = new GameObject ("Managers");
		managers.AddComponent<CharacterManager> ();
		managers.AddComponent<AIManager> ();
		// The components start only on this frame, so their records are read or written here and
		// not at AddComponent.
		EngineLoop.RunFrame ();
	}

	// A fresh achievement manager reads the saved record, as on the next launch of the game.
	static AchievementManagr NewAchievementManagr ()
	{
		// Passing true allows a non-public constructor; each call builds a new manager that reads
		// the record again.
		return (AchievementManagr)Activator.CreateInstance (typeof(AchievementManagr), true);
	}

	[Fact]
	public void Achievements_DefaultsThenFinishedFlagSavedAndReadBack ()
	{
		EngineLoop.Reset ();
		AchievementManagr manager = NewAchievementManagr ();
		Assert.Equal (7, manager.GetArchievementCount ());
		foreach (AchievementVO vo in manager.GetArchievements ()) {
			Assert.False (vo.Finish);
		}

		manager.GetArchievement (2).Finish = true;
		// Flush writes the flags, so the reloaded manager sees index 2 finished and index 3 still
		// unfinished.
		manager.Flush ();

		AchievementManagr reloaded = NewAchievementManagr ();
		Assert.True (reloaded.GetArchievement (2).Finish);
		Assert.False (reloaded.GetArchievement (3).Finish);
	}

	[Fact]
	public void Achievements_WrongLengthRecordReplacedByDefaults ()
	{
		EngineLoop.Reset ();
		// Three bytes is not the seven-entry length, so the manager drops the record and saves a
		// seven-byte default.
		DataManager.saveRecord ("AchievementRecord", new byte[] { 1, 1, 1 });

		AchievementManagr manager = NewAchievementManagr ();
		Assert.Equal (7, manager.GetArchievementCount ());
		Assert.False (manager.GetArchievement (0).Finish);
		Assert.Equal (7, DataManager.loadRecord ("AchievementRecord").Length);
	}

	[Fact]
	public void Heroes_DefaultsFromHeroTable ()
	{
		BuildManagers (true);
		CharacterManager manager = CharacterManager.GetInstance ();
		Assert.Equal (26, manager.GetCharacterCount ());
		for (int i = 0; i < manager.GetCharacterCount (); i++) {
			CharacterVO vo = manager.GetCharacter (i);
			Assert.Equal (i + 1, vo.HeroID);
			// A hero starts unlocked exactly when its price in the hero table is 0.
			Assert.Equal (HeroManager.GetInstance ().GetHeroPrice (vo.HeroID) == 0, vo.Unlock);
			Assert.False (vo.Onboard);
			Assert.Equal (0, vo.Level);
		}
		// 26 heroes at 10 bytes each give the 260-byte record.
		Assert.Equal (260, DataManager.loadRecord ("CharacterRecord").Length);
	}

	[Fact]
	public void Heroes_AddExpOnTeamSavedAndReadBack ()
	{
		BuildManagers (true);
		CharacterManager manager = CharacterManager.GetInstance ();
		manager.GetCharacter (0).Onboard = true;
		manager.GetCharacter (1).Onboard = true;
		// The 250 is shared by the two heroes on the team, 125 each, which is enough for hero 1 to
		// reach level 1; hero 2 is off the team and gets nothing.
		manager.AddExp (250);

		// The next scene reads the record again.
		BuildManagers (false);
		CharacterManager reloaded = CharacterManager.GetInstance ();
		// BuildManagers (false) made a new instance, so the values below come from the saved
		// record.
		Assert.NotSame (manager, reloaded);
		Assert.Equal (2, reloaded.GetOnboardCharacterCount ());
		Assert.Equal (125, reloaded.GetCharacter (0).Exp);
		Assert.Equal (1, reloaded.GetCharacter (1).Level);
		Assert.Equal (0, reloaded.GetCharacter (2).Exp);
	}

	[Fact]
	public void Heroes_ShortRecordReplaced ()
	{
		EngineLoop.Reset ();
		// Ten zero bytes is shorter than 260, so the record is replaced by the defaults.
		DataManager.saveRecord ("CharacterRecord", new byte[10]);
		BuildManagers (false);

		Assert.Equal (26, CharacterManager.GetInstance ().GetCharacterCount ());
		Assert.Equal (1, CharacterManager.GetInstance ().GetCharacter (0).HeroID);
		Assert.Equal (260, DataManager.loadRecord ("CharacterRecord").Length);
	}

	[Fact]
	public void AI_FixedLineUpForStage3 ()
	{
		BuildManagers (true);
		ArrayList ais = AIManager.GetInstance ().GetAIs (3);
		Assert.Equal (2, ais.Count);
		// Stage 3 has a fixed line-up of heroes 4 then 3, both at AI level 7, in that order.
		Assert.Equal (4, (ais [0] as CharacterVO).HeroID);
		Assert.Equal (3, (ais [1] as CharacterVO).HeroID);
		Assert.Equal (7, (ais [0] as CharacterVO).AILevel);
		Assert.Equal (7, (ais [1] as CharacterVO).AILevel);
	}

	[Fact]
	public void AI_RandomLineUpForStage26 ()
	{
		BuildManagers (true);
		ArrayList ais = AIManager.GetInstance ().GetAIs (26);
		Assert.Equal (3, ais.Count);
		ArrayList ids = new ArrayList ();
		foreach (CharacterVO vo in ais) {
			Assert.InRange (vo.HeroID, 1, 26);
			// Stage 26 draws three different heroes, each at an AI level from 52 to 57.
			Assert.InRange (vo.AILevel, 52, 57);
			Assert.DoesNotContain (vo.HeroID, ids.ToArray ());
			ids.Add (vo.HeroID);
		}
	}

	[Fact]
	public void Halos_ResetsGiveNoBonus ()
	{
		EngineLoop.Reset ();
		HaloManager halo = HaloManager.GetInstance ();
		// With both sides reset and set up but no halo given, the attacks leave neutral values: no
		// dodge, a critical multiplier of 1, and no vampire, attack or protection bonus.
		halo.ResetCharacterHalo ();
		halo.ResetAIHalo ();
		halo.InitCharacterHalo ();
		halo.InitAIHalo ();
		halo.CharacterAttack ();
		halo.AIAttack ();

		Assert.False (halo.CharacterHaloDodge ());
		Assert.False (halo.AIHaloDodge ());
		Assert.Equal (1f, halo.CharacterHaloCritical ());
		Assert.Equal (1f, halo.AIHaloCritical ());
		Assert.Equal (0f, halo.CharacterVampire ());
		Assert.Equal (0f, halo.AIVampire ());
		Assert.Equal (0, halo.CharacterAttackPlusAmt ());
		Assert.Equal (0, halo.AIAttackPlusAmt ());
		Assert.Equal (0, halo.CharacterAttackSuperimposedAmt ());
		Assert.Equal (0, halo.AIAttackSuperimposedAmt ());
		Assert.Equal (0f, halo.CharacterProtectionAmt ());
		Assert.Equal (0f, halo.AIProtectionAmt ());
	}
}
