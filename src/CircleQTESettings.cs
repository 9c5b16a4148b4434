/*
 * Serializable size, timing and centre-size values plus an effect prefab; CenterSize defaults to
 * zero.
 */
using UnityEngine;
using System;

[Serializable]
public class CircleQTESettings {
	
		public float SizeDelta = 4f;
		public float TimeMultiplier = 3f;
		public GameObject SpecialParticleEffect;
		public float CenterSize;
}
