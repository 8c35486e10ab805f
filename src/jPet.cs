/*
 * Runs one pet on the main screen: a timer based on server time that regularly offers a reward
 * bubble, plus an info box with a short countdown. Start loads the pet's level and its per-level
 * XML rows, derives rewardTime and starts the timer. startTimer and resuming both call
 * checkServerTime, whose callback compares the server time with the time saved under PetData_Time
 * plus petIndex and schedules showRewardButton. A tap on the bubble, or the 6-second auto collect,
 * calls clickedButton_Pet; its save callback grants the reward, saves the new server time and
 * schedules the next bubble. Any request failure sets the shared disconnected flag and zeroes
 * every pet's timer through jPetManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Text.RegularExpressions;


#region jPet

public class jPet : MonoBehaviour {

    #region Variable

    /// <summary>
    /// Local-clock moment when the next bubble is due; only refreshTimer reads it, for the
    /// countdown label.
    /// </summary>
    private DateTime endTime;
    /// <summary>
    /// True while a bubble waits to be collected, so an info tap collects it instead of opening the
    /// info box.
    /// </summary>
    private bool isActiveReward;

    /// <summary>
    /// Runs 1 to 4, matching jPetManager.PetType. It selects the XML file, the ES2 key, the texts
    /// and the reward kind.
    /// </summary>
    public int petIndex;
    public int currentPetLevel;

    #region UI

    public UISprite sprite_PetImage;
    public GameObject object_Etc;

    public ParticleSystem upgradePart;
    public ParticleSystem rewardPart;

    public GameObject object_Reward;
    public UILabel label_Reward;

    #endregion

    #region Data

    /// <summary>
    /// One row per level, read at index currentPetLevel - 1.
    /// </summary>
    List<PetData> Data_Pet;

    #endregion

    #region UI

    public GameObject object_Info;
    public UILabel label_Info_Title;
    public UILabel label_Info_Desc1;
    public UILabel label_Info_Desc2;

    /// <summary>
    /// How many more one-second refreshes refreshTimer will schedule; reset to 3 on every info tap.
    /// </summary>
    private int fakeCount = 3;

    #endregion

    #endregion

    /// <summary>
    /// Prefix of the ES2 key holding the server time of the last collection, with petIndex
    /// appended, e.g. PetData_Time2.
    /// </summary>
    private static string PetData_Time = "PetData_Time";
    public int rewardTime = 30 * 60;    // 30분

    void Start()
    {
        Debug.LogError("Start");
        currentPetLevel = jPetManager.getPetLevel((jPetManager.PetType)petIndex);

        // Loaded once per object, from the locale folder plus PetData plus the index, e.g.
        // en/PetData3.
        if (Data_Pet == null)
        {
            Data_Pet = XmlParser.Read<PetData>(jUserDefine.localeCode + "/PetData" + petIndex);
        }

        if (petIndex == 1)  // 조개 물고 온는 건 고정값으로 수정
        {
            rewardTime = 20 * 60;
        }
        else if (petIndex == 2)  // 랜덤 어종 물고 온는 건 고정값으로 수정
        {
            // For this pet, effect is in minutes: effect 15 at level 2 gives rewardTime 900
            // seconds. At level 0 the 30-minute default stays.
            if (currentPetLevel > 0)
            {
                rewardTime = Data_Pet[currentPetLevel - 1].effect * 60;
            }
        }
        else if (petIndex == 3)  // 진주 물고 온는 건 고정값으로 수정
        {
            rewardTime = 20 * 60;
        }
        else
        {
            if (currentPetLevel > 0)
            {
                rewardTime = Data_Pet[currentPetLevel - 1].effect * 60;
            }
        }

        // At level 0 the pet stays hidden and no timer starts; refreshPet shows it once the level
        // rises.
        if (currentPetLevel > 0)
        {
            sprite_PetImage.gameObject.SetActive(true);

            if (object_Etc != null)
            {
                object_Etc.SetActive(true);
            }

            startTimer();
        }
        else
        {
            sprite_PetImage.gameObject.SetActive(false);

            if (object_Etc != null)
            {
                object_Etc.SetActive(false);
            }
        }
    }

    public void clickedButton_Info()
    {
        // While offline, the tap retries every pet's timer through the manager instead of opening
        // the box.
        if (jUserDefine.isNetworkDisconnected)
        {
            showErrorMessage();
            MonoSingleton<jMainManager>.inst.petManager.restartTimer();
            return;
        }

        // A waiting bubble is collected by the same tap.
        if (isActiveReward)
        {
            clickedButton_Pet();
            return;
        }

        // Taps are ignored while the reward label or the info animation is still showing, so
        // animations do not stack.
        if (object_Reward.activeSelf)
        {
            return;
        }

        if (this.gameObject.GetComponent<Animation>().IsPlaying("ShowRadarInfo"))
        {
            return;
        }

        // The answer only matters for raising the error message; the box opens either way.
        checkServerConnection();

        setInfoData();

        this.gameObject.GetComponent<Animation>().PlayQueued("ShowRadarInfo");

        // Cancelling any pending refresh first keeps exactly one self-rescheduling chain running.
        if (this.IsInvoking("refreshTimer"))
        {
            this.CancelInvoke("refreshTimer");
        }
        // With 3, refreshTimer runs now and three more times one second apart (3, 2 and 1 each
        // schedule one more; 0 stops), so the label updates four times.
        fakeCount = 3;
        refreshTimer();
    }

    private void refreshTimer()
    {
        // Minutes and Seconds are TimeSpan components and turn negative after endTime, hence the
        // clamps to zero. Example: 4 min 7 s left gives "(04:07)".
        double minute = (endTime - DateTime.Now).Minutes;
        double second = (endTime - DateTime.Now).Seconds;

        if (minute < 0)
        {
            minute = 0;
        }

        if (second < 0)
        {
            second = 0;
        }

        string time = "(" + minute.ToString("00") + ":" + second.ToString("00") + ")";

        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            if (petIndex == 1)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " イルカ " + time;
            }
            else if (petIndex == 2)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " オウム " + time;
            }
            else if (petIndex == 3)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " ラバ－ダック " + time;
            }
            else if (petIndex == 4)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " 人魚姫 " + time;
            }
        }
        else
        {
            if (petIndex == 1)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " Dolphin " + time;
            }
            else if (petIndex == 2)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " Fruti " + time;
            }
            else if (petIndex == 3)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " Rubber Duck " + time;
            }
            else if (petIndex == 4)
            {
                label_Info_Title.text = "Lv." + currentPetLevel + " Princes Mermaid " + time;
            }
        }

        if (fakeCount > 0)
        {
            Invoke("refreshTimer", 1f);
            fakeCount--;
        }
    }

    /// <summary>
    /// Reads Data_Pet[currentPetLevel - 1], so it needs a level of at least 1.
    /// </summary>
    private void setInfoData()
    {
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            if (petIndex == 1)
            {
                label_Info_Desc1.text = "20分に貝殻" + Data_Pet[currentPetLevel - 1].effect + "個獲得";
                label_Info_Desc2.text = string.Empty;
            }
            else if (petIndex == 2)
            {
                label_Info_Desc1.text = Data_Pet[currentPetLevel - 1].effect + "分にアラ一匹獲得";
                label_Info_Desc2.text = string.Empty;
            }
            else if (petIndex == 3)
            {
                label_Info_Desc1.text = "20分に黒真珠" + Data_Pet[currentPetLevel - 1].effect + "個獲得";
                label_Info_Desc2.text = string.Empty;
            }
            else if (petIndex == 4)
            {
                // Gold value is the price of the fish at index min(baitLevel + 3, Fish_Index_Max)
                // - 1, times 300 times the boat level. Example: bait level 2 gives index 4; price
                // 100 and boat level 3 give 100 * 900 = 90,000. showRewardButton and saveCallBack
                // use the same formula.
                long price = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel() + 3, jUserData.Fish_Index_Max) - 1].price;
                long returnPrice = price * (300 * MonoSingleton<jUserData>.inst.getFishBoatLevel());
                label_Info_Desc1.text = Data_Pet[currentPetLevel - 1].effect + "分に" + returnPrice.ToString("N0") + "ゴールド獲得";
                label_Info_Desc2.text = string.Empty;
            }
        }
        else
        {
            if (petIndex == 1)
            {
                label_Info_Desc1.text = Data_Pet[currentPetLevel - 1].effect + " shells in 20 minutes";
                label_Info_Desc2.text = string.Empty;
            }
            else if (petIndex == 2)
            {
                label_Info_Desc1.text = "1 Sawedged Perch in " + Data_Pet[currentPetLevel - 1].effect + "minutes";
                label_Info_Desc2.text = string.Empty;
            }
            else if (petIndex == 3)
            {
                label_Info_Desc1.text = Data_Pet[currentPetLevel - 1].effect + " black pearls in 20 minutes";
                label_Info_Desc2.text = string.Empty;
            }
            else if (petIndex == 4)
            {
                long price = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel() + 3, jUserData.Fish_Index_Max) - 1].price;
                long returnPrice = price * (300 * MonoSingleton<jUserData>.inst.getFishBoatLevel());
                label_Info_Desc1.text = returnPrice.ToString("N0") + " gold in " + Data_Pet[currentPetLevel - 1].effect + " minutes";
                label_Info_Desc2.text = string.Empty;
            }
        }
    }


    /// <summary>
    /// Reached through jPetManager.refeshPet. It acts only when the saved level has risen above the
    /// one this object holds.
    /// </summary>
    public void refreshPet()
    {
        int petLevel = jPetManager.getPetLevel((jPetManager.PetType)petIndex);
        if (petLevel > currentPetLevel)
        {
            currentPetLevel = petLevel;
            sprite_PetImage.gameObject.SetActive(true);

            if (object_Etc != null)
            {
                object_Etc.SetActive(true);
            }
            upgradePart.Play();

            // Pets 1 and 3 keep the fixed 20 minutes set in Start; only pets 2 and 4 take minutes
            // from the new row.
            if (petIndex == 2 || petIndex == 4)
            {
                if (currentPetLevel > 0)
                {
                    rewardTime = Data_Pet[currentPetLevel - 1].effect * 60;
                }
            }

            // Any scheduled bubble is replaced by an immediate one, so a level-up brings a reward
            // at once.
            if (this.IsInvoking("showRewardButton"))
            {
                this.CancelInvoke("showRewardButton");
            }

            showRewardButton();
        }
    }

    #region Pet

    /// <summary>
    /// Reached by a bubble tap, by an info tap while a bubble waits, or by the 6-second auto invoke
    /// from showRewardButton.
    /// </summary>
    public void clickedButton_Pet()
    {
        isActiveReward = false;
        // Cancels the auto collect so that a manual tap and the invoke do not both fire.
        if (this.IsInvoking("clickedButton_Pet"))
        {
            this.CancelInvoke("clickedButton_Pet");
        }
        MonoSingleton<jAudioManager>.inst.playSfx("bubble");
        this.gameObject.GetComponent<Animation>().Play("PetReward");
        if (rewardPart != null)
        {
            rewardPart.Play();
        }

        // The reward itself is granted in saveCallBack, and only once the server answers with a
        // time.
        saveServerTime();
    }

    /// <summary>
    /// Shows the bubble and sets the label for pets 1, 3 and 4; pet 2's label is left as it was.
    /// </summary>
    public void showRewardButton()
    {
        isActiveReward = true;
        MonoSingleton<jAudioManager>.inst.playSfx("catch");
        this.gameObject.GetComponent<Animation>().Play("PetBubble");

        // 조개
        if (petIndex == 1)
        {
            label_Reward.text = "+" + Data_Pet[currentPetLevel - 1].effect;
        }
        // 진주
        else if (petIndex == 3)
        {
            label_Reward.text = "+" + Data_Pet[currentPetLevel - 1].effect;
        }
        // 인어공주
        else if (petIndex == 4)
        {
            // 마지막어종 * 대박이월드
            long price = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel() + 3, jUserData.Fish_Index_Max) - 1].price;
            long returnPrice = price * (300 * MonoSingleton<jUserData>.inst.getFishBoatLevel());
            label_Reward.text = "+" + returnPrice.ToString("N0");
        }

        // Collects on its own after 6 seconds if the bubble is not tapped.
        this.Invoke("clickedButton_Pet", 6f);
    }

    /// <summary>
    /// Cancels any scheduled bubble; the new schedule is set in checkCallBack once the server time
    /// arrives.
    /// </summary>
    public void startTimer()
    {
        Debug.LogError("startTimer");

        if (this.IsInvoking("showRewardButton"))
        {
            this.CancelInvoke("showRewardButton");
        }

        if (currentPetLevel > 0)
        {
            checkServerTime();
        }
    }

    /// <summary>
    /// On pause, the pending bubble is cancelled. On resume, the level is read again from ES2 and
    /// the schedule is rebuilt from server time.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            int level = jPetManager.getPetLevel((jPetManager.PetType)petIndex);
            if (level > 0)
            {
                sprite_PetImage.gameObject.SetActive(true);
            }
            else
            {
                sprite_PetImage.gameObject.SetActive(false);
            }

            if (this.IsInvoking("showRewardButton"))
            {
                this.CancelInvoke("showRewardButton");
            }

            if (level > 0)
            {
                checkServerTime();
            }
        }
        else
        {

            if (this.IsInvoking("showRewardButton"))
            {
                this.CancelInvoke("showRewardButton");
            }
        }
    }

    #endregion

    #region ServerCheck

    private void checkServerConnection()
    {
        // The callback only checks the answer and raises the error message on failure.
        StartCoroutine(PurchaseVerification(connectionCallBack));
    }

    private void connectionCallBack(string packet)
    {
        JSONObject json = new JSONObject(packet, -2, false, false);
        if (json == null)
        {
            showErrorMessage();
            return;
        }

        // A valid answer has code "Y" and a non-null desc, which holds the server time.
        string code = json.GetField("code").str;
        if (code.Equals("Y"))
        {
            string time = json.GetField("desc").str;
            if (time == null)
            {
                showErrorMessage();
                return;
            }
        }
        else
        {
            showErrorMessage();
        }
    }

    private void saveServerTime()
    {
        StartCoroutine(PurchaseVerification(saveCallBack));
    }

    private void saveCallBack(string packet)
    {
        JSONObject json = new JSONObject(packet, -2, false, false);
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

            // Reward per pet: pet 1 adds effect of material 1, pet 2 one fish of index
            // Fish_Index_Max - 2, pet 3 effect black pearls, and pet 4 gold by the bait and boat
            // formula.
            if (petIndex == 1)//조개
            {
                MonoSingleton<jUserData>.inst.addMaterialCount(1, Data_Pet[currentPetLevel - 1].effect, true);
            }
            else if (petIndex == 2)//어종
            {
                MonoSingleton<jUserData>.inst.addFishCount(jUserData.Fish_Index_Max - 2, 1);
            }
            else if (petIndex == 3)//블랙펄
            {
                MonoSingleton<jUserData>.inst.addBlackPearl(Data_Pet[currentPetLevel - 1].effect);
            }
            else if (petIndex == 4)//골드
            {
                long price = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel() + 3, jUserData.Fish_Index_Max) - 1].price;
                long returnPrice = price * (300 * MonoSingleton<jUserData>.inst.getFishBoatLevel());
                MonoSingleton<jUserData>.inst.addGold(returnPrice, true);
            }

            // ParseExact accepts only this exact pattern. The parsed server time becomes the start
            // of the next interval.
            DateTime cur = DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Debug.Log("현재시간 저장 : " + cur.ToString());
            ES2.Save<long>(cur.ToBinary(), PetData_Time + petIndex);

            // The next bubble comes 5 seconds before rewardTime, and endTime is set to match so
            // the countdown reaches zero with it.
            this.Invoke("showRewardButton", rewardTime - 5);
            endTime = DateTime.Now.AddSeconds(rewardTime - 5);
        }
        else
        {
            showErrorMessage();
        }
    }

    private void checkServerTime()
    {
        StartCoroutine(PurchaseVerification(checkCallBack));
    }

    private void checkCallBack(string packet)
    {
        JSONObject json = new JSONObject(packet, -2, false, false);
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

            // A good answer clears the disconnected flag that showErrorMessage set.
            if (jUserDefine.isNetworkDisconnected)
            {
                jUserDefine.isNetworkDisconnected = false;
            }

            DateTime cur = DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Debug.Log("체크 서버 시간 : " + cur.ToString());

            if (ES2.Exists(PetData_Time + petIndex))
            {
                DateTime prev = DateTime.FromBinary(ES2.Load<long>(PetData_Time + petIndex));

                // Example: with rewardTime 1200, 900 s elapsed since the saved collection
                // schedules the bubble in 300 s; 1500 s elapsed shows it now.
                int elapsed = (int)(cur - prev).TotalSeconds;

                if (elapsed >= rewardTime)
                {
                    showRewardButton();
                    endTime = DateTime.Now;
                }
                else
                {
                    this.Invoke("showRewardButton", rewardTime - elapsed);
                    endTime = DateTime.Now.AddSeconds(rewardTime - elapsed);
                }
            }
            else
            {
                // With no saved time for this pet yet, the current server time starts the first
                // full interval.
                ES2.Save<long>(cur.ToBinary(), PetData_Time + petIndex);

                this.Invoke("showRewardButton", rewardTime);
                endTime = DateTime.Now.AddSeconds(rewardTime);
            }
        }
        else
        {
            showErrorMessage();
        }
    }



    public delegate void CallBack(string packet);
    /// <summary>
    /// Fetches the current time from a web service. On a request error it shows the message and
    /// returns without calling callback; otherwise it passes the unescaped text to callback. All
    /// three server checks use it.
    /// </summary>
    public IEnumerator PurchaseVerification(CallBack callback)
    {
        string url = "https://time-service.example/becomeCoupon/init/getCurrentTime.ctv";

        WWW www = new WWW(url);

        yield return www;
        Debug.Log("www.error : " + www.error);
        if (www.error != null)
        {
            showErrorMessage();
            yield break;
        }

        string unescape = Regex.Unescape(www.text);

        callback(unescape);
    }

    private void showErrorMessage()
    {
        // The flag makes the next info tap restart timers; checkCallBack clears it.
        jUserDefine.isNetworkDisconnected = true;
        // All four pets lose their scheduled bubble, not only this one.
        MonoSingleton<jMainManager>.inst.petManager.setPetTimeZero();
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("インターネットに接続できません。\nインターネットの状態が円滑なところでもう一度試してください。", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short);
        }
        else
        {
            MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Cannot connect to the internet.\nTry again when you have a good connection.", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short);
        }
    }
    #endregion
    /// <summary>
    /// Called for every pet by jPetManager.setPetTimeZero. Setting endTime to now makes
    /// refreshTimer show (00:00).
    /// </summary>
    public void setTimeZero()
    {
        if (this.IsInvoking("showRewardButton"))
        {
            this.CancelInvoke("showRewardButton");
        }
        endTime = DateTime.Now;
    }
}

/// <summary>
/// One XML row per pet level. jPet uses effect as a count for pets 1 and 3 and as minutes for pets
/// 2 and 4.
/// </summary>
public class PetData
{
    // 레벨
    public int level = 0;
    // 다이아 갯수
    public int requestJewel = 0;
    // 블랙펄 갯수
    public int requestBlackPearl = 0;
    // 효과
    public int effect = 0;
    // 설명
    public string desc = string.Empty;
}
#endregion
