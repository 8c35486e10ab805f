using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of an upgrade table, filled from the data file by XmlParser.Read.
/// </summary>
public class UpgradeData
{
    public string name = string.Empty;
    public int requireLevel;
    public long requireGold;
    public int materialIndex;
    public string materialDesc = string.Empty;
    public int materialCount;
    public int boatSpeed;
    public float fishingSpeed;
    public string desc = string.Empty;
    /// <summary>
    /// reuireJewel is spelled as it stands; renaming it may stop it from matching the data files.
    /// </summary>
    public int reuireJewel;
}

public class jUpgradeDataManager : MonoBehaviour
{
    /// <summary>
    /// Each getter reads and parses the file again on every call, using the current locale folder;
    /// cache the result if you call it often.
    /// </summary>
    public static List<UpgradeData> getUpgradeData_FishBoat() {
        List<UpgradeData> returnList = XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_FishBoat");
        return returnList;
    }

    public static List<UpgradeData> getUpgradeData_FisherMan() {
        List<UpgradeData> returnList = XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_Fisherman");
        return returnList;
    }

    public static List<UpgradeData> getUpgradeData_FishNet() {
        List<UpgradeData> returnList = XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_FishNet");
        return returnList;
    }

    public static List<UpgradeData> getUpgradeData_Bait() {
        List<UpgradeData> returnList = XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_Bait");
        return returnList;
    }

    public static List<UpgradeData> getUpgradeData_Fishery() {
        List<UpgradeData> returnList = XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_Fishery");
        return returnList;
    }

    public static List<UpgradeData> getUpgradeData_FishBowl() {
        List<UpgradeData> returnList = XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_FishBowl");
        return returnList;
    }
}
