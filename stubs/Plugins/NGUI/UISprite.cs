// Stand-in for NGUI's UISprite: a UI image element; the atlas sprite name is kept, nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
}
