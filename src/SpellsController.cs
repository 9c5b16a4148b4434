using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Spell flavour of the effects controller; usedEffect holds the spell picked for the current turn
/// and is cleared whenever a cast fails or a preview ends.
/// </summary>
public class SpellsController : EffectsController
{
	[SerializeField]
	private GameObject recognizerObject;							// Holds dollar gesture recognizer
	[SerializeField]
	private SpellRenderer spellRenderer;							// Holds spell renderer

	protected BoardEntity usedEntity;								// Holds entity which will use spell
	protected SpellsDatabase userSpells = new SpellsDatabase();		// Database of spells to select

	private static SpellsController _instance;
	public static SpellsController Instance { get { return _instance; } }

	public SpellRenderer SpellRenderer { get { return spellRenderer; } }
	private SpellGestureSounds spellGestureSounds;

	// Events
	public event Action <Spell> OnSpellCasted;
	public event Action <Spell> OnSpellFailed;

	/// <summary>
	/// Set the spell database
	/// </summary>
	/// <param name="_spells">Spells.</param>
	public void setUserSpells(List <Spell> _spells)
	{
		userSpells.addItems(_spells);
	}

	/// <summary>
	/// Renders spell gesture
	/// </summary>
	/// <param name="_effectName">Effect name.</param>
	public override void selectEffect(string _effectName)
	{
		// The base call fills usedEffect only so the helper can preview its gesture; it is reset
		// right after, so a later processEffect looks the spell up again by name.
		base.selectEffect(_effectName);
		if (usedEffect != null && SpellsSettings.Instance.enableSpellsHelper && spellRenderer != null)
			spellRenderer.render(((Spell)usedEffect).SpellData.Gesture);
		usedEffect = null;
	}
		
	/// <summary>
	/// Activates unit and checks if it has enough mana to cast
	/// </summary>
	/// <param name="_spellName">Spell name.</param>
	public override void processEffect(string _spellName)
	{
		// A direct cast, so the current unit must be a Mage; a null unit means no turn is active
		// and nothing happens.
		Mage selectedEntity = (Mage)BattleMaster.Instance.UnitsController.getCurrentUnit();
		if (selectedEntity == null)
			return;
		
		MageProperties myProperties = selectedEntity.MageProperties;
		if (usedEffect == null)
		{
			usedEffect = getUserEffect(_spellName);
			if (usedEffect == null)
				return;
		}
		
		// Mana is checked before any target check, so a spell that is both too dear and without
		// target reports NoMana.
		if (myProperties.MP < ((Spell)usedEffect).SpellProperties.MPCost)
		{
			GameGUIController.Instance.BattleGUI.messageSpellFailed((Spell)usedEffect, SpellcastInfoController.SpellcastInfoType.NoMana);
			NotifySpellFailed((Spell)usedEffect);
			// Each failure path reports, notifies listeners, skips the turn after 2 seconds and
			// clears usedEffect, so the next gesture starts fresh.
			BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2.0f);
			usedEffect = null;
			return;
		}

		Spell s = usedEffect as Spell;
		
