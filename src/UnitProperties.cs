/*
 * Collects everything a board unit carries: identity and sprite names, board and fight
 * sub-properties, movement settings, a special-attack description, bonuses from a mage and from
 * QTEs, and the stack of identical units it stands for. HP is kept for the whole stack, and the
 * unit count is derived from it after each HP change, raising OnHpChanged and OnStackChanged. Stat
 * changes from effects and mages come in matched pairs that add and subtract the same amounts.
 * Board moves go through BoardField so occupied nodes follow the unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    [Serializable]
    public class UnitProperties {

        /// <summary>
        /// Set through setOwner; until then, stack notifications are not sent.
        /// </summary>
        private BoardEntity owner;
        [SerializeField]
        private BoardEntityType type;
		/// <summary>
		/// Number of units in the stack. setStackedUnits sets it, and it is recomputed from HP
		/// after each HP change.
		/// </summary>
		private int stackedUnits;

        [SerializeField]
        private int unitValue;
        [SerializeField]
        private string nguiSpriteName;
        [SerializeField]
        private string popupNguiSpriteName;
		/// <summary>
		/// Attack bonus granted by a mage, kept apart from Damage; applyBonusMageProperties
		/// overwrites it rather than adding to it.
		/// </summary>
		private float bonusPoints = 0;

        [SerializeField]
        private int minMageMagicLevelForSpecials = 1;

        [SerializeField]
        [Tooltip("Jezeli typ jednostki jest kluczem do tlumaczen, to pozostaw do pole puste")]
		private string unitNameKey = string.Empty;

		[SerializeField]
		private UnitBoardProperties boardProperties = new UnitBoardProperties();
        [SerializeField]
        private UnitFightProperties fightProperties = new UnitFightProperties();
        [SerializeField]
        private EntityMovementProperties movementProperties = new EntityMovementProperties();

		[SerializeField]
		private SpecialAttackDescription description = new SpecialAttackDescription();

		private List<float> reductions = new List<float>();
		
		/// <summary>
		/// Results of finished QTEs; each is advanced after a turn and dropped once it reports that
		/// it has withdrawn.
		/// </summary>
		private List<IQTEResult> qteBonuses = new List<IQTEResult>();

        private Vector2 turnBeginField = Vector2.zero;

        public UnitProperties() {
        
        }

		public UnitProperties(UnitProperties _copy) {
			this.type = _copy.type;
			this.unitValue = _copy.unitValue;
			this.nguiSpriteName = _copy.nguiSpriteName;
            this.popupNguiSpriteName = _copy.popupNguiSpriteName;

			// Board and fight properties are rebuilt, so the copy's position and HP change on
			// their own. Movement properties and the description are assigned directly. Stack
			// count, QTE bonuses, mage bonus, reductions, owner and turn-begin field start fresh.
			this.boardProperties = new UnitBoardProperties(_copy.boardProperties);

			this.fightProperties = new UnitFightProperties(_copy.fightProperties);
			
			this.movementProperties = _copy.movementProperties;

			this.minMageMagicLevelForSpecials = _copy.minMageMagicLevelForSpecials;

			// Read through the getter, which points the shared description at the source. A later
			// SpecialsDescription read on this object points it back here.
			this.description = _copy.SpecialsDescription;

			this.unitNameKey = _copy.NameKey;
		}

        public event StackChanged OnStackChanged;
        public event HpChanged OnHpChanged;

        public string Name { 
			get {
				return type.ToString();
			}
		}
		/// <summary>
		/// A null or empty unitNameKey falls back to the name of the type enum value.
		/// </summary>
		public string NameKey {
			get {
				string key = unitNameKey;
				if(string.IsNullOrEmpty(key)) {
					key = type.ToString();
				}
				return key;
			}
		}
        
        public BoardEntity Owner {
            get {
                return owner;
            }
        }
        public BoardEntityType Type {
            get {
                return type;
            }
        }
        public int UnitValue {
            get {
                return unitValue;
            }
        }

        public Vector2 TurnBeginField {
            get {
                return turnBeginField;
            }
            private set {
                turnBeginField = value;
            }
        }
        public string NguiSpriteName {
            get {
                return nguiSpriteName;
            }
        }
        public string PopupNguiSpriteName
        {
            get
            {
                return popupNguiSpriteName;
            }
        }

        
        public string PortraitSpriteName {
            get {
				return nguiSpriteName;
            }
        }

        public EntityMovementProperties MovementProperties {
            get {
                return movementProperties;
            }
        }
        public Vector2 BoardSize {
            get {
                return boardProperties.Size;
            }
        }
        public Vector2 BoardPosition {
            get {
				return boardProperties.BoardPosition;
            }
        }
		public Vector2 InitialBoardPosition {
			get {
				return boardProperties.InitialBoardPosition;
			}
		}
        public int MovePoints {
            get {
                return boardProperties.MovePoints;
            }
        }

		public int HP {
			get {
				return fightProperties.HP;
			}
		}
		public int BaseHP
		{
			get
			{
				return fightProperties.BaseUnitHP;
			}
		}
		public float DefensePoints {
			get {
				return fightProperties.DefensePoints;
			}
		}
		public float AttackPoints {
			get {
				return fightProperties.Damage;
			}
		}
		public int DexterityPoints {
			get {
				return fightProperties.DexterityPoints;
			}
		}
		public float LuckPoints {
			get {
				return fightProperties.LuckPoints;
			}
		}
		public int AttackRange {
			get {
				return fightProperties.AttackRange;
			}
		}
		public float BasicBonusPoints {
			get {
				return bonusPoints;
			}
		}
        public List<float> ReductionValues {
            get {
                return reductions;
            }
        }
        public int AttackPointsRequiredForSpecial {
            get {
                return minMageMagicLevelForSpecials;
            }
        }

		public SpecialAttackDescription SpecialsDescription {
			get {
				// The owner is set on every read because the field is not serialized and copies
				// can share the instance; the text methods read the unit name through it.
				description.SetDescriptionOwner(this);
				return description;
			}
		}

		public float GetHPRatio() {
            // Gives the share of HP left in the top unit. With base 10, HP 23 gives 3/10 = 0.3. HP
            // 20 gives remainder 0, which is treated as a full unit, so the result is 1.0.
            float hpForUnit = HP % fightProperties.BaseUnitHP;
            if (hpForUnit == 0) {
                hpForUnit = fightProperties.BaseUnitHP;
            }
            return (float)hpForUnit / (float)fightProperties.BaseUnitHP;
        }

        /// <summary>
        /// Without an argument, the current board position is recorded as the field where the turn
        /// began.
        /// </summary>
        public void SetBeginTurnField(Vector2? _field = null) {
            if (_field == null) {
                TurnBeginField = BoardPosition;
            }
            else {
                TurnBeginField = (Vector2)_field;
            }
        }

		public void setOwner(BoardEntity _owner) {
			owner = _owner;
		}

        public bool IsAttackLevelValidForSpecial() {
            // Compares the player's attack level with the same threshold that
            // AttackPointsRequiredForSpecial exposes; an equal value counts as valid.
            var stats = PlayerData.Instance.Stats;
            var attackLevel = stats.AttackLevel;
            if (attackLevel >= minMageMagicLevelForSpecials) {
                return true;
            }
            return false;
        }


		public void PushQTEBonus(IQTEResult _result) {
			qteBonuses.Add(_result);
		}

		public void UpdateQTEBonuses() {
			for (int i = 0; i < qteBonuses.Count; i++) {
				qteBonuses[i].UpdateAfterTurn();
				// Removing at i and stepping back keeps the element that shifts into slot i from
				// being skipped.
				if(qteBonuses[i].HasWithdrawn()) {
					qteBonuses.RemoveAt(i);
					i--;
				}
			}
		}

		public bool IsUnderPanic() {
			foreach (IQTEResult iqteR in qteBonuses) {
				if(iqteR is ITurnAction) {
					if((iqteR as ITurnAction).TurnDescription is PanicTurnDescription) {
						return true;
					}
				}
			}
			return false;
		}


		public void RemovePanic() {
			// Removes every QTE result whose turn action carries a PanicTurnDescription, not only
			// the first one.
			for (int i = 0; i < qteBonuses.Count; i++) {
				if(qteBonuses[i] is ITurnAction) {
					if((qteBonuses[i] as ITurnAction).TurnDescription is PanicTurnDescription) {
						qteBonuses.RemoveAt(i);
						i--;
					}
				}
			}
		}

		public List<ITurnAction> GetQTETurnActions() {
			var list = new List<ITurnAction>();
			for (int i = 0; i < qteBonuses.Count; i++) {
				if(qteBonuses[i] is ITurnAction) {
					list.Add(qteBonuses[i] as ITurnAction);
				}
			}
			return list;
		}

		public List<IBoostAttack> GetQTEAttackBoosts() {
			var list = new List<IBoostAttack>();
			for (int i = 0; i < qteBonuses.Count; i++) {
				if(qteBonuses[i] is IBoostAttack) {
					list.Add(qteBonuses[i] as IBoostAttack);
				}
			}
			return list;
		}

        public void setBoardPosition(Vector2 _newPosition) {
            boardProperties.BoardPosition = _newPosition;
        }

        public void updateBoardPosition(Vector2 _newPosition) {
            // The old nodes are released before the position is overwritten, since the release
            // needs the old coordinates. setBoardPosition, by contrast, changes the stored value
            // without touching BoardField.
            BoardField.Instance.ReleaseNodes(boardProperties.BoardPosition, boardProperties.Size, true);
            boardProperties.BoardPosition = _newPosition;
            BoardField.Instance.SetNodes(boardProperties.BoardPosition, boardProperties.Size, BoardNodeState.UNIT,
                                         true);
        }

        public int getCurrentStackedUnits() {
            return stackedUnits;
        }

        public void changeHP(int _deltaPoints) {
			// The cap uses the current stack count, so healing cannot bring back lost units: with
			// base 10 and 2 units, HP stops at 20.
			fightProperties.HP = Mathf.Clamp(fightProperties.HP + _deltaPoints, 0, fightProperties.BaseUnitHP * stackedUnits);
			if(OnHpChanged != null) {
				OnHpChanged(owner);
			}
            // A change in HP can alter the stack size, so the count is recomputed after every
            // change.
            updateStackedUnits();
        }

		public void restoreHpAndUnits(int _hp, int _maxUnits) {
			// Unlike changeHP, the cap comes from _maxUnits, so units can come back. Base 10, HP
			// 15 and +12 with a maximum of 3 give HP 27, and updateStackedUnits then sets 3 units.
			fightProperties.HP = Mathf.Clamp(fightProperties.HP + _hp, 0, fightProperties.BaseUnitHP * _maxUnits);
			if(OnHpChanged != null) {
				OnHpChanged(owner);
			}
			updateStackedUnits();
		}
        public void setFightProperties(UnitFightProperties _fightProperties) {
            fightProperties = _fightProperties;
        }

        public void changeDefensePoints(int _deltaPoints) {
			fightProperties.DefensePoints += _deltaPoints;

        }
        public void changeAttackPoints(int _deltaPoints) {
			fightProperties.Damage += _deltaPoints;

        }
        public void changeDexterityPoints(int _deltaPoints) {
			fightProperties.DexterityPoints += _deltaPoints;

        }
        public void changeLuckPoints(int _deltaPoints) {
			fightProperties.LuckPoints += _deltaPoints;

        }
		public void changeAttackRange(int _deltaPoints) {
			fightProperties.AttackRange += _deltaPoints;

		}
		
		public void changeMovePoints(int _deltaChange) {
			boardProperties.MovePoints += _deltaChange;
		}
		
		
		public void applyBonusMageProperties(MageProperties _properties) {
			// Defense and dexterity go straight into the fight stats, while the attack bonus is
			// kept in bonusPoints; both apply and remove clear the reductions.
			fightProperties.DefensePoints += _properties.BonusUnitsDefensePoints;
			fightProperties.DexterityPoints += _properties.BonusUnitsDexterityPoints;
			reductions.Clear();
			bonusPoints = _properties.BonusUnitsAttackPoints;
		}
		public void removeBonusMageProperties(MageProperties _properties) {
			fightProperties.DefensePoints -= _properties.BonusUnitsDefensePoints;
			fightProperties.DexterityPoints -= _properties.BonusUnitsDexterityPoints;
			reductions.Clear();
			bonusPoints = 0;
		}
		
		
		public void applyPropertiesFromEffect(EffectProperties _properties, int _spellpower = 1) {
			// Each bonus is multiplied by _spellpower, so removePropertiesFromEffect needs the
			// same effect and the same value to restore the stats exactly.
			boardProperties.MovePoints += _properties.BonusMovePoints * _spellpower;
			fightProperties.Damage += _properties.BonusAttackPoints * _spellpower;
			fightProperties.AttackRange += _properties.BonusAttackRange * _spellpower;
			fightProperties.DefensePoints += _properties.BonusDefensePoints * _spellpower;
			fightProperties.DexterityPoints += _properties.BonusDexterityPoints * _spellpower;
			fightProperties.LuckPoints += _properties.BonusLuckPoints * _spellpower;
		}

		public void removePropertiesFromEffect(EffectProperties _properties, int _spellpower = 1) {
			boardProperties.MovePoints -= _properties.BonusMovePoints * _spellpower;
			fightProperties.Damage -= _properties.BonusAttackPoints * _spellpower;
			fightProperties.AttackRange -= _properties.BonusAttackRange * _spellpower;
			fightProperties.DefensePoints -= _properties.BonusDefensePoints * _spellpower;
			fightProperties.DexterityPoints -= _properties.BonusDexterityPoints * _spellpower;
			fightProperties.LuckPoints -= _properties.BonusLuckPoints * _spellpower;
		}
        
        public void setStackedUnits(int _stacked) {
            // Order matters: setStackedProperties records the current HP as the per-unit base
            // before multiplying it. HP 10 with 3 units becomes 30, with base 10.
            stackedUnits = _stacked;
            setStackedProperties();

			notifyStackChange();
        }

        public override string ToString() {
            return string.Format(
                "[UnitProperties: Name={0}, MovementProperties={1}, BoardSize={2}, BoardPosition={3}, MovePoints={4}, HP={5}, DefensePoints={6}, AttackPoints={7}, DexterityPoints={8}, LuckPoints={9}, AttackRange={10}]",
                Name, MovementProperties, BoardSize, BoardPosition, MovePoints, HP, DefensePoints, AttackPoints, DexterityPoints, LuckPoints, AttackRange);
        }
        void updateStackedUnits() {
            // Rounds HP up to whole units. With base 10, HP 23 gives 22/10 + 1 = 3, and HP 20
            // gives 19/10 + 1 = 2. HP 0 gives 1 here because integer division truncates toward
            // zero, so notifyStackChange reports 0 through its own check.
            int newStacked = (fightProperties.HP - 1) / fightProperties.BaseUnitHP + 1;
            
            if (newStacked != stackedUnits) {
                stackedUnits = newStacked;
            }

			notifyStackChange();          
        }

        void setStackedProperties() {

            fightProperties.setBaseValues();
            
            // The HP setter raises OnHpChanged with the stack total measured against the per-unit
            // base.
            fightProperties.HP *= stackedUnits;
        }

        void notifyStackChange() {
            if (owner != null) {
                if (OnStackChanged != null) {
					// A unit with no HP is reported as 0 units, whatever stackedUnits holds.
					if(fightProperties.HP <= 0) {
						OnStackChanged(owner, 0);
					}
					else {
						OnStackChanged(owner, stackedUnits);
					}
				}
			}
		}

		[Serializable]
		public class SpecialAttackDescription {

			[NonSerialized]
			private UnitProperties owner;

			/// <summary>
			/// A battle message key is this prefix plus the unit type name, e.g. the crossbowman's
			/// key ends in Crossbowman.
			/// </summary>
			private static readonly string battleMessageBaseTextKey = "SpecialAttack_BattleMessage_";
			private static readonly string showDescriptionTextKey = "SpecialAttack_ShowDesc";
			
			[SerializeField]
			private UIAtlas customPortraitAtlasIfNeeded;

			[SerializeField]
			private string youHaveUnlockedTextKey = "You Have Unlocked Special Attack Key";
			[SerializeField]
			private string attackDescriptionTextKey = "Special Attack Description Key";


			public string YouHaveUnlockedTextKey {
				get {
          		    return youHaveUnlockedTextKey; 
          		}
          		set {
              		youHaveUnlockedTextKey = value;
          		}
			}	
			public string AttackDescriptionTextKey {
				get {
          		    return attackDescriptionTextKey; 
          		}
          		set {
              		attackDescriptionTextKey = value;
          		}
			}				
			public UIAtlas CustomPortraitAtlasIfNeeded {
				get {
          		    return customPortraitAtlasIfNeeded; 
          		}
          		set {
              		customPortraitAtlasIfNeeded = value;
          		}
			}


			/// <summary>
			/// The localized unit name fills {0} of the localized unlock text. This needs the
			/// owner, which SpecialsDescription sets on each read.
			/// </summary>
			public string getLocalizedUnlockText() {
				string baseText = LanguageManager.Instance.getValue (youHaveUnlockedTextKey);
				string unitName = LanguageManager.Instance.getValue (owner.Name);

				string finalText = string.Format(baseText, unitName);
				return finalText;
			}

			public string getLocalizedDescriptionText() {
				return LanguageManager.Instance.getValue(attackDescriptionTextKey);
			}

			public string getLocalizedShowDescriptionText() {
				string baseText = LanguageManager.Instance.getValue (showDescriptionTextKey);
				string unitName = LanguageManager.Instance.getValue (owner.Name);

				string finalText = string.Format(baseText, unitName);
				return finalText;
			}

			public UIAtlas getCustomPortraitAtlas() {
				return customPortraitAtlasIfNeeded;
			}

			public string getLocalizedBattleMessage() {
				// Keyed by unit type, so every unit of one type shares the same battle message;
				// the crossbowman special formats its percent into it.
				string battleMessageKey = battleMessageBaseTextKey + owner.Name;
				string battleMessage = LanguageManager.Instance.getValue(battleMessageKey);

				return battleMessage;
			}

			public void SetDescriptionOwner(UnitProperties newOwner) {
				owner = newOwner;
			}
		}

		public delegate void HpChanged(BoardEntity _owner);
		public delegate void StackChanged(BoardEntity _owner, int _stackValue);
    }
