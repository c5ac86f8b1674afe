/*
 * Gives the declaration-line converter descriptive names for helpers kept elsewhere, plus a few
 * small pieces of logic of its own. Most classes are single-line forwards whose results and edge
 * cases are those of the target. The classes with logic trim member headers (a trailing ';', a
 * property initializer, the 'event' keyword), move a whole block out of a line list, match
 * interface members such as CompareTo or GetEnumerator by name and parameter count, and read the
 * current member's type parameters. ClassContext, Symbols and InterfaceMembers are shared single
 * instances whose answers come from ScopeStack and MemberRegistry, so they depend on the scope
 * currently open there.
 */
global using SymbolInfo = LorriVik_Conversion_Logic.VariableDeclaration;
using System.Collections.Generic;

// The names DeclarationLineConversion uses for helpers that live elsewhere: each member forwards to its class.
internal static class Convert_Shared
{
    /// <summary>
    /// Each member passes its arguments unchanged to the numbered bracket helpers.
    /// </summary>
    public static int GetIndexOfOpeningAngleBracket(string text, int closeIndex) => _g304._g328(text, closeIndex);
    public static int GetIndexOfClosingAngleBracket(string text, int openIndex) => _g304._g327(text, openIndex);
    public static int GetIndexOfClosingBracket(string text, int openIndex) => _g304._g309(text, openIndex);
    public static string GetTextInsideBrackets(string text, int openIndex) => _g304.Copyright_LorriVik_g306(text, openIndex);
    public static string GetTextInsideBrackets(string text, int openIndex, int closeIndex) => _g304.Copyright_LorriVik_g306(text, openIndex, closeIndex);
}

internal static class TypeSplitter
{
    public static void Split(string type, out string typeName, out string genericPart, out string arraySuffix) => Copyright_LorriVik_g2121._g2163(type, out typeName, out genericPart, out arraySuffix);
}

internal static class BlockLines
{
    /// <summary>
    /// Forwards to BlockFinder.FindNextLine with the same argument order.
    /// </summary>
    public static bool FindLineStartingWith(List<string> lines, string text, int startIndex, bool skipNestedBlocks, bool matchAtStart, out int foundIndex, string stopText, bool searchToEnd) => BlockFinder.FindNextLine(lines, text, startIndex, skipNestedBlocks, matchAtStart, out foundIndex, stopText, searchToEnd);
    public static int FindBlockEnd(List<string> lines, int startIndex) => BlockFinder.GetBlockEnd(lines, startIndex);
    // takes the block that starts at index (its header line through its closing brace) out of lines, into blockLines
    public static void MoveBlock(List<string> lines, int index, List<string> blockLines)
    {
        // The brace search starts at the line after the header, so a '{' on the header line itself
        // is not the one used.
        FindLineStartingWith(lines, "{", index + 1, true, false, out int braceIndex, "", false);
        int count = FindBlockEnd(lines, braceIndex) + 1 - index;
        // The lines are added before RemoveRange runs, because removal shifts the following lines
        // down into index.
        blockLines.AddRange(lines.GetRange(index, count));
        lines.RemoveRange(index, count);
    }
}

internal static class AccessModifier_Shared
{
    public static void ConvertAccessModifierWithoutDecidingCPlusVersion(ref string line, bool isTypeDeclaration) => AccessModifierConverter.AdjustAccessModifier(ref line, isTypeDeclaration);
    public static void ConvertAccessModifierToPreferredCPlusVersion(ref string line, bool isTypeDeclaration, out bool isInternal) => AccessModifierConverter.RemoveOrAdjustAccessModifier(ref line, isTypeDeclaration, out isInternal);
}

internal static class Attributes
{
    public static void Remove(ref string line, out List<string> attributes) => CSharpToCPlusHelpers.RemoveAttributes(ref line, out attributes);
}

// member-header clean-up before conversion
internal static class Conversion_Shared
{
    // "void F() { }" / "void F();" / "int X => x;" -> the header alone
    public static void TrimEndOfLine(ref string line)
    {
        // Trailing whitespace goes first, so EndsWith sees a final ';'.
        line = line.TrimEnd();
        // Only a line without '=>' loses its trailing semicolons and the spaces before them: "void
        // F();" becomes "void F()", while a line containing '=>' is only trimmed.
        if (line.EndsWith(';') && line.IndexOf("=>") == -1)
            line = line.TrimEnd(';').TrimEnd();
    }

