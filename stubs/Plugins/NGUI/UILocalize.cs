// Stand-in for NGUI's UILocalize: on enable, sets the UILabel on the same object to the translation of key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
	
	void OnEnable()
	{
		UILabel pLabel = GetComponent<UILabel>();
		if(pLabel != null && !string.IsNullOrEmpty(key))
		{
			pLabel.text = Localization.Get(key);
		}
	}
}
