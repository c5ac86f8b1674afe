/*
 * Keeps the converter's project-wide symbol tables: types looked up by simple name, fields and
 * methods keyed by the declaring type's qualified name, constructors, extension methods, and the
 * locals of the member being converted. Most lookups read the current type from ScopeStack, so
 * their answers depend on which type scope is active. Fields are searched outward through
 * enclosing types; methods are searched in the current type or in the type named before a dot.
 * Type lookups try an exact qualified match, then a suffix match among same-named types, with -1
 * accepting any arity. Reset empties every table, the const decisions and the namespace type
 * registry.
 */
global using TypeEntry = CSharpToCPlusLogic.Generators.Classes.TypeSymbol;

namespace CSharpToCPlusLogic.Handlers.Symbols;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CSharpToCPlusLogic.Generators.Classes;
using VariableSymbol = LorriVik_Conversion_Logic.VariableDeclaration;
using ConstructorSymbol = CSharpToCPlusPlus.TypeCallConverter;

// where a member comes from
internal enum CodeSource
{
    UserCode,
    CustomAssemblyCode,
    SystemAssemblyCode
}

// how far a reference search reaches
internal enum SearchScope
{
    Local,
    ClassLevel,
    Global
}

// The project's symbol tables: types, their fields, methods and constructors, and the locals of the member being converted.
internal abstract class SymbolTableBase
{
    /// <summary>
    /// Keyed by qualified type name, as FindVariable and HasMember look them up. Within a type's
    /// list the first name match wins.
    /// </summary>
    protected Dictionary<string, List<VariableSymbol>> Fields { get; } = new Dictionary<string, List<VariableSymbol>>();
    protected Dictionary<string, List<MethodSymbol>> Methods { get; } = new Dictionary<string, List<MethodSymbol>>();
    protected Dictionary<string, List<ConstructorSymbol>> Constructors { get; } = new Dictionary<string, List<ConstructorSymbol>>();
    protected Dictionary<string, List<TypeSymbol>> Types { get; } = new Dictionary<string, List<TypeSymbol>>();
    /// <summary>
    /// Searched from the end, so a later declaration of a name shadows an earlier one.
    /// </summary>
    public List<VariableSymbol> LocalVariables { get; } = new List<VariableSymbol>();
    private readonly Dictionary<string, List<MethodSymbol>> extensionMethods = new Dictionary<string, List<MethodSymbol>>();

    public virtual void Reset()
    {
        Fields.Clear();
        Methods.Clear();
        Constructors.Clear();
        Types.Clear();
        requiresConst.Clear();
        LocalVariables.Clear();
        extensionMethods.Clear();
        ConstVariables.Clear();
        CSharpToCPlusLogic.Generators.Ns.TypeRegistry.Clear();
    }

    // the const-ness the declaration converter decided for fields
    public ProjectConstVariableManager ConstVariables { get; } = new ProjectConstVariableManager();
    /// <summary>
    /// Keyed as "QualifiedType.field": SetRequiresConst writes that key and TryGetVariable reads
    /// it.
    /// </summary>
    private readonly Dictionary<string, VariableRequiresConstType> requiresConst = new Dictionary<string, VariableRequiresConstType>();

    // a field of the current type by name
    public bool TryGetVariable(string name, out string typeName, out VariableRequiresConstType requiresConstType)
    {
        // A local with the same name makes this fail even when a field exists, because
        // FindVariable returns the local first.
        VariableSymbol variable = FindVariable(name, out bool isField, out string declaringType);
        if (variable == null || !isField)
        {
            typeName = "";
            requiresConstType = VariableRequiresConstType.None;
            return false;
        }
        typeName = variable.VariableType.TypeName;
        // A field with no recorded decision leaves requiresConstType at the enum's default value,
        // and the method still returns true.
        requiresConst.TryGetValue(declaringType + "." + name, out requiresConstType);
        return true;
    }

    public void SetRequiresConst(string name, VariableRequiresConstType requiresConstType)
    {
        // Example: field "count" while "App.Counter" is current is stored under
        // "App.Counter.count". The key follows the current scope, not where the field is declared.
        requiresConst[ScopeStack.Instance.CurrentTypeFullName + "." + name] = requiresConstType;
    }

    // the type being converted
    public TypeSymbol CurrentType => Copyright_LorriVik_g2051(ScopeStack.Instance.CurrentTypeFullName, -1);

