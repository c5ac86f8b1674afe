/*
 * Text analysis for converting C# source lines into C++, working on raw strings one character at a
 * time. The operand searches walk outward from an index across identifiers, brackets, generic
 * arguments and literals; the declaration, pattern, type-splitting and operator helpers build on
 * them. Bracket matching, literal bounds and code-only searches come from Enclosures, CodeText and
 * Identifiers. Statement placement takes two steps: GetInsertionPoint classifies a line, and its
 * result goes to InsertDeclaration or InsertStatement, which queue text in a StringBuilder, splice
 * it into the line or insert it into the line list. The global using aliases and the TypeNames
 * class give other files further names for the same helpers and the same enum.
 */
global using Copyright_LorriVik_g2121 = LineAnalyzer;
global using TypeParser = LineAnalyzer;
global using QualifierOptions = OperandBoundary;

using System.Collections.Generic;
using System.Text;

// where an operand search stops
internal enum OperandBoundary
{
    /// <summary>
    /// No unary prefix handling in GetOperandBefore, but GetOperandAfter still skips the prefixes
    /// '!', '-', '~' and '+'.
    /// </summary>
    None,
    /// <summary>
    /// GetOperandAfter skips no unary prefixes, so an operand must begin right after the
    /// whitespace; IsVariableDeclaration uses it to read a type and then a name.
    /// </summary>
    Equality,
    /// <summary>
    /// Widens both searches over unary prefixes, and GetOperandAfter also steps over '*' and
    /// '&amp;'.
    /// </summary>
    UnaryOps
}

// the kind of statement a line is, which decides where code that must run before it can go
internal enum InsertionPoint
{
    /// <summary>
    /// The default for any line that no block keyword starts; only here does InsertDeclaration add
    /// a trailing statement.
    /// </summary>
    Statement,
    OtherBlock,
    /// <summary>
    /// A switch header stands apart from the other block headers.
    /// </summary>
    SwitchBlock,
    /// <summary>
    /// The closing line of a do-while, either "} while (...)" or a "while (...);" line ending in
    /// ';'.
    /// </summary>
    DoWhileBlock
}

// Expression, operand and type-text helpers for one line of C# code, and searches over the lines of a file.
internal static class LineAnalyzer
{
    /// <summary>
    /// Longer symbols come before the single characters they start with, so GetOperatorAfter finds
    /// "==" rather than "=" and "&lt;&lt;" rather than "&lt;".
    /// </summary>
    private static readonly string[] _BinaryOperators = ["??", "==", "!=", "<=", ">=", "&&", "||", "<<", "+", "-", "*", "/", "%", "<", ">", "&", "|", "^", "="];
    private static readonly string[] _ControlKeywords = ["if", "for", "foreach", "while", "switch", "catch", "using", "lock", "fixed"];
    /// <summary>
    /// Words that can start a statement without being a type, so that IsVariableDeclaration turns
    /// down lines such as "return x;" or "break;".
    /// </summary>
    private static readonly HashSet<string> _StatementKeywords = ["return", "throw", "goto", "case", "break", "continue", "yield", "await", "else", "do", "new", "delete", "default"];
    /// <summary>
    /// Membership is tested after GetSimpleName, so "System.Collections.Generic.List&lt;int&gt;"
    /// matches "List"; the match is case-sensitive.
    /// </summary>
    private static readonly HashSet<string> _CollectionTypeNames = ["List", "HashSet", "LinkedList", "Queue", "Stack", "SortedSet", "Collection", "ObservableCollection"];
    private static readonly HashSet<string> _CollectionInterfaceNames = ["IEnumerable", "ICollection", "IList", "IReadOnlyList", "IReadOnlyCollection", "ISet", "Span", "ReadOnlySpan"];

    // the operand that ends just before index (with the whitespace between it and index)
    internal static string GetOperandBefore(string line, int index, OperandBoundary boundary)
    {
        // Starts at the character before index, clamped to the line's end, and skips back over
        // whitespace. For "foo.Bar(x) + y" with index 11 (the '+'), the walk goes ')' to '(' at 7,
        // then back through "foo.Bar", and returns "foo.Bar(x) ".
        int position = Math.Min(index, line.Length) - 1;
        while (position > -1 && char.IsWhiteSpace(line[position]))
            position--;

        // When the first non-space character cannot be part of an operand, start stays just after
        // it, and only the whitespace before index comes back; callers trim and test the length.
        int start = position + 1;
        while (position > -1)
        {
            char current = line[position];
            if (current == ')' || current == ']')
            {
                // A closing bracket jumps to its partner, so a call "Foo(x)" or an index "a[i]" is
                // taken as one piece; with no partner the operand ends here.
                int openIndex = Enclosures.GetOpeningIndex(line, position);
                if (openIndex == -1)
                    break;
                position = openIndex - 1;
            }
            else if (current == '>' && position > 0 && line[position - 1] != '=' && line[position - 1] != '-')
            {
                // Reached only for a '>' that is not part of "=>" or "->". It counts as the end of
                // generic arguments only when the matching '<' follows an identifier character, so
                // "List<int>" is taken whole, while in "a > b" FindOpeningAngle finds no '<' and
                // the walk stops.
                int openIndex = FindOpeningAngle(line, position);
                if (openIndex < 1 || !Identifiers.IsIdentifierChar(line[openIndex - 1]))
                    break;
                position = openIndex - 1;
            }
            else if (current == '"')
            {
                // A string literal is taken whole, together with any '@' or '$' prefixes before
                // its opening quote.
                int openIndex = CodeText.GetStringLiteralStart(line, position);
                if (openIndex == -1)
                    break;
                position = openIndex - 1;
                while (position > -1 && (line[position] == '@' || line[position] == '$'))
                    position--;
            }
            else if (Identifiers.IsIdentifierChar(current) || current == '.' || current == '@' || (current == '?' && position + 1 < line.Length && line[position + 1] == '.'))
                position--;
            else if (current == ':' && position > 0 && line[position - 1] == ':')  // a C++ qualified name (std::vector)
                position -= 2;
            else
                break;
            // start moves after each accepted step, so a break leaves it on the leftmost character
            // that belongs to the operand.
            start = position + 1;
        }

        if (boundary == OperandBoundary.UnaryOps)
        {
            // Widens the operand over unary prefixes, so "!done" or "-x" comes back with its sign.
            while (start > 0 && (line[start - 1] == '!' || line[start - 1] == '-' || line[start - 1] == '~'))
                start--;
        }

        // Nothing was found before index, or index lies past the line.
        if (start >= index || start >= line.Length)
            return "";
        return line.Substring(start, Math.Min(index, line.Length) - start);
    }

