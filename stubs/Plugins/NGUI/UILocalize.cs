// Stand-in for NGUI's UILocalize: on enable and at start, sets the UILabel on the same object to the translation of key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
	
	// A key set just after the object was enabled is applied here.
	void Start()
	{
		OnEnable();
	}
	
	void OnEnable()
	{
		UILabel pLabel = GetComponent<UILabel>();
		if(pLabel != null && !string.IsNullOrEmpty(key))
		{
			pLabel.text = Localization.Get(key);
		}
	}
}
