/*
 * A debug button that, on click, applies one configured action to the achievement manager. It
 * either resets all achievements or calls SetStatsValue, AddValueToStats or SetLargerStatsValue
 * for the chosen achievement with reportValue.
 */
using UnityEngine;

public class DebugAchievementScreenButton : MonoBehaviour 
{	
	public enum ActionToTake
	{
		ResetAllAchievements,
		SetValueOnAchievement,
		AddToAchievementValue,
		SetLargerValueOnAchievement
	}

	[SerializeField]
	private ActionToTake actionToTake;

	[SerializeField]
	private AchievementKeys achievement;

	[SerializeField]
	private int reportValue = 1;

	public void OnClick()
	{
		Weldedex.Achievements.AchievementManager achievementManager = Weldedex.Achievements.AchievementManager.Instance;
		// A reset is possible only when the manager implements IResetable. Otherwise this cast
		// gives null and the reset case does nothing.
		Weldedex.Achievements.AchievementManager.IResetable resetableManager = achievementManager as Weldedex.Achievements.AchievementManager.IResetable;

		switch( this.actionToTake )
		{
			case ActionToTake.ResetAllAchievements:
				if( resetableManager != null )
				{
					resetableManager.ResetAchivements();
				}
				break;

			case ActionToTake.SetValueOnAchievement:
				achievementManager.SetStatsValue( this.achievement, this.reportValue );
				break;

			case ActionToTake.AddToAchievementValue:
				achievementManager.AddValueToStats( this.achievement, this.reportValue );
				break;

			case ActionToTake.SetLargerValueOnAchievement:
				achievementManager.SetLargerStatsValue( this.achievement, this.reportValue );
				break;
		}
	}
}
