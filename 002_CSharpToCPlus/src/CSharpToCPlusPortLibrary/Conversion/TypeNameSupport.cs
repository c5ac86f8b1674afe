/*
 * Sets global aliases and holds the type catalogue and name helpers used in converting member
 * access. DotNetTypes keeps a fixed table of .NET types with their kind and indexer element type.
 * ProjectTypes answers for type parameters of the type ScopeStack reports, using constraint lists
 * stored through SetConstraints. The static classes in the Conversion namespace classify names,
 * rewrite array and tuple types, and forward each collection or value kind to its member
 * converter. RemoveNameLookup supplies calls such as TrimExcess, and RemoveNameProcessor cuts
 * those statements out. ProjectClass and ExtensionEntries keep alias, extension and
 * pending-receiver state between calls.
 */
global using CollectionKind = CSharpToCPlusPortLibrary.Conversion.CollectionKind;
global using DeclarationContext = CSharpToCPlusLogic.Handlers.Symbols.DeclaredType;
global using Mapping = ConverterData;
global using TypeNameReplacement = CSharpToCPlusPlus.TypeExpressionConverter;
global using BaseTypeInfo = BaseTypeRef;
using System;
using System.Collections.Generic;
using System.Text;

// The type catalogue, name and member helpers that TypeName (= TypeName) uses to convert member access on typed variables.
namespace CSharpToCPlusPortLibrary
{
  /// <summary>
  /// Kind of a catalogued type or type parameter. DotNetStructType also marks parameters
  /// constrained to struct or unmanaged, and EnumType those constrained to Enum.
  /// </summary>
  internal enum EntityKind
  {
    ClassType,
    DotNetStructType,
    EnumType,
    InterfaceType
  }

  /// <summary>
  /// One indexer: the type it returns and how many index arguments it takes, one unless another
  /// count is given.
  /// </summary>
  internal sealed class IndexerInfo
  {
    public string ReturnType { get; }
    public int ParameterCount { get; }

    public IndexerInfo(string returnType, int parameterCount = 1)
    {
      ReturnType = returnType;
      ParameterCount = parameterCount;
    }

    public bool HasParameterCount(int count) => ParameterCount == count;
  }

  /// <summary>
  /// A resolved type name. IsProjectType is true only when ProjectTypes.FindTypeEntity builds it
  /// and false when DotNetTypes.GetTypeEntity does.
  /// </summary>
  internal sealed class TypeEntity
  {
    public string Name { get; }
    public int TypeArgCount { get; }
    public bool IsProjectType { get; }

    public TypeEntity(string name, int typeArgCount, bool isProjectType)
    {
      Name = name;
      TypeArgCount = typeArgCount;
      IsProjectType = isProjectType;
    }
  }

  /// <summary>
  /// IndexerType is the element type that indexing yields ("char" for String and StringBuilder) or
  /// empty when the table gives no indexer. BaseTypes is empty for every entry the DotNetTypes
  /// constructor adds.
  /// </summary>
  internal sealed class DotNetType
  {
    public string Name { get; }
    public EntityKind Kind { get; }
    public string IndexerType { get; }
    public string[] BaseTypes { get; }

    public DotNetType(string name, EntityKind kind, string indexerType, params string[] baseTypes)
    {
      Name = name;
      Kind = kind;
      IndexerType = indexerType;
      BaseTypes = baseTypes;
    }
  }

  /// <summary>
  /// A type parameter with the kind and first constraint type that TryGetGenericParameter derives
  /// from its stored constraints.
  /// </summary>
  internal sealed class GenericParameter
  {
    public string Name { get; }
    public int TypeArgCount { get; }
    public EntityKind Kind { get; }
    public TypeReference? Constraint { get; }

    public GenericParameter(string name, EntityKind kind, TypeReference? constraint)
    {
      Name = name;
      Kind = kind;
      Constraint = constraint;
    }
  }

  // the .NET types whose members have C++/STL counterparts
  internal sealed class DotNetTypes
  {
    /// <summary>
    /// A single shared instance; its table is filled once by the private constructor.
    /// </summary>
    public static DotNetTypes Instance { get; } = new DotNetTypes();

    /// <summary>
    /// Keyed by full .NET name. Add assigns through the indexer, so adding a name again replaces
    /// the earlier entry.
    /// </summary>
    private readonly Dictionary<string, DotNetType> _types = new Dictionary<string, DotNetType>();

