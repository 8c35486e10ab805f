/*
 * Handles one covered cell in the lottery grid. Opening a cell reports a hit or a miss to
 * lotteryManager and swaps the cover sprite.
 */
using UnityEngine;

public class jLotteryItem : MonoBehaviour
{
	public bool isItem = false;
	public bool isLast = false;
	public bool isOpened = false;
	
    public UISprite sprite_Item;
    public GameObject object_ItemCover;

	public int itemIndex = 1;
	public Vector2 itemCoordi = Vector2.zero;

	public int examIndex = 1;

	// Use this for initialization
	void Start ()
	{
		// Renames the object with a two-digit index, and derives a 1-based (row, column) in a
		// five-wide grid: itemIndex 7 gives (2,2) and 5 gives (1,5).
		name = "Item_Lottery" + itemIndex.ToString("00");

		itemCoordi = new Vector2((itemIndex-1) / 5 + 1, (itemIndex-1) % 5 + 1);
	}

	/// <summary>
	/// Marks the cell as the latest one opened and blocks further clicks. A hit also reveals the
	/// fish with examIndex.
	/// </summary>
	public void clickedButton_Open()
	{
		isLast = true;
		isOpened = true;
		setClickEnable(false);
		
		if(isItem)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("correct");

			MonoSingleton<jMainManager>.inst.lotteryManager.clickedItem_Success(examIndex);
			
			sprite_Item.gameObject.SetActive(true);
			
			object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game_o";
			object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game_o";
		}
		else
		{
			MonoSingleton<jAudioManager>.inst.playSfx("incorrect");

			MonoSingleton<jMainManager>.inst.lotteryManager.clickedItem_Fail();
			
			object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game_last_x";
			object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game_last_x";
		}
	}
	
	/// <summary>
	/// Re-covers the cell and enables clicks. Index 0 keeps the previous fish sprite.
	/// </summary>
	public void setItem(int index = 0, int exam = 0, bool item = false)
	{
		isItem = item;
		examIndex = exam;

		isLast = false;
		isOpened = false;
		
		if(index != 0)
		{
            sprite_Item.spriteName = "fish" + index;
		}
		
		sprite_Item.gameObject.SetActive(false);
		
		setClickEnable(true);
		
		object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game";
		object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game";

		object_ItemCover.GetComponent<UISprite>().color = Color.white;
	}
	
	/// <summary>
	/// Clears the latest mark; an opened miss changes from the last-miss cover to the plain miss
	/// cover.
	/// </summary>
	public void setNoLast()
	{
		isLast = false;

		object_ItemCover.GetComponent<UISprite>().color = Color.white;

		if(!isItem && isOpened)
		{
			object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game_x";
			object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game_x";
		}
	}

	public void setClickEnable(bool isEnable)
	{
		object_ItemCover.GetComponent<BoxCollider2D>().enabled = isEnable;
	}
}
