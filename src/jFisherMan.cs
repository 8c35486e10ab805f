/*
 * Runs one fisherman's fishing loop: it waits a random time, shows a catch bubble, and then
 * collects it either when the player clicks or when a timer fires. startFishing and stopFishing
 * move the state between Waiting and Fishing and start or cancel that loop. Each bubble's item is
 * rolled in showBubble, kept in bubbleItemType and bubbleItemIndex, and paid into user data by
 * clickedButton_Bubble. After collecting, clickedButton_Bubble schedules the next bubble, so the
 * loop keeps itself going. Pending Unity Invoke calls on "showBubble" and "clickedButton_Bubble"
 * are the only timers, and the potion and fever methods reschedule them in place.
 */
using UnityEngine;

public class jFisherMan : MonoBehaviour
{
	/// <summary>
	/// Special1 to Special5 get fixed random reward ranges in clickedButton_Bubble. Captain only
	/// changes the head sprites, and every other type uses the manager's counts.
	/// </summary>
	public enum FisherMan_Type
	{
		FisherMan_Type_Normal,
		FisherMan_Type_Captain,
		FisherMan_Type_Special1,
		FisherMan_Type_Special2,
		FisherMan_Type_Special3,
		FisherMan_Type_Special4,
		FisherMan_Type_Special5
	};

	public enum FisherMan_State
	{
		FisherMan_State_Waiting,
		FisherMan_State_Fishing
	};

	public enum Item_Type
	{
		Item_Type_None,
		Item_Type_NormalFish,
		Item_Type_Tuna,
		Item_Type_Material,
		Item_Type_Treasure,
		Item_Type_SpecialFish
	};

	/// <summary>
	/// The x and y values are the shortest and longest random wait, in seconds, before the next
	/// bubble. Potion and fever shrink the range, and endWithPosion or endFishingFever put back the
	/// 1 to 5 second default.
	/// </summary>
	private Vector2 fishingDelayRange = new Vector2 (1.0f, 5.0f);

	public FisherMan_Type fisherManType;
	public FisherMan_State fisherManState;

	public string AnimationPrefix = string.Empty;

	// UI
	public GameObject object_Bubble;
	public UISprite sprite_BubbleItem;
	public GameObject object_Reward;
	public UISprite sprite_Reward;
	public UILabel label_Reward;
	public GameObject object_Reward2;
	public UISprite sprite_Reward2;
	public UILabel label_Reward2;
	/// <summary>
	/// The item rolled for the bubble now on screen. It is read again when that bubble is
	/// collected, so it must not change while the bubble is pending.
	/// </summary>
	private Item_Type bubbleItemType;
	private int bubbleItemIndex;

	public UISprite sprite_Body;
	public UISprite sprite_Head;
	public UISprite sprite_Acc;
	public UISprite sprite_Face1;
	public UISprite sprite_Face2;

	public UISprite sprite_Hand1;
	public UISprite sprite_Hand2;

	public bool isAdCharacter = false;

	/// <summary>
	/// The reward amount that showBubbleWith sets for the tutorial bubble. Only the tutorial branch
	/// of clickedButton_Bubble pays it out.
	/// </summary>
	private int tutorialCount = 0;

	/// <summary>
	/// Builds each sprite name from the look index. For example, index 3 gives "fm3_body" and
	/// "fm3_head", or "fm3_head_s" plus an "fm3_head_ss" accessory for a Captain. MakePixelPerfect
	/// then resizes each listed sprite to its new image.
	/// </summary>
	public void setBasicCharacterLook(int index)
	{
		if (fisherManType == FisherMan_Type.FisherMan_Type_Captain) {
			sprite_Head.spriteName = "fm" + index + "_head_s";
			sprite_Acc.spriteName = "fm" + index + "_head_ss";
		} else {
			sprite_Head.spriteName = "fm" + index + "_head";
		}
		
		sprite_Body.spriteName = "fm" + index + "_body";
		
		sprite_Face1.spriteName = "fm" + index + "_face2";
		sprite_Face2.spriteName = "fm" + index + "_face1";
		sprite_Hand1.spriteName = "fm" + index + "_fishing";
		sprite_Hand2.spriteName = "fm" + index + "_netting";

		sprite_Body.MakePixelPerfect ();
		sprite_Head.MakePixelPerfect ();
		sprite_Face1.MakePixelPerfect ();
		sprite_Face2.MakePixelPerfect ();
		sprite_Hand1.MakePixelPerfect ();
		sprite_Hand2.MakePixelPerfect ();
	}

