using UnityEngine;

/// <summary>
/// The root of the NGUI screen. The UI is laid out for a screen 960 units high.
/// </summary>
public class MyUIRoot : MonoBehaviour {

	private static MyUIRoot _instance = null;

	private const float UI_HEIGHT = 960f;

	void Awake () {
		_instance = this;
	}

	public static MyUIRoot GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// UI units per screen pixel.
	/// </summary>
	public float UICameraSize()
	{
		return UI_HEIGHT / Screen.height;
	}

	/// <summary>
	/// Puts the board back in its place after the ad banner above it was bought off.
	/// </summary>
	public void ResetGameEnginePos()
	{
		GameEngine.GetInstance().transform.localPosition = Vector3.zero;
	}

	public void DisplayTestText()
	{
		Debug.Log("MyUIRoot screen " + Screen.width + "x" + Screen.height + " ui size " + UICameraSize());
	}
}
