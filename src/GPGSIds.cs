/// <summary>
/// Holds an achievement identifier as a compile-time string constant for code to reference.
/// </summary>
public static class GPGSIds {
	public const string acheivement_welcome = "ACHIEVEMENT_ID_PLACEHOLDER";
}
