/*
 * Tracks whether a skill button counts as visible: setTimer marks it visible and schedules
 * hideButton, replacing any pending hide.
 */
using UnityEngine;

public class jSkillButton : MonoBehaviour
{
	public int index;
	public bool isVisible;
	
	public GameObject sprite_Info;
	public float time_;

	void OnEnable()
	{
		sprite_Info.SetActive(false);
	}

	public void setTimer(float remainTime)
	{
		isVisible = true;

		time_ = remainTime;
		
		CancelInvoke("hideButton");
		Invoke("hideButton", remainTime);
	}
	
	void hideButton()
	{
		isVisible = false;
	}
}
