using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

public static class ReflectionHelper
{
	#region Namespace Properties

	public static string GetTypeNameWithoutAssembly(string typeName)
	{
		// For example, "System.Int32, mscorlib" gives "System.Int32". The name is cut at the first
		// comma.
		var commaPos = typeName.IndexOf(',');
		if (commaPos > -1 )
			return typeName.Substring(0, commaPos).TrimEnd();
		else
			return typeName;
	}

	#endregion

	#region Generated Helper Methods

	// Reflection helpers.
	// Caches for expensive reflection calls to avoid repeated lookups.
	private static readonly ConcurrentDictionary<ParameterInfo, bool> _isParamArrayCache = new ConcurrentDictionary<ParameterInfo, bool>();
	private static readonly ConcurrentDictionary<Type, _g352> _splitTypeNameCache = new ConcurrentDictionary<Type, _g352>();
	private static readonly ConcurrentDictionary<ParameterInfo, string> _defaultValueCache = new ConcurrentDictionary<ParameterInfo, string>();
	/// <summary>
	/// Replaces all usages of Type.IsClass && Type.IsSealed && Type.IsAbstract.
	/// </summary>
	
	internal static bool IsStaticClass(Type type)
	{
		// C# static classes are emitted as abstract and sealed.
		return type.IsClass && type.IsSealed && type.IsAbstract;
	}

	/// <summary>
	/// Checks whether the type, one of its base types or one of its interfaces matches the target type.
	/// </summary>
	
