/*
 * Reads a stage number from the command line, checks that the stage exists as a resource, builds
 * the scene and prints the board with the command list. Each input line is then split into words,
 * and the first word picks a GameScene action. After an action the full description is printed
 * again. Commands that only print (heroes, ai), unknown words and bad arguments print their own
 * text and skip the board. Exit code 2 marks a bad argument or a missing stage.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project host -- STAGE`. Builds the scene, starts the stage, prints the
/// board and reads typed commands from standard input until `quit` or the end of input.
/// </summary>
public static class Program
{
	const string Help = "commands: drag ROW COL left|right|up|down, tap ROW COL, hammer ROW COL, " +
		"booster N ROW COL, buy PACK (dPack1 to dPack6, LPack), buymoves, giveup, wait SECONDS, back, splash, board, heroes, ai, quit " +
		"(rows count from 0 at the bottom)";

	public static int Main (string[] args)
	{
		// With no argument the stage is 1; "Host abc" fails TryParse and returns 2.
		int stage = 1;
		if (args.Length > 0 && !int.TryParse (args [0], out stage)) {
			Console.Error.WriteLine ("usage: Host STAGE");
			return 2;
		}
		// The stage screen only lists the stages the game ships.
		if (Resources.Load ("stages/stage" + stage) == null) {
			Console.Error.WriteLine ("no stage " + stage + " (stages are in src/Resources/stages)");
			return 2;
		}
		// Any value of GAME_TRACE, even an empty one, leaves quiet false.
		Debug.quiet = Environment.GetEnvironmentVariable ("GAME_TRACE") == null;
		GameScene scene = GameScene.Build (stage);
		Console.WriteLine ("stage " + stage);
		Console.WriteLine (scene.Describe ());
		Console.WriteLine (Help);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Trim ().Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) {
				continue;
			}
			if (w [0] == "quit") {
				break;
			}
			// Only drag, tap and hammer can set this to false; every other command leaves it true.
			bool done = true;
			try {
				switch (w [0]) {
				case "drag":
					// An unknown direction also returns false, so it prints "no cube there" too.
					done = scene.Drag (int.Parse (w [1]), int.Parse (w [2]), w [3]);
					break;
				case "tap":
					done = scene.Tap (int.Parse (w [1]), int.Parse (w [2]));
					break;
				case "hammer":
					done = scene.Hammer (int.Parse (w [1]), int.Parse (w [2]));
					break;
				case "booster":
					scene.Booster (int.Parse (w [1]), int.Parse (w [2]), int.Parse (w [3]));
					break;
				case "buymoves":
				case "giveup":
					if (!scene.OutOfMovesButton (w [0] == "buymoves")) {
						Console.WriteLine ("no out-of-moves window");
						continue;
					}
					break;
				case "wait":
					scene.Wait (int.Parse (w [1]));
					break;
				case "back":
					scene.Back ();
					break;
				case "buy":
					scene.Buy (w [1]);
					break;
				case "splash":
					scene.Splash ();
					break;
				case "board":
					break;
				case "heroes":
					Console.WriteLine (scene.DescribeHeroes ());
					continue;
				case "ai":
					Console.WriteLine (scene.DescribeAIs (stage));
					continue;
				default:
					Console.WriteLine (Help);
					continue;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine (Help);
				continue;
			}
			if (!done) {
				Console.WriteLine ("no cube there");
			}
			Console.WriteLine (scene.Describe ());
		}
		return 0;
	}
}
