// Stand-in for NGUI 2.x's UIButtonMessage (plug-in not shipped): on its trigger event, sends functionName to its target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	// Null sends to this object.
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	// Unity's SendMessage reaches disabled components too; a disabled UIButtonMessage ignores events, as in NGUI.
	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
			Send();
	}

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
			Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
			return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
