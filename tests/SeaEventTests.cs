/*
 * Plays the game from launch through the tutorial into scMain under a chosen seed, then checks
 * what it printed, logged and saved as scripted taps and waits drive the sea's timed events, the
 * lottery, the pirate ship, the sea monster, the shops and the tutorial hints. Sea builds each
 * script from the shared launch and tutorial steps, and FirstRoll and FirstRollAgain bring it to
 * the sea-event timer's first roll. Gold reads the gold shown when the test's own lines began, so
 * saved gold can be checked as that figure plus or minus rewards and stakes. Several tests play
 * one seed twice: a first run reveals where lottery items lie or a monster's HP, and a second run
 * uses it. Some tests start from an edited save through GameRun.Later or Save, relaunch with
 * GameRun.Relaunch, or play on a copied data folder so the original save stays as it was.
 */
using Xunit;

/// <summary>Sea events and shops in scMain, after the tutorial (which ends with the time event's 10,000 gold, 5 jewels, 3 tickets).
/// The events come by the game's own timers: the seed picks what their rolls bring.</summary>
public class SeaEventTests
{
	/// <summary>
	/// The seedless overload plays under seed 1, which the lottery board run in Job30 and its
	/// replay share.
	/// </summary>
	static GameRun Sea(params string[] lines) => Sea(1, lines);
	/// <summary>
	/// Passes null where other runs pass an existing data folder, then plays the launch steps, the
	/// tutorial and the given lines as one script.
	/// </summary>
	static GameRun Sea(int seed, params string[] lines) => new GameRun(null, seed).Play(GameRun.ToMainScene.Concat(GameRun.ThroughTutorial).Concat(lines).ToArray());

	/// <summary>Up to the sea-event timer's first roll, a minute after the tutorial, closing the first achievement on the way.</summary>
	static readonly string[] FirstRoll = { "wait 57", "jAchievementManager.clickedButton_closeAchievementShare", "wait 5" };
	/// <summary>The same after a later launch (GameRun.Relaunch).</summary>
	static readonly string[] FirstRollAgain = { "wait 56", "jAchievementManager.clickedButton_closeAchievementShare", "wait 6" };
	/// <summary>
	/// Joins a prelude such as FirstRoll with the test's own lines, so the test's taps begin where
	/// the roll has just happened.
	/// </summary>
	static string[] With(string[] first, params string[] lines) => first.Concat(lines).ToArray();

	/// <summary>
	/// Prefix for dialogue buttons: D + "2" taps the dialogue's second button, and D + "Next" turns
	/// its page.
	/// </summary>
	const string D = "jDialogueManager.clickedButton_";

	/// <summary>The rest of the first printed line after the mark, and a shown number as a long.</summary>
	static string After(string output, string mark) => output.Split(mark)[1].Split('\n')[0];
	/// <summary>
	/// N keeps the text before the first space and drops thousands commas, so "1,200 Gold![-]"
	/// gives 1200 and "18,000" gives 18000; After fails with an index error if its mark never
	/// printed.
	/// </summary>
	static long N(string shown) => long.Parse(shown.Split(' ')[0].Replace(",", ""));
	/// <summary>The gold the main screen showed when the section's own taps began (after the tutorial).</summary>
	static long Gold(GameRun run)
	{
		int at = -1;
		// Each input is echoed after a newline as "> " plus the line, so stepping L + 1 times, L
		// being the launch and tutorial line count, lands on the echo of the test's first own
		// line; with L = 2 the loop runs for i = 2, 1, 0 and stops on the third echo.
		for (int i = GameRun.ToMainScene.Length + GameRun.ThroughTutorial.Length; i >= 0; i--) at = run.Output.IndexOf("\n> ", at + 1);
		// Everything printed before that echo is split on the gold label, and the last piece holds
		// the most recent gold shown.
		string[] shown = run.Output.Substring(0, at).Split("jMainManager/label_Gold = ");
		// With no gold label before that point the result is 0; otherwise the label's first line
		// goes through N, so "10,000" gives 10000.
		return shown.Length > 1 ? N(shown.Last().Split('\n')[0]) : 0;
	}

	/// <summary>
	/// Fills the format with each index: "jLotteryItem[{0}].clickedButton_Open" with 3 gives
	/// "jLotteryItem[3].clickedButton_Open".
	/// </summary>
	static IEnumerable<string> Taps(string format, IEnumerable<int> items) => items.Select(i => string.Format(format, i));