    private DotNetTypes()
    {
      Add("System.String", EntityKind.ClassType, "char");
      Add("System.Object", EntityKind.ClassType, "");
      Add("System.Text.StringBuilder", EntityKind.ClassType, "char");
      Add("System.Collections.Generic.List", EntityKind.ClassType, "");
      Add("System.Collections.Generic.Dictionary", EntityKind.ClassType, "");
      Add("System.Collections.Generic.SortedDictionary", EntityKind.ClassType, "");
      Add("System.Collections.Generic.HashSet", EntityKind.ClassType, "");
      Add("System.Collections.Generic.SortedSet", EntityKind.ClassType, "");
      Add("System.Collections.Generic.LinkedList", EntityKind.ClassType, "");
      Add("System.Collections.Generic.Queue", EntityKind.ClassType, "");
      Add("System.Collections.Generic.Stack", EntityKind.ClassType, "");
      Add("System.Collections.Generic.KeyValuePair", EntityKind.DotNetStructType, "");
      Add("System.Nullable", EntityKind.DotNetStructType, "");
      Add("System.Numerics.Complex", EntityKind.DotNetStructType, "");
      Add("System.DateTime", EntityKind.DotNetStructType, "");
      Add("System.TimeSpan", EntityKind.DotNetStructType, "");
      Add("System.Guid", EntityKind.DotNetStructType, "");
      Add("System.Type", EntityKind.ClassType, "");
      Add("System.Exception", EntityKind.ClassType, "");
      Add("System.IDisposable", EntityKind.InterfaceType, "");
      Add("System.Tuple", EntityKind.ClassType, "");
      Add("System.ValueTuple", EntityKind.DotNetStructType, "");
      Add("System.DayOfWeek", EntityKind.EnumType, "");
      Add("System.StringComparison", EntityKind.EnumType, "");
    }

    private void Add(string name, EntityKind kind, string indexerType, params string[] baseTypes) => _types[name] = new DotNetType(name, kind, indexerType, baseTypes);

    /// <summary>
    /// typeArgCount is not part of the key, so "System.Collections.Generic.List" is found whatever
    /// the argument count.
    /// </summary>
    public DotNetType? FindType(string name, int typeArgCount) => _types.TryGetValue(name, out DotNetType? type) ? type : null;

    // a type known under an alias ("string" -> System.String)
    public DotNetType? FindAliasType(string name, int typeArgCount)
    {
      // Unknown aliases give empty text and so null. For example, "string" maps to
      // "System.String", which finds the String entry.
      string dotNetName = Conversion.SpecialTypes.GetDotNetName(name);
      return dotNetName.Length > 0 ? FindType(dotNetName, typeArgCount) : null;
    }

    // a type by its short name ("StringBuilder" -> System.Text.StringBuilder)
    public DotNetType? FindShortNameType(string name, int typeArgCount)
    {
      // Scans in insertion order and returns the first full name ending in "." plus the name. So
      // "List" finds System.Collections.Generic.List, while "string" matches nothing and gives
      // null.
      foreach (DotNetType type in _types.Values)
      {
        if (type.Name.EndsWith("." + name, StringComparison.Ordinal))
          return type;
      }

      return null;
    }

    /// <summary>
    /// Only a class entry with no type arguments and an empty indexer type becomes an entity.
    /// "System.Object" with 0 arguments qualifies; "System.String" does not, because its indexer
    /// type is "char"; no call with typeArgCount above 0 does either.
    /// </summary>
    public TypeEntity? GetTypeEntity(string name, int typeArgCount) => FindType(name, typeArgCount) is DotNetType type && type.Kind == EntityKind.ClassType && typeArgCount == 0 && type.IndexerType.Length == 0 ? new TypeEntity(name, typeArgCount, false) : null;

    /// <summary>
    /// Same lookup as GetTypeEntity; the name is not mapped through the alias table first.
    /// </summary>
    public TypeEntity? GetAliasTypeEntity(string name, int typeArgCount) => GetTypeEntity(name, typeArgCount);

    /// <summary>
    /// Gives a single one-argument indexer that returns IndexerType. Of the table entries only
    /// String and StringBuilder have one; every other name gives null.
    /// </summary>
    public IReadOnlyList<IndexerInfo>? GetIndexers(string name, int typeArgCount) => FindType(name, typeArgCount) is DotNetType type && type.IndexerType.Length > 0 ? new[] { new IndexerInfo(type.IndexerType) } : null;

    public IReadOnlyList<IndexerInfo>? GetAliasIndexers(string name, int typeArgCount) => GetIndexers(name, typeArgCount);

