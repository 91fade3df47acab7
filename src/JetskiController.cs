using UnityEngine;
using System.Collections.Generic;

public class JetskiController: MonoBehaviour // class JetskiController start
{
	internal string playerInputHorizontalAxis 		= "Horizontal";
	internal string playerInputVerticalAxis 		= "Vertical";
	internal string playerInputDriftAxis 			= "Drift";
	internal string playerInputSecondaryFireAxis 	= "SecondaryFire";
	internal string playerInputPrimaryFireAxis 		= "PrimaryFire";
	internal string playerInputLookBackAxis 		= "LookBack";
	internal string playerInputResetAxis			= "Reset";
	internal JetskiScript pJetskiScript;
	public string controllerCharacter			    = "Default";								// special FX selection only
	public string controllerName 			   		= "NotSet";									// player notebook name	
	public int racePosition 					   	= -1;										// current race position
	public float health 						    = 100;										//
	public List<string> items		= new List<string>();			// items list
	public List<int> itemsCount		= new List<int>();			// items count list
	internal float inputHorAxis						= 0;										// steering wheel value
	internal float inputVerAxis						= 0;										// accelerator pedal, brakes
	internal float inputDrift						= 0;										// drift buttons
	internal float inputNitro 						= 0;										// nitro button
	internal float inputLookBack					= 0;										// lookBack button, requires camera script
	public bool isAIController					    = false;									// safe checking for AI controller
	public int playerID;																		// controller in game ID
	internal bool playerInputUsePressed				= false;									// one-time use button for items
	internal Vector3 pSplineTangent 				= Vector3.zero;								// TrackPath downvector at current track position
	public float trackProgression 					= 0;										// TrackPath progression: 0% - 100%
	public int laps 								= 0;										// number of completed laps
	public bool isFinished							= false;									// racing status
	public float lapTime							= 0;										// lap timer
	public float raceTime							= 0;										// summed lap timer
	/// <summary>
	/// Starts true so the first crossing of the start line counts as lap 1; a racer therefore
	/// finishes once laps exceeds GameData.raceLaps, one crossing more than the configured lap
	/// count.
	/// </summary>
	internal bool pBeenHalfWay						= true;										// determine whether kart has been half way track
	public float hitColorInterp						= 0;										// interpolador to fade hit colors effect output interface
	internal enum ControllerState													// how to control this sick monster!
	{
		RACING, 																		// dunno, looks obvious enough!
		HITTURBOPAD, 																	// got boost
		HITPUDDLE, HITHAZARD, HITTORNADO, 												// slow down needs no reset
		HITROCKET, HITHAMMER, HITGENERIC, 												// heavy hit($h*t), need respawn
		EQUIPTANK, EQUIPHAMMER															// special equipment
	}; internal ControllerState controllerState; 									// current state
	internal float pTargetProgression				= 0; 										// target progression from: TargetPosition.trackAlpha
	internal int pSplineKnot						= 0; 										// better performance using track referenced calculations
	internal Vector3 pTargetPosition				= Vector3.zero;								// go-to point for AI    
	internal float pTankSpeedHandicap				= 7; 										// handicap whenever on tank mode
	internal float pSawSpeedHandicap				= 2; 										// handicap whenever on chainsaw mode
	internal bool pDrivingOffTrack 					= false;									// check whether the player is off track
	internal float pPathRightOffset 				= 1; 										// limits to the either side on track for AI
	internal float pPathLeftOffset 					= 1; 										// ~~~~~
	internal float pPathOffsetPercentage 			= 0.5f; 									// reference to percentage target path location
	internal int pWaypointsToPass		 			= 0;										// skill level description: 0 = expert, 5 = rookie
	internal float pUpsideDownTime 					= 0;  										// check how long the player is turned upside down
	internal float pGetStuckTime 					= 0;   										// check how long the player doesnt move
	internal float pDriftTime 						= 4;   										// time spend drifting, for statistics
	public GameObject pPositionMarker 				= null;										// race position marker
	internal GameObject[] pPositionMarkerPosition 	= null;										//
	internal GameObject pPositionMarkerHealthBar 	= null;										//
	internal enum RubberbandState															// if player is leading
	{
		NORMAL, SPEEDUP, SLOWDOWN, SPEEDUPFAST, SUPERSLOWDOWN								// rubberbanding effects
	}; internal RubberbandState pRubberbandState;											// rubberbanding for A.I. opponents
	internal float pRubberbandHandicap				= 0; 										// rubberbanding speed handicap  
	internal bool pGotHit							= false;									// when player got hit, prevent this from happeneing twice
	internal bool pTankEquiped						= false;									// when player equipped a Tank
	internal bool pSawEquiped						= false;									// when player likes to saw in half
	internal ItemFlameThrower flameThrower;														// flame thrower item manager
	internal float pSpeedHandicap					= 0;										// current item speed handicap
	internal float pStatePuddleTime					= 0;										// timer hit puddle state
	internal float pStateTurboPadTime				= 0;    									// timer hit turbo pad state
	internal float pStateHitRocketTime				= 0; 										// timer hit rocket
	internal float pStateHitHammerTime				= 0; 										// timer hit hammer	
	internal float pStateHitGenericTime				= 0;										// timer hit generic item
	internal float pStateHitTornadoTime				= 0;										// timer hit tornado
	internal float pStateHazardTime					= 0;										// timer hit hazard state
	internal float pStateEquipTankTime				= 0;										// 
	internal float pStateEquipSawTime				= 0;										// 
	internal float pHazardImmuneTime				= 0;										// protector after hit hazard, turning off
	internal float pItemUseDelay					= 0;										// can not use that item straight away after pickup
	internal float pItemPickupCheatTime				= 0;										// player can not gain like three items at the same time
	internal bool pGotFirstPickupCrate				= false;									// not allow items on grid, if so the AI cheats
	internal float pPrimaryFireTime					= 0;										// player hit or hold mouse assistance delay
	internal float pPrimaryFireDelay				= 0;										// player hit or hold mouse assistance delay
	internal int pPrimaryFireShotsFired				= 0;										// determine caused overheating 
	internal int pPrimaryFireLimit					= 5;										// anti-spam for minigun state turret, too many systems already implemented
	internal string pPrimaryWeaponSound				= string.Empty;								// sound effect selection for character
	internal string pPrimaryWeapon					= string.Empty;								// jetski type selection data
	internal GameObject pPuddleSplash				= null;										// fluid effect through hit jetski component
	internal float pAISpeed							= 1;										// movement adjustment
	internal float pSpeechDelay						= 1;										// speech delay on getting hit
	internal AudioSource tEngineLoop 				= null;										//
	internal AudioSource tEngineIdle 				= null;										//
	internal AudioSource tKartSlide 				= null;										//
	internal AudioSource tSurfaceWater				= null;										//
	internal AudioSource pMiniGunAudioLoop			= null;										//
	internal AudioSource pShieldAudioLoop		    = null;										//

