/*
 * Classifies one C# type for the C# to C++ port, then uses that classification to rewrite
 * expressions that access a variable of that type. The constructor works out the type's names in
 * order. It first checks tuple syntax, then may turn an array into a vector, then tries a special
 * .NET name, a generic parameter, an alias type, a short-name type or a using alias. From the
 * result it sets the struct, enum, reference, nullable, string and collection-kind flags, and
 * looks up type entities and indexers. Element, indexer and array element types are built as
 * nested TypeName instances during construction. ConvertMemberAccess later walks an expression
 * span through those nested types, rewriting the type name, index chains and member calls in the
 * text.
 */
using CSharpToCPlusPortLibrary;
using CSharpToCPlusPortLibrary.Conversion;
using ProjectFileConverter.Shared;
using System.Collections.Generic;
using System.Text;

namespace Types;

internal sealed class TypeName
{
  /// <summary>
  /// Built at the end of the constructor from the final C++ name, type arguments and array suffix,
  /// after any array-to-vector or using-alias rewriting, so it reflects the resolved type.
  /// </summary>
  private readonly TypeNameReplacement _nameReplacement;
  /// <summary>
  /// Filled only for types without an array suffix; ConvertMemberAccess skips remove-name
  /// processing while it is null.
  /// </summary>
  private readonly IReadOnlyList<ProcessRemoveNameResult>? _removeNameResults;
  private readonly bool _isFixedSizeBuffer;
  private readonly TypeEntity? _projectTypeEntity;
  private readonly TypeEntity? _dotNetTypeEntity;
  private readonly bool _isNullable;
  private readonly bool _isStruct;
  private readonly bool _isString;
  private readonly bool _isStringBuilder;
  private readonly bool _isObject;
  private readonly bool _isTypeInfo;
  private readonly IReadOnlyList<string>? _constraintNames;
  private readonly bool _isForEachVariable;
  private readonly bool _isArrayAsVector;
  /// <summary>
  /// Count of '[' characters in the array suffix, so "[]" and "[,]" both give 1 and "[][]" gives 2;
  /// reset to 0 when the array is turned into a vector.
  /// </summary>
  private readonly int _arrayRank;
  /// <summary>
  /// Counted from the C++ type arguments and used as the arity in every type, indexer and base-type
  /// lookup; forced to 1 for an array turned into a vector.
  /// </summary>
  private readonly int _typeArgCount;
  /// <summary>
  /// The flags from here to _isTuple are not readonly because RegisterTypeKind and
  /// InitIndexedElementType set them from helper methods during construction. More than one can be
  /// true, and ConvertMemberAccess applies a fixed precedence among them.
  /// </summary>
  private bool _isIndexedCollection;
  private bool _isDisposable;
  private bool _isComplex;
  private bool _isHelperType;
  private bool _isMap;
  private bool _isVector;
  private bool _isList;
  private bool _isDeque;
  private bool _isStack;
  private bool _isSet;
  private bool _isUnorderedSet;
  private bool _isTuple;
  /// <summary>
  /// For a generic indexed collection, the TypeName of its last type argument, which indexing into
  /// the collection yields.
  /// </summary>
  private TypeName? _elementType;
  /// <summary>
  /// For a type without type arguments that has indexers, the TypeName of the first indexer's
  /// return type.
  /// </summary>
  private TypeName? _indexerType;
  /// <summary>
  /// Static, so it is shared by every instance. It is true only while a self-referencing indexer
  /// return type is being built, and while it is set, nested constructions skip building their own
  /// indexer type, which stops endless recursion.
  /// </summary>
  private static bool _creatingIndexerType;

  public bool IsDotNetType { get; }
  public bool IsTypeEntity { get; }
  public bool IsReferenceType { get; }
  public bool IsIterator { get; }
  public bool IsEnum { get; }
  public IReadOnlyList<IndexerInfo>? Indexers { get; }
  public DeclarationContext Context { get; }
  public TypeName? ArrayElementType { get; }
  public bool HasIndexer { get; private set; }

  /// <summary>
  /// For Nullable&lt;T&gt;, the value type text with incompatible characters removed; passed to the
  /// nullable member conversion.
  /// </summary>
  private readonly string _nullableValueType = "";
  private readonly CollectionKind _iteratorKind = CollectionKind.OtherType;
  /// <summary>
  /// Passed by reference to the iterator member conversion, so its value carries over between
  /// conversions on the same instance.
  /// </summary>
  private string _iteratorText = "";

  public string ArraySuffix { get; } = "";
  public string CPlusName { get; private set; } = "";
  public string CSharpName { get; private set; } = "";
  public string CPlusTypeArgs { get; private set; } = "";
  public string CSharpTypeArgs { get; private set; } = "";