    // the operand that starts just after index (with the whitespace between index and it)
    internal static string GetOperandAfter(string line, int index, OperandBoundary boundary)
    {
        // Searches forward from the character after index; passing -1 makes the search start at
        // column 0.
        int position = index + 1;
        while (position < line.Length && char.IsWhiteSpace(line[position]))
            position++;

        if (boundary != OperandBoundary.Equality)
        {
            // Unary prefixes are stepped over, and they are still part of the returned text; with
            // UnaryOps, dereference '*' and address-of '&' count as prefixes too.
            while (position < line.Length && (line[position] == '!' || line[position] == '-' || line[position] == '~' || line[position] == '+' || (boundary == OperandBoundary.UnaryOps && (line[position] == '*' || line[position] == '&'))))
                position++;
        }

        // "new " is stepped over, so "new Foo(1)" comes back as one operand.
        if (position < line.Length && CodeText.StartsWithAt(line, position, "new ", false, true))
            position += "new ".Length;

        int operandStart = position;
        int end = position;
        while (position < line.Length)
        {
            char current = line[position];
            if (current == '(' || current == '[')
            {
                int closeIndex = Enclosures.GetClosingIndex(line, position);
                if (closeIndex == -1)
                    break;
                position = closeIndex + 1;
            }
            else if (current == '<' && position > 0 && Identifiers.IsIdentifierChar(line[position - 1]))
            {
                int closeIndex = Enclosures.GetClosingAngleIndex(line, position);
                if (closeIndex == -1)
                    break;
                position = closeIndex + 1;
            }
            else if (current == '"' || current == '\'')
            {
                // A string or char literal is taken whole up to its closing quote; an unclosed
                // literal ends the operand.
                int closeIndex = current == '"' ? CodeText.GetStringLiteralEnd(line, position) : CodeText.GetCharLiteralEnd(line, position);
                if (closeIndex == -1)
                    break;
                position = closeIndex + 1;
            }
            else if (Identifiers.IsIdentifierChar(current) || current == '.' || current == '@' || current == '$' || (current == '?' && position + 1 < line.Length && line[position + 1] == '.'))
                position++;
            else if (current == ':' && position + 1 < line.Length && line[position + 1] == ':')  // a C++ qualified name (std::vector)
                position += 2;
            else
                break;
            end = position;
        }

        // Prefixes with no operand after them count as no operand.
        if (end == operandStart)
            return "";
        // The result runs from index + 1, so leading whitespace, prefixes and "new " are kept. For
        // "x = -a.b(c);" with index 2, the text is " -a.b(c)" (start 3, end 11).
        return line.Substring(index + 1, end - index - 1);
    }

    private static int FindOpeningAngle(string line, int closeIndex)
    {
        // Walks back from a '>', counting '>' as depth up and '<' as depth down, and returns the
        // '<' that brings the depth to 0. Any character that cannot appear in a list of type
        // arguments gives -1, so comparisons such as "i > 0" are turned down.
        int depth = 0;
        for (int i = closeIndex; i > -1; i--)
        {
            if (line[i] == '>')
                depth++;
            else if (line[i] == '<')
            {
                depth--;
                if (depth == 0)
                    return i;
            }
            else if (line[i] != ',' && line[i] != '.' && line[i] != ' ' && line[i] != '[' && line[i] != ']' && line[i] != '?' && !Identifiers.IsIdentifierChar(line[i]))
                return -1;
        }
        return -1;
    }

    // is the '?' at index the conditional operator (rather than a nullable type)?
    internal static bool IsTernaryOperator(string line, int index)
    {
        // Reads the operand after the '?' and checks whether a ':' follows it. In "a ? b : c" the
        // operand " b" is followed by ':', so the '?' is the conditional operator; in "int? y = 0"
        // the operand " y" is followed by '=', so the '?' belongs to a nullable type.
        string operand = GetOperandAfter(line, index, OperandBoundary.UnaryOps);
        if (operand.Trim().Length == 0)
            return false;

        int afterOperand = index + 1 + operand.Length;
        while (afterOperand < line.Length && char.IsWhiteSpace(line[afterOperand]))
            afterOperand++;
        return afterOperand < line.Length && line[afterOperand] == ':';
    }

    // a space after control keywords, so that "if(" and "if (" read alike
    internal static void PrepareLine(ref string line)
    {
        // Only the first keyword found at the start of the trimmed line is handled, and the method
        // returns after inserting one space.
        string trimmed = line.TrimStart();
        foreach (string keyword in _ControlKeywords)
        {
            if (trimmed.StartsWith(keyword + "(", StringComparison.Ordinal))
            {
                // The keyword's end is measured on the full line by adding the indent length,
                // which is line.Length - trimmed.Length.
                int keywordEnd = line.Length - trimmed.Length + keyword.Length;
                line = line.Insert(keywordEnd, " ");
                return;
            }
        }
        // "else if(" begins with "else", which is not in the list, so it is handled on its own.
        if (trimmed.StartsWith("else if(", StringComparison.Ordinal))
            line = line.Insert(line.Length - trimmed.Length + "else if".Length, " ");
    }

