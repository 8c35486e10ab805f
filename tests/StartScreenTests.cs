/*
 * Plays the game from launch through the logo, the start screen and its menus, and checks printed
 * lines, labels, saved keys and the server file in the data folder. Scripts are built from
 * GameRun's shared steps: SignedIn stops at the signed-in start screen, Named goes on to register
 * the nickname and enter scMain, and BackToStart returns from scMain to the start screen. Several
 * tests play twice on one data folder, with Reinstall in between deleting local files so the
 * second run sees only what game-server.json, and optionally the parse folder, still hold. After
 * cuts out what the game printed in answer to one tap.
 */
using Xunit;

/// <summary>The start screen (scLogo, scBase, scStart, scIntro): launch, intro, sign-in, nickname, settings, coupons, backup, encyclopedia, premium offer.</summary>
public class StartScreenTests
{
	/// <summary>A first run up to the signed-in start screen (guest), and the nickname taps after it.</summary>
	static readonly string[] SignedIn = GameRun.ToMainScene.Take(9).ToArray();
	/// <summary>
	/// Named holds the lines after the ninth, which register the nickname and open scMain; SignedIn
	/// followed by Named equals ToMainScene.
	/// </summary>
	static readonly string[] Named = GameRun.ToMainScene.Skip(9).ToArray();
	/// <summary>From scMain back to the start screen through the back-button popup.</summary>
	static readonly string[] BackToStart = { "jBackButtonPopupManager.showReview", "jBackButtonPopupManager.ClickedButton_O", "wait 2" };

	/// <summary>
	/// Joins any number of scripts, in order, into one array.
	/// </summary>
	static string[] Lines(params IEnumerable<string>[] parts) => parts.SelectMany(p => p).ToArray();

	/// <summary>The game is installed again (or on another phone): only what the servers hold stays.</summary>
	static void Reinstall(GameRun run, bool keepCloud)
	{
		// Only files directly in the data folder are deleted, and game-server.json is kept;
		// subfolders stay as they are.
		foreach (string f in Directory.GetFiles(run.DataFolder)) if (!f.EndsWith("game-server.json")) File.Delete(f);
		// Without keepCloud the parse folder goes too, so nothing saved there can be loaded back.
		if (!keepCloud) Directory.Delete(Path.Combine(run.DataFolder, "parse"), true);
	}

	/// <summary>What the game printed in answer to the first such tap, up to the next input line.</summary>
	static string After(GameRun run, string tap)
	{
		// The echo needs the trailing newline, so a tap that merely starts with the given text
		// does not match; the first such echo is used.
		int at = run.Output.IndexOf("> " + tap + "\n");
		int end = run.Output.IndexOf("\n> ", at + 1);
		// The slice runs to the next echoed input, or to the end of the output when the tap was
		// the last line.
		return run.Output.Substring(at, (end < 0 ? run.Output.Length : end) - at);
	}

	[Fact]
	public void LogoPlaysTheDropThenLoadsTheBaseScene()
	{
		// With no lines the run shows only what happens on its own after launch.
		GameRun run = new GameRun().Play();
		Assert.Equal(0.2, run.TimeOf("sound: warterDrop"), 2);
		Assert.Equal(1.4, run.TimeOf("scene: scBase"), 2);
	}

	[Fact]
	public void Job1_StartSceneShowsABackgroundThenTouchToStartAndLoading()
	{
		GameRun run = new GameRun().Play("wait 1", "jStartManager.clickedButton_TouchToStart", "wait 1", "jStartManager.endLoadingAnimation", "wait 1");
		// scStart loads 1.45 seconds in, and its background is the day or the night one.
		Assert.Equal(1.45, run.TimeOf("scene: scStart"), 2);
		Assert.Matches(@"show: jStartManager/object_Bg/BG_(Day|Night)\(Clone\)", run.Output);
		Assert.Contains("sound: Start", run.Output);
		Assert.Contains("show: jStartManager/object_Loading", After(run, "jStartManager.clickedButton_TouchToStart"));
		Assert.Contains("scene: scIntro", After(run, "jStartManager.endLoadingAnimation")); // the first run shows the intro
		Assert.Equal("True", run.Saved("IsShown_Intro"));
	}

