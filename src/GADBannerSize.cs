using UnityEngine;



/// <summary>
/// Here is the list of Google Ad sizes.
/// 	Banner	 					= 320x50
/// 	Smart Banner 				= default, but will be one of the other options below
///		Full Banner 				= 468x60
/// 	Leaderboard					= 728x90 (mostly useful for tablets)
/// 	Medium Rectangle			= 300x250
/// 	
/// </summary>
public enum GADBannerSize
{
	/// <summary>
	/// Values start at 1, so default 0 matches no banner size at all.
	/// </summary>
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}
