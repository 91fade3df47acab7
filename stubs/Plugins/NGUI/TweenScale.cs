// Stand-in for NGUI's TweenScale: a scale tween; plain UITweener, nothing animates.
using UnityEngine;

public class TweenScale : UITweener
{
}
