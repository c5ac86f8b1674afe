/*
 * Four static classes forward to the shared text helpers under other names. Every member is a
 * one-line call to CodeText, TextUtil, Enclosures or Identifiers, and none keeps state.
 * StringUtilities and CSharpParser pass their arguments straight through. CodeVisitor fixes some
 * arguments: it searches from 0 or passes -1 as the start index, and it passes true in the flag
 * positions.
 */
using System;
using System.Collections.Generic;

// the text helpers (CodeText, TextUtil, Enclosures, Identifiers) under the names CSToJavaDelegates and MainPass use
public static class StringUtilities
{
	public static List<string> SplitLines(string code) => CodeText.SplitLines(code);
	public static string GetIndent(string line) => CodeText.GetLeadingWhitespace(line);
	public static char GetNextNonSpaceChar(string text, int index) => CodeText.NextChar(text, index);
	public static char GetPreviousNonSpaceChar(string text, int index) => CodeText.PreviousChar(text, index);
	/// <summary>
	/// The bool goes unchanged into the caseSensitive position of CodeText.IndexOfCode.
	/// CodeVisitor.ContainsCode calls the same method with startIndex 0 and true.
	/// </summary>
	public static int IndexOfCode(string text, string value, int startIndex, bool caseSensitive) => CodeText.IndexOfCode(text, value, startIndex, caseSensitive);
	public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
	/// <summary>
	/// In the string overload both flags pass through. The char overload below forwards only the
	/// whitespace flag, since CodeText.StartsWithAt takes no case flag for a single char.
	/// </summary>
	public static bool StartsWithToken(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
	public static bool StartsWithToken(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
	public static bool EndsWithToken(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.EndsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
	public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
}

public static class CodeVisitor
{
	/// <summary>
	/// A match is any result of IndexOfCode above -1, searching case-sensitively from index 0.
	/// </summary>
	public static bool ContainsCode(string text, string value) => CodeText.IndexOfCode(text, value, 0, true) > -1;
	/// <summary>
	/// Tests only at index 0, with true in the positions that StartsWithToken exposes as
	/// ignoreWhitespaceChars and charComparisonIsCaseSensitive.
	/// </summary>
	public static bool StartsWithCode(string text, string value) => CodeText.StartsWithAt(text, 0, value, true, true);
	/// <summary>
	/// With no start index given, -1 goes in its place. Both overloads pass true as the last
	/// argument.
	/// </summary>
	public static int LastIndexOfCode(string text, string value) => CodeText.LastIndexOfCode(text, value, -1, true);
	public static int LastIndexOfCode(string text, string value, int startIndex) => CodeText.LastIndexOfCode(text, value, startIndex, true);
	public static string RemoveWhitespace(string text) => TextUtil.RemoveWhitespace(text);
	public static string Replace(string text, int index, int length, string replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
}

public static class CSharpParser
{
	/// <summary>
	/// These two search in opposite directions. GetIndexOfCloseBrace is given the opening position
	/// and GetIndexOfOpenBrace the closing one.
	/// </summary>
	public static int GetIndexOfCloseBrace(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
	public static int GetIndexOfOpenBrace(string text, int closeIndex) => Enclosures.GetOpeningIndex(text, closeIndex);
	/// <summary>
	/// With only openIndex, finding the closing position is left to Enclosures.GetInnerContent. The
	/// next overload supplies the closing position itself.
	/// </summary>
	public static string GetTextBetween(string text, int openIndex) => Enclosures.GetInnerContent(text, openIndex);
	public static string GetTextBetween(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContent(text, openIndex, closeIndex);
}

public static class IdentifierParsing
{
	public static string GetWordAt(string text, int index) => Identifiers.GetNextWord(text, index);
	public static string GetWordBefore(string text, int index) => Identifiers.GetPreviousWord(text, index);
}
