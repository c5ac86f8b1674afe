global using DefinitionKind = CSharpToCPlusLogic.TypeKind;
global using ConversionGlobals = CSharpToCPlusLogic.MemberCategory;
global using IndexerGroup = AdjacentStructGroup;
global using NamespaceType = CSharpToCPlusLogic._g2747;

using System.Collections.Concurrent;

namespace CSharpToCPlusLogic;

// The kinds of type a catalogue (or the project) knows.
internal enum TypeKind
{
	None,
	ClassType,
	DotNetStructType,
	EnumType,
	InterfaceType,
	DelegateType,
	/// <summary>
	/// These aliases share values: Class and HasParamsArray are ClassType, so no comparison can
	/// tell them apart, and a switch cannot list two of them as cases.
	/// </summary>
	Class = ClassType,
	Undefined = None,
	HasParamsArray = ClassType,
	_g600 = DelegateType
}

// Which member dictionary of a catalogue a member belongs to.
internal enum MemberCategory
{
	None,
	Methods,
	Properties,
	Fields
}

internal enum SpecialType
{
	NothinSpecial,
	SystemString,
	SystemConvert
}

// How a static member is called in the output: as a method or as a property.
internal enum Copyright_LorriVik_g346
{
	Method,
	Property
}

internal enum ReflectionMode
{
	Runtime,
	MetadataOnly
}

// A name with a generic parameter count, as NameMatcher compares them.
internal interface _g2348
{
	string Copyright_LorriVik_g286 { get; }
	int _g285 { get; }
}

// A type that a catalogue found by reflection.
internal sealed class CatalogType : _g2348
{
	internal readonly Type _type;
	public string FullName { get; }
	public string Name { get; }
	public Type[]? GenericArguments { get; }
	public int GenericCount { get; }
	public TypeKind Kind { get; }
	public SpecialType Special { get; }
	public HashSet<InterfaceReference>? Interfaces { get; private set; }
	public InterfaceReference? BaseType { get; private set; }
	// The static members (and nested types), as a 'using static' of this type sees them.
	public List<string> BaseNames { get; } = new List<string>();
	public List<BaseTypeReference> BaseTypes { get; } = new List<BaseTypeReference>();

	public CatalogType(Type type, string fullName, string shortName, Type[]? genericArguments, TypeKind kind, SpecialType special)
	{
		_type = type;
		FullName = fullName;
		Name = shortName;
		GenericArguments = genericArguments;
		// A non-generic type (null arguments) counts 0.
		GenericCount = genericArguments?.Length ?? 0;
		Kind = kind;
		Special = special;
	}

	public string Copyright_LorriVik_g286 => FullName;
	public int _g285 => GenericCount;
	public InterfaceReference? _g289 => BaseType;
	public List<BaseTypeReference> _g280 => BaseTypes;

	public void AddInterface(string fullName, int genericCount)
	{
		// Interfaces stays null until the first interface is added. Record equality drops a second
		// entry with the same name and count.
		Interfaces ??= new HashSet<InterfaceReference>();
		Interfaces.Add(new InterfaceReference(fullName, genericCount));
	}

	public void SetBaseType(Type type, string baseFullName, string baseShortName, Type[] baseGenericArguments)
	{
		// Only the base type's full name and argument count are kept; null arguments count 0.
		BaseType = new InterfaceReference(baseFullName, baseGenericArguments?.Length ?? 0);
	}

	public void _g292(string nestedTypeName)
	{
		// Each name is listed once, so overloads and a member that is also a nested type name do
		// not repeat it.
		if (!BaseNames.Contains(nestedTypeName))
			BaseNames.Add(nestedTypeName);
	}

	public void _g293(string name, bool hasReturnValue, int parameterCount, int requiredCount, string typeText, Copyright_LorriVik_g346 callKind, bool isGeneric)
	{
		_g292(name);
		// Every overload adds its own entry here, while the name is added only once above.
		BaseTypes.Add(new BaseTypeReference(name, typeText, callKind, true, hasReturnValue, parameterCount, requiredCount, isGeneric));
	}

	public void _g294(string name, string typeText, Copyright_LorriVik_g346 callKind)
	{
		_g292(name);
		// A non-method member always has a value and no parameters.
		BaseTypes.Add(new BaseTypeReference(name, typeText, callKind, false, true, 0, 0, false));
	}

	public void _g295(string name, string typeText, Copyright_LorriVik_g346 callKind) => _g294(name, typeText, callKind);
}

// A type named by its full name and generic parameter count (interfaces and base types).
internal sealed record InterfaceReference(string FullName, int GenericCount) : _g2348
{
	public string Copyright_LorriVik_g286 => FullName;
	public int _g285 => GenericCount;
}

