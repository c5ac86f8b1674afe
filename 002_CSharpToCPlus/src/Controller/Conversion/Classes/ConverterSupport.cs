global using SwitchBlockState = _g2610;
global using DeclarationType = _g2610;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// The kinds of block that ConverterData keeps on its block stack (_g2678).
public enum _g2610
{
    UnknownBlock,
    NamespaceBlock,
    ClassBlock,
    StructBlock,
    InterfaceBlock,
    EnumBlock,
    MethodBlock,
    ConstructorBlock,
    OperatorBlock,
    PropertyBlock,
    GetBlock,
    SetBlock,
    IfBlock,
    ElseIfBlock,
    ElseBlock,
    SwitchBlock,
    ForBlock,
    ForEachBlock,
    WhileBlock,
    DoWhileBlock,
    TryBlock,
    CatchBlock,
    FinallyBlock,
    UsingBlock,
    LockBlock,
    FixedBlock,
    CheckedBlock,
    UncheckedBlock
}

// The standard library headers that the converted code of one file needs (ConverterData.IncludeTracker).
public sealed class ConversionType
{
    public static readonly ConversionType UserCode = new ConversionType();

    /// <summary>
    /// Each entry maps a name prefix to the header that declares it. Many names share one header,
    /// and the set below keeps it once.
    /// </summary>
    private static readonly (string Name, string Header)[] StandardNames =
    {
        ("std::wstring", "string"), ("std::string", "string"), ("std::u16string", "string"), ("std::u32string", "string"),
        ("std::to_wstring", "string"), ("std::format", "format"), ("std::stoi", "string"), ("std::stol", "string"), ("std::stoll", "string"), ("std::stoul", "string"), ("std::stoull", "string"), ("std::stod", "string"), ("std::stof", "string"),
        ("std::vector", "vector"), ("std::unordered_map", "unordered_map"), ("std::map", "map"), ("std::unordered_set", "unordered_set"),
        ("std::set", "set"), ("std::list", "list"), ("std::deque", "deque"), ("std::stack", "stack"), ("std::queue", "queue"),
        ("std::shared_ptr", "memory"), ("std::make_shared", "memory"), ("std::unique_ptr", "memory"), ("std::make_unique", "memory"), ("std::enable_shared_from_this", "memory"),
        ("std::function", "functional"), ("std::bind", "functional"), ("std::optional", "optional"), ("std::nullopt", "optional"), ("std::any", "any"),
        ("std::mutex", "mutex"), ("std::scoped_lock", "mutex"), ("std::runtime_error", "stdexcept"), ("std::invalid_argument", "stdexcept"),
        ("std::out_of_range", "stdexcept"), ("std::overflow_error", "stdexcept"), ("std::exception", "exception"), ("std::type_info", "typeinfo"),
        ("std::complex", "complex"), ("std::polar", "complex"), ("std::tuple", "tuple"), ("std::make_tuple", "tuple"), ("std::tie", "tuple"),
        ("std::pair", "utility"), ("std::make_pair", "utility"), ("std::move", "utility"), ("std::swap", "utility"),
        ("std::wcout", "iostream"), ("std::cout", "iostream"), ("std::wcin", "iostream"), ("std::endl", "iostream"), ("std::getline", "string"),
        ("std::wstringstream", "sstream"), ("std::stringstream", "sstream"), ("std::wostringstream", "sstream"), ("std::sort", "algorithm"),
        ("std::find", "algorithm"), ("std::reverse", "algorithm"), ("std::min", "algorithm"), ("std::max", "algorithm"), ("std::numeric_limits", "limits"),
        ("std::numbers::", "numbers"), ("std::isnan", "cmath"), ("std::isinf", "cmath"), ("std::thread", "thread"), ("std::chrono", "chrono"),
        ("std::is_enum", "type_traits"), ("std::is_base_of", "type_traits"), ("std::derived_from", "concepts"), ("std::wstring_convert", "locale"), ("std::codecvt_utf8", "codecvt"),
        ("std::filesystem", "filesystem"), ("std::variant", "variant"), ("std::array", "array"), ("std::iterator", "iterator"), ("std::initializer_list", "initializer_list")
    };

    /// <summary>
    /// Ordinal sorted set: each header is written once and in a fixed order, whatever order the
    /// lines used them in.
    /// </summary>
    private readonly SortedSet<string> headers = new SortedSet<string>(StringComparer.Ordinal);

