/*
 * Quest selection filters: the first six take their values 1 to 6 from GP_QuestState, and the last
 * two use 101 and 102, outside that range.
 */
using UnityEngine;


/// <summary>
/// https://developers.google.com/android/reference/com/google/android/gms/games/quest/Quests#SELECT_UPCOMING
/// </summary>
public enum GP_QuestsSelect
{
	SELECT_UPCOMING = GP_QuestState.STATE_UPCOMING,
	SELECT_OPEN = GP_QuestState.STATE_OPEN,
	SELECT_ACCEPTED = GP_QuestState.STATE_ACCEPTED,
	SELECT_COMPLETED = GP_QuestState.STATE_COMPLETED,
	SELECT_EXPIRED = GP_QuestState.STATE_EXPIRED,
	SELECT_FAILED = GP_QuestState.STATE_FAILED,
	SELECT_COMPLETED_UNCLAIMED = 101,
	SELECT_ENDING_SOON = 102
}
