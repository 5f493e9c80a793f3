/*
 * Holds one step of a scripted conversation: its action kind, the animation to play, and the line
 * and sound that go with it.
 */
using UnityEngine;

public class ConvoSegment : Component
{
	public string action;

	public string prefix;

	public string animation;

	public string dialogueText;

	public string soundFile;

	public bool resetAfter;

	public ConvoSegment(string prefix_, string action_, string animation_ = null, bool resetAfter_ = false, string soundFile_ = null, string dialogueText_ = null)
	{
		action = action_;
		prefix = prefix_;
		// String concatenation treats a null prefix as empty, so HACK entries keep their bare
		// name.
		animation = prefix_ + animation_;
		dialogueText = dialogueText_;
		soundFile = soundFile_;
		resetAfter = resetAfter_;
		// Translation is looked up by the sound file name, only when both text and sound are
		// given; a missing key restores the literal text unless missing entries are to be shown.
		if (dialogueText != null && dialogueText.Length > 0 && soundFile != null && soundFile.Length > 0)
		{
			bool found = false;
			dialogueText = Localization.Translate(soundFile, out found);
			if (!found && !Localization.displayMissing)
			{
				dialogueText = dialogueText_;
			}
		}
		// TALK and WALK without an animation fall back to talk or walk.
		if (action.Equals("TALK"))
		{
			if (animation_ == null)
			{
				animation = "talk";
			}
		}
		else if (action.Equals("WALK") && animation_ == null)
		{
			animation = "walk";
		}
	}
}
