/*
 * Opens and closes the unlock popup. showPopup sets up the model and view on every call, hands the
 * texts, portrait, atlas, type and card name to the view, and shows it; closePopup hides the view.
 */
using UnityEngine;

public class UnlockedPopupController : Controller
{
 
	public void showPopup(string portraitSpriteName, string headerText, string descriptionDext, UIAtlas customPortraitAtlas = null, UnlockedPopupModel.Type contentType = UnlockedPopupModel.Type.Default, string cardName = "")
    {
		setupModelAndView();
		((UnlockedPopupView)view).setData(headerText,
		                  descriptionDext,
		                  portraitSpriteName,
		                  customPortraitAtlas, contentType, cardName);
		((UnlockedPopupView)view).show();
	}

	public UnlockedPopupModel getPopupModel()
	{
		return (UnlockedPopupModel)model;
	}

	public void closePopup()
	{
		done();
	}

	private void done()
	{
		((UnlockedPopupView)view).hide();
	}
}
