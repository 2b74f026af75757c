// Stand-in for TextMesh Pro's TextAlignmentOptions (the package is not available here): only the
// values the game uses.
namespace TMPro
{
	public enum TextAlignmentOptions
	{
		Center,
	}
}