	[Fact]
	public void Job2_LetterBoxReplaysTheIntroAndOpensTheLettersOfVisitedIslands()
	{
		// 420 seconds at sea reach the first island; the letter box then opens letter 2, hides it,
		// opens the prologue, which plays the intro, and after the intro ends opens the box again
		// and closes it.
		GameRun run = new GameRun().Play(Lines(GameRun.ToMainScene, GameRun.ThroughTutorial, new[] { "wait 420" }, BackToStart, new[] {
			"jStartManager.clickedButton_IntroReplay", "jLetterManager.clickedButton_Letter object_Items[2]", "jLetterManager.clickedButton_HideLetter",
			"jLetterManager.clickedButton_Letter object_Items[1]", "wait 1", "jIntroManager.endIntro", "wait 3",
			"jStartManager.clickedButton_IntroReplay", "jLetterManager.clickedButton_HideBox" }));
		Assert.Equal("1", run.Saved("UserData_Puzzle")); // the first island was reached
		Assert.Equal("Prologue", run.Label("object_Items_1/label_Title"));
		Assert.Equal("1st Letter", run.Label("object_Items_2/label_Title"));
		Assert.Equal("Spot 1. The sea was calm today.", run.Label("label_Story"));
		Assert.Contains("hide: jStartManager/object_UI/Object_Letter(Clone)/object_Story", run.Output);
		Assert.Contains("scene: scIntro", After(run, "jLetterManager.clickedButton_Letter object_Items[1]")); // the prologue
		// The intro plays twice: on the first launch and for the prologue.
		Assert.Equal(2, run.Output.Split("scene: scIntro").Length - 1);
		Assert.Contains("hide: jStartManager/object_UI/Object_Letter(Clone)", After(run, "jLetterManager.clickedButton_HideBox"));
	}

	[Fact]
	public void Job3_LoginPopupLoadsTheGoogleSaveOverAGuestOne()
	{
		// The first run signs in with Google Play Games instead of as a guest, naming the player
		// Fisher.
		GameRun first = new GameRun().Play(GameRun.ToMainScene.Select(l => l.Replace("GuestLogin", "GPGLogin")).ToArray());
		Assert.Equal("Fisher", first.Label("jMainManager/label_Name"));
		first.Save("UserData_MastersItem_Level1", 1).Save("UserData_MastersItem_Value1", 10); // Berry Master Lv.1 (+10%), bought with jewels
		// The edited save is carried by this second launch before the reinstall keeps only the
		// server file and the parse folder.
		new GameRun(first.DataFolder).Play(Lines(GameRun.Relaunch, BackToStart)); // leaving the sea saves to the cloud
		Reinstall(first, true);
		// The reinstalled game starts a guest named Skipper; after closing and reopening the login
		// popup, the native login finds the earlier data, its Cancel button labelled Load loads
		// it, and Start enters scMain as Fisher.
		GameRun run = new GameRun(first.DataFolder).Play(Lines(GameRun.ToMainScene.Select(l => l.Replace("Fisher", "Skipper")), BackToStart, new[] {
			"jStartManager.clickedButton_showLogin", "jLoginManager.clickedButton_Close", "jStartManager.clickedButton_showLogin",
			"jLoginManager.clickedButton_Native", "wait 1", "jSimplePopupManager.clickedButton_Cancel", "wait 1", "jStartManager.clickedButton_Start", "wait 2" }));
		Assert.Contains("jMainManager/label_Name = Skipper", run.Output);
		Assert.Contains("show: jStartManager/object_LoginButton\n", run.Output); // a guest with a name may link an account
		Assert.Contains("hide: jStartManager/object_UI/Object_Login(Clone)", After(run, "jLoginManager.clickedButton_Close"));
		string found = After(run, "jLoginManager.clickedButton_Native");
		Assert.Contains("We found your previous game data.", found);
		Assert.Contains("label_Cancel = Load", found);
		Assert.Contains("hide: jStartManager/object_LoginButton\n", run.Output);
		Assert.Equal("Fisher", run.Label("jMainManager/label_Name"));
		Assert.Equal("Fisher", run.Saved("UserData_Name"));
		Assert.Equal("1", run.Saved("LOGINDATA_TYPE")); // Google Play Games
		Assert.Equal("1", run.Saved("UserData_MastersItem_Level1")); // the masters item comes back with its level and its value
		Assert.Equal("10", run.Saved("UserData_MastersItem_Value1"));
	}

