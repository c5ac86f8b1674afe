using System.Collections.Generic;

namespace CSharpToCPlusPlus;

internal sealed class ConvertedParameter
{
    public string Name { get; }
    public string RawTypeName { get; }
    public bool IsRef { get; }
    public bool IsOut { get; }
    public bool IsParams { get; }

    public _g738 TypeScope { get; private set; }
    public HashSet<_g349> BuiltInTypes { get; private set; } = new HashSet<_g349>();

    public string ScopeName { get; private set; }
    public string GenericPart { get; private set; }
    public string AfterScopeName { get; private set; }
    public TypeExpressionConverter Converter { get; private set; }

    public ConvertedParameter(string name, string typeScopeName, string afterScopeName, string genericPart, string rawTypeName, bool isRef, bool isOut, _g738 typeScope, bool isParams)
    {
        if (_g1404._g1410)
        {
            ScopeName = typeScopeName;
        }
        else if (typeScopeName.Length == 0)
        {
            ScopeName = typeScopeName;
        }
        else
        {
            int selectedIndex = genericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(genericPart) : 0;

            if (_g2872._g2570._g2052(typeScopeName, selectedIndex, out _g2943 typeAlias))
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
            ConvertedParameter clone = (ConvertedParameter)MemberwiseClone();

            if (BuiltInTypes != null)
            {
                clone.BuiltInTypes = _g852._g742<_g349>(BuiltInTypes, null);
            }

            if (TypeScope != null)
            {
                clone.TypeScope = TypeScope._g742;
            }

            return clone;
        }
    }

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

        if (Options._g1064._g1115 && convertedRawTypeNameForScopeDefinition.Length > 0)
        {
            _g954._g1027(ref convertedRawTypeNameForScopeDefinition, ref convertedRawTypeScopeName, ref scopeNameForGenerics);
        }

        Converter = new TypeExpressionConverter(convertedRawTypeScopeName, scopeNameForGenerics, convertedRawTypeNameForScopeDefinition);
    }
}
