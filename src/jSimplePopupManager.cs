using UnityEngine;
using System.Collections;

/// <summary>
/// A small popup with one text. A normal popup hides itself after its seconds; a select popup
/// waits for OK (the first callback) or Cancel (the second callback).
/// </summary>
public class jSimplePopupManager : MonoSingleton<jSimplePopupManager>
{
	public enum PopupType
	{
		PopupType_Normal,
		PopupType_Select,
	}

	public delegate void CALLBACK(string param);

	public GameObject object_Popup;
	public UILabel label_Message;

	public GameObject object_Buttons;
	public UILabel label_Cancel;
	public UILabel label_OK;

	CALLBACK callback_OK;
	CALLBACK callback_Cancel;
	string param_OK;
	string param_Cancel;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void showSimplePopup(string text, float time, PopupType type, CALLBACK callback1 = null, string param1 = "", CALLBACK callback2 = null, string param2 = "", string button1Text = "Cancel", string button2Text = "OK")
	{
		CancelInvoke("hideSimplePopup");

		callback_OK = callback1;
		param_OK = param1;
		callback_Cancel = callback2;
		param_Cancel = param2;

		label_Message.text = text;
		object_Popup.SetActive(true);

		if (type == PopupType.PopupType_Select)
		{
			label_Cancel.text = button1Text;
			label_OK.text = button2Text;
			object_Buttons.SetActive(true);
		}
		else
		{
			object_Buttons.SetActive(false);
			Invoke("hideSimplePopup", time);
		}
	}

	public void hideSimplePopup()
	{
		CancelInvoke("hideSimplePopup");
		object_Buttons.SetActive(false);
		object_Popup.SetActive(false);
	}

	/// <summary>The popup closes first, so the callback may open another one.</summary>
	public void clickedButton_OK()
	{
		if (!object_Popup.activeSelf || !object_Buttons.activeSelf)
			return;

		MonoSingleton<jAudioManager>.inst.playSfx("button");
		CALLBACK callback = callback_OK;
		hideSimplePopup();
		if (callback != null)
			callback(param_OK);
	}

	public void clickedButton_Cancel()
	{
		if (!object_Popup.activeSelf || !object_Buttons.activeSelf)
			return;

		MonoSingleton<jAudioManager>.inst.playSfx("button");
		CALLBACK callback = callback_Cancel;
		hideSimplePopup();
		if (callback != null)
			callback(param_Cancel);
	}
}
