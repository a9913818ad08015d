/*
 * Puts source, unquoted, under one key: source "1" with topClass "a" gives {"a": 1}.
 */
namespace EasyFeedback
{
	public static class ExtensionMethods
	{
		public static string WrapToClass(this string source, string topClass)
		{
			return string.Format("{{\"{0}\": {1}}}", topClass, source);
		}
	}
}
