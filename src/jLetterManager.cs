/*
 * Fills a list of letter buttons (prologue, numbered letters, last letter) with localized titles
 * and opens a story panel for the chosen one. The wrap list uses zero or negative indices, and
 * each item stores the negation as its letter number. When there are fewer letters than pooled
 * items, the wrap list is turned off and the items are filled directly. Clicking the prologue
 * replays the intro scene. Any other letter loads its story text from locale XML and animates the
 * panel open.
 */
using UnityEngine;
using System.Collections.Generic;

public class jLetterManager : MonoBehaviour
{
	private List<StoryData> Data_Story = null;

	public GameObject	object_Story;
	public TweenWidth	tw_Story;
	public UILabel 		label_Story;
	public UILabel 		label_Title;
	
	public UIWrapContent wrapContent_List	= null;
	public GameObject[] object_Items		= null;

	private string prologue_ = "Prologue";
	private string epilogue_ = "Last Letter";


	/// <summary>
	/// realIndex 0 gives the prologue and -(Spot_Index_Max+1) gives the last letter. Any other
	/// value gives an ordinal: real 22 gives "22nd", while real 11 has 11/10 == 1 and gives "11th".
	/// </summary>
	void onInitializeItem( GameObject go, int wrapIndex, int realIndex )
	{
		if( realIndex == 0 )
		{
			// The Japanese text replaces the field itself, and clickedButton_Letter also reads
			// epilogue_, so later calls see the value stored here.
			if( MonoSingleton<jUIManager>.inst.isJapanese())	prologue_ = "プロローグ";

			go.GetComponent<jLetterItem>().label_Title.text = prologue_;
		}
		else if( -1 * realIndex == jUserData.Spot_Index_Max + 1 )
		{
			if( MonoSingleton<jUIManager>.inst.isJapanese())	epilogue_ = "最後の手紙";

			go.GetComponent<jLetterItem>().label_Title.text = epilogue_;
		}
		else
		{
			int real = -1 * realIndex;

			if( MonoSingleton<jUIManager>.inst.isJapanese())
			{
				go.GetComponent<jLetterItem>().label_Title.text = ((real) + "番目の手紙");
			}
			else
			{
				if( real % 10 == 1 && real / 10 != 1 ) go.GetComponent<jLetterItem>().label_Title.text = (((real)) + "st Letter");
				else if( real % 10 == 2 && real / 10 != 1 ) go.GetComponent<jLetterItem>().label_Title.text = (((real)) + "nd Letter");
				else if( real % 10 == 3 && real / 10 != 1 ) go.GetComponent<jLetterItem>().label_Title.text = (((real)) + "rd Letter");
				else go.GetComponent<jLetterItem>().label_Title.text = (((real)) + "th Letter");
			}
		}
		// This positive letter number is what clickedButton_Letter reads.
		go.GetComponent<jLetterItem>().index = -1 * realIndex;
	}



	//	서버 통신 수가 많으므로 서버 데이타를 다 확인 했을 때 Letter를 Show 처리 함.

	public void showLetterBox()
	{
		// The callback is set before either branch so that wrap-driven refreshes title items the
		// same way.
		wrapContent_List.onInitializeItem = onInitializeItem;

		int maxIndex = MonoSingleton<jUserData>.inst.getPuzzle();

		// Example: maxIndex 3 with 5 items turns on items 0 to 3 (Prologue, 1st, 2nd, 3rd Letter)
		// and hides item 4.
		if( maxIndex < object_Items.Length )
		{
			wrapContent_List.enabled = false;

			for( int i = 0; i < object_Items.Length; i++ )
			{
				if( i < maxIndex + 1 )
				{
					object_Items[i].SetActive(true);
					onInitializeItem( object_Items[i], 0, -1 * i );
				}
				else
				{
					object_Items[i].SetActive(false);
				}
			}
		}
		else
		{
			// The list scrolls toward negative indices, so this limits it to letters 0 through
			// maxIndex.
			wrapContent_List.minIndex = -1 * maxIndex;
		}
	}

	public void hideLetterBox()
	{
		Destroy( gameObject );
	}

	//	=============================================================================
	//	UI Connect
	//	=============================================================================
	public void clickedButton_HideBox()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		hideLetterBox();
	}
	
	public void clickedButton_Letter( jLetterItem button)
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		if( button.index == 0 )
		{
			hideLetterBox();
			jUIManager.gotoScene(jUIManager.SCENELIST.scIntro);
		}
		else
		{
			// The story XML is loaded once per letter box from the locale folder. The prologue has
			// no entry, so letter 1 reads element 0.
			if( Data_Story == null ) Data_Story = XmlParser.Read<StoryData>( jUserDefine.localeCode + "/StoryData", false, false );		//	XML	로드
			label_Story.text = Data_Story[button.index-1].storyMent;

			int i = button.index;

			if( i == jUserData.Spot_Index_Max + 1 ) label_Title.text = epilogue_;
			else if( MonoSingleton<jUIManager>.inst.isJapanese())
			{
				label_Title.text = ((i) + "番目の手紙");
			}
			else
			{
				if( ((i) % 10) == 1 && ((i) / 10) != 1 ) label_Title.text = (((i)) + "st Letter");
				else if( ((i) % 10) == 2 && ((i) / 10) != 1 ) label_Title.text = (((i)) + "nd Letter");
				else if( ((i) % 10) == 3 && ((i) / 10) != 1 ) label_Title.text = (((i)) + "rd Letter");
				else label_Title.text = (((i)) + "th Letter");
			}

			// The width tween is restarted from its start toward 720 on every open.
			tw_Story.to = 720;
			tw_Story.ResetToBeginning();
			tw_Story.PlayForward();

			object_Story.SetActive(true);
		}
	}
	
	public void clickedButton_HideLetter()
	{
		object_Story.SetActive(false);
	}
}