  /// <summary>
  /// skipReferenceCheck stops a generic parameter from being marked as a reference type.
  /// isKeyCollection and isValueCollection only affect the iterator kind.
  /// </summary>
  public TypeName(string cSharpName, string cPlusName, string cSharpTypeArgs, string arraySuffix, bool isFixedSizeBuffer, bool isForEachVariable, bool isKeyCollection, bool isValueCollection, DeclarationContext context, bool isDotNetType, bool skipReferenceCheck)
  {
    IsDotNetType = isDotNetType;
    // A tuple may supply its own C++ name and type arguments; an empty result keeps the value
    // passed in.
    bool isTupleType = SpecialName.IsTupleType(cSharpName, cSharpTypeArgs, out string tupleCPlusName, out string tupleTypeArgs);
    if (isTupleType)
    {
      if (tupleCPlusName.Length > 0)
        cPlusName = tupleCPlusName;

      if (tupleTypeArgs.Length > 0)
        CPlusTypeArgs = tupleTypeArgs;
    }

    CPlusName = cPlusName;
    CSharpName = cSharpName;
    CSharpTypeArgs = cSharpTypeArgs;
    Context = context;

    // Tuple type arguments are already in C++ form, so only non-tuple arguments are converted
    // here.
    if (cSharpTypeArgs.Length > 0)
    {
      if (!isTupleType)
        CPlusTypeArgs = ConvertName.ToCPlusTypeArgs(cSharpTypeArgs);

      _typeArgCount = Helpers.CountTypeArgs(CPlusTypeArgs);
    }

    if (arraySuffix.Length > 0)
    {
      ArraySuffix = arraySuffix;
      _arrayRank = TextSearch.CountChar(ArraySuffix, '[');
    }

    // Arrays are turned into vectors only when the collectionDeclarationMatchCSharp setting is on;
    // otherwise they stay as arrays with an ArraySuffix.
    _isArrayAsVector = ArraySuffix.Length > 0 && Options.Settings.collectionDeclarationMatchCSharp;

    GenericParameter? genericParameter = null;
    DotNetType? dotNetType = null;
    string dotNetName = "";
    string aliasName = "";

    // The type is treated as a .NET List. The list using statement is requested, and
    // ConvertArrayToVector rewrites the names through locals because properties cannot be passed
    // by ref.
    if (_isArrayAsVector)
    {
      dotNetName = "System.Collections.Generic.List";
      genericParameter = null;
      dotNetType = null;
      aliasName = "";

      Context.SetListUsingStatement();

      string suffix = ArraySuffix;
      string name = CPlusName;
      string csName = CSharpName;
      string typeArgs = CPlusTypeArgs;
      string csTypeArgs = CSharpTypeArgs;
      ConversionHelpers.ConvertArrayToVector(ref suffix, ref name, ref csName, ref typeArgs, ref csTypeArgs);
      ArraySuffix = suffix;
      CPlusName = name;
      CSharpName = csName;
      CPlusTypeArgs = typeArgs;
      CSharpTypeArgs = csTypeArgs;

      _typeArgCount = 1;
      _arrayRank = 0;
    }
    else if (!isTupleType)
    {
      // GetSpecialTypes may replace CSharpName, CPlusName and CSharpTypeArgs through a using
      // alias. When the type arguments change, the C++ arguments and their count are recomputed so
      // later lookups use the alias's arity.
      GetSpecialTypes(isDotNetType, out genericParameter, out dotNetType, out dotNetName, out aliasName);
      if (CSharpTypeArgs != cSharpTypeArgs)
      {
        CPlusTypeArgs = ConvertName.ToCPlusTypeArgs(CSharpTypeArgs);
        _typeArgCount = Helpers.CountTypeArgs(CPlusTypeArgs);
      }
    }

    // The generic parameter's constraint feeds the remove-name lookup and RegisterBaseTypes.
    TypeReference? constraint = null;
    if (genericParameter != null)
    {
      constraint = genericParameter.Constraint;
      _constraintNames = ProjectTypes.Instance.GetConstraintNames(genericParameter.Name);
    }

    _isFixedSizeBuffer = isFixedSizeBuffer;

    // Only types without an array suffix are classified here; an array's element is classified
    // through ArrayElementType below.
    if (ArraySuffix.Length == 0)
    {
      // The kind is chosen in order: a generic parameter gives None, type arguments give Other
      // (for example List<int>), a name ending in '>' or ']' gives None, a resolved .NET name
      // gives its .NET kind, and anything else is judged from the C++ name.
      SpecialTypeKind specialKind;
      if (genericParameter != null)
        specialKind = SpecialTypeKind.None;
      else if (ArraySuffix.Length > 0 || CPlusTypeArgs.Length > 0)
        specialKind = SpecialTypeKind.Other;
      else if (CPlusName.EndsWith('>') || CPlusName.EndsWith(']'))
        specialKind = SpecialTypeKind.None;
      else if (dotNetName.Length > 0)
        specialKind = SpecialTypes.DotNetTypeKind(dotNetName);
      else
        specialKind = SpecialTypes.TypeKind(CPlusName);

      _removeNameResults = RemoveNameLookup.GetResults(CSharpName, CSharpTypeArgs, constraint);

      // Only types with a resolved .NET name can be built-in; built-in types skip the struct,
      // entity and indexer checks below.
      bool isBuiltInType = false;
      if (genericParameter != null)
      {
        // For a generic parameter, the parameter's own kind decides struct or enum; otherwise it
        // counts as a reference type unless its C++ name is a value type name or the caller asked
        // to skip the check.
        if (genericParameter.Kind == EntityKind.DotNetStructType)
          _isStruct = true;
        else if (genericParameter.Kind == EntityKind.EnumType)
          IsEnum = true;
        else if (!skipReferenceCheck)
          IsReferenceType = !CPlusTypes.IsValueTypeName(CPlusName);
      }
      else
      {
        if (dotNetName.Length > 0)
        {
          isBuiltInType = SpecialTypes.IsBuiltInType(specialKind);
          // Nullable<T> is recognised only through its .NET name with type arguments present; the
          // enclosed text of the C++ type arguments becomes the value type.
          if (specialKind == SpecialTypeKind.Other && dotNetName == "System.Nullable" && CPlusTypeArgs.Length > 0)
          {
            _isNullable = true;
            string valueType = StringEx.GetEnclosedText(CPlusTypeArgs, 0);
            _nullableValueType = ConversionHelpers.RemoveIncompatibleChars(valueType, "", false);
          }
        }

        if (!isBuiltInType)
        {
          // A nullable type is treated as a struct, which later skips entity lookup and constraint
          // member conversion.
          if (_isNullable)
            _isStruct = true;
          else if (dotNetType != null && dotNetType.Kind == EntityKind.DotNetStructType)
            _isStruct = true;
          else if (dotNetType != null && dotNetType.Kind == EntityKind.EnumType)
            IsEnum = true;
          else
            IsReferenceType = !CPlusTypes.IsValueTypeName(CPlusName);
        }
      }

      // The entity is looked up by .NET name first, then by alias name, then as a project type by
      // its C# name; only one of the two entity fields is ever assigned.
      if (!isBuiltInType && !HasIndexer && !IsEnum && !_isNullable && !_isStruct)
      {
        if (dotNetName.Length > 0)
        {
          _dotNetTypeEntity = DotNetTypes.Instance.GetTypeEntity(dotNetName, _typeArgCount);
          IsTypeEntity = _dotNetTypeEntity != null;
        }
        else if (aliasName.Length > 0)
        {
          _dotNetTypeEntity = DotNetTypes.Instance.GetAliasTypeEntity(aliasName, _typeArgCount);
          IsTypeEntity = _dotNetTypeEntity != null;
        }
        else
        {
          _projectTypeEntity = ProjectTypes.Instance.FindTypeEntity(CSharpName, _typeArgCount);
          IsTypeEntity = _projectTypeEntity != null;
        }
      }

      // Indexers come from the .NET name, the alias or the generic parameter. A project type
      // reaches here only when no entity was found, and then no indexers are looked up for it,
      // though InitIndexedElementType can still set HasIndexer for a generic indexed collection.
      if (!_isString && !IsTypeEntity && !IsEnum && !isBuiltInType && !_isNullable)
      {
        if (dotNetName.Length > 0)
          Indexers = DotNetTypes.Instance.GetIndexers(dotNetName, _typeArgCount);
        else if (aliasName.Length > 0)
          Indexers = DotNetTypes.Instance.GetAliasIndexers(aliasName, _typeArgCount);
        else if (genericParameter != null)
          Indexers = ProjectTypes.Instance.GetIndexers(genericParameter.Name, _typeArgCount);

        HasIndexer = Indexers != null && Indexers.Count > 0;
        InitIndexedElementType(isDotNetType);
      }

      // Extension entries are cleaned up only for names without a .NET name, outside parameter
      // declarations (ParameterIndex of -1), and when the name is not a .NET generic method
      // extension name.
      if (dotNetName.Length == 0 && Context.ParameterIndex == -1 && !ProjectClass.Instance.IsDotNetGenericMethodExtensionName(CPlusName))
        ExtensionEntries.CleanUp(CPlusName, _typeArgCount);

      _isForEachVariable = isForEachVariable;

      if (!_isNullable && !IsTypeEntity && !IsEnum)
      {
        // A type counts as an iterator when it is not a .NET type and is either a foreach variable
        // or has a name or type arguments ending in "::const_iterator".
        IsIterator = !isDotNetType && (isForEachVariable || StringOps.EndsWithOrdinal(CPlusName, "::const_iterator") || StringOps.EndsWithOrdinal(CPlusTypeArgs, "::const_iterator"));

        if (IsIterator)
        {
          // The first match sets the iterator kind: std::vector gives GenericList, then key or
          // value collection flags, then a KeyValuePair foreach variable or a std map name gives
          // DictionaryType. Anything else keeps OtherType.
          if (CPlusName == "std::vector")
            _iteratorKind = CollectionKind.GenericList;
          else if (isKeyCollection)
            _iteratorKind = CollectionKind.DictionaryKeyCollectionType;
          else if (isValueCollection)
            _iteratorKind = CollectionKind.DictionaryValueCollectionType;
          else if (isForEachVariable && (CPlusName == "KeyValuePair" || CPlusName == "System.Collections.Generic.KeyValuePair"))
            _iteratorKind = CollectionKind.DictionaryType;
          else if (StringOps.StartsWithOrdinal(CPlusName, "std::map") || StringOps.StartsWithOrdinal(CPlusName, "std::unordered_map"))
            _iteratorKind = CollectionKind.DictionaryType;
        }
        else if (CSharpTypeArgs.Length > 0)
        {
          // A KeyValuePair with type arguments is treated as a dictionary iterator even outside a
          // foreach, so its members go through the iterator conversion.
          if (CPlusName == "KeyValuePair" || CPlusName == "System.Collections.Generic.KeyValuePair")
          {
            IsIterator = true;
            _iteratorKind = CollectionKind.DictionaryType;
          }
        }

        // Foreach variables always register their collection kind. Other non-iterator types are
        // first checked for string, object, StringBuilder or std::type_info, and only the
        // remaining Other kinds register collection kinds.
        if (_isForEachVariable)
        {
          RegisterTypeKind(CPlusName);
          // Base types are walked only for project names, meaning no .NET name and no "std::"
          // prefix.
          if (dotNetName.Length == 0 && !StringOps.StartsWithOrdinal(CPlusName, "std::"))
            RegisterBaseTypes(constraint, CPlusName, _typeArgCount, genericParameter != null);
        }
        else if (!IsIterator)
        {
          if (specialKind == SpecialTypeKind.String)
            _isString = true;
          else if (specialKind == SpecialTypeKind.Object)
            _isObject = true;
          else if (specialKind == SpecialTypeKind.Other)
          {
            if (CPlusName == "StringBuilder")
              _isStringBuilder = true;
            else if (CPlusName == "std::type_info")
              _isTypeInfo = true;
            else
            {
              RegisterTypeKind(CPlusName);
              if (dotNetName.Length == 0 && !StringOps.StartsWithOrdinal(CPlusName, "std::"))
                RegisterBaseTypes(constraint, CPlusName, _typeArgCount, genericParameter != null);
            }
          }
        }
      }
    }

    _nameReplacement = new TypeNameReplacement(CPlusName, CPlusTypeArgs, ArraySuffix);
    // An array gets an element TypeName with the same names and no suffix, so indexing into the
    // array continues with the element's own conversions.
    if (ArraySuffix.Length > 0)
      ArrayElementType = new TypeName(CSharpName, CPlusName, CSharpTypeArgs, "", isFixedSizeBuffer, isForEachVariable, isKeyCollection, isValueCollection, Context, isDotNetType, false);
  }