	[Fact]
	public void Job29_GoldTurtleComesOnTheThirdCatchAndStartsFeverTheSpecialCharacterOpensTheShop()
	{
		// under seed 88 the turtle timer's next roll, a minute after the turtle, brings the special character
		GameRun run = Sea(88, With(FirstRoll, "wait 32", "jMainManager.clickedButton_SpecialChar", "jEventManager.hideEvent", "jMainManager.clickedButton_GoldTurtle", "wait 25"));
		Assert.InRange(run.TimeOf("show: jMainManager/object_Button_SpecialCharacter") - run.TimeOf("show: jMainManager/object_Button_GoldTurtle"), 59.9, 60.1);
		Assert.Contains("Debug: Show Event", run.Errors); // the sea-event timer rolls too
		Assert.Contains("show: jMainManager/object_SpecialCharacter_1/object_Bubble", run.Output);
		// Tapping the special character opens the event shop on its second tab, and tapping the
		// turtle starts a fever whose timer label first reads 10.
		Assert.Contains("show: jEventManager/object_Tab_2", run.Step("jMainManager.clickedButton_SpecialChar"));
		Assert.Contains("Object_FeverTime(Clone)/label_Timer = 10", run.Step("jMainManager.clickedButton_GoldTurtle"));
		// This run inserts the event switch right after the ninth launch line, where the signed-in
		// start screen is up, so events are off before the nickname and the tutorial; it then
		// waits through the first roll's time and 44 seconds more.
		GameRun off = new GameRun(null, 88).Play(GameRun.ToMainScene.Take(9).Append("jStartManager.clickedButton_Event button_OnOff[3]").Concat(GameRun.ToMainScene.Skip(9))
			.Concat(GameRun.ThroughTutorial).Concat(With(FirstRoll, "wait 44")).ToArray());
		// With events off the fisherman still earns his +1 after that point, yet no turtle sounds
		// and no event roll is logged.
		Assert.Contains("label: jFisherManManager/fisherMan_Normal_1/label_Reward = +1", off.Output.Substring(off.Output.IndexOf("> wait 57")));
		Assert.DoesNotContain("sound: turtle", off.Output);
		Assert.DoesNotContain("Show Event", off.Errors);
	}

	[Fact]
	public void Job30_LotteryRefusesAFisherItCannotAffordFailsRetriesByAdAndJewelThenWinsAGift()
	{
		// Opens the lottery from its ticket, taps the special character purchase and Purchase Now
		// (refused with the lack sound, checked below), cancels, then uses a ticket to start a
		// board.
		string[] open = { "jMainManager.clickedButton_LotteryTicket", "jLotteryManager.clickedButton_PurchaseSpecialCharacter", "jLotteryManager.clickedButton_PurchaseNow",
			"jLotteryManager.clickedButton_PurchaseCancel", "jLotteryManager.clickedButton_UseLottery" };
		// Opens all 25 squares once to learn which ones show an item sprite; the run below replays
		// under the same seed 1 and reuses these indices.
		GameRun board = Sea(open.Concat(Taps("jLotteryItem[{0}].clickedButton_Open", Enumerable.Range(1, 25))).ToArray());
		int[] hits = Enumerable.Range(1, 25).Where(i => board.Output.Contains($"show: jLotteryManager/Item_Lottery{i:00}/sprite_Item")).ToArray();
		int[] misses = Enumerable.Range(1, 25).Except(hits).ToArray();
		// The board holds exactly 7 item squares, so hits.Take(5) and hits.Skip(5) split them five
		// and two.
		Assert.Equal(7, hits.Length);
		// The script opens twelve misses, retries by ad, opens five hits, retries with a jewel and
		// opens the last two hits, then takes gift 1 and its reward; the checks below expect two
		// fails and one success in that run.
		GameRun run = Sea(open.Concat(Taps("jLotteryItem[{0}].clickedButton_Open", misses.Take(12))).Append("wait 2")
			.Append("jLotteryManager.clickedButton_TryAgain_Ad").Concat(Taps("jLotteryItem[{0}].clickedButton_Open", hits.Take(5))).Append("wait 2")
			.Append("jLotteryManager.clickedButton_TryAgain_Jewel").Concat(Taps("jLotteryItem[{0}].clickedButton_Open", hits.Skip(5))).Append("wait 2")
			.Append("jLotteryManager.clickedButton_Gift jLotteryGiftButton[1]").Append("jLotteryManager.clickedButton_Reward").ToArray());
		Assert.Equal("300", run.Label("label_LotteryPurchaseJewel"));
		// Only the output of the Purchase Now tap, up to the next echoed input, must hold the lack
		// sound.
		Assert.Contains("sound: lack", run.Output.Split("> jLotteryManager.clickedButton_PurchaseNow")[1].Split("\n> ")[0]);
		// No Employ text prints at all, so the special character is never hired.
		Assert.DoesNotContain("Employ", run.Output);
		Assert.Equal(2, run.Output.Split("show: jLotteryManager/object_Lottery_Fail").Length - 1);
		Assert.Contains("show: jLotteryManager/object_Lottery_Success", run.Output);
		// The tutorial's 5 jewels less the jewel retry leave 4, and its 3 tickets less the one
		// used leave 2.
		Assert.Equal("4", run.Saved("UserData_Jewel"));
		Assert.Equal("2", run.Saved("UserData_Lottery"));
		// Saved gold is the gold at the start of the test's taps plus the gift's reward label.
		Assert.Equal((Gold(run) + N(run.Label("label_Reward"))).ToString(), run.Saved("UserData_Gold"));
		Assert.Contains("hide: jLotteryManager/object_Lottery\n", run.Output);
	}

