using System;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project host -- STAGE`. Builds the scene, prints what it holds, then
/// reads typed commands from standard input until `quit` or the end of input.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		int stage = 1;
		if (args.Length > 0 && !int.TryParse (args [0], out stage)) {
			Console.Error.WriteLine ("usage: Host STAGE");
			return 2;
		}
		Debug.quiet = Environment.GetEnvironmentVariable ("GAME_TRACE") == null;
		GameScene scene = GameScene.Build ();
		Console.WriteLine (scene.DescribeHeroes ());
		Console.WriteLine (scene.DescribeAIs (stage));
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (words [0] == "quit") {
				break;
			}
			Console.WriteLine ("unknown command: " + line);
		}
		return 0;
	}
}
