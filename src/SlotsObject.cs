/*
 * Pages a list of names across a fixed set of slot objects. getItemNames supplies the names, and
 * each name plus a suffix picks a prepared graphic from items. GUISlotPlacement moves that graphic
 * into a slot or back home. Awake collects the graphics, setupSlots fills one page and sets the
 * arrows, clearSlots sends graphics home and hides the slots, and clicks reach slotClicked.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SlotsObject : MonoBehaviour, ISlotMessageReciver, ISlotsObject {

	#region public interface
	public virtual void setupSlots() {
		clearSlots();
		_itemNames= getItemNames();
		firstUse = false;
		if(_itemNames == null)
			return;
      
		// Example with 10 names and 4 slots. Page 0 shows indices 0-3 with next on. Page 1 has 10
		// - 4 = 6 left, more than 4, so next stays on. Page 2 has 2 left, so next is off; names 8
		// and 9 fill the first two slots and the other two are hidden.
		if(page == 0) {
			prevPageObject.SetActive(false);
			if(_itemNames.Count > availableSlots.Count) {
				nextPageObject.SetActive(true);
			} else {
				nextPageObject.SetActive(false);
			}
		} else {
			prevPageObject.SetActive(true);
			if(_itemNames.Count - availableSlots.Count*(page) <= availableSlots.Count) {
				nextPageObject.SetActive(false);
			} else {
				nextPageObject.SetActive(true);
			}
		}
        
		for(int i = page * availableSlots.Count; i < (page + 1) * availableSlots.Count; i++) {
			if(i < _itemNames.Count) {
				GameObject item = tryFindingGraphic(_itemNames[i] + "Spell");
				if(item != null) {
					GUISlotPlacement guiComponent = item.GetComponent<GUISlotPlacement>();
					if(guiComponent == null) {
						guiComponent = item.AddComponent<GUISlotPlacement>();
					}
					guiComponent.setNewParentSlot(availableSlots[i%availableSlots.Count].transform);

					// Each slot needs a child named Label, which shows the spell's MP cost from
					// EffectsDatabase.
					UILabel label = availableSlots[i%availableSlots.Count].transform.FindChild("Label").GetComponent<UILabel>();
					label.text = EffectsDatabase.Instance.getSpell(_itemNames[i]).SpellProperties.MPCost.ToString();
					availableSlots[i%availableSlots.Count].SetActive(true);
				}
			} else {
				availableSlots[i%availableSlots.Count].SetActive(false);
			}
		}
	}

	public void nextPage() {
		clearSlots();
		page++;
		if(page >= _itemNames.Count) {
			page = _itemNames.Count - 1;
		}
		setupSlots();
	}

	public void prevPage() {
		clearSlots();
		page--;
		if(page < 0) {
			page = 0;
		}
		setupSlots();
	}


	public virtual void removeElement(string _name) {
		for(int i = 0; i < availableSlots.Count; i++) {
			// A slot with a single child holds only its label; more than one child means a graphic
			// may be there. Matching is by substring and stops at the first hit.
			if(availableSlots[i].transform.childCount > 1) {
				for(int j = 0; j < availableSlots[i].transform.childCount; j++) {
					if(availableSlots[i].transform.GetChild(j).name.Contains(_name)) {
						availableSlots[i].transform.GetChild(j).GetComponent<GUISlotPlacement>().resetParentSlot();
						availableSlots[i].SetActive(false);
						return;
					}
				}
			}
		}
	}

	public virtual void clearSlots() {
		for(int i = 0; i < availableSlots.Count; i++) {
			// Copies are destroyed. The first original Spell or Card graphic is sent home and the
			// loop breaks, since reparenting it shifts the child indices still being walked.
			for(int j = 0; j < availableSlots[i].transform.childCount; j++) {
                if(availableSlots[i].transform.GetChild(j).name.Contains("(Clone)")) {
                    Destroy(availableSlots[i].transform.GetChild(j).gameObject);
                } else if(availableSlots[i].transform.GetChild(j).name.Contains("Spell") || availableSlots[i].transform.GetChild(j).name.Contains("Card")) {
					availableSlots[i].transform.GetChild(j).GetComponent<GUISlotPlacement>().resetParentSlot();
                    break;
				}
			}
			availableSlots[i].SetActive(false);
		}
	}

	public virtual void HidePagesArrows() {
		prevPageObject.SetActive(false);
		nextPageObject.SetActive(false);
	}
	#endregion


	#region protected members
	[SerializeField]
	protected GameObject itemsParent;
	protected int page;

	protected virtual List<string> getItemNames() {
		return null;
	}
	#endregion


	#region ISlotMessageReciver implementation
	public virtual void slotClicked(string name) {
			
	}
	#endregion

	#region private properites
	[SerializeField]
	private GameObject prevPageObject;
	[SerializeField]
	private GameObject nextPageObject;

	[SerializeField]
	protected List<GameObject> availableSlots = new List<GameObject>();

	[SerializeField]
	protected List<GameObject> items = new List<GameObject>();
	private List<string> _itemNames = new List<string>();
	protected bool firstUse = true;
	#endregion

	protected GameObject tryFindingGraphic(string _name) {
		for(int i = 0; i < items.Count; i++) {
			if(items[i].name == _name) {
				return items[i];
			}
		}
		return null;
	}

	private void Awake() {
		if(itemsParent != null)
			findItemsGraphic();
	}

	/// <summary>
	/// Every child of itemsParent must carry GUISlotPlacement, or setBaseParent throws. Each child
	/// is recorded at its home position and then hidden.
	/// </summary>
	private void findItemsGraphic() {
		for(int i = 0;i < itemsParent.transform.childCount;i++) {
			GameObject obj = itemsParent.transform.GetChild(i).gameObject;
			items.Add(obj);
			obj.GetComponent<GUISlotPlacement>().setBaseParent();
			obj.SetActive(false);
		}
	}

	public void initialize() {
		firstUse = true;
	}

	public virtual void resetPage() {
		clearSlots();
		page = 0;
	}
}
