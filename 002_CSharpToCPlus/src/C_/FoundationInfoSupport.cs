using System;
using System.Collections.Generic;

// The records and helpers behind FoundationInfoClass and ClassDefinitionInfo: member references that are qualified
// (this->, Class::, namespace::) and wrapped when a class locks itself.

internal enum ContainerKind
{
	None,
	Vector,
	Map
}

internal enum ReorderKind
{
	None,
	Before,
	After
}

internal enum MatchScope
{
	Global,
	ClassLevel,
	Local
}

internal enum UserCodeIfd
{
	UserCode,
	SystemAssemblyCode
}

internal static class CommentSettings
{
	// the prefix of the comments the converter adds
	public static string Prefix { get; set; } = "// ";
}

// The state of the conversion that the qualification records read: the class being converted and the identifiers that scopes refer to.
internal sealed class ConversionContext
{
	public static ConversionContext Instance { get; } = new ConversionContext();

	// whether a call-like line without a known class ('Name(...)') is taken to be a constructor
	public static bool AssumeConstructors { get; set; }

	private readonly List<string> _identifiers = new List<string>();

	public int CurrentClassLocation => ClassLocator.GetClassLocation(CurrentOwnerName);

	public string CurrentOwnerName => ConversionState.Instance.CurrentTypeFullName;

	public int AddIdentifier(string qualifiedName)
	{
		int index = _identifiers.IndexOf(qualifiedName);
		if (index > -1)
			return index;
		_identifiers.Add(qualifiedName);
		return _identifiers.Count - 1;
	}

	public string GetIdentifier(int index)
	{
		return index > -1 && index < _identifiers.Count ? _identifiers[index] : "";
	}

	public void Reset()
	{
		_identifiers.Clear();
		ClassLocator.Clear();
	}
}

internal sealed class RemoveMethodInfo
{
	public ConversionContext Context { get; }

	// the method whose own name is not qualified (inside its body), when active
	public string MethodName { get; }

	public bool IsActive
	{
		get
		{
			return MethodName.Length > 0;
		}
	}

	public RemoveMethodInfo(ConversionContext context, string methodName)
	{
		Context = context;
		MethodName = methodName ?? "";
	}
}

// the scope an identifier was declared in, kept by its index in the context's identifier list
internal sealed class ScopeInfo
{
	public int Index { get; }

	public ScopeInfo()
	{
		Index = -1;
	}

	public ScopeInfo(string baseName, string namespaceName)
	{
		Index = ConversionContext.Instance.AddIdentifier(namespaceName.Length > 0 ? namespaceName + "." + baseName : baseName);
	}
}

// a member definition: its name, where it is nested and how references to it are qualified
internal sealed class CDefinitionInfo
{
	public string _name;

	public string QualifiedName { get; private set; }

	public bool IsComponent { get; }

	public bool IsStatic { get; }

	public bool LockingEnabled { get; }

	public int NestingLevel { get; }

	public int IndentLevel { get; }

	public bool LhsAssigned { get; }

	public bool Unnested { get; }

	public bool RemoveNamespaceNameForScopeResolution { get; }

	// a member (not a nested component) is reached through this-> or Class::
	public bool IsMemberAccess
	{
		get
		{
			return !IsComponent;
		}
	}

	public bool IsIgnored
	{
		get
		{
			return _name.Length == 0;
		}
	}

	public CDefinitionInfo(string name, bool isComponent, bool isStatic, bool lockingEnabled, int nestingLevel, int indentLevel, bool lhsAssigned, bool unnested, bool removeNamespaceNameForScopeResolution)
	{
		_name = name ?? "";
		QualifiedName = _name;
		IsComponent = isComponent;
		IsStatic = isStatic;
		LockingEnabled = lockingEnabled;
		NestingLevel = nestingLevel;
		IndentLevel = indentLevel;
		LhsAssigned = lhsAssigned;
		Unnested = unnested;
		RemoveNamespaceNameForScopeResolution = removeNamespaceNameForScopeResolution;
	}

	public void Rename(string className, string qualifier)
	{
		QualifiedName = className + (qualifier.Length > 0 ? qualifier : "::") + _name;
	}
}

// a member of a definition (a parameter position that the definition's calls pass it in)
internal sealed class CSMemberInfo
{
	public string Name { get; }

	public int Position { get; }

	public bool Replaced { get; set; }

	public CSMemberInfo(string name, int position)
	{
		Name = name;
		Position = position;
	}

