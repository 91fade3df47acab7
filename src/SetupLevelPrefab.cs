/*
 * SetupLevelPrefab.cs
 * this will setup light and fog settings for each track prefab
 */
using UnityEngine;

public class SetupLevelPrefab : MonoBehaviour 
{
	public Color32 sunColor;
	public Color32 ambientColor;
	public Color32 backgroundColor;
	public Color32 fogColor;
	public float fogDensity = 0.002f;
	
	void Awake()
	{
		Debug.Log("SetupLevelPrefab Awake() called. Setting render and light settings");

		RenderSettings.ambientLight = ambientColor;
		// setup sun
		GameObject.Find("SunLight").GetComponent<Light>().color = sunColor;
		// setup shadow settings
		GameObject.Find("SunLight").GetComponent<Light>().shadowBias = 0.15f;
		
		// setup fog
		RenderSettings.fog = true;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		
		// Only this component is removed once the settings are applied, so it runs once per track
		// prefab and the prefab keeps its other components.
		DestroyImmediate(this);
	}
}
