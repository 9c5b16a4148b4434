// Stand-in for NGUI 2.x's NGUITools (plug-in not shipped): the helpers src/ calls.
using UnityEngine;

public static class NGUITools
{
	static float mSoundVolume = 1f;

	// Volume of NGUI's own UI sounds (the stand-in plays none).
	public static float soundVolume
	{
		get { return mSoundVolume; }
		set { mSoundVolume = value; }
	}

	// A copy of prefab under parent, on the parent's layer, at local zero, no rotation, scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
