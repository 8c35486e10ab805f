/*
 * Loads the upgrade tables for six kinds of gear as lists of UpgradeData, each read through
 * XmlParser.Read from a path prefixed with jUserDefine.localeCode. Every call reads the data
 * again; nothing is cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of an upgrade table, filled in by XmlParser.Read.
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
    public int reuireJewel;
}

public class jUpgradeDataManager : MonoBehaviour
{
    /// <summary>
    /// Because the path is the locale code plus a fixed table name, each locale folder must hold
    /// its own copy of the table.
    /// </summary>
    public static List<UpgradeData> getUpgradeData_FishBoat() {
        return XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_FishBoat");
    }

    public static List<UpgradeData> getUpgradeData_FisherMan() {
        return XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_Fisherman");
    }

    public static List<UpgradeData> getUpgradeData_FishNet() {
        return XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_FishNet");
    }

    public static List<UpgradeData> getUpgradeData_Bait() {
        return XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_Bait");
    }

    public static List<UpgradeData> getUpgradeData_Fishery() {
        return XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_Fishery");
    }

    public static List<UpgradeData> getUpgradeData_FishBowl() {
        return XmlParser.Read<UpgradeData>(jUserDefine.localeCode + "/UpgradeData_FishBowl");
    }
}
