/*
 * Dialogue outcome that switches one scene object on or off when processed. For editor display it
 * names itself as the action plus the object's name.
 */
using UnityEngine;

[System.Serializable]
public class ActivateGameObjectOutcome : DialogueOutcome {
	
	[SerializeField]
	protected GameObject worldObject = null;
	[SerializeField]
	protected bool activate = true;

    #region Properties
    public GameObject WorldObject {
        get { return worldObject; }
        set { worldObject = value; }
    }

    public bool Activate {
        get { return activate; }
        set { activate = value; }
    }
    #endregion

    #region PublicMethods
    /// <summary>
    /// Calls SetActive only when the wanted state differs from activeSelf. With no object set it
    /// logs a warning instead, and the wording gets a "de" prefix when activate is false.
    /// </summary>
    public override void processOutcome (){
		if(worldObject != null){
			if(activate != worldObject.activeSelf){
				worldObject.SetActive(activate);
			}
		}else{
			Debug.LogWarning("WorldObject for " + (activate ? string.Empty : "de") + "activation is not set.");
		}
	}
    #endregion

    public override string GetName()
    {
        return (activate ? "Activate " : "Deactivate ") + (null != worldObject ? worldObject.name : "null");
    }
}
