/*
 * Holds the serialized cast of one dialogue and answers lookups by list index or object name. A
 * character counts as the player mage when its object name contains "PlayerMage". When there is no
 * mage, the character at rightCharacterIfNotMage stands in for it. It also forwards setup and
 * teardown of each character's dialogue model.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogueCharacters {


    [SerializeField]
    private int rightCharacterIfNotMage;

    [SerializeField]
	private List<DialogueCharacterData> characters = new List<DialogueCharacterData>();

	/// <summary>
	/// Starts true and is cleared only by getRightCharacter when no mage is found; nothing here
	/// sets it back to true.
	/// </summary>
	private bool containsMage = true;

	#region Properties
	public List<DialogueCharacterData> CharactersData{
        get { return characters; }
    }

	public int RightCharacterIndex{
        get { return rightCharacterIfNotMage; }
        set { rightCharacterIfNotMage = value; }
    }

    public bool ContainsMage{
        get { return containsMage; }
    }
	#endregion

	#region PublicMethods
	public void setupDialogueCharacters(Transform lighprobeAnchor){
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].setupDialogueModel(lighprobeAnchor);
        }
    }

    public void destroyDialogueCharacters()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].destroyDialogueModel();
        }
    }
	
	public string[] getCharacterNames(){
		List<string> returnList = new List<string>();
		for(int i=0; i<characters.Count; i++){
			returnList.Add(characters[i].CharacterObjectName);
		}
		return returnList.ToArray();
	}
	
	public bool IsRightCharacter(string name){
		if(name == characters[rightCharacterIfNotMage].CharacterObjectName) return true;
		return false;
	}
	
	public string getCharacterName(int _index){
		if(_index < 0 || _index >= characters.Count){
			return "Name not set";
		}
		return characters[_index].CharacterObjectName;
	}

	/// <summary>
	/// Returns the character's model GameObject, or null for an out-of-range index.
	/// </summary>
	public GameObject getCharacterData(int _index){
        if (_index < 0 || _index >= characters.Count)
        {
            return null;
        }
        return characters[_index].CharacterModel;
    }

    /// <summary>
    /// Returns the first character whose name lacks "PlayerMage", or an empty string when every
    /// name has it or the list is empty.
    /// </summary>
    public string GetNotMageCharacterName()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (!characters[i].CharacterObjectName.Contains("PlayerMage"))
            {
                return characters[i].CharacterObjectName;
            }
        }
        return string.Empty;
    }
	
	public string getPlayerMageName(){
		for(int i=0; i < characters.Count; i++){
			if(characters[i].CharacterObjectName.Contains("PlayerMage")){
				return characters[i].CharacterObjectName;
			}
		}
		return string.Empty;
	}

	public string getRightCharacter(){
        string returnValue = getPlayerMageName();
        if (returnValue.Length == 0)
        {
            containsMage = false;
            returnValue = characters[rightCharacterIfNotMage].CharacterObjectName;
        }
        return returnValue;
	}

	/// <summary>
	/// Exact name match returning the first hit, or null when none matches.
	/// </summary>
	public DialogueCharacterData getCharacterData(string _name){
		for(int i=0; i<characters.Count; i++){
            if (characters[i].CharacterObjectName == _name)
            {
				return characters[i];
			}
		}
		return null;
	}

    #endregion
}
