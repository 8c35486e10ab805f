/// <summary>
/// https://developers.google.com/games/services/android/quests#enumerating_quests
/// </summary>
public enum GP_QuestSortOrder
{
	/// <summary>
	/// Implicit values 0 and 1 follow declaration order, so reordering members changes them.
	/// </summary>
	SORT_ORDER_RECENTLY_UPDATED_FIRST,
	SORT_ORDER_ENDING_SOON_FIRST
}