    // in a snippet, a using directive needs no clean-up and is kept as it is
    internal static bool TryConvertWholeLine(ref string line)
    {
        string trimmed = line.Trim();
        if (!trimmed.StartsWith("using ", StringComparison.Ordinal) || !trimmed.EndsWith(';'))
            return false;

        // Reduces "using X;", "using static X;" and "using A = X;" to X. For "using A =
        // System.Collections.Generic.List<int>;" the target is
        // "System.Collections.Generic.List<int>".
        string target = trimmed.Substring("using ".Length).TrimEnd(';').Trim();
        if (target.StartsWith("static ", StringComparison.Ordinal))
            target = target.Substring("static ".Length).Trim();
        int equalsIndex = target.IndexOf('=');
        if (equalsIndex > -1)
            target = target.Substring(equalsIndex + 1).Trim();
        // A "using var" declaration, or a using with a '(' (one that takes a resource), is a
        // statement and not a directive. What remains must be an identifier once dots, angle
        // brackets, commas and spaces are removed: the example above becomes
        // "SystemCollectionsGenericListint".
        if (target.StartsWith("var ", StringComparison.Ordinal) || target.IndexOf('(') > -1 || !Identifiers.IsIdentifier(target.Replace(".", "").Replace("<", "").Replace(">", "").Replace(",", "").Replace(" ", "")))
            return false;

        // Only trailing whitespace is removed; the line is otherwise kept as written.
        line = line.TrimEnd();
        return true;
    }

    // the next line that is code (not blank, not a comment, not a directive); labels count as code when evaluateLabels is set
    internal static int GetNextCodeLineIndex(List<string> lines, int startIndex, bool evaluateLabels)
    {
        for (int i = Math.Max(startIndex, 0); i < lines.Count; i++)
        {
            string trimmed = lines[i].Trim();
            // Lines that consist of the marker "ignore", comments and preprocessor directives are
            // skipped like blank lines.
            if (trimmed.Length == 0 || trimmed == "ignore" || trimmed.StartsWith("//", StringComparison.Ordinal) || trimmed.StartsWith('#'))
                continue;
            // A line that is just "name:" is a label, and it is skipped unless evaluateLabels asks
            // for labels.
            if (!evaluateLabels && trimmed.EndsWith(':') && Identifiers.IsIdentifier(trimmed.TrimEnd(':').Trim()))
                continue;
            return i;
        }
        return -1;
    }

    internal static int NextCodeLineIndex(List<string> lines, int startIndex, bool evaluateLabels) => GetNextCodeLineIndex(lines, startIndex, evaluateLabels);

    internal static int GetNextNonEmptyLineIndex(List<string> lines, int startIndex)
    {
        for (int i = Math.Max(startIndex, 0); i < lines.Count; i++)
        {
            if (lines[i].Trim().Length > 0)
                return i;
        }
        return -1;
    }

    // look for text in lineCount lines from startIndex: at the start of a line, or anywhere; comment lines are skipped when noCommentsOrStrings is set
    internal static bool FindDirective(List<string> lines, string text, int startIndex, int lineCount, bool atLineStart, bool noCommentsOrStrings, out int foundIndex)
    {
        foundIndex = -1;
        for (int i = Math.Max(startIndex, 0); i < lines.Count && i < startIndex + lineCount; i++)
        {
            string trimmed = lines[i].Trim();
            if (noCommentsOrStrings && trimmed.StartsWith("//", StringComparison.Ordinal))
                continue;

            // atLineStart tests only the start of the trimmed line. Otherwise noCommentsOrStrings
            // searches code text through CodeText.IndexOfCode, while still accepting text at
            // column 0, and a plain search matches anywhere in the line.
            bool found = atLineStart ? trimmed.StartsWith(text, StringComparison.Ordinal) : (noCommentsOrStrings ? CodeText.IndexOfCode(trimmed, text, 0, true) > -1 || trimmed.IndexOf(text, StringComparison.Ordinal) == 0 : trimmed.IndexOf(text, StringComparison.Ordinal) > -1);
            if (found)
            {
                foundIndex = i;
                return true;
            }
        }
        return false;
    }

    internal static bool LinesContain(List<string> lines, string text, int startIndex, int lineCount, bool atLineStart, bool noCommentsOrStrings, out int foundIndex) => FindDirective(lines, text, startIndex, lineCount, atLineStart, noCommentsOrStrings, out foundIndex);

    // "x is Type _": the discard designation adds nothing to the type test
    internal static void ConvertDeclarationPatterns(ref string line)
    {
        int isIndex = -1;
        while ((isIndex = CodeText.IndexOfWord(line, "is", isIndex + 1, true)) > -1)
        {
            // The operand search starts at the 's' of "is", so the type begins after it. afterType
            // then points just past the type: in "if (o is Foo _)" the " _" follows "Foo" and ends
            // before ')', so it is removed and "if (o is Foo)" is left.
            string type = GetOperandAfter(line, isIndex + 1, OperandBoundary.None);
            int afterType = isIndex + 2 + type.Length;
            // The character after "_" must not continue an identifier, so a name such as "_x" is
            // kept.
            if (type.Trim().Length > 0 && CodeText.StartsWithAt(line, afterType, " _", false, true) && (afterType + 2 == line.Length || !Identifiers.IsIdentifierChar(line[afterType + 2])))
                line = line.Remove(afterType, 2);
        }
    }

