using System.Collections.Generic;
using System.Linq;

namespace CSharpToCPlusPlus;

// The type-context stack behind ScopeStack: the namespaces and (nested) types being converted,
// their generic parameters, base types and the member currently entered.
internal class _g779
{
    /// <summary>
    /// One entry per type being converted: name, generic parameters, kind, base types and
    /// constraints. It also holds the base class and its type arguments, which are set later.
    /// </summary>
    internal class Copyright_LorriVik_g781
    {
        public string _g452 { get; }
        public IReadOnlyList<string> _g782 { get; set; }
        public TypeKind _g783 { get; }
        public IReadOnlyList<string> _g784 { get; set; }
        public IReadOnlyDictionary<string, List<string>> _g785 { get; }
        public string _g378 { get; set; } = "";
        public string _g786 { get; set; } = "";
        public int _g788 { get; set; }
        public int _g789 { get; set; }
        public string _g790 { get; set; } = "";

        public Copyright_LorriVik_g781(string name, IReadOnlyList<string> genericParameters, TypeKind kind, IReadOnlyList<string> baseTypes, IReadOnlyDictionary<string, List<string>> constraints)
        {
            _g452 = name ?? "";
            _g782 = genericParameters;
            _g783 = kind;
            _g784 = baseTypes;
            _g785 = constraints;
        }

        /// <summary>
        /// MemberwiseClone is shallow. The lists and the constraint dictionary stay shared with the
        /// original; only the strings and ints are separate.
        /// </summary>
        public Copyright_LorriVik_g781 _g742 => (Copyright_LorriVik_g781)MemberwiseClone();
    }

    /// <summary>
    /// The top of each stack is the innermost type, namespace or member.
    /// </summary>
    protected Stack<Copyright_LorriVik_g781> _g1877 = new Stack<Copyright_LorriVik_g781>();
    private Stack<string> _g1878 = new Stack<string>();
    private Stack<string> _g1880 = new Stack<string>();
    private string _g1881 = "";

    // no type is being converted (snippet or file level)
    public bool _g1879 => _g1877.Count == 0;

    public _g779 _g742
    {
        get
        {
            // MemberwiseClone would share the three stacks, so each one is rebuilt below.
            _g779 copy = (_g779)MemberwiseClone();
            // Enumerating a Stack yields the top first, and the Stack constructor pushes in
            // enumeration order. Reverse keeps the copy in the same order. Entries are cloned too,
            // so setting a base class on the copy leaves the original unchanged.
            copy._g1877 = new Stack<Copyright_LorriVik_g781>(_g1877.Reverse().Select(context => context._g742));
            copy._g1878 = new Stack<string>(_g1878.Reverse());
            copy._g1880 = new Stack<string>(_g1880.Reverse());
            return copy;
        }
    }

    // start of a file
    public void _g1882(bool resetNamespaces, string fileName)
    {
        // Types and entered members are always cleared for a new file; namespaces only when
        // resetNamespaces is set.
        _g1877.Clear();
        _g1880.Clear();
        if (resetNamespaces)
            _g1878.Clear();
        _g1881 = fileName ?? "";
    }

    public string FileKey => _g1881;

    // enter a member (its header line): the parameters of the members before it (registered at this depth) are out of scope
    public void Copyright_LorriVik_g1921(string line)
    {
        MemberRegistry.Instance.LocalVariables.RemoveAll(local => local.ScopeDepth >= ScopeDepth);
        _g1880.Push(line);
    }

    // leave the member entered last
    public void _g1885()
    {
        // Pop on an empty Stack throws, so an unmatched exit is ignored. The same applies to the
        // two other pops below.
        if (_g1880.Count > 0)
            _g1880.Pop();
    }

    /// <summary>
    /// Empty text, not an exception, when no member is entered.
    /// </summary>
    public string _g1886 => _g1880.Count > 0 ? _g1880.Peek() : "";

    public bool MemberContext => _g1880.Count > 0;