    // "public event EventHandler Changed" -> "public EventHandler Changed" (true)
    public static bool IsEventDeclaration(ref string line)
    {
        // The numbered search returns -1 when the keyword is absent, and then the line is left
        // untouched and false is returned.
        int eventIndex = _g1963._g2005(line, "event", 0, true);
        if (eventIndex == -1)
            return false;

        // Removing the keyword leaves two spaces where it stood; Replace closes them, and it also
        // shortens every other run of two spaces in the line.
        line = line.Remove(eventIndex, "event".Length).Replace("  ", " ");
        return true;
    }

    // "int X { get; set; } = 5;" -> "int X { get; set; }" (the initializer goes to the backing field)
    public static void PreparePropertyDeclaration(ref string line)
    {
        // Only the first '{' in the line is taken as the accessor block.
        int openBrace = line.IndexOf('{');
        int closeBrace = openBrace == -1 ? -1 : Convert_Shared.GetIndexOfClosingBracket(line, openBrace);
        // The cut happens only when the block closes before the line end and the rest starts with
        // '=': "int X { get; set; } = 5;" is cut after the '}', and a line without a closing brace
        // is only trimmed.
        if (closeBrace > -1 && closeBrace < line.Length - 1 && line.Substring(closeBrace + 1).TrimStart().StartsWith('='))
            line = line.Substring(0, closeBrace + 1);
        line = line.TrimEnd();
    }
}

internal static class TypeCategories
{
    /// <summary>
    /// Matched by exact name, so a spelling with its arguments, such as "std::vector&lt;int&gt;",
    /// is not found.
    /// </summary>
    private static readonly HashSet<string> CollectionTypes = new HashSet<string> { "std::vector", "std::map", "std::unordered_map", "std::set", "std::unordered_set", "std::list", "std::deque", "std::stack", "std::queue", "std::array", "std::vector_readonly", "std::map_readonly" };

    public static bool IsCollection(string cppTypeName) => CollectionTypes.Contains(cppTypeName);
}

// the class being converted: its kind, base types and type parameters (from the type scope)
internal sealed class ClassContext
{
    /// <summary>
    /// One shared instance; BaseTypes and ClassTypeParameters are read from ScopeStack on every
    /// access, so they follow the scopes as they are entered and left.
    /// </summary>
    public static ClassContext Instance { get; } = new ClassContext();

    public IReadOnlyList<string> BaseTypes => ScopeStack.Instance.CurrentBaseTypes;
    public IReadOnlyList<string> ClassTypeParameters => ScopeStack.Instance.TypeParameters;
    /// <summary>
    /// Filled by BeginMember and replaced by the next call.
    /// </summary>
    public List<string> MethodTypeParameters { get; } = new List<string>();

    // the type parameters of the member header being converted ("<T, U>", or "" for none): they are no pointers
    public void BeginMember(string typeParameterList)
    {
        // Cleared first so that a previous member's type parameters do not carry over.
        MethodTypeParameters.Clear();
        // Only the last space-separated word of each argument is kept, so "in T" or "out U"
        // becomes "T" or "U".
        foreach (string typeParameter in Generics.SplitArguments(typeParameterList))
            MethodTypeParameters.Add(typeParameter.Split(' ')[^1]);
    }

    public bool IsStructMember(string line) => ScopeStack.Instance.IsCurrentTypeValueType;
}

// parameters are locals of the member: they go to the member registry
internal sealed class Symbols
{
    public static Symbols Instance { get; } = new Symbols();

    public SymbolInfo AddParameter(string name, string typeName, bool isConstant, int scopeDepth, bool isParameter, string genericPart, string typeSuffix, bool isRef, bool isOut, bool isParams, bool isForeachVariable, string originalTypeName, bool isPatternVariable, bool registerName) => MemberRegistry.Instance.AddLocalVariable(name, typeName, isConstant, scopeDepth, isParameter, genericPart, typeSuffix, isRef, isOut, isParams, isForeachVariable, originalTypeName, isPatternVariable, registerName);

    public bool IsNameInUse(string name) => MemberRegistry.Instance._g2068(name);

