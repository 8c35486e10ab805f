/// <summary>
/// RTM MessageType
///	https://developers.google.com/android/reference/com/google/android/gms/games/multiplayer/Multiplayer#RELIABLE
/// https://developers.google.com/android/reference/com/google/android/gms/games/multiplayer/Multiplayer#UNRELIABLE
/// </summary>
public enum GP_RTM_PackageType
{
	RELIABLE = 0,
	UNRELIABLE = 1
}


public enum GP_RTM_MessageType
{
	/// <summary>
	/// Same numbers as GP_RTM_PackageType, so one enum converts to the other through a plain
	/// integer cast.
	/// </summary>
	Reliable = 0,
	Unreliable = 1
}


public enum GP_RTM_ParticipantStatus
{
	STATUS_NOT_INVITED_YET = 0,
	STATUS_INVITED = 1,
	STATUS_JOINED = 2,
	STATUS_DECLINED = 3,
	STATUS_LEFT = 4,
	STATUS_FINISHED = 5,
	STATUS_UNRESPONSIVE = 6
}


public enum GP_RTM_RoomStatus
{
	/// <summary>
	/// The only negative member, -1, comes before the room statuses that count up from 0.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
}
