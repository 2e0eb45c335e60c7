/*
 * Handles a player's drag on a grid cube and the notices that cubes send when they are destroyed
 * or change. NotifyCubeDragged runs a long chain of state and cell checks. If all pass, it records
 * super-bomb and power-combo details in shared fields and hands off to Switch. The destroy and
 * change notices clear cells in _data, remove cubes from allCubes, and pull cubes down with
 * FallOneLevel. Most of them also set _pendingCheckIfCanSwitch with _pendingCheckFrameIndex reset
 * to 0. Lookup helpers either scan allCubes or read the cubesTypeReflection/cubesScriptReflection
 * arrays, chosen by _userCubesReflection, and the border notices lower frame-border strength one
 * level at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class GameEngine : MonoBehaviour {

	/// <summary>
	/// Entry point for a drag. xCo/yCo is the pressed cell, where xCo is a row checked against the
	/// view window and yCo is a column checked against colum. The target cell is computed from
	/// _pressedCubeX/_pressedCubeY, not from xCo/yCo. Each guard returns silently, so a rejected
	/// drag leaves every field untouched until the first write, ResetStoreTrappedTargetsEx.
	/// </summary>
	public void NotifyCubeDragged (int xCo,int yCo, int direction,GameObject cube) {
		// tx/ty start at the pressed cell, so a direction value outside 0..4 leaves them there and
		// the target becomes the pressed cell itself.
		int tx = _pressedCubeX;
		int ty = _pressedCubeY;

		bool isDebug = false;

		if (!this._gamePlaying || this._loseAnimingFlag) {
			return;
		}

		// With no moves left, a drag is only used as a chance to trigger the lose flow, and only
		// when a lose check is not already pending.
		if (StageManager.GetInstance ().StageMoves <= 0) {
			if (!StageManager.GetInstance().IsPendingCheckLose() && StageManager.GetInstance ().CheckLose ()) {
				GameLosePending ();
			}
			return;
		}

		//当前拖拽的元素必须保证在窗口range里面，否则忽略该条消息。
		if (xCo < this._currentWindowStartRow || xCo >= this._currentWindowStartRow + WINDOW_HEIGHT) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged out ViewWindow");
			}
			return;
		}
				
		//胜利动画没有结束或者胜利弹出框没有弹出，不接收拖拽信息。
		if (this.victoryAnimingFlag || this._victoryDialogAniming) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged victoryAnimingFlag");
			}
			return;
		}
		
		//boss战动画正在进行，拒绝次信息.
		if(this.BossAtttacking) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged  BossAtttacking");
			}
			return;
		}
		//boss战中，boss异常狂暴攻击时拒绝动画
		if (BossManager.GetInstance ().Attacking) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged  Attacking");
			}
			return;		
		}

		//任何方式的窗口滚动时拒绝用户拖拽。
		if (this.IsViewWindowMoving ()) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged ViewWindow moving");
			}
			return;
		}

		// 检查是否可以拖拽（s突破、闯关目标）
		if (this._pendingGameLose || this._pendingGameVictory || this._gamePendingV) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged _pendingGameVictory");
			}
			return;
		}
		//有方块在动画中，拒绝用户拖拽。（技能方块爆炸动画，普通宝箱爆炸动画，界面变化时引起的掉落动画）
		if (this.HaveMovingCubes ()) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged HaveMovingCubes");
			}
			return;
		}
		//方块在消除过程中，拒绝用户拖拽
		if (this.DestroyingCubes) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged DestroyingCubes");
			}
			return;
		}
		//拖拽的方块正在消除的，忽略
		if (this.ISDestroying (xCo, yCo)) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged ISDestroying(xCo,yCo)");
			}
			return;
		}
		//拖拽(被锁链)的方块不响应拖拽
		if (this.IsCubeChained (xCo, yCo)) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged BackgroundBlockDChain");
			}
			return;
		}
		//正在交换的元素不接受拖拽
		if (this._switching) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged _switching");
			}
			return;
		}
		
		// The lose check also runs while moves remain, so a board that CheckLose reports as lost
		// ends the game on the next drag attempt.
		if (StageManager.GetInstance ().CheckLose ()) {
			GameLosePending ();
			return;
		}
		
		// Direction codes: 3 and 4 move along the column (ty - 1 and ty + 1), and 2 and 1 move
		// along the row (tx - 1 and tx + 1). For example, pressing (5,2) with direction 4 gives
		// the target (5,3).
		switch (direction) {
		case 0:
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged TOUCH_DIRECTION_NONE");
			}
			return;
		case 3:
			ty = this._pressedCubeY - 1;
			break;
		case 4:
			ty = this._pressedCubeY + 1;
			break;
		case 2://左
			tx = this._pressedCubeX - 1;
			break;
		case 1://右
			tx = this._pressedCubeX + 1;
			break;
		}
		//xco,yco为按下方块的左边，tx，ty为目标的坐标。
		if (tx < this._currentWindowStartRow || tx >= this._currentWindowStartRow + WINDOW_HEIGHT) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged tx=" + tx + ",_currentWindowStartRow");
			}
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged _pressedCubeX=" + _pressedCubeX + ",_pressedCubeY=" + _pressedCubeY);
			}
			return;
		}
		if (ty < 0 || ty >= this.colum) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged tx<0");
			}
			return;
		}
		
		// A negative _data value marks a cell that can hold no cube, so such a target is refused
		// before _cubeData is read.
		if (_data [tx, ty] < 0) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged _data[tx,ty]<0");
			}
			return;
		}
		//目标位置没有方块，则拒绝
		if (_cubeData [tx, ty] == null) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged _cubeData[tx,ty]==null");
			}
			return;
		}
		//拖拽的目标方块(被锁链)，则无响应
		if (this.IsCubeChained (tx, ty)) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged BackgroundBlockDChain(tx,ty)");
			}
			return;
		}
		
		GameCube targetCubeScript = _cubeData [tx, ty].GetComponent (typeof(GameCube)) as GameCube;
		// A target that is moving, falling, being destroyed or covered cannot take part in a swap.
		if (targetCubeScript.IsMoving () || targetCubeScript.IsFalling () || targetCubeScript.IsDestroying () || targetCubeScript.Covered) {
			if (isDebug) {
				UnityEngine.Debug.Log ("GameEngine NotifyCubeDragged targetCubeScript.Covered");
			}
			return; 
		}
		//无轨迹的方块不可拖拽		
		if (targetCubeScript.IsNonDraggableCube()) {
			if (isDebug) { 
				UnityEngine.Debug.Log("GameEngine NotifyCubeDragged targetCubeScript.IsEnemyCube()");
			}
			return;
		}
		
		GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
		// Each drag direction is tested against one frame border side of the pressed cell: 3→1,
		// 4→2, 2→4, 1→3. A blocking border plays a hint on the dragged cube with that side number
		// and cancels the drag.
		switch (direction) {
		case 3:
			if (this.CheckFrameBorder(xCo, yCo, 1)) {
				cubeScript.ShowHintSniff(1, 1);
				return;
			}
			break;
		case 4:
			if (this.CheckFrameBorder(xCo, yCo, 2)) {
				cubeScript.ShowHintSniff(2, 1);
				return;
			}
			break;
		case 2:
			if (this.CheckFrameBorder(xCo, yCo, 4)) {
				cubeScript.ShowHintSniff(4, 1);
				return;
			}
			break;
		case 1:
			if (this.CheckFrameBorder(xCo, yCo, 3)) {
				cubeScript.ShowHintSniff(3, 1);
				return;
			}
			break;
		}
		//无轨迹的方块不可拖拽
		if (cubeScript.IsNonDraggableCube()) {
			if (isDebug) { 
				UnityEngine.Debug.Log("GameEngine NotifyCubeDragged cubeScript.IsEnemyCube()"); 
			}
			return;
		}
		//双方消除中时，该条拖拽消息静默
		if (this.ISDestroying(tx, ty)) {
			if (isDebug) { 
				UnityEngine.Debug.Log("GameEngine NotifyCubeDragged ISDestroying(tx,ty)");
			}
			return;
		}
		this.ResetStoreTrappedTargetsEx();
		
		// 如果原位置的方格是”超级炸弹“，但目标位置是钻石，放弃
		if (cubeScript.IsPowerSuperBomb() && targetCubeScript.IsDiamondCube())	{
			if (isDebug) { 
				UnityEngine.Debug.Log("GameEngine NotifyCubeDragged targetCubeScript.IsDiamondCube()"); 
			}
			return;
		}
		// 如果目标位置的方格是”超级炸弹“，但存储位置是钻石，放弃
		if (targetCubeScript.IsPowerSuperBomb() && cubeScript.IsDiamondCube())	{
			if (isDebug) { 
				UnityEngine.Debug.Log("GameEngine NotifyCubeDragged cubeScript.IsDiamondCube()"); 
			}
			return;
		}

		// When the dragged cube is a super bomb, the target cube's object, type, script and power
		// type are stored as the bomb's target. The trapped-fruit flags are set when that type
		// equals either trapped fruit type.
		if (cubeScript.IsPowerSuperBomb ())	{
			_superBombTargetCube = _cubeData[tx, ty];
			_superBombTargetCubeType = targetCubeScript.GetCubeType();
			_superTargetCubeScript = targetCubeScript;
			if (_superBombTargetCubeType == _trappedFruit1Type)
				_trapped1FruitSelected = true;
			if (_superBombTargetCubeType == _trappedFruit2Type)
				_trapped2FruitSelected = true;
			_superBombTargetPowerType = targetCubeScript.GetPowerType();
		}
		// Then the roles are swapped. If the target is the super bomb, the dragged cube becomes
		// the stored target. When both are super bombs, this second block overwrites what the
		// first stored.
		GameCube tempCubeScript = cubeScript;
		cubeScript = _cubeData [tx, ty].GetComponent (typeof(GameCube)) as GameCube;
		if (cubeScript.IsPowerSuperBomb()) {
			_superBombTargetCube = cube;
			UnityEngine.Debug.Log("GameEngine   NotfiyCubeDragged   store target cube 2");
			_superBombTargetCubeType = tempCubeScript.GetCubeType();
			_superTargetCubeScript = tempCubeScript;
			if (_superBombTargetCubeType == _trappedFruit1Type)
				_trapped1FruitSelected = true;
			if (_superBombTargetCubeType == _trappedFruit2Type)
				_trapped2FruitSelected = true;
			_superBombTargetPowerType = tempCubeScript.GetPowerType();
			UnityEngine.Debug.Log("NotifycubeDragged 1   store targetcube  enter   power type="+tempCubeScript.GetPowerType());
		}

		// Re-reads the dragged cube's script and writes its type and object into the pressed cell,
		// so _data and _cubeData match the cube before Switch runs.
		cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
		_data [xCo, yCo] = cubeScript.GetCubeType();
		_cubeData [xCo, yCo] = cube;

		//judge if two power cubes combine
		if (cubeScript.IsPowerCube () && targetCubeScript.IsPowerCube ()) {
			_powerCubesCombine = true;
			_powerCubeType1 = cubeScript.GetPowerType();
			_powerCubeType2 = targetCubeScript.GetPowerType();
			if (cubeScript.IsPowerSuperBomb () && targetCubeScript.IsPowerSuperBomb ()) {
				_powerCubeScript1 = cubeScript;
				_powerCubeScript2 = targetCubeScript;
			} else {
				_powerCubeScript1 = null;
				_powerCubeScript2 = null;
			}
		} else {
			_powerCubesCombine = false;
		}

		// From here the drag is accepted. The origin cell is recorded, the hint is hidden, the
		// match timer restarts and the score multiplier resets to 1 before the swap starts.
		_draggedCubeX = xCo;
		_draggedCubeY = yCo;
		ResetBackgroundBlockFlags();
		
		GameHint.GetInstance().Hide();
		lastMatchTime = System.DateTime.Now;
		this.scoreFactor = 1;

		// Marks this swap as user-driven with no match yet. The flags are set before Switch, which
		// receives only the target cell.
		this._userDragFlag = true;
		this._userDragMatched = false;
		if (isDebug) {
			UnityEngine.Debug.Log("NotifyCubeDragged swich cueb leave  playing=" + _gamePlaying + ", pause="+_gamePause);
		}
		this.BugDestroyed = false;
		this.SpreadIceDestroyed = false;
		Switch(tx, ty);
	}

	/// <summary>
	/// Clears the cell and then drops cubes into it. When the cell at row xCo - 1 in the same
	/// column is also empty, open, not fixed and holds no targeted cube, the method calls
	/// FallOneLevel for the cell and then for each further qualifying empty cell toward
	/// _currentWindowStartRow, stopping at the first cell that fails. For example, with (5,2)
	/// destroyed, window start 3 and rows 4 and 3 empty, it calls FallOneLevel for (5,2), (4,2) and
	/// (3,2).
	/// </summary>
	public void NotifyMushroomDestroyed(int xCo, int yCo, int lastX, int lastY) {
		_data[xCo, yCo] = 0;
		if (xCo > this._currentWindowStartRow && !StageManager.GetInstance ().BackgroundBlockWall (xCo - 1, yCo) && !IsCubeFixed(xCo - 1, yCo) && !HaveCubeWithTarget(xCo - 1, yCo) && _data[xCo - 1, yCo] == 0) {
			_data[xCo, yCo] = 0;
			FallOneLevel(xCo, yCo);
			int fallCount = 0;
			// The walk never goes past the window's first row, so cells above the view are not
			// pulled.
			for(int i = xCo - 1; i >= this._currentWindowStartRow; i--) {
				if (_data[i, yCo] == 0 && !StageManager.GetInstance ().BackgroundBlockWall (i, yCo) && !IsCubeFixed(i, yCo) && !HaveCubeWithTarget(i, yCo)) {
					fallCount++;
					FallOneLevel(i, yCo);
				} else {
					break;
				}
			}
		} else {
			FallOneLevel(xCo, yCo);
		}
	}
	
	/// <summary>
	/// Uses the same clear-and-fall chain as the mushroom notice, applied to a destroyed wall cell.
	/// </summary>
	public void NotifyWallDestroyed(int xCo, int yCo, int lastX, int lastY) {
		_data[xCo, yCo] = 0;
		if (xCo > this._currentWindowStartRow && !StageManager.GetInstance ().BackgroundBlockWall (xCo - 1, yCo) && !IsCubeFixed(xCo - 1, yCo) && !HaveCubeWithTarget(xCo - 1, yCo) && _data[xCo - 1, yCo] == 0) {
			_data[xCo, yCo] = 0;
			FallOneLevel(xCo, yCo);
			int fallCount = 0;
			for(int i = xCo - 1; i >= this._currentWindowStartRow; i--) {
				if (_data[i, yCo] == 0 && !StageManager.GetInstance ().BackgroundBlockWall (i, yCo) && !IsCubeFixed(i, yCo) && !HaveCubeWithTarget(i, yCo)) {
					fallCount++;
					FallOneLevel(i, yCo);
				} else {
					break;
				}
			}
		} else {
			FallOneLevel(xCo, yCo);
		}
	}

	//level task function
	public int GetFlowerNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsFlowerCube ()) {
				num++;
			}
		}

		return num;
	}
	
	
	public int GetEggNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsEggCube ()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetMuskNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsMusked ()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetChainedNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			// A cube counts as chained at any of the five chain levels.
			if (cubeScript.IsChain1 () || cubeScript.IsChain2 () || cubeScript.IsChain3 () || cubeScript.IsChain4 () || cubeScript.IsChain5()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetPiggyNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsPiggyCube ()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetMushroomNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsMushroomCube ()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetFoamNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsFoamCube ()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetFoamFixNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsFoamCubeFix ()) {
				num++;
			}
		}

		return num;
	}
	
	public int GetCloudWallNum() {
		int num = 0;
		GameCube cubeScript;
		foreach (GameObject cube in this.allCubes) {
			cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (cubeScript.IsCloudWallCube ()) {
				num++;
			}
		}

		return num;
	}

	//add the chained version 
	private bool HaveCubeWithTargetExChained (int xCo, int yCo) {
		if (!this._userCubesReflection) {
			GameCube cubeScript;
			foreach (GameObject cube in allCubes) {
				cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonNormalCubeWithTarget()) {
					continue;
				}
				if (cubeScript.IsChained ()) {
					continue;
				} 
				if (cubeScript.IsMusked()) {
					continue;
				}
				if (cubeScript.GetCOX () == xCo && cubeScript.GetCOY () == yCo) {
					return true;
				}
			}
			return false;
		} else {
			if (xCo < 0 || xCo >= this.row) {
				return false;
			} else if (yCo < 0 || yCo >= this.colum) {
				return false;
			} else if (this.cubesTypeReflection[xCo, yCo] > 0) {
				GameCube cubeScript = this.cubesScriptReflection [xCo, yCo];
				if (cubeScript.IsNonNormalCubeWithTarget ()) {
					return false;
				} 
				if (cubeScript.IsChained ()) {
					return false;
				} 
				if (cubeScript.IsMusked()) {
					return false;
				}
				return true;
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Returns the local y of the cube at the cell, raised to at least row * tileHeight -
	/// tileHeight / 2, or -1 when no cube is found. For example, with row 9 and tileHeight 80 the
	/// floor is 680: a cube at y 500 gives 680, and a cube at 700 gives 700.
	/// </summary>
	private float GetCubePosYWithTarget (int xCo, int yCo) {
		if (!this._userCubesReflection) {
			GameCube cubeScript;
			foreach (GameObject cube in allCubes) {
				cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
				if (cubeScript.GetCOX () == xCo && cubeScript.GetCOY () == yCo) {
					// The scan-mode path returns the first cube in allCubes whose coordinates
					// match.
					if (cubeScript.transform.localPosition.y < this.row * this.tileHeight - this.tileHeight / 2.0f) {
						return this.row * this.tileHeight - this.tileHeight / 2.0f;
					} else {
						return cubeScript.transform.localPosition.y;
					}
				}
			}
			return -1.0f;
		} else {
			if (xCo < 0 || xCo >= this.row){
				return - 1.0f;
			} else if (yCo < 0 || yCo >= this.colum){
				return - 1.0f;
			} else if (this.cubesTypeReflection[xCo, yCo] > 0 && this.cubesScriptReflection[xCo, yCo] != null){
				if (cubesScriptReflection[xCo,yCo].transform.localPosition.y < this.row * this.tileHeight - this.tileHeight / 2.0f) {
					return this.row * this.tileHeight - this.tileHeight / 2.0f;
				} else {
					return cubesScriptReflection[xCo,yCo].transform.localPosition.y;
				}
			} else {
				return - 1.0f;
			}
		}
	}

	// add the destroying version
	private  bool HaveCubeWithTargetExDestroying (int xCo, int yCo) {
		if (!this._userCubesReflection) {
			GameCube cubeScript;
			foreach (GameObject cube in allCubes) {
				cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonNormalCubeWithTarget()) {
					continue;
				}
				if (cubeScript.IsDestroying ()) {
					continue;
				}
				if (cubeScript.GetCOX () == xCo && cubeScript.GetCOY () == yCo) {
					return true;
				}
			}
			return false;
		} else {
			if (xCo < 0 || xCo >= this.row) {
				return false;
			} else if (yCo < 0 || yCo >= this.colum) {
				return false;
			} else if (this.cubesTypeReflection[xCo, yCo] > 0 && this.cubesScriptReflection[xCo, yCo] != null) {
				GameCube cubeScript = this.cubesScriptReflection[xCo,yCo];
				if (cubeScript.IsNonNormalCubeWithTarget()) {
					return false;
				} 
				if (cubeScript.IsDestroying()) {
					return false;
				}
				return true;
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Unclamped form of GetCubePosYWithTarget. It returns the cube's raw local y, or -1 when the
	/// cell is out of range or empty.
	/// </summary>
	public float GetCubePosYWithTargetEx(int xCo, int yCo) {
		if (!this._userCubesReflection) {
			GameCube cubeScript;
			foreach (GameObject cube in allCubes) {
				cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
				if (cubeScript.GetCOX () == xCo && cubeScript.GetCOY () == yCo) {
					return cubeScript.transform.localPosition.y;
				}
			}
			return -1.0f;
		} else {
			if (xCo < 0 || xCo >= this.row) {
				return -1.0f;
			} else if (yCo < 0 || yCo >= this.colum) {
				return -1.0f;
			} else if (this.cubesTypeReflection[xCo, yCo] > 0 && this.cubesScriptReflection[xCo, yCo] != null) {
				GameCube cubeScript = this.cubesScriptReflection[xCo, yCo];
				return cubeScript.transform.localPosition.y;
			} else {
				return -1.0f;
			}
		}
	}

	/// <summary>
	/// Base lookup used by the fall chains: true when a cube other than a non-normal targeted cube
	/// occupies the cell. Unlike the Ex variants, chained, musked and destroying cubes still count.
	/// </summary>
	private bool HaveCubeWithTarget(int xCo, int yCo) {
		if (!this._userCubesReflection) {
			GameCube cubeScript;
			foreach (GameObject cube in allCubes) {
				cubeScript = cube.GetComponent (typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonNormalCubeWithTarget()) {
					continue;
				}
				if (cubeScript.GetCOX () == xCo && cubeScript.GetCOY () == yCo) {
					return true;
				}
			}
			return false;
		} else {
			if (xCo < 0 || xCo >= this.row) {
				return false;
			} else if (yCo < 0 || yCo >= this.colum) {
				return false;
			} else if (this.cubesTypeReflection[xCo, yCo] > 0) {
				// The script entry is read without a null check once the type is positive.
				GameCube cubeScript = this.cubesScriptReflection[xCo,yCo];
				if (cubeScript.IsNonNormalCubeWithTarget()) {
					return false;
				} 
				return true;
			} else {
				return false;
			}
		}
	}
		

	/// <summary>
	/// Requests the deferred can-switch check and restarts its frame count at 0, the same pair of
	/// writes the destroy notices below make.
	/// </summary>
	public void NotifyPendingCheckIfCanSwitch() {
		this._pendingCheckIfCanSwitch = true;
		this._pendingCheckFrameIndex = 0;

	}
	/// <summary>
	/// Removing the ball from allCubes before FallOneLevel means that scan-mode lookups such as
	/// HaveCubeWithTarget no longer find it at its old cell during the fall.
	/// </summary>
	public void NotifyBallDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY) {
		_data[xCo, yCo] = 0;
		this.allCubes.Remove (cube);
		GetInstance ().NotifyDestroyCubes (xCo, yCo, cube);
		FallOneLevel(xCo, yCo);

		//wait for next frame to check if no match possible
		this._pendingCheckIfCanSwitch = true;
		this._pendingCheckFrameIndex = 0;
	}

	/// <summary>
	/// Overload that also unregisters the cube from allCubes and passes it to NotifyDestroyCubes
	/// before running the same clear-and-fall chain as the coordinate-only version. It does not
	/// request a can-switch check.
	/// </summary>
	public void NotifyMushroomDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY) {
		_data[xCo, yCo] = 0;
		this.allCubes.Remove (cube);
		GetInstance ().NotifyDestroyCubes (xCo, yCo, cube);
		if (xCo > this._currentWindowStartRow && !StageManager.GetInstance ().BackgroundBlockWall (xCo - 1, yCo) && !IsCubeFixed(xCo - 1, yCo) && !HaveCubeWithTarget(xCo - 1, yCo) && _data[xCo - 1, yCo] == 0) {
			_data[xCo, yCo] = 0;
			FallOneLevel(xCo, yCo);
			int fallCount = 0;
			for(int i = xCo - 1; i >= this._currentWindowStartRow; i--) {
				if (_data[i, yCo] == 0 && !StageManager.GetInstance ().BackgroundBlockWall (i, yCo) && !IsCubeFixed(i, yCo) && !HaveCubeWithTarget(i, yCo)) {
					fallCount++;
					FallOneLevel(i, yCo);
				} else {
					break;
				}
			}
		} else {
			FallOneLevel(xCo, yCo);
		}
	}

	/// <summary>
	/// Bug cubes are removed and followed by the same upward fall chain as mushrooms.
	/// </summary>
	public void NotifyBugDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY) {
		_data[xCo, yCo] = 0;
		this.allCubes.Remove (cube);
		GetInstance ().NotifyDestroyCubes (xCo, yCo, cube);
		if (xCo > this._currentWindowStartRow && !StageManager.GetInstance ().BackgroundBlockWall (xCo - 1, yCo) && !IsCubeFixed(xCo - 1, yCo) && !HaveCubeWithTarget(xCo - 1, yCo) && _data[xCo - 1, yCo] == 0) {
			_data[xCo, yCo] = 0;
			FallOneLevel(xCo, yCo);
			int fallCount = 0;
			for(int i = xCo - 1; i >= this._currentWindowStartRow; i--) {
				if (_data[i, yCo] == 0 && !StageManager.GetInstance ().BackgroundBlockWall (i, yCo) && !IsCubeFixed(i, yCo) && !HaveCubeWithTarget(i, yCo)) {
					fallCount++;
					FallOneLevel(i, yCo);
				} else {
					break;
				}
			}
		} else {
			FallOneLevel(xCo, yCo);
		}
	}
	/// <summary>
	/// Enemy cubes free only their own cell with one FallOneLevel, then request the deferred
	/// can-switch check.
	/// </summary>
	public void NotifyEnemyDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY) {
		_data[xCo, yCo] = 0;
		this.allCubes.Remove (cube);
		GetInstance ().NotifyDestroyCubes (xCo, yCo, cube);
		FallOneLevel(xCo, yCo);

		this._pendingCheckIfCanSwitch = true;
		this._pendingCheckFrameIndex = 0;
	}


	/// <summary>
	/// When the last position is negative or above the board size on either axis, both lastX and
	/// lastY fall back to the cube's own cell. The mud at that cell is then cleared.
	/// </summary>
	public void NotifyEggGrowedAt( int xCo, int yCo, GameObject cube, int lastX, int lastY) {
		if (lastX < 0 || lastX > this.row) {
			lastX = xCo;
			lastY = yCo;
		}
		if (lastY < 0 || lastY > this.colum) {
			lastX = xCo;
			lastY = yCo;
		}
		NotifyMudDestroyed(lastX, lastY);
	}


	/// <summary>
	/// Offers the destroyed trapped cube's type to the four orthogonal neighbours of its last
	/// position, so an adjacent type wall can react. For example, last position (4,2) checks (3,2),
	/// (5,2), (4,1) and (4,3).
	/// </summary>
	public void NotifyTrappedCubeDestroyed(int xCo, int yCo, GameCube cube, int lastX, int lastY) {
		CheckDestroyTypeWall (lastX - 1, lastY, cube.GetCubeType ());
		CheckDestroyTypeWall (lastX + 1, lastY, cube.GetCubeType ());
		CheckDestroyTypeWall (lastX, lastY - 1, cube.GetCubeType ());
		CheckDestroyTypeWall (lastX, lastY + 1, cube.GetCubeType ());
	}

	/// <summary>
	/// Copies the new mushroom type into _data before announcing the type change, then requests a
	/// can-switch check because the board's possible matches may have changed.
	/// </summary>
	public void NotifyCubeChangeToMushroom(int xCo, int yCo, GameObject cube) {
		if (xCo < 0 || xCo > this.row) {
			return;
		}
		if (yCo < 0 || yCo > this.colum) {
			return;
		}
		GameCube cubeScript =  cube.GetComponent(typeof(GameCube)) as GameCube;
		_data[xCo, yCo] = cubeScript.GetCubeType();
		this.NotifyCubeTypeChange (xCo, yCo, cube, cubeScript.GetCubeType ());

		this._pendingCheckIfCanSwitch = true;
		this._pendingCheckFrameIndex = 0;
	}

	/// <summary>
	/// When no mud was cleared at the last position, that background cell is set to gold and its
	/// sprite is marked changed so it redraws. Wall checks on the four neighbours can be skipped
	/// with checkWall = false.
	/// </summary>
	public void NotifyCubeChangeToPowerCube(int xCo, int yCo, GameCube cube, int lastX, int lastY, bool checkWall = true) {
		// The same fallback as the egg notice: an out-of-range last position on either axis resets
		// both coordinates to the cube's cell.
		if (lastX < 0 || lastX > this.row) {
			lastX = xCo;
			lastY = yCo;
		}
		if (lastY < 0 || lastY > this.colum) {
			lastX = xCo;
			lastY = yCo;
		}
		if (!NotifyMudDestroyed (lastX, lastY)) {
			StageManager.GetInstance ().SetBackgroundGold (lastX, lastY);
			if (this._backgroundBlock[lastX, lastY] != null) {
				UISprite background = this._backgroundBlock [lastX, lastY].GetComponent (typeof(UISprite)) as UISprite;
				background.MarkAsChanged ();
			}
		}
		
		if (checkWall){
			CheckDestroyTypeWall(lastX - 1, lastY, cube.GetCubeType());
			CheckDestroyTypeWall(lastX + 1, lastY, cube.GetCubeType());
			CheckDestroyTypeWall(lastX, lastY - 1, cube.GetCubeType());
			CheckDestroyTypeWall(lastX, lastY + 1, cube.GetCubeType());
		}

		this._pendingCheckIfCanSwitch = true;
		this._pendingCheckFrameIndex = 0;
	}
	
	/// <summary>
	/// Lowers the bottom frame border at the cell by one strength level. The destroy flag makes
	/// repeat notices for the same cell return early while it stays set.
	/// </summary>
	public void NotifyBorderDestroyedBottom(int xCo, int yCo) {
		if (xCo < 0 || xCo > this.row) {
			return;
		}
		if (yCo < 0 || yCo > this.colum) {
			return;
		}
		if (this._backgroundFrameBorderBottomDestroyFlag[xCo, yCo]) {
			return;
		}
		this._backgroundFrameBorderBottomDestroyFlag[xCo, yCo] = true;
		// Levels are tested from 1 upward and each branch returns, so only the border's current
		// level steps down. For example, level 3 becomes level 2 and the sprite changes to
		// CubeBlockBorder2-A.
		if (StageManager.GetInstance ().BackgroundFrameBorderBottom1 (xCo, yCo)) {
			StageManager.GetInstance()
				.SetBackgroundFrameBorderBottom0 (xCo, yCo);
			UISprite border = this._backgroundFrameBorderBottom [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			this.PlayBorderDowngradeEffect(border.transform.position);
			// At level 1 the border drops to 0 and its sprite object is destroyed, not renamed.
			UnityEngine.Object.Destroy (this._backgroundFrameBorderBottom [xCo, yCo].gameObject);
			
			return;
		}
		if (StageManager.GetInstance ().BackgroundFrameBorderBottom2 (xCo, yCo)) {
			StageManager.GetInstance()
				.SetBackgroundFrameBorderBottom1(xCo, yCo);
			UISprite border = this._backgroundFrameBorderBottom [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			border.spriteName = "CubeBlockBorder1-A";
			this.PlayBorderDowngradeEffect(border.transform.position);
			
			return;
		}
		if (StageManager.GetInstance ().BackgroundFrameBorderBottom3 (xCo, yCo)) {
			StageManager.GetInstance()
				.SetBackgroundFrameBorderBottom2(xCo, yCo);
			UISprite border = this._backgroundFrameBorderBottom [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			border.spriteName = "CubeBlockBorder2-A";
			this.PlayBorderDowngradeEffect(border.transform.position);
			
			return;
		}
		if (StageManager.GetInstance ().BackgroundFrameBorderBottom4 (xCo, yCo)) {
			StageManager.GetInstance()
				.SetBackgroundFrameBorderBottom3(xCo, yCo);
			
			UISprite border = this._backgroundFrameBorderBottom [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			border.spriteName = "CubeBlockBorder3-A";
			this.PlayBorderDowngradeEffect(border.transform.position);
			
			return;
		}
	}
	
	/// <summary>
	/// Right-side counterpart of the bottom border notice, with its own destroy flag array and
	/// sprite names without the -A suffix.
	/// </summary>
	public void NotifyBorderDestroyedRight(int xCo, int yCo) {
		if (xCo < 0 || xCo > this.row) {
			return;
		}
		if (yCo < 0 || yCo > this.colum) {
			return;
		}
		if (this._backgroundFrameBorderRightDestroyFlag[xCo, yCo]) {
			return;
		}
		this._backgroundFrameBorderRightDestroyFlag[xCo, yCo] = true;
		if (StageManager.GetInstance().BackgroundFrameBorderRight1 (xCo, yCo)) {
			StageManager.GetInstance().SetBackgroundFrameBorderRight0 (xCo, yCo);
			
			UISprite border = this._backgroundFrameBorderRight [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			this.PlayBorderDowngradeEffect(border.transform.position);
			// A level 1 right border is removed from the scene after the effect plays at its
			// position.
			UnityEngine.Object.Destroy (this._backgroundFrameBorderRight [xCo, yCo].gameObject);

			return;
		}
		if (StageManager.GetInstance().BackgroundFrameBorderRight2 (xCo, yCo)) {
			StageManager.GetInstance().SetBackgroundFrameBorderRight1(xCo, yCo);

			UISprite border = this._backgroundFrameBorderRight [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			border.spriteName = "CubeBlockBorder1";
			this.PlayBorderDowngradeEffect(border.transform.position);

			return;
		}
		if (StageManager.GetInstance().BackgroundFrameBorderRight3 (xCo, yCo)) {
			StageManager.GetInstance().SetBackgroundFrameBorderRight2(xCo, yCo);

			UISprite border = this._backgroundFrameBorderRight [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			border.spriteName = "CubeBlockBorder2";
			this.PlayBorderDowngradeEffect(border.transform.position);
		
			return;
		}
		if (StageManager.GetInstance().BackgroundFrameBorderRight4 (xCo, yCo)) {
			StageManager.GetInstance().SetBackgroundFrameBorderRight3(xCo, yCo);
			
			UISprite border = this._backgroundFrameBorderRight [xCo, yCo].GetComponent (typeof(UISprite)) as UISprite;
			border.spriteName = "CubeBlockBorder3";
			this.PlayBorderDowngradeEffect(border.transform.position);
	
			return;
		}
	}
}
