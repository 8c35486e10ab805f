/*
 * One row of the achievement table. setData copies an AchievementData's tab, index, title and
 * description into the row. setSuccessState then sets the clear marker, the icon and the title
 * colour.
 */
using UnityEngine;

public class jAchievementItem : MonoBehaviour
{
	[HideInInspector]
	public int index_Tab;
	[HideInInspector]
	public int index_Count;
	[HideInInspector]
	public UILabel label_Title;
	[HideInInspector]
	public UILabel label_Desc;
	[HideInInspector]
	public UISprite sprite_Thumb;
	[HideInInspector]
	public GameObject object_Clear;

	public void setData(AchievementData data)
	{
		index_Tab = data.tabIndex;
		index_Count = data.index;
		label_Title.text = data.title;
		label_Desc.text = data.desc;
	}

	public void setSuccessState(bool state)
	{
		// The icon name is built from index_Tab, so setData must run before this call. For
		// example, tab 3 shows achievement_icon3 when cleared and achievement_icon3_lock
		// otherwise.
		if(state)
		{
			object_Clear.SetActive(true);
			sprite_Thumb.spriteName = "achievement_icon" + (index_Tab);
			label_Title.color = Color.yellow;
		}
		else
		{
			object_Clear.SetActive(false);
			sprite_Thumb.spriteName = "achievement_icon" + (index_Tab) + "_lock";
			label_Title.color = Color.white;
		}
	}
}
