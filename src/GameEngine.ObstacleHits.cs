/*
 * Spawns flying collection bullets, sends honey bullets to random cells, resolves hits on obstacle
 * cubes at a board coordinate, and plays downgrade effects. Most *WithTarget methods find the cube
 * in one of two ways, picked by _userCubesReflection. When it is false they scan allCubes for a
 * cube whose previous coordinates match. When it is true they bounds-check the coordinate and read
 * cubesTypeReflection and cubesScriptReflection directly. A matching cube is handed to
 * DestroyMeByPower, or DestroyMeWindmill for windmills. Gather bullets are counted through two
 * shared counters, and HaveGatherBulletFlying reads them both.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{

	/// <summary>
	/// Creates one gather bullet for cube type 763 at the hit cube's world position, only when the
	/// stage is collecting that type; otherwise returns before instantiating anything.
	/// </summary>
	public void BirthAEggyBulletRandom (int xCo, int yCo, Vector3 cubePos)
	{
		if (!StageManager.GetInstance ().IsGatherEggy ()) {
			return;
		}

		GameObject bulletObj = Instantiate (gatherCandyBulletPrefab) as GameObject;
		// The bullet is parented to the panel's parent rather than the panel, unlike the honey
		// bullet below.
		bulletObj.transform.parent =_gamePanel.transform.parent;
		bulletObj.name = "GatherEggyBullet";
		// The world position is set first, then only the local z is changed. The bullet keeps the
		// cube's on-screen x and y and is shifted 10 units in local depth.
		bulletObj.transform.position = cubePos;
		bulletObj.transform.localPosition = new Vector3 (bulletObj.transform.localPosition.x, bulletObj.transform.localPosition.y,
			bulletObj.transform.localPosition.z - 10);
		// In Unity, assigning transform.parent keeps the world scale, so localScale is reset to 1
		// to match the new parent's scale.
		bulletObj.transform.localScale = new Vector3 (1, 1, 1); 

		GatherCandyBulletScript bulletComponent = bulletObj.GetComponent (typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;

		// Picks the first of the four banner slots whose gather type is 763. If slots 2 and 4 both
		// gather it, slot 2 is used. If none matches, targetTransform keeps the prefab's value.
		if (StageManager.GetInstance ().GetGatherType (1) == 763) {
			bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit1.transform;
		} else if (StageManager.GetInstance ().GetGatherType (2) == 763) {
			bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit2.transform;
		} else if (StageManager.GetInstance ().GetGatherType (3) == 763) {
			bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit3.transform;
		} else if (StageManager.GetInstance ().GetGatherType (4) == 763) {
			bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit4.transform;
		}

		bulletComponent.cubeType = 763;
		// Sets the side from the column. Columns 0 to 3 give false and 5 and up give true. Column
		// 4 uses an integer Random.Range(1, 3), which returns 1 or 2 (upper bound exclusive), so
		// each side has an even chance.
		if (xCo < 4) {
			bulletComponent.LeftFlag = false;
		} else if (xCo == 4) {
			bulletComponent.LeftFlag = (Random.Range (1, 3) == 1);
		} else {
			bulletComponent.LeftFlag = true;
		}

		// Relies on the prefab having a child named "s" carrying a UISprite; a missing child would
		// throw here.
		UISprite sprite = bulletObj.transform.Find ("s").GetComponent (typeof(UISprite)) as UISprite;
		sprite.spriteName = "CubeEggy-4";
		sprite.MakePixelPerfect ();
		sprite.depth = 150;
	}

	/// <summary>
	/// Launches count bullets of type 745 from the same cell, all started at cubePos. When the
	/// stage does not gather balls, the destroy effect plays instead and no bullet is made.
	/// </summary>
	public void BirthBallBulletRandom (int xCo, int yCo, Vector3 cubePos, int count, int cType)
	{
		if (!StageManager.GetInstance ().IsGatherBall ()) {
			PlayBallDestroyEffect(cubePos);
			return;
		}

		// A count of zero or less spawns nothing, and no effect plays on that path either.
		for (int c = 0; c < count; c++) {
			GameObject bulletObj = Instantiate (gatherCandyBulletPrefab) as GameObject;
			bulletObj.transform.parent =_gamePanel.transform.parent;
			bulletObj.name = "GatherBallBullet";
			bulletObj.transform.position = cubePos;
			bulletObj.transform.localPosition = new Vector3 (bulletObj.transform.localPosition.x, bulletObj.transform.localPosition.y,
				bulletObj.transform.localPosition.z - 10);
			bulletObj.transform.localScale = new Vector3 (1, 1, 1); 

			GatherCandyBulletScript bulletComponent = bulletObj.GetComponent (typeof(GatherCandyBulletScript)) as GatherCandyBulletScript;
			if (StageManager.GetInstance ().GetGatherType (1) == 745) {
				bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit1.transform;
			} else if (StageManager.GetInstance ().GetGatherType (2) == 745) {
				bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit2.transform;
			} else if (StageManager.GetInstance ().GetGatherType (3) == 745) {
				bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit3.transform;
			} else if (StageManager.GetInstance ().GetGatherType (4) == 745) {
				bulletComponent.targetTransform = GameTopBannerView.GetInstance ()._gatherFruit4.transform;
			}
			bulletComponent.cubeType = 745;
			// Each bullet carries an Output of 1, so a call with count 3 creates three separate
			// bullets rather than one bullet worth 3.
			bulletComponent.Output = 1;
			// Same column rule as the eggy bullet: left half false, right half true, middle column
			// random.
			if (xCo < 4) {
				bulletComponent.LeftFlag = false;
			} else if (xCo == 4) {
				bulletComponent.LeftFlag = (Random.Range (1, 3) == 1);
			} else {
				bulletComponent.LeftFlag = true;
			}

			UISprite sprite = bulletObj.transform.Find ("s").GetComponent (typeof(UISprite)) as UISprite;
			// MakePixelPerfect is not called here, so the sprite keeps the size set in the prefab.
			sprite.spriteName = "CubeBallGather";
			sprite.depth = 150;
		}
	}

	/// <summary>
	/// Makes up to three attempts to send a honey bullet from cell (xCo, yCo) to a random target
	/// chosen by GetARandomFruitForHoney.
	/// </summary>
	public void GrowHoneyRandom (int xCo, int yCo)
	{
		int hCo;
		int vCo;

		for (int i = 0; i < 3; i++) {
			GetARandomFruitForHoney (out hCo, out vCo);
			// An attempt whose chosen cell has no cube script is skipped, so fewer than three
			// bullets may be launched.
			if (cubesScriptReflection [hCo, vCo] == null) {
				continue;
			}

			GameObject bulletObj = Instantiate (honeyBulletPrefab) as GameObject;
			// Unlike the gather bullets, this one is parented to the panel itself, so
			// GetCubePosition can be used directly as its local position.
			bulletObj.transform.parent = _gamePanel.transform;
			bulletObj.transform.localPosition = GetCubePosition (xCo, yCo);
			bulletObj.transform.localPosition = new Vector3 (bulletObj.transform.localPosition.x, bulletObj.transform.localPosition.y,
				bulletObj.transform.localPosition.z - 10);

			HoneyBulletScript bulletComponent = bulletObj.GetComponent (typeof(HoneyBulletScript)) as HoneyBulletScript;
			bulletComponent.SetBulletType (6);
			bulletComponent.SetTargetCube (cubesScriptReflection [hCo, vCo]);
			// Raised once per bullet actually launched, so the counter grows by 0 to 3 per call.
			GameEngine.GetInstance ().FlyingHoneyNum++;
		}
	}

	/// <summary>
	/// Destroys a pumpkin cube at (xCo, yCo). It acts only when _userCubesReflection is true; the
	/// other branch is empty.
	/// </summary>
	void GrowPumpkinWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
		} else {
			
			// xCo is bounded by row and yCo by colum. Out-of-range coordinates return quietly, so
			// callers can pass neighbours of edge cells without checking.
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			// A type of zero or less, or a missing script, means no cube occupies the cell, and
			// the hit is ignored.
			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsPumpkinCube ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Same lookup as the pumpkin case, matching honey pot cubes; it also acts only in the array
	/// branch.
	/// </summary>
	void GrowHoneyPotWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsHoneyPotCube ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Destroys a washer cube at (xCo, yCo) through whichever lookup _userCubesReflection selects.
	/// </summary>
	void GrowWasherWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			// The scan matches GetPrevX and GetPrevY and stops at the first match, so at most one
			// cube is destroyed per call.
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsWasherCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsWasherCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Same two-branch lookup as the washer, matching eggy cubes.
	/// </summary>
	void GrowEggyWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsEggyCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsEggyCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Same two-branch lookup, matching ball spot cubes.
	/// </summary>
	void GrowBallSpotWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsBallSpotCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsBallSpotCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Same two-branch lookup, matching eggy pot cubes.
	/// </summary>
	void GrowEggyPotWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsEggyPotCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsEggyPotCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Destroys a pan of the given cubeType. Its top, right and top-right parts forward the hit to
	/// the anchor cell. For example, a hit on a top-right part at (5, 3) recurses to (4, 2). The
	/// pan there is destroyed only if it is a pan of that cubeType.
	/// </summary>
	public void GrowPanWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				// Each redirect lowers xCo, yCo or both, so recursion moves toward smaller
				// coordinates. If the redirected cell holds no pan part, nothing happens.
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo) {
					if (script.IsPanTopCube ()) {
						GrowPanWithTarget (xCo - 1, yCo, cubeType);
						return;
					} else if (script.IsPanRightCube ()) {
						GrowPanWithTarget (xCo, yCo - 1, cubeType);
						return;
					} else if (script.IsPanTopRightCube ()) {
						GrowPanWithTarget (xCo - 1, yCo - 1, cubeType);
						return;
					} else if (script.IsPanCube () && script.IsPanOfCubeType (cubeType)) {
						// Pans pass true to DestroyMeByPower, as bowling and bear do, while the
						// other obstacles here pass false.
						script.DestroyMeByPower (true);
						return;
					}	
				}
			}

		} else {

			// In the array branch the bounds check also stops a redirect that would step past row
			// or column 0.
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsPanTopCube ()) {
					GrowPanWithTarget (xCo - 1, yCo, cubeType);
					return;
				} else if (script.IsPanRightCube ()) {
					GrowPanWithTarget (xCo, yCo - 1, cubeType);
					return;
				} else if (script.IsPanTopRightCube ()) {
					GrowPanWithTarget (xCo - 1, yCo - 1, cubeType);
					return;
				} else if (script.IsPanCube () && script.IsPanOfCubeType (cubeType)) {
					script.DestroyMeByPower (true);
					return;
				}	
			}
		} 
	}

	/// <summary>
	/// Destroys any bowling cube that IsBowlingCubeAll accepts at the cell, passing true to
	/// DestroyMeByPower.
	/// </summary>
	public void GrowBowlingWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo) {
					if (script.IsBowlingCubeAll ()) {
						script.DestroyMeByPower (true);
						return;
					}

				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsBowlingCubeAll ()) {
					script.DestroyMeByPower (true);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Same pattern as bowling, for cubes that IsBearCubeAll accepts.
	/// </summary>
	public void GrowBearWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo) {
					if (script.IsBearCubeAll ()) {
						script.DestroyMeByPower (true);
						return;
					}

				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsBearCubeAll ()) {
					script.DestroyMeByPower (true);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Destroys a flower only if it also matches cubeType, so a hit by another type leaves it
	/// standing.
	/// </summary>
	void GrowFlowerWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsFlowerCube () && script.IsFlowerOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsFlowerCube () && script.IsFlowerOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Always scans allCubes, whatever _userCubesReflection is, and destroys the first UFO cube
	/// whose previous coordinates match.
	/// </summary>
	void GrowUFOWithTarget (int xCo, int yCo)
	{
		GameCube script;
		foreach (GameObject o in allCubes) {
			script = o.GetComponent (typeof(GameCube)) as GameCube;
			if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsUFOCube()) {
				script.DestroyMeByPower (false);
				return;
			}
		}
	}

	/// <summary>
	/// Destroys a bug cube at the cell. The array branch checks only that one cell.
	/// </summary>
	void DestroyBugWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsBugCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsBugCube ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Targets a cube that is both a diamond and chained; an unchained diamond at the cell is left
	/// alone.
	/// </summary>
	void DestroyCloudKeyWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsDiamondCube ()
				    && script.IsChained ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsDiamondCube () && script.IsChained ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Matches only cube type 6 that is also cloud-chained, in either lookup branch.
	/// </summary>
	void DestroyCloudCube6WithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.GetCubeType () == 6
				    && script.IsCloudChained ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.GetCubeType () == 6 && script.IsCloudChained ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Destroys a musked cube unless it is a Musk3 or a DMusk; those two kinds are excluded in both
	/// branches.
	/// </summary>
	void DestroyMuskWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsMusked ()
				    && !script.IsMusk3 () && !script.IsDMusk ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsMusked () && !script.IsMusk3 () && !script.IsDMusk ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Always scans allCubes and destroys the first mushroom cube found at the previous
	/// coordinates.
	/// </summary>
	void DestroyMushroomWithTarget (int xCo, int yCo)
	{
		// no need to consider user 
		GameCube script;
		foreach (GameObject o in allCubes) {
			script = o.GetComponent (typeof(GameCube)) as GameCube;
			if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsMushroomCube ()) {
				script.DestroyMeByPower (false);
				return;
			}
		}
	}

	/// <summary>
	/// Destroys a candy pot only when IsCandyPotOfCubeType accepts cubeType.
	/// </summary>
	void DestroyCandyPotWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsCandyPotCube () && script.IsCandyPotOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsCandyPotCube () && script.IsCandyPotOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Destroys a hat only when IsHatOfCubeType accepts cubeType.
	/// </summary>
	void GrowHatWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsHatCube () && script.IsHatOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsHatCube () && script.IsHatOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		}
	}

	/// <summary>
	/// Windmills are not filtered by cubeType. The type is passed to DestroyMeWindmill, which
	/// decides how the windmill reacts.
	/// </summary>
	void GrowWindmillWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsWindmillCube ()) {
					// Uses DestroyMeWindmill rather than DestroyMeByPower, unlike every other
					// target method here.
					script.DestroyMeWindmill (cubeType);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsWindmillCube ()) {
					script.DestroyMeWindmill (cubeType);
					return;
				}
			}

		}
	}

	/// <summary>
	/// cubeType is accepted but does not filter; any candy box at the cell is destroyed.
	/// </summary>
	void DestroyCandyBoxWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsCandyBoxCube () ) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsCandyBoxCube ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Destroys foam only when IsFoamOfCubeType accepts cubeType.
	/// </summary>
	void DestroyFoamWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsFoamCube() && script.IsFoamOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsFoamCube() && script.IsFoamOfCubeType(cubeType)) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Matches any cube that IsFoamCubeFix accepts at the cell; cubeType plays no part in the
	/// match.
	/// </summary>
	void DestroyFoamFixWithTarget (int xCo, int yCo, int cubeType)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsFoamCubeFix()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {

			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsFoamCubeFix()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Destroys a soap cube at the cell through the usual two-branch lookup.
	/// </summary>
	void DestroySoapWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsSoapCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsSoapCube ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Destroys a cloud wall cube at the cell through the usual two-branch lookup.
	/// </summary>
	void DestroyCloudWallWithTarget (int xCo, int yCo)
	{
		if (!_userCubesReflection) {
			GameCube script;
			foreach (GameObject o in allCubes) {
				script = o.GetComponent (typeof(GameCube)) as GameCube;
				if (script.GetPrevX () == xCo && script.GetPrevY () == yCo && script.IsCloudWallCube ()) {
					script.DestroyMeByPower (false);
					return;
				}
			}

		} else {
			
			if (xCo < 0 || xCo >= row) {
				return;
			}
			if (yCo < 0 || yCo >= colum) {
				return;
			}

			if (cubesTypeReflection [xCo, yCo] > 0 && (cubesScriptReflection [xCo, yCo] != null)) {
				GameCube script = cubesScriptReflection [xCo, yCo];
				if (script.IsCloudWallCube ()) {
					script.DestroyMeByPower (false);
				}
			}

		}
	}

	/// <summary>
	/// Always scans allCubes for a cube of type 745, the same type BirthBallBulletRandom sends to
	/// the banner.
	/// </summary>
	void DestroyBallWithTarget (int xCo, int yCo)
	{
		// no need to consider user 
		GameCube script;
		foreach (GameObject o in allCubes) {
			script = o.GetComponent (typeof(GameCube)) as GameCube;
			if (script.GetPrevX () == xCo && script.GetPrevY () == yCo &&
				script.GetCubeType () == 745) {
				script.DestroyMeByPower (false);
				return;
			}
		}
	}

	/// <summary>
	/// Always scans allCubes for an enemy cube at the previous coordinates.
	/// </summary>
	void DestroyEnemyWithTarget (int xCo, int yCo)
	{
		// no need to consider user 
		GameCube script;
		foreach (GameObject o in allCubes) {
			script = o.GetComponent (typeof(GameCube)) as GameCube;
			// Objects in allCubes without a GameCube component are skipped here rather than
			// dereferenced.
			if (script == null) {
				continue;
			}
			if (script.GetPrevX () == xCo && script.GetPrevY () == yCo &&
				script.IsEnemyCube ()) {
				script.DestroyMeByPower (false);
				return;
			}
		}
	}

	/// <summary>
	/// Backing counter for gather bullets in flight; callers raise and lower it through this
	/// property.
	/// </summary>
	public int FlyingGatherBulletNum {
		get {
			return flyingGatherBulletNum;
		}
		set {
			flyingGatherBulletNum = value;
		}
	}

	/// <summary>
	/// Reports true if either counter is positive. With 0 bullets and 2 sprites in flight it still
	/// returns true; a negative count reads as none in flight.
	/// </summary>
	public bool HaveGatherBulletFlying ()
	{
		return flyingGatherBulletNum > 0 || flyingGatherBulletSpriteNum > 0;
	}

	/// <summary>
	/// Checks only the sprite counter, so a positive bullet count alone returns false.
	/// </summary>
	public bool HaveGatherBulletSpriteFlying ()
	{
		return flyingGatherBulletSpriteNum > 0;
	}

	public int FlyingGatherBulletSpriteNum {
		get {
			return flyingGatherBulletSpriteNum;
		}
		set {
			flyingGatherBulletSpriteNum = value;
		}
	}

	/// <summary>
	/// Spawns the mud downgrade prefab under the panel and plays its sound.
	/// </summary>
	void PlayMudowngradeEffect (Vector3 worldPos)
	{
		GameObject effectObj = Instantiate (mudDowngradePrefab) as GameObject;
		effectObj.transform.parent = _gamePanel.transform;
		effectObj.transform.localScale = new Vector3 (1, 1, 1);
		// Moves the effect 0.1 toward negative world z from the given position, then shifts it
		// half a tile in local x and y. With a tileWidth of 80 that shift is 40 units, which puts
		// a position given as a tile corner at the tile centre.
		effectObj.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z-0.1f);
		effectObj.transform.localPosition = new Vector3 (effectObj.transform.localPosition.x + tileWidth / 2, effectObj.transform.localPosition.y + tileHeight / 2,
			effectObj.transform.localPosition.z);

		MusicManager.GetInstance().PlaySE (5, 100, 2);
	}

	/// <summary>
	/// Same placement as the mud effect, using the border downgrade prefab and a different sound.
	/// </summary>
	void PlayBorderDowngradeEffect (Vector3 worldPos)
	{
		GameObject effectObj = Instantiate (borderDowngradePrefab) as GameObject;
		effectObj.transform.parent = _gamePanel.transform;
		effectObj.transform.localScale = new Vector3 (1, 1, 1);
		effectObj.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z-0.1f);
		effectObj.transform.localPosition = new Vector3 (effectObj.transform.localPosition.x + tileWidth / 2, effectObj.transform.localPosition.y + tileHeight / 2,
			effectObj.transform.localPosition.z);

		MusicManager.GetInstance().PlaySE (45, 100, 4);
	}

	/// <summary>
	/// Same placement as the mud effect, using the sand destroy prefab and a different sound.
	/// </summary>
	void PlaySandDowngradeEffect (Vector3 worldPos)
	{
		GameObject effectObj = Instantiate (DestroySandEffectPrefab) as GameObject;
		effectObj.transform.parent = _gamePanel.transform;
		effectObj.transform.localScale = new Vector3 (1, 1, 1);
		effectObj.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z-0.1f);
		effectObj.transform.localPosition = new Vector3 (effectObj.transform.localPosition.x + tileWidth / 2, effectObj.transform.localPosition.y + tileHeight / 2,
			effectObj.transform.localPosition.z);

		MusicManager.GetInstance().PlaySE (20, 100, 3);
	}
}
