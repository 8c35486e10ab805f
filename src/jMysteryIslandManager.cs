/*
 * Plays a mystery island event. showMysteryIsland activates the island visual, picks a weighted
 * random MysteryIslandData entry and opens an intro dialogue with Skip and Next buttons. Each Next
 * runs showMysteryDialogue, which shows one segment of the entry's ment, until the last segment
 * routes Next to showResult; Skip jumps straight there. showResult works out the reward and offers
 * OK, which runs hideMysteryIsland to pay the gold, close the dialogue, record achievement and
 * quest progress and destroy this object. mysteryData_ and currentBerry carry state between these
 * callbacks.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Parse;

/// <summary>
/// One row read from the locale's MysteryIslandData XML. probability is a weight checked against a
/// 0..99 roll, magnification multiplies the highest fish price, and ment holds dialogue segments
/// joined by "($%)".
/// </summary>
public class MysteryIslandData
{
    public int type;
    public int magnification;
    public int probability;
    public String title = string.Empty;
    public String ment = string.Empty;
}

public class jMysteryIslandManager: MonoBehaviour
{
    private MysteryIslandData mysteryData_;
    private long currentBerry;
    
    public  GameObject object_MysteryIsland; 
    
    private int mysteryMentIndex;

    private MysteryIslandData getMysteryIslandData()
    {
		List<MysteryIslandData> list = XmlParser.Read<MysteryIslandData>(jUserDefine.localeCode + "/MysteryIslandData", false, false);

        int index = 0;
        // Weighted pick: each entry's probability is subtracted from a 0..99 roll until the roll
        // goes negative. With weights 50, 30, 20, a roll of 65 becomes 15, then -15, which selects
        // index 1. If no entry drives the roll below zero, index stays 0. An empty list makes
        // list[0] throw.
        int roll = UnityEngine.Random.Range(0, 100);
        Debug.Log("random : " + roll);
        for (int i = 0; i < list.Count; i++)
        {
            roll -= list[i].probability;
            if (roll < 0)
            {
                index = i;
                break;
            }
        }

        return list[index];
    }

    public void showMysteryIsland()
    {
        MonoSingleton<jAudioManager>.inst.playBgm("Mystery");
        object_MysteryIsland.SetActive(true);
        // Resets the index so each showing starts from the first ment segment.
        mysteryMentIndex = 0;

        mysteryData_ = getMysteryIslandData();
        
        MonoSingleton<jMainManager>.inst.showShadowBox();
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "神秘的な雰囲気が漂う島を発見した。", true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "You discovered a mysterious island.", true);
        }
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        // Skip goes straight to the reward and bypasses any remaining segments.
        MonoSingleton<jDialogueManager>.inst.showButton_Skip(showResult);
        MonoSingleton<jDialogueManager>.inst.showButton_Next(showMysteryDialogue, 0.4f);
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
    }

    private void showMysteryDialogue(object obj)
    {
        string[] ment = {"($%)"};
        // The split runs again on every click. Empty pieces are dropped, so leading or doubled
        // separators produce no blank pages.
        var strings = mysteryData_.ment.Split(ment,  StringSplitOptions.RemoveEmptyEntries);
        
        MonoSingleton<jMainManager>.inst.showShadowBox(); 
        MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, strings[mysteryMentIndex], true);
        MonoSingleton<jDialogueManager>.inst.hideNameBox();

        // On the last segment, Next leads to the reward instead of another segment. With three
        // segments, indices 0 and 1 chain back here and index 2 chains to showResult.
        if ((strings.Length - 1) == mysteryMentIndex)
        {
            // 마지막 멘트
            MonoSingleton<jDialogueManager>.inst.showButton_Next(showResult, 0.5f);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showButton_Next(showMysteryDialogue, 0.5f);
        }
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        // The index advances after the buttons are wired, so the next call shows the following
        // segment.
        mysteryMentIndex++;
    }
    
    private void hideMysteryIsland(object obj)
    {
        // Gold is granted only here, when OK is pressed, using the amount computed in showResult.
        MonoSingleton<jUserData>.inst.addGold(currentBerry, true);
        MonoSingleton<jMainManager>.inst.hideShadowBox(); 
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Mystery);
        MonoSingleton<jQuestManager>.inst.completeQuest2(1);
        MonoSingleton<jAudioManager>.inst.playBgm("Main");
        Destroy(gameObject);
    }

    private void showResult(object obj)
    {
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        // The cast applies to the price before multiplying, so the product is computed as long.
        // For example, a top price of 50,000 at magnification 100 gives 5,000,000 gold.
        currentBerry = (long) MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * mysteryData_.magnification;
        
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, currentBerry.ToString("N0") + "ゴールドをゲットした。", true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "You got " + currentBerry.ToString("N0") + " gold.", true);
        }
        MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, hideMysteryIsland, 1, 0);
        // The island visual is hidden once the reward dialogue is up.
        object_MysteryIsland.SetActive(false);
    }
}
