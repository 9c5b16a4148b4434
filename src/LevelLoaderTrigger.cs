/*
 * When the player enters, loads the configured scene by its enum name. If a cutscene is assigned,
 * the cutscene plays first and the load waits until it stops.
 */
using UnityEngine;

public class LevelLoaderTrigger : MapTrigger
{
    [SerializeField]
    private CutscenePlayer cutscene;

    [SerializeField]
    private AllScenes levelToLoad = AllScenes.Level_02_MainMenu;

    protected override void playerEntered(GameObject _player)
    {
        if (cutscene == null)
        {
            GameMaster.Instance.LoadLevel(levelToLoad.ToString(), true);
        }
        else
        {
            cutscene.OnStop += CutsceneFinished;
            cutscene.Play();
        }
    }

    void CutsceneFinished()
    {
        // Clearing the callback stops a later stop of this cutscene from loading the level a
        // second time.
        cutscene.OnStop = null;
        GameMaster.Instance.LoadLevel(levelToLoad.ToString(), true);
    }
}
