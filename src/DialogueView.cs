/*
 * Draws the dialogue screen: two name labels, three text boxes of different sizes, three choice
 * labels, and models on a left and a right spot. DialogueModel calls setLeft/Right/NoneCharacter
 * to pick the speaker, which enlarges that label, tints the text and dims the listeners through
 * "_Brightness". It then calls refreshView, which fills the text, shows the box that fits the line
 * count, fades the text and choices in, and runs OnRefreshed. Left models go through a
 * DialogueCharacterChanger added on first use, while right models are reparented directly.
 * initializeView records the label base scales that the set methods rely on.
 */
using UnityEngine;
using System;
using System.Collections;

public class DialogueView : View
{
    public string LeftCharacterName
    {
        get { return leftCharacterLabel.text; }
        set { leftCharacterLabel.text = value; }
    }
    public string RightCharacterName
    {
        get { return rightCharacterLabel.text; }
        set { rightCharacterLabel.text = value; }
    }

    [SerializeField]
    private UILabel leftCharacterLabel;
    [SerializeField]
    private UILabel rightCharacterLabel;
    [SerializeField]
    private UILabel dialogueTextSmall;
    [SerializeField]
    private UILabel dialogueTextMedium;
    [SerializeField]
    private UILabel dialogueTextLarge;
    [SerializeField]
    private UILabel dialogueChoiceFirst;
    [SerializeField]
    private UILabel dialogueChoiceSecond;
    [SerializeField]
    private UILabel dialogueChoiceThird;
    [SerializeField]
    private Transform leftCharacterSpot;
    [SerializeField]
    private Transform rightCharacterSpot;
    [SerializeField]
    private float activeCharacterLabelScale = 1.4f;
    private string lastText;

    private Vector3 baseLeftCharacterLabelScale;

    private Vector3 baseRightCharacterLabelScale;
    [SerializeField]
    private float textSmallShowTime = 0.5f;
    [SerializeField]
    private float textMediumShowTime = 0.65f;
    [SerializeField]
    private float textLargeShowTime = 0.8f;
    [SerializeField]
    private float textSmallShowDelay;
    [SerializeField]
    private float textMediumShowDelay;
    [SerializeField]
    private float textLargeShowDelay;
    [SerializeField]
    private float textChoiceShowTime = 0.35f;
    [SerializeField]
    private float textChoiceShowDelay;
    [SerializeField]
    private float textBetweenChoiceDelay;
    private DialogueCharacterChanger charactersChanged;
    public delegate void ActionToMake();

    /// <summary>
    /// Run once at the end of each refreshView, replaced for every line by DialogueModel, and
    /// cleared by disableView.
    /// </summary>
    public ActionToMake OnRefreshed;

    public void setLeftCharacter(string _name, DialogueCharacterData _characterData)
    {
        // The changer is added to this object on first use and reused afterwards, so it keeps its
        // fade state from line to line.
        if (charactersChanged == null)
        {
            charactersChanged = gameObject.AddComponent<DialogueCharacterChanger>();
            charactersChanged.SetSpotAndLabel(leftCharacterSpot, leftCharacterLabel);
        }
        // Storytellers only change the labels and colours; they never pass a model to the changer.
        if (!_characterData.IsStoryteller)
        {
            charactersChanged.SwitchCharacter(_name, _characterData.CharacterModel);
        }

        // Anonymous speakers hide the whole name panel instead of showing an empty label.
        if (!_characterData.IsAnonymous)
        {
            leftCharacterLabel.text = _name;
            leftCharacterLabel.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            leftCharacterLabel.text = string.Empty;
            leftCharacterLabel.gameObject.transform.parent.gameObject.SetActive(false);
        }
        leftCharacterLabel.color = _characterData.TextColor;

        SetDialogueColor(_characterData.TextColor);

        // The speaker's label is enlarged from the recorded base and the other label is put back
        // to its base, so the scales never build up.
        SetScale(leftCharacterLabel, baseLeftCharacterLabelScale * activeCharacterLabelScale);
        SetScale(rightCharacterLabel, baseRightCharacterLabelScale);

        SetCharactersBrightness(_characterData);

        PlayCharacterVoice(_characterData);
    }

    public void setRightCharacter(string _name, DialogueCharacterData _characterData)
    {
        // Unlike the left side, the right model is reparented and placed at the spot's origin at
        // once, with no fade. Only this side also tints the choice labels.
        rightCharacterLabel.text = _name;
        rightCharacterLabel.gameObject.transform.parent.gameObject.SetActive(true);

        _characterData.CharacterModel.transform.parent = rightCharacterSpot;
        _characterData.CharacterModel.transform.localRotation = Quaternion.identity;
        _characterData.CharacterModel.transform.localPosition = Vector3.zero;

        rightCharacterLabel.color = _characterData.TextColor;

        SetDialogueColor(_characterData.TextColor);
        SetChoiceColor(_characterData.TextColor);

        SetScale(leftCharacterLabel, baseLeftCharacterLabelScale);
        SetScale(rightCharacterLabel, baseRightCharacterLabelScale * activeCharacterLabelScale);

        SetCharactersBrightness(_characterData);

        PlayCharacterVoice(_characterData);
    }

