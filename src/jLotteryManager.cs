/*
 * Runs the sea-lottery screen. A landing panel offers the next unsold special fisherman for sale
 * and lets the player spend a lottery ticket; a 5x5 scratch board then asks the player to find
 * seven hidden cells in twelve tries. showLottery prepares the landing panel, and
 * clickedButton_UseLottery takes a ticket and calls initLottery to lay out the board. Each cell
 * click comes back through clickedItem_Success or clickedItem_Fail, and both go through
 * refreshLottery, which counts down tries and schedules gameSuccess or gameFail. After a win,
 * clickedButton_Gift rolls a prize into giftType_ and giftValue_, showLotteryResult displays it,
 * and clickedButton_Reward pays it out; a fisherman purchase instead reuses giftValue_ as the
 * fisherman number for the dialogue driven by specialFisherManMent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class jLotteryManager : MonoBehaviour
{
    /// <summary>
    /// Loaded on the first showLottery and then kept; indexed by currentFishermanIndex - 1 for
    /// name, title, desc and price.
    /// </summary>
    private List<SpecialFisherManData> Data_SpecialFisherMan; // 특수어부 대사 XML 리스트

    /// <summary>
    /// Dialogue lines for the current fisherman, reloaded each time a dialogue sequence starts;
    /// index_Ment is the next line to show.
    /// </summary>
    private List<SpecialFisherManMent> Ment_SpecialFisherMan;
    private int index_Ment;

    public GameObject[] prefab_SpecialCharacter;    // 특수어부 프리팹
    public Transform transform_SpecialCharacterParent; // 특수어부 부모 트랜스폼

    public GameObject object_Lottery;
    public GameObject object_CloseButton;
    public GameObject object_Lottery_Sub1;      // 초기화면

    public UILabel label_LotteryTitle;
    public UILabel label_LotteryCount;
    public GameObject object_LotteryPurchaseComingSoon;
    public GameObject object_Desc;
    public UILabel label_Desc;
    public UILabel label_LotteryPurchase;
    public UISprite sprite_LotteryPurchase;
    public UI2DSprite sprite_LotteryPurchaseBg;
    /// <summary>
    /// Backgrounds indexed by currentFishermanIndex - 1; slot 0 is also used for the sold-out
    /// state.
    /// </summary>
    public Sprite[] sprite_bg;

    public GameObject object_LotteryPurchase;   // 구매시에 표시
    public UILabel label_LotteryPurchaseName;
    public UILabel label_LotteryPurchaseTitle;
    public UILabel label_LotteryPurchaseDesc;
    public UILabel label_LotteryPurchaseJewel;

    public GameObject object_LotteryUse;

    public UILabel label_LotteryUse;

    public GameObject object_Lottery_Sub2;      // 복권긁기
    public GameObject object_Lottery_Matrix;    // 기본화면
    public GameObject object_Lottery_Success;   // 성공
    public GameObject object_Lottery_Fail;      // 실패
    public GameObject object_Lottery_Result;    // 결과

    public UILabel label_Chance;                // 기회 라벨
    public jLotteryExamItem[] examItem_Lottery; // 보여주는 물고기 아이템
    public jLotteryItem[] item_Lottery;         // 문제 발생할 물고기 아이템

    public UISprite sprite_Reward;
    public UILabel label_Reward;

    /// <summary>
    /// The board is 25 cells stored row by row at row * 5 + column. A value of 0 is empty, 1
    /// belongs to the first shown fish (a line of four) and 2 to the second (a line of three).
    /// </summary>
    private int[] item_Type = new int[5         // 한스점에 어떤 아이템인가
        * 5];

    int successCount1;      // 맞으면 +1 (최대 4회까지)
    int successCount2;      // 맞으면 +1 (최대 3회까지)
    int chanceCount = 12;   // 기회 회수

    /// <summary>
    /// Holds the pending prize, or after a fisherman purchase the fisherman number in giftValue_;
    /// showLottery resets both to none and 0.
    /// </summary>
    private jLotteryGiftButton.Gift_Type giftType_;
    private int giftValue_;

    /// <summary>
    /// 1-based number of the first special fisherman not yet sold, or 0 when all are sold; set by
    /// showLottery and read by the purchase handlers.
    /// </summary>
    private int currentFishermanIndex; // 판매해야할 귀족바다낚시어부

    /// <summary>
    /// Follows the root lottery object, so it turns false once closeLottery or
    /// purchaseSpecialCharacter hides that object.
    /// </summary>
    public bool isActive
    {
        get
        {
            return object_Lottery.activeSelf;
        }
    }

    /// <summary>
    /// Started from showLottery only while the shown-lottery flag is unset. It shows the rules
    /// popup, then the hint that the treasure lies in straight lines, each in Japanese or English.
    /// </summary>
    IEnumerator showLotteryInfo()
    {
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("海の宝くじは12回のチャンスで7つの宝物が見つかれば、成功です。\n成功した場合、黒真珠、宝石、ゴールドなど、さまざまな商品がゲットできます。"
                , jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0);
        }
        else
        {
            MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You can win the Sea Lotto by finding the treasure in 7 tries out of 12."
                + "\nIf you win, you will receive various prizes, such as special fishermen, jewels, gold, etc."
                , jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0);
        }

        // Spaces the two popups four seconds apart.
        yield return new WaitForSeconds(4.0f);

        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("宝物は、縦、横に平行な位置にだけあるので、慎重に探してみてください！",
                jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0);
        }
        else
        {
            MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("The treasure is located in vertically and horizontally juxtaposed positions only, so choose carefully!",
                jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0);
        }
    }

    public void showLottery()
    {
        // The flag is set before the coroutine starts, so the explanation appears on the first
        // opening and not on later ones.
        if (!MonoSingleton<jUserData>.inst.getShownLottery())        // 복권설명 표시
        {
            MonoSingleton<jUserData>.inst.setShownLottery(true);

            StartCoroutine("showLotteryInfo");
        }

        MonoSingleton<jAudioManager>.inst.playBgm("Lottery");       // 복권 BGM으로 전이
        MonoSingleton<jMainManager>.inst.eventPlay();

        // Parsed once, after which later openings reuse the cached list.
        if (Data_SpecialFisherMan == null)                          // 대사XML 파싱
        {
            Data_SpecialFisherMan = XmlParser.Read<SpecialFisherManData>(jUserDefine.localeCode + "/SpecialFisherManData", false, false);
        }

        object_CloseButton.SetActive(true);
        object_Lottery.SetActive(true);
        object_Lottery_Sub1.SetActive(true);
        object_Lottery_Sub2.SetActive(false);

        object_LotteryPurchase.SetActive(false);
        object_LotteryUse.SetActive(true);

        sprite_LotteryPurchase.gameObject.SetActive(true);

        // Clears the prize left from a previous round.
        giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_None;
        giftValue_ = 0;


        // Removes the character preview from the previous opening before a new preview is
        // instantiated below.
        if (transform_SpecialCharacterParent.childCount > 0)
        {
            for (int i = 0; i < transform_SpecialCharacterParent.childCount; i++)
                GameObject.Destroy(transform_SpecialCharacterParent.GetChild(i).gameObject);
        }

        // Finds the first unsold fisherman and stores its 1-based number; value stays 0 if every
        // flag is true. Example: flags true, true, false, ... give value 3, which selects
        // Data_SpecialFisherMan[2], sprite_bg[2] and prefab_SpecialCharacter[2].
        int value = 0;
        bool[] isSoldArray = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();

        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (isSoldArray[i] == false)
            {
                value = i + 1;
                break;
            }
        }

        currentFishermanIndex = value;

        if (currentFishermanIndex == 0)  // 판매가능한 귀족바다낚시어부가 더 이상 없는 경우
        {
            // Sold-out state: the buy button turns beige, its collider is disabled so it can't be
            // clicked, and the description is hidden.
            sprite_LotteryPurchaseBg.sprite2D = sprite_bg[0];
            if (MonoSingleton<jUIManager>.inst.isJapanese())
            {
                label_LotteryPurchase.text = "全ての購入完了";   // 모두 구매완료
            }
            else
            {
                label_LotteryPurchase.text = "Bought all.";
            }
            sprite_LotteryPurchase.spriteName = "btn_beige";
            sprite_LotteryPurchase.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            object_LotteryPurchaseComingSoon.SetActive(true);
            object_Desc.SetActive(false);
        }
        else
        {
            // Fisherman numbers are 1-based and the arrays are 0-based, hence the - 1 on every
            // lookup.
            sprite_LotteryPurchaseBg.sprite2D = sprite_bg[currentFishermanIndex - 1];
            if (MonoSingleton<jUIManager>.inst.isJapanese())
            {
                label_LotteryPurchase.text = Data_SpecialFisherMan[currentFishermanIndex - 1].name + "\n今すぐ購入";
            }
            else
            {
                label_LotteryPurchase.text = Data_SpecialFisherMan[currentFishermanIndex - 1].name + "\nBuy now";
            }
            sprite_LotteryPurchase.spriteName = "btn_blue";
            sprite_LotteryPurchase.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            object_LotteryPurchaseComingSoon.SetActive(false);
            object_Desc.SetActive(true);
            label_Desc.text = Data_SpecialFisherMan[currentFishermanIndex - 1].desc;


            // Preview copy of the fisherman on sale, parented under the preview transform at unit
            // scale; fisherman 5 is placed 32 units lower than the others.
            GameObject character = GameObject.Instantiate(prefab_SpecialCharacter[currentFishermanIndex - 1]);
            character.transform.parent = transform_SpecialCharacterParent;
            character.transform.localScale = Vector3.one;

            if (currentFishermanIndex == 5)
            {
                character.transform.localPosition = new Vector3(0, -32, 0);
            }
            else
            {
                character.transform.localPosition = Vector3.zero;
            }
            // The preview keeps only its visuals; the copy's jFisherMan component is removed.
            GameObject.Destroy(character.GetComponent<jFisherMan>());
        }

        label_LotteryCount.text = MonoSingleton<jUserData>.inst.getLottery().ToString();
    }

    /// <summary>
    /// Hides every lottery panel, drops the ad-finished handler, ends the event state that
    /// showLottery opened, and restores the main BGM. It is also the last step of
    /// clickedButton_Reward and clickedButton_GiveUp.
    /// </summary>
    public void closeLottery()
    {
        object_Lottery.SetActive(false);
        object_Lottery_Sub1.SetActive(false);
        object_Lottery_Sub2.SetActive(false);
        // Once unsubscribed, a later ad completion no longer runs videoAdFinished, which would
        // reactivate the board.
        BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;

        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        MonoSingleton<jAudioManager>.inst.playBgm("Main"); // BGM 원상복귀
    }

    /// <summary>
    /// Switches the landing panel to the detail view for currentFishermanIndex. It depends on that
    /// index being nonzero; in the sold-out state showLottery disables the buy button's collider.
    /// </summary>
    public void clickedButton_PurchaseSpecialCharacter()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        object_Desc.SetActive(false);
        sprite_LotteryPurchase.gameObject.SetActive(false);
        object_LotteryUse.SetActive(false);
        object_LotteryPurchase.SetActive(true);

        label_LotteryPurchaseName.text = Data_SpecialFisherMan[currentFishermanIndex - 1].name;
        label_LotteryPurchaseTitle.text = Data_SpecialFisherMan[currentFishermanIndex - 1].title;
        label_LotteryPurchaseDesc.text = Data_SpecialFisherMan[currentFishermanIndex - 1].desc;
        label_LotteryPurchaseJewel.text = Data_SpecialFisherMan[currentFishermanIndex - 1].price.ToString();
    }

    /// <summary>
    /// Compares jewels with the price, then asks for confirmation. The purchase itself happens in
    /// purchaseSpecialCharacter, which is passed as the popup's callback.
    /// </summary>
    public void clickedButton_PurchaseNow()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        int price = Data_SpecialFisherMan[currentFishermanIndex - 1].price;
        // Too few jewels: only the shortage sound plays, and no popup is shown.
        if (price > MonoSingleton<jUserData>.inst.getJewel())    // 구슬 부족시
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }

        string message = string.Empty;
        string fishermanName = MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(currentFishermanIndex);
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            message = string.Format("{0}を迎え入れますか？", fishermanName);
        }
        else
        {
            message = string.Format("Employ {0}?", fishermanName);
        }

        MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(message, 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseSpecialCharacter, string.Empty, null, string.Empty, "Cancel", "OK");
    }

    /// <summary>
    /// Confirmation callback. It spends price jewels, reports the fisherman's name, hides the
    /// lottery screen and starts that fisherman's introduction dialogue.
    /// </summary>
    private void purchaseSpecialCharacter(string param)
    {
        int price = Data_SpecialFisherMan[currentFishermanIndex - 1].price;
        MonoSingleton<jUserData>.inst.addJewel(-1 * price, true);                                            // 구슬소비
        FenrivikStats.sendRetention(MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(currentFishermanIndex));

        object_Lottery.SetActive(false);
        object_Lottery_Sub1.SetActive(false);
        object_Lottery_Sub2.SetActive(false);

        // From here on giftValue_ holds the fisherman number rather than a prize amount; it is
        // passed boxed to showSpecialFisherManMent.
        giftValue_ = currentFishermanIndex;

        showSpecialFisherManMent(giftValue_);
    }

    /// <summary>
    /// Reverses clickedButton_PurchaseSpecialCharacter, returning from the detail view to the
    /// landing view.
    /// </summary>
    public void clickedButton_PurchaseCancel()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        object_Desc.SetActive(true);
        sprite_LotteryPurchase.gameObject.SetActive(true);
        object_LotteryUse.SetActive(true);
        object_LotteryPurchase.SetActive(false);
    }
    /// <summary>
    /// Returns silently when no tickets are left. Otherwise it spends one ticket, shows the board
    /// in its grid view and builds a new puzzle.
    /// </summary>
    public void clickedButton_UseLottery()         // 복권 사용
    {
        if (MonoSingleton<jUserData>.inst.getLottery() <= 0)            // 복권 부족
        {
            return;
        }

        MonoSingleton<jAudioManager>.inst.playSfx("button");

        MonoSingleton<jUserData>.inst.addLottery(-1, true);

        object_Lottery_Sub1.SetActive(false);
        object_Lottery_Sub2.SetActive(true);
        object_Lottery_Matrix.SetActive(true);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        initLottery();
    }

    /// <summary>
    /// Hands off to the event manager's showEvent with id 4.
    /// </summary>
    public void clickedButton_PurchaseLottery()    // 복권 구매
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");
        MonoSingleton<jEventManager>.inst.showEvent(4);
    }

    /// <summary>
    /// Builds a fresh puzzle. It resets the tries, hit counts and board, picks two different fish
    /// types, places a line of four cells for the first and a line of three for the second, and
    /// then pushes the layout to the cell items.
    /// </summary>
    public void initLottery()
    {
        chanceCount = 12;
        successCount1 = 0;
        successCount2 = 0;
        for (int i = 0; i < item_Type.Length; i++) item_Type[i] = 0;

        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Chance.text = "残りのチャンス : " + chanceCount;
        }
        else
        {
            label_Chance.text = "Tries left : " + chanceCount;
        }

        // 문제를 생성
        int index1 = Random.Range(1, jUserData.Fish_Index_Max + 1);         // 물고기 타입
        // The integer Random.Range excludes its upper bound, so this is 1..5. In the horizontal
        // case it picks the row, and in the vertical case the column.
        int xIndex1 = Random.Range(1, 6);                                   // 물고기 가로번호 (1~5)
        // 보여주는 아이템 초기화
        examItem_Lottery[0].setExamItem(index1);
        // 비교하기 쉽도록 설정
        if (Random.Range(0, 2) == 0)                                        // 0이면 가로 네개
        {
            item_Type[(xIndex1 - 1) * 5 + 1] = 1;
            item_Type[(xIndex1 - 1) * 5 + 2] = 1;
            item_Type[(xIndex1 - 1) * 5 + 3] = 1;

            if (Random.Range(0, 2) == 0)
            {
                item_Type[(xIndex1 - 1) * 5] = 1;
            }
            else
            {
                item_Type[(xIndex1 - 1) * 5 + 4] = 1;
            }
        }
        else                                                                // 1이면 세로 네개
        {
            // Vertical four: in column c = xIndex1 - 1, rows 1..3 are always set, plus row 0 or 4.
            // Example: xIndex1 = 2 sets cells 6, 11 and 16, then 1 or 21.
            item_Type[5 + (xIndex1 - 1)] = 1;
            item_Type[10 + (xIndex1 - 1)] = 1;
            item_Type[15 + (xIndex1 - 1)] = 1;

            if (Random.Range(0, 2) == 0)
            {
                item_Type[(xIndex1 - 1)] = 1;
            }
            else
            {
                item_Type[20 + (xIndex1 - 1)] = 1;
            }
        }

        // 문제를 생성
        int index2 = Random.Range(1, jUserData.Fish_Index_Max + 1);         // 물고기 타입
        // Redraws until the second fish type differs from the first, so the two lines show
        // different fish.
        while (index1 == index2)
        {
            index2 = Random.Range(1, jUserData.Fish_Index_Max + 1);
        }

        // 보여주는 아이템 초기화
        examItem_Lottery[1].setExamItem(index2);
        // 비교하기 쉽도록 설정
        if (Random.Range(0, 2) == 0)                                        // 0이면 가로 세개
        {
            // Horizontal three: xIndex 1..3 is the middle column, so the run covers columns xIndex
            // - 1 to xIndex + 1 in row yIndex - 1. The draw repeats while any of those cells is
            // taken. A free spot always exists, since at least one full row is untouched by the
            // four-line.
            bool loop = true;

            while (loop)
            {
                int xIndex = Random.Range(1, 4);                            // 물고기 가로번호 (1 ~ 3)
                int yIndex = Random.Range(1, 6);                            // 물고기 세로번호 (1 ~ 5)

                // Only 0 and 1 are on the board at this point, so a sum above zero means at least
                // one of the three cells is taken.
                if (item_Type[(yIndex - 1) * 5 + xIndex - 1] + item_Type[(yIndex - 1) * 5 + xIndex] + item_Type[(yIndex - 1) * 5 + xIndex + 1] > 0)
                {
                    loop = true;
                }
                else
                {
                    loop = false;
                    item_Type[(yIndex - 1) * 5 + xIndex - 1] = 2;
                    item_Type[(yIndex - 1) * 5 + xIndex] = 2;
                    item_Type[(yIndex - 1) * 5 + xIndex + 1] = 2;
                }
            }
        }
        else                                                                // 1이면 세로 세개
        {
            // Vertical three: yIndex 1..3 is the top row of the run, covering rows yIndex - 1 to
            // yIndex + 1 in column xIndex - 1, and it is redrawn on overlap. Example: xIndex = 4,
            // yIndex = 2 sets cells 8, 13 and 18. At least one column is always free.
            bool loop = true;

            while (loop)
            {
                int xIndex = Random.Range(1, 6);                           // 물고기 가로번호 (1 ~ 5)
                int yIndex = Random.Range(1, 4);                           // 물고기 세로번호 (1 ~ 3)

                if (item_Type[(yIndex - 1) * 5 + xIndex - 1] + item_Type[(yIndex) * 5 + xIndex - 1] + item_Type[(yIndex + 1) * 5 + xIndex - 1] > 0)
                {
                    loop = true;
                }
                else
                {
                    loop = false;
                    item_Type[(yIndex - 1) * 5 + xIndex - 1] = 2;
                    item_Type[(yIndex) * 5 + xIndex - 1] = 2;
                    item_Type[(yIndex + 1) * 5 + xIndex - 1] = 2;
                }
            }
        }

        // Each cell gets its fish type and group number 0, 1 or 2, the same value stored in
        // item_Type. Group 0 cells get fish 0 and false.
        for (int i = 0; i < item_Lottery.Length; i++)
        {
            if (item_Type[i] == 0)
            {
                item_Lottery[i].setItem(0, 0, false);               // 제목 설정
            }
            else if (item_Type[i] == 1)
            {
                item_Lottery[i].setItem(index1, 1, true);           // 제목 설정
            }
            else
            {
                item_Lottery[i].setItem(index2, 2, true);           // 제목 설정
            }
        }
    }
    /// <summary>
    /// Shared bookkeeping after every cell click, hit or miss. It uses up one try, updates the
    /// label, calls setNoLast on each cell and checks the end conditions.
    /// </summary>
    private void refreshLottery()
    {
        chanceCount--;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Chance.text = "残りのチャンス : " + chanceCount;
        }
        else
        {
            label_Chance.text = "Tries left : " + chanceCount;
        }

        for (int i = 0; i < item_Lottery.Length; i++)
        {
            item_Lottery[i].setNoLast();
        }

        // There are 4 + 3 = 7 target cells. The win check comes first, so finding the seventh cell
        // on the last try still counts as success. Invoke calls methods by their string name, so
        // renaming gameSuccess or gameFail means these calls no longer reach them.
        if (successCount1 + successCount2 >= 7)
        {
            for (int i = 0; i < item_Lottery.Length; i++)
            {
                item_Lottery[i].setClickEnable(false);
            }

            Invoke("gameSuccess", 1.2f);
        }
        else if (chanceCount <= 0)
        {
            for (int i = 0; i < item_Lottery.Length; i++)
            {
                item_Lottery[i].setClickEnable(false);
            }

            Invoke("gameFail", 1.0f);
        }
    }

    /// <summary>
    /// Called with the group number, 1 or 2, of the cell that was hit. It calls minusStar on that
    /// group's example item, counts the hit, and plays the animation on every cell of the group
    /// once it is complete (4 for group 1, 3 for group 2). refreshLottery then charges the try.
    /// </summary>
    public void clickedItem_Success(int index)
    {
        examItem_Lottery[index - 1].minusStar();

        if (index == 1)
        {
            successCount1++;
            if (successCount1 == 4)
            {
                for (int i = 0; i < item_Lottery.Length; i++)
                {
                    if (item_Lottery[i].examIndex == 1)
                    {
                        item_Lottery[i].gameObject.GetComponent<Animation>().Play();
                    }
                }
            }
        }
        else if (index == 2)
        {
            successCount2++;
            if (successCount2 == 3)
            {
                for (int i = 0; i < item_Lottery.Length; i++)
                {
                    if (item_Lottery[i].examIndex == 2)
                    {
                        item_Lottery[i].gameObject.GetComponent<Animation>().Play();
                    }
                }
            }
        }

        refreshLottery();
    }

    /// <summary>
    /// Shows the success panel and hides the close button while the gift choice is pending.
    /// </summary>
    void gameSuccess()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("lottery_success");

        object_Lottery_Matrix.SetActive(false);
        object_Lottery_Success.SetActive(true);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        object_CloseButton.SetActive(false);
    }

    /// <summary>
    /// Rolls seed in 0..999 and walks cumulative thresholds, so each band's width out of 1000 is
    /// its chance. Examples: 0-19 (20 values) is 2%, 95-194 (100 values) is 10%, and 195-999 (805
    /// values) is 80.5%.
    /// </summary>
    public void clickedButton_Gift(jLotteryGiftButton button)
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        int seed = Random.Range(0, 1000);

        if (seed < 20)      // 황금 복권 2%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Lottery;
            giftValue_ = 2;
        }
        else if (seed < 35) // 흑진주 1.5%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_BlackPearl;
            giftValue_ = 3;
        }
        else if (seed < 50) // 진주 1.5%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Jewel;
            giftValue_ = 3;
        }
        else if (seed < 55) // 큰 진주 0.5%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Jewel;
            giftValue_ = 5;
        }
        else if (seed < 68) // 바다 소금 빨강 1.3%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Red;
            giftValue_ = 1;
        }
        else if (seed < 82) // 바다 소금 파랑 1.4%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Blue;
            giftValue_ = 1;
        }
        else if (seed < 95) // 바다 소금 초록 1.3%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Green;
            giftValue_ = 1;
        }
        else if (seed < 195) // 최고 물고기 가격 x80 골드 10%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Gold;
            // Gold scales with the current highest fish price. With a price of 100, this band
            // gives 8,000 and the last band gives 5,000.
            giftValue_ = MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * 80;
        }
        else    // 최고 물고기 가격 x50 골드 80.5%
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Gold;
            giftValue_ = MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * 50;
        }

        showLotteryResult();
    }

    /// <summary>
    /// Shows the result panel with the prize icon and amount; nothing is credited until
    /// clickedButton_Reward. "N0" formats with group separators and no decimals, e.g. 12500 becomes
    /// 12,500 in a culture that uses commas.
    /// </summary>
    void showLotteryResult()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("eventgold");

        object_Lottery_Matrix.SetActive(false);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(true);

        switch (giftType_)
        {
            case jLotteryGiftButton.Gift_Type.Gift_Type_Gold:
                sprite_Reward.spriteName = "p21_item_gold1";
                label_Reward.text = giftValue_.ToString("N0");
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Jewel:
                sprite_Reward.spriteName = "p21_item_jewel1";
                label_Reward.text = giftValue_.ToString("N0");
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Lottery:
                sprite_Reward.spriteName = "present_lotto_" + jUserDefine.localeCode;
                label_Reward.text = giftValue_.ToString("N0");
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_BlackPearl:
                sprite_Reward.spriteName = "present_blackpearl";
                label_Reward.text = giftValue_.ToString("N0");
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Red:
                sprite_Reward.spriteName = "present_red";
                label_Reward.text = giftValue_.ToString("N0");
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Blue:
                sprite_Reward.spriteName = "present_blue";
                label_Reward.text = giftValue_.ToString("N0");
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Green:
                sprite_Reward.spriteName = "present_green";
                label_Reward.text = giftValue_.ToString("N0");
                break;
        }
        sprite_Reward.MakePixelPerfect();
    }

    /// <summary>
    /// Credits the rolled prize and then closes the screen. Each salt prize adds one item of kind
    /// 1, 2 or 3 and refreshes the item bag count.
    /// </summary>
    public void clickedButton_Reward()
    {
        switch (giftType_)
        {
            case jLotteryGiftButton.Gift_Type.Gift_Type_Gold:
                MonoSingleton<jUserData>.inst.addGold(giftValue_, true);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Jewel:
                MonoSingleton<jUserData>.inst.addJewel(giftValue_, true);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Lottery:
                MonoSingleton<jUserData>.inst.addLottery(giftValue_, true);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_BlackPearl:
                MonoSingleton<jUserData>.inst.addBlackPearl(giftValue_);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Red:
                MonoSingleton<jUserData>.inst.addPosion(1, 1);
                MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Blue:
                MonoSingleton<jUserData>.inst.addPosion(2, 1);
                MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Green:
                MonoSingleton<jUserData>.inst.addPosion(3, 1);
                MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
                break;
        }

        closeLottery();
    }

    /// <summary>
    /// Starts a fisherman's introduction dialogue for index. Unlike showSpecialFisherManMent it
    /// does not call setSpecialFisherman_New. The dialogue file path ends with the fisherman
    /// number.
    /// </summary>
    public void showSpecialFisherManMent_Event(int index)
    {
        MonoSingleton<jAudioManager>.inst.playBgm("SpecialFisherman");

        MonoSingleton<jMainManager>.inst.eventPlay();
        giftValue_ = index;

        Ment_SpecialFisherMan = XmlParser.Read<SpecialFisherManMent>(jUserDefine.localeCode + "/SpecialFisherManMent/SpecialFisherManMent" + giftValue_, false, false);
        index_Ment = 0;
        specialFisherManMent(string.Empty);
    }

    /// <summary>
    /// Entry point after a purchase: it marks that fisherman as new, loads its dialogue lines and
    /// shows the first one.
    /// </summary>
    public void showSpecialFisherManMent(object obj)
    {
        MonoSingleton<jAudioManager>.inst.playBgm("SpecialFisherman");
        MonoSingleton<jMainManager>.inst.eventPlay();

        if (obj != null)
        {
            // obj must be a boxed int, since any other type makes this cast throw; with null, the
            // current giftValue_ is kept.
            giftValue_ = (int)obj;
        }
        MonoSingleton<jUserData>.inst.setSpecialFisherman_New(giftValue_);                      // new 추가
        Ment_SpecialFisherMan = XmlParser.Read<SpecialFisherManMent>(jUserDefine.localeCode + "/SpecialFisherManMent/SpecialFisherManMent" + giftValue_, false, false);
        index_Ment = 0;
        specialFisherManMent(string.Empty);
    }

    /// <summary>
    /// Next-button callback that shows line index_Ment and then advances it. Once every line has
    /// been shown, or the list is empty, it shows the closing line naming the fisherman, with an OK
    /// button that leads to hideSpecialFisherManMent.
    /// </summary>
    void specialFisherManMent(object obj)
    {
        // 마지막
        if (Ment_SpecialFisherMan.Count <= index_Ment)
        {
            MonoSingleton<jMainManager>.inst.showShadowBox();   // 리워드출력후

            if (MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(giftValue_) + "を追加しました。", true);
            }
            else
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(giftValue_) + " was your colleague.", true);
            }

            MonoSingleton<jDialogueManager>.inst.hideNameBox();
            MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, hideSpecialFisherManMent, 1, 0);

            return;
        }

        // 진행
        MonoSingleton<jMainManager>.inst.showShadowBox();   // 리워드출력후

        MonoSingleton<jDialogueManager>.inst.showDialogue(Ment_SpecialFisherMan[index_Ment].name, Ment_SpecialFisherMan[index_Ment].ment, true);

        // Type 0 shows the captain portrait and type 1 shows a fisherman portrait chosen by
        // character_Index; other values make no portrait call.
        if (Ment_SpecialFisherMan[index_Ment].character_Type == 0)      // 캐릭터 출력
        {
            MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0, 0, "Character_TalkBasic_Default");
        }
        else if (Ment_SpecialFisherMan[index_Ment].character_Type == 1)
        {
            MonoSingleton<jDialogueManager>.inst.showMainCharacter_Fisherman(Ment_SpecialFisherMan[index_Ment].character_Index, 0, 0);
        }

        MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton_Next(specialFisherManMent, 0.1f);

        // The increment comes after the next button is registered, and that button calls back here
        // for the following line.
        index_Ment++;
    }

    /// <summary>
    /// Closes the dialogue and shadow box, refreshes the fishermen on the main screen, ends the
    /// event state and restores the main BGM.
    /// </summary>
    void hideSpecialFisherManMent(object obj)
    {
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        MonoSingleton<jMainManager>.inst.hideShadowBox();    // 리워드 출력후에

        MonoSingleton<jMainManager>.inst.refreshFisherMan(true);

        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jAudioManager>.inst.playBgm("Main"); // BGM 원상복귀
    }


    /// <summary>
    /// A miss costs one try and goes through the same end checks as a hit.
    /// </summary>
    public void clickedItem_Fail()
    {
        refreshLottery();
    }

    /// <summary>
    /// Shows the fail panel; unlike gameSuccess, it leaves the close button as it is.
    /// </summary>
    void gameFail()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("lottery_fail");

        object_Lottery_Matrix.SetActive(false);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(true);
        object_Lottery_Result.SetActive(false);
    }

    /// <summary>
    /// Runs when a video ad completes. It unsubscribes itself first, so it runs once per
    /// subscription, then sets 5 more tries and reopens the board. Only unopened cells are
    /// re-enabled, and the hit counts are kept, so the player resumes with the cells already found.
    /// </summary>
    void videoAdFinished()
    {
        BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;

        chanceCount = 5;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Chance.text = "残りのチャンス : " + chanceCount;
        }
        else
        {
            label_Chance.text = "Tries left : " + chanceCount;
        }

        object_Lottery_Matrix.SetActive(true);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        for (int i = 0; i < item_Lottery.Length; i++)
        {
            item_Lottery[i].setNoLast();
            if (!item_Lottery[i].isOpened)
            {
                item_Lottery[i].setClickEnable(true);
            }
        }
    }

    /// <summary>
    /// Removes videoAdFinished before adding it, so it is never subscribed twice, then starts that
    /// video. Separately it shows a Unity Ads video whose callback applies the same 5-try resume.
    /// </summary>
    public void clickedButton_TryAgain_Ad()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;
        BecomeVideoAds.BecomeVideoAdsFinished += videoAdFinished;
        BecomeVideoAds.Instance.showVideo();


        ShowOptions options = new ShowOptions();

        options.resultCallback = result =>
        {
            Debug.Log(result.ToString());

            // Other results leave the fail panel in place.
            if (result == ShowResult.Finished)      // 다시 할 기회 제공
            {
                chanceCount = 5;
                if (MonoSingleton<jUIManager>.inst.isJapanese())
                {
                    label_Chance.text = "残りのチャンス : " + chanceCount;
                }
                else
                {
                    label_Chance.text = "Tries left : " + chanceCount;
                }

                object_Lottery_Matrix.SetActive(true);
                object_Lottery_Success.SetActive(false);
                object_Lottery_Fail.SetActive(false);
                object_Lottery_Result.SetActive(false);

                for (int i = 0; i < item_Lottery.Length; i++)
                {
                    item_Lottery[i].setNoLast();
                    if (!item_Lottery[i].isOpened)
                    {
                        item_Lottery[i].setClickEnable(true);
                    }
                }
            }
        };

        Advertisement.Show(null, options);
    }

    /// <summary>
    /// Paid resume: it needs at least one jewel, spends exactly one, and applies the same 5-try
    /// continuation as the ad paths.
    /// </summary>
    public void clickedButton_TryAgain_Jewel()
    {
        if (MonoSingleton<jUserData>.inst.getJewel() < 1)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");  // 진주가 충분하지 않습니다.
            return;
        }

        MonoSingleton<jAudioManager>.inst.playSfx("button");


        FenrivikStats.sendRetention("복권뽑기 재시도");
        MonoSingleton<jUserData>.inst.addJewel(-1, true);

        chanceCount = 5;
        if (MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Chance.text = "残りのチャンス : " + chanceCount;
        }
        else
        {
            label_Chance.text = "Tries left : " + chanceCount;
        }

        object_Lottery_Matrix.SetActive(true);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        for (int i = 0; i < item_Lottery.Length; i++)
        {
            item_Lottery[i].setNoLast();
            if (!item_Lottery[i].isOpened)
            {
                item_Lottery[i].setClickEnable(true);
            }
        }
    }

    /// <summary>
    /// Leaves without a prize through the same shutdown as the reward path.
    /// </summary>
    public void clickedButton_GiveUp()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("button");

        closeLottery();
    }
}