    // base types: of a .NET type from the table, of a project type from the type scope (its declared bases)
    public HashSet<BaseTypeInfo>? GetBaseTypes(string name, int typeArgCount)
    {
      HashSet<BaseTypeInfo> baseTypes = new HashSet<BaseTypeInfo>();
      // Uses the table entry's own bases when the name is in the table. Otherwise it uses the
      // bases ScopeStack gives for its current type, but only when that type's simple name equals
      // the name.
      if (FindType(name, typeArgCount) is DotNetType type)
      {
        foreach (string baseType in type.BaseTypes)
          baseTypes.Add(new BaseTypeInfo(baseType, 0));
      }
      else if (ScopeStack.Instance._g1908() == name && ScopeStack.Instance.CurrentBaseTypes != null)
      {
        foreach (string baseType in ScopeStack.Instance.CurrentBaseTypes)
          baseTypes.Add(new BaseTypeInfo(baseType, 0));
      }

      // An empty set is returned as null, so callers test a single value.
      return baseTypes.Count > 0 ? baseTypes : null;
    }
  }

  // the project's own types: type parameters of the current type and their constraints
  internal sealed class ProjectTypes
  {
    // "IComparer<T>" -> a type reference (TypeReference = NodeInfo) with its name and generic part
    private static TypeReference NewTypeReference(string typeName)
    {
      // For "IComparer<T>", GetTypeArguments gives "<T>", so the name becomes "IComparer" and the
      // full text is kept as the second argument. With no generic part, the name is the whole
      // text.
      string genericPart = Generics.GetTypeArguments(typeName);
      string name = genericPart.Length > 0 ? typeName.Substring(0, typeName.Length - genericPart.Length) : typeName;
      return new TypeReference(name, typeName, genericPart, "", false, false, false, true, null, false, genericPart.Length > 0);
    }

    public static ProjectTypes Instance { get; } = new ProjectTypes();

    /// <summary>
    /// Keyed by parameter name alone, so parameters named T in different types share one entry, and
    /// a later SetConstraints call replaces it.
    /// </summary>
    private readonly Dictionary<string, List<string>> _constraints = new Dictionary<string, List<string>>();

    public void SetConstraints(string typeParameter, List<string> constraints) => _constraints[typeParameter] = constraints;

    /// <summary>
    /// Returns the stored list itself, so the caller sees later changes made to it.
    /// </summary>
    public IReadOnlyList<string>? GetConstraintNames(string typeParameter) => _constraints.TryGetValue(typeParameter, out List<string>? constraints) ? constraints : null;

    public bool TryGetGenericParameter(string name, int typeArgCount, out GenericParameter? parameter)
    {
      parameter = null;
      IReadOnlyList<string> typeParameters = ScopeStack.Instance.TypeParameters;
      // Only a bare name, with no type arguments, that appears in ScopeStack's current type
      // parameter list qualifies. A missing list gives false.
      if (typeArgCount > 0 || typeParameters == null || !((IList<string>)typeParameters).Contains(name))
        return false;

      TypeReference? constraint = null;
      EntityKind kind = EntityKind.ClassType;
      if (_constraints.TryGetValue(name, out List<string>? constraints))
      {
        // Walks the constraints in order. "struct" or "unmanaged" sets the struct kind,
        // "System.Enum" or "Enum" sets the enum kind, and the first other name apart from "class"
        // and "new()" becomes the constraint. For example, class, IComparable<T>, new() gives
        // ClassType with constraint IComparable<T>. A later kind keyword overrides an earlier one.
        foreach (string constraintName in constraints)
        {
          if (constraintName == "struct" || constraintName == "unmanaged")
            kind = EntityKind.DotNetStructType;
          else if (constraintName == "System.Enum" || constraintName == "Enum")
            kind = EntityKind.EnumType;
          else if (constraintName != "class" && constraintName != "new()" && constraint == null)
            constraint = NewTypeReference(constraintName);
        }
      }

      // A parameter with no stored constraints still succeeds, as ClassType with a null
      // constraint.
      parameter = new GenericParameter(name, kind, constraint);
      return true;
    }

    /// <summary>
    /// Yields an entity only when TypeConversion.TryFindType finds the name and marks it as a
    /// project type; the entity carries the name it found.
    /// </summary>
    public TypeEntity? FindTypeEntity(string name, int typeArgCount) => TypeConversion.TryFindType(name, typeArgCount, out string foundName, out bool isProjectType) && isProjectType ? new TypeEntity(foundName, typeArgCount, true) : null;