    private Copyright_LorriVik_g781 Current => _g1877.Count > 0 ? _g1877.Peek() : null;

    public bool _g1893(string name)
    {
        // Only the innermost type's parameters count here; _g1895 also searches the enclosing
        // types.
        IReadOnlyList<string> parameters = TypeParameters;
        return parameters != null && parameters.Contains(name);
    }

    // is the name a generic parameter of the current type or of an enclosing type?
    public bool _g1895(string name)
    {
        // Runs from the innermost type outward and stops at the first match.
        foreach (Copyright_LorriVik_g781 context in _g1877)
        {
            if (context._g782 != null && context._g782.Contains(name))
                return true;
        }
        return false;
    }

    public IReadOnlyList<string> TypeParameters => Current?._g782;

    public int _g1899 => Current?._g782 == null ? 0 : Current._g782.Count;

    // nesting depth of types
    public int ClassNestingDepth => _g1877.Count;

    public TypeKind CurrentTypeKind => Current != null ? Current._g783 : TypeKind.None;

    public void _g1903()
    {
        if (_g1877.Count > 0)
            _g1877.Pop();
    }

    public int NamespaceDepth => _g1878.Count;

    public void _g1905(string namespaceName)
    {
        _g1878.Push(namespaceName.Trim());
    }

    public void Copyright_LorriVik_g1906()
    {
        if (_g1878.Count > 0)
            _g1878.Pop();
    }

    // simple name of the current type
    public string _g1908()
    {
        return Current != null ? Current._g452 : "";
    }

    // the enclosing types of the current type ("Outer.Inner")
    public string Copyright_LorriVik_g1911
    {
        get
        {
            if (_g1877.Count < 2)
                return "";
            // Reverse puts the outermost type first, and Take(Count - 1) drops the current type.
            // With Outer, Middle and Inner entered this gives "Outer.Middle".
            return string.Join(".", _g1877.Reverse().Take(_g1877.Count - 1).Select(context => context._g452));
        }
    }

    // a class's first base type is its base class unless it is an interface
    public void _g1912()
    {
        Copyright_LorriVik_g781 current = Current;
        // Interfaces get no base class, and a base class already recorded (non-empty _g378) is
        // kept.
        if (current == null || current._g783 == TypeKind.InterfaceType || current._g784 == null || current._g784.Count == 0 || current._g378.Length > 0)
            return;
        Copyright_LorriVik_g2121._g2162(current._g784[0], out string baseName, out string baseGenerics);
        if (!StatementSupport.IsInterface(baseName, _g1512.Copyright_LorriVik_g1521(baseGenerics)))
        {
            current._g378 = baseName;
            current._g786 = baseGenerics;
        }
    }

    // the current namespace ("A.B")
    public string _g1913()
    {
        return string.Join(".", _g1878.Reverse());
    }

    public string _g1914 => _g1913();

    // the nested type path ("Outer.Inner")
    public string _g1915 => string.Join(".", _g1877.Reverse().Select(context => context._g452));

    // the qualified name of the current type ("A.B.Outer.Inner")
    public string _g1917
    {
        get
        {
            string path = _g1915;
            string namespaceName = _g1913();
            if (path.Length == 0)
                return "";
            // Empty when no type is entered, even inside a namespace. Namespace "A.B" with Outer
            // and Inner gives "A.B.Outer.Inner".
            return namespaceName.Length > 0 ? namespaceName + "." + path : path;
        }
    }

    public void _g1919()
    {
        Copyright_LorriVik_g781 current = Current;
        if (current != null && current._g782 != null)
            current._g790 = "<" + string.Join(", ", current._g782) + ">";
    }

    public IReadOnlyList<string> CurrentBaseTypes => Current?._g784;

    public virtual void Copyright_LorriVik_g791(string baseTypeName, string baseGenerics)
    {
        Copyright_LorriVik_g781 current = Current;
        if (current == null)
            return;
        current._g378 = baseTypeName ?? "";
        current._g786 = baseGenerics ?? "";
    }

