/*
 * Works out match-group hints, tile highlight colours and board decorations for a grid indexed as
 * [row, column], where the first coordinate is checked against row and the second against colum.
 * UpdateAllCubesPowerTips clears the old hint links and then flood-fills same-type groups inside
 * the visible window with CheckPowerTips. Each group's size, together with the player's stage,
 * picks which hint to show. The HighlightTileBy methods tint background tiles, and
 * UpdateHighlightTiles fades them back on each frame unless the tile's shadow flag is set. The
 * diamond-tip and victory-particle methods create and remove decorative child objects, which are
 * found again by their GameObject names.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour {

	/// <summary>
	/// Returns true for an in-bounds, settled cube whose _data equals type, or which is a bomb of
	/// that type. Moving, super-bomb and masked cubes never match. Unlike IsCubeOfType, this does
	/// not reject an egg cube that is being destroyed.
	/// </summary>
	private bool IsCubeOfTypeExDestroying(int xCo,int yCo,int type){
		if (xCo < 0 || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo] == null) {
			return false;
		}
		
		if (cubesTypeReflection[xCo,yCo] <= 0) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo].IsMoving()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsPowerSuperBomb()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsMusked()) {
			return false;
		}
		
		return _data [xCo, yCo] == type||cubesScriptReflection[xCo,yCo].IsBombOfCubeType(type);
	}

	/// <summary>
	/// Same test as IsCubeOfType with one extra rule: chained cubes never match, so the result is
	/// always a subset of IsCubeOfType's result.
	/// </summary>
	private bool IsCubeOfTypeExChained(int xCo,int yCo,int type){
		if (xCo < 0 || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo] == null) {
			return false;
		}
		
		if (cubesTypeReflection[xCo,yCo] <= 0) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo].IsMoving()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsPowerSuperBomb()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsEggCube()&&cubesScriptReflection[xCo,yCo].IsDestroying()) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo].IsMusked()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsChained()) {
			return false;
		}
		
		return _data [xCo, yCo] == type||cubesScriptReflection[xCo,yCo].IsBombOfCubeType(type);
	}

	/// <summary>
	/// The checks run cheapest first and end with the type test. A cube counts as this type when
	/// its _data value equals type or when IsBombOfCubeType(type) reports true.
	/// </summary>
	private bool IsCubeOfType(int xCo,int yCo,int type){
		if (xCo < 0 || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo] == null) {
			return false;
		}
		
		if (cubesTypeReflection[xCo,yCo] <= 0) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo].IsMoving()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsPowerSuperBomb()) {
			return false;
		}

		if (cubesScriptReflection[xCo,yCo].IsEggCube()&&cubesScriptReflection[xCo,yCo].IsDestroying()) {
			return false;
		}
		
		if (cubesScriptReflection[xCo,yCo].IsMusked()) {
			return false;
		}
		
		return _data [xCo, yCo] == type||cubesScriptReflection[xCo,yCo].IsBombOfCubeType(type);
	}

	
	/// <summary>
	/// Reads the Trapped flag from the GameCube component on the cell's GameObject. An empty or
	/// out-of-range cell gives false.
	/// </summary>
	private bool IsTrappedCube(int xCo,int yCo){
		if (xCo < 0 || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
		
		if (_cubeData [xCo, yCo] == null) {
			return false;
		}

		GameCube cube = _cubeData [xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (cube.Trapped) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unity's Destroy takes effect after the current update, so childCount stays the same while
	/// this loop walks the children by index. Children whose names start with "NOT" are kept.
	/// </summary>
	private void DestroyGameBackground(){	
		if (_background1Panel != null) {
			this._background1Panel.gameObject.SetActive(false);
			this._backgroundTilePanel.gameObject.SetActive(false);
		}
		
		for(int i=0;i<this._backgroundPanel.transform.childCount;i++){
			if(!this._backgroundPanel.transform.GetChild(i).name.StartsWith("NOT")){
				Destroy(this._backgroundPanel.transform.GetChild(i).gameObject);
			}
		}

		DestroyGameTileBackground ();
	}

	/// <summary>
	/// Gives "F" for an empty cell, and otherwise the cube's type as text. There is no bounds check
	/// here, so indices must be in range.
	/// </summary>
	private string GetCubeTypeStringEx(int xCo,int yCo){
		if (_cubeData [xCo, yCo] == null) {
			return "F";
		}
		
		GameCube cube = _cubeData [xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return ""+cube.GetCubeType();
	}

	/// <summary>
	/// Gives "F" for an empty cell, and otherwise the cube's chain type as text. Indices must be in
	/// range.
	/// </summary>
	public string GetCubeChainType(int xCo,int yCo){
		if (_cubeData [xCo, yCo] == null) {
			return "F";
		}
		
		GameCube cube = _cubeData [xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return ""+cube.GetChainType();
	}
	
	/// <summary>
	/// Builds a debug string of the form "data:cubeType:reflectionType". For an empty cell whose
	/// _data is 3 and whose reflection type is 0, this gives "3:F:0".
	/// </summary>
	public string GetCubeType(int x, int y)
	{
		return _data [x, y] + ":" + GetCubeTypeStringEx(x,y)+":"+cubesTypeReflection[x,y];
	}

	/// <summary>
	/// Does no bounds check, so an out-of-range index throws IndexOutOfRangeException.
	/// </summary>
	public bool HasCubeObject(int x, int y){
		return cubesScriptReflection[x, y] != null;
	}

	/// <summary>
	/// Only the rows of the current window are cleared, from _currentWindowStartRow to
	/// _currentWindowStartRow+WINDOW_HEIGHT-1. Stale links outside the window are left as they are.
	/// </summary>
	public void ResetAllCubesPowerTipsFlag(){
		GameCube cube;
		for(int i=_currentWindowStartRow+WINDOW_HEIGHT-1 ; i >= _currentWindowStartRow ; i--){
			for(int j=0;j<colum;j++){
				if(_cubeData[i,j]==null){
					continue;
				}
				
				cube = _cubeData[i,j].GetComponent(typeof(GameCube)) as GameCube;
				cube.PowerTipsFlag = false;
				cube.PowerTipsTargetCube=null;
			}
		}
	}

	public void HideAllCubesPowerTips(){
		GameCube cube;
		for(int i=_currentWindowStartRow+WINDOW_HEIGHT-1 ; i >= _currentWindowStartRow ; i--){
			for(int j=0;j<colum;j++){
				if(_cubeData[i,j]==null){
					continue;
				}
				
				cube = _cubeData[i,j].GetComponent(typeof(GameCube)) as GameCube;
				cube.HidePowerTips();
			}
		}
	}

	/// <summary>
	/// Must start with the reset, because CheckPowerTips treats any cube that already has a
	/// PowerTipsTargetCube as claimed. Without the reset, links left over from the last pass would
	/// block every new group.
	/// </summary>
	public void UpdateAllCubesPowerTips(){
		ResetAllCubesPowerTipsFlag ();
		GameCube cube;
		int targetBlocksNum;
		// Cells are scanned from the bottom window row upward and from left to right. The first
		// unclaimed cube met in a group becomes that group's target, and CheckPowerTips links it
		// to itself.
		for(int i=_currentWindowStartRow+WINDOW_HEIGHT-1 ; i >= _currentWindowStartRow ; i--){
			for(int j=0;j<colum;j++){
				if(_cubeData[i,j]==null){
					continue;
				}

				cube = _cubeData[i,j].GetComponent(typeof(GameCube)) as GameCube;

				// Cube types above 6 are never seeds or members of a hint group.
				if(cube.GetCubeType()>6){
					continue;
				}

				//Is the adjcent block power target cube?
				if(cube.PowerTipsTargetCube!=null){
					// The cube already belongs to a group whose seed was scanned earlier in this
					// pass, so it copies that seed's PowerTipsType instead of counting again.
					cube.PowerTipsFlag = true;
					if(cube.PowerTipsTargetCube.PowerTipsType>0){
						cube.ShowPowerTips(cube.PowerTipsTargetCube.PowerTipsType);
					}else{
						cube.HidePowerTips();
					}

					continue;
				}

				// targetBlocksNum includes the seed itself. A lone cube with no matching
				// neighbours gives 1.
				targetBlocksNum = CheckPowerTips(i,j,_data[i,j],cube);
				cube.PowerTipsTargetBlockNum = targetBlocksNum;

				// The thresholds run from the largest down, and each one also needs a minimum
				// stage. For example, a group of 9 at stage 3 fails the 11 and 9 tests (the 9 test
				// needs stage 4) and passes the 7 test, so it shows tip 1.
				if(targetBlocksNum>=11 && UserManager.GetInstance().Stage>=5){
					cube.PowerTipsFlag = true;
					cube.ShowPowerTips(6);
				}else if(targetBlocksNum>=9 && UserManager.GetInstance().Stage>=4){
					cube.PowerTipsFlag = true;
					cube.ShowPowerTips(5);
				}else if(targetBlocksNum>=7 && UserManager.GetInstance().Stage>=3){
					cube.PowerTipsFlag = true;
					cube.ShowPowerTips(1);
				}else if(targetBlocksNum>=5 && UserManager.GetInstance().Stage>=2){


					// The int overload of Random.Range excludes its maximum, so this gives 1 or 2,
					// an even split between tip 3 and tip 2.
					if(Random.Range(1,3)==1){
						cube.PowerTipsFlag = true;
						cube.ShowPowerTips(3);
					}else{
						cube.PowerTipsFlag = true;
						cube.ShowPowerTips(2);
					}
				}else{
					// A group too small for any hint is still flagged as handled, but its tip is
					// hidden.
					cube.PowerTipsFlag = true;
					cube.HidePowerTips();
				}
			}
		}
	}

	/// <summary>
	/// A recursive 4-way flood fill. It counts connected cubes inside the visible window that share
	/// the _data value type, skipping power cubes and masked cubes. Every counted cube has its
	/// PowerTipsTargetCube set to target. Setting the link before recursing is what stops the
	/// search from revisiting a cell and looping forever.
	/// </summary>
	private int CheckPowerTips(int xCo,int yCo,int type,GameCube target){
		int blocksNum = 0;

		// Rows outside the visible window stop the search even when they lie inside the board.
		if(xCo<_currentWindowStartRow||xCo>=(_currentWindowStartRow+WINDOW_HEIGHT)){
			return blocksNum;
		}
		
		if(yCo<0||yCo>=colum){
			return blocksNum;
		}


		if(_cubeData[xCo,yCo]==null){
			return blocksNum;
		}

		GameCube cube = _cubeData [xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (cube.IsPowerCube()){
			return blocksNum;
		}

		if (cube.IsMusked()) {
			return blocksNum;
		}

		if(_data [xCo, yCo]!=type){
			return blocksNum;
		}

		//one cube can only belong to one power
		if(cube.PowerTipsTargetCube!=null){
			return blocksNum;
		}

		// Each cube is counted once, then its four neighbours are added. A straight line of 3
		// matching cubes returns 1+1+1 = 3.
		blocksNum++;
		cube.PowerTipsTargetCube = target;
		
		blocksNum += CheckPowerTips (xCo - 1, yCo, type,target);
		
		blocksNum += CheckPowerTips (xCo + 1, yCo, type,target);
		
		blocksNum += CheckPowerTips (xCo, yCo - 1, type,target);
		
		blocksNum += CheckPowerTips (xCo, yCo + 1, type,target);

		return blocksNum;
	}
	
	/// <summary>
	/// Each cell gets at most one SetBackgroundMud call from the blank-cell chain, where the first
	/// matching level wins. The four frame checks that follow are independent, so a single cell can
	/// get several more calls, applied in the order 1 to 4.
	/// </summary>
	private void GamePostInit()
	{
		for(int i = 0; i < this.row; i++)
		{
			for(int j = 0; j < this.colum; j++)
			{			
				if(StageManager.GetInstance().BackgroundBlankNoCubeMud1(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud1(i,j);
				}
				else if(StageManager.GetInstance().BackgroundBlankNoCubeMud2(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud2(i,j);
				}
				else if(StageManager.GetInstance().BackgroundBlankNoCubeMud3(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud3(i,j);
				}
				else if(StageManager.GetInstance().BackgroundBlankNoCubeMud4(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud4(i,j);
				}

				if(StageManager.GetInstance().BackgroundFrameMud1(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud1(i,j);
				}
				if(StageManager.GetInstance().BackgroundFrameMud2(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud2(i,j);
				}
				if(StageManager.GetInstance().BackgroundFrameMud3(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud3(i,j);
				}
				if(StageManager.GetInstance().BackgroundFrameMud4(i,j))
				{
					StageManager.GetInstance().SetBackgroundMud4(i,j);
				}
			}
		}
	}

	/// <summary>
	/// Returns true when, in at least one of the four straight directions, every cell between this
	/// one and the board edge is a single wall. A cell on the edge has no cells in that direction,
	/// so it returns true at once. For example, (0,3) returns true from the first test.
	/// </summary>
	private bool IsWallOnBorder(int xCo,int yCo){
		if (xCo < 0 || xCo >= row) {
			return false;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return false;
		}

		bool foundValid = false;
		
		for(int i=0;i<xCo;i++){
			if(!StageManager.GetInstance().BackgroundWallSingle(i,yCo)){
				foundValid=true;
			}
		}
		
		if(!foundValid){
			return true;
		}
		
		foundValid = false;
		for(int i=xCo+1;i<row;i++){
			if(!StageManager.GetInstance().BackgroundWallSingle(i,yCo)){
				foundValid=true;
			}
		}
		
		if(!foundValid){
			return true;
		}
		
		foundValid = false;
		for(int i=0;i<yCo;i++){
			if(!StageManager.GetInstance().BackgroundWallSingle(xCo,i)){
				foundValid=true;
			}
		}
		
		if(!foundValid){
			return true;
		}
		

		foundValid = false;
		for(int i=yCo+1;i<colum;i++){
			if(!StageManager.GetInstance().BackgroundWallSingle(xCo,i)){
				foundValid=true;
			}
		}
		
		if(!foundValid){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Out-of-range cells, single walls and sun cells all count as not valid.
	/// </summary>
	private bool NotValidCube(int xCo,int yCo){
		if (xCo < 0 || xCo >= row) {
			return true;
		}
		
		if (yCo < 0 || yCo >= colum) {
			return true;
		}
	
		if(StageManager.GetInstance().BackgroundWallSingle(xCo,yCo)
		   ||StageManager.GetInstance().BackgroundSun(xCo,yCo)){
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Destroys every child of the tile panel and the power panel except those named exactly
	/// "backgroundNot". The index loop is stable because the Destroy calls are deferred.
	/// </summary>
	private void DestroyGameTileBackground(){	
		for(int i=0;i<this._backgroundTilePanel.transform.childCount;i++){	
			if(this._backgroundTilePanel.transform.GetChild(i).name.Equals("backgroundNot")){
				continue;
			}
			Destroy(this._backgroundTilePanel.transform.GetChild(i).gameObject);
		}

		for(int i=0;i<this._powerPanel.transform.childCount;i++){	
			if(this._powerPanel.transform.GetChild(i).name.Equals("backgroundNot")){
				continue;
			}
			Destroy(this._powerPanel.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Places particles every 60 units along all four screen edges, four objects per step. The edge
	/// loop uses &lt;= and starts at 0, so the two middle points on each side get two objects each.
	/// For example, a boardHeight of 1200 gives i = 0..600, which is 11 steps and 44 objects.
	/// </summary>
	public void ShowVictoryParticle(){
		if(_gameParticleObjs.transform.Find("vParticle")!=null){
			return;
		}
		float boardWidth = Screen.width*MyUIRoot.GetInstance().UICameraSize();
		float boardHeight = Screen.height*MyUIRoot.GetInstance().UICameraSize();
		GameObject temp;
		
		for(int i=0;i<=boardHeight/2;i+=60){
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (-boardWidth/2, i, -10);
			temp.name = "vParticle";
			
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (-boardWidth/2, -i, -10);
			temp.name = "vParticle";
			
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (boardWidth/2, i, -10);
			temp.name = "vParticle";
			
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (boardWidth/2, -i, -10);
			temp.name = "vParticle";
		}
		
		// This loop uses <, so it stops short of the corners that the edge loop has already
		// covered.
		for(int i=0;i<boardWidth/2;i+=60){
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (i, -boardHeight/2, -10);
			temp.name = "vParticle";
			
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (i, boardHeight/2, -10);
			temp.name = "vParticle";
			
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (-i, -boardHeight/2, -10);
			temp.name = "vParticle";
			
			temp = Instantiate (gameVictoryParticlePrefab) as GameObject;
			temp.transform.parent = GameView.GetInstance().transform;
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (-i, boardHeight/2, -10);
			temp.name = "vParticle";
		}
	} 
	
	/// <summary>
	/// The loop walks backward and matches children by the name "vParticle" given in
	/// ShowVictoryParticle. It also closes the touch-to-use window.
	/// </summary>
	public void HideVictoryParticle(){
		GameObject processGo;
		for(int i=GameView.GetInstance().transform.childCount-1;i>=0;i--){
			processGo = GameView.GetInstance().transform.GetChild(i).gameObject;
			if(processGo.name.Equals("vParticle")){
				Destroy(processGo);
			}
		}
		
		MessageWindow.GetInstance().CloseTouchToUseWindow();
	}


	public void ShowGameBackgroundParticle(){
		BackgroundSplashSprite.GetInstance().StartVictorySplash(0.4f);
		ShowVictoryParticle();
	}
	
	public void HideGameBackgroundParticle(){
		BackgroundSplashSprite.GetInstance().HideSplash();
		HideVictoryParticle();
	}

	/// <summary>
	/// Called once per frame. Every 5th frame it flashes the next diamond tip. When the count is
	/// past 5*diamondTipsNum+DIMAOND_TIPS_FRAME_GAP_TOTAL, the cycle starts over.
	/// </summary>
	private void UpdateGameDiamondTipsShadow(){
		if(!StageManager.GetInstance().IsGatherDiamond()){
			return;
		}

		diamondTipsFrameIndex++;

		if(diamondTipsFrameIndex%5==0){
			// With 4 tips, frames 5, 10, 15 and 20 flash tips 1 to 4, because indexInArray-1 is
			// the array slot. From frame 25 on, indexInArray is larger than 4, so nothing spawns
			// until the counter resets.
			int indexInArray = diamondTipsFrameIndex/5;
			if(indexInArray<=diamondTipsNum){
				GameObject temp;
				temp = Instantiate (diamondTipsPrefab) as GameObject;
				temp.transform.parent = this._powerPanel.transform;
				temp.transform.localScale = new Vector3 (30, 30, 1);
				// The +15 offsets are half of the 30-unit scale, which shifts the flash relative
				// to the tip sprite.
				temp.transform.localPosition = new Vector3 (diamondTipsSprites[indexInArray-1].transform.localPosition.x+15, diamondTipsSprites[indexInArray-1].transform.localPosition.y+15, diamondTipsSprites[indexInArray-1].transform.localPosition.z);
				temp.name = "diamondTipsFlash";
			}
		}

		if(diamondTipsFrameIndex>5*diamondTipsNum+DIMAOND_TIPS_FRAME_GAP_TOTAL){
			diamondTipsFrameIndex = 0;
		}
	}

	/// <summary>
	/// Has to run before UpdateGameDiamondTipsShadow, which reads diamondTipsSprites and
	/// diamondTipsNum. The array is sized to colum, but only the first diamondTipsNum slots are
	/// filled.
	/// </summary>
	private void GenerateGameDiamondTipsShadow(){
		if(!StageManager.GetInstance().IsGatherDiamond()){
			return;
		}
		
		diamondTipsFrameIndex = 0;
		diamondTipsNum = 0;
		diamondTipsSprites = new UISprite[colum];
		
		GameObject temp;
		UISprite tempSprite;
		int bottomRow = StageManager.GetInstance().GetBottomRow();

		for(int i=0;i<colum;i++){			
			if(!StageManager.GetInstance().BackgroundWallSingle(bottomRow,i)
			   &&!StageManager.GetInstance().BackgroundSun(bottomRow,i)
			   ){
				temp = Instantiate (cubeBackgroundPrefab) as GameObject;
				temp.transform.parent = this._powerPanel.transform;
				temp.transform.localScale = new Vector3 (30, 30, 1);
				// (tileWidth-30)/2 centres the 30-unit sprite in its column. With a tileWidth of
				// 70, column 2 gets x = 140+20 = 160. The sprite sits 30 units below the bottom
				// row.
				temp.transform.localPosition = new Vector3 (i*tileWidth+(tileWidth-30)/2,bottomRow*tileHeight-30, 1);
				temp.name = "DiamondTips";
				
				tempSprite = temp.GetComponent (typeof(UISprite)) as UISprite;
				tempSprite.spriteName = "CubeDiamondShadow";
				tempSprite.depth = 20;
				tempSprite.alpha = 0.9f;
				diamondTipsSprites[diamondTipsNum++] = tempSprite;						
			}
		}
	}

	/// <summary>
	/// Clears the shadow flag so that UpdateHighlightTiles starts fading this tile again. The row
	/// check allows any row from the window start up to the board's last row.
	/// </summary>
	public void HideHighlight(int xCo,int yCo){
		if(xCo<_currentWindowStartRow||xCo>=row){
			return;
		}

		if(yCo<0||yCo>=colum){
			return;
		}
		
		this._backgroundTileSpriteShadowFlag[xCo,yCo] = false;
	}

	/// <summary>
	/// Sets the flag that makes UpdateHighlightTiles skip this tile, so the bright tint stays until
	/// HideHighlight clears it.
	/// </summary>
	public void HighlightTileByShadow(int xCo,int yCo){
		if(xCo<_currentWindowStartRow||xCo>=row){
			return;
		}

		if(yCo<0||yCo>=colum){
			return;
		}
		
		if(this._backgroundTileSpriteArray[xCo,yCo]==null){
			return;
		}

		Color color = new Color(1, 1, 1, 0.8f);

		this._backgroundTileSpriteShadowFlag[xCo,yCo] = true;
		this._backgroundTileSpriteArray[xCo,yCo].color = color;
	}

	/// <summary>
	/// Maps each cube type to a tint at 0.8 alpha. Types 4 and 7 share blue, and types 5 and 32 to
	/// 35 share red. Any type not listed, including 0 and negative values, stays white.
	/// </summary>
	public void HighlightTileByMatch(int xCo,int yCo,int disCubeType){
		if(xCo<_currentWindowStartRow||xCo>=row){
			return;
		}
		
		if(yCo<0||yCo>=colum){
			return;
		}
		
		if(this._backgroundTileSpriteArray[xCo,yCo]==null){
			return;
		}

		Color color = new Color(1, 1, 1, 0.8f);
		if(disCubeType==1){
			color = new Color(1, 0, 1, 0.8f);
		}
		if(disCubeType==2){
			color = new Color(0, 1, 0, 0.8f);
		}		
		if(disCubeType==3){
			color = new Color(1, 1, 0, 0.8f);
		}		
		if(disCubeType==4||disCubeType==7){
			color = new Color(0, 0, 1, 0.8f);
		}
		if(disCubeType==5||disCubeType==32||disCubeType==33||disCubeType==34||disCubeType==35){
			color = new Color(1, 0, 0, 0.8f);
		}		
		if(disCubeType==6){
			color = new Color(1, 0.5f, 0, 0.8f);
		}

		if(disCubeType>7 && (disCubeType<32 || disCubeType>35)){
			color = new Color(1, 1, 1, 0.8f);
		}
		
		this._backgroundTileSpriteArray[xCo,yCo].color = color;
	}

	/// <summary>
	/// Uses the same type-to-colour mapping as HighlightTileByMatch, but with alpha 0.9.
	/// </summary>
	public void HighlightTileByPowerGen(int xCo,int yCo,int disCubeType){
		if(xCo<_currentWindowStartRow||xCo>=row){
			return;
		}
		
		if(yCo<0||yCo>=colum){
			return;
		}
		
		if(this._backgroundTileSpriteArray[xCo,yCo]==null){
			return;
		}
		
		Color color = new Color(1, 1, 1, 0.9f);
		if(disCubeType==1){
			color = new Color(1, 0, 1, 0.9f);
		}
		if(disCubeType==2){
			color = new Color(0, 1, 0, 0.9f);
		}		
		if(disCubeType==3){
			color = new Color(1, 1, 0, 0.9f);
		}		
		if(disCubeType==4||disCubeType==7){
			color = new Color(0, 0, 1, 0.9f);
		}
		if(disCubeType==5||disCubeType==32||disCubeType==33||disCubeType==34||disCubeType==35){
			color = new Color(1, 0, 0, 0.9f);
		}		
		if(disCubeType==6){
			color = new Color(1, 0.5f, 0, 0.9f);
		}
		
		this._backgroundTileSpriteArray[xCo,yCo].color = color;
	}

	/// <summary>
	/// Uses the same type-to-colour mapping, with alpha taken from
	/// GAME_TILE_BACKGROUND_POWER_ALPHA.
	/// </summary>
	public void HighlightTileByPower(int xCo,int yCo,int disCubeType){
		if(xCo<_currentWindowStartRow||xCo>=row){
			return;
		}
		
		if(yCo<0||yCo>=colum){
			return;
		}
		
		if(this._backgroundTileSpriteArray[xCo,yCo]==null){
			return;
		}
		
		Color color = new Color(1, 1, 1, GAME_TILE_BACKGROUND_POWER_ALPHA);
		if(disCubeType==1){
			color = new Color(1, 0, 1, GAME_TILE_BACKGROUND_POWER_ALPHA);
		}
		if(disCubeType==2){
			color = new Color(0, 1, 0, GAME_TILE_BACKGROUND_POWER_ALPHA);
		}		
		if(disCubeType==3){
			color = new Color(1, 1, 0, GAME_TILE_BACKGROUND_POWER_ALPHA);
		}		
		if(disCubeType==4||disCubeType==7){
			color = new Color(0, 0, 1, GAME_TILE_BACKGROUND_POWER_ALPHA);
		}
		if(disCubeType==5||disCubeType==32||disCubeType==33||disCubeType==34||disCubeType==35){
			color = new Color(1, 0, 0, GAME_TILE_BACKGROUND_POWER_ALPHA);
		}		
		if(disCubeType==6){
			color = new Color(1, 0.5f, 0, GAME_TILE_BACKGROUND_POWER_ALPHA);
		}
		
		this._backgroundTileSpriteArray[xCo,yCo].color = color;
	}

	/// <summary>
	/// Called per frame. It fades every unflagged tile's alpha toward a floor of 0.3 at 0.8 per
	/// second, and each RGB channel toward 0 at 1 per second. A tile set to 0.8 alpha reaches 0.3
	/// after about 0.625 seconds, and a red channel at 1 reaches 0 after 1 second.
	/// </summary>
	public void UpdateHighlightTiles(){
		if(!_gamePlaying){
			return;
		}

		if(this._backgroundTileSpriteArray==null){
			return;
		}

		for(int i = 0; i < row; i++)
		{
			for(int j = 0; j < colum; j++)
			{
				if(this._backgroundTileSpriteArray[i,j]==null){
					continue;
				}

				if(_backgroundTileSpriteShadowFlag[i,j]){
					continue;
				}

				float tempAlpha = _backgroundTileSpriteArray[i,j].alpha;
				if(tempAlpha>0.3f){
					_backgroundTileSpriteArray[i,j].alpha -= 0.8f*Time.deltaTime;
					if(_backgroundTileSpriteArray[i,j].alpha<0.3f){
						_backgroundTileSpriteArray[i,j].alpha = 0.3f;
					}
				}

				float r = _backgroundTileSpriteArray[i,j].color.r;
				float g = _backgroundTileSpriteArray[i,j].color.g;
				float b = _backgroundTileSpriteArray[i,j].color.b;

				if(r>0){
					r -= 1f*Time.deltaTime;

					if(r<0){
						r=0;
					}
				}
				
				if(g>0){
					g -= 1f*Time.deltaTime;
					
					if(g<0){
						g=0;
					}
				}
				
				if(b>0){
					b -= 1f*Time.deltaTime;
					
					if(b<0){
						b=0;
					}
				}

				// The colour is rebuilt using the alpha that was faded above. Assigning a colour
				// also sets alpha, so this keeps the alpha fade from being undone.
				_backgroundTileSpriteArray[i,j].color = new Color(r,g,b,_backgroundTileSpriteArray[i,j].alpha);
			}
		}
	}

}
