/*
 * Answers type-name, enum, member and expression-type questions for a C# source against two
 * ordered groups of libraries: the project set and the reference set. Every query walks a group in
 * order and takes the first library that answers. Queries that search both groups mostly try
 * project libraries first, but HasOverload and TryGetExpressionType try reference libraries first.
 * Many lookups store misses as well as hits in concurrent dictionaries ("" or false), so
 * ClearLookupCaches must run after libraries are added, and LoadRuntimeLibraries does so after its
 * scan. Member-access queries first split an expression into qualifier and member name, then
 * resolve the qualifier's type before asking any library.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;

public abstract class TypesLibrary
{
   /// <summary>
   /// Calls _g228 on the project set only. The reference set and every cache stay as they are, so a
   /// caller that needs cached answers dropped must also call ClearLookupCaches.
   /// </summary>
   public void ResetProjectLibraries()
   {
      ProjectLibraries._g228();
   }
   /// <summary>
   /// Empties the nine type-lookup dictionaries but not memberAccessCache, which has its own clear
   /// method, or the used-member registries. It is virtual, so a subclass can clear more.
   /// </summary>
   public virtual void ClearLookupCaches()
   {
      enumTypeCache.Clear();
      knownTypeCache.Clear();
      referenceKnownTypes.Clear();
      projectKnownTypes.Clear();
      typeNameCache.Clear();
      referenceTypeNameCache.Clear();
      projectTypeNameCache.Clear();
      referenceTypeCache.Clear();
      projectTypeCache.Clear();
   }
   public void ClearMemberAccessCache()
   {
      memberAccessCache.Clear();
   }
   public _g225 ProjectLibrarySet
   { 
      get
      {
         return ProjectLibraries;
      }
   }
   public _g234 ReferenceLibrarySet
   { 
      get
      {
         return ReferenceLibraries;
      }
   }
   /// <summary>
   /// Sends packages to the reference set and everything else to the project set, and returns that
   /// set's registration result. LoadRuntimeLibraries skips scanning an assembly when this returns
   /// false.
   /// </summary>
   internal bool RegisterLibrary(_g2583 library)
   {
      if (library.IsPackage)
      {
         return ReferenceLibraries.Copyright_LorriVik_g106(library);
      }
      return ProjectLibraries.Copyright_LorriVik_g106(library);
   }
   /// <summary>
   /// Nothing is cached here; the first library whose TryGetBaseNames succeeds supplies the list,
   /// and a miss in every library yields null with false.
   /// </summary>
   internal bool TryGetReferenceNameList(string name, int arity, out List<string> names)
   {
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.TryGetBaseNames(name, arity, out names))
         {
            return true;
         }
      }
      names = null;
      return false;
   }
   internal bool TryGetProjectNameList(string name, int arity, out List<string> names)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.TryGetBaseNames(name, arity, out names))
         {
            return true;
         }
      }
      names = null;
      return false;
   }
   /// <summary>
   /// Differs from FindReferenceType only in asking each library through FindTypeByFullName instead
   /// of LookupType; the first non-null entry wins and neither call is cached.
   /// </summary>
   internal CatalogType FindReferenceEntry(string name, int arity)
   {
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         CatalogType entry = library.FindTypeByFullName(name, arity);
         if (entry != null)
         {
            return entry;
         }
      }
      return null;
   }
   internal CatalogType FindReferenceType(string name, int arity)
   {
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         CatalogType entry = library.LookupType(name, arity);
         if (entry != null)
         {
            return entry;
         }
      }
      return null;
   }
   internal CatalogType FindProjectType(string name, int arity)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         CatalogType entry = library.LookupType(name, arity);
         if (entry != null)
         {
            return entry;
         }
      }
      return null;
   }
   /// <summary>
   /// The cache key joins name and arity with a backtick, so ("List", 1) is stored as "List`1" and
   /// never shares an entry with arity 0. A miss in both groups is cached as "", and later calls
   /// return "" without searching.
   /// </summary>
   internal string ResolveTypeName(string name, int arity)
   {
      string cached;
      string cacheKey = name + "`" + arity;
      if (typeNameCache.TryGetValue(cacheKey, out cached))
      {
         return cached;
      }
      foreach (_g2583 projectLibrary in ProjectLibraries._g230)
      {
         string projectName = projectLibrary.GetFullTypeName(name, arity);
         if (projectName.Length > 0)
         {
            typeNameCache.TryAdd(cacheKey, projectName);
            return projectName;
         }
      }
      foreach (_g2583 referenceLibrary in ReferenceLibraries._g230)
      {
         string referenceName = referenceLibrary.GetFullTypeName(name, arity);
         if (referenceName.Length > 0)
         {
            typeNameCache.TryAdd(cacheKey, referenceName);
            return referenceName;
         }
      }
      typeNameCache.TryAdd(cacheKey, "");
      return "";
   }
   internal string ResolveReferenceTypeName(string name, int arity)
   {
      string cached;
      // This cache is keyed by name alone, so a later call for the same name with another arity
      // gets the answer stored for the first one.
      if (referenceTypeNameCache.TryGetValue(name, out cached))
      {
         return cached;
      }
      // The built-in mapping from _g2357._g2413 is consulted before any library, and a non-empty
      // result ends the search.
      string builtInName = _g2357._g2413(name);
      if (builtInName.Length > 0)
      {
         referenceTypeNameCache.TryAdd(name, builtInName);
         return builtInName;
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         string resolvedName = library.GetFullTypeName(name, arity);
         if (resolvedName.Length > 0)
         {
            referenceTypeNameCache.TryAdd(name, resolvedName);
            return resolvedName;
         }
      }
      referenceTypeNameCache.TryAdd(name, "");
      return "";
   }
   /// <summary>
   /// Keyed by name only, like ResolveReferenceTypeName, and it searches only project libraries. A
   /// miss is cached as "".
   /// </summary>
   internal string ResolveProjectTypeName(string name, int arity)
   {
      string cached;
      if (projectTypeNameCache.TryGetValue(name, out cached))
      {
         return cached;
      }
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         string resolvedName = library.GetFullTypeName(name, arity);
         if (resolvedName.Length > 0)
         {
            projectTypeNameCache.TryAdd(name, resolvedName);
            return resolvedName;
         }
      }
      projectTypeNameCache.TryAdd(name, "");
      return "";
   }
   internal bool IsReferenceType(string name, int arity)
   {
      string fullName;
      return IsReferenceType(name, arity, out fullName);
   }
   /// <summary>
   /// A hit stores two entries: the queried name and the found full name, each mapped to the full
   /// name. For example, "String" resolving to "System.String" leaves String→System.String and
   /// System.String→System.String, so a later query by full name also hits the cache. A miss stores
   /// "" under the queried name, and a cached "" returns false.
   /// </summary>
   internal bool IsReferenceType(string name, int arity, out string fullName)
   {
      if (referenceTypeCache.TryGetValue(name, out fullName))
      {
         return fullName.Length > 0;
      }
      string builtInName = _g2357._g2413(name);
      if (builtInName.Length > 0)
      {
         fullName = builtInName;
         referenceTypeCache.TryAdd(name, builtInName);
         referenceTypeCache.TryAdd(builtInName, builtInName);
         return true;
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.IsKnownType(name, arity, out fullName))
         {
            referenceTypeCache.TryAdd(name, fullName);
            referenceTypeCache.TryAdd(fullName, fullName);
            return true;
         }
      }
      referenceTypeCache.TryAdd(name, "");
      fullName = "";
      return false;
   }
   internal bool IsProjectType(string name, int arity)
   {
      string fullName;
      return IsProjectType(name, arity, out fullName);
   }
   /// <summary>
   /// Same caching scheme as IsReferenceType, limited to project libraries and without the built-in
   /// mapping step.
   /// </summary>
   internal bool IsProjectType(string name, int arity, out string fullName)
   {
      if (projectTypeCache.TryGetValue(name, out fullName))
      {
         return fullName.Length > 0;
      }
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.IsKnownType(name, arity, out fullName))
         {
            projectTypeCache.TryAdd(name, fullName);
            projectTypeCache.TryAdd(fullName, fullName);
            return true;
         }
      }
      projectTypeCache.TryAdd(name, "");
      fullName = "";
      return false;
   }
   /// <summary>
   /// Returns the first list that a library's TryGetBaseTypes yields. When no library matches,
   /// members is null and the result is false.
   /// </summary>
   internal bool TryGetReferenceTypeMembers(string name, int arity, out List<BaseTypeReference> members)
   {
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.TryGetBaseTypes(name, arity, out members))
         {
            return true;
         }
      }
      members = null;
      return false;
   }
   internal bool TryGetProjectTypeMembers(string name, int arity, out List<BaseTypeReference> members)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.TryGetBaseTypes(name, arity, out members))
         {
            return true;
         }
      }
      members = null;
      return false;
   }
   /// <summary>
   /// True as soon as any library in either group reports HasIndexers for the type, member and
   /// arity. Project libraries are checked first.
   /// </summary>
   internal bool HasMember(string typeName, string memberName, int arity)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.HasIndexers(typeName, memberName, arity))
         {
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.HasIndexers(typeName, memberName, arity))
         {
            return true;
         }
      }
      return false;
   }
   /// <summary>
   /// Returns null, not an empty list, when no library has indexers for the type and member.
   /// </summary>
   internal IReadOnlyList<IndexerSignature> GetMembers(string typeName, string memberName, int arity)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         IReadOnlyList<IndexerSignature> members = library.GetIndexers(typeName, memberName, arity);
         if (members != null)
         {
            return members;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         IReadOnlyList<IndexerSignature> members = library.GetIndexers(typeName, memberName, arity);
         if (members != null)
         {
            return members;
         }
      }
      return null;
   }
   /// <summary>
   /// Looks up indexers by name alone through GetIndexersByName, limited to reference libraries.
   /// GetProjectMembers does the same for project libraries.
   /// </summary>
   internal IReadOnlyList<IndexerSignature> GetReferenceMembers(string name, int arity)
   {
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         IReadOnlyList<IndexerSignature> members = library.GetIndexersByName(name, arity);
         if (members != null)
         {
            return members;
         }
      }
      return null;
   }
   internal IReadOnlyList<IndexerSignature> GetProjectMembers(string name, int arity)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         IReadOnlyList<IndexerSignature> members = library.GetIndexersByName(name, arity);
         if (members != null)
         {
            return members;
         }
      }
      return null;
   }
   /// <summary>
   /// Empty text and text without a dot are rejected before the cache is read and are never cached.
   /// </summary>
   internal bool IsKnownMemberAccess(string expression)
   {
      if (expression.Length == 0)
      {
         return false;
      }
      if (expression.IndexOf('.') == -1)
      {
         return false;
      }
      bool cached;
      if (memberAccessCache.TryGetValue(expression, out cached))
      {
         return cached;
      }
      // The split call takes the expression by ref and may replace it, so the cache key uses the
      // text as it arrived.
      string originalExpression = expression;
      string memberName;
      string qualifier;
      bool isMemberAccess;
      bool hasSuffix;
      _g1645._g1667(ref expression, out memberName, out qualifier, out isMemberAccess, out hasSuffix);
      if (!isMemberAccess || memberName.Length == 0)
      {
         memberAccessCache.TryAdd(originalExpression, false);
         return false;
      }
      NodeInfo qualifierType;
      bool qualifierFlag;
      qualifierType = _g1645.Copyright_LorriVik_g1656(qualifier, out qualifierFlag, false);
      // An unresolved qualifier returns false without caching, so the same expression is tried
      // again on the next call.
      if (qualifierType == null)
      {
         return false;
      }
      // The member counts only when some library's IsStaticOrConstMember accepts it. Both outcomes
      // are then cached under the original text.
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.IsStaticOrConstMember(expression, qualifier, memberName, qualifierType, hasSuffix, qualifierFlag))
         {
            memberAccessCache.TryAdd(originalExpression, true);
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.IsStaticOrConstMember(expression, qualifier, memberName, qualifierType, hasSuffix, qualifierFlag))
         {
            memberAccessCache.TryAdd(originalExpression, true);
            return true;
         }
      }
      memberAccessCache.TryAdd(originalExpression, false);
      return false;
   }
   private readonly ConcurrentDictionary<string, bool> memberAccessCache = new ConcurrentDictionary<string, bool>();
   /// <summary>
   /// Each library is asked with both the raw name and the form produced by _g2170. The result,
   /// true or false, is cached in enumTypeCache, which IsProjectEnumType shares.
   /// </summary>
   internal bool IsEnumType(string name)
   {
      bool cached;
      if (enumTypeCache.TryGetValue(name, out cached))
      {
         return cached;
      }
      string normalizedName = Copyright_LorriVik_g2121._g2170(name);
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         string fullName;
         if (library.TryFindAliasName(name, normalizedName, out fullName))
         {
            enumTypeCache.TryAdd(name, true);
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         string fullName;
         if (library.TryFindAliasName(name, normalizedName, out fullName))
         {
            enumTypeCache.TryAdd(name, true);
            return true;
         }
      }
      enumTypeCache.TryAdd(name, false);
      return false;
   }
   /// <summary>
   /// Neither reads nor writes enumTypeCache; every call searches again so that the matched full
   /// name can be returned.
   /// </summary>
   internal bool IsEnumType(string name, out string fullName)
   {
      string normalizedName = Copyright_LorriVik_g2121._g2170(name);
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         string foundName;
         if (library.TryFindAliasName(name, normalizedName, out foundName))
         {
            fullName = foundName;
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         string foundName;
         if (library.TryFindAliasName(name, normalizedName, out foundName))
         {
            fullName = foundName;
            return true;
         }
      }
      fullName = "";
      return false;
   }
   /// <summary>
   /// Only a cached false is trusted: it means neither group matched, so no project library can. A
   /// cached true may have come from a reference library and is rechecked. A project miss is not
   /// stored, because it says nothing about reference libraries.
   /// </summary>
   internal bool IsProjectEnumType(string name)
   {
      bool cached;
      if (enumTypeCache.TryGetValue(name, out cached) && !cached)
      {
         return cached;
      }
      string normalizedName = Copyright_LorriVik_g2121._g2170(name);
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         string fullName;
         if (library.TryFindAliasName(name, normalizedName, out fullName))
         {
            enumTypeCache.TryAdd(name, true);
            return true;
         }
      }
      return false;
   }
   /// <summary>
   /// Treats an expression as an enum-flags expression when its leading operand is Type.Member of a
   /// known enum type. If more text follows the operand, the next character must be |, &amp; or ^.
   /// For example, an operand of "Color.Red" gives lastDot 5 and typeName "Color", which IsEnumType
   /// must then accept.
   /// </summary>
   internal bool IsEnumFlagsExpression(string expression)
   {
      if (expression.IndexOf('.') == -1)
      {
         return false;
      }
      // The operand is trimmed, and its length is then used as the position in the original
      // expression where the operator character is read.
      string operand = Copyright_LorriVik_g2121._g2185(expression, -1, OperandBoundary.None).Trim();
      if (operand.Length == 0)
      {
         return false;
      }
      int lastDot;
      string typeName;
      if (operand.Length < expression.Length)
      {
         int operatorPosition = operand.Length;
         char nextChar = _g1963._g2018(expression, operatorPosition);
         if (nextChar != '|' && nextChar != '&' && nextChar != '^')
         {
            return false;
         }
      }
      lastDot = operand.LastIndexOf('.');
      if (lastDot == -1)
      {
         return false;
      }
      typeName = operand.Substring(0, lastDot);
      if (IsEnumType(typeName))
      {
         return true;
      }
      return false;
   }
   /// <summary>
   /// A hit also records the library's full name in projectKnownTypes or referenceKnownTypes. This
   /// class only adds to those sets and clears them.
   /// </summary>
   internal bool IsKnownType(string name)
   {
      bool cached;
      if (knownTypeCache.TryGetValue(name, out cached))
      {
         return cached;
      }
      string normalizedName = Copyright_LorriVik_g2121._g2170(name);
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         string projectName;
         if (library.TryFindDeclaredName(name, normalizedName, out projectName))
         {
            knownTypeCache.TryAdd(name, true);
            projectKnownTypes.TryAdd(projectName, true);
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         string referenceName;
         if (library.TryFindDeclaredName(name, normalizedName, out referenceName))
         {
            knownTypeCache.TryAdd(name, true);
            referenceKnownTypes.TryAdd(referenceName, true);
            return true;
         }
      }
      knownTypeCache.TryAdd(name, false);
      return false;
   }
   /// <summary>
   /// Project libraries only; returns the first non-null interface set from GetInterfaces, or null.
   /// </summary>
   internal System.Collections.Generic.HashSet<InterfaceReference> GetProjectItemSet(string name, int arity)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         System.Collections.Generic.HashSet<InterfaceReference> items = library.GetInterfaces(name, arity);
         if (items != null)
         {
            return items;
         }
      }
      return null;
   }
   /// <summary>
   /// True when any library's ImplementsInterface accepts the type, arity and memberName. Project
   /// libraries are asked first.
   /// </summary>
   internal bool HasTypeMember(string typeName, int arity, string memberName)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.ImplementsInterface(typeName, arity, memberName))
         {
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.ImplementsInterface(typeName, arity, memberName))
         {
            return true;
         }
      }
      return false;
   }
   /// <summary>
   /// Unlike IsKnownMemberAccess, this rejects expressions whose split reports a suffix and caches
   /// nothing. A null qualifier type also gives false.
   /// </summary>
   public bool IsKnownMethod(string expression)
   {
      string memberName;
      string qualifier;
      bool isMemberAccess;
      bool hasSuffix;
      _g1645._g1667(ref expression, out memberName, out qualifier, out isMemberAccess, out hasSuffix);
      if (!isMemberAccess || memberName.Length == 0)
      {
         return false;
      }
      if (hasSuffix)
      {
         return false;
      }
      NodeInfo qualifierType;
      bool qualifierFlag;
      qualifierType = _g1645.Copyright_LorriVik_g1656(qualifier, out qualifierFlag, false);
      if (qualifierType == null)
      {
         return false;
      }
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.HasMethod(expression, qualifier, qualifierType, memberName, qualifierFlag))
         {
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.HasMethod(expression, qualifier, qualifierType, memberName, qualifierFlag))
         {
            return true;
         }
      }
      return false;
   }
   public bool IsKnownProperty(string expression, out bool memberFlag)
   {
      // Set before any early return so the out value is always assigned. Each HasProperty call
      // overwrites it, so on a false result it holds whatever the last library left.
      memberFlag = false;
      string memberName;
      string qualifier;
      bool isMemberAccess;
      bool hasSuffix;
      _g1645._g1667(ref expression, out memberName, out qualifier, out isMemberAccess, out hasSuffix);
      if (!isMemberAccess || memberName.Length == 0)
      {
         return false;
      }
      if (hasSuffix)
      {
         return false;
      }
      NodeInfo qualifierType;
      bool qualifierFlag;
      qualifierType = _g1645.Copyright_LorriVik_g1656(qualifier, out qualifierFlag, false);
      if (qualifierType == null)
      {
         return false;
      }
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.HasProperty(expression, qualifier, qualifierType, memberName, out memberFlag, qualifierFlag))
         {
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.HasProperty(expression, qualifier, qualifierType, memberName, out memberFlag, qualifierFlag))
         {
            return true;
         }
      }
      return false;
   }
   /// <summary>
   /// Reference libraries are asked before project libraries, the reverse of most lookups here. The
   /// first RegisterMatchingMembers that returns true ends the search.
   /// </summary>
   internal bool HasOverload(string typeName, string memberName, string signature, int arity)
   {
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.RegisterMatchingMembers(typeName, memberName, signature, arity))
         {
            return true;
         }
      }
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.RegisterMatchingMembers(typeName, memberName, signature, arity))
         {
            return true;
         }
      }
      return false;
   }
   internal bool TryGetExpressionType(string expression, out string typeName, out string genericSuffix, out string arraySuffix)
   {
      // Outputs start empty, so every false return leaves typeName, genericSuffix and arraySuffix
      // as "".
      typeName = "";
      genericSuffix = "";
      arraySuffix = "";
      string memberName;
      string qualifier;
      bool isMemberAccess;
      bool hasSuffix;
      _g1645._g1667(ref expression, out memberName, out qualifier, out isMemberAccess, out hasSuffix);
      if (!isMemberAccess || memberName.Length == 0)
      {
         return false;
      }
      NodeInfo qualifierType;
      bool qualifierFlag;
      qualifierType = _g1645.Copyright_LorriVik_g1656(qualifier, out qualifierFlag, false);
      if (qualifierType == null)
      {
         return false;
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (TryGetLibraryExpressionType(library, expression, qualifier, qualifierType, memberName, out typeName, out genericSuffix, out arraySuffix, hasSuffix, qualifierFlag))
         {
            return true;
         }
      }
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (TryGetLibraryExpressionType(library, expression, qualifier, qualifierType, memberName, out typeName, out genericSuffix, out arraySuffix, hasSuffix, qualifierFlag))
         {
            return true;
         }
      }
      // Used only after no library resolves the member. A non-empty _g374 on the qualifier's type
      // enables the method-name table, which receives _g353 as the element type. The helper's
      // outputs come in array-then-generic order, and the arguments are passed in that order.
      if (qualifierType._g374.Length > 0 && TryGetLinqResultType(memberName, qualifierType._g353, qualifierType._g374, out typeName, out arraySuffix, out genericSuffix))
      {
         return true;
      }
      return false;
   }
   /// <summary>
   /// Only a found member whose file has IsGlobalFile counts. With a suffix or memberFlag set, the
   /// answer must come from _g775._g777, and failure there returns false. Otherwise the substituted
   /// type from the other _g775 call is used when it succeeds, else the member's own node fields,
   /// so that branch always returns true.
   /// </summary>
   private bool TryGetLibraryExpressionType(_g2583 library, string expression, string qualifier, NodeInfo qualifierType, string memberName, out string typeName, out string genericSuffix, out string arraySuffix, bool hasSuffix, bool qualifierFlag)
   {
      typeName = "";
      genericSuffix = "";
      arraySuffix = "";
      if (expression.Length == 0)
      {
         return false;
      }
      SourceFile member;
      bool memberFlag;
      member = library.FindMember(expression, MemberCategory.None, qualifier, qualifierType, memberName, hasSuffix, out memberFlag, qualifierFlag);
      if (member != null && member.IsGlobalFile)
      {
         string resultType, resultGeneric, resultArray;
         if (hasSuffix | memberFlag)
         {
            if (_g775._g777(member.CurrentNodeInfo, expression, memberFlag, out resultType, out resultGeneric, out resultArray, false))
            {
               typeName = resultType;
               genericSuffix = resultGeneric;
               arraySuffix = resultArray;
               return true;
            }
            return false;
         }
         string substitutedType, substitutedGeneric, substitutedArray;
         if (_g775.Copyright_LorriVik_g776(member.CurrentNodeInfo, expression, out substitutedType, out substitutedGeneric, out substitutedArray, false))
         {
            typeName = substitutedType;
            genericSuffix = substitutedGeneric;
            arraySuffix = substitutedArray;
         }
         else
         {
            typeName = member.CurrentNodeInfo._g353;
            genericSuffix = member.CurrentNodeInfo.Copyright_LorriVik_g691;
            arraySuffix = member.CurrentNodeInfo._g374;
         }
         return true;
      }
      return false;
   }
   /// <summary>
   /// Maps a LINQ-style method name to its result type. For example, "Sum" keeps the element type
   /// when _g2357._g2415(_g2357._g2420(elementType)) holds and otherwise uses the Int primitive
   /// name; "ToArray" keeps both the element type and the incoming array suffix. Names not listed,
   /// such as Select, return false with empty outputs.
   /// </summary>
   private bool TryGetLinqResultType(string methodName, string elementType, string arraySuffixIn, out string typeName, out string arraySuffix, out string genericSuffix)
   {
      typeName = "";
      arraySuffix = "";
      genericSuffix = "";
      switch (methodName) 
      {
         case "Count":
            typeName = _g2357._g2424(PrimitiveKind.Int);
            return true;
         case "Sum":
            typeName = _g2357._g2415(_g2357._g2420(elementType)) ? elementType : _g2357._g2424(PrimitiveKind.Int);
            return true;
         case "LongCount":
            typeName = _g2357._g2424(PrimitiveKind.Long);
            return true;
         case "Average":
            typeName = _g2357._g2424(PrimitiveKind.Double);
            return true;
         case "ToArray":
            typeName = elementType;
            arraySuffix = arraySuffixIn;
            return true;
         case "ToList":
            typeName = "System.Collections.Generic.List";
            // The generic suffix follows the target language's syntax: an element type "int" gives
            // "(Of int)" for Visual Basic and "<int>" otherwise.
            if (TargetLanguage.IsVisualBasic)
            {
               genericSuffix = "(Of " + elementType + ")";
            }
            else
            {
               genericSuffix = "<" + elementType + ">";
            }
            return true;
         case "All":
         case "Any":
         case "Contains":
         case "SequenceEqual":
            typeName = _g2357._g2424(PrimitiveKind.Boolean);
            return true;
         case "CopyToDataTable":
            typeName = "System.Data.DataTable";
            return true;
         case "Union":
         case "Where":
         case "Intersect":
         case "SkipWhile":
         case "TakeWhile":
         case "Concat":
         case "Except":
         case "Distinct":
         case "AsEnumerable":
         case "DefaultIfEmpty":
         case "Skip":
         case "Take":
            typeName = "System.Collections.Generic.IEnumerable";
            if (TargetLanguage.IsVisualBasic)
            {
               genericSuffix = "(Of " + elementType + ")";
            }
            else
            {
               genericSuffix = "<" + elementType + ">";
            }
            return true;
         case "First":
         case "Max":
         case "Min":
         case "Aggregate":
         case "ElementAt":
         case "Single":
         case "LastOrDefault":
         case "SingleOrDefault":
         case "FirstOrDefault":
         case "Last":
         case "ElementAtOrDefault":
            typeName = elementType;
            return true;
         default:
            return false;
      }
   }
   /// <summary>
   /// Both library sets are created with the instance. The project set can be replaced only from
   /// inside this class, and the reference set cannot be replaced at all.
   /// </summary>
   protected _g225 ProjectLibraries
   {
      get;
      private set;
   } = new _g225();
   protected _g234 ReferenceLibraries
   { 
      get;
   } = new _g234();
   /// <summary>
   /// Maps a name to whether either group declares it as an enum. IsEnumType writes both outcomes,
   /// and IsProjectEnumType writes only true.
   /// </summary>
   private readonly ConcurrentDictionary<string, bool> enumTypeCache = new ConcurrentDictionary<string, bool>();
   private readonly ConcurrentDictionary<string, bool> knownTypeCache = new ConcurrentDictionary<string, bool>();
   private readonly ConcurrentDictionary<string, bool> referenceKnownTypes = new ConcurrentDictionary<string, bool>();
   private readonly ConcurrentDictionary<string, bool> projectKnownTypes = new ConcurrentDictionary<string, bool>();
   /// <summary>
   /// Keyed by name`arity. The two caches below are keyed by name only, and all three hold "" for a
   /// miss.
   /// </summary>
   private readonly ConcurrentDictionary<string, string> typeNameCache = new ConcurrentDictionary<string, string>();
   private readonly ConcurrentDictionary<string, string> referenceTypeNameCache = new ConcurrentDictionary<string, string>();
   private readonly ConcurrentDictionary<string, string> projectTypeNameCache = new ConcurrentDictionary<string, string>();
   /// <summary>
   /// Holds "" for a miss. Resolved full names are also stored mapped to themselves.
   /// </summary>
   private readonly ConcurrentDictionary<string, string> referenceTypeCache = new ConcurrentDictionary<string, string>();
   private readonly ConcurrentDictionary<string, string> projectTypeCache = new ConcurrentDictionary<string, string>();

   /// <summary>
   /// A library that does not know the type gives a null entry, so the null-conditional comparison
   /// is false and the search continues.
   /// </summary>
   internal bool IsInterface(string name, int arity)
   {
      foreach (_g2583 library in ProjectLibraries._g230)
      {
         if (library.LookupType(name, arity)?.Kind == TypeKind.InterfaceType)
         {
            return true;
         }
      }
      foreach (_g2583 library in ReferenceLibraries._g230)
      {
         if (library.LookupType(name, arity)?.Kind == TypeKind.InterfaceType)
         {
            return true;
         }
      }
      return false;
   }
   /// <summary>
   /// Arity 0 returns false without any library lookup.
   /// </summary>
   internal bool IsGenericInterface(string name, int arity)
   {
      return arity > 0 && IsInterface(name, arity);
   }
   // The library members a conversion used, by context (what RegisterMatchingMembers finds).
   private readonly ConcurrentDictionary<string, CatalogMember> usedMembers = new ConcurrentDictionary<string, CatalogMember>();
   /// <summary>
   /// Keyed by owner and _name only, with no context, so the first alias member registered for a
   /// given owner and name is kept.
   /// </summary>
   private readonly ConcurrentDictionary<string, AliasMember> usedAliasMembers = new ConcurrentDictionary<string, AliasMember>();
   /// <summary>
   /// For context "A", owner "List" and name "Add", the key is "A|List.Add". Static functions use
   /// "::" and so get a separate key, while fields share the instance format. TryAdd keeps the
   /// first member per key, and isPackage does not affect it.
   /// </summary>
   internal void RegisterInstanceFunction(CatalogMember member, string context, bool isPackage)
   {
      usedMembers.TryAdd(context + "|" + member.OwnerName + "." + member.Name, member);
   }
   internal void RegisterStaticFunction(CatalogMember member, string context, bool isPackage)
   {
      usedMembers.TryAdd(context + "|" + member.OwnerName + "::" + member.Name, member);
   }
   internal void RegisterField(CatalogMember member, string context, bool isPackage)
   {
      usedMembers.TryAdd(context + "|" + member.OwnerName + "." + member.Name, member);
   }
   internal void RegisterAliasMember(AliasMember member)
   {
      usedAliasMembers.TryAdd(member.OwnerName + "." + member._name, member);
   }
   /// <summary>
   /// The lock guards only the flag, which is set before loading starts. A concurrent or later
   /// caller returns at once, even while the first call is still scanning or after it threw.
   /// </summary>
   private static readonly object loadLock = new object();
   private static bool runtimeLibrariesLoaded;
   // Builds the .NET library catalogue once per run, by reflection over the running runtime's own assemblies,
   // and registers each assembly's catalogue as a reference library.
   public static void LoadRuntimeLibraries()
   {
      lock (loadLock)
      {
         if (runtimeLibrariesLoaded)
         {
            return;
         }
         runtimeLibrariesLoaded = true;
      }
      // When RegisterLibrary returns false for one of these assemblies, that assembly is skipped
      // without being scanned.
      System.Reflection.Assembly[] assemblies =
      {
         typeof(object).Assembly,
         typeof(LinkedList<>).Assembly,
         typeof(ConcurrentBag<>).Assembly,
         typeof(Console).Assembly,
         typeof(System.Linq.Enumerable).Assembly,
         typeof(System.Text.RegularExpressions.Regex).Assembly,
         typeof(Uri).Assembly,
         System.Reflection.Assembly.Load("System.Runtime")
      };
      // _g227 on the reference set is set true for the whole load and reset in finally, even if a
      // scan throws.
      _g2569 types = _g2569._g2570;
      types.ReferenceLibrarySet._g227 = true;
      try
      {
         foreach (System.Reflection.Assembly assembly in assemblies)
         {
            _g2583 library = new _g2583(assembly.GetName().Name);
            if (!types.RegisterLibrary(library))
            {
               continue;
            }
            library.SetAssembly(assembly);
            // Each scan runs synchronously, types before members, one assembly at a time.
            // GetResult rethrows a failing scan's own exception rather than wrapping it.
            library.ScanTypesAsync().GetAwaiter().GetResult();
            library.ScanMembersAsync().GetAwaiter().GetResult();
         }
      }
      finally
      {
         types.ReferenceLibrarySet._g227 = false;
         // Clearing in finally drops any misses cached while assemblies were still being
         // registered. memberAccessCache is not cleared here.
         types.ClearLookupCaches();
      }
   }
}