    // "Type name = new(...)" gets the type written out: "Type name = new Type(...)"
    internal static void ConvertTargetTypedNew(ref string line)
    {
        int newIndex = CodeText.IndexOfCode(line, "new(", 0, true);
        if (newIndex == -1)
            newIndex = CodeText.IndexOfCode(line, "new (", 0, true);
        // A "new(" that follows an identifier character is part of a longer name, and one at
        // column 0 has no assignment before it.
        if (newIndex < 1 || Identifiers.IsIdentifierChar(line[newIndex - 1]))
            return;

        string left = line.Substring(0, newIndex).TrimEnd();
        // Only a plain assignment qualifies; the comparisons "==" and "!=" are left alone.
        if (!left.EndsWith('=') || left.EndsWith("==") || left.EndsWith("!="))
            return;

        left = left.TrimEnd('=').TrimEnd();
        // For "List<int> items = new();", left becomes "List<int> items", the name is "items", and
        // the type read before the name is "List<int>".
        string name = GetOperandBefore(left, left.Length, OperandBoundary.None).Trim();
        if (name.Length == 0 || !Identifiers.IsIdentifier(name))
            return;

        string type = GetOperandBefore(left, left.Length - name.Length, OperandBoundary.None).Trim();
        // "var" gives no type to write, and a modifier keyword where a type should be means there
        // is no declared type.
        if (type.Length == 0 || type == "var" || Keywords.IsModifierKeyword(type))
            return;

        int parenIndex = line.IndexOf('(', newIndex);
        // Everything from the '(' on is kept, so "new (" loses its space: the example becomes
        // "List<int> items = new List<int>();".
        line = line.Substring(0, newIndex) + "new " + type + line.Substring(parenIndex);
    }

    // split "Name<Args>[]" into the name, the generic part and the array suffix
    internal static void SplitType(string type, out string typeName, out string genericPart, out string arraySuffix)
    {
        type = type.Trim();
        arraySuffix = "";
        int suffixIndex = type.Length;
        // Peels array ranks, '?' and '*' off the end. For "Dictionary<string, int>[]?", the '?'
        // goes first, then "[]" up to its '['; the suffix is "[]?" and the name part is
        // "Dictionary<string, int>".
        while (suffixIndex > 0 && (type[suffixIndex - 1] == ']' || type[suffixIndex - 1] == '?' || type[suffixIndex - 1] == '*'))
        {
            if (type[suffixIndex - 1] == ']')
            {
                int openIndex = type.LastIndexOf('[', suffixIndex - 1);
                if (openIndex == -1)
                    break;
                suffixIndex = openIndex;
            }
            else
                suffixIndex--;
        }
        arraySuffix = type.Substring(suffixIndex);
        type = type.Substring(0, suffixIndex).TrimEnd();

        // Suffixes must be removed first, because SplitGenericType splits only a type that ends
        // with '>'.
        SplitGenericType(type, out typeName, out genericPart);
    }

    internal static void SplitTypeName(string type, out string typeName, out string genericPart, out string arraySuffix) => SplitType(type, out typeName, out genericPart, out arraySuffix);
    internal static void SplitTypeDeclaration(string type, out string typeName, out string genericPart, out string arraySuffix) => SplitType(type, out typeName, out genericPart, out arraySuffix);

    // split "Name<Args>" into the name and the generic part
    internal static void SplitGenericType(string type, out string typeName, out string genericPart)
    {
        type = type.Trim();
        int angleIndex = type.IndexOf('<');
        // A '<' at index 0, or a type that does not end with '>' (such as "List<int>?"), leaves
        // the whole text as the name.
        if (angleIndex > 0 && type.EndsWith('>'))
        {
            typeName = type.Substring(0, angleIndex).TrimEnd();
            genericPart = type.Substring(angleIndex);
        }
        else
        {
            typeName = type;
            genericPart = "";
        }
    }

    internal static void SplitGenericName(string type, out string typeName, out string genericPart) => SplitGenericType(type, out typeName, out genericPart);

    // the last part of a qualified name, without generic arguments: "System.Collections.Generic.List<int>" gives "List"
    internal static string GetSimpleName(string name)
    {
        name = name.Trim();
        // Cuts at the first '<', so dots inside the type arguments do not count. "::" is read as
        // '.', so "std::vector<int>" gives "vector".
        int angleIndex = name.IndexOf('<');
        if (angleIndex > -1)
            name = name.Substring(0, angleIndex);
        name = name.Replace("::", ".").TrimEnd('.', ' ');
        return name.Substring(name.LastIndexOf('.') + 1).Trim();
    }

    // the qualifier of a name: "System.Text.StringBuilder" gives "System.Text"
    internal static string GetQualifier(string name)
    {
        // Generic arguments are dropped first: "List<System.String>" has no qualifier and gives
        // "". A name with no '.' gives "".
        int angleIndex = name.IndexOf('<');
        string plainName = angleIndex > -1 ? name.Substring(0, angleIndex) : name;
        int dotIndex = plainName.LastIndexOf('.');
        return dotIndex > -1 ? plainName.Substring(0, dotIndex) : "";
    }

    // the namespace that a stack of nested namespace names stands for
    internal static string GetNamespaceName(Stack<string> namespaces)
    {
        // A Stack enumerates from the top, that is, from the innermost name, so the list is
        // reversed. After pushing "A" and then "B", the list [B, A] is reversed to give "A.B".
        var names = new List<string>(namespaces);
        names.Reverse();
        return string.Join(".", names);
    }

    // the index of the '(' after the name at nameIndex (past any generic arguments); the qualifier before the name is given back
    internal static int FindNameParenIndex(string line, int nameIndex, string name, out string qualifier)
    {
        qualifier = "";
        // The qualifier is read only when a '.' comes directly before the name.
        if (nameIndex > 0 && line[nameIndex - 1] == '.')
            qualifier = GetOperandBefore(line, nameIndex - 1, OperandBoundary.None).Trim();

        int position = nameIndex + name.Length;
        while (position < line.Length && char.IsWhiteSpace(line[position]))
            position++;
        // Generic arguments between the name and '(' are stepped over. For "Foo.Bar<int>(x)" with
        // nameIndex 4, the qualifier is "Foo", the '>' is at 11, and 12 is returned.
        if (position < line.Length && line[position] == '<')
        {
            position = Enclosures.GetClosingAngleIndex(line, position);
            if (position == -1)
                return -1;
            position++;
            while (position < line.Length && char.IsWhiteSpace(line[position]))
                position++;
        }
        return position < line.Length && line[position] == '(' ? position : -1;
    }

