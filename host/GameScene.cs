using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does Unity's part when the game scene loads: creates the scene's objects with the game's
/// components, gives every inspector field a blank placeholder (prefabs carry the scripts the
/// code looks up on them), starts the stage as the stage screen would and runs frames. The
/// program and the tests build the scene through this class.
/// </summary>
public class GameScene
{
	// The scene's script objects, found by the game through GetInstance().
	static readonly Type[] SceneScripts = {
		typeof (CharacterManager), typeof (AIManager), typeof (UserManager), typeof (SettingManager),
		typeof (LifeManager), typeof (MusicManager), typeof (LimitTimeProductManager), typeof (BossManager),
		typeof (IAPConnection), typeof (DataServerManager), typeof (RewardAdManager), typeof (AdBannerManager),
		typeof (UIManager), typeof (MyUIRoot), typeof (MainView), typeof (GameView), typeof (MessageWindow),
		typeof (GameTopBannerView), typeof (GameBottomBannerView), typeof (JMBoosterPanel), typeof (SettingButton),
		typeof (BackgroundSplashSprite), typeof (ChuiScript), typeof (FloatingTextManager), typeof (ComboManager),
		typeof (FacebookLeaderboardPannel), typeof (GameHint), typeof (BackSplashButton), typeof (GameEngine),
	};

	// Scripts an inspector-assigned prefab carries, by field name; every prefab also has a sprite.
	static readonly Dictionary<string, Type[]> PrefabScripts = new Dictionary<string, Type[]> {
		{ "cubePrefab", new Type[] { typeof (GameCube) } },
		{ "cubeBackgroundPrefab", new Type[] { typeof (GameCubeBackground) } },
		{ "cubeFramePrefab", new Type[] { typeof (GameCubeBackgroundFrame) } },
		{ "volutionInPrefab", new Type[] { typeof (GameCubeBackgroundFrame) } },
		{ "volutionOutPrefab", new Type[] { typeof (GameCubeBackgroundFrame) } },
		{ "cubeTestPrefab", new Type[] { typeof (CubeTestScript) } },
		{ "cubePowerPrefab", new Type[] { typeof (CubePowerScript) } },
		{ "cubePowerPiecePrefab", new Type[] { typeof (CubePowerPieceScript) } },
		{ "cubeIcePowerPiecePrefab", new Type[] { typeof (CubeIcePowerPieceScript) } },
		{ "kingCubePowerPiecePrefab", new Type[] { typeof (KingCubePowerPieceScript) } },
		{ "magicPowerPiecePrefab", new Type[] { typeof (KingBoosterPowerPieceScript) } },
		{ "superPowerPiecePrefab", new Type[] { typeof (SuperPowerScript) } },
		{ "cubePowerGenBulletPrefab", new Type[] { typeof (CubePowerGenBulletScript) } },
		{ "prop3BulletPrefab", new Type[] { typeof (Props3PowerScript1) } },
		{ "butterFlyBulletPrefab", new Type[] { typeof (ButterFlyBulletScript) } },
		{ "splashBulletPrefab", new Type[] { typeof (SplashBulletScript) } },
		{ "gatherGeneralBulletPrefab", new Type[] { typeof (GatherGeneralBulletScript) } },
		{ "gatherGeneralSpriteBulletPrefab", new Type[] { typeof (GatherGeneralSpriteBulletScript) } },
		{ "gatherCandyBulletPrefab", new Type[] { typeof (GatherCandyBulletScript) } },
		{ "honeyBulletPrefab", new Type[] { typeof (HoneyBulletScript) } },
		{ "mudBulletPrefab", new Type[] { typeof (MudBulletScript) } },
		{ "pumpkinBulletPrefab", new Type[] { typeof (PumpkinBulletScript) } },
		{ "piggyBulletPrefab", new Type[] { typeof (PiggyBulletScript) } },
		{ "ballBulletPrefab", new Type[] { typeof (BallBulletScript) } },
		{ "eggyBulletPrefab", new Type[] { typeof (EggyBulletScript) } },
		{ "spreadIceBulletPrefab", new Type[] { typeof (SpreadIceBulletScript) } },
		{ "bossBulletPrefab", new Type[] { typeof (BossAttackBulletScript) } },
		{ "bombSplashPrefab", new Type[] { typeof (BombPowerScript) } },
		{ "bombPowerStarBurstPrefab", new Type[] { typeof (BombPowerScript) } },
		{ "victorySpritePrefab", new Type[] { typeof (SpriteUpInDownOut1) } },
		{ "fishPowerPrefab_4_2_1", new Type[] { typeof (FishPower_4_2_1) } },
		{ "fishPowerPrefab_4_2_2", new Type[] { typeof (FishPower_4_2_2) } },
		{ "fishPowerPrefab_4_4", new Type[] { typeof (FishPower_4_4) } },
		{ "fishPowerPrefab_4_5", new Type[] { typeof (FishPower_4_5) } },
		{ "fishPowerPrefab_5_3", new Type[] { typeof (FishPower_5_3) } },
		{ "fishPowerPrefab_5_4", new Type[] { typeof (FishPower_5_4) } },
	};