  public bool SupportsIndexing
  {
    get
    {
      // Strings, arrays and types with an indexer or an indexed element type all count as
      // indexable.
      return _isString || ArraySuffix.Length > 0 || HasIndexer;
    }
  }

  /// <summary>
  /// Resolves the C# name in this order: a direct .NET lookup for .NET types; otherwise a special
  /// .NET name, a generic parameter, an alias type (which sets aliasName), or a short-name type
  /// (which sets dotNetName). A generic parameter sets CPlusName to the parameter's name and skips
  /// the using-alias step. Using aliases are tried only for non-.NET types for which neither name
  /// was found.
  /// </summary>
  private void GetSpecialTypes(bool isDotNetType, out GenericParameter? genericParameter, out DotNetType? dotNetType, out string dotNetName, out string aliasName)
  {
    genericParameter = null;
    dotNetType = null;
    dotNetName = "";
    aliasName = "";
    string name = CSharpName;

    if (isDotNetType)
    {
      dotNetName = name;
      dotNetType = DotNetTypes.Instance.FindType(dotNetName, _typeArgCount);
    }
    else
    {
      string specialName = SpecialTypes.GetDotNetName(name);
      if (specialName.Length > 0)
      {
        dotNetName = specialName;
        dotNetType = DotNetTypes.Instance.FindType(dotNetName, _typeArgCount);
      }
      else if (!ProjectTypes.Instance.TryGetGenericParameter(name, _typeArgCount, out genericParameter))
      {
        dotNetType = DotNetTypes.Instance.FindAliasType(name, _typeArgCount);
        if (dotNetType != null)
          aliasName = dotNetType.Name;
        else
        {
          dotNetType = DotNetTypes.Instance.FindShortNameType(name, _typeArgCount);
          if (dotNetType != null)
            dotNetName = dotNetType.Name;
        }
      }
    }

    if (!isDotNetType)
    {
      if (genericParameter != null)
      {
        CPlusName = genericParameter.Name;
        return;
      }

      if (dotNetName.Length == 0 && aliasName.Length == 0)
        TryResolveUsingAlias();
    }
  }