    internal static int FindNameParenIndex(string line, int nameIndex, string name) => FindNameParenIndex(line, nameIndex, name, out _);

    // the '{' of the initializer of the object creation at newIndex, or -1
    internal static int FindInitializerBraceIndex(string line, int newIndex)
    {
        // Walks across the created type (name characters, dots, spaces, "::"), generic arguments,
        // constructor arguments and array sizes. The first '{' found is the initializer: "new
        // Foo(1) { X = 2 }" gives its '{', while "new Foo(1);" stops at ';' and gives -1.
        int position = newIndex + Keywords.New.Length;
        while (position < line.Length)
        {
            char current = line[position];
            if (current == '{')
                return position;
            if (current == '(' || current == '[')
            {
                position = Enclosures.GetClosingIndex(line, position);
                if (position == -1)
                    return -1;
            }
            else if (current == '<')
            {
                position = Enclosures.GetClosingAngleIndex(line, position);
                if (position == -1)
                    return -1;
            }
            else if (!Identifiers.IsIdentifierChar(current) && current != '.' && current != ' ' && current != ':')
                return -1;
            position++;
        }
        return -1;
    }

    // is the object creation at newIndex (arguments opening at argsOpenIndex) followed by a member access?
    internal static bool IsCreationWithMemberAccess(ref string line, ref int newIndex, ref int argsOpenIndex, out int expressionStart, out int expressionEnd)
    {
        // The ref parameters are only read. The expression runs from newIndex to the ')' that
        // closes the arguments, and it counts as a member access when the next character
        // CodeText.NextChar gives there is '.', as in "new Foo(x).Bar()".
        expressionStart = newIndex;
        expressionEnd = Enclosures.GetClosingIndex(line, argsOpenIndex);
        return expressionEnd > -1 && CodeText.NextChar(line, expressionEnd + 1) == '.';
    }

    // split "first ?? second" or "condition ? first : second" into its two value operands
    internal static bool SplitValueOperands(string expression, out int firstIndex, out string first, out int secondIndex, out string second)
    {
        firstIndex = -1;
        first = "";
        secondIndex = -1;
        second = "";

        // A "??" outside round parentheses takes precedence over any '?'. Both sides keep their
        // whitespace, and firstIndex is 0.
        int coalesceIndex = CodeText.IndexOfSymbol(expression, "??", 0, true);
        if (coalesceIndex > -1 && !Enclosures.IsEnclosed(expression, coalesceIndex, EnclosureKind.Round))
        {
            firstIndex = 0;
            first = expression.Substring(0, coalesceIndex);
            secondIndex = coalesceIndex + 2;
            second = expression.Substring(secondIndex);
            return true;
        }

        int questionIndex = -1;
        // Only a '?' that IsTernaryOperator accepts and that stands outside parentheses is used.
        // The condition before it is not returned. For "a ? b : c" the result is first " b " at 3
        // and second " c" at 7.
        while ((questionIndex = CodeText.IndexOfCode(expression, '?', questionIndex + 1)) > -1)
        {
            if (IsTernaryOperator(expression, questionIndex) && !Enclosures.IsEnclosed(expression, questionIndex, EnclosureKind.Round))
            {
                int colonIndex = CodeText.IndexOfSymbol(expression, ":", questionIndex, true);
                // A conditional operator with no ':' after it gives no split.
                if (colonIndex == -1)
                    return false;
                firstIndex = questionIndex + 1;
                first = expression.Substring(firstIndex, colonIndex - firstIndex);
                secondIndex = colonIndex + 1;
                second = expression.Substring(secondIndex);
                return true;
            }
        }
        return false;
    }

    // null, true, false, numbers, strings and characters need no conversion
    internal static bool IsLiteral(string expression)
    {
        expression = expression.Trim();
        // Empty text counts as a literal, as do C# null and C++ nullptr.
        if (expression.Length == 0 || expression == "null" || expression == "nullptr" || expression == "true" || expression == "false")
            return true;
        if (expression[0] == '"' || expression[0] == '\'' || expression.StartsWith("@\"", StringComparison.Ordinal))
            return true;
        // A number may be negative: "-1" is a literal, but "-x" is not.
        return char.IsDigit(expression[0]) || (expression[0] == '-' && expression.Length > 1 && char.IsDigit(expression[1]));
    }

    // the operator that follows the expression ending at endIndex; removedParentheses tells whether it compares or assigns (so the other side is an operand)
    internal static string GetOperatorAfter(string line, int endIndex, out bool removedParentheses)
    {
        removedParentheses = false;
        int position = endIndex;
        while (position < line.Length && char.IsWhiteSpace(line[position]))
            position++;

        foreach (string symbol in _BinaryOperators)
        {
            // The operator is matched right after the whitespace, and the list's order decides
            // between overlapping symbols. removedParentheses is set for "=", "==", "!=" and "??".
            if (string.CompareOrdinal(line, position, symbol, 0, symbol.Length) == 0)
            {
                removedParentheses = symbol == "=" || symbol == "==" || symbol == "!=" || symbol == "??";
                return symbol;
            }
        }
        return "";
    }

    // the operator that precedes the expression starting at startIndex
    internal static string GetOperatorBefore(string line, int startIndex)
    {
        int position = startIndex - 1;
        while (position > -1 && char.IsWhiteSpace(line[position]))
            position--;

        foreach (string symbol in _BinaryOperators)
        {
            // The symbol must end at the last non-space character before startIndex.
            int symbolStart = position - symbol.Length + 1;
            if (symbolStart > 0 && string.CompareOrdinal(line, symbolStart, symbol, 0, symbol.Length) == 0)
                return symbol;
        }
        return "";
    }