    public IReadOnlyList<IndexerInfo>? GetIndexers(string typeParameter, int typeArgCount)
    {
      // A type parameter borrows the indexer of its constraints. The first constraint whose exact
      // name has a table indexer wins, for example one written "System.String". With no stored
      // list, or no such constraint, the result is null.
      IReadOnlyList<string>? constraints = GetConstraintNames(typeParameter);
      if (constraints == null)
        return null;

      foreach (string constraint in constraints)
      {
        IReadOnlyList<IndexerInfo>? indexers = DotNetTypes.Instance.GetIndexers(constraint, typeArgCount);
        if (indexers != null)
          return indexers;
      }

      return null;
    }

    public void CollectBaseTypes(string name, int typeArgCount, HashSet<TypeReference> baseTypes)
    {
      // Adds each base as a type reference and recurses only when Add reports the reference was
      // new, so a base already in the set is not walked again. Deeper levels are looked up with 0
      // type arguments.
      HashSet<BaseTypeInfo>? bases = DotNetTypes.Instance.GetBaseTypes(name, typeArgCount);
      if (bases == null)
        return;

      foreach (BaseTypeInfo baseType in bases)
      {
        if (baseTypes.Add(NewTypeReference(baseType.Name)))
          CollectBaseTypes(baseType.Name, 0, baseTypes);
      }
    }

    public void CollectConstraintTypes(string typeParameter, int typeArgCount, HashSet<TypeReference> constraintTypes)
    {
      IReadOnlyList<string>? constraints = GetConstraintNames(typeParameter);
      if (constraints == null)
        return;

      foreach (string constraint in constraints)
      {
        // Skips "class", "struct" and "new()"; every other name, including "unmanaged" and "Enum",
        // is added as a type reference.
        if (constraint != "class" && constraint != "struct" && constraint != "new()")
          constraintTypes.Add(NewTypeReference(constraint));
      }
    }
  }
}

namespace CSharpToCPlusPortLibrary.Conversion
{
  internal enum CollectionKind
  {
    OtherType,
    GenericList,
    DictionaryType,
    DictionaryKeyCollectionType,
    DictionaryValueCollectionType
  }

  internal enum SpecialTypeKind
  {
    None,
    BuiltIn,
    String,
    Object,
    Other
  }

  internal enum IndexedTypeKind
  {
    None,
    ArrayObjectType,
    GenericTypeWithIndexer,
    NonGenericTypeWithIndexer
  }

  internal static class CPlusNames
  {
    public const string NullOpt = "std::nullopt";
  }

  internal static class SpecialTypes
  {
    /// <summary>
    /// Keyword and class spellings both map to the same full name. Only the listed short names
    /// resolve, so "System.String" itself maps to empty text.
    /// </summary>
    private static readonly Dictionary<string, string> DotNetNames = new Dictionary<string, string>
    {
      { "string", "System.String" }, { "String", "System.String" }, { "object", "System.Object" }, { "Object", "System.Object" },
      { "StringBuilder", "System.Text.StringBuilder" }, { "List", "System.Collections.Generic.List" }, { "Dictionary", "System.Collections.Generic.Dictionary" },
      { "SortedDictionary", "System.Collections.Generic.SortedDictionary" }, { "HashSet", "System.Collections.Generic.HashSet" }, { "SortedSet", "System.Collections.Generic.SortedSet" },
      { "LinkedList", "System.Collections.Generic.LinkedList" }, { "Queue", "System.Collections.Generic.Queue" }, { "Stack", "System.Collections.Generic.Stack" },
      { "KeyValuePair", "System.Collections.Generic.KeyValuePair" }, { "Nullable", "System.Nullable" }, { "Complex", "System.Numerics.Complex" },
      { "Type", "System.Type" }, { "Exception", "System.Exception" }, { "IDisposable", "System.IDisposable" }
    };

    /// <summary>
    /// Holds C++ spellings and .NET full names together, so TypeKind and DotNetTypeKind both test
    /// this one set.
    /// </summary>
    private static readonly HashSet<string> BuiltInNames = new HashSet<string>
    {
      "bool", "char", "wchar_t", "signed char", "unsigned char", "short", "unsigned short", "int", "unsigned int", "long long", "unsigned long long", "float", "double",
      "std::int8_t", "std::uint8_t", "std::int16_t", "std::uint16_t", "std::int32_t", "std::uint32_t", "std::int64_t", "std::uint64_t", "std::byte", "decimal",
      "System.Boolean", "System.Char", "System.Byte", "System.SByte", "System.Int16", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64",
      "System.Single", "System.Double", "System.Decimal"
    };

    /// <summary>
    /// Empty text means the name has no entry.
    /// </summary>
    public static string GetDotNetName(string name) => DotNetNames.TryGetValue(name, out string? dotNetName) ? dotNetName : "";

