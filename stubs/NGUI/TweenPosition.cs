// Stand-in for NGUI 2.x's TweenPosition (plug-in not shipped): tweens its transform's localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor)
	{
		position = from + (to - from) * factor;
	}
}
