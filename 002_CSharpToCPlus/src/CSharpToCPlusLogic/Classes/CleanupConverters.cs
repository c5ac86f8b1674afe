/*
 * Rewrites C# during clean-up so that later passes see fewer syntax forms. Some directives are
 * dropped, range and index spacing is closed up, and #if true and #if false blocks are settled
 * over the list of lines. Tuple types and literals become Tuple forms, "is {}" patterns become
 * null tests, and collection expressions become creations. The ref methods leave the line
 * untouched when their pattern doesn't match. The last few classes only forward to TypeLookup,
 * TypeClassifier and _g2357.
 */
using System.Collections.Generic;

// Newer C# syntax written in the forms that the later passes read.
internal static class SyntaxUpgrader
{
    // directives with no C++ counterpart are dropped
    internal static void ConvertDirective(ref string line)
    {
        string directive = TextUtil.RemoveWhitespace(line);
        if (directive.StartsWith("#nullable", StringComparison.Ordinal) || directive.StartsWith("#pragmachecksum", StringComparison.Ordinal))
            line = "";
    }

    // "a .. b" is written "a..b", as the later passes look for it
    internal static void ConvertRanges(ref string line)
    {
        int rangeIndex = -1;
        while ((rangeIndex = CodeText.IndexOfCode(line, "..", rangeIndex + 1, true)) > -1)
        {
            // Spaces after ".." always go, but spaces before go only when an operand precedes
            // them: "x[1 .. 3]" becomes "x[1..3]", while "[ .. 3]" becomes "[ ..3]" and
            // indentation stays.
            int end = rangeIndex + 2;
            while (end < line.Length && line[end] == ' ')
                end++;
            int start = rangeIndex;
            while (start > 0 && line[start - 1] == ' ')
                start--;
            if (start == 0 || line[start - 1] == '[' || line[start - 1] == ',')
                start = rangeIndex;

            line = line.Substring(0, start) + ".." + line.Substring(end);
            rangeIndex = start + 1;
        }
    }

    // "[ ^ n ]" is written "[^n]", as the later passes look for it
    internal static void ConvertIndexes(ref string line)
    {
        int caretIndex = -1;
        while ((caretIndex = CodeText.IndexOfCode(line, '^', caretIndex + 1)) > -1)
        {
            int before = caretIndex - 1;
            while (before > -1 && line[before] == ' ')
                before--;
            // Only a caret after '[' or '.' is an index from the end; "a ^ b" is left as XOR, as
            // is a caret after ','.
            if (before == -1 || (line[before] != '[' && line[before] != '.'))
                continue;

            int after = caretIndex + 1;
            while (after < line.Length && line[after] == ' ')
                after++;
            // Spaces around the caret are removed, so "a[ ^ 1]" becomes "a[^1]", and the search
            // goes on from the caret's new place.
            line = line.Substring(0, before + 1) + "^" + line.Substring(after);
            caretIndex = before + 1;
        }
    }
}

// Preprocessor lines that clean-up settles itself.
internal static class DirectiveHandler
{
    // #region lines are dropped here when the options remove regions
    internal static void HandleRegion(string line, List<string> codeLines, int index, out bool handled)
    {
        string directive = TextUtil.RemoveWhitespace(line);
        // handled is true only when regions are to be removed and the line is a #region or
        // #endregion directive, in any spacing.
        handled = Options.Current.RegionHandling == Copyright_LorriVik_g711.RemoveRegion && (directive.StartsWith("#region", StringComparison.Ordinal) || directive.StartsWith("#endregion", StringComparison.Ordinal));
    }

