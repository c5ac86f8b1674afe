/*
 * Converts a C# expression that appears where a known type is expected into C++ text. The type
 * arrives split into a scope name, a generic part and a trailing suffix. The constructor
 * classifies the type once and stores flags: built-in kind, nullable, vector, unordered_map, span,
 * array rank, and local or global delegate. TryConvert then rewrites a single expression from
 * those flags, and TryConvertOperands calls it again for each part of a compound expression.
 * ConvertAdjacentExpression finds the operand next to a type name on a line and converts it, while
 * ConvertDelegateExpression turns a delegate expression into a C++ lambda or std::bind call.
 */
using System.Collections.Generic;

namespace CSharpToCPlusPlus;

internal sealed class TypeExpressionConverter
{

    /// <summary>
    /// These flags are set only in the constructor. At most one of the vector, map and span flags
    /// is set, and when AfterScopeName is non-empty only _arrayRank is filled in.
    /// </summary>
    private readonly bool _isVector;
    private readonly bool _isUnorderedMap;
    private readonly bool _isSpan;
    private readonly int _arrayRank;
    /// <summary>
    /// These are delegate entries matched by scope name and the value derived from GenericPart. The
    /// local one is tried first, and when it is found the global lookup never runs.
    /// </summary>
    private readonly _g2747 _localDelegate;
    private readonly _g2747 _globalDelegate;
    private readonly bool _isString;
    private readonly bool _isNullable;

    public PrimitiveKind BuiltInType { get; }

    public string ScopeName { get; }
    public string AfterScopeName { get; }
    public string GenericPart { get; }
    public string ConvertedTypeName { get; }
    public bool IsDelegate { get; }

    public TypeExpressionConverter(string scopeName, string genericPart, string afterScopeName)
    {
        ScopeName = scopeName;
        GenericPart = genericPart;
        AfterScopeName = afterScopeName;

        // A suffix, generic arguments, or a name ending in '>' or ']' marks a composite type, so
        // the built-in lookup is skipped and the kind stays None.
        if (AfterScopeName.Length > 0 || GenericPart.Length > 0 || ScopeName.EndsWith('>') || ScopeName.EndsWith(']'))
        {
            BuiltInType = PrimitiveKind.None;
        }
        else
        {
            BuiltInType = _g2357._g2420(ScopeName);
        }

        // Only a plain generic name that has no suffix and is not built-in is tested as a nullable
        // wrapper.
        if (AfterScopeName.Length == 0 && BuiltInType == PrimitiveKind.None && GenericPart.Length > 0)
        {
            _isNullable = _g2357.Copyright_LorriVik_g2466(ScopeName);
        }

        if (_isNullable)
        {
            string converted = _g1512._g1527(GenericPart);

            BuiltInType = _g2357._g2420(converted);

            // When the unwrapped argument is built-in, the type takes it as its scope and drops
            // the generic part. Later checks then treat it as that primitive while _isNullable
            // stays true.
            if (BuiltInType != PrimitiveKind.None)
            {
                ScopeName = converted;
                GenericPart = "";
            }
        }

        if (AfterScopeName.Length == 0)
        {
            if (BuiltInType == PrimitiveKind.None)
            {
                if (GenericPart.Length > 0 && ScopeName == "std::vector")
                {
                    _isVector = true;
                }
                else if (GenericPart.Length > 0 && ScopeName == "std::unordered_map")
                {
                    _isUnorderedMap = true;
                }
                else if (GenericPart.Length > 0)
                {
                    if (ScopeName == "System.Span" || ScopeName == "Span")
                    {
                        _isSpan = true;
                    }
                }

                // The value derived from GenericPart (0 when there is none) is passed with the
                // name to each lookup below, so generic and non-generic names can resolve to
                // different entries.
                int index = GenericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(GenericPart) : 0;

                // Registry delegates are consulted only when conversion is enabled. A hit sets
                // ConvertedTypeName to the delegate's name and returns before the type lookup.
                if (!TypeLookup.IsNotConverted)
                {
                    _localDelegate = MemberRegistry.Instance.GetDelegate(ScopeName, index);

                    if (_localDelegate != null)
                    {
                        IsDelegate = true;
                        ConvertedTypeName = _localDelegate.Copyright_LorriVik_g286;

                        return;
                    }
                }

                _globalDelegate = _g2569._g2570._g200(ScopeName, index);
                if (_globalDelegate != null)
                {
                    IsDelegate = true;
                    ConvertedTypeName = _globalDelegate.Copyright_LorriVik_g286;

                    return;
                }

                ConvertedTypeName = _g2357._g2455(ScopeName, index);
            }
            else
            {
                // A built-in type keeps its scope name as the converted name. String is flagged
                // only when it has no generic part, which lets TryConvert emit the string default.
                ConvertedTypeName = ScopeName;

                if (BuiltInType == PrimitiveKind.String && GenericPart.Length == 0)
                {
                    _isString = true;
                }
            }
        }
        else
        {
            // The count taken from AfterScopeName with '[' is stored as the rank, and TryConvert
            // rewrites bracket literals only when it equals 1.
            _arrayRank = _g1963.Copyright_LorriVik_g2016(AfterScopeName, '[');
        }
    }

