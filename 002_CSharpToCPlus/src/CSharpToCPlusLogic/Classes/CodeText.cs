/*
 * Gives the converter string searches, replacements, literal tests and line helpers that treat C#
 * text as code rather than plain characters. Most searches first build a per-character mask with
 * GetCodeMask that marks where code stands. They then test candidate positions only where that
 * mask is true, so matches inside string, verbatim and char literals and // comments are passed
 * over. The replace helpers are built on the word search and continue from the end of each
 * inserted replacement. Generic <> matching comes from Enclosures, which in turn calls back into
 * these searches.
 */
using System;
using System.Collections.Generic;
using System.Text;

// Literal- and comment-aware text helpers: searches skip the inside of "...", @"...", '...' literals and // comments
// (a match may start on the opening delimiter itself), and word searches match whole identifiers only.
public static class CodeText
{
    // true for each position where code (or the opening delimiter of a literal or comment) stands
    private static bool[] GetCodeMask(string text)
    {
        // Positions default to false, and only the positions the loop lands on are set. So the
        // inside of a literal or comment, its closing quote and, for an unterminated literal,
        // everything to the end of the text stay non-code.
        bool[] isCode = new bool[text.Length];
        int index = 0;
        while (index < text.Length)
        {
            isCode[index] = true;
            char c = text[index];
            if (c == '"' || c == '\'')
            {
                // Example: for a"b"c the loop marks a and the opening quote at 1, jumps past the
                // closing quote at 3 and resumes at c, giving the mask true, true, false, false,
                // true.
                int endIndex = c == '"' ? GetStringLiteralEnd(text, index) : GetCharLiteralEnd(text, index);
                index = endIndex == -1 ? text.Length : endIndex + 1;
            }
            else if (c == '/' && index + 1 < text.Length && text[index + 1] == '/')
            {
                // a comment runs to the end of its line
                int lineEndIndex = text.IndexOf('\n', index);
                // Resuming at the newline itself rather than after it marks the newline as code,
                // so the next line is scanned normally; a comment on the last line runs to the end
                // of the text.
                index = lineEndIndex == -1 ? text.Length : lineEndIndex;
            }
            else
                index++;
        }
        return isCode;
    }

    private static bool IsVerbatimQuote(string text, int quoteIndex)
    {
        // Covers @"...", $@"..." and @$"..." by looking at the one or two characters before the
        // quote.
        return (quoteIndex > 0 && text[quoteIndex - 1] == '@') || (quoteIndex > 1 && text[quoteIndex - 1] == '$' && text[quoteIndex - 2] == '@');
    }

