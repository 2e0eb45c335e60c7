/*
 * Plays power-hit effects on the grid and removes or changes the cubes at given cells. Each public
 * Invoke method copies its cell coordinates into shared fields and starts a coroutine by name. The
 * coroutine reads those fields into locals, then spawns effect prefabs under the power panel in
 * timed stages. fishPowerDisplayCount is raised while the coroutine runs and lowered when it ends.
 * The Destroy and Change methods ignore a row outside the current window and a column outside
 * 0..colum-1, and several of them mark backgroundBlockDestroyFlag so a marked cell is skipped
 * until ResetBackgroundBlockFlags clears it. The flying and power counters are plain fields that
 * callers raise and lower.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Facebook;
using Firebase;
using Firebase.Analytics;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// StartCoroutine runs the coroutine up to its first yield before returning, so the coroutine
	/// copies these fp fields into its locals during this call. A later call can overwrite the
	/// fields without changing an effect that is already running.
	/// </summary>
	public void InvokeFishPowerCrossAt(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int x5, int y5)
	{
		fpx1 = x1;
		fpx2 = x2;
		fpx3 = x3;
		fpx4 = x4;
		fpx5 = x5;
		
		fpy1 = y1;
		fpy2 = y2;
		fpy3 = y3;
		fpy4 = y4;
		fpy5 = y5;
		
		// The coroutine is started by its name as a string, so renaming InvokeFishPowerCrossAtCo
		// breaks this call without a compile error.
		StartCoroutine("InvokeFishPowerCrossAtCo");
	}

	/// <summary>
	/// Plays a burst at the first cell, then two waves, each of five bubbles and five lines aimed
	/// at that cell. A centre effect follows. Then it hits the cross through (x1, y1). Only the
	/// first cell's coordinates are used. The waits add up to about 0.68 s.
	/// </summary>
	private IEnumerator InvokeFishPowerCrossAtCo()
	{
		int x1 = fpx1;
		int x2 = fpx2;
		int x3 = fpx3;
		int x4 = fpx4;
		int x5 = fpx5;
		
		int y1 = fpy1;
		int y2 = fpy2;
		int y3 = fpy3;
		int y4 = fpy4;
		int y5 = fpy5;

		// Raised here and lowered at the end, so overlapping cross and five effects stack: two
		// running at once leave it at 2, and it returns to 0 only after both finish.
		fishPowerDisplayCount += 1;

		GameObject obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		yield return new WaitForSeconds(0.08f);

		// Only the target is set on these objects. Where each one starts is left to its prefab or
		// script.
		for (int i = 0; i < 5; i++)
		{
			obj = Instantiate(fishPowerPrefab_4_2_2) as GameObject;
			obj.transform.parent = _powerPanel.transform;

			FishPower_4_2_2 bubbleScript = obj.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget(GetCubePosition(x1, y1));
		}

		for (int i = 0; i < 5; i++)
		{
			obj = Instantiate(fishPowerPrefab_4_2_1) as GameObject;
			obj.transform.parent = _powerPanel.transform;

			FishPower_4_2_1 lineScript = obj.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget(GetCubePosition(x1, y1));
		}

		yield return new WaitForSeconds(0.08f);

		for (int i = 0; i < 5; i++)
		{
			obj = Instantiate(fishPowerPrefab_4_2_2) as GameObject;
			obj.transform.parent = _powerPanel.transform;

			FishPower_4_2_2 bubbleScript = obj.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget(GetCubePosition(x1, y1));
		}

		for (int i = 0; i < 5; i++)
		{
			obj = Instantiate(fishPowerPrefab_4_2_1) as GameObject;
			obj.transform.parent = _powerPanel.transform;

			FishPower_4_2_1 lineScript = obj.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget(GetCubePosition(x1, y1));
		}

		yield return new WaitForSeconds(0.1f);
		
		obj = Instantiate(fishPowerPrefab_c_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		yield return new WaitForSeconds(0.12f);

		// Walks every x along column y1 and skips the centre. Each cube whose type StageManager
		// lists as a gather type gets a burst and one more OutputNum. For example, with row 9 and
		// x1 4, eight cells are checked.
		for (int i = 0; i < row; i++)
		{
			if (i == x1)
			{
				continue;
			}
			
			GameCube cubeScript = GetCubeScriptWithTarget(i, y1);
			if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
			{
				obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
				obj.transform.parent = _powerPanel.transform;
				obj.transform.localPosition = GetCubePosition(i, y1);

				cubeScript.OutputNum += 1;
			}
		}

		// Same pass across row x1, over every column except y1. The centre is skipped in both
		// passes, so no cell is counted twice.
		for (int i = 0; i < colum; i++)
		{
			if (i == y1)
			{
				continue;
			}

			GameCube cubeScript = GetCubeScriptWithTarget(x1, i);
			if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
			{
				obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
				obj.transform.parent = _powerPanel.transform;
				obj.transform.localPosition = GetCubePosition(x1, i);

				cubeScript.OutputNum += 1;
			}
		}

		// The counter stays raised through this wait, so it covers the last bursts as they play.
		yield return new WaitForSeconds(0.3f);

		fishPowerDisplayCount -= 1;
	}

	/// <summary>
	/// Same field hand-off as the cross power, plus the cube type whose cubes are to be hit, stored
	/// in disType.
	/// </summary>
	public void InvokeFishPower5At(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int x5, int y5, int cubeType)
	{
		fpx1 = x1;
		fpx2 = x2;
		fpx3 = x3;
		fpx4 = x4;
		fpx5 = x5;
		
		fpy1 = y1;
		fpy2 = y2;
		fpy3 = y3;
		fpy4 = y4;
		fpy5 = y5;

		disType = cubeType;
		
		StartCoroutine("InvokeFishPower5AtCo");
	}

	/// <summary>
	/// Plays bursts on all five matched cells, then two effects on the first cell. Next it fires a
	/// bullet from the first cell at each visible cube of the chosen type, and last it spreads
	/// twelve sticks. The waits add up to about 0.83 s.
	/// </summary>
	private IEnumerator InvokeFishPower5AtCo()
	{
		int x1 = fpx1;
		int x2 = fpx2;
		int x3 = fpx3;
		int x4 = fpx4;
		int x5 = fpx5;
		
		int y1 = fpy1;
		int y2 = fpy2;
		int y3 = fpy3;
		int y4 = fpy4;
		int y5 = fpy5;

		fishPowerDisplayCount += 1;

		GameObject obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x2, y2);

		obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x3, y3);

		obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x4, y4);

		obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x5, y5);

		yield return new WaitForSeconds(0.08f);

		obj = Instantiate(fishPowerPrefab_5_1) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		yield return new WaitForSeconds(0.1f);
		
		obj = Instantiate(fishPowerPrefab_5_2) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		// Unlike the coordinates, the type is read from the shared disType field here, after the
		// first two waits. Each cube that passes the filters below gets one bullet, aimed through
		// SetTargetCube.
		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;
			if (targetScript.GetCubeType() != disType)
			{
				continue;
			}

			// Only cubes whose row lies in the visible window are targeted. For example, with
			// start row 10 and WINDOW_HEIGHT 9, rows 10 to 18 qualify.
			if (targetScript.GetCOX() < CurrentWindowStartRow || targetScript.GetCOX() >= (CurrentWindowStartRow + WINDOW_HEIGHT))
			{
				continue;
			}

			// The five matched cells are skipped by comparing their current COX/COY, so bullets go
			// only to other cubes of that type.
			if (targetScript.GetCOX() == x1 && targetScript.GetCOY() == y1)
			{
				continue;
			}
			
			if (targetScript.GetCOX() == x2 && targetScript.GetCOY() == y2)
			{
				continue;
			}

			if (targetScript.GetCOX() == x3 && targetScript.GetCOY() == y3)
			{
				continue;
			}

			if (targetScript.GetCOX() == x4 && targetScript.GetCOY() == y4)
			{
				continue;
			}

			if (targetScript.GetCOX() == x5 && targetScript.GetCOY() == y5)
			{
				continue;
			}
			
			obj = Instantiate(fishPowerPrefab_5_4) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localPosition = GetCubePosition(x1, y1);

			FishPower_5_4 bulletScript = obj.GetComponent(typeof(FishPower_5_4)) as FishPower_5_4;
			bulletScript.SetTargetCube(targetScript);
		}
		
		yield return new WaitForSeconds(0.15f);

		// Twelve sticks are spread around the first cell. The first four use end size 340; the
		// other eight use 150 and 320.
		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		FishPower_5_3 stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(340, 400);
		stickScript.SetStartRotation(0);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(340, 400);
		stickScript.SetStartRotation(90);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(340, 400);
		stickScript.SetStartRotation(180);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(340, 400);
		stickScript.SetStartRotation(270);

		// These eight shorter sticks fill the 30-degree steps between the four right angles.
		// Together with 0, 90, 180 and 270, the twelve rotations cover every multiple of 30.
		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(30);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);
		
		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(60);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(120);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(150);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(210);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(240);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(300);

		obj = Instantiate(fishPowerPrefab_5_3) as GameObject;
		obj.transform.parent = _powerPanel.transform;
		obj.transform.localPosition = GetCubePosition(x1, y1);

		stickScript = obj.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		stickScript.SetStartSize(60, 16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(14, 20);
		stickScript.SetEndSize(150, 320);
		stickScript.SetStartRotation(330);

		// As in the cross effect, the counter is lowered only after the sticks have had this time
		// to play.
		yield return new WaitForSeconds(0.5f);

		fishPowerDisplayCount -= 1;
	}

	/// <summary>
	/// Plain accessor over fishPower5BulletNum. Nothing in this part changes the field.
	/// </summary>
	public int FishPower5BulletNum {
		get {
			return fishPower5BulletNum;
		}
		set {
			fishPower5BulletNum = value;
		}
	}

	/// <summary>
	/// Places the burst at the cube transform's current localPosition rather than at a grid
	/// position from GetCubePosition. A null target does nothing.
	/// </summary>
	public void NotifyFishPower5CrushAt(GameCube tScript)//5 power bullet crushed target
	{
		if (tScript != null)
		{
			GameObject obj = Instantiate(fishPowerPrefab_4_1) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localPosition = tScript.transform.localPosition;
		}
	}

	/// <summary>
	/// Clears the three per-cell flag grids over row by colum, so cells marked during a power round
	/// can be hit again. Then, for every cube, it sets PowerFruitsLiveOneStepFlag and clears the
	/// three destroyed flags. The background power-generation flags are reset last.
	/// </summary>
	public void ResetBackgroundBlockFlags()
	{
		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < colum; j++)
			{
				backgroundBlockDestroyFlag[i, j] = false;
				_backgroundFrameBorderRightDestroyFlag[i, j] = false;
				_backgroundFrameBorderBottomDestroyFlag[i, j] = false;
			}
		}

		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;
			targetScript.PowerFruitsLiveOneStepFlag = true;
		}

		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;
			targetScript.HaveDestroyedByPower = false;
			targetScript.HaveDestroyedBySuperPower = false;
			targetScript.HaveDestroyed = false;
		}

		ResetBgPowerGenFlags();
	}

	/// <summary>
	/// Removes at most one cube: the first whose previous position (PrevX/PrevY) equals the cell.
	/// It skips wall cells and cells already flagged. This method checks the flag but does not set
	/// it.
	/// </summary>
	public void DestroyCubeByBooster(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}

		bool debug = false;
		
		if (xCo == 3)
		{
			if (yCo == 1 || yCo == 5)
			{
				debug = false;
			}
		}

		if (debug)
		{
			Debug.Log("DestroyCubeByPower  enter" + "   [" + xCo + "," + yCo + "]");
		}

		foreach (GameObject target in allCubes)
		{
			
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;

			if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
			{
				continue;
			}
			
			if (targetScript.GetPrevX() == xCo && targetScript.GetPrevY() == yCo && backgroundBlockDestroyFlag[xCo, yCo] == false)
			{
				if (debug)
				{
					Debug.Log("Destory cube [" + xCo + "," + yCo + "]");
				}

				// A power cube first calls NotifySplashAt with its current coordinates, which can
				// differ from the previous position used for the match.
				if (targetScript.IsPowerCube())
				{
					NotifySplashAt(targetScript.GetCOX(), targetScript.GetCOY());
				}
				
				targetScript.DestroyMeByPower(false);

				// Records the wall-clock time of the removal, then returns, so later cubes are not
				// examined.
				destroyingTime = System.DateTime.Now;
				return;
			}
		}
	}
	
	/// <summary>
	/// Range with integer bounds excludes the maximum, so the roll is 1 to 4. Each roll picks one
	/// of four lines: column yCo, column yCo+1, row xCo, or row xCo+1. PowerLast then runs with 0.1
	/// s.
	/// </summary>
	public void InvokeBearAttack(int xCo, int yCo)
	{
		switch (UnityEngine.Random.Range(1, 5))
		{
		case 1:
			InvokeIceColumPowerAt(xCo, yCo);
			break;
		case 2:
			InvokeIceColumPowerAt(xCo, yCo + 1);
			break;
		case 3:
			InvokeIceRowPowerAt(xCo, yCo);
			break;
		case 4:
		default:
			InvokeIceRowPowerAt(xCo + 1, yCo);
			break;
		}
		StartCoroutine(PowerLast(0.1f));
	}

	/// <summary>
	/// Finds the cube whose last position is the cell and calls EnableChain1 on it. Cubes that
	/// IsNonCanEnableChainCube reports are skipped. An out-of-window or already flagged cell is
	/// ignored.
	/// </summary>
	public void ChangeCubeToIceWithLastPox(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}

		if (backgroundBlockDestroyFlag[xCo, yCo])
		{
			return;
		}

		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;

			if (targetScript.IsNonCanEnableChainCube())
			{
				continue;
			}
			
			if (targetScript.GetLastX() == xCo && targetScript.GetLastY() == yCo)
			{
				switch (UnityEngine.Random.Range(1, 7))
				{
				case 1:
				case 2:
				case 3:
					targetScript.EnableChain1();
					break;
				case 4:
				case 5:
					targetScript.EnableChain1();
					break;
				default:
					targetScript.EnableChain1();
				break;
				}
				
				// The cell is flagged only when a cube was found. If no cube matches, it stays
				// open for a later hit.
				backgroundBlockDestroyFlag[xCo, yCo] = true;
                return;
			}
		}
	}

	/// <summary>
	/// Shows the star particle, destroys the first cube whose last position is the cell, and flags
	/// the cell, so a second call for the same cell does nothing until the flags are reset.
	/// </summary>
	public void DestroyCubeWithLastPox(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}

		if (backgroundBlockDestroyFlag[xCo, yCo])
		{
			return;
		}

		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;
			
			if (targetScript.GetLastX() == xCo && targetScript.GetLastY() == yCo)
			{
				targetScript.ShowDestroyStarParticle();
				targetScript.DestroyMeByPower(false);
				backgroundBlockDestroyFlag[xCo, yCo] = true;
				return;
			}
		}
	}

	/// <summary>
	/// Returns false when the cell is outside the window, already flagged, or empty. Otherwise it
	/// destroys the matching cube, flags the cell, and returns that cube's IsNonCanStopPowerCubes
	/// result.
	/// </summary>
	public bool DestroyCubeWithLastPosForFruitSplashHero(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return false;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}

		if (backgroundBlockDestroyFlag[xCo, yCo])
		{
			return false;
		}
		
		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;
			
			if (targetScript.GetLastX() == xCo && targetScript.GetLastY() == yCo)
			{
				targetScript.ShowDestroyStarParticle();
				
				if (targetScript.IsNonShouldDisplayPowerHitEffect())
				{
					targetScript.DisplayPowerHitEffect();
				}

				targetScript.TryToGenPowerSprite();
				
				// A selected power cube is destroyed with its power object. For an unselected one,
				// _cubePowerObjEx is first moved under the power panel and sent to a random fruit,
				// and the cube's reference is cleared. That object is then no longer a child of
				// the cube when the cube is destroyed.
				if (targetScript.IsPowerCube())
				{
					if (targetScript.Selected)
					{
						targetScript.Selected = false;
						targetScript.DestroyMeByPower(false);
					}
					else
					{
						targetScript._cubePowerObjEx.transform.parent = _powerPanel.transform;

						CubePowerScript cubePowerScript = targetScript._cubePowerObjEx.GetComponent(typeof(CubePowerScript)) as CubePowerScript;
						cubePowerScript.FlyToRandomFruitEx();

						targetScript._cubePowerObjEx = null;
						targetScript.Selected = false;
						targetScript.DestroyMeByPower(false);
					}
				}
				else
				{
					targetScript.Selected = false;
					targetScript.DestroyMeByPower(false);
				}

				backgroundBlockDestroyFlag[xCo, yCo] = true;
			
				return targetScript.IsNonCanStopPowerCubes();
			}
		}

		return false;
	}

	/// <summary>
	/// Destroys the cube last seen at the cell and flags the cell. Returns the cube's
	/// IsNonRocketPowerObstacle result, or false when nothing was hit.
	/// </summary>
	public bool DestroyCubeWithLastPosPowerDisappear(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return false;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}

		if (backgroundBlockDestroyFlag[xCo, yCo])
		{
			return false;
		}
		
		foreach (GameObject target in allCubes)
		{
			GameCube targetScript = target.GetComponent(typeof(GameCube)) as GameCube;
			
			if (targetScript.GetLastX() == xCo && targetScript.GetLastY() == yCo)
			{
				targetScript.DestroyMeByPower(false);
				backgroundBlockDestroyFlag[xCo, yCo] = true;
				return targetScript.IsNonRocketPowerObstacle();
			}
		}

		return false;
	}

	/// <summary>
	/// Looks the cube up in the per-cell reflection arrays instead of scanning allCubes. A negative
	/// type skips the cell. The cube is destroyed only if its LastX and COY still match the cell
	/// and it is not already being destroyed. No flag is set, so repeated calls are limited only by
	/// IsDestroying.
	/// </summary>
	public void DestroyCubeByPower(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}

		if (cubesTypeReflection[xCo, yCo] >= 0)
		{
			if (cubesScriptReflection[xCo, yCo] != null)
			{
				if (cubesScriptReflection[xCo, yCo].GetLastX() == xCo && cubesScriptReflection[xCo, yCo].GetCOY() == yCo && cubesScriptReflection[xCo, yCo].IsDestroying() == false)
				{
					cubesScriptReflection[xCo, yCo].DestroyMeByPower(false);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the cube at once through DestroyMeIm. Then NotifyCubeDestroyed receives the cube's
	/// current and last coordinates, read from the script after the destroy call.
	/// </summary>
	public void DestroyCubeIm(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + WINDOW_HEIGHT))
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}
		
		if (cubesTypeReflection[xCo, yCo] >= 0)
		{
			if (cubesScriptReflection[xCo, yCo] != null)
			{
				if (cubesScriptReflection[xCo, yCo].IsDestroying() == false)
				{
					cubesScriptReflection[xCo, yCo].DestroyMeIm();
					NotifyCubeDestroyed(cubesScriptReflection[xCo, yCo].GetCOX(), cubesScriptReflection[xCo, yCo].GetCOY(), cubesScriptReflection[xCo, yCo].gameObject, cubesScriptReflection[xCo, yCo].GetLastX(), cubesScriptReflection[xCo, yCo].GetLastY(), false);
				}
			}
		}
	}

	/// <summary>
	/// Bounds are checked against the whole grid (0..row-1), not the visible window. The cell's
	/// type and cube object are both overwritten.
	/// </summary>
	public void NotifyCubeReinitAtPosition(int xCo, int yCo, int t, GameObject cube)
	{
		if (xCo < 0 || xCo >= row)
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}

		_data[xCo,yCo] = t;
		_cubeData[xCo, yCo] = cube;
	}

	/// <summary>
	/// Stores t in _data but passes the cube's own current type to NotifyCubeTypeChange, so the two
	/// can differ. Unlike NotifyCubeTypeChanged, it does not run CheckDisappear afterward.
	/// </summary>
	public void NotifyCubeTypeChangedNoCheck(int xCo, int yCo, int t, GameCube cubeScript)
	{
		if (xCo < 0 || xCo >= row)
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}
		
		_data[xCo,yCo] = t;
		NotifyCubeTypeChange(xCo, yCo, cubeScript.gameObject, cubeScript.GetCubeType());
	}

	public void NotifyCubeTypeChanged(int xCo, int yCo, int t, GameCube cubeScript)
	{
		if (xCo < 0 || xCo >= row)
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}
		
		_data[xCo,yCo] = t;
		NotifyCubeTypeChange(xCo, yCo, cubeScript.gameObject, cubeScript.GetCubeType());
		CheckDisappear(xCo, yCo);
	}

	/// <summary>
	/// Does nothing unless cubePowerObj is set. Kind 1 fires a single line: a row if the direction
	/// is 0, otherwise a column. Kind 2 fires a cross at the power cell. Kind 3 fires a cross there
	/// plus one at a diagonal neighbour. Kind 4 fires three crosses along the diagonal through the
	/// cell. Any other kind fires nothing, but the object is still destroyed.
	/// </summary>
	void NotifyCubePowerInvoked()
	{
		if (cubePowerObj != null)
		{
			switch (_cubePower)
			{
			case 1:
				if (_cubePower1Direction == 0)
				{
					InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				}
				else
				{
					InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				}
				break;
			case 2:
				InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				break;
			case 3:
				InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				
				// The neighbour steps back by one on each axis whose coordinate is above 0, and
				// forward by one otherwise. For example, (0,0) gives (1,1), (5,3) gives (4,2), and
				// (0,3) gives (1,2).
				if (_cubePowerX > 0)
				{
					if (_cubePowerY > 0)
					{
						InvokeRowPowerAt(_cubePowerX - 1, _cubePowerY - 1);
						InvokeColumPowerAt(_cubePowerX - 1, _cubePowerY - 1);
					}
					else
					{
						InvokeRowPowerAt(_cubePowerX - 1, _cubePowerY + 1);
						InvokeColumPowerAt(_cubePowerX - 1, _cubePowerY + 1);
					}
				}
				else
				{
					if (_cubePowerY > 0)
					{
						InvokeRowPowerAt(_cubePowerX + 1, _cubePowerY - 1);
						InvokeColumPowerAt(_cubePowerX + 1, _cubePowerY - 1);
					}
					else
					{
						InvokeRowPowerAt(_cubePowerX + 1, _cubePowerY + 1);
						InvokeColumPowerAt(_cubePowerX + 1, _cubePowerY + 1);
					}
				}
				break;
			case 4:
				InvokeRowPowerAt(_cubePowerX - 1, _cubePowerY - 1);
				InvokeColumPowerAt(_cubePowerX - 1, _cubePowerY - 1);
				InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				InvokeRowPowerAt(_cubePowerX + 1, _cubePowerY + 1);
				InvokeColumPowerAt(_cubePowerX + 1, _cubePowerY + 1);
				break;
			}
			
			Destroy(cubePowerObj);
			cubePowerObj = null;
			
			// Range(0, 2) yields 0 or 1, so the next kind-1 power is a row or a column with equal
			// chance.
			_cubePower1Direction = UnityEngine.Random.Range(0, 2);
		}
	}

	/// <summary>
	/// Plain accessor. Callers raise and lower the count around each flying egg, and HaveEggFlying
	/// reads it.
	/// </summary>
	public int EggFlyingNum {
		get {
			return _eggFlyingNum;
		}
		set {
			_eggFlyingNum = value;
		}
	}

	public int FlyingBeansNum {
		get {
			return _flyingBeansNum;
		}
		set {
			_flyingBeansNum = value;
		}
	}

	public int FlyingMudNum {
		get {
			return _flyingMudNum;
		}
		set {
			_flyingMudNum = value;
		}
	}
	
	/// <summary>
	/// True only for a count above zero, so a count that has gone negative reads as nothing flying.
	/// The other Have methods follow the same rule.
	/// </summary>
	public bool HaveBeansFlying()
	{
		return _flyingBeansNum > 0;
	}

	public int FlyingHoneyNum {
		get {
			return _flyingHoneyNum;
		}
		set {
			_flyingHoneyNum = value;
		}
	}

	public bool HaveHoneyFlying()
	{
		return _flyingHoneyNum > 0;
	}
	
	public bool HaveEggFlying()
	{
		return _eggFlyingNum > 0;
	}

	public int FlyingPropsNum {
		get {
			return flyingPropsNum;
		}
		set {
			flyingPropsNum = value;
		}
	}
	
	public bool HavePropsFlying()
	{
		return flyingPropsNum > 0;
	}

	/// <summary>
	/// Unbounded counter. Each increase needs a matching decrease for the count to return to its
	/// starting value.
	/// </summary>
	public void PowerGenNumIncrease()
	{
		_powerGenNum += 1;
	}

	public void PowerGenNumDecrease()
	{
		_powerGenNum -= 1;
	}

	/// <summary>
	/// Counts live butterfly bullets: raised at each birth and lowered at each destroy, with no
	/// bounds check.
	/// </summary>
	public void ButterFlyBulletBirth()
	{
		_butterFlyPowerNum += 1;
	}

	public void ButterFlyBulletDestroy()
	{
		_butterFlyPowerNum -= 1;
	}
}