    public void setNoneCharacter(string _name, DialogueCharacterData _characterData)
    {
        SetDialogueColor(_characterData.TextColor);
        SetScale(leftCharacterLabel, baseLeftCharacterLabelScale);
        SetScale(rightCharacterLabel, baseRightCharacterLabelScale);

        // With no argument no participant matches, so all of them get listening brightness unless
        // choices are shown.
        SetCharactersBrightness();

        PlayCharacterVoice(_characterData);
    }

    public override void disableView()
    {
        // Clearing the callback first keeps a later refresh from starting talk animations for a
        // dialogue that has ended.
        OnRefreshed = null;

        ReturnToBaseScale();
        ResetLastCharactersBrightness();

        // Base scales are read again here, after ReturnToBaseScale, so they stay the rest scales.
        initializeView();
        if (charactersChanged != null)
            charactersChanged.Disable();
        CharacterModelsCleanUp();
    }

    public override void initializeView()
    {
        leftCharacterLabel.gameObject.transform.parent.gameObject.SetActive(false);
        rightCharacterLabel.gameObject.transform.parent.gameObject.SetActive(false);
        // The scales are recorded as they are right now, so this must run while neither label is
        // enlarged.
        GetBaseScale();
        disableAllDialogueElements();
    }

    public override void refreshView()
    {
        CharacterModelsInitialSetup();

        DialogueModel dialogModel = (DialogueModel)model;
        disableAllDialogueElements();
        if (dialogModel != null)
        {
            var dialogueText = dialogModel.getMainText();

            dialogueTextSmall.text = dialogueText;
            dialogueTextMedium.text = dialogueText;
            dialogueTextLarge.text = dialogueText;

            // The box is chosen from the large label's wrapped line count. Up to 3 lines uses
            // small, 4 uses medium and 5–6 uses large; 7 or more logs an error and shows no box.
            selectDialogueBox(dialogueTextLarge.processedText.Split('\n').Length);

            // All three labels fade in even though only one box is active, so switching boxes does
            // not depend on which fade ran.
            StartCoroutine(SpawnText(dialogueTextSmall, textSmallShowTime, textSmallShowDelay));
            StartCoroutine(SpawnText(dialogueTextMedium, textMediumShowTime, textMediumShowDelay));
            StartCoroutine(SpawnText(dialogueTextLarge, textLargeShowTime, textLargeShowDelay));

            if (dialogModel.getChoices().Length > 0)
                setChoices(dialogModel.getChoices());
        }
        if (OnRefreshed != null)
            OnRefreshed();
    }

    private IEnumerator SpawnText(UILabel _label, float _showTime, float _delay)
    {
        float maxAlphaValue = 1f;
        float time = _showTime;
        float deltaTime = 0.05f;
        Color color = _label.color;
        // Alpha rises in fixed 0.05-second steps. A show time of 0.5 gives 10 steps of 0.1 each,
        // and the loop ends once alpha passes 1.
        float deltaAlpha = maxAlphaValue / (time / deltaTime);

        // Alpha is zeroed before the delay so the text stays hidden while it waits.
        _label.color = new Color(color.r, color.g, color.b, 0f);
        yield return new WaitForSeconds(_delay);

        while (_label.color.a <= maxAlphaValue)
        {
            color = _label.color;
            _label.color = new Color(color.r, color.g, color.b, color.a + deltaAlpha);

            yield return new WaitForSeconds(deltaTime);
        }
        yield break;
    }

    private void setChoices(string[] _choices)
    {
        // offset multiplies the gap between choices, so the second starts at textChoiceShowDelay +
        // textBetweenChoiceDelay and the third at textChoiceShowDelay + 2 ×
        // textBetweenChoiceDelay.
        int offset = 0;

        // Choice one is always set; a second appears when there are two or more, a third only
        // when there are exactly three.
        dialogueChoiceFirst.text = _choices[0];
        dialogueChoiceFirst.gameObject.transform.parent.gameObject.SetActive(true);
        StartCoroutine(SpawnText(dialogueChoiceFirst, textChoiceShowTime, textChoiceShowDelay));

        offset++;
        if (_choices.Length > 1)
        {
            dialogueChoiceSecond.text = _choices[1];
            dialogueChoiceSecond.gameObject.transform.parent.gameObject.SetActive(true);
            StartCoroutine(SpawnText(dialogueChoiceSecond, textChoiceShowTime, textChoiceShowDelay + textBetweenChoiceDelay * offset));
        }

        offset++;
        if (_choices.Length == 3)
        {
            dialogueChoiceThird.text = _choices[2];
            dialogueChoiceThird.gameObject.transform.parent.gameObject.SetActive(true);
            StartCoroutine(SpawnText(dialogueChoiceThird, textChoiceShowTime, textChoiceShowDelay + textBetweenChoiceDelay * offset));
        }
    }

