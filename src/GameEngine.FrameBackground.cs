/*
 * Builds the static layer of the board from the stage layout. For every grid cell it asks the
 * StageManager instance a series of yes/no questions, and for each question that answers true it
 * instantiates a prefab under _backgroundPanel, sizes and places it from the cell indices and the
 * tile size, names it, and sets its NGUI sprite and depth. Most of the created objects are stored
 * per cell in the _backgroundFrame* arrays so other GameEngine code can reach them by row and
 * column; the arrow start and end caps are not stored. The checks are independent, so one cell can
 * receive borders, an arrow, a colour mask, volution markers, sand and a pao piece together. How
 * these stack on screen follows the sprite depths set here, not the order in which they are
 * created.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour {

	/// <summary>
	/// Makes a single pass over the grid and only adds objects. Nothing in this method removes
	/// objects left from an earlier call. Every array write indexes by [x,y], so each array must
	/// already be allocated with at least row by colum entries before this runs.
	/// </summary>
	private void GenerateGameFrameBackground()
	{

		// x is the row index and y the column index. Column maps to horizontal local x (y *
		// tileWidth) and row maps to vertical local y (x * tileHeight). For example, with
		// tileWidth = tileHeight = 60, cell x=2, y=3 is centred at (180, 120). Higher rows sit
		// higher, because positive local y points up.
		for (int x = 0; x < row; x++) 
		{
						// If row or colum is zero, neither loop body runs and no objects are
						// created. Every object made below gets z = 1 and is parented to
						// _backgroundPanel.
						for (int y = 0; y < colum; y++) 
						{
						//update static border
						if(StageManager.GetInstance().BackgroundFrameBorderBottom1(x,y))
						{
								// A bottom border is shifted half a tile down from the cell centre
								// so that it lies on the cell's lower edge. In the 60-pixel
								// example, cell (2,3) gets its bottom border at (180, 90).
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								// All five bottom-border checks write this same slot. If more than
								// one is true for a cell, the slot keeps the object from the last
								// matching check, and the earlier objects remain only as children
								// of the panel.
								_backgroundFrameBorderBottom[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight - tileHeight/2, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;

								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								// Bottom-border sprites use the "-A" names, and right-border
								// sprites use the same names without that suffix.
								cubeBg.spriteName = "CubeBlockBorder1-A";
								// Depth 82 draws borders above the colour mask (80), arrows (11)
								// and sand (8), and below pao pieces (300). In NGUI, a higher
								// depth draws on top within a panel.
								cubeBg.depth = 82;
						}

						// Bottom2, Bottom3, Bottom4 and BottomFix repeat the placement and depth
						// exactly; only the sprite name changes.
						if(StageManager.GetInstance().BackgroundFrameBorderBottom2(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderBottom[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight - tileHeight/2, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder2-A";
								cubeBg.depth = 82;
						}

						if(StageManager.GetInstance().BackgroundFrameBorderBottom3(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderBottom[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight - tileHeight/2, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder3-A";
								cubeBg.depth = 82;
						}
						
						if(StageManager.GetInstance().BackgroundFrameBorderBottom4(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderBottom[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight - tileHeight/2, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder4-A";
								cubeBg.depth = 82;
						}

						if(StageManager.GetInstance().BackgroundFrameBorderBottomFix(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderBottom[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight - tileHeight/2, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorderFix-A";
								cubeBg.depth = 82;
						}

						// A right border is shifted half a tile to the right of the cell centre so
						// that it lies on the cell's right edge. In the 60-pixel example, cell
						// (2,3) gets (210, 120).
						if(StageManager.GetInstance().BackgroundFrameBorderRight1(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								// Right borders have their own array, separate from bottom
								// borders, so one cell can keep a reference to one of each. As
								// with bottom borders, the last matching right-border check wins
								// the slot.
								_backgroundFrameBorderRight[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight, 1);	
								// Right and bottom borders share the "Frame_Border_" name, so the
								// name alone does not tell them apart; the two arrays do.
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;

								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder1";
								cubeBg.depth = 82;
						}
						
						if(StageManager.GetInstance().BackgroundFrameBorderRight2(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderRight[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder2";
								cubeBg.depth = 82;
						}
						
						if(StageManager.GetInstance().BackgroundFrameBorderRight3(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderRight[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder3";
								cubeBg.depth = 82;
						}

						if(StageManager.GetInstance().BackgroundFrameBorderRight4(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderRight[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorder4";
								cubeBg.depth = 82;
						}
						
						if(StageManager.GetInstance().BackgroundFrameBorderRightFix(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameBorderRight[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Border_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeBlockBorderFix";
								cubeBg.depth = 82;
						}

						// These variables only receive the out values of the arrow and volume
						// queries. Nothing in this method reads them, and each call overwrites
						// them.
						int targetRow, targetColum;

						//update background
						if(StageManager.GetInstance().BackgroundFrameArrowDown(x,y)|| 
						   StageManager.GetInstance().BackgroundFrameArrowDownStart(x,y,out targetRow,out targetColum) ||
						   StageManager.GetInstance().BackgroundFrameArrowDownEnd(x,y,out targetRow,out targetColum)
						   )
						{
								// The main down arrow is drawn when the cell is a plain, start or
								// end down-arrow cell. The || above short-circuits, so the Start
								// and End queries may not run there. That is why they are asked
								// again below, to decide which caps to add.
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								// The four arrow directions all write this one slot, checked in
								// the order down, up, left, right. If several directions are true
								// for a cell, the slot keeps the last one's object.
								_backgroundFrameArrow[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								// The arrow itself sits at the cell centre, with no half-tile
								// offset.
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Arrow_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeArrowDown";
								// The starting alpha of 0.8 equals the maxAlpha given to
								// AlphaSplashScript below, so the arrow begins at the top of that
								// range.
								cubeBg.alpha = 0.8f;
								cubeBg.depth = 11;
								
								// Only the main arrows get this component. The start and end caps
								// below keep a fixed 0.8 alpha.
								AlphaSplashScript sc = cubeBackgroundFrameObject.AddComponent<AlphaSplashScript>();
								sc.minAlpha = GameEngine.FRAME_ARROW_ALPHA_MIN;
								sc.maxAlpha = 0.8f;
								sc.alphaStep = GameEngine.FRAME_ARROW_ALPHA_STEP;
																
								// The start cap of a down arrow sits half a tile above the centre,
								// on the upper edge where the downward run begins. For cell (2,3)
								// with 60-pixel tiles, that is (180, 150). Caps are stored in no
								// array, so they can only be reached through the panel's children.
								if(StageManager.GetInstance().BackgroundFrameArrowDownStart(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight+tileHeight/2, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowStart1";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}
								// The end cap sits half a tile below the centre, at (180, 90) in
								// the same example. It is named "Frame_ArrowStart_" like the start
								// cap, so both caps of a cell share one name. A cell that is both
								// a start and an end gets both caps.
								if(StageManager.GetInstance().BackgroundFrameArrowDownEnd(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight-tileHeight/2, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowEnd1";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}
						}
						
						// Up arrows mirror down arrows. The main arrow uses the same centre
						// placement, alpha pulse and depth; only the sprite and the cap sides
						// change.
						if(StageManager.GetInstance().BackgroundFrameArrowUp(x,y) ||
						   StageManager.GetInstance().BackgroundFrameArrowUpStart(x,y,out targetRow,out targetColum) ||
						   StageManager.GetInstance().BackgroundFrameArrowUpEnd(x,y,out targetRow,out targetColum))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameArrow[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Arrow_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeArrowUp";
								cubeBg.alpha = 0.8f;
								cubeBg.depth = 11;
								
								AlphaSplashScript sc = cubeBackgroundFrameObject.AddComponent<AlphaSplashScript>();
								sc.minAlpha = GameEngine.FRAME_ARROW_ALPHA_MIN;
								sc.maxAlpha = 0.8f;
								sc.alphaStep = GameEngine.FRAME_ARROW_ALPHA_STEP;
								
								// For an up arrow, the start cap goes half a tile below the
								// centre, where the upward run begins. The end cap at the next
								// check goes half a tile above. This is the reverse of the
								// down-arrow layout.
								if(StageManager.GetInstance().BackgroundFrameArrowUpStart(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight-tileHeight/2, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowStart1";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}
								
								
								
								// The end cap of an up arrow sits at (180, 150) for cell (2,3)
								// with 60-pixel tiles. It uses the same sprite as the down-arrow
								// end cap.
								if(StageManager.GetInstance().BackgroundFrameArrowUpEnd(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight+tileHeight/2, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowEnd1";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}
						}



						// Left and right arrows put their caps on the horizontal axis. They use
						// "CubeArrowStart" and "CubeArrowEnd", while the vertical arrows use the
						// variants ending in "1".
						if(StageManager.GetInstance().BackgroundFrameArrowLeft(x,y) ||
						   StageManager.GetInstance().BackgroundFrameArrowLeftStart(x,y,out targetRow,out targetColum) ||
						   StageManager.GetInstance().BackgroundFrameArrowLeftEnd(x,y,out targetRow,out targetColum))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameArrow[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Arrow_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeArrowLeft";
								cubeBg.alpha = 0.8f;
								cubeBg.depth = 11;
								
								AlphaSplashScript sc = cubeBackgroundFrameObject.AddComponent<AlphaSplashScript>();
								sc.minAlpha = GameEngine.FRAME_ARROW_ALPHA_MIN;
								sc.maxAlpha = 0.8f;
								sc.alphaStep = GameEngine.FRAME_ARROW_ALPHA_STEP;
								
								// A leftward run starts on the cell's right edge, so the start cap
								// goes half a tile right, at (210, 120) for cell (2,3) with
								// 60-pixel tiles.
								if(StageManager.GetInstance().BackgroundFrameArrowLeftStart(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth+ tileWidth/2, x * tileHeight , 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowStart";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}
								
								
								
								// The end cap of a left arrow goes half a tile left, onto the left
								// edge: (150, 120) in the same example.
								if(StageManager.GetInstance().BackgroundFrameArrowLeftEnd(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth - tileWidth/2, x * tileHeight, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowEnd";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}	
						}
						
						
						// Right arrows mirror left arrows. The start cap goes on the left edge
						// (-tileWidth/2) and the end cap on the right edge (+tileWidth/2).
						if(StageManager.GetInstance().BackgroundFrameArrowRight(x,y) ||
						   StageManager.GetInstance().BackgroundFrameArrowRightStart(x,y,out targetRow,out targetColum)||
						   StageManager.GetInstance().BackgroundFrameArrowRightEnd(x,y,out targetRow,out targetColum))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameArrow[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Arrow_" + x + "_" + y;
								
								UISprite cubeBg = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeBg.spriteName = "CubeArrowRight";
								cubeBg.alpha = 0.8f;
								cubeBg.depth = 11;
								
								AlphaSplashScript sc = cubeBackgroundFrameObject.AddComponent<AlphaSplashScript>();
								sc.minAlpha = GameEngine.FRAME_ARROW_ALPHA_MIN;
								sc.maxAlpha = 0.8f;
								sc.alphaStep = GameEngine.FRAME_ARROW_ALPHA_STEP;
								
								if(StageManager.GetInstance().BackgroundFrameArrowRightStart(x,y,out targetRow,out targetColum))
								{	
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										// (150, 120) for cell (2,3) with 60-pixel tiles. This is
										// the side the rightward run comes from.
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth- tileWidth/2, x * tileHeight, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowStart";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}
								
								
								
								if(StageManager.GetInstance().BackgroundFrameArrowRightEnd(x,y,out targetRow,out targetColum))
								{									
										GameObject cubeBackgroundFrameObject2 = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
										cubeBackgroundFrameObject2.transform.parent = _backgroundPanel.transform;
										cubeBackgroundFrameObject2.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
										cubeBackgroundFrameObject2.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight, 1);	
										cubeBackgroundFrameObject2.name = "Frame_ArrowStart_" + x + "_" + y;
										
										UISprite cubeBg2 = (cubeBackgroundFrameObject2.GetComponent(typeof(UISprite)) as UISprite);
										cubeBg2.spriteName = "CubeArrowEnd";
										cubeBg2.alpha = 0.8f;
										cubeBg2.depth = 11;
								}	
						}


						//create color				
						if(StageManager.GetInstance().BackgroundFrameColor(x,y))
						{
								// The colour mask is drawn fully opaque at depth 80. That puts it
								// above arrows and sand but just under the borders at 82.
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeBackgroundPrefab) as GameObject;
								_backgroundFrameColor[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								// Every mask gets this same fixed name, without the cell indices.
								// The cell is handed to CubeColorMuskScript through SetXY instead.
								cubeBackgroundFrameObject.name = "CubeColorMusk1";
						
								UISprite cubeColorMusk = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeColorMusk.spriteName = "CubeColorMusk";
								cubeColorMusk.alpha = 1f;
								cubeColorMusk.depth = 80;	
								
								CubeColorMuskScript cmuskSC = cubeBackgroundFrameObject.AddComponent<CubeColorMuskScript>();
								cmuskSC.SetXY(x,y);
						}

						//create volume
						if(StageManager.GetInstance().BackgroundFrameVolumIn(x,y,out targetRow,out targetColum))
						{
								// Volution markers use their own prefabs and keep scale (1,1,1)
								// instead of the tile size, so the prefab's own size is used. No
								// sprite or depth is set here. The outputs of the query are
								// ignored.
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(volutionInPrefab) as GameObject;
								_backgroundFrameVolutionIn[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (1,1, 1);
								// The inbound marker goes half a tile right of the centre and 0.9
								// of a tile above it. For cell (2,3) with 60-pixel tiles, that is
								// (210, 174).
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight + tileHeight * 0.9f, 1);	
								cubeBackgroundFrameObject.name = "Frame_Volution_" + x + "_" + y;
						}
						
						if(StageManager.GetInstance().BackgroundFrameVolumOut(x,y,out targetRow,out targetColum))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(volutionOutPrefab) as GameObject;
								_backgroundFrameVolutionOut[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (1,1, 1);
								// The outbound marker uses the same horizontal offset but only 0.2
								// of a tile up: (210, 132) in the same example. Both markers are
								// named "Frame_Volution_", and each is stored in its own array.
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth + tileWidth/2, x * tileHeight + tileHeight*0.2f, 1);	
								cubeBackgroundFrameObject.name = "Frame_Volution_" + x + "_" + y;
						}


						
						//create sandBlock
						if(StageManager.GetInstance().BackgroundFrameSand2(x,y))
						{
								// Sand and pao pieces use cubeFramePrefab. Its
								// GameCubeBackgroundFrame component is fetched first, so that the
								// cell coordinates and a type value can be passed to it after
								// placement.
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeFramePrefab) as GameObject;
								GameCubeBackgroundFrame cubeBgFrame = (cubeBackgroundFrameObject.GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame);
								// Sand2 is checked before Sand1. If both are true for one cell,
								// this slot ends up holding Sand1's object.
								_backgroundFrameSand[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Sand_" + x + "_" + y;
								
								cubeBgFrame.SetCordinate(x,y);
									
								// Sand2 passes 665 and Sand1 passes 664; these values are all that
								// separates the two kinds in the component.
								cubeBgFrame.SetType(665);
							
								UISprite cubeSand = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeSand.spriteName = "CubeSand2";
								// Depth 8 is the lowest used in this method, so sand draws under
								// every arrow, mask, border and pao sprite made here.
								cubeSand.depth = 8;
						}
						
						if(StageManager.GetInstance().BackgroundFrameSand1(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeFramePrefab) as GameObject;
								GameCubeBackgroundFrame cubeBgFrame = (cubeBackgroundFrameObject.GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame);
								_backgroundFrameSand[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);	
								cubeBackgroundFrameObject.name = "Frame_Sand_" + x + "_" + y;
								
								cubeBgFrame.SetCordinate(x,y);
									
								cubeBgFrame.SetType(664);

								UISprite cubeSand = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubeSand.spriteName = "CubeSand1";
								cubeSand.depth = 8;
						}
						
						
						//create pao
						if(StageManager.GetInstance().BackgroundFramePao4(x,y))
						{
								// Pao levels are checked from 4 down to 1. If more than one level
								// is true for a cell, the slot keeps the lowest-numbered match.
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeFramePrefab) as GameObject;
								GameCubeBackgroundFrame cubeBgFrame = (cubeBackgroundFrameObject.GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame);
								_backgroundFramePao[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);
								
								cubeBackgroundFrameObject.name = "Frame_Pao_" + x + "_" + y;
								
								cubeBgFrame.SetCordinate(x,y);
								
								// The type values go 21, 20, 19 and 18 for Pao4 down to Pao1. Each
								// is 17 plus the number in the check's name.
								cubeBgFrame.SetType(21);
								
								UISprite cubePao = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubePao.spriteName = "CubePao4";
								// Depth 300 puts pao pieces above everything else this method
								// creates.
								cubePao.depth = 300;
						}
						
						if(StageManager.GetInstance().BackgroundFramePao3(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeFramePrefab) as GameObject;
								GameCubeBackgroundFrame cubeBgFrame = (cubeBackgroundFrameObject.GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame);
								_backgroundFramePao[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);
								
								cubeBackgroundFrameObject.name = "Frame_Pao_" + x + "_" + y;
								
								cubeBgFrame.SetCordinate(x,y);
								
								cubeBgFrame.SetType(20);
								
								UISprite cubePao = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubePao.spriteName = "CubePao3";
								cubePao.depth = 300;
						}
						
						// Pao2 and Pao1 repeat the same placement and depth. Only the type value
						// and the sprite name change.
						if(StageManager.GetInstance().BackgroundFramePao2(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeFramePrefab) as GameObject;
								GameCubeBackgroundFrame cubeBgFrame = (cubeBackgroundFrameObject.GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame);
								_backgroundFramePao[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);
								
								cubeBackgroundFrameObject.name = "Frame_Pao_" + x + "_" + y;
								
								cubeBgFrame.SetCordinate(x,y);
								
								cubeBgFrame.SetType(19);
								
								UISprite cubePao = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubePao.spriteName = "CubePao2";
								cubePao.depth = 300;
						}
						
						// This is the last check for the cell. After it, the inner loop moves on
						// to the next column in the same row.
						if(StageManager.GetInstance().BackgroundFramePao1(x,y))
						{
								GameObject cubeBackgroundFrameObject = GameObject.Instantiate(cubeFramePrefab) as GameObject;
								GameCubeBackgroundFrame cubeBgFrame = (cubeBackgroundFrameObject.GetComponent(typeof(GameCubeBackgroundFrame)) as GameCubeBackgroundFrame);
								_backgroundFramePao[x,y] = cubeBackgroundFrameObject;
								cubeBackgroundFrameObject.transform.parent = _backgroundPanel.transform;
								cubeBackgroundFrameObject.transform.localScale = new Vector3 (tileWidth, tileHeight, 1);
								cubeBackgroundFrameObject.transform.localPosition = new Vector3 (y * tileWidth, x * tileHeight, 1);
								
								cubeBackgroundFrameObject.name = "Frame_Pao_" + x + "_" + y;
								
								cubeBgFrame.SetCordinate(x,y);
							
								cubeBgFrame.SetType(18);
								
								UISprite cubePao = (cubeBackgroundFrameObject.GetComponent(typeof(UISprite)) as UISprite);
								cubePao.spriteName = "CubePao1";
								cubePao.depth = 300;
						}

						}
				}
		
	}

}