    public static SpecialTypeKind DotNetTypeKind(string dotNetName)
    {
      if (dotNetName == "System.String")
        return SpecialTypeKind.String;
      if (dotNetName == "System.Object")
        return SpecialTypeKind.Object;
      return BuiltInNames.Contains(dotNetName) ? SpecialTypeKind.BuiltIn : SpecialTypeKind.Other;
    }

    /// <summary>
    /// Classifies a C++ type name. The std string types are String; "std::any" and "Object" are
    /// Object; names in BuiltInNames are BuiltIn; everything else is Other. For example,
    /// "std::int32_t" gives BuiltIn and "std::vector" gives Other.
    /// </summary>
    public static SpecialTypeKind TypeKind(string cPlusName)
    {
      switch (cPlusName)
      {
        case "std::wstring":
        case "std::string":
        case "std::u8string":
        case "std::u16string":
        case "std::u32string":
          return SpecialTypeKind.String;
        case "std::any":
        case "Object":
          return SpecialTypeKind.Object;
      }

      return BuiltInNames.Contains(cPlusName) ? SpecialTypeKind.BuiltIn : SpecialTypeKind.Other;
    }

    public static bool IsBuiltInType(SpecialTypeKind kind) => kind == SpecialTypeKind.BuiltIn;
  }

  internal static class CPlusTypes
  {
    public static string ToCPlusName(string cSharpName) => GeneralConverter.ToCppType(cSharpName);

    public static bool IsValueTypeName(string cPlusName) => GeneralConverter.IsValueType(cPlusName);
  }

  internal static class ConvertName
  {
    public static string ToCPlusTypeArgs(string cSharpTypeArgs) => CppConversionHelpers.ConvertGenericArguments(cSharpTypeArgs);
  }

  internal static class SpecialName
  {
    // Tuple<int, string> / ValueTuple<...> / "(int, string)" -> std::tuple<int, std::wstring>
    public static bool IsTupleType(string cSharpName, string cSharpTypeArgs, out string tupleCPlusName, out string tupleTypeArgs)
    {
      tupleCPlusName = "";
      tupleTypeArgs = "";
      // Tuple syntax: each element is trimmed, and text after its last space is dropped as the
      // element name when that space comes after any '>'. So "int count" becomes "int", and
      // "List<int>" stays whole. The element types are joined in angle brackets and converted.
      if (cSharpName.StartsWith('(') && cSharpName.EndsWith(')'))
      {
        List<string> elements = new List<string>();
        foreach (string element in _g1963._g1999(cSharpName.Substring(1, cSharpName.Length - 2), ',', false))
        {
          string elementType = element.Trim();
          int nameIndex = elementType.LastIndexOf(' ');
          if (nameIndex > -1 && nameIndex > elementType.LastIndexOf('>'))
            elementType = elementType.Substring(0, nameIndex);
          elements.Add(elementType);
        }

        tupleCPlusName = "std::tuple";
        tupleTypeArgs = CppConversionHelpers.ConvertGenericArguments("<" + string.Join(", ", elements) + ">");
        return true;
      }

      // Named tuple types keep their written arguments, converted to C++; with no arguments the
      // argument text stays empty.
      if (cSharpName == "Tuple" || cSharpName == "System.Tuple" || cSharpName == "ValueTuple" || cSharpName == "System.ValueTuple")
      {
        tupleCPlusName = "std::tuple";
        tupleTypeArgs = cSharpTypeArgs.Length > 0 ? CppConversionHelpers.ConvertGenericArguments(cSharpTypeArgs) : "";
        return true;
      }

      return false;
    }
  }

  internal static class ConversionHelpers
  {
    // "int", "[]" -> "std::vector", "<int>" (nested for more ranks)
    public static void ConvertArrayToVector(ref string arraySuffix, ref string cPlusName, ref string cSharpName, ref string cPlusTypeArgs, ref string cSharpTypeArgs)
    {
      // The C# element, name plus arguments, is kept before the rewrite, e.g. "int" with empty
      // arguments.
      string csElement = cSharpName + cSharpTypeArgs;
      string cppName = cPlusName;
      string cppArgs = cPlusTypeArgs;
      string suffix = arraySuffix;
      // GeneralConverter works on copies. Its changed suffix is not used, because arraySuffix is
      // cleared below.
      GeneralConverter.ConvertArrayToVector(ref suffix, ref cppName, ref cppArgs);

      // The C# element gets one more List<> for each rank beyond the first. With ranks of 2, "int"
      // becomes "List<int>", giving C# type List<List<int>>.
      int ranks = _g1963.Copyright_LorriVik_g2016(arraySuffix, '[') + _g1963.Copyright_LorriVik_g2016(arraySuffix, ',');
      for (int rank = 1; rank < ranks; rank++)
        csElement = "List<" + csElement + ">";

      arraySuffix = "";
      cPlusName = cppName;
      cPlusTypeArgs = cppArgs;
      cSharpName = "List";
      cSharpTypeArgs = "<" + csElement + ">";
    }

