using UnityEngine;
using System.Collections;

/// <summary>
/// The dialogue box of the main scene: a name box, the text, the characters beside it and up to
/// three choice buttons, a next and a skip button. Every event, quest and shop talks through it;
/// a tapped button calls the callback it was shown with.
/// </summary>
public class jDialogueManager : MonoSingleton<jDialogueManager>
{
	public delegate void CALLBACK(object obj);

	public GameObject object_Dialogue;

	public GameObject object_NameBox;
	public UILabel label_Name;
	public UILabel label_Text;

	public GameObject object_MainCharacter;
	public UISprite sprite_MainCharacter;
	public Animation animation_MainCharacter;
	public GameObject object_SideCharacter;

	public UIButton button_1;
	public UIButton button_2;
	public UIButton button_3;
	public UILabel label_Button1;
	public UILabel label_Button2;
	public UILabel label_Button3;
	public UILabel label_Price1;
	public UILabel label_Price2;
	public UILabel label_Price3;
	public UISprite sprite_Price1;
	public UISprite sprite_Price2;
	public UISprite sprite_Price3;

	public UIButton button_Next;
	public UIButton button_Skip;
	public UIButton button_GhostShop;
	public GameObject object_GhostShopTable;

	public GameObject object_WinBerry;
	public UILabel label_WinBerry;
	public GameObject object_LoseBerry;
	public UILabel label_LoseBerry;

	public UIInput input_Field;

	CALLBACK callback_1;
	CALLBACK callback_2;
	CALLBACK callback_3;
	CALLBACK callback_Next;
	CALLBACK callback_Skip;
	CALLBACK callback_GhostShop;

	public bool isActive
	{
		get { return object_Dialogue.activeSelf; }
	}

	void Awake()
	{
		hideButtons();
		input_Field.gameObject.SetActive(false);
	}

	#region Dialogue

	/// <summary>Shows a page. isClearButtons hides the previous page's buttons and table.</summary>
	public void showDialogue(string name, string text, bool isClearButtons)
	{
		if (isClearButtons)
			hideButtons();

		object_Dialogue.SetActive(true);
		label_Name.text = name;
		label_Text.text = text;
	}

	public void hideDialogue()
	{
		hideButtons();
		hideNameBox();
		hideMainCharacter();
		hideSideCharacter();
		hideWinBerry();
		hideLoseBerry();
		hideInputField();
		object_Dialogue.SetActive(false);
	}

	public void showNameBox()
	{
		object_NameBox.SetActive(true);
	}

	public void hideNameBox()
	{
		object_NameBox.SetActive(false);
	}

	void hideButtons()
	{
		CancelInvoke("showNextButton");
		callback_1 = callback_2 = callback_3 = null;
		callback_Next = callback_Skip = callback_GhostShop = null;

		button_1.gameObject.SetActive(false);
		button_2.gameObject.SetActive(false);
		button_3.gameObject.SetActive(false);
		button_Next.gameObject.SetActive(false);
		button_Skip.gameObject.SetActive(false);
		button_GhostShop.gameObject.SetActive(false);
		object_GhostShopTable.SetActive(false);
	}

	#endregion

	#region Character

	/// <summary>Shows the last main character again.</summary>
	public void showMainCharacter()
	{
		object_MainCharacter.SetActive(true);
	}

	void setMainCharacter(string character, float x, float y)
	{
		sprite_MainCharacter.spriteName = character;
		sprite_MainCharacter.transform.localPosition = new Vector3(x, y, 0f);
		object_MainCharacter.SetActive(true);
	}

	/// <summary>A talking character: talk is its animation, none when empty.</summary>
	public void showMainCharacter_Supporter(string character, float x, float y, string talk)
	{
		setMainCharacter(character, x, y);

		if (!string.IsNullOrEmpty(talk))
			animation_MainCharacter.Play(talk);
	}

	public void showMainCharacter_Monster(string monster, float x, float y)
	{
		setMainCharacter(monster, x, y);
	}

	/// <summary>A great fisher by index (the sprites special_1 to special_5).</summary>
	public void showMainCharacter_Fisherman(int index, float x, float y)
	{
		setMainCharacter("special_" + index, x, y);
	}

	public void hideMainCharacter()
	{
		object_MainCharacter.SetActive(false);
	}

	public void showSideCharacter()
	{
		object_SideCharacter.SetActive(true);
	}

	public void hideSideCharacter()
	{
		object_SideCharacter.SetActive(false);
	}

	#endregion

	#region Button

