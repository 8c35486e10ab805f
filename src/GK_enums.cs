/// <summary>
/// Game service enums with explicit values, so casts to and from integers keep their meaning if
/// members are reordered.
/// </summary>
public enum GK_CollectionType
{
	/// <summary>
	/// FRIENDS is 0 here, while GPCollectionType uses 0 for GLOBAL.
	/// </summary>
	FRIENDS				= 0,
	GLOBAL				= 1
}


public enum GK_InviteRecipientResponse
{
	Accepted			= 0,
	Declined			= 1,
	Failed				= 2,
	Incompatible		= 3,
	UnableToConnect		= 4,
	NoAnswer			= 5
}


public enum GK_MatchSendDataMode
{
	RELIABLE		= 0,
	UNRELIABLE		= 1
}


public enum GK_MatchType
{
	TurnBased			= 0,
	RealTime			= 1
}


public enum GK_TimeSpan
{
	TODAY				= 0,
	WEEK				= 1,
	ALL_TIME			= 2
}


public enum GK_PhotoSize
{
	GKPhotoSizeSmall	= 0,
	GKPhotoSizeNormal	= 1
}


public enum GK_PlayerConnectionState
{
	Unknown				= 0,
	Connected			= 1,
	Disconnected		= 2
}

#region Turn based specific

public enum GK_TurnBasedMatchOutcome
{
	None				= 0,
	Quit				= 1,
	Won					= 2,
	Lost				= 3,
	Tied 				= 4,
	TimeExpired			= 5,
	/// <summary>
	/// First through Fourth give placing ranks, values 6 to 9 after the win and loss outcomes.
	/// </summary>
	First				= 6,
	Second				= 7,
	Third				= 8,
	Fourth				= 9
}


public enum GK_TurnBasedMatchStatus
{
	Unknown				= 0,
	Open				= 1,
	Ended				= 2,
	Matching			= 3
}


public enum GK_TurnBasedParticipantStatus
{
	Unknown				= 0,
	Invited				= 1,
	Declined			= 2,
	Matching			= 3,
	Active				= 4,
	Done				= 5
}

#endregion
