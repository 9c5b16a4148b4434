/*
 * On Start, plays the promo movie full-screen with hidden controls, then loads the main menu
 * scene. The movie path is always taken from the Android field.
 */
using UnityEngine;

public class Preloader : MonoBehaviour
{
	[SerializeField]
	private string pathToIOSPromoMovie;
	[SerializeField]
	private string pathToAndroidPromoMovie;

	

	private string PathToMovie {
		get {
			string movie = string.Empty;

			movie = pathToAndroidPromoMovie;

			return movie;
		}
	}

	void Start ()
	{
		TryToPlayVideo ();
		Application.LoadLevel ("Level_02_MainMenu");
	}

	void TryToPlayVideo ()
	{
		Handheld.PlayFullScreenMovie (PathToMovie, Color.black, FullScreenMovieControlMode.Hidden);
	}

}
