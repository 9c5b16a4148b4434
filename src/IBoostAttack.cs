/*
 * Adjusts a hit point amount in place through its ref parameter.
 */
using UnityEngine;

public interface IBoostAttack {
	
	void ApplyHPBonus(ref float _hpPoints);
}
