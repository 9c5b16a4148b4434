/*
 * Tracks whether this object's renderer is seen by any camera, and raises OnVisibilityChanged with
 * the object and its new state whenever Unity reports a change.
 */
using UnityEngine;
using System;

public class VisibilityChangedEventArgs : EventArgs
{
	public GameObject GameObj{ get; set; }
	public bool Visible{ get; set; }
}

public class VisibilityReporter : MonoBehaviour
{
	public event EventHandler<VisibilityChangedEventArgs> OnVisibilityChanged;

	public bool Visible{ get; private set; }

	private void OnBecameVisible()
	{
		Visible = true;
		NotifyVisibilityChange();
	}

	private void OnBecameInvisible()
	{
		Visible = false;
		NotifyVisibilityChange();
	}

	private void NotifyVisibilityChange()
	{
		if(OnVisibilityChanged != null)
			OnVisibilityChanged(this, new VisibilityChangedEventArgs(){ GameObj = gameObject, Visible = Visible });
	}

	private void Start()
	{
		// Sets the starting state without raising the event; with no renderer it stays false.
		if(renderer == null)
		{
			Visible = false;
			return;
		}
		Visible = renderer.isVisible;
	}
}
