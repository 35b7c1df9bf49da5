/*
 * Starts an AudioSource, then sets its volume to the shared Fx or Music level for its type, scaled
 * by this sound's volume.
 */
using UnityEngine;

public class Sound {

	static float fxVolume;
	static float musicVolume;
	
	public AudioSource audioSource;
	
	public enum enumSoundType 
	{
	 Fx,
	 Music
	}
	
	public enumSoundType soundType;
	
	float volume = 1.0f;
	
	void Play()
	{
	
		float targetVolume = 0.0f;
		fxVolume = GameEngine.FXVolume;
		musicVolume = GameEngine.MusicVolume;
		
		if(soundType == enumSoundType.Fx)
		{
			targetVolume = fxVolume * volume;	
		}
		
		if(soundType == enumSoundType.Music)
		{
			targetVolume = musicVolume * volume;	
		}
		
		audioSource.Play();			
		audioSource.volume = targetVolume;
	} 	
}
