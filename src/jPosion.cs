using UnityEngine;

public class jPopupMenuManager : MonoBehaviour
{
	public GameObject object_PopupMenu;

	public UILabel label_Title;
	public UILabel label_Distance;

	public GameObject object_NormalBg;
	public GameObject object_NormalBgBorder;

	public GameObject object_Map;
	public jFishMapManager fishMapManager;

	public GameObject object_Fishery;
	public jFisheryManager fisheryManager;

	public GameObject object_FishBoat;
	public jFishBoatManager fishBoatManager;

	public GameObject object_Fishing;
	public jFishingManager fishingManager;

	public GameObject object_MatTransformer;
	public jMatTransformerManager transformerManager;

	public void clickedButton_ClosePopupMenu()
	{
		// During the tutorial, the popup can be closed only at steps 8 and 13. Each of those steps
		// is cleared before the close, and at any other step the button does nothing.
		if (MonoSingleton<jTutorialManager>.inst.isTutorial)
		{
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 8)
				MonoSingleton<jTutorialManager>.inst.step8_clear();

			else if (MonoSingleton<jTutorialManager>.inst.stepIndex == 13)
				MonoSingleton<jTutorialManager>.inst.step13_clear();

			else
				return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// Every content panel is switched off, so the next show call opens with only its own panel
		// active.
		object_PopupMenu.SetActive(false);

		object_Map.SetActive(false);
		object_Fishery.SetActive(false);
		object_FishBoat.SetActive(false);
		object_Fishing.SetActive(false);
		object_MatTransformer.SetActive(false);
	}

	public void setTitle(string title, float position_x = 0f)
	{
		label_Title.text = title;

		// Each title is placed by its x offset. Fishery passes -252, and the others use 0.
		label_Title.transform.localPosition = new Vector3(position_x, 0f);
	}

	public void showMap()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("航海地図");

		else
			setTitle("Voyage Map");

		label_Distance.gameObject.SetActive(true);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_Map.SetActive(true);

		refreshMap();
	}

	public void refreshMap()
	{
		// Refreshing is skipped while the map is hidden, so a call from outside never refreshes a
		// closed map.
		if (object_Map.activeSelf)
		{
			fishMapManager.refreshMap();

			float remain = MonoSingleton<jUserData>.inst.getDistance();
			// The distance is shown with one decimal place, for example 12.3km.
			label_Distance.text = remain.ToString("N1") + "km";
		}
	}

	public void showFishery()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("生け簀管理", -252f);

		else
			setTitle("Manage Fishery", -252f);

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_Fishery.SetActive(true);

		fisheryManager.showFishery();
	}

	public void refreshFisheryData()
	{
		// Refresh calls from outside are ignored while the fishery panel is closed.
		if (!object_Fishery.activeSelf)
			return;

		fisheryManager.refreshFisheryData();
	}
	public void refreshFisheryTable(int index = 0)
	{
		if (!object_Fishery.activeSelf)
			return;

		fisheryManager.refreshFisheryTable(index);
	}

	public void showFishBoat()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("漁船管理");

		else
			setTitle("Manage Boats");

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_FishBoat.SetActive(true);

		fishBoatManager.showFishBoat();
	}
	public void refreshFishBoat()
	{
		fishBoatManager.refreshFishBoatData();
	}

	public void showFishing()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("釣り機管理");

		else
			setTitle("Manage Fishing");

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_Fishing.SetActive(true);

		fishingManager.showFishing();
	}

	public void showMatTransformer()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("材料コンバータ");

		else
			setTitle("Material Converter");

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_MatTransformer.SetActive(true);

		// 보유값 갱신
		transformerManager.refreshTransformer();

		// 20190425 증가하는 값 표시
		transformerManager.refreshTransformCost();
	}
	/// <summary>
	/// index 0 refreshes the held amounts only. Any other index also plays the add animation for
	/// that material.
	/// </summary>
	public void refreshTransformer(int index = 0)
	{
		// 20190411 추가 - 변환처리 완료후, 보유값 갱신용
		if (object_MatTransformer.activeSelf)
		{
			transformerManager.refreshTransformer();

			// if not 0ver : 효과연출
			if (index != 0)
			{
				transformerManager.showAddAnimation(index);
			}
		}
	}
}


public class jPosion : MonoBehaviour
{
	/** 포션 인덱스 */
	public int posionIndex;

	/** 이미지 오브젝트 */
	public GameObject object_PosionImage;

	/** 포션정보 오브젝트 */
	public GameObject object_PosionInfo;

	/** 포션 사용 중에 true */
	public bool isUse;

	/** 추가 시간 */
	public int addTime;

