using System.Linq;
using UnityEngine;


/** values for MatchData requests sortOrder param */
public enum GP_TBM_MatchesSortOrder
{
	/// <summary>
	/// Explicit 0 and 1; most-recent-first is the default.
	/// </summary>
	SORT_ORDER_MOST_RECENT_FIRST = 0, // Sort order for results where the most recently-updated matches show first.
	SORT_ORDER_SOCIAL_AGGREGATION = 1    // Sort order for results using social aggregation, with my friends’ matches first.
}


/** values for MatchData status */
public enum GP_TBM_MatchStatus
{
	/// <summary>
	/// Auto-matching is 0, so default(GP_TBM_MatchStatus) reads as auto-matching, not as an unset
	/// status.
	/// </summary>
	MATCH_STATUS_AUTO_MATCHING = 0, // The match is ready for the server to automatically find players.
	MATCH_STATUS_ACTIVE = 1, // The match is currently active.
	MATCH_STATUS_COMPLETE = 2, // The match has completed normally (even if some participants did not finish)
	MATCH_STATUS_EXPIRED = 3, // The match has expired, without completing normally. Not currently in use.
	MATCH_STATUS_CANCELED = 4    // The match has been canceled by the player or server.
}


/** values for MatchData turnStatus */
public enum GP_TBM_MatchTurnStatus
{
	/// <summary>
	/// Invited is 0 and therefore the default turn status.
	/// </summary>
	MATCH_TURN_STATUS_INVITED = 0, // First state: User might not see anything in UI, d/n decide on whether to display in UI Select this state to see invitations.
	MATCH_TURN_STATUS_MY_TURN = 1, // It’s the turn of the user who owns this signed-in client application instance.
	MATCH_TURN_STATUS_THEIR_TURN = 2, // It’s the turn of an opponent in this match.
	MATCH_TURN_STATUS_COMPLETE = 3    // Match over, as determined by UI: match ended, player declined, unknown Select this state to move matches into the *recently completed* bin.
}


/** results per participant in the match */
public enum GP_TBM_ParticipantResult
{
	/// <summary>
	/// Uninitialized is -1, not 0, so default(GP_TBM_ParticipantResult) is MATCH_RESULT_WIN. A
	/// result field that is never assigned reads as a win unless it is set to
	/// MATCH_RESULT_UNINITIALIZED explicitly.
	/// </summary>
	MATCH_RESULT_UNINITIALIZED = -1, // No result known.
	MATCH_RESULT_WIN = 0, // Participant won this match (either because other player lost or win by score)
	MATCH_RESULT_LOSS = 1, // Participant lost this match (either because other player won or loss by score)
	MATCH_RESULT_TIE = 2, // Participant tied in this match.
	/// @since 0.5.12
	MATCH_RESULT_NONE = 3, /// Match is complete, but no particular ranking was given to participant (player may have quit, timed out, etc)
	/// @since 0.5.12
	MATCH_RESULT_DISCONNECT = 4, /// Game ended by disconnecting from the match
	/// <summary>
	/// Disagreed is 5, the last value.
	/// </summary>
	MATCH_RESULT_DISAGREED = 5
}