	[Fact]
	public void Job31_PirateShipRefusesABetUnderTheMinimumThenTakesTheStakeAndSettlesTheCard()
	{
		// Three pages lead into the bet; stakes of 500 and 20,000 are each sent with the second
		// button, 2,000 is taken, and after two seconds the card renderer_Cards[2] is picked.
		GameRun run = Sea(52, With(FirstRoll, D + "Next", D + "Next", D + "Next",
			D + "2", "type jDialogueManager.input_Field 500", D + "2", "type jDialogueManager.input_Field 20,000", D + "2",
			"type jDialogueManager.input_Field 2000", D + "2", "wait 2", "jPirateShipManager.clickedButton_Card renderer_Cards[2]", "wait 2",
			D + "Next", D + "Next", D + "2"));
		// From the 500 entry to the 2,000 entry no gold label prints, so neither of the first two
		// stakes changes gold.
		string bet = run.Output.Substring(run.Output.IndexOf("> type jDialogueManager.input_Field 500"));
		Assert.DoesNotContain("label_Gold", bet.Substring(0, bet.IndexOf("> type jDialogueManager.input_Field 2000")));
		Assert.Contains("The stake is 1,000 gold minimum!", run.Output);
		// Gold prints with thousands commas in the invariant culture, so a figure of 8000 shows as
		// 8,000.
		Assert.Contains("label: jMainManager/label_Gold = " + (Gold(run) - 2000).ToString("N0", System.Globalization.CultureInfo.InvariantCulture), run.Output);
		Assert.Contains("sound: pirate_lose", run.Output); // seed 52: the second card loses the stake
		Assert.Contains("You lost 2,000 gold gambling.", run.Output);
		Assert.Equal((Gold(run) - 2000).ToString(), run.Saved("UserData_Gold"));
		Assert.Contains("hide: jDialogueManager/object_Dialogue", run.Output);
		// seed 145: 6,000 staked wins 18,000; another round would stake 6,000 again, more than the gold left, so no card is dealt and the 18,000 is paid
		GameRun retry = Sea(145, With(FirstRoll, D + "Next", D + "Next", D + "Next", D + "2", "type jDialogueManager.input_Field 6,000", D + "2", "wait 2",
			"jPirateShipManager.clickedButton_Card renderer_Cards[1]", "wait 2", D + "2", "jPirateShipManager.clickedButton_Card renderer_Cards[2]", "wait 2", D + "1", D + "Next", D + "2"));
		Assert.Contains("label_WinBerry = 18,000", retry.Output);
		// at is the second-button tap that follows the pick of card 1; again runs from there to
		// the first-button tap after it.
		int at = retry.Output.IndexOf("> " + D + "2", retry.Output.IndexOf("renderer_Cards[1]"));
		string again = retry.Output.Substring(at, retry.Output.IndexOf("> " + D + "1", at) - at);
		// In that span no gold changes and no card sound plays, so the second round dealt nothing
		// and the stake stayed untouched.
		Assert.DoesNotContain("label_Gold", again);
		Assert.DoesNotContain("sound: pirate_", again);
		Assert.Contains("You won 18,000 golds gambling.", retry.Output);
		// 6,000 goes out and 18,000 comes in, a net 12,000 over the gold shown when the test's
		// taps began.
		Assert.Equal((Gold(retry) - 6000 + 18000).ToString(), retry.Saved("UserData_Gold"));
	}

	[Fact]
	public void Job32_SeaMonsterCanBeFledOutlastedOrBeatenWithTheHarpoonAndSold()
	{
		// seed 60: the first roll brings a Giant Crab (HP 15, 30 seconds)
		GameRun fled = Sea(60, With(FirstRoll, "wait 4", D + "1", D + "2"));
		string name = After(fled.Output, "Object_SeaMonster(Clone)/label_Name = ");
		Assert.Equal("Giant Crab", name);
		Assert.Contains($"label_Text = {name} Failed to catch.", fled.Output);
		Assert.Contains("hide: jMainManager/transform_EventParent/Object_SeaMonster(Clone)\n", fled.Output);
		// Entering the fight and waiting 35 seconds runs past the 30-second limit, so the timer
		// reaches 0.00 and the captain line follows.
		GameRun outlasted = Sea(60, With(FirstRoll, "wait 4", D + "2", "wait 35", D + "Next", D + "2"));
		Assert.Contains("label_Timer = Time Limit : 0.00", outlasted.Output);
		Assert.Contains("We’ll need to ask the Squid Captain for some better harpoons..", outlasted.Output);
		Assert.Contains("hide: jMainManager/transform_EventParent/Object_SeaMonster(Clone)\n", outlasted.Output);
		// The HP is read from the fled run, played under the same seed, so the won run taps Attack
		// exactly that many times; with HP 15 that is 15 taps.
		int hp = (int)N(After(fled.Output, "label_Hp = HP : "));
		GameRun won = Sea(60, FirstRoll.Concat(new[] { "wait 4", D + "2" }).Concat(Enumerable.Repeat("jSeaMonsterManager.clickedButton_Attack", hp))
			.Concat(new[] { "wait 4", D + "1", D + "2", D + "2" }).ToArray());
		// After the last attack the HP label reads 0, the catch message names the monster, and the
		// price in the sell message is added to the gold.
		Assert.Equal("0", won.Label("label_Current_Hp"));
		Assert.Contains($"label_Text = {name} is caught!", won.Output);
		Assert.Equal((Gold(won) + N(After(won.Output, $"You sold {name} and got "))).ToString(), won.Saved("UserData_Gold"));
	}

