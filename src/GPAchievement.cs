/*
 * Achievement state runs 0 to 2 and achievement type runs 0 to 1.
 */
using UnityEngine;


public enum GPAchievementState
{
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}


public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}
