using UnityEngine;

/// <summary>
/// NGUI relies on events firing, which happens in LateUpdate(). Unfortunately in order to avoid visible jitter as well
/// as glaring bugs such as the UIWrapContent, some NGUI events have to happen in Update(), and specifically after the
/// Viewport's positioning has taken place (i.e. panning movement), but before the NGUIs positioning (i.e. dragging of objects).
/// Specifically the order should be:
///		* Viewport's LateUpdate's positioning code
///		* All other LateUpdates that might move the viewport
///		* UIDragObject-s's LateUpdates (can happen in parallel with other LateUpdates, but after Viewport's)
///		* UIScrollView's LateUpdate, which will fire the scroll view events
///		* UIWrapContent, and any other Update J.I.C. code, as well as standard Update scripts, e.g. picking and inventory
/// 
/// This script implements camera Viewporting, and moves the viewport as a first order of business in LateUpdate
/// The camera could be orthographic or perspective, and the items moved could be UI, sprites or anything else.
/// Suggested usage is for the camera to have clear flags set to depth or don't clear.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Projects the two markers to screen space; Start falls back to Camera.main when left empty.
	/// </summary>
	public Camera sourceCamera = null;
	public Transform topLeft = null;
	public Transform bottomRight = null;
	/// <summary>
	/// Orthographic size used when the region spans the full screen height; it scales with the
	/// region's height fraction.
	/// </summary>
	public float fullSize = 1.0f;
	
	Camera mCam = null;
	
	/// <summary>
	/// Cache the camera.
	/// </summary>
	void Start () { 
		// The camera on this object, guaranteed by RequireComponent, whose rect and size are
		// driven.
		mCam = camera; 
		// If no source camera was specified, use the main one 
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}
	
	void LateUpdate () 
	{ 
		// If the camera viewport is bounded by two objects, adjust it automatically to match their locations
		if (topLeft != null && bottomRight != null)
		{
			// Best to use unnormalized viewport coordinates for this -- it's easier to deal with
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			// Screen y grows upward, so the bottom-right marker gives the lower edge.
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Example: on a 1000x500 screen, tl (100,400) and br (600,150) give rect x 0.1, y 0.3,
			// w 0.5, h 0.5.
			Rect newRect = new Rect(tl.x/Screen.width, br.y/Screen.height, (br.x - tl.x)/Screen.width, (tl.y - br.y)/Screen.height);
			float newSize = fullSize * newRect.height;

			// Only assign on change; per-frame writes trigger constant recalculation.
			if(newRect != mCam.rect) 
			{
				mCam.rect = newRect;
			}
			if (mCam.orthographicSize != newSize) 
			{
				// UIStretch forces constant recalc -- don't call it unless the viewports have actually changed.
				mCam.orthographicSize = newSize;
			}
		}
	}
	
}