	public CSMemberInfo Clone
	{
		get
		{
			return (CSMemberInfo)MemberwiseClone();
		}
	}

	public void Reset()
	{
		Replaced = false;
	}
}

// the identifier a reference is qualified with: name, namespace and separator
internal sealed class CIdentifierInfo
{
	public string Name { get; }

	public string BaseName { get; }

	public string NamespaceName { get; }

	public string Separator { get; }

	public bool IsProperty { get; }

	public bool IsMethod { get; }

	public bool IsStatic { get; }

	public bool IsType { get; }

	public ScopeInfo Scope { get; }

	public bool Converted { get; }

	public bool IsNested { get; }

	public CIdentifierInfo(string name, string baseName, string namespaceName, string separator, bool isProperty, bool isMethod, bool isStatic, bool isType, ScopeInfo scope, bool converted, bool isNested)
	{
		Name = name;
		BaseName = baseName;
		NamespaceName = namespaceName;
		Separator = separator.Length > 0 ? separator : "::";
		IsProperty = isProperty;
		IsMethod = isMethod;
		IsStatic = isStatic;
		IsType = isType;
		Scope = scope;
		Converted = converted;
		IsNested = isNested;
	}

	// qualifies the unqualified reference at 'location' with the identifier's namespace
	public static void Apply(CIdentifierInfo identifier, ref string phrase, ref int location, ref int offset, List<string> conditionalCompilationSymbols, int lenBeforeC, ref int lnLPP,
		ConversionContext context, RemoveMethodInfo removeMethodInfo)
	{
		if (identifier.NamespaceName.Length == 0 || location < 0 || location > phrase.Length || ClassLocator.GetQualifier(phrase, location, offset, null).Length > 0)
			return;

		string qualifier = identifier.NamespaceName.Replace(".", "::") + identifier.Separator;
		phrase = phrase.Insert(location, qualifier);
		location += qualifier.Length;
		offset += qualifier.Length;
		lnLPP += qualifier.Length;
	}
}

// a definition as the pattern matcher found it in the C# code
internal sealed class CSDefinitionPatternMatchingInfo
{
	public string Pattern { get; }

	public string Name { get; }

	public string QualifiedName { get; }

	public bool IsGlobal { get; }

	public bool RequiresLockThis { get; }

	public bool RequiresCoLockThis { get; }

	public bool IsUnnested { get; }

	public CDefinitionInfo Definition { get; }

	public List<CSMemberInfo> Members { get; }

	public CSDefinitionPatternMatchingInfo(string pattern, string name, string qualifiedName, bool isGlobal, bool requiresLockThis, bool requiresCoLockThis, bool isUnnested, CDefinitionInfo definition, List<CSMemberInfo> members)
	{
		Pattern = pattern;
		Name = name;
		QualifiedName = qualifiedName;
		IsGlobal = isGlobal;
		RequiresLockThis = requiresLockThis;
		RequiresCoLockThis = requiresCoLockThis;
		IsUnnested = isUnnested;
		Definition = definition;
		Members = members;
	}

	// the qualified name split into namespace and name; ambiguous when the namespace part is itself a member of this definition
	public void GetQualifiedName(out string patternWithNamespace, out string namespaceName, out string separator, out bool ambiguousMember)
	{
		patternWithNamespace = QualifiedName.Length > 0 ? QualifiedName : Pattern;
		ExpressionParser.SplitQualifiedName(patternWithNamespace, out string baseName, out namespaceName, out separator);
		string ns = namespaceName;
		ambiguousMember = Members != null && Members.Exists(member => member.Name == ns);
	}
}

internal static class CloneHelper
{
	public static List<T> Clone<T>(IReadOnlyList<T> items, Func<T, T> cloneItem)
	{
		if (items == null)
			return null;

		List<T> copy = new List<T>(items.Count);
		foreach (T item in items)
		{
			copy.Add(cloneItem == null ? item : cloneItem(item));
		}
		return copy;
	}
}

// where each class is (its order of appearance) and how a reference is already qualified
internal static class ClassLocator
{
	private static readonly Dictionary<string, int> _classLocations = new Dictionary<string, int>();

	public static int GetClassLocation(string className)
	{
		if (!_classLocations.TryGetValue(className, out int location))
		{
			location = _classLocations.Count;
			_classLocations.Add(className, location);
		}
		return location;
	}

	public static void Clear()
	{
		_classLocations.Clear();
	}

