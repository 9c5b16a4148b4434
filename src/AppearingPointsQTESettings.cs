/*
 * Plain serializable data: a particle effect prefab, a delay and a count.
 */
using UnityEngine;
using System;

[Serializable]
public class AppearingPointsQTESettings {

		public GameObject PanicParticleEffect;

		public float TimeDelayBetweenShowingNextPoint = 1.5f;

		public int BackItemToDelete = 3;

}