    public void AddType(string name, TypeSymbol type)
    {
        // Several types can share a simple name, for example in different namespaces or with
        // different arities. Each one is appended and none is replaced.
        Types.TryAdd(name, new List<TypeSymbol>());
        Types[name].Add(type);
    }

    public TypeSymbol FindType(string name)
    {
        return FindType(name, -1);
    }

    // by qualified or simple name; typeParameterCount -1 matches any count
    public TypeSymbol FindType(string name, int typeParameterCount)
    {
        name = name.Replace("::", "."); // a C++ spelling of a qualified name ("Outer::Mode")
        TypeSymbol exact = Copyright_LorriVik_g2051(name, typeParameterCount);
        if (exact != null)
            return exact;
        // Falls back to the simple-name bucket when the text is not an exact qualified name.
        if (Types.TryGetValue(SimpleName(name), out List<TypeSymbol> candidates))
        {
            foreach (TypeSymbol candidate in candidates)
            {
                if (typeParameterCount == -1 || candidate.TypeParameterCount == typeParameterCount)
                {
                    // Example: "Outer.Mode" matches a candidate "App.Outer.Mode". A bare "Mode"
                    // takes the first candidate of the right arity in whatever namespace.
                    if (name.IndexOf('.') == -1 || candidate.QualifiedName.EndsWith("." + name, StringComparison.Ordinal))
                        return candidate;
                }
            }
        }
        return null;
    }

    // by exactly the qualified name
    public TypeSymbol Copyright_LorriVik_g2051(string qualifiedName, int typeParameterCount)
    {
        // An empty name gives null at once. Buckets are keyed by simple name, so the list is
        // narrowed before the full-name comparison.
        if (qualifiedName.Length > 0 && Types.TryGetValue(SimpleName(qualifiedName), out List<TypeSymbol> candidates))
        {
            foreach (TypeSymbol candidate in candidates)
            {
                if (candidate.QualifiedName == qualifiedName && (typeParameterCount == -1 || candidate.TypeParameterCount == typeParameterCount))
                    return candidate;
            }
        }
        return null;
    }

    public bool TryFindType(string name, int typeParameterCount)
    {
        return FindType(name, typeParameterCount) != null;
    }

    public bool TryFindType(string name, out TypeSymbol type)
    {
        type = FindType(name, -1);
        return type != null;
    }

    public bool TryFindType(string name, int typeParameterCount, out TypeSymbol type)
    {
        type = FindType(name, typeParameterCount);
        return type != null;
    }

    protected static string SimpleName(string name)
    {
        int dot = name.LastIndexOf('.');
        return dot > -1 ? name.Substring(dot + 1) : name;
    }

    // a local of the member being converted, else a field of the current type or of its enclosing types
    public VariableSymbol FindVariable(string name, out bool isField, out string declaringType)
    {
        for (int i = LocalVariables.Count - 1; i > -1; i--)
        {
            if (LocalVariables[i].Name == name)
            {
                isField = false;
                declaringType = "";
                return LocalVariables[i];
            }
        }
        // Example: from "App.Outer.Inner" the search tries "App.Outer.Inner", then "App.Outer",
        // then "App". The first of them that has the field wins.
        string typeName = ScopeStack.Instance.CurrentTypeFullName;
        while (typeName.Length > 0)
        {
            if (Fields.TryGetValue(typeName, out List<VariableSymbol> typeFields))
            {
                foreach (VariableSymbol field in typeFields)
                {
                    if (field.Name == name)
                    {
                        isField = true;
                        declaringType = typeName;
                        return field;
                    }
                }
            }
            int dot = typeName.LastIndexOf('.');
            typeName = dot > -1 ? typeName.Substring(0, dot) : "";
        }
        isField = false;
        declaringType = "";
        return null;
    }

    public VariableSymbol _g2117(string name)
    {
        return FindVariable(name, out _, out _);
    }

    // the type of the variable named by the text, or ""
    public string _g2063(string text, string convertedNames)
    {
        // convertedNames is not read here. The trimmed text is looked up as a plain name, so "a.b"
        // finds nothing unless a local or field is literally named that.
        VariableSymbol variable = _g2117(text.Trim());
        return variable != null ? variable.VariableType.TypeName : "";
    }

