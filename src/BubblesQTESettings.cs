/*
 * Serializable bubble tunables for count, timing, size, spread ranges and lifetime, with no
 * behaviour of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class BubblesQTESettings {

		public GameObject SpecialParticleEffect;

		public int bubblesToPop = 5;

		public float emitDelay = 1.0f;
		public float bubblesInterval = 0.5f;
		public Vector3 maxSize = new Vector3 (1.5f, 1.5f, 1.5f);
		/// <summary>
		/// Range only limits the inspector slider; code can still assign values outside it.
		/// </summary>
		[Range (0.5f, 2.0f)]
		public float xSpread = 1.5f;
		public Vector2 ySpeed = new Vector2 (0.5f, 2.0f);
		[Range (0.5f, 2.0f)]
		public float zSpread = 1.0f;
	
		public float bubbleLifeTime = 3.0f;
}
