using System.Collections.Generic;

// The words that cannot be identifiers in the target language, and the escaping of C# identifiers that are such words.
internal static class KeywordConverter
{
    // C++ reserved words that C# lacks (CSharpToCPlusHelpers reads the escaped forms back, e.g. @not, @and)
    internal static readonly IReadOnlyList<string> ReservedWords = new List<string>()
    {
        "alignas", "alignof", "and", "and_eq", "asm", "auto", "bitand", "bitor", "char8_t", "char16_t", "char32_t", "co_await", "co_return", "co_yield",
        "compl", "concept", "consteval", "constexpr", "constinit", "const_cast", "decltype", "delete", "dynamic_cast", "export", "final", "friend",
        "import", "inline", "module", "mutable", "noexcept", "not", "not_eq", "nullptr", "or", "or_eq", "reinterpret_cast", "register", "requires",
        "signed", "static_assert", "static_cast", "template", "thread_local", "typedef", "typeid", "typename", "union", "unsigned", "wchar_t", "xor", "xor_eq"
    };

    // reserved only in some positions, so not escaped
    internal static readonly HashSet<string> ContextualReservedWords = ["final", "import", "module"];

    // Visual Basic reserved words that C# lacks
    internal static readonly IReadOnlyList<string> VisualBasicReservedWords = new List<string>()
    {
        "AddHandler", "AddressOf", "Alias", "AndAlso", "ByRef", "ByVal", "Call", "CBool", "CByte", "CChar", "CDate", "CDbl", "CInt", "CLng", "CObj", "CShort",
        "CSng", "CStr", "CType", "Date", "Dim", "Each", "End", "Erase", "Error", "Friend", "Function", "Handles", "Inherits", "Let", "Like", "Loop", "Me",
        "Module", "MustInherit", "MustOverride", "MyBase", "MyClass", "Next", "Not", "Nothing", "NotInheritable", "NotOverridable", "Of", "On", "Option",
        "Optional", "OrElse", "Overloads", "Overridable", "Overrides", "ParamArray", "Preserve", "Property", "RaiseEvent", "ReDim", "RemoveHandler",
        "Resume", "Select", "Shadows", "Shared", "Single", "Step", "Stop", "Sub", "Then", "To", "Until", "Variant", "Wend", "When", "With", "WithEvents", "WriteOnly"
    };

    internal const string NullLiteral = "null";
    internal const string ArrayPrefix = "new";

    // prefix an @ to the identifiers that are reserved words (not to ones already escaped)
    internal static void EscapeKeywords(ref string line)
    {
        foreach (string word in ReservedWords)
        {
            if (ContextualReservedWords.Contains(word))
                continue;

            int wordIndex = -1;
            while ((wordIndex = CodeText.IndexOfWord(line, word, wordIndex + 1, true)) > -1)
            {
                if (wordIndex > 0 && line[wordIndex - 1] == '@')
                    continue;

                line = line.Insert(wordIndex, "@");
                wordIndex++;
            }
        }
    }
}
