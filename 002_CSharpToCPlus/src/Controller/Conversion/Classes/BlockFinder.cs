global using HeaderCursor = BlockFinder;
global using Blocks = BlockFinder;

using System;
using System.Collections.Generic;

// Block and line navigation over the code lines of a file ("ignore" marks a line that is already consumed).
internal static class BlockFinder
{
    // true when the statement at index opens a block: '{' ends the line or starts the next code line (after any header continuation lines)
    public static bool OpensBlock(string line, List<string> lines, int index)
    {
        return OpensBlock(line, lines, index, out _);
    }

    /// <summary>
    /// braceIndex is the line that holds the opening brace. That is index itself when the header
    /// line ends with '{', or the later code line that starts with '{'. It stays -1 whenever false
    /// is returned.
    /// </summary>
    public static bool OpensBlock(string line, List<string> lines, int index, out int braceIndex)
    {
        braceIndex = -1;
        string code = CodeOf(line);
        // A line with no code, blank or only a comment, never opens a block.
        if (code.Length == 0)
            return false;

        for (int i = index; ;)
        {
            if (code.EndsWith('{'))
            {
                braceIndex = i;
                return true;
            }
            // A line ending in ';' is a complete statement, and one ending in '}' closes its own
            // braces on that line, as in '{ get; set; }'. Neither opens a block below it.
            if (code.EndsWith(';') || code.EndsWith('}'))
                return false;

            // NextCodeLine skips 'ignore', blank and '#' lines, so a directive between a header
            // and its '{' does not hide the brace.
            i = NextCodeLine(lines, i + 1);
            if (i == -1)
                return false;

            code = CodeOf(lines[i]);
            if (code.StartsWith('{'))
            {
                braceIndex = i;
                return true;
            }
            // A '}' reached before any '{' ends the enclosing block, which means the header had no
            // block of its own.
            if (code.StartsWith('}'))
                return false;
        }
    }

    // the index of the line that closes the block opened at (or after) startIndex, or that closes the block startIndex is in
    public static int GetBlockEnd(List<string> lines, int startIndex)
    {
        // depth counts braces from startIndex on, and opened turns true at the first '{'. The
        // result is the line where depth falls back to 0 after that. Example: 'if (x)', '{',
        // 'y();', '}' starting at 0 gives 3.
        int depth = 0;
        bool opened = false;
        for (int i = startIndex; i < lines.Count; i++)
        {
            if (lines[i] == "ignore")
                continue;

            // depth < 0 covers a start inside a block: the first unmatched '}' ends the block that
            // holds startIndex.
            if (CountBraces(CodeOf(lines[i]), ref depth, ref opened) || depth < 0)
                return i;
        }
        // -1 when the braces do not balance before the end of the list; callers have to check for
        // it.
        return -1;
    }

    // finds the next line holding text, from startIndex to the end of the scope (the block that starts there, or the block startIndex is in);
    // skipNestedBlocks: only lines of that scope itself; matchAtStart: the code of the line starts with text; stopText: a line starting with it ends the search;
    // searchToEnd: do not stop at the end of the scope
    public static bool FindNextLine(List<string> lines, string text, int startIndex, bool skipNestedBlocks, bool matchAtStart, out int foundIndex, string stopText = "", bool searchToEnd = false)
    {
        var found = new List<int>();
        ScanLines(lines, text, startIndex, skipNestedBlocks, matchAtStart, stopText, searchToEnd, found, true);
        foundIndex = found.Count > 0 ? found[0] : -1;
        return foundIndex > -1;
    }

    // adds every line of the scope that holds text
    public static void _g509(List<string> lines, string text, int startIndex, bool skipNestedBlocks, bool matchAtStart, List<string> foundLines)
    {
        var found = new List<int>();
        ScanLines(lines, text, startIndex, skipNestedBlocks, matchAtStart, "", false, found, false);
        foreach (int index in found)
            foundLines.Add(lines[index]);
    }

    // comments out the line and the block (or the rest of the statement) that it starts
    public static void MoveToEnd(ref string line, List<string> lines, int index)
    {
        line = _g330.Copyright_LorriVik_g341(line);
        // SkipHeader reads lines[index], not the rewritten line, so the block is still found from
        // the header as it was.
        SkipHeader(lines, index);
    }

    // comments out the lines after index that belong to the statement at index: its block, or its continuation lines
    public static void SkipHeader(List<string> lines, int index)
    {
        int endIndex;
        if (OpensBlock(lines[index], lines, index, out int braceIndex))
            endIndex = GetBlockEnd(lines, braceIndex);
        else
            endIndex = StatementEnd(lines, index);

        for (int i = index + 1; i <= endIndex && i < lines.Count; i++)
        {
            // Lines already marked 'ignore' keep the exact marker, which every scan in this class
            // tests for.
            if (lines[i] != "ignore")
                lines[i] = _g330.Copyright_LorriVik_g341(lines[i]);
        }
    }

