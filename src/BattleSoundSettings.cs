/*
 * Keeps the resource folder paths for attack, hit, miscellaneous and spell sounds. They are set in
 * the inspector and read through properties of a singleton assigned in Awake.
 */
using UnityEngine;

public class BattleSoundSettings : MonoBehaviour
{

    private static BattleSoundSettings _Instance;

    public static BattleSoundSettings Instance
    {
        get
        {
            return _Instance;
        }
    }

    /// <summary>
    /// Each default path ends with a slash, so a file name can be appended directly.
    /// </summary>
    [SerializeField]
    private string _attackSoundsPath = "Content/Sounds/Attack/";
    [SerializeField]
    private string _hitSoundsPath = "Content/Sounds/Hit/";
    [SerializeField]
    private string _miscSoundsPath = "Content/Sounds/Misc/";
    [SerializeField]
    string _spellSoundsPath = "Content/Sounds/Spells/";

    public string AttackSoundPath
    {
        get { return _attackSoundsPath; }
    }

    public string HitSoundPath
    {
        get { return _hitSoundsPath; }
    }

    public string MiscSoundPath
    {
        get { return _miscSoundsPath; }
    }

    public string SpellSoundPath
    {
        get { return _spellSoundsPath; }
    }

    void Awake()
    {
        _Instance = this;
    }
}
