// Stand-in for FingerGestures' GestureRecognizer (base of the recognizers: polls the fingers each frame, sends its gesture by SendMessage).
using System.Collections.Generic;
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
	/// <summary>EndOfTouchSequence: after a gesture ends (or Reset), nothing new starts until every finger is up.</summary>
	public GestureResetMode ResetMode = GestureResetMode.Default;
	/// <summary>Object that receives the messages; null means this recognizer's own GameObject.</summary>
	public GameObject EventMessageTarget;

	private bool waitForRelease;

	/// <summary>Drops any gesture in progress; nothing new starts until every finger is up.</summary>
	public virtual void Reset()
	{
		waitForRelease = true;
		ClearGesture();
	}

	protected void Update()
	{
		List<FingerGestures.Finger> down = FingerGestures.Touches;
		if (waitForRelease)
		{
			if (down.Count > 0)
				return;
			waitForRelease = false;
		}
		ProcessFrame(down);
	}

	private void OnDisable()
	{
		Reset();
	}

	/// <summary>Called once a frame with the fingers down now (some may have just been lifted: see Finger.JustUp).</summary>
	protected abstract void ProcessFrame(List<FingerGestures.Finger> down);

	/// <summary>Forgets the gesture in progress without sending anything.</summary>
	protected abstract void ClearGesture();

	/// <summary>Call when a gesture has ended or failed.</summary>
	protected void GestureFinished()
	{
		if (ResetMode == GestureResetMode.EndOfTouchSequence)
			waitForRelease = true;
	}

	protected void Send(string message, Gesture gesture)
	{
		gesture.Recognizer = this;
		GameObject target = EventMessageTarget != null ? EventMessageTarget : gameObject;
		target.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
	}
}
