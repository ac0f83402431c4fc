using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Death and game over, the lane trap, snow and frame rate, what follows the skier, and the
/// scenery.</summary>
public class GameOverAndSceneryTests
{
	[Fact]
	public void FallingEndsTheRunThenContinueLeadsToAFreshRun()
	{
		string prefs = Player.NewPrefs();
		// The skier falls at about 2.4 s: the first click comes too early, the second returns to the start screen.
		string[] s = Player.Play("touch 480 200; wait 1; release; wait 1.5; click continue; screen; "
			+ "wait 1; click continue; screen; wait 3; touch 480 200; wait 0.5; screen", prefs).Split("panel: ");

		Assert.StartsWith("gameOver\n", s[1]);
		Assert.Matches(@"finalScore: [1-9][0-9.]*\ntime: 00:00:0[2-4]:\d+\nfinalCoins: 50\nrank: Nr 1 in HighScore", s[1]);
		Assert.Contains("one-shot: crash", s[1]);
		Assert.Contains("Ad shown", s[1]);
		Assert.StartsWith("start\n", s[2]);
		Assert.StartsWith("game\n", s[3]);
		Assert.Matches(@"score: [1-9]\d{0,2}\n", s[3]);
		Assert.Contains("i coins=50", File.ReadAllText(prefs));
	}

