/*
 * Runs one popup window that hosts five panels: map, fishery, boats, fishing and material
 * converter. Each show method sets the title in Japanese or English, shows or hides the distance
 * label, turns on the frame and normal background, turns on its own panel and then has that
 * panel's manager fill it. The refresh methods pass on to a panel's manager, most of them only
 * while that panel is open.
 */
using UnityEngine;

public class jPopupMenuManager : MonoBehaviour
{
	public GameObject object_PopupMenu;

	public UILabel label_Title;
	public UILabel label_Distance;

	public GameObject object_NormalBg;
	public GameObject object_NormalBgBorder;

	public GameObject object_Map;
	public jFishMapManager fishMapManager;

	public GameObject object_Fishery;
	public jFisheryManager fisheryManager;

	public GameObject object_FishBoat;
	public jFishBoatManager fishBoatManager;

	public GameObject object_Fishing;
	public jFishingManager fishingManager;

	public GameObject object_MatTransformer;
	public jMatTransformerManager transformerManager;

	/// <summary>
	/// During the tutorial the close button works only at steps 8 and 13, where closing clears that
	/// step first; at any other step it returns before the sound or any hiding.
	/// </summary>
	public void clickedButton_ClosePopupMenu()
	{
		if (MonoSingleton<jTutorialManager>.inst.isTutorial)
		{
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 8)
				MonoSingleton<jTutorialManager>.inst.step8_clear();

			else if (MonoSingleton<jTutorialManager>.inst.stepIndex == 13)
				MonoSingleton<jTutorialManager>.inst.step13_clear();

			else
				return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx("button");

		object_PopupMenu.SetActive(false);

		// All five panels are turned off whichever one was open, because the show methods only
		// turn their own panel on.
		object_Map.SetActive(false);
		object_Fishery.SetActive(false);
		object_FishBoat.SetActive(false);
		object_Fishing.SetActive(false);
		object_MatTransformer.SetActive(false);
	}

	/// <summary>
	/// Both y and z are reset to 0 on each call; only the fishery passes an offset (-252), and the
	/// others use the default 0.
	/// </summary>
	public void setTitle(string title, float position_x = 0f)
	{
		label_Title.text = title;

		label_Title.transform.localPosition = new Vector3(position_x, 0f);
	}

	public void showMap()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("航海地図");

		else
			setTitle("Voyage Map");

		// Only the map shows the distance label; every other show method hides it.
		label_Distance.gameObject.SetActive(true);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_Map.SetActive(true);

		// This runs after object_Map is turned on, because refreshMap does nothing while the map
		// is inactive.
		refreshMap();
	}

	public void refreshMap()
	{
		if (object_Map.activeSelf)
		{
			fishMapManager.refreshMap();

			float remain = MonoSingleton<jUserData>.inst.getDistance();
			// "N1" gives one decimal with group separators in the current culture, e.g. 1234.56
			// becomes "1,234.6km".
			label_Distance.text = remain.ToString("N1") + "km";
		}
	}

	public void showFishery()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("生け簀管理", -252f);

		else
			setTitle("Manage Fishery", -252f);

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_Fishery.SetActive(true);

		fisheryManager.showFishery();
	}

	public void refreshFisheryData()
	{
		// Callers may call this at any time; nothing is refreshed unless the fishery panel is
		// open.
		if (!object_Fishery.activeSelf)
			return;

		fisheryManager.refreshFisheryData();
	}
	public void refreshFisheryTable(int index = 0)
	{
		if (!object_Fishery.activeSelf)
			return;

		fisheryManager.refreshFisheryTable(index);
	}

	public void showFishBoat()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("漁船管理");

		else
			setTitle("Manage Boats");

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_FishBoat.SetActive(true);

		fishBoatManager.showFishBoat();
	}
	/// <summary>
	/// Unlike the other refresh methods, this passes on without checking whether the boat panel is
	/// open.
	/// </summary>
	public void refreshFishBoat()
	{
		fishBoatManager.refreshFishBoatData();
	}

	public void showFishing()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("釣り機管理");

		else
			setTitle("Manage Fishing");

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_Fishing.SetActive(true);

		fishingManager.showFishing();
	}

	public void showMatTransformer()
	{
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			setTitle("材料コンバータ");

		else
			setTitle("Material Converter");

		label_Distance.gameObject.SetActive(false);

		object_PopupMenu.SetActive(true);

		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);

		object_MatTransformer.SetActive(true);

		// 보유값 갱신
		transformerManager.refreshTransformer();

		// 20190425 증가하는 값 표시
		transformerManager.refreshTransformCost();
	}
	/// <summary>
	/// Index 0 only updates the held values; any other index also plays the add animation for that
	/// index. Nothing happens while the converter is closed.
	/// </summary>
	public void refreshTransformer(int index = 0)
	{
		// 20190411 추가 - 변환처리 완료후, 보유값 갱신용
		if (object_MatTransformer.activeSelf)
		{
			transformerManager.refreshTransformer();

			// if not 0ver : 효과연출
			if (index != 0)
			{
				transformerManager.showAddAnimation(index);
			}
		}
	}
}
