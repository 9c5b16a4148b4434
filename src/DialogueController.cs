/*
 * Runs a dialogue session from start to end. processDialogue blocks player control, hides the HUD
 * and asks CameraDimming for a background. startDialogue is subscribed so that it runs once the
 * background screenshot is ready; it then switches cameras and hands the dialogue to the
 * DialogueModel. endDialogue undoes these steps in turn, notifies the dialogue and saves player
 * data.
 */
using System;
using UnityEngine;

public class DialogueController : Controller
{
    public Dialogue CurrentDialogue => currentDialogue;

    [SerializeField]
    private GameObject dialogueSpace;
    [SerializeField]
    private Camera dialogueCamera;
    [SerializeField]
    private Camera dialogueBackgroundCamera;

    private Dialogue currentDialogue;
    private Camera mainCamera;
    private GameObject dialogueSpaceSubNode;
    private readonly string dialogueSpaceSubNodeName = "DialogueNode";

    public override void initialize()
    {
        setupModelAndView();
        // FindChild returns null when no child has this name, so the gameObject access throws if
        // dialogueSpace lacks a "DialogueNode" child.
        dialogueSpaceSubNode = dialogueSpace.transform.FindChild(dialogueSpaceSubNodeName).gameObject;
        CameraManager.Instance.DialogueCamera = dialogueCamera;
    }

    public void processDialogue(Dialogue _dialogue)
    {
        gameObject.SetActive(true);
        GameMaster.Instance.DisablePlayerController(false);
        currentDialogue = _dialogue;
        GameGUIController.Instance.HUD.disable();
        GameGUIController.Instance.InputBlocker.OnForSomeTime(1f);
        // The handler is attached before the background is requested, so a screenshot set during
        // these calls still reaches startDialogue.
        CameraDimming.OnScreenshotSet += startDialogue;
        if (_dialogue.HasCustomBackground)
            CameraDimming.SetCustomBackground(_dialogue.CustomBackground);
        else
            CameraDimming.DimScreenAndSetScreenshot(0.5f);
    }

    public void endDialogue()
    {
        System.GC.Collect();

        CameraDimming.UndimScreen(1f);

        dialogueSpaceSubNode.SetActive(false);
        dialogueBackgroundCamera.gameObject.SetActive(false);

        CameraManager.Instance.activateWorldCamera();
        disable();
        GameGUIController.Instance.HUD.enable();
        GameMaster.Instance.SetGameState(GameMaster.GameState.WORLD_MAP);
        GameMaster.Instance.EnablePlayerController(true);
        // The dialogue is notified while currentDialogue is still set, and the field is cleared
        // only after that.
        currentDialogue.notifyDialogueEnd();
        currentDialogue = null;

        PlayerData.Instance.saveData();

        System.GC.Collect();
    }

    public void startDialogue()
    {
        // Unsubscribing first makes each processDialogue start the dialogue only once, even if
        // more screenshots are set later.
        CameraDimming.OnScreenshotSet -= startDialogue;
        dialogueSpaceSubNode.SetActive(true);
        CameraManager.Instance.activateDialogueCamera();
        dialogueBackgroundCamera.gameObject.SetActive(true);
        (model as DialogueModel).setDialogue(currentDialogue);
    }

    private void next()
    {
        if (model != null)
            (model as DialogueModel).nextElement();
    }

    /// <summary>
    /// The three choice handlers pass fixed indices 0, 1 and 2 to DialogueModel.selectChoice.
    /// </summary>
    private void firstChoice()
    {
        if (model != null)
            (model as DialogueModel).selectChoice(0);
    }

    private void secondChoice()
    {
        if (model != null)
            (model as DialogueModel).selectChoice(1);
    }

    private void thirdChoice()
    {
        if (model != null)
            (model as DialogueModel).selectChoice(2);
    }
}
