// Stand-in for NGUI's UIWidget (the base of sprites and labels): holds colour, alpha, depth, size
// and pivot; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;

	// Alpha is the colour's alpha, as in NGUI.
	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public virtual void MakePixelPerfect()
	{
	}

	public void MarkAsChanged()
	{
	}
}
