/*
 * Wraps one constructor-like signature: its parameters, a _g360 built from the type name and index
 * range, the declaring type name and a mark flag. Each of the three reference converters locates
 * its target on a line through _g1645._g1652. They differ in what they match: the _g517._g562
 * token, the _g517._g520 token for the declaring type only, or a given keyword.
 * ConvertGenericArguments then rewrites the parenthesised arguments that follow. The members after
 * the comment expose the same operations under other names.
 */
#nullable disable

using System.Collections.Generic;

namespace CSharpToCPlusPlus;

internal sealed class TypeCallConverter
{
    private readonly string _declaringTypeName;
    private bool _isMarked;
    public IReadOnlyList<ConvertedParameter> Parameters { get; }
    public bool IsInherited { get; }
    public _g360 TypeInfo { get; }

    public TypeCallConverter(string typeName, string declaringTypeName, bool isInherited, int startIndex, int endIndex, IReadOnlyList<ConvertedParameter> parameters, bool isGeneric)
    {
        Parameters = parameters;
        TypeInfo = new _g360(typeName, false, true, false, startIndex, endIndex, isGeneric, false, false);
        IsInherited = isInherited;
        _declaringTypeName = declaringTypeName;
    }

    /// <summary>
    /// The mark flag is passed to each later _g1645._g1652 lookup, so marking can change what those
    /// lookups match.
    /// </summary>
    public void Mark()
    {
        _isMarked = true;
    }

    public bool TryConvertThisReference(ref string line, int index, bool isDeclaration, List<string> genericNames, int depth, ConverterData context)
    {
        string typeName;
        int startIndex, endIndex;

        // The && short-circuits, so arguments are converted only after the reference has been
        // matched.
        return _g1645._g1652(line, _g517._g562, index, out typeName, out startIndex, out endIndex, isDeclaration, TypeInfo, Parameters, _isMarked, false)
            && ConvertGenericArguments(ref line, _g517._g562, typeName, context, genericNames, depth, ref index, ref endIndex);
    }

    public bool TryConvertOwnTypeReference(ref string line, int index, string DeclaringType, bool isDeclaration, List<string> genericNames, int depth, ConverterData context)
    {
        string typeName;
        int startIndex, endIndex;

        // Matches only when the given declaring type equals the one stored at construction.
        return _declaringTypeName == DeclaringType
            && (_g1645._g1652(line, _g517._g520, index, out typeName, out startIndex, out endIndex, isDeclaration, TypeInfo, Parameters, _isMarked, false)
                && ConvertGenericArguments(ref line, _g517._g520, typeName, context, genericNames, depth, ref index, ref endIndex));
    }

    public bool TryConvertNamedReference(ref string line, string keyword, int startSearch, bool isDeclaration, List<string> genericNames, int depth, ConverterData context)
    {
        // The keyword is located from startSearch, and both the lookup and the argument rewrite
        // use that position.
        int index = _g815.Copyright_LorriVik_g826(line, keyword, startSearch);
        string typeName;
        int startIndex, endIndex;

        return _g1645._g1652(line, keyword, index, out typeName, out startIndex, out endIndex, isDeclaration, TypeInfo, Parameters, _isMarked, false)
            && ConvertGenericArguments(ref line, keyword, typeName, context, genericNames, depth, ref index, ref endIndex);
    }

    /// <summary>
    /// Returns true when there is nothing to rewrite: no parameters, an index past the end, a
    /// failed keyword check, or empty argument text. It returns false when the type position is not
    /// found, reordering fails, or the re-search after a method call finds nothing.
    /// </summary>
    private bool ConvertGenericArguments(ref string line, string keyword, string typeName, ConverterData context, List<string> genericNames, int depth, ref int index, ref int endIndex)
    {
        if (Parameters != null && index < line.Length && _g1963._g1979(line, index, keyword, false, true))
        {
            int typeIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2161(line, index, keyword, out string typeInnerOperatorValue);
            if (typeIndex == -1)
                return false;

            string genericTypes = _g304.Copyright_LorriVik_g306(line, typeIndex);

            if (genericTypes.Length > 0)
            {
                bool isTypeInteger = false;

                // A successful reorder marks the arguments for splicing and a failed one abandons
                // the conversion. Otherwise splicing depends on what _g2727._g2728 sets through
                // isTypeInteger.
                if (CSharpToCPlusHelpers.ReorderNamedArguments(ref genericTypes, TypeInfo.Copyright_LorriVik_g366, Parameters, out List<int> _, out bool failed))
                {
                    isTypeInteger = true;
                }
                else if (failed)
                {
                    return false;
                }

                bool isMethodCall;
                string innerMethod = _g2727._g2728(ref line, genericTypes, Parameters, context, genericNames, depth, TypeInfo, typeName, typeInnerOperatorValue, out isMethodCall, ref isTypeInteger);

                // When the inner text was a method call the line has already changed. The keyword
                // and its parentheses are therefore located again, and endIndex is set one past
                // the position returned for the opening parenthesis.
                if (isMethodCall)
                {
                    index = _g1963._g2007(line, keyword, index + keyword.Length, true);
                    if (index == -1)
                        return false;

                    typeIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2161(line, index, keyword);

                    endIndex = _g304._g309(line, typeIndex) + 1;
                }

                // The text between the opening parenthesis and the position _g304._g309 returns is
                // replaced with innerMethod. For example, an opening at 10 and a returned position
                // of 20 replace the 9 characters at 11 to 19.
                if (isTypeInteger)
                {
                    int padding = _g304._g309(line, typeIndex);

                    if (padding > -1)
                    {
                        line = _g815._g820(line, typeIndex + 1, padding - typeIndex - 1, innerMethod);
                    }
                }
            }
        }

        return true;
    }

    // MemberRegistry's names (ConstructorSymbol)
    public _g360 Signature => TypeInfo;
    public _g360 _g268 => TypeInfo;
    public IReadOnlyList<ConvertedParameter> _g269 => Parameters;
    public bool IsPrivate { get; set; }
    public void Copyright_LorriVik_g2866() => Mark();

    public bool ConvertThisCall(ref string line, int index, bool isDeclaration, List<string> genericNames, int depth, ConverterData context)
        => TryConvertThisReference(ref line, index, isDeclaration, genericNames, depth, context);

    public bool ConvertBaseCall(ref string line, int index, string declaringType, bool isDeclaration, List<string> genericNames, int depth, ConverterData context)
        => TryConvertOwnTypeReference(ref line, index, declaringType, isDeclaration, genericNames, depth, context);

    public bool ConvertCreation(ref string line, string keyword, int startSearch, bool isDeclaration, List<string> genericNames, int depth, ConverterData context)
        => TryConvertNamedReference(ref line, keyword, startSearch, isDeclaration, genericNames, depth, context);
}
