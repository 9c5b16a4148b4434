/*
 * Holds the active Dialogue and turns its state into strings and character setups for
 * DialogueView. setDialogue initializes the view, places the characters, begins the dialogue and
 * refreshes. nextElement and selectChoice advance the dialogue, update the speaker, refresh the
 * view and then check for the end. checkForEnd closes the view, removes the characters, tells the
 * dialogues GUI and drops the dialogue. updateCharacters also installs the view's OnRefreshed
 * callback, which refreshView runs last and which starts the talk animations.
 */
using UnityEngine;
using System.Collections;

public class DialogueModel : Model
{
    public DialogueCharacterData[] AllParticipatingCharacters => currentDialogue.Characters.CharactersData.ToArray();
    private Dialogue currentDialogue;

    public void setDialogue(Dialogue _dialogue)
    {
        currentDialogue = _dialogue;
        view.initializeView();
        if (currentDialogue != null)
        {
            setCharacters();
            currentDialogue.begin();
            updateCharacters();
            view.refreshView();
        }
    }

    public string getMainText()
    {
        if (currentDialogue != null)
            return LanguageManager.Instance.getValue(currentDialogue.DialogueFileName + "_" + currentDialogue.getCurrentText());
        else
            return string.Empty;
    }

    public string[] getChoices()
    {
        if (currentDialogue != null)
        {
            // Only the length of the returned choices is used. Each entry is overwritten with the
            // translation of the main text key plus "_" and its index, such as "Intro_12_1".
            var translate = currentDialogue.getCurrentChoices();
            for (int i = 0; i < translate.Length; i++)
                translate[i] = LanguageManager.Instance.getValue(currentDialogue.DialogueFileName + "_" + currentDialogue.getCurrentText() + "_" + i);

            return translate;
        }
        else
        {
            return null;
        }
    }

    public void nextElement()
    {
        // While choices are shown, advancing does nothing, so only selectChoice can move past a
        // choice point.
        if (currentDialogue != null && currentDialogue.getCurrentChoices().Length == 0)
        {
            currentDialogue.nextElement();
            updateCharacters();
            view.refreshView();
            checkForEnd();
        }
    }

    public void selectChoice(int _index)
    {
        if (currentDialogue != null)
        {
            currentDialogue.makeChoice(_index);
            checkForEnd();
            // checkForEnd may have set currentDialogue to null, so the dialogue is checked again
            // before updating.
            if (currentDialogue != null)
            {
                updateCharacters();
                view.refreshView();
            }
        }
    }

    private void checkForEnd()
    {
        if (currentDialogue.hasEnded())
        {
            view.disableView();
            destroyCharacters();
            GameGUIController.Instance.DialoguesGUI.endDialogue();
            currentDialogue = null;
        }
    }

    private void destroyCharacters()
    {
        currentDialogue.Characters.destroyDialogueCharacters();

        GameMaster.Instance.Player.AnimationController.resetAnimationToDefault();
        // Casts down from 2 units above the player for up to 10 units against the given layer
        // mask. If it hits, the player stands 0.3 units above the hit point; otherwise the player
        // is only lifted 0.3 units.
        if (Physics.Raycast(GameMaster.Instance.Player.transform.position + Vector3.up * 2,
                                Vector3.down, out RaycastHit hit, 10, 8193))
        {
            GameMaster.Instance.Player.transform.position = hit.point + Vector3.up * 0.3f;
        }
        else
        {
            GameMaster.Instance.Player.transform.Translate(Vector3.up * 0.3f);
        }
    }

    private void setCharacters()
    {
        currentDialogue.Characters.setupDialogueCharacters(currentDialogue.transform);

        string rightCharacter = currentDialogue.Characters.getRightCharacter();
        (view as DialogueView).setRightCharacter(
            LanguageManager.Instance.getValue(rightCharacter),
            currentDialogue.Characters.getCharacterData(rightCharacter));

        // A left character is placed only when more than one character takes part. The right
        // character is always set first.
        if (currentDialogue.Characters.CharactersData.Count > 1)
        {
            string leftCharacter = currentDialogue.Characters.GetNotMageCharacterName();
            (view as DialogueView).setLeftCharacter(
                LanguageManager.Instance.getValue(leftCharacter),
                currentDialogue.Characters.getCharacterData(leftCharacter));
        }
    }

