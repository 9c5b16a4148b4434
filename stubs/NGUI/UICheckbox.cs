// Stand-in for NGUI 2.x's UICheckbox (plug-in not shipped): a click toggles isChecked, and each change is sent to eventReceiver's functionName.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked = true;

	// The checkbox being changed while its receiver is called.
	public static UICheckbox current;

	bool mChecked = true;
	bool mStarted = false;

	// Before Start a value only sets the starting state; afterwards a change notifies the receiver.
	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (!mStarted)
			{
				startsChecked = value;
				mChecked = value;
				return;
			}
			if (mChecked == value)
				return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				current = this;
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
	}

	void Start()
	{
		mChecked = startsChecked;
		mStarted = true;
	}

	void OnClick()
	{
		if (enabled)
			isChecked = !isChecked;
	}
}
