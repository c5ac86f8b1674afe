/*
 * Converts pieces of C# source lines into C++ text. Call argument lists get inline-declared
 * variables hoisted into a separate declaration, a params tail packed into a vector or array
 * initializer, and each argument converted to its parameter's type. Using directives become C++
 * using or namespace aliases or `using namespace`, and generic argument lists, preprocessor
 * directives, `as` casts and property increments are rewritten too. Most methods rewrite the line
 * passed by ref, and some also insert lines into the shared list of lines through helper calls.
 * The classes at the end hold event, delegate, interface and property data, and some of their
 * properties only return another one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CSharpToCPlusLogic;

namespace CSharpToCPlusLogic;

/// <summary>
/// Keeps no state of its own apart from the alias swap table below; the methods work on the strings
/// and collections they are given plus shared singletons such as MemberRegistry, ImportTracker and
/// Options.
/// </summary>
internal static class _g2727
{
    /// <summary>
    /// parameterInfos is indexed by argument position, so it needs an entry for every argument up
    /// to the params position. addedLine reports that a line was inserted into lines. changed is
    /// only ever set to true and never reset, so a caller can accumulate it across calls.
    /// </summary>
    public static string _g2728(ref string line, string arguments, IReadOnlyList<ConvertedParameter> parameterInfos, ConverterData methodContext, List<string> lines, int lineIndex, _g360 methodInfo, string containingTypeName, string namespaceName, out bool addedLine, ref bool changed)
    {
        addedLine = false;

        string output = "";

        List<string> parameters = _g1963._g1999(arguments, ',', false);

        for (int i = 0; i < parameters.Count; i++)
        {
            // The separator is written before every argument except the first, so the output never
            // ends with a comma.
            if (i > 0)
                output += ", ";
            string param = parameters[i].Trim();

            // Hoisting needs methodContext._g2679, which fills the same argument slot of the
            // insertion helper that _g2737 fills with its precedingCode builder.
            if (methodContext._g2679 is not null && _g815._g822(param, _g517._g550 + " "))
            {
                List<string> splitOut = _g1963._g1999(param, ' ', false);
                // Exactly three space-separated words means keyword, type and name, for example
                // "KW int x". A two-word form with no type is left as it is.
                if (splitOut.Count == 3)
                {
                    changed = true;

                    string newTypeName = splitOut[1].Trim();
                    string typeNameBeginning, typeNameMiddle, typeNameEnd;
                    // `var` carries no type, so the declaration type is assembled from the
                    // matching parameter's three type parts instead of being parsed from the text.
                    if (newTypeName == "var")
                    {
                        newTypeName = parameterInfos[i]._g353 + parameterInfos[i].Copyright_LorriVik_g691 + parameterInfos[i]._g374;
                        typeNameBeginning = parameterInfos[i]._g353;
                        typeNameMiddle = parameterInfos[i].Copyright_LorriVik_g691;
                        typeNameEnd = parameterInfos[i]._g374;
                    }
                    else
                        Copyright_LorriVik_g2121._g2163(newTypeName, out typeNameBeginning, out typeNameMiddle, out typeNameEnd);

                    string newVariableName = splitOut[2].Trim();
                    int newIncrementor;
                    // On a block statement header the local is registered at one less than the
                    // count of _g2678 entries, otherwise at the count itself.
                    if (StatementSupport.IsBlockStatementHeader(line))
                        newIncrementor = methodContext._g2678.Count - 1;
                    else
                        newIncrementor = methodContext._g2678.Count;

                    VariableDeclaration outParam = MemberRegistry.Instance.AddLocalVariable(newVariableName, typeNameBeginning, false, newIncrementor, false, typeNameMiddle, typeNameEnd, false, false, false, false, typeNameBeginning, false, false);

                    // An empty NewName from the registry means the original name is kept.
                    newVariableName = outParam.NewName.Length > 0 ? outParam.NewName : newVariableName;

                    // The argument keeps its keyword but loses its type, so the call passes the
                    // variable declared separately. parameters[i] is updated too, so the params
                    // handling below sees the new text.
                    param = _g517._g550 + " " + newVariableName;
                    parameters[i] = param;

                    InsertionPoint controlStatementType = Copyright_LorriVik_g2121._g2203(line);

                    // For "KW int x" this builds "int x;" before fragment conversion. The helper
                    // places it according to the kind of statement the line starts.
                    string newLine = newTypeName + " " + newVariableName + ";";
                    newLine = MainPass.ConvertFragment(newLine, true, null, false);
                    Copyright_LorriVik_g2121._g2204(ref line, controlStatementType, methodContext._g2679, newLine, lines, lineIndex, out bool lineAdded, methodContext, "", "");

                    if (lineAdded)
                        addedLine = true;
                }
            }

            // Only the last declared parameter position (count - 1) can hold the params array, and
            // every argument from there to the end belongs to it.
            if (methodInfo.HasParamsArray && i == methodInfo.Copyright_LorriVik_g366 - 1)
            {
                bool convertParamsToVector = false;
                // More arguments than parameters always need packing. With exactly as many, the
                // single argument is passed through when the parse succeeds and either its third
                // part is non-empty or its first part is "array" or "std::vector". A failed parse
                // packs it. i reaches count - 1 only when there are at least count arguments, so
                // these two branches cover every case.
                if (parameters.Count > methodInfo.Copyright_LorriVik_g366)
                    convertParamsToVector = true;
                else if (parameters.Count == methodInfo.Copyright_LorriVik_g366)
                {
                    if (_g2357._g133(param, out string dummyVariable, out string dummyVariable2, out string dummyVariable3, false, false))
                    {
                        if (dummyVariable3.Length == 0 && dummyVariable != "array" && dummyVariable != "std::vector")
                            convertParamsToVector = true;
                    }
                    else
                        convertParamsToVector = true;
                }

                if (convertParamsToVector)
                {
                    // With element type T and values 1, 2 the result is "std::vector<T> { 1, 2 }".
                    // Without the option it is the array keyword constant followed by "T[] {1, 2
                    // }".
                    if (Options.Current.UseVectorsForArrays)
                        output = output + "std::vector<" + parameterInfos[i]._g353 + "> { ";
                    else
                        output = output + _g517.Copyright_LorriVik_g546 + " " + parameterInfos[i]._g353 + "[] {";
                    changed = true;
                }

                // The element converter is built from the parameter at methodInfo._g367, not from
                // index i, and the same converter is applied to each remaining argument.
                TypeExpressionConverter paramArrayConversion = new TypeExpressionConverter(parameterInfos[methodInfo._g367]._g353, parameterInfos[methodInfo._g367].Copyright_LorriVik_g691, "");
                for (int j = i; j < parameters.Count; j++)
                {
                    if (j > i)
                        output += ", ";

                    string argument = parameters[j].Trim();
                    paramArrayConversion.TryConvert(ref argument, false);
                    output += argument;
                }

                if (convertParamsToVector)
                    output += " }";

                // The params tail has consumed every remaining argument, so the loop ends and the
                // general conversion below never runs for them.
                break;
            }

            // A leading "in " modifier is dropped because C++ call syntax has no such modifier.
            if (_g815._g822(param, "in "))
            {
                param = param.Substring("in ".Length);
                changed = true;
            }

            string typeName = parameterInfos[i]._g353;
            string argumentTypeMiddle = parameterInfos[i].Copyright_LorriVik_g691;
            string argumentTypeEnd = parameterInfos[i]._g374;
            TypeExpressionConverter argumentConverter;
            // When this call returns true, it has adjusted the three type parts by ref for the
            // given namespace and containing type, and a fresh converter is built from them.
            // Otherwise the parameter's prebuilt converter is used, which may be null.
            if (_g1512.Copyright_LorriVik_g1516(namespaceName, parameterInfos[i].TypeScope, containingTypeName, ref typeName, ref argumentTypeMiddle, ref argumentTypeEnd, false))
            {
                // With vectors for arrays, a non-empty array suffix is passed to _g954._g1027,
                // which may rework all three parts before the converter is built.
                if (Options.Current.UseVectorsForArrays && argumentTypeEnd.Length > 0)
                    _g954._g1027(ref argumentTypeEnd, ref typeName, ref argumentTypeMiddle);

                argumentConverter = new TypeExpressionConverter(typeName, argumentTypeMiddle, argumentTypeEnd);
            }
            else
                argumentConverter = parameterInfos[i].Converter;

            if (argumentConverter is not null && argumentConverter.TryConvert(ref param, false))
                changed = true;

            output += param;
        }

        return output;
    }

    /// <summary>
    /// Holds one pair of names. _g2735 swaps key to value and _g1637 swaps value to key, so the two
    /// methods undo each other for this pair.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> capitalizedNameReplacements = new Dictionary<string, string>() { { _g517._g547, _g517._g548 } };

    /// <summary>
    /// removeLine asks the caller to drop the line. addedAlias names an alias newly added to one of
    /// the two dictionaries and is otherwise empty. additionalLine holds an extra line for the
    /// caller to emit. Rejected aliases go into removedAliases with their target, and TryAdd keeps
    /// the first target recorded for a name.
    /// </summary>
    public static void _g2729(ref string line, Dictionary<string, string> namespaceAliases, Dictionary<string, string> typeAliases, Dictionary<string, string> removedAliases, out bool removeLine, out string addedAlias, out bool isUsingType, out string additionalLine)
    {
        removeLine = false;
        addedAlias = "";
        isUsingType = false;
        additionalLine = "";

        bool staticUsingDirective = _g1963._g1979(line, 0, "using static ", true, true);

        // Any '=' marks an alias directive. "using Foo = A.B;" gives alias "Foo" and item "A.B".
        int equalPosition = line.IndexOf('=');
        bool aliasDirective = equalPosition > -1;

        string alias, item;
        if (aliasDirective)
        {
            item = line.Substring(equalPosition + 1).Trim().TrimEnd(';');
            alias = line.Substring(0, equalPosition).Trim().Substring("using ".Length).Trim();

            // Targets ending in ']' or starting with '(', such as an array or tuple type, are not
            // converted. The alias is recorded with its target and the line is dropped.
            if (item.EndsWith(']') || item.StartsWith('('))
            {
                string buildDependentDef = line.Substring(equalPosition + 1).Trim().TrimEnd(';');
                removedAliases.TryAdd(alias, buildDependentDef);
                removeLine = true;

                return;
            }
        }
        else
        {
            // For a plain directive "using A.B;" the item is "A.B" and there is no alias.
            if (staticUsingDirective)
                item = line.TrimEnd(';').TrimStart().Substring("using static ".Length).TrimEnd();
            else
                item = line.TrimEnd(';').TrimStart().Substring("using ".Length).TrimEnd();

            alias = "";
        }

        // ImportTracker classifies the item and reports the result through its out values, and
        // that classification picks the branches below.
        ImportTracker.AddImport(item, aliasDirective, out bool isUsingNamespace, out bool isNamespace, out isUsingType, out string typeName);

        if (staticUsingDirective)
        {
            // System static usings are returned untouched. Others are commented out with a note,
            // and when the item names a type rather than a namespace, an extra "using namespace
            // A::B;" line is produced after the prefix _g1974 takes from the line.
            if (!CppConversionHelpers.IsSystemUsing(line))
            {
                ConversionCommentWriter._g1742(ConversionNote.UsingStaticCannotBeConverted);
                line = _g330.Copyright_LorriVik_g341(line);

                if (!isUsingNamespace && typeName.Length > 0)
                    additionalLine = _g1963._g1974(line) + "using namespace " + typeName.Replace(".", "::") + ";";
            }

            // Returning here also skips the final dot replacement for every static directive.
            return;
        }

        if (isUsingType)
        {
            if (aliasDirective)
            {
                string potentialTypeName = item;
                _g834._g843(ref item);
                // A type alias is dropped and recorded when _g834._g843 altered its target or the
                // target starts with "System." or "Microsoft.". Otherwise it is registered if new
                // and written as "using Foo = A::B;".
                if (potentialTypeName != item || _g815._g822(item, "System.") || _g815._g822(item, "Microsoft."))
                {
                    removedAliases.TryAdd(alias, item);
                    removeLine = true;
                    return;
                }
                if (!typeAliases.ContainsKey(alias))
                {
                    typeAliases.Add(alias, item);
                    addedAlias = alias;
                }

                line = _g1963._g1974(line) + "using " + alias + " = " + item.Replace(".", "::") + ";";
            }
        }
        else
        {
            // A namespace that the tracker reports as used is removed outright.
            if (isUsingNamespace)
            {
                removeLine = true;
                return;
            }

            if (aliasDirective)
            {
                if (isNamespace)
                {
                    if (_g815._g822(item, "System.") || _g815._g822(item, "Microsoft."))
                    {
                        removedAliases.TryAdd(alias, item);
                        removeLine = true;
                        return;
                    }

                    if (!namespaceAliases.ContainsKey(alias))
                    {
                        namespaceAliases.Add(alias, item);
                        addedAlias = alias;
                    }

                    // "using Ns = A.B;" becomes "namespace Ns = A::B;". An existing alias name
                    // keeps its first target.
                    line = _g1963._g1974(line) + "namespace " + alias + " = " + item.Replace(".", "::") + ";";
                }
                else
                {
                    // An item that is neither a type nor a namespace is recorded, noted and
                    // commented out. The commented line still goes through the dot replacement
                    // below.
                    removedAliases.TryAdd(alias, item);
                    ConversionCommentWriter._g1742(ConversionNote.CouldNotConfirmAliasAsNamespaceOrType);
                    line = _g330.Copyright_LorriVik_g341(line);
                }
            }
            else
                line = _g1963.Copyright_LorriVik_g1996(line, "using ", "using namespace ", false, true);
        }

        // Every remaining '.' on the line becomes "::", whichever branch produced the line.
        line = line.Replace(".", "::");
    }

    /// <summary>
    /// Searches for each '&lt;' and replaces the bracketed argument list from it to the closing
    /// position found by _g304._g327 with the result of ConvertGenericArguments. When no closing
    /// position is found, the next search starts one character further on.
    /// </summary>
    public static void _g2730(ref string line)
    {
        int pos = -1;
        while ((pos = _g1963._g2002(line, '<', pos + 1)) > -1)
        {
            // Cancelling leaves the line partly converted.
            if (AppCore.CancelRequested)
                return;

            // For "a << 2" pos is moved onto the second '<', so the next search starts after both
            // characters.
            if (/* Ignore - left bit shift operator: */ pos + 1 < line.Length && line[pos + 1] == '<')
            {
                pos++;
                continue;
            }

            // Argument lists after these preceding words are left as written.
            string precedingText = _g1530._g1537(line, pos - 1);
            if (precedingText == "array" || precedingText == "std::is_enum" || precedingText == "dynamic_cast" || precedingText == "static_cast")
                continue;
            if (Options.Current.UseSmartPointers && precedingText == "std::shared_ptr")
                continue;

            int endPos = _g304._g327(line, pos);

            if (endPos > -1)
            {
                int length = endPos + 1 - pos;
                string convertedTypeArgs = line.Substring(pos, length);

                // Text containing any of these operator characters is taken as an expression, not
                // type arguments, and is left alone. Either way the search resumes from the
                // closing position found before any replacement.
                if (convertedTypeArgs.IndexOfAny(new char[] { '&', '|', '+', '-', '=', '*', '/' }) == -1)
                {
                    string convertedTypeArgsAsType = CppConversionHelpers.ConvertGenericArguments(convertedTypeArgs);

                    line = _g815._g820(line, pos, length, convertedTypeArgsAsType);
                }

                pos = endPos;
                continue;
            }
        }
    }

    /// <summary>
    /// Runs _g1426._g1472 on the line first and then ReplaceTypeNames on its result.
    /// </summary>
    public static void Copyright_LorriVik_g2731(ref string line)
    {
        Copyright_LorriVik_g1426._g1472(ref line);

        line = TypeConversion.ReplaceTypeNames(line);
    }

    /// <summary>
    /// Rewrites the condition of an #if or #elif. "#if DEBUG &amp;&amp; !TRACE" becomes "#if
    /// defined(DEBUG) &amp;&amp; !defined(TRACE)": each word is wrapped in defined(), and the
    /// characters between words are stepped over one at a time. Any other line returns unchanged.
    /// </summary>
    private static void ConvertConditionalDirective(ref string line)
    {
        bool ifDirective;
        int directiveTextPos;
        if (_g1963._g1979(line, 0, "#if", true, true))
        {
            ifDirective = true;
            directiveTextPos = _g815.Copyright_LorriVik_g826(line, "#if") + "#if".Length;
        }
        else if (_g1963._g1979(line, 0, "#elif", true, true))
        {
            ifDirective = false;
            directiveTextPos = _g815.Copyright_LorriVik_g826(line, "#elif") + "#elif".Length;
        }
        else
            return;

        bool addedTrueCondition = false;
        while (directiveTextPos < line.Length)
        {
            if (AppCore.CancelRequested)
                return;

            if (_g1530._g1533(line[directiveTextPos]) || line[directiveTextPos] == '_')
            {
                string word = _g1530._g1539(line, directiveTextPos);

                // Words that this check accepts are stepped over without being wrapped.
                if (_g1963.Copyright_LorriVik_g2011(line, directiveTextPos))//skip it
                    directiveTextPos += word.Length;
                else if (ifDirective && word == "true")
                {
                    addedTrueCondition = true;
                    line = _g815._g820(line, directiveTextPos, word.Length, "defined(_TRUE_)");
                    // "defined(_TRUE_)" is 7 + 6 + 2 = 15 characters, so the position lands just
                    // after its ')'. "! defined(_TRUE_)" is 9 + 6 + 2 = 17.
                    directiveTextPos += "_TRUE_".Length + "defined".Length + 2;
                }
                else if (ifDirective && word == "false")
                {
                    addedTrueCondition = true;
                    line = _g815._g820(line, directiveTextPos, word.Length, "! defined(_TRUE_)");
                    directiveTextPos += "_TRUE_".Length + "! defined".Length + 2;
                }
                else
                {
                    line = _g815._g820(line, directiveTextPos, word.Length, "defined(" + word + ")");
                    // For "DEBUG" the position moves 5 + 7 + 2 = 14 characters, just past
                    // "defined(DEBUG)".
                    directiveTextPos += word.Length + "defined".Length + 2;
                }
            }
            else
                directiveTextPos++;
        }

        // "#if true" turns into two lines: "#define _TRUE_", preceded by the prefix from _g1974,
        // and "#if defined(_TRUE_)".
        if (addedTrueCondition)
            line = _g1963._g1974(line) + "#define _TRUE_\r\n" + line;
    }

    public static void _g2733(ref string line)
    {
        line = Copyright_LorriVik_g2121._g2183(line);

        line = _g1963.Copyright_LorriVik_g1996(line, "#pragma warning disable", "#pragma warning( disable:", false, true);
        line = _g1963.Copyright_LorriVik_g1996(line, "#pragma warning restore", "#pragma warning( default:", false, true);
        if (_g1963._g1979(line, 0, "#pragma warning(", true, true))
        {
            line = line + " )";
            line = line.Replace(", ", " ");
            line = line.Replace(",", " ");

            ConversionCommentWriter._g1742(ConversionNote.PragmaWarning);
            return;
        }

        if (_g1963._g1979(line, 0, "#if", true, false) || _g1963._g1979(line, 0, "#elif", true, false))
            ConvertConditionalDirective(ref line);

        if (/* Conversion option: */ Options.Current.RegionHandling == Copyright_LorriVik_g711.RemoveRegion)
        {
            if (_g1963._g1979(line, 0, "#region", true, true) || _g1963._g1979(line, 0, "#endregion", true, true))
            {
                line = "";
                return;
            }
        }
        else if (Options.Current.RegionHandling == Copyright_LorriVik_g711.CommentOut)
        {
            if (_g1963._g1979(line, 0, "#region", true, true) || _g1963._g1979(line, 0, "#endregion", true, true))
            {
                line = _g330.Copyright_LorriVik_g341(line);
                return;
            }
        }
        else if (Options.Current.RegionHandling == Copyright_LorriVik_g711.ConvertToVisualCPlusFormat)
        {
            line = _g1963.Copyright_LorriVik_g1996(line, "#region", "#pragma region", false, true);
            line = _g1963.Copyright_LorriVik_g1996(line, "#endregion", "#pragma endregion", false, true);
        }
        else if (Options.Current.RegionHandling == Copyright_LorriVik_g711.ConvertToIfNDefBlock)
        {
            line = _g1963.Copyright_LorriVik_g1996(line, "#region", "#ifndef", false, true);
            line = _g1963.Copyright_LorriVik_g1996(line, "#endregion", "#endif", false, true);
        }
    }

    public static void _g2735(ref string line)
    {
        // Every key in the swap table is replaced by its value.
        foreach (string capName in capitalizedNameReplacements.Keys)
            line = _g1963._g1998(line, capName, capitalizedNameReplacements[capName], true, true);
    }

    public static void _g1637(ref string line)
    {
        // Every value in the swap table is replaced by its key.
        foreach (KeyValuePair<string, string> capNameReplacement in capitalizedNameReplacements)
            line = _g1963._g1998(line, capNameReplacement.Value, capNameReplacement.Key, true, true);
    }

    /// <summary>
    /// Rewrites each "x as T" into "dynamic_cast&lt;C&gt;(x)", with C taken from _g954._g1008(T).
    /// The replacement matches the text "x as T" with single spaces, so differently spaced source
    /// is left unchanged and the search moves on.
    /// </summary>
    public static void Copyright_LorriVik_g2736(ref string line)
    {
        int asPos = -1;
        while ((asPos = _g1963._g2005(line, "as", asPos + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            string statement = Copyright_LorriVik_g2121._g2184(line, asPos, OperandBoundary.None).Trim();
            string type = Copyright_LorriVik_g2121._g2185(line, asPos + 2, OperandBoundary.None).Trim();

            string className = _g954._g1008(type);
            string castText = "dynamic_cast";
            string replacementText = castText + "<" + className + ">(" + statement + ")";

            line = _g1963.Copyright_LorriVik_g1996(line, statement + " as " + type, replacementText, false, true);
        }
    }

    /// <summary>
    /// Rewrites ++ or -- on a property, then updates the ref positions so they still point at the
    /// property access in the changed line. Ambiguous uses and some control statements only get a
    /// note.
    /// </summary>
    public static void _g2737(ref string line, string propertyName, ref int accessStartPos, ref int namePos, ref int nameEndPos, string instanceName, List<string> lines, ref int lineIndex, StringBuilder precedingCode, bool isStaticAccess, ConverterData methodContext)
    {
        string memberAccessString;
        if (instanceName.Length > 0)
            memberAccessString = instanceName + ".";
        else
            memberAccessString = "";

        string preStatement = _g1963._g1974(line);
        // With instance "obj" and property "P", "obj.P++;" becomes "obj.P = obj.P + 1;". In the
        // postfix form the access still starts where it did, so the positions stay valid. The
        // prefix form loses its leading "++", so the positions are searched for again.
        if (_g815._g819(line) == memberAccessString + propertyName + "++;" ||
            _g815._g819(line) == "++" + memberAccessString + propertyName + ";")
        {
            bool prefix = _g1963._g1979(line, 0, "++", true, true);

            line = preStatement + memberAccessString + propertyName + " = " + memberAccessString + propertyName + " + 1;";

            if (prefix)
            {
                if (memberAccessString.Length > 0)
                {
                    accessStartPos = _g1963._g2005(line, memberAccessString, 0, true);
                    namePos = _g815.Copyright_LorriVik_g826(line, propertyName, accessStartPos + memberAccessString.Length);
                }
                else
                {
                    accessStartPos = _g1963._g2005(line, propertyName, 0, true);
                    namePos = accessStartPos;
                }
                nameEndPos = namePos + propertyName.Length;
            }

            return;
        }

        if (_g815._g819(line) == memberAccessString + propertyName + "--;" ||
            _g815._g819(line) == "--" + memberAccessString + propertyName + ";")
        {
            bool prefix = _g1963._g1979(line, 0, "--", true, true);

            line = preStatement + memberAccessString + propertyName + " = " + memberAccessString + propertyName + " - 1;";

            if (prefix)
            {
                if (memberAccessString.Length > 0)
                {
                    accessStartPos = _g1963._g2005(line, memberAccessString, 0, true);
                    namePos = _g815.Copyright_LorriVik_g826(line, propertyName, accessStartPos + memberAccessString.Length);
                }
                else
                {
                    accessStartPos = _g1963._g2005(line, propertyName, 0, true);
                    namePos = accessStartPos;
                }
                nameEndPos = namePos + propertyName.Length;
            }

            return;
        }

        bool prefixIncrement = false;
        bool prefixDecrement = false;
        bool postfixIncrement = false;
        bool postfixDecrement = false;
        bool tempAddsToValue = false;

        int positionToRemove = -1;
        // An operator right after the name sets a prefix flag, and one right before the access
        // start sets a postfix flag. tempAddsToValue records ++ against --.
        if (_g1963._g1979(line, namePos + propertyName.Length, "++", false, true))
        {
            positionToRemove = namePos + propertyName.Length;
            prefixIncrement = true;
            tempAddsToValue = true;
        }
        else if (_g1963._g1979(line, namePos + propertyName.Length, "--", false, true))
        {
            positionToRemove = namePos + propertyName.Length;
            prefixDecrement = true;
        }
        else if (_g1963._g1980(line, accessStartPos - 1, "++", false, true))
        {
            positionToRemove = accessStartPos - "++".Length;
            postfixIncrement = true;
            tempAddsToValue = true;
        }
        else if (_g1963._g1980(line, accessStartPos - 1, "--", false, true))
        {
            positionToRemove = accessStartPos - "--".Length;
            postfixDecrement = true;
        }

        if (prefixIncrement || prefixDecrement || postfixIncrement || postfixDecrement)
        {
            // More than one increment or decrement of this property on the line cannot be
            // converted in a single pass, so only a note is written.
            if (_g1963._g2015(line, memberAccessString + propertyName + "++") +
                _g1963._g2015(line, "++" + memberAccessString + propertyName) +
                _g1963._g2015(line, memberAccessString + propertyName + "--") +
                _g1963._g2015(line, "--" + memberAccessString + propertyName) > 1)
            {
                ConversionCommentWriter._g1742(ConversionNote.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties);
                return;
            }

            InsertionPoint controlStatementType = Copyright_LorriVik_g2121._g2203(line);
            // OtherBlock is never handled, and do-while or switch blocks are refused only when the
            // operator follows the name.
            if (controlStatementType == InsertionPoint.DoWhileBlock && (prefixIncrement || prefixDecrement) || controlStatementType == InsertionPoint.SwitchBlock && (prefixIncrement || prefixDecrement) || controlStatementType == InsertionPoint.OtherBlock)
            {
                ConversionCommentWriter._g1742(ConversionNote.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements);
                return;
            }

            line = line.Remove(positionToRemove, 2);//Remove the ++ or -- near the property name.

            // The operator sat before the access, so its removal moves the access two characters
            // left.
            if (postfixIncrement || postfixDecrement)
            {
                namePos = namePos - 2;//since the '++' or '--' characters were removed, the var pos values need to decrease by 2. This allows for proper determination of local scope variables below.
                accessStartPos = accessStartPos - 2;

                nameEndPos = namePos + propertyName.Length;
            }

            string methodNameEnding = _g1543.Copyright_LorriVik_g1561(propertyName);
            string newMethodName = _g1543._g1564(propertyName);

            string delegateAccessString;
            if (instanceName.Length > 0)
            {
                if (isStaticAccess)
                    delegateAccessString = instanceName + "::";
                else
                    delegateAccessString = instanceName + "->";
            }
            else
                delegateAccessString = "";

            // For "obj" and non-static access this yields "obj->NEW(obj->END() + 1);", where NEW
            // and END are the names from _g1543. Static access uses "::" instead of "->".
            string newLine = delegateAccessString + newMethodName + "(" + delegateAccessString + methodNameEnding + "() " + (tempAddsToValue ? "+" : "-") + " 1);";

            if (postfixIncrement || postfixDecrement)
            {
                // The first '(' serves as an anchor. If the insertion put text in front of the
                // line, its shift is applied to the positions.
                int posBeforeTempVariable = line.IndexOf('(');

                newLine = MainPass.ConvertFragment(newLine, true, null, false);
                Copyright_LorriVik_g2121._g2204(ref line, controlStatementType, precedingCode, newLine, lines, lineIndex, out bool lineAdded, methodContext, newLine, "");

                if (lineAdded)
                {
                    int posAfterTempVariable = line.IndexOf('(');
                    if (posAfterTempVariable != posBeforeTempVariable)
                    {
                        namePos = namePos + (posAfterTempVariable - posBeforeTempVariable);
                        accessStartPos = accessStartPos + (posAfterTempVariable - posBeforeTempVariable);

                        nameEndPos = namePos + propertyName.Length;
                    }
                }
            }
            else if (prefixIncrement || prefixDecrement)
            {
                bool leftAddedCodeNeedsNewLine = false;
                // When the helper reports that the added code needed a new line, the property name
                // is found again from the start and the other positions move by the same distance.
                Copyright_LorriVik_g2121._g2205(ref line, controlStatementType, lines, lineIndex, newLine, ref leftAddedCodeNeedsNewLine, true);

                if (leftAddedCodeNeedsNewLine)
                {
                    int previousPos = namePos;

                    namePos = _g1963._g2005(line, propertyName, 0, true);
                    if (namePos == -1) //not likely
                        return;

                    accessStartPos = accessStartPos + (namePos - previousPos);
                    nameEndPos = namePos + propertyName.Length;
                }
            }

            return;
        }
    }

    /// <summary>
    /// Pads a delegate's type arguments with void up to the highest type parameter count registered
    /// for its name. With no arguments, the padding for the missing count is built from "void, "
    /// and its trailing ", " is trimmed. With "&lt;int&gt;", the inner text is kept and padding
    /// built from ", void" is appended. The input is returned unchanged when the delegate is
    /// unknown, already has enough arguments, or is not wrapped in angle brackets.
    /// </summary>
    public static string _g2738(string delegateName, string typeArguments)
    {
        int providedAmount = _g1512.Copyright_LorriVik_g1521(typeArguments);

        TypeSymbol delegateData = MemberRegistry.Instance.FindType(delegateName, providedAmount);
        if (delegateData is not null)
        {
            int returnTypeArgumentCount = MemberRegistry.Instance.GetMaxTypeParameterCount(delegateData.Copyright_LorriVik_g286);

            if (returnTypeArgumentCount > providedAmount)
            {
                if (providedAmount == 0)
                    return "<" + _g1963._g2024(returnTypeArgumentCount - providedAmount, "void, ").TrimEnd(',', ' ') + ">";
                else if (typeArguments.StartsWith('<') && typeArguments.EndsWith('>'))
                {
                    string noCarot = typeArguments.Substring(1, typeArguments.Length - 2).Trim();
                    return "<" + noCarot + _g1963._g2024(returnTypeArgumentCount - providedAmount, ", void") + ">";
                }
            }
        }

        return typeArguments;
    }
}

/// <summary>
/// Event data. The constructor looks the delegate up in MemberRegistry by call chain and argument
/// count and, failing that, through _g2569._g2570._g200. When neither finds it, Delegate,
/// DeclaredDelegate and _g700 all stay null.
/// </summary>
internal sealed class _g2739
{
    public string _name { get; }
    public bool _g364 { get; }
    public _g2747 Delegate { get; }
    public _g2747 DeclaredDelegate { get; }
    public string _g698 { get; }
    public string TypeArguments { get; }
    public bool _g553 { get; }
    public bool IsExplicit { get; }
    public _g360 _g700 { get; }
    public string _g263 { get; private set; }
    /// <summary>
    /// Each instance starts with its own empty list, and duplicates get a separate list through
    /// _g742.
    /// </summary>
    public List<string> _g2744 { get; private set; } = new List<string>();

    public _g2739(string name, string typeName, bool firstFlag, string callChain, string arguments, bool secondFlag, bool thirdFlag)
    {
        _name = name;
        _g263 = typeName;
        _g364 = firstFlag;
        _g698 = callChain;
        TypeArguments = arguments;
        _g553 = secondFlag;
        IsExplicit = thirdFlag;
        
        int argumentCount = _g1512.Copyright_LorriVik_g1521(arguments);
        Delegate = MemberRegistry.Instance.GetDelegate(callChain, argumentCount);
        if (Delegate is not null)
        {
            // The method info copies the delegate's return flag, params count and params index,
            // and takes the static flag from this event.
            _g700 = new _g360(name, Delegate.Copyright_LorriVik_g361, false, false, Delegate.Copyright_LorriVik_g366, Delegate._g367, false, _g364, false);
        }
        else
        {
            DeclaredDelegate = _g2569._g2570._g200(callChain, argumentCount);
            if (DeclaredDelegate is not null)
            {
                _g700 = new _g360(name, DeclaredDelegate.Copyright_LorriVik_g361, false, false, DeclaredDelegate.Copyright_LorriVik_g366, DeclaredDelegate._g367, false, _g364, false);
            }
        }
    }

    /// <summary>
    /// Every read makes a new object. MemberwiseClone shares the list reference, so the duplicate
    /// is given the list returned by _g852._g742 instead.
    /// </summary>
    public _g2739 _g742
    {
        get
        {
            _g2739 duplicate = (_g2739)MemberwiseClone();//copy value types and references - create a duplicate
            duplicate._g2744 = _g852._g742<string>(_g2744, null);
            return duplicate;
        }
    }

    /// <summary>
    /// Works on a duplicate, adding one entry and setting the type name, so the source keeps its
    /// own list object.
    /// </summary>
    public static _g2739 _g2745(_g2739 source, string typeName, string parameter)
    {
        _g2739 duplicate = source._g742;
        duplicate._g2744.Add(parameter);
        duplicate._g263 = typeName;
        return duplicate;
    }

    public static _g2739 Copyright_LorriVik_g2746(AliasMember source)
    {
        // Takes its type name from ScopeStack.Instance._g1917, passes TypeSuffix as the argument
        // text and sets all three flags to false. The collection initializer adds OwnerName to the
        // default list.
        return new _g2739(source._name, ScopeStack.Instance._g1917, false, source._g698, source.TypeSuffix, false, false) { _g2744 = { source.OwnerName } };
    }

    // MemberRegistry's names (EventSymbol)
    public string DeclaringTypeName => _g263;
    public bool IsStatic => _g364;
    public string DelegateType => _g698;
    public bool IsPrivate => _g553;
    public static _g2739 Inherit(_g2739 source, string typeName, string parameter) => _g2745(source, typeName, parameter);
    public static _g2739 FromParsed(AliasMember source) => Copyright_LorriVik_g2746(source);
}

/// <summary>
/// Delegate data that is set once in the constructor.
/// </summary>
internal sealed class _g2747 : _g2348
{
    public bool Copyright_LorriVik_g361 { get; }
    public string GenericParameters { get; }
    public int Copyright_LorriVik_g366 { get; }
    public int _g367 { get; }
    public IReadOnlyList<ConvertedParameter> _g269 { get; }
    public string Copyright_LorriVik_g286 { get; }
    public int _g285 { get; }

    public _g2747(string name, int count, bool flag, string text, int paramsCount, int paramsIndex, IReadOnlyList<ConvertedParameter> parameters)
    {
        Copyright_LorriVik_g286 = name;
        _g285 = count;
        Copyright_LorriVik_g361 = flag;
        GenericParameters = text;
        Copyright_LorriVik_g366 = paramsCount;
        _g367 = paramsIndex;
        _g269 = parameters;
    }

    // MemberRegistry's names (DelegateSymbol)
    public string QualifiedName => Copyright_LorriVik_g286;
    public bool ReturnsValue => Copyright_LorriVik_g361;
    public IReadOnlyList<ConvertedParameter> Parameters => _g269;
}

/// <summary>
/// Holds two strings and a count. Two of the extra properties return _g2750.
/// </summary>
internal sealed class _g2749
{
    public string _g2750 { get; }
    public string Copyright_LorriVik_g2751 { get; }
    public int _g285 { get; }

    public _g2749(string first, string second, int count)
    {
        _g2750 = first;
        Copyright_LorriVik_g2751 = second;
        _g285 = count;
    }

    public string ElvaLin_g2751 => Copyright_LorriVik_g2751;
    public string _g378 => _g2750;
    public string Copyright_LorriVik_g286 => _g2750;
}

/// <summary>
/// Pairs a name with a count, stored as the values of _g2754's dictionary.
/// </summary>
internal sealed class _g2752
{
    public string _g2753 { get; }
    public int Copyright_LorriVik_g366 { get; }

    public _g2752(string name, int count)
    {
        _g2753 = name;
        Copyright_LorriVik_g366 = count;
    }
}

/// <summary>
/// Interface data. The set collects distinct values, and the dictionary maps a signature string
/// from BuildArgumentSignature to its name and count.
/// </summary>
internal sealed class _g2754 : _g2348
{
    public IReadOnlyList<_g2749> _g809 { get; }
    public int _g285 { get; }
    public string Copyright_LorriVik_g286 { get; }
    public HashSet<string> _g2755 { get; } = new HashSet<string>();
    public Dictionary<string, _g2752> Copyright_LorriVik_g156 { get; } = new Dictionary<string, _g2752>();

    public _g2754(string name, IReadOnlyList<_g2749> items, int count)
    {
        Copyright_LorriVik_g286 = name;
        _g809 = items;
        _g285 = count;
    }

    public void Copyright_LorriVik_g2756(string value)
    {
        if (!this._g2755.Contains(value))
            this._g2755.Add(value);
    }

    public void _g2757(string name, int count, IReadOnlyList<string> typeArguments, string suffix)
    {
        string newName = TypeConversion.BuildArgumentSignature(name, count, typeArguments, suffix);
        // TryAdd keeps the first entry when two calls build the same signature.
        this.Copyright_LorriVik_g156.TryAdd(newName, new _g2752(name, count));
    }

    public Dictionary<string, _g2752> ElvaLin_g156 => Copyright_LorriVik_g156;
    public string ElvaLin_g286 => Copyright_LorriVik_g286;

    // MemberRegistry's and StatementSupport's names (InterfaceSymbol, KnownType)
    public string FullName => Copyright_LorriVik_g286;
    public int Arity => _g285;
    public void AddProperty(string value) => Copyright_LorriVik_g2756(value);
    public void AddMethod(string name, int count, IReadOnlyList<string> typeArguments, string suffix) => _g2757(name, count, typeArguments, suffix);
}

/// <summary>
/// Property data that is set once in the constructor.
/// </summary>
internal sealed class ConvertedProperty
{
    public string _name { get; }
    public string _g2759 { get; }
    public string _g2760 { get; }
    public string Copyright_LorriVik_g2761 { get; }
    public bool _g2762 { get; }
    public string _g2763 { get; }
    public bool _g2764 { get; }
    public bool _g2765 { get; }
    public bool Copyright_LorriVik_g2766 { get; }

    public ConvertedProperty(string name, string first, string second, string third, string optionalText, bool firstFlag, bool secondFlag, bool thirdFlag)
    {
        _name = name;
        _g2759 = first;
        _g2760 = second;
        Copyright_LorriVik_g2761 = third;
        // _g2762 is true only when optionalText is non-null and non-empty.
        _g2762 = optionalText is not null && optionalText.Length > 0;
        _g2763 = optionalText;
        _g2764 = firstFlag;
        _g2765 = secondFlag;
        Copyright_LorriVik_g2766 = thirdFlag;
    }

    /// <summary>
    /// Every member is a string or a bool with no setter, so the shallow copy shares nothing that
    /// can change.
    /// </summary>
    public ConvertedProperty _g742 => (ConvertedProperty)MemberwiseClone();//copy value types and references - create a duplicate
}
