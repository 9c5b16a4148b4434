/*
 * Holds inspector-set MasterAudio names that other code reads through the static Instance. Awake
 * publishes the instance, so Instance is null before then, and the last instance to wake wins. The
 * properties only return the stored fields. GetPlaylistForLevel searches levelPlaylists for the
 * scene and falls back to defaultLevelPlaylist.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton with the MasterAudio sound-group names of the interface and battle effects, and
/// the playlists of the menu and of each level.
/// </summary>
public class SoundsSettings : MonoBehaviour
{
	private static SoundsSettings _instance = null;
	public static SoundsSettings Instance { get { return _instance; } }

	[SerializeField, SoundGroup] private string buyFailSound;
	[SerializeField, SoundGroup] private string buySuccessSound;
	[SerializeField, SoundGroup] private string castFailed;
	[SerializeField, SoundGroup] private string castSuccessful;
	[SerializeField, SoundGroup] private string changeQTEState;
	[SerializeField, SoundGroup] private string chestOpenSound;
	[SerializeField, SoundGroup] private string criticalAttackSound;
	[SerializeField, SoundGroup] private string weakAttackSound;
	[SerializeField, SoundGroup] private string missAttackSound;
	[SerializeField, SoundGroup] private string izabelaGhostVoice;
	[SerializeField, SoundGroup] private string paperSlideOpen;
	[SerializeField, SoundGroup] private string paperSlideClose;
	[SerializeField, SoundGroup] private string removingShieldSound;
	/// <summary>
	/// A plain number with no sound group. It is exposed as RemovingShieldSoundDelay beside the
	/// sound it belongs to.
	/// </summary>
	[SerializeField] private float removingShieldSoundDelay;
	[SerializeField, SoundGroup] private string spellSwipe;
	[SerializeField, SoundGroup] private string tapPlayerPath;
	[SerializeField, SoundGroup] private string userQTEAction;

	[SerializeField]
	private ScenePlaylists playlistMenu = new ScenePlaylists();
	/// <summary>
	/// Used for a level missing from levelPlaylists.
	/// </summary>
	[SerializeField]
	private ScenePlaylists defaultLevelPlaylist = new ScenePlaylists();
	/// <summary>
	/// When two entries name the same scene, only the first is ever returned.
	/// </summary>
	[SerializeField]
	private List<ScenePlaylists> levelPlaylists = new List<ScenePlaylists>();

	public string BuyFailSound { get { return buyFailSound; } }
	public string BuySuccessSound { get { return buySuccessSound; } }
	public string CastFailed { get { return castFailed; } }
	public string CastSuccessful { get { return castSuccessful; } }
	public string ChangeQTEState { get { return changeQTEState; } }
	public string ChestOpenSound { get { return chestOpenSound; } }
	public string CriticalAttackSound { get { return criticalAttackSound; } }
	public string WeakAttackSound { get { return weakAttackSound; } }
	public string MissAttackSound { get { return missAttackSound; } }
	public string IzabelaGhostVoice { get { return izabelaGhostVoice; } }
	public string PaperSlideOpen { get { return paperSlideOpen; } }
	public string PaperSlideClose { get { return paperSlideClose; } }
	public string RemovingShieldSound { get { return removingShieldSound; } }
	public float RemovingShieldSoundDelay { get { return removingShieldSoundDelay; } }
	public string SpellSwipe { get { return spellSwipe; } }
	public string TapPlayerPath { get { return tapPlayerPath; } }
	public string UserQTEAction { get { return userQTEAction; } }

	public ScenePlaylists PlaylistMenu { get { return playlistMenu; } }

	public ScenePlaylists GetPlaylistForLevel(AllScenes _level)
	{
		// List.Find returns null when no entry matches. For example, a level with no entry gets
		// defaultLevelPlaylist, while one listed twice gets its earlier entry.
		ScenePlaylists playlists = levelPlaylists.Find(x => x.scene == _level);
		return playlists != null ? playlists : defaultLevelPlaylist;
	}

	void Awake()
	{
		_instance = this;
	}
}
