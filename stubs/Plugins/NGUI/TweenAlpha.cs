// Stand-in for NGUI's TweenAlpha: an alpha tween; plain UITweener, nothing animates.
using UnityEngine;

public class TweenAlpha : UITweener
{
}
