/*
 * Shows the left-side dialogue character by fading a "_Brightness" float on its skinned mesh
 * renderers in and out. At most one request waits while another character is still on screen.
 * SwitchCharacter records the request, and UpdateState picks a coroutine based on characterState.
 * Each coroutine calls UpdateState again when it finishes, so the exit of the current character
 * leads straight into the entry of the waiting one. SetSpotAndLabel must be called before the
 * first switch, because entry parents the model to that spot and writes that label.
 */
using System;
using System.Collections;
using UnityEngine;

public class DialogueCharacterChanger : MonoBehaviour
{
    private CharacterDialogueState characterState = CharacterDialogueState.IS_OUT;
    private CharModelToName currentCharacterModel;
    private CharModelToName pendingCharacterModel;
    private Coroutine enterRoutine;
    private Transform leftSpot;
    private UILabel nameLabel;

    /// <summary>
    /// Forgets both characters and marks the slot empty, so the next SwitchCharacter starts a fresh
    /// entry instead of queuing.
    /// </summary>
    public void Disable()
    {
        currentCharacterModel = null;
        pendingCharacterModel = null;
        characterState = CharacterDialogueState.IS_OUT;
    }

    public void SwitchCharacter(string _name, GameObject _model)
    {
        // A name that is already shown or already waiting is ignored, so repeated calls for the
        // same speaker do not restart a fade.
        if (currentCharacterModel != null && currentCharacterModel.Name == _name || pendingCharacterModel != null && pendingCharacterModel.Name == _name)
            return;

        // When the slot is empty the request becomes current right away. Otherwise it replaces
        // whatever request was waiting, so only the latest one survives.
        if (currentCharacterModel == null && characterState == CharacterDialogueState.IS_OUT)
            currentCharacterModel = new CharModelToName { Name = _name, Model = _model };
        else if (currentCharacterModel.Name != _name)
            pendingCharacterModel = new CharModelToName { Name = _name, Model = _model };
        else
            return;

        UpdateState();
    }

    public void SetSpotAndLabel(Transform _leftSpot, UILabel _label)
    {
        leftSpot = _leftSpot;
        nameLabel = _label;
    }

    private void UpdateState()
    {
        switch (characterState)
        {
            case CharacterDialogueState.IS_OUT:
                // The handle is kept so the ENTERING branch can stop this fade-in part way
                // through.
                enterRoutine = StartCoroutine(EnterCurrentCharacter(UpdateState));
                break;
            case CharacterDialogueState.IN_PLACE:
                if (pendingCharacterModel != null)
                    StartCoroutine(ExitCurrentCharacter(UpdateState));
                break;
            // A new request during a fade-in aborts it. The exit coroutine then fades out from
            // whatever brightness had been reached.
            case CharacterDialogueState.ENTERING:
                if (pendingCharacterModel != null)
                {
                    if (enterRoutine != null)
                        StopCoroutine(enterRoutine);
                    StartCoroutine(ExitCurrentCharacter(UpdateState));
                }
                break;
            // Nothing starts here. When the running exit finishes it promotes the waiting model
            // and calls back into UpdateState.
            case CharacterDialogueState.LEAVING:
                break;
        }
    }

    private IEnumerator EnterCurrentCharacter(System.Action OnFinished)
    {
        characterState = CharacterDialogueState.ENTERING;

        // A request that is still waiting at entry time takes over as the character being shown.
        if (pendingCharacterModel != null)
        {
            currentCharacterModel = pendingCharacterModel;
            pendingCharacterModel = null;
        }

        currentCharacterModel.Model.transform.parent = leftSpot;
        currentCharacterModel.Model.transform.localPosition = new Vector3(0, 0, -3f);
        currentCharacterModel.Model.transform.localRotation = Quaternion.Euler(0, 0, 0);
        nameLabel.text = currentCharacterModel.Name;
        Vector3 newPosition = new Vector3(0, 0, 0);
        currentCharacterModel.Model.transform.localPosition = newPosition;

        // Brightness rises from 0 to 1 at SwitchFadeTempo per second; a tempo of 2 makes the fade
        // last about half a second. The renderers are fetched again each frame, so newly added
        // meshes also receive the value.
        float brightness = 0f;
        while (brightness < 1f)
        {
            brightness += Time.deltaTime * DialogueGlobalSettings.Instance.SwitchFadeTempo;
            brightness = Mathf.Clamp01(brightness);
            var charactersMeshRenderer = currentCharacterModel.Model.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (var item in charactersMeshRenderer)
                item.material.SetFloat("_Brightness", brightness);
            yield return null;
        }
        currentCharacterModel.Model.transform.localPosition = Vector3.zero;

        characterState = CharacterDialogueState.IN_PLACE;

        if (OnFinished != null)
            OnFinished();
    }

    private IEnumerator ExitCurrentCharacter(System.Action OnFinished)
    {
        characterState = CharacterDialogueState.LEAVING;
        float brightness = 1f;

        // The starting brightness is read back from the materials, with the last renderer's value
        // winning, so an interrupted fade-in fades out from its current level rather than from 1.
        var charactersMeshRenderer = currentCharacterModel.Model.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (var item in charactersMeshRenderer)
            brightness = item.material.GetFloat("_Brightness");

        while (brightness > 0f)
        {
            brightness -= Time.deltaTime * DialogueGlobalSettings.Instance.SwitchFadeTempo;
            brightness = Mathf.Clamp01(brightness);
            charactersMeshRenderer = currentCharacterModel.Model.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (var item in charactersMeshRenderer)
                item.material.SetFloat("_Brightness", brightness);
            yield return null;
        }

        Vector3 targetPosition = new Vector3(0, 0, -3f);
        currentCharacterModel.Model.transform.localPosition = targetPosition;
        // The waiting model is promoted before the state becomes IS_OUT, so the OnFinished
        // callback into UpdateState starts its entry.
        if (pendingCharacterModel != null)
        {
            currentCharacterModel = pendingCharacterModel;
            pendingCharacterModel = null;
        }
        characterState = CharacterDialogueState.IS_OUT;

        if (OnFinished != null)
            OnFinished();
    }

    internal enum CharacterDialogueState
    {
        LEAVING,
        ENTERING,
        IS_OUT,
        IN_PLACE
    }

    internal class CharModelToName
    {
        public GameObject Model;
        public string Name = string.Empty;
    }
}