	public void Initialize(string aControllerName){ Initialize(aControllerName, 0); }
	public void Initialize(string aControllerName, int aPlayer)
	{		
		Debug.Log(aControllerName);		
		
		// Initialize Controller Name and player input is used..
		controllerName 		    = Data.Shared["Vehicles"].d[aControllerName].d["Name"].s;
		pJetskiScript	    	= GetComponent<JetskiScript>();
		pPrimaryFireDelay   	= Data.Shared["JetskiData"].d[pJetskiScript.jetskiType].d["ShootDelay"].f;
		pPrimaryWeapon	    	= Data.Shared["JetskiData"].d[pJetskiScript.jetskiType].d["Weapon"].s;
		pPrimaryWeaponSound 	= Data.Shared["JetskiData"].d[pJetskiScript.jetskiType].d["SFX"].s;
		pWaypointsToPass		= Random.Range(0,5);
		
		// build AudioSources for player character
		if(Data.kartPlayerOne == aControllerName || Data.kartPlayerTwo == aControllerName && GameData.splitScreen)
		{
			gameObject.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/SFX/Effects/EngineDrive_SFX");
			
			gameObject.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/SFX/Effects/EngineIdle_SFX");
			
			gameObject.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/SFX/Effects/EngineDriveWater_SFX");
			
			gameObject.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/SFX/Effects/SurfaceWater_SFX");
			
	        // The four sources are read back by index in the order added, so that order must not
	        // change and no other AudioSource may exist on this object beforehand.
	        tEngineLoop = GetComponents<AudioSource>()[0];
        	tEngineLoop.volume = 0.0f;
        	tEngineLoop.loop = true;
	        tEngineLoop.priority = 2;
	        tEngineLoop.Play();
	        
			tEngineIdle = GetComponents<AudioSource>()[1];
        	tEngineIdle.volume = 0.0f;
        	tEngineIdle.loop = true;
	        tEngineIdle.priority = 1;
	        tEngineIdle.Play();
	        
			tKartSlide = GetComponents<AudioSource>()[2];
        	tKartSlide.volume = 0.0f;
        	tKartSlide.loop = true;
	        tKartSlide.priority = 3;
	        tKartSlide.Play();
	        
			tSurfaceWater = GetComponents<AudioSource>()[3];
        	tSurfaceWater.volume = 0.0f;
        	tSurfaceWater.loop = true;
	        tSurfaceWater.priority = 3;
	        tSurfaceWater.Play();
		}
		
		// when more than one player
		if(aPlayer > 0)
		{
			// Horizontal and vertical axes are replaced outright while the others get a suffix,
			// e.g. player 2 uses "HorizontalPlayer2" and "DriftPlayer2"; these names must exist in
			// the input settings.
			playerInputHorizontalAxis 		= "HorizontalPlayer"+aPlayer;
			playerInputVerticalAxis 		= "VerticalPlayer"+aPlayer;
			// Uses += on the field, so calling Initialize twice with a player number would append
			// the suffix again.
			playerInputDriftAxis 			+= "Player"+aPlayer;
			playerInputPrimaryFireAxis 		+= "Player"+aPlayer;
			playerInputSecondaryFireAxis 	+= "Player"+aPlayer;
			playerInputLookBackAxis 		+= "Player"+aPlayer;
			playerInputResetAxis 			+= "Player"+aPlayer;
		}
		
		// make sure player controller is linked to game engine
		playerID = aPlayer;		
        // playerID indexes GameData.playerData directly, so that array must already hold an entry
        // for this player.
        GameData.playerData[playerID].playerController = this;
 
        // Build player marker			
		pPositionMarker 			        = Loader.LoadGameObject("Shared","Misc/PositionMarker_Prefab");
		pPositionMarker.transform.parent 	= this.transform;
		
		pPositionMarkerPosition		        = new GameObject[8];
		
		// The marker prefab must have eight children named Position1 to Position8.
		for(int i=0; i < 8; i++)
		{
			pPositionMarkerPosition[i] 		= pPositionMarker.transform.FindChild("PositionMarker").transform.FindChild("Position"+(i+1)).gameObject;
		}
		
		pPositionMarkerHealthBar 		    = pPositionMarker.transform.FindChild("PositionMarker").transform.FindChild("LifeBarFull").gameObject;
		
		// if splitscreen we need to hide them..
		if(GameData.splitScreen)
		{
			pPositionMarker.SetActive(false);
		}
        
        // add item managers
		flameThrower = gameObject.AddComponent<ItemFlameThrower>();        
		Debug.Log("MyPlayerID "+playerID);
	}
	
	public void SetFlameThrowerParent()
    {		
		flameThrower.Initialize(pJetskiScript.weapon.transform.FindChild("MuzzleFlash").gameObject, controllerName);
	}		
	