    public IReadOnlyCollection<string> Headers => headers;

    // <cmath>: Math functions and constants, NaN and infinity tests
    public void Copyright_LorriVik_g431()
    {
        headers.Add("cmath");
    }

    // <type_traits>: is_enum, static_assert(is_base_of) for generic constraints
    public void _g432()
    {
        headers.Add("type_traits");
    }

    // <memory>: shared pointers and enable_shared_from_this
    public void _g433()
    {
        headers.Add("memory");
    }

    // <concepts>: constraints written as concepts
    public void _g434()
    {
        headers.Add("concepts");
    }

    // Records the header of every standard library name that the converted line uses.
    public void Copyright_LorriVik_g436(string line)
    {
        // Cheap test first: a line without 'std::' can match no entry.
        if (line.IndexOf("std::", StringComparison.Ordinal) == -1)
        {
            return;
        }
        // Every entry is tested, so one line can add several headers.
        foreach (var (name, header) in StandardNames)
        {
            if (_g1963._g2002(line, name, 0, true) > -1)
            {
                headers.Add(header);
            }
        }
    }

    public void Register(string text) => Copyright_LorriVik_g436(text);

    public void AddIncludes(ref string includes)
    {
        foreach (var header in headers)
        {
            // Example: headers {"memory", "string"} append '#include <memory>\r\n#include
            // <string>\r\n' after whatever includes already holds.
            includes += "#include <" + header + ">\r\n";
        }
    }
}

// Deep copies of the collections that ConverterData and its parts clone.
internal static class _g852
{
    public static List<T> _g742<T>(List<T> list, Func<T, T> copyItem = null)
    {
        if (list == null)
        {
            return null;
        }
        // Without copyItem the copy is shallow, and the items are shared with the original.
        return copyItem == null ? new List<T>(list) : list.Select(copyItem).ToList();
    }

    public static List<T> _g742<T>(IReadOnlyList<T> list, Func<T, T> copyItem)
    {
        if (list == null)
        {
            return null;
        }
        return copyItem == null ? new List<T>(list) : list.Select(copyItem).ToList();
    }

    public static HashSet<T> _g742<T>(HashSet<T> set, Func<T, T> copyItem)
    {
        if (set == null)
        {
            return null;
        }
        // The copy keeps the original comparer, so lookups behave the same.
        return copyItem == null ? new HashSet<T>(set, set.Comparer) : new HashSet<T>(set.Select(copyItem), set.Comparer);
    }

    /// <summary>
    /// Example: pushing a, b, c enumerates c, b, a; reversed and pushed again, c is on top in the
    /// copy as well.
    /// </summary>
    public static Stack<T> _g742<T>(Stack<T> stack, Func<T, T> copyItem)
    {
        if (stack == null)
        {
            return null;
        }
        // a Stack enumerates from the top: reverse so that the copy keeps the same order
        return new Stack<T>(stack.Reverse().Select(item => copyItem == null ? item : copyItem(item)));
    }

    public static Dictionary<TKey, TValue> _g742<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        if (dictionary == null)
        {
            return null;
        }
        // Only the dictionary is new; keys and values are shared, and the comparer is kept.
        return new Dictionary<TKey, TValue>(dictionary, dictionary.Comparer);
    }
}

// The generic types that the current file declares, derives from or implements, and explicit interface member names.
internal static class _g834
{
    /// <summary>
    /// Static and never cleared in this class, so registrations from one file are still present for
    /// every later file.
    /// </summary>
    private static readonly Dictionary<string, List<string>> genericTypes = new Dictionary<string, List<string>>();
    private static readonly List<string> implementedTypes = new List<string>();

    // The full type names (with type arguments where the type is generic) registered for a type name.
    public static IReadOnlyList<string> _g842(string dataType, string genericType)
    {
        var fullNames = new List<string>();
        if (genericTypes.TryGetValue(dataType, out var genericTexts))
        {
            foreach (var genericText in genericTexts)
            {
                // A registration with generic text uses it, and one with '' takes genericType.
                // Example: 'List' registered with '<T>' and '' gives 'List<T>' and 'List' +
                // genericType.
                fullNames.Add(dataType + (genericText.Length > 0 ? genericText : genericType));
            }
        }
        return fullNames;
    }

