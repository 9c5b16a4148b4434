// Stand-in for NGUI 2.x's UICamera (plug-in not shipped): turns touches and mouse button 0 into OnPress/OnClick on the collider hit.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();

	// The camera of the event being sent (kept afterwards, as NGUI does).
	public static Camera currentCamera;
	// The finger id of the event being sent (-1 for mouse button 0 and SimulateClick).
	public static int currentTouchID = -1;
	// The screen point of the last touch or click.
	public static Vector2 lastTouchPosition = Vector2.zero;

	// Only colliders on these layers (and in the camera's culling mask) receive events.
	public int eventReceiverMask = -1;

	Dictionary<int, GameObject> mPressed = new Dictionary<int, GameObject>();

	// The camera of the first UICamera (the highest depth).
	public static Camera mainCamera
	{
		get
		{
			mList.RemoveAll(c => c == null);
			return mList.Count > 0 ? mList[0].GetComponent<Camera>() : null;
		}
	}

	// The camera of the first UICamera whose culling mask draws that layer, else mainCamera.
	public static Camera FindCameraForLayer(int layer)
	{
		mList.RemoveAll(c => c == null);
		foreach (UICamera uiCam in mList)
		{
			Camera cam = uiCam.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & (1 << layer)) != 0)
				return cam;
		}
		return mainCamera;
	}

	// Host API: a click on go as a touch on it would give (OnPress(true), OnPress(false), OnClick).
	public static void SimulateClick(GameObject go)
	{
		if (go == null)
			return;
		Camera cam = FindCameraForLayer(go.layer);
		if (cam != null)
		{
			currentCamera = cam;
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			lastTouchPosition = new Vector2(p.x, p.y);
		}
		currentTouchID = -1;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void Awake()
	{
		// Kept in NGUI's order: the highest camera depth first (one depth in the order they woke).
		if (!mList.Contains(this))
		{
			int i = mList.FindIndex(c => c != null && c.GetComponent<Camera>().depth < GetComponent<Camera>().depth);
			mList.Insert(i < 0 ? mList.Count : i, this);
		}
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}

	// The first UICamera handles input for all of them, raycasting through each camera in turn.
	void Update()
	{
		mList.RemoveAll(c => c == null);
		if (mList.Find(c => c.enabled && c.gameObject.activeInHierarchy) != this)
			return;
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
		Touch[] touches = Input.touches;
		if (touches != null && touches.Length > 0)
		{
			foreach (Touch touch in touches)
			{
				if (touch.phase == TouchPhase.Began)
					Press(touch.fingerId, touch.position);
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					Release(touch.fingerId, touch.position, touch.phase == TouchPhase.Ended);
			}
		}
		else
		{
			Vector3 mouse = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
				Press(-1, new Vector2(mouse.x, mouse.y));
			else if (Input.GetMouseButtonUp(0))
				Release(-1, new Vector2(mouse.x, mouse.y), true);
		}
	}

	// The object whose collider is hit first through the first UICamera that hits one; sets currentCamera.
	static GameObject Raycast(Vector2 screenPos)
	{
		foreach (UICamera uiCam in mList)
		{
			Camera cam = uiCam.GetComponent<Camera>();
			if (cam == null || !uiCam.enabled || !uiCam.gameObject.activeInHierarchy)
				continue;
			currentCamera = cam;
			Ray ray = cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
			float dist = cam.farClipPlane > 0f ? cam.farClipPlane : 1000f;
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, dist, cam.cullingMask & uiCam.eventReceiverMask))
				return hit.collider.gameObject;
		}
		return null;
	}

	void Press(int id, Vector2 pos)
	{
		currentTouchID = id;
		lastTouchPosition = pos;
		GameObject go = Raycast(pos);
		mPressed[id] = go;
		Notify(go, "OnPress", true);
	}

	void Release(int id, Vector2 pos, bool canClick)
	{
		currentTouchID = id;
		lastTouchPosition = pos;
		GameObject go;
		if (!mPressed.TryGetValue(id, out go))
			return;
		mPressed.Remove(id);
		if (go == null)
			return;
		Notify(go, "OnPress", false);
		if (canClick && Raycast(pos) == go)
			Notify(go, "OnClick", null);
	}
}
