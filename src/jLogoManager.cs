/*
 * Waits 0.2 s, plays the water drop sound, waits 1.2 s more and then loads "scBase"
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class jLogoManager : MonoBehaviour 
{
	public AudioSource warterDrop;

	IEnumerator Start () 
	{
		yield return new WaitForSeconds(0.2f);

		warterDrop.Play();
		
		yield return new WaitForSeconds(1.2f);
		
		Application.LoadLevelAsync("scBase");
	}

	void Update () 
	{

	}
}
