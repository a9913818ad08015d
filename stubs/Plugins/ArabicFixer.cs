// Stand-in for the ArabicSupport plug-in: text is returned unchanged (glyph shaping belongs to the renderer).
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string str)
		{
			return str;
		}
	}
}
