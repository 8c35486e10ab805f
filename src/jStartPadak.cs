/*
 * On each enable, moves the object to one of two fixed local positions, chosen by whether the UI
 * is Japanese.
 */
using UnityEngine;

public class jStartPadak : MonoBehaviour 
{
	void OnEnable()
	{
		if( MonoSingleton<jUIManager>.inst.isJapanese())
		{
			transform.localPosition = new Vector3(-64.0f, 41.0f);
		}
		else
		{
			transform.localPosition = new Vector3(-122.0f, 32.0f);
		}
	}
}