	[Fact]
	public void AStoppedSlopeSetsNoMorePropsWhileTheFingerIsStillDown()
	{
		// The second run ends on a gate's barrier at about 7.5 s, the finger still down.
		string output = Player.Play("touch 480 200; wait 10; release; wait 3; click continue; wait 1.5; touch 480 200; wait 9; screen", seed: 8);

		Assert.Contains("panel: gameOver", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void ASkierKilledAtSpeedStillFallsOutOfTheRun()
	{
		// By 25 s this skier has hit a barrier at about 35 km/h and flies on while the camera stops.
		string[] s = Player.Play("touch 480 200; fps 10; wait 6; move 480 340; wait 6; move 480 120; wait 6; move 480 260; wait 6; "
			+ "move 480 340; wait 1; screen; wait 2; screen").Split("panel: ");

		Assert.StartsWith("game\n", s[1]);
		Assert.DoesNotContain("skier: x=", s[1]);
		Assert.Contains("one-shot: crash", s[1]);
		Assert.StartsWith("gameOver\n", s[2]);
	}

	[Fact]
	public void StayingInOneLaneBringsABarrierThatEndsTheRun()
	{
		// The lane trap's barrier is announced by 13 s; without it this run would not end by 21 s.
		string[] s = Player.Play("touch 480 200; wait 13; screen; wait 8; screen", seed: 9).Split("panel: ");

		Assert.Contains("skier: x=", s[1]);
		Assert.Contains("y=-0.8 on the slope", s[1]);
		Assert.Contains("barrierDistance: ", s[1]);
		Assert.StartsWith("gameOver\n", s[2]);
		Assert.Contains("one-shot: crash", s[2]);
	}

	[Fact]
	public void SnowFollowsSpeedAndTenFramesASecondHalveTheResolutionAndStopTheSnow()
	{
		// Lane changes every 8 s carry this skier through 34 s; the finger still draws at its height after the halving.
		string[] s = Player.Play("touch 480 150; fps 10; wait 2; screen; wait 6; move 480 300; wait 8; move 480 150; wait 8; "
			+ "move 480 300; wait 8; move 480 150; wait 2; screen; fps 60; click pause; click options; screen", seed: 2).Split("panel: ");

		Assert.True(Number(s[1], @"particles: snowTop (\d+)/s") > 150);
		Assert.DoesNotContain("resolution", s[1]);
		Assert.Contains("y=-1.9 on the slope", s[2]);
		Assert.Contains("resolution: 400x240", s[2]);
		Assert.DoesNotContain("particles: snow", s[2]);
		Assert.StartsWith("options\n", s[3]);
		Assert.Contains("snowState: Disabled", s[3]);
	}

	[Fact]
	public void CameraPointerTiltInfoCloakAndOutfitFollowTheSkier()
	{
		string prefs = Player.NewPrefs("s head=ski_0005_hat_red");
		string[] s = Player.Play("click menu; click options; click cloak; click back; click play; touch 480 300; wait 1.5; "
			+ "move 480 280; wait 0.2; move 480 260; wait 0.2; move 480 240; wait 0.2; move 480 220; wait 0.2; "
			+ "move 480 200; wait 0.25; screen; release; wait 0.2; screen", prefs).Split("panel: ");

		Assert.Matches(@"sprites: cloakPart x4, .*pointerMark x1, .*ski_0005_hat_red x1, .*skier x1", s[1]);
		Assert.True(Number(s[1], @"skier tilt: (-?\d+) degrees") < 0);
		Assert.Equal(Number(s[1], @"skier: x=(\S+)"), Number(s[1], @"playerInfo at x=(\S+)"));
		Assert.Equal(Number(s[1], @"skier: x=\S+ y=(\S+)") + 1.5, Number(s[1], @"playerInfo at x=\S+ y=(\S+)"), 1);
		Assert.DoesNotContain("pointerMark", s[2]);
		Assert.Contains("skier x1", s[2]);
	}

	[Fact]
	public void SceneryRisesInSetsPropsOnTheSlopeSinksAtGameOverAndComesBack()
	{
		string[] s = Player.Play("screen; wait 1.5; screen; touch 480 200; wait 2; screen; release; wait 4; screen; "
			+ "click continue; wait 1.5; screen").Split("panel: ");

		Assert.DoesNotContain("scenery mountains", s[1]);
		Assert.Matches(@"scenery mountains: (\S+,-2.5 ?)+\n", s[2]);
		Assert.Matches(@"scenery slopeProps: \S+", s[3]);
		Assert.StartsWith("gameOver\n", s[4]);
		Assert.DoesNotContain("scenery", s[4]);
		Assert.StartsWith("start\n", s[5]);
		Assert.Matches(@"scenery mountains: (\S+,-2.5 ?)+\n", s[5]);
	}

	[Fact]
	public void PropsOfARunAfterAGameOverStayWhereTheyStand()
	{
		// Every prop in view is still there a quarter second later, moved back by the skier's way.
		string[] s = Player.Play("touch 480 200; wait 3; release; wait 4; click continue; wait 2; touch 480 200"
			+ string.Concat(Enumerable.Repeat("; wait 0.25; screen", 28))).Split("panel: game").Skip(1).ToArray();

		Assert.Equal(28, s.Length);
		for (int i = 1; i < s.Length; i++)
		{
			float way = Number(s[i], @"skier: x=(\S+)") - Number(s[i - 1], @"skier: x=(\S+)");
			foreach (float x in Props(s[i - 1]).Where(x => x - way > -8))
				Assert.Contains(Props(s[i]), y => System.Math.Abs(x - way - y) < 0.25);
		}
	}

	[Fact]
	public void CloudsDriftAtTheirLayersPaceOnce()
	{
		string[] s = Player.Play("wait 1.5; screen; wait 2; screen").Split("panel: ");

		// The start screen drifts as a skier at start speed, 7 units a second; clouds take 0.05 of it.
		Assert.Equal(0.7, Number(s[1], @"scenery clouds: (\S+),") - Number(s[2], @"scenery clouds: (\S+),"), 1);
	}

	[Fact]
	public void AllCloudsAreBackInTheSkyAfterAGameOver()
	{
		string output = Player.Play("touch 480 200; wait 1; release; wait 4; click continue; wait 3; screen", seed: 2);
		string[] heights = Regex.Matches(output, @"scenery (far)?[cC]louds: (.*)").SelectMany(m => m.Groups[2].Value.Split(' '))
			.Select(p => p.Split(',')[1]).ToArray();

		Assert.NotEmpty(heights);
		Assert.All(heights, y => Assert.True(float.Parse(y, CultureInfo.InvariantCulture) >= 2, y));
	}

	[Fact]
	public void FarCloudsRiseWithTheNearOnesAfterALongGameOver()
	{
		string output = Player.Play("touch 480 200; wait 1; release; wait 8; click continue; wait 0.1; screen", seed: 4);

		Assert.Matches(@"scenery farClouds: (\S+,-\S+ ?)+\n", output);
	}

	[Fact]
	public void ARecordOutsideTheTopFiveIsNotWorthy()
	{
		string prefs = Player.NewPrefs("i hss_1=90000", "i hss_2=80000", "i hss_3=70000", "i hss_4=60000", "i hss_5=50000");
		string output = Player.Play("touch 480 200; wait 1; release; wait 4; screen", prefs);

		Assert.Contains("rank: Score not worthy of HighScore", output);
		Assert.Contains("i hss_5=50000", File.ReadAllText(prefs));
	}

	// The run ends in the lane trap; the game-over screen shows idle snow unless the frame rate stopped it.
	[Theory]
	[InlineData(25, false)]
	[InlineData(60, true)]
	public void FrameRateOverThirtySecondsDecidesTheSnowButKeepsTheResolution(int fps, bool snow)
	{
		string output = Player.Play("fps " + fps + "; touch 480 200; wait 31; screen");

		Assert.DoesNotContain("resolution: ", output);
		Assert.Equal(snow, output.Contains("particles: snowTop 150/s"));
	}

	[Fact]
	public void ARunAfterRestartingFromPauseStartsAfreshAndStillSetsProps()
	{
		string output = Player.Play("touch 480 200; wait 1; screen; wait 1; click pause; click restart; release; wait 2; "
			+ "touch 480 200; wait 1; screen; wait 11; screen");

		Assert.DoesNotContain("Exception", output);
		MatchCollection skier = Regex.Matches(output, "skier: x=.*");
		Assert.Equal(skier[0].Value, skier[1].Value);	// the world is back where the first run began
		Assert.Matches(@"scenery slopeProps: \S+", output);
	}

	static float[] Props(string screen)
	{
		return Regex.Match(screen, @"scenery slopeProps: (.*)").Groups[1].Value.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)
			.Select(p => float.Parse(p.Split(',')[0], CultureInfo.InvariantCulture)).ToArray();
	}

	static float Number(string screen, string pattern)
	{
		return float.Parse(Regex.Match(screen, pattern).Groups[1].Value, CultureInfo.InvariantCulture);
	}
}
