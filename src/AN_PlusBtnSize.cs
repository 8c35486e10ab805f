/*
 * Plus button sizes with fixed integers 0 to 3, from small to standard.
 */
using UnityEngine;

public enum AN_PlusBtnSize {
	SIZE_SMALL		= 0,
	SIZE_MEDIUM	= 1,
	SIZE_TALL 		= 2,
	SIZE_STANDARD	= 3
}
