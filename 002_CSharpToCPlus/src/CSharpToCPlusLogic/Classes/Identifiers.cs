using System;

// Identifiers and names (identifier characters, plus '.' for qualified names) in code text.
public static class Identifiers
{
    public static bool IsIdentifierChar(char c)
    {
        return char.IsLetterOrDigit(c) || c == '_';
    }

    public static bool IsIdentifier(string text)
    {
        string name = text.StartsWith('@') ? text.Substring(1) : text;
        return name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_') && name.All(IsIdentifierChar);
    }

    private static bool IsNameChar(char c) => IsIdentifierChar(c) || c == '.';

    // the run of matching characters that ends at index (-1: the end of the text), whitespace before index skipped
    private static string GetPrevious(string text, int index, Func<char, bool> isPart)
    {
        if (index < 0 || index >= text.Length)
            index = text.Length - 1;
        while (index >= 0 && char.IsWhiteSpace(text[index]))
            index--;
        int start = index;
        while (start >= 0 && isPart(text[start]))
            start--;
        if (start >= 0 && start < index && text[start] == '@')
            start--; // a verbatim identifier ("@delete") keeps its '@', as in GetNextWord
        return text.Substring(start + 1, index - start);
    }

    // the run of matching characters that starts at index, whitespace after index skipped
    private static string GetNext(string text, int index, Func<char, bool> isPart)
    {
        if (index < 0)
            index = 0;
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;
        int end = index;
        while (end < text.Length && isPart(text[end]))
            end++;
        return index >= text.Length ? "" : text.Substring(index, end - index);
    }

    public static string GetPreviousWord(string text, int index = -1)
    {
        return GetPrevious(text, index, IsIdentifierChar);
    }

    // the (possibly qualified: '.' or '::') name that ends at index
    public static string GetPrecedingName(string text, int index)
    {
        return GetPrevious(text, index, c => IsNameChar(c) || c == ':').TrimStart('.', ':');
    }

    public static string GetNextWord(string text, int index = 0)
    {
        int start = Math.Max(index, 0);
        while (start < text.Length && char.IsWhiteSpace(text[start]))
            start++;
        if (start + 1 < text.Length && text[start] == '@' && IsIdentifierChar(text[start + 1]))
            return "@" + GetNext(text, start + 1, IsIdentifierChar); // a verbatim identifier ("@delete") keeps its '@'
        return GetNext(text, index, IsIdentifierChar);
    }

    // the (possibly qualified) name that starts at index
    public static string GetNextName(string text, int index)
    {
        return GetNext(text, index, IsNameChar).TrimEnd('.');
    }

    // the name at index is preceded by '.', "::" or "->"; qualifierEnd is where that separator starts
    public static bool IsQualified(string text, int index, out int qualifierEnd)
    {
        int i = index - 1;
        while (i >= 0 && char.IsWhiteSpace(text[i]))
            i--;
        if (i >= 0 && text[i] == '.')
            qualifierEnd = i;
        else if (i >= 1 && ((text[i] == ':' && text[i - 1] == ':') || (text[i] == '>' && text[i - 1] == '-')))
            qualifierEnd = i - 1;
        else
            qualifierEnd = -1;
        return qualifierEnd > -1;
    }

    public static bool IsQualified(string text, int index) => IsQualified(text, index, out _);

    // the name after the last '.' outside generic arguments ("System.Collections.Generic.List<System.String>" -> "List<System.String>")
    public static string GetShortName(string qualifiedName)
    {
        int genericIndex = qualifiedName.IndexOf('<');
        int dotIndex = genericIndex == -1 ? qualifiedName.LastIndexOf('.') : qualifiedName.LastIndexOf('.', genericIndex);
        return qualifiedName.Substring(dotIndex + 1);
    }

    public static string GetIdentifierAt(string text, int index) => GetNextWord(text, index);
    public static string GetLastIdentifier(string text, int index) => GetPrecedingName(text, index);
    public static string GetLastSegment(string text, int index) => GetPreviousWord(text, index);
    public static string GetLastWord(string text, int index) => GetPreviousWord(text, index);
    public static string GetWordAfter(string text, int index) => GetNextName(text, index);
}
