global using Progress = SourceInfoProgress;

using System;
using System.Collections.Generic;
using System.Globalization;

// The four gathering passes over each file, in the order they run: each one reads what the ones before it recorded.
public enum FileTypes
{
	Declarations, // types, interfaces and their members, delegates, static members, indexers, operators
	BaseClasses, // base classes and interfaces of the recorded types
	Members, // methods, constructors, fields, properties, events, enum values, referenced names, lock targets
	UserBaseClassMembers // members that types inherit from user base classes and interfaces
}

// Counts the lines that the gathering passes have read.
public static class SourceInfoProgress
{
	public static int LinesRead { get; private set; }

	public static void Tick()
	{
		LinesRead++;
	}
}

// The line the gathering pass is reading (the line that is being converted, for the front end's messages).
public static class ParserStatus
{
	public static string CurrentLine
	{
		get => ConversionState.CurrentlyConvertingOriginalCSharpLine;
		set => ConversionState.CurrentlyConvertingOriginalCSharpLine = value;
	}

	public static string CurrentCode
	{
		get => ConversionState.CurrentlyConvertingLine;
		set => ConversionState.CurrentlyConvertingLine = value;
	}
}

// A base class or base interface named in a type declaration.
public sealed class BaseTypeRef
{
	public string QualifiedName { get; }
	public string Name { get; }
	public List<string> TypeArguments { get; }
	public string Suffix { get; }

	public int GenericCount { get; }

	public BaseTypeRef(string qualifiedName, string name, List<string> typeArguments, string suffix)
	{
		QualifiedName = qualifiedName;
		Name = name;
		TypeArguments = typeArguments;
		Suffix = suffix ?? "";
		GenericCount = typeArguments == null ? 0 : typeArguments.Count;
	}

	// a base type as the declaration parser reads it: its simple name, the name as written, the full name and the "<...>" text
	public BaseTypeRef(string simpleName, string name, string fullName, string generics)
		: this(fullName, simpleName, generics.Length > 2 ? CodeText.SplitTopLevel(generics.Substring(1, generics.Length - 2), ',', true) : new List<string>(), "")
	{
	}

	/// <summary>
	/// Only the count is known here and TypeArguments stays null, so read GenericCount, not
	/// TypeArguments.Count.
	/// </summary>
	public BaseTypeRef(string name, int genericCount)
	{
		QualifiedName = name;
		Name = name;
		Suffix = "";
		GenericCount = genericCount;
	}

	/// <summary>
	/// Memorize and Register build Suffix with one '*' per level, so this gives that level back:
	/// "**" gives 2.
	/// </summary>
	public int Indirection => PointerSuffix.Count(Suffix);

	public string _g378 => QualifiedName;
	public int _g285 => GenericCount;
}

public static class PointerSuffix
{
	// the number of '*' that end the type text
	public static int Count(string typeText)
	{
		int count = 0;
		// The loop starts at the last non-space character and walks back over '*' and spaces, so
		// "Node * *" gives 2. Any other character ends the count, so "Node*[]" gives 0, as does
		// empty text.
		for (int i = typeText.TrimEnd().Length - 1; i >= 0 && (typeText[i] == '*' || typeText[i] == ' '); i--)
		{
			if (typeText[i] == '*')
				count++;
		}
		return count;
	}
}

// The scope the gathering pass is reading: the namespace and the types around the line ("A.B.Outer.Inner"); inside a type this
// is the type's qualified name, which the pass records as the declaring type (ScopeStack.CurrentNamespace is the namespace alone).
public static class SourceScope
{
	public static string Path => ScopeState.Instance.CurrentTypeFullName.Length > 0 ? ScopeState.Instance.CurrentTypeFullName : ScopeState.Instance.CurrentNamespace;
}

// The names of members that stand for the object itself and for its base part.
public static class PseudoMembers
{
	public const string Self = "this";
	public const string Base = "base";
}

// The types declared in the file being read, by file key.
public static class DeclaredTypes
{
	private static readonly Dictionary<string, List<string>> typesByFile = new Dictionary<string, List<string>>();

	public static void Reset()
	{
		typesByFile.Clear();
	}

	public static void Add(string fileKey, string typeName)
	{
		if (!typesByFile.TryGetValue(fileKey, out List<string> typeNames))
		{
			typeNames = new List<string>();
			typesByFile.Add(fileKey, typeNames);
		}
		// A type added twice for the same file is kept once, in the order first seen.
		if (!typeNames.Contains(typeName))
			typeNames.Add(typeName);
	}
}

public enum NamespaceMode
{
	None,
	FileScoped
}

// File-scoped namespaces ("namespace X;"): they have no braces, so they last to the end of the file.
public static class FileScopedNamespace
{
	private static readonly Dictionary<string, int> countsByFile = new Dictionary<string, int>();