    // is only the end of the statement left after index?
    internal static bool IsStatementEnd(string line, int index)
    {
        if (index >= line.Length)
            return true;
        string rest = line.Substring(index).Trim();
        // A ';' followed only by a line comment also ends the statement.
        return rest == ";" || rest.Length == 0 || (rest.StartsWith(';') && rest.Substring(1).TrimStart().StartsWith("//", StringComparison.Ordinal));
    }

    // "(x)" gives "x"
    internal static string RemoveEnclosingParentheses(string expression)
    {
        expression = expression.Trim();
        // The parentheses are removed only when the first '(' closes at the last character:
        // "((x))" becomes "x", while "(a) + (b)" is kept because its first '(' closes at index 2.
        while (expression.Length > 1 && expression[0] == '(' && Enclosures.GetClosingIndex(expression, 0) == expression.Length - 1)
            expression = expression.Substring(1, expression.Length - 2).Trim();
        return expression;
    }

    // does the expression hold an operator outside brackets and literals, so that it needs parentheses when an operator is applied to it?
    internal static bool NeedsParentheses(string expression)
    {
        expression = expression.Trim();
        // Bracketed groups and literals are skipped whole, so "f(a + b)" needs no parentheses. An
        // unclosed bracket or literal counts as needing them.
        for (int i = 0; i < expression.Length; i++)
        {
            char current = expression[i];
            if (current == '(' || current == '[')
            {
                i = Enclosures.GetClosingIndex(expression, i);
                if (i == -1)
                    return true;
            }
            else if (current == '"')
            {
                i = CodeText.GetStringLiteralEnd(expression, i);
                if (i == -1)
                    return true;
            }
            else if (current == '\'')
            {
                i = CodeText.GetCharLiteralEnd(expression, i);
                if (i == -1)
                    return true;
            }
            else if (current == '-' && i + 1 < expression.Length && expression[i + 1] == '>')
                i++;
            else if (" +-*/%&|^!~?:<>=,".IndexOf(current) > -1)
                return true;
        }
        return false;
    }

    // is c the first character of a compound or comparison operator that ends with '='?
    internal static bool IsOperatorChar(char c) => "=!<>+-*/%&|^?".IndexOf(c) > -1;

    // normalise a directive: "#  pragma  warning" gives "#pragma warning"
    internal static string NormalizeDirective(string line)
    {
        string indent = CodeText.GetLeadingWhitespace(line);
        string directive = line.Trim();
        // A line that does not start with '#' after trimming is returned unchanged.
        if (!directive.StartsWith('#'))
            return line;
        directive = "#" + directive.Substring(1).TrimStart();
        // The replacement repeats until no double space is left, so runs of any length shrink to
        // one space; the indent is put back in front.
        while (directive.IndexOf("  ", StringComparison.Ordinal) > -1)
            directive = directive.Replace("  ", " ");
        return indent + directive;
    }

    // a member access through an iterator ("name->") is read through the iterator's value
    internal static void ConvertIteratorAccess(ref string line, string name)
    {
        // "(*it)->first" becomes "it->first" for the given name.
        line = CodeText.ReplaceWord(line, "(*" + name + ")->", name + "->", true, true);
    }

    // what kind of statement is the line: code that must run before it goes before it, except in these headers
    internal static InsertionPoint GetInsertionPoint(string line)
    {
        string trimmed = line.Trim();
        string keyword = Identifiers.GetNextWord(trimmed, 0);
        // The checks run in order. "switch" comes first, and a "while" line that ends with ';'
        // (the end of a do-while) is found before the general "while" test.
        if (keyword == "switch")
            return InsertionPoint.SwitchBlock;
        if ((keyword == "while" && trimmed.EndsWith(';')) || trimmed.StartsWith("} while", StringComparison.Ordinal) || trimmed.StartsWith("}while", StringComparison.Ordinal))
            return InsertionPoint.DoWhileBlock;
        // "else if" is matched on the text, since its first word is "else".
        if (keyword == "if" || keyword == "while" || keyword == "for" || keyword == "foreach" || keyword == "using" || keyword == "lock" || trimmed.StartsWith("else if", StringComparison.Ordinal))
            return InsertionPoint.OtherBlock;
        return InsertionPoint.Statement;
    }

    // write a statement that the line needs before the line; when trailingStatement is the same statement it runs after the line instead
    internal static void InsertDeclaration(ref string line, InsertionPoint insertionPoint, StringBuilder precedingCode, string statement, List<string> lines, int index, out bool inserted, object context, string trailingStatement, string unused)
    {
        inserted = false;
        string indent = CodeText.GetLeadingWhitespace(line);
        // When trailingStatement equals statement, the statement runs only after the line. With an
        // insertion point other than Statement, nothing is inserted in that case and inserted
        // stays false.
        bool runsAfter = trailingStatement.Length > 0 && trailingStatement == statement;

        if (statement.Length > 0 && !runsAfter && precedingCode != null)
        {
            // Queued statements are separated by CRLF, and each takes the current line's indent.
            precedingCode.Append((precedingCode.Length == 0 ? "" : "\r\n") + indent + statement.Trim());
            inserted = true;
        }

        if (trailingStatement.Length > 0 && insertionPoint == InsertionPoint.Statement && lines != null)
        {
            // The trailing statement becomes the next line of the list, so the caller's loop
            // reaches it after the current line.
            lines.Insert(index + 1, indent + trailingStatement.Trim());
            inserted = true;
        }
    }