	internal static bool IsChildOf(Type type, string typeFullName, int typeArgCount, string targetFullName, int targetArgCount)
	{
		// Check if the type itself is the target
		if (typeFullName == targetFullName && typeArgCount == targetArgCount)
			return true;
		// Base types are compared by name and generic arity only, so List<int> and List<string>
		// both match "System.Collections.Generic.List" with count 1. Names are in GetTypeNames
		// form, with '.' for nesting and no backtick.
		for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
		{
			// The walk stops at System.Object, so Object itself never matches as a base type.
			if (baseType.FullName != null && baseType.FullName == "System.Object")
				break;
			GetTypeNames(baseType, out var baseName, out var baseFullName);
			// A base whose name strips to "" ends the walk, so the bases above it are not checked.
			if (baseFullName.Length <= 0)
				break;
			var baseTypeArgCount = 0;
			if (baseType.IsGenericType)
				baseTypeArgCount = GetGenericArguments(baseType).Length;
			// See if one of the Base classes is the same type as the type we're looking for.
			if (baseFullName == targetFullName && baseTypeArgCount == targetArgCount)
				return true;
		}
		// GetInterfaces includes interfaces inherited from base types, so those are covered here
		// too.
		var types = GetInterfaces(type);
		if (types != null)
		{
			// Check whether one of the interfaces is the type we're looking for.
			foreach (var t in types)
			{
				GetTypeNames(t, out var subName,
					out var subFullName);
				// Interfaces whose names strip to "" are skipped rather than ending the search.
				if (subFullName.Length > 0)
				{
					var subTypeArgCount = 0;
					if (t.IsGenericType)
						subTypeArgCount = GetGenericArguments(t).Length;
					if (subFullName == targetFullName && subTypeArgCount == targetArgCount)
						return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Finds the type parameter indexes used by a type name.
	/// </summary>
	
	internal static DeclaredType GetTypeParameters(Type[] typeTypeArgs, Type[] methodTypeArgs, string typeName,
		string typeGenerics, string arrayDims)
	{
		// Method type parameters are searched first. The type's own are searched only when the
		// method has no match, so a name used by both resolves to the method and the second pair
		// stays -1.
		FindTypeParameter(methodTypeArgs, typeName, typeGenerics, arrayDims,
			out var typeParamIndex, out var methodTypeParamOrder);
		var secondTypeParamIndex = -1;
		var secondMethodTypeParamOrder = -1;
		if (typeParamIndex == -1 && methodTypeParamOrder == -1)
		{
			FindTypeParameter(typeTypeArgs,
				typeName, typeGenerics, arrayDims, out secondTypeParamIndex, out secondMethodTypeParamOrder);
		}

		return new DeclaredType(typeParamIndex, methodTypeParamOrder, secondTypeParamIndex,
			secondMethodTypeParamOrder);
	}

	/// <summary>
	/// Returns at the first match. A bare generic parameter sets typeParamIndex, a name found in
	/// typeGenerics sets genericArgIndex, and a parameter with array dimensions sets
	/// typeParamIndex. Both stay -1 when typeArgs is null or nothing matches.
	/// </summary>
	private static bool FindTypeParameter(Type[] typeArgs, string typeName,
		string typeGenerics, string arrayDims, out int typeParamIndex, out int genericArgIndex)
	{
		typeParamIndex = -1;
		genericArgIndex = -1;
		if (typeArgs == null)
			return false;
		for (var i = 0; i < typeArgs.Length; i++)
		{
			// Search the Type parameters for a match with the parameter name.
			if (typeArgs[i].IsGenericParameter && typeGenerics.Length == 0 && typeName == typeArgs[i].Name)
			{
				typeParamIndex = i;
				return true;
			}

			if (typeArgs[i].ContainsGenericParameters)
			{
				if (typeGenerics.Length > 0)
				{
					var paramNameTypes = _g1512._g1520(typeGenerics);
					foreach (var paramNameType in paramNameTypes)
					{
						// See if this Type parameter was used for the method parameter's type.
						if (paramNameType == typeArgs[i].Name)
						{
							genericArgIndex = i;
							return true;
						}
					}
				}
				else if (arrayDims.Length > 0)
				{
					if (typeName == typeArgs[i].Name)
					{
						typeParamIndex = i;
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Replaces all usages of Type.IsDefined(ExtensionAttribute).
	/// </summary>
	
	internal static bool IsExtensionClass(Type type)
	{
		// If the class is annotated with System.Runtime.CompilerServices.ExtensionAttribute
		// return true.
		try
		{
			// Attribute metadata is compared by full name, so no attribute instance is created.
			var attrs = GetCustomAttributes(type);
			if (attrs != null)
			{
				foreach (var cad in attrs)
				{
					if (cad != null && cad.AttributeType.FullName == "System.Runtime.CompilerServices.ExtensionAttribute")
						return true;
				}
			}
		}
		catch (Exception)
		{
			// ignore and fallthrough to false
		}
		return false;
	}

	/// <summary>
	/// Replaces all usages of MethodInfo.IsDefined(ExtensionAttribute).
	/// </summary>
	
	internal static bool IsExtensionMethod(MethodInfo method)
	{
		// Check CustomAttributeData for System.Runtime.CompilerServices.ExtensionAttribute
		try
		{
			if (method.CustomAttributes != null)
			{
				foreach (var cad in method.CustomAttributes)
				{
					if (cad != null && cad.AttributeType.FullName == "System.Runtime.CompilerServices.ExtensionAttribute")
						return true;
				}
			}
		}
		catch (Exception)
		{
			// ignore and fallback to false
		}
		return false;
	}

	/// <summary>
	/// Replaces all usages of ParameterInfo.IsDefined(ParamArrayAttribute).
	/// </summary>
	
	internal static bool IsParamArray(ParameterInfo parameter)
	{
		try
		{
			// Both outcomes are cached, including false after an exception.
			if (_isParamArrayCache.TryGetValue(parameter, out var cached))
				return cached;
			if (parameter.CustomAttributes != null)
			{
				foreach (var cad in parameter.CustomAttributes)
				{
					try
					{
						if (cad != null && cad.AttributeType.FullName == "System.ParamArrayAttribute")
						{
							_isParamArrayCache.TryAdd(parameter, true);
							return true;
						}
					}
					catch (Exception) { }
				}
			}
		}
		catch (Exception)
		{
			// ignore
		}
		_isParamArrayCache.TryAdd(parameter, false);
		return false;
	}

	/// <summary>
	/// Checks whether the type is a delegate.
	/// </summary>
	
	internal static bool IsDelegate(Type type, string baseTypeName)
	{
		if (type.IsClass)
		{
			if (baseTypeName == "Delegate")
				return true;
			// Only the direct base type is checked.
			GetBaseTypeNames(type, out var baseName, out var baseFullName);
			return baseName == "MulticastDelegate";
		}

		return false;
	}

	/// <summary>
	/// Gets the interface name without the leading underscore.
	/// </summary>
	
	internal static bool TryGetAliasNames(Type type, string typeName,
		string typeFullName, out string interfaceName, out string interfaceFullName)
	{
		// For example, "_Foo" in "NS._Foo" gives "Foo" and "NS.Foo". Without a dot, the full name
		// is "" but true is still returned.
		if (type.IsInterface && typeName.StartsWith('_'))
		{
			interfaceName = typeName.Substring(1);
			var lastDotPos = typeFullName.LastIndexOf('.');
			if (lastDotPos > -1 )
				interfaceFullName = typeFullName.Substring(0, lastDotPos) + "." + interfaceName;
			else
				interfaceFullName = "";
			return true;
		}

		interfaceName = "";
		interfaceFullName = "";
		return false;
	}

	/// <summary>
	/// Splits a type into its name, generic arguments and array dimensions.
	/// </summary>
	
	public static void SplitTypeName(Type type, out string typeName, out string typeGenerics, out string arrayDims)
	{
		// Results are cached per Type. A cancelled split returns before the TryAdd at the end, so
		// it is never cached.
		if (_splitTypeNameCache.TryGetValue(type, out var cached))
		{
			typeName = cached._g353;
			typeGenerics = cached._g354;
			arrayDims = cached._g355;
			return;
		}

		typeGenerics = "";
		arrayDims = "";
		// Array types are never generic types, so arrays of generic types take the string path
		// below. This branch always leaves arrayDims empty and drops a by-ref '&'.
		if (type.IsGenericType)
		{
			var parsedName = "";
			ParseGenericTypeName(type.FullName ?? type.ToString(), out parsedName, out typeGenerics, out var noOfTypeArgs);
			typeName = StripGenericArity(parsedName).TrimEnd('&');
			_splitTypeNameCache.TryAdd(type, new _g352(typeName, typeGenerics, ""));
			return;
		}
		// Nesting '+' becomes '.', and the by-ref '&' is removed, e.g. "Outer+Inner&" becomes
		// "Outer.Inner".
		var typ = type.ToString().Replace('+', '.');
		typ = typ.TrimEnd('&');
		// need to take array dimensions out
		if (typ.EndsWith(']'))
		{
			var arrPos = _g304._g315(typ, typ.Length - 1);
			if (arrPos > -1 )
			{
				var arrayDimsOnly = true;
				var arrStart = arrPos;
				// they can use the [n,n] form of initialization, so need to check for that
				while (_g1530._g1533(typ[arrStart + 1]))
				{

					if (AppCore.CancelRequested)
					{
						typeName = "";
						return;
					}
					var nextArr = _g304._g309(typ, arrStart);

					if (nextArr > -1 )
					{
						if (nextArr + 1 < typ.Length && _g1963._g2018(typ, nextArr + 1) == '[')
							arrStart = typ.IndexOf('[', nextArr + 1);
						else
						{
							arrayDimsOnly = false;
							break;
						}
					}
				}

				// Only dimension groups follow the name here, so everything from the first '[' on
				// becomes arrayDims and the text before it is parsed as the name.
				if (arrayDimsOnly)
				{
					var nameSansDims = arrStart;
					arrayDims = typ.Substring(nameSansDims);
					ParseGenericTypeName(typ.Substring(0, nameSansDims).TrimEnd(), out var parsedName, out typeGenerics, out var noOfTypeArgs);
					typeName = StripGenericArity(parsedName);
				}
				else
				{
					ParseGenericTypeName(typ, out var parsedName, out typeGenerics, out var noOfTypeArgs);
					typeName = StripGenericArity(parsedName);
				}
			}
			else
				typeName = typ;
		}
		else
		{
			typeName = typ;
		}

		_splitTypeNameCache.TryAdd(type, new _g352(typeName, typeGenerics, arrayDims));
	}

	/// <summary>
	/// Turns a CLR generic name into dotted C# text. For example,
	/// "System.Collections.Generic.List`1[T]" gives "System.Collections.Generic.List", "&lt;T&gt;"
	/// and a count of 1. "Dictionary`2+KeyCollection[K,V]" gives "Dictionary&lt;K,
	/// V&gt;.KeyCollection" with empty generics and a count of 0. On any early return, typeName
	/// stays "".
	/// </summary>
	private static void ParseGenericTypeName(string fullTypeName, out string typeName, out string typeGenerics, out int typeArgCount)
	{
		typeName = "";
		typeGenerics = "";
		typeArgCount = 0;
		try
		{
			// class List<T>.Enumerator [C#] = class List`1+Enumerator[T] [.Net]
			// we need type name in different format
			var genPos = fullTypeName.IndexOf('[');
			if (genPos > -1 && fullTypeName.IndexOf('`') > -1 )
			{
				// find closing bracket
				var closingBrack = _g304._g309(fullTypeName, genPos);
				if (closingBrack == -1)
					return;
				var typeArgNames = fullTypeName.Substring(genPos, 1 + closingBrack - genPos);
				// if this is a generic type, truncate what we're searching too.
				var className = fullTypeName.Substring(0, genPos).TrimEnd();
				var typeArgs = _g1963._g1999(_g304.Copyright_LorriVik_g306(typeArgNames, 0, typeArgNames.Length - 1), ',', false);
				var classNameParts = _g1963._g1999(className, '+', false);
				var typeArgIndex = 0;
				var typeNameNoGenerics = "";
				var typeGenericsString = "";
				for (var i = 0; i < classNameParts.Count; i++)
				{
					var typeNamePart = classNameParts[i].Trim();
					if (typeNameNoGenerics.Length > 0)
						typeNameNoGenerics += ".";
					var backtickPos = typeNamePart.IndexOf('`');
					if (backtickPos > -1 )
					{
						int noOfGenerics;
						var noOfGenericsStart = typeNamePart.Substring(backtickPos + 1);
						var charPos = noOfGenericsStart.IndexOf('.');
						if (charPos > -1 )
						{
							// The arity after the backtick may be followed by a dot. A non-numeric
							// arity makes Convert.ToInt32 throw, and the catch below rethrows it.
							noOfGenerics = Convert.ToInt32(noOfGenericsStart.Substring(0, charPos));
						}
						else
						{
							noOfGenerics = Convert.ToInt32(noOfGenericsStart);
						}

						var typeGenericsPart = "<";
						for (var genericCounter = 1; genericCounter <= noOfGenerics; genericCounter++)
						{
							// Type arguments are consumed left to right across all nested parts,
							// so an enclosing type's arguments come before those of the type
							// nested in it.
							typeArgIndex++;
							if (genericCounter > 1)
								typeGenericsPart += ", ";
							var typeArg = typeArgs[typeArgIndex - 1].Trim();
							// NOTE: type args may contain further type args.
							if (typeArg.StartsWith('['))
							{
								// don't include assembly details if present
								// remove square brackets
								typeArg = typeArg.Substring(1, typeArg.Length - 2);
								var assmPos = typeArg.IndexOf(',');
								// If there is an opening array brack, we need to see whether the comma
								// is before or after it, if it is before this is an assembly comma;
								// if not it's just the dimensions.
								if (assmPos > -1 )
								{
									var arrayPos = typeArg.IndexOf('[');
									if (arrayPos == -1)
										typeArg = typeArg.Substring(0, assmPos).TrimEnd();
									else if (assmPos < arrayPos)
										typeArg = typeArg.Substring(0, assmPos).TrimEnd();
									else
									{
										// NOTE: arrays of generic types can have assembly details
										// after the type name, try to check for that.
										if (_g1530._g1535(typeArg.Substring(0, arrayPos)))
											typeArg = typeArg.Substring(0, assmPos).TrimEnd();
									}
								}
							}

							if (AppCore.CancelRequested)
							{
								return;
							}
							// Each argument is parsed recursively, so nested generic arguments
							// also come out as "<...>" text.
							ParseGenericTypeName(typeArg, out var argType, out var argTypeGenerics, out var unused);
							typeGenericsPart = typeGenericsPart + argType + argTypeGenerics;
						}

						typeGenericsPart += ">";
						typeNameNoGenerics += (typeNamePart.Substring(0, backtickPos)).TrimEnd();
						// Only the last nested part's arguments go to typeGenerics and
						// typeArgCount. Arguments of enclosing parts stay inside the name.
						if (i == classNameParts.Count - 1)
						{
							typeGenericsString = typeGenericsPart;
							typeArgCount = noOfGenerics;
						}
						else
							typeNameNoGenerics += typeGenericsPart;
					}
					else
					{
						typeNameNoGenerics += typeNamePart;
					}
				}

				// If the arity suffixes did not use up exactly the bracketed arguments, the name
				// is rejected and typeName stays "".
				if (typeArgIndex != typeArgs.Count)
					return;
				typeName = typeNameNoGenerics;
				typeGenerics = typeGenericsString;
			}
			else
			{
				typeName = fullTypeName.Replace('+', '.');
			}
		}
		catch (System.Exception)
		{
			throw;
		}
	}

	/// <summary>
	/// Removes the generic arity suffix from a type name.
	/// </summary>
	
	public static string StripGenericArity(string typeName)
	{
		// e.g. IEnumerator<T>+Enumerator
		try
		{
			if (typeName == null)
				return "";
			// "List`1" and "List`1[System.Int32]" both give "List". A '+' or '.' after the
			// backtick, as in "List`1+Enumerator", gives "", so callers must handle an empty
			// result. When a '[' follows, only the text between the backtick and the '[' is
			// checked.
			var backTickPos = typeName.IndexOf('`');
			if (backTickPos > -1 )
			{
				// we need to make sure that the parent type to which the grabbed type belongs has no referenced nested types
				var typeStartPos = typeName.IndexOf('[', backTickPos);
				string grabbedName;
				if (typeStartPos > -1 )
				{
					grabbedName = typeName.Substring(backTickPos + 1, typeStartPos - backTickPos - 1);
					if (
						grabbedName.IndexOf('+') > -1 || grabbedName.IndexOf('.') > -1)
						return "";
				}
				else
				{
					var realName = typeName.AsSpan();
					if (realName.Slice(backTickPos).IndexOf('+') > -1 || typeName.AsSpan().Slice(backTickPos).IndexOf('.') > -1)
						return "";
				}

				return typeName.Substring(0, backTickPos).TrimEnd().Replace('+', '.');
			}

			return typeName.Replace('+', '.');
		}
		catch (System.Exception)
		{
			throw;
		}
	}

	/// <summary>
	/// Gets the default value of a parameter as source text.
	/// </summary>
	
	internal static string GetDefaultValueText(ParameterInfo parameter)
	{
		// The text is cached per parameter on first use, so the TargetLanguage branches below are
		// fixed by the state at that first call. Results from the catch are cached too.
		if (_defaultValueCache.TryGetValue(parameter, out var cached))
			return cached;
		string result;
		try
		{
			// RawDefaultValue gives an enum default as its underlying integral value, so enum
			// defaults come out as numbers.
			var val = parameter.RawDefaultValue;
			if (val == null)
			{
				result = Copyright_LorriVik_g1601._g1644;
			}
			else
			{
				string typeName;
				var runtimeType = parameter.ParameterType;
				if (runtimeType.IsGenericType)
					typeName = StripGenericArity(runtimeType.ToString().Replace('+', '.')).TrimEnd('&');
				else
					typeName = runtimeType.ToString().Replace('/', '.').TrimEnd('&');
				var txtVal = Convert.ToString(val, CultureInfo.InvariantCulture);
				// Char defaults are quoted the same way as strings.
				if (typeName == "System.String" || typeName == "System.Char")
				{
					result = "\"" + EscapeStringLiteral(Convert.ToString(val, CultureInfo.InvariantCulture)) + "\"";
				}
				else if (txtVal == "System.Reflection.Missing")
				{
					if (TargetLanguage._g43 || TargetLanguage._g44)
						result = "System.Reflection.Missing.Value";
					else
						result = Copyright_LorriVik_g1601._g1644;
				}
				else if (!TargetLanguage.IsJava && typeName == "System.DateTime")
				{
					if (TargetLanguage._g43 || TargetLanguage._g44)
						result = "System.DateTime.Parse(\"" + Convert.ToString(val) + "\")";
					else
						result = "\"" + Convert.ToString(val) + "\"";
				}
				else if (txtVal == "True")
				{
					result = "true";
				}
				else if (txtVal == "False")
				{
					result = "false";
				}
				else
				{
					result = txtVal;
				}
			}
		}
		catch
		{
			result = Copyright_LorriVik_g1601._g1644;
		}

		_defaultValueCache.TryAdd(parameter, result);
		return result;
	}

	private static string EscapeStringLiteral(string s)
	{
		var sb = new System.Text.StringBuilder(s.Length);
		foreach (var c in s)
		{
			if (c == '"' || c == '\\')
				sb.Append('\\').Append(c);
			else if (char.IsControl(c))
				sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
			else
				sb.Append(c);
		}
		return sb.ToString();
	}

	private sealed class PropertyAccessorInfo
	{
		public MethodInfo Getter { get; }
		public MethodInfo Setter { get; }
		public bool IsGetterVisible { get; }
		public bool IsSetterVisible { get; }
		public bool IsStatic { get; }
		public bool IsProtected { get; }
		public bool IsAbstract { get; }

		public PropertyAccessorInfo(MethodInfo getter, MethodInfo setter, bool isGetterVisible, bool isSetterVisible, bool isStatic, bool isProtected, bool isAbstract)
		{
			Getter = getter;
			Setter = setter;
			IsGetterVisible = isGetterVisible;
			IsSetterVisible = isSetterVisible;
			IsStatic = isStatic;
			IsProtected = isProtected;
			IsAbstract = isAbstract;
		}
	}

	private static readonly ConcurrentDictionary<PropertyInfo, PropertyAccessorInfo> _propertyAccessorCache = new ConcurrentDictionary<PropertyInfo, PropertyAccessorInfo>();

	/// <summary>
	/// Replaces all usages of PropertyInfo.GetAccessors.
	/// </summary>
	
	public static void GetPropertyAccessors(
		PropertyInfo property,
		out bool isGetterVisible,
		out bool isSetterVisible,
		out bool isStatic,
		out bool isProtected,
		out bool isAbstract)
	{
		// This reads the same cache that the overload below fills.
		if (_propertyAccessorCache.TryGetValue(property, out var cached))
		{
			isGetterVisible = cached.IsGetterVisible;
			isSetterVisible = cached.IsSetterVisible;
			isStatic = cached.IsStatic;
			isProtected = cached.IsProtected;
			isAbstract = cached.IsAbstract;
			return;
		}

		GetPropertyAccessors(
			property,
			out var getter,
			out var setter,
			out isGetterVisible,
			out isSetterVisible,
			out isStatic,
			out isProtected,
			out isAbstract);
	}

	public static void GetPropertyAccessors(
		PropertyInfo property,
		out MethodInfo getter,
		out MethodInfo setter,
		out bool isGetterVisible,
		out bool isSetterVisible,
		out bool isStatic,
		out bool isProtected,
		out bool isAbstract)
	{
		if (_propertyAccessorCache.TryGetValue(property, out var cached))
		{
			getter = cached.Getter;
			setter = cached.Setter;
			isGetterVisible = cached.IsGetterVisible;
			isSetterVisible = cached.IsSetterVisible;
			isStatic = cached.IsStatic;
			isProtected = cached.IsProtected;
			isAbstract = cached.IsAbstract;
			return;
		}

		getter = property.GetMethod;
		setter = property.SetMethod;
		// Public, protected and protected internal accessors count as visible. Private, internal
		// and private protected do not.
		isGetterVisible = getter != null && (getter.IsPublic || getter.IsFamily || getter.IsFamilyOrAssembly);
		isSetterVisible = setter != null && (setter.IsPublic || setter.IsFamily || setter.IsFamilyOrAssembly);
		// Properties with no visible accessor return before the TryAdd, so they are never cached
		// and are recomputed on each call.
		if (!isGetterVisible && !isSetterVisible)
		{
			isStatic = false;
			isProtected = false;
			isAbstract = false;
			return;
		}

		// Static, protected and abstract come from the getter when there is one, else from the
		// setter. isProtected is true only for plain protected, not protected internal.
		if (getter != null)
		{
			isStatic = getter.IsStatic;
			isProtected = getter.IsFamily;
			isAbstract = getter.IsAbstract;
		}
		else if (setter != null)
		{
			isStatic = setter.IsStatic;
			isProtected = setter.IsFamily;
			isAbstract = setter.IsAbstract;
		}
		else
		{
			isStatic = false;
			isProtected = false;
			isAbstract = false;
		}

		_propertyAccessorCache.TryAdd(property, new PropertyAccessorInfo(getter, setter, isGetterVisible, isSetterVisible, isStatic, isProtected, isAbstract));
	}

	#endregion

	#region Namespace Properties

	private sealed class TypeNameInfo
	{
		public string Name { get; }
		public string FullName { get; }

		public TypeNameInfo(string name, string fullName)
		{
			Name = name;
			FullName = fullName;
		}
	}

	private static readonly ConcurrentDictionary<Type, TypeNameInfo> _typeNameCache =
		new ConcurrentDictionary<Type, TypeNameInfo>();

	internal static void GetTypeNames(
		Type type,
		out string typeName,
		out string typeFullName)
	{
		// FullName is null for generic parameters and some open generic types, so the name falls
		// back to namespace plus short name.
		var record = _typeNameCache.GetOrAdd(type, t =>
		{
			string shortName;
			if (t.IsGenericType)
				shortName = StripGenericArity(t.Name);
			else
				shortName = t.Name;

			string fullName;
			if (t.FullName == null)
			{
				var ns = t.Namespace;
				if (ns != null && ns.Length > 0)
					fullName = ns + "." + shortName;
				else
					fullName = shortName;
			}
			else if (t.IsGenericType)
				fullName = StripGenericArity(t.FullName.Replace('+', '.'));
			else
				fullName = t.FullName.Replace('+', '.');

			fullName = fullName.Replace('/', '.');

			return new TypeNameInfo(shortName, fullName);
		});

		typeName = record.Name;
		typeFullName = record.FullName;
	}

	#endregion

	#region Generated Helper Methods

	private static void GetBaseTypeNames(
		Type type,
		out string baseName,
		out string baseFullName)
	{
		var baseType = type.BaseType;
		if (baseType != null)
		{
			GetTypeNames(
				baseType,
				out baseName,
				out baseFullName);
		}
		else
		{
			baseName = "";
			baseFullName = "";
		}
	}

	/// <summary>
	/// Checks whether the type implements the generic IEnumerable.
	/// </summary>
	
	internal static bool IsGenericEnumerable(Type type)
	{
		// only the generic IEnumerable is checked
		var types = GetInterfaces(type);
		foreach (var t in types)
		{
			// Matched by Name only, so an IEnumerable`1 from any namespace counts.
			if (t.IsGenericType && t.Name == "IEnumerable`1")
				return true;
		}

		return false;
	}

	/// <summary>
	/// Checks whether the type implements the generic IQueryable.
	/// </summary>
	
	internal static bool IsGenericQueryable(Type type)
	{
		// for this conversion, we are checking for System.Linq.IQueryable
		var types = GetInterfaces(type);
		foreach (var t in types)
		{
			if (t.IsGenericType && t.Name == "IQueryable`1")
				return true;
		}

		return false;
	}

	/// <summary>
	/// Replaces all usages of Type.GetInterfaces.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, Type[]> _interfacesCache = new ConcurrentDictionary<Type, Type[]>();

	internal static Type[] GetInterfaces(Type type)
	{
		// Concurrent callers may both compute, and the first add wins. The returned array is
		// shared, so callers must not modify it.
		if (_interfacesCache.TryGetValue(type, out var cached))
			return cached;
		var types = type.GetInterfaces();
		_interfacesCache.TryAdd(type, types);
		return types;
	}

	/// <summary>
	/// Replaces all usages of Type.GetGenericArguments.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, Type[]> _genericArgumentsCache = new ConcurrentDictionary<Type, Type[]>();

	internal static Type[] GetGenericArguments(Type type)
	{
		if (_genericArgumentsCache.TryGetValue(type, out var cached))
			return cached;
		var args = type.GetGenericArguments();
		_genericArgumentsCache.TryAdd(type, args);
		return args;
	}

	/// <summary>
	/// Replaces all usages of Type.CustomAttributes.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, IEnumerable<CustomAttributeData>> _customAttributesCache = new ConcurrentDictionary<Type, IEnumerable<CustomAttributeData>>();

	internal static IEnumerable<CustomAttributeData> GetCustomAttributes(Type type)
	{
		if (_customAttributesCache.TryGetValue(type, out var cached))
			return cached;
		var attrs = type.CustomAttributes;
		_customAttributesCache.TryAdd(type, attrs);
		return attrs;
	}

	private sealed class ByRefInfo
	{
		public bool IsReadOnlyByRef { get; }
		public bool IsWriteOnlyByRef { get; }

		public ByRefInfo(bool isReadOnlyByRef, bool isWriteOnlyByRef)
		{
			IsReadOnlyByRef = isReadOnlyByRef;
			IsWriteOnlyByRef = isWriteOnlyByRef;
		}
	}

	private static readonly ConcurrentDictionary<ParameterInfo, ByRefInfo> _byRefCache = new ConcurrentDictionary<ParameterInfo, ByRefInfo>();

	/// <summary>
	/// Replaces all usages of ParameterInfo.IsOut and ParameterType.IsByRef.
	/// </summary>
	
	internal static void GetByRefKind(
		ParameterInfo parameter,
		out bool isReadOnlyByRef,
		out bool isWriteOnlyByRef)
	{
		var isByRef = _byRefCache.GetOrAdd(parameter, p =>
		{
			bool readOnlyByRef;
			bool writeOnlyByRef;
			// Only a pure out parameter is write-only. Ref and in parameters, and [In, Out] by-ref
			// ones, report readOnlyByRef true. A parameter that is not by-ref reports both false.
			if (p.IsOut && !p.IsIn)
			{
				// Parameter declared as 'out'
				writeOnlyByRef = true;
				readOnlyByRef = false;
			}
			else
			{
				// Parameter declared as 'ref'
				writeOnlyByRef = false;
				readOnlyByRef = p.ParameterType.IsByRef;
			}

			return new ByRefInfo(readOnlyByRef, writeOnlyByRef);
		});

		isReadOnlyByRef = isByRef.IsReadOnlyByRef;
		isWriteOnlyByRef = isByRef.IsWriteOnlyByRef;
	}

	/// <summary>
	/// Finds the type parameter indexes used by a parameter's type.
	/// </summary>
	
	internal static bool GetParameterTypeParameters(ParameterInfo parameter, string typeName,
		string typeGenerics, string arrayDims, Type[] methodTypeArgs, Type[] typeTypeArgs, out int methodTypeParamIndex,
		out int methodGenericArgIndex, out int typeTypeParamIndex, out int typeGenericArgIndex)
	{
		methodTypeParamIndex = -1; // will hold the type parameter index for the method
		methodGenericArgIndex = -1; // will hold the type parameter position for Method parameters
		typeTypeParamIndex = -1; // will hold the type parameter index for the type
		typeGenericArgIndex = -1; // will hold the type parameter position for the type
		// Unlike GetTypeParameters, the type's parameters (j == 0) are searched before the
		// method's, and the first match of either wins.
		for (var j = 0; j < 2; j++)
		{
			var typeParams = j == 0 ? typeTypeArgs : methodTypeArgs;
			if (typeParams != null)
			{
				for (var i = 0; i < typeParams.Length; i++)
				{
					var parameterType = parameter.ParameterType;
					// Search the Type parameters for a match with the parameter name.
					if (parameterType.IsGenericParameter && typeGenerics.Length == 0 && typeName == typeParams[i].Name)
					{
						if (j == 0) // A class.
							typeTypeParamIndex = i;
						else
							// A (method) function type.
							methodTypeParamIndex = i;
						return true;
					}
					// See if the parameter was declared with a type.
					if (parameterType.ContainsGenericParameters)
					{
						// See if this Type generic parameter was used for the method parameter's type.
						if (typeGenerics.Length > 0)
						{
							var paramNameTypes = _g1512._g1527(typeGenerics);
							// Trailing commas and brackets are removed before comparing with the
							// type parameter name.
							paramNameTypes = paramNameTypes.TrimEnd(',', '[', ']');
							if (paramNameTypes == typeParams[i].Name)
							{
								if (j == 0) // Type
									typeGenericArgIndex = i;
								else // method
									methodGenericArgIndex = i;
								return true;
							}
						}
						// Only need to check position since there's no type information.
						else if (arrayDims.Length > 0)
						{
							if (typeName == typeParams[i].Name)
							{
								if (j == 0) // A class.
									typeTypeParamIndex = i;
								else
									// A (method) function type.
									methodTypeParamIndex = i;
								return true;
							}
						}
						else
						{
							// A ref or out T has a by-ref parameter type that is not itself a
							// generic parameter but contains one, so it is matched here by name.
							GetByRefKind(parameter, out var readOnlyByRef, out var writeOnlyByRef);
							if (readOnlyByRef || writeOnlyByRef)
							{
								if (typeName == typeParams[i].Name)
								{
									if (j == 0) // A class.
										typeTypeParamIndex = i;
									else if (j == 1)
										// A (method) function type.
										methodTypeParamIndex = i;
									return true;
								}
							}

						}
					}

				}
			}
		}

		return false;
	}

	/// <summary>
	/// Replaces all usages of Type.CustomAttributes to get DefaultMemberAttribute.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, HashSet<string>> _defaultMembersCache = new ConcurrentDictionary<Type, HashSet<string>>();

	internal static HashSet<string> GetDefaultMemberNames(Type type)
	{
		// When TypeLookup.IsNotConverted is set, the cache is neither read nor written.
		if (!TypeLookup.IsNotConverted && _defaultMembersCache.TryGetValue(type, out var cached))
			return cached;
		var defaultPropNames = new HashSet<string>();
		// Check if this type or any base type has a DefaultMemberAttribute
		try
		{
			var attrs = GetCustomAttributes(type);
			if (attrs != null && type.GetDefaultMembers().Length != 0)
			{
				// If this type itself has the attribute, use it
				foreach (var ca in attrs)
				{
					try
					{
						if (ca != null && ca.AttributeType.FullName == "System.Reflection.DefaultMemberAttribute")
						{
							foreach (var ctorArg in ca.ConstructorArguments)
							{
								var propName = ctorArg.Value.ToString();
								if (!defaultPropNames.Contains(propName))
									defaultPropNames.Add(propName);
							}
							// Only the first DefaultMemberAttribute on this type is read.
							break; // Found on this type
						}
					}
					catch { }
				}
			}
			// Also check base types
			if (type.BaseType != null && type.BaseType.FullName != "System.Object")
			{
				try
				{
					if (type.BaseType != null)
					{
						// Base types are resolved recursively up to System.Object and merged. Each
						// base's set is cached by its own call.
						var baseDefaults = GetDefaultMemberNames(type.BaseType);
						if (baseDefaults.Count > 0)
						{
							foreach (var item in baseDefaults)
							{
								defaultPropNames.Add(item);
							}
						}
					}
				}
				catch (Exception) { }
			}
		}
		catch (Exception) { }

		if (!TypeLookup.IsNotConverted)
			_defaultMembersCache.TryAdd(type, defaultPropNames);
		// The set itself is returned, and cached, so adding to it changes later results. Swallowed
		// exceptions can leave it partial.
		return defaultPropNames;
	}

	/// <summary>
	/// Converts reflected parameters into parameter descriptions.
	/// </summary>
	
	internal static List<ConvertedParameter> ConvertParameters(
		ParameterInfo[] parameters,
		Type[] methodTypeArgs,
		Type[] typeTypeArgs,
		out int requiredParamCount,
		out bool hasParamArray)
	{
		requiredParamCount = 0;
		hasParamArray = false;
		// Returns null, not an empty list, when there are no parameters.
		if (parameters == null || parameters.Length == 0)
			return null;
		var newParams = new List<ConvertedParameter>();
		foreach (var p in parameters)
		{
			var runtimeType = p.ParameterType;
			// One function pointer parameter makes the whole result null, dropping parameters
			// already converted.
			if (runtimeType.IsFunctionPointer)
				return null;
			string asStr = "", asStrAssembly, asStrGenerics;
			// The third output of SplitTypeName is the array dimensions.
			SplitTypeName(runtimeType, out asStr, out asStrGenerics, out asStrAssembly);
			GetParameterTypeParameters(p, asStr, asStrGenerics, asStrAssembly, methodTypeArgs, typeTypeArgs,
				out var typeTypeParameterIndex, out var methodParametersTypeParameterIndex,
				out var typeMethodParametersTypeParameterIndex,
				out var methodMethodParametersTypeParameterIndex);

			var typeParamIndexesParameters = new DeclaredType(typeTypeParameterIndex, methodParametersTypeParameterIndex,
				typeMethodParametersTypeParameterIndex,
				methodMethodParametersTypeParameterIndex);
			GetByRefKind(p, out var isReadOnlyByRef, out var isWriteOnlyByRef);

			string defaultVal;
			if (p.IsOptional)
				defaultVal = GetDefaultValueText(p);
			else
			{
				defaultVal = "";
				requiredParamCount++;
			}

			bool isParamArray;
			if (IsParamArray(p))
			{
				isParamArray = true;
				hasParamArray = true;
				// A params array is not optional, so it was counted above and is taken back out
				// here. For example, (int a, int b = 1, params object[] c) gives 1.
				requiredParamCount--;
			}
			else
				isParamArray = false;

			// A parameter whose description fails to build is left out, so the list can be shorter
			// than parameters.
			try
			{
				var item = new ConvertedParameter(p.Name, TypeConversion.GetPrimitiveTypeEquivalent(asStr), asStrAssembly, asStrGenerics, defaultVal,
					isReadOnlyByRef, isWriteOnlyByRef, typeParamIndexesParameters, isParamArray);
				newParams.Add(item);
			}
			catch (Exception) { }
		}

		return newParams;
	}

	#endregion

	#region Generated Properties

	public static BindingFlags AllMembersBindingFlags
	{
		get
		{
			return BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
				   BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		}
	}

	public static BindingFlags InstanceMembersBindingFlags
	{
		get { return BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy; }
	}

	/// <summary>
	/// Without FlattenHierarchy, inherited static members are not returned.
	/// </summary>
	public static BindingFlags StaticMembersBindingFlags
	{
		get { return BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic; }
	}

	#endregion
}