    // Removes the 'global::' qualifier, which C++ does not know.
    public static void _g843(ref string line)
    {
        if (line.IndexOf("global::", StringComparison.Ordinal) > -1)
        {
            line = _g1963._g1998(line, "global::", "", true, false);
        }
    }

    public static void _g847(string typeName, string genericText)
    {
        // An empty name is ignored. A null text is stored as '', so each text is held once per
        // type.
        if (typeName.Length == 0)
        {
            return;
        }
        if (!genericTypes.TryGetValue(typeName, out var genericTexts))
        {
            genericTypes[typeName] = genericTexts = new List<string>();
        }
        genericText = genericText ?? "";
        if (!genericTexts.Contains(genericText))
        {
            genericTexts.Add(genericText);
        }
    }

    public static void _g849(List<string> types)
    {
        foreach (var type in types)
        {
            var typeName = type.Trim();
            var openAngle = typeName.IndexOf('<');
            // The key is the name before '<' and the generic text runs from '<' on: 'IComparer<T>'
            // gives 'IComparer' and '<T>'. The full trimmed text goes to implementedTypes once.
            _g847(openAngle > -1 ? typeName.Substring(0, openAngle).TrimEnd() : typeName, openAngle > -1 ? typeName.Substring(openAngle) : "");
            if (!implementedTypes.Contains(typeName))
            {
                implementedTypes.Add(typeName);
            }
        }
    }

    // An explicit interface member implementation ('IDisposable.Dispose') becomes a plain member ('Dispose'): C++ has no explicit implementations.
    public static void _g850(ref string line, ref string methodName, int nameIndex, bool isInstanceMember)
    {
        var dotIndex = methodName.LastIndexOf('.');
        // Only an instance member with a dotted name and a name index inside the line is
        // rewritten.
        if (dotIndex == -1 || !isInstanceMember || nameIndex < 0 || nameIndex >= line.Length)
        {
            return;
        }
        // The qualifier keeps its final dot. 'IDisposable.Dispose' removes 'IDisposable.' from the
        // line, searched from nameIndex on, and leaves 'Dispose'.
        var qualifier = methodName.Substring(0, dotIndex + 1);
        var qualifierIndex = line.IndexOf(qualifier, nameIndex, StringComparison.Ordinal);
        if (qualifierIndex > -1)
        {
            line = line.Remove(qualifierIndex, qualifier.Length);
        }
        // methodName is shortened even when the qualifier is not found in the line.
        methodName = methodName.Substring(dotIndex + 1);
    }
}

// Pending text that is written once the current member ends (at the member's depth).
internal static class Copyright_LorriVik_g851
{
    /// <summary>
    /// Static, so text added while one converter runs is written by whichever converter flushes
    /// next.
    /// </summary>
    private static readonly List<string> pendingLines = new List<string>();
    private static int lineStart;

    public static void Add(string text)
    {
        pendingLines.Add(text);
    }

    // a type starts or ends: nothing pending belongs to the next type
    public static void _g102()
    {
        pendingLines.Clear();
        lineStart = 0;
    }

    // a new line starts: remember where its pending text begins
    public static void _g103()
    {
        lineStart = pendingLines.Count;
    }

    public static void _g209(StringBuilder output, int depth)
    {
        if (output == null || pendingLines.Count == 0)
        {
            return;
        }
        // With no output or nothing pending, the text is kept for a later call. Otherwise each
        // line is written at depth indents and the list is emptied, so nothing is written twice.
        var indent = string.Concat(Enumerable.Repeat(Formatting.Indentation, depth));
        foreach (var pendingLine in pendingLines)
        {
            output.Append("\r\n" + indent + pendingLine);
        }
        pendingLines.Clear();
        lineStart = 0;
    }
}

// Exceptions: the C++ standard exceptions and their headers.
internal static class Copyright_LorriVik_g386
{
    private static readonly Dictionary<string, string> StandardExceptionHeaders = new Dictionary<string, string>
    {
        { "std::runtime_error", "stdexcept" }, { "std::invalid_argument", "stdexcept" }, { "std::out_of_range", "stdexcept" },
        { "std::overflow_error", "stdexcept" }, { "std::logic_error", "stdexcept" }, { "std::domain_error", "stdexcept" },
        { "std::length_error", "stdexcept" }, { "std::range_error", "stdexcept" }, { "std::underflow_error", "stdexcept" },
        { "std::exception", "exception" }, { "std::bad_alloc", "new" }, { "std::bad_cast", "typeinfo" }
    };

