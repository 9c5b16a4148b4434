/*
 * Holds animation timing values that Unity serializes from private fields and exposes only through
 * read-only getters, so code outside the class can read these timings but never change them.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimationSetup {
		[SerializeField]
		private float attackAnimHitTime = 0.1f;

		[SerializeField]
		private float _baseIdleMinTime = 10f;

		[SerializeField]
		private float _baseIdleMaxTime = 25f;

		[SerializeField]
		private float _idleTreshold0Time = 5f;

		[SerializeField]
		private float _idleTreshold1Time = 5f;

		public float IdleTreshold0Time {
				get {
						return _idleTreshold0Time;
				}
		}

		public float IdleTreshold1Time {
				get {
						return _idleTreshold1Time;
				}
		}

		/// <summary>
		/// Returns the same value as attackAnimHitTime, under a different name.
		/// </summary>
		public float AttackHitTimeDelay {
				get {
						return attackAnimHitTime;
				}
		}

		public float BaseIdleMinTime {
				get {
						return _baseIdleMinTime;
				}
		}

		public float BaseIdleMaxTime {
				get {
						return _baseIdleMaxTime;
				}
		}
}
