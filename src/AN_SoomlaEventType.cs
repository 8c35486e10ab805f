/*
 * Event stages numbered from 1, so no member has the value 0.
 */
using UnityEngine;
using System.Security.Cryptography;

public enum AN_SoomlaEventType
{
	SOOMLA_EVENT_STARTED 	= 1,
	SOOMLA_EVENT_FINISHED 	= 2,
	SOOMLA_EVENT_CNACELED 	= 3,
	SOOMLA_EVENT_FAILED 	= 4
}
