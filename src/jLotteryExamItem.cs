/*
 * Shows a target fish and a row of stars that turn over one by one.
 */
using UnityEngine;

public class jLotteryExamItem : MonoBehaviour
{
	public UISprite sprite_Exam;
	public GameObject[] object_Star;

	int currentStarCount = 4;

	public void setExamItem(int examIndex)
	{
		sprite_Exam.spriteName = "fish" + examIndex;

		currentStarCount = object_Star.Length;

		for(int i=0; i<object_Star.Length; i++)
		{
			object_Star[i].GetComponent<UISprite>().spriteName = "p24_game_star_0";
		}
	}

	/// <summary>
	/// Each call flips the next star from the front: with four stars, the first call changes index
	/// 0 and the next changes index 1.
	/// </summary>
	public void minusStar()
	{
		currentStarCount--;

		object_Star[object_Star.Length-1 - currentStarCount].GetComponent<UISprite>().spriteName = "p24_game_star_1";
	}
}