	// the mode of the namespace statement being read
	public static NamespaceMode Mode => ParserStatus.CurrentCode.TrimEnd().EndsWith(';') ? NamespaceMode.FileScoped : NamespaceMode.None;

	public static void Register(string fileKey)
	{
		// A missing file key reads as 0, so the first registration stores 1.
		countsByFile.TryGetValue(fileKey, out int count);
		countsByFile[fileKey] = count + 1;
	}

	public static void Reset()
	{
		countsByFile.Clear();
	}
}

// The types that the project's own files declare, and the objects that they lock on.
public static class TypeDatabase
{
	private sealed class TypeRecord
	{
		public string FileKey, Namespace, Name, FilePath, ProjectName;
		public bool IsEnum;
		public int GenericCount;
	}

	private static readonly Dictionary<string, TypeRecord> types = new Dictionary<string, TypeRecord>();
	private static readonly HashSet<string> lockTargets = new HashSet<string>();

	public static void AddType(string fileKey, string typePath, string name, string filePath, string projectName, bool isEnum, List<string> genericParameters)
	{
		var record = new TypeRecord { FileKey = fileKey, Namespace = typePath ?? "", Name = name, FilePath = filePath, ProjectName = projectName, IsEnum = isEnum, GenericCount = genericParameters == null ? 0 : genericParameters.Count };
		// Records are keyed by qualified name, so a second type of the same qualified name
		// replaces the first. A null typePath keys the type by its simple name.
		types[QualifiedName(record.Namespace, name)] = record;
	}

	public static void AddLockTarget(string name)
	{
		lockTargets.Add(name);
	}

	public static bool IsLockTarget(string name)
	{
		return lockTargets.Contains(name);
	}

	// true when the project declares a type of this name (qualified, or simple)
	public static bool IsUserType(string name)
	{
		return FindQualifiedName(name).Length > 0;
	}

	// the qualified name of a project type: the one in the given namespace (or its enclosing ones) first, else any of that simple name; "" if none
	public static string FindQualifiedName(string name, string currentNamespace = "")
	{
		if (types.ContainsKey(name))
			return name;

		// The search walks outwards from the current namespace: with "A.B" and "C" it tries
		// "A.B.C", then "A.C". Math.Max turns a missing '.' into an empty namespace, which ends
		// the loop.
		for (string namespaceName = currentNamespace; namespaceName.Length > 0; namespaceName = namespaceName.Substring(0, Math.Max(0, namespaceName.LastIndexOf('.'))))
		{
			if (types.ContainsKey(namespaceName + "." + name))
				return namespaceName + "." + name;
		}

		// When several namespaces declare the simple name, the dictionary's enumeration order
		// decides which one is returned.
		foreach (KeyValuePair<string, TypeRecord> type in types)
		{
			if (type.Value.Name == name)
				return type.Key;
		}
		return "";
	}

	// forgets everything the gathering passes recorded (at the start of a conversion)
	public static void Reset()
	{
		// The dependent stores are cleared here too, so one call clears everything the gathering
		// passes keep.
		types.Clear();
		lockTargets.Clear();
		DeclaredTypes.Reset();
		FileScopedNamespace.Reset();
		MemberMemory.Instance.Reset();
		BaseMembers.Reset();
	}

	private static string QualifiedName(string namespaceName, string name) => namespaceName.Length > 0 ? namespaceName + "." + name : name;
}

// The base classes and interfaces named by each type, as the declarations pass finds them.
public sealed class MemberMemory
{
	public static MemberMemory Instance { get; } = new MemberMemory();

	private readonly Dictionary<string, List<BaseTypeRef>> basesByType = new Dictionary<string, List<BaseTypeRef>>();

	public void Memorize(string baseName, string qualifiedBaseName, string typeName, int indirection)
	{
		if (!basesByType.TryGetValue(typeName, out List<BaseTypeRef> bases))
		{
			bases = new List<BaseTypeRef>();
			basesByType.Add(typeName, bases);
		}
		// A base already recorded under its qualified name is not added again. TypeArguments is
		// null for these records.
		if (!bases.Exists(known => known.QualifiedName == qualifiedBaseName))
			bases.Add(new BaseTypeRef(qualifiedBaseName, baseName, (List<string>)null, new string('*', indirection)));
	}

	public IReadOnlyList<BaseTypeRef> BasesOf(string typeName)
	{
		return basesByType.TryGetValue(typeName, out List<BaseTypeRef> bases) ? bases : Array.Empty<BaseTypeRef>();
	}

	public void Reset()
	{
		basesByType.Clear();
	}
}

// Members that a type inherits from the project's own base classes and interfaces.
public static class BaseMembers
{
	private static readonly Dictionary<string, BaseTypeRef> baseClasses = new Dictionary<string, BaseTypeRef>();

