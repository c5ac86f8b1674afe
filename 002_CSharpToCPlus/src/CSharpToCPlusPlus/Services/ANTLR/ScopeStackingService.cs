/*
 * Keeps the process-wide stack of type scopes during conversion, one TypeScopeContext per nested
 * type, on top of the _g779 base. Restore replaces Instance with a clone of the top of a saved
 * stack. A caller can therefore save a Clone and install it again later. The flag, template and
 * pending-item members read or set only the innermost context and return false, empty or null when
 * no type is open. IsInsideTemplate and QualifiedScopePrefix walk every level instead.
 */
using System.Collections.Generic;
using System.Linq;

namespace CSharpToCPlusPlus;

internal sealed class ScopeStack : _g779
{
    private ScopeStack() : base()
    {
    }

    public static void Restore(Stack<ScopeStack> stack)
    {
        // Peek reads the saved top without popping it, and Instance receives that entry's Clone
        // rather than the saved object itself.
        Instance = stack.Peek().Clone;
    }

    public ScopeStack Clone
    {
        get
        {
            return (ScopeStack)base._g742;
        }
    }

    public static ScopeStack Instance { get; private set; } = new ScopeStack();

    /// <summary>
    /// Pushing the same name as the current top is ignored, so re-entering a type does not stack a
    /// duplicate context. After a real push, _g1912 and then _g1919 run.
    /// </summary>
    public void PushType(string name, IReadOnlyList<string> genericParameters, IReadOnlyDictionary<string, List<string>> constraints, TypeKind kind, bool isStatic, bool isAbstract, IReadOnlyList<string> baseTypes, bool isValueType, string templateDeclaration)
    {
        if (_g1877.Count > 0 && _g1877.Peek()._g452 == name)
            return;

        TypeScopeContext currentContext = new TypeScopeContext(name, genericParameters, kind, isStatic, isAbstract, baseTypes, isValueType, templateDeclaration, constraints);

        _g1877.Push(currentContext);

        _g1912();
        _g1919();
    }

    public bool IsStdBaseType
    {
        get
        {
            return _g1877.Count > 0 && ((TypeScopeContext)_g1877.Peek()).IsStdBaseType;
        }
    }

    public string CurrentTemplateDeclaration
    {
        get
        {
            if (_g1877.Count > 0)
            {
                return ((TypeScopeContext)_g1877.Peek()).TemplateDeclaration;
            }

            return "";
        }
    }

    public bool IsProcessed
    {
        get
        {
            return _g1877.Count > 0 && ((TypeScopeContext)_g1877.Peek()).IsProcessed;
        }
    }

    public void MarkProcessed()
    {
        if (_g1877.Count > 0)
        {
            ((TypeScopeContext)_g1877.Peek()).IsProcessed = true;
        }
    }

    public bool IsInsideTemplate
    {
        get
        {
            if (_g1877 == null || _g1877.Count == 0)
                return false;

            // Any enclosing level with a template declaration counts, not only the innermost.
            foreach (TypeScopeContext context in _g1877.ToArray())
            {
                if (context.TemplateDeclaration.Length > 0)
                    return true;
            }

            return false;
        }
    }

    public string QualifiedScopePrefix
    {
        get
        {
            string name = "";

            if (_g1877 != null && _g1877.Count > 0)
            {
                // Stack.CopyTo puts the top at index 0, so iterating from the end builds the
                // prefix from outermost to innermost.
                TypeScopeContext[] array = new TypeScopeContext[_g1877.Count];
                _g1877.CopyTo(array, 0);

                // Each named level adds its name, its template parameter list with "typename "
                // removed, and "::". For example, outer "Box" with "template <typename T>" and
                // inner "Node" gives "Box<T>::Node::". Levels with empty names are skipped.
                for (int i = array.Length - 1; i > -1; i--)
                {
                    if (array[i]._g452.Length > 0)
                    {
                        name += array[i]._g452;

                        if (array[i].TemplateDeclaration.Length > 0)
                        {
                            int start = array[i].TemplateDeclaration.IndexOf('<');
                            if (start > -1)
                            {
                                int end = _g304._g327(array[i].TemplateDeclaration, start);
                                if (end > -1)
                                {
                                    string genericTypes = array[i].TemplateDeclaration.Substring(start, 1 + end - start);

                                    genericTypes = _g1963._g1998(genericTypes, "typename ", "", true, true);

                                    name += genericTypes;
                                }
                            }
                        }

                        name += "::";
                    }
                }
            }

            // With no named level, the prefix falls back to the _g954._g1017 value followed by
            // "::".
            if (name.Length == 0)
            {
                return _g954._g1017 + "::";
            }

            return name;
        }
    }

