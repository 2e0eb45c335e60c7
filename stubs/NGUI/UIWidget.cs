// Stand-in for NGUI's UIWidget (the base of sprites and labels): holds colour, alpha and depth;
// draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	// Alpha is the colour's alpha, as in NGUI.
	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void MakePixelPerfect()
	{
	}

	public void MarkAsChanged()
	{
	}
}
