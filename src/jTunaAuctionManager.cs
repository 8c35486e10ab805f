/*
 * Runs one tuna auction popup. showTunaAuction rolls a gold payout from the player's highest fish
 * price, sizes the tuna sprite and the ruler from it, writes the payout text and shows the intro.
 * clickedButton_StartAuction switches to the auction view and schedules the ruler sound and the
 * chime. The close button either skips the running animation to its end state and closes 1.8 s
 * later, or closes at once. closeTunaAuction credits gold only if the auction view was shown, then
 * ends the event, counts quest and achievement progress and destroys the popup.
 */
using System;
using UnityEngine;

public class jTunaAuctionManager : MonoBehaviour
{
    public GameObject object_Intro;
    public GameObject object_TunaAuction;
    /// <summary>
    /// The final payout, fixed in showTunaAuction and credited only in closeTunaAuction.
    /// </summary>
    long currentPrice;
    public UI2DSprite sprite_Tuna;
    public TweenWidth tween_Ruler;
    public UILabel label_Ruler;
    public UILabel label_Gold;
    public GameObject object_White;

    public void showTunaAuction() {
        MonoSingleton<jMainManager>.inst.eventPlay();

        // 가격 설정
        currentPrice = MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice();
        // Multiplier odds out of 1000: ×40 30%, ×50 20%, ×60 15%, ×70 13%, ×80 10%, ×90 5%, ×100
        // 4%, ×150 3%.
        int rand = UnityEngine.Random.Range(0, 1000);

        // 일단 '40배'가 기준.
        if (rand < 300) {
            currentPrice *= 40;
        }
        else if (rand < 500) {
            currentPrice *= 50;
        }
        else if (rand < 650) {
            currentPrice *= 60;
        }
        else if (rand < 780) {
            currentPrice *= 70;
        }
        else if (rand < 880) {
            currentPrice *= 80;
        }
        else if (rand < 930) {
            currentPrice *= 90;
        }
        else if (rand < 970) {
            currentPrice *= 100;
        }
        else {
            currentPrice *= 150;
        }

        Debug.LogError("Tuna Price : " + currentPrice.ToString("N0"));
        int tabletValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(7);
        Debug.Log("참치, 보물상자 보상 : " + tabletValue + "%증가");
        // The same ghost-shop item 7 bonus as treasure-box gold, applied after the multiplier.
        currentPrice = (long)(currentPrice * (100 + tabletValue) / 100.0f);


        // 길이 설정
        int size = (int)(200.0f + 600.0f * (Mathf.Sqrt(Mathf.Sqrt(((float)currentPrice) / 8000000.0f)))) + UnityEngine.Random.Range(-10, 10);
        Debug.Log("참치 길이 : " + size + "cm");
        // The printed length grows with the fourth root of the price: 200 +
        // 600·(price/8,000,000)^¼ cm, plus an integer jitter of −10..9. Example: a price of
        // 500,000 gives 200 + 600·0.5 = 500 cm.
        label_Ruler.text = size + "cm";

        // The sprite width uses the same curve over 2,100,000,000, so the on-screen size grows far
        // more slowly than the printed length; 131,250,000 gold gives about 500 px.
        int sizePx = (int)(200.0f + 600.0f * (Mathf.Sqrt(Mathf.Sqrt(((float)currentPrice) / 2100000000.0f)))) + UnityEngine.Random.Range(-10, 10);
        sprite_Tuna.SetDimensions(sizePx, 0);
        // y is 5 minus half the tuna height, but never lower than −120.
        tween_Ruler.transform.localPosition = new Vector3(
            0.0f,
            Mathf.Max(-120.0f, 5.0f - (sprite_Tuna.height / 2.0f))
        );

        // The ruler tween grows to the sprite width, and ResetToBeginning rewinds it for the
        // auction view.
        tween_Ruler.to = sizePx;
        tween_Ruler.ResetToBeginning();

        if (MonoSingleton<jUIManager>.inst.isJapanese()) {
            label_Gold.text = currentPrice.ToString("N0") + "ゴールドをゲットしました。";
        }
        else {
            label_Gold.text = "You got [ffdf00]" + currentPrice.ToString("N0") + " Gold![-]";
        }

        object_Intro.SetActive(true);
        object_TunaAuction.SetActive(false);
        MonoSingleton<jAudioManager>.inst.playSfx("treasuretuna");
    }

    public void clickedButton_StartAuction() {
        object_Intro.SetActive(false);
        object_TunaAuction.SetActive(true);

        // The ruler sound is due 0.8 s in, and the chime 0.4 s before the auction clip ends.
        Invoke("playRuler", 0.8f);
        Invoke("playEventgold", object_TunaAuction.GetComponent<Animation>().clip.length - 0.4f);
    }

    void playRuler() {
        // Skipped if the skip path has already shown the white flash.
        if (!object_White.activeSelf) {
            MonoSingleton<jAudioManager>.inst.playSfx("tuna");
        }
    }

    void playEventgold() {
        MonoSingleton<jAudioManager>.inst.playSfx("eventgold");
    }

    public void ClickedButton_closeTunaAuction() {
        // If the animation is still running, the end state is set by hand: the tween is disabled
        // and the ruler width jumps to its target.
        if (object_TunaAuction.GetComponent<Animation>().isPlaying) {
            object_TunaAuction.GetComponent<Animation>().Stop();
           
            sprite_Tuna.gameObject.SetActive(true);
            sprite_Tuna.transform.localScale = Vector3.one;

            tween_Ruler.enabled = false;
            tween_Ruler.gameObject.SetActive(true);
            tween_Ruler.GetComponent<UISprite>().SetDimensions(tween_Ruler.to, tween_Ruler.GetComponent<UISprite>().height);
            label_Ruler.gameObject.SetActive(true);
            label_Gold.gameObject.SetActive(true);
            label_Gold.transform.localScale = Vector3.one;

            object_White.SetActive(true);
            object_White.GetComponent<TweenScale>().enabled = true;
            object_White.GetComponent<TweenRotation>().enabled = true;

            if (IsInvoking("playEventgold")) {
                CancelInvoke("playEventgold");
            }

            playEventgold();
            MonoSingleton<jAudioManager>.inst.stopSfx("tuna");
            Invoke("closeTunaAuction", 1.8f);
        }
        else {
            closeTunaAuction();
        }
    }

    void closeTunaAuction() {
        // Clears any pending close or ruler call and stops the tuna sound, since this method runs
        // both directly and through Invoke.
        if (IsInvoking("closeTunaAuction")) {
            CancelInvoke("closeTunaAuction");
        }

        if (IsInvoking("playRuler")) {
            CancelInvoke("playRuler");
        }

        if (MonoSingleton<jAudioManager>.inst.isPlaying("tuna")) {
            MonoSingleton<jAudioManager>.inst.stopSfx("tuna");
        }

        object_Intro.SetActive(false);

        // Gold is paid only if the auction view was reached; closing from the intro pays nothing
        // but still counts the quest and the achievement.
        if (object_TunaAuction.activeSelf) {
            object_TunaAuction.SetActive(false);
            MonoSingleton<jUserData>.inst.addGold(currentPrice, true);
        }

        MonoSingleton<jMainManager>.inst.eventEnd();
        // Quest progress is counted once an auction closes, as the achievement is.
        MonoSingleton<jQuestManager>.inst.completeQuest3(2);
        MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Tuna);
        Destroy(gameObject);
    }
}