    public bool IsFinalized
    {
        get
        {
            return _g1877.Count > 0 && ((TypeScopeContext)_g1877.Peek()).IsFinalized;
        }
    }

    public void MarkFinalized()
    {
        if (_g1877.Count > 0)
        {
            ((TypeScopeContext)_g1877.Peek()).IsFinalized = true;
        }
    }

    public bool IsCurrentTypeAbstract
    {
        get
        {
            return _g1877.Count > 0 && ((TypeScopeContext)_g1877.Peek()).IsAbstract;
        }
    }

    /// <summary>
    /// Acts only when a type is open. Afterwards it refreshes the top context's std-base flag
    /// unless _g1879 is set.
    /// </summary>
    public override void Copyright_LorriVik_g791(string _p0, string Copyright_LorriVik_p1)
    {
        if (_g1877.Count > 0)
        {
            base.Copyright_LorriVik_g791(_p0, Copyright_LorriVik_p1);

            if (!_g1879)
            {
                ((TypeScopeContext)_g1877.Peek()).UpdateStdBaseType();
            }
        }
    }

    public bool IsCurrentTypeValueType
    {
        get
        {
            return _g1877.Count > 0 && ((TypeScopeContext)_g1877.Peek()).IsValueType;
        }
    }

    public IReadOnlyList<Copyright_LorriVik_g1676> PendingItems
    {
        get
        {
            if (_g1877.Count > 0)
            {
                return ((TypeScopeContext)_g1877.Peek()).PendingItems;
            }

            return null;
        }
    }

    /// <summary>
    /// Requires an open type, because Stack.Peek throws InvalidOperationException when the stack is
    /// empty.
    /// </summary>
    public void AddPendingItems(IReadOnlyList<Copyright_LorriVik_g1676> items)
    {
        ((TypeScopeContext)_g1877.Peek()).PendingItems.AddRange(items);
    }

    public static ScopeStack Current => Instance;

    public static string CurrentClassName => Instance._g1908();

    public ScopeStack Snapshot => Clone;

    public static void RestoreSnapshot(Stack<ScopeStack> stack) => Restore(stack);

    /// <summary>
    /// A shorter push. typeParameters replace genericParameters when they are non-null, and the
    /// type is pushed as non-static, non-abstract, with no base types and no template. Value-type
    /// status follows TypeKind.DotNetStructType.
    /// </summary>
    public void BeginType(string name, IReadOnlyList<string> genericParameters, IReadOnlyDictionary<string, List<string>> constraints, TypeKind kind, IReadOnlyList<string> typeParameters)
    {
        PushType(name, typeParameters ?? genericParameters, constraints, kind, false, false, null, kind == TypeKind.DotNetStructType, "");
    }

    /// <summary>
    /// Per-type state kept on the stack: flags fixed at construction, plus mutable processed,
    /// finalized and std-base flags and a list of pending items.
    /// </summary>
    private sealed class TypeScopeContext : _g779.Copyright_LorriVik_g781
    {
        public bool IsStdBaseType { get; private set; }

        public bool IsStatic { get; }
        public bool IsAbstract { get; }
        public bool IsValueType { get; }

        public List<Copyright_LorriVik_g1676> PendingItems { get; private set; } = new List<Copyright_LorriVik_g1676>();
        public bool IsProcessed;
        public bool IsFinalized;

        public string TemplateDeclaration { get; }

        public TypeScopeContext(string name, IReadOnlyList<string> genericParameters, TypeKind kind, bool isStatic, bool isAbstract, IReadOnlyList<string> baseTypes, bool isValueType, string templateDeclaration, IReadOnlyDictionary<string, List<string>> constraints) : base(name, genericParameters, kind, baseTypes, constraints)
        {
            IsStatic = isStatic;
            IsAbstract = isAbstract;
            IsValueType = isValueType;
            IsProcessed = false;
            TemplateDeclaration = templateDeclaration;
        }

        /// <summary>
        /// Sets IsStdBaseType from whether the primitive equivalent of _g378 passes the _g815._g822
        /// check against "std::". An empty _g378 leaves the previous value.
        /// </summary>
        public void UpdateStdBaseType()
        {
            if (_g378.Length > 0)
            {
                IsStdBaseType = _g815._g822(TypeConversion.GetPrimitiveTypeEquivalent(_g378), "std::");
            }
        }

        public TypeScopeContext Clone
        {
            get
            {
                return (TypeScopeContext)base._g742;
            }
        }
    }
}
