/*
 * Decides which C# identifiers must change in C++ and how property accessor names are formed.
 * ReservedNames holds three fixed word sets: C++ keywords and macros that are legal C#
 * identifiers, C# built-in type keywords, and the other C# keywords. Every rename in NameConverter
 * goes through TryGetReservedReplacement, which strips a leading '@' and appends "_Renamed" to a
 * C++ reserved word. Type renames are also recorded, so ApplyTypeRenames can rewrite later lines
 * until Reset empties the record. The two numbered classes at the end only forward to these
 * members.
 */
using System;
using System.Collections.Generic;

// C++ reserved words and C# keywords: names that cannot be used as they are in the other language
static class ReservedNames
{
    /// <summary>
    /// Constant spellings that other code compares against; as const fields their values are
    /// inlined wherever they are read, so a change reaches a reader only when that reader is
    /// rebuilt.
    /// </summary>
    public const string ValueName = "value";
    public const string NewKeyword = "new";
    public const string ThisKeyword = "this";
    public const string NullPointer = "nullptr";

    // C++ keywords (and macros) that are legal identifiers in C#
    private static readonly HashSet<string> CppReservedWords = new HashSet<string>
    {
        "alignas", "alignof", "and", "and_eq", "asm", "auto", "bitand", "bitor", "char8_t", "char16_t", "char32_t", "compl", "concept", "consteval",
        "constexpr", "constinit", "const_cast", "co_await", "co_return", "co_yield", "decltype", "delete", "dynamic_cast", "export", "friend", "inline",
        "mutable", "noexcept", "not", "not_eq", "nullptr", "or", "or_eq", "register", "reinterpret_cast", "requires", "signed", "static_assert",
        "static_cast", "template", "thread_local", "typedef", "typeid", "typename", "union", "unsigned", "wchar_t", "xor", "xor_eq", "NULL", "errno", "assert"
    };

    /// <summary>
    /// Lookups use the default case-sensitive comparer, so "Int" or "String" are not type keywords;
    /// IsTypeKeyword reads only this set.
    /// </summary>
    private static readonly HashSet<string> CSharpTypeKeywords = new HashSet<string>
    {
        "bool", "byte", "char", "decimal", "double", "float", "int", "long", "object", "sbyte", "short", "string", "uint", "ulong", "ushort", "void", "nint", "nuint", "dynamic"
    };

    /// <summary>
    /// The keywords other than the built-in type names; IsCSharpKeyword tests this set and
    /// CSharpTypeKeywords together, so "int" and "while" both count.
    /// </summary>
    private static readonly HashSet<string> CSharpKeywords = new HashSet<string>
    {
        "abstract", "as", "base", "break", "case", "catch", "checked", "class", "const", "continue", "default", "delegate", "do", "else", "enum", "event",
        "explicit", "extern", "false", "finally", "fixed", "for", "foreach", "goto", "if", "implicit", "in", "interface", "internal", "is", "lock", "namespace",
        "new", "null", "operator", "out", "override", "params", "private", "protected", "public", "readonly", "ref", "return", "sealed", "sizeof", "stackalloc",
        "static", "struct", "switch", "this", "throw", "true", "try", "typeof", "unchecked", "unsafe", "using", "virtual", "volatile", "while"
    };

    /// <summary>
    /// Only the C++ set counts here: "delete" and "NULL" are reserved, while a C# keyword such as
    /// "while" is not.
    /// </summary>
    public static bool IsReserved(string name) => CppReservedWords.Contains(name);

    public static bool IsTypeKeyword(string name) => CSharpTypeKeywords.Contains(name);

    public static bool IsCSharpKeyword(string name) => CSharpKeywords.Contains(name) || CSharpTypeKeywords.Contains(name);
}

// renames of C# identifiers that clash with C++ reserved words, and the getter/setter names of converted properties
static class NameConverter
{
    /// <summary>
    /// Prefixes for the accessor methods a converted property becomes: GetterName("Count") gives
    /// "getCount".
    /// </summary>
    public const string GetterPrefix = "get";
    public const string SetterPrefix = "set";
    /// <summary>
    /// Appended to a reserved name to make it legal in C++.
    /// </summary>
    private const string RenamedSuffix = "_Renamed";

    /// <summary>
    /// Maps the original type name without '@' to its new name; only TryRenameType fills it and
    /// only ApplyTypeRenames reads it, so a rename seen once applies to every later line until
    /// Reset.
    /// </summary>
    private static readonly Dictionary<string, string> TypeRenames = new Dictionary<string, string>();

    public static NamingConvention Convention { get; set; } = NamingConvention.None;

    public static string GetterName(string propertyName) => GetterPrefix + propertyName.TrimStart('@');

    public static string SetterName(string propertyName) => SetterPrefix + propertyName.TrimStart('@');

