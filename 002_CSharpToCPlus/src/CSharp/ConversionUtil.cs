/*
 * Sets the project-wide global usings and defines three conversion helpers. NodeLevelTracker keeps
 * a stack of per-node counters. ConversionDiagnostics is static, process-wide state holding
 * outline ("outfit") lines, timing records and a capped trace buffer, which are filled during
 * conversion and read back as joined strings. TypeLookup answers name questions for the converter:
 * dictionary and list names, enum usage, known types and members, and interfaces. Most of its
 * lookups try the project MemberRegistry first and then _g2569._g2570, and parse format items and
 * base-list colons from raw text.
 */
global using System;
global using System.Buffers;
global using System.Collections;
global using System.Collections.Concurrent;
global using System.Collections.Generic;
global using System.Diagnostics;
global using System.IO;
global using System.Linq;
global using System.Runtime.CompilerServices;
global using System.Runtime.InteropServices;
global using System.Text.RegularExpressions;
global using CSharpToCPlus;
global using CSharpToCPlusLogic;
global using CSharpToCPlusLogic.Conversions;
global using CSharpToCPlusLogic.Generators.Classes;
global using CSharpToCPlusLogic.Generators.Delegates;
global using CSharpToCPlusLogic.Generators.Enums;
global using CSharpToCPlusLogic.Generators.Ns;
global using CSharpToCPlusLogic.Generators.Variables;
global using CSharpToCPlusLogic.Handlers;
global using CSharpToCPlusLogic.Handlers.Errors;
global using CSharpToCPlusLogic.Handlers.Symbols;
global using CSharpToCPlusLogic.Services;
global using CSharpToCPlusPlus;
global using Copyright_LorriVik;
global using ICSharpCode.CodeConverter.Util.Completion;
global using LorriVik_Conversion_Logic;
global using Types;

/// <summary>
/// Counts extra depth levels per entered node, and only the innermost node is adjusted.
/// EnterNode/ExitNode and BeginDescendant/EndDescendant are meant to be called in pairs. With an
/// empty stack every member is a no-op: EndDescendant returns false and AddedLevelCount returns -1.
/// </summary>
internal sealed class NodeLevelTracker() {
	private sealed class NodeLevel {
		// Count of depth levels added.
		public int AddedLevels;
	}
	/// <summary>
	/// The top of the stack is the innermost node currently being visited.
	/// </summary>
	private readonly Stack<NodeLevel> nodeLevels = new Stack<NodeLevel>();
	// This to be called upon entrance to a node type needing an extra level.
	public void EnterNode() =>
		nodeLevels.Push(new NodeLevel());
	// This to be called upon exit that node type.
	public void ExitNode() { if (nodeLevels.Count > 0) nodeLevels.Pop(); }
	// This to be called before visiting a descendent needing an extra level.
	public void BeginDescendant() { if (nodeLevels.Count > 0) ++nodeLevels.Peek().AddedLevels; }
	// This to be called after visiting a descendent needing an extra level.
	public bool EndDescendant() {
		// Returns true only when a node was active, so the caller can tell whether a level was
		// actually removed.
		if (nodeLevels.Count > 0) {
			--nodeLevels.Peek().AddedLevels;
			return true;
		}
		return false;
	}
	public bool IsInNode { get { return nodeLevels.Count > 0; } }
	/// <summary>
	/// -1 means no node is active, which is distinct from 0, meaning a node is active with no added
	/// levels.
	/// </summary>
	public int AddedLevelCount { get { return nodeLevels.Count > 0 ? nodeLevels.Peek().AddedLevels : -1; } }
}
public static class ConversionDiagnostics
{
	/// <summary>
	/// Cap for the trace buffer: adding a 51st record drops the oldest, so only the last 50 are
	/// kept.
	/// </summary>
	public const int MAX_RECORD_COUNT = 50;

	static bool timingEnabled;
	static bool traceEnabled;
	/// <summary>
	/// Nothing shown here clears these lines. Configure leaves them alone, so they accumulate for
	/// the life of the process.
	/// </summary>
	static readonly List<string> outfitLines = [];
	/// <summary>
	/// Nesting depth driven by the '+' and '-' prefixes of added lines.
	/// </summary>
	static int outfitDepth = 0;

