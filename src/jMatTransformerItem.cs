/*
 * One row of the material transformer: it converts a number of units of material itemIndex into
 * one unit of material itemIndex + 1 for gold. refreshTransformCost loads the unit cost and gold
 * from the material data and applies a gold discount from shop item 12. For materials 11 to 13 it
 * also lowers the cost through a masters item, then writes the description. Start runs it through
 * setBoxBg, and both transform buttons use the values it stores. After each conversion the main
 * manager's fishery, upgrade badge and transformer displays are refreshed.
 */
using UnityEngine;

public class jMatTransformerItem : MonoBehaviour {

    public int itemIndex;

    public UISprite sprite_bg;
    public UISprite sprite_item;
    public UILabel label_name;
    public UILabel label_count;
    public UILabel label_desc;
    public UILabel label_minus;

    public GameObject object_AllButton;

    /// <summary>
    /// Until refreshTransformCost runs, both values are int.MaxValue, so a single transform is
    /// refused and transform all computes zero conversions.
    /// </summary>
    int transformGold = int.MaxValue;
    int transformCost = int.MaxValue;

    void Start()
    {
        setBoxBg();
    }

    public void refreshTransformCost()
    {
        FisheryItemData data = MonoSingleton<jMainManager>.inst.getMaterialData_Unit(itemIndex);
        label_name.text = data.name;
        transformGold = data.transformGold;
        transformCost = data.transformCost;

        int bonus = MonoSingleton<jUserData>.inst.getGhostShopItemValue(12);
        Debug.Log("재료변환 : " + bonus + "%감소");
        // Shop item 12's value is a percent discount on gold only: 1000 gold with a value of 10
        // becomes (int)(1000 * 90 / 100f) = 900.
        transformGold = (int)(transformGold * (100 - bonus) / 100f);

        label_minus.text = "-" + transformGold.ToString("N0");

        //버섯1 마크면 트랜스포머 값 줄이기
        if(itemIndex == 11)
        {
            // For materials 11, 12 and 13 the unit cost drops by one when masters item 2's value
            // is at least the material's index; a value of 12 lowers materials 11 and 12 but not
            // 13.
            if(MonoSingleton<jUserData>.inst.getMastersItemValue(2) >= itemIndex)
                transformCost--;
        }
        else if(itemIndex == 12)
        {
            if(MonoSingleton<jUserData>.inst.getMastersItemValue(2) >= itemIndex)
                transformCost--;
        }
        else if(itemIndex == 13)
        {
            if(MonoSingleton<jUserData>.inst.getMastersItemValue(2) >= itemIndex)
                transformCost--;
        }
        

        // The last material has nothing to turn into, so its description is left empty.
        if(itemIndex < jUserData.Material_Index_Max)
        {
            FisheryItemData arrow = MonoSingleton<jMainManager>.inst.getMaterialData_Unit(itemIndex + 1);

            string content = string.Empty;
            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                // The Japanese and English sentences name the source and target in a different
                // order, so the format arguments differ between the two strings.
                content = string.Format("{0}{1}個と{2}ゴールドを使って、\n{3}1個をゲットできます。", data.name, transformCost, transformGold.ToString("N0"), arrow.name);
            }
            else
            {
                content = string.Format("You can obtain 1 {0}\nby using {1} {2} and {3} gold.", arrow.name, transformCost, data.name, transformGold.ToString("N0"));
            }
            label_desc.text = content;
        }
        else
        {
            label_desc.text = string.Empty;
        }
    }

    public void setBoxBg()
    {
        // Even and odd indexes alternate background sprites.
        if(itemIndex % 2 == 0)
        {
            sprite_bg.spriteName = "bg_gray";
        }
        else
        {
            sprite_bg.spriteName = "box_inner_darkgray";
        }

        sprite_item.spriteName = "material" + itemIndex;

        refreshTransformCost();
    }

    void OnEnable()
    {
        // The transform-all button is hidden whenever the row is enabled, and shown again only
        // after a single transform leaves enough material for another.
        object_AllButton.SetActive(false);
    }

    public void clickedButton_Transform()
    {
        // During the tutorial only material 1 can be transformed, and only at step 12, which this
        // tap completes; every other tap is ignored.
        if(MonoSingleton<jTutorialManager>.inst.isTutorial)
        {
            if(itemIndex != 1)
                return;

            if(MonoSingleton<jTutorialManager>.inst.stepIndex == 12)
                MonoSingleton<jTutorialManager>.inst.step12_clear();
            else
                return;
        }

        if(transformGold > MonoSingleton<jUserData>.inst.getGold())
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }

        // Too little material returns silently, with no lack sound as for gold.
        if(MonoSingleton<jUserData>.inst.getMaterialCount(itemIndex) < transformCost)
            return;

        // Spends transformCost units, adds one unit of the next material, then takes the gold.
        MonoSingleton<jUserData>.inst.addMaterialCount(itemIndex, -1 * transformCost, false);
        MonoSingleton<jUserData>.inst.addMaterialCount(itemIndex + 1, 1, false);
        MonoSingleton<jUserData>.inst.addGold(-1 * transformGold, true);

        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        MonoSingleton<jMainManager>.inst.upgradeBadgeManager.refreshUpgradeReq();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer(itemIndex);
        // Offers transform all only while at least one more conversion's worth of material
        // remains.
        if(MonoSingleton<jUserData>.inst.getMaterialCount(itemIndex) < transformCost)
        {
            object_AllButton.SetActive(false);
        }
        else
        {
            object_AllButton.SetActive(true);
        }
    }

    public void clickedButton_TransformAll()
    {
        // Converts as many times as the material allows, dropping the remainder: 25 units at a
        // cost of 10 gives 2 conversions, using 20 units, adding 2 of the next material and
        // costing twice the gold.
        int times = MonoSingleton<jUserData>.inst.getMaterialCount(itemIndex) / transformCost;

        // The product is taken as long, so a large gold cost times many conversions is compared
        // without int overflow; if the total is unaffordable, nothing is converted, not even part
        // of it.
        if((long)transformGold * times > MonoSingleton<jUserData>.inst.getGold())
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }

        MonoSingleton<jUserData>.inst.addGold(-1L * transformGold * times, true);
        MonoSingleton<jUserData>.inst.addMaterialCount(itemIndex, -1 * times * transformCost, false);
        MonoSingleton<jUserData>.inst.addMaterialCount(itemIndex + 1, times, false);

        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        MonoSingleton<jMainManager>.inst.upgradeBadgeManager.refreshUpgradeReq();

        object_AllButton.SetActive(false);
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer(itemIndex);
    }

    public void refreshMaterialCount()
    {
        int count = MonoSingleton<jUserData>.inst.getMaterialCount(itemIndex);
        label_count.text = count.ToString("N0");
    }
}
