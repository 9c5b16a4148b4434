using UnityEngine;

/// <summary>
/// Asks the player to rate the game until they accept once; the answer is kept in the prefs.
/// </summary>
public class RateAppController : Controller
{
	public static readonly string RATE_APP_ACCEPTED = "RATE_APP_ACCEPTED";

	[SerializeField]
	private string storeUrl = "http://weldedex.example";

	public void AskForRating()
	{
		if (StoredData.LoadIntValue(RATE_APP_ACCEPTED) != 1)
		{
			enable();
		}
	}

	private void rate()
	{
		StoredData.SaveIntValue(RATE_APP_ACCEPTED, 1);
		Application.OpenURL(storeUrl);
		disable();
	}

	private void later()
	{
		disable();
	}
}
