/*
 * Rewrites lines of C++ text translated from C# source. It turns assembly attributes into members
 * of a generated AssemblyInfo class, splits comma-separated subscripts, converts generic argument
 * lists and where-clauses, and wraps conditional blocks in #if/#endif. It also strips default
 * parameter values and redundant initializer types, and turns property and indexer blocks into
 * getter/setter methods or operator []. Most methods take the current line by ref together with
 * the whole line list and its index, edit neighbouring lines in place, and mark lines for dropping
 * by setting them to "ignore". Behaviour is switched by flags read from Options.Current, and the
 * scanning loops stop early when AppCore.CancelRequested is set.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Holds no state of its own. Everything it reads or changes lives in the caller's strings and
/// lists, in Options.Current, in ScopeStack.Instance and in MemberRegistry.Instance.
/// </summary>
internal static class CppConversionHelpers
{
    /// <summary>
    /// Matches the literal "Indexer" that ConvertIndexer looks for in "::Indexer::get(",
    /// "::Indexer::set(" and "Indexer[".
    /// </summary>
    public const string IndexerName = "Indexer";
    /// <summary>
    /// When a block's condition contains this symbol, a #define of it is written before the #if, so
    /// the test sees a defined macro.
    /// </summary>
    public const string TrueSymbol = "_TRUE_";

    /// <summary>
    /// Writes nothing when ConvertAssemblyAttributes is off or no members were gathered. Otherwise
    /// it emits a CRLF-separated class with a public section and one indented line per member
    /// string, in list order, as gathered by TryConvertAssemblyAttribute.
    /// </summary>
    public static void AppendAssemblyInfoClass(List<string> members, StringBuilder output)
    {
        if (Options.Current.ConvertAssemblyAttributes && members.Count > 0)
        {
            output.Append("\r\n\r\nclass AssemblyInfo");
            output.Append("\r\n{");
            output.Append("\r\npublic:");
            foreach (string member in members)
                output.Append("\r\n" + Formatting.Indentation + member);
            output.Append("\r\n};");
            output.Append("\r\n");
        }
    }

    /// <summary>
    /// Returns true only when a member string was added to the list; every other path falls through
    /// to false. It only runs when ConversionSettings._g475 is set or the output file is named
    /// AssemblyInfo.h, and only with ConvertAssemblyAttributes on.
    /// </summary>
    public static bool TryConvertAssemblyAttribute(string line, string fileName, List<string> members)
    {
        if (ConversionSettings._g475 || fileName == "AssemblyInfo.h")
        {
            if (Options.Current.ConvertAssemblyAttributes)
            {
                // Leading whitespace is dropped so that the "[assembly:" test and the index
                // searches below work on the attribute text itself.
                string trimmed = line.TrimStart();
                if (_g815._g822(trimmed, "[assembly:"))
                {
                    // The first colon is the one after "assembly", so the attribute name is read
                    // from the text just past it. A colon at the very end of the line leaves
                    // nothing to read and the line is rejected.
                    int colonIndex = trimmed.IndexOf(':');
                    if (colonIndex + 1 < trimmed.Length)
                    {
                        // The name comes from _g1530._g1540 at position 0 of the text after the
                        // colon. An empty result means no usable name, and nothing is added.
                        string attributeName = _g1530._g1540(trimmed[(colonIndex + 1)..].TrimStart(), 0);
                        if (attributeName.Length > 0)
                        {
                            // The value is taken from between the first '(' on the line and the
                            // index that _g304._g309 returns for it. A -1 from that call, or an
                            // empty value, stops the conversion.
                            int openIndex = trimmed.IndexOf('(');
                            if (openIndex > -1)
                            {
                                int closeIndex = _g304._g309(trimmed, openIndex);
                                if (closeIndex > -1)
                                {
                                    string value = _g304.Copyright_LorriVik_g306(trimmed, openIndex, closeIndex);
                                    if (value.Length > 0)
                                    {
                                        // The value text chooses the C++ type by trying, in order,
                                        // the string test (which also needs more than two
                                        // characters), the boolean test, the int test and the
                                        // double test. Text that passes none of them leaves
                                        // typeName empty, and the line is left unconverted.
                                        bool isString = false;
                                        string typeName;
                                        if (_g1963.Copyright_LorriVik_g1986(value) && value.Length > 2)
                                        {
                                            isString = true;
                                            typeName = _g2357._g2424(PrimitiveKind.String);
                                        }
                                        else if (_g1963._g1984(value))
                                            typeName = _g2357._g2424(PrimitiveKind.Boolean);
                                        else if (Copyright_LorriVik_g1796.Copyright_LorriVik_g1801(value))
                                            typeName = _g2357._g2424(PrimitiveKind.Int);
                                        else if (Copyright_LorriVik_g1796._g1808(value))
                                            typeName = _g2357._g2424(PrimitiveKind.Double);
                                        else
                                            typeName = "";
                                        // String values are emitted as "static inline const" while
                                        // the other kinds use "static constexpr". For example, a
                                        // name N with the value 5 that passes the int test becomes
                                        // "static constexpr <int type> N = 5;".
                                        if (typeName.Length > 0)
                                        {
                                            if (isString)
                                                members.Add("static inline const " + typeName + " " + attributeName + " = " + value + ";");
                                            else
                                                members.Add("static constexpr " + typeName + " " + attributeName + " = " + value + ";");
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached for every line that did not produce a member.
        return false;
    }

    /// <summary>
    /// Rewrites comma-separated subscripts such as "m[i, j]" into chained "m[i][j]". Each '[' is
    /// found with _g1963._g2002, starting one past the previous hit, so the scan moves strictly
    /// left to right.
    /// </summary>
    public static void SplitMultiDimensionalIndexers(ref string line)
    {
        int bracketIndex = -1;
        while ((bracketIndex = _g1963._g2002(line, "[", bracketIndex + 1, true)) > -1)
        {
            // Leaves the line partly rewritten if cancellation is requested mid-scan.
            if (AppCore.CancelRequested)
                return;
            // A bracket at position 0 is always examined. Elsewhere, brackets right after the
            // words auto or return are skipped. The others need the character before them to be
            // ')', ']', '>' or one that passes _g1530._g1532. Any other character means the
            // bracket is not a subscript to split.
            if (bracketIndex > 0)
            {
                if (_g1963._g1980(line, bracketIndex - 1, "auto", true, true) || _g1963._g1980(line, bracketIndex - 1, "return", true, true))
                    continue;
                char previousChar = _g1963._g2020(line, bracketIndex - 1);
                if (previousChar != ')' && previousChar != ']' && previousChar != '>' && !_g1530._g1532(previousChar))
                    continue;
            }
            // Only bracket contents that contain a comma are rewritten. Single-index subscripts
            // are left untouched.
            string contents = _g304.Copyright_LorriVik_g306(line, bracketIndex);
            if (contents.IndexOf(',') > -1)
            {
                string replacement = "";
                // Worked example: contents "i, j" split into "i" and " j". After trimming they
                // become "[i][j]", which replaces the six characters "[i, j]" spanning the open
                // bracket through its closing index.
                List<string> indices = _g1963._g1999(contents, ',', false);
                for (int i = 0; i < indices.Count; i++)
                    replacement += "[" + indices[i].Trim() + "]";
                int closeIndex = _g304._g309(line, bracketIndex);
                line = _g815._g820(line, bracketIndex, 1 + closeIndex - bracketIndex, replacement);
                // Moves bracketIndex to the final ']' of the replacement. The loop's +1 then
                // resumes the search just after it, so the newly inserted brackets are not scanned
                // again.
                bracketIndex += replacement.Length - 1;
            }
        }
    }

    /// <summary>
    /// Converts a leading generic argument list and keeps any trailing text. Text that does not
    /// start with '&lt;', and the bare "&lt;&gt;", are returned unchanged.
    /// </summary>
    public static string ConvertGenericArguments(string text)
    {
        if (!text.StartsWith('<'))
            return text;
        if (text == "<>")
            return text;
        // closeIndex is the end of the argument list as given by _g304._g327 from index 0. The
        // arguments are the comma-split text between the brackets.
        int closeIndex = _g304._g327(text, 0);
        List<string> arguments = _g1963._g1999(_g304.Copyright_LorriVik_g306(text, 0, closeIndex), ',', false);
        string convertedArguments = "";
        // Each argument is trimmed and has trailing '*' and spaces removed before
        // GeneralConverter.GetTypeArgument converts it. An empty argument still gets its ", "
        // separator but contributes no text.
        for (int i = 0; i < arguments.Count; i++)
        {
            if (i > 0)
                convertedArguments += ", ";
            if (arguments[i].Length > 0)
                convertedArguments += GeneralConverter.GetTypeArgument(arguments[i].Trim().TrimEnd('*', ' '));
        }
        string result = "<" + convertedArguments + ">";
        // Trailing text after the list is kept. When the text matches ">.Enumerator", that part
        // becomes ">::const_iterator" first. For example, "<int>.Enumerator" has closeIndex 4, and
        // after the replacement text[5..] is "::const_iterator", so the result is "<converted
        // int>::const_iterator".
        if (closeIndex < text.Length - 1)
        {
            if (_g815._g824(text, ">.Enumerator"))
                text = text.Replace(">.Enumerator", ">::const_iterator");
            result += text[(closeIndex + 1)..];
        }
        return result;
    }

    /// <summary>
    /// Builds a comma-separated declaration list ("type suffix name" per parameter) and a matching
    /// list of bare names for forwarding calls. Both lists are empty when parameters is null.
    /// </summary>
    public static void BuildParameterLists(string typeParameters, IReadOnlyList<ConvertedParameter> parameters, string typeArguments, out string declarationList, out string argumentList)
    {
        declarationList = "";
        argumentList = "";
        if (parameters != null)
        {
            List<string> argumentNames = null;
            List<string> parameterNames = null;
            if (typeParameters.Length > 0 && typeArguments.Length > 0)
            {
                string parameterText = _g304.Copyright_LorriVik_g306(typeParameters, 0, typeParameters.Length - 1);
                argumentNames = _g1963._g1999(_g304.Copyright_LorriVik_g306(typeArguments, 0, typeArguments.Length - 1), ',', false);
                parameterNames = _g1963._g1999(parameterText, ',', false);
            }
            for (int i = 0; i < parameters.Count; i++)
            {
                if (i > 0)
                {
                    declarationList += ", ";
                    argumentList += ", ";
                }
                string parameterType;
                // Uses the converter's ConvertedTypeName when a Converter is attached, otherwise
                // the parameter's own _g353.
                if (parameters[i].Converter == null)
                    parameterType = parameters[i]._g353;
                else
                    parameterType = parameters[i].Converter.ConvertedTypeName;
                string typeSuffix = parameters[i].Copyright_LorriVik_g691;
                // Parameter names are only replaced when the two lists have the same count,
                // pairing them by position. For example, parameters "T" and arguments "int" turn a
                // type "T" into "int", and the suffix gets the same replacement. A count mismatch
                // leaves the types as they are.
                if (argumentNames != null && parameterNames != null && argumentNames.Count == parameterNames.Count)
                {
                    for (int j = 0; j < parameterNames.Count; j++)
                    {
                        parameterType = _g1963._g1998(parameterType, parameterNames[j].Trim(), argumentNames[j].Trim(), false, true);
                        if (typeSuffix.Length > 0)
                            typeSuffix = _g1963._g1998(typeSuffix, parameterNames[j].Trim(), argumentNames[j].Trim(), false, true);
                    }
                }
                // Each entry is the type, then its suffix, then _g374, then a space and the name.
                // The argument list carries only the names, in the same order.
                declarationList += parameterType + typeSuffix + parameters[i]._g374 + " " + parameters[i]._name;
                argumentList += parameters[i]._name;
            }
        }
    }

    /// <summary>
    /// Opens a conditional block for block._g1939; an empty condition writes nothing.
    /// AppendConditionEnd uses the same emptiness test, so calling both with the same block keeps
    /// the #if/#endif pairs balanced.
    /// </summary>
    public static void AppendConditionStart(StringBuilder output, _g1929 block)
    {
        string condition = block._g1939;
        if (condition.Length > 0)
        {
            // Defines TrueSymbol just before the #if when the condition mentions it, so the
            // preprocessor test sees a defined macro.
            if (_g1963._g2005(condition, TrueSymbol, 0, true) > -1)
                output.Append("\r\n#define " + TrueSymbol);
            output.Append("\r\n#if " + condition);
        }
    }

    public static void AppendConditionEnd(StringBuilder output, _g1929 block)
    {
        if (block._g1939.Length > 0)
            output.Append("\r\n#endif");
    }

    /// <summary>
    /// Closes the #if that currentCondition says is open, if there is one, then opens the block's
    /// condition and records it. An empty block condition leaves currentCondition empty with
    /// nothing open.
    /// </summary>
    public static void SwitchCondition(ref string currentCondition, StringBuilder output, _g1929 block)
    {
        if (currentCondition.Length > 0)
            output.Append("\r\n#endif");
        currentCondition = block._g1939;
        if (currentCondition.Length > 0)
        {
            if (_g1963._g2005(currentCondition, TrueSymbol, 0, true) > -1)
                output.Append("\r\n#define " + TrueSymbol);
            output.Append("\r\n#if " + currentCondition);
        }
    }

    /// <summary>
    /// Acts only while a condition is open. If the block's condition differs, it closes the current
    /// #if and opens the block's own condition, unless that is empty. If they match, the open #if
    /// is kept. Either way currentCondition is cleared. For example, current "A" with block "B"
    /// writes "#endif" then "#if B".
    /// </summary>
    public static void RestoreCondition(ref string currentCondition, StringBuilder output, _g1929 block)
    {
        if (currentCondition.Length > 0)
        {
            string blockCondition = block._g1939;
            if (blockCondition != currentCondition)
            {
                output.Append("\r\n#endif");
                if (blockCondition.Length > 0)
                    output.Append("\r\n#if " + blockCondition);
            }
            currentCondition = "";
        }
    }

    /// <summary>
    /// Strips default values from the parameter list whose '(' is at openParenIndex. For example,
    /// "(int a = 1, int b)" becomes "(int a, int b)". A -1 from _g304._g309 or an empty list leaves
    /// the line alone.
    /// </summary>
    public static void RemoveDefaultParameterValues(ref string line, int openParenIndex)
    {
        int closeParenIndex = _g304._g309(line, openParenIndex);
        if (closeParenIndex > -1)
        {
            string parameterText = _g304.Copyright_LorriVik_g306(line, openParenIndex, closeParenIndex);
            if (parameterText.Length > 0)
            {
                string newParameterText = "";
                List<string> parameters = _g1963._g1999(parameterText, ',', false);
                for (int i = 0; i < parameters.Count; i++)
                {
                    string parameter = parameters[i].Trim();
                    if (i > 0)
                        newParameterText += ", ";
                    // Everything from the first '=' onward is cut, and trailing spaces before it
                    // are removed.
                    int equalsIndex = parameter.IndexOf('=');
                    if (equalsIndex > -1)
                        parameter = parameter.Substring(0, equalsIndex).TrimEnd();
                    newParameterText += parameter;
                }
                // Only the text between the parentheses is replaced, from openParenIndex + 1 for
                // the inner length. Rebuilt text always joins with ", ", so differently spaced
                // lists are rewritten even when they had no defaults.
                if (newParameterText != parameterText)
                    line = _g815._g820(line, openParenIndex + 1, closeParenIndex - openParenIndex - 1, newParameterText);
            }
        }
    }

    /// <summary>
    /// Pads a type name with template arguments when MemberRegistry records more type parameters
    /// for ScopeStack.Instance._g1917 than ScopeStack.Instance._g1899. Each missing slot is filled
    /// from the "void, " text of _g1963._g2024. hasNoTypeParameters is true only when padding
    /// happens and _g1899 is zero.
    /// </summary>
    public static void AppendDefaultTemplateArguments(ref string name, out bool hasNoTypeParameters)
    {
        hasNoTypeParameters = false;
        int argumentCount = MemberRegistry.Instance.GetMaxTypeParameterCount(ScopeStack.Instance._g1917);
        if (argumentCount > ScopeStack.Instance._g1899)
        {
            string arguments = "";
            if (ScopeStack.Instance._g1899 == 0)
                hasNoTypeParameters = true;
            else
            {
                // With existing parameters, the current TypeParameters are listed first,
                // comma-separated, so the padding follows them. A null list contributes nothing.
                IReadOnlyList<string> typeParameters = ScopeStack.Instance.TypeParameters;
                if (typeParameters != null)
                {
                    foreach (string typeParameter in typeParameters)
                    {
                        if (arguments.Length > 0)
                            arguments += ", ";
                        arguments += typeParameter;
                    }
                }
            }
            if (arguments.Length > 0)
                arguments += ", ";
            // The padding text from _g1963._g2024 for the missing count has its trailing comma and
            // spaces trimmed. The whole list is then wrapped in angle brackets and appended to the
            // name.
            arguments += _g1963._g2024(argumentCount - ScopeStack.Instance._g1899, "void, ").TrimEnd(',', ' ');
            name += "<" + arguments + ">";
        }
    }

    public static string CurrentTypeParameterText => _g1963.Copyright_LorriVik_g2026(ScopeStack.Instance.NamespaceDepth);

    /// <summary>
    /// Removes the repeated type name, and any "new", in front of brace initializers, scanning '}'
    /// characters from the end of the line backwards. For lines passing the "auto " test the type
    /// is kept, because removal starts just after the closing '&gt;'. Only a separating space is
    /// then added, as in "auto v = X&lt;int&gt; {1};".
    /// </summary>
    public static void RemoveRedundantInitializerTypes(ref string line, List<string> lines, int lineIndex)
    {
        bool isAuto = _g1963._g1979(line, 0, "auto ", true, true);
        // When the line ends with ">()" and the next two lines pass the '{' test, the trailing
        // "()" is dropped. The type then sits directly before the initializer on the following
        // lines.
        if (_g815._g824(line, ">()") && lineIndex + 2 < lines.Count && _g1963._g1979(lines[lineIndex + 1], 0, '{', true) && _g1963._g1979(lines[lineIndex + 2], 0, '{', true))
            line = line[..^"()".Length];
        int closeBraceIndex = line.Length;
        // The search restarts one before the last brace handled. A hit at index 0 or a miss (-1)
        // ends the loop.
        while ((closeBraceIndex = _g1963._g2007(line, '}', closeBraceIndex - 1)) > 0)
        {
            if (AppCore.CancelRequested)
                return;
            // openBraceIndex is the partner of this '}' as given by _g304._g310. An open brace at
            // index 0 has no type before it, so it is skipped.
            int openBraceIndex = _g304._g310(line, closeBraceIndex);
            if (openBraceIndex > 0)
            {
                int typeEndIndex = -1;
                char precedingChar = _g1963._g2020(line, openBraceIndex - 1);
                bool isWrapped = false;
                int wrapOpenIndex = -1;
                // Handles "Type<...>(){...}". The parentheses before the brace are located, and
                // typeEndIndex becomes the character before '('. If they are empty and preceded by
                // '>', the "()" is deleted, so "List<int>(){1}" becomes "List<int>{1}". The brace
                // indices are then found again because the line got shorter.
                if (precedingChar == ')')
                {
                    int closeParenIndex = line.LastIndexOf(')', openBraceIndex - 1);
                    int openParenIndex = _g304._g310(line, closeParenIndex);
                    if (openParenIndex == -1)
                        return;
                    typeEndIndex = openParenIndex - 1;
                    char beforeParen = _g1963._g2020(line, openParenIndex - 1);
                    if (beforeParen == '>' && _g304.Copyright_LorriVik_g306(line, openParenIndex, closeParenIndex).Length == 0)
                    {
                        precedingChar = beforeParen;
                        line = line.Remove(openParenIndex, 1 + closeParenIndex - openParenIndex);
                        // If the old brace position now lies past the end of the shortened line,
                        // the search restarts from the end (-1). Otherwise it resumes from the old
                        // position.
                        if (closeBraceIndex - 1 > line.Length - 1)
                            closeBraceIndex = _g1963._g2007(line, '}', -1);
                        else
                            closeBraceIndex = _g1963._g2007(line, '}', closeBraceIndex - 1);
                        openBraceIndex = _g304._g310(line, closeBraceIndex);
                    }
                }
                // With UseVectorsForArrays, a '>' before the brace and ')' right after the '}'
                // mean the initializer is wrapped in an outer call. The type to strip then ends
                // before that call's '(' and not before the brace.
                if (Options.Current.UseVectorsForArrays && precedingChar == '>' && closeBraceIndex + 1 < line.Length && line[closeBraceIndex + 1] == ')')
                {
                    int angleIndex = line.LastIndexOf('>', openBraceIndex - 1);
                    // If _g304._g328 gives no partner for the nearest '>', this brace is skipped
                    // and the scan moves on.
                    if (_g304._g328(line, angleIndex) <= -1)
                        continue;
                    int outerOpenIndex = _g304._g310(line, closeBraceIndex + 1);
                    if (outerOpenIndex == -1)
                        return;
                    typeEndIndex = outerOpenIndex - 1;
                    isWrapped = true;
                    wrapOpenIndex = outerOpenIndex;
                }
                else if (!Options.Current.UseVectorsForArrays && precedingChar == ']' && closeBraceIndex + 1 < line.Length && line[closeBraceIndex + 1] == ')')
                {
                    int squareIndex = line.LastIndexOf(']', openBraceIndex - 1);
                    if (line[squareIndex - 1] != '[')
                        continue;
                    int outerOpenIndex = _g304._g310(line, closeBraceIndex + 1);
                    if (outerOpenIndex == -1)
                        return;
                    typeEndIndex = outerOpenIndex - 1;
                    isWrapped = true;
                    wrapOpenIndex = outerOpenIndex;
                }
                else if (typeEndIndex == -1)
                    typeEndIndex = openBraceIndex - 1;
                // Only types ending in '>' are stripped. Braces after a non-generic name are left
                // as they are.
                if (_g1963._g2020(line, typeEndIndex) == '>')
                {
                    int closeAngleIndex = line.LastIndexOf('>', typeEndIndex);
                    int openAngleIndex = _g304._g310(line, closeAngleIndex);
                    if (openAngleIndex == -1)
                        return;
                    int removeStartIndex;
                    if (isAuto)
                        removeStartIndex = closeAngleIndex + 1;
                    else
                    {
                        // typeName is read backwards from the character before '<'. Initializers
                        // that directly follow "return" or "return new" are kept so the returned
                        // expression keeps its type.
                        string typeName = _g1530._g1537(line, openAngleIndex - 1);
                        int typeNameIndex = _g815.Copyright_LorriVik_g831(line, typeName, openAngleIndex);
                        if (typeNameIndex > 0 && (line.Substring(0, typeNameIndex).Trim() == "return" || line.Substring(0, typeNameIndex).Trim() == "return new"))
                            continue;
                        // A preceding "new" is removed together with the type by starting the
                        // removal at the position of "new".
                        if (_g1963._g1980(line, typeNameIndex - 1, "new", true, true))
                            removeStartIndex = _g815.Copyright_LorriVik_g831(line, "new", typeNameIndex);
                        else
                            removeStartIndex = typeNameIndex;
                    }
                    // Wrapped initializers are only unwrapped in assignments, so the character
                    // before the removed text must be '='.
                    if (isWrapped && wrapOpenIndex > -1)
                    {
                        if (_g1963._g2020(line, removeStartIndex - 1) != '=')
                            continue;
                        // The ')' after the brace is deleted first. It lies after the second
                        // removal range, so doing it first keeps removeStartIndex and
                        // wrapOpenIndex valid.
                        line = line.Remove(closeBraceIndex + 1, 1);
                        line = line.Remove(removeStartIndex, 1 + wrapOpenIndex - removeStartIndex);
                    }
                    else
                        line = line.Remove(removeStartIndex, openBraceIndex - removeStartIndex);
                    // A space stops a kept '>' from touching the brace, as in the auto case.
                    if (removeStartIndex > 0 && line[removeStartIndex - 1] == '>')
                        line = line.Insert(removeStartIndex, " ");
                    // Later scanning starts left of the edit point, so the braces just processed
                    // are not revisited.
                    closeBraceIndex = removeStartIndex;
                }
            }
        }
    }

    /// <summary>
    /// Drops trailing '*', '&amp;' and spaces, so "Foo *" becomes "Foo".
    /// </summary>
    static string StripPointerAndReference(string typeName)
    {
        return typeName.TrimEnd('*', '&', ' ');
    }

    /// <summary>
    /// Decides from the line text whether a setter parameter becomes a const reference, and the
    /// order of checks decides the outcome. A std::wstring parameter follows
    /// PassStringsByReference. With smart pointers on, shared_ptr is passed by value, which must be
    /// checked before the general std:: rule returns true. Vector-style arrays pass by reference.
    /// Otherwise PassCollectionsByReference applies, but only when the line has no '*' or '['.
    /// </summary>
    static bool PassByConstReference(string line)
    {
        if (line.Contains("property std::wstring") || line.Contains("(std::wstring"))
            return Options.Current.PassStringsByReference;
        if (Options.Current.UseSmartPointers)
        {
            if (line.Contains("property std::shared_ptr") || line.Contains("(std::shared_ptr"))
                return false;
        }
        if (line.Contains("property std::") || line.Contains("(std::"))
            return true;
        if (Options.Current.UseVectorsForArrays)
        {
            if (line.Contains("property array<") || line.Contains("(array<"))
                return true;
        }
        return Options.Current.PassCollectionsByReference && line.IndexOf('*') == -1 && line.IndexOf('[') == -1;
    }

    /// <summary>
    /// Converts properties in three shapes. Out-of-class "::get(" and "::set(" definitions are
    /// renamed to accessor methods. A one-line in-class declaration ending in '}' becomes pure
    /// virtual accessors. A multi-line declaration has its get/set lines rewritten in place and its
    /// own braces marked "ignore".
    /// </summary>
    public static void ConvertProperty(ref string line, List<string> lines, int lineIndex)
    {
        // "static" anywhere on the line marks the property static, and that flag is used by every
        // branch below.
        bool isStatic = _g1963._g2005(line, "static", 0, true) > -1;
        int getterIndex = _g1963._g2002(line, "::get(", 0, true);
        if (getterIndex > -1)
        {
            int scopeIndex = _g815.Copyright_LorriVik_g831(line, "::", getterIndex - 1);
            if (scopeIndex > -1)
            {
                line = line.Remove(getterIndex, "::get".Length);
                int nameIndex = scopeIndex + "::".Length;
                // A leading '@', the C# verbatim-identifier marker, is dropped before the name is
                // read.
                if (line[nameIndex] == '@')
                    line = line.Remove(nameIndex, 1);
                string propertyName = _g1530._g1539(line, nameIndex);
                line = _g815._g820(line, nameIndex, propertyName.Length, _g1543.Copyright_LorriVik_g1561(propertyName));
                // Out-of-class definitions lose "static", because C++ allows it only on the
                // in-class declaration. Non-static getters get " const" when ConstGetters is on.
                if (isStatic)
                {
                    int staticIndex = _g1963._g2005(line, "static ", 0, true);
                    line = line.Remove(staticIndex, "static".Length + 1);
                }
                else if (Options.Current.ConstGetters)
                    line += " const";
            }
            return;
        }
        int setterIndex = _g1963._g2002(line, "::set(", 0, true);
        if (setterIndex > -1)
        {
            int scopeIndex = _g815.Copyright_LorriVik_g831(line, "::", setterIndex - 1);
            if (scopeIndex > -1)
            {
                line = line.Remove(setterIndex, "::set".Length);
                int nameIndex = scopeIndex + "::".Length;
                if (line[nameIndex] == '@')
                    line = line.Remove(nameIndex, 1);
                string propertyName = _g1530._g1539(line, nameIndex);
                line = _g815._g820(line, nameIndex, propertyName.Length, _g1543._g1564(propertyName));
                // Turns the setter's parameter into a const reference when PassByConstReference
                // agrees and no "const " follows the '('. The first space after the type start
                // separates type and name. A '*' or '&' beside that space is removed, the space
                // becomes the marker from _g954._g998("&"), and "const " is inserted after '('.
                if (PassByConstReference(line))
                {
                    int openParenIndex = line.IndexOf('(');
                    if (openParenIndex > -1)
                    {
                        char firstChar = _g1963._g2018(line, openParenIndex + 1);
                        int typeStartIndex = line.IndexOf(firstChar, openParenIndex + 1);
                        int spaceIndex = line.IndexOf(' ', typeStartIndex);
                        if (spaceIndex > -1 && _g1963._g2005(line, "const ", openParenIndex + 1, true) == -1)
                        {
                            char afterSpace = line[spaceIndex + 1];
                            if (afterSpace == '*' || afterSpace == '&')
                                line = line.Remove(spaceIndex + 1, 1);
                            else
                            {
                                char beforeSpace = line[spaceIndex - 1];
                                if (beforeSpace == '*' || beforeSpace == '&')
                                    line = line.Remove(--spaceIndex, 1);
                            }
                            line = _g815._g820(line, spaceIndex, 1, _g954._g998("&"));
                            line = line.Insert(openParenIndex + 1, "const ");
                        }
                    }
                }
                if (isStatic)
                {
                    int staticIndex = _g1963._g2005(line, "static ", 0, true);
                    line = line.Remove(staticIndex, "static".Length + 1);
                }
            }
            return;
        }
        // In-class property declarations carry the word "property". Lines without it are not
        // properties and are returned unchanged.
        int propertyKeywordIndex = _g1963._g2005(line, "property", 0, true);
        if (propertyKeywordIndex == -1)
            return;
        bool isOverride;
        // A trailing " override" is cut off here and remembered, then re-added to the generated
        // getter and setter lines.
        if (_g815._g824(line, " override"))
        {
            isOverride = true;
            line = line[..^" override".Length];
        }
        else
            isOverride = false;
        // One-line form, such as a declaration whose accessor list closes on the same line. The
        // name is read backwards from the text before its '{', and the type is whatever lies
        // between "property" and the name.
        if (line.EndsWith('}'))
        {
            int openBraceIndex = _g304._g310(line, line.Length - 1);
            if (openBraceIndex > -1)
            {
                string declaration = line[..openBraceIndex].TrimEnd();
                string propertyName = _g1530.Copyright_LorriVik_g1536(declaration, -1);
                int nameIndex = _g815.Copyright_LorriVik_g831(declaration, propertyName);
                int typeStartIndex = propertyKeywordIndex + "property".Length;
                string propertyType = line[..nameIndex][typeStartIndex..].Trim();
                string baseType = StripPointerAndReference(propertyType);
                int insertIndex = lineIndex;
                bool hasGetter = _g1963._g2005(line, "get(", 0, true) > -1;
                // The getter is inserted right after the property line as a pure virtual method,
                // with " const" when ConstGetters is on. No space is added after a type ending in
                // '*'.
                if (hasGetter)
                    lines.Insert(++insertIndex, _g1963._g1974(line) + "virtual " + (propertyType.EndsWith('*') ? propertyType : propertyType + " ") + _g1543.Copyright_LorriVik_g1561(propertyName) + "()" + (Options.Current.ConstGetters ? " const" : "") + " = 0;");
                bool hasSetter = line.Contains("void set(");
                if (hasSetter)
                {
                    // The setter goes after the getter. insertIndex only advanced for the getter
                    // if one was inserted, so the setter lands directly below the property line
                    // when there is no getter.
                    insertIndex++;
                    if (PassByConstReference(line))
                    {
                        if (Options.Current.IncludeParameterNames)
                            lines.Insert(insertIndex, _g1963._g1974(line) + "virtual void " + _g1543._g1564(propertyName) + "(" + "const " + baseType + _g954._g998("&") + "value) = 0;");
                        else
                            lines.Insert(insertIndex, _g1963._g1974(line) + "virtual void " + _g1543._g1564(propertyName) + "(" + "const " + baseType + "&) = 0;");
                    }
                    else
                    {
                        bool isWString = baseType == "std::wstring";
                        Copyright_LorriVik_g2121._g2163(baseType, out string typeName, out string typeArguments, out _);
                        bool isValueType = !isWString && (_g954._g1059(typeName, (typeArguments.Length > 0)));
                        _g954.Copyright_LorriVik_g1016(propertyType, isWString, isValueType, false, false, true, false, out bool addConst, out bool addReference);
                        if (Options.Current.IncludeParameterNames)
                        {
                            string parameterType;
                            if (propertyType.EndsWith('*'))
                                parameterType = propertyType;
                            else
                                parameterType = propertyType + " ";
                            lines.Insert(insertIndex, _g1963._g1974(line) + "virtual void " + _g1543._g1564(propertyName) + "(" + (addConst ? "const " : "") + (addReference ? baseType + _g954._g998("&") : parameterType) + "value) = 0;");
                        }
                        else
                            lines.Insert(insertIndex, _g1963._g1974(line) + "virtual void " + _g1543._g1564(propertyName) + "(" + (addConst ? "const " : "") + (addReference ? baseType + "&" : propertyType) + ") = 0;");
                    }
                }
                // With UseDeclspecProperties the property line becomes an MSVC
                // __declspec(property(get=..., put=...)) member, so member-style access keeps
                // working. Only the accessors that exist are listed, with ", " between them.
                // Otherwise the line is replaced by "ignore".
                if (Options.Current.UseDeclspecProperties)
                    line = _g1963._g1974(line) + propertyType + " __declspec(property(" + (hasGetter ? "get=" + _g1543.Copyright_LorriVik_g1561(propertyName) + (hasSetter ? ", " : "") : "") + (hasSetter ? "put=" + _g1543._g1564(propertyName) : "") + ")) " + propertyName + ";";
                else
                    line = "ignore";
            }
        }
        else
        {
            // Multi-line form. The getter is the first line after the property that contains "
            // get(" or "*get(", as found by BlockFinder._g508.
            string propertyName = _g1530.Copyright_LorriVik_g1536(line, -1);
            int nameIndex = _g815.Copyright_LorriVik_g831(line, propertyName);
            int typeStartIndex = propertyKeywordIndex + "property".Length;
            string propertyType = line[..nameIndex][typeStartIndex..].Trim();
            string baseType = StripPointerAndReference(propertyType);
            bool hasGetter = false;
            if (BlockFinder._g508(lines, " get(", lineIndex + 1, false, false, out int getterLineIndex) || BlockFinder._g508(lines, "*get(", lineIndex + 1, false, false, out getterLineIndex))
            {
                hasGetter = true;
                string getterLine;
                // Static properties get "static " placed after the getter's original indentation.
                if (isStatic)
                    getterLine = _g1963._g1974(lines[getterLineIndex]) + "static " + lines[getterLineIndex].Trim();
                else
                    getterLine = lines[getterLineIndex].TrimEnd();
                _g954._g1052(ref getterLine);
                // The ';' is removed so that " const" and " override" land before it, then it is
                // restored.
                bool endsWithSemicolon = getterLine.EndsWith(';');
                if (endsWithSemicolon)
                    getterLine = getterLine.TrimEnd(';', ' ');
                if (!isStatic && Options.Current.ConstGetters)
                    getterLine += " const";
                if (isOverride)
                    getterLine += " override";
                if (endsWithSemicolon)
                    getterLine += ";";
                // Normalises qualifier order after the appends, for example "override const"
                // becomes "const override", since C++ requires const before override and final.
                getterLine = _g1963._g1998(getterLine, "override const", "const override", false, true);
                getterLine = _g1963._g1998(getterLine, "final const", "const final", false, true);
                getterLine = _g1963._g1998(getterLine, "const virtual", "virtual const", false, true);
                if (propertyName.Length > 0)
                {
                    // The first "get(" is renamed to the getter name derived from the property
                    // name. An empty property name leaves it as "get".
                    int getIndex = _g815.Copyright_LorriVik_g826(getterLine, "get(");
                    getterLine = _g815._g820(getterLine, getIndex, "get".Length, _g1543.Copyright_LorriVik_g1561(propertyName));
                }
                // The accessor sits one level deeper than the property. Removing the difference
                // moves it up to the property's level: for example, property indent 4 and getter
                // indent 8 give an outdent of 4. A getter that is not deeper is outdented by its
                // whole indentation.
                int getterIndent = _g1963._g1974(getterLine).Length;
                int propertyIndent = _g1963._g1974(line).Length;
                int outdent;
                if (getterIndent > propertyIndent)
                    outdent = getterIndent - propertyIndent;
                else
                    outdent = getterIndent;
                getterLine = _g1963._g2030(getterLine, outdent);
                lines[getterLineIndex] = getterLine;
                // A getter with a body has every line from its '{' to the matching '}' shifted by
                // the same amount, so the body stays aligned with its header.
                if (!getterLine.EndsWith(';') && BlockFinder._g508(lines, "{", getterLineIndex + 1, true, false, out int bodyOpenIndex))
                {
                    int bodyCloseIndex = BlockFinder._g507(lines, bodyOpenIndex);
                    for (int i = bodyOpenIndex; i <= bodyCloseIndex; i++)
                    {
                        string bodyLine = lines[i];
                        bodyLine = _g1963._g2030(bodyLine, outdent);
                        lines[i] = bodyLine;
                    }
                }
            }
            bool hasSetter = false;
            if (BlockFinder._g508(lines, "void set(", lineIndex + 1, false, false, out int setterLineIndex))
            {
                hasSetter = true;
                string setterLine;
                if (isStatic)
                    setterLine = _g1963._g1974(lines[setterLineIndex]) + "static " + lines[setterLineIndex].Trim();
                else
                    setterLine = lines[setterLineIndex].TrimEnd();
                // Setter parameters become const references unless the line already has "const ".
                // Vector-style arrays get "(const array<" and have the pointer marker before value
                // swapped for a reference marker. Other types have the whole property type
                // replaced by const, the base type and the reference marker. " & " is then
                // tightened to " &".
                if (PassByConstReference(line) && _g1963._g2005(setterLine, "const ", 0, true) == -1)
                {
                    if (Options.Current.UseVectorsForArrays && _g1963._g2005(setterLine, "(array<", 0, true) > -1)
                    {
                        setterLine = _g1963._g1998(setterLine, "(array<", "(const array<", false, true);
                        setterLine = setterLine.Replace(_g954._g998("*") + "value", _g954._g998("&") + "value");
                    }
                    else
                        setterLine = _g1963._g1998(setterLine, propertyType, "const " + baseType + _g954._g998("&"), false, true);
                    setterLine = setterLine.Replace(" & ", " &");
                }
                if (propertyName.Length > 0)
                {
                    // The +1 skips the space matched by " set(", so only "set" is replaced by the
                    // setter name.
                    int setIndex = _g815.Copyright_LorriVik_g826(setterLine, " set(") + 1;
                    setterLine = _g815._g820(setterLine, setIndex, "set".Length, _g1543._g1564(propertyName));
                }
                int setterIndent = _g1963._g1974(setterLine).Length;
                int propertyIndent = _g1963._g1974(line).Length;
                int outdent;
                if (setterIndent > propertyIndent)
                    outdent = setterIndent - propertyIndent;
                else
                    outdent = setterIndent;
                setterLine = _g1963._g2030(setterLine, outdent);
                // Setters receive " override" before any ';' but never " const".
                bool endsWithSemicolon = setterLine.EndsWith(';');
                if (endsWithSemicolon)
                    setterLine = setterLine.TrimEnd(';', ' ');
                if (isOverride)
                    setterLine += " override";
                if (endsWithSemicolon)
                    setterLine += ";";
                lines[setterLineIndex] = setterLine;
                if (!setterLine.EndsWith(';') && BlockFinder._g508(lines, "{", setterLineIndex + 1, true, false, out int bodyOpenIndex))
                {
                    int bodyCloseIndex = BlockFinder._g507(lines, bodyOpenIndex);
                    for (int i = bodyOpenIndex; i <= bodyCloseIndex; i++)
                    {
                        string bodyLine = lines[i];
                        bodyLine = _g1963._g2030(bodyLine, outdent);
                        lines[i] = bodyLine;
                    }
                }
            }
            if (Options.Current.UseDeclspecProperties)
                line = _g1963._g1974(line) + propertyType + " __declspec(property(" + (hasGetter ? "get=" + _g1543.Copyright_LorriVik_g1561(propertyName) + (hasSetter ? ", " : "") : "") + (hasSetter ? "put=" + _g1543._g1564(propertyName) : "") + ")) " + propertyName + ";";
            else
                line = "ignore";
            // The property's own braces become "ignore", leaving the rewritten accessors as
            // ordinary class members.
            if (BlockFinder._g508(lines, "{", lineIndex + 1, false, false, out int propertyOpenIndex, "", true))
            {
                int propertyCloseIndex = BlockFinder._g507(lines, propertyOpenIndex);
                if (propertyCloseIndex > -1)
                {
                    lines[propertyOpenIndex] = "ignore";
                    lines[propertyCloseIndex] = "ignore";
                }
            }
        }
    }

    /// <summary>
    /// Converts indexers to operator []. It handles out-of-class "::Indexer::get(" and
    /// "::Indexer::set(" definitions, a one-line in-class declaration ending in '}', and multi-line
    /// declarations whose get/set lines are folded into one operator.
    /// </summary>
    public static void ConvertIndexer(ref string line, List<string> lines, int lineIndex)
    {
        int getterIndex = _g1963._g2002(line, "::Indexer::get(", 0, true);
        if (getterIndex > -1)
        {
            string className = _g1530._g1537(line, getterIndex - 1);
            // The getter is only reworked further when a matching ClassName::Indexer::set(
            // definition follows. Without one, only the rename below happens.
            if (BlockFinder._g508(lines, className + "::Indexer::set(", lineIndex + 1, false, false, out int setterLineIndex, "", true))
            {
                string returnType = _g1530._g1540(line, 0);
                if (returnType.Length > 0)
                {
                    // The return type is normalised to "T " with no pointer, then given the
                    // reference marker. The returned reference lets callers assign through
                    // operator [].
                    line = _g1963.Copyright_LorriVik_g1996(line, returnType + "* ", returnType + " ", false, true);
                    line = _g1963.Copyright_LorriVik_g1996(line, returnType + " *", returnType + " ", false, true);
                    line = _g1963.Copyright_LorriVik_g1996(line, returnType + " ", returnType + _g954._g998("&"), false, true);
                }
                string returnedExpression = "";
                if (BlockFinder._g508(lines, "{", lineIndex + 1, true, false, out int getterOpenIndex))
                {
                    // When the getter body has several return lines, the last one wins because
                    // each overwrites returnedExpression.
                    for (int getterCloseIndex = BlockFinder._g507(lines, getterOpenIndex), i = getterOpenIndex + 1; i < getterCloseIndex; i++)
                    {
                        string bodyLine = lines[i].Trim();
                        if (_g815._g822(bodyLine, "return"))
                            returnedExpression = bodyLine["return".Length..].Trim().TrimEnd(';', ' ');
                    }
                }
                // The setter is dropped when its body holds exactly one non-comment statement
                // equal to "<returned expression>=value;", both sides compared after _g815._g819.
                // For example, a getter returning items[i] and a setter doing items[i] = value
                // qualify, since assignment through the returned reference does the same thing.
                if (returnedExpression.Length > 0 && BlockFinder._g508(lines, "{", setterLineIndex + 1, true, false, out int setterOpenIndex))
                {
                    int setterCloseIndex = BlockFinder._g507(lines, setterOpenIndex);
                    if (setterCloseIndex > -1)
                    {
                        bool isSimpleAssignment = false;
                        int statementCount = 0;
                        for (int i = setterOpenIndex + 1; i < setterCloseIndex; i++)
                        {
                            string bodyLine = lines[i].Trim();
                            if (bodyLine.Length > 0 && !_g815._g822(bodyLine, "//"))
                            {
                                statementCount++;
                                if (statementCount > 1)
                                {
                                    isSimpleAssignment = false;
                                    break;
                                }
                                if (_g815._g819(bodyLine.Trim()) == _g815._g819(returnedExpression) + "=value;")
                                    isSimpleAssignment = true;
                            }
                        }
                        // All setter lines, from its header through its closing brace, become
                        // "ignore".
                        if (isSimpleAssignment)
                        {
                            for (int i = setterLineIndex; i <= setterCloseIndex; i++)
                                lines[i] = "ignore";
                        }
                    }
                }
            }
            // The getter is renamed even when the setter could not be merged.
            line = _g1963.Copyright_LorriVik_g1996(line, "::Indexer::get(", "::operator [](", false, true);
            return;
        }
        // A separate setter cannot be expressed by operator [], so a conversion note is written
        // and BlockFinder._g504 is applied to the line.
        if (_g1963._g2002(line, "::Indexer::set(", 0, true) > -1)
        {
            ConversionCommentWriter._g1742(ConversionNote.CannotSpecifySeparateIndexerSetLogic);
            BlockFinder._g504(ref line, lines, lineIndex);
            return;
        }
        if (_g1963._g2005(line, "property", 0, true) == -1)
            return;
        int bracketIndex = line.IndexOf('[');
        if (bracketIndex == -1 || _g304.Copyright_LorriVik_g316(line, bracketIndex, EnclosureKind.Round) || _g304.Copyright_LorriVik_g316(line, bracketIndex, EnclosureKind.Angle))
            return;
        // The name is the literal "Indexer[" when present, otherwise the identifier read backwards
        // from just before the '['. If no name is found, the method stops.
        int nameIndex = _g1963._g2005(line, "Indexer[", 0, true);
        if (nameIndex == -1)
        {
            string indexerName = _g1530.Copyright_LorriVik_g1536(line, bracketIndex - 1);
            if (indexerName.Length == 0)
                return;
            nameIndex = _g815.Copyright_LorriVik_g831(line, indexerName, bracketIndex);
        }
        // One-line form, which becomes a pure virtual operator. For example, a "property int
        // Indexer[int index]" declaration with a setter gives int, the reference marker, then
        // "operator [](int index) = 0;". Without a setter, a plain space replaces the marker.
        if (line.EndsWith('}'))
        {
            bool hasSetter = line.Contains("void set(");
            string returnType = line[..nameIndex].TrimEnd('*', ' ');
            returnType = _g1963.Copyright_LorriVik_g1996(returnType, "property ", "", false, true);
            string indexParameters = _g304.Copyright_LorriVik_g306(line, bracketIndex);
            line = returnType + (hasSetter ? _g954._g998("&") : " ") + "operator [](" + indexParameters + ") = 0;";
        }
        else
        {
            string returnedExpression = "";
            bool hasSetter = false;
            string returnType = "";
            bool returnsPointer = false;
            string indexParameters = "";
            bool isDeclarationOnly = false;
            // A multi-line indexer must have a getter line. Without one the method returns and the
            // declaration is left unchanged.
            if (BlockFinder._g508(lines, " get(", lineIndex + 1, false, false, out int getterLineIndex) || BlockFinder._g508(lines, "*get(", lineIndex + 1, false, false, out getterLineIndex))
            {
                string getterLine = lines[getterLineIndex].Trim();
                _g954._g1052(ref getterLine);
                int getIndex = _g815.Copyright_LorriVik_g826(getterLine, "get(");
                // The index parameters come from the getter's own parentheses, which start right
                // after "get". A return type ending in '*' is remembered so the operator can
                // return a pointer.
                int openParenIndex = getIndex + "get".Length;
                indexParameters = _g304.Copyright_LorriVik_g306(getterLine, openParenIndex);
                returnType = getterLine[..getIndex].Trim();
                if (returnType.EndsWith('*'))
                {
                    returnType = returnType.TrimEnd('*', ' ');
                    returnsPointer = true;
                }
                // The getter header is hidden. A getter with a body also hides its braces and
                // outdents its body by 4, so the body ends up inside the property's own braces,
                // which now belong to the operator.
                lines[getterLineIndex] = "ignore";
                if (getterLine.EndsWith(';'))
                    isDeclarationOnly = true;
                else
                {
                    if (BlockFinder._g508(lines, "{", getterLineIndex + 1, true, false, out int getterOpenIndex))
                    {
                        int getterCloseIndex = BlockFinder._g507(lines, getterOpenIndex);
                        lines[getterLineIndex] = "ignore";
                        lines[getterOpenIndex] = "ignore";
                        lines[getterCloseIndex] = "ignore";
                        for (int i = getterOpenIndex + 1; i < getterCloseIndex; i++)
                        {
                            string bodyLine = lines[i];
                            bodyLine = _g1963._g2030(bodyLine, 4);
                            lines[i] = bodyLine;
                            if (_g1963._g1979(bodyLine, 0, "return", true, true))
                                returnedExpression = bodyLine.TrimStart()["return".Length..].Trim().TrimEnd(';', ' ');
                        }
                    }
                }
            }
            else
                return;
            // A setter that is only declared hides its line and marks the operator as
            // declaration-only. A setter with a body is dropped when it is a simple assignment to
            // the getter's returned expression, checked as in the out-of-class case.
            if (BlockFinder._g508(lines, "void set(", lineIndex + 1, false, false, out int setterLineIndex))
            {
                hasSetter = true;
                string setterLine = lines[setterLineIndex].TrimEnd();
                if (setterLine.EndsWith(';'))
                {
                    isDeclarationOnly = true;
                    lines[setterLineIndex] = "ignore";
                }
                else
                {
                    bool setterRemoved = false;
                    if (returnedExpression.Length > 0 && BlockFinder._g508(lines, "{", setterLineIndex + 1, true, false, out int setterOpenIndex))
                    {
                        int setterCloseIndex = BlockFinder._g507(lines, setterOpenIndex);
                        if (setterCloseIndex > -1)
                        {
                            bool isSimpleAssignment = false;
                            int statementCount = 0;
                            for (int i = setterOpenIndex + 1; i < setterCloseIndex; i++)
                            {
                                string bodyLine = lines[i].Trim();
                                if (bodyLine.Length > 0 && !_g815._g822(bodyLine, "//"))
                                {
                                    statementCount++;
                                    if (statementCount > 1)
                                    {
                                        isSimpleAssignment = false;
                                        break;
                                    }
                                    if (_g815._g819(bodyLine.Trim()) == _g815._g819(returnedExpression) + "=value;")
                                        isSimpleAssignment = true;
                                }
                            }
                            if (isSimpleAssignment)
                            {
                                setterRemoved = true;
                                for (int i = setterLineIndex; i <= setterCloseIndex; i++)
                                    lines[i] = "ignore";
                            }
                        }
                    }
                    if (!setterRemoved)
                    {
                        BlockFinder._g504(ref setterLine, lines, setterLineIndex);
                        lines[setterLineIndex] = _g330.Copyright_LorriVik_g341(_g1963._g1974(lines[setterLineIndex]) + "set");
                        ConversionCommentWriter._g1742(ConversionNote.CannotSpecifySeparateIndexerSetLogic);
                    }
                }
            }
            // The return modifier is a reference when a setter exists (so assignment works), a
            // pointer when the getter returned one, and otherwise a separating space.
            string returnModifier;
            if (hasSetter)
                returnModifier = _g954._g998("&");
            else if (returnsPointer)
                returnModifier = _g954._g998("*");
            else
                returnModifier = " ";
            line = _g1963._g1974(line) + returnType + returnModifier + "operator [](" + indexParameters + ")";
            // Declaration-only indexers end with ';', and the property's braces are hidden since
            // there is no body.
            if (isDeclarationOnly)
            {
                line += ";";
                if (BlockFinder._g508(lines, "{", lineIndex + 1, false, false, out int indexerOpenIndex, "", true))
                {
                    int indexerCloseIndex = BlockFinder._g507(lines, indexerOpenIndex);
                    if (indexerCloseIndex > -1)
                    {
                        lines[indexerOpenIndex] = "ignore";
                        lines[indexerCloseIndex] = "ignore";
                    }
                }
            }
        }
    }

    /// <summary>
    /// True for lines passing the "using namespace System" or "using System" test from position 0.
    /// </summary>
    public static bool IsSystemUsing(string line) => _g1963._g1979(line, 0, "using namespace System", true, true) || _g1963._g1979(line, 0, "using System", true, true);

    public static void ConvertGenericConstraints(ref string line, List<string> lines, int lineIndex)
    {
        if (_g1963._g1979(line, 0, "template<", true, true) && _g1963._g2005(line, "where ", 0, true) > -1)
        {
            int insertAfterIndex;
            if (Copyright_LorriVik_g2121._g2168(lines, "{", lineIndex + 1, 3, true, false, out int openBraceIndex))
                insertAfterIndex = openBraceIndex;
            else
                insertAfterIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, lineIndex + 1, true);
            if (insertAfterIndex > -1)
            {
                List<string> whereClauses = new List<string>();
                int whereIndex = line.Length;
                // Clauses are peeled off from the end and the line is cut before each. For
                // example, "template<typename T, typename U> where T : Foo where U : new()" yields
                // the U clause first, then T, and leaves "template<typename T, typename U>".
                while ((whereIndex = _g1963._g2008(line, "where ", whereIndex - 1, true)) > -1)
                {
                    whereClauses.Add(line[whereIndex..]);
                    line = line[..whereIndex].TrimEnd();
                }
                string requiresClause = "";
                bool blankLineInserted = false;
                foreach (string whereClause in whereClauses)
                {
                    // Each clause splits at its first ':' into the type parameter and the
                    // constraint text. A clause without ':' is ignored.
                    string clause = whereClause["where ".Length..].TrimStart();
                    int colonIndex = clause.IndexOf(':');
                    if (colonIndex > -1)
                    {
                        string typeParameter = clause[..colonIndex].TrimEnd();
                        string constraintText = clause[(colonIndex + 1)..].TrimStart();
                        // Constraint text is normalised before splitting: "Class" and "Structure"
                        // become "class" and "struct", and further rewrites are applied through
                        // _g954, including _g1034 when smart pointers are on.
                        _g2727.Copyright_LorriVik_g2731(ref constraintText);
                        constraintText = _g1963._g1998(constraintText, "Class", "class", true, true);
                        constraintText = _g1963._g1998(constraintText, "Structure", "struct", true, true);
                        if (Options.Current.UseSmartPointers)
                            _g954._g1034(ref constraintText, null);
                        _g954._g1035(ref constraintText);
                        List<string> constraints = _g1963._g1999(constraintText, ',', false);
                        if (Options.Current.UseConcepts)
                        {
                            for (int i = 0; i < constraints.Count; i++)
                            {
                                string constraint = constraints[i].Trim();
                                if (constraint == "class")
                                    continue;
                                else if (constraint == "struct")
                                    ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToTheGenericStructConstraint);
                                else if (constraint == "allows ref struct")
                                    ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAllowRefStructConstraint);
                                else
                                {
                                    if (requiresClause.Length > 1)
                                        requiresClause += " && ";
                                    if (constraint == "new()")
                                        requiresClause += "std::default_constructible<" + typeParameter + ">";
                                    else
                                    {
                                        string baseType = constraint;
                                        requiresClause += "std::derived_from<" + typeParameter + ", " + baseType + ">";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The assert line copies the insertion line's indentation, plus one
                            // indentation level when a brace was found, and starts commented out.
                            string staticAssert = _g1963._g1974(lines[insertAfterIndex]) + (openBraceIndex > -1 ? Formatting.Indentation : "") + "//static_assert(";
                            bool requiresDefaultConstructor = false;
                            bool requiresClass = false;
                            int baseTypeCount = 0;
                            int constraintCount = 0;
                            string message = "";
                            for (int i = 0; i < constraints.Count; i++)
                            {
                                string constraint = constraints[i].Trim();
                                if (constraint == "struct")
                                    ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToTheGenericStructConstraint);
                                else if (constraint == "allows ref struct")
                                    ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAllowRefStructConstraint);
                                else
                                {
                                    // Worked example: constraints "class, new()" on T. "class"
                                    // adds std::is_class and " must be a class". "new()" then adds
                                    // " && ", a comma and " and", giving the message "T must be a
                                    // class, and requires default-constructible elements".
                                    constraintCount++;
                                    if (constraintCount > 1)
                                    {
                                        staticAssert += " && ";
                                        if (message.Length > 2)
                                            message += ",";
                                        // " and" is also added when only a trailing "struct"
                                        // follows, because struct contributes no term.
                                        if (i == constraints.Count - 1 || i == constraints.Count - 2 && constraints[i + 1].Trim() == "struct")
                                            message += " and";
                                    }
                                    if (constraint == "new()")
                                    {
                                        requiresDefaultConstructor = true;
                                        staticAssert += "std::is_default_constructible<" + typeParameter + ">::value";
                                        message += " requires default-constructible elements";
                                    }
                                    else if (constraint == "class")
                                    {
                                        requiresClass = true;
                                        staticAssert += "std::is_class<" + typeParameter + ">::value";
                                        message += " must be a class";
                                    }
                                    else
                                    {
                                        baseTypeCount++;
                                        string baseType = constraint;
                                        staticAssert = staticAssert + "std::is_base_of<" + baseType + ", " + typeParameter + ">::value";
                                        message = message + " must inherit from " + baseType;
                                    }
                                }
                            }
                            // An assert is only written when at least one term was recorded.
                            if (requiresDefaultConstructor || requiresClass || baseTypeCount > 0)
                            {
                                staticAssert = staticAssert + ", \"" + typeParameter + message + "\");";
                                // The blank line goes in once, and every assert is then inserted
                                // above it at the same index. Because the clauses were gathered
                                // last-first, inserting each at the top restores source order,
                                // with the blank line after all asserts.
                                if (openBraceIndex > -1 && !blankLineInserted)
                                {
                                    blankLineInserted = true;
                                    lines.Insert(insertAfterIndex + 1, "");
                                }
                                lines.Insert(insertAfterIndex + 1, staticAssert);
                            }
                        }
                    }
                }
                // A requires clause with more than one term is wrapped in parentheses before being
                // appended to the template line.
                if (requiresClause.Length > 0)
                {
                    if (requiresClause.Contains("&&"))
                        line = line + " requires (" + requiresClause + ")";
                    else
                        line = line + " requires " + requiresClause;
                }
            }
        }
    }
}
