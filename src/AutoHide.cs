using UnityEngine;
using System.Collections;

//Used to automatically hide this game object after a certain amount of time	
public class AutoHide : MonoBehaviour 
{	
	public float time = 0f;
	
	void Start() 
	{
	}
	
	/// <summary>
	/// Runs on every enable, so each re-show hides again after time seconds.
	/// </summary>
	void OnEnable() 
	{
		if(time == 0)
		{
			time = 2;	
		}
		
		StartCoroutine(Wait());
		
	}
	
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(time);	
		gameObject.SetActive(false);
	}
}
