/*
 * Builds and steps through the reward popup shown after a level-up. showAppellationReward always
 * grants one lottery ticket. When the player's level has pulled ahead of the stored puzzle count,
 * it also adds a puzzle piece, shows the piece's sprite and loads the matching story letter. It
 * then calls showAppellation, which either defers the popup while an event is running or hands
 * control to the main manager's arrival coroutine. The button handlers move the popup between the
 * bottle, story and reward views. Confirm on the reward view ends the sequence by opening the
 * puzzle tab and restarting map progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppellationData
{
    public int number;
    public float partDistance;
    public float totalDistance;
    public float distance1;
    public float distance2;
    public float distance3;
    public float distance4;
    public float distance5;
    public int reward;

    public string title = string.Empty;
}

/// <summary>
/// One row of the locale StoryData XML; showAppellationReward picks a row by the player's level.
/// </summary>
public class StoryData
{
    public int index;
    public string storyMent = string.Empty;
}

public class jAppellationManager : MonoBehaviour {

    #region ENUM
    public enum AppellationType
    {
        AppellationType_None,
        AppellationType_Single,
        AppellationType_Dual
    }
    #endregion

    #region PUBLIC VARIABLES
    // child
    public GameObject object_Appellation;
    public GameObject object_Treasure;
    public GameObject object_StoryBottle;
    public GameObject object_PuzzleAndLottery;

    public UISprite sprite_Puzzle;
    public UILabel label_Desc1;

    public GameObject object_Story;
    public TweenWidth tw_Story;
    public UILabel label_Story;
    public UILabel label_Title;

    /// <summary>
    /// Filled on the first reward and kept for later calls; row i holds the text for letter number
    /// i + 1.
    /// </summary>
    List<StoryData> Data_Story;
    #endregion

    #region FUNCTIONS
    /// <summary>
    /// 칭호보상 띄우기
    /// </summary>
    /// <param name="type">칭호 종류</param>
    /// <param name="data">칭호 데이터</param>
    public void showAppellationReward(AppellationType type, AppellationData data = null)
    {
        //퍼즐보관함의 퍼즐들의 수 보다 플레이어의 레벨이 높을 때
        if((MonoSingleton<jUserData>.inst.getLevel() - 1) > MonoSingleton<jUserData>.inst.getPuzzle())
        {
            //퍼즐 보관함에 퍼즐을 추가
            MonoSingleton<jUserData>.inst.addPuzzle();

            //퍼즐 인덱스 구하기
            int puzzleTabIndex = (MonoSingleton<jUserData>.inst.getLevel() - 2) / 10 + 1;
            // Together with the tab index on the line above, this splits the level into groups of
            // ten. Level 13 gives (13 - 2) / 10 + 1 = 2 for the tab and (13 - 2) % 10 + 1 = 2 for
            // the piece, so the sprite is puzzle2_2. A piece is only added when level - 1 exceeds
            // the stored count, e.g. level 13 with 11 pieces.
            int puzzleIndex = (MonoSingleton<jUserData>.inst.getLevel() - 2) % 10 + 1;

            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                // zone is indexed by the tab number minus one, so tabs 1 to 5 map to the five
                // names in order.
                string[] zone = {"東の海", "西の海", "南の海", "北の海", "偉大な航路"};
                label_Desc1.text = zone[puzzleTabIndex - 1] + "、海の" + puzzleIndex + "番目の宝物と宝くじ1枚を\nゲットしました！";
            }
            else
            {
                string[] zone = {"Eastern Sea", "Western Sea", "Southern Sea", "Northern Sea", "The Great Seaway"};
                label_Desc1.text = "You got " + zone[puzzleTabIndex - 1] + " Treasure #" + puzzleIndex + " and 1 Lotto ticket!";
            }

            // The sprite name combines the tab and piece numbers, matching the tab and piece that
            // Confirm later opens in the puzzle screen.
            sprite_Puzzle.spriteName = "puzzle" + puzzleTabIndex + "_" + puzzleIndex;

            // Free aspect plus MakePixelPerfect first sizes the widget to the sprite's own pixels,
            // so the 114 limit below is checked against the real image size.
            sprite_Puzzle.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            sprite_Puzzle.MakePixelPerfect();

            // Shrinks the longer side to 114 and lets the aspect setting derive the other side: a
            // 200 x 100 sprite is set by width to 114 x 57, while a sprite already within 114
            // keeps its pixel size.
            if(Mathf.Max(sprite_Puzzle.width, sprite_Puzzle.height) > 114)
            {
                if(sprite_Puzzle.width > sprite_Puzzle.height)
                {
                    sprite_Puzzle.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    sprite_Puzzle.SetDimensions(114, 0);
                }
                else
                {
                    sprite_Puzzle.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    sprite_Puzzle.SetDimensions(0, 114);
                }
            }

            // Picks the clip variant that includes the puzzle piece, while the else branch picks
            // the lottery-only one. The story bottle is shown only here, so a letter is offered
            // only on level-ups that add a piece.
            object_PuzzleAndLottery.GetComponent<Animation>().clip = object_PuzzleAndLottery.GetComponent<Animation>().GetClip("ShowPuzzleAndLottery1");

            object_StoryBottle.SetActive(true);

            object_Treasure.SetActive(false);
        }
        else
        {
            if(MonoSingleton<jUIManager>.inst.isJapanese())
            {
                label_Desc1.text = "幸運の宝くじ1枚をゲットしました！";
            }
            else
            {
                label_Desc1.text = "You got 1 Lotto ticket!";
            }

            object_PuzzleAndLottery.GetComponent<Animation>().clip = object_PuzzleAndLottery.GetComponent<Animation>().GetClip("ShowPuzzleAndLottery2");

            object_StoryBottle.SetActive(false);

            object_Treasure.SetActive(true);
        }

        // Both branches grant exactly one lottery ticket.
        MonoSingleton<jUserData>.inst.addLottery(1, false);

        if(Data_Story == null)
        {
            // Loaded once from the locale folder and cached in Data_Story for later rewards.
            Data_Story = XmlParser.Read<StoryData>(jUserDefine.localeCode + "/StoryData", false, false);
        }

        // Row level - 2 pairs with the title number level - 1 set below: at level 13 row 11 is
        // shown as the 12th letter.
        label_Story.text = Data_Story[MonoSingleton<jUserData>.inst.getLevel() - 2].storyMent;

        int level = MonoSingleton<jUserData>.inst.getLevel() - 1;
        if(MonoSingleton<jUIManager>.inst.isJapanese())
        {
            label_Title.text = level + "番目の手紙";
        }
        else
        {
            // Picks the English ordinal suffix from the last digit, with the tens check sending
            // 11, 12 and 13 to th: 21 gives 21st, 12 gives 12th.
            if(level % 10 == 1 && (level / 10) != 1)
                label_Title.text = level + "st Letter";
            else if(level % 10 == 2 && (level / 10) != 1)
                label_Title.text = level + "nd Letter";
            else if(level % 10 == 3 && (level / 10) != 1)
                label_Title.text = level + "rd Letter";
            else
                label_Title.text = level + "th Letter";
        }

        // The popup is shown only after every label is filled, so the reward content is complete
        // whether it appears now or later.
        showAppellation();
    }

    /// <summary>
    /// 상장띄우기
    /// </summary>
    public void showAppellation()
    {
        // While an event is playing, nothing is shown here. The isWatingArriveIsland flag records
        // that the arrival popup is still waiting.
        if(jUserDefine.isPlayingEvent)
        {
            //물고기 줍기에서는 즉각적으로 출력하지 않고 끝난 이후에 출력되도록 한다
            jUserDefine.isWatingArriveIsland = true;
            return;
        }

        MonoSingleton<jMainManager>.inst.hideSideButtons();
        // Starts the coroutine by name on the main manager, so it runs on that object rather than
        // on this popup.
        MonoSingleton<jMainManager>.inst.StartCoroutine("showArriveIsland");
    }

    public void clickedButton_StoryBottle()
    {
        // Ignores taps while the bottle animation is still playing, so the sounds and showStory
        // are not scheduled twice.
        if(object_StoryBottle.GetComponent<Animation>().isPlaying)
            return;

        MonoSingleton<jAudioManager>.inst.playSfx("glasstouch");
        object_StoryBottle.GetComponent<Animation>().Play();

        // The letter sound is timed at one fifth of the clip length and showStory at its end; a 2
        // second clip gives 0.4 s and 2 s.
        Invoke("playLetterSound", object_StoryBottle.GetComponent<Animation>().clip.length / 5f);
        
        Invoke("showStory", object_StoryBottle.GetComponent<Animation>().clip.length);
    }

    void playLetterSound()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("glassletter");
    }

    public void showStory()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("glassletter2");
        // Swaps the bottle for the story panel inside the popup and restarts the width tween from
        // its beginning, so the letter unrolls again each time.
        object_StoryBottle.SetActive(false);
        object_Appellation.SetActive(true);
        object_PuzzleAndLottery.SetActive(false);
        object_Story.SetActive(true);
        tw_Story.ResetToBeginning();
        tw_Story.PlayForward();
    }

    public void clickedButton_RewardBox()
    {
        // Shows the puzzle and lottery view in place of the story; Confirm then treats this view
        // as the final step.
        MonoSingleton<jAudioManager>.inst.playSfx("reward");
        object_Appellation.SetActive(true);
        object_PuzzleAndLottery.SetActive(true);
        object_Story.SetActive(false);
    }

    public void clickedButton_Confirm()
    {
        // Confirm acts on whichever view is open. Closing the story hides the popup with the
        // treasure showing, closing the reward view finishes the whole sequence, and anything else
        // just hides the popup.
        if(object_Story.activeSelf)
        {
            object_Story.SetActive(false);
            object_Appellation.SetActive(false);
            object_StoryBottle.SetActive(false);
            object_Treasure.SetActive(true);
        }
        else if(object_PuzzleAndLottery.activeSelf)
        {
            object_PuzzleAndLottery.SetActive(false);
            object_Appellation.SetActive(false);

            // Opens the puzzle screen when the level is above the puzzle count, which holds after
            // a piece was added in showAppellationReward, e.g. level 13 with 12 pieces.
            if(MonoSingleton<jUserData>.inst.getLevel() > MonoSingleton<jUserData>.inst.getPuzzle())
            {
                MonoSingleton<jMainManager>.inst.puzzleManager.showPuzzle();

                if(MonoSingleton<jUserData>.inst.getLevel() > 1)
                {
                    // Uses the same split into groups of ten as showAppellationReward, so the
                    // opened tab and animated piece match the sprite shown in the reward.
                    MonoSingleton<jMainManager>.inst.puzzleManager.showTab((MonoSingleton<jUserData>.inst.getLevel() - 2) / 10 + 1);
                    MonoSingleton<jMainManager>.inst.puzzleManager.showOpenAnimation((MonoSingleton<jUserData>.inst.getLevel() - 2) % 10 + 1);
                }
                else
                {
                    // At level 1 the piece number would come out as (1 - 2) % 10 + 1 = 0, so only
                    // the first tab is opened without a piece animation.
                    MonoSingleton<jMainManager>.inst.puzzleManager.showTab(1);
                }
            }

            MonoSingleton<jMainManager>.inst.setAppellationData();

            MonoSingleton<jMainManager>.inst.showSideButtons();
            MonoSingleton<jMainManager>.inst.showLeaveIsland();

            // Map progress and the lottery display resume only after the player dismisses this
            // view.
            MonoSingleton<jMainManager>.inst.StartCoroutine("addMapDistance");

            MonoSingleton<jMainManager>.inst.refreshData_Lottery();
        }
        else
        {
            object_Appellation.SetActive(false);
        }
    }
    #endregion
}