	// Child sprites a prefab's scripts find by name.
	static readonly Dictionary<string, string[]> PrefabChildren = new Dictionary<string, string[]> {
		{ "cubePrefab", new string[] { "Background" } },
		{ "butterFlyBulletPrefab", new string[] { "background" } },
		{ "bombSplashPrefab", new string[] { "Sprite (powerLight1)", "Sprite (powerLight3)", "ring" } },
		{ "bombPowerStarBurstPrefab", new string[] { "Sprite (powerLight1)", "Sprite (powerLight3)", "ring" } },
	};

	public GameObject root;
	public GameObject prefabs;
	public GameEngine engine;
	public List<string> commandErrors = new List<string> ();

	/// <summary>
	/// Builds the scene and starts the stage as the stage screen would.
	/// </summary>
	public static GameScene Build (int stage)
	{
		EngineLoop.Reset ();
		Screen.width = 640;
		Screen.height = 960;
		GameScene scene = new GameScene ();
		scene.root = new GameObject ("UI Root");
		// Prefabs are assets, not scene objects: they sit under an inactive holder, so their scripts
		// only wake in the copies Instantiate makes.
		scene.prefabs = new GameObject ("Prefabs");
		scene.prefabs.SetActive (false);
		List<Component> scripts = new List<Component> ();
		foreach (Type t in SceneScripts) {
			GameObject g = new GameObject (t.Name);
			g.transform.parent = scene.root.transform;
			g.AddComponent<UISprite> ();
			scripts.Add (g.AddComponent (t));
		}
		foreach (Component c in scripts) {
			scene.AssignInspectorFields (c);
		}
		scene.engine = GameEngine.GetInstance ();
		// Unity starts the behaviours on the first frame.
		EngineLoop.RunFrame ();
		if (stage > 0) {
			scene.StartStage (stage);
		}
		return scene;
	}

	/// <summary>
	/// What the stage screen does on a stage's play button.
	/// </summary>
	public void StartStage (int stage)
	{
		// The stage screen only offers stages the player has reached; the start opens the one asked.
		if (UserManager.GetInstance ().Stage < stage) {
			UserManager.GetInstance ().Stage = stage;
		}
		UIManager.GetInstance ().ShowView (2);
		GameView.GetInstance ().Stage = stage;
		engine.GameStart ();
		RunUntilStill ();
	}

