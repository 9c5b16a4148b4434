/*
 * Stores a unit's combat stats (HP, defense, damage, range, dexterity, luck) plus a snapshot of
 * base HP, attack and defense. setBaseValues fills the snapshot from the current values. Each HP
 * write raises OnHpChanged with the HP and the base HP. The copy constructor copies only the
 * serialized stats, so the snapshot stays at zero until setBaseValues runs.
 */
using System;
using UnityEngine;

    [Serializable]
    public class UnitFightProperties {

        [SerializeField]
		private int hp;
		[SerializeField]
		private float defensePoints;
		[SerializeField]
		private float damage;
		[SerializeField]
		private int attackRange;
		[SerializeField]
		private int dexterityPoints;
		[SerializeField]
		private float luckPoints;

		/// <summary>
		/// Per-unit baseline that UnitProperties reads for stack counts and HP caps; it is not
		/// serialized.
		/// </summary>
		private int baseUnitHp;
		private float baseUnitAttackPoints;
		private float baseUnitDefensePoints;

        public UnitFightProperties() {
        
        }

		public UnitFightProperties(UnitFightProperties _copy) {
			this.hp = _copy.hp;
			this.defensePoints = _copy.defensePoints;
			this.damage = _copy.damage;
			this.attackRange = _copy.attackRange;
			this.dexterityPoints = _copy.dexterityPoints;
			this.luckPoints = _copy.luckPoints;
		}

		public event StatChanged OnHpChanged;

		public int HP {
			get {
				return hp;
			}
			set {
				// No clamping happens here; UnitProperties.changeHP and restoreHpAndUnits clamp
				// before they assign.
				hp = value;
				notifyHpChange();
			}
		}
		public float DefensePoints {
			get {
				return defensePoints;
			}
			set {
				defensePoints = value;
			}
		}
		public float Damage {
			get {
				return damage;
			}
			set {
				damage = value;
			}
		}
		public int DexterityPoints {
			get {
				return dexterityPoints;
			}
			set {
				dexterityPoints = value;
			}
		}
		public float LuckPoints {
			get {
				return luckPoints;
			}
			set {
				luckPoints = value;
			}
		}
		public int AttackRange {
			get {
				return attackRange;
			}
			set {
				attackRange = value;
			}
		}
		public int BaseUnitHP {
			get {
				return baseUnitHp;
			}
			set {
				baseUnitHp = value;
			}
		}
		public float BaseUnitDefensePoints {
			get {
				return baseUnitDefensePoints;
			}
			set {
				baseUnitDefensePoints = value;
			}
		}
		public float BaseUnitAttackPoints {
			get {
				return baseUnitAttackPoints;
			}
			set {
				baseUnitAttackPoints = value;
			}
		}





		/// <summary>
		/// For stacked units this must run before HP is multiplied by the stack count, otherwise
		/// the base would hold the whole stack's HP.
		/// </summary>
		public virtual void setBaseValues() {

			baseUnitHp = hp;
			baseUnitAttackPoints = damage;
			baseUnitDefensePoints = defensePoints;
		}

		void notifyHpChange() {
			if (OnHpChanged != null) {
				OnHpChanged (hp, baseUnitHp);
			}
		}

		/// <summary>
		/// Serves both HP and MP notifications: the current value comes first, then its reference
		/// maximum.
		/// </summary>
		public delegate void StatChanged(int _mp, int _maxMp);
    }
