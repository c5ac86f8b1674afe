/*
 * Supplies the helpers that header file generation reads: output mode flags, module partition and
 * stub lookups, include routing, and tests for types that need no include. PartitionHandler,
 * ExistenceChecker and SpecialCases each keep one shared Instance, so their state lasts across
 * files until it is cleared; ExistenceChecker must be cleared and refilled for each file, because
 * Exists reads whatever was last added. Type names are normalized from "::" to "." before lookups,
 * so C++ and C# spellings of a name match the same entry. FileDispositionHandler.AddHeaderIncludes
 * decides which of three caller-owned collections receives a header. The remaining classes map C#
 * type names to C++ names and file names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSharpToCPlus
{
    // The output mode flags that HeaderFileGenerator reads.
    internal static class AstAnalyzer
    {
        // C++20 modules: 'import' instead of '#include', no method definitions in separate files
        public static bool IgnoringAllMethods => OutputSettings.GenerateModules;

        public static bool GeneratingSnippet => ConversionSettings._g475;
    }

    // The module partitions of the project: the current one, and the types written as stubs or partitions.
    internal sealed class PartitionHandler
    {
        private readonly HashSet<string> stubs = new HashSet<string>();
        private readonly HashSet<string> partitions = new HashSet<string>();

        public static PartitionHandler Instance { get; } = new PartitionHandler();

        public string PartitionName { get; set; } = "";

        /// <summary>
        /// Replacing "::" with "." lets "A::B" and "A.B" find the same entry.
        /// </summary>
        public bool ContainsStub(string name) => stubs.Contains(name.Replace("::", "."));

        public bool ContainsPartition(string name) => partitions.Contains(name.Replace("::", "."));
    }

    // One file of the conversion pipeline and the includes it gives to the others.
    internal sealed class FileDispositionHandler
    {
        public string HeaderFile { get; }
        public string Namespace { get; }

        public FileDispositionHandler(string headerFile, string nameSpace)
        {
            HeaderFile = headerFile;
            Namespace = nameSpace;
        }

        public string HeaderIncludesAsStub => "#include \"" + HeaderFile + "\"";

        public void AddHeaderIncludes(string path, string partitionName, bool copyingAllFiles, bool circularReference, List<string> namespaces, bool segmentFile, HashSet<string> localIncludes, HashSet<string> sourceIncludes, Dictionary<string, FileDispositionHandler> stubInformation)
        {
            // A file never includes its own header or the header of the partition being written.
            if (HeaderFile == path || (partitionName.Length > 0 && HeaderFile == partitionName))
            {
                return;
            }

            // The namespace filter applies only when not copying all files, and a null list means
            // no filter.
            if (!copyingAllFiles && namespaces != null && !namespaces.Contains(Namespace))
            {
                return;
            }

            // The branch order sets precedence: a segment file records this handler by namespace,
            // where TryAdd keeps the first handler per namespace; otherwise a circular reference
            // sends the include to the source-side set, so the headers do not include each other;
            // only the plain case reaches the header-side set.
            if (segmentFile)
            {
                stubInformation.TryAdd(Namespace, this);
            }
            else if (circularReference)
            {
                sourceIncludes.Add(HeaderFile);
            }
            else
            {
                localIncludes.Add(HeaderFile);
            }
        }
    }

    // The types that the current file declares itself (filled by SymbolCollector): they need no include.
    internal sealed class ExistenceChecker
    {
        private readonly HashSet<string> declaredTypes = new HashSet<string>();

        public static ExistenceChecker Instance { get; } = new ExistenceChecker();

        public void Clear() => declaredTypes.Clear();

        public void Add(string fullName) => declaredTypes.Add(fullName);

        public bool Exists(string name, int lineNumber)
        {
            string dottedName = name.Replace("::", ".");
            // Matches an exact name, or a declared name ending in "." plus it: with
            // "App.Models.User" declared, "Models::User" and "User" match, but "ser" does not,
            // because the suffix must start at a dot.
            return declaredTypes.Contains(dottedName) || declaredTypes.Any(declared => declared.EndsWith("." + dottedName, StringComparison.Ordinal));
        }
    }

    // Type names that never need an include of their own.
    internal sealed class SpecialCases
    {
        private static readonly HashSet<string> IgnoredTypes = new HashSet<string> { "var", "dynamic", "object", "void", "auto", "T", "TKey", "TValue", "TResult" };

        public static SpecialCases Instance { get; } = new SpecialCases();

        public bool IgnoresType(string name, int lineNumber)
        {
            // "T" is ignored but "TItem" is not, since only the listed names and the two prefix
            // rules count.
            return IgnoredTypes.Contains(name) || name.StartsWith("Microsoft.", StringComparison.Ordinal) || NativeTypeNames.Exists(name);
        }
    }

    // File names that would clash with the C++ standard headers.
    internal static class RestrictedClassNames
    {
        private static readonly HashSet<string> Names = new HashSet<string> { "algorithm", "any", "array", "chrono", "cmath", "complex", "concepts", "deque", "exception", "functional", "iostream", "list", "map", "memory", "mutex", "numbers", "optional", "queue", "set", "sstream", "stack", "stdexcept", "string", "thread", "tuple", "type_traits", "typeinfo", "unordered_map", "unordered_set", "utility", "variant", "vector" };

        /// <summary>
        /// Comparison is exact and case-sensitive, so "list" matches and "List" does not.
        /// </summary>
        public static bool Exists(string fileName) => Names.Contains(fileName);
    }

    // The C++ built-in and standard library type names.
    internal static class NativeTypeNames
    {
        private static readonly HashSet<string> Names = new HashSet<string> { "bool", "char", "wchar_t", "char16_t", "char32_t", "short", "int", "long", "float", "double", "void", "auto", "signed char", "unsigned char", "unsigned short", "unsigned int", "unsigned long", "long long", "unsigned long long", "long double", "std::string", "std::wstring", "std::u16string", "std::u32string", "std::any", "std::nullptr_t", "size_t" };

        /// <summary>
        /// Any "std::" name counts as native, along with the one other prefix, besides the exact
        /// names listed.
        /// </summary>
        public static bool Exists(string name) => Names.Contains(name) || name.StartsWith("std::", StringComparison.Ordinal) || name.StartsWith("TangibleCoreTemp", StringComparison.Ordinal);
    }

    internal static class FileNameGenerator
    {
        // the header file of a type: its name without namespace and type arguments
        public static string HeaderFileName(string name)
        {
            // Trace: "System::Collections::Generic::List<int>" becomes dotted, is cut at '<' to
            // "System.Collections.Generic.List", and the part after the last dot gives "List"; the
            // cut comes before the dot search so dots inside type arguments are ignored.
            string fileName = name.Replace("::", ".");
            int openAngle = fileName.IndexOf('<');
            if (openAngle > -1)
            {
                fileName = fileName.Substring(0, openAngle);
            }
            int lastDot = fileName.LastIndexOf('.');
            return (lastDot > -1 ? fileName.Substring(lastDot + 1) : fileName).Trim();
        }
    }

    internal static class DeclarationHandler
    {
        public static string ForwardClassDeclarations => IncludeManager.ForwardDeclarations;
    }

    // HeaderFileGenerator's and RectangularVectorsFileGenerator's names for the conversion's type helpers.
    internal static class Converter
    {
        public static List<FileDispositionHandler> FileDispositionForPipeline { get; } = new List<FileDispositionHandler>();

        public static string GetClassDeclaration(string namespaceName, string typeName, string templatePrefix, bool includeNamespace) => _g954._g1047(namespaceName, typeName, templatePrefix, includeNamespace);

        // the C++ name of a C# type name
        public static void HandleTypeName(ref string typeName)
        {
            string cppName = TypeConversion.GetPrimitiveTypeEquivalent(typeName);
            // An empty result means there is no primitive equivalent, and the name is left
            // unchanged.
            if (cppName.Length > 0)
            {
                typeName = CoreTypeNames.Replace(cppName);
            }
        }
    }

    // String helpers of the file generators.
    internal static class HelperMethods
    {
        /// <summary>
        /// Zero or a negative count returns "" without calling Enumerable.Repeat, which throws on a
        /// negative count.
        /// </summary>
        public static string GetStringOfCharacters(int count, string text) => count > 0 ? string.Concat(Enumerable.Repeat(text, count)) : "";

        // the number of path separators in a relative path (the folders to go up from it)
        public static int SubtractPrepend(string path, char separator) => path.Count(character => character == separator);

        public static string Capitalize(string text) => text.Length > 0 ? char.ToUpperInvariant(text[0]) + text.Substring(1) : text;

        public static bool StringStartsWith(string text, int startIndex, string value, bool ignoreCase, bool ignoreLeadingWhitespace)
        {
            if (ignoreLeadingWhitespace)
            {
                while (startIndex < text.Length && char.IsWhiteSpace(text[startIndex]))
                {
                    startIndex++;
                }
            }
            // The length check comes before the comparison so that a value running past the end
            // returns false; StringStartsWith("  abc", 0, "ab", false, true) skips the two spaces
            // and is true.
            return startIndex + value.Length <= text.Length && string.Compare(text, startIndex, value, 0, value.Length, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0;
        }

        public static List<string> DivideStringIgnoringCertain(string text, char separator, bool keepEmpty) => _g1963._g1999(text, separator, keepEmpty);
    }
}
