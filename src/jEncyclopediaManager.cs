using UnityEngine;

/// <summary>
/// The encyclopedia popup (prefab CommonScene/Object_Encyclopedia), opened by jCommonManager from
/// the start and main scenes. Closing it removes the popup.
/// </summary>
public class jEncyclopediaManager : MonoBehaviour
{
	public GameObject object_Encyclopedia;

	public void showEncyclopedia()
	{
		object_Encyclopedia.SetActive(true);
	}

	public void hideEncyclopedia()
	{
		object_Encyclopedia.SetActive(false);
		Destroy(gameObject);
	}

	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		hideEncyclopedia();
	}
}