	// the qualifier written just before 'position' ("a.", "b->", "C::"), or ""
	public static string GetQualifier(string phrase, int position, int offset, IReadOnlyList<CSMemberInfo> members)
	{
		int start = position;
		while (start > 0)
		{
			if (start > 1 && (phrase.Substring(start - 2, 2) == "::" || phrase.Substring(start - 2, 2) == "->"))
				start -= 2;
			else if (phrase[start - 1] == '.')
				start--;
			else
				break;

			while (start > 0 && (char.IsLetterOrDigit(phrase[start - 1]) || phrase[start - 1] == '_'))
				start--;
		}
		return phrase.Substring(start, position - start);
	}

	// a qualifier that names a namespace gives the identifier's namespace
	public static bool TryResolveQualifier(string qualifier, ScopeInfo scope, string lhsPhraseTrimmed, ref string name, ref string namespaceName, ref string separator, bool allowNamespaces)
	{
		if (!allowNamespaces || !qualifier.EndsWith("::") || qualifier.Length <= 2)
			return false;

		namespaceName = qualifier.Substring(0, qualifier.Length - 2);
		separator = "::";
		name = namespaceName + separator + NameHelper.StripNamespace(name);
		return true;
	}
}

internal static class MatchHelper
{
	// finds the pattern as a whole word from 'index': unqualified, or qualified by the owner or one of its aliases (not for class-level matches)
	public static bool TryMatch(string phrase, string pattern, int index, MatchScope scope, string ownerName, int classLocation, List<string> aliases, out string phraseTrimmed,
		out int location, out int offset, out string qualifier, bool firstOnly, string fullWord, CDefinitionInfo definition, bool matchesWholeWord, UserCodeIfd userCode,
		IReadOnlyList<CSMemberInfo> members, bool completed, bool pending, bool skipStrings, bool skipComments)
	{
		phraseTrimmed = "";
		location = -1;
		offset = -1;
		qualifier = "";
		if (completed || pattern.Length == 0 || index < 0)
			return false;

		// a whole word is looked for in the code only, not in literals or comments
		int position = index;
		while ((position = matchesWholeWord ? WordSearch.IndexOf(phrase, pattern, position, true) : phrase.IndexOf(pattern, position, StringComparison.Ordinal)) > -1)
		{
			string found = ClassLocator.GetQualifier(phrase, position, position + pattern.Length, members);
			string qualifierName = found.TrimEnd('.', ':', '>', '-');
			if (found.Length == 0 || (scope != MatchScope.ClassLevel && (qualifierName == ownerName || aliases.Contains(qualifierName))))
			{
				phraseTrimmed = qualifierName;
				qualifier = found;
				location = position - found.Length;
				offset = position + pattern.Length;
				return true;
			}
			if (firstOnly)
				return false;
			position += pattern.Length;
		}
		return false;
	}
}

internal static class ExpressionParser
{
	public static int FindOpeningParen(string text, int position, string word)
	{
		return FindOpeningParen(text, position, word, out _);
	}

	// the '(' of a call to 'word' at 'position' (spaces and template arguments may come between); typeArguments gets what is between
	public static int FindOpeningParen(string text, int position, string word, out string typeArguments)
	{
		typeArguments = "";
		int index = position + word.Length;
		while (index < text.Length && text[index] == ' ')
			index++;

		if (index < text.Length && text[index] == '<')
		{
			int depth = 0;
			int start = index;
			for (; index < text.Length; index++)
			{
				if (text[index] == '<')
					depth++;
				else if (text[index] == '>' && --depth == 0)
					break;
			}
			if (index == text.Length)
				return -1;
			typeArguments = text.Substring(start, index - start + 1);
			index++;
		}

		return index < text.Length && text[index] == '(' ? index : -1;
	}

	// "A.B.C" -> C, A.B, "."; "A::B" -> B, A, "::"
	public static void SplitQualifiedName(string name, out string baseName, out string namespaceName, out string separator)
	{
		int colons = name.LastIndexOf("::", StringComparison.Ordinal);
		int dot = name.LastIndexOf('.');
		if (colons > dot)
		{
			baseName = name.Substring(colons + 2);
			namespaceName = name.Substring(0, colons);
			separator = "::";
		}
		else if (dot > -1)
		{
			baseName = name.Substring(dot + 1);
			namespaceName = name.Substring(0, dot);
			separator = ".";
		}
		else
		{
			baseName = name;
			namespaceName = "";
			separator = "";
		}
	}