    // Update all types of jetski
	private void Update()
	{
		if (Data.pause) return;
		// #Color Grading on hit				
		if(hitColorInterp > 0)
		{
			// Fades from white to black in about 0.22 s after a hit sets the value to 1.
			hitColorInterp -= 4.5f * Time.deltaTime;
			Color _hitColor = Color.Lerp(Color.black, Color.white, hitColorInterp);            
        	if(isAIController)
        	{
        		pJetskiScript.character.GetComponent<MeshRenderer>().material.SetColor("_HitColor", _hitColor);
        	}else
        	{
        		pJetskiScript.characterModel.GetComponent<SkinnedMeshRenderer>().material.SetColor("_HitColor", _hitColor);
        	}
        	
	        foreach(MeshRenderer aMesh in pJetskiScript.jetski.GetComponentsInChildren<MeshRenderer>())
	        {
	        	aMesh.material.SetColor("_HitColor", _hitColor);
	        }
		}
		
		// NORMAL
        UpdateLapTimes();
		UpdateTrackProgression();
		UpdateEngineSound();
					
		// update Tank and Saw equip timers
		if(pTankEquiped)
		{
			pStateEquipTankTime -= Time.deltaTime;
			if(pStateEquipTankTime < 0)
			{
				// The handicap is cleared only when racing, so an active hit or boost state keeps
				// its own speed value when the tank or saw expires.
				if(controllerState == ControllerState.RACING){ pSpeedHandicap = 0; }
				// Destroy shield loop audio object
				if(pShieldAudioLoop != null){ Destroy(pShieldAudioLoop); }
				pTankEquiped = false;
			}
		}
		
		if(pSawEquiped)
		{
			pStateEquipSawTime -= Time.deltaTime;
			if(pStateEquipSawTime < 0)
			{
				if(controllerState == ControllerState.RACING){ pSpeedHandicap = 0; }
				pSawEquiped = false;
			}
		}
				
		// Is the NITRO engaged :)
		if(controllerState == ControllerState.HITTURBOPAD){ 
			GameData.playerData [playerID].playerControllerNitroEnabled = true;
		}else{ 
			GameData.playerData [playerID].playerControllerNitroEnabled = false; 
		}
        
		// activate puddle fluids
        if(controllerState == ControllerState.HITPUDDLE || controllerState == ControllerState.HITHAZARD)
        {
        	pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = true;
        }else{
        	pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = false;
        }
		
		switch(controllerState)
		{
			// NORMAL
			case ControllerState.RACING:
				// Stuck and upside-down checks, speech delay and hazard immunity only run once the
				// race has left countdown and idle, so a stationary kart on the grid is never
				// respawned.
				if(Scripts.levelScript.levelState != LevelScript.gameState.COUNTDOWN && Scripts.levelScript.levelState != LevelScript.gameState.IDLE)
				{
					UpsideDownCheck();
					GetStuckCheck();
					
					pSpeechDelay 	     -= Time.deltaTime;
					pHazardImmuneTime    -= Time.deltaTime;					
				}
				break;
			// HIT PUDDLE
			case ControllerState.HITPUDDLE:
				pStatePuddleTime -= Time.deltaTime;
				if(pStatePuddleTime < 0)
				{
					// Leaving the puddle restores tank or saw handicaps; the saw check comes
					// second, so it wins when both are equipped.
					pSpeedHandicap = 0;
					pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = false;				
					// reset to tank speed when needed						
					if(pTankEquiped){ pSpeedHandicap = pTankSpeedHandicap; }
					// custom handicap for saw speed
					if(pSawEquiped){ pSpeedHandicap = pSawSpeedHandicap; }
					pStateTurboPadTime = 0;
					pGotHit            = false;
					controllerState    = ControllerState.RACING;
				}
				break;
			// HIT TURBO PAD
			case ControllerState.HITTURBOPAD:
				pStateTurboPadTime -= Time.deltaTime;
				
				// decrease speed handicap determined through accelerator time
				pSpeedHandicap *= Mathf.Clamp(pStateTurboPadTime, 0, 1);
				
				if(pStateTurboPadTime < 0)
				{
					controllerState = ControllerState.RACING;
					pSpeedHandicap = 0;						
					// reset to tank speed when needed						
					if(pTankEquiped){ pSpeedHandicap = pTankSpeedHandicap; }
					// custom handicap for saw speed
					if(pSawEquiped){ pSpeedHandicap = pSawSpeedHandicap; }
				}
				break;
			// HIT HAZARD
			case ControllerState.HITHAZARD:
				pStateHazardTime -= Time.deltaTime;
				if(pStateHazardTime < 0)
				{					
					pGotHit = false;
					pStateTurboPadTime = 0;
					pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = false;					
					controllerState = ControllerState.RACING;
				}
				// Hazard and tornado states return early, so UpdateSpecific and the position
				// marker are not updated while in them.
				return;
			// HIT TORNADO
			case ControllerState.HITTORNADO:
				pStateHitTornadoTime -= Time.deltaTime;				
				if(pStateHitTornadoTime < 0)
				{					
					pGotHit = false;
					pStateTurboPadTime = 0;
					controllerState = ControllerState.RACING;
				}
				// Same early return as the hazard state: no specific update and no marker refresh
				// during a tornado hit.
				return;
			// HIT ROCKET
			case ControllerState.HITROCKET:
				// I'M HIT, FULL DRAIN
				pStateHitRocketTime -= Time.deltaTime;
				if(pStateHitRocketTime < 0)
				{			
					pGotHit = false;
					pStateTurboPadTime = 0;	
					health = 100;
					controllerState = ControllerState.RACING;
				}
				break;
			// HIT HAMMER
			case ControllerState.HITHAMMER:
				pStateHitHammerTime -= Time.deltaTime;
				if(pStateHitHammerTime < 0)
				{				
					pGotHit = false;
					pStateTurboPadTime = 0;	
					health = 100;					
					controllerState = ControllerState.RACING;
				}
				break;
			// HIT GENERIC
			case ControllerState.HITGENERIC:
				// I'M HIT, FULL DRAIN
				pStateHitGenericTime -= Time.deltaTime;
				if(pStateHitGenericTime < 0)
				{			
					pGotHit = false;	
					pStateTurboPadTime = 0;	
					health = 100;
					controllerState = ControllerState.RACING;
				}
				break;
		}
		
		UpdateSpecific();
		UpdatePositionMarker();
	}
	
	// 
	protected virtual void UpdateSpecific(){}
	
	// reset race data
	public void ResetRaceData()
	{
		pBeenHalfWay = true;
		isFinished = false;
		laps = 0;
		lapTime = 0;
		raceTime = 0;
	}
	
	// position marker
	public void UpdatePositionMarker()
	{
		// Rotate position mark near kart if player is in race for small indication of distance
		// Scale red bar for damage indication
		if(Scripts.levelScript.levelState == LevelScript.gameState.RACE)
		{
			pPositionMarker.SetActive(true);
			pPositionMarker.transform.LookAt(CameraManager.GetActiveCamera().transform.position, Vector3.up);
			pPositionMarker.transform.Rotate(Vector3.up, 180);
			
			for(int i=0; i < 8; i++)
			{
				pPositionMarkerPosition[i].SetActive(false);
			}
			
			// ADJUSTMENT; prevent position zero for HUD marker
			pPositionMarkerPosition[Mathf.Clamp(racePosition-1, 0, 7)].SetActive(true);
		
			// damage indication of remaining life
			pPositionMarkerHealthBar.transform.localScale = new Vector3(Mathf.Clamp((health*0.01f), 0.0f, 1.0f), 1, 1);
		}else{
			pPositionMarker.SetActive(false);
		}
			
		// when not AI controller turn them off (all players sharing scene)...
		if(!isAIController)
		{
			// Human players never see a marker over their own jetski, whatever the race state.
			pPositionMarker.SetActive(false);
		}
	}
	
	// hit puddle method call
	public void hitPuddle(string aPuddleName)
	{
		if(pTankEquiped || controllerState == ControllerState.HITPUDDLE || controllerState == ControllerState.HITTURBOPAD)
		{ return; }
		controllerState = ControllerState.HITPUDDLE;
		
		// Names still carrying the prefab suffix are mapped to the default entry, so lookup always
		// has a key of the expected shape.
		if(aPuddleName.Contains("_Prefab")){ aPuddleName = "Default000"; }
		
		string aMaterialName = "PartWaterDefault_Material";
		// Puddle names drop their last three characters to form the data key, e.g. "Default000"
		// becomes "Default"; names shorter than three characters would make Substring throw.
		if(Data.Shared["PuddleData"].d.ContainsKey(aPuddleName.Substring(0, aPuddleName.Length-3)))
		{
			aMaterialName = Data.Shared["PuddleData"].d[aPuddleName.Substring(0, aPuddleName.Length-3)].d["Material"].s;
		}
		
		// Unity appends " (Instance)" to instantiated materials, so this compares against that
		// form and reloads only when the material really differs.
		if(pPuddleSplash.GetComponent<ParticleSystem>().renderer.material.name != aMaterialName+"_Material (Instance)")
		{
			pPuddleSplash.GetComponent<ParticleSystem>().renderer.material = Loader.LoadMaterial("Shared", "Puddles/"+aMaterialName);
		}
		
		pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = true;
		
		if(!isFinished){ PlayItemSFX("Effects/PuddleSplash"); }
		
		pStatePuddleTime = 0.5f;
		pSpeedHandicap	 = -30;
	}
	