		// A spell aimed at others fails when the only enemy unit left is the enemy mage.
		if (!s.Properties.isSelfTargeted() && !s.Properties.isForMage())
		{
			List <BoardEntity> enemyUnits = BattleMaster.Instance.UnitsController.getEnemyUnits();
			if (enemyUnits.Count == 1 && enemyUnits[0].isEnemyUnitMage())
			{
				GameGUIController.Instance.BattleGUI.messageSpellFailed(s, SpellcastInfoController.SpellcastInfoType.NoTarget);
				NotifySpellFailed(s);
				BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2.0f);
				usedEffect = null;
				return;
			}
		}

		// A self-targeted spell not meant for the mage fails when the player's only unit is the
		// player.
		if (s.Properties.isSelfTargeted() && !s.Properties.isForMage())
		{
			List <BoardEntity> playerUnits = BattleMaster.Instance.UnitsController.getPlayerUnits();
			if (playerUnits.Count == 1 && playerUnits[0].IsPlayer())
			{
				GameGUIController.Instance.BattleGUI.messageSpellFailed(s, SpellcastInfoController.SpellcastInfoType.NoTarget);
				NotifySpellFailed(s);
				BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2.0f);
				usedEffect = null;
				return;
			}
		}

		// Set before the base call so the cast can use the turn speed bonus.
		myProperties.CastSpeedBonus = GameGUIController.Instance.BattleGUI.GetTurnSpeedPercentage();

		// The base call may clear usedEffect; MP is taken and success reported only when it is
		// still set afterwards.
		base.processEffect(_spellName);
		if (usedEffect != null)
		{
			this.spellRenderer.stopRendering();
			this.spellRenderer.DrawingEnabled = false;
			this.recognizerObject.SetActive(false);
			NotifySpellCasted(s);
			myProperties.MP -= s.SpellProperties.MPCost;
			GameGUIController.Instance.BattleGUI.messageSpellSucceeded(s);

			if (BattleMaster.Instance.UnitsController.getCurrentUnit().IsPlayer())
			{
				// Achievements are counted only for the player's casts, not the enemy mage's.
				SpellAchievements.Instance.Update(_spellName, PlayerData.Instance.Stats.CurrentCharacter);
			}
		}
	}

	/// <summary>
	/// Scenario 1: activates spell on unit if user selected spell on unit
	/// Scenario 2: wait for user to select field and if it was selected activates spell on that field
	/// </summary>
	/// <param name="_entity">Board unit.</param>
	public override bool processUnit(BoardEntity _entity)
	{
		if (usedEffect == null)
			return false;
		
		usedEntity = _entity;
		
		// if there is combo spell we process unit and wait for processField and then we go to base method
		if (usedEffect as TeleportSpell != null && usedEffect.isEntityValidAsReciver(_entity))
		{
			BattleMaster.Instance.BattleFSM.selectAction(Action.EFFECT_REQUIRE_TILE);
			EntityMarksController.Instance.hideAllUnitsMarks();
			return true;
		}
		else
			return base.processUnit(_entity);
	}

	/// <summary>
	/// Activates spell on field
	/// </summary>
	/// <param name="_boardField">Board field.</param>
	public override void processField(Vector2 _boardField)
	{
		// Only a teleport that already has its unit from processUnit goes on here.
		if (usedEffect == null || usedEntity == null)
			return;
		if (usedEffect as TeleportSpell != null)
		{
			(usedEffect as TeleportSpell).setDestinationField(_boardField);
			StartCoroutine(activateCurrentEffect(usedEntity));
		}
	}

	public override void disable()
	{
		base.disable();
		this.recognizerObject.SetActive(false);
		// Reset drops any half-drawn gesture so it is not recognised when input returns.
		this.recognizerObject.GetComponent<PointCloudRegognizer>().Reset();
		spellRenderer.DrawingEnabled = false;
	}

	public override void enable()
	{
		base.enable();
		recognizerObject.SetActive(true);
		// Ending each gesture on finger up makes every stroke sequence a separate cast attempt.
		recognizerObject.GetComponent<PointCloudRegognizer>().ResetMode = GestureResetMode.EndOfTouchSequence;
		spellRenderer.DrawingEnabled = true;

		// Sounds hook into the renderer and this controller, so the component is added here once
		// if missing.
		spellGestureSounds = this.GetComponent<SpellGestureSounds>();

		if(!spellGestureSounds)
		{
			spellGestureSounds = gameObject.AddComponent<SpellGestureSounds>();
		}

	}

	/// <summary>
	/// Checks if player entity has this spell and returns it
	/// not Player - returns effect from effectsDatabase 
	/// </summary>
	/// <returns>The user effect.</returns>
	/// <param name="_name">Name.</param>
	protected override EntityEffect getUserEffect(string _name)
	{
		// Players may cast only the spells loaded into userSpells; other units draw from the full
		// database.
		if (BattleMaster.Instance.UnitsController.getCurrentUnit().IsPlayer())
			return userSpells.getItem(_name);
		else
			return EffectsDatabase.Instance.getSpell(_name);
	}
	
	private void Awake()
	{
		// Last instance to wake becomes the shared one.
		_instance = this;
	}


	#region Events

	private void NotifySpellCasted(Spell spell)
	{
		if(OnSpellCasted != null)
		{
			OnSpellCasted(spell);
		}
	}

	private void NotifySpellFailed(Spell spell)
	{

		if(OnSpellFailed != null)
		{
			OnSpellFailed(spell);
		}
	}

	#endregion

}
