/*
 * Runs the main screen of an idle fishing game: it sets up the scene, refreshes the status labels
 * from the jUserData singleton, advances the voyage distance each second and rolls random sea
 * events. Start loads the data tables, then runs the initGame coroutine, which plays the ship
 * animation and then starts fishing, level tracking and the event timers. The addMapDistance
 * coroutine reschedules itself once per second until the distance reaches nextDistance;
 * refreshAppellationData then works out the new level and either grants a level reward or restarts
 * the ticker. The enableMenuButton and jUserDefine.isPlayingEvent flags gate the menu buttons and
 * keep random events from overlapping. resetGame starts a new voyage by resetting data and running
 * initGame again.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton hub that the other screen managers reach through
/// MonoSingleton&lt;jMainManager&gt;.inst; it holds the scene references set in the inspector and
/// the timers that drive the voyage.
/// </summary>
public class jMainManager : MonoSingleton<jMainManager> {
  
  public jPopupMenuManager popupMenuManager;
  
  public jGhostShopManager ghostShopManager;
  
  public jFishBowlManager fishBowlManager;
  
  public jPuzzleManager puzzleManager;
  
  public jLotteryManager lotteryManager;
  
  public jDripPopupManager dripPopupManager;
  
  public jPirateShipManager pirateShipManager;
  
  public jAppellationManager appellationManager;
  
  public jFisherManManager fisherManManager;
  
  public jBeginnerGuideManager beginnerGuideManager;
  
  public jUpgradeBadgeManager upgradeBadgeManager;
  
  public jMidCheckManager midCheckManager;
  
  public jItemBagManager itemBagManager;
  
  public jPetManager petManager;
  
  public jPremiumPopupManager premiumPopupManager;

  public Transform transform_EventParent;
  
  public GameObject object_Bg;
  
  public UI2DSprite sprite_Island;
  
  public GameObject object_Buttons_Top;
  
  public GameObject object_Buttons_Top_Money;
  
  public GameObject object_Buttons_Top_Money_Bg;
  
  public GameObject object_Buttons_Top_Others;
  
  public GameObject object_Buttons_Side;
  
  public GameObject object_Button_Fishery;
  
  public GameObject object_Button_FishBowl;
  
  public GameObject object_Blind_FishBowl;
  
  public GameObject object_FishBowl_BerryMark;
  
  public UIGrid grid_Back;
  
  public GameObject object_Button_Back;
  
  public GameObject object_Button_Quest2;
  
  public GameObject object_Button_Quest3;
  
  public GameObject object_Button_Left;
  
  public GameObject object_Button_GoldTurtle;
  
  public GameObject object_Button_SpecialCharacter;
  
  /// <summary>
  /// Indexed by special fisherman number minus one, so element 0 is shown for fisherman 1 in
  /// showGoldTurtle.
  /// </summary>
  public GameObject[] object_SpecialCharacter;
  
  public GameObject object_Button_PremiumBox;
  
  public GameObject object_ShadowBox;
  
  public UISprite sprite_Fishery;
  
  public UILabel label_FisheryLevel;
  
  public UILabel label_FisheryPercent;
  
  public UISprite sprite_FishBoat;
  
  public UILabel label_FishBoatLevel;
  
  public UILabel label_FishBoatSpeed;
  
  public UISprite sprite_Fishing;
  
  public UILabel label_FishingLevel;
  
  public UILabel label_FishingCount;
  
  public UILabel label_Gold;

  public UILabel label_Jewel;
  
  public UILabel label_Lottery;
  
  public UILabel label_Title;
  
  public UILabel label_Name;
  
  public UILabel label_Map_Level;
  
  public UILabel label_Map_Distance;
  
  public UIGrid grid_Skill;
  
  public GameObject object_Island;
  
  public UILabel label_IslandName;
  
  public GameObject object_ShipBase;
  
  public GameObject object_FishBoat;
  
  public jReviewManager reviewManager;
  
  public jBackButtonPopupManager backButtonPopupManager;
  
  /// <summary>
  /// Cached table returned by getFishData; it is filled in Start or loaded lazily on first request
  /// if still null.
  /// </summary>
  private List<FisheryItemData> Data_Fish;
  
  private List<FisheryItemData> Data_Material;
  
  /// <summary>
  /// Appellation table read from the locale folder; each entry covers five levels, split into
  /// distance1 to distance5.
  /// </summary>
  private List<AppellationData> Data_Appellation;
  
  /// <summary>
  /// While false, every menu handler below returns before doing anything except the tutorial
  /// shortcuts; initGame clears it during the opening animation and sets it again only outside the
  /// tutorial.
  /// </summary>
  public bool enableMenuButton;
  
  /// <summary>
  /// Absolute voyage distance at which the current level step ends; addMapDistance compares the
  /// running total against it to decide when to re-evaluate the level.
  /// </summary>
  public float nextDistance;
  
  public CameraShake camShake;

  /// <summary>
  /// Writes the voyage title and level label, where the voyage number is the reset count plus one,
  /// so a player who has never reset sees voyage 1.
  /// </summary>
  public void setAppellationData()
	{
    if (MonoSingleton<jUIManager>.inst.isJapanese()) {
      this.label_Title.text = MonoSingleton<jUserData>.inst.getResetCount() + 1 + "回目の航海";
    }
    else {
      this.label_Title.text = "Voyage #" + (MonoSingleton<jUserData>.inst.getResetCount() + 1);
    }
    this.label_Map_Level.text = "Lv." + MonoSingleton<jUserData>.inst.getLevel();
  }

  /// <summary>
  /// Finds which appellation entry and which of its five steps the current distance falls into,
  /// sets nextDistance to the end of that step and derives the level from them. For example, with a
  /// first entry of totalDistance 100 and five steps of 20 each, a distance of 45 passes step 1 (25
  /// left) and step 2 (5 left) and stops at step 3, giving level 3 and nextDistance 60.
  /// </summary>
  private void refreshAppellationData()
	{
    // Reloads the table if it is still null, so this method can run before Start has filled it.
    if (this.Data_Appellation == null) {
      this.Data_Appellation = XmlParser.Read<AppellationData>(jUserDefine.localeCode + "/AppellationData", false, false);
    }
    int currentLevel = MonoSingleton<jUserData>.inst.getLevel();
    int newLevel = 1;
    // The search starts at the entry holding the current level, for example level 7 gives (7 - 1)
    // / 5 + 1 = 2 and the loop starts at index 1, so entries below the current level are never
    // checked again.
    int firstEntry = (currentLevel - 1) / 5 + 1;
    float distanceLeft = MonoSingleton<jUserData>.inst.getDistance();
    int entryNumber = this.Data_Appellation.Count + 1;
    int step = 1;
    // distanceLeft is the total distance at first; inside a matching entry it becomes the distance
    // past the previous entry's totalDistance and then shrinks step by step.
    for (int i = firstEntry - 1; i < this.Data_Appellation.Count; i++) {
      if (distanceLeft < this.Data_Appellation[i].totalDistance) {
        entryNumber = i + 1;
        this.nextDistance = 0f;
        // Entry 0 has no predecessor, so its step thresholds count from zero.
        if (i > 0) {
          distanceLeft -= this.Data_Appellation[i - 1].totalDistance;
          this.nextDistance = this.Data_Appellation[i - 1].totalDistance;
        }
        // Each step test adds that step's length to nextDistance before breaking, so nextDistance
        // ends up as the absolute distance where the found step finishes.
        if (distanceLeft < this.Data_Appellation[i].distance1) {
          step = 1;
          this.nextDistance += this.Data_Appellation[i].distance1;
          break;
        }
        distanceLeft -= this.Data_Appellation[i].distance1;
        this.nextDistance += this.Data_Appellation[i].distance1;
        if (distanceLeft < this.Data_Appellation[i].distance2) {
          step = 2;
          this.nextDistance += this.Data_Appellation[i].distance2;
          break;
        }
        distanceLeft -= this.Data_Appellation[i].distance2;
        this.nextDistance += this.Data_Appellation[i].distance2;
        if (distanceLeft < this.Data_Appellation[i].distance3) {
          step = 3;
          this.nextDistance += this.Data_Appellation[i].distance3;
          break;
        }
        distanceLeft -= this.Data_Appellation[i].distance3;
        this.nextDistance += this.Data_Appellation[i].distance3;
        if (distanceLeft < this.Data_Appellation[i].distance4) {
          step = 4;
          this.nextDistance += this.Data_Appellation[i].distance4;
          break;
        }
        distanceLeft -= this.Data_Appellation[i].distance4;
        this.nextDistance += this.Data_Appellation[i].distance4;
        if (distanceLeft < this.Data_Appellation[i].distance5) {
          step = 5;
          this.nextDistance += this.Data_Appellation[i].distance5;
          break;
        }
      }
    }
    // Converts entry and step into a level, for example the third entry (entryNumber = 3) at step 2 gives
    // (3 - 1) * 5 + 2 = 12. If no entry matched, the voyage is past the last entry and the level
    // becomes the one after it, 51 for ten entries.
    newLevel = (entryNumber - 1) * 5 + step;
    // A changed level saves fish, achievement counts and materials and shows the reward; this
    // branch does not restart the per-second ticker, so distance stops growing until something
    // calls refreshAppellationData or initGame again.
    if (currentLevel != newLevel) {
      MonoSingleton<jUserData>.inst.setLevel(newLevel);
      jUserData_Fish.saveFish();
      MonoSingleton<jAchievementManager>.inst.saveAchievementCount();
      jUserData_Material.saveMaterial();
      this.appellationManager.showAppellationReward(jAppellationManager.AppellationType.AppellationType_Single, null);
    }
    else {
      // Stopping by name first keeps only one ticker running; two chained addMapDistance
      // coroutines would add the distance twice per second.
      base.StopCoroutine("addMapDistance");
      base.StartCoroutine("addMapDistance");
    }
	}

  /// <summary>
  /// One tick of the voyage, run as a chain of coroutines started by name so that
  /// StopCoroutine("addMapDistance") in this class can end it.
  /// </summary>
  private IEnumerator addMapDistance()
	{
    int speed_ship = MonoSingleton<jUserData>.inst.getFishBoatSpeed();
    // The boat speed is per hour, so dividing by 3600 gives the distance per one-second tick; a
    // speed of 360 adds 0.1 each second.
    float distance = (float)speed_ship / 3600f;
    yield return new WaitForSeconds(1f);
    MonoSingleton<jUserData>.inst.addDistance(distance);
    this.popupMenuManager.refreshMap();
    float distance_ = MonoSingleton<jUserData>.inst.getDistance();
    this.label_Map_Distance.text = distance_.ToString("N1") + "km";
    // Reaching nextDistance hands control to refreshAppellationData, which either changes the
    // level or starts a fresh ticker; otherwise the chain continues.
    if (distance_ >= this.nextDistance) {
      this.refreshAppellationData();
    }
    else {
      base.StartCoroutine("addMapDistance");
    }
  }

  /// <summary>
  /// Starts a new voyage: it stops the running ticker and fishing first, resets the saved data and
  /// quests, adds the black pearl reward, waits for the reset animation and then runs initGame
  /// again.
  /// </summary>
  public IEnumerator resetGame(int rewardBlackPearl)
	{
    MonoSingleton<jAudioManager>.inst.stopBgm(0f);
    MonoSingleton<jAudioManager>.inst.playSfx("reset");
    this.object_ShipBase.GetComponent<Animation>().Play("ShipReset");
    // The ticker must stop before the data is reset, or a pending tick could add distance to the
    // fresh voyage.
    base.StopCoroutine("addMapDistance");
    this.fisherManManager.stopFishing();
    MonoSingleton<jUserData>.inst.addResetCount();
    MonoSingleton<jUserData>.inst.resetGameData();
    MonoSingleton<jQuestManager>.inst.resetQuestData();
    // The reward is added only after resetGameData has run.
    MonoSingleton<jUserData>.inst.addBlackPearl(rewardBlackPearl);
    List<UpgradeData> upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
    // Upgrade rows are 0-based while boat levels start at 1, so level 1 reads row 0.
    MonoSingleton<jUserData>.inst.setFishBoatSpeed(upgradeData_FishBoat[MonoSingleton<jUserData>.inst.getFishBoatLevel() - 1].boatSpeed);
    // Waits exactly as long as the ShipReset clip so the rest of the set-up happens after the
    // animation.
    yield return new WaitForSeconds(this.object_ShipBase.GetComponent<Animation>().GetClip("ShipReset").length);
    MonoSingleton<jAudioManager>.inst.playBgm("Main");
    jUserDefine.isWatingArriveIsland = false;
    MonoSingleton<jQuestManager>.inst.refreshQuestState();
    MonoSingleton<jQuestManager>.inst.refreshQuestMark();
    this.fisherManManager.setFishingMaxCount();
    this.fisherManManager.setFishingSpeed(1f);
    this.fishBowlManager.removeAllMonster();
    this.beginnerGuideManager.stopGuideMent();
    // initGame is started by name like the first start, so the same set-up path is used for both.
    base.StartCoroutine("initGame");
    // The reset count was already raised above, so it is 1 only right after the first reset; the
    // dialogue starts 4 seconds later.
    if (MonoSingleton<jUserData>.inst.getResetCount() == 1) {
      base.Invoke("firstResetDialogue", 4f);
    }
	}

  /// <summary>
  /// First part of the one-time first-reset dialogue; its Next button leads to
  /// clickedButton_FirstReset, which gives the gold and offers the two choices.
  /// </summary>
  private void firstResetDialogue()
	{
    this.showShadowBox();
    if (MonoSingleton<jUIManager>.inst.isJapanese()) {
      MonoSingleton<jDialogueManager>.inst.showDialogue("イカ船長", "始めての取引をした気分はどうかな？\n少し物足りないだろうが黒真珠を上手に活用すればまた訪ねてくることになるだろう！\n初めての取引を記念する意味もかねてわずかだがゴールドをプレゼントしよう！", true);
    }
    else {
      MonoSingleton<jDialogueManager>.inst.showDialogue("Squid Captain", "How does it feel to make your first deal?\nI know how you feel with this emptiness but you'll \nmost certainly find yourself using the best of Black Pearl and back to me\nHere are some berries to commemorate your first deal!", true);
    }
    MonoSingleton<jDialogueManager>.inst.showNameBox();
    MonoSingleton<jDialogueManager>.inst.showButton_Next(new jDialogueManager.CALLBACK(this.clickedButton_FirstReset), 1f);
    MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Captain", 0f, 0f, string.Empty);
    MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
  }

  /// <summary>
  /// Adds 100000 gold and then replaces the dialogue with a choice: button 1 calls
  /// clickedButton_FirstReset_Continue and button 2 calls clickedButton_FirstReset_GhostShop.
  /// </summary>
  private void clickedButton_FirstReset(object obj)
	{
    MonoSingleton<jUserData>.inst.addGold(100000L, true);
    if (MonoSingleton<jUIManager>.inst.isJapanese()) {
      MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "100,000万ゴールドをゲットしました。\n受け取った黒真珠を用いて幽霊商店で能力数値を高めてみてね！", true);
      MonoSingleton<jDialogueManager>.inst.showButton1("航海を続ける", Color.green, new jDialogueManager.CALLBACK(this.clickedButton_FirstReset_Continue), 1, 0);
      MonoSingleton<jDialogueManager>.inst.showButton2("幽霊商店訪問", Color.yellow, new jDialogueManager.CALLBACK(this.clickedButton_FirstReset_GhostShop), 1, 0);
    }
    else {
      MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "You got 100,000 gold.\nGo to the Ghost Shop and increase your skill\nwith the black pearls you earned.", true);
      MonoSingleton<jDialogueManager>.inst.showButton1("No", Color.green, new jDialogueManager.CALLBACK(this.clickedButton_FirstReset_Continue), 1, 0);
      MonoSingleton<jDialogueManager>.inst.showButton2("Yes", Color.yellow, new jDialogueManager.CALLBACK(this.clickedButton_FirstReset_GhostShop), 1, 0);
    }
    MonoSingleton<jDialogueManager>.inst.hideNameBox();
    MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
    MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
  }

  /// <summary>
  /// Both choice handlers hide the shadow box that firstResetDialogue showed.
  /// </summary>
  private void clickedButton_FirstReset_Continue(object obj)
	{
    this.hideShadowBox();
    MonoSingleton<jDialogueManager>.inst.hideDialogue();
  }

  private void clickedButton_FirstReset_GhostShop(object obj)
	{
    this.hideShadowBox();
    this.ghostShopManager.showGhostShop();
  }

  /// <summary>
  /// Replaces the background prefab: any existing children are destroyed, then the day prefab is
  /// used when backgroundIndex is 1 and the night prefab otherwise, with the island sprite tinted
  /// to match.
  /// </summary>
  private void setBackground()
	{
    // Object.Destroy takes effect at the end of the frame, so iterating over the children while
    // destroying them does not skip any.
    if (this.object_Bg.transform.childCount > 0) {
      foreach (Transform child in this.object_Bg.transform) {
        UnityEngine.Object.Destroy(child.gameObject);
      }
    }
    if (jUserDefine.backgroundIndex == 1) {
      GameObject background = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BG/BG_Day", typeof(GameObject))) as GameObject;
      background.transform.parent = this.object_Bg.transform;
      background.transform.localScale = Vector3.one;
      background.transform.localPosition = Vector3.zero;
      this.sprite_Island.color = Color.white;
    }
    else {
      GameObject background = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BG/BG_Night", typeof(GameObject))) as GameObject;
      background.transform.parent = this.object_Bg.transform;
      background.transform.localScale = Vector3.one;
      background.transform.localPosition = Vector3.zero;
      this.sprite_Island.color = new Color(0.234375f, 0.52734375f, 0.8984375f);
    }
	}

  /// <summary>
  /// Sets up the main screen for a new or restarted voyage. Labels and data are refreshed at once;
  /// the side buttons and menu stay disabled until the ship animation ends, and then either the
  /// tutorial starts or fishing, level tracking and the random event timers begin.
  /// </summary>
  public IEnumerator initGame()
	{
    // The alert sound is blocked by name for the whole set-up and released by the last line of
    // this coroutine.
    MonoSingleton<jAudioManager>.inst.bannedName = "alert";
    // Side buttons stay hidden until the ship animation plus 0.2 seconds has passed.
    this.hideSideButtons();
    this.object_Buttons_Top.SetActive(true);
    this.object_Buttons_Top_Others.SetActive(true);
    this.object_Buttons_Top_Money.transform.localPosition = Vector3.zero;
    this.object_Buttons_Top_Money_Bg.SetActive(false);
    this.label_Name.text = MonoSingleton<jUserData>.inst.getName();
    this.label_Map_Distance.text = MonoSingleton<jUserData>.inst.getDistance().ToString("N1") + "km";
    jUserData_Fish.loadFish();
    jUserData_Material.loadMaterial();
    this.refreshData_Gold();
    this.refreshData_Jewel();
    this.refreshData_Lottery();
    this.refreshFishBowl();
    this.refreshFishBoat();
    this.refreshFisherMan(false);
    this.refreshQuestButton();
    this.refreshManagementData();
    this.refreshFisheryPercent();
    this.refreshPotion();
    this.object_ShipBase.GetComponent<Animation>().Play();
    // Menu buttons are disabled until the tutorial check below decides whether to open them.
    this.enableMenuButton = false;
    this.upgradeBadgeManager.setUpgradeReq();
    yield return new WaitForSeconds(this.object_ShipBase.GetComponent<Animation>().clip.length + 0.2f);
    this.showSideButtons();
    // playWaveSound reschedules itself, so any pending call is cancelled first to keep a single
    // chain of wave sounds after a reset.
    if (base.IsInvoking("playWaveSound")) {
      base.CancelInvoke("playWaveSound");
    }
    this.playWaveSound();
    // A player who has not yet seen the tutorial gets it; otherwise any leftover tutorial is
    // destroyed.
    if (!MonoSingleton<jUserData>.inst.getShownTutorial()) {
      MonoSingleton<jTutorialManager>.inst.showTutorial();
    }
    else {
      MonoSingleton<jTutorialManager>.inst.destroyTutorial();
    }
    // While the tutorial runs, fishing, level tracking and random events are not started here.
    if (!MonoSingleton<jTutorialManager>.inst.isTutorial) {
      this.enableMenuButton = true;
      this.fisherManManager.startFishing();
      this.setAppellationData();
      // setAppellationData fills the labels first, then refreshAppellationData sets nextDistance
      // and starts the distance ticker.
      this.refreshAppellationData();
      MonoSingleton<jQuestManager>.inst.refreshQuestState();
      MonoSingleton<jQuestManager>.inst.refreshQuestMark();
      this.beginnerGuideManager.showGuideMent();
      // Both random timers are cancelled before scheduling so that a restart through resetGame
      // does not leave two pending calls of each.
      if (base.IsInvoking("showSeaEvent_Rand")) {
        base.CancelInvoke("showSeaEvent_Rand");
      }
      base.Invoke("showSeaEvent_Rand", 60f);
      if (base.IsInvoking("showGoldTurtle_Rand")) {
        base.CancelInvoke("showGoldTurtle_Rand");
      }
      base.Invoke("showGoldTurtle_Rand", 60f);
      // Clears isPlayingEvent in case a reset interrupted an event, and shows a pending island
      // arrival if one is waiting.
      this.eventEnd();
      MonoSingleton<jTimeEventManager>.inst.checkTimeEvent();
    }
    // Sets bannedName back to the empty string, releasing the alert sound block set at the top of
    // initGame.
    MonoSingleton<jAudioManager>.inst.bannedName = string.Empty;
	}

  private void Start()
	{
    // The screen stays on while the idle game runs.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    MonoSingleton<jAudioManager>.inst.playBgm("Main");
    Debug.LogError("setBackground");
    this.setBackground();
    this.refreshPremiumBox();
    this.Data_Fish = MonoSingleton<jFishAndMaterialData>.inst.getFishData();
    this.Data_Material = MonoSingleton<jFishAndMaterialData>.inst.getMaterialData();
    this.Data_Appellation = XmlParser.Read<AppellationData>(jUserDefine.localeCode + "/AppellationData", false, false);
    // Tables are loaded before initGame starts because it reads levels and distances through them.
    base.StartCoroutine("initGame");
    // The premium purchase popup is offered only when isUsableSPM is set, first after 300 seconds.
    if (jUserDefine.isUsableSPM) {
      base.Invoke("showPremiumPopup", 300f);
    }
	}

  /// <summary>
  /// Postpones itself by another 300 seconds while a dialogue is open, so the popup never appears
  /// on top of one.
  /// </summary>
  private void showPremiumPopup()
	{
    if (MonoSingleton<jDialogueManager>.inst.isActive) {
      base.Invoke("showPremiumPopup", 300f);
    }
    else {
      this.premiumPopupManager.showPurchasePopup();
    }
  }

  /// <summary>
  /// Hides the premium box button only when every special fisherman is owned and all four pets have
  /// a level above zero; this method never shows the button again.
  /// </summary>
  public void refreshPremiumBox()
	{
    int missingFishermanNumber = 0;
    bool[] specialFishermen = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
    for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++) {
      if (!specialFishermen[i]) {
        // missingFishermanNumber holds the 1-based index of the first missing special fisherman, or
        // stays 0 when all are owned.
        missingFishermanNumber = i + 1;
        break;
      }
    }
    // A non-zero value means a special fisherman is still missing, which keeps the button visible.
    if (missingFishermanNumber == 0) {
      int dolphinLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
      int parrotLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
      int rubberDuckLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
      int mermaidLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
      if (dolphinLevel > 0 && parrotLevel > 0 && rubberDuckLevel > 0 && mermaidLevel > 0) {
        this.object_Button_PremiumBox.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Marks an event as running and closes every open popup and panel so the event appears over the
  /// plain main screen; the random event methods check the same flag to avoid starting a second
  /// event.
  /// </summary>
  public void eventPlay()
	{
    jUserDefine.isPlayingEvent = true;
    MonoSingleton<jSimplePopupManager>.inst.hideSimplePopup();
    MonoSingleton<jAchievementManager>.inst.hideAchievement();
    MonoSingleton<jCommonManager>.inst.hideEncyclopedia();
    MonoSingleton<jEventManager>.inst.hideEvent();
    this.popupMenuManager.clickedButton_ClosePopupMenu();
    this.fishBowlManager.clickedButton_CloseFishBowl();
    this.itemBagManager.closeItemBag();
    this.puzzleManager.closePuzzle();
	}

  /// <summary>
  /// Clears the event flag; if an island arrival was held back while an event ran, the appellation
  /// screen is shown one second later.
  /// </summary>
  public void eventEnd()
	{
    jUserDefine.isPlayingEvent = false;
    if (jUserDefine.isWatingArriveIsland) {
      this.appellationManager.Invoke("showAppellation", 1f);
    }
	}

  /// <summary>
  /// Plays the wave sound and reschedules itself after a random whole number of seconds;
  /// Random.Range with ints excludes the upper bound, so the gap is 10 to 29 seconds.
  /// </summary>
  private void playWaveSound()
	{
    MonoSingleton<jAudioManager>.inst.playSfx("wave");
    base.Invoke("playWaveSound", (float)UnityEngine.Random.Range(10, 30));
	}

  private void showSeaEvent_Rand()
	{
    this.showSeaEvent(0);
	}

  /// <summary>
  /// Rolls a random sea event once per minute. Passing 0, the default, rolls at random; any other
  /// value is used as the roll, so a forced pirate ship needs a value from 1 to 14.
  /// </summary>
  private void showSeaEvent(int eventValue = 0)
	{
    if (!jUserDefine.isUsableEvent) {
      return;
    }
    Debug.Log("================");
    Debug.Log("Show Event");
    // The next roll is scheduled before the checks below, so the one-minute timer keeps running
    // even when an event is already playing.
    if (base.IsInvoking("showSeaEvent_Rand")) {
      base.CancelInvoke("showSeaEvent_Rand");
    }
    base.Invoke("showSeaEvent_Rand", 60f);
    // No second event starts while one is running; the roll is skipped until the next minute.
    if (jUserDefine.isPlayingEvent) {
      Debug.Log("but IsEventIng");
      return;
    }
    int roll = 999;
    if (eventValue == 0) {
      roll = UnityEngine.Random.Range(0, 1000);
    }
    else {
      roll = eventValue;
    }
    // Half of ghost shop item 6 becomes a percentage bonus, using integer division, so a value of
    // 7 gives 3.
    int monsterBonus = MonoSingleton<jUserData>.inst.getGhostShopItemValue(6) / 2;
    Debug.Log("바다괴물 보상 : " + monsterBonus + "%증가");
    // The sea monster band is 55 values scaled by the bonus and truncated; a bonus of 10 gives
    // (int)(55 * 110 / 100) = 60, so rolls 105 to 164 bring the sea monster.
    int monsterRange = (int)(55f * (100 + monsterBonus) / 100f);
    // Roll bands out of 1000: pirate ship 0 to 14, mystery island 15 to 59, disaster 60 to 104,
    // then sea monster across monsterRange values; anything higher gives no event.
    if (roll < 15) {
      // The pirate ship only comes when the player has at least the minimum gamble amount in gold;
      // otherwise this roll gives no event at all.
      if (MonoSingleton<jUserData>.inst.getGold() < jUserData.Gamble_Input_Min) {
        return;
      }
      this.eventPlay();
      this.pirateShipManager.showPirateShip();
    }
    else if (roll < 60) {
      this.eventPlay();
      this.showMysteryIsland();
    }
    else if (roll < 105) {
      this.eventPlay();
      this.showNaturalDisaster();
    }
    else if (roll < 105 + monsterRange) {
      this.eventPlay();
      this.showSeaMonster();
    }
    else {
      Debug.Log("No Event");
    }
    Debug.Log("================");
	}

  private void showGoldTurtle_Rand()
	{
    this.showGoldTurtle(0);
	}

  /// <summary>
  /// Rolls the gold turtle and special character appearance once per minute, with the same
  /// rescheduling and event check as showSeaEvent. The roll is 0 to 499 unless _rand is non-zero;
  /// with a radar bonus of 10, rolls below 110 show the turtle and rolls from 110 to 137 show a
  /// special character.
  /// </summary>
  public void showGoldTurtle(int _rand = 0)
	{
    if (!jUserDefine.isUsableEvent) {
      return;
    }
    Debug.Log("================");
    // The timer is re-armed before the isPlayingEvent check, so the roll is tried again a minute
    // later if an event is running.
    if (base.IsInvoking("showGoldTurtle_Rand")) {
      base.CancelInvoke("showGoldTurtle_Rand");
    }
    base.Invoke("showGoldTurtle_Rand", 60f);
    if (jUserDefine.isPlayingEvent) {
      Debug.Log("but IsEventIng");
      return;
    }
    int roll = UnityEngine.Random.Range(0, 500);
    if (_rand != 0) {
      roll = _rand;
    }
    int radarBonus = MonoSingleton<jUserData>.inst.getGhostShopItemValue(2);
    Debug.Log("황금 거북 레이더 : " + radarBonus + "%증가");
    if (roll < 100 + radarBonus) {
      this.object_Button_GoldTurtle.SetActive(true);
      this.object_Button_GoldTurtle.GetComponent<Animation>().Play();
      MonoSingleton<jAudioManager>.inst.playSfx("turtle");
      Debug.Log("Show GoldTurtle");
    }
    else if (roll < 128 + radarBonus) {
      // Only the first special fisherman not yet owned can appear; when all are owned this band
      // shows nothing.
      int missingFishermanNumber = 0;
      bool[] specialFishermen = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
      for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++) {
        if (!specialFishermen[i]) {
          missingFishermanNumber = i + 1;
          break;
        }
      }
      if (missingFishermanNumber == 0) {
        return;
      }
      // Exactly the matching character object is enabled and starts fishing after 3 seconds; all
      // others are disabled so an earlier appearance does not linger.
      for (int j = 0; j < this.object_SpecialCharacter.Length; j++) {
        if (missingFishermanNumber == j + 1) {
          this.object_SpecialCharacter[j].SetActive(true);
          this.object_SpecialCharacter[j].GetComponent<jFisherMan>().Invoke("startFishing", 3f);
        }
        else {
          this.object_SpecialCharacter[j].SetActive(false);
        }
      }
      this.object_Button_SpecialCharacter.SetActive(true);
      this.object_Button_SpecialCharacter.GetComponent<Animation>().Play();
      MonoSingleton<jAudioManager>.inst.playSfx("turtle");
      Debug.Log("Show SpecialCharacter");
    }
    Debug.Log("================");
	}

  public void refreshData_Gold()
	{
    long gold = MonoSingleton<jUserData>.inst.getGold();
    this.label_Gold.text = gold.ToString("N0");
	}

  public void refreshData_Jewel()
	{
    int jewel = MonoSingleton<jUserData>.inst.getJewel();
    this.label_Jewel.text = jewel.ToString("N0");
	}

  /// <summary>
  /// Besides the top label, the open lottery panel's count is updated too, but only while that
  /// panel is active.
  /// </summary>
  public void refreshData_Lottery()
	{
    int lottery = MonoSingleton<jUserData>.inst.getLottery();
    this.label_Lottery.text = lottery.ToString("N0");
    if (this.lotteryManager.isActive) {
      this.lotteryManager.label_LotteryCount.text = MonoSingleton<jUserData>.inst.getLottery().ToString();
    }
	}

  /// <summary>
  /// Unlocks quest buttons by boat level: below 5 only quest 1 shows, from 5 to 6 quest 2 as well,
  /// and from 7 all three. The left button group moves down 64 units for each extra quest button
  /// shown (128, 64, then 0).
  /// </summary>
  public void refreshQuestButton()
	{
    if (MonoSingleton<jUserData>.inst.getFishBoatLevel() < 5) {
      this.object_Button_Quest2.SetActive(false);
      this.object_Button_Quest3.SetActive(false);
      this.object_Button_Left.transform.localPosition = new Vector3(0f, 128f);
    }
    else if (MonoSingleton<jUserData>.inst.getFishBoatLevel() < 7) {
      this.object_Button_Quest2.SetActive(true);
      this.object_Button_Quest3.SetActive(false);
      this.object_Button_Left.transform.localPosition = new Vector3(0f, 64f);
    }
    else {
      this.object_Button_Quest2.SetActive(true);
      this.object_Button_Quest3.SetActive(true);
      this.object_Button_Left.transform.localPosition = Vector3.zero;
    }
	}

  public void refreshFishBowl()
	{
    if (MonoSingleton<jUserData>.inst.isShownFishBowl()) {
      this.object_Button_FishBowl.SetActive(true);
      this.object_Blind_FishBowl.SetActive(false);
    }
    else {
      this.object_Button_FishBowl.SetActive(false);
      this.object_Blind_FishBowl.SetActive(true);
    }
    this.fishBowlManager.checkFishBowlMark();
	}

  /// <summary>
  /// Swaps the boat model to match the boat in use and updates the boat speed from the upgrade
  /// table.
  /// </summary>
  public void refreshFishBoat()
	{
    int usedFishBoat = MonoSingleton<jUserData>.inst.getUsedFishBoat();
    if (this.object_FishBoat.transform.childCount > 0) {
      // The instance is named without the "(Clone)" suffix below, so this comparison finds it;
      // boat 3 gives "FishBoat_03". A match returns early, which also skips the speed update at
      // the end.
      if (this.object_FishBoat.transform.GetChild(0).name == "FishBoat_" + usedFishBoat.ToString("00")) {
        return;
      }
      // Destroying by index works because Object.Destroy is deferred until the end of the frame,
      // so childCount does not shrink during the loop.
      for (int i = 0; i < this.object_FishBoat.transform.childCount; i++) {
        UnityEngine.Object.Destroy(this.object_FishBoat.transform.GetChild(i).gameObject);
      }
    }
    GameObject fishBoat = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FishBoat/FishBoat_" + usedFishBoat.ToString("00"), typeof(GameObject))) as GameObject;
    fishBoat.name = "FishBoat_" + usedFishBoat.ToString("00");
    fishBoat.transform.parent = this.object_FishBoat.transform;
    fishBoat.transform.localScale = Vector3.one;
    fishBoat.transform.localPosition = Vector3.zero;
    fishBoat.transform.localRotation = Quaternion.identity;
    List<UpgradeData> upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
    // Same lookup as in resetGame: the row is the boat level minus one.
    MonoSingleton<jUserData>.inst.setFishBoatSpeed(upgradeData_FishBoat[MonoSingleton<jUserData>.inst.getFishBoatLevel() - 1].boatSpeed);
	}

  public void refreshFisherMan(bool withFishing = true)
	{
    this.fisherManManager.refreshFisherMan();
    if (withFishing) {
      this.fisherManManager.startFishing();
    }
	}

  public void refreshManagementData()
	{
    List<UpgradeData> upgradeData_Fishery = jUpgradeDataManager.getUpgradeData_Fishery();
    int fisheryLevel = MonoSingleton<jUserData>.inst.getFisheryLevel();
    // The max catch count for a fishery level comes from the desc text of its upgrade row, so that
    // text must be an integer or int.Parse throws.
    MonoSingleton<jUserData>.inst.setMaxCatchCount(int.Parse(upgradeData_Fishery[fisheryLevel - 1].desc));
    // Fishery sprites count from 0 while the engine and fisherman sprites use the level itself, so
    // fishery level 1 shows "fishery0".
    this.sprite_Fishery.spriteName = "fishery" + (fisheryLevel - 1).ToString();
    this.label_FisheryLevel.text = "Lv." + fisheryLevel;
    int fishBoatLevel = MonoSingleton<jUserData>.inst.getFishBoatLevel();
    int fishBoatSpeed = MonoSingleton<jUserData>.inst.getFishBoatSpeed();
    this.sprite_FishBoat.spriteName = "sh3_engine" + fishBoatLevel.ToString();
    this.label_FishBoatLevel.text = "Lv." + fishBoatLevel;
    this.label_FishBoatSpeed.text = fishBoatSpeed.ToString("N0") + "km";
    int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
    this.sprite_Fishing.spriteName = "fs_man" + fisherManLevel.ToString();
    this.label_FishingLevel.text = "Lv." + fisherManLevel;
    if (MonoSingleton<jUIManager>.inst.isJapanese()) {
      // The shown count of fishermen never goes above 8, whatever the level.
      if (fisherManLevel > 8) {
        this.label_FishingCount.text = "8人";
      }
      else {
        this.label_FishingCount.text = fisherManLevel + "人";
      }
    }
    else if (fisherManLevel > 8) {
      this.label_FishingCount.text = "8 men";
    }
    else {
      this.label_FishingCount.text = fisherManLevel + " men";
    }
	}

  /// <summary>
  /// Shows how full the fishery is as a whole percentage, capped at 100.
  /// </summary>
  public void refreshFisheryPercent()
	{
    int catchCount = MonoSingleton<jUserData>.inst.getCatchCount();
    int maxCatchCount = MonoSingleton<jUserData>.inst.getMaxCatchCount();
    // While item 4 is in use the capacity counts three times, so 150 caught out of 100 shows 50%
    // instead of 100%.
    if (MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(4)) {
      maxCatchCount *= 3;
    }
    // The int cast truncates, so 99.9% shows as 99%.
    float percent = Mathf.Min(100f, (float)(catchCount * 100) / (float)maxCatchCount);
    this.label_FisheryPercent.text = (int)percent + "%";
	}

  /// <summary>
  /// Asks each potion icon to re-check its state after the main screen starts.
  /// </summary>
  private void refreshPotion()
	{
    foreach (jPosion potion in this.itemBagManager.potions_Icon) {
      potion.checkPosion();
    }
  }

  /// <summary>
  /// getFishData and getMaterialData load their lists lazily, so callers can use them before Start
  /// has run.
  /// </summary>
  public List<FisheryItemData> getFishData()
	{
    if (this.Data_Fish == null) {
      this.Data_Fish = MonoSingleton<jFishAndMaterialData>.inst.getFishData();
    }
    return this.Data_Fish;
  }

  public List<FisheryItemData> getMaterialData()
	{
    if (this.Data_Material == null) {
      this.Data_Material = MonoSingleton<jFishAndMaterialData>.inst.getMaterialData();
    }
    return this.Data_Material;
  }

  /// <summary>
  /// The index is 1-based: index 1 returns the first material.
  /// </summary>
  public FisheryItemData getMaterialData_Unit(int index)
	{
    if (this.Data_Material == null) {
      this.Data_Material = MonoSingleton<jFishAndMaterialData>.inst.getMaterialData();
    }
    return this.Data_Material[index - 1];
  }

  public void showShadowBox()
	{
    this.object_ShadowBox.SetActive(true);
  }

  public void hideShadowBox()
	{
    this.object_ShadowBox.SetActive(false);
	}

  /// <summary>
  /// During tutorial step 3 this button works even though enableMenuButton is false, clearing the
  /// step and opening the fishery.
  /// </summary>
  public void clickedButton_Fishery()
	{
    if (MonoSingleton<jTutorialManager>.inst.isTutorial && MonoSingleton<jTutorialManager>.inst.stepIndex == 3) {
      MonoSingleton<jTutorialManager>.inst.step3_clear();
      MonoSingleton<jAudioManager>.inst.playSfx("button");
      this.popupMenuManager.showFishery();
    }
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.popupMenuManager.showFishery();
	}

  public void clickedButton_FishBoat()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.popupMenuManager.showFishBoat();
	}

  public void clickedButton_Fishing()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.popupMenuManager.showFishing();
	}

  public void clickedButton_Gold()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jEventManager>.inst.showEvent(5);
  }

  public void clickedButton_Encyclopedia()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jCommonManager>.inst.showEncyclopedia();
  }

  public void clickedButton_Jewel()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jEventManager>.inst.showEvent(6);
	}

  public void clickedButton_Fishbowl()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.fishBowlManager.showFishBowl();
  }

  public void clickedButton_GhostShop()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.ghostShopManager.showGhostShop();
	}

  /// <summary>
  /// The back popup opens only if it is not already showing, so repeated taps do not stack it.
  /// </summary>
  public void clickedButton_Back()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    if (!MonoSingleton<jMainManager>.inst.backButtonPopupManager.isActive) {
      MonoSingleton<jMainManager>.inst.backButtonPopupManager.showReview();
    }
	}

  public void clickedButton_Quest1()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jQuestManager>.inst.showQuest(1);
	}

  public void clickedButton_Quest2()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jQuestManager>.inst.showQuest(2);
	}

  public void clickedButton_Quest3()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jQuestManager>.inst.showQuest(3);
	}

  /// <summary>
  /// Players not logged in through Google Play Games see the in-game achievement table; otherwise
  /// the Google Play achievements UI is used.
  /// </summary>
  public void clickedButton_Achievement()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    jParseManager.LoginType loginType = jParseManager.inst.getLoginType();
    if (loginType != jParseManager.LoginType.Type_GPG) {
      MonoSingleton<jAchievementManager>.inst.showAchievementTable();
    }
    else {
      // The Play Games platform is activated before its instance is used.
      PlayGamesPlatform.Activate();
      if (PlayGamesPlatform.Instance.IsAuthenticated()) {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
      }
      else {
        // The achievements UI is requested inside the Social login callback, after the login
        // attempt has finished.
        Social.localUser.Authenticate(delegate(bool success) {
          PlayGamesPlatform.Instance.ShowAchievementsUI();
        });
      }
    }
	}

  /// <summary>
  /// Unsubscribes itself before showing the Game Center achievements, so one subscription shows
  /// them only once.
  /// </summary>
  private void OnGameCenterAuth(ISN_Result res)
	{
    GameCenterManager.OnAuthFinished -= new Action<ISN_Result>(this.OnGameCenterAuth);
    GameCenterManager.ShowAchievements();
	}

  public void clickedButton_Collection()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.puzzleManager.showPuzzle();
	}

  /// <summary>
  /// Reads the skill index from the last character of the button's name, so "Button_Skill3" gives
  /// 3; a name not ending in a digit makes int.Parse throw. The index is only logged.
  /// </summary>
  public void clickedButton_Skill(GameObject button)
	{
    int buttonIndex = int.Parse(button.name.Substring(button.name.Length - 1, 1));
    Debug.Log("button index : " + buttonIndex);
    button.GetComponent<Animation>().Play();
    MonoSingleton<jAudioManager>.inst.playSfx("button");
	}

  public void clickedButton_Premium()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jEventManager>.inst.showEvent(1);
  }

  public void clickedButton_ItemBag()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.itemBagManager.showItemBag();
	}

  public void clickedButton_ItemShop()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    MonoSingleton<jEventManager>.inst.showEvent(3);
	}

  public void clickedButton_Map()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.popupMenuManager.showMap();
	}

  public void clickedButton_MatTransformer()
	{
    if (MonoSingleton<jTutorialManager>.inst.isTutorial && MonoSingleton<jTutorialManager>.inst.stepIndex == 11) {
      MonoSingleton<jTutorialManager>.inst.step11_clear();
      MonoSingleton<jAudioManager>.inst.playSfx("button");
      this.popupMenuManager.showMatTransformer();
    }
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.popupMenuManager.showMatTransformer();
	}

  public void clickedButton_LotteryTicket()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.lotteryManager.showLottery();
	}

  /// <summary>
  /// The turtle button hides as soon as it is tapped, so one turtle gives only one fever time.
  /// </summary>
  public void clickedButton_GoldTurtle()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.object_Button_GoldTurtle.SetActive(false);
    this.startFeverTime();
  }

  public void clickedButton_SpecialChar()
	{
    if (!this.enableMenuButton) {
      return;
    }
    MonoSingleton<jAudioManager>.inst.playSfx("button");
    this.object_Button_SpecialCharacter.SetActive(false);
    MonoSingleton<jEventManager>.inst.showEvent(2);
	}

  public void hideAllButtons()
	{
    this.object_Buttons_Side.SetActive(false);
    this.object_Buttons_Top.SetActive(false);
	}

  public void showAllButtons()
	{
    this.object_Buttons_Side.SetActive(true);
    this.object_Buttons_Top.SetActive(true);
	}

  /// <summary>
  /// Moves the money group 68 units to the right and hides the other top buttons; hideMoneyButton
  /// restores the layout that initGame also sets.
  /// </summary>
  public void showMoneyButton()
	{
    this.object_Buttons_Top_Money.transform.localPosition = new Vector3(68f, 0f);
    this.object_Buttons_Top_Others.SetActive(false);
    this.object_Buttons_Top_Money_Bg.SetActive(true);
  }

  public void hideMoneyButton()
	{
    this.object_Buttons_Top_Money.transform.localPosition = Vector3.zero;
    this.object_Buttons_Top_Others.SetActive(true);
    this.object_Buttons_Top_Money_Bg.SetActive(false);
	}

  public void hideSideButtons()
	{
    this.object_Buttons_Side.SetActive(false);
  }

  public void showSideButtons()
	{
    this.object_Buttons_Side.SetActive(true);
	}

  public void setMenuButtonEnable(bool enble_)
	{
    this.enableMenuButton = enble_;
	}

  /// <summary>
  /// Does nothing while the bounce is already playing, so repeated calls while the fishery is full
  /// do not restart the animation or stack warning popups.
  /// </summary>
  public void playFisheryBounceAnimation(bool withMent = true)
	{
    if (!this.object_Button_Fishery.GetComponent<Animation>().isPlaying) {
      this.object_Button_Fishery.GetComponent<Animation>().Play();
      if (withMent) {
        if (MonoSingleton<jUIManager>.inst.isJapanese()) {
          MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("生け簀がいっぱいです。\n生け簀を空にするか、アップグレードしてください。", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short, 0f);
        }
        else {
          MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Your fishery is full.\nYou need to free up or upgrade your fishery.", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short, 0f);
        }
      }
    }
	}

  public void playFishBowlBounceAnimation()
	{
    if (!this.object_Button_FishBowl.activeSelf) {
      return;
    }
    this.object_Button_FishBowl.GetComponent<Animation>().Play();
	}

  /// <summary>
  /// Raises the bowl button and its berry mark by 400 in sprite depth for the sea monster event;
  /// hideFishBowl_ForSeaMonster puts back 116 and 117, keeping the mark one above the button in
  /// both.
  /// </summary>
  public void showFishBowl_ForSeaMonster()
	{
    if (!this.object_Button_FishBowl.activeSelf) {
      return;
    }
    this.object_Button_FishBowl.GetComponent<UISprite>().depth = 516;
    this.object_FishBowl_BerryMark.GetComponent<UISprite>().depth = 517;
	}

  public void hideFishBowl_ForSeaMonster()
	{
    if (!this.object_Button_FishBowl.activeSelf) {
      return;
    }
    this.object_Button_FishBowl.GetComponent<UISprite>().depth = 116;
    this.object_FishBowl_BerryMark.GetComponent<UISprite>().depth = 117;
	}

  /// <summary>
  /// Plays the island arrival: it marks an event as running, hides all buttons and shows the
  /// island, then shakes the camera lightly 1.4 seconds into the arrival animation.
  /// </summary>
  public IEnumerator showArriveIsland()
	{
    MonoSingleton<jAudioManager>.inst.playSfx("island");
    this.eventPlay();
    this.hideAllButtons();
    this.object_Island.SetActive(true);
    if (MonoSingleton<jUIManager>.inst.isJapanese()) {
      // The level has already gone up by the time the island shows, so level 6 is labelled as
      // island 5.
      this.label_IslandName.text = MonoSingleton<jUserData>.inst.getLevel() - 1 + "番目の島";
    }
    else {
      this.label_IslandName.text = "Island #" + (MonoSingleton<jUserData>.inst.getLevel() - 1);
    }
    this.object_ShipBase.GetComponent<Animation>().Play("ArriveIsland");
    yield return new WaitForSeconds(1.4f);
    this.camShake.enabled = true;
    this.camShake.shake = 0.5f;
  }

  /// <summary>
  /// Undoes showArriveIsland and brings back the buttons.
  /// </summary>
  public void showLeaveIsland()
	{
    // The waiting flag must be cleared before eventEnd, or eventEnd would schedule the appellation
    // screen again.
    jUserDefine.isWatingArriveIsland = false;
    this.eventEnd();
    this.object_Island.SetActive(false);
    this.object_ShipBase.transform.FindChild("Object_ShipParent").localScale = Vector3.one;
    this.showAllButtons();
	}

  /// <summary>
  /// Saves fish, achievement counts and materials when the app is paused and reloads fish and
  /// materials when it resumes.
  /// </summary>
  private void OnApplicationPause(bool pause)
	{
    if (pause) {
      jUserData_Fish.saveFish();
      MonoSingleton<jAchievementManager>.inst.saveAchievementCount();
      jUserData_Material.saveMaterial();
    }
    else {
      jUserData_Fish.loadFish();
      jUserData_Material.loadMaterial();
    }
  }

  /// <summary>
  /// Saves fish and materials when this component is disabled; achievement counts are not saved
  /// here.
  /// </summary>
  private void OnDisable()
	{
    jUserData_Fish.saveFish();
    jUserData_Material.saveMaterial();
  }

  /// <summary>
  /// A stronger shake than the 0.5 used on island arrival; stopCameraShake turns it off by
  /// disabling the component.
  /// </summary>
  public void playCameraShake()
	{
    this.camShake.enabled = true;
    this.camShake.shake = 2.4f;
	}

  public void stopCameraShake()
	{
    this.camShake.enabled = false;
	}

  /// <summary>
  /// Each event spawner loads its prefab from Resources, makes a new instance under
  /// transform_EventParent with unit scale and zero position, and then calls that prefab's own
  /// manager to start it; each call creates a new instance.
  /// </summary>
  public void startFeverTime()
	{
    GameObject original = Resources.Load<GameObject>("MainScene/Object_FeverTime");
    GameObject eventObject = UnityEngine.Object.Instantiate<GameObject>(original);
    eventObject.transform.SetParent(this.transform_EventParent);
    eventObject.transform.localScale = Vector3.one;
    eventObject.transform.localPosition = Vector3.zero;
    eventObject.GetComponent<jFeverTimeManager>().startFeverTime();
	}

  public void showSeaMonster()
	{
    GameObject original = Resources.Load<GameObject>("MainScene/Object_SeaMonster");
    GameObject eventObject = UnityEngine.Object.Instantiate<GameObject>(original);
    eventObject.transform.SetParent(this.transform_EventParent);
    eventObject.transform.localScale = Vector3.one;
    eventObject.transform.localPosition = Vector3.zero;
    eventObject.GetComponent<jSeaMonsterManager>().showSeaMonster();
	}

  public void showMysteryIsland()
	{
    GameObject original = Resources.Load<GameObject>("MainScene/Object_MysteryIsland");
    GameObject eventObject = UnityEngine.Object.Instantiate<GameObject>(original);
    eventObject.transform.SetParent(this.transform_EventParent);
    eventObject.transform.localScale = Vector3.one;
    eventObject.transform.localPosition = Vector3.zero;
    eventObject.GetComponent<jMysteryIslandManager>().showMysteryIsland();
	}

  public void showNaturalDisaster()
	{
    GameObject original = Resources.Load<GameObject>("MainScene/Object_Disaster");
    GameObject eventObject = UnityEngine.Object.Instantiate<GameObject>(original);
    eventObject.transform.SetParent(this.transform_EventParent);
    eventObject.transform.localScale = Vector3.one;
    eventObject.transform.localPosition = Vector3.zero;
    eventObject.GetComponent<jNaturalDisasterManager>().showNaturalDisaster();
	}

  /// <summary>
  /// With no arguments this opens a treasure box using mode TreasureMode_TreasureBox and index 0.
  /// </summary>
  public void showTreasure(jTreasureManager.TreasureMode mode = jTreasureManager.TreasureMode.TreasureMode_TreasureBox, int index = 0)
	{
    GameObject original = Resources.Load<GameObject>("MainScene/Object_Treasure");
    GameObject eventObject = UnityEngine.Object.Instantiate<GameObject>(original);
    eventObject.transform.SetParent(this.transform_EventParent);
    eventObject.transform.localScale = Vector3.one;
    eventObject.transform.localPosition = Vector3.zero;
    eventObject.GetComponent<jTreasureManager>().showTreasure(mode, index);
	}

  public void showTunaAuction()
	{
    GameObject original = Resources.Load<GameObject>("MainScene/Object_Tuna");
    GameObject eventObject = UnityEngine.Object.Instantiate<GameObject>(original);
    eventObject.transform.SetParent(this.transform_EventParent);
    eventObject.transform.localScale = Vector3.one;
    eventObject.transform.localPosition = Vector3.zero;
    eventObject.GetComponent<jTunaAuctionManager>().showTunaAuction();
	}
}