	// hit turbo pad method call
	public void hitTurboPad()
	{
		// I wanna play with you
		if(pStateTurboPadTime > 1.5f)
		{ return; }
		
		// Movable again
		pGotHit = false;
		// particle effects should always be shown ;)
		SpawnExhaustNitroEffect();
		pJetskiScript.PlayNitroAnimation();		
		controllerState 		= ControllerState.HITTURBOPAD;				
		// only for the player------------
		if(!isAIController && pStateTurboPadTime < 0.5f && !isFinished)
		{
			Debug.LogWarning("Update Medal HIT100TURBOPADS");
			Scripts.medalsManager.UpdateMedal(6, 1);
		}
		// These override any tank or saw handicap until the boost ends.
		pStateTurboPadTime	 	= 2.0f;
		pSpeedHandicap			= 50;
		inputVerAxis			= 30;
		// --------------------------------
		// boost sounds
		if(!isAIController){ PlayItemSFX("Effects/Nitro"); }
	}
	
	// hit hazard method call
	public void hitHazard(string aHazardName)
	{
		// Tank, I'm in the mood for a nap!
		if(pTankEquiped || pGotHit || pHazardImmuneTime > 0 )
		{ return; }
		
		// Animation: Character Kick Out
		pJetskiScript.hitHazard();
		
		if(!isAIController){ PlayItemSFX("Effects/KartSpin"); }
		
		// give feedback of hit for digital effects
		if(aHazardName.Contains("_Prefab")){ aHazardName = "Default000"; }
		
		string aMaterialName = "PartOil_Material";
		// Same three-character trimming as for puddles; an unknown key falls back to the oil
		// material.
		if(Data.Shared["HazardData"].d.ContainsKey(aHazardName.Substring(0, aHazardName.Length-3)))
		{
			aMaterialName = Data.Shared["HazardData"].d[aHazardName.Substring(0, aHazardName.Length-3)].d["Material"].s;
		}
		
		if(pPuddleSplash.GetComponent<ParticleSystem>().renderer.material.name != aMaterialName+"_Material (Instance)")
		{
			pPuddleSplash.GetComponent<ParticleSystem>().renderer.material = Loader.LoadMaterial("Shared", "Hazards/"+aMaterialName);
		}
		
		pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = true;
		
		// controller state
		pJetskiScript.PlayHitAnimation();
		controllerState 		= ControllerState.HITHAZARD;
		pGotHit					= true;
		pStateHazardTime		= 1.0f;
		inputVerAxis			= 0;
		inputHorAxis			= 0;
		pSpeedHandicap			= 0;
		pHazardImmuneTime		= 3;
		// hit sound
		if(isAIController){
			PlayCharacterSFX("Characters/CharacterOpponent/CharacterOpponentHit"+Random.Range(1,12)); 
		}else{
			PlayCharacterSFX("Characters/CharacterPlayer/CharacterPlayerHit"+Random.Range(1,5)); 
		}
	}
	
	// hit item rocket method call
	public void hitItemRocket()
	{
		// TankImmune
		if(pTankEquiped || pGotHit){ return; }
		// pffft..
		pJetskiScript.hitItemRocket();		
		// play hit effects
		pJetskiScript.PlayHitAnimation();
		controllerState  		= ControllerState.HITROCKET;
		pGotHit 		 		= true;
		pStateHitRocketTime 	= 2.0f;
		// play fall
		inputVerAxis 			= 0;
		pSpeedHandicap 			= 0;
		health 				    = 0;
		if(isAIController){ 
			PlayerCharacterSFXAlways("Characters/CharacterOpponent/CharacterOpponentDeath"+Random.Range(1,12)); 
		}else{ 
			PlayerCharacterSFXAlways("Characters/CharacterPlayer/CharacterPlayerDeath"+Random.Range(1,5));
		}
	}
	
	// hit item hammer method call
	public void hitItemHammer()
	{
		// TankImmune
		if(pTankEquiped || pGotHit)
		{ return; }
		// pffft..
		pJetskiScript.hitItemHammer();
		// play hit effects
		pJetskiScript.PlayHitAnimation();
		controllerState  		= ControllerState.HITHAMMER;
		pGotHit				 	= true;
		pStateHitHammerTime 	= 2.0f;
		// play fall
		inputVerAxis 			= 0;
		pSpeedHandicap 			= 0;
	    health 				    = 0;
		PlayItemSFX("Effects/HammerHit");
		if(isAIController){ 
			PlayCharacterSFX("Characters/CharacterOpponent/CharacterOpponentHit"+Random.Range(1,12)); 
		}else{ 
			PlayCharacterSFX("Characters/CharacterPlayer/CharacterPlayerHit"+Random.Range(1,5));
		}
	}
	
	// hit generic method call
	public void hitGeneric(float aDamage)
	{
		// Damage is applied even when the tank or an earlier hit blocks the fall below, so health
		// can go negative.
		health-= aDamage;
		
		// decrease health bar
		if(health > 0)
		{ 
			hitColorInterp = 1f;
			
			pJetskiScript.PlayHitAnimation();					
			if(isAIController){ 
				PlayCharacterSFX("Characters/CharacterOpponent/CharacterOpponentHit"+Random.Range(1,12)); 
			}else{ 
				PlayCharacterSFX("Characters/CharacterPlayer/CharacterPlayerHit"+Random.Range(1,5));
			}
			return; 
		}
		
		// play fall, when collide with just racer too
		if(pTankEquiped || pGotHit)
		{ return; }		
		// pffft..
		pJetskiScript.hitGeneric();
		controllerState  		= ControllerState.HITGENERIC;
		pGotHit				 	= true;
		pStateHitGenericTime 	= 2.0f;
		// play fall
		inputVerAxis 			= 0;
		pSpeedHandicap 			= 0;
		if(isAIController){ 
			PlayerCharacterSFXAlways("Characters/CharacterOpponent/CharacterOpponentDeath"+Random.Range(1,12)); 
		}else{ 
			PlayerCharacterSFXAlways("Characters/CharacterPlayer/CharacterPlayerDeath"+Random.Range(1,5));
		}
		PlayerCharacterSFXAlways("Effects/Crash"+Random.Range(1,6));
	}
	
