/*
 * Maps each achievement key to a serialized GUID string through one shared static instance, which
 * a subclass assigns.
 */
using UnityEngine;

public abstract class AchievementKeysBindings : MonoBehaviour{
	protected static AchievementKeysBindings instance;
	
	[SerializeField]
	protected string[] GUIDs = new string[0];
	public static AchievementKeysBindings Instance { 
		get {
			return instance;
		}
		protected set {
			instance = value;
		}
	}
	public string[] AchievementGUIDs {
		get {
			return GUIDs;
		}
	}
	public virtual AchievementKeys[] AchievementsIgnored { 
		get {
			return new AchievementKeys[]{};	
		}	
	}
	public virtual string GetGUID(AchievementKeys key){
		// Indexes by the enum's integer value, so GUIDs must follow AchievementKeys order, and a
		// key past the array's end throws.
		return GUIDs[(int)key];
	}
}