    // "#if true" and "#if false" are settled: the dead part and the directive lines go
    internal static void HandleConditional(string line, List<string> codeLines, int index, out bool handled)
    {
        handled = false;
        string directive = TextUtil.RemoveWhitespace(line);
        bool isTrue = directive == "#iftrue" || directive == "#if(true)";
        if (!isTrue && directive != "#iffalse" && directive != "#if(false)")
            return;

        // keep says whether the lines being scanned stay. depth counts nested #if blocks so that
        // their #else and #endif aren't taken for this block's, and while keep is false the nested
        // lines are marked too.
        bool keep = isTrue;
        int depth = 0;
        for (int i = index + 1; i < codeLines.Count; i++)
        {
            string current = TextUtil.RemoveWhitespace(codeLines[i]);
            if (current.StartsWith("#if", StringComparison.Ordinal))
                depth++;
            else if (depth > 0 && current.StartsWith("#endif", StringComparison.Ordinal))
                depth--;
            else if (depth == 0 && current.StartsWith("#endif", StringComparison.Ordinal))
            {
                // Lines are marked "ignore" in place rather than removed, so the list's indexes
                // stay valid. handled is set only here and at an #elif, so with no matching #endif
                // it stays false even if lines were marked.
                codeLines[i] = "ignore";
                handled = true;
                return;
            }
            else if (depth == 0 && (current.StartsWith("#else", StringComparison.Ordinal) || current.StartsWith("#elif", StringComparison.Ordinal)))
            {
                if (current.StartsWith("#elif", StringComparison.Ordinal) && !keep)
                {
                    // In an #if false block an #elif starts the live part: "  #elif DEBUG" becomes
                    // "  #if DEBUG", and the rest of the chain, with its #endif, is left in place
                    // as an ordinary #if.
                    codeLines[i] = CodeText.GetLeadingWhitespace(codeLines[i]) + "#if" + codeLines[i].TrimStart().Substring("#elif".Length);
                    handled = true;
                    return;
                }
                // At #else an #if false block switches to keeping lines and an #if true block to
                // dropping them; the #else line itself is marked.
                keep = !keep && current.StartsWith("#else", StringComparison.Ordinal);
                codeLines[i] = "ignore";
                continue;
            }

            if (!keep)
                codeLines[i] = "ignore";
        }
    }
}

// Tuples written as the System.Tuple forms that the type conversion turns into std::tuple.
internal static class TupleConverter
{
    internal static void ConvertTupleTypes(ref string line)
    {
        // "System.ValueTuple<int, string>" becomes "Tuple<int, string>"; the qualified name is
        // replaced before the bare one.
        line = CodeText.ReplaceWord(line, "System.ValueTuple", "Tuple", true, true);
        line = CodeText.ReplaceWord(line, "ValueTuple", "Tuple", true, true);
    }

    // "return (a, b);" and "x = (a, b);" create a tuple
    internal static void ConvertTupleLiterals(ref string line)
    {
        string trimmed = line.TrimEnd();
        if (!trimmed.EndsWith(");"))
            return;

        int openIndex = Enclosures.GetOpeningIndex(trimmed, trimmed.Length - 2);
        if (openIndex < 1)
            return;

        string before = trimmed.Substring(0, openIndex).TrimEnd();
        // Comparison operators are ruled out, so "x == (a, b);" is left. A call such as "x = f(a,
        // b);" is left too, because before then ends with the name f.
        bool isAssigned = before.EndsWith('=') && !before.EndsWith("==") && !before.EndsWith("!=") && !before.EndsWith("<=") && !before.EndsWith(">=");
        bool isReturned = before.TrimStart() == Keywords.Return;
        if (!isAssigned && !isReturned)
            return;
        if (isAssigned && (before.TrimStart().StartsWith('(') || before.TrimStart().StartsWith("var (", StringComparison.Ordinal)))
            return;  // a deconstruction

        string content = Enclosures.GetInnerContent(trimmed, openIndex, trimmed.Length - 2);
        // A single parenthesized value such as "return (a);" isn't a tuple; "return (a, b);"
        // becomes "return Tuple.Create(a, b);".
        if (CodeText.SplitTopLevel(content, ',', false).Count < 2)
            return;

        line = line.Substring(0, openIndex) + "Tuple.Create" + line.Substring(openIndex);
    }
}

// Patterns that have a plain C# equivalent.
internal static class PatternConverter
{
    // "x is {}" tests for not null
    internal static void Convert(ref string line)
    {
        // "if (o is not {})" becomes "if (o == null)"; the spaced and unspaced spellings are both
        // replaced.
        line = CodeText.ReplaceWord(line, "is not { }", "== null", true, true);
        line = CodeText.ReplaceWord(line, "is not {}", "== null", true, true);
        line = CodeText.ReplaceWord(line, "is { }", "!= null", true, true);
        line = CodeText.ReplaceWord(line, "is {}", "!= null", true, true);
    }
}