	static readonly List<string> traceRecords = [];
	static string lastTraceSource;
	static readonly List<string> timingRecords = [];

	/// <summary>
	/// Turning a channel off also clears its records, so turning it back on starts empty. Turning
	/// one on keeps whatever was already recorded.
	/// </summary>
	public static void Configure(bool enableTiming, bool enableTrace)
	{
		timingEnabled = enableTiming;
		if (!enableTiming)
			ClearTimings();
		traceEnabled = enableTrace;
		if (!enableTrace)
			ClearTraces();
	}

	/// <summary>
	/// Reads the timing flag, so outfit and timing share one switch. AddOutfitLine itself does not
	/// check it.
	/// </summary>
	public static bool IsOutfittingEnabled { get { return timingEnabled; } }
	public static bool IsTraceModeGetter { get { return traceEnabled; } }

	/// <summary>
	/// Depth rises before the prefix is built and falls only after the line is stored. Trace: "+A"
	/// gives depth 1 and the four-space prefix. "+B" gives depth 2 and the _g1963._g2024 prefix for
	/// depth 2. "-B" is stored at depth 2 and then drops to 1, so a closing line is indented like
	/// its opening line.
	/// </summary>
	public static void AddOutfitLine(string line)
	{
		if (line.StartsWith('+'))
			++outfitDepth;
		if (outfitDepth > 1)
			outfitLines.Add(_g1963._g2024(outfitDepth, "    ") + line);
		else
			outfitLines.Add("    " + line);
		if (line.StartsWith('-'))
			--outfitDepth;
	}

	/// <summary>
	/// Joins the lines with "\n" and no trailing newline; with no lines the result is empty.
	/// </summary>
	public static string Outfit {
		get {
			string s = "";
			foreach (string item in outfitLines)
			{
				if (s.Length > 0)
					s += "\n";
				s += item;
			}
			return s;
		}
	}

	/// <summary>
	/// Ignored while timing is disabled. For example ("", 12, "parse") is recorded as "snippet -
	/// parse - 12 ms".
	/// </summary>
	public static void AddTiming(string fileName, int milliseconds, string stage)
	{
		if (timingEnabled)
			timingRecords.Add((fileName.Length > 0 ? fileName : "snippet") + " - " + stage + " - " + milliseconds.ToString() + " ms");
	}

	public static void AddTrace(string record, string stage, string fileName, bool recursive)
	{
		if (traceEnabled)
		{
			// Overwritten on each call, so only the latest source is kept while records
			// accumulate. ClearTraces does not reset it.
			lastTraceSource = (fileName.Length > 0 ? fileName : "snippet") + " - " + stage + (recursive ? " (recursive)" : "");
			traceRecords.Add(record);
			if (traceRecords.Count > MAX_RECORD_COUNT)
				traceRecords.RemoveAt(0);
		}
	}

	public static void ClearTimings()
	{
		timingRecords.Clear();
	}

	public static string Timings
	{
		get
		{
			string s = "";
			// Each record is preceded by "\r\n", so a non-empty result starts with a line break.
			if (timingEnabled && timingRecords.Count > 0) {
				for (int i = 0; i < timingRecords.Count; ++i)
					s += $"\r\n" + timingRecords[i];
			}
			return s;
		}
	}

	public static void ClearTraces()
	{
		traceRecords.Clear();
	}

	public static string Traces
	{
		get
		{
			string s = "";
			if (traceEnabled && traceRecords.Count > 0) {
				for (int i = 0; i < traceRecords.Count; ++i)
					s += $"\r\n" + traceRecords[i];
				if (lastTraceSource != null)
					s += $"\r\n" + _g330._g332 + lastTraceSource;
			}
			return s;
		}
	}
}
public static class TypeLookup
{
	/// <summary>
	/// Each entry appears both short and fully qualified, with no generic arguments, so either
	/// spelling matches. The concrete set below is this set minus the two interface pairs.
	/// </summary>
	public static HashSet<string> DictionaryTypeNames { get; private set; } = new HashSet<string> { "Dictionary", "System.Collections.Generic.Dictionary",
	"IReadOnlyDictionary", "System.Collections.Generic.IReadOnlyDictionary", "IDictionary", "System.Collections.Generic.IDictionary",
	"SortedDictionary", "System.Collections.Generic.SortedDictionary",
	"ConcurrentDictionary", "System.Collections.Concurrent.ConcurrentDictionary" };

