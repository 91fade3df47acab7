/*
 * Makes a UI widget, label or sprite on this object flash: shown for onTime, hidden for offTime,
 * for times cycles after each enable, then optionally deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour
{
	public bool deactivateWhenDone = false;
	public bool destroyWhenDone = false;
	
	public float onTime = 0.5f;
	public float offTime = 0.75f;
	public int times = -1;
	
	public UIWidget widget;
	public UILabel label;
	public UISprite sprite;
	
	void Awake()
	{
		widget = transform.GetComponent<UIWidget>();
		label = transform.GetComponent<UILabel>();
		sprite = transform.GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		StartCoroutine("BlinkSequence");
	}
	
	 IEnumerator BlinkSequence()
    {
		// Zero or below means run practically forever; times itself is overwritten, so later
		// enables reuse that huge count.
		if(times <= 0)
		{
			times = 999999;	
		}
		
		for(int i = 0; i < times; i++)
		{
			yield return new WaitForSeconds(onTime);
			// Alpha is faded only when no sprite exists, because a sprite is hidden by disabling
			// it instead.
			if(widget != null && sprite == null)
			{
				widget.alpha = 0;
			}
			if(label != null)
			{
				label.enabled = false;	
			}
			if(sprite != null)
			{
				sprite.enabled = false;	
			}
			yield return new WaitForSeconds(offTime);
			if(widget != null && sprite == null)
			{
				widget.alpha = 1;
			}
			if(label != null)
			{
				label.enabled = true;	
			}
			if(sprite != null)
			{
				sprite.enabled = true;	
			}
		}
		if(deactivateWhenDone)
		{
			gameObject.SetActive(false);
		}
    }
	
	void OnDisable()
	{
		StopCoroutine("BlinkSequence");
		
		if(destroyWhenDone)
		{
			Destroy(this);
		}
	}
}
