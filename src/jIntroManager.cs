/*
 * Plays the intro music on Start and the intro animation when asked. Ending runs a coroutine that
 * plays the close animation, waits 2 s, stops all audio, waits 0.2 s more and then loads the start
 * scene.
 */
using UnityEngine;
using System.Collections;

public class jIntroManager : MonoSingleton<jIntroManager>
{
	public GameObject	object_Intro;

	void Start () 
	{
		MonoSingleton<jAudioManager>.inst.playBgm( "Intro_Main" );
	}
	
	public void initIntro()
	{
		object_Intro.GetComponent<Animation>().Play();
	}

	public void endIntro()
	{
		StartCoroutine( "closeIntro" );
	}

	IEnumerator closeIntro()
	{	
		object_Intro.GetComponent<Animation>().Play("CloseIntro");
		
		yield return new WaitForSeconds(2.0f);
		
		MonoSingleton<jAudioManager>.inst.stopAll();
		
		yield return new WaitForSeconds(0.2f);
		
		jUIManager.gotoScene(jUIManager.SCENELIST.scStart);
	}
}