	// the expression inside one pair of parentheses that encloses text[start..end) exactly; innerLast is its last character
	public static bool TryGetInnerExpression(string text, int start, int end, out int innerStart, out int innerLast)
	{
		innerStart = start;
		innerLast = Math.Min(end, text.Length) - 1;
		while (innerStart < innerLast && char.IsWhiteSpace(text[innerStart]))
			innerStart++;
		while (innerLast > innerStart && char.IsWhiteSpace(text[innerLast]))
			innerLast--;
		if (innerStart >= innerLast || text[innerStart] != '(' || text[innerLast] != ')')
			return false;

		int depth = 0;
		for (int i = innerStart; i <= innerLast; i++)
		{
			if (text[i] == '(')
				depth++;
			else if (text[i] == ')' && --depth == 0 && i < innerLast)
				return false;
		}
		innerStart++;
		innerLast--;
		return true;
	}
}

internal static class ArgumentAnalyzer
{
	// arguments that name members of the definition must be rewritten (qualified) when passed; a nested definition cannot rewrite them
	public static bool RequiresRewrite(ref string arguments, int nestingLevel, IReadOnlyList<CSMemberInfo> members, out List<int> locations, out bool blocked)
	{
		locations = new List<int>();
		blocked = false;
		string[] parts = arguments.Split(',');
		for (int i = 0; i < parts.Length; i++)
		{
			foreach (CSMemberInfo member in members)
			{
				if (parts[i].Trim() == member.Name)
					locations.Add(i);
			}
		}

		if (locations.Count > 0 && nestingLevel > 1)
		{
			blocked = true;
			return false;
		}
		return locations.Count > 0;
	}
}

internal static class CSharpToCPlusConvParens
{
	// the call's arguments with the members of the definition qualified by this->
	public static string ConvertArguments(ref string phrase, string arguments, IReadOnlyList<CSMemberInfo> members, RemoveMethodInfo removeMethodInfo, List<string> conditionalCompilationSymbols,
		int lenBeforeC, CDefinitionInfo definition, string phraseTrimmed, string qualifier, out bool moved, ref bool requiresLock)
	{
		moved = false;
		string[] parts = arguments.Split(',');
		for (int i = 0; i < parts.Length; i++)
		{
			foreach (CSMemberInfo member in members)
			{
				if (parts[i].Trim() == member.Name && !member.Replaced)
				{
					parts[i] = parts[i].Replace(member.Name, (definition.IsStatic ? "" : Keywords.This + "->") + member.Name);
					member.Replaced = true;
					requiresLock = true;
				}
			}
		}
		return string.Join(",", parts);
	}

	// a co-locked member access is qualified with this-> (or the class for a static member)
	public static void ApplyCoLock(ref string phrase, string word, ref int location, ref int position, ref int offset, string phraseTrimmed, List<string> conditionalCompilationSymbols,
		ref int lnLPP, ConversionContext context, bool isStatic, RemoveMethodInfo removeMethodInfo)
	{
		if (phraseTrimmed.Length > 0 || ClassLocator.GetQualifier(phrase, position, offset, null).Length > 0)
			return;

		string qualifier = isStatic ? context.CurrentOwnerName + "::" : Keywords.This + "->";
		if (qualifier == "::")
			return;
		phrase = phrase.Insert(position, qualifier);
		position += qualifier.Length;
		offset += qualifier.Length;
		lnLPP += qualifier.Length;
	}
}

internal static class SyntaxHelper
{
	public static bool IsCallAt(string text, string word, int position)
	{
		return ExpressionParser.FindOpeningParen(text, position, word) > -1;
	}
}

// a member used inside a class that locks itself is marked as reached under that lock
internal static class LockModifiers
{
	public static string GetPrefix(string member)
	{
		return "/* " + member + ": co-locked with this */ ";
	}

	public static string GetSuffix(string member)
	{
		return " /* " + member + ": guarded by lock(this) */";
	}
}

internal static class PhraseEditor
{
	public static void Wrap(ref string phrase, string word, string prefix, string suffix, int position)
	{
		if (prefix.Length == 0 && suffix.Length == 0)
			return;
		phrase = phrase.Insert(position + word.Length, suffix).Insert(position, prefix);
	}
}

// Converts what the qualification records need converted: properties, containers and member references.
internal sealed class CSharpToCPlusPlusConvert
{
	public static CSharpToCPlusPlusConvert Instance { get; } = new CSharpToCPlusPlusConvert();

