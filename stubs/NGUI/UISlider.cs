// Stand-in for NGUI 2.x's UISlider (plug-in not shipped): keeps a 0..1 value and sends each change to eventReceiver's functionName.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	// More than 1 snaps the value to that many evenly spaced steps.
	public int numberOfSteps = 0;

	[SerializeField] float rawValue = 1f;

	// The slider being changed while its receiver is called.
	public static UISlider current;

	public float sliderValue
	{
		get { return Snap(rawValue); }
		set
		{
			float before = Snap(rawValue);
			rawValue = Mathf.Clamp01(value);
			float after = Snap(rawValue);
			if (after != before && eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				current = this;
				eventReceiver.SendMessage(functionName, after, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
	}

	float Snap(float value)
	{
		if (numberOfSteps > 1)
			return Mathf.RoundToInt(value * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
		return value;
	}
}
