namespace CSharpToCPlusLogic.Conversions;


// Converts generics
public sealed class _g2569 : TypesLibrary
{
    /// <summary>
    /// The constructor is private, so the only instance is _g2570.
    /// </summary>
    private _g2569()
    {
    }

    //============================================================
    // <T>Determines if the member should be converted.</T>
    //
    // <param name="memberName" default="">The C# member.</param>
    //============================================================
    internal bool Copyright_LorriVik_g2571(string memberName)
    {
        // The name is normalized once here. Every converter gets both the raw and the normalized
        // form.
        string cSharpSourceCodeForProcessing = Copyright_LorriVik_g2121._g2170(memberName);

        // Project library converters are asked before reference library converters, so a project
        // converter wins when both match. The first converter that returns true ends the search.
        foreach (_g2583 converter in ProjectLibraries._g230)
            if (converter.Copyright_LorriVik_g2571(memberName, cSharpSourceCodeForProcessing))
                return true;

        foreach (_g2583 converter in ReferenceLibraries._g230)
            if (converter.Copyright_LorriVik_g2571(memberName, cSharpSourceCodeForProcessing))
                return true;

        return false;
    }

    //============================================================
    // <T>Determines if the member is unconverted.</T>
    //
    // <param name="cSharpSourceCodeAfterAllConversions" default="">The after all conversions C# code to process.</param>
    // <param name="fromPosition" default="">The start position.</param>
    //============================================================
    internal bool _g2572(string cSharpSourceCodeAfterAllConversions, int fromPosition)
    {
        // Only the reference library converters are asked here. _g2573 asks only the project ones.
        foreach (_g2583 converter in ReferenceLibraries._g230)
            if (converter._g1300(cSharpSourceCodeAfterAllConversions, fromPosition))
                return true;

        return false;
    }

    //============================================================
    // <T>Determines if the member is unconverted.</T>
    //
    // <param name="cSharpSourceCodeAfterAllConversions" default="">The after all conversions C# code to process.</param>
    // <param name="fromPosition" default="">The start position.</param>
    //============================================================
    internal bool _g2573(string cSharpSourceCodeAfterAllConversions, int fromPosition)
    {
        foreach (_g2583 converter in ProjectLibraries._g230)
            if (converter._g1300(cSharpSourceCodeAfterAllConversions, fromPosition))
                return true;

        return false;
    }

    //============================================================
    // <T>Determines whether the type array implied is supported.</T>
    //
    // <param name="cSharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="position" default="">The position.</param>
    // <param name="unsupportedFeature" default="">Set to the unsupported feature information.</param>
    //
    // <returns>True or false.</returns>
    //============================================================
    internal bool Copyright_LorriVik_g201(string cSharpSourceCode, int position, out string unsupportedFeature)
    {
        // This ensures the out value is assigned when both lists are empty. Each converter call
        // overwrites it, so on false it holds whatever the last converter wrote.
        unsupportedFeature = "";
        foreach (_g2583 converter in ProjectLibraries._g230)
            if (converter.IsNamespaceType(cSharpSourceCode, position, out unsupportedFeature))
                return true;

        foreach (_g2583 converter in ReferenceLibraries._g230)
            if (converter.IsNamespaceType(cSharpSourceCode, position, out unsupportedFeature))
                return true;

        return false;
    }

    //============================================================
    // <T>Gets the type found at the position.</T>
    //
    // <param name="csharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="position" default="">The position.</param>
    //
    // <returns>The type, or null.</returns>
    //============================================================
    internal _g2747 _g200(string csharpSourceCode, int position)
    {
        // The first non-null type wins, and project libraries come before reference libraries.
        // Null means no converter recognized the position.
        foreach (_g2583 converter in ProjectLibraries._g230)
        {
            _g2747 coreType = converter.FindNamespaceType(csharpSourceCode, position);
            if (coreType != null)
                return coreType;
        }

        foreach (_g2583 converter in ReferenceLibraries._g230)
        {
            _g2747 coreType = converter.FindNamespaceType(csharpSourceCode, position);
            if (coreType != null)
                return coreType;
        }

        return null;
    }

