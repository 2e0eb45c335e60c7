using UnityEngine;

/// <summary>
/// The hammer marker. GameCubeBackground moves it onto the chosen cell; GameEngine.ChuiMode puts
/// it out of sight (y 2000) when the hammer is put away.
/// </summary>
public class ChuiScript : MonoBehaviour {

	private static ChuiScript _instance = null;

	void Awake () {
		_instance = this;
	}

	public static ChuiScript GetInstance()
	{
		return _instance;
	}
}
