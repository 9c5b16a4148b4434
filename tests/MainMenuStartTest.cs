/*
 * A fresh host start plays the preloader movie, then shows the main menu in MENU state with New
 * game.
 */
using Xunit;

public class MainMenuStartTest : HostTest
{
	[Fact]
	public void PreloaderPlaysTheMovieThenTheMainMenuShows()
	{
		Start();
		string output = Run("wait 2\nscreen");
		Assert.Contains("PlayFullScreenMovie:", output);
		Assert.Contains("scene Level_02_MainMenu", output);
		Assert.Contains("state MENU", output);
		Assert.Contains("\"New game\"", output);
	}
}