    //============================================================
    // <T>Gets the type found at the position.</T>
    //
    // <param name="csharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="position" default="">The position.</param>
    //
    // <returns>The type, or null.</returns>
    //============================================================
    internal _g2747 _g2574(string csharpSourceCode, int position)
    {
        // Only reference libraries are searched, unlike _g200 and _g2575.
        foreach (_g2583 converter in ReferenceLibraries._g230)
        {
            _g2747 coreType = converter.FindNamespaceType(csharpSourceCode, position);
            if (coreType != null)
                return coreType;
        }

        return null;
    }

    //============================================================
    // <T>Gets the type found at the position.</T>
    //
    // <param name="csharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="position" default="">The position.</param>
    //
    // <returns>The type, or null.</returns>
    //============================================================
    internal _g2747 _g2575(string csharpSourceCode, int position)
    {
        // Only project libraries are searched.
        foreach (_g2583 converter in ProjectLibraries._g230)
        {
            _g2747 coreType = converter.FindNamespaceType(csharpSourceCode, position);
            if (coreType != null)
                return coreType;
        }

        return null;
    }

    //============================================================
    // <T>Determines whether the type array implied is supported.</T>
    //
    // <param name="cSharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="position" default="">The position.</param>
    //
    // <returns>True or false.</returns>
    //============================================================
    internal bool Copyright_LorriVik_g201(string cSharpSourceCode, int position)
    {
        // This is the same lookup as the overload above, without reporting the unsupported
        // feature.
        foreach (_g2583 converter in ProjectLibraries._g230)
            if (converter.IsNamespaceType(cSharpSourceCode, position))
                return true;

        foreach (_g2583 converter in ReferenceLibraries._g230)
            if (converter.IsNamespaceType(cSharpSourceCode, position))
                return true;

        return false;
    }

    //============================================================
    // <T>Determines whether the specified generic properties is object.</T>
    //
    // <param name="operand">The operand.</param>
    // <param name="genericType">Type of the generic.</param>
    // <param name="startParseIndex">The start parse index.</param>
    // <param name="result">Set to the converter's result.</param>
    // <param name="flag">Passed on to the converters.</param>
    //
    // <returns>True or false.</returns>
    //============================================================
    internal bool Copyright_LorriVik_g2576(string operand, string genericType, int startParseIndex, out string result, bool flag)
    {
        // Only project library converters are asked here. _g2577 asks only the reference ones.
        foreach (_g2583 converter in ProjectLibraries._g230)
            if (converter._g2567(operand, genericType, startParseIndex,
                out result, flag))
                return true;

        // Every converter call writes result. It is reset here so output from a converter that
        // returned false is never returned.
        result = "";
        return false;
    }

    //============================================================
    // <T>Determines whether the specified generic properties is object.</T>
    //
    // <param name="operand">The operand.</param>
    // <param name="genericType">Type of the generic.</param>
    // <param name="startParseIndex">The start parse index.</param>
    // <param name="result">Set to the converter's result.</param>
    // <param name="flag">Passed on to the converters.</param>
    //
    // <returns>True or false.</returns>
    //============================================================
    internal bool _g2577(string operand, string genericType, int startParseIndex, out string result, bool flag)
    {
        // Only reference library converters are asked here.
        foreach (_g2583 converter in ReferenceLibraries._g230)
            if (converter._g2567(operand, genericType, startParseIndex,
                out result, flag))
                return true;
        
        result = "";
        return false;
    }

    //============================================================
    // <T>Determines whether the specified generic properties is object.</T>
    //
    // <param name="operand">The operand.</param>
    // <param name="operator">The operator.</param>
    // <param name="operatorPosition">The operator position.</param>
    // <param name="genericType">Type of the generic.</param>
    // <param name="genericTypePosition">The generic type position.</param>
    // <param name="genericAssociatedTypes">The generic associated types.</param>
    // <param name="expression">The expression.</param>
    // <param name="result">Set to the converter's result.</param>
    // <param name="extraResult">Set to the converter's extra result.</param>
    // <param name="flag">Passed on to the converters.</param>
    //============================================================
    internal bool _g2578(string operand, string @operator, int operatorPosition, string genericType, int genericTypePosition, System.Collections.Generic.IReadOnlyList<string> genericAssociatedTypes, string expression, out string result, out string extraResult, bool flag)
    {
        // Only project library converters are asked here. _g2579 asks only the reference ones.
        foreach (_g2583 converter in ProjectLibraries._g230)
            if (converter.Copyright_LorriVik_g2566(operand, @operator, operatorPosition, genericType, genericTypePosition, genericAssociatedTypes, expression,
                out result, out extraResult, flag))
                return true;

        // Both outs are reset so partial output from a converter that returned false does not leak
        // out.
        result = "";
        extraResult = "";
        return false;
    }