	/// <summary>priceType 1 gold, 2 jewel; a price of 0 shows none.</summary>
	void setButton(UIButton button, UILabel label, UILabel label_Price, UISprite sprite_Price, string text, Color color, int priceType, int price)
	{
		label.text = text;

		UISprite sprite = button.GetComponent<UISprite>();
		if (sprite != null)
			sprite.color = color;

		label_Price.text = price > 0 ? price.ToString("N0") : string.Empty;
		sprite_Price.spriteName = price > 0 ? (priceType == 2 ? "icon_jewel" : "icon_gold") : string.Empty;

		button.gameObject.SetActive(true);
	}

	public void showButton1(string text, Color color, CALLBACK callback, int priceType = 0, int price = 0)
	{
		callback_1 = callback;
		setButton(button_1, label_Button1, label_Price1, sprite_Price1, text, color, priceType, price);
	}

	public void showButton2(string text, Color color, CALLBACK callback, int priceType = 0, int price = 0)
	{
		callback_2 = callback;
		setButton(button_2, label_Button2, label_Price2, sprite_Price2, text, color, priceType, price);
	}

	public void showButton3(string text, Color color, CALLBACK callback, int priceType = 0, int price = 0)
	{
		callback_3 = callback;
		setButton(button_3, label_Button3, label_Price3, sprite_Price3, text, color, priceType, price);
	}

	/// <summary>The next button appears after delay seconds, so a page is not skipped by accident.</summary>
	public void showButton_Next(CALLBACK callback, float delay = 0f)
	{
		callback_Next = callback;
		CancelInvoke("showNextButton");
		button_Next.gameObject.SetActive(false);

		if (delay <= 0f)
			showNextButton();
		else
			Invoke("showNextButton", delay);
	}

	void showNextButton()
	{
		button_Next.gameObject.SetActive(true);
	}

	public void showButton_Skip(CALLBACK callback)
	{
		callback_Skip = callback;
		button_Skip.gameObject.SetActive(true);
	}

	/// <summary>The ghost shop's sale for jewels with double black pearls.</summary>
	public void showButton_GhostShop(CALLBACK callback)
	{
		callback_GhostShop = callback;
		button_GhostShop.gameObject.SetActive(true);
	}

	/// <summary>The black pearls paid for each boat level.</summary>
	public void showGhostShopTable()
	{
		object_GhostShopTable.SetActive(true);
	}

	/// <summary>A tap counts only on a shown button of the open dialogue.</summary>
	void tapButton(UIButton button, CALLBACK callback)
	{
		if (!object_Dialogue.activeInHierarchy || !button.gameObject.activeSelf || callback == null)
			return;

		MonoSingleton<jAudioManager>.inst.playSfx("button");
		callback(string.Empty); // as the game's own calls pass it (e.g. hideGhostShop(string.Empty)); showContents compares it
	}

	public void clickedButton_1()
	{
		tapButton(button_1, callback_1);
	}

	public void clickedButton_2()
	{
		tapButton(button_2, callback_2);
	}

	public void clickedButton_3()
	{
		tapButton(button_3, callback_3);
	}

	public void clickedButton_Next()
	{
		tapButton(button_Next, callback_Next);
	}

	public void clickedButton_Skip()
	{
		tapButton(button_Skip, callback_Skip);
	}

	public void clickedButton_GhostShop()
	{
		tapButton(button_GhostShop, callback_GhostShop);
	}

	#endregion

	#region Berry

	public void showWinBerry(long berry)
	{
		label_WinBerry.text = berry.ToString("N0");
		object_WinBerry.SetActive(true);
	}

	public void hideWinBerry()
	{
		object_WinBerry.SetActive(false);
	}

	/// <summary>Shows the stake that was lost.</summary>
	public void showLoseBerry()
	{
		label_LoseBerry.text = jUserDefine.currentGambleBerry.ToString("N0");
		object_LoseBerry.SetActive(true);
	}

	public void hideLoseBerry()
	{
		object_LoseBerry.SetActive(false);
	}

	#endregion

	#region InputField

	public void showInputField()
	{
		input_Field.value = string.Empty;
		input_Field.gameObject.SetActive(true);
	}

	public void hideInputField()
	{
		input_Field.gameObject.SetActive(false);
	}

	/// <summary>The typed gold, or 0 when it is not a number of at least the minimum stake.</summary>
	public long getInputFieldValue()
	{
		long value;
		if (!long.TryParse(input_Field.value.Replace(",", string.Empty).Trim(), out value) || value < jUserData.Gamble_Input_Min)
			return 0;

		return value;
	}

	#endregion
}