    // "int*" / "const int&" -> "int"
    public static string RemoveIncompatibleChars(string typeName, string replacement, bool keepConst)
    {
      // Each '*' and '&' becomes the replacement, then a leading "const " is removed unless
      // keepConst is set. With an empty replacement, "const int&" gives "int", or "const int" when
      // keepConst is true.
      string result = typeName.Replace("*", replacement).Replace("&", replacement).Trim();
      return keepConst || !result.StartsWith("const ", StringComparison.Ordinal) ? result : result.Substring("const ".Length).Trim();
    }

    // the length of a native array
    public static string ArrayLength(string variableName) => "(sizeof(" + variableName + ") / sizeof(" + variableName + "[0]))";
  }

  internal static class TypeNameHelpers
  {
    /// <summary>
    /// Matched on the short name, so "System.Collections.Generic.List" counts. The name must arrive
    /// without type arguments, since "List&lt;int&gt;" is not in the set.
    /// </summary>
    private static readonly HashSet<string> IndexedCollections = new HashSet<string>
    {
      "List", "IList", "Dictionary", "IDictionary", "SortedDictionary", "SortedList", "ReadOnlyCollection", "IReadOnlyList", "IReadOnlyDictionary",
      "Collection", "ObservableCollection", "ArrayList", "Hashtable", "Span", "ReadOnlySpan"
    };

    /// <summary>
    /// C++ names are matched exactly, with no short-name step, so "vector" alone is not found.
    /// </summary>
    private static readonly HashSet<string> IndexedCollectionsCPlus = new HashSet<string> { "std::vector", "std::vector_readonly", "std::unordered_map", "std::map", "std::map_readonly", "std::deque", "std::span" };

    public static void SplitTypeName(string text, out string name, out string typeArgs, out string arraySuffix) => Copyright_LorriVik_g2121._g2163(text, out name, out typeArgs, out arraySuffix);

    public static bool IsIndexedCollection(string cSharpName) => IndexedCollections.Contains(GetShortName(cSharpName));

    public static bool IsIndexedCollectionCPlus(string cPlusName) => IndexedCollectionsCPlus.Contains(cPlusName);

    public static string GetShortName(string name)
    {
      // Keeps the text after the last '.' or ':'. "System.Text.StringBuilder" gives
      // "StringBuilder" and "std::vector" gives "vector"; a name with neither is returned whole.
      int index = Math.Max(name.LastIndexOf('.'), name.LastIndexOf(':'));
      return index > -1 ? name.Substring(index + 1) : name;
    }

    // "(x)" grouping parentheses around the name; not the parentheses of a call ("f(x)")
    public static bool IsInParentheses(string text, int start, int end)
    {
      // start and end bound the name, with end exclusive. The bounds must leave room for '(' just
      // before start and ')' at end, otherwise the result is false.
      if (start <= 0 || end >= text.Length || text[start - 1] != '(' || text[end] != ')')
        return false;
      char before = _g1963._g2020(text, start - 2);
      // A letter, digit, '_', '>', ']' or ')' before the '(' marks a call or an indexed or generic
      // expression. So "(x).Length" passes and "f(x)" does not.
      return !(char.IsLetterOrDigit(before) || before == '_' || before == '>' || before == ']' || before == ')');
    }

    // "x.HasValue" -> "x.has_value()"
    public static void ReplaceHasValue(ref string text, string variableName)
    {
      text = _g1963.Copyright_LorriVik_g1996(text, variableName + ".HasValue", variableName + ".has_value()", true, true);
    }
  }

  internal static class HelperTypes
  {
    /// <summary>
    /// Matched on the short name, so a namespace-qualified helper name also counts.
    /// </summary>
    private static readonly HashSet<string> Names = new HashSet<string> { "StringHelper", "FileSystem", "RectangularVectors", "TangibleEvent", "FloatingPointToInteger", "Dispose", "VectorHelper", "MapHelper" };

