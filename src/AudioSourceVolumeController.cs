/*
 * Keeps one AudioSource's volume at a fixed base level scaled by either the sound or the music
 * setting from GameAudioSettings, chosen by audioType. While enabled it listens for setting
 * changes and recomputes the volume on each change and on enable.
 */
using UnityEngine;

public class AudioSourceVolumeController : MonoBehaviour
{
	[SerializeField]
	private AudioSource audioSource;
	
	[SerializeField]
	private AudioType audioType = AudioType.Sound;
	
	[SerializeField]
	private float volumeBaseValue = 0.5f;
	
	public enum AudioType
	{
		Music,
		Sound
	}
	
	void OnEnable()
	{
		// Both events are subscribed whichever type is chosen, so a change to either setting
		// recomputes the volume.
		GameAudioSettings.Instance.Sound.OnSettingsSet += UpdateVolume;
		GameAudioSettings.Instance.Music.OnSettingsSet += UpdateVolume;
		UpdateVolume();
	}
	
	void OnDisable()
	{
		GameAudioSettings.Instance.Sound.OnSettingsSet -= UpdateVolume;
		GameAudioSettings.Instance.Music.OnSettingsSet -= UpdateVolume;
	}
	
	private void UpdateVolume()
	{	if (audioSource != null)
		{
			// Example: a base of 0.5 times a setting of 0.8 gives 0.4; a muted setting reads as 0,
			// which silences the source.
			float volume = volumeBaseValue;
			volume *= GetVolumeFromSetting();
			
			audioSource.volume = volume;
		}//if
	}//UpdateVolume
	
	private float GetVolumeFromSetting()
	{	float audioVolume = 0;
		
		switch (audioType)
		{
			case AudioType.Sound:
				audioVolume = GameAudioSettings.Instance.Sound.Volume;
				break;
			case AudioType.Music:
				audioVolume = GameAudioSettings.Instance.Music.Volume;
				break;
		}
		
		return audioVolume;
	}//GetVolumeFromSetting
}