    public string _g2109(string operand)
    {
        return _g2063(operand, "");
    }

    public bool _g2068(string name)
    {
        // Counts a local at any scope depth, unlike IsDuplicateLocal.
        return LocalVariables.Any(variable => variable.Name == name);
    }

    protected bool IsDuplicateLocal(string name)
    {
        int depth = ScopeStack.Instance.ScopeDepth;
        // Only locals at the current ScopeDepth count, so a same-named local in an enclosing block
        // is not a duplicate.
        return LocalVariables.Any(variable => variable.Name == name && variable.ScopeDepth == depth);
    }

    public void AddExtensionMethod(string name, MethodSymbol method)
    {
        extensionMethods.TryAdd(name, new List<MethodSymbol>());
        extensionMethods[name].Add(method);
    }

    // does the type (or one of its base types) implement the interface?
    public bool ImplementsInterface(string typeName, IReadOnlyList<string> baseTypes, string interfaceName)
    {
        if (baseTypes == null)
            return false;
        foreach (string baseType in baseTypes)
        {
            // Names are trimmed and compared with both the full and the simple interface name, so
            // "IComparable" matches "System.IComparable". A base written with type arguments must
            // equal interfaceName as written.
            string name = baseType.Trim();
            if (name == interfaceName || name == SimpleName(interfaceName))
                return true;
            TypeSymbol baseSymbol = FindType(name);
            // Recursion goes through project types only; a base that resolves back to typeName is
            // not followed.
            if (baseSymbol != null && baseSymbol.QualifiedName != typeName && ImplementsInterface(baseSymbol.QualifiedName, baseSymbol.BaseTypeNames, interfaceName))
                return true;
        }
        return false;
    }

    public IEnumerable<TypeSymbol> _g2118(TypeSymbol type)
    {
        if (type == null)
            yield break;
        foreach (string baseTypeName in type.BaseTypeNames)
        {
            // An empty generic part searches with -1, any arity, rather than 0. Bases that are not
            // project types are skipped.
            Copyright_LorriVik_g2121._g2162(baseTypeName.Trim(), out string name, out string generics);
            TypeSymbol baseType = FindType(name, generics.Length > 0 ? _g1512.Copyright_LorriVik_g1521(generics) : -1);
            if (baseType != null)
                yield return baseType;
        }
    }

    // the project's type registry seen like a library catalogue
    public bool _g119(string fullTypeName, string typeName, int typeParameterCount)
    {
        // Tries the exact qualified name first, then the simple-name or suffix lookup with the
        // same arity.
        return Copyright_LorriVik_g2051(fullTypeName, typeParameterCount) != null || FindType(typeName, typeParameterCount) != null;
    }

    public IReadOnlyList<IndexerSignature> _g120(string fullTypeName, string typeName, int typeParameterCount)
    {
        // Returns null when neither lookup finds the type.
        TypeSymbol type = Copyright_LorriVik_g2051(fullTypeName, typeParameterCount) ?? FindType(typeName, typeParameterCount);
        return type?.Usages;
    }

    public bool _g124(string name)
    {
        return _g124(name, out _);
    }

    // is the name a project enum?
    public bool _g124(string name, out string fullName)
    {
        TypeSymbol type = FindType(name);
        if (type != null && type.Kind == TypeKind.EnumType)
        {
            fullName = type.QualifiedName;
            return true;
        }
        fullName = "";
        return false;
    }

    // is the name a project struct? (the project side of TypesLibrary.IsKnownType, which holds the library's structs)
    public bool _g127(string name)
    {
        // A name that is not a registered type compares false.
        return FindType(name)?.Kind == TypeKind.DotNetStructType;
    }

    // is the name a project class (a reference type)?
    public bool Copyright_LorriVik_g131(string typeName)
    {
        TypeSymbol type = FindType(typeName);
        return type != null && type.Kind == TypeKind.ClassType;
    }

    // is the name a project enum, and are its members given numbers?
    public bool Copyright_LorriVik_g131(string typeName, out bool isNumber)
    {
        isNumber = false;
        TypeSymbol type = FindType(typeName);
        if (type == null || type.Kind != TypeKind.EnumType)
            return false;
        // Members may be filed under the qualified or the simple type name, so both keys are
        // tried. Example: enum E { A = 1, B } is numbered because A has an initial value.
        if (Fields.TryGetValue(type.QualifiedName, out List<VariableSymbol> members) || Fields.TryGetValue(type.Name, out members))
            isNumber = members.Any(member => member.InitialValue.Length > 0);
        return true;
    }

