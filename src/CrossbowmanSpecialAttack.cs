/*
 * Runs the crossbowman's special attack as a small state machine. BeginSpecial hides the field and
 * marks the candidate enemies. ProcessEnemySelection accepts one of them as the target and spawns
 * a bubble-popping QTE at its position. HandleFinishQTE turns the QTE result into a stored attack
 * bonus and then attacks the target. The flags waitForUnit, inSpecial and used carry the phase
 * between these calls, and qte is non-null only while a QTE is running; a SKIP action or the end
 * of the turn ends the special.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;


public class CrossbowmanSpecialAttack : IEntitySpecialAttack
    {
        /// <summary>
        /// True from BeginSpecial until a marked enemy is picked; IsUnitRequired reports it, so the
        /// caller keeps routing enemy clicks here while it is set.
        /// </summary>
        private bool waitForUnit;
        private Crossbowman owner;
        private BoardEntity target;
        private List<BoardEntity> enemies;
		
		private PopBubblesQTE qte;

        private bool inSpecial;
        private bool used;

        
		public bool IsInSpecial() {
			return inSpecial;
		}

		public bool SpecialUsed() {
			return used;
		}

        public bool IsSpecialValid() {
			return true;
        }

        public void BeginSpecial(BoardEntity _owner, List<BoardEntity> targets) {
            waitForUnit = true;
            owner = _owner as Crossbowman;
			// The special is marked used at its start, so it counts as spent even if it is
			// cancelled before a target is chosen.
			used = true;
			inSpecial = true;

			BoardField.Instance.HideWholeField();
			EntityMarksController.Instance.hideAllUnitsMarks();
			enemies = targets;
			EntityMarksController.Instance.markSpecials(enemies);
        }

		public void CancelSpecial() {
			inSpecial = false;
			used = true;
			waitForUnit = false;
			if (qte != null)
			{
				qte.Terminate();
				qte = null;
			}
        }

		public void TurnBegin()
		{
		}

        public void TurnEnd() {
			CancelSpecial();
        }

        public bool ProcessTileSelection(Vector2 _tile) {
            return true;
        }

        public bool ProcessAction(Action _action) {
            if (_action == Action.SKIP) {
				// While a QTE is running, SKIP is passed to the QTE instead of ending the special;
				// without a QTE the special is cancelled and the skip is re-issued to the battle
				// state machine with a delay.
				if (qte != null)
				{
					qte.ForceEnd();
				}
				else
				{
					CancelSpecial();
					BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1);
				}
				
			}

            return true;
        }

        public bool ProcessEnemySelection(BoardEntity _entity) {
            // Clicks on entities outside the marked list, or clicks after a target has been
            // chosen, change nothing but are still reported as handled.
            if (waitForUnit && enemies.Contains(_entity)) {
                target = _entity;
                waitForUnit = false;

				EntityMarksController.Instance.hideAllUnitsMarks();
				EntityMarksController.Instance.markSpecials(new List<BoardEntity>() { target });
				CreateQTE();
            }

            return true;
        }
        
        public bool ProcessPlayerSelection(BoardEntity _entity) {
            return true;
        }

        public bool IsUnitRequired() {
            return waitForUnit;
        }

        public bool IsFieldRequired() {
            return false;
        }

        public bool IsActionRequired() {
            return true;
        }

		void CreateQTE() {
			var QTETimer = new GameObject ("QTE");
			
			qte = QTETimer.AddComponent<PopBubblesQTE> ();
			qte.OnFinish += HandleFinishQTE;

			QTETimer.transform.position = target.transform.position;
		}
		
		void HandleFinishQTE (IQTEResult _result) {
			// The stored bonus is the QTE fraction times the configured multiplier, e.g. 0.8 with
			// a multiplier of 1.5 gives 1.2.
			owner.Properties.PushQTEBonus(new PercentageQTEResult((_result as PercentageQTEResult).Percentage * SpecialsSettings.Instance.CrossbowmanSpecialResultMultiplier, 1));
			
			owner.AddTemporaryEffect(SpecialsSettings.Instance.bubbleQTE.SpecialParticleEffect, 0);
			owner.GetComponent<BoardEntitySounds>().PlaySpecialAttackSound();
			
			EntityMarksController.Instance.hideAllUnitsMarks();

			// Percentage is a fraction, so a result of 0.75 appears as 75 in the formatted battle
			// message.
			float percent = (_result as PercentageQTEResult).Percentage * 100;
			GameGUIController.Instance.BattleGUI.disableSkip();
			GameGUIController.Instance.BattleGUI.setMessage(string.Format(owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), percent));

			BoardEntityActionPerformer.AttackEntity(owner, target);
			
			// Cleared so that a later SKIP goes down the cancel path instead of forwarding to the
			// finished QTE.
			qte = null;

			SpecialAttackAchievements.Instance.Update (BoardEntityType.Crossbowman);
		}

    }