	[Fact]
	public void Job4_NicknameIsRegisteredOnceThenTheMainSceneOpens()
	{
		GameRun first = new GameRun().Play(GameRun.ToMainScene);
		// Without keepCloud only the server file survives, and the name Fisher is still registered
		// there.
		Reinstall(first, false);
		// Start is tapped with no name typed, then Named tries Fisher again and is told it is
		// taken, and Skipper is typed and accepted.
		GameRun run = new GameRun(first.DataFolder).Play(Lines(SignedIn, new[] { "jStartManager.clickedButton_Start", "wait 1" }, Named, new[] {
			"wait 1", "type jStartManager.Input_Name Skipper", "jStartManager.clickedButton_Start", "wait 3" }));
		Assert.Equal("Fisher", first.Label("jMainManager/label_Name"));
		Assert.Single(After(run, "jStartManager.clickedButton_Start").Split('\n'), l => l.StartsWith("@")); // an empty name: only the tap's sound
		Assert.Contains("This nickname is already taken. Please choose another one.", run.Output);
		Assert.True(run.TimeOf("show: jFadeIOManager/object_Fade") < run.TimeOf("scene: scMain"));
		Assert.Equal("Skipper", run.Label("jMainManager/label_Name"));
		Assert.Equal("Skipper", run.Saved("UserData_Name"));
		// The server file records the new name under a lower-case path.
		Assert.Contains("/skipper", File.ReadAllText(Path.Combine(run.DataFolder, "game-server.json")));
	}

	[Fact]
	public void Job5_SettingsSwitchSoundEventsAndGuideAndAreKept()
	{
		// All four switches are turned off; with sound effects off the encyclopedia tap prints no
		// sound.
		GameRun run = new GameRun().Play(Lines(SignedIn, new[] { "jStartManager.clickedButton_Bgm button_OnOff[1]", "jStartManager.clickedButton_Sfx button_OnOff[2]",
			"jStartManager.clickedButton_Event button_OnOff[3]", "jStartManager.clickedButton_Guide button_OnOff[4]", "jStartManager.clickedButton_Encyclopedia" }));
		Assert.DoesNotContain("sound:", After(run, "jStartManager.clickedButton_Encyclopedia"));
		foreach (string key in new[] { "Setting_Bgm", "Setting_Sfx", "Setting_Event", "Setting_Guide" }) Assert.Equal("0", run.Saved(key));
		// A new launch on the same folder keeps the settings: no Start music plays before the
		// first input, and switching music back on plays it and saves 1.
		GameRun again = new GameRun(run.DataFolder).Play("jStartManager.clickedButton_Bgm button_OnOff[1]");
		Assert.DoesNotContain("sound: Start", again.Output.Substring(0, again.Output.IndexOf("> ")));
		Assert.Contains("sound: Start", After(again, "jStartManager.clickedButton_Bgm button_OnOff[1]"));
		Assert.Equal("1", again.Saved("Setting_Bgm"));
	}

