using UnityEngine;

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
