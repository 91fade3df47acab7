// Stand-in for NGUI's UIWidget: a drawable UI element; only its alpha is kept, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
}
