/*
 * Holds the hero type chosen for a level in the inspector, Paladin by default, and returns it or
 * its enum name as a string.
 */
using UnityEngine;

public class HeroSetupForLevel : MonoBehaviour
{
    [SerializeField]
    private PlayerCharacterType heroType = PlayerCharacterType.Paladin;

    public PlayerCharacterType getCharacterType()
    {
        return heroType;
    }

    public string getCharacterTypeName()
    {
        string retName = heroType.ToString();
        return retName;
    }
}
