/*
 * Represents one monster in the bowl. It wanders between random points using tweens and keeps its
 * own reward timer, whose start time ES2 saves under monsterKey. Once SeaMonster_RewardTime
 * seconds have passed, its gold button and the main berry mark appear. Collecting the reward saves
 * a new start time and starts the wait again.
 */
using UnityEngine;
using System;
		
public class jFishBowlMonster : MonoBehaviour {
	
	public	string		monsterKey;
	public	int			monsterIndex;
	public	UIButton	button_Gold;
	public	UIButton	button_Desc;
	public	UISprite	sprite_Monster;
	public	SeaMonsterData	monsterData;
	
	public 	GameObject	object_Reward;
	public	UILabel		label_Reward;
	
	/// <summary>
	/// Hides any reward pop-up left from before each time the object is enabled.
	/// </summary>
	private void	OnEnable()
	{
		object_Reward.SetActive(false);
	}
	public void		setMonsterData(SeaMonsterData data)
	{
		monsterData		= data;
		
		sprite_Monster.spriteName	= "monster" + monsterIndex;
		transform.localPosition		= new Vector3(UnityEngine.Random.Range(-320f, 320f), UnityEngine.Random.Range(-90f, 50f));

		// A saved start time carries the countdown across sessions: with a reward time of 300
		// seconds and 120 elapsed, the button appears after 180 more. With no saved time, the wait
		// starts now.
		if (ES2.Exists(monsterKey))
		{
			DateTime 	startTime	= DateTime.FromBinary(ES2.Load<long>(monsterKey));
			int			interval	= (int)((DateTime.Now - startTime).TotalSeconds);
			if (interval >= jUserData.SeaMonster_RewardTime)
			{
				showRewardButton();
			}
			else
			{
				Invoke("showRewardButton", jUserData.SeaMonster_RewardTime - interval);
			}
		}
		else
		{
			ES2.Save<long>(DateTime.Now.ToBinary(), monsterKey);
			Invoke("showRewardButton", jUserData.SeaMonster_RewardTime);
		}
	}

	/// <summary>
	/// On resume the pending Invoke is replaced by one recomputed from the saved start time, so
	/// time spent paused counts toward the reward.
	/// </summary>
	private void	OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			if (IsInvoking("showRewardButton"))
			{
				CancelInvoke("showRewardButton");
			}
			DateTime 	startTime	= DateTime.FromBinary(ES2.Load<long>(monsterKey));
			int			interval	= (int)((DateTime.Now - startTime).TotalSeconds);
			if (interval >= jUserData.SeaMonster_RewardTime)
			{
				showRewardButton();
			}
			else
			{
				Invoke("showRewardButton", jUserData.SeaMonster_RewardTime - interval);
			}
		}
	}
	public void		showRewardButton()
	{
		button_Gold.gameObject.SetActive(true);
		MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(true);
	}
	public void		hideRewardButton(long reward_)
	{
		button_Gold.gameObject.SetActive(false);
		label_Reward.text	= "+" + reward_.ToString("N0");
		object_Reward.SetActive(true);
		object_Reward.GetComponent<Animation>().Play();

		// Saving the collection time restarts the wait from now, both for this run and for the
		// next session.
		ES2.Save<long>(DateTime.Now.ToBinary(), monsterKey);

		Invoke("showRewardButton", jUserData.SeaMonster_RewardTime);
	}
	private void	Start()
	{
		setNewPosition();
	}
	private void	setNewPosition()
	{
		// Speed is fixed at 50 units per second, so a 200-unit move takes 4 seconds, and the next
		// move begins 0 to 3 seconds after arrival.
		Vector3		position		= new Vector3(UnityEngine.Random.Range(-320f, 320f), UnityEngine.Random.Range(-90f, 50f));
		float		distance		= Vector3.Distance(transform.localPosition, position);
		float		amountOfTime	= distance / 50f;
		TweenPosition.Begin (gameObject, amountOfTime, position);
		TweenRotation.Begin (gameObject, amountOfTime, Quaternion.identity);
		Invoke("setNewPosition", amountOfTime + UnityEngine.Random.Range(0f, 3f));
	}
	private void	LateUpdate()
	{
		// Monsters lower on screen get higher depth and draw in front: y = -90 gives 441 and y =
		// 50 gives 301. The gold button sits one depth above its own sprite.
		sprite_Monster.depth				= (int)(-1 * transform.localPosition.y) + 351;
		button_Gold.GetComponent<UISprite>().depth		= (int)(-1 * transform.localPosition.y) + 352;
	}
}
