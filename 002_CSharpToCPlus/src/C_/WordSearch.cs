/*
 * Gives word search, string edits and bracket lookups the short names that other code calls, each
 * method handing its arguments unchanged to CodeText, TextUtil or Enclosures and returning that
 * result.
 */
using System;

// the text helpers (CodeText, TextUtil, Enclosures) under the names FoundationInfo and ClassDefinitionInfo use
public static class WordSearch
{
	/// <summary>
	/// IndexOf, IndexOfCall and IndexOfKeyword all forward to CodeText.IndexOfWord, so equal
	/// arguments give equal results.
	/// </summary>
	public static int IndexOf(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
	public static int IndexOfCall(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
	public static int IndexOfKeyword(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
	public static bool IsAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
}

public static class StringUtil
{
	public static bool StartsWith(string text, string value) => TextUtil.StartsWith(text, value);
	public static string RemoveWhitespace(string text) => TextUtil.RemoveWhitespace(text);
	/// <summary>
	/// ReplaceRange passes index, length and replacement to TextUtil.ReplaceAt in the same order.
	/// </summary>
	public static string ReplaceRange(string text, int index, int length, string replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
}

public static class ParenHelper
{
	/// <summary>
	/// Both methods take the index of the opening bracket and pass it to Enclosures unchanged.
	/// </summary>
	public static int FindClosing(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
	public static string GetContents(string text, int openIndex) => Enclosures.GetInnerContent(text, openIndex);
}
