/*
 * Models how a converted variable is written in C++ and rewrites the places where it is used.
 * ConvertedType holds a variable's type parts and decides whether it is a class held through a
 * smart pointer; its ConvertReference first lets Types.TypeName convert .NET member calls and then
 * turns the following '.' into '->'. DelegateSignature and MethodDeclaration describe project
 * delegates, whose invocations are renamed to the variable's new name. IdentifierMatcher decides
 * from the qualifier before a word and from MemberRegistry's locals whether the word refers to the
 * variable. The smaller classes track assignments, strip namespace-scope access modifiers, rename
 * enums named like C++ fundamental types and answer scope questions through MemberRegistry.
 */
global using TypeDetails = CSharpToCPlusLogic.Handlers.Symbols.DeclaredType;
global using CodeOrigin = CSharpToCPlusLogic.Handlers.Symbols.CodeSource;
global using ReferenceScope = CSharpToCPlusLogic.Handlers.Symbols.SearchScope;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LorriVik_Conversion_Logic;

// The C++ form of a variable's type: how references to the variable are written.
sealed class ConvertedType
{
    /// <summary>
    /// OriginalTypeName is the spelling used for registry lookups, while TypeName goes through
    /// GeneralConverter.ToCppType for the value-type test in IsClassType.
    /// </summary>
    public string OriginalTypeName { get; }
    public string TypeName { get; }
    public string LeadingText { get; }
    public string TrailingText { get; }
    public bool IsConstType { get; }
    public bool IsPointer { get; }
    public bool IsReference { get; }
    public bool IsArray { get; }
    public TypeDetails GenericParameter { get; }
    public bool IsSmartPointer { get; }
    public bool IsNullable { get; }
    /// <summary>
    /// Set after construction for foreach loop variables; ConvertReference uses it for the pair
    /// handling.
    /// </summary>
    public bool IsForEachVariable { get; set; }
    public bool IteratesKeys { get; set; } // 'foreach (var k in d.Keys)': k stands for the pair, read as k.first
    public bool IteratesValues { get; set; } // 'foreach (var v in d.Values)': v stands for the pair, read as v.second

    public ConvertedType(string originalTypeName, string typeName, string leadingText, string trailingText, bool isConstType, bool isPointer, bool isReference, bool isArray, TypeDetails genericParameter, bool useSmartPointers, bool isNullable)
    {
        // Null text parts become "", so the later Length checks and comparisons need no null
        // tests.
        OriginalTypeName = originalTypeName ?? "";
        TypeName = typeName ?? "";
        LeadingText = leadingText ?? "";
        TrailingText = trailingText ?? "";
        IsConstType = isConstType;
        IsPointer = isPointer;
        IsReference = isReference;
        IsArray = isArray;
        // A missing generic parameter becomes an empty TypeDetails, so the property is never null.
        GenericParameter = genericParameter ?? new TypeDetails();
        // A smart pointer applies only to a class type held by value: not already a pointer or
        // reference and without trailing text such as "[]", with either the argument or the global
        // option turning it on. IsClassType reads the properties assigned above, so they must be
        // set before this line.
        IsSmartPointer = (useSmartPointers || Options.Current.UseSmartPointers) && IsClassType && !isPointer && !isReference && TrailingText.Length == 0;
        IsNullable = isNullable;
    }

    public string _g353 => TypeName;
    public string Copyright_LorriVik_g691 => LeadingText;
    public string _g374 => TrailingText;
    /// <summary>
    /// True for either kind of pointer, raw or smart.
    /// </summary>
    public bool _g2799 => IsSmartPointer || IsPointer;
    /// <summary>
    /// The same text as LeadingText, read as the type's generic argument list.
    /// </summary>
    public string GenericArguments => LeadingText;
    /// <summary>
    /// Computed on each read by a registry lookup.
    /// </summary>
    public bool IsDelegate => TryGetDelegateSignature(out _);

    // a project class or a library class (not a value type, enum or primitive)
    public bool IsClassType => TypeName.Length > 0 && !IsConstType && !GeneralConverter.IsValueType(GeneralConverter.ToCppType(TypeName))
        && (MemberRegistry.Instance.IsClass(OriginalTypeName, -1) || (_g2357._g2428(OriginalTypeName) == PrimitiveKind.None && !MemberRegistry.Instance._g124(OriginalTypeName) && !IsValueTypeName(OriginalTypeName)));