    private void updateCharacters()
    {
        string speakingCharacterName = currentDialogue.getCurrentCharacter();
        DialogueCharacterData speakingCharacterData = currentDialogue.Characters.getCharacterData(speakingCharacterName);
        GameObject talkingCharacterModel = speakingCharacterData.CharacterModel;

        // Builds the list of listeners by skipping the speaker. For names [A, B, C] with B
        // speaking, A goes to index 0, and C goes to index 1 because difference is 1 by then. This
        // requires the speaker's name to appear exactly once among the names.
        string[] _listeningCharactersNames = new string[currentDialogue.Characters.getCharacterNames().Length - 1];
        int difference = 0;
        for (int i = 0; i < currentDialogue.Characters.getCharacterNames().Length; i++)
        {
            if (currentDialogue.Characters.getCharacterName(i).Equals(speakingCharacterName))
                difference++;
            else
                _listeningCharactersNames[i - difference] = currentDialogue.Characters.getCharacterName(i);
        }

        // A storyteller gets no model or side; only the listeners' talk animations are reset once
        // the view refreshes.
        if (speakingCharacterData.IsStoryteller)
        {
            (view as DialogueView).setNoneCharacter(
                   LanguageManager.Instance.getValue(speakingCharacterName),
                   speakingCharacterData);
            (view as DialogueView).OnRefreshed = () =>
                                                {
                                                    StartCoroutine(stopTalkAnimation(_listeningCharactersNames));
                                                };
        }
        else
        {
            // The speaker goes on the left if it is not the mage while a mage takes part, or if it
            // is not the right character. Otherwise it goes on the right.
            if ((!speakingCharacterName.Contains("PlayerMage") && currentDialogue.Characters.ContainsMage)
                || !currentDialogue.Characters.IsRightCharacter(speakingCharacterName))
            {
                (view as DialogueView).setLeftCharacter(
                    LanguageManager.Instance.getValue(speakingCharacterName),
                    speakingCharacterData);
            }
            else if (currentDialogue.Characters.IsRightCharacter(speakingCharacterName))
            {
                (view as DialogueView).setRightCharacter(
                    LanguageManager.Instance.getValue(speakingCharacterName),
                    speakingCharacterData);
            }

            (view as DialogueView).OnRefreshed = () =>
                                                {
                                                    // These run after refreshView has filled in the new
                                                    // text, so the listeners stop and the speaker starts
                                                    // together with the new line.
                                                    StartCoroutine(stopTalkAnimation(_listeningCharactersNames));
                                                    StartCoroutine(playTalkAnimation(talkingCharacterModel));
                                                };
        }
    }

    private IEnumerator playTalkAnimation(GameObject _model)
    {
        // After a short delay the Action parameter is set to 5 for 0.1 seconds and then back to 0,
        // which sends a one-off pulse to the Animator.
        yield return new WaitForSeconds(0.1f);
        Animator _animator = _model.GetComponentInChildren<Animator>();
        if (_animator != null)
        {
            _animator.SetBool("Reset", false);
            _animator.SetInteger("Action", 5);
            yield return new WaitForSeconds(0.1f);
            _animator.SetInteger("Action", 0);
        }
    }

    private IEnumerator stopTalkAnimation(string[] _modelNames)
    {
        // Storytellers are skipped; for the others "Reset" is set and Action is set to 0 on their
        // Animators.
        yield return new WaitForSeconds(0.01f);

        foreach (var characterName in _modelNames)
        {
            DialogueCharacterData _characterData = currentDialogue.Characters.getCharacterData(characterName);
            if (_characterData.IsStoryteller)
                continue;

            GameObject _characterModel = _characterData.CharacterModel;
            Animator _animator = _characterModel.GetComponentInChildren<Animator>();
            if (_animator != null)
            {
                _animator.SetBool("Reset", true);
                _animator.SetInteger("Action", 0);
            }
        }
    }
}
