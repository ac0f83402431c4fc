/*
 * Plays a fresh start through Player.Play and checks the start screen, the first game screen and a
 * rising score.
 */
using Xunit;

/// <summary>Starting the game and a run, as a new player would.</summary>
public class LaunchTests
{
	[Fact]
	public void StartScreenThenARun()
	{
		// Index 0 holds whatever comes before the first "panel: ", so the three screens are 1 to
		// 3.
		string[] screens = Player.Play("screen; touch 480 200; wait 3; screen; wait 1; screen").Split("panel: ");

		Assert.Contains("start\n", screens[1]);
		Assert.Contains("coins: 50\n", screens[1]);
		Assert.Contains("tip: ", screens[1]);

		Assert.StartsWith("game\n", screens[2]);
		Assert.Matches(@"speed: [0-9.]+ km/h", screens[2]);
		Assert.Matches(@"skier: x=\S+ y=\S+ (on the slope|in the air)", screens[2]);
		Assert.True(Player.Score(screens[3]) > Player.Score(screens[2]));
	}
}
