/*
 * Gives other names to CodeText, TextUtil and Enclosures helpers, and several pairs go to the same
 * target: IsAt and StartsWithAt, IndexOfWord and FindNextName, SplitTopLevel and
 * SplitOutsideNesting. Two methods add their own logic. IndexOfOutsideNesting repeats
 * CodeText.IndexOfCode from one past each hit until Enclosures reports nesting level 0.
 * FindArrayIndexEnd walks from one bracket group to the next while it counts dimensions. None of
 * these classes keeps state.
 */
using System.Collections.Generic;

namespace Types;

// the text helpers (CodeText, TextUtil, Enclosures) under the names TypeName and SourceFile use
internal static class TextSearch
{
  public static bool IsAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
  public static bool StartsWithAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
  public static bool StartsWithAt(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
  /// <summary>
  /// Forwards to CodeText.EndsWithAt, the counterpart of the StartsWithAt call that IsAt uses.
  /// </summary>
  public static bool IsBefore(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.EndsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
  public static char NextNonSpaceChar(string text, int index) => CodeText.NextChar(text, index);
  public static char PreviousNonSpaceChar(string text, int index) => CodeText.PreviousChar(text, index);
  public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
  public static int FindNextName(string text, string name, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, name, startIndex, caseSensitive);
  public static int IndexOfUnquoted(string text, string value, int startIndex, bool caseSensitive) => CodeText.IndexOfCode(text, value, startIndex, caseSensitive);
  public static int IndexOfUnquoted(string text, char value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex);
  /// <summary>
  /// Despite the name, the replaceAll argument still decides whether every match is replaced, as
  /// CodeText.ReplaceText reads it.
  /// </summary>
  public static string ReplaceAll(string text, string oldText, string newText, bool replaceAll, bool caseSensitive) => CodeText.ReplaceText(text, oldText, newText, replaceAll, caseSensitive);
  public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
  public static List<string> SplitOutsideNesting(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
  public static int CountChar(string text, char value) => CodeText.CountChar(text, value);

  // the first value outside literals and outside any brackets
  public static int IndexOfOutsideNesting(string text, char value, int startIndex)
  {
    // The loop starts at startIndex - 1 so that the first search begins at startIndex, and each
    // later search starts one past the previous hit. Example: in "f(a,b),c" searching for ',', the
    // comma at 3 is inside parentheses and is skipped, and 6 is returned.
    for (int index = startIndex - 1; (index = CodeText.IndexOfCode(text, value, index + 1)) > -1;)
    {
      if (Enclosures.GetNestingLevel(text, index) == 0)
        return index;
    }
    // Returned when no occurrence found from startIndex has nesting level 0.
    return -1;
  }
}

/// <summary>
/// TextUtil helpers under other names; ReplaceRange passes index, length and replacement on to
/// TextUtil.ReplaceAt.
/// </summary>
internal static class StringOps
{
  public static bool StartsWithOrdinal(string text, string value) => TextUtil.StartsWith(text, value);
  public static bool EndsWithOrdinal(string text, string value) => TextUtil.EndsWith(text, value);
  public static string ReplaceRange(string text, int index, int length, string replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
}

internal static class StringEx
{
  public static int FindMatchingBracket(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
  public static string GetEnclosedText(string text, int openIndex) => Enclosures.GetInnerContent(text, openIndex);
  public static string GetEnclosedText(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContent(text, openIndex, closeIndex);

  // the end of the array index at openIndex: "[i, j]" counts its commas, "[i][j]" its following bracket groups, up to rank dimensions
  public static int FindArrayIndexEnd(string text, int openIndex, int rank, out int dimensions)
  {
    // An unmatched opening bracket gives closeIndex -1 and dimensions 0, and the method then
    // returns -1.
    int closeIndex = Enclosures.GetClosingIndex(text, openIndex);
    // Dimensions start as the number of top-level comma-separated parts inside the first brackets:
    // "[i, j]" gives 2.
    dimensions = closeIndex == -1 ? 0 : CodeText.SplitTopLevel(Enclosures.GetInnerContentRaw(text, openIndex, closeIndex), ',').Count;
    // Later groups count only when they follow the ']' directly, with no space, and only while
    // fewer than rank dimensions are counted. Example: "a[i][j][k]" from the first '[' with rank 2
    // takes "[j]", stops with dimensions 2 and returns the index of the second ']'.
    while (closeIndex > -1 && dimensions < rank && closeIndex + 1 < text.Length && text[closeIndex + 1] == '[')
    {
      int nextCloseIndex = Enclosures.GetClosingIndex(text, closeIndex + 1);
      // An unmatched later group ends the walk, leaving the end of the last matched group as the
      // result.
      if (nextCloseIndex == -1)
        break;
      closeIndex = nextCloseIndex;
      dimensions++;
    }
    return closeIndex;
  }
}
