// Stand-in for FingerGestures' point-cloud recognizer (the plug-in's own spelling): matches a finished stroke against its templates, $P-style.
using System.Collections.Generic;
using UnityEngine;

public class PointCloudRegognizer : GestureRecognizer
{
	/// <summary>Points each stroke and template are resampled to before matching.</summary>
	public const int SampleCount = 32;

	/// <summary>Largest cloud distance still taken as a match (shapes scaled to a unit square).</summary>
	public float MaxMatchDistance = 2f;
	/// <summary>Pixels a finger must move before another point of its stroke is kept.</summary>
	public float MinDistanceBetweenSamples = 2f;
	/// <summary>A stroke whose bounding box is smaller than this many pixels is a tap, not a gesture.</summary>
	public float MinGestureSize = 10f;
	public List<PointCloudGestureTemplate> Templates = new List<PointCloudGestureTemplate>();

	private readonly List<Vector2> points = new List<Vector2>();
	private readonly List<int> strokes = new List<int>();
	private readonly int[] fingerStroke = NewFingerStrokes();
	private int nextStroke;

	public bool AddTemplate(PointCloudGestureTemplate template)
	{
		if (template == null || Templates.Contains(template))
			return false;
		Templates.Add(template);
		return true;
	}

	protected override void ProcessFrame(List<FingerGestures.Finger> down)
	{
		foreach (FingerGestures.Finger f in FingerGestures.Fingers)
		{
			int i = f.Index;
			if (f.JustDown)
			{
				fingerStroke[i] = nextStroke++;
				Add(f.Position, fingerStroke[i]);
			}
			else if (fingerStroke[i] >= 0 && (f.IsDown || f.JustUp))
			{
				if ((f.Position - LastPointOf(fingerStroke[i])).magnitude >= MinDistanceBetweenSamples)
					Add(f.Position, fingerStroke[i]);
				if (f.JustUp)
					fingerStroke[i] = -1;
			}
		}
		if (points.Count > 0 && down.Count == 0)
		{
			Recognize();
			ClearGesture();
			GestureFinished();
		}
	}

	protected override void ClearGesture()
	{
		points.Clear();
		strokes.Clear();
		nextStroke = 0;
		for (int i = 0; i < fingerStroke.Length; i++)
			fingerStroke[i] = -1;
	}

	private void Recognize()
	{
		Vector2[] cloud = Normalize(points, strokes);
		if (cloud == null || !BigEnough(points))
			return;
		PointCloudGestureTemplate best = null;
		float bestDistance = float.MaxValue;
		foreach (PointCloudGestureTemplate template in Templates)
		{
			if (template == null)
				continue;
			Vector2[] other = Normalize(TemplatePoints(template), TemplateStrokes(template));
			if (other == null)
				continue;
			float d = GreedyCloudMatch(cloud, other);
			if (d < bestDistance)
			{
				bestDistance = d;
				best = template;
			}
		}
		if (best == null || bestDistance > MaxMatchDistance)
		{
			// No template is close enough: nothing is sent (receivers read RecognizedTemplate.name unchecked).
			Debug.Log("PointCloudRegognizer: no match" + (best != null ? " (nearest " + best.name + ", distance " + bestDistance.ToString("0.00") + ")" : ""));
			return;
		}
		Debug.Log("PointCloudRegognizer: recognised " + best.name + " (distance " + bestDistance.ToString("0.00") + ")");
		Send("OnCustomGesture", new PointCloudGesture
		{
			State = GestureRecognitionState.Recognized,
			StartPosition = points[0],
			Position = points[points.Count - 1],
			RecognizedTemplate = best,
			MatchDistance = bestDistance,
			MatchScore = Mathf.Clamp01(1f - bestDistance / MaxMatchDistance)
		});
	}

	/// <summary>The cloud distance between two normalised clouds, trying several start points both ways ($P greedy match).</summary>
	public static float GreedyCloudMatch(Vector2[] a, Vector2[] b)
	{
		int n = a.Length;
		int step = Mathf.Max(1, Mathf.FloorToInt(Mathf.Sqrt(n)));
		float min = float.MaxValue;
		for (int i = 0; i < n; i += step)
			min = Mathf.Min(min, Mathf.Min(CloudDistance(a, b, i), CloudDistance(b, a, i)));
		return min;
	}

