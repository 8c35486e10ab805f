/*
 * Runs the event shop window, which has four tabs: premium fisherman and pet packages, special and
 * master items, a video-ad reward, and pets. showEvent activates one tab and calls that tab's
 * refresh method, which hides sold slots or shows a sold-out panel. Purchases made with in-game
 * jewels, black pearls or gold first store the clicked item in a field, then show a confirm popup
 * whose callback spends the currency and grants the item. Real-money purchases go to the in-app
 * purchase manager, and its success and restore events call purchaseSucceedEvent and
 * restoreSucceedEvent. Those two handlers are subscribed only while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class jEventManager : MonoSingleton<jEventManager>
{
    /// <summary>
    /// Root of the event window; isActive reports its own active flag, and showEvent and hideEvent
    /// toggle it.
    /// </summary>
    public GameObject object_Event;

    /// <summary>
    /// Tab contents, in the same order as object_Button; entry i belongs to tab number i + 1.
    /// </summary>
    public GameObject[] object_Tab;

    public UIButton[] object_Button;

    public GameObject object_Premium_Sale;

    public GameObject object_Premium_SoldOut;

    /// <summary>
    /// Premium slots: entry 0 is the fisherman package, and entries 1 and 2 are the two pet
    /// packages that clickedButton_PurchasePremium buys through buttons 2 and 3.
    /// </summary>
    public GameObject[] object_Premium_Items;

    public UIPanel panel_Premium;

    public UIGrid grid_Premium;

    public UILabel label_Premium_Desc;

    public UISprite sprite_Premium_Left;

    public UISprite sprite_Premium_Right;

    public UISprite sprite_Premium_RightAura;

    public UILabel label_Premium_Left;

    public UILabel label_Premium_Right;

    public UILabel label_Premium_Price;

    public UILabel label_Premium_FishermanDesc;

    public GameObject object_SpecialItem;

    public UIGrid grid_Special;

    public GameObject object_Special_SoldOut;

    /// <summary>
    /// Master item slots: entries 0–2 are driven by the MastersItemData files and entry 3 by ghost
    /// shop item 13. Entries can be destroyed by refreshMasterItem, so every read checks for null.
    /// </summary>
    public GameObject[] object_MastersItem;

    public UIGrid grid_Masters;

    public GameObject[] object_Pet_Items;

    public UIGrid grid_Pet;

    public GameObject object_Pet_SoldOut;

    /// <summary>
    /// One-based index of the special fisherman on offer, where 0 means every fisherman is owned.
    /// refreshEvent sets it and so does clickedButton_PurchaseSpecialFisherman.
    /// clickedButton_PurchasePremium and purchaseSpecialFisherman read it.
    /// </summary>
    private int currentPremiumIndex;

    /// <summary>
    /// Jewels granted by each premium package, indexed by currentPremiumIndex - 1. It runs parallel
    /// to premium_Price, both text arrays and the bf_pm product ids, so all five must stay the same
    /// length and order.
    /// </summary>
    private int[] premium_Jewel = new int[5]
    {
        20,
        120,
        240,
        420,
        700
    };

    /// <summary>
    /// Price strings shown on the premium button. Display only; the charged amount comes from the
    /// store product.
    /// </summary>
    private string[] premium_Price = new string[5]
    {
        "$2.99",
        "$9.99",
        "$19.99",
        "$28.99",
        "$48.99"
    };

    private string[] premium_Ment_Eng = new string[5]
    {
        "[00ffc4]20 Jewels[-] and [ffd040]Great Fisher Ping Ping[-]",
        "[00ffc4]120 Jewels[-] and [ffd040]Great Fisher Banibani[-]",
        "[00ffc4]240 Jewels[-] and [ffd040]Great Fisher Droopy[-]",
        "[00ffc4]420 Jewels[-] and [ffd040]Great Fisher Pluto[-]",
        "[00ffc4]700 Jewels[-] and [ffd040]Great Fisher Kongnam[-]"
    };

    private string[] premium_Ment_JPN = new string[5]
    {
        "[00ffc4]宝石20個[-]と[ffd040]大漁師ピンピン[-]を",
        "[00ffc4]宝石120個[-]と[ffd040]大漁師バニバニ[-]を",
        "[00ffc4]宝石240個[-]と[ffd040]大漁師ドルピ-[-]を",
        "[00ffc4]宝石420個[-]と[ffd040]大漁師プル-ト[-]を",
        "[00ffc4]宝石700個[-]と[ffd040]大漁師コンナミ[-]を"
    };

    public GameObject[] object_SpecialFishermanItem;

    public GameObject object_SpecialFishermanItem_Sale;

    public GameObject object_SpecialFishermanItem_SoldOut;

    public UIGrid grid_SpecialFisherman;

    /// <summary>
    /// Localized fisherman names and descriptions, loaded from XML on the first refreshEvent that
    /// needs them and kept afterwards.
    /// </summary>
    private List<SpecialFisherManData> Data_SpecialFisherMan;

    public GameObject object_VideoBlind;

    public jVideoAdTimer videoAdTimer;

    /// <summary>
    /// Item whose confirm popup is open; purchasePosion, purchaseItem and purchaseBerry read it
    /// when the player confirms.
    /// </summary>
    private jEventPremiumItem currentItem;

    /// <summary>
    /// Pet item whose confirm popup is open; purchasePet reads it for the price and the pet type.
    /// </summary>
    private jEventPetItem currentPetItem;

    /// <summary>
    /// Extra jewels added only by the larger pet package, bf_pet_50000, in purchaseSucceedEvent.
    /// </summary>
    private int premium_PetJewel = 1120;

    public bool isActive => object_Event.activeSelf;

    /// <summary>
    /// Picks the first special fisherman the player does not own and fills the premium package
    /// labels and sprites for it. If every fisherman is owned, it hides the package slot instead.
    /// </summary>
    private void refreshEvent()
    {
        int premiumIndex = 0;
        // Ownership flags, one per fisherman. The scan stops at the first false and stores its
        // one-based position. For example, [true, true, false, ...] gives 3.
        bool[] specialFisherman_All = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (!specialFisherman_All[i])
            {
                premiumIndex = i + 1;
                break;
            }
        }
        currentPremiumIndex = premiumIndex;
        // Every fisherman is already owned. The package slot is hidden and its labels are left
        // untouched, and currentPremiumIndex stays 0.
        if (premiumIndex == 0)
        {
            object_Premium_Items[0].SetActive(false);
            return;
        }
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Premium_Desc.text = premium_Ment_JPN[premiumIndex - 1];
            // "N0" formats with thousands separators for the current culture, so 700 is shown as
            // "700".
            label_Premium_Left.text = "宝石" + premium_Jewel[premiumIndex - 1].ToString("N0") + "コ";
        }
        else
        {
            label_Premium_Desc.text = premium_Ment_Eng[premiumIndex - 1];
            label_Premium_Left.text = premium_Jewel[premiumIndex - 1].ToString("N0") + " Jewels";
        }
        label_Premium_Price.text = premium_Price[premiumIndex - 1];
        // Index 3 uses jewel4 and index 4 uses jewel5, so the sprite number does not always equal
        // the index. Any value above 4 falls through to jewel6.
        switch (premiumIndex)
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
        // Resizes the sprite to the new image's native size, because the five jewel images need
        // not share one size.
        sprite_Premium_Left.MakePixelPerfect();
        if (Data_SpecialFisherMan == null)
        {
            Data_SpecialFisherMan = XmlParser.Read<SpecialFisherManData>(jUserDefine.localeCode + "/SpecialFisherManData");
        }
        // The XML rows are read by position, so row premiumIndex - 1 must describe the same
        // fisherman as the other parallel arrays.
        SpecialFisherManData specialFisherManData = Data_SpecialFisherMan[premiumIndex - 1];
        // Sprite names are built from the one-based index. Index 3 gives "special_3" and
        // "bg_special_c3".
        sprite_Premium_Right.spriteName = "special_" + premiumIndex;
        sprite_Premium_Right.MakePixelPerfect();
        sprite_Premium_RightAura.spriteName = "bg_special_c" + premiumIndex;
        label_Premium_Right.text = specialFisherManData.name;
        label_Premium_FishermanDesc.text = specialFisherManData.desc;
    }

    /// <summary>
    /// Shows a blocking overlay and a countdown while the next video ad is not yet available, and
    /// hides the overlay once it is available or no time has been stored.
    /// </summary>
    public void refreshVideoAd()
    {
        if (!MonoSingleton<jTimeData>.inst.isExistVideoAdTime())
        {
            object_VideoBlind.SetActive(false);
            return;
        }
        System.DateTime videoAdTime = MonoSingleton<jTimeData>.inst.getVideoAdTime();
        System.DateTime now = System.DateTime.Now;
        Debug.Log(videoAdTime.ToString());
        // The stored time lies in the future, so the overlay stays up. The countdown gets the
        // remaining seconds: a time 90 seconds ahead starts the timer at 90.
        if (videoAdTime.CompareTo(now) > 0)
        {
            object_VideoBlind.SetActive(true);
            videoAdTimer.startTimer((videoAdTime - now).TotalSeconds);
        }
        else
        {
            object_VideoBlind.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the window on a one-based tab, 1 by default. Master items are refreshed on every open,
    /// whichever tab is chosen. Only the chosen tab's content is refreshed after that.
    /// </summary>
    public void showEvent(int index = 1)
    {
        object_Event.SetActive(true);
        refreshMasterItem();
        MonoSingleton<jMainManager>.inst.showMoneyButton();
        for (int i = 0; i < object_Tab.Length; i++)
        {
            // The selected tab gets the "_sel_" button sprite and the others get "_off_". Both
            // names end in the locale code. Index 2 gives "btn_p21_tap2_sel_" followed by the
            // locale.
            if (i + 1 == index)
            {
                object_Tab[i].SetActive(true);
                string spriteName = string.Format("btn_p21_tap{0}_sel_{1}", i + 1, jUserDefine.localeCode);
                // Both the button's normal sprite and the sprite component are set, so the new
                // look shows at once and stays after the button's state changes.
                object_Button[i].normalSprite = spriteName;
                object_Button[i].gameObject.GetComponent<UISprite>().spriteName = spriteName;
            }
            else
            {
                object_Tab[i].SetActive(false);
                string spriteName = string.Format("btn_p21_tap{0}_off_{1}", i + 1, jUserDefine.localeCode);
                object_Button[i].normalSprite = spriteName;
                object_Button[i].gameObject.GetComponent<UISprite>().spriteName = spriteName;
            }
        }
        // Tab 1 needs refreshEvent before refreshPremium, because refreshPremium reads the
        // activity of premium slot 0, which refreshEvent may turn off.
        if (index == 1)
        {
            refreshEvent();
            refreshPremium();
        }
        else if (index == 4)
        {
            refreshPet();
        }
        else if (index == 2)
        {
            refreshSpecial();
        }
        else if (index == 3)
        {
            refreshVideoAd();
        }
    }

    /// <summary>
    /// Closes the window. It also drops the video-ad callback, so a video that ends after the
    /// window closes does not call videoAdFinished.
    /// </summary>
    public void hideEvent()
    {
        object_Event.SetActive(false);
        BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        MonoSingleton<jMainManager>.inst.hideMoneyButton();
    }

    /// <summary>
    /// The tab number is the last character of the button's name, so "Tab3" opens tab 3. Only
    /// single-digit tabs can be named this way.
    /// </summary>
    public void clickedButton_Tab(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        int index = int.Parse(button.name.Substring(button.name.Length - 1, 1));
        showEvent(index);
    }

    /// <summary>
    /// Hides both pet packages as soon as any of the four pets has a level, and shows the sold-out
    /// panel when all three premium slots are hidden.
    /// </summary>
    private void refreshPremium()
    {
        int dolphinLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
        int parrotLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
        int rubberDuckLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
        int mermaidLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
        if (dolphinLevel > 0 || parrotLevel > 0 || rubberDuckLevel > 0 || mermaidLevel > 0)
        {
            object_Premium_Items[1].SetActive(false);
        }
        if (dolphinLevel > 0 || parrotLevel > 0 || rubberDuckLevel > 0 || mermaidLevel > 0)
        {
            object_Premium_Items[2].SetActive(false);
        }
        if (!object_Premium_Items[0].activeSelf && !object_Premium_Items[1].activeSelf && !object_Premium_Items[2].activeSelf)
        {
            object_Premium_SoldOut.SetActive(true);
            return;
        }
        // Repositions the grid, then resets the scroll panel's position and clip offset together,
        // so the list shows from its start.
        grid_Premium.repositionNow = true;
        panel_Premium.transform.localPosition = Vector3.zero;
        panel_Premium.clipOffset = Vector2.zero;
    }

    /// <summary>
    /// Starts a real-money purchase. The last character of the button name picks the package.
    /// Jewels and items are granted later by purchaseSucceedEvent, not here.
    /// </summary>
    public void clickedButton_PurchasePremium(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        Debug.LogError("clickedButton_PurchasePremium");
        int num = int.Parse(button.name.Substring(button.name.Length - 1, 1));
        switch (num)
        {
            case 1:
                {
                    string[] param = new string[5]
                    {
                        "bf_pm_3000",
                        "bf_pm_10000",
                        "bf_pm_20000",
                        "bf_pm_30000",
                        "bf_pm_50000"
                    };
                    // Expects currentPremiumIndex to be 1–5, as set by refreshEvent. Index 3 buys
                    // "bf_pm_20000".
                    BecomeInappManager.Instance.InappPurchase(param[currentPremiumIndex - 1]);
                    break;
                }
            case 2:
                BecomeInappManager.Instance.InappPurchase("bf_pet_10000");
                break;
            case 3:
                BecomeInappManager.Instance.InappPurchase("bf_pet_50000");
                break;
        }
    }

    /// <summary>
    /// Shows one slot for each fisherman not yet owned and hides the owned ones. When all are
    /// owned, it swaps the sale panel for the sold-out panel.
    /// </summary>
    private void refreshSpecialFisherman()
    {
        int premiumIndex = 0;
        bool[] specialFisherman_All = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (!specialFisherman_All[i])
            {
                premiumIndex = i + 1;
                break;
            }
        }
        if (premiumIndex == 0)
        {
            object_SpecialFishermanItem_Sale.SetActive(false);
            object_SpecialFishermanItem_SoldOut.SetActive(true);
            return;
        }
        for (int j = 0; j < jUserData.SpecialFisherMan_Count; j++)
        {
            if (!specialFisherman_All[j])
            {
                object_SpecialFishermanItem[j].SetActive(true);
            }
            else
            {
                object_SpecialFishermanItem[j].SetActive(false);
            }
        }
        grid_SpecialFisherman.repositionNow = true;
        object_SpecialFishermanItem_Sale.SetActive(true);
        object_SpecialFishermanItem_SoldOut.SetActive(false);
    }

    /// <summary>
    /// Updates the special tab. Once every fisherman is owned, the special item is hidden and the
    /// grid is shifted to a fixed x of -203.
    /// </summary>
    private void refreshSpecial()
    {
        int premiumIndex = 0;
        bool[] specialFisherman_All = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (!specialFisherman_All[i])
            {
                premiumIndex = i + 1;
                break;
            }
        }
        if (premiumIndex == 0)
        {
            grid_Special.transform.localPosition = new Vector3(-203f, 0f);
            object_SpecialItem.SetActive(false);
        }
        // Sold out only when master slot 2 has been destroyed or hidden and the special item is
        // hidden as well.
        if ((object_MastersItem[2] == null || !object_MastersItem[2].activeSelf) && !object_SpecialItem.activeSelf)
        {
            object_Special_SoldOut.SetActive(true);
            return;
        }
        object_Special_SoldOut.SetActive(false);
        grid_Special.repositionNow = true;
    }

    /// <summary>
    /// Checks the jewel balance, then asks for confirmation. The item's price travels as the
    /// popup's string parameter and comes back to purchaseSpecialFisherman.
    /// </summary>
    public void clickedButton_PurchaseSpecialFisherman(jEventSpecialItem button)
    {
        Debug.LogError("clickedButton_PurchasePosion : " + button.name);
        // Overwrites the shared fisherman index, so the confirm callback uses this button's
        // fisherman and not the one shown on the premium tab.
        currentPremiumIndex = button.itemIndex;
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        if (jewel < button.itemPrice)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        string message = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            message = MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(currentPremiumIndex) + "を迎え入れますか？";
        }
        else
        {
            message = "Employ " + MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(currentPremiumIndex) + "?";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseSpecialFisherman, button.itemPrice.ToString(), null, string.Empty, "Cancel", "OK");
    }

    /// <summary>
    /// Parses the price passed back by the popup and subtracts it. It then closes the window before
    /// showing the fisherman's message for currentPremiumIndex.
    /// </summary>
    private void purchaseSpecialFisherman(string param)
    {
        MonoSingleton<jUserData>.inst.addJewel(-1 * int.Parse(param));
        hideEvent();
        FenrivikStats.sendRetention(MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(currentPremiumIndex));
        MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent(currentPremiumIndex);
    }

    /// <summary>
    /// Runs once per finished video: it unsubscribes itself first, stores the next video time, adds
    /// one potion of type 3, and refreshes the bag count and the overlay.
    /// </summary>
    private void videoAdFinished()
    {
        BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;
        MonoSingleton<jTimeData>.inst.setVideoAdTime(1.0);
        MonoSingleton<jUserData>.inst.addPosion(3, 1);
        MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
        refreshVideoAd();
    }

    /// <summary>
    /// Item index 0 is the free video reward, and 1–8 are potions bought with jewels. The video
    /// path skips the jewel check entirely.
    /// </summary>
    public void clickedButton_PurchasePosion(jEventPremiumItem button)
    {
        Debug.LogError("clickedButton_PurchasePosion : " + button.name);
        if (button.itemIndex == 0)
        {
            // Removing the handler before adding it keeps exactly one subscription, so repeated
            // clicks cannot grant the reward more than once.
            BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;
            BecomeVideoAds.BecomeVideoAdsFinished += videoAdFinished;
            BecomeVideoAds.Instance.showVideo();
            return;
        }
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        if (jewel < button.itemPrice)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        currentItem = button;
        string message = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            // Entries 5–8 are the 11-count versions of entries 1–4. The list is read with
            // itemIndex - 1.
            string[] potionNames = new string[8]
            {
                "レッドポ-ション１個",
                "ブルーポ-ション１個",
                "グリーンポ-ション１個",
                "無限のポｰション１個",
                "レッドポ-ション11個",
                "ブルーポ-ション11個",
                "グリーンポｰション11個",
                "無限のポ-ション11個"
            };
            message = potionNames[button.itemIndex - 1] + "を購入しますか？";
        }
        else
        {
            string[] potionNames = new string[8]
            {
                "1 Red Potion",
                "1 Blue Potion",
                "1 Green Potion",
                "1 Infinite Potion",
                "11 Red Potion",
                "11 Blue Potion",
                "11 Green Potion",
                "11 Infinite Potion"
            };
            message = "Buy " + potionNames[button.itemIndex - 1] + "?";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchasePosion);
    }

    /// <summary>
    /// Spends the stored item's price and adds its reward count to potion type ((itemIndex - 1) %
    /// 4) + 1. Item 6 gives 5 % 4 + 1 = 2, which is the same type as item 2.
    /// </summary>
    private void purchasePosion(string param)
    {
        MonoSingleton<jUserData>.inst.addJewel(-1 * currentItem.itemPrice);
        FenrivikStats.sendRetention("Posion" + currentItem.itemIndex);
        MonoSingleton<jUserData>.inst.addPosion((currentItem.itemIndex - 1) % 4 + 1, currentItem.itemReward);
        // The bag count is refreshed only in the main scene, the only scene this code handles it
        // for.
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
        }
    }

    /// <summary>
    /// Confirms purchase of a jewel-priced shop item, indexes 1–6. The name list is read with
    /// itemIndex - 1.
    /// </summary>
    public void clickedButton_PurchaseItem(jEventPremiumItem button)
    {
        Debug.LogError("clickedButton_PurchaseItem : " + button.name);
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        if (jewel < button.itemPrice)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        currentItem = button;
        string message = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            string[] itemNames = new string[6]
            {
                "Raffle Challenge",
                "Lottery",
                string.Empty,
                string.Empty,
                "大漁師マスター",
                "黒真珠マスタ-"
            };
            message = itemNames[button.itemIndex - 1] + "を購入しますか？";
        }
        else
        {
            string[] itemNames = new string[6]
            {
                "Raffle Challenge",
                "Lottery",
                string.Empty,
                string.Empty,
                "Great Fisher Master",
                "Black Pearl Master"
            };
            message = "Buy " + itemNames[button.itemIndex - 1] + "?";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseItem);
    }

    /// <summary>
    /// Spends the price, then acts by item index: 1 opens the treasure screen after closing this
    /// window, 2 adds 10 lottery tickets, and 3–6 pass the purchase to the master-item component on
    /// the same object.
    /// </summary>
    private void purchaseItem(string param)
    {
        MonoSingleton<jUserData>.inst.addJewel(-1 * currentItem.itemPrice);
        switch (currentItem.itemIndex)
        {
            case 1:
                hideEvent();
                MonoSingleton<jMainManager>.inst.showTreasure(jTreasureManager.TreasureMode.TreasureMode_Material_Purchase);
                FenrivikStats.sendRetention("바다재료 뽑기");
                break;
            case 2:
                MonoSingleton<jUserData>.inst.addLottery(10);
                FenrivikStats.sendRetention("복권 구매");
                break;
            case 3:
                currentItem.GetComponent<jEventMasterItem>().purchaseCurrentLevel();
                break;
            case 4:
                currentItem.GetComponent<jEventMasterItem>().purchaseCurrentLevel();
                break;
            case 5:
                currentItem.GetComponent<jEventMasterItem>().purchaseCurrentLevel();
                break;
            case 6:
                currentItem.GetComponent<jEventMasterItem>().purchaseCurrentLevel();
                break;
        }
    }

    /// <summary>
    /// Removes master slots whose every level is already bought, and slides the later slots left to
    /// close the gap. The level data files are read again on each call.
    /// </summary>
    public void refreshMasterItem()
    {
        for (int i = 0; i < 3; i++)
        {
            if (!(object_MastersItem[i] == null))
            {
                List<GhostShopItemData> mastersItemData = XmlParser.Read<GhostShopItemData>(jUserDefine.localeCode + "/MastersItemData" + (i + 1));
                int mastersItemLevel = MonoSingleton<jUserData>.inst.getMastersItemLevel(i + 1);
                // A stored level equal to or above the row count means no further level exists.
                // With 5 rows, level 5 removes the slot.
                if (mastersItemLevel >= mastersItemData.Count)
                {
                    Object.Destroy(object_MastersItem[i]);
                    // Each later slot that still exists moves 214 units left and has its y set to
                    // 0. If slot 0 is removed, slots 1, 2 and 3 each shift once.
                    for (int j = i + 1; j < 4; j++)
                    {
                        if (!(object_MastersItem[j] == null))
                        {
                            object_MastersItem[j].transform.localPosition = new Vector3(object_MastersItem[j].transform.localPosition.x - 214f, 0f);
                        }
                    }
                }
            }
        }
        // Slot 3 follows ghost shop item 13 and is destroyed without shifting, since no slot comes
        // after it.
        List<GhostShopItemData> ghostShopItemData = XmlParser.Read<GhostShopItemData>(jUserDefine.localeCode + "/GhostShopItemData/GhostShopItemData13");
        int ghostShopItemLevel = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(13);
        if (ghostShopItemLevel >= ghostShopItemData.Count)
        {
            Object.Destroy(object_MastersItem[3]);
        }
        grid_Masters.repositionNow = true;
    }

    /// <summary>
    /// Takes a one-based slot number. It hides that slot and re-runs refreshSpecial, so the
    /// sold-out panel can appear once slot 3 (entry 2) is gone.
    /// </summary>
    public void removeMastersItem(int index)
    {
        object_MastersItem[index - 1].SetActive(false);
        refreshSpecial();
    }

    /// <summary>
    /// Hides each pet whose level has reached the maximum, and shows the sold-out panel once all
    /// four are hidden. This method only ever hides slots.
    /// </summary>
    private void refreshPet()
    {
        int dolphinLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
        int parrotLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
        int rubberDuckLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
        int mermaidLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
        if (dolphinLevel >= jPetManager.PetData_MaxLevel)
        {
            object_Pet_Items[0].SetActive(false);
        }
        if (parrotLevel >= jPetManager.PetData_MaxLevel)
        {
            object_Pet_Items[1].SetActive(false);
        }
        if (rubberDuckLevel >= jPetManager.PetData_MaxLevel)
        {
            object_Pet_Items[2].SetActive(false);
        }
        if (mermaidLevel >= jPetManager.PetData_MaxLevel)
        {
            object_Pet_Items[3].SetActive(false);
        }
        if (!object_Pet_Items[0].activeSelf && !object_Pet_Items[1].activeSelf && !object_Pet_Items[2].activeSelf && !object_Pet_Items[3].activeSelf)
        {
            object_Pet_SoldOut.SetActive(true);
            return;
        }
        object_Pet_SoldOut.SetActive(false);
        grid_Pet.repositionNow = true;
    }

    /// <summary>
    /// Jewel path for pets. The popup hands back "1", so purchasePet charges itemPrice in jewels.
    /// </summary>
    public void clickedButton_PurchasePet_Jewel(jEventPetItem button)
    {
        Debug.LogError("clickedButton_PurchasePet : " + button.name);
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        if (jewel < button.itemPrice)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        currentPetItem = button;
        string message = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            string[] petNames = new string[4]
            {
                "ドルフィン",
                "フルーティ",
                "ラバーダック",
                "人魚姫"
            };
            // itemIndex is one-based here, while purchasePet casts the same value straight to
            // PetType. Both uses must agree for each pet.
            message = petNames[button.itemIndex - 1] + "を購入しますか？";
        }
        else
        {
            string[] petNames = new string[4]
            {
                "Dolphin ",
                "Fruti ",
                "Rubber Duck ",
                "Princess Mermaid "
            };
            message = "Buy " + petNames[button.itemIndex - 1] + "?";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchasePet, "1");
    }

    /// <summary>
    /// Black-pearl path for pets. The popup hands back "2", so purchasePet charges itemPrice2 in
    /// black pearls.
    /// </summary>
    public void clickedButton_PurchasePet_BlackPearl(jEventPetItem button)
    {
        Debug.LogError("clickedButton_PurchasePet : " + button.name);
        int blackPearl = MonoSingleton<jUserData>.inst.getBlackPearl();
        if (blackPearl < button.itemPrice2)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        currentPetItem = button;
        string message = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            string[] petNames = new string[4]
            {
                "ドルフィン",
                "フルーティ",
                "ラバーダック",
                "人魚姫"
            };
            message = petNames[button.itemIndex - 1] + "を購入しますか？";
        }
        else
        {
            string[] petNames = new string[4]
            {
                "Dolphin ",
                "Fruti ",
                "Rubber Duck ",
                "Princess Mermaid "
            };
            message = "Buy " + petNames[button.itemIndex - 1] + "?";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchasePet, "2");
    }

    /// <summary>
    /// Charges the currency chosen by the popup parameter and raises the pet's level by one. It
    /// logs the pet's new level, closes the window and refreshes the pets in the main screen.
    /// </summary>
    private void purchasePet(string param)
    {
        if (int.Parse(param) == 1)
        {
            MonoSingleton<jUserData>.inst.addJewel(-1 * currentPetItem.itemPrice);
        }
        else
        {
            MonoSingleton<jUserData>.inst.addBlackPearl(-1 * currentPetItem.itemPrice2);
        }
        jPetManager.addPetLevel((jPetManager.PetType)currentPetItem.itemIndex);
        FenrivikStats.sendRetention("펫구매_" + currentPetItem.itemIndex + "_" + jPetManager.getPetLevel((jPetManager.PetType)currentPetItem.itemIndex));
        hideEvent();
        MonoSingleton<jMainManager>.inst.petManager.refeshPet();
    }

    /// <summary>
    /// Offers gold for jewels; the amount comes from the item's itemReward_Gold.
    /// </summary>
    public void clickedButton_PurchaseBerry(jEventPremiumItem button)
    {
        Debug.LogError("clickedButton_PurchaseBerry : " + button.name);
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        if (jewel < button.itemPrice)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        currentItem = button;
        string message = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            message = button.itemReward_Gold.ToString("N0") + "ゴールドを購入しますか？";
        }
        else
        {
            message = "Buy " + button.itemReward_Gold.ToString("N0") + " Gold?";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseBerry);
    }

    /// <summary>
    /// Spends the stored item's jewel price and adds its gold reward.
    /// </summary>
    private void purchaseBerry(string param)
    {
        MonoSingleton<jUserData>.inst.addJewel(-1 * currentItem.itemPrice);
        MonoSingleton<jUserData>.inst.addGold(currentItem.itemReward_Gold);
        FenrivikStats.sendRetention("골드구입" + currentItem.itemIndex);
    }

    /// <summary>
    /// Real-money jewel packs. Item indexes 1–6 map to the product list in order, so item 3 buys
    /// "bf_jewels_30000", which purchaseSucceedEvent credits as 660 jewels.
    /// </summary>
    public void clickedButton_PurchaseJewel(jEventPremiumItem button)
    {
        Debug.LogError("clickedButton_PurchaseJewel : " + button.name);
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        string[] param = new string[6]
        {
            "bf_jewels_3000",
            "bf_jewels_10000",
            "bf_jewels_30000",
            "bf_jewels_50000",
            "bf_jewels_70000",
            "bf_jewels_100000"
        };
        BecomeInappManager.Instance.InappPurchase(param[button.itemIndex - 1]);
    }

    public void clickedButton_FreeCharge(GameObject button)
    {
    }

    private void restoreItem(string param)
    {
        Debug.LogError("restore!!");
        BecomeInappManager.Instance.RestorePurchasedItem();
    }

    /// <summary>
    /// Asks for confirmation. On OK, restoreItem asks the purchase manager to restore, and results
    /// arrive one product at a time through restoreSucceedEvent.
    /// </summary>
    public void clickedButton_Restore()
    {
        string param = string.Empty;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            param = "購入履歴を復元します。\n（ペットと大漁師購入履歴だけが\n復元されます。）";
        }
        else
        {
            param = "Restore your purchased items.\n(Pets and Great Fishers only.)";
        }
        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(param, 2f, jSimplePopupManager.PopupType.PopupType_Select, restoreItem);
    }

    /// <summary>
    /// Re-grants a restored product without adding jewels. The id must match an entry in the
    /// store's product list. Ids matching nothing here, such as the jewel packs, change nothing.
    /// </summary>
    private void restoreSucceedEvent(BecomeInappManager.Product product_)
    {
        string text = product_.product_id;
        Debug.Log("[B21Plugin] 인앱결제가 성공하였습니다 : " + text);
        foreach (BecomeInappManager.Product product in BecomeInappManager.Instance.ProductList)
        {
            if (product.product_id.Equals(text))
            {
                Debug.Log("상품 : " + product.product_id);
                string[] array = new string[5]
                {
                    "bf_pm_3000",
                    "bf_pm_10000",
                    "bf_pm_20000",
                    "bf_pm_30000",
                    "bf_pm_50000"
                };
                string[] array2 = new string[6]
                {
                    "bf_jewels_3000",
                    "bf_jewels_10000",
                    "bf_jewels_30000",
                    "bf_jewels_50000",
                    "bf_jewels_70000",
                    "bf_jewels_100000"
                };
                string[] array3 = new string[2]
                {
                    "bf_pet_10000",
                    "bf_pet_50000"
                };
                string text2 = "bf_spm_30000";
                if (product.product_id == array[0])
                {
                    // Each bf_pm product maps to its fisherman, in order: "bf_pm_3000" is
                    // fisherman 1 and "bf_pm_50000" is fisherman 5.
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(1);
                }
                else if (product.product_id == array[1])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(2);
                }
                else if (product.product_id == array[2])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(3);
                }
                else if (product.product_id == array[3])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(4);
                }
                else if (product.product_id == array[4])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(5);
                }
                else if (product.product_id == array3[0])
                {
                    // Both pet packages give level 1 only to pets still at level 0. Pets already
                    // owned keep their level, so restoring twice has no extra effect.
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Dolphin);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Parrot);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_RubberDuck);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Mermaid);
                    }
                }
                else if (product.product_id == array3[1])
                {
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Dolphin);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Parrot);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_RubberDuck);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Mermaid);
                    }
                }
                else if (product.product_id == text2)
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(1);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(2);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(3);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(4);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(5);
                }
                // Screen updates run only in the main scene. Pet restores also close this window,
                // and fisherman restores refresh the fishermen without closing it.
                if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
                {
                    if (product.product_id == array[0])
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                    else if (product.product_id == array[1])
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                    else if (product.product_id == array[2])
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                    else if (product.product_id == array[3])
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                    else if (product.product_id == array[4])
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                    else if (product.product_id == array3[0])
                    {
                        MonoSingleton<jMainManager>.inst.petManager.refeshPet();
                        hideEvent();
                    }
                    else if (product.product_id == array3[1])
                    {
                        MonoSingleton<jMainManager>.inst.petManager.refeshPet();
                        hideEvent();
                    }
                    else if (product.product_id == text2)
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Grants a completed real-money purchase. The id is looked up in the store's product list, and
    /// at most one match is handled before the loop breaks. The buy is reported for the id even
    /// when no product matched.
    /// </summary>
    private void purchaseSucceedEvent(BecomeInappManager.Product product_)
    {
        string text = product_.product_id;
        Debug.Log("[B21Plugin] 인앱결제가 성공하였습니다 : " + text);
        foreach (BecomeInappManager.Product product in BecomeInappManager.Instance.ProductList)
        {
            if (product.product_id.Equals(text))
            {
                Debug.Log("상품 : " + product.product_id);
                string[] array = new string[5]
                {
                    "bf_pm_3000",
                    "bf_pm_10000",
                    "bf_pm_20000",
                    "bf_pm_30000",
                    "bf_pm_50000"
                };
                string[] array2 = new string[6]
                {
                    "bf_jewels_3000",
                    "bf_jewels_10000",
                    "bf_jewels_30000",
                    "bf_jewels_50000",
                    "bf_jewels_70000",
                    "bf_jewels_100000"
                };
                string[] array3 = new string[2]
                {
                    "bf_pet_10000",
                    "bf_pet_50000"
                };
                string text2 = "bf_spm_30000";
                // Jewel packs credit fixed amounts: 60, 210, 660, 1120, 1600 and 2400 for the six
                // ids in order. The false argument is passed through to addJewel on every grant in
                // this method.
                if (product.product_id == array2[0])
                {
                    MonoSingleton<jUserData>.inst.addJewel(60, false);
                }
                else if (product.product_id == array2[1])
                {
                    MonoSingleton<jUserData>.inst.addJewel(210, false);
                }
                else if (product.product_id == array2[2])
                {
                    MonoSingleton<jUserData>.inst.addJewel(660, false);
                }
                else if (product.product_id == array2[3])
                {
                    MonoSingleton<jUserData>.inst.addJewel(1120, false);
                }
                else if (product.product_id == array2[4])
                {
                    MonoSingleton<jUserData>.inst.addJewel(1600, false);
                }
                else if (product.product_id == array2[5])
                {
                    MonoSingleton<jUserData>.inst.addJewel(2400, false);
                }
                else if (product.product_id == array[0])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(1);
                    MonoSingleton<jUserData>.inst.addJewel(premium_Jewel[0], false);
                }
                else if (product.product_id == array[1])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(2);
                    MonoSingleton<jUserData>.inst.addJewel(premium_Jewel[1], false);
                }
                else if (product.product_id == array[2])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(3);
                    MonoSingleton<jUserData>.inst.addJewel(premium_Jewel[2], false);
                }
                else if (product.product_id == array[3])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(4);
                    MonoSingleton<jUserData>.inst.addJewel(premium_Jewel[3], false);
                }
                else if (product.product_id == array[4])
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(5);
                    MonoSingleton<jUserData>.inst.addJewel(premium_Jewel[4], false);
                }
                else if (product.product_id == array3[0])
                {
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Dolphin);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Parrot);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_RubberDuck);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Mermaid);
                    }
                }
                else if (product.product_id == array3[1])
                {
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Dolphin);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Parrot);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_RubberDuck);
                    }
                    if (jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid) == 0)
                    {
                        jPetManager.addPetLevel(jPetManager.PetType.PetType_Mermaid);
                    }
                    // Only the larger pet package adds the extra premium_PetJewel amount of 1120
                    // jewels.
                    MonoSingleton<jUserData>.inst.addJewel(premium_PetJewel, false);
                }
                else if (product.product_id == text2)
                {
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(1);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(2);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(3);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(4);
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(5);
                }
                // In the main scene, fisherman packages show that fisherman's message and pet
                // packages refresh the pets, and both close this window. The jewel display is
                // refreshed for every matched product.
                if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
                {
                    if (product.product_id == array[0])
                    {
                        MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent_Event(1);
                        hideEvent();
                    }
                    else if (product.product_id == array[1])
                    {
                        MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent_Event(2);
                        hideEvent();
                    }
                    else if (product.product_id == array[2])
                    {
                        MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent_Event(3);
                        hideEvent();
                    }
                    else if (product.product_id == array[3])
                    {
                        MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent_Event(4);
                        hideEvent();
                    }
                    else if (product.product_id == array[4])
                    {
                        MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent_Event(5);
                        hideEvent();
                    }
                    else if (product.product_id == array3[0])
                    {
                        MonoSingleton<jMainManager>.inst.petManager.refeshPet();
                        hideEvent();
                    }
                    else if (product.product_id == array3[1])
                    {
                        MonoSingleton<jMainManager>.inst.petManager.refeshPet();
                        hideEvent();
                    }
                    else if (product.product_id == text2)
                    {
                        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
                    }
                    MonoSingleton<jMainManager>.inst.refreshData_Jewel();
                }
                break;
            }
        }
        FenrivikStats.sendBuy(text);
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable means store results are handled only
    /// while this component is enabled. It also means each handler is attached at most once per
    /// enable.
    /// </summary>
    private void OnEnable()
    {
        BecomeInappManager.PurchaseSucceedEvent += purchaseSucceedEvent;
        BecomeInappManager.RestoreSucceedEvent += restoreSucceedEvent;
    }

    private void OnDisable()
    {
        BecomeInappManager.PurchaseSucceedEvent -= purchaseSucceedEvent;
        BecomeInappManager.RestoreSucceedEvent -= restoreSucceedEvent;
    }
}