	[Fact]
	public void Job33_MysteryIslandTellsItsStoryAndGivesGoldOnOk()
	{
		// Four pages, all but the last followed by a one-second wait, tell the island's story
		// before the second button takes the gold.
		GameRun run = Sea(13, With(FirstRoll, D + "Next", "wait 1", D + "Next", "wait 1", D + "Next", "wait 1", D + "Next", D + "2"));
		Assert.Contains("label_Text = You discovered a mysterious island.", run.Output);
		long gold = N(After(run.Output, "label_Text = You got "));
		// The gold need only be positive; saved gold is the starting gold plus that amount.
		Assert.True(gold > 0);
		Assert.Equal((Gold(run) + gold).ToString(), run.Saved("UserData_Gold"));
		Assert.Contains("hide: jMainManager/transform_EventParent/Object_MysteryIsland(Clone)", run.Output);
	}

	[Fact]
	public void Job34_DisasterIsAvoidedWithAJewelOrPaidInGold_ThenTheLotteryCanOnlyBeGivenUp()
	{
		// seed 64: the first roll brings a disaster that costs 400 gold; a jewel avoids it
		GameRun avoided = Sea(64, With(FirstRoll, "wait 1", D + "Skip", D + "1"));
		Assert.Contains("label_Text = You lost 400 gold.", avoided.Output);
		// The jewel label drops from the tutorial's 5 to 4, and saved gold stays at the starting
		// figure.
		Assert.Contains("label: jMainManager/label_Jewel = 4", avoided.Step(D + "1"));
		Assert.Equal(Gold(avoided).ToString(), avoided.Saved("UserData_Gold"));
		// a later launch with the jewels spent, a minute on (the market's timer runs on the machine's clock): under seed 6 the first roll brings another
		avoided.Save("UserData_Jewel", 0).Save("UserData_Fishery_MarketPrice_Time", DateTime.Now.AddMinutes(-1).ToBinary());
		// After the relaunch the roll's first button is tapped with no jewels, the second accepts
		// the loss, the achievement share closes, and a lottery board starts.
		string[] disaster = GameRun.Relaunch.Concat(With(FirstRollAgain, "wait 1", D + "Skip", D + "1", D + "2", "jAchievementManager.clickedButton_closeAchievementShare",
			"jMainManager.clickedButton_LotteryTicket", "jLotteryManager.clickedButton_UseLottery")).ToArray();
		// The board run plays on a copy of the save, so opening its squares leaves the edited save
		// as it was for the real run below under the same seed 6.
		GameRun board = new GameRun(Copy(avoided), 6).Play(disaster.Concat(Taps("jLotteryItem[{0}].clickedButton_Open", Enumerable.Range(1, 25))).ToArray());
		int[] misses = Enumerable.Range(1, 25).Where(i => !board.Output.Contains($"show: jLotteryManager/Item_Lottery{i:00}/sprite_Item")).ToArray();
		// Twelve misses, then a jewel retry with no jewels, a tap to buy more that opens the shop,
		// closing it and giving up.
		GameRun run = new GameRun(avoided.DataFolder, 6).Play(disaster.Concat(Taps("jLotteryItem[{0}].clickedButton_Open", misses.Take(12))).Concat(new[] { "wait 2",
			"jLotteryManager.clickedButton_TryAgain_Jewel", "jLotteryManager.clickedButton_PurchaseLottery", "jEventManager.hideEvent", "jLotteryManager.clickedButton_GiveUp" }).ToArray());
		long loss = N(After(run.Output, "label_Text = You lost "));
		Assert.Equal(400, loss);
		// With no jewels the first button only plays the lack sound and the jewel label is not
		// reprinted.
		string unavoided = run.Step(D + "1");
		Assert.Contains("sound: lack", unavoided);
		Assert.DoesNotContain("label_Jewel", unavoided);
		// Reads the last gold shown before the second-button tap, so that tap's new label must be
		// this figure less the 400 loss.
		long gold = N(run.Output.Substring(0, run.Output.IndexOf("> " + D + "2")).Split("jMainManager/label_Gold = ").Last().Split('\n')[0]);
		Assert.Contains("label: jMainManager/label_Gold = " + (gold - loss).ToString("N0", System.Globalization.CultureInfo.InvariantCulture), run.Step(D + "2"));
		Assert.Equal("0", run.Saved("UserData_Jewel"));
		// From the jewel retry on, the lack sound plays, the tries are not reset to 5, the shop's
		// tab 4 shows, and giving up hides the lottery.
		string retry = run.Output.Substring(run.Output.IndexOf("> jLotteryManager.clickedButton_TryAgain_Jewel"));
		Assert.Contains("sound: lack", retry);
		Assert.DoesNotContain("Tries left : 5", retry);
		Assert.Contains("show: jEventManager/object_Tab_4", retry);
		Assert.Contains("hide: jLotteryManager/object_Lottery\n", retry.Substring(retry.IndexOf("> jLotteryManager.clickedButton_GiveUp")));
		// 3 tickets from the tutorial less the one used leave 2.
		Assert.Equal("2", run.Saved("UserData_Lottery"));
	}

