/*
 * Plays the Animation on this object as a cutscene. Play disables the player and main camera,
 * hides the HUD a frame later, starts the clip, and polls until it ends. Stop then reverses those
 * steps and raises OnStop, followed by progress updates. Finally it either opens startFightAfter's
 * battle popup or activates every PopupElement on this object. hasDisablesHUD records whether this
 * cutscene hid the HUD, so ShowUI only re-enables a HUD it hid itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CutscenePlayer : MonoBehaviour
{
	Animation cutsceneAnimation;
	[SerializeField] ProgressUpdater[] progressUpdaters;
	[SerializeField] FightNPC startFightAfter = null;
	bool hasDisablesHUD = false;
    public System.Action OnPlay;
    public System.Action OnStop;

	void Awake()
    {
		cutsceneAnimation = gameObject.animation;
		if (cutsceneAnimation == null)
        {
		    Debug.LogWarning(string.Format("Animation on {0} not present", this.gameObject.name));
		}
	}

	public void Play()
    {
		GameMaster.Instance.Player.Disable();
		DisablePlayerCamera();
		// Hiding is deferred one frame and ShowUI is likewise run next frame. A Stop in the same
		// frame as Play could therefore run ShowUI before HideUI sets the flag.
		UnityExtentions.MonobehaviourExtention.DelayOneFrame(this, HideUI);
		cutsceneAnimation.Play();
		StartCoroutine(CheckForEnd());
        NotifyPlay();
	}

	public void Stop()
    {
		GameMaster.Instance.Player.Enable();
		EnablePlayerCamera();
        ActionsSurogate.ExecuteNextFrame(ShowUI);

        NotifyStop();
        // OnStop listeners run before ParentStatePreserver and the progress updaters change state.
        UpdateProgress();
		
		if (startFightAfter != null)
        {
		    startFightAfter.showBattlePopup(true);
		}
		else
        {
		    PopupElement[] popups = this.GetComponents<PopupElement>();
		    foreach (PopupElement popup in popups)
            {
		        popup.setAndActivatePopup();
		    }
		}
	}

	public void DisablePlayerCamera()
    {
        CameraManager.Instance.SetMainCameraDisabled();
	}

    public void EnablePlayerCamera()
    {
        CameraManager.Instance.SetMainCameraEnabled();
    }

	private void HideUI()
    {
		if (GameGUIController.Instance.HUD.gameObject.activeSelf)
        {
			hasDisablesHUD = true;
			GameGUIController.Instance.HUD.disable();
		}
	}

	private void ShowUI()
    {
		if (hasDisablesHUD)
        {
			hasDisablesHUD = false;
			GameGUIController.Instance.HUD.enable();
		}
	}

	private void UpdateProgress()
    {
		ParentStatePreserver parentPreserver = gameObject.GetComponent<ParentStatePreserver>();
		if (parentPreserver != null)
        {
			parentPreserver.SetDisabledState();
		}
		
		foreach (ProgressUpdater updater in progressUpdaters)
        {
			updater.UpdateProgress();
		}
	}

    private void NotifyPlay()
    {
        if(OnPlay != null)
        {
            OnPlay();
        }
    }

    private void NotifyStop()
    {
        if(OnStop != null)
        {
            OnStop();
        }
    }

	private IEnumerator CheckForEnd()
    {
		// The first yield gives the animation a frame to start before isPlaying is checked, so the
		// loop does not end immediately.
		yield return null;
		while (cutsceneAnimation.isPlaying)
        {
			yield return null;
		}
		Stop();
	}
}