    private static bool IsValueTypeName(string typeName)
    {
        // Only a registered .NET struct counts; an unknown name gives null and so false.
        TypeSymbol type = MemberRegistry.Instance.FindType(typeName);
        return type != null && type.Kind == TypeKind.DotNetStructType;
    }

    // the variable's type is a project delegate
    public bool TryGetDelegateSignature(out DelegateSignature signature)
    {
        // The signature stays null whenever false is returned.
        signature = null;
        if (OriginalTypeName.Length == 0)
            return false;
        // Without leading text the type argument count is 0; otherwise the numbered helper counts
        // it.
        int typeArgumentCount = LeadingText.Length > 0 ? _g1512.Copyright_LorriVik_g1521(LeadingText) : 0;
        // Looked up by the original name; when nothing is found the type is not a project
        // delegate.
        CSharpToCPlusLogic._g2747 delegateSymbol = MemberRegistry.Instance.FindDelegate(OriginalTypeName, -1);
        if (delegateSymbol == null)
            return false;
        signature = new DelegateSignature(delegateSymbol, typeArgumentCount);
        return true;
    }

    // member access through a variable held by pointer is written with '->'
    public static void ConvertReference(ConvertedType type, ref string line, ref int startIndex, ref int endIndex, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
    {
        // the members of .NET types ("items.Add(x)" -> "items.push_back(x)"): ConvertedType is TypeName (TypeName) by shape
        int unusedIndex = -1;
        // .NET member calls are converted first, for example "items.Add(x)" to
        // "items.push_back(x)", and startIndex and endIndex may move as the line changes; the ref
        // index passed here is a local whose result is discarded.
        Types.TypeName.ConvertMemberAccess(new Types.TypeName(type.OriginalTypeName, type.TypeName, type.LeadingText, type.TrailingText, false, type.IsForEachVariable && type.GenericArguments.Length > 0, false, false, type.GenericParameter, false, false), ref line, ref startIndex, ref endIndex, pendingLines, lineNumber, ref unusedIndex, context._g2679, context);
        if (type.IteratesKeys || type.IteratesValues) // 'k' of 'foreach (string k in d.Keys)' is the pair: 'k.Length' -> 'k.length()' above -> 'k.first.length()'
            Types.TypeName.ConvertMemberAccess(new Types.TypeName(type.OriginalTypeName, type.TypeName, type.LeadingText, type.TrailingText, false, true, type.IteratesKeys, type.IteratesValues, type.GenericParameter, false, false), ref line, ref startIndex, ref endIndex, pendingLines, lineNumber, ref unusedIndex, context._g2679, context);
        // A foreach variable already followed by ".second" has its end moved past it, so the
        // decision below looks at what follows the pair's value.
        bool isPairValue = type.IsForEachVariable && string.CompareOrdinal(line, endIndex, ".second", 0, ".second".Length) == 0; // 'pair.second.Label'
        if (isPairValue)
            endIndex += ".second".Length;
        // endIndex - 1 is the last character of the matched reference, so a ']' there means an
        // indexed element.
        bool isClassElement = endIndex < line.Length && (line[endIndex - 1] == ']' || isPairValue) && Options.Current.UseSmartPointers && IsElementOfClass(type); // 'dogs[0].Bark()', 'books[0].AddAuthor()'
        bool isClassVariable = type.IsClassType && !type.IsReference && type.TrailingText.Length == 0; // held by a smart pointer, or by a raw one without UseSmartPointers
        // Nothing changes when the reference ends the line or none of the three cases applies.
        if (endIndex >= line.Length || !(isClassVariable || type.IsPointer || isClassElement))
            return;
        // Spaces after the reference are skipped, so "dog .Bark()" also has its '.' replaced.
        int next = endIndex;
        while (next < line.Length && line[next] == ' ')
            next++;
        // A '.' followed by a digit is left alone; otherwise the single '.' is replaced by "->":
        // "dog.Bark()" becomes "dog->Bark()".
        if (next < line.Length && line[next] == '.' && (next + 1 >= line.Length || !char.IsDigit(line[next + 1])))
            line = line.Remove(next, 1).Insert(next, "->");
    }

    // is the element of the array or collection (the last type argument: 'List<Book>', 'Dictionary<string, Book>') a class?
    private static bool IsElementOfClass(ConvertedType type)
    {
        // The last generic argument is taken as the element, such as the value type of
        // "Dictionary<string, Book>"; when there is none the name is "".
        string elementTypeName = Generics.SplitArguments(type.GenericArguments).LastOrDefault() ?? "";
        // An array (trailing text "[]") uses the variable's own type; otherwise an element already
        // written as "std::shared_ptr<...>" is a class, and any other non-empty name is tested by
        // building a plain ConvertedType for it.
        return type.TrailingText == "[]" ? type.IsClassType : elementTypeName.StartsWith("std::shared_ptr<") || (elementTypeName.Length > 0 && new ConvertedType(elementTypeName, elementTypeName, "", "", false, false, false, false, null, false, false).IsClassType);
    }
}

// the signature of a project delegate, for variables of delegate type
sealed class DelegateSignature
{
    public IReadOnlyList<ConvertedParameter> Parameters { get; }
    public string ReturnType { get; }
    public string MappedReturnType { get; }
    public string Modifiers { get; }
    public int GenericParameterCount { get; }
    public int MaxParameters { get; }
    public int MinParameters { get; }
    public string GenericParameters => Modifiers;
    public bool ReturnsValue { get; }

