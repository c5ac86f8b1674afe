/*
 * Wraps string searches and edits so every comparison is ordinal, independent of culture; the
 * three global aliases reach the same class as Ordinal, StringEditor or StringMethods. Index
 * overloads clamp out-of-range start positions instead of throwing. The members at the end forward
 * to CodeText's literal-aware versions.
 */
global using Ordinal = TextUtil;
global using StringEditor = TextUtil;
global using StringMethods = TextUtil;

using System;
using System.Collections.Generic;

// Plain ordinal string helpers (no literal awareness); the literal-aware ones are in CodeText.
public static class TextUtil
{
    public static bool StartsWith(string text, string value)
    {
        return text.StartsWith(value, StringComparison.Ordinal);
    }

    public static bool EndsWith(string text, string value)
    {
        return text.EndsWith(value, StringComparison.Ordinal);
    }

    public static bool EndsWith(ReadOnlySpan<char> text, string value)
    {
        return text.EndsWith(value, StringComparison.Ordinal);
    }

    public static bool EndsWithIgnoreCase(string text, string value)
    {
        return text.EndsWith(value, StringComparison.OrdinalIgnoreCase);
    }

    public static int IndexOf(string text, string value)
    {
        return text.IndexOf(value, StringComparison.Ordinal);
    }

    public static int IndexOf(string text, string value, int startIndex)
    {
        // A startIndex past the end returns -1 instead of throwing, and a negative one is clamped
        // to 0: IndexOf("abc", "b", 5) is -1, and IndexOf("abc", "b", -3) is 1.
        return startIndex > text.Length ? -1 : text.IndexOf(value, Math.Max(startIndex, 0), StringComparison.Ordinal);
    }

    public static int LastIndexOf(string text, string value)
    {
        return text.LastIndexOf(value, StringComparison.Ordinal);
    }

    // a match that ends at or before startIndex
    public static int LastIndexOf(string text, string value, int startIndex)
    {
        if (startIndex < 0 || text.Length == 0)
            return -1;
        // The match must lie wholly at or before the clamped startIndex: LastIndexOf("abcab",
        // "ab", 3) is 0, because the match at 3 ends at 4. Empty text returns early because Length
        // - 1 would be -1.
        return text.LastIndexOf(value, Math.Min(startIndex, text.Length - 1), StringComparison.Ordinal);
    }

    public static string RemoveWhitespace(string text)
    {
        // Drops every whitespace character anywhere in the text, tabs and line breaks included,
        // not just at the ends.
        return string.Concat(text.Where(c => !char.IsWhiteSpace(c)));
    }

    public static string ReplaceAt(string text, int index, int length, string replacement)
    {
        // index + length must not pass the end of the text, or Substring throws; ReplaceAt("a+=b",
        // 1, 2, "=") gives "a=b".
        return text.Substring(0, index) + replacement + text.Substring(index + length);
    }

    public static string ReplaceAt(string text, int index, int length, char replacement)
    {
        return ReplaceAt(text, index, length, replacement.ToString());
    }

    public static string ReplaceCharAt(string text, int index, string replacement)
    {
        return ReplaceAt(text, index, 1, replacement);
    }

    public static string ReplaceCharAt(string text, int index, char replacement)
    {
        return ReplaceAt(text, index, 1, replacement.ToString());
    }

    // the literal-aware members Cleaner and SourceInfoPass also reach through this name
    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
    public static string ReplaceWord(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
    public static List<string> SplitLines(string code) => CodeText.SplitLines(code);
    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
    public static bool StartsWithToken(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
    public static bool StartsWithToken(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
}
