/// <summary>
/// Holds two global static flags that any code may read or set.
/// </summary>
public static class GeneralPurposeVariables
{
	public static bool CanReceiveCloudUpdates { get; set; }

	public static bool OtherPlayerDied { get; set; }
}