    public DelegateSignature(CSharpToCPlusLogic._g2747 delegateSymbol, int genericParameterCount)
    {
        Parameters = delegateSymbol.Parameters;
        // A value-returning delegate gets its qualified name as ReturnType and "auto" as the
        // mapped form; a void one gets "void" for both.
        ReturnType = delegateSymbol.ReturnsValue ? delegateSymbol.QualifiedName : "void";
        MappedReturnType = delegateSymbol.ReturnsValue ? "auto" : "void";
        // Modifiers and GenericParameters hold the same value, the symbol's generic parameter
        // text.
        Modifiers = delegateSymbol.GenericParameters;
        // The count comes from the caller, the type arguments counted where the variable is used,
        // not from the symbol.
        GenericParameterCount = genericParameterCount;
        MaxParameters = delegateSymbol.Copyright_LorriVik_g366;
        MinParameters = delegateSymbol._g367;
        ReturnsValue = delegateSymbol.ReturnsValue;
    }
}

// a delegate-typed variable's invocations, converted like calls of a method
sealed class MethodDeclaration
{
    public string Name { get; }
    public string NewName { get; }
    public IReadOnlyList<ConvertedParameter> Parameters { get; }

    public MethodDeclaration(string name, string ownerClassName, string scopeName, bool isPublic, bool isInternal, string mappedTypeName, string leadingText, string trailingText,
        IReadOnlyList<ConvertedParameter> parameters, bool isStatic, bool isVirtual, bool isAbstract, bool isOverride, bool isExtern, string returnType, string mappedReturnType,
        string modifiers, bool isOperator, bool useSmartPointers, string typeName, RenameReason renameKind, string newName, bool isConstructor, bool isProperty,
        bool isIndexer, bool isExtension, bool isGeneric)
    {
        Name = name;
        // A null new name becomes "", which ConvertUsage reads as no rename.
        NewName = newName ?? "";
        Parameters = parameters;
    }

    /// <summary>
    /// A null parameter list gives an empty list rather than null.
    /// </summary>
    public IReadOnlyList<string> ParameterTypes => Parameters?.Select(parameter => parameter.RawTypeName).ToList() ?? new List<string>();

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the copy shares the same Parameters list instance.
    /// </summary>
    public MethodDeclaration Copy => (MethodDeclaration)MemberwiseClone();

    // 'name(' or 'name.Invoke(' at the index: the invocation keeps the variable's (new) name
    public bool ConvertUsage(ref string line, string invokedName, string typeArgs, string arrayOrPointerText, LineContext context, List<string> pendingLines, int lineNumber,
        ref int insertIndex, ref int startIndex, ref int index, ref int endIndex)
    {
        // Returns false unless invokedName stands exactly at index; the bounds are checked before
        // the ordinal compare.
        if (index < 0 || index + invokedName.Length > line.Length || string.CompareOrdinal(line, index, invokedName, 0, invokedName.Length) != 0)
            return false;
        // Worked: Name "handler", NewName "handler_Renamed" and a call at 4 in "    handler(x)"
        // replace the word, and index and endIndex become 4 + 15 = 19, the position of the '('.
        string replacement = (NewName.Length > 0 ? NewName : Name);
        line = line.Remove(index, invokedName.Length).Insert(index, replacement);
        index += replacement.Length;
        endIndex = index;
        return true;
    }

