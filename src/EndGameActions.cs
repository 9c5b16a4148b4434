/*
 * ResetGameAndGoToCredits flags credits to open next time and loads the first scene, using the
 * enum value's name as the scene name.
 */
using UnityEngine;

public class EndGameActions : MonoBehaviour
{
    float musicVolume;
    float soundVolume;
    [SerializeField] AllScenes firstScene;

    public void ResetGameAndGoToCredits()
    {
        GameMaster.Instance.OpenCreditsNextTime = true;
        LoadFirstScene();
    }

    void LoadFirstScene()
    {
        GameMaster.Instance.LoadLevel(firstScene.ToString(), true);
    }

    void RemoveSavedGame()
    {
        // Order matters here: volumes are copied into fields before DeleteAll wipes stored data,
        // then written back. This keeps the audio settings and clears everything else.
        BackupNonGameplaySavedData();
        StoredData.DeleteAll();
        SaveNonGameplayDataFromBackup();
    }

    void BackupNonGameplaySavedData()
    {
        musicVolume = GameAudioSettings.Instance.Music.StoredVolume;
        soundVolume = GameAudioSettings.Instance.Sound.StoredVolume;
    }

    void SaveNonGameplayDataFromBackup()
    {
        GameAudioSettings.Instance.Music.Volume = musicVolume;
        GameAudioSettings.Instance.Sound.Volume = soundVolume;
    }
}
