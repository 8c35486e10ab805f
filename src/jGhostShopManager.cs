/*
 * Runs the ghost-ship shop, a dialogue-driven screen that showGhostShop opens with two paths. The
 * sell path walks three dialogue pages via Next buttons and checks the boat level. It then prices
 * the boat from the sale table, raised by shop item 13's bonus, and passes the pearl count to the
 * main manager's resetGame coroutine, optionally doubled for a jewel fee. The buy path shows the
 * item list; tapping an item stores its number in currentIndex and loads its level table into
 * currentObjects, which clickedButton_Purchase reads. hideGhostShop undoes the event mode and
 * music set on opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class jGhostShopManager : MonoBehaviour {

    #region PUBLIC VARIABLES
    public GameObject object_GhostShop;

    public UILabel label_BlackPearlCount;

    //list
    public GameObject object_List;
    /// <summary>
    /// Each entry redraws itself through refreshItemData when the shop opens and whenever the
    /// detail view returns to the list.
    /// </summary>
    public jGhostShopItem[] items;

    //detail
    public GameObject object_Detail;
    public UISprite sprite_Item;

    public GameObject object_MoneyBox;
    public UISprite sprite_Money;

    public UILabel label_Name;
    public UILabel label_Desc1;
    public UILabel label_Desc2;
    public UILabel label_Price;
    #endregion
    
    #region PRIVATE VARIABLES
    //current index
    int currentIndex;
    /// <summary>
    /// Level table of the item in currentIndex, one row per level, replaced each time refreshDetail
    /// runs; currentIndex holds the item number taken from the tapped button, starting at 1.
    /// </summary>
    List<GhostShopItemData> currentObjects;
    #endregion

    #region FUNCTIONS
    /// <summary>
    /// 아이템 데이터 (종류별)
    /// </summary>
	List<GhostShopItemData> getGhostShopItemData(int type)
    {
        // The item number is appended to the file name, so item 7 reads GhostShopItemData7 under
        // the locale folder; the file is read again on every call.
        List<GhostShopItemData> dataList = XmlParser.Read<GhostShopItemData>(jUserDefine.localeCode + "/GhostShopItemData/GhostShopItemData" + type , false, false);
        //UserScript의 xml폴더를 읽어온다.

        return dataList;
    }

    /// <summary>
    /// 배 환생시 지급량 (레벨별)
    /// </summary>
	int getGhostShopSaleValue(int level)
    {
        // Reads the whole sale table on each call and returns the value of the first row whose
        // level matches; a level with no row yields 0 pearls.
        List<GhostShopSaleData> dataList = XmlParser.Read<GhostShopSaleData>(jUserDefine.localeCode + "/GhostShopItemData/GhostShopSaleData" , false, false);
        int value = 0;
        foreach(GhostShopSaleData data in dataList)
        {
            if(data.level == level)
            {
                value = data.value;
                break;
            }
        }

        return value;
    }

    /// <summary>
    /// 유령배 상점 숨김
    /// </summary>
    public void hideGhostShop(object obj)
    {
        // Taking an object parameter lets this be passed directly as a dialogue button callback,
        // as the refusal and decline buttons do; clickedButton_Close calls it with an empty
        // string.
        object_GhostShop.SetActive(false);
        object_List.SetActive(false);
        object_Detail.SetActive(false);

        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        MonoSingleton<jMainManager>.inst.showAllButtons();
        //이벤트 씬 숨김

        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jAudioManager>.inst.playBgm("Main");
    }

    /// <summary>
    /// 유령배 상점 보여줌
    /// </summary>
	public void showGhostShop()
    {
        MonoSingleton<jAudioManager>.inst.playBgm("GhostShop");
        //이벤트 씬 보여줌
        MonoSingleton<jMainManager>.inst.eventPlay();

        // Counts and item rows are refreshed before the panel appears, so they reflect the current
        // user data.
        refreshBlackPearlCount();
        refreshItems();

        MonoSingleton<jMainManager>.inst.hideAllButtons();

        object_GhostShop.SetActive(true);

        // Only the dialogue is visible at first; the list appears after the buy answer and the
        // detail view after an item tap.
        object_List.SetActive(false);
        object_Detail.SetActive(false);

        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                              "俺は海の幽霊船のイカ船長だ。\n神秘の装備を買いに来たのかい？\nそれとも航海中の漁船を売りに来たのかい？", true);
            // Sell leads into the three-page sell sequence, buy opens the item list.
            MonoSingleton<jDialogueManager>.inst.showButton1("売りに来た", Color.green, clickedButton_ForSale);
            MonoSingleton<jDialogueManager>.inst.showButton2("買いに来た", Color.yellow, clickedButton_ForPurchase);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                              "I am the Squid Captain of the Ghost Ship.\nHave you come to get the Mystic Equipment?\nOr have you come to sell a boat in voyage?", true);
            MonoSingleton<jDialogueManager>.inst.showButton1("Came to sell", Color.green, clickedButton_ForSale);
            MonoSingleton<jDialogueManager>.inst.showButton2("Came to buy", Color.yellow, clickedButton_ForPurchase);
        }
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        // Each dialogue page redraws the captain and hides the side character, because the buy
        // path swaps the two.
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Captain", 0f, 0f, string.Empty);
        MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
    }
    /// <summary>
    /// b 유령배상점 닫기
    /// </summary>
    public void clickedButton_Close()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        hideGhostShop(string.Empty);
    }

    /// <summary>
    /// b 유령배상점_판매하러왔어요
    /// </summary>
    void clickedButton_ForSale(object obj)
    {
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                              "漁船を私に譲れば大漁師、ペット、黒真珠、宝石、ポｰションなどを除く\nすべてのデｰタが初期化される代わりに、\n神秘的な力を持った黒真珠をあげよう….", true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                              "If you hand over your boat, instead of having all your data other than \nGreat Fishers, pets, black pearls, jewels, and medicines, being reset, \nI will give you a black pearl that holds mystic power.", true);
        }
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        // The sale table is shown with the first sell page, and Next advances to
        // clickedButton_ForSale2.
        MonoSingleton<jDialogueManager>.inst.showGhostShopTable();
        MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_ForSale2);
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Captain", 0f, 0f, string.Empty);
        MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
    }

    void clickedButton_ForSale2(object obj)
    {
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                              "黒真珠を活用すれば最初からまた始めたとしても漁師王になる確率がより高くなると言えるだろう..。\n初期化されても伝説の漁師は初期化されないから心配しないでいいからな！", true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "If you use the black pearl, your chances of becoming a Fishing King again are higher even if you start again from the beginning. ", true);
        }
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        // Next moves on to the boat level check in clickedButton_ForSale3.
        MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_ForSale3);
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Captain", 0f, 0f, string.Empty);
        MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
    }

    void clickedButton_ForSale3(object obj)
    {
        //레벨이 낮으면 환생불가
        if(MonoSingleton<jUserData>.inst.getFishBoatLevel() < 8)
        {
            // Boats below level 8 are refused, and only a leave button is offered, which closes
            // the shop.
            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                              "う-ん..その程度の漁船を購入するのはちょっと困るな..\n少なくとも[ff0000]レベル８[-]くらいでないと..\nもう少しパワ-アップしてからまた来なさい...", true);
                MonoSingleton<jDialogueManager>.inst.showButton2("帰る", Color.white, hideGhostShop);
            }
            else
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                              "Hmm.. I don't want to buy a boat like that.\nIt needs to be at least [ff0000]Lv.8[-].\nCome back when you're stronger.", true);
                MonoSingleton<jDialogueManager>.inst.showButton2("Back", Color.white, hideGhostShop);
            }
        }
        else
        {
            //레벨에 따른 지급량
            int pearl = getGhostShopSaleValue(MonoSingleton<jUserData>.inst.getFishBoatLevel());

            //유령배점 보상 유물
            int bonus = MonoSingleton<jUserData>.inst.getGhostShopItemValue(13);
            // Applies shop item 13's value as a percent bonus: a table value of 1000 with a bonus
            // of 20 gives (int)(1000 * 120 / 100f) = 1200 pearls, dropping any fraction.
            pearl = (int)(pearl * (100 + bonus) / 100f);

            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                                  "う-ん..一生懸命に釣ったみたいだな..このくらいの漁船なら..\n黒真珠を" + pearl.ToString("N0") + "個上げようと思うが、\nどうだ？", true);
                // Sell goes to clickedButton_Sale_Success with the normal amount; declining closes
                // the shop.
                MonoSingleton<jDialogueManager>.inst.showButton1("販売する", Color.green, clickedButton_Sale_Success);
                MonoSingleton<jDialogueManager>.inst.showButton2("帰る", Color.white, hideGhostShop);
            }
            else
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                                  "Hmm.. You really went all out fishing, huh?\nFor a boat like this.. I'll give you \n" + pearl.ToString("N0") + " black pearls. Deal?", true);
                MonoSingleton<jDialogueManager>.inst.showButton1("Sell", Color.green, clickedButton_Sale_Success);
                MonoSingleton<jDialogueManager>.inst.showButton2("Don't sell", Color.white, hideGhostShop);
            }
            //판매후 환생하기
            MonoSingleton<jDialogueManager>.inst.showButton_GhostShop(clickedButton_Sale_Double);
        }
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Captain", 0f, 0f, string.Empty);
        MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
    }

    /// <summary>
    /// Double sale: costs jUserData.Reset_Double_Jewel jewels, and with fewer jewels it only plays
    /// the lack sound. The amount is priced like a normal sale and then doubled, so the 1200
    /// example becomes 2400.
    /// </summary>
    void clickedButton_Sale_Double(object obj)
    {
        if(MonoSingleton<jUserData>.inst.getJewel() < jUserData.Reset_Double_Jewel)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        // The jewel fee is taken before the shop closes and the reset coroutine starts.
        MonoSingleton<jUserData>.inst.addJewel(-1 * jUserData.Reset_Double_Jewel, true);

        FenrivikStats.sendRetention("흑진주 두배 환생");

        //레벨에 따른 지급량
        int pearl = getGhostShopSaleValue(MonoSingleton<jUserData>.inst.getFishBoatLevel());

        //유령배점 보상 유물
        int bonus = MonoSingleton<jUserData>.inst.getGhostShopItemValue(13);
        Debug.Log("흑진주 보상 : " + bonus + "%증가");
        pearl = (int)(pearl * (100 + bonus) / 100f);

        pearl *= 2;

        object_GhostShop.SetActive(false);
        object_List.SetActive(false);
        object_Detail.SetActive(false);

        MonoSingleton<jDialogueManager>.inst.hideDialogue();

        // The pearl amount is handed to the main manager's resetGame coroutine, which runs on that
        // object after this panel is hidden.
        MonoSingleton<jMainManager>.inst.StartCoroutine("resetGame", pearl);
    }

    /// <summary>
    /// Normal sale: same pricing as the double sale, without the jewel fee or the doubling.
    /// </summary>
    void clickedButton_Sale_Success(object obj)
    {
        //레벨에 따른 지급량
        int pearl = getGhostShopSaleValue(MonoSingleton<jUserData>.inst.getFishBoatLevel());

        //유령배점 보상 유물
        int bonus = MonoSingleton<jUserData>.inst.getGhostShopItemValue(13);
        Debug.Log("흑진주 보상 : " + bonus + "%증가");
        pearl = (int)(pearl * (100 + bonus) / 100f);

        object_GhostShop.SetActive(false);
        object_List.SetActive(false);
        object_Detail.SetActive(false);

        MonoSingleton<jDialogueManager>.inst.hideDialogue();

        MonoSingleton<jMainManager>.inst.StartCoroutine("resetGame", pearl);
    }

    /// <summary>
    /// b 유령배상점_구매하러왔어요
    /// </summary>
    void clickedButton_ForPurchase(object obj)
    {
        // Shows the item list with the shop dialogue and swaps the captain for the side character;
        // clickedButton_Cancel also uses this to return from the detail view.
        object_List.SetActive(true);
        object_Detail.SetActive(false);
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                              "誰にでも品物を売るわけじゃない。\n君ならなぜか信じられる気がする。\nほしい物はあるか？", true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
                                                              "I don't sell goods to just anyone.\nBut for some reason I trust you. What can I help you with?", true);
        }
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        MonoSingleton<jDialogueManager>.inst.showSideCharacter();
    }

    /// <summary>
    /// b Item List 눌렀을때
    /// </summary>
    public void clickedButton_Item(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        // Takes the item number from the last two characters of the button's name, so a button
        // named Item07 selects item 7; button names must end in two digits.
        int index = int.Parse(button.name.Substring(button.name.Length - 2, 2));
        currentIndex = index;

        object_List.SetActive(false);
        object_Detail.SetActive(true);

        // Item 13 is priced in jewels and every other item in black pearls, and the currency icon
        // follows that.
        if(currentIndex == 13)
            sprite_Money.spriteName = "image_jewel";
        else
            sprite_Money.spriteName = "image_blackpearl";
        sprite_Money.MakePixelPerfect();

        refreshDetail();
    }
    #endregion

    #region ETC FUNCTIONS
    void refreshBlackPearlCount()
    {
        // Shown with thousands separators through the N0 format.
        label_BlackPearlCount.text = MonoSingleton<jUserData>.inst.getBlackPearl().ToString("N0");
    }

    void refreshItems()
    {
        foreach(jGhostShopItem item in items)
        {
            item.refreshItemData();
        }
    }

    #endregion

    #region DETAIL
    void refreshDetail()
    {
        // Rereads the item's level table from XML each time the detail view is drawn.
        currentObjects = getGhostShopItemData(currentIndex);

        Debug.Log(currentObjects.Count);

        int level = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(currentIndex);
        // The stored level is also the row of the next upgrade. GhostShopItem_Level_Max is indexed
        // by item number minus one. At or past that maximum, the last row is shown and the price
        // box is hidden: with a maximum of 5 and level 5, row 4 is shown.
        if(level >= jUserData.GhostShopItem_Level_Max[currentIndex - 1]) //동일 level체크
        {
            level = jUserData.GhostShopItem_Level_Max[currentIndex - 1] - 1;
            object_MoneyBox.SetActive(false);
        }
        else
        {
            object_MoneyBox.SetActive(true);
        }

        label_Name.text = currentObjects[level].level + " " + currentObjects[level].name;
        // Items 6, 8 and 11 use a sprite name with the locale code appended; other items use the
        // plain form, e.g. p10_item3_0 for item 3.
        if(currentIndex == 6 || currentIndex == 8 || currentIndex == 11)
            sprite_Item.spriteName = "p10_item" + currentIndex + "_0_" + jUserDefine.localeCode;
        else
            sprite_Item.spriteName = "p10_item" + currentIndex + "_0";
        sprite_Item.MakePixelPerfect();
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Desc1.text = MonoSingleton<jUserData>.inst.getGhostShopItemName(currentIndex) + "を次のレベルにアップグレード！";
        }
        else
        {
            label_Desc1.text = "Upgrade " + MonoSingleton<jUserData>.inst.getGhostShopItemName(currentIndex) + " to the next level!";
        }
        label_Desc2.text = currentObjects[level].desc;
        // The price shown is the row's money field, the same value clickedButton_Purchase charges.
        label_Price.text = currentObjects[level].money.ToString("N0");

        // The row's ment text is spoken in the dialogue box, with the side character in place of
        // the captain.
        MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, currentObjects[level].ment, true);
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        MonoSingleton<jDialogueManager>.inst.showSideCharacter();
    }
    /// <summary>
    /// b 구매하기
    /// </summary>
    public void clickedButton_Purchase()
    {
        // Relies on currentIndex and currentObjects set by the last refreshDetail; the row at the
        // current level holds the price and effect of the next upgrade.
        int level = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(currentIndex);
        int payment = currentObjects[level].money;

        //소지 검색
        if(currentIndex == 13)
        {
            // Item 13 checks and spends jewels, every other item black pearls; a shortfall plays
            // the lack sound and changes nothing.
            if(payment > MonoSingleton<jUserData>.inst.getJewel())
            {
                MonoSingleton<jAudioManager>.inst.playSfx("lack");
                return;
            }
        }
        else
        {
            if(payment > MonoSingleton<jUserData>.inst.getBlackPearl())
            {
                MonoSingleton<jAudioManager>.inst.playSfx("lack");
                return;
            }
        }

        //검은 진주 차감
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        // Keeps only the digit characters of the effect text, in order, so an effect of +15%
        // becomes 15; that number is saved as the item's value and used by the cases below.
        string val = System.Text.RegularExpressions.Regex.Replace(currentObjects[level].effect, @"\D", string.Empty);
        // The level advances by one, so the next refreshDetail shows the following row.
        MonoSingleton<jUserData>.inst.setGhostShopItemLevel(level + 1, currentIndex);
        MonoSingleton<jUserData>.inst.setGhostShopItemValue(int.Parse(val), currentIndex);
        Debug.LogError("고스트샵 값 : " + int.Parse(val));

        if(currentIndex == 13)
        {
            MonoSingleton<jUserData>.inst.addJewel(-1 * payment, true);
        }
        else
        {
            // Only the pearl count is shown on this panel, so only the pearl branch refreshes a
            // label.
            MonoSingleton<jUserData>.inst.addBlackPearl(-1 * payment);
            refreshBlackPearlCount();
        }

        // After buying the last row of the table there is nothing further to offer, so the view
        // returns to the list; otherwise it redraws with the next row. With 5 rows, buying at
        // level 4 returns to the list.
        if((level + 1) == currentObjects.Count) // 이번이 마지막 아이템이면
        {
            clickedButton_Cancel();
        }
        else
        {
            refreshDetail();
        }

        // Items 3 and 5 also update cached values in jUserDefine at once: an effect of 15 on item
        // 3 gives a multiplier of (100 + 15) / 100f = 1.15, and an effect of 4 on item 5 gives 4 *
        // 150 = 600.
        if(currentIndex == 3)
        {
            int itemValue = int.Parse(val);
            jUserDefine.ghostShopItemValue_Treasure = (100 + itemValue) / 100f;
        }
        else if(currentIndex == 5)
        {
            int itemValue = int.Parse(val);
            jUserDefine.ghostShopItemValue_Material = itemValue * 150;
        }
    }
    /// <summary>
    /// b Cancel
    /// </summary>
    public void clickedButton_Cancel()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        // Rows are refreshed before the list reappears, so their levels reflect any purchase just
        // made.
        refreshItems();
        clickedButton_ForPurchase(string.Empty);
    }
    #endregion
}
