/*
 * Holds the player's sound and music volume and mute state in one lazily created instance. Both
 * are loaded from StoredData on first access and written back on every change. Each ASettings
 * subclass supplies its own pair of storage keys, and listeners such as SoundController subscribe
 * to OnSettingsSet to reapply volume after each set.
 */
using UnityEngine;

public class GameAudioSettings
{
	public const string SOUND_VOLUME_KEY = "KEY_SOUND_VOLUME";
	public const string MUSIC_VOLUME_KEY = "KEY_MUSIC_VOLUME";
	
	public const string SOUND_MUTE_KEY = "KEY_SOUND_MUTE";
	public const string MUSIC_MUTE_KEY = "KEY_MUSIC_MUTE";
	
	private static GameAudioSettings _Instance;
	
	private GameAudioSettings() 
	{
	}
	
	private SoundSettings _soundSettings;
	private MusicSettings _musicSettings;
	
	public static GameAudioSettings Instance
	{
		get
		{
			// Creation and Init run together on first access, so the settings are loaded before
			// any caller reads them.
			if (_Instance == null)
			{
				_Instance = new GameAudioSettings();
				_Instance.Init();
			}
			return _Instance;
		}
	}
	
	public ASettings Sound { get { return _soundSettings; } }
	public ASettings Music { get { return _musicSettings; } }
	
	private void Init()
	{
		_soundSettings = new SoundSettings();
		_musicSettings = new MusicSettings();
		
		LoadSettings();
	}//Init
	
	private void LoadSettings()
	{
		_soundSettings.Load();
		_musicSettings.Load();
	}//LoadSettings
	
	public abstract class ASettings
	{
		public delegate void SettingsSet();
		public event SettingsSet OnSettingsSet;

		public abstract string GetVolumeKey();
		public abstract string GetMutedKey();

		private float _volume = 0.5f;
		private bool _muted;

		public virtual float Volume
		{
			get
			{
				// The effective volume reads 0 while muted, but the stored level is kept so that
				// unmuting restores it; StoredVolume exposes that raw level.
				if (_muted)
				{
					return 0;
				}
				return _volume;
			}
			set
			{
				// Out-of-range input is clamped before it is saved and announced, e.g. 1.4 becomes
				// 1 and -0.2 becomes 0.
				_volume = Mathf.Clamp01(value);
				Save();
				NotifySet();
			}
		}//Volume
		
		public float StoredVolume { get { return _volume; } }

		public virtual bool Muted
		{
			get { return _muted; }
			set
			{
				_muted = value;
				Save();
				NotifySet();
			}//set
		}

		private int i_Muted
		{
			// Any nonzero stored int counts as muted.
			set { Muted = value == 0 ? false : true; }
			get { return Muted ? 1 : 0; }
		}

		/// <summary>
		/// Both stored values are read before either is set, so the volume save cannot write the
		/// mute state still held in memory over the stored one.
		/// </summary>
		public void Load()
		{
			float storedVolume = StoredData.LoadFloatValue(GetVolumeKey());
			int storedMuted = StoredData.LoadIntValue(GetMutedKey());
			Volume = storedVolume;
			i_Muted = storedMuted;
		}//Load

		public void Save()
		{
			StoredData.SaveFloatValue(GetVolumeKey(), StoredVolume);
			StoredData.SaveIntValue(GetMutedKey(), i_Muted);
		}//Save

		private void NotifySet()
		{
			if (OnSettingsSet != null)
			{
				OnSettingsSet();
			}
		}//Notify
	}//ASettings
	
	private class SoundSettings : ASettings
	{
		public override string GetVolumeKey()
		{
			return SOUND_VOLUME_KEY;
		}
		
		public override string GetMutedKey()
		{
			return SOUND_MUTE_KEY;
		}
		
		public override float Volume
		{
			set
			{
				base.Volume = value;
				// NGUI's global sound volume takes the effective value, which is 0 while muted.
				NGUITools.soundVolume = Volume;
			}
		}
		
		public override bool Muted
		{
			set
			{
				base.Muted = value;
				NGUITools.soundVolume = Volume;
			}
		}
	}//SoundSettings
	
	private class MusicSettings : ASettings
	{
		public override string GetVolumeKey()
		{
			return MUSIC_VOLUME_KEY;
		}
		
		public override string GetMutedKey()
		{
			return MUSIC_MUTE_KEY;
		}
	}//MusicSettings
}
