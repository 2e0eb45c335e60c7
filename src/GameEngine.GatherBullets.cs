/*
 * Spawns the flying bullet objects that start from a board cell. GrowOneEggyRandom sends one eggy
 * bullet from a source cell toward a randomly chosen cell that holds a cube script, and counts it
 * in FlyingBeansNum. Each Birth…Random method first asks StageManager whether the current stage
 * collects that item and returns early if not. Otherwise it clones gatherCandyBulletPrefab at the
 * cell and aims it at the top-banner slot whose gather type matches the item's cube-type code. It
 * then picks a side flag from the column, sets the item code, and sets the icon sprite on the
 * clone's child "s". The piggy and UFO variants play a destroy effect at the cell instead when
 * their item is not collected.
 */
using System;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Launches at most one eggy bullet from cell (xCo, yCo) toward another cell picked by
	/// GetARandomFruitForEggy. The bullet is parented directly to _gamePanel, unlike the gather
	/// bullets below, which go one level higher.
	/// </summary>
	public void GrowOneEggyRandom(int xCo, int yCo)
	{
		// The loop body runs exactly once, so continue acts as an early exit that skips spawning.
		for (int i = 0; i < 1; i++) {
			int xCoor, yCoor;
			// The chosen target cell is independent of the source cell passed in; only the target
			// is checked against cubesScriptReflection.
			GetARandomFruitForEggy (out xCoor, out yCoor);
			// When the picked cell has no cube script, nothing is instantiated and FlyingBeansNum
			// is left unchanged for this call.
			if (cubesScriptReflection[xCoor, yCoor] == null) {
				continue;
			}
			GameObject bulletEggy = Instantiate (eggyBulletPrefab) as GameObject;
			bulletEggy.transform.parent = _gamePanel.transform;
			// Starts the bullet at the source cube's local position; the next statement keeps x
			// and y and lowers z by 10. For example, a cube at (120, -40, 0) gives a bullet at
			// (120, -40, -10).
			bulletEggy.transform.localPosition = GetCubePosition (xCo, yCo); 
			bulletEggy.transform.localPosition = new Vector3(
				bulletEggy.transform.localPosition.x,
				bulletEggy.transform.localPosition.y,
				bulletEggy.transform.localPosition.z - 10
			);
			EggyBulletScript eScript = bulletEggy.GetComponent(typeof(EggyBulletScript)) as EggyBulletScript;
			// Passes the fixed type code 760 to the bullet; the target is set after it, from the
			// cell checked above.
			eScript.SetBulletType (760);
			eScript.SetTargetCube (cubesScriptReflection [xCoor, yCoor]);
			// Incremented through the static instance rather than this, and only after a bullet
			// was actually created, so the count matches spawned eggy bullets.
			GameEngine.GetInstance().FlyingBeansNum++;
		}
	}

	/// <summary>
	/// Spawns count candy bullets from the cell at world position cubePos, all aimed at the banner
	/// slot for cube-type code 716. With count 0 or negative the loop never runs; the stage check
	/// still happens first.
	/// </summary>
	public void BirthCandyRandom(int xCo, int yCo, Vector3 cubePos, int count, int cType)
	{
		// Without a candy gather goal on this stage, no bullets are made and nothing else happens.
		if (!StageManager.GetInstance ().IsGatherCandy()) {
			return;
		}
		for (int i = 0; i < count; i++){
			GameObject candyBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
			// Parented to the panel's parent so the bullet is not inside the board panel while it
			// flies.
			candyBullet.transform.parent = _gamePanel.transform.parent;
			candyBullet.name = "GatherCandyBullet";
			// World position is assigned after parenting, so Unity derives the local position
			// relative to the new parent; the following statement then lowers only the local z by
			// 10.
			candyBullet.transform.position = cubePos;

			candyBullet.transform.localPosition = new Vector3(
				candyBullet.transform.localPosition.x, 
				candyBullet.transform.localPosition.y, 
				candyBullet.transform.localPosition.z - 10
				);
			// Scale is reset to one after reparenting, so the clone's local scale is exactly (1,
			// 1, 1).
			candyBullet.transform.localScale = new Vector3(1f, 1f, 1f);
			GatherCandyBulletScript cScript = candyBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
			// Slots are checked in order 1 to 4 and the first whose gather type is 716 wins. If no
			// slot matches, targetTransform is not assigned here and keeps whatever value the
			// prefab's script already had.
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
			cScript.cubeType = 716;
			// Side rule by column: xCo 0 to 3 gives false, xCo 5 and above gives true, and xCo 4
			// is decided at random. For example, xCo 2 gives false and xCo 6 gives true.
			if(xCo < 4)
			{
				cScript.LeftFlag = false;
			} else {
				if (xCo == 4) {
					// The integer overload of Random.Range excludes its upper bound, so this
					// yields 1 or 2 with even odds. Inside the loop each candy draws on its own,
					// so a batch from column 4 can split between both sides.
					cScript.LeftFlag = (UnityEngine.Random.Range (1, 3) == 1);
				} else {
					cScript.LeftFlag = true;
				}
			}
			
			// Relies on the prefab having a child named "s" with a UISprite; Transform.Find
			// returns null when no such child exists, and the chained GetComponent call would then
			// throw.
			UISprite iconSprite = (candyBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
			// The sprite name is built from the candy kind, e.g. cType 3 gives "CandyBullet3".
			iconSprite.spriteName = "CandyBullet" + cType.ToString();
			// The sprite's draw order among NGUI widgets.
			iconSprite.depth = 150;
		}
	}

	/// <summary>
	/// Spawns one hat bullet aimed at the banner slot for code 752, using the same prefab,
	/// placement, slot search and side rule as the candy bullets.
	/// </summary>
	public void BirthAHatRandom(int xCo, int yCo, Vector3 cubePos, int cType)
	{
		// Returns without any effect when hats are not a gather goal.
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
		// First of slots 1 to 4 with gather type 752; if none matches, targetTransform is left as
		// the prefab set it.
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
		// Column 4 picks a side at random; columns left of it give false and columns right of it
		// give true.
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
		
		UISprite iconSprite = (hatBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		// cType 0 selects the universal hat icon; any other value is inserted between fixed parts,
		// e.g. cType 5 gives "CubeHat_5Gather" with no underscore before "Gather".
		if (cType == 0)
		{
			iconSprite.spriteName = "CubeHat_universal_Gather";
		}else {
			iconSprite.spriteName = "CubeHat_" + cType.ToString() + "Gather";
		}
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one bowling bullet for code 765 with a fixed icon; the cell coordinates only affect
	/// the side flag.
	/// </summary>
	public void BirthABowlingRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherBowling()) {
			return;
		}
		// Shares gatherCandyBulletPrefab with the candy bullet; only the name, target slot, type
		// code and sprite differ.
		GameObject bowlingBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bowlingBullet.transform.parent = _gamePanel.transform.parent;
		bowlingBullet.name = "GatherBowlingBullet";
		// As in the candy case, the world position is applied after parenting and then only the
		// local z is lowered by 10.
		bowlingBullet.transform.position = cubePos;
		bowlingBullet.transform.localPosition = new Vector3(
			bowlingBullet.transform.localPosition.x, 
			bowlingBullet.transform.localPosition.y, 
			bowlingBullet.transform.localPosition.z - 10
			);
		bowlingBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bowlingBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 765 receives the bullet.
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
		// Same side rule as the other gather bullets, with column 4 as the random split.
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
		UISprite iconSprite = (bowlingBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = "CubeBowling-Gather";
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one pan bullet for code 769; the GameObject name and the sprite name are the same
	/// string.
	/// </summary>
	public void BirthAPanRandom(int xCo, int yCo, Vector3 cubePos)
	{
		// Returns without any effect when pans are not a gather goal.
		if (!StageManager.GetInstance ().IsGatherPan()) {
			return;
		}
		GameObject panBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		panBullet.transform.parent = _gamePanel.transform.parent;
		panBullet.name = "CubePanGather";
		panBullet.transform.position = cubePos;
		panBullet.transform.localPosition = new Vector3(
			panBullet.transform.localPosition.x, 
			panBullet.transform.localPosition.y, 
			panBullet.transform.localPosition.z - 10
			);
		panBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = panBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 769; with no match targetTransform is not
		// assigned here.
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
		// Columns below 4 give false, above 4 give true, and 4 is a coin flip.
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
		UISprite iconSprite = (panBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = "CubePanGather";
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one bear bullet for code 773 with a fixed icon, following the same steps as the pan
	/// bullet.
	/// </summary>
	public void BirthABearRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherBear()) {
			return;
		}
		GameObject bearBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bearBullet.transform.parent = _gamePanel.transform.parent;
		bearBullet.name = "CubePanGather";
		bearBullet.transform.position = cubePos;
		bearBullet.transform.localPosition = new Vector3(
			bearBullet.transform.localPosition.x, 
			bearBullet.transform.localPosition.y, 
			bearBullet.transform.localPosition.z - 10
			);
		bearBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bearBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 773 receives the bullet.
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
		// Same column-based side rule; column 4 draws 1 or 2 from Random.Range.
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
		UISprite iconSprite = (bearBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = "CubeBearGather";
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one windmill bullet for code 759; the icon name is fixed.
	/// </summary>
	public void BirthAWindmillRandom(int xCo, int yCo, Vector3 cubePos, int cType)
	{
		if (!StageManager.GetInstance ().IsGatherWindmill()) {
			return;
		}
		GameObject windmillBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		windmillBullet.transform.parent = _gamePanel.transform.parent;
		windmillBullet.name = "GatherWindmillBullet";
		windmillBullet.transform.position = cubePos;
		windmillBullet.transform.localPosition = new Vector3(
			windmillBullet.transform.localPosition.x, 
			windmillBullet.transform.localPosition.y, 
			windmillBullet.transform.localPosition.z - 10
			);
		windmillBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = windmillBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 759 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		
		UISprite iconSprite = (windmillBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = "CubeWindmill-full";
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one piggy bullet for code 747. This method differs from the others on the non-gather
	/// path, where it plays an effect at the cell instead of doing nothing.
	/// </summary>
	public void BirthAPiggyBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		// When piggies are not collected, the destroy effect is played at cubePos and no bullet is
		// created, so callers get a visible result either way.
		if (!StageManager.GetInstance ().IsGatherPiggy()) {
			PlayPiggyDestroyEffect(cubePos);
			return;
		}
		GameObject piggyBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		piggyBullet.transform.parent = _gamePanel.transform.parent;
		piggyBullet.name = "GatherPiggyBullet";
		piggyBullet.transform.position = cubePos;
		piggyBullet.transform.localPosition = new Vector3(
			piggyBullet.transform.localPosition.x, 
			piggyBullet.transform.localPosition.y, 
			piggyBullet.transform.localPosition.z - 10
			);
		piggyBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = piggyBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 747 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		UISprite iconSprite = (piggyBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = "CubePiggyGather";
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one spread-ice bullet for code 787 with the fixed "CubeSpreadIce" icon.
	/// </summary>
	public void BirthASpreadIceBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherSpreadIce()) {
			return;
		}
		GameObject spreadIceBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		spreadIceBullet.transform.parent = _gamePanel.transform.parent;
		spreadIceBullet.name = "GatherSpreadIceBullet";
		spreadIceBullet.transform.position = cubePos;
		spreadIceBullet.transform.localPosition = new Vector3(
			spreadIceBullet.transform.localPosition.x, 
			spreadIceBullet.transform.localPosition.y, 
			spreadIceBullet.transform.localPosition.z - 10
			);
		spreadIceBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = spreadIceBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 787 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		UISprite iconSprite = (spreadIceBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = "CubeSpreadIce";
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one foam bullet. The cubeType parameter only picks the icon, while the bullet's own
	/// cubeType is always set to 666.
	/// </summary>
	public void BirthAFoamBulletRandom(int xCo, int yCo, Vector3 cubePos, int cubeType)
	{
		if (!StageManager.GetInstance ().IsGatherFoam()) {
			return;
		}
		GameObject foamBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		foamBullet.transform.parent = _gamePanel.transform.parent;
		foamBullet.name = "GatherFoamBullet";
		foamBullet.transform.position = cubePos;
		foamBullet.transform.localPosition = new Vector3(
			foamBullet.transform.localPosition.x, 
			foamBullet.transform.localPosition.y, 
			foamBullet.transform.localPosition.z - 10
			);
		foamBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = foamBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 666 receives the bullet.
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
		// Written from the constant, not from the parameter, so every foam bullet reports code 666
		// whatever foam kind it came from.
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
		UISprite iconSprite = (foamBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		// cubeType 0 gives the "CubeFoam_normal_1" icon; any other value is inserted between fixed
		// parts, e.g. 2 gives "CubeFoam_2_1".
		if (cubeType == 0) {
			iconSprite.spriteName = ("CubeFoam_normal_1");
		} else {
			iconSprite.spriteName = ("CubeFoam_" + cubeType + "_1");
		}
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one fixed-foam bullet for code 702 with the "CubeFoam_Fix" icon.
	/// </summary>
	public void BirthAFoamFixBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherFoamFix()) {
			return;
		}
		GameObject foamFixBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		foamFixBullet.transform.parent = _gamePanel.transform.parent;
		foamFixBullet.name = "GatherFoamFixBullet";
		foamFixBullet.transform.position = cubePos;
		foamFixBullet.transform.localPosition = new Vector3(
			foamFixBullet.transform.localPosition.x, 
			foamFixBullet.transform.localPosition.y, 
			foamFixBullet.transform.localPosition.z - 10
			);
		foamFixBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = foamFixBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 702 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		UISprite iconSprite = (foamFixBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = ("CubeFoam_Fix");
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one super-block bullet for code 663 with the "CubeSuperPower" icon.
	/// </summary>
	public void BirthASuperBlockBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherSuperBlock()) {
			return;
		}
		GameObject superBlockBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		superBlockBullet.transform.parent = _gamePanel.transform.parent;
		superBlockBullet.name = "GatherSuperBlockBullet";
		superBlockBullet.transform.position = cubePos;
		superBlockBullet.transform.localPosition = new Vector3(
			superBlockBullet.transform.localPosition.x, 
			superBlockBullet.transform.localPosition.y, 
			superBlockBullet.transform.localPosition.z - 10
			);
		superBlockBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = superBlockBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 663 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		UISprite iconSprite = (superBlockBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = ("CubeSuperPower");
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one bomb5 bullet for code 786 with the "CubePowerBomb5" icon.
	/// </summary>
	public void BirthABomb5BulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherBomb5()) {
			return;
		}
		GameObject bomb5Bullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		bomb5Bullet.transform.parent = _gamePanel.transform.parent;
		bomb5Bullet.name = "GatherBomb5Bullet";
		bomb5Bullet.transform.position = cubePos;
		bomb5Bullet.transform.localPosition = new Vector3(
			bomb5Bullet.transform.localPosition.x, 
			bomb5Bullet.transform.localPosition.y, 
			bomb5Bullet.transform.localPosition.z - 10
			);
		bomb5Bullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = bomb5Bullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 786 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		UISprite iconSprite = (bomb5Bullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = ("CubePowerBomb5");
		iconSprite.depth = 150;
	}

	/// <summary>
	/// Spawns one UFO bullet for code 751. Like the piggy variant, it plays an effect at the cell
	/// when UFOs are not collected.
	/// </summary>
	public void BirthAUFOBulletRandom(int xCo, int yCo, Vector3 cubePos)
	{
		// The non-gather branch calls PlayUFODestroyEffect with the same cubePos the bullet would
		// have started from, then returns before any cloning.
		if (!StageManager.GetInstance ().IsGatherUFO()) {
			PlayUFODestroyEffect(cubePos);
			return;
		}
		GameObject ufoBullet = Instantiate(gatherCandyBulletPrefab) as GameObject;
		ufoBullet.transform.parent = _gamePanel.transform.parent;
		ufoBullet.name = "GatherUFOBullet";
		ufoBullet.transform.position = cubePos;
		ufoBullet.transform.localPosition = new Vector3(
			ufoBullet.transform.localPosition.x, 
			ufoBullet.transform.localPosition.y, 
			ufoBullet.transform.localPosition.z - 10
			);
		ufoBullet.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherCandyBulletScript cScript = ufoBullet.GetComponent(typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
		
		// First of slots 1 to 4 with gather type 751 receives the bullet.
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
		// Same column-based side rule, random only at column 4.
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
		// The icon is taken from the child "s", as in every other gather bullet here.
		UISprite iconSprite = (ufoBullet.transform.Find ("s").GetComponent(typeof(UISprite)) as UISprite);
		iconSprite.spriteName = ("CubeUFOGather");
		iconSprite.depth = 150;
	}
}