    // put a statement into the line itself, before it (or after it), on a line of its own
    internal static void InsertStatement(ref string line, InsertionPoint insertionPoint, List<string> lines, int index, string statement, ref bool inserted, bool before)
    {
        string indent = CodeText.GetLeadingWhitespace(line);
        if (before)
            line = indent + statement.Trim() + "\r\n" + line;
        else if (insertionPoint != InsertionPoint.Statement && lines != null && index + 2 < lines.Count && lines[index + 1].Trim() == "{")
            lines.Insert(index + 2, CodeText.GetLeadingWhitespace(lines[index + 1]) + "    " + statement.Trim()); // first of the block's statements, converted in its turn
        else
            line = line + "\r\n" + indent + statement.Trim();
        // inserted is set on every path.
        inserted = true;
    }

    // is the line a local variable declaration? a tuple declaration is flagged
    internal static bool IsVariableDeclaration(string line, out bool isTupleVariable)
    {
        isTupleVariable = false;
        string trimmed = line.Trim();
        // Modifiers are removed in the list's order, each at most once: "static readonly int x =
        // 1;" becomes "int x = 1;".
        foreach (string modifier in new[] { "const ", "static ", "readonly ", "ref ", "scoped ", "using ", "volatile " })
        {
            if (trimmed.StartsWith(modifier, StringComparison.Ordinal))
                trimmed = trimmed.Substring(modifier.Length).TrimStart();
        }

        if (trimmed.StartsWith('(') || trimmed.StartsWith("var (", StringComparison.Ordinal))
        {
            int openIndex = trimmed.IndexOf('(');
            int closeIndex = Enclosures.GetClosingIndex(trimmed, openIndex);
            if (closeIndex == -1)
                return false;
            string rest = trimmed.Substring(closeIndex + 1).TrimStart();
            // "var (a, b) = ..." is a deconstruction. A parenthesized type followed by a name, as
            // in "(int a, int b) t = ...", is a tuple variable, while "(x) = 5" is not a
            // declaration.
            isTupleVariable = trimmed.StartsWith("var (", StringComparison.Ordinal) || (rest.Length > 0 && Identifiers.IsIdentifierChar(rest[0]));
            return isTupleVariable;
        }

        // Index -1 reads the first operand from column 0; Equality keeps a '-' or '!' in front
        // from being taken as a prefix.
        string type = GetOperandAfter(trimmed, -1, OperandBoundary.Equality);
        // A '(' in the first operand means a call, not a type.
        if (type.Length == 0 || _StatementKeywords.Contains(type.Trim()) || type.IndexOf('(') > -1)
            return false;

        // A '?' not followed by '.' and a '*' end the operand, so they are appended to the type
        // here: "int? count = 0;" gives the type "int?".
        while (type.Length < trimmed.Length && (trimmed[type.Length] == '?' || trimmed[type.Length] == '*'))
            type += trimmed[type.Length];

        string name = GetOperandAfter(trimmed, type.Length - 1, OperandBoundary.Equality).Trim();
        if (name.Length == 0 || !Identifiers.IsIdentifier(name))
            return false;

        // The name is searched for after the type. The declaration is accepted when '=', ';' or
        // ',' follows the name: "x = 5;" fails because no name follows "x", and "return x;" fails
        // on the keyword.
        int afterName = trimmed.IndexOf(name, type.Length, StringComparison.Ordinal) + name.Length;
        char next = CodeText.NextChar(trimmed, afterName);
        return next == '=' || next == ';' || next == ',';
    }

    // the generic collection types whose element type is their type argument
    internal static bool IsCollectionTypeName(string name) => _CollectionTypeNames.Contains(GetSimpleName(name));
    internal static bool IsCollectionInterfaceName(string name) => _CollectionInterfaceNames.Contains(GetSimpleName(name));

    // the numbered names of the members above
    internal static bool Copyright_LorriVik_g2146(string name) => IsCollectionTypeName(name);
    internal static bool _g2149(string name) => IsCollectionInterfaceName(name);
    internal static int Copyright_LorriVik_g2156(string line, int newIndex) => FindInitializerBraceIndex(line, newIndex);
    internal static bool _g2158(string expression, out int firstIndex, out string first, out int secondIndex, out string second) => SplitValueOperands(expression, out firstIndex, out first, out secondIndex, out second);
    internal static bool _g2160(string line, int index) => IsStatementEnd(line, index);
    internal static int Copyright_LorriVik_g2161(string line, int index, string keyword) => FindNameParenIndex(line, index, keyword, out _);
    /// <summary>
    /// With and without the qualifier, these overloads match the two FindNameParenIndex forms.
    /// </summary>
    internal static int Copyright_LorriVik_g2161(string line, int index, string keyword, out string qualifier) => FindNameParenIndex(line, index, keyword, out qualifier);
    internal static void _g2162(string type, out string typeName, out string genericPart) => SplitGenericType(type, out typeName, out genericPart);
    internal static void _g2163(string type, out string typeName, out string genericPart, out string arraySuffix) => SplitType(type, out typeName, out genericPart, out arraySuffix);
    internal static bool _g2168(List<string> lines, string text, int startIndex, int lineCount, bool atLineStart, bool noCommentsOrStrings, out int foundIndex) => FindDirective(lines, text, startIndex, lineCount, atLineStart, noCommentsOrStrings, out foundIndex);
    internal static void _g2169(ref string line, string name) => ConvertIteratorAccess(ref line, name);
    internal static string _g2170(string name) => GetSimpleName(name);
    internal static bool Copyright_LorriVik_g2171(string expression) => IsLiteral(expression);
    internal static int _g2174(List<string> lines, int startIndex) => GetNextNonEmptyLineIndex(lines, startIndex);
    internal static int Copyright_LorriVik_g2176(List<string> lines, int startIndex, bool evaluateLabels) => GetNextCodeLineIndex(lines, startIndex, evaluateLabels);
    internal static bool _g2179(ref string line, ref int newIndex, ref int argsOpenIndex, out int expressionStart, out int expressionEnd) => IsCreationWithMemberAccess(ref line, ref newIndex, ref argsOpenIndex, out expressionStart, out expressionEnd);
    internal static string Copyright_LorriVik_g2181(string line, int startIndex) => GetOperatorBefore(line, startIndex);
    internal static string _g2182(string line, int endIndex, out bool removedParentheses) => GetOperatorAfter(line, endIndex, out removedParentheses);
    internal static string _g2183(string line) => NormalizeDirective(line);
    internal static string _g2184(string line, int index, OperandBoundary boundary) => GetOperandBefore(line, index, boundary);
    internal static string _g2185(string line, int index, OperandBoundary boundary) => GetOperandAfter(line, index, boundary);
    internal static bool _g2193(string line, out bool isTupleVariable) => IsVariableDeclaration(line, out isTupleVariable);
    internal static string _g2195(string expression) => RemoveEnclosingParentheses(expression);
    internal static bool Copyright_LorriVik_g2196(string expression) => NeedsParentheses(expression);
    internal static InsertionPoint _g2203(string line) => GetInsertionPoint(line);
    internal static void _g2204(ref string line, InsertionPoint insertionPoint, StringBuilder precedingCode, string statement, List<string> lines, int index, out bool inserted, object context, string trailingStatement, string unused) => InsertDeclaration(ref line, insertionPoint, precedingCode, statement, lines, index, out inserted, context, trailingStatement, unused);
    internal static void _g2205(ref string line, InsertionPoint insertionPoint, List<string> lines, int index, string statement, ref bool inserted, bool before) => InsertStatement(ref line, insertionPoint, lines, index, statement, ref inserted, before);
    internal static string Copyright_LorriVik_g2206(Stack<string> namespaces) => GetNamespaceName(namespaces);
    internal static string _g2207(string name) => GetQualifier(name);
    internal static bool _g2209(char c) => IsOperatorChar(c);
}

