/*
 * On each enable, sets the sprite and all four button-state sprites to names built from the locale
 * code. Only the pressed state uses the "_on_" variant.
 */
using UnityEngine;

public class jStartButton : MonoBehaviour 
{
	void OnEnable()
	{
		GetComponent<UISprite>().spriteName = "btn_main1_"+ jUserDefine.localeCode;

		UIButton btn = GetComponent<UIButton>();		
		btn.normalSprite 	= "btn_main1_"+ jUserDefine.localeCode;
		btn.pressedSprite 	= "btn_main1_on_"+ jUserDefine.localeCode;
		btn.hoverSprite 	= "btn_main1_"+ jUserDefine.localeCode;
		btn.disabledSprite 	= "btn_main1_"+ jUserDefine.localeCode;
	}
}
