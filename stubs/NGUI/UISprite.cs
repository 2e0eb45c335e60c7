// Stand-in for NGUI's UISprite, UIFilledSprite and UIAtlas: a sprite widget holding the name of
// its sprite (and fill amount for filled sprites); draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public class UIFilledSprite : UISprite
{
}

public class UIAtlas : MonoBehaviour
{
}
