// Stand-in for MasterAudio's PlaylistController (no music: keeps and logs the current playlist and song).
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
	private static readonly List<PlaylistController> instances = new List<PlaylistController>();

	public bool isShuffle;
	/// <summary>Playlist played on start (MasterAudio's inspector setting).</summary>
	public string startPlaylistName;

	private string playlistName;
	private bool isPlaying;
	private int songIndex;

	/// <summary>The live playlist controllers (destroyed ones are dropped).</summary>
	public static List<PlaylistController> Instances
	{
		get
		{
			instances.RemoveAll(p => p == null);
			return instances;
		}
	}

	private void Awake()
	{
		if (!instances.Contains(this))
			instances.Add(this);
		if (!string.IsNullOrEmpty(startPlaylistName))
			ChangePlaylist(startPlaylistName, true);
	}

	private void OnDestroy()
	{
		instances.Remove(this);
	}

	public void ChangePlaylist(string playlistName, bool playFirstClip = true)
	{
		this.playlistName = playlistName;
		songIndex = 0;
		isPlaying = playFirstClip && !string.IsNullOrEmpty(playlistName);
		Debug.Log("PlaylistController.ChangePlaylist " + playlistName + (isShuffle ? " (shuffle)" : ""));
	}

	public void RestartPlaylist()
	{
		songIndex = 0;
		isPlaying = !string.IsNullOrEmpty(playlistName);
		Debug.Log("PlaylistController.RestartPlaylist " + playlistName);
	}

	public void StopPlaylist(bool onlyFadingClip = false)
	{
		if (isPlaying)
			Debug.Log("PlaylistController.StopPlaylist " + playlistName);
		isPlaying = false;
	}

	/// <summary>
	/// No clip list here: the index only counts up and never wraps or shuffles.
	/// </summary>
	public void PlayNextSong()
	{
		songIndex++;
		isPlaying = !string.IsNullOrEmpty(playlistName);
		Debug.Log("PlaylistController.PlayNextSong " + playlistName + " " + songIndex);
	}

	/// <summary>
	/// Empty in this stub; in MasterAudio it reapplies the master playlist volume to the music
	/// playing.
	/// </summary>
	public void UpdateMasterVolume()
	{
	}
}
