/*
 * Serializable gameplay settings of an effect, such as targeting flags, duration, damage, healing
 * and stat bonuses, that also apply and remove those bonuses on unit and mage properties. Each
 * applyFor/removeFrom pair computes the same spellpower multiplier and passes this object to the
 * target's own apply or remove method. For units whose bonuses are not spellpower dependent, the
 * "drop" flags overwrite the bonus fields with the negated current stat and snapshot the result
 * per unit. removeFrom restores that snapshot first, so apply and remove for one unit must use the
 * same UnitProperties instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EffectProperties : IApplicable<UnitProperties>, IApplicable<MageProperties>, IEffectProperties 
{
	[SerializeField] private bool selfTargeted;
	[SerializeField] private bool affectsSingleUnit;
	[SerializeField] private bool forMage;
	[SerializeField] private bool autoMageEffect;
	[SerializeField] private int turnDuration;
	[SerializeField] private bool turnDurationSpellpowerDependent;

	[SerializeField] private int damagePoints;
	[SerializeField] private int healPoints;
	[SerializeField] private float mageSpellpowerBonus;
	[SerializeField] private float bonusAttackPoints;
	[SerializeField] private bool dropAttackPoints;
	[SerializeField] private int bonusAttackRange;
	[SerializeField] private bool dropsAttackRange;
	[SerializeField] private float bonusDefensePoints;
	[SerializeField] private bool dropDefensePoints;
	[SerializeField] private int bonusDexterityPoints;
	[SerializeField] private bool dropsDexterityPoints;
	[SerializeField] private int bonusLuckPoints;
	[SerializeField] private bool dropLuckPoints;
	[SerializeField] private int bonusMovePoints;
	[SerializeField] private bool dropMovePoints;
	[SerializeField] private Vector2 areaEffect = Vector2.zero;
	[SerializeField] private bool bonusPropertiesSellpowerDependent;
	[SerializeField] private bool validatePossibleUnitsBasedOnCost;
	/// <summary>
	/// Created lazily on the first unit apply that is not spellpower dependent; being
	/// non-serialized, it starts null. Each entry holds move, attack, range, defense, dexterity and
	/// luck in that order, matching the indices read back in removeFrom.
	/// </summary>
	[System.NonSerialized] private Dictionary<UnitProperties, float[]> droppedBonuses;


	public int TurnDuration{ get{ return this.turnDuration;}                                                                                          }
	public int DamagePoints{ get{ return this.damagePoints;}                                 }
	public int HealPoints{ get{ return this.healPoints;}                                     }
	public float MageSpellpowerBonus{ get{ return this.mageSpellpowerBonus;}                                 }
	public float BonusAttackPoints{ get{ return this.bonusAttackPoints;}                                  }
	public int BonusAttackRange{ get{ return this.bonusAttackRange;}                                  }
	public float BonusDefensePoints{ get{ return this.bonusDefensePoints;}                                                         }
	public int BonusDexterityPoints{ get{ return this.bonusDexterityPoints;}                                                            }
	public int BonusLuckPoints{ get{ return this.bonusLuckPoints;}                                 }
	public int BonusMovePoints{ get{ return this.bonusMovePoints;}                                 }
	public Vector2 AreaEffect{ get{ return this.areaEffect;}                   }
	public bool DropAttackPoints{ get{ return this.dropAttackPoints;    }                         }
	public bool DropsAttackRange{ get{ return this.dropsAttackRange;     }                        }
	public bool DropDefensePoints{ get{ return this.dropDefensePoints;     }                        }
	public bool DropsDexterityPoints{ get{ return this.dropsDexterityPoints;       }                      }
	public bool DropLuckPoints{ get{ return this.dropLuckPoints;        }                      }
	public bool DropMovePoints{ get{ return this.dropMovePoints;              }              }
	public bool ValidatePossibleUnitsBasedOnCost{ get{ return this.validatePossibleUnitsBasedOnCost;}     }



	public bool isSelfTargeted(){
		return this.selfTargeted;
	}

	public bool isForSingleUnit(){
		return this.affectsSingleUnit;
	}

	public bool isForMage(){
		return this.forMage;
	}

	public bool isSelfcasting(){
		return this.autoMageEffect;
	}

	public bool areBonusPropertiesSpellpowerDependent(){
		return this.bonusPropertiesSellpowerDependent;
	}

	public bool isTurnDurationSpellpowerDependent(){
		return this.turnDurationSpellpowerDependent;
	}


	/// <summary>
	/// For example, with dropMovePoints set and a unit at 4 move points, bonusMovePoints becomes -4
	/// before the call. The bonus fields are shared by every unit the effect touches, so each
	/// unit's values are snapshotted right after they are computed.
	/// </summary>
	public virtual void applyFor(float _spellpower, UnitProperties _properties){
		int multiplier = 1;
		if(!this.bonusPropertiesSellpowerDependent){
			if(this.dropMovePoints){
				this.bonusMovePoints = -_properties.MovePoints;
			}
			if(this.dropAttackPoints){
				this.bonusAttackPoints = -_properties.AttackPoints;
			}
			if(this.dropsAttackRange){
				this.bonusAttackRange = -_properties.AttackRange;
			}
			if(this.dropDefensePoints){
				this.bonusDefensePoints = -_properties.DefensePoints;
			}
			if(this.dropsDexterityPoints){
				this.bonusDexterityPoints = -_properties.DexterityPoints;
			}
			if(this.dropLuckPoints){
				this.bonusLuckPoints = -(int)_properties.LuckPoints;
			}
			if(this.droppedBonuses == null){
				this.droppedBonuses = new Dictionary<UnitProperties, float[]>();
			}
			this.droppedBonuses[_properties] = new float[]{ this.bonusMovePoints, this.bonusAttackPoints, this.bonusAttackRange, this.bonusDefensePoints, this.bonusDexterityPoints, this.bonusLuckPoints };
		}
		else{
			// The multiplier counts spellpower above 1 in steps of 0.2, clamped to 1..10:
			// spellpower 1 or less gives 1, and spellpower 5 gives 20, clamped to 10.
			multiplier = (int)((_spellpower - 1f) / 0.2f);
			multiplier = Mathf.Clamp(multiplier, 1, 10);
			// This clamp writes back into the serialized field, so the stored move bonus stays
			// within -5..5 for later calls too.
			this.bonusMovePoints = Mathf.Clamp(this.bonusMovePoints, -5, 5);
		}

		_properties.applyPropertiesFromEffect(this, multiplier);
	}

	/// <summary>
	/// Needs the same spellpower as the matching applyFor, so that the multiplier, and with it the
	/// removed amount, matches what was added.
	/// </summary>
	public virtual void removeFrom(float _spellpower, UnitProperties _properties){
		int multiplier = 1;
		if(this.bonusPropertiesSellpowerDependent){
			multiplier = (int)((_spellpower - 1f) / 0.2f);
			multiplier = Mathf.Clamp(multiplier, 1, 10);
		}

		float[] stored;
		// Restores the bonuses computed for this particular unit, because a later applyFor on
		// another unit may have overwritten the shared fields. The entry is then dropped. If no
		// snapshot exists, the current field values are removed as they are.
		if(!this.bonusPropertiesSellpowerDependent && this.droppedBonuses != null && this.droppedBonuses.TryGetValue(_properties, out stored)){
			this.bonusMovePoints = (int)stored[0];
			this.bonusAttackPoints = stored[1];
			this.bonusAttackRange = (int)stored[2];
			this.bonusDefensePoints = stored[3];
			this.bonusDexterityPoints = (int)stored[4];
			this.bonusLuckPoints = (int)stored[5];
			this.droppedBonuses.Remove(_properties);
		}

		_properties.removePropertiesFromEffect(this, multiplier);
	}
	
	/// <summary>
	/// Mage bonuses depend only on the multiplier; the drop flags are not consulted here.
	/// </summary>
	public virtual void applyFor(float _spellpower, MageProperties _properties){
		int multiplier = 1;
		if(this.bonusPropertiesSellpowerDependent){
			multiplier = (int)((_spellpower - 1f) / 0.2f);
			multiplier = Mathf.Clamp(multiplier, 1, 10);
		}
		_properties.applyBonusMageProperties(this, multiplier);
	}
	
	public virtual void removeFrom(float _spellpower, MageProperties _properties){
		int multiplier = 1;
		if(this.bonusPropertiesSellpowerDependent){
			multiplier = (int)((_spellpower - 1f) / 0.2f);
			multiplier = Mathf.Clamp(multiplier, 1, 10);
		}
		_properties.removeBonusMageProperties(this, multiplier);
	}
}
