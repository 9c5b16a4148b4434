// Stand-in for NGUI 2.x's UILabel (plug-in not shipped): keeps its text; no font, no wrapping.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// NGUI wraps the text to the label's size here; the stand-in has no font, so it is the text itself.
	public string processedText
	{
		get { return mText; }
	}
}