	private static float CloudDistance(Vector2[] a, Vector2[] b, int start)
	{
		int n = a.Length;
		bool[] matched = new bool[n];
		float sum = 0f;
		int i = start;
		do
		{
			int index = -1;
			float min = float.MaxValue;
			for (int j = 0; j < n; j++)
			{
				if (matched[j])
					continue;
				float d = (a[i] - b[j]).magnitude;
				if (d < min)
				{
					min = d;
					index = j;
				}
			}
			matched[index] = true;
			float weight = 1f - ((i - start + n) % n) / (float)n;
			sum += weight * min;
			i = (i + 1) % n;
		}
		while (i != start);
		return sum;
	}

	/// <summary>Resamples the strokes to SampleCount points evenly spaced along them, scales to a unit square and centres on the origin; null if degenerate.</summary>
	public static Vector2[] Normalize(IList<Vector2> source, IList<int> strokeIds)
	{
		if (source.Count < 2)
			return null;
		float length = 0f;
		for (int i = 1; i < source.Count; i++)
			if (strokeIds[i] == strokeIds[i - 1])
				length += (source[i] - source[i - 1]).magnitude;
		if (length <= 0f)
			return null;

		float interval = length / (SampleCount - 1);
		List<Vector2> result = new List<Vector2> { source[0] };
		List<Vector2> pts = new List<Vector2>(source);
		List<int> ids = new List<int>(strokeIds);
		float covered = 0f;
		for (int i = 1; i < pts.Count; i++)
		{
			if (ids[i] != ids[i - 1])
				continue;
			float d = (pts[i] - pts[i - 1]).magnitude;
			if (covered + d >= interval && d > 0f)
			{
				Vector2 q = pts[i - 1] + (pts[i] - pts[i - 1]) * ((interval - covered) / d);
				result.Add(q);
				pts.Insert(i, q);
				ids.Insert(i, ids[i]);
				covered = 0f;
			}
			else
				covered += d;
		}
		while (result.Count < SampleCount)
			result.Add(source[source.Count - 1]);
		if (result.Count > SampleCount)
			result.RemoveRange(SampleCount, result.Count - SampleCount);

		Vector2 min = result[0], max = result[0];
		foreach (Vector2 p in result)
		{
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
			max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
		}
		float size = Mathf.Max(max.x - min.x, max.y - min.y);
		if (size <= 0f)
			return null;
		Vector2 centre = Vector2.zero;
		for (int i = 0; i < result.Count; i++)
		{
			result[i] = (result[i] - min) / size;
			centre += result[i];
		}
		centre /= result.Count;
		Vector2[] cloud = new Vector2[result.Count];
		for (int i = 0; i < cloud.Length; i++)
			cloud[i] = result[i] - centre;
		return cloud;
	}

	private bool BigEnough(List<Vector2> raw)
	{
		Vector2 min = raw[0], max = raw[0];
		foreach (Vector2 p in raw)
		{
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
			max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
		}
		return Mathf.Max(max.x - min.x, max.y - min.y) >= MinGestureSize;
	}

	private void Add(Vector2 position, int stroke)
	{
		points.Add(position);
		strokes.Add(stroke);
	}

	private Vector2 LastPointOf(int stroke)
	{
		for (int i = strokes.Count - 1; i >= 0; i--)
			if (strokes[i] == stroke)
				return points[i];
		return new Vector2(float.NaN, float.NaN);
	}

	private static List<Vector2> TemplatePoints(PointCloudGestureTemplate template)
	{
		List<Vector2> result = new List<Vector2>();
		for (int i = 0; i < template.PointCount; i++)
			result.Add(template.GetPosition(i));
		return result;
	}

	private static List<int> TemplateStrokes(PointCloudGestureTemplate template)
	{
		List<int> result = new List<int>();
		for (int i = 0; i < template.PointCount; i++)
			result.Add(template.GetStrokeId(i));
		return result;
	}

	private static int[] NewFingerStrokes()
	{
		int[] result = new int[FingerGestures.MaxFingers];
		for (int i = 0; i < result.Length; i++)
			result[i] = -1;
		return result;
	}
}
