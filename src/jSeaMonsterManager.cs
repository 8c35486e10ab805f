/*
 * Runs one sea-monster encounter as a chain of delayed steps: showSeaMonster loads the monster
 * table, picks one by weighted roll and raises the warning, then Invoke calls showWarningText and
 * showSeaMonsterInfo in turn, and dialogue-button callbacks drive everything after that. The
 * chosen monsterData, together with currentHp, currentDamage and currentTime, is the state every
 * later step reads. Choosing battle starts the minusTimer countdown. Attack calls then subtract
 * damage until hp reaches zero, which stops the timer and opens the result choices; if the
 * countdown reaches zero first, the captain's failure lines play instead. Every path ends in
 * hideSeaMonster, which restores the main screen, clears the global fighting flag and destroys
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 바다괴물 매니저.
/// </summary>
public class jSeaMonsterManager : MonoBehaviour
{
	//=================================================================
	// GameObjects.
	//=================================================================
	public GameObject object_WarningBorder;
	/// <summary>
	/// The warning objects are switched on together in showSeaMonster and switched off together in
	/// showSeaMonsterInfo.
	/// </summary>
	public GameObject object_WarningMessage;
	public GameObject object_WarningBorder_Inner;
	public GameObject object_WarningMent;

	public GameObject object_MonsterInfo;									// 바다괴물 정보 Object.
	public GameObject object_FightMonster;									// 바다괴물 싸우기 Object.
	public GameObject object_FightResult;									// 바다괴물 결과 Object.

	//=================================================================
	// MonsterInfo.
	//=================================================================
	public UISprite sprite_Monster;											// 바다괴물 스프라이트.
	public UIGrid grid_Star;												// 바다괴물 별 개수 Grid.
	public UILabel label_Name;												// 바다괴물 이름 라벨.
	public UILabel label_Hp;												// 바다괴물 체력 라벨.
	public UILabel label_LimitedTime;                                       // 바다괴물 시간 라벨.

	//=================================================================
	// FightMonster.
	//=================================================================
	public UIGrid grid_Current_Star;										// 바다괴물 별 개수 Grid.
	public UILabel label_Current_Attack;                                    // 바다괴물 공격력 라벨.
	public UILabel label_Current_Name;										// 바다괴물 이름 라벨.
	public UILabel label_Current_Hp;										// 바다괴물 체력 라벨.
	public UISprite sprite_Current_Monster;									// 바다괴물 스프라이트.
	public UIProgressBar progressBar_Timer;									// 타이머 Progress Bar.
	public UILabel label_Timer;												// 타이머 라벨

	//=================================================================
	// FightResult.
	//=================================================================
	public UIGrid grid_Result_Star;											// 바다괴물 별 개수 Grid.
	public UILabel label_Result_Name;										// 바다괴물 이름 라벨.

	//=================================================================
	// Star Prefab.
	//=================================================================
	public GameObject prefab_Star;											// 별 프리팹.

	//=================================================================
	// Variable.
	//=================================================================
	List<SeaMonsterData> allMonsterData;									// 바다괴물 최상위 데이터.
	/// <summary>
	/// Set once per encounter in showSeaMonster; its name, level, hp, time, gold and ment feed
	/// every later screen and dialogue.
	/// </summary>
	SeaMonsterData monsterData;												// 현재 등장한 바다괴물 데이터.
	/// <summary>
	/// Seconds left in the fight, copied from monsterData.time in showSeaMonsterInfo and counted
	/// down by minusTimer.
	/// </summary>
	int currentTime;														// 타이머 시간.
	/// <summary>
	/// The default of 500 is replaced with monsterData.hp in showSeaMonsterInfo, before the battle
	/// button can be pressed.
	/// </summary>
	int currentHp = 500;													// 바다괴물 현재 체력.
	/// <summary>
	/// Replaced at battle start with the player's harpoon value, which is never below 1.
	/// </summary>
	int currentDamage = 1;                                                  // 바다괴물 현재 공격력.

	/// <summary>
	/// 위험하다는 ment time에 맞추어서, 위험 음성 break를 100%로 푼다.
	/// </summary>
	/// <returns></returns>
	IEnumerator playDanger()
	{
		// Four plays 0.64 s apart span about 2.56 s, so the warning sound ends before
		// showWarningText runs at 3.2 s.
		for (int i = 0; i < 4; i++) {
			MonoSingleton<jAudioManager>.inst.playSfx("danger");
			yield return new WaitForSeconds(0.64f);
		}
	}

	/// <summary>
	/// 바다 괴물이 나타남.
	/// </summary>
	public void showSeaMonster()
	{
		// The table is read again on every call, from a path under the current locale code.
		allMonsterData = XmlParser.Read<SeaMonsterData>(jUserDefine.localeCode + "/SeaMonsterData", false, false);

		// Global flag held for the whole encounter; only hideSeaMonster lowers it.
		jUserDefine.isFightingSeaMonser = true;									// 바다괴물과 싸우는 중

		MonoSingleton<jAudioManager>.inst.stopBgm(0f);
		StartCoroutine("playDanger");

		// Clears stars that an earlier encounter left in all three grids, because each later step
		// adds one star per level and old stars would otherwise sit beside the new ones. Unity
		// defers Destroy, so the foreach still visits every child.
		if (grid_Star.transform.childCount > 0) {
			foreach (Transform child in grid_Star.transform) {
				Destroy(child.gameObject);
			}
		}

		if (grid_Current_Star.transform.childCount > 0) {
			foreach (Transform child in grid_Current_Star.transform) {
				Destroy(child.gameObject);
			}
		}

		if (grid_Result_Star.transform.childCount > 0) {
			foreach (Transform child in grid_Result_Star.transform) {
				Destroy(child.gameObject);
			}
		}

		// An integer roll from 0 to 999 inclusive, on the same scale as ratio * 10 below.
		int roll = UnityEngine.Random.Range(0, 1000);

		Debug.Log("================================");
		Debug.Log("바다괴물 랜덤 값 : " + roll);

		int monster_Number = 1;
		// Weighted pick: each entry's ratio * 10 is subtracted in order, and the first entry that
		// takes the roll below zero wins. With ratios 50, 30 and 20 and a roll of 650: 650 - 500 =
		// 150, then 150 - 300 = -150, so index 1 is chosen and monster_Number becomes 2. If the
		// ratios add up to less than the roll, the loop ends without a match and monster_Number
		// stays 1.
		for (int i = 0; i < allMonsterData.Count; i++)
		{
			roll -= (int)(allMonsterData[i].ratio * 10);
			if (roll < 0)
			{
				monster_Number = i + 1;
				break;
			}
		}

		// Keeps the number within 1..10.
		monster_Number = UnityEngine.Mathf.Min(10, UnityEngine.Mathf.Max(1, monster_Number));

		Debug.Log("바다괴물 번호 : " + monster_Number);
		Debug.Log("================================");

		// monster_Number is 1-based, so the list index is one less.
		monsterData = allMonsterData[monster_Number - 1];
		object_WarningBorder.SetActive(true);
		object_WarningMessage.SetActive(true);
		object_WarningBorder_Inner.SetActive(true);
		MonoSingleton<jMainManager>.inst.playCameraShake();
		// The next step runs 3.2 s later, after the camera shake and the danger sound.
		Invoke("showWarningText", 3.2f);
		// Sprite names follow "monster" plus level; the same pattern is used for the dialogue
		// portrait and the fight sprite.
		sprite_Monster.spriteName = "monster" + monsterData.level;
	}

	/// <summary>
	/// 바다괴물 퇴장연출.
	/// </summary>
	public void hideSeaMonster(object obj)
	{
		// Shared exit for the flee, timeout, sell, tank and material paths, undoing what the
		// encounter switched on; obj is not read.
		object_FightResult.SetActive(false);
		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jMainManager>.inst.showSideButtons();
		MonoSingleton<jMainManager>.inst.eventEnd();
		MonoSingleton<jMainManager>.inst.refreshFishBowl();

		MonoSingleton<jAudioManager>.inst.playBgm("Main");
		jUserDefine.isFightingSeaMonser = false;
		// Pairs with showFishBowl_ForSeaMonster, which is called in showFightResult.
		MonoSingleton<jMainManager>.inst.hideFishBowl_ForSeaMonster();

		// Destroy takes effect later in the frame, so callers can still read monsterData after
		// this call returns.
		Destroy(gameObject);
	}

	/// <summary>
	/// 다급한 언어 연출.
	/// </summary>
	void showWarningText()
	{
		// Ends the shake started in showSeaMonster and hides the side buttons until hideSeaMonster
		// shows them again.
		MonoSingleton<jMainManager>.inst.stopCameraShake();
		MonoSingleton<jMainManager>.inst.hideSideButtons();

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			GetComponent<Animation>().Play("MonsterWarningText1");
		} else {
			GetComponent<Animation>().Play("MonsterWarningText2");
		}

		MonoSingleton<jAudioManager>.inst.playSfx("monsterintro");
		// 3.6 s more, so the info screen appears about 6.8 s after showSeaMonster.
		Invoke("showSeaMonsterInfo", 3.6f);
	}

    /// <summary>
    /// 바다괴물 정보창이 나타남.
    /// </summary>
    void showSeaMonsterInfo()
	{
		MonoSingleton<jAudioManager>.inst.playBgm("Monster");
		object_WarningBorder.SetActive(false);
		object_WarningMessage.SetActive(false);
		object_WarningBorder_Inner.SetActive(false);
		object_WarningMent.SetActive(false);
		object_MonsterInfo.SetActive(true);

		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue(monsterData.name, monsterData.intro, true);

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			// Flee leads to clickedButton_AvoidSeaMonster and battle leads to
			// clickedButton_FightSeaMonster; the language check only picks the labels.
			MonoSingleton<jDialogueManager>.inst.showButton1("逃げる", Color.white, clickedButton_AvoidSeaMonster);
			MonoSingleton<jDialogueManager>.inst.showButton2("戦闘開始", Color.red, clickedButton_FightSeaMonster);
		} else {
			MonoSingleton<jDialogueManager>.inst.showButton1("Flee", Color.white, clickedButton_AvoidSeaMonster);
			MonoSingleton<jDialogueManager>.inst.showButton2("Battle", Color.red, clickedButton_FightSeaMonster);
		}

		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Monster("monster" + monsterData.level, -64f, -20f);

		label_Name.text = monsterData.name;
		// One star per level, for example three stars for level 3; repositionNow then makes the
		// grid lay them out.
		for (int i = 0; i < monsterData.level; i++) {
			GameObject star = Instantiate<GameObject>(prefab_Star);
			star.transform.parent = grid_Star.transform;
			star.transform.localScale = UnityEngine.Vector3.one;
		}

		grid_Star.repositionNow = true;

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			label_Hp.text = "体力 : " + monsterData.hp.ToString("N0");
			label_LimitedTime.text = "制限時間 : " + monsterData.timeString;
			// The full time from monsterData, since currentTime is assigned from it only below.
			label_Timer.text = "制限時間 : " + (monsterData.time / 60) + "." + (monsterData.time % 60);
		} else {
			label_Hp.text = "HP : " + monsterData.hp.ToString("N0");
			label_LimitedTime.text = "Time Limit : " + monsterData.timeString;
			label_Timer.text = "Time Limit : " + (monsterData.time / 60) + "." + (monsterData.time % 60);
		}

		// Resets the fight state from the data; the countdown and attacks only start after the
		// battle button, which is offered on this screen.
		currentHp = monsterData.hp;
		currentTime = monsterData.time;
		// A full bar, matching currentTime equal to monsterData.time.
		progressBar_Timer.value = 1f;
	}

	/// <summary>
	/// 피하기.
	/// </summary>
	public void clickedButton_AvoidSeaMonster(object obj)
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		// Stops the countdown if it is running, so endTimer cannot fire after fleeing.
		stopTimer();

		object_MonsterInfo.SetActive(false);
		object_FightMonster.SetActive(false);

		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + " 捕獲に失敗しました。", true);
		} else {
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + " Failed to catch.", true);
		}

		// OK closes the encounter through hideSeaMonster.
		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.white, hideSeaMonster);
	}

	private void startTimer()
	{
		// Started by name because StopCoroutine with a string, as used in stopTimer, only stops
		// coroutines started with a string.
		StartCoroutine("minusTimer");
	}

	/// <summary>
	/// 현재 시간에서 1씩 줄인다.
	/// </summary>
	/// <returns></returns>
	private IEnumerator minusTimer()
	{
		string prefix_ = string.Empty;
		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			prefix_ = "制限時間 : ";
		} else {
			prefix_ = "Time Limit : ";
		}

		// Each pass waits one second, then decrements. For example, 125 becomes 124, the label
		// shows "2.04" and the bar shows 124 / monsterData.time.
		while (currentTime > 0)
		{
			yield return new WaitForSeconds(1f);
			currentTime--;

			// Both sides are cast to float; integer division would give 0 for every value but the
			// full time.
			float current_ = (float)currentTime / (float)monsterData.time;

			label_Timer.text = prefix_ + (currentTime / 60) + "." + (currentTime % 60).ToString("00");
			progressBar_Timer.value = current_;
		}

		// Forces the empty-bar and zero-time display once the loop ends, then waits one more
		// second before the failure dialogue.
		progressBar_Timer.value = 0f;

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			label_Timer.text = "制限時間 : 0.00";
		} else {
			label_Timer.text = "Time Limit : 0.00";
		}

		yield return new WaitForSeconds(1f);
		endTimer();
	}

	/// <summary>
	/// Used when fleeing and when the monster dies, so endTimer is only reached by the countdown
	/// running out.
	/// </summary>
	private void stopTimer()
	{
		StopCoroutine("minusTimer");
	}

	/// <summary>
	/// 타이머가 종료되고, 대상을 놓치는 연출.
	/// </summary>
	private void endTimer()
	{
		showFailDialogue1();
	}

	/// <summary>
	/// First of two captain lines: Next leads to showFailDialogue2, whose OK calls hideSeaMonster.
	/// </summary>
	private void showFailDialogue1()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("lottery_fail");

		object_MonsterInfo.SetActive(false);
		object_FightMonster.SetActive(false);

		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showDialogue("船長", "みんな無事か？　悔しいが、俺たちが持っている銛では、まだ、あいつには歯が立たない。", true);
		} else {
			MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "Is everyone alright?\nI’m afraid I think we won’t be able to take him with the harpoons that we’ve got.", true);
		}

		MonoSingleton<jDialogueManager>.inst.showButton_Next(showFailDialogue2, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
	}

	private void showFailDialogue2(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showDialogue("船長", "イカ船長にお願いして、もっと強力な銛を準備しなくちゃな..", true);
		} else {
			MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "We’ll need to ask the Squid Captain for some better harpoons..", true);
		}

		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.white, hideSeaMonster);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter();
	}

	/// <summary>
	/// 전투
	/// </summary>
	private void clickedButton_FightSeaMonster(object obj)
	{
		// The countdown begins as soon as the fight view opens.
		startTimer();

		MonoSingleton<jDialogueManager>.inst.hideDialogue();

		object_MonsterInfo.SetActive(false);
		object_FightMonster.SetActive(true);

		label_Current_Name.text = monsterData.name;
		for (var i = 0; i < monsterData.level; i++) {
			GameObject star = Instantiate<GameObject>(prefab_Star);
			star.transform.parent = grid_Current_Star.transform;
			star.transform.localScale = UnityEngine.Vector3.one;
		}

		grid_Current_Star.repositionNow = true;
        // Clamped to at least 1 so every hit lowers hp.
        int damage = UnityEngine.Mathf.Max(1, MonoSingleton<jUserData>.inst.getGhostShopItemValue(4));
        UnityEngine.Debug.Log("작살데미지 : " + damage);
        currentDamage = damage;

		// Puts the fight sprite back to a neutral transform before it is shown, whatever a
		// previous animation left.
		sprite_Current_Monster.transform.localPosition = UnityEngine.Vector3.zero;
		sprite_Current_Monster.transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
		sprite_Current_Monster.transform.localScale = UnityEngine.Vector3.one;
		sprite_Current_Monster.spriteName = "monster" + monsterData.level;
		sprite_Current_Monster.GetComponent<UIButton>().normalSprite = "monster" + monsterData.level;

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
            label_Current_Attack.text = "攻撃力 " + currentDamage;
        } else {
            label_Current_Attack.text = "Power " + currentDamage;
        }

        // Shows the data's full hp, which equals currentHp at this point.
        label_Current_Hp.text = monsterData.hp.ToString("N0");
	}

	/// <summary>
	/// 공격.
	/// </summary>
	public void clickedButton_Attack()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("monsterhit");
		// With hp 500 and damage 3, 166 hits leave 2, and the 167th gives -1; the label shows 0
		// because of Math.Max.
		currentHp -= currentDamage;
		label_Current_Hp.text = System.Math.Max(currentHp, 0).ToString("N0");
		sprite_Current_Monster.GetComponent<Animation>().Play();

		if (currentHp <= 0)
		{
			// The sprite's button is disabled during the death animation and enabled again in
			// showFightResult.
			sprite_Current_Monster.GetComponent<UIButton>().enabled = false;
			sprite_Current_Monster.GetComponent<Animation>().Play("MonsterDie");

			stopTimer();
			// Gives the death animation 3 s before the result screen.
			Invoke("showFightResult", 3f);
		}
	}

	/// <summary>
	/// 잡았다. 결과화면 출력된다.
	/// </summary>
	private void showFightResult()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("lottery_success");
		// Pairs with showFishBowl_ForSeaMonster at the end of this method; hideSeaMonster hides
		// the tank again.
		MonoSingleton<jUserData>.inst.setShowFishBowl();

		sprite_Current_Monster.GetComponent<UIButton>().enabled = true;

		for (int i = 0; i < monsterData.level; i++) {
			GameObject star = Instantiate<GameObject>(prefab_Star);
			star.transform.parent = grid_Result_Star.transform;
			star.transform.localScale = UnityEngine.Vector3.one;
		}

		grid_Result_Star.repositionNow = true;

        label_Result_Name.text = monsterData.name;

		object_FightMonster.SetActive(false);
		object_FightResult.SetActive(true);

		GetComponent<Animation>().Play("MonsterResult");

		MonoSingleton<jDialogueManager>.inst.showDialogue(monsterData.name, monsterData.ment, true);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Monster("monster" + monsterData.level, -64f, -20f);

		// Three outcomes: sell for gold, keep in the tank, or break down into materials.
		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showButton1("販売する", Color.green, clickedButton_SellMonster);
			MonoSingleton<jDialogueManager>.inst.showButton2("水槽に", Color.yellow, clickedButton_MoveToFishBowl);
			MonoSingleton<jDialogueManager>.inst.showButton3("材料に分解", Color.magenta, clickedButton_TransformMaterial);
		} else {
			MonoSingleton<jDialogueManager>.inst.showButton1("Sell", Color.green, clickedButton_SellMonster);
			MonoSingleton<jDialogueManager>.inst.showButton2("Send to fish tank", Color.yellow, clickedButton_MoveToFishBowl);
			MonoSingleton<jDialogueManager>.inst.showButton3("Break down\nto materials", Color.magenta, clickedButton_TransformMaterial);
		}

		MonoSingleton<jMainManager>.inst.showFishBowl_ForSeaMonster();
	}

	/// <summary>
	/// 판매.
	/// </summary>
	private void clickedButton_SellMonster(object obj)
	{
		// This step only asks; the gold is credited in clickedButton_SellMonster_OK2.
		long money = monsterData.gold;
		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, money.ToString("N0") + "ゴールドで販売しますか？", true);
			MonoSingleton<jDialogueManager>.inst.showButton1("キャンセル", Color.white, clickedButton_SellMonster_Cancel);
		} else {
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "Sell " + money.ToString("N0") + " gold?", true);
			MonoSingleton<jDialogueManager>.inst.showButton1("Cancel", Color.white, clickedButton_SellMonster_Cancel);
		}

		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, clickedButton_SellMonster_OK);
	}

	/// <summary>
	/// 판매 취소
	/// </summary>
	private void clickedButton_SellMonster_Cancel(object obj)
	{
		// Restores the result dialogue and the three choices; the full-tank path also returns
		// here.
		MonoSingleton<jDialogueManager>.inst.showDialogue(monsterData.name, monsterData.ment, true);
		MonoSingleton<jDialogueManager>.inst.showNameBox();

		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showButton1("販売する", Color.green, clickedButton_SellMonster);
			MonoSingleton<jDialogueManager>.inst.showButton2("水槽に", Color.yellow, clickedButton_MoveToFishBowl);
			MonoSingleton<jDialogueManager>.inst.showButton3("材料に分解", Color.magenta, clickedButton_TransformMaterial);
		} else {
			MonoSingleton<jDialogueManager>.inst.showButton1("Sell", Color.green, clickedButton_SellMonster);
			MonoSingleton<jDialogueManager>.inst.showButton2("Send to fish tank", Color.yellow, clickedButton_MoveToFishBowl);
			MonoSingleton<jDialogueManager>.inst.showButton3("Break down\nto materials", Color.magenta, clickedButton_TransformMaterial);
		}
	}

	/// <summary>
	/// 판매 확인 
	/// </summary>
	private void clickedButton_SellMonster_OK(object obj)
	{
		// A second confirmation screen; nothing is credited until its OK.
		object_FightResult.SetActive(false);

		long money = monsterData.gold;
		if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + "を販売して、" + money.ToString("N0") + "ゴールドをゲットしました。", true);
		} else {
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "You sold " + monsterData.name + " and got " + money.ToString("N0") + " gold.", true);
		}

		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, clickedButton_SellMonster_OK2);
	}

	/// <summary>
	/// 판매 확인 2. 
	/// </summary>
	private void clickedButton_SellMonster_OK2(object obj)
	{
		long money = monsterData.gold;
		// Credits the gold, closes the encounter, then records the achievement and quest progress.
		MonoSingleton<jUserData>.inst.addGold(money, true);
		hideSeaMonster(string.Empty);

		MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_SeaMonster);
		MonoSingleton<jQuestManager>.inst.completeQuest3(3);
	}

	/// <summary>
	/// 수족관으로 옮기기. 확인버튼 클릭
	/// </summary>
	private void clickedButton_MoveToFishBowl_OK(object obj)
	{
		// The tank entry was already added in clickedButton_MoveToFishBowl; this only closes the
		// encounter and records progress.
		hideSeaMonster(string.Empty);

		MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_SeaMonster);
		MonoSingleton<jQuestManager>.inst.completeQuest3(3);
	}

	/// <summary>
	/// 수족관으로 옮기기.
	/// </summary>
	private void clickedButton_MoveToFishBowl(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.hideNameBox();

		Dictionary<string, int> fishbowl = MonoSingleton<jUserData>.inst.getFishBowlMonster();
		// A free slot exists only while the stored count is below the player's maximum; otherwise
		// the full-tank branch runs.
		if (fishbowl.Count < MonoSingleton<jUserData>.inst.getMaxMonsterCount()) {		// 수족관 빈 공간 있음.

			object_FightResult.SetActive(false);

			if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
				MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + "を水槽に移動しました。\n" + monsterData.name + "が水槽にいる間一定量のべりーがゲットできます。", true);
			} else {
				MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "Sent " + monsterData.name + " to fish tank. \n You will receive a fixed amount of gold\nwhile " + monsterData.name + " is in the tank.", true);
			}

			MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, clickedButton_MoveToFishBowl_OK);
			MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

			// The key is the current local time to the second, and the value is the monster's
			// level.
			MonoSingleton<jUserData>.inst.addFishbowlMonster(DateTime.Now.ToString("yyyyMMddHHmmss"), monsterData.level);
		} else {						// 수족관 빈공간 없음.

			if (MonoSingleton<jUIManager>.inst.isJapanese() == true) {
				MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "水槽が魚でいっぱいです。\n空間を確保した後、もう一度試してください。", true);
			} else {
				MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "The tank is full.\nTry again after securing a space.", true);
			}

			// OK goes back to the three choices through the sell-cancel handler, so the player can
			// choose again.
			MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, clickedButton_SellMonster_Cancel);
			MonoSingleton<jMainManager>.inst.playFishBowlBounceAnimation();
		}
	}

	/// <summary>
	/// 몬스터 비늘 환전.
	/// </summary>
	private void clickedButton_TransformMaterial(object obj)
	{
		// hideSeaMonster runs first, and monsterData is still readable for showTreasure. Unlike
		// the sell and tank paths, no achievement count is added here.
		hideSeaMonster(string.Empty);

		MonoSingleton<jQuestManager>.inst.completeQuest3(3);

		// 재료 환전하기.
		MonoSingleton<jMainManager>.inst.showTreasure(jTreasureManager.TreasureMode.TreasureMode_Material_Transform_Seamonster, monsterData.level);
	}
}
