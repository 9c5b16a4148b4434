/*
 * Reacts to a recognized spell gesture by announcing and casting the spell for whichever side is
 * acting.
 */
using UnityEngine;

public class GesturesHandler : MonoBehaviour 
{
	private static readonly string CastingSpellKey="Spell_BattleMessage_Casting";

	/// <summary>
	/// Here we process spell gestures
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	private void OnCustomGesture(PointCloudGesture gesture)
	{
		// Since && binds tighter than ||, this passes when the current unit is the player and the
		// player mage knows the spell, or is an enemy mage that knows it.
		if(BattleMaster.Instance.UnitsController.getCurrentUnit().IsPlayer() && BattleMaster.Instance.UnitsController.getPlayerMage().Spells.Contains(gesture.RecognizedTemplate.name) 
			|| BattleMaster.Instance.UnitsController.getCurrentUnit().isEnemyUnitMage() && BattleMaster.Instance.UnitsController.getEnemyMage().Spells.Contains(gesture.RecognizedTemplate.name))
		{
			GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue(CastingSpellKey), LanguageManager.Instance.getValue("Spell_Name_"+ gesture.RecognizedTemplate.name)));
			SpellsController.Instance.processEffect(gesture.RecognizedTemplate.name);
		}
	}
}
