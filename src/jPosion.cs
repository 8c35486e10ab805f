using UnityEngine;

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
