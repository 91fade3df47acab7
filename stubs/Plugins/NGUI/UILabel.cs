// Stand-in for NGUI's UILabel: a UI text element; the text is kept, nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text;
}
