/*
 * Receives named custom events with an origin point, declares which names it subscribes to, and
 * registers or unregisters itself.
 */
using UnityEngine;

public interface ICustomEventReceiver {
	void CheckForIllegalCustomEvents();
	void ReceiveEvent(string customEventName, Vector3 originPoint);
	bool SubscribesToEvent(string customEventName);
	void RegisterReceiver();
	void UnregisterReceiver();
}
