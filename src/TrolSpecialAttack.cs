/*
 * Implements a ground-wave special with the same direction-picking flow as the charge attack: four
 * paths of TrollCrossLength are shown, a tile on them fixes the direction, and a connect-points
 * QTE starts. The QTE's integer result is the wave length. A positive value shows the battle
 * message, calls PerformGroundWave with the chosen direction and plays the attack sound, while
 * zero or less only schedules a one-second skip.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrolSpecialAttack : IEntitySpecialAttack {

		private bool waitForField;

		/// <summary>
		/// Stays null until CreateQTE runs, which lets action B tell whether a QTE was started.
		/// </summary>
		private ConnectPointsQTE qte = null;

		private bool inSpecial;

		private bool specialUsed;

		private int crossLength = 4;

		/// <summary>
		/// Holds the nodes of all four shown paths; here it only validates the selected tile.
		/// </summary>
		private List<BoardNode> helperArea = new List<BoardNode>();

		private BoardDirection chosenDirection;
	
		private BoardEntity owner;

		private ValueQTEResult result;

		public bool IsInSpecial() {
				return inSpecial;
		}
	
		public bool SpecialUsed() {
	
				return specialUsed;
		}
	
		public bool IsSpecialValid() {
	
				return true;
		}
	
		public void BeginSpecial(BoardEntity _owner, List<BoardEntity> targets = null) {

				owner = _owner;
				
				inSpecial = true;
				specialUsed = true;

				EntityMarksController.Instance.hideAllUnitsMarks ();
				
				BoardField.Instance.HideWholeField();
				
				// Overrides the default of 4 with the configured length on every start.
				crossLength = SpecialsSettings.Instance.TrollCrossLength;
				
				helperArea.Clear ();
				helperArea.AddRange (BoardField.Instance.ShowChargePathForDirection(BoardDirection.DOWN, owner, crossLength));
				helperArea.AddRange (BoardField.Instance.ShowChargePathForDirection(BoardDirection.UP, owner, crossLength));
				helperArea.AddRange (BoardField.Instance.ShowChargePathForDirection(BoardDirection.LEFT, owner, crossLength));
				helperArea.AddRange (BoardField.Instance.ShowChargePathForDirection(BoardDirection.RIGHT, owner, crossLength));

				waitForField = true;
		}

		public void CancelSpecial() {

				inSpecial = false;
				
				BoardField.Instance.HideWholeField();
				
				CameraManager.Instance.endActionCamera ();
		}

		public void TurnBegin() {
		}

		public void TurnEnd() {

				CancelSpecial ();
		}

		public bool ProcessTileSelection(Vector2 _tile) {

				BoardNode selected = BoardField.Instance.GetNodeAt ((int)_tile.x, (int)_tile.y);
				// Tiles off the shown cross, or with no direction from the owner, leave
				// waitForField true so the selection continues.
				if ( helperArea.Contains (selected) ) {

						BoardDirection? chosenDir = BoardHelper.TryGetDirectionBetweenNodes(owner.Properties.BoardPosition, _tile);

						if (!chosenDir.HasValue) {
								return true;
						}

						chosenDirection = chosenDir.Value;
						
						waitForField = false;
						BoardField.Instance.HideWholeField();
						CreateQTE();
				}
	
	
				return true;
		}

		public bool ProcessAction(Action _action) {

				if (_action == Action.ACTION_B) {

					// B forces a running QTE to end; before a QTE exists, it cancels and schedules
					// a skip.
					if (qte != null) {
						qte.ForceEnd();
					}
					
					else {
						CancelSpecial ();
						BattleMaster.Instance.BattleFSM.selectActionDelayed (Action.SKIP, 1.0f);
					}
				}
	
	
				return true;
		}
	
		public bool ProcessEnemySelection(BoardEntity _entity) {
	
				return true;
		}
	
		public bool ProcessPlayerSelection(BoardEntity _entity) {
	
				return true;
		}
	
		public bool IsUnitRequired() {
	
				return false;
		}
	
		public bool IsFieldRequired() {
	
				return waitForField;
		}
	
		public bool IsActionRequired() {
	
				return true;
		}
	
		private void CreateQTE() {
	
				GameObject go = new GameObject("QTE");
				qte = go.AddComponent<ConnectAppearingPointsQTE>();
				qte.OnFinish += HandleFinishQTE;
		}

		private void HandleFinishQTE(IQTEResult _result) {

				// The result is cast without a type check, so this handler expects a
				// ValueQTEResult.
				int waveLength = (_result as ValueQTEResult).IntValue;

				// A zero or negative length performs no wave and only schedules the skip after one
				// second.
				if (waveLength > 0) {
						

						GameGUIController.Instance.BattleGUI.setMessage(string.Format(owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), LanguageManager.Instance.getValue(owner.Properties.Name)));
						(owner as Troll).PerformGroundWave(chosenDirection, waveLength);
						

						owner.GetComponent<BoardEntitySounds>().PlaySpecialAttackSound();
				} else {
						BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1.0f);
				}
				
				// Updated on both outcomes, including when no wave is performed.
				SpecialAttackAchievements.Instance.Update(BoardEntityType.Troll);
		}

}
