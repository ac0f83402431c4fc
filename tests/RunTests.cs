using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The run: drawing the slope, riding and jumping, jump zones, gates, coins and the magnet.</summary>
public class RunTests
{
	// Finger low for 3 s, then higher: the skier rides down, then up, past the first gates.
	const string LowThenHigh = "touch 480 200; move 480 110; wait 3; move 480 260; ";

	[Fact]
	public void DrawAndRide()
	{
		string[] s = Screens("wait 20; touch 480 300; wait 3; screen; move 480 60; wait 1.5; screen");

		Assert.Contains("on the slope", s[0]);
		Assert.Matches(@"speed: [0-9.]+ km/h", s[0]);
		Assert.InRange(Number(s[0], "score"), 1, 5000);	// the 20 s on the start screen score nothing
		Assert.Contains("on the slope", s[1]);
		Assert.True(Number(s[1], "skier: x") > Number(s[0], "skier: x"));
		Assert.True(Number(s[1], "speed") > Number(s[0], "speed"));	// downhill
		Assert.True(Number(s[1], "score") > Number(s[0], "score"));
	}

	[Fact]
	public void JumpOffARampAboveTheViewAndLand()
	{
		string[] s = Screens("touch 480 100; wait 3; screen; move 560 470; wait 1.2; screen; wait 2.8; screen");

		Assert.Contains("on the slope", s[0]);
		Assert.Contains("in the air", s[1]);
		Assert.True(Number(s[1], "skier: x=[0-9.]+ y") > 5);
		Assert.Contains("one-shot: crowd_cheer", s[1]);
		Assert.Contains("on the slope", s[2]);
	}

	[Fact]
	public void LiftingTheFingerEndsTheSlopeAndASlowJumpIsBoosted()
	{
		string[] s = Screens("touch 480 200; wait 3; screen; release; wait 0.6; screen; touch 600 60; wait 1.5; screen; wait 4; screen");

		Assert.Contains("in the air", s[1]);
		Assert.True(Number(s[1], "speed") > Number(s[0], "speed"));
		Assert.Contains("on the slope", s[2]);
		Assert.InRange(Number(s[3], "speed"), 30, 37.5);	// boosted up to medium speed on the flat, not beyond
	}

	[Fact]
	public void JumpZoneIsAnnouncedShownAndJumped()
	{
		// A lane change every 6 s keeps off the lane trap; the ride down from the top lane brings speed for the first zone, at 16 s.
		string[] s = Screens("touch 480 150; wait 6; move 480 340; wait 6; move 480 150; wait 3.6; screen; wait 1.2; screen; "
			+ "wait 0.25; screen; wait 1.5; screen; wait 1.5; screen", seed: 133);

		Assert.Matches(@"jumpDistance: \d+", s[0]);
		Assert.Matches(@"jumpZone x1, .*noSlope x\d+", s[1]);
		Assert.Contains("in the air", s[2]);
		Assert.Contains("on the slope", s[3]);
		Assert.Matches(@"gateDistance: \d+", s[4]);	// gates go on past the zone
	}

	[Fact]
	public void GateIsAnnouncedAndPassedInTheAir()
	{
		// Lower first for more speed, so the jump off the rise carries through the gate.
		string[] s = Screens("touch 480 200; move 480 60; wait 3; move 480 260; screen; wait 2; screen", seed: 93);

		Assert.Matches(@"gateDistance: \d+", s[0]);
		Assert.Contains("multiplier: 1\n", s[0]);
		Assert.Contains("multiplier: 3\n", s[1]);
		Assert.Matches(@"scoreInfo: \+\d+", s[1]);
		Assert.Contains("greenMark x2", s[1]);
		Assert.Contains("one-shot: gate_fly", s[1]);
		Assert.DoesNotContain("gateDistance", s[1]);	// its arrow left as it came into view
	}

	[Fact]
	public void GateArrowIsHalfInOnceItsGateHasComeHalfWay()
	{
		string[] s = Screens("touch 480 200; wait 0.1; screen; wait 1.7; screen; wait 0.2; screen");

		float atSpawn = Number(s[0], "gateDistance");
		Assert.True(Number(s[1], "gateDistance") > atSpawn / 2);
		Assert.DoesNotContain("picture gateArrow", s[1]);
		Assert.True(Number(s[2], "gateDistance") <= atSpawn / 2);
		Assert.Contains("picture gateArrow", s[2]);
	}

	[Theory]
	[InlineData(20, LowThenHigh + "wait 0.5", "multiplier: 2\n", "one-shot: gate_pass")]	// through on the slope: +1
	[InlineData(20, LowThenHigh + "wait 2", "multiplier: 1\n", "one-shot: gate_miss")]	// missed: 2 * 2/3, rounded down
	[InlineData(1, "touch 480 100; wait 3; move 560 470; wait 1.8", "multiplier: 1\n", "scoreInfo: +", "one-shot: gate_pass")]	// over the view
	public void GatesCountAsTheSkierPasses(int seed, string commands, params string[] shown)
	{
		string screen = Screens(commands + "; screen", seed)[0];

		Assert.All(shown, line => Assert.Contains(line, screen));
	}

