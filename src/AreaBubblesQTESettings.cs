/*
 * Adds a time limit and two integer counts to the bubble settings.
 */
using UnityEngine;

[System.Serializable]
public class AreaBubblesQTESettings : BubblesQTESettings {

		public float MaximumQteTime = 10.5f;

		public int X = 3;
		public int Y = 3;
	
}
