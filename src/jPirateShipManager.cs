/*
 * Runs the pirate-ship card gamble as a chain of dialogue steps, where each button callback shows
 * Japanese or English text and hands the dialogue manager the next callback. showPirateShip starts
 * the chain. From there the player either refuses and goes straight to hidePirateShip, or stakes
 * gold. The stake is deducted at once and kept in jUserDefine.currentGambleBerry. A card click
 * then starts a coroutine that reveals a random result. The fields isCardClicked, lastResult and
 * winCount carry state between steps, and hidePirateShip pays out stake times 3^winCount only
 * after a win, then resets that state and ends the event.
 */
using System.Collections;
using UnityEngine;

public class jPirateShipManager : MonoBehaviour
{
	public GameObject object_Cards;
	public ParticleSystem[] particle_Cards;
	public SpriteRenderer[] renderer_Cards;
	public Sprite[] sprite_Cards;
	
	/// <summary>
	/// Allows one card pick per deal: set on the first click, cleared when a new stake is dealt or
	/// the player leaves.
	/// </summary>
	bool isCardClicked;
	/// <summary>
	/// 0 means no result yet, 1 a win and 2 a loss; the summary text and the payout in
	/// hidePirateShip both branch on it.
	/// </summary>
	int lastResult;
	/// <summary>
	/// Number of wins so far in this event; it is the exponent of the payout multiplier and is only
	/// reset in hidePirateShip.
	/// </summary>
	int winCount;
	
	/// <summary>
	/// Event entry point: switches to the pirate music, hides the side buttons, dims the screen and
	/// opens the first dialogue line.
	/// </summary>
	public void showPirateShip()
	{
		MonoSingleton<jAudioManager>.inst.playBgm("Pirate");
		MonoSingleton<jMainManager>.inst.hideSideButtons();
		MonoSingleton<jMainManager>.inst.showShadowBox();
		
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("船長", "大変だ！海賊船だ！", true);	
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Captain", "Here comes trouble!\nPirate ship right ahead!", true);					
		}
		