	/// <summary>A copy of a run's data folder: the same save on a second phone.</summary>
	static string Copy(GameRun run)
	{
		// Each call makes a fresh temp folder prefixed game-test-, so copies never share files.
		string to = Directory.CreateTempSubdirectory("game-test-").FullName;
		foreach (string f in Directory.GetFiles(run.DataFolder, "*", SearchOption.AllDirectories))
		{
			// Keeps each file's path relative to the data folder and creates its subfolder first,
			// so nested folders come across with their files.
			string copy = Path.Combine(to, Path.GetRelativePath(run.DataFolder, f));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(f, copy);
		}
		return to;
	}

	[Fact]
	public void Job35_TreasureChestOpensOnTouchAndGivesItsPrize()
	{
		// seed 3: five minutes on, the fisherman's bubble rings (a treasure or a tuna has 5 seconds): a tap catches a treasure chest
		GameRun run = Sea(3, "wait 300", "jFisherMan.clickedButton_Bubble", "jTreasureManager.clickedButton_HideTreasure", "wait 1", "jTreasureManager.clickedButton_Open", "wait 1", "jTreasureManager.clickedButton_HideTreasure");
		Assert.InRange(run.TimeOf("sound: catch"), 340, 350);
		Assert.Contains("label_Ment = Touch the treasure chest!", run.Step("jFisherMan.clickedButton_Bubble"));
		// The chest hides only after the prize text, so opening it shows the prize before the
		// second HideTreasure closes it.
		Assert.True(run.TimeOf("hide: jMainManager/transform_EventParent/Object_Treasure(Clone)") > run.TimeOf("You got "));
		Assert.Equal("1,200 Gold![-]", After(run.Output, "label_Ment = [ffff00]You got "));
		// Saved gold is the starting gold plus the 1,200 shown.
		Assert.Equal((Gold(run) + 1200).ToString(), run.Saved("UserData_Gold"));
	}

	[Fact]
	public void Job36_TunaAuctionPaysTheShownPriceWhenClosed()
	{
		// seed 4: the bubble that rings at 132 s holds a tuna, caught by a tap within its 5 seconds
		GameRun run = Sea(4, "wait 86", "jFisherMan.clickedButton_Bubble", "wait 1", "jTunaAuctionManager.clickedButton_StartAuction", "wait 1", "jTunaAuctionManager.ClickedButton_closeTunaAuction", "wait 12");
		Assert.Contains("sound: catch", run.Output.Substring(0, run.Output.LastIndexOf("> jFisherMan.clickedButton_Bubble")));
		// The price is the part of the tuna's gold label after the colour tag [ffdf00], read with
		// N.
		long price = N(run.Label("Object_Tuna(Clone)/label_Gold").Split("[ffdf00]")[1]);
		Assert.EndsWith("cm", run.Label("label_Ruler"));
		Assert.Equal((Gold(run) + price).ToString(), run.Saved("UserData_Gold"));
		Assert.Contains("hide: jMainManager/transform_EventParent/Object_Tuna(Clone)", run.Output);
		// the tap ends the tuna's 5-second window: the next bubble waits the raft's 10 seconds
		string[] next = run.Step("wait 12").Split('\n').Where(l => l.Contains("fisherMan_Normal_1/object_Bubble")).ToArray();
		Assert.StartsWith("show:", next[0].Split(' ', 2)[1]);
		Assert.InRange(At(next[1]) - At(next[0]), 9.9, 10.1);
	}

	/// <summary>
	/// A timed line begins with @ and its time; this skips the @ and parses up to the first space
	/// in the invariant culture, giving seconds.
	/// </summary>
	static double At(string line) => double.Parse(line.Substring(1, line.IndexOf(' ') - 1), System.Globalization.CultureInfo.InvariantCulture);

