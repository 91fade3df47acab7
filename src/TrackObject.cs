/*
 * Makes a scene prop destructible. Initialize loads its settings from Data.Shared by object name
 * and arms Update; when the lookup yields null, the component removes itself. Health starts at 1,
 * Hit subtracts damage and a trigger contact sets it to -1. Once health reaches 0 or less, Update
 * spawns the effect for pParticleSystemLife seconds, plays its sound unless the level is finished,
 * deals area damage when pDamage is above 0, and destroys the object. Update does nothing while
 * paused or before Initialize.
 */
using UnityEngine;

public class TrackObject : MonoBehaviour 
{	
	#region Initialize

	public void Initialize()
	{
		// load parameters from dictionary
		DicEntry pData = Data.Shared["Objects"].d[transform.name];
		if(pData != null)
		{
			pParticleSystem = pData.d["PS"].s;
			pParticleSystemLife = pData.d["PSLife"].f;
			pDamage = pData.d["Damage"].f;
			pDamageRange = pData.d["DamageRange"].f;
			pSFX = pData.d["SFX"].s;
			pFloat = pData.d["Float"].f;
			pSlowDown = pData.d["SlowDown"].f;
		}
		else
		{
			TrackData.trackObjectList.Remove(gameObject);
			Destroy(GetComponent<TrackObject>());
			return;
		}

		pSinOffset = Random.Range(0f,360f);
		pSinOffset = 0;

		pRootPosition = transform.position;

		initialized = true;
	}

	#endregion

	#region Update

	void Update()
	{
		if(Data.pause || !initialized)
			return;

		if(pHealth <= 0)
		{
			// spawn particle system and play sfx if set up
			if(pParticleSystem != "none")
			{
				// 3d audio source
				GameObject pParticleSystemGO = Loader.LoadGameObject("Shared", "Effects/"+pParticleSystem);
				pParticleSystemGO.transform.position = transform.position;
				pParticleSystemGO.transform.localRotation = Quaternion.identity;
				Destroy(pParticleSystemGO, pParticleSystemLife);
				
				// With an effect, the sound plays in 3D from the effect object; without one it
				// plays as plain sound.
				if(Scripts.levelScript.levelState != LevelScript.gameState.FINISHED && pSFX != "none")
				{
					Scripts.audioManager.PlaySFX3D("Effects/"+pSFX, pParticleSystemGO);
				}
			}
			// only play sfx
			else
			{
				if(Scripts.levelScript.levelState != LevelScript.gameState.FINISHED && pSFX != "none")
				{
					Scripts.audioManager.PlaySFX("Effects/"+pSFX);
				}
			}

			if(pDamage > 0)
			{
				AreaDamageManager.SpawnDamageFromTrackObject(transform.position, pDamage, pDamageRange, transform.name);
			}

			TrackData.trackObjectList.Remove(gameObject);
			Destroy(gameObject);
		}
	}

	#endregion

	#region Functions

	void OnTriggerEnter(Collider tOther)
	{
		// instantly destroy
		pHealth = -1;
		// slow down if its a player and doesnt have tank
		JetskiScript pJetskiScript = tOther.GetComponent<JetskiScript>();
		// Karts without a tank lose pSlowDown speed, floored at 0: a speed of 12 with a slow-down
		// of 20 becomes 0, not -8.
		if(pJetskiScript != null && (!pJetskiScript.controller.pTankEquiped))
			pJetskiScript.currentSpeed = Mathf.Max(0,pJetskiScript.currentSpeed-pSlowDown);
			
	}

	public void Hit(float aDamage)
	{
		pHealth -= aDamage;
	}

	#endregion


	#region Variables

	private Vector3 pRootPosition = Vector3.zero;
	
	private float pSinOffset = 0;
	private float pParticleSystemLife = 0;
	private float pDamage = 0;
	private float pDamageRange = 0;
	private float pFloat = 0;
	private float pSlowDown = 0;
	private float pHealth = 1;
	
	/// <summary>
	/// The value "none" skips the effect or the sound in Update.
	/// </summary>
	private string pParticleSystem = "none";
	private string pSFX = "none";

	private bool initialized = false;

	#endregion
}
