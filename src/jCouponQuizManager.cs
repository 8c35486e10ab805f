/*
 * Runs the coupon popup. An entered code is first matched against locally loaded quiz answers,
 * ignoring spaces and case. A match that is not already recorded as used is added to an ES2 list
 * and turned into a gold, jewel, lottery or black pearl reward. An unmatched code of fourteen
 * characters with a dash at index 4 goes through a three-step server exchange run by the
 * PurchaseVerification coroutine. Each step's callback reads the JSON code field, then either
 * starts the next step or shows the server's desc text. In the main scene, opening the popup calls
 * eventPlay and closing it calls eventEnd, so the two stay paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// answer is matched with spaces removed and case ignored. rewardIndex selects gold (1), jewel (2),
/// lottery (3) or black pearl (4), and rewardCount sets the amount.
/// </summary>
public class CouponQuizData
{
	public int index;
	public string question = string.Empty;
	public string answer = string.Empty;
	
	public string reward = string.Empty;
	public int rewardIndex;
	public int rewardCount;
}

public class jCouponQuizManager : MonoSingleton<jCouponQuizManager> {
    /// <summary>
    /// Set to None on open and to Quiz on every entry. It becomes Reservation only when the server
    /// path is taken.
    /// </summary>
    public CouponType couponType = CouponType.CouponType_None;

    public enum CouponType
    {
        CouponType_None = 0,
        CouponType_Quiz,
        CouponType_Reservation
    }

    List<CouponQuizData> couponQuizData;

    public GameObject object_Coupon;
    public UIInput input_Coupon;

    /// <summary>
    /// The code under server check. The three callbacks receive only the response text, so they
    /// read the code from here.
    /// </summary>
    string currentAnswer = string.Empty;

    /// <summary>
    /// Receives the response body after Regex.Unescape.
    /// </summary>
    public delegate void CouponCallBack(string packet);

    public void showCouponPopup()
    {
        object_Coupon.SetActive(true);
        input_Coupon.value = string.Empty;
        couponType = CouponType.CouponType_None;

        // Outside the main scene, neither this method nor closeCouponPopup touches jMainManager.
        if(MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            MonoSingleton<jMainManager>.inst.eventPlay();
        }
    }

    public void clickedButton_CouponClose()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        closeCouponPopup();
    }

    public void closeCouponPopup()
    {
        object_Coupon.SetActive(false);

        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            MonoSingleton<jMainManager>.inst.eventEnd();
        }
    }

    public void clickedButton_CouponEnter()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        Debug.Log(input_Coupon.value);

        // An empty field does nothing: it plays no sound beyond the button click and shows no
        // popup.
        if (input_Coupon.value.Length <= 0)
        {
            return;
        }

        checkAnswerAndReward(input_Coupon.value);
    }

    /// <summary>
    /// The field is uppercased as the player types. Matching still lowercases both sides, so the
    /// case never decides a match.
    /// </summary>
    public void couponCodeFieldChanged()
    {
        input_Coupon.value =  input_Coupon.value.ToUpper();
    }

    /// <summary>
    /// Quiz data is read from XML on first use and cached for later calls and for
    /// getCouponQuizQuestion.
    /// </summary>
    void checkAnswerAndReward(string answer)
    {
        couponType = CouponType.CouponType_Quiz;
		
		if(couponQuizData == null)
		{
			couponQuizData = XmlParser.Read<CouponQuizData>(jUserDefine.localeCode + "/CouponQuizData", false, false);
        }
        bool isCorrect = false;
		for(int i = 0; i < couponQuizData.Count; i++)
		{
            // For example, an answer of "Big Fish" and an input of "BIGFISH" both normalise to
            // "bigfish" and match.
            string tempAnswer = couponQuizData[i].answer.Replace(" ", string.Empty).ToLower();
            string tempInput = answer.Replace(" ", string.Empty).ToLower();
            if (tempAnswer.Equals(tempInput))
            {
                isCorrect = true;
                correctAndReward(couponQuizData[i]);
                // Only the first matching row is used. correctAndReward itself refuses an answer
                // that is already recorded.
                break;
                
            }
		}
        // A local match, even one that correctAndReward refuses, skips both the server check and
        // the error popup below. correctAndReward shows its own popup in that case.
        if (isCorrect == false && answer.Length == 14 && answer[4] == '-')
        {
            // partner and reservation coupons (XXXX-XXXX-XXXX) are checked by the coupon server
            couponType = CouponType.CouponType_Reservation;
            currentAnswer = answer;
            // This starts the chain Cert, then Check, then Confirm. Each step is started by the
            // previous step's callback.
            StartCoroutine(PurchaseVerification(ServerURL_Cert, answer, PurchaseCallback));
        }
        else if (isCorrect == false)
        {
            if (MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("間違っているコード、または、すでに使用されたコードです。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
            }
            else
            {
                MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("The code is either incorrect or has already been used.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
            }
        }
    }

    /// <summary>
    /// A snapshot of the used answers. getSavedQuizData must run before setSavedQuizData, or the
    /// list is still null.
    /// </summary>
    List<string> savedQuiz_;

    public void getSavedQuizData()
    {
        // load savedData
        savedQuiz_ = getUsedCouponQuiz();
    }

    /// <summary>
    /// Writes each snapshot entry back into the ES2 list. Because addCouponQuizAnswer skips exact
    /// duplicates, repeating this call does not grow the list.
    /// </summary>
    public void setSavedQuizData()
    {
        if (savedQuiz_.Count > 0)
        {
            for(int i = 0; i < savedQuiz_.Count; i++)
            {
                Debug.Log("저장된 퀴즈 답 : " + savedQuiz_[i]);
                addCouponQuizAnswer(savedQuiz_[i]);
            }
        }
    }

    static string CouponQuiz_Key = "CouponQuiz_Key";
    /// <summary>
    /// Replaces the whole stored list, then calls jParseManager.setUserData.
    /// </summary>
    public void setUsedCouponQuiz(List<string> quiz_)
    {
        ES2.Save(quiz_, CouponQuiz_Key);
        jParseManager.inst.setUserData();
    }

    /// <summary>
    /// A missing key yields a new empty list, so callers never receive null from here.
    /// </summary>
    public List<string> getUsedCouponQuiz()
    {
        List<string> data;
        if(!ES2.Exists(CouponQuiz_Key))
        {
            data = new List<string>();
        }
        else
        {
            data = ES2.LoadList<string>(CouponQuiz_Key);
        }

        return data;
    }

    private void addCouponQuizAnswer(string answer_)
    {
        List<string> data;
        if (!ES2.Exists(CouponQuiz_Key))
        {
            data = new List<string>();
        }
        else
        {
            data = ES2.LoadList<string>(CouponQuiz_Key);
        }

        // This duplicate test compares raw strings. isUsedCouponQuiz instead compares normalised
        // ones.
        if (data.Contains(answer_) == false)
        {
            data.Add(answer_);
        }

        ES2.Save(data, CouponQuiz_Key);
    }

    /// <summary>
    /// The stored answers and the row's answer are both normalised the same way as in
    /// checkAnswerAndReward before comparing.
    /// </summary>
    private bool isUsedCouponQuiz(CouponQuizData data_)
    {
        List<string> data = getUsedCouponQuiz();

        bool isUsed = false;
        if (data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                string tempAnswer = data[i].Replace(" ", string.Empty).ToLower();
                string tempInput = data_.answer.Replace(" ", string.Empty).ToLower();
                if (tempAnswer.Equals(tempInput))
                {
                    isUsed = true;
                    break;
                }
            }
        }
        
        return isUsed;
    }

    /// <summary>
    /// Only one random row is drawn. If that row's answer is already used, the method returns an
    /// empty string rather than trying another row, so callers must handle an empty result.
    /// </summary>
    public string getCouponQuizQuestion()
    {
        if (couponQuizData == null)
        {
            couponQuizData = XmlParser.Read<CouponQuizData>(jUserDefine.localeCode + "/CouponQuizData", false, false);
        }

        // don't make overlapped question
        CouponQuizData tempData = couponQuizData[UnityEngine.Random.Range(0, couponQuizData.Count)];
        if(isUsedCouponQuiz(tempData))
        {
            return string.Empty;
        }

        return tempData.question;
    }

    /// <summary>
    /// After the used check, the answer is recorded before any reward is granted. The popup then
    /// closes one second later through Invoke.
    /// </summary>
    private void correctAndReward(CouponQuizData data)
    {
        // add check condition
        if (isUsedCouponQuiz(data))
        {
            if (MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("間違っているコード、または、すでに使用されたコードです。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
            }
            else
            {
                MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("The code is either incorrect or has already been used.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
            }

            return;
        }

        // Because the answer is recorded here, entering the same code again fails the check above.
        addCouponQuizAnswer(data.answer);

        switch (data.rewardIndex)
        {
            case 1: // gold
                // Gold scales with the current highest fish price. For example, a rewardCount of
                // 10 at a price of 250 gives 2,500 gold. Both operands are cast to long before
                // multiplying.
                MonoSingleton<jUserData>.inst.addGold((long)data.rewardCount * (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice(), false);
                if(MonoSingleton<jUIManager>.inst.isJapanese())
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(((long)data.rewardCount * (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice()).ToString("N0") + "ゴールド、ゲットしました。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
                else
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("You got " + ((long)data.rewardCount * (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice()).ToString("N0") + " Gold.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
            break;
            case 2: // jewel
                MonoSingleton<jUserData>.inst.addJewel(data.rewardCount, false);
                if (MonoSingleton<jUIManager>.inst.isJapanese())
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("宝石" + data.rewardCount.ToString("N0") + "個、ゲットしました。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
                else
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("You got " + data.rewardCount.ToString("N0") + " Jewels.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
            break;
            
            case 3: // lottery ticket
                MonoSingleton<jUserData>.inst.addLottery(data.rewardCount, false);
                if (MonoSingleton<jUIManager>.inst.isJapanese())
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("宝くじ" + data.rewardCount.ToString("N0") + "個、ゲットしました。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
                else
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("You got " + data.rewardCount.ToString("N0") + " Sea Lotto.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
            break;
            
            case 4: // blackPearl
                MonoSingleton<jUserData>.inst.addBlackPearl(data.rewardCount);
                if (MonoSingleton<jUIManager>.inst.isJapanese())
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("黒真珠" + data.rewardCount.ToString("N0") + "個、ゲットしました。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
                else
                {
                    MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("You got " + data.rewardCount.ToString("N0") + " Black Pearls.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                }
             break;

            // Any other rewardIndex grants nothing, but the answer is already recorded and the
            // popup still closes.
            default:
            break;
        }

        // Only the main scene's counters are redrawn. Reward popups are shown in every scene.
        if(MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            MonoSingleton<jMainManager>.inst.refreshData_Gold();
            MonoSingleton<jMainManager>.inst.refreshData_Jewel();
            MonoSingleton<jMainManager>.inst.refreshData_Lottery();
        }

        // popup invoke
        Invoke("closeCouponPopup", 1.0f);
    }

    #region Reservation
    /// <summary>
    /// These three endpoints are called in order. Check and Confirm run only after the previous
    /// step returns an accepted code.
    /// </summary>
    public static string ServerURL_Cert = "https://coupon.example/coupon/couponUs/excuteChkCoupon.ctv";       //인증단계 URL
    public static string ServerURL_Check = "https://coupon.example/coupon/couponUs/excuteUseCoupon.ctv";  //코인처리단계 URL
    public static string ServerURL_Confirm = "https://coupon.example/coupon/couponUs/excuteUseCouponConf.ctv";  //동의처리단계 URL

    /// <summary>
    /// Posts userId, packageNm and couponNum, and adds certFlag=Y only when isUsed is true, which
    /// the Check step passes. On a network error the error is logged and the callback is never
    /// invoked, so no popup appears.
    /// </summary>
    public IEnumerator PurchaseVerification(string url, string answer, CouponCallBack callback, bool isUsed = false)
    {
        WWWForm form = new WWWForm();
        form.AddField("userId", MonoSingleton<jUserData>.inst.getName());
        form.AddField("packageNm", "com.dalrovan.bigfisherman");
        form.AddField("couponNum", answer);
        if(isUsed)
        {
            form.AddField("certFlag", "Y");
        }
        var www = new WWW(url, form);
        yield return www;
        Debug.Log("www.error : " + www.error);
        if (www.error != null)
            yield break;

        string result = System.Text.RegularExpressions.Regex.Unescape(www.text);
        callback(result);
    }

    void PurchaseCallback(string packet)
    {
        JSONObject jsonObj = new JSONObject(packet);

        if (jsonObj == null)
        {
            Debug.LogError("Failed Result:" + packet);

            return;
        }

        string ccode = jsonObj.GetField("code").str;

        // Both NUC and CTBU lead to the Check step with certFlag set. Any other code shows the
        // server's desc text and ends the chain.
        if (ccode.Equals("NUC"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Check, currentAnswer, CheckCallback, true));
        }
        else if (ccode.Equals("CTBU"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Check, currentAnswer, CheckCallback, true));
        }
        else
        {
            MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonObj.GetField("desc").str, 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
        }
    }

    void CheckCallback(string packet)
    {
        JSONObject jsonObj = new JSONObject(packet);

        if (jsonObj == null)
        {
            Debug.LogError("Failed Result:" + packet);

            return;
        }

        string ccode = jsonObj.GetField("code").str;

        // Only the code Y starts the Confirm step. Any other code shows the server's desc text.
        if (ccode.Equals("Y"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Confirm, currentAnswer, ConfirmCallback));
        }
        else
        {
            MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonObj.GetField("desc").str, 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
        }
    }

    void ConfirmCallback(string packet)
    {
        JSONObject jsonObj = new JSONObject(packet);

        if (jsonObj == null)
        {
            Debug.LogError("Failed Result:" + packet);

            return;
        }

        string ccode = jsonObj.GetField("code").str;

        if (ccode.Equals("Y"))
        {
            // The reward is chosen from the input field's current text rather than from
            // currentAnswer. Its first four characters, uppercased, are compared with one fixed
            // prefix. That prefix gives 5 jewels. Any other code gives one each of potions 1 to 3,
            // 20 jewels, 20 black pearls and 10 lottery tickets.
            string PartnerName = input_Coupon.value;
            string tempString = PartnerName.ToUpper().Substring(0, 4);
            if (tempString.Equals("4CC1"))
            {
                MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("보석 5개를 획득했습니다.", 4.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                MonoSingleton<jUserData>.inst.addJewel(5, false);
            }
            else
            {
                MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("사전예약보상\n\n빨간물약 1개, 파란물약 1개, 초록물약1개\n보석 20개\n흑진주 20개\n복권 10장", 4.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
                MonoSingleton<jUserData>.inst.addPosion(1, 1);
                MonoSingleton<jUserData>.inst.addPosion(2, 1);
                MonoSingleton<jUserData>.inst.addPosion(3, 1);
                MonoSingleton<jUserData>.inst.addJewel(20, false);
                MonoSingleton<jUserData>.inst.addBlackPearl(20);
                MonoSingleton<jUserData>.inst.addLottery(10, false);
            }
            // popup invoke
            Invoke("closeCouponPopup", 1.0f);
        }
        else
        {
            MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonObj.GetField("desc").str, 2.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
        }
    }
    #endregion
}
