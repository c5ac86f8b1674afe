/*
 * Answers questions about C# built-in types and expressions for the conversion. Three lookup
 * tables, filled once by the static constructor, map keyword names, bare and "System."-qualified
 * .NET names, and several C++ spellings to a PrimitiveKind. Rank and signedness tables then drive
 * the widening and implicit-conversion checks. Type inference for an expression proceeds in order:
 * it strips enclosing parentheses, then tries literals, 'new' expressions, casts and indexing.
 * After that it looks up variables in MemberRegistry and finally falls back to _g2569._g2570. Name
 * matching compares dot-bounded suffixes and, for an empty name, the current namespace from
 * ScopeStack.
 */
global using NameMatcher = CSharpToCPlusLogic._g2357;

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CSharpToCPlusLogic
{
    // The C# built-in types, as the type queries tell them apart.
    internal enum PrimitiveKind
    {
        None,
        Boolean,
        Byte,
        SByte,
        Char,
        Short,
        UnsignedShort,
        Int,
        UnsignedInt,
        Long,
        UnsignedLong,
        Float,
        Double,
        Decimal,
        String,
        Object,
        Date,
        IntPtr,
        UIntPtr
    }

    // Queries on type names and expressions: built-in kinds, numeric conversions, name matching.
    internal static class _g2357
    {
        /// <summary>
        /// Several names share one kind here, and lookups are exact and case-sensitive, so "INT"
        /// finds nothing.
        /// </summary>
        private static readonly Dictionary<string, PrimitiveKind> kindsByName = new Dictionary<string, PrimitiveKind>();
        /// <summary>
        /// Reverse table from kind to the first name given to Add, so Date gives "DateTime" rather
        /// than a keyword.
        /// </summary>
        private static readonly Dictionary<PrimitiveKind, string> keywords = new Dictionary<PrimitiveKind, string>();
        /// <summary>
        /// Keyed only by keyword and bare name, so the qualified "System.Int32" is not a key and
        /// _g2413 returns "" for it.
        /// </summary>
        private static readonly Dictionary<string, string> systemNames = new Dictionary<string, string>();

        /// <summary>
        /// Every table write uses the indexer, so a repeated key such as "DateTime" (passed as both
        /// keyword and .NET name) overwrites instead of throwing.
        /// </summary>
        static _g2357()
        {
            Add(PrimitiveKind.Boolean, "bool", "Boolean");
            Add(PrimitiveKind.Byte, "byte", "Byte");
            Add(PrimitiveKind.SByte, "sbyte", "SByte");
            Add(PrimitiveKind.Char, "char", "Char");
            Add(PrimitiveKind.Short, "short", "Int16");
            Add(PrimitiveKind.UnsignedShort, "ushort", "UInt16");
            Add(PrimitiveKind.Int, "int", "Int32");
            Add(PrimitiveKind.UnsignedInt, "uint", "UInt32");
            Add(PrimitiveKind.Long, "long", "Int64");
            Add(PrimitiveKind.UnsignedLong, "ulong", "UInt64");
            Add(PrimitiveKind.Float, "float", "Single");
            Add(PrimitiveKind.Double, "double", "Double");
            Add(PrimitiveKind.Decimal, "decimal", "Decimal");
            Add(PrimitiveKind.String, "string", "String");
            Add(PrimitiveKind.Object, "object", "Object");
            Add(PrimitiveKind.Date, "DateTime", "DateTime");
            Add(PrimitiveKind.IntPtr, "nint", "IntPtr");
            Add(PrimitiveKind.UIntPtr, "nuint", "UIntPtr");
            // the C++ spellings the conversion writes
            kindsByName["std.wstring"] = PrimitiveKind.String; // _g2420 reads "::" as "."
            kindsByName["wchar_t"] = PrimitiveKind.Char;
            kindsByName["TangibleCoreTempUnsignedChar"] = PrimitiveKind.Byte;
            kindsByName["TangibleCoreTempSignedChar"] = PrimitiveKind.SByte;
            kindsByName["TangibleCoreTempUnsignedShort"] = PrimitiveKind.UnsignedShort;
            kindsByName["TangibleCoreTempUnsignedInt"] = PrimitiveKind.UnsignedInt;
            kindsByName["TangibleCoreTempLong"] = PrimitiveKind.Long;
            kindsByName["TangibleCoreTempUnsignedLong"] = PrimitiveKind.UnsignedLong;
        }

        /// <summary>
        /// Adds six entries per kind; for Int, "int", "Int32" and "System.Int32" map to Int,
        /// keywords[Int] is "int", and both "int" and "Int32" give "System.Int32".
        /// </summary>
        private static void Add(PrimitiveKind kind, string keyword, string systemName)
        {
            keywords[kind] = keyword;
            kindsByName[keyword] = kind;
            kindsByName[systemName] = kind;
            kindsByName["System." + systemName] = kind;
            systemNames[keyword] = "System." + systemName;
            systemNames[systemName] = "System." + systemName;
        }

        // The kind of a type name ("int", "Int32", "System.Int32", ...).
        public static PrimitiveKind _g2420(string typeName)
        {
            // A null name yields None instead of throwing.
            if (typeName == null)
                return PrimitiveKind.None;
            // With "::" turned into ".", "System::Int32" finds the same entry as "System.Int32".
            typeName = typeName.Trim().Replace("::", ".");
            // Example: "global::System.Int32" becomes "global.System.Int32", then "System.Int32",
            // which gives Int.
            if (typeName.StartsWith("global.", StringComparison.Ordinal))
                typeName = typeName.Substring("global.".Length);
            // Names with generic or array parts, such as "int[]" or "List<int>", are not keys and
            // give None.
            return kindsByName.TryGetValue(typeName, out PrimitiveKind kind) ? kind : PrimitiveKind.None;
        }

        // The C# keyword of a kind.
        public static string _g2424(PrimitiveKind kind) => keywords.TryGetValue(kind, out string keyword) ? keyword : "";

        // The .NET name of a built-in type ("int" gives "System.Int32"), or "".
        public static string _g2413(string typeName) => systemNames.TryGetValue(typeName.Trim(), out string systemName) ? systemName : "";

        // Is this one of the built-in type names?
        public static bool _g2418(string typeName) => _g2420(typeName) != PrimitiveKind.None;

        /// <summary>
        /// Char is left out, so char counts as neither integral nor numeric here.
        /// </summary>
        public static bool _g2411(PrimitiveKind kind) => kind is PrimitiveKind.Byte or PrimitiveKind.SByte or PrimitiveKind.Short or PrimitiveKind.UnsignedShort
            or PrimitiveKind.Int or PrimitiveKind.UnsignedInt or PrimitiveKind.Long or PrimitiveKind.UnsignedLong;

        public static bool _g2415(PrimitiveKind kind) => _g2411(kind) || kind is PrimitiveKind.Float or PrimitiveKind.Double or PrimitiveKind.Decimal;

        /// <summary>
        /// Signed and unsigned kinds of one width share a rank, and Char ranks with Short.
        /// Non-numeric kinds rank 0, so _g2408(Int, String) keeps Int, and _g2408(Int, UnsignedInt)
        /// also keeps the first argument.
        /// </summary>
        private static int Rank(PrimitiveKind kind) => kind switch
        {
            PrimitiveKind.SByte or PrimitiveKind.Byte => 1,
            PrimitiveKind.Short or PrimitiveKind.UnsignedShort or PrimitiveKind.Char => 2,
            PrimitiveKind.Int or PrimitiveKind.UnsignedInt => 3,
            PrimitiveKind.Long or PrimitiveKind.UnsignedLong => 4,
            PrimitiveKind.Float => 5,
            PrimitiveKind.Double => 6,
            PrimitiveKind.Decimal => 7,
            _ => 0
        };

        /// <summary>
        /// Char is not in this set; the conversion check handles Char on its own before any
        /// signedness test.
        /// </summary>
        private static bool IsUnsigned(PrimitiveKind kind) => kind is PrimitiveKind.Byte or PrimitiveKind.UnsignedShort or PrimitiveKind.UnsignedInt or PrimitiveKind.UnsignedLong;

        // The wider of two numeric kinds.
        public static PrimitiveKind _g2408(PrimitiveKind first, PrimitiveKind second) => Rank(second) > Rank(first) ? second : first;

        // Does C# convert a value of the source kind to the target kind implicitly?
        public static bool Copyright_LorriVik_g2451(PrimitiveKind source, PrimitiveKind target)
        {
            // Identical kinds convert even when they are not numeric, so String to String is true.
            if (source == target)
                return true;
            // Char widens to UnsignedShort and anything wider, but not to Short, Byte or SByte.
            if (source == PrimitiveKind.Char)
                return target is PrimitiveKind.UnsignedShort or PrimitiveKind.Int or PrimitiveKind.UnsignedInt or PrimitiveKind.Long
                    or PrimitiveKind.UnsignedLong or PrimitiveKind.Float or PrimitiveKind.Double or PrimitiveKind.Decimal;
            // Past this point both kinds must be numeric; Boolean, String, Object, Date and a Char
            // target all give false.
            if (!_g2415(source) || !_g2415(target))
                return false;
            // Example: Long to Float is true, Double to Float is false, and Decimal to Double is
            // false.
            if (target is PrimitiveKind.Float or PrimitiveKind.Double)
                return source != PrimitiveKind.Decimal && (source != PrimitiveKind.Double || target == PrimitiveKind.Double);
            // Only integral sources reach Decimal; Float or Double to Decimal is false.
            if (target == PrimitiveKind.Decimal)
                return _g2411(source);
            // The target is integral here, so the source must be integral with a strictly higher
            // target rank; Int to UnsignedInt shares rank 3 and gives false.
            if (!_g2411(source) || Rank(target) <= Rank(source))
                return false;
            // a signed value does not fit an unsigned type; an unsigned one fits a wider signed one
            return !(IsUnsigned(target) && !IsUnsigned(source));
        }

        public static bool Copyright_LorriVik_g2411(PrimitiveKind kind) => _g2411(kind);

        // Is the type a nullable value type ("int?", "Nullable<int>")?
        public static bool Copyright_LorriVik_g2466(string typeName)
        {
            // The test is textual only: "int?" and "Nullable<int>" pass, while "int?[]" ends with
            // ']' and fails.
            typeName = typeName.Trim().Replace("::", ".");
            return typeName.EndsWith('?') || typeName == "Nullable" || typeName == "System.Nullable"
                || typeName.StartsWith("Nullable<", StringComparison.Ordinal) || typeName.StartsWith("System.Nullable<", StringComparison.Ordinal);
        }

        public static bool ElvaLin_g2466(string typeName) => Copyright_LorriVik_g2466(typeName);

        // Does a (perhaps shorter or partly qualified) name denote the same type as a fuller name?
        public static bool _g2460(string name, string fullName)
        {
            // Both sides are normalised, so C++-style and C#-style qualifiers compare equal.
            name = name.Replace("::", ".");
            fullName = fullName.Replace("::", ".");
            if (name == fullName)
                return true;
            // Example: in namespace "A.B.C", the full name "A.B" matches because "A.B.C." starts
            // with "A.B.". The appended dots stop "A.BX" from matching.
            if (name.Length == 0) // no qualifier: the namespace that the use stands in (or one enclosing it)
                return (ScopeStack.Instance._g1913() + ".").StartsWith(fullName + ".", StringComparison.Ordinal);
            // A shorter name must be a dot-bounded tail: "Generic.List" matches
            // "System.Collections.Generic.List", but "List" does not match "MyList".
            if (name.Length < fullName.Length)
                return fullName.EndsWith("." + name, StringComparison.Ordinal);
            // The full name must be a dot-bounded tail of the longer name; two different names of
            // equal length give false.
            return name.EndsWith("." + fullName, StringComparison.Ordinal);
        }

        public static bool NamesMatch(string name, string fullName) => _g2460(name, fullName);

        // The candidate whose full name matches the name and whose generic parameter count is the count.
        public static T ElvaLin_g2456<T>(string name, int genericCount, IReadOnlyList<T> candidates) where T : _g2348
        {
            // With no candidate list there is nothing to match, and the result is the default of
            // T.
            if (candidates == null)
                return default;
            T found = default;
            foreach (T candidate in candidates.ToArray())
            {
                // A generic count of -1 turns the arity filter off; any other value must equal the
                // candidate's _g285.
                if (genericCount > -1 && candidate._g285 != genericCount)
                    continue;
                // An exact full-name match returns at once, even after a looser match. With
                // candidates "X.List" and "List", the name "List" first stores "X.List", then
                // returns "List".
                if (candidate.Copyright_LorriVik_g286 == name)
                    return candidate;
                if (found == null && _g2460(name, candidate.Copyright_LorriVik_g286))
                    found = candidate;
            }
            return found;
        }

        public static T FindMatch<T>(string name, int genericCount, IReadOnlyList<T> candidates) where T : _g2348 => ElvaLin_g2456(name, genericCount, candidates);

        // Is the name found at index inside a string or char literal or a comment, or only the last part of a qualified name?
        public static bool _g2474(string text, int index, string name, bool allowQualified)
        {
            // Scans from the line start up to index, tracking literal state. Verbatim strings
            // treat backslash as an ordinary character and "" as an escaped quote.
            bool inString = false, inChar = false, verbatim = false;
            for (int i = 0; i < index && i < text.Length; i++)
            {
                char c = text[i];
                if (inString)
                {
                    // In a regular string, a backslash skips the next character, so \" does not
                    // close the string.
                    if (c == '\\' && !verbatim)
                        i++;
                    else if (c == '"')
                    {
                        // In a verbatim string a doubled quote stays inside the literal; a single
                        // quote ends it.
                        if (verbatim && i + 1 < text.Length && text[i + 1] == '"')
                            i++;
                        else
                            inString = false;
                    }
                }
                else if (inChar)
                {
                    // Escapes inside a char literal are skipped the same way, so '\'' stays open
                    // until its real closing quote.
                    if (c == '\\')
                        i++;
                    else if (c == '\'')
                        inChar = false;
                }
                else if (c == '"')
                {
                    inString = true;
                    // Both $@" and @$" prefixes mark a string as verbatim.
                    verbatim = i > 0 && (text[i - 1] == '@' || (text[i - 1] == '$' && i > 1 && text[i - 2] == '@'));
                }
                else if (c == '\'')
                    inChar = true;
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                    return true;
            }
            // Being inside an unclosed literal at index also counts as excluded.
            if (inString || inChar)
                return true;
            // Unless qualified names are allowed, a name directly after '.' or '::' is a member
            // part; in "a.Foo" with index 2 the result is true.
            if (!allowQualified && index > 0 && (text[index - 1] == '.' || (index > 1 && text[index - 1] == ':' && text[index - 2] == ':')))
                return true;
            return false;
        }

        // The range of the nullable expression being converted must lie within the line.
        public static void _g2465(string line, int start, int end) =>
            Debug.Assert(start >= 0 && start <= end && end <= line.Length, "bad nullable expression range");

        // The C++ name of a type used as a scope: built-in types map to their C++ names, qualified names use '::'.
        public static string _g2455(string typeName, int genericCount)
        {
            // When the primitive conversion changes the text, that text is returned as it stands.
            string converted = TypeConversion.GetPrimitiveTypeEquivalent(typeName);
            if (converted != typeName)
                return converted;
            // An unresolved name falls back to the text given. Dots become '::', so
            // "System.Collections.Generic.List" turns into "System::Collections::Generic::List".
            string fullName = _g2569._g2570.ResolveTypeName(typeName, genericCount);
            return (fullName.Length > 0 ? fullName : typeName).Replace(".", "::");
        }

        // The type of an expression: literals, 'new' expressions, casts, variables, and library members.
        public static bool _g133(string expression, out string typeName, out string genericPart, out string arraySuffix, bool convertedNames, bool searchElements)
        {
            // Out values start empty, so every false return leaves all three as "".
            typeName = "";
            genericPart = "";
            arraySuffix = "";
            string text = expression.Trim();
            // Strips parentheses only when the match of the first '(' is the last character.
            // "((x))" becomes "x", while "(a)+(b)" is left whole.
            while (text.Length > 1 && text[0] == '(' && _g304._g309(text, 0) == text.Length - 1)
                text = text.Substring(1, text.Length - 2).Trim();
            // null and nullptr carry no type of their own.
            if (text.Length == 0 || text == "null" || text == "nullptr")
                return false;

            // Literals are tried first: "42" gives "int", and "3.5f" gives "float".
            PrimitiveKind literalKind = LiteralKind(text);
            if (literalKind != PrimitiveKind.None)
            {
                typeName = _g2424(literalKind);
                return true;
            }

            // Example: "new List<int>()" cuts at '(' to "List<int>", which _g2163 splits. An
            // anonymous "new { ... }" leaves nothing and gives false.
            if (text.StartsWith("new ", StringComparison.Ordinal))
            {
                string created = text.Substring(4).TrimStart();
                int end = created.IndexOfAny(['(', '{']);
                if (end > -1)
                    created = created.Substring(0, end);
                if (created.Trim().Length == 0)
                    return false;
                Copyright_LorriVik_g2121._g2163(created.Trim(), out typeName, out genericPart, out arraySuffix);
                return typeName.Length > 0;
            }

            // A leading '(' that does not enclose the whole text is read as a cast. When the cast
            // fails, the method stops here and does not try the later lookups.
            if (text[0] == '(')
            {
                int close = _g304._g309(text, 0);
                // close > 1 rejects "()", and close < Length - 1 needs an operand after the cast.
                if (close > 1 && close < text.Length - 1)
                {
                    string castType = text.Substring(1, close - 1).Trim();
                    // The cast text, with dots, angle and square brackets, commas and spaces
                    // removed, must pass _g1530._g1535.
                    if (_g1530._g1535(castType.Replace(".", "").Replace("<", "").Replace(">", "").Replace(",", "").Replace(" ", "").Replace("[", "").Replace("]", "")))
                    {
                        Copyright_LorriVik_g2121._g2163(castType, out typeName, out genericPart, out arraySuffix);
                        return typeName.Length > 0;
                    }
                }
                return false;
            }

            // Indexing is followed only when searchElements is set. _g2428 and _g2063 pass false,
            // so "list[i]" gives nothing through them.
            if (text.EndsWith(']') && searchElements)
            {
                // LastIndexOf peels one index at a time: "a[i][j]" resolves "a[i]" recursively,
                // then takes its element.
                int open = text.LastIndexOf('[');
                if (open > 0 && _g133(text.Substring(0, open), out string collectionType, out string collectionGenerics, out string collectionArray, convertedNames, searchElements))
                    return TryGetElementType(collectionType, collectionGenerics, collectionArray, out typeName, out genericPart, out arraySuffix);
                return false;
            }

            // The registry type is rebuilt from TypeName plus its leading and trailing text before
            // splitting.
            var variable = MemberRegistry.Instance._g2117(text)?.VariableType;
            string variableType = variable != null ? variable.TypeName + variable.LeadingText + variable.TrailingText : "";
            if (variableType.Length > 0)
            {
                Copyright_LorriVik_g2121._g2163(variableType, out typeName, out genericPart, out arraySuffix);
                return typeName.Length > 0;
            }

            // Anything not matched above, such as member calls, is left to _g2569._g2570.
            return _g2569._g2570.TryGetExpressionType(text, out typeName, out genericPart, out arraySuffix);
        }

        private static bool TryGetElementType(string collectionType, string collectionGenerics, string collectionArray, out string typeName, out string genericPart, out string arraySuffix)
        {
            genericPart = "";
            arraySuffix = "";
            // An array element keeps the type and generics and drops the first rank. "[][]" leaves
            // "[]", and "[,]" leaves "".
            if (collectionArray.Length > 0)
            {
                typeName = collectionType;
                genericPart = collectionGenerics;
                int close = collectionArray.IndexOf(']');
                arraySuffix = close > -1 ? collectionArray.Substring(close + 1) : "";
                return true;
            }
            typeName = "";
            // Indexing a string yields char.
            if (_g2420(collectionType) == PrimitiveKind.String)
            {
                typeName = "char";
                return true;
            }
            // Length > 2 skips an empty "<>". The last argument is taken, so "Dictionary<string,
            // int>" yields "int" and "List<int>" yields "int".
            if (collectionGenerics.Length > 2)
            {
                List<string> arguments = _g1963._g1999(collectionGenerics.Substring(1, collectionGenerics.Length - 2), ',', false);
                string element = arguments[arguments.Count - 1].Trim();
                Copyright_LorriVik_g2121._g2163(element, out typeName, out genericPart, out arraySuffix);
            }
            return typeName.Length > 0;
        }

        private static PrimitiveKind LiteralKind(string text)
        {
            // Callers pass trimmed, non-empty text, so reading text[0] is in range.
            char first = text[0];
            // A string literal must also end in a quote, so "\"a\" + b" is not one.
            if (first == '"' || text.StartsWith("@\"", StringComparison.Ordinal) || text.StartsWith("$\"", StringComparison.Ordinal) || text.StartsWith("$@\"", StringComparison.Ordinal) || text.StartsWith("@$\"", StringComparison.Ordinal))
                return text.EndsWith('"') ? PrimitiveKind.String : PrimitiveKind.None;
            // A char literal needs at least three characters, as in 'a'.
            if (first == '\'')
                return text.Length >= 3 && text.EndsWith('\'') ? PrimitiveKind.Char : PrimitiveKind.None;
            if (text == "true" || text == "false")
                return PrimitiveKind.Boolean;
            // A number must start with a digit, ".digit" or "-digit", so "-x" and ".Name" are
            // rejected.
            if (!char.IsDigit(first) && !(first == '.' && text.Length > 1 && char.IsDigit(text[1])) && !(first == '-' && text.Length > 1 && char.IsDigit(text[1])))
                return PrimitiveKind.None;
            string lower = text.ToLowerInvariant();
            foreach (char c in lower)
            {
                // '+' and '-' are let through for exponents such as "1e-5"; a space rejects the
                // text.
                if (!char.IsLetterOrDigit(c) && c != '.' && c != '_' && c != '-' && c != '+')
                    return PrimitiveKind.None;
            }
            // Hex digits can end in 'f', 'd' or 'e', so "0x1F" must not read as a float or double
            // suffix.
            bool isHex = lower.StartsWith("0x") || lower.StartsWith("-0x") || lower.StartsWith("0b");
            // "ul"/"lu" is tested before 'l' on the lowercased text, so "10UL" and "10Lu" are
            // ulong, not long.
            if (lower.EndsWith("ul") || lower.EndsWith("lu"))
                return PrimitiveKind.UnsignedLong;
            if (lower.EndsWith('l'))
                return PrimitiveKind.Long;
            if (lower.EndsWith('u'))
                return PrimitiveKind.UnsignedInt;
            if (lower.EndsWith('m'))
                return PrimitiveKind.Decimal;
            if (!isHex && lower.EndsWith('f'))
                return PrimitiveKind.Float;
            // Example: "1.5" and "1e3" give Double, and "0x1E" stays Int.
            if (!isHex && (lower.EndsWith('d') || lower.Contains('.') || lower.Contains('e')))
                return PrimitiveKind.Double;
            // Plain digits give Int whatever their size; "3000000000" is still Int.
            return PrimitiveKind.Int;
        }

        // The kind of an expression.
        public static PrimitiveKind _g2428(string expression)
        {
            // Only a plain name gives a kind; "int[]" and "List<int>" give None.
            if (_g133(expression, out string typeName, out string genericPart, out string arraySuffix, false, false) && genericPart.Length == 0 && arraySuffix.Length == 0)
                return _g2420(typeName);
            return PrimitiveKind.None;
        }

        // The type of an expression as one piece of text ("List<int>", "int[]"), or "".
        public static string _g2063(string expression, bool convertedNames)
        {
            // The parts are joined back together, so "new List<int>()" gives "List<int>".
            if (_g133(expression, out string typeName, out string genericPart, out string arraySuffix, convertedNames, false))
                return typeName + genericPart + arraySuffix;
            return "";
        }

        public static bool _g2397(string expression) => _g2428(expression) == PrimitiveKind.Char;

        public static bool _g2402(string expression) => _g2428(expression) == PrimitiveKind.String;

        /// <summary>
        /// Integral kinds only; char, float, double and decimal expressions give false.
        /// </summary>
        public static bool _g2405(string expression) => _g2411(_g2428(expression));

        public static bool NameMatches(string name, string fullName) => _g2460(name, fullName);

        /// <summary>
        /// Trims first, so an empty or blank text is never passed to LiteralKind.
        /// </summary>
        public static bool IsStringLiteral(string text) => text.Trim().Length > 0 && LiteralKind(text.Trim()) == PrimitiveKind.String;

        // The type of an argument ('out int x', a literal, a variable): its name, generic part and array suffix.
        public static bool TrySplitParameter(string argument, out string typeName, out string genericPart, out string arraySuffix, bool convertedNames, bool searchElements) =>
            _g133(argument, out typeName, out genericPart, out arraySuffix, convertedNames, searchElements);
    }
}
