/*
 * Runs one treasure-chest popup from prompt to reward to teardown. showTreasure starts a
 * main-manager event, records the mode and a material index, and arms the closed chest. A tap on
 * the chest goes to clickedButton_Open, which routes by mode to one of three opening routines.
 * Each routine rolls a reward, credits it to jUserData, sets the sprites and the yellow result
 * text, plays the TreasureOpen clip and schedules a chime. clickedButton_HideTreasure then either
 * skips to the end of the clip or closes at once, and closeTreasure refreshes the main UI
 * counters, ends the event, counts achievements and destroys this object.
 */
using System;
using UnityEngine;

public class jTreasureManager : MonoBehaviour
{
    /// <summary>
    /// Set in showTreasure. clickedButton_Open uses it to pick the opening routine, and
    /// closeTreasure uses it to choose the achievement to count; only the treasure box and
    /// Seamonster modes count one.
    /// </summary>
    public enum TreasureMode {
        TreasureMode_TreasureBox,
        TreasureMode_Material_Purchase,
        TreasureMode_Material_Transform_Seamonster,
        TreasureMode_Material_Transform_FisherBowl,
    }

    /// <summary>
    /// Reward kinds rolled by showOpenAnimation; they are used only inside that method to pick the
    /// branch that credits the reward.
    /// </summary>
    public enum TreasureType {
        TreasureType_Gold,
        TreasureType_Material,
        TreasureType_Jewel,
        TreasureType_Lottery,
        TreasureType_RedPosion,
        TreasureType_BluePosion,
        TreasureType_GreenPosion,
        TreasureType_InfinitePosion,
    }

    public GameObject object_Close;
    public BoxCollider2D collider_Close;
    public GameObject object_Open;
    public GameObject object_White;
    /// <summary>
    /// Index 0 is the box shown for every non-gold reward and index 1 is the box shown for gold;
    /// every branch sets the two to opposite states.
    /// </summary>
    public GameObject[] object_Box_Type;
    /// <summary>
    /// Index 0 shows sprite_Item_Normal rewards (jewel, lottery ticket, potions) and index 1 shows
    /// sprite_Item_Material; the gold branch leaves both as they were.
    /// </summary>
    public GameObject[] object_Box_Item;
    public UISprite sprite_Item_Normal;
    public UISprite sprite_Item_Material;
    public UILabel label_Ment;

    /// <summary>
    /// True from the moment a reward is granted until the first hide tap. showTreasure clears it,
    /// so the hide button does nothing before the chest is opened or after it has been tapped once.
    /// </summary>
    bool isEnded;
    TreasureMode treasureMode_;
    /// <summary>
    /// Read only in the transform modes, where the granted material is this value + 4, capped at
    /// jUserData.Material_Index_Max.
    /// </summary>
    int transformMaterialIndex;

    /// <summary>
    /// Must run before the chest is tapped, because it re-enables collider_Close, which
    /// clickedButton_Open disables, and it sets the mode that the open tap dispatches on. The index
    /// argument matters only for the two transform modes.
    /// </summary>
    public void showTreasure(TreasureMode mode = TreasureMode.TreasureMode_TreasureBox, int index = 0) {
        // Paired with eventEnd in closeTreasure, which runs when this popup is dismissed.
        MonoSingleton<jMainManager>.inst.eventPlay();

        isEnded = false;
        collider_Close.enabled = true;
        if (MonoSingleton<jUIManager>.inst.isJapanese()) {
            label_Ment.text = "宝箱にタッチしてください！";
        }
        else {
            label_Ment.text = "Touch the treasure chest!";
        }
        treasureMode_ = mode;
        transformMaterialIndex = index;
        
        MonoSingleton<jAudioManager>.inst.playSfx("treasuretuna");
    }

    /// <summary>
    /// Disabling the collider makes the chest accept one tap. Stopping the Animation first halts
    /// any clip already on the component, so the isPlaying guard in the opening routine does not
    /// reject this tap.
    /// </summary>
    public void clickedButton_Open() {
        GetComponent<Animation>().Stop();
        collider_Close.enabled = false;

        switch(treasureMode_) {
        case TreasureMode.TreasureMode_TreasureBox:
            showOpenAnimation();
            break;

        case TreasureMode.TreasureMode_Material_Purchase:
            showOpenAnimation_Material();
            break;

        // Both transform modes share one routine and differ only in the achievement that
        // closeTreasure counts.
        case TreasureMode.TreasureMode_Material_Transform_Seamonster:
        case TreasureMode.TreasureMode_Material_Transform_FisherBowl:
            showOpenAnimation_TransformMaterial();
            break;
        }
    }

