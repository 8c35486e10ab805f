/*
 * Shows one ranking row, made of rank, nickname and content, and picks its medal and row sprites
 * from the rank.
 */
using UnityEngine;

public class jRankingItem : MonoBehaviour
{
	public int	itemIndex;
	
	public UISprite sprite_Box1	 	= null;
	public UISprite sprite_Box2	 	= null;
	public UISprite sprite_Box3	 	= null;
	public UILabel	label_Box1	 	= null;
	public UILabel	label_Box2	 	= null;
	public UILabel	label_Box3	 	= null;
	
	public GameObject object_Medal	= null;
	
	public void setItem( int tabIndex , int index , string nick , string content )
	{
		itemIndex = index;

		label_Box1.text = itemIndex.ToString();
		label_Box2.text = nick;
		label_Box3.text = content;

		// Ranks above 3 hide the medal and alternate backgrounds: rank 4 uses "rank_list1" and
		// rank 5 uses "rank_list2".
		if( itemIndex > 3 )
		{
			object_Medal.SetActive(false);

			if( itemIndex % 2 == 0 )
			{
				sprite_Box1.spriteName = "rank_list1";
				sprite_Box2.spriteName = "rank_list1";
				sprite_Box3.spriteName = "rank_list1";
			}
			else
			{
				sprite_Box1.spriteName = "rank_list2";
				sprite_Box2.spriteName = "rank_list2";
				sprite_Box3.spriteName = "rank_list2";
			}
		}
		else
		{
			// Ranks of 3 or lower show the medal and use a tab sprite, so tabIndex 2 gives
			// "rank_tab2_list".
			object_Medal.SetActive(true);

			sprite_Box1.spriteName = "rank_tab"+tabIndex+"_list";
			sprite_Box2.spriteName = "rank_tab"+tabIndex+"_list";
			sprite_Box3.spriteName = "rank_tab"+tabIndex+"_list";
		}
	}
}
