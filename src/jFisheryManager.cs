/*
 * Drives the fishery screen: it shows the current fishery level, catch capacity and next-level
 * upgrade costs, lists fish and materials in two tabbed grids, sells all fish, applies timed
 * random market prices and runs the gold-plus-material and jewel upgrade paths. showFishery is the
 * entry point: it loads the data lists, then refreshFisheryData fills the labels and
 * refreshFisheryTable builds the grids once and refreshes their counts. The cost labels double as
 * state, since the button handlers parse their text back to get the amounts to check and spend.
 * Most buttons let only the current tutorial step through.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class jFisheryManager : MonoBehaviour
{
	//=====================================================================
	//	현재 어장 표시 오브젝트 및 위젯들
	//=====================================================================

	public GameObject object_FisheryCurrent;	//	어장 정보 GameObject
	public UISprite sprite_Fishery;				//	어장 배경 스프라이트
	public UILabel label_FisheryName;			//	어장 레벨, 이름 라벨
	public UILabel label_FisheryMax;			//	어장 최대 수용량 라벨
	public UILabel label_FisheryCurrent;		//	어장 현재 포획량 라벨

	/// <summary>
	/// Shown only while item 4 from the item bag is in use, the same condition that triples the
	/// displayed maximum catch.
	/// </summary>
	public GameObject object_PosionUse;			//	독성 강화낚시가 적용될 때의 표시..

	//=====================================================================
	//	어장 및 재료 업그레이드 오브젝트와 위젯들
	//=====================================================================

	public GameObject object_FisheryUpgrade;	//	어장 업그레이드 GameObject
	/// <summary>
	/// Hidden at jUserData.Fishery_Level_Max, where there is no next-level entry to show.
	/// </summary>
	public GameObject object_FisheryUpgradeButton;	//	어장 업그레이드 GameObject

	public GameObject object_FisheryUpgrade_Sub1;		//	어장 업그레이드 재화  선택
	/// <summary>
	/// Its N0-formatted text is parsed back by the gold and material upgrade buttons to get the
	/// discounted gold cost.
	/// </summary>
	public UILabel label_FisheryUpgradeGold;			//	어장 업그레이드에 필요한 골드량
	/// <summary>
	/// Its text is parsed back by clickedButton_Upgrade_Jewel and purchaseFishery to get the jewel
	/// cost.
	/// </summary>
	public UILabel label_FisheryUpgradeJewel;			//	어장 업그레이드에 필요한 루비량
	
	public GameObject object_FisheryUpgrade_Sub2;		//	어장 업그레이드 재료 선택
	public UISprite sprite_FisheryUpgrade_Fishery;		//	어장 업그레이드 이미지
	public UILabel label_FisheryUpgrade_Name;			//	어장 업그레이드 이름
	public UILabel label_FisheryUpgrade_Max;			//	어장 업그레이드 최대 수용량
	public UISprite sprite_FisheryUpgrade_Material;		//	어장 업그레이드 재료 이미지
	/// <summary>
	/// Text is "have/need" with have capped at need, so clickedButton_Upgrade_Material treats equal
	/// halves as enough materials.
	/// </summary>
	public UILabel label_FisheryUpgrade_Material;		//	어장 업그레이드 재료 최대 수용량
	public UILabel label_FisheryUpgrade_Desc;			//	어장 업그레이드 설명

	//=====================================================================
	//	어장 리스트 탭 버튼
	//=====================================================================

	public GameObject object_FishButton;
	public GameObject object_MaterialButton;
	/// <summary>
	/// Shown only on the fish tab; clickedButton_saleAll does nothing on the material tab.
	/// </summary>
	public GameObject object_SaleAllButton;

	//=====================================================================
	//	어장 테이블 오브젝트 관련 오브젝트들
	//=====================================================================

	public UIScrollView scrollView_Fishery;		//	어장 스크롤뷰
	public UIGrid grid_Fishery_Fish;			//	어장 내 물고기 그리드
	public UIGrid grid_Fishery_Material;		//	어장 내 재료 그리드
	public GameObject prefab_FisheryItem;		//	어장 내 아이템 프리팹

	/// <summary>
	/// Allocated in Start with jUserData.Fish_Index_Max slots and filled by position in
	/// createFisheryTable; setMarketPrice reads the price arrays at the same positions.
	/// </summary>
	public jFisheryItem[] fisheryItem_Fish;		//	어장 어류 리스트
	public jFisheryItem[] fisheryItem_Material;	//	어장 재료 리스트
	
	/// <summary>
	/// Set by refreshFisheryData for the next level; the count already includes the ghost shop
	/// discount and is what the material upgrade deducts.
	/// </summary>
	private int currentMaterial_Index;			//	어장 업그레이드 재료 인덱스
	private int currentMaterial_Count;			//	어장 업그레이드 재료 갯수
	/// <summary>
	/// 0 until the first table refresh, then 1 for fish or 2 for materials; refreshFisheryTable
	/// compares against it to restyle the tab buttons only on a change.
	/// </summary>
	private int currentFishery_TabIndex;		//	현재 어장 탭 위치

	private List<FisheryItemData> fishData_;		//	어장 어류 데이터 ( 리스트 )
	private List<FisheryItemData> materialData_;	//	어장 물품 데이터 ( 리스트 )
	
	/// <summary>
	/// Indexed by fishery level minus 1 for the current level, so index level holds the next
	/// level's entry.
	/// </summary>
	private List<UpgradeData> upgradeData_;			//	어장 업그레이드 데이터 ( 리스트 )

	//	어장 보여주기
	public void showFishery()
	{
		// Each list is fetched on the first call and kept for later calls.
		if( upgradeData_ == null )
		{
			upgradeData_ = jUpgradeDataManager.getUpgradeData_Fishery();
		}

		if( fishData_ == null )
		{
			fishData_ = MonoSingleton<jMainManager>.inst.getFishData();
		}

		if( materialData_ == null )
		{
			materialData_ = MonoSingleton<jMainManager>.inst.getMaterialData();
		}

		// Resets to the current-fishery view with the currency choice page, so an upgrade panel
		// left open is closed.
		object_FisheryCurrent.SetActive( true );
		object_FisheryUpgrade.SetActive( false );
		object_FisheryUpgrade_Sub1.SetActive( true );
		object_FisheryUpgrade_Sub2.SetActive( false );

		refreshFisheryData();

		//	어장 테이블 보여주기

		int _ghostShopValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( 8 );

		Debug.Log( "유령상점 수산시장 : " + _ghostShopValue + "%증가" );

		// The shared multiplier combines two percentage bonuses multiplicatively: ghost shop item
		// 8 at 10 and masters item 1 at 20 give 1.10 * 1.20 = 1.32.
		jUserDefine.ghostShopItemValue_Fishery = (float)( 100 + _ghostShopValue ) / 100.0f;

		int _mastersValue = MonoSingleton<jUserData>.inst.getMastersItemValue( 1 );

		Debug.Log( "베리베리 마스터 : " + _mastersValue + "%증가" );

		jUserDefine.ghostShopItemValue_Fishery *= (float)( 100 + _mastersValue ) / 100.0f;
		
		// On first show the tab index is 0, so the fish tab opens; later shows reopen the last
		// tab.
		if( currentFishery_TabIndex == 0 )
		{
			refreshFisheryTable( 1 );
		}
		else
		{
			refreshFisheryTable( currentFishery_TabIndex );
		}
		
		// Runs after the table refresh because it writes into the rows that createFisheryTable
		// instantiates.
		setMarketPrice();
	}

	//	어장 데이터 갱신하기
	public void refreshFisheryData()
	{
		Debug.LogError( "어장 리프레쉬" );

		// Level is 1-based: upgradeData_[level-1] is the current fishery and upgradeData_[level]
		// the next, e.g. level 3 shows sprite fishery2 and reads entries 2 and 3.
		int _fisheryLevel = MonoSingleton<jUserData>.inst.getFisheryLevel();

		sprite_Fishery.spriteName = "fishery" + ( _fisheryLevel - 1 );
		label_FisheryName.text = "Lv." + ( _fisheryLevel ) + " " + upgradeData_[_fisheryLevel - 1].name;

		// desc holds the maximum catch as an integer string; with item 4 in use the shown value is
		// three times it, e.g. 5,000 shows as 15,000.
		if ( MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(4) )
		{
			if( MonoSingleton<jUIManager>.inst.isJapanese() == true )
				label_FisheryMax.text = "最大捕獲量 : " + ( int.Parse( upgradeData_[_fisheryLevel - 1].desc ) * 3 ).ToString( "N0" );
			else
				label_FisheryMax.text = "Most Catches : " + ( int.Parse( upgradeData_[_fisheryLevel - 1].desc ) * 3 ).ToString( "N0" );
			object_PosionUse.SetActive( true );
		}
		else
		{
			if( MonoSingleton<jUIManager>.inst.isJapanese() == true )
				label_FisheryMax.text = "最大捕獲量 : " + int.Parse( upgradeData_[_fisheryLevel - 1].desc ).ToString( "N0" );
			else
				label_FisheryMax.text = "Most Catches : " + int.Parse( upgradeData_[_fisheryLevel-1].desc ).ToString( "N0" );
			object_PosionUse.SetActive( false );
		}

		if ( MonoSingleton<jUIManager>.inst.isJapanese() == true )
			label_FisheryCurrent.text = "現在の捕獲量 : " + MonoSingleton<jUserData>.inst.getCatchCount().ToString( "N0" );
		else
			label_FisheryCurrent.text = "Current Catches : " + MonoSingleton<jUserData>.inst.getCatchCount().ToString( "N0" );

		// Upgrade info needs a next entry, so it is filled only below the maximum level; at the
		// maximum the button is hidden and the cost labels keep their previous text.
		if( _fisheryLevel < jUserData.Fishery_Level_Max )
		{
			sprite_FisheryUpgrade_Fishery.spriteName = "fishery" + _fisheryLevel;
			label_FisheryUpgradeJewel.text = upgradeData_[_fisheryLevel].reuireJewel.ToString( "N0" );
			label_FisheryUpgrade_Name.text = "Lv." + ( _fisheryLevel + 1 ) + " " + upgradeData_[_fisheryLevel].name;
			if( MonoSingleton<jUIManager>.inst.isJapanese() == true )
			{
				label_FisheryUpgrade_Max.text = "最大捕獲量 : " + int.Parse( upgradeData_[_fisheryLevel].desc ).ToString( "N0" );
				label_FisheryUpgrade_Desc.text = "必要な材料 :\n " + upgradeData_[_fisheryLevel].materialDesc;
			}
			else
			{
				label_FisheryUpgrade_Max.text = "Most Catches : " + int.Parse( upgradeData_[_fisheryLevel].desc ).ToString( "N0" );
				label_FisheryUpgrade_Desc.text = "Materials Required :\n " + upgradeData_[_fisheryLevel].materialDesc;
			}

			int _materialCount = MonoSingleton<jUserData>.inst.getMaterialCount( upgradeData_[_fisheryLevel].materialIndex );

			sprite_FisheryUpgrade_Material.spriteName = "material" + upgradeData_[_fisheryLevel].materialIndex;
			sprite_FisheryUpgrade_Material.MakePixelPerfect();

			object_FisheryUpgradeButton.SetActive( true );
			currentMaterial_Index = upgradeData_[_fisheryLevel].materialIndex;
			currentMaterial_Count = upgradeData_[_fisheryLevel].materialCount;

			//	유령 상점 어장 업그레이드 재료 수화
			int _ghostShopValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( 11 );

			Debug.Log( "어장 업그레이드 재료 : " + _ghostShopValue + "%감소" );

			// Ghost shop item 11 cuts the material count by a percentage, rounded to nearest: 15
			// materials at 20% gives 15 * 80 / 100 = 12.
			currentMaterial_Count = (int)Mathf.Round( currentMaterial_Count * (100 - _ghostShopValue) / 100.0f );

			long _requiredGold = upgradeData_[_fisheryLevel].requireGold;

			//	유령 상점 어장 업그레이드 골드 수화
			_ghostShopValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( 10 );
			Debug.Log( "어장 업그레이드 골드 : " + _ghostShopValue + "%감소" );
			// Ghost shop item 10 cuts the gold by a percentage and the cast truncates: 1,005 gold
			// at 10% gives 904.5, shown as 904.
			_requiredGold = (long)( _requiredGold * ( 100 - _ghostShopValue ) / 100.0f );

			label_FisheryUpgradeGold.text = _requiredGold.ToString( "N0" );
			// The owned count is capped at the need, e.g. owning 20 of 12 shows 12/12.
			label_FisheryUpgrade_Material.text = Mathf.Min( currentMaterial_Count, _materialCount ) + "/" + currentMaterial_Count;
		}
		else
		{
			object_FisheryUpgradeButton.SetActive( false );
		}
	}

	//	어장 테이블 갱신하기
	public void refreshFisheryTable( int index = 0 )
	{
		// 0 means redraw whichever tab is current.
		if( index == 0 )
		{
			refreshFisheryTable( currentFishery_TabIndex ); 
			return;
		}

		//	목표 탭과 현 탭이 다르다면
		if( currentFishery_TabIndex != index )
		{
			//	목표 탭이 어종이라면
			if( index == 1 )
			{
				object_SaleAllButton.SetActive( true );
				grid_Fishery_Fish.gameObject.SetActive( true );
				grid_Fishery_Material.gameObject.SetActive( false );

				// Sprite names carry jUserDefine.localeCode as a suffix, and the selected tab gets
				// the sel variant.
				object_FishButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_1_sel_" + jUserDefine.localeCode;
				object_FishButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_1_sel_" + jUserDefine.localeCode;

				object_MaterialButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_2_off_" + jUserDefine.localeCode;
				object_MaterialButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_2_off_" + jUserDefine.localeCode;
			}
			//	목표 탭이 재료라면
			else
			{
				object_SaleAllButton.SetActive( false );
				grid_Fishery_Fish.gameObject.SetActive( false );
				grid_Fishery_Material.gameObject.SetActive( true );

				object_FishButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_1_off_" + jUserDefine.localeCode;
				object_FishButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_1_off_" + jUserDefine.localeCode;

				object_MaterialButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_2_sel_" + jUserDefine.localeCode;
				object_MaterialButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_2_sel_" + jUserDefine.localeCode;
			}

			// Resizes both buttons to their new sprites.
			object_FishButton.GetComponent<UISprite>().MakePixelPerfect();
			object_MaterialButton.GetComponent<UISprite>().MakePixelPerfect();
		}

		currentFishery_TabIndex = index;

		if( index == 1 )
		{
			// The grids are built once, on the first visit to either tab; createFisheryTable fills
			// both grids and both row arrays whatever index it is given.
			if( grid_Fishery_Fish.transform.childCount == 0 )
			{
				createFisheryTable( 1 );
			}

			for( int i=0; i<fisheryItem_Fish.Length; ++i )
			{
				fisheryItem_Fish[i].refreshItemData_Fish( MonoSingleton<jUserData>.inst.getFishCount( fisheryItem_Fish[i].fisheryItemIndex ) );

				// Marks the fish row whose index matches the current quest request;
				// clickedButton_saleAll skips such rows.
				if( MonoSingleton<jQuestManager>.inst.getRequestIndex() == fisheryItem_Fish[i].fisheryItemIndex )
				{
					fisheryItem_Fish[i].setQuestMark( true );
				}
				else
				{
					fisheryItem_Fish[i].setQuestMark( false );
				}
			}
		}
		else if( index == 2 )
		{
			if( grid_Fishery_Material.transform.childCount == 0 )
			{
				createFisheryTable( 2 );
			}

			for( int i=0; i<fisheryItem_Material.Length; ++i )
			{
				fisheryItem_Material[i].refreshItemData_Material( MonoSingleton<jUserData>.inst.getMaterialCount( fisheryItem_Material[i].fisheryItemIndex ) );
			}
		}
	}

	//	어장 테이블 만들기
	private void createFisheryTable( int index = 1 )
	{
		Debug.LogError( "어장 테이블 생성" );

		for( int i=0; i<fishData_.Count; ++i )
		{
			// Each data entry gets one row stored at the same position in fisheryItem_Fish, so
			// fishData_.Count must not exceed the array size set in Start.
			GameObject _object = Instantiate( prefab_FisheryItem ) as GameObject;

			_object.transform.parent = grid_Fishery_Fish.transform;
			_object.transform.localScale = Vector3.one;
			_object.name = "Fishery_Fish_" + (i+1).ToString("00");

			jFisheryItem _item = _object.GetComponent<jFisheryItem>();
			_item.setItemData_Fish( fishData_[i] );

			// The last SpecialFish_Count rows get sale mark 1: with 30 fish and 5 special ones,
			// rows 26 to 30 (i = 25..29).
			if( (i+1) > ( fishData_.Count - jUserData.SpecialFish_Count ) )
			{
				_item.setSaleMark(1);
			}
			else
			{
				_item.setSaleMark(0);
			}

			fisheryItem_Fish[i] = _item;
		}
		// repositionNow has the NGUI grid lay out the new children.
		grid_Fishery_Fish.repositionNow = true;

		for( int i=0; i<materialData_.Count; ++i )
		{
			GameObject _object = Instantiate( prefab_FisheryItem ) as GameObject;

			_object.transform.parent = grid_Fishery_Material.transform;
			_object.transform.localScale = Vector3.one;
			_object.name = "Fishery_Material_" + (i+1).ToString("00");

			jFisheryItem _item = _object.GetComponent<jFisheryItem>();
			_item.setItemData_Material( materialData_[i] );

			fisheryItem_Material[i] = _item;
		}
		grid_Fishery_Material.repositionNow = true;

		// A remaining time above 0 means the saved prices still hold: they are applied now and a
		// reroll is scheduled for when that time runs out; otherwise prices are rolled at once.
		if( MonoSingleton<jUserData>.inst.getMarketPriceTime() > 0 )
		{
			setMarketPrice();

			Invoke( "newMarketPrice", (float)MonoSingleton<jUserData>.inst.getMarketPriceTime() );
		}
		else
		{
			newMarketPrice();
		}
	}

	//	새로운 시세
	private void newMarketPrice()
	{
		Debug.LogError( "새로운 시세 적용" );

		// Restarts the stored timer, then replaces any pending Invoke so only one reroll is
		// scheduled, repeating every Fishery_MarketPrice_Time seconds.
		MonoSingleton<jUserData>.inst.setMarketPriceTime();

		if( IsInvoking( "newMarketPrice" ) )
		{
			CancelInvoke( "newMarketPrice" );
		}

		Invoke( "newMarketPrice", (float)jUserData.Fishery_MarketPrice_Time );

		// The prices read under second flag true are first written under flag false, then rerolled
		// and written back under true.
		float[] _oldFishMarket = MonoSingleton<jUserData>.inst.getMarketPrice( false, true );
		float[] _oldMaterialMarket = MonoSingleton<jUserData>.inst.getMarketPrice( true, true );

		MonoSingleton<jUserData>.inst.setMarketPrice( false, false, _oldFishMarket );
		MonoSingleton<jUserData>.inst.setMarketPrice( true, false, _oldMaterialMarket );
		
		// Offsets are random in [-0.30, 0.30]; the fish loop stops SpecialFish_Count + 1 entries
		// before the end, so with 30 entries and 5 special, entries 0 to 23 are rerolled and 24 to
		// 29 keep their values.
		for( int i=0; i<_oldFishMarket.Length-1-jUserData.SpecialFish_Count; ++i )
		{
			_oldFishMarket[i] = UnityEngine.Random.Range( -0.30f, 0.30f );
		}

		for( int i=0; i<_oldMaterialMarket.Length; ++i )
		{
			_oldMaterialMarket[i] = UnityEngine.Random.Range( -0.30f, 0.30f );
		}

		MonoSingleton<jUserData>.inst.setMarketPrice( false, true, _oldFishMarket );
		MonoSingleton<jUserData>.inst.setMarketPrice( true, true, _oldMaterialMarket );
		
		setMarketPrice();
	}

	//	시세 적용
	private void setMarketPrice()
	{
		// Row i takes offset i, so both price arrays must be at least as long as the row arrays.
		float[] _fishMarket = MonoSingleton<jUserData>.inst.getMarketPrice( false, true );
		float[] _materialMarket = MonoSingleton<jUserData>.inst.getMarketPrice( true, true );

		for( int i=0; i<fisheryItem_Fish.Length; ++i )
		{
			fisheryItem_Fish[i].setMarketPrice( _fishMarket[i] );
		}

		for( int i=0; i<fisheryItem_Material.Length; ++i )
		{
			fisheryItem_Material[i].setMarketPrice( _materialMarket[i] );
		}
	}

	//=====================================================================

	//	어류 보여주기 버튼 누르기
	public void clickedButton_showFish()
	{
		//	튜토리얼 중이었다면 리턴
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		refreshFisheryTable( 1 );

		// Puts the scroll view back at a fixed starting offset and position after switching lists.
		scrollView_Fishery.GetComponent<UIPanel>().clipOffset 
			= new Vector2( -16, 0 );
		scrollView_Fishery.transform.localPosition 
			= new Vector3( 14.0f, -90.0f );
	}

	//	재료 보여주기 버튼 누르기
	public void clickedButton_showMaterial()
	{
		//	튜토리얼 중이었다면 리턴
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		refreshFisheryTable( 2 );

		scrollView_Fishery.GetComponent<UIPanel>().clipOffset 
			= new Vector2( -16, 0 );
		scrollView_Fishery.transform.localPosition 
			= new Vector3( 14.0f, -90.0f );
	}

	//	모두 판매 버튼을 누른다면
	public void clickedButton_saleAll()
	{
		// During the tutorial, sell-all is allowed only at step 4, which it marks cleared before
		// selling.
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			if( MonoSingleton<jTutorialManager>.inst.stepIndex == 4 )
			{
				MonoSingleton<jTutorialManager>.inst.step4_clear();
			}
			else
			{
				return;
			}
		}

		// Selling works only on the fish tab.
		if( currentFishery_TabIndex == 1 )
		{
			long earned_Gold = 0L;
			int earned_Jewel = 0;

			foreach( Transform child in grid_Fishery_Fish.transform )
			{
				jFisheryItem item = child.GetComponent<jFisheryItem>();

				// Quest-requested fish are neither sold nor reset, so they stay available for the
				// quest.
				if( item.isQuestItem() == false )
				{
					if( item.fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Special )
					{
						// Income is read back from each row's displayed price text. Special fish
						// rows pay in jewels, and all other rows pay in gold.
						int _currentCount = int.Parse( item.label_price.text, System.Globalization.NumberStyles.AllowThousands );

						earned_Jewel += _currentCount;
					}
					else
					{
						long _currentCount = long.Parse( item.label_price.text, System.Globalization.NumberStyles.AllowThousands );

						earned_Gold += _currentCount;
					}

					// Each sold row's stored count becomes 0; gold and jewels are added once after
					// the loop, then money labels, fishery labels, table and fishery percent are
					// refreshed.
					MonoSingleton<jUserData>.inst.setFishCount( 0, item.fisheryItemIndex, false );
				}
			}

			MonoSingleton<jUserData>.inst.addGold( earned_Gold, false );
			MonoSingleton<jUserData>.inst.addJewel( earned_Jewel, false );

			MonoSingleton<jMainManager>.inst.refreshData_Gold();
			MonoSingleton<jMainManager>.inst.refreshData_Jewel();

			refreshFisheryData();
			refreshFisheryTable( currentFishery_TabIndex );

			MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		}
	}

	//	어장 업그레이드 타입 선택 버튼
	public void clickedButton_Upgrade()
	{
		// Tutorial step 5 passes through; opening the upgrade panel hides the current-fishery
		// view.
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			if( MonoSingleton<jTutorialManager>.inst.stepIndex == 5 )
			{
				MonoSingleton<jTutorialManager>.inst.step5_clear();
			}
			else
			{
				return;
			}
		}

		if( object_FisheryUpgrade.activeSelf == false )
		{
			MonoSingleton<jAudioManager>.inst.playSfx( "button" );

			object_FisheryCurrent.SetActive( false );
			object_FisheryUpgrade.SetActive( true );
		}
	}

	//	어장 업그레이드 - 골드 버튼
	public void clickedButton_Upgrade_Gold()
	{
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			if( MonoSingleton<jTutorialManager>.inst.stepIndex == 6 )
			{
				MonoSingleton<jTutorialManager>.inst.step6_clear();
			}
			else
			{
				return;
			}
		}

		// The cost comes from the already discounted label; nothing is spent here, only the
		// material page opens, and the gold is deducted in clickedButton_Upgrade_Material.
		long _requiredGold = long.Parse( label_FisheryUpgradeGold.text, System.Globalization.NumberStyles.AllowThousands );
		long _currentGold = MonoSingleton<jUserData>.inst.getGold();

		if( _requiredGold > _currentGold )
		{
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );

			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		object_FisheryUpgrade_Sub1.SetActive( false );
		object_FisheryUpgrade_Sub2.SetActive( true );
	}

	//	어장 업그레이드 - 루비 버튼
	public void clickedButton_Upgrade_Jewel()
	{
		// Jewel purchase is blocked throughout the tutorial.
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			return;
		}

		int _requiredJewel = int.Parse( label_FisheryUpgradeJewel.text, System.Globalization.NumberStyles.AllowThousands );
		int _currentJewel = MonoSingleton<jUserData>.inst.getJewel();

		if( _requiredJewel > _currentJewel )
		{
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );

			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		// upgradeData_ at the current level index is the next level's entry, named in the
		// confirmation popup.
		int _fisheryLevel = MonoSingleton<jUserData>.inst.getFisheryLevel();

		string _popupMessage = string.Empty;

		if( MonoSingleton<jUIManager>.inst.isJapanese() == true )
		{
			_popupMessage = upgradeData_[_fisheryLevel].name + "を購入しますか？";
		}
		else
		{
			_popupMessage = "Buy " + upgradeData_[_fisheryLevel].name + "?";
		}

		// purchaseFishery is passed as the popup's callback and does the actual spending.
		MonoSingleton<jSimplePopupManager>.inst.showSimplePopup( _popupMessage, 2.0f, jSimplePopupManager.PopupType.PopupType_Select, 
			purchaseFishery, string.Empty, null, string.Empty, "Cancel", "OK" );
	}

	//	어장 업그레이드 - 팝업 콜백
	private void purchaseFishery( string pram )
	{
		// The jewel cost is read from the label again at callback time and spent before the level
		// rises; refreshFisheryData afterwards shows the new level and the following level's
		// costs.
		int _requiredJewel = int.Parse( label_FisheryUpgradeJewel.text, System.Globalization.NumberStyles.AllowThousands );

		MonoSingleton<jUserData>.inst.addJewel( -1 * _requiredJewel, true );
		MonoSingleton<jUserData>.inst.addFisheryLevel();
		
		// Reports the new level in a retention event.
		FenrivikStats.sendRetention(MonoSingleton<jUserData>.inst.getFisheryLevel() + "렙 어장구매");

		MonoSingleton<jAudioManager>.inst.playSfx( "upgrade" );

		MonoSingleton<jMainManager>.inst.refreshManagementData();
		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();

		refreshFisheryData();

		if( MonoSingleton<jUIManager>.inst.isJapanese() == true )
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(
				"生け簀をアップグレードしました。",
				jDripPopupManager.FaceType.FaceType_Pleasure,
				jDripPopupManager.DurationType.DurationType_Short, 0f );
		}
		else
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(
				"You upgraded your fishery.",
				jDripPopupManager.FaceType.FaceType_Pleasure,
				jDripPopupManager.DurationType.DurationType_Short, 0f );
		}

		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();

		// Returns to the current-fishery view; clickedButton_UpgradeCancel1 returns early during
		// the tutorial, leaving the panels as they are.
		clickedButton_UpgradeCancel1();
	}

	//	어장 업그레이드 취소 버튼
	public void clickedButton_UpgradeCancel1()
	{
		// Blocked during the tutorial, including when called from the two upgrade completions.
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		object_FisheryCurrent.SetActive( true );
		object_FisheryUpgrade.SetActive( false );
		object_FisheryUpgrade_Sub1.SetActive( true );
		object_FisheryUpgrade_Sub2.SetActive( false );
	}

	//	어장 업그레이드 - 재료 버튼
	public void clickedButton_Upgrade_Material()
	{
		if( MonoSingleton<jTutorialManager>.inst.isTutorial == true )
		{
			if( MonoSingleton<jTutorialManager>.inst.stepIndex == 7 )
			{
				MonoSingleton<jTutorialManager>.inst.step7_clear();
			}
			else
			{
				return;
			}
		}

		// Equal halves mean enough materials: "7/12" plays the lack sound, "12/12" proceeds.
		string[] _split = label_FisheryUpgrade_Material.text.Split(new string[]{"/"}, StringSplitOptions.RemoveEmptyEntries );

		if ( int.Parse(_split[0]) != int.Parse(_split[1]) )
		{
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );

			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		long _requiredGold = long.Parse( label_FisheryUpgradeGold.text, System.Globalization.NumberStyles.AllowThousands );

		// Spends the discounted gold from the label and currentMaterial_Count materials, then
		// raises the level; the gold check happened only in clickedButton_Upgrade_Gold.
		MonoSingleton<jUserData>.inst.addGold( -1 * _requiredGold, true );

		MonoSingleton<jUserData>.inst.addMaterialCount( currentMaterial_Index, -1 * currentMaterial_Count, false );
		MonoSingleton<jUserData>.inst.addFisheryLevel();

		MonoSingleton<jAudioManager>.inst.playSfx( "upgrade" );

		MonoSingleton<jMainManager>.inst.refreshManagementData();
		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();

		refreshFisheryData();

		if( MonoSingleton<jUIManager>.inst.isJapanese() == true )
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(
				"生け簀をアップグレードしました。",
				jDripPopupManager.FaceType.FaceType_Pleasure,
				jDripPopupManager.DurationType.DurationType_Short, 0f );
		}
		else
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(
				"You upgraded your fishery.",
				jDripPopupManager.FaceType.FaceType_Pleasure,
				jDripPopupManager.DurationType.DurationType_Short, 0f );
		}

		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();

		clickedButton_UpgradeCancel1();
	}

	//	어장 업그레이드 취소 버튼
	public void clickedButton_UpgradeCancel2()
	{
		// Returns from the material page to the currency choice inside the upgrade panel; unlike
		// clickedButton_UpgradeCancel1 it has no tutorial gate.
		MonoSingleton<jAudioManager>.inst.playSfx( "button" );

		object_FisheryUpgrade_Sub1.SetActive( true );
		object_FisheryUpgrade_Sub2.SetActive( false );
	}

	//=====================================================================

	void Start()
	{
		// Row arrays are sized by the maximum indices before createFisheryTable fills them by
		// position.
		fisheryItem_Fish = new jFisheryItem[ jUserData.Fish_Index_Max ];
		fisheryItem_Material = new jFisheryItem[ jUserData.Material_Index_Max ];
	}
}
