/*
 * Drives the game with command scripts (touch, move, release, wait, click, key, slide, screen)
 * through Player.Play and checks the printed screens. Screens cuts that output into one entry for
 * each screen command, and Line, Panel, Skier, Arrows and Coins each pick one value out of an
 * entry. Two Play calls given the same file from Player.NewPrefs share settings and high scores,
 * which is how the tests check that settings and scores are kept. Passing the same seed to two
 * plays makes them comparable, so the only difference between them is the option under test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The screens around the run: pause, back key, menus, help, options, high scores, quit, sound.</summary>
public class ScreenTests
{
	/// <summary>
	/// Hold for 1 s, let go, then wait 6 s. RestartButtonShowsTheNotStartedScreen checks that the
	/// panel after this is gameOver.
	/// </summary>
	const string Die = "touch 480 200; wait 1; release; wait 6";

	[Fact]
	public void PauseFreezesTheRunAndResumeCountsDown()
	{
		// s[0] is the running game and s[1] the pause. s[2] is taken just after resume, and s[3]
		// to s[5] are three points later in the countdown.
		var s = Screens("touch 480 200; wait 2; screen; click pause; wait 2; screen; click resume; screen; "
			+ "wait 1; click pause; key Escape; screen; wait 1; screen; wait 1.1; screen");

		Assert.StartsWith("panel: pause\n", s[1]);
		Assert.DoesNotContain("snowTop", s[1]);
		Assert.Equal(Skier(s[0]), Skier(s[1]));
		Assert.Contains("resumeTimer: 3\n", s[2]);
		Assert.Equal(Player.Score(s[0]), Player.Score(s[2]));
		// A pause click and Escape during the countdown leave it reading 2 one second later, with
		// the game panel up.
		Assert.Contains("resumeTimer: 2\n", s[3]);
		Assert.StartsWith("panel: game\n", s[3]);
		Assert.Contains("resumeTimer: 1\n", s[4]);
		Assert.DoesNotContain("resumeTimer", s[5]);
		Assert.Contains("particles: snowTop", s[5]);
		Assert.NotEqual(Skier(s[0]), Skier(s[5]));
		// After resume the waits add up to 1 + 1 + 1.1 = 3.1 s, and the 3 s countdown uses most of
		// that. About 0.1 s of running therefore separates s[5] from s[0], which is why the range
		// is small.
		Assert.InRange(Player.Score(s[5]) - Player.Score(s[0]), 1, 300);
	}

	[Fact]
	public void LeavingFromPause()
	{
		// s[0] to s[3] are help, options and high scores, each opened from pause, then pause again
		// after the last back. s[4] comes after restart.
		var s = Screens("touch 480 200; wait 2; click pause; click help; screen; click back; click options; screen; "
			+ "click back; click highscores; screen; click back; screen; click restart; release; wait 0.9; screen; "
			+ "touch 480 200; wait 0.1; screen; release; wait 0.3; touch 480 200; wait 2; screen; click pause; click menu; screen");

		Assert.Equal(new[] { "help", "options", "highscores", "pause" }, s.Take(4).Select(Panel));
		Assert.Equal("start", Panel(s[4]));
		Assert.DoesNotContain("gameOver", s[4]);
		Assert.DoesNotMatch("skier|gate|coin x", Line(s[4], "sprites"));
		Assert.DoesNotContain("picture ", s[4]);
		// A 0.1 s touch leaves the start panel up, while the later 2 s hold, after a release,
		// starts the run.
		Assert.Equal("start", Panel(s[5]));
		Assert.Equal("game", Panel(s[6]));
		Assert.Equal("mainMenu", Panel(s[7]));
		Assert.DoesNotContain("skier", s[7]);
	}

	[Fact]
	public void MainMenuLeadsToEachScreenAndBack()
	{
		// The shop button leads to the panel named custom, and each back returns to the main menu.
		var s = Screens("click menu; screen; click shop; screen; click back; screen; click help; screen; click back; screen; "
			+ "click options; screen; click back; screen; click highscores; screen; click back; screen; click play; screen");

		Assert.Equal(new[] { "mainMenu", "custom", "mainMenu", "help", "mainMenu", "options", "mainMenu",
			"highscores", "mainMenu", "start" }, s.Select(Panel));
	}

	[Fact]
	public void BackKeyStepsBackEverywhere()
	{
		string prefs = Player.NewPrefs();
		// Each Escape is checked by the screen after it. On start it opens the quit dialog and a
		// second press closes it; on pause it resumes with the countdown; after game over it goes
		// to start; on help it returns to the main menu; on the main menu it opens the quit
		// dialog.
		var s = Screens("key Escape; screen; key Escape; screen; touch 480 200; wait 2; key Escape; click options; key Escape; screen; "
			+ "key Escape; screen; release; wait 6; key Escape; screen; click menu; click help; key Escape; screen; "
			+ "key Escape; click cancel; screen; key Escape; click quit; screen", prefs);

		Assert.Contains("panel: quitDialog\n", s[0]);
		Assert.DoesNotContain("quitDialog", s[1]);
		Assert.Equal("pause", Panel(s[2]));
		Assert.Contains("resumeTimer: 3\n", s[3]);
		Assert.EndsWith("Ad shown\n", s[3]);	// printed on leaving game over, before the next screen
		Assert.Equal("start", Panel(s[4]));
		Assert.Equal("mainMenu", Panel(s[5]));
		Assert.Equal("mainMenu", Panel(s[6]));
		Assert.DoesNotContain("quitDialog", s[6]);
		// The last screen command, after quit, prints nothing, so there are seven entries. The
		// prefs file then holds a positive first high score.
		Assert.Equal(7, s.Count);
		Assert.Matches(@"i hss_1=[1-9]", File.ReadAllText(prefs));
	}

	[Fact]
	public void HelpTipsWrapBothWays()
	{
		// There are six tips: prev from tip 1 wraps to tip 6, and two nexts from there wrap
		// through tip 1 to tip 2.
		var s = Screens("click menu; click help; screen; click prev; screen; click next; click next; screen");

		Assert.Matches("tipText: Touch and hold.*\ntipIndex: Tip #1\n", s[0]);
		Assert.Matches("tipText: Spend your coins.*\ntipIndex: Tip #6\n", s[1]);
		Assert.Matches("tipText: Fly through.*\ntipIndex: Tip #2\n", s[2]);
	}

	[Fact]
	public void OptionsSetTheSoundAndAreKept()
	{
		string prefs = Player.NewPrefs();
		// s[0] is read after save in the same play. next is a new play on the same prefs file, so
		// the matching next[1] shows the settings were stored.
		var s = Screens("click menu; click options; slide music 0.8; slide fx 0.2; click tutorials; click snow; click save; wait 1; screen", prefs);
		var next = Screens("wait 1; screen; click menu; click options; screen", prefs);

		foreach (string screen in new[] { s[0], next[1] })
		{
			// Red and green run opposite on each thumb: 0.8 gives r=0.20 g=0.80, and 0.2 gives
			// r=0.80 g=0.20.
			Assert.Contains("slider music: 0.80 thumb r=0.20 g=0.80 b=0.00\n", screen);
			Assert.Contains("slider fx: 0.20 thumb r=0.80 g=0.20 b=0.00\n", screen);
			Assert.Contains("tutorialsState: Disabled\ncloakState: Disabled\nsnowState: Disabled\n", screen);
			Assert.Contains("sound: menuMusic menu_theme 0.56\n", screen);
			Assert.DoesNotContain("snowTop", screen);
		}
		Assert.Equal("start", Panel(next[0]));
		// With tutorials off, the start panel shows no tip, unlike the fresh launch in
		// LaunchTests.
		Assert.DoesNotContain("tip:", next[0]);
	}

	[Fact]
	public void CloakDoublesScoreAndCoins()
	{
		// A lane change halfway meets coins at two heights.
		string run = "click back; click play; touch 480 200; wait 4; move 480 120; wait 4; screen";
		// Clicking cloak twice leaves it off without saving, while the second play saves it on.
		// Both plays use seed 5, so only the cloak differs.
		string plain = Player.Play("click menu; click options; click cloak; click cloak; " + run, seed: 5);
		string cloak = Player.Play("click menu; click options; click cloak; click save; " + run, seed: 5);

		// The score may miss exact doubling by up to 3. Coins are compared by the gain over the 50
		// at start, and that gain must be above zero, or 0 = 2 × 0 would pass.
		Assert.InRange(Player.Score(cloak) - 2 * Player.Score(plain), -3, 3);
		Assert.Equal(2 * (Coins(plain) - 50), Coins(cloak) - 50);
		Assert.True(Coins(plain) > 50);
	}

	[Fact]
	public void HighScoresTakeTheRunInItsPlace()
	{
		// The stored records are 500 in 61000 ms (00:01:01:000) and 90000 in 3723456 ms
		// (01:02:03:456). The table orders them by score, not by key number.
		string prefs = Player.NewPrefs("i hss_1=500", "i hst_1=61000", "i hss_2=90000", "i hst_2=3723456");
		var s = Screens(Die + "; screen; click continue; click menu; click highscores; wait 0.1; screen; wait 0.5; screen; wait 0.5; screen", prefs);
		var next = Screens("click menu; click highscores; screen; click reset; screen", prefs);

		Assert.Contains("rank: Nr 2 in HighScore\n", s[0]);
		string run = Line(s[0], "finalScore") + "   " + Line(s[0], "time");
		// The run falls between 90000 and 500, so it takes place 2 and pushes 500 down to place 3.
		// next is a new play on the same file, and it shows the same table.
		string table = "place1:  90.000   01:02:03:456\nplace2:  " + run + "\nplace3:  500   00:01:01:000\nplace4: <<no record>>\n";
		Assert.Contains(table, s[1]);
		Assert.Contains(table, next[0]);
		// The arrow pictures first show only place 2, then places 2 and 3 half a second later,
		// then places 3 and 4.
		Assert.Equal(new[] { "2" }, Arrows(s[1]));
		Assert.Equal(new[] { "2", "3" }, Arrows(s[2]));
		Assert.Equal(new[] { "3", "4" }, Arrows(s[3]));
		// Reset empties all five places.
		Assert.Equal(5, Regex.Matches(next[1], "place.: <<no record>>").Count);
	}

	[Fact]
	public void GoProOpensTheStorePage()
	{
		Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.snowrunnerpro\n",
			Player.Play("click menu; click goPro"));
	}

	[Fact]
	public void RestartButtonShowsTheNotStartedScreen()
	{
		var s = Screens(Die + "; screen; click restart; screen");

		Assert.Equal("gameOver", Panel(s[0]));
		Assert.Equal("start", Panel(s[1]));
		Assert.DoesNotContain("gameOver", s[1]);
		Assert.Contains("hint: Touch and hold to start\n", s[1]);
	}

	[Fact]
	public void SoundFollowsScreensAndEvents()
	{
		// The finger goes down a lane after 3 s and again after 9 s, meeting gates, coins and tunnels at more heights.
		string watch = string.Concat(Enumerable.Range(0, 60).Select(i =>
			(i == 12 ? "move 480 180; " : i == 36 ? "move 480 100; " : "") + "wait 0.25; screen; "));
		// s[0] comes before the touch and s[1] 0.2 s into it. s[2] to s[61] are taken every 0.25
		// s, and the last entry comes after the release and crash. With fx at 0.2, every effect
		// and one-shot plays at 0.20.
		var s = Screens("wait 1; screen; touch 480 350; wait 0.2; screen; " + watch + "release; wait 6; screen", Player.NewPrefs("f fx=0.2"), 9);

		Assert.Equal("menuMusic menu_theme 0.35", Line(s[0], "sound"));
		// Just after the touch, both themes play at once, each below 0.40, along with the wind and
		// a crowd cheer.
		Assert.Matches("sound: runMusic run_theme 0.[0-3][0-9]\nsound: menuMusic menu_theme 0.[0-3][0-9]\nsound: wind wind 0.20\none-shot: crowd_cheer 0.20\n", s[1]);
		Assert.Contains("in the air\n", s[1]);
		// s[10] is 0.2 + 9 × 0.25 = 2.45 s into the touch, by which point the skier is down and
		// the skis sound plays.
		Assert.Contains("on the slope\n", s[10]);
		Assert.Contains("sound: runMusic run_theme 0.35\nsound: wind wind 0.20\nsound: skiing skis_on_snow 0.20\n", s[10]);
		// Each event sound must appear in at least one of the screens.
		foreach (string clip in new[] { "gate_pass", "coin", "tunnel_ping", "gate_miss" })
			Assert.Contains(s, screen => screen.Contains("one-shot: " + clip + " 0.20\n"));
		Assert.Equal("gameOver", Panel(s.Last()));
		Assert.Equal("menuMusic menu_theme 0.35", Line(s.Last(), "sound"));
		Assert.EndsWith("one-shot: crash 0.20\n", s.Last());
	}

	[Fact]
	public void PauseFreezesTheMagnetCooldown()
	{
		// The magnet (5 s) is over before the pauses; its 40 s cooldown would end in their countdowns.
		string pauses = string.Concat(Enumerable.Repeat("click pause; wait 1; click resume; wait 3.05; ", 12));
		// The twelve rounds take 12 × (1 + 3.05) = 48.6 s, more than the 40 s cooldown. If pause
		// and countdown freeze the cooldown, only 12 × 0.05 = 0.6 s of that counts, so the second
		// magnet click is refused.
		var s = Screens("touch 480 200; wait 0.5; click magnet; wait 5.5; " + pauses + "click magnet; screen");

		Assert.Contains("picture cooldown: ", s[0]);
		Assert.DoesNotContain("magnetTime", s[0]);
		Assert.DoesNotContain("nothing active", s[0]);
	}

	[Theory]
	[InlineData(1, "Nr 1 in HighScore")]
	[InlineData(100000000, "Score not worthy of HighScore")]
	public void GameOverRanksTheRun(int others, string rank)
	{
		// All five records get the same score, so the run beats every one of them with 1 and none
		// of them with 100000000.
		string[] records = Enumerable.Range(1, 5).Select(i => "i hss_" + i + "=" + others).ToArray();
		var s = Screens(Die + "; screen", Player.NewPrefs(records));

		Assert.Contains("rank: " + rank + "\n", s[0]);
	}

	// What each `screen` printed, one entry each; a screen starts at its first panel line.
	static List<string> Screens(string commands, string prefs = null, int seed = 1)
	{
		var screens = new List<string>();
		string previous = "";
		foreach (string line in Player.Play(commands, prefs, seed).Split('\n'))
		{
			// A panel line that follows another panel line stays in the same entry, so a screen
			// listing several panels counts as one.
			if (line.StartsWith("panel: ") && !previous.StartsWith("panel: "))
				screens.Add("");
			// Lines before the first panel are dropped and blank lines are skipped. Other lines
			// printed between screens, such as "Ad shown", join the entry before them.
			if (screens.Count > 0 && line != "")
				screens[screens.Count - 1] += line + "\n";
			previous = line;
		}
		return screens;
	}

	static string Panel(string screen)
	{
		return Line(screen, "panel");
	}

	static string[] Arrows(string screen)
	{
		// The single character after recordArrow is the place number, listed in the order the
		// pictures were printed.
		return Regex.Matches(screen, "picture recordArrow(.):").Select(m => m.Groups[1].Value).ToArray();
	}

	static string Line(string screen, string name)
	{
		// Takes the first line that begins with the name and a colon, and gives an empty string
		// when there is none.
		return Regex.Match(screen, "(?m)^" + name + ": (.*)$").Groups[1].Value;
	}

	static string Skier(string screen)
	{
		return Line(screen, "skier");
	}

	static int Coins(string screen)
	{
		// When the screen has no coins line, Line gives an empty string and int.Parse throws
		// FormatException.
		return int.Parse(Line(screen, "coins"));
	}
}