		MonoSingleton<jDialogueManager>.inst.showNameBox();			
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_ShowTwistedFate, 0.0f);		
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0.0f, 0.0f, "Character_TalkBasic_Default");		
	}
	
	void clickedButton_ShowTwistedFate(object obj) {
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "や～や〜\n心配すんな。ただ暇つぶしに来ただけなんだから。", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "Woah!\nI just came to have some fun and not worry.", true);
		}
		
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_TwistedFateNext1, 0.0f);		
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Fake", 0.0f, 0.0f, string.Empty);		
	}
	
	void clickedButton_TwistedFateNext1(object obj) {
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "ここに赤、黄、青の3枚のカードがある。\n黄色のカードがどこにあるか当てたら、かけた金の3倍をやろう。\nただしハズレたら、金は全部俺のものだ。", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "I’ve for a red card, a yellow card, and a blue card. \nIf you can guess where the yellow card is, I’ll give you three times more money.\nBut if you guess wrong, the money is all mine. ", true);
		}
		
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_TwistedFateNext2, 0.0f);		
	}
	
	void clickedButton_TwistedFateNext2(object obj) {
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "ツイストフェイク船長がギャンブルを提案しています。\nどうしますか？", true);
			// The two buttons split the chain: refusing leads to hidePirateShip with no result,
			// accepting leads to the stake input.
			MonoSingleton<jDialogueManager>.inst.showButton1("しない", Color.white, clickedButton_Refuse, 1, 0);
			MonoSingleton<jDialogueManager>.inst.showButton2("する", Color.magenta, clickedButton_ShowInputField, 1, 0);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "Captain Twea is trying to gamble with you.\nWill you gamble?", true);
			MonoSingleton<jDialogueManager>.inst.showButton1("No", Color.white, clickedButton_Refuse, 1, 0);
			MonoSingleton<jDialogueManager>.inst.showButton2("Yes", Color.magenta, clickedButton_ShowInputField, 1, 0);
		}
		
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
	}
		
	void clickedButton_Refuse(object obj) {
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "全くおもしろくない奴だな。\n時にはパアッとやるのもいいもんだぜ。\n仕方がない。またにしよう。　", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "What a bore..\nA bit of gambling from time to time gets the blood pumping.\nOh well, next time, I guess..", true);
		}	
		
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(hidePirateShip, 0.0f);		
	}
	
	void clickedButton_ShowInputField(object obj) {
		// Cards stay hidden while the stake is entered and only appear once clickedButton_ShowCard
		// accepts a stake.
		object_Cards.SetActive(false);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "賭けは自由！\nだが、少なくとも1,000ゴールド以上だ！", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "You’re free to bet, but betting’s not free.\nThe stake is 1,000 gold minimum!", true);
		}
		
		MonoSingleton<jDialogueManager>.inst.showInputField();
		MonoSingleton<jDialogueManager>.inst.showNameBox();		
		MonoSingleton<jDialogueManager>.inst.showMainCharacter();		
		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, clickedButton_ShowCard, 1, 0);		
	}
	
	IEnumerator playCardSound()
	{
		// Plays three card sounds, at 0.21, 0.63 and 1.05 seconds after the deal starts.
		yield return new WaitForSeconds(0.21f);
		
		for(int i=0; i < 3; ++i)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("card");
			yield return new WaitForSeconds(0.42f);
		}
	}
	
	void clickedButton_ShowCard(object obj) {
		// A zero stake or one above the player's current gold returns before any gold is deducted
		// or any card is shown.
		long berry_ = MonoSingleton<jDialogueManager>.inst.getInputFieldValue();
				
		if(berry_ == 0)
		{
			return;
		}
		
		if(berry_ > MonoSingleton<jUserData>.inst.getGold())
		{
			return;
		}
		
		// The stake goes into shared static state because the summary and payout steps read it
		// later; since it is deducted here, a loss needs no further gold change.
		jUserDefine.currentGambleBerry = berry_;
		MonoSingleton<jUserData>.inst.addGold(-1 * berry_, true);
		// Cleared only once a stake is dealt, so a card can be picked again in the new round.
		isCardClicked = false;
		
		object_Cards.SetActive(true);
		object_Cards.GetComponentInChildren<Animation>().Play();
		StartCoroutine("playCardSound");
		
		// All three cards get sprite index 0 before the reveal; indices 1 to 3 are the result
		// faces picked in showResult.
		renderer_Cards[0].sprite = sprite_Cards[0];
		renderer_Cards[1].sprite = sprite_Cards[0];
		renderer_Cards[2].sprite = sprite_Cards[0];
		
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "さあ！\n黄色のカードはどこにある？", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "So!\nWhere is that yellow card?", true);
		}
		
		MonoSingleton<jDialogueManager>.inst.hideInputField();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
	}
	
	/// <summary>
	/// The card number is the last character of the button's name, 1-based. For example, "Card2"
	/// gives 2, which plays particle 1 and reveals renderer 1. A non-digit last character makes
	/// int.Parse throw.
	/// </summary>
	public void clickedButton_Card(GameObject button) {
		if(!isCardClicked)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("button");
			isCardClicked = true;
			int index = int.Parse(button.name.Substring(button.name.Length - 1, 1));
			particle_Cards[index - 1].Play();
			StartCoroutine(showResult(index - 1));
		}
	}
	
	/// <summary>
	/// The result does not depend on which card was picked. rand_ is in [0, 1000): 0–399 gives type
	/// 1 (win, 40%), 400–699 gives type 2 (30%) and 700–999 gives type 3 (30%). For example, 523
	/// gives type 2.
	/// </summary>
	IEnumerator showResult(int index) {
		yield return new WaitForSeconds(0.5f);
				
		int rand_ = UnityEngine.Random.Range(0, 1000);
		int type_ = 1;
		
		if(rand_ < 400)
		{
			type_ = 1;
		}
		else if(rand_ < 700)
		{
			type_ = 2;
		}
		else
		{
			type_ = 3;
		}
		
		// Only the picked card shows its face; the other two keep sprite 0.
		renderer_Cards[index].sprite = sprite_Cards[type_];
		yield return new WaitForSeconds(1.0f);
		
		finishedAnimation(type_);
	}
	
	/// <summary>
	/// A win increments winCount before the amount is shown, so the first win shows stake × 3 and a
	/// second straight win shows stake × 9. No gold is paid here; that happens in hidePirateShip.
	/// </summary>
	void finishedAnimation(int type) {
		
		if(type == 1)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("pirate_win");
			lastResult = 1;
			++winCount;
			MonoSingleton<jDialogueManager>.inst.showWinBerry(jUserDefine.currentGambleBerry * (long) Mathf.Pow(3, winCount));
			
			if(MonoSingleton<jUIManager>.inst.isJapanese())
			{
				MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "ちぇ、運がいい奴だな。\n約束通り3倍やるよ。\nさあ、続けてもう1回勝負しようぜ！", true);
				MonoSingleton<jDialogueManager>.inst.showButton1("しない", Color.white, clikcedButton_NoThanks, 1, 0);
				MonoSingleton<jDialogueManager>.inst.showButton2("する", Color.magenta, clickedButton_Retry, 1, 0);
			}
			else
			{
				MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "Shoot.. What a stroke of luck.\nI’ll pay you three times more as promised..\nLet’s have another round!", true);
				MonoSingleton<jDialogueManager>.inst.showButton1("No", Color.white, clikcedButton_NoThanks, 1, 0);
				MonoSingleton<jDialogueManager>.inst.showButton2("Yes", Color.magenta, clickedButton_Retry, 1, 0);
			}
			
			// Called once for every winning reveal.
			MonoSingleton<jQuestManager>.inst.completeQuest2(3);
		}
		else if(type == 2)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("pirate_lose");
			// Types 2 and 3 both record a loss. The stake was already deducted when dealing, so a
			// loss only changes the display.
			lastResult = 2;
			MonoSingleton<jDialogueManager>.inst.showLoseBerry();
			
			if(MonoSingleton<jUIManager>.inst.isJapanese())
			{
				MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "ハハ！俺の勝ちだ！\nこれは赤のカードだ！", true);
			}
			else
			{
				MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "Haha! I win! You were wrong.\nThat’s the red card!", true);
			}
			
			// A loss offers no retry; the chain goes straight to the farewell.
			MonoSingleton<jDialogueManager>.inst.showButton_Next(clikcedButton_NoThanks, 0.0f);
		}
		else
		{
			MonoSingleton<jAudioManager>.inst.playSfx("pirate_lose");
			lastResult = 2;
			MonoSingleton<jDialogueManager>.inst.showLoseBerry();
			
			if(MonoSingleton<jUIManager>.inst.isJapanese())
			{
				MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "ハハ！俺の勝ちだ！\nこれは青のカードだ！", true);
			}
			else
			{
				MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "Haha! I win! You were wrong.\nThat’s the blue card!", true);
			}
			
			MonoSingleton<jDialogueManager>.inst.showButton_Next(clikcedButton_NoThanks, 0.0f);
		}
	}
	
	void clickedButton_Retry(object obj) {
		// Both amount displays are hidden before the new deal so neither stays on screen during
		// it.
		MonoSingleton<jDialogueManager>.inst.hideWinBerry();
		MonoSingleton<jDialogueManager>.inst.hideLoseBerry();
		// A retry deals again from the input field value, deducting that stake a second time, and
		// overwrites currentGambleBerry with it; winCount is kept, so the multiplier keeps
		// growing. A stake over the player's gold deals nothing, and the picked card stays locked.
		clickedButton_ShowCard(string.Empty);
	}
	
	/// <summary>
	/// Leaves after a win or a loss. The cards are hidden and can be picked again, but lastResult
	/// and winCount stay as they are for the summary and payout steps.
	/// </summary>
	void clikcedButton_NoThanks(object obj) {
		object_Cards.SetActive(false);
		isCardClicked = false;
		
		MonoSingleton<jDialogueManager>.inst.hideWinBerry();
		MonoSingleton<jDialogueManager>.inst.hideLoseBerry();
		MonoSingleton<jDialogueManager>.inst.showMainCharacter();
		
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("ツイストフェイク", "おかげで楽しませてもらったよ。\nじゃ、またな。\nゴールドをたくさん稼いでおけよ。ははは！", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue("Twist Fake", "That was greeaaat fun.\nCome back soon.\nTo make me rich that is. Hahaha!", true);
		}
		
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clikcedButton_Close, 0.0f);		
	}
	
	/// <summary>
	/// Builds the summary with the same formula as the payout. For example, a stake of 2,000 with
	/// winCount 2 shows 18,000. "N0" adds group separators for the current culture. If lastResult
	/// is 0, text_ stays empty.
	/// </summary>
	void clikcedButton_Close(object obj) {
		string text_ = string.Empty;
		
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			if(lastResult == 1)
			{
				text_ = "ギャンブルで、" + (jUserDefine.currentGambleBerry * (long) Mathf.Pow(3, winCount)).ToString("N0") + "ゴールドをゲットしました。";	
			}
			else if(lastResult == 2)
			{
				text_ = "ギャンブルで、" + jUserDefine.currentGambleBerry.ToString("N0") + "ゴールドを失いました。";	
			}
		}
		else
		{
			if(lastResult == 1)
			{
				text_ = "You won " + (jUserDefine.currentGambleBerry * (long) Mathf.Pow(3, winCount)).ToString("N0") + " golds gambling.";	
			}
			else if(lastResult == 2)
			{
				text_ = "You lost " + jUserDefine.currentGambleBerry.ToString("N0") + " gold gambling.";	
			}
		}
		
		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, text_, true);				
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		MonoSingleton<jDialogueManager>.inst.hideNameBox();		
		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.yellow, hidePirateShip, 1, 0);		
	}
	
	/// <summary>
	/// Reached from the summary's OK button, or from refusing, where lastResult is still 0 and
	/// nothing is paid. Because the stake was deducted at the deal, a win of n rounds nets stake ×
	/// (3^n − 1).
	/// </summary>
	void hidePirateShip(object obj) {
		if(lastResult == 1)
		{
			MonoSingleton<jUserData>.inst.addGold(jUserDefine.currentGambleBerry * (long) Mathf.Pow(3, winCount), true);
			MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Pirate);
		}
		
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jMainManager>.inst.showSideButtons();
		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		
		// Clearing the shared stake and the result fields lets the next pirate event start fresh.
		jUserDefine.currentGambleBerry = 0;
		winCount = 0;
		lastResult = 0;
		
		// Reports the end of the event to the main manager, then restores the main music.
		MonoSingleton<jMainManager>.inst.eventEnd();
		MonoSingleton<jAudioManager>.inst.playBgm("Main");
	}
}
