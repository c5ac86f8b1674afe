/*
 * Forwards to CodeText. FindToken (string form), FindWord, ReplaceWord and ReplaceFirst all pass
 * true for the case flag, so these searches are always case-sensitive. IsMatchAt passes both of
 * its flags through.
 */
using System;
using System.Collections.Generic;

namespace LorriVik_Conversion_Logic;

// the text helpers (CodeText) under the names VariableDeclaration uses
internal static class TextUtils
{
    public static string GetIndentation(string line) => CodeText.GetLeadingWhitespace(line);
    public static int FindToken(string text, string value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex, true);
    /// <summary>
    /// The char overload always searches from index 0 and takes no case flag.
    /// </summary>
    public static int FindToken(string text, char value) => CodeText.IndexOfCode(text, value, 0);
    public static int FindWord(string text, string word, int startIndex) => CodeText.IndexOfWord(text, word, startIndex, true);
    public static bool IsMatchAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
    public static string ReplaceWord(string text, string oldWord, string newWord, bool replaceAll) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, true);
    /// <summary>
    /// Calls CodeText.ReplaceWord with the same arguments as ReplaceWord above, passing replaceAll
    /// through unchanged.
    /// </summary>
    public static string ReplaceFirst(string text, string oldWord, string newWord, bool replaceAll) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, true);
    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
}