	/**
	 * 포션 시간추가
	 * 
	*/
	public void addPosionTime()
	{
		// 서버 시간 받아옴 - 20190912 위치 이전
		MonoSingleton<jMainManager>.inst.itemBagManager.StartCoroutine(
			MonoSingleton<jMainManager>.inst.itemBagManager.posionVerification(
				new jItemBagManager.posionTimeCallBack(addTimeCallBack)));
	}

	/**
	 * 포션 시간설정
	 * 
	*/
	public void setPosionTime()
	{
		// 서버 시간 받아옴 - 20190912 위치 이전
		MonoSingleton<jMainManager>.inst.itemBagManager.StartCoroutine(
			MonoSingleton<jMainManager>.inst.itemBagManager.posionVerification(
				new jItemBagManager.posionTimeCallBack(setTimeCallBack)));
	}

	/// <summary>
	/// Extends an active boost. The new end is the stored end time plus addTime minutes, not the
	/// server time plus addTime. For example, an end time of 12:30 with addTime 30 becomes 13:00.
	/// </summary>
	private void addTimeCallBack(string packet)
	{
		var json = new JSONObject(packet);

		if (json == null)
		{
			showErrorMessage();
			return;
		}

		string code = json.GetField("code").str;
		if (code.Equals("Y"))
		{
			string time = json.GetField("desc").str;
			if (time == null)
			{
				showErrorMessage();
				return;
			}

			System.DateTime cur = System.DateTime.ParseExact(time,
				"yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

			// 원래 종료시간에 새 값을 더함
			System.DateTime oldEndTime = MonoSingleton<jMainManager>.inst.itemBagManager.getEndTime(posionIndex);

			// 기존 종료시간에서 추가 시간을 더한 값으로 설정
			System.DateTime newEndTime = oldEndTime.AddMinutes(addTime);


			// 변경된 값을 저장
			ES2.Save(newEndTime.ToBinary(), jItemBagManager.Posion_Item_Time + posionIndex);

			// 포션 이미지 출력
			setPosionState(true);

			if (IsInvoking("hidePosionImage"))
				CancelInvoke("hidePosionImage");

			// 종료시점에 맞추어 타이머를 설정
			int badgeTime = (int)(newEndTime - cur).TotalSeconds;
			// The timer length is measured from server time, not device time. With the server at
			// 12:40 and a new end of 13:00, badgeTime is 1200 seconds. Any earlier pending hide is
			// cancelled first, so only the new end time can hide the image.
			Invoke("hidePosionImage", badgeTime);

			// 아이템 사용 1회
			MonoSingleton<jMainManager>.inst.itemBagManager.posionItemUsed(posionIndex);
		}

		else
			showErrorMessage();
	}

	/// <summary>
	/// Starts a boost from server time. The end time is now plus addTime minutes, and any
	/// previously stored end time is overwritten.
	/// </summary>
	private void setTimeCallBack(string packet)
	{
		var json = new JSONObject(packet);

		if (json == null)
		{
			showErrorMessage();
			return;
		}

		string code = json.GetField("code").str;
		if (code.Equals("Y"))
		{
			string time = json.GetField("desc").str;
			if (time == null)
			{
				showErrorMessage();
				return;
			}

			System.DateTime cur = System.DateTime.ParseExact(time,
				"yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

			// 현재 시간에 추가 시간을 더한 값으로 설정
			ES2.Save(cur.AddMinutes(addTime).ToBinary(), jItemBagManager.Posion_Item_Time + posionIndex);

			// 포션 이미지 출력
			setPosionState(true);

			if (IsInvoking("hidePosionImage"))
				CancelInvoke("hidePosionImage");

			// 종료시점에 맞추어 타이머를 설정
			Invoke("hidePosionImage", addTime * 60);

			// 아이템 사용 1회
			MonoSingleton<jMainManager>.inst.itemBagManager.posionItemUsed(posionIndex);
		}

		else
			showErrorMessage();
	}

	/// <summary>
	/// This is the target of the Invoke calls, which find it by name. Renaming it would stop boosts
	/// from ending on time.
	/// </summary>
	public void hidePosionImage()
	{
		setPosionState(false);

		// 기존값은 되돌리는 처리
		if (posionIndex == 3)
			MonoSingleton<jMainManager>.inst.fisherManManager.setGreenPosionEffect(false);
		else if (posionIndex == 4)
			MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
	}

	/**
	 * 진행여부를 확인
	 * 
	 * 20170902 메인 진입시에 아이템 상태 확인
	 * Q. 진입시에 포션상태에 대해서 별도로 호출해 주었으면 좋겠습니다.
	 * 던전등에서 나왔을 때 포션이 없어지고 다시 돌아와 있는 문제가 발생합니다.

	 * 2017-09-03:: 포션 상태 확인 함수 추가
	 * checkPosion()
	 * 포션 상태 확인 함수 : 서버통신 체크를 통한 실제 남은 시간 표시 // 20190912 - 15:49
	 * 2019-09-12:: 서버 시간 통신 함수 이동
	 * 
	 */
	public void checkPosion()
	{
		// If the item is not in use, the image is hidden without asking the server.
		if (!MonoSingleton<jMainManager>.inst.itemBagManager.getUsingItem(posionIndex))
		{
			hidePosionImage();
			return;
		}

		Debug.LogError("checkPosion : " + posionIndex);
		MonoSingleton<jMainManager>.inst.itemBagManager.StartCoroutine(
			MonoSingleton<jMainManager>.inst.itemBagManager.posionVerification(
				new jItemBagManager.posionTimeCallBack(checkCallBack)));
	}

	/// <summary>
	/// The pending hide is cancelled before the packet is parsed, so an error response leaves no
	/// timer running. Only a valid server time re-arms it.
	/// </summary>
	private void checkCallBack(string packet)
	{
		if (IsInvoking("hidePosionImage"))
			CancelInvoke("hidePosionImage");

		var json = new JSONObject(packet);

		if (json == null)
		{
			showErrorMessage();
			return;
		}

		string code = json.GetField("code").str;
		if (code.Equals("Y"))
		{
			string time = json.GetField("desc").str;
			if (time == null)
			{
				showErrorMessage();
				return;
			}

			// 현재 시간 계산
			System.DateTime cur = System.DateTime.ParseExact(time,
				"yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

			// 종료 시간 계산
			System.DateTime endTime = MonoSingleton<jMainManager>.inst.itemBagManager.getEndTime(posionIndex);

			Debug.Log("포션 : " + posionIndex + ", 불러온 시간 : " + cur.ToString());

			// 실행 중이면 종료 처리를 위해서 타이머를 설정
			int badgeTime = (int)(endTime - cur).TotalSeconds;
			if (badgeTime >= 0)
			{
				Debug.Log("남은 시간 : " + badgeTime);
				Invoke("hidePosionImage", badgeTime);

				setPosionState(true);

				// 이펙트를 다시 설정
				if (posionIndex == 3)
					MonoSingleton<jMainManager>.inst.fisherManManager.setGreenPosionEffect(true);
				else if (posionIndex == 4)
					MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
			}

			// 종료 상태라면 정리
			else
				setPosionState(false);
		}

		else
			showErrorMessage();
	}

	/**
	 * 포션상태 변경처리
	 */
	public void setPosionState(bool usable)
	{
		{
			if (usable)
			{
				// 이미지 출력
				object_PosionImage.SetActive(true);

				// 사용중
				isUse = true;

				// 이름 수정
				gameObject.name = "Object_Posion_" + posionIndex.ToString("00");
			}

			else
			{
				// 이미지 숨김
				object_PosionImage.SetActive(false);

				// 정보창 숨김
				object_PosionInfo.SetActive(false);

				// 미사용중
				isUse = false;

				// 이름 수정
				gameObject.name = "Object_Posion_" + (posionIndex + 10).ToString("00");
			}
		}

		// 갱신
		MonoSingleton<jMainManager>.inst.itemBagManager.refreshItemIcon();
	}

	// 에러 경고를 출력하고 종료
	private void showErrorMessage()
	{
		MonoSingleton<jMainManager>.inst.itemBagManager.showErrorMessage();
	}

	// 어플리케이션이 다시 실행됨 - 앱이 다시 포커싱됐을 때 처리를 위해 추가
	private void OnApplicationPause(bool pause)
	{
		// Returning to the app re-reads server time, because Invoke timers do not track real time
		// while paused. Pausing drops the timer, and checkPosion rebuilds it on resume.
		if (pause == false)
			checkPosion();

		else
		{
			if (IsInvoking("hidePosionImage"))
				CancelInvoke("hidePosionImage");
		}
	}
}



// 8.13 추가
public class jPremiumPopupManager : MonoBehaviour
{
	public GameObject object_PremiumPopup;

	public GameObject object_PremiumItem1;
	public GameObject object_PremiumItem2;

	// 우측 상단의 버튼을 이용해서 야채피쉬 팝업을 연다.
	public void showPurchasePopup()
	{
		// 사용 가능 상태가 아니면 스킵
		if (jUserDefine.isUsableSPM == false)
			return;

		// 이벤트 중에는 스킵
		if (jUserDefine.isPlayingEvent == true)
			return;

		// 클릭을 막을 함수 계산, 강제 변경
		jUserDefine.isUsableSPM = false;

		// 보유 어부 조회
		int ownSpecialFisherMan = 0;
		// ownSpecialFisherMan holds the 1-based index of the first owned fisherman. It stays 0
		// only when none is owned, and only in that case is the popup shown.
		bool[] specialFisherMan = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if (specialFisherMan[i] == true)
			{
				ownSpecialFisherMan = (i + 1);
				break;
			}
		}

		// 미보유 어부
		if (ownSpecialFisherMan == 0)
		{
			MonoSingleton<jEventManager>.inst.hideEvent(); // 이벤트가 있으면 숨김

			// 팝업 출력
			object_PremiumPopup.SetActive(true);

			object_PremiumItem1.SetActive(true);
			object_PremiumItem2.SetActive(false);
		}
	}


	// * 버튼함수
	// 팝업창의 닫기 버튼을 누른다.
	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		object_PremiumPopup.SetActive(false);

		// 둘다 비활성화
		object_PremiumItem1.SetActive(false);
		object_PremiumItem2.SetActive(false);
	}

	// * 버튼 함수
	public void clickedButton_PurchaseItem1()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// 1초 후에 팝업창을 제거한다.
		Invoke("clickedButton_Close", 1f);

		// 인앱결제
		SA_Singleton<BecomeInappManager>.Instance.InappPurchase("bf_spm_30000");
	}


