/*
 * Handles in-app purchase results, answers yes/no questions about the cell at a board coordinate,
 * and scrolls the view window over boards taller than WINDOW_HEIGHT rows. PurchaseCorns turns a
 * result string into grants, window updates and an analytics report. Most cell predicates share
 * one shape: reject coordinates off the board, reject empty cells, then ask the cell's GameCube.
 * CheckViewWindowMoving uses those predicates in stage mode 3 to find the highest row that still
 * holds a goal item. It then slides the window start toward that row minus five. The window
 * methods share _currentWindowStartRow and _viewWindowSlipping.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Purchase callback keyed by the result string, compared case-sensitively with Equals, so
	/// result must not be null. Every recognised outcome clears IAPConnection's Purchasing flag.
	/// Any unrecognised string does nothing at all, and the flag keeps its value. Successful packs
	/// grant diamonds, close the purchase window, show a success warning, reset the engine position
	/// and call PurchaseComplete with the pack's tier number.
	/// </summary>
	public void PurchaseCorns(string result)
	{
		Debug.Log("PurchaseCorns   callback result=" + result);
		if (result.Equals("dPack1"))
		{
			UserManager.GetInstance().AddDiamonds(8);
			MessageWindow.GetInstance().PurchaseDiamondsClose();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(1);
			// The Umeng payment report is sent only when _purchaseTestFlag is false; the grants
			// above happen either way.
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(1.0, Umeng.GA.PaySource.AppStore, 8.0);
			}
		}
		else if (result.Equals("dPack2"))
		{
			UserManager.GetInstance().AddDiamonds(42);
			MessageWindow.GetInstance().PurchaseDiamondsClose();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(5);
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(5.0, Umeng.GA.PaySource.AppStore, 42.0);
			}
		}
		else if (result.Equals("dPack3"))
		{
			// The grant is made in two AddDiamonds calls, 88 then 40, which is 128 in total and
			// matches the amount reported to Umeng below. dPack4 and dPack6 split their grants the
			// same way.
			UserManager.GetInstance().AddDiamonds(88);
			UserManager.GetInstance().AddDiamonds(40);
			MessageWindow.GetInstance().PurchaseDiamondsClose();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			// Packs 3 to 6 also turn ads off. The flag is stored on UserManager and the banner is
			// disabled at once, so the change is both recorded and seen.
			UserManager.GetInstance().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(10);
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(10.0, Umeng.GA.PaySource.AppStore, 128.0);
			}
		}
		else if (result.Equals("dPack4"))
		{
			UserManager.GetInstance().AddDiamonds(276);
			UserManager.GetInstance().AddDiamonds(200);
			MessageWindow.GetInstance().PurchaseDiamondsClose();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(30);
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(30.0, Umeng.GA.PaySource.AppStore, 476.0);
			}
		}
		else if (result.Equals("dPack5"))
		{
			UserManager.GetInstance().AddDiamonds(480);
			UserManager.GetInstance().AddDiamonds(500);
			MessageWindow.GetInstance().PurchaseDiamondsClose();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			// Only packs 5 and 6 show this splash, and each passes the bonus part of its grant
			// (500 and 1200).
			MessageWindow.GetInstance().ShowChristmasPurchaseSplashWindow(500);
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(50);
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(50.0, Umeng.GA.PaySource.AppStore, 480.0);
			}
		}
		else if (result.Equals("dPack6"))
		{
			UserManager.GetInstance().AddDiamonds(1000);
			UserManager.GetInstance().AddDiamonds(1200);
			MessageWindow.GetInstance().PurchaseDiamondsClose();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			MessageWindow.GetInstance().ShowChristmasPurchaseSplashWindow(1200);
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(100);
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(100.0, Umeng.GA.PaySource.AppStore, 1000.0);
			}
		}
		else if (result.Equals("LPack"))
		{
			int numCoin;
			int numCorn;
			int numLive;
			int numShovel;
			int numCandyChange;
			int numWinBoomCandy;
			int numExtraStep;
			// The limited-time offer carries its own counts. They are read from
			// LimitTimeProductManager and granted item by item: diamonds, corns, lives and four
			// boosts.
			LimitTimeProductManager.GetInstance().GetOfferNums(out numCoin, out numCorn, out numLive, out numShovel, out numCandyChange, out numWinBoomCandy, out numExtraStep);
			UserManager.GetInstance().AddDiamonds(numCoin);
			UserManager.GetInstance().AddCorns(numCorn);
			LifeManager.GetInstance().AddLife(numLive);
			// Boost slots 1 to 4 receive the shovel, candy-change, win-boom-candy and extra-step
			// counts, in that order.
			GameBottomBannerView.GetInstance().AddBoostByNumberEx(1, numShovel);
			GameBottomBannerView.GetInstance().AddBoostByNumberEx(2, numCandyChange);
			GameBottomBannerView.GetInstance().AddBoostByNumberEx(3, numWinBoomCandy);
			GameBottomBannerView.GetInstance().AddBoostByNumberEx(4, numExtraStep);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. All items have been added to your game. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			MyUIRoot.GetInstance().ResetGameEnginePos();
			PurchaseComplete(1);
			if (!_purchaseTestFlag)
			{
				Umeng.GA.Pay(1.0, Umeng.GA.PaySource.AppStore, 100.0);
			}
			// The offer is disabled and its window closed only after every item has been granted.
			// GetOfferNums above therefore still read the current offer.
			LimitTimeProductManager.GetInstance().DisalbeCurrentOffer();
			MessageWindow.GetInstance().CloseLimitOfferWindow();
		}
		else if (result.Equals("FAIL"))
		{
			// Failed purchases and failed restores only show a warning and clear the Purchasing
			// flag. Nothing is granted.
			MessageWindow.GetInstance().ShowWarning("Purchase failed! Try it later!");
			IAPConnection.GetInstance().Purchasing = false;
		}
		else if (result.Equals("RESTORE-F"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore failed! Try it later!");
			IAPConnection.GetInstance().Purchasing = false;
		}
	}

	/// <summary>
	/// Setting the mode to false parks the ChuiScript object at local y 2000 and resets both stored
	/// coordinates to -1, an index outside the board. Setting it to true leaves the coordinates
	/// alone, so callers set ChuiX and ChuiY themselves.
	/// </summary>
	public bool ChuiMode
	{
		get
		{
			return chuiMode;
		}
		set
		{
			chuiMode = value;
			if (!chuiMode)
			{
				ChuiScript.GetInstance().transform.localPosition = new Vector3(0f, 2000f, -2f);
				chuiX = (chuiY = -1);
			}
		}
	}

	public int ChuiX
	{
		get
		{
			return chuiX;
		}
		set
		{
			chuiX = value;
		}
	}

	public int ChuiY
	{
		get
		{
			return chuiY;
		}
		set
		{
			chuiY = value;
		}
	}

	public int ScoreFactorMagic
	{
		get
		{
			return scoreFactorMagic;
		}
	}

	/// <summary>
	/// xCo indexes rows and yCo indexes columns, as in every predicate below. Coordinates off the
	/// board and cells whose cubesTypeReflection value is not positive give false, so callers can
	/// probe neighbours without their own bounds checks.
	/// </summary>
	public bool IsFixedTrappedFruit(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		// True only for a trapped cube whose TrappedType is 2; other trap types give false.
		return cubesScriptReflection[xCo, yCo].Trapped && cubesScriptReflection[xCo, yCo].TrappedType == 2;
	}

	/// <summary>
	/// Scans the raw _data grid rather than the cube scripts. It returns true at the first cell
	/// holding code 24, 25 or 26, and false for a board without any of them.
	/// </summary>
	public bool HasCubeEnemy()
	{
		for (int index = 0; index < row; index++)
		{
			for (int column = 0; column < colum; column++)
			{
				if (_data[index, column] == 24)
				{
					return true;
				}
				if (_data[index, column] == 25)
				{
					return true;
				}
				if (_data[index, column] == 26)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Every predicate from here to IsCubeCloudWall guards the same way: bounds first, then a
	/// positive cubesTypeReflection entry. Only then does it read cubesScriptReflection, so that
	/// array is not touched for empty cells.
	/// </summary>
	public bool IsCubeChained(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsChained();
	}

	public bool IsCubeChainedSingle(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsChainedSingle();
	}

	public bool IsCubeMusked(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsMusked();
	}

	public bool IsCubeSpreadIce(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsMuskSpreadIce();
	}

	public bool IsCubeFixed(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsFixedCube();
	}

	public bool IsCubeFixedAndCanNotDestroy(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsFixedCubeAndCanNotDestroy();
	}

	public bool IsCubeFixedAndCanDestroy(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsFixedCubeAndCanDestroy();
	}

	public bool IsCubeEnemy(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsEnemyCube();
	}

	public bool IsCubePiggy(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsPiggyCube();
	}

	public bool IsCubeBall(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsBallCube();
	}

	public bool IsCubeEggy(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsEggyCube();
	}

	public bool IsCubeUFO(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsUFOCube();
	}

	public bool IsCubeHat(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsHatCube();
	}

	public bool IsCubeFoam(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsFoamCube();
	}

	public bool IsCubeFoamFix(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsFoamCubeFix();
	}

	public bool IsCubeMushroom(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsMushroomCube();
	}

	public bool IsCubeCloudWall(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (cubesTypeReflection[xCo, yCo] <= 0)
		{
			return false;
		}
		return cubesScriptReflection[xCo, yCo].IsCloudWallCube();
	}

	/// <summary>
	/// From here to IsCubeHoneyPot the empty-cell test checks _cubeData for null instead of
	/// cubesTypeReflection. The GameCube is then fetched with GetComponent on each call.
	/// </summary>
	public bool IsCubeFlower(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.IsFlowerCube();
	}

	public bool IsCubeCandyPot(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.IsCandyPotCube();
	}

	public bool IsCubeWasher(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.IsWasherCube();
	}

	public bool IsCubeSoap(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.IsSoapCube();
	}

	public bool IsCubeTrapped(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.Trapped;
	}

	public bool IsCube6(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		// Compares the raw cube type with 6 rather than asking the cube for a named kind.
		return gameCube.GetCubeType() == 6;
	}

	public bool IsCubePumpkin(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.IsPumpkinCube();
	}

	public bool IsCubeHoneyPot(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
		{
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			return false;
		}
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return gameCube.IsHoneyPotCube();
	}

	/// <summary>
	/// Counts through the allCubes collection rather than the board grid. Each element is expected
	/// to carry a GameCube component.
	/// </summary>
	public int CubeEnemyNum()
	{
		GameCube gameCube;
		int count = 0;
		foreach (GameObject cubeObject in allCubes)
		{
			gameCube = (cubeObject.GetComponent(typeof(GameCube)) as GameCube);
			if (gameCube.IsEnemyCube())
			{
				count++;
			}
		}
		return count;
	}

	public int CubeSpreadIceNum()
	{
		GameCube gameCube;
		int count = 0;
		// A null allCubes counts as zero spreading-ice cubes.
		if (allCubes == null)
		{
			return count;
		}
		foreach (GameObject cubeObject in allCubes)
		{
			gameCube = (cubeObject.GetComponent(typeof(GameCube)) as GameCube);
			if (gameCube.IsMuskSpreadIce())
			{
				count++;
			}
		}
		return count;
	}

	public int CubePiggyNum()
	{
		GameCube gameCube;
		int count = 0;
		foreach (GameObject cubeObject in allCubes)
		{
			gameCube = (cubeObject.GetComponent(typeof(GameCube)) as GameCube);
			if (gameCube.IsPiggyCube())
			{
				count++;
			}
		}
		return count;
	}

	public int CurrentWindowStartRow
	{
		get
		{
			return _currentWindowStartRow;
		}
	}

	/// <summary>
	/// Start row plus WINDOW_HEIGHT. For example, a start row of 3 with a WINDOW_HEIGHT of 9 gives
	/// 12.
	/// </summary>
	public int CurrentTopRow
	{
		get
		{
			return _currentWindowStartRow + WINDOW_HEIGHT;
		}
	}

	/// <summary>
	/// Does nothing while the window is still sliding, so a new target is not set mid-move.
	/// </summary>
	public void CheckViewWindowMoving()
	{
		if (IsViewWindowMoving())
		{
			return;
		}
		// targetRow starts at 0 and only grows. If no active goal is found anywhere, the target
		// stays 0 and the window can still be sent to start row 0.
		int candidateRow = 0;
		int targetRow = 0;
		switch (StageManager.GetInstance().StageMode)
		{
		// Only stage mode 3 moves the window here. Mode 13 and every other mode leave it where it
		// is.
		case 3:
		{
			if (StageManager.GetInstance().IsGatherMud())
			{
				// Each goal block scans from the top row down and stops at the first row holding
				// that goal. It proposes that row minus 5, clamped at 0, and keeps the largest
				// proposal across all blocks. Example: a mud cell on row 11 gives 6, and a chained
				// cube on row 4 gives 0 after clamping, so targetRow becomes 6.
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (StageManager.GetInstance().BackgroundMudAll(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							// Setting rowIndex to -1 before the break ends the outer loop too,
							// because its decrement takes the index to -2. Only the topmost
							// matching row is used.
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherPao())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (StageManager.GetInstance().BackgroundFramePaoAll(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherChain())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeChainedSingle(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherMushroom())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeMushroom(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherFoam())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeFoam(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherFoamFix())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeFoamFix(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherEnemy())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeEnemy(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherBall())
			{
				// Balls are searched for only when HaveBallSpot is false. Likewise, eggy cubes
				// below are skipped when StageData reports an eggy pot.
				if (!HaveBallSpot())
				{
					for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
					{
						for (int colIndex = 0; colIndex < colum; colIndex++)
						{
							if (IsCubeBall(rowIndex, colIndex))
							{
								candidateRow = rowIndex - 5;
								if (candidateRow < 0)
								{
									candidateRow = 0;
								}
								if (candidateRow > targetRow)
								{
									targetRow = candidateRow;
								}
								rowIndex = -1;
								break;
							}
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherEggy())
			{
				if (!StageData.GetInstance().HaveEggyPot())
				{
					for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
					{
						for (int colIndex = 0; colIndex < colum; colIndex++)
						{
							if (IsCubeEggy(rowIndex, colIndex))
							{
								candidateRow = rowIndex - 5;
								if (candidateRow < 0)
								{
									candidateRow = 0;
								}
								if (candidateRow > targetRow)
								{
									targetRow = candidateRow;
								}
								rowIndex = -1;
								break;
							}
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherPiggy())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubePiggy(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherUFO())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeUFO(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherMusk())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeMusked(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherSpreadIce())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeSpreadIce(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherCandy())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeCandyPot(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherFlower())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeFlower(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherCube6())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCube6(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherTrapped())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (IsCubeTrapped(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			if (StageManager.GetInstance().IsGatherSand())
			{
				for (int rowIndex = row - 1; rowIndex >= 0; rowIndex--)
				{
					for (int colIndex = 0; colIndex < colum; colIndex++)
					{
						if (StageManager.GetInstance().BackgroundFrameSandAll(rowIndex, colIndex))
						{
							candidateRow = rowIndex - 5;
							if (candidateRow < 0)
							{
								candidateRow = 0;
							}
							if (candidateRow > targetRow)
							{
								targetRow = candidateRow;
							}
							rowIndex = -1;
							break;
						}
					}
				}
			}
			// The window moves only toward a lower start row, never up. Example: with the window
			// starting at row 8 and targetRow 6, it slides to 6; with targetRow 9 it stays put.
			if (targetRow < _currentWindowStartRow)
			{
				MoveViewWindowTo(targetRow);
			}
			break;
		}
		case 13:
		{
			break;
		}
		}
	}

	/// <summary>
	/// Runs the startup move only while gameInitFinished is false. For boards that fit the window,
	/// StartupViewWindowMove sets it to true, so later calls do nothing.
	/// </summary>
	public void CheckStartupViewWindowMove()
	{
		if (!gameInitFinished)
		{
			StartupViewWindowMove();
		}
	}

	public void StartupViewWindowMove()
	{
		// A board no taller than the window needs no scroll, so initialisation finishes at once.
		// The duplicate-pig check, bottom-arrow hide and empty-cube sweep run, and a check of
		// whether any swap is possible is queued with its frame counter reset to 0.
		if (row <= WINDOW_HEIGHT)
		{
			gameInitFinished = true;
			CheckPigDuplicate();
			HideBottomArrow();
			CheckEmptyCubeAll();
			_pendingCheckIfCanSwitch = true;
			_pendingCheckFrameIndex = 0;
		}
		else
		{
			// Taller boards start a slide to the lowest full window, row minus WINDOW_HEIGHT.
			// Initialisation is not marked finished here.
			MoveViewWindowTo(row - WINDOW_HEIGHT);
		}
	}

	/// <summary>
	/// Both branches place the panel at y 0 with start row 0. The panel's local position is
	/// captured only after that, as the reference _orignalPosition.
	/// </summary>
	public void InitViewWindow()
	{
		if (row <= WINDOW_HEIGHT)
		{
			SetViewWindowByY(0f);
			_currentWindowStartRow = 0;
		}
		else
		{
			SetViewWindowByY(0f);
			_currentWindowStartRow = 0;
		}
		_orignalPosition = _gamePanel.transform.localPosition;
	}

	/// <summary>
	/// The default of -1 means the lowest full window, row minus WINDOW_HEIGHT. A request equal to
	/// the current start row returns before anything changes.
	/// </summary>
	public void MoveViewWindowTo(int startIndex = -1)
	{
		if (startIndex == _currentWindowStartRow)
		{
			return;
		}
		// A board that fits the window is snapped to y 0 at once. CheckDisappearAll runs, and the
		// slipping flag is cleared, since nothing needs to slide.
		if (row <= WINDOW_HEIGHT)
		{
			SetViewWindowByY(0f);
			Debug.Log("MoveViewWindowTo 1 _currentWindowStartRow=" + _currentWindowStartRow);
			_currentWindowStartRow = 0;
			CheckDisappearAll();
			_viewWindowSlipping = false;
		}
		else
		{
			// Any negative index is treated like the default and picks the lowest full window.
			// Larger values are stored as given, with no upper bound check.
			if (startIndex < 0)
			{
				_currentWindowStartRow = row - WINDOW_HEIGHT;
			}
			else
			{
				_currentWindowStartRow = startIndex;
			}
			// Only the target row is recorded and the slide flagged, with the speed reset to its
			// initial value. The panel itself is not moved in this method.
			_viewWindowSlipping = true;
			viewWindowSpeed = VIEW_WINDOW_MOVE_INIT_SPEED;
		}
	}
}