	private static readonly string[] KnownContainers = { "std::vector", "std::unordered_map", "std::map", "std::set", "std::unordered_set", "std::list", "std::deque" };

	public bool IsKnownContainer(string container)
	{
		return Array.Exists(KnownContainers, known => container.StartsWith(known, StringComparison.Ordinal));
	}

	// a container replacement of the form "member.container" holds the member
	public bool IsContainerMember(string name, string container)
	{
		return container.StartsWith(name + ".", StringComparison.Ordinal) || container.StartsWith(name + "->", StringComparison.Ordinal);
	}

	// the unqualified reference at 'position' is qualified with this->
	public void QualifyMember(ref string phrase, int position, string fullWord, List<string> conditionalCompilationSymbols, int lenBeforeC, ref int lnLPP, bool matchesWholeWord, RemoveMethodInfo removeMethodInfo)
	{
		if (ClassLocator.GetQualifier(phrase, position, position + fullWord.Length, null).Length > 0 || (removeMethodInfo.IsActive && fullWord == removeMethodInfo.MethodName))
			return;

		string qualifier = Keywords.This + "->";
		phrase = phrase.Insert(position, qualifier);
		lnLPP += qualifier.Length;
	}

	// "T Name { get; set; }" -> a getter and (unless getter-only) a setter
	public string ConvertProperty(string line, bool getterOnly)
	{
		int braceIndex = line.IndexOf('{');
		string declaration = (braceIndex > -1 ? line.Substring(0, braceIndex) : line).Trim();
		int nameIndex = declaration.LastIndexOf(' ');
		if (nameIndex == -1)
			return line;

		string indent = line.Substring(0, line.Length - line.TrimStart().Length);
		string type = declaration.Substring(0, nameIndex).Trim();
		foreach (string modifier in new[] { "public ", "protected ", "private ", "internal " })
		{
			if (type.StartsWith(modifier))
				type = type.Substring(modifier.Length);
		}
		string name = declaration.Substring(nameIndex + 1);

		string converted = indent + type + " get" + name + "() const;";
		if (!getterOnly)
			converted += "\r\n" + indent + "void set" + name + "(" + type + " value);";
		return converted;
	}
}

internal static class NamespaceHelper
{
	public static bool HasNamespace(string name)
	{
		return name.IndexOf('.') > -1 || name.IndexOf("::", StringComparison.Ordinal) > -1;
	}
}

internal static class LineSearch
{
	// whether any of the texts occurs in the lines from 'start' (to the end of the block that starts there, when blockOnly); foundIndex is its line
	public static bool ContainsAny(IReadOnlyList<string> lines, List<string> texts, int start, bool blockOnly, bool matchCase, out int foundIndex, bool skipComments)
	{
		foundIndex = -1;
		int depth = 0;
		for (int i = Math.Max(start, 0); i < lines.Count; i++)
		{
			string line = lines[i];
			if (skipComments && line.TrimStart().StartsWith("//"))
				continue;

			foreach (string text in texts)
			{
				if (line.IndexOf(text, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) > -1)
				{
					foundIndex = i;
					return true;
				}
			}

			if (blockOnly)
			{
				foreach (char c in line)
				{
					if (c == '{')
						depth++;
					else if (c == '}')
						depth--;
				}
				if (depth <= 0 && line.IndexOf('}') > -1)
					return false;
			}
		}
		return false;
	}
}

// The base of the definition records: a named declaration, its text, kind and the lines it spans.
internal abstract class DefinitionBase
{
	public string Name { get; }

	public string Text { get; }

	public DefinitionKind Kind { get; }

	public IReadOnlyList<string> Lines { get; }

	protected DefinitionBase(string name, string text, DefinitionKind kind, IReadOnlyList<string> lines)
	{
		Name = name;
		Text = text;
		Kind = kind;
		Lines = lines;
	}
}

// Where member containers are reordered: a member replaced by its container's member.
public sealed class ReorderingOptions
{
	// member name -> the container expression that replaces it
	public Dictionary<string, string> ContainerReplacements { get; } = new Dictionary<string, string>();

	internal string GetContainerReplacement(string memberName, bool comesBeforeMe, ReorderKind kind)
	{
		if (!ContainerReplacements.TryGetValue(memberName, out string replacement))
			return "";
		if (kind == ReorderKind.Before && !comesBeforeMe || kind == ReorderKind.After && comesBeforeMe)
			return "";
		return replacement;
	}
}
