using UnityEngine;
using System.Collections;

/// <summary>
/// Knows the current scene and the player's language, and changes scenes. It lives in the base
/// scene scBase, stays across scene loads, and takes the game on to the start scene.
/// </summary>
public class jUIManager : MonoSingleton<jUIManager>
{
	public enum SCENELIST
	{
		scLogo,
		scBase,
		scStart,
		scIntro,
		scMain,
	}

	public SCENELIST cur_scene = SCENELIST.scBase;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		SCENELIST loaded;
		if (System.Enum.TryParse(Application.loadedLevelName, out loaded))
			cur_scene = loaded;
	}

	/// <summary>The base scene only sets up the kept managers, then the start scene follows.</summary>
	void Start()
	{
		if (cur_scene == SCENELIST.scBase)
		{
			gotoScene(SCENELIST.scStart);
		}
	}

	public static void gotoScene(SCENELIST scene)
	{
		inst.cur_scene = scene;
		Application.LoadLevel(scene.ToString());
	}

	public bool isJapanese()
	{
		return Application.systemLanguage == SystemLanguage.Japanese;
	}
}
