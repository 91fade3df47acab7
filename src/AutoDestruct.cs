using UnityEngine;

//Used to automatically Destroy this game object after a certain amount of time
public class AutoDestruct : MonoBehaviour 
{
	public float time;
	
	void Awake()
	{
	
	}
		
	void Start()
	{
		if(time == 0)
		{
			//If time is also 0 that means it has not been changed, give it 2 seconds
			time = 2;	
		}
	
		// Counts from Start, the first frame this object is enabled.
		Destroy(gameObject, time);
	} 
}