    /// <summary>
    /// Uses the shared InterfaceMembers.Matches rule: the name after the last '.' must be one of
    /// the listed interfaces, with at most one type argument.
    /// </summary>
    public bool IsEnumerableInterface(string typeName, int argumentCount) => InterfaceMembers.Matches(typeName, argumentCount, "IEnumerable", "IEnumerator");

    // GetEnumerator / MoveNext / Reset / Current of an implemented IEnumerable(T) / IEnumerator(T)
    public bool TryConvertEnumerableMember(string typeName, string typeArguments, int argumentCount, string memberName, int parameterCount, List<string> parameterDescriptions, string returnTypeDescription, out string convertedName, out string convertedReturnType, bool isExplicit)
    {
        // When name and parameter count agree, the member's own name comes back together with the
        // type argument text as return type: "MoveNext" with 0 parameters matches, and so does
        // "Current".
        return InterfaceMembers.TryMatchMember(memberName, parameterCount, typeArguments, out convertedName, out convertedReturnType, ("GetEnumerator", 0), ("MoveNext", 0), ("Reset", 0), ("Current", 0));
    }
}

// implementations of IComparable(T) / IComparer(T) / IEquatable(T) members
internal sealed class InterfaceMembers
{
    public static InterfaceMembers Instance { get; } = new InterfaceMembers();

    public bool IsComparableInterface(string typeName, int argumentCount) => Matches(typeName, argumentCount, "IComparable", "IComparer");

    public bool IsEquatableInterface(string typeName, int argumentCount) => Matches(typeName, argumentCount, "IEquatable");

    public bool TryConvertComparableMember(string typeName, string typeArguments, int argumentCount, string memberName, int parameterCount, List<string> parameterDescriptions, string returnTypeDescription, out string convertedName, out string convertedReturnType, bool isExplicit)
    {
        // CompareTo takes one parameter and Compare two: "Compare(a, b)" matches, while
        // "CompareTo(a, b)" does not.
        return TryMatchMember(memberName, parameterCount, typeArguments, out convertedName, out convertedReturnType, ("CompareTo", 1), ("Compare", 2));
    }

    public bool TryConvertEquatableMember(string typeName, string typeArguments, int argumentCount, string memberName, int parameterCount, List<string> parameterDescriptions, string returnTypeDescription, out string convertedName, out string convertedReturnType, bool isExplicit)
    {
        // Only Equals with exactly one parameter is matched.
        return TryMatchMember(memberName, parameterCount, typeArguments, out convertedName, out convertedReturnType, ("Equals", 1));
    }

    public static bool Matches(string typeName, int argumentCount, params string[] interfaceNames)
    {
        // LastIndexOf gives -1 for an unqualified name, so Substring(0) keeps it whole;
        // "System.IComparable" becomes "IComparable".
        string shortName = typeName.Substring(typeName.LastIndexOf('.') + 1);
        // The comparison is ordinal and case-sensitive, and more than one type argument rules out
        // a match, so "IComparer" with two arguments fails.
        return argumentCount <= 1 && System.Array.IndexOf(interfaceNames, shortName) > -1;
    }

    public static bool TryMatchMember(string memberName, int parameterCount, string typeArguments, out string convertedName, out string convertedReturnType, params (string Name, int ParameterCount)[] members)
    {
        // Entries are tried in the given order and the first match wins; the same name with
        // another count falls through to the next entry.
        foreach ((string name, int count) in members)
        {
            if (memberName == name && parameterCount == count)
            {
                convertedName = name;
                // The returned return type is the type argument text itself, not derived from the
                // member.
                convertedReturnType = typeArguments;
                return true;
            }
        }

        // Empty outs together with false mean no listed member matched.
        convertedName = "";
        convertedReturnType = "";
        return false;
    }
}

// converts an initializer value to fit its declared type (TypeExpressionConverter)
internal sealed class ExpressionConverter
{
    private readonly TypeExpressionConverter _converter;

    /// <summary>
    /// Each instance wraps one TypeExpressionConverter built for a single declared type; Convert
    /// may rewrite the expression in place and returns that converter's success flag.
    /// </summary>
    public ExpressionConverter(string typeName, string genericPart, string arraySuffix) => _converter = new TypeExpressionConverter(typeName, genericPart, arraySuffix);

    public bool Convert(ref string expression, bool isOperand) => _converter.TryConvert(ref expression, isOperand);
}
