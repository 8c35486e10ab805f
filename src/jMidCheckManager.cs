/*
 * Shows a mid-play panel of one of three kinds (free charge, ghost shop, special fisherman), but
 * only after checking that this kind may still appear. showMidCheck runs the gate check for the
 * type. It then pauses the main screen and switches the child objects so that only that kind's
 * content is active under object_MidCheck. The fisherman kind first plays a short scripted
 * dialogue chain, and the panel opens only when its last step calls showMidcheckFisherman. Each
 * button handler hides the panel and restores the side buttons, then ends the event or hands over
 * to the ghost shop or event manager.
 */
using UnityEngine;

public class jMidCheckManager : MonoBehaviour {

    public GameObject object_MidCheck;
    public GameObject object_FreeCharge;
    public GameObject object_GhostShop;
    public GameObject object_Fisherman;

    /// <summary>
    /// ES2 key that marks the ghost shop panel as already shown just by existing; the saved value
    /// itself is never read here.
    /// </summary>
    private static string MidCheck_GhostShop = "MidCheck_GhostShop";

    public enum MidCheckType
    {
        MidCheckType_FreeCharge,
        MidCheckType_Ghostshop,
        MidCheckType_Fisherman
    }
    /// <summary>
    /// param picks the fisherman dialogue: 6 and 8 select their own chains, and any other value
    /// selects the four-step chain written for 10. Other types ignore it.
    /// </summary>
    public void showMidCheck(MidCheckType type, int param = 0)
    {
        if (type == MidCheckType.MidCheckType_FreeCharge)
        {
            // Free charge is offered only while the reset count is 0 or 1. With resetCount 2, 2 +
            // 1 > 2, so the method returns before touching any UI.
            int resetCount = MonoSingleton<jUserData>.inst.getResetCount();
            if (resetCount + 1 > 2) {
                return;
            }
        }
        else if (type == MidCheckType.MidCheckType_Ghostshop)
        {
            // Once the key is saved in the switch below, the ghost shop panel never shows again
            // for this save data.
            if (ES2.Exists (MidCheck_GhostShop))
            {
                return;
            }
        }
		else if( type == MidCheckType.MidCheckType_Fisherman )
		{
			// index becomes the 1-based position of the first special fisherman not yet obtained,
			// or stays 0 when all are true. Example: values {true, false, ...} gives index 2. Only
			// zero or non-zero matters afterwards.
			int index = 0;
			bool[] values = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
			for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
			{
				if(!values[i])
				{
					index = i+1;
					break;
				}
			}
			
			// Every special fisherman is already owned, so there is nothing to offer and the
			// method returns with no UI changes.
			if(index == 0)
			{
				return;
			}
		}
		
        // These calls run only after the gate checks pass, so a refused request leaves the screen
        // untouched. hideMidCheck brings the side buttons back, and every handler except the ghost
        // shop one also calls eventEnd.
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup ();
        MonoSingleton<jMainManager>.inst.eventPlay();
        MonoSingleton<jMainManager>.inst.hideSideButtons();

        // Each case turns its own content on and the other two off, because the same panel is
        // reused for all kinds.
        switch(type)
        {
        case MidCheckType.MidCheckType_FreeCharge:
            object_FreeCharge.SetActive (true);
            object_GhostShop.SetActive (false);
            object_Fisherman.SetActive (false);
            object_MidCheck.SetActive(true);
            break;
        case MidCheckType.MidCheckType_Ghostshop:
            object_FreeCharge.SetActive (false);
            object_GhostShop.SetActive (true);
            object_Fisherman.SetActive (false);
            // Saving at show time is what makes the ES2.Exists check above refuse every later
            // ghost shop request.
            ES2.Save<string>("Checked", MidCheck_GhostShop);
            object_MidCheck.SetActive(true);
            break;
		// Unlike the other cases, object_MidCheck is not activated here; the dialogue chain opens
		// it when the player presses its final button.
		case MidCheckType.MidCheckType_Fisherman:
			object_FreeCharge.SetActive (false);
			object_GhostShop.SetActive (false);
			object_Fisherman.SetActive (true);
			if(param == 6)
            {
                showDialogue1_6(string.Empty);
			}
			else if(param == 8)
            {
				showDialogue1_8(string.Empty);
			}
			else
            {
				showDialogue1_10(string.Empty);
			}
			break;
        default:
            break;
        }
    }

    /// <summary>
    /// First step of the chain for param 6. Like every dialogue step here, it shows the shadow box,
    /// picks the Japanese or English line, shows the name box and sets the supporter portrait. Next
    /// then leads to showDialogue2_6.
    /// </summary>
    void showDialogue1_6(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("航海士", "船長！あの人の釣りの実力、見ましたか？すごい実力者のようです。\n俺たちの船に乗船させてはどうでしょうか？", true);
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Mate", "It seems he is the master, Mr. Captain.\nDo we get him on our boat? ", true);
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showDialogue2_6, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic", 0f, 0f, string.Empty);
    }
    /// <summary>
    /// Last step of the chain for 6. Instead of Next, it offers one yellow button that calls
    /// showMidcheckFisherman.
    /// </summary>
    void showDialogue2_6(object obj)
    {
		MonoSingleton<jMainManager>.inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue ("船長", "す..すごい..\nあれほどの釣りの実力者は、初めてだ。あの方を船にお乗せしろ！！",true);
			MonoSingleton<jDialogueManager>.inst.showButton2("乗せる", Color.yellow, showMidcheckFisherman, 1, 0 );
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue ("Captain", "Wh…Whoa.. \nI’ve never seen anyone with fishing skills like that..\nWe must get him on our boat!",true);
			MonoSingleton<jDialogueManager>.inst.showButton2("Pick him up", Color.yellow, showMidcheckFisherman, 1, 0 );
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
    }

