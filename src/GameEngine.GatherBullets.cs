using System;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Launches one egg projectile from tile (xCo, yCo) toward a randomly chosen fruit tile.
	/// FlyingBeansNum counts projectiles in flight, so it rises only when a projectile is actually
	/// created.
	/// </summary>
	public void GrowOneEggyRandom(int xCo, int yCo)
	{
		// The loop body runs exactly once. The loop lets continue drop the launch when the chosen
		// cell has no cube script, so nothing is created and the counter stays unchanged.
		for (int i = 0; i < 1; i++) {
			int xCoor, yCoor;
			GetARandomFruitForEggy (out xCoor, out yCoor);
			if (cubesScriptReflection[xCoor, yCoor] == null) {
				continue;
			}
			GameObject bulletEggy = Instantiate (eggyBulletPrefab) as GameObject;
			bulletEggy.transform.parent = _gamePanel.transform;
			// The projectile starts at the source tile, not the target. The target is handed to
			// the script below.
			bulletEggy.transform.localPosition = GetCubePosition (xCo, yCo); 
			// Offsets local z by -10 so the projectile does not share the tile's depth plane.
			bulletEggy.transform.localPosition = new Vector3(
				bulletEggy.transform.localPosition.x,
				bulletEggy.transform.localPosition.y,
				bulletEggy.transform.localPosition.z - 10
			);
			EggyBulletScript eScript = bulletEggy.GetComponent(typeof(EggyBulletScript)) as EggyBulletScript;
			eScript.SetBulletType (760);
			eScript.SetTargetCube (cubesScriptReflection [xCoor, yCoor]);
			// Each launched projectile adds one here, and this runs only after the projectile
			// exists.
			GameEngine.GetInstance().FlyingBeansNum++;
		}
	}

	/// <summary>
	/// Spawns count candy icons from the cleared tile at world position cubePos, each flying to the
	/// banner slot for the candy goal. Returns with no effect when the stage has no candy goal. A
	/// count of zero or less creates nothing.
	/// </summary>
	public void BirthCandyRandom(int xCo, int yCo, Vector3 cubePos, int count, int cType)
	{
		if (!StageManager.GetInstance ().IsGatherCandy()) {
			return;
		}
		for (int i = 0; i < count; i++){
			GameObject candyBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
			// Parented one level above _gamePanel, unlike the egg projectile, which sits inside
			// the panel.
			candyBullet.transform.parent = _gamePanel.transform.parent;
			candyBullet.name = "GatherCandyBullet";
			// Order matters. Setting the world position first makes Unity convert cubePos into the
			// new parent's space, and the z offset is then applied to that local result.
			candyBullet.transform.position = cubePos;

			candyBullet.transform.localPosition = new Vector3(
				candyBullet.transform.localPosition.x, 
				candyBullet.transform.localPosition.y, 
				candyBullet.transform.localPosition.z - 10
				);
			// Assigning a parent keeps the world scale, so the local scale is forced back to 1
			// here.
			candyBullet.transform.localScale = new Vector3(1f, 1f, 1f);
			GatherCandyBulletScript cScript = candyBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
			// Slots are checked from 1 to 4 and the first one holding this goal wins. If none
			// matches, targetTransform keeps the prefab's value.
			if (StageManager.GetInstance().GetGatherType(1) == 716)
			{
				cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
			} else if (StageManager.GetInstance().GetGatherType(2) == 716)
			{
				cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
			} else if (StageManager.GetInstance().GetGatherType(3) == 716)
			{
				cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
			} else if (StageManager.GetInstance().GetGatherType(4) == 716)
			{
				cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
			}
			// Tells the bullet which goal it counts toward. It is the same code that was matched
			// against the slots above.
			cScript.cubeType = 716;
			// Column decides LeftFlag: x below 4 gives false, x above 4 gives true, and x equal to
			// 4 picks either one at random.
			if(xCo < 4)
			{
				cScript.LeftFlag = false;
			} else {
				if (xCo == 4) {
					// Integer Random.Range excludes its upper bound, so this yields 1 or 2 and the
					// flag is true half the time.
					cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
				} else {
					cScript.LeftFlag = true;
				}
			}
			
			// The prefab needs a child named "s" with a UISprite. Otherwise Find or the cast
			// returns null and the next line throws.
			UISprite dirSprite = (candyBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
			// For example, cType 3 gives the sprite "CandyBullet3".
			dirSprite.spriteName = "CandyBullet" + cType.ToString();
			// The sprite's draw order among NGUI widgets.
			dirSprite.depth = 150;
		}
	}

	/// <summary>
	/// Single hat icon, built the same way as a candy icon. Returns with no effect when hats are
	/// not a goal.
	/// </summary>
	public void BirthAHatRandom(int xCo, int yCo, Vector3 cubePos, int cType)
	{
		if (!StageManager.GetInstance ().IsGatherHat()) {
			return;
		}
		GameObject hatBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		hatBullet.transform.parent = _gamePanel.transform.parent;
		hatBullet.name = "GatherHatBullet";
		hatBullet.transform.position = cubePos;
		hatBullet.transform.localPosition = new Vector3(
			hatBullet.transform.localPosition.x, 
			hatBullet.transform.localPosition.y, 
			hatBullet.transform.localPosition.z - 10
			);
		hatBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = hatBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		if (StageManager.GetInstance().GetGatherType(1) == 752)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 752)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 752)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 752)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 752;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		
		UISprite dirSprite = (hatBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		// cType 0 selects the universal hat sprite. Any other value, e.g. 5, gives
		// "CubeHat_5Gather".
		if (cType == 0)
		{
			dirSprite.spriteName = "CubeHat_universal_Gather";
		}else {
			dirSprite.spriteName = "CubeHat_" + cType.ToString() + "Gather";
		}
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One bowling icon, flying to the first banner slot whose goal matches. Returns with no effect
	/// when bowling is not a goal.
	/// </summary>
	public void BirthABowlingRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherBowling()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherBowlingBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// Same slot search as the candy version, with the bowling code in place of the candy one.
		if (StageManager.GetInstance().GetGatherType(1) == 765)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 765)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 765)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 765)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 765;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = "CubeBowling-Gather";
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One pan icon, built the same way. Returns with no effect when pans are not a goal.
	/// </summary>
	public void BirthAPanRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherPan()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "CubePanGather";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 769)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 769)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 769)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 769)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 769;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = "CubePanGather";
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One bear icon, built the same way. Returns with no effect when bears are not a goal.
	/// </summary>
	public void BirthABearRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherBear()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "CubePanGather";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 773)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 773)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 773)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 773)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 773;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = "CubeBearGather";
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One windmill icon, built the same way. Returns with no effect when windmills are not a goal.
	/// </summary>
	public void BirthAWindmillRandom(int xCo, int yCo, Vector3 cubePos, int cType)
	{
		if (!StageManager.GetInstance ().IsGatherWindmill()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherWindmillBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 759)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 759)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 759)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 759)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 759;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = "CubeWindmill-full";
		dirSprite.depth = 150;
	}

	/// <summary>
	/// Piggy differs from most of these methods: when piggies are not a goal, the destroy effect
	/// plays at cubePos instead, so the clear still shows something.
	/// </summary>
	public void BirthAPiggyBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherPiggy()) {
			// Only the effect plays here. No bullet is created and no banner slot is targeted.
			PlayPiggyDestroyEffect(cubePos);
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherPiggyBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 747)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 747)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 747)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 747)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 747;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = "CubePiggyGather";
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One spread-ice icon. Returns with no effect when spread ice is not a goal.
	/// </summary>
	public void BirthASpreadIceBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherSpreadIce()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherSpreadIceBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 787)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 787)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 787)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 787)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 787;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = "CubeSpreadIce";
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One foam icon. cubeType selects only the sprite; the bullet's own cubeType is always the
	/// foam goal code.
	/// </summary>
	public void BirthAFoamBulletRandom(int xCo, int yCo, Vector3 cubePos, int cubeType)
	{
		if (!StageManager.GetInstance ().IsGatherFoam()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherFoamBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 666)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 666)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 666)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 666)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 666;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		// cubeType 0 selects the normal foam sprite. Any other value, e.g. 2, gives
		// "CubeFoam_2_1".
		if (cubeType == 0) {
			dirSprite.spriteName = ("CubeFoam_normal_1");
		} else {
			dirSprite.spriteName = ("CubeFoam_" + cubeType + "_1");
		}
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One fixed-foam icon. It is counted under its own goal code, separate from plain foam.
	/// </summary>
	public void BirthAFoamFixBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherFoamFix()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherFoamFixBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 702)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 702)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 702)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 702)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 702;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = ("CubeFoam_Fix");
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One super-block icon. Returns with no effect when super blocks are not a goal.
	/// </summary>
	public void BirthASuperBlockBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherSuperBlock()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherSuperBlockBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 663)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 663)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 663)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 663)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 663;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = ("CubeSuperPower");
		dirSprite.depth = 150;
	}

	/// <summary>
	/// One bomb icon. Returns with no effect when this bomb is not a goal.
	/// </summary>
	public void BirthABomb5BulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherBomb5()) {
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherBomb5Bullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 786)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 786)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 786)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 786)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 786;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = ("CubePowerBomb5");
		dirSprite.depth = 150;
	}

	/// <summary>
	/// Like the piggy method: when UFOs are not a goal, the destroy effect plays at cubePos in
	/// place of the flying icon.
	/// </summary>
	public void BirthAUFOBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherUFO()) {
			// Only the effect plays here. No bullet is created.
			PlayUFODestroyEffect(cubePos);
			return;
		}
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherUFOBullet";
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		if (StageManager.GetInstance().GetGatherType(1) == 751)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
		} else if (StageManager.GetInstance().GetGatherType(2) == 751)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
		} else if (StageManager.GetInstance().GetGatherType(3) == 751)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
		} else if (StageManager.GetInstance().GetGatherType(4) == 751)
		{
			cScript.targetTransform = GameTopBannerView.GetInstance()._gatherFruit4.transform;
		}
		cScript.cubeType = 751;
		if(xCo < 4)
		{
			cScript.LeftFlag = false;
		} else {
			if (xCo == 4) {
				cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
			} else {
				cScript.LeftFlag = true;
			}
		}
		UISprite dirSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		dirSprite.spriteName = ("CubeUFOGather");
		dirSprite.depth = 150;
	}
}
