// Stand-in for NGUI 2.x's TweenAlpha (plug-in not shipped): tweens the alpha of the widget (or panel) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;

	// The widget's alpha, else the panel's, else the last value set.
	public float alpha
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				return widget.alpha;
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null ? panel.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.alpha = value;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
				panel.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}