    /// <summary>
    /// Grants a fixed range of the material at transformMaterialIndex + 4, with no probability
    /// table. Example: index 3 gives material 7 and 10 to 20 pieces; index 6 gives material 10 and
    /// 5 to 10 pieces.
    /// </summary>
    void showOpenAnimation_TransformMaterial() {
        // Rejects a second open while the clip runs, returning before any reward is granted.
        if (GetComponent<Animation>().isPlaying) {
            Debug.LogError("Animation playing");
            return;
        }

        MonoSingleton<jAudioManager>.inst.playSfx("treasure");
        isEnded = true;

        // Random.Range with ints excludes the upper bound, hence the + 1: the result is 10..20
        // inclusive, or 5..10 when the index is above 5.
        int count = UnityEngine.Random.Range(10, 20 + 1);
        if (transformMaterialIndex > 5) {
            count = UnityEngine.Random.Range(5, 10 + 1);
        }

        int materialIndex = transformMaterialIndex + 4;
        // The capped index is recomputed at each use, so the credited material, the sprite name
        // and the text all point to the same slot.
        MonoSingleton<jUserData>.inst.addMaterialCount(Mathf.Min(materialIndex, jUserData.Material_Index_Max), count);

        sprite_Item_Material.spriteName = "material" + Mathf.Min(materialIndex, jUserData.Material_Index_Max);

        object_Box_Type[0].SetActive(true);
        object_Box_Type[1].SetActive(false);
        object_Box_Item[0].SetActive(false);
        object_Box_Item[1].SetActive(true);

        if (MonoSingleton<jUIManager>.inst.isJapanese()) {
            // Material indices are 1-based, so the material data list is read at index − 1;
            // [ffff00] and [-] are NGUI colour markup wrapping the text in yellow.
            label_Ment.text = "[ffff00]" + MonoSingleton<jMainManager>.inst.getMaterialData()[Mathf.Min(materialIndex, jUserData.Material_Index_Max) - 1].name + count + "個ゲットしました。[-]";
        }
        else {
            label_Ment.text = "[ffff00]You got " + count + " " + MonoSingleton<jMainManager>.inst.getMaterialData()[Mathf.Min(materialIndex, jUserData.Material_Index_Max) - 1].name + "![-]";
        }

        GetComponent<Animation>().Play("TreasureOpen");

        // The chime fires 0.4 s before the clip ends; a skip in clickedButton_HideTreasure cancels
        // it and plays it at once.
        Invoke("playEventgold", GetComponent<Animation>().GetClip("TreasureOpen").length - 0.4f);
    }

    /// <summary>
    /// Purchase mode rolls an amount and a material independently, each from 0..999. Amount: 0–99
    /// gives 200 (10%), 100–109 gives 300 (1%), 110–112 gives 500 (0.3%), 113 gives 1000 (0.1%),
    /// and any other roll gives 100 (88.6%).
    /// </summary>
    void showOpenAnimation_Material() {
        if (GetComponent<Animation>().isPlaying) {
            Debug.LogError("Animation playing");
            return;
        }

        MonoSingleton<jAudioManager>.inst.playSfx("treasure");
        isEnded = true;

        int rand = UnityEngine.Random.Range(0, 1000);
        int count = 100;
        if (rand < 100) {
            count = 200;
        }
        else if (rand < 110) {
            count = 300;
        }
        else if (rand < 113) {
            count = 500;
        }
        else if (rand < 114) {
            count = 1000;
        }

        // Material odds out of 1000: material 2 takes 200, 3 takes 100, 4 takes 90, 5 takes 80, 6
        // takes 70, 7 takes 50, 8 takes 30, 9 takes 20, 10 takes 10, 11 takes 5, 12 takes 3, 13
        // takes 2 and 14 takes 1. Rolls 661–999 fall through to material 1 (33.9%). Example: a
        // roll of 600 fails < 590 and passes < 620, giving material 8.
        int materialRoll = UnityEngine.Random.Range(0, 1000);
        int index = 1;
        if (materialRoll < 200) {
            index = 2;
        }
        else if (materialRoll < 300) {
            index = 3;
        }
        else if (materialRoll < 390) {
            index = 4;
        }
        else if (materialRoll < 470) {
            index = 5;
        }
        else if (materialRoll < 540) {
            index = 6;
        }
        else if (materialRoll < 590) {
            index = 7;
        }
        else if (materialRoll < 620) {
            index = 8;
        }
        else if (materialRoll < 640) {
            index = 9;
        }
        else if (materialRoll < 650) {
            index = 10;
        }
        else if (materialRoll < 655) {
            index = 11;
        }
        else if (materialRoll < 658) {
            index = 12;
        }
        else if (materialRoll < 660) {
            index = 13;
        }
        else if (materialRoll < 661) {
            index = 14;
        }

        // Any index above Material_Index_Max is credited to the highest slot instead.
        MonoSingleton<jUserData>.inst.addMaterialCount(Mathf.Min(index, jUserData.Material_Index_Max), count);

        sprite_Item_Material.spriteName = "material" + Mathf.Min(index, jUserData.Material_Index_Max);

        object_Box_Type[0].SetActive(true);
        object_Box_Type[1].SetActive(false);
        object_Box_Item[0].SetActive(false);
        object_Box_Item[1].SetActive(true);

        if (MonoSingleton<jUIManager>.inst.isJapanese()) {
            label_Ment.text = "[ffff00]" + MonoSingleton<jMainManager>.inst.getMaterialData()[Mathf.Min(index, jUserData.Material_Index_Max) - 1].name + count + "個ゲットしました。[-]";
        }
        else {
            label_Ment.text = "[ffff00]You got " + count + " " + MonoSingleton<jMainManager>.inst.getMaterialData()[Mathf.Min(index, jUserData.Material_Index_Max) - 1].name + "![-]";
        }

        GetComponent<Animation>().Play("TreasureOpen");

        Invoke("playEventgold", GetComponent<Animation>().GetClip("TreasureOpen").length - 0.4f);
    }