    // std exceptions take a narrow (std::string) message
    public static bool _g389(string typeName)
    {
        // std::exception is in the table but excluded here, because it has no message constructor.
        return StandardExceptionHeaders.ContainsKey(typeName) && typeName != "std::exception";
    }

    // records the header that the exception type needs
    public static void _g392(ref string line, string typeName, ConversionType includes, string arguments)
    {
        if (StandardExceptionHeaders.TryGetValue(typeName, out var header))
        {
            includes.Copyright_LorriVik_g436(typeName);
            // Only with arguments: a bare 'std::exception(' stays as it is.
            if (typeName == "std::exception" && arguments.Length > 0)
            {
                // std::exception has no message constructor
                line = _g1963._g1998(line, "std::exception(", "std::runtime_error(", false, false);
                includes.Copyright_LorriVik_g436("std::runtime_error");
            }
        }
        else
        {
            // For a type outside the table, the whole line is scanned for standard names instead.
            includes.Copyright_LorriVik_g436(line);
        }
    }

    // 'new SomeException(...)': the C++ standard exception, created by value
    public static void _g394(ref string line, string typeName, int newIndex, ref int parenIndex)
    {
        // Nothing changes for a type outside the table, or without a 'new' or '(' position.
        if (!StandardExceptionHeaders.ContainsKey(typeName) || newIndex < 0 || parenIndex < 0)
        {
            return;
        }
        // The text from after 'new ' up to '(' becomes typeName, and parenIndex follows it.
        // Example: typeName 'std::runtime_error' puts parenIndex at typeStart + 18.
        var typeStart = newIndex + "new ".Length;
        if (typeStart < parenIndex)
        {
            line = _g815._g820(line, typeStart, parenIndex - typeStart, typeName);
            parenIndex = typeStart + typeName.Length;
        }
    }
}

// Anonymous types: the generated class names and the variables that hold them.
internal static class _g205
{
    private static int anonymousTypeCount;
    private static readonly HashSet<string> anonymousTypeVariables = new HashSet<string>();

    public static IReadOnlyCollection<string> AnonymousTypeVariables => anonymousTypeVariables;

    public static void _g210(string variableName)
    {
        anonymousTypeVariables.Add(variableName);
    }

    public static string Copyright_LorriVik_g211
    {
        get
        {
            // Each read increments the count, so every read gives a new name: AnonymousType1,
            // AnonymousType2, and so on.
            anonymousTypeCount++;
            return "AnonymousType" + anonymousTypeCount.ToString();
        }
    }
}

// Type aliases of the current class ('using' aliases inside a type): replaced by the aliased type.
internal static class _g573
{
    public static void _g574(ref string line, string aliases)
    {
        // aliases is a ';'-separated list of 'name=target' pairs. A pair without '=' after its
        // first character, or with an empty side, is skipped.
        foreach (var alias in aliases.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var equalsIndex = alias.IndexOf('=');
            if (equalsIndex > 0)
            {
                var name = alias.Substring(0, equalsIndex).Trim();
                var target = alias.Substring(equalsIndex + 1).Trim();
                if (name.Length > 0 && target.Length > 0)
                {
                    line = _g1963._g1998(line, name, target, false, true);
                }
            }
        }
    }
}

// The program entry point: 'Main' is written as a member; the C++ 'main' that calls it is added once per project.
internal static class _g747
{
    public static bool HasEntryPoint { get; private set; }
    public static bool EntryPointHasArguments { get; private set; }

    public static void _g752(bool hasArguments)
    {
        // The arguments flag of the latest call is kept.
        HasEntryPoint = true;
        EntryPointHasArguments = hasArguments;
    }
}

// The statics ConverterData keeps for the current line (ConversionSettings is ConversionSettings).
public static partial class ConversionSettings
{
    // the current line as the conversion left it
    public static string _g468 { get => FirstTextOption; set => FirstTextOption = value; }

    // the line as it came in
    public static string _g469 { get => SecondTextOption; set => SecondTextOption = value; }

    // converting a snippet rather than a project file
    public static bool _g475;
}
