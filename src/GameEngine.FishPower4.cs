/*
 * Plays a special effect of roughly one second centered on a line of four board cells, then marks
 * matching cubes around that line. The coroutine copies the fpx and fpy coordinate pairs and
 * raises fishPowerDisplayCount. It then spawns effect prefabs in timed waves under _powerPanel,
 * each placed through GetCubePosition, with short WaitForSeconds pauses between waves. Prefabs
 * with behaviour scripts are configured in the same frame they are created. Afterwards it looks up
 * the cubes beside the line through GetCubeScriptWithTarget. For each one whose type passes
 * StageManager's gather check, it places a lightning prefab and raises that cube's OutputNum, and
 * after a final pause it lowers the counter again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// This is a coroutine, so it must be started with StartCoroutine; a plain call only builds the
	/// enumerator and runs none of the body. Its pauses add up to 1.0 second of scaled time: three
	/// of 0.1, five of 0.08 and a final 0.3 (0.3 + 0.4 + 0.3). Because WaitForSeconds follows
	/// Time.timeScale, a time scale of 0 holds the run at its current pause, and
	/// fishPowerDisplayCount stays raised until it resumes.
	/// </summary>
	IEnumerator InvokeFishPower4AtCo()
	{
		// Local copies of the target coordinates. The first pair, (x1, y1), is the anchor that
		// every burst, star and circle below is centered on.
		int x1, x2, x3, x4, x5, y1, y2, y3, y4, y5;
		
		// The copy happens before the first yield, so it fixes the coordinates for the whole run.
		// If fpx1..fpy5 are rewritten while this coroutine is paused, for example to start another
		// run, effects and cube checks already scheduled here do not move.
		x1 = fpx1;
		x2 = fpx2;
		x3 = fpx3;
		x4 = fpx4;
		x5 = fpx5;
		y1 = fpy1;
		y2 = fpy2;
		y3 = fpy3;
		y4 = fpy4;
		y5 = fpy5;

		// Raised before anything is spawned and lowered only on the last line, after the final
		// pause. If the coroutine is stopped or its GameObject is disabled partway through, the
		// decrement is never reached. Overlapping runs each add one and remove one, so while they
		// overlap the value counts the runs in progress.
		fishPowerDisplayCount ++;

		//闪电
		GameObject go11 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
		// Assigning transform.parent keeps the object's world position at the moment of parenting,
		// and the next line then overwrites the local position. Setting the parent first is what
		// makes the position from GetCubePosition land relative to _powerPanel; the same
		// parent-then-position order is used for every placed object below.
		go11.transform.parent = _powerPanel.transform;
		// One lightning prefab goes on each of the four cells, in the order of the copied pairs,
		// all in the same frame.
		go11.transform.localPosition = GetCubePosition (x1, y1);
		
		GameObject go12 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
		go12.transform.parent = _powerPanel.transform;
		go12.transform.localPosition = GetCubePosition (x2, y2);
		GameObject go13 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
		go13.transform.parent = _powerPanel.transform;
		go13.transform.localPosition = GetCubePosition (x3, y3);
		GameObject go14 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
		go14.transform.parent = _powerPanel.transform;
		go14.transform.localPosition = GetCubePosition (x4, y4);

		// Nothing else is spawned for 0.1 seconds, so the four lightning objects appear before the
		// explosion layer.
		yield return new WaitForSeconds (0.1f);

		//爆炸图案
		GameObject go21 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2);
		// Both explosion copies are placed on the anchor cell (x1, y1) only, not on the other
		// three cells, and receive no further settings here.
		go21.transform.parent = _powerPanel.transform;
		go21.transform.localPosition = GetCubePosition (x1, y1);

		GameObject go22 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2);
		go22.transform.parent = _powerPanel.transform;
		go22.transform.localPosition = GetCubePosition (x1, y1);

		//气泡爆炸
		GameObject obj2;
		FishPower_4_2_2 bubbleScript;
		// This is the first of three waves of five bubble objects and five line objects each, 15
		// of each kind in total. These objects are not given a localPosition here; they receive
		// the anchor position only through SetTarget, after being parented to the panel.
		for (int i = 0; i < 5; i ++) {
			obj2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2_2);
			obj2.transform.parent = _powerPanel.transform;
			// The as-cast yields null when the prefab carries no FishPower_4_2_2 component, and
			// the SetTarget call on the next line would then throw, ending the coroutine before
			// the counter is lowered.
			bubbleScript = obj2.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget (GetCubePosition (x1, y1));
		}

		//线状飞散
		GameObject obj3;
		FishPower_4_2_1 lineScript;
		// The line objects follow the bubbles in the same frame with the same anchor target, and
		// they have the same component requirement for FishPower_4_2_1.
		for (int i = 0; i < 5; i ++) {
			obj3 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2_1);
			obj3.transform.parent = _powerPanel.transform;
			lineScript = obj3.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget (GetCubePosition (x1, y1));
		}
		
		// There are 0.08 seconds between waves, so the three waves spread their 30 objects over
		// 0.16 seconds.
		yield return new WaitForSeconds (0.08f);

		// The second wave is identical to the first, reusing obj2, obj3 and the script handles.
		// Each reassignment only changes the local reference; objects already configured keep
		// their targets.
		for (int i = 0; i < 5; i ++) {
			obj2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2_2);
			obj2.transform.parent = _powerPanel.transform;
			bubbleScript = obj2.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget (GetCubePosition (x1, y1));
		}
		for (int i = 0; i < 5; i ++) {
			obj3 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2_1);
			obj3.transform.parent = _powerPanel.transform;
			lineScript = obj3.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget (GetCubePosition (x1, y1));
		}

		// The third and last wave of bubbles and lines starts 0.08 seconds later.
		yield return new WaitForSeconds (0.08f);

		for (int i = 0; i < 5; i ++) {
			obj2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2_2);
			obj2.transform.parent = _powerPanel.transform;
			bubbleScript = obj2.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget (GetCubePosition (x1, y1));
		}
		for (int i = 0; i < 5; i ++) {
			obj3 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_2_1);
			obj3.transform.parent = _powerPanel.transform;
			lineScript = obj3.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget (GetCubePosition (x1, y1));
		}


		// 0.1 seconds after the last wave, the large burst, the star and the first two circles are
		// all created together in one frame.
		yield return new WaitForSeconds (0.1f);
		//核爆
		GameObject go31 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_3);
		// This prefab is only parented and placed on the anchor; nothing on it is configured here.
		go31.transform.parent = _powerPanel.transform;
		go31.transform.localPosition = GetCubePosition (x1, y1);

		//星形
		GameObject go51 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		// The first of twelve stick objects that form the star, all placed on the anchor and then
		// configured through their FishPower_4_5 component.
		go51.transform.parent = _powerPanel.transform;
		go51.transform.localPosition = GetCubePosition (x1, y1);
		// All twelve sticks share the start size, alpha step and phase frames, and differ in start
		// rotation. The first four use end size 180 and 260. The other eight pass
		// 150 as the first end size.
		FishPower_4_5 stickScript = go51.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		// Each stick's setters are called in the same order: start size, alpha step, phase frames,
		// end size, rotation. The twelve rotations are the multiples of 30 from 30 to 330, with 1
		// in place of 0. The four sticks with end size 180 take 1, 90, 180 and 270, and the eight
		// with 150 take 30, 60, 120, 150, 210, 240, 300 and 330.
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (180, 260);
		stickScript.SetStartRotation (1);
		
		GameObject go52 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go52.transform.parent = _powerPanel.transform;
		go52.transform.localPosition = GetCubePosition (x1, y1);
		// stickScript is reassigned for each new stick. Earlier sticks keep their settings because
		// each set of calls went to that stick's own component.
		stickScript = go52.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (180, 260);
		stickScript.SetStartRotation (90);

		GameObject go53 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go53.transform.parent = _powerPanel.transform;
		go53.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go53.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (180, 260);
		stickScript.SetStartRotation (180);

		GameObject go54 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go54.transform.parent = _powerPanel.transform;
		go54.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go54.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (180, 260);
		stickScript.SetStartRotation (270);

		GameObject go55 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go55.transform.parent = _powerPanel.transform;
		go55.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go55.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (30);

		GameObject go56 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go56.transform.parent = _powerPanel.transform;
		go56.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go56.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (60);

		GameObject go57 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go57.transform.parent = _powerPanel.transform;
		go57.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go57.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (120);

		GameObject go58 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go58.transform.parent = _powerPanel.transform;
		go58.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go58.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (150);

		GameObject go59 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go59.transform.parent = _powerPanel.transform;
		go59.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go59.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (210);

		GameObject go5a = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go5a.transform.parent = _powerPanel.transform;
		go5a.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go5a.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (240);

		// The last two sticks use go4x variable names, but they are built from the same stick
		// prefab with the same settings pattern, at rotations 300 and 330.
		GameObject go41 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go41.transform.parent = _powerPanel.transform;
		go41.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go41.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (300);

		GameObject go42 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_5);
		go42.transform.parent = _powerPanel.transform;
		go42.transform.localPosition = GetCubePosition (x1, y1);
		stickScript = go42.GetComponent(typeof(FishPower_4_5)) as FishPower_4_5;
		stickScript.SetStartSize (60, 5);
		stickScript.SetAlphaStep (0.04f);
		stickScript.SetPhaseFrame (15, 20);
		stickScript.SetEndSize (150, 260);
		stickScript.SetStartRotation (330);

		//拉伸圆
		GameObject go61 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		// This is the stretched-circle layer, built from FishPower_4_4 in four batches spaced 0.08
		// seconds apart; from batch to batch the size values grow and the sprite names change.
		go61.transform.parent = _powerPanel.transform;
		go61.transform.localPosition = GetCubePosition (x1, y1);
		FishPower_4_4 circleScript = go61.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// These first two circles use the sprite fishPower_4_4 with frame counts 12 and 15, and
		// they get no SetPhase2ScaleFactor call. Every later circle uses frame counts 12 and 20
		// and sets a factor of 1.01.
		circleScript.SetSize (20, 80);
		circleScript.SetRotate (0);
		circleScript.SetSpriteName ("fishPower_4_4");
		circleScript.SetFrameCount (12, 15);
		
		GameObject go62 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go62.transform.parent = _powerPanel.transform;
		go62.transform.localPosition = GetCubePosition (x1, y1);
		circleScript = go62.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// This circle has the same rotation and sprite as the one before it, with both size values
		// larger by half: 30 and 120 against 20 and 80.
		circleScript.SetSize (30, 120);
		circleScript.SetRotate (0);
		circleScript.SetSpriteName ("fishPower_4_4");
		circleScript.SetFrameCount (12, 15);

		// The second batch of circles follows 0.08 seconds later.
		yield return new WaitForSeconds (0.08f);

		GameObject go6a1 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a1.transform.parent = _powerPanel.transform;
		go6a1.transform.localPosition = GetCubePosition (x1, y1);
		FishPower_4_4 circleScript1 = go6a1.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// This circle takes its sprite from the fishPower_4_3 group instead of fishPower_4_4.
		// circleScript1 is later reused as the handle for most remaining circles, and each
		// reassignment leaves the already configured circle unchanged.
		circleScript1.SetSize (90, 120);
		circleScript1.SetRotate (0);
		circleScript1.SetSpriteName ("fishPower_4_3_33");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a4 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a4.transform.parent = _powerPanel.transform;
		go6a4.transform.localPosition = GetCubePosition (x1, y1);
		FishPower_4_4 circleScript4 = go6a4.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// This circle is rotated 90 degrees, and both size values are 30 larger than the previous
		// circle's: 120 and 150 against 90 and 120.
		circleScript4.SetSize (120, 150);
		circleScript4.SetRotate (90);
		circleScript4.SetSpriteName ("fishPower_4_3_33");
		circleScript4.SetFrameCount (12, 20);
		circleScript4.SetPhase2ScaleFactor (1.01f);
		
		yield return new WaitForSeconds (0.08f);

		// The third batch has one circle with sprite fishPower_4_3_35, followed by three with
		// fishPower_4_3_34 at 60, 90 and 150 degrees.
		GameObject go6a2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a2.transform.parent = _powerPanel.transform;
		go6a2.transform.localPosition = GetCubePosition (x1, y1);
		FishPower_4_4 circleScript2 = go6a2.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript2.SetSize (150, 160);
		circleScript2.SetRotate (0);
		circleScript2.SetSpriteName ("fishPower_4_3_35");
		circleScript2.SetFrameCount (12, 20);
		circleScript2.SetPhase2ScaleFactor (1.01f);


		
		GameObject go6a3 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a3.transform.parent = _powerPanel.transform;
		go6a3.transform.localPosition = GetCubePosition (x1, y1);
		FishPower_4_4 circleScript3 = go6a3.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// Here the first size value is above the second, 160 then 150, whereas each earlier circle
		// had the first below the second.
		circleScript3.SetSize (160, 150);
		circleScript3.SetRotate (60);
		circleScript3.SetSpriteName ("fishPower_4_3_34");
		circleScript3.SetFrameCount (12, 20);
		circleScript3.SetPhase2ScaleFactor (1.01f);

		GameObject go6a5 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a5.transform.parent = _powerPanel.transform;
		go6a5.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a5.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (160, 150);
		circleScript1.SetRotate (90);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a6 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a6.transform.parent = _powerPanel.transform;
		go6a6.transform.localPosition = GetCubePosition (x1, y1);
		circleScript2 = go6a6.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript2.SetSize (160, 150);
		circleScript2.SetRotate (150);
		circleScript2.SetSpriteName ("fishPower_4_3_34");
		circleScript2.SetFrameCount (12, 20);
		circleScript2.SetPhase2ScaleFactor (1.01f);

		// The fourth and largest batch spawns eleven circles in one frame, all with sprite
		// fishPower_4_3_34, through the single reused handle circleScript1.
		yield return new WaitForSeconds (0.08f);

		GameObject go6a7 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a7.transform.parent = _powerPanel.transform;
		go6a7.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a7.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// Five circles use sizes 150 and 250, rotated 0, 60, 90, 120 and 150.
		circleScript1.SetSize (150, 250);
		circleScript1.SetRotate (0);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a17 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a17.transform.parent = _powerPanel.transform;
		go6a17.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a17.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (150, 250);
		circleScript1.SetRotate (60);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a8 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a8.transform.parent = _powerPanel.transform;
		go6a8.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a8.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (150, 250);
		circleScript1.SetRotate (90);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);
		
		GameObject go6a9 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a9.transform.parent = _powerPanel.transform;
		go6a9.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a9.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (150, 250);
		circleScript1.SetRotate (120);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a10 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a10.transform.parent = _powerPanel.transform;
		go6a10.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a10.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (150, 250);
		circleScript1.SetRotate (150);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);


		GameObject go6a11 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a11.transform.parent = _powerPanel.transform;
		go6a11.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a11.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// Four circles use sizes 250 and 300, rotated 0, 30, 60 and 80.
		circleScript1.SetSize (250, 300);
		circleScript1.SetRotate (0);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);
		
		GameObject go6a12 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a12.transform.parent = _powerPanel.transform;
		go6a12.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a12.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (250, 300);
		circleScript1.SetRotate (30);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);
		
		GameObject go6a13 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a13.transform.parent = _powerPanel.transform;
		go6a13.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a13.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (250, 300);
		circleScript1.SetRotate (60);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a14 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a14.transform.parent = _powerPanel.transform;
		go6a14.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a14.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (250, 300);
		circleScript1.SetRotate (80);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);
		
		GameObject go6a15 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a15.transform.parent = _powerPanel.transform;
		go6a15.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a15.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		// The two outermost circles use sizes 280 and 360, rotated 120 and 0.
		circleScript1.SetSize (280, 360);
		circleScript1.SetRotate (120);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		GameObject go6a16 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_4);
		go6a16.transform.parent = _powerPanel.transform;
		go6a16.transform.localPosition = GetCubePosition (x1, y1);
		circleScript1 = go6a16.GetComponent(typeof(FishPower_4_4)) as FishPower_4_4;
		circleScript1.SetSize (280, 360);
		circleScript1.SetRotate (0);
		circleScript1.SetSpriteName ("fishPower_4_3_34");
		circleScript1.SetFrameCount (12, 20);
		circleScript1.SetPhase2ScaleFactor (1.01f);

		// This is the last pause before cubes are marked. The lookups below run about 0.7 seconds
		// after the run began (0.1 + 0.08 + 0.08 + 0.1 + 0.08 + 0.08 + 0.08 + 0.1), so they see
		// the board as it is then, not as it was at the start.
		yield return new WaitForSeconds (0.1f);

		//发射星星
		GameCube cubeScript;
		// When x1 equals x2, the four cells are treated as a vertical line in column x1; in every
		// other case they are treated as a horizontal line on row y1. Only the first two x values
		// decide this, so either branch relies on the four cells already sharing a column or a
		// row.
		if (x1 == x2) {
			// minY and maxY are the smallest and largest of y1..y4, each found by comparing
			// against a running value. For y values 3, 4, 5 and 6 they come out as 3 and 6,
			// whatever order the pairs were given in.
			int minY = y1;
			int maxY = y1;
			if(minY > y2) {
				minY = y2;
			}
			if(minY > y3) {
				minY = y3;
			}
			if(minY > y4) {
				minY = y4;
			}
			if(maxY < y2) {
				maxY = y2;
			}
			if(maxY < y3) {
				maxY = y3;
			}
			if(maxY < y4) {
				maxY = y4;
			}

			// The two cells straight past the ends of the line are checked first. Each check needs
			// a non-null cube script and a type that StageManager accepts in CubeTypeInGather;
			// when both hold, a lightning prefab is placed on that cell and the cube's OutputNum
			// rises by one, and otherwise nothing happens for that cell.
			cubeScript = GetCubeScriptWithTarget(x1, minY - 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (x1, minY - 1);
				cubeScript.OutputNum ++;
				
			}

			// The far end uses maxY + 1, so the result does not depend on which pair holds the
			// largest y.
			cubeScript = GetCubeScriptWithTarget(x1, maxY + 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1, maxY + 1);
                cubeScript.OutputNum++;
			}
			
			// Column x1 - 1 is checked at minY - 1, minY, minY + 1, minY + 2, maxY and maxY + 1.
			// With y values 3 to 6, that is rows 2 through 7: the whole strip beside the line,
			// including both diagonal corners. Together with the two end cells, the branch checks
			// 14 cells.
			cubeScript = GetCubeScriptWithTarget(x1 - 1, minY - 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 - 1, minY - 1);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 - 1, minY);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 - 1, minY);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 - 1, minY + 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 - 1, minY + 1);
                cubeScript.OutputNum++;
			}
			
			// minY + 2 and maxY name different rows only when the y values span four rows. If they
			// span three, both name the same cell, and a matching cube there gets two lightning
			// prefabs and two OutputNum increments.
			cubeScript = GetCubeScriptWithTarget(x1 - 1, minY + 2);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 - 1, minY + 2);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 - 1, maxY);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 - 1, maxY);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 - 1, maxY + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (x1 - 1, maxY + 1);
				cubeScript.OutputNum ++;
				
			}
			
			// Column x1 + 1 is checked at the same six rows as column x1 - 1, in the same order.
			cubeScript = GetCubeScriptWithTarget(x1 + 1, minY - 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (x1 + 1, minY - 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 + 1, minY);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (x1 + 1, minY);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 + 1, minY + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (x1 + 1, minY + 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 + 1, minY + 2);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 + 1, minY + 2);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 + 1, maxY);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(x1 + 1, maxY);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(x1 + 1, maxY + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (x1 + 1, maxY + 1);
				cubeScript.OutputNum ++;
				
			}

		} else {
			// In the horizontal case, minX and maxX are the extremes of x1..x4, and only y1 is
			// used as the row. For x values 2, 3, 4 and 5 they come out as 2 and 5.
			int minX = x1;
			int maxX = x1;
			if(minX > x2) {
				minX = x2;
			}
			if(minX > x3) {
				minX = x3;
			}
			if(minX > x4) {
				minX = x4;
			}
			if(maxX < x2) {
				maxX = x2;
			}
			if(maxX < x3) {
				maxX = x3;
			}
			if(maxX < x4) {
				maxX = x4;
			}
			
			// The two cells past the ends of the row come first, with the same null and gather
			// checks as in the vertical case.
			cubeScript = GetCubeScriptWithTarget(minX - 1, y1);
	        if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
	        {
	            GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
	            go2.transform.parent = _powerPanel.transform;
	            go2.transform.localPosition = GetCubePosition(minX - 1, y1);
	            cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(maxX + 1, y1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (maxX + 1, y1);
				cubeScript.OutputNum ++;
				
			}		
			
			// Row y1 - 1 is checked at columns minX - 1, minX, minX + 1, minX + 2, maxX and maxX +
			// 1. For x values 2 to 5 that is columns 1 through 6, and as in the vertical case,
			// minX + 2 and maxX coincide when the x values span only three columns.
			cubeScript = GetCubeScriptWithTarget(minX - 1, y1 - 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(minX - 1, y1 - 1);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(minX, y1 - 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(minX, y1 - 1);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(minX + 1, y1 - 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(minX + 1, y1 - 1);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(minX + 2, y1 - 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(minX + 2, y1 - 1);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(maxX, y1 - 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (maxX, y1 - 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(maxX + 1, y1 - 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (maxX + 1, y1 - 1);
				cubeScript.OutputNum ++;
				
			}		
			
			// Row y1 + 1 repeats the same six columns on the other side of the line, giving 14
			// checked cells in total, as in the vertical branch.
			cubeScript = GetCubeScriptWithTarget(minX - 1, y1 + 1);
            if (cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType()))
            {
                GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
                go2.transform.parent = _powerPanel.transform;
                go2.transform.localPosition = GetCubePosition(minX - 1, y1 + 1);
                cubeScript.OutputNum++;
			}
			
			cubeScript = GetCubeScriptWithTarget(minX, y1 + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (minX, y1 + 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(minX + 1, y1 + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (minX + 1, y1 + 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(minX + 2, y1 + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (minX + 2, y1 + 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(maxX, y1 + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (maxX, y1 + 1);
				cubeScript.OutputNum ++;
				
			}
			
			cubeScript = GetCubeScriptWithTarget(maxX + 1, y1 + 1);
			if(cubeScript != null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())) {
				GameObject go2 = (GameObject)GameObject.Instantiate(fishPowerPrefab_4_1);
				go2.transform.parent = _powerPanel.transform;
				go2.transform.localPosition = GetCubePosition (maxX + 1, y1 + 1);
				cubeScript.OutputNum ++;				
			}									
		}

		// fishPowerDisplayCount stays raised for a further 0.3 seconds after
		// marking, so the run ends that long after the neighbours were raised.
		yield return new WaitForSeconds (0.3f);

		// This matches the increment at the start and runs once per completed run, 1.0 second of
		// scaled time after that increment.
		fishPowerDisplayCount --;
	}
}