    /// <summary>
    /// Tries rewrites in a fixed order and stops at the first that applies: operand splitting, the
    /// prefix-token "()" form, bracketed literals, the _g517._g548 token, the _g517._g527 call or
    /// bare keyword, then delegates. It returns false with expression unchanged when none fits.
    /// isOperand keeps nullable and std:: targets from being replaced by std::nullopt or a
    /// constructed value.
    /// </summary>
    public bool TryConvert(ref string expression, bool isOperand)
    {
        // Splitting runs first so a compound expression is converted piece by piece rather than
        // matched whole by the rules below.
        if (TryConvertOperands(ref expression))
        {
            return true;
        }

        if (expression == Copyright_LorriVik_g1601._g1638 + "()")
        {
            // The full type text is inserted after the token. For example, with ScopeName "Foo",
            // GenericPart "<int>" and no suffix, the token plus "()" becomes the token, a space,
            // then "Foo<int>()".
            expression = Copyright_LorriVik_g1601._g1638 + " " + ScopeName + GenericPart + AfterScopeName + "()";

            return true;
        }

        if (expression.StartsWith('[') && expression.EndsWith(']'))
        {
            if (_isVector)
            {
                string namePadding = _g1512._g1528(GenericPart);

                // An empty literal becomes "{}". Otherwise every bracket becomes a brace and the
                // contents are wrapped as a std::vector of the element type.
                if (expression == "[]")
                {
                    expression = "{}";
                }
                else
                {
                    expression = _g1963.Copyright_LorriVik_g1996(expression, "[", "{", true, true);
                    expression = _g1963.Copyright_LorriVik_g1996(expression, "]", "}", true, true);
                    expression = "std::vector<" + namePadding + "> { " + _g304.Copyright_LorriVik_g306(expression, 0) + " }";
                }

                return true;
            }
            else if (_isUnorderedMap)
            {
                // Only the empty literal is handled for maps, so a non-empty bracketed literal
                // falls through to the later checks.
                if (expression == "[]")
                {
                    expression = "std::unordered_map" + GenericPart + "()";

                    return true;
                }
            }
            else
            {
                if (_isSpan)
                {
                    string namePadding = _g1512._g1528(GenericPart);

                    // Span literals become a new array of the element type that holds the
                    // bracketed contents.
                    expression = "new " + namePadding + "[] { " + _g304.Copyright_LorriVik_g306(expression, 0) + " }";

                    return true;
                }
                else if (AfterScopeName.Length > 0 && _arrayRank == 1)
                {
                    expression = _g1963.Copyright_LorriVik_g1996(expression, "[", "{", true, true);
                    expression = _g1963.Copyright_LorriVik_g1996(expression, "]", "}", true, true);

                    return true;
                }
            }
        }

        if (expression == _g517._g548)
        {
            // Order matters here. A nullable target gets std::nullopt before the string and std::
            // cases are tried, and in operand position a nullable falls through to them.
            if (_isNullable && !isOperand)
            {
                expression = "std::nullopt";

                return true;
            }
            else if (_isString)
            {
                expression = _g954.Copyright_LorriVik_g1026(PrimitiveKind.String);

                return true;
            }
            else if (!isOperand && _g815._g822(ScopeName, "std::"))
            {
                expression = ScopeName + GenericPart + "()";

                return true;
            }
        }

        // A call of the keyword is replaced only when the position returned for its opening
        // parenthesis is the last character. A call followed by more text is left for later rules.
        if (_g815._g822(expression, _g517._g527 + "("))
        {
            int parenIndex = expression.IndexOf('(');

            if (_g304._g309(expression, parenIndex) == expression.Length - 1)
            {
                if (_isNullable && !isOperand)
                {
                    expression = "std::nullopt";
                }
                else if (BuiltInType != PrimitiveKind.None)
                {
                    expression = _g954.Copyright_LorriVik_g1026(BuiltInType);
                }
                else
                {
                    expression = _g954.Copyright_LorriVik_g1026(ConvertedTypeName, GenericPart, true);
                }

                return true;
            }
        }
        else if (expression == _g517._g527)
        {
            if (_isNullable && !isOperand)
            {
                expression = "std::nullopt";
            }
            else if (BuiltInType != PrimitiveKind.None)
            {
                expression = _g954.Copyright_LorriVik_g1026(BuiltInType);
            }
            else
            {
                expression = _g954.Copyright_LorriVik_g1026(ConvertedTypeName, GenericPart, true);
            }

            return true;
        }

        if (IsDelegate)
        {
            string converted;
            
            if (_localDelegate != null)
            {
                converted = ConvertDelegateExpression(expression, true, ConvertedTypeName, _localDelegate.GenericParameters, _localDelegate.Copyright_LorriVik_g361, _localDelegate._g269, GenericPart);
            }
            else if (_globalDelegate != null)
            {
                converted = ConvertDelegateExpression(expression, true, ConvertedTypeName, _globalDelegate.GenericParameters, _globalDelegate.Copyright_LorriVik_g361, _globalDelegate._g269, GenericPart);
            }
            else
            {
                converted = ConvertDelegateExpression(expression, false, ConvertedTypeName, "", false, null, GenericPart);
            }

            // Only a result that is non-empty and different from the input counts as converted. An
            // unrecognised delegate expression therefore makes TryConvert return false.
            if (converted.Length > 0 && converted != expression)
            {
                expression = converted;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Splits expression into a first part and an operator-side part. Each part that the helper
    /// check does not reject is converted with TryConvert as a non-operand and spliced back at its
    /// recorded index. TryConvert calls this method again, so nested compound parts are split
    /// recursively. The operator side is replaced first, which keeps firstExpressionIndex valid
    /// when the first part lies earlier in the string.
    /// </summary>
    private bool TryConvertOperands(ref string expression)
    {
        int firstExpressionIndex;
        string firstExpression;
        int operatorIndex;
        string OperatorValue;

        if (Copyright_LorriVik_g2121._g2158(expression, out firstExpressionIndex, out firstExpression, out operatorIndex, out OperatorValue))
        {
            bool OperatorValueWasConverted = false;
            bool firstExpressionWasConverted;

            if (!Copyright_LorriVik_g2121.Copyright_LorriVik_g2171(OperatorValue))
            {
                // The old length is kept so that the splice replaces exactly the original text,
                // even when the converted text is longer or shorter.
                int padding = OperatorValue.Length;

                if (TryConvert(ref OperatorValue, false))
                {
                    OperatorValueWasConverted = true;

                    expression = _g815._g820(expression, operatorIndex, padding, OperatorValue);
                }
            }

            firstExpressionWasConverted = false;

            if (!Copyright_LorriVik_g2121.Copyright_LorriVik_g2171(firstExpression))
            {
                int padding = firstExpression.Length;

                if (TryConvert(ref firstExpression, false))
                {
                    firstExpressionWasConverted = true;

                    expression = _g815._g820(expression, firstExpressionIndex, padding, firstExpression);
                }
            }

            if (firstExpressionWasConverted || OperatorValueWasConverted)
            {
                return true;
            }
        }

        return false;
    }

    // TypeName's names for the two conversions (TypeNameReplacement = TypeExpressionConverter)
    public bool TryConvertArgument(ref string expression, bool isOperand) => TryConvert(ref expression, isOperand);

    public void ReplaceTypeName(ref string line, ref int startIndex, ref int endIndex) => ConvertAdjacentExpression(ref line, ref startIndex, ref endIndex);

    /// <summary>
    /// Looks for an operator right of endIndex first and converts the operand after it. If there is
    /// none, it looks left of startIndex. Nothing happens when the character before startIndex is
    /// ')'.
    /// </summary>
    public void ConvertAdjacentExpression(ref string line, ref int startIndex, ref int endIndex)
    {
        if (startIndex > 0 && _g1963._g2020(line, startIndex - 1) == ')')
            return;

        if (endIndex < line.Length)
        {
            bool removedParens;
            string OperatorValue = Copyright_LorriVik_g2121._g2182(line, endIndex, out removedParens);

            if (OperatorValue.Length > 0)
            {
                // The operand search begins just past the operator occurrence found at or after
                // endIndex. An empty operand ends the method.
                int index = _g815.Copyright_LorriVik_g826(line, OperatorValue, endIndex) + OperatorValue.Length;

                string end = Copyright_LorriVik_g2121._g2185(line, index - 1, OperandBoundary.None).Trim();
                int padding = end.Length;

                if (padding == 0)
                    return;

                int origEnd = _g815.Copyright_LorriVik_g826(line, end, index);

                // Whether the helper removed parentheses is passed as isOperand, so a
                // parenthesised right operand keeps its nullable and std:: values.
                if (TryConvert(ref end, removedParens))
                {
                    line = _g815._g820(line, origEnd, padding, end);
                }

                // Once a right-hand operator is found, the left side is never examined, even when
                // nothing was converted.
                return;
            }
        }

        if (startIndex > 0)
        {
            // A '.' right after endIndex stops the left-side search.
            if (endIndex < line.Length && _g1963._g2018(line, endIndex) == '.')
                return;

            string OperatorValue = Copyright_LorriVik_g2121.Copyright_LorriVik_g2181(line, startIndex);

            if (OperatorValue.Length > 0)
            {
                int start = _g815.Copyright_LorriVik_g831(line, OperatorValue, startIndex - 1);

                string end = Copyright_LorriVik_g2121._g2184(line, start, OperandBoundary.None).Trim();
                int padding = end.Length;

                if (padding == 0)
                    return;

                int origStart = _g815.Copyright_LorriVik_g831(line, end, start);

                // Left operands are converted as operands. Because the replacement lies before the
                // type name, both indices shift by the length change. For example, a one-character
                // operand that becomes five characters moves startIndex and endIndex forward by 4.
                if (TryConvert(ref end, true))
                {
                    line = _g815._g820(line, origStart, padding, end);

                    startIndex += end.Length - padding;
                    endIndex += end.Length - padding;
                }
            }
        }
    }

    /// <summary>
    /// This method is static and needs no converter instance. With asLambda it returns a
    /// by-reference lambda that forwards its parameters to the resolved method. Otherwise it
    /// returns the bare name or a std::bind to the member. An expression whose name passes none of
    /// the AnonymousMethod, registry or global-method checks is returned unchanged.
    /// </summary>
    public static string ConvertDelegateExpression(string expression, bool asLambda, string delegateTypeName, string parameterTypes, bool returnsValue, IReadOnlyList<ConvertedParameter> parameters, string genericPart)
    {
        genericPart = CppConversionHelpers.ConvertGenericArguments(genericPart);

        // EventHandler is normalised to System::EventHandler in both the type name and the
        // expression, so the later name comparison sees the same form.
        if (delegateTypeName == "EventHandler" || delegateTypeName.Replace("::", ".") == "System.EventHandler")
        {
            delegateTypeName = "System::EventHandler";
            expression = _g1963._g1998(expression, "EventHandler", "System::EventHandler", false, true);
        }

        string _name;

        // In the "new" form, the name after "new" must match the delegate type directly or after
        // normalisation by the helper. The extracted parenthesised text must also split into
        // exactly one comma-separated item, which becomes the method name. In every other case
        // _name is empty and the input is returned as it was.
        if (_g815._g822(expression.Trim(), "new "))
        {
            // This skips "new" and the following space, which is 4 characters.
            int newLength = "new".Length + 1;
            string name = _g1530._g1540(expression.Substring(newLength), 0);

            if (name == delegateTypeName || Copyright_LorriVik_g2121._g2170(name) == Copyright_LorriVik_g2121._g2170(delegateTypeName))
            {
                int parenIndex = expression.IndexOf('(', 0);
                string formattedParameters = _g304.Copyright_LorriVik_g306(expression, parenIndex);

                if (formattedParameters.Length > 0 && _g1963._g1999(formattedParameters, ',', false).Count == 1)
                {
                    _name = formattedParameters;
                }
                else
                {
                    _name = "";
                }
            }
            else
            {
                _name = "";
            }
        }
        else
        {
            _name = _g1530._g1540(expression, 0);
        }

        if (_name.Length > 0)
        {
            MethodSymbol method = null;

            if (_g815._g822(_name, "AnonymousMethod") || MemberRegistry.Instance.Copyright_LorriVik_g2111(_name, out method) || _g2569._g2570.IsKnownMethod(_name))
            {
                bool separated;
                string memberName;
                string qualifier;
                int lastPeriod = _name.LastIndexOf('.');

                // For example, "Helpers.Run" gives memberName "Run", qualifier "Helpers" and
                // separated true. "Run" alone gives an empty qualifier.
                if (lastPeriod > -1)
                {
                    separated = true;
                    memberName = _name.Substring(lastPeriod + 1);
                    qualifier = _name.Substring(0, lastPeriod);
                }
                else
                {
                    separated = false;
                    memberName = _name;
                    qualifier = "";
                }

                // When _g1543._g1590 yields a replacement, the member name takes it and the
                // qualified _name is rebuilt around it.
                if (_g1543._g1590(memberName, false, out string nameofResult))
                {
                    memberName = nameofResult;

                    if (qualifier.Length > 0)
                    {
                        _name = qualifier + "." + nameofResult;
                    }
                    else
                    {
                        _name = nameofResult;
                    }
                }

                if (asLambda)
                {
                    CppConversionHelpers.BuildParameterLists(parameterTypes, parameters, genericPart, out string ParameterTypesUntupled, out string ParametersFormatted);

                    // For example, with ParameterTypesUntupled "int a", ParametersFormatted "a",
                    // returnsValue true and _name "Foo", the result is "[&] (int a) { return
                    // Foo(a); }".
                    return "[&] (" + ParameterTypesUntupled + ") { " + (returnsValue ? "return " : "") + _name + "(" + ParametersFormatted + "); }";
                }

                string scopeName = ScopeStack.Instance._g1908();

                // With no current class name, or when the method's _g268._g364 flag is set, the
                // plain name is returned instead of a binding.
                if (scopeName.Length == 0 || method != null && method._g268._g364)
                {
                    return _name;
                }

                string instanceName;
                string scopeNameForBinding;

                // Unqualified names, unresolved methods, and names qualified by the bound-object
                // token bind to the current class and that token. Other qualified names bind to
                // method._g263, with the qualifier as the object.
                if (!separated || qualifier == Copyright_LorriVik_g1601._g1640 || method == null)
                {
                    instanceName = scopeName;
                    scopeNameForBinding = Copyright_LorriVik_g1601._g1640;
                }
                else
                {
                    instanceName = method._g263;
                    scopeNameForBinding = qualifier;
                }

                string placeholders = "";

                // One placeholder is added per parameter, but only when the signature count is
                // positive and parameters exist. For example, two parameters, member "Run",
                // instance "Worker" and object T give "std::bind(&Worker::Run, T,
                // std::placeholders::_1, std::placeholders::_2)".
                if (method != null && method._g268.Copyright_LorriVik_g366 > 0 && method._g269 != null)
                {
                    for (int i = 0; i < method._g269.Count; i++)
                    {
                        if (i > 0)
                            placeholders += ", ";

                        placeholders += "std::placeholders::_" + (i + 1);
                    }
                }

                return "std::bind(&" + instanceName + "::" + memberName + ", " + scopeNameForBinding + (placeholders.Length > 0 ? ", " + placeholders : "") + ")";
            }
        }

        return expression;
    }
}