	void Start ()
	{
	}

	/// <summary>
	/// Shortens the bubble wait to 0.5 to 2.5 seconds and restarts any pending timers so they take
	/// the faster values at once. The manager changes fishingSpeed before it calls this, so the
	/// restarted auto-collect delay already uses the potion speed.
	/// </summary>
	public void setWithPosion()
	{
		fishingDelayRange = new Vector2 (0.5f, 2.5f);
		if (IsInvoking ("showBubble")) 
		{
			CancelInvoke("showBubble");
			Invoke ("showBubble", Random.Range (fishingDelayRange.x, fishingDelayRange.y));
		}
		
		// Tuna and treasure keep their fixed 5 second window, so only ordinary catches get a
		// shorter auto-collect delay.
		if (IsInvoking ("clickedButton_Bubble") && bubbleItemType != Item_Type.Item_Type_Tuna && bubbleItemType != Item_Type.Item_Type_Treasure) 
		{
			CancelInvoke("clickedButton_Bubble");
			Invoke ("clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed * ratio_Speed);
		}
	}

	public void endWithPosion()
	{
		fishingDelayRange = new Vector2 (1.0f, 5.0f);
	}

	public void setFishingFever()
	{
		fishingDelayRange = new Vector2 (0.1f, 0.5f);
		if (IsInvoking ("showBubble")) 
		{
			CancelInvoke("showBubble");
			Invoke ("showBubble", Random.Range (fishingDelayRange.x, fishingDelayRange.y));
		}

		if (IsInvoking ("clickedButton_Bubble") && bubbleItemType != Item_Type.Item_Type_Tuna && bubbleItemType != Item_Type.Item_Type_Treasure) 
		{
			CancelInvoke("clickedButton_Bubble");
			Invoke ("clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed * ratio_Speed);
		}
	}

	public void endFishingFever()
	{
		fishingDelayRange = new Vector2 (1.0f, 5.0f);
	}

	/// <summary>
	/// Only acts from Waiting, so a second call cannot start a second loop. Ad characters show
	/// their bubble at once; all others wait a random delay first.
	/// </summary>
	public void startFishing()
	{
		if (fisherManState == FisherMan_State.FisherMan_State_Waiting) 
		{
			fisherManState = FisherMan_State.FisherMan_State_Fishing;
			if(isAdCharacter)
			{
				showBubble();
			}
			else
			{
				showBubble_Delayed ();
			}
		}
	}

	/// <summary>
	/// The bubble is hidden even when already waiting. Cancelling both timers stops a bubble from
	/// appearing, or a catch from being paid, after fishing stops.
	/// </summary>
	public void stopFishing()
	{
		hideBubble ();
		if (fisherManState == FisherMan_State.FisherMan_State_Fishing) 
		{
			fisherManState = FisherMan_State.FisherMan_State_Waiting;
			if (IsInvoking ("showBubble")) 
			{
				CancelInvoke("showBubble");
			}

			if (IsInvoking ("clickedButton_Bubble")) 
			{
				CancelInvoke("clickedButton_Bubble");
			}
		}
	}

	private void showBubble_Delayed()
	{
		// Skips the call if a showBubble is already pending, so two bubbles are never queued at
		// once.
		if (!IsInvoking ("showBubble")) 
		{
			Invoke ("showBubble", Random.Range (fishingDelayRange.x, fishingDelayRange.y));
		}
	}
	
	/// <summary>
	/// Weights out of ratio_max (100000). Tuna, treasure and special fish are scaled by the
	/// treasure multiplier; the material weight also gets the additive bonus.
	/// </summary>
	private int ratio_tuna = 130;
	private int ratio_treasure = 120;
	private int ratio_specialfish = 5;
	private int ratio_material = 15000;
	private int ratio_max = 100000;
	
	/// <summary>
	/// Multiplier on this fisherman's auto-collect delay, which is fishingSpeed * ratio_Speed
	/// seconds.
	/// </summary>
	public float ratio_Speed = 1.0f;

	/// <summary>
	/// Rolls one number in [0, 100000) and walks cumulative thresholds to pick the item. With a
	/// treasure multiplier of 1.0 and no material bonus: below 130 is tuna, below 250 treasure,
	/// below 255 special fish, below 15255 material, and anything else a normal fish.
	/// </summary>
	private void showBubble()
	{
		int randomVal = 0;
		if(jUserDefine.isFeverTime)
		{
			// During fever the roll starts at the special fish threshold, so tuna, treasure and
			// special fish cannot come up.
			randomVal = Random.Range( (int)((ratio_tuna + ratio_treasure + ratio_specialfish) * jUserDefine.ghostShopItemValue_Treasure), ratio_max );
		}
		else
		{
			randomVal = Random.Range(0, ratio_max);
		}
		
		if(randomVal < (int)(ratio_tuna * jUserDefine.ghostShopItemValue_Treasure))
		{
			bubbleItemType = Item_Type.Item_Type_Tuna;
			bubbleItemIndex = 22;
			sprite_BubbleItem.spriteName = "fish22";
			object_Bubble.GetComponent<UISprite>().color = new Color(1, 1, 0.5f);
		}
		else if(randomVal < (int)((ratio_tuna + ratio_treasure) * jUserDefine.ghostShopItemValue_Treasure))
		{
			bubbleItemType = Item_Type.Item_Type_Treasure;
			sprite_BubbleItem.spriteName = "treasure";
			object_Bubble.GetComponent<UISprite>().color = new Color(1, 1, 0.5f);
		}
		else if(randomVal < (int)((ratio_tuna + ratio_treasure + ratio_specialfish) * jUserDefine.ghostShopItemValue_Treasure))
		{
			bubbleItemType = Item_Type.Item_Type_SpecialFish;
			// Random.Range with int bounds excludes the upper one, so the index is 23, 24 or 25.
			bubbleItemIndex = 22 + Random.Range(1, 4);
			sprite_BubbleItem.spriteName = "fish" + bubbleItemIndex;
			object_Bubble.GetComponent<UISprite>().color = new Color(1, 0.5f, 0.5f);
		}
		else if(randomVal < (int)((ratio_tuna + ratio_treasure + ratio_specialfish) * jUserDefine.ghostShopItemValue_Treasure) 
		   										+ ratio_material + jUserDefine.ghostShopItemValue_Material)
		{
			
			bubbleItemType = Item_Type.Item_Type_Material;
			int materialRandomVal = Random.Range(0, ratio_max);
			bubbleItemIndex = 1;
			// The second roll chooses the material tier. For example, 20000 falls in the "< 23000"
			// band and gives material3. Any value of 37861 or more leaves the default index 1, and
			// only the value 37860 gives index 13.
			if(materialRandomVal < 15000)
			{
				bubbleItemIndex = 2;
			}
			else if(materialRandomVal < 23000)
			{
				bubbleItemIndex = 3;
			}
			else if(materialRandomVal < 29000)
			{
				bubbleItemIndex = 4;
			}
			else if(materialRandomVal < 34000)
			{
				bubbleItemIndex = 5;
			}
			else if(materialRandomVal < 36000)
			{
				bubbleItemIndex = 6;
			}
			else if(materialRandomVal < 37000)
			{
				bubbleItemIndex = 7;
			}
			else if(materialRandomVal < 37500)
			{
				bubbleItemIndex = 8;
			}
			else if(materialRandomVal < 37700)
			{
				bubbleItemIndex = 9;
			}
			else if(materialRandomVal < 37800)
			{
				bubbleItemIndex = 10;
			}
			else if(materialRandomVal < 37850)
			{
				bubbleItemIndex = 11;
			}
			else if(materialRandomVal < 37860)
			{
				bubbleItemIndex = 12;
			}
			else if(materialRandomVal < 37861)
			{
				bubbleItemIndex = 13;
			}
			
			sprite_BubbleItem.spriteName = "material" + bubbleItemIndex;
			object_Bubble.GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			bubbleItemType = Item_Type.Item_Type_NormalFish;
			
			int maxFishIndex = MonoSingleton<jUserData>.inst.getFishNetLevel();
			// Picks from 1 up to net level + 3, capped at Fish_Index_Max. For example, net level 2
			// gives fish 1 to 5.
			bubbleItemIndex = Mathf.Min( Random.Range(1, maxFishIndex + 4), jUserData.Fish_Index_Max );
			
			sprite_BubbleItem.spriteName = "fish" + bubbleItemIndex;
			object_Bubble.GetComponent<UISprite>().color = Color.white;
		}

		object_Bubble.SetActive (true);
		// A pending call to clickedButton_Bubble is the auto-collect timer. Tuna and treasure
		// allow 5 seconds; other items use the fishing speed.
		if (bubbleItemType == Item_Type.Item_Type_Tuna || bubbleItemType == Item_Type.Item_Type_Treasure) 
		{
			MonoSingleton<jAudioManager>.inst.playSfx("catch");
			Invoke ("clickedButton_Bubble", 5.0f);
		}
		else
		{
			Invoke ("clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed * ratio_Speed);
		}

	}

	private void hideBubble()
	{
		object_Bubble.SetActive (false);
	}

	void showEvent2()
	{
		MonoSingleton<jEventManager>.inst.showEvent (2);
	}

	/// <summary>
	/// Reached both from a player click and from the Invoke timer set in showBubble. Whether a
	/// "clickedButton_Bubble" call is still pending tells the rare-item branches which caller this
	/// is.
	/// </summary>
	public void clickedButton_Bubble()
	{
		// The tutorial pays tutorialCount for the preset bubble and returns early. That return
		// skips the hide-and-reschedule step at the end, so no new bubble follows.
		if(MonoSingleton<jTutorialManager>.inst.isTutorial)
		{
			if(!jUserDefine.isPlayingEvent)
				MonoSingleton<jAudioManager>.inst.playSfx("bubble");
			
			label_Reward.text = "+" + tutorialCount;

			hideBubble();
			GetComponent<Animation>().Play(AnimationPrefix + "Taltal");
			GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default");
			
			if(bubbleItemType == Item_Type.Item_Type_NormalFish)
			{
				sprite_Reward.spriteName = "fish" + bubbleItemIndex;
				MonoSingleton<jUserData>.inst.addFishCount(bubbleItemIndex, tutorialCount);
				
				MonoSingleton<jTutorialManager>.inst.step1_clear();
			}
			else if(bubbleItemType == Item_Type.Item_Type_Material)
			{
				sprite_Reward.spriteName = "material" + bubbleItemIndex;
				MonoSingleton<jUserData>.inst.addMaterialCount(bubbleItemIndex, tutorialCount, true);
				
				MonoSingleton<jTutorialManager>.inst.step2_clear();
			}
			
			return;
		}
		
		if(jUserDefine.showTutorial)
		{
			// Outside the tutorial, the third collected bubble shows the gold turtle once and then
			// turns off the check.
			jUserDefine.checkFishCount++;
			if(jUserDefine.checkFishCount == 3)
			{
				MonoSingleton<jMainManager>.inst.showGoldTurtle(1);
				jUserDefine.showTutorial = false;
			}
		}
		
		switch(bubbleItemType)
		{
			case Item_Type.Item_Type_Tuna :
			{
				// A pending timer means the player clicked within the 5 second window, so the
				// auction opens. Otherwise the timer itself fired, and a Miss animation plays.
				if (IsInvoking ("clickedButton_Bubble"))
				{
					CancelInvoke("clickedButton_Bubble");
					MonoSingleton<jMainManager>.inst.showTunaAuction();
					
					if(!jUserDefine.isPlayingEvent)
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
				}
				else
				{
					GetComponent<Animation>().Play(AnimationPrefix + "Miss");
					GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				}
				
				break;
			}
			case Item_Type.Item_Type_Treasure :
			{
				if (IsInvoking ("clickedButton_Bubble"))
				{
					CancelInvoke("clickedButton_Bubble");
					MonoSingleton<jMainManager>.inst.showTreasure(jTreasureManager.TreasureMode.TreasureMode_TreasureBox, 0);
					
					if(!jUserDefine.isPlayingEvent)
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
				}
				else
				{
					GetComponent<Animation>().Play(AnimationPrefix + "Miss");
					GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				}
				break;
			}
			
			case Item_Type.Item_Type_NormalFish :
			case Item_Type.Item_Type_Material :
			case Item_Type.Item_Type_SpecialFish :
			{
				// The catch cap is tripled while item 4 is in use. Fever ignores the cap
				// completely.
				int catchMaxCount = MonoSingleton<jUserData>.inst.getMaxCatchCount();
				if(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(4))
				{
					catchMaxCount *= 3;
				}
				
				int catchCount = MonoSingleton<jUserData>.inst.getCatchCount();

				bool isDouble = false;
				if(!jUserDefine.isFeverTime && catchMaxCount <= catchCount)
				{
					// When full, a click only bounces the fishery and leaves the bubble up. A
					// timed call schedules itself again, so the bubble waits until there is room
					// again.
					if (IsInvoking ("clickedButton_Bubble"))
					{
						MonoSingleton<jMainManager>.inst.playFisheryBounceAnimation(true);
					}
					else
					{
						Invoke("clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed * ratio_Speed);	
					}
					return;
				}
				else
				{
					if (IsInvoking ("clickedButton_Bubble"))
					{
						CancelInvoke("clickedButton_Bubble");
					}
				}
				
				if(bubbleItemType == Item_Type.Item_Type_NormalFish)
				{
					sprite_Reward.spriteName = "fish" + bubbleItemIndex;
					
					// Random.Range excludes its int upper bound. Special1 gives 2 to 20, and the
					// default gives fishingMinCount to fishingMaxCount inclusive.
					int rewardCount = 1;
					switch(fisherManType)
					{
						case FisherMan_Type.FisherMan_Type_Special1:
						{
							rewardCount = Random.Range(2, 21);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special2:
						{
							rewardCount = Random.Range(3, 31);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special3:
						{
							rewardCount = Random.Range(4, 41);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special4:
						{
							rewardCount = Random.Range(5, 51);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special5:
						{
							rewardCount = Random.Range(6, 61);
							break;
						}
						default:
						{
							rewardCount = Random.Range(MonoSingleton<jMainManager>.inst.fisherManManager.fishingMinCount, MonoSingleton<jMainManager>.inst.fisherManManager.fishingMaxCount + 1);
							break;
						}
					}
					
					label_Reward.text = "+" + rewardCount;
					
					// While item 1 is in use, the second label shows the single amount and the
					// stored amount is doubled. For example, +7 on both labels adds 14.
					if(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(1))
					{
						sprite_Reward2.spriteName = "fish" + bubbleItemIndex;
						label_Reward2.text = "+" + rewardCount;

						rewardCount *= 2;
						isDouble = true;
					}
					
					MonoSingleton<jUserData>.inst.addFishCount(bubbleItemIndex, rewardCount);
					
					if( jUserDefine.isFeverTime )
					{
						jFeverTimeManager feverTimeManager = FindObjectOfType(typeof(jFeverTimeManager)) as jFeverTimeManager;
						if(null != feverTimeManager)
						{
							feverTimeManager.addCount(rewardCount);
						}
					}

					if(!jUserDefine.isPlayingEvent)
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
				}
				else if(bubbleItemType == Item_Type.Item_Type_Material)
				{
					sprite_Reward.spriteName = "material" + bubbleItemIndex;
					
					int rewardCount = 1;
					switch(fisherManType)
					{
						case FisherMan_Type.FisherMan_Type_Special1:
						{
							rewardCount = 5;
							// The base count is scaled and rounded up. For example, 5 with a 1.1
							// multiplier gives 5.5, which becomes 6.
							rewardCount = Mathf.CeilToInt(rewardCount * MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special2:
						{
							rewardCount = 7;
							rewardCount = Mathf.CeilToInt(rewardCount * MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special3:
						{
							rewardCount = 9;
							rewardCount = Mathf.CeilToInt(rewardCount * MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special4:
						{
							rewardCount = 12;
							rewardCount = Mathf.CeilToInt(rewardCount * MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special);
							break;
						}
						case FisherMan_Type.FisherMan_Type_Special5:
						{
							rewardCount = 15;
							rewardCount = Mathf.CeilToInt(rewardCount * MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special);
							break;
						}
						default:
						{
							rewardCount = MonoSingleton<jMainManager>.inst.fisherManManager.materialMaxCount;
							break;
						}
					}
					
					label_Reward.text = "+" + rewardCount;
					
					if(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(2))
					{
						sprite_Reward2.spriteName = "material" + bubbleItemIndex;
						label_Reward2.text = "+" + rewardCount;
				
						rewardCount *= 2;
						isDouble = true;
					}
					
					MonoSingleton<jUserData>.inst.addMaterialCount(bubbleItemIndex, rewardCount, true);
					
					if( jUserDefine.isFeverTime )
					{
						jFeverTimeManager feverTimeManager = FindObjectOfType(typeof(jFeverTimeManager)) as jFeverTimeManager;
						if(null != feverTimeManager)
						{
							feverTimeManager.addCount(rewardCount);
						}
					}
					
					// Materials above index 4 trigger an immediate save of material data.
					if(bubbleItemIndex > 4)
					{
						jUserData_Material.saveMaterial();
					}

					if(!jUserDefine.isPlayingEvent)
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
				}
				else if(bubbleItemType == Item_Type.Item_Type_SpecialFish)
				{
					sprite_Reward.spriteName = "fish" + bubbleItemIndex;
					label_Reward.text = "+1";
					
					// Special fish always give exactly one and are saved at once.
					MonoSingleton<jUserData>.inst.addFishCount(bubbleItemIndex, 1);
					jUserData_Fish.saveFish();
					
					if( jUserDefine.isFeverTime )
					{
						jFeverTimeManager feverTimeManager = FindObjectOfType(typeof(jFeverTimeManager)) as jFeverTimeManager;
						if(null != feverTimeManager)
						{
							feverTimeManager.addCount(1);
						}
					}
					
					if(!jUserDefine.isPlayingEvent)
						MonoSingleton<jAudioManager>.inst.playSfx("bubblespecial");
				}
				
				// Chooses the double animation when a doubling item applied, then queues Default
				// at the current animation speed.
				if(isDouble)
				{
					GetComponent<Animation>().Play(AnimationPrefix + "TaltalDouble");
				}
				else
				{
					GetComponent<Animation>().Play(AnimationPrefix + "Taltal");
				}
				GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				break;
			}
		}
		
		// Hides the collected bubble and schedules the next one, which keeps the loop running.
		hideBubble ();
		showBubble_Delayed ();
		
		// Ad characters catch only once: fishing stops and event 2 is shown a second later.
		if (isAdCharacter) 
		{
			stopFishing();
			Invoke ("showEvent2", 1.0f);
		}
	}

	/// <summary>
	/// Shows a preset bubble without rolling and without setting any timer. Only fish and material
	/// get a sprite, and count is stored for the tutorial payout.
	/// </summary>
	public void showBubbleWith(Item_Type type, int index, int count)
	{
		bubbleItemType = type;
		bubbleItemIndex = index;
		if(type == Item_Type.Item_Type_NormalFish)
		{
			sprite_BubbleItem.spriteName = "fish" + index;
		}
		else if(type == Item_Type.Item_Type_Material)
		{
			sprite_BubbleItem.spriteName = "material" + index;
		}
		object_Bubble.GetComponent<UISprite>().color = Color.white;
		object_Bubble.SetActive (true);
		tutorialCount = count;
	}
}