    /// <summary>
    /// First of three steps for param 8; Next leads to showDialogue2_8.
    /// </summary>
    void showDialogue1_8(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("船長", "な、なんだ。あれは！？", true);
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "Those skills are supernatural!", true);
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showDialogue2_8, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
    }
    /// <summary>
    /// Middle step for param 8; Next leads to showDialogue3_8.
    /// </summary>
    void showDialogue2_8(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("航海士", "どう見ても人とは思えません。", true);
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Mate", "I can hardly believe my eyes.", true);
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showDialogue3_8, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic", 0f, 0f, string.Empty);
    }
    /// <summary>
    /// Last step for param 8, ending with the button that opens the fisherman panel.
    /// </summary>
    void showDialogue3_8(object obj)
    {
        MonoSingleton<jMainManager> .inst.showShadowBox ();
        if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue ("船長", "まさか..あの人があの..大漁師？？",true);
            MonoSingleton<jDialogueManager>.inst.showButton2("乗せる", Color.yellow, showMidcheckFisherman, 1, 0 );
        } 
        else 
        {
            MonoSingleton<jDialogueManager>.inst.showDialogue ("Captain", "No way.. He’s a Great Fisher??",true);
            MonoSingleton<jDialogueManager>.inst.showButton2("Pick him up", Color.yellow, showMidcheckFisherman, 1, 0 );
        }
        MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
    }
    /// <summary>
    /// First of four steps, used for param 10 and for any param other than 6 or 8.
    /// </summary>
    void showDialogue1_10(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("航海士", "き、き、来ました。", true);
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Mate", "He.. he.. he.. he’s here.", true);
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showDialogue2_10, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic", 0f, 0f, string.Empty);
    }
    /// <summary>
    /// Second step of the longest chain; Next leads to showDialogue3_10.
    /// </summary>
    void showDialogue2_10(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("船長", "な、なんだ？？まさか、海の怪物か？？", true);
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "What?? What?? Could it be a Sea Monster??", true);
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showDialogue3_10, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
    }
    /// <summary>
    /// Third step; Next leads to the final showDialogue4_10.
    /// </summary>
    void showDialogue3_10(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("航海士", "違います。伝説の、あの方。大漁師が来られました！", true);
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Mate", "No.. It’s he who has been spoken of for generations..\nthe Great Fisher has come!", true);
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showDialogue4_10, 0f);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic", 0f, 0f, string.Empty);
    }
    /// <summary>
    /// Last step of the longest chain, ending with the button that opens the fisherman panel.
    /// </summary>
    void showDialogue4_10(object obj)
    {
		MonoSingleton<jMainManager> .inst.showShadowBox ();
		if (MonoSingleton<jUIManager>.inst.isJapanese ()) 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue ("船長", "何をしているんだ。はやく大漁師をこちらの船にお乗せしろ！！",true);
			MonoSingleton<jDialogueManager>.inst.showButton2("乗せる", Color.yellow, showMidcheckFisherman, 1, 0 );
		} 
		else 
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "Hey!! What are you doing?\nHurry up and get that Great Fisher on our boat!!", true);
			MonoSingleton<jDialogueManager>.inst.showButton2("Pick him up", Color.yellow, showMidcheckFisherman, 1, 0 );
		}
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
    }

    /// <summary>
    /// Shared end of every fisherman chain: it removes the shadow box and dialogue, then opens the
    /// panel that showMidCheck already set to the fisherman content.
    /// </summary>
    void showMidcheckFisherman(object obj)
    {
        MonoSingleton<jMainManager> .inst.hideShadowBox ();
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        object_MidCheck.SetActive(true);
    }
    /// <summary>
    /// Undoes the side-button hiding from showMidCheck. Callers add eventEnd or open the next
    /// screen themselves.
    /// </summary>
    public void hideMidCheck()
    {
        object_MidCheck.SetActive(false);
        MonoSingleton<jMainManager>.inst.showSideButtons();
    }

    public void clickedButton_Close()
    {
        hideMidCheck();
        MonoSingleton<jMainManager>.inst.eventEnd();
    }

    /// <summary>
    /// Does the same as clickedButton_Close.
    /// </summary>
    public void clickedButton_FreeCharge()
    {
        hideMidCheck();
        MonoSingleton<jMainManager>.inst.eventEnd();
    }
    /// <summary>
    /// This path does not call eventEnd; the ghost shop is opened straight away.
    /// </summary>
    public void clickedButton_GhostShop()
    {
        hideMidCheck();
        MonoSingleton<jMainManager>.inst.ghostShopManager.showGhostShop();
    }

    public void clickedButton_Fisherman()
    {
        hideMidCheck();
        // The event is shown before eventEnd runs.
        MonoSingleton<jEventManager>.inst.showEvent(2);
        MonoSingleton<jMainManager>.inst.eventEnd();
    }
}
