/*
 * Registers itself as the shared binding on Awake and reports no ignored achievements.
 */
using UnityEngine;

public class GameCenterAchievementKeyBindings : AchievementKeysBindings {
	
	void Awake () 
	{
		Instance = this;
	}
	
	readonly AchievementKeys[] achievementsIgnored =  new AchievementKeys[]{};
	
	public override AchievementKeys[] AchievementsIgnored { 
		get {
			return achievementsIgnored;
		}	
	}
}
