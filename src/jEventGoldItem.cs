/*
 * On activation, sets this item's gold reward to the current highest fish price times berryRatio,
 * plus berryBonus percent of that. It shows the total with thousands separators, adding a trailing
 * newline for Japanese.
 */
using UnityEngine;

public class jEventGoldItem : jEventPremiumItem
{
	public UILabel label_Berry;
	public int berryRatio = 0;
	public int berryBonus = 0;

	void OnEnable(){
		long berry = (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * berryRatio;
		// Bonus is a percentage of the base, e.g. 1000 with berryBonus 20 adds 200.
		long berryB = (long)(berry * berryBonus / 100.0);

		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			label_Berry.text = (berry + berryB).ToString("N0") + "\n";
		}else{
			label_Berry.text = (berry + berryB).ToString("N0");
		}

        this.itemReward_Gold = berry + berryB;
        Debug.Log("on enable : Gold Item");
	} 
}
