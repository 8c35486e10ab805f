/*
 * Counts down to a video ad expiry in a UILabel shown as mm:ss. startTimer sets the duration and
 * finds the label on this object. FixedUpdate accumulates elapsed time and calls endTimer once the
 * remaining time drops below zero, which hides jEventManager's object_VideoBlind. On resume,
 * refreshTimer recomputes the remaining seconds from jTimeData's stored expiry, so time spent
 * paused is counted.
 */
using System;
using UnityEngine;

public class jVideoAdTimer : MonoBehaviour {
    private int totalTime;
    private int remainTime;
    private bool isCounting;
    private float elapsedTime;
    private UILabel label_Timer;

    void FixedUpdate()
    {
        if(isCounting == true) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            elapsedTime += Time.deltaTime;
            remainTime = totalTime - (int)elapsedTime;
            if(remainTime < 0) {
                endTimer();
            } else {
                // For example, 3725 seconds shows as 02:05; hours are dropped by the % 60.
                int second = remainTime % 60;
                int minute = (remainTime / 60) % 60;
                if (label_Timer != null)
                    label_Timer.text = minute.ToString("00") + ":" + second.ToString("00");
            }
        }
    }

	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
		}
		else
		{
            if (isCounting == true)
            {
                refreshTimer();
            }
		}
	}

    public void refreshTimer()
    {
        DateTime expireDateTime = MonoSingleton<jTimeData>.inst.getVideoAdTime();
        DateTime nowDateTime = System.DateTime.Now;
        if (expireDateTime.CompareTo(nowDateTime) > 0)
        {
            TimeSpan timeLeft = expireDateTime - nowDateTime;
            // elapsedTime is reset so that FixedUpdate counts down from the new total.
            totalTime = (int)timeLeft.TotalSeconds;
            elapsedTime = 0f;
        }
        else
        {
            endTimer();
        }
    }
    
    public void startTimer(double duration)
    {
        // The label is looked up once, on the first start.
        if (label_Timer == null)
            label_Timer = gameObject.GetComponent<UILabel>();
        
        totalTime = (int)duration;
        elapsedTime = 0f;
        Debug.Log(totalTime);
        isCounting = true;
    }

    private void endTimer()
    {
        isCounting = false;
        MonoSingleton<jEventManager>.inst.object_VideoBlind.SetActive(false);
    }
}
