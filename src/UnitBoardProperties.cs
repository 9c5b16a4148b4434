/*
 * Holds a unit's board footprint, move points and position, and remembers the first position the
 * unit was placed at. A copy carries over both the current and the initial position.
 */
using System;
using UnityEngine;

	[Serializable]
	public class UnitBoardProperties {
        [SerializeField]
		private int movePoints;
		[SerializeField]
		private Vector2 size = new Vector2(1, 1);

		/// <summary>
		/// (-1, -1) means the unit has not been placed yet, and InitialBoardPosition uses this
		/// value as its unset marker.
		/// </summary>
		private Vector2 boardPosition = new Vector2(-1, -1);
		private Vector2 initialBoardPosition = new Vector2(-1, -1);

        public UnitBoardProperties() {
            
        }

		public UnitBoardProperties(UnitBoardProperties _copy) {
            this.size = _copy.size;
			this.movePoints = _copy.movePoints;
			this.boardPosition = _copy.boardPosition;
			this.initialBoardPosition = _copy.initialBoardPosition;
		}

		public Vector2 Size { 
			get {
				return size;
			}
			set {
				size = value;
			}
		}
		public int MovePoints {
			get {
				return movePoints;
			}
			set {
				movePoints = value;
				
			}
		}
		public Vector2 BoardPosition {
			get {
				return boardPosition;
			}
			set {
				boardPosition = value;
				InitialBoardPosition = value;
			}
		}

		public Vector2 InitialBoardPosition {
			get {
				return initialBoardPosition;
			}
			private set {
				// Only the first assignment after construction sticks, so later moves through
				// BoardPosition leave the initial position unchanged.
				if(initialBoardPosition.x == -1 && initialBoardPosition.y == -1) {
					initialBoardPosition = value;
				}	
			}
		}


	}
