/*
 * Play services status plus leaderboard span, collection and connection enums with explicit
 * values.
 */
using UnityEngine;


public enum GP_PlayServicesStatus
{
	SUCCESS	= 0,
	SERVICE_MISSING = 1,
	/// <summary>
	/// Values are not sequential, so reordering members does not change their numbers.
	/// </summary>
	SERVICE_UPDATING = 18,
	SERVICE_VERSION_UPDATE_REQUIRED = 2,
	SERVICE_DISABLED = 3,
	SERVICE_INVALID = 9
}


public enum GPBoardTimeSpan
{
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}


public enum GPCollectionType
{
	GLOBAL = 0,
	FRIENDS = 1
}


public enum GPConnectionState
{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}