    // the replacement of a reserved name ("delete" -> "delete_Renamed"); the backing field of a property keeps the name lower-cased
    public static bool TryGetReservedReplacement(string name, bool isBackingField, out string replacement)
    {
        // The '@' marker is removed before the lookup, so "@delete" is tested as "delete".
        string plainName = name.TrimStart('@');
        // For a backing field the lower-cased name is tested as well: "Delete" is not reserved,
        // but as a backing field its lower case "delete" is, so it is renamed.
        if (!ReservedNames.IsReserved(plainName) && !(isBackingField && ReservedNames.IsReserved(plainName.ToLowerInvariant())))
        {
            // An empty replacement together with false means the name stays as written.
            replacement = "";
            return false;
        }

        // Worked: "typename" gives "typename_Renamed"; "NULL" as a backing field gives
        // "null_Renamed", because the lower-cased form is used whenever isBackingField is set.
        replacement = (isBackingField ? plainName.ToLowerInvariant() : plainName) + RenamedSuffix;
        return true;
    }

    public static bool TryRenameType(string typeName, out string replacement)
    {
        // Types are never tested as backing fields, so only the name as written decides.
        if (!TryGetReservedReplacement(typeName, false, out replacement))
            return false;

        // Recorded under the name without '@'; renaming the same name again overwrites the entry
        // instead of throwing.
        TypeRenames[typeName.TrimStart('@')] = replacement;
        return true;
    }

    public static bool TryRenameMethod(string methodName, bool isPrivate, out string replacement) => TryGetReservedReplacement(methodName, false, out replacement);

    public static bool TryRenameMember(string memberName, out string replacement) => TryGetReservedReplacement(memberName, false, out replacement);

    // applies the renamed type names to a line (using aliases, references)
    public static void ApplyTypeRenames(ref string line)
    {
        // The line is passed through the numbered replacement helper once per recorded rename,
        // each call working on the result of the previous one, so the line collects all renames.
        foreach (KeyValuePair<string, string> rename in TypeRenames)
            line = _g1963._g1998(line, rename.Key, rename.Value, false, true);
    }

    // the C++ names of declared members: "" when the name stays as it is
    public static string ConvertLocalName(string name, bool isParameter) => TryGetReservedReplacement(name, false, out string replacement) ? replacement : "";

    public static string ConvertFieldName(string name, bool isConstant, bool isStatic) => TryGetReservedReplacement(name, false, out string replacement) ? replacement : "";

    public static string ConvertMethodName(string name, bool isStatic) => TryGetReservedReplacement(name, false, out string replacement) ? replacement : "";

    /// <summary>
    /// Enum members follow the field rule: a member named "and" becomes "and_Renamed", and one that
    /// needs no change gets "".
    /// </summary>
    public static void ConvertEnumMemberName(string name, out string convertedName) => convertedName = ConvertFieldName(name, true, true);

    /// <summary>
    /// Clears only the recorded type renames; the keyword sets never change.
    /// </summary>
    public static void Reset() => TypeRenames.Clear();
}

// numbered spellings
static class _g1543
{
    /// <summary>
    /// Numbered aliases: each member forwards unchanged to NameConverter, so behaviour is changed
    /// there, not here.
    /// </summary>
    public const string _g1559 = NameConverter.GetterPrefix;
    public static NamingConvention _g1577 => NameConverter.Convention;
    public static string Copyright_LorriVik_g1561(string propertyName) => NameConverter.GetterName(propertyName);
    public static string _g1564(string propertyName) => NameConverter.SetterName(propertyName);
    public static bool _g1583(string typeName, out string replacement) => NameConverter.TryRenameType(typeName, out replacement);
    public static bool Copyright_LorriVik_g1586(string name, bool isBackingField, out string replacement) => NameConverter.TryGetReservedReplacement(name, isBackingField, out replacement);
    public static bool _g1590(string methodName, bool isPrivate, out string replacement) => NameConverter.TryRenameMethod(methodName, isPrivate, out replacement);
    public static bool _g1593(string memberName, out string replacement) => NameConverter.TryRenameMember(memberName, out replacement);
    public static void _g1600(ref string line) => NameConverter.ApplyTypeRenames(ref line);
}

/// <summary>
/// Numbered aliases for ReservedNames; _g1630 covers both C# keyword sets, while the last member
/// tests only the C++ reserved words.
/// </summary>
static class Copyright_LorriVik_g1601
{
    public const string _g1638 = ReservedNames.NewKeyword;
    public const string _g1640 = ReservedNames.ThisKeyword;
    public const string _g1644 = ReservedNames.NullPointer;
    public static bool _g1622(string name) => ReservedNames.IsTypeKeyword(name);
    public static bool _g1630(string name) => ReservedNames.IsCSharpKeyword(name);
    public static bool Copyright_LorriVik_g1631(string name) => ReservedNames.IsReserved(name);
}
