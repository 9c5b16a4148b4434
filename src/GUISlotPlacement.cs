/*
 * Moves a GUI graphic into a slot and back to its home parent, using one recorded local offset for
 * both. setBaseParent must run first to record that home and offset.
 */
using UnityEngine;

public class GUISlotPlacement : MonoBehaviour {


	#region public methods
	public void setNewParentSlot(Transform _parent) {
		gameObject.transform.parent = _parent;
		gameObject.transform.localPosition = baseOffset;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.SetActive(true);
	}
	
	public void resetParentSlot() {
		gameObject.transform.parent = baseParent;
		gameObject.transform.localPosition = baseOffset;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Until this runs, baseParent is null, so resetParentSlot would move the graphic to the scene
	/// root.
	/// </summary>
	public void setBaseParent() {
		baseOffset = gameObject.transform.localPosition;
		baseParent = gameObject.transform.parent;
	}
	#endregion


	#region private fields
	private Vector3 baseOffset;
	private Transform baseParent;
	#endregion
}
