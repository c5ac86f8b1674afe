using System.Collections.Generic;

// Puts one statement on a line, and answers questions about the statement structure around a line.
internal static class StatementSplitter
{
    private static readonly string[] _TypeHeaderWords = [Keywords.Class, Keywords.Struct, Keywords.Interface, "record", Keywords.Namespace, Keywords.Enum];
    private static readonly string[] _EmbeddingHeaderWords = [Keywords.If, Keywords.For, Keywords.Foreach, Keywords.While, Keywords.Using, "lock", "fixed"];

    // before block comments are lowered: trailing whitespace goes (multi-line strings are already on one line)
    internal static void Prepare(List<string> codeLines)
    {
        for (int i = 0; i < codeLines.Count; i++)
        {
            if (codeLines[i] != "ignore")
                codeLines[i] = codeLines[i].TrimEnd();
        }
    }

    // split the line after splitIndex: the rest goes on the next line, indented for where it stands, and takes the trailing comment with it
    internal static void Split(ref string line, int splitIndex, List<string> codeLines, int index, ref int linesToSkipSplit, ref string trailingComment, Stack<string> braceIndentStack)
    {
        string head = line.Substring(0, splitIndex + 1).TrimEnd();
        string rest = line.Substring(splitIndex + 1).Trim();
        // Nothing after splitIndex means the line stays as it is.
        if (rest.Length == 0)
            return;

        string indent = CodeText.GetLeadingWhitespace(line);
        string restIndent;
        // A rest that starts with '}' closes a block, so it takes the indent of that block's
        // opening from the stack. It falls back to the current line's indent when the stack is
        // empty.
        if (rest.StartsWith('}'))
            restIndent = braceIndentStack.Count > 0 ? braceIndentStack.Peek() : indent;
        else if (head.EndsWith('{'))
            restIndent = indent + Formatting.Indentation;
        else if (!rest.StartsWith('{') && (head.EndsWith(')') || head.TrimStart() == Keywords.Else || head.TrimStart() == Keywords.Do || IsCaseLabel(head)))
            restIndent = indent + Formatting.Indentation;
        else
            restIndent = indent;

        // The comment moves with the rest so it stays beside the code it followed. It is cleared
        // so it is not written out twice.
        if (trailingComment.Length > 0)
        {
            rest = rest + " " + Comments.SourceMarker + trailingComment;
            trailingComment = "";
        }

        line = head;
        codeLines.Insert(index + 1, restIndent + rest);
        // This counts every line inserted here.
        linesToSkipSplit++;
    }

    // "case x:" or "default:" (the statements of a switch section stand one level deeper)
    private static bool IsCaseLabel(string head)
    {
        string keyword = Identifiers.GetNextWord(head, 0);
        // Only a bare "default:" counts, not other text that starts with default and ends in ':'.
        return head.EndsWith(':') && (keyword == Keywords.Case || (keyword == Keywords.Default && head.Trim() == Keywords.Default + ":"));
    }

    // a static local function loses the modifier, which a function inside a method body cannot have in the output
    internal static void ConvertLocalFunction(ref string line, List<string> codeLines, ref int currentIndex)
    {
        string trimmed = line.TrimStart();
        // An '=' marks an assignment or initializer rather than a function header.
        if (!trimmed.StartsWith(Keywords.Static + " ", StringComparison.Ordinal) || !trimmed.EndsWith(')') || trimmed.IndexOf('=') > -1)
            return;

        int nextIndex = LineAnalyzer.GetNextCodeLineIndex(codeLines, currentIndex + 1, true);
        if (nextIndex == -1 || !codeLines[nextIndex].TrimStart().StartsWith('{'))
            return;

        string header = GetEnclosingBlockHeader(codeLines, currentIndex);
        if (header.Length == 0 || header.IndexOf('(') == -1)
            return;
        // The enclosing header must have a '(' and no type keyword, so a static member of a class,
        // struct or record keeps its modifier.
        foreach (string word in _TypeHeaderWords)
        {
            if (CodeText.IndexOfWord(header, word, 0, true) > -1)
                return;
        }

        line = CodeText.GetLeadingWhitespace(line) + trimmed.Substring(Keywords.Static.Length + 1).TrimStart();
    }

    // is the line at index the single statement of an if/else/for/while/... without braces?
    internal static bool IsEmbeddedStatement(List<string> codeLines, int index)
    {
        for (int i = index - 1; i > -1; i--)
        {
            string previous = codeLines[i].Trim();
            if (previous.Length == 0 || previous == "ignore" || previous.StartsWith("//", StringComparison.Ordinal) || previous.StartsWith('#'))
                continue;

            if (previous == Keywords.Else || previous == Keywords.Do)
                return true;
            if (!previous.EndsWith(')'))
                return false;

            string keyword = Identifiers.GetNextWord(previous, 0);
            // For "else if (...)", the word after else decides.
            if (keyword == Keywords.Else)
                keyword = Identifiers.GetNextWord(previous, Keywords.Else.Length);
            foreach (string word in _EmbeddingHeaderWords)
            {
                if (keyword == word)
                    return true;
            }
            return false;
        }
        return false;
    }

    // the line before the '{' of the block that holds the line at index
    private static string GetEnclosingBlockHeader(List<string> codeLines, int index)
    {
        int depth = 0;
        for (int i = index - 1; i > -1; i--)
        {
            string previous = codeLines[i].Trim();
            if (previous.StartsWith("//", StringComparison.Ordinal) || previous == "ignore")
                continue;

            // Scanning right to left, each '}' hides one later '{' so that closed inner blocks are
            // passed over.
            for (int c = previous.Length - 1; c > -1; c--)
            {
                if (previous[c] == '}')
                    depth++;
                else if (previous[c] == '{')
                {
                    if (depth == 0)
                    {
                        string beforeBrace = previous.Substring(0, c).Trim();
                        if (beforeBrace.Length > 0)
                            return beforeBrace;
                        // When the '{' stands alone, the header is above it, past blank lines,
                        // comments and "where" constraint lines.
                        int headerIndex = i - 1;
                        while (headerIndex > -1 && (codeLines[headerIndex].Trim().Length == 0 || codeLines[headerIndex].TrimStart().StartsWith("//", StringComparison.Ordinal) || codeLines[headerIndex].TrimStart().StartsWith("where ", StringComparison.Ordinal)))
                            headerIndex--;
                        return headerIndex > -1 ? codeLines[headerIndex].Trim() : "";
                    }
                    depth--;
                }
            }
        }
        return "";
    }
}
