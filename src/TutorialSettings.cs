/*
 * Scene singleton, assigned in Awake, that exposes read-only inspector values for the tutorial
 * shield: text keys for its header and description, and the icon name and NGUI atlas used to show
 * it. Instance is null until Awake runs.
 */
using UnityEngine;

public class TutorialSettings : MonoBehaviour 
{
	private static TutorialSettings _instance = null;
	public static TutorialSettings Instance { get {return _instance;} }

    public string TutorialShieldHeaderTextKey { get { return tutorialShieldHeaderTextKey; } }
    [SerializeField]
    private string tutorialShieldHeaderTextKey;

    public string TutorialShieldDescriptionKey { get { return tutorialShieldDescriptionKey; } }
    [SerializeField]
    private string tutorialShieldDescriptionKey;

    public string TutorialShieldIconName { get { return tutorialShieldIconName; } }
    [SerializeField]
    private string tutorialShieldIconName;

    public UIAtlas TutorialShieldAtlas { get { return tutorialShieldAtlas; } }
    [SerializeField]
    private UIAtlas tutorialShieldAtlas;

	void Awake() 
	{
		_instance = this;
	}
}