	[Fact]
	public void Job37_FeverTimeCountsTenTicksOfFastCatchesThenRestores()
	{
		// The gold turtle is up by 40 seconds; the tap starts the fever and 25 seconds cover its
		// end.
		GameRun run = Sea("wait 40", "jMainManager.clickedButton_GoldTurtle", "wait 25");
		Assert.Equal("0", run.Label("label_Timer"));
		// The timer ends at 0, at least ten catches are counted, and the fever object hides
		// exactly 20 seconds after its sound.
		Assert.True(int.Parse(run.Label("Object_FeverTime(Clone)/label_Count")) >= 10);
		Assert.Contains("hide: jMainManager/transform_EventParent/Object_FeverTime(Clone)", run.Output);
		Assert.Equal(20.0, run.TimeOf("hide: jMainManager/transform_EventParent/Object_FeverTime(Clone)") - run.TimeOf("sound: Fever"), 0);
	}

	[Fact]
	public void Job38_NetBesideTheBaitBringsTheGreatFisherToTheShopAndTheLevelEightBoatShowsTheGhostShopCheck()
	{
		// a save with bait Lv.6, net Lv.5, a Lv.7 boat and the gold and materials play earned: the net reaches Lv.6 beside the bait, the boat Lv.8
		GameRun run = GameRun.Later(save => save.Save("UserData_Level_Bait", 6).Save("UserData_Level_FishNet", 5).Save("UserData_Level_FishBoat", 7).Save("UserData_Gold", "900000")
			.Save("UserData_Material_Count_New", new[] { 0, 0, 0, 0, 20, 0, 20, 0, 0, 0, 0, 0, 0, 0 }), 1,
			"jMainManager.clickedButton_Fishing", "jFishingManager.clikcedButton_Manufacture Button_Manufacture2", "jFishingManager.clikcedButton_Gold", "jFishingManager.clikcedButton_Material",
			D + "Next", D + "2", "jMidCheckManager.clickedButton_Fisherman", "jEventManager.hideEvent",
			"jMainManager.clickedButton_FishBoat", "jFishBoatItem[8].clickedButton_Gold", "jFishBoatItem[8].clickedButton_Manufacture", "jMidCheckManager.clickedButton_Close");
		// The net's material tap brings it to Net 6 and opens the mid-check dialogue about the
		// fisher.
		string net = run.Step("jFishingManager.clikcedButton_Material");
		Assert.Contains("label_TabName_2 = Net 6", net);
		Assert.Contains("show: jMidCheckManager/object_Fisherman", net);
		Assert.Contains("label_Text = It seems he is the master, Mr. Captain.", net);
		Assert.Contains("label_Button2 = Pick him up", run.Output);
		Assert.Contains("show: jMidCheckManager/object_MidCheck", run.Step(D + "2"));
		Assert.Contains("show: jEventManager/object_Tab_2", run.Step("jMidCheckManager.clickedButton_Fisherman"));
		string boat = run.Step("jFishBoatItem[8].clickedButton_Manufacture");
		Assert.Contains("label_FishBoatLevel = Lv.8", boat);
		Assert.Contains("show: jMidCheckManager/object_GhostShop", boat);
		Assert.Contains("hide: jMidCheckManager/object_MidCheck", run.Step("jMidCheckManager.clickedButton_Close"));
		Assert.Equal("Checked", run.Saved("MidCheck_GhostShop")); // shown once: the check is kept
	}

