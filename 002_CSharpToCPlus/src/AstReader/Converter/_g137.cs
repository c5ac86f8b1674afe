/*
 * Builds a searchable catalog of an assembly's exported types and their members, used to resolve
 * names while code is converted to C++. ScanTypesAsync must run before ScanMembersAsync: the first
 * pass registers each type under its short name and under its full name plus generic count, and
 * the second pass looks types up by that full-name key and skips any type it cannot find. Derived
 * classes supply member extraction through the abstract hooks and fill the member tables through
 * the protected Add methods. The public Find, Is, Has and Get methods then read those tables. All
 * tables are concurrent collections because the scans process many types in overlapping tasks.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using static TypeLookup;

namespace CSharpToCPlusLogic;
internal abstract class AssemblyTypeCatalog
{
	/// <summary>
	/// Set once the first System.Convert class is seen in package mode, so only that one entry gets
	/// the SystemConvert marker.
	/// </summary>
	private bool _convertTypeFound;
	/// <summary>
	/// Same one-shot flag for System.String and the SystemString marker.
	/// </summary>
	private bool _stringTypeFound;
	/// <summary>
	/// Several types can share a short name, so each key holds a list, and FindType picks among its
	/// entries by full name and generic count.
	/// </summary>
	private readonly ConcurrentMultiDictionary<CatalogType> _typesByName = new(); // Types not namespace qualified
	/// <summary>
	/// The key is the full name with the generic count appended as text. A full name X with count 1
	/// gives the key "X1", so generic and non-generic types with the same name are kept apart.
	/// </summary>
	private readonly ConcurrentDictionary<string, CatalogType> _typesByFullName = []; // Types namespace qualified
	private readonly ConcurrentMultiDictionary<string> _declaredNames = new();
	private readonly ConcurrentMultiDictionary<string> _aliasNames = new();
	/// <summary>
	/// Indexer groups, keyed by the type's short name (or its alias short name), each holding every
	/// indexer signature for one full name and generic count.
	/// </summary>
	private readonly ConcurrentMultiDictionary<IndexerGroup> _indexerGroups = new();
	/// <summary>
	/// Maps an outer key to a member name and then to the AliasMember. Only the first member added
	/// for a given name under a key is kept.
	/// </summary>
	private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, AliasMember>> _aliasMembers = [];
	public string AssemblyName { get; }
	public bool IsPackage { get; } // We're either in a Converter or AOT-like-Package
	/// <summary>
	/// Only the converter constructor sets this. In package mode it stays false, so alias names are
	/// never registered there.
	/// </summary>
	protected bool UseAliasNames { get; }
	public Assembly? SourceAssembly { get; private set; }
	/// <summary>
	/// Only SetAssembly sets this. The converter constructor assigns SourceAssembly but leaves this
	/// false.
	/// </summary>
	public bool IsAssemblyDefined { get; private set; }	// Is assembly defined?
	/// <summary>
	/// Set only at the end of ScanTypesAsync in package mode, even when that scan caught an
	/// exception.
	/// </summary>
	public bool IsScanComplete { get; private set; } // Have we scanned finished this assembly pass?
	/// <summary>
	/// Keyed by the member's owner name. FindMember reads this table using TypeReference.Name.
	/// </summary>
	private readonly ConcurrentMultiDictionary<CatalogMember> _membersByOwner = new();
	private readonly ConcurrentMultiDictionary<NamespaceType> _namespaceTypes = new();
	/// <summary>
	/// Used only as a set of names. The int value is always 0.
	/// </summary>
	private readonly ConcurrentDictionary<string, int> _namespaceTypeNames = new();
	protected ConcurrentMultiDictionary<CatalogMember> ExcludedExceptionMembers { get; } = new();
	protected ConcurrentMultiDictionary<CatalogMember> ExceptionMembers { get; } = new();
	protected ConcurrentMultiDictionary<CatalogMember> FunctionMembers { get; } = new();
	protected ConcurrentMultiDictionary<CatalogMember> StaticFunctionMembers { get; } = new();
	protected ConcurrentMultiDictionary<CatalogMember> InstanceFunctionMembers { get; } = new();
	private readonly ConcurrentMultiDictionary<CatalogMember> _fieldMembers = new();
	private readonly ConcurrentMultiDictionary<CatalogMember> _staticFunctions = new();
	private readonly ConcurrentMultiDictionary<CatalogMember> _instanceFunctions = new();
	/// <summary>
	/// Called after a type, and its alias if there is one, has been added to both type tables.
	/// </summary>
	protected abstract void OnTypeAdded(CatalogType catalogType);
	/// <summary>
	/// Called once per name (alias first, then the real name) for each scanned type. fromInterface
	/// is true when members come from an interface that an interface type inherits.
	/// </summary>
	protected abstract void AddTypeMembers(Type type, CatalogType catalogType, string shortName, string fullName, Type[]?
		genericArguments, int genericCount, bool fromInterface);
	/// <summary>
	/// Package mode starts with no assembly. SourceAssembly stays null until SetAssembly is called,
	/// and both scans return early until then.
	/// </summary>
	protected AssemblyTypeCatalog(string assemblyName) // Package
	{
		IsPackage = true;
		AssemblyName = assemblyName;
	}

	protected AssemblyTypeCatalog(Assembly assembly, string outputPath, bool useAliasNames)
	{
		IsPackage = false;
		SourceAssembly = assembly;
		AssemblyName = SourceAssembly.GetName().Name;
		UseAliasNames = useAliasNames;
	}

	public void SetAssembly(Assembly assembly)
	{
		SourceAssembly = assembly;
		IsAssemblyDefined = true;
	}

	protected bool IsEnumWrapper(Type type) =>
		AppCore.ReflectionMode == ReflectionMode.MetadataOnly && type.IsClass && type.BaseType is not null && type.BaseType.FullName is not null &&
		type.BaseType.FullName == "System.Enum";

	protected bool IsValueTypeWrapper(Type type) =>
		AppCore.ReflectionMode == ReflectionMode.MetadataOnly && type.IsClass && type.BaseType is not null && type.BaseType.FullName is not null &&
		type.BaseType.FullName == "System.ValueType";

	/// <summary>
	/// Enum checks come first because enums are also value types. Primitive value types map to
	/// None. Under metadata-only reflection, the IsEnum and IsValueType tests may not hold, so the
	/// wrapper checks fall back to comparing the base type's full name. The delegate test must come
	/// before the plain ClassType result because delegates are classes.
	/// </summary>
	protected TypeKind GetTypeKind(Type type, string shortName)
	{
		if (type.IsEnum)
			return TypeKind.EnumType;
		if (IsEnumWrapper(type))
			return TypeKind.EnumType; // Not an Enum Value, wrapper.

		if (type.IsValueType) // Does not include void.
		{
			if (type.IsPrimitive)
				return TypeKind.None;
			return TypeKind.DotNetStructType;
		}

		if (IsValueTypeWrapper(type))
			return TypeKind.DotNetStructType;

		if (type.IsInterface)
			return TypeKind.InterfaceType;
		if (type.IsClass)
		{
			if (ReflectionHelper.IsDelegate(type, shortName))
				return TypeKind.DelegateType;
			return TypeKind.ClassType;
		}

		return TypeKind.None;
	}

	// Cached to avoid repeated GetExportedTypes() calls.
	protected Type[] ExportedTypes
	{
		get
		{
			// The getter fills the backing field on first read. Any failure, including a null
			// SourceAssembly, caches an empty array, so later reads never retry.
			if (field is null)
			{
				try
				{
					field = SourceAssembly!.GetExportedTypes().Where(type => type.Namespace != "Internal" && type.Namespace?.StartsWith("System.Runtime.Intrinsics", StringComparison.Ordinal) != true).ToArray(); // not the runtime's own helpers (Internal.Console would hide System.Console) nor SIMD intrinsics (no C++ counterpart, thousands of members)
				}
				catch
				{
					field = [];
				}
			}
			return field;
		}
	}

	public async Task ScanTypesAsync()
	{
		try
		{
			if (SourceAssembly == null)
				return;

			// At most 20 type scans hold the semaphore at once. The release in finally frees a
			// slot even if the delay throws.
			SemaphoreSlim throttler = new(20);

			await Task.WhenAll(ExportedTypes.Select(async type =>
			{
				await throttler.WaitAsync();
				try
				{
					// ScanType catches its own exceptions, so one bad type does not fault
					// Task.WhenAll. The outer catch mainly covers failures that occur before or
					// around the per-type work.
					ScanType(type);
					await Task.Delay(5);
				}
				finally
				{
					throttler.Release();
				}
			}));
		}
		catch (Exception error)
		{
			string x = $"Could not extract types for {AssemblyName}.  Exception: {error.Message}";
			Debug.WriteLine(x);
		}

		if (IsPackage)
			IsScanComplete = true;
	}

	/// <summary>
	/// Registers one type: it computes the type's names and kind, adds the type under its real name
	/// and optionally under its alias, notifies the derived class, and then reports the
	/// namespace-relative name to ImportTracker and to the package or converter output.
	/// </summary>
	private void ScanType(Type type)
	{
		try
		{
			if (!IsPackage)
			{
				// Outside package mode, types whose names fail IsCompilerGeneratedName are
				// skipped.
				if (IsCompilerGeneratedName(type.Name))
					return;
			}

			ReflectionHelper.GetTypeNames(type, out string shortName,
				out string fullName);
			// An empty full name means no usable name was produced, so the type is not registered
			// anywhere.
			if (fullName.Length == 0)
			{
				return;
			}

			Type[]? genericArguments;
			if (type.IsGenericType)
				genericArguments = ReflectionHelper.GetGenericArguments(type);
			else
				genericArguments = null;
			TypeKind kind = GetTypeKind(type, shortName);
			CatalogType catalogType = AddType(type, fullName,
				shortName,
				genericArguments, type.BaseType,
				kind);

			if (UseAliasNames && ReflectionHelper.TryGetAliasNames(type, 
				shortName, fullName, 
				out string aliasShortName, out string aliasFullName))
			{
				// The alias entry gets a null base type, so only the real-name entry records base
				// type information.
				_ = AddType(type, aliasFullName, aliasShortName, genericArguments, null,
					kind);
			}

			OnTypeAdded(catalogType);

			string typeNamespace = type.Namespace ?? "";

			string typeName;
			// This strips the namespace and its dot from the full name. For example, namespace
			// "System.Text" and full name "System.Text.StringBuilder" give "StringBuilder". With
			// no namespace, the full name is used unchanged.
			if (typeNamespace.Length > 0)
				typeName = fullName.Substring(typeNamespace.Length +
					1);
			else
				typeName = fullName;

			ImportTracker.RegisterType(typeNamespace, typeName);

			if (IsPackage)
			{
				PackageWriter.AddType(typeNamespace,
					typeName,
					kind == TypeKind.EnumType);
			}
			else
			{
				ConverterOutput.WriteType(typeNamespace, 
					"", typeName, 
					"", "", kind == TypeKind.EnumType, 
					null);
			}
		}
		catch (Exception)
		{
			// File is ignored.
		}
	}

	public async Task ScanMembersAsync()
	{
		try
		{
			if (SourceAssembly == null)
				return;

			SemaphoreSlim throttler = new (20);

			await Task.WhenAll(ExportedTypes.Select(async type =>
			{
				await throttler.WaitAsync();
				try
				{
					ScanMembers(type);
					await Task.Delay(5);
				}
				finally
				{
					throttler.Release();
				}
			}));
		}
		catch (Exception error)
		{
			string x = $"Could not extract members for {AssemblyName}.  Exception: {error.Message}";
			Debug.WriteLine(x);
		}
	}

	/// <summary>
	/// Adds members for one type that ScanType already registered. The generic count must match the
	/// one ScanType used, or FindTypeByFullName misses the type and it is skipped.
	/// </summary>
	private void ScanMembers(Type type)
	{
		try
		{
			if (!IsPackage)
			{
				if (IsCompilerGeneratedName(type.Name))
					return;
			}

			ReflectionHelper.GetTypeNames(type, out string shortName,
				out string fullName);
			if (fullName.Length == 0)
			{
				return;
			}

			Type[]? genericArguments;
			int genericCount;
			if (type.IsGenericType)
			{
				genericArguments = ReflectionHelper.GetGenericArguments(type);
				genericCount = genericArguments.Length;
			}
			else
			{
				genericArguments = null;
				genericCount = 0;
			}

			CatalogType? catalogType =
				FindTypeByFullName(fullName, genericCount);
			if (catalogType == null)
				return;

			if (UseAliasNames && ReflectionHelper.TryGetAliasNames(type, 
				shortName, fullName, out string aliasShortName,
				out string aliasFullName))
			{
				AddTypeMembers(type, catalogType, aliasShortName, aliasFullName, genericArguments,
					genericCount, false);
			}

			AddTypeMembers(type, catalogType, shortName,
				fullName, genericArguments, genericCount,
				false);

			// An interface's own members are not enough, because callers can use members that it
			// inherits from other interfaces. Those members are added under this interface's names
			// with fromInterface set.
			if (catalogType.Kind == TypeKind.InterfaceType)
			{
				foreach (Type interfaceType in ReflectionHelper.GetInterfaces(type))
				{
					AddTypeMembers(interfaceType, catalogType, 
						shortName, fullName, genericArguments, 
						genericCount, true);
				}
			}
		}
		catch (Exception error)
		{
			string x = $"Could not extract members for {AssemblyName} / Type Failed: {type.FullName} / Exception: {error.Message}";
			Debug.WriteLine(x);
		}
	}

	public bool HasMethod(string expression, string context, TypeReference owner, string memberName, bool camelCase)
	{
		// An ambiguous match counts as "not found", so callers only get true when exactly one
		// method resolves.
		CatalogMember? member = FindMember(expression, MemberCategory.Methods, context, 
			owner, memberName, false, out bool isAmbiguous, camelCase);
		if (isAmbiguous)
			return false;

		if (member != null)
			return true;
		return false;
	}

	public bool HasProperty(string expression, string context, TypeReference owner, string memberName,
		out bool isReadOnly, bool camelCase)
	{
		isReadOnly = false;
		CatalogMember? member = FindMember(expression, MemberCategory.Properties,
			context, owner, memberName, false, out bool isAmbiguous, camelCase);
		if (isAmbiguous)
			return false;

		if (member != null)
		{
			isReadOnly = member.IsReadOnly;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true for a static value member only when staticOnly is set. In every other case the
	/// result depends on whether the member's type is a const string. The isAmbiguous result is not
	/// consulted here.
	/// </summary>
	public bool IsStaticOrConstMember(string expression, string context, string memberName, TypeReference owner, bool staticOnly, bool camelCase)
	{
		CatalogMember? member = FindMember(expression, MemberCategory.None, context, owner, memberName,
			staticOnly, out bool isAmbiguous, camelCase);
		if (member != null && member.IsValueMember)
		{
			if (staticOnly && member.MemberType.IsStatic)
				return true;
			return member.MemberType.IsConstString;
		}
		return false;
	}

	protected void AddMember(CatalogMember member)
	{
		_membersByOwner.AddValue(member.OwnerName, member);
	}

	protected void AddField(string key, CatalogMember member)
	{
		_fieldMembers.AddValue(key, member);
	}

	protected void AddStaticFunction(string key, CatalogMember member)
	{
		_staticFunctions.AddValue(key, member);
	}

	protected void AddInstanceFunction(string key, CatalogMember member)
	{
		_instanceFunctions.AddValue(key, member);
	}

	public bool TryGetBaseNames(string fullName, int genericCount, out List<string>? baseNames)
	{
		CatalogType? catalogType = FindTypeByFullName(fullName, genericCount);
		if (catalogType != null)
		{
			baseNames = catalogType.BaseNames;
			return true;
		}
		else
		{
			baseNames = null;
			return false;
		}
	}

	public bool TryGetBaseTypes(string fullName, int genericCount, out List<BaseTypeReference>? baseTypes)
	{
		CatalogType? catalogType = FindTypeByFullName(fullName, genericCount);
		if (catalogType != null)
		{
			baseTypes = catalogType.BaseTypes;
			return true;
		}
		else
		{
			baseTypes = null;
			return false;
		}
	}

	/// <summary>
	/// TryAdd creates the inner dictionary only if the key is new. The indexer then reads whichever
	/// dictionary is stored, so concurrent callers share the same inner map.
	/// </summary>
	public void AddAliasMember(string key, AliasMember
		aliasMember)
	{
		_aliasMembers.TryAdd(key, new ());
		_aliasMembers[key].TryAdd(aliasMember._name, aliasMember);
	}

	/// <summary>
	/// Creates a CatalogType and registers it by short name first. It then records interfaces and
	/// the base type, and finally registers it under the full-name-plus-count key.
	/// </summary>
	private CatalogType AddType(Type type, string fullName, string shortName, Type[]? genericArguments, Type? baseType,
		TypeKind kind)
	{
		// Special markers are assigned only to classes in package mode. Each marker is assigned
		// once, to the first matching type.
		SpecialType special = SpecialType.NothinSpecial;
		if (kind == TypeKind.ClassType)
		{
			if (!_stringTypeFound && IsPackage && fullName == "System.String")
			{
				special = SpecialType.SystemString;
				_stringTypeFound = true;
			}

			if (!_convertTypeFound && special == SpecialType.NothinSpecial && IsPackage &&
			    fullName == "System.Convert")
			{
				special = SpecialType.SystemConvert;
				_convertTypeFound = true;
			}
		}

		CatalogType catalogType = new(type, fullName, shortName, genericArguments, kind,
			special);
		_typesByName.AddValue(shortName, catalogType);

		// Interfaces are collected for every kind except enums. Interfaces with no usable full
		// name are skipped.
		if (kind != TypeKind.EnumType)
		{
			Type[] interfaces = ReflectionHelper.GetInterfaces(type);
			if (interfaces != null)
			{
				foreach (Type typeInterface in interfaces)
				{
					int interfaceGenericCount;
					if (typeInterface.IsGenericType)
						interfaceGenericCount = ReflectionHelper.GetGenericArguments(typeInterface).Length;
					else
						interfaceGenericCount = 0;

					ReflectionHelper.GetTypeNames(typeInterface, out string interfaceShortName,
						out string interfaceFullName);
					if (interfaceFullName.Length == 0)
					{
						continue;
					}

					catalogType.AddInterface(interfaceFullName,
						interfaceGenericCount);
				}
			}
		}

		if (baseType is not null)
		{
			Type[] baseGenericArguments = ReflectionHelper.GetGenericArguments(baseType);

			ReflectionHelper.GetTypeNames(baseType, out string baseShortName,
				out string baseFullName);
			// This return happens before the full-name registration at the end of the method.
			if (baseFullName.Length == 0)
				return catalogType;
			catalogType.SetBaseType(type, baseFullName, baseShortName,
				baseGenericArguments);
		}

		string typeKey = fullName;
		// The count comes from the created CatalogType, not from genericArguments.Length, so the
		// key uses whatever count CatalogType derived.
		int typeGenericCount = catalogType.GenericCount;
		string fullKey = typeKey + typeGenericCount.ToString();
		_ = _typesByFullName.TryAdd(fullKey, catalogType);
		return catalogType;
	}

	public HashSet<InterfaceReference>? GetInterfaces(string typeName, int genericCount)
	{
		CatalogType? catalogType = FindType(typeName, genericCount);
		if (catalogType != null)
		{
			return catalogType.Interfaces;
		}

		return null;
	}

	public CatalogType? FindTypeByFullName(string fullName, int genericCount)
	{
		string key = fullName + genericCount.ToString();
		if (_typesByFullName.TryGetValue(key, out CatalogType? catalogType))
		{
			return catalogType;
		}

		return null;
	}

	/// <summary>
	/// The lookup narrows candidates by short name, then lets NameMatcher choose by the given name
	/// and generic count. Every public lookup that uses FindType resolves types the same way.
	/// </summary>
	private CatalogType? FindType(string typeName, int genericCount)
	{
		string shortName = NameHelper.GetShortName(typeName);
		if (_typesByName.TryGetValue(shortName, out List<CatalogType>? candidates))
		{
			return NameMatcher.FindMatch(typeName, genericCount, candidates);
		}

		return null;
	}

	public CatalogType? LookupType(string typeName, int genericCount)
	{
		return FindType(typeName, genericCount);
	}

	public string GetFullTypeName(string typeName, int genericCount)
	{
		CatalogType? catalogType = FindType(typeName, genericCount);
		if (catalogType is not null)
			return catalogType.FullName;
		return "";
	}

	public bool IsKnownType(string typeName, int genericCount)
	{
		return FindType(typeName, genericCount) is not null;
	}

	public bool IsKnownType(string typeName, int genericCount, out string fullName)
	{
		CatalogType? catalogType = FindType(typeName, genericCount);
		if (catalogType is not null) 
		{
			fullName = catalogType.FullName;
			return true;
		}
		fullName = "";
		return false;
	}

	/// <summary>
	/// A match is found when any recorded interface full name is accepted by NameMatcher.NamesMatch
	/// against interfaceName. A type that is not found returns false.
	/// </summary>
	public bool ImplementsInterface(string typeName, int genericCount, string interfaceName)
	{
		CatalogType? catalogType = FindType(typeName, genericCount);
		if (catalogType is not null && catalogType.Interfaces is not null)
		{
			foreach (InterfaceReference interfaceReference in catalogType.Interfaces)
			{
				if (NameMatcher.NamesMatch(interfaceName, interfaceReference.FullName))
				{
					return true;
				}
			}
		}

		return false;
	}

	public void AddIndexers(CatalogType catalogType)
	{
		string shortName = catalogType.Name;
		string fullName = catalogType.FullName;

		// When an alias exists, indexers are recorded only under the alias names, not under the
		// real names.
		if (UseAliasNames && ReflectionHelper.TryGetAliasNames(catalogType._type,
			shortName, fullName,
			out string aliasShortName, out string aliasFullName))
		{
			shortName = aliasShortName;
			fullName = aliasFullName;
		}

		AddIndexersForType(catalogType._type, shortName, fullName,
			catalogType.GenericArguments, catalogType.GenericCount);

		if (catalogType.Kind == TypeKind.InterfaceType)
		{
			// Inherited interfaces store their indexers under this type's names but with their own
			// generic count. If the counts differ, those indexers go into a separate group.
			foreach (Type interfaceType in ReflectionHelper.GetInterfaces(catalogType._type))
			{
				Type[]? interfaceGenericArguments;
				int interfaceGenericCount;
				if (interfaceType.IsGenericType)
				{
					interfaceGenericArguments = ReflectionHelper.GetGenericArguments(interfaceType);
					interfaceGenericCount = interfaceGenericArguments.Length;
				}
				else
				{
					interfaceGenericArguments = null;
					interfaceGenericCount = 0;
				}

				AddIndexersForType(interfaceType, shortName, 
					fullName, interfaceGenericArguments, interfaceGenericCount);
			}
		}
	}

	// This serves the indexer syntax.
	private void AddIndexersForType(Type type, string shortName, string fullName,
		Type[]? genericArguments, int genericCount)
	{
		// Only properties named by the type's default-member names count as indexers, and only if
		// they have a getter or setter, are not excluded, and take at least one index parameter.
		HashSet<string> indexerNames = ReflectionHelper.GetDefaultMemberNames(type);
		if (indexerNames.Count > 0)
		{
			foreach (PropertyInfo property in type.GetProperties(ReflectionHelper.AllMembersBindingFlags))
			{
				if (indexerNames.Contains(property.Name))
				{
					ReflectionHelper.GetPropertyAccessors(property, out bool hasGetter,
						out bool hasSetter, out bool isExcluded, out bool isStatic,
						out bool isVirtual);
					if (hasGetter || hasSetter)
					{
						if (!isExcluded)
						{
							ParameterInfo[] indexParameters = property.GetIndexParameters();
							if (indexParameters != null && indexParameters.Length > 0)
							{
								ReflectionHelper.SplitTypeName(property.PropertyType, out string typePrefix,
									out string typeName, out string typeSuffix);
								string propertyTypeName = typePrefix + typeName +
									typeSuffix;
								IndexerGroup? indexerGroup = null;
								if (_indexerGroups.TryGetValue(shortName, out List<IndexerGroup>?
									existingGroups))
								{
									// The list is copied before iterating because other scans may
									// append to the same short-name bucket at the same time.
									foreach (IndexerGroup item in existingGroups.ToArray())
									{
										// A group is identified by full name together with generic
										// count, which is stored in LineIndex.
										if (item.LineIndex == genericCount && item.Name == fullName)
										{
											indexerGroup = item;
											break;
										}
									}
								}

								if (indexerGroup == null)
								{
									indexerGroup = new IndexerGroup(fullName, genericCount);
									_indexerGroups.AddValue(shortName,
										indexerGroup);
								}

								// The position is -1 unless the indexer returns a generic
								// parameter. For example, an indexer returning the second type
								// parameter gets index 1.
								int genericPosition = property.PropertyType.IsGenericParameter
									? property.PropertyType.GenericParameterPosition
									: -1;
								int inputCount = indexParameters.Length;
								// Only the out values are used. The optional count is raised from
								// 0 to 1 before it is stored.
								_ = ReflectionHelper.ConvertParameters(indexParameters, null, genericArguments,
									out int optionalCount, out bool isVariadic);
								if (optionalCount == 0)
									optionalCount = 1;
								indexerGroup.AddStruct(new IndexerSignature(name: property.Name,
									inputs: inputCount, optionals: optionalCount,
									type: propertyTypeName, index: genericPosition,
									variadic: isVariadic, _reference: false));
							}
						}
					}
				}
			}
		}
	}

	public bool HasIndexers(string typeName, string shortName, int genericCount)
	{
		return
			_indexerGroups.TryGetValue(shortName, out List<IndexerGroup>? groups) &&
			NameMatcher.FindMatch(typeName, genericCount, groups) is not null;
	}
	
	public IReadOnlyList<IndexerSignature>? GetIndexers(string typeName, string shortName, int genericCount)
	{
		if (_indexerGroups.TryGetValue(shortName, out List<IndexerGroup>? groups))
		{
			IndexerGroup? indexerGroup = NameMatcher.FindMatch(typeName,  genericCount,
				groups);
			if (indexerGroup is not null)
				return indexerGroup.Structs;
		}

		return null;
	}

	public IReadOnlyList<IndexerSignature>? GetIndexersByName(string typeName, int genericCount)
	{
		// The bucket key is derived here by stripping arity from typeName, whereas GetIndexers
		// takes a short name from the caller.
		string shortName = GenericNameHelper.StripArity(typeName, -1);
		if (_indexerGroups.TryGetValue(shortName, out List<IndexerGroup>? groups))
		{
			IndexerGroup? indexerGroup = NameMatcher.FindMatch(typeName,  genericCount,
				groups);
			if (indexerGroup is not null)
				return indexerGroup.Structs;
		}

		return null;
	}

	public void AddDeclaredName(string name, string key)
	{
		_declaredNames.AddValue(key, name);
	}

	/// <summary>
	/// Candidates are tested in insertion order. Plain equality is tried before NameMatcher, and
	/// the first candidate that passes is returned.
	/// </summary>
	public bool TryFindDeclaredName(string name, string key, out string foundName)
	{
		if (_declaredNames.TryGetValue(key, out List<string>? names))
		{
			foreach (string candidate in names)
			{
				if (name == candidate || NameMatcher.NamesMatch(name, candidate))
				{
					foundName = candidate;
					return true;
				}
			}
		}

		foundName = "";
		return false;
	}

	public void AddAliasName(string name, string key)
	{
		_aliasNames.AddValue(key, name);
	}

	public bool TryFindAliasName(string name, string key, out string foundName)
	{
		if (_aliasNames.TryGetValue(key, out List<string>? names))
		{
			foreach (string candidate in names)
			{
				if (name == candidate || NameMatcher.NamesMatch(name, candidate))
				{
					foundName = candidate;
					return true;
				}
			}
		}

		foundName = "";
		return false;
	}

	/// <summary>
	/// Returns true when the first character's code is above 122. An empty name returns false.
	/// </summary>
	public static bool IsCompilerGeneratedName(string name)
	{
		if (name.Length > 0 && Convert.ToInt32(name[0]) > 122)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks in the instance, static, field and alias tables under the same key and registers
	/// members whose owner matches typeName. The first owner accepted by NameMatcher becomes
	/// matchedOwner, and from then on only members with exactly that owner are registered, even in
	/// later tables. For example, if an instance function of owner A matches first, a static
	/// function of owner B under the same key is skipped. The return value is true if any owner
	/// matched.
	/// </summary>
	public bool RegisterMatchingMembers(string typeName, string key, string context, int genericCount)
	{
		string matchedOwner = "";
		if (_instanceFunctions.TryGetValue(key, out List<CatalogMember>? instanceFunctions))
		{
			foreach (CatalogMember member in instanceFunctions)
			{
				if (!member.IsConstructor)
				{
					// IndexOfName is a cheap prefilter run before the generic-count check and
					// NameMatcher.
					if (TextHelper.IndexOfName(member.OwnerName, typeName) > -1)
					{
						if (member.GenericCount == genericCount)
						{
							bool isMatch;
							if (matchedOwner.Length > 0)
							{
								if (member.OwnerName == matchedOwner)
									isMatch = true;
								else
									isMatch = false;
							}
							else if (NameMatcher.NamesMatch(typeName, member.OwnerName))
							{
								isMatch = true;
								matchedOwner = member.OwnerName;
							}
							else
								isMatch = false;

							if (isMatch)
								ConversionState.Current.RegisterInstanceFunction(member, context, IsPackage);
						}
					}
				}
			}
		}

		if (_staticFunctions.TryGetValue(key, out List<CatalogMember>? staticFunctions))
		{
			// Uses the same rules as the instance pass, and reuses any owner that the instance
			// pass already fixed.
			foreach (CatalogMember member in staticFunctions)
			{
				if (!member.IsConstructor)
				{
					if (TextHelper.IndexOfName(member.OwnerName, typeName) > -1)
					{
						if (member.GenericCount == genericCount)
						{
							bool isMatch;
							if (matchedOwner.Length > 0)
							{
								if (member.OwnerName == matchedOwner)
									isMatch = true;
								else
									isMatch = false;
							}
							else if (NameMatcher.NamesMatch(typeName, member.OwnerName))
							{
								isMatch = true;
								matchedOwner = member.OwnerName;
							}
							else
								isMatch = false;

							if (isMatch)
								ConversionState.Current.RegisterStaticFunction(member, context, IsPackage);
						}
					}
				}
			}
		}

		if (_fieldMembers.TryGetValue(key, out List<CatalogMember>? fields))
		{
			foreach (CatalogMember member in fields)
			{
				// Fields have no constructor filter, but they must still match the generic count.
				if (TextHelper.IndexOfName(member.OwnerName, typeName) > -1)
				{
					if (member.GenericCount == genericCount)
					{
						bool isMatch;
						if (matchedOwner.Length > 0)
						{
							if (member.OwnerName == matchedOwner)
								isMatch = true;
							else
								isMatch = false;
						}
						else if (NameMatcher.NamesMatch(typeName, member.OwnerName))
						{
							isMatch = true;
							matchedOwner = member.OwnerName;
						}
						else
							isMatch = false;

						if (isMatch)
							ConversionState.Current.RegisterField(member, context, IsPackage);
					}
				}
			}
		}

		if (_aliasMembers.TryGetValue(key, out ConcurrentDictionary<string, AliasMember>?
			aliasMembers))
		{
			foreach (var member in aliasMembers)
			{
				AliasMember aliasMember = member.Value;

				// Alias members are matched by owner only; no generic count is checked.
				if (TextHelper.IndexOfName(aliasMember.OwnerName, typeName) > -1)
				{
					bool isMatch;
					if (matchedOwner.Length > 0)
					{
						if (aliasMember.OwnerName == matchedOwner)
							isMatch = true;
						else
							isMatch = false;
					}
					else if (NameMatcher.NamesMatch(typeName, aliasMember.OwnerName))
					{
						isMatch = true;
						matchedOwner = aliasMember.OwnerName;
					}
					else
						isMatch = false;

					if (isMatch)
						ConversionState.Current.RegisterAliasMember(aliasMember);
				}
			}
		}

		return matchedOwner.Length > 0;
	}

	/// <summary>
	/// Searches the members of owner.Name and returns the first one whose name matches and whose
	/// Matches call accepts the expression, context, category and static filter. isAmbiguous holds
	/// the value reported by the last Matches call that ran.
	/// </summary>
	public CatalogMember? FindMember(string expression, MemberCategory category, string context,
		TypeReference owner, string memberName, bool staticOnly, out bool isAmbiguous, bool camelCase)
	{
		isAmbiguous = false;
		if (_membersByOwner.IsEmpty)
		{
			return null;
		}

		if (expression.Length == 0)
		{
			return null;
		}

		if (!_membersByOwner.TryGetValue(owner.Name, out List<CatalogMember>? members))
		{
			return null;
		}

		// C++ member and scope separators are rewritten to dots, so "obj->Items::Count" becomes
		// "obj.Items.Count" before it is compared.
		expression = expression.Replace("->", ".").Replace("::", ".");

		string? strippedName;
		// For properties, or when no category is given, the name is also tried without the getter
		// prefix. Stripping applies only if memberName is longer than the prefix, so the prefix
		// alone is never reduced to an empty name.
		if (category == MemberCategory.Properties || category == MemberCategory.None)
		{
			string prefix = ConverterConstants.GetterPrefix;
			if (memberName.Length > prefix.Length && TextHelper.StartsWithText(memberName, prefix))
			{
				strippedName = memberName.Substring(prefix.Length);
			}
			else
				strippedName = null;
		}
		else
			strippedName = null;

		foreach (CatalogMember member in members)
		{
			// A member is considered only when its camel-case flag equals the requested camelCase
			// value.
			if (member.IsCamelCase)
			{
				if (!camelCase)
					continue;
			}
			else
			{
				if (camelCase)
					continue;
			}

			string candidateName = memberName;
			if (member.Name == candidateName || (strippedName != null &&
				member.Name == strippedName))
			{
				if (member.Matches(expression, candidateName, context, category, staticOnly, owner,
					    out isAmbiguous))
				{
					return member;
				}
			}
		}

		return null;
	}

	public bool IsStaticFunction(string memberName, string key)
	{
		if (_staticFunctions.TryGetValue(key, out List<CatalogMember>? functions))
		{
			foreach (CatalogMember function in functions)
			{
				if (function.Name == memberName)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Only the name is compared, and the first function with that name wins. The return type is
	/// built from the type name, its generic part and its suffix.
	/// </summary>
	public bool IsStaticFunction(string memberName, string key, out string returnType)
	{
		if (_staticFunctions.TryGetValue(key, out List<CatalogMember>? functions))
		{
			foreach (CatalogMember function in functions)
			{
				if (function.Name == memberName)
				{
					returnType = function.MemberType.Name + function.MemberType.GenericPart +
						function.MemberType.Suffix;
					return true;
				}
			}
		}

		returnType = "";
		return false;
	}

	protected void AddNamespaceType(string key, NamespaceType namespaceType)
	{
		_namespaceTypes.AddValue(key, namespaceType);
		// Stores the same string that the namespace lookups compare against typeName. Duplicates
		// are ignored.
		_ = _namespaceTypeNames.TryAdd(namespaceType.Copyright_LorriVik_g286, 0);
	}

	/// <summary>
	/// Requires three conditions: the short-name key exists, the member name exists under it, and
	/// the stored owner is accepted by NameMatcher. If any of them fails, the result is "".
	/// </summary>
	public string GetAliasMemberType(string typeName, string memberName)
	{
		string shortName = NameHelper.GetShortName(typeName);
		if (_aliasMembers.TryGetValue(shortName, out ConcurrentDictionary<string, AliasMember>?
			aliasMembers) && aliasMembers.TryGetValue(memberName,
			out AliasMember aliasMember) && NameMatcher.NamesMatch(typeName, aliasMember.OwnerName))
		{
			return aliasMember.TypeName + aliasMember.TypeSuffix;
		}

		return "";
	}

	/// <summary>
	/// Returns the first entry in the short-name bucket whose stored count equals genericCount and
	/// whose stored name equals typeName or is accepted by NameMatcher. Unlike IsNamespaceType,
	/// there is no wildcard count here.
	/// </summary>
	public NamespaceType? FindNamespaceType(string typeName, int genericCount)
	{
		string shortName = NameHelper.GetShortName(typeName);
		if (_namespaceTypes.TryGetValue(shortName,
			    out List<NamespaceType>? namespaceTypes))
		{
			foreach (NamespaceType namespaceType in namespaceTypes)
			{
				if (namespaceType._g285 == genericCount)
				{
					if (namespaceType.Copyright_LorriVik_g286 == typeName || NameMatcher.NamesMatch(typeName,
						namespaceType.Copyright_LorriVik_g286))
					{
						return namespaceType;
					}
				}
			}
		}
		return null;
	}

	public bool IsNamespaceType(string typeName, int genericCount)
	{
		return IsNamespaceType(typeName, genericCount, out _);
	}

	public bool IsNamespaceType(string typeName, int genericCount, out string fullName)
	{
		string shortName = NameHelper.GetShortName(typeName);
		if (_namespaceTypes.TryGetValue(shortName, out List<NamespaceType>? namespaceTypes))
		{
			foreach (NamespaceType namespaceType in namespaceTypes)
			{
				// A genericCount of -1 accepts an entry of any count.
				if (genericCount == -1 || namespaceType._g285 == genericCount)
				{
					if (namespaceType.Copyright_LorriVik_g286 == typeName || NameMatcher.NamesMatch(typeName,
						    namespaceType.Copyright_LorriVik_g286))
					{
						fullName = namespaceType.Copyright_LorriVik_g286;
						return true;
					}
				}
			}
		}

		fullName = "";
		return false;

	}
}
