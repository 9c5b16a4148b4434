using UnityEngine;

/// <summary>
/// The MasterAudio playlists of one scene: the world map's and its battles'.
/// </summary>
[System.Serializable]
public class ScenePlaylists
{
	public AllScenes scene;
	public string scenePlaylist;
	public string battlePlaylist;
}
