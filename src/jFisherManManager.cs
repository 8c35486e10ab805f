/*
 * Holds the tuning values every fisherman reads (fishingSpeed, reward counts, animation speed) and
 * passes start, stop, fever and potion changes on to the fishermen. Normal fishermen count as
 * active when their index is below the user's fisherman level; special ones count as active when
 * the user's special flag at that index is set. The speed setters run before the fishermen are
 * told, so their rescheduled timers use the new values.
 */
using UnityEngine;
using System.Collections.Generic;

public class jFisherManManager : MonoBehaviour
{
	public GameObject[] fisherMan_Normal;
	public GameObject[] fisherMan_Special;

	public jFisherMan defaultFisherMan;

	public float fishingSpeed = 10.0f;
	public int fishingMaxCount = 1;
	public int fishingMinCount = 1;

	public int materialMaxCount = 1;
	public int materialMinCount = 1;

	public float animationSpeed = 1.0f;
	public float materialCount_Special = 1.0f;


	void Start ()
	{
		setFishingSpeed ();
		setFishingMaxCount ();

		// Ghost shop item 3 becomes a treasure multiplier: a value of 20 gives 1.2. Item 5 becomes
		// an additive material weight: a value of 2 gives 300.
		int ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue (3);
		jUserDefine.ghostShopItemValue_Treasure = (100 + ghostShopItemValue) / 100.0f;

		ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue (5);
		jUserDefine.ghostShopItemValue_Material = ghostShopItemValue * 150;
	}

	private void setFisherManLook(int index)
	{
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			fisherMan_Normal[i].GetComponent<jFisherMan>().setBasicCharacterLook(index);
		}
	}

	public void setFishingFever()
	{
		// Fever fixes fishingSpeed at 1 before the fishermen reschedule, so their auto-collect
		// delay becomes ratio_Speed seconds.
		fishingSpeed = 1;

		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			if(i < fisherManLevel)
			{
				fisherMan_Normal[i].GetComponent<jFisherMan>().setFishingFever();
			}
		}
		
		bool[] isSpecialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if(isSpecialFisherman[i])
			{
				fisherMan_Special[i].GetComponent<jFisherMan>().setFishingFever();
			}
		}
	}
	
	public void endFishingFever()
	{
		setFishingSpeed ();

		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			if(i < fisherManLevel)
			{
				fisherMan_Normal[i].GetComponent<jFisherMan>().endFishingFever();		
			}
		}
		
		bool[] isSpecialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if(isSpecialFisherman[i])
			{
				fisherMan_Special[i].GetComponent<jFisherMan>().endFishingFever();
			}
		}
	}

	/// <summary>
	/// The delay is 10 divided by the boat's fishingSpeed and then by effect_. For example, a boat
	/// value of 2 with the potion (effect 2) gives 2.5 seconds. Boat level 1 maps to list index 0,
	/// so the level must be at least 1.
	/// </summary>
	public void setFishingSpeed(float effect_ = 1.0f)
	{
		List<UpgradeData> upgradeDataList = jUpgradeDataManager.getUpgradeData_FishBoat ();
		float valueBoat = upgradeDataList [MonoSingleton<jUserData>.inst.getFishBoatLevel() - 1].fishingSpeed;

		fishingSpeed = 10.0f / valueBoat / effect_;
		Debug.Log ("낚시 속도: " + fishingSpeed);
	}

	public void setFishingMaxCount()
	{
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		int baitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();
		
		// Bait levels above 14 count twice. For example, level 16 gives 16 + 2 = 18.
		fishingMaxCount = baitLevel;
		if (baitLevel > 14) 
		{
			fishingMaxCount += (baitLevel-14);
		}

		// The larger of the fisherman level and NormalFisherMan_Count, minus 7. For example, if
		// that larger value is 12, the result is 5.
		materialMaxCount = 1 + Mathf.Max(fisherManLevel, jUserData.NormalFisherMan_Count) - 8;
		
		Debug.Log ("낚시 마리수: " + fishingMinCount + "~" + fishingMaxCount);
		
		int masterValue = MonoSingleton<jUserData>.inst.getMastersItemValue (3);
		Debug.Log ("대어부 마스터 : " + masterValue + "%증가");

		// A master value of 30 gives a 1.3 multiplier on special fishermen's material rewards.
		materialCount_Special = (100 + masterValue) / 100.0f;
	}

	public void startFishing()
	{
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			if(i < fisherManLevel)
			{
				fisherMan_Normal[i].GetComponent<jFisherMan>().startFishing();
			}
		}
		
		bool[] isSpecialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if(isSpecialFisherman[i])
			{
				fisherMan_Special[i].GetComponent<jFisherMan>().startFishing();
			}
		}
	}

	public void stopFishing()
	{
		// Stops every fisherman, active or not, so no timer is left running on any of them.
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			fisherMan_Normal[i].GetComponent<jFisherMan>().stopFishing();
		}
		
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			fisherMan_Special[i].GetComponent<jFisherMan>().stopFishing();
		}
	}

	public void refreshFisherMan()
	{
		// The look index is fisherman level minus 8, clamped to the range 0 to 8. For example,
		// level 5 gives 0, level 12 gives 4, and level 20 gives 8.
		setFisherManLook(Mathf.Max(0, Mathf.Min(8, (MonoSingleton<jUserData>.inst.getFisherManLevel() - 8))));
		
		
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			if(i < fisherManLevel)
			{
				fisherMan_Normal[i].SetActive(true);
			}
			else
			{
				fisherMan_Normal[i].SetActive(false);
				// Hidden normal fishermen are also stopped so their timers end.
				fisherMan_Normal[i].GetComponent<jFisherMan>().stopFishing();
			}
		}
		
		bool[] isSpecialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if(isSpecialFisherman[i])
			{
				fisherMan_Special[i].SetActive(true);
			}
			else
			{
				fisherMan_Special[i].SetActive(false);
			}
		}
	}


	public void setGreenPosionEffect(bool isEffected)
	{
		// The potion halves fishingSpeed and runs every animation clip of active fishermen at
		// 1.8×. animationSpeed stores that value for later queued Default clips.
		float animationEffect = 1.0f;
		if (isEffected) 
		{
			setFishingSpeed(2.0f);
			animationEffect = 1.8f;
			animationSpeed = 1.8f;
		} 
		else 
		{
			setFishingSpeed();
			animationSpeed = 1.0f;
		}

		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel ();
		for(int i = 0; i < fisherMan_Normal.Length; i++)
		{
			if(i < fisherManLevel)
			{
				if(isEffected)
				{
					fisherMan_Normal[i].GetComponent<jFisherMan>().setWithPosion();		
				}
				else
				{
					fisherMan_Normal[i].GetComponent<jFisherMan>().endWithPosion();		
				}
				
				Animation tempAnimation = fisherMan_Normal[i].GetComponent<Animation>();
				foreach (AnimationState state in tempAnimation)
				{
					state.speed = animationEffect;
				}
			}
		}

		bool[] isSpecialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if(isSpecialFisherman[i])
			{
				if(isEffected)
				{
					fisherMan_Special[i].GetComponent<jFisherMan>().setWithPosion();
				}
				else
				{
					fisherMan_Special[i].GetComponent<jFisherMan>().endWithPosion();					
				}
				
				Animation tempAnimation = fisherMan_Special[i].GetComponent<Animation>();
				foreach (AnimationState state in tempAnimation)
				{
					state.speed = animationEffect;
				}
			}
		}
	}
}
