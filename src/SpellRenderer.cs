/*
 * Shows the player how to draw a spell and then tracks their finger: render lays the gesture
 * template out as world points and runs a coroutine that glides an emitter along them, after which
 * finger input is allowed. While drawing is enabled, finger down, move and up place the emitter
 * under the finger and raise the start, continue and abandon events. The coroutine is started and
 * stopped by name so stopRendering and finger down can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(FingerUpDetector))]
[RequireComponent(typeof(FingerMotionDetector))]
[RequireComponent(typeof(FingerDownDetector))]
/// <summary>
/// SPell renderer.
/// Renders spell for helping user to draw spell gesture.
/// </summary>
public class SpellRenderer : MonoBehaviour
{
	[SerializeField]
	private GameObject spellHelperEmitter;
	[SerializeField]
	private Camera spellRenderingCamera;
	public List <Vector3> nodePoints = new List <Vector3>();

	private float speedOfDrawing;
	private float timeOfDrawing;
	private bool drawingEnabled = false;

	// Spell renderer has three stages
	public event ActionEvent WhenDrawingStarts;
	public event ActionEvent WhenDrawingContinues;
	public event ActionEvent WhenDrawingAbandoned;

	public bool DrawingEnabled { get { return this.drawingEnabled; } set{ this.drawingEnabled = value; if (value == false) this.stopRendering(); } }

	public delegate void ActionEvent();

	/// <summary>
	/// Gets the spell points and renders spell
	/// </summary>
	/// <param name="_gesture">Spell gesture template</param>
	public void render (PointCloudGestureTemplate _gesture)
	{
		// Finger input is ignored until the demonstration finishes and sets this back to true.
		drawingEnabled = false;
		int pointsCount = _gesture.PointCount;
		if (pointsCount < 2)
		{
			Debug.Log("Not enough points to render spell");
			return;
		}

		nodePoints.Clear();
		// Template points are scaled, offset and laid flat on the XZ plane around the parent's
		// position; for example (0.5, -0.2) with scale (2, 2) and offset (1, 0) becomes (2, 0,
		// -0.4) plus the parent position.
		Vector3 startPosition = this.gameObject.transform.parent.transform.position;
		for (int i = 0; i < pointsCount; ++i)
		{
			Vector2 nodePoint = _gesture.GetPosition(i);
			nodePoint.x *= SpellsSettings.Instance.SpellDrawingScale.x;
			nodePoint.y *= SpellsSettings.Instance.SpellDrawingScale.y;

			nodePoint.x += SpellsSettings.Instance.SpellDrawingOffset.x;
			nodePoint.y += SpellsSettings.Instance.SpellDrawingOffset.y;
			nodePoints.Add(new Vector3(nodePoint.x, 0, nodePoint.y) + startPosition);
		}
		StartCoroutine("renderSpellGesture");
	}

	public void stopRendering(float _delay = 0)
	{
		StopCoroutine("renderSpellGesture");
		StartCoroutine(disableSpellEmitter(_delay));
	}


	/// <summary>
	/// Moves spell emitter over points on screen
	/// </summary>
	/// <returns>The spell gesture.</returns>
	IEnumerator renderSpellGesture() 
	{
		Vector3 _targetPosition = nodePoints[0];
		float nodeIdx = 1;
		float timeStart = 0f;

		// The emitter is switched off, moved to the first point and switched back on before the
		// glide starts.
		spellHelperEmitter.SetActive(false);
		spellHelperEmitter.transform.position = nodePoints[0];
		spellHelperEmitter.SetActive(true);
		_targetPosition = nodePoints[(int)nodeIdx]; 
		// Animating emitter while it is not on target position
		while(nodeIdx < nodePoints.Count)
		{
			while((_targetPosition - spellHelperEmitter.transform.position).magnitude > 0.1f)
			{
				// Lerp covers the fraction speedOfDrawing * deltaTime of the remaining distance
				// each frame, so the emitter slows near the point and moves on once within 0.1.
				spellHelperEmitter.transform.position = Vector3.Lerp(spellHelperEmitter.transform.position, _targetPosition, speedOfDrawing*Time.deltaTime);
				yield return null;
			}

			// nodeIdx is a fractional index advanced by time: with 40 points, a drawing time of 2
			// and deltaTime 0.02 it grows by 0.4 per step and is truncated when indexing.
			nodeIdx += nodePoints.Count/SpellsSettings.Instance.SpellDrawingTime*Time.deltaTime;
			timeStart += Time.deltaTime;
			Debug.Log(nodeIdx.ToString() + "   " + timeStart.ToString());


			// Not the best solution. Better to use nodeIdx to time ratio
			if (nodeIdx >= nodePoints.Count - 1)
				break;
			_targetPosition = nodePoints[(int) nodeIdx]; 
			yield return null;
		}

		// Once the path ends the player may draw, and the emitter is hidden half a second later.
		drawingEnabled = true;
		stopRendering(0.5f);
	}

	IEnumerator disableSpellEmitter(float _delay = 0)
	{
		yield return new WaitForSeconds(_delay);
		spellHelperEmitter.SetActive(false);
	}
		
	#region INPUT_PROCESSING

	private void Start()
	{
		speedOfDrawing = SpellsSettings.Instance.spellHelperDrawingSpeed;
		timeOfDrawing = SpellsSettings.Instance.SpellDrawingTime;
		// The serialized reference is replaced by a clone, so every later move or toggle acts on
		// the clone.
		spellHelperEmitter = (GameObject)Instantiate(spellHelperEmitter);
	}

	private void OnFingerDown(FingerDownEvent e)
	{
		if (!drawingEnabled)
			return;
		StopCoroutine("renderSpellGesture");
		Vector3 startPosition = spellRenderingCamera.ScreenToWorldPoint (new Vector3 (e.Finger.Position.x, e.Finger.Position.y, 1));
		spellHelperEmitter.transform.position = startPosition;
		NotifyDrawingStart();
	}
	
	private void OnFingerMove(FingerMotionEvent e)
	{
		if (!drawingEnabled)
			return;
		spellHelperEmitter.SetActive(true);
		Vector3 startPosition = spellRenderingCamera.ScreenToWorldPoint (new Vector3 (e.Finger.Position.x, e.Finger.Position.y, 1));
		spellHelperEmitter.transform.position = startPosition;
		NotifyDrawingContinues();
	}
	private void OnFingerUp(FingerUpEvent e)
	{
		if (!drawingEnabled)
			return;
		stopRendering();
		NotifyDrawingAbandoned();
	}
	#endregion

	#region NOTIFYING_METHODS

	private void NotifyDrawingStart()
	{
		if (WhenDrawingStarts != null)
		{
			WhenDrawingStarts();
		}
	}
	private void NotifyDrawingContinues()
	{
		if (WhenDrawingContinues != null)
		{
			WhenDrawingContinues();
		}
	}
	private void NotifyDrawingAbandoned()
	{
		if (WhenDrawingAbandoned != null)
		{
			WhenDrawingAbandoned();
		}
	}
	#endregion
}
