// Stand-in for NGUI's Localization (the library is not available here): only the members the game calls.
// No dictionary is loaded yet, so a localized key reads as the key itself.
public static class Localization
{
	public static string language { get; set; }
}
