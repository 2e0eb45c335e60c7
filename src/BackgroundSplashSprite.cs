using UnityEngine;

/// <summary>
/// The full-screen flash behind the board at victory and during the bonus splash.
/// </summary>
public class BackgroundSplashSprite : MonoBehaviour {

	private static BackgroundSplashSprite _instance = null;

	void Awake () {
		_instance = this;
	}

	public static BackgroundSplashSprite GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// Shows the flash at the given alpha.
	/// </summary>
	public void StartVictorySplash(float alpha)
	{
		GetComponent<UISprite>().alpha = alpha;
	}

	public void HideSplash()
	{
		GetComponent<UISprite>().alpha = 0f;
	}
}