    // adds the lines inside the block opened by the header at index (without its braces)
    public static void _g515(List<string> lines, int index, List<string> bodyLines)
    {
        if (OpensBlock(lines[index], lines, index, out int braceIndex))
        {
            int endIndex = GetBlockEnd(lines, braceIndex);
            for (int i = braceIndex + 1; i < endIndex; i++)
                bodyLines.Add(lines[i]);
        }
    }

    // puts braces around the embedded statement of the block statement at index (if, for, foreach, while, do, lock, using) when it has none
    // (for an if, the else / else if bodies that follow too: the main pass calls this only on the if)
    public static void Copyright_LorriVik_g516(List<string> lines, int index)
    {
        int bodyEnd;
        if (OpensBlock(lines[index], lines, index, out int braceIndex))
            bodyEnd = GetBlockEnd(lines, braceIndex);
        else if (CodeOf(lines[index]).EndsWith(';') || CodeOf(lines[index]).EndsWith('}'))
            bodyEnd = index;
        else
        {
            int bodyStart = NextCodeLine(lines, index + 1);
            // The lines stay as they are when no body line is left, when the body already starts
            // with '{', or when a '}' ends the enclosing block.
            if (bodyStart == -1 || CodeOf(lines[bodyStart]).StartsWith('{') || CodeOf(lines[bodyStart]).StartsWith('}'))
                return;

            bodyEnd = StatementEnd(lines, bodyStart);
            string indent = _g1963._g1974(lines[index]);
            // The '}' is inserted first, after the body, so bodyStart still points at the body.
            // Example: header 5, body 6. '}' goes to 7, then '{' to 6, so the body is at 7 and the
            // '}' at 8 = 6 + 2.
            lines.Insert(bodyEnd + 1, indent + "}");
            lines.Insert(bodyStart, indent + "{");
            bodyEnd += 2;
        }

        // Only an if or else if looks for a following else. The recursive call braces that else
        // body and then looks for the next link of the chain.
        int elseIndex = bodyEnd > -1 ? NextCodeLine(lines, bodyEnd + 1) : -1;
        if (elseIndex > -1 && IsIfHeader(CodeOf(lines[index])) && Matches(CodeOf(lines[elseIndex]), "else", true))
            Copyright_LorriVik_g516(lines, elseIndex);
    }

    // the other names of these members
    public static bool SpansLines(string line, List<string> lines, int index) => OpensBlock(line, lines, index);
    public static bool Copyright_LorriVik_g506(string line, List<string> lines, int index) => OpensBlock(line, lines, index);
    public static bool Copyright_LorriVik_g506(string line, List<string> lines, int index, out int braceIndex) => OpensBlock(line, lines, index, out braceIndex);
    public static int _g507(List<string> lines, int startIndex) => GetBlockEnd(lines, startIndex);
    public static int FindClosingBraceLine(List<string> lines, int startIndex) => GetBlockEnd(lines, startIndex);
    public static int ClosingBraceLine(List<string> lines, int startIndex) => GetBlockEnd(lines, startIndex);
    public static bool _g508(List<string> lines, string text, int startIndex, bool skipNestedBlocks, bool matchAtStart, out int foundIndex, string stopText = "", bool searchToEnd = false) => FindNextLine(lines, text, startIndex, skipNestedBlocks, matchAtStart, out foundIndex, stopText, searchToEnd);
    /// <summary>
    /// The flags are passed on by position: nestInternalScopes is skipNestedBlocks and
    /// evaluateLabels is matchAtStart.
    /// </summary>
    public static bool TryFindLine(List<string> lines, string text, int startIndex, bool nestInternalScopes, bool evaluateLabels, out int foundIndex, string stopText = "", bool searchToEnd = false) => FindNextLine(lines, text, startIndex, nestInternalScopes, evaluateLabels, out foundIndex, stopText, searchToEnd);
    public static bool ContainsAccessor(IReadOnlyList<string> lines, string text, int startIndex, bool skipNestedBlocks, bool matchAtStart, out int foundIndex, string stopText = "", bool searchToEnd = false) => FindNextLine(lines as List<string> ?? lines.ToList(), text, startIndex, skipNestedBlocks, matchAtStart, out foundIndex, stopText, searchToEnd);
    public static void _g504(ref string line, List<string> lines, int index) => MoveToEnd(ref line, lines, index);
    public static void _g505(List<string> lines, int index) => SkipHeader(lines, index);

