/// <summary>
/// Request kinds start at 1, so a zero value matches neither member.
/// </summary>
public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}
