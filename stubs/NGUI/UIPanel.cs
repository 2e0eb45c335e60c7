// Stand-in for NGUI's UIPanel: holds alpha and its clipping rectangle (clipRange: centre x, y,
// width, height); draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip
	}

	public float alpha = 1f;
	public int depth;
	public Clipping clipping = Clipping.None;
	public Vector4 clipRange;
	public Vector2 clipSoftness;
}
