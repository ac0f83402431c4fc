/*
 * Drives the game through scripted shop sessions and checks the printed screens and the prefs file
 * they leave behind. Each test seeds a prefs file with Player.NewPrefs, passes Player.Play a
 * command string whose steps are joined by "; ", and splits the output on the custom panel header
 * so each shop screen can be checked on its own. Coin totals, lock states, page positions and
 * saved lines are compared against worked prices: the red hat costs 100, the wool hat 150, the
 * blue jacket 250, and magnet and ski upgrades cost by level.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The shop: outfit lists, preview, buying, upgrades, info, pages and what is kept.</summary>
public class ShopTests
{
	/// <summary>
	/// Prefix for every shop test: opens the menu and then the shop, so the first custom panel
	/// printed is the shop itself.
	/// </summary>
	const string Shop = "click menu; click shop; ";

	// The last screen printed while the shop is open.
	static string LastShopScreen(string output)
	{
		// Splitting on the panel header leaves the text before the first shop screen at index 0,
		// so the last piece is the final screen.
		return output.Split("panel: custom\n").Last();
	}

	[Fact]
	public void OpeningTheShopShowsCoinsListsAndLockStatus()
	{
		// Split indexes follow the screen commands: [1] is the initial view, [2] after dragging
		// the red hat left, [3] after dragging it back right.
		string[] screens = Player.Play(Shop + "screen; drag ski_0005_hat_red -300 50; screen; drag ski_0005_hat_red 300 0; screen",
			Player.NewPrefs("i coins=420")).Split("panel: custom\n");

		Assert.Contains("coinsAvailable: 420\n", screens[1]);
		Assert.Contains("shopTitle: Customize your outfit\n", screens[1]);
		// Buy is the first button in outfit mode; set B removes it.
		Assert.Matches(@"buttons: buy, ", screens[1]);
		Assert.Matches(@"hats at 0,100: .*ski_0004_hat_default unlock", screens[1]);
		Assert.Matches(@"hats at 0,100: .*ski_0005_hat_red lock", screens[1]);
		Assert.Matches(@"scarves at 0,0: .*ski_0025_fular_red lock", screens[1]);
		Assert.Matches(@"jackets at 0,-100: .*ski_0029_corp_default unlock", screens[1]);
		// Four hats, three in view: the row slides one place left at most, and back to its start.
		Assert.Contains("hats at -80,100: ", screens[2]);
		Assert.Contains("hats at 0,100: ", screens[3]);
	}

	[Fact]
	public void PreviewShowsThePriceOfALockedItemAndEquipsAnOwnedOne()
	{
		string prefs = Player.NewPrefs("i ski_0034_corp_red=1");
		// Clicking a locked hat previews it, while clicking the owned red jacket equips it.
		string[] screens = Player.Play(Shop + "click ski_0006_hat_wool; screen; click ski_0034_corp_red; screen", prefs)
			.Split("panel: custom\n");

		// The wool hat is locked, so the preview shows its price of 150 with a coin icon.
		Assert.Contains("cost: Unlock: 150\n", screens[1]);
		Assert.Contains("picture costIcon: coin\n", screens[1]);
		Assert.Contains("outfit preview: hat=ski_0006_hat_wool,", screens[1]);

		Assert.Contains("unlocked: Unlocked\n", screens[2]);
		Assert.DoesNotContain("cost:", screens[2]);
		// Equipping a jacket also swaps both sleeves to the matching colour.
		Assert.Contains("jacket=ski_0034_corp_red, sleeveFront=ski_0043_brat_DR_red, sleeveBack=ski_0039_brat_ST_red", screens[2]);
		string saved = File.ReadAllText(prefs);
		// Only owned items are saved, so the previewed wool hat never reaches the file and the
		// head stays default.
		Assert.Contains("s head=ski_0004_hat_default\n", saved);
		Assert.Contains("s jacket=ski_0034_corp_red\n", saved);
		Assert.Contains("s sleeve_front=ski_0043_brat_DR_red\n", saved);
	}

	[Fact]
	public void BuyingTakesThePriceUnlocksAndEquips()
	{
		string prefs = Player.NewPrefs("i coins=250");
		string screen = LastShopScreen(Player.Play(Shop + "click ski_0035_corp_blue; click buy; screen", prefs));

		// 250 coins buys the 250-coin blue jacket exactly, leaving 0 and turning the counter
		// green.
		Assert.Contains("coinsAvailable: 0\n", screen);
		Assert.Contains("unlocked: Unlocked\n", screen);
		Assert.Contains("tween: coinsAvailable colour to green\n", screen);
		Assert.Contains("tween: buy scale to 1.2\n", screen);
		Assert.Contains("jacket=ski_0035_corp_blue, sleeveFront=ski_0044_brat_DR_blue, sleeveBack=ski_0040_brat_ST_blue", screen);
		string saved = File.ReadAllText(prefs);
		Assert.Contains("i coins=0\n", saved);
		Assert.Contains("i ski_0035_corp_blue=1\n", saved);
		Assert.Contains("s jacket=ski_0035_corp_blue\n", saved);
		Assert.Contains("s sleeve_back=ski_0040_brat_ST_blue\n", saved);
	}

	[Theory]
	[InlineData("i coins=99", "coinsAvailable: 99\n", "tween: coinsAvailable colour to red\n", "i ski_0005_hat_red=0\n")]
	[InlineData("i ski_0005_hat_red=1", "coinsAvailable: 50\n", null, "i ski_0005_hat_red=1\n")]
	public void BuyNeedsTheCoinsAndALockedItem(string prefsLine, string coins, string tween, string saved)
	{
		string prefs = Player.NewPrefs(prefsLine);
		string screen = LastShopScreen(Player.Play(Shop + "click ski_0005_hat_red; click buy; screen", prefs));

		Assert.Contains(coins, screen);
		if (tween == null)
			Assert.DoesNotContain("tween:", screen);
		else
			Assert.Contains(tween, screen);
		Assert.Contains(saved, File.ReadAllText(prefs));
	}

	[Fact]
	public void BuyingShowsTheItemUnlockedInTheCatalog()
	{
		string screen = LastShopScreen(Player.Play(Shop + "click ski_0005_hat_red; click buy; screen", Player.NewPrefs("i coins=100")));

		// The red hat sits in the second catalog slot, and its status changes from lock to unlock
		// once bought.
		Assert.Contains("picture slot2: ski_0005_hat_red\n", screen);
		Assert.Contains("picture slot2Status: unlock\n", screen);
	}

	[Fact]
	public void SetBUpgradesTheEquipment()
	{
		string prefs = Player.NewPrefs("i coins=600");
		// Screens: [1] set B opened, [2] magnet upgraded, [3] ski upgrade refused, [4] back on set
		// A.
		string[] screens = Player.Play(Shop + "click setB; screen; click magnetUpgrade; screen; click skiUpgrade; screen; click setA; screen", prefs)
			.Split("panel: custom\n");

		Assert.Contains("shopTitle: Upgrade your equipment\n", screens[1]);
		Assert.Contains("magnetLevel: 1\n", screens[1]);
		Assert.Contains("skiLevel: 1\n", screens[1]);
		Assert.DoesNotContain("buy", screens[1]);

		Assert.Contains("magnetLevel: 2\n", screens[2]);
		// Magnet level 1 to 2 costs 200, so 600 becomes 400.
		Assert.Contains("coinsAvailable: 400\n", screens[2]);
		Assert.Contains("tween: coinsAvailable colour to green\n", screens[2]);
		// The owned level shows unlock and the next purchasable level shows available.
		Assert.Contains("picture magnetSlot2: unlock\npicture magnetSlot3: available\n", screens[2]);

		Assert.Contains("skiLevel: 1\n", screens[3]);
		Assert.Contains("coinsAvailable: 400\n", screens[3]);
		// The ski step from level 1 costs 500, more than the 400 left, so the level stays at 1 and
		// the counter turns red.
		Assert.Contains("tween: coinsAvailable colour to red\n", screens[3]);

		Assert.Contains("shopTitle: Customize your outfit\n", screens[4]);
		Assert.Contains("buttons: buy, ", screens[4]);
		Assert.Contains("i coins=400\n", File.ReadAllText(prefs));
	}

	[Theory]
	[InlineData("magnet", "i coins=200", "magnetLevel: 2\n", "coinsAvailable: 0\n")]
	[InlineData("ski", "i coins=499", "skiLevel: 1\n", "coinsAvailable: 499\n")]
	[InlineData("ski", "i coins=500", "skiLevel: 2\n", "coinsAvailable: 0\n")]
	[InlineData("magnet", "i coins=900; i magnet_level=6", "magnetLevel: 6\n", "coinsAvailable: 900\n")]
	[InlineData("ski", "i coins=900; i ski_level=11", "skiLevel: 11\n", "coinsAvailable: 900\n")]
	public void UpgradeCostsTheNextLevelsPriceUpToTheTop(string item, string prefsLines, string level, string coins)
	{
		string screen = LastShopScreen(Player.Play(Shop + "click setB; click " + item + "Upgrade; screen",
			Player.NewPrefs(prefsLines.Split("; "))));

		Assert.Contains(level, screen);
		Assert.Contains(coins, screen);
	}

	[Fact]
	public void InfoShowsTheLevelsFiguresAndTheNextCost()
	{
		string[] screens = Player.Play(Shop + "click setB; click magnetInfo; screen; click skiInfo; screen; click close; screen",
			Player.NewPrefs("i magnet_level=2", "i ski_level=3")).Split("panel: custom\n");

		Assert.Contains("panel: infoBox\n", screens[1]);
		// Magnet level 2 shows its duration and range, and the next step costs 250 coins.
		Assert.Contains("details: Level 2: / Duration: 6 seconds / Range: 3 meters /  / Upgrade Cost: 250 coins\n", screens[1]);
		Assert.Contains("picture mainIcon: magnet\n", screens[1]);
		Assert.Contains("details: Level 3: / Reduction Value: 10% /  / Upgrade Cost: 500 coins\n", screens[2]);
		// Close removes the info box, so neither the panel nor any details line appears.
		Assert.DoesNotContain("infoBox", screens[3]);
		Assert.DoesNotContain("details:", screens[3]);
	}

	[Theory]
	[InlineData("magnet", 5, "Upgrade Cost: 400 coins")]
	[InlineData("magnet", 6, "Upgrade Cost: At Max Level")]
	[InlineData("ski", 10, "Upgrade Cost: 500 coins")]
	[InlineData("ski", 11, "Upgrade Cost: At Max Level")]
	public void InfoSaysMaxLevelOnlyAtTheTop(string item, int level, string cost)
	{
		string screen = Player.Play(Shop + "click setB; click " + item + "Info; screen", Player.NewPrefs("i " + item + "_level=" + level));

		Assert.Contains("Level " + level + ":", screen);
		// The added newline makes the cost end the line, so a longer text that merely starts the
		// same way cannot match.
		Assert.Contains(cost + "\n", screen);
	}

	[Fact]
	public void PagesStepThroughLevelsItemsAndLines()
	{
		// itemsNext shifts the catalog one slot, and down moves to the next line, where down turns
		// off. In set B, one magnetNext and one skiNext move each level row from 1–3 to 2–4.
		string[] screens = Player.Play(Shop + "click itemsNext; click down; screen; click setB; click magnetNext; click skiNext; screen; click down; screen",
			Player.NewPrefs("i ski_0005_hat_red=1", "i magnet_level=2")).Split("panel: custom\n");

		Assert.Contains("picture slot1: ski_0005_hat_red\npicture slot2: ski_0006_hat_wool\npicture slot3: ski_0007_hat_viking\n", screens[1]);
		Assert.Contains("picture slot1Status: unlock\npicture slot2Status: available\n", screens[1]);
		Assert.Contains("buttons: buy, itemsPrev, itemsNext, up, down (off), ", screens[1]);

		Assert.Contains("magnetLevel1: 2\nmagnetLevel2: 3\nmagnetLevel3: 4\n", screens[2]);
		Assert.Contains("skiLevel1: 2\nskiLevel2: 3\nskiLevel3: 4\n", screens[2]);
		// With magnet level 2: level 2 is owned, 3 can be bought, 4 stays locked.
		Assert.Contains("picture magnetSlot1: unlock\npicture magnetSlot2: available\npicture magnetSlot3: lock\n", screens[2]);
		Assert.Contains("picture skiSlot1: available\npicture skiSlot2: lock\n", screens[2]);
		Assert.Contains("magnetPrev, magnetNext, ", screens[2]);
		Assert.Contains("up (off), down, ", screens[2]);
		Assert.Contains("up, down (off), ", screens[3]);
	}

	[Theory]
	[InlineData("click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext",
		"picture slot1: ski_0029_corp_default\n", "itemsPrev, itemsNext (off)")]
	[InlineData("click itemsNext; click itemsPrev; click itemsPrev", "picture slot1: ski_0004_hat_default\n", "itemsPrev (off), itemsNext,")]
	[InlineData("click setB; click magnetNext; click magnetNext; click magnetNext; click magnetNext", "magnetLevel3: 6\n", "magnetPrev, magnetNext (off)")]
	[InlineData("click setB; click skiNext; click skiPrev", "skiLevel1: 1\n", "skiPrev (off), skiNext,")]
	[InlineData("click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext; click itemsNext; click back; click shop",
		"picture slot1: ski_0004_hat_default\n", "itemsPrev (off), itemsNext,")]
	public void PageButtonsStopAtTheEnds(string clicks, string first, string buttons)
	{
		// No prefs are passed, so this runs without a seeded save.
		string screen = LastShopScreen(Player.Play(Shop + clicks + "; screen"));

		Assert.Contains(first, screen);
		Assert.Contains(buttons, screen);
	}

	[Fact]
	public void OutfitAndLevelsAreKeptForTheNextLaunchAndRun()
	{
		string prefs = Player.NewPrefs("i coins=600");
		Player.Play(Shop + "click ski_0006_hat_wool; click buy; click setB; click magnetUpgrade", prefs);
		// A separate Play call starts a fresh launch that reads the same prefs file.
		string run = Player.Play("screen; touch 480 200; wait 2; click magnet; screen", prefs);

		// 600 minus 150 for the wool hat and 200 for the magnet leaves 250.
		Assert.Contains("coins: 250\n", run);
		Assert.Contains("outfit skier: hat=ski_0006_hat_wool, scarf=ski_0024_fular_default,", run);
		// Magnet level 2 gives a 6-second duration, matching the info text.
		Assert.Contains("magnetTime: 6\n", run);
	}

	[Fact]
	public void ARunInTheSameSessionKeepsWhatWasJustBought()
	{
		string prefs = Player.NewPrefs("i coins=300");
		// The run starts in the same session as the purchases, with no reload of prefs in between.
		string run = Player.Play(Shop + "click ski_0005_hat_red; click buy; click setB; click magnetUpgrade; click back; click play; "
			+ "touch 480 200; wait 2; click magnet; screen", prefs);

		Assert.Contains("outfit skier: hat=ski_0005_hat_red,", run);
		Assert.Contains("magnetTime: 6\n", run);
		Assert.Contains("i magnet_level=2\n", File.ReadAllText(prefs));
	}

	[Fact]
	public void BetterSkisRunFaster()
	{
		string slow = Player.Play("touch 420 200; wait 4; screen", Player.NewPrefs("i ski_level=1"));
		string fast = Player.Play("touch 420 200; wait 4; screen", Player.NewPrefs("i ski_level=11"));

		// Ski level 11 must beat level 1 by more than 1 km/h after the same four seconds.
		Assert.True(Speed(fast) > Speed(slow) + 1);
	}

	static float Speed(string screen)
	{
		// Invariant culture keeps the decimal point parsing the same whatever the machine's
		// locale.
		return float.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"speed: ([0-9.]+) km/h").Groups[1].Value,
			System.Globalization.CultureInfo.InvariantCulture);
	}
}
