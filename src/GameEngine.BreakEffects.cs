/*
 * Spawns the effects shown when board pieces break, shrink or drop, and holds grid helpers for
 * neighbour reactions, falling bookkeeping, diagonal sliding and line checks. Every effect method
 * instantiates a prefab, parents it under _gamePanel, resets its local scale and places it at the
 * given world point, and some also play a sound through MusicManager. CheckDestroyTypeWall passes
 * one cleared cell on to many per-cell handlers. NotifyFalling and NotifyDestroying write into the
 * shared _cubeData and _data grids. The DoNotHaveCubes checks read StageManager background walls
 * inside the window of rows that starts at CurrentWindowStartRow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using P31;
using UnityEngine.UI.Extensions;

/// <summary>
/// 游戏引擎
/// </summary>
public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Unlike the other effects, this one is centred half a tile away from worldPos, and it plays
	/// effect sound 5.
	/// </summary>
	private void PlayPaoDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(DestroyPaoEffectPrefab) as GameObject;
		
		// The parent is set before scale and position. Unity keeps the world transform when
		// reparenting, so localScale is reset to 1 afterwards to take on the panel's scale. The
		// world position written next then lands at worldPos whatever the panel's own transform
		// is.
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		// Moves the effect 0.1 toward negative z, so it is not drawn at the same depth as the
		// object at worldPos.
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);

		// Runs after the world position is set, so the shift is in the panel's local units. With
		// tileWidth 80 and tileHeight 80, a local point (100, 200) becomes (140, 240).
		_tempCube.transform.localPosition = new Vector3(_tempCube.transform.localPosition.x + tileWidth/2, _tempCube.transform.localPosition.y + tileHeight/2, _tempCube.transform.localPosition.z);
		
		MusicManager.GetInstance().PlaySE(5, 100, 2);
	}

	/// <summary>
	/// Takes its prefab from the GameTopBannerView singleton rather than from a field of this
	/// class, and plays no sound.
	/// </summary>
	public void PlayStarEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(GameTopBannerView.GetInstance().gatherStarPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	/// <summary>
	/// Always spawns the generic candyPotBreakPrefab first, then adds a second, colour-specific
	/// cover effect at the same spot. _tempCube is reused for the second object, but the first one
	/// stays in the scene under _gamePanel.
	/// </summary>
	public void PlayCandyPotBreakEffect(Vector3 worldPos, int potType)
	{
		GameObject _tempCube = GameObject.Instantiate(candyPotBreakPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);

		// Each pot colour selects candyPotCoverBreakPrefab1 to 6 in the order RED, PURPLE, ORANGE,
		// GREEN, BLUE, FULL. For example, potType ORANGE spawns prefab 3 in addition to the base
		// break effect.
		switch (potType)
		{
		case StageCandyPotLayer.RED:
		{
			_tempCube = GameObject.Instantiate(candyPotCoverBreakPrefab1) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			
			break;
		}
		case StageCandyPotLayer.PURPLE:
		{
			_tempCube = GameObject.Instantiate(candyPotCoverBreakPrefab2) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			
			break;
		}
		case StageCandyPotLayer.ORANGE:
		{
			_tempCube = GameObject.Instantiate(candyPotCoverBreakPrefab3) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			
			break;
		}
		case StageCandyPotLayer.GREEN:
		{
			_tempCube = GameObject.Instantiate(candyPotCoverBreakPrefab4) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			
			break;
		}
		case StageCandyPotLayer.BLUE:
		{
			_tempCube = GameObject.Instantiate(candyPotCoverBreakPrefab5) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			
			break;
		}
		case StageCandyPotLayer.FULL:
		{
			_tempCube = GameObject.Instantiate(candyPotCoverBreakPrefab6) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			
			break;
		}
		// An unlisted potType gets only the base break effect, with no cover effect, but still
		// plays the sound below.
		default:
			break;
		}

		// Sound 52 plays once per call whichever branch ran. PlayBearDropEffect uses the same
		// sound.
		MusicManager.GetInstance().PlaySE(52, 100, 4);
	}

	/// <summary>
	/// Same placement as the other world-point effects, plus sound 45.
	/// </summary>
	public void PlayFlowerDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(flowerDowngradePrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(45, 100, 4);
	}

	/// <summary>
	/// Plain placement with no sound; the foam, UFO, ball, piggy and foam-fix effects below follow
	/// the same pattern.
	/// </summary>
	public void PlaySpreadIceBreakEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(spreadIceBreakPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	public void PlayFoamDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(downgradeFoamPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	/// <summary>
	/// Placed from grid coordinates instead of a world point, so there is no z offset here.
	/// </summary>
	public void PlaySuperPowerEffect(int xCo, int yCo)
	{
		GameObject _tempCube = GameObject.Instantiate(superPowerEffectPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		// Sets localPosition, so whatever GetCubePosition returns is read in _gamePanel's local
		// space.
		_tempCube.transform.localPosition = GetCubePosition (xCo, yCo);
	}

	public void PlayUFODestroyEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(destroyUFOPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	public void PlayBallDestroyEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(destroyBallPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	/// <summary>
	/// Each flower colour or box type picks its own destroy prefab. No sound is played in any
	/// branch.
	/// </summary>
	public void PlayFlowerDestroyEffect(Vector3 worldPos, int flowerType)
	{
		GameObject _tempCube;

		switch (flowerType)
		{
		case StageFlowerLayer.WHITE:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefab1) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageFlowerLayer.YELLOW:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefab2) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageFlowerLayer.RED:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefab3) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageFlowerLayer.BLUE:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefab4) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageFlowerLayer.YELLOW_BOX:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefab5) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageFlowerLayer.GREEN_BOX:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefab6) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		// Any flowerType not listed above falls back to destroyFlowerPrefabUniversal, so a call
		// always spawns exactly one effect.
		default:
			_tempCube = GameObject.Instantiate (destroyFlowerPrefabUniversal) as GameObject;

			_tempCube.transform.parent = _gamePanel.transform;

			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);

			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
	}

	public void PlayPiggyDestroyEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(destroyPiggyPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	/// <summary>
	/// Spawns downgradeFoamPrefab, the same prefab as PlayFoamDowngradeEffect, so the two calls
	/// look identical.
	/// </summary>
	public void PlayFoamFixDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(downgradeFoamPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	/// <summary>
	/// Maps the destroyed cube's type to a foam-burst prefab: NORMAL_CUBE gets the normal prefab,
	/// and the super colours RED through WHITE get prefabs 1 to 6 in that order.
	/// </summary>
	public void PlayFoamDestroyEffect(Vector3 worldPos, int cubeType)
	{
		switch (cubeType)
		{
		case NORMAL_CUBE:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffectNormalPrefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		case SUPER_RED:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffect1Prefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		case SUPER_PURPLE:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffect2Prefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		case SUPER_ORANGE:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffect3Prefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		case SUPER_GREEN:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffect4Prefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		case SUPER_BLUE:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffect5Prefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		case SUPER_WHITE:
		{
			GameObject _tempCube = GameObject.Instantiate(destroyFoamEffect6Prefab) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		// Any other cubeType spawns nothing and returns silently.
		default:
			break;
		}
	}

	public void PlayFoamFixDestroyEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(destroyFoamFixPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	/// <summary>
	/// Identical to PlayMushroomDowngradeEffect except that it skips the half-tile shift and the
	/// sound.
	/// </summary>
	public void PlayMushroomDowngradeEffect1(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(mushroomDowngradePrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
	}

	public void PlayMushroomDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(mushroomDowngradePrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);

		// Same half-tile recentring in local space as PlayPaoDowngradeEffect.
		_tempCube.transform.localPosition = new Vector3(_tempCube.transform.localPosition.x + tileWidth/2, _tempCube.transform.localPosition.y + tileHeight/2, _tempCube.transform.localPosition.z);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_MUSHROOM, 100, 4);
	}

	/// <summary>
	/// This drop effect and the bowling, pan, eggy, egg, enemy and piggy effects all share
	/// SE_DOWNGRADE_ENEMY at the same arguments.
	/// </summary>
	public void PlayBowlingBallDropEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(bowlingBallDropPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	public void PlayBowlingBreakEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(bowlingBreakPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	/// <summary>
	/// The prefab index runs opposite to the listed order: SILVER uses _6 and GREEN uses _2. For
	/// example, lv RED spawns panDropEffectPrefab_4.
	/// </summary>
	public void PlayPanDropEffect(Vector3 worldPos, int lv)
	{
		GameObject _tempCube;

		switch (lv)
		{
		case StageMagicPanLayer.SILVER:
			_tempCube = GameObject.Instantiate (panDropEffectPrefab_6) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageMagicPanLayer.YELLOW:
			_tempCube = GameObject.Instantiate (panDropEffectPrefab_5) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageMagicPanLayer.RED:
			_tempCube = GameObject.Instantiate (panDropEffectPrefab_4) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageMagicPanLayer.PURPLE:
			_tempCube = GameObject.Instantiate (panDropEffectPrefab_3) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		case StageMagicPanLayer.GREEN:
			_tempCube = GameObject.Instantiate (panDropEffectPrefab_2) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		// Any level not listed, including lower or unknown values, falls back to
		// panDropEffectPrefab_1, so one effect is always spawned.
		default:
			_tempCube = GameObject.Instantiate (panDropEffectPrefab_1) as GameObject;
			
			_tempCube.transform.parent = _gamePanel.transform;
			
			_tempCube.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
			break;
		}
		
		// Plays after whichever branch ran, so every call makes a sound.
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	public void PlayPanBreakEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(panBreakEffectPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	public void PlayBearDropEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(bearDropEffectPrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(52, 100, 4);
	}

	public void PlayEggyDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(eggyDowngradePrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	public void PlayEggDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(eggDowngradePrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	public void PlayEnemyDowngradeEffect(Vector3 worldPos)
	{
		GameObject _tempCube = GameObject.Instantiate(enemyDowngradePrefab) as GameObject;
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	/// <summary>
	/// Only the column and row magic skills have a piggy downgrade effect. Any other magicIndex
	/// returns before anything is spawned or heard.
	/// </summary>
	public void PlayPiggyDowngradeEffect(Vector3 worldPos, int magicIndex)
	{
		GameObject _tempCube;

		if (magicIndex == STAGE_MAGIC_COLUM_SKILL)
		{
			_tempCube = GameObject.Instantiate (piggyDowngradePrefab1) as GameObject;
		}
		else if (magicIndex == STAGE_MAGIC_ROW_SKILL)
		{
			_tempCube = GameObject.Instantiate (piggyDowngradePrefab2) as GameObject;
		}
		else
		{
			// The early return also skips the sound at the end, so a non-matching skill is
			// completely silent.
			return;
		}
		
		_tempCube.transform.parent = _gamePanel.transform;
		
		_tempCube.transform.localScale = new Vector3(1f, 1f, 1f);
		
		_tempCube.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z - 0.1f);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_DOWNGRADE_ENEMY, 100, 4);
	}

	/// <summary>
	/// 检查消失型的墙，比如只在enemy消失时存在的墙
	/// </summary>
	private void CheckDestroyTypeWall(int xCo, int yCo, int cubeType)
	{
		// The lower row bound is the current window start, not 0, so cells in rows below the
		// window are ignored.
		if (xCo < _currentWindowStartRow || xCo >= row)
		{
			return;
		}
	
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}
		
		// Every handler in the list runs for the same cell, in the order shown. Those given
		// cubeType can react differently depending on which cube type cleared next to them.
		DestroyEnemyWithTarget (xCo, yCo);
		DestroyBugWithTarget (xCo, yCo);

		GrowFlowerWithTarget (xCo, yCo, cubeType);

		GrowUFOWithTarget (xCo, yCo);
		
		GrowWasherWithTarget (xCo, yCo);
		
		GrowEggyWithTarget (xCo, yCo);
		
		GrowBallSpotWithTarget (xCo, yCo);

		GrowEggyPotWithTarget (xCo, yCo);
		
		GrowBowlingWithTarget (xCo, yCo);
		
		GrowBearWithTarget (xCo, yCo);
		
		GrowPanWithTarget (xCo, yCo, cubeType);
		
		GrowPumpkinWithTarget (xCo, yCo);
		
		IncreaseFruitsOutputWithTarget (xCo, yCo);
		
		GrowHoneyPotWithTarget (xCo, yCo);
		
		DestroyMushroomWithTarget (xCo, yCo);
		
		DestroyFoamWithTarget (xCo, yCo, cubeType);

		DestroyCandyBoxWithTarget (xCo, yCo, cubeType);

		DestroyCandyPotWithTarget (xCo, yCo, cubeType);

		GrowHatWithTarget (xCo, yCo, cubeType);

		GrowWindmillWithTarget (xCo, yCo, cubeType);

		DestroyCloudKeyWithTarget (xCo, yCo);
		
		DestroyCloudCube6WithTarget (xCo, yCo);
		
		DestroyCloudWallWithTarget (xCo, yCo);
		
		DestroyMuskWithTarget (xCo, yCo);
	}

	private void UpdateCubeObject(int xCo, int yCo)
	{
	}

	/// <summary>
	/// 通告某个点的内容移物成功
	/// </summary>
	/// <param name="xCo">X co.</param>
	/// <param name="yCo">Y co.</param>
	public void NotifyFalling(int xCo, int yCo, GameObject cube)
	{
		// The bounds here start at 0, not at the window start, so rows below the current window
		// are still accepted.
		if (xCo < 0 || xCo >= row)
		{
			return;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return;
		}
		
		// Clears the slot only while it still holds this same object. If another cube has already
		// been stored there, that newer entry is kept.
		if (cube.Equals(_cubeData[xCo , yCo]))
		{
			_cubeData[xCo , yCo] = null;
		}
	}

	public void NotifyDestroying(int xCo, int yCo, GameObject cube)
	{
		// Writes -1 into _data with no bounds check, so callers must pass in-range coordinates.
		// The cube argument is not read.
		_data[xCo , yCo] = -1;
	}

	private void birthOneCube(int colum)
	{
		
	}

	private void birthOneCubeDo(int colum)
	{
		
	}

	private void AddFalling(GameObject obj)
	{
		fallingCubes.Add(obj);
	}
	
	private void RemoveFalling(GameObject obj)
	{
		// The Contains check makes removing an object that is not being tracked a no-op.
		if (fallingCubes.Contains(obj))
		{
			fallingCubes.Remove(obj);
		}
	}

	/// <summary>
	/// Checks whether a cube can slide diagonally into (xCo, yCo) from the cell one row up and one
	/// column to the right. Rows increase upward, as the scan in DoNotHaveCubesUp shows.
	/// </summary>
	private bool CanSlideFromRight(int xCo, int yCo)
	{
		// Both upper bounds are reduced by one so that the neighbour at xCo + 1, yCo + 1 stays
		// inside the grid. For example, with colum 9, yCo may be at most 7.
		if (xCo < 0 || xCo >= row - 1)
		{
			return false;
		}
		
		if (yCo < 0 || yCo >= colum - 1)
		{
			return false;
		}

		// Neither the target cell nor the source cell may be a background wall or hold a fixed
		// cube.
		if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || IsCubeFixed(xCo, yCo))
		{
			return false;
		}
		
		if (StageManager.GetInstance().BackgroundBlockWall(xCo + 1, yCo + 1) || IsCubeFixed(xCo + 1, yCo + 1))
		{
			return false;
		}

		// Refuses the slide when DoNotHaveCubesAbove reports nothing above the source cell.
		// Otherwise all checks have passed.
		if (DoNotHaveCubesAbove(xCo + 1, yCo + 1))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Mirror of CanSlideFromRight: the source cell is one row up and one column to the left.
	/// </summary>
	private bool CanSlideFromLeft(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row - 1)
		{
			return false;
		}
		
		// The lower column bound is 1 so that yCo - 1 is never negative. With colum 9, yCo ranges
		// over 1 to 8.
		if (yCo < 1 || yCo >= colum)
		{
			return false;
		}
		
		if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || IsCubeFixed(xCo, yCo))
		{
			return false;
		}
		
		// For example, a target at (3, 2) checks walls and fixed state at (4, 1).
		if (StageManager.GetInstance().BackgroundBlockWall(xCo + 1, yCo - 1) || IsCubeFixed(xCo + 1, yCo - 1))
		{
			return false;
		}

		if (DoNotHaveCubesAbove(xCo + 1, yCo - 1))
		{
			return false;
		}
		
		return true;
	}

	public GameObject GetCubeWithTarget(int xCo, int yCo)
	{
		// Linear scan over allCubes that returns the first object whose GameCube reports these
		// coordinates, or null if none matches. Each object is expected to carry a GameCube
		// component.
		foreach(GameObject obj in allCubes)
		{
			GameCube tempCube = obj.GetComponent(typeof(GameCube)) as GameCube;
			
			if (tempCube.GetCOX() == xCo && tempCube.GetCOY() == yCo)
			{
				return obj;
			}
		}

		return null;
	}
	
	public bool DoNotHaveCubesUp(int xCo, int yCo)
	{
		// Coordinates outside the window rows or the columns count as having no cubes, so the
		// method returns true.
		if (xCo < CurrentWindowStartRow || xCo >= CurrentWindowStartRow + WINDOW_HEIGHT)
		{
			return true;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return true;
		}
		
		// Scans the rows above xCo up to the window's top edge and stops at the first cell that is
		// not a background wall. Only walls are consulted, so an empty open cell still counts as a
		// cube. For example, with a window start of 10 and WINDOW_HEIGHT 9, xCo 18 has no rows to
		// scan and returns true.
		for (int i = xCo + 1; i < CurrentWindowStartRow + WINDOW_HEIGHT; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo))
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool DoNotHaveCubesDown(int xCo, int yCo)
	{
		if (xCo < CurrentWindowStartRow || xCo >= CurrentWindowStartRow + WINDOW_HEIGHT)
		{
			return true;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return true;
		}
		
		// Scans downward to CurrentWindowStartRow inclusive. Any non-wall cell below makes the
		// result false.
		for (int i = xCo - 1; i >= CurrentWindowStartRow; i--)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo))
			{
				return false;
			}
		}

		return true;
	}
	
	public bool DoNotHaveCubesRight(int xCo, int yCo)
	{
		if (xCo < CurrentWindowStartRow || xCo >= CurrentWindowStartRow + WINDOW_HEIGHT)
		{
			return true;
		}

		if (yCo < 0 || yCo >= colum)
		{
			return true;
		}
		
		// Scans columns to the right up to colum - 1 in the same row. yCo at the last column scans
		// nothing and returns true.
		for (int i = yCo + 1; i < colum; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(xCo, i))
			{
				return false;
			}
		}

		return true;
	}
	
	public bool DoNotHaveCubesLeft(int xCo, int yCo)
	{
		if (xCo < CurrentWindowStartRow || xCo >= CurrentWindowStartRow + WINDOW_HEIGHT)
		{
			return true;
		}
		
		if (yCo < 0 || yCo >= colum)
		{
			return true;
		}
		
		// Scans columns to the left down to 0. yCo 0 scans nothing and returns true.
		for (int i = yCo - 1; i >= 0; i--)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(xCo, i))
			{
				return false;
			}
		}
		
		return true;
	}
}
