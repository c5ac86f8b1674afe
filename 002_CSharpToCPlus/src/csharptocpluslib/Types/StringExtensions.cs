using System;

// the text helpers (TextUtil, CodeText) under the names SourceFile and the console front end use
public static class StringExtensions
{
    public static bool EndsWith(string text, string value) => TextUtil.EndsWith(text, value);
    public static bool StartsWithOrdinal(string text, string value) => TextUtil.StartsWith(text, value);
    public static bool EndsWithOrdinal(string text, string value) => TextUtil.EndsWith(text, value);
    public static string ReplaceRange(string text, int index, int length, string replacement) => TextUtil.ReplaceAt(text, index, length, replacement);
    public static int IndexOfWord(string text, string word) => CodeText.IndexOfWord(text, word, 0, true);

    // the last '/' or '\' at or before startIndex (-1: from the end)
    public static int LastIndexOfSeparatorChar(string path, int startIndex) => path.LastIndexOfAny(['/', '\\'], startIndex < 0 ? path.Length - 1 : startIndex);
}