    public void ConvertUsages(ref string line, string invokedName, ReferenceScope scope, string className, bool isStaticContext, List<string> pendingLines, int lineNumber,
        ref int insertIndex, LineContext context)
    {
        // Nothing to do when the written name is already the final one.
        if (invokedName == Name && NewName.Length == 0)
            return;
        int index = -1;
        // Each search starts after the previous hit; since ConvertUsage moves index past the
        // inserted name, a replacement that contains the old name is not matched again.
        while ((index = TextUtils.FindToken(line, invokedName, index + 1)) > -1)
        {
            int after = index + invokedName.Length;
            // Only a word directly followed by '(' counts as an invocation, so "handler (x)" with
            // a space is left as it is.
            if (after < line.Length && line[after] == '(')
            {
                int start = index;
                int end = after;
                ConvertUsage(ref line, invokedName, "", "", context, pendingLines, lineNumber, ref insertIndex, ref start, ref index, ref end);
            }
        }
    }
}

// whether a local is assigned after its declaration (locals never reassigned can be declared const)
sealed class UsageTracker
{
    /// <summary>
    /// IsAssignedInMember can only be true together with IsAssigned.
    /// </summary>
    public bool IsAssigned { get; private set; }
    public bool IsAssignedInMember { get; private set; }
    public int UsageCount { get; private set; }

    public void RecordUsage(string line, string name, int startIndex, int endIndex, int declarationIndex, bool isStaticContext)
    {
        // Every call counts as a use, whether or not it assigns.
        UsageCount++;
        // Assignment is read from the text around the name: after it a plain '=' (not '=='), '+=',
        // '-=', '*=', '/=', '++' or '--'; before it '++', '--', 'ref ' or 'out '. "x = 1", "++x"
        // and "F(out x)" count; "x == 1" does not.
        if (Regex.IsMatch(line.Substring(endIndex), @"^\s*(=(?!=)|\+=|-=|\*=|/=|\+\+|--)") || Regex.IsMatch(line.Substring(0, startIndex), @"(\+\+|--|\bref\s+|\bout\s+)$"))
            RecordAssignment(true);
    }

    public void RecordAssignment(bool inMember)
    {
        // Once set, neither flag is cleared; a later call with false leaves IsAssignedInMember as
        // it was.
        IsAssigned = true;
        if (inMember)
            IsAssignedInMember = true;
    }
}

// names with a special meaning inside members
static class SpecialNames
{
    public const string ImplicitValue = "value";
    public const string ImplicitThis = "this";
}

static class ListUtils
{
    /// <summary>
    /// A null source returns the fallback list itself; otherwise the result is a new list with the
    /// same items.
    /// </summary>
    public static List<T> Copy<T>(List<T> source, List<T> fallback) => source != null ? new List<T>(source) : fallback;
}

// does the name at the index refer to the variable (and not to a member of another object)?
static class IdentifierMatcher
{
    private static bool IsWordAt(string line, string name, int index)
    {
        // A whole-word match: the characters on either side must not be letters, digits or '_', so
        // "count" is found in "count + 1" but not in "counter" or "my_count".
        if (index < 0 || index + name.Length > line.Length || string.CompareOrdinal(line, index, name, 0, name.Length) != 0)
            return false;
        int after = index + name.Length;
        return (index == 0 || !(char.IsLetterOrDigit(line[index - 1]) || line[index - 1] == '_'))
            && (after >= line.Length || !(char.IsLetterOrDigit(line[after]) || line[after] == '_'));
    }

    private static string QualifierBefore(string line, int index)
    {
        // Spaces before the name are skipped, then a '.', '->' or '::' marks a qualifier; anything
        // else gives null, meaning the name stands alone.
        int before = index - 1;
        while (before > -1 && line[before] == ' ')
            before--;
        // before > 0 means a '.' in the first column is not taken as a qualifier, since no word
        // can precede it.
        if (before > 0 && line[before] == '.')
            return Identifier.QualifiedWordBefore(line, before - 1);
        if (before > 0 && line[before] == '>' && line[before - 1] == '-')
            return Identifier.QualifiedWordBefore(line, before - 2);
        if (before > 0 && line[before] == ':' && line[before - 1] == ':')
            return Identifier.QualifiedWordBefore(line, before - 2);
        return null;
    }

