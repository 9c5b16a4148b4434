using System;
using UnityEngine;

/// <summary>
/// Holds spells which can be cast by user
/// </summary>
[Serializable]
public class SpellsDatabase : ObjectsDatabase <Spell>
{
	public SpellsDatabase()
	{
	}
}