// A static member of a library type.
internal sealed class BaseTypeReference
{
	public string Name { get; }
	public string TypeName { get; }
	public Copyright_LorriVik_g346 CallKind { get; }
	public bool IsMethod { get; }
	public bool HasValue { get; }
	public int ParameterCount { get; }
	public int RequiredCount { get; }
	public bool IsGeneric { get; }

	public BaseTypeReference(string name, string typeName, Copyright_LorriVik_g346 callKind, bool isMethod, bool hasValue, int parameterCount, int requiredCount, bool isGeneric)
	{
		Name = name;
		TypeName = typeName;
		CallKind = callKind;
		IsMethod = isMethod;
		HasValue = hasValue;
		ParameterCount = parameterCount;
		RequiredCount = requiredCount;
		IsGeneric = isGeneric;
	}
}

// One indexer of a type: its parameter counts and its element type.
internal sealed class IndexerSignature
{
	public string Name { get; }
	public int Inputs { get; }
	public int Optionals { get; } // the required argument count (at least 1)
	public string TypeName { get; private set; }
	public int GenericIndex { get; }
	public bool IsVariadic { get; }
	public bool IsReference { get; }

	public IndexerSignature(string name, int inputs, int optionals, string type, int index, bool variadic, bool _reference)
	{
		Name = name;
		Inputs = inputs;
		Optionals = optionals;
		TypeName = type;
		GenericIndex = index;
		IsVariadic = variadic;
		IsReference = _reference;
	}


	public void _g675(string replacement) => TypeName = replacement;

	// Does an index with this many arguments fit this indexer?
	public bool _g677(int argumentCount) =>
		argumentCount >= Optionals && (IsVariadic || argumentCount <= Inputs);
}

// An event of a library type: a member reached by name whose type is its handler type.
internal sealed class AliasMember
{
	public readonly string _name;
	public string OwnerName { get; }
	public string TypeName { get; }
	public string TypeSuffix { get; }

	public AliasMember(string name, string ownerName, string typeName, string typeSuffix)
	{
		_name = name;
		OwnerName = ownerName;
		TypeName = typeName;
		TypeSuffix = typeSuffix;
	}

	public string _g698 => TypeName;
}

// A dictionary of lists that several scanning tasks fill at once.
internal class ConcurrentMultiDictionary<T>
{
	protected readonly ConcurrentDictionary<string, List<T>> _values = new ConcurrentDictionary<string, List<T>>();

	public bool IsEmpty => _values.IsEmpty;

	public void AddValue(string key, T value)
	{
		// GetOrAdd stores one list per key even under a race. List<T> is not thread-safe, so each
		// add locks that list; across tasks the order of values is not fixed.
		List<T> list = _values.GetOrAdd(key, _ => new List<T>());
		lock (list)
			list.Add(value);
	}

	/// <summary>
	/// The list returned is the same list that AddValue locks and adds to.
	/// </summary>
	public bool TryGetValue(string key, out List<T> values) => _values.TryGetValue(key, out values);
}

internal sealed class _g2477<T> : ConcurrentMultiDictionary<T>
{
	public ConcurrentDictionary<string, List<T>> _g2480 => _values;

	public void Copyright_LorriVik_g2481(string key, T value) => AddValue(key, value);
}

// Types found while scanning a package; the converter output gets them through ConverterOutput.
internal static class PackageWriter
{
	public static ConcurrentDictionary<string, bool> Types { get; } = new ConcurrentDictionary<string, bool>();

	public static void AddType(string typeNamespace, string typeName, bool isEnum) =>
		Types.TryAdd(typeNamespace.Length > 0 ? typeNamespace + "." + typeName : typeName, isEnum);
}

internal static class ConverterOutput
{
	public static ConcurrentDictionary<string, bool> Types { get; } = new ConcurrentDictionary<string, bool>();

	public static void WriteType(string typeNamespace, string outerName, string typeName, string prefix, string suffix, bool isEnum, string? comment) =>
		Types.TryAdd(typeNamespace.Length > 0 ? typeNamespace + "." + typeName : typeName, isEnum);
}

internal static class ConverterConstants
{
	// Properties become getter calls in C++: 'x.Count' is 'x->getCount()'.
	public const string GetterPrefix = "get";
}

internal static class GenericNameHelper
{
	// "Dictionary<K, V>" and "Dictionary`2" both give "Dictionary"; a qualified name keeps only its last part when lastPartOnly is -1.
	public static string StripArity(string typeName, int lastPartOnly)
	{
		// Arity is cut before the qualification, so a dot inside type arguments is gone first:
		// "List<System.String>" gives "List", not "String>".
		int end = typeName.IndexOfAny(['<', '`']);
		if (end > -1)
			typeName = typeName.Substring(0, end);
		// Any other value keeps the qualified name.
		if (lastPartOnly == -1)
		{
			int dot = typeName.LastIndexOf('.');
			if (dot > -1)
				typeName = typeName.Substring(dot + 1);
		}
		return typeName.Trim();
	}
}
