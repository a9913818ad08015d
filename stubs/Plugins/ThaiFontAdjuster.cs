// Stand-in for the ThaiFontAdjuster plug-in: text is returned unchanged (glyph placement belongs to the renderer).
public static class ThaiFontAdjuster
{
	public static string Adjust(string s)
	{
		return s;
	}
}
