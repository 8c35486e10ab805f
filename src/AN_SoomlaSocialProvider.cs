/*
 * Social providers numbered from 1; a default zero value matches no member.
 */
using UnityEngine;
using System.Security.Cryptography;


public enum AN_SoomlaSocialProvider {
	
	FACEBOOK 	= 1,
	TWITTER 	= 2,
	GOOGLE 		= 3,
	INSTAGRAM 	= 4
}
