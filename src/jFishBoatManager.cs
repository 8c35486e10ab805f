/*
 * Fills and updates the fishing-boat upgrade list: showFishBoat gives each jFishBoatItem its
 * upgrade data once and then calls refreshFishBoatData, which sets every row's state from the
 * stored boat level and the boat in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class jFishBoatManager : MonoBehaviour
{
	// Public.
	public jFishBoatItem[] boatItems;

	// Private.
	List<UpgradeData> upgradeData_FishBoat;	
	UpgradeData currentData = null;

	public void showFishBoat()
	{
		if( upgradeData_FishBoat == null )
		{
			upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
		}

		for( int i = 0; i < boatItems.Length; i++ )
		{
			if( boatItems[i].itemUpgradeData == null )
			{
				// Rows and upgrade data are matched by position, so the list needs at least
				// boatItems.Length entries; initItemData gets the one-based index i+1.
				boatItems[i].itemUpgradeData = upgradeData_FishBoat[i];
				boatItems[i].initItemData( i+1 );
			}
		}

		refreshFishBoatData();
	}

	public void refreshFishBoatData()
	{
		int boatIndex = MonoSingleton<jUserData>.inst.getUsedFishBoat();
		int boatLevel = MonoSingleton<jUserData>.inst.getFishBoatLevel();

		for( int i = 0; i < boatItems.Length; i++ )
		{
			// boatLevel counts owned boats: with level 3 and boat 2 in use, rows 0 and 2 are
			// PURCHASED, row 1 is USE, row 3 is PURCHASEWATING and later rows are DEFAULT.
			if( i < boatLevel )
			{
				if( boatIndex == i+1 )
				{
					boatItems[i].setItemState( jFishBoatItem.ITEM_STATE.ITEM_STATE_USE );
				}
				else
				{
					boatItems[i].setItemState( jFishBoatItem.ITEM_STATE.ITEM_STATE_PURCHASED );
				}
			}
			else if( i == boatLevel )
			{
				boatItems[i].setItemState( jFishBoatItem.ITEM_STATE.ITEM_STATE_PURCHASEWATING );
			}
			else
			{
				boatItems[i].setItemState( jFishBoatItem.ITEM_STATE.ITEM_STATE_DEFAULT );
			}
		}
	}

	public void clikcedButton_Manufacture( GameObject button )
	{
	}

	public void clikcedButton_ManufactureCancel( GameObject button )
	{
	}

	public void clikcedButton_ManufactureOk()
	{
	}

	public void clikcedButton_ManufactureWithMaterial()
	{
	}
}
