/*
 * Draws the voyage map from the stored travel distance. refreshMap finds the appellation and the
 * leg that contain the distance, lights every point up to that leg, marks cleared puzzle points
 * and places the ship between the leg's two points. Each appellation owns five consecutive entries
 * of object_Points. Special points open the puzzle screen on the matching tab.
 */
using UnityEngine;
using System.Collections.Generic;
public class jFishMapManager : MonoBehaviour {
	public GameObject object_Ship;
	public GameObject[] object_Points;
	public GameObject[] object_SpecialPoints;
	public GameObject[] object_SpecialPointsClear;
	List<AppellationData> Data_Appellation;

	public void refreshMap()
	{
		if( Data_Appellation == null )
		{
			// Loaded from the locale folder on the first call and reused afterwards.
			Data_Appellation = XmlParser.Read<AppellationData>(jUserDefine.localeCode+"/AppellationData", false, false);
		}

		float distance = MonoSingleton<jUserData>.inst.getDistance();

		// Past the last appellation nothing below matches: the ship stays at the end of its last leg.
		int appellationIndex = Data_Appellation.Count - 1;
		int npcIndex = 5;
		float rate = 1;
		
		int level = MonoSingleton<jUserData>.inst.getLevel();
		// The search starts at appellation (level - 1) / 5, so level 12 starts at index 2;
		// totalDistance is compared as a running total.
		int tempStartIndex = (level - 1) / 5 + 1;
		for( int i = tempStartIndex - 1; i < Data_Appellation.Count; i++ )
		{
			if( distance < Data_Appellation[i].totalDistance )
			{
				appellationIndex = i;
				
				if( i > 0 )
				{
					// From here, distance is measured within appellation i, and each leg length is
					// subtracted in turn: with a previous total of 1000, distance 1500, distance1
					// 300 and distance2 400, 500 becomes 200 and stops in leg 2 with rate 0.5.
					distance -= Data_Appellation[i-1].totalDistance;
				}
				
				if( distance < Data_Appellation[i].distance1 )
				{
					rate = distance / Data_Appellation[i].distance1;
					npcIndex = 1;	
					break;
				}
				else
				{
					distance -= Data_Appellation[i].distance1;
				}
				
				if( distance < Data_Appellation[i].distance2 )
				{
					rate = distance / Data_Appellation[i].distance2;
					npcIndex = 2; 
					break;
				}
				else
				{
					distance -= Data_Appellation[i].distance2;
				}
				
				if( distance < Data_Appellation[i].distance3 )
				{
					rate = distance / Data_Appellation[i].distance3;
					npcIndex = 3;	
					break;
				}
				else
				{
					distance -= Data_Appellation[i].distance3;
				}
				
				if( distance < Data_Appellation[i].distance4 )
				{
					rate = distance / Data_Appellation[i].distance4;
					npcIndex = 4; 
					break;
				}
				else
				{
					distance -= Data_Appellation[i].distance4;
				}
				
				if( distance < Data_Appellation[i].distance5 )
				{
					rate = distance / Data_Appellation[i].distance5;
					npcIndex = 5;
					break;
				}
			}
		}

		// Points are only switched on here, never off: appellation 2, leg 3 lights the first 13.
		for( int i = 0; i < appellationIndex * 5 + npcIndex; i++ )
		{
			if( object_Points[i].activeSelf == false )
			{
				object_Points[i].SetActive(true);
			}
		}

		for( int i = 0; i < object_SpecialPointsClear.Length; i++ )
		{
			object_SpecialPointsClear[i].SetActive( MonoSingleton<jUserData>.inst.getPuzzleRewardState( i+1 ) );
		}

		Vector3 currentPos = object_Points[appellationIndex * 5 + npcIndex-1].transform.localPosition;
		Vector3 nextPos = object_Points[appellationIndex * 5 + npcIndex].transform.localPosition;

		// The ship is interpolated by rate from the leg's start point toward its end point.
		object_Ship.transform.localPosition = currentPos + ( ( nextPos - currentPos ) * rate );
	}

	public void clickedButton_SpecialPoint( GameObject button )
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// The tab comes from the last character of the button name, which must be a digit.
		int tabIndex = int.Parse( button.name.Substring( button.name.Length-1, 1 ) );

		MonoSingleton<jMainManager>.inst.popupMenuManager.clickedButton_ClosePopupMenu();
		MonoSingleton<jMainManager>.inst.puzzleManager.showPuzzle();
		MonoSingleton<jMainManager>.inst.puzzleManager.showTab( tabIndex );

	}
}
