/*
 * Converts C# type names in code text to their C++ equivalents and answers type questions during
 * conversion, such as whether a type counts as a reference or enum type, whether it is excluded
 * from format specifiers, and which type declares a method or member. The hierarchy searches first
 * pick a definition for the type from a dictionary keyed by _g2170's result for the type name.
 * They then check that definition's own signatures and finally walk its parent entries, asking the
 * project registry and then the library lookups. Method signatures are dot-joined strings from
 * BuildArgumentSignature, so stored keys and lookups must share that format. MemberRegistry is
 * consulted only while TypeLookup.IsNotConverted is false.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Stateless apart from the shared read-only TypeEquivalents table, which maps each built-in type's
/// keyword, short name and System-qualified name to one C++ spelling.
/// </summary>
internal static class TypeConversion
{
	// C# built-in type names and their C++ equivalents:
	private static readonly Dictionary<string, string> TypeEquivalents = new Dictionary<string, string>()
	{
		{"byte","TangibleCoreTempUnsignedChar"},
		{"Byte","TangibleCoreTempUnsignedChar"},
		{"System.Byte","TangibleCoreTempUnsignedChar"},
		{"short","short"},
		{"Int16","short"},
		{"System.Int16","short"},
		{"int","int"},
		{"Int32","int"},
		{"System.Int32","int"},
		{"long","TangibleCoreTempLong"},
		{"Int64","TangibleCoreTempLong"},
		{"System.Int64","TangibleCoreTempLong"},
		{"double","double"},
		{"Double","double"},
		{"System.Double","double"},
		{"float","float"},
		{"Single","float"},
		{"System.Single","float"},
		{"char","wchar_t"},
		{"Char","wchar_t"},
		{"System.Char","wchar_t"},
		{"decimal","Decimal"},
		{"Decimal","Decimal"},
		{"System.Decimal","Decimal"},
		{"string","std::wstring"},
		{"String","std::wstring"},
		{"System.String","std::wstring"},
		{"bool","bool"},
		{"Boolean","bool"},
		{"System.Boolean","bool"},
		{"sbyte","TangibleCoreTempSignedChar"},
		{"SByte","TangibleCoreTempSignedChar"},
		{"System.SByte","TangibleCoreTempSignedChar"},
		{"ushort","TangibleCoreTempUnsignedShort"},
		{"UInt16","TangibleCoreTempUnsignedShort"},
		{"System.UInt16","TangibleCoreTempUnsignedShort"},
		{"uint","TangibleCoreTempUnsignedInt"},
		{"UInt32","TangibleCoreTempUnsignedInt"},
		{"System.UInt32","TangibleCoreTempUnsignedInt"},
		{"ulong","TangibleCoreTempUnsignedLong"},
		{"UInt64","TangibleCoreTempUnsignedLong"},
		{"System.UInt64","TangibleCoreTempUnsignedLong"},
		{"nint","System.IntPtr"},
		{"nuint","System.UIntPtr"}
	};

	/// <summary>
	/// Rewrites every mapped C# type name in code and returns the new text; entries whose key
	/// equals its value, such as "int" to "int", are skipped.
	/// </summary>
	public static string ReplaceTypeNames(string code)
	{
		foreach (KeyValuePair<string, string> KeyValuePair in TypeEquivalents)
		{
			// Qualified keys such as "System.Int32" become "int" in both their dotted form and
			// their "System::Int32" form.
			if (KeyValuePair.Key.IndexOf('.') > -1) // if namespace qualified name
			{
				int index = -1;
				// Each search starts one past the previous hit, and the loop ends when the call
				// returns a negative value; hits rejected by _g2474 stay in place and the search
				// moves past them.
				while ((index = _g1963._g2005(code, KeyValuePair.Key, index + 1, true)) > -1)
				{
					if (!_g2357._g2474(code, index, KeyValuePair.Key, false))
					{
						// make sure namespace qualified type is not inside a string:
						code = _g815._g820(code, index, KeyValuePair.Key.Length, KeyValuePair.Value);
					}
				}

				// and handle those that use '::' rather than '.':
				index = -1;
				// "System.Int32" gives "System::Int32", so text that already uses C++ scope syntax
				// is rewritten too.
				string nestedTypeNameWithDoubleColon = KeyValuePair.Key.Replace(".", "::");
				while ((index = _g1963._g2005(code, nestedTypeNameWithDoubleColon, index + 1, true)) > -1)
				{
					if (!_g2357._g2474(code, index, nestedTypeNameWithDoubleColon, false))
					{
						// make sure namespace qualified type is not inside a string:
						code = _g815._g820(code, index, nestedTypeNameWithDoubleColon.Length, KeyValuePair.Value);
					}
				}
			}
			else if (KeyValuePair.Key != KeyValuePair.Value) // if not the same, and not a namespace qualified type
			{
				if (Copyright_LorriVik_g1601._g1622(KeyValuePair.Key))
				{
					code = _g1963._g1998(code, KeyValuePair.Key, KeyValuePair.Value, true, true);
				}
				else // type name
				{
					int index = -1;
					while ((index = _g1963._g2005(code, KeyValuePair.Key, index + 1, true)) > -1)
					{
						if (!_g2357._g2474(code, index, KeyValuePair.Key, false))
						{
							// make sure not inside a string
							code = _g815._g820(code, index, KeyValuePair.Key.Length, KeyValuePair.Value);
						}
					}
				}
			}
		}

		return code;
	}

	/// <summary>
	/// Reverse lookup by linear scan that returns the first key met in enumeration whose value
	/// equals cPlusTypeName. Several keys share each value, so "int" may come back as "int",
	/// "Int32" or "System.Int32" depending on order; a name with no match, such as "void", gives
	/// "".
	/// </summary>
	public static string GetCSharpTypeName(string cPlusTypeName)
	{
		foreach (string key in TypeEquivalents.Keys)
		{
			if (cPlusTypeName == TypeEquivalents[key])
			{
				return key;
			}
		}

		return "";
	}

	/// <summary>
	/// "System::String" is normalized to "System.String" first, so both spellings are classified
	/// alike; names rejected by _g1530._g1535 are false at once.
	/// </summary>
	public static bool IsReferenceOrEnumType(string typeName)
	{
		typeName = typeName.Replace("::", ".");
		if (!_g1530._g1535(typeName))
		{
			return false;
		}

		// String and Object kinds are true, None goes through the checks below, and every other
		// primitive kind falls through to false.
		switch (_g2357._g2420(typeName))
		{
			case PrimitiveKind.None:
				// The project registry is asked before the library; a project type is true only
				// when its kind is EnumType or InterfaceType.
				if (_g2357.ElvaLin_g2466(typeName))
				{
					return false;
				}
				else if (!TypeLookup.IsNotConverted && MemberRegistry.Instance.TryFindType(typeName, out TypeSymbol projectType))
				{
					return projectType.Kind == TypeKind.EnumType || projectType.Kind == TypeKind.InterfaceType;
				}
				else if (_g2569._g2570.Copyright_LorriVik_g2571(typeName))
				{
					return true;
				}
				else
				{
					return false;
				}
			case PrimitiveKind.String:
			case PrimitiveKind.Object:
				return true;
		}

		return false;
	}

	/// <summary>
	/// True means the type is excluded. NativeTypeNames is checked on the raw name before "::" is
	/// normalized, while the later checks see the dotted form.
	/// </summary>
	public static bool IsExcludedFromFormatSpecifiers(string typeName)
	{
		if (NativeTypeNames.Exists(typeName))
		{
			return true;
		}

		typeName = typeName.Replace("::", ".");
		// After normalization "std::vector<int>" becomes "std.vector<int>", which matches the
		// "std." prefix.
		if (_g815._g822(typeName, "std.")) // cannot be one of these standard namespace items
		{
			return true;
		}
		else if (typeName == _g954._g1030 || _g815._g824(typeName, "." + _g954._g1030))
		{
			return true;
		}

		// Names ending in '>' or ']' skip primitive classification. For other names, String and
		// Object are not excluded, any other primitive kind is excluded, and None continues below.
		if (!typeName.EndsWith('>') && !typeName.EndsWith(']'))
		{
			switch (_g2357._g2420(typeName))
			{
				case PrimitiveKind.None:
					break;
				case PrimitiveKind.String:
				case PrimitiveKind.Object:
					return false;
				default:
					return true;
			}
		}

		// Order matters, because the scope-stack and _g2466 checks run before the Label exception
		// and the library and project lookups.
		if (ScopeStack.Instance._g1895(typeName) || ScopeStack.Instance._g1893(typeName))
		{
			return true;
		}
		else if (_g2357.ElvaLin_g2466(typeName))
		{
			return true;
		}
		else if (_g815._g824(typeName, "Forms.Label") || typeName == "Label")
		{
			// Answered before the library check, so a Label type that the library knows is still
			// not excluded.
			return false;
		}
		else if (_g2569._g2570.IsEnumType(typeName) || (_g2569._g2570.IsKnownType(typeName) && MemberRegistry.Instance.FindType(typeName) == null)) // a library struct, unless a project type has the name
		{
			// A known library type counts only when no project type has the same name, which keeps
			// project types on the project path.
			return true;
		}
		else if (!TypeLookup.IsNotConverted && (MemberRegistry.Instance._g124(typeName) || MemberRegistry.Instance._g127(typeName)))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Project delegates are tried before library types of the same arity, so a project type wins a
	/// name clash.
	/// </summary>
	public static bool TryFindType(string typeName, int typeParameterCount)
	{
		if (!TypeLookup.IsNotConverted && MemberRegistry.Instance.IsDelegate(typeName, typeParameterCount))
		{
			return true;
		}
		else if (_g2569._g2570.Copyright_LorriVik_g201(typeName, typeParameterCount))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// When the project lookup fails or is skipped, foundTypeName comes from the library call,
	/// which always runs in that case.
	/// </summary>
	public static bool TryFindType(string typeName, int typeParameterCount, out string foundTypeName)
	{
		if (!TypeLookup.IsNotConverted && MemberRegistry.Instance.IsDelegate(typeName, typeParameterCount, out foundTypeName))
		{
			return true;
		}
		else if (_g2569._g2570.Copyright_LorriVik_g201(typeName, typeParameterCount, out foundTypeName))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// isProjectType is true only when the project delegate lookup matched; it is set to false
	/// before the library call.
	/// </summary>
	public static bool TryFindType(string typeName, int typeParameterCount, out string foundTypeName, out bool isProjectType)
	{
		if (!TypeLookup.IsNotConverted && MemberRegistry.Instance.IsDelegate(typeName, typeParameterCount, out foundTypeName))
		{
			isProjectType = true;
			return true;
		}

		isProjectType = false;

		if (_g2569._g2570.Copyright_LorriVik_g201(typeName, typeParameterCount, out foundTypeName))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Resolution order is the table, then a non-empty custom conversion, and then the name itself,
	/// so the result is empty only for empty input. For example, "Int64" gives
	/// "TangibleCoreTempLong".
	/// </summary>
	public static string GetPrimitiveTypeEquivalent(string typeName)
	{
		string primitiveTypeEquivalent = "";
		if (TypeEquivalents.TryGetValue(typeName, out string matchedValue))
		{
			primitiveTypeEquivalent = matchedValue;
		}
		else if (typeName == "bool" || typeName == "double" || typeName == "float")
		{
			primitiveTypeEquivalent = typeName;
		}
		else
		{
			string customConversion = Copyright_LorriVik_g1426._g1445(typeName);
			if (customConversion.Length > 0) // if any custom conversions
			{
				primitiveTypeEquivalent = customConversion;
			}
		}

		if (primitiveTypeEquivalent.Length == 0)
		{
			// An unqualified name for which HasOwnMethod holds gets its namespace prefixed with
			// "::". For example, "Foo" with namespace "A::B" gives "A::B::Foo", and when no
			// namespace is found the name comes back unchanged.
			if (!TypeLookup.IsNotConverted && typeName.IndexOf('.') == -1 && MemberRegistry.Instance.HasOwnMethod(typeName)) // if enum type wasn't namespace qualified
			{
				string completeNamespace = _g954._g465(typeName, true, out bool namespaceFound);
				if (namespaceFound && completeNamespace.Length > 0)
				{
					typeName = completeNamespace + "::" + typeName;
					primitiveTypeEquivalent = typeName;
				}
				else
				{
					primitiveTypeEquivalent = typeName;
				}
			}
			else
			{
				primitiveTypeEquivalent = typeName;
			}
		}

		return primitiveTypeEquivalent;
	}

	/// <summary>
	/// Returns the first definition in the bucket whose arity and stored name both equal the
	/// request exactly, or null when the bucket key is absent or nothing matches.
	/// </summary>
	public static _g2754 FindExactMethodDefinition(string typeName, int typeParameterCount, IReadOnlyDictionary<string, List<_g2754>> methodDefinitions)
	{
		string assemblyLevelName = Copyright_LorriVik_g2121._g2170(typeName);

		if (methodDefinitions.ContainsKey(assemblyLevelName))
		{
			foreach (_g2754 methodDefinition in methodDefinitions[assemblyLevelName])
			{
				if (methodDefinition._g285 == typeParameterCount && methodDefinition.Copyright_LorriVik_g286 == typeName)
				{
					return methodDefinition;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Uses the same bucket as FindExactMethodDefinition but leaves the choice within it to
	/// ElvaLin_g2456, returning null only when the bucket key is absent.
	/// </summary>
	public static _g2754 FindMethodDefinition(string typeName, int typeParameterCount, IReadOnlyDictionary<string, List<_g2754>> methodDefinitions)
	{
		string assemblyLevelName = Copyright_LorriVik_g2121._g2170(typeName);
		if (methodDefinitions.ContainsKey(assemblyLevelName))
		{
			return _g2357.ElvaLin_g2456<_g2754>(typeName, typeParameterCount, methodDefinitions[assemblyLevelName]);
		}

		return null;
	}

	/// <summary>
	/// Checks the type's own signatures, first exactly and then with generic parameters
	/// substituted, and only then walks its parents. On failure both out strings are "".
	/// </summary>
	public static bool TryFindMethodInHierarchy(bool searchProjectTypes, string typeName, string typeArguments, int typeParameterCount, string methodName, int argumentCount, IReadOnlyList<string> argumentTypes, string returnTypeName, out string declaringTypeName, out string declaringTypeArguments, bool isNestedCall, IReadOnlyDictionary<string, List<_g2754>> methodDefinitions)
	{
		_g2754 targetDefinition = FindMethodDefinition(typeName, typeParameterCount, methodDefinitions);
		if (targetDefinition == null)
		{
			declaringTypeName = "";
			declaringTypeArguments = "";
			return false;
		}

		string argumentSignature = BuildArgumentSignature(methodName, argumentCount, argumentTypes, returnTypeName);

		string matchedSignature = "";
		if (targetDefinition.Copyright_LorriVik_g156.ContainsKey(argumentSignature))
		{
			matchedSignature = argumentSignature;
		}
		else
		{
			// compare against the signatures with the generic type parameters replaced by the type arguments:
			List<string> targetTypeList = null;
			// Each comma-separated type argument is converted to a framework type name, with "`"
			// appended when _g2163 reports a parameter direction.
			if (!string.IsNullOrWhiteSpace(typeArguments))
			{
				targetTypeList = new List<string>();
				List<string> typeArgumentItems = _g1963._g1999(typeArguments, ',', false);
				foreach (string typeArgumentItem in typeArgumentItems)
				{
					string argumentType, typeAfterConversions, parameterDirection;
					Copyright_LorriVik_g2121._g2163(typeArgumentItem.Trim(), out argumentType, out parameterDirection, out typeAfterConversions);
					targetTypeList.Add(StatementSupport.ToFrameworkTypeName(argumentType) + (parameterDirection.Length > 0 ? "`" : ""));
				}
			}

			if (targetTypeList != null && targetTypeList.Count > 0)
			{
				foreach (string candidateSignature in targetDefinition.Copyright_LorriVik_g156.Keys)
				{
					// Only candidates whose stored argument count and name equal the requested
					// ones are rewritten and compared.
					if (targetDefinition.Copyright_LorriVik_g156[candidateSignature].Copyright_LorriVik_g366 == argumentCount && targetDefinition.Copyright_LorriVik_g156[candidateSignature]._g2753 == methodName)
					{
						string ParameterSignatureToCompareTo = candidateSignature;

						// Placeholder "T0", "T1" and so on is replaced by the argument at that
						// position, except arguments that are literally "T". If
						// ToFrameworkTypeName gives "Int32", then "Add.1.T0.Void" becomes
						// "Add.1.Int32.Void" and matches BuildArgumentSignature("Add", 1,
						// ["Int32"], "Void").
						for (int index = 0; index < targetTypeList.Count; index++)
						{
							if (targetTypeList[index] != "T")
							{
								ParameterSignatureToCompareTo = _g1963.ElvaLin_g1996(ParameterSignatureToCompareTo, "T" + index.ToString(), targetTypeList[index], true, true);
							}
						}

						if (argumentSignature == ParameterSignatureToCompareTo)
						{
							matchedSignature = candidateSignature;
							break;
						}
					}
				}
			}
		}

		// A match on the type itself reports its own stored name and no type arguments.
		if (matchedSignature.Length > 0 && targetDefinition.Copyright_LorriVik_g156.ContainsKey(matchedSignature))
		{
			declaringTypeName = targetDefinition.Copyright_LorriVik_g286;
			declaringTypeArguments = "";
			return true;
		}

		// Parents are tried in list order and the first one that resolves wins; a cancel request
		// stops the walk and the method returns false.
		foreach (_g2749 expectedParent in targetDefinition._g809)
		{
			if (AppCore.CancelRequested)
			{
				break;
			}

			// A top-level call checks every parent, while a nested call skips only a parent with
			// the same name and arity as typeName.
			if (!isNestedCall || !(typeName == expectedParent._g2750 && typeParameterCount == expectedParent._g285)) // don't allow recursive calls
			{
				string derivedArgumentList;
				// When the caller has type arguments, the text between the parent's first '<' and
				// the position _g304._g327 returns is swapped for them, or a list starting with
				// 'T' is replaced whole. A parent with no argument list inherits the caller's
				// typeArguments.
				if (expectedParent.Copyright_LorriVik_g2751.Length > 0)
				{
					derivedArgumentList = expectedParent.Copyright_LorriVik_g2751;

					// check case of derived parent class using a generic type parameter as the type argument list
					if (typeArguments.Length > 0)
					{
						int typeArgumentListStart = derivedArgumentList.IndexOf('<');
						if (typeArgumentListStart > -1)
						{
							int typeArgumentListClosure = _g304._g327(derivedArgumentList, typeArgumentListStart);
							if (typeArgumentListClosure > -1)
							{
								derivedArgumentList = _g815._g820(derivedArgumentList, typeArgumentListStart + 1, typeArgumentListClosure - typeArgumentListStart - 1, typeArguments);
							}
						}
						else if (derivedArgumentList.StartsWith('T'))
						{
							derivedArgumentList = typeArguments;
						}
					}
				}
				else
				{
					derivedArgumentList = typeArguments;
				}

				// The project registry is asked only when searchProjectTypes is set, and library
				// lookups follow. Nested lookups pass true so they apply the self-skip above.
				if (searchProjectTypes && MemberRegistry.Instance.TryResolveInterfaceMember(expectedParent._g2750, derivedArgumentList, expectedParent._g285, methodName, argumentCount, argumentTypes, returnTypeName, out declaringTypeName, out declaringTypeArguments, true))
				{
					// The callee's type arguments are overwritten with the parent's own list after
					// the same substitution, but a list starting with 'T' is replaced only when
					// the parent's arity equals typeParameterCount.
					declaringTypeArguments = expectedParent.Copyright_LorriVik_g2751;

					// check case of derived parent class using a generic type parameter as the type argument list
					if (typeArguments.Length > 0 && declaringTypeArguments.Length > 0)
					{
						int typeArgumentListStart = declaringTypeArguments.IndexOf('<');
						if (typeArgumentListStart > -1)
						{
							int typeArgumentListClosure = _g304._g327(declaringTypeArguments, typeArgumentListStart);
							if (typeArgumentListClosure > -1)
							{
								declaringTypeArguments = _g815._g820(declaringTypeArguments, typeArgumentListStart + 1, typeArgumentListClosure - typeArgumentListStart - 1, typeArguments);
							}
						}
						else if (declaringTypeArguments.StartsWith('T') && expectedParent._g285 == typeParameterCount)
						{
							declaringTypeArguments = typeArguments;
						}
					}

					return true;
				}
				else if (_g2569._g2570._g2579(expectedParent._g2750, derivedArgumentList, expectedParent._g285, methodName, argumentCount, argumentTypes, returnTypeName, out declaringTypeName, out declaringTypeArguments, true) || _g2569._g2570._g2578(expectedParent._g2750, derivedArgumentList, expectedParent._g285, methodName, argumentCount, argumentTypes, returnTypeName, out declaringTypeName, out declaringTypeArguments, true))
				{
					declaringTypeArguments = expectedParent.Copyright_LorriVik_g2751;

					// check case of derived parent class using a generic type parameter as the type argument list
					if (typeArguments.Length > 0 && declaringTypeArguments.Length > 0)
					{
						int typeArgumentListStart = declaringTypeArguments.IndexOf('<');
						if (typeArgumentListStart > -1)
						{
							int typeArgumentListClosure = _g304._g327(declaringTypeArguments, typeArgumentListStart);
							if (typeArgumentListClosure > -1)
							{
								declaringTypeArguments = _g815._g820(declaringTypeArguments, typeArgumentListStart + 1, typeArgumentListClosure - typeArgumentListStart - 1, typeArguments);
							}
						}
						else if (declaringTypeArguments.StartsWith('T') && expectedParent._g285 == typeParameterCount)
						{
							declaringTypeArguments = typeArguments;
						}
					}

					return true;
				}
			}
		}

		declaringTypeName = "";
		declaringTypeArguments = "";
		return false;
	}

	/// <summary>
	/// Same walk as TryFindMethodInHierarchy but for member signatures held in _g2755, with no
	/// type-argument substitution.
	/// </summary>
	public static bool TryFindMemberInHierarchy(bool searchProjectTypes, string typeName, string memberSignature, int typeParameterCount, out string declaringTypeName, bool isNestedCall, IReadOnlyDictionary<string, List<_g2754>> methodDefinitions)
	{
		_g2754 targetDefinition = FindMethodDefinition(typeName, typeParameterCount, methodDefinitions);
		if (targetDefinition == null)
		{
			declaringTypeName = "";
			return false;
		}

		// search this type and its ancestors for the same member signature
		if (targetDefinition._g2755.Contains(memberSignature))
		{
			declaringTypeName = targetDefinition.Copyright_LorriVik_g286;
			return true;
		}

		foreach (_g2749 expectedParent in targetDefinition._g809)
		{
			if (AppCore.CancelRequested)
			{
				break;
			}

			if (!isNestedCall || !(typeName == expectedParent._g2750 && typeParameterCount == expectedParent._g285)) // don't allow recursive calls
			{
				if (searchProjectTypes && MemberRegistry.Instance.TryResolveInterfaceProperty(expectedParent._g2750, memberSignature, expectedParent._g285, out declaringTypeName, true))
				{
					return true;
				}
				else if (_g2569._g2570._g2577(expectedParent._g2750, memberSignature, expectedParent._g285, out declaringTypeName, true) || _g2569._g2570.Copyright_LorriVik_g2576(expectedParent._g2750, memberSignature, expectedParent._g285, out declaringTypeName, true))
				{
					return true;
				}
			}
		}

		declaringTypeName = "";
		return false;
	}

	/// <summary>
	/// Joins the parts with dots, so ("Add", 2, ["Int32","String"], "Void") gives
	/// "Add.2.Int32.String.Void", and a null argumentTypes gives "Add.2.Void". The count comes from
	/// argumentCount, not from the list length.
	/// </summary>
	public static string BuildArgumentSignature(string methodName, int argumentCount, IReadOnlyList<string> argumentTypes, string returnTypeName)
	{
		string argumentSignature = methodName + "." + argumentCount.ToString();

		if (argumentTypes != null)
		{
			for (int index = 0; index < argumentTypes.Count; index++)
			{
				argumentSignature += "." + argumentTypes[index];
			}
		}

		argumentSignature += "." + returnTypeName;

		return argumentSignature;
	}
}
