// Stand-in for NGUI 2.x's UIPanel (plug-in not shipped): keeps the alpha it would multiply its widgets by.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
