global using NameConflictKind = CSharpToCPlusLogic.Handlers.Errors.NameConflictKind;
global using RenameReason = CSharpToCPlusLogic.Handlers.Errors.NameConflictKind;
global using NamingConvention = CSharpToCPlusLogic.Services.NamingConvention;
global using TypeRegistry = CSharpToCPlusLogic.Generators.Ns.TypeRegistry;
global using MemberDatabase = CSharpToCPlusLogic.Generators.Enums.MemberRegistry;
global using ScopeState = CSharpToCPlusPlus.ScopeStack;
global using TypeScope = CSharpToCPlusPlus.ScopeStack;
global using MemberOrigin = CSharpToCPlusLogic.Handlers.Symbols.CodeSource;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CSharpToCPlusLogic.Handlers.Symbols;
using VariableSymbol = LorriVik_Conversion_Logic.VariableDeclaration;
using ConstructorSymbol = CSharpToCPlusPlus.TypeCallConverter;
using ParameterSymbol = CSharpToCPlusPlus.ConvertedParameter;

// How a member's C++ name is formed from its C# name (Options.Naming; set from the options file).
public sealed class NamingOptions
{
    /// <summary>
    /// The suffix is added after keyword escaping. A reserved name X that also conflicts becomes
    /// "X_Keyword_Renamed".
    /// </summary>
    public string ConflictSuffix { get; set; } = "_Renamed";

    // a name that is a C++ keyword gets the suffix
    public string Escape(string name)
    {
        // Only the reserved-word check applies here, and the "_Keyword" suffix is fixed, unlike
        // ConflictSuffix.
        return ReservedNames.IsReserved(name) ? name + "_Keyword" : name;
    }

    public string _g760(string name) => Escape(name);

    private string Format(string name, string convertedName, bool hasConflict)
    {
        // A non-empty converted name is used exactly as given, with no keyword check. For example,
        // "value" with a conflict becomes "value_Renamed", while "count" with nothing to change
        // comes back as "".
        string result = convertedName.Length > 0 ? convertedName : Escape(name);
        result = hasConflict ? result + ConflictSuffix : result;
        return result == name ? "" : result; // "" keeps the name (VariableSymbol.NewName, MethodSymbol.FormattedName)
    }

    public string FormatLocalName(string name, string convertedName, bool hasConflict) => Format(name, convertedName, hasConflict);
    /// <summary>
    /// isStatic has no effect on the result; fields, locals and methods are all formatted the same
    /// way.
    /// </summary>
    public string FormatFieldName(string name, string convertedName, bool isStatic, bool hasConflict) => Format(name, convertedName, hasConflict);
    public string FormatMethodName(string name, string convertedName, bool isStatic, bool hasConflict) => Format(name, convertedName, hasConflict);

    public string GetConvertedName(string name, bool isMemberName, NamingFlags flags)
    {
        string converted = isMemberName ? NameConverter.ConvertFieldName(name, false, false) : NameConverter.ConvertLocalName(name, false);
        // Only NamingFlags.Conflict adds the suffix.
        return Format(name, converted, flags == NamingFlags.Conflict);
    }
}

// the gathering pass's names for MemberRegistry's members (MemberDatabase)
internal static class MemberDatabaseNames
{
    // a field (or property, or the pseudo-members this/base) of the current type, as the gathering passes and the field converter give it
    public static VariableSymbol AddMember(this MemberRegistry registry, string name, bool isPrivate, string ownerTypeName, string typeName, bool isConstant, bool isStatic, bool isNew, bool isReadOnly,
        string genericPart, string typeSuffix, bool hasArray, bool isProtected, string originalTypeName)
        => registry.AddField(name, isStatic, "", typeName, isConstant, isReadOnly, false, isNew, genericPart, typeSuffix, false, false, originalTypeName);

    public static void AddInterfaceEvent(this MemberRegistry registry, string line, string interfaceName, int typeParameterCount)
        => registry.AddInterfaceProperty(line, interfaceName, typeParameterCount);

    public static void RecordReferences(this MemberRegistry registry, string line, IReadOnlyDictionary<string, string> names, string key)
        => registry.RecordReferencedNames(line, names, key);

