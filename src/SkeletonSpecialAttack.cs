/*
 * Implements a special attack that hides the board, starts a scrape QTE and, on success, spawns a
 * player-owned undead unit near the owner. BeginSpecial marks the special active and used, then
 * CreateQTE subscribes HandleFinishQTE to the QTE's finish event. Action B terminates a running
 * QTE or, when none exists, cancels and schedules a delayed skip. HandleFinishQTE sizes the new
 * stack from the owner's stack, picks a placement node and schedules a skip on both outcomes, with
 * a delay that depends on success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkeletonSpecialAttack  : IEntitySpecialAttack {

		private bool inSpecial;

		/// <summary>
		/// Within this class, only ever set to true; CancelSpecial does not clear it.
		/// </summary>
		private bool specialUsed;

		/// <summary>
		/// Non-null only between CreateQTE and HandleFinishQTE; ProcessAction uses it to decide
		/// between terminating and cancelling.
		/// </summary>
		private ScrapeSymbolQTE qte;
		
		private BoardEntity owner;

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

				// Paths stay disabled until CancelSpecial, which in this class runs on action B
				// without a QTE or at turn end.
				BoardField.Instance.DisablePaths = true;
				BoardField.Instance.HideWholeField();

				inSpecial = true;
				specialUsed = true;
				
				owner = _owner;
				
				CreateQTE();
		}

		public void CancelSpecial() {
			
				BoardField.Instance.DisablePaths = false;
				
				inSpecial = false;
		}
		
		public void TurnBegin() {
		}
		
		public void TurnEnd() {
		
				CancelSpecial ();
		}
		
		public bool ProcessTileSelection(Vector2 _tile) {

				return true;
		}
		
		public bool ProcessAction(Action _action) {
				
				// With a QTE running, B ends it through Terminate with a false result instead of
				// cancelling here.
				if (_action == Action.ACTION_B) {

					if (qte != null) {
						qte.Terminate();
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

				return false;
		}
		
		public bool IsActionRequired() {

				return true;
		}
		
		private void CreateQTE() {
		
				GameObject go = new GameObject("QTE");
				qte = go.AddComponent<ScrapeSymbolQTE>();
				qte.OnFinish += HandleFinishQTE;
		}

		private void HandleFinishQTE(IQTEResult _result) {

				// Cleared first so a later action B takes the cancel branch instead of reaching
				// the destroyed QTE.
				qte = null;


				// The result is cast without a type check, so this handler expects a
				// BooleanQTEResult.
				if ((_result as BooleanQTEResult).Result) {



						GameGUIController.Instance.BattleGUI.setMessage(string.Format(owner.Properties.SpecialsDescription.getLocalizedBattleMessage(), LanguageManager.Instance.getValue(owner.Properties.Name)));
					
					owner.GetComponent<BoardEntitySounds> ().PlaySpecialAttackSound ();
					
						// The cast truncates, and the clamp keeps at least one unit: with a
						// multiplier of 0.3, an owner stack of 2 gives 0.6, truncated to 0, then
						// clamped to 1; a stack of 20 gives 6.
						int stack = Mathf.Clamp((int) (owner.Properties.getCurrentStackedUnits() * SpecialsSettings.Instance.SpawnedUndeadStackPercentage), 1, 1000);
						BoardEntity entity = BattleMaster.Instance.UnitsCreator.CreateUnitForPlayer (BoardEntityType.Undead, stack);
			
						entity.BlockSpecial();
			
						List<BoardNode> walkables = BoardField.Instance.GetWalkableArea (owner);
			
						BoardNode newNode = null;
			
						// With at most one walkable node, tries empty nodes around the owner, then
						// around the player mage; otherwise takes the second walkable entry.
						if (walkables.Count <= 1) {
								newNode = BoardField.Instance.TryGetEmptyNodeAround (owner.Properties.BoardPosition);
				
								if (newNode == null) {
										newNode = BoardField.Instance.TryGetEmptyNodeAround (BattleMaster.Instance.UnitsController.getPlayerMage ().Properties.BoardPosition);
								}
				
						} else {
								newNode = walkables [1];
						}
			
						// With no node found, the new unit is destroyed rather than added, so it
						// never joins the player's units.
						if (newNode == null) {
								UnityEngine.Object.Destroy (entity.gameObject);
						} else {
			entity.AnimationController.ForceTransition("Rise");
						entity.setTilePosition (new Vector2 (newNode.X, newNode.Y));
						entity.AddTemporaryEffect (SpecialsSettings.Instance.scrapeQTE.SpecialParticleEffect, 0f);
			
			
			BattleMaster.Instance.UnitsController.addPlayerUnit (entity);
			
			GameGUIController.Instance.BattleGUI.forceUnitStackInfoRefresh();
						}

						// The skip comes after 2 s on success and after 0.5 s on failure.
						BattleMaster.Instance.BattleFSM.selectActionDelayed (Action.SKIP, 2f);
				} else {
						BattleMaster.Instance.BattleFSM.selectActionDelayed (Action.SKIP, 0.5f);
			
				}

				// Runs after both outcomes, not only on a successful spawn.
				SpecialAttackAchievements.Instance.Update(BoardEntityType.Undead);
		}

}
