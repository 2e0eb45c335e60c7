/*
 * Plays the end-of-stage win and lose banners, spends leftover moves as splash bullets, and
 * answers board queries about power cubes and flying bullets. Each banner coroutine raises its
 * animating flag, builds a timed stack of sprites from copies of one prefab parented to the power
 * panel, waits, then clears the flag before handing off to the message window or game view. A
 * family of target pickers samples random cells inside the current visible row window up to 1000
 * times. If none of those draws is accepted, they fall back to the first acceptable entry of
 * allCubes.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Entry point for the target banner's hide event; all the work is delegated to
	/// CheckStartupViewWindowMove.
	/// </summary>
	public void NotifyStageTargetBannerHidden()
	{   
		CheckStartupViewWindowMove();
    }

	/// <summary>
	/// StartCoroutine runs the coroutine up to its first yield before returning, so the lose sound
	/// and background sprite already exist when the out-of-moves window is closed and _gamePlaying
	/// is cleared. Starting it by string name also lets it be stopped by name. The pending
	/// fruit-move check is cleared first.
	/// </summary>
	public void ShowLoseDialog()
	{   
		_pendingCheckFruitsMoveFlag = false;
		StartCoroutine("ShowLoseDialogCo");
		MessageWindow.GetInstance().CloseOutMovesWindow();

		_gamePlaying = false;
	}



	/// <summary>
	/// Keeps _loseAnimingFlag true for the whole banner. The waits add up to 0.3 + 0.1 × 3 + 0.2 +
	/// 0.1 × 3 + 2.4 = 3.5 s before the failure window opens.
	/// </summary>
	private IEnumerator ShowLoseDialogCo()
	{
		_loseAnimingFlag = true;
		
		// Coordinates below are given relative to the panel's parent. Subtracting the panel's own
		// local offset converts them to panel-local. For example, with the panel at (0, 40), the
		// background gets local (320, 320) and so stays at (320, 360) around the panel, ignoring
		// any panel scale.
		float magicX = _powerPanel.transform.localPosition.x;
		float magicY = _powerPanel.transform.localPosition.y;
		
		MusicManager.GetInstance().PlaySE(8, 100, 3);
		
		// Every piece follows one recipe: instantiate, parent to the power panel, start at zero
		// scale, place at z -10, then set the SpriteUpInDownOut1 sprite name, Depth, InYOffsetPos
		// and LastTime. Spawn time plus LastTime comes to 2.0–2.1 s for every piece in this
		// sequence, e.g. background 0 + 2.0 and FailFish3 1.1 + 1.0.
		GameObject obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(320 - magicX, 360 - magicY, -10);
			SpriteUpInDownOut1 script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailBg";
			script.Depth = 30;
			script.InYOffsetPos = 400;
			script.LastTime = 2.0f;

		yield return new WaitForSeconds(0.3f);
		
		// The centre text piece spawns 0.3 s after the background, with depth 34 above the
		// background's 30.
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(340 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_4";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.7f;

		yield return new WaitForSeconds(0.1f);
		
		
		// Text pieces then appear in pairs spreading outward from the centre, one pair every 0.1
		// s: x 233/409, then 147/486, then 73/564. Each later pair gets a shorter LastTime to keep
		// the common end time.
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(233 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_3";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.6f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(409 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_2";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.6f;

		yield return new WaitForSeconds(0.1f);
		
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(147 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_2";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.6f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(486 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_5";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.6f;

		yield return new WaitForSeconds(0.1f);
		
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(73 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_1";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(564 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText_6";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.5f;
		
		
		// Seven Fish_1_pao pieces spawn together at fixed scattered points with depth 36, the
		// highest here. They use a negative InYOffsetPos, unlike the positive offsets of the
		// background and text. The victory sequence reuses the same seven coordinates.
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(353 - magicX, 368 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(162 - magicX, 401 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(351 - magicX, 487 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(532 - magicX, 498 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(113 - magicX, 289 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(557 - magicX, 340 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(292 - magicX, 607 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.5f;

		yield return new WaitForSeconds(0.2f);
		
		
		// Final group at 0.1 s steps: FailText2 at depth 33, then three FailFish pieces at depth
		// 35, each with 0.1 s less LastTime than the one before.
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(320 - magicX, 280 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailText2";
			script.Depth = 33;
			script.InYOffsetPos = -80;
			script.LastTime = 1.3f;

		yield return new WaitForSeconds(0.1f);

		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(269 - magicX, 505 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailFish1";
			script.Depth = 35;
			script.InYOffsetPos = -60;
			script.LastTime = 1.2f;

		yield return new WaitForSeconds(0.1f);

		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(400 - magicX, 566 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailFish2";
			script.Depth = 35;
			script.InYOffsetPos = -60;
			script.LastTime = 1.1f;


		yield return new WaitForSeconds(0.1f);

		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(501 - magicX, 502 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "FailFish3";
			script.Depth = 35;
			script.InYOffsetPos = -60;
			script.LastTime = 1.0f;

		// Waits 2.4 s after the last spawn, well past the roughly 2.1 s at which the pieces' spawn
		// time plus LastTime ends.
		yield return new WaitForSeconds(2.4f);
		
		// The flag is cleared before StageFailed, so code polling _loseAnimingFlag sees the banner
		// finished by the time the failure window opens.
		_loseAnimingFlag = false;
		MessageWindow.GetInstance().StageFailed(true);
		
		// The interstitial ad and the analytics event follow the window. The level label is built
		// as "Level " plus the stage number, e.g. "Level 12".
		AdBannerManager.GetInstance().ShowInterstitialAD();
		Umeng.GA.FailLevel("Level " + UserManager.GetInstance().Stage);
	}



	/// <summary>
	/// Victory counterpart of the lose banner, using the same piece recipe and panel offset. Here
	/// every piece's spawn time plus LastTime is exactly 1.7 s, e.g. VictoryFish 0.7 + 1.0. The
	/// waits total 0.4 + 0.2 + 0.1 + 2.3 = 3.0 s before _victoryDialogAniming is cleared and
	/// GameView.StageVictory runs.
	/// </summary>
	private IEnumerator ShowVictoryDialogCo()
	{
		_victoryDialogAniming = true;
		
		float magicX = _powerPanel.transform.localPosition.x;
		float magicY = _powerPanel.transform.localPosition.y;
		
		MusicManager.GetInstance().PlaySE(9, 100, 1);
		
		GameObject obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(320 - magicX, 360 - magicY, -10);
			SpriteUpInDownOut1 script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "VictoryBg";
			script.Depth = 30;
			script.InYOffsetPos = 400;
			script.LastTime = 1.7f;

		yield return new WaitForSeconds(0.4f);
		
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(320 - magicX, 420 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "VictoryText";
			script.Depth = 34;
			script.InYOffsetPos = 200;
			script.LastTime = 1.3f;
		
		
		// The same seven Fish_1_pao points as the lose banner, spawned together with the centre
		// text 0.4 s in.
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(353 - magicX, 368 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(162 - magicX, 401 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(351 - magicX, 487 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(532 - magicX, 498 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(113 - magicX, 289 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(557 - magicX, 340 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(292 - magicX, 607 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "Fish_1_pao";
			script.Depth = 36;
			script.InYOffsetPos = -50;
			script.LastTime = 1.3f;
		
		yield return new WaitForSeconds(0.2f);
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(320 - magicX, 280 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "VictoryCongratulations";
			script.Depth = 33;
			script.InYOffsetPos = -80;
			script.LastTime = 1.1f;
		
		yield return new WaitForSeconds(0.1f);
		
		obj = GameObject.Instantiate(victorySpritePrefab) as GameObject;
			obj.transform.parent = _powerPanel.transform;
			obj.transform.localScale = new Vector3(0, 0, 0);
			obj.transform.localPosition = new Vector3(216 - magicX, 520 - magicY, -10);
			script = obj.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
			script.SpriteName = "VictoryFish";
			script.Depth = 33;
			script.InYOffsetPos = -60;
			script.LastTime = 1.0f;

		// The flag is cleared before StageVictory so waiters see the animation as done when the
		// victory view takes over.
		yield return new WaitForSeconds(2.3f);
		
		_victoryDialogAniming = false;
		GameView.GetInstance().StageVictory();
	}

	/// <summary>
	/// Converts remaining moves into splash bullets, at most 10 per call. Each pass decrements
	/// StageMoves before firing, e.g. 25 moves left yields 10 bullets and leaves 15, and 3 moves
	/// left yields 3 bullets. Bullets are 0.02 s apart, and the banner's moves display is refreshed
	/// after each wait. Background block flags are reset before the first shot.
	/// </summary>
	private IEnumerator FireSplashBullets ()
	{
		int i = 0;
		
		ResetBackgroundBlockFlags();
		
		
		while (StageManager.GetInstance().StageMoves > 0 && i < 10)
		{
			StageManager.GetInstance().StageMoves--;
			
			int xx,yy;
			GameObject tempTarget = GetARandomFruit(out xx, out yy);
			
			GameCube cubeScript = tempTarget.GetComponent(typeof(GameCube)) as GameCube;
			
			GameObject obj = GameObject.Instantiate(splashBulletPrefab) as GameObject;
			obj.transform.parent = _gamePanel.transform;
			obj.name = "SplashBullet";
			
			
			// The bullet starts at the world position of the top banner's moves object; only its
			// local z is then shifted by -10, keeping x and y.
			obj.transform.position = GameTopBannerView.GetInstance().targetMovesObj.transform.position;
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z - 10);
			
			obj.transform.localScale = new Vector3(1F, 1F, 1F);

			// The bullet is given the target cube's world position and script, and PowerFlag -2.
			SplashBulletScript bulletScript = obj.GetComponent(typeof(SplashBulletScript)) as SplashBulletScript;
			bulletScript.TargetPos = cubeScript.transform.position;
			bulletScript.PowerFlag = -2;
			bulletScript.CubeScript = cubeScript;
			
			MusicManager.GetInstance().PlaySE(12, 100, 3);
			
			yield return new WaitForSeconds(0.02f);
			GameTopBannerView.GetInstance().UpdateMoves();
			
			i++;
	
		}
	}

	#region cube check logic
	public bool DestroyCubeCurrentFrameFlag
	{
	get { return destroyCubeCurrentFrameFlag; }
	set { destroyCubeCurrentFrameFlag = value; }
	}
	
	/// <summary>
	/// Scans every allCubes entry, skipping destroyed or null ones, and returns true if at least
	/// one is a power cube; an empty list gives false.
	/// </summary>
	private bool HavePowerFruits()
	{
		bool rtn = false;
		
		GameCube cubeScript;
		foreach (GameObject obj in allCubes)
		{
			if (obj == null)
			continue;
			
			cubeScript = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cubeScript.IsPowerCube())
			rtn = true;
		}	
		
		return rtn;
	}

	public int SplashBulletNum
	{
	get { return splashBulletNum; }
	set { splashBulletNum = value; }
	}
	
	/// <summary>
	/// The counter behind SplashBulletNum is maintained by whoever sets that property; any positive
	/// value counts as bullets in flight.
	/// </summary>
	private bool HaveSplashBulletFlying()
	{
		return SplashBulletNum > 0;
	}
	
	/// <summary>
	/// Walks the game panel's direct children rather than allCubes, so children without a GameCube,
	/// such as splash bullets, are skipped. _superBombTargetPowerType is reset to -1 first. Each
	/// power cube is destroyed through DestroyMeBySuperPower(false). Returns true if at least one
	/// was triggered.
	/// </summary>
	private bool InvokeAllPowerCubes()
	{
		bool rtn = false;
		_superBombTargetPowerType = -1;
		GameCube cubeScript;
		foreach (Transform child in _gamePanel.transform)
		{
			cubeScript = child.GetComponent(typeof(GameCube)) as GameCube;
			if (cubeScript == null)
				continue;
			
			if (cubeScript.IsPowerCube())
			{
				rtn = true;
				
				cubeScript.DestroyMeBySuperPower(false);
   
			}
		}
		return rtn;	
	}
	#endregion

	#region animation logic

	/// <summary>
	/// True only while the splash phase is on and HavePowerSplashing also reports activity; outside
	/// the splash phase it never consults HavePowerSplashing.
	/// </summary>
	public bool SplashingCubes
	{
	get  {
		if (!_splashTime)
			return false;
		if (HavePowerSplashing())
			return true;
		
		return false;
		}
	}
	
	/// <summary>
	/// Transform.Find with a plain name checks direct children of the game panel only, and matches
	/// the "(Clone)" suffix Unity appends to instantiated copies. A trap bullet that was renamed or
	/// parented elsewhere is not seen.
	/// </summary>
	public bool TrapBulletFlying
	{
	get  {
		if (_gamePanel.transform.Find("cubeTrappedBullet(Clone)") != null)
			return true;
		
		return false;
		}
	}

	
	public bool Splashing
	{
	get { return _splashTime; }
	}
	
	#endregion

	#region Cube super power

	/// <summary>
	/// The incoming row is mirrored as 9 - r, so r = 2 scans row 7 and r = 9 scans row 0. An r
	/// above 9 gives a negative row and an out-of-range index. Every column of that row is checked,
	/// and each power cube found is sent to a random fruit.
	/// </summary>
	public void CheckPowerFruitFlyAgain(int r)
	{
		r = 9 - r;//0123456789 //9876543210
		for (int k = 0; k < colum; k++)
		{
			if (_cubeData[r, k] == null)
				continue;
			
			GameCube fruitScript = _cubeData[r, k].GetComponent(typeof(GameCube)) as GameCube;
			if (fruitScript.IsPowerCube())
				fruitScript.FruitPowerFlyToRandomFruit();
		}
	}

	/// <summary>
	/// A splash at one cell triggers both the row power and the column power at that same
	/// coordinate, row first.
	/// </summary>
	public void NotifySplashAt(int xCo, int yCo)
	{
		InvokeRowPowerAt(xCo, yCo);
		InvokeColumPowerAt(xCo, yCo);
	}
	#endregion

	#region targeting logic
	/// <summary>
	/// Random.Range on ints excludes the upper bound, so rows run from _currentWindowStartRow to
	/// _currentWindowStartRow + WINDOW_HEIGHT - 1 and columns from 0 to colum - 1. Up to 1000 draws
	/// may repeat cells. Empty cells, non-normal targets and cubes already marked PumpkinTarget are
	/// rejected. The fallback returns the first passing cube in allCubes order, which may lie
	/// outside the window.
	/// </summary>
	public GameObject GetARandomFruitForBeans(out int xCo, out int yCo)
	{
	GameCube cubeScript;
		
		bool targetOk = false;
		
		int trialNum = 0;
		xCo = yCo = 0;
		
		while (trialNum < 1000)
		{
			trialNum++;
			xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
			yCo = UnityEngine.Random.Range(0, colum);
			
			if (_cubeData[xCo, yCo] == null)
				continue;
			
			cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			if (cubeScript.IsNonNormalTargetCube())
				continue;
			
			if(cubeScript.PumpkinTarget)
				continue;
			
			targetOk = true;
			break;
		}
		
		//try travel to find a posible solution if we can't get via random
		if (targetOk == false)
		{
			foreach(GameObject obj in allCubes)
			{
				cubeScript = obj.GetComponent(typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonNormalTargetCube())
					continue;
				
				if(cubeScript.PumpkinTarget)
					continue;
				
				xCo = cubeScript.GetCOX();
				yCo = cubeScript.GetCOY();
				return obj;
			}
		}
		
		// When both passes fail, the result is null and xCo, yCo keep the last random draw, so
		// callers must check for null before using them.
		return targetOk ? _cubeData[xCo, yCo] : null;
	}
	
	/// <summary>
	/// Same sampling and fallback as the beans picker, but it rejects cubes already marked
	/// BallTargetd instead of PumpkinTarget.
	/// </summary>
	public GameObject GetARandomFruitForBall(out int xCo, out int yCo)
	{
		GameCube cubeScript;
		
		bool targetOk = false;
		
		int trialNum = 0;
		xCo = yCo = 0;
		
		while (trialNum < 1000)
		{
			trialNum++;
			xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
			yCo = UnityEngine.Random.Range(0, colum);
			
			if (_cubeData[xCo, yCo] == null)
				continue;
			
			cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			if (cubeScript.IsNonNormalTargetCube())
				continue;
			
			if(cubeScript.BallTargetd)
				continue;
			
			targetOk = true;
			break;
		}
		
		//try travel to find a posible solution if we can't get via random
		if (targetOk == false)
		{
			foreach(GameObject obj in allCubes)
			{
				cubeScript = obj.GetComponent(typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonNormalTargetCube())
					continue;
				
				if(cubeScript.BallTargetd)
					continue;
				
				xCo = cubeScript.GetCOX();
				yCo = cubeScript.GetCOY();
				return obj;
			}
		}
		
		return targetOk ? _cubeData[xCo, yCo] : null;
	}
	
	/// <summary>
	/// Filters only on IsNonNormalTargetCube, with no already-targeted check, so repeated calls can
	/// return the same cube. On success it returns the sampled cube directly.
	/// </summary>
	public GameObject GetARandomFruitForEggy(out int xCo, out int yCo)
	{
	GameCube cubeScript;
	bool targetOk = false;
	
	int trialNum = 0;
	xCo = yCo = 0;
	
	while (trialNum < 1000)
	{
		trialNum++;
		xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
		yCo = UnityEngine.Random.Range(0, colum);
		
		if (_cubeData[xCo, yCo] == null)
			continue;
		
		cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		
		if (cubeScript.IsNonNormalTargetCube())
			continue;

			targetOk = true;
			break;
		}
	
	//try travel to find a posible solution if we can't get via random
	if (targetOk == false)
	{
		foreach (GameObject obj in allCubes)
		{
			cubeScript = obj.GetComponent(typeof(GameCube)) as GameCube;

			if (cubeScript.IsNonNormalTargetCube())
				continue;			

			xCo = cubeScript.GetCOX();
			yCo = cubeScript.GetCOY();
			return obj;
		}
	}
	else
	{
			
		return _cubeData[xCo, yCo];
	}		
	
	return null;
}
	
	
	
	/// <summary>
	/// Returns the background block at the chosen cell, not the cube. Random draws reject cells
	/// that already have mud or a single wall, empty cells, and cubes for which IsNonMudTargetCube
	/// is true. The fallback returns the block under the first allCubes entry passing
	/// IsNonMudTargetCube.
	/// </summary>
	public GameObject GetARandomBlockForMud(out int xCo, out int yCo)
	{
		GameCube cubeScript;
		
		bool targetOk = false;
		
		int trialNum = 0;
		xCo = yCo = 0;
		
		while (trialNum < 1000)
		{
			trialNum++;
			xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
			yCo = UnityEngine.Random.Range(0, colum);
			
			bool haveMud = StageManager.GetInstance().BackgroundMudAll(xCo, yCo);
			bool haveFence = StageManager.GetInstance().BackgroundWallSingle(xCo, yCo);
			
			if (haveMud || haveFence)
				continue;
			
			
			if (_cubeData[xCo, yCo] == null)
				continue;
			
			cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			
			if (cubeScript.IsNonMudTargetCube())
				continue;
			
			targetOk = true;
			break;
		}
		
		//try travel to find a posible solution if we can't get via random
		if (targetOk == false)
		{
			foreach(GameObject obj in allCubes)
			{
				cubeScript = obj.GetComponent(typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonMudTargetCube())
					continue;
				
				xCo = cubeScript.GetCOX();
				yCo = cubeScript.GetCOY();
				
				return _backgroundBlock[xCo, yCo];
			}
		}
		else
		{
			return _backgroundBlock[xCo, yCo];
		}		
		
		return null;
	}


	/// <summary>
	/// Same scheme as the mud picker, with BackgroundFramePaoAll taking the place of the mud check.
	/// It keeps the same IsNonMudTargetCube cube filter and returns the background block rather
	/// than the cube.
	/// </summary>
	public GameObject GetARandomBlockForPao(out int xCo, out int yCo)
	{
		GameCube cubeScript;
		
		bool targetOk = false;
		
		int trialNum = 0;
		xCo = yCo = 0;
		
		while (trialNum < 1000)
		{
			trialNum++;
			xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
			yCo = UnityEngine.Random.Range(0, colum);
			
			bool havePao = StageManager.GetInstance().BackgroundFramePaoAll(xCo, yCo);
			bool haveFence = StageManager.GetInstance().BackgroundWallSingle(xCo, yCo);
			
			if (havePao || haveFence)
				continue;
			
			
			if (_cubeData[xCo, yCo] == null)
				continue;
			
			cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			
			if (cubeScript.IsNonMudTargetCube())
				continue;
			
			targetOk = true;
			break;
		}
		
		//try travel to find a posible solution if we can't get via random
		if (targetOk == false)
		{
			foreach(GameObject obj in allCubes)
			{
				cubeScript = obj.GetComponent(typeof(GameCube)) as GameCube;
				if (cubeScript.IsNonMudTargetCube())
					continue;
				
				xCo = cubeScript.GetCOX();
				yCo = cubeScript.GetCOY();
				
				return _backgroundBlock[xCo, yCo];
			}
		}
		else
		{
			return _backgroundBlock[xCo, yCo];
		}		
		return null;
	}


	#endregion

}