    // an indexer of the current type (C++ operator[])
    public static void AddIndexer(this MemberRegistry registry, int pointerDepth, int arrayDepth, string name, string typeText, bool isStatic)
        => registry.CurrentType?.AddProperty(name, typeText.IndexOf('<') > -1, CodeSource.UserCode, isStatic);
}

public enum NamingFlags
{
    None,
    Conflict
}

namespace CSharpToCPlusLogic.Services
{
    internal enum NamingConvention
    {
        None,
        CamelCase,
        PascalCase,
        LowerCaseWithUnderscores
    }
}

namespace CSharpToCPlusLogic.Handlers.Errors
{
    // why a member or local got another name in C++
    internal enum NameConflictKind
    {
        None,
        ReservedWord,
        HidesInheritedMember,
        SameNameAsType,
        SameNameAsMember
    }

    // detects the names that must change in C++
    internal static class NameConflicts
    {
        public static void CheckLocal(string name, string convertedName, out NameConflictKind conflictKind, out bool clearConvertedName)
        {
            // The check uses the C++ spelling, which is the converted name when there is one.
            conflictKind = Check(convertedName.Length > 0 ? convertedName : name, false);
            // Only a reserved-word conflict asks the caller to drop the converted name.
            clearConvertedName = conflictKind == NameConflictKind.ReservedWord;
        }

        public static void CheckField(string name, string convertedName, bool isStatic, out NameConflictKind conflictKind, out bool clearConvertedName)
        {
            conflictKind = Check(convertedName.Length > 0 ? convertedName : name, true);
            clearConvertedName = conflictKind == NameConflictKind.ReservedWord;
        }

        public static void CheckMethod(string name, string convertedName, bool isStatic, bool hidesMember, bool isExtern, bool isPartial, bool isExternal,
            List<ParameterSymbol> parameters, out NameConflictKind conflictKind, out bool clearConvertedName)
        {
            // Extern and external methods keep their name: no conflict is reported and the
            // converted name is dropped.
            clearConvertedName = isExtern || isExternal;
            if (clearConvertedName)
            {
                conflictKind = NameConflictKind.None;
                return;
            }
            // Hiding an inherited member takes precedence over the reserved-word and type-name
            // checks.
            conflictKind = hidesMember ? NameConflictKind.HidesInheritedMember : Check(convertedName.Length > 0 ? convertedName : name, true);
        }

        private static NameConflictKind Check(string name, bool isMember)
        {
            // Leading '@' characters are stripped only for the reserved-word test. The comparison
            // with the type name uses the name as given.
            if (ReservedNames.IsReserved(name.TrimStart('@')))
                return NameConflictKind.ReservedWord;
            // Only members can clash with the enclosing type's name.
            if (isMember && name == ScopeStack.Instance.CurrentTypeName())
                return NameConflictKind.SameNameAsType;
            return NameConflictKind.None;
        }

        // a 'new' member, or a non-virtual one with the same name as a member of a base type, hides the base member
        public static bool HidesInheritedMember(string name, List<ParameterSymbol> parameters, bool hasTypeParameters, bool isAbstract, bool isNew)
        {
            // The order matters: a 'new' abstract member counts as hiding, and an abstract member
            // otherwise never does. Base types are matched on the name alone.
            if (isNew)
                return true;
            if (isAbstract)
                return false;
            foreach (TypeSymbol baseType in MemberRegistry.Instance._g2118(MemberRegistry.Instance.CurrentType))
            {
                if (baseType.MemberNames.Contains(name))
                    return true;
            }
            return false;
        }
    }
}

namespace CSharpToCPlusLogic.Generators.Ns
{
    // the type names each namespace declares, and the types declared 'new'
    internal static class TypeRegistry
    {
        private static readonly Dictionary<string, HashSet<string>> typesByNamespace = new Dictionary<string, HashSet<string>>();
        private static readonly HashSet<string> enums = new HashSet<string>();

        public static void Register(string namespaceName, string typeName)
        {
            typesByNamespace.TryAdd(namespaceName, new HashSet<string>());
            typesByNamespace[namespaceName].Add(typeName);
        }

        public static void RegisterEnum(string enumName) => enums.Add(enumName);

