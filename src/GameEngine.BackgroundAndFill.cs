/*
 * 遊戲控制邏輯
 */
using UnityEngine;
using System.Collections;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Builds the board's background layer and supplies the grid helpers the rest of GameEngine
	/// uses for cube positions, refilling empty cells, swaps, bomb effects and bug spreading.
	/// GenerateGameBackground first creates the tile and shadow backgrounds, then allocates the
	/// per-cell arrays, then places one background block per cell, keeping only cells StageManager
	/// marks as sun or mud. Cell (x, y) always means row x and column y: positions put y on the
	/// horizontal axis and x on the vertical one. Most board helpers only accept rows from
	/// _currentWindowStartRow up to row - 1, and skip cells StageManager reports as wall or
	/// IsCubeFixed reports as fixed. Cubes move by being given a new game coordinate and then told
	/// to start moving, while FallOneLevel refills the cells they leave behind.
	/// </summary>
	private void GenerateGameBackground ()
	{
		// 處理特別的顏色滿出來的背景
		GenerateGameTileBackground ();
		
		// 處理滿出來的顏色鑽石陰影
		GenerateGameDiamondTipsShadow ();

		// 在blue & red sun，啟動整體背景
		if (_background1Panel != null) {
			// Only _background1Panel is tested for null, but both panels are activated, so
			// _backgroundTilePanel must be assigned whenever _background1Panel is.
			_background1Panel.gameObject.SetActive (true);
			_backgroundTilePanel.gameObject.SetActive (true);
		}

		
		// 讓東西長出顆來
		int tmpRow = row;
		// The arrays are sized from these copies, so they are never smaller than 10 rows by 9
		// columns. For example, with row 8 and colum 7 they are 10 by 9, while the loop below
		// fills only the 8 by 7 part.
		int tmpColum = colum;
		
		if (row < 10) {
			tmpRow = 10;
		}
		
		if (colum < 9) {
			tmpColum = 9;
		}
		
		// Every background array is replaced here, so anything stored in the old arrays is
		// dropped. The two helpers called above run before this allocation, and
		// GenerateGameFrameBackground runs after it.
		_backgroundBlock = new GameObject[tmpRow,tmpColum];
		_backgroundFrameArrow = new GameObject[tmpRow,tmpColum];
		_backgroundFrameBorderRight = new GameObject[tmpRow,tmpColum];
		_backgroundFrameBorderBottom = new GameObject[tmpRow,tmpColum];
		_backgroundFrameColor = new GameObject[tmpRow,tmpColum];
		_backgroundFrameVolutionIn = new GameObject[tmpRow,tmpColum];
		_backgroundFrameVolutionOut = new GameObject[tmpRow,tmpColum];
		_backgroundFrameSand = new GameObject[tmpRow,tmpColum];
		_backgroundFramePao = new GameObject[tmpRow,tmpColum];
		backgroundBlockDestroyFlag = new bool[tmpRow,tmpColum];
		
		// The border destroy flags get one extra row and column, so with the 10 by 9 minimum they
		// are 11 by 10. This leaves room for a border index one past the last cell.
		_backgroundFrameBorderBottomDestroyFlag = new bool[tmpRow + 1,tmpColum + 1];
		_backgroundFrameBorderRightDestroyFlag = new bool[tmpRow + 1,tmpColum + 1];

		shadowRowFlag = new bool[tmpRow ];
		shadowColumFlag = new bool[tmpColum ];

		// 處理方框的背景
		GenerateGameFrameBackground ();
		

		// The loop covers only the real row by colum board, even when the arrays above were padded
		// to the minimum size.
		for (int x=0; x<row; x++) {
			for (int y=0; y<colum; y++) {
				// With testCube set, an extra debug cube is placed at z -4, in front of the
				// background blocks at z 1, and is told its cell coordinates.
				if (testCube == true) {
					GameObject tmpBackgroundTestCube = (GameObject)Instantiate (cubeTestPrefab);
					tmpBackgroundTestCube.transform.parent = _backgroundPanel.transform;
					tmpBackgroundTestCube.transform.localScale = new Vector3 (48, 48, 1.0f);
					tmpBackgroundTestCube.transform.localPosition = new Vector3 (y * tileWidth,
					                                                             x * tileHeight,
					                                                             -4.0f);
					
					CubeTestScript tcs = tmpBackgroundTestCube.GetComponent (typeof(CubeTestScript)) as CubeTestScript;
					tcs.SetCoordinates (x, y);
				}

				// Every cell first gets a block from cubeBackgroundPrefab, which is stored in
				// _backgroundBlock. The if chain below then keeps it only for sun and mud cells.
				GameObject backgroundBlock = (GameObject)Instantiate (cubeBackgroundPrefab);
				_backgroundBlock [x, y] = backgroundBlock;
				backgroundBlock.transform.parent = _backgroundPanel.transform;
				// The block is scaled to one tile and placed at the tile's corner, not its centre.
				// This differs from GetCubePosition, which adds half a tile.
				backgroundBlock.transform.localScale = new Vector3 (tileWidth, tileHeight, 1.0f);
				backgroundBlock.transform.localPosition = new Vector3 (y * tileWidth,
				                                                       x * tileHeight,
				                                                       1.0f);
				
				// The sprite's gameObject is the block itself, so destroying it in the branches
				// below removes the block. The array still holds the reference, which compares
				// equal to null once Unity finishes the destroy.
				UISprite _backgroundSprite = backgroundBlock.GetComponent (typeof(UISprite)) as UISprite;

				// The checks run in order and the first match wins: sun, then wall, then mud
				// levels 1 to 4. A cell that matches several of them uses the earliest.
				if (StageManager.GetInstance ().BackgroundSun (x, y) == true) {
					
					// 新增可以轉換顏色的背景 red sun, green sun, blue sun, y sun
					_backgroundSprite.spriteName = "cubeSun";
					_backgroundSprite.alpha = 1.0f;

				} else if (StageManager.GetInstance ().BackgroundBlockWall (x, y) == true) {
					// Wall cells keep no background block.
					Destroy (_backgroundSprite.gameObject);
				} else if (StageManager.GetInstance ().BackgroundMud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankNoCubeMud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBugMud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom4Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom5Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain4Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain5Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundDMuskMud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain1Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain2Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain3Mud1 (x, y) == true ||
					StageManager.GetInstance ().BackgroundFrameMud1 (x, y) == true) {
					// 新增Mud1的背景
					_backgroundSprite.spriteName = "CubeMud1";
					_backgroundSprite.alpha = 1.0f;
					_backgroundSprite.transform.localPosition = new Vector3 (_backgroundSprite.transform.localPosition.x, _backgroundSprite.transform.localPosition.y, _backgroundSprite.transform.localPosition.z);
					// Mud blocks get depth 10 so they draw above sprites with a lower depth in the
					// same panel. Each mud level differs only in its sprite name.
					_backgroundSprite.depth = 10;
				} else if (StageManager.GetInstance ().BackgroundMud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankNoCubeMud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBugMud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom4Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom5Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain4Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain5Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundDMuskMud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain1Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain2Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain3Mud2 (x, y) == true ||
					StageManager.GetInstance ().BackgroundFrameMud2 (x, y) == true) {
					// 新增Mud2的背景
					_backgroundSprite.spriteName = "CubeMud2";
					_backgroundSprite.alpha = 1.0f;
					_backgroundSprite.transform.localPosition = new Vector3 (_backgroundSprite.transform.localPosition.x, _backgroundSprite.transform.localPosition.y, _backgroundSprite.transform.localPosition.z);
					_backgroundSprite.depth = 10;
				} else if (StageManager.GetInstance ().BackgroundMud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankNoCubeMud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBugMud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom4Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom5Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain4Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain5Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundDMuskMud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain1Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain2Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain3Mud3 (x, y) == true ||
					StageManager.GetInstance ().BackgroundFrameMud3 (x, y) == true) {
					// 新增Mud3的背景
					_backgroundSprite.spriteName = "CubeMud3";
					_backgroundSprite.alpha = 1.0f;
					_backgroundSprite.transform.localPosition = new Vector3 (_backgroundSprite.transform.localPosition.x, _backgroundSprite.transform.localPosition.y, _backgroundSprite.transform.localPosition.z);
					_backgroundSprite.depth = 10;
				} else if (StageManager.GetInstance ().BackgroundMud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankNoCubeMud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBugMud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom4Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundBlankMushroom5Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain4Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundChain5Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudWall3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundMusk3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundDMuskMud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundEnemy3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundCloudChain3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain1Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain2Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundKeyCloudChain3Mud4 (x, y) == true ||
					StageManager.GetInstance ().BackgroundFrameMud4 (x, y) == true) {
					// 新增Mud4的背景
					_backgroundSprite.spriteName = "CubeMud4";
					_backgroundSprite.alpha = 1.0f;
					_backgroundSprite.transform.localPosition = new Vector3 (_backgroundSprite.transform.localPosition.x, _backgroundSprite.transform.localPosition.y, _backgroundSprite.transform.localPosition.z);
					_backgroundSprite.depth = 10;
				} else if (StageManager.GetInstance ().BackgroundBlockGold (x, y) == true) {
					_backgroundSprite.alpha = 0;
					Destroy (_backgroundSprite.gameObject);
				} else if (StageManager.GetInstance ().BackgroundBlockBlank (x, y) == true) {
					_backgroundSprite.alpha = 0;
					Destroy (_backgroundSprite.gameObject);
				} else {
					// Gold, blank and every unmatched cell lose their block in the same way, so
					// they all show no background.
					_backgroundSprite.alpha = 0;
					Destroy (_backgroundSprite.gameObject);
				}
			}
		}

		// 掉落陰影確認
		SetAllCubePowerUnShadow ();
	}
	
	// local transform運算
	public Vector3 GetCubePosition (int x, int y)
	{
		// Returns the centre of cell (x, y) in the game panel's local space. With 80-unit tiles,
		// cell (2, 3) gives (3*80+40, 2*80+40) = (280, 200). z is -0.5, in front of the background
		// blocks at z 1.
		return new Vector3 (y * tileWidth + tileWidth / 2,
		                    x * tileHeight + tileHeight / 2,
		                    -0.5f);
	}
	
	// world transform運算
	public Vector3 GetCubeWorldPosition (int x, int y)
	{
		// Tile sizes are scaled by this object's own localScale, not the panel's, before being
		// added to the panel's world position. For example, with tileWidth 80 and scale 0.5, cell
		// column 2 lands 2*40+20 = 100 units right of the panel.
		float tmpTileWidth = tileWidth * this.transform.localScale.x;
		float tmpTileHeight = tileHeight * this.transform.localScale.y;
		
		return new Vector3 (_gamePanel.transform.position.x + y * tmpTileWidth + tmpTileWidth / 2,
		                    _gamePanel.transform.position.y + x * tmpTileHeight + tmpTileHeight / 2,
		                    -0.5f);
	}
	
	public float GetCubeMoveSpeed ()
	{
		// Gives the distance to move this frame, because the rate is multiplied by Time.deltaTime.
		return _cubeMoveSpeed * Time.deltaTime;
	}
	
	public float GetCubeFallSpeed ()
	{
		// Returns the raw rate without frame scaling, so a caller must apply its own time factor.
		return _cubeMoveSpeed;
	}

	// 財神的特殊制約
	public bool CanTouchToppestRow (int yCo)
	{
		// toppestY ends as the highest open row in column yCo, because later matches overwrite
		// earlier ones. It stays 0 if the column has no open cell.
		int toppestY = 0;

		for (int i = 0; i < row; i++) {			
			if (StageManager.GetInstance ().BackgroundBlockWall (i, yCo) == false && IsCubeFixed (i, yCo) == false) {
				toppestY = i;
			}
		}
		
		// For yCo inside the board, the column's highest open row can never exceed the board-wide
		// one, so this is true only when they are equal. It is also true when both are 0. For
		// example, a column open up to row 6 on a board open up to row 8 returns false.
		if (toppestY >= GetToppestRow ()) {
			return true;
		}
		
		return false;
	}
	
	// 鍵盤的特殊制約- get toppest row
	public int GetToppestRow ()
	{
		// Scans from the top row down and returns the first row holding any cell that is neither
		// wall nor fixed. If no such cell exists, it falls through to 0.
		for (int i = row - 1; i >= 0; i--) {			
			for (int j = 0; j < colum; j++) {
				if (StageManager.GetInstance ().BackgroundBlockWall (i, j) == false && IsCubeFixed (i, j) == false) {
					return i;
				}
			}
		}

		return 0;
	}
	
	/// <summary>
	/// Removes every cube whose row coordinate is at or beyond row, both from allCubes and from the
	/// scene.
	/// </summary>
	private void DestoryCubesAboveRow ()
	{
		// Matches are gathered first and removed in a second loop, so allCubes is not changed
		// while it is being enumerated.
		ArrayList dList = new ArrayList ();
		foreach (GameObject cube in allCubes) {
			GameCube cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			
			if (cubeScript.GetCOX () >= row) {
				dList.Add (cube);
			}
		}

		foreach (GameObject dCube in dList) {
			allCubes.Remove (dCube);
			Destroy (dCube);
		}
	}

	// 每次move後，都需要檢查每個都沒有在落下，就檢查下方有沒有可以落下的機會
	private void CheckEmptyCubeAll ()
	{
		// Rows below the view window are skipped. A cell is refilled only if it is open, no cube
		// is already heading to it, and _cubeData is empty there.
		for (int i = _currentWindowStartRow; i < row; i++) {
			for (int j = 0; j < colum; j++) {
				if (StageManager.GetInstance ().BackgroundBlockWall (i, j) == false && IsCubeFixed (i, j) == false) {
					if (!HaveCubeWithTarget (i, j)) {
						if (_cubeData [i, j] == null) {
							FallOneLevel (i, j);
						}
					}
				}
			}
		}
	}

	// 每次向左向右，都做一次空格填充
	private bool CheckEmptyCubeSlide ()
	{
		// Returns false right away while the view window scrolls, so no diagonal slide starts
		// mid-scroll.
		if (IsViewWindowMoving ()) {
			return false;
		}
		for (int i = _currentWindowStartRow; i < row; i++) {
			for (int j = 0; j < colum; j++) {
				if (StageManager.GetInstance ().BackgroundBlockWall (i, j) == false &&
					HaveCubeWithTarget (i, j) == false) {
					// A slide is needed only when cell (i, j) is empty and the cell at row i+1 in
					// the same column is a wall. In that case a diagonal neighbour in row i+1 must
					// move in instead.
					if (_cubeData [i, j] == null &&
						StageManager.GetInstance ().BackgroundBlockWall (i + 1, j) == true) {

						bool leftFirst = false;
						// Random.Range with int bounds excludes the upper bound, so this picks 1
						// or 2, giving each side an even chance of being tried first.
						if (Random.Range (1, 3) == 1) {
							leftFirst = true;
						} else {
							leftFirst = false;
						}

						// Both branches do the same thing in mirror image. If neither diagonal
						// cell is valid, the scan goes on to the next cell.
						if (leftFirst == true) {
							if (CubeValid (i + 1, j - 1)) {
								GameCube tmpCubeScript = _cubeData [i + 1, j - 1].GetComponent (typeof(GameCube)) as GameCube;
								tmpCubeScript.SetGameCoordinate (i, j);
								tmpCubeScript.StartMove (1.0f);
					
								// The source slot is cleared only while it still refers to the
								// moved cube. If it already refers to another object, that entry
								// is kept.
								if (_cubeData [i + 1, j - 1] != null && _cubeData [i + 1, j - 1].Equals (tmpCubeScript.gameObject)) {
									_cubeData [i + 1, j - 1] = null;
									_data [i + 1, j - 1] = 0;
								}
					
								// Refills the cell the sliding cube just left.
								FallOneLevel (i + 1, j - 1);
						
								// At most one slide happens per call. A true result tells the
								// caller that something moved.
								return true;
							} else if (CubeValid (i + 1, j + 1)) {
								GameCube tmpCubeScript = _cubeData [i + 1, j + 1].GetComponent (typeof(GameCube)) as GameCube;
								tmpCubeScript.SetGameCoordinate (i, j);
								tmpCubeScript.StartMove (1.0f);
					
								if (_cubeData [i + 1, j + 1] != null && _cubeData [i + 1, j + 1].Equals (tmpCubeScript.gameObject)) {
									_cubeData [i + 1, j + 1] = null;
									_data [i + 1, j + 1] = 0;
								}
					
								FallOneLevel (i + 1, j + 1);
						
								return true;
							}
						} else {
							if (CubeValid (i + 1, j + 1)) {
								GameCube tmpCubeScript = _cubeData [i + 1, j + 1].GetComponent (typeof(GameCube)) as GameCube;
								tmpCubeScript.SetGameCoordinate (i, j);
								tmpCubeScript.StartMove (1.0f);
					
								if (_cubeData [i + 1, j + 1] != null && _cubeData [i + 1, j + 1].Equals (tmpCubeScript.gameObject)) {
									_cubeData [i + 1, j + 1] = null;
									_data [i + 1, j + 1] = 0;
								}
					
								FallOneLevel (i + 1, j + 1);
						
								return true;
							} else if (CubeValid (i + 1, j - 1)) {
								GameCube tmpCubeScript = _cubeData [i + 1, j - 1].GetComponent (typeof(GameCube)) as GameCube;
								tmpCubeScript.SetGameCoordinate (i, j);
								tmpCubeScript.StartMove (1.0f);
					
								if (_cubeData [i + 1, j - 1] != null && _cubeData [i + 1, j - 1].Equals (tmpCubeScript.gameObject)) {
									_cubeData [i + 1, j - 1] = null;
									_data [i + 1, j - 1] = 0;
								}
					
								FallOneLevel (i + 1, j - 1);
						
								return true;
							}
						}
					}
				}
			}
		}
		
		return false;
	}
	
	// check disappear after boss attack
	public void CheckDisappearAfterBossAttack ()
	{
		// The coroutine is started by its name as a string, so renaming
		// CheckDisappearAfterBossAttackCo without changing this string stops it from running.
		StartCoroutine ("CheckDisappearAfterBossAttackCo");
	}
	
	private IEnumerator CheckDisappearAfterBossAttackCo ()
	{
		// Waits 0.95 seconds, letting the board settle after the attack before it checks for
		// moves.
		yield return new WaitForSeconds(0.95f);
		
		// If no swap is possible after the attack, the whole game is reinitialised.
		if (!CheckIfCanSwitch ()) {
			Debug.Log ("There is no swich after boss attack you can do. Should restart this game!!!");
			
			GameReinit ();
		}
	}

	/// <summary>
	/// Returns true only for a cell inside the visible rows and the column range that is neither
	/// wall nor fixed. It does not require a cube to be present there.
	/// </summary>
	private bool IsValidXY (int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (StageManager.GetInstance ().BackgroundBlockWall (xCo, yCo) == true) {
			return false;
		}
		
		if (IsCubeFixed (xCo, yCo) == true) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Asks each cube in allCubes to run its OutputUpdate.
	/// </summary>
	private void SyncCubeDatas ()
	{
		foreach (GameObject cube in allCubes) {
			GameCube cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			cubeScript.OutputUpdate ();
		}
	}

	// 判別是否可以交換
	private bool CheckFruitCanMoveTo (int xCo, int yCo)
	{
		// Applies the same bounds, wall and fixed checks as IsValidXY. It also needs a cube in the
		// cell that is not marked non-draggable.
		if (xCo < _currentWindowStartRow || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (StageManager.GetInstance ().BackgroundBlockWall (xCo, yCo) == true ||
			IsCubeFixed (xCo, yCo) == true) {
			return false;
		}
		
		if (_cubeData [xCo, yCo] == null) {
			return false;
		}
		
		GameCube fruitScript3 = _cubeData [xCo, yCo].GetComponent (typeof(GameCube)) as GameCube;
		
		if (fruitScript3.IsNonDraggableCube ()) {
			return false;
		}
		
		return true;
	}

	// 在交換的時候，把兩個東西都進行交換
	private void MoveFruitsTo (GameObject fruitObj, int xCo, int yCo)
	{
		// Repeats the checks of CheckFruitCanMoveTo, so an invalid target simply does nothing.
		if (xCo < _currentWindowStartRow || xCo >= row) {
			return;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return;
		}
		
		if (StageManager.GetInstance ().BackgroundBlockWall (xCo, yCo) == true ||
			IsCubeFixed (xCo, yCo) == true) {
			return;
		}
		
		if (_cubeData [xCo, yCo] == null) {
			return;
		}
		
		GameCube fruitScript3 = _cubeData [xCo, yCo].GetComponent (typeof(GameCube)) as GameCube;
		
		if (fruitScript3.IsNonDraggableCube ()) {
			return;
		}
		
		// from is the target cube's current cell and to is the dragged cube's cell. Each cube then
		// takes the other's coordinates, which swaps them.
		int from_xCo = fruitScript3.GetCOX ();
		int from_yCo = fruitScript3.GetCOY ();
		
		GameCube fruitScript2 = fruitObj.GetComponent (typeof(GameCube)) as GameCube;
		
		int to_xCo = fruitScript2.GetCOX ();
		int to_yCo = fruitScript2.GetCOY ();
		
		// A dragged cube with TrappedType 2 is refused. This check runs only after the target has
		// passed all of its own checks.
		if (fruitScript2.TrappedType == 2) {
			return;
		}

		// Only the cubes are told their new coordinates and set moving. _cubeData is not written
		// here.
		fruitScript3.SetGameCoordinate (to_xCo, to_yCo);
		fruitScript3.StartMoveSlow ();
		
		fruitScript2.SetGameCoordinate (from_xCo, from_yCo);
		fruitScript2.StartMoveSlow ();
	}

	/// <summary>
	/// Plain read and write access to _bugDestroyed.
	/// </summary>
	public bool BugDestroyed {
		get {
			return _bugDestroyed;
		}
		set {
			_bugDestroyed = value;
		}
	}
	
	public bool BugDuplicateToCube (int xCo, int yCo, int tX, int tY)
	{
		// (xCo, yCo) is the bug's cell, where the effect appears from, and (tX, tY) is the cell to
		// turn into type 27. Both must lie inside the visible rows and columns.
		if (xCo < _currentWindowStartRow || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (tX < _currentWindowStartRow || tX >= row) {
			return false;
		}
		
		if (tY < 0 || tY >= colum) {
			return false;
		}
		
		// An empty target gets a new cube only if _data there is 0 and the cell is not a wall,
		// mushroom, foam, fixed foam or hat. Otherwise nothing happens and the call returns false.
		if (_cubeData [tX, tY] == null) {
			if (_data [tX, tY] == 0 &&
				StageManager.GetInstance ().BackgroundBlockWall (tX, tY) == false
				&& IsCubeMushroom (tX, tY) == false
				&& IsCubeFoam (tX, tY) == false
				&& IsCubeFoamFix (tX, tY) == false
				&& IsCubeHat (tX, tY) == false) {
				// The new cube is parented to the game panel before its local position is set. It
				// starts at the bug's cell and slides to the target with StartMoveSlow.
				GameObject emptyCubeObj = (GameObject)Instantiate (cubePrefab);
				emptyCubeObj.transform.parent = _gamePanel.transform;
				emptyCubeObj.transform.localScale = new Vector3 (1, 1, 1);

				GameCube newCube = emptyCubeObj.GetComponent (typeof(GameCube)) as GameCube;
				newCube.transform.localPosition = GetCubePosition (xCo, yCo);

				newCube.SetGameCoordinate (tX, tY);
				newCube.SetCubeType (27, false);
				newCube.StartMoveSlow ();
				allCubes.Add (emptyCubeObj);

				// The new cube is added to allCubes and NotifyCubeBirth is called with type 27 for
				// the target cell.
				NotifyCubeBirth (emptyCubeObj, 27, tX, tY);
				
				return true;
			}
			return false;
		}
		
		// An occupied target is changed in place, unless its cube refuses bug duplication or is
		// moving, being destroyed or falling.
		GameCube fruitScript3 = _cubeData [tX, tY].GetComponent (typeof(GameCube)) as GameCube;
		
		if (fruitScript3.IsNonBugCanDuplicateCube ()) {
			return false;
		}
		
		if (fruitScript3.IsMoving () ||
			fruitScript3.IsDestroying () ||
			fruitScript3.IsFalling ()) {
			return false;
		}

		// The existing cube is moved to the bug's cell and then slides back to its own cell, so it
		// seems to come out of the bug.
		fruitScript3.transform.localPosition = GetCubePosition (xCo, yCo);

		fruitScript3.SetCubeType (27, false);
		fruitScript3.StartMoveSlow ();
		
		return true;
	}
	
	// normal bomb, 一般炸彈
	public void NotifyBombAt (int xCo, int yCo, int bType, GameCube cubeScript)
	{
		// Visits the 3 by 3 block around (xCo, yCo), clipped to the window rows from
		// _currentWindowStartRow to _currentWindowStartRow + WINDOW_HEIGHT - 1 and to the board
		// columns. A bomb at column 0 touches at most 3 by 2 = 6 cells.
		int newType = 0;
		for (int i = (xCo - 1); i <= (xCo + 1); i++) {
			for (int j = (yCo - 1); j <= (yCo + 1); j++) {
				if (i < _currentWindowStartRow || i >= _currentWindowStartRow + WINDOW_HEIGHT) {
					continue;
				}
				
				if (j < 0 || j >= colum) {
					continue;
				}
				
				// 重設
				if (cubesTypeReflection [i, j] >= 0 &&
					cubesScriptReflection [i, j] != null) {
					// bType picks the effect, and any value other than 111, 136, 161 or 186 leaves
					// the cells unchanged. Only cells with a type of at least 0 and a script are
					// affected.
					switch (bType) {
					// Cubes of types 1 to 7, except 6, that are not trapped become type 27 and are
					// reported without a follow-up check.
					case 111: {
						if (cubesScriptReflection [i, j].GetCubeType () >= 1 &&
							cubesScriptReflection [i, j].GetCubeType () <= 7 &&
							cubesScriptReflection [i, j].GetCubeType () != 6 &&
							cubesScriptReflection [i, j].Trapped != true) {
							cubesScriptReflection [i, j].SetCubeType (27, false);
							NotifyCubeTypeChangedNoCheck (i, j, 27, cubesScriptReflection [i, j]);
						}
						break;
					}
					case 136: {
						if (cubesScriptReflection [i, j].Trapped != true) {
							// Gives an untrapped cube one of five chain levels chosen at random.
							// Random.Range(1, 6) returns 1 to 5.
							newType = Random.Range (1, 6);

							switch (newType) {
							case 1: {
								cubesScriptReflection [i, j].EnableChain1 ();
								break;
							}
							case 2: {
								cubesScriptReflection [i, j].EnableChain2 ();
								break;
							}
							case 3: {
								cubesScriptReflection [i, j].EnableChain3 ();
								break;
							}
							case 4: {
								cubesScriptReflection [i, j].EnableChain4 ();
								break;
							}
							case 5: {
								cubesScriptReflection [i, j].EnableChain5 ();
								break;
							}
							}
						}
						break;
					}
					case 161: {
						if (cubesScriptReflection [i, j].Trapped != true) {
							// Random.Range(1, 4) returns 1 to 3, so one of three cloud chains is
							// chosen.
							newType = Random.Range (1, 4);

							switch (newType) {
							case 1: {
								cubesScriptReflection [i, j].EnableChainCloud1 ();
								break;
							}
							case 2: {
								cubesScriptReflection [i, j].EnableChainCloud2 ();
								break;
							}
							case 3: {
								cubesScriptReflection [i, j].EnableChainCloud3 ();
								break;
							}
							}
						}
						break;
					}

					// Cubes of types 1 to 7, except 6, that are not trapped become a random type
					// from 8 to 12 with OutputNum 1.
					case 186: {
						if (cubesScriptReflection [i, j].GetCubeType () >= 1 &&
							cubesScriptReflection [i, j].GetCubeType () <= 7 &&
							cubesScriptReflection [i, j].GetCubeType () != 6 &&
							cubesScriptReflection [i, j].Trapped != true) {
							newType = Random.Range (1, 6);

							switch (newType) {
							case 1: {
								cubesScriptReflection [i, j].SetCubeType (8, false);
								cubesScriptReflection [i, j].OutputNum = 1;

								break;
							}
							case 2: {
								cubesScriptReflection [i, j].SetCubeType (9, false);
								cubesScriptReflection [i, j].OutputNum = 1;

								break;
							}
							case 3: {
								cubesScriptReflection [i, j].SetCubeType (10, false);
								cubesScriptReflection [i, j].OutputNum = 1;

								break;
							}
							case 4: {
								cubesScriptReflection [i, j].SetCubeType (11, false);
								cubesScriptReflection [i, j].OutputNum = 1;

								break;
							}
							case 5: {
								cubesScriptReflection [i, j].SetCubeType (12, false);
								cubesScriptReflection [i, j].OutputNum = 1;

								break;
							}
							}

							// The type read back here is the one just set. No change report is
							// sent for untrapped cubes outside types 1 to 7.
							NotifyCubeTypeChangedNoCheck (i, j, cubesScriptReflection [i, j].GetCubeType (), cubesScriptReflection [i, j]);
						}
						break;
					}
					}
				}
			}
		}
		
		// One switch check is queued after the whole area is processed, rather than one per cell.
		NotifyPendingCheckIfCanSwitch ();
	}
	
	/// <summary>
	/// A counter for arrow-driven cube moves that callers raise and lower.
	/// </summary>
	public int CubeArrowMovingNum {
		get {
			return _cubeArrowMovingNum;
		}
		set {
			_cubeArrowMovingNum = value;
		}
	}
	
	public bool IsCubeArrowMoving ()
	{
		// Any count above zero counts as moving, so callers must bring it back to 0 when the moves
		// end.
		return (_cubeArrowMovingNum > 0);
	}
}
