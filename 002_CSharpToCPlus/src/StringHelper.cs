/*
 * Forwards its calls to CodeText, TextUtil and Identifiers, almost always passing the arguments
 * through unchanged, so that callers can use these names while the work stays in those classes.
 * Neither class keeps any state. CharAt is the one helper with its own logic: it returns '\0' for
 * any index outside the text.
 */
using System;
using System.Collections.Generic;

// the text helpers (CodeText, TextUtil, Identifiers) under the names DeclarationLineConversion uses
public static class StringHelper
{
    public static string GetIndentation(string line) => CodeText.GetLeadingWhitespace(line);
    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
    public static int IndexOfText(string text, string value, int startIndex, bool caseSensitive) => CodeText.IndexOfCode(text, value, startIndex, caseSensitive);
    public static int IndexOfText(string text, char value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex);
    public static int LastIndexOf(string text, char value, int startIndex) => CodeText.LastIndexOfCode(text, value, startIndex);
    public static string ReplaceWholeWord(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
    /// <summary>
    /// Same target and same arguments as ReplaceWholeWord: when replaceAll is true, every
    /// whole-word match is replaced, not only the first.
    /// </summary>
    public static string ReplaceFirstOccurrence(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
    public static List<string> Split(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
    public static bool StartsWithAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
    /// <summary>
    /// The char overload has no case flag; only the string overload passes one through.
    /// </summary>
    public static bool StartsWithAt(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
    /// <summary>
    /// Works in place through ref, so the caller's variable holds the result of
    /// CodeText.CollapseSpaces.
    /// </summary>
    public static void NormalizeWhitespace(ref string text) => CodeText.CollapseSpaces(ref text);
    /// <summary>
    /// The second argument of Identifiers.GetPrecedingName is fixed at -1 here, so callers cannot
    /// choose a position.
    /// </summary>
    public static string GetLastWord(string text) => Identifiers.GetPrecedingName(text, -1);

    // the character at index ('\0' outside the text)
    public static char CharAt(string text, int index) => index >= 0 && index < text.Length ? text[index] : '\0';
}

/// <summary>
/// Ordinal prefix, suffix and index tests, plus replacement of one character at an index, each
/// forwarded to TextUtil.
/// </summary>
public static class TextUtility
{
    public static bool StartsWithOrdinal(string text, string value) => TextUtil.StartsWith(text, value);
    public static bool EndsWithOrdinal(string text, string value) => TextUtil.EndsWith(text, value);
    public static int IndexOfOrdinal(string text, string value) => TextUtil.IndexOf(text, value);
    public static string ReplaceCharAt(string text, int index, char replacement) => TextUtil.ReplaceCharAt(text, index, replacement);
}