	// * 버튼 함수
	public void clickedButton_PurchaseItem2(GameObject button)
	{
		// The product is chosen by the last character of the button name. Only a single digit 0 to
		// 9 parses, and the digit is offset by 13 into InAppProducts. For example, a name ending
		// in "2" buys InAppProducts[15].
		int premiumIndex = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// 1초 후에 팝업창을 제거한다.
		Invoke("clickedButton_Close", 1f);

		// 인앱 결제
		FenrivikBilling.Instance.InappPurchaseProduct(FenrivikBilling.InAppProducts[13 + premiumIndex]);
	}
}

public class jPuzzleManager : MonoBehaviour
{
	public GameObject object_Puzzle;		// 창
	public GameObject[] object_puzzleTab;	// 탭

	public jPuzzleTabButton[] object_puzzleButton;	// 버튼

	public UILabel label_RewardState;
	public UILabel label_Reward;
	public GameObject object_Blind;
	public GameObject object_Complete;

	public GameObject object_RewardButton;

	private int selectedTabIndex;

	public void showPuzzle()
	{
		object_Puzzle.SetActive(true);

		for (int i = 0; i < object_puzzleButton.Length; i++)
		{
			int count = MonoSingleton<jUserData>.inst.getPuzzleCount(i + 1);

			// Each collected piece counts for 10%, so 10 pieces make 100%. The buttons are assumed
			// to be in tab order, with button i matching puzzle i + 1.
			object_puzzleButton[i].setPercent(count * 10);
		}

		// Tab indices are 1-based everywhere here, and selectedTabIndex - 1 indexes the arrays.
		showTab(1);
	}