    private static bool IsMatch(string text, int index, string value, bool caseSensitive)
    {
        // Rejects any position where value would run past either end of the text, so callers may
        // pass a start before 0 or near the end without a range check.
        return index >= 0 && index + value.Length <= text.Length && string.Compare(text, index, value, 0, value.Length, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0;
    }

    private static bool IsWordAt(string text, int index, string word, bool caseSensitive)
    {
        if (!IsMatch(text, index, word, caseSensitive))
            return false;
        // Only an identifier character at an edge of word needs a boundary: "or" fails at index 1
        // of "Format" because 'F' precedes it, while a word such as "(" has no boundary test.
        if (word.Length > 0 && Identifiers.IsIdentifierChar(word[0]) && index > 0 && Identifiers.IsIdentifierChar(text[index - 1]))
            return false;
        int afterIndex = index + word.Length;
        return !(word.Length > 0 && Identifiers.IsIdentifierChar(word[word.Length - 1]) && afterIndex < text.Length && Identifiers.IsIdentifierChar(text[afterIndex]));
    }

    private static bool IsSymbolAt(string text, int index, string symbol, bool caseSensitive)
    {
        if (!IsMatch(text, index, symbol, caseSensitive))
            return false;
        const string operatorChars = "+-*/%&|^!~=<>?:";
        // Example: for ":" in "a::b" the first colon fails the after-check because another ':'
        // follows, and the second fails here because ':' precedes it. Only a repeat of the same
        // character counts, so "=" still matches the '=' of "<=".
        if (index > 0 && text[index - 1] == symbol[0] && operatorChars.IndexOf(symbol[0]) > -1)
            return false;
        int afterIndex = index + symbol.Length;
        char last = symbol[symbol.Length - 1];
        return !(afterIndex < text.Length && text[afterIndex] == last && operatorChars.IndexOf(last) > -1);
    }

    private static int IndexOf(string text, string value, int startIndex, Func<int, bool> isMatchAt)
    {
        if (startIndex < 0)
            startIndex = 0;
        // The mask is rebuilt on every call, and a position is tested only when the mask marks it
        // as code.
        bool[] isCode = GetCodeMask(text);
        // The loop stops where value would no longer fit; a startIndex past that point returns -1
        // without testing anything.
        for (int index = startIndex; index + value.Length <= text.Length; index++)
        {
            if (isCode[index] && isMatchAt(index))
                return index;
        }
        return -1;
    }

    private static int LastIndexOf(string text, string value, int startIndex, Func<int, bool> isMatchAt)
    {
        // A start that is negative, or too late for value to fit, moves to the last position where
        // value fits. When value is longer than text, that position is negative and the loop does
        // not run.
        if (startIndex < 0 || startIndex > text.Length - value.Length)
            startIndex = text.Length - value.Length;
        bool[] isCode = GetCodeMask(text);
        for (int index = startIndex; index >= 0; index--)
        {
            if (isCode[index] && isMatchAt(index))
                return index;
        }
        return -1;
    }

    public static int IndexOfCode(string text, string value, int startIndex, bool caseSensitive)
    {
        // Matches anywhere in code with no boundary check, so "for" is found inside "foreach";
        // IndexOfWord is the whole-identifier search.
        return IndexOf(text, value, startIndex, index => IsMatch(text, index, value, caseSensitive));
    }

    public static int IndexOfCode(string text, char value, int startIndex)
    {
        return IndexOfCode(text, value.ToString(), startIndex, true);
    }

    public static int LastIndexOfCode(string text, string value, int startIndex, bool caseSensitive)
    {
        return LastIndexOf(text, value, startIndex, index => IsMatch(text, index, value, caseSensitive));
    }

    public static int LastIndexOfCode(string text, char value, int startIndex)
    {
        return LastIndexOfCode(text, value.ToString(), startIndex, true);
    }

    // an operator symbol that is not part of a longer run of the same characters (":" but not "::")
    public static int IndexOfSymbol(string text, string symbol, int startIndex, bool caseSensitive)
    {
        return IndexOf(text, symbol, startIndex, index => IsSymbolAt(text, index, symbol, caseSensitive));
    }

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive)
    {
        return IndexOf(text, word, startIndex, index => IsWordAt(text, index, word, caseSensitive));
    }

    public static int LastIndexOfWord(string text, string word, int startIndex, bool caseSensitive)
    {
        return LastIndexOf(text, word, startIndex, index => IsWordAt(text, index, word, caseSensitive));
    }

    public static bool IsInsideLiteral(string text, int index)
    {
        return index >= 0 && index < text.Length && !GetCodeMask(text)[index];
    }

    private static string Replace(string text, string oldText, string newText, bool replaceAll, Func<string, int, int> indexOf)
    {
        if (oldText.Length == 0)
            return text;
        // The next search starts at the end of the inserted newText, so a newText that ends in
        // oldText is not rescanned. Each call to indexOf rebuilds the code mask of the changed
        // text.
        for (int index = indexOf(text, 0); index > -1; index = indexOf(text, index + newText.Length))
        {
            text = text.Substring(0, index) + newText + text.Substring(index + oldText.Length);
            if (!replaceAll)
                break;
        }
        return text;
    }

    // like ReplaceWord: an identifier end of oldText must not run on into a longer identifier (escaping "or" must leave "Format" alone);
    // where newText already stands (escaping "register" as "@register" meets "@register"), it is not replaced again
    public static string ReplaceText(string text, string oldText, string newText, bool replaceAll, bool caseSensitive)
    {
        // prefixLength is the part of newText in front of oldText: for "register" to "@register"
        // it is 1. A word match with exactly that prefix before it already stands replaced, and
        // the loop moves to the next match. This check is needed because '@' is no identifier
        // character, so IsWordAt alone accepts it. For any other newText prefixLength is 0 and
        // every word match is replaced.
        int prefixLength = newText.EndsWith(oldText, StringComparison.Ordinal) ? newText.Length - oldText.Length : 0;
        return Replace(text, oldText, newText, replaceAll, (source, startIndex) =>
        {
            int index = IndexOfWord(source, oldText, startIndex, caseSensitive);
            while (prefixLength > 0 && index >= prefixLength && string.CompareOrdinal(source, index - prefixLength, newText, 0, prefixLength) == 0)
                index = IndexOfWord(source, oldText, index + 1, caseSensitive);
            return index;
        });
    }

