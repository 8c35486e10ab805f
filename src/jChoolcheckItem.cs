/*
 * On Start, parses the last two characters of its GameObject's name as a number, e.g. a name
 * ending "07" gives 7 and shows sprite "day_image_7" at pixel-perfect size.
 */
using UnityEngine;

public class jChoolcheckItem : MonoBehaviour {
	private int index;
	
	public UISprite sprite_day;
	
	public UISprite sprite_reward;
	
	public UILabel label_reward;
	
	public GameObject object_check;
	
	void Start () {
		index = int.Parse(gameObject.name.Substring(gameObject.name.Length - 2, 2));
		
		sprite_day.spriteName = "day_image_" + index;
		
		sprite_day.MakePixelPerfect();
	}
}