	[Fact]
	public void Job6_CouponsRewardOnceAndRefuseWrongOrUsedCodes()
	{
		// A coupon tap before the nickname is refused; after registering, the script enters a
		// wrong code, a quiz code, the same again, a partner code, the same again and an invalid
		// code, then closes.
		GameRun run = new GameRun().Play(Lines(SignedIn, new[] { "jStartManager.clickedButton_Coupon" }, Named, BackToStart, new[] {
			"jStartManager.clickedButton_Coupon", "type jCouponQuizManager.input_Coupon whale", "jCouponQuizManager.clickedButton_CouponEnter", "wait 1",
			"type jCouponQuizManager.input_Coupon oyster", "jCouponQuizManager.clickedButton_CouponEnter", "wait 2",
			"jStartManager.clickedButton_Coupon", "type jCouponQuizManager.input_Coupon oyster", "jCouponQuizManager.clickedButton_CouponEnter", "wait 1",
			"type jCouponQuizManager.input_Coupon 4CC1-7Q2M-K9XD", "jCouponQuizManager.clickedButton_CouponEnter", "wait 2",
			"jStartManager.clickedButton_Coupon", "type jCouponQuizManager.input_Coupon 4CC1-7Q2M-K9XD", "jCouponQuizManager.clickedButton_CouponEnter", "wait 1",
			"type jCouponQuizManager.input_Coupon AAAA-BBBB-CCCC", "jCouponQuizManager.clickedButton_CouponEnter", "wait 1", "jCouponQuizManager.clickedButton_CouponClose" }));
		Assert.Contains("Please register your nickname first.", After(run, "jStartManager.clickedButton_Coupon"));
		Assert.Equal(2, run.Output.Split("The code is either incorrect or has already been used.").Length - 1); // "whale", then "oyster" again
		Assert.Contains("You got 10 Jewels.", run.Output);
		Assert.Contains("보석 5개를 획득했습니다.", run.Output); // the partner coupon's 5 jewels
		Assert.Contains("This coupon has already been used.", run.Output);
		Assert.Contains("The coupon number is not valid.", run.Output);
		Assert.Contains("hide: jCouponQuizManager/object_Coupon", After(run, "jCouponQuizManager.clickedButton_CouponClose"));
		// The used quiz code is kept in a local file, and the partner code's use is marked in the
		// server file.
		Assert.Contains("oyster", File.ReadAllText(Path.Combine(run.DataFolder, "CouponQuiz_Key.es2")));
		Assert.Contains("\"used\"", File.ReadAllText(Path.Combine(run.DataFolder, "game-server.json")));
		// Jewels end 15 above what a fresh run to scMain holds, 10 plus 5, counting a missing key
		// as 0.
		Assert.Equal(int.Parse(new GameRun().Play(GameRun.ToMainScene).Saved("UserData_Jewel") ?? "0") + 15, int.Parse(run.Saved("UserData_Jewel")));
	}

	[Fact]
	public void Job7_BackupAndRestoreBringTheSaveBackAfterLogout()
	{
		// Registration first fails on differing passwords then succeeds, a backup is made, logout
		// wipes the local save, a wrong password fails the restore, and the right one restores it
		// before Start.
		GameRun run = new GameRun().Play(Lines(GameRun.ToMainScene, BackToStart, new[] {
			"jStartManager.clickedButton_DataBackup", "type jDataBackupManager.input_Reg_Id fisher@example.com",
			"type jDataBackupManager.input_Reg_Pw1 secret", "type jDataBackupManager.input_Reg_Pw2 secrets", "jDataBackupManager.clickedButton_Reg", "wait 1",
			"type jDataBackupManager.input_Reg_Pw2 secret", "jDataBackupManager.clickedButton_Reg", "wait 1", "jDataBackupManager.clickedButton_Backup", "wait 1",
			"jDataBackupManager.clickedButton_Logout", "jSimplePopupManager.clickedButton_OK", "wait 2",
			"jStartManager.clickedButton_DataRestore", "type jDataBackupManager.input_Restore_Id fisher@example.com",
			"type jDataBackupManager.input_Restore_Pw wrong", "jDataBackupManager.clickedButton_Restore", "wait 1",
			"type jDataBackupManager.input_Restore_Pw secret", "jDataBackupManager.clickedButton_Restore", "wait 2", "jStartManager.clickedButton_Start", "wait 2" }));
		Assert.Contains("show: jDataBackupManager/object_Reg", After(run, "jStartManager.clickedButton_DataBackup"));
		Assert.Contains("패스워드가 일치하지 않습니다.", run.Output); // the two passwords differ
		Assert.Equal("fisher@example.com", run.Label("label_Backup_Id"));
		Assert.Contains("데이터를 백업하였습니다.", run.Output);
		Assert.Contains("show: jStartManager/Input_Name", run.Output); // logged out: the local save is gone
		Assert.Contains("show: jDataBackupManager/object_Restore", After(run, "jStartManager.clickedButton_DataRestore"));
		Assert.Contains("아이디 또는 패스워드가 일치하지 않습니다.", run.Output);
		Assert.Contains("데이터를 복구하였습니다.", run.Output);
		Assert.Equal("Fisher", run.Label("jMainManager/label_Name"));
		Assert.Equal("Fisher", run.Saved("UserData_Name"));
		Assert.Equal("fisher@example.com", run.Saved("DataBackup_LoginID"));
		// an account logged out before any backup: the restore finds none, and the login it made backs up under its id
		GameRun none = new GameRun().Play(Lines(SignedIn, new[] { "jStartManager.clickedButton_DataBackup", "type jDataBackupManager.input_Reg_Id sailor@example.com",
			"type jDataBackupManager.input_Reg_Pw1 secret", "type jDataBackupManager.input_Reg_Pw2 secret", "jDataBackupManager.clickedButton_Reg", "wait 1",
			"jDataBackupManager.clickedButton_Logout", "jSimplePopupManager.clickedButton_OK", "wait 2", "jStartManager.clickedButton_DataRestore",
			"type jDataBackupManager.input_Restore_Id sailor@example.com", "type jDataBackupManager.input_Restore_Pw secret", "jDataBackupManager.clickedButton_Restore", "wait 2",
			"jStartManager.clickedButton_DataBackup", "jDataBackupManager.clickedButton_Backup", "wait 1" }));
		Assert.Contains("백업된 데이터가 없습니다.", none.Output);
		// The backup screen shows the id the login made, and the backup under it succeeds.
		Assert.Equal("sailor@example.com", none.Label("label_Backup_Id"));
		Assert.Contains("데이터를 백업하였습니다.", none.Output);
	}

