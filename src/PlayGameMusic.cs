/*
 * Polls the game state every half second and switches the MasterAudio playlist to match. The
 * playlist is stopped in the loader scene or intro, uses the level's battle playlist in fights,
 * the menu playlist in menus and the scene playlist on campaign levels. Each poll compares its
 * music type with the previous poll's, so the playlist changes only when the type changes.
 */
using UnityEngine;
using System.Collections;

public class PlayGameMusic : MonoBehaviour
{	
	protected MusicType lastMusicType;
	protected MusicType actualMusicType;
	
	private string playlistToPlay;
	
	private AudioClip clipToPlayOnResume;
	
	void Awake()
	{
		StartCoroutine(CheckActualGameState());
	}//Awake
		
	// metoda uruchamia playlisty muzyki w konkretnych scenach
	IEnumerator CheckActualGameState()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);

			lastMusicType = actualMusicType;
			
			// A playlist controller is created from the MasterAudio prefab when none exists,
			// because every later step uses the first instance.
			if(PlaylistController.Instances.Count == 0)
			{
				Instantiate(MasterAudio.Instance.playlistControllerPrefab);
			}
				
			// jesli to intro - zatrzymujemy playliste
			if (Application.loadedLevelName == GameMaster.Instance.GameLevelNames.SceneLoader
                || GameMaster.Instance.CurrentGameState == GameMaster.GameState.INTRO)
			{
				actualMusicType = MusicType.None;
				
				PlaylistController.Instances[0].StopPlaylist(false);
				clipToPlayOnResume = null;
				// The stop repeats on each poll while in the intro, and continue skips the change
				// check, so the type stays None until another state is reached.
				continue;
			}//if 
			
			playlistToPlay = null;
			
			// jesli fight - ustawiamy level
			// najpierw battle
			if (GameMaster.Instance.CurrentGameState == GameMaster.GameState.FIGHT)
			{
				actualMusicType = MusicType.Battle;
				
				// The loaded scene name must match an AllScenes member, ignoring case.
				var currentScene = (AllScenes) System.Enum.Parse(typeof(AllScenes), Application.loadedLevelName, true);

				playlistToPlay = SoundsSettings.Instance.GetPlaylistForLevel(currentScene).battlePlaylist;
			}
            // nastepnie playlisty
            else if (GameMaster.Instance.CurrentGameState == GameMaster.GameState.MENU)
			{
				actualMusicType = MusicType.Menu;
				playlistToPlay = SoundsSettings.Instance.PlaylistMenu.scenePlaylist;
			}
			else if (GameMaster.Instance.IsCurrentlyACampaignLevel())
			{
				// Campaign scenes need a MusicType member named like the scene.
				actualMusicType = (MusicType) System.Enum.Parse(typeof(MusicType), Application.loadedLevelName, true);
				
				var currentScene = (AllScenes) System.Enum.Parse(typeof(AllScenes), Application.loadedLevelName, true);
						
				playlistToPlay = SoundsSettings.Instance.GetPlaylistForLevel(currentScene).scenePlaylist;
			}//if
		
			// If no branch matched, the previous type is kept and nothing changes.
			if(actualMusicType != lastMusicType)
			{
                if (GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT)
				{
					// Battle playlists shuffle; others play in order.
					PlaylistController.Instances[0].isShuffle = false;
				}
				else
				{
					PlaylistController.Instances[0].isShuffle = true;
				}

                PlaylistController.Instances[0].ChangePlaylist(playlistToPlay, true);
                PlaylistController.Instances[0].RestartPlaylist();
				PlaylistController.Instances[0].UpdateMasterVolume();

                if (GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT && clipToPlayOnResume != null)
                {
                    PlaylistController.Instances[0].PlayNextSong();
                }
			}
		}//while
	}//CheckActualGameState

	protected enum MusicType
	{
		None,
		Battle,
		Prolog,
		Level_04_Prologue,
		Level_05_Act1_chapter_1,
		Level_06_Act1_chapter_2,
		Level_07_Act1_chapter_3,
		Level_08_Act2_chapter_1,
		Level_09_Act2_chapter_2,
		Level_10_Act2_chapter_3,
		Level_11_Act3_chapter_1,
		Level_12_Act3_chapter_2,
		Level_12_Act3_chapter_3,
		Menu
	}
}
