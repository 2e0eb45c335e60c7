/*
 * Grid refill and cube bookkeeping for GameEngine, plus pause and resume, board teardown and
 * purchase records. Cubes report their birth, moves, type changes and destruction through the
 * Notify methods, which keep cubesTypeReflection and cubesScriptReflection in step with the board.
 * _data and _cubeData hold the per-cell value and GameObject, and the fall code clears them when a
 * cube leaves a cell. FallOneLevel is called with an emptied cell: it pulls a cube into that cell
 * from straight above, diagonally or through a frame link, then calls itself on the cell that cube
 * left, so the gap climbs the column until a new cube is spawned at the top. Purchase totals
 * persist in PlayerPrefs, and the first completed purchase grants a one-time bundle.
 */
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour {
	
	/////////////////////////// Logic Utils ///////////////////////////
	private bool DoNotHaveCubesAbove(int xCo, int yCo) {
		// Returns true only when the cell is in range, not blocked and holds no cube. The cells
		// above it (higher x) must also hold no cube, no frame link feeding a fallable cube and no
		// slide source, up to the first wall or fixed cube or the top of the board. FallOneLevel
		// uses it to decide that nothing can arrive straight down, so a diagonal slide may fill
		// the cell. Example: an empty column at x=3..5 with a wall at x=6 and no slide source
		// returns true at the wall check.
		bool debugFlag = false;
		if(debugFlag)
			Debug.Log("DoNotHaveCubesAbove   enter [" + xCo + "," + yCo + "]");
		int MC, NC;
		
		bool Up = true;
		if(xCo < 0 || xCo >= row)		return false;
		if(yCo < 0 || yCo >= colum)		return false;
		// A frame link on the cell directly above that leads to a fallable cube means a cube can
		// still enter from there, so the cell counts as fed.
		if(StageManager.GetInstance().BackgroundFrameVolumOut(xCo + 1, yCo, out MC, out NC) && IsFallableCube(MC, NC))		return false;
		if(StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || IsCubeFixed(xCo, yCo)) {
			if(debugFlag)
				Debug.Log("DoNotHaveCubesAbove  FALSE  wall block");
			return false;
		}
		if(HaveCubeWithTargetExChained(xCo, yCo)) {
			if(debugFlag)
				Debug.Log("DoNotHaveCubesAbove  FALSE  HaveCubeWithTarget");
			return false;
		}
		
		bool destAbove = false;
		// Walk upward: the first cube, link, wall or slide source found decides the result, and
		// running off the top with all cells empty leaves Up true.
		for(int c = xCo + 1; c < row; c ++) {
			if(HaveCubeWithTargetExChained(c, yCo)) {
				if(debugFlag)
					Debug.Log("DoNotHaveCubesAbove  HaveCubeWithTarget [" + c + "," + yCo + "]");
				return false;
			} else {
				if(StageManager.GetInstance().BackgroundFrameVolumOut(c + 1, yCo, out MC, out NC) && IsFallableCube(MC, NC))		return false;
				// A wall or fixed cube seals the column, so nothing above it can fall into this
				// cell.
				if(StageManager.GetInstance().BackgroundBlockWall(c, yCo) || IsCubeFixed(c, yCo))
					return true;
				if(CanSlideFromLeft(c, yCo) || CanSlideFromRight(c, yCo)) {
					if(debugFlag)
						Debug.Log("DoNotHaveCubesAbove  FALSE  CanSlideFromLeft or right");
					Up = false;
					return false;
				}
					
			}
		}
		return Up;
	}
	
	/// <summary>
	/// Clears the cell only if both arrays still record this same GameObject there, so a cube that
	/// has moved on cannot erase the entry of a cube that has since taken the cell.
	/// </summary>
	public void NotifyDestroyCubes(int xCo, int yCo, GameObject cube) {
		bool debugFlag = false;
		if(xCo == 0 && yCo == 1)
			debugFlag = false;
		if(xCo == 0 && yCo == 6)
			debugFlag = false;
		if(debugFlag == true)
			Debug.Log("NotifyDestroyCubes  [" + xCo + "," + yCo + "]   enter  cubesTypeReflection[xCo,yCo]=" + cubesTypeReflection[xCo,yCo]);
		if(cubesTypeReflection[xCo,yCo] > 0 && cube.Equals(cubesScriptReflection[xCo,yCo].gameObject)) {
			if(debugFlag == true)
				Debug.Log("NotifyDestroyCubes  [" + xCo + "," + yCo + "] set to null");
			cubesTypeReflection[xCo,yCo] = 0;
			cubesScriptReflection[xCo,yCo] = null;
		}
		if(debugFlag == true)
			Debug.Log("NotifyDestroyCubes  [" + xCo + "," + yCo + "]   leave  cubesTypeReflection[xCo,yCo]=" + cubesTypeReflection[xCo,yCo]);
	}
	
	/// <summary>
	/// Records a newly spawned cube at its target cell in both reflection arrays, overwriting
	/// whatever was there.
	/// </summary>
	public void NotifyCubeBirth(GameObject cube, int cubeType, int xCo, int yCo) {
		bool debugFlag = false;
		
		if(debugFlag)
			Debug.Log("NotifyCubeBirth  [" + xCo + "," + yCo + "] set to cube  row=" + row);
		cubesTypeReflection[xCo, yCo] = cubeType;
		cubesScriptReflection[xCo, yCo] = cube.GetComponent(typeof(GameCube)) as GameCube;
	}
	
	/// <summary>
	/// Moves a cube's entry from (lastX,lastY) to (xCo,yCo). A negative last coordinate skips the
	/// clear, and the old cell is cleared only while it still points at this cube, so a cube that
	/// took the cell in the meantime stays recorded.
	/// </summary>
	public void NotifyMoveCubes(int lastX, int lastY, GameObject cube, int cubeType, int xCo, int yCo) {
		bool debugFlag = false;
		if(xCo == 0 && yCo == 1)
			debugFlag = false;
		if(xCo == 0 && yCo == 6)
			debugFlag = false;
		if(lastX >= 0 && lastY >= 0 && cubesTypeReflection[lastX,lastY] > 0 && cube.Equals(cubesScriptReflection[lastX,lastY].gameObject)) {
			if(debugFlag == true)
				Debug.Log("NotifyMoveCubes  [" + lastX + "," + lastY + "] set to null");
			cubesTypeReflection[lastX,lastY] = 0;
			cubesScriptReflection[lastX,lastY] = null;
		}
		if(debugFlag == true)
			Debug.Log("NotifyMoveCubes  [" + xCo + "," + yCo + "] set to cube");
		cubesTypeReflection[xCo, yCo] = cubeType;
		cubesScriptReflection[xCo, yCo] = cube.GetComponent(typeof(GameCube)) as GameCube;
		if(debugFlag == true)
			Debug.Log("NotifyMoveCubes  leave  [" + xCo + "," + yCo + "]  cubesTypeReflection[xCo,yCo]=" + cubesTypeReflection[xCo,yCo]);
	}
	
	/// <summary>
	/// Updates only the type array; the script reference at the cell is left as it was.
	/// </summary>
	public void NotifyCubeTypeChange(int xCo, int yCo, GameObject cube, int cubeType) {
		bool debugFlag = false;
		if(xCo == 0 && yCo == 1)
			debugFlag = false;
		if(xCo == 0 && yCo == 6)
			debugFlag = false;
		if(debugFlag == true)
			Debug.Log("NotifyCubeTypeChange  [" + xCo + "," + yCo + "] set to cube");
		
		cubesTypeReflection[xCo,yCo] = cubeType;
	}
	
	/// <summary>
	/// Looks the cube up in _cubeData rather than the reflection arrays, so it returns what the
	/// fall code currently holds for the cell; out-of-range or empty cells give null.
	/// </summary>
	public GameCube GetCubeScriptWithTarget(int xCo, int yCo) {		//地图坐标
		if(xCo < 0 || xCo >= row)		return null;
		if(yCo < 0 || yCo >= colum)		return null;
		
		if(_cubeData[xCo,yCo] == null)		return null;
		return _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
	}
	
	/// <summary>
	/// Same lookup as GetCubeScriptWithTarget: it reads _cubeData and returns null for out-of-range
	/// or empty cells.
	/// </summary>
	public GameCube ResetRotateCubeScriptWithTarget(int xCo, int yCo) {		//地图坐标
		if(xCo < 0 || xCo >= row)		return null;
		if(yCo < 0 || yCo >= colum)		return null;
		
		if(_cubeData[xCo,yCo] == null)		return null;
		return _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
	}
	
	/// <summary>
	/// True when the cell holds a cube that can be pulled into a neighbouring gap right now: it is
	/// present in _cubeData and is not moving, destroying or fixed.
	/// </summary>
	private bool CubeValid(int xCo, int yCo) {
		if(xCo < 0 || xCo >= row)		return false;
		if(yCo < 0 || yCo >= colum)		return false;
		
		if(_cubeData[xCo,yCo] == null)		return false;
		GameCube script = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
		if(script.IsMoving() || script.IsDestroying())		return false;
		if(script.IsFixedCube())		return false;
		return true;
	}
	
	/// <summary>
	/// Checks the reflection arrays, with _currentWindowStartRow rather than 0 as the lower row
	/// bound. The cube's own coordinates must equal the cell, so an entry whose cube is heading
	/// elsewhere is ignored, and type 64 is the only value that returns true.
	/// </summary>
	private bool IsDiamondCube(int xCo, int yCo) {
		if(xCo < _currentWindowStartRow || xCo >= row)		return false;
		if(yCo < 0 || yCo >= colum)		return false;
		if(cubesTypeReflection[xCo,yCo] <= 0)		return false;
		GameCube script = cubesScriptReflection[xCo,yCo];
		if(script.GetCOX() != xCo || script.GetCOY() != yCo)		return false;
		if(script.IsMoving())		return false;
		if(script.GetCubeType() == 64)		return true;
		return false;
	}	
	
	/// <summary>
	/// Fills the empty cell (xCo,yCo) with one cube and chains upward. Sources are tried in this
	/// order: an unchained diamond above-right, then one above-left, then a frame link on the cell
	/// above. After that comes a random diagonal neighbour, but only outside init, with slideFlag
	/// set and nothing able to fall straight down; otherwise the cubes above shift down. When no
	/// single source is chosen, a new cube may be spawned at the highest open cell of the column.
	/// </summary>
	public void FallOneLevel(int xCo, int yCo) {
		bool debugFlag = false;
		
		bool findWall = false;
		bool noBirth = false;
		int stopX = 0;
		GameCube mC;
		
		if(debugFlag)
			Debug.Log("FallOneLevel  enter  [" + xCo + "," + yCo + "]");
		
		int MC, NC;
		bool randomValue;
		GameCube script = null;
		
		// Cells below the current window start are not refilled.
		if(xCo < _currentWindowStartRow)		return;
		int toppestRow = GetToppestRow();
		
		// stopX receives the lowest wall or fixed cube at or above xCo, and noBirth is set if any
		// such blocker sits at or below toppestRow; noBirth later stops spawning in slide mode.
		for(int i = xCo; i < row; i ++) {
			if (findWall == false)
			{	
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || IsCubeFixed(i, yCo)) {
					findWall = true;
					stopX = i;
					if(i <= toppestRow) {
						noBirth = true;
					}
					if(debugFlag)
						Debug.Log("FallOneLevel   find wall  [i=" + i + ",y=" + yCo + "]");
				} else {
				}
			} else {
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || IsCubeFixed(i, yCo)) {
					if(i <= toppestRow) {
						noBirth = true;
					}
				}
			}
			
		}
		
		if(debugFlag)
			Debug.Log("FallOneLevel   DoNotHaveCubesAbove(xCo,yCo)=" + DoNotHaveCubesAbove(xCo,yCo));
		
		bool fireFallFlag = false;
		int giveCubeCOX = 0;
		int giveCubeCOY = 0;
		int cubeLeftX = 0;
		int cubeLeftY = 0;
		// Diamond sources come before every other source, and only their source and target are
		// recorded here; the move itself happens after the branch chain.
		if(IsDiamondCube(xCo + 1, yCo + 1) && !IsCubeChained(xCo + 1, yCo + 1)) {		//右前方 钻石第一优先级
			script = cubesScriptReflection[xCo + 1, yCo + 1];
			fireFallFlag = true;
			giveCubeCOX = xCo + 1;
			giveCubeCOY = yCo + 1;
			
			cubeLeftX = xCo;
			cubeLeftY = yCo;
		} else if(IsDiamondCube(xCo + 1, yCo - 1) && !IsCubeChained(xCo + 1, yCo - 1)) {		//左前方 钻石第二优先级
			script = cubesScriptReflection[xCo + 1, yCo - 1];
			fireFallFlag = true;
			giveCubeCOX = xCo + 1;
			giveCubeCOY = yCo - 1;
			cubeLeftX = xCo;
			cubeLeftY = yCo;
		} else if (StageManager.GetInstance().BackgroundFrameVolumOut(xCo + 1, yCo, out MC, out NC) && IsFallableCube(MC, NC)) {
			if(debugFlag)
				Debug.Log("Volum Out [" + xCo + "," + yCo + "].pos = [" + MC + "," + NC + "]");
			script = cubesScriptReflection[MC,NC];
			fireFallFlag = true;
			giveCubeCOX = MC;
			giveCubeCOY = NC;
			cubeLeftX = xCo;
			cubeLeftY = yCo;
          	_data[MC,NC] = 0;
           	_cubeData[MC,NC] = null;
			
			script.SetGameCoordinate(cubeLeftX, cubeLeftY);
			Vector3 aPos = GetCubePosition(MC, NC);
			Vector3 tiPos = GetCubePosition(cubeLeftX, cubeLeftY);
			
			script.StartMoveVolution(4, new Vector3(aPos.x, aPos.y - tileHeight/2, aPos.z), new Vector3(tiPos.x, tiPos.y + tileHeight/2, tiPos.z));
			FallOneLevel(giveCubeCOX, giveCubeCOY);
			
			return;
		} else if (!InState(GAME_STATE_INIT) && slideFlag == true && DoNotHaveCubesAbove(xCo, yCo)) {				//右前方 允许滑动时
			if(debugFlag)
				Debug.Log("FallOneLevel   Check slide");
			MC = xCo;
			NC = yCo;
			// Random.Range(1,3) returns 1 or 2, so each diagonal order is taken half the time; the
			// other diagonal is tried when the first holds no valid cube.
			randomValue = UnityEngine.Random.Range(1,3) == 1?true:false;
			if(randomValue) {			//允许左前方
				if(CubeValid(MC+1, NC-1)) {				//左前方有方块
					script = _cubeData[MC+1, NC-1].GetComponent(typeof(GameCube)) as GameCube;
					fireFallFlag = true;
					giveCubeCOX = script.GetCOX();
					giveCubeCOY = script.GetCOY();
					
					cubeLeftX = MC;
					cubeLeftY = NC;
					if(debugFlag)
						Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC-1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
				} else if(CubeValid(MC+1, NC+1)) {		//右前方是否合法
					script = _cubeData[MC+1, NC+1].GetComponent(typeof(GameCube)) as GameCube;
					fireFallFlag = true;
					giveCubeCOX = script.GetCOX();
					giveCubeCOY = script.GetCOY();
					
					cubeLeftX = MC;
					cubeLeftY = NC;
					if(debugFlag)
						Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC+1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
				} else {
					if(debugFlag)		Debug.Log("FallOneLevel   NO valid cube");
				}
			} else {
				if(CubeValid(MC+1, NC+1)) {			//右前方有方块
					script = _cubeData[MC+1, NC+1].GetComponent(typeof(GameCube)) as GameCube;
					fireFallFlag = true;
					giveCubeCOX = script.GetCOX();
					giveCubeCOY = script.GetCOY();
					
					cubeLeftX = MC;
					cubeLeftY = NC;
					if(debugFlag)
						Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC+1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
				} else if(CubeValid(MC+1, NC-1)) {				//左前方是否合法
					script = _cubeData[MC+1, NC-1].GetComponent(typeof(GameCube)) as GameCube;
					fireFallFlag = true;
					giveCubeCOX = script.GetCOX();
					giveCubeCOY = script.GetCOY();
					
					cubeLeftX = MC;
					cubeLeftY = NC;
					if(debugFlag)
						Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC-1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
				} else {
					if(debugFlag)		Debug.Log("FallOneLevel   NO valid cube 1");
				}
			}
		} else {
			// Otherwise walk up the column. Links on empty cells at or below stopX are followed
			// like the link case above, and each cube whose recorded coordinates place it in this
			// column above xCo is shifted down.
			for(int i = xCo + 1; i < row; i ++) {
				if(cubesTypeReflection[i,yCo] <= 0 || cubesScriptReflection[i,yCo] == null) {
					// try once 
					if(i <= stopX) {
						if(StageManager.GetInstance().BackgroundFrameVolumOut(i, yCo, out MC, out NC) && IsFallableCube(MC, NC)) {
							if(debugFlag)
								Debug.Log("Volum Out EXX [" + i + "," + yCo + "].pos = [" + MC + "," + NC + "]");
							script = cubesScriptReflection[MC,NC];
							fireFallFlag = true;
							giveCubeCOX = MC;
							giveCubeCOY = NC;
							// The linked cube lands in i-1, the cell just below the empty linked
							// cell.
							cubeLeftX = i-1;
							cubeLeftY = yCo;
							_data[MC,NC] = 0;
							_cubeData[MC,NC] = null;

							script.SetGameCoordinate(cubeLeftX, cubeLeftY);
							Vector3 aPos = GetCubePosition(MC, NC);
							Vector3 tiPos = GetCubePosition(cubeLeftX, cubeLeftY);
							script.StartMoveVolution(4, new Vector3(aPos.x, aPos.y - tileHeight/2, aPos.z), new Vector3(tiPos.x, tiPos.y + tileHeight/2, tiPos.z));
							FallOneLevel(giveCubeCOX, giveCubeCOY);
						
							return;
						}
					}
					
				} else {
					mC = cubesScriptReflection[i,yCo];
					if(mC.GetCOY() == yCo && mC.GetCOX() > xCo && mC.GetCOX() < row) {
						if(mC.IsFixedCube())	continue;
						// With sliding off, the cube drops several levels at once. fallLevels
						// starts at 1 and grows for each cell below the cube for which IsEmptyCube
						// returns false, stopping at the first one for which it returns true.
						// Example: a cube at x=5, with IsEmptyCube false at 4 and true at 3, gets
						// fallLevels 2.
						if (slideFlag == false)		{
							_data[mC.GetCOX(),mC.GetCOY()] = 0;
           					_cubeData[mC.GetCOX(),mC.GetCOY()] = null;
							int fallLevels = 1;
							int belowX;
							for(belowX = mC.GetCOX()-1; belowX >= 0; belowX --) {
								if(IsEmptyCube(belowX, mC.GetCOY())) {
									break;
								}
								fallLevels ++;
							}
							mC.FallNLevel(fallLevels);
						} else if (findWall == true) {
							if (mC.GetCOX() <= stopX && !mC.IsChained() && !mC.IsMusked()) {
								MC = mC.GetCOX();
								NC = mC.GetCOY();
								_data[mC.GetCOX(),mC.GetCOY()] = 0;
	           					_cubeData[mC.GetCOX(),mC.GetCOY()] = null;
								mC.FallOneLevel();
								mC.StartMove(1f);
								
								// If nothing can arrive straight down into the cell this cube just
								// left, a diagonal neighbour of that cell is picked to slide in,
								// using the same random order as the slide branch above.
								if(StageManager.GetInstance().BackgroundBlockWall(MC+1, NC) || IsCubeFixed(MC+1, NC) || DoNotHaveCubesAbove(MC, NC)) {
									randomValue = UnityEngine.Random.Range(1,3) == 1?true:false;
									if(randomValue == true) {			//允许左前方
										if(CubeValid(MC+1, NC-1)) {				//左前方有方块
											script = _cubeData[MC+1, NC-1].GetComponent(typeof(GameCube)) as GameCube;
											fireFallFlag = true;
											giveCubeCOX = script.GetCOX();
											giveCubeCOY = script.GetCOY();
											
											cubeLeftX = MC;
											cubeLeftY = NC;
											if(debugFlag)
												Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC-1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
										} else if(CubeValid(MC+1, NC+1)) {		//右前方是否合法
											script = _cubeData[MC+1, NC+1].GetComponent(typeof(GameCube)) as GameCube;
											fireFallFlag = true;
											giveCubeCOX = script.GetCOX();
											giveCubeCOY = script.GetCOY();
											
											cubeLeftX = MC;
											cubeLeftY = NC;
											if(debugFlag)
												Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC+1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
										} 
									} else {
										if(CubeValid(MC+1, NC+1)) {			//右前方有方块
											script = _cubeData[MC+1, NC+1].GetComponent(typeof(GameCube)) as GameCube;
											fireFallFlag = true;
											giveCubeCOX = script.GetCOX();
											giveCubeCOY = script.GetCOY();
											
											cubeLeftX = MC;
											cubeLeftY = NC;
											if(debugFlag)
												Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC+1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
										} else if(CubeValid(MC+1, NC-1)) {				//左前方是否合法
											script = _cubeData[MC+1, NC-1].GetComponent(typeof(GameCube)) as GameCube;
											fireFallFlag = true;
											giveCubeCOX = script.GetCOX();
											giveCubeCOY = script.GetCOY();
											
											cubeLeftX = MC;
											cubeLeftY = NC;
											if(debugFlag)
												Debug.Log("Slide from [" + (MC+1).ToString() + "," + (NC-1).ToString() + "] to [" + MC.ToString() + "," + NC.ToString() + "]");
										}
									}
								}
							}
						} else {
							// With sliding on and no wall found, every cube above shifts down one
							// level.
							_data[mC.GetCOX(),mC.GetCOY()] = 0;
							_cubeData[mC.GetCOX(),mC.GetCOY()] = null;
							mC.FallOneLevel();
							mC.StartMove(1f);
						}
					}
				
				}
				
			}
		}


		// Commits the chosen source: the cube takes the target cell, its old cell is cleared only
		// if _cubeData still holds this cube there, and the recursion then refills that old cell.
		if(fireFallFlag) {
        	script.SetGameCoordinate(cubeLeftX, cubeLeftY);
			script.StartMove(1f);
			if(_cubeData[giveCubeCOX,giveCubeCOY] != null) {
				if(_cubeData[giveCubeCOX,giveCubeCOY].Equals(script.gameObject)) {
					_cubeData[giveCubeCOX,giveCubeCOY] = null;
					_data[giveCubeCOX,giveCubeCOY] = 0;
				}
			}
			FallOneLevel(giveCubeCOX, giveCubeCOY);
			
		} else {
			if(debugFlag)
				Debug.Log("FallOneLevel   noBirth=" + noBirth);
			
			// count is the number of wall or fixed cells stacked at the very top of the column, so
			// row-1-count is the highest open cell. Example: row=9 with the top two cells blocked
			// gives count 2 and a spawn cell at x=6.
			if(slideFlag == false) {
				int count = 0;
				for(int i = row - 1; i >= 0 ; i --) {
					if(StageManager.GetInstance().BackgroundBlockWall(i, yCo) || IsCubeFixed(i, yCo)) {
						count ++;
					} else {
						break;
					}
				}
				if(debugFlag)
					Debug.Log("FallOneLevel   count=" + count);
				if(debugFlag)
					Debug.Log("FallOneLevel   HaveCubeWithTarget=" + HaveCubeWithTarget(row - 1 - count, yCo));
				
				// A cube is spawned only if the spawn cell is not already occupied.
				if(HaveCubeWithTarget(row - 1 - count, yCo) == false) {
					// birth one cube in RT
					int newType = GenerateRandomType(row - 1 - count, yCo);
					
					GameObject appletemp = GameObject.Instantiate(cubePrefab) as GameObject;
					appletemp.transform.parent = _gamePanel.transform;
					appletemp.transform.localScale = new Vector3(1,1,1);
					// The new cube starts one tile plus 100 units above the cell beneath the spawn
					// cell when GetCubePosYWithTarget returns a positive value. Otherwise it
					// starts half a tile plus 100 above row*tileHeight. Its x is the column
					// centre, e.g. yCo=0 with tileWidth 80 gives 40.
					float posY = GetCubePosYWithTarget(row - 1 - count - 1, yCo);
					if (posY > 0) {
						appletemp.transform.localPosition = new Vector3((yCo+1)*tileWidth-tileWidth/2,posY + tileHeight+100, 0);
					} else {
						appletemp.transform.localPosition = new Vector3((yCo+1)*tileWidth-tileWidth/2, row*tileHeight+tileHeight/2+100, 0);
					}
					
					mC = appletemp.GetComponent(typeof(GameCube)) as GameCube;
					mC.SetGameCoordinate(row - 1 - count, yCo);
					mC.StartMove(1f);
					
					mC.SetCubeType(newType, false);					//In the last level
					AddFalling(appletemp);
					
					this.allCubes.Add(appletemp);
					// The spawn cell is written into both reflection arrays right away, while the
					// cube is still moving toward it.
					NotifyCubeBirth(appletemp, newType, row - 1 - count, yCo);
					if(debugFlag)
						Debug.Log("FallOneLevel  birth a cubebbbbbbb  [x=" + (row - 1 - count) + ",y=" + yCo + "]    ");
				}
			} else {
				// In slide mode, spawning also needs noBirth false and CanTouchToppestRow(yCo)
				// true.
				if(noBirth == false) {
					int count = 0;
					for(int i = row - 1; i >= 0 ; i --) {
						if(StageManager.GetInstance().BackgroundBlockWall(i, yCo) || IsCubeFixed(i, yCo)) {
							count ++;
						} else {
							break;
						}
					}
					if(debugFlag)
						Debug.Log("FallOneLevel   count=" + count);
					if(debugFlag)
						Debug.Log("FallOneLevel   HaveCubeWithTarget=" + HaveCubeWithTarget(row - 1 - count, yCo));
					
					if(GetInstance().CanTouchToppestRow(yCo) && HaveCubeWithTarget(row - 1 - count, yCo) == false) {
						// birth one cube in RT
						int newType = GenerateRandomType(row - 1 - count, yCo);
						
						GameObject appletemp = GameObject.Instantiate(cubePrefab) as GameObject;
						appletemp.transform.parent = _gamePanel.transform;
						appletemp.transform.localScale = new Vector3(1,1,1);
						float posY = GetCubePosYWithTarget(row - 1 - count - 1, yCo);
						if (posY > 0) {
							appletemp.transform.localPosition = new Vector3((yCo+1)*tileWidth-tileWidth/2,posY + tileHeight+100, 0);
						} else {
							appletemp.transform.localPosition = new Vector3((yCo+1)*tileWidth-tileWidth/2, row*tileHeight+tileHeight/2+100, 0);
						}
						
						mC = appletemp.GetComponent(typeof(GameCube)) as GameCube;
						mC.SetGameCoordinate(row - 1 - count, yCo);
						mC.StartMove(1f);
						
						mC.SetCubeType(newType, false);					//In the last level
						
						// Four spawned types get a bomb counter based on their stage base. Below 5
						// the counter is drawn from 2 to base+2, otherwise from base-3 to base+2,
						// because Random.Range's int upper bound is exclusive. Example: base 10
						// gives 7 to 12, and base 3 gives 2 to 5.
						int bombBase = 0;
						bool isBomb = true;
						switch(newType) {
							case 111:	bombBase = _stageBomb1CounterBase;	break;
							case 136:	bombBase = _stageBomb2CounterBase;	break;
							case 161:	bombBase = _stageBomb3CounterBase;	break;
							case 186:	bombBase = _stageBomb5CounterBase;	break;
							default:	isBomb = false;						break;
						}
						if(isBomb) {
							if(bombBase < 5)
								mC.SetBombCounter(UnityEngine.Random.Range(2, bombBase + 3));
							else
								mC.SetBombCounter(UnityEngine.Random.Range(bombBase - 3, bombBase + 3));
						}
						
						AddFalling(appletemp);
						
						this.allCubes.Add(appletemp);
						NotifyCubeBirth(appletemp, newType, row - 1 - count, yCo);
						if(debugFlag)
							Debug.Log("FallOneLevel  birth a cubebbbbbbb  [x=" + (row - 1 - count) + ",y=" + yCo + "]    ");
					}
				}
			}
		}
	}

	/// <summary>
	/// True only when _cubeData holds a cube at the cell and that cube is not moving.
	/// </summary>
	public bool ISStatic(int xCo, int yCo) {
		if(xCo < 0 || xCo >= row)		return false;
		if(yCo < 0 || yCo >= colum)		return false;
		if(_cubeData[xCo,yCo] != null) {
			GameCube script = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (script.IsMoving() == false) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when the reflection arrays hold a cube here that is destroying, or when _data marks the
	/// cell as -1.
	/// </summary>
	public bool ISDestroying(int xCo, int yCo) {
		if(xCo < 0 || xCo >= row)		return false;
		if(yCo < 0 || yCo >= colum)		return false;
		
		if(cubesTypeReflection[xCo,yCo] <= 0)			return false;
		if(cubesScriptReflection[xCo,yCo] == null)		return false;
		if(cubesScriptReflection[xCo,yCo].IsDestroying() == true)		return true;
		if(_data[xCo,yCo] == -1)		return true;
		return false;
	}
	
	/// <summary>
	/// The pause moment is stored only in time mode, for GameResume to measure the pause.
	/// </summary>
	public void GamePause() {
		_gamePause = true;
		if(timeMode)
			backupPauseTime = DateTime.Now;
		lastMatchTime = DateTime.Now; 
		GameHint.GetInstance().Hide();
	}
	/// <summary>
	/// Pushes _gameStartTime forward by the paused span so elapsed time excludes it. Example: a
	/// 3000 ms pause moves the start 3000 ms later.
	/// </summary>
	public void GameResume() {					//	开启游戏计数
		if(timeMode) {
			DateTime nowtime = DateTime.Now;
			_gameStartTime = _gameStartTime.AddMilliseconds(nowtime.Subtract(backupPauseTime).TotalMilliseconds);
		}
		_gamePause = false;
	}
	
	public bool IsGamePause() {
		return _gamePause;
	}
		
	/// <summary>
	/// Stops play and resets state and UI, then calls DestroyMeIm on each child of _gamePanel that
	/// carries a GameCube; other children are left alone. The cube background and game background
	/// are destroyed after that.
	/// </summary>
	public void GameDestroy() {
		_gamePause = false;
		_gamePlaying = false;
		
		_pendingCheckFruitsMoveFlag = false;
		HideBottomArrow();
		diamondTipsNum = 0;
		JMBoosterPanel.GetInstance().ResetEnableFlags();
		
		HideGameBackgroundParticle();
		BossManager.GetInstance().Hide();
		
		MusicManager.GetInstance().PlayBGM(3, 36);
		GameTopBannerView.GetInstance().HideWindow();
		
		int childCount = _gamePanel.transform.childCount;
		for(int m = 0; m < childCount; m++) {
			GameObject child = _gamePanel.transform.GetChild(m).gameObject;
			if(child == null)	continue;
			
			GameCube tCube = child.GetComponent(typeof(GameCube)) as GameCube;
			if(tCube != null) {
				tCube.DestroyMeIm();
			}
		}
		
		if(_cubeBackground != null) {
			UnityEngine.Object.Destroy(_cubeBackground);
		}
		DestroyGameBackground();
		
		lastMatchTime = DateTime.Now; 
		GameHint.GetInstance().Hide();
	}
	
	public void GameDestroyDelay(int frames) {
		
	}
	

	///////  Fruit Clearance Windows
	public int GetCubeDamage() {
		// Random.Range(int, int) excludes its upper bound, so this gives 12 through 17.
		return UnityEngine.Random.Range(12, 18);
	}
	
	///////////////////////  Windows  //////////////////////////
	
	public void PurchaseCornsTest(string result) {
		// The flag is set only for the duration of PurchaseCorns, so that call can tell a test
		// purchase apart.
		_purchaseTestFlag = true;
		PurchaseCorns(result);
		
		_purchaseTestFlag = false;
	}
	
	/// <summary>
	/// Read-only view of the completed-purchase count.
	/// </summary>
	public int PurchaseTotalTimes {
		get { return _purchaseTotalTimes; }
	}
	
	/// <summary>
	/// Loads both totals, using 0 for missing keys.
	/// </summary>
	private void ReadPurchaseRecords() {
		_purchaseTotalAmount = PlayerPrefs.GetInt(PURCHASE_TOTAL_AMT_RECORD, 0);
		_purchaseTotalTimes = PlayerPrefs.GetInt(PURCHASE_TOTAL_TIMES_RECORD, 0);
	}
	
	/// <summary>
	/// Zeroes and saves both totals, so the next completed purchase counts as the first again and
	/// repeats the first-purchase bundle.
	/// </summary>
	public void ResetPurchaseRecords() {
		_purchaseTotalAmount = 0;
		_purchaseTotalTimes = 0;
		PlayerPrefs.SetInt(PURCHASE_TOTAL_AMT_RECORD, _purchaseTotalAmount);
		PlayerPrefs.SetInt(PURCHASE_TOTAL_TIMES_RECORD, _purchaseTotalTimes);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Adds the amount, increments the count and saves before anything else. When the count reaches
	/// exactly 1, the bundle is granted: two more max lives, 30 diamonds, 500 corns and
	/// AddBoostByNumberEx(1, 5). The amount is uploaded on every purchase.
	/// </summary>
	private void PurchaseComplete(int dollarsAmt) {
		_purchaseTotalAmount += dollarsAmt;
		_purchaseTotalTimes ++;
		PlayerPrefs.SetInt(PURCHASE_TOTAL_AMT_RECORD, _purchaseTotalAmount);
		PlayerPrefs.SetInt(PURCHASE_TOTAL_TIMES_RECORD, _purchaseTotalTimes);
		PlayerPrefs.Save();
		if(_purchaseTotalTimes == 1) {
			MessageWindow.GetInstance().ShowFirstPurchaseSplashWindow();
			
			LifeManager.GetInstance().ExpandMaxLivesTo(LifeManager.GetInstance().MaxLives + 2);
			UserManager.GetInstance().AddDiamonds(30);
			UserManager.GetInstance().AddCorns(500);
			GameBottomBannerView.GetInstance().AddBoostByNumberEx(1, 5);
		}
		
		DataServerManager.GetInstance().UploadPaymentData(dollarsAmt);
	}
}
