/*
 * Plays one inspector-set clip on a chosen SoundController channel, logging a notice with the
 * object's name on every call.
 */
using UnityEngine;

public class ManagedSound : MonoBehaviour
{
	[SerializeField]
	private AudioClip _audioClip;
	
	[SerializeField]
	private SoundController.Channel _audioChannel;
	
	public void Play()
	{	Debug.Log(gameObject.name + " nie kozysta z eventow MasterAudio - prosze o zgloszenie do Zenobiusz");
		SoundController.Instance.Play(_audioClip, _audioChannel);
	}
}
