using System;
using System.Collections.Generic;
using Billing;
using UnityEngine;
using Xunit;

// The board's jobs, played through the scene the start builds (host/GameScene) with the
// touches a finger gives. Rows count from 0 at the bottom; "up" is the next row, "right" the
// next column.
public static class Board
{
	/// <summary>
	/// The scene with stage started on a random board: the player is past the training stages,
	/// whose boards are fixed, and the seed makes the board repeatable.
	/// </summary>
	public static GameScene Play (int stage, int seed)
	{
		GameScene scene = GameScene.Build (0);
		UserManager.GetInstance ().Stage = 50;
		UnityEngine.Random.InitState (seed);
		scene.StartStage (stage);
		return scene;
	}

	public static int[,] Types (GameScene s)
	{
		int[,] t = new int[s.engine.row, s.engine.colum];
		for (int x = 0; x < s.engine.row; x++) {
			for (int y = 0; y < s.engine.colum; y++) {
				t [x, y] = s.TypeAt (x, y);
			}
		}
		return t;
	}

	static bool Plain (int t)
	{
		return t >= 1 && t <= 7;
	}

	// The longest line of one plain fruit through (x, y).
	public static int Line (int[,] t, int x, int y)
	{
		int type = t [x, y];
		if (!Plain (type)) {
			return 0;
		}
		int across = 1, down = 1;
		for (int c = y - 1; c >= 0 && t [x, c] == type; c--) across++;
		for (int c = y + 1; c < t.GetLength (1) && t [x, c] == type; c++) across++;
		for (int r = x - 1; r >= 0 && t [r, y] == type; r--) down++;
		for (int r = x + 1; r < t.GetLength (0) && t [r, y] == type; r++) down++;
		return Math.Max (across, down);
	}

	// The cells of the longest line through (x, y).
	public static List<int[]> LineCells (int[,] t, int x, int y)
	{
		List<int[]> across = new List<int[]> (), down = new List<int[]> ();
		for (int c = 0; c < t.GetLength (1); c++) {
			if (t [x, c] == t [x, y] && Math.Abs (c - y) < Line (t, x, y) && Run (t, x, c, x, y)) across.Add (new int[] { x, c });
		}
		for (int r = 0; r < t.GetLength (0); r++) {
			if (t [r, y] == t [x, y] && Math.Abs (r - x) < Line (t, x, y) && Run (t, r, y, x, y)) down.Add (new int[] { r, y });
		}
		return across.Count >= down.Count ? across : down;
	}

