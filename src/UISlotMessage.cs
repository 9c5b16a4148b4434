/*
 * On an NGUI click, sends the name of the first child containing "Spell" or "Card" to the target's
 * slotClicked. If no such child exists, it sends an empty string; with no target, nothing is sent.
 */
using UnityEngine;

public class UISlotMessage : MonoBehaviour
{
    #region inspector properites
    [SerializeField]
    private SlotsObject target;
    #endregion


    #region private methods
    private void OnClick() {
		Send();
    }

	private void Send() { 
		if(target == null) return;
		string name = string.Empty;
        for(int i = 0; i < gameObject.transform.childCount; i++) {
            if(gameObject.transform.GetChild(i).gameObject.name.Contains("Spell") || gameObject.transform.GetChild(i).gameObject.name.Contains("Card")) {
                name = gameObject.transform.GetChild(i).gameObject.name; 
                break;
            }
        }

		target.slotClicked(name);
    
    }
    #endregion
}