  /// <summary>
  /// Replaces the names with the target of a matching using alias, keeping the alias's type
  /// arguments when it has them. The alias is refused when its last type argument equals the name
  /// being resolved, which leaves the names unchanged and returns false.
  /// </summary>
  private bool TryResolveUsingAlias()
  {
    string alias = ProjectClass.Instance.GetUsingAlias(CSharpName);
    if (alias.Length > 0)
    {
      TypeNameHelpers.SplitTypeName(alias, out string name, out string typeArgs, out _);
      if (typeArgs.Length <= 0 || CSharpName != Helpers.GetLastTypeArgument(typeArgs))
      {
        CSharpName = name;
        CPlusName = CPlusTypes.ToCPlusName(CSharpName);
        if (typeArgs.Length > 0)
          CSharpTypeArgs = typeArgs;

        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Returns the project entity in preference to the .NET entity; both outputs are null and the
  /// result is false when no entity was found during construction.
  /// </summary>
  public bool TryGetTypeEntity(out TypeEntity? typeEntity)
  {
    if (IsTypeEntity)
    {
      if (_projectTypeEntity != null)
      {
        typeEntity = _projectTypeEntity;
        return true;
      }

      if (_dotNetTypeEntity != null)
      {
        typeEntity = _dotNetTypeEntity;
        return true;
      }
    }

    typeEntity = null;
    return false;
  }

  /// <summary>
  /// Registers collection kinds for the constraint, for its inherited types, and for base types
  /// reached through a chain of generic parameter constraints, recursing on each parameter's own
  /// constraint. Names starting with "System." or "std::" are registered but not expanded, and a
  /// cancelled run stops the recursion.
  /// </summary>
  private void RegisterBaseTypes(TypeReference? constraint, string name, int typeArgCount, bool isGenericParameter)
  {
    if (constraint != null)
    {
      string constraintName = CPlusTypes.ToCPlusName(constraint.Name);
      RegisterTypeKind(constraintName);

      if (!StringOps.StartsWithOrdinal(constraintName, "System.") && !StringOps.StartsWithOrdinal(constraintName, "std::"))
      {
        if (ProjectTypes.Instance.TryGetGenericParameter(constraint.Name, constraint.TypeArgCount, out GenericParameter? parameter))
        {
          HashSet<TypeReference> inheritedTypes = new HashSet<TypeReference>();
          ProjectTypes.Instance.CollectBaseTypes(parameter.Name, parameter.TypeArgCount, inheritedTypes);
          foreach (TypeReference inheritedType in inheritedTypes)
            RegisterTypeKind(CPlusTypes.ToCPlusName(inheritedType.Name));

          if (AppCore.IsCancelled)
            return;

          RegisterBaseTypes(parameter.Constraint, parameter.Name, parameter.TypeArgCount, true);
        }
        else
        {
          HashSet<BaseTypeInfo>? baseTypes = DotNetTypes.Instance.GetBaseTypes(constraint.Name, constraint.TypeArgCount);
          if (baseTypes != null)
          {
            foreach (BaseTypeInfo baseType in baseTypes)
              RegisterTypeKind(CPlusTypes.ToCPlusName(baseType.Name));
          }
        }
      }
    }

    // A generic parameter registers every type collected from its constraints, plus the .NET base
    // types of any non-System, non-std constraint type; other names register their own .NET base
    // types.
    if (isGenericParameter)
    {
      HashSet<TypeReference> constraintTypes = new HashSet<TypeReference>();
      ProjectTypes.Instance.CollectConstraintTypes(name, typeArgCount, constraintTypes);
      foreach (TypeReference constraintType in constraintTypes)
      {
        string constraintTypeName = CPlusTypes.ToCPlusName(constraintType.Name);
        RegisterTypeKind(constraintTypeName);

        if (!StringOps.StartsWithOrdinal(constraintTypeName, "System.") && !StringOps.StartsWithOrdinal(constraintTypeName, "std::"))
        {
          HashSet<BaseTypeInfo>? baseTypes = DotNetTypes.Instance.GetBaseTypes(constraintTypeName, constraintType.TypeArgCount);
          if (baseTypes != null)
          {
            foreach (BaseTypeInfo baseType in baseTypes)
              RegisterTypeKind(CPlusTypes.ToCPlusName(baseType.Name));
          }
        }
      }
    }
    else if (!StringOps.StartsWithOrdinal(name, "System.") && !StringOps.StartsWithOrdinal(name, "std::"))
    {
      HashSet<BaseTypeInfo>? baseTypes = DotNetTypes.Instance.GetBaseTypes(name, typeArgCount);
      if (baseTypes != null)
      {
        foreach (BaseTypeInfo baseType in baseTypes)
          RegisterTypeKind(CPlusTypes.ToCPlusName(baseType.Name));
      }
    }
  }

  /// <summary>
  /// Dots become "::", so "System.IDisposable" matches the case below. A helper type sets only the
  /// helper flag and returns, and names that match no case leave all flags unchanged.
  /// </summary>
  private void RegisterTypeKind(string name)
  {
    name = name.Replace(".", "::");
    if (HelperTypes.IsHelperType(name))
    {
      _isHelperType = true;
      return;
    }

    switch (name)
    {
      case "Disposable":
      case "System::IDisposable":
        _isDisposable = true;
        break;
      case "std::map":
      case "std::unordered_map":
      case "std::map_readonly":
        _isMap = true;
        break;
      case "std::vector":
      case "std::vector_readonly":
        _isVector = true;
        break;
      case "std::list":
        _isList = true;
        break;
      case "std::deque":
        _isDeque = true;
        break;
      case "std::stack":
        _isStack = true;
        break;
      case "std::set":
        _isSet = true;
        break;
      case "std::unordered_set":
        _isUnorderedSet = true;
        break;
      case "std::complex":
        _isComplex = true;
        break;
      case "std::tuple":
        _isTuple = true;
        break;
    }
  }

  /// <summary>
  /// Both element properties are false when no element type was built, as happens for arrays and
  /// non-generic types.
  /// </summary>
  public bool ElementHasIndexer
  {
    get
    {
      return _elementType != null && _elementType.HasIndexer;
    }
  }

  public bool ElementIsEnum
  {
    get
    {
      return _elementType != null && _elementType.IsEnum;
    }
  }

  /// <summary>
  /// With nested set, returns the indexer type's own indexer type when one exists, as for a second
  /// index on the same expression. The array suffix output is always empty, and the result is false
  /// when no indexer type was built.
  /// </summary>
  public bool TryGetIndexerType(bool nested, bool cSharpNames, out string name, out string typeArgs, out string arraySuffix)
  {
    if (_indexerType != null)
    {
      TypeName indexerType = nested && _indexerType._indexerType != null ? _indexerType._indexerType : _indexerType;
      if (cSharpNames)
      {
        name = indexerType.CSharpName;
        typeArgs = indexerType.CSharpTypeArgs;
      }
      else
      {
        name = indexerType.CPlusName;
        typeArgs = indexerType.CPlusTypeArgs;
      }

      arraySuffix = "";
      return true;
    }

    name = "";
    typeArgs = "";
    arraySuffix = "";
    return false;
  }

  /// <summary>
  /// Has two paths. For a type with type arguments whose C# or C++ name is an indexed collection,
  /// the element type is built from the last type argument, so List&lt;Foo&gt; gets an element
  /// TypeName for Foo. Enumerator, KeyCollection and ValueCollection arguments, an empty last
  /// argument and tuple-syntax arguments starting with '(' turn the indexed-collection flag back
  /// off. Without type arguments, the first indexer's return type becomes the indexer type.
  /// </summary>
  private void InitIndexedElementType(bool isDotNetType)
  {
    string typeArgs = CSharpTypeArgs;
    if (typeArgs.Length > 0)
    {
      _isIndexedCollection = TypeNameHelpers.IsIndexedCollection(CSharpName) || TypeNameHelpers.IsIndexedCollectionCPlus(CPlusName);
      if (_isIndexedCollection)
      {
        if (StringOps.EndsWithOrdinal(typeArgs, ".Enumerator") || StringOps.EndsWithOrdinal(typeArgs, ".KeyCollection") || StringOps.EndsWithOrdinal(typeArgs, ".ValueCollection"))
        {
          _isIndexedCollection = false;
          return;
        }

        string elementTypeName = Helpers.GetLastTypeArgument(typeArgs);
        if (elementTypeName.Length == 0 || elementTypeName.StartsWith('('))
        {
          _isIndexedCollection = false;
          return;
        }

        HasIndexer = true;
        TypeNameHelpers.SplitTypeName(elementTypeName, out string name, out string elementTypeArgs, out string elementArraySuffix);
        string cPlusName = CPlusTypes.ToCPlusName(name);
        _elementType = new TypeName(name, cPlusName, elementTypeArgs, elementArraySuffix, false, false, false, false, new DeclarationContext(), isDotNetType, false);
      }
    }
    else if (HasIndexer && !_creatingIndexerType && Indexers != null)
    {
      TypeNameHelpers.SplitTypeName(Indexers[0].ReturnType, out string name, out string indexerTypeArgs, out string indexerArraySuffix);
      string shortName = TypeNameHelpers.GetShortName(name);
      // The guard is set only when the return type's short name matches this type's name, for
      // example a Node whose indexer returns Node; the finally block clears it even if
      // construction throws.
      _creatingIndexerType = CPlusName == shortName || StringOps.EndsWithOrdinal(CPlusName, "." + shortName);
      try
      {
        string cPlusName = CPlusTypes.ToCPlusName(name);
        _indexerType = new TypeName(name, cPlusName, indexerTypeArgs, indexerArraySuffix, false, false, false, false, new DeclarationContext(), isDotNetType, false);
      }
      finally
      {
        _creatingIndexerType = false;
      }
    }
  }

  /// <summary>
  /// Looks for a '[' after end, consumes the index expression, appends it to variableName, moves
  /// end past the closing bracket and returns the type the indexing yields. The kind output tells
  /// which of the three paths matched, and null means no index was consumed or the result type is
  /// unknown.
  /// </summary>
  private TypeName? GetIndexedType(ref string text, ref string variableName, ref int end, out IndexedTypeKind kind)
  {
    kind = IndexedTypeKind.None;

    if (ArraySuffix.Length > 0)
    {
      if (end < text.Length && TextSearch.NextNonSpaceChar(text, end) == '[')
      {
        int openIndex = text.IndexOf('[', end);
        char next = TextSearch.NextNonSpaceChar(text, openIndex + 1);
        // Empty or partial indexers such as "[]", "[," and "[[" are not index expressions, so they
        // are left alone.
        if (next != ']' && next != ',' && next != '[')
        {
          int closeIndex = StringEx.FindArrayIndexEnd(text, openIndex, _arrayRank, out int dimensions);
          if (closeIndex > -1)
          {
            end = closeIndex + 1;
            // end has already moved past the brackets, but the element type is returned only when
            // the number of dimensions found equals the array's rank.
            if (dimensions == _arrayRank)
            {
              variableName = variableName + text.Substring(openIndex, 1 + closeIndex - openIndex);
              if (ArrayElementType != null)
              {
                kind = IndexedTypeKind.ArrayObjectType;
                return ArrayElementType;
              }

              return null;
            }
          }
        }
      }
    }
    else if (_isIndexedCollection)
    {
      if (_elementType == null)
        return null;

      if (end < text.Length && TextSearch.NextNonSpaceChar(text, end) == '[')
      {
        int openIndex = text.IndexOf('[', end);
        int closeIndex = StringEx.FindMatchingBracket(text, openIndex);
        if (closeIndex > -1)
        {
          // Unlike the array path, the appended text starts at end, so any spaces before '[' are
          // kept in variableName.
          variableName = variableName + text.Substring(end, 1 + closeIndex - end);
          end = closeIndex + 1;
          kind = IndexedTypeKind.GenericTypeWithIndexer;
          return _elementType;
        }
      }
    }
    else if (_indexerType != null && end < text.Length && TextSearch.NextNonSpaceChar(text, end) == '[')
    {
      int openIndex = text.IndexOf('[', end);
      if (TextSearch.NextNonSpaceChar(text, openIndex + 1) != ']')
      {
        int closeIndex = StringEx.FindMatchingBracket(text, openIndex);
        if (closeIndex > -1)
        {
          variableName = variableName + text.Substring(end, 1 + closeIndex - end);
          end = closeIndex + 1;
          kind = IndexedTypeKind.NonGenericTypeWithIndexer;
          return _indexerType;
        }
      }
    }

    return null;
  }

  /// <summary>
  /// The span from start to end holds the variable reference in text. A parenthesised reference is
  /// widened by one character on each side, and the finally block narrows it again. The method may
  /// rewrite text and move the span; callers see the updated text, start and end.
  /// </summary>
  public static void ConvertMemberAccess(TypeName typeName, ref string text, ref int start, ref int end, List<string> lambdaParamType, int lambdaIndex, ref int lambdaOpenBraceTypeIndex, StringBuilder lambdaVarDeclareText, Mapping mapping)
  {
    bool inParentheses = TypeNameHelpers.IsInParentheses(text, start, end);
    if (inParentheses)
    {
      end++;
      start--;
    }

    try
    {
      string variableName = text.Substring(start, end - start);
      if (AppCore.IsCancelled)
        return;

      // An inner expression is converted first by recursion. If that moved the variable name away
      // from start, the span is moved to its new place (or left alone if the name is gone) and
      // conversion stops.
      if (!inParentheses && ExpressionParser.TryGetInnerExpression(text, start, end, out int innerStart, out int innerLast))
      {
        int innerEnd = innerLast + 1;
        ConvertMemberAccess(typeName, ref text, ref innerStart, ref innerEnd, lambdaParamType, lambdaIndex, ref lambdaOpenBraceTypeIndex, lambdaVarDeclareText, mapping);

        int variableIndex = TextSearch.IndexOfWord(text, variableName, start, true);
        if (variableIndex != start)
        {
          if (variableIndex > -1)
          {
            start = variableIndex;
            end = start + variableName.Length;
          }
          return;
        }
      }

      bool isFirst = true;
      // The first pass handles the variable itself. Each later pass consumes one index operation
      // through GetIndexedType and switches to the resulting type, stopping when no further index
      // applies.
      while (isFirst || typeName._isIndexedCollection || typeName._indexerType != null || typeName.ArraySuffix.Length > 0)
      {
        if (isFirst)
          isFirst = false;
        else
        {
          TypeName? indexedType = typeName.GetIndexedType(ref text, ref variableName, ref end, out _);
          if (indexedType == null)
            return;

          typeName = indexedType;
        }

        typeName._nameReplacement.ReplaceTypeName(ref text, ref start, ref end);

        // A range index on an array-as-vector becomes a new vector built from iterators. For
        // example, "a[1..3]" becomes "std::vector<T>(a.cbegin() + 1, a.cbegin() + 3)" and "a[..]"
        // becomes "std::vector<T>(a.cbegin(), a.cend())". Indexes containing '^' are left alone.
        if (typeName._isArrayAsVector)
        {
          if (end < text.Length && TextSearch.NextNonSpaceChar(text, end) == '[')
          {
            int openIndex = text.IndexOf('[', end);
            int closeIndex = StringEx.FindMatchingBracket(text, openIndex);
            if (closeIndex > -1)
            {
              string index = text.Substring(openIndex + 1, closeIndex - openIndex - 1).Trim();
              int rangeIndex = TextSearch.IndexOfUnquoted(index, "..", 0, true);
              if (rangeIndex > -1 && TextSearch.IndexOfUnquoted(index, '^', 0) == -1)
              {
                string from = rangeIndex == 0 ? "0" : index.Substring(0, rangeIndex).Trim();
                string to;
                if (rangeIndex == index.Length - "..".Length)
                  to = variableName + ".cend()";
                else
                  to = variableName + ".cbegin() + " + index.Substring(rangeIndex + "..".Length);

                if (from == "0")
                {
                  text = StringOps.ReplaceRange(text, start, 1 + closeIndex - start, "std::vector" + typeName.CPlusTypeArgs + "(" + variableName + ".cbegin(), " + to + ")");
                  return;
                }

                text = StringOps.ReplaceRange(text, start, 1 + closeIndex - start, "std::vector" + typeName.CPlusTypeArgs + "(" + variableName + ".cbegin() + " + from + ", " + to + ")");
                return;
              }
            }
          }
        }
        else if (typeName.ArraySuffix.Length > 0)
        {
          // For a raw array, an index after the name (or the end of text) sends the loop round to
          // consume it; arrays never reach the member conversions below.
          if (end >= text.Length || TextSearch.NextNonSpaceChar(text, end) == '[')
            continue;

          // ".Length" on a non-fixed-size array is replaced by ArrayLength text, and the span is
          // moved to the first whole-word occurrence of the variable name in the text.
          if (!typeName._isFixedSizeBuffer && end < text.Length + 1 && TextSearch.IsAt(text, end, ".Length", false, true))
          {
            string lengthText = ConversionHelpers.ArrayLength(variableName);
            text = StringOps.ReplaceRange(text, start, end + ".Length".Length - start, lengthText);
            start = TextSearch.IndexOfWord(text, variableName, 0, true);
            end = start + variableName.Length;
          }

          if (end >= text.Length + 1)
            break;

          // GetLength, GetUpperBound and GetLowerBound have no conversion; each adds a conversion
          // note and ends processing.
          if (TextSearch.IsAt(text, end, ".GetLength", false, true) || TextSearch.IsAt(text, end, ".GetUpperBound", false, true))
          {
            ConversionNotes.Add(UnsupportedFeature.ArrayUpperBound);
            return;
          }

          if (!TextSearch.IsAt(text, end, ".GetLowerBound", false, true))
            break;

          ConversionNotes.Add(UnsupportedFeature.ArrayLowerBound);
          return;
        }

        // Remove-name processing runs only when lambdaOpenBraceTypeIndex is not -1, and a
        // successful rewrite ends the conversion.
        if (typeName._removeNameResults != null && lambdaOpenBraceTypeIndex > -1
          && RemoveNameProcessor.TryProcess(ref text, typeName._removeNameResults, variableName, ref start, ref end, lambdaParamType, ref lambdaOpenBraceTypeIndex, lambdaVarDeclareText, out _, mapping))
          return;

        if (!typeName._isStruct)
          MemberConversions.ConvertConstraintMembers(ref text, typeName._constraintNames, variableName, ref start, ref end);

        // The nullable and enum adjustments run before the kind dispatch and do not exclude it.
        if (typeName._isNullable)
          ConvertNullableAccess(ref text, variableName, typeName.CPlusTypeArgs, typeName._nullableValueType, ref start, ref end);

        if (typeName.IsEnum)
          InsertEnumCast(ref text, typeName.CPlusName, ref start, ref end);

        // Only the first matching flag in this chain converts members, so the order sets
        // precedence, for example a helper type over a map.
        if (typeName._isString)
          MemberConversions.ConvertStringMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isStringBuilder)
        {
          MemberConversions.ConvertStringBuilderMembers(ref text, variableName, ref start, ref end);
          HelperClassLookup.EnableInsertion(HelperClassKind.StringBuilderHelper);
        }
        else if (typeName._isObject)
          MemberConversions.ConvertObjectMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isTypeInfo)
          MemberConversions.ConvertTypeInfoMembers(ref text, ref start, ref end);
        else if (typeName._isDisposable)
          MemberConversions.ConvertDisposableMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isHelperType)
          MemberConversions.ConvertHelperTypeMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isMap)
          MemberConversions.ConvertMapMembers(ref text, variableName, typeName.CPlusTypeArgs, lambdaParamType, lambdaIndex, lambdaVarDeclareText, ref start, ref end, mapping);
        else if (typeName._isArrayAsVector)
          MemberConversions.ConvertArrayVectorMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isVector)
        {
          MemberConversions.ConvertVectorMembers(ref text, variableName, ref start, ref end);
          // A push_back with exactly one non-empty argument has that argument converted by the
          // element type's name replacement, or by the indexer type's when no element type exists.
          if (end < text.Length && TextSearch.IsAt(text, end, ".push_back(", false, true))
          {
            int openIndex = text.IndexOf('(', end);
            int closeIndex = StringEx.FindMatchingBracket(text, openIndex);
            if (closeIndex > -1)
            {
              string argument = StringEx.GetEnclosedText(text, openIndex, closeIndex);
              if (argument.Length > 0 && TextSearch.SplitTopLevel(argument, ',', false).Count == 1)
              {
                if (typeName._elementType != null)
                {
                  string converted = argument;
                  if (converted.Length > 0 && typeName._elementType._nameReplacement.TryConvertArgument(ref converted, false))
                    text = StringOps.ReplaceRange(text, openIndex + 1, closeIndex - openIndex - 1, converted);
                }
                else if (typeName._indexerType != null)
                {
                  string converted = argument;
                  if (converted.Length > 0 && typeName._indexerType._nameReplacement.TryConvertArgument(ref converted, false))
                    text = StringOps.ReplaceRange(text, openIndex + 1, closeIndex - openIndex - 1, converted);
                }
              }
            }
          }
        }
        else if (typeName._isList)
          MemberConversions.ConvertListMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isDeque)
          MemberConversions.ConvertDequeMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isStack)
          MemberConversions.ConvertStackMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isSet)
          MemberConversions.ConvertSetMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isUnorderedSet)
          MemberConversions.ConvertUnorderedSetMembers(ref text, variableName, ref start, ref end);
        else if (typeName.IsIterator)
          MemberConversions.ConvertIteratorMembers(ref text, variableName, typeName._iteratorKind, ref typeName._iteratorText, ref start, ref end, typeName._isForEachVariable);
        else if (typeName._isComplex)
          MemberConversions.ConvertComplexMembers(ref text, variableName, ref start, ref end);
        else if (typeName._isTuple)
          MemberConversions.ConvertTupleMembers(ref text, variableName, ref start, ref end);
      }
    }
    finally
    {
      if (inParentheses)
      {
        start++;
        end--;
      }
    }
  }

  /// <summary>
  /// Casts a literal zero compared with or assigned to an enum. For example, "e == 0" becomes "e ==
  /// (Color)0" and "e = 0" becomes "e = (Color)0". A '!' that is not part of "!=" changes nothing.
  /// </summary>
  private static void InsertEnumCast(ref string text, string enumName, ref int start, ref int end)
  {
    if (end < text.Length)
    {
      char next = TextSearch.NextNonSpaceChar(text, end);
      if (next == '!' || next == '=')
      {
        bool isEquals = TextSearch.IsAt(text, end, "==", true, true);
        bool isNotEquals = !isEquals && TextSearch.IsAt(text, end, "!=", true, true);
        int operatorIndex = text.IndexOf(next, end);

        if (isEquals | isNotEquals)
        {
          // For "==" and "!=" the zero is looked for after the two-character operator, and for a
          // plain '=' after one character.
          if (TextSearch.NextNonSpaceChar(text, operatorIndex + 2) == '0')
          {
            int zeroIndex = text.IndexOf('0', operatorIndex + 2);
            text = text.Insert(zeroIndex, "(" + enumName + ")");
          }
        }
        else if (next == '=' && TextSearch.NextNonSpaceChar(text, operatorIndex + 1) == '0')
        {
          int zeroIndex = text.IndexOf('0', operatorIndex + 1);
          text = text.Insert(zeroIndex, "(" + enumName + ")");
        }
      }
    }
  }

  /// <summary>
  /// First replaces HasValue use, normalises "=" directly before the NullOpt name to "= " plus that
  /// name, and converts nullable members; then appends ".value()" when the variable is an
  /// arithmetic operand.
  /// </summary>
  private static void ConvertNullableAccess(ref string text, string variableName, string typeArgs, string valueType, ref int start, ref int end)
  {
    TypeNameHelpers.ReplaceHasValue(ref text, variableName);
    text = TextSearch.ReplaceAll(text, "=" + CPlusNames.NullOpt, "= " + CPlusNames.NullOpt, true, true);
    MemberConversions.ConvertNullableMembers(ref text, variableName, valueType, ref start, ref end);

    // A following arithmetic or single bitwise operator appends ".value()" and returns, so "n + 1"
    // becomes "n.value() + 1"; logical "||" and "&&" leave the variable unchanged and fall through
    // to the check on the preceding operator.
    switch (TextSearch.NextNonSpaceChar(text, end))
    {
      case '%':
      case '*':
      case '+':
      case '-':
      case '/':
      case '^':
        text = text.Insert(end, ".value()");
        return;
      case '|':
        if (!TextSearch.IsAt(text, end, "||", true, true))
        {
          text = text.Insert(end, ".value()");
          return;
        }
        break;
      case '&':
        if (!TextSearch.IsAt(text, end, "&&", true, true))
        {
          text = text.Insert(end, ".value()");
          return;
        }
        break;
    }

    // A preceding operator appends ".value()" as well, so "1 + n" becomes "1 + n.value()". A
    // single '&' counts only when the character before it is not '>'.
    switch (TextSearch.PreviousNonSpaceChar(text, start - 1))
    {
      case '%':
      case '*':
      case '+':
      case '-':
      case '/':
      case '^':
        text = text.Insert(end, ".value()");
        break;
      case '|':
        if (!TextSearch.IsBefore(text, start - 1, "||", true, true))
          text = text.Insert(end, ".value()");
        break;
      case '&':
        if (!TextSearch.IsBefore(text, start - 1, "&&", true, true))
        {
          int ampersandIndex = text.LastIndexOf('&', start - 1);
          if (ampersandIndex > 0 && TextSearch.PreviousNonSpaceChar(text, ampersandIndex - 1) != '>')
            text = text.Insert(end, ".value()");
        }
        break;
    }
  }
}
