/// <summary>
/// Four integer constants naming storage slots 0 through 3 as ints.
/// </summary>
public static class GoogleCloudSlot
{
	public const int SLOT_0 = 0;
	public const int SLOT_1 = 1;
	public const int SLOT_2 = 2;
	public const int SLOT_3 = 3;
}
