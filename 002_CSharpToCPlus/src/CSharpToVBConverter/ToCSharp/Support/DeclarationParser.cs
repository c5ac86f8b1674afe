/*
 * Gives the converter's files aliases for the line kinds, the declaration parser, the member
 * registry and symbol types, and defines small static helpers that read C# declaration text one
 * line at a time. Most members of DeclarationParser pass their arguments straight to
 * StatementSupport, so several names lead to the same routine; the rest combine StatementSupport
 * tests or scan the text themselves. The one piece of shared state is the static set of operator
 * keys: RegisterOperator adds to it and IsOperatorKnown reads it, each keyed on whatever type
 * ScopeStack.Instance reports as current at the time of the call. The other classes wrap single
 * calls to registries and helpers.
 */
global using LineKind = ICSharpCode.CodeConverter.Util.Completion.LineType;
global using DeclarationInfo = ICSharpCode.CodeConverter.Util.Completion.DeclarationParser;
global using Member_Shared = ICSharpCode.CodeConverter.Util.Completion.DeclarationParser;
global using SupportedConversion = ConversionNote;
global using CodeModel = CSharpToCPlusLogic.Generators.Enums.MemberRegistry;
global using MemberInfo = CSharpToCPlusLogic.Handlers.Symbols.MethodSymbol;
global using KnownType = CSharpToCPlusLogic._g2754;
global using TypeContext = CSharpToCPlusPlus.ScopeStack;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ICSharpCode.CodeConverter.Util.Completion
{
    // the kinds of line StatementSupport.GetLineType tells apart
    internal enum LineType
    {
        /// <summary>
        /// As the first member, None is the default value of any LineType field or uninitialised
        /// out variable.
        /// </summary>
        None,
        MethodLogic,
        FieldDeclaration,
        ClassHeader,
        StructureHeader,
        RecordHeader,
        InterfaceHeader,
        EnumHeader,
        NamespaceStatement,
        UsingDirective,
        StandardMethodHeader,
        ConstructorMethodHeader,
        OperatorMethodHeader,
        PropertyMethodHeader,
        PartialConstructorDefinition,
        CustomEventHeader,
        EventDeclaration,
        DelegateDeclaration,
        APIDeclaration,
        ExtensionBlock
    }

    // an event subscription (+=) or removal (-=)
    internal enum AssignmentChoice
    {
        Addition,
        Subtraction
    }

    internal enum EncloserKind
    {
        Round,
        Square,
        Curly,
        Angle
    }

    internal enum SkipMethod
    {
        None,
        Generics,
        Brackets
    }

    // StatementSupport under the names the gathering pass (DeclarationParser), the clean-up (DeclarationInfo)
    // and the declaration conversion (Member_Shared) call it, plus the declaration tests only they need
    internal static class DeclarationParser
    {
        /// <summary>
        /// Filled only by RegisterOperator and read only by IsOperatorKnown; nothing in this class
        /// removes a key, so entries stay for the life of the process.
        /// </summary>
        private static readonly HashSet<string> knownOperators = new HashSet<string>();

        /// <summary>
        /// Arguments go to GetLineType unchanged, and its tuple-type flag is handed back through
        /// hasTupleType.
        /// </summary>
        public static LineType Classify(string line, bool atTypeLevel, string className, bool ignored, out bool hasTupleType) => StatementSupport.GetLineType(line, atTypeLevel, className, ignored, out hasTupleType);
        public static bool HasAccessorsOnLine(string line) => StatementSupport.IsAutoProperty(line);
        public static string GetMemberName(string line) => StatementSupport.GetMethodName(line);
        public static void GetConstraints(string line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints) => StatementSupport.GetTypeParameters(line, out typeParameters, out constraints);
        public static string GetTypeParameters(string line) => StatementSupport.GetTypeArgumentsBeforeLastParameterList(line);
        public static void ParseTypeSignature(string line, TypeKind kind, out string baseClass, out List<BaseTypeInfo> baseTypes, out string baseClassTypeArguments, out List<string> baseClassTypeParameters, out List<string> baseTypeTexts) => StatementSupport.GetBaseTypes(line, kind, out baseClass, out baseTypes, out baseClassTypeArguments, out baseClassTypeParameters, out baseTypeTexts);
        public static List<string> GetGenericParameters(string line) => StatementSupport.ParseTypeParameters(line);
        public static void ParseEvent(string line, out string eventName, out string eventType) => StatementSupport.GetEventParts(line, out eventName, out eventType);
        public static void ParseAccessors(string line, out bool hasGetter, out bool hasSetter) => StatementSupport.HasAccessorDeclarations(line, out hasGetter, out hasSetter);
        public static void GetAccessorFlags(string line, out bool hasGetter, out bool hasSetter) => StatementSupport.HasAccessorDeclarations(line, out hasGetter, out hasSetter);
        /// <summary>
        /// ParseAccessorLines and FindAccessorLines are two names for the same FindAccessors call
        /// and give identical results.
        /// </summary>
        public static void ParseAccessorLines(IReadOnlyList<string> lines, int index, out bool hasGetter, out bool hasSetter, out int getterLine, out int setterLine) => StatementSupport.FindAccessors(lines, index, out hasGetter, out hasSetter, out getterLine, out setterLine);
        public static void FindAccessorLines(IReadOnlyList<string> lines, int index, out bool hasGetter, out bool hasSetter, out int getterLine, out int setterLine) => StatementSupport.FindAccessors(lines, index, out hasGetter, out hasSetter, out getterLine, out setterLine);
        /// <summary>
        /// The name does not match its target: the bool returned is IsFieldBackedGetOnlyProperty's
        /// answer, and the brace and getter line indexes are that routine's outs.
        /// </summary>
        public static bool FindAccessors(List<string> lines, int index, out int openingBraceLine, out int closingBraceLine, out int getterLine) => StatementSupport.IsFieldBackedGetOnlyProperty(lines, index, out openingBraceLine, out closingBraceLine, out getterLine);
        /// <summary>
        /// FormatSignatureType and GetTypeDescription both forward to GetSignatureTypeName with the
        /// same arguments.
        /// </summary>
        public static string FormatSignatureType(string typeName, string generics, string arraySuffix, bool isGenericParameter, int typeParameterIndex, int methodTypeParameterIndex) => StatementSupport.GetSignatureTypeName(typeName, generics, arraySuffix, isGenericParameter, typeParameterIndex, methodTypeParameterIndex);
        public static string GetTypeDescription(string typeName, string generics, string arraySuffix, bool isGenericParameter, int typeParameterIndex, int methodTypeParameterIndex) => StatementSupport.GetSignatureTypeName(typeName, generics, arraySuffix, isGenericParameter, typeParameterIndex, methodTypeParameterIndex);
        public static int IndexOfBaseList(string line) => StatementSupport.IndexOfBaseListColon(line);
        public static string GetDelegateName(string line) => StatementSupport.GetNameBeforeLastParameterList(line);
        public static string GetEnumName(string line) => StatementSupport.GetNameBeforeBaseList(line);
        /// <summary>
        /// GetTypeText, GetPropertyType and GetReturnType all return
        /// StatementSupport.GetReturnType's text.
        /// </summary>
        public static string GetTypeText(string line) => StatementSupport.GetReturnType(line);
        public static string GetPropertyType(string line) => StatementSupport.GetReturnType(line);
        public static string GetPropertyName(string line) => StatementSupport.GetDeclaredName(line);
        /// <summary>
        /// IsIndexer and IsIndexerDeclaration both reduce to ContainsIndexerAccess.
        /// </summary>
        public static bool IsIndexer(string line) => StatementSupport.ContainsIndexerAccess(line);
        public static string GetAccessModifier(string line) => StatementSupport.GetAccessModifier(line);
        public static string GetClassName(string line) => StatementSupport.GetClassName(line);
        public static string GetStructName(string line) => StatementSupport.GetStructName(line);
        public static string GetInterfaceName(string line) => StatementSupport.GetInterfaceName(line);
        public static string GetNamespaceName(string line) => StatementSupport.GetNamespaceName(line);
        public static string GetReturnType(string line) => StatementSupport.GetReturnType(line);
        public static int IndexOfParameterList(string line) => StatementSupport.IndexOfParameterList(line);
        public static bool IsStatic(string line) => StatementSupport.IsStatic(line);
        public static bool IsMethodHeader(string line, string className, out bool isConstructor, out bool isOperator, out bool isProperty) => StatementSupport.IsMethodHeader(line, className, out isConstructor, out isOperator, out isProperty);

        /// <summary>
        /// Every out value comes straight from StatementSupport.ParseParameter; allowImplicitType
        /// is passed on unchanged.
        /// </summary>
        public static void ParseParameter(string parameter, bool allowImplicitType, out string name, out string generics, out string typeName,
            out string arraySuffix, out string modifier, out bool isVoidPointer, out string defaultValue, out bool isArgList, out bool isIn)
            => StatementSupport.ParseParameter(parameter, allowImplicitType, out name, out generics, out typeName, out arraySuffix, out modifier, out isVoidPointer, out defaultValue, out isArgList, out isIn);

        // clean-up names
        public static int GetVerbatimStringEnd(string text, int startIndex) => StatementSupport.IndexOfVerbatimStringEnd(text, startIndex);
        /// <summary>
        /// Succeeds exactly when PrepareSwitchExpression does, with that routine's end line, switch
        /// index and governing expression.
        /// </summary>
        public static bool TryParseSwitchExpression(string line, List<string> lines, int startIndex, out int endLine, out int switchIndex, out string governingExpression) => StatementSupport.PrepareSwitchExpression(line, lines, startIndex, out endLine, out switchIndex, out governingExpression);
        public static bool IsEventDeclaration(string line) => StatementSupport.IsEventLine(line);
        public static bool IsEnumDeclaration(string line) => StatementSupport.IsEnumHeader(line);
        public static bool IsClassDeclaration(string line) => StatementSupport.IsClassHeader(line);
        public static bool IsStructDeclaration(string line) => StatementSupport.IsStructHeader(line);
        public static bool IsDelegateDeclaration(string line) => StatementSupport.IsDelegateLine(line);
        /// <summary>
        /// Passes true as the at-type-level flag, the same value IsTypeDeclaration(line) uses.
        /// </summary>
        public static bool IsRecordDeclaration(string line) => StatementSupport.IsRecordHeader(line, true);
        public static bool HasReturnValue(string line) => StatementSupport.HasReturnType(line);
        public static bool IsIndexerDeclaration(string line) => StatementSupport.ContainsIndexerAccess(line);

        /// <summary>
        /// The overload also reports whether the last parameter list is preceded by type arguments:
        /// hasTypeParameters is true when GetTypeArgumentsBeforeLastParameterList returns a
        /// non-empty string.
        /// </summary>
        public static string GetMemberName(string line, out bool hasTypeParameters)
        {
            hasTypeParameters = StatementSupport.GetTypeArgumentsBeforeLastParameterList(line).Length > 0;
            return StatementSupport.GetMethodName(line);
        }

        /// <summary>
        /// Defaults to the type-level reading; of the five tests, atTypeLevel reaches only
        /// IsRecordHeader.
        /// </summary>
        public static bool IsTypeDeclaration(string line)
        {
            return IsTypeDeclaration(line, true);
        }

        public static bool IsTypeDeclaration(string line, bool atTypeLevel)
        {
            // True as soon as any header test matches, checked class, struct, interface, enum,
            // then record.
            return StatementSupport.IsClassHeader(line) || StatementSupport.IsStructHeader(line) || StatementSupport.IsInterfaceHeader(line)
                || StatementSupport.IsEnumHeader(line) || StatementSupport.IsRecordHeader(line, atTypeLevel);
        }

        // a member header (method, constructor, operator, property) or a field
        public static bool IsMemberDeclaration(string line)
        {
            // Classifies at type level with an empty class name, with the ignored flag false, and
            // throws away the tuple-type flag; every method-header kind is accepted through
            // IsMethodHeaderType.
            LineType lineType = StatementSupport.GetLineType(line, true, "", false, out _);
            return StatementSupport.IsMethodHeaderType(lineType) || lineType == LineType.PropertyMethodHeader || lineType == LineType.FieldDeclaration
                || lineType == LineType.EventDeclaration || lineType == LineType.CustomEventHeader || lineType == LineType.DelegateDeclaration;
        }

        // a local variable declaration inside a method body: a statement (';' ends it) of the form "Type name [= value]"
        public static bool IsLocalDeclaration(string line)
        {
            // Classifies with atTypeLevel false, and the line must end in ';' after trailing
            // whitespace is trimmed, so a declaration that continues on the next line is rejected.
            return line.TrimEnd().EndsWith(';') && StatementSupport.GetLineType(line, false, "", false, out _) == LineType.FieldDeclaration;
        }

        // the member header ends with ';' (abstract, extern, interface or partial members), not an accessor block with an initializer
        public static bool EndsWithoutBody(string line)
        {
            // Any '{' that CodeText.IndexOfCode finds from index 0 rules the line out, so "int P {
            // get; } = 1;" ends with ';' but is not counted as bodiless.
            return line.TrimEnd().EndsWith(';') && CodeText.IndexOfCode(line, '{', 0) == -1;
        }

        public static bool HasNoBody(string line, bool spansLines)
        {
            // A member whose header spans lines always gets false here, whatever the text of its
            // first line.
            return !spansLines && (EndsWithoutBody(line) || StatementSupport.IsAbstractMember(line));
        }

        public static bool IsEqualityOperator(string line)
        {
            // Whitespace between the keyword and the symbol is optional, so "operator==" and
            // "operator !=" both match.
            return Regex.IsMatch(line, @"\boperator\s*(==|!=)");
        }

        public static bool IsConversionOperator(string line)
        {
            // At least one whitespace character must separate implicit or explicit from operator.
            return Regex.IsMatch(line, @"\b(implicit|explicit)\s+operator\b");
        }

        // operators are registered once per signature, so a second declaration (e.g. in another partial part) is known
        public static bool IsOperatorKnown(string line)
        {
            // The key is rebuilt from the line each time, so it only matches a registration made
            // under the same current type.
            return knownOperators.Contains(OperatorKey(line));
        }

        public static void RegisterOperator(string line)
        {
            knownOperators.Add(OperatorKey(line));
        }

        private static string OperatorKey(string line)
        {
            // When there is a parameter list, the header is cut after the first ')' found from its
            // start, which drops any body or expression body.
            int parameterList = StatementSupport.IndexOfParameterList(line);
            string header = parameterList > -1 ? line.Substring(0, line.IndexOf(')', parameterList) + 1) : line;
            // Example: "public static V operator +(V a, V b) => x;" inside N.V gives
            // "N.V:publicstaticVoperator+(Va,Vb)", because all whitespace is removed and the
            // current type's full name is put in front.
            return ScopeStack.Instance.CurrentTypeFullName + ":" + Regex.Replace(header, @"\s+", "");
        }

        // an event subscription or removal (x.Event += handler)
        public static bool IsEventAssignment(string line)
        {
            // Tests for an addition (+=) first and then for a subtraction (-=), passing false as
            // the third argument both times.
            return StatementSupport.IsEventSubscription(line, AssignmentChoice.Addition, false) || StatementSupport.IsEventSubscription(line, AssignmentChoice.Subtraction, false);
        }

        // the declaring part of a partial event ("partial event EventHandler X;"): its implementing part, with the accessors, is the one recorded
        public static bool IsEventField(string line, bool spansLines)
        {
            return StatementSupport.IsPartialEvent(line, spansLines);
        }

        public static bool HasBracketSuffix(string line)
        {
            // The suffix is read from GetReturnType's text, so a declaration of type "int[]" gives
            // true.
            return StatementSupport.GetReturnType(line).TrimEnd().EndsWith(']');
        }

        // the pointer depth ('*') and array rank count ('[]') of the member's type
        public static void GetIndirection(string line, bool isMember, out int pointerDepth, out int arrayDepth)
        {
            // For a member the type is taken from its header; otherwise the whole line is treated
            // as the type text.
            string typeText = isMember ? StatementSupport.GetReturnType(line) : line;
            pointerDepth = 0;
            arrayDepth = 0;
            // Counts every '*' and every '[' in the text, so "int*[][]" gives pointer depth 1 and
            // array depth 2, and "int[,]" counts as one.
            for (int i = 0; i < typeText.Length; i++)
            {
                if (typeText[i] == '*')
                    pointerDepth++;
                else if (typeText[i] == '[')
                    arrayDepth++;
            }
        }

        // the member is declared by one of the interfaces gathered so far
        public static bool IsInterfaceMember(string line, int lineIndex, IReadOnlyDictionary<string, List<KnownType>> interfaces)
        {
            // A line that has a parameter list is named through GetMethodName, and any other line
            // through GetDeclaredName.
            string name = StatementSupport.IndexOfParameterList(line) > -1 ? StatementSupport.GetMethodName(line) : StatementSupport.GetDeclaredName(line);
            if (name.Length == 0)
                return false;
            // Matching uses the name alone, so a member of that name in any interface gathered so
            // far counts, whatever its parameters.
            foreach (List<KnownType> candidates in interfaces.Values)
            {
                foreach (KnownType candidate in candidates)
                {
                    // Each candidate's _g2755 collection is searched first, then the _g2753 name
                    // of each _g2752 value in its dictionary.
                    if (candidate._g2755.Contains(name))
                        return true;
                    foreach (_g2752 method in candidate.Copyright_LorriVik_g156.Values)
                    {
                        if (method._g2753 == name)
                            return true;
                    }
                }
            }
            return false;
        }

        // the index just after the declared name (before its type parameters, parameter list or initializer)
        public static int FindNameEnd(string declaration)
        {
            // The end starts at the full length and moves to the earliest of the stop characters,
            // e.g. "Foo<T>(int x)" stops at the '<' at index 3.
            int end = declaration.Length;
            foreach (char stop in new[] { '(', '<', '=', '{', ';' })
            {
                int index = declaration.IndexOf(stop);
                if (index > -1 && index < end)
                    end = index;
            }
            // Whitespace before the stop is stepped back over, so "x = 5;" ends at 1 rather than
            // at the '=' at 2.
            while (end > 0 && char.IsWhiteSpace(declaration[end - 1]))
                end--;
            return end;
        }
    }

    // the library (referenced) types
    internal static class ReferencedTypes
    {
        /// <summary>
        /// Each read returns _g2569._g2570 again; the property keeps no copy of its own.
        /// </summary>
        public static _g2569 Instance => _g2569._g2570;
    }

    // project delegates by name and type parameter count
    internal static class DelegateTypes
    {
        /// <summary>
        /// The lookup passes -1 as its second argument, and the result is true only if it yields a
        /// _g2747 whose _g285 equals arity; a missing or differently typed result gives false.
        /// </summary>
        public static bool IsDelegate(string name, int arity) => MemberRegistry.Instance.FindDelegate(name, -1) is CSharpToCPlusLogic._g2747 found && found._g285 == arity;
    }

    internal static class Declarations
    {
        public static void RemoveAttributes(ref string line)
        {
            // only the attributes that lead the line (the helper expects one there)
            if (line.TrimStart().StartsWith('['))
            {
                // The line is rewritten in place through ref, and the helper's second output is
                // discarded.
                CSharpToCPlusHelpers.RemoveAttributes(ref line, out _);
            }
        }

        /// <summary>
        /// The arity is computed by _g1512 from the type-argument text.
        /// </summary>
        public static int GenericArity(string typeArguments) => _g1512.Copyright_LorriVik_g1521(typeArguments);
    }

    internal static class ParameterTypes
    {
        /// <summary>
        /// Each modifier carries a trailing space, so "inner" is not taken for "in ", and a
        /// modifier followed by a tab or ending the text is not removed.
        /// </summary>
        private static readonly string[] modifiers = { "this ", "ref ", "out ", "in ", "params ", "scoped ", "readonly " };

        public static string TypeWithoutModifiers(string typeText)
        {
            string result = typeText.TrimStart();
            bool removed = true;
            // Passes repeat until one removes nothing, so modifiers are stripped in any order:
            // "scoped ref readonly int" loses "scoped " on the first pass, then "ref " and
            // "readonly " on the second, leaving "int".
            while (removed)
            {
                removed = false;
                foreach (string modifier in modifiers)
                {
                    if (result.StartsWith(modifier, StringComparison.Ordinal))
                    {
                        result = result.Substring(modifier.Length).TrimStart();
                        removed = true;
                    }
                }
            }
            return result;
        }
    }

    // the notes of features the converter does not support
    internal static class Source
    {
        /// <summary>
        /// The nested class lets callers write Source.Analysis.NotSupported(feature).
        /// </summary>
        internal static class Analysis
        {
            /// <summary>
            /// The note is handed to ConversionCommentWriter.Add unchanged.
            /// </summary>
            public static void NotSupported(SupportedConversion feature) => ConversionCommentWriter.Add(feature);
        }
    }
}
