/*
 * Holds process-wide import state: an ordered list of imported names, a list of static-import
 * handlers, and a registry mapping each namespace to its type names, filled through RegisterType.
 * AddImport first checks whether the name is a registered namespace; if not, it tries to read it
 * as a static import of a type and records that type's containing namespace.
 * RemoveRedundantQualifiers uses the import list together with the registry to strip "Namespace."
 * prefixes. ProcessStaticImports and FinishStaticImports pass code through every static-import
 * handler in insertion order. Reset clears the imports but keeps the registry, while
 * ClearUserNamespaces drops registered namespaces outside the listed framework roots.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

internal static class ImportTracker
{
    /// <summary>
    /// Insertion order is kept. AddImport guards against duplicates with Contains checks, and
    /// RemoveImport takes out only the last copy.
    /// </summary>
    private static readonly List<string> _imports = new List<string>();
    private static readonly List<_g753> _staticImports = new List<_g753>();
    private static readonly ConcurrentDictionary<string, ImportTracker.NamespaceTypes> _namespaceTypes = new ConcurrentDictionary<string, ImportTracker.NamespaceTypes>();

    private sealed class NamespaceTypes
    {
        /// <summary>
        /// Used as a concurrent set: the int value is always 0, and only the keys matter.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _typeNames = new ConcurrentDictionary<string, int>();

        public void Add(string typeName)
        {
            _typeNames.TryAdd(typeName, 0);
        }

        public bool Contains(string typeName)
        {
            return _typeNames.ContainsKey(typeName);
        }
    }

    public static void AddImport(string import)
    {
        // Convenience overload that records the import and discards every out result.
        AddImport(import, false, out bool alreadyImported, out bool isKnownNamespace, out bool isStaticImport, out string containingNamespace);
    }

    public static void AddImport(string import, bool checkOnly, out bool alreadyImported, out bool isKnownNamespace, out bool isStaticImport, out string containingNamespace)
    {
        alreadyImported = false;

        // A registered namespace is never treated as a static import.
        isKnownNamespace = IsKnownNamespace(import);

        if (isKnownNamespace)
        {
            isStaticImport = false;
            containingNamespace = "";
        }
        else
            isStaticImport = TryAddStaticImport(import, checkOnly, out containingNamespace);

        if (!checkOnly)
        {
            if (isStaticImport)
            {
                // A static import counts as already imported when its namespace is. Example:
                // "App.Util.MathHelpers", with MathHelpers registered under App.Util, adds
                // "App.Util" and then "App.Util.MathHelpers".
                if (_imports.Contains(containingNamespace))
                    alreadyImported = true;
                else
                {
                    if (containingNamespace.Length > 0)
                        _imports.Add(containingNamespace);

                    if (!_imports.Contains(import))
                        _imports.Add(import);
                }
            }
            else
            {
                if (_imports.Contains(import))
                    alreadyImported = true;
                else
                    _imports.Add(import);
            }
        }
    }

    public static void RemoveRedundantQualifiers(ref string code)
    {
        // Prefixes are stripped only for namespaces not passing the _g815._g822 "System." test and
        // not equal to "System".
        foreach (string import in _imports)
        {
            if (import != "System" && !_g815._g822(import, "System."))
            {
                int position = -1;
                // Each search restarts one character past the last hit; after a removal, the text
                // that followed has shifted into that spot.
                while ((position = _g1963._g2005(code, import + ".", position + 1, true)) > -1)
                {
                    string typeName = _g1530._g1539(code, position + (import + ".").Length);
                    // Nothing is removed if either _g1963._g1980 check for the type name followed
                    // by "=" succeeds, if no type name was read, or if the type is not registered
                    // under this namespace.
                    if (!_g1963._g1980(code, position - 1, typeName + " =", true, true) && !_g1963._g1980(code, position - 1, typeName + "=", true, true) && typeName.Length > 0 && _namespaceTypes.ContainsKey(import) && _namespaceTypes[import].Contains(typeName))
                        code = code.Remove(position, (import + ".").Length);
                }
            }
        }
    }

    public static void ProcessStaticImports(ref string code, bool option)
    {
        for (int index = 0, count = _staticImports.Count; index < count; index++)
            _staticImports[index].Copyright_LorriVik_g486(ref code, option);
    }

    public static void FinishStaticImports(ref string code)
    {
        for (int index = 0, count = _staticImports.Count; index < count; index++)
            _staticImports[index]._g487(ref code);
    }

    private static bool TryAddStaticImport(string import, bool checkOnly, out string containingNamespace)
    {
        containingNamespace = "";

        // The import is split into a dotted type name and its generic part; the generic arity is
        // then used for every lookup.
        Copyright_LorriVik_g2121._g2162(import, out string typeName, out string genericPart);

        bool isInKnownNamespace = false;

        int dotIndex = typeName.LastIndexOf('.');
        if (dotIndex > -1)
        {
            string namespaceName = typeName.Substring(0, dotIndex);
            // When the namespace part is registered, the name is a static import only if the short
            // type name is registered there. Otherwise the method returns false but leaves
            // containingNamespace set.
            if (_namespaceTypes.ContainsKey(namespaceName))
            {
                isInKnownNamespace = true;
                containingNamespace = namespaceName;

                string shortName = typeName.Substring(dotIndex + 1);
                if (_namespaceTypes[namespaceName].Contains(shortName))
                {
                    int genericCount = genericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(genericPart) : 0;
                    _g753 staticImport = new _g753(shortName, genericPart, TypeLookup.GetEnumMembers(namespaceName, genericCount, shortName), GetStaticMemberNames(namespaceName, genericCount, shortName), namespaceName, checkOnly);
                    if (staticImport.Copyright_LorriVik_g756)
                        _staticImports.Add(staticImport);
                    return true;
                }
            }
        }

        // Fallback for names whose namespace part is not registered; names passing the _g815._g822
        // check against "System" are never taken here.
        if (!isInKnownNamespace)
        {
            if (!_g815._g822(typeName, "System"))
            {
                int genericCount = genericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(genericPart) : 0;
                // Accepted when MemberRegistry finds the type at this arity, or, for non-generic
                // names only, when _g2357._g2418 accepts it.
                if (MemberRegistry.Instance.TryFindType(typeName, genericCount) || (genericCount == 0 && _g2357._g2418(typeName)))
                {
                    _g753 staticImport = new _g753(typeName, genericPart, TypeLookup.GetEnumMembers("", genericCount, typeName), GetStaticMemberNames("", genericCount, typeName), "", checkOnly);
                    if (staticImport.Copyright_LorriVik_g756)
                        _staticImports.Add(staticImport);
                    return true;
                }
            }
        }

        return false;
    }

    private static List<string> GetStaticMemberNames(string namespaceName, int genericCount, string typeName)
    {
        List<string> memberNames;
        string fullName = (namespaceName.Length > 0 ? namespaceName + "." : "") + typeName;

        // If MemberRegistry knows the type but cannot list its members, the result is null and the
        // project and reference lists are not consulted.
        TypeSymbol typeInfo = MemberRegistry.Instance.Copyright_LorriVik_g2051(fullName, genericCount);
        if (typeInfo != null)
        {
            if (typeInfo.Copyright_LorriVik_g811(out memberNames))
                return memberNames;
            else
                return null;
        }

        // Project names are tried before reference names.
        if (_g2569._g2570.TryGetProjectNameList(fullName, genericCount, out memberNames))
            return memberNames;
        else if (_g2569._g2570.TryGetReferenceNameList(fullName, genericCount, out memberNames))
            return memberNames;
        else
            return null;
    }

    public static void Reset()
    {
        // _namespaceTypes is deliberately kept, so registered types survive between runs.
        _imports.Clear();
        _staticImports.Clear();
    }

    public static void ClearUserNamespaces()
    {
        HashSet<string> userNamespaces = new HashSet<string>();

        // Keys are collected first and removed in a second pass, so the dictionary is not changed
        // while its keys are being enumerated.
        foreach (string namespaceName in _namespaceTypes.Keys)
        {
            if (!_g815._g822(namespaceName, "System") && !_g815._g822(namespaceName, "Microsoft.Win32") && !_g815._g822(namespaceName, "Microsoft.VisualBasic") && !_g815._g822(namespaceName, "Microsoft.SqlServer"))
                userNamespaces.Add(namespaceName);
        }

        foreach (string namespaceName in userNamespaces)
        {
            ImportTracker.NamespaceTypes removed;
            _namespaceTypes.TryRemove(namespaceName, out removed);
        }
    }

    public static bool IsKnownNamespace(string name)
    {
        // "::" is normalised to "." and the name is also tried with "System." in front, e.g.
        // "Collections::Generic" matches "Collections.Generic" or "System.Collections.Generic".
        return _namespaceTypes.ContainsKey(name.Replace("::", ".")) || _namespaceTypes.ContainsKey("System." + name.Replace("::", "."));
    }

    public static void RegisterType(string namespaceName, string typeName)
    {
        // Types without a namespace are not registered, so they can never match a qualifier or a
        // static import.
        if ((namespaceName == null) || (namespaceName.Length == 0))
            return;

        if (!_namespaceTypes.ContainsKey(namespaceName))
            _namespaceTypes.TryAdd(namespaceName, new ImportTracker.NamespaceTypes());

        _namespaceTypes[namespaceName].Add(typeName);
    }

    public static void RemoveImport(string import)
    {
        // Searching backwards removes only the last occurrence of the import.
        for (int index = _imports.Count - 1; index >= 0; index--)
        {
            if (_imports[index] == import)
            {
                _imports.RemoveAt(index);
                break;
            }
        }
    }

    public static bool IsImported(string import)
    {
        return _imports.Contains(import);
    }

    public static IReadOnlyList<string> Imports
    {
        get
        {
            // Exposes the live list itself, so callers see later changes.
            return _imports;
        }
    }
}
