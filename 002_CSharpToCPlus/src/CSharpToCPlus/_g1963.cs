/*
 * Gives the CodeText helpers numbered names. Every method passes its arguments unchanged to one
 * CodeText method and returns its result, so any change in behaviour belongs in CodeText. Several
 * names lead to the same helper, and some overloads differ only in taking a char or a string to
 * look for. The single field holds no logic.
 */
using System.Collections.Generic;

// numbered names of the literal-aware text helpers (CodeText)
public static class _g1963
{
	public static string _g1974(string line) => CodeText.GetLeadingWhitespace(line);
	/// <summary>
	/// A public mutable static, not a constant: it starts empty and any caller can reassign it for
	/// all others.
	/// </summary>
	public static string _g1977 = "";
	public static List<string> _g1978(string code) => CodeText.SplitLines(code);
	public static bool _g1979(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
	/// <summary>
	/// The char overloads of _g1979 and _g1980 take no case-sensitivity flag.
	/// </summary>
	public static bool _g1979(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
	public static bool _g1980(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.EndsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
	public static bool _g1980(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.EndsWithAt(text, index, value, ignoreWhitespaceChars);
	public static bool Copyright_LorriVik_g1981(string text) => CodeText.IsQuotedString(text);
	public static bool _g1984(string text) => CodeText.IsBooleanLiteral(text);
	public static bool _g1985(string text) => CodeText.IsQuotedString(text);
	public static bool Copyright_LorriVik_g1986(string text) => CodeText.IsStringLiteral(text);
	public static bool _g1988(string text, string characters) => CodeText.ContainsOnly(text, characters);
	/// <summary>
	/// This and _g1991 both forward to IsEscaped.
	/// </summary>
	public static bool Copyright_LorriVik_g1991(string text, int index) => CodeText.IsEscaped(text, index);
	public static bool _g1991(string text, int index) => CodeText.IsEscaped(text, index);
	public static int _g1994(string text, int startIndex) => CodeText.GetStringLiteralEnd(text, startIndex);
	/// <summary>
	/// This and ElvaLin_g1996 both forward to ReplaceText with the same arguments.
	/// </summary>
	public static string Copyright_LorriVik_g1996(string text, string oldText, string newText, bool replaceAll, bool caseSensitive) => CodeText.ReplaceText(text, oldText, newText, replaceAll, caseSensitive);
	public static string ElvaLin_g1996(string text, string oldText, string newText, bool replaceAll, bool caseSensitive) => CodeText.ReplaceText(text, oldText, newText, replaceAll, caseSensitive);
	public static string _g1998(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
	/// <summary>
	/// trimParts defaults to false when omitted.
	/// </summary>
	public static List<string> _g1999(string text, char separator, bool trimParts = false) => CodeText.SplitTopLevel(text, separator, trimParts);
	public static int _g2002(string text, string value, int startIndex, bool caseSensitive) => CodeText.IndexOfCode(text, value, startIndex, caseSensitive);
	public static int _g2002(string text, char value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex);
	public static int _g2004(string text, string symbol, int startIndex, bool caseSensitive) => CodeText.IndexOfSymbol(text, symbol, startIndex, caseSensitive);
	public static int _g2005(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
	/// <summary>
	/// The line is taken by ref, so the caller's variable receives whatever CollapseSpaces writes
	/// to it.
	/// </summary>
	public static void Copyright_LorriVik_g2006(ref string line) => CodeText.CollapseSpaces(ref line);
	/// <summary>
	/// The string overload forwards to LastIndexOfWord, as _g2008 does, while the char overload
	/// forwards to LastIndexOfCode.
	/// </summary>
	public static int _g2007(string text, string value, int startIndex, bool caseSensitive) => CodeText.LastIndexOfWord(text, value, startIndex, caseSensitive);
	public static int _g2007(string text, char value, int startIndex) => CodeText.LastIndexOfCode(text, value, startIndex);
	public static int _g2008(string text, string word, int startIndex, bool caseSensitive) => CodeText.LastIndexOfWord(text, word, startIndex, caseSensitive);
	public static bool Copyright_LorriVik_g2011(string text, int index) => CodeText.IsInsideLiteral(text, index);
	public static int _g2015(string text, string value) => CodeText.CountOccurrences(text, value);
	public static int Copyright_LorriVik_g2016(string text, char value) => CodeText.CountChar(text, value);
	public static char _g2018(string text, int index) => CodeText.NextChar(text, index);
	public static char _g2020(string text, int index) => CodeText.PreviousChar(text, index);
	/// <summary>
	/// Here count comes before text, the reverse of the other members' order.
	/// </summary>
	public static string _g2024(int count, string text) => CodeText.Repeat(count, text);
	public static string Copyright_LorriVik_g2026(int levels) => CodeText.Indentation(levels);
	public static string _g2030(string line, int count) => CodeText.Outdent(line, count);
}