    /// <summary>
    /// Treasure-box mode uses one roll from 0..999 to pick both the kind and the count. Gold scales
    /// with the player's highest fish price; every other kind has a fixed count.
    /// </summary>
    void showOpenAnimation() {
        if (GetComponent<Animation>().isPlaying) {
            Debug.LogError("Animation playing");
            return;
        }

        MonoSingleton<jAudioManager>.inst.playSfx("treasure");
        isEnded = true;

        TreasureType type;
        // itemName is built in each branch and spliced into the shared result text after the
        // switch.
        string itemName = string.Empty;
        long count = 0;

        // Bands: 0–99 gives 5 material, 100–299 gives 10 material, 300–314 gives 1 jewel, 315–316
        // gives 2 jewels, 317–321 gives a lottery ticket, and 322–323, 324–325 and 326–327 give a
        // red, blue or green potion. 328–339 gives an infinite potion, 340–539 gives gold ×40
        // (20%), and 540–999 gives gold ×30 (46%).
        int rand = UnityEngine.Random.Range(0, 1000);
        if (rand < 100) {
            count = 5;
            type = TreasureType.TreasureType_Material;
        }
        else if (rand < 300) {
            count = 10;
            type = TreasureType.TreasureType_Material;
        }
        else if (rand < 315) {
            count = 1;
            type = TreasureType.TreasureType_Jewel;
        }
        else if (rand < 317) {
            count = 2;
            type = TreasureType.TreasureType_Jewel;
        }
        else if (rand < 322) {
            count = 1;
            type = TreasureType.TreasureType_Lottery;
        }
        else if (rand < 324) {
            count = 1;
            type = TreasureType.TreasureType_RedPosion;
        }
        else if (rand < 326) {
            count = 1;
            type = TreasureType.TreasureType_BluePosion;
        }
        else if (rand < 328) {
            count = 1;
            type = TreasureType.TreasureType_GreenPosion;
        }
        else if (rand < 340) {
            count = 1;
            type = TreasureType.TreasureType_InfinitePosion;
        }
        else if (rand < 540) {
            count = MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * 40;
            type = TreasureType.TreasureType_Gold;
        }
        else {
            count = MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * 30;
            type = TreasureType.TreasureType_Gold;
        }

        switch(type) {
        case TreasureType.TreasureType_Gold:
            int tabletValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(7);
            Debug.Log("참치, 보물상자 보상 : " + tabletValue + "%증가");
            // Applies the percentage bonus from ghost shop item 7. Example: a highest price of
            // 1,000 with a roll of 600 gives 30,000, and a bonus of 10 turns that into 30,000 ×
            // 110 / 100 = 33,000.
            count = (long)(count * (100 + tabletValue) / 100.0f);
            MonoSingleton<jUserData>.inst.addGold(count);

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                // N0 formats the amount with thousands separators.
                itemName = count.ToString("N0") + "ゴールド";
            } else {
                itemName = count.ToString("N0") + " Gold";
            }

            // Gold shows box type 1 and leaves object_Box_Item untouched, since no item sprite is
            // shown.
            object_Box_Type[0].SetActive(false);
            object_Box_Type[1].SetActive(true);
            break;

        case TreasureType.TreasureType_Material:
            // This table differs from the purchase-mode table. Out of 1000, material 2 takes 200,
            // 3 takes 100, 4 takes 60, 5 takes 50, 6 takes 45, 7 takes 40, 8 takes 35, 9 takes 30,
            // 10 takes 25, 11 takes 20, 12 takes 15, 13 takes 10 and 14 takes 5. Rolls 635–999
            // give material 1 (36.5%).
            int materialRoll = UnityEngine.Random.Range(0, 1000);
            int index = 1;
            if (materialRoll < 200) {
                index = 2;
            }
            else if (materialRoll < 300) {
                index = 3;
            }
            else if (materialRoll < 360) {
                index = 4;
            }
            else if (materialRoll < 410) {
                index = 5;
            }
            else if (materialRoll < 455) {
                index = 6;
            }
            else if (materialRoll < 495) {
                index = 7;
            }
            else if (materialRoll < 530) {
                index = 8;
            }
            else if (materialRoll < 560) {
                index = 9;
            }
            else if (materialRoll < 585) {
                index = 10;
            }
            else if (materialRoll < 605) {
                index = 11;
            }
            else if (materialRoll < 620) {
                index = 12;
            }
            else if (materialRoll < 630) {
                index = 13;
            }
            else if (materialRoll < 635) {
                index = 14;
            }

            // count is 5 or 10 in this branch, so the cast to int loses nothing.
            MonoSingleton<jUserData>.inst.addMaterialCount(Mathf.Min(index, jUserData.Material_Index_Max), (int)count);
            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = string.Format("{0}{1}個", MonoSingleton<jMainManager>.inst.getMaterialData()[Mathf.Min(index, jUserData.Material_Index_Max) - 1].name, count);
            }
            else {
                itemName = string.Format("{0} {1}", count, MonoSingleton<jMainManager>.inst.getMaterialData()[Mathf.Min(index, jUserData.Material_Index_Max) - 1].name);
            }