    // the type inherits the base type's methods
    public void _g132(string baseTypeName, IReadOnlyList<string> typeArguments, string typeName, int typeParameterCount, string outerTypeName, string namespaceName)
    {
        // Example: namespace "App", outer "Outer", type "Derived" give "App.Outer.Derived"; an
        // empty part is left out with its dot.
        string qualifiedName = (namespaceName.Length > 0 ? namespaceName + "." : "") + (outerTypeName.Length > 0 ? outerTypeName + "." : "") + typeName;
        // Nothing changes when a type names itself as its base or when the base has no recorded
        // methods.
        if (qualifiedName == baseTypeName || !Methods.TryGetValue(baseTypeName, out List<MethodSymbol> baseMethods))
            return;
        Methods.TryAdd(qualifiedName, new List<MethodSymbol>());
        List<MethodSymbol> ownMethods = Methods[qualifiedName];
        foreach (MethodSymbol baseMethod in baseMethods.ToList())
        {
            // A base method is skipped when the type already has a same-named method with the same
            // parameter count (two null lists count as equal). Declared methods and earlier copies
            // stay, and each added copy comes from Inherit.
            if (!ownMethods.Any(method => method.Name == baseMethod.Name && method.Parameters?.Count == baseMethod.Parameters?.Count))
                ownMethods.Add(baseMethod.Inherit(qualifiedName));
        }
    }

    // is the pattern a project constant (a const field or an enum member: 'x is Color.Red', 'x is Limits.Max', 'x is Max')?
    public bool Copyright_LorriVik_g666(string pattern)
    {
        string name = pattern.Trim().Replace("::", "."); // an enum member may already be written 'Color::Red'
        int dot = name.LastIndexOf('.');
        // Example: "Max" has no dot and must be a constant field found by FindVariable, so a local
        // named Max makes the answer false.
        if (dot == -1)
            return FindVariable(name, out bool isField, out _) is VariableSymbol field && isField && field.IsConstant;
        TypeSymbol qualifier = FindType(name.Substring(0, dot));
        // "Color.Red" splits at the last dot. The fields are looked up under the resolved
        // qualified name, or the text before the dot if unresolved, then under the simple type
        // name.
        return (Fields.TryGetValue(qualifier != null ? qualifier.QualifiedName : name.Substring(0, dot), out List<VariableSymbol> members)
            || (qualifier != null && Fields.TryGetValue(qualifier.Name, out members)))
            && members.Any(member => member.Name == name.Substring(dot + 1) && member.IsConstant);
    }

    // records assignments to the locals of the member being converted (read by IsVariableAssigned)
    public void _g669(ref string line, bool isVariableDeclaration)
    {
        foreach (VariableSymbol variable in LocalVariables)
        {
            // Locals without a usage record are skipped.
            if (variable.Usages == null)
                continue;
            // The lookbehind rejects a name preceded by a word character or '.', so "obj.x = 1" is
            // not counted for a local x. (?!=) leaves "x == y" out, while "x++" counts.
            Match match = Regex.Match(line, @"(?<![\w.])" + Regex.Escape(variable.Name) + @"\s*(=(?!=)|\+=|-=|\*=|/=|\+\+|--)");
            // Only the first match for each local is tested. In a declaration such as "int x = 0;"
            // a match at the name's first position is the declarator itself, so it is not
            // recorded.
            if (match.Success && !(isVariableDeclaration && match.Index == line.IndexOf(variable.Name, StringComparison.Ordinal)))
                variable.Usages.RecordAssignment(ScopeStack.Instance.MemberContext);
        }
    }

    // the renamed name of the member being converted
    public bool Copyright_LorriVik_g2081(out string replacementName)
    {
        return Copyright_LorriVik_g2081(out replacementName, out _);
    }

