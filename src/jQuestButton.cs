/*
 * A quest marker that shows a question mark or an exclamation mark, never both. It plays the alert
 * sound only when the chosen mark was not already showing.
 */
using UnityEngine;

public class jQuestButton : MonoBehaviour
{
	public GameObject object_QuestionMark;
	public GameObject object_ExclamationMark;

	public void showQuestionMark()
	{
		if (!object_QuestionMark.activeSelf)
			MonoSingleton<jAudioManager>.inst.playSfx("alert");

		object_QuestionMark.SetActive(true);
		object_ExclamationMark.SetActive(false);
	}
	public void showExclamationMark()
	{
		if (!object_ExclamationMark.activeSelf)
			MonoSingleton<jAudioManager>.inst.playSfx("alert");

		object_QuestionMark.SetActive(false);
		object_ExclamationMark.SetActive(true);
	}

	public void hideAllMarks()
	{
		object_QuestionMark.SetActive(false);
		object_ExclamationMark.SetActive(false);
	}
}
