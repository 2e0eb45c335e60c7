/*
 * Drives the match board frame by frame. Update runs a fixed sequence: counters, deferred board
 * checks, reshuffle animations, view scrolling, end-of-stage phases, row-by-row board construction
 * and queued cube births, all sharing the partial class's fields. Most work is started by raising
 * a flag, and Update then delays it with a frame counter that often advances only while nothing on
 * the board is moving. Order matters: the fruit-move check, cube destruction, splash, pending
 * lose, pending victory and pause sections return early, so while any of them is active the hint
 * timer, board construction and births below them do not run. Construction walks a row-major
 * cursor one row per frame, turns each cell's stage background into a cube type plus decorations,
 * and then clears or downgrades the background marker it used.
 */
using UnityEngine;
using ProxGame;
using com.pelvenex.bubblepop;
using com.pelvenex;
using RestClient.Utils;
using RestClient;
using Firebase.Analytics;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Called by Unity once per frame. The sections above the fruit-move check (frame rate, tips,
	/// deferred checks, reshuffles, super power, view scrolling) run on every frame. Everything
	/// after that point can be cut off by a phase return. A new per-frame task placed near the end
	/// will therefore not run during destroying, splash, lose, victory or pause.
	/// </summary>
	void Update ()
	{
		// timeleft counts down by real frame time while frames counts up. When timeleft reaches
		// zero, the frames gathered over the last updateInterval seconds become currentFrameRate.
		// With updateInterval 0.5 at 60 frames per second, currentFrameRate comes out near 30, so
		// the value is frames per interval and equals frames per second only when the interval is
		// 1.
		timeleft -= Time.deltaTime;
		++frames;
		
		// These run before any early return, so the arrow label and the diamond tip shadow keep
		// updating during pause, splash and the lose and victory phases.
		UpdateBottomArrowLabel ();
		UpdateGameDiamondTipsShadow ();
		
		// The index is reset only after it exceeds the count, so it takes every value from 0
		// through POWER_TIPS_FRAME_COUNT inclusive. A count of 20 gives a 21-frame cycle.
		_powerTipsFrameIndex ++;
		// The power tips pulse cycles from 0 to GameCube.POWER_TIPS_FRAME_COUNT.
		if (_powerTipsFrameIndex > GameCube.POWER_TIPS_FRAME_COUNT) {
			_powerTipsFrameIndex = 0;
		}
		if (timeleft <= 0.0) {
			// timeleft is set back to the full interval instead of having the interval added, so
			// any overshoot below zero is dropped and each measuring window starts fresh.
			timeleft = updateInterval;
			currentFrameRate = frames;
			frames = 0;
		}

		// Whenever the dragged-count background is fully opaque, ShowFruitNumDragged is called
		// with zeros. This repeats every frame for as long as the alpha stays at 1 or above.
		if (_fruitNumDraggedBgSprite.alpha >= 1) {
			ShowFruitNumDragged (0, 0);
		}
		
		bool debugFlag = false;
		if (debugFlag) {
			Debug.Log ("GameEngine  Update  enter ");
		}
		// Cleared at the start of each frame, so during the rest of this frame it only reflects
		// destruction marked after this point.
		DestroyCubeCurrentFrameFlag = false;
		// The stage manager's own per-frame update runs before the engine's deferred checks, so
		// those checks see stage state that has already advanced this frame.
		StageManager.GetInstance().Update();
		// The swap check is deferred. Its counter advances only on frames where neither musks nor
		// cubes are moving, and frames with movement pause the count without resetting it. The
		// check runs once the counter exceeds PENDING_CHECK_FRAME_GAP, after GAP + 1 idle frames.
		// The pending flag is cleared before the check, so one request yields one check.
		if (_pendingCheckIfCanSwitch) {
			if (HaveMuskMoving() == false && HaveMovingCubes() == false)
				_pendingCheckFrameIndex ++;

			if (_pendingCheckFrameIndex > PENDING_CHECK_FRAME_GAP) {
				_pendingCheckIfCanSwitch = false;
				// When CheckDisappearAll returns true, this request ends without the window or
				// swap checks. Only a board where it returns false goes on to the window check and
				// then the swap test, and a board with no possible swap is reshuffled through
				// GameReinit.
				if (CheckDisappearAll() == true) {
				} else {
					// A tall board follows its targets down as they are cleared.
					CheckViewWindowMoving ();
					if (CheckIfCanSwitch () == false) {
						GameReinit ();
					}
				}
			}
		}
		
		// The empty-cell check waits for nine frames without musk movement, since the counter must
		// exceed 8, and then calls CheckEmptyCubeAll once. Unlike the swap check, it does not wait
		// for moving cubes.
		if (_pendingCheckEmpty) {
			if (HaveMuskMoving() == false)
				_pendingCheckEmptyFrameIndex ++;

			if (_pendingCheckEmptyFrameIndex > 8) {

				_pendingCheckEmpty = false;
				CheckEmptyCubeAll ();

			}
		}
		
		// Here the moving-cube test is part of the outer condition, so frames with moving cubes
		// skip the block entirely. After eleven idle frames the flag is cleared and the training
		// window is asked for its next step.
		if (_checkTraningPending && HaveMovingCubes() == false) {
			_checkTraningPendingFrameIndex ++;

			if (_checkTraningPendingFrameIndex > 10) {
			
				_checkTraningPending = false;
				MessageWindow.GetInstance().CheckNextTrainingStep ();
			
			}
		
		}
		

		// First reshuffle style. Frame 1 plays a sound and shows the NoMatch1 banner. From frame
		// 31 on, one cell per frame is visited and ReinitTypes is called on its cube. The visit
		// goes across columns from left to right within a row, and through rows from _gameReinitX
		// down to 0. With colum 8 and _gameReinitX starting at 2, the walk takes 24 frames. After
		// it, _gameReinitX is -1 and no more cells are visited.
		if (_gameReinitFlaging) {
			_gameReinitFrameIndex ++;
			if (_gameReinitFrameIndex == 1) {
				MusicManager.GetInstance().PlaySE (31, 100, 3);
				// The banner is created under _powerPanel at zero scale. Its SpriteUpInDownOut1
				// component is given the sprite name, draw depth 34, an 80-unit entry offset and a
				// 0.8 second duration.
				GameObject victoryObject = (GameObject)Instantiate (victorySpritePrefab);
				victoryObject.transform.parent = _powerPanel.transform;
				victoryObject.transform.localScale = new Vector3(0, 0, 0);
				// Subtracting the panel's own local position cancels its offset. With an unscaled,
				// unrotated panel, the banner therefore lands at (320, 420) in the panel's parent
				// space wherever the panel has scrolled. For a panel at (0, -240), the banner's
				// local position is (320, 660).
				victoryObject.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x, 420 - _powerPanel.transform.localPosition.y, -10);
				SpriteUpInDownOut1 flyLable2 = victoryObject.GetComponent (typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
				flyLable2.SpriteName = "NoMatch1";
				flyLable2.Depth = 34;
				flyLable2.InYOffsetPos = 80;
				flyLable2.LastTime = 0.8f;
			}
			// The cell walk starts only after 30 frames, giving the banner time on screen before
			// any cube changes.
			if (_gameReinitFrameIndex > 30) {
				if (_gameReinitX >= 0) { 
	
					// GetCubeScriptWithTarget can return null. Such cells are skipped but still
					// use up their frame, because the cursor moves on either way.
					GameCube script = GetCubeScriptWithTarget (_gameReinitX, _gameReinitY);
					if (script != null)
						script.ReinitTypes ();

					// The column advances every visited frame. When it passes the last column it
					// wraps to 0 and the row goes up by one step toward row 0.
					_gameReinitY ++;
				
					if (_gameReinitY >= colum) {
						_gameReinitY = 0;
						// The coroutine is started while finishing row 0, just before _gameReinitX
						// drops below 0. It therefore begins only after every visited cell has had
						// ReinitTypes called.
						if (_gameReinitX == 0) {
							StartCoroutine ("WaitForCheckReinit");
						}
						_gameReinitX --;
					
					}
				
				}
			
			}
			
		}
		
		//new reinit
		if (_gameNewReinitFlaging) {
			// Second reshuffle style. Frame 1 plays the same sound and shows the same banner. The
			// test below uses equality, so the swap plan is built and launched only on the frame
			// where the counter equals 60, even though the counter keeps growing afterward.
			_gameNewReinitFrameIndex ++;
			
			if (_gameNewReinitFrameIndex == 1) {
				MusicManager.GetInstance().PlaySE (31, 100, 3);
				GameObject victoryObject = (GameObject)Instantiate (victorySpritePrefab);
				victoryObject.transform.parent = _powerPanel.transform;
				victoryObject.transform.localScale = new Vector3(0, 0, 0);
				victoryObject.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x, 420 - _powerPanel.transform.localPosition.y, -10);
				SpriteUpInDownOut1 flyLable2 = victoryObject.GetComponent (typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
				flyLable2.SpriteName = "NoMatch1";
				flyLable2.Depth = 34;
				flyLable2.InYOffsetPos = 80;
				flyLable2.LastTime = 0.8f;
			}
			
			// All planning happens within this one frame. Pairs are chosen first and every flight
			// is launched afterward, so no cube moves before the full plan is known.
			if (_gameNewReinitFrameIndex == 60) {
				
				GameCube script;
				
				//record the moving start index
				//and negative means it's not start yet
				int[,] cubeIndexList = new int[row, colum];
				// Incremented once per planned reshuffle, before any pairing is attempted.
				reinitTryTimes ++;
				// Classification pass. It covers the window rows from _currentWindowStartRow up
				// to, but not including, _currentWindowStartRow + WINDOW_HEIGHT, in every column.
				for (int i = _currentWindowStartRow; i < _currentWindowStartRow + WINDOW_HEIGHT; i++) {
					for (int j = 0; j < colum; j++) {
						cubeIndexList [i, j] = -1;
						if (_cubeData [i, j] == null) {
							cubeIndexList [i, j] = -2;
						} else {
							script = _cubeData [i, j].GetComponent (typeof(GameCube)) as GameCube;
							
							if (!IsCubeCanReinit (script)) {
								
								cubeIndexList [i, j] = -3;
							}
						}
					}
					
				}//record the cube we need to move
				
				
				// Pairing pass. Each movable cube that is still unpaired looks for another
				// unpaired movable cube, and the two record each other. Every pair is therefore
				// symmetric, and no cube ends up in two pairs.
				for (int i = _currentWindowStartRow; i < _currentWindowStartRow + WINDOW_HEIGHT; i++) {
					for (int j = 0; j < colum; j++) {
						
						if (cubeIndexList [i, j] == -2) {
							continue;
						}
						if (cubeIndexList [i, j] == -3) {
							continue;
						}
						// A non-negative entry means this cell was already chosen as someone
						// else's partner earlier in the pass, so it needs no search of its own.
						if (cubeIndexList [i, j] >= 0)
							continue;
						// _cubeData is non-null here, because empty cells were marked -2 and
						// skipped above.
						script = _cubeData [i, j].GetComponent (typeof(GameCube)) as GameCube;
						
						
						if (IsCubeCanReinit (script)) {
							
							// The integer form of Random.Range excludes its upper bound. The
							// random start is therefore a window row and a column from 0 to colum
							// - 1.
							int targetX = Random.Range (_currentWindowStartRow, _currentWindowStartRow + WINDOW_HEIGHT);
							int targetY = Random.Range (0, colum);
							bool exchangeable = false;
							
							// Scan at most 9 * colum cells, starting just after a random cell in
							// the window and wrapping at the last column and last window row.
							// This visits every window cell once, the random one last, so a free
							// partner is found if one exists.
							for (int loopCount = 0; loopCount < WINDOW_HEIGHT * colum; loopCount ++) {
								
								// The column step happens before any test, so the random start
								// cell itself is examined last, after every other window cell.
								targetY++;
								if (targetY >= colum) {
									targetY = 0;
									targetX ++;
									if (targetX >= _currentWindowStartRow + WINDOW_HEIGHT) {
										targetX = _currentWindowStartRow;
									}
								}
								// A cube cannot partner with itself. This matters because the scan
								// passes over the searching cell on its way around the window.
								if (targetX == i && targetY == j) {
									continue;
								}
								// Empty cells, rejected cubes and cells that already have a
								// partner are all passed over, so only free movable cubes can be
								// chosen.
								if (cubeIndexList [targetX, targetY] == -2) {
									continue;
								}
								if (cubeIndexList [targetX, targetY] == -3) {
									continue;
								}
								if (cubeIndexList [targetX, targetY] == -4) {
									continue;
								}
								if (cubeIndexList [targetX, targetY] >= 0)
									continue;
								script = _cubeData [targetX, targetY].GetComponent (typeof(GameCube)) as GameCube;
								if (IsCubeCanReinit (script)) {
									
									// A cell (x, y) is encoded as x * row + y. With row 12,
									// pairing (3, 5) with (7, 2) stores 7 * 12 + 2 = 86 at (3, 5)
									// and 3 * 12 + 5 = 41 at (7, 2). Decoding 86 gives 86 / 12 = 7
									// and 86 % 12 = 2.
									cubeIndexList [targetX, targetY] = i * row + j;
									
									cubeIndexList [i, j] = targetX * row + targetY;
									exchangeable = true;
									break;
								}
								
							}
							
							if (!exchangeable) {
								// No partner was found. Both loop indices are set to 100, and the
								// pairing loops end once that value reaches their bounds. Cells that
								// are already paired still swap below.
								i = j = 100;
							}
						}
					}
				}
				//reinit down
				for (int i = _currentWindowStartRow; i < _currentWindowStartRow + WINDOW_HEIGHT; i++) {
					for (int j = 0; j < colum; j++) {
						if (cubeIndexList [i, j] >= 0) {
							script = _cubeData [i, j].GetComponent (typeof(GameCube)) as GameCube;
							
							// The partner's entry is checked before moving, so a cube whose
							// partner entry is negative stays where it is.
							if (cubeIndexList [cubeIndexList [i, j] / row, cubeIndexList [i, j] % row] < 0) {
								continue;
							}
							// The coordinate is set before the flight starts, so StartReinitFly
							// runs with the destination cell already assigned.
							script.SetGameCoordinate (cubeIndexList [i, j] / row, cubeIndexList [i, j] % row);
							
							script.StartReinitFly ();
						}
					}
				}
				// Started once, after every flight has been launched. The check that follows the
				// reshuffle is left to this coroutine.
				StartCoroutine ("WaitForCheckNewReinit");
			}
		}
		
		// The super power state ends once _gamePanel has had no child named SuperPower for six
		// counted frames. Transform.Find looks up a child by name path, not by searching the whole
		// hierarchy. Frames where the object shows up again do not reset the count.
		if (_superPowerFlag) {
			if (_gamePanel.transform.Find ("SuperPower") == null) {
				_superPowerFrameIndex ++;
				
				if (_superPowerFrameIndex > 5) {
					_superPowerFlag = false;
				}
			}
		}
		
		//update the view window
		if (_viewWindowSlipping) {
			float targetY = - _currentWindowStartRow * tileHeight;
			// The step uses the speed from before this frame's adjustment. It is in units per
			// second, scaled by the frame time.
			float deltaY = viewWindowSpeed * Time.deltaTime;
			
			if (Mathf.Abs (_gamePanel.transform.localPosition.y - targetY) <= 150.0f) {
				viewWindowSpeed -= 2;
				if (viewWindowSpeed < 100) {
					viewWindowSpeed = 100;
				}
			} else {
				viewWindowSpeed += 2;
				if (viewWindowSpeed > VIEW_WINDOW_MOVE_SPEED_MAX) {
					viewWindowSpeed = VIEW_WINDOW_MOVE_SPEED_MAX;
				}
			}
			
			// Snapping when the remaining distance fits in one step keeps the panel from
			// overshooting and bouncing around the target.
			if (Mathf.Abs (_gamePanel.transform.localPosition.y - targetY) <= deltaY) {
				SetViewWindowByY (targetY);
				_viewWindowSlipping = false;
				
				// The first completed scroll marks initial setup as finished. Later scrolls find
				// the flag already true.
				if (gameInitFinished == false) {
					gameInitFinished = true;
				}
				
				// On arrival, row becomes the window's bottom edge, so board loops bounded by row
				// stop there. The arrow, DestoryCubesAboveRow, the empty-cell fill, the stored
				// panel position and the match check then run in that order, before the stage
				// banners and the stuck checks.
				row = _currentWindowStartRow + WINDOW_HEIGHT;
				ShowBottomArrow (_currentWindowStartRow);
				
				DestoryCubesAboveRow ();
				
				CheckEmptyCubeAll ();
				
				// The panel position is stored only after the snap, so it holds the exact target
				// and not a position from partway through the scroll.
				_orignalPosition = _gamePanel.transform.localPosition;
				
				CheckDisappearAll ();
				
				// After a scroll, the stage target banner appears only on stages 2 and 3, and only
				// while the score is still 0 or below. Once points have been scored it does not
				// appear.
				if (StageManager.GetInstance().CurrentStage == 2 && GameView.GetInstance().Score <= 0)
					MessageWindow.GetInstance().ShowStageTargetBanner ();

				if (StageManager.GetInstance().CurrentStage == 3 && GameView.GetInstance().Score <= 0)
					MessageWindow.GetInstance().ShowStageTargetBanner ();
				
				//CHECK IF STUCK
				if (CheckIfCanSwitch () == false) {
					GameReinit ();
				}
				
				_pendingCheckIfCanSwitch = true;
				_pendingCheckFrameIndex = 0;
				// Resetting lastMatchTime makes the 4-second hint timer start from the end of the
				// scroll.
				lastMatchTime = System.DateTime.Now;
				
			}else if (_gamePanel.transform.localPosition.y < targetY) {

				// C# % keeps the sign of the dividend, so for a negative y the remainder lies
				// between -tileHeight and 0. The call fires when this step takes the remainder
				// from -60 or lower to above -60. With tileHeight 100, moving from y = -270
				// (remainder -70) to -250 (remainder -50) calls CheckPowerFruitFlyAgain((int)(-270
				// / 100)), which is -2 because the cast truncates toward zero. This only happens
				// while scrolling upward.
				if (_gamePanel.transform.localPosition.y % tileHeight <= -60f) {
					if ((_gamePanel.transform.localPosition.y + deltaY) % tileHeight > -60f) {
						CheckPowerFruitFlyAgain((int) (_gamePanel.transform.localPosition.y / tileHeight));
					}
				}
				// A panel below its target, at a more negative y, moves up by one step.
				SetViewWindowByY (_gamePanel.transform.localPosition.y + deltaY);
				// The arrow row shown during a scroll is taken from the current position. With
				// tileHeight 100 and y = -270, -(int)(-2.7) gives row 2.
				ShowBottomArrow ( -(int)(_gamePanel.transform.localPosition.y / tileHeight));
			}else{
				// A panel above its target moves down. This direction has no fly-again check.
				SetViewWindowByY (_gamePanel.transform.localPosition.y - deltaY);
				ShowBottomArrow ( - (int)(_gamePanel.transform.localPosition.y / tileHeight));
			}
			
			
		}
		// Fruit-move check. The counter advances every frame. On counts ending in 5 any pigs are
		// destroyed, and on multiples of 10 the board is tested for idleness. A busy board resets
		// the counter to 1, so the next idle test comes 9 frames later and the next pig sweep 4
		// frames later.
		if (_pendingCheckFruitsMoveFlag) {
			_pendingCheckFruitsFrameIndex ++;
			if (_pendingCheckFruitsFrameIndex % 10 == 5 && HavePigs()) {
				DestoryAllPigs();
			}
			if (_pendingCheckFruitsFrameIndex % 10 == 0) {
				// Idle here means no cubes being destroyed, none moving, no props flying and no
				// power animation running.
				if (!DestroyingCubes && !HaveMovingCubes () && !HavePropsFlying () && !PowerAnimingFlag) {
					//check lose
					if (_gamePlaying && StageManager.GetInstance().StageMoves <= 0) {
						GameLosePending();
						return;
					}
					//多了这行，才没有一次次地撞，才不会多次显示showOutWindow（它的重显，会把之前的变形动画等动画取消掉）
					if (MessageWindow.GetInstance().IsShowOutMovesWindow() || 
					    StageManager.GetInstance().StageMoves <= 0)
					{
						return;
					}
					// The fruit check runs only when the stage has moves and no out-of-moves
					// window is showing. The flag is cleared only at that point.
					CheckFruitsMoving();
					_pendingCheckFruitsMoveFlag = false;
				} else {
					_pendingCheckFruitsFrameIndex = 1;
				}
			}
		}
		// While cubes are being destroyed, destroyingCubesLastIndex grows every frame. From the
		// third frame on, destroyingTime is stamped and DestroyingCubesStopCo is started, and this
		// happens again on each later frame while the flag stays set. The return makes splash,
		// lose, victory, hints, construction and births wait.
		if (destroyingCubesFlag) {
			if(destroyingCubesFrameIndex % 1 == 0) {
				++ destroyingCubesLastIndex;
				if(destroyingCubesLastIndex > 2) {
					destroyingTime = System.DateTime.Now;
					
					StartCoroutine ("DestroyingCubesStopCo");
				}
			}
			destroyingCubesFrameIndex ++;
			
			return;
		}
		
		// Splash phase after a win. Every 20th frame, if nothing is moving, splashing or firing,
		// scoreFactor goes back to 1. Splash bullets are then fired while moves remain. With no
		// moves left, the remaining power cubes are triggered instead.
		if (_splashTime) {
			if (_splashTimeIndex % 20 == 0 && 
			    !HaveMovingCubes() && 
			    !HavePowerSplashing() && 
			    !HaveSplashBulletFlying()) {


				scoreFactor = 1;
				if (StageManager.GetInstance().StageMoves > 0)
				{
					// Started as a coroutine, so the bullets fly over later frames. The idle test
					// keeps a new volley from starting while earlier bullets are still in the air.
					StartCoroutine ("FireSplashBullets");
				} 
				else 
				{
					//先让最后留下的power cube有机会连发
					if(!InvokeAllPowerCubes())
					{
                        // InvokeAllPowerCubes returning false ends the phase. The victory dialog
                        // then starts, unless it is already animating.
                        _splashTime = false;
                        if (!_victoryDialogAniming) 
                            StartCoroutine("ShowVictoryDialogCo");
					}

				}
			}
			
			// The index advances even when the idle test failed, so a busy board is retried 20
			// frames later, not on the next frame.
			_splashTimeIndex ++;

			if (debugFlag) {
				Debug.Log ("GameEngine  Update   _splashTime  returned");
			}
			return;
		}
		// Lose phase. In time mode the loss is reported on the third frame. Otherwise a row-by-row
		// animation plays first.
		if (_pendingGameLose) {
			
			if (timeMode) {
				_pendingFrameCount ++;
				if (_pendingFrameCount > 2) {
					
					_pendingGameLose = false;
					GameView.GetInstance().StageLose();
                }
                
            }else{
				
				
				// From count 6, every even count animates one row: count 6 is row 0, 8 is row 1
				// and 10 is row 2, so row r comes at count 6 + 2r. Counts past the last row fail
				// the range test and do nothing.
				_pendingFrameCount ++;
				if (_pendingFrameCount >= 6 && _pendingFrameCount%2 == 0) {
					GameCube script;
					int targetTrappedLine = (_pendingFrameCount - 6) / 2;
					if (targetTrappedLine >= 0 && targetTrappedLine <= row -1) {
						for (int j = 0; j < colum; j++) {
							if (_cubeData [targetTrappedLine, j] != null) {
								script = _cubeData [targetTrappedLine, j].GetComponent (typeof(GameCube)) as GameCube;
								// Every present cube in the row gets SniffStageJump, and empty
								// cells are skipped.
								script.SniffStageJump ();
							}
						}
					}
				}
				
				// The phase ends once the count passes 2 * (row + 5) + 10. With row 9 that is
				// count 39, well after the last row, which is row 8 at count 22. The loss is
				// reported only if moves are still 0 or fewer at that point. Otherwise the phase
				// ends without reporting one.
				if (_pendingFrameCount > 2 * (row + 5) + 10) {
					
					_pendingGameLose = false;
					if (StageManager.GetInstance().StageMoves <= 0) {
						GameView.GetInstance().StageLose();
					}
				}
			}
			// Returning here holds back victory handling, hints, construction and births for the
			// whole lose phase.
			return;
		}
		//win:胜利庆祝阶段
		if (_pendingGameVictory) {
			// The counter advances only while no cubes move and no gather bullets fly, so the
			// 13-frame wait is 13 settled frames, not 13 frames in a row.
			if (!HaveMovingCubes() && !HaveGatherBulletFlying()) {
				_pendingFrameCount++;
			}
			
			if (_pendingFrameCount > 12) {
				
				_pendingGameVictory = false;
				// Remaining power fruits or moves start the splash phase, with _splashMaxStep set
				// to the moves left. Otherwise the victory dialog is shown directly, unless it is
				// already animating. Play stops in both cases.
				if (HavePowerFruits() || StageManager.GetInstance ().StageMoves > 0) {
					_splashTime = true;
					_splashTimeIndex = 0;
					_splashMaxStep = StageManager.GetInstance ().StageMoves;
					_gamePlaying = false;
					ShowGameBackgroundParticle ();
					
				} else {
					//如果还没有提示，就手动提示胜利
					if (!_victoryDialogAniming) {
						StartCoroutine ("ShowVictoryDialogCo");
					}
					_gamePlaying = false;
					
				}
			}
			if (debugFlag) {
				Debug.Log ("GameEngine  Update   pending game victory  returned");
			}
			return;
		}

		// Pause blocks only what follows: hints, board construction and queued births. Everything
		// above still runs, including scrolling and the lose and victory phases.
		if (_gamePause) {
			
			if (debugFlag) {
				Debug.Log ("GameEngine  Update   _gamePause  returned");
			}
			return;
		}
		
		
		// Hints use the wall clock (System.DateTime.Now), not Unity time, so Time.timeScale does
		// not slow them. After 4000 ms with no reset of lastMatchTime, ShowHint2 runs unless the
		// training banner is up. The timer is reset either way, so the next try comes 4 seconds
		// later.
		if (_gamePlaying && !_gamePause && !_timeBonus && !_pendingGameVictory) {
			System.DateTime now = System.DateTime.Now;
			double deltaTime = now.Subtract (lastMatchTime).TotalMilliseconds;
			
			if (deltaTime > 4000) {
				
				if (MessageWindow.GetInstance().IsShowTrainingBanner() == false) {
					ShowHint2();
				}
				lastMatchTime = now;
			}
		}
		
		// Board construction. Each frame in GAME_STATE_INIT handles colum cells and moves the
		// persistent (_gameInitIndexX, _gameInitIndexY) cursor in row-major order. Starting at
		// column 0, that builds exactly one row per frame, so a 9-row board takes 9 frames.
		if (InState (GAME_STATE_INIT)) {


            if (_gameInitFrameIndex % 1 == 0) {
				GameObject cube;
				GameCube currentScript;
				int tmpType = 0;
				int tmpParam;


                for (int i = 0; i < colum; i++) {


                    // Only cells with none of the wall or no-cube backgrounds get a cube.
                    if (StageManager.GetInstance ().BackgroundBlockWall(_gameInitIndexX, _gameInitIndexY) == false && 
					    StageManager.GetInstance ().BackgroundBlockBlankNoCube (_gameInitIndexX, _gameInitIndexY) == false && 
					    StageManager.GetInstance ().BackgroundBlankNoCubeMud1 (_gameInitIndexX, _gameInitIndexY) == false && 
					    StageManager.GetInstance ().BackgroundBlankNoCubeMud2 (_gameInitIndexX, _gameInitIndexY) == false && 
					    StageManager.GetInstance ().BackgroundBlankNoCubeMud3 (_gameInitIndexX, _gameInitIndexY) == false && 
					    StageManager.GetInstance ().BackgroundBlankNoCubeMud4 (_gameInitIndexX, _gameInitIndexY) == false) 
					{

						// The cube type is built in layers: a random type, then a scripted
						// tutorial layout, then a diamond, then the background overrides. The
						// overrides are independent if statements, so when several match, the last
						// one wins.
						tmpType = GenerateRandomType (_gameInitIndexX, _gameInitIndexY);
						
						// Stages 1, 2, 6, 14, 21, 27, 34 and 381 take fixed layouts from their
						// stage arrays until that stage's training is marked done.
						if (UserManager.GetInstance ().Stage == 1 && MessageWindow.GetInstance().IsStageTrained(1) == false) {
							tmpType = stage1 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 2 && MessageWindow.GetInstance().IsStageTrained(2) == false) {
							tmpType = stage2 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 6 && MessageWindow.GetInstance().IsStageTrained(6) == false) {
							tmpType = stage6 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 14 && MessageWindow.GetInstance().IsStageTrained(14) == false) {
							tmpType = stage14 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 21 && MessageWindow.GetInstance().IsStageTrained(21) == false) {
							tmpType = stage21 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 27 && MessageWindow.GetInstance().IsStageTrained(27) == false) {
							tmpType = stage27 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 34 && MessageWindow.GetInstance().IsStageTrained(34) == false) {
							tmpType = stage34 [_gameInitIndexX, _gameInitIndexY];
						}
						if (UserManager.GetInstance ().Stage == 381 && MessageWindow.GetInstance().IsStageTrained(381) == false) {
							tmpType = stage381 [_gameInitIndexX, _gameInitIndexY];
						}
                        
                        // Applies in stage mode 4 or on diamond-gathering stages that have no
                        // keys. On the topmost row, the cell at column _nextDiamondPos becomes a
                        // HAT. The count of placed diamonds goes up and the count still to place
                        // goes down. A cell that is already a HAT leaves both counters unchanged.
                        if (StageManager.GetInstance ().StageMode == 4 || StageManager.GetInstance ().IsGatherDiamond ()) 
                        {
                            if (_gameInitIndexX == StageManager.GetInstance ().GetToppestRow () && StageManager.GetInstance().GetStageKeyNum()<=0) {
								// Only one column per row qualifies, so this places at most one
								// diamond each time the topmost row is built.
								if (_gameInitIndexY == _nextDiamondPos && tmpType != (int)(ProxGame.FruitType.HAT)) {
									tmpType = (int)(ProxGame.FruitType.HAT);  //生成物改变
									++ _currentDiamondNum;	//已经生成的宝石数目 ++
									-- _leftDiamondNum;		//准备要生成的宝石数目 --
								}
							}
						}


                        // Cloud walls. Each group sets its wall type, then replaces the background
                        // marker with the matching mud level, or with blank when there is no mud.
                        // The marker is consumed this way, so it is not turned into a cube again.
                        if (StageManager.GetInstance ().BackgroundCloudWall1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall1Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall1Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall1Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall1Mud4 (_gameInitIndexX, _gameInitIndexY)) {

							tmpType = (int)ProxGame.FruitType.MUSK_WALL_1;
							
							if (StageManager.GetInstance ().BackgroundCloudWall1Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall1Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall1Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						if (StageManager.GetInstance ().BackgroundCloudWall2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall2Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall2Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall2Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall2Mud4 (_gameInitIndexX, _gameInitIndexY)) {

							tmpType = (int)ProxGame.FruitType.MUSK_WALL_2;
							
							if (StageManager.GetInstance ().BackgroundCloudWall2Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall2Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall2Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						if (StageManager.GetInstance ().BackgroundCloudWall3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall3Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall3Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall3Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundCloudWall3Mud4 (_gameInitIndexX, _gameInitIndexY)) {

							tmpType = (int)ProxGame.FruitType.MUSK_WALL_3;
							
							if (StageManager.GetInstance ().BackgroundCloudWall3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundCloudWall3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}

						// Mushroom backgrounds set raw type numbers 8 to 12 and consume their
						// markers the same way as the cloud walls.
						if (StageManager.GetInstance ().BackgroundMushroom1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom1Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom1Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom1Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom1Mud4 (_gameInitIndexX, _gameInitIndexY)) {

							tmpType = 8; //8-11
							
							if (StageManager.GetInstance ().BackgroundBlankMushroom1Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom1Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom1Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						if (StageManager.GetInstance ().BackgroundMushroom2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom2Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom2Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom2Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom2Mud4 (_gameInitIndexX, _gameInitIndexY)) {

							tmpType = 9; //8-11
							
							if (StageManager.GetInstance ().BackgroundBlankMushroom2Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom2Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom2Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						if (StageManager.GetInstance ().BackgroundMushroom3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom3Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom3Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom3Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = 10; //8-11
							
							if (StageManager.GetInstance ().BackgroundBlankMushroom3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						if (StageManager.GetInstance ().BackgroundMushroom4 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom4Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom4Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom4Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom4Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = 11; //8-11
							
							if (StageManager.GetInstance ().BackgroundBlankMushroom4Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom4Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom4Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom4Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						if (StageManager.GetInstance ().BackgroundMushroom5 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom5Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom5Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom5Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBlankMushroom5Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = 12;
							
							if (StageManager.GetInstance ().BackgroundBlankMushroom5Mud1 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom5Mud2 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom5Mud3 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
							} else if (StageManager.GetInstance ().BackgroundBlankMushroom5Mud4 (_gameInitIndexX, _gameInitIndexY)) {
								StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
							} else {
								StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							}
						}
						// Flower cells get the FLOWER type but keep their marker here. The marker
						// is read after the cube exists to set FlowerCubeType, and is cleared at
						// that point.
						if (StageManager.GetInstance ().BackgroundFlower1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundFlower1_Cube1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundFlower1_Cube2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundFlower1_Cube3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundFlower1_Cube4 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundFlower1_Cube5 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundFlower1_Cube6 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = (int)(ProxGame.FruitType.FLOWER); //31-36
						}
						
						// Single-type backgrounds like this one set the type and clear the marker
						// at once, because nothing after cube creation needs them.
						if (StageManager.GetInstance ().BackgroundPumpkin2 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.JUNGLE);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						//INIT- hat generage
						if (StageManager.GetInstance ().BackgroundKey (_gameInitIndexX, _gameInitIndexY)) {
                            tmpType = (int)(ProxGame.FruitType.HAT);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
							
							GetInstance().CurrentDiamondNum += 1;
							_leftDiamondNum -= 1;
							
							Debug.Log ("BACKGROUND_KEY ++");
						}

						// Key cloud chains also become HATs, but their markers are kept. The chain
						// section after cube creation adds the cloud chain and then blanks the
						// cell or leaves mud.
						if (StageManager.GetInstance ().BackgroundKeyCloudChain1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain1Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain1Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain1Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain1Mud4 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain2Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain2Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain2Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain2Mud4 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain3Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain3Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain3Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundKeyCloudChain3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = (int)(ProxGame.FruitType.HAT);
							
							GetInstance().CurrentDiamondNum += 1;
							_leftDiamondNum -= 1;
							
							Debug.Log ("BACKGROUND_KEY ++");
						}
						//-END- create hat
						//-BEGIN- create crysopa
						if (StageManager.GetInstance ().BackgroundHoneyPot1 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.CANYON);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundHoneyPot2 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.UNKNOWN_PLANET);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundHoneyPot3 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.MARINE);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						// Enemy cells get their type but keep their marker. Their mud variants are
						// turned into mud after the cube is created.
						if (StageManager.GetInstance ().BackgroundBlockEnemy3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy3Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy3Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy3Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = (int)(ProxGame.FruitType.PAPER_MONKEY);
						}

						if (StageManager.GetInstance ().BackgroundBlockEnemy2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy2Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy2Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy2Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = (int)(ProxGame.FruitType.PAPER_TIGER);
						}
						if (StageManager.GetInstance ().BackgroundBlockEnemy1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy1Mud1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy1Mud2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy1Mud3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundEnemy1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = (int)(ProxGame.FruitType.PAPER_COW);
						}
						
						// Bombs set the type, plus a stage-level flag and counter base taken from
						// the background's out parameter. The marker is read again after the cube
						// exists to set that cube's own counter, and is cleared then.
						if (StageManager.GetInstance ().BackgroundBomb1 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							tmpType = (int)(ProxGame.FruitType.JUNGLE_FIVE);
							_stageBomb1Flag = true;
							_stageBomb1CounterBase = tmpParam;
						}
						if (StageManager.GetInstance ().BackgroundBomb2 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							tmpType = (int)(ProxGame.FruitType.APPLE_FIVE);
							_stageBomb2Flag = true;
							_stageBomb2CounterBase = tmpParam;
						}
						if (StageManager.GetInstance ().BackgroundBomb3 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							tmpType = (int)(ProxGame.FruitType.KIWI_FIVE);
							_stageBomb3Flag = true;
							_stageBomb3CounterBase = tmpParam;
						}
						if (StageManager.GetInstance ().BackgroundBomb5 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							tmpType = (int)(ProxGame.FruitType.CONTRA_FIVE);
							_stageBomb5Flag = true;
							_stageBomb5CounterBase = tmpParam;
						}
						
						// Bug cells become ARCADE. The plain and mud variants are consumed here.
						// The chain variants keep their marker for the chain section.
						if (StageManager.GetInstance ().BackgroundBlankFruitBug (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.ARCADE);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundBugChain1 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBugChain2 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBugChain3 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBugChain4 (_gameInitIndexX, _gameInitIndexY) ||
					        StageManager.GetInstance ().BackgroundBugChain5 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.ARCADE);
						}
						if (StageManager.GetInstance ().BackgroundBugMud1 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.ARCADE);
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundBugMud2 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.ARCADE);
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundBugMud3 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.ARCADE);
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundBugMud4 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)(ProxGame.FruitType.ARCADE);
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						// On bird-gathering stages, a DIAMOND coming from any earlier layer is
						// replaced with the stage's start type.
						if (StageManager.GetInstance ().IsGatherBird () && tmpType == (int)FruitType.DIAMOND) {
							tmpType = (int)StageManager.GetInstance ().GetGatherBirtStartType ();
						}
						
						//手动设置挤泡泡和木头关Candy Pot上面的出生block类型
						if ((StageManager.GetInstance ().BackgroundFoamBlocksAll (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundWasher (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundSoap (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundCandyBox (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundCandyPot (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundBall (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundBallSpot (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundPiggy (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundUFO (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundHat (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundWindmill (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundEggy (_gameInitIndexX, _gameInitIndexY) ||
					         StageManager.GetInstance ().BackgroundEggyPot (_gameInitIndexX, _gameInitIndexY))) {

							tmpType = StageManager.GetInstance ().GetBackgroundBlockType (_gameInitIndexX, _gameInitIndexY);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						//保龄球Background暂时使用这个机制，方便初始化，但玩家点一下后，还是要被消除的
						if (StageManager.GetInstance ().BackgroundBowlingAll (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = StageManager.GetInstance ().GetBackgroundBlockType (_gameInitIndexX, _gameInitIndexY);
						}
						//输出20倍的小风车是LEVEL关里的特有方块，以前风车5s不能限制
						if (StageManager.GetInstance ().BackgroundWindmill5 (_gameInitIndexX, _gameInitIndexY)) {
							tmpType = (int)ProxGame.FruitType.POWER_WINDMILL;
						}
						//DIFINE.serialseCoverType 的地板类Background暂时使用这个机制，方便初始化，但玩家点一下后，还是要被消除的
						if (StageManager.GetInstance ().BackgroundPanAll (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundBearAll (_gameInitIndexX, _gameInitIndexY)
						) {
							tmpType = StageManager.GetInstance ().GetBackgroundBlockType (_gameInitIndexX, _gameInitIndexY);
							if (tmpType == (int)ProxGame.FruitType.POWER_PAN1 ||
							    tmpType == (int)ProxGame.FruitType.POWER_PAN2 ||
							    tmpType == (int)ProxGame.FruitType.POWER_PAN3) {
								tmpType = (int)ProxGame.FruitType.POWER_PAN_ALL;
							}
							if (tmpType == (int)ProxGame.FruitType.POWER_BEAR_INIT) {
								tmpType = (int)ProxGame.FruitType.POWER_BEAR_ALL;
							}
						}
						
						//步数少时容易出6分的怪块，一点道理都不讲
						if (StageManager.GetInstance ().BackgroundCube6Chain1 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6Chain2 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6Chain3 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6Chain4 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6Chain5 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6CloudChain1 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6CloudChain2 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundCube6CloudChain3 (_gameInitIndexX, _gameInitIndexY)) {
							
							tmpType = (int)(ProxGame.FruitType.YARN);
						}
						
						// Cubes are parented to _gamePanel so they move with the scrolling window.
						// Unit scale and the cell's board position are set before any type is
						// applied.
						cube = (GameObject)Instantiate (cubePrefab); 
						cube.transform.parent = _gamePanel.transform;
						cube.transform.localScale = new Vector3(1, 1, 1);
						cube.transform.localPosition = GetCubePosition (_gameInitIndexX, _gameInitIndexY);
						
						currentScript = cube.GetComponent (typeof(GameCube)) as GameCube;
						
						// Parts of multi-cell pieces point at their base cube through
						// cubesScriptReflection. Top parts use the row before, right parts the
						// column before, and top-right parts both. The base cell comes earlier in
						// row-major order, so it has already been visited. A top part in row 0 or
						// a right part in column 0 would index -1 and throw.
						if (StageManager.GetInstance ().BackgroundPanTop (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance().BackgroundBearTop (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance().BackgroundBowlingTop (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.PanBaseCube = cubesScriptReflection [_gameInitIndexX - 1, _gameInitIndexY];
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundPanRight (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance().BackgroundBearRight (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance().BackgroundBowlingRight (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.PanBaseCube = cubesScriptReflection [_gameInitIndexX, _gameInitIndexY - 1];
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundPanTopRight (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance().BackgroundBearTopRight (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance().BackgroundBowlingTopRight (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.PanBaseCube = cubesScriptReflection [_gameInitIndexX - 1, _gameInitIndexY - 1];
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundPan (_gameInitIndexX, _gameInitIndexY)) {
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						// Pan5 pieces start at PanLevel 2. Plain pan markers are just cleared.
						if (StageManager.GetInstance ().BackgroundPan5 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.PanLevel = 2;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						// Bear markers set BearMaxLevel to 10, 20, 30 or 40, and each clears its
						// marker.
						if (StageManager.GetInstance ().BackgroundBear (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.BearMaxLevel = 10;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundBear20 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.BearMaxLevel = 20;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundBear30 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.BearMaxLevel = 30;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						//5-6-2015 add 40-block bear
						if (StageManager.GetInstance ().BackgroundBear40 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.BearMaxLevel = 40;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundWindmill5 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.WindmillSecNum = 5;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						// The plain flower marker is just cleared. FlowerCubeType 1 to 6 comes
						// from the matching cube-number markers across the three flower families.
						if (StageManager.GetInstance ().BackgroundFlower1 (_gameInitIndexX, _gameInitIndexY)) {
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundFlower1_Cube1 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower2_Cube1 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower3_Cube1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.FlowerCubeType = 1;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundFlower1_Cube2 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower2_Cube2 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower3_Cube2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.FlowerCubeType = 2;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundFlower1_Cube3 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower2_Cube3 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower3_Cube3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.FlowerCubeType = 3;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundFlower1_Cube4 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower2_Cube4 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower3_Cube4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.FlowerCubeType = 4;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundFlower1_Cube5 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower2_Cube5 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower3_Cube5 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.FlowerCubeType = 5;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundFlower1_Cube6 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower2_Cube6 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundFlower3_Cube6 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.FlowerCubeType = 6;
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						//note that Background always have highest priority
						//so physical cubes will only be moved below
						if (StageManager.GetInstance ().BackgroundBlockBlankTrappedFruit (_gameInitIndexX, _gameInitIndexY)) {
							if (_trappedFruit1 == null) {
								_trappedFruit1 = cube;
								_trappedFruit1Type = tmpType;
								currentScript.TrappedType = 1;
								currentScript.TargetTrappedCredit = StageManager.GetInstance ().GetRescueCredit (1);
							} else {
								_trappedFruit2 = cube;
								_trappedFruit2Type = tmpType;
								currentScript.TrappedType = 1;
								currentScript.TargetTrappedCredit = StageManager.GetInstance ().GetRescueCredit (2);
							}
							currentScript.TrappedCredit = 0;
							currentScript.Trapped = true;
							
							//clear gatherbird DIAMOND
							if (tmpType == StageManager.GetInstance().GetGatherBirtStartType ()) {
								tmpType = 1;
							}
						} else if (StageManager.GetInstance ().BackgroundBlockTrappedInMudFruit (_gameInitIndexX, _gameInitIndexY)) {
							if (_trappedFruit1 == null) {
								_trappedFruit1 = cube;
								_trappedFruit1Type = tmpType;
								currentScript.TrappedType = 2;
								currentScript.TargetTrappedCredit = StageManager.GetInstance ().GetRescueCredit (1);
							} else {
								_trappedFruit2 = cube;
								_trappedFruit2Type = tmpType;
								currentScript.TrappedType = 2;
								currentScript.TargetTrappedCredit = StageManager.GetInstance ().GetRescueCredit (2);
							}
							
							currentScript.TrappedCredit = 0;
							currentScript.Trapped = true;
							
							//DIAMOND
							if (tmpType == StageManager.GetInstance().GetGatherBirtStartType ()) {
								tmpType = 1;
							}
						}
						//create cubes subfix
						currentScript.SetGameCoordinate (_gameInitIndexX, _gameInitIndexY);
						currentScript.StartMove (1);
						currentScript.SetCubeType (tmpType, false);
						
						NotifyCubeBirth (cube, tmpType, _gameInitIndexX, _gameInitIndexY);
						
						
						//backgroundChains
						
						//Chains - add in spawn phase
						if (StageManager.GetInstance().BackgroundFrameChain1(_gameInitIndexX, _gameInitIndexY))
						{
							currentScript.EnableChain1();
						}
						if (StageManager.GetInstance().BackgroundFrameChain2(_gameInitIndexX, _gameInitIndexY))
						{
							currentScript.EnableChain2();
						}
						if (StageManager.GetInstance().BackgroundFrameChain3(_gameInitIndexX, _gameInitIndexY))
						{
							currentScript.EnableChain3();
						}
						if (StageManager.GetInstance().BackgroundFrameChain4(_gameInitIndexX, _gameInitIndexY))
						{
							currentScript.EnableChain4();
						}
						if (StageManager.GetInstance().BackgroundFrameChain5(_gameInitIndexX, _gameInitIndexY))
						{
							currentScript.EnableChain5();
						}
						
						//指定训练关某位置亮出Power Cube
						if (UserManager.GetInstance().Stage == 3 && MessageWindow.GetInstance().IsStageTrained(3) == false)
						{
							if (_gameInitIndexX == 3 && _gameInitIndexY == 3)
							{
								currentScript.ChangeToPowerCube (2);
							}
							if (_gameInitIndexX == 3 && _gameInitIndexY == 4)
							{
								currentScript.ChangeToPowerCube (1);
							}
						}
						//Chains - Referenced from BackgroundHandler Types.
						if (StageManager.GetInstance ().BackgroundBlockChain1 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundBugChain1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain1 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundBlockChain2 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundBugChain2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain2 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundBlockChain3 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundBugChain3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain3 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundBlockChain4 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundBugChain4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain4 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundBlockChain5 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundBugChain5 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain5 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundHoney (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainHoney ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundCloudChain1 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundKeyCloudChain1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundCloudChain2 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundKeyCloudChain2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						} else if (StageManager.GetInstance ().BackgroundCloudChain3 (_gameInitIndexX, _gameInitIndexY) || StageManager.GetInstance ().BackgroundKeyCloudChain3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						// Cube6 chain markers add the matching chain, or a cloud chain for the
						// cloud variants, and then clear.
						if (StageManager.GetInstance ().BackgroundCube6Chain1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain1 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6Chain2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain2 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6Chain3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain3 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6Chain4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain4 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6Chain5 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain5 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6CloudChain1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6CloudChain2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCube6CloudChain3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						// Chain-with-mud markers add the chain and leave the matching mud level
						// behind instead of a blank cell.
						if (StageManager.GetInstance ().BackgroundKeyCloudChain1Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain1Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain1Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundKeyCloudChain2Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain2Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain2Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundKeyCloudChain3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundKeyCloudChain3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundCloudChain1Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain1Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain1Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud1 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundCloudChain2Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain2Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain2Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud2 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundCloudChain3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundCloudChain3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChainCloud3 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain1Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain1 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain1Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain1 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain1Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain1 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain1 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundChain2Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain2 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain2Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain2 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain2Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain2 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain2 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundChain3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain3 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain3 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain3 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain3 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundChain4Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain4 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain4Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain4 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain4Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain4 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain4Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain4 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundChain5Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain5 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain5Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain5 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain5Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain5 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundChain5Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableChain5 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						//BOMB counter的素材放在GameCube Script中 detach在background Handler 里的处理和Chain的一样在创建块之后进行 所以这里必须额外处理一椐
						//01
						if (StageManager.GetInstance ().BackgroundBomb1 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							currentScript.SetBombCounter (tmpParam);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						//02
						if (StageManager.GetInstance ().BackgroundBomb2 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							currentScript.SetBombCounter (tmpParam);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						//03
						if (StageManager.GetInstance ().BackgroundBomb3 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							currentScript.SetBombCounter (tmpParam);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						//05
						if (StageManager.GetInstance ().BackgroundBomb5 (_gameInitIndexX, _gameInitIndexY, out tmpParam)) {
							currentScript.SetBombCounter (tmpParam);
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						//木头怪出现会横向扫描的那种
						if (StageManager.GetInstance ().BackgroundSpreadIce (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMuskSpreadIce ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundMusk1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk1 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk2 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk3 ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundDMusk (_gameInitIndexX, _gameInitIndexY)) {//dangerMusk
							currentScript.EnableDMusk ();
							StageManager.GetInstance ().SetBackgroundBlank (_gameInitIndexX, _gameInitIndexY);
						}

						//***********************************************************************
                        
						if (StageManager.GetInstance ().BackgroundMusk1Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk1 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk1Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk1 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk1Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk1 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk1Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk1 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundMusk2Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk2 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk2Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk2 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk2Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk2 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk2Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk2 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundMusk3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk3 ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk3 ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk3 ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundMusk3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableMusk3 ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundDMuskMud1 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableDMusk ();
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundDMuskMud2 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableDMusk ();
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundDMuskMud3 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableDMusk ();
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						if (StageManager.GetInstance ().BackgroundDMuskMud4 (_gameInitIndexX, _gameInitIndexY)) {
							currentScript.EnableDMusk ();
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						
						//准确来讲，下面这样设置似乎在第二局之后才有效
						if (StageManager.GetInstance ().BackgroundEnemy1Mud1 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy2Mud1 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy3Mud1 (_gameInitIndexX, _gameInitIndexY)) {
							StageManager.GetInstance ().SetBackgroundMud1 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundEnemy1Mud2 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy2Mud2 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy3Mud2 (_gameInitIndexX, _gameInitIndexY)) {
							StageManager.GetInstance ().SetBackgroundMud2 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundEnemy1Mud3 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy2Mud3 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy3Mud3 (_gameInitIndexX, _gameInitIndexY)) {
							StageManager.GetInstance ().SetBackgroundMud3 (_gameInitIndexX, _gameInitIndexY);
						}
						
						if (StageManager.GetInstance ().BackgroundEnemy1Mud4 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy2Mud4 (_gameInitIndexX, _gameInitIndexY) ||
						    StageManager.GetInstance ().BackgroundEnemy3Mud4 (_gameInitIndexX, _gameInitIndexY)) {
							StageManager.GetInstance ().SetBackgroundMud4 (_gameInitIndexX, _gameInitIndexY);
						}
						//***********************************************************************
						allCubes.Add (cube);
						NotifyCubeBirth (cube, tmpType, _gameInitIndexX, _gameInitIndexY);
						
					} else if (StageManager.GetInstance ().BackgroundBlockBlankNoCube (_gameInitIndexX, _gameInitIndexY) || 
					           StageManager.GetInstance ().BackgroundBlankNoCubeMud1 (_gameInitIndexX, _gameInitIndexY) || 
					           StageManager.GetInstance ().BackgroundBlankNoCubeMud2 (_gameInitIndexX, _gameInitIndexY) || 
					           StageManager.GetInstance ().BackgroundBlankNoCubeMud3 (_gameInitIndexX, _gameInitIndexY) || 
					           StageManager.GetInstance ().BackgroundBlankNoCubeMud4 (_gameInitIndexX, _gameInitIndexY)) {

						// Cells that cannot hold a cube record 0 in _data. Wall cells fall through
						// and get nothing.
						_data [_gameInitIndexX, _gameInitIndexY] = 0;

					} else {
						//GDC - 创建墙是由Background来控制的（BackgroundBlockWall(_gameInitIndexX, _gameInitIndexY) 返回了True）（即有墙，这个瓶颈为真）
						
					}
					
					// The cursor advances in row-major order, moving to the next row after the
					// last column.
					_gameInitIndexY++;
					if (_gameInitIndexY >= colum) {
						_gameInitIndexY = 0;
						_gameInitIndexX ++;
					}
					
					//GDC - 准备完了，状态机去到状态2开始游戏循坏。
					if (_gameInitIndexX >= row) {
						ToState (2);
						UpdateGameFrameColors();
						if (JMBoosterPanel.GetInstance().IsBoostEnable(1)) {
							ShowGameText ("+5 Moves");
						}
						if (JMBoosterPanel.GetInstance().IsBoostEnable(3)) {
							ShowGameText ("Output x2");
						}
						
						GameTopBannerView.GetInstance().ShowWindow();
						
						GamePostInit ();
						
						UpdateAllCubesPowerTips();
					}
                }
			}
			// Counts the frames spent in the construction state.
			_gameInitFrameIndex ++;
		}
		
		// fallins
		if (birthQueue != null && birthQueue.Count > 0 ) {
			Debug.Log("birthQueueIndex="+birthQueueIndex);
			birthQueueIndex ++;
			if (birthQueueIndex % 1 == 0) {
				birthOneCubeDo((int)birthQueue.Dequeue());
			}

		}
		
		if (debugFlag) {
			Debug.Log ("GameEngine  Update   leave  normal");
		}
	}
}
