// Stand-in for NGUI 2.x's UIAnchor (plug-in not shipped): each frame places its object at a side of the screen plus relativeOffset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	// Fractions of the screen size added to the side's point.
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		Camera cam = uiCamera != null ? uiCamera : UICamera.FindCameraForLayer(gameObject.layer);
		if (cam == null)
			return;
		float w = Screen.width;
		float h = Screen.height;
		Vector3 v = new Vector3(w * 0.5f, h * 0.5f, 0f);
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
			v.x = 0f;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
			v.x = w;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
			v.y = 0f;
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
			v.y = h;
		v.x += relativeOffset.x * w;
		v.y += relativeOffset.y * h;
		v.z = cam.WorldToScreenPoint(transform.position).z;
		Vector3 world = cam.ScreenToWorldPoint(v);
		if (transform.position != world)
			transform.position = world;
	}
}