	public void closePuzzle()
	{
		object_Puzzle.SetActive(false);
		MonoSingleton<jAudioManager>.inst.playSfx("button");
	}

	public void refreshPercent()
	{

	}

	public void showTab(int tabIndex)
	{
		selectedTabIndex = tabIndex;

		for (int i = 0; i < object_puzzleButton.Length; i++)
		{
			if (i + 1 == selectedTabIndex)
			{
				object_puzzleButton[i].setActiveButton(true);
				object_puzzleTab[i].SetActive(true);
			}

			else
			{
				object_puzzleButton[i].setActiveButton(false);
				object_puzzleTab[i].SetActive(false);
			}
		}

		int count = MonoSingleton<jUserData>.inst.getPuzzleCount(selectedTabIndex);

		for (int i = 0; i < count; i++)
		{
			// Pieces are found by child name "<tab name>_<n>" with n starting at 1. The first
			// count pieces are shown in white to mark them as collected.
			GameObject object_puzzleContent = object_puzzleTab[selectedTabIndex - 1].transform.FindChild(object_puzzleTab[selectedTabIndex - 1].name + "_" + (i + 1)).gameObject;

			object_puzzleContent.GetComponent<UISprite>().color = Color.white;

		}

		// 문구
		if (MonoSingleton<jUIManager>.inst.isJapanese())
		{
			label_RewardState.text = "パズル" + (count * 10) + "％完了";
		}
		else
		{
			label_RewardState.text = "Puzzle " + (count * 10) + "% complete";
		}

	
		label_Reward.text = "x" + jUserData.Puzzle_Reward_Jewel[selectedTabIndex - 1];

		// The reward unlocks at 10 pieces. Below that the blind covers it. At 10 or more, the
		// button pulses only until the reward has been claimed.
		if (count < 10)
		{
			label_RewardState.color = new Color(0.8f, 0.8f, 0.8f);

			object_Blind.SetActive(true);
			object_Complete.SetActive(false);

			object_RewardButton.GetComponent<TweenScale>().enabled = false;
			// Disabling the tween leaves the scale wherever it stopped, so the scale is reset to
			// one.
			object_RewardButton.transform.localScale = Vector3.one;
		}

		else
		{
			label_RewardState.color = new Color(1f, 1f, 0f);

			object_Blind.SetActive(false);

			if (MonoSingleton<jUserData>.inst.getPuzzleRewardState(selectedTabIndex))
			{
				object_Complete.SetActive(true);

				object_RewardButton.GetComponent<TweenScale>().enabled = false;
				object_RewardButton.transform.localScale = Vector3.one;
			}

			else
			{
				object_Complete.SetActive(false);

				object_RewardButton.GetComponent<TweenScale>().enabled = true;
			}
		}
	}