    //============================================================
    // <T>Determines whether the specified generic properties is object.</T>
    //
    // <param name="operand">The operand.</param>
    // <param name="operator">The operator.</param>
    // <param name="operatorPosition">The operator position.</param>
    // <param name="genericType">Type of the generic.</param>
    // <param name="genericTypePosition">The generic type position.</param>
    // <param name="genericAssociatedTypes">The generic associated types.</param>
    // <param name="expression">The expression.</param>
    // <param name="result">Set to the converter's result.</param>
    // <param name="extraResult">Set to the converter's extra result.</param>
    // <param name="flag">Passed on to the converters.</param>
    //============================================================
    internal bool _g2579(string operand, string @operator, int operatorPosition, string genericType, int genericTypePosition, System.Collections.Generic.IReadOnlyList<string> genericAssociatedTypes, string expression, out string result, out string extraResult, bool flag)
    {
        // Only reference library converters are asked here.
        foreach (_g2583 converter in ReferenceLibraries._g230)
            if (converter.Copyright_LorriVik_g2566(operand, @operator, operatorPosition, genericType, genericTypePosition, genericAssociatedTypes, expression,
                out result, out extraResult, flag))
                return true;

        result = "";
        extraResult = "";
        return false;
    }

    //============================================================
    // <T>Converts the generic methods directly.</T>
    //
    // <param name="cSharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="flag">Passed on to the converters.</param>
    // <param name="context">The conversion context.</param>
    // <param name="lines">The lines.</param>
    // <param name="rootLine">The root line.</param>
    //============================================================
    internal void _g2580(ref string cSharpSourceCode, bool flag, ConverterData context, System.Collections.Generic.List<string> lines, int rootLine)
    {
        // This is read once per call, and the same value goes to every match in this source.
        string unsupportedFeature = ScopeStack.Instance._g1908();

        int searchStartPosition = -1;
        // This scans forward over each '.' in the text, which converters may rewrite through ref
        // as the scan goes.
        while ((searchStartPosition = _g1963._g2002(cSharpSourceCode, '.', searchStartPosition + 1)) > -1)
        {
            // On cancellation the ref text keeps the conversions already applied.
            if (AppCore.CancelRequested)
                return;

            // searchStartPosition is the dot, and the member name starts one character after it.
            int startGenericPos = searchStartPosition + 1;

            string genericType = _g1530._g1539(cSharpSourceCode, startGenericPos);
            if (genericType.Length == 0)
                continue;

            // codePos is the first character after the member name.
            int codePos = startGenericPos + genericType.Length;

            //find method...

            if (codePos == cSharpSourceCode.Length || _g1963._g2018(cSharpSourceCode, codePos) != '(')
                continue;

            // codePos was checked to read as '(', so this finds the call's opening parenthesis.
            int operatorPos = cSharpSourceCode.IndexOf('(', codePos);

            // Calls whose argument list reads as empty are left alone.
            if (operatorPos + 1 < cSharpSourceCode.Length && _g1963._g2018(cSharpSourceCode, operatorPos + 1) == ')')
                continue;

            //find base...

            string baseObject = Copyright_LorriVik_g2121._g2184(cSharpSourceCode, searchStartPosition, OperandBoundary.None);
            // No operand before the dot means there is nothing to resolve generic types from.
            if (baseObject.Length == 0)
                continue;

            // A null node means the operand's associated types could not be determined, so the
            // call is skipped.
            NodeInfo genericAssociatedTypesWithExtras = _g1645.Copyright_LorriVik_g1656(baseObject, out bool isAssociatedTypesString, false);
            if (genericAssociatedTypesWithExtras == null)
                continue;

            bool wasConverted = false;
            foreach (_g2583 converter in ProjectLibraries._g230)
            {
                if (converter._g2593(ref cSharpSourceCode, genericAssociatedTypesWithExtras, flag, unsupportedFeature,
                    genericType, startGenericPos, context, lines, rootLine, isAssociatedTypesString))
                {
                    // After a rewrite, the next search starts two characters past the old dot
                    // position in the rewritten text.
                    searchStartPosition++;
                    wasConverted = true;
                    break;
                }
            }

            // A project converter handled it, so reference converters must not see the same call.
            if (wasConverted)
                continue;

            // This is the last step for this dot, so no flag is needed after a match.
            foreach (_g2583 converter in ReferenceLibraries._g230)
            {
                if (converter._g2593(ref cSharpSourceCode, genericAssociatedTypesWithExtras, flag, unsupportedFeature,
                    genericType, startGenericPos, context, lines, rootLine, isAssociatedTypesString))
                {
                    searchStartPosition++;
                    break;
                }
            }
        }
    }