    // exception types too: their members are converted by g1426._g1468 ("ex.Message" -> "ex.what()")
    public static bool IsHelperType(string name) => Names.Contains(TypeNameHelpers.GetShortName(name)) || TypeNameHelpers.GetShortName(name).EndsWith("Exception") || name is "std::exception" or "std::runtime_error" or "std::invalid_argument" or "std::overflow_error" or "std::out_of_range";
  }

  internal static class MemberConversions
  {
    public static void ConvertConstraintMembers(ref string text, IReadOnlyList<string> constraintNames, string name, ref int start, ref int end)
    {
      // A type parameter with no constraint list is left as it is.
      if (constraintNames != null)
        Copyright_LorriVik_g1426._g1438(ref text, constraintNames, name, ref start, ref end);
    }

    /// <summary>
    /// The nullable's value type is first turned into its C++ default value text, which the
    /// converter receives in place of the type.
    /// </summary>
    public static void ConvertNullableMembers(ref string text, string name, string valueType, ref int start, ref int end) => Copyright_LorriVik_g1426._g1442(ref text, name, GeneralConverter.GetDefaultValue(valueType, "", false), ref start, ref end);
    public static void ConvertTupleMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426.Copyright_LorriVik_g1451(ref text, name, ref start, ref end);
    public static void ConvertMapMembers(ref string text, string name, string typeArgs, List<string> lines, int lineIndex, StringBuilder declarations, ref int start, ref int end, Mapping context) => Copyright_LorriVik_g1426._g1452(ref text, name, typeArgs, lines, lineIndex, declarations, ref start, ref end, context);
    public static void ConvertArrayVectorMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1453(ref text, name, ref start, ref end);
    public static void ConvertSetMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426.Copyright_LorriVik_g1456(ref text, name, ref start, ref end);
    public static void ConvertUnorderedSetMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1457(ref text, name, ref start, ref end);
    public static void ConvertVectorMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1459(ref text, name, ref start, ref end);
    public static void ConvertListMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1460(ref text, name, ref start, ref end);
    public static void ConvertDequeMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426.Copyright_LorriVik_g1461(ref text, name, ref start, ref end);
    public static void ConvertStackMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1462(ref text, name, ref start, ref end);
    public static void ConvertIteratorMembers(ref string text, string name, CollectionKind kind, ref string collectionName, ref int start, ref int end, bool isValueIterator) => Copyright_LorriVik_g1426._g1463(ref text, name, kind, ref collectionName, ref start, ref end, isValueIterator);
    public static void ConvertComplexMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1464(ref text, name, ref start, ref end);
    public static void ConvertObjectMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1465(ref text, name, ref start, ref end);
    public static void ConvertTypeInfoMembers(ref string text, ref int start, ref int end) => Copyright_LorriVik_g1426.Copyright_LorriVik_g1466(ref text, ref start, ref end);
    public static void ConvertDisposableMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1467(ref text, name, ref start, ref end);
    public static void ConvertHelperTypeMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1468(ref text, name, ref start, ref end);
    public static void ConvertStringBuilderMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426._g1469(ref text, name, ref start, ref end);
    public static void ConvertStringMembers(ref string text, string name, ref int start, ref int end) => Copyright_LorriVik_g1426.Copyright_LorriVik_g1471(ref text, name, ref start, ref end);
  }

  // member calls that have no C++ counterpart and are dropped ("x.TrimExcess();")
  internal sealed class ProcessRemoveNameResult
  {
    public string MemberName { get; }
    public string Replacement { get; }

    public ProcessRemoveNameResult(string memberName, string replacement)
    {
      MemberName = memberName;
      Replacement = replacement;
    }
  }

  internal static class RemoveNameLookup
  {
    /// <summary>
    /// Keyed by short C# type name. Each entry maps one member to an empty replacement: TrimExcess
    /// for four collections and Dispose for StreamWriter.
    /// </summary>
    private static readonly Dictionary<string, List<ProcessRemoveNameResult>> Results = new Dictionary<string, List<ProcessRemoveNameResult>>
    {
      { "List", new List<ProcessRemoveNameResult> { new ProcessRemoveNameResult("TrimExcess", "") } },
      { "HashSet", new List<ProcessRemoveNameResult> { new ProcessRemoveNameResult("TrimExcess", "") } },
      { "Stack", new List<ProcessRemoveNameResult> { new ProcessRemoveNameResult("TrimExcess", "") } },
      { "Queue", new List<ProcessRemoveNameResult> { new ProcessRemoveNameResult("TrimExcess", "") } },
      { "StreamWriter", new List<ProcessRemoveNameResult> { new ProcessRemoveNameResult("Dispose", "") } }
    };

