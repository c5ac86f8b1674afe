/*
 * Holds one converted parameter: its name, its ref, out and params flags, and its type split into
 * scope name, generic part and suffix. It also holds a TypeExpressionConverter built from those
 * parts. The constructor resolves the scope name through the member registry when conversion is
 * enabled. Each change to the type parts ends in UpdateConverter, so the converter stays in step
 * with them. The trailing property block exposes the same values under the names other components
 * use.
 */
using System.Collections.Generic;

namespace CSharpToCPlusPlus;

internal sealed class ConvertedParameter
{
    public string Name { get; }
    public string RawTypeName { get; }
    public bool IsRef { get; }
    public bool IsOut { get; }
    public bool IsParams { get; }

    public DeclaredType TypeScope { get; private set; }
    public HashSet<PrimitiveKind> BuiltInTypes { get; private set; } = new HashSet<PrimitiveKind>();

    public string ScopeName { get; private set; }
    public string GenericPart { get; private set; }
    public string AfterScopeName { get; private set; }
    public TypeExpressionConverter Converter { get; private set; }

    public ConvertedParameter(string name, string typeScopeName, string afterScopeName, string genericPart, string rawTypeName, bool isRef, bool isOut, DeclaredType typeScope, bool isParams)
    {
        if (TypeLookup.IsNotConverted)
        {
            ScopeName = typeScopeName;
        }
        else if (typeScopeName.Length == 0)
        {
            ScopeName = typeScopeName;
        }
        else
        {
            // The registry is queried with the name and a value derived from the generic part (0
            // when there is none). A hit replaces the scope name with the registered entry's name.
            int selectedIndex = genericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(genericPart) : 0;

            if (MemberRegistry.Instance.TryFindType(typeScopeName, selectedIndex, out TypeSymbol typeAlias))
            {
                ScopeName = typeAlias.Copyright_LorriVik_g286;
            }
            else
            {
                ScopeName = typeScopeName;
            }
        }
        
        AfterScopeName = afterScopeName;
        GenericPart = genericPart;
        TypeScope = typeScope;

        Name = name;
        IsRef = isRef;
        IsOut = isOut;
        RawTypeName = rawTypeName;
        IsParams = isParams;

        UpdateConverter();
    }

    public ConvertedParameter Clone
    {
        get
        {
            // The memberwise copy would share BuiltInTypes and TypeScope, so both are replaced
            // through _g852._g742 and TypeScope._g742 rather than shared.
            ConvertedParameter clone = (ConvertedParameter)MemberwiseClone();

            if (BuiltInTypes != null)
            {
                clone.BuiltInTypes = _g852._g742<PrimitiveKind>(BuiltInTypes, null);
            }

            if (TypeScope != null)
            {
                clone.TypeScope = TypeScope._g742;
            }

            return clone;
        }
    }

    /// <summary>
    /// Requires TypeScope to be non-null. When its index is non-negative and the scope stack
    /// returns a non-empty name, it advances TypeScope and re-splits that name into scope, generic
    /// part and suffix, then rebuilds the converter. An empty name leaves everything unchanged.
    /// </summary>
    public void AdvanceScope()
    {
        if (TypeScope.Copyright_LorriVik_g671 > -1)
        {
            string nextScopeName = ScopeStack.Instance._g797(TypeScope.Copyright_LorriVik_g671);

            if (nextScopeName.Length > 0)
            {
                TypeScope._g743();

                Copyright_LorriVik_g2121._g2163(nextScopeName, out string scopeName, out string scopeNameForTypeOnly, out string afterScopeName);

                ScopeName = scopeName;
                GenericPart = scopeNameForTypeOnly;
                AfterScopeName = afterScopeName;

                UpdateConverter();
            }
        }
    }

    private void UpdateConverter()
    {
        string convertedRawTypeNameForScopeDefinition = AfterScopeName;
        string convertedRawTypeScopeName = ScopeName;
        string scopeNameForGenerics = GenericPart;

        // With the vector option on, suffixed types are rewritten by _g954._g1027 before the
        // converter is built. The converter therefore sees the rewritten parts, while the stored
        // properties keep the originals.
        if (Options.Current.UseVectorsForArrays && convertedRawTypeNameForScopeDefinition.Length > 0)
        {
            _g954._g1027(ref convertedRawTypeNameForScopeDefinition, ref convertedRawTypeScopeName, ref scopeNameForGenerics);
        }

        Converter = new TypeExpressionConverter(convertedRawTypeScopeName, scopeNameForGenerics, convertedRawTypeNameForScopeDefinition);
    }

    // the names other parts use (numbered as on TypeName, readable as MemberRegistry and SourceFile call them)
    public string _name => Name;
    public bool Copyright_LorriVik_g556 => IsRef;
    public bool _g550 => IsOut;
    public string GenericArguments => GenericPart;
    public string _g353 => ScopeName;
    public string Copyright_LorriVik_g691 => GenericPart;
    public string _g374 => AfterScopeName;
    public DeclaredType DeclaredType => TypeScope;
    public string TypeName => ScopeName;
    public string TypeQualifier => GenericPart;
    public string TypeSuffix => AfterScopeName;
    public string OriginalName => RawTypeName;
    /// <summary>
    /// A new ArgumentData is created on every read.
    /// </summary>
    public ArgumentData ArgumentData => new ArgumentData(ScopeName, GenericPart, AfterScopeName);

}
