/*
 * Keeps the player's persistent game state (currencies, upgrade levels, fish and material stock,
 * fish-bowl monsters, shop items, quest and tutorial flags) and exposes it as get, set and add
 * methods on one singleton. Most values are stored in ES2 under string keys built from the
 * constants below, sometimes with an index or a suffix appended. Gold and jewels go through
 * SecurityPlayerPrefs instead, and fish and material counts are handed to jUserData_Fish and
 * jUserData_Material. Most setters call jParseManager.inst.setUserData after writing. Some also
 * refresh main-scene UI through jMainManager, or send a retention event, so calling them outside
 * the main scene skips only the scene-guarded parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Other classes reach the single instance through MonoSingleton&lt;jUserData&gt;.inst, and this
/// class also calls itself that way inside setFishBoatSpeed and addFishBoatLevel.
/// </summary>
public class jUserData : MonoSingleton<jUserData> {

    /// <summary>
    /// ES2 key for the account id. getUserId returns an empty string while this key is absent.
    /// </summary>
    private static string UserId = "UserId";

    /// <summary>
    /// Appended to a key so ES2 stores that entry with its encryption option. The encrypted and
    /// plain forms of a key are separate entries, which is why the *_Old getters can still read the
    /// plain black pearl and lottery values.
    /// </summary>
    private const string ES2_Password = "?encrypt=true&password=<ES2_PASSWORD>";

    public enum Fish_Type { Fish_Type_Normal, Fish_Type_Special, Fish_Type_Material };


    //유저 기본 정보
    public static int Fishery_Level_Max = 16;
    /// <summary>
    /// Length in seconds of the market price window that getMarketPriceTime counts down from.
    /// </summary>
    public static int Fishery_MarketPrice_Time = 30;

    public static int FishBoat_Level_Max = 15;

    public static int FisherMan_Level_Max = 16;

    public static int Fishing_Level_Max = 18;

    public static int FishBowl_Level_Max = 9;

    /// <summary>
    /// Mutable shared boat speed. setFishBoatSpeed overwrites it, so its value depends on the last
    /// call and not only on this initializer.
    /// </summary>
    public static int FishBoat_Speed = 20;


    /// <summary>
    /// Ghost shop items use 1-based indices 1..14. getGhostShopItemName subtracts one before
    /// indexing its arrays.
    /// </summary>
    public static int GhostShopItem_Index_Max = 14;

    /// <summary>
    /// Fish indices run 1..25. This bound also caps the price lookup in getCurrentHighestFishPrice,
    /// sizes the fish market price array, and limits the loop in getCatchCount.
    /// </summary>
    public static int Fish_Index_Max = 25;

    public static int SpecialFish_Count = 3;
	/// <summary>
	/// Material indices run 1..14. This bound sizes the material market price array and limits the
	/// material loop in getCatchCount.
	/// </summary>
	public static int Material_Index_Max = 14;

    public static float SeaMonster_RewardTime = 300;
    
    public static float EventItem_Time = 3600;

    public static float EventItem_4_Time = 3600 * 8;

    public static int Reset_Double_Jewel = 100;

    public static int Gamble_Input_Min = 1000;
    /// <summary>
    /// Five jewel rewards, one per puzzle reward slot.
    /// </summary>
    public static int[] Puzzle_Reward_Jewel = new int[] {
        10, 15, 20, 25, 30
    };

    public static int NormalFisherMan_Count = 8;
    /// <summary>
    /// Size of the stored "new" flag array for special fishermen. setSpecialFisherman also treats
    /// reaching this count as the point to hide the premium box button.
    /// </summary>
    public static int SpecialFisherMan_Count = 5;

    /// <summary>
    /// One maximum level per ghost shop item. The 14 entries match GhostShopItem_Index_Max, so
    /// entry i-1 belongs to item index i.
    /// </summary>
    public static int[] GhostShopItem_Level_Max = new int[] {
        8, 25, 25, 10, 25, 30, 30, 30, 30, 10, 10, 10, 20, 20
    };

	public static int Spot_Index_Max = 50;

    /// <summary>
    /// The four IsShown_* keys are read by existence only. The bool saved under them is never
    /// loaded.
    /// </summary>
    private static string IsShown_Intro = "IsShown_Intro";
    private static string IsShown_Tutorial = "IsShown_Tutorial";
    private static string IsShown_Lottery = "IsShown_Lottery";
    private static string IsShown_Review = "IsShown_Review";


    private static string UserData_Name = "UserData_Name";
    private static string UserData_Level = "UserData_Level";

	private static string UserData_Gold = "UserData_Gold";
    private static string UserData_Jewel = "UserData_Jewel";
    private static string UserData_BlackPearl = "UserData_BlackPearl";
    private static string UserData_Lottery = "UserData_Lottery";
    private static string UserData_Distance = "UserData_Distance";


    private static string UserData_Level_FishBoat = "UserData_Level_FishBoat";
    private static string UserData_Level_FisherMan = "UserData_Level_FisherMan";
    private static string UserData_Level_FishNet = "UserData_Level_FishNet";
    private static string UserData_Level_Bait = "UserData_Level_Bait";

    private static string UserData_Fishery_Level = "UserData_Fishery_Level";

    private static string UserData_Fish_Count = "UserData_Fish_Count";
    private static string UserData_Material_Count = "UserData_Material_Count";
    private static string UserData_MaxCatchCount = "UserData_MaxCatchCount";
    
    private static string UserData_Fishery_MarketPrice = "UserData_Fishery_MarketPrice";

    private static string UserData_FishBowl_Show = "UserData_FishBowl_Show";
    private static string UserData_FishBowl_Level = "UserData_FishBowl_Level";
    private static string UserData_FishBowl_Monster = "UserData_FishBowl_Monster";
    private static string UserData_MaxMonsterCount = "UserData_MaxMonsterCount";
    
    private static string UserData_GhostShopItem_Level = "UserData_GhostShopItem_Level";
    private static string UserData_GhostShopItem_Value = "UserData_GhostShopItem_Value";
    

    private static string UserData_Special_Fisherman = "UserData_Special_Fisherman";
    private static string UserData_Special_Fisherman_New = "UserData_Special_Fisherman_New";
    
    private static string UserData_Puzzle = "UserData_Puzzle";

    private static string UserData_Puzzle_Reward = "UserData_Puzzle_Reward";

    private static string UserData_ResetCount = "UserData_ResetCount";
    private static string UserData_IGAW_TypeValue = "UserData_IGAW_TypeValue";

    private static string UserData_Posion_Count = "UserData_Posion_Count";

    private static string UserData_MastersItem_Level = "UserData_MastersItem_Level";
    private static string UserData_MastersItem_Value = "UserData_MastersItem_Value";


    /// <summary>
    /// Returns the display name for a special fisherman by 1-based index 1..5. The language comes
    /// from jUIManager.isJapanese. Index 0 or anything above 5 throws IndexOutOfRangeException,
    /// because the arrays are indexed with index - 1.
    /// </summary>
    public string getSpecialFisherMan_Name(int index)
    {
        string[] specialFishermanName = new string[] {
            "ピンピン",
            "バニバニ",
            "ドルピ-",
            "プル-ト",
            "コンナミ",
        };

        string[] specialFishermanName_eng = new string[] {
            "Ping Ping",
            "Banibani",
            "Droopy",
            "Pluto",
            "Kongnam",
        };

        if (MonoSingleton<jUIManager>.inst.isJapanese() == true)
        {
            return specialFishermanName[index - 1];
        }
        else
        {
            return specialFishermanName_eng[index - 1];
        }
    }

	/// <summary>
	/// Returns the ghost shop item name by 1-based index 1..14, for example index 4 returns array
	/// slot 3. The Japanese table's last entry is the same English text as the English table.
	/// </summary>
	public string getGhostShopItemName(int index) {

        string[] ghostShopItemName = new string[] {
            "Turbo Engine",
            "Golden Turtle Radar",
            "Treasure Radar",
            "Harpoon",
            "Fishing Pole",
            "Monster Hunter", //5
            "Gold Hunter",
            "Fish Market",
            "Quest Master",
            "Upgrade Master",

            "Master Creator",
            "Master Converter",
            "Black Pearl Master",
            "Material King",
        };

        string[] ghostShopItemJapanName = new string[] {
            "タ-ボエンジン",
            "黄金の亀レ-ダ-",
            "宝物レ-ダ-",
            "捕獲用の銛",
            "釣ざお",
            "怪物ハンタ-", //5
            "ゴ-ルドハンター",
            "水産市場",
            "クエストの達人",
            "アップグレ-ドの達人",
            
            "製作の達人",
            "材料変換の達人",
            "黒真珠マスタ-",
            "Material King",
        };

        if (MonoSingleton<jUIManager>.inst.isJapanese() == true)
        {
            return ghostShopItemJapanName[index - 1];
        }
        else
        {
            return ghostShopItemName[index - 1];
        }
    }

	public void setUserId(string userId) {
        ES2.Save<string>(userId, UserId);
    }
    /// <summary>
    /// Returns the stored id, or string.Empty when setUserId has never run.
    /// </summary>
    public string getUserId() {
        if (ES2.Exists(UserId) == true)
        {
            return ES2.Load<string>(UserId);
        }
        
        return string.Empty;
    }
    



    
    /// <summary>
    /// Returns the price of the best fish the current net can reach, which is net level + 3 capped
    /// at Fish_Index_Max and turned into a 0-based index. For example, net level 5 reads fish data
    /// slot 7, and net level 30 is capped to 25 and reads slot 24.
    /// </summary>
    public int getCurrentHighestFishPrice() {
        return MonoSingleton<jFishAndMaterialData>.inst.getFishData()[
            Mathf.Min(getFishNetLevel() + 3, Fish_Index_Max) - 1
                ].price;
    }
    
    


    /// <summary>
    /// Clears progress for a new run. It deletes the level, gold, distance, boat, fisherman, net,
    /// bait, fishery, catch-cap and fish-bowl keys, and resets fish and material stock. Keys it
    /// does not touch, such as name, jewel, black pearl, puzzle, reset count, ghost shop and
    /// masters items, survive. The lottery delete targets the plain key that getLottery_Old reads.
    /// </summary>
    public void resetGameData() {
        
        ES2.Delete(UserData_Level);

        SecurityPlayerPrefs.DeleteKey(UserData_Gold);
        ES2.Delete(UserData_Lottery);

        ES2.Delete(UserData_Distance);

        ES2.Delete(UserData_Level_FishBoat);
        ES2.Delete(UserData_Level_FishBoat + "_Used");
        ES2.Delete(UserData_Level_FisherMan);
        ES2.Delete(UserData_Level_FishNet);
        ES2.Delete(UserData_Level_Bait);

        ES2.Delete(UserData_Fishery_Level);

        jUserData_Fish.resetFish();
        jUserData_Material.resetMaterial();
        ES2.Delete(UserData_MaxCatchCount);
        
        ES2.Delete(UserData_FishBowl_Show);
        ES2.Delete(UserData_FishBowl_Level);
        ES2.Delete(UserData_FishBowl_Monster);
        ES2.Delete(UserData_MaxMonsterCount);
    }
    
    /// <summary>
    /// Reports true once the key exists, so setShownIntro(false) also makes this return true. The
    /// same holds for the tutorial, lottery and review flags below.
    /// </summary>
    public bool getShownIntro()
    {
        if (ES2.Exists(IsShown_Intro) == true)
        {
            return true;
        }

        return false;
    }

    public void setShownIntro(bool isShown)
    {
        ES2.Save<bool>(isShown, IsShown_Intro);
    }

    public bool getShownTutorial()
    {
        if (ES2.Exists(IsShown_Tutorial) == true)
        {
            return true;
        }

        return false;
    }

    public void setShownTutorial(bool isShown)
    {
        ES2.Save<bool>(isShown, IsShown_Tutorial);
    }

    public bool getShownLottery()
    {
        if (ES2.Exists(IsShown_Lottery) == true)
        {
            return true;
        }

        return false;
    }

    public void setShownLottery(bool isShown)
    {
        ES2.Save<bool>(isShown, IsShown_Lottery);
    }

    public bool getShownReview()
    {
        if (ES2.Exists(IsShown_Review) == true)
        {
            return true;
        }

        return false;
    }

    public void setShownReview(bool isShown)
    {
        ES2.Save<bool>(isShown, IsShown_Review);
    }


    /// <summary>
    /// Saves the name and then triggers a server sync through jParseManager.
    /// </summary>
    public void setName(string name)
    {
        ES2.Save<string>(name, UserData_Name);

        jParseManager.inst.setUserData();
    }
    public string getName()
    {
        if (ES2.Exists(UserData_Name) == true)
        {
            return ES2.Load<string>(UserData_Name);
        }

        return string.Empty;
    }
    public bool isExistName() {
        return ES2.Exists(UserData_Name);
    }



    public void setLevel(int level)
    {
        ES2.Save<int>(level, UserData_Level);

        jParseManager.inst.setUserData();
    }
    /// <summary>
    /// Caps the reported level at 51 and defaults to 1 when nothing is saved. The stored value
    /// itself is not capped.
    /// </summary>
    public int getLevel()
    {
        if (ES2.Exists(UserData_Level) == true)
        {
            return Mathf.Min(51, ES2.Load<int>(UserData_Level));
        }

        return 1;
    }
    /// <summary>
    /// Reads the raw stored level, not the capped one, adds one and saves it through setLevel. A
    /// stored 51 therefore becomes 52 while getLevel still reports 51.
    /// </summary>
    public void addLevel()
    {
        int level = 1;

        if (ES2.Exists(UserData_Level) == true)
        {
            level = ES2.Load<int>(UserData_Level);
        }

        level += 1;

        setLevel(level);
        
    }








	/// <summary>
	/// Negative input is clamped to 0 before storing, so subtracting past the balance leaves zero
	/// gold.
	/// </summary>
	public void setGold(long gold)
	{
        if (gold < 0)
            gold = 0;

		SecurityPlayerPrefs.SetLong (UserData_Gold, gold);

        jParseManager.inst.setUserData();
    }
	/// <summary>
	/// A negative stored value is rewritten as 0, which also triggers a sync through setGold,
	/// before it is returned.
	/// </summary>
	public long getGold()
	{
		if (SecurityPlayerPrefs.HasKey (UserData_Gold) == true) {
            long _result = SecurityPlayerPrefs.GetLong (UserData_Gold, 0);

            if (_result < 0) {
                _result = 0;
                setGold(_result);
            }
            
            return _result;
		}

		return 0L;
	}

    /// <summary>
    /// Adds a signed amount to the gold balance, then plays a sound, updates the gold achievement,
    /// refreshes upgrade badges in the main scene and, unless useRefresh is false, refreshes the
    /// gold display. For example, a balance of 100 with gold -150 gives -50, and setGold stores 0.
    /// </summary>
    public void addGold(long gold, bool useRefresh = true)
	{
		long _result = 0L;

		if (SecurityPlayerPrefs.HasKey (UserData_Gold) == true) {
			_result = SecurityPlayerPrefs.GetLong (UserData_Gold, 0);
		}

        // Guards against positive overflow. With a balance of long.MaxValue - 5 and gold 10, the
        // check 5 < 10 holds, so the result saturates at long.MaxValue instead of wrapping
        // negative.
        if (long.MaxValue - _result < gold)
        {
            _result = long.MaxValue;
        } else
        {
            _result += gold;
        }

		setGold (_result);

        // Negative amounts play the purchase sound. Zero or positive amounts play the gold sound
        // and pass the new total, not the amount added, to the achievement counter.
        if (gold < 0)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("purchase");
        } else
        {
            MonoSingleton<jAudioManager>.inst.playSfx("gold");

            MonoSingleton<jAchievementManager>.inst.setAchievementCount(_result, jAchievementManager.AchieveType.AchieveType_Berry);
        }

        // Upgrade badge requirements depend on gold, so they are recomputed only while the main
        // scene is active.
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            MonoSingleton<jMainManager>.inst.upgradeBadgeManager.refreshUpgradeReq();
        }

        if (useRefresh == true)
        {
            MonoSingleton<jMainManager>.inst.refreshData_Gold();
        }
    }
    
    /// <summary>
    /// Like setGold, it clamps negative values to 0 and syncs afterwards.
    /// </summary>
    public void setJewel(int jewel)
	{
		if (jewel < 0) {
			jewel = 0;
		}

        SecurityPlayerPrefs.SetInt (UserData_Jewel, jewel);

        jParseManager.inst.setUserData();
    }
    public int getJewel()
	{
        if (SecurityPlayerPrefs.HasKey(UserData_Jewel) == true)
        {
            int _result = SecurityPlayerPrefs.GetInt(UserData_Jewel, 0);

            if (_result < 0) {
                _result = 0;

                setJewel(_result);
            }
            
            return _result;
        }

        return 0;
	}

	/// <summary>
	/// Adds a signed jewel amount through setJewel, so a result below zero is stored as 0. The same
	/// jewel sound plays for either sign, and the display refreshes only when useRefresh is true.
	/// </summary>
	public void addJewel(int jewel, bool useRefresh = true)
	{
		int _result = 0;

		if (SecurityPlayerPrefs.HasKey (UserData_Jewel) == true) {
			_result = SecurityPlayerPrefs.GetInt (UserData_Jewel, 0);
		}

        _result += jewel;
        
		setJewel (_result);

        Debug.LogError("+" + jewel + "보석");

		if (jewel < 0) {
            MonoSingleton<jAudioManager>.inst.playSfx("jewel");
        } else
        {
            MonoSingleton<jAudioManager>.inst.playSfx("jewel");
        }

        if (useRefresh == true)
        {
            MonoSingleton<jMainManager>.inst.refreshData_Jewel();
        }
    }


    /// <summary>
    /// Black pearls live under the encrypted key. A negative value is clamped to 0 before saving
    /// and syncing.
    /// </summary>
    public void setBlackPearl(int blackPearl)
	{
		if (blackPearl < 0) {
			blackPearl = 0;
		}

        ES2.Save<int>(blackPearl, UserData_BlackPearl + ES2_Password);

        jParseManager.inst.setUserData();
    }

    public int getBlackPearl()
    {
        if (ES2.Exists(UserData_BlackPearl + ES2_Password) == true)
        {
            int _result = ES2.Load<int>(UserData_BlackPearl + ES2_Password);

            if (_result < 0) {
                _result = 0;
                setBlackPearl(_result);
            }

            return _result;
        }

        return 0;
    }

    /// <summary>
    /// Reads the plain, unencrypted black pearl key that older saves used. The current getters
    /// never fall back to it.
    /// </summary>
    public int getBlackPearl_Old()
    {
        if (ES2.Exists(UserData_BlackPearl) == true)
        {
            return ES2.Load<int>(UserData_BlackPearl);
        }

        return 0;
    }

    public void addBlackPearl(int blackPearl)
	{
		int _result = 0;

        if (ES2.Exists(UserData_BlackPearl + ES2_Password) == true)
        {
			_result = ES2.Load<int>(UserData_BlackPearl + ES2_Password);
		}

		_result += blackPearl;

		setBlackPearl (_result);
	}


    /// <summary>
    /// Lottery count is saved under the encrypted key. Unlike the other currencies it is not
    /// clamped at zero.
    /// </summary>
    public void setLottery(int lottery)
    {
        ES2.Save<int>(lottery, UserData_Lottery + ES2_Password);

        jParseManager.inst.setUserData();
    }

    public int getLottery()
    {
		if (ES2.Exists(UserData_Lottery + ES2_Password) == true) {
            return ES2.Load<int>(UserData_Lottery + ES2_Password);
        }

        return 0;
    }

    /// <summary>
    /// Reads the plain lottery key that older saves used. resetGameData deletes this key.
    /// </summary>
    public int getLottery_Old()
    {
        if (ES2.Exists(UserData_Lottery) == true)
        {
            return ES2.Load<int>(UserData_Lottery);
        }

        return 0;
    }

    public void addLottery(int lottery, bool useRefresh = true)
    {
        int _result = 0;
			
		if (ES2.Exists(UserData_Lottery + ES2_Password) == true) {
            _result = ES2.Load<int>(UserData_Lottery + ES2_Password);
        }

        _result += lottery;

        setLottery(_result);
        
        if (useRefresh == true)
        {
            MonoSingleton<jMainManager>.inst.refreshData_Lottery();
        }
    }

	/// <summary>
	/// Distance is stored as a float with no sync call. addDistance reads, adds and writes back the
	/// same key.
	/// </summary>
	public void setDistance(float distance)
	{
		ES2.Save<float> (distance, UserData_Distance);
	}
	public float getDistance()
	{
        if (ES2.Exists(UserData_Distance) == true)
        {
            return ES2.Load<float>(UserData_Distance);
        }

        return 0.0f;
	}

	public void addDistance(float distance)
	{
		float _result = 0.0f;

		if (ES2.Exists(UserData_Distance) == true) {
			_result = ES2.Load<float> (UserData_Distance);
		}

		_result += distance;

		ES2.Save<float> (_result, UserData_Distance); ;
	}


	public int getFishBoatSpeed()
	{
		return FishBoat_Speed;
	}
	/// <summary>
	/// Stores the base speed, then scales it by ghost shop item 1's value as a percentage. For
	/// example, base 20 with value 15 gives (int)(20 * 115 / 100.0f) = 23. A value of 0 or less
	/// leaves the base speed unchanged.
	/// </summary>
	public void setFishBoatSpeed(int speed)
	{
		FishBoat_Speed = speed;

		int _ghostShopItemValue_Ship = MonoSingleton<jUserData>.inst.getGhostShopItemValue(1);

		if (_ghostShopItemValue_Ship > 0) {
			// 20 * 115 is computed as an int before the float division, and the cast truncates, so
			// 20 with value 12 gives 22.4, stored as 22.
			FishBoat_Speed = (int)(FishBoat_Speed * (100 + _ghostShopItemValue_Ship) / 100.0f);
		}
	}
	/// <summary>
	/// Saving the boat level recomputes fishing speed while the main scene is active, then syncs.
	/// </summary>
	public void setFishBoatLevel(int level)
	{
		ES2.Save<int> (level, UserData_Level_FishBoat);

        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain) {
            MonoSingleton<jMainManager>.inst.fisherManManager.setFishingSpeed();
        }

        jParseManager.inst.setUserData();
    }
	public int getFishBoatLevel()
	{
		if (ES2.Exists (UserData_Level_FishBoat) == true) {
			return ES2.Load<int> (UserData_Level_FishBoat);
		}

		return 1;
	}

	/// <summary>
	/// Raises the boat level by one and fires one-off prompts at specific levels: the review prompt
	/// at level 3 and the ghost shop mid-check at level 8.
	/// </summary>
	public void addFishBoatLevel()
	{
		int level = 1;

		if (ES2.Exists (UserData_Level_FishBoat) == true) {
			level = ES2.Load<int> (UserData_Level_FishBoat);
		}

		level += 1;
		
		setFishBoatLevel (level);

        if (level == 5) {
            
        
        } else if (level == 3) {
            MonoSingleton<jMainManager>.inst.reviewManager.showReview();
    
        } else if (level == 8) {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Ghostshop, 0);
        }


        // The "fishboat" counter is compared with the new level and then raised by one. Levels
        // gained one at a time are therefore each reported once; for example, counter 2 with level
        // 3 sends an event and the counter becomes 3.
        if (MonoSingleton<jUserData>.inst.getIGAW_TypeValue("fishboat") < level) {
            FenrivikStats.sendRetention ("어선 " + level + "렙");
            MonoSingleton<jUserData>.inst.addIGAW_TypeValue ("fishboat");
        }
    }

    /// <summary>
    /// Stores which boat is in use under the boat level key plus "_Used". resetGameData deletes
    /// this key, and getUsedFishBoat then returns 1.
    /// </summary>
    public void setUsedFishBoat(int usedIndex)
    {
        ES2.Save<int>(usedIndex, UserData_Level_FishBoat + "_Used");
    }
    public int getUsedFishBoat()
    {
        if (ES2.Exists(UserData_Level_FishBoat + "_Used") == true)
        {
            return ES2.Load<int>(UserData_Level_FishBoat + "_Used");
        }

        return 1;
    }

    public void setFisherManLevel(int level)
	{
		ES2.Save<int> (level, UserData_Level_FisherMan);

        // Fishing capacity is recomputed only past the normal fisherman count of 8, and only in
        // the main scene, so levels 1..8 change nothing here.
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain &&
            level > NormalFisherMan_Count) {
            MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
        }

        jParseManager.inst.setUserData();
    }
    public int getFisherManLevel()
    {
        if (ES2.Exists(UserData_Level_FisherMan) == true)
        {
            return ES2.Load<int>(UserData_Level_FisherMan);
        }

        return 1;
    }

    public void addFisherManLevel()
    {
        int level = 1;

        if (ES2.Exists(UserData_Level_FisherMan) == true)
        {
            level = ES2.Load<int>(UserData_Level_FisherMan);
        }

        level += 1;
        
        setFisherManLevel(level);
    }


    public void setFishNetLevel(int level)
    {
        ES2.Save<int>(level, UserData_Level_FishNet);

        jParseManager.inst.setUserData();
    }
    public int getFishNetLevel()
    {
        if (ES2.Exists(UserData_Level_FishNet) == true)
        {
            return ES2.Load<int>(UserData_Level_FishNet);
        }

        return 1;
    }

    /// <summary>
    /// Raises the net level by one. When net and bait both reach 6, 8 or 10, the fisherman
    /// mid-check is shown for that tier.
    /// </summary>
    public void addFishNetLevel()
    {
        int level = 1;

        if (ES2.Exists(UserData_Level_FishNet) == true)
        {
            level = ES2.Load<int>(UserData_Level_FishNet);
        }

        level += 1;
        
        setFishNetLevel(level);
        
        // Each tier needs an exact match on the net level and at least that bait level, so the
        // check fires on whichever of addFishNetLevel or addBaitLevel brings the pair up to the
        // tier. For example, with bait at 7 and the net going from 5 to 6, tier 6 shows.
        if (level == 6 && getBaitLevel() >= 6)
        {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 6);
        } else if (level == 8 && getBaitLevel() >= 8)
        {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 8);
        } else if (level == 10 && getBaitLevel() >= 10)
        {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 10);
        }
    }


    public void setBaitLevel(int level)
    {
        ES2.Save<int> (level, UserData_Level_Bait);

        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain) {
            MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
        }

        jParseManager.inst.setUserData();
    }
    public int getBaitLevel()
    {
        if (ES2.Exists(UserData_Level_Bait) == true)
        {
            return ES2.Load<int>(UserData_Level_Bait);
        }

        return 1;
    }

    /// <summary>
    /// Mirror of addFishNetLevel with the roles swapped. setBaitLevel has already recomputed
    /// fishing capacity before the tier check runs.
    /// </summary>
    public void addBaitLevel()
    {
        int level = 1;

        if (ES2.Exists(UserData_Level_Bait) == true)
        {
            level = ES2.Load<int>(UserData_Level_Bait);
        }

        level += 1;
        
        setBaitLevel(level);

        if (level == 6 && getFishNetLevel() >= 6)
        {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 6);
        } else if (level == 8 && getFishNetLevel() >= 8)
        {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 8);
        } else if (level == 10 && getFishNetLevel() >= 10)
        {
            MonoSingleton<jMainManager>.inst.midCheckManager.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 10);
        }
    }

    public void setFisheryLevel(int level)
    {
        ES2.Save<int>(level, UserData_Fishery_Level);

        jParseManager.inst.setUserData();
    }
    public int getFisheryLevel()
    {
        if (ES2.Exists(UserData_Fishery_Level) == true)
        {
            return ES2.Load<int>(UserData_Fishery_Level);
        }

        return 1;
    }

    public void addFisheryLevel()
    {
        int level = 1;

        if (ES2.Exists(UserData_Fishery_Level) == true)
        {
            level = ES2.Load<int>(UserData_Fishery_Level);
        }

        level += 1;
        
        setFisheryLevel(level);
    }
    

    /// <summary>
    /// Saves fish and material prices under separate keys, the market price key plus "_Fish" or
    /// "_Material". The isNew argument does not affect the key.
    /// </summary>
    public void setMarketPrice(bool isMaterial, bool isNew, float[] marketPrice)
    {
        string _key = UserData_Fishery_MarketPrice;
        if (isMaterial == true)
        {
            _key += "_Material";
        } else
        {
            _key += "_Fish";
        }

        ES2.Save<float>(marketPrice, _key);
    }
    /// <summary>
    /// Loads the price array for fish or materials. The first read creates and saves a zero-filled
    /// array of length 25 for fish or 14 for materials, so callers always get a full-length array.
    /// </summary>
    public float[] getMarketPrice(bool isMaterial, bool isNew)
    {
        string _key = UserData_Fishery_MarketPrice;
        if (isMaterial == true)
        {
            _key += "_Material";
        }
        else
        {
            _key += "_Fish";
        }

        if (ES2.Exists(_key) == true)
        {
            return ES2.LoadArray<float>(_key);
        } else
        {
            if (isMaterial == true)
            {
                float[] array_new = new float[Material_Index_Max];

                ES2.Save<float>(array_new, _key);

                return array_new;
            }
            else
            {
                float[] array_new = new float[Fish_Index_Max];

                ES2.Save<float>(array_new, _key);

                return array_new;
            }
        }
    }

    /// <summary>
    /// Records the current local time in DateTime binary form as the start of the market price
    /// window.
    /// </summary>
    public void setMarketPriceTime()
    {
        ES2.Save<long>(System.DateTime.Now.ToBinary(), UserData_Fishery_MarketPrice + "_Time");
    }
    /// <summary>
    /// Returns the seconds left in the market window, or 0 if setMarketPriceTime has never run.
    /// </summary>
    public int getMarketPriceTime()
	{
		if (ES2.Exists (UserData_Fishery_MarketPrice + "_Time") == false) {
			return 0;
		}

		System.DateTime oldTime = System.DateTime.FromBinary (ES2.Load<long> (UserData_Fishery_MarketPrice + "_Time"));

		int diff = (int)(System.DateTime.Now - oldTime).TotalSeconds;

        // With a window of 30 and 12 seconds elapsed this returns 18. After 40 seconds the
        // difference is -10, and Mathf.Max makes it 0, so the window never reports negative time.
        return Mathf.Max(0, Fishery_MarketPrice_Time - diff);
    }


    /// <summary>
    /// Counts everything caught by summing fish indices 1..25 and material indices 1..14, which is
    /// 39 lookups per call. Callers can compare the total against getMaxCatchCount.
    /// </summary>
    public int getCatchCount()
    {
        int _result = 0;

        for (int i = 0; i < Fish_Index_Max; i ++)
        {
            _result += getFishCount(i + 1);
        }

        for (int i = 0; i < Material_Index_Max; i++)
        {
            _result += getMaterialCount(i + 1);
        }

        return _result;
    }


    /// <summary>
    /// Catch capacity defaults to 100 until setMaxCatchCount writes a value. resetGameData deletes
    /// it back to that default.
    /// </summary>
    public int getMaxCatchCount()
    {
        if (ES2.Exists(UserData_MaxCatchCount) == true)
        {
            return ES2.Load<int>(UserData_MaxCatchCount);
        }

        return 100;
    }
    public void setMaxCatchCount(int count)
    {
        ES2.Save<int>(count, UserData_MaxCatchCount);
    }



    /// <summary>
    /// Fish-bowl monster capacity defaults to 3 until set. resetGameData deletes it back to that
    /// default.
    /// </summary>
    public int getMaxMonsterCount()
    {
        if (ES2.Exists(UserData_MaxMonsterCount) == true)
        {
            return ES2.Load<int>(UserData_MaxMonsterCount);
        }

        return 3;
    }
    public void setMaxMonsterCount(int count)
    {
        ES2.Save<int>(count, UserData_MaxMonsterCount);
    }


    /// <summary>
    /// A saved flag, true or false, takes precedence over the fallback below.
    /// </summary>
    public bool isShownFishBowl()
    {
        if (ES2.Exists(UserData_FishBowl_Show) == true)
        {
            return ES2.Load<bool>(UserData_FishBowl_Show);
        }


        // With no saved flag, the bowl counts as shown once any monster is stored in it.
        Dictionary<string, int> fishBowlMonster = getFishBowlMonster();
        if (fishBowlMonster.Count > 0)
        {
            return true;
        }
        
        return false;
    }
    public void setShowFishBowl()
    {
        ES2.Save<bool>(true, UserData_FishBowl_Show);
    }

    public void setFishBowlLevel(int level)
    {
        ES2.Save<int>(level, UserData_FishBowl_Level);

        jParseManager.inst.setUserData();
    }
    public int getFishBowlLevel()
    {
        if (ES2.Exists(UserData_FishBowl_Level) == true)
        {
            return ES2.Load<int>(UserData_FishBowl_Level);
        }

        return 1;
    }

    public void addFishBowlLevel()
    {
        int level = 1;

        if (ES2.Exists(UserData_FishBowl_Level) == true)
        {
            level = ES2.Load<int>(UserData_FishBowl_Level);
        }

        level += 1;

        setFishBowlLevel(level);
    }
    


    /// <summary>
    /// Returns the stored monster dictionary, or a new empty one that is not saved when no key
    /// exists.
    /// </summary>
    public Dictionary<string, int> getFishBowlMonster()
    {
        Dictionary<string, int> result;

        if (ES2.Exists(UserData_FishBowl_Monster) == true)
        {
            result = ES2.LoadDictionary<string, int>(UserData_FishBowl_Monster);
        } else
        {
            result = new Dictionary<string, int>();
        }

        return result;
    }

    /// <summary>
    /// Adds a monster entry, saves the dictionary and syncs.
    /// </summary>
    public void addFishbowlMonster(string key_, int value_)
    {
        Dictionary<string, int> fishBowlMonster;

        if (ES2.Exists(UserData_FishBowl_Monster) == true)
        {
            fishBowlMonster = ES2.LoadDictionary<string, int>(UserData_FishBowl_Monster);
        }
        else
        {
            fishBowlMonster = new Dictionary<string, int>();
        }

        // A key that already exists keeps its old value. The dictionary is still saved and synced,
        // so a duplicate add only costs a write.
        if (fishBowlMonster.ContainsKey(key_) == false)
        {
            fishBowlMonster.Add(key_, value_);
        }

        ES2.Save<string, int>(fishBowlMonster, UserData_FishBowl_Monster);

        jParseManager.inst.setUserData();
    }
    /// <summary>
    /// Removing a key that is not present still saves the dictionary. This creates an empty stored
    /// dictionary if none existed.
    /// </summary>
    public void removeFishbowlMonster(string key_)
    {
        Dictionary<string, int> fishBowlMonster;

        if (ES2.Exists(UserData_FishBowl_Monster) == true)
        {
            fishBowlMonster = ES2.LoadDictionary<string, int>(UserData_FishBowl_Monster);
        } else
        {
            fishBowlMonster = new Dictionary<string, int>();
        }
        
        if (fishBowlMonster.ContainsKey(key_) == true)
        {
            fishBowlMonster.Remove(key_);
        }

        ES2.Save<string, int>(fishBowlMonster, UserData_FishBowl_Monster);

        jParseManager.inst.setUserData();
    }

    
    /// <summary>
    /// Level is saved per item under the level key plus the index, and synced even on restore.
    /// </summary>
    public void setGhostShopItemLevel(int level, int index, bool isRestore = false)
    {
        ES2.Save<int>(level, UserData_GhostShopItem_Level + index);


        jParseManager.inst.setUserData();

        // Restore writes return here, so reloading saved levels does not send retention events.
        if (isRestore == true)
        {
            return;
        }

        // Only item 13 and item 5 send a retention event with the new level.
        if (index == 13)
        {//13
            FenrivikStats.sendRetention("흑진주 마스터 " + level);
        }
        else if (index == 5)
        {//5
            FenrivikStats.sendRetention("낚시대 " + level);
        }
    }

    public int getGhostShopItemLevel(int index)
    {
        if (ES2.Exists(UserData_GhostShopItem_Level + index) == true)
        {
            return ES2.Load<int>(UserData_GhostShopItem_Level + index);
        }

        return 0;
    }

    /// <summary>
    /// Item values are saved per index and read by getters such as setFishBoatSpeed, which uses
    /// index 1. Restore writes skip the side effects below.
    /// </summary>
    public void setGhostShopItemValue(int value, int index, bool isRestore = false)
    {
        ES2.Save<int>(value, UserData_GhostShopItem_Value + index);

        jParseManager.inst.setUserData();

        if (isRestore == true)
        {
            return;
        }

        // Item 14's value affects fishing capacity, so changing it recomputes the fishing max
        // count while the main scene is active.
        if (index == 14)
        {
            if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
            {
                MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
            }
        }
    }
    public int getGhostShopItemValue(int index)
    {
        if (ES2.Exists(UserData_GhostShopItem_Value + index) == true)
        {
            return ES2.Load<int>(UserData_GhostShopItem_Value + index);
        }

        return 0;
    }


    /// <summary>
    /// Checks the fish quest held in slot 0 of currentQuestState against the stored count of the
    /// requested fish. The same check runs for stages 1, 2 and 3.
    /// </summary>
    public void refreshFishQuest()
    {
        // An in-progress stage calls completeQuest1 with its stage number once the requested fish
        // count is reached. A done stage makes the same call when the count has dropped below the
        // request. Each of the three checks rereads the state.
        if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_1_Ing)
        {
            int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();

            if (jQuestManager.getRequest(1) <= getFishCount(requestIndex))
            {
                MonoSingleton<jQuestManager>.inst.completeQuest1(1);
            }
        }  else if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_1_Done)
        {
            int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();

            if (jQuestManager.getRequest(1) > getFishCount(requestIndex))
            {
                MonoSingleton<jQuestManager>.inst.completeQuest1(1);
                
            }
        }

        if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_2_Ing)
        {
            int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();

            if (jQuestManager.getRequest(1) <= getFishCount(requestIndex))
            {
                MonoSingleton<jQuestManager>.inst.completeQuest1(2);
            }
        }  else if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_2_Done)
        {
            int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();

            if (jQuestManager.getRequest(1) > getFishCount(requestIndex))
            {
                MonoSingleton<jQuestManager>.inst.completeQuest1(2);
                
            }
        }
        if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_3_Ing)
        {
            int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();

            if (jQuestManager.getRequest(1) <= getFishCount(requestIndex))
            {
                MonoSingleton<jQuestManager>.inst.completeQuest1(3);
            }
        }  else if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_3_Done)
        {
            int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();

            if (jQuestManager.getRequest(1) > getFishCount(requestIndex))
            {
                MonoSingleton<jQuestManager>.inst.completeQuest1(3);
                
            }
        }
    }
    
    /// <summary>
    /// Overwrites one fish count in jUserData_Fish, then refreshes fishery UI and quests unless
    /// useRefresh is false or fever time is active.
    /// </summary>
    public void setFishCount(int count, int itemIndex, bool useRefresh = true)
    {
        jUserData_Fish.setFish(itemIndex, count);
        
        
        // This early return comes before the fever-time check, so useRefresh false skips every
        // refresh even outside fever time.
        if (useRefresh == false)
            return;


        //피버타임때는, 도감과 거래소에서 피버타임 잔여 갯수 재서는 안된다. 피버타임이 끝날때 한번만 갱신
        if (jUserDefine.isFeverTime == true)
            return;

        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable();
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();

        refreshFishQuest();
    }
    public int getFishCount(int itemIndex)
    {
        return jUserData_Fish.getFishCount(itemIndex);
    }

    /// <summary>
    /// Reads the per-index legacy fish key, which is separate from the jUserData_Fish storage used
    /// by getFishCount.
    /// </summary>
    public int getFishCount_Old(int itemIndex)
    {
        if (ES2.Exists(UserData_Fish_Count + itemIndex) == true)
        {
            return ES2.Load<int>(UserData_Fish_Count + itemIndex);
        }

        return 0;
    }

    /// <summary>
    /// A positive amount adds fish and counts toward the fish achievement. Zero or a negative
    /// amount goes to minusFish with the sign flipped, so add -3 removes 3.
    /// </summary>
    public void addFishCount(int itemIndex, int add)
    {
        if (add > 0) {
            jUserData_Fish.addFish(itemIndex, add);

            MonoSingleton<jAchievementManager>.inst.addAchievementCount(add, jAchievementManager.AchieveType.AchieveType_Fish);
        } else {
            // There is no useRefresh option here, so UI and quest refresh always run unless fever
            // time is active.
            jUserData_Fish.minusFish(itemIndex, -1 * add);
        }

        if (jUserDefine.isFeverTime == true)
            return;
        
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable();
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        refreshFishQuest();
    }


	/// <summary>
	/// Material version of setFishCount. It also refreshes the transformer panel, but it does not
	/// run the fish quest check.
	/// </summary>
	public void setMaterialCount(int count, int itemIndex, bool useRefresh = true)
	{
        jUserData_Material.setMaterial(itemIndex, count);


        if (useRefresh == false)
            return;
        
        

        //피버타임때는, 도감과 거래소에서 피버타임 잔여 갯수 재서는 안된다. 피버타임이 끝날때 한번만 갱신
        if (jUserDefine.isFeverTime == true)
            return;
		
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer();
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
    }
    public int getMaterialCount(int itemIndex)
    {
        return jUserData_Material.getMaterialCount(itemIndex);
    }

    public int getMaterialCount_Old(int itemIndex)
    {
        if (ES2.Exists(UserData_Material_Count + itemIndex) == true)
        {
            return ES2.Load<int>(UserData_Material_Count + itemIndex);
        }

        return 0;
    }

    /// <summary>
    /// A positive amount adds materials and counts toward the material achievement. Zero or
    /// negative removes that many with the sign flipped. Refresh is skipped during fever time or
    /// when useRefresh is false, and otherwise also recomputes upgrade badges.
    /// </summary>
    public void addMaterialCount(int itemIndex, int add, bool useRefresh = true)
    {
        if (add > 0) {
            jUserData_Material.addMaterial(itemIndex, add);

            MonoSingleton<jAchievementManager>.inst.addAchievementCount(add, jAchievementManager.AchieveType.AchieveType_Material);
        } else {
            jUserData_Material.minusMaterial(itemIndex, -1 * add);
        }
        



        // Here fever time is tested before useRefresh, the reverse of setMaterialCount. Either one
        // skips the refresh.
        if (jUserDefine.isFeverTime == true)
            return;

        if (useRefresh == false)
            return;
        
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer();
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        MonoSingleton<jMainManager>.inst.upgradeBadgeManager.refreshUpgradeReq();
    }


    /// <summary>
    /// Marks special fisherman index (1-based) as new in a bool array of length 5. The array is
    /// loaded first, or freshly created, so other flags are kept. The premium box refreshes in the
    /// main scene.
    /// </summary>
    public void setSpecialFisherman_New(int index)
    {
        bool[] userData_SpecialFisherman_New = new bool[SpecialFisherMan_Count];

        if (ES2.Exists(UserData_Special_Fisherman_New)) {
            userData_SpecialFisherman_New = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }

        // Index is 1-based, so index 1 sets slot 0. An index outside 1..5 throws for a freshly
        // created array.
        userData_SpecialFisherman_New[index - 1] = true;

        ES2.Save<bool>(userData_SpecialFisherman_New, UserData_Special_Fisherman_New);

        jParseManager.inst.setUserData();

        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain) {
            MonoSingleton<jMainManager>.inst.refreshPremiumBox();
        }
    }

    /// <summary>
    /// Returns false for any index while nothing has been saved, because a new bool array is all
    /// false.
    /// </summary>
    public bool getSpecialFisherman_New(int index)
    {
        bool[] userData_SpecialFisherman_New = new bool[SpecialFisherMan_Count];

        if (ES2.Exists(UserData_Special_Fisherman_New)) {
            userData_SpecialFisherman_New = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }

        return userData_SpecialFisherman_New[index - 1];
    }
    
    /// <summary>
    /// Returns the full flag array, a new all-false array of length 5 when nothing is saved.
    /// </summary>
    public bool[] getSpecialFisherman_All()
    {
        bool[] userData_SpecialFisherman_New = new bool[SpecialFisherMan_Count];

        if (ES2.Exists(UserData_Special_Fisherman_New)) {
            userData_SpecialFisherman_New = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }

        return userData_SpecialFisherman_New;
    }
    
    /// <summary>
    /// Stores how many special fishermen the player owns.
    /// </summary>
    public void setSpecialFisherman(int count)
    {

        ES2.Save<int>(count, UserData_Special_Fisherman);


        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            // Once the owned count reaches 5, the premium box button is hidden in the main scene.
            if (count >= SpecialFisherMan_Count)
            {
                MonoSingleton<jMainManager>.inst.object_Button_PremiumBox.SetActive(false);
            }
        }
    }
    public int getSpecialFisherman()
    {
        if (ES2.Exists(UserData_Special_Fisherman) == true)
        {
            return ES2.Load<int>(UserData_Special_Fisherman);
        }

        return 0;
    }

    public void addSpecialFisherman()
    {
        int count = 0;

        if (ES2.Exists(UserData_Special_Fisherman) == true)
        {
            count = ES2.Load<int>(UserData_Special_Fisherman);
        }

        count += 1;
        
        setSpecialFisherman(count);
    }

    




    /// <summary>
    /// Splits the puzzle total into tabs of 10 and returns how many pieces fall in tab tabIndex
    /// (1-based). With 23 pieces, tab 1 gives 10, tab 3 gives 3, and tab 4 gives -7, which is
    /// clamped to 0.
    /// </summary>
    public int getPuzzleCount(int tabIndex)
    {
		int puzzle = 0;

		if (ES2.Exists (UserData_Puzzle) == true) {
			puzzle = ES2.Load<int> (UserData_Puzzle);
		}

		int count = Mathf.Max(Mathf.Min(puzzle - (tabIndex - 1) * 10, 10), 0);

        return count;
    }

	public int getPuzzle()
	{
		int puzzle = 0;

		if (ES2.Exists (UserData_Puzzle) == true) {
			puzzle = ES2.Load<int> (UserData_Puzzle);
		}

		return puzzle;
	}
	public void setPuzzle(int puzzle)
	{
		ES2.Save<int> (puzzle, UserData_Puzzle);

        jParseManager.inst.setUserData();
    }
	/// <summary>
	/// Each puzzle piece added sends a retention event with the new running total.
	/// </summary>
	public void addPuzzle()
	{
		int puzzle = 0;

		if (ES2.Exists (UserData_Puzzle) == true) {
			puzzle = ES2.Load<int> (UserData_Puzzle);
		}

        puzzle += 1;

        setPuzzle(puzzle);

        FenrivikStats.sendRetention("섬도착 " + puzzle + "번째");
	}

    /// <summary>
    /// A reward counts as claimed once its key exists. setPuzzleRewardState only ever writes true.
    /// </summary>
    public bool getPuzzleRewardState(int index)
    {
        if (ES2.Exists(UserData_Puzzle_Reward + index) == true)
        {
            return true;
        }

        return false;
    }

    public void setPuzzleRewardState(int index)
    {
        ES2.Save<bool>(true, UserData_Puzzle_Reward + index);

        jParseManager.inst.setUserData();
    }


	public void setResetCount(int count)
	{
		ES2.Save<int> (count, UserData_ResetCount);

        jParseManager.inst.setUserData();
    }
	public int getResetCount()
	{
        if (ES2.Exists(UserData_ResetCount) == true)
        {
            return ES2.Load<int>(UserData_ResetCount);
        }

        return 0;
	}

	/// <summary>
	/// Raises the reset count by one through setResetCount, which syncs, then sends a retention
	/// event with the new count.
	/// </summary>
	public void addResetCount()
	{
		int count = 0;

		if (ES2.Exists (UserData_ResetCount) == true) {
			count = ES2.Load<int> (UserData_ResetCount);
		}

		count += 1;
		
		setResetCount (count);

        FenrivikStats.sendRetention ("환생 " + count + "회");
    }

    
    /// <summary>
    /// Per-type counters, keyed by the type string, that record how many retention events of that
    /// type were sent. Missing types read as 0.
    /// </summary>
    public int getIGAW_TypeValue(string type)
    {
        int _result = 0;

        if (ES2.Exists(UserData_IGAW_TypeValue + type) == true)
        {
            _result = ES2.Load<int>(UserData_IGAW_TypeValue + type);
        }

        return _result;
    }

    /// <summary>
    /// Adds exactly one per call regardless of how far the tracked level moved.
    /// </summary>
    public void addIGAW_TypeValue(string type)
    {
        int _result = 0;

        if (ES2.Exists(UserData_IGAW_TypeValue + type) == true)
        {
            _result = ES2.Load<int>(UserData_IGAW_TypeValue + type);
        }

        _result += 1;

        ES2.Save<int>(_result, UserData_IGAW_TypeValue + type);
    }

    public void setPosion(int type, int count)
    {
        ES2.Save<int>(count, UserData_Posion_Count + type);

        jParseManager.inst.setUserData();
    }

    public void addPosion(int type, int count)
    {
        int _result = 0;

        if (ES2.Exists(UserData_Posion_Count + type) == true)
        {
            _result = ES2.Load<int>(UserData_Posion_Count + type);
        }

        _result += count;

        setPosion(type, _result);
    }

    /// <summary>
    /// Consumes one unit of a given type without a floor, so using with a count of 0 stores -1.
    /// </summary>
    public void usePosion(int type)
    {
        int _result = 0;

        if (ES2.Exists(UserData_Posion_Count + type) == true)
        {
            _result = ES2.Load<int>(UserData_Posion_Count + type);
        }

        // A negative result is tolerated here because getPosionCount repairs it on the next read.
        _result -= 1;

        ES2.Save<int>(_result, UserData_Posion_Count + type);

        jParseManager.inst.setUserData();
    }

    /// <summary>
    /// Returns the stored count for a type, defaulting to 0.
    /// </summary>
    public int getPosionCount(int type)
    {
        int _result = 0;

        if (ES2.Exists(UserData_Posion_Count + type) == true)
        {
            _result = ES2.Load<int>(UserData_Posion_Count + type);
        }

        // A negative stored count is reported as 0 and rewritten to 0, which syncs through
        // setPosion. For example, -1 left by usePosion reads as 0.
        if (_result < 0) {
            _result = 0;
            setPosion(type, 0);
        }

        return _result;
    }

    /// <summary>
    /// Masters item levels are stored per index like ghost shop levels, but with no restore flag
    /// and no retention events.
    /// </summary>
    public void setMastersItemLevel(int level, int index)
    {
        ES2.Save<int>(level, UserData_MastersItem_Level + index);


        jParseManager.inst.setUserData();
    }

    public int getMastersItemLevel(int index)
    {
        if (ES2.Exists(UserData_MastersItem_Level + index) == true)
        {
            return ES2.Load<int>(UserData_MastersItem_Level + index);
        }

        return 0;
    }

    /// <summary>
    /// Stores a masters item value per index. Index 3 also affects fishing capacity, so that index
    /// recomputes the fishing max count in the main scene before the sync.
    /// </summary>
    public void setMastersItemValue(int value, int index)
    {
        ES2.Save<int>(value, UserData_MastersItem_Value + index);
        
        if (index == 3) // 낚시대
        {
            if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
            {
                MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
            }
        }


        jParseManager.inst.setUserData();
    }
    public int getMastersItemValue(int index)
    {
        if (ES2.Exists(UserData_MastersItem_Value + index) == true)
        {
            return ES2.Load<int>(UserData_MastersItem_Value + index);
        }

        return 0;
    }
}
