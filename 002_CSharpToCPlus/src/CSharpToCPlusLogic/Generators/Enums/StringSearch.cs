/*
 * Static facades that forward to CodeText, TextUtil and Enclosures, so the symbol code can use its
 * own names for the same text searches. Several pairs call the identical target: FindClosing and
 * FindClose, FindOpening and FindOpen, and the three-argument GetContents and Inner. Contains is
 * IndexOf tested against -1. Only RemoveLeadingAttributes has logic of its own. It loops and
 * removes one leading bracket group per pass.
 */
using System;
using System.Collections.Generic;

namespace CSharpToCPlusLogic.Generators.Enums;

// the text helpers (CodeText, TextUtil, Enclosures) under the names MemberRegistry uses
public static class StringSearch
{
    public static string GetIndent(string line) => CodeText.GetLeadingWhitespace(line);
    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
    public static int IndexOfOutsideStrings(string text, string value, int startIndex, bool caseSensitive) => CodeText.IndexOfCode(text, value, startIndex, caseSensitive);
    public static int IndexOfOutsideStrings(string text, char value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex);
    public static bool IsAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
    public static bool StartsWith(string text, string value) => TextUtil.StartsWith(text, value);
    public static int IndexOf(string text, string value) => TextUtil.IndexOf(text, value);
    /// <summary>
    /// A match at index 0 counts, because the test is &gt; -1.
    /// </summary>
    public static bool Contains(string text, string value) => TextUtil.IndexOf(text, value) > -1;
}

public static class TextHelper
{
    public static bool StartsWithText(string text, string value) => TextUtil.StartsWith(text, value);
    public static bool EndsWithText(string text, string value) => TextUtil.EndsWith(text, value);
    public static string RemoveWhitespace(string text) => TextUtil.RemoveWhitespace(text);
    public static int IndexOfName(string text, string name) => CodeText.IndexOfWord(text, name, 0, true);
    /// <summary>
    /// The string is immutable, so the ref parameter is rebound to a new concatenated string.
    /// </summary>
    public static void AppendString(ref string text, string value) => text += value;
}

public static class Brackets
{
    public static int FindClosing(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
    public static int FindClose(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
    public static int FindOpening(string text, int closeIndex) => Enclosures.GetOpeningIndex(text, closeIndex);
    public static int FindOpen(string text, int closeIndex) => Enclosures.GetOpeningIndex(text, closeIndex);
    public static string GetContents(string text, int openIndex) => Enclosures.GetInnerContent(text, openIndex);
    public static string GetContents(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContent(text, openIndex, closeIndex);
    public static string Inner(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContent(text, openIndex, closeIndex);

    // drops the [...] attribute groups at the start of a parameter
    public static void RemoveLeadingAttributes(ref string text)
    {
        // Example: "[In] [Out] ref int x" loses "[In]", then "[Out]", and ends as "ref int x".
        // Text with no leading '[' is returned untouched and is not trimmed.
        while (text.TrimStart().StartsWith('['))
        {
            int closeIndex = Enclosures.GetClosingIndex(text, text.IndexOf('['));
            // An unmatched '[' stops the loop and keeps any removals already made. Without this
            // return the text would never shrink and the loop would not end.
            if (closeIndex == -1)
                return;
            text = text.Substring(closeIndex + 1).TrimStart();
        }
    }
}