	public static HashSet<string> ConcreteDictionaryTypeNames { get; private set; } = new HashSet<string> { "Dictionary", "System.Collections.Generic.Dictionary",
	"SortedDictionary", "System.Collections.Generic.SortedDictionary",
	"ConcurrentDictionary", "System.Collections.Concurrent.ConcurrentDictionary" };

	public static HashSet<string> ListTypeNames { get; private set; } = new HashSet<string> { "List", "System.Collections.Generic.List",
	"IReadOnlyList", "System.Collections.Generic.IReadOnlyList", "IList", "System.Collections.Generic.IList",
	"LinkedList", "System.Collections.Generic.LinkedList" };

	internal static HashSet<string> ObjectMethodNames { get; }
	private static readonly HashSet<string> cloneMethodNames;
	/// <summary>
	/// When TargetLanguage._g54 is set, both sets compare names case-insensitively. Otherwise they
	/// use the default case-sensitive comparison.
	/// </summary>
	static TypeLookup()
	{
	if (TargetLanguage._g54) {
		ObjectMethodNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone" };
		cloneMethodNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Clone", "GetObject", "MemberwiseClone" };
	}
	else {
		ObjectMethodNames = new HashSet<string> { "GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone" };
		cloneMethodNames = new HashSet<string> { "Clone", "GetObject", "MemberwiseClone" };
	}
	}

	/// <summary>
	/// When true, the project registry is skipped in IsKnownType, IsKnownQualifiedMember, both
	/// IsKnownQualifiedType overloads and IsInterface, leaving only the _g2569._g2570 lookups.
	/// </summary>
	public static bool IsNotConverted { get { return _g2569._g2570.ReferenceLibrarySet._g227 || _g2569._g2570.ProjectLibrarySet._g227; } }

	public static bool IsOptionUnsetOrOverridden { get { return (!SpecialTypeMapper.Instance._g649 || SpecialTypeMapper.Instance._g644); } }
	/// <summary>
	/// Always the exact negation of IsOptionUnsetOrOverridden.
	/// </summary>
	public static bool IsOptionSetAndNotOverridden { get { return (SpecialTypeMapper.Instance._g649 && !SpecialTypeMapper.Instance._g644); } }

