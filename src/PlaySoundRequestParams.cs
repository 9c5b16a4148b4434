/*
 * Bundles one SoundController play request; Copy makes a field-by-field copy that shares the same
 * clip.
 */
using UnityEngine;

public class PlaySoundRequestParams
{
	public AudioClip clip;
	public string name;
	public SoundController.Channel channel;
	public bool canInterrupt = true;
	public float delay;
	
	public PlaySoundRequestParams Copy()
	{	return new PlaySoundRequestParams
  	{	clip = this.clip,
		name = this.name,
		canInterrupt = this.canInterrupt,
		channel = this.channel,
		delay = this.delay
	};}
}
