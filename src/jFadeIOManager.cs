using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen out, loads a scene, and fades it in again. Lives across scene loads, so the
/// fade goes on over the new scene.
/// </summary>
public class jFadeIOManager : MonoSingleton<jFadeIOManager>
{
	public GameObject object_Fade;

	public float fadeTime = 0.3f;

	bool isFading = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void showFadeInOutWithScene(jUIManager.SCENELIST scene)
	{
		// A second tap during a fade would load the scene twice.
		if (isFading)
			return;

		StartCoroutine(fadeInOut(scene));
	}

	IEnumerator fadeInOut(jUIManager.SCENELIST scene)
	{
		isFading = true;
		object_Fade.SetActive(true);

		yield return new WaitForSeconds(fadeTime);

		jUIManager.gotoScene(scene);

		yield return new WaitForSeconds(fadeTime);

		object_Fade.SetActive(false);
		isFading = false;
	}
}
