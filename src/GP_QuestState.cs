/// <summary>
/// https://developers.google.com/games/services/android/quests#properties_of_a_quest
/// </summary>
public enum GP_QuestState
{
	/// <summary>
	/// Starting at 1 makes the following members implicitly 2 through 6.
	/// </summary>
	STATE_UPCOMING = 1,
	STATE_OPEN,
	STATE_ACCEPTED,
	STATE_COMPLETED,
	STATE_EXPIRED,
	STATE_FAILED
}
