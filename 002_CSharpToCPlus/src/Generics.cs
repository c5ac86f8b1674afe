/*
 * Parses and rewrites the text of C# type-argument lists for the C++ output. Most helpers start
 * from SplitArguments. It uses GetInnerText to drop the outer brackets, with the matching '>'
 * found by _g304._g327, and then splits the inside at commas through _g1963._g1999. Counting,
 * indexed lookup and the generic-parameter search all reuse that split. Nothing is kept between
 * calls, and the four small classes at the end only forward to these methods under other names.
 */
using System.Collections.Generic;

// type-argument and type-parameter helpers ("<K, V>" lists, counts, generic parameter lookup);
// called by number as _g1512 and by name as GenericsHelper, GenericTypes and TypeParameters (forwarders below)
internal static class Generics
{
    // "<K, List<V>>" -> ["K", "List<V>"]
    public static List<string> SplitArguments(string genericPart)
    {
        string inner = GetInnerText(genericPart);
        List<string> arguments = new List<string>();
        // An empty or blank inside gives an empty list, so "", "<>" and "< >" all count as zero
        // arguments.
        if (inner.Trim().Length == 0)
            return arguments;

        foreach (string argument in _g1963._g1999(inner, ',', false))
            arguments.Add(argument.Trim());

        return arguments;
    }

    public static int CountTypeParameters(string genericPart) => SplitArguments(genericPart).Count;

    // "<K, V>", 1 -> "V"
    public static string GetArgument(string genericPart, int index)
    {
        List<string> arguments = SplitArguments(genericPart);
        // An index past the end gives "" instead of throwing.
        return index < arguments.Count ? arguments[index] : "";
    }

    // "<int>" -> "int"
    public static string GetInnerText(string genericPart)
    {
        genericPart = genericPart.Trim();
        // Text without a leading '<' comes back trimmed but otherwise unchanged, so "int" gives
        // "int".
        if (!genericPart.StartsWith('<'))
            return genericPart;

        int closeIndex = _g304._g327(genericPart, 0);
        // _g327's result is used as the index of the closing bracket. For "<int>" a result of 4
        // gives Substring(1, 3) = "int". A result of 0 or less means no match, and then everything
        // after the '<' is kept.
        return closeIndex > 0 ? genericPart.Substring(1, closeIndex - 1).Trim() : genericPart.Substring(1).Trim();
    }

    // the inner text as a C++ template argument ("<std::vector<int>>" -> "std::vector<int> ")
    public static string GetPaddedInnerText(string genericPart)
    {
        string inner = GetInnerText(genericPart);
        // The trailing space keeps a wrapping "<" + inner + ">" from ending in ">>", which older
        // C++ parses as a shift operator.
        return inner.EndsWith('>') ? inner + " " : inner;
    }

    // "Method<int>" -> "<int>"
    public static string GetTypeArguments(string name)
    {
        int openIndex = name.IndexOf('<');
        return openIndex > -1 ? name.Substring(openIndex) : "";
    }

    // "Foo<T>" -> "Foo"
    public static void RemoveTypeArguments(ref string typeName)
    {
        // The name is cut at the first '<' and trailing spaces are removed, so "Foo <T>" becomes
        // "Foo". A name without '<' is left as it is.
        int openIndex = typeName.IndexOf('<');
        if (openIndex > -1)
            typeName = typeName.Substring(0, openIndex).TrimEnd();
    }

    // ["T", "U"] -> "<T, U>"
    public static string FormatTypeParameters(IReadOnlyList<string> typeParameters)
    {
        // A null or empty list gives "", so callers can append the result without checking.
        return typeParameters == null || typeParameters.Count == 0 ? "" : "<" + string.Join(", ", typeParameters) + ">";
    }

    // converts each type-argument list in the text to its C++ form
    public static void ConvertGenericArguments(ref string text)
    {
        // Each list is converted once. After a replacement, openIndex is moved to the last
        // character of the converted text, so the next search starts past it and does not convert
        // nested lists again. Scanning stops at the first '<' that has no match, so later lists
        // are left as they are.
        for (int openIndex = text.IndexOf('<'); openIndex > -1; openIndex = text.IndexOf('<', openIndex + 1))
        {
            int closeIndex = _g304._g327(text, openIndex);
            if (closeIndex == -1)
                return;

            // The substring length 1 + closeIndex - openIndex takes in both brackets: "<int>" at
            // 4..8 gives length 5.
            string converted = CppConversionHelpers.ConvertGenericArguments(text.Substring(openIndex, 1 + closeIndex - openIndex));
            text = text.Substring(0, openIndex) + converted + text.Substring(closeIndex + 1);
            openIndex += converted.Length - 1;
        }
    }

    public static string GetCppTemplateArguments(string cppTypeName, string genericPart)
    {
        // An empty type-argument list gives "".
        return genericPart.Length == 0 ? "" : CppConversionHelpers.ConvertGenericArguments(genericPart);
    }

