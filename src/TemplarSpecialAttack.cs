/*
 * Implements a charge special. BeginSpecial shows charge paths in four directions from the owner
 * and waits for a tile; a tile on those paths fixes the direction and starts a connect-points QTE.
 * The QTE's integer result sets the charge length, and HandleFinishQTE gathers the enemies on that
 * path, computes their boosted hits and cuts the path at the first enemy that would survive. The
 * owner then moves to the path's last node, or attacks in place when no node remains, and
 * PerformDash receives the enemies and their hit values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TemplarSpecialAttack  : IEntitySpecialAttack {

		/// <summary>
		/// Reported through IsFieldRequired; stays true until a valid direction tile is chosen.
		/// </summary>
		private bool waitForField;

		private bool inSpecial;

		private bool specialUsed;

		private int crossLength = 6;

		private ConnectPointsQTE qte;

		/// <summary>
		/// First holds the union of the four shown paths, used to validate tiles; HandleFinishQTE
		/// replaces it with the chosen path and trims it, and its last node is the move target.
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
			
				// Overrides the default of 6 with the configured length on every start.
				crossLength = SpecialsSettings.Instance.TemplarCrossLength;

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
			
				CameraManager.Instance.endActionCamera();
		}

		public void TurnBegin() {
		}

		public void TurnEnd() {
		
				CancelSpecial ();
		}
		
		public bool ProcessTileSelection(Vector2 _tile) {

			BoardNode selected = BoardField.Instance.GetNodeAt ((int)_tile.x, (int)_tile.y);

				// Tiles off the shown cross are ignored, and so are tiles with no derivable
				// direction; in both cases the field stays required.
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

					// A running QTE is ended with ForceEnd; without one, the special is cancelled
					// and a skip is scheduled.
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

				 result = _result as ValueQTEResult;

			// Redraws only the chosen direction, with the QTE's integer value as the length, and
			// replaces the selection area.
			helperArea = BoardField.Instance.ShowChargePathForDirection (chosenDirection, owner, result.IntValue);
				
			GameGUIController.Instance.BattleGUI.disableSkip ();
			
			owner.AddTemporaryEffect (SpecialsSettings.Instance.connectQTE.ParticleEffect);
			
				owner.GetComponent<BoardEntitySounds> ().PlaySpecialAttackSound ();
				
				GameGUIController.Instance.BattleGUI.setMessage(string.Format(owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), LanguageManager.Instance.getValue(owner.Properties.Name)));


				List<BoardEntity> enemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity (owner);

				for (int i = 0; i < enemies.Count; ++i) {

						// Keeps only enemies standing on the new path; the i-- after RemoveAt
						// makes the next element, shifted into slot i, get checked.
						if (!helperArea.Contains (BoardField.Instance.GetNodeAt (enemies [i].Properties.BoardPosition))) {

								enemies.RemoveAt (i);
								i--;
						}
				}

				// With no enemy on the path, the owner moves to its end, if there is one, and a
				// skip is queued to follow the movement.
				if (enemies.Count == 0) {

						if (helperArea.Count > 0) {
								BoardEntityActionPerformer.MoveEntityTo (owner, new Vector2 (helperArea [helperArea.Count - 1].X, helperArea [helperArea.Count - 1].Y));
								ActionsQueuer.Instance.addAction (new WaitForStopMovingAction (owner));
						}

						CancelSpecial ();
						ActionsQueuer.Instance.addAction (new NextStateAfterAction (owner, Action.SKIP));
						
						return;
				}

				// Nearest enemies come first, so the index order below follows the charge outward
				// from the owner.
				enemies.Sort (delegate(BoardEntity e1, BoardEntity e2) {

						return Vector3.Distance (owner.transform.position, e1.transform.position).CompareTo (Vector3.Distance (owner.transform.position, e2.transform.position));
				});


				List<int> hitPoints = new List<int> ();

				foreach (BoardEntity entity in enemies) {

						// Each hit value sits at the same index as its enemy; the cast truncates
						// the multiplied damage.
						hitPoints.Add ((int) (BattleCalculator.GetHitHpForEntity (owner.Properties, entity.Properties) * SpecialsSettings.Instance.TemplarChargeAttackHpMultiplier));
				}


				for (int i = 0; i < enemies.Count; ++i) {

						// The first enemy that would survive stops the charge: every enemy after
						// it is dropped and the path is cut from its node onward. Example: with
						// enemies at path positions 2, 4 and 5 where the second survives, the list
						// keeps the first two and the path ends before position 4.
						if (enemies [i].Properties.HP > hitPoints [i]) {
								BoardNode node = BoardField.Instance.GetNodeAt (enemies [i].Properties.BoardPosition);

								if (i + 1 < enemies.Count) {
										enemies.RemoveRange (i + 1, enemies.Count - (i + 1));
								}

								int nodeIndex = helperArea.IndexOf (node);

								helperArea.RemoveRange (nodeIndex, helperArea.Count - nodeIndex);

						} else {
								BoardNode node = BoardField.Instance.GetNodeAt (enemies [i].Properties.BoardPosition);
								// Enemies that the hit would kill leave their node marked FREE
								// before the owner moves along the path.
								node.NodeState = BoardNodeState.FREE;
						}
				}


				CameraManager.Instance.performActionCamera(owner.gameObject, true);

				// An empty path means the nearest enemy survives on the first node; the owner then
				// attacks in place and the skip waits 3 s.
				if (helperArea.Count > 0) {
						BoardEntityActionPerformer.MoveEntityTo (owner, new Vector2 (helperArea [helperArea.Count - 1].X, helperArea [helperArea.Count - 1].Y));
						ActionsQueuer.Instance.addAction (new WaitForStopMovingAction (owner));
						ActionsQueuer.Instance.addAction (new NextStateAfterAction (owner, Action.SKIP));
				}

				else {
						BattleMaster.Instance.BattleFSM.selectActionDelayed (Action.SKIP, 3f);
						owner.AnimationController.playAnimationOnce(EntityAnimation.ATTACK);
				}

				(owner as Templar).PerformDash(enemies, hitPoints);
					
			// Updated on every finished QTE, including charges that hit nobody.
			SpecialAttackAchievements.Instance.Update(BoardEntityType.Templar);
		}
}