	// base classes pass: the current type derives from baseClass
	public static void Register(string baseClass, string baseClassText, int indirection)
	{
		string qualifiedBaseClass = CodeHelpers.QualifyTypeName(baseClass);
		// One base class is kept per type, so a later call for the same type replaces the earlier
		// one.
		baseClasses[ScopeState.Instance.CurrentTypeFullName] = new BaseTypeRef(qualifiedBaseClass, baseClass, (List<string>)null, new string('*', indirection));
	}

	// user base class members pass: the current type inherits the members of its base class (and of that one's bases); derivedType is its type record (null if not recorded)
	public static void Load(object derivedType)
	{
		if (derivedType is null)
			return;

		var visited = new HashSet<string>();
		string typeName = ScopeState.Instance.CurrentTypeFullName;
		// Each base's full name is the key for the next step, so C : B : A inherits from B, then
		// from A. The visited set ends the walk on a cycle such as A : B, B : A. Bases the project
		// does not declare are walked but add no members.
		while (baseClasses.TryGetValue(typeName, out BaseTypeRef baseClass) && visited.Add(baseClass.QualifiedName))
		{
			typeName = FullName(baseClass.QualifiedName);
			if (TypeDatabase.IsUserType(baseClass.QualifiedName))
				Inherit(typeName);
		}
		TypeLookup.ApplyBaseParameterNames(derivedType as TypeEntry); // and the methods of its project base types
	}

	// user base class members pass: the current interface inherits the members of a base interface
	public static void LoadInterface(string name, string qualifiedName, string suffix)
	{
		if (TypeDatabase.IsUserType(qualifiedName) || TypeDatabase.IsUserType(name))
			Inherit(FullName(CodeHelpers.QualifyTypeName(qualifiedName)));
	}

	public static void Reset()
	{
		baseClasses.Clear();
	}

	// a base type's name as written, as the project records it ("Circle" -> "Demo.Circle")
	private static string FullName(string name) => MemberDatabase.Instance.FindType(name)?.QualifiedName ?? name;

	private static void Inherit(string qualifiedBaseName)
	{
		MemberDatabase.Instance.InheritEvents(qualifiedBaseName, ScopeState.Instance.CurrentNamespace, "", ScopeState.Instance.CurrentTypeName());
		MemberDatabase.Instance.InheritFields(qualifiedBaseName);
	}
}

// The name by which the project records a generic type: "Name", "Name - generic", "Name - generic N" (as PartialTypeCollector keys partial types).
public static class GenericErasure
{
	/// <summary>
	/// Any "&lt;...&gt;" is cut from the name before the count is added. ("List&lt;T&gt;", 1) gives
	/// "List - generic", ("Map", 2) gives "Map - generic 2", and ("Point", 0) gives "Point".
	/// </summary>
	public static string Erase(string typeName, int genericCount)
	{
		int angleIndex = typeName.IndexOf('<');
		if (angleIndex > -1)
			typeName = typeName.Substring(0, angleIndex).TrimEnd();

		if (genericCount == 0)
			return typeName;
		if (genericCount == 1)
			return typeName + " - generic";
		return typeName + " - generic " + genericCount;
	}
}