	/// <summary>
	/// Returns false when the enum name at index sits right after "typeof(" or "GetType(" (which
	/// one depends on the target flags). It also returns false when the name is followed by a
	/// member that is not called or indexed and is not in the allowed list. Every other case counts
	/// as a value usage.
	/// </summary>
	internal static bool IsEnumValueUsage(string text, string enumName, int index)
	{
		if (TargetLanguage._g57) {
			if (_g815._g824(_g815._g819(text.Substring(0, index)), "typeof("))
				return false;
		}
		else if (TargetLanguage._g54) {
			if (_g815._g824(_g815._g819(text.Substring(0, index)), "GetType("))
				return false;
		}

		// i points just past the name: "Color" at index 0 gives i = 5.
		int i = index + enumName.Length;

		// Requires at least one character after the dot before a member is read.
		if (i + 1 < text.Length && text[i] == '.') {
			string member = _g1530._g1540(text, i + 1);
			if (TargetLanguage.IsJava) {
				if (member == "forValue" || member == "valueOf")
					return false;
			}
			int end = i + 1 + member.Length;
			// A member at the very end of the text, or followed by '(' or '[', is still a usage.
			if (end < text.Length && text[end] != '(' && text[end] != '[') {
				if ((!TargetLanguage.IsJava || (member != "getValue" && member != "compareTo")) && member != "HasFlag" && member != "HasValue" && member != "CompareTo" && member != "Equals" && member != "GetHashCode" && member != "GetType" && member != "GetTypeCode" && member != "ToString")
					return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Lookup order is the project registry, then reference types, then project library types. Any
	/// exception is swallowed and gives null, the same result as not found.
	/// </summary>
	internal static List<BaseTypeReference>? GetEnumMembers(string namespaceName, int index, string name)
	{
		try {
			// The dot is added only for a non-empty namespace: ("", 0, "Color") looks up "Color".
			string typeName = (namespaceName.Length > 0 ? namespaceName + '.' : "") + name;
			TypeSymbol enumDeclaration = MemberRegistry.Instance.Copyright_LorriVik_g2051(typeName, index);
			if (enumDeclaration != null)
				return enumDeclaration._g280;

			if (_g2569._g2570.TryGetReferenceTypeMembers(typeName, index, out List<BaseTypeReference> enumUsage))
				return enumUsage;

			if (_g2569._g2570.TryGetProjectTypeMembers(typeName, index, out List<BaseTypeReference> memberUsage))
				return memberUsage;
		}
		catch {
		}
		return null;
	}

	/// <summary>
	/// Registry first, then _g2569._g2570.IsKnownProperty. When neither knows the type, it returns
	/// false with isNumeric false.
	/// </summary>
	internal static bool TryGetEnumIsNumber(string typeName, out bool isNumeric)
	{
		if (MemberRegistry.Instance.Copyright_LorriVik_g131(typeName, out bool isNumber)) {
			isNumeric = isNumber;
			return true;
		}

		if (_g2569._g2570.IsKnownProperty(typeName, out bool isNumber2)) {
			isNumeric = isNumber2;
			return true;
		}

		isNumeric = false;
		return false;
	}

	/// <summary>
	/// Names rejected by _g2357._g2418 are never known. Otherwise the generic part is removed, a
	/// short name is derived, and the registry (unless IsNotConverted) and then the library are
	/// asked.
	/// </summary>
	internal static bool IsKnownType(string fullTypeName, int index)
	{
		if (_g2357._g2418(fullTypeName))
			return false;
		if (TargetLanguage._g54) {
			// Strip off the generic type arguments.
			int i = _g815.Copyright_LorriVik_g826(fullTypeName, "(Of ");
			if (i > -1)
				fullTypeName = fullTypeName.Substring(0, i).TrimEnd();
		}
		else if (TargetLanguage._g57)
			_g1512._g1522(ref fullTypeName);
		string typeName = Copyright_LorriVik_g2121._g2170(fullTypeName);

		if (!IsNotConverted && MemberRegistry.Instance._g119(fullTypeName, typeName, index))
			return true;

		if (_g2569._g2570.HasMember(fullTypeName, typeName, index))
			return true;

		return false;
	}

	/// <summary>
	/// Normalizes the name like IsKnownType but skips its rejection check, and asks the registry
	/// even when IsNotConverted is set.
	/// </summary>
	internal static IReadOnlyList<IndexerSignature>? GetTypeUsages(string fullTypeName, int index)
	{
		if (TargetLanguage._g54) {
			// Strip off the generic type arguments.
			int i = _g815.Copyright_LorriVik_g826(fullTypeName, "(Of ");
			if (i > -1)
				fullTypeName = fullTypeName.Substring(0, i).TrimEnd();
		}
		else if (TargetLanguage._g57)
			_g1512._g1522(ref fullTypeName);
		string typeName = Copyright_LorriVik_g2121._g2170(fullTypeName);

		var attributes = MemberRegistry.Instance._g120(fullTypeName, typeName, index);
		if (attributes != null)
			return attributes;

		var usages = _g2569._g2570.GetMembers(fullTypeName, typeName, index);
		if (usages != null)
			return usages;

		return null;
	}

	/// <summary>
	/// Any clone method name followed by "()" matched at the end of the text returns true, so the
	/// set's iteration order does not matter.
	/// </summary>
	internal static bool EndsWithCloneCall(string text)
	{
		foreach (string item in cloneMethodNames) {
			if (_g1963._g1980(text, text.Length - 1, item + "()", false, true))
				return true;
		}
		return false;
	}

	internal static bool IsCloneMethodName(string name)
	{
		return cloneMethodNames.Contains(name);
	}

	internal static bool IsObjectMethodName(string name)
	{
		return ObjectMethodNames.Contains(name);
	}

	internal static bool IsKnownQualifiedMember(string name)
	{
		// "::" becomes "." so scoped names match the registry's dotted names: "A::B" is looked up
		// as "A.B".
		name = name.Replace("::", ".");
		if (!IsNotConverted && MemberRegistry.Instance._g127(name))
			return true;

		if (_g2569._g2570.IsKnownType(name) && MemberRegistry.Instance.FindType(name) == null) // a library struct, unless a project type has the name
			return true;

		return false;
	}

	internal static bool IsKnownQualifiedType(string name)
	{
		name = name.Replace("::", ".");
		if (!IsNotConverted && MemberRegistry.Instance._g124(name))
			return true;

		if (_g2569._g2570.IsEnumType(name))
			return true;

		return false;
	}

	/// <summary>
	/// resolvedName is assigned by whichever lookup runs last. When IsNotConverted is set, only the
	/// library lookup assigns it.
	/// </summary>
	internal static bool IsKnownQualifiedType(string name, out string resolvedName)
	{
		name = name.Replace("::", ".");
		if (!IsNotConverted && MemberRegistry.Instance._g124(name, out resolvedName))
			return true;

		if (_g2569._g2570.IsEnumType(name, out resolvedName))
			return true;

		return false;
	}

	internal static void SetUsageReplacement(string fullTypeName, string replacement, int index)
	{
		// Every usage found receives the replacement through _g675; nothing happens when no usages
		// are found.
		var usages = _g852._g742<IndexerSignature>(GetTypeUsages(fullTypeName, index), null);
		if (usages != null) {
			foreach (IndexerSignature usage in usages)
				usage._g675(replacement);
		}
	}

	/// <summary>
	/// Splits a format item after its opening brace. Trace "0,-5:X": argumentIndex is taken from
	/// "0", and the rest "-5:X" gives isNegative, leadingDigits "5" and baseIndicator 'X'. For
	/// "0:X4", baseIndicator is 'X' and trailingDigits "4". Text starting with another character
	/// leaves argumentIndex at -1.
	/// </summary>
	internal static void ParseFormatSpecifier(string format, out bool isUnsupported, out int argumentIndex, out string leadingDigits, out string trailingDigits, out bool isNegative, out char baseIndicator)
	{
		isUnsupported = false;
		argumentIndex = -1;
		leadingDigits = "";
		trailingDigits = "";
		baseIndicator = '\0';
		isNegative = false;

		for (int i = 0; i < format.Length; ++i) {
			if (!char.IsWhiteSpace(format[i])) {
				if (char.IsDigit(format[i])) {
					// A number running to the end, as in "2", is the whole argument index, and
					// nothing is left for the second pass.
					if (i != format.Length - 1)
						continue;
					argumentIndex = Copyright_LorriVik_g1796._g1823(format.Substring(0, i + 1));
					format = format.Remove(0, i + 1);
					break;
				}
				if (format[i] == ',') {
					argumentIndex = Copyright_LorriVik_g1796._g1823(format.Substring(0, i));
					format = format.Remove(0, i + 1);
					break;
				}
				if (format[i] == ':') {
					argumentIndex = Copyright_LorriVik_g1796._g1823(format.Substring(0, i));
					// Unlike the comma branch, the colon is kept, because the second pass needs it
					// to set afterColon.
					format = format.Remove(0, i);
					break;
				}
				break;
			}
		}

		bool negativeLiteral = true;   // The digits of a negative number can be separated from the negative sign by whitespace.
		bool afterColon = false;
		bool specifier = false;   // After the colon is the base indicator, and would be followed by digits.
		for (int i = 0; i < format.Length; ++i) {
			if (!char.IsWhiteSpace(format[i])) {
				if (negativeLiteral) {
					if (format[i] == '-') {
						isNegative = true;
						continue;
					}
					else if (char.IsDigit(format[i])) {
						leadingDigits += format[i];  // The digits preceding the colon.
						continue;
					}
					else
						negativeLiteral = false;
				}
				else if (specifier) {
					if (char.IsDigit(format[i])) {
						trailingDigits += format[i];  // The digits following the base indicator.
						continue;
					}
					else
						specifier = false;
				}
				else if (afterColon) {
					// A '0' after the colon either marks the format unsupported or, when
					// _g1963._g1988 rejects it, is read as zero padding: ":000" gives i = 1,
					// precision 3, base 'd', leadingDigits "0" and trailingDigits "3".
					if (format[i] == '0') {
						if (_g1963._g1988(format.Substring(i), "0")) {
							isUnsupported = true;
							return;
						}
						else {
							int precision = (format.Length - i);
							baseIndicator = 'd';
							leadingDigits = "0";
							trailingDigits = precision.ToString();
							return;
						}
					}
					else {
						afterColon = false;
						specifier = true;
						baseIndicator = format[i];  // The base indicator.
						continue;
					}
				}
				if (format[i] == ':')
					afterColon = true;
			}
		}
	}

	/// <summary>
	/// Acts only inside an interface and when methodName differs from its _g452. It then finds the
	/// type named in the text after any attributes and passes the current scope's parameter and
	/// converted names to InheritEvents and then to _g132.
	/// </summary>
	internal static void ApplyInterfaceParameterNames(string text, string methodName, string attributes)
	{
		TypeSymbol currentDeclaration = MemberRegistry.Instance.CurrentType;
		if (currentDeclaration == null || currentDeclaration.Kind != TypeKind.InterfaceType)
			return;

		if (currentDeclaration._g452 == methodName)
			return;

		var indexAfterAttributes = (attributes.Length > 0 ? _g1512.Copyright_LorriVik_g1521(attributes) : 0);
		TypeSymbol unconvertedClass = MemberRegistry.Instance.FindType(text, indexAfterAttributes);
		if (unconvertedClass == null)
			return;

		string parameters = ScopeStack.Instance._g1914;
		string convertedNames = ScopeStack.Instance.Copyright_LorriVik_g1911;
		MemberRegistry.Instance.InheritEvents(unconvertedClass.Copyright_LorriVik_g286, parameters, convertedNames, currentDeclaration._g452);
		MemberRegistry.Instance._g132(unconvertedClass.Copyright_LorriVik_g286, null, currentDeclaration._g452, currentDeclaration._g285, convertedNames, parameters);
	}

	/// <summary>
	/// Skips null and interface declarations. Only the first base returned by _g2118 receives its
	/// TypeParameters, and later bases get null.
	/// </summary>
	internal static void ApplyBaseParameterNames(TypeSymbol declaration)
	{
		if (declaration == null || declaration.Kind == TypeKind.InterfaceType)
			return;

		bool isFirst = true;
		foreach (TypeSymbol baseDeclaration in MemberRegistry.Instance._g2118(declaration)) {
			IReadOnlyList<string>? parameters;
			if (isFirst) {
				parameters = baseDeclaration.TypeParameters;
				isFirst = false;
			}
			else
				parameters = null;

			MemberRegistry.Instance._g132(baseDeclaration.Copyright_LorriVik_g286, parameters, declaration._g452, declaration._g285, ScopeStack.Instance.Copyright_LorriVik_g1911, ScopeStack.Instance._g1914);
		}
	}

	// The colon that starts the base list of a type declaration line ("class A<T> : B"), or -1.
	internal static int FindBaseListColon(string line)
	{
		// Depth counts brackets so colons inside generic arguments, parentheses or brackets are
		// ignored. The scan gives up at the first quote or "//", and "::" is skipped. For "class
		// A<T> : B" the result is 11.
		int depth = 0;
		for (int i = 0; i < line.Length; i++) {
			char c = line[i];
			if (c == '"' || c == '\'' || (c == '/' && i + 1 < line.Length && line[i + 1] == '/'))
				return -1;
			if (c == '<' || c == '(' || c == '[')
				depth++;
			else if (c == '>' || c == ')' || c == ']')
				depth--;
			else if (c == ':' && depth == 0) {
				if ((i + 1 < line.Length && line[i + 1] == ':') || (i > 0 && line[i - 1] == ':'))
					continue;
				return i;
			}
		}
		return -1;
	}

	// Is the named type an interface of the project or of the .NET library?
	internal static bool IsInterface(string name, int typeArgumentCount)
	{
		// A project type decides the answer when found. The library is asked only when none is
		// found or IsNotConverted is set.
		if (!IsNotConverted) {
			TypeSymbol projectType = MemberRegistry.Instance.FindType(name, typeArgumentCount);
			if (projectType != null)
				return projectType.Kind == TypeKind.InterfaceType;
		}
		return _g2569._g2570.IsInterface(name, typeArgumentCount);
	}
}