    // is the type (or, at depth > 0, one of its type arguments) a type parameter of the given list?
    public static bool IsGenericParameter(IReadOnlyList<string> genericParameters, string typeName, string genericPart, out int index, out int depth)
    {
        index = -1;
        depth = 0;
        // With no parameters to search, the method returns false, with index -1 and depth 0.
        if (genericParameters == null || genericParameters.Count == 0)
            return false;

        for (int i = 0; i < genericParameters.Count; i++)
        {
            if (genericParameters[i] == typeName)
            {
                index = i;
                // A direct name match sets index but counts only when the type has no arguments of
                // its own. ["T"], "T", "" gives true at depth 0, while "T" with "<int>" gives
                // false without looking at its arguments.
                return genericPart.Length == 0;
            }
        }

        foreach (string argument in SplitArguments(genericPart))
        {
            int argumentOpen = argument.IndexOf('<');
            // Array brackets are trimmed off a plain argument, so "T[]" is looked up as "T".
            string argumentName = argumentOpen > -1 ? argument.Substring(0, argumentOpen).Trim() : argument.TrimEnd('[', ']', ' ');
            string argumentGenerics = argumentOpen > -1 ? argument.Substring(argumentOpen) : "";
            // The recursive call resets index to -1, so index > -1 means the name itself matched.
            // For ["K", "V"], "Dictionary", "<K, List<V>>", the argument "K" matches at depth 0,
            // and the result is true with index 0 and depth 1.
            if (IsGenericParameter(genericParameters, argumentName, argumentGenerics, out index, out int nestedDepth) || index > -1)
            {
                depth = nestedDepth + 1;
                return true;
            }
        }

        return false;
    }

    // substitutes a type parameter by the matching type argument (method type arguments), or qualifies it by its namespace
    public static bool SubstituteTypeArguments(string typeArguments, DeclaredType typeScope, string namespaceName, ref string typeName, ref string genericPart, ref string arraySuffix, bool useSemiActualType = false)
    {
        // A namespace takes precedence: any name without a dot is qualified and the method returns
        // true without looking at typeArguments, so "Foo" in "App" becomes "App.Foo".
        if (namespaceName.Length > 0 && typeName.IndexOf('.') == -1)
        {
            typeName = namespaceName + "." + typeName;
            return true;
        }

        List<string> arguments = SplitArguments(typeArguments);
        // Substitution happens only with exactly one type argument, no generic part on the type,
        // and a name that _g1530._g1540 leaves unchanged.
        if (arguments.Count != 1 || genericPart.Length > 0 || _g1530._g1540(typeName, 0) != typeName)
            return false;

        Copyright_LorriVik_g2121._g2163(arguments[0], out typeName, out string argumentGenerics, out string argumentArray);
        genericPart = argumentGenerics;
        // The argument's array suffix goes in front of the existing one: "int[]" substituted into
        // "T[]" gives "[]" + "[]" = "[][]".
        arraySuffix = argumentArray + arraySuffix;
        return true;
    }
}

/// <summary>
/// Each member passes its arguments unchanged to the Generics method with the same parameters.
/// </summary>
internal static class _g1512
{
    public static string _g1513(IReadOnlyList<string> typeParameters) => Generics.FormatTypeParameters(typeParameters);
    public static bool Copyright_LorriVik_g1516(string typeArguments, DeclaredType typeScope, string namespaceName, ref string typeName, ref string genericPart, ref string arraySuffix, bool useSemiActualType) => Generics.SubstituteTypeArguments(typeArguments, typeScope, namespaceName, ref typeName, ref genericPart, ref arraySuffix, useSemiActualType);
    public static string _g1517(string name) => Generics.GetTypeArguments(name);
    public static string _g1518(string genericPart, int index) => Generics.GetArgument(genericPart, index);
    public static List<string> _g1520(string genericPart) => Generics.SplitArguments(genericPart);
    public static int Copyright_LorriVik_g1521(string genericPart) => Generics.CountTypeParameters(genericPart);
    public static void _g1522(ref string typeName) => Generics.RemoveTypeArguments(ref typeName);
    public static string _g1527(string genericPart) => Generics.GetInnerText(genericPart);
    public static string _g1528(string genericPart) => Generics.GetPaddedInnerText(genericPart);
}

internal static class GenericsHelper
{
    public static int CountTypeArguments(string genericPart) => Generics.CountTypeParameters(genericPart);
    /// <summary>
    /// Leaves useSemiActualType at its default of false.
    /// </summary>
    public static bool SubstituteTypeArguments(string typeArguments, DeclaredType typeScope, string namespaceName, ref string typeName, ref string genericPart, ref string arraySuffix) => Generics.SubstituteTypeArguments(typeArguments, typeScope, namespaceName, ref typeName, ref genericPart, ref arraySuffix);
}

/// <summary>
/// FindGenericParameter gives the same index and depth results as Generics.IsGenericParameter.
/// </summary>
internal static class GenericTypes
{
    public static int CountArguments(string genericPart) => Generics.CountTypeParameters(genericPart);
    public static List<string> SplitArguments(string genericPart) => Generics.SplitArguments(genericPart);
    public static bool FindGenericParameter(IReadOnlyList<string> genericParameters, string typeName, string genericPart, out int index, out int depth) => Generics.IsGenericParameter(genericParameters, typeName, genericPart, out index, out depth);
}

internal static class TypeParameters
{
    public static int CountArguments(string genericPart) => Generics.CountTypeParameters(genericPart);
    public static bool TryFind(IReadOnlyList<string> typeParameters, string typeName, string genericPart, out int index, out int depth) => Generics.IsGenericParameter(typeParameters, typeName, genericPart, out index, out depth);
}
