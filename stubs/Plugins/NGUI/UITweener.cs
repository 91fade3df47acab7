// Stand-in for NGUI's UITweener: base of the UI tweens; rewinding and playing only set state, nothing animates.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float tweenFactor;
	
	private bool pPlaying = false;
	
	public bool isPlaying
	{
		get { return pPlaying; }
	}
	
	public void ResetToBeginning()
	{
		tweenFactor = 0;
	}
	
	public void PlayForward()
	{
		enabled = true;
		pPlaying = true;
	}
}