// the type-name helpers and keywords under the names other files use
internal static class TypeNames
{
    internal const string Case = Keywords.Case;
    internal const string Else = Keywords.Else;
    internal const string ElseIf = Keywords.ElseIf;
    internal const string If = Keywords.If;
    internal const string Out = Keywords.Out;

    internal static void SplitType(string type, out string typeName, out string genericPart, out string arraySuffix) => LineAnalyzer.SplitType(type, out typeName, out genericPart, out arraySuffix);
    internal static void SplitGenericType(string type, out string typeName, out string genericPart) => LineAnalyzer.SplitGenericType(type, out typeName, out genericPart);
    internal static string GetSimpleName(string name) => LineAnalyzer.GetSimpleName(name);
    /// <summary>
    /// At the '&gt;' of a "-&gt;", the index steps back to the '-' so that the operand before the
    /// arrow is read: in "it-&gt;first", index 3 becomes 2 and gives "it".
    /// </summary>
    internal static string GetQualifierBefore(string line, int index, OperandBoundary boundary) => LineAnalyzer.GetOperandBefore(line, index > 0 && line[index] == '>' && line[index - 1] == '-' ? index - 1 : index, boundary).Trim();

    // the next member access from start on, outside literals: its '.' or the '>' of its "->" (the member name follows)
    internal static int MemberAccessIndex(string line, int start)
    {
        // The dot is searched for outside string literals.
        int dot = StringSearch.IndexOfOutsideStrings(line, '.', start);
        int arrow = _g1963._g2002(line, "->", start, true);
        // Whichever comes first wins, and for an arrow the index moves on to its '>'. In "a->b.c"
        // the arrow at 1 comes before the dot at 4, so 2 is returned.
        return arrow > -1 && (dot == -1 || arrow < dot) ? arrow + 1 : dot;
    }

    // the type at the end of "modifiers Type"
    internal static string GetTrailingType(string modifiersAndType)
    {
        string text = modifiersAndType.TrimEnd();
        // "public static int?" gives "int?": trailing '?' characters are removed before the
        // operand search and one is added back.
        string nullableSuffix = text.EndsWith('?') ? "?" : "";
        text = text.TrimEnd('?');
        return LineAnalyzer.GetOperandBefore(text, text.Length, OperandBoundary.None).Trim() + nullableSuffix;
    }

    // do the names denote the same type, one of them qualified?
    internal static bool AreEquivalent(string name, string otherName)
    {
        // A suffix must follow a '.', so "List" matches "System.Collections.Generic.List" but not
        // "MyList".
        return name == otherName || otherName.EndsWith("." + name, StringComparison.Ordinal) || name.EndsWith("." + otherName, StringComparison.Ordinal);
    }

    // the .NET full name of a generic type: "List`1"
    internal static string FullName(string name, int genericArity) => genericArity > 0 ? name + "`" + genericArity.ToString() : name;

    // "Name<Args>rest": the name, the generic part and what follows
    internal static bool TryParse(string text, out string baseName, out string typeArguments, out string remainder, bool allowArrays, bool allowNullable)
    {
        text = text.Trim();
        int position = 0;
        // The base name is the run of identifier characters and dots at the start.
        while (position < text.Length && (Identifiers.IsIdentifierChar(text[position]) || text[position] == '.'))
            position++;
        baseName = text.Substring(0, position);
        typeArguments = "";
        if (position < text.Length && text[position] == '<')
        {
            int closeIndex = Enclosures.GetClosingAngleIndex(text, position);
            // An unclosed '<' gives false, with the remainder starting at the '<'.
            if (closeIndex == -1)
            {
                remainder = text.Substring(position);
                return false;
            }
            typeArguments = text.Substring(position, 1 + closeIndex - position);
            position = closeIndex + 1;
        }
        remainder = text.Substring(position);
        // When a disallowed '[' or '?' starts the remainder, the remainder is not empty and the
        // result is false. For "List<int>[] x" with allowArrays false: base "List", arguments
        // "<int>", remainder "[] x", false.
        if ((!allowArrays && remainder.StartsWith('[')) || (!allowNullable && remainder.StartsWith('?')))
            return baseName.Length > 0 && remainder.Length == 0;
        return baseName.Length > 0;
    }
}
