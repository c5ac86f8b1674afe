// numbered names of the identifier helpers (Identifiers)
public static class _g1530
{
	public static bool _g1532(char c) => Identifiers.IsIdentifierChar(c);
	/// <summary>
	/// Unlike the other members this one doesn't forward: it is char.IsLetterOrDigit, so '_' gives
	/// false.
	/// </summary>
	public static bool _g1533(char c) => char.IsLetterOrDigit(c);
	public static bool _g1535(string text) => Identifiers.IsIdentifier(text);
	/// <summary>
	/// The default index of -1 is passed on unchanged; _g1539 defaults to 0 instead.
	/// </summary>
	public static string Copyright_LorriVik_g1536(string text, int index = -1) => Identifiers.GetPreviousWord(text, index);
	public static string _g1537(string text, int index) => Identifiers.GetPrecedingName(text, index);
	public static bool _g1538(string text, int index) => Identifiers.IsQualified(text, index);
	/// <summary>
	/// Forwards to the same IsQualified as the overload above, and also hands back qualifierEnd.
	/// </summary>
	public static bool _g1538(string text, int index, out int qualifierEnd) => Identifiers.IsQualified(text, index, out qualifierEnd);
	public static string _g1539(string text, int index = 0) => Identifiers.GetNextWord(text, index);
	public static string _g1540(string text, int index) => Identifiers.GetNextName(text, index);
}