	[Fact]
	public void Job8_EncyclopediaOpensAndCloses()
	{
		GameRun run = new GameRun().Play(Lines(SignedIn, new[] { "jStartManager.clickedButton_Encyclopedia", "wait 1", "jEncyclopediaManager.clickedButton_Close" }));
		// The encyclopedia opens under jCommonManager's parent and closes on its own Close button.
		Assert.Contains("show: jCommonManager/transform_Parent/Object_Encyclopedia(Clone)", After(run, "jStartManager.clickedButton_Encyclopedia"));
		Assert.Contains("hide: jCommonManager/transform_Parent/Object_Encyclopedia(Clone)", After(run, "jEncyclopediaManager.clickedButton_Close"));
	}

	[Fact]
	public void Job9_PremiumOfferOnTheNextLaunchClosesWhenTheStoreRefuses()
	{
		GameRun first = new GameRun().Play(GameRun.ToMainScene);
		string jewels = first.Saved("UserData_Jewel");
		// A second launch on the first run's folder skips the intro and shows the start buttons
		// and the premium popup, whose purchase the store cancels.
		GameRun run = new GameRun(first.DataFolder).Play("wait 1", "jStartManager.clickedButton_TouchToStart", "wait 1", "jStartManager.endLoadingAnimation",
			"wait 3", "jStartManager.clickedButton_PremiumPurchase object_PremiumPopup[1]", "wait 2");
		Assert.DoesNotContain("scene: scIntro", run.Output);
		Assert.Contains("show: jStartManager/object_Buttons", run.Output);
		Assert.Contains("show: jStartManager/object_PremiumPopup_1", run.Output);
		Assert.Equal("$2.99", run.Label("label_Premium_Price"));
		Assert.Equal("Ping Ping", run.Label("label_Premium_Right"));
		Assert.Contains("Store: purchase bf_pm_3000 cancelled", run.Errors);
		// The purchase tap itself hides nothing; the popup closes a second later, and jewels stay
		// as the first run saved them.
		Assert.DoesNotContain("hide:", After(run, "jStartManager.clickedButton_PremiumPurchase object_PremiumPopup[1]"));
		Assert.Contains("hide: jStartManager/object_PremiumPurchase", run.Output); // a second later
		Assert.Equal(jewels, run.Saved("UserData_Jewel"));
	}
}
