/// <summary>
/// Gender where 0 is Unknown, so a default value reads as unknown.
/// </summary>
public enum GoogleGender
{
	Unknown = 0,
	Male = 1,
	Female = 2
}