	public void showOpenAnimation(int index)
	{
		GameObject object_puzzleContent = object_puzzleTab[selectedTabIndex - 1].transform.FindChild(object_puzzleTab[selectedTabIndex - 1].name + "_" + (index)).gameObject;
		object_puzzleContent.GetComponent<TweenColor>().enabled = true;
	}

	// 버튼처리 - 탭 변경처리
	public void clickedButton_Tab(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// Tab buttons must end in a single digit from 1 to the tab count, because that digit is
		// used as the tab index.
		int index = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		showTab(index);
	}

	public void clickedButton_Reward()
	{
		// index holds the jewel amount for this tab, not a position. It is added and then the tab
		// is marked as rewarded.
		int index = jUserData.Puzzle_Reward_Jewel[selectedTabIndex - 1];
		MonoSingleton<jUserData>.inst.addJewel(index, true);
		MonoSingleton<jUserData>.inst.setPuzzleRewardState(selectedTabIndex);

		if (MonoSingleton<jUIManager>.inst.isJapanese())
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("謝礼として宝石" + index + "個をゲットしました。",
				jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);

		else
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You received " + index + " jewels as payment.",
				jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);

		// Here the view moves straight to the completed state without rebuilding the tab.
		object_Blind.SetActive(false);
		object_Complete.SetActive(true);

		object_RewardButton.GetComponent<TweenScale>().enabled = false;
		object_RewardButton.transform.localScale = Vector3.one;


	}
}

public class jPuzzleTabButton : MonoBehaviour
{
	public UILabel label_Percent;

	public void setActiveButton(bool isActive)
	{
		if (isActive)
		{
			gameObject.GetComponent<UISprite>().spriteName = "btn_p19_tap_sel";
			gameObject.GetComponent<UIButton>().normalSprite = "btn_p19_tap_sel";
		}
		else
		{
			gameObject.GetComponent<UISprite>().spriteName = "btn_p19_tap_off";
			gameObject.GetComponent<UIButton>().normalSprite = "btn_p19_tap_off";
		}
	}

	public void setPercent(int percent_)
	{
		label_Percent.text = percent_ + "%";
	}
}

public class jQuestButton : MonoBehaviour
{
	public GameObject object_QuestionMark;
	public GameObject object_ExclamationMark;

	public void showQuestionMark()
	{
		// The alert sound plays only when the mark changes from hidden to shown. Repeated calls
		// stay silent.
		if (!object_QuestionMark.activeSelf)
			MonoSingleton<jAudioManager>.inst.playSfx("alert");

		object_QuestionMark.SetActive(true);
		object_ExclamationMark.SetActive(false);
	}
	public void showExclamationMark()
	{
		if (!object_ExclamationMark.activeSelf)
			MonoSingleton<jAudioManager>.inst.playSfx("alert");

		object_QuestionMark.SetActive(false);
		object_ExclamationMark.SetActive(true);
	}

	public void hideAllMarks()
	{
		object_QuestionMark.SetActive(false);
		object_ExclamationMark.SetActive(false);
	}
}

public class QuestData
{
	public int index;
	public string name = string.Empty;
	public string contents = string.Empty;
	public string prologue = string.Empty;
	public string epilogue = string.Empty;
	/// <summary>
	/// The reward type is float, and this class only holds values.
	/// </summary>
	public float reward;
}
