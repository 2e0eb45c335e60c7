using System;
using UnityEngine;
using Xunit;

// The stage files under src/Resources/stages and what StageManager answers from them. Rows count
// from 0 at the bottom; the files write the top row first.
public class StageTests
{
	// The stage counters ask the engine for the board's width, so the scene is there.
	static StageManager Load (int stage)
	{
		GameScene.Build (0);
		StageManager.GetInstance ().ReInitStageData (stage);
		return StageManager.GetInstance ();
	}

	[Fact]
	public void StageFile_LoadsIntoCellAndTargetAnswers ()
	{
		StageManager m = Load (3);
		Assert.Equal (3, m.StageMode);
		Assert.Equal (25, m.StageMoves);
		Assert.Equal (4, m.CubeTypeCount);
		Assert.Equal (9, StageData.GetInstance ().GetStageRow ());
		Assert.Equal (StageManager.GATHER_CHAIN, m.GetGatherType (1));
		Assert.Equal (8, m.GetGatherTarget (1));
		Assert.Equal (3, m.GetGatherType (2));
		Assert.True (m.IsGatherChain ());
		Assert.True (m.CubeTypeInGather (3));
		Assert.False (m.CubeTypeInGather (1));
		Assert.Equal (3, m.GetUnfinishedCubeType ());
		// Main layer, the top row written first: row 4 holds chains, row 6 cloud walls, row 2 cloud chains.
		Assert.True (m.BackgroundBlockChain1 (4, 0) && m.BackgroundBlockChain2 (4, 1) && m.BackgroundBlockChain3 (4, 2));
		Assert.True (m.BackgroundChain1Mud1 (4, 4));
		Assert.True (m.BackgroundCloudWall1 (6, 0) && m.BackgroundCloudWall3 (6, 2));
		Assert.True (m.BackgroundCloudChain1 (2, 0) && m.BackgroundCloudWall1Mud1 (2, 3) && m.BackgroundCloudChain1Mud1 (2, 5));
		Assert.True (m.BackgroundBlockBlank (0, 0));
		Assert.True (m.BackgroundFrameChain1 (1, 3) && m.BackgroundFrameChain2 (1, 5));
		Assert.False (m.BackgroundFrameChain1 (1, 4));

		// A target without a count is what the layout holds: 24 levels of mud on stage 2.
		m = Load (2);
		Assert.Equal (StageManager.GATHER_MUD, m.GetGatherType (1));
		Assert.Equal (24, m.GetGatherTarget (1));
		Assert.True (m.BackgroundBlockWall (0, 0) && m.BackgroundBlockWall (8, 8));
		Assert.True (m.BackgroundBlankNoCubeMud1 (4, 3) && m.BackgroundBlockBlankNoCube (5, 4));
		Assert.True (m.BackgroundFrameMud1 (7, 0) && m.BackgroundFrameMud2 (1, 1));
		// Its four corner walls, counted over the board's nine rows.
		Assert.Equal (4, StageData.GetInstance ().GetStageWallNum ());

		// Stage 8: a belt whose ends link to each other, a volution pair, borders and colour frames.
		m = Load (8);
		int r, c;
		Assert.True (m.BackgroundFrameArrowRightStart (6, 2, out r, out c));
		Assert.Equal (6, r);
		Assert.Equal (6, c);
		Assert.True (m.BackgroundFrameArrowRight (6, 4));
		Assert.True (m.BackgroundFrameArrowRightEnd (6, 6, out r, out c));
		Assert.Equal (2, c);
		Assert.True (m.BackgroundFrameVolumIn (5, 4, out r, out c));
		Assert.Equal (3, r);
		Assert.True (m.BackgroundFrameVolumOut (3, 4, out r, out c));
		Assert.Equal (5, r);
		Assert.True (m.BackgroundBlockWall (4, 4));
		Assert.True (m.BackgroundFrameBorderBottom1 (2, 0) && m.BackgroundFrameBorderBottom4 (2, 3));
		Assert.True (m.BackgroundFrameBorderRight1 (1, 0) && m.BackgroundFrameBorderRightFix (1, 7));
		Assert.True (m.BackgroundFrameColor (0, 0));

		Load (5);
		Assert.Equal (12, StageData.GetInstance ().GetStageRow ());
	}

	[Fact]
	public void BuiltBoard_CoveredCellsKeepTheirMud_AndStepDownWhenHit ()
	{
		GameScene s = Board.Play (3, 1);
		StageManager m = StageManager.GetInstance ();
		UserManager.GetInstance ().AddCorns (1000);

		// A cloud wall and a chain with mud under them: the cover is a cube, the cell keeps the mud.
		Assert.Equal ((int)ProxGame.FruitType.MUSK_WALL_1, s.TypeAt (2, 3));
		Assert.True (m.BackgroundMud1 (2, 3));
		Assert.True (Board.Cube (s, 4, 4).IsChain1 ());
		Assert.True (m.BackgroundMud1 (4, 4));

		s.Hammer (2, 3);
		Assert.NotEqual ((int)ProxGame.FruitType.MUSK_WALL_1, s.TypeAt (2, 3));
		Assert.True (m.BackgroundMud1 (2, 3));
		s.Hammer (4, 4);
		Assert.False (Board.Cube (s, 4, 4).IsChained ());
		Assert.True (m.BackgroundMud1 (4, 4));
		s.Hammer (4, 4);
		Assert.True (m.BackgroundBlockBlank (4, 4));
		Assert.Empty (EngineLoop.errors);
	}

	[Fact]
	public void Victory_WhenEveryTargetMet_Lose_WhenMovesRunOutFirst ()
	{
		StageManager m = Load (1);
		Assert.False (m.CheckVictory ());
		Assert.False (m.CheckLose ());

		m.AddGatherNum (1, 12);
		m.AddGatherNum (3, 12);
		Assert.False (m.CheckVictory ());
		m.StageMoves = 0;
		Assert.True (m.CheckLose ());

		// The last piece may land after the last move: the stage is won, not lost.
		m.AddGatherNum (2, 12);
		Assert.True (m.CheckVictory ());
		Assert.False (m.CheckLose ());
		Assert.Equal (0, m.GetUnfinishedCubeType ());
	}
}
