/*
 * Plays a natural disaster event. showNaturalDisaster plays an intro sound and particles, picks a
 * weighted random NaturalDisasterData entry and, after 0.8 seconds, opens the captain's dialogue.
 * Next shows the entry's ment and then the result; Skip jumps straight to showResult. For type 1
 * the result offers OK, which deducts currentBerry gold, or Avoid, which spends one jewel instead;
 * any other type reports that nothing happened. Every exit goes through closeNaturalDisaster,
 * which ends the event, records quest and achievement progress and destroys this object.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Parse;

/// <summary>
/// One row from the locale's NaturalDisasterData XML. Type 1 marks a loss, probability is a weight
/// against a 0..99 roll, and magnification scales the gold at stake.
/// </summary>
public class NaturalDisasterData
{
    public int type;
    public int magnification;
    public int probability;
    public String title = string.Empty;
    public String ment = string.Empty;
}

public class jNaturalDisasterManager : MonoBehaviour
{
    private NaturalDisasterData disasterData_;
    private long currentBerry;
    
    public ParticleSystem particle_Intro; 

    private NaturalDisasterData getNaturalDisasterData()
    {
		List<NaturalDisasterData> list = XmlParser.Read<NaturalDisasterData>(jUserDefine.localeCode + "/NaturalDisasterData", false, false);

        int index = 0;
        // Same weighted pick as the mystery island: subtract each probability from the roll and
        // take the first entry that drives it below zero, otherwise index 0.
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

        long currentGold = MonoSingleton<jUserData>.inst.getGold();
        // Computed for the picked entry. For example, a highest price of 1,000 at magnification 5
        // puts 5,000 gold at stake.
        currentBerry = (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * list[index].magnification;
        // If gold is below the stake, the pick falls back to entry 0. currentBerry keeps the
        // amount computed for the originally picked entry, while entry 0 supplies the type and
        // ment.
        if (currentGold < currentBerry)
        {
            index = 0;
        }
        return list[index];
    }

    public void showNaturalDisaster()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("natural");
        particle_Intro.Play();
        disasterData_ = getNaturalDisasterData();
        // Invoke finds the method by name, so the dialogue appears 0.8 seconds after the intro
        // particles start.
        Invoke("showNaturalDisasterDialogue", 0.8f);
    }

    private void showNaturalDisasterDialogue()
    {
        MonoSingleton<jMainManager>.inst.showShadowBox();
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue("船長", "大変だ。気をつけろ！", true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "We've got trouble! Look out!", true);
        }
        
        MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton_Skip(showResult);
        // Next leads to the entry's own line before the result.
        MonoSingleton<jDialogueManager>.inst.showButton_Next(showNaturalDisasterMent, 0f); 
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Angry");
    }
    
    private void showNaturalDisasterMent(object obj)
    {
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue("船長", disasterData_.ment, true);
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", disasterData_.ment, true);
        }
        MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton_Next(showResult, 0f);
        // Type 1 shows the main character; other types show the captain with a pleased expression,
        // matching the loss or no-loss branch in showResult.
        if (disasterData_.type == 1)
        {
            MonoSingleton<jDialogueManager>.inst.showMainCharacter();
        }
        else
        {
            MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Pleasure");
        }
    }

    /// <summary>
    /// Shared exit for all three result buttons. It changes neither gold nor jewels itself.
    /// </summary>
    private void closeNaturalDisaster()
    {
        MonoSingleton<jMainManager>.inst.hideShadowBox();
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jQuestManager>.inst.completeQuest2(2);
        MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Nature);
        
        Destroy(gameObject);
    }

    private void hideNaturalDisaster1(object obj)
    {
        closeNaturalDisaster();
    }

    private void hideNaturalDisaster2(object obj)
    {
        // Deducts the stake by adding its negative, then closes.
        MonoSingleton<jUserData>.inst.addGold(-1L * currentBerry, true);
        closeNaturalDisaster();
    }

    private void avoidNaturalDisaster(object obj)
    {
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        // With no jewel, only a sound plays and the dialogue stays open, so OK can still be
        // chosen.
        if (jewel < 1)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }
        MonoSingleton<jUserData>.inst.addJewel(-1, true);
        closeNaturalDisaster();
    }

    private void showResult(object obj)
    {
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        
        // Only type 1 offers a choice between losing gold and spending a jewel.
        if (disasterData_.type == 1)
        {
            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, currentBerry.ToString("N0")+"ゴールドがすべてなくなりました。\n(宝石1個で天変地異を避けることもできる。)", true);
                MonoSingleton<jDialogueManager>.inst.showButton1("回避", Color.green, avoidNaturalDisaster, 2, 1);
                MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, hideNaturalDisaster2, 1, 0);
            }
            else
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "You lost " + currentBerry.ToString("N0") + " gold.\n(You can use 1 jewel to avoid it.)", true);
                MonoSingleton<jDialogueManager>.inst.showButton1("Avoid", Color.green, avoidNaturalDisaster, 2, 1);
                MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, hideNaturalDisaster2, 1, 0);
            }
        }
        else
        {
            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "何事も起こっていません。", true);
            }
            else
            {
                MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "Nothing happened.", true);
            }
            MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, hideNaturalDisaster1, 1, 0);
        }
    }
}
