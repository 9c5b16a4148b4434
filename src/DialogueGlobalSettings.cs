/*
 * Provides dialogue presentation values through a singleton: the writing sound name, the
 * brightness of the speaking and the listening character, and the tempo of the fade when switching
 * between them.
 */
using UnityEngine;

public class DialogueGlobalSettings : MonoBehaviour
{

    private static DialogueGlobalSettings _instance;

    [SoundGroup]
    [SerializeField]
    private string _writingSound;

    /// <summary>
    /// With the defaults, the listener is drawn at 0.6 against the speaker's 1.0.
    /// </summary>
    [SerializeField]
	private float _talkingCharacterBrightness = 1.0f;

    [SerializeField]
    private float _listeningCharacterBrightness = 0.6f;

    [SerializeField]
    private float _switchFadeTempo = 7.5f;

    public static DialogueGlobalSettings Instance
    {
        get
        {
            return _instance;
        }
    }

    public string WritingSound
    {
        get
        {
            return _writingSound;
        }
    }

    public float TalkingCharacterBrightness
    {
        get
        {
            return _talkingCharacterBrightness;
        }
    }

    public float ListeningCharacterBrightness
    {
        get
        {
            return _listeningCharacterBrightness;
        }
    }

    public float SwitchFadeTempo
    {
        get
        {
            return _switchFadeTempo;
        }
    }

    void Awake()
    {
        _instance = this;
    }
}
