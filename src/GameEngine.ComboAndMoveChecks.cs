/*
 * Runs the match board's between-move checks for GameEngine: combo banners, boss bullet volleys,
 * sliding star runs left, detecting busy cubes, and searching for any swap that would line up
 * three. CheckIfCanSwitch tests each swap by writing a neighbour's value into _data, asking
 * CheckIfCanSwitchSingle whether the original type would line up at that neighbour, and then
 * restoring the cell. The first hit goes through StoreHint into hintX, hintY and hintDirection,
 * which ShowHint2 later reads to call ShowHintSniff on both cells. The board scans share _data,
 * _cubeData, the script and type reflection arrays, and a visible window that starts at
 * _currentWindowStartRow and spans WINDOW_HEIGHT rows. The unmask and unchain notifications either
 * pull empty cells above down with FallOneLevel or defer work through pending flags and frame
 * counters.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Plays a sound and spawns two sprites from victorySpritePrefab, a background and a word,
	/// chosen by matchCombo. Values 2 to 6 pick sounds 32 to 36 and the sprites ComboTextGood,
	/// ComboTextGreat, ComboTextExcellent, ComboTextAmazing and ComboTextUnblievable. Anything
	/// above 6 reuses the level-6 sound and word.
	/// </summary>
	public void ShowComboText()
	{
		if ( !_gamePlaying )	return;
		// Background sprites take depth 120 and the word sprite 121, one higher, in every branch.
		int depth = 120;

		// Checked before the switch because the cases only go up to 6; for example, matchCombo 9
		// takes this branch and gets the same sound and sprites as 6.
		if ( matchCombo > 6 )
		{
			MusicManager.GetInstance().PlaySE( 36, 100, 2 );
			
			GameObject cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
			cmbObj.transform.parent = _powerPanel.transform;
			cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
			// Subtracting the panel's local position cancels its offset, so with an unscaled,
			// unrotated panel the sprite sits at 320, 420 in the panel's parent space; its scale
			// starts at zero.
			cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
			SpriteUpInDownOut1 comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
			comboUIDO.SpriteName = "ComboTextBg";
			comboUIDO.Depth = depth;
			// The background uses a Y offset of 1 and a LastTime of 0.4, while the word set below
			// uses 80 and 0.55; both use an InTime of 0.4.
			comboUIDO.InYOffsetPos = 1;
			comboUIDO.InTime = 0.4f;
			comboUIDO.LastTime = 0.4f;
			
			cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
			cmbObj.transform.parent = _powerPanel.transform;
			cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
			cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
			comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
			comboUIDO.SpriteName = "ComboTextUnblievable";
			comboUIDO.Depth = depth+1;
			comboUIDO.InYOffsetPos = 80;
			comboUIDO.InTime = 0.4f;
			comboUIDO.LastTime = 0.55f;
			
			// Every branch that shows a banner resets the count, so the same combo is not shown
			// again on the next call.
			matchCombo = 0;
		}
		else
		{
			switch ( matchCombo )
			{
			// A single match shows nothing and does not reset matchCombo, so the count can keep
			// building.
			case 1 :
				break;
			case 2 :
				{
					MusicManager.GetInstance().PlaySE( 32, 100, 2 );
					
					GameObject cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					SpriteUpInDownOut1 comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextBg";
					comboUIDO.Depth = depth;
					comboUIDO.InYOffsetPos = 1;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.4f;

					cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextGood";
					comboUIDO.Depth = depth+1;
					comboUIDO.InYOffsetPos = 80;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.55f;
					
					matchCombo = 0;
				}					
				break;
			case 3 :
				{
					MusicManager.GetInstance().PlaySE( 33, 100, 2 );
					
					GameObject cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					SpriteUpInDownOut1 comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextBg";
					comboUIDO.Depth = depth;
					comboUIDO.InYOffsetPos = 1;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.4f;
					
					cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextGreat";
					comboUIDO.Depth = depth+1;
					comboUIDO.InYOffsetPos = 80;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.55f;

					matchCombo = 0;
				}					
				break;
			case 4 :
				{
					MusicManager.GetInstance().PlaySE( 34, 100, 2 );
				
					GameObject cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					SpriteUpInDownOut1 comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextBg";
					comboUIDO.Depth = depth;
					comboUIDO.InYOffsetPos = 1;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.4f;

					cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextExcellent";
					comboUIDO.Depth = depth+1;
					comboUIDO.InYOffsetPos = 80;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.55f;
					
					matchCombo = 0;
				}					
				break;
			case 5 :
				{
					MusicManager.GetInstance().PlaySE( 35, 100, 2 );
					
					GameObject cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					SpriteUpInDownOut1 comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextBg";
					comboUIDO.Depth = depth;
					comboUIDO.InYOffsetPos = 1;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.4f;
					
					cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextAmazing";
					comboUIDO.Depth = depth+1;
					comboUIDO.InYOffsetPos = 80;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.55f;
					
					matchCombo = 0;
				}					
				break;
			// Same sound and word as the branch for values above 6.
			case 6 :
				{
					MusicManager.GetInstance().PlaySE( 36, 100, 2 );
									
					GameObject cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					SpriteUpInDownOut1 comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextBg";
					comboUIDO.Depth = depth;
					comboUIDO.InYOffsetPos = 1;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.4f;

					cmbObj = (GameObject)GameObject.Instantiate( victorySpritePrefab ); 
					cmbObj.transform.parent = _powerPanel.transform;
					cmbObj.transform.localScale = new Vector3( 0, 0, 0 );
					cmbObj.transform.localPosition = new Vector3(320-_powerPanel.transform.localPosition.x, 420-_powerPanel.transform.localPosition.y, -10);
					comboUIDO = (SpriteUpInDownOut1)cmbObj.GetComponent( typeof( SpriteUpInDownOut1 ) ); 
					comboUIDO.SpriteName = "ComboTextUnblievable";
					comboUIDO.Depth = depth+1;
					comboUIDO.InYOffsetPos = 80;
					comboUIDO.InTime = 0.4f;
					comboUIDO.LastTime = 0.55f;
					
					matchCombo = 0;
				}					
				break;
			// Zero or negative counts land here and are left unchanged.
			default :
				break;
			}	
		}
	}

	/// <summary>
	/// Walks every object in allCubes. Trapped cubes get TrappedRefill first, then each cube not on
	/// a background-shadow cell has its OutputNum set to 1. Cubes on shadow cells keep their
	/// current OutputNum.
	/// </summary>
	public void ResetCubesOutputNums()
	{
		foreach ( GameObject curGb in allCubes )
		{
			GameCube cs = (GameCube)curGb.GetComponent( typeof( GameCube ) );
			if ( cs.Trapped )
			{
				cs.TrappedRefill();
			}
			
			if ( !IsBackgroundShadow( cs.GetCOX(), cs.GetCOY() ) )
			{
				cs.OutputNum = 1;
			}
		}		
	}
	
	public int FlyingBossBullet
	{
		get
		{
			return flyingBossBullet;
		}
		
		set
		{
			flyingBossBullet = value;
		}
	}
	/// <summary>
	/// True while flyingBossBullet is above zero.
	/// </summary>
	public bool BossAtttacking
	{
		get
		{
			return flyingBossBullet>0;
		}	
	}
	
	/// <summary>
	/// Raises _boostAttackingFlag, waits 0.8 seconds of scaled game time and then clears it,
	/// logging on entry and exit.
	/// </summary>
	IEnumerator InvokeBossAttackCo()
	{
		_boostAttackingFlag = true;
		
		Debug.Log( "InvokeBossAttackCo  enter  " );
		yield return new WaitForSeconds( 0.8f );
		_boostAttackingFlag = false;
		Debug.Log( "InvokeBossAttackCo  leave  " );
	}
	/// <summary>
	/// Fires up to targetNum bullets from the banner's boss anchor at random fruit cells, each with
	/// a random type from 1 to targetTypeNum. It first runs CheckDisappearAfterBossAttack through
	/// the singleton.
	/// </summary>
	public void InvokeBossAttack( int targetNum, int targetTypeNum )
	{
		Debug.Log( "InvokeBossAttack  enter  " + "targetnum=" + targetNum + ", targetTyepNum=" + targetTypeNum );
		GameEngine.GetInstance().CheckDisappearAfterBossAttack();
			
		// The first two chosen cells are remembered in these pairs. They start at -1 so that no
		// real cell matches them before anything is picked.
		int ctTmp = -1;
		int xCoTmp1=ctTmp;
		int yCoTmp1=ctTmp;
		int xCoTmp2=ctTmp;
		int yCoTmp2=ctTmp;
		for ( int i=0; i<targetNum; i++ )
		{
			int xCo, yCo;
			GetARandomFruitForBoss( out xCo, out yCo );
			// Rerolls while the pick equals one of the first two targets; from the third target
			// on, a pick is compared only with those two.
			while ( ( xCo==xCoTmp1 && yCo==yCoTmp1) || (xCo==xCoTmp2 && yCo==yCoTmp2) )
			{
				GetARandomFruitForBoss( out xCo, out yCo );
			}
			if ( i == 0 )
			{
				xCoTmp1 = xCo;
				yCoTmp1 = yCo;
			}
			else if ( i == 1 )
			{
				xCoTmp2 = xCo;
				yCoTmp2 = yCo;
			}
			
			// A cell with no cube script still uses up one of the targetNum turns, so fewer
			// bullets than targetNum may be spawned.
			if ( cubesScriptReflection[xCo,yCo] == null )
			{
				continue;
			}
		
			GameObject tmpGo;
			
			tmpGo = (GameObject)GameObject.Instantiate( bossBulletPrefab );
			tmpGo.transform.parent = _powerPanel.transform;			
			// The world position is taken from the anchor first. The local offset below is then
			// applied in _powerPanel space, shifting down by 40 and 30 toward the camera
			// on z.
			tmpGo.transform.position = GameTopBannerView.GetInstance().bossCubeTargetAnchor.transform.position; 
			tmpGo.transform.localPosition = new Vector3( tmpGo.transform.localPosition.x, tmpGo.transform.localPosition.y - 40, tmpGo.transform.localPosition.z-30 ); 
			BossAttackBulletScript bulletScript = (BossAttackBulletScript)tmpGo.GetComponent( typeof( BossAttackBulletScript ) );
			
			// Random.Range with int bounds excludes the upper bound, so targetTypeNum 3 gives type
			// 1, 2 or 3.
			bulletScript.SetBulletType( UnityEngine.Random.Range( 1, targetTypeNum+1 ) );

			bulletScript.SetTargetCube( cubesScriptReflection[xCo, yCo] );
		}	

		if ( targetNum > 0 )
		{
			// The coroutine is started by name, so the same string can stop it. It holds
			// _boostAttackingFlag true for 0.8 seconds.
			StartCoroutine( "InvokeBossAttackCo" );
		}
	}
	
	/// <summary>
	/// Slides vertical runs of valid stars into empty columns to their left and returns true if any
	/// run moved. Columns are scanned from 1 rightward and rows only within the visible window;
	/// each run spans xCoStart to xCoLast in one column.
	/// </summary>
	public bool CheckMoveLeft()
	{
		bool ret = false;
		
			int xCoStart=0;
			int xCoLast=0;
			int yCoLeftMost=0;
			
			bool localDebug = false;
			
			if ( localDebug )	Debug.Log( "CheckMoveLeft  enter=====================" );
			for ( int curJ=1; curJ<colum; curJ++ )
			{
				for ( int curI=_currentWindowStartRow; curI<_currentWindowStartRow+WINDOW_HEIGHT; curI++ )
				{
					if ( IsValidStar( curI, curJ ) )
					{
						xCoStart = curI;
						// Advances curI past the run; the outer row loop's own increment then also
						// skips the first row that is not a valid star.
						for ( ; IsValidStar( curI, curJ ); curI++ )
						{	
						}
						xCoLast = curI-1;
						yCoLeftMost = curJ-1;
						
						// A run that starts on the window's first row can slide over several
						// columns: it walks left while each column is empty over the same rows,
						// then moves to the leftmost empty one. Example: run in column 3, columns
						// 2 and 1 empty, column 0 not; yCoLeftMost stops at 0 and the run moves to
						// column 1.
						if ( xCoStart == _currentWindowStartRow )
						{
							for ( ; IsEmyptColum( yCoLeftMost, xCoStart, xCoLast ); yCoLeftMost-- )
							{
							}
							if ( yCoLeftMost+1 < curJ )
							{
								MoveColumSecToLeft( curJ, xCoStart, xCoLast, yCoLeftMost+1 );	
								ret = true;
							}							
						}
						else 
						{
							// A run that starts lower moves by only one column, and only if that
							// column is empty over its rows.
							if ( IsEmyptColum( yCoLeftMost, xCoStart, xCoLast ) )
							{
								MoveColumSecToLeft( curJ, xCoStart, xCoLast, yCoLeftMost );
								ret = true;							
							}
						}
					}
				}
			}
		
		return ret;
	}
	/// <summary>
	/// Tells whether a cube of the given type at xCo, yCo would be part of at least three in a
	/// straight line. It counts itself plus unbroken matching neighbours up and down within the
	/// window rows, or left and right. The cell's own value is not read, so CheckIfCanSwitch writes
	/// the swapped value into _data beforehand. Example: matching types in the rows above and below
	/// give num 3 and true.
	/// </summary>
	bool CheckIfCanSwitchSingle( int xCo, int yCo, int type )
	{
		int num;
		int i;
		bool ret = false;
		
		// Cells outside the visible window or the column range never count, so a swap into the row
		// just below the window fails here.
		if ( xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow+WINDOW_HEIGHT )
		{
			return ret;
		}
		
		if ( yCo<0 || yCo>=colum  )
		{
			return ret;
		}
		
		// 如果是不可移动的球, 直接返回 false
		GameCube cs = (GameCube)_cubeData[xCo,yCo].GetComponent( typeof( GameCube ) );
		if ( cs.IsNonClickableCube() )
		{
			return ret;
		}
		
		num = 1;
		i = xCo - 1;
		for ( ; i>=_currentWindowStartRow; i-- )
		{
			if ( IsCubeOfType( i, yCo, type ) )
			{
				num ++;
			}
			else
			{
				// Setting i past the loop bound stops the scan at the first cell of another type,
				// so only an unbroken run is counted; the same is done in each of the four scans.
				i=-1;
			}
		}
		
		i = xCo + 1;
		for ( ; i<_currentWindowStartRow+WINDOW_HEIGHT; i++ )
		{
			if ( IsCubeOfType( i, yCo, type ) )
			{
				num ++;
			}
			else
			{
				i=100;
			}
		}
		
		if ( num >= 3 )
		{
			ret = true;
		}
		
		// The horizontal count starts over; reaching three in either direction is enough.
		num = 1;
		i = yCo - 1;
		for ( ; i>=0; i-- )
		{
			if ( IsCubeOfType( xCo, i, type ) )
			{
				num ++;
			}
			else
			{
				i=-1;
			}			
		}	
		
		i = yCo + 1;
		for ( ; i<colum; i++ )
		{
			if ( IsCubeOfType( xCo, i, type ) )
			{
				num ++;
			}
			else
			{
				i=100;
			}			
		}
		
		if ( num >= 3 )
		{
			ret = true;
		}
		
		return ret;		
	}
	
	/// <summary>
	/// True while _powerFlyNum is above zero.
	/// </summary>
	bool HavePowerSplashing()
	{
		return _powerFlyNum>0;
	}
	
	/// <summary>
	/// Same busy test as HaveMovingCubes, except that a moving, destroying or falling bug cube does
	/// not count as busy.
	/// </summary>
	public bool HaveMovingCubesExBug()
	{
		if ( DestroyingCubes ) return true;
		
		if ( IsGameReiniting() )	return true;
		
		// Rows are scanned from the window start down to the last board row, not only the
		// WINDOW_HEIGHT visible rows.
		for ( int curI=_currentWindowStartRow; curI<row; curI++ )
		{
			for ( int curJ=0; curJ<colum; curJ++ )
			{
				if ( cubesTypeReflection[curI,curJ]>0&&cubesScriptReflection[curI,curJ]!=null )
				{
					if ( cubesScriptReflection[curI,curJ].IsMoving() ||  cubesScriptReflection[curI,curJ].IsDestroying() || cubesScriptReflection[curI,curJ].IsFalling() )
					{
						if ( !cubesScriptReflection[curI,curJ].IsBugCube() )
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Same test as HaveMovingCubes below, with an identical body.
	/// </summary>
	public bool HaveMovingCubesEx()
	{
		if ( DestroyingCubes ) return true;
		
		if ( IsGameReiniting() )	return true;
		
		for ( int curI=_currentWindowStartRow; curI<row; curI++ )
		{
			for ( int curJ=0; curJ<colum; curJ++ )
			{
				if ( cubesTypeReflection[curI,curJ]>0&&cubesScriptReflection[curI,curJ]!=null )
				{
					if ( cubesScriptReflection[curI,curJ].IsMoving() ||  cubesScriptReflection[curI,curJ].IsDestroying() || cubesScriptReflection[curI,curJ].IsFalling() )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Returns true as soon as the board is destroying cubes, is reinitialising, or any cell with a
	/// positive type and a script reports moving, destroying or falling. It returns false only when
	/// all of these are idle.
	/// </summary>
	public bool HaveMovingCubes()
	{
		if ( DestroyingCubes ) return true;
		
		if ( IsGameReiniting() )	return true;
		
		for ( int curI=_currentWindowStartRow; curI<row; curI++ )
		{
			for ( int curJ=0; curJ<colum; curJ++ )
			{
				if ( cubesTypeReflection[curI,curJ]>0&&cubesScriptReflection[curI,curJ]!=null )
				{
					if ( cubesScriptReflection[curI,curJ].IsMoving() ||  cubesScriptReflection[curI,curJ].IsDestroying() || cubesScriptReflection[curI,curJ].IsFalling() )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}		
	
	/// <summary>
	/// Shows the stored hint by calling ShowHintSniff on both cells of the swap. It is skipped
	/// while cubes move, after victory, or when no moves remain.
	/// </summary>
	public void ShowHint2()
	{
		if ( HaveMovingCubes() )
		{
			return;
		}
		
		if ( StageManager.GetInstance().CheckVictory() )
		{
			return;
		}	
		
		if ( StageManager.GetInstance().StageMoves <= 0 )
		{
			return;
		}
		
		GameCube targetScript;
		
		int hintX2 = hintX;
		int hintY2 = hintY+1;
		int hintDir2 = 3;
		// Maps the stored direction to the partner cell and its opposite code, matching what
		// CheckIfCanSwitch stores. Code 4 pairs with row hintX-1 and gets 3, 3 pairs with row
		// hintX+1 and gets 4, 1 pairs with column hintY-1 and gets 2, and 2 pairs with column
		// hintY+1 and gets 1. Any other value keeps the defaults set above.
		switch ( hintDirection )
		{
		case 4 :
			hintX2 = hintX-1;
			hintY2 = hintY;
			hintDir2 = 3;
			break;
		case 3 :
			hintX2 = hintX+1;
			hintY2 = hintY;
			hintDir2 = 4;
			break;
		case 1 :
			hintX2 = hintX;
			hintY2 = hintY-1;
			hintDir2 = 2;
			break;
		case 2 :
			hintX2 = hintX;
			hintY2 = hintY+1;
			hintDir2 = 1;
			break;
		default :
			break;
		}
		
		// Either cell may have no cube script; each side is shown only when a script is found.
		targetScript = GetCubeScriptWithTarget( hintX, hintY );
		if ( targetScript!=null )
		{			
			targetScript.ShowHintSniff( hintDirection, 3 );
		}
	
		targetScript = GetCubeScriptWithTarget( hintX2, hintY2 );
		if ( targetScript!=null )
		{
			targetScript.ShowHintSniff( hintDir2, 3 );
		}
	}
	
	/// <summary>
	/// Runs CheckHintCanEliminate for the stored hint cell with that cell's current type from
	/// _data, then clears the selection; the returned count is kept only in a local.
	/// </summary>
	public void ShowHint()
	{
		 int hintNum = CheckHintCanEliminate( hintX, hintY, _data[hintX,hintY] );
		
		ClearSelection();	
	}
	

	
	/// <summary>
	/// Records a cell pair and a cube type in the hintX1, hintY1, hintX2, hintY2 and hintCubeType
	/// fields, separate from the single-cell hint kept by StoreHint.
	/// </summary>
	void StoreHint2( int x1, int y1, int x2, int y2, int cType )
	{
		hintX1 = x1;
		hintY1 = y1;
		hintX2 = x2;
		hintY2 = y2;
		hintCubeType = cType;
	}
		
	/// <summary>
	/// Records the cell and direction code that ShowHint2 reads; CheckIfCanSwitch calls it just
	/// before setting _hintValid.
	/// </summary>
	void StoreHint( int x, int y, int direction )
	{
		hintX = x;
		hintY = y;
		hintDirection = direction;
	}

	/// <summary>
	/// True when the cell is on the board, holds a positive type and a cube object, is of cubeType,
	/// and at least one of its eight neighbours has the same type, leaving out the neighbour named
	/// by ed. Codes 1 to 4 are yCo-1, yCo+1, xCo+1 and xCo-1. Codes 5 to 8 are the diagonals
	/// xCo+1,yCo-1; xCo-1,yCo-1; xCo+1,yCo+1; and xCo-1,yCo+1. Any other ed leaves out nothing.
	/// </summary>
	bool HaveCubeTypeExceptDirect( int xCo, int yCo, int cubeType, int ed )
	{
		if ( xCo < 0 || xCo >= row )
		{
			return false;
		}
		
		if ( yCo < 0 || yCo >= colum )
		{
			return false;
		}
		
		if ( _data[xCo,yCo] <= 0 )
		{
			return false;
		}
		
		if ( _cubeData[xCo,yCo] == null )
		{
			return false;
		}
		
		if ( !IsCubeOfType( xCo, yCo, cubeType ) )
		{
			return false;
		}

		if ( ed!=1 && IsCubeOfType( xCo, yCo-1, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=5 && IsCubeOfType( xCo+1, yCo-1, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=6 && IsCubeOfType( xCo-1, yCo-1, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=2 && IsCubeOfType( xCo, yCo+1, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=7 && IsCubeOfType( xCo+1, yCo+1, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=8 && IsCubeOfType( xCo-1, yCo+1, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=3 && IsCubeOfType( xCo+1, yCo, cubeType ) )
		{
			return true;
		}
		
		if ( ed!=4 && IsCubeOfType( xCo-1, yCo, cubeType ) )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// A cube can move only when it is on the board, has a positive type and an object, and is
	/// neither trapped nor chained.
	/// </summary>
	bool CanMovingCube( int xCo, int yCo )
	{
		if ( xCo < 0 || xCo >= row )
		{
			return false;
		}

		if ( yCo < 0 || yCo >= colum )
		{
			return false;
		}
		
		if ( _data[xCo,yCo] <= 0 )
		{
			return false;
		}
		
		if ( _cubeData[xCo,yCo] == null )
		{
			return false;
		}
		
		GameCube cs = (GameCube)_cubeData[xCo,yCo].GetComponent( typeof( GameCube ) );
		if ( cs.Trapped )
		{
			return false;
		}
		
		if ( IsCubeChained( xCo, yCo ) )
		{
			return false;
		}
			
		return true;
	}
	
	// 是否有交换的可能
	bool CheckIfCanSwitch()
	{
		// Each busy state returns true, reporting a possible swap without searching; the search
		// below runs only once the board is settled.
		bool localDebug = false;
		
		if ( localDebug )	Debug.Log( "CheckIfCanSwitch  enter" );
		if ( Splashing )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  splashing" );
			return true;
		}
		
		if ( ! gameInitFinished )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  !gameInitFinished" );
			return true;
		}
		
		if ( InState( GAME_STATE_INIT ) )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  in state GAME_STATE_INIT" );
			return true;
		}
		
		if ( IsViewWindowMoving() )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  IsViewWindowMoving" );
			return true;
		}
			
		if ( !GameTimePlaying() )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  !GameTimePlaying" );
			return true;
		}
		
		if ( destroyingCubesFlag )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  DestroyingCubes" );
			return true;			
		}
		
		if ( IsViewWindowMoving() )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  IsViewWindowMoving" );
			return true;			
		}		
		
		if ( HaveMovingCubes() )
		{
			if ( localDebug )	Debug.Log( "CheckIfCanSwitch  have moving cubes" );
			return true;
		}
		
		// Walks the visible window cell by cell and tries the four swaps of each movable cube,
		// returning true at the first swap that would line up three. False means no swap anywhere
		// in the window works.
		int i, j, type, typeTmp;
		GameCube tmpCs;
		for ( i=_currentWindowStartRow; i<_currentWindowStartRow+WINDOW_HEIGHT; i++ )
		{
			for ( j=0; j<colum; j++ )
			{
				if ( localDebug )	
				{
					Debug.Log( "[" + i + "," + j + "]" + " loop once" );
				}
				
				// Walls, blank cells, mushrooms, foam, fixed foam, hats, empty slots, and
				// non-clickable or chained cubes cannot start a swap.
				if ( StageManager.GetInstance().BackgroundBlockWall( i, j ) )
				{
					continue;
				}
				
				if ( StageManager.GetInstance().BackgroundBlockBlankNoCube( i, j ) )
				{
					continue;
				}
				
				if ( IsCubeMushroom( i, j ) )
				{
					continue;
				}
				
				if ( IsCubeFoam( i, j ) )
				{
					continue;
				}
				
				if ( IsCubeFoamFix( i, j ) )
				{
					continue;
				}
				
				if ( IsCubeHat( i, j ) )
				{
					continue;
				}
				
				// 如果 Cube 为 null 则跳过
				if ( _cubeData[i,j] == null )
				{
					continue;
				}
				
				tmpCs = (GameCube)_cubeData[i,j].GetComponent( typeof( GameCube ) );
				if ( tmpCs.IsNonClickableCube() )
				{
					continue;
				}
						
				if ( tmpCs.IsChained() )
				{
					continue;
				}
						
				type = tmpCs.GetCubeType();

				// typeTmp holds the cell's real value. For each neighbour, the cell temporarily
				// takes the neighbour's value as if swapped, and typeTmp is tested at the
				// neighbour's position. The other half of the same swap is tested when the scan
				// reaches the neighbour, provided that cell is not skipped.
				typeTmp = _data[i,j];
				// The neighbour at i-1 must lie at or below the window's first row; a hit stores
				// direction 4.
				if ( i >=1+_currentWindowStartRow )
				{
					_data[i,j] = _data[i-1,j];
					// 如果是链条就不返回
					if ( !IsCubeChained( i-1, j ) 
						&& !StageManager.GetInstance().BackgroundBlockWall( i-1, j ) 
						&& !IsCubeMushroom( i-1, j ) 
						&& _cubeData[i-1,j] != null 
						&& CheckIfCanSwitchSingle( i-1, j, typeTmp ) )
					{
						if ( localDebug )	Debug.Log( "CheckIfCanSwitch 1  i=" + i + ",j=" + j + " - DOWN" );
						// 恢复原状态
						_data[i,j] = typeTmp;
						StoreHint( i, j, 4 );
						_hintValid = true;
						return true;
					}
				}
				// Restores the cell after a failed test so the next direction sees the real board;
				// on success it is restored inside the if before returning.
				_data[i,j] = typeTmp;
					
				// A hit with the neighbour at i+1 stores direction 3.
				if ( i < row-1 )
				{
					_data[i,j] = _data[i+1,j];
					if ( !IsCubeChained( i+1, j ) 
						&& !StageManager.GetInstance().BackgroundBlockWall( i+1, j ) 
						&& !IsCubeMushroom( i+1, j ) 
						&& _cubeData[i+1,j] != null 
						&& CheckIfCanSwitchSingle( i+1, j, typeTmp ) )
					{
						if ( localDebug )	Debug.Log( "CheckIfCanSwitch 3  i=" + i + ",j=" + j + " - UP" );
						// 恢复原状态
						_data[i,j] = typeTmp;
						StoreHint( i, j, 3 );
						_hintValid = true;
						return true;
					}
				}
				_data[i,j] = typeTmp;
					
				// The left neighbour stores direction 1 and the right neighbour direction 2, the
				// codes that ShowHint2 maps back to the partner column.
				if ( j >= 1 )
				{
					_data[i,j] = _data[i,j-1];
					if ( !IsCubeChained( i, j-1 ) 
						&& !StageManager.GetInstance().BackgroundBlockWall( i, j-1 ) 
						&& !IsCubeMushroom( i, j-1 ) 
						&& _cubeData[i,j-1] != null 
						&& CheckIfCanSwitchSingle( i, j-1, typeTmp ) )
					{
						if ( localDebug )	Debug.Log( "CheckIfCanSwitch 5  i=" + i + ",j=" + j + " - LEFT" );
						// 恢复原状态
						_data[i,j] = typeTmp;
						StoreHint( i, j, 1 );
						_hintValid = true;
						return true;
					}
				}
				_data[i,j] = typeTmp;

				if ( j < colum-1 )
				{
					_data[i,j] = _data[i,j+1];
					if ( !IsCubeChained( i, j+1 ) 
						&& !StageManager.GetInstance().BackgroundBlockWall( i, j+1 ) 
						&& !IsCubeMushroom( i, j+1 ) 
						&& _cubeData[i,j+1] != null 
						&& CheckIfCanSwitchSingle( i, j+1, typeTmp ) )
					{
						if ( localDebug )	Debug.Log( "CheckIfCanSwitch 7  i=" + i + ",j=" + j + " - RIGHT" );
						// 恢复原状态
						_data[i,j] = typeTmp;
						StoreHint( i, j, 2 );
						_hintValid = true;
						return true;
					}
				}
				_data[i,j] = typeTmp;
			}
		}	
		
		return false;		
	}
	
	/// <summary>
	/// Logs _data and _cubeData for every row of one column.
	/// </summary>
	void DebugColum( int colNum )
	{
		for ( int i=0; i<row; i++ )
		{
			Debug.Log( "_data[" + i + "," + colNum + "]=" + _data[i,colNum] );
			Debug.Log( "_cubeData[" + i + "," + colNum + "]=" + _cubeData[i,colNum] );
		}
	}
	
	/// <summary>
	/// Defers an empty-cell check by raising _pendingCheckEmpty and restarting its frame counter;
	/// the position and script are not read.
	/// </summary>
	public void NotifyCubeArrowMoveFinish( int xCo, int yCo, GameCube cubeScript )
	{
		_pendingCheckEmpty = true;
		_pendingCheckEmptyFrameIndex = 0;
	}

	/// <summary>
	/// Handles a cube whose mask was removed. A fixed cube only schedules a swap check. If the cell
	/// above is off the window, a wall, fixed, holding a target or non-empty, CheckEmptyCubeSlide
	/// runs instead; otherwise the empty cells above are pulled down.
	/// </summary>
	public void NotifyCubeNMusked( int xCo, int yCo, GameCube cubeScript )
	{
		if ( cubeScript.IsFixedCube() )
		{
			_pendingCheckIfCanSwitch = true;
			_pendingCheckFrameIndex = 0;
			return;
		}
		
		if ( xCo <= _currentWindowStartRow )
		{
			CheckEmptyCubeSlide();
			return;
		}
		
		if ( StageManager.GetInstance().BackgroundBlockWall( xCo-1, yCo ) )
		{
			CheckEmptyCubeSlide();
			return;
		}
		
		if ( IsCubeFixed( xCo-1, yCo ) )
		{
			CheckEmptyCubeSlide();
			return;
		}

		if ( HaveCubeWithTarget( xCo-1, yCo ) )
		{
			CheckEmptyCubeSlide();
			return;
		}
		
		if ( _data[xCo-1,yCo] != 0 )
		{
			CheckEmptyCubeSlide();
			return;
		}

		// Clears this cell, then calls FallOneLevel on each cell from xCo-1 upward to the window's
		// first row, stopping at the first cell that is non-empty, a wall, fixed or holding a
		// target. Example: xCo 5 with rows 4 and 3 empty and row 2 a wall gives two calls, for
		// rows 4 and 3.
		_data[xCo,yCo] = 0;
		int fallCount=0;
		for ( int i=xCo-1; i>=_currentWindowStartRow; i-- )
		{
			if ( _data[i,yCo] != 0 )
			{
				break;
			}
			
			if ( StageManager.GetInstance().BackgroundBlockWall( i, yCo ) )
			{
				break;
			}
			
			if ( IsCubeFixed( i, yCo ) )
			{
				break;
			}	
			
			if ( HaveCubeWithTarget( i, yCo ) )
			{
				break;
			}
		
			fallCount ++;
			FallOneLevel( i, yCo ); 
		}

	}
	
	/// <summary>
	/// Applies the same falling rule as NotifyCubeNMusked to an unchained cube, written as one
	/// condition. When the rule does not apply, a diamond cube is handed to CubeAtPosition as
	/// CUBE_DIAMOND. Any other cube gets no further handling here, whereas the unmask path calls
	/// CheckEmptyCubeSlide.
	/// </summary>
	public void NotifyCubeNChained( int xCo, int yCo, int type, GameObject cube )
	{
		GameCube cs = (GameCube)cube.GetComponent( typeof( GameCube ) );
		if ( cs.IsFixedCube() )
		{
			_pendingCheckIfCanSwitch = true;
			_pendingCheckFrameIndex = 0;
			return;
		}

		if ( xCo > _currentWindowStartRow
			&& !StageManager.GetInstance().BackgroundBlockWall( xCo-1, yCo )
			&& !IsCubeFixed( xCo-1, yCo )
			&& !HaveCubeWithTarget( xCo-1, yCo )
			&& _data[xCo-1,yCo] == 0 )
		{
			_data[xCo,yCo] = 0;
			int fallCount=0;
			for ( int i=xCo-1; i>=_currentWindowStartRow; i-- )
			{
				if ( _data[i,yCo] != 0 )
				{
					break;
				}
				
				if ( StageManager.GetInstance().BackgroundBlockWall( i, yCo ) )
				{
					break;
				}
				
				if ( IsCubeFixed( i, yCo ) )
				{
					break;
				}

				if ( HaveCubeWithTarget( i, yCo ) )
				{
					break;
				}
				
				fallCount ++;
				FallOneLevel( i, yCo ); 
			}	
			return;
		}

		if ( cs.IsDiamondCube() )
		{
			CubeAtPosition( xCo, yCo, (int)GAME_CUBE_TOUCH.CUBE_DIAMOND, cube );
			return;
		}
	}
	
	public void NotifyCubeDragSwipeFinished( int lastX, int lastY, GameObject cube )
	{
	}
	
	public void SetSuperBombTargetCube( GameObject c )
	{
		_superBombTargetCube = c;
	}
	
	public void PrintDebugMessage( string m )
	{
	}
		
	/// <summary>
	/// Shows the cube's power debug text at 320, 320 on _gamePanel through FloatingTextManager.
	/// </summary>
	public void PringCubePowerDebugMessage( GameCube cubeScript )
	{
		FloatingTextManager.GetInstance().DisplayTextAt( _gamePanel.transform,  320.0f, 320.0f, cubeScript.GetPowerDebugMessage() );
	}
}
