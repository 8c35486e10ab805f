/*
 * Push notification back ends, selected by their fixed integer values 0 to 2.
 */
using UnityEngine;
using System.Security.Cryptography;

public enum AN_PushNotificationService {
	
	Google 		= 0,
	OneSignal 	= 1,
	Parse		= 2
}