    public static IReadOnlyList<ProcessRemoveNameResult>? GetResults(string cSharpName, string cSharpTypeArgs, TypeReference? constraint)
    {
      // The variable's own type is tried first; for a type parameter, its constraint's short name
      // is tried next. cSharpTypeArgs plays no part.
      if (Results.TryGetValue(TypeNameHelpers.GetShortName(cSharpName), out List<ProcessRemoveNameResult>? results))
        return results;

      return constraint != null && Results.TryGetValue(TypeNameHelpers.GetShortName(constraint.Name), out results) ? results : null;
    }
  }

  internal static class RemoveNameProcessor
  {
    // "x.TrimExcess();" -> "" (the statement is dropped)
    public static bool TryProcess(ref string text, IReadOnlyList<ProcessRemoveNameResult> results, string variableName, ref int start, ref int end, List<string> lambdaParamType, ref int lambdaOpenBraceTypeIndex, StringBuilder lambdaVarDeclareText, out bool removed, Mapping mapping)
    {
      removed = false;
      foreach (ProcessRemoveNameResult result in results)
      {
        // Looks for ".Member(" right after the variable, at end; the first listed member found
        // there is the one removed.
        if (end < text.Length && _g1963._g1979(text, end, "." + result.MemberName + "(", false, true))
        {
          int openParen = text.IndexOf('(', end);
          int closeParen = _g304._g309(text, openParen);
          // An unmatched parenthesis leaves the text unchanged and reports no removal.
          if (closeParen == -1)
            return false;

          // The cut runs to the closing parenthesis, plus the ';' when the next character reported
          // is one. So "list.TrimExcess();" disappears whole, and "list.TrimExcess()" without a
          // ';' loses just the call.
          int statementEnd = closeParen + 1 < text.Length && _g1963._g2018(text, closeParen + 1) == ';' ? text.IndexOf(';', closeParen) + 1 : closeParen + 1;
          text = text.Remove(start, statementEnd - start).Insert(start, result.Replacement);
          // end moves to just past the replacement, which for every current entry is start itself.
          end = start + result.Replacement.Length;
          removed = true;
          return true;
        }
      }

      return false;
    }
  }
}

namespace ProjectFileConverter.Shared
{
  internal static class Helpers
  {
    public static int CountTypeArgs(string typeArgs) => Generics.CountTypeParameters(typeArgs);

    /// <summary>
    /// Returns the last part SplitArguments gives, or empty text when there are none.
    /// </summary>
    public static string GetLastTypeArgument(string typeArgs)
    {
      List<string> arguments = Generics.SplitArguments(typeArgs);
      return arguments.Count > 0 ? arguments[arguments.Count - 1] : "";
    }
  }

  // using aliases of the current file and extension-method receivers
  internal sealed class ProjectClass
  {
    public static ProjectClass Instance { get; } = new ProjectClass();

    private readonly Dictionary<string, string> _usingAliases = new Dictionary<string, string>();
    private readonly HashSet<string> _genericExtensionNames = new HashSet<string>();

    /// <summary>
    /// A repeated alias replaces the earlier target.
    /// </summary>
    public void AddUsingAlias(string alias, string target) => _usingAliases[alias] = target;

    /// <summary>
    /// Empty text means the name is not an alias.
    /// </summary>
    public string GetUsingAlias(string name) => _usingAliases.TryGetValue(name, out string? target) ? target : "";

    public void AddGenericExtensionName(string name) => _genericExtensionNames.Add(name);

    public bool IsDotNetGenericMethodExtensionName(string name) => _genericExtensionNames.Contains(name);

    /// <summary>
    /// Clears the aliases and the extension names; ExtensionEntries keeps its own entries and is
    /// not cleared here.
    /// </summary>
    public void Reset()
    {
      _usingAliases.Clear();
      _genericExtensionNames.Clear();
    }
  }

  internal static class ExtensionEntries
  {
    /// <summary>
    /// Name mapped to type-argument count; adding a name again replaces its count.
    /// </summary>
    private static readonly Dictionary<string, int> PendingEntries = new Dictionary<string, int>();

    public static void Add(string name, int typeArgCount) => PendingEntries[name] = typeArgCount;

    // a declared (non-parameter) type is no longer a pending extension receiver
    public static void CleanUp(string name, int typeArgCount)
    {
      // Removed only when the name and the count both match. An entry added as ("Foo", 1) survives
      // CleanUp("Foo", 0).
      if (PendingEntries.TryGetValue(name, out int count) && count == typeArgCount)
        PendingEntries.Remove(name);
    }
  }
}
