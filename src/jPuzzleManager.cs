/*
 * Shows the puzzle window with one tab per puzzle, matched by position: tab number n uses
 * object_puzzleButton[n-1] and object_puzzleTab[n-1]. Progress is jUserData's piece count per
 * puzzle, where each piece is 10 percent and 10 pieces complete the puzzle. showTab stores the
 * 1-based selectedTabIndex, which showOpenAnimation and clickedButton_Reward then read, so a tab
 * must be shown before either is used.
 */
using UnityEngine;

public class jPuzzleManager : MonoBehaviour
{
	public GameObject object_Puzzle;		// 창
	public GameObject[] object_puzzleTab;	// 탭

	public jPuzzleTabButton[] object_puzzleButton;	// 버튼

	public UILabel label_RewardState;
	public UILabel label_Reward;
	public GameObject object_Blind;
	public GameObject object_Complete;

	public GameObject object_RewardButton;

	/// <summary>
	/// Holds a 1-based tab number; every array lookup subtracts 1.
	/// </summary>
	private int selectedTabIndex;

	public void showPuzzle()
	{
		object_Puzzle.SetActive(true);

		for (int i = 0; i < object_puzzleButton.Length; i++)
		{
			// Puzzle numbers start at 1, so button i shows puzzle i+1; 7 pieces give 70%.
			int count = MonoSingleton<jUserData>.inst.getPuzzleCount(i + 1);

			object_puzzleButton[i].setPercent(count * 10);
		}

		// The window always opens on the first tab.
		showTab(1);
	}

	public void closePuzzle()
	{
		object_Puzzle.SetActive(false);
		MonoSingleton<jAudioManager>.inst.playSfx("button");
	}

	public void refreshPercent()
	{

	}

	public void showTab(int tabIndex)
	{
		selectedTabIndex = tabIndex;

		// Only the button and tab at selectedTabIndex are switched on. object_puzzleTab needs at
		// least as many entries as object_puzzleButton.
		for (int i = 0; i < object_puzzleButton.Length; i++)
		{
			if (i + 1 == selectedTabIndex)
			{
				object_puzzleButton[i].setActiveButton(true);
				object_puzzleTab[i].SetActive(true);
			}

			else
			{
				object_puzzleButton[i].setActiveButton(false);
				object_puzzleTab[i].SetActive(false);
			}
		}

		int count = MonoSingleton<jUserData>.inst.getPuzzleCount(selectedTabIndex);

		// The first count pieces are tinted white. Pieces are children named after the tab plus
		// "_1", "_2" and so on, and later pieces are left as they are.
		for (int i = 0; i < count; i++)
		{
			GameObject object_puzzleContent = object_puzzleTab[selectedTabIndex - 1].transform.FindChild(object_puzzleTab[selectedTabIndex - 1].name + "_" + (i + 1)).gameObject;

			object_puzzleContent.GetComponent<UISprite>().color = Color.white;

		}

		// 문구
		if (MonoSingleton<jUIManager>.inst.isJapanese())
		{
			label_RewardState.text = "パズル" + (count * 10) + "％完了";
		}
		else
		{
			label_RewardState.text = "Puzzle " + (count * 10) + "% complete";
		}

	
		label_Reward.text = "x" + jUserData.Puzzle_Reward_Jewel[selectedTabIndex - 1];

		// With fewer than 10 pieces the label is grey and the blind covers the reward. The scale
		// tween is stopped and the scale reset to 1 so the button does not freeze mid-pulse.
		if (count < 10)
		{
			label_RewardState.color = new Color(0.8f, 0.8f, 0.8f);

			object_Blind.SetActive(true);
			object_Complete.SetActive(false);

			object_RewardButton.GetComponent<TweenScale>().enabled = false;
			object_RewardButton.transform.localScale = Vector3.one;
		}

		else
		{
			label_RewardState.color = new Color(1f, 1f, 0f);

			object_Blind.SetActive(false);

			// True is the state clickedButton_Reward sets after paying. When it is true, the
			// complete mark shows; otherwise the button keeps pulsing.
			if (MonoSingleton<jUserData>.inst.getPuzzleRewardState(selectedTabIndex))
			{
				object_Complete.SetActive(true);

				object_RewardButton.GetComponent<TweenScale>().enabled = false;
				object_RewardButton.transform.localScale = Vector3.one;
			}

			else
			{
				object_Complete.SetActive(false);

				object_RewardButton.GetComponent<TweenScale>().enabled = true;
			}
		}
	}

	public void showOpenAnimation(int index)
	{
		// index is the 1-based piece number within the selected tab; enabling its TweenColor plays
		// the reveal.
		GameObject object_puzzleContent = object_puzzleTab[selectedTabIndex - 1].transform.FindChild(object_puzzleTab[selectedTabIndex - 1].name + "_" + (index)).gameObject;
		object_puzzleContent.GetComponent<TweenColor>().enabled = true;
	}

	// 버튼처리 - 탭 변경처리
	public void clickedButton_Tab(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// The tab number is the last character of the button name, so only tabs 1 to 9 can be
		// reached; a name ending in "3" opens tab 3.
		int index = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		showTab(index);
	}

	public void clickedButton_Reward()
	{
		// Here index holds the jewel amount from the reward table, not a position.
		int index = jUserData.Puzzle_Reward_Jewel[selectedTabIndex - 1];
		MonoSingleton<jUserData>.inst.addJewel(index, true);
		MonoSingleton<jUserData>.inst.setPuzzleRewardState(selectedTabIndex);

		if (MonoSingleton<jUIManager>.inst.isJapanese())
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("謝礼として宝石" + index + "個をゲットしました。",
				jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);

		else
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You received " + index + " jewels as payment.",
				jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);

		// This leaves the panel as showTab shows a complete puzzle whose reward is taken.
		object_Blind.SetActive(false);
		object_Complete.SetActive(true);

		object_RewardButton.GetComponent<TweenScale>().enabled = false;
		object_RewardButton.transform.localScale = Vector3.one;


	}
}
