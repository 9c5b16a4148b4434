/*
 * Holds a spell's MP cost, checked against the budget when effects are picked.
 */
using UnityEngine;

[System.Serializable]
public class SpellProperties 
{
	[SerializeField] private int mpCost;

	public int MPCost{ 
		get{ return this.mpCost;}
	}

}
