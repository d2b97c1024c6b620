using Xunit;

// jobs 1 and 3: the splash leads to the start page, and a 1v1 skirmish starts with both players' worker and command centre
public class StartTests
{
	[Fact]
	public void SplashThenStartPageThenSkirmish()
	{
		Game.Start();
		// Straight after starting, the splash scene is up. The start page follows by the 7-second
		// wait.
		Assert.Contains("scene MainPage", Game.Do("show"));
		string start = Game.Do("wait 7", "show");
		Assert.Contains("scene StartPage01", start);
		// the set-up page's start button is not there before its map is picked, nor the game's option panel
		Assert.Equal("no button Start1V1\nno button SaveButton\n", Game.Do("button Start1V1", "button SaveButton").Replace("\r", ""));
		string map = Game.Do("button Map105", "button Start1V1", "wait 6", "show");
		Assert.Contains("scene Railway", map);
		// A skirmish starts with 6000 resources and 2 of 200 population.
		Assert.Contains("ResourceText: 6000", map);
		Assert.Contains("PopulationText: 2 / 200", map);
		Assert.Matches("NFUnit .* player 1 ", map);
		Assert.Matches("NFUnit .* player 2 ", map);
		Assert.Matches("NFBuilding .* player 1 ", map);
		Assert.Matches("NFBuilding .* player 2 ", map);
	}
}