	[Fact]
	public void TouchingADisruptionGateKills()
	{
		string screen = Screens(LowThenHigh + "wait 3.8; screen", seed: 2)[0];

		Assert.Contains("one-shot: crash", screen);
		Assert.Contains("barrier x1", screen);
		Assert.Contains("redMark x2", screen);
		Assert.DoesNotContain("skier: x=", screen);
	}

	[Fact]
	public void TunnelChainScoreGrowsAndRaisesTheMultiplier()
	{
		string[] s = Screens("touch 480 200; wait 10; screen; wait 0.5; screen; wait 2; screen", seed: 50);

		Assert.Contains("one-shot: tunnel_ping", s[0]);
		Assert.True(Number(s[1], @"scoreInfo: \+") > Number(s[0], @"scoreInfo: \+"));
		Assert.True(Number(s[2], @"scoreInfo: \+") > Number(s[1], @"scoreInfo: \+"));
		Assert.True(Number(s[2], "multiplier") > Number(s[0], "multiplier") + 4);
	}

	[Fact]
	public void NoTunnelArrowStaysOnTheGameOverScreen()
	{
		// The first run ends while a tunnel is being laid, so later tunnels are laid from gates that
		// come back out of turn; the fifth run dies with its tunnel ahead.
		string run = "touch 480 200; wait 10; release; wait 3; screen; click continue; wait 1.5; ";
		string[] s = Screens("touch 480 200; wait 9; release; wait 3; click continue; wait 1.5; " + run + run + run + run);

		Assert.Equal(4, s.Length);
		Assert.All(s, screen => Assert.Contains("panel: gameOver", screen));
		Assert.All(s, screen => Assert.DoesNotContain("Distance", screen));
	}

	[Fact]
	public void EveryRunAnnouncesItsFirstTwoGates()
	{
		string run = "touch 480 200; wait 1; screen; wait 3; release; wait 3; click continue; wait 1.5; ";
		string[] s = Screens(run + run + run, seed: 2);

		Assert.Equal(3, s.Length);
		Assert.All(s, screen => Assert.Equal(2, Regex.Matches(screen, @"(gate|barrier|tunnel)Distance: \d+").Count));
	}

	[Fact]
	public void CoinIsAnnouncedAndCollected()
	{
		string[] s = Screens("touch 480 100; wait 4; screen; wait 2; screen", seed: 156);

		Assert.Matches(@"coinDistance: \d+", s[0]);
		Assert.Contains("coins: 50\n", s[0]);
		Assert.Contains("coinInfo: +1 coin\n", s[1]);
		Assert.Contains("coins: 52\n", s[1]);
		Assert.Contains("one-shot: coin", s[1]);
	}

	[Fact]
	public void MagnetCountsDownAndWaitsForItsCooldown()
	{
		string[] s = Screens("touch 480 300; wait 1; click magnet; screen; wait 4.5; screen; wait 1; screen; click magnet; screen");

		Assert.Contains("magnetTime: 5\n", s[0]);
		Assert.Contains("magnetTime: 0.5\n", s[1]);
		Assert.DoesNotContain("magnetTime", s[2]);
		Assert.DoesNotContain("magnetTime", s[3]);
	}

	[Fact]
	public void MagnetPullsInCoinsWithinItsRange()
	{
		string run = "touch 480 320; wait 1; {0}; wait 1.5; screen";

		Assert.Contains("coins: 50\n", Screens(string.Format(run, "wait 0.0167"), seed: 4)[0]);
		Assert.Contains("coins: 51\n", Screens(string.Format(run, "click magnet"), seed: 4)[0]);
	}

	// Level 6: the magnet lasts 10 s, its cooldown 15 s.
	[Theory]
	[InlineData("wait 15", true)]
	[InlineData("click pause; wait 20; click resume; wait 3.5", false)]
	[InlineData("release; wait 4; click continue; wait 2; touch 480 300; wait 1", true)]
	public void MagnetIsReadyAgainAfterItsCooldownOrGameOver(string meanwhile, bool ready)
	{
		string prefs = Player.NewPrefs("i magnet_level=6");
		string screen = Screens("touch 480 300; wait 1; click magnet; wait 1; " + meanwhile + "; click magnet; screen", 4, prefs)[0];

		Assert.Equal(ready, screen.Contains("magnetTime: 10\n"));
	}

	// The screens printed during the run, each from its "panel: game" line on; other screens are left out.
	static string[] Screens(string commands, int seed = 1, string prefs = null)
	{
		string output = Player.Play(commands + "; quit", prefs, seed);
		return output.Split("panel: game").Skip(1).Select(s => "panel: game" + s).ToArray();
	}

	// The first number after the given label, dots between thousands left out.
	static float Number(string screen, string label)
	{
		string value = Regex.Match(screen, label + @":? ?=?(-?[0-9.]+)").Groups[1].Value;
		return float.Parse(label == "score" ? value.Replace(".", "") : value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