    public static bool MatchVariable(string line, string name, int index, ReferenceScope scope, bool isStatic, string scopeName, int scopeDepth, List<string> enclosingScopes,
        out string typeArgs, out int startIndex, out int endIndex, bool qualifiedOnly, string className, bool isStaticContext, CodeOrigin origin, bool isProperty)
    {
        typeArgs = "";
        startIndex = index;
        endIndex = index + name.Length;
        // The outs are set before the checks, so they hold the bare word span even when false is
        // returned.
        if (!IsWordAt(line, name, index) || CodeText.IsInsideLiteral(line, index))
            return false;
        string qualifier = QualifierBefore(line, index);
        // A Global reference must be written through the class or scope name, in full or as its
        // last segment: with className "App.Config", "Config.name" matches.
        if (scope == ReferenceScope.Global)
        {
            // reached through its type: Type.name
            if (qualifier == null || !(qualifier == className || className.EndsWith("." + qualifier, StringComparison.Ordinal) || scopeName == qualifier || scopeName.EndsWith("." + qualifier, StringComparison.Ordinal)))
                return false;
            // The start moves back over the qualifier and its separator: "Config.name" with the
            // name at 7 gives 7 - 6 - 1 = 0.
            startIndex = index - qualifier.Length - 1;
            return true;
        }
        // Other scopes accept only a bare name or "this.name".
        if (qualifier != null && qualifier != "this")
            return false;
        // a local of the same name hides the field (this.name stays as written)
        if (scope == ReferenceScope.ClassLevel && MemberRegistry.Instance._g2068(name))
            return false;
        // In a static context "this.name" for an instance member is refused; every other case that
        // reached here matches.
        return !(isStaticContext && !isStatic && qualifier == "this");
    }

    public static bool MatchDelegateInvocation(string line, string name, int index, ReferenceScope scope, string scopeName, int scopeDepth, List<string> enclosingScopes,
        out string typeArgs, out int startIndex, out int endIndex, out string arrayOrPointerText, bool qualifiedOnly, string className, IReadOnlyList<string> parameterTypes,
        bool isStaticContext, CodeOrigin origin, object context, bool isProperty, bool isIndexer, bool isOperator, bool isExtension)
    {
        arrayOrPointerText = "";
        // A Global delegate is matched as a class-level one, so the bare name is accepted, and the
        // static flag is passed as false.
        if (!MatchVariable(line, name, index, scope == ReferenceScope.Global ? ReferenceScope.ClassLevel : scope, false, scopeName, scopeDepth, enclosingScopes, out typeArgs, out startIndex, out endIndex, qualifiedOnly, className, isStaticContext, origin, isProperty))
            return false;
        int next = endIndex;
        while (next < line.Length && line[next] == ' ')
            next++;
        // An invocation needs a '(' after the name, with spaces allowed: "onDone (x)" matches.
        return next < line.Length && line[next] == '(';
    }

    // a local is not referenced when the word is a member of something else
    public static bool IsLocalReference(string line, string name, int index, bool isStaticContext, bool isDeclaration)
    {
        // Any qualifier before the word ('.', '->' or '::') means it belongs to another object;
        // "this.x" is not a local reference either.
        return IsWordAt(line, name, index) && !CodeText.IsInsideLiteral(line, index) && QualifierBefore(line, index) == null;
    }
}

// the names in scope of the member being converted: locals that shadow fields
sealed class ScopeTracker
{
    public static ScopeTracker Instance { get; } = new ScopeTracker();

    public bool IsNameInUse(string name) => MemberRegistry.Instance._g2068(name);

    /// <summary>
    /// A rename conflicts only when the new name differs and MemberRegistry already holds a member
    /// of that name.
    /// </summary>
    public bool IsNameConflict(string name, string newName) => newName != name && MemberRegistry.Instance.HasMember(newName);

    public bool IsShadowedByLocal(string name) => MemberRegistry.Instance._g2068(name);

