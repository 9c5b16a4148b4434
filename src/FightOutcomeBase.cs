using System;
using UnityEngine;

/// <summary>
/// Fight outcome base.
/// Base class for all outcomes which are held by FightOutcomeHolder
/// </summary>
[Serializable]
public class FightOutcomeBase : ScriptableObject 
{
	/// <summary>
	/// Parameter should be overriden with true by all outcomes which needs to be processed after we return from battle (for example dialogues)
	/// </summary>
	/// <value><c>true</c> if wait for returning to world map; otherwise, <c>false</c>.</value>
	public virtual bool WaitForReturningToWorldMap
	{
		get { return false; }
	}

	/// <summary>
	/// If false - outcome is processed even if you lose battle
	/// </summary>
	[SerializeField]
	protected bool processOnlyIfWon = true;
	public bool ProcessOnlyIfWon { get { return processOnlyIfWon; } set { processOnlyIfWon = value; } }

	/// <summary>
	/// Outcome processing logic
	/// </summary>
	/// <param name="battleWon">If set to <c>true</c> battle was won.</param>
	public virtual void ProcessOutcome(bool battleWon)
	{
	}
}