	// Whether every cell from (a, b) to (x, y) holds the same fruit.
	static bool Run (int[,] t, int a, int b, int x, int y)
	{
		for (int r = Math.Min (a, x); r <= Math.Max (a, x); r++) {
			for (int c = Math.Min (b, y); c <= Math.Max (b, y); c++) {
				if (t [r, c] != t [x, y]) return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A swap of two plain fruits, (x, y) with its neighbour up or right, for which want holds:
	/// it is given the board after the swap and the moved cell with the longer line. Returns false
	/// when the board has none.
	/// </summary>
	public static bool FindSwap (GameScene s, Func<int[,], int, int, bool> want, out int x, out int y, out string dir)
	{
		int[,] t = Types (s);
		for (x = 0; x < t.GetLength (0); x++) {
			for (y = 0; y < t.GetLength (1); y++) {
				foreach (string d in new string[] { "up", "right" }) {
					dir = d;
					int x2 = d == "up" ? x + 1 : x, y2 = d == "up" ? y : y + 1;
					if (x2 >= t.GetLength (0) || y2 >= t.GetLength (1) || !Plain (t [x, y]) || !Plain (t [x2, y2]) ||
						s.engine.IsCubeChained (x, y) || s.engine.IsCubeChained (x2, y2)) {
						continue;
					}
					int a = t [x, y];
					t [x, y] = t [x2, y2];
					t [x2, y2] = a;
					int l1 = Line (t, x, y), l2 = Line (t, x2, y2);
					bool ok = l1 >= l2 ? want (t, x, y) : want (t, x2, y2);
					t [x2, y2] = t [x, y];
					t [x, y] = a;
					if (ok) {
						return true;
					}
				}
			}
		}
		x = y = 0;
		dir = null;
		return false;
	}

	public static GameCube Cube (GameScene s, int x, int y)
	{
		GameObject g = s.CubeAt (x, y);
		return g == null ? null : g.GetComponent<GameCube> ();
	}

	public static int Gathered (int slot)
	{
		return StageManager.GetInstance ().GetGatherNum (slot);
	}
}

public class BoardTests
{
	// ---------------------------------------------------------------- jobs

	[Fact]
	public void StageStart_BoardFollowsLayout_NoReadyLine_TargetsAndMovesShown ()
	{
		GameScene s = Board.Play (2, 1);

		StageManager stage = StageManager.GetInstance ();
		Assert.Equal (9, s.engine.row);
		for (int x = 0; x < 9; x++) {
			for (int y = 0; y < 9; y++) {
				bool wall = (x == 0 || x == 8) && (y == 0 || y == 8);
				Assert.Equal (wall, stage.BackgroundBlockWall (x, y));
				if (wall) {
					Assert.True (s.CubeAt (x, y) == null);
				} else if (x < 4 || x > 5 || y < 3 || y > 5) {
					// Every cell but the walls and the blanks that start empty holds a fruit.
					Assert.True (s.CubeAt (x, y) != null);
				}
			}
		}
		// The engine's own match rule finds no line to clear on the settled board.
		Assert.False (s.engine.CheckDisappearAll (), s.DescribeBoard ());
		Assert.Equal ("25", GameTopBannerView.GetInstance ().movesLabel.text);
		Assert.Equal (StageManager.GATHER_MUD, stage.GetGatherType (1));
		Assert.Equal (24, stage.GetGatherTarget (1));
		Assert.Equal ("playing", s.State);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Drag_MakingLine_ClearsFallsRefillsCountsAndUsesMove ()
	{
		GameScene s = Board.Play (1, 3);
		int x, y, type = 0, col = 0;
		string dir;
		// A line of one of the two target fruits (slot 1 gathers fruit 1, slot 2 fruit 2); col is
		// one of its columns.
		Assert.True (Board.FindSwap (s, (t, a, b) => {
			type = t [a, b];
			col = b;
			return Board.Line (t, a, b) == 3 && type <= 2;
		}, out x, out y, out dir));
		List<GameObject> before = new List<GameObject> ();
		for (int r = 0; r < 9; r++) {
			for (int c = 0; c < 9; c++) {
				before.Add (s.CubeAt (r, c));
			}
		}
		GameObject top = s.CubeAt (8, col);

		s.Drag (x, y, dir);

		Assert.Equal (19, s.MovesLeft);
		// Each cleared fruit flew to its target on the banner, and nothing is in flight now.
		Assert.True (Board.Gathered (type) >= 3);
		Assert.Equal (0, s.engine.FlyingGatherBulletNum);
		int fresh = 0;
		for (int r = 0; r < 9; r++) {
			for (int c = 0; c < 9; c++) {
				Assert.True (s.CubeAt (r, c) != null);
				fresh += before.Contains (s.CubeAt (r, c)) ? 0 : 1;
			}
		}
		Assert.True (fresh >= 3);
		// The top fruit of a cleared column fell, unless a later line took it.
		Assert.True (top == null || s.CubeAt (8, col) != top);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Drag_MakingNoLine_SwapsBackAndUsesNoMove ()
	{
		GameScene s = Board.Play (1, 3);
		int x, y;
		string dir;
		Assert.True (Board.FindSwap (s, (t, lx, ly) => Board.Line (t, lx, ly) < 3, out x, out y, out dir));
		string board = s.DescribeBoard ();
		GameObject cube = s.CubeAt (x, y);

		s.Drag (x, y, dir);

		Assert.Equal (20, s.MovesLeft);
		Assert.Equal (board, s.DescribeBoard ());
		// The fruit went over and came back to its cell.
		Assert.Same (cube, s.CubeAt (x, y));
		Assert.Equal (s.engine.GetCubePosition (x, y), cube.transform.localPosition);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void LineOfFour_MakesPowerFruit_FiringItClearsItsLine ()
	{
		// The first seed whose board has a swap making a line of exactly four.
		GameScene s = null;
		int x = 0, y = 0;
		string dir = null;
		for (int seed = 1; seed < 20 && dir == null; seed++) {
			s = Board.Play (1, seed);
			Board.FindSwap (s, (t, a, b) => Board.Line (t, a, b) == 4, out x, out y, out dir);
		}
		Assert.NotNull (dir);

		s.Drag (x, y, dir);

		GameCube power = null;
		for (int r = 0; r < 9; r++) {
			for (int c = 0; c < 9; c++) {
				GameCube cube = Board.Cube (s, r, c);
				if (cube != null && cube.IsPowerCube ()) {
					power = cube;
				}
			}
		}
		Assert.NotNull (power);
		int pt = power.GetPowerType ();
		Assert.True (pt == GameCube.POWER_DESTROY_ROW || pt == GameCube.POWER_DESTROY_COLUM, "power " + pt);
		Assert.Contains (power.GetCubeType () + (pt == GameCube.POWER_DESTROY_ROW ? "r" : "c"), s.DescribeBoard ());
		int px = power.GetCOX (), py = power.GetCOY ();
		List<GameObject> line = new List<GameObject> ();
		for (int i = 0; i < 9; i++) {
			line.Add (pt == GameCube.POWER_DESTROY_ROW ? s.CubeAt (px, i) : s.CubeAt (i, py));
		}

		// The hammer destroys the power fruit, which fires.
		UserManager.GetInstance ().AddCorns (100);
		Assert.True (s.Hammer (px, py));

		foreach (GameObject g in line) {
			Assert.True (g == null, "a fruit of the line is left");
		}
		// The power pieces and gathered fruits have all landed.
		Assert.False (s.engine.HavePowerFlying ());
		Assert.Equal (0, s.engine.FlyingGatherBulletNum);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void HammerOnObstacles_StepsMudCloudWallAndChain_CountsTargets ()
	{
		// Stage 2: mud under a fruit steps down a level each time the fruit goes.
		GameScene s = Board.Play (2, 1);
		StageManager stage = StageManager.GetInstance ();
		UserManager.GetInstance ().AddCorns (1000);
		int mx = 1, my = 1;
		for (int x = 0; x < 9; x++) {
			for (int y = 0; y < 9; y++) {
				if (stage.BackgroundMud2 (x, y)) {
					mx = x;
					my = y;
				}
			}
		}
		Assert.True (stage.BackgroundMud2 (mx, my));
		int gathered = Board.Gathered (1);
		s.Hammer (mx, my);
		Assert.True (stage.BackgroundMud1 (mx, my));
		s.Hammer (mx, my);
		Assert.False (stage.BackgroundMudAll (mx, my));
		Assert.True (Board.Gathered (1) > gathered);

		// Stage 3: a cloud wall of level 1 goes and a fruit falls into its cell; a chain of level 2
		// steps down, and the last level frees the fruit and counts toward the chain target.
		s = Board.Play (3, 1);
		UserManager.GetInstance ().AddCorns (1000);
		Assert.Equal ((int)ProxGame.FruitType.MUSK_WALL_1, s.TypeAt (6, 0));
		s.Hammer (6, 0);
		Assert.NotEqual ((int)ProxGame.FruitType.MUSK_WALL_1, s.TypeAt (6, 0));
		Assert.True (s.CubeAt (6, 0) != null);

		Assert.True (Board.Cube (s, 4, 1).IsChain2 ());
		s.Hammer (4, 1);
		Assert.True (Board.Cube (s, 4, 1).IsChain1 ());
		gathered = Board.Gathered (1);
		s.Hammer (4, 0);
		Assert.False (s.engine.IsCubeChained (4, 0));
		Assert.True (Board.Gathered (1) > gathered);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void TargetsMet_ShowsVictoryAndUnlocksNextStage ()
	{
		GameScene s = GameScene.Build (1);
		StageManager stage = StageManager.GetInstance ();
		// All but the last line: one more line of fruit 2 wins.
		stage.AddGatherNum (1, 12);
		stage.AddGatherNum (2, 10);
		int x, y;
		string dir;
		Assert.True (Board.FindSwap (s, (t, lx, ly) => Board.Line (t, lx, ly) >= 3 && t [lx, ly] == 2, out x, out y, out dir));

		// The drag returns once the victory sequence has played out.
		s.Drag (x, y, dir);

		Assert.True (stage.CheckVictory ());
		Assert.Equal ("victory", s.State);
		Assert.Equal (2, UserManager.GetInstance ().Stage);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void OutOfMoves_ShowsOutOfMovesWindow_ThenLoseDialog ()
	{
		GameScene s = Board.Play (1, 27);
		StageManager.GetInstance ().StageMoves = 1;
		int x, y;
		string dir;
		Assert.True (Board.FindSwap (s, (t, lx, ly) => Board.Line (t, lx, ly) == 3, out x, out y, out dir));

		s.Drag (x, y, dir);

		Assert.Equal (0, s.MovesLeft);
		Assert.Equal ("out of moves", s.State);
		// Buying moves with no coins only warns.
		Assert.True (s.OutOfMovesButton (true));
		Assert.Equal ("out of moves", s.State);
		Assert.Contains ("window: Not enough coins!", s.Describe ());
		// Give up; the lose dialog comes after the fail animation.
		Assert.True (s.OutOfMovesButton (false));
		Assert.Equal ("lose", s.State);
		Assert.False (MessageWindow.GetInstance ().IsShowOutMovesWindow ());
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void BombRunsOut_WithMovesLeft_EndsInOutOfMovesWindow_ThenLoseDialog ()
	{
		GameScene s = Board.Play (9, 1);
		// Every bomb one step from going off. The counters reach 0 while the step's other board
		// updates still run, so the loss has to wait for the board to rest.
		for (int bx = 0; bx < s.engine.row; bx++) {
			for (int by = 0; by < s.engine.colum; by++) {
				GameCube bomb = Board.Cube (s, bx, by);
				if (bomb != null && bomb.IsBombCube ()) {
					bomb.SetBombCounter (1);
				}
			}
		}
		int x, y;
		string dir;
		Assert.True (Board.FindSwap (s, (t, lx, ly) => Board.Line (t, lx, ly) == 3, out x, out y, out dir));

		s.Drag (x, y, dir);

		Assert.Equal (0, s.MovesLeft);
		Assert.Equal ("out of moves", s.State);
		Assert.True (s.OutOfMovesButton (false));
		Assert.Equal ("lose", s.State);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void IdlePlay_ShowsHintOnAMove ()
	{
		GameScene s = Board.Play (1, 7);

		// The engine times idleness by the clock: after 4 s the hinted pair nudges its fruit sprites.
		s.Wait (5);

		System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match (s.Describe (), @"hint: (\d) (\d) with (\d) (\d)");
		Assert.True (m.Success, s.Describe ());
		int ax = int.Parse (m.Groups [1].Value), ay = int.Parse (m.Groups [2].Value);
		int bx = int.Parse (m.Groups [3].Value), by = int.Parse (m.Groups [4].Value);
		Assert.Equal (1, Math.Abs (ax - bx) + Math.Abs (ay - by));
		int[,] t = Board.Types (s);
		t [ax, ay] = s.TypeAt (bx, by);
		t [bx, by] = s.TypeAt (ax, ay);
		Assert.True (Board.Line (t, ax, ay) >= 3 || Board.Line (t, bx, by) >= 3);
	}

	[Fact]
	public void NoMoveBoard_Reshuffles ()
	{
		GameScene s = Board.Play (1, 42);
		// Two-by-two tiles of the four fruits leave no swap that makes a line.
		for (int r = 0; r < 9; r++) {
			for (int c = 0; c < 9; c++) {
				GameCube cube = Board.Cube (s, r, c);
				// A power fruit left by the opening cascades would be a move of its own.
				cube.DisablePower ();
				cube.SetCubeType (1 + r % 2 * 2 + c % 2, false);
				s.engine.NotifyCubeTypeChangedNoCheck (r, c, cube.GetCubeType (), cube);
			}
		}
		int x, y;
		string dir;
		Assert.False (Board.FindSwap (s, (t, a, b) => Board.Line (t, a, b) >= 3, out x, out y, out dir));
		string dead = s.DescribeBoard ();

		// Once the board is still the engine looks for a move, as it does after every fall.
		s.engine.NotifyPendingCheckIfCanSwitch ();
		s.RunUntilStill ();

		Assert.True (Board.FindSwap (s, (t, a, b) => Board.Line (t, a, b) >= 3, out x, out y, out dir), "no move: not reshuffled\n" + dead + "\n" + s.DescribeBoard ());
		Assert.NotEqual (dead.Substring (dead.Length / 2), s.DescribeBoard ().Substring (dead.Length / 2));
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void MovesBooster_AddsFiveMovesAtStart ()
	{
		GameScene s = GameScene.Build (0);
		JMBoosterPanel.GetInstance ().EnableBoost (1);
		s.StartStage (1);
		Assert.Equal (25, s.MovesLeft);
		Assert.Equal ("25", GameTopBannerView.GetInstance ().movesLabel.text);
	}

	[Fact]
	public void MagicWandBooster_ClearsEveryFruitOfTheAimedType ()
	{
		GameScene s = Board.Play (1, 27);
		GameBottomBannerView.GetInstance ().AddBoostByNumberEx (3, 1);
		int type = s.TypeAt (4, 4);
		List<GameObject> targets = new List<GameObject> ();
		for (int r = 0; r < 9; r++) {
			for (int c = 0; c < 9; c++) {
				if (s.TypeAt (r, c) == type) {
					targets.Add (s.CubeAt (r, c));
				}
			}
		}

		s.Booster (3, 4, 4);

		foreach (GameObject g in targets) {
			Assert.True (g == null);
		}
		Assert.Equal (0, GameBottomBannerView.GetInstance ().GetBoostNum (3));
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Hammer_DestroysTheFruitAndSpendsCoins_RefusedWithoutCoins ()
	{
		GameScene s = Board.Play (1, 13);
		GameObject cube = s.CubeAt (3, 3);
		s.Hammer (3, 3);
		Assert.False (cube == null);

		UserManager.GetInstance ().AddCorns (150);
		s.Hammer (3, 3);

		Assert.True (cube == null);
		Assert.True (s.CubeAt (3, 3) != null);
		Assert.Equal (50, UserManager.GetInstance ().Corns);
		Assert.Equal (20, s.MovesLeft);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void TallStage_ViewWindowScrollsToItsTop_ThenDownAsTheMudThereClears ()
	{
		// Twelve rows: the nine-row window moves up to rows 3 to 11 once the board is built.
		GameScene s = Board.Play (5, 1);
		Assert.Equal (3, s.engine.CurrentWindowStartRow);
		Assert.Equal (-3 * s.engine.tileHeight, s.engine._gamePanel.transform.localPosition.y);
		for (int y = 1; y < 8; y++) {
			Assert.True (s.CubeAt (11, y) != null);
		}

		// With the mud of row 10 gone the highest mud left is in row 1, under the window.
		UserManager.GetInstance ().AddCorns (1000);
		for (int y = 2; y <= 6; y++) {
			s.Hammer (10, y);
		}
		Assert.Equal (0, s.engine.CurrentWindowStartRow);
		Assert.Equal (0, s.engine._gamePanel.transform.localPosition.y);
		Assert.Contains ("view window: rows 0 to 8", s.Describe ());
		Assert.True (s.CubeAt (0, 4) != null);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void BackKey_ClosesTopOverlay_ThenPausesAndResumes ()
	{
		GameScene s = Board.Play (1, 17);
		MessageWindow.GetInstance ().ShowWarning ("test");

		s.Back ();
		Assert.False (MessageWindow.GetInstance ().IsMessageWindowOn ());
		Assert.Equal ("playing", s.State);

		s.Back ();
		Assert.Equal ("paused", s.State);
		s.Back ();
		Assert.Equal ("playing", s.State);
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Purchase_UnpaidAddsNothing_PaidAddsPackAndFirstBonusOnce ()
	{
		GameScene.Build (0);
		UserManager user = UserManager.GetInstance ();
		try {
			IAPConnection.GetInstance ().Purchase ("dPack1");
			Assert.Equal (0, user.Diamonds);
			Assert.Equal (0, user.Corns);
			Assert.False (IAPConnection.GetInstance ().Purchasing);

			StoreBilling.PaidForTest = true;
			IAPConnection.GetInstance ().Purchase ("dPack1");
			Assert.Equal (8 + 30, user.Diamonds);
			Assert.Equal (500, user.Corns);
			IAPConnection.GetInstance ().Purchase ("dPack2");
			Assert.Equal (38 + 42, user.Diamonds);
			Assert.Equal (500, user.Corns);
		} finally {
			StoreBilling.PaidForTest = false;
		}
	}

	// ---------------------------------------------------------------- rules

	[Fact]
	public void CubeKinds_PredicatesFollowTheTypeCodes ()
	{
		GameScene s = Board.Play (1, 3);
		GameCube cube = Board.Cube (s, 4, 4);
		cube.SetCubeType ((int)ProxGame.FruitType.HAT, false);
		Assert.True (cube.IsDiamondCube () && !cube.IsBombCube ());
		cube.SetCubeType ((int)ProxGame.FruitType.APPLE_FIVE, false);
		Assert.True (cube.IsBombCube () && cube.IsBombOfCubeType (2) && !cube.IsBombOfCubeType (1));
		cube.SetCubeType ((int)ProxGame.FruitType.PIG, false);
		Assert.True (cube.IsPigCube () && !cube.IsDiamondCube ());
		cube.SetCubeType ((int)ProxGame.FruitType.UFO_1, false);
		Assert.True (cube.IsUFOCube () && !cube.IsUFOCube2 ());
	}

	[Fact]
	public void Drag_LinesAtEachBoardEdgeAreFound ()
	{
		Func<int, int, bool>[] edges = {
			(x, y) => y == 0, (x, y) => y == 8, (x, y) => x == 0, (x, y) => x == 8,
		};
		foreach (Func<int, int, bool> edge in edges) {
			GameScene s = null;
			int x = 0, y = 0, lx = 0, ly = 0;
			string dir = null;
			for (int seed = 1; seed < 20 && dir == null; seed++) {
				s = Board.Play (1, seed);
				Board.FindSwap (s, (t, a, b) => {
					lx = a;
					ly = b;
					return Board.Line (t, a, b) == 3 && Board.LineCells (t, a, b).Exists (c => edge (c [0], c [1]));
				}, out x, out y, out dir);
			}
			Assert.NotNull (dir);
			int x2 = dir == "up" ? x + 1 : x, y2 = dir == "up" ? y : y + 1;
			int[,] after = Board.Types (s);
			int k = after [x, y];
			after [x, y] = after [x2, y2];
			after [x2, y2] = k;
			List<GameObject> line = new List<GameObject> ();
			foreach (int[] c in Board.LineCells (after, lx, ly)) {
				line.Add (c [0] == x && c [1] == y ? s.CubeAt (x2, y2) : c [0] == x2 && c [1] == y2 ? s.CubeAt (x, y) : s.CubeAt (c [0], c [1]));
			}

			s.Drag (x, y, dir);

			Assert.Equal (19, s.MovesLeft);
			foreach (GameObject g in line) {
				Assert.True (g == null, "a fruit of the edge line is left");
			}
		}
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Falls_RefillSlidesUnderAWall_AndFallsThroughEmptyBlanks ()
	{
		GameScene s = Board.Play (2, 1);
		UserManager.GetInstance ().AddCorns (1000);
		GameObject under = s.CubeAt (7, 0);

		// Nothing can fall into the cell under the corner wall: a neighbour slides in.
		s.Hammer (7, 0);
		Assert.True (under == null);
		Assert.True (s.CubeAt (7, 0) != null);
		Assert.True (s.CubeAt (8, 0) == null);

		// Under the blanks of rows 4 and 5 the refill comes down through them.
		s.Hammer (3, 4);
		for (int x = 0; x < 9; x++) {
			for (int y = 0; y < 9; y++) {
				bool blank = x >= 4 && x <= 5 && y >= 3 && y <= 5;
				Assert.True (StageManager.GetInstance ().BackgroundBlockWall (x, y) || blank || s.CubeAt (x, y) != null, "empty " + x + "," + y);
			}
		}
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void PowerCombo_RowAndColumnFruitsSwapped_EachFiresFromItsNewCell ()
	{
		// Stage 3's chain target keeps the stage going; row 5 is plain.
		GameScene s = Board.Play (3, 19);
		Board.Cube (s, 5, 4).ChangeToPowerCube (2);
		Board.Cube (s, 5, 5).ChangeToPowerCube (3);
		s.RunUntilStill ();
		Assert.True (Board.Cube (s, 5, 4).IsPowerCube () && Board.Cube (s, 5, 5).IsPowerCube ());
		List<GameObject> cross = new List<GameObject> ();
		for (int i = 0; i < 9; i++) {
			// The row fruit fires along row 5, the column fruit down column 4 where it now stands.
			foreach (int[] c in new int[][] { new int[] { 5, i }, new int[] { i, 4 } }) {
				// Chained fruits only lose a chain level.
				if (!s.engine.IsCubeChained (c [0], c [1])) {
					cross.Add (s.CubeAt (c [0], c [1]));
				}
			}
		}

		s.Drag (5, 4, "right");

		Assert.Equal (24, s.MovesLeft);
		foreach (GameObject g in cross) {
			Assert.True (g == null, "a fruit of the crossed lines is left");
		}
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Pickers_ReturnTheCubeAtTheCellTheyName_ButterflyAimsInsideTheTallWindow ()
	{
		GameScene s = Board.Play (1, 3);
		int x = 0, y = 0;
		Func<GameObject>[] pickers = {
			() => s.engine.GetARandomFruitForHoney (out x, out y), () => s.engine.GetARandomFruitForBoss (out x, out y),
			() => s.engine.GetARandomFruitForPumpkin (out x, out y), () => s.engine.GetARandomFruitForBeans (out x, out y),
			() => s.engine.GetARandomFruitForBall (out x, out y),
		};
		foreach (Func<GameObject> pick in pickers) {
			GameObject g = pick ();
			Assert.True (g != null && g == s.CubeAt (x, y));
		}

		// Stage 5's window starts at row 3: its mud in row 10 is the butterfly's, not that of row 1.
		s = Board.Play (5, 1);
		GameObject target = s.engine.GetARandomUnfinishedNonCubeTargetForButtonFly (out x, out y, 1);
		Assert.True (target != null);
		Assert.Equal (10, x);
		Assert.True (StageManager.GetInstance ().BackgroundMudAll (x, y));
	}

	[Fact]
	public void BoardEdges_BombAndMudSpreadAtAnEdgeKeepToTheBoard_NoEmptyCellPastIt ()
	{
		GameScene s = Board.Play (1, 5);
		// A bomb in the bottom row: the row below is off the board, the rows 0 and 1 convert.
		s.engine.NotifyBombAt (0, 4, 111, null);
		for (int x = 0; x <= 1; x++) {
			for (int y = 3; y <= 5; y++) {
				Assert.Equal (27, s.TypeAt (x, y));
			}
		}
		Assert.False (s.engine.IsEmptyCube (9, 4));
		Assert.False (s.engine.IsEmptyCube (4, 9));

		// Stage 2: mud spread from the left edge flies to the two mud cells of the board around it.
		s = Board.Play (2, 1);
		s.engine.BirthMudAround (1, 0);
		s.RunFrames (1);
		Assert.Equal (2, s.engine.FlyingMudNum);
		Assert.Empty (EngineLoop.errors);
	}
}
