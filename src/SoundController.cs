/*
 * Scene singleton that owns one AudioSource per Channel value and one per MusicChannel value,
 * cloned from a single inspector source, and plays clips on them. Volumes come from
 * GameAudioSettings and are applied on Start, whenever a setting changes, and every frame for one
 * second after each level load, together with MasterAudio's master and playlist volumes. Requests
 * made through PlaySoundRequestParams are delayed and can look up their clip by name in the sound
 * database.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour 
{	
	private static SoundController _Instance;
	
	public static SoundController Instance 
	{	get
		{	return _Instance;
	}}

	public enum Channel
	{
		Default,
		Fight01,
		Fight02,
		Spell01,
		Spell02,
		Dialogue
	}
	
	public enum MusicChannel
	{
		Music01,
	}
	
	[SerializeField]
	ASoundDataBase _dataBase;
	
	[SerializeField]
	AudioSource _audioSource;
	
	/// <summary>
	/// Indexed by the Channel value cast to int, so the array length must equal the number of enum
	/// members.
	/// </summary>
	AudioSource[] _audioChannels;
	AudioSource[] _musicChannels;

	public void Play(PlaySoundRequestParams soundRequest)
	{	StartCoroutine(PlayCoroutine(soundRequest));
	}//Play

	public void PlayMusic(AudioClip clip)
	{
		// A clip that is already playing is not replaced; StopMusic clears the channel so a new
		// track can start.
		if (clip != null && !_musicChannels[0].isPlaying)
		{
			_musicChannels[0].clip = clip;
			_musicChannels[0].Play();
		}
	}//PlayMusic

	public void StopMusic()
	{
		_musicChannels[0].clip = null;
		_musicChannels[0].Stop();
	}//StopMusic
	
	public AudioClip GetMusicClip()
	{	return _musicChannels[0].clip;
	}

	public void Play(AudioClip clip, Channel channel = Channel.Default)
	{
		if (null != clip)
		{
			// This overload always interrupts whatever the channel is playing.
			_audioChannels[(int)channel].clip = clip;
			_audioChannels[(int)channel].Play();
		}
	}//Play
	
	void Start() 
	{
		// Instance is assigned in Start, so it is null for callers running in an earlier Awake.
		_Instance = this;
		
		InstantiateChannels();

		// The channels must exist before volumes are applied, since both methods loop over the
		// arrays.
		ApplySoundSetting();
		ApplyMusicSetting();

		BindSettingsListeners();
	}//Start
	
	void OnLevelWasLoaded()
	{
		StartCoroutine(EnsureCorrectVolumeSettings(1f));
	}
	
	IEnumerator EnsureCorrectVolumeSettings(float howLong)
	{
		float time = 0;
		
		while(time < howLong)
		{
			time += Time.deltaTime;
			ApplySoundSetting();
			ApplyMusicSetting();
			yield return null;
		}
	}//EnsureCorrectVolumeSettings
	
	private void InstantiateChannels()
	{
		string[] soundChannelNames = System.Enum.GetNames(typeof(Channel));
		int soundChannelCount = soundChannelNames.Length;
		_audioChannels = new AudioSource[soundChannelCount];
		// Channel 0 is the inspector source itself; the other sound channels and all music
		// channels are clones parented to this object.
		_audioChannels[0] = _audioSource;
		
		string[] musicChannelNames = System.Enum.GetNames(typeof(MusicChannel));
		int musicChannelCount = musicChannelNames.Length;
		_musicChannels = new AudioSource[musicChannelCount];

		for (int i = 1; i < soundChannelCount; i++)
		{
			AudioSource channel = (AudioSource)Object.Instantiate(_audioSource);
			channel.name = soundChannelNames[i] + "SoundChannel";
			channel.transform.parent = transform;
			_audioChannels[i] = channel;
		}
		
		for (int i = 0; i < musicChannelCount; i++)
		{
			AudioSource channel = (AudioSource)Object.Instantiate(_audioSource);
			channel.name = musicChannelNames[i] + "MusicChannel";
			channel.transform.parent = transform;
			_musicChannels[i] = channel;
		}
	}//InstantiateChannels
	
	private void ApplySoundSetting()
	{
		foreach (AudioSource audioSource in _audioChannels)
		{
			audioSource.volume = GameAudioSettings.Instance.Sound.Volume;
		}
		
		MasterAudio.MasterVolumeLevel = GameAudioSettings.Instance.Sound.Volume;
	}//ApplySoundSetting
	
	private void ApplyMusicSetting()
	{
		foreach (AudioSource audioSource in _musicChannels)
		{
			audioSource.volume = GameAudioSettings.Instance.Music.Volume;
		}
		
		MasterAudio.PlaylistMasterVolume = GameAudioSettings.Instance.Music.Volume;
	}//ApplyMusicSetting
	
	private void BindSettingsListeners()
	{
		GameAudioSettings.Instance.Sound.OnSettingsSet += ApplySoundSetting;
		GameAudioSettings.Instance.Music.OnSettingsSet += ApplyMusicSetting;
	}//BindSettingsListeners
	
	IEnumerator PlayCoroutine(PlaySoundRequestParams soundRequest)
	{	yield return new WaitForSeconds(soundRequest.delay);

		AudioClip clip = soundRequest.clip;
		
		if (null == clip)
		{
			// The name lookup is used only when the request carries no clip, and it happens after
			// the delay.
			clip = _dataBase.GetAudioClipIfReady(soundRequest.name);
		}
		
		AudioSource channel = _audioChannels[(int) soundRequest.channel];
		
		// A busy channel drops the request instead of queueing it, unless the request can interrupt; a null clip also drops it.
		if ((!channel.isPlaying || soundRequest.canInterrupt) && null != clip)
		{
			channel.clip = clip;
			channel.Play();
		}
	}//PlayCoroutine
}
