/*
 * Converts parts of one C# source file into C++ text: method, constructor and special-member
 * declarations, call and event-invocation arguments, attribute lists, and switch statements on
 * strings. SourceFile finds a member on the current line, works out the NodeInfo that should own
 * it, and lets NodeInfo.ConvertDeclaration rewrite the line, then moves the caller's cursor by
 * however far the declaration's end moved. Call sites go through ConvertArguments, which first
 * hoists inline out-variable declarations onto their own statements and then converts each
 * argument against its parameter's type. AttributeSimplifier turns each attribute into a
 * constructor expression, runs it through the statement converter and strips the wrapper back off.
 * SwitchConversionState carries state across a switch's header, case and default lines so that a
 * switch on strings becomes an if / else if / else chain.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

#endregion

namespace CSharpToCPlusLogic;

internal sealed class SourceFile : SourceFileBase
{
    /// <summary>
    /// Cached global-scope node info, built at most once by CurrentNodeInfo; it stays null for a
    /// file that is not global or whose declared namespace is empty.
    /// </summary>
    private NodeInfo globalNodeInfo;
    private readonly string declaredNamespace;
    private readonly string defaultNamespace;
    private readonly string conversionMethodLogicName;
    private readonly bool globalNodeFlag;
    /// <summary>
    /// Guards CurrentNodeInfo so the global NodeInfo is built on the first qualifying read only,
    /// and every later read returns that same instance.
    /// </summary>
    private bool globalNodeInfoCreated = false;

    public SourceFile(ConversionGlobals globalsParam, string pathParam, string declaredNamespaceParam, bool firstIncludeStatementAddedParam,
        bool addedUsingNamespaceStdParam, string defaultsStringParam, string conversionClassLogicNameParam, int preprocessorNestLevelParam,
        bool pathAndFileNameParam, bool usingOrImportStatementFoundParam, string defaultNamespaceParam, string conversionMethodLogicNameParam,
        IReadOnlyList<PreprocessorDefine> definesParam, int numberOfLinesParam, ProcessedNodes processedNodesParam,
        bool fileContainsMainMethodParam, bool globalNodeFlagParam, bool allUsedMemberNamesParam, bool hasMainBodyTextParam)
        : base(globalsParam, pathParam, firstIncludeStatementAddedParam, addedUsingNamespaceStdParam, defaultsStringParam, conversionClassLogicNameParam,
            preprocessorNestLevelParam, pathAndFileNameParam, usingOrImportStatementFoundParam, definesParam, numberOfLinesParam, processedNodesParam,
            fileContainsMainMethodParam, allUsedMemberNamesParam, hasMainBodyTextParam)
    {
        declaredNamespace = declaredNamespaceParam;
        globalNodeFlag = globalNodeFlagParam;
        defaultNamespace = defaultNamespaceParam;
        conversionMethodLogicName = conversionMethodLogicNameParam;
    }

    /// <summary>
    /// Builds the global NodeInfo lazily from the declared namespace, its qualified form, the
    /// default namespace and the method logic name. Outside a global file, or with an empty
    /// declared namespace, it returns globalNodeInfo as it stands, which is null until it has been
    /// built.
    /// </summary>
    public override NodeInfo CurrentNodeInfo
    {
        get
        {
            if (IsGlobalFile && !globalNodeInfoCreated && declaredNamespace.Length > 0)
            {
                globalNodeInfo = new NodeInfo(declaredNamespace, NameHelper.ToQualifiedName(declaredNamespace), defaultNamespace, conversionMethodLogicName, false, false, false, false,
                    ProcessedNodes, globalNodeFlag, false);

                globalNodeInfoCreated = true;
            }
            return globalNodeInfo;
        }
    }

    /// <summary>
    /// Starts from the file's current node info and copies its namespace, default namespace and
    /// method logic name into locals, because TryResolveClassName updates them by ref. If the class
    /// name resolves, it returns a new NodeInfo with an empty ProcessedNodes and the global flag
    /// off. Otherwise it returns the current node info unchanged.
    /// </summary>
    private NodeInfo GetNodeInfo(string originalClassName, string newClassName = "")
    {
        NodeInfo nodeInfo = CurrentNodeInfo;

        string nodeNamespace = nodeInfo.Namespace;
        string nodeDefaultNamespace = nodeInfo.DefaultNamespace;
        string nodeMethodLogicName = nodeInfo.ConversionMethodLogicName;

        if (TypeNameResolver.TryResolveClassName(newClassName, nodeInfo.OriginalName, originalClassName,
            ref nodeNamespace, ref nodeDefaultNamespace, ref nodeMethodLogicName, false))
        {
            string qualifiedName = NameHelper.ToQualifiedName(nodeNamespace);
            nodeInfo = new NodeInfo(nodeNamespace, qualifiedName, nodeDefaultNamespace, nodeMethodLogicName, false, false, false, false, new ProcessedNodes(),
                false, false);
        }

        return nodeInfo;
    }

    /// <summary>
    /// Returns false, leaving line and indexes untouched, when no matching member declaration is
    /// found at flIdx. Otherwise it converts the declaration in place and returns true.
    /// </summary>
    public bool TryConvertMethod(ref string line, bool isGlobalFunction, bool methodIsAnExtension,
        string classDirective, System.Text.StringBuilder convertedCode, List<string> remainingLines, int numberOfLines,
        ref int i, ref int flIdx, AnalysisData flAnalysis)
    {
        if (!DeclarationFinder.TryFindMember(line, MemberName, flIdx, Scope.Global, ClassName, NamespaceName, null,
            out string foundName, out int endIdx, out int startIdx, out string fullName,
            true, classDirective, Signature, isGlobalFunction,
            methodIsAnExtension ? MemberKind.Extension : MemberKind.Normal, Parameters, IsDelegate, false, false, false))
            return false;

        // When the finder reports no full name but the signature takes arguments, the qualified
        // name is rebuilt from the line text around flIdx and startIdx using the known parameters.
        if (fullName.Length == 0 && Signature.MaxArguments > 0)
            fullName = TypeNameResolver.GetQualifiedName(line, flIdx, startIdx, Parameters);

        NodeInfo newNodeInfo = GetNodeInfo(foundName, fullName);

        // ConvertDeclaration can lengthen or shorten the line, which moves endIdx. Adding the
        // change to flIdx keeps the caller's cursor on the same code. For example, endIdx going
        // from 40 to 46 advances flIdx by 6.
        int previousEndIdx = endIdx;

        NodeInfo.ConvertDeclaration(newNodeInfo, ref line, ref endIdx, ref startIdx, remainingLines, numberOfLines,
            ref i, convertedCode, flAnalysis);

        flIdx += endIdx - previousEndIdx;

        return true;
    }

    /// <summary>
    /// Same search as TryConvertMethod, except no parameter list or delegate flag is passed and the
    /// full name is discarded. Finalizers are rewritten by FinalizerHelper before the declaration
    /// itself is handled.
    /// </summary>
    public bool TryConvertSpecialMethod(ref string line, bool isGlobalFunction,
        bool methodIsAnExtension, string classDirective, System.Text.StringBuilder convertedCode,
        List<string> remainingLines, int numberOfLines, ref int i, ref int flIdx, AnalysisData flAnalysis)
    {
        if (!DeclarationFinder.TryFindMember(line, MemberName, flIdx, Scope.Global, ClassName, NamespaceName, null,
            out string foundName, out int endIdx, out int startIdx, out _,
            true, classDirective, Signature, isGlobalFunction,
            methodIsAnExtension ? MemberKind.Extension : MemberKind.Normal, null, false, false, false, false))
            return false;

        int previousEndIdx = endIdx;

        if (IsFinalizer)
        {
            FinalizerHelper.ConvertFinalizer(ref line, MemberName, ref endIdx, ref flIdx, ref startIdx, foundName, remainingLines,
                ref i, convertedCode, MemberText, flAnalysis);
        }

        NodeInfo newNodeInfo = GetNodeInfo(foundName, "");

        // Reports the node only when reporting is enabled and not suppressed, and only if the node
        // info is not new or a declaration is found at flIdx. Operators pass a type name and
        // finalizers pass a declaration name; every other case passes empty strings.
        if (Options.NodeReporting.Enabled && !Options.NodeReporting.Suppressed)
        {
            if (!newNodeInfo.IsNew || DeclarationChecker.HasDeclaration(line, MemberName, flIdx))
            {
                string nodeType;
                if (IsOperator)
                    nodeType = NameFormatter.GetTypeName(MemberName);
                else
                    nodeType = "";

                string nodeName;
                if (IsFinalizer)
                    nodeName = NameFormatter.GetDeclarationName(MemberName);
                else
                    nodeName = "";

                MultiNodeReporter.Report(ref line, MemberName, nodeName, nodeType, flIdx);
            }
        }

        // Skips declaration conversion and the cursor shift when this is a finalizer and the line
        // at flIdx already begins with the finalizer's declaration name. Every other case converts
        // as TryConvertMethod does.
        if (!IsFinalizer
            || !TextSearch.StartsWithAt(line, flIdx, NameFormatter.GetDeclarationName(MemberName), false, true))
        {
            NodeInfo.ConvertDeclaration(newNodeInfo, ref line, ref endIdx, ref startIdx, remainingLines, numberOfLines,
                ref i, convertedCode, flAnalysis);

            flIdx += endIdx - previousEndIdx;
        }

        return true;
    }

    /// <summary>
    /// Locates the member with TryFindSpecialMember, which also matches against MemberText. After
    /// that it follows the same convert-then-shift-cursor pattern as TryConvertMethod.
    /// </summary>
    public bool TryConvertConstructor(ref string line, bool isGlobalFunction, bool methodIsAnExtension,
        string classDirective, System.Text.StringBuilder convertedCode, List<string> remainingLines, int numberOfLines,
        ref int i, ref int flIdx, AnalysisData flAnalysis)
    {
        if (!DeclarationFinder.TryFindSpecialMember(line, MemberName, flIdx, Scope.Global, MemberText, ClassName, NamespaceName, null,
            out string foundName, out int endIdx, out int startIdx, true, classDirective, isGlobalFunction,
            methodIsAnExtension ? MemberKind.Extension : MemberKind.Normal, false))
            return false;

        NodeInfo newNodeInfo = GetNodeInfo(foundName, "");

        int previousEndIdx = endIdx;

        NodeInfo.ConvertDeclaration(newNodeInfo, ref line, ref endIdx, ref startIdx, remainingLines, numberOfLines,
            ref i, convertedCode, flAnalysis);

        flIdx += endIdx - previousEndIdx;

        return true;
    }

    /// <summary>
    /// Reads the argument text starting at dvrClassTypeBodyEndIdx and counts it by splitting on
    /// commas outside nesting, so "a, f(b, c)" counts as 2. Arguments are converted only when that
    /// count lies within the signature's minimum and maximum and the class names match. Empty
    /// argument text returns false.
    /// </summary>
    public bool TryConvertEventInvocation(ref string line, int dvrStartIdx, string classInfoName, int dvrClassTypeBodyEndIdx,
        StringBuilder convertedCode, List<string> remainingLines, int numberOfLines, int i, AnalysisData dvrAnalysis)
    {
        string eventText = StatementExtractor.GetArgumentText(line, dvrClassTypeBodyEndIdx);

        if (eventText.Length > 0)
        {
            int targetLength = TextSearch.SplitOutsideNesting(eventText, ',', false).Count;

            if (targetLength <= Signature.MaxArguments
                && targetLength >= Signature.MinArguments
                && StringHelperMethods.NameMatches(classInfoName, ClassName))
            {
                // isEvent is true here, so ConvertArguments searches for DelegateName instead of
                // MemberName. An empty found name is passed because no declaration lookup was
                // done.
                if (ConvertArguments(ref line, "",
                    true, dvrStartIdx, convertedCode, remainingLines, numberOfLines, i, dvrAnalysis))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false when the member is not found at dvrStartIdx. Otherwise the found name is
    /// forwarded so that each argument's class name can be resolved against it.
    /// </summary>
    public bool TryConvertCall(ref string line, int dvrStartIdx, string classDirective, bool isInsideEvent,
        StringBuilder convertedCode, List<string> remainingLines, int numberOfLines, bool methodIsAnExtension,
        int i, AnalysisData dvrAnalysis)
    {
        if (!DeclarationFinder.TryFindMember(line, MemberName, dvrStartIdx, Scope.Global, ClassName, NamespaceName, null,
            out string foundName, out _, out _, out _,
            true, classDirective, Signature, isInsideEvent,
            methodIsAnExtension ? MemberKind.Extension : MemberKind.Normal, Parameters, IsDelegate, false, false, false))
            return false;

        if (ConvertArguments(ref line, foundName,
            false, dvrStartIdx, convertedCode, remainingLines, numberOfLines, i, dvrAnalysis))
            return true;

        return false;
    }

    /// <summary>
    /// Rewrites a call's argument list in place. It returns false when Parameters is null, when the
    /// name followed by a parenthesis is missing, when default values cannot be removed, when an
    /// event delegate's arguments mismatch, or when a split line loses the name. Otherwise it
    /// returns true, including for an empty argument list, which leaves the line untouched.
    /// </summary>
    private bool ConvertArguments(ref string line, string foundName, bool isEvent,
        int dvrStartIdx, StringBuilder convertedCode, List<string> remainingLines, int numberOfLines, int i,
        AnalysisData dvrAnalysis)
    {
        string searchName;
        if (isEvent)
        {
            searchName = DelegateName;
        }
        else
        {
            searchName = MemberName;
        }

        if (Parameters == null)
            return false;

        // startIdx is the open parenthesis after the name. The final replacement starts at
        // startIdx + 1, where the argument text begins. foundClassName is kept for resolving
        // parameter types later.
        int startIdx = LineAnalyzer.FindNameParenIndex(line, dvrStartIdx, searchName, out string foundClassName);
        if (startIdx == -1)
            return false;

        string argText = StatementExtractor.GetArgumentText(line, startIdx);
        // The length is taken before RemoveDefaultValues can shorten argText, so that the final
        // replacement covers the whole original argument text on the line.
        int argTextLength = argText.Length;

        ArgumentHelper.RemoveDefaultValues(ref argText, Signature.MaxArguments, Parameters, out _,
            out bool cannotConvert);
        if (cannotConvert)
            return false;

        List<string> arguments;

        if (!string.IsNullOrWhiteSpace(argText))
        {
            arguments = TextSearch.SplitOutsideNesting(argText, ',', false);
            for (int l = 0; l < arguments.Count; l++)
            {
                arguments[l] = arguments[l].Trim();
            }
            // The argument-to-parameter check runs only for event invocations of delegates that
            // take arguments.
            if (isEvent && IsDelegate && Signature.MaxArguments > 0
                && MethodGroupParameters.HasArgumentMismatch(arguments, Signature, Parameters))
                return false;
        }
        else
        {
            return true;
        }

        bool argumentsChanged = false;

        if (argText.Length > 0)
        {
            for (int aIdx = 0; aIdx < arguments.Count; aIdx++)
            {
                string argument = arguments[aIdx].Trim();
                // Hoists inline out declarations. An argument made of three space-separated parts
                // (the out keyword, a type such as int, and a name such as count) becomes "out
                // count", and a converted "int count;" declaration is inserted ahead of the
                // statement. This runs only when convertedCode is not null. Two-part arguments
                // such as an out keyword followed by a name are left alone.
                if (convertedCode != null && StringExtensions.StartsWithOrdinal(argument, TypeNames.Out + " "))
                {
                    List<string> parts = TextSearch.SplitOutsideNesting(argument, ' ', false);
                    if (parts.Count == 3)
                    {
                        argumentsChanged = true;

                        string varType = parts[1].Trim();
                        string typeName, typeQualifier, typeSuffix;
                        // A var type has no written type, so the declaration takes the type name,
                        // qualifier and suffix of the parameter at the same position.
                        if (varType == "var")
                        {
                            varType = Parameters[aIdx].TypeName + Parameters[aIdx].TypeQualifier + Parameters[aIdx].TypeSuffix;
                            typeName = Parameters[aIdx].TypeName;
                            typeQualifier = Parameters[aIdx].TypeQualifier;
                            typeSuffix = Parameters[aIdx].TypeSuffix;
                        }
                        else
                        {
                            LineAnalyzer.SplitTypeName(varType, out typeName, out typeQualifier, out typeSuffix);
                        }

                        string varName = parts[2].Trim();
                        argument = TypeNames.Out + " " + varName;
                        arguments[aIdx] = argument;

                        InsertionPoint insertionPoint = LineAnalyzer.GetInsertionPoint(line);
                        string declaringString = varType + " " + varName + ";";
                        declaringString = StatementConverter.ConvertStatement(declaringString, true, null, false);
                        LineAnalyzer.InsertDeclaration(ref line, insertionPoint, convertedCode, declaringString, remainingLines,
                            numberOfLines, out bool lineWasSplit, dvrAnalysis, "", "");
                        // Registers the hoisted variable as a local at line index i, so that later
                        // lines can look up its type.
                        MemberRegistry.Instance.AddLocalVariable(varName, typeName, false, i, false, typeQualifier, typeSuffix,
                            false, false, false, false, typeName, false, false);

                        // If inserting the declaration split the line, the name is searched for
                        // again after its previous position, and the parenthesis index and
                        // argument text are re-read from the new line.
                        if (lineWasSplit)
                        {
                            dvrStartIdx = TextSearch.FindNextName(line, searchName, dvrStartIdx + searchName.Length, true);
                            if (dvrStartIdx == -1)
                                return false;

                            startIdx = LineAnalyzer.FindNameParenIndex(line, dvrStartIdx, searchName);
                            argText = StatementExtractor.GetParenthesizedText(line, startIdx);
                        }
                    }
                }
            }

            for (int aIdx = 0; aIdx < arguments.Count; aIdx++)
            {
                string argument = arguments[aIdx];
                ArgumentData argData;

                // For a params parameter, every argument at or past MinArguments is converted
                // against the parameter at index MinArguments. For example, with MinArguments 1 in
                // f(a, b, c), both b and c use Parameters[1]. A lone final argument at that index
                // whose text carries an array suffix counts as an array already passed and is not
                // converted.
                if (Signature.HasParamsArray)
                {
                    bool isPassedAsArray = false;
                    if (aIdx == Signature.MinArguments && aIdx == arguments.Count - 1
                        && StringHelperMethods.TrySplitParameter(argument, out _, out _, out string arraySuffix, false, false)
                        && arraySuffix.Length > 0)
                    {
                        isPassedAsArray = true;
                    }

                    if (aIdx >= Signature.MinArguments)
                    {
                        if (!isPassedAsArray && argument != null
                            && new ArgumentData(Parameters[Signature.MinArguments].TypeName,
                                Parameters[Signature.MinArguments].TypeQualifier, "").TryConvert(ref argument, false))
                            argumentsChanged = true;

                        arguments[aIdx] = argument;
                        continue;
                    }
                }

                string argType = Parameters[aIdx].TypeName;
                string argName = Parameters[aIdx].TypeQualifier;
                string nullableTypeArgSyntax = Parameters[aIdx].TypeSuffix;

                // If the parameter's class name resolves, the resolved type, qualifier and suffix
                // build a fresh ArgumentData, with nullable syntax adjusted when that output
                // option is on. Otherwise the parameter's stored ArgumentData is used.
                if (TypeNameResolver.TryResolveClassName(foundClassName, Parameters[aIdx].OriginalName, foundName,
                    ref argType, ref argName, ref nullableTypeArgSyntax, false))
                {
                    if (Options.Output.UseNullableSyntax && nullableTypeArgSyntax.Length > 0)
                    {
                        NullableHelper.Adjust(ref nullableTypeArgSyntax, ref argType, ref argName);
                    }
                    argData = new ArgumentData(argType, argName, nullableTypeArgSyntax);
                }
                else
                {
                    argData = Parameters[aIdx].ArgumentData;
                }

                if (argData != null && argument != null)
                    if (argData.TryConvert(ref argument, false))
                        argumentsChanged = true;

                arguments[aIdx] = argument;
            }
        }

        // Rebuilds the list only if something changed. The trimmed arguments are joined with ", "
        // and replace the original argTextLength characters after the parenthesis, so the spacing
        // is normalized, for example "f(x,y )" becomes "f(x, y)".
        if (argumentsChanged)
        {
            string newArgListString = "";
            for (int l = 0; l < arguments.Count; l++)
            {
                newArgListString += arguments[l];

                if (l < arguments.Count - 1)
                    newArgListString += ", ";
            }
            line = StringExtensions.ReplaceRange(line, startIdx + 1, argTextLength, newArgListString);
        }

        return true;
    }
}

/// <summary>
/// Rebuilds C# attribute lists into their simplified text, one bracketed group at a time.
/// </summary>
internal static class AttributeSimplifier
{
    // Simplify the attribute text as much as possible.
    public static void Simplify(ref string text, out string ataAttributesNotMarkedRetain)
    {
        ataAttributesNotMarkedRetain = "";

        // Each extracted attribute group is split on commas outside nesting. Each entry is
        // simplified unless KeepAttributes is set, and the entries are rejoined with ", ". Only
        // non-empty groups are appended to the output, re-wrapped in brackets, so "[A, B(1)]"
        // yields one bracketed group and "[]" yields nothing.
        ArgumentHelper.ExtractAttributes(ref text, out List<string> attributes);

        foreach (string attribute in attributes)
        {
            // Drops the first and last characters, the enclosing square brackets, before
            // splitting.
            string newAttribute = attribute.Substring(1, attribute.Length - 2).Trim();

            if (newAttribute.Length == 0)
                continue;

            List<string> attList = TextSearch.SplitOutsideNesting(newAttribute, ',', false);
            string attsNotMarkedRetain = "";
            foreach (string att in attList)
            {
                string newAtt = att.Trim();
                if (newAtt.Length == 0)
                    continue;

                if (!ConverterSettings.Instance.KeepAttributes)
                {
                    SimplifyAttribute(ref newAtt);
                }

                if (attsNotMarkedRetain.Length > 0)
                    attsNotMarkedRetain += ", ";

                attsNotMarkedRetain += newAtt;
            }

            if (attsNotMarkedRetain.Length > 0)
                ataAttributesNotMarkedRetain += $"[{attsNotMarkedRetain}]";
        }
    }

    /// <summary>
    /// Separates positional from named arguments. Positional ones stay inside the constructor
    /// parentheses. From the first argument holding a top-level '=', that argument and every later
    /// one are converted as statements and collected in flatArgList. For example, "Foo(1, Name =
    /// x)" keeps "Foo(1)" and collects "Name = x". With no closing parenthesis, the text is
    /// returned unchanged.
    /// </summary>
    private static void SimplifyAttribute(ref string selectedText)
    {
        string flatArgList = "";

        int parenIdx = selectedText.IndexOf('(');
        if (parenIdx > -1)
        {
            int parenEndIdx = StatementExtractor.FindClosingParen(selectedText, parenIdx);
            if (parenEndIdx > -1)
            {
                string argText = StatementExtractor.GetArgumentText(selectedText, parenIdx, parenEndIdx);
                if (argText.Length > 0)
                {
                    List<string> argList = TextSearch.SplitOutsideNesting(argText, ',', false);

                    selectedText = selectedText.Substring(0, parenIdx);

                    string passVals = "";
                    bool foundNamedArg = false;
                    for (int i = 0; i < argList.Count; i++)
                    {
                        string arg = argList[i].Trim();
                        if (foundNamedArg || TextSearch.IndexOfOutsideNesting(arg, '=', 0) > -1)
                        {
                            if (flatArgList.Length > 0)
                                flatArgList += ", ";

                            arg = StatementConverter.ConvertStatement(arg + ";", true, null, false).TrimEnd(';');
                            flatArgList += arg;
                            foundNamedArg = true;
                        }
                        else
                        {
                            if (passVals.Length > 0)
                                passVals += ", ";

                            passVals += arg;
                        }
                    }

                    // put the ctor's pass-thru arguments back in
                    selectedText = $"{selectedText}({passVals})";
                }
            }
            else return;
        }

        string attPrefix;

        // An "assembly:" target is split off here and restored at the end as "assembly: " in front
        // of the result.
        if (StringExtensions.StartsWithOrdinal(selectedText, "assembly:"))
        {
            int colonIdx = selectedText.IndexOf(':');
            attPrefix = selectedText.Substring(0, colonIdx);
            selectedText = selectedText.Substring(colonIdx + 1).TrimStart();
        }
        else
            attPrefix = "";

        // Normalizes the name so it can be converted as a constructor call: the Attribute suffix
        // and empty parentheses are added when missing, so "Serializable" becomes
        // "SerializableAttribute()". The two flags record which additions must be undone later.
        bool noAttributeSuffix = false;

        parenIdx = selectedText.IndexOf('(');
        bool attHasNoParens;
        if (parenIdx == -1)
        {
            attHasNoParens = true;
            if (!StringExtensions.EndsWithOrdinal(selectedText, "Attribute"))
            {
                noAttributeSuffix = true;
                selectedText += "Attribute";
            }

            selectedText += "()";
        }
        else
        {
            attHasNoParens = false;
            string attName = selectedText.Substring(0, parenIdx).TrimEnd();
            if (!StringExtensions.EndsWithOrdinal(attName, "Attribute"))
            {
                noAttributeSuffix = true;
                selectedText = $"{attName}Attribute{selectedText.Substring(parenIdx)}";
            }
        }

        // Wraps the attribute as "foo = new X(...);" so that the statement converter translates
        // the type and arguments, then strips the wrapper again.
        selectedText = StatementConverter.ConvertStatement($"{"foo = new "}{selectedText};", true, null, false).TrimEnd(';');

        if (StringExtensions.StartsWithOrdinal(selectedText, "foo = new "))
        {
            selectedText = selectedText.Substring("foo = new ".Length);
        }
        else if (Options.Output.UseMakeShared
            && StringExtensions.StartsWithOrdinal(selectedText, "foo = std::make_shared<"))
        {
            int smpLtIdx = selectedText.IndexOf('<');
            int smpGtIdx = StatementExtractor.FindClosingAngle(selectedText, smpLtIdx);
            if (smpGtIdx > -1 && TextSearch.NextNonSpaceChar(selectedText, smpGtIdx + 1) == '(')
            {
                int smpParenIdx = selectedText.IndexOf('(', smpGtIdx + 1);
                int smpParenEndIdx = StatementExtractor.FindClosingParen(selectedText, smpParenIdx);
                if (smpParenEndIdx > -1)
                {
                    selectedText = StatementExtractor.GetArgumentText(selectedText, smpLtIdx, smpGtIdx)
                        + selectedText.Substring(smpParenIdx, smpParenEndIdx + 1 - smpParenIdx);
                }
            }
        }

        // Undoes the normalization: the added Attribute suffix and the added "()" are removed.
        // Named arguments are then put back inside the final parentheses, prefixed with ", " only
        // if positional ones exist, so "Foo(1)" becomes "Foo(1, Name = x)" and "Foo()" becomes
        // "Foo(Name = x)".
        parenIdx = selectedText.IndexOf('(');
        if (parenIdx > -1)
        {
            if (noAttributeSuffix)
            {
                string ctorName = selectedText.Substring(0, parenIdx).TrimEnd();
                if (StringExtensions.EndsWithOrdinal(ctorName, "Attribute"))
                {
                    selectedText = ctorName.Substring(0, ctorName.Length - "Attribute".Length)
                        + selectedText.Substring(parenIdx);
                }
            }

            if (attHasNoParens && StringExtensions.EndsWithOrdinal(selectedText, "()"))
            {
                selectedText = selectedText.Substring(0, selectedText.Length - "()".Length);
            }

            if (flatArgList.Length > 0)
            {
                parenIdx = selectedText.IndexOf('(');
                int parenEndIdx = StatementExtractor.FindClosingParen(selectedText, parenIdx);
                if (parenEndIdx > -1)
                {
                    if (TextSearch.PreviousNonSpaceChar(selectedText, parenEndIdx - 1) == '(')
                    {
                        selectedText = selectedText.Insert(parenEndIdx, flatArgList);
                    }
                    else
                    {
                        selectedText = selectedText.Insert(parenEndIdx, $", {flatArgList}");
                    }
                }
            }
        }

        selectedText = (attPrefix.Length > 0 ? attPrefix + ": " : "") + selectedText;
    }
}

/// <summary>
/// Clone gives callers a separate copy whose fields can change without affecting this state.
/// </summary>
internal sealed class SwitchConversionState
{
    /// <summary>
    /// True from a string switch's header until its first case label. It decides whether a case
    /// becomes "if" or "else if" and whether a default follows no case at all.
    /// </summary>
    private bool awaitingFirstCase = false;
    public SwitchBlockState BlockState { get; private set; }
    public BraceState BraceState { get; private set; }
    public bool IsSwitchOnString { get; private set; } = false;
    /// <summary>
    /// Set only by the constructor that takes skipped header text. AppendHeader writes it back out.
    /// </summary>
    private readonly string headerSkippedText = "";
    private string switchIdentifier = "";
    public string Whitespace { get; } = "";

    public SwitchConversionState(SwitchBlockState switchState, string whitespace)
    {
        BlockState = switchState;
        BraceState = BraceState.HeaderState;
        Whitespace = whitespace;
    }
    public SwitchConversionState(SwitchBlockState switchState, string whitespace, string switchHeaderSkippedText)
    {
        BlockState = switchState;
        BraceState = BraceState.HeaderState;
        Whitespace = whitespace;
        headerSkippedText = switchHeaderSkippedText;
    }
    public SwitchConversionState(SwitchBlockState switchState, BraceState openBraceState, string whitespace)
    {
        BlockState = switchState;
        BraceState = openBraceState;
        Whitespace = whitespace;
    }

    public SwitchConversionState Clone => (SwitchConversionState)MemberwiseClone();

    public void BeginWaitingForClosingBrace()
    {
        BraceState = BraceState.WaitingForClosingBrace;
    }

    /// <summary>
    /// Only an ElseIfBlock is demoted. Any other block state is left as it is.
    /// </summary>
    public void ChangeElseIfToElse()
    {
        if (BlockState == SwitchBlockState.ElseIfBlock)
            BlockState = SwitchBlockState.ElseBlock;
    }

    /// <summary>
    /// Writes in a fixed order: the preserved skipped text, a line break plus indentation for the
    /// first header, then any pending condition as a trailing line comment. The condition is
    /// cleared afterwards so it is emitted only once.
    /// </summary>
    public void AppendHeader(string whitespace, bool isFirst,
        StringBuilder convertedCode, ref string conditionStringUnderQuestion)
    {
        // preserve the skipped text
        if (headerSkippedText.Length > 0)
            convertedCode.Append(headerSkippedText);

        if (isFirst)
            convertedCode.Append("\r\n" + whitespace);

        if (conditionStringUnderQuestion.Length > 0)
        {
            convertedCode.Append(" " + CommentHelper.LineCommentStart + conditionStringUnderQuestion);
            conditionStringUnderQuestion = "";
        }
    }

    /// <summary>
    /// Always stores the identifier. The switch is treated as a switch on strings when the
    /// identifier is a string literal or the remaining lines after i contain a case label beginning
    /// with a quote. In that case the switch line becomes a commented note, the next open brace
    /// line is replaced with "ignore", and the brace state waits for the closing brace.
    /// </summary>
    public void ProcessSwitchHeader(ref string line, string switchIdentifierText,
        List<string> remainingLines, int i)
    {
        switchIdentifier = switchIdentifierText;

        // this is needed to determine if the switched variable is a string
        if (StringHelperMethods.IsStringLiteral(switchIdentifierText)
            || LineAnalyzer.LinesContain(remainingLines, TypeNames.Case + " \"", i + 1, 2, false,
            noCommentsOrStrings: true, out _))
        {
            IsSwitchOnString = true;
            awaitingFirstCase = true;

            Utilities.RecordUsage(UsageType.SwitchOnString);

            // comment-out the 1st SWITCH line
            line = CommentHelper.CommentOut(ConversionNotes.SwitchOnStringNote);

            if (BlockFinder.TryFindLine(remainingLines, "{", i + 1, nestInternalScopes: true,
                evaluateLabels: false, out int foundIdx, "", false))
            {
                //comment out the switch's open brace
                remainingLines[foundIdx] = "ignore";

                BraceState = BraceState.WaitingForClosingBrace;
            }
        }
    }

    /// <summary>
    /// Has an effect only for a switch on strings. The first case becomes "if". Each later case
    /// first closes the previous branch by appending "}" to the trailing text, then becomes "else
    /// if". The label is the text after the case keyword with trailing colons and spaces removed.
    /// </summary>
    public void ProcessCaseLabel(ref string line, AnalysisData analysis, List<string> remainingLines, int lineIndex,
        ref bool hasFirstCase)
    {
        if (IsSwitchOnString)
        {
            Utilities.RecordCaseConversion();

            string whitespace;
            if (awaitingFirstCase)
            {
                // The local named whitespace holds the keyword that starts this branch, not
                // indentation.
                whitespace = TypeNames.If;
                awaitingFirstCase = false;
            }
            else
            {
                analysis.TrailingText.Append("\r\n" + Whitespace + "}");
                whitespace = TypeNames.ElseIf;
            }

            int switchIdx = StringExtensions.IndexOfWord(line,
                TypeNames.Case);
            string caseLabel = line.Substring(switchIdx + TypeNames.Case.Length).Trim()
                .TrimEnd([':', ' ']);

            line = Whitespace + whitespace + " (" + switchIdentifier + " == " + caseLabel;

            // Merges consecutive case labels into one condition: case "a": case "b": becomes if (s
            // == "a" || s == "b"). Each merged case line is replaced with "ignore". A cancel
            // request returns before the closing parenthesis is added.
            int lineIdx = lineIndex;
            bool caseFound;
            do
            {
                lineIdx = LineAnalyzer.NextCodeLineIndex(remainingLines, lineIdx + 1, evaluateLabels: true);
                if (lineIdx > -1)
                {
                    if (TextSearch.StartsWithAt(remainingLines[lineIdx], 0, TypeNames.Case,
                        ignoreWhitespaceChars: true, charComparisonIsCaseSensitive: true))
                    {
                        switchIdx = StringExtensions.IndexOfWord(remainingLines[lineIdx], TypeNames.Case);
                        string caseLabelToAdd =
                            remainingLines[lineIdx].Substring(switchIdx + TypeNames.Case.Length).Trim();
                        CommentHelper.StripTrailingComment(ref caseLabelToAdd, out _);
                        caseLabelToAdd = caseLabelToAdd.TrimEnd([':', ' ']);
                        line += " || " + switchIdentifier + " == " + caseLabelToAdd;

                        // comment-out the 2nd/3rd/... CASE lines
                        remainingLines[lineIdx] = "ignore";

                        caseFound = true;
                    }
                    else caseFound = false;
                }
                else caseFound = false;

                if (AppCore.CancelRequested)
                    return;
            } while (caseFound);

            line += ")";

            hasFirstCase = true;

            // comment-out the CASE's open brace
            int braceIdx = LineAnalyzer.NextCodeLineIndex(remainingLines, lineIndex + 1, evaluateLabels: true);
            if (braceIdx > -1 && TextSearch.StartsWithAt(remainingLines[braceIdx], 0, '{', true))
            {
                int closingBraceIdx = BlockFinder.FindClosingBraceLine(remainingLines, braceIdx);
                if (closingBraceIdx > -1)
                {
                    remainingLines[braceIdx] = "ignore";
                    remainingLines[closingBraceIdx] = "ignore";
                }
            }
        }
    }

    /// <summary>
    /// Has an effect only for a switch on strings. A default with no case before it becomes a plain
    /// "{" block and reports an if / else-if conversion. Otherwise the previous branch is closed
    /// with "}" in the trailing text and the default becomes "else", reporting an if-block
    /// conversion.
    /// </summary>
    public void ProcessDefaultLabel(ref string line, AnalysisData analysis, ref bool wasConvertedToIfBlock,
        out bool wasConvertedToIfElseIfBlock)
    {
        wasConvertedToIfElseIfBlock = false;

        if (IsSwitchOnString)
        {
            if (awaitingFirstCase)
            {
                // then there are no cases
                line = Whitespace + "{";

                wasConvertedToIfElseIfBlock = true;

                return;
            }

            analysis.TrailingText.Append("\r\n" + Whitespace + "}");
            line = Whitespace + TypeNames.Else;

            wasConvertedToIfBlock = true;
        }
    }
}
