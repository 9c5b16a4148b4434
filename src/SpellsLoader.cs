using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spells loader. Creates spell components and assigns them to recognizer and spell renderer effects
/// </summary>
public class SpellsLoader : MonoBehaviour
{
	#region STATIC_PARAMETERS

	private static SpellsLoader _instance;

	#endregion

	#region INSPECTOR_PARAMETERS

	/// <summary>
	/// Spells recognizer logic
	/// </summary>
	[SerializeField]
	private PointCloudRegognizer recognizer;

	#endregion

	public static SpellsLoader Instance { get { return _instance; } }

	public void initializeSpells()
	{
		List <Spell> spells = new List <Spell>();
		// Single player loads the player's own spells; hot seat and test games load both mages'
		// spells so either side can draw them.
		if(!GameMaster.Instance.HotSeats && !GameMaster.Instance.TestGame)
			spells = EffectsDatabase.Instance.getSpells(PlayerData.Instance.PlayerSpells);
		else
		{
			spells.AddRange(EffectsDatabase.Instance.getSpells(BattleMaster.Instance.UnitsController.getPlayerMage().Spells));
			// The enemy mage may be missing, so its spells are added only when it exists.
			if(BattleMaster.Instance.UnitsController.getEnemyMage() != null)
				spells.AddRange(EffectsDatabase.Instance.getSpells(BattleMaster.Instance.UnitsController.getEnemyMage().Spells));
		}

		// Both receive the same list, so every recognised gesture also has a spell entry.
		addSpellsToRecognizer(spells);
		addSpellsToSpellsController(spells);
	}

	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Adds spell templates to recognizer
	/// </summary>
	/// <param name="_spells">Spells.</param>
	private void addSpellsToRecognizer(List<Spell> _spells)
	{
		for (int i = 0; i < _spells.Count; i++)
			this.recognizer.AddTemplate(_spells[i].SpellData.Gesture);
	}

	private void addSpellsToSpellsController(List <Spell> _spells)
	{
		SpellsController.Instance.setUserSpells(_spells);
	}
}