        // the declaration hides an inherited member ('new' modifier)
        public static bool HasNewModifier(string declaration)
        {
            // Example: "new int Count" matches, while "new(", "new [" and "new {" do not. A
            // declaration containing "= new" anywhere is never counted as having the modifier.
            return Regex.IsMatch(declaration, @"(^|\s)new\s+(?!\s*[\(\[{])") && !Regex.IsMatch(declaration, @"=\s*new\b");
        }

        public static void Clear()
        {
            typesByNamespace.Clear();
            enums.Clear();
        }
    }
}

namespace CSharpToCPlusLogic.Generators.Variables
{
    // the locals of the member being converted
    internal static class LocalScope
    {
        public static void RemoveDuplicate(string name, List<VariableSymbol> locals)
        {
            int depth = ScopeStack.Instance.ScopeDepth;
            // Only entries at the current depth are removed, so a local with the same name in an
            // outer block stays.
            locals.RemoveAll(variable => variable.Name == name && variable.ScopeDepth == depth);
        }
    }

    // at the end of a block its locals go out of scope
    internal static class DeclarationWriter
    {
        public static void WriteDeclarations(int indentLevel, List<VariableSymbol> locals)
        {
            // Locals at indentLevel or deeper are dropped, and parameters are kept at any depth.
            locals.RemoveAll(variable => variable.ScopeDepth >= indentLevel && !variable.IsParameter);
        }
    }
}

namespace CSharpToCPlusLogic.Handlers
{
    // a type named before a '.'
    internal sealed record QualifierType(string TypeName);

    // finds the member a name at a position of a line refers to
    internal static class MemberResolver
    {
        private static bool IsReferenceAt(string line, string name, int position, SearchScope scope, out string qualifier, out int start, out int end)
        {
            qualifier = "";
            start = position;
            end = position + name.Length;
            // A negative position, or a name that runs past the end of the line, returns false
            // instead of throwing.
            if (position < 0 || end > line.Length || string.CompareOrdinal(line, position, name, 0, name.Length) != 0)
                return false;
            // The name must stand as a whole word, so "count" inside "counter" or "_count" is
            // rejected.
            if ((position > 0 && (char.IsLetterOrDigit(line[position - 1]) || line[position - 1] == '_')) || (end < line.Length && (char.IsLetterOrDigit(line[end]) || line[end] == '_')))
                return false;
            if (CodeText.IsInsideLiteral(line, position))
                return false;
            int before = position - 1;
            // Spaces between '.' and the name are skipped, so "obj . name" is still treated as
            // qualified.
            while (before > -1 && line[before] == ' ')
                before--;
            if (before > -1 && line[before] == '.')
            {
                int qualifierEnd = before;
                int qualifierStart = qualifierEnd - 1;
                // The qualifier takes letters, digits, '_' and '.', so "a.b.name" gives "a.b". A
                // space just before the '.' leaves the qualifier empty.
                while (qualifierStart > -1 && (char.IsLetterOrDigit(line[qualifierStart]) || line[qualifierStart] == '_' || line[qualifierStart] == '.'))
                    qualifierStart--;
                qualifier = line.Substring(qualifierStart + 1, qualifierEnd - qualifierStart - 1);
                start = qualifierStart + 1;
                // a member reached through another object is not a reference from within the type
                if (scope == SearchScope.ClassLevel && qualifier != "this")
                    return false;
            }
            return true;
        }

        // a call of the member: end is just after the argument list
        public static bool TryResolveInvocation(string line, string name, int position, SearchScope scope, string declaringTypeName, int typeParameterCount,
            IReadOnlyList<string> typeArguments, out string qualifier, out string typeArgumentText, out int end, out string argumentText, bool isStatic,
            string currentTypeName, bool isExplicit, bool isExtension, CodeSource source, IReadOnlyList<ParameterSymbol> parameters,
            bool isGeneric, bool isProperty, bool isIndexer, bool isDelegate)
        {
            typeArgumentText = "";
            argumentText = "";
            if (!IsReferenceAt(line, name, position, scope, out qualifier, out _, out end))
                return false;
            int open = end;
            while (open < line.Length && line[open] == ' ')
                open++;
            // Spaces are allowed before '('; any other character means this is not a call.
            if (open >= line.Length || line[open] != '(')
                return false;
            int close = _g304._g309(line, open);
            if (close == -1)
                return false;
            // The argument text excludes the parentheses, and end moves just past ')'.
            argumentText = line.Substring(open + 1, close - open - 1);
            end = close + 1;
            return true;
        }