	[Fact]
	public void Job39_EventShopSellsForJewelsRefusesWhenShortAndRealMoneyStaysUnpaid()
	{
		// Tries the premium pack with real money, a special fisherman and a master item on tab 2,
		// a pet by jewel and by black pearl on tab 4, gold on tab 5 confirmed with OK, a potion on
		// tab 3 and jewels on tab 6, then restores purchases and closes.
		GameRun run = Sea("jMainManager.clickedButton_Premium", "jEventManager.clickedButton_PurchasePremium object_Premium_Items[1]", "wait 1",
			"jEventManager.clickedButton_Tab object_Button[2]", "jEventManager.clickedButton_PurchaseSpecialFisherman jEventSpecialItem[1]", "jEventManager.clickedButton_PurchaseItem jEventMasterItem[1]",
			"jEventManager.clickedButton_Tab object_Button[4]", "jEventManager.clickedButton_PurchasePet_Jewel jEventPetItem[1]", "jEventManager.clickedButton_PurchasePet_BlackPearl jEventPetItem[1]",
			"jEventManager.clickedButton_Tab object_Button[5]", "jEventManager.clickedButton_PurchaseBerry jEventGoldItem[1]", "jSimplePopupManager.clickedButton_OK",
			"jEventManager.clickedButton_Tab object_Button[3]", "jEventManager.clickedButton_PurchasePosion jEventPremiumItem[2]",
			"jEventManager.clickedButton_Tab object_Button[6]", "jEventManager.clickedButton_PurchaseJewel jEventPremiumItem[12]", "wait 1",
			"jEventManager.clickedButton_Restore", "jSimplePopupManager.clickedButton_OK", "jEventManager.hideEvent");
		Assert.Contains("label_Premium_Desc = [00ffc4]20 Jewels[-] and [ffd040]Great Fisher Ping Ping[-]", run.Output);
		// Both real-money purchases end cancelled and unpaid in the error log.
		Assert.Contains("Store: purchase bf_pm_3000 cancelled, not paid", run.Errors);
		Assert.Contains("Store: purchase bf_jewels_3000 cancelled, not paid", run.Errors);
		string berry = After(run.Output, "jEventGoldItem/label_Berry = ");
		Assert.Contains($"label_Message = Buy {berry} Gold?", run.Output);
		// The gold bought is the item's Berry label, added to the starting gold.
		Assert.Equal((Gold(run) + N(berry)).ToString(), run.Saved("UserData_Gold"));
		// The tutorial's 5 jewels end at 0, and five lack sounds print from the premium tap on,
		// one of them after the potion tap.
		Assert.Equal("0", run.Saved("UserData_Jewel"));
		Assert.Equal(5, run.Output.Substring(run.Output.IndexOf("> jMainManager.clickedButton_Premium")).Split("sound: lack").Length - 1);
		Assert.Contains("sound: lack", run.Output.Substring(run.Output.IndexOf("> jEventManager.clickedButton_PurchasePosion")));
		// The potion purchase is refused, so Posion_Count1 keeps the 1 the time event gave.
		Assert.Equal("1", run.Saved("UserData_Posion_Count1"));
		Assert.Contains("label_Message = Restore your purchased items.", run.Output);
		Assert.Contains("hide: jEventManager/object_Event", run.Output);
	}

	[Fact]
	public void Job40_TimedServerEventsRewardOnceAndSkipTheExpiredOne()
	{
		// Going back to the start screen and tapping Start loads scMain a second time.
		GameRun run = Sea("wait 6", "jBackButtonPopupManager.showReview", "jBackButtonPopupManager.ClickedButton_O", "wait 2", "jStartManager.clickedButton_Start", "wait 4");
		Assert.Contains("label_Message = Time Event :D\n\n10,000 Gold\n5 Jewels\n3 Lottery\n1 Red Potion\n@", run.Output);
		// The time event's message prints once across both scMain loads, and the saved totals
		// equal a single payment.
		Assert.Equal(1, run.Output.Split("Time Event :D").Length - 1);
		Assert.Equal(2, run.Output.Split("scene: scMain").Length - 1);
		Assert.Equal(("10000", "5", "3", "1"), (run.Saved("UserData_Gold"), run.Saved("UserData_Jewel"), run.Saved("UserData_Lottery"), run.Saved("UserData_Posion_Count1")));
		Assert.Equal(("Y", "Y"), (run.Saved("EVENT1001"), run.Saved("EVENT1002")));
	}

	[Fact]
	public void Job41_TutorialStepsOnlyAdvanceOnTheTapTheyAskForThenTheVoyageStarts()
	{
		// Closes the popup and taps Fishery, both off the tutorial's script, then plays the
		// tutorial from its second step on and opens the lottery.
		GameRun run = new GameRun().Play(GameRun.ToMainScene.Concat(new[] { "wait 2", "jPopupMenuManager.clickedButton_ClosePopupMenu", "jMainManager.clickedButton_Fishery" })
			.Concat(GameRun.ThroughTutorial.Skip(1)).Append("jMainManager.clickedButton_LotteryTicket").ToArray());
		string early = run.Output.Substring(run.Output.IndexOf("> jPopupMenuManager.clickedButton_ClosePopupMenu"));
		// No timed line, which starts with @, prints between closing the popup and the bubble tap:
		// the off-script taps get no answer.
		Assert.DoesNotContain("@", early.Substring(0, early.IndexOf("> jFisherMan.clickedButton_Bubble")));
		string[] hints = { "Touch the speech bubble to fish.", "Fish are caught automatically", "The fishery is full!", "Get gold by selling", "If you upgrade your boat",
			"You can catch more fish", "You can convert insufficient materials", "Upgrade by catching and selling" };
		// The eight hints must print in this order, ordered by the time each first appears.
		Assert.Equal(hints, hints.OrderBy(h => run.TimeOf("label_Ment = " + h)));
		Assert.Equal("true", run.Saved("IsShown_Tutorial").ToLower());
		Assert.Contains("hide: jTutorialManager/object_Tutorial", run.Output);
		// After the tutorial the voyage title reads Voyage #1.
		Assert.Equal("Voyage #1", run.Label("label_Title"));
		Assert.Contains("show: jLotteryManager/object_Lottery", run.Output);
	}