public static class CodeHelpers
{
	// true when the branch of an #if that starts at startIndex changes the brace depth (opens or closes a type or namespace),
	// so that the other branches must start again from the scope state before it
	public static bool IsActiveBranch(List<string> lines, int startIndex)
	{
		int depth = 0;
		int nesting = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string code = lines[i];
			_g330._g339(ref code, out _);
			code = code.Trim();

			// A nested #if is counted so that its own #else and #endif do not end the scan. The
			// scan ends at this branch's #else, #elif or #endif, or at the end of the file.
			if (code.StartsWith("#if", StringComparison.Ordinal))
				nesting++;
			else if (code.StartsWith("#endif", StringComparison.Ordinal))
			{
				if (nesting == 0)
					break;
				nesting--;
			}
			else if ((code.StartsWith("#else", StringComparison.Ordinal) || code.StartsWith("#elif", StringComparison.Ordinal)) && nesting == 0)
				break;
			else if (code == "{")
				depth++;
			else if (code.StartsWith('}'))
				depth--;
		}
		// Only a line that is exactly "{" opens a level, and a line starting with '}' ("};" too)
		// closes one, so braces must stand on their own lines as LinePreparer puts them. A branch
		// holding "class A" and "{" without its "}" gives depth 1, so true.
		return depth != 0;
	}

	// the value of a constant integer expression (decimal or hexadecimal literals, + - * / % << >> & | ^ ~ and parentheses); the expression itself if it is not one
	public static string EvaluateConstant(string expression)
	{
		int position = 0;
		long value;
		try
		{
			// Precedence follows BinaryOperators from lowest to highest: "1 + 2 * 3" gives 7, and
			// "(1 << 4) | 3" gives 19.
			value = EvaluateBinary(expression, ref position, 0);
		}
		catch (Exception exception) when (exception is FormatException || exception is DivideByZeroException || exception is OverflowException)
		{
			// A parse error, a division by zero or a checked overflow returns the expression
			// unchanged.
			return expression;
		}
		SkipSpaces(expression, ref position);
		// Text left after the value also returns the expression, as with "2 )". Only spaces are
		// skipped, so a tab makes the parse fail.
		return position == expression.Length ? value.ToString(CultureInfo.InvariantCulture) : expression;
	}

	// the qualified name of a project type named in the current namespace; the name itself if the project does not declare it
	public static string QualifyTypeName(string typeName)
	{
		string qualifiedName = TypeDatabase.FindQualifiedName(typeName, ScopeState.Instance.CurrentNamespace);
		return qualifiedName.Length > 0 ? qualifiedName : typeName;
	}

	private static readonly string[][] BinaryOperators = { new[] { "|" }, new[] { "^" }, new[] { "&" }, new[] { "<<", ">>" }, new[] { "+", "-" }, new[] { "*", "/", "%" } };

	private static long EvaluateBinary(string text, ref int position, int level)
	{
		if (level == BinaryOperators.Length)
			return EvaluateUnary(text, ref position);

		long value = EvaluateBinary(text, ref position, level + 1);
		while (true)
		{
			SkipSpaces(text, ref position);
			int at = position;
			// A "|" or "&" followed by the same character is not taken, so "1 || 2" or "1 && 2"
			// stops the parse rather than being read as two bitwise operators.
			string found = Array.Find(BinaryOperators[level], op => string.CompareOrdinal(text, at, op, 0, op.Length) == 0 && !(op.Length == 1 && at + 1 < text.Length && (op == "|" || op == "&") && text[at + 1] == op[0]));
			if (found is null)
				return value;
			position += found.Length;
			long right = EvaluateBinary(text, ref position, level + 1);
			// Only +, - and * are checked. Shifts use the low six bits of the count, so "1 << 64"
			// gives 1, and negation and bitwise operators never throw.
			value = found switch
			{
				"|" => value | right,
				"^" => value ^ right,
				"&" => value & right,
				"<<" => value << (int)right,
				">>" => value >> (int)right,
				"+" => checked(value + right),
				"-" => checked(value - right),
				"*" => checked(value * right),
				"/" => value / right,
				_ => value % right
			};
		}
	}

	private static long EvaluateUnary(string text, ref int position)
	{
		SkipSpaces(text, ref position);
		if (position >= text.Length)
			throw new FormatException();

		char character = text[position];
		if (character == '-' || character == '+' || character == '~')
		{
			position++;
			long operand = EvaluateUnary(text, ref position);
			return character == '-' ? -operand : character == '~' ? ~operand : operand;
		}
		if (character == '(')
		{
			position++;
			long inner = EvaluateBinary(text, ref position, 0);
			SkipSpaces(text, ref position);
			if (position >= text.Length || text[position] != ')')
				throw new FormatException();
			position++;
			return inner;
		}

		int start = position;
		while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
			position++;
		// Digit separators and the u, U, l, L suffixes are removed, so "0xFF_FFul" gives 65535.
		// NumberStyles.None admits no sign or spaces because signs are read as unary operators. A
		// decimal literal above long.MaxValue overflows, and the expression is returned.
		string literal = text.Substring(start, position - start).Replace("_", "").TrimEnd('u', 'U', 'l', 'L');
		if (literal.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			return long.Parse(literal.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		return long.Parse(literal, NumberStyles.None, CultureInfo.InvariantCulture);
	}

	private static void SkipSpaces(string text, ref int position)
	{
		while (position < text.Length && text[position] == ' ')
			position++;
	}
}

// Puts the opening brace of a block on a line of its own ("class A {" becomes "class A" and "{"), as the gathering pass counts braces by line.
public static class LinePreparer
{
	public static void Prepare(List<string> lines)
	{
		for (int i = 0; i < lines.Count; i++)
		{
			string code = lines[i];
			_g330._g339(ref code, out string comment);
			string trimmed = code.TrimEnd();
			// A lone "{", indented or not, is left alone, and so is the inserted line when the
			// loop reaches it. "class A {" becomes "class A" followed by a "{" line, and that
			// brace line takes what _g339 splits off into comment.
			if (trimmed.Length > 1 && trimmed.EndsWith('{') && trimmed.Trim() != "{")
			{
				string indent = _g1963._g1974(code);
				lines[i] = trimmed.Substring(0, trimmed.Length - 1).TrimEnd();
				lines.Insert(i + 1, indent + "{" + (comment.Length > 0 ? " " + _g330._g332 + comment : ""));
			}
		}
	}
}