        // a use of the member: end is just after its name
        public static bool TryResolveMember(string line, string name, int position, SearchScope scope, bool isStatic, string declaringTypeName, int typeParameterCount,
            IReadOnlyList<string> typeArguments, out string qualifier, out string typeArgumentText, out int end, bool isExplicit, string currentTypeName,
            bool isExtension, CodeSource source, bool isProperty)
        {
            typeArgumentText = "";
            return IsReferenceAt(line, name, position, scope, out qualifier, out _, out end);
        }

        // the project type a qualifier names: the type itself (isTypeName) or the type of the variable
        public static QualifierType ResolveQualifier(string qualifier, out bool isTypeName, bool searchVariables)
        {
            TypeSymbol type = MemberRegistry.Instance.FindType(qualifier); // FindType reads a C++ spelling ('Outer::Inner') too
            if (type != null)
            {
                isTypeName = true;
                return new QualifierType(type.QualifiedName);
            }
            isTypeName = false;
            if (searchVariables)
            {
                // A qualifier is read as a variable only when searchVariables is set. An empty or
                // unknown variable type gives null.
                string variableType = MemberRegistry.Instance._g2063(qualifier, "");
                if (variableType.Length > 0)
                {
                    type = MemberRegistry.Instance.FindType(variableType);
                    if (type != null)
                        return new QualifierType(type.QualifiedName);
                }
            }
            return null;
        }
    }
}

namespace CSharpToCPlusLogic.Generators.Delegates
{
    // turns a method group given as an event handler into a callable for the listener list
    internal static class DelegateConverter
    {
        public static string ConvertHandler(string handler, bool isKnownDelegate, string delegateType, string genericParameters, bool returnsValue,
            IReadOnlyList<ParameterSymbol> parameters, string typeArguments)
        {
            string method = handler.Trim();
            int close = method.StartsWith('(') ? _g304._g309(method, 0) : -1;
            // The text after index close is kept as the method name.
            if (close > -1)
                method = method.Substring(close + 1).Trim();
            else if (method.StartsWith("new ", StringComparison.Ordinal))
            {
                int open = method.IndexOf('(');
                int end = open > -1 ? _g304._g309(method, open) : -1;
                if (end > -1)
                    method = method.Substring(open + 1, end - open - 1).Trim();
            }
            method = MemberRegistry.WithoutThisQualifier(method).Trim();
            MethodSymbol target = MemberRegistry.Instance.FindMethod(method);
            // An unqualified name of a known method is prefixed with the current type name, so
            // "OnClick" becomes "Type::OnClick" after the '.' replacement.
            if (target != null && method.IndexOf('.') == -1)
                method = ScopeStack.Instance.GetCurrentTypeName() + "." + method;
            method = method.Replace(".", "::");
            // The placeholder count comes from the parameters when they are known. Otherwise it is
            // taken from the type arguments, minus one when a value is returned. With neither, two
            // placeholders are used.
            int count = parameters?.Count ?? -1;
            if (count == -1 && typeArguments.Length > 0)
                count = _g1512.Copyright_LorriVik_g1521(typeArguments) - (returnsValue ? 1 : 0);
            if (count == -1)
                count = 2;
            string placeholders = string.Join(", ", Enumerable.Range(1, count).Select(i => "std::placeholders::_" + i));
            // Only a known static target binds no object. An unknown target binds this.
            string instance = target != null && target.Modifiers.IsStatic ? "" : ", this";
            // Example: "std::bind(&Type::OnClick, this, std::placeholders::_1,
            // std::placeholders::_2)". A count of 0 gives "std::bind(&Type::M, this)".
            return "std::bind(&" + method + instance + (count > 0 ? ", " + placeholders : "") + ")";
        }
    }
}

namespace CSharpToCPlusLogic.Handlers.Symbols
{
    // a snippet has no project around it: the project tables are not consulted
    internal static class ConversionMode
    {
        public static bool IsSnippet { get; set; }
    }
}
