/*
 * Extends a unit's fight stats with mage values: mana with a cap, spellpower, bonuses the mage
 * grants to its units, a stack limit and extra effect turns. The copy constructor takes the cap
 * from the copied mana. The MP setter clamps each write to the range 0..MPMax and raises
 * OnMpChanged with the new value and the cap. Spellpower bonuses from effects are added and
 * subtracted by matching apply and remove calls.
 */
using System;
using UnityEngine;

    [Serializable]
    public class MageProperties : UnitFightProperties {

		[SerializeField]
		private int mp = 0;
		[SerializeField]
		private float spellpower;
        [SerializeField]
        private float bonusUnitsAttackPoints;
		[SerializeField]
		private float bonusUnitsDefensePoints;
		[SerializeField]
		private int bonusUnitsDexterityPoints = 0;
		[SerializeField]
		private int stackedUnitsMax;
		[SerializeField]
		private int bonusTurnsForEffects = 0;

		/// <summary>
		/// Neither serialized nor copied; it is only set through CastSpeedBonus, which stores half
		/// of the assigned value.
		/// </summary>
		private float castSpeedBonus = 0;
		private int mpMax;

        public MageProperties() {
        
        }

		public MageProperties(MageProperties _properties):base(_properties) {
			this.mp = _properties.mp;
			this.stackedUnitsMax = _properties.stackedUnitsMax;
            this.spellpower = _properties.spellpower;
			this.bonusUnitsAttackPoints = _properties.bonusUnitsAttackPoints;
			this.bonusUnitsDefensePoints = _properties.bonusUnitsDefensePoints;
			this.bonusUnitsDexterityPoints = _properties.bonusUnitsDexterityPoints;
			this.bonusTurnsForEffects = _properties.bonusTurnsForEffects;

			// Starting mana becomes the cap. With the parameterless constructor mpMax stays 0, so
			// MP clamps to 0 until MPMax is set.
			mpMax = mp;
		}

		public event StatChanged OnMpChanged;

		public int MP { 
			get {
				return mp;
			}
			set {
				// With mpMax 10, assigning 14 stores 10 and assigning -3 stores 0; listeners are
				// notified even when the stored value does not change.
				mp = Mathf.Clamp(value, 0, mpMax);
				notifyMpChange();
			}
		}
		public int MPMax {
			get {
				return mpMax;
			}
			set {
				mpMax = value;
			}
		}
		public float CastSpeedBonus {
			get {
                return castSpeedBonus;
			}
			set {
				// Assigning 0.4 makes the getter return 0.2.
				castSpeedBonus = value * 0.5f;
			}
		}

		public int StackedUnitsMax {
			get {
				return stackedUnitsMax;
			}
			set {
				stackedUnitsMax = value;
			}
		}
		public float Spellpower {
			get {
				return spellpower;
			}
			set {
				spellpower = value;
			}
		}
		public float BonusUnitsAttackPoints {
			get {
				return bonusUnitsAttackPoints;
			}
			set {
				bonusUnitsAttackPoints = value;
			}
		}
		public float BonusUnitsDefensePoints {
			get {
				return bonusUnitsDefensePoints;
			}
			set {
				bonusUnitsDefensePoints = value;
			}
		}
		public int BonusUnitsDexterityPoints {
			get {
				return bonusUnitsDexterityPoints;
			}
			set {
				bonusUnitsDexterityPoints = value;
			}
		}
		public int BonusTurnsForEffect {
			get {
				return bonusTurnsForEffects;
			}
			set {
				bonusTurnsForEffects = value;
			}
		}



		public void applyBonusMageProperties(EffectProperties _properties, int _spellpowerMultiplier) {
			spellpower += _properties.MageSpellpowerBonus * _spellpowerMultiplier;
		}
		/// <summary>
		/// This reverses applyBonusMageProperties only when it gets the same effect and the same
		/// multiplier.
		/// </summary>
		public void removeBonusMageProperties(EffectProperties _properties, int _spellpowerMultiplier) {
			spellpower -= _properties.MageSpellpowerBonus * _spellpowerMultiplier;
		}

		void notifyMpChange() {
			if (OnMpChanged != null) {
				OnMpChanged (mp, mpMax);
			}
		}
    }
