// Stand-in for NGUI 2.x's TweenColor (plug-in not shipped): tweens the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color mColor = Color.white;

	// The widget's colour, else the last value set.
	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.color = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		color = Color.Lerp(from, to, factor);
	}
}
