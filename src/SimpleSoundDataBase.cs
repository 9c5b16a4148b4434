/*
 * Looks up clips by name in an inspector array, returning the first one with that name whose audio
 * is ready, or null.
 */
using UnityEngine;

public class SimpleSoundDataBase : ASoundDataBase
{
	public AudioClip[] soundClips = new AudioClip[] {};
	
	public override AudioClip GetAudioClipIfReady(string soundName)
	{
		AudioClip returnClip = null;
		for(int i = 0; i < soundClips.Length; i++)
		{	if(soundClips[i].name == soundName
			&& soundClips[i].isReadyToPlay)
			{	returnClip = soundClips[i];
				break;
			}
		}
		return returnClip;
	}
}
