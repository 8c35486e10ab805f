/*
 * Confirmation popup: the O button saves fish, materials, user data and achievement counts and
 * hides any event, then fades back to the start scene; X just closes it.
 */
using UnityEngine;

public class jBackButtonPopupManager : MonoBehaviour {

    public GameObject object_Popup;

    /// <summary>
    /// Lets callers check whether the popup is open.
    /// </summary>
    public bool isActive
    {
        get { return object_Popup.activeSelf; }
    }

    public void showReview()
    {
        object_Popup.SetActive(true);
    }

    public void ClickedButton_O()
    {
        jUserData_Fish.saveFish();
        jUserData_Material.saveMaterial();

        jParseManager.inst.setUserData();
        MonoSingleton<jAchievementManager>.inst.saveAchievementCount();
        MonoSingleton<jEventManager>.inst.hideEvent();

        MonoSingleton<jFadeIOManager>.inst.showFadeInOutWithScene(jUIManager.SCENELIST.scStart);
    }

    public void ClickedButton_X()
    {
        object_Popup.SetActive(false);
    }
}