	[Fact]
	public void Job42_DripPopupShowsItsTextAtOnceOrAfterItsDelayAndTheLotteryTipOnlyTheFirstTime()
	{
		GameRun run = Sea("wait 5", "jMainManager.clickedButton_LotteryTicket", "wait 5", "jLotteryManager.closeLottery", "jMainManager.clickedButton_LotteryTicket", "wait 5");
		double said = run.TimeOf("label_Ment = If you have any questions");
		// The first drip popup shown after the question text comes 4 seconds later, equal to one
		// decimal place.
		Assert.Equal(4.0, run.Output.Split('\n').Where(l => l.Contains("show: jDripPopupManager/object_DripPopup")).Select(l => double.Parse(l.Substring(1, l.IndexOf(' ') - 1), System.Globalization.CultureInfo.InvariantCulture)).First(t => t > said) - said, 1);
		// The treasure tip follows the lottery tip by 4 seconds; the lottery tip prints once
		// though the lottery opens twice, and IsShown_Lottery is saved true.
		Assert.Equal(4.0, run.TimeOf("label_Ment = The treasure is located") - run.TimeOf("label_Ment = You can win the Sea Lotto"), 1);
		Assert.Equal(1, run.Output.Split("label_Ment = You can win the Sea Lotto").Length - 1);
		Assert.Equal("true", run.Saved("IsShown_Lottery").ToLower());
	}

	[Fact]
	public void Job43_VideoAdGivesAGreenPotionThenBlindsTheOfferForAnHourWithACountdown()
	{
		DateTime before = DateTime.Now;
		// Buying the first premium item plays a video ad whose end grants one potion of the third
		// kind.
		GameRun run = Sea("jMainManager.clickedButton_ItemShop", "jEventManager.clickedButton_PurchasePosion jEventPremiumItem[1]", "wait 3");
		Assert.Contains("BecomeVideoAds : Finished", run.Errors);
		Assert.Equal("1", run.Saved("UserData_Posion_Count3"));
		Assert.Contains("show: jEventManager/object_VideoBlind", run.Output);
		// The countdown first reads 59:59 and, three seconds on, 59:57.
		Assert.Contains("label: jVideoAdTimer = 59:59", run.Output);
		Assert.Equal("59:57", run.Label("jVideoAdTimer"));
		// The saved end time is a DateTime binary about an hour ahead: between 59 minutes after
		// the run began and 61 minutes after it ended.
		DateTime until = DateTime.FromBinary(long.Parse(run.Saved("TimeData_VideoAd")));
		Assert.InRange(until, before.AddMinutes(59), DateTime.Now.AddMinutes(61));
	}

	[Fact]
	public void Job44_SharingAnAchievementPostsToTwitterAndFacebookAndEarnsAFeverStatsAreSent()
	{
		// Under seed 13 the first roll brings the island; Skip and the second button take its
		// gold, then both shares are posted, the share closes, and after 25 seconds a gold
		// purchase is confirmed.
		GameRun run = Sea(13, With(FirstRoll, D + "Skip", D + "2",
			"jAchievementManager.clickedButton_Twitter", "jAchievementManager.clickedButton_Facebook", "wait 1", "jAchievementManager.clickedButton_closeAchievementShare",
			"wait 25", "jMainManager.clickedButton_Gold", "jEventManager.clickedButton_PurchaseBerry jEventGoldItem[1]", "jSimplePopupManager.clickedButton_OK"));
		Assert.Contains("Twitter: posted Sharing Fish I achievement from Fishermans Adventure", run.Errors); // the island's gold shows the first catch's achievement
		Assert.Contains("Facebook: posted link=https://play.google.com/store/apps/details?id=com.dalrovan.bigfisherman | name=Fishermans Adventure | caption=Achievement earned!", run.Errors);
		// A fever sound follows the closing of the share.
		Assert.Contains("sound: Fever", run.Output.Substring(run.Output.IndexOf("> jAchievementManager.clickedButton_closeAchievementShare")));
		// The analytics calls log a session start and a retention event for the gold purchase.
		Assert.Contains("Igaworks: Common.startSession", run.Errors);
		Assert.Contains("Igaworks: Adbrix.retention 골드구입1", run.Errors);
	}

	[Fact]
	public void Rules_PirateShipRollBringsNothingBelowTheMinimumStake()
	{
		// seed 85 rolls the pirate ship a minute after a later launch (the market, on the machine's clock, a minute old); with 500 gold it does not come, nor any other event
		GameRun run = GameRun.Later(save => save.Save("UserData_Gold", "500").Save("UserData_Fishery_MarketPrice_Time", DateTime.Now.AddMinutes(-1).ToBinary()), 85, FirstRollAgain);
		// The roll is logged, yet no No Event line, no IsEventIng line and no dialogue appear, and
		// gold stays 500.
		Assert.Contains("Debug: Show Event", run.Errors);
		Assert.DoesNotContain("No Event", run.Errors);
		Assert.DoesNotContain("IsEventIng", run.Errors);
		Assert.DoesNotContain("show: jDialogueManager/object_Dialogue", run.Output);
		Assert.Equal("500", run.Saved("UserData_Gold"));
	}
}
