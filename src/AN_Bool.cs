/*
 * Yes/No choice whose explicit values put Yes at 0 and No at 1.
 */
using UnityEngine;

public enum AN_Bool
{
	Yes = 0,
	No = 1
}
