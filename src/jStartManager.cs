/*
 * Drives the title screen. It picks a random day or night background, plays the title sequence,
 * and switches between the touch-to-start prompt, the login buttons and the main buttons according
 * to a static loading flag and the login state. A player without a saved name types one, which is
 * posted to a registration server; only an accepted reply stores the name and fades to the main
 * scene. When a name exists, the title sequence may open one of three premium offer popups, chosen
 * by random rolls, owned special fishermen and pet levels. Sound, event and guide toggles write
 * static flags and swap button sprites.
 */
using System;
using UnityEngine;
using Parse;
using SA.Common.Util;
using SA.Common.XML;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class jStartManager : MonoSingleton<jStartManager>
{
    public GameObject object_Bg;
    public GameObject object_UI;
    public GameObject object_TouchToStart;
    public GameObject object_Loading;
    public GameObject object_Title;
    public GameObject object_Buttons;
    public GameObject object_Fish;

    public GameObject object_LoginButtons;
    public UIInput Input_Name;
    public GameObject object_Start;
    public GameObject object_LoginButton;

    /// <summary>
    /// Read by index: 0 is BGM, 1 is SFX, 2 is event and 3 is guide, so the array needs at least
    /// four buttons.
    /// </summary>
    public UIButton[] button_OnOff;

    public jDataBackupManager dataBackupManager;

    public GameObject object_PremiumPurchase;
    public GameObject[] object_PremiumPopup;
    public UILabel label_Premium_Desc;
    public UISprite sprite_Premium_Left;
    public UISprite sprite_Premium_Right;
    public UISprite sprite_Premium_RightAura;
    public UILabel label_Premium_Left;
    public UILabel label_Premium_Right;
    public UILabel label_Premium_Price;
    public UILabel label_Premium_FishermanDesc;

    /// <summary>
    /// Loaded from XML on the first call of setPrimiumPopup1 and kept afterwards, so it reflects
    /// the locale code in effect at that first use.
    /// </summary>
    List<SpecialFisherManData> Data_SpecialFisherMan = null;

    /// <summary>
    /// This array and the three after it run in parallel and are indexed by cycle - 1, where cycle
    /// is the 1-based slot of the first special fisherman not yet owned; each holds five entries.
    /// </summary>
    int[] premium_Jewel = { 20, 120, 240, 420, 700 };
    string[] premium_Price = { "$2.99", "$9.99", "$19.99", "$28.99", "$48.99" };
    string[] premium_Ment_Eng = { "[00ffc4]20 Jewels[-] and [ffd040]Great Fisher Ping Ping[-]", "[00ffc4]120 Jewels[-] and [ffd040]Great Fisher Banibani[-]", "[00ffc4]240 Jewels[-] and [ffd040]Great Fisher Droopy[-]", "[00ffc4]420 Jewels[-] and [ffd040]Great Fisher Pluto[-]", "[00ffc4]700 Jewels[-] and [ffd040]Great Fisher Kongnam[-]" };
    string[] premium_Ment_JPN = { "[00ffc4]宝石20個[-]と[ffd040]大漁師ピンピン[-]を", "[00ffc4]宝石120個[-]と[ffd040]大漁師バニバニ[-]を", "[00ffc4]宝石240個[-]と[ffd040]大漁師ドルピ-[-]を", "[00ffc4]宝石420個[-]と[ffd040]大漁師プル-ト[-]を", "[00ffc4]宝石700個[-]と[ffd040]大漁師コンナミ[-]を" };

    #region TitleAnimation

    /// <summary>
    /// Plays the sound and schedules itself again, so once started it repeats every 2.5 seconds.
    /// </summary>
    void playPadak()
    {
        jAudioManager.inst.playSfx("padak");
        Invoke("playPadak", 2.5f);
    }

    /// <summary>
    /// Timeline from the start of the coroutine: the title appears at 0.5 s, the title sound plays
    /// at 1.2 s, the buttons are chosen at 2.0 s, and the repeating sound first plays at 3.3 s.
    /// </summary>
    IEnumerator playAnimation_Start()
    {
        object_Title.SetActive(false);
        object_Loading.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        object_Title.SetActive(true);
        object_Title.GetComponent<Animation>().Play();

        Invoke("playPadak", 2.8f);

        yield return new WaitForSeconds(0.7f);

        jAudioManager.inst.playSfx("title");

        yield return new WaitForSeconds(0.8f);

        // The same login-state choice between main buttons and login buttons that Start makes when
        // the loading screen was already shown.
        if (jParseManager.inst.checkLoginState() == true)
        {
            object_Buttons.SetActive(true);
            object_LoginButtons.SetActive(false);
        }
        else
        {
            object_Buttons.SetActive(false);
            object_LoginButtons.SetActive(true);
        }

        // The offer popup is considered only for a player who already has a name, 0.32 s after the
        // buttons appear.
        if (jUserData.inst.isExistName())
        {
            Invoke("checkAndShowPremiumPopup", 0.32f);
        }
    }

    public void endLoadingAnimation()
    {
        // On the first run the intro scene replaces the title sequence; the flag is saved before
        // the scene change, so later runs go straight to the animation.
        if (jUserData.inst.getShownIntro() == false)
        {
            jUserData.inst.setShownIntro(true);
            jUIManager.gotoScene(jUIManager.SCENELIST.scIntro);
        }
        else
        {
            // Started by name, which lets StopCoroutine with the same string stop it.
            StartCoroutine("playAnimation_Start");
        }
    }
    #endregion

    public void clickedButton_Encyclopedia()
    {
        jAudioManager.inst.playSfx("button");

        jCommonManager.inst.showEncyclopedia();
    }

    public void clickedButton_Ranking()
    {
        jAudioManager.inst.playSfx("button");
    }

    public void clickedButton_Coupon()
    {
        jAudioManager.inst.playSfx("button");
        // A nickname must exist before the coupon popup can open; an empty name only shows a
        // language-specific notice for 2 seconds.
        if (jUserData.inst.getName().Length < 1)
        {
            if (MonoSingleton<jUIManager>.inst.isJapanese() == true)
            {
                jSimplePopupManager.inst.showSimplePopup("まずニックネームを入力してください。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal);
            }
            else
            {
                jSimplePopupManager.inst.showSimplePopup("Please register your nickname first.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal);
            }
        }
        else
        {
            jCouponQuizManager.inst.showCouponPopup();
        }
    }

    public void clickedButton_IntroReplay()
    {
        jAudioManager.inst.playSfx("button");

        // Instantiates the letter prefab from Resources under the UI root, then resets scale and
        // local position so it sits centred at the root's scale.
        GameObject window = Resources.Load<GameObject>("StartScene/Object_Letter");
        GameObject popup = GameObject.Instantiate(window) as GameObject;
        popup.transform.SetParent(object_UI.transform);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;
        popup.GetComponent<jLetterManager>().showLetterBox();
    }

    public void clickedButton_DataBackup()
    {
        jAudioManager.inst.playSfx("button");

        dataBackupManager.showDataBackup();
    }

    public void clickedButton_DataRestore()
    {
        jAudioManager.inst.playSfx("button");
        dataBackupManager.showDataRestore();
    }

    /// <summary>
    /// Handles the registration reply. Only a "code" of "Y" saves the typed name and enters the
    /// main scene. Any other code turns the Start collider back on and shows the server's "desc"
    /// text; a reply with no "code" only turns the collider back on.
    /// </summary>
    void nameCallBack(string packet)
    {
        JSONObject node = new JSONObject(packet, -2, false, false);
        // A reply that does not parse, or that has no "code" field, only re-enables the Start
        // collider and logs the raw packet.
        if (node == null || node.GetField("code") == null)
        {
            object_Start.GetComponent<BoxCollider2D>().enabled = true;
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string code = node.GetField("code").str;
        // Only "Y" accepts the name. The typed text is saved at this point, so a later edit of the
        // field before the reply arrives would be saved instead of what was sent.
        if (code.Equals("Y") == true)
        {
            jUserData.inst.setName(Input_Name.value);
            jFadeIOManager.inst.showFadeInOutWithScene(jUIManager.SCENELIST.scMain);
        }
        else
        {
            // Re-enabling the collider lets the player try another name after the server refuses
            // one.
            object_Start.GetComponent<BoxCollider2D>().enabled = true;
            jSimplePopupManager.inst.showSimplePopup(node.GetField("desc").str, 2.0f, jSimplePopupManager.PopupType.PopupType_Normal);
        }
    }

    public delegate void NameCallBack(string packet);
    /// <summary>
    /// Posts the typed name and a package identifier as form fields and waits for the reply. A
    /// transport error re-enables Start, shows a language-specific notice and ends without calling
    /// the callback; otherwise the callback gets the response text.
    /// </summary>
    public IEnumerator PurchaseVerification(NameCallBack callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", Input_Name.value);
        form.AddField("packageNm", "com.example.bigfisherman");

        string url = "https://registry.example/becomeCoupon/init/excuteRegUser.ctv";
        WWW www = new WWW(url, form);
        yield return www;
        // Runs on every reply; on success the error is null, so the log line ends empty.
        Debug.Log("www.error : " + www.error);

        if (www.error != null)
        {
            object_Start.GetComponent<BoxCollider2D>().enabled = true;
            if (jUIManager.inst.isJapanese() == true)
            {
                jSimplePopupManager.inst.showSimplePopup("インターネットに接続できません。\nインターネットの状態が円滑なところでもう一度試してください。", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal);
            }
            else
            {
                jSimplePopupManager.inst.showSimplePopup("Cannot connect to the internet.\nTry again when you have a good connection.", 2.0f, jSimplePopupManager.PopupType.PopupType_Normal);
            }
            yield break;
        }
        string packet = Regex.Unescape(www.text);
        callback(packet);
    }

    #region LoginMethod

    /// <summary>
    /// Each of the three login buttons plays the click sound and passes its login type to
    /// jParseManager.
    /// </summary>
    public void clickedButton_GPGLogin()
    {
        jAudioManager.inst.playSfx("button");

        jParseManager.inst.login(jParseManager.LoginType.Type_GPG);
    }

    public void clickedButton_FBLogin()
    {
        jAudioManager.inst.playSfx("button");

        jParseManager.inst.login(jParseManager.LoginType.Type_FaceBook);
    }

    public void clickedButton_GuestLogin()
    {
        jAudioManager.inst.playSfx("button");

        jParseManager.inst.login(jParseManager.LoginType.Type_Guest);
    }

    public void hideLoginButtons()
    {
        object_LoginButtons.SetActive(false);
    }

    public void showLoginButtons()
    {
        object_LoginButtons.SetActive(true);
    }

    public void showButtons()
    {
        object_Buttons.SetActive(true);

        
    }

    #endregion

    public void clickedButton_Start()
    {
        jAudioManager.inst.playSfx("button");

        // A saved name goes straight to the main scene. Otherwise the typed name must be non-empty
        // and is sent for registration first; an empty field does nothing.
        if (jUserData.inst.isExistName() == true)
        {
            jFadeIOManager.inst.showFadeInOutWithScene(jUIManager.SCENELIST.scMain);
        }
        else
        {
            if (Input_Name.value.Length > 0)
            {
                // Turns off the collider so repeated taps cannot start a second request while one
                // is pending; nameCallBack and the error branch of PurchaseVerification turn it
                // back on.
                object_Start.GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(PurchaseVerification(new NameCallBack(nameCallBack)));
            }
        }
    }

    /// <summary>
    /// Syncs the four toggle sprites with the static flags. The guide button reuses the event
    /// on/off sprites.
    /// </summary>
    void refreshButtonOnOff()
    {
        if (jUserDefine.isUsableSound_Bgm == true)
        {
            button_OnOff[0].normalSprite = "btn_main_sound_on";
        }
        else
        {
            button_OnOff[0].normalSprite = "btn_main_sound_off";   
        }

        if (jUserDefine.isUsableSound_Sfx == true)
        {
            button_OnOff[1].normalSprite = "btn_main_sound_on";
        }
        else
        {
            button_OnOff[1].normalSprite = "btn_main_sound_off";
        }

        if (jUserDefine.isUsableEvent == true)
        {
            button_OnOff[2].normalSprite = "btn_main_event_on";
        }
        else
        {
            button_OnOff[2].normalSprite = "btn_main_event_off";   
        }

        if (jUserDefine.isUsableGuide == true)
        {
            button_OnOff[3].normalSprite = "btn_main_event_on";
        }
        else
        {
            button_OnOff[3].normalSprite = "btn_main_event_off";
        }
    }

    /// <summary>
    /// Turning music off stops it with an argument of 0.0f; turning it on restarts the "Start"
    /// track rather than resuming the earlier one.
    /// </summary>
    public void clickedButton_Bgm(UIButton button)
    {
        if (jUserDefine.isUsableSound_Bgm == true)
        {
            jUserDefine.isUsableSound_Bgm = false;
            button.normalSprite = "btn_main_sound_off";
            jAudioManager.inst.stopBgm(0.0f);
        }
        else
        {
            jUserDefine.isUsableSound_Bgm = true;
            button.normalSprite = "btn_main_sound_on";
            jAudioManager.inst.playBgm("Start");
        }
    }

    /// <summary>
    /// Only the flag and sprite change here; nothing is stopped or played.
    /// </summary>
    public void clickedButton_Sfx(UIButton button)
    {
        if (jUserDefine.isUsableSound_Sfx == true)
        {
            jUserDefine.isUsableSound_Sfx = false;
            button.normalSprite = "btn_main_sound_off";
        }
        else
        {
            jUserDefine.isUsableSound_Sfx = true;
            button.normalSprite = "btn_main_sound_on";
        }
    }

    public void clickedButton_Event(UIButton button)
    {
        if (jUserDefine.isUsableEvent == true)
        {
            jUserDefine.isUsableEvent = false;
            button.normalSprite = "btn_main_event_off";   
        }
        else
        {
            jUserDefine.isUsableEvent = true;
            button.normalSprite = "btn_main_event_on";
        }
    }

    public void clickedButton_Guide(UIButton button)
    {
        if (jUserDefine.isUsableGuide == true)
        {
            jUserDefine.isUsableGuide = false;
            button.normalSprite = "btn_main_event_off";
        }
        else
        {
            jUserDefine.isUsableGuide = true;
            button.normalSprite = "btn_main_event_on";
        }
    }

    /// <summary>
    /// The static flag keeps its value when the scene loads again, so after the first tap later
    /// visits skip this prompt, and Start shows the buttons directly.
    /// </summary>
    public void clickedButton_TouchToStart()
    {
        if (jUserDefine.isShowLoading == true)
            return;
        
        object_TouchToStart.SetActive(false);
        object_Title.SetActive(true);
        object_Loading.SetActive(true);
        object_Buttons.SetActive(false);
        object_LoginButtons.SetActive(false);
        // Set after the objects are switched; a second tap during loading returns at the guard
        // above.
        jUserDefine.isShowLoading = true;

    }

    public void nameFieldChanged()
    {
        // Keeps the Start button enabled only while the field has text, which matches the length
        // check in clickedButton_Start.
        if (Input_Name.value.Length > 0)
        {
            object_Start.GetComponent<UIButton>().enabled = true;
            object_Start.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            object_Start.GetComponent<UIButton>().enabled = false;
            object_Start.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
    }
    
    void setBackground()
    {
        // Destroy is deferred to the end of the frame, so the old background is still present for
        // the rest of this frame while the new one is created.
        if (this.object_Bg.transform.childCount > 0)
        {
            foreach (Transform child in object_Bg.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        // backgroundIndex is 1 or 2 from Start, so 1 gives the day background and any other value
        // gives night.
        if (jUserDefine.backgroundIndex == 1)
        {
            GameObject background_Day = Instantiate(Resources.Load("BG/BG_Day", typeof(GameObject))) as GameObject;
            // Setting parent keeps the world transform, so scale and local position are reset
            // afterwards to fit the container.
            background_Day.transform.parent = this.object_Bg.transform;
            background_Day.transform.localScale = Vector3.one;
            background_Day.transform.localPosition = Vector3.zero;
        }
        else
        {
            GameObject background_Night = Instantiate(Resources.Load("BG/BG_Night", typeof(GameObject))) as GameObject;
            background_Night.transform.parent = this.object_Bg.transform;
            background_Night.transform.localScale = Vector3.one;
            background_Night.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// True gives the named-player layout: input hidden, Start at y -110 and enabled. False shows
    /// the input, moves Start to y -144 and disables it until nameFieldChanged sees text.
    /// setButtonLoginState and setButtonLogoutState apply the same two layouts.
    /// </summary>
    public void setStartButton(bool isUse)
    {
        if (isUse == true)
        {
            Input_Name.gameObject.SetActive(false);
            object_Start.transform.localPosition = new Vector3(0, -110);
            object_Start.GetComponent<UIButton>().enabled = true;
            object_Start.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            Input_Name.gameObject.SetActive(true);
            object_Start.transform.localPosition = new Vector3(0, -144);
            object_Start.GetComponent<UIButton>().enabled = false;
            object_Start.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
    }
    
    IEnumerator Start()
    {
        // Keeps the device screen from dimming while the title screen runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        bool isExistName = jUserData.inst.isExistName();

        object_LoginButton.SetActive(false);

        jParseManager.LoginType loginType = jParseManager.inst.getLoginType();
        // The extra login button appears only for a guest who already has a name.
        if(loginType == jParseManager.LoginType.Type_Guest && jUserData.inst.isExistName() == true)
        {
            object_LoginButton.SetActive(true);
        }

        // Integer Random.Range excludes the upper bound, so this yields 1 or 2, day or night with
        // equal odds.
        jUserDefine.backgroundIndex = UnityEngine.Random.Range(1, 3);
        setBackground();

        jAudioManager.inst.playBgm("Start");
        
        object_Loading.SetActive(false);
        // First visit: only the touch prompt shows. Later visits, with the static flag already
        // set, skip the prompt, show buttons for the current login state and play the fish
        // animation.
        if (jUserDefine.isShowLoading == false)
        {
            object_TouchToStart.SetActive(true);
            object_Buttons.SetActive(false);
            object_LoginButtons.SetActive(false);
        }
        else
        {
            object_TouchToStart.SetActive(false);

            if (jParseManager.inst.checkLoginState() == true)
            {
                object_Buttons.SetActive(true);
                object_LoginButtons.SetActive(false);
            }
            else
            {
                object_Buttons.SetActive(false);
                object_LoginButtons.SetActive(true);
            }

            object_Fish.GetComponent<Animation>().enabled = true;
            object_Fish.GetComponent<Animation>().Play();
        }
        
        setStartButton(isExistName);

        jAchievementManager.inst.loadAchievementCount();
        jAchievementManager.inst.loadAchievementState();
        // The toggle sprites are set after a 0.1 s wait that follows the achievement loads.
        yield return new WaitForSeconds(0.1f);
        refreshButtonOnOff();
    }

    /// <summary>
    /// Requires cycle to be at least 1, since every lookup uses cycle - 1; both callers open this
    /// popup only when cycle is non-zero. Example: owned flags true, true, false give cycle 3, so
    /// 240 Jewels, $19.99, sprite p21_item_jewel4, special_3 and bg_special_c3.
    /// </summary>
    void setPrimiumPopup1()
    {
        int cycle = 0;
        bool[] specialFisherman = jUserData.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (specialFisherman[i] == false)
            {
                cycle = i + 1;
                break;
            }
        }

        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Premium_Desc.text = premium_Ment_JPN[cycle-1];
            // N0 formats with group separators and no decimals, so 700 stays "700" and 1200 would
            // read "1,200" in an English culture.
            label_Premium_Left.text = "宝石"+premium_Jewel[cycle - 1].ToString("N0")+"コ";
        }
        else
        {
            label_Premium_Desc.text = premium_Ment_Eng[cycle-1];
            label_Premium_Left.text = premium_Jewel[cycle - 1].ToString("N0") + " Jewels";
        }
        label_Premium_Price.text = premium_Price[cycle-1];

        // The jewel icons for cycles 1 to 5 are jewel1, jewel2, jewel4, jewel5 and jewel6; any
        // other value also falls to jewel6.
        switch (cycle)
        {
            case 1:
                sprite_Premium_Left.spriteName = "p21_item_jewel1";
                break;
            case 2:
                sprite_Premium_Left.spriteName = "p21_item_jewel2";
                break;
            case 3:
                sprite_Premium_Left.spriteName = "p21_item_jewel4";
                break;
            case 4:
                sprite_Premium_Left.spriteName = "p21_item_jewel5";
                break;
            default:
                sprite_Premium_Left.spriteName = "p21_item_jewel6";
                break;
        }
        sprite_Premium_Left.MakePixelPerfect();

        // The XML is read only once and reused on later popups.
        if(Data_SpecialFisherMan == null)
            Data_SpecialFisherMan = XmlParser.Read<SpecialFisherManData>(jUserDefine.localeCode + "/SpecialFisherManData", false, false);

        SpecialFisherManData slot = Data_SpecialFisherMan[cycle - 1];

        sprite_Premium_Right.spriteName = "special_" + cycle;
        sprite_Premium_Right.MakePixelPerfect();
        sprite_Premium_RightAura.spriteName = "bg_special_c" + cycle;
        label_Premium_Right.text = slot.name;
        label_Premium_FishermanDesc.text = slot.desc;
    }

    /// <summary>
    /// Random.Range(1, 10) gives 1 to 9, so the first branch runs 3 times in 9. It offers the next
    /// special fisherman if one is unowned. Otherwise it offers popup 1 when every pet is level 0
    /// and popup 2 when only some are, and shows nothing when all four pets have a level.
    /// </summary>
    void checkAndShowPremiumPopup()
    {
        int ratio = UnityEngine.Random.Range(1, 10);
        if (ratio <= 3)
        {
            //노말상품 확률적으로 판매
            int cycle = 0;
            bool[] specialFisherman = jUserData.inst.getSpecialFisherman_All();
            for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
            {
                if (specialFisherman[i] == false)
                {
                    cycle = i + 1;
                    break;
                }
            }

            if (cycle != 0)
            {
                object_PremiumPurchase.SetActive(true);
                object_PremiumPopup[0].SetActive(true);
                object_PremiumPopup[1].SetActive(false);
                object_PremiumPopup[2].SetActive(false);
                setPrimiumPopup1();
            }
            else
            {
                //특별상품 판매 0 1 2
                int dolphin = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
                int parrot = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
                int rubber = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
                int mermaid = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
                // If all four pet levels are zero, the product test below would also pass, so this
                // check has to come first to pick popup 1.
                if (dolphin == 0 && parrot == 0 && rubber == 0 && mermaid == 0)
                {
                    object_PremiumPurchase.SetActive(true);
                    object_PremiumPopup[0].SetActive(false);
                    object_PremiumPopup[1].SetActive(true);
                    object_PremiumPopup[2].SetActive(false);
                }
                else if (dolphin * parrot * rubber * mermaid == 0)
                {
                    //2
                    object_PremiumPurchase.SetActive(true);
                    object_PremiumPopup[0].SetActive(false);
                    object_PremiumPopup[1].SetActive(false);
                    object_PremiumPopup[2].SetActive(true);
                }
            }
        }
        else
        {
            //특별상품 확률적으로 판매
            int dolphin = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
            int parrot = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
            int rubber = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
            int mermaid = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
            // In the other 6 cases out of 9, a coin flip (0 or 1) decides between popup 1 and
            // popup 2 for a player with no pets. A player with any pet gets the fisherman offer in
            // both halves, and nothing when every fisherman is owned.
            int spRandom = UnityEngine.Random.Range(0, 2);
            if (spRandom == 0)
            {
                if (dolphin == 0 && parrot == 0 && rubber == 0 && mermaid == 0)
                {
                    object_PremiumPurchase.SetActive(true);
                    object_PremiumPopup[0].SetActive(false);
                    object_PremiumPopup[1].SetActive(true);
                    object_PremiumPopup[2].SetActive(false);
                }
                else
                {
                    int cycle = 0;
                    bool[] specialFisherman = jUserData.inst.getSpecialFisherman_All();
                    for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
                    {
                        if (specialFisherman[i] == false)
                        {
                            cycle = i + 1;
                            break;
                        }
                    }

                    if (cycle != 0)
                    {
                        object_PremiumPurchase.SetActive(true);
                        object_PremiumPopup[0].SetActive(true);
                        object_PremiumPopup[1].SetActive(false);
                        object_PremiumPopup[2].SetActive(false);
                        setPrimiumPopup1();
                    }
                }
                
            }
            else
            {
                if (dolphin == 0 && parrot == 0 && rubber == 0 && mermaid == 0)
                {
                    object_PremiumPurchase.SetActive(true);
                    object_PremiumPopup[0].SetActive(false);
                    object_PremiumPopup[1].SetActive(false);
                    object_PremiumPopup[2].SetActive(true);
                }
                else
                {
                    int cycle = 0;
                    bool[] specialFisherman = jUserData.inst.getSpecialFisherman_All();
                    for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
                    {
                        if (specialFisherman[i] == false)
                        {
                            cycle = i + 1;
                            break;
                        }
                    }

                    if (cycle != 0)
                    {
                        object_PremiumPurchase.SetActive(true);
                        object_PremiumPopup[0].SetActive(true);
                        object_PremiumPopup[1].SetActive(false);
                        object_PremiumPopup[2].SetActive(false);
                        setPrimiumPopup1();
                    }
                }
            }
        }
    }

    public void clickedButton_ClosePurchase()
    {
        jAudioManager.inst.playSfx("button");
        object_PremiumPurchase.SetActive(false);
        object_PremiumPopup[0].SetActive(false);
        object_PremiumPopup[1].SetActive(false);
        object_PremiumPopup[2].SetActive(false);
    }

    public void clickedButton_PremiumPurchase(GameObject button)
    {
        jAudioManager.inst.playSfx("button");
        Debug.LogError("clickedButton_PurchasePremium");
        // The popup closes one second after the tap, whatever the purchase outcome.
        Invoke("clickedButton_ClosePurchase", 1.0f);
        
        int cycle = 0;
        bool[] specialFisherman = jUserData.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (specialFisherman[i] == false)
            {
                cycle = i + 1;
                break;
            }
        }
        // The product comes from the last character of the button's name, which must be a digit.
        // For example "Btn_2" gives 2 and buys the first pet pack, and digits other than 1 to 3
        // buy nothing.
        int type = int.Parse(button.name.Substring(button.name.Length-1, 1));
        switch (type)
        {
            case 1:
                // Indexed by cycle - 1 like the premium arrays, so cycle 2 buys bf_pm_10000.
                string[] inappNames = { "bf_pm_3000", "bf_pm_10000", "bf_pm_20000", "bf_pm_30000", "bf_pm_50000" };
                BecomeInappManager.Instance.InappPurchase(inappNames[cycle-1]);
                break;
            case 2:
                BecomeInappManager.Instance.InappPurchase("bf_pet_10000");
                break;
            case 3:
                BecomeInappManager.Instance.InappPurchase("bf_pet_50000");
                break;
            default:
                break;
        }
    }

    public void setButtonLoginState()
    {
        Input_Name.gameObject.SetActive(false);
        object_Start.transform.localPosition = new Vector3(0, -110);
        object_Start.GetComponent<UIButton>().enabled = true;
        object_Start.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
    }

    public void setButtonLogoutState()
    {
        Input_Name.gameObject.SetActive(true);
        object_Start.transform.localPosition = new Vector3(0, -144);
        object_Start.GetComponent<UIButton>().enabled = false;
        object_Start.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
    }

    public void clickedButton_showLogin()
    {
        jAudioManager.inst.playSfx("button");
        // Instantiates the login prefab under the UI root and resets its scale and position, as
        // the intro replay does for the letter.
        GameObject window = Resources.Load<GameObject>("StartScene/Object_Login");
        GameObject popup = GameObject.Instantiate(window) as GameObject;
        popup.transform.SetParent(object_UI.transform);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;
    }
}