    public static string ReplaceWord(string text, string oldWord, string newWord, bool replaceAll, bool caseSensitive)
    {
        return Replace(text, oldWord, newWord, replaceAll, (source, startIndex) => IndexOfWord(source, oldWord, startIndex, caseSensitive));
    }

    // replaces until none is left (e.g. "} ;" in "} ; ;")
    public static string ReplaceRepeated(string text, string oldText, string newText, bool replaceAll, bool caseSensitive)
    {
        string previous;
        // Each pass goes through ReplaceText, and the loop ends on the first pass that changes
        // nothing; with replaceAll false each pass replaces one occurrence. Trace: replacing "} ;"
        // with "}" in "} ; ;" gives "} ;" in pass one, because the search resumes after the
        // inserted "}". Pass two gives "}" and pass three finds nothing.
        do
        {
            previous = text;
            text = ReplaceText(text, oldText, newText, replaceAll, caseSensitive);
        }
        while (text != previous && oldText != newText);
        return text;
    }

    // value stands at index as a token: an identifier end of value does not run on into a longer identifier ("for" is not at the start of "foreach")
    public static bool StartsWithAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive)
    {
        if (ignoreWhitespaceChars)
        {
            // Whitespace is skipped forward, so value may start after spaces; an index outside
            // text makes IsWordAt return false.
            while (index >= 0 && index < text.Length && char.IsWhiteSpace(text[index]))
                index++;
        }
        return IsWordAt(text, index, value, charComparisonIsCaseSensitive);
    }

    public static bool StartsWithAt(string text, int index, char value, bool ignoreWhitespaceChars)
    {
        return StartsWithAt(text, index, value.ToString(), ignoreWhitespaceChars, true);
    }

    // value ends at index (inclusive), as a token ("is" does not end "this")
    public static bool EndsWithAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive)
    {
        if (ignoreWhitespaceChars)
        {
            while (index >= 0 && index < text.Length && char.IsWhiteSpace(text[index]))
                index--;
        }
        // After whitespace is skipped backward, value must start at index - value.Length + 1. For
        // "this" with index 3 and value "is" that start is 2, and IsWordAt rejects it because 'h'
        // before it is an identifier character.
        return index < text.Length && IsWordAt(text, index - value.Length + 1, value, charComparisonIsCaseSensitive);
    }

    public static bool EndsWithAt(string text, int index, char value, bool ignoreWhitespaceChars)
    {
        return EndsWithAt(text, index, value.ToString(), ignoreWhitespaceChars, true);
    }

    // first non-whitespace character at or after index ('\0' if none)
    public static char NextChar(string text, int index)
    {
        for (int i = Math.Max(index, 0); i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
                return text[i];
        }
        return '\0';
    }

    // first non-whitespace character at or before index ('\0' if none)
    public static char PreviousChar(string text, int index)
    {
        // An index past the end starts at the last character; a negative index returns '\0' at
        // once.
        for (int i = Math.Min(index, text.Length - 1); i >= 0; i--)
        {
            if (!char.IsWhiteSpace(text[i]))
                return text[i];
        }
        return '\0';
    }

    // index of the closing quote of the string literal whose opening quote (or @/$ prefix) is at startIndex
    public static int GetStringLiteralEnd(string text, int startIndex)
    {
        // Prefix characters are stepped over so the scan starts at the quote; IsVerbatimQuote then
        // looks back at them.
        while (startIndex < text.Length && (text[startIndex] == '@' || text[startIndex] == '$'))
            startIndex++;
        bool isVerbatim = IsVerbatimQuote(text, startIndex);
        for (int index = startIndex + 1; index < text.Length; index++)
        {
            // Outside verbatim literals a backslash skips the next character, so \" does not close
            // the literal. In a verbatim literal a doubled quote is stepped over: in @"a""b" the
            // pair after a is skipped and the last quote closes. The result is -1 when no closing
            // quote is found.
            if (text[index] == '\\' && !isVerbatim)
                index++;
            else if (text[index] == '"')
            {
                if (isVerbatim && index + 1 < text.Length && text[index + 1] == '"')
                    index++;
                else
                    return index;
            }
        }
        return -1;
    }

    public static int GetCharLiteralEnd(string text, int startIndex)
    {
        for (int index = startIndex + 1; index < text.Length; index++)
        {
            // A backslash skips the next character, so in '\'' the escaped quote at 2 is passed
            // and the quote at 3 closes.
            if (text[index] == '\\')
                index++;
            else if (text[index] == '\'')
                return index;
        }
        return -1;
    }

    // index of the opening quote of the string literal that closes at closingQuoteIndex
    public static int GetStringLiteralStart(string text, int closingQuoteIndex)
    {
        bool[] isCode = GetCodeMask(text);
        // Tries each code quote before closingQuoteIndex from the left and returns the first whose
        // literal ends there; the result is the quote itself, not an @ or $ in front of it.
        for (int index = 0; index < closingQuoteIndex; index++)
        {
            if (isCode[index] && text[index] == '"' && GetStringLiteralEnd(text, index) == closingQuoteIndex)
                return index;
        }
        return -1;
    }

    // the whole text is one plain "..." literal
    public static bool IsQuotedString(string text)
    {
        // Only text that opens with a plain quote at index 0 and closes at its last character
        // counts. "a" + "b" fails because its first literal closes at index 2, and @"a" fails
        // because it starts with '@'.
        return text.Length > 1 && text[0] == '"' && GetStringLiteralEnd(text, 0) == text.Length - 1;
    }

    // the whole text is one string literal ("...", @"...", $"...")
    public static bool IsStringLiteral(string text)
    {
        int quoteIndex = 0;
        // At most two prefix characters are skipped, covering @, $, $@ and @$.
        while (quoteIndex < text.Length && quoteIndex < 2 && (text[quoteIndex] == '@' || text[quoteIndex] == '$'))
            quoteIndex++;
        return quoteIndex < text.Length && text[quoteIndex] == '"' && GetStringLiteralEnd(text, quoteIndex) == text.Length - 1;
    }

    public static bool IsCharLiteral(string text)
    {
        // A length above 2 excludes the empty ''; the literal must close at the last character.
        return text.Length > 2 && text[0] == '\'' && GetCharLiteralEnd(text, 0) == text.Length - 1;
    }

    public static bool IsNumericLiteral(string text)
    {
        // Any number of leading signs is removed. After that the first character must be a digit,
        // or a '.' followed by a digit, so ".5" passes and "." fails. The rest may be any letters,
        // digits, '.' or '_': "0x1F", "1.5f" and "1_000" pass, but "1e-5" does not, because '-' is
        // outside that set.
        string number = text.TrimStart('-', '+');
        if (number.Length == 0 || !(char.IsDigit(number[0]) || (number[0] == '.' && number.Length > 1 && char.IsDigit(number[1]))))
            return false;
        foreach (char c in number)
        {
            if (!char.IsLetterOrDigit(c) && c != '.' && c != '_')
                return false;
        }
        return true;
    }

    public static bool IsBooleanLiteral(string text)
    {
        return text == "true" || text == "false";
    }

    // the character at index is escaped by an odd number of backslashes
    public static bool IsEscaped(string text, int index)
    {
        // Counts the unbroken run of backslashes right before index: a quote after two backslashes
        // has an even count and is not escaped, one after three is.
        int backslashCount = 0;
        for (int i = index - 1; i >= 0 && text[i] == '\\'; i--)
            backslashCount++;
        return backslashCount % 2 == 1;
    }

    public static bool ContainsOnly(string text, string characters)
    {
        foreach (char c in text)
        {
            if (characters.IndexOf(c) == -1)
                return false;
        }
        return true;
    }

    public static int CountOccurrences(string text, string value)
    {
        int count = 0;
        // Counts non-overlapping ordinal matches, resuming after each one, so "aa" occurs once in
        // "aaa"; an empty value counts 0.
        for (int index = text.IndexOf(value, StringComparison.Ordinal); index > -1 && value.Length > 0; index = text.IndexOf(value, index + value.Length, StringComparison.Ordinal))
            count++;
        return count;
    }

    public static int CountChar(string text, char value)
    {
        int count = 0;
        foreach (char c in text)
        {
            if (c == value)
                count++;
        }
        return count;
    }

    // occurrences of value outside literals and comments
    public static int CountCode(string text, char value)
    {
        int count = 0;
        // index starts at -1 so the first search begins at 0; each later search begins one past
        // the last match.
        for (int index = -1; (index = IndexOfCode(text, value, index + 1)) > -1;)
            count++;
        return count;
    }

    // splits at separators that are outside literals and outside (), [], {} and generic <>
    public static List<string> SplitTopLevel(string text, char separator, bool trimParts = false)
    {
        List<string> parts = new List<string>();
        bool[] isCode = GetCodeMask(text);
        // depth counts (), [] and {} together, without pairing kinds, and only separators at depth
        // 0 split.
        int depth = 0;
        int partStart = 0;
        for (int index = 0; index < text.Length; index++)
        {
            if (!isCode[index])
                continue;
            char c = text[index];
            if (c == '(' || c == '[' || c == '{')
                depth++;
            else if (c == ')' || c == ']' || c == '}')
                depth--;
            else if (c == '<' && separator != '<')
            {
                // A '<' that closes as generic type arguments is jumped over whole. So
                // "Dictionary<K, V> a, b" split at ',' gives "Dictionary<K, V> a" and " b". A '<'
                // that does not close that way, as in a comparison, is an ordinary character, and
                // no jump is made when '<' is the separator.
                int closeIndex = Enclosures.GetClosingAngleIndex(text, index);
                if (closeIndex > -1)
                    index = closeIndex;
            }
            else if (c == separator && depth == 0)
            {
                parts.Add(text.Substring(partStart, index - partStart));
                partStart = index + 1;
            }
        }
        // The text after the last separator is always added, so text with no separator gives one
        // part and a trailing separator gives a final empty part.
        parts.Add(text.Substring(partStart));
        if (trimParts)
            parts = parts.ConvertAll(part => part.Trim());
        return parts;
    }

    public static List<string> SplitLines(string code)
    {
        // \r\n and a lone \r both become \n before splitting; text ending in a line break yields a
        // final empty line.
        return new List<string>(code.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'));
    }

    public static string GetLeadingWhitespace(string line)
    {
        int length = 0;
        while (length < line.Length && char.IsWhiteSpace(line[length]))
            length++;
        return line.Substring(0, length);
    }

    public static string IncreaseIndent(string leadingWhitespace, int indentationSize)
    {
        return leadingWhitespace + new string(' ', indentationSize);
    }

    // removes up to count leading whitespace characters
    public static string Outdent(string line, int count)
    {
        int length = 0;
        // Stops at the first non-whitespace character, so a line indented by less than count loses
        // only the indentation it has.
        while (length < count && length < line.Length && char.IsWhiteSpace(line[length]))
            length++;
        return line.Substring(length);
    }

    // the indentation of the given nesting depth
    public static string Indentation(int levels)
    {
        // Each level is Formatting.Indentation, Options.Current.IndentationSize spaces; zero or
        // fewer levels give an empty result.
        return Repeat(levels, Formatting.Indentation);
    }

    public static string Repeat(int count, string text)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < count; i++)
            builder.Append(text);
        return builder.ToString();
    }

    // reduces runs of spaces in code (after the indentation, outside literals and comments) to one space
    public static void CollapseSpaces(ref string line)
    {
        string indentation = GetLeadingWhitespace(line);
        string code = line.Substring(indentation.Length);
        // The mask covers only the text after the indentation, so the indentation is copied
        // unchanged and spaces inside literals or comments are kept.
        bool[] isCode = GetCodeMask(code);
        StringBuilder builder = new StringBuilder(indentation);
        for (int index = 0; index < code.Length; index++)
        {
            // A space is dropped only when it and the character before it are both code spaces.
            // The first space of each run stays, so "a   b" becomes "a b".
            if (code[index] == ' ' && isCode[index] && index > 0 && code[index - 1] == ' ' && isCode[index - 1])
                continue;
            builder.Append(code[index]);
        }
        line = builder.ToString();
    }
}
