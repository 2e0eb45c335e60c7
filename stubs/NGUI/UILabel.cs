// Stand-in for NGUI's UILabel: a text widget holding its text; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}
