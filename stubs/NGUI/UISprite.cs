// Stand-in for NGUI's UISprite and UIFilledSprite: a sprite widget holding the name of its
// sprite; draws nothing.
public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIFilledSprite : UISprite
{
}
