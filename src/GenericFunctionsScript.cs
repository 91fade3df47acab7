using UnityEngine;

// Small helpers shared by the menus and the race interface: screen fades and time strings.
public static class GenericFunctionsScript
{
	/// <summary>
	/// Puts one "Fade" under the interface's fade panel, replacing an earlier one, and plays its clip aName.
	/// </summary>
	public static void Fade(string aName)
	{
		Transform lFadePanel = Scripts.interfaceScript.fadePanel.transform;
		
		Transform lOldFade = lFadePanel.Find("Fade(Clone)");
		if(lOldFade != null)
		{
			Object.DestroyImmediate(lOldFade.gameObject);
		}
		
		GameObject lFade = Loader.LoadGameObject("Shared", "Interface/Fade");
		lFade.transform.parent = lFadePanel;
		lFade.transform.localPosition = Vector3.zero;
		lFade.transform.localRotation = Quaternion.identity;
		lFade.transform.localScale = Vector3.one;
		lFade.animation.Play(aName);
	}
	
	/// <summary>
	/// Whole seconds as "M:SS", e.g. 83.4 gives "1:23".
	/// </summary>
	public static string ConvertTimeToStringMSS(float aSeconds)
	{
		int lTotal = Mathf.FloorToInt(aSeconds);
		int lMinutes = lTotal / 60;
		int lSeconds = lTotal % 60;
		return lMinutes + ":" + lSeconds.ToString("00");
	}
}
