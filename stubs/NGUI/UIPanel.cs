// Stand-in for NGUI's UIPanel: holds alpha and its clipping rectangle (clipRange: centre x, y,
// width, height); draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
}
