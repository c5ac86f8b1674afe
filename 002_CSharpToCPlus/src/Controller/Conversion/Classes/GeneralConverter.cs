/*
 * Rewrites single lines of C#-like text into C++ text and answers the type questions asked while
 * declarations are written: whether a type is held by value or by pointer, how it is passed, what
 * its default value is and what its array or vector form looks like. Most converters take the line
 * by ref and splice new text into it; InsertCaseGuard also inserts lines into the caller's list at
 * a caller-owned insert index. Per-type state (the lock field name, the Dispose flag and the
 * stack-held names) lives in static fields and is reset by BeginType, so BeginType must run at
 * each class or struct before its members are converted. Several answers follow the live
 * Options.Current switches for smart pointers, vectors and passing by reference. The forwarding
 * classes below only route calls here, and DeclarationHelper keeps name sets and writes
 * end-of-scope notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// the C++ declaration and type helper: pointers/references, array and vector types, default values,
// access specifiers, lock objects, 'new' expressions and the per-type state of the main pass.
// Called by number as _g954 and by name as CppTypes, TypeMap and GeneralConverter (see the forwarders below).
static class GeneralConverter
{
    public const string GlobalClassName = "GlobalMembers";
    public const string TimeSpanTypeName = "TimeSpan";

    /// <summary>
    /// Names registered as stack-held for the current type. BeginType clears them, and
    /// IsNonPointerVariable and DeclarationHelper.WriteLocalDeclarations read them. The set holds
    /// plain names, so a name reused in two members of one type stays registered for both.
    /// </summary>
    private static readonly HashSet<string> NonPointerVariables = new HashSet<string>();
    /// <summary>
    /// Holds type names that declared a static constructor. BeginType does not clear it, so
    /// HasStaticConstructor can answer for any type registered earlier in the run.
    /// </summary>
    private static readonly HashSet<string> StaticConstructorTypes = new HashSet<string>();
    /// <summary>
    /// Exact-match list for IsIntegralType. It holds both C# keywords and C++ spellings, so a name
    /// tests true before and after ToCppType.
    /// </summary>
    private static readonly string[] IntegralTypes = { "int", "long", "short", "byte", "sbyte", "uint", "ulong", "ushort", "char", "wchar_t", "std::int64_t", "std::uint64_t", "std::int8_t", "std::uint8_t", "std::int16_t", "std::uint16_t", "unsigned int", "unsigned char", "unsigned short", "long long", "unsigned long long" };
    /// <summary>
    /// GetAccessModifier checks these in this order. 'internal' has no C++ section of its own and
    /// is reported as public.
    /// </summary>
    private static readonly string[] AccessModifiers = { "public", "protected", "private", "internal" };
    /// <summary>
    /// Keywords that may come before the access modifier in a converted declaration.
    /// WriteAccessSpecifier strips them in any order and any number, while
    /// RemoveDeclarationOnlyKeywords strips them for out-of-line definitions.
    /// </summary>
    private static readonly string[] DeclarationOnlyKeywords = { "static", "virtual", "inline", "explicit", "friend", "extern" };

    /// <summary>
    /// Set through MarkDisposeUsed, which DeclarationHelper also reaches, and cleared at each
    /// BeginType, so it describes only the type being converted.
    /// </summary>
    public static bool DisposeUsed { get; private set; }
    /// <summary>
    /// Read from the options on every access rather than cached per type.
    /// </summary>
    public static bool ConvertDisposeToDestructor => Options.Current.ConvertDisposeToDelete;
    /// <summary>
    /// Empty when the current type has no converted lock field. ConvertStaticLockObject sets it and
    /// IsLockObject compares against it.
    /// </summary>
    public static string LockObjectName { get; private set; } = "";

    public static void MarkDisposeUsed() => DisposeUsed = true;

    // start of a class or struct: per-type state
    public static void BeginType(string typeName)
    {
        // Reset at the start of each type so that a lock field, a Dispose use or a stack-held name
        // from the previous type does not carry into this one. typeName plays no part in the
        // reset.
        LockObjectName = "";
        DisposeUsed = false;
        NonPointerVariables.Clear();
    }

    // "delegate (int x) {" -> "(int x) => {", "delegate {" -> "() => {"
    public static void ConvertAnonymousMethod(ref string line, List<string> lines, int index)
    {
        // Each loop pass rewrites one occurrence and then searches again from one past where it
        // stood, because the rewritten text is shorter and later positions shift.
        int delegateIndex = _g1963._g2005(line, "delegate", 0, true);
        while (delegateIndex > -1)
        {
            int afterKeyword = delegateIndex + "delegate".Length;
            // With a parameter list, the parentheses are kept and an arrow is appended. For
            // example, "f(delegate (int a) {" has 'delegate' at 2, '(' at 11 and ')' at 17, and
            // becomes "f((int a) => {".
            if (_g1963._g1979(line, afterKeyword, '(', true))
            {
                int openParen = line.IndexOf('(', afterKeyword);
                // An unbalanced parameter list on this line stops the conversion and leaves any
                // earlier rewrites in place.
                int closeParen = _g304._g309(line, openParen);
                if (closeParen == -1)
                    return;
                // The keyword and the space after it are dropped, because the kept text starts at
                // the open parenthesis.
                line = line.Substring(0, delegateIndex) + line.Substring(openParen, 1 + closeParen - openParen) + " =>" + line.Substring(closeParen + 1);
            }
            else if (_g1963._g1979(line, afterKeyword, '{', true) || afterKeyword == line.TrimEnd().Length)
                line = line.Substring(0, delegateIndex) + "() =>" + line.Substring(afterKeyword);
            else
                return;

            // The next search starts one past the old keyword position. That position now holds
            // rewritten text, so the same occurrence is not matched twice.
            delegateIndex = _g1963._g2005(line, "delegate", delegateIndex + 1, true);
        }
    }

    // "static object x = new object();" used as lock target -> "static std::mutex x;"
    public static void ConvertStaticLockObject(ref string line, ref int insertIndex, List<string> lines)
    {
        if (!Options.Current.ConvertLockObjectsToMutex)
            return;

        string trimmed = line.Trim();
        // Only a declaration with an initializer written as one complete statement qualifies. The
        // first '=' splits the declaration from its value.
        int equalsIndex = trimmed.IndexOf('=');
        if (equalsIndex == -1 || !trimmed.EndsWith(';'))
            return;

        string value = trimmed.Substring(equalsIndex + 1).TrimEnd(';').Trim();
        // Only the three spellings of a bare object allocation qualify. Any argument or other type
        // leaves the line alone.
        if (value != "new object()" && value != "new Object()" && value != "new System.Object()")
            return;

        // The split is at the last space. For example, 'private static readonly object sync' gives
        // the name 'sync' and the type part 'private static readonly object'.
        string declaration = trimmed.Substring(0, equalsIndex).TrimEnd();
        int nameStart = declaration.LastIndexOf(' ') + 1;
        string name = declaration.Substring(nameStart);
        string typeStart = declaration.Substring(0, nameStart).TrimEnd();
        // The type part is tested against ' object' or ' Object', and the name must be recorded as
        // a lock target, so an object field never used with lock stays unchanged.
        if (!(_g815._g824(typeStart, " object") || _g815._g824(typeStart, " Object")) || !TypeDatabase.IsLockTarget(name))
            return;

        // a const mutex cannot be locked: 'readonly' does not carry over
        LockObjectName = name;
        // The modifiers before the type are kept with 'readonly' removed and double spaces closed
        // up. The example above becomes 'private static std::mutex sync;' after the line's leading
        // text.
        line = _g1963._g1974(line) + _g1963._g1998(typeStart.Substring(0, typeStart.LastIndexOf(' ')), "readonly", "", true, true).Replace("  ", " ").Trim() + " std::mutex " + name + ";";
    }

    // "case X when condition:" -> a guard after the label, since C++ case labels take constants only;
    // the guard leaves the switch, so it is written only for the last section (C# goes on to a later section)
    public static void InsertCaseGuard(string line, List<string> lines, int index, ref int insertIndex)
    {
        // A guard exists only when 'when' comes before the label's final colon. With no colon
        // after 'when', there is nothing to convert.
        int whenIndex = _g1963._g2005(line, "when", 0, true);
        int colonIndex = line.TrimEnd().LastIndexOf(':');
        if (whenIndex == -1 || colonIndex < whenIndex)
            return;

        // When the next line opens a brace block, the section ends after that block; otherwise it
        // ends at the next line. The search for later labels starts there.
        int afterBody = lines[index + 1].Trim().StartsWith('{') ? BlockFinder.GetBlockEnd(lines, index + 1) + 1 : index + 1;
        // A later case or default label means C# would go on to another section when the guard is
        // false. A 'break' cannot express that, so no guard is written.
        if (BlockFinder.FindNextLine(lines, "case", afterBody, true, true, out _) || BlockFinder.FindNextLine(lines, "default", afterBody, true, true, out _))
            return;

        // the guard in the form that the earlier passes give an 'if', with its braces on lines of their own
        string indent = _g1963._g1974(line) + Formatting.Indentation;
        // The text between 'when' and the final colon is taken as the condition. For example,
        // 'case int n when n > 5:' gives 'n > 5'.
        string condition = line.Substring(whenIndex + "when".Length, colonIndex - whenIndex - "when".Length).Trim();
        // The pre-increment places each line after the previous one and leaves the caller's index
        // on the closing brace. The example gives 'if (!(n > 5))', '{', 'break;', '}'.
        lines.Insert(++insertIndex, indent + "if (!(" + condition + "))");
        lines.Insert(++insertIndex, indent + "{");
        lines.Insert(++insertIndex, indent + Formatting.Indentation + "break;");
        lines.Insert(++insertIndex, indent + "}");
    }

    // writes "public:" before the first member when no access specifier has been written yet
    public static bool WriteDefaultAccessSpecifier(StringBuilder output, ref string currentAccessSpecifier, string indent)
    {
        // An already written specifier means the class already has a section, so nothing is added
        // and false says so.
        if (currentAccessSpecifier.Length > 0)
            return false;

        currentAccessSpecifier = "public";
        // The label sits one indentation level left of the member indent, and never below zero. If
        // the indentation unit were four spaces, an eight-space member indent would give a
        // four-space 'public:'.
        output.Append("\r\n" + (indent.Length >= Formatting.Indentation.Length ? indent.Substring(Formatting.Indentation.Length) : indent) + "public:");
        return true;
    }

    // 'using' resources and other RAII objects are declared on the stack
    public static void RegisterNonPointerVariable(string name) => NonPointerVariables.Add(name);

    public static bool IsNonPointerVariable(string name) => NonPointerVariables.Contains(name);

    // "new Point(...)" of a value type: the 'new' is dropped
    public static bool IsValueTypeCreation(string line, int newIndex)
    {
        // The type name is read starting one character after 'new', with '::' turned into '.' for
        // parsing and back afterwards. For example, 'new Point(1, 2)' gives 'Point', which
        // IsValueType then decides.
        string typeName = _g1530._g1540(line.Substring(newIndex + "new".Length + 1).Replace("::", "."), 0).Replace(".", "::");
        return typeName.Length > 0 && IsValueType(typeName);
    }

    // out-of-line definitions keep neither storage nor virtual specifiers
    public static void RemoveDeclarationOnlyKeywords(ref string line)
    {
        // The keywords are checked once, in array order, and each is removed only if it leads the
        // line at its turn. For example, 'static inline int F()' loses 'static' and then 'inline'.
        foreach (string keyword in DeclarationOnlyKeywords)
        {
            if (_g1963._g1979(line, 0, keyword + " ", true, true))
                line = line.Substring(line.IndexOf(keyword) + keyword.Length).TrimStart();
        }
    }

    // "this.x" -> "this->x"
    public static void ConvertThisAccess(ref string line)
    {
        line = _g1963.Copyright_LorriVik_g1996(line, "this.", "this->", true, true);
    }

    // "typeof(T)" -> "typeid(T)"
    public static void ConvertTypeOf(ref string line)
    {
        line = _g1963._g1998(line, "typeof(", "typeid(", true, true);
    }

    // trailing declaration-only specifiers of an out-of-line definition
    public static void RemoveTrailingSpecifiers(ref string line)
    {
        // The const qualifier is kept because it is part of a member function's type; only
        // override and final are removed.
        line = _g1963._g1998(line, ") override", ")", false, true);
        line = _g1963._g1998(line, ") final", ")", false, true);
        line = _g1963._g1998(line, ") const override", ") const", false, true);
    }

    // "*" -> "* ", "" -> " " (the space before the declared name)
    public static string FormatRefOrPointer(string symbol) => symbol.Length == 0 ? " " : symbol + " ";

    /// <summary>
    /// Value types, auto and var get no '*', so a deduced type gets no added pointer. By-reference
    /// adds '&amp;', so a class type passed by ref becomes a reference to its pointer: 'Node' gives
    /// '*&amp;', 'int' gives '&amp;'.
    /// </summary>
    public static string GetRefOrPointer(string cppTypeName, bool isByReference)
    {
        if (IsValueType(cppTypeName) || cppTypeName == "auto" || cppTypeName == "var")
            return isByReference ? "&" : "";

        return isByReference ? "*&" : "*";
    }

    /// <summary>
    /// Matches only at position 0, so callers pass a line whose leading keywords are already
    /// stripped. An empty result means no modifier.
    /// </summary>
    public static string GetAccessModifier(string line)
    {
        foreach (string modifier in AccessModifiers)
        {
            if (_g1963._g1979(line, 0, modifier + " ", true, true))
                return modifier == "internal" ? "public" : modifier;
        }

        return "";
    }

    // inside a struct: "this = x;" -> "*this = x;"
    public static void ConvertStructThisAssignment(ref string line)
    {
        // Only the first 'this' is checked. An '=' that is not '==' after it marks an assignment:
        // 'this = other;' becomes '*this = other;', while 'this == other' stays.
        int thisIndex = _g1963._g2005(line, "this", 0, true);
        if (thisIndex > -1 && _g1963._g1979(line, thisIndex + "this".Length, "=", true, false) && !_g1963._g1979(line, thisIndex + "this".Length, "==", true, false))
            line = line.Insert(thisIndex, "*");
    }

    // element type of a native array: "int", "[][]" -> "int*" (the outer pointer is added by the caller);
    // with vectors for arrays, the vector type itself: "int", "[,]" -> "std::vector<std::vector<int>>"
    public static string GetArrayTypeName(string cppTypeName, string arraySuffix, string genericPart, string pointerSymbol)
    {
        // The vector branch ignores pointerSymbol. For example, 'int' with '[,]' has two ranks,
        // wraps 'int' once and returns 'std::vector<std::vector<int>>'.
        if (Options.Current.UseVectorsForArrays)
        {
            ConvertArrayToVector(ref arraySuffix, ref cppTypeName, ref genericPart);
            return cppTypeName + genericPart;
        }
        // Dots become '::' and the pointer symbol loses any '&', so a by-ref array still gets an
        // element type without a reference.
        string arrayType = cppTypeName.Replace(".", "::") + genericPart + pointerSymbol.Trim('&', ' ');
        // Each '[' and each ',' adds a rank, and the caller supplies the outermost pointer. So
        // 'int' with '[][]' gives two ranks and 'int*', and '[,,]' gives three ranks and 'int**'.
        int ranks = _g1963.Copyright_LorriVik_g2016(arraySuffix, '[') + _g1963.Copyright_LorriVik_g2016(arraySuffix, ',');
        for (int rank = 1; rank < ranks; rank++)
            arrayType += "*";

        return arrayType;
    }

    // "dynamic_cast<Dog>(a)" of a class type (the 'is' and 'as' conversions) -> "std::dynamic_pointer_cast<Dog>(a)" with smart pointers, else "dynamic_cast<Dog*>(a)";
    // so too "static_cast<Dog>(a)" (a cast "(Dog)a") -> "std::static_pointer_cast<Dog>(a)"
    public static void ConvertPointerCasts(ref string line)
    {
        // Both cast kinds are scanned in turn. After each match the next search starts one past
        // the cast's start, which still finds later casts because the rewrite only inserts text at
        // or after that start.
        foreach (string cast in new[] { "dynamic_cast", "static_cast" })
        for (int castIndex = -1; (castIndex = _g1963._g2002(line, cast + "<", castIndex + 1, true)) > -1;)
        {
            int ltIndex = castIndex + cast.Length;
            // The cast type is the text between the matched angle brackets. It is empty when the
            // '>' is not found.
            int gtIndex = _g304._g327(line, ltIndex);
            string castType = gtIndex > -1 ? line.Substring(ltIndex + 1, gtIndex - ltIndex - 1).Trim() : "";
            // The cast is skipped when its type is empty, already a pointer, or a value type,
            // because a plain value cast needs no pointer form.
            if (castType.Length == 0 || castType.EndsWith('*') || IsValueType(castType))
                continue;
            // With smart pointers, 'dynamic_cast<Dog>(a)' becomes
            // 'std::dynamic_pointer_cast<Dog>(a)'. With raw pointers, a '*' is inserted before the
            // '>', giving 'dynamic_cast<Dog*>(a)'.
            if (Options.Current.UseSmartPointers)
                line = line.Substring(0, castIndex) + "std::" + cast.Replace("_cast", "_pointer_cast") + line.Substring(ltIndex);
            else
                line = line.Insert(gtIndex, "*");
            // a member of the cast's result (parenthesized by ParenthesizeCastMemberAccess): "(std::static_pointer_cast<Dog>(a)).Bark()" -> "...->Bark()"
            int castClose = _g304._g309(line, line.IndexOf('(', _g304._g327(line, line.IndexOf('<', castIndex))));
            // Set only when the cast is wrapped in its own parentheses: the character before it is
            // '(' and the character after its argument list is ')'. It then points just past that
            // wrapping parenthesis.
            int afterParen = castClose > -1 && _g1963._g2020(line, castIndex - 1) == '(' && _g1963._g2018(line, castClose + 1) == ')' ? line.IndexOf(')', castClose + 1) + 1 : -1;
            // A '.' right there accesses a member of the cast result, which is a pointer, so it
            // becomes '->'.
            if (afterParen > 0 && _g1963._g2018(line, afterParen) == '.')
                line = line.Remove(line.IndexOf('.', afterParen), 1).Insert(line.IndexOf('.', afterParen), "->");
        }
    }

    // "base.X" -> "Base::X", "base(" -> "Base(" (constructor initializers)
    public static void ConvertBaseReferences(ref string line)
    {
        // Without a base type in scope the name is empty and 'base' stays as written. A dotted
        // base such as 'Zoo.Animal' becomes 'Zoo::Animal'.
        string baseClass = ScopeStack.Instance.CurrentBaseTypeName.Replace(".", "::");
        if (baseClass.Length == 0)
            return;

        // With base Animal, 'base.Speak();' becomes 'Animal::Speak();' and ': base(name)' becomes
        // ': Animal(name)'.
        line = _g1963._g1998(line, "base.", baseClass + "::", true, true);
        line = _g1963._g1998(line, "base(", baseClass + "(", true, true);
    }

    // leading "this.x = y;" statements of a constructor body -> member initializer list "x(y)"
    public static void ExtractMemberInitializers(ref string line, List<string> lines, int bodyStart, int bodyEnd, out string memberInitializers)
    {
        memberInitializers = "";
        // The run stops at the first statement that cannot move, so initializers are only ever
        // taken from an unbroken leading block and statement order is kept.
        for (int i = bodyStart; i < bodyEnd; i++)
        {
            string statement = lines[i].Trim();
            if (statement.Length == 0 || statement == "{")
                continue;

            // Only a complete statement on one line that starts with 'this.' can move.
            if (!_g815._g822(statement, "this.") || !statement.EndsWith(';'))
                break;

            int equalsIndex = statement.IndexOf('=');
            // The statement ends with ';', so the character after any '=' is always inside the
            // string. A missing '=' or a '==' comparison ends the run.
            if (equalsIndex == -1 || statement[equalsIndex + 1] == '=')
                break;

            string member = statement.Substring("this.".Length, equalsIndex - "this.".Length).Trim();
            // The member must be one simple name, so 'this.a.b = 1;' ends the run.
            if (_g1530._g1540(member, 0) != member || member.Contains('.'))
                break;

            string value = statement.Substring(equalsIndex + 1).TrimEnd(';').Trim();
            // C++ initializes the members before the body, in their declaration order: only values of parameters and literals move
            string header = line;
            // Each identifier in the value not preceded by a letter, digit or dot must be true or
            // false, or must appear in the header followed by ',', ')' or '=', as a parameter name
            // does. With header 'Point(int x, int y)', 'this.x = x;' moves but 'this.x =
            // Compute();' does not.
            if (Regex.Matches(value, @"(?<![\w.])[A-Za-z_]\w*").Any(word => word.Value is not ("true" or "false") && !Regex.IsMatch(header, @"\b" + word.Value + @"\s*[,)=]")))
                break;
            // Initializers are joined with commas, giving for example 'x(x), y(y)'.
            memberInitializers += (memberInitializers.Length > 0 ? ", " : "") + member + "(" + value + ")";
            // The line is overwritten with a marker rather than removed, so the indices from
            // bodyStart to bodyEnd stay valid while the loop runs.
            lines[i] = "ignore";
        }
    }

    /// <summary>
    /// A primitive name takes its mapped equivalent. Other names are kept, with dots turned into
    /// '::', so a name such as 'Shapes.Circle' with no equivalent gives 'Shapes::Circle'.
    /// </summary>
    public static string ToCppType(string typeName)
    {
        string converted = TypeConversion.GetPrimitiveTypeEquivalent(typeName);
        return (converted.Length > 0 ? converted : typeName).Replace(".", "::");
    }

    // "fixed (T* p = &x)" -> "T* p = &x;" (the line is complete)
    public static bool ConvertFixedStatement(ref string line)
    {
        // Only a line that begins with 'fixed' is converted; any other line returns false
        // unchanged.
        if (!_g1963._g1979(line, 0, "fixed", true, true))
            return false;

        int openParen = line.IndexOf('(');
        int closeParen = openParen > -1 ? _g304._g309(line, openParen) : -1;
        if (closeParen == -1)
            return false;

        // The declaration inside the parentheses becomes a statement, and the rest of the line
        // stays after it. For example, 'fixed (int* p = &a[0]) {' ends as 'int* p = &a[0]; {'.
        line = _g1963._g1974(line) + _g304.Copyright_LorriVik_g306(line, openParen, closeParen).Trim() + ";" + line.Substring(closeParen + 1);
        return true;
    }

    // a member declaration with an access modifier: write the C++ access section when it changes
    public static void WriteAccessSpecifier(ref string line, bool isMember, bool isTypeHeader, bool isDelegate, bool isAccessor, bool forceWrite, StringBuilder output, ref string currentAccessSpecifier)
    {
        // a member with its own modifier (a method header, a property accessor, a field, event, nested type, ...) opens a section of that access;
        // the modifier may follow the keywords that the declaration conversion put first ("virtual public int F() = 0;")
        string declaration = line.TrimStart();
        // Setting keyword to -1 restarts the scan after each removal, so 'virtual static public
        // int F()' loses both keywords before the modifier is read.
        for (int keyword = 0; keyword < DeclarationOnlyKeywords.Length; keyword++)
        {
            if (_g1963._g1979(declaration, 0, DeclarationOnlyKeywords[keyword] + " ", false, true))
            {
                declaration = declaration.Substring(DeclarationOnlyKeywords[keyword].Length + 1).TrimStart();
                keyword = -1;
            }
        }
        // Only the stripped copy is read for the modifier. The real line is edited below, so the
        // keywords stay in the output.
        string modifier = GetAccessModifier(declaration);
        if (modifier.Length == 0)
        {
            // With no modifier, only a plain member gets the private default, and only when no
            // section has been written yet. Type headers, delegates and members inside an open
            // section keep the current section.
            if (!isMember || isTypeHeader || isDelegate || currentAccessSpecifier.Length > 0)
                return;
            modifier = "private";
        }
        else
        {
            // When the modifier came from 'internal', reported as public, the word 'internal' is
            // the one removed from the line.
            int modifierIndex = _g1963._g2005(line, modifier == "public" && _g1963._g2005(line, "internal", 0, true) > -1 ? "internal" : modifier, 0, true);
            int modifierEnd = line.IndexOf(' ', modifierIndex);
            // The modifier is removed together with the space that follows it, so 'public int x;'
            // becomes 'int x;'.
            line = line.Remove(modifierIndex, modifierEnd + 1 - modifierIndex);
        }

        // access sections exist only inside a type (a delegate at namespace scope just loses its modifier)
        if ((forceWrite || modifier != currentAccessSpecifier) && ScopeStack.Instance.ClassNestingDepth > 0)
        {
            // at the class's level: one indent out, and for an accessor one more (the final pass makes accessors members of the class)
            string indent = _g1963._g1974(line);
            // Steps out one indentation level for members and two for accessors, stopping at zero.
            for (int level = isAccessor ? 2 : 1; level > 0 && indent.Length >= Formatting.Indentation.Length; level--)
                indent = indent.Substring(Formatting.Indentation.Length);
            output.Append("\r\n" + indent + modifier + ":");
            // Recording the section lets the next member with the same modifier skip writing it
            // again, unless forceWrite is set.
            currentAccessSpecifier = modifier;
        }

        // the members of a (nested) class or struct start without a section, as the class header case has set it
        if (isTypeHeader)
            currentAccessSpecifier = "";
    }

    // definitions written to the source file sit at namespace level (where their headers are written): drop the rest of the member indent
    public static void RemoveMemberIndent(ref string line, string memberIndent)
    {
        // The member indent is replaced by CurrentTypeParameterText, so the definition starts with
        // that text instead of the class-level indentation.
        if (memberIndent.Length > 0 && line.StartsWith(memberIndent))
            line = CppConversionHelpers.CurrentTypeParameterText + line.Substring(memberIndent.Length);
    }

    // "x!.y" / "x!;" (null-forgiving operator) -> "x.y" / "x;"
    public static void RemoveNullForgivingOperators(ref string line)
    {
        // A '!' is removed only after a letter, digit, ')', ']' or '_' and before '.', ';', ')',
        // ',', '[' or the line's end, and only when the last position test also passes. So 'a!.b'
        // loses it, while 'a != b' and 'a!=b' keep theirs.
        for (int index = line.IndexOf('!'); index > 0; index = line.IndexOf('!', index + 1))
        {
            char next = index + 1 < line.Length ? line[index + 1] : ';';
            char previous = line[index - 1];
            if ((char.IsLetterOrDigit(previous) || previous == ')' || previous == ']' || previous == '_') && (next == '.' || next == ';' || next == ')' || next == ',' || next == '[') && !_g1963.Copyright_LorriVik_g2011(line, index))
                line = line.Remove(index, 1);
        }
    }

    public static void GetConstAndReference(string cppTypeName, bool isString, bool passedByConstReference, bool isOperator, bool isByReference, bool isSetterValue, bool isCopyConstructorParameter, out bool addConst, out bool addReference)
    {
        // A by-ref parameter becomes a plain non-const reference. The exception is a type that is
        // passed by const reference and is a known qualified member; that type falls through to
        // the const rules below.
        if (isByReference && !(passedByConstReference && TypeLookup.IsKnownQualifiedMember(cppTypeName)))
        {
            addConst = false;
            addReference = true;
            return;
        }

        // A copy constructor's parameter always takes the const-reference form. Strings follow the
        // string option, and other types follow passedByConstReference.
        bool byConstReference = isCopyConstructorParameter || (isString ? Options.Current.PassStringsByReference : passedByConstReference);
        // Type-specific attributes can only add: either output is true when its attribute or the
        // const-reference rule says so.
        if (TypeContexts.GetParameterAttributes(cppTypeName, out bool parametersAreConst, out bool parametersAreReference))
        {
            addConst = parametersAreConst || byConstReference;
            addReference = parametersAreReference || byConstReference;
            return;
        }

        addConst = byConstReference;
        addReference = byConstReference;
    }

    // a base class of the same name needs qualification
    public static void AddSameNameBaseClassNote(ref string trailingComment)
    {
        trailingComment += " //C++ NOTE: the base class has the same name as this class and must be qualified";
    }

    // "new T[a][b]" (the caller has split "[a, b]") -> "RectangularVectors::rectangularTVector(a, b)", a function of the rectangular vectors helper file
    public static void ConvertArrayCreationToVector(ref string line, int newIndex, string dimensions, int bracketIndex, int closeBracket, string typeName, string genericArgs)
    {
        // Walks each bracket that follows directly from bracketIndex. For example, 'new int[a][b]'
        // gives the sizes 'a' and 'b' and leaves end on the last ']'.
        List<string> sizes = new List<string>();
        int end = bracketIndex - 1;
        while (end + 1 < line.Length && line[end + 1] == '[' && (closeBracket = _g304._g309(line, end + 1)) > -1)
        {
            sizes.Add(line.Substring(end + 2, closeBracket - end - 2).Trim());
            end = closeBracket;
        }

        // The type, its arguments and the size list (whose count is the rank) are registered with
        // the generator before the call to its function is written.
        RectangularVectorsFileGenerator.AddRectangularVector(typeName, genericArgs, sizes);
        // Replaces everything from 'new' through the last bracket with a call to the generator's
        // function for this type, with the sizes as arguments, for example '(a, b)'.
        line = _g815._g820(line, newIndex, 1 + end - newIndex, RectangularVectorsFileGenerator.Name + "::" + RectangularVectorsFileGenerator.RectangularVectorFunctionName(typeName) + genericArgs + "(" + string.Join(", ", sizes) + ")");
    }

    // "new Foo[n]" of a reference type -> "new Foo*[n]()"
    public static void ConvertArrayCreation(ref string line, int newIndex, string dimensions, int bracketIndex, int closeBracket, string typeName, string genericArgs)
    {
        // A class element type carries its '*', so 'new Foo[n]' gives 'new Foo*[n]()' and 'int'
        // gives 'new int[n]()'. The trailing '()' value-initializes the elements, so pointers
        // start as nullptr and numbers as zero.
        string elementType = ToCppType(typeName) + genericArgs + GetRefOrPointer(typeName, false);
        line = _g815._g820(line, newIndex, 1 + closeBracket - newIndex, "new " + elementType + dimensions + "()");
    }

    // "f(new Point(1, 2))": a value type argument is created in place
    public static void ConvertNewArgument(ref string line, ref int newIndex, string cppType, string genericText, int parenIndex, int argumentsClose)
    {
        // For a value type, 'new ' is removed and the object is built in place: 'f(new Point(1,
        // 2))' becomes 'f(Point(1, 2))'. With raw pointers a class keeps its 'new'.
        if (IsValueType(cppType))
            line = line.Remove(newIndex, "new ".Length);
        else if (Options.Current.UseSmartPointers)
        {
            // The span from 'new' up to the argument list is replaced, so 'new Node(1)' becomes
            // 'std::make_shared<Node>(1)'. newIndex then advances by the length of the inserted
            // prefix.
            line = _g815._g820(line, newIndex, parenIndex - newIndex, "std::make_shared<" + cppType.Replace(".", "::") + genericText + ">");
            newIndex += "std::make_shared<".Length;
        }
    }

    public static string GetDefaultValue(string typeName, string genericPart, bool constructValueTypes)
    {
        // Only a name without type arguments is looked up as a primitive. A primitive kind decides
        // the value through the overload below.
        PrimitiveKind kind = genericPart.Length == 0 ? _g2357._g2420(typeName) : PrimitiveKind.None;
        if (kind != PrimitiveKind.None)
            return GetDefaultValue(kind);

        // A generic type that passes this check starts empty as std::nullopt.
        if (genericPart.Length > 0 && _g2357.Copyright_LorriVik_g2466(typeName))
            return "std::nullopt";

        // Value types, std:: types and callers asking for construction get a value-initialized
        // object, for example 'std::vector' with '<int>' gives 'std::vector<int>()'. Everything
        // else is a class pointer and starts as nullptr.
        if (constructValueTypes || IsValueType(typeName) || _g815._g822(typeName, "std::"))
            return typeName.Replace(".", "::") + genericPart + "()";

        return "nullptr";
    }

    public static string GetDefaultValue(PrimitiveKind kind)
    {
        // The char and string defaults are wide literals, matching wide-character text.
        switch (kind)
        {
            case PrimitiveKind.Boolean:
                return "false";
            case PrimitiveKind.Char:
                return "L'\\0'";
            case PrimitiveKind.String:
                return "L\"\"";
            case PrimitiveKind.Object:
            case PrimitiveKind.IntPtr:
            case PrimitiveKind.UIntPtr:
                return "nullptr";
            default:
                // Kinds that pass the _g2357._g2415 test give '0'; the rest give a
                // default-constructed object of the name _g2357._g2424 returns.
                return _g2357._g2415(kind) ? "0" : _g2357._g2424(kind) + "()";
        }
    }

    // "int", "[]", "" -> "std::vector", "<int>", ""
    public static void ConvertArrayToVector(ref string arraySuffix, ref string typeName, ref string genericPart)
    {
        // The element is a pointer or shared pointer for a class type, so 'Node[]' holds pointers
        // while 'int[]' holds values.
        string elementType = GetElementType(typeName, genericPart);
        // The rank count is the number of '[' plus ','. The first rank is the outer vector itself,
        // so 'int' with '[]' gives '<int>' and '[][]' gives '<std::vector<int>>'.
        int ranks = _g1963.Copyright_LorriVik_g2016(arraySuffix, '[') + _g1963.Copyright_LorriVik_g2016(arraySuffix, ',');
        for (int rank = 1; rank < ranks; rank++)
            elementType = "std::vector<" + elementType + ">";

        typeName = "std::vector";
        genericPart = "<" + elementType + ">";
        // The suffix is cleared because the vector type now carries every rank.
        arraySuffix = "";
    }

    // the C++ type of an element or type argument: a class type is held by its pointer (std::shared_ptr<T> with smart pointers)
    public static string GetElementType(string typeName, string genericPart)
    {
        // A value type gets an empty symbol. UseSharedPointer chooses from that symbol between
        // 'std::shared_ptr<Book>' and the raw 'Book*'.
        string pointer = GetRefOrPointer(typeName, false);
        return Options.Current.UseSharedPointer(pointer) ? "std::shared_ptr<" + typeName.Replace(".", "::") + genericPart + ">" : typeName.Replace(".", "::") + genericPart + pointer;
    }

    // a type argument's C++ type, with its own type arguments converted too ("List<Book>" -> "std::vector<std::shared_ptr<Book>>");
    // a std::shared_ptr written already holds its type as it is
    public static string GetTypeArgument(string argument)
    {
        // The name is split at the first '<' only when it starts past index 0. The outer name and
        // its argument list are then converted separately, so nested arguments are converted too.
        int genericIndex = argument.IndexOf('<');
        return genericIndex > 0 && !_g815._g822(argument, "std::shared_ptr<") ? GetElementType(ToCppType(argument[..genericIndex]), CppConversionHelpers.ConvertGenericArguments(argument[genericIndex..])) : GetElementType(ToCppType(argument), "");
    }

    // "new int[] { 1, 2, 3 }" -> "[3]"
    public static string GetInitializerDimensions(string line, int braceIndex)
    {
        // Without a closing brace on this line, the dimension is left unsized as '[]'.
        int closeBrace = _g304._g309(line, braceIndex);
        if (closeBrace == -1)
            return "[]";

        string elements = _g304.Copyright_LorriVik_g306(line, braceIndex, closeBrace);
        // Counts the parts split at commas, so '{ 1, 2, 3 }' gives '[3]' and an empty '{ }' gives
        // '[0]'.
        return "[" + (elements.Trim().Length == 0 ? 0 : _g1963._g1999(elements, ',', false).Count) + "]";
    }

    // a static constructor runs once: its type is recorded for the static helper object of the final pass
    public static void RegisterStaticConstructor(string line, List<string> lines, int index)
    {
        // Recorded under the name ScopeStack gives for the current type, so HasStaticConstructor
        // must be asked with the same form of the name.
        StaticConstructorTypes.Add(ScopeStack.Instance._g1908());
    }

    public static bool HasStaticConstructor(string typeName) => StaticConstructorTypes.Contains(typeName);

    // a value-type 'this' outside constructors is used through "*this"
    public static void ConvertThisValue(ref string line, bool inConstructor)
    {
        // Constructors and reference types keep 'this' as a pointer; only a value type's other
        // members need the dereference.
        if (inConstructor || !ScopeStack.Instance.IsCurrentTypeValueType)
            return;

        // After an insertion, index moves past the '*', and the next search starts two further on.
        for (int index = _g1963._g2005(line, "this", 0, true); index > -1; index = _g1963._g2005(line, "this", index + 2, true))
        {
            char next = _g1963._g2018(line, index + "this".Length);
            // Only a bare 'this' followed by ',', ')' or ';' is used as a value: 'return this;'
            // becomes 'return *this;' and 'F(this, x)' becomes 'F(*this, x)', while 'this->x'
            // stays.
            if (next == ',' || next == ')' || next == ';')
            {
                line = line.Insert(index, "*");
                index++;
            }
        }
    }

    // shared_ptr option: a derived class shares ownership through its base class's enable_shared_from_this
    public static void WriteSharedFromThis(string indent, StringBuilder output, string typeName, string baseClassName, List<string> lines, int index)
    {
        // Writes a protected shared_from_this that hides the base version and casts the base's
        // shared pointer to the derived type.
        output.Append("\r\n" + indent + "protected:");
        output.Append("\r\n" + indent + Formatting.Indentation + "std::shared_ptr<" + typeName + "> shared_from_this()");
        output.Append("\r\n" + indent + Formatting.Indentation + "{");
        // For type Dog with base 'Zoo.Animal', the body is 'return
        // std::static_pointer_cast<Dog>(Zoo::Animal::shared_from_this());'.
        output.Append("\r\n" + indent + Formatting.Indentation + Formatting.Indentation + "return std::static_pointer_cast<" + typeName + ">(" + baseClassName.Replace(".", "::") + "::shared_from_this());");
        output.Append("\r\n" + indent + Formatting.Indentation + "}");
    }

    // "s.Length" -> "s.length()"
    public static void ConvertStringLength(ref string line, string name, ref int start, ref int end)
    {
        // end is the position just after the expression. Only '.Length' written directly there is
        // replaced, so 's.Length' becomes 's.length()'.
        if (end < line.Length && _g1963._g1979(line, end, ".Length", false, true))
            line = _g815._g820(line, _g815.Copyright_LorriVik_g826(line, "Length", end), "Length".Length, "length()");
    }

    public static string GetForwardDeclaration(string namespaceName, string typeName, string templatePrefix, bool includeNamespace)
    {
        // A template prefix goes before 'class', for example 'template<typename T> class Foo;'.
        string declaration = (templatePrefix.Length > 0 ? templatePrefix + " " : "") + "class " + typeName + ";";
        if (!includeNamespace || namespaceName.Length == 0)
            return declaration;

        string[] namespaces = namespaceName.Split('.');
        // Each namespace part opens one block and gets one closing brace. Namespace 'A.B' with
        // type Foo gives 'namespace A { namespace B { class Foo; } }'.
        return "namespace " + string.Join(" { namespace ", namespaces) + " { " + declaration + " " + new string('}', namespaces.Length).Replace("}", "} ").TrimEnd();
    }

    // getters cannot be 'readonly' in C++ (they become const member functions)
    public static void RemoveReadonlyAccessor(ref string getterLine)
    {
        getterLine = _g1963._g1998(getterLine, "readonly ", "", false, true);
    }

    // "s.IndexOf(x) == -1" -> "s.find(x) == std::wstring::npos"
    public static void ConvertNotFoundComparison(ref string line, ref int start, ref int end)
    {
        // The call's argument list is the first '(' at or after end.
        int openParen = line.IndexOf('(', end);
        int closeParen = openParen > -1 ? _g304._g309(line, openParen) : -1;
        if (closeParen == -1)
            return;

        string rest = line.Substring(closeParen + 1);
        string trimmed = rest.TrimStart();
        // Each test for -1 or the sign maps to npos: '> -1' and '>= 0' mean found, while '== -1'
        // and '< 0' mean not found.
        string[,] comparisons = { { "== -1", "== std::wstring::npos" }, { "!= -1", "!= std::wstring::npos" }, { "> -1", "!= std::wstring::npos" }, { ">= 0", "!= std::wstring::npos" }, { "< 0", "== std::wstring::npos" } };
        for (int i = 0; i < comparisons.GetLength(0); i++)
        {
            // The first matching prefix wins and the rest of the line is kept. For example,
            // 's.find(x) > -1 && ok' becomes 's.find(x) != std::wstring::npos && ok'.
            if (trimmed.StartsWith(comparisons[i, 0]))
            {
                line = line.Substring(0, closeParen + 1) + " " + comparisons[i, 1] + trimmed.Substring(comparisons[i, 0].Length);
                return;
            }
        }
        // any other order comparison takes the position as a signed number, so that "not found" stays below every position
        if (!trimmed.StartsWith('<') && !trimmed.StartsWith('>'))
            return;
        // The wrap starts where the qualifier begins, as reported by ClassLocator.GetQualifier. So
        // 's.find(x) > i' becomes 'static_cast<int>(s.find(x)) > i'.
        int qualifierStart = start - ClassLocator.GetQualifier(line, start, 0, null).Length;
        line = line.Substring(0, qualifierStart) + "static_cast<int>(" + line.Substring(qualifierStart, closeParen + 1 - qualifierStart) + ")" + rest;
    }

    // "while (condition)" -> the statements to repeat at the end of each iteration (written before the loop's closing brace):
    // a pattern variable that the condition uses again ('x is Node n && n.Ok') is declared before the loop and must be
    // assigned again; a plain condition needs none
    public static void GetWhileCondition(string line, out string whileCondition)
    {
        whileCondition = "";
        int whileIndex = _g1963._g2005(line, "while", 0, true);
        // The condition is the parenthesized text after the first 'while'. Without it the pattern
        // search runs on an empty string and adds nothing.
        int openParen = whileIndex > -1 ? line.IndexOf('(', whileIndex) : -1;
        string condition = openParen > -1 ? _g304.Copyright_LorriVik_g306(line, openParen) : "";
        // Matches each 'expression is Type name' pattern. For 'while (node is Leaf leaf &&
        // leaf.Ok)', group 1 is 'node', group 2 is 'Leaf' and group 3 is 'leaf'.
        foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(condition, @"([\w.]+)\s+is\s+([\w.:<>]+)\s+(\w+)"))
        {
            // Only a name that occurs again after its pattern gets a new assignment. The
            // assignment is written one indentation level deeper than the while line, and each
            // statement starts on a new line.
            if (System.Text.RegularExpressions.Regex.IsMatch(condition.Substring(match.Index + match.Length), @"\b" + match.Groups[3].Value + @"\b"))
                whileCondition += "\r\n" + _g1963._g1974(line) + Formatting.Indentation + MainPass.ConvertFragment(match.Groups[3].Value + " = dynamic_cast<" + ToCppType(match.Groups[2].Value) + ">(" + match.Groups[1].Value + ");", true, null, false).Trim();
        }
    }

    // values that need the StringHelper::toString overloads (bool, char, objects) rather than std::to_wstring
    public static bool NeedsToStringHelper(string expression)
    {
        // The literals are checked directly; other expressions are classified by their kind.
        if (expression == "true" || expression == "false")
            return true;

        // Only bool, char and object results use the helper overloads; numbers and strings do not.
        PrimitiveKind kind = _g2357._g2428(expression);
        return kind == PrimitiveKind.Boolean || kind == PrimitiveKind.Char || kind == PrimitiveKind.Object;
    }

    // "x.Count == 0" -> "x.empty()", "x.Count > 0" -> "!x.empty()"
    public static bool ConvertEmptyTest(ref string line, ref int start, ref int end, string emptyMethod)
    {
        // end sits just past the collection expression; at the line's end there is nothing to
        // test.
        if (end >= line.Length)
            return false;

        // The span from end through the '0' after '==' is replaced. With 'empty' as the method,
        // 'x.Count == 0' becomes 'x.empty()'.
        if (_g1963._g1979(line, end, ".Count == 0", false, false))
        {
            int countEnd = line.IndexOf('0', line.IndexOf("==", end)) + 1;
            line = _g815._g820(line, end, countEnd - end, "." + emptyMethod + "()");
            return true;
        }

        if (_g1963._g1979(line, end, ".Count > 0", false, false) || _g1963._g1979(line, end, ".Count != 0", false, false))
        {
            int countEnd = line.IndexOf('0', end) + 1;
            // The '!' is inserted before the expression at start, so start and end move by one to
            // keep pointing at the same text. 'list.Count > 0' becomes '!list.empty()'.
            line = _g815._g820(line, end, countEnd - end, "." + emptyMethod + "()").Insert(start, "!");
            start++;
            end++;
            return true;
        }

        return false;
    }

    // std::any: "x.GetType()" -> "x.type()"
    public static bool ConvertAnyMembers(ref string line, ref int start, ref int end)
    {
        if (end < line.Length && _g1963._g1979(line, end, ".GetType()", false, false))
        {
            line = _g815._g820(line, _g815.Copyright_LorriVik_g826(line, "GetType()", end), "GetType()".Length, "type()");
            return true;
        }

        return false;
    }

    // value-semantic types are passed by const reference (strings, collections, structs, stack types)
    public static bool IsPassedByReference(string cppTypeName, bool hasGenericPart)
    {
        // Stack types are checked first and are always passed by reference.
        if (TypeContexts.IsForStackType(cppTypeName))
            return true;

        // A generic type goes by reference only when it is a std:: collection and the collection
        // option is on.
        if (hasGenericPart)
            return _g815._g822(cppTypeName, "std::") && Options.Current.PassCollectionsByReference;

        // Among primitives, only strings go by reference, and only under the string option.
        // Numbers and bool stay by value.
        PrimitiveKind kind = _g2357._g2420(cppTypeName);
        if (kind != PrimitiveKind.None)
            return kind == PrimitiveKind.String && Options.Current.PassStringsByReference;

        // Other value types go by const reference, except names passing MemberRegistry._g124 or
        // ScopeStack._g1895 and method type parameters.
        return IsValueType(cppTypeName) && !MemberRegistry.Instance._g124(cppTypeName) && !ScopeStack.Instance._g1895(cppTypeName) && !ClassContext.Instance.MethodTypeParameters.Contains(cppTypeName);
    }

    // a type argument of a std::function signature
    public static string GetFunctionParameterType(string typeName)
    {
        // 'int' stays 'int', while a class 'Node' gives 'Node*'.
        string cppType = ToCppType(typeName);
        return cppType + GetRefOrPointer(typeName, false);
    }

    // integral std::format specifiers ('d', 'x', 'X') take the precision as zero padding
    public static bool IsZeroPaddedSpecifier(char specifier) => specifier == 'd' || specifier == 'x' || specifier == 'X';

    // the namespace of an unqualified type name
    public static string GetNamespace(string typeName, bool includeProjectTypes, out bool found)
    {
        // A project type counts as not found when includeProjectTypes is false.
        found = TypeConversion.TryFindType(typeName, 0, out string foundTypeName, out bool isProjectType) && (includeProjectTypes || !isProjectType);
        if (!found)
            return "";

        // Everything before the last dot is the namespace. For example, 'A.B.Widget' gives 'A.B',
        // and a name with no dot gives an empty namespace.
        int lastDot = foundTypeName.LastIndexOf('.');
        return lastDot > -1 ? foundTypeName.Substring(0, lastDot) : "";
    }

    // shared_ptr option: "new T(" -> "std::make_shared<T>("
    public static void ConvertToMakeShared(ref string line, ConversionType includes)
    {
        for (int newIndex = _g1963._g2005(line, "new", 0, true); newIndex > -1; newIndex = _g1963._g2005(line, "new", newIndex + 1, true))
        {
            int parenIndex = line.IndexOf('(', newIndex);
            // A 'new' with no '(' after it ends the scan for the rest of the line.
            if (parenIndex == -1)
                return;

            string typeName = line.Substring(newIndex + "new".Length, parenIndex - newIndex - "new".Length).Trim();
            // The text between 'new' and '(' must be one plain type name. Arrays, initializers,
            // names containing spaces (such as generics with several arguments), assignments and
            // value types are all skipped.
            if (typeName.Length == 0 || typeName.IndexOfAny(new[] { '[', '{', ' ', '=' }) > -1 || IsValueType(typeName))
                continue;

            // 'new Zoo.Node(1)' becomes 'std::make_shared<Zoo::Node>(1)'.
            line = _g815._g820(line, newIndex, parenIndex - newIndex, "std::make_shared<" + typeName.Replace(".", "::") + ">");
        }
    }

    // C# constraint keywords that have no C++ counterpart
    public static void RemoveUnsupportedConstraints(ref string constraintText)
    {
        // Each part is trimmed before it is compared, so 'class, notnull, new()' keeps 'class,
        // new()'. A list made only of removed keywords becomes empty.
        List<string> constraints = _g1963._g1999(constraintText, ',', false);
        constraints.RemoveAll(constraint => constraint.Trim() == "notnull" || constraint.Trim() == "unmanaged" || constraint.Trim() == "default");
        constraintText = string.Join(", ", constraints.ConvertAll(constraint => constraint.Trim()));
    }

    public static bool IsSpecialMember(string line, string memberName)
    {
        // True for the System.Object override names, Dispose, Finalize, and any line that contains
        // 'operator'.
        return memberName == "ToString" || memberName == "Equals" || memberName == "GetHashCode" || memberName == "Dispose" || memberName == "Finalize" || _g1963._g2005(line, "operator", 0, true) > -1;
    }

    public static bool HasNewModifier(string line)
    {
        // 'new' counts as a member modifier only when it comes before any '=' and no '(' follows
        // it.
        int newIndex = _g1963._g2005(line, "new", 0, true);
        // So 'public new void F()' gives true, while 'x = new Foo()' gives false because its 'new'
        // is after the '='.
        return newIndex > -1 && (line.IndexOf('=') == -1 || newIndex < line.IndexOf('=')) && !_g1963._g1979(line, newIndex + "new".Length, '(', true);
    }

    /// <summary>
    /// Both the name as given and its ToCppType form are tested, so 'Int32' style names and C++
    /// spellings both match when listed or mapped.
    /// </summary>
    public static bool IsIntegralType(string typeName) => Array.IndexOf(IntegralTypes, typeName) > -1 || Array.IndexOf(IntegralTypes, ToCppType(typeName)) > -1;

    // object fields used with 'lock' become std::mutex
    public static bool IsLockObject(string variableName) => variableName == LockObjectName || TypeDatabase.IsLockTarget(variableName);

    /// <summary>
    /// Only the two read-only marker names match, and only when they have type arguments.
    /// </summary>
    public static bool IsReadOnlyCollection(string typeName, bool isGeneric) => isGeneric && (typeName == "std::vector_readonly" || typeName == "std::map_readonly");

    public static bool IsValueType(string typeName)
    {
        // A primitive kind decides on its own: every primitive except object is a value type.
        PrimitiveKind kind = _g2357._g2420(typeName);
        if (kind != PrimitiveKind.None)
            return kind != PrimitiveKind.Object;

        // std:: types, stack types, names passing the two ScopeStack tests and method type
        // parameters are held by value, so they never get a '*'.
        if (_g815._g822(typeName, "std::") || TypeContexts.IsForStackType(typeName) || ScopeStack.Instance._g1895(typeName) || ScopeStack.Instance._g1893(typeName) || ClassContext.Instance.MethodTypeParameters.Contains(typeName))
            return true;

        // Reached only for non-primitive, non-std names. The project lookup comes first so that a
        // project type can shadow a library enum.
        TypeSymbol projectType = MemberRegistry.Instance.FindType(typeName);
        return projectType?.Kind is TypeKind.EnumType // project enums
            || (projectType == null && _g2569._g2570.IsEnumType(typeName)) // library enums, unless a project type has the name
            || MemberRegistry.Instance.FindDelegate(typeName, -1) != null || typeName.Replace("::", ".") is "System.Func" or "System.Action" // delegates are std::function values
            || TypeLookup.IsKnownQualifiedMember(typeName); // project and library structs
    }

    // locals of stack types are references when assigned from another instance ("T& x = list[i];")
    public static bool RequiresReference(string variableName, string typeName, string templateTypes, string arrayString, string value, out string updatedValue, List<string> lines, int lineIndex)
    {
        // Arrays, locals without an initializer and types not marked for reference locals are
        // never references.
        updatedValue = "";
        if (arrayString.Length > 0 || value.Length == 0 || !TypeContexts.LocalVariablesAreReferenceWherePossible(typeName))
            return false;

        // A value that is a 'new' expression or contains a call, such as 'Make()', never
        // qualifies.
        return !_g815._g822(value, "new ") && value.IndexOf('(') == -1 && _g1530._g1540(value, 0).Length > 0;
    }
}

// the numbered spelling of GeneralConverter, and the names DeclarationLineConversion and TypeName use
static class _g954
{
    /// <summary>
    /// Kept as const so the value stays a compile-time constant under this name.
    /// </summary>
    public const string _g1017 = GeneralConverter.GlobalClassName;
    public const string _g1030 = GeneralConverter.TimeSpanTypeName;
    /// <summary>
    /// The properties forward on each read, so they always reflect GeneralConverter's current
    /// per-type state.
    /// </summary>
    public static bool _g975 => GeneralConverter.DisposeUsed;
    public static bool _g985 => GeneralConverter.ConvertDisposeToDestructor;
    public static string _g979 => GeneralConverter.LockObjectName;
    public static void _g967(ref string line, List<string> lines, int index) => GeneralConverter.ConvertAnonymousMethod(ref line, lines, index);
    public static void _g968(ref string line, ref int insertIndex, List<string> lines) => GeneralConverter.ConvertStaticLockObject(ref line, ref insertIndex, lines);
    public static void _g969(string line, List<string> lines, int index, ref int insertIndex) => GeneralConverter.InsertCaseGuard(line, lines, index, ref insertIndex);
    public static bool Copyright_LorriVik_g976(StringBuilder output, ref string currentAccessSpecifier, string indent) => GeneralConverter.WriteDefaultAccessSpecifier(output, ref currentAccessSpecifier, indent);
    public static void _g980(string name) => GeneralConverter.RegisterNonPointerVariable(name);
    public static bool _g982(string line, int newIndex) => GeneralConverter.IsValueTypeCreation(line, newIndex);
    public static void Copyright_LorriVik_g986(ref string line) => GeneralConverter.RemoveDeclarationOnlyKeywords(ref line);
    /// <summary>
    /// The BeginType entry point under this name; the per-type properties above mean only what they
    /// should after it runs.
    /// </summary>
    public static void _g987(string typeName) => GeneralConverter.BeginType(typeName);
    public static void _g989(ref string line) => GeneralConverter.ConvertThisAccess(ref line);
    public static void _g990(ref string line) => GeneralConverter.ConvertTypeOf(ref line);
    public static void _g995(ref string line) => GeneralConverter.RemoveTrailingSpecifiers(ref line);
    public static string _g998(string symbol) => GeneralConverter.FormatRefOrPointer(symbol);
    public static string _g999(string cppTypeName, bool isByReference) => GeneralConverter.GetRefOrPointer(cppTypeName, isByReference);
    public static string _g1000(string line) => GeneralConverter.GetAccessModifier(line);
    public static void _g1002(ref string line) => GeneralConverter.ConvertStructThisAssignment(ref line);
    public static string _g1003(string typeName, string arraySuffix, string genericPart, string pointerSymbol) => GeneralConverter.GetArrayTypeName(typeName, arraySuffix, genericPart, pointerSymbol);
    public static void _g1004(ref string line) => GeneralConverter.ConvertBaseReferences(ref line);
    public static void _g1007(ref string line, List<string> lines, int bodyStart, int bodyEnd, out string memberInitializers) => GeneralConverter.ExtractMemberInitializers(ref line, lines, bodyStart, bodyEnd, out memberInitializers);
    public static string _g1008(string typeName) => GeneralConverter.ToCppType(typeName);
    public static bool _g1010(ref string line) => GeneralConverter.ConvertFixedStatement(ref line);
    public static void Copyright_LorriVik_g1011(ref string line, bool isMember, bool isTypeHeader, bool isDelegate, bool isAccessor, bool forceWrite, StringBuilder output, ref string currentAccessSpecifier) => GeneralConverter.WriteAccessSpecifier(ref line, isMember, isTypeHeader, isDelegate, isAccessor, forceWrite, output, ref currentAccessSpecifier);
    public static void _g1012(ref string line, string memberIndent) => GeneralConverter.RemoveMemberIndent(ref line, memberIndent);
    public static void _g1015(ref string line) => GeneralConverter.RemoveNullForgivingOperators(ref line);
    public static void Copyright_LorriVik_g1016(string cppTypeName, bool isString, bool passedByConstReference, bool isOperator, bool isByReference, bool isSetterValue, bool isCopyConstructorParameter, out bool addConst, out bool addReference) => GeneralConverter.GetConstAndReference(cppTypeName, isString, passedByConstReference, isOperator, isByReference, isSetterValue, isCopyConstructorParameter, out addConst, out addReference);
    public static void _g1019(ref string trailingComment) => GeneralConverter.AddSameNameBaseClassNote(ref trailingComment);
    public static void Copyright_LorriVik_g1021(ref string line, int newIndex, string dimensions, int bracketIndex, int closeBracket, string typeName, string genericArgs) => GeneralConverter.ConvertArrayCreationToVector(ref line, newIndex, dimensions, bracketIndex, closeBracket, typeName, genericArgs);
    public static void _g1022(ref string line, int newIndex, string dimensions, int bracketIndex, int closeBracket, string typeName, string genericArgs) => GeneralConverter.ConvertArrayCreation(ref line, newIndex, dimensions, bracketIndex, closeBracket, typeName, genericArgs);
    public static void _g1025(ref string line, ref int newIndex, string cppType, string genericText, int parenIndex, int argumentsClose) => GeneralConverter.ConvertNewArgument(ref line, ref newIndex, cppType, genericText, parenIndex, argumentsClose);
    public static string Copyright_LorriVik_g1026(string typeName, string genericPart, bool constructValueTypes) => GeneralConverter.GetDefaultValue(typeName, genericPart, constructValueTypes);
    /// <summary>
    /// Overload of the same name taking a primitive kind, mirroring the two GetDefaultValue
    /// overloads.
    /// </summary>
    public static string Copyright_LorriVik_g1026(PrimitiveKind kind) => GeneralConverter.GetDefaultValue(kind);
    public static void _g1027(ref string arraySuffix, ref string typeName, ref string genericPart) => GeneralConverter.ConvertArrayToVector(ref arraySuffix, ref typeName, ref genericPart);
    public static string _g1029(string line, int braceIndex) => GeneralConverter.GetInitializerDimensions(line, braceIndex);
    public static void Copyright_LorriVik_g1031(string line, List<string> lines, int index) => GeneralConverter.RegisterStaticConstructor(line, lines, index);
    public static void _g1034(ref string line, ConversionType includes) => GeneralConverter.ConvertToMakeShared(ref line, includes);
    public static void _g1035(ref string constraintText) => GeneralConverter.RemoveUnsupportedConstraints(ref constraintText);
    public static void Copyright_LorriVik_g1036(ref string line, bool inConstructor) => GeneralConverter.ConvertThisValue(ref line, inConstructor);
    public static void _g1037(string indent, StringBuilder output, string typeName, string baseClassName, List<string> lines, int index) => GeneralConverter.WriteSharedFromThis(indent, output, typeName, baseClassName, lines, index);
    public static void Copyright_LorriVik_g1041(ref string line, string name, ref int start, ref int end) => GeneralConverter.ConvertStringLength(ref line, name, ref start, ref end);
    public static string _g1047(string namespaceName, string typeName, string templatePrefix, bool includeNamespace) => GeneralConverter.GetForwardDeclaration(namespaceName, typeName, templatePrefix, includeNamespace);
    public static void _g1052(ref string getterLine) => GeneralConverter.RemoveReadonlyAccessor(ref getterLine);
    public static void _g1054(ref string line, ref int start, ref int end) => GeneralConverter.ConvertNotFoundComparison(ref line, ref start, ref end);
    public static void _g1055(string line, out string whileCondition) => GeneralConverter.GetWhileCondition(line, out whileCondition);
    public static bool Copyright_LorriVik_g1056(string expression) => GeneralConverter.NeedsToStringHelper(expression);
    public static bool _g1057(ref string line, ref int start, ref int end, string emptyMethod) => GeneralConverter.ConvertEmptyTest(ref line, ref start, ref end, emptyMethod);
    public static bool _g1058(ref string line, ref int start, ref int end) => GeneralConverter.ConvertAnyMembers(ref line, ref start, ref end);
    public static bool _g1059(string cppTypeName, bool hasGenericPart) => GeneralConverter.IsPassedByReference(cppTypeName, hasGenericPart);
    public static string _g1060(string typeName) => GeneralConverter.GetFunctionParameterType(typeName);
    public static bool Copyright_LorriVik_g1061(char specifier) => GeneralConverter.IsZeroPaddedSpecifier(specifier);
    public static string _g465(string typeName, bool includeProjectTypes, out bool found) => GeneralConverter.GetNamespace(typeName, includeProjectTypes, out found);
}

static class CppTypes
{
    /// <summary>
    /// Each member only forwards, so a behaviour change belongs in GeneralConverter, where all the
    /// forwarders see it.
    /// </summary>
    public static string FormatPointerSymbol(string symbol) => GeneralConverter.FormatRefOrPointer(symbol);
    public static string GetPointerSymbol(string cppTypeName, bool isByReference) => GeneralConverter.GetRefOrPointer(cppTypeName, isByReference);
    public static string GetArrayType(string cppTypeName, string arraySuffix, string genericPart, string pointerSymbol) => GeneralConverter.GetArrayTypeName(cppTypeName, arraySuffix, genericPart, pointerSymbol);
    public static string GetAccessModifier(string line) => GeneralConverter.GetAccessModifier(line);
    public static bool IsPassedByReference(string cppTypeName, bool hasGenericPart) => GeneralConverter.IsPassedByReference(cppTypeName, hasGenericPart);
    public static void GetConstAndReference(string cppTypeName, bool isString, bool passedByConstReference, bool isOperator, bool isByReference, bool isSetterValue, bool isCopyConstructorParameter, out bool addConst, out bool addReference) => GeneralConverter.GetConstAndReference(cppTypeName, isString, passedByConstReference, isOperator, isByReference, isSetterValue, isCopyConstructorParameter, out addConst, out addReference);
    public static void ConvertArrayToVector(ref string arraySuffix, ref string typeName, ref string genericPart) => GeneralConverter.ConvertArrayToVector(ref arraySuffix, ref typeName, ref genericPart);
    public static bool IsSpecialMember(string line, string memberName) => GeneralConverter.IsSpecialMember(line, memberName);
}

static class TypeMap
{
    /// <summary>
    /// Forwards to GeneralConverter.ToCppType with no changes.
    /// </summary>
    public static string ToCppType(string typeName) => GeneralConverter.ToCppType(typeName);
}

// the member registry's declaration helpers (names of declared locals, types and fields of the current type)
static class DeclarationHelper
{
    /// <summary>
    /// This class only adds to its two sets, so IsLocalName answers for any name registered so far.
    /// </summary>
    private static readonly HashSet<string> LocalNames = new HashSet<string>();
    /// <summary>
    /// Keys are qualified names followed by their formatted type parameters.
    /// </summary>
    private static readonly HashSet<string> TypeNames = new HashSet<string>();

    public static void RegisterLocalName(string name) => LocalNames.Add(name);

    public static bool IsLocalName(string name) => LocalNames.Contains(name);

    public static void MarkDisposeUsed() => GeneralConverter.MarkDisposeUsed();

    public static void RegisterTypeName(string namespaceName, string nestedTypeName, string name, string modifiers, string documentation, bool isPartial, IReadOnlyList<string> genericParameters)
    {
        // The dot goes between namespace and nested name only when both are present. 'Zoo' with
        // 'Outer' and name 'Cage' gives 'Zoo.Outer.Cage', and both empty gives 'Cage'.
        string qualifier = namespaceName + (namespaceName.Length > 0 && nestedTypeName.Length > 0 ? "." : "") + nestedTypeName;
        TypeNames.Add((qualifier.Length > 0 ? qualifier + "." : "") + name + Generics.FormatTypeParameters(genericParameters));
    }

    public static IReadOnlyList<string> GetStaticFieldNames(Dictionary<string, List<LorriVik_Conversion_Logic.VariableDeclaration>> fields) => GetFieldNames(fields, true);

    public static IReadOnlyList<string> GetInstanceFieldNames(Dictionary<string, List<LorriVik_Conversion_Logic.VariableDeclaration>> fields) => GetFieldNames(fields, false);

    // "static x" / "y": the fields of the current type as declared
    public static IReadOnlyList<string> GetFieldDeclarations(Dictionary<string, List<LorriVik_Conversion_Logic.VariableDeclaration>> fields)
    {
        List<string> declarations = new List<string>();
        // Fields are looked up under the current type's ScopeStack key; a type with no entry gives
        // an empty list.
        if (fields.TryGetValue(ScopeStack.Instance._g1917, out List<LorriVik_Conversion_Logic.VariableDeclaration> typeFields))
        {
            foreach (LorriVik_Conversion_Logic.VariableDeclaration field in typeFields)
                declarations.Add((field.IsStatic ? "static " : "") + (field.NewName.Length > 0 ? field.NewName : field.Name));
        }

        return declarations;
    }

    // the locals of a finished member: 'using' resources on the stack end their lifetime, owned pointers are deleted (Dispose -> delete option)
    public static void WriteLocalDeclarations(List<LorriVik_Conversion_Logic.VariableDeclaration> locals, int indentLevel, StringBuilder output, bool isStatic, string typeName, bool isMember)
    {
        // Writes nothing unless Dispose is being converted to deletion.
        if (!GeneralConverter.ConvertDisposeToDestructor)
            return;

        // A local is noted only when it belongs to the block that is ending and matches the static
        // and member flags. Parameters, locals of outer blocks (ScopeDepth below indentLevel) and
        // names not registered as stack-held are skipped.
        foreach (LorriVik_Conversion_Logic.VariableDeclaration local in locals)
        {
            // only the locals of the block that ends (DeclarationWriter removes them next)
            if (local.IsParameter || local.ScopeDepth < indentLevel || local.IsStatic != isStatic || local.IsMember != isMember || !GeneralConverter.IsNonPointerVariable(local.Name))
                continue;

            // Each qualifying local gets one comment line at the block's indentation; no statement
            // is emitted for it.
            output.Append("\r\n" + _g1963.Copyright_LorriVik_g2026(indentLevel) + "// '" + local.Name + "' is destroyed at the end of its scope");
        }
    }

    private static IReadOnlyList<string> GetFieldNames(Dictionary<string, List<LorriVik_Conversion_Logic.VariableDeclaration>> fields, bool isStatic)
    {
        List<string> names = new List<string>();
        // The same lookup as GetFieldDeclarations. It returns an empty list when the current type
        // has no fields recorded.
        if (fields.TryGetValue(ScopeStack.Instance._g1917, out List<LorriVik_Conversion_Logic.VariableDeclaration> typeFields))
        {
            foreach (LorriVik_Conversion_Logic.VariableDeclaration field in typeFields)
            {
                // The declared Name is returned, not NewName, so a renamed field appears here
                // under its C# name.
                if (field.IsStatic == isStatic)
                    names.Add(field.Name);
            }
        }

        return names;
    }
}
