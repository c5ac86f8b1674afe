/*
 * Decides, for one known type, whether a line of generated C++ needs an #include of the type's
 * file, a deferred include, or only a forward declaration. The constructor computes the type's
 * header name, its dotted qualifier (namespace plus containing type) and a template prefix.
 * ProcessLine finds the type name in a line, checks that the written qualifier matches, and works
 * out whether the usage is by reference or pointer. RecordUsage then updates the caller's include
 * set, deferred-include set and forward-declaration map. AddInclude removes any forward
 * declaration or deferred entry that the new include replaces, and
 * ConversionSettings.IncludeByHeaderName picks how include entries are keyed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

internal sealed class TypeIncludeInfo
{
    /// <summary>
    /// _headerFileName comes from _fileName through Formatting._g2495. It is the include key when
    /// IncludeByHeaderName is on; otherwise the key is _folderPrefix + _fileName.
    /// </summary>
    private readonly string _typeName, _fileName, _headerFileName, _folderPrefix;
    /// <summary>
    /// Example: namespace "App.Core", containing type "Outer" and type "Node" give _qualifier
    /// "App.Core.Outer" and _fullName "App.Core.Outer.Node". With both parts empty, _qualifier is
    /// "" and _fullName is just "Node".
    /// </summary>
    private readonly string _namespaceName, _qualifier, _fullName;
    private readonly string _templatePrefix;
    /// <summary>
    /// When set, the type is never forward-declared: any usage counts as by-value, and
    /// declarationKey stays empty in RecordUsage.
    /// </summary>
    private readonly bool _noForwardDeclaration;

    public TypeIncludeInfo(string typeName, string fileName, string folderPrefix, string namespaceName, string containingTypeName, bool noForwardDeclaration, List<string> typeParameters)
    {
        _typeName = typeName;
        _fileName = fileName;
        _headerFileName = Formatting._g2495(_fileName);
        _folderPrefix = folderPrefix;
        _namespaceName = namespaceName;
        _noForwardDeclaration = noForwardDeclaration;

        // Example: ["K", "V"] builds "template<typename K, typename V>". A null list gives "", but
        // an empty list still gives "template<>".
        if (typeParameters != null)
        {
            _templatePrefix = "template<";
            for (int index = 0, count = typeParameters.Count; index < count; index++)
            {
                if (index > 0)
                    _templatePrefix += ", ";
                _templatePrefix += "typename " + typeParameters[index];
            }
            _templatePrefix += ">";
        }
        else
            _templatePrefix = "";

        // containingTypeName and namespaceName must be non-null, because their Length is read
        // here.
        _qualifier = _namespaceName + (_namespaceName.Length > 0 && containingTypeName.Length > 0 ? "." : "") + containingTypeName;
        _fullName = (_qualifier.Length > 0 ? _qualifier + "." : "") + _typeName;
    }

    public void ProcessLine(string line, string currentFileName, bool isHeaderFile, bool deferInclude, List<string> skippedTypeNames, bool assumeReference, HashSet<string> includes, HashSet<string> deferredIncludes, Dictionary<string, TypeIncludeInfo> forwardDeclarations)
    {
        if (skippedTypeNames.Contains(_fullName))
            return;

        bool isSameFile = _fileName == currentFileName;

        bool needsInclude = true;
        // An empty file name or the same file means no include is needed, but a forward
        // declaration can still be recorded further down.
        if (_fileName.Length == 0 || isSameFile)
            needsInclude = false;
        else if (ConversionSettings.IncludeByHeaderName)
        {
            // If the include is already present there is nothing left to decide, so the line is
            // not even searched.
            if (includes.Contains(_headerFileName))
                return;
        }
        else
        {
            if (includes.Contains(_folderPrefix + _fileName))
                return;
        }

        // Only the first match of the type name, searching from index 0, is looked at; -1 means
        // the line does not use the type.
        int position = _g1963._g2002(line, _typeName, 0, true);
        if (position > -1)
        {
            bool isQualified = _g1530._g1538(line, position, out int qualifierEnd);

            string qualifier;
            if (isQualified)
                qualifier = _g1530._g1537(line, qualifierEnd - 1);
            else
                qualifier = "";

            bool isMatch = false;
            // A type with no qualifier matches only a bare name; any qualified spelling is taken
            // to be a different type.
            if (_qualifier.Length == 0)
            {
                if (isQualified)
                    return;
                isMatch = true;
            }
            else if (isQualified && qualifier == _qualifier)
                isMatch = true;
            else if (_g2357._g2460(qualifier, _qualifier))
                isMatch = true;

            if (isMatch)
            {
                bool isReferenceUsage = false;
                // Reference detection runs only when characters follow the name and forward
                // declarations are allowed; otherwise the usage counts as by-value.
                if (position + _typeName.Length < line.Length && !_noForwardDeclaration)
                {
                    char nextChar = _g1963._g2018(line, position + _typeName.Length);
                    switch (nextChar)
                    {
                        case '&':
                        case '*':
                            isReferenceUsage = true;
                            break;
                        // For a generic usage, the matching close bracket is found and the
                        // character after it is checked, so "List<int>*" counts as a pointer.
                        case '<':
                            int openIndex = line.IndexOf('<', position + _typeName.Length);
                            int closeIndex = _g304._g327(line, openIndex);
                            if (closeIndex > -1 && closeIndex + 1 < line.Length)
                                isReferenceUsage = _g1963._g2018(line, closeIndex + 1) == '*';
                            break;
                        default:
                            isReferenceUsage = _g304.Copyright_LorriVik_g316(line, position, EnclosureKind.Angle);
                            break;
                    }

                    // In a header with assumeReference set, every matched usage counts as a
                    // reference.
                    if (!isReferenceUsage)
                        isReferenceUsage = isHeaderFile && assumeReference;
                }
                else
                    isReferenceUsage = false;

                RecordUsage(isHeaderFile, deferInclude, isReferenceUsage, needsInclude, isSameFile, includes, deferredIncludes, forwardDeclarations);
            }
        }
    }

    /// <summary>
    /// Inside the same file or a header: a deferred include is recorded only when one is needed; a
    /// reference usage of a type that needs no include becomes a forward declaration; everything
    /// else becomes a real include. Any other source file gets a deferred or real include whenever
    /// one is needed.
    /// </summary>
    private void RecordUsage(bool isHeaderFile, bool deferInclude, bool isReferenceUsage, bool needsInclude, bool isSameFile, HashSet<string> includes, HashSet<string> deferredIncludes, Dictionary<string, TypeIncludeInfo> forwardDeclarations)
    {
        if (isSameFile || isHeaderFile)
        {
            if (deferInclude)
            {
                if (needsInclude)
                    AddDeferredInclude(deferredIncludes);
            }
            else
            {
                // The key uses only the namespace and the type name, not the containing type, so
                // nested types with equal names in one namespace share a key.
                string declarationKey = "";
                if (!_noForwardDeclaration)
                {
                    if (_namespaceName.Length > 0)
                        declarationKey = _namespaceName + "." + _typeName;
                    else
                        declarationKey = _typeName;
                }

                if (isReferenceUsage && !this._noForwardDeclaration)
                {
                    if (needsInclude)
                        AddInclude(includes, declarationKey, deferredIncludes, forwardDeclarations);
                    else if (declarationKey.Length > 0)
                        forwardDeclarations.TryAdd(declarationKey, this);
                }
                else if (needsInclude)
                    AddInclude(includes, declarationKey, deferredIncludes, forwardDeclarations);
            }
        }
        else
        {
            if (needsInclude)
            {
                if (deferInclude)
                    AddDeferredInclude(deferredIncludes);
                else
                    AddInclude(includes, "", deferredIncludes, forwardDeclarations);
            }
        }
    }

    private void AddDeferredInclude(HashSet<string> deferredIncludes)
    {
        // Deferred entries always use the folder-prefixed file name, even when includes are keyed
        // by header name.
        string include = _folderPrefix + _fileName;
        if (!deferredIncludes.Contains(include))
            deferredIncludes.Add(include);
    }

    /// <summary>
    /// Only the folder-prefix branch removes the matching deferred entry; in header-name mode the
    /// deferred set is left unchanged.
    /// </summary>
    private void AddInclude(HashSet<string> includes, string declarationKey, HashSet<string> deferredIncludes, Dictionary<string, TypeIncludeInfo> forwardDeclarations)
    {
        if (ConversionSettings.IncludeByHeaderName)
        {
            // A full include replaces the forward declaration, so the pending declaration is
            // dropped.
            if (!_noForwardDeclaration && declarationKey.Length > 0 && forwardDeclarations.ContainsKey(declarationKey))
                forwardDeclarations.Remove(declarationKey);

            if (!includes.Contains(_headerFileName))
                includes.Add(_headerFileName);
        }
        else
        {
            string include = _folderPrefix + _fileName;

            if (deferredIncludes.Contains(include))
                deferredIncludes.Remove(include);

            if (!_noForwardDeclaration && declarationKey.Length > 0 && forwardDeclarations.ContainsKey(declarationKey))
                forwardDeclarations.Remove(declarationKey);

            if (!includes.Contains(include))
                includes.Add(include);
        }
    }

    public string ForwardDeclaration
    {
        get
        {
            // Built by _g954._g1047 from the namespace, the bare type name and the template
            // prefix.
            return _g954._g1047(_namespaceName, _typeName, _templatePrefix, true);
        }
    }

    /// <summary>
    /// Returns the qualifier to use when name refers to this type, with isMatch reporting the
    /// match. A name that is not exactly the type name must pass the _g815._g824 check against "::"
    /// + type name, or the result is "" with isMatch false.
    /// </summary>
    public string GetMatchingQualifier(string name, out bool isMatch)
    {
        isMatch = false;

        int position;
        if (name == _typeName)
            position = 0;
        else
        {
            if (_g815._g824(name, "::" + _typeName))
                position = _g815.Copyright_LorriVik_g831(name, _typeName);
            else
                return "";
        }

        if (position > -1)
        {
            bool isQualified = _g1530._g1538(name, position);

            string qualifier;
            if (isQualified)
                qualifier = name.Substring(0, position).TrimEnd('.', ':');
            else
                qualifier = "";

            // An unqualified type returns "" even when it matches, so callers must read isMatch
            // rather than test the string.
            if (_qualifier.Length == 0)
            {
                if (!isQualified)
                    isMatch = true;

                return "";
            }
            else if (isQualified && qualifier == _qualifier)
            {
                isMatch = true;
                return _qualifier;
            }
            else if (_g2357._g2460(qualifier, _qualifier))
            {
                isMatch = true;
                return _qualifier;
            }
        }

        return "";
    }
}

public static partial class ConversionSettings
{
    /// <summary>
    /// False by default, so includes are keyed by _folderPrefix + _fileName unless this is turned
    /// on.
    /// </summary>
    public static bool IncludeByHeaderName = false;
    public static string FirstTextOption = "", SecondTextOption = "";
    public static string ThirdTextOption;
    public static bool DefaultOnOption = true;
    public static bool FirstFlag, SecondFlag, ThirdFlag;
}
