/*
 * Picks random fruit cubes on the board as targets for special effects, and also starts splash
 * time and fish power effects. Each picker samples up to 1000 random cells in the current window
 * rows across all columns, skipping empty cells and cubes its GameCube filter rejects. If no
 * sample passes, it scans allCubes in order and returns the first acceptable cube, or null if
 * there is none. The cell comes back through xCo and yCo; when nothing qualifies, these hold the
 * last random sample.
 */
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour {

	public GameObject GetARandomFruitForHoney(out int xCo,out int yCo){
		GameCube tempCube;
		bool found=false;
		int randomtTimeCount=0;
		xCo=yCo=0;


		while (randomtTimeCount<1000) {
			randomtTimeCount++;
			// The integer Random.Range excludes its maximum, so rows run from
			// _currentWindowStartRow to _currentWindowStartRow+WINDOW_HEIGHT-1; with a start of 5
			// and a height of 9, rows 5 to 13 can be drawn.
			xCo=UnityEngine.Random.Range(_currentWindowStartRow,_currentWindowStartRow+WINDOW_HEIGHT);
			yCo=UnityEngine.Random.Range (0,colum);
			if(_cubeData[xCo,yCo]==null){
				continue;
			}
			tempCube=_cubeData[xCo,yCo].GetComponent(typeof(GameCube))as GameCube;
			if(tempCube.IsNonNormalTargetCube ()){
				continue;
			}
			found=true;
			break;
		}
		if (!found) {
			// In the fallback the coordinates come from the cube's own GetCOX and GetCOY, not from
			// the sampled indices.
			foreach (GameObject go in allCubes) {
				tempCube=go.GetComponent(typeof(GameCube))as GameCube;
				if(tempCube.IsNonNormalTargetCube()){
					continue;
				}
				xCo=tempCube.GetCOX();
				yCo=tempCube.GetCOY();
				return go;	
			}
		}
		// found is only set after a non-null cell passes the filter, so the indexed cell is the
		// accepted cube.
		return found ? _cubeData[xCo,yCo] : null;
	}

	public GameObject GetARandomFruitForBoss(out int xCo,out int yCo){
		GameCube tempCube;
		bool found=false;
		int randomtTimeCount=0;
		xCo=yCo=0;
		while (randomtTimeCount<1000) {
			randomtTimeCount++;
			xCo=UnityEngine.Random.Range(_currentWindowStartRow,_currentWindowStartRow+WINDOW_HEIGHT);
			yCo=UnityEngine.Random.Range (0,colum);
			if(_cubeData[xCo,yCo]==null){
				continue;
			}
			tempCube=_cubeData[xCo,yCo].GetComponent(typeof(GameCube))as GameCube;
			// The boss picker differs from the others only in this filter.
			if(tempCube.IsNonBossTargetCube ()){
				continue;
			}
			found=true;
			break;
		}
		if (!found) {
			foreach (GameObject go in allCubes) {
				tempCube=go.GetComponent(typeof(GameCube))as GameCube;
				if(tempCube.IsNonBossTargetCube()){
					continue;
				}
				xCo=tempCube.GetCOX();
				yCo=tempCube.GetCOY();
				return go;	
			}
		}
		return found ? _cubeData[xCo,yCo] : null;
	}

	public GameObject GetARandomFruitForPumpkin(out int xCo,out int yCo){
		GameCube tempCube;
		bool found=false;
		int randomtTimeCount=0;
		xCo=yCo=0;
		while (randomtTimeCount<1000) {
			randomtTimeCount++;
			xCo=UnityEngine.Random.Range(_currentWindowStartRow,_currentWindowStartRow+WINDOW_HEIGHT);
			yCo=UnityEngine.Random.Range (0,colum);
			if(_cubeData[xCo,yCo]==null){
				continue;
			}

			tempCube=_cubeData[xCo,yCo].GetComponent(typeof(GameCube))as GameCube;
			if(tempCube.IsNonNormalTargetCube ()){
				continue;
			}
			found=true;
			break;
		}
		if (!found) {
			foreach (GameObject go in allCubes) {
				tempCube=go.GetComponent(typeof(GameCube))as GameCube;
				if(tempCube.IsNonNormalTargetCube()){
					continue;
				}
				xCo=tempCube.GetCOX();
				yCo=tempCube.GetCOY();
				return go;	
			}
		}
		return found ? _cubeData[xCo,yCo] : null;
	}

	public GameObject GetARandomFruit(out int xCo,out int yCo){
		GameCube tempCube;
		bool found=false;
		int randomtTimeCount=0;
		xCo=yCo=0;


		while (randomtTimeCount<1000) {
			randomtTimeCount++;
			xCo=UnityEngine.Random.Range(_currentWindowStartRow,_currentWindowStartRow+WINDOW_HEIGHT);
			yCo=UnityEngine.Random.Range (0,colum);
			if(_cubeData[xCo,yCo]==null){
				continue;
			}

			tempCube=_cubeData[xCo,yCo].GetComponent(typeof(GameCube))as GameCube;
			if(tempCube.IsNonNormalTargetCube ()){
				continue;
			}
			found=true;
			break;
		}
		if (!found) {
			foreach (GameObject go in allCubes) {
				tempCube=go.GetComponent(typeof(GameCube))as GameCube;
				if(tempCube.IsNonNormalTargetCube()){
					continue;
				}
				xCo=tempCube.GetCOX();
				yCo=tempCube.GetCOY();
				return go;	
			}
		} else {
			return _cubeData[xCo,yCo];
		}
		return null;
	}

	public GameObject GetARandomFruitForPower(out int xCo,out int yCo){
		GameCube tempCube;
		bool found=false;
		int randomtTimeCount=0;
		xCo=yCo=0;

		while (randomtTimeCount<1000) {
			randomtTimeCount++;
			xCo=UnityEngine.Random.Range(_currentWindowStartRow,_currentWindowStartRow+WINDOW_HEIGHT);
			yCo=UnityEngine.Random.Range (0,colum);
			if(_cubeData[xCo,yCo]==null){
				continue;
			}

			tempCube=_cubeData[xCo,yCo].GetComponent(typeof(GameCube))as GameCube;
			if(tempCube.IsNonNormalTargetCube ()){
				continue;
			}
			// In both the random and the fallback search, cubes with PowerTargeted set are skipped
			// as well as those the normal filter rejects.
			if(tempCube.PowerTargeted){
				continue;
			}
			found=true;
			break;
		}
		if (!found) {
			foreach (GameObject go in allCubes) {
				tempCube=go.GetComponent(typeof(GameCube))as GameCube;
				if(tempCube.IsNonNormalTargetCube()){
					continue;
				}
				if(tempCube.PowerTargeted){
					continue;
				}
				xCo=tempCube.GetCOX();
				yCo=tempCube.GetCOY();
				return go;	
			}
		} else {
			// On stage 3 with stage3PowerFlag set, a successful random pick is replaced by cell
			// (1,3), and that cell is not checked against the filters or for null. The fallback
			// path does not apply this override.
			if(UserManager.GetInstance().Stage==3 && stage3PowerFlag){
				xCo = 1;
				yCo = 3;
			}
			return _cubeData[xCo,yCo];
		}
		return null;
	}

	/// <summary>
	/// Enters splash time with its step index reset to 0, capped by the stage's move count from
	/// StageManager.
	/// </summary>
	public void NotifySplashTimeStart(){
		_splashTime=true;
		_splashTimeIndex=0;
		_splashMaxStep=StageManager.GetInstance().StageMoves;
	}

	/// <summary>
	/// The getter reports whether fishPowerDisplayCount is above 0. The setter only stores to
	/// fishPowerDisplaying, so a value that is set is not what the getter returns.
	/// </summary>
	public bool FishPowerDisplaying {
		get {
			return (fishPowerDisplayCount>0);
		}
		set {
			fishPowerDisplaying = value;
		}
	}

	/// <summary>
	/// Fires one of three fixed coordinate layouts: 1 for four cells, 2 for a cross, 3 for five
	/// cells. Any other value does nothing.
	/// </summary>
	public void TestFishPower(int t){
		switch (t) {
		case 1:
			InvokeFishPower4At (3, 3, 2, 3, 4, 3, 5, 3);
			break;
		case 2:
			InvokeFishPowerCrossAt(3,3,3,4,3,5,2,3,1,3);
			break;
		case 3:
			InvokeFishPower5At(3,4,3,3,3,5,3,6,3,2,1);
			break;
		}
	}

	/// <summary>
	/// The four coordinate pairs reach the coroutine only through the fpx and fpy fields, so they
	/// are stored before it is started by name.
	/// </summary>
	public void InvokeFishPower4At(int x1,int y1,int x2,int y2,int x3,int y3,int x4,int y4){
		fpx1 = x1;
		fpx2 = x2;
		fpx3 = x3;
		fpx4 = x4;
		fpy1 = y1;
		fpy2 = y2;
		fpy3 = y3;
		fpy4 = y4;
		StartCoroutine ("InvokeFishPower4AtCo");
	}
}