    //============================================================
    // <T>Converts the generic constructors directly.</T>
    //
    // <param name="cSharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="lines">The lines.</param>
    // <param name="rootLine">The root line.</param>
    // <param name="context">The conversion context.</param>
    //============================================================
    internal void Copyright_LorriVik_g2581(ref string cSharpSourceCode, System.Collections.Generic.List<string> lines, int rootLine, ConverterData context)
    {
        int searchStartPosition = -1;
        // This scans forward over each '(' in the text. Converters may rewrite the text through
        // ref.
        while ((searchStartPosition = _g1963._g2002(cSharpSourceCode, '(', searchStartPosition + 1)) > -1)
        {
            // On cancellation the ref text keeps the conversions already applied.
            if (AppCore.CancelRequested)
                return;

            //find type...

            string genericType = _g1530._g1537(cSharpSourceCode, searchStartPosition - 1);
            if (genericType.Length == 0)
                continue;

            // This gives the position where the type name begins, before which "new" must appear.
            int startGenericTypePos = _g815.Copyright_LorriVik_g831(cSharpSourceCode, genericType, searchStartPosition);

            //find constructor keyword...

            bool constructorFound = _g1963._g1980(cSharpSourceCode, startGenericTypePos - 1, ("new"), true, true);
            if (!constructorFound)
                continue;

            //find first parentheses...

            if (searchStartPosition + 1 < cSharpSourceCode.Length && _g1963._g2018(cSharpSourceCode, searchStartPosition + 1) == ')')
                continue;

            // The normalized type name is used for matching, and the raw one for rewriting.
            string genericTypeForComparison = Copyright_LorriVik_g2121._g2170(genericType);

            bool wasConverted = false;
            foreach (_g2583 converter in ProjectLibraries._g230)
            {
                if (converter._g2592(ref cSharpSourceCode, lines, rootLine, context,
                          genericTypeForComparison, genericType, searchStartPosition))
                {
                    wasConverted = true;
                    break;
                }
            }

            // A project converter handled it, so reference converters are not tried.
            if (wasConverted)
                continue;

            // Unlike the method pass, the position is not advanced after a rewrite. The next
            // search starts one character after the same index.
            foreach (_g2583 converter in ReferenceLibraries._g230)
            {
                if (converter._g2592(ref cSharpSourceCode, lines, rootLine, context,
                          genericTypeForComparison, genericType, searchStartPosition))
                    break;
            }
        }
    }

