/*
 * Plays the assigned cutscene when the player enters, and by default turns off this component and
 * its collider so it fires only once.
 */
using UnityEngine;

public class CutsceneTrigger : MapTrigger {

	public CutscenePlayer cutsceneToPlay;
	public bool disableTriggerAfter = true;

	protected override void playerEntered(GameObject _player) {
		base.playerEntered(_player);
		cutsceneToPlay.Play();
		if(disableTriggerAfter) {
			enabled = false;
			collider.enabled = false;
		}
	}
}
