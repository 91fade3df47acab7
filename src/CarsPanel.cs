/*
 * Drives the vehicle-selection panel: it spawns the jetski named by GameData.jetskiPlayerOne under
 * a dock animation node, mounts that jetski's configured weapon on its Weapon1_Dummy child, and
 * points the name and description localizers at keys built from the id's last character. Update
 * polls GameData.jetskiPlayerOne every frame and rebuilds all of this when it changes, so other
 * code switches vehicles just by writing that field. Next is hidden on jetski 3 and Previous on
 * jetski 1.
 */
using UnityEngine;

public class CarsPanel : MonoBehaviour
{	
	public UILabel CollectedStars;
	public UILocalize VehicleName;
	public UILocalize VehicleDescription;
	
	public GameObject NextButton;
	public GameObject PreviousButton;
	public GameObject StartRaceButton;
	public GameObject BackButton;
	
	private Transform jetskiParent;
	private GameObject jetski;
	
	public GameObject[] CarButton = new GameObject[9];
	
	private GameObject pWeapon;
	
	/// <summary>
	/// Starts equal to the shared selection so Update sees no change until another vehicle is
	/// picked; Start does the first build.
	/// </summary>
	private string currentJetski = GameData.jetskiPlayerOne;
	private string weaponName = string.Empty;
	
	void Start() 
	{	
		// Needs the dock prefab instance already in the scene; GameObject.Find returns null
		// otherwise and this line throws.
		jetskiParent = GameObject.Find("DockDummies_Prefab(Clone)").transform.FindChild("JetskiAnimationParent").transform.FindChild("JetskiAnimation").transform;
		jetski = Loader.LoadGameObject("Shared", "Jetskis/" + currentJetski + "_Prefab");
		
		jetski.transform.parent = jetskiParent;
		jetski.transform.localPosition = Vector3.zero;
		jetski.transform.localRotation = Quaternion.identity;
		
		weaponName = Data.Shared["JetskiData"].d[currentJetski].d["Weapon"].s;
		pWeapon = Loader.LoadGameObject("Shared", "Weapons/" + weaponName + "_Prefab");
		pWeapon.transform.parent = jetski.transform.FindChild(currentJetski).transform.FindChild("Weapon1_Dummy").transform;
		pWeapon.transform.localPosition = Vector3.zero;
		pWeapon.transform.localRotation = Quaternion.identity;
		
		// Example: an id ending in 2 gives Vehicle2NameText and Vehicle2DescriptionText.
		VehicleName.key = "Vehicle" + currentJetski.Substring(currentJetski.Length - 1) + "NameText";
		VehicleDescription.key = "Vehicle" + currentJetski.Substring(currentJetski.Length - 1) + "DescriptionText";
		
		// Turning each localizer off and on again makes it apply the key just set.
		VehicleName.enabled = false;
		VehicleName.enabled = true;
		
		VehicleDescription.enabled = false;
		VehicleDescription.enabled = true;
		
		// Shows every button first; the checks below then hide the one that would step past either
		// end.
		EnableButtons();
		
		if(int.Parse(GameData.jetskiPlayerOne.Substring(GameData.jetskiPlayerOne.Length - 1)) == 3)
		{
			NextButton.SetActive(false);
		}
		else
		{
			NextButton.SetActive(true);
		}
		
		if(int.Parse(GameData.jetskiPlayerOne.Substring(GameData.jetskiPlayerOne.Length - 1)) == 1)
		{
			PreviousButton.SetActive(false);
		}
		else
		{
			PreviousButton.SetActive(true);
		}
	}
	
	void Update() 
	{
		if(currentJetski != GameData.jetskiPlayerOne)
		{
			currentJetski = GameData.jetskiPlayerOne;
		
			// Removed immediately so the old model is gone before the replacement is parented
			// under the same node.
			DestroyImmediate(jetski);
			
			jetski = Loader.LoadGameObject("Shared", "Jetskis/" + currentJetski + "_Prefab");
			
			jetski.transform.parent = jetskiParent;
			jetski.transform.localPosition = Vector3.zero;
			jetski.transform.localRotation = Quaternion.identity;
			
			weaponName = Data.Shared["JetskiData"].d[currentJetski].d["Weapon"].s;
			
			DestroyImmediate(pWeapon);
			
			pWeapon = Loader.LoadGameObject("Shared", "Weapons/" + weaponName + "_Prefab");
			pWeapon.transform.parent = jetski.transform.FindChild(currentJetski).transform.FindChild("Weapon1_Dummy").transform;
			pWeapon.transform.localPosition = Vector3.zero;
			pWeapon.transform.localRotation = Quaternion.identity;
			
			VehicleName.key = "Vehicle" + currentJetski.Substring(currentJetski.Length - 1) + "NameText";
			VehicleDescription.key = "Vehicle" + currentJetski.Substring(currentJetski.Length - 1) + "DescriptionText";
			
			VehicleName.enabled = false;
			VehicleName.enabled = true;
			
			VehicleDescription.enabled = false;
			VehicleDescription.enabled = true;
			
			if(int.Parse(GameData.jetskiPlayerOne.Substring(GameData.jetskiPlayerOne.Length - 1)) == 3)
			{
				NextButton.SetActive(false);
			}
			else
			{
				NextButton.SetActive(true);
			}
			
			if(int.Parse(GameData.jetskiPlayerOne.Substring(GameData.jetskiPlayerOne.Length - 1)) == 1)
			{
				PreviousButton.SetActive(false);
			}
			else
			{
				PreviousButton.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Hides all four buttons together; EnableButtons brings them all back without applying the
	/// end-of-range checks.
	/// </summary>
	public void DisableButtons()
	{
		NextButton.SetActive(false);
		PreviousButton.SetActive(false);
		StartRaceButton.SetActive(false);
		
		BackButton.SetActive(false);
	}
	
	public void EnableButtons()
	{
		NextButton.SetActive(true);
		PreviousButton.SetActive(true);
		StartRaceButton.SetActive(true);
		
		BackButton.SetActive(true);
	}
}