	// Gives each null inspector field of a Unity type a blank object, as the scene file would.
	void AssignInspectorFields (Component owner, bool onPrefab = false)
	{
		foreach (FieldInfo f in owner.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
			if (f.GetValue (owner) != null) {
				continue;
			}
			Type t = f.FieldType;
			if (t == typeof (GameObject)) {
				// On a prefab every object field is another prefab; its own parts are found by name.
				bool prefab = onPrefab || f.Name.ToLower ().Contains ("prefab") || f.Name.StartsWith ("myStarParticle");
				GameObject g = new GameObject (f.Name);
				g.transform.parent = prefab ? prefabs.transform : owner.transform;
				g.AddComponent<UISprite> ();
				g.AddComponent<UILabel> ();
				Type[] extra;
				string[] children;
				if (prefab) {
					// Bullet and effect prefabs draw through a child sprite named "s".
					GameObject sprite = new GameObject ("s");
					sprite.transform.parent = g.transform;
					sprite.AddComponent<UISprite> ();
				}
				if (PrefabChildren.TryGetValue (f.Name, out children)) {
					foreach (string c in children) {
						GameObject child = new GameObject (c);
						child.transform.parent = g.transform;
						child.AddComponent<UISprite> ();
					}
				}
				if (PrefabScripts.TryGetValue (f.Name, out extra)) {
					foreach (Type e in extra) {
						Component script = g.AddComponent (e);
						if (!onPrefab) {
							AssignInspectorFields (script, true);
						}
					}
				}
				f.SetValue (owner, g);
			} else if ((typeof (UIWidget).IsAssignableFrom (t) || t == typeof (UIPanel) || t == typeof (Transform))) {
				GameObject g = new GameObject (f.Name);
				g.transform.parent = owner.transform;
				f.SetValue (owner, t == typeof (Transform) ? g.transform : g.AddComponent (t));
			}
		}
	}

	public void RunFrames (int n)
	{
		for (int i = 0; i < n; i++) {
			EngineLoop.RunFrame ();
		}
	}

	/// <summary>
	/// Runs frames until nothing on the board has moved or changed for a second of game time and
	/// half a second of clock time (the engine times some waits by the clock, DestroyingCubesEx),
	/// and the stage's end sequence, if one began, has played out.
	/// </summary>
	public int RunUntilStill (int maxFrames = 6000)
	{
		string last = null;
		int same = 0;
		DateTime changed = DateTime.Now;
		hinted = null;
		for (int i = 0; i < maxFrames; i++) {
			EngineLoop.RunFrame ();
			string now = Snapshot ();
			// The stage's target banner goes by itself after a while; the board waits for it, as for
			// a reshuffle or a cube still moving or breaking.
			same = now == last && !MessageWindow.GetInstance ().IsShowStargetTargetBanner () && !engine.HaveMovingCubes () && !Ending () ? same + 1 : 0;
			if (same == 0) {
				changed = DateTime.Now;
			}
			last = now;
			if (same >= 60) {
				if (DateTime.Now.Subtract (changed).TotalMilliseconds >= 500) {
					return i;
				}
				System.Threading.Thread.Sleep (2);
			}
		}
		return maxFrames;
	}

	// The victory or fail animation, the splash of moves left or the dialog after them is still on
	// its way: the board rests, but the game has not yet shown how the stage ended.
	bool Ending ()
	{
		return engine.GamePendingEnd () || engine.Splashing || State == "playing" &&
			(StageManager.GetInstance ().CheckVictory () || !engine.GameTimePlaying () || MovesLeft <= 0);
	}

	string Snapshot ()
	{
		string s = DescribeBoard () + engine._gamePanel.transform.localPosition;
		foreach (GameObject g in AllCubes ()) {
			s += g.transform.localPosition.ToString ();
		}
		return s;
	}

	IEnumerable<GameObject> AllCubes ()
	{
		for (int x = 0; x < engine.row; x++) {
			for (int y = 0; y < engine.colum; y++) {
				GameObject g = CubeAt (x, y);
				if (g != null) {
					yield return g;
				}
			}
		}
	}

	public GameObject CubeAt (int x, int y)
	{
		return engine.GetCubeWithTarget (x, y);
	}

	public int TypeAt (int x, int y)
	{
		return engine.GetCubeTypeEx (x, y);
	}

	// A power fruit's mark after its type code, by GameCube.GetPowerType: bomb, row, column, cross,
	// this type, big bomb, light, butterfly, super (all).
	const string PowerMarks = " brcxtBlfs";

