using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Outlines units for the player's choices through BattleMarkSettings: foes to attack, units a
/// special attack or an effect can reach. The unit whose turn it is keeps its ally outline.
/// </summary>
public class EntityMarksController : MonoBehaviour
{
	private static EntityMarksController _instance;
	public static EntityMarksController Instance { get { return _instance; } }

	private void Awake()
	{
		_instance = this;
	}

	public void hideAllUnitsMarks()
	{
		BoardEntity currentUnit = BattleMaster.Instance.UnitsController.getCurrentUnit();
		foreach (BoardEntity unit in BattleMaster.Instance.UnitsController.getAllUnits())
		{
			if (unit != currentUnit)
			{
				BattleMarkSettings.Instance.ClearMark(unit.gameObject);
			}
		}
	}

	public void markSpecials(List<BoardEntity> _units)
	{
		foreach (BoardEntity unit in _units)
		{
			BattleMarkSettings.Instance.MarkAsSpecial(unit.gameObject);
		}
	}

	public void markFoes(List<BoardEntity> _units)
	{
		foreach (BoardEntity unit in _units)
		{
			BattleMarkSettings.Instance.MarkAsFoe(unit.gameObject);
		}
	}

	public void markEntity(BoardEntity _unit)
	{
		BattleMarkSettings.Instance.MarkAsAlly(_unit.gameObject);
	}

	/// <summary>
	/// Units on the caster's side get the ally outline, the others the foe outline.
	/// </summary>
	public void markAllUnitsValidForEffect(EntityEffect _effect)
	{
		BoardEntity caster = BattleMaster.Instance.UnitsController.getCurrentUnit();
		foreach (BoardEntity unit in _effect.getAllPossibleUnitsToAffect(caster))
		{
			if (unit.isPlayerSide() == caster.isPlayerSide())
			{
				BattleMarkSettings.Instance.MarkAsAlly(unit.gameObject);
			}
			else
			{
				BattleMarkSettings.Instance.MarkAsFoe(unit.gameObject);
			}
		}
	}
}
