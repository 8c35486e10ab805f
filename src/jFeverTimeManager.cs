/*
 * Runs a timed fever mode. startFeverTime speeds game time to 1.8, switches the music and fishing
 * mode, hides buttons and starts the showFeverTime coroutine. That coroutine counts down MaxTime
 * ticks and then calls closeFeverTime. While the mode runs, addCount adds catches to a total shown
 * in label_Count. closeFeverTime refreshes fishery data, restores the time scale, music and
 * buttons, clears jUserDefine.isFeverTime and destroys this object, so each instance serves a
 * single fever session.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jFeverTimeManager : MonoBehaviour
{
    public UILabel label_Timer;
    public UILabel label_Count;
    private int catchCount;
    private int MaxTime = 10;

    public void startFeverTime()
    {
        MonoSingleton<jAudioManager>.inst.playBgm("Fever");
        Time.timeScale = 1.8f;
        MonoSingleton<jMainManager>.inst.eventPlay();
        MonoSingleton<jMainManager>.inst.fisherManManager.setFishingFever();
        label_Timer.text = MaxTime.ToString();
        label_Count.text = "0";
        MonoSingleton<jMainManager>.inst.hideAllButtons();
        // Stopping by name before starting keeps only one countdown running if startFeverTime is
        // called again; this works only because the coroutine is started by the same string name.
        StopCoroutine("showFeverTime");
        StartCoroutine("showFeverTime");
        catchCount = 0;

        jUserDefine.isFeverTime = true;
    }

    public void addCount(int count)
    {
        catchCount += count;
        label_Count.text = catchCount.ToString("N0");
    }

    IEnumerator showFeverTime()
    {
        var i = 0;
        while(i < MaxTime) {
            label_Timer.text = (MaxTime - i).ToString();
            // WaitForSeconds uses scaled time, so waiting Time.timeScale seconds lasts about one
            // real second. At 1.8 that is 1.8 scaled seconds per tick, and the label counts down
            // in real seconds.
            yield return new WaitForSeconds(Time.timeScale);
            i++;
        }
        label_Timer.text = "0";
        // The 2 scaled seconds (about 1.1 real seconds at timeScale 1.8) keep the 0 on screen
        // before everything is restored.
        yield return new WaitForSeconds(2.0f);
        
        closeFeverTime();
    }

    public void closeFeverTime()
    {
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable(0);
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer(0);
        
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        MonoSingleton<jUserData>.inst.refreshFishQuest();
        MonoSingleton<jAudioManager>.inst.playBgm("Main");
        Time.timeScale = 1f;
        MonoSingleton<jMainManager>.inst.fisherManManager.endFishingFever();
        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jMainManager>.inst.showAllButtons();

        jUserDefine.isFeverTime = false;
        
        // Destroying the object also stops its coroutine, so a later fever needs a fresh instance.
        Destroy(gameObject);
    }
}
