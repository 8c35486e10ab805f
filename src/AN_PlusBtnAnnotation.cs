using UnityEngine;

/// <summary>
/// Values fixed at 0 to 2; the trailing comma is legal C#.
/// </summary>
public enum AN_PlusBtnAnnotation {
  // Do not show width annotation.
	ANNOTATION_NONE	= 0,
  // Show bubble annotation.  Acceptable width: 90dp (tall) or 106dp
  // (standard).  If width is 0, defaults to 106dp.
	ANNOTATION_BUBBLE = 1,
  // Show inline annotation to left.  Acceptable width: 70dp (tall)
  // or 76dp (standard).  If width is 0, defaults to 76dp.
	ANNOTATION_INLINE = 2,
}
