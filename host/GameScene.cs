using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Does Unity's part when the game scene loads: creates the scene's objects with the game's
/// components and runs frames. The program and the tests build the scene through this class.
/// </summary>
public class GameScene
{
	public GameObject managers;

	public static GameScene Build ()
	{
		EngineLoop.Reset ();
		GameScene scene = new GameScene ();
		scene.managers = new GameObject ("Managers");
		scene.managers.AddComponent<CharacterManager> ();
		scene.managers.AddComponent<AIManager> ();
		// Unity starts the behaviours on the first frame.
		EngineLoop.RunFrame ();
		return scene;
	}

	public void RunFrames (int n)
	{
		for (int i = 0; i < n; i++) {
			EngineLoop.RunFrame ();
		}
	}

	public string DescribeHeroes ()
	{
		string s = "heroes:";
		foreach (CharacterVO vo in CharacterManager.GetInstance ().GetCharacters ()) {
			s += string.Format (" {0}{1}", vo.HeroID, vo.Unlock ? "" : "*");
		}
		return s + "   (* locked)";
	}

	public string DescribeAIs (int stage)
	{
		string s = "AI line-up for stage " + stage + ":";
		foreach (CharacterVO vo in AIManager.GetInstance ().GetAIs (stage)) {
			s += string.Format (" hero {0} level {1};", vo.HeroID, vo.AILevel);
		}
		return s;
	}
}
