/*
 * Handles what happens to the board when a cube is destroyed or when effects spread. The
 * background of the cell under it loses one layer of mud, sand frame or pao frame, and becomes
 * gold if it had no layer to lose. The file also raises or clears the output count of the cube
 * standing on a target tile, and spawns bullet objects that fly from a source cell to randomly
 * chosen or neighbouring cells. Layer state is kept by StageManager, while the sprites live in the
 * _backgroundBlock, _backgroundFrameSand and _backgroundFramePao grids, so both must change
 * together. Cubes are found either by scanning allCubes or, when _userCubesReflection is set,
 * through the cubesTypeReflection and cubesScriptReflection grids. backgroundBlockDestroyFlag
 * makes sure a tile is credited only once.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Removes one background layer at (xCo, yCo) and returns true, or returns false if the cell
	/// had none of the listed layers. The branches are tested in order: mud 1 to 4, then sand frame
	/// 2 and 1, then pao frame 4 to 1. Only the first layer that matches is reduced, so a cell with
	/// mud keeps its sand or pao frame until the mud is gone. The border notifications run first,
	/// whatever the result.
	/// </summary>
	public bool NotifyMudDestroyed(int xCo, int yCo){
		NotifyBorderDestroyedRight(xCo, yCo);
		NotifyBorderDestroyedBottom(xCo, yCo);
		// Besides this cell's own right and bottom borders, the right border of (x, y-1) and the
		// bottom border of (x+1, y) are notified, so the borders it shares with those two
		// neighbours are handled too.
		NotifyBorderDestroyedRight (xCo, yCo-1);
		NotifyBorderDestroyedBottom (xCo+1, yCo);

		if(StageManager.GetInstance().BackgroundMud1(xCo,yCo)){
			// The last mud layer is removed here. The StageManager state becomes blank and the
			// sprite object is destroyed. The alpha and sprite changes only affect the frame
			// before Destroy takes effect.
			UISprite background = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubeMud1";
			background.alpha=0;
			background.MarkAsChanged();
			
			// The gather effect starts from the sprite's world position, read before the object is
			// destroyed.
			GetInstance().GatherWithTypeSprite(background.transform.position, 18);
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);	
			Destroy(background.gameObject);

			return true;
		}else if(StageManager.GetInstance().BackgroundMud2(xCo,yCo)){
			// Each mud level steps down by one: the state goes first, then the sprite name is set
			// to match the new level, e.g. Mud3 becomes Mud2 with "CubeMud2".
			StageManager.GetInstance().SetBackgroundMud1(xCo,yCo);
			UISprite background = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubeMud1";
			background.alpha=1;
			background.MarkAsChanged();
			background.transform.localPosition = new Vector3(background.transform.localPosition.x, background.transform.localPosition.y, background.transform.localPosition.z);
			background.depth = 10;
			PlayMudowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundMud3(xCo,yCo)){
			StageManager.GetInstance().SetBackgroundMud2(xCo,yCo);
			UISprite background = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubeMud2";
			background.alpha=1;
			background.MarkAsChanged();
			background.transform.localPosition = new Vector3(background.transform.localPosition.x, background.transform.localPosition.y, background.transform.localPosition.z);
			background.depth = 10;
			PlayMudowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundMud4(xCo,yCo)){
			StageManager.GetInstance().SetBackgroundMud3(xCo,yCo);
			UISprite background = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubeMud3";
			background.alpha=1;
			background.MarkAsChanged();
			background.transform.localPosition = new Vector3(background.transform.localPosition.x, background.transform.localPosition.y, background.transform.localPosition.z);
			background.depth = 10;
			PlayMudowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundFrameSand2(xCo,yCo)){
			// Sand frames use their own grid, _backgroundFrameSand, and not _backgroundBlock.
			StageManager.GetInstance().SetBackgroundFrameSand1(xCo,yCo);
			UISprite background = _backgroundFrameSand[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubeSand1";
			background.alpha=1;
			background.MarkAsChanged();
			PlaySandDowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundFrameSand1(xCo,yCo)){
			// The last sand layer destroys the frame object and nulls its slot, so later calls see
			// no frame here. The top banner recounts its targets because a sand frame has just
			// gone.
			StageManager.GetInstance().SetBackgroundFrameSand0(xCo,yCo);
			UISprite background = _backgroundFrameSand[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			PlaySandDowngradeEffect(background.transform.position );
			Destroy(_backgroundFrameSand[xCo,yCo]);
			_backgroundFrameSand[xCo,yCo] = null;
            GameTopBannerView.GetInstance().UpdateTargetObj();
			return true;
		}else if(StageManager.GetInstance().BackgroundFramePao4(xCo,yCo)){
			StageManager.GetInstance().SetBackgroundFramePao3(xCo,yCo);
			UISprite background = _backgroundFramePao[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubePao3";
			background.alpha=1;
			background.MarkAsChanged();
			PlayPaoDowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundFramePao3(xCo,yCo)){
			StageManager.GetInstance().SetBackgroundFramePao2(xCo,yCo);
			UISprite background = _backgroundFramePao[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubePao2";
			background.alpha=1;
			background.MarkAsChanged();
			PlayPaoDowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundFramePao2(xCo,yCo)){
			StageManager.GetInstance().SetBackgroundFramePao1(xCo,yCo);
			UISprite background = _backgroundFramePao[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			background.spriteName = "CubePao1";
			background.alpha=1;
			background.MarkAsChanged();
			PlayPaoDowngradeEffect(background.transform.position );
			return true;
		}else if(StageManager.GetInstance().BackgroundFramePao1(xCo,yCo)){
			// The last pao layer also triggers a gather effect before its frame object is
			// destroyed and its grid slot cleared.
			StageManager.GetInstance().SetBackgroundFramePao0(xCo,yCo);
			UISprite background = _backgroundFramePao[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			PlayPaoDowngradeEffect(background.transform.position);
			GetInstance().GatherWithTypeSprite(background.transform.position, 789);
			Destroy(_backgroundFramePao[xCo,yCo]);
			_backgroundFramePao[xCo,yCo] = null;
			return true;
		}

		return false;
	}
    /// <summary>
    /// Clears the cube's data cell, then damages the background at (lastX, lastY) rather than at
    /// (xCo, yCo), then removes the cube, lets the column fall and checks adjacent walls. It ends
    /// by scheduling a switch check. If either last coordinate is off the board, both fall back to
    /// the cube's own cell. For example, lastX = -1 gives (xCo, yCo).
    /// </summary>
    public void NotifyCubeDestroyed(int xCo, int yCo, 
									GameObject cube, 
									int lastX, int lastY, bool checkWall = true){
        _data[xCo, yCo] = 0;
		// The GameCube is read before the cube leaves allCubes, because its type is still needed
		// later for the wall checks.
		GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;

		if(lastX<0||lastX>=row){
			lastX = xCo;
			lastY = yCo;
		}
		if(lastY<0||lastY>=colum){
			lastX = xCo;
			lastY = yCo;
		}

		// Cubes of this kind leave the background untouched: no mud is removed and no gold is set.
		if(gameCube.IsNonCanDestroyMudCube())
		{

		}else{
			// When no layer was removed, the tile is marked gold and its sprite, if any, is
			// flagged for redraw.
			if(!NotifyMudDestroyed(lastX, lastY)){
				StageManager.GetInstance().SetBackgroundGold(lastX,lastY);
				if(_backgroundBlock[lastX, lastY]!=null){
					UISprite background = _backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
					background.MarkAsChanged();
				}else{
				}
			}else{
			}
		}
		// The cube is removed from the list before NotifyDestroyCubes and FallOneLevel run, so
		// those later steps no longer see it in allCubes.
		allCubes.Remove(cube);

		GetInstance().NotifyDestroyCubes(xCo, yCo, cube);
        FallOneLevel(xCo, yCo);

        if (checkWall)
        {
			// The four cells next to the last position are checked against the destroyed cube's
			// type. These checks are skipped when checkWall is false.
			CheckDestroyTypeWall(lastX - 1, lastY, gameCube.GetCubeType());
			CheckDestroyTypeWall(lastX + 1, lastY, gameCube.GetCubeType());
			CheckDestroyTypeWall(lastX, lastY - 1, gameCube.GetCubeType());
			CheckDestroyTypeWall(lastX, lastY + 1, gameCube.GetCubeType());
        }
        else
        {
        }
        // The switch check is deferred: the flag and the frame counter are reset here, and the
        // check itself runs elsewhere.
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }
    /// <summary>
    /// Spawns an output-star effect under _powerPanel at the cube's local position, moved 30 along
    /// z. A null cube does nothing.
    /// </summary>
    public void ShowOutputNumIncreaseEffect(GameCube cubeScript){
        if(cubeScript == null){
            return;
        }
		GameObject outputStar = (GameObject)GameObject.Instantiate(outputStarPrefab);
		outputStar.transform.parent = _powerPanel.transform;
		outputStar.transform.localScale = new Vector3(1,1,1);
		outputStar.transform.localPosition= new Vector3(cubeScript.transform.localPosition.x,
		                                                cubeScript.transform.localPosition.y,
		                                                cubeScript.transform.localPosition.z-30);
    }
    /// <summary>
    /// Gives one extra output to the cube whose previous position is (xCo, yCo), at most once per
    /// tile, because backgroundBlockDestroyFlag is set on success and checked in the match test.
    /// Only the first matching cube is handled. Piggy cubes are destroyed instead, and the listed
    /// special kinds end the call unchanged. A trapped cube also gains 3 TrappedCredit. OutputNum
    /// grows by 1, or by 2 when _output2Flag is set.
    /// </summary>
    public void IncreaseFruitsOutputWithTargetByTarget(int xCo, int yCo)
    {
        if (!_userCubesReflection)
        {
		    // In list mode coordinates are not bounds-checked before backgroundBlockDestroyFlag is
		    // indexed, so callers must pass an on-board cell.
		    foreach(GameObject cube in allCubes)
		    {
			    if(cube==null){
				    continue;
			    }
			    GameCube cubeScript =  cube.GetComponent(typeof(GameCube)) as GameCube;
			    if(cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo,yCo]){
				    if(cubeScript.IsMushroomCube())
				    {
					    return;
				    }
                    if (cubeScript.IsPiggyCube())
                    {
                        cubeScript.DestroyMePiggy();
                        return;
                    }
				    if(cubeScript.IsCloudWallCube())
				    {
					    return;
				    }
				    if(cubeScript.IsEnemyCube())
				    {
					    return;
				    }
				    if(cubeScript.IsPiggyCube())
				    {
					    return;
				    }
				    if(cubeScript.IsEggyCube())
				    {
					    return;
				    }
				    if(cubeScript.IsUFOCube())
				    {
					    return;
				    }
				    if(cubeScript.IsBallCube())
				    {
					    return;
				    }
				    if(cubeScript.IsFlowerCube()||cubeScript.IsWasherCube()
				       ||cubeScript.IsEggyPotCube()
				       ||cubeScript.IsBowlingCubeAll()
				       ||cubeScript.IsPanCubeAll()
				       ||cubeScript.IsBearCubeAll()
				       ||cubeScript.IsBallCube()
				       ||cubeScript.IsBallSpotCube()
				       ||cubeScript.IsSoapCube()){
					    return;
				    }
				    if(cubeScript.Trapped){
                        cubeScript.TrappedCredit += 3;
				    }
                    cubeScript.OutputNum++;
				    if(_output2Flag){
                        cubeScript.OutputNum++;
				    }
                    backgroundBlockDestroyFlag[xCo, yCo] = true;
				    ShowOutputNumIncreaseEffect(cubeScript);
				    return;
			    }
            }
        }
        else
        {
            // In reflection mode only column yCo is scanned, across all rows, for a cube whose
            // previous cell is (xCo, yCo). Off-board coordinates return at once.
            if (xCo < 0 || xCo >= row)
            {
                return;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return;
            }
            for (int i = 0; i < row; i+=1)
            {
				if(cubesTypeReflection[i, yCo] > 0 && cubesScriptReflection[i,yCo]!=null){
					GameCube cubeScript = cubesScriptReflection[i,yCo];
                    if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo, yCo])
				    {
                        if (cubeScript.IsMushroomCube())
					    {
						    return;
					    }
					    if(cubeScript.IsPiggyCube())
					    {
						    cubeScript.DestroyMePiggy();
						    return;
					    }
					    if(cubeScript.IsCloudWallCube())
					    {
						    return;
					    }
					    if(cubeScript.IsEnemyCube())
					    {
						    return;
					    }
					    if(cubeScript.IsPiggyCube())
					    {
						    return;
					    }
					    if(cubeScript.IsEggyCube())
					    {
						    return;
					    }
					    if(cubeScript.IsUFOCube())
					    {
						    return;
					    }
					    if(cubeScript.IsBallCube())
					    {
						    return;
					    }
					    if(cubeScript.IsFlowerCube()||cubeScript.IsWasherCube()
					       ||cubeScript.IsEggyPotCube()
					       ||cubeScript.IsBowlingCubeAll()
					       ||cubeScript.IsPanCubeAll()
					       ||cubeScript.IsBearCubeAll()
					       ||cubeScript.IsBallCube()
					       ||cubeScript.IsBallSpotCube()
					       ||cubeScript.IsSoapCube()){
						    return;
					    }
					    if(cubeScript.Trapped){
                            cubeScript.TrappedCredit += 3;
					    }
                        cubeScript.OutputNum++;
					    if(_output2Flag){
                            cubeScript.OutputNum++;
					    }
                        backgroundBlockDestroyFlag[xCo, yCo] = true;
					    ShowOutputNumIncreaseEffect(cubeScript);
					    return;
				    }
                }
            }
        }
    }
    

    /// <summary>
    /// Destroys the cube whose previous position is (xCo, yCo) through DestroyMe(0, true). The loop
    /// does not return early, but the flag it sets makes every later match test fail, so at most
    /// one cube is destroyed per tile.
    /// </summary>
    public void DestroyCubeWithTarget(int xCo, int yCo)
    {
        if (!_userCubesReflection)
        {
            foreach (GameObject cube in allCubes)
            {
				if(cube==null){
					continue;
				}
				GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
                if(cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo,yCo])
                {
                    backgroundBlockDestroyFlag[xCo, yCo] = true;
                    cubeScript.DestroyMe(0, true);
                }
            }
        }
        else
        {
            // Reflection mode scans column yCo only, after the same bounds checks used by the
            // other target methods.
            if (xCo < 0 || xCo >= row)
            {
                return;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return;
            }
            for (int i = 0; i < row; i+=1)
            {
                if (cubesTypeReflection[i,yCo] > 0 && cubesScriptReflection[i,yCo]!=null)
                {
					GameCube cubeScript = cubesScriptReflection[i,yCo];
                    if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo, yCo])
                    {
                        backgroundBlockDestroyFlag[xCo, yCo] = true;
                        cubeScript.DestroyMe(0, true);
                    }
                }
            }
        }
    }
	/// <summary>
	/// Applies a power hit to the cube that was last at (xCo, yCo). The first case that applies
	/// wins. A trapped cube gains 3 TrappedCredit. A cube passing IsNonCanIncreaseByKingPowerCube
	/// gains 2 output, or 4 with _output2Flag. A cube passing
	/// IsNonCanDestroyByKingPowerCube(powerCubeType) is destroyed with DestroyMeByPower(false).
	/// Each case marks the tile, shows the star and highlights the tile. If no case applies, the
	/// tile stays unmarked and the scan goes on.
	/// </summary>
	public void DestroyCubeWithTargetByKingPower(int xCo, int yCo, int powerCubeType)
	{
		if (!_userCubesReflection)
		{
			foreach (GameObject cube in allCubes)
			{
				if(cube==null){
					continue;
				}
				GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
				if(cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo,yCo])
				{
					if(cubeScript.Trapped)
					{
                        cubeScript.TrappedCredit += 3;
						backgroundBlockDestroyFlag[xCo, yCo] = true;
						ShowOutputNumIncreaseEffect(cubeScript);
						HighlightTileByPower(xCo, yCo, powerCubeType);
						return;
					}
					if(cubeScript.IsNonCanIncreaseByKingPowerCube())
					{
						cubeScript.OutputNum+=2;
						if(_output2Flag){
							cubeScript.OutputNum += 2;
						}
						backgroundBlockDestroyFlag[xCo, yCo] = true;
						ShowOutputNumIncreaseEffect(cubeScript);
						HighlightTileByPower(xCo, yCo, powerCubeType);
						return;
					}
					if(cubeScript.IsNonCanDestroyByKingPowerCube(powerCubeType))
					{
						cubeScript.DestroyMeByPower(false);
						backgroundBlockDestroyFlag[xCo, yCo] = true;
						ShowOutputNumIncreaseEffect(cubeScript);
						HighlightTileByPower(xCo, yCo, powerCubeType);
						return;
					}
				}
			}
		}
		else
		{
			// The reflection branch repeats the same three cases over column yCo, after rejecting
			// off-board coordinates.
			if (xCo < 0 || xCo >= row)
			{
				return;
			}
			if (yCo < 0 || yCo >= colum)
			{
				return;
			}
			for (int i = 0; i < row; i+=1)
			{
				if (cubesTypeReflection[i,yCo] > 0 && cubesScriptReflection[i,yCo]!=null)
				{
					GameCube cubeScript = cubesScriptReflection[i,yCo];
					if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo, yCo])
					{
						if(cubeScript.Trapped)
						{
                            cubeScript.TrappedCredit += 3;
							backgroundBlockDestroyFlag[xCo, yCo] = true;
							ShowOutputNumIncreaseEffect(cubeScript);
							HighlightTileByPower(xCo, yCo, powerCubeType);
							return;
						}
						if(cubeScript.IsNonCanIncreaseByKingPowerCube())
						{
							cubeScript.OutputNum+=2;
							if(_output2Flag){
								cubeScript.OutputNum += 2;
							}
							backgroundBlockDestroyFlag[xCo, yCo] = true;
							ShowOutputNumIncreaseEffect(cubeScript);
							HighlightTileByPower(xCo, yCo, powerCubeType);
							return;
						}
						if(cubeScript.IsNonCanDestroyByKingPowerCube(powerCubeType))	
						{
							cubeScript.DestroyMeByPower(false);
							backgroundBlockDestroyFlag[xCo, yCo] = true;
							ShowOutputNumIncreaseEffect(cubeScript);
							HighlightTileByPower(xCo, yCo, powerCubeType);
							return;
						}
					}
				}
			}
		}
	}
    /// <summary>
    /// Adds 1 output, or 2 with _output2Flag, to the first cube whose previous position is (xCo,
    /// yCo). Unlike IncreaseFruitsOutputWithTargetByTarget, it does not check or set
    /// backgroundBlockDestroyFlag and excludes no cube kinds, so repeated calls keep adding.
    /// </summary>
    public void IncreaseFruitsOutputWithTarget(int xCo, int yCo)
    {
        if (!_userCubesReflection)
        {
		    foreach(GameObject cube in allCubes)
		    {
			    GameCube cubeScript =  cube.GetComponent(typeof(GameCube)) as GameCube;
			    if(cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo){
                    cubeScript.OutputNum++;
				    if(_output2Flag){
                        cubeScript.OutputNum++;
				    }
				    return;
			    }
            }
        }
        else
        {
            if (xCo < 0 || xCo >= row)
            {
                return;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return;
            }
            for (int i = 0; i < row; i+=1)
            {
				if(cubesTypeReflection[i, yCo] > 0 && cubesScriptReflection[i,yCo]!=null){
					GameCube cubeScript = cubesScriptReflection[i,yCo];
                    if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo)
				    {
                        cubeScript.OutputNum++;
					    if(_output2Flag){
                            cubeScript.OutputNum++;
					    }
					    return;
				    }
                }
            }
        }
    }
    /// <summary>
    /// Creates a pao frame sprite at (xCo, yCo) and records its level in StageManager. The call
    /// does nothing if a frame already exists there.
    /// </summary>
    public void ChangeBlockToPao(int xCo, int yCo)
    {
        if (_backgroundFramePao[xCo, yCo] != null)
        {
            return;
        }
        GameObject backgroundBlock = (GameObject)GameObject.Instantiate(cubeBackgroundPrefab);
        _backgroundFramePao[xCo, yCo] = backgroundBlock;
        backgroundBlock.transform.parent = _backgroundPanel.transform;
        backgroundBlock.transform.localScale = new Vector3(tileWidth, tileHeight, 1);
        // Column index maps to horizontal position and row index to vertical position. For
        // example, (xCo 2, yCo 3) is placed at (3*tileWidth, 2*tileHeight).
        backgroundBlock.transform.localPosition = new Vector3(yCo * tileWidth, xCo * tileHeight, 1);
        UISprite sprite = backgroundBlock.GetComponent(typeof(UISprite)) as UISprite;
        // Unity's integer Random.Range(1, 1) returns 1 because min equals max, so case 1 sets
        // level 1 here.
        switch (Random.Range(1, 1))
        {
            case 1:
                sprite.spriteName = "CubePao1"; 
                StageManager.GetInstance().SetBackgroundFramePao1(xCo,yCo);
                break;
            case 2:
                sprite.spriteName = "CubePao2";
				StageManager.GetInstance().SetBackgroundFramePao2(xCo,yCo);
                break;
            case 3:
                sprite.spriteName = "CubePao3";
				StageManager.GetInstance().SetBackgroundFramePao3(xCo,yCo);
				break;
            default:
                sprite.spriteName = "CubePao1"; 
				StageManager.GetInstance().SetBackgroundFramePao1(xCo,yCo);
                break;
        }
        // Depth 300 is set after the switch, whatever sprite was chosen.
        sprite.depth = 300;
    }
	/// <summary>
	/// Makes three attempts to send a mud bullet from (xCo, yCo) to a random block from
	/// GetARandomBlockForMud. An attempt that finds no block is skipped, so between zero and three
	/// bullets may fly.
	/// </summary>
	public void BirthMudRandom(int xCo, int yCo){
		for(int k =0 ; k<3; k++){
			int randomMudCo = 0;
			int randomMudRow = 0;
			GameObject selectedBlock = GetARandomBlockForMud(out randomMudRow, out randomMudCo);
			if(selectedBlock == null){
				continue;
			}
			GameObject mudBullet = (GameObject)GameObject.Instantiate(mudBulletPrefab);
			mudBullet.transform.parent = _gamePanel.transform;
			// The bullet starts at the source cube's position, moved 10 along z, then keeps its
			// target object and grid cell for when it lands.
			mudBullet.transform.localPosition = GetCubePosition(xCo, yCo);
			mudBullet.transform.localPosition = new Vector3(mudBullet.transform.localPosition.x, 
			                                                mudBullet.transform.localPosition.y, 
			                                                mudBullet.transform.localPosition.z-10);
			MudBulletScript bulletScript = mudBullet.GetComponent(typeof(MudBulletScript)) as MudBulletScript;
			bulletScript.SetBulletType(6);
			bulletScript.SetTargetCube(selectedBlock);
			bulletScript.SetTargetCo(randomMudRow, randomMudCo);
		}
	}
    /// <summary>
    /// Same as BirthMudRandom, but targets come from GetARandomBlockForPao. It uses the same bullet
    /// prefab and bullet type 6.
    /// </summary>
    public void BirthPaoRandom(int xCo, int yCo)
    {
        for (int k = 0; k < 3; k++)
        {
            int randomMudCo = 0;
            int randomMudRow = 0;
            GameObject selectedBlock = GetARandomBlockForPao(out randomMudRow, out randomMudCo);
            if (selectedBlock == null)
            {
                continue;
            }
            GameObject mudBullet = (GameObject)GameObject.Instantiate(mudBulletPrefab);
            mudBullet.transform.parent = _gamePanel.transform;
            mudBullet.transform.localPosition = GetCubePosition(xCo, yCo);
            mudBullet.transform.localPosition = new Vector3(mudBullet.transform.localPosition.x,
                                                            mudBullet.transform.localPosition.y,
                                                            mudBullet.transform.localPosition.z - 10);
            MudBulletScript bulletScript = mudBullet.GetComponent(typeof(MudBulletScript)) as MudBulletScript;
            bulletScript.SetBulletType(6);
            bulletScript.SetTargetCube(selectedBlock);
            bulletScript.SetTargetCo(randomMudRow, randomMudCo);
        }
    }
	/// <summary>
	/// Covers the 3x3 block around (xCo, yCo), the centre included. Cells off the board, single
	/// walls, cubes reporting IsNonMudTargetCube and tiles without a background block are skipped.
	/// </summary>
	public void BirthMudAround(int xCo, int yCo){
		// Each surviving cell gets its own bullet, and every bullet starts from the centre (xCo,
		// yCo).
		for(int k = xCo - 1; k<=xCo+1; k++){
			for(int j = yCo-1 ; j<=yCo+1; j++){
				if(k<0 || k>=row || j<0 || j>=colum){
					continue;
				}
				if(StageManager.GetInstance().BackgroundWallSingle(k, j)){
					continue;
				}
				//no mud on cube
				if(_cubeData[k,j]==null){
				}else{
					GameCube cubeScript = _cubeData[k,j].GetComponent(typeof(GameCube)) as GameCube;
					if(cubeScript.IsNonMudTargetCube()){
						continue;
					}
				}
				if(_backgroundBlock[k,j] == null){
					continue;
				}
				GameObject mudBullet = (GameObject)GameObject.Instantiate(mudBulletPrefab);
				mudBullet.transform.parent = _gamePanel.transform;
				mudBullet.transform.localPosition = GetCubePosition(xCo, yCo);
				mudBullet.transform.localPosition = new Vector3(mudBullet.transform.localPosition.x, 
				                                                mudBullet.transform.localPosition.y, 
				                                                mudBullet.transform.localPosition.z-10);
				MudBulletScript bulletScript = mudBullet.GetComponent(typeof(MudBulletScript)) as MudBulletScript;
				bulletScript.SetBulletType(6);
				bulletScript.SetTargetCube(_backgroundBlock[k,j]);
				bulletScript.SetTargetCo(k, j);
			}
		}
	}
    /// <summary>
    /// Like BirthMudAround, but rows are limited to the current window, [_currentWindowStartRow,
    /// _currentWindowStartRow + WINDOW_HEIGHT), rather than the whole board. Cells that already
    /// hold any mud are skipped too. For example, with a start row of 5 and WINDOW_HEIGHT 9, only
    /// rows 5 to 13 qualify.
    /// </summary>
    public void BirthPaoAround(int xCo, int yCo)
    {
        for (int k = xCo - 1; k <= xCo + 1; k++)
        {
            for (int j = yCo - 1; j <= yCo + 1; j++)
            {
				if(k<_currentWindowStartRow || k>= _currentWindowStartRow + WINDOW_HEIGHT){
					continue;
				}
				if(j < 0 || j>=colum){
					continue;
				}
                if (StageManager.GetInstance().BackgroundMudAll(k,j) 
					|| StageManager.GetInstance().BackgroundWallSingle(k,j))
                {
                    continue;
                }
                //no mud on cube
                if (_cubeData[k, j] == null)
                {
                }
                else
                {
                    GameCube cubeScript = _cubeData[k, j].GetComponent(typeof(GameCube)) as GameCube;
                    if (cubeScript.IsNonMudTargetCube())
                    {
                        continue;
                    }
                }
                if (_backgroundBlock[k, j] == null)
                {
                    continue;
                }
                GameObject mudBullet = (GameObject)GameObject.Instantiate(mudBulletPrefab);
                mudBullet.transform.parent = _gamePanel.transform;
                mudBullet.transform.localPosition = GetCubePosition(xCo, yCo);
                mudBullet.transform.localPosition = new Vector3(mudBullet.transform.localPosition.x,
                                                                mudBullet.transform.localPosition.y,
                                                                mudBullet.transform.localPosition.z - 10);
                MudBulletScript bulletScript = mudBullet.GetComponent(typeof(MudBulletScript)) as MudBulletScript;
                bulletScript.SetBulletType(6);
                bulletScript.SetTargetCube(_backgroundBlock[k, j]);
                bulletScript.SetTargetCo(k, j);
            }
        }
    }
	/// <summary>
	/// Makes four attempts to fire a pumpkin bullet from (xCo, yCo) at a cube chosen by
	/// GetARandomFruitForBeans. An attempt is skipped when the chosen cell has no cube script. Each
	/// bullet fired adds one to FlyingBeansNum.
	/// </summary>
	public void GrowPumpkingRandom(int xCo, int yCo){
		for(int k =0 ; k<4; k++){
			int targetCo = 0;
			int targetRow = 0;
			GetARandomFruitForBeans(out targetRow, out targetCo);
			if(cubesScriptReflection[targetRow, targetCo] == null){
				continue;
			}
			GameObject bullet = (GameObject)GameObject.Instantiate(pumpkinBulletPrefab);
			bullet.transform.parent = _gamePanel.transform;
			bullet.transform.localPosition = GetCubePosition(xCo, yCo);
			bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, 
			                                             bullet.transform.localPosition.y, 
			                                             bullet.transform.localPosition.z-10);
			PumpkinBulletScript bulletScript = bullet.GetComponent(typeof(PumpkinBulletScript)) as PumpkinBulletScript;
			bulletScript.SetBulletType(6);
			bulletScript.SetTargetCube(cubesScriptReflection[targetRow, targetCo]);
			GetInstance().FlyingBeansNum++;
		}
	}
	/// <summary>
	/// Single-shot version of GrowPumpkingRandom: one attempt, so zero or one bullet.
	/// </summary>
	public void GrowOnePumpkingRandom(int xCo, int yCo){
		for(int k =0 ; k<1; k++){
			int targetCo = 0;
			int targetRow = 0;
			GetARandomFruitForBeans(out targetRow, out targetCo);
			if(cubesScriptReflection[targetRow, targetCo] == null){
				continue;
			}
			GameObject bullet = (GameObject)GameObject.Instantiate(pumpkinBulletPrefab);
			bullet.transform.parent = _gamePanel.transform;
			bullet.transform.localPosition = GetCubePosition(xCo, yCo);
			bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, 
			                                             bullet.transform.localPosition.y, 
			                                             bullet.transform.localPosition.z-10);
			PumpkinBulletScript bulletScript = bullet.GetComponent(typeof(PumpkinBulletScript)) as PumpkinBulletScript;
			bulletScript.SetBulletType(6);
			bulletScript.SetTargetCube(cubesScriptReflection[targetRow, targetCo]);
			GetInstance().FlyingBeansNum++;
		}
	}
	/// <summary>
	/// Fires one piggy bullet at a random cube and returns true. It returns false without firing
	/// when the chosen cell is empty or already a piggy target. Setting PiggyTarget on the target
	/// keeps later calls from aiming at the same cube while this bullet is in flight.
	/// </summary>
	public bool BirthPiggyRandom(int xCo, int yCo){
		int targetCo = 0;
		int targetRow = 0;
		GetARandomFruitForPiggy(out targetRow, out targetCo);
		if(cubesScriptReflection[targetRow, targetCo] == null || cubesScriptReflection[targetRow, targetCo].PiggyTarget){
			return false;
		}
		GameObject bullet = (GameObject)GameObject.Instantiate(piggyBulletPrefab);
		bullet.transform.parent = _gamePanel.transform;
		bullet.transform.localPosition = GetCubePosition(xCo, yCo);
		bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, 
		                                             bullet.transform.localPosition.y, 
		                                             bullet.transform.localPosition.z-10);
		PiggyBulletScript bulletScript = bullet.GetComponent(typeof(PiggyBulletScript)) as PiggyBulletScript;
		bulletScript.SetBulletType(749);
		bulletScript.SetTargetCube(cubesScriptReflection[targetRow, targetCo]);
		cubesScriptReflection[targetRow, targetCo].PiggyTarget = true;
		GetInstance().FlyingBeansNum++;
		return true;
	}
	/// <summary>
	/// Makes three attempts to fire ball bullets. Each target cube is marked BallTargetd once aimed
	/// at, and each bullet adds one to FlyingBeansNum.
	/// </summary>
	public void GrowBallRandom(int xCo, int yCo){
		for(int k =0 ; k<3; k++){
			int targetCo = 0;
			int targetRow = 0;
			GetARandomFruitForBall(out targetRow, out targetCo);
			if(cubesScriptReflection[targetRow, targetCo] == null){
				continue;
			}
			GameObject bullet = (GameObject)GameObject.Instantiate(ballBulletPrefab);
			bullet.transform.parent = _gamePanel.transform;
			bullet.transform.localPosition = GetCubePosition(xCo, yCo);
			bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, 
			                                             bullet.transform.localPosition.y, 
			                                             bullet.transform.localPosition.z-10);
			BallBulletScript bulletScript = bullet.GetComponent(typeof(BallBulletScript)) as BallBulletScript;
			bulletScript.SetBulletType(745);
			bulletScript.SetTargetCube(cubesScriptReflection[targetRow, targetCo]);
			cubesScriptReflection[targetRow, targetCo].BallTargetd = true;
			GetInstance().FlyingBeansNum++;
		}
	}
	/// <summary>
	/// Single-attempt version of GrowBallRandom, with the same marking and counter update.
	/// </summary>
	public void GrowOneBallRandom(int xCo, int yCo){
		for(int k =0 ; k<1; k++){
			int targetCo = 0;
			int targetRow = 0;
			GetARandomFruitForBall(out targetRow, out targetCo);
			if(cubesScriptReflection[targetRow, targetCo] == null){
				continue;
			}
			GameObject bullet = (GameObject)GameObject.Instantiate(ballBulletPrefab);
			bullet.transform.parent = _gamePanel.transform;
			bullet.transform.localPosition = GetCubePosition(xCo, yCo);
			bullet.transform.localPosition = new Vector3(   bullet.transform.localPosition.x, 
			                                             bullet.transform.localPosition.y, 
			                                             bullet.transform.localPosition.z-10);
			BallBulletScript bulletScript = bullet.GetComponent(typeof(BallBulletScript)) as BallBulletScript;
			bulletScript.SetBulletType(745);
			bulletScript.SetTargetCube(cubesScriptReflection[targetRow, targetCo]);
			cubesScriptReflection[targetRow, targetCo].BallTargetd = true;
			GetInstance().FlyingBeansNum++;
		}
	}
	
	/// <summary>
	/// Makes three attempts to fire eggy bullets at cubes from GetARandomFruitForEggy. Empty picks
	/// are skipped, and each bullet adds one to FlyingBeansNum.
	/// </summary>
	public void GrowEggyRandom(int xCo, int yCo){
		for(int k =0 ; k<3; k++){
			int targetCo = 0;
			int targetRow = 0;
			GetARandomFruitForEggy(out targetRow, out targetCo);
			if(cubesScriptReflection[targetRow, targetCo] == null){
				continue;
			}
			GameObject bullet = (GameObject)GameObject.Instantiate(eggyBulletPrefab);
			bullet.transform.parent = _gamePanel.transform;
			bullet.transform.localPosition = GetCubePosition(xCo, yCo);
			bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, 
			                                             bullet.transform.localPosition.y, 
			                                             bullet.transform.localPosition.z-10);
			EggyBulletScript bulletScript = bullet.GetComponent(typeof(EggyBulletScript)) as EggyBulletScript;
			bulletScript.SetBulletType(760);
			bulletScript.SetTargetCube(cubesScriptReflection[targetRow, targetCo]);
			GetInstance().FlyingBeansNum++;
		}
	}
}
