// Stand-in for FingerGestures' FingerEventDetector (base of the per-finger detectors; sends its messages by name).
using UnityEngine;

public abstract class FingerEventDetector : MonoBehaviour
{
	/// <summary>Object that receives the messages; null means this detector's own GameObject.</summary>
	public GameObject MessageTarget;

	protected void Update()
	{
		FingerGestures.UpdateFingers();
		foreach (FingerGestures.Finger finger in FingerGestures.Fingers)
			ProcessFinger(finger);
	}

	protected abstract void ProcessFinger(FingerGestures.Finger finger);

	protected void Send(string message, FingerEvent e)
	{
		GameObject target = MessageTarget != null ? MessageTarget : gameObject;
		target.SendMessage(message, e, SendMessageOptions.DontRequireReceiver);
	}
}
