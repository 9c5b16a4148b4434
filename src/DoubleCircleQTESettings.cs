/*
 * Two sets of size, time-multiplier and centre-size values sharing one effect prefab;
 * CenterSizeOne defaults to zero.
 */
using UnityEngine;
using System;

[Serializable]
public class DoubleCircleQTESettings {
	
		public float SizeDeltaOne = 4f;
		public float TimeMultiplierOne = 3f;
		public float CenterSizeOne;

		public float SizeDeltaTwo = 3f;
		public float TimeMultiplierTwo = 2f;
		public float CenterSizeTwo = 2f;

		public GameObject SpecialParticleEffect;
}
