global using ProjectStorage = CSharpToCPlusLogic.Generators.Enums.MemberRegistry;

using System;
using System.Collections.Generic;

// The .NET types that declarations treat specially.
internal enum FrameworkType
{
    None,
    Object,
    String
}

internal static class TypeClassifier
{
    // which special .NET type a (C# or C++) type name is
    public static FrameworkType GetFrameworkType(string typeName)
    {
        switch (typeName.Trim())
        {
            case "object":
            case "Object":
            case "System.Object":
            case "std::any":
                return FrameworkType.Object;
            case "string":
            case "String":
            case "System.String":
            case "std::wstring":
            case "std::string":
                return FrameworkType.String;
            default:
                return FrameworkType.None;
        }
    }

    // the type of a value: a literal (includeLiterals) or an object creation "new T<A>[n]" (includeCreations)
    public static bool TryInferValueType(string value, out string typeName, out string typeArguments, out string arraySuffix, bool includeLiterals, bool includeCreations)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        value = value.Trim();
        if (value.Length == 0)
            return false;

        if (includeCreations && value.StartsWith("new ", StringComparison.Ordinal))
        {
            string created = value.Substring("new ".Length).TrimStart();
            string name = IdentifierParser.GetFirstClassName(created, 0);
            if (name.Length == 0)
                return false;

            int index = name.Length;
            if (index < created.Length && created[index] == '<')
            {
                int closeIndex = Enclosures.GetClosingAngleIndex(created, index);
                if (closeIndex == -1)
                    return false;
                typeArguments = created.Substring(index, closeIndex - index + 1);
                index = closeIndex + 1;
            }
            if (index < created.Length && created[index] == '[')
            {
                int closeIndex = Enclosures.GetClosingIndex(created, index);
                if (closeIndex == -1)
                    return false;
                arraySuffix = "[" + new string(',', CodeText.CountCode(created.Substring(index, closeIndex - index + 1), ',')) + "]";
            }
            typeName = name;
            return true;
        }

        if (!includeLiterals)
            return false;

        if (value.StartsWith('"') || value.StartsWith("@\"", StringComparison.Ordinal) || value.StartsWith("$\"", StringComparison.Ordinal))
            typeName = "string";
        else if (value.StartsWith('\''))
            typeName = "char";
        else if (value == "true" || value == "false")
            typeName = "bool";
        else if (char.IsDigit(value[0]) || (value[0] == '-' && value.Length > 1 && char.IsDigit(value[1])))
        {
            string lower = value.ToLowerInvariant();
            if (lower.StartsWith("0x", StringComparison.Ordinal))
                typeName = lower.EndsWith("ul", StringComparison.Ordinal) || lower.EndsWith("lu", StringComparison.Ordinal) ? "ulong" : lower.EndsWith('l') ? "long" : lower.EndsWith('u') ? "uint" : "int";
            else if (lower.EndsWith('m'))
                typeName = "decimal";
            else if (lower.EndsWith('f'))
                typeName = "float";
            else if (lower.EndsWith('d') || lower.Contains('.') || lower.Contains('e'))
                typeName = "double";
            else if (lower.EndsWith("ul", StringComparison.Ordinal) || lower.EndsWith("lu", StringComparison.Ordinal))
                typeName = "ulong";
            else if (lower.EndsWith('l'))
                typeName = "long";
            else if (lower.EndsWith('u'))
                typeName = "uint";
            else
                typeName = "int";
        }
        else
            return false;

        return true;
    }
}

internal static class IdentifierParser
{
    // the (possibly qualified: '.' or "::") type name that starts at index
    public static string GetFirstClassName(string text, int index)
    {
        int end = index;
        while (end < text.Length && (Identifiers.IsIdentifierChar(text[end]) || text[end] == '.' || text[end] == ':'))
            end++;
        return text.Substring(index, end - index).TrimEnd('.', ':');
    }
}

internal static class TypeNameHelper
{
    private static readonly HashSet<string> CollectionNames = new HashSet<string>
    {
        "List", "Dictionary", "HashSet", "SortedSet", "SortedList", "SortedDictionary", "LinkedList", "Queue", "Stack",
        "IList", "IDictionary", "ICollection", "IEnumerable", "ISet", "IReadOnlyList", "IReadOnlyCollection", "IReadOnlyDictionary",
        "vector", "vector_readonly", "map", "map_readonly", "unordered_map", "set", "unordered_set", "list", "queue", "stack"
    };

    // the type name without its generic part
    public static string GetNonGenericTypeName(string typeName)
    {
        int angleIndex = typeName.IndexOf('<');
        return angleIndex > -1 ? typeName.Substring(0, angleIndex).TrimEnd() : typeName;
    }

    // true for the .NET collection types and the C++ containers they become
    public static bool IsCollection(string typeName)
    {
        string name = GetNonGenericTypeName(typeName);
        int separatorIndex = Math.Max(name.LastIndexOf('.'), name.LastIndexOf(':'));
        return CollectionNames.Contains(name.Substring(separatorIndex + 1));
    }
}

internal static class StandardClassNameConverter
{
    // what follows a converted type name in a declaration: its converted generic part ("" for none)
    public static string GetTemplateSuffix(string typeName, string translatedTemplateTypes)
    {
        return translatedTemplateTypes.Length > 0 && !typeName.EndsWith('>') ? translatedTemplateTypes : "";
    }
}

internal static class TemplateTypeTranslator
{
    // the C++ form of a generic part: "<List<int>, string>" to its C++ type names
    public static string Translate(string templateTypes)
    {
        return TypeConversion.ReplaceTypeNames(templateTypes).Replace(".", "::");
    }
}

internal static class OperatorSets
{
    public static readonly char[] UnaryOps = { '+', '-', '!', '~', '*', '&' };
}

internal static class TokenReader
{
    // the word after a '.' at index (or starting at index), up to a space, one of the delimiters or a non-name character
    public static string ReadToken(string text, int index, char[] delimiters)
    {
        if (index < text.Length && text[index] == '.')
            index++;

        int end = index;
        while (end < text.Length && text[end] != ' ' && Array.IndexOf(delimiters, text[end]) == -1 && Identifiers.IsIdentifierChar(text[end]))
            end++;
        return text.Substring(index, end - index);
    }
}

internal static class DeclarationPreprocessor
{
    // removes the modifiers that declaration parsing does not read ("required" only applies to fields and properties)
    public static void Normalize(ref string line, bool isFieldDeclaration)
    {
        if (isFieldDeclaration)
            CSharpToCPlusHelpers.RemoveRequiredModifier(ref line);

        line = StringParser.ReplaceWord(line, "unsafe ", "", true, true);
    }
}

// Whether a variable must be declared const in C++.
internal enum VariableRequiresConstType
{
    None,
    Const
}

// The static fields of the project (by name), as the gathering pass records them.
internal sealed class ProjectConstVariableManager
{
    private sealed class ConstVariable
    {
        public bool IsArray, IsPrivate;
        public ConversionType Origin;
    }

    private readonly Dictionary<string, ConstVariable> variables = new Dictionary<string, ConstVariable>();

    public void Add(string name, bool isArray, ConversionType origin, bool isPrivate)
    {
        variables[name] = new ConstVariable { IsArray = isArray, Origin = origin, IsPrivate = isPrivate };
    }

    public void Clear()
    {
        variables.Clear();
    }
}
