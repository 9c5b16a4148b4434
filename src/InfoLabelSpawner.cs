/*
 * SpawnHitPercent clones one of the two templates under this object and records the label with its
 * target and offset. It then places the label at once. LateUpdate re-places every recorded label
 * each frame, so the labels follow their moving targets. ClearHitPercentInfo destroys all the
 * labels and empties the list. Awake publishes the instance, and the last one to wake is the one
 * returned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hit-chance labels over the units that can be attacked, kept over them until cleared. The labels
/// are clones of two inactive templates, the second one with arrows (a ranged shot).
/// </summary>
public class InfoLabelSpawner : MonoBehaviour
{
	private static InfoLabelSpawner _instance;
	public static InfoLabelSpawner Instance { get { return _instance; } }

	[SerializeField]
	private UILabel hitPercentBase;
	[SerializeField]
	private UILabel hitPercentWithArrowsBase;

	private class HitPercentInfo
	{
		public GameObject label;
		public Transform target;
		public Vector3 offset;
	}

	private List<HitPercentInfo> hitPercentInfos = new List<HitPercentInfo>();

	private void Awake()
	{
		_instance = this;
	}

	public void SpawnHitPercent(Transform target, Vector3 offset, string text, bool arrows)
	{
		UILabel template = arrows ? hitPercentWithArrowsBase : hitPercentBase;
		// The clone is parented to this object; its scale is then copied from the template so
		// every clone matches it.
		GameObject labelObject = NGUITools.AddChild(gameObject, template.gameObject);
		labelObject.transform.localScale = template.transform.localScale;
		labelObject.GetComponent<UILabel>().text = text;
		// The templates are inactive, so each clone must be switched on.
		labelObject.SetActive(true);

		HitPercentInfo info = new HitPercentInfo();
		info.label = labelObject;
		info.target = target;
		info.offset = offset;
		hitPercentInfos.Add(info);
		// Placed immediately so the label is already over its target before the next LateUpdate.
		place(info);
	}

	public void ClearHitPercentInfo()
	{
		foreach (HitPercentInfo info in hitPercentInfos)
		{
			Destroy(info.label);
		}
		hitPercentInfos.Clear();
	}

	/// <summary>
	/// Runs after the frame's Update calls, so it uses target positions already moved this frame.
	/// </summary>
	private void LateUpdate()
	{
		foreach (HitPercentInfo info in hitPercentInfos)
		{
			place(info);
		}
	}

	private void place(HitPercentInfo _info)
	{
		// The target's world point plus the offset is taken to screen space through the main
		// camera. It is then brought back into the GUI camera's world space.
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(_info.target.position + _info.offset);
		Vector3 guiPoint = UICamera.mainCamera.ScreenToWorldPoint(screenPoint);
		// Only x and y are taken over, and the label keeps its own z.
		_info.label.transform.position = new Vector3(guiPoint.x, guiPoint.y, _info.label.transform.position.z);
	}
}
