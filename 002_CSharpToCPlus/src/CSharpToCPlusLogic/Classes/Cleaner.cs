/*
 * Rewrites C# source text, line by line, into a simpler C# form for later conversion stages. Clean
 * is the entry point. It applies user replacements, splits the text into a List<string>, and runs
 * three whole-list passes that fold verbatim strings, raw strings and block comments into single
 * lines. It then walks the list, rewriting newer syntax and appending each result to CRLF-joined
 * output. The helpers edit that shared list in place: they insert generated lines after the cursor
 * and overwrite consumed lines with the word "ignore", which the line loops skip. Interpolation
 * placeholders, their counter and the block-comment indentation are kept in static fields shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class Cleaner
{
    /// <summary>
    /// Marker words written into string literals so that a verbatim or raw literal spanning several
    /// lines becomes one ordinary quoted literal on one line. The open and close tags bracket the
    /// original content. The double-quote, backslash and line-join tags stand in for characters and
    /// line breaks that would otherwise end the literal or act as escapes. Those three are inserted
    /// by ConvertVerbatimString and ConvertRawStringLiteral.
    /// </summary>
    internal const string VerbatimTag = "TangibleTempVerbatim";
    internal const string VerbatimOpenTag = "TangibleTempVerbatimOpenTag";
    internal const string VerbatimCloseTag = "TangibleTempVerbatimCloseTag";
    internal const string VerbatimDoubleQuoteTag = "TangibleTempVerbatimDoubleQuote";
    internal const string VerbatimLineJoinTag = "TangibleTempVerbatimStringLiteralLineJoin";
    internal const string VerbatimBackslashTag = "TangibleTempVerbatimBackslash";

    /// <summary>
    /// Prefix that ConvertBlockComment puts in front of each line of a block comment for targets
    /// other than Visual Basic and Python. It starts with the two slashes of a line comment.
    /// </summary>
    private const string MultilinePreserveMarker = "//Tangible multiline preserve";

    /// <summary>
    /// Symbols that Clean separates from a directly preceding operator keyword. For example,
    /// operator+ becomes operator +, so the symbol stands as its own token.
    /// </summary>
    private static readonly IReadOnlyList<string> _OperatorSymbols = new List<string>() { "&", "|", "!", "~", "%", "^", "+", "-", "*", "/", "=", "<", ">" };

    /// <summary>
    /// Filled once by the static constructor and read by EscapeKeywordIdentifiers.
    /// </summary>
    private static readonly HashSet<string> _EscapedKeywords = [];  // keywords to prefix with an @
    private static readonly HashSet<string> _ConditionallyEscapedKeywords = [];  // keywords to prefix with an @ only when their casing differs

    /// <summary>
    /// Maps each placeholder token made by GetInterpolatedStringEnd to the interpolation hole it
    /// replaced. The finally block of ConvertVerbatimString writes the holes back and then clears
    /// this map and resets the counter, so tokens only need to be unique within one line.
    /// </summary>
    private static Dictionary<string, string> _InterpolationPlaceholders { get; } = [];
    /// <summary>
    /// The counter is wrapped in this tag on both sides. Placeholder 1 becomes tag, 1, tag and
    /// placeholder 10 becomes tag, 10, tag. Because the tag follows the digits, placeholder 1 is
    /// not a substring of placeholder 10 when the holes are restored with Replace.
    /// </summary>
    private const string _InterpolationPlaceholderTag = "cleaner_temp";
    private static int _InterpolationPlaceholderCounter = 0;

    private static string _MultilineCommentLeadingWhitespace = "";

    /// <summary>
    /// Words that, when they are the word directly before get or set, stop EscapeKeywordIdentifiers
    /// from escaping the accessor, as in private set.
    /// </summary>
    private static readonly IReadOnlyList<string> _AccessModifiers = new List<string>() { CSharpKeywords.Private, CSharpKeywords.Public, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, CSharpKeywords.Protected, CSharpKeywords.Internal };

    /// <summary>
    /// Characters at which SplitStatementLine stops while scanning. Quotes start literals that are
    /// skipped whole. A ; or } can end a statement. An opening {, [ or ( starts a group that is
    /// skipped to its closing partner.
    /// </summary>
    private static readonly char[] _StatementSearchCharacters = ['"', '\'', ';', '}', '{', '[', '('];

    /// <summary>
    /// Find and replacement pairs applied in order to lines containing '='. They give comparisons
    /// with true, false, null or a zero Count or Length one space on each side. The order matters:
    /// x ==null first becomes x  == null through the unspaced entry, and the following two-space
    /// entry then reduces it to x == null.
    /// </summary>
    private static readonly (string Find, string Replacement)[] _EqualitySpacingFixes =
    [
        ("==true", " == true"), ("  == true", " == true"), (" ==true", " == true"),
        ("!=true", " != true"), ("  != true", " != true"), (" !=true", " != true"),
        ("==false", " == false"), ("  == false", " == false"), (" ==false", " == false"),
        ("!=false", " != false"), ("  != false", " != false"), (" !=false", " != false"),
        ("==null", " == null"), ("  == null", " == null"), (" ==null", " == null"),
        ("!=null", " != null"), ("  != null", " != null"), (" !=null", " != null"),
        ("Count==0", "Count == 0"), ("Count ==0", "Count == 0"), ("Count== 0", "Count == 0"),
        ("Count!=0", "Count != 0"), ("Count !=0", "Count != 0"), ("Count!= 0", "Count != 0"),
        ("Length==0", "Length == 0"), ("Length ==0", "Length == 0"), ("Length== 0", "Length == 0"),
        ("Length!=0", "Length != 0"), ("Length !=0", "Length != 0"), ("Length!= 0", "Length != 0")
    ];

    /// <summary>
    /// Same idea for '&gt;' comparisons, applied only to lines containing '&gt;'. For example,
    /// Count&gt;0 and Count &gt;0 both become Count &gt; 0. Only Count and Length compared with
    /// zero are covered.
    /// </summary>
    private static readonly (string Find, string Replacement)[] _GreaterThanSpacingFixes =
    [
        ("Count>0", "Count > 0"), ("Count >0", "Count > 0"), ("Count> 0", "Count > 0"),
        ("Length>0", "Length > 0"), ("Length >0", "Length > 0"), ("Length> 0", "Length > 0")
    ];

    /// <summary>
    /// Splits the target language's reserved words into the two sets. For Visual Basic, words that
    /// are also contextual go to the conditionally escaped set and the rest are always escaped. For
    /// other targets, contextual words are left out entirely. It runs once, so the sets follow
    /// TargetLanguage as it stood when Cleaner was first used.
    /// </summary>
    static Cleaner()
    {
        if (TargetLanguage.IsVisualBasic)
        {
            foreach (var item in KeywordConverter.VisualBasicReservedWords)
            {
                if (!KeywordConverter.ContextualReservedWords.Contains(item))
                    _EscapedKeywords.Add(item);
                else
                    _ConditionallyEscapedKeywords.Add(item);
            }
        }
        else
        {
            foreach (var item in KeywordConverter.ReservedWords)
            {
                if (!KeywordConverter.ContextualReservedWords.Contains(item))
                    _EscapedKeywords.Add(item);
            }
        }
    }

    /// <summary>
    /// Has no body. Calling it touches the class, which runs the static constructor and fixes the
    /// keyword sets at that moment.
    /// </summary>
    internal static void Init()
    {
    }

    /// <summary>
    /// Walks the list and lets ConvertRawStringLiteral fold each raw string literal that opens on a
    /// line into that line. The bound is re-read on every pass because the callee can insert lines
    /// after the current index. Lines it consumes become "ignore" and are skipped here. Lines
    /// beginning with the source comment marker are left untouched. If the worker thread is
    /// aborted, the method returns at once and leaves the list partly converted.
    /// </summary>
    private static void ConvertRawStringLiterals(List<string> codeLines)
    {
        int index = -1;
        while (index < codeLines.Count - 1)
        {
            if (AppCore.ThreadWasAborted)
                return;

            index++;

            if (codeLines[index] == "ignore")
                continue;

            string line = codeLines[index];

            if (CodeText.StartsWithAt(line, 0, Comments.SourceMarker, true, true))
                continue;

            // The line is normalised and written back even when it holds no raw literal, so later
            // passes see normalised text.
            Formatting.NormalizeLine(ref line);
            ConvertRawStringLiteral(ref line, codeLines, index);
            codeLines[index] = line;
        }
    }

    /// <summary>
    /// Folds one raw string literal opening on this line into single-line marker form. The opening
    /// quote run becomes one quote plus VerbatimOpenTag. Each content line up to the closing quote
    /// run is appended, joined by VerbatimLineJoinTag, with quotes and backslashes replaced by tags
    /// and the closing line's indentation removed. The closing line contributes VerbatimCloseTag, a
    /// quote and whatever follows the delimiter. Consumed lines become "ignore". A literal that
    /// closes on its opening line is first split into three lines so the same multi-line path
    /// handles it.
    /// </summary>
    private static void ConvertRawStringLiteral(ref string line, List<string> codeLines, int index)
    {
        int rawStringIndex = CodeText.IndexOfCode(line, "\"\"\"", 0, true);
        if (rawStringIndex == -1)  // no raw string literal on this line
            return;

        // Counts the run of $ directly before the quotes; this count sets how many braces open an
        // interpolation hole. With two or more, the run is replaced by one $ and rawStringIndex
        // moves left by the removed count. For example, in x = $$ followed by quotes at index 6,
        // the line becomes x = $ with the quotes at 5. dollarSignCount keeps the original 2 for
        // the brace rules below.
        int dollarSignCount = 0;

        if (rawStringIndex > 0)
        {
            int startCount = -1;

            for (int i = rawStringIndex - 1; i > 0; i--)
            {
                if (line[i] == '$')
                {
                    dollarSignCount++;
                    startCount = i;
                }
                else
                {
                    if (dollarSignCount <= 1)
                        break;

                    line = TextUtil.ReplaceAt(line, startCount, dollarSignCount, "$");
                    rawStringIndex -= dollarSignCount - 1;
                    break;
                }
            }
        }

        // The delimiter grows by one quote for each extra quote after the first three. A literal
        // opened with four quotes must therefore be closed by four. stringLength ends just past
        // the whole opening run.
        int quoteCount = 3;
        int stringLength = rawStringIndex + "\"\"\"".Length;

        string quotesText;

        if (stringLength == line.Length)  // the line ends with the opening quotes
        {
            quotesText = "\"\"\"";
        }
        else
        {
            for (int i = stringLength; i < line.Length; i++)
            {
                if (line[i] != '"')
                    break;

                quoteCount++;
                stringLength++;
            }

            quotesText = CodeText.Repeat(quoteCount, "\"");

            // Text follows the opening run on the same line. This is only handled when a matching
            // run of quotes appears later on the line. In that case the content and the remainder
            // go onto two new lines after this one, so the code below treats them as a content
            // line and a closing line. Without a closing run here, the method returns and leaves
            // the line as it is.
            if (stringLength != line.Length)
            {
                int wasFound = TextUtil.IndexOf(line, quotesText, stringLength);
                if (wasFound > -1)
                {
                    if (wasFound + quotesText.Length < line.Length)
                    {
                        // more quotes in a row than the delimiter
                        for (int i = wasFound + quotesText.Length; i < line.Length; i++)
                        {
                            // The search slides the match right while the text one place further
                            // on still begins with the delimiter, so extra leading quotes become
                            // content. With a three-quote delimiter followed by four quotes,
                            // wasFound moves by one and one quote stays in the content.
                            if (line[i] != '"' || !TextUtil.StartsWith(line.Substring(wasFound + 1), quotesText))
                                break;
                            wasFound++;
                        }
                    }

                    // extraText is the content between the two runs. lastText is what followed the
                    // closing run, such as a semicolon; it ends up after the closing delimiter on
                    // the inserted line.
                    string extraText = line.Substring(stringLength, wasFound - stringLength);
                    string lastText = line.Substring(wasFound + quotesText.Length);
                    codeLines.Insert(index + 1, extraText);
                    codeLines.Insert(index + 2, quotesText + lastText);
                    line = line.Substring(0, stringLength);
                }
                else
                    return;
            }
        }

        // The first later line whose trimmed text starts with the delimiter is the closing line.
        // Its indentation is the amount removed from each content line, as the C# raw-string rule
        // requires. Text after the delimiter, for example ; or ).Trim();, is kept as lastSection.
        // If no closing line exists, nothing beyond the $ collapse is changed.
        int closingLineIndex = -1;
        int closingIndentLength = -1;
        string lastSection = "";

        for (int i = index + 1; i < codeLines.Count; i++)
        {
            string candidateLine = codeLines[i].TrimEnd();
            if (TextUtil.StartsWith(candidateLine.TrimStart(), quotesText))
            {
                closingLineIndex = i;
                closingIndentLength = CodeText.GetLeadingWhitespace(candidateLine).Length;
                lastSection = candidateLine.TrimStart().Substring(quotesText.Length);
                break;
            }
        }
        if (closingLineIndex == -1)
            return;

        // The whole opening run is replaced by one quote followed by VerbatimOpenTag. A single $
        // in front survives, so an interpolated raw literal turns into an ordinary interpolated
        // one.
        line = TextUtil.ReplaceAt(line, rawStringIndex, quoteCount, "\"" + VerbatimOpenTag);

        for (int i = index + 1; i < closingLineIndex; i++)
        {
            // Lines already consumed by an earlier pass are passed over.
            if (codeLines[i] == "ignore")
                continue;

            string content = codeLines[i].TrimEnd();
            // Each content line is consumed at once. From here on its text lives only in the
            // growing opening line or, when handed off, at the front of the next content line.
            codeLines[i] = "ignore";

            if (dollarSignCount > 0)  // interpolated: '{' or '{{' or '{{{' opens a hole
            {
                // With N dollar signs, a hole is delimited by exactly N braces. With $$, the text
                // {{x}} is a hole and a single { is literal content.
                var leftDelimiter = CodeText.Repeat(dollarSignCount, "{");
                var rightDelimiter = CodeText.Repeat(dollarSignCount, "}");

                bool handOffToNextLine = false;
                int startOfInterpolationIndex = -1;
                // A { counts as a hole opener when exactly N braces start there and no further {
                // follows them. The first N closing braces after it end the hole. Both delimiters
                // are swapped for temporary words so the brace doubling below does not touch them.
                while ((startOfInterpolationIndex = content.IndexOf('{', startOfInterpolationIndex + 1)) > -1)
                {
                    int afterDelimiterIndex = startOfInterpolationIndex + leftDelimiter.Length;
                    if (CodeText.StartsWithAt(content, startOfInterpolationIndex, leftDelimiter, false, true) && (afterDelimiterIndex >= content.Length || content[afterDelimiterIndex] != '{'))
                    {
                        int endOfInterpolationIndex = TextUtil.IndexOf(content, rightDelimiter, startOfInterpolationIndex + 1);
                        if (endOfInterpolationIndex > -1)
                        {
                            content = TextUtil.ReplaceAt(content, endOfInterpolationIndex, rightDelimiter.Length, "tempdelimclose");
                            content = TextUtil.ReplaceAt(content, startOfInterpolationIndex, leftDelimiter.Length, "tempdelimopen");
                        }
                        else if (i + 1 < closingLineIndex)
                        {
                            // The hole is not closed on this line. The text so far is put in front
                            // of the next content line, and this line is dropped; the joined line
                            // is processed on the next iteration, where the hole can close.
                            codeLines[i + 1] = content + codeLines[i + 1].TrimStart();
                            handOffToNextLine = true;
                        }
                    }
                }

                if (handOffToNextLine)
                    continue;

                // Literal braces are doubled because the result is read as an ordinary $ literal,
                // where one brace would open a hole. The temporary words then become single braces
                // for the real holes. With $$, the content a{b}{{c}} becomes a{{b}}{c}.
                content = content.Replace("{", "{{");
                content = content.Replace("}", "}}");
                content = content.Replace("tempdelimopen", "{");
                content = content.Replace("tempdelimclose", "}");
            }

            // Indentation up to the closing line's indent is removed. With a closing indent of 8,
            // a content line indented 12 keeps 4 spaces. A line indented less than the closing
            // line is simply left-trimmed, and empty lines stay empty.
            if (CodeText.GetLeadingWhitespace(content).Length >= closingIndentLength)
                content = content.Substring(closingIndentLength);
            else if (content.Length > 0)
                content = content.TrimStart();

            // Quotes and backslashes are hidden behind tags because all content now sits inside
            // one ordinary quoted literal, where a quote would end it and a backslash would start
            // an escape.
            content = content.Replace("\"", VerbatimDoubleQuoteTag);
            content = content.Replace("\\", VerbatimBackslashTag);

            // The join tag stands between content lines. It is not added before the first one,
            // which follows the open tag directly.
            if (!CodeText.EndsWithAt(line, line.Length - 1, VerbatimOpenTag, false, true))
                line += VerbatimLineJoinTag;
            line += content;
        }

        // The literal is closed with the close tag and a quote, and the text that followed the
        // closing delimiter is appended. The closing line itself is consumed.
        line += VerbatimCloseTag + "\"";
        line += lastSection;
        codeLines[closingLineIndex] = "ignore";
    }

    /// <summary>
    /// Same walk as ConvertRawStringLiterals, but for verbatim literals. It skips "ignore" and
    /// comment lines, normalises each line, and writes the result back.
    /// </summary>
    private static void ConvertVerbatimStrings(List<string> codeLines)
    {
        int index = -1;
        while (index < codeLines.Count - 1)
        {
            if (AppCore.ThreadWasAborted)
                return;

            index++;

            if (codeLines[index] == "ignore")
                continue;

            string line = codeLines[index];

            if (CodeText.StartsWithAt(line, 0, Comments.SourceMarker, true, true))
                continue;

            Formatting.NormalizeLine(ref line);
            // The prefix @$ is reordered to $@ first, so ConvertVerbatimString only looks for @
            // followed by a quote and checks for a $ just before it.
            line = CodeText.ReplaceText(line, "@$\"", "$@\"", true, true);
            ConvertVerbatimString(ref line, codeLines, index);
            codeLines[index] = line;
        }
    }

    /// <summary>
    /// Folds every verbatim literal starting on this line into marker form. The @ is removed and
    /// VerbatimOpenTag is put after the opening quote. The closing quote is then found, pulling
    /// following lines in with VerbatimLineJoinTag when the literal spans lines, and
    /// VerbatimCloseTag goes before it. Inside the literal, backslashes and doubled quotes are
    /// replaced by their tags. Scanning resumes after each literal's end, so several literals on
    /// one line are handled. Holes hidden while searching are restored in the finally block on
    /// every exit path.
    /// </summary>
    private static void ConvertVerbatimString(ref string line, List<string> codeLines, int index)
    {
        try
        {
            // The next line that may be joined. After a multi-line literal it moves past the
            // consumed lines, so a later literal on the joined line continues from there.
            int nextLineIndex = index + 1;
            // Starting at -2 makes the first search begin at position 0, because each search
            // starts at endIndex + 2.
            int endIndex = -2;
            int verbatimIndex;
            while (endIndex + 2 < line.Length && (verbatimIndex = CodeText.IndexOfSymbol(line, "@\"", endIndex + 2, true)) > -1)
            {
                if (AppCore.ThreadWasAborted)
                    return;

                // A $ directly before the @ marks an interpolated literal. After the reordering in
                // ConvertVerbatimStrings, this covers both prefix orders.
                bool isInterpolated = verbatimIndex > 0 && line[verbatimIndex - 1] == '$';
                // Removing @ moves the opening quote to verbatimIndex, so the tag is inserted one
                // position later, right after the quote. For example, @"a" at index 0 becomes a
                // quote, the open tag, a and the closing quote.
                line = line.Remove(verbatimIndex, 1);
                line = line.Insert(verbatimIndex + 1, VerbatimOpenTag);

                if (isInterpolated)
                    endIndex = GetInterpolatedStringEnd(ref line, verbatimIndex + 1);
                else if (verbatimIndex + 1 < line.Length)
                    endIndex = DeclarationInfo.GetVerbatimStringEnd(line, verbatimIndex + 1);
                else
                    endIndex = -1;

                // The literal does not close on this line, so following lines are appended one at
                // a time and marked "ignore" until an end is found. The join tag is left out when
                // an interpolated literal has a hole still open, because the next line then
                // continues the hole's expression rather than the string's text; that line is
                // appended trimmed.
                if (endIndex == -1)
                {
                    for (int lineIndex = nextLineIndex; lineIndex < codeLines.Count; lineIndex++)
                    {
                        bool hasOpenInterpolation = false;
                        if (isInterpolated)
                        {
                            int braceIndex = -1;
                            while ((braceIndex = line.IndexOf('{', braceIndex + 1)) > -1)
                            {
                                if (braceIndex + 1 < line.Length && line[braceIndex + 1] == '{')
                                    braceIndex++;
                                else if (StringInterpolationConverter.FindClosingBrace(line, braceIndex) == -1)
                                {
                                    hasOpenInterpolation = true;
                                    break;
                                }
                            }
                        }

                        // Each end search restarts at the old end of the line, plus the join tag's
                        // length when one was added, so text already checked is not scanned again.
                        int previousEndIndex = line.Length - 1;
                        if (hasOpenInterpolation)
                        {
                            line += codeLines[lineIndex].Trim();
                            endIndex = GetInterpolatedStringEnd(ref line, previousEndIndex);
                        }
                        else
                        {
                            line = line + VerbatimLineJoinTag + codeLines[lineIndex];
                            if (isInterpolated)
                                endIndex = GetInterpolatedStringEnd(ref line, previousEndIndex + VerbatimLineJoinTag.Length);
                            else
                                endIndex = DeclarationInfo.GetVerbatimStringEnd(line, previousEndIndex + VerbatimLineJoinTag.Length);
                        }

                        codeLines[lineIndex] = "ignore";

                        if (endIndex > -1)
                        {
                            nextLineIndex = lineIndex + 1;
                            break;
                        }
                    }
                }

                // No end was found, even after consuming the rest of the list. The line keeps its
                // open tag and the method stops.
                if (endIndex == -1)
                    return;

                // The close tag goes in front of the closing quote. Adding its length makes
                // endIndex point at that quote again.
                line = line.Insert(endIndex, VerbatimCloseTag);
                endIndex += VerbatimCloseTag.Length;

                // An empty literal between two + operators, as in a + "" + b, collapses to a
                // single +. endIndex moves left by the five characters removed.
                int concatenationIndex = -1;
                while ((concatenationIndex = CodeText.IndexOfCode(line, "+ \"\" +", concatenationIndex + 1, true)) > -1)
                {
                    line = TextUtil.ReplaceAt(line, concatenationIndex, "+ \"\" +".Length, "+");
                    endIndex -= "+ \"\" +".Length - "+".Length;
                }

                // Backslashes from the literal's start up to its end become VerbatimBackslashTag,
                // because in verbatim text they are plain characters. endIndex grows by the tag
                // length minus one per replacement, so it still marks the closing quote.
                int backslashIndex = verbatimIndex - 1;
                while (backslashIndex + 2 < line.Length && (backslashIndex = line.IndexOf('\\', backslashIndex + 2)) > -1)
                {
                    if (backslashIndex > endIndex)
                        break;

                    line = TextUtil.ReplaceAt(line, backslashIndex, 1, VerbatimBackslashTag);
                    endIndex += VerbatimBackslashTag.Length - 1;
                }

                // Each doubled quote inside the literal, which is the verbatim escape for one
                // quote, becomes VerbatimDoubleQuoteTag. A pair reaching the closing quote ends
                // the loop, so the closing quote and a following quote are never taken as a pair.
                int doubleQuoteIndex = verbatimIndex;
                while (doubleQuoteIndex + 2 < line.Length && (doubleQuoteIndex = TextUtil.IndexOf(line, "\"\"", doubleQuoteIndex + 2)) > -1)
                {
                    if (doubleQuoteIndex + 1 >= endIndex)
                        break;

                    line = TextUtil.ReplaceAt(line, doubleQuoteIndex, 2, VerbatimDoubleQuoteTag);
                    endIndex += VerbatimDoubleQuoteTag.Length - 2;
                }
            }
        }
        finally
        {
            // Runs however the method exits, including on abort or exception. Every placeholder is
            // replaced by its saved hole text, and the shared map and counter are reset for the
            // next line.
            foreach (string placeholder in _InterpolationPlaceholders.Keys)
            {
                line = line.Replace(placeholder, _InterpolationPlaceholders[placeholder]);
            }
            _InterpolationPlaceholderCounter = 0;
            _InterpolationPlaceholders.Clear();
        }
    }

    /// <summary>
    /// Finds the closing quote of an interpolated verbatim literal after startIndex and returns its
    /// index, or -1 when none is found. Doubled quotes are skipped as escapes. A quote that lies
    /// between the nearest preceding { and that brace's matching } is inside a hole. The hole is
    /// then cut out into _InterpolationPlaceholders and replaced in line by a token, and scanning
    /// continues after the token. Because line is edited through ref, positions after startIndex
    /// can shift for the caller.
    /// </summary>
    private static int GetInterpolatedStringEnd(ref string line, int startIndex)
    {
        int quoteIndex = startIndex;
        while ((quoteIndex = line.IndexOf('"', quoteIndex + 1)) > -1)
        {
            if (quoteIndex < line.Length - 1 && line[quoteIndex + 1] == '"')
            {
                quoteIndex++;
            }
            else
            {
                // Only the nearest { before the quote is examined. If another { precedes it, the
                // brace is an escaped literal brace rather than a hole, and the quote is accepted
                // as the end.
                int braceIndex = line.LastIndexOf('{', quoteIndex);
                if (braceIndex > startIndex)
                {
                    if (line[braceIndex - 1] == '{')
                        return quoteIndex;

                    int closingBraceIndex = Enclosures.GetClosingIndex(line, braceIndex);
                    // In $@"{d["k"]}", the quote before k has the hole's { before it and the
                    // hole's } after it. The text {d["k"]} is therefore replaced by a placeholder,
                    // and the scan then reaches the real closing quote.
                    if (closingBraceIndex > -1 && closingBraceIndex > quoteIndex)
                    {
                        // hide the interpolation hole so its quotes are not taken as the end of the string
                        _InterpolationPlaceholderCounter++;
                        string placeholder = _InterpolationPlaceholderTag + _InterpolationPlaceholderCounter.ToString() + _InterpolationPlaceholderTag;
                        int holeLength = 1 + closingBraceIndex - braceIndex;
                        _InterpolationPlaceholders.Add(placeholder, line.Substring(braceIndex, holeLength));
                        line = TextUtil.ReplaceAt(line, braceIndex, holeLength, placeholder);
                        // quoteIndex is set to the token's last character, so the next IndexOf
                        // starts right after the token.
                        quoteIndex = braceIndex + placeholder.Length - 1;
                    }
                    else
                        return quoteIndex;
                }
                else
                    return quoteIndex;
            }
        }
        return -1;
    }

    /// <summary>
    /// Converts a whole C# text into cleaned lines. User replacements and bypass markers are
    /// applied first. The text is then split, per-line replacements run, and the verbatim,
    /// raw-string and block-comment passes fold multi-line constructs. The main loop then rewrites
    /// each line and appends it to output, and lines inserted ahead of the cursor by helpers are
    /// processed in turn. codeLineCount receives the final list size minus empty and comment lines.
    /// Returns an empty string if the thread is aborted.
    /// </summary>
    public static string Clean(string code, out int codeLineCount, bool isSnippet, bool reserved, string fileName, bool skipKeywordEscaping = false)
    {
        // Start time, used only for the timing entry written when tracing is on.
        int startTicks = Environment.TickCount;
        codeLineCount = 0;
        Formatting.ResetSwitchResultName();
        UserReplacements.Prepare(ref code);
        ConversionBypass.InsertBypassMarkers(ref code);
        List<string> codeLines = CodeText.SplitLines(code);
        // Decided once from the whole text before any line changes, and passed to
        // CollectionConverter for every line.
        bool usesSystemCollections = TextUtil.IndexOf(code, "using System.Collections;") > -1;

        // Per-line user replacements run only on non-empty lines and only when the user has
        // defined replacements.
        if (UserSettings.Replacements.Count > 0)
        {
            for (int i = 0; i < codeLines.Count; i++)
            {
                if (codeLines[i].Length > 0)
                {
                    string replacedLine = codeLines[i];
                    if (UserReplacements.TryApply(ref replacedLine))
                        codeLines[i] = replacedLine;
                }
            }
        }

        // The folding passes run before the main loop so that each multi-line literal and comment
        // is on one line when per-line rewriting starts. Block comments are folded last, when the
        // multi-line literals are already on single lines.
        ConvertVerbatimStrings(codeLines);
        ConvertRawStringLiterals(codeLines);
        ConvertBlockComments(codeLines);

        var output = new StringBuilder(code.Length);
        int emptyLineCount = 0;
        int commentLineCount = 0;
        // Indentation of each open brace, pushed and popped by SplitStatementLine and also handed
        // to StatementSplitter.Split.
        var braceIndentStack = new Stack<string>();
        // While a statement continues on the next line, the partial text is held in pendingLine
        // and nothing is emitted. The next non-blank code line is appended to it after a space.
        // Comment lines met in between are dropped, and blank lines are passed over.
        bool pendingContinuation = false;
        string pendingLine = "";
        // Set when an enum declaration opens a block and cleared at a line that is only } or };.
        // SplitStatementLine treats commas and braces differently while it is set.
        bool insideEnum = false;
        // Number of following lines that StatementSplitter.Split marked as already split. While it
        // is positive, those lines skip interpolation conversion and the pre-processing block.
        int linesToSkipSplit = 0;
        // Becomes true at the first type, namespace or delegate declaration. If it stays false, a
        // non-snippet file is returned as commented top-level statements.
        bool hasTypeDeclarations = false;
        bool traceEnabled = ConversionDiagnostics.IsTraceModeGetter;
        int index = -1;

        while (index < codeLines.Count - 1)
        {
            if (AppCore.ThreadWasAborted)
                return "";

            // Each line starts with a fresh set of conversion notices, which are flushed to output
            // just before the line itself.
            ConversionCommentWriter.BeginLine();
            string trailingComment = "";
            try
            {
                index++;
                int currentIndex = index;
                // Zero-width spaces at the end of the line are removed before any comparison, so a
                // line that is only "ignore" plus such characters is still recognised.
                string line = codeLines[index].TrimEnd('\u200B');
                if (line == "ignore")
                    continue;

                // A doubled semicolon at the end is reduced to one, unless the last character is
                // inside a literal. For example, x();; becomes x();.
                if (TextUtil.EndsWith(line, ";;") && !CodeText.IsInsideLiteral(line, line.Length - 1))
                    line = line.Substring(0, line.Length - 1);

                if (traceEnabled)
                    ConversionDiagnostics.AddTrace(line, "CleanupPass", fileName, false);

                Formatting.NormalizeLine(ref line);

                bool skipSplit;
                if (linesToSkipSplit > 0)
                {
                    linesToSkipSplit--;
                    skipSplit = true;
                }
                else
                    skipSplit = false;

                // Tabs become the configured indentation. On comment lines only the tabs in the
                // leading whitespace are replaced, so tabs inside the comment text survive. Other
                // lines go through CodeText.ReplaceText.
                if (line.Length > 0)
                {
                    if (CodeText.StartsWithAt(line, 0, Comments.SourceMarker, true, true))
                    {
                        if (TextUtil.IndexOf(line, "\t") > -1)
                        {
                            int lineLength = line.Length;
                            // The span measures the leading whitespace without allocating; only
                            // that prefix has its tabs replaced.
                            ReadOnlySpan<char> trimmedSpan = MemoryExtensions.TrimStart(line.AsSpan());
                            int leadingLength = lineLength - trimmedSpan.Length;
                            line = line.Substring(0, leadingLength).Replace("\t", Formatting.Indentation) + line.Substring(leadingLength);
                        }
                    }
                    else
                        line = CodeText.ReplaceText(line, "\t", Formatting.Indentation, true, true);
                }

                if (CodeText.StartsWithAt(line, 0, Comments.SourceMarker, true, true))
                {
                    // Lines starting with exactly three slashes are documentation comments and
                    // keep their marker. For C++, a </summary> line is dropped when the next line
                    // is not a /// line, that is, when it closes the doc block.
                    if (CodeText.StartsWithAt(line, 0, "///", true, true) && !CodeText.StartsWithAt(line, 0, "////", true, true))
                    {
                        if (TargetLanguage.IsCPlusPlus && line.Trim().TrimStart('/').Trim() == "</summary>" && index + 1 < codeLines.Count && !CodeText.StartsWithAt(codeLines[index + 1], 0, "///", true, true))
                            continue;
                    }
                    else
                    {
                        // Ordinary comment lines count toward the comment total that is subtracted
                        // from codeLineCount, and their marker is swapped for the target's.
                        commentLineCount++;
                        if (Comments.SourceMarker != Comments.TargetMarker)
                            line = CodeText.ReplaceText(line, Comments.SourceMarker, Comments.TargetMarker, false, true);

                        // For C++, a comment whose text begins with # gets one more slash in front
                        // of the marker.
                        if (TargetLanguage.IsCPlusPlus && CodeText.StartsWithAt(line, 0, Comments.TargetMarker + "#", true, true))
                            line = CodeText.GetLeadingWhitespace(line) + "/" + line.TrimStart();
                    }

                    // A comment met while a statement is pending is dropped, so the continuation
                    // can join the next code line directly.
                    if (pendingContinuation)
                        continue;
                }
                else if (CodeText.StartsWithAt(line, 0, '#', true))
                {
                    // Preprocessor lines have their trailing comment set aside first. Region and
                    // conditional directives may then be consumed entirely by DirectiveHandler.
                    // Any other directive goes through SyntaxUpgrader.ConvertDirective, and one
                    // that becomes empty text is dropped.
                    Comments.ExtractTrailingComment(ref line, out trailingComment);
                    DirectiveHandler.HandleRegion(line, codeLines, index, out bool handled);
                    if (handled)
                        continue;

                    DirectiveHandler.HandleConditional(line, codeLines, index, out handled);
                    if (handled)
                        continue;

                    SyntaxUpgrader.ConvertDirective(ref line);
                    if (line.Length == 0)
                        continue;
                }
                else
                {
                    // CurrentLine is updated as conversion proceeds. It is what the catch block
                    // emits if a later step throws.
                    LineState.CurrentLine = line;
                    LineState.OriginalLine = line;

                    // attributes on type parameters are dropped
                    int typeParameterAttributeIndex = -1;
                    while ((typeParameterAttributeIndex = CodeText.IndexOfCode(line, "<[", typeParameterAttributeIndex + 1, true)) > -1)
                    {
                        // A match counts only when <[ has a closing >. The square-bracket section
                        // and one space after it are removed, so class C<[A] T> becomes class
                        // C<T>.
                        if (Enclosures.GetClosingAngleIndex(line, typeParameterAttributeIndex) > -1)
                        {
                            int attributeOpenIndex = typeParameterAttributeIndex + 1;
                            int attributeCloseIndex = Enclosures.GetClosingIndex(line, attributeOpenIndex);
                            if (attributeCloseIndex > -1)
                            {
                                if (line[attributeCloseIndex + 1] == ' ')
                                    line = line.Remove(attributeCloseIndex + 1, 1);
                                line = line.Remove(attributeOpenIndex, 1 + attributeCloseIndex - attributeOpenIndex);
                                ConversionCommentWriter.Add(ConversionComments.AttributeOnTypeParameter);
                            }
                        }
                    }

                    if (!skipSplit)
                        StringInterpolationConverter.ConvertInterpolatedStrings(ref line, codeLines, index);

                    // The trailing comment is removed after interpolated strings are converted,
                    // and it is appended again after the finished line.
                    Comments.ExtractTrailingComment(ref line, out trailingComment);

                    bool appendAsIs = false;
                    if (!skipSplit)
                    {
                        line = CodeText.ReplaceText(line, "'\\e'", "'\\u001b'", true, true);

                        if (pendingContinuation)
                        {
                            // A blank line does not end a pending continuation; the join waits for
                            // real code.
                            if (string.IsNullOrWhiteSpace(line))
                                continue;

                            line = pendingLine + " " + line.Trim();
                            pendingContinuation = false;
                            pendingLine = "";
                        }

                        // A lone brace followed by a stray semicolon becomes a plain brace.
                        if (line.Trim() == "{;")
                            line = CodeText.GetLeadingWhitespace(line) + "{";

                        // Spacing and modifier order are normalised before the rest of the line is
                        // analysed. } ; becomes };, internal protected becomes protected internal,
                        // and protected private becomes private protected. ReorderModifiers then
                        // moves access modifiers to the front, and spaces are collapsed.
                        line = CodeText.ReplaceRepeated(line, "} ;", "};", true, true);
                        line = CodeText.ReplaceWord(line, CSharpKeywords.Internal + " " + CSharpKeywords.Protected, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, false, true);
                        line = CodeText.ReplaceWord(line, CSharpKeywords.Protected + " " + CSharpKeywords.Private, CSharpKeywords.Private + " " + CSharpKeywords.Protected, false, true);
                        ReorderModifiers(ref line);
                        CodeText.CollapseSpaces(ref line);
                        line = CodeText.ReplaceWord(line, CSharpKeywords.NewOperator + " [", CSharpKeywords.NewOperator + "[", false, true);
                        LineAnalyzer.PrepareLine(ref line);

                        // For snippets, a line that LineAnalyzer.TryConvertWholeLine converts is
                        // emitted as it is, with no further steps.
                        if (isSnippet && LineAnalyzer.TryConvertWholeLine(ref line))
                            appendAsIs = true;
                        else
                            LineState.CurrentLine = line;
                    }

                    if (!appendAsIs)
                    {
                        if (string.IsNullOrWhiteSpace(line))
                        {
                            emptyLineCount++;
                        }
                        else if (line.Trim().Trim('\0').Length == 0)
                        {
                            line = "";
                            emptyLineCount++;
                        }
                        else
                        {
                            // An event initialised with an empty anonymous method loses its
                            // initializer. For example, public event EventHandler E = delegate {
                            // }; becomes public event EventHandler E;. The whitespace-free
                            // comparison accepts any spacing inside the initializer.
                            if (DeclarationInfo.IsEventDeclaration(line) && TextUtil.EndsWith(TextUtil.RemoveWhitespace(line), "=delegate{};"))
                            {
                                int equalsIndex = line.LastIndexOf('=');
                                line = line.Substring(0, equalsIndex).TrimEnd() + ";";
                            }

                            // Lookahead for the attribute merge and for SplitStatementLine: the
                            // next code line, trimmed and without its trailing comment, or empty
                            // when there is none.
                            string nextLine = "";
                            int nextLineIndex = LineAnalyzer.GetNextCodeLineIndex(codeLines, index + 1, true);
                            if (nextLineIndex > -1)
                            {
                                nextLine = codeLines[nextLineIndex].Trim();
                                Comments.ExtractTrailingComment(ref nextLine, out _);
                            }

                            // an attribute line separated from its target is moved onto the target line
                            if (CodeText.StartsWithAt(line, 0, '[', true) && CodeText.EndsWithAt(line, line.Length - 1, ']', true))
                            {
                                // Only when blank or comment lines separate the attribute from its
                                // target is it put in front of the first following code line; this
                                // line then emits nothing. An attribute directly followed by code
                                // stays where it is, and so do assembly and module attributes.
                                string compactAttribute = TextUtil.RemoveWhitespace(line.TrimStart());
                                if (!TextUtil.StartsWith(compactAttribute, "[assembly") && !TextUtil.StartsWith(compactAttribute, "[module"))
                                {
                                    bool merged = false;
                                    bool skippedLines = false;
                                    for (int followingIndex = index + 1; followingIndex < codeLines.Count; followingIndex++)
                                    {
                                        string followingLine = codeLines[followingIndex].Trim();
                                        if (followingLine.Length == 0 || TextUtil.StartsWith(followingLine, Comments.SourceMarker))
                                        {
                                            skippedLines = true;
                                        }
                                        else
                                        {
                                            if (!skippedLines)
                                                break;

                                            codeLines[followingIndex] = CodeText.GetLeadingWhitespace(codeLines[followingIndex]) + line.Trim() + " " + followingLine;
                                            merged = true;
                                            break;
                                        }
                                    }
                                    if (merged)
                                        continue;
                                }
                            }

                            // anonymous methods become lambdas
                            int delegateIndex = -1;
                            while ((delegateIndex = CodeText.IndexOfWord(line, "delegate", delegateIndex + 1, true)) > -1)
                            {
                                if (AppCore.ThreadWasAborted)
                                    return "";

                                // delegate (int x) { becomes (int x) => { and delegate { becomes
                                // () => {. A delegate keyword at the end of the line becomes () =>
                                // only when the next code line starts with {.
                                int afterDelegateIndex = delegateIndex + "delegate".Length;
                                if (afterDelegateIndex < line.Length)
                                {
                                    char charAfterDelegate = CodeText.NextChar(line, afterDelegateIndex);
                                    if (charAfterDelegate == '(')
                                    {
                                        int parameterOpenIndex = line.IndexOf('(', afterDelegateIndex);
                                        int parameterCloseIndex = Enclosures.GetClosingIndex(line, parameterOpenIndex);
                                        if (parameterCloseIndex > -1)
                                        {
                                            line = line.Insert(parameterCloseIndex + 1, " =>");
                                            line = line.Remove(delegateIndex, "delegate".Length);
                                        }
                                    }
                                    else if (charAfterDelegate == '{')
                                        line = TextUtil.ReplaceAt(line, delegateIndex, "delegate".Length, "() =>");
                                }
                                else
                                {
                                    int bodyLineIndex = LineAnalyzer.GetNextCodeLineIndex(codeLines, index + 1, true);
                                    if (bodyLineIndex > -1 && CodeText.StartsWithAt(codeLines[bodyLineIndex], 0, '{', true))
                                        line = TextUtil.ReplaceAt(line, delegateIndex, "delegate".Length, "() =>");
                                }
                            }

                            // SplitStatementLine decides whether the line holds several statements
                            // (splitIndex) or continues on the next line. It may also rewrite this
                            // line and nextLine's entry in codeLines while inside an enum.
                            SplitStatementLine(ref line, nextLine, codeLines, ref nextLineIndex, braceIndentStack, insideEnum, out bool continuesOnNextLine, out int splitIndex, out _);

                            // A statement that would continue past the last line cannot be
                            // completed, so it is commented out with an invalid-syntax notice.
                            if (continuesOnNextLine && index == codeLines.Count - 1)
                            {
                                ConversionCommentWriter.Add(ConversionComments.InvalidSyntax);
                                line = Comments.CommentOutStatement(line);
                                continuesOnNextLine = false;
                            }

                            if (splitIndex > -1)
                            {
                                // With a split position, StatementSplitter.Split handles the rest
                                // of the line. It gets the list, the cursor, the brace stack and
                                // the trailing comment, and it sets linesToSkipSplit for what it
                                // produces.
                                StatementSplitter.Split(ref line, splitIndex, codeLines, index, ref linesToSkipSplit, ref trailingComment, braceIndentStack);
                            }
                            else if (codeLines.Count > index + 1 && nextLine.Length > 0)
                            {
                                // A continued statement is held back rather than emitted. If lines
                                // separate it from the next code line and the first of them is an
                                // #if, #elif, #else or #endif, the join would cross a directive. A
                                // whole-line attribute is then emitted normally, and inside an
                                // enum the join still happens. Otherwise the file is reported
                                // unconvertible and Clean returns CreateUnconvertedResult at once.
                                if (continuesOnNextLine)
                                {
                                    bool isAttributeLine = false;
                                    if (nextLineIndex > index + 1)
                                    {
                                        int directiveLineIndex = LineAnalyzer.GetNextNonEmptyLineIndex(codeLines, index + 1);
                                        string directiveLine = TextUtil.RemoveWhitespace(codeLines[directiveLineIndex]);
                                        if (directiveLine.StartsWith('#'))
                                        {
                                            if (TextUtil.StartsWith(directiveLine, "#if") || TextUtil.StartsWith(directiveLine, "#elif") || TextUtil.StartsWith(directiveLine, "#else") || TextUtil.StartsWith(directiveLine, "#endif"))
                                            {
                                                if (CodeText.StartsWithAt(line, 0, '[', true))
                                                {
                                                    int bracketIndex = line.IndexOf('[');
                                                    if (Enclosures.GetClosingIndex(line, bracketIndex) == line.Length - 1)
                                                        isAttributeLine = true;
                                                }

                                                if (!isAttributeLine && !insideEnum)
                                                {
                                                    AppCore.ReportUnconvertibleLine(line, fileName, index);
                                                    return Formatting.CreateUnconvertedResult(line, fileName);
                                                }
                                            }
                                        }
                                    }

                                    if (!isAttributeLine)
                                    {
                                        pendingContinuation = true;
                                        pendingLine = line;
                                        // Notices gathered for this line are written now, ahead of
                                        // the joined line that will eventually be emitted.
                                        ConversionCommentWriter.Flush(output);
                                        continue;
                                    }
                                }
                                else
                                {
                                    pendingContinuation = false;
                                    pendingLine = "";
                                }
                            }

                            // Declaration patterns and target-typed new are converted before the
                            // switch and member rewrites below inspect the line.
                            LineAnalyzer.ConvertDeclarationPatterns(ref line);
                            LineAnalyzer.ConvertTargetTypedNew(ref line);

                            // When the line ends a switch expression header,
                            // ConvertSwitchExpression either expands it into statements inserted
                            // after this line, or comments the line and block out. In both cases
                            // the remaining steps are skipped. The line is emitted only if it
                            // became a comment; otherwise its replacement arrives among the
                            // inserted lines. A false result lets the line continue here.
                            if (ConvertSwitchExpression(ref line, codeLines, ref index))
                            {
                                if (!CodeText.StartsWithAt(line, 0, Comments.TargetMarker, true, true))
                                    continue;
                            }
                            else
                            {
                                if (insideEnum)
                                {
                                    if (line.Trim() == "}" || line.Trim() == "};")
                                        insideEnum = false;
                                }
                                else if (DeclarationInfo.IsEnumDeclaration(line) && BlockFinder.OpensBlock(line, codeLines, index))
                                    insideEnum = true;

                                ConvertExpressionBodiedMember(ref line, codeLines, index);

                                // For targets other than Java and C++, a :this(...) or :base(...)
                                // initializer is cut from the constructor header and becomes the
                                // first statement of the body.
                                if (!TargetLanguage.IsJava && !TargetLanguage.IsCPlusPlus && ExtractConstructorInitializer(ref line, out string initializer))
                                    MoveConstructorInitializerIntoBody(line, initializer, codeLines, index);

                                LineState.CurrentLine = line;

                                // attribute targets like [property: ...] are dropped
                                int attributeTargetIndex = -1;
                                while ((attributeTargetIndex = CodeText.IndexOfCode(line, '[', attributeTargetIndex + 1)) > -1)
                                {
                                    if (AppCore.ThreadWasAborted)
                                        return "";

                                    if (attributeTargetIndex + 1 == line.Length)
                                        break;

                                    string afterBracket = line.Substring(attributeTargetIndex + 1).TrimStart();
                                    // [property: Json] becomes [Json]: the text from after the
                                    // bracket through the colon is removed.
                                    if (TextUtil.StartsWith(afterBracket, "property:") || TextUtil.StartsWith(afterBracket, "method:") || TextUtil.StartsWith(afterBracket, "type:") || TextUtil.StartsWith(afterBracket, "field:") || TextUtil.StartsWith(afterBracket, "event:"))
                                    {
                                        int targetColonIndex = line.IndexOf(':', attributeTargetIndex + 1);
                                        line = line.Substring(0, attributeTargetIndex + 1) + line.Substring(targetColonIndex + 1).TrimStart();
                                    }
                                }

                                // The remaining rewrites apply only to lines that are not a lone
                                // brace.
                                if (line.Trim() != "{" && line.Trim() != "}")
                                {
                                    // Only the first compound unsigned shift on the line is
                                    // expanded. a >>>= b becomes a = a >>> b, with both operands
                                    // taken from the text around the operator.
                                    int unsignedShiftIndex = CodeText.IndexOfCode(line, ">>>=", 0, true);
                                    if (unsignedShiftIndex > -1)
                                    {
                                        string leftOperand = LineAnalyzer.GetOperandBefore(line, unsignedShiftIndex, OperandBoundary.None).Trim();
                                        string rightOperand = LineAnalyzer.GetOperandAfter(line, unsignedShiftIndex + ">>>=".Length - 1, OperandBoundary.None).Trim();
                                        int leftOperandIndex = TextUtil.LastIndexOf(line, leftOperand, unsignedShiftIndex);
                                        int rightOperandEnd = TextUtil.IndexOf(line, rightOperand, unsignedShiftIndex) + rightOperand.Length;
                                        line = TextUtil.ReplaceAt(line, leftOperandIndex, rightOperandEnd - leftOperandIndex, leftOperand + " = " + leftOperand + " >>> " + rightOperand);
                                    }

                                    ConvertIndexInitializers(ref line);

                                    // The readonly modifier on a get or set accessor is removed,
                                    // leaving a plain get or set.
                                    int readonlyGetIndex = CodeText.IndexOfWord(line, "readonly get", 0, true);
                                    if (readonlyGetIndex > -1)
                                        line = line.Remove(readonlyGetIndex, "readonly ".Length);

                                    int readonlySetIndex = CodeText.IndexOfWord(line, "readonly set", 0, true);
                                    if (readonlySetIndex > -1)
                                        line = line.Remove(readonlySetIndex, "readonly ".Length);

                                    if (!skipKeywordEscaping)
                                        EscapeKeywordIdentifiers(ref line);

                                    PatternConverter.Convert(ref line);

                                    // Pattern checks against null become comparisons. For Visual
                                    // Basic, Java and Python the not is matched in its @-prefixed
                                    // form.
                                    line = CodeText.ReplaceWord(line, "is null", "== null", true, true);
                                    if (TargetLanguage.IsVisualBasic || TargetLanguage.IsJava || TargetLanguage.IsPython)
                                        line = CodeText.ReplaceWord(line, "is @not null", "!= null", true, true);
                                    else
                                        line = CodeText.ReplaceWord(line, "is not null", "!= null", true, true);

                                    // An init accessor becomes set, either as init; or as an init
                                    // line that opens a block.
                                    if (line.TrimStart() == "init;")
                                        line = CodeText.GetLeadingWhitespace(line) + "set;";
                                    else if (line.TrimStart() == "init" && BlockFinder.OpensBlock(line, codeLines, index))
                                        line = CodeText.GetLeadingWhitespace(line) + "set";

                                    // throw new() without a type gets an explicit
                                    // System.Exception.
                                    line = CodeText.ReplaceWord(line, "throw new()", "throw new System.Exception()", true, true);

                                    // static lambdas lose the static modifier
                                    if (TargetLanguage.IsCPlusPlus || TargetLanguage.IsVisualBasic || TargetLanguage.IsPython)
                                    {
                                        // static is removed when a parenthesised parameter list
                                        // followed by => comes after it, or a single word followed
                                        // by =>. For example, static (a, b) => a + b becomes (a,
                                        // b) => a + b. A following space is removed too.
                                        int staticIndex = -1;
                                        while ((staticIndex = CodeText.IndexOfWord(line, CSharpKeywords.Static, staticIndex + 1, true)) > -1)
                                        {
                                            bool isStaticLambda = false;
                                            int afterStaticIndex = staticIndex + CSharpKeywords.Static.Length;
                                            if (CodeText.NextChar(line, afterStaticIndex) == '(')
                                            {
                                                int lambdaOpenIndex = line.IndexOf('(', afterStaticIndex);
                                                int lambdaCloseIndex = Enclosures.GetClosingIndex(line, lambdaOpenIndex);
                                                if (lambdaCloseIndex > -1 && lambdaCloseIndex < line.Length - 1 && TextUtil.StartsWith(line.Substring(lambdaCloseIndex + 1).TrimStart(), "=>"))
                                                    isStaticLambda = true;
                                            }
                                            else
                                            {
                                                string parameterName = Identifiers.GetNextWord(line, afterStaticIndex);
                                                if (parameterName.Length > 0)
                                                {
                                                    int parameterEnd = TextUtil.IndexOf(line, parameterName, afterStaticIndex) + parameterName.Length;
                                                    if (parameterEnd < line.Length - 1 && CodeText.StartsWithAt(line, parameterEnd, "=>", true, true))
                                                        isStaticLambda = true;
                                                }
                                            }

                                            if (isStaticLambda)
                                            {
                                                line = line.Remove(staticIndex, CSharpKeywords.Static.Length);
                                                if (line[staticIndex] == ' ')
                                                    line = line.Remove(staticIndex, 1);
                                            }
                                        }
                                    }

                                    // Local functions are handled by
                                    // StatementSplitter.ConvertLocalFunction. It may move the
                                    // cursor copy currentIndex, which is passed on to the
                                    // null-conditional rewrite below.
                                    StatementSplitter.ConvertLocalFunction(ref line, codeLines, ref currentIndex);

                                    // The character checks are quick filters; the replacement
                                    // tables run only on lines that contain the operator character
                                    // at all.
                                    if (line.IndexOf('=') > -1)
                                    {
                                        foreach (var spacingFix in _EqualitySpacingFixes)
                                            line = CodeText.ReplaceText(line, spacingFix.Find, spacingFix.Replacement, true, true);
                                    }
                                    if (line.IndexOf('>') > -1)
                                    {
                                        foreach (var spacingFix in _GreaterThanSpacingFixes)
                                            line = CodeText.ReplaceText(line, spacingFix.Find, spacingFix.Replacement, true, true);
                                    }

                                    if (CodeText.StartsWithAt(line, 0, CSharpKeywords.Namespace, true, true) && line.EndsWith(';'))
                                    {
                                        // file-scoped namespace becomes a block
                                        line = line.TrimEnd(';', ' ');
                                        // The semicolon is dropped and every later non-empty line
                                        // is indented one level, except "ignore" lines and lines
                                        // starting with #. A } is appended at the end of the list
                                        // and a { is inserted right after this line, so the rest
                                        // of the file becomes the namespace block.
                                        for (int followingIndex = index + 1; followingIndex < codeLines.Count; followingIndex++)
                                        {
                                            if (!codeLines[followingIndex].StartsWith('#'))
                                            {
                                                ReadOnlySpan<char> trimmedFollowing = codeLines[followingIndex].AsSpan().TrimEnd();
                                                if (trimmedFollowing.Length > 0 && codeLines[followingIndex] != "ignore")
                                                    codeLines[followingIndex] = Formatting.Indentation + codeLines[followingIndex];
                                            }
                                        }
                                        codeLines.Insert(codeLines.Count, "}");
                                        codeLines.Insert(index + 1, "{");
                                    }
                                    else if (CodeText.StartsWithAt(line, 0, "global using ", true, true) && line.EndsWith(';'))
                                    {
                                        // When the session collects global usings, the name,
                                        // static flag and alias are recorded in GlobalUsings and
                                        // the line is dropped. Otherwise the word global is
                                        // removed and an ordinary using remains.
                                        string usingLine = line.TrimStart().Substring("global ".Length);
                                        if (ConverterSession.Current.CollectGlobalUsings)
                                        {
                                            string usingName = Identifiers.GetPreviousWord(line.TrimEnd(';', ' '), -1);
                                            bool isStaticUsing = CodeText.IndexOfWord(line, CSharpKeywords.Static, 0, true) > -1;
                                            int aliasEqualsIndex = line.IndexOf('=');
                                            string alias;
                                            if (aliasEqualsIndex > -1)
                                                alias = Identifiers.GetPreviousWord(line, aliasEqualsIndex - 1);
                                            else
                                                alias = "";
                                            GlobalUsings.Add(usingName, isStaticUsing, alias);
                                            continue;
                                        }
                                        line = usingLine;
                                    }

                                    // UTF-8 string literals
                                    int utf8SuffixIndex = -1;
                                    // A u8 suffix right after a closing quote turns the literal
                                    // into bytes. var b = "hi"u8; becomes
                                    // System.ReadOnlySpan<byte> b =
                                    // System.Text.Encoding.UTF8.GetBytes("hi");. For Python the
                                    // literal gets .encode("utf8") instead. var is replaced only
                                    // when the literal directly follows = in a line starting with
                                    // var.
                                    while ((utf8SuffixIndex = CodeText.IndexOfCode(line, "u8", utf8SuffixIndex + 1, true)) > -1)
                                    {
                                        if (utf8SuffixIndex == 0)
                                            break;

                                        char charBeforeSuffix = CodeText.PreviousChar(line, utf8SuffixIndex - 1);
                                        if (charBeforeSuffix == '"')
                                        {
                                            int closingQuoteIndex = line.LastIndexOf(charBeforeSuffix, utf8SuffixIndex - 1);
                                            int openingQuoteIndex = CodeText.GetStringLiteralStart(line, closingQuoteIndex);
                                            if (openingQuoteIndex > -1)
                                            {
                                                int afterSuffixIndex = utf8SuffixIndex + "u8".Length;
                                                string literal = line.Substring(openingQuoteIndex, 1 + closingQuoteIndex - openingQuoteIndex);
                                                if (TargetLanguage.IsPython)
                                                    line = TextUtil.ReplaceAt(line, openingQuoteIndex, afterSuffixIndex - openingQuoteIndex, literal + ".encode(\"utf8\")");
                                                else
                                                    line = TextUtil.ReplaceAt(line, openingQuoteIndex, afterSuffixIndex - openingQuoteIndex, "System.Text.Encoding.UTF8.GetBytes(" + literal + ")");

                                                if (openingQuoteIndex > 0 && CodeText.PreviousChar(line, openingQuoteIndex - 1) == '=' && TextUtil.StartsWith(line.TrimStart(), "var "))
                                                {
                                                    int varIndex = TextUtil.IndexOf(line, "var ");
                                                    line = TextUtil.ReplaceAt(line, varIndex, "var".Length, "System.ReadOnlySpan<byte>");
                                                }
                                            }
                                        }
                                    }

                                    // Tuple types and literals, collection expressions and ranges
                                    // are converted next, and spaces collapsed again after these
                                    // edits.
                                    TupleConverter.ConvertTupleTypes(ref line);
                                    TupleConverter.ConvertTupleLiterals(ref line);
                                    CollectionConverter.Convert(ref line, usesSystemCollections);
                                    SyntaxUpgrader.ConvertRanges(ref line);
                                    CodeText.CollapseSpaces(ref line);

                                    // global:: qualification is normalised and replaced by a
                                    // scope-prefix word. Names under the System and Microsoft root
                                    // namespaces lose the qualifier entirely, so
                                    // global::System.Int32 becomes System.Int32.
                                    line = CodeText.ReplaceWord(line, "global ::", "global::", true, true);
                                    line = CodeText.ReplaceWord(line, "global::", "TangibleGlobalScope.", true, true);
                                    line = CodeText.ReplaceWord(line, "TangibleGlobalScope.System", "System", true, true);
                                    line = CodeText.ReplaceWord(line, "TangibleGlobalScope.Microsoft", "Microsoft", true, true);

                                    // An operator declared as checked loses that modifier and gets
                                    // a notice. A symbol written right after the operator keyword
                                    // is then separated by a space.
                                    if (TextUtil.IndexOf(line, CSharpKeywords.Operator) > -1)
                                    {
                                        if (CodeText.IndexOfWord(line, CSharpKeywords.Operator + " checked", 0, true) > -1)
                                        {
                                            ConversionCommentWriter.Add(ConversionComments.CheckedOperator);
                                            line = CodeText.ReplaceWord(line, CSharpKeywords.Operator + " checked", CSharpKeywords.Operator, false, true);
                                        }
                                        foreach (string operatorSymbol in _OperatorSymbols)
                                        {
                                            line = CodeText.ReplaceText(line, CSharpKeywords.Operator + operatorSymbol, CSharpKeywords.Operator + " " + operatorSymbol, false, true);
                                        }
                                    }

                                    // The file modifier on a type declaration is removed and a
                                    // notice is added.
                                    if (CodeText.IndexOfWord(line, "file class ", 0, true) > -1 || CodeText.IndexOfWord(line, "file struct ", 0, true) > -1 || CodeText.IndexOfWord(line, "file enum ", 0, true) > -1 || CodeText.IndexOfWord(line, "file interface ", 0, true) > -1 || CodeText.IndexOfWord(line, "file delegate ", 0, true) > -1)
                                    {
                                        line = CodeText.ReplaceWord(line, "file class ", "class ", false, true);
                                        line = CodeText.ReplaceWord(line, "file struct ", "struct ", false, true);
                                        line = CodeText.ReplaceWord(line, "file enum ", "enum ", false, true);
                                        line = CodeText.ReplaceWord(line, "file interface ", "interface ", false, true);
                                        line = CodeText.ReplaceWord(line, "file delegate ", "delegate ", false, true);
                                        ConversionCommentWriter.Add(ConversionComments.FileModifierOnType);
                                    }

                                    // Nullable< is qualified as System.Nullable< first, so
                                    // ConvertNullableTypes can produce the same spelling for T?.
                                    line = CodeText.ReplaceWord(line, "Nullable<", "System.Nullable<", true, true);
                                    ConvertNullableTypes(ref line);

                                    // If the null-conditional rewrite inserted replacement lines,
                                    // the current line is not emitted; the inserted lines are
                                    // processed on the following iterations.
                                    ConvertNullConditionalOperators(ref line, codeLines, ref currentIndex, out bool insertedLines);
                                    if (insertedLines)
                                        continue;

                                    // null-forgiving operators are dropped
                                    int exclamationIndex = -1;
                                    while ((exclamationIndex = CodeText.IndexOfCode(line, '!', exclamationIndex + 1)) > -1)
                                    {
                                        if (exclamationIndex + 1 < line.Length)
                                        {
                                            char charAfterExclamation = line[exclamationIndex + 1];
                                            // A ! counts as null-forgiving only when followed by .
                                            // ; , ) ] or }. For example, name!.Length becomes
                                            // name.Length. A prefix ! as in !flag and the operator
                                            // != are followed by other characters and stay.
                                            if (charAfterExclamation == '.' || charAfterExclamation == ';' || charAfterExclamation == ',' || charAfterExclamation == ')' || charAfterExclamation == ']' || charAfterExclamation == '}')
                                            {
                                                line = line.Remove(exclamationIndex, 1);
                                                ConversionCommentWriter.Add(ConversionComments.NullForgivingOperator);
                                            }
                                        }
                                    }

                                    // Only the first ??= on the line is expanded, and only when
                                    // Identifiers.IsIdentifier accepts its target. x ??= y becomes
                                    // x = x ?? y.
                                    int coalesceAssignmentIndex = CodeText.IndexOfCode(line, "??=", 0, true);
                                    if (coalesceAssignmentIndex > -1)
                                    {
                                        string assignedName = LineAnalyzer.GetOperandBefore(line, coalesceAssignmentIndex, OperandBoundary.Equality).Trim();
                                        if (assignedName.Length > 0 && Identifiers.IsIdentifier(assignedName))
                                        {
                                            int afterOperatorIndex = coalesceAssignmentIndex + "??=".Length;
                                            int assignedNameIndex = TextUtil.LastIndexOf(line, assignedName, coalesceAssignmentIndex - 1);
                                            line = TextUtil.ReplaceAt(line, assignedNameIndex, afterOperatorIndex - assignedNameIndex, assignedName + " = " + assignedName + " ??");
                                        }
                                    }

                                    SyntaxUpgrader.ConvertIndexes(ref line);

                                    // A space before the final semicolon is removed, unless the
                                    // line is only a semicolon.
                                    if (TextUtil.EndsWith(line, " ;") && line.Trim() != ";")
                                        line = line.Substring(0, line.Length - 2) + ";";

                                    ConvertNullableConstructors(ref line);

                                    if (!isSnippet)
                                    {
                                        // Any type, namespace (block or file-scoped) or delegate
                                        // declaration marks the file as having declarations. A
                                        // declaration header whose { is on a later line still
                                        // counts, through BlockFinder.OpensBlock.
                                        bool opensBlock = line.EndsWith('{') || BlockFinder.OpensBlock(line, codeLines, index);
                                        if (DeclarationInfo.IsTypeDeclaration(line, opensBlock))
                                        {
                                            hasTypeDeclarations = true;
                                        }
                                        else if (opensBlock)
                                        {
                                            if (TextUtil.StartsWith(line, CSharpKeywords.Namespace + " "))
                                                hasTypeDeclarations = true;
                                            else if (DeclarationInfo.IsClassDeclaration(line))
                                                hasTypeDeclarations = true;
                                            else if (DeclarationInfo.IsStructDeclaration(line))
                                                hasTypeDeclarations = true;
                                            else if (DeclarationInfo.IsRecordDeclaration(line))
                                                hasTypeDeclarations = true;
                                            else if (DeclarationInfo.IsEnumDeclaration(line))
                                                hasTypeDeclarations = true;
                                        }
                                        else if (DeclarationInfo.IsDelegateDeclaration(line))
                                        {
                                            hasTypeDeclarations = true;
                                        }
                                        else if (CodeText.StartsWithAt(line, 0, CSharpKeywords.Namespace, true, true) && line.EndsWith(';'))
                                        {
                                            hasTypeDeclarations = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Notices are flushed first so they appear above the converted line. Lines are
                // joined with CRLF, with no separator before the first.
                ConversionCommentWriter.Flush(output);
                if (output.Length == 0)
                    output.Append(line);
                else
                    output.Append("\r\n" + line);

                // The comment taken off earlier is appended after one space and the target comment
                // marker.
                if (trailingComment.Length > 0)
                {
                    output.Append(" " + Comments.TargetMarker + trailingComment);
                    trailingComment = "";
                }
            }
            catch
            {
                // If converting the line throws, a could-not-convert notice and
                // LineState.CurrentLine, the line as last recorded, are emitted, and the loop goes
                // on with the next line.
                ConversionCommentWriter.Write(output, ConversionComments.LineCouldNotBeConverted);
                output.Append("\r\n" + LineState.CurrentLine);
            }
        }

        // Counts the final list, including inserted and "ignore" lines. For example, 10 lines with
        // 2 empty and 3 comment lines give 5.
        codeLineCount = codeLines.Count - (emptyLineCount + commentLineCount);

        // A non-snippet without any declaration is treated as top-level statements, except for
        // files named AssemblyInfo.cs. The input text, as it stood after user replacements and
        // bypass markers, is returned with each line commented under a notice. If building that
        // text throws, the converted output is returned instead.
        if (!isSnippet && !hasTypeDeclarations && !TextUtil.EndsWithIgnoreCase(fileName, "AssemblyInfo.cs"))
        {
            try
            {
                var topLevelResult = new StringBuilder();
                ConversionCommentWriter.Write(topLevelResult, ConversionComments.TopLevelStatements);
                topLevelResult.Append("\r\n");
                List<string> originalLines = CodeText.SplitLines(code);
                for (int i = 0; i < originalLines.Count; i++)
                {
                    topLevelResult.Append("\r\n" + Comments.TargetMarker + originalLines[i]);
                }
                return topLevelResult.ToString();
            }
            catch (Exception)
            {
            }
        }

        LineState.OriginalLine = "";
        if (traceEnabled)
            ConversionDiagnostics.AddTiming(fileName, Environment.TickCount - startTicks, "CP");

        return output.ToString();
    }

    /// <summary>
    /// Puts initializer and a semicolon as the first statement of the constructor body whose { is
    /// on a later line. A {} on one line is first split so there is a line to insert after. A brace
    /// line that lies after an #endif is copied into each branch of the #if block, so each
    /// configuration opens the body, and the brace is then searched for again. Other code on the
    /// brace line is moved below the initializer.
    /// </summary>
    private static void MoveConstructorInitializerIntoBody(string line, string initializer, List<string> codeLines, int index)
    {
        BlockFinder.FindNextLine(codeLines, "{", index + 1, false, true, out int braceLineIndex, "", false);

        // A body written as {} is split into { and a } with the same indentation on the next line,
        // appended when it is the last line.
        if (braceLineIndex > -1 && TextUtil.RemoveWhitespace(codeLines[braceLineIndex]) == "{}")
        {
            codeLines[braceLineIndex] = codeLines[braceLineIndex].TrimEnd('}', ' ');
            if (braceLineIndex + 1 > codeLines.Count - 1)
                codeLines.Add(CodeText.GetLeadingWhitespace(codeLines[braceLineIndex]) + "}");
            else
                codeLines.Insert(braceLineIndex + 1, CodeText.GetLeadingWhitespace(codeLines[braceLineIndex]) + "}");
        }

        // The brace follows an #endif between the header and the brace. The brace line is consumed
        // and a copy is put at the end of the last branch, just before #endif.
        if (braceLineIndex > index + 1 && LineAnalyzer.FindDirective(codeLines, "#endif", index + 1, braceLineIndex - index, true, false, out int endIfIndex))
        {
            string braceContent = codeLines[braceLineIndex];
            codeLines[braceLineIndex] = "ignore";

            codeLines.Insert(endIfIndex, braceContent);

            int nestedDirectiveCount = 0;
            bool foundElse = false;
            // Walks back from #endif. Nested #endif lines raise the depth and their #if lines
            // lower it. At depth zero, a copy of the brace is put before each #elif and #else,
            // which is the end of the preceding branch.
            for (int i = endIfIndex - 1; i >= 0; i--)
            {
                string directiveContent = TextUtil.RemoveWhitespace(codeLines[i]);

                if (TextUtil.StartsWith(directiveContent, "#endif"))
                    nestedDirectiveCount++;
                else if (TextUtil.StartsWith(directiveContent, "#elif") && nestedDirectiveCount == 0)
                {
                    codeLines.Insert(i, braceContent);
                    endIfIndex++;
                }
                else if (TextUtil.StartsWith(directiveContent, "#else") && nestedDirectiveCount == 0)
                {
                    foundElse = true;
                    codeLines.Insert(i, braceContent);
                    endIfIndex++;
                }
                else if (TextUtil.StartsWith(directiveContent, "#if"))
                {
                    if (nestedDirectiveCount == 0)
                    {
                        // If an #else was already seen, every branch now has a brace. Otherwise an
                        // #else branch containing only the brace is added before #endif, and the
                        // #if branch gets a copy too, so the configuration where every condition
                        // fails still opens the body.
                        if (foundElse)
                            break;

                        codeLines.Insert(endIfIndex, "#else");
                        codeLines.Insert(endIfIndex, braceContent);
                        foundElse = true;
                        break;
                    }
                    nestedDirectiveCount--;
                }
            }

            // The list has changed, so the brace line is searched for again with different
            // BlockFinder flags.
            BlockFinder.FindNextLine(codeLines, "{", index + 1, true, false, out braceLineIndex, "", false);
        }

        string lineContent = codeLines[braceLineIndex].TrimEnd();

        Comments.ExtractTrailingComment(ref lineContent, out _);

        // A lone { gets the initializer inserted after it, indented one level from the header
        // line. For example, : this(0) yields this(0);.
        if (lineContent.Trim() == "{")
        {
            codeLines.Insert(braceLineIndex + 1, CodeText.GetLeadingWhitespace(line) + Formatting.Indentation + initializer + ";");
            return;
        }

        // The brace line also carries code. For example, { x = 1; becomes {, then the initializer
        // statement, then x = 1;, each on its own line.
        lineContent = CodeText.ReplaceText(lineContent, "\t", Formatting.Indentation, true, true);
        string leadingWhitespace = CodeText.GetLeadingWhitespace(lineContent);

        codeLines[braceLineIndex] = leadingWhitespace + "{";
        codeLines.Insert(braceLineIndex + 1, leadingWhitespace + Formatting.Indentation + initializer + ";");
        codeLines.Insert(braceLineIndex + 2, leadingWhitespace + Formatting.Indentation + lineContent.Trim().Substring(1).Trim());
    }

    /// <summary>
    /// For each collection type in CollectionTypes.IndexInitializerTypes created with new
    /// Type&lt;...&gt; followed by an initializer in braces, entries written [key] = value become {
    /// key, value }. For a listed type T, new T&lt;string, int&gt; { ["a"] = 1 } becomes new
    /// T&lt;string, int&gt; {{ "a", 1 }}. The brace content is replaced only when at least one such
    /// entry exists.
    /// </summary>
    private static void ConvertIndexInitializers(ref string line)
    {
        // A line lacking any of <, [ or { cannot hold such an initializer.
        if (line.IndexOf('<') == -1 || line.IndexOf('[') == -1 || line.IndexOf('{') == -1)
            return;

        foreach (var item in CollectionTypes.IndexInitializerTypes)
        {
            int searchIndex = -1;
            while ((searchIndex = CodeText.IndexOfWord(line, CSharpKeywords.New + " " + item, searchIndex + 1, true)) > -1)
            {
                if (AppCore.ThreadWasAborted)
                    return;

                int endOfTypeNameIndex = searchIndex + CSharpKeywords.New.Length + 1 + item.Length;
                if (endOfTypeNameIndex < line.Length && CodeText.NextChar(line, endOfTypeNameIndex) == '<')
                {
                    int leftAngleIndex = line.IndexOf('<', searchIndex);
                    int rightAngleIndex = Enclosures.GetClosingAngleIndex(line, leftAngleIndex);
                    // Unbalanced angle brackets, parentheses or braces, or a type name ending the
                    // line, abandon the whole line. A creation without a brace initializer only
                    // moves on to the next occurrence.
                    if (rightAngleIndex == -1)
                        return;

                    if (rightAngleIndex + 1 == line.Length)
                        return;

                    int leftCurlyBracketIndex = -1;
                    if (CodeText.NextChar(line, rightAngleIndex + 1) == '(')
                    {
                        int leftParenIndex = line.IndexOf('(', rightAngleIndex + 1);
                        int rightParenIndex = Enclosures.GetClosingIndex(line, leftParenIndex);
                        if (rightParenIndex == -1)
                            return;

                        if (rightParenIndex + 1 >= line.Length || CodeText.NextChar(line, rightParenIndex + 1) != '{')
                            continue;

                        leftCurlyBracketIndex = line.IndexOf('{', rightParenIndex + 1);
                    }
                    else
                    {
                        if (CodeText.NextChar(line, rightAngleIndex + 1) != '{')
                            continue;

                        leftCurlyBracketIndex = line.IndexOf('{', rightAngleIndex + 1);
                    }

                    int rightCurlyBracketIndex = Enclosures.GetClosingIndex(line, leftCurlyBracketIndex);
                    if (rightCurlyBracketIndex == -1)
                        return;

                    string initializerList = Enclosures.GetInnerContent(line, leftCurlyBracketIndex, rightCurlyBracketIndex);
                    if (initializerList.Length > 0)
                    {
                        // Entries are split at commas outside nested groups. Entries that are not
                        // index assignments are copied unchanged, and the list is rejoined with
                        // comma and space.
                        var entries = CodeText.SplitTopLevel(initializerList, ',', false);
                        string newInitializer = "";
                        bool foundIndexAssignment = false;
                        for (int i = 0; i < entries.Count; i++)
                        {
                            if (i > 0)
                                newInitializer += ", ";
                            string entry = entries[i].Trim();
                            if (entry.StartsWith('['))
                            {
                                int closingBracketIndex = Enclosures.GetClosingIndex(entry, 0);
                                if (closingBracketIndex > -1)
                                {
                                    if (CodeText.NextChar(entry, closingBracketIndex + 1) == '=')
                                    {
                                        // [key] = value becomes { key, value }
                                        int equalsSignIndex = entry.IndexOf('=', closingBracketIndex + 1);
                                        foundIndexAssignment = true;
                                        string key = Enclosures.GetInnerContent(entry, 0, closingBracketIndex);
                                        string value = entry.Substring(equalsSignIndex + 1).TrimStart();
                                        newInitializer = newInitializer + "{ " + key + ", " + value + " }";
                                    }
                                    else
                                        newInitializer += entry;
                                }
                                else
                                    newInitializer += entry;
                            }
                            else
                                newInitializer += entry;
                        }
                        if (foundIndexAssignment)
                            line = TextUtil.ReplaceAt(line, leftCurlyBracketIndex + 1, rightCurlyBracketIndex - leftCurlyBracketIndex - 1, newInitializer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns an expression-bodied member into block form. The line is cut before =&gt; and body
    /// lines are inserted after it. A method or operator gets a block holding return expr (a bare
    /// expr when nothing is returned, or a throw as is). Accessors get a block, and a get-only
    /// property gets a property block containing a get block. A lambda with an explicit return type
    /// only loses the type. Inserts at index + 1 run in reverse, so the last one ends up first.
    /// </summary>
    private static void ConvertExpressionBodiedMember(ref string line, List<string> codeLines, int index)
    {
        int arrowIndex = CodeText.IndexOfWord(line, "=>", 0, true);

        // With no arrow, arrowIndex is -1 and the test fails. An arrow at position 0 or 1 cannot
        // follow a member header either.
        if (arrowIndex - 1 > 0)
        {
            int openParenIndex = line.IndexOf('(');
            if (openParenIndex > -1)
            {
                int closingMethodParenIndex = Enclosures.GetClosingIndex(line, openParenIndex);
                if (closingMethodParenIndex > -1)
                {
                    // the arrow belongs to an argument of a this/base initializer
                    if (CodeText.StartsWithAt(line, closingMethodParenIndex + 1, ": this", true, true) || CodeText.StartsWithAt(line, closingMethodParenIndex + 1, ":this", true, true) || CodeText.StartsWithAt(line, closingMethodParenIndex + 1, ": base", true, true) || CodeText.StartsWithAt(line, closingMethodParenIndex + 1, ":base", true, true))
                    {
                        int initializerOpenParenIndex = line.IndexOf('(', closingMethodParenIndex + 1);
                        int initializerCloseParenIndex = Enclosures.GetClosingIndex(line, initializerOpenParenIndex);
                        // The arrow lies inside the initializer's argument list, so it belongs to
                        // a lambda argument and the header is left alone.
                        if (initializerCloseParenIndex > -1 && arrowIndex < initializerCloseParenIndex)
                            return;
                    }
                }
            }

            int closingParenIndex = line.LastIndexOf(')', arrowIndex - 1);
            // A method is recognised when ) directly precedes the arrow, or when a where clause
            // follows the parameter list.
            if (CodeText.PreviousChar(line, arrowIndex - 1) == ')' || (closingParenIndex > -1 && CodeText.StartsWithAt(line, closingParenIndex + 1, "where", true, true)))
            {
                int parameterOpenIndex = Enclosures.GetOpeningIndex(line, closingParenIndex);
                if (parameterOpenIndex > 0) // make sure there is a method name
                {
                    // static (...) => is a static lambda, not a method.
                    if (CodeText.EndsWithAt(line, parameterOpenIndex - 1, CSharpKeywords.Static, true, true))
                        return;

                    char previousChar = CodeText.PreviousChar(line, parameterOpenIndex - 1);
                    // The text before ( must end in an identifier character or > (a generic
                    // method), or the line must contain operator. return (...) => and async (...)
                    // => are lambdas and are left alone.
                    if ((Identifiers.IsIdentifierChar(previousChar) || previousChar == '>' || CodeText.IndexOfWord(line, CSharpKeywords.Operator, 0, true) > -1) && line.Substring(0, parameterOpenIndex).Trim() != CSharpKeywords.Return && !CodeText.EndsWithAt(line, parameterOpenIndex - 1, "async", true, true))
                    {
                        string newReturnValue = line.Substring(arrowIndex + "=>".Length);
                        string leftOfArrow = line.Substring(0, arrowIndex).TrimEnd();
                        string leadingWhitespace = CodeText.GetLeadingWhitespace(line);

                        // Operators always return a value, so they skip the return-value check
                        // done for other members.
                        bool isOperator = CodeText.IndexOfWord(leftOfArrow, CSharpKeywords.Operator, 0, true) > -1;

                        bool returnsValue = !isOperator && DeclarationInfo.HasReturnValue(leftOfArrow);

                        // The arrow belongs to a lambda with an explicit return type, which is
                        // removed together with a notice. For example, in f = int (int x) => x * 2
                        // the int goes and the lambda keeps its arrow. A type preceded by an
                        // identifier character, > or ~ is not removed.
                        if (!DeclarationInfo.IsMemberDeclaration(line))
                        {
                            // explicit lambda return types are dropped
                            string returnType = LineAnalyzer.GetOperandBefore(line, parameterOpenIndex, OperandBoundary.None);

                            if (returnType.Length > 0)
                            {
                                int returnTypeIndex = TextUtil.LastIndexOf(line, returnType, parameterOpenIndex - 1);
                                char characterAhead = CodeText.PreviousChar(line, returnTypeIndex - 1);

                                if (!Identifiers.IsIdentifierChar(characterAhead) && characterAhead != '>' && characterAhead != '~')
                                {
                                    line = line.Remove(returnTypeIndex, returnType.Length);
                                    ConversionCommentWriter.Add(ConversionComments.LambdaReturnType);
                                    return;
                                }
                            }
                        }

                        line = leftOfArrow;

                        // The closing } is inserted first, after the last line of the body. The
                        // later inserts at index + 1 only push it down.
                        int bodyEndIndex = GetExpressionBodyEndIndex(newReturnValue, codeLines, index);

                        codeLines.Insert(bodyEndIndex + 1, leadingWhitespace + "}");

                        if (returnsValue || isOperator)
                        {
                            if (TextUtil.StartsWith(newReturnValue.TrimStart(), "throw "))
                                codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + newReturnValue.TrimStart());
                            else
                                codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + CSharpKeywords.Return + " " + newReturnValue.TrimStart());
                        }
                        else
                            codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + newReturnValue.TrimStart());

                        codeLines.Insert(index + 1, leadingWhitespace + "{");
                        return;
                    }
                }
            }
            else
            {
                // No ) before the arrow, so the member is a property, an indexer-like declaration
                // or an accessor.
                string modifiedLine = line.Substring(0, arrowIndex).TrimEnd();
                if (modifiedLine.IndexOf('=') == -1) // not an assigned lambda, so a property or accessor
                {
                    if (modifiedLine.TrimStart() == "init")
                        modifiedLine = CodeText.GetLeadingWhitespace(modifiedLine) + CSharpKeywords.Set;

                    if (DeclarationInfo.IsMemberDeclaration(line) || modifiedLine.TrimStart() == "get" || modifiedLine.TrimStart() == "readonly get" || modifiedLine.TrimStart() == "set" || modifiedLine.TrimStart() == "add" || modifiedLine.TrimStart() == "remove" || IsTwoWordDeclaration(modifiedLine))
                    {
                        string rightArrow = line.Substring(arrowIndex + "=>".Length);

                        string leadingWhitespace = CodeText.GetLeadingWhitespace(line);

                        if (CodeText.EndsWithAt(modifiedLine, modifiedLine.Length - 1, "get", false, true) || CodeText.EndsWithAt(modifiedLine, modifiedLine.Length - 1, "readonly get", false, true))
                        {
                            // A get accessor becomes a block that returns the expression, or holds
                            // the throw as is.
                            line = modifiedLine;

                            codeLines.Insert(index + 1, leadingWhitespace + "}");
                            if (TextUtil.StartsWith(rightArrow.TrimStart(), "throw "))
                                codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + rightArrow.TrimStart());
                            else
                                codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + CSharpKeywords.Return + " " + rightArrow.TrimStart());
                            codeLines.Insert(index + 1, leadingWhitespace + "{");
                            return;
                        }

                        if (CodeText.EndsWithAt(modifiedLine, modifiedLine.Length - 1, "set", false, true))
                        {
                            // set, add and remove accessors get a block holding the expression as
                            // a plain statement.
                            line = modifiedLine;

                            codeLines.Insert(index + 1, leadingWhitespace + "}");
                            codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + rightArrow.TrimStart());
                            codeLines.Insert(index + 1, leadingWhitespace + "{");
                            return;
                        }

                        if (CodeText.EndsWithAt(modifiedLine, modifiedLine.Length - 1, "add", false, true) || CodeText.EndsWithAt(modifiedLine, modifiedLine.Length - 1, "remove", false, true))
                        {
                            line = modifiedLine;

                            codeLines.Insert(index + 1, leadingWhitespace + "}");
                            codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + rightArrow.TrimStart());
                            codeLines.Insert(index + 1, leadingWhitespace + "{");
                            return;
                        }

                        // read-only property: the expression becomes the getter
                        line = modifiedLine;

                        codeLines.Insert(index + 1, leadingWhitespace + "}");
                        codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + "}");
                        if (TextUtil.StartsWith(rightArrow.TrimStart(), "throw "))
                            codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + Formatting.Indentation + rightArrow.TrimStart());
                        else
                            codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + Formatting.Indentation + CSharpKeywords.Return + " " + rightArrow.TrimStart());
                        codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + "{");
                        codeLines.Insert(index + 1, leadingWhitespace + Formatting.Indentation + CSharpKeywords.Get);
                        codeLines.Insert(index + 1, leadingWhitespace + "{");
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when the trimmed text holds exactly two operands. The first operand, read by
    /// GetOperandAfter from position -1, is cut off. The rest, still with its leading space, must
    /// be exactly one operand as GetOperandAfter reads it. Text without a space is never two words.
    /// </summary>
    private static bool IsTwoWordDeclaration(string originalContent)
    {
        string newContent = originalContent.Trim();

        if (newContent.IndexOf(' ') > -1)
        {
            string leftWord = LineAnalyzer.GetOperandAfter(newContent, -1, OperandBoundary.None);
            if (leftWord.Length > 0)
            {
                string rightWordAndSpaces = newContent.Substring(leftWord.Length);

                if (rightWordAndSpaces == LineAnalyzer.GetOperandAfter(rightWordAndSpaces, -1, OperandBoundary.None))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the index of the last line of an expression body that starts after =&gt; on line
    /// index. For C++, a body that is switch (...) ends at the first later line starting with }. A
    /// body ending in =&gt; continues on later lines. Lines are added, skipping comment lines,
    /// until the first ( and then the first { in the joined text are closed and the text ends with
    /// ;. Otherwise the body is on this line and index is returned.
    /// </summary>
    private static int GetExpressionBodyEndIndex(string restOfLine, List<string> codeLines, int index)
    {
        int lambdaReturnIndex = index;

        if (TargetLanguage.IsCPlusPlus && restOfLine.EndsWith(')'))
        {
            int openParenIndex = Enclosures.GetOpeningIndex(restOfLine, restOfLine.Length - 1);
            if (openParenIndex > -1 && restOfLine.Substring(0, openParenIndex).Trim() == "switch")
            {
                for (int i = index + 1; i < codeLines.Count; i++)
                {
                    if (CodeText.StartsWithAt(codeLines[i], 0, '}', true))
                        return i;
                }
            }
        }

        if (TextUtil.EndsWith(restOfLine, "=>"))
        {
            lambdaReturnIndex++;
            string finalContent = restOfLine + codeLines[lambdaReturnIndex];

            int openParenIndex = finalContent.IndexOf('(');
            if (openParenIndex > -1)
            {
                // Each loop stops at the end of the list, so an unclosed group returns the last
                // index rather than running past the list.
                while (Enclosures.GetClosingIndex(finalContent, openParenIndex) == -1)
                {
                    lambdaReturnIndex++;
                    if (lambdaReturnIndex >= codeLines.Count)
                        break;

                    if (!CodeText.StartsWithAt(codeLines[lambdaReturnIndex], 0, Comments.SourceMarker, true, true))
                        finalContent += codeLines[lambdaReturnIndex];
                }
            }

            int leftCurlyIndex = finalContent.IndexOf('{');
            if (leftCurlyIndex > -1)
            {
                while (Enclosures.GetClosingIndex(finalContent, leftCurlyIndex) == -1)
                {
                    lambdaReturnIndex++;
                    if (lambdaReturnIndex >= codeLines.Count)
                        break;

                    if (!CodeText.StartsWithAt(codeLines[lambdaReturnIndex], 0, Comments.SourceMarker, true, true))
                        finalContent += codeLines[lambdaReturnIndex];
                }
            }

            while (!CodeText.EndsWithAt(finalContent, finalContent.Length - 1, ';', true))
            {
                lambdaReturnIndex++;
                if (lambdaReturnIndex >= codeLines.Count)
                    break;

                if (!CodeText.StartsWithAt(codeLines[lambdaReturnIndex], 0, Comments.SourceMarker, true, true))
                    finalContent += codeLines[lambdaReturnIndex];
            }
        }

        return lambdaReturnIndex;
    }

    /// <summary>
    /// Puts @ in front of reserved words of the target language so they stay identifiers. For
    /// targets other than Visual Basic, each listed word is replaced through ReplaceText; Java
    /// keeps partial, and Python keeps async, await, not, with, yield and global. For Visual Basic,
    /// each occurrence is checked against exceptions before being escaped with its own casing.
    /// Conditionally escaped words are escaped only when their casing differs from the listed form.
    /// </summary>
    private static void EscapeKeywordIdentifiers(ref string line)
    {
        foreach (var item in _EscapedKeywords)
        {
            if (TargetLanguage.IsJava)
            {
                if (item == "partial")
                    continue;
            }
            else if (TargetLanguage.IsPython && (item == "async" || item == "await" || item == "not" || item == "with" || item == "yield" || item == "global"))
                continue;

            if (TargetLanguage.IsVisualBasic)
            {
                int searchIndex = -1;
                while ((searchIndex = CodeText.IndexOfCode(line, item, searchIndex + 1, false)) > -1)
                {
                    if (AppCore.ThreadWasAborted)
                        return;

                    // The matched text is used as written in the line, whose casing can differ
                    // from the listed word, and it is what gets the @ prefix.
                    string attemptedKeyword = line.Substring(searchIndex, item.Length);

                    if (attemptedKeyword == "Boolean" || attemptedKeyword == "Single" || attemptedKeyword == "Module")
                        continue;

                    // get and set stay unescaped in these cases: when they are the whole line,
                    // written get; or set;, an attributed accessor, followed by =>, or directly
                    // after an access modifier such as private. When ( follows, the modifier check
                    // is skipped. In other positions, such as a variable named get, they are
                    // escaped.
                    if (attemptedKeyword == "get" || attemptedKeyword == "set")
                    {
                        if (line.Trim() == item || TextUtil.RemoveWhitespace(line) == item + ";" || (CodeText.StartsWithAt(line, 0, '[', true) && TextUtil.EndsWith(TextUtil.RemoveWhitespace(line), "]" + item)) || (CodeText.StartsWithAt(line, 0, '[', true) && TextUtil.EndsWith(TextUtil.RemoveWhitespace(line), "]" + item + ";")))
                            continue;

                        int rightSideIndex = searchIndex + item.Length;
                        if (rightSideIndex < line.Length && CodeText.StartsWithAt(line, rightSideIndex, "=>", true, true))
                            continue;

                        if (searchIndex > 0)
                        {
                            if (rightSideIndex >= line.Length || CodeText.NextChar(line, rightSideIndex) != '(')
                            {
                                string previousWord = Identifiers.GetPreviousWord(line, searchIndex - 1);
                                if (previousWord.Length > 0)
                                {
                                    bool skipped = false;
                                    foreach (var accessModifier in _AccessModifiers)
                                    {
                                        if (previousWord == accessModifier)
                                        {
                                            skipped = true;
                                            break;
                                        }
                                    }
                                    if (skipped)
                                        continue;
                                }
                            }
                        }
                    }

                    // from, select, on and let are escaped only when an operator or punctuation
                    // follows. This shows use as a name, as in from.Length or let = 1, while from
                    // x in ... stays a query. A following + or - counts unless it begins ++ or --.
                    // At the end of the line they stay unescaped.
                    if (attemptedKeyword == "from" || attemptedKeyword == "select" || attemptedKeyword == "on" || attemptedKeyword == "let")
                    {
                        if (searchIndex + item.Length >= line.Length)
                            continue;

                        bool escape;
                        switch (CodeText.NextChar(line, searchIndex + item.Length))
                        {
                            case '!':
                            case '%':
                            case '&':
                            case ')':
                            case '*':
                            case ',':
                            case '.':
                            case '/':
                            case ':':
                            case ';':
                            case '<':
                            case '=':
                            case '>':
                            case '?':
                            case '[':
                            case ']':
                            case '^':
                            case '{':
                            case '|':
                            case '}':
                            case '~':
                                escape = true;
                                break;
                            case '+':
                                escape = !CodeText.StartsWithAt(line, searchIndex + item.Length, "++", true, true);
                                break;
                            case '-':
                                escape = !CodeText.StartsWithAt(line, searchIndex + item.Length, "--", true, true);
                                break;
                            default:
                                escape = false;
                                break;
                        }
                        if (!escape)
                            continue;
                    }

                    if (attemptedKeyword == "global" || attemptedKeyword == "partial")
                        continue;
                    // Optional stays unescaped as an attribute name, right after [ or fully
                    // qualified with System.Runtime.InteropServices.
                    if (attemptedKeyword == "Optional" && searchIndex > 0 && (CodeText.PreviousChar(line, searchIndex - 1) == '[' || CodeText.EndsWithAt(line, searchIndex - 1, "System.Runtime.InteropServices.", false, true)))
                        continue;
                    if (attemptedKeyword == "GetType")
                        continue;

                    // searchIndex advances past the inserted @, so the next search starts beyond
                    // the word and does not find it again.
                    line = TextUtil.ReplaceAt(line, searchIndex, item.Length, "@" + attemptedKeyword);
                    searchIndex++;
                }
            }
            else
                line = CodeText.ReplaceText(line, item, "@" + item, true, true);
        }

        if (TargetLanguage.IsVisualBasic)
        {
            foreach (var item in _ConditionallyEscapedKeywords)
            {
                int searchIndex = -1;
                while ((searchIndex = CodeText.IndexOfCode(line, item, searchIndex + 1, false)) > -1)
                {
                    if (AppCore.ThreadWasAborted)
                        return;

                    string attemptedKeyword = line.Substring(searchIndex, item.Length);

                    // A conditionally escaped word with exactly its listed casing is left alone.
                    // So are new after this. or base., and the listed type names.
                    if (attemptedKeyword == item)
                        continue;

                    if (item == "new" && searchIndex > 0 && (CodeText.EndsWithAt(line, searchIndex - 1, "this.", false, true) || CodeText.EndsWithAt(line, searchIndex - 1, "base.", false, true)))
                        continue;

                    if (attemptedKeyword == "String" || attemptedKeyword == "Double" || attemptedKeyword == "Char" || attemptedKeyword == "Byte" || attemptedKeyword == "SByte" || attemptedKeyword == "Object" || attemptedKeyword == "Decimal" || attemptedKeyword == "Delegate" || attemptedKeyword == "Enum")
                        continue;

                    line = TextUtil.ReplaceAt(line, searchIndex, item.Length, "@" + attemptedKeyword);
                    searchIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Rewrites each ?., ?[ or ?( into an explicit null test. The chain end comes from
    /// GetEndOfConditionalIndex and the receiver from GetOperandBefore. After =&gt;, the body is
    /// wrapped in a block on a new line. A statement starting with the access becomes an if on new
    /// lines. Elsewhere, var n = p?.Name; becomes var n = p == null ? null : p.Name;, using the
    /// target's null literal, with parentheses unless it is the whole right-hand side. Inserting
    /// lines sets insertedLines so Clean drops this line.
    /// </summary>
    private static void ConvertNullConditionalOperators(ref string line, List<string> codeLines, ref int currentIndex, out bool insertedLines)
    {
        insertedLines = false;

        int index = -1;
        while ((index = CodeText.IndexOfCode(line, '?', index + 1)) > -1)
        {
            if (AppCore.ThreadWasAborted)
                return;

            if (index + 1 > line.Length - 1)
                break;

            // ? followed by a parenthesised group and then : is a conditional operator with a
            // parenthesised true part, not a conditional call.
            if (line[index + 1] == '(')
            {
                int closingParenIndex = Enclosures.GetClosingIndex(line, index + 1);

                if (closingParenIndex > -1 && closingParenIndex + 1 < line.Length && CodeText.NextChar(line, closingParenIndex + 1) == ':')
                    continue; // conditional operator with a parenthesized true part
            }

            if (line[index + 1] == '.' || line[index + 1] == '[' || line[index + 1] == '(')
            {
                int endOfConditionalIndex = GetEndOfConditionalIndex(line, index);

                if (endOfConditionalIndex > -1)
                {
                    char conditionalChar = line[index + 1];

                    string variableName = LineAnalyzer.GetOperandBefore(line, index, OperandBoundary.None);

                    // Without a receiver before the ? or a member after it, the rest of the line
                    // is left unchanged.
                    if (variableName.Length == 0)
                        break;

                    string postVariableName = LineAnalyzer.GetOperandAfter(line, index + 1, OperandBoundary.UnaryOps);

                    if (postVariableName.Length == 0)
                        break;

                    int variableNameIndex = TextUtil.LastIndexOf(line, variableName, index);

                    // Removing the ? shifts the chain end one position left. innerContent is then
                    // the plain access chain, such as p.Name.
                    line = line.Remove(index, 1);
                    endOfConditionalIndex--;

                    int conditionalLength = 1 + endOfConditionalIndex - variableNameIndex;
                    string innerContent = line.Substring(variableNameIndex, conditionalLength);
                    int afterConditionalIndex = variableNameIndex + conditionalLength;
                    string postContent;
                    if (afterConditionalIndex < line.Length)
                        postContent = line.Substring(afterConditionalIndex);
                    else
                        postContent = "";

                    string precedingContent = line.Substring(0, variableNameIndex).Trim();

                    // After =>, the access is wrapped as a block body on a new line after this
                    // one. For example, x => x?.Run() becomes x => { x?.Run(); }, and a chain not
                    // ending in ) gets return in front. The ? stays because the inserted line is
                    // converted again when the loop reaches it.
                    if (TextUtil.EndsWith(precedingContent, "=>"))
                    {
                        string expression = LineAnalyzer.GetOperandAfter(line, variableNameIndex - 1, OperandBoundary.None);
                        if (expression.Length > 0)
                        {
                            int expressionIndex = TextUtil.IndexOf(line, expression, variableNameIndex);
                            string remainder = line.Substring(expressionIndex + expression.Length);
                            string returnPrefix = postVariableName.TrimEnd().EndsWith(')') ? "" : CSharpKeywords.Return + " ";
                            string bodyLine = string.Concat(CodeText.GetLeadingWhitespace(line), precedingContent, "{ ", returnPrefix, variableName, "?", conditionalChar.ToString(), postVariableName, "; }", remainder);
                            KeywordConverter.EscapeKeywords(ref bodyLine);
                            currentIndex++;
                            codeLines.Insert(currentIndex, bodyLine);
                            insertedLines = true;
                            return;
                        }
                    }

                    // For Visual Basic, an access with code before it is left as it is; only
                    // statements that begin with the access are rewritten.
                    if (!TargetLanguage.IsVisualBasic || precedingContent.Length <= 0)
                    {
                        if (precedingContent.Length == 0)  // lines beginning with a conditional access
                        {
                            string leadingWhitespace = CodeText.GetLeadingWhitespace(line);
                            bool addedCurly = false;
                            // For an embedded statement, such as the body of an if without braces,
                            // braces are added so the generated if and its statement stay under
                            // the parent. p?.Run(); becomes if (p != null) followed by an indented
                            // p.Run();.
                            if (StatementSplitter.IsEmbeddedStatement(codeLines, currentIndex))
                            {
                                currentIndex++;
                                codeLines.Insert(currentIndex, CodeText.IncreaseIndent(leadingWhitespace, Options.Current.IndentationSize) + "{");
                                addedCurly = true;
                            }

                            if (TargetLanguage.IsVisualBasic)
                            {
                                innerContent = CodeText.ReplaceWord(innerContent, " Is Nothing, Nothing, ", " == null, null, ", true, true);
                                variableName = CodeText.ReplaceWord(variableName, " Is Nothing, Nothing, ", " == null, null, ", true, true);
                                KeywordConverter.EscapeKeywords(ref innerContent);
                                KeywordConverter.EscapeKeywords(ref variableName);
                            }

                            currentIndex++;
                            codeLines.Insert(currentIndex, leadingWhitespace + "if (" + variableName + " != null)");

                            currentIndex++;
                            codeLines.Insert(currentIndex, leadingWhitespace + Formatting.Indentation + innerContent + postContent);

                            if (addedCurly)
                            {
                                currentIndex++;
                                codeLines.Insert(currentIndex, CodeText.IncreaseIndent(leadingWhitespace, Options.Current.IndentationSize) + "}");
                            }
                            insertedLines = true;
                        }
                        else
                        {
                            char beforeLengthChar = CodeText.PreviousChar(line, variableNameIndex - 1);

                            char afterLengthChar = CodeText.NextChar(line, variableNameIndex + conditionalLength);

                            // Directly after an assignment =, with the chain ending at ; or , the
                            // conditional is the whole value and needs no outer parentheses. A
                            // chain still holding a ? is wrapped in its own parentheses.
                            if (beforeLengthChar == '=' && !CodeText.EndsWithAt(line, variableNameIndex - 1, "==", true, true) && !CodeText.EndsWithAt(line, variableNameIndex - 1, "!=", true, true))
                            {
                                if (afterLengthChar == ';' || afterLengthChar == ',')
                                {
                                    if (innerContent.IndexOf('?') > -1)
                                    {
                                        line = TextUtil.ReplaceAt(line, variableNameIndex, conditionalLength, variableName + " == " + KeywordConverter.NullLiteral + " ? " + KeywordConverter.NullLiteral + " : (" + innerContent + ")");
                                        continue;
                                    }

                                    line = TextUtil.ReplaceAt(line, variableNameIndex, conditionalLength, variableName + " == " + KeywordConverter.NullLiteral + " ? " + KeywordConverter.NullLiteral + " : " + innerContent);
                                    continue;
                                }
                            }

                            if (innerContent.IndexOf('?') > -1)
                                line = TextUtil.ReplaceAt(line, variableNameIndex, conditionalLength, "(" + variableName + " == " + KeywordConverter.NullLiteral + " ? " + KeywordConverter.NullLiteral + " : (" + innerContent + "))");
                            else
                                line = TextUtil.ReplaceAt(line, variableNameIndex, conditionalLength, "(" + variableName + " == " + KeywordConverter.NullLiteral + " ? " + KeywordConverter.NullLiteral + " : " + innerContent + ")");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// From the ? of a conditional access, walks the chain forward through .name links with
    /// optional &lt;...&gt; and (...), bracketed or parenthesised groups, and further ? links other
    /// than ??. Returns the last character of the chain. When a group does not close it returns the
    /// current position, and it stops at the end of the line. In a?.b.c(1) + d, the ? at 1 yields
    /// 8, the ) after 1.
    /// </summary>
    private static int GetEndOfConditionalIndex(string line, int startIndex)
    {
        int currentIndex = startIndex;
        int newEndIndex = startIndex;
        var charAhead = CodeText.NextChar(line, startIndex + 1);
        while (true)
        {
            if (AppCore.ThreadWasAborted)
                return currentIndex;

            if (charAhead == '.')
            {
                int dotIndex = line.IndexOf(charAhead, currentIndex + 1);
                string word = Identifiers.GetNextWord(line, dotIndex + 1);
                if (word.Length == 0)
                    return newEndIndex;

                // The member name is taken to start right after the dot, so its last character is
                // at the dot index plus the name length.
                currentIndex = dotIndex + word.Length;
                if (currentIndex == line.Length - 1)
                    return currentIndex;

                newEndIndex = currentIndex;
                charAhead = CodeText.NextChar(line, currentIndex + 1);

                if (charAhead == '<')
                {
                    int genericIndex = line.IndexOf(charAhead, currentIndex + 1);
                    int genericEndIndex = Enclosures.GetClosingAngleIndex(line, genericIndex);

                    if (genericEndIndex == -1)
                        return currentIndex;

                    currentIndex = genericEndIndex;
                    if (currentIndex == line.Length - 1)
                        return currentIndex;

                    newEndIndex = genericEndIndex;
                    charAhead = CodeText.NextChar(line, genericEndIndex + 1);
                }

                if (charAhead == '(')
                {
                    int functionOpenParenIndex = line.IndexOf(charAhead, currentIndex + 1);
                    int functionCloseParenIndex = Enclosures.GetClosingIndex(line, functionOpenParenIndex);

                    if (functionCloseParenIndex == -1)
                        return currentIndex;

                    currentIndex = functionCloseParenIndex;

                    if (currentIndex == line.Length - 1)
                        return currentIndex;

                    newEndIndex = functionCloseParenIndex;
                    charAhead = CodeText.NextChar(line, functionCloseParenIndex + 1);
                }
            }
            else if (charAhead == '[' || charAhead == '(')
            {
                int parenOrBracketIndex = line.IndexOf(charAhead, currentIndex + 1);
                int closeParenOrBracketIndex = Enclosures.GetClosingIndex(line, parenOrBracketIndex);

                if (closeParenOrBracketIndex == -1)
                    return currentIndex;

                currentIndex = closeParenOrBracketIndex;

                if (currentIndex == line.Length - 1)
                    return currentIndex;

                newEndIndex = closeParenOrBracketIndex;
                charAhead = CodeText.NextChar(line, closeParenOrBracketIndex + 1);
            }
            else
            {
                if (charAhead != '?' || CodeText.StartsWithAt(line, currentIndex + 1, "??", true, true))
                    break;

                currentIndex = line.IndexOf(charAhead, currentIndex + 1);
                if (currentIndex == line.Length - 1)
                    return currentIndex;

                newEndIndex = currentIndex;
                charAhead = CodeText.NextChar(line, currentIndex + 1);
            }
        }

        return newEndIndex;
    }

    /// <summary>
    /// Rewrites nullable types T? into System.Nullable&lt;T&gt;. For example, int? x becomes
    /// System.Nullable&lt;int&gt; x, int?[] becomes System.Nullable&lt;int&gt;[] and
    /// List&lt;int&gt;? becomes System.Nullable&lt;List&lt;int&gt;&gt;. Left alone: ?? operators,
    /// ?. and ?( accesses, and ?[ indexing unless the bracket is empty, holds a rank comma or
    /// follows an array-prefixed operand. Conditional operators are also left, recognised by a
    /// later : at the same parenthesis level together with whitespace before ? or
    /// IsTernaryOperator.
    /// </summary>
    private static void ConvertNullableTypes(ref string line)
    {
        int charIndex = -1;
        while ((charIndex = CodeText.IndexOfCode(line, '?', charIndex + 1)) > -1)
        {
            if (AppCore.ThreadWasAborted)
                return;

            if (charIndex + 1 < line.Length)
            {
                // The second ? of ?? is stepped over so it is not examined on its own.
                if (line[charIndex + 1] == '?')
                {
                    charIndex++;
                    continue;
                }
                if (line[charIndex + 1] == '.' || line[charIndex + 1] == '(')
                    continue;

                if (line[charIndex + 1] == '[' && charIndex + 2 < line.Length)
                {
                    char nextChar = CodeText.NextChar(line, charIndex + 2);
                    if (nextChar != ']' && nextChar != ',')
                    {
                        string operand = LineAnalyzer.GetOperandBefore(line, charIndex, OperandBoundary.None).Trim();
                        if (operand.Length > 0 && !CodeText.StartsWithAt(operand, 0, KeywordConverter.ArrayPrefix, false, true))
                            continue;
                    }
                }
            }

            int endConditionalExpressionIndex = CodeText.IndexOfSymbol(line, ":", charIndex, true);
            if (endConditionalExpressionIndex > -1)
            {
                bool isInsideParens = Enclosures.IsEnclosed(line, charIndex, EnclosureKind.Round);
                while (isInsideParens != Enclosures.IsEnclosed(line, endConditionalExpressionIndex, EnclosureKind.Round))
                {
                    endConditionalExpressionIndex = CodeText.IndexOfSymbol(line, ":", endConditionalExpressionIndex + 1, true);
                    if (endConditionalExpressionIndex == -1)
                        break;
                }
                if (endConditionalExpressionIndex > -1 && ((charIndex - 1 > -1 && char.IsWhiteSpace(line[charIndex - 1])) || LineAnalyzer.IsTernaryOperator(line, charIndex)))
                    continue;
            }

            // A generic type before ? is wrapped whole. The opening < is found from the >, and
            // System.Nullable< goes in front of the word before it.
            if (CodeText.PreviousChar(line, charIndex - 1) == '>')
            {
                int rightAngleIndex = line.LastIndexOf('>', charIndex - 1);
                int leftAngleIndex = Enclosures.GetOpeningAngleIndex(line, rightAngleIndex);
                if (leftAngleIndex > -1)
                {
                    string token = Identifiers.GetPreviousWord(line, leftAngleIndex - 1);
                    if (token.Length > 0)
                    {
                        int tokenIndex = TextUtil.LastIndexOf(line, token, leftAngleIndex);
                        line = line.Remove(charIndex, 1);
                        line = line.Insert(charIndex, ">");
                        line = line.Insert(tokenIndex, "System.Nullable<");
                    }
                }
            }
            else
            {
                string token = Identifiers.GetPreviousWord(line, charIndex - 1);
                if (token.Length > 0)
                {
                    int tokenIndex = TextUtil.LastIndexOf(line, token, charIndex);
                    line = line.Remove(charIndex, 1);
                    line = line.Insert(charIndex, ">");
                    line = line.Insert(tokenIndex, "System.Nullable<");
                }
            }
        }
    }

    /// <summary>
    /// Moves access modifiers in front of static, readonly, abstract, virtual, override and new by
    /// swapping adjacent pairs, repeating until a pass changes nothing. static readonly public
    /// needs two passes: the first gives static public readonly, the second public static readonly.
    /// </summary>
    private static void ReorderModifiers(ref string line)
    {
        var accessModifiers = new[] { CSharpKeywords.Private, CSharpKeywords.Public, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, CSharpKeywords.Protected, CSharpKeywords.Internal };
        var otherModifiers = new[] { CSharpKeywords.Static, CSharpKeywords.Readonly, CSharpKeywords.Abstract, CSharpKeywords.Virtual, CSharpKeywords.Override, CSharpKeywords.New };

        bool changed = true;

        string oldLine = line;

        while (changed)
        {
            if (AppCore.ThreadWasAborted)
                return;

            for (int i = 0; i < accessModifiers.Length; i++)
            {
                for (int j = 0; j < otherModifiers.Length; j++)
                {
                    line = CodeText.ReplaceWord(line, otherModifiers[j] + " " + accessModifiers[i], accessModifiers[i] + " " + otherModifiers[j], false, true);
                }
            }
            if (line != oldLine)
            {
                changed = true;
                oldLine = line;
            }
            else
                changed = false;
        }
    }

    /// <summary>
    /// Decides from this line and the next code line whether the line holds several statements or
    /// is incomplete. splitIndex is the last character that stays on this line before
    /// StatementSplitter.Split breaks it. continuesOnNextLine marks a statement to be joined with
    /// the next line. Both stay unset for a complete single statement. It also keeps
    /// braceIndentStack in step with lines that are or start with a brace, and
    /// unterminatedBraceIndex reports a { whose block does not close on the line.
    /// </summary>
    private static void SplitStatementLine(ref string line, string nextLine, List<string> codeLines, ref int nextLineIndex, Stack<string> braceIndentStack, bool insideEnum, out bool continuesOnNextLine, out int splitIndex, out int unterminatedBraceIndex)
    {
        continuesOnNextLine = false;
        splitIndex = -1;
        unterminatedBraceIndex = -1;
        string restOfLine = line.TrimStart();

        if (restOfLine == "{")
        {
            braceIndentStack.Push(CodeText.GetLeadingWhitespace(line));
            return;
        }

        if (restOfLine == "}")
        {
            if (braceIndentStack.Count > 0)
                braceIndentStack.Pop();

            // A } followed by a line starting with = continues into that assignment.
            if (nextLine.StartsWith('='))
                continuesOnNextLine = true;
            return;
        }

        if (restOfLine == "};")
        {
            if (braceIndentStack.Count > 0)
                braceIndentStack.Pop();
            return;
        }

        // A line starting with { followed by more text splits right after the brace. { x = 1;
        // keeps { and moves x = 1; on.
        if (restOfLine.StartsWith('{'))
        {
            braceIndentStack.Push(CodeText.GetLeadingWhitespace(line));
            splitIndex = line.IndexOf('{');
            return;
        }

        if (restOfLine.StartsWith('}'))
        {
            if (braceIndentStack.Count > 0)
                braceIndentStack.Pop();
            int closingCurlyIndex = line.IndexOf('}');

            if (closingCurlyIndex < line.Length - 1)
            {
                // After a leading }, a following ; stays with it. Other text splits off after the
                // brace, as in } else, unless it is while (the end of a do loop) or starts with =.
                if (CodeText.NextChar(restOfLine, 1) == ';')
                {
                    splitIndex = closingCurlyIndex + 1;
                    return;
                }
                if (!CodeText.StartsWithAt(line.Substring(closingCurlyIndex + 1).TrimStart(), 0, "while", false, true) && CodeText.NextChar(line, closingCurlyIndex + 1) != '=')
                {
                    splitIndex = closingCurlyIndex;
                    return;
                }
            }
        }

        // Inside an enum, a } on the line splits before it. A trailing comma is dropped when the
        // next line closes the enum. A comma that starts the next line is moved onto this one.
        if (insideEnum)
        {
            int enumCloseIndex = CodeText.IndexOfCode(line, '}', 0);
            if (enumCloseIndex > -1)
            {
                splitIndex = enumCloseIndex - 1;
                return;
            }

            if (restOfLine.EndsWith(','))
            {
                if (!restOfLine.StartsWith('[') || !Enclosures.IsEnclosed(restOfLine, restOfLine.Length - 1, EnclosureKind.Square))
                {
                    if (nextLine.StartsWith('}'))
                        line = line.TrimEnd(',');
                    return;
                }
            }
            else
            {
                if (nextLine.StartsWith('}'))
                    return;

                if (nextLine.StartsWith(',')) // the separating comma is on the next line
                {
                    line = line + ",";
                    codeLines[nextLineIndex] = CodeText.GetLeadingWhitespace(codeLines[nextLineIndex]) + codeLines[nextLineIndex].TrimStart().TrimStart(',');
                    return;
                }
            }
        }

        // do, try, finally and a plain else are fixed-length headers, and text after them is split
        // off. For example, in "    else x();" the split is at 4 + 4 - 1 = 7, the last e. case
        // labels split after their colon. A line beginning with identifier: is taken as a goto
        // label when the colon is not part of :: and no ? comes before it.
        int keywordLength = 0;
        bool hasParenthesizedHeader = false;
        string keyword = Identifiers.GetNextWord(restOfLine, 0);

        if (keyword == CSharpKeywords.Do)
            keywordLength = CSharpKeywords.Do.Length;
        else if (keyword == CSharpKeywords.Try)
            keywordLength = CSharpKeywords.Try.Length;
        else if (keyword == CSharpKeywords.Finally)
            keywordLength = CSharpKeywords.Finally.Length;
        else if (keyword == CSharpKeywords.Else)
        {
            if (CodeText.StartsWithAt(restOfLine, CSharpKeywords.Else.Length, CSharpKeywords.If, true, true))
                hasParenthesizedHeader = true;
            else
                keywordLength = CSharpKeywords.Else.Length;
        }
        else if (keyword == CSharpKeywords.Catch)
        {
            // catch has a parenthesised header when ( follows it or starts the next line. A bare
            // catch with neither goes on to the general scan.
            int afterCatchIndex = TextUtil.IndexOf(line, CSharpKeywords.Catch) + CSharpKeywords.Catch.Length;
            if (CodeText.NextChar(line, afterCatchIndex) == '(')
                hasParenthesizedHeader = true;
            else if (restOfLine == CSharpKeywords.Catch && nextLine.StartsWith('('))
                hasParenthesizedHeader = true;
        }
        else if (keyword == CSharpKeywords.If || keyword == CSharpKeywords.For || keyword == CSharpKeywords.Foreach || keyword == CSharpKeywords.While || keyword == CSharpKeywords.Switch ||
            (keyword == CSharpKeywords.Using && TextUtil.StartsWith(TextUtil.RemoveWhitespace(line), CSharpKeywords.Using + "(")) || keyword == "lock" || keyword == "fixed")
            hasParenthesizedHeader = true;
        else if (CodeText.StartsWithAt(restOfLine, 0, CSharpKeywords.Case, false, true))
        {
            int caseColonIndex = CodeText.IndexOfCode(line, ':', 0);
            if (caseColonIndex > -1)
                keywordLength = line.Substring(0, caseColonIndex + 1).AsSpan().Trim().Length;
        }
        else if (line.IndexOf(':') > -1) // a label, not the false part of a conditional operator
        {
            int colonIndex = CodeText.IndexOfCode(restOfLine, ':', 0);

            if (colonIndex > -1)
            {
                int questionMarkIndex = restOfLine.IndexOf('?');
                if (questionMarkIndex == -1 || questionMarkIndex > colonIndex)
                {
                    if (colonIndex == restOfLine.Length - 1 || restOfLine[colonIndex + 1] != ':')
                    {
                        if (Identifiers.IsIdentifier(restOfLine.Substring(0, colonIndex).TrimEnd()))
                            keywordLength = colonIndex + 1;
                    }
                }
            }
        }

        // A parenthesised header such as if (a) b(); splits after the ) that closes the header. An
        // unclosed header continues on the next line. A header without ( and without ; also
        // continues, as catch does when its ( is on the next line.
        if (hasParenthesizedHeader)
        {
            int leftParenIndex = line.IndexOf('(');
            if (leftParenIndex > -1)
            {
                int rightParenIndex = Enclosures.GetClosingIndex(line, leftParenIndex);
                if (rightParenIndex > -1 && rightParenIndex < line.Length)
                {
                    splitIndex = rightParenIndex;
                    return;
                }

                continuesOnNextLine = true;
                return;
            }

            if (!line.EndsWith(';'))
            {
                continuesOnNextLine = true;
                return;
            }
        }
        else if (keywordLength > 0)
        {
            if (restOfLine.Length > keywordLength)
                splitIndex = CodeText.GetLeadingWhitespace(line).Length + keywordLength - 1;
            return;
        }

        // Scans the line left to right, skipping string and char literals and each bracketed
        // group. An unterminated literal or group means continuation. The first ; that is not last
        // splits after it. A } followed by text other than = or while splits before it. A { that
        // opens a block, rather than an initializer, with expression or pattern, splits before it.
        int index2 = -1;
        while (index2 < line.Length - 1 && (index2 = line.IndexOfAny(_StatementSearchCharacters, index2 + 1)) > -1)
        {
            if (AppCore.ThreadWasAborted)
                return;

            char currentChar = line[index2];

            if (currentChar == '"')
            {
                index2 = CodeText.GetStringLiteralEnd(line, index2);
                if (index2 == -1)
                {
                    continuesOnNextLine = true;
                    return;
                }
            }
            else if (currentChar == '\'')
            {
                index2 = CodeText.GetCharLiteralEnd(line, index2);
                if (index2 == -1)
                {
                    continuesOnNextLine = true;
                    return;
                }
            }
            else if (currentChar == ';')
            {
                if (index2 < line.Length - 1)
                {
                    // multiple statements on one line
                    splitIndex = index2;
                }
                return;
            }
            else if (currentChar == '}')
            {
                if (index2 < line.Length - 1 && CodeText.NextChar(line, index2 + 1) != '=' && !CodeText.StartsWithAt(line, index2 + 1, CSharpKeywords.While, true, true))
                {
                    // multiple statements on one line
                    splitIndex = index2 - 1;
                    return;
                }
            }
            else if (currentChar == '{')
            {
                char previousChar = CodeText.PreviousChar(line, index2 - 1);
                // A { after ] splits only when the bracket group follows new or this, as in an
                // indexer header this[int i] {.
                if (previousChar == ']')
                {
                    int previousTokenIndex = line.LastIndexOf(']', index2 - 1);
                    int leftSquareBracketIndex = Enclosures.GetOpeningIndex(line, previousTokenIndex);
                    if (leftSquareBracketIndex > -1 && (Identifiers.GetPrecedingName(line, leftSquareBracketIndex - 1) == CSharpKeywords.NewOperator || Identifiers.GetPrecedingName(line, leftSquareBracketIndex - 1) == CSharpKeywords.This))
                    {
                        splitIndex = index2 - 1;
                        return;
                    }
                }
                else
                {
                    if (previousChar == ')')
                    {
                        int previousTokenIndex = line.LastIndexOf(')', index2);
                        int leftParenIndex = Enclosures.GetOpeningIndex(line, previousTokenIndex);
                        // is (...) { is a pattern whose braces are skipped as a group.
                        if (leftParenIndex > -1 && CodeText.EndsWithAt(line, leftParenIndex - 1, "is", true, true))
                        {
                            index2 = Enclosures.GetClosingIndex(line, index2);
                            if (index2 == -1)
                            {
                                continuesOnNextLine = true;
                                return;
                            }
                            continue;
                        }
                    }

                    // A { right after = is an initializer value. So is one after new or with, or
                    // after a new expression whose type, once its arguments and type arguments are
                    // removed, is an identifier, as in new Foo(1) {. Property patterns after is,
                    // or and and are skipped. Any other {, such as after void M(), opens a block
                    // and splits.
                    if (previousChar != '=')
                    {
                        bool isInitializer = false;
                        string previousWord = Identifiers.GetPreviousWord(line, index2 - 1);
                        if (previousWord == CSharpKeywords.New)
                            isInitializer = true;
                        else if (previousWord == "with")
                            isInitializer = true;
                        else
                        {
                            if (previousWord == "is" || previousWord == "or" || previousWord == "and")
                            {
                                index2 = Enclosures.GetClosingIndex(line, index2);
                                if (index2 == -1)
                                {
                                    continuesOnNextLine = true;
                                    return;
                                }
                                continue;
                            }

                            int searchLimitIndex;
                            if (previousChar == ')')
                            {
                                int previousIndex = line.LastIndexOf(')', index2 - 1);
                                int argumentsOpenIndex = Enclosures.GetOpeningIndex(line, previousIndex);
                                if (argumentsOpenIndex > -1)
                                    searchLimitIndex = argumentsOpenIndex;
                                else
                                {
                                    if (index2 == line.Length - 1)
                                    {
                                        continuesOnNextLine = true;
                                        return;
                                    }
                                    index2 = Enclosures.GetClosingIndex(line, index2);
                                    if (index2 != -1)
                                        continue;

                                    continuesOnNextLine = true;
                                    return;
                                }
                            }
                            else
                                searchLimitIndex = index2;

                            int newKeywordIndex = CodeText.LastIndexOfWord(line, CSharpKeywords.New, searchLimitIndex, true);
                            if (newKeywordIndex > -1 && newKeywordIndex < searchLimitIndex)
                            {
                                int typeStartIndex = newKeywordIndex + CSharpKeywords.New.Length;
                                string initializer = line.Substring(typeStartIndex, index2 - typeStartIndex).Trim();
                                if (initializer == "()")
                                    isInitializer = true;
                                else
                                {
                                    // now remove any argument list
                                    if (initializer.EndsWith(')'))
                                    {
                                        int parenIndex = Enclosures.GetOpeningIndex(initializer, initializer.Length - 1);
                                        if (parenIndex > -1)
                                            initializer = initializer.Substring(0, parenIndex).TrimEnd();
                                    }
                                    // now remove any angle bracket content
                                    if (initializer.EndsWith('>'))
                                    {
                                        int angleIndex = Enclosures.GetOpeningIndex(initializer, initializer.Length - 1);
                                        if (angleIndex > -1)
                                            initializer = initializer.Substring(0, angleIndex).TrimEnd();
                                    }
                                    if (initializer.Length > 0 && Identifiers.IsIdentifier(initializer))
                                        isInitializer = true;
                                }
                            }
                        }

                        if (!isInitializer)
                        {
                            splitIndex = index2 - 1;
                            return;
                        }
                    }
                }

                // Initializer braces are skipped to their partner. If they do not close on the
                // line, the statement continues and the brace's position is reported.
                int braceIndex = index2;
                index2 = Enclosures.GetClosingIndex(line, index2);
                if (index2 == -1)
                {
                    unterminatedBraceIndex = braceIndex;
                    continuesOnNextLine = true;
                    return;
                }
            }
            else if (currentChar == '[')
            {
                index2 = Enclosures.GetClosingSquareIndex(line, index2);
                if (index2 == -1)
                {
                    continuesOnNextLine = true;
                    return;
                }
                string compactLine = TextUtil.RemoveWhitespace(restOfLine);
                // An assembly or module attribute that ends the line is complete.
                if (index2 == line.Length - 1 && (TextUtil.StartsWith(compactLine, "[assembly") || TextUtil.StartsWith(compactLine, "[module")))
                    return;
            }
            else if (currentChar == '(')
            {
                int openParenIndex = index2;
                index2 = Enclosures.GetClosingIndex(line, index2);
                // An unclosed ( means continuation, with some exceptions. A lambda ending the line
                // with its block on the next line continues only inside a this or base
                // initializer. switch followed by { on the next line is complete. switch { on the
                // same line splits before the {.
                if (index2 == -1)
                {
                    if (nextLine.StartsWith('{') && TextUtil.EndsWith(line, "=>") && TextUtil.IndexOf(line, "=>", openParenIndex) == line.Length - "=>".Length)
                    {
                        if (CodeText.IndexOfCode(line, ": this", 0, true) > -1 || CodeText.IndexOfCode(line, ":this", 0, true) > -1 || CodeText.IndexOfCode(line, ": base", 0, true) > -1 || CodeText.IndexOfCode(line, ":base", 0, true) > -1)
                        {
                            continuesOnNextLine = true;
                        }
                        return;
                    }
                    if (TextUtil.EndsWith(line, " switch") && nextLine.StartsWith('{'))
                        return;
                    if (TextUtil.EndsWith(line, " switch {") || TextUtil.EndsWith(line, " switch{"))
                    {
                        splitIndex = line.LastIndexOf('{') - 1;
                        return;
                    }

                    continuesOnNextLine = true;
                    return;
                }

                // a lambda with a block body inside the parentheses
                int arrowIndex = openParenIndex;
                // Inside a closed group, a lambda body in braces is split off so the block gets
                // its own lines. Run(() => { x(); }) splits before the {. An arrow followed by
                // another parameter list and { splits after that list. Arrows in this(...) or
                // base(...) arguments are left.
                while ((arrowIndex = CodeText.IndexOfCode(line, "=>", arrowIndex + 1, true)) > -1 && arrowIndex < index2)
                {
                    if (AppCore.ThreadWasAborted)
                        return;

                    char charAfterArrow = CodeText.NextChar(line, arrowIndex + "=>".Length);
                    if (charAfterArrow == '(')
                    {
                        int lambdaOpenParenIndex = line.IndexOf('(', arrowIndex);
                        int lambdaCloseParenIndex = Enclosures.GetClosingIndex(line, lambdaOpenParenIndex);
                        if (lambdaCloseParenIndex > -1 && CodeText.NextChar(line, lambdaCloseParenIndex + 1) == '{')
                        {
                            splitIndex = lambdaCloseParenIndex;
                            return;
                        }
                    }
                    else if (charAfterArrow == '{')
                    {
                        if (Enclosures.IsEnclosed(line, index2 - 1, EnclosureKind.Round, out int enclosingCloseIndex))
                        {
                            int enclosingOpenIndex = Enclosures.GetOpeningIndex(line, enclosingCloseIndex);
                            if (enclosingOpenIndex > -1 && (CodeText.EndsWithAt(line, enclosingOpenIndex, "this(", false, true) || CodeText.EndsWithAt(line, enclosingOpenIndex, "base(", false, true)))
                                continue;
                        }

                        int lambdaBraceIndex = line.IndexOf('{', arrowIndex + "=>".Length);
                        splitIndex = lambdaBraceIndex - 1;
                        return;
                    }
                }
            }
        }

        // No split was found, so the next line decides. If it starts with {, this line continues
        // when it ends in ] (other than an indexer header), an unmatched ), =, with, or new()
        // outside a where clause, or when it ends in an unterminated new Type(...). A method
        // header such as void M() is complete. If it starts with }, a line containing { continues.
        // Any other next line means continuation.
        if (nextLine.StartsWith('{'))
        {
            if (restOfLine.EndsWith(']'))
            {
                if (!DeclarationInfo.IsIndexerDeclaration(line))
                {
                    continuesOnNextLine = true;
                    return;
                }
            }
            else
            {
                if (restOfLine.EndsWith(')') && Enclosures.GetOpeningIndex(restOfLine, restOfLine.Length - 1) == -1)
                {
                    continuesOnNextLine = true;
                    return;
                }
                if (restOfLine.EndsWith('='))
                {
                    continuesOnNextLine = true;
                    return;
                }
                if (CodeText.EndsWithAt(restOfLine, restOfLine.Length - 1, "with", true, true))
                {
                    continuesOnNextLine = true;
                    return;
                }
                if (CodeText.EndsWithAt(restOfLine, restOfLine.Length - 1, "new()", false, true) && CodeText.IndexOfWord(restOfLine, "where", 0, true) == -1)
                {
                    continuesOnNextLine = true;
                    return;
                }

                // an object creation whose initializer starts on the next line
                int searchIndex = line.Length;
                // The last new that is not inside parentheses is taken as the object creation.
                do
                {
                    searchIndex = CodeText.LastIndexOfWord(line, CSharpKeywords.New, searchIndex - 1, true);
                } while (searchIndex > -1 && Enclosures.IsEnclosed(line, searchIndex, EnclosureKind.Round));

                if (searchIndex > -1 && line.IndexOf(';', searchIndex) == -1)
                {
                    if (searchIndex + CSharpKeywords.New.Length == line.Length)
                    {
                        continuesOnNextLine = true;
                        return;
                    }
                    string createdType = line.Substring(searchIndex + CSharpKeywords.New.Length).Trim();
                    if (createdType.EndsWith(')'))
                    {
                        int parenIndex = Enclosures.GetOpeningIndex(createdType, createdType.Length - 1);
                        if (parenIndex > -1)
                            createdType = createdType.Substring(0, parenIndex).TrimEnd();
                    }
                    if (createdType.EndsWith('>'))
                    {
                        int angleIndex = Enclosures.GetOpeningIndex(createdType, createdType.Length - 1);
                        if (angleIndex > -1)
                            createdType = createdType.Substring(0, angleIndex).TrimEnd();
                    }

                    if (createdType.Length > 0 && Identifiers.IsIdentifier(createdType))
                    {
                        continuesOnNextLine = true;
                        return;
                    }
                }
            }
        }
        else if (nextLine.StartsWith('}'))
        {
            if (line.IndexOf('{') > -1)
            {
                continuesOnNextLine = true;
                return;
            }
        }
        else
        {
            continuesOnNextLine = true;
            return;
        }
    }

    /// <summary>
    /// Handles a line ending in switch whose block BlockFinder finds, and returns true whenever
    /// such a block exists. For Visual Basic, Java and Python, an expression-bodied method whose
    /// body is the switch gets braces and return, and false is returned. Otherwise the expression
    /// becomes a switch statement assigning a result variable declared before it. The original
    /// line, cut before the governing expression, ends with that variable. If parsing fails or no
    /// arm type can be inferred, everything is commented out.
    /// </summary>
    private static bool ConvertSwitchExpression(ref string line, List<string> codeLines, ref int index)
    {
        if (CodeText.EndsWithAt(line, line.Length - 1, CSharpKeywords.Switch, false, true) && BlockFinder.OpensBlock(line, codeLines, index, out int openBraceIndex))
        {
            if (TargetLanguage.IsVisualBasic || TargetLanguage.IsJava || TargetLanguage.IsPython)
            {
                // an expression-bodied method whose body is a switch expression gets a block with a return
                int switchKeywordIndex = TextUtil.LastIndexOf(line, CSharpKeywords.Switch);
                int arrowIndex = CodeText.LastIndexOfCode(line, "=>", switchKeywordIndex, true);
                if (arrowIndex > -1)
                {
                    string methodHeader = line.Substring(0, arrowIndex).TrimEnd();
                    if (DeclarationInfo.IsMethodHeader(methodHeader, "", out _, out _, out _))
                    {
                        string arrowAndBody = line.Substring(arrowIndex);
                        int blockEndIndex = BlockFinder.GetBlockEnd(codeLines, openBraceIndex);
                        string leadingWhitespace = CodeText.GetLeadingWhitespace(line);
                        codeLines.Insert(blockEndIndex + 1, leadingWhitespace + "}");
                        codeLines.Insert(index + 1, leadingWhitespace + "{");
                        // The header loses its arrow. The switch now follows return inside a new
                        // block whose closing brace sits after the switch block, and false lets
                        // the header and the switch lines go on through the normal steps.
                        codeLines.Insert(index + 2, leadingWhitespace + Formatting.Indentation + "return " + arrowAndBody.Substring("=>".Length).TrimStart());
                        line = methodHeader;
                        return false;
                    }
                }
            }

            bool parsed = DeclarationInfo.TryParseSwitchExpression(line, codeLines, openBraceIndex, out int closeBraceIndex, out int switchIndex, out string governingExpression);
            string resultDeclaration = "";

            if (parsed)
            {
                string leadingWhitespace = CodeText.GetLeadingWhitespace(line);
                string resultName = Formatting.SwitchResultName;
                var switchLines = new List<string>();
                // Where the governing expression starts in the line; the line is later cut there
                // and the result variable put in its place.
                int governingExpressionIndex = TextUtil.LastIndexOf(line, governingExpression, switchIndex);
                switchLines.Add(leadingWhitespace + CSharpKeywords.Switch + " (" + governingExpression + ")");

                // The { line and any line without an arrow are copied as they are. Arms become
                // case labels followed by an assignment to the result variable and break. The
                // discard arm _ becomes default:. A throw arm keeps the throw instead of
                // assigning.
                for (int i = openBraceIndex; i < closeBraceIndex; i++)
                {
                    string armLine = codeLines[i].TrimEnd();
                    if (CodeText.StartsWithAt(armLine, 0, Comments.SourceMarker, true, true))
                    {
                        switchLines.Add(armLine);
                    }
                    else if (armLine.AsSpan().TrimStart().Length == 0)
                    {
                        switchLines.Add(armLine);
                    }
                    else
                    {
                        Comments.ExtractTrailingComment(ref armLine, out string armComment);
                        bool addedCase = false;
                        string valueLine = "";
                        int armArrowIndex = TextUtil.IndexOf(armLine, "=>");
                        if (armArrowIndex > -1)
                        {
                            string armValue = armLine.Substring(armArrowIndex + "=>".Length).TrimStart().TrimEnd(',', ' ', '\t');

                            // The result type is inferred from the first arm whose value
                            // TypeInference can type, and mapped through TypeMapper when a mapping
                            // exists. Without any inferred type, the expression is commented out
                            // below.
                            if (resultDeclaration.Length == 0 && TypeInference.TryInferType(armValue, out string typeName, out string typeArguments, out string arraySuffix, true, false))
                            {
                                string mappedType = TypeMapper.Map(typeName);
                                if (mappedType.Length > 0)
                                    typeName = mappedType;
                                resultDeclaration = leadingWhitespace + typeName + typeArguments + arraySuffix + " " + resultName + ";";
                            }

                            if (CodeText.StartsWithAt(armLine, 0, '_', true))
                            {
                                string defaultLine = leadingWhitespace + Formatting.Indentation + "default:";
                                if (armComment.Length > 0)
                                    defaultLine = defaultLine + " " + Comments.SourceMarker + armComment;
                                switchLines.Add(defaultLine);
                            }
                            else
                            {
                                // or alternatives and commas in a pattern become separate case
                                // labels, and the arm's comment goes on the first. 1 or 2 => "low"
                                // gives case 1:, case 2:, result = "low"; and break;.
                                List<string> patterns = CodeText.SplitTopLevel(CodeText.ReplaceText(armLine.Substring(0, armArrowIndex).Trim(), " or ", ", ", true, true), ',', false);
                                for (int j = 0; j < patterns.Count; j++)
                                {
                                    string caseLine = leadingWhitespace + Formatting.Indentation + "case " + patterns[j].Trim() + ":";
                                    if (armComment.Length > 0)
                                    {
                                        caseLine = caseLine + " " + Comments.SourceMarker + armComment;
                                        armComment = "";
                                    }
                                    switchLines.Add(caseLine);
                                }
                            }

                            if (TextUtil.StartsWith(armValue, "throw "))
                                valueLine = leadingWhitespace + Formatting.Indentation + Formatting.Indentation + armValue + ";";
                            else
                                valueLine = leadingWhitespace + Formatting.Indentation + Formatting.Indentation + resultName + " = " + armValue + ";";
                            addedCase = true;
                        }
                        else
                        {
                            if (armComment.Length > 0)
                                armLine = armLine + " " + Comments.SourceMarker + armComment;
                            switchLines.Add(armLine);
                        }

                        if (valueLine.Length > 0)
                            switchLines.Add(valueLine);
                        if (addedCase)
                            switchLines.Add(leadingWhitespace + Formatting.Indentation + Formatting.Indentation + CSharpKeywords.Break + ";");
                    }
                }

                if (resultDeclaration.Length > 0)
                {
                    // The line is cut before the governing expression and ends with the result
                    // variable. Text after the closing } is appended, such as ;. If the } ends its
                    // line, a following line starting with ) is consumed and appended.
                    line = line.Substring(0, governingExpressionIndex) + resultName;

                    string closingLine = codeLines[closeBraceIndex].TrimEnd();
                    int closingCurlyIndex = closingLine.IndexOf('}');
                    if (closingCurlyIndex < closingLine.Length - 1)
                    {
                        line = line + closingLine.Substring(closingCurlyIndex + 1);
                    }
                    else
                    {
                        int followingLineIndex = LineAnalyzer.GetNextNonEmptyLineIndex(codeLines, closeBraceIndex + 1);
                        if (followingLineIndex > -1)
                        {
                            string followingLine = codeLines[followingLineIndex].Trim();
                            if (followingLine.StartsWith(')'))
                            {
                                codeLines[followingLineIndex] = "ignore";
                                line = line + followingLine;
                            }
                        }
                    }
                    switchLines.Add(closingLine.Substring(0, closingCurlyIndex + 1));

                    // The original block lines are consumed. The declaration, the switch lines and
                    // the shortened line are inserted after the current line, inside added braces
                    // when the statement is embedded.
                    for (int i = openBraceIndex; i <= closeBraceIndex; i++)
                    {
                        codeLines[i] = "ignore";
                    }

                    int insertIndex = index;
                    bool addedCurly = false;
                    if (StatementSplitter.IsEmbeddedStatement(codeLines, index))
                    {
                        insertIndex++;
                        codeLines.Insert(insertIndex, CodeText.IncreaseIndent(leadingWhitespace, Options.Current.IndentationSize) + "{");
                        addedCurly = true;
                    }

                    insertIndex++;
                    codeLines.Insert(insertIndex, resultDeclaration);

                    foreach (string switchLine in switchLines)
                    {
                        insertIndex++;
                        codeLines.Insert(insertIndex, switchLine);
                    }

                    insertIndex++;
                    codeLines.Insert(insertIndex, line);

                    if (addedCurly)
                    {
                        insertIndex++;
                        codeLines.Insert(insertIndex, CodeText.IncreaseIndent(leadingWhitespace, Options.Current.IndentationSize) + "}");
                    }
                }
            }

            // The line and the whole block are commented out. A following line starting with ), ,
            // or ; is commented too. For an embedded statement, an empty ; statement is added
            // after the last commented line so the parent still has a body.
            if (!parsed || resultDeclaration.Length == 0)
            {
                line = Comments.CommentOutStatement(line);
                int lastCommentedIndex;
                for (int i = openBraceIndex; i <= closeBraceIndex; i++)
                {
                    codeLines[i] = Comments.CommentOutLine(codeLines[i]);
                }

                if (closeBraceIndex + 1 < codeLines.Count)
                {
                    int followingLineIndex = LineAnalyzer.GetNextNonEmptyLineIndex(codeLines, closeBraceIndex + 1);
                    if (followingLineIndex > -1)
                    {
                        string followingLine = codeLines[followingLineIndex].TrimStart();
                        if (followingLine.StartsWith(')') || followingLine.StartsWith(',') || followingLine.StartsWith(';'))
                        {
                            lastCommentedIndex = followingLineIndex;
                            codeLines[followingLineIndex] = Comments.CommentOutLine(codeLines[followingLineIndex]);
                        }
                        else
                            lastCommentedIndex = closeBraceIndex;
                    }
                    else
                        lastCommentedIndex = closeBraceIndex;
                }
                else
                    lastCommentedIndex = closeBraceIndex;

                if (StatementSplitter.IsEmbeddedStatement(codeLines, index) && TextUtil.StartsWith(codeLines[lastCommentedIndex], Comments.SourceMarker))
                    codeLines.Insert(lastCommentedIndex + 1, CodeText.GetLeadingWhitespace(codeLines[lastCommentedIndex].Substring(Comments.SourceMarker.Length)) + ";");

                ConversionCommentWriter.Add(ConversionComments.SwitchExpressionNotConverted);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// new System.Nullable&lt;T&gt;(v) becomes v, and with no argument it becomes the null literal.
    /// When this was the whole initialiser of a var declaration outside any brackets, var becomes
    /// System.Nullable&lt;T&gt; so the type survives. var n = new System.Nullable&lt;int&gt;();
    /// becomes System.Nullable&lt;int&gt; n = followed by the null literal and ;.
    /// </summary>
    private static void ConvertNullableConstructors(ref string line)
    {
        int searchIndex = -1;
        while ((searchIndex = CodeText.IndexOfWord(line, "new System.Nullable", searchIndex + 1, true)) > 0)
        {
            if (CodeText.NextChar(line, searchIndex + "new System.Nullable".Length) == '<')
            {
                int leftAngleIndex = line.IndexOf('<', searchIndex);
                int rightAngleIndex = Enclosures.GetClosingAngleIndex(line, leftAngleIndex);
                if (rightAngleIndex > -1 && rightAngleIndex + 1 < line.Length && CodeText.NextChar(line, rightAngleIndex + 1) == '(')
                {
                    int leftParenIndex = line.IndexOf('(', rightAngleIndex + 1);
                    int rightParenIndex = Enclosures.GetClosingIndex(line, leftParenIndex);
                    if (rightParenIndex > -1)
                    {
                        string typeArguments = line.Substring(leftAngleIndex, 1 + rightAngleIndex - leftAngleIndex);
                        string argument = Enclosures.GetInnerContent(line, leftParenIndex, rightParenIndex);
                        if (argument.Length == 0)
                            line = TextUtil.ReplaceAt(line, searchIndex, 1 + rightParenIndex - searchIndex, KeywordConverter.NullLiteral);
                        else
                            line = TextUtil.ReplaceAt(line, searchIndex, 1 + rightParenIndex - searchIndex, argument);

                        if (CodeText.StartsWithAt(line, 0, "var ", true, true) && CodeText.PreviousChar(line, searchIndex - 1) == '=' && Enclosures.GetNestingLevel(line, line.LastIndexOf('=', searchIndex - 1)) == 0)
                        {
                            int varIndex = TextUtil.IndexOf(line, "var");
                            line = TextUtil.ReplaceAt(line, varIndex, "var".Length, "System.Nullable" + typeArguments);
                        }
                    }
                }
            }
        }
    }

    private static void ConvertBlockComments(List<string> codeLines)
    {
        StatementSplitter.Prepare(codeLines);
        bool insideComment = false;
        bool isDocComment = false;
        int index = -1;
        while (index < codeLines.Count - 1)
        {
            if (AppCore.ThreadWasAborted)
                return;

            ConversionCommentWriter.BeginLine();
            index++;
            int currentIndex = index;
            string line = codeLines[index];

            if (!insideComment)
            {
                if (CodeText.StartsWithAt(line, 0, Comments.SourceMarker, true, true))
                    continue;

                if (line.Trim() == "/**/")
                {
                    codeLines[index] = "ignore";
                    continue;
                }
            }

            ConvertBlockComment(ref line, codeLines, ref currentIndex, ref insideComment, ref isDocComment, out _);
            ConversionCommentWriter.InsertPending(codeLines, index, out int insertedCount);
            index += insertedCount;
            codeLines[index] = line;
        }
    }

    private static void ConvertBlockComment(ref string line, List<string> codeLines, ref int index, ref bool insideComment, ref bool isDocComment, out bool lineIsComment)
    {
        lineIsComment = false;

        if (insideComment)
        {
            int commentEndIndex = TextUtil.IndexOf(line, "*/");
            if (commentEndIndex > -1)
            {
                if (TargetLanguage.IsVisualBasic)
                {
                    line = line.Remove(commentEndIndex, 2);
                    if (isDocComment)
                        line = "///" + line;
                    else
                        line = "//" + line;
                }
                else if (TargetLanguage.IsPython)
                {
                    line = line.Remove(commentEndIndex, 2);
                    line = "//" + line;
                }
                else if (TextUtil.StartsWith(line, _MultilineCommentLeadingWhitespace))
                    line = _MultilineCommentLeadingWhitespace + MultilinePreserveMarker + line.Substring(_MultilineCommentLeadingWhitespace.Length);
                else
                    line = CodeText.GetLeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();

                lineIsComment = true;
                insideComment = false;
                isDocComment = false;
                return;
            }

            if (TargetLanguage.IsVisualBasic)
            {
                if (isDocComment)
                    line = "///" + line;
                else
                    line = "//" + line;
            }
            else if (TargetLanguage.IsPython)
                line = "//" + line;
            else if (TextUtil.StartsWith(line, _MultilineCommentLeadingWhitespace))
                line = _MultilineCommentLeadingWhitespace + MultilinePreserveMarker + line.Substring(_MultilineCommentLeadingWhitespace.Length);
            else
                line = CodeText.GetLeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();

            lineIsComment = true;
            return;
        }

        if (CodeText.IndexOfCode(line, "/*", 0, true) > -1)
        {
            _MultilineCommentLeadingWhitespace = "";
            int lineCommentIndex = Comments.IndexOfLineComment(line);
            int commentStartIndex = -1;
            while ((commentStartIndex = CodeText.IndexOfCode(line, "/*", commentStartIndex + 1, true)) > -1)
            {
                if (AppCore.ThreadWasAborted)
                    return;

                if (lineCommentIndex > -1 && lineCommentIndex < commentStartIndex)
                    continue;

                bool startsLine;
                if (CodeText.StartsWithAt(line, 0, "/*", true, true))
                    startsLine = true;
                else
                {
                    if (line[commentStartIndex - 1] == '/')
                        return;
                    startsLine = false;
                }

                if (CodeText.StartsWithAt(line, commentStartIndex, "/**", false, true))
                    isDocComment = true;

                int commentEndIndex = TextUtil.IndexOf(line, "*/", commentStartIndex + 2);
                if (commentEndIndex > -1 && commentEndIndex + 2 < line.Length && CodeText.StartsWithAt(line, commentEndIndex + 2, "/*", false, true))
                    commentEndIndex = TextUtil.IndexOf(line, "*/", commentEndIndex + 2);

                if (commentEndIndex == -1)
                {
                    insideComment = true;
                    if (startsLine)
                    {
                        if (TargetLanguage.IsVisualBasic)
                        {
                            if (isDocComment)
                                line = "///" + line.Remove(commentStartIndex, 3);
                            else
                                line = "//" + line.Remove(commentStartIndex, 2);
                        }
                        else if (TargetLanguage.IsPython)
                            line = "//" + line.Remove(commentStartIndex, 2);
                        else
                        {
                            _MultilineCommentLeadingWhitespace = CodeText.GetLeadingWhitespace(line);
                            line = CodeText.GetLeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();
                            commentStartIndex += MultilinePreserveMarker.Length;
                        }
                        lineIsComment = true;
                    }
                    else
                    {
                        if (CodeText.PreviousChar(line, commentStartIndex - 1) == '{')
                        {
                            // the comment follows an opening brace: move both onto their own lines
                            int braceIndex = line.LastIndexOf('{', commentStartIndex);
                            string commentText = line.Substring(commentStartIndex);
                            index++;
                            codeLines.Insert(index, CodeText.GetLeadingWhitespace(line) + "{");
                            index++;
                            codeLines.Insert(index, CodeText.GetLeadingWhitespace(line) + commentText);
                            line = line.Substring(0, braceIndex).TrimEnd();
                            insideComment = false;
                            isDocComment = false;
                            return;
                        }

                        if (TargetLanguage.IsVisualBasic)
                        {
                            if (isDocComment)
                                line = TextUtil.ReplaceAt(line, commentStartIndex, 3, "//''");
                            else
                                line = TextUtil.ReplaceAt(line, commentStartIndex, 2, "//");
                        }
                        else if (TargetLanguage.IsPython)
                            line = TextUtil.ReplaceAt(line, commentStartIndex, 2, "//");
                        else
                        {
                            line = line.Insert(commentStartIndex, MultilinePreserveMarker);
                            commentStartIndex += MultilinePreserveMarker.Length;
                        }
                    }
                }
                else if (line.Length > commentEndIndex + 2 && !string.IsNullOrWhiteSpace(line.Substring(commentEndIndex + 2)))
                {
                    // code follows the comment on the same line: drop the comment
                    if (startsLine)
                        line = CodeText.GetLeadingWhitespace(line) + line.Substring(commentEndIndex + 2).Trim();
                    else
                    {
                        line = line.Substring(0, commentStartIndex) + line.Substring(commentEndIndex + 2);
                        CodeText.CollapseSpaces(ref line);
                    }
                    isDocComment = false;
                }
                else
                {
                    // A comment that starts and ends on this line with nothing after it becomes a
                    // line comment for Visual Basic and Python. Other targets get the preserve
                    // marker with the original text.
                    if (startsLine)
                    {
                        if (TargetLanguage.IsVisualBasic)
                        {
                            line = line.Remove(commentEndIndex, 2);
                            if (isDocComment)
                                line = TextUtil.ReplaceAt(line, commentStartIndex, 3, "///");
                            else
                                line = TextUtil.ReplaceAt(line, commentStartIndex, 2, "//");
                        }
                        else if (TargetLanguage.IsPython)
                        {
                            line = line.Remove(commentEndIndex, 2);
                            line = TextUtil.ReplaceAt(line, commentStartIndex, 2, "//");
                        }
                        else
                        {
                            line = CodeText.GetLeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();
                            commentStartIndex += MultilinePreserveMarker.Length;
                        }
                        lineIsComment = true;
                    }
                    else
                    {
                        line = line.Remove(commentEndIndex, 2);
                        if (isDocComment && TargetLanguage.IsVisualBasic)
                            line = TextUtil.ReplaceAt(line, commentStartIndex, 3, "//''");
                        else
                            line = TextUtil.ReplaceAt(line, commentStartIndex, 2, "//");
                    }
                    isDocComment = false;
                }
            }
        }
    }

    /// <summary>
    /// Normalises the spacing of :this( and :base(, then splits the line at the first one found in
    /// code, checking this before base. Foo(int x) : this(x, 0) leaves Foo(int x) in line and
    /// this(x, 0) in initializer. The spacing change stays in line even when false is returned.
    /// </summary>
    private static bool ExtractConstructorInitializer(ref string line, out string initializer)
    {
        initializer = "";

        line = CodeText.ReplaceText(line, ": this", ":this", false, true);
        line = CodeText.ReplaceText(line, ":this (", ":this(", false, true);
        int thisIndex = CodeText.IndexOfCode(line, ":this(", 0, true);
        if (thisIndex > -1)
        {
            initializer = line.Substring(thisIndex + 1).TrimStart();
            line = line.Substring(0, thisIndex).TrimEnd();
            return true;
        }

        line = CodeText.ReplaceText(line, ": base", ":base", false, true);
        line = CodeText.ReplaceText(line, ":base (", ":base(", false, true);
        int baseIndex = CodeText.IndexOfCode(line, ":base(", 0, true);
        if (baseIndex > -1)
        {
            initializer = line.Substring(baseIndex + 1).TrimStart();
            line = line.Substring(0, baseIndex).TrimEnd();
            return true;
        }

        return false;
    }
}