            sprite_Item_Material.spriteName = "material" + Mathf.Min(index, jUserData.Material_Index_Max);

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(false);
            object_Box_Item[1].SetActive(true);
            break;

        case TreasureType.TreasureType_Jewel:
            MonoSingleton<jUserData>.inst.addJewel((int)count);
            // Jewels and the lottery ticket are drawn at 1.3× after MakePixelPerfect; potions use
            // scale 1.
            sprite_Item_Normal.spriteName = "p21_item_jewel1";
            sprite_Item_Normal.MakePixelPerfect();
            sprite_Item_Normal.transform.localScale = new Vector3(1.3f, 1.3f);

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = "宝石" + count + "個";
            } else {
                itemName = count + " Jewels";
            }

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(true);
            object_Box_Item[1].SetActive(false);
            break;

        case TreasureType.TreasureType_Lottery:
            // Adds exactly one ticket; count is 1 in this band, so the text matches the amount
            // credited.
            MonoSingleton<jUserData>.inst.addLottery(1);
            sprite_Item_Normal.spriteName = "present_lotto";
            sprite_Item_Normal.MakePixelPerfect();
            sprite_Item_Normal.transform.localScale = new Vector3(1.3f, 1.3f);

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = "海の宝くじ" + count + "個";
            } else {
                itemName = count + " Sea lotto";
            }

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(true);
            object_Box_Item[1].SetActive(false);
            break;

        case TreasureType.TreasureType_RedPosion:
            // The first argument selects the potion kind: this method passes 1 for red, 2 for
            // blue, 3 for green and 4 for infinite.
            MonoSingleton<jUserData>.inst.addPosion(1, 1);
            sprite_Item_Normal.spriteName = "present_red";
            sprite_Item_Normal.MakePixelPerfect();
            sprite_Item_Normal.transform.localScale = Vector3.one;

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = "レッドポーション" + count + "個";
            } else {
                itemName = count + " Red Potion";
            }

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(true);
            object_Box_Item[1].SetActive(false);
            break;

        case TreasureType.TreasureType_BluePosion:
            MonoSingleton<jUserData>.inst.addPosion(2, 1);
            sprite_Item_Normal.spriteName = "present_blue";
            sprite_Item_Normal.MakePixelPerfect();
            sprite_Item_Normal.transform.localScale = Vector3.one;

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = "ブルーポーション" + count + "個";
            } else {
                itemName = count + " Blue Potion";
            }

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(true);
            object_Box_Item[1].SetActive(false);
            break;

        case TreasureType.TreasureType_GreenPosion:
            MonoSingleton<jUserData>.inst.addPosion(3, 1);
            sprite_Item_Normal.spriteName = "present_green";
            sprite_Item_Normal.MakePixelPerfect();
            sprite_Item_Normal.transform.localScale = Vector3.one;

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = "グリーンポーション" + count + "個";
            } else {
                itemName = count + " Green Potion";
            }

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(true);
            object_Box_Item[1].SetActive(false);
            break;

        case TreasureType.TreasureType_InfinitePosion:
            MonoSingleton<jUserData>.inst.addPosion(4, 1);
            sprite_Item_Normal.spriteName = "present_infinite";
            sprite_Item_Normal.MakePixelPerfect();
            sprite_Item_Normal.transform.localScale = Vector3.one;

            if (MonoSingleton<jUIManager>.inst.isJapanese()) {
                itemName = "無限のポーション" + count + "個";
            } else {
                itemName = count + " Infinite Potion";
            }

            object_Box_Type[0].SetActive(true);
            object_Box_Type[1].SetActive(false);
            object_Box_Item[0].SetActive(true);
            object_Box_Item[1].SetActive(false);
            break;
        }

        GetComponent<Animation>().Play("TreasureOpen");
        
        if (MonoSingleton<jUIManager>.inst.isJapanese()) {
            label_Ment.text = "[ffff00]" + itemName + "、ゲットしました。[-]";
        }
        else {
            label_Ment.text = "[ffff00]You got " + itemName + "![-]";
        }

        Invoke("playEventgold", GetComponent<Animation>().GetClip("TreasureOpen").length - 0.4f);
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke here, so renaming it breaks those
    /// string-based calls.
    /// </summary>
    void playEventgold() {
        MonoSingleton<jAudioManager>.inst.playSfx("eventgold");
    }

    /// <summary>
    /// Ignored until a reward has been granted, and after the first tap that follows. A tap during
    /// the animation jumps it to its final state and closes after 1.8 s; otherwise it closes at once.
    /// </summary>
    public void clickedButton_HideTreasure() {
        if (isEnded) {
            isEnded = false;
            if (GetComponent<Animation>().isPlaying) {
                // Stopping the clip leaves objects mid-animation, so the lines below force its end
                // state by hand: the label, the open chest and the white flash with its tweens.
                GetComponent<Animation>().Stop();

                label_Ment.gameObject.SetActive(true);
                label_Ment.transform.localScale = Vector3.one;

                object_Close.SetActive(false);
                object_Open.SetActive(true);
                object_Open.transform.localScale = Vector3.one;

                object_White.SetActive(true);
                object_White.GetComponent<TweenScale>().enabled = true;
                object_White.GetComponent<TweenRotation>().enabled = true;

                // Cancelling the pending chime before playing it now keeps it from sounding twice.
                CancelInvoke("playEventgold");
                playEventgold();
                // isEnded is already false, so any further taps during these 1.8 s are ignored.
                Invoke("closeTreasure", 1.8f);
            }
            else {
                closeTreasure();
            }

            // Counts toward the quest once, on the first tap after opening.
            MonoSingleton<jQuestManager>.inst.completeQuest3(1); // 보물상자
        }
    }

    /// <summary>
    /// The opening routines changed only jUserData, so the gold, jewel, lottery and item-bag
    /// displays are refreshed here.
    /// </summary>
    void closeTreasure() {
        MonoSingleton<jMainManager>.inst.refreshData_Gold();
        MonoSingleton<jMainManager>.inst.refreshData_Jewel();
        MonoSingleton<jMainManager>.inst.refreshData_Lottery();
        MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();

        MonoSingleton<jMainManager>.inst.eventEnd();

        // Purchase and FisherBowl modes fall through without counting an achievement.
        switch(treasureMode_) {
        case TreasureMode.TreasureMode_TreasureBox:
            MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Treasure);
            break;

        case TreasureMode.TreasureMode_Material_Transform_Seamonster:
            MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_SeaMonster);
            break;
        }
        Destroy(gameObject);
    }
}
