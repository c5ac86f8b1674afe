/*
 * Builds a catalog of members from reflected .NET types and later uses it to rewrite source lines.
 * As each type is added, OnTypeAdded records names, delegate signatures, indexers, nested types
 * and events according to the type's kind. AddTypeMembers then sends constructors, properties,
 * methods and fields into inherited lookup tables, and for interfaces builds an entry in
 * interfaceInfos. The public lookup methods read those tables and the two per-instance
 * dictionaries here. Each lookup tries every stored entry's conversion routine in turn and stops
 * at the first success. They can only find members the registration hooks have already stored, so
 * the catalog must be filled before any line is converted.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Text;



namespace Copyright_LorriVik
{
/// <summary>
/// Extends AssemblyTypeCatalog by overriding its type-added and member-listing hooks and by adding
/// query methods over the tables those hooks fill.
/// </summary>
internal sealed class _g2583 : AssemblyTypeCatalog
{
	/// <summary>
	/// Index parameters are cached per PropertyInfo and shared by every instance and thread. The
	/// TryAdd result is ignored: a thread that loses the race keeps the array it read itself, which
	/// lists the same parameters.
	/// </summary>
	private static readonly ConcurrentDictionary<PropertyInfo, ParameterInfo[]> indexParametersCache = new ConcurrentDictionary<PropertyInfo, ParameterInfo[]>();

	private readonly _g2477<_g2754> interfaceInfos = new _g2477<_g2754>();

	private readonly _g2477<string> typeNamesByKey = new _g2477<string>();


	public _g2583(string source) : base(source)
	{
	}
	public _g2583(Assembly assembly, string name, bool flag) : base(assembly, name, flag)
	{
	}
	/// <summary>
	/// Returns true if any value stored under typeKey equals name, or if _g2357._g2460 accepts the
	/// pair. It returns false when the key is absent or no value matches. Exact equality is tested
	/// first, so _g2460 runs only for values that differ.
	/// </summary>
	public bool Copyright_LorriVik_g2571(string name, string typeKey)
	{
		List<string> names;
		if (typeNamesByKey.TryGetValue(typeKey, out names))
		{
			foreach (string candidate in names)
			{
				if (name == candidate)
				{
					return true;
				}
				if (_g2357._g2460(name, candidate))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Hands the known-type check to StatementSupport together with the interface table built by
	/// AddInterface.
	/// </summary>
	public bool _g1300(string text, int position)
	{
		return StatementSupport.IsKnownType(text, position, interfaceInfos._g2480);
	}
	/// <summary>
	/// Passes false as the leading argument and the interface table as the last. The result and
	/// result-type strings are whatever TypeConversion.TryFindMethodInHierarchy produces.
	/// </summary>
	public bool Copyright_LorriVik_g2566(
		string text, string typeName, int position, string memberName, int argumentCount, 
		IReadOnlyList<string> arguments, string context, out string result, out string resultType, bool flag)
	{
		return TypeConversion.TryFindMethodInHierarchy(false, 
			text, typeName, position, 
			memberName, argumentCount, 
			arguments, context, out result, out resultType, flag, 
			interfaceInfos._g2480);
	}
	/// <summary>
	/// Same hierarchy search as above, but for members without an argument list. It also passes
	/// false and the interface table.
	/// </summary>
	public bool _g2567(string text, string typeName, int position, out string result, bool flag)
	{
		return TypeConversion.TryFindMemberInHierarchy(false, text, typeName, position, out result, flag, interfaceInfos._g2480);
	}
	/// <summary>
	/// Registers per-kind data for a newly added type. Enums get an alias name. DotNetStruct types
	/// get a declared name and indexers. _g600 types get a name record and, when they have Invoke,
	/// a signature entry. Interface and HasParamsArray types other than System.String get names,
	/// indexers, nested types (HasParamsArray only) and events.
	/// </summary>
	protected override void OnTypeAdded(CatalogType typeInfo)
	{
		if (typeInfo.Kind == TypeKind.EnumType)
		{
			AddAliasName(typeInfo.Copyright_LorriVik_g286, typeInfo.Name);
		}
		else if (typeInfo.Kind == TypeKind.DotNetStructType)
		{
			AddDeclaredName(typeInfo.Copyright_LorriVik_g286, typeInfo.Name);
			AddIndexers(typeInfo);
		}
		else if (typeInfo.Kind == TypeKind._g600)
		{
			typeNamesByKey.Copyright_LorriVik_g2481(typeInfo.Name, typeInfo.Copyright_LorriVik_g286);
			MethodInfo invokeMethod = typeInfo._type.GetMethod("Invoke");
			if (invokeMethod != null)
			{
				List<ConvertedParameter> parameters = new List<ConvertedParameter>();
				ParameterInfo[] parameterInfos = invokeMethod.GetParameters();
				// For Invoke(int a, string b = null), the loop below yields parameterCount 2 and
				// requiredCount 1, because only parameters not marked optional are counted.
				int requiredCount = 0;
				// A ReturnType named "Void" means no result, so hasReturnValue is false for such
				// delegates.
				bool hasReturnValue = invokeMethod.ReturnType.Name != "Void";
				int parameterCount = parameterInfos != null ? parameterInfos.Length : 0;
				if (parameterInfos != null)
				{
					foreach (ParameterInfo parameter in parameterInfos)
					{
						if (!parameter.IsOptional)
						{
							requiredCount++;
						}
						ReflectionHelper.SplitTypeName(parameter.ParameterType, out string typeName, out string typeSuffix, out string typeText);
						// Only the base type name goes through GetPrimitiveTypeEquivalent; the
						// suffix and full text are stored as SplitTypeName returned them.
						parameters.Add(new ConvertedParameter(parameter.Name, TypeConversion.GetPrimitiveTypeEquivalent(typeName), typeText, typeSuffix, "", false, false, new DeclaredType(), false));
					}
				}
				string genericSuffix = "";
				// For generic arguments TKey and TValue this builds "<TKey, TValue>". The first
				// pass sees the string still equal to "<" and adds no comma; the second pass
				// prefixes ", ".
				if (typeInfo._g285 > 0)
				{
					genericSuffix += "<";
					foreach (Type genericArgument in typeInfo.GenericArguments)
					{
						if (genericSuffix != "<")
						{
							genericSuffix += ", ";
						}
						genericSuffix += genericArgument.Name;
					}
					genericSuffix += ">";
				}
				// The signature entry is stored under the type's Name with its required and total
				// parameter counts and the converted parameter list.
				AddNamespaceType(typeInfo.Name, new _g2747(typeInfo.Copyright_LorriVik_g286, typeInfo._g285, hasReturnValue, genericSuffix, parameterCount, requiredCount, parameters));
			}
		}
		else if (typeInfo.Kind == TypeKind.InterfaceType || typeInfo.Kind == TypeKind.HasParamsArray)
		{
			// System.String is excluded from this whole branch, so it gets no name record,
			// indexers, nested types or event aliases here.
			if (typeInfo.Special != SpecialType.SystemString)
			{
				typeNamesByKey.Copyright_LorriVik_g2481(typeInfo.Name, typeInfo.Copyright_LorriVik_g286);
				AddIndexers(typeInfo);
				if (typeInfo.Kind == TypeKind.HasParamsArray)
				{
					Type[] nestedTypes = typeInfo._type.GetNestedTypes(BindingFlags.Public);
					if (nestedTypes != null)
					{
						CatalogType classInfo;
						if (typeInfo._type.IsGenericType)
						{
							classInfo = FindTypeByFullName(typeInfo.Copyright_LorriVik_g286, typeInfo._g285);
						}
						else
						{
							classInfo = FindTypeByFullName(typeInfo.Copyright_LorriVik_g286, 0);
						}
						if (classInfo != null)
						{
							foreach (Type nestedType in nestedTypes)
							{
								if (!nestedType.IsNotPublic && !nestedType.IsNestedPrivate)
								{
									classInfo._g292(nestedType.Name);
								}
							}
						}
					}
				}
				{
					// An event is kept when its add accessor is missing, public, protected, or
					// protected internal. Each kept event becomes an AliasMember under the type's
					// Name, carrying its handler type name and suffix.
					EventInfo[] events = typeInfo._type.GetEvents(ReflectionHelper.AllMembersBindingFlags);
					if (events != null && events.Length > 0)
					{
						foreach (EventInfo eventInfo in events)
						{
							if (eventInfo.AddMethod == null || eventInfo.AddMethod.IsPublic || eventInfo.AddMethod.IsFamily || eventInfo.AddMethod.IsFamilyOrAssembly)
							{
								ReflectionHelper.SplitTypeName(eventInfo.EventHandlerType, out string handlerTypeName, out string handlerTypeSuffix, out string handlerTypeText);
								AliasMember eventEntry = new AliasMember(eventInfo.Name, typeInfo.Copyright_LorriVik_g286, handlerTypeName, handlerTypeSuffix);
								AddAliasMember(typeInfo.Name, eventEntry);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Decides by kind which member groups are collected. Interfaces skip constructors and fields,
	/// enums skip constructors, properties and methods, and only interfaces, and only when
	/// skipInterface is false, produce an interface record. The calls run in a fixed order:
	/// constructors, properties, methods, fields, then the interface record.
	/// </summary>
	protected override void AddTypeMembers(Type type, CatalogType typeInfo, string typeName, string qualifiedName, Type[] genericArguments, int genericCount, bool skipInterface)
	{
		if (typeInfo.Kind != TypeKind.InterfaceType && typeInfo.Kind != TypeKind.EnumType)
		{
			AddConstructors(type, qualifiedName, typeName, genericCount, genericArguments);
		}
		if (typeInfo.Kind != TypeKind.EnumType)
		{
			AddProperties(type, qualifiedName, typeName, genericCount, typeInfo);
		}
		if (typeInfo.Kind != TypeKind.EnumType)
		{
			AddMethods(type, qualifiedName, typeName, genericCount, genericArguments, typeInfo);
		}
		if (typeInfo.Kind != TypeKind.InterfaceType)
		{
			AddFields(type, qualifiedName, typeName, genericCount, typeInfo);
		}
		if (typeInfo.Kind == TypeKind.InterfaceType && !skipInterface)
		{
			AddInterface(qualifiedName, typeName, genericCount, type, genericArguments);
		}
	}
	/// <summary>
	/// Type.GetConstructors() returns public instance constructors, and parameterless ones are
	/// skipped. Any exception while handling one constructor is swallowed, so the remaining
	/// constructors are still registered.
	/// </summary>
	private void AddConstructors(Type type, string qualifiedName, string typeName, int genericCount, Type[] genericArguments)
	{
		List<SourceFile> overloads = null;
		ConstructorInfo[] constructors = type.GetConstructors();
		foreach (ConstructorInfo constructor in constructors)
		{
			try
			{
				ParameterInfo[] parameterInfos = constructor.GetParameters();
				if (parameterInfos.Length == 0)
				{
					continue;
				}
				IReadOnlyList<ConvertedParameter> parameters = ReflectionHelper.ConvertParameters(parameterInfos, genericArguments, null, out int requiredCount, out bool hasParamArray);
				SourceFile constructorEntry = new SourceFile(MemberCategory.Methods, typeName, typeName, false, constructor.IsStatic, typeName, qualifiedName, genericCount, false, false, "", "", parameters, requiredCount, null, false, IsPackage, false, false);
				if (constructorEntry._g268.Copyright_LorriVik_g366 > 0)
				{
					if (overloads == null)
					{
						overloads = new List<SourceFile>();
					}
					else
					{
						constructorEntry._g275(overloads);
					}
					overloads.Add(constructorEntry);
				}
				// Every converted constructor goes into InstanceFunctionMembers under the short
				// type name, whether or not it joined the overload chain. _g2592 reads from this
				// table.
				InstanceFunctionMembers.AddValue(typeName, constructorEntry);
			}
			catch (Exception)
			{
				// do nothing
			}
		}
	}
	/// <summary>
	/// Registers properties, skipping real indexers, compiler-generated names (unless IsPackage),
	/// and properties with neither accessor. Non-abstract ones go to AddStaticFunction even when
	/// protected. Only non-protected ones reach AddMember, the static record on typeInfo, and
	/// ExceptionMembers (the last only when the type is not System.String).
	/// </summary>
	private void AddProperties(Type type, string qualifiedName, string typeName, int genericCount, CatalogType typeInfo)
	{
		bool isStringType = typeInfo.Special == SpecialType.SystemString;
		HashSet<string> indexerCandidates = ReflectionHelper.GetDefaultMemberNames(type);
		PropertyInfo[] properties = type.GetProperties(ReflectionHelper.AllMembersBindingFlags);
		foreach (PropertyInfo property in properties)
		{
			// A property named as a default member is skipped only if it really has index
			// parameters, so a plain property sharing that name is kept.
			if (indexerCandidates.Contains(property.Name))
			{
				if (!indexParametersCache.TryGetValue(property, out ParameterInfo[] indexParameters))
				{
					indexParameters = property.GetIndexParameters();
					_ = indexParametersCache.TryAdd(property, indexParameters);
				}
				if (indexParameters.Length != 0)
				{
					continue;
				}
			}
			if (!IsPackage && AssemblyTypeCatalog.IsCompilerGeneratedName(property.Name))
			{
				continue;
			}
			ReflectionHelper.GetPropertyAccessors(property, out bool canRead, out bool canWrite, out bool isStatic, out bool isProtected, out bool isAbstract);
			if (!canRead && !canWrite)
			{
				continue;
			}
			string propertyName;
			if (Copyright_LorriVik_g1601._g1630(property.Name))
			{
				propertyName = "@" + property.Name;
			}
			else
			{
				propertyName = property.Name;
			}
			Type propertyType = property.PropertyType;
			ReflectionHelper.SplitTypeName(propertyType, out string propertyTypeName, out string propertyTypeSuffix, out string propertyTypeText);
			// The first value is the property type's generic parameter position, or -1. For
			// example, a property of type T on Foo<K, T> records 1.
			DeclaredType typeParameterInfo = new DeclaredType(propertyType.IsGenericParameter ? propertyType.GenericParameterPosition : -1, -1);
			SourceFile propertyEntry = new SourceFile(MemberCategory.Properties, propertyName, propertyTypeName, isProtected, isStatic, typeName, qualifiedName, genericCount, canRead, canWrite, propertyTypeSuffix, propertyTypeText, null, 0, typeParameterInfo, false, IsPackage, isAbstract, false);
			if (!isAbstract)
			{
				AddStaticFunction(typeName, propertyEntry);
			}
			if (isProtected)
			{
				continue;
			}
			AddMember(propertyEntry);
			if (isStatic)
			{
				typeInfo._g294(propertyName, propertyTypeText, IsPackage ? Copyright_LorriVik_g346.Method : Copyright_LorriVik_g346.Property);
			}
			if (!isStringType)
			{
				ExceptionMembers.AddValue(qualifiedName, propertyEntry);
			}
		}
	}
	/// <summary>
	/// Registers methods that are public, protected or protected internal and not
	/// compiler-generated or special-name. Names in TypeLookup.ObjectMethodNames are dropped,
	/// except ToString on System.Convert. Each kept method goes into several tables according to
	/// its return value, accessibility, static flag and parameter count.
	/// </summary>
	private void AddMethods(Type type, string qualifiedName, string typeName, int genericCount, Type[] genericArguments, CatalogType typeInfo)
	{
		List<SourceFile> overloads = null;
		bool isConvertType = typeInfo.Special == SpecialType.SystemConvert;
		MethodInfo[] methods = type.GetMethods(ReflectionHelper.AllMembersBindingFlags);
		foreach (MethodInfo method in methods)
		{
			if (!method.IsPublic && !method.IsFamily && !method.IsFamilyOrAssembly)
			{
				continue;
			}
			if (AssemblyTypeCatalog.IsCompilerGeneratedName(method.Name) || method.IsSpecialName)
			{
				continue;
			}
			bool isExcludedName = TypeLookup.ObjectMethodNames.Contains(method.Name);
			// The only listed name let through is ToString on the System.Convert type. On any
			// other type, every name in ObjectMethodNames is skipped.
			if (isExcludedName && (!isConvertType || !(method.Name == "ToString")))
			{
				continue;
			}
			string methodName;
			if (Copyright_LorriVik_g1601._g1630(method.Name))
			{
				methodName = "@" + method.Name;
			}
			else
			{
				methodName = method.Name;
			}
			// Only IsFamily marks a method as protected here, so protected internal methods
			// continue into the public-facing tables below.
			bool isProtected = method.IsFamily;
			Type returnType = method.ReturnType;
			bool hasReturnValue = returnType.Name != "Void";
			string returnTypeName, returnTypeSuffix, returnTypeText;
			if (hasReturnValue)
			{
				ReflectionHelper.SplitTypeName(returnType, out returnTypeName, out returnTypeSuffix, out returnTypeText);
			}
			else
			{
				returnTypeName = "";
				returnTypeSuffix = "";
				returnTypeText = "";
			}
			ParameterInfo[] parameterInfos = method.GetParameters();
			Type[] methodGenericArguments = method.GetGenericArguments();
			DeclaredType returnTypeInfo;
			if (hasReturnValue)
			{
				returnTypeInfo = ReflectionHelper.GetTypeParameters(genericArguments, methodGenericArguments, returnTypeName, returnTypeSuffix, returnTypeText);
			}
			else
			{
				returnTypeInfo = null;
			}
			List<ConvertedParameter> parameters;
			int requiredCount;
			bool hasParamArray;
			// A method without parameters stores a null parameter list and zero counts, which
			// makes parameterCount 0 and keeps it out of StaticFunctionMembers.
			if (parameterInfos == null || parameterInfos.Length == 0)
			{
				parameters = null;
				requiredCount = 0;
				hasParamArray = false;
			}
			else
			{
				parameters = ReflectionHelper.ConvertParameters(parameterInfos, methodGenericArguments, genericArguments, out requiredCount, out hasParamArray);
			}
			int parameterCount = parameters == null ? 0 : parameters.Count;
			bool isGeneric = methodGenericArguments != null && methodGenericArguments.Length > 0;
			bool isAbstract = method.IsAbstract;
			SourceFile methodEntry = new SourceFile(MemberCategory.Methods, methodName, returnTypeName, isProtected, method.IsStatic, typeName, qualifiedName, genericCount, false, false, returnTypeSuffix, returnTypeText, parameters, requiredCount, returnTypeInfo, hasReturnValue, IsPackage, isAbstract, isGeneric);
			// Same overload chaining as in AddConstructors: later entries receive the list of
			// earlier ones through _g275.
			if (methodEntry._g268.Copyright_LorriVik_g366 > 0)
			{
				if (overloads == null)
				{
					overloads = new List<SourceFile>();
				}
				else
				{
					methodEntry._g275(overloads);
				}
				overloads.Add(methodEntry);
			}
			if (!isAbstract)
			{
				AddInstanceFunction(typeName, methodEntry);
			}
			if (isProtected)
			{
				continue;
			}
			// After the filter above, isExcludedName can only be true for System.Convert's
			// ToString. This test therefore keeps those overloads out of AddMember while other
			// value-returning methods go in.
			if (hasReturnValue && (!isExcludedName || methodName != "ToString"))
			{
				AddMember(methodEntry);
			}
			if (methodEntry.IsStatic)
			{
				// Static methods are also recorded on typeInfo with their counts and return text.
				// The last enum argument is Method when IsPackage is true and Property otherwise.
				typeInfo._g293(methodName, hasReturnValue, parameterCount, requiredCount, returnTypeText, IsPackage ? Copyright_LorriVik_g346.Method : Copyright_LorriVik_g346.Property, isGeneric);
			}
			if (hasReturnValue)
			{
				// FunctionMembers, keyed by qualified type name, holds only value-returning
				// methods. _g2594 searches it.
				FunctionMembers.AddValue(qualifiedName, methodEntry);
			}
			// Methods with parameters go to StaticFunctionMembers, which _g2593 reads. On
			// System.Convert this is skipped for names where _g815._g822(methodName, "To") is
			// true.
			if (parameterCount > 0 && (!isConvertType || !_g815._g822(methodName, "To")))
			{
				StaticFunctionMembers.AddValue(qualifiedName, methodEntry);
			}
		}
	}
	/// <summary>
	/// Fields follow the same pattern as properties. Special-name, private or internal, and
	/// compiler-generated (unless IsPackage) fields are skipped. AddField receives protected fields
	/// too, while only non-protected ones reach AddMember, the static record and, for types other
	/// than String, ExcludedExceptionMembers.
	/// </summary>
	private void AddFields(Type type, string qualifiedName, string typeName, int genericCount, CatalogType typeInfo)
	{
		bool isStringType = typeInfo.Special == SpecialType.SystemString;
		foreach (FieldInfo field in type.GetFields(ReflectionHelper.AllMembersBindingFlags))
		{
			if (field.IsSpecialName || (!field.IsPublic && !field.IsFamily && !field.IsFamilyOrAssembly) || !IsPackage && AssemblyTypeCatalog.IsCompilerGeneratedName(field.Name))
			{
				continue;
			}
			string fieldName;
			if (Copyright_LorriVik_g1601._g1630(field.Name))
			{
				fieldName = "@" + field.Name;
			}
			else
			{
				fieldName = field.Name;
			}
			Type fieldType = field.FieldType;
			ReflectionHelper.SplitTypeName(fieldType, out string fieldTypeName, out string fieldTypeSuffix, out string fieldTypeText);
			bool isProtected = field.IsFamily;
			DeclaredType typeParameterInfo = new DeclaredType(fieldType.IsGenericParameter ? fieldType.GenericParameterPosition : -1, -1);
			SourceFile fieldEntry = new SourceFile(MemberCategory.Fields, fieldName, fieldTypeName, isProtected, field.IsStatic, typeName, qualifiedName, genericCount, false, false, fieldTypeSuffix, fieldTypeText, null, 0, typeParameterInfo, false, IsPackage, false, false);
			AddField(typeName, fieldEntry);
			if (isProtected)
			{
				continue;
			}
			AddMember(fieldEntry);
			if (fieldEntry.IsStatic)
			{
				typeInfo._g295(fieldName, fieldTypeText, IsPackage ? Copyright_LorriVik_g346.Method : Copyright_LorriVik_g346.Property);
			}
			if (!isStringType)
			{
				ExcludedExceptionMembers.AddValue(qualifiedName, fieldEntry);
			}
		}
	}
	/// <summary>
	/// Builds one interface record, stored in interfaceInfos under typeName. It holds the type
	/// arguments, then event names, then methods with their signature type names and return names,
	/// then readable or writable properties recorded with zero parameters.
	/// </summary>
	private void AddInterface(string qualifiedName, string typeName, int genericCount, Type type, Type[] genericArguments)
	{
		Type[] typeArguments = ReflectionHelper.GetGenericArguments(type);
		List<_g2749> typeParameters = new List<_g2749>();
		for (int index = 0; index < typeArguments.Length; index++)
		{
			string suffixText, argumentName, argumentSuffix, argumentText;
			ReflectionHelper.SplitTypeName(typeArguments[index], out argumentName, out argumentSuffix, out argumentText);
			if (argumentSuffix.Length > 0)
			{
				suffixText = _g1512._g1527(argumentSuffix);
			}
			else
			{
				suffixText = "";
			}
			string baseName;
			if (typeArguments[index].IsGenericType)
			{
				baseName = ReflectionHelper.StripGenericArity(argumentName);
			}
			else
			{
				baseName = argumentName;
			}
			int level = _g1512.Copyright_LorriVik_g1521(argumentSuffix);
			typeParameters.Add(new _g2749(baseName, suffixText, level));
		}
		_g2754 interfaceInfo = new _g2754(qualifiedName, typeParameters, genericCount);
		EventInfo[] events = type.GetEvents(ReflectionHelper.AllMembersBindingFlags);
		foreach (EventInfo eventInfo in events)
		{
			interfaceInfo.Copyright_LorriVik_g2756(eventInfo.Name);
		}
		MethodInfo[] methods = type.GetMethods(ReflectionHelper.AllMembersBindingFlags);
		foreach (MethodInfo method in methods)
		{
			if (!method.IsPublic && !method.IsFamily && !method.IsFamilyOrAssembly)
			{
				continue;
			}
			if (method.IsSpecialName)
			{
				continue;
			}
			string memberName;
			if (Copyright_LorriVik_g1601._g1630(method.Name))
			{
				memberName = "@" + method.Name;
			}
			else
			{
				memberName = method.Name;
			}
			int parameterCount;
			List<string> parameterTypes = null;
			ParameterInfo[] parameterInfos = method.GetParameters();
			string returnTypeName;
			if (parameterInfos == null)
			{
				parameterCount = 0;
			}
			else
			{
				Type[] methodGenericArguments = method.GetGenericArguments();
				parameterCount = parameterInfos.Length;
				for (int index = 0; index < parameterInfos.Length; index++)
				{
					ReflectionHelper.SplitTypeName(parameterInfos[index].ParameterType, out string parameterTypeName, out string parameterTypeSuffix, out string parameterTypeText);
					bool isGenericParameter = ReflectionHelper.GetParameterTypeParameters(parameterInfos[index], parameterTypeName, parameterTypeSuffix, parameterTypeText, methodGenericArguments, genericArguments, out int typeIndex, out int methodIndex, out int elementTypeIndex, out int elementMethodIndex);
					int typeParameterIndex = -1;
					int methodParameterIndex = -1;
					// Only one index is kept, in this order: direct type parameter, direct method
					// parameter, element type parameter, element method parameter. The other index
					// stays -1.
					if (isGenericParameter)
					{
						if (typeIndex > -1)
						{
							typeParameterIndex = typeIndex;
						}
						else if (methodIndex > -1)
						{
							methodParameterIndex = methodIndex;
						}
						else if (elementTypeIndex > -1)
						{
							typeParameterIndex = elementTypeIndex;
						}
						else if (elementMethodIndex > -1)
						{
							methodParameterIndex = elementMethodIndex;
						}
					}
					// The list is created on the first parameter, so methods without parameters
					// pass null instead of an empty list.
					parameterTypes ??= new List<string>();
					parameterTypes.Add(StatementSupport.GetSignatureTypeName(parameterTypeName, parameterTypeSuffix, parameterTypeText, isGenericParameter, typeParameterIndex, methodParameterIndex));
				}
			}
			// Generic parameters are named by position, so the second type parameter becomes "T1".
			// Other names lose their arity digits: "List`1" becomes "List`", while a name ending
			// in the backtick is left unchanged.
			if (method.ReturnType.IsGenericParameter)
			{
				returnTypeName = "T" + method.ReturnType.GenericParameterPosition.ToString();
			}
			else
			{
				returnTypeName = method.ReturnType.Name;
				int tickIndex = returnTypeName.IndexOf('`');
				if (tickIndex > -1 && tickIndex != returnTypeName.Length - 1)
				{
					returnTypeName = returnTypeName.Substring(0, tickIndex).Trim() + "`";
				}
			}
			interfaceInfo._g2757(memberName, parameterCount, parameterTypes, returnTypeName);
		}
		PropertyInfo[] properties = type.GetProperties(ReflectionHelper.AllMembersBindingFlags);
		foreach (PropertyInfo property in properties)
		{
			ReflectionHelper.GetPropertyAccessors(property, out bool canRead, out bool canWrite, out bool isStatic, out bool isProtected, out bool isAbstract);
			if (!canRead && !canWrite)
			{
				continue;
			}
			string propertyTypeName;
			if (property.PropertyType.IsGenericParameter)
			{
				propertyTypeName = "T" + property.PropertyType.GenericParameterPosition.ToString();
			}
			else
			{
				propertyTypeName = property.PropertyType.Name;
				int tickIndex = propertyTypeName.IndexOf('`');
				if (tickIndex > -1 && tickIndex != propertyTypeName.Length - 1)
				{
					propertyTypeName = propertyTypeName.Substring(0, tickIndex).Trim() + "`";
				}
			}
			// Properties are added like methods with zero parameters and a null type list. Their
			// return names are built with the same generic-position and backtick rules.
			interfaceInfo._g2757(property.Name, 0, null, propertyTypeName);
		}
		interfaceInfos.Copyright_LorriVik_g2481(typeName, interfaceInfo);
	}
	/// <summary>
	/// Tries each constructor entry stored under typeName until one rewrites the line through
	/// TryConvertEventInvocation. The name position is found again for each entry against the
	/// current line, and the method returns false if no entry succeeds.
	/// </summary>
	public bool _g2592(ref string line, List<string> lines, int lineIndex, ConverterData state, string typeName, string text, int position)
	{
		if (InstanceFunctionMembers.TryGetValue(typeName, out List<SourceFile> constructors))
		{
			foreach (SourceFile constructor in constructors)
			{
				int nameIndex = _g815.Copyright_LorriVik_g831(line, typeName, position);
				if (constructor.TryConvertEventInvocation(ref line, nameIndex, text, position, state._g2679, lines, lineIndex, state._g2678.Count, state))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Searches StaticFunctionMembers by the expression's _g353. If requireFlag is true only static
	/// entries are tried, otherwise only instance entries. An entry must also have MemberName equal
	/// to declaringName before TryConvertCall is attempted.
	/// </summary>
	public bool _g2593(ref string line, NodeInfo expression, bool flag, string text, string declaringName, int position, ConverterData state, List<string> lines, int lineIndex, bool requireFlag)
	{
		if (StaticFunctionMembers.TryGetValue(expression._g353, out List<SourceFile> entries))
		{
			foreach (SourceFile entry in entries)
			{
				if (requireFlag)
				{
					if (!entry.IsStatic)
					{
						continue;
					}
				}
				else if (entry.IsStatic)
				{
					continue;
				}
				if (!(entry.MemberName != declaringName) && entry.TryConvertCall(ref line, position, text, flag, state._g2679, lines, lineIndex, IsPackage, state._g2678.Count, state))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Same filtering as _g2593, but over FunctionMembers, which holds value-returning methods.
	/// Each attempt uses TryConvertMethod, and output, position and offset can be changed by the
	/// entry that succeeds.
	/// </summary>
	public bool _g2594(ref string line, NodeInfo expression, bool flag, string text, StringBuilder output, List<string> lines, int lineIndex, ref int position, string declaringName, ref int offset, ConverterData state, bool requireFlag)
	{
		if (FunctionMembers.TryGetValue(expression._g353, out List<SourceFile> entries))
		{
			foreach (SourceFile entry in entries)
			{
				if (requireFlag)
				{
					if (!entry.IsStatic)
					{
						continue;
					}
				}
				else if (entry.IsStatic)
				{
					continue;
				}
				if (!(entry.MemberName != declaringName) && entry.TryConvertMethod(ref line, flag, IsPackage, text, output, lines, lineIndex, ref position, ref offset, state))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Searches ExcludedExceptionMembers, which AddFields fills with public fields of types other
	/// than String. It applies the same static and declaring-name filters and uses
	/// TryConvertSpecialMethod.
	/// </summary>
	public bool _g2595(ref string line, NodeInfo expression, bool flag, string text, StringBuilder output, List<string> lines, int lineIndex, ref int position, string declaringName, ref int offset, ConverterData state, bool requireFlag)
	{
		if (ExcludedExceptionMembers.TryGetValue(expression._g353, out List<SourceFile> entries))
		{
			foreach (SourceFile entry in entries)
			{
				if (requireFlag)
				{
					if (!entry.IsStatic)
					{
						continue;
					}
				}
				else if (entry.IsStatic)
				{
					continue;
				}
				if (!(entry.MemberName != declaringName) && entry.TryConvertSpecialMethod(ref line, flag, IsPackage, text, output, lines, lineIndex, ref position, ref offset, state))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Searches ExceptionMembers, which AddProperties fills with public properties of types other
	/// than String. It applies the same filters and returns true on the first TryConvertConstructor
	/// success.
	/// </summary>
	public bool Copyright_LorriVik_g2596(ref string line, NodeInfo expression, bool flag, string text, StringBuilder output, List<string> lines, int lineIndex, ref int position, string declaringName, ref int offset, ConverterData state, bool requireFlag)
	{
		if (ExceptionMembers.TryGetValue(expression._g353, out List<SourceFile> entries))
		{
			foreach (SourceFile entry in entries)
			{
				if (requireFlag)
				{
					if (!entry.IsStatic)
					{
						continue;
					}
				}
				else if (entry.IsStatic)
				{
					continue;
				}
				if (!(entry.MemberName != declaringName) && entry.TryConvertConstructor(ref line, flag, IsPackage, text, output, lines, lineIndex, ref position, ref offset, state))
				{
					return true;
				}
			}
		}
		return false;
	}
}
}
