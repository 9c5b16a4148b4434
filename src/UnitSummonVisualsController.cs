using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On a mage: brings its hidden units onto the board when the battle starts. BattleMaster waits
/// EstimateAnimationTime before going on.
/// </summary>
public class UnitSummonVisualsController : MonoBehaviour
{
	[SerializeField]
	private float animationTime = 1f;

	public float EstimateAnimationTime
	{
		get { return animationTime; }
	}

	public void Summon(List<BoardEntity> _units)
	{
		foreach (BoardEntity unit in _units)
		{
			unit.gameObject.SetActive(true);
		}
	}
}
