// numbered names of the ordinal string helpers (TextUtil)
public static class _g815
{
	/// <summary>
	/// Forwards to TextUtil.RemoveWhitespace, the call SyntaxUpgrader and DirectiveHandler use to
	/// match directives.
	/// </summary>
	public static string _g819(string text) => TextUtil.RemoveWhitespace(text);
	/// <summary>
	/// The two overloads of _g820 differ only in taking a string or a char replacement.
	/// </summary>
	public static string _g820(string text, int index, int length, string replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
	public static string _g820(string text, int index, int length, char replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
	public static string Copyright_LorriVik_g821(string text, int index, string replacement) => TextUtil.ReplaceCharAt(text, index, replacement);
	/// <summary>
	/// Forwards to TextUtil.StartsWith; _g824 does the same with TextUtil.EndsWith.
	/// </summary>
	public static bool _g822(string text, string value) => TextUtil.StartsWith(text, value);
	public static bool _g824(string text, string value) => TextUtil.EndsWith(text, value);
	/// <summary>
	/// Each search name has an overload with a startIndex and one without, both forwarding to the
	/// matching TextUtil method.
	/// </summary>
	public static int Copyright_LorriVik_g826(string text, string value) => TextUtil.IndexOf(text, value);
	public static int Copyright_LorriVik_g826(string text, string value, int startIndex) => TextUtil.IndexOf(text, value, startIndex);
	public static int Copyright_LorriVik_g831(string text, string value) => TextUtil.LastIndexOf(text, value);
	public static int Copyright_LorriVik_g831(string text, string value, int startIndex) => TextUtil.LastIndexOf(text, value, startIndex);
}
