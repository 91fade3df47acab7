using UnityEngine;

/// <summary>
/// On the HUD's ForwardShootButton and ForwardItemButton: holds its fire input in GameData while
/// NGUI reports the button pressed and releases it (0) when let go. secondaryFire picks the item
/// input instead of the weapon's.
/// </summary>
public class TouchFireButton : MonoBehaviour
{
	public bool secondaryFire = false;

	void OnPress(bool aPressed)
	{
		float lInput = aPressed ? 1f : 0f;
		if(secondaryFire)
		{
			GameData.touchSecondaryFire = lInput;
		}
		else
		{
			GameData.touchPrimaryFire = lInput;
		}
	}
}
