using UnityEngine;
using System.Collections.Generic;

// The game's sound player: a component of the scene's "GameAudio" object, reached as Scripts.audioManager.
public class GlobalAudio : MonoBehaviour
{
	private List<AudioSource> pSFXSources = new List<AudioSource>();		// 2D effects on this object
	private List<AudioSource> pSFX3DSources = new List<AudioSource>();		// effects on other objects, kept for muting only
	private List<AudioSource> pMusicSources = new List<AudioSource>();		// music on this object
	
	void Awake()
	{
		Scripts.audioManager = this;
	}
	
	void Update()
	{
		// Sources end with their clip or their object; the rest follow the mute setting.
		RefreshSources(pSFXSources);
		RefreshSources(pSFX3DSources);
		RefreshSources(pMusicSources);
	}
	
	public void PlaySFX(string aName)
	{
		PlaySFX(aName, 1f, 1);
	}
	
	/// <summary>
	/// Plays Audio/SFX/aName_SFX on this object; aLoops -1 loops until stopped.
	/// </summary>
	public void PlaySFX(string aName, float aVolume, int aLoops)
	{
		AudioSource lSource = PlayClip(gameObject, "Audio/SFX/" + aName + "_SFX", aVolume, aLoops);
		pSFXSources.Add(lSource);
	}
	
	public AudioSource PlaySFX3D(string aName, GameObject anObject)
	{
		return PlaySFX3D(aName, anObject, string.Empty);
	}
	
	/// <summary>
	/// Plays Audio/SFX/aName_SFX on anObject and returns its AudioSource; a tag starting with "Loop" loops it.
	/// </summary>
	public AudioSource PlaySFX3D(string aName, GameObject anObject, string aTag)
	{
		int lLoops = aTag.StartsWith("Loop") ? -1 : 1;
		AudioSource lSource = PlayClip(anObject, "Audio/SFX/" + aName + "_SFX", 1f, lLoops);
		pSFX3DSources.Add(lSource);
		return lSource;
	}
	
	/// <summary>
	/// Plays Audio/Music/aName on this object; aLoops -1 loops until stopped.
	/// </summary>
	public void PlayMusic(string aName, float aVolume, int aLoops)
	{
		AudioSource lSource = PlayClip(gameObject, "Audio/Music/" + aName, aVolume, aLoops);
		pMusicSources.Add(lSource);
	}
	
	/// <summary>
	/// Stops and removes this object's effects whose clip name contains aName.
	/// </summary>
	public void StopSFX(string aName)
	{
		RefreshSources(pSFXSources);
		for(int i = pSFXSources.Count - 1; i >= 0; i--)
		{
			AudioSource lSource = pSFXSources[i];
			if(lSource.clip != null && lSource.clip.name.Contains(aName))
			{
				lSource.Stop();
				Destroy(lSource);
				pSFXSources.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Stops and removes every effect on this object; effects placed on other objects stay with them.
	/// </summary>
	public void StopAllSFX()
	{
		StopAll(pSFXSources);
	}
	
	public void StopAllMusic()
	{
		StopAll(pMusicSources);
	}
	
	public void SetMusicVolume(string aName, float aVolume)
	{
		RefreshSources(pMusicSources);
		foreach(AudioSource lSource in pMusicSources)
		{
			if(lSource.clip != null && lSource.clip.name == aName)
			{
				lSource.volume = aVolume;
			}
		}
	}
	
	// Adds a playing source to anObject; one that does not loop is removed after its clip.
	private AudioSource PlayClip(GameObject anObject, string aPath, float aVolume, int aLoops)
	{
		AudioClip lClip = (AudioClip)Resources.Load(aPath, typeof(AudioClip));
		AudioSource lSource = anObject.AddComponent<AudioSource>();
		lSource.clip = lClip;
		lSource.volume = aVolume;
		lSource.loop = aLoops == -1;
		lSource.mute = Data.muteAllSound;
		lSource.Play();
		if(!lSource.loop)
		{
			Destroy(lSource, lClip != null ? lClip.length : 0f);
		}
		return lSource;
	}
	
	private void RefreshSources(List<AudioSource> aSources)
	{
		aSources.RemoveAll(lSource => lSource == null);
		foreach(AudioSource lSource in aSources)
		{
			lSource.mute = Data.muteAllSound;
		}
	}
	
	private void StopAll(List<AudioSource> aSources)
	{
		foreach(AudioSource lSource in aSources)
		{
			if(lSource != null)
			{
				lSource.Stop();
				Destroy(lSource);
			}
		}
		aSources.Clear();
	}
}
