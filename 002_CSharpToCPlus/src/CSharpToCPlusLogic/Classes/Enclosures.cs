
/*
 * Finds matching brackets, and the brackets that enclose a position, in C# text. (), [] and {} are
 * matched by counting depth for one bracket kind at a time, and only at positions CodeText treats
 * as code. Generic <> is matched by its own scan, which succeeds only when the text between can be
 * type arguments. The enclosure queries rebuild, through GetOpenEnclosures, the stack of brackets
 * still open at a position by scanning from the start of the text. CodeText.SplitTopLevel calls
 * GetClosingAngleIndex, and these methods in turn use CodeText's literal mask.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The member values index Openers and Closers, so Round, Square, Curly and Angle must stay in the
/// order of "([{&lt;" and ")]}&gt;".
/// </summary>
public enum EnclosureKind
{
    Round,
    Square,
    Curly,
    Angle
}

// Bracket matching: nesting of (), [], {} and generic <>, skipping literals and comments.
public static class Enclosures
{
    private const string Openers = "([{<";
    private const string Closers = ")]}>";

    private static char OpenerOf(EnclosureKind kind) => Openers[(int)kind];
    private static char CloserOf(EnclosureKind kind) => Closers[(int)kind];

    // the index of the bracket that closes the one at openIndex (if that is no opening bracket, the next opening bracket)
    public static int GetClosingIndex(string text, int openIndex)
    {
        if (openIndex < 0 || openIndex >= text.Length)
            return -1;
        // When openIndex is not on an opener, the next opener of any of the four kinds outside
        // literals is used instead.
        if (Openers.IndexOf(text[openIndex]) == -1)
        {
            openIndex = text.IndexOfAny(Openers.ToCharArray(), openIndex);
            while (openIndex > -1 && CodeText.IsInsideLiteral(text, openIndex))
                openIndex = text.IndexOfAny(Openers.ToCharArray(), openIndex + 1);
            if (openIndex == -1)
                return -1;
        }
        char opener = text[openIndex];
        if (opener == '<')
            return GetClosingAngleIndex(text, openIndex);
        char closer = Closers[Openers.IndexOf(opener)];
        int depth = 0;
        // Only the opener and closer of this one kind are counted, and only in code. The search
        // starts at openIndex itself, so the first hit raises depth to 1. Example: in "(a(b)c)"
        // from 0, depth goes 1, 2, 1, 0 and 6 is returned; -1 means the bracket never closes.
        for (int index = openIndex; (index = IndexOfEither(text, opener, closer, index)) > -1; index++)
        {
            if (text[index] == opener)
                depth++;
            else if (--depth == 0)
                return index;
        }
        return -1;
    }

    private static int IndexOfEither(string text, char first, char second, int startIndex)
    {
        int firstIndex = CodeText.IndexOfCode(text, first, startIndex);
        int secondIndex = CodeText.IndexOfCode(text, second, startIndex);
        // Returns whichever of the two characters comes first in code, or -1 when neither occurs.
        return firstIndex == -1 || (secondIndex > -1 && secondIndex < firstIndex) ? secondIndex : firstIndex;
    }

    // the index of the bracket that opens the one at closeIndex (if that is no closing bracket, the previous closing bracket)
    public static int GetOpeningIndex(string text, int closeIndex)
    {
        if (closeIndex < 0 || closeIndex >= text.Length)
            return -1;
        if (Closers.IndexOf(text[closeIndex]) == -1)
        {
            // Mirrors GetClosingIndex with the previous closer outside literals; the check on 0
            // stops the backward search before it would start at -1.
            closeIndex = text.LastIndexOfAny(Closers.ToCharArray(), closeIndex);
            while (closeIndex > -1 && CodeText.IsInsideLiteral(text, closeIndex))
                closeIndex = closeIndex == 0 ? -1 : text.LastIndexOfAny(Closers.ToCharArray(), closeIndex - 1);
            if (closeIndex == -1)
                return -1;
        }
        char closer = text[closeIndex];
        if (closer == '>')
            return GetOpeningAngleIndex(text, closeIndex);
        char opener = Openers[Closers.IndexOf(closer)];
        int depth = 0;
        // Walks backward over every character but consults the literal mask only for this kind's
        // brackets. Depth rises on closers, and the opener that brings it back to 0 is returned.
        for (int index = closeIndex; index >= 0; index--)
        {
            if ((text[index] != opener && text[index] != closer) || CodeText.IsInsideLiteral(text, index))
                continue;
            if (text[index] == closer)
                depth++;
            else if (--depth == 0)
                return index;
        }
        return -1;
    }

    // the ']' that closes the '[' at (or first after) index
    public static int GetClosingSquareIndex(string text, int index)
    {
        int openIndex = index >= 0 && index < text.Length && text[index] == '[' ? index : CodeText.IndexOfCode(text, '[', index);
        return openIndex == -1 ? -1 : GetClosingIndex(text, openIndex);
    }

    // the '[' that opens the ']' at (or last before) index
    public static int GetOpeningSquareIndex(string text, int index)
    {
        int closeIndex = index >= 0 && index < text.Length && text[index] == ']' ? index : CodeText.LastIndexOfCode(text, ']', Math.Max(index, 0));
        return closeIndex == -1 ? -1 : GetOpeningIndex(text, closeIndex);
    }

    // the '>' that closes the generic '<' at (or first after) openIndex; -1 if the text between cannot be type arguments
    public static int GetClosingAngleIndex(string text, int openIndex)
    {
        if (openIndex < 0 || openIndex >= text.Length)
            return -1;
        // A start that is not on '<' moves to the next '<' in code.
        if (text[openIndex] != '<' && (openIndex = CodeText.IndexOfCode(text, '<', openIndex)) == -1)
            return -1;
        int depth = 0;
        // Scanning forward, ( and [ jump to their closers, so "Func<int[], (int, int)>" parses.
        // Any other character outside IsTypeArgumentChar gives -1, which turns away comparisons
        // such as a < b + c and any literal, since quotes are not allowed. Example: in
        // "List<Dictionary<int, string>> x" depth goes 1, 2, 1, 0 and the second '>' is returned.
        for (int index = openIndex; index < text.Length; index++)
        {
            char c = text[index];
            if (c == '<')
                depth++;
            else if (c == '>')
            {
                if (--depth == 0)
                    return index;
            }
            else if (c == '(' || c == '[')
            {
                if ((index = GetClosingIndex(text, index)) == -1)
                    return -1;
            }
            else if (!IsTypeArgumentChar(text, index))
                return -1;
        }
        return -1;
    }

    // the '<' that opens the generic '>' at (or last before) closeIndex
    public static int GetOpeningAngleIndex(string text, int closeIndex)
    {
        if (closeIndex < 0 || closeIndex >= text.Length)
            return -1;
        if (text[closeIndex] != '>' && (closeIndex = CodeText.LastIndexOfCode(text, '>', closeIndex)) == -1)
            return -1;
        int depth = 0;
        for (int index = closeIndex; index >= 0; index--)
        {
            char c = text[index];
            if (c == '>')
                depth++;
            else if (c == '<')
            {
                if (--depth == 0)
                    return index;
            }
            else if (c == ')' || c == ']')
            {
                // Backward mirror of the forward scan: ) and ] jump to their openers, and the
                // first character not allowed in type arguments gives -1.
                if ((index = GetOpeningIndex(text, index)) == -1)
                    return -1;
            }
            else if (!IsTypeArgumentChar(text, index))
                return -1;
        }
        return -1;
    }

    private static bool IsTypeArgumentChar(string text, int index)
    {
        char c = text[index];
        // A single '&' is allowed but either half of "&&" is not, so a logical and ends the
        // generic scan. '.', ',', ':', '*' and '?' cover qualified names, several arguments,
        // pointers and nullable types.
        if (c == '&')
            return !(index + 1 < text.Length && text[index + 1] == '&') && !(index > 0 && text[index - 1] == '&');
        return Identifiers.IsIdentifierChar(c) || char.IsWhiteSpace(c) || ".,:*?".IndexOf(c) > -1;
    }

    // the text between the bracket at openIndex and its closing bracket, not trimmed
    public static string GetInnerContentRaw(string text, int openIndex, int closeIndex)
    {
        return text.Substring(openIndex + 1, closeIndex - openIndex - 1);
    }

    public static string GetInnerContentRaw(string text, int openIndex)
    {
        int closeIndex = GetClosingIndex(text, openIndex);
        // When openIndex is not on a bracket, GetClosingIndex has already found the next opener's
        // closer, and the opener is found again from that closer. Without a closer, the content
        // runs from after openIndex to the end of the text.
        if (text[openIndex] != '(' && text[openIndex] != '[' && text[openIndex] != '{' && text[openIndex] != '<')
            openIndex = closeIndex == -1 ? openIndex : GetOpeningIndex(text, closeIndex);
        return GetInnerContentRaw(text, openIndex, closeIndex == -1 ? text.Length : closeIndex);
    }

    public static string GetInnerContent(string text, int openIndex, int closeIndex)
    {
        return GetInnerContentRaw(text, openIndex, closeIndex).Trim();
    }

    public static string GetInnerContent(string text, int openIndex)
    {
        return GetInnerContentRaw(text, openIndex).Trim();
    }

    // the opening brackets of the given kind that are still open at index, innermost last
    private static Stack<int> GetOpenEnclosures(string text, int index, EnclosureKind kind)
    {
        Stack<int> openIndexes = new Stack<int>();
        char opener = OpenerOf(kind);
        char closer = CloserOf(kind);
        // Scans from the start of text up to but not including index, skipping characters inside
        // literals or comments. Openers push and closers pop, and a closer with nothing to pop is
        // ignored.
        for (int i = 0; i < index && i < text.Length; i++)
        {
            if ((text[i] != opener && text[i] != closer) || CodeText.IsInsideLiteral(text, i))
                continue;
            if (text[i] == closer)
            {
                if (openIndexes.Count > 0)
                    openIndexes.Pop();
            }
            else if (kind != EnclosureKind.Angle)
                openIndexes.Push(i);
            else
            {
                // A '<' is pushed only when its generic '>' is at or after index. One that closes
                // earlier is skipped whole by jumping to its '>', and one that does not close as
                // type arguments is not pushed.
                int closeIndex = GetClosingAngleIndex(text, i);
                if (closeIndex >= index)
                    openIndexes.Push(i);
                else if (closeIndex > -1)
                    i = closeIndex;
            }
        }
        return openIndexes;
    }

    public static bool IsEnclosed(string text, int index, EnclosureKind kind)
    {
        return GetOpenEnclosures(text, index, kind).Count > 0;
    }

    public static bool IsEnclosed(string text, int index, EnclosureKind kind, out int enclosingCloseIndex)
    {
        Stack<int> openIndexes = GetOpenEnclosures(text, index, kind);
        // The close index belongs to the innermost enclosing bracket, the top of the stack; it is
        // -1 when nothing encloses index or that bracket never closes.
        enclosingCloseIndex = openIndexes.Count > 0 ? GetClosingIndex(text, openIndexes.Peek()) : -1;
        return openIndexes.Count > 0;
    }

    // the innermost opening bracket of the given kind that encloses index
    public static int GetEnclosingOpenIndex(string text, int index, EnclosureKind kind)
    {
        Stack<int> openIndexes = GetOpenEnclosures(text, index, kind);
        return openIndexes.Count > 0 ? openIndexes.Peek() : -1;
    }

    // the number of (), [] and {} pairs that enclose index
    public static int GetNestingLevel(string text, int index)
    {
        // Angle brackets are not counted. Example: in "f(a[i], {x})" at the x, the round and curly
        // pairs are open and [i] is closed, giving 2.
        return GetOpenEnclosures(text, index, EnclosureKind.Round).Count + GetOpenEnclosures(text, index, EnclosureKind.Square).Count + GetOpenEnclosures(text, index, EnclosureKind.Curly).Count;
    }

    // the number of top-level bracket pairs of the given kind ("[2][3]" has two square pairs)
    public static int CountEnclosures(string text, EnclosureKind kind)
    {
        int count = 0;
        // After each opener the search resumes after its closer, so nested pairs are not counted:
        // "a[b[0]]" gives 1. An unclosed opener is counted and ends the count.
        for (int index = CodeText.IndexOfCode(text, OpenerOf(kind), 0); index > -1; index = CodeText.IndexOfCode(text, OpenerOf(kind), index + 1))
        {
            count++;
            index = GetClosingIndex(text, index);
            if (index == -1)
                break;
        }
        return count;
    }
}
