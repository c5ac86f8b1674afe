/*
 * Exposes the CodeText, TextUtil and Comments helpers under other class and method names. Almost
 * every member forwards its arguments unchanged and keeps no state. The exceptions are
 * ContainsWord, which turns an index into a yes or no answer, and TrimAllWhiteSpace, which trims
 * the text itself.
 */
using System;
using System.Collections.Generic;

// the text helpers (CodeText, TextUtil, Comments) under the names FinalPass uses
public static class stringHelper
{
	public static List<string> SplitLines(string code) => CodeText.SplitLines(code);
	public static string GetLeadingWhiteSpace(string line) => CodeText.GetLeadingWhitespace(line);
	public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
	public static string ReplaceWord(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
	/// <summary>
	/// Keywords get no treatment of their own: this calls the same CodeText.ReplaceWord as
	/// ReplaceWord, with the same arguments.
	/// </summary>
	public static string ReplaceKeyword(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
	/// <summary>
	/// There are two overloads, one testing a string and one a single char at the index; the char
	/// overload has no case flag.
	/// </summary>
	public static bool StartsWith(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
	public static bool StartsWith(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
	// the trailing white space of a line (its indentation stays)
	public static string TrimAllWhiteSpace(string text) => text.TrimEnd();
}

public static class stringSearch
{
	/// <summary>
	/// Searches case-sensitively from index 0. An index of -1 means no whole-word match, so any
	/// index of 0 or more counts as found.
	/// </summary>
	public static bool ContainsWord(string text, string word) => CodeText.IndexOfWord(text, word, 0, true) > -1;
	public static bool EndsWith(string text, string value) => TextUtil.EndsWith(text, value);
	public static int IndexOf(string text, string value) => TextUtil.IndexOf(text, value);
	public static int IndexOf(string text, string value, int startIndex) => TextUtil.IndexOf(text, value, startIndex);
	public static string ReplaceRange(string text, int index, int length, string replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
}

public static class csComments
{
	/// <summary>
	/// A const copied from another const is fixed into this class when the assembly is compiled.
	/// </summary>
	public const string CommentMarker = Comments.TargetMarker;
	public static void ExtractTrailingComment(ref string line, out string comment) => Comments.ExtractTrailingComment(ref line, out comment);
}
