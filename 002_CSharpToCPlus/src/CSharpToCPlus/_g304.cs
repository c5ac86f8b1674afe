// numbered names of the bracket helpers (Enclosures); EnclosureKind is EnclosureKind
public static class _g304
{
	public static string _g305(string text, int openIndex) => Enclosures.GetInnerContentRaw(text, openIndex);
	public static string _g305(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContentRaw(text, openIndex, closeIndex);
	public static string Copyright_LorriVik_g306(string text, int openIndex) => Enclosures.GetInnerContent(text, openIndex);
	public static string Copyright_LorriVik_g306(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContent(text, openIndex, closeIndex);
	public static int _g308(string text, int index, EnclosureKind kind) => Enclosures.GetEnclosingOpenIndex(text, index, kind);
	/// <summary>
	/// Gives the index of the bracket closing the one at openIndex; the callers in this document
	/// treat -1 as no match.
	/// </summary>
	public static int _g309(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
	public static int _g310(string text, int closeIndex) => Enclosures.GetOpeningIndex(text, closeIndex);
	public static int _g315(string text, int closeIndex) => Enclosures.GetOpeningSquareIndex(text, closeIndex);
	public static bool Copyright_LorriVik_g316(string text, int index, EnclosureKind kind) => Enclosures.IsEnclosed(text, index, kind);
	public static int _g317(string text, EnclosureKind kind) => Enclosures.CountEnclosures(text, kind);
	// the ']' closing a run of adjacent groups: "[2][]" as a whole (array creations, attribute lists)
	public static int _g325(string text, int openIndex)
	{
		int closeIndex = Enclosures.GetClosingSquareIndex(text, openIndex);
		// While the character right after the current ']' is '[' with a close of its own, the
		// result moves to that close: for "[2][]" from 0 the first close is 2, the '[' at 3 closes
		// at 4, and 4 is returned. A -1 from the first search is returned unchanged.
		while (closeIndex > -1 && closeIndex + 1 < text.Length && text[closeIndex + 1] == '[' && Enclosures.GetClosingIndex(text, closeIndex + 1) > -1)
			closeIndex = Enclosures.GetClosingIndex(text, closeIndex + 1);
		return closeIndex;
	}
	/// <summary>
	/// Finds the '&gt;' matching a '&lt;'; _g1645 uses it to step over explicit generic arguments.
	/// </summary>
	public static int _g327(string text, int openIndex) => Enclosures.GetClosingAngleIndex(text, openIndex);
	public static int _g328(string text, int closeIndex) => Enclosures.GetOpeningAngleIndex(text, closeIndex);
}
