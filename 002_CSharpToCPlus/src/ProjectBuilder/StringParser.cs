/*
 * Forwards to CodeText under the names listed. ContainsOutsideStrings is the only member with
 * logic of its own: it compares two CodeText.IndexOfCode results taken from the same start index.
 */
using System;
using System.Collections.Generic;

// the text helpers (CodeText) under the names ProjectVariableOrFieldDeclarationConverter uses
internal static class StringParser
{
    public static string GetIndentation(string line) => CodeText.GetLeadingWhitespace(line);
    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
    /// <summary>
    /// The char overload of IndexOfCode, which takes no case flag.
    /// </summary>
    public static int IndexOfOutsideStrings(string text, char value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex);
    // beforeAssignment: only in the declaration part, before the '=' of an initializer ("int first = items[0]" has no array suffix)
    public static bool ContainsOutsideStrings(string text, int startIndex, char value, bool beforeAssignment)
    {
        int index = CodeText.IndexOfCode(text, value, startIndex);
        // When beforeAssignment is false the '=' search is skipped, and -1 lets a match anywhere
        // count.
        int assignmentIndex = beforeAssignment ? CodeText.IndexOfCode(text, '=', startIndex) : -1;
        // Example: in "int[] a = b" searched from 0, '[' is at 3 and '=' at 8, so 3 <= 8 gives
        // true. A '[' after the '=' gives false, and no '[' at all gives false.
        return index > -1 && (assignmentIndex == -1 || index <= assignmentIndex);
    }
    public static int CountOutsideStrings(string text, char value) => CodeText.CountCode(text, value);
    public static char NextNonSpaceChar(string text, int index) => CodeText.NextChar(text, index);
    public static string Repeat(int count, string text) => CodeText.Repeat(count, text);
    public static string ReplaceWord(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive) => CodeText.ReplaceWord(text, oldWord, newWord, replaceAll, caseSensitive);
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
}
