/*
 * Draws the second tutorial's hints: arrows placed over world points and four action labels.
 * Arrows are pooled: inactive ones are reused, and a new one is cloned from the template only when
 * all are in use. Each label's show call turns off the skip button's message component, and its
 * hide call turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial2View : View
{
	#region private fields

	/// <summary>
	/// Centred screen fractions are multiplied by this value, treating the screen as this many
	/// local units tall.
	/// </summary>
	private float verticalTargetResolution = 720;
	private List<GameObject> arrowsList = new List<GameObject>();
	#endregion

	#region inspector properites
	[SerializeField] private GameObject arrow = null;
	[SerializeField] private GameObject moveActionLabel = null;
	[SerializeField] private GameObject shotActionLabel = null;
	[SerializeField] private GameObject attackActionLabel = null;
	[SerializeField] private GameObject chooseAttackArrowActionLabel = null;
	[SerializeField] private UIButtonMessage skipButtonMessage = null;
	#endregion

	#region public methods

	public void AddArrow(Vector3 _worldPosition, float _zRotation){
		bool wasArrowGeneratedAndPlaced = false;
		Vector3 cameraScreenPosition = Camera.main.WorldToScreenPoint(_worldPosition);
		// Example on a 1280x720 screen with the point at (960, 540). The fractions are (0.75,
		// 0.75), centred to (0.25, 0.25). x times 1280/720 gives 0.444, and times 720 the local
		// position is (320, 180).
		Vector2 screenPositionInPercentsToCenterRatio = new Vector2((float)cameraScreenPosition.x/(float)Screen.width, (float)cameraScreenPosition.y/(float)Screen.height);
		screenPositionInPercentsToCenterRatio -= new Vector2(0.5f, 0.5f);
		screenPositionInPercentsToCenterRatio.x *= (float)Screen.width/(float)Screen.height;
		screenPositionInPercentsToCenterRatio *= verticalTargetResolution;

		for (int i = 0; i < arrowsList.Count; i++) {
			if(!arrowsList[i].activeSelf){
				arrowsList[i].SetActive(true);
				arrowsList[i].transform.localPosition = screenPositionInPercentsToCenterRatio;
				arrowsList[i].transform.eulerAngles = new Vector3(0, 0, _zRotation);
				// Resetting the tween restarts the reused arrow's motion from its start.
				arrowsList[i].GetComponentInChildren<TweenPosition>().Reset();
				wasArrowGeneratedAndPlaced = true;
				break;
			}
		}

		if(!wasArrowGeneratedAndPlaced){			
			GameObject arrowClone = NGUITools.AddChild(gameObject, arrow);
			arrowClone.transform.localScale = new Vector3(1,1,1);
			arrowClone.SetActive(true);
			arrowClone.transform.localPosition = screenPositionInPercentsToCenterRatio;
			arrowClone.transform.eulerAngles = new Vector3(0, 0, _zRotation);
			// New clones join the pool, so later calls reuse them after HideAllArrows.
			arrowsList.Add(arrowClone);
		}
	}

	public void HideAllArrows(){
		for (int i = 0; i < arrowsList.Count; i++) {
				arrowsList[i].SetActive(false);
		}
	}

	public void ShowMoveActionLabel(){
		// All labels share the one skip toggle, so hiding any label re-enables skip even while
		// another label is still shown.
		skipButtonMessage.enabled = false;
		moveActionLabel.SetActive(true);
	}

	public void HideMoveActionLabel(){
		skipButtonMessage.enabled = true;
		moveActionLabel.SetActive(false);
	}

	public void ShowShotActionLabel(){
		skipButtonMessage.enabled = false;
		shotActionLabel.SetActive(true);
	}
	
	public void HideShotActionLabel(){
		skipButtonMessage.enabled = true;
		shotActionLabel.SetActive(false);
	}

	public void ShowAttackActionLabel(){
		skipButtonMessage.enabled = false;
		attackActionLabel.SetActive(true);
	}
	
	public void HideAttackActionLabel(){
		skipButtonMessage.enabled = true;
		attackActionLabel.SetActive(false);
	}

	public void ShowChooseAttackArrowActionLabel(){
		skipButtonMessage.enabled = false;
		chooseAttackArrowActionLabel.SetActive(true);
	}
	
	public void HideChooseAttackArrowActionLabel(){
		skipButtonMessage.enabled = true;
		chooseAttackArrowActionLabel.SetActive(false);
	}
	#endregion
}
