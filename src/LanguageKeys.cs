/*
 * Builds localized popup texts. Each method fetches a template from LanguageManager by key and
 * fills its first placeholder with the player's level, the added XP or the gold amount.
 */
using UnityEngine;

public static class LanguageKeys {

    //Pop ups

    public static string POPUP_LevelUp()
    {
        return string.Format(LanguageManager.Instance.getValue("POPUP_LevelUp"), PlayerData.Instance.Stats.Level);
    }

    public static string POPUP_AddXP(int xpToAdd)
    {
        return string.Format(LanguageManager.Instance.getValue("POPUP_AddXP"), xpToAdd);
    }

    public static string POPUP_AddGold(int ammount)
    {
        return string.Format(LanguageManager.Instance.getValue("POPUP_AddGold"), ammount);
    }
}
