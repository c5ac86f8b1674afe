/*
 * Records one type the project declares: its names, kind, type parameters, base class and
 * interfaces, the member names added to it, and flags for constructors, locking and declaration.
 * Every Add* method feeds one de-duplicated name list and keeps only the name argument; the static
 * variants also append to StaticMembers. SetBaseClass parses the base text into a BaseTypeRef and
 * puts the base name first in BaseTypeNames, ahead of the names AddBaseInterface appends. Inline
 * accessor lines collect through AddInlineAccessors until _g2952 converts them and _g2953 empties
 * the list.
 */
namespace CSharpToCPlusLogic.Generators.Classes;

using System.Collections.Generic;
using CSharpToCPlusLogic.Handlers.Symbols;

// A type the project declares, as MemberRegistry records it (numbered members as a catalogue type has them).
internal sealed class TypeSymbol
{
    /// <summary>
    /// Kept in first-added order; AddMemberName skips a name already present, so a field and a
    /// method sharing a name appear once.
    /// </summary>
    private readonly List<string> memberNames = new List<string>();

    public string Name { get; }
    public string QualifiedName { get; }
    public TypeKind Kind { get; }
    public bool IsStatic { get; }
    public IReadOnlyList<string> TypeParameters { get; }
    /// <summary>
    /// Gives 0 when the constructor got null type parameters, so a non-generic type matches an
    /// arity of 0 in the symbol-table lookups.
    /// </summary>
    public int TypeParameterCount => TypeParameters?.Count ?? 0;
    /// <summary>
    /// SetBaseClass inserts the base class at index 0 while AddBaseInterface appends, so the class
    /// name comes before the interfaces no matter which is added first.
    /// </summary>
    public List<string> BaseTypeNames { get; } = new List<string>();
    public List<IndexerSignature> Usages { get; } = new List<IndexerSignature>();
    public List<BaseTypeReference> EnumMembers { get; } = new List<BaseTypeReference>();
    public bool IsDeclared { get; private set; }
    public bool HasConstructor { get; private set; }
    public bool HasDefaultConstructor { get; private set; }
    public bool UsesLock { get; set; }
    public BaseTypeRef BaseClass { get; set; }
    public List<BaseTypeRef> Interfaces { get; } = new List<BaseTypeRef>();

    public TypeSymbol(string name, string qualifiedName, TypeKind kind, bool isStatic, IReadOnlyList<string> typeParameters)
    {
        Name = name;
        QualifiedName = qualifiedName;
        Kind = kind;
        IsStatic = isStatic;
        TypeParameters = typeParameters;
    }

    public IReadOnlyList<string> MemberNames => memberNames;

    /// <summary>
    /// These read-only aliases return the same values and objects as the properties above, so a
    /// list reached through an alias is the original list.
    /// </summary>
    public string Copyright_LorriVik_g286 => QualifiedName;
    public string _g452 => Name;
    public int _g285 => TypeParameterCount;
    public List<BaseTypeReference> _g280 => EnumMembers;
    public BaseTypeRef _g289 => BaseClass;
    public IReadOnlyList<BaseTypeRef> _g809 => Interfaces;
    // the backing fields of the auto-properties recorded with their accessors (the main pass declares them at the class's opening brace)
    public List<string> _g2952 => InlineAccessors.ConvertAll(line => { StatementSupport.HasAccessorDeclarations(line.Substring(line.IndexOf('{')), out bool hasGetter, out bool hasSetter); return MemberRegistry.Instance.ConvertAutoProperty(line, hasGetter && !hasSetter); });
    /// <summary>
    /// After this, _g2952 returns an empty list until AddInlineAccessors adds lines again.
    /// </summary>
    public void _g2953() => InlineAccessors.Clear();

    /// <summary>
    /// Hands out the live list, not a copy, and reports whether it holds any names.
    /// </summary>
    public bool Copyright_LorriVik_g811(out List<string> names)
    {
        names = memberNames;
        return memberNames.Count > 0;
    }

