/*
 * Gender starts at 1; image size and permission status are implicit from 0.
 */
using UnityEngine;


public enum FB_Gender
{
	Male = 1,
	Female = 2
}


public enum FB_ProfileImageSize
{
	large,
	normal,
	small,
	square
}


public enum FB_PermissionStatus
{
	Granted,
	Declined
}