    private void selectDialogueBox(int _lines)
    {
        if (_lines <= 3)
            dialogueTextSmall.gameObject.transform.parent.gameObject.SetActive(true);
        else if (_lines <= 4)
            dialogueTextMedium.gameObject.transform.parent.gameObject.SetActive(true);
        else if (_lines <= 6)
            dialogueTextLarge.gameObject.transform.parent.gameObject.SetActive(true);
        else
            Debug.LogError("Dialogue is too long!");
    }

    private void disableAllDialogueElements()
    {
        dialogueTextSmall.gameObject.transform.parent.gameObject.SetActive(false);
        dialogueTextMedium.gameObject.transform.parent.gameObject.SetActive(false);
        dialogueTextLarge.gameObject.transform.parent.gameObject.SetActive(false);
        dialogueChoiceFirst.gameObject.transform.parent.gameObject.SetActive(false);
        dialogueChoiceSecond.gameObject.transform.parent.gameObject.SetActive(false);
        dialogueChoiceThird.gameObject.transform.parent.gameObject.SetActive(false);
    }

    private void SetScale(Component target, Vector3 scale)
    {
        target.transform.parent.localScale = scale;
    }

    private void GetBaseScale()
    {
        baseLeftCharacterLabelScale = leftCharacterLabel.transform.parent.localScale;
        baseRightCharacterLabelScale = rightCharacterLabel.transform.parent.localScale;
    }

    private void ReturnToBaseScale()
    {
        leftCharacterLabel.transform.parent.localScale = baseLeftCharacterLabelScale;
        rightCharacterLabel.transform.parent.localScale = baseRightCharacterLabelScale;
    }

    private void SetDialogueColor(Color _color)
    {
        dialogueTextSmall.color = _color;
        dialogueTextMedium.color = _color;
        dialogueTextLarge.color = _color;
    }

    private void SetChoiceColor(Color _color)
    {
        dialogueChoiceFirst.color = _color;
        dialogueChoiceSecond.color = _color;
        dialogueChoiceThird.color = _color;
    }

    private void SetCharactersBrightness(DialogueCharacterData talkingCharacter = null)
    {
        DialogueModel dialogModel = (DialogueModel)model;
        // When choices are shown every participant gets talking brightness. Otherwise only the
        // participant that is the same object as talkingCharacter does, and the rest get listening
        // brightness.
        bool choicesPresent = dialogModel.getChoices().Length > 0;
        var allParticipants = dialogModel.AllParticipatingCharacters;
        if (choicesPresent)
        {
            var bightness = DialogueGlobalSettings.Instance.TalkingCharacterBrightness;
            foreach (var item in allParticipants)
                ChangeCharactersBrightness(item, bightness);
        }
        else
        {
            float brigtness;
            foreach (var item in allParticipants)
            {
                if (item == talkingCharacter)
                    brigtness = DialogueGlobalSettings.Instance.TalkingCharacterBrightness;
                else
                    brigtness = DialogueGlobalSettings.Instance.ListeningCharacterBrightness;
                ChangeCharactersBrightness(item, brigtness);
            }
        }
    }

    private void ResetLastCharactersBrightness()
    {
        DialogueModel dialogModel = (DialogueModel)model;
        var allParticipants = dialogModel.AllParticipatingCharacters;
        foreach (var item in allParticipants)
        {
            if (item.IsStoryteller)
                continue;
            var charactersMeshRenderer = item.CharacterModel.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (var item2 in charactersMeshRenderer)
                item2.material.SetFloat("_Brightness", 1f);
        }
    }

    private void ChangeCharactersBrightness(DialogueCharacterData character, float brigtness)
    {
        // Storytellers are skipped, so their CharacterModel is never touched.
        if (character.IsStoryteller)
            return;
        var charactersMeshRenderer = character.CharacterModel.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (var item2 in charactersMeshRenderer)
            item2.material.SetFloat("_Brightness", brigtness);
    }

    private void CharacterModelsInitialSetup()
    {
    }

    private void CharacterModelsCleanUp()
    {
        // Sets "_LightDenominator" to 0 on every material of each non-storyteller participant.
        DialogueModel dialogModel = (DialogueModel)model;
        var allParticipants = dialogModel.AllParticipatingCharacters;
        foreach (var item in allParticipants)
        {
            if (item.IsStoryteller)
                continue;

            var charactersMeshRenderer = item.CharacterModel.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (var item2 in charactersMeshRenderer)
                item2.material.SetFloat("_LightDenominator", 0);
        }
    }

    /// <summary>
    /// Plays the writing sound from the global settings, the same sound for every speaker.
    /// </summary>
    private void PlayCharacterVoice(DialogueCharacterData _characterData)
    {
        MasterAudio.PlaySound(DialogueGlobalSettings.Instance.WritingSound);
    }
}