    // a member of the type named after a nested type's name: Outer::member
    public void ConvertMemberAccess(ref string line, int index, string className, List<string> pendingLines, int lineNumber, ref int insertIndex, bool isStaticContext, LineContext context)
    {
        // index > 1 leaves room for the '.' and at least one character of a qualifier before it.
        if (index > 1 && line[index - 1] == '.' && className.Length > 0)
        {
            string qualifier = Identifier.QualifiedWordBefore(line, index - 2);
            // Only the last segment of className is compared: with className "Outer.Inner",
            // "Inner.member" becomes "Inner::member".
            if (qualifier == className.Substring(className.LastIndexOf('.') + 1))
                line = line.Remove(index - 1, 1).Insert(index - 1, "::");
        }
    }
}

// an auto-property whose backing field VariableDeclaration.FromProperty declares
sealed class PropertyDeclaration
{
    public string Name { get; }
    public string Declaration { get; }
    public bool IsStatic { get; }
    public bool IsPublic { get; }
    public bool IsInternal { get; }
    public string ScopeName { get; }

    public PropertyDeclaration(string name, string declaration, bool isStatic, bool isPublic, bool isInternal, string scopeName)
    {
        Name = name;
        Declaration = declaration;
        IsStatic = isStatic;
        IsPublic = isPublic;
        IsInternal = isInternal;
        ScopeName = scopeName;
    }

    // the property's type, split into name, generic part and array suffix
    public void SplitType(out string typeName, out string genericPart, out string arraySuffix, out bool isExtern)
    {
        // The return-type part of the declaration is the property's type; 'extern' anywhere as a
        // whole word sets isExtern.
        string typeText = StatementSupport.GetReturnType(Declaration);
        isExtern = Regex.IsMatch(Declaration, @"\bextern\b");
        Copyright_LorriVik_g2121._g2163(typeText, out typeName, out genericPart, out arraySuffix);
    }
}

// the resolution of a type name as written to the library type it names
static class TypeResolver
{
    /// <summary>
    /// True only when the resolver's result equals fullName exactly.
    /// </summary>
    public static bool ResolvesTo(string typeName, string fullName) => _g2569._g2570.ResolveTypeName(typeName, 0) == fullName;

    public static PrimitiveKind GetPrimitiveKind(string typeName) => _g2357._g2420(typeName);
}

// the library types a type declaration names as base types (registered while its header is converted)
static class TypeReferences
{
    private static readonly HashSet<string> referencedTypes = new HashSet<string>();

    public static void Register(string typeName, int typeArgumentCount)
    {
        // Stored as the name, a backtick and the argument count, so "List" with 1 gives "List`1";
        // repeated registrations keep one entry.
        referencedTypes.Add(typeName + "`" + typeArgumentCount);
    }
}

// a type declared at namespace scope: C++ has no access modifiers there
static class NamespaceScope
{
    private static readonly string[] accessModifiers = { "public ", "internal ", "private ", "protected ", "file " };

    public static void Apply(ref string declaration, bool isNamespaceScope, out bool isFileLocal)
    {
        // Decided before the namespace check, so a nested type also reports 'file'; the pattern
        // needs 'file' at the start or after whitespace, followed by whitespace.
        isFileLocal = Regex.IsMatch(declaration, @"(^|\s)file\s");
        if (!isNamespaceScope)
            return;
        // The indentation is kept apart and put back in front of the shortened declaration.
        string indent = declaration.Substring(0, declaration.Length - declaration.TrimStart().Length);
        string rest = declaration.TrimStart();
        bool removed = true;
        // Passes repeat until one removes nothing, so leading modifiers go in any order:
        // "protected internal class C" becomes "class C" after two passes.
        while (removed)
        {
            removed = false;
            foreach (string modifier in accessModifiers)
            {
                if (rest.StartsWith(modifier, StringComparison.Ordinal))
                {
                    rest = rest.Substring(modifier.Length).TrimStart();
                    removed = true;
                }
            }
        }
        declaration = indent + rest;
    }
}

// an enum named like a C++ fundamental type cannot keep its name
static class PrimitiveAliases
{
    private static readonly HashSet<string> fundamentalTypes = new HashSet<string> { "bool", "char", "short", "int", "long", "float", "double", "signed", "unsigned", "void", "wchar_t", "auto" };

    public static bool TryGetAlias(string typeName, out string alias)
    {
        // Exact, case-sensitive lookup: an enum named "int" becomes "int_Enum", while "Int" keeps
        // its name and gets "".
        alias = fundamentalTypes.Contains(typeName) ? typeName + "_Enum" : "";
        return alias.Length > 0;
    }
}
