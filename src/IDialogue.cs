/*
 * Drives a dialogue: start and end it, step or choose onward, and read the current text, choices
 * and speaker.
 */
using UnityEngine;

public interface IDialogue
{
	void begin();
	void end();
	bool hasEnded();
	
	void nextElement();
	
	void makeChoice(int _choiceIndex);
	
	string getCurrentText();
	string[] getCurrentChoices();
	string getCurrentCharacter();
}
