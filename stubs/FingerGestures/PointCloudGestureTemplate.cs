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

	public int StrokeCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < strokeIds.Count; i++)
				if (i == 0 || strokeIds[i] != strokeIds[i - 1])
					count++;
			return count;
		}
	}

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

	public void Clear()
	{
		positions.Clear();
		strokeIds.Clear();
	}

	/// <summary>Scales and moves the points into the unit square (corner at 0,0, largest side 1), keeping the aspect.</summary>
	public void Normalize()
	{
		if (positions.Count == 0)
			return;
		Vector2 min = positions[0], max = positions[0];
		foreach (Vector2 p in positions)
		{
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
			max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
		}
		float size = Mathf.Max(max.x - min.x, max.y - min.y);
		if (size <= 0f)
			size = 1f;
		for (int i = 0; i < positions.Count; i++)
			positions[i] = (positions[i] - min) / size;
	}
}
