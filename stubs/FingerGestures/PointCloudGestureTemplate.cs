// Stand-in for FingerGestures' PointCloudGestureTemplate (a drawn shape the point-cloud recognizer matches strokes against).
using System.Collections.Generic;
using UnityEngine;

public class PointCloudGestureTemplate : ScriptableObject
{
	[SerializeField]
	private List<Vector2> positions = new List<Vector2>();
	[SerializeField]
	private List<int> strokeIds = new List<int>();

	public int PointCount { get { return positions.Count; } }

	public Vector2 GetPosition(int index)
	{
		return positions[index];
	}

	public int GetStrokeId(int index)
	{
		return strokeIds[index];
	}

	/// <summary>Adds a point to the shape; points of one stroke are added in drawing order.</summary>
	public void AddPoint(int stroke, Vector2 position)
	{
		positions.Add(position);
		strokeIds.Add(stroke);
	}

	public void AddPoint(int stroke, float x, float y)
	{
		AddPoint(stroke, new Vector2(x, y));
	}
}