	/// <summary>
	/// The board by rows, top row first; -1 is a cell with no cube (wall, blank or empty).
	/// </summary>
	public string DescribeBoard ()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		for (int x = engine.row - 1; x >= 0; x--) {
			sb.Append (string.Format ("{0,2} |", x));
			for (int y = 0; y < engine.colum; y++) {
				int t = TypeAt (x, y);
				GameObject g = CubeAt (x, y);
				int power = g == null ? 0 : g.GetComponent<GameCube> ().GetPowerType ();
				sb.Append (t < 0 ? "    ." : power == 0 ? string.Format ("{0,5}", t) : string.Format ("{0,4}{1}", t, PowerMarks [power]));
			}
			sb.Append ('\n');
		}
		return sb.ToString ();
	}

	public int MovesLeft {
		get { return StageManager.GetInstance ().StageMoves; }
	}

	public string DescribeTargets ()
	{
		StageManager stage = StageManager.GetInstance ();
		string s = "";
		for (int i = 1; i <= 4; i++) {
			if (stage.GetGatherType (i) != 0) {
				s += string.Format ("type {0}: {1} left; ", stage.GetGatherType (i), Math.Max (0, stage.GetGatherTarget (i) - stage.GetGatherNum (i)));
			}
		}
		return s == "" ? "none" : s;
	}

	public string State {
		get {
			if (GameView.GetInstance ().IsVictoryWindowShow ()) {
				return "victory";
			}
			if (MessageWindow.GetInstance ().IsStageFailedShow ()) {
				return "lose";
			}
			if (MessageWindow.GetInstance ().IsShowOutMovesWindow ()) {
				return "out of moves";
			}
			if (engine.IsGamePause ()) {
				return "paused";
			}
			return "playing";
		}
	}

	// What a shown message or warning window says.
	string Message ()
	{
		MessageWindow w = MessageWindow.GetInstance ();
		if (!w.IsMessageWindowOn () || State != "playing" && State != "out of moves") {
			return "";
		}
		return "\nwindow: " + (w.warningLabel.text ?? "") + " " + (w.messageTitleLabel.text ?? "") + " " + (w.messageTextLabel.text ?? "");
	}

	public string Describe ()
	{
		// Once a tall board has scrolled down, the engine's row ends at the window's top.
		string window = StageData.GetInstance ().GetStageRow () > 9 ? string.Format ("view window: rows {0} to {1}\n", engine.CurrentWindowStartRow, engine.CurrentWindowStartRow + 8) : "";
		int view = UIManager.GetInstance ().CurrentView ();
		string shown = view == 2 ? "" : "\nview: " + (view == UIManager.VIEW_INDEX.SPLASH ? "splash" : view.ToString ());
		string hint = hinted == null ? "" : string.Format ("\nhint: {0} {1} with {2} {3}", hinted [0].GetCOX (), hinted [0].GetCOY (), hinted [1].GetCOX (), hinted [1].GetCOY ());
		return DescribeBoard () + window + "moves left: " + MovesLeft + "\ntargets left: " + DescribeTargets () + "\ncoins: " + UserManager.GetInstance ().Corns + "\nstate: " + State + Message () + hint + shown;
	}

	// ---------------------------------------------------------------- what a finger does

	static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2> {
		{ "left", new Vector2 (-1, 0) }, { "right", new Vector2 (1, 0) },
		{ "up", new Vector2 (0, 1) }, { "down", new Vector2 (0, -1) },
	};

	/// <summary>
	/// A finger put on the cube, moved a cell's width, and lifted, as NGUI reports it.
	/// </summary>
	public bool Drag (int x, int y, string dir)
	{
		GameObject cube = CubeAt (x, y);
		if (cube == null || !Directions.ContainsKey (dir)) {
			return false;
		}
		Touch (cube, "OnPress", true);
		EngineLoop.RunFrame ();
		Vector2 step = Directions [dir] * (engine.tileWidth / 4);
		for (int i = 0; i < 4 && cube != null; i++) {
			Touch (cube, "OnDrag", step);
			EngineLoop.RunFrame ();
		}
		if (cube != null) {
			Touch (cube, "OnPress", false);
		}
		RunUntilStill ();
		return true;
	}

	// NGUI sends a touch event as a message; as in Unity, a script's exception is logged and the
	// frame goes on.
	static void Touch (GameObject target, string message, object arg)
	{
		try {
			if (arg == null) {
				target.SendMessage (message, SendMessageOptions.DontRequireReceiver);
			} else {
				target.SendMessage (message, arg, SendMessageOptions.DontRequireReceiver);
			}
		} catch (Exception e) {
			EngineLoop.errors.Add (e);
			Debug.LogException (e);
		}
	}

	public bool Tap (int x, int y)
	{
		GameObject cube = CubeAt (x, y);
		if (cube == null) {
			return false;
		}
		Touch (cube, "OnPress", true);
		Touch (cube, "OnPress", false);
		Touch (cube, "OnClick", null);
		RunUntilStill ();
		return true;
	}

	/// <summary>
	/// The hammer button, then two taps on the cell's background: the first aims, the second strikes.
	/// </summary>
	public bool Hammer (int x, int y)
	{
		GameObject cell = null;
		foreach (Transform t in engine._backgroundTilePanel.transform) {
			if (t.localPosition.x == y * engine.tileWidth && t.localPosition.y == x * engine.tileHeight) {
				cell = t.gameObject;
			}
		}
		if (cell == null) {
			return false;
		}
		GameBottomBannerView.GetInstance ().ClickChui ();
		Touch (cell, "OnPress", true);
		Touch (cell, "OnPress", true);
		RunUntilStill ();
		return true;
	}

	public void Booster (int n, int x, int y)
	{
		GameBottomBannerView.GetInstance ().ClickBoost (n, x, y);
		RunUntilStill ();
	}

	/// <summary>
	/// The phone's back key.
	/// </summary>
	public void Back ()
	{
		Input.PressKey (KeyCode.Escape);
		RunUntilStill ();
	}

	/// <summary>
	/// A pack's buy button in the shop; the store's answer comes back through the game.
	/// </summary>
	public void Buy (string productId)
	{
		IAPConnection.GetInstance ().Purchase (productId);
		RunUntilStill ();
	}

	/// <summary>
	/// The out-of-moves window's buy button (more moves for coins) or its give-up button; false
	/// when that window is not up.
	/// </summary>
	public bool OutOfMovesButton (bool buy)
	{
		if (!MessageWindow.GetInstance ().IsShowOutMovesWindow ()) {
			return false;
		}
		if (buy) {
			MessageWindow.GetInstance ().OutMovesBuyMoves ();
		} else {
			MessageWindow.GetInstance ().OutMovesGiveUp ();
		}
		RunUntilStill ();
		return true;
	}

	// The two fruits the game's hint (GameEngine.ShowHint2) nudged toward each other in the last
	// wait; any other command that runs frames drops them.
	GameCube[] hinted;

	/// <summary>
	/// No touch for that many seconds, of game and clock time alike: the engine times its hint by
	/// the clock.
	/// </summary>
	public void Wait (int seconds)
	{
		hinted = null;
		DateTime start = DateTime.Now;
		for (int i = 1; i <= seconds * 60; i++) {
			EngineLoop.RunFrame ();
			List<GameCube> nudged = new List<GameCube> ();
			foreach (GameObject g in AllCubes ()) {
				if (g.transform.Find ("Background").localPosition != Vector3.zero) {
					nudged.Add (g.GetComponent<GameCube> ());
				}
			}
			if (nudged.Count == 2) {
				hinted = nudged.ToArray ();
			}
			TimeSpan ahead = start.AddSeconds (i / 60.0) - DateTime.Now;
			if (ahead > TimeSpan.Zero) {
				System.Threading.Thread.Sleep (ahead);
			}
		}
	}

	public void Splash ()
	{
		Touch (GameObject.Find ("BackSplashButton"), "OnClick", null);
		RunUntilStill ();
	}

	public string DescribeHeroes ()
	{
		string s = "heroes:";
		foreach (CharacterVO vo in CharacterManager.GetInstance ().GetCharacters ()) {
			s += string.Format (" {0}{1}", vo.HeroID, vo.Unlock ? "" : "*");
		}
		return s + "   (* locked)";
	}

	public string DescribeAIs (int stage)
	{
		string s = "AI line-up for stage " + stage + ":";
		foreach (CharacterVO vo in AIManager.GetInstance ().GetAIs (stage)) {
			s += string.Format (" hero {0} level {1};", vo.HeroID, vo.AILevel);
		}
		return s;
	}
}
