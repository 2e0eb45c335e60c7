using UnityEngine;

/// <summary>
/// Shows short texts that float over the board for a moment (debug messages).
/// </summary>
public class FloatingTextManager : MonoBehaviour {

	private static FloatingTextManager _instance = null;

	void Awake () {
		_instance = this;
	}

	public static FloatingTextManager GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// Puts a label with the text at (x, y) under parent; it is removed after a second.
	/// </summary>
	public void DisplayTextAt(Transform parent, float x, float y, string text)
	{
		GameObject obj = new GameObject("FloatingText");
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, -20);
		obj.AddComponent<UILabel>().text = text;
		Destroy(obj, 1.0f);
	}
}