	// hit item block method call
	public void hitItemBlock()
	{
		// return back to normal - cut acceleration
		inputVerAxis 	= 0;
		// pffft..
		pJetskiScript.hitItemBlock();
		// Clears the hit flag without changing state, so a block hit can let other hits land
		// again.
		pGotHit			= false;
	}
	
	// hit item tornado method call
	public void hitItemTornado()
	{
		// TankImmune
		if(pTankEquiped || pGotHit){ return; }
		// pffft..
		controllerState  		= ControllerState.HITTORNADO;
		pGotHit				 	= true;
		pStateHitTornadoTime 	= 1.0f;
		// play fall
		inputVerAxis 			= 0.5f;
		pSpeedHandicap 			= 0.0f;		
		// do visual stuff
		pJetskiScript.hitItemTornado();		
		// play sound
		if(isAIController){ 
			PlayCharacterSFX("Characters/CharacterOpponent/CharacterOpponentHit"+Random.Range(1,12)); 
		}else{ 
			PlayCharacterSFX("Characters/CharacterPlayer/CharacterPlayerHit"+Random.Range(1,5));
		}
	}
	
	// equip item nitro method call
	public void equipItemNitro()
	{
		// No escape from this one
		if(pGotHit){ return; }
		// SLLLIIIIIDDDDDIIIINNNNNG
		SpawnExhaustNitroEffect();
		// add animation
		pJetskiScript.PlayNitroAnimation();
		pGotHit 				= false;
		controllerState 		= ControllerState.HITTURBOPAD;
		pStateTurboPadTime		= 2.0f;
		pSpeedHandicap			= 50;
		inputVerAxis			= 30;
		// boost sounds
		if(!isAIController){ PlayItemSFX("Effects/Nitro"); }
	}
	
	// equip item rocket method call
	public void equipItemRocket()
	{
		// No escape from this one
		if(pGotHit){ return; }	
		pJetskiScript.PlayUseAnimation();
		// Flattening forward keeps shots level even when the jetski pitches on waves.
		Vector3 aWorldForward 	= new Vector3(transform.forward.x, 0, transform.forward.z);
		// Spawns two flattened forward vectors ahead of the dummy so the rocket starts clear of
		// the jetski.
		ItemManager.spawnItemRocket(pJetskiScript.jetski.transform.FindChild("Weapon1_Dummy").position + aWorldForward + aWorldForward, aWorldForward, controllerName);
		PlayItemSFX("Weapons/RPGShot"+Random.Range(1,4));
	}
	
	// equip item striker launcher method call
	public void equipItemStrikerLauncher()
	{
		// No escape from this one
		if(pGotHit){ return; }	
		pJetskiScript.PlayUseAnimation();
		Vector3 aWorldForward   = new Vector3(transform.forward.x, 0, transform.forward.z);
		ItemManager.spawnItemStrikerLauncher(pJetskiScript.jetski.transform.FindChild("Weapon1_Dummy").position, aWorldForward, controllerName, this.GetComponent<Rigidbody>());
		PlayItemSFX("Weapons/StrikerLauncher"+Random.Range(1,4));
	}
	
	// equip item small bullet method call
	public void equipItemBullet()
	{
		// No escape from this one
		if(pGotHit){ return; }		
		
		// barrel flash effect
		pJetskiScript.muzzleFlash.Emit(1);
		
		// play sound
		PlayerCharacterSFXAlways("Weapons/"+pPrimaryWeaponSound+Random.Range(1,4));
		
		Vector3 aWorldForward 	= new Vector3(   transform.forward.x, 0, transform.forward.z  );
		ItemManager.spawnItemBullet(pJetskiScript.jetski.transform.FindChild("Weapon1_Dummy").position, aWorldForward, controllerName);
	}
	
	// equip item shotgun bullet method call
	public void equipItemShotGun()
	{
		// No escape from this one
		if(pGotHit){ return; }		
		
		// barrel flash effect
		pJetskiScript.muzzleFlash.Emit(1);
				
		// play sound
		PlayerCharacterSFXAlways("Weapons/"+pPrimaryWeaponSound+Random.Range(1,4));
		
		// Seven pellets, each with small random spread.
		for(int i = 0; i < 7; i++)
		{
			Vector3 aWorldForward 	= new Vector3(   transform.forward.x, 0, transform.forward.z  );
			aWorldForward          += new Vector3(   Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0  );
			ItemManager.spawnItemBullet(pJetskiScript.jetski.transform.FindChild("Weapon1_Dummy").position, aWorldForward, controllerName);			
		}
		CameraManager.ShakeCamera(0.07f, playerID);
	}
	
	// equip item machinegun bullet method call
	public void equipItemMachineGun()
	{
		// No escape from this one
		if(pGotHit){ return; }		
		
		// barrel flash effect
		pJetskiScript.muzzleFlash.Emit(1);
		
		// play sound
		PlayerCharacterSFXAlways("Weapons/"+pPrimaryWeaponSound+Random.Range(1,4));
		
		Vector3 aWorldForward 	= new Vector3(   transform.forward.x, 0, transform.forward.z  );   
		aWorldForward  		   += new Vector3(   Random.Range(-0.03f,0.03f), Random.Range(-0.03f,0.03f), 0  );  
		ItemManager.spawnItemBullet(pJetskiScript.jetski.transform.FindChild("Weapon1_Dummy").position, aWorldForward, controllerName);	
		CameraManager.ShakeCamera(0.01f, playerID);		
	}
	