    private void AddMemberName(string name)
    {
        if (!memberNames.Contains(name))
            memberNames.Add(name);
    }

    /// <summary>
    /// The other arguments are ignored, so fields, properties and methods all land in the one name
    /// set.
    /// </summary>
    public void AddField(string name, bool hasTypeArguments, CodeSource source, bool isStatic) => AddMemberName(name);

    public void AddProperty(string name, bool hasTypeArguments, CodeSource source, bool isStatic) => AddMemberName(name);

    public void AddMethod(string name, bool returnsValue, bool isAbstract, bool isVirtual, bool hasGenericReturnType, CodeSource source, bool isStatic, bool isOverride) => AddMemberName(name);

    /// <summary>
    /// The flags can only turn on: after a constructor or a default constructor has been seen, a
    /// later call with false leaves it set.
    /// </summary>
    public void MarkConstructor(bool hasConstructor, bool isDefaultConstructor)
    {
        HasConstructor |= hasConstructor;
        HasDefaultConstructor |= isDefaultConstructor;
    }

    public bool IsDerived { get; private set; }
    public string DeclarationLine { get; private set; } = "";
    public string ErasedBaseClass { get; private set; } = "";
    public List<string> Operators { get; } = new List<string>();
    public List<string> InlineAccessors { get; } = new List<string>();
    public List<string> StaticMembers { get; } = new List<string>();

    public void MarkDerived() => IsDerived = true;

    public void CaptureDeclaration(List<string> lines, int lineIndex)
    {
        // With an out-of-range index, DeclarationLine and UsesLock keep their earlier values.
        if (lineIndex < 0 || lineIndex >= lines.Count)
            return;
        DeclarationLine = lines[lineIndex];
        // a class that locks on itself gets a mutex member (lock_object)
        var classDefinition = new ClassDefinitionInfo(Name, lines[lineIndex], DefinitionKind.ClassType, false, lines);
        classDefinition.DetectLockThis(lines, lineIndex);
        // Overwritten on each successful call, so the last captured declaration decides.
        UsesLock = classDefinition.UsesLockThis;
    }

    public void AddBaseInterface(BaseTypeRef baseInterface)
    {
        Interfaces.Add(baseInterface);
        BaseTypeNames.Add(baseInterface._g378);
    }

    public void SetBaseClass(string baseClass, string erasedBaseClass, string baseClassText)
    {
        // The generic part is split from baseClassText, or from baseClass when the text is empty.
        // An empty part gives the BaseTypeRef 0 as its second argument; otherwise _g1512 computes
        // that value from the part.
        Copyright_LorriVik_g2121._g2162(baseClassText.Length > 0 ? baseClassText : baseClass, out string _, out string generics);
        BaseClass = new BaseTypeRef(baseClass, generics.Length > 0 ? _g1512.Copyright_LorriVik_g1521(generics) : 0);
        ErasedBaseClass = erasedBaseClass;
        // Inserted in front rather than replacing, so each call adds one more name at index 0.
        BaseTypeNames.Insert(0, baseClass);
        IsDerived = true;
    }

    public void AddOperator(string line) => Operators.Add(line.Trim());

    public void AddInlineAccessors(string line) => InlineAccessors.Add(line);

    public void AddStaticProperty(string name, bool isArray, CodeSource source, bool isIndexer)
    {
        AddMemberName(name);
        // StaticMembers does not de-duplicate, so a name added twice appears twice there but once
        // in the member name set.
        StaticMembers.Add(name);
    }

    public void AddStaticMethod(string name, bool hasReturnValue, int pointerDepth, int arrayDepth, bool returnsArray, CodeSource source, bool isIndexer, bool isInMember)
    {
        AddMemberName(name);
        StaticMembers.Add(name);
    }

    public void MarkDeclared(string name)
    {
        // Only an exact match with the simple Name counts; a qualified spelling of the same type
        // leaves IsDeclared false.
        if (name == Name)
            IsDeclared = true;
    }
}