    private static void ScanLines(List<string> lines, string text, int startIndex, bool skipNestedBlocks, bool matchAtStart, string stopText, bool searchToEnd, List<int> found, bool firstOnly)
    {
        int depth = 0;
        bool opened = false;
        // startsBlock means the first code line is '{', so the scope is that block and its own
        // lines are at depth 1; otherwise they are at depth 0.
        bool startsBlock = false;
        bool isFirstLine = true;

        for (int i = startIndex; i < lines.Count; i++)
        {
            if (lines[i] == "ignore")
                continue;

            string code = CodeOf(lines[i]);
            if (code.Length == 0)
                continue;

            // The stop text is tested before any depth rule, so a stop line ends the search even
            // inside a nested block.
            if (stopText.Length > 0 && code.StartsWith(stopText, StringComparison.Ordinal))
                return;

            if (isFirstLine)
            {
                startsBlock = code.StartsWith('{');
                isFirstLine = false;
            }

            // Without searchToEnd, a '}' at depth 0 closes the enclosing block and ends the scope
            // without a match.
            if (!searchToEnd && depth == 0 && code.StartsWith('}'))
                return;

            // A line is matched before its own braces are counted, so a header such as 'if (x) {'
            // still counts at the outer depth.
            if ((!skipNestedBlocks || depth <= (startsBlock ? 1 : 0)) && Matches(code, text, matchAtStart))
            {
                found.Add(i);
                if (firstOnly)
                    return;
            }

            if (CountBraces(code, ref depth, ref opened) && startsBlock && !searchToEnd)
                return;
        }
    }

    private static bool Matches(string code, string text, bool matchAtStart)
    {
        // text must not be empty, since its first and last characters are read. A prefix match
        // fails when it would run into a longer identifier: 'if' matches 'if (x)' but not 'ifCount
        // = 1'.
        if (matchAtStart)
            return code.StartsWith(text, StringComparison.Ordinal) && !(Identifiers.IsIdentifierChar(text[text.Length - 1]) && text.Length < code.Length && Identifiers.IsIdentifierChar(code[text.Length]));

        // Every occurrence is tried, and one counts only if it joins no identifier character on
        // either side. So '.Dispose()' matches 'a.Dispose();' and 'if' does not match 'diff'.
        for (int index = code.IndexOf(text, StringComparison.Ordinal); index > -1; index = code.IndexOf(text, index + 1, StringComparison.Ordinal))
        {
            bool joinsBefore = Identifiers.IsIdentifierChar(text[0]) && index > 0 && Identifiers.IsIdentifierChar(code[index - 1]);
            bool joinsAfter = Identifiers.IsIdentifierChar(text[text.Length - 1]) && index + text.Length < code.Length && Identifiers.IsIdentifierChar(code[index + text.Length]);
            if (!joinsBefore && !joinsAfter)
                return true;
        }
        return false;
    }


    // the index of the line that ends the statement starting at index (the end of its block if it opens one, of its embedded
    // statement if it is a header without braces, and for an if the end of the else that follows)
    private static int StatementEnd(List<string> lines, int index)
    {
        int i = NextCodeLine(lines, index);
        if (i == -1)
            return index;

        string code = CodeOf(lines[i]);
        int end = i;
        if (OpensBlock(lines[i], lines, i, out int braceIndex))
            end = Math.Max(GetBlockEnd(lines, braceIndex), i);
        else if (!code.EndsWith(';') && !code.EndsWith('}'))
            end = StatementEnd(lines, i + 1);

        int next = NextCodeLine(lines, end + 1);
        // After an if, an else or else if on the next code line belongs to the same statement, so
        // the end moves to the end of that else.
        if (next > -1 && IsIfHeader(code) && Matches(CodeOf(lines[next]), "else", true))
            return StatementEnd(lines, next);
        return end;
    }

    private static bool IsIfHeader(string code) => Matches(code, "if", true) || Matches(code, "else if", true);

    private static int NextCodeLine(List<string> lines, int startIndex)
    {
        for (int i = startIndex; i < lines.Count; i++)
        {
            if (lines[i] == "ignore")
                continue;

            string code = CodeOf(lines[i]);
            if (code.Length > 0 && !code.StartsWith('#'))
                return i;
        }
        return -1;
    }

    // the line without its trailing comment and surrounding whitespace
    private static string CodeOf(string line)
    {
        string code = line;
        _g330._g339(ref code, out _);
        return code.Trim();
    }

    // adds the braces of the code (outside string and character literals) to depth; true when a block that opened comes back to depth 0
    private static bool CountBraces(string code, ref int depth, ref bool opened)
    {
        // Braces inside "..." and '...' literals are not counted, and a backslash skips the next
        // character except in a verbatim string. Example: 'x = "{";' leaves depth unchanged.
        bool closed = false;
        for (int i = 0; i < code.Length; i++)
        {
            char character = code[i];
            if (character == '"' || character == '\'')
            {
                bool verbatim = character == '"' && i > 0 && code[i - 1] == '@';
                for (i++; i < code.Length && code[i] != character; i++)
                {
                    if (code[i] == '\\' && !verbatim)
                        i++;
                }
            }
            else if (character == '{')
            {
                depth++;
                opened = true;
            }
            else if (character == '}')
            {
                depth--;
                if (opened && depth == 0)
                    closed = true;
            }
        }
        // A line such as '} else {' returns true: depth goes 1, 0, 1, and the close at 0 is what
        // counts.
        return closed;
    }
}