	// equip item minigun bullet method call
	public void equipItemMiniGun()
	{
		// No escape from this one
		if(pGotHit){ return; }		
		
		// barrel flash effect
		pJetskiScript.muzzleFlash.Emit(1);
		
		// play sound
		if(Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
		{
			// The loop is created only once and only while the race is not finished;
			// UpdateEngineSound controls its volume.
			if(pMiniGunAudioLoop == null){ pMiniGunAudioLoop = Scripts.audioManager.PlaySFX3D("Weapons/MiniGunLoop", this.gameObject, "Loop"); }
		}
		
		Vector3 aWorldForward 	= new Vector3(   transform.forward.x, 0, transform.forward.z  );
		aWorldForward          += new Vector3(   Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0  );
		ItemManager.spawnItemBullet(pJetskiScript.jetski.transform.FindChild("Weapon1_Dummy").position, aWorldForward, controllerName);	
		CameraManager.ShakeCamera(0.01f, playerID);	
	}
	
	// equip item grenade method call
	public void equipItemGrenade()
	{
		// No escape from this one
		if(pGotHit){ return; }
		pJetskiScript.PlayUseAnimation();
		ItemManager.spawnItemGrenade((transform.position + pJetskiScript.jetski.transform.up * 3), 
									  transform.forward,
									  controllerName,
									  GetComponent<Rigidbody>()
									  );
	}
	
	// equip item tank method call
	public void equipItemTank()
	{
		// No escape from this one
		if(pGotHit){ return; }
		pJetskiScript.equipItemTank();
		pStateEquipTankTime 	= 7.0f;
		pJetskiScript.PlayUseAnimation();
		pSpeedHandicap 			= pTankSpeedHandicap;
		pTankEquiped 			= true;
		pGotHit 				= false;
		// Create shield loop audio object once
		if(pShieldAudioLoop == null){ pShieldAudioLoop = Scripts.audioManager.PlaySFX3D("Weapons/ShieldLoop", this.gameObject, "Loop"); }
	}
	
	// equip item saw method call
	public void equipItemSaw()
	{
		// No escape from this one
		if(pSawEquiped || pGotHit){ return; }	
		pStateEquipSawTime 	    = 7.0f;
		pJetskiScript.PlayUseAnimation();
		PlayCharacterSFX("Weapons/ChainSawActivate");
		pSpeedHandicap 	     	= pSawSpeedHandicap;
		// The saw lifetime is passed in so it matches the 7 s equip timer.
		ItemManager.spawnItemSaw(pJetskiScript.jetski.transform.gameObject, pStateEquipSawTime, controllerName);
		pSawEquiped	        	= true;
		pGotHit 		    	= false;
	}
	
	// equip item barrel method call
	public void equipItemBarrel()
	{
		// No escape from this one
		if(pGotHit){ return; }
		pJetskiScript.PlayUseAnimation();
		ItemManager.spawnItemBarrel((transform.position - pJetskiScript.jetski.transform.up), GetComponent<Rigidbody>().velocity, controllerName);
	}
	
	// equip item torpedo method call
	public void equipItemTorpedo()
	{
		// No escape from this one
		if(pGotHit){ return; }
		pJetskiScript.PlayUseAnimation();
		ItemManager.spawnItemTorpedo((transform.position + pJetskiScript.jetski.transform.up * 3), transform.forward, controllerName);
		PlayItemSFX("Weapons/TorpedoShot"+Random.Range(1,4));
	}
	
	// equip item tornado method call
	public void equipItemTornado()
	{
		// No escape from this one
		if(pGotHit){ return; }	
		pJetskiScript.PlayUseAnimation();
		ItemManager.spawnItemTornado((transform.position - pJetskiScript.jetski.transform.up * 3), controllerName);
	}
	
	// mute jetski while game paused etc
	public void MuteJetSki(bool aState)
	{
		AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();
		foreach (AudioSource source in sources) { source.mute = aState; }
	}

	// play character SFX special impact FX
	private void PlayCharacterSFX(string anAudioSource)
	{
		if(Scripts.levelScript.levelState == LevelScript.gameState.FINISHED){ return; }
		// AI voice lines are rate-limited by pSpeechDelay, which counts down only while racing;
		// the final value set below is 0.3 s.
		if(pSpeechDelay > 0 && isAIController){ return; }
		if(isAIController)
		{
			pSpeechDelay = 1+Random.Range(0f, 1f);
			pSpeechDelay = 0.3f;
			Scripts.audioManager.PlaySFX3D(anAudioSource, gameObject);
		}else{
			Scripts.audioManager.PlaySFX(anAudioSource);			
		}
		// I'm HIT - Wobble effect
		if(anAudioSource.Contains("Player"))
		{
			Scripts.interfaceScript.interfacePanelScript.PlayerHit();
		}
	}
	
	// play always player or AI
	private void PlayerCharacterSFXAlways(string anAudioSource)
	{			
		if(isAIController)
		{
			Scripts.audioManager.PlaySFX3D(anAudioSource, gameObject);
		}else{
			Scripts.audioManager.PlaySFX(anAudioSource);			
		}		
	}
		
	// play character SFX
	private void PlayItemSFX(string anAudioSource)
	{
		if(Scripts.levelScript.levelState == LevelScript.gameState.FINISHED){ return; }
		Scripts.audioManager.PlaySFX3D(anAudioSource, gameObject);	
	}
	
	// update engine drive sound with animation
	private void UpdateEngineSound()
	{					
		// AI jetskis have no engine AudioSources, since those are built only for human players.
		if(isAIController){ return; }
		// turn off all sound
		if(Data.muteAllSound || Data.pause || Scripts.levelScript.levelState == LevelScript.gameState.FINISHED ||  Scripts.levelScript.levelState == LevelScript.gameState.IDLE)
		{			
			tEngineLoop.volume 		= 0.0f;
			tEngineIdle.volume 		= 0.0f;
			tKartSlide.volume 		= 0.0f;
			tSurfaceWater.volume 	= 0.0f;
			if(pMiniGunAudioLoop != null){ pMiniGunAudioLoop.volume = 0; }	
			if(pShieldAudioLoop != null){ pShieldAudioLoop.volume = 0; }									
		}else{
			// max speed engine humming idle while holding down accelerator "W" key
			float iSpeedExtra 		= 0.0f;
			if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{ iSpeedExtra = 0.5f;  }
			// Volume rises to 0.5 at speed 5, plus 0.5 while W or Up is held, so a held key at
			// full speed gives 1.0.
			tEngineLoop.volume 		=  Mathf.Min(0.5f, pJetskiScript.currentSpeed / 10 ) + iSpeedExtra;
			
			if(pJetskiScript.currentSpeed > 1)
			{
				if(Input.GetAxis(playerInputDriftAxis) > 0 && pJetskiScript.isGrounded || 
					Input.GetAxis(playerInputDriftAxis) > 0 && pJetskiScript.isGrounded)
				{					
					tKartSlide.volume		= 1;
				}else{
					tKartSlide.volume		= 0;
				}
			}else{
				tKartSlide.volume		= 0;
			}
			
			if(pJetskiScript.currentSpeed > 3)
			{
				if(pJetskiScript.isGrounded)
				{
					// Lerp toward the target each frame makes water sound fade in fast and fade
					// out slowly while airborne.
					tSurfaceWater.volume	= Mathf.Lerp(tSurfaceWater.volume, 1, 0.25f);
				}else{
					tSurfaceWater.volume	= Mathf.Lerp(tSurfaceWater.volume, 0, 0.05f);
				}
			}else{
				tSurfaceWater.volume	= Mathf.Lerp(tSurfaceWater.volume, 0, 0.25f);
			}
			
			// Pitch rises 1.3% per speed unit, e.g. speed 40 gives 1.52; it never drops below 1.
			tEngineLoop.pitch 		= Mathf.Max(1.0f, 1.0f + pJetskiScript.currentSpeed * 0.013f);
			tKartSlide.pitch		= Mathf.Max(1.0f, 1.0f + pJetskiScript.currentSpeed * 0.013f);
			
			if(Scripts.levelScript.levelState == LevelScript.gameState.IDLE)
			{
				tEngineIdle.volume 	= 0;
			}else{
				// Idle fades linearly and is silent at speed 40 or above.
				tEngineIdle.volume 	= 1.0f - Mathf.Min(1, pJetskiScript.currentSpeed / 40 );
			}			
			if(pMiniGunAudioLoop != null){ pMiniGunAudioLoop.volume = 1; }	
			if(pShieldAudioLoop != null){ pShieldAudioLoop.volume = 1; }
		}
		
	}
	
	// hit pick up item module
	public void hitPickupItem()
	{
		string aExtension = string.Empty;
		// not for AI, not for finished racers
		if(!isAIController && !isFinished)
		{ Scripts.medalsManager.UpdateMedal(4, 1); aExtension = "Player"; }
		pGotFirstPickupCrate = true;
		
		// select standard PickupItem for players, extention is nothing
		if(items.Count == 3){ return; }
		// Pickup tables are keyed by race position, with a "Player" prefix for human racers, so
		// each position must have an entry in both tables.
		int aListCount = Data.Shared[aExtension+"PickupItem"].d[racePosition.ToString()].d["Items"].l.Count;
		var aItemName = Data.Shared[aExtension+"PickupItem"].d[racePosition.ToString()].d["Items"].l[Random.Range(0, aListCount)].s;
		// New items go to the front, and itemsCount is inserted at the same index so both lists
		// stay aligned.
		items.Insert(0, aItemName);
		
		int aItemCount = 1;
		if(aItemName == "Rockets"){ aItemCount = 10; }
		if(aItemName == "Grenade"){ aItemCount = 5; }
		if(aItemName == "JetskiWeapon"){ aItemCount = 15; }
		if(aItemName == "FlameThrower"){ aItemCount = 99; }
		if(aItemName == "StrikerLauncher"){ aItemCount = 25; }			
		itemsCount.Insert(0, aItemCount);
		
		// if player, no AI
		if(!isAIController && !isFinished)
		{
			PlayerCharacterSFXAlways("Interface/PickUp"+aItemName);
		}
	}
	
	// hit pick up repair module
	public void hitPickupRepair()
	{
		if(pGotHit){ return; }
		health = 100;
		
		// if player, no AI
		if(!isAIController && !isFinished)
		{
			PlayerCharacterSFXAlways("Interface/PickUpRepair");
		}
	}
	
	//#=============================================================================
	private void SpawnExhaustNitroEffect()
	{
		GameObject aExhaustNitroEffect = Loader.LoadGameObject("Shared", "Effects/ExhaustNitro_PS");
		aExhaustNitroEffect.transform.parent = pJetskiScript.jetski.transform;
		aExhaustNitroEffect.transform.localPosition = Vector3.zero;
		aExhaustNitroEffect.transform.localRotation = Quaternion.Euler(-90, 180, 0);
	 	// The effect removes itself after 2 s, matching the boost length.
	 	Destroy(aExhaustNitroEffect, 2.0f);
		// Spawn WhiteFX temporary
		if(!isAIController && !isFinished)
		{
			if(!GameData.splitScreen)
			{
				GameObject aNitroEffect = Loader.LoadGameObject("Shared", "Effects/TurboFX_Prefab");
				aNitroEffect.transform.parent = CameraManager.GetActiveCamera().transform;
				aNitroEffect.transform.localPosition = new Vector3(0, 0, 25);
				aNitroEffect.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				aNitroEffect.transform.localRotation = Quaternion.Euler(0, 180, 0);
				aNitroEffect.AddComponent<TextureScrollScript>().ScrollVector = new Vector2(0f, -2.0f);
			 	Destroy(aNitroEffect, 2.0f);
			}
		}		
	}
	
	private void SpawnExhaustTankEffect()
	{
		GameObject aExhaustTankEffect = Loader.LoadGameObject("Shared", "Effects/ExhaustTank_PS");
		aExhaustTankEffect.transform.parent = pJetskiScript.jetski.transform;
		aExhaustTankEffect.transform.localPosition = Vector3.zero;
		aExhaustTankEffect.transform.localRotation = Quaternion.Euler(-90, 180, 0);
	 	Destroy(aExhaustTankEffect, pStateEquipTankTime);
	}
	
	/// <summary>
	/// Must run before Update, because Update and the hit methods use pPuddleSplash without a null
	/// check.
	/// </summary>
	public void BuildPuddleSplash()
	{
		pPuddleSplash 								= Loader.LoadGameObject("Shared","Effects/PuddleSplash_PS");
		pPuddleSplash.transform.parent 				= pJetskiScript.jetski.transform;
		pPuddleSplash.transform.localPosition		= Vector3.zero;
		pPuddleSplash.transform.localRotation		= Quaternion.identity;
		
		pPuddleSplash.GetComponent<ParticleSystem>().enableEmission = false;
	}
	//#=============================================================================
	
	//##############################################<MANAGE LAPS AND RESET>##################################################
	// update controller lap time
	private void UpdateLapTimes()
	{
		// do not count this, on countdown or something else
		if(Scripts.levelScript.levelState == LevelScript.gameState.COUNTDOWN || Scripts.levelScript.levelState == LevelScript.gameState.IDLE)
		{ return; }
		// stop counting when warped to limbo
		if(isFinished){ return; }
		
		lapTime += Time.deltaTime;
	}
	
	// get target position across track
	private void UpdateTrackProgression()
	{					
		// not available for menus
		if(TrackData.trackPath == null ){ return; }		
		// obtain lap for ranking positioning
    	racePosition = Scripts.levelScript.FindPositionOfKartController(this);
        // Return closest spline knot to the given position.
        TrackData.trackPath.FindNearestPointWorld(transform.position, 10, ref pSplineKnot, ref pSplineTangent, ref trackProgression);
				
		// check and initiate number of laps trough 50% race		
		if(trackProgression >= 0.50f && pBeenHalfWay == false && trackProgression < 0.508f)
		{
			pBeenHalfWay = true;				
		}
		
		// check and initiate number of laps trough 99-100% race
		if(trackProgression >= 0.00f && pBeenHalfWay == true && trackProgression < 0.008f)
		{
			pBeenHalfWay = false;
			laps++;
			
			// Final Lap jingle should not load here ;)
			if(laps == GameData.raceLaps && !isAIController)
			{
				// Music is muted for the final-lap jingle and restored by ResumeGameMusic after 3
				// s.
				Scripts.audioManager.SetMusicVolume("GameMusic", 0);
				Scripts.audioManager.StopAllSFX();
				Scripts.audioManager.PlaySFX("Jingles/FinalLap");		
				Invoke("ResumeGameMusic", 3);
			}
			
			if(!isAIController && !isFinished){ Scripts.audioManager.PlaySFX("Interface/LapCounter"); }
			
		
			// Once finished, lap time still resets but raceTime is frozen, so the finish-list key
			// stays the time recorded at the finish.
			if(!isFinished){ raceTime += lapTime; }
			lapTime = 0;
		}
		
		// check whether player is finished ;)
		if(laps > GameData.raceLaps && !isFinished)
		{
			isFinished = true;
			
			// The finish sound depends on the shared player data flag, not on isFinished set just
			// above.
			if(GameData.playerData[playerID].playerControllerIsFinished)
			{
				Scripts.audioManager.PlaySFX("Interface/RankFinish");
			}
			
			// Double check this with count, alas safe approach, also when all others DNF?!
			while(GameData.finishList.ContainsKey(raceTime))
			{
				raceTime += 0.01f;
			}
			
			GameData.finishList.Add(raceTime, this);		
			Debug.Log(controllerName+" is Finished "+racePosition+"! Racetime:"+raceTime);
		}
	}
	
	// reset AIController
	public void ResetKart()
	{
		// The white fade and respawn sound are for human players only.
		if(!GameData.splitScreen && !isAIController)
		{
			GenericFunctionsScript.Fade("FromWhiteToZeroInterface");
		}
		
		if(!GameData.playerData[playerID].playerControllerIsFinished && !isAIController)
		{
			Scripts.audioManager.PlaySFX("Interface/ReSpawn");
		}
		
		transform.position = GetResetPosition(transform.position);		
		// Faces the respawned kart toward a point 2.8% further along the track, so it restarts
		// pointing in the race direction.
		transform.LookAt(GetResetPosition(TrackData.trackPath.InterpCurve3D(0, trackProgression + 0.028f, true) + TrackData.trackPath.transform.position));
		
		// hard reset
		transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
		pJetskiScript.currentSpeed = 0;
		transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		// I called it a "float splash"
		FindNewWaypoint();		
		Debug.Log("Reset Vehicle, pfiew!");
	}
	
	// find reset position on track
	public void FindNewWaypoint()
	{
		if(TrackData.trackPath == null ){ return; }
		
		// Converts progression (0 to 1) into a waypoint index, e.g. length 1000, progression 0.5,
		// step 10 gives index 50; progression of exactly 1 lands one past the end and wraps to 0.
		int _waypointIndex = (int)((TrackData.trackLength * trackProgression) / TrackData.trackStep);
		// Only an index equal to the count is wrapped; larger values would go out of range.
		if(_waypointIndex == TrackData.trackWaypoints.Count) { _waypointIndex = 0; }

		pTargetProgression 				= TrackData.trackWaypoints[_waypointIndex].alpha;		
		pTargetPosition					= TrackData.trackPath.InterpCurve3D(0, TrackData.trackWaypoints[_waypointIndex].alpha, true) + TrackData.trackPath.transform.position;
		
		// A temporary object is used only to get a right vector facing along the track; it is
		// destroyed immediately afterwards so no object is left in the scene.
		GameObject _controlPoint		    = new GameObject();
		_controlPoint.transform.position	= pTargetPosition;
		_controlPoint.transform.LookAt(TrackData.trackPath.InterpCurve3D(0, TrackData.trackWaypoints[_waypointIndex].alpha+0.035f, true) + TrackData.trackPath.transform.position);
		
		// AI dynamic path offset
		float aTrackOffsetX = (TrackData.trackWaypoints[_waypointIndex].leftWidth * TrackData.trackAIBorder) + (TrackData.trackWaypoints[_waypointIndex].rightWidth * TrackData.trackAIBorder);
		aTrackOffsetX *= pPathOffsetPercentage;
		// Shift first to the left border, then add the scaled offset, so the percentage runs from
		// the left edge (0) to the right edge (1).
		pTargetPosition -= (_controlPoint.transform.right * (TrackData.trackWaypoints[_waypointIndex].leftWidth * TrackData.trackAIBorder));
		pTargetPosition += (_controlPoint.transform.right * aTrackOffsetX);
		
		GameObject.DestroyImmediate(_controlPoint);
	}
	
	// get controller current target position
	public Vector3 GetResetPosition(Vector3 aCurrentPosition)
	{
		Debug.Log(TrackData.trackPath);
		// This also overwrites pSplineKnot, pSplineTangent and trackProgression by reference, so
		// the reset position updates the kart's tracked progression.
		Vector3 nearestPoint = TrackData.trackPath.FindNearestPointWorld(aCurrentPosition, 10, ref pSplineKnot, ref pSplineTangent, ref trackProgression);
		
    	RaycastHit hit;    	
		// Casts down from 3 units above the spline point so the respawn snaps onto whatever
		// surface lies below; with no hit within 100 units the raw spline point is used.
		if (Physics.Raycast(nearestPoint + new Vector3(0, 3, 0), Vector3.down, out hit, 100.0f)) 
		{
  			Debug.DrawLine (nearestPoint + new Vector3(0, 3, 0), hit.point, Color.yellow, 1000);
        	return hit.point;
  		}
		  return nearestPoint;
	}

    // slow Timer for getting kart back on its feet and reset level to avoid upside down state not sending respawn signal
	private void UpsideDownCheck()
	{
		// Flip detection runs only when nearly stopped, so a jetski briefly tilted in a jump is
		// not reset; it must stay tilted past about 72 degrees for over a second.
		if(GetComponent<Rigidbody>().velocity.magnitude < 2)
		{
			if(Vector3.Dot(transform.up, Vector3.up) < 0.3f)
			{
				pUpsideDownTime += Time.deltaTime;
				if(pUpsideDownTime > 1.00f)
				{
					ResetKart();
					pUpsideDownTime	= 0;
				}
			}else{
				pUpsideDownTime	= 0;
			}
		}
	}
	
	// slow Timer for getting kart back on its track to avoid upside down state not sending respawn signal
	private void GetStuckCheck()
	{
		if(GetComponent<Rigidbody>().velocity.magnitude < 2)
		{
			// Counts only while the player or AI is pressing throttle or reverse yet barely moves;
			// releasing input resets the timer.
			if(inputVerAxis > 0.1f || inputVerAxis < -0.1f)
			{
				pGetStuckTime += Time.deltaTime;
				if(pGetStuckTime > 2.0f)
				{
					ResetKart();
					pGetStuckTime	= 0;
				}
			}else{
				pGetStuckTime	= 0;
			}
		}
	}
	//############################################<< END: MANAGE LAPS AND RESET>###############################################
	
	// normal game music coming in again
	public void ResumeGameMusic()
	{
		Scripts.audioManager.SetMusicVolume("GameMusic", Data.Shared["Misc"].d["MusicVolume"].f); 
	}
}// class JetskiController end
