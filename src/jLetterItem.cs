/*
 * Component holding an integer index and a UILabel title reference.
 */
using UnityEngine;

public class jLetterItem : MonoBehaviour {

	public int index;
	public UILabel label_Title;
}
