/*
 * Passes tutorial requests straight to its Tutorial2View: arrows over world positions and the
 * move, shot, attack and attack-direction labels. If the view is not a Tutorial2View, the cast
 * gives null and each call throws.
 */
using UnityEngine;

public class Tutorial2Controller : Controller
{
	#region public methods
	/// <summary>
	/// The arrow is placed over the world point as the main camera sees it, rotated by the z angle.
	/// </summary>
	public void ShowArrow(Vector3 _worldPosition, float _zRotation){
		(view as Tutorial2View).AddArrow(_worldPosition, _zRotation);
	}

	public void HideAllArrows(){
		(view as Tutorial2View).HideAllArrows();
	}

	public void ShowMoveActionLabel(){
		(view as Tutorial2View).ShowMoveActionLabel();
	}
	
	public void HideMoveActionLabel(){
		(view as Tutorial2View).HideMoveActionLabel();
	}

	public void ShowShotActionLabel(){
		(view as Tutorial2View).ShowShotActionLabel();
	}
	
	public void HideShotActionLabel(){
		(view as Tutorial2View).HideShotActionLabel();
	}

	public void ShowAttackActionLabel(){
		(view as Tutorial2View).ShowAttackActionLabel();
	}
	
	public void HideAttackActionLabel(){
		(view as Tutorial2View).HideAttackActionLabel();
	}

	public void ShowChooseAttackArrowActionLabel(){
		(view as Tutorial2View).ShowChooseAttackArrowActionLabel();
	}
	
	public void HideChooseAttackArrowActionLabel(){
		(view as Tutorial2View).HideChooseAttackArrowActionLabel();
	}

	#endregion
}
