/*
 * Holds one player's saved progress as a flat record of public auto-properties.
 * jParseManager.setUserData fills every property from the game state, sets UserID and passes the
 * record to BecomeParseServer.SaveData, while loginSuccess passes an empty instance to LoadData as
 * the record type. Loading does not read these properties back: dataLoadSuccess reads the stored
 * object by key strings identical to the property names, so the two must stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.UI;

public class UserData
{
    string userData_Name = string.Empty;
    float userData_Distance = 0.0f;
    int userData_DistanceLevel = 0;
    int userData_Level_Fishery = 0;
    int userData_Level_Fishboat = 0;
    int userData_Level_SpecialFisherman = 0;
    int userData_Level_Fisherman = 0;
    int userData_Level_Fishnet = 0;
    int userData_Level_Bait = 0;
    IList<int> userData_Level_Pet;
    IList<int> userData_Level_GhostShop;
    IList<int> userData_Level_GhostShopValue;
    int userData_Level_Fishbowl = 0;
    IList<int> userData_Level_Quest;
    int userData_Level_Puzzle = 0;
    long userData_Gold = 0;
    int userData_Jewel = 0;
    int userData_Blackpearl = 0;
    int userData_Lottery = 0;
    IList<int> userData_Posion;
    IDictionary<string, int> userData_Seamonster;
    IDictionary<string, string> userData_Reward_Puzzle;
    IList<string> userData_Reward_Coupon;
    int userData_ResetCount = 0;
    IList<int> userData_MastersItem_Level;
    IList<int> userData_MastersItem_Value;
    string userID = string.Empty;

    public string UserData_Name{
        get; set;
    }

    public float UserData_Distance{
        get; set;
    }

    public int UserData_DistanceLevel{
        get; set;
    }

    public int UserData_Level_Fishery{
        get; set;
    }

    public int UserData_Level_Fishboat{
        get; set;
    }

    /// <summary>
    /// Holds one number, not the flags: the highest set 1-based index. Flags {true, false, true}
    /// save as 3, and loading then sets indexes 1 to 3.
    /// </summary>
    public int UserData_Level_SpecialFisherman{
        get; set;
    }

    public int UserData_Level_Fisherman{
        get; set;
    }

    public int UserData_Level_Fishnet{
        get; set;
    }

    public int UserData_Level_Bait{
        get; set;
    }

    public IList<int> UserData_Level_Pet{
        get; set;
    }

    public IList<int> UserData_Level_GhostShop{
        get; set;
    }

    public IList<int> UserData_Level_GhostShopValue{
        get; set;
    }

    public int UserData_Level_Fishbowl{
        get; set;
    }

    /// <summary>
    /// Written with three entries, for quest requests 1 to 3.
    /// </summary>
    public IList<int> UserData_Level_Quest{
        get; set;
    }

    public int UserData_Level_Puzzle{
        get; set;
    }

    public long UserData_Gold{
        get; set;
    }

    public int UserData_Jewel{
        get; set;
    }

    public int UserData_Blackpearl{
        get; set;
    }

    public int UserData_Lottery{
        get; set;
    }

    /// <summary>
    /// Four counts; entry i belongs to index i+1 on both save and load.
    /// </summary>
    public IList<int> UserData_Posion{
        get; set;
    }

    public IDictionary<string, int> UserData_Seamonster{
        get; set;
    }

    /// <summary>
    /// Keys "1" to "5", each valued "1" or "0"; loading applies only the "1" entries.
    /// </summary>
    public IDictionary<string, string> UserData_Reward_Puzzle{
        get; set;
    }

    public IList<string> UserData_Reward_Coupon{
        get; set;
    }

    public int UserData_ResetCount{
        get; set;
    }

    /// <summary>
    /// The level and value lists are written with seven entries each, entry i for item i+1.
    /// </summary>
    public IList<int> UserData_MastersItem_Level{
        get; set;
    }

    public IList<int> UserData_MastersItem_Value{
        get; set;
    }
        
    /// <summary>
    /// Login type name followed by login id, e.g. Type_Guest plus the device id; the same string is
    /// the key the record is loaded by.
    /// </summary>
    public string UserID{
        get; set;
    }
}
