/*
 * On click, switches to the language at the configured index if it lies inside the language list,
 * then reloads the main menu; the default of -1 does nothing.
 */
using UnityEngine;

public class ChangeLanguageOnClick : MonoBehaviour
{
    [SerializeField]
    private int languageIndex = -1;
    
    private void OnClick()
    {
        if( this.languageIndex < 0 || this.languageIndex >= LanguageManager.Instance.getLanguages().Length )
            return;

        LanguageManager.Instance.changeLanguage( this.languageIndex );
        GameMaster.Instance.LoadMainMenu();
    }
}
