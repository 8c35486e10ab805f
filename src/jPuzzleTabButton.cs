/*
 * A tab button of the puzzle window. It swaps between the selected and off sprites and shows its
 * puzzle's percent.
 */
using UnityEngine;

public class jPuzzleTabButton : MonoBehaviour
{
	public UILabel label_Percent;

	public void setActiveButton(bool isActive)
	{
		if (isActive)
		{
			gameObject.GetComponent<UISprite>().spriteName = "btn_p19_tap_sel";
			gameObject.GetComponent<UIButton>().normalSprite = "btn_p19_tap_sel";
		}
		else
		{
			gameObject.GetComponent<UISprite>().spriteName = "btn_p19_tap_off";
			gameObject.GetComponent<UIButton>().normalSprite = "btn_p19_tap_off";
		}
	}

	public void setPercent(int percent_)
	{
		label_Percent.text = percent_ + "%";
	}
}