    //============================================================
    // <T>Converts the generic properties indirectly.</T>
    //
    // <param name="cSharpSourceCode" default="">The contents of the C# source file.</param>
    // <param name="flag">Passed on to the converters.</param>
    // <param name="lines">The lines.</param>
    // <param name="rootLine">The root line.</param>
    // <param name="lineCount">The line count.</param>
    // <param name="context">The conversion context.</param>
    //============================================================
    internal void _g2582(ref string cSharpSourceCode, bool flag, System.Collections.Generic.List<string> lines, int rootLine, ref int lineCount, ConverterData context)
    {
        // This is read once per call and shared by every match in this source.
        string unsupportedFeature = ScopeStack.Instance._g1908();

        // The scan runs backward from the end. Rewrites at a dot only shift text after it, so the
        // dots still to visit keep their positions.
        int startGenericPos = cSharpSourceCode.Length;
        while ((startGenericPos = _g1963._g2007(cSharpSourceCode, '.', startGenericPos - 1)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            // operatorPos starts at the member name and is passed by ref. A converter reports
            // through it where scanning should resume.
            int operatorPos = startGenericPos + 1;

            string generic = _g1530._g1539(cSharpSourceCode, operatorPos);
            if (generic.Length == 0)
                continue;

            int genericPos = operatorPos + generic.Length;
            // Properties and fields (_g2595) are only tried when the name is not followed by '('.
            bool isMethod = genericPos < cSharpSourceCode.Length && _g1963._g2018(cSharpSourceCode, genericPos) == '(';

            //find base...

            string baseObject = Copyright_LorriVik_g2121._g2184(cSharpSourceCode, startGenericPos, OperandBoundary.None);
            // No operand before the dot means there is nothing to resolve generic types from.
            if (baseObject.Length == 0)
                continue;

            NodeInfo genericAssociatedTypesWithExtras = _g1645.Copyright_LorriVik_g1656(baseObject, out bool isAssociatedTypesString, false);
            // A null node means the associated types are unknown, so this dot is skipped.
            if (genericAssociatedTypesWithExtras == null)
                continue;

            bool wasConverted = false;
            // Each converter tries _g2594, then _g2596, then _g2595, before the next converter is
            // asked.
            foreach (_g2583 converter in ProjectLibraries._g230)
            {
                if (converter._g2594(ref cSharpSourceCode, genericAssociatedTypesWithExtras, flag,
                          unsupportedFeature, context._g2679, lines, rootLine, ref lineCount, generic, ref operatorPos, context,
                          isAssociatedTypesString))
                {
                    // The next backward search starts at operatorPos - 2 when the converter left
                    // operatorPos past the dot. For example, dot 10 and operatorPos 11 give
                    // startGenericPos 10, and the search resumes at 9. Otherwise the scan restarts
                    // from the end of the rewritten text.
                    if (operatorPos > startGenericPos)
                        startGenericPos = operatorPos - 1;
                    else
                        startGenericPos = cSharpSourceCode.Length;

                    wasConverted = true;
                    break;
                }

                if (converter.Copyright_LorriVik_g2596(ref cSharpSourceCode, genericAssociatedTypesWithExtras,
                          flag, unsupportedFeature, context._g2679, lines, rootLine, ref lineCount,
                          generic, ref operatorPos, context, isAssociatedTypesString))
                {
                    if (operatorPos > startGenericPos)
                        startGenericPos = operatorPos - 1;
                    else
                        startGenericPos = cSharpSourceCode.Length;

                    wasConverted = true;
                    break;
                }

                if (!isMethod && converter._g2595(ref cSharpSourceCode, genericAssociatedTypesWithExtras,
                          flag, unsupportedFeature, context._g2679, lines, rootLine, ref lineCount,
                          generic, ref operatorPos, context, isAssociatedTypesString))
                {
                    if (operatorPos > startGenericPos)
                        startGenericPos = operatorPos - 1;
                    else
                        startGenericPos = cSharpSourceCode.Length;

                    wasConverted = true;
                    break;
                }
            }

            // A project converter handled it, so reference converters are not tried for this dot.
            if (wasConverted)
                continue;

            // Same per-converter order and resume rule as the project loop above.
            foreach (_g2583 converter in ReferenceLibraries._g230)
            {
                if (converter._g2594(ref cSharpSourceCode, genericAssociatedTypesWithExtras, flag,
                          unsupportedFeature, context._g2679, lines, rootLine, ref lineCount, generic, ref operatorPos, context,
                          isAssociatedTypesString))
                {
                    if (operatorPos > startGenericPos)
                        startGenericPos = operatorPos - 1;
                    else
                        startGenericPos = cSharpSourceCode.Length;
                    break;
                }

                if (converter.Copyright_LorriVik_g2596(ref cSharpSourceCode, genericAssociatedTypesWithExtras,
                          flag, unsupportedFeature, context._g2679, lines, rootLine, ref lineCount,
                          generic, ref operatorPos, context, isAssociatedTypesString))
                {
                    if (operatorPos > startGenericPos)
                        startGenericPos = operatorPos - 1;
                    else
                        startGenericPos = cSharpSourceCode.Length;
                    break;
                }

                if (!isMethod && converter._g2595(ref cSharpSourceCode, genericAssociatedTypesWithExtras,
                          flag, unsupportedFeature, context._g2679, lines, rootLine, ref lineCount,
                          generic, ref operatorPos, context, isAssociatedTypesString))
                {
                    if (operatorPos > startGenericPos)
                        startGenericPos = operatorPos - 1;
                    else
                        startGenericPos = cSharpSourceCode.Length;
                    break;
                }
            }
        }
    }

    //============================================================
    // <T>Gets the singleton instance.</T>
    //============================================================
    public static _g2569 _g2570 { get; } = new();
}