    public string CurrentBaseTypeName => Current != null ? Current._g378 : "";

    public string _g793 => Current != null ? Current._g378 + Current._g786 : "";  // the base class as written ("Base<int>")

    public string _g794 => Current != null ? Current._g790 : "";

    // the base class's type argument at the position (for members inherited from a generic base class)
    public string _g797(int index)
    {
        string generics = Current != null ? Current._g786 : "";
        // A negative index or one past the last argument gives "" rather than throwing.
        if (generics.Length == 0 || index < 0)
            return "";
        if (generics.StartsWith('<'))
            generics = _g304.Copyright_LorriVik_g306(generics, 0);
        List<string> arguments = _g1963._g1999(generics, ',');
        return index < arguments.Count ? arguments[index].Trim() : "";
    }

    public void _g798(IReadOnlyList<string> implementedTypes)
    {
        Copyright_LorriVik_g781 current = Current;
        // A null list keeps the base types already recorded.
        if (current != null && implementedTypes != null)
            current._g784 = implementedTypes;
    }

    public void _g800(string baseTypeName, int genericCount)
    {
        Copyright_LorriVik_g781 current = Current;
        if (current == null)
            return;
        current._g378 = baseTypeName ?? "";
        current._g788 = genericCount;
    }

    public int _g799 => Current != null ? Current._g789 : 0;

    public void Copyright_LorriVik_g796(string baseTypeName, int indirection)
    {
        Copyright_LorriVik_g781 current = Current;
        // Stored only when the name equals the base class already set; any other name is ignored.
        if (current != null && current._g378 == baseTypeName)
            current._g789 = indirection;
    }

    // readable names used by the gathering pass (ScopeState), the main pass (TypeScope) and ConversionState.Instance
    public void BeginFile(bool resetNamespaces, string fileName) => _g1882(resetNamespaces, fileName);
    public void Reset(bool resetNamespaces, string fileName) => _g1882(resetNamespaces, fileName);
    public void BeginNamespace(string namespaceName) => _g1905(namespaceName);
    public void EndNamespace() => Copyright_LorriVik_g1906();
    public string CurrentNamespace => _g1913();
    public void EndType() => _g1903();
    public void EnterMember(string line) => Copyright_LorriVik_g1921(line);
    public void ExitMember() => _g1885();
    public IReadOnlyList<string> MemberScope => CurrentBaseTypes ?? MemberRegistry.Instance.CurrentType?.Interfaces.ConvertAll(baseType => baseType.Name + (baseType.TypeArguments is { Count: > 0 } ? "<" + string.Join(", ", baseType.TypeArguments) + ">" : "")); // the gathering pass pushes types without their base types: those it recorded for the type
    public string CurrentTypeName() => _g1908();
    public string GetCurrentTypeName() => _g1908();
    public string TypePath => _g1915;
    public string CurrentNestedTypeName => _g1915;
    public string CurrentTypeFullName => _g1917;
    public string ScopeName => _g1917;
    public int ScopeDepth => ConverterData.BlockDepth; // the depth of the block being converted (locals go out of scope with it)
    public string GetTypeArgument(int index) => _g797(index);
    public void SetBaseIndirection(string baseTypeName, int indirection) => Copyright_LorriVik_g796(baseTypeName, indirection);

    public void SetBaseClass(string baseTypeName, string baseTypeText)
    {
        // Only the generic part of baseTypeText is kept. The name stored is baseTypeName as
        // passed.
        Copyright_LorriVik_g2121._g2162(baseTypeText ?? "", out string _, out string baseGenerics);
        Copyright_LorriVik_g791(baseTypeName, baseGenerics);
    }

    public void SetGenericParameters(IReadOnlyList<string> typeParameters)
    {
        if (Current != null)
            Current._g782 = typeParameters;
        // Rebuilds the "<T, U>" text from the new parameters. With no current type, both steps do
        // nothing.
        _g1919();
    }
}