// C# 12 collection expressions written as object and array creations.
internal static class CollectionConverter
{
    private static readonly HashSet<string> _GenericInterfaces = ["IEnumerable", "ICollection", "IList", "IReadOnlyList", "IReadOnlyCollection", "System.Collections.Generic.IEnumerable", "System.Collections.Generic.ICollection", "System.Collections.Generic.IList", "System.Collections.Generic.IReadOnlyList", "System.Collections.Generic.IReadOnlyCollection"];

    // "Type name = [a, b];" becomes "Type name = new Type {a, b};"
    internal static void Convert(ref string line, bool usesSystemCollections)
    {
        string trimmed = line.TrimEnd();
        int openIndex = CodeText.IndexOfCode(line, "= [", 0, true);
        if (openIndex == -1 || !trimmed.EndsWith("];"))
            return;
        openIndex += "= ".Length;
        // The bracket opened after '=' must close just before the final ';', so "x = [1][0];" and
        // other lines with more after the list are left.
        if (Enclosures.GetClosingIndex(line, openIndex) != trimmed.Length - 2)
            return;

        string left = line.Substring(0, openIndex - "= ".Length).TrimEnd();
        string name = LineAnalyzer.GetOperandBefore(left, left.Length, OperandBoundary.None).Trim();
        string type = LineAnalyzer.GetOperandBefore(left, left.Length - name.Length, OperandBoundary.None).Trim();
        // The last operand before '=' is taken as the name and the one before it as the type; the
        // line is left when either is empty, the type is var or the name isn't an identifier.
        if (name.Length == 0 || type.Length == 0 || type == "var" || !Identifiers.IsIdentifier(name))
            return;

        string items = Enclosures.GetInnerContent(line, openIndex, trimmed.Length - 2).Trim();
        foreach (string item in CodeText.SplitTopLevel(items, ',', false))
        {
            if (item.TrimStart().StartsWith("..", StringComparison.Ordinal))
                return;  // spread elements are left to the later passes
        }

        LineAnalyzer.SplitType(type, out string typeName, out string genericPart, out string arraySuffix);
        string creation;
        // An empty array literal becomes a zero-length creation: "int[] a = [];" gives "new
        // int[0]", while "int[] a = [1, 2];" gives "new int[] {1, 2}".
        if (arraySuffix.EndsWith("[]"))
            creation = items.Length == 0 ? "new " + type.Substring(0, type.Length - 2) + "[0]" : "new " + type + " {" + items + "}";
        else if (_GenericInterfaces.Contains(typeName) && genericPart.Length > 0)
            creation = "new System.Collections.Generic.List" + genericPart + (items.Length == 0 ? "()" : " {" + items + "}");
        else if (usesSystemCollections && _GenericInterfaces.Contains("System.Collections.Generic." + typeName) == false && (typeName == "IList" || typeName == "ICollection" || typeName == "IEnumerable"))
            creation = "new System.Collections.ArrayList" + (items.Length == 0 ? "()" : " {" + items + "}");
        else
            creation = "new " + type + (items.Length == 0 ? "()" : " {" + items + "}");

        // Everything after "= " is replaced, so the line ends with the creation and ';', and
        // trailing whitespace is dropped.
        line = line.Substring(0, openIndex) + creation + ";";
    }
}

// the dictionary types whose initializers may use "[key] = value"
internal static class CollectionTypes
{
    internal static IEnumerable<string> IndexInitializerTypes => TypeLookup.ConcreteDictionaryTypeNames;
}

internal static class TypeInference
{
    internal static bool TryInferType(string value, out string typeName, out string typeArguments, out string arraySuffix, bool allowVar, bool isField) => TypeClassifier.TryInferValueType(value, out typeName, out typeArguments, out arraySuffix, allowVar, isField);
}

// the C# spelling of a built-in type ("System.String" -> "string"; "" for other types): clean-up output is still C#
internal static class TypeMapper
{
    internal static string Map(string typeName) => _g2357._g2424(_g2357._g2420(typeName));
}