    public bool Copyright_LorriVik_g2081(out string replacementName, out NameConflictKind conflictKind)
    {
        replacementName = "";
        conflictKind = NameConflictKind.None;
        // Nothing is found when no member header is active or the current type has no methods; the
        // name comes from that header.
        string header = ScopeStack.Instance._g1886;
        if (header.Length == 0 || !Methods.TryGetValue(ScopeStack.Instance.CurrentTypeFullName, out List<MethodSymbol> typeMethods))
            return false;
        string name = StatementSupport.GetMethodName(header);
        foreach (MethodSymbol method in typeMethods)
        {
            // The first same-named method with a different, non-empty FormattedName wins;
            // overloads are not told apart.
            if (method.Name == name && method.FormattedName.Length > 0 && method.FormattedName != name)
            {
                replacementName = method.FormattedName;
                conflictKind = method.ConflictKind;
                return true;
            }
        }
        return false;
    }

    public bool HasMember(string name)
    {
        string typeName = ScopeStack.Instance.CurrentTypeFullName;
        // Only the current type's own tables are checked, not enclosing types. Methods copied in
        // by _g132 do count.
        return (Fields.TryGetValue(typeName, out List<VariableSymbol> typeFields) && typeFields.Any(field => field.Name == name))
            || (Methods.TryGetValue(typeName, out List<MethodSymbol> typeMethods) && typeMethods.Any(method => method.Name == name));
    }

    public bool IsMethod(string name)
    {
        return FindMethod(name) != null;
    }

    public bool IsMethod(string name, out MethodSymbol method)
    {
        method = FindMethod(name);
        return method != null;
    }

    public bool Copyright_LorriVik_g2111(string name) => IsMethod(name);
    public bool Copyright_LorriVik_g2111(string name, out MethodSymbol method) => IsMethod(name, out method);

    // a method of the current type (or of the type that qualifies the name: "Type.Method")
    public MethodSymbol FindMethod(string name)
    {
        return FindMethod(name, false, out _, out _);
    }

    public MethodSymbol Copyright_LorriVik_g2116(string name) => FindMethod(name);

    public MethodSymbol FindMethod(string name, bool includeProperties, out bool isAmbiguous, out bool isInherited)
    {
        // Example: "Helper.Run" resolves "Helper" through FindType and looks for "Run" among its
        // methods. An unregistered qualifier is used as the key exactly as written.
        string typeName = ScopeStack.Instance.CurrentTypeFullName;
        string methodName = name;
        int dot = name.LastIndexOf('.');
        if (dot > -1)
        {
            TypeSymbol qualifier = FindType(name.Substring(0, dot));
            typeName = qualifier != null ? qualifier.QualifiedName : name.Substring(0, dot);
            methodName = name.Substring(dot + 1);
        }
        MethodSymbol found = null;
        isAmbiguous = false;
        if (Methods.TryGetValue(typeName, out List<MethodSymbol> typeMethods))
        {
            foreach (MethodSymbol method in typeMethods)
            {
                // Properties are skipped unless includeProperties is set.
                if (method.Name == methodName && (includeProperties || method.IsMethod))
                {
                    // The first match is returned; a later match only sets isAmbiguous, so
                    // overloads report ambiguity.
                    if (found != null)
                        isAmbiguous = true;
                    else
                        found = method;
                }
            }
        }
        isInherited = found != null && found.IsInherited;
        return found;
    }

    public bool IsClass(string name, int arity)
    {
        TypeSymbol type = FindType(name, arity);
        return type != null && type.Kind == TypeKind.ClassType;
    }

    public bool IsInterface(string name, int arity)
    {
        TypeSymbol type = FindType(name, arity);
        return type != null && type.Kind == TypeKind.InterfaceType;
    }

    // the qualified name of a project type, split around the simple name
    public bool TryGetTypeName(string typeName, out string prefix, out string name, out string suffix)
    {
        // Example: "App.Models.Item<int>" gives suffix "<int>". If it is found as
        // "App.Models.Item", the prefix is "App.Models." with its trailing dot and the name is
        // "Item".
        int angle = typeName.IndexOf('<');
        string baseName = angle > -1 ? typeName.Substring(0, angle) : typeName;
        suffix = angle > -1 ? typeName.Substring(angle) : "";
        TypeSymbol type = FindType(baseName);
        if (type == null)
        {
            prefix = "";
            name = "";
            return false;
        }
        name = type.Name;
        prefix = type.QualifiedName.Length > type.Name.Length ? type.QualifiedName.Substring(0, type.QualifiedName.Length - type.Name.Length) : "";
        return true;
    }
}
