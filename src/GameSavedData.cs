/// <summary>
/// Keeps a level-played flag in StoredData. NotifyCampaignLevelStarted stores 1 under its key, and
/// HasLevelBeenAlreadyPlayed is true only when the key exists and holds exactly 1. ClearLevelPlayed
/// removes that key together with the player's ANN_KEY and the tutorial-played key.
/// </summary>
public static class GameSavedData
{
    private static readonly string LevelPlayedKey = "GSD_LevelPlayedKey";
    private static readonly int LevelPlayed = 1;

    public static void ClearLevelPlayed()
    {
        StoredData.RemoveKey(PlayerEntity.ANN_KEY);

        StoredData.RemoveKey(LevelPlayedKey);
        StoredData.RemoveKey(TutorialController.TUTORIAL_PLAYED);
    }

    public static bool HasLevelBeenAlreadyPlayed()
    {
        bool hasLevelBeenPlayed = false;
        if (StoredData.HasKey(GameSavedData.LevelPlayedKey)) {
            int levelPlayedFlag = StoredData.LoadIntValue(GameSavedData.LevelPlayedKey);
            if (GameSavedData.LevelPlayed == levelPlayedFlag) {
                hasLevelBeenPlayed = true;
            }
        }
        return hasLevelBeenPlayed;
    }

    public static void NotifyCampaignLevelStarted()
    {
        if (StoredData.HasKey(GameSavedData.LevelPlayedKey)) {
            StoredData.SaveIntValue(GameSavedData.LevelPlayedKey, LevelPlayed);
        } else {
            StoredData.SaveIntValue(GameSavedData.LevelPlayedKey, LevelPlayed);
        }
    }
}
