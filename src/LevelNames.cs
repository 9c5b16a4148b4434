/*
 * Holds a serialized table of scene identifiers, editable in the inspector, and turns them into
 * scene-name strings. It uses these names to sort a given level name into menu, intro, campaign,
 * per-act or gameplay groups. Each name is the enum value's ToString, so a level name matches only
 * if it equals an enum member's name exactly. The act arrays are converted once and cached. The
 * other lists are rebuilt on every call, and each Is... check compares strings exactly, case
 * included.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelNames
{

	/// <summary>
	/// Has no initializer, so unless it is set in the inspector it holds the AllScenes member whose
	/// value is zero.
	/// </summary>
	[SerializeField]
	AllScenes preloader;
	[SerializeField]
	AllScenes mainMenu = AllScenes.Level_02_MainMenu;
	[SerializeField]
	AllScenes sceneLoader = AllScenes.Level_03_SceneLoader;
	[SerializeField]
	AllScenes intro = AllScenes.Intro;
	[SerializeField]
	AllScenes cutsceneAct1End = AllScenes.act2;
	[SerializeField]
	AllScenes cutsceneAct2End = AllScenes.act3;
	[SerializeField]
	AllScenes prologue = AllScenes.Level_04_Prologue;

	[SerializeField]
	AllScenes[] act1 =  
	{
		AllScenes.Level_05_Act1_chapter_1,
		AllScenes.Level_06_Act1_chapter_2,
		AllScenes.Level_07_Act1_chapter_3 
	};

	[SerializeField]
	AllScenes[] act2 =  {  
		AllScenes.Level_08_Act2_chapter_1,
		AllScenes.Level_09_Act2_chapter_2,
		AllScenes.Level_10_Act2_chapter_3 
	};

	[SerializeField]
	AllScenes[] act3 =  
	{
		AllScenes.Level_11_Act3_chapter_1,
		AllScenes.Level_12_Act3_chapter_2,
		AllScenes.Level_12_Act3_chapter_3 
	};

	[SerializeField]
	AllScenes hotSeat =  AllScenes.TestScene_Multiplayer;


	/// <summary>
	/// Not marked SerializeField, so Unity does not store them. They start null and are filled on
	/// first access by the Act1Names to Act3Names getters.
	/// </summary>
	string[] act1Names;
	string[] act2Names;
	string[] act3Names;
	/// <summary>
	/// Builds the array once, in act1's order. Later edits to act1 are not reflected, because the
	/// cache is never cleared.
	/// </summary>
	string[] Act1Names
	{
		get { 
			if (act1Names == null) {
				act1Names = new string[act1.Length];
				for (int i = 0; i < act1Names.Length; i++) {
					act1Names [i] = act1 [i].ToString ();
				}
			}
			return act1Names;
		}
	}

	string[] Act2Names
	{
		get { 
			if (act2Names == null) {
				act2Names = new string[act2.Length];
				for (int i = 0; i < act2Names.Length; i++) {
					act2Names [i] = act2 [i].ToString ();
				}
			}
			return act2Names;
		}
	}

	string[] Act3Names
	{
		get { 
			if (act3Names == null) {
				act3Names = new string[act3.Length];
				for (int i = 0; i < act3Names.Length; i++) {
					act3Names [i] = act3 [i].ToString ();
				}
			}
			return act3Names;
		}
	}

	public string Preloader { get { return preloader.ToString (); } }

	public string MainMenu { get{ return mainMenu.ToString (); } }

	public string SceneLoader { get{ return sceneLoader.ToString (); } }

	public string Intro{ get{ return intro.ToString (); } }

	public string CutsceneAct1End{ get{ return cutsceneAct1End.ToString (); } }

	public string CutsceneAct2End{ get{ return cutsceneAct2End.ToString (); } }

	public string Prologue{ get{ return prologue.ToString (); } }

	/// <summary>
	/// Returns the cached array itself, so a caller that writes into it changes the names every
	/// later check sees.
	/// </summary>
	public string[] Act1{ get{ return Act1Names; } }

	public string[] Act2{ get{ return Act2Names; } }

	public string[] Act3{ get{ return Act3Names; } }

	public string HotSeat{ get{ return hotSeat.ToString (); } }

	/// <summary>
	/// Order is the prologue, then the act 1, act 2 and act 3 chapters in array order. With the
	/// defaults this gives 1+3+3+3 = 10 names.
	/// </summary>
	public List<string> getAllCampaignLevelNames ()
	{

		List<string> levelNames = new List<string> ();
		levelNames.Add(Prologue);
		for (int i = 0; i < Act1.Length; i++) {
			levelNames.Add (Act1 [i]);
		}

		for (int i = 0; i < Act2.Length; i++) {
			levelNames.Add (Act2 [i]);
		}

		for (int i = 0; i < Act3.Length; i++) {
			levelNames.Add (Act3 [i]);
		}

		return levelNames;
	}

	/// <summary>
	/// Scans a freshly built list. A null target gives false, because string.Equals(null) is false.
	/// </summary>
	public bool IsACampaignLevel (string targetLevelName)
	{
		bool result = false;

		List<string> acampaignLevels = getAllCampaignLevelNames ();
		foreach (string levelname in acampaignLevels) {
			if (levelname.Equals (targetLevelName)) {
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Only the main menu counts as a menu level. The preloader is in none of these lists, so every
	/// Is... check is false for it unless its value equals a listed scene.
	/// </summary>
	public List<string> getAllMenuLevelNames ()
	{
		List<string> levelNames = new List<string> ();
		levelNames.Add (MainMenu);
		return levelNames;
	}

	public bool IsAMenuLevel (string targetLevelName)
	{
		bool result = false;

		List<string> menulevels = getAllMenuLevelNames ();
		foreach (string levelname in menulevels) {
			if (levelname.Equals (targetLevelName)) {
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Groups the intro, the scene loader and both act-ending cutscenes, so IsAIntroLevel is true
	/// for any of these four.
	/// </summary>
	public List<string> getAllIntroLevelNames ()
	{
		List<string> levelNames = new List<string> ();
		levelNames.Add (Intro);
		levelNames.Add (SceneLoader);
		levelNames.Add (CutsceneAct1End);
		levelNames.Add (CutsceneAct2End);
		return levelNames;
	}

	public bool IsAIntroLevel (string targetLevelName)
	{
		bool result = false;

		List<string> levels = getAllIntroLevelNames ();
		foreach (string levelname in levels) {
			if (levelname.Equals (targetLevelName)) {
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Checks the hot-seat scene first, then the campaign list. The prologue name is true through
	/// IsACampaignLevel, while the intro name is false.
	/// </summary>
	public bool IsAGameplayLevel (string loadedLevelName)
	{
		bool result = false;

		if (HotSeat.Equals (loadedLevelName)) {
			result = true;
		}

		if (!result) {
			result = IsACampaignLevel(loadedLevelName);
		}

		return result;
	}

	/// <summary>
	/// Unlike the checks above, these search the cached act arrays directly instead of building a
	/// list.
	/// </summary>
	public bool IsAAct1Level(string targetLevelName){
		foreach (string level in Act1) {
			if(level.Equals(targetLevelName)){
				return true;
			}
		}
		return false;
	}

	public bool IsAAct2Level(string targetLevelName){
		foreach (string level in Act2) {
			if(level.Equals(targetLevelName)){
				return true;
			}
		}
		return false;
	}

	public bool IsAAct3Level(string targetLevelName){
		foreach (string level in Act3) {
			if(level.Equals(targetLevelName)){
				return true;
			}
		}
		return false;
	}
}
