using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

// The conversion log as MainPass and the console name it (ConversionDiagnostics in ConversionUtil.cs).
public static class ConversionLog
{
	public static bool IsEnabled => ConversionDiagnostics.IsTraceModeGetter || ConversionDiagnostics.IsOutfittingEnabled;

	public static void LogLine(string line, string stage, string fileName, bool recursive) => ConversionDiagnostics.AddTrace(line, stage, fileName, recursive);

	public static void LogTiming(string fileName, int milliseconds, string stage) => ConversionDiagnostics.AddTiming(fileName, milliseconds, stage);

	public static void Reset()
	{
		ConversionDiagnostics.ClearTimings();
		ConversionDiagnostics.ClearTraces();
	}
}

// The preprocessor condition that applies to the current line (#if/#elif/#else/#endif), so that
// definitions moved to the second output keep their conditions.
public sealed class _g1929
{
	private readonly Stack<(string Outer, string Previous)> levels = new Stack<(string Outer, string Previous)>();

	public string _g1939 { get; private set; } = "";

	/// <summary>
	/// For each open #if the stack keeps the condition outside it and the disjunction of its
	/// branches so far. "#if A" gives "A"; "#elif B" gives "!(A) &amp;&amp; (B)"; "#else" gives
	/// "!((A) || (B))"; "#endif" restores the outer condition. Inside "#if X", a nested "#if Y"
	/// gives "(X) &amp;&amp; (Y)".
	/// </summary>
	public void _g1940(string line)
	{
		// the condition as C++ writes it (#if DEBUG -> #if defined(DEBUG)), as the directive line itself is converted
		if (_g1963._g1979(line, 0, "#if", true, true) || _g1963._g1979(line, 0, "#elif", true, true))
			_g2727._g2733(ref line);

		string directive = line.Trim().TrimStart('#').TrimStart();
		int commentIndex = directive.IndexOf("//", StringComparison.Ordinal);
		if (commentIndex > -1)
			directive = directive.Substring(0, commentIndex).TrimEnd();

		// '(' also ends the keyword, so "#if(DEBUG)" splits into "if" and "(DEBUG)".
		int spaceIndex = directive.IndexOfAny(new[] { ' ', '\t', '(' });
		string keyword = spaceIndex > -1 ? directive.Substring(0, spaceIndex) : directive;
		string condition = spaceIndex > -1 ? directive.Substring(spaceIndex).Trim() : "";

		switch (keyword)
		{
			case "if":
				levels.Push((_g1939, condition));
				_g1939 = Combine(_g1939, condition);
				break;
			case "elif":
				if (levels.Count > 0)
				{
					var (outer, previous) = levels.Pop();
					_g1939 = Combine(outer, "!(" + previous + ") && (" + condition + ")");
					// The union is pushed back so that a later #elif or #else negates every
					// earlier branch, not just the last one.
					levels.Push((outer, "(" + previous + ") || (" + condition + ")"));
				}
				break;
			case "else":
				if (levels.Count > 0)
				{
					// This uses Peek rather than Pop because the level must stay for #endif to
					// restore the outer condition.
					var (outer, previous) = levels.Peek();
					_g1939 = Combine(outer, "!(" + previous + ")");
				}
				break;
			case "endif":
				if (levels.Count > 0)
					_g1939 = levels.Pop().Outer;
				break;
		}
	}

	private static string Combine(string outer, string condition)
	{
		if (outer.Length == 0)
			return condition;
		if (condition.Length == 0)
			return outer;
		return "(" + outer + ") && (" + condition + ")";
	}
}

// Collects the types that the file declares, so that IncludeManager can forward declare them where
// they are used before their declaration.
internal static class SymbolCollector
{
	/// <summary>
	/// Group 3 is the text between the angle brackets, split at commas: "class Map&lt;K, V&gt;"
	/// gives K and V. "record class X" and "record struct X" match through the optional second
	/// keyword.
	/// </summary>
	private static readonly Regex TypeHeader = new Regex(@"^\s*(?:(?:public|private|protected|internal|static|sealed|abstract|partial|unsafe|readonly|ref|new|file)\s+)*(class|struct|interface|enum|record)\s+(?:(?:class|struct)\s+)?(\w+)\s*(<[^>]*>)?");
	private static readonly Regex NamespaceHeader = new Regex(@"^\s*namespace\s+([\w.]+)\s*(;)?");

	public static void Collect(List<string> lines) => Collect(lines, "");

	// fileName: in a folder conversion, the header of the file whose types the other files include
	// (without their namespace: the other files use them unqualified, and include rather than forward declare them)
	public static void Collect(List<string> lines, string fileName)
	{
		var namespaces = new Stack<(string Name, int Depth)>();
		string fileNamespace = "";
		var types = new Stack<(string Name, int Depth)>();
		int depth = 0;

		foreach (string line in lines)
		{
			Match namespaceMatch = NamespaceHeader.Match(line);
			if (namespaceMatch.Success)
			{
				// A file-scoped namespace (group 2 is its ';') has no braces, so it is kept apart
				// instead of being pushed with a depth.
				if (namespaceMatch.Groups[2].Success)
					fileNamespace = namespaceMatch.Groups[1].Value;
				else
					namespaces.Push((namespaceMatch.Groups[1].Value, depth));
			}
			else
			{
				Match typeMatch = TypeHeader.Match(line);
				if (typeMatch.Success)
				{
					string namespaceName = fileNamespace;
					// A Stack enumerates from the innermost level outwards, so each name is
					// prefixed. Inside "namespace A" then "namespace B" this gives "A.B".
					// Containing types are joined the same way.
					foreach (var enclosing in namespaces)
						namespaceName = namespaceName.Length > 0 ? enclosing.Name + "." + namespaceName : enclosing.Name;
					string containingType = "";
					foreach (var enclosing in types)
						containingType = containingType.Length > 0 ? enclosing.Name + "." + containingType : enclosing.Name;

					List<string> typeParameters = null;
					if (typeMatch.Groups[3].Success)
					{
						typeParameters = new List<string>();
						foreach (string parameter in typeMatch.Groups[3].Value.Trim('<', '>').Split(','))
							typeParameters.Add(parameter.Trim());
					}

					bool isEnum = typeMatch.Groups[1].Value == "enum";
					string typeName = typeMatch.Groups[2].Value;
					if (fileName.Length > 0)
						IncludeManager.AddFolderType(fileName, folderPrefix => new TypeIncludeInfo(typeName, fileName, folderPrefix, "", containingType, isEnum || containingType.Length > 0, typeParameters));
					else
					{
						ExistenceChecker.Instance.Add((namespaceName.Length > 0 ? namespaceName + "." : "") + (containingType.Length > 0 ? containingType + "." : "") + typeMatch.Groups[2].Value);
						IncludeManager.AddType(new TypeIncludeInfo(typeName, fileName, "", namespaceName, containingType, isEnum || containingType.Length > 0, typeParameters));
					}
					// A header ending with ';' and holding no '{', such as "record Point(int X,
					// int Y);", has no body and opens no scope. Literals and comments are stripped
					// first so a ';' inside them does not count.
					string headerCode = StripLiterals(line).TrimEnd();
					if (!headerCode.EndsWith(";", StringComparison.Ordinal) || headerCode.IndexOf('{') > -1)
						types.Push((typeMatch.Groups[2].Value, depth));
				}
			}

			// Braces are counted after the header test, so a type is pushed with the depth before
			// its own '{'. It is popped when the matching '}' brings the depth back: a type at
			// depth 1 goes to 2 at its '{' and is popped when '}' returns to 1.
			foreach (char character in StripLiterals(line))
			{
				if (character == '{')
					depth++;
				else if (character == '}')
				{
					depth--;
					while (types.Count > 0 && types.Peek().Depth >= depth)
						types.Pop();
					while (namespaces.Count > 0 && namespaces.Peek().Depth >= depth)
						namespaces.Pop();
				}
			}
		}
	}

	// the code of a line without string and character literals and without its trailing comment
	internal static string StripLiterals(string line)
	{
		var code = new StringBuilder();
		for (int i = 0; i < line.Length; i++)
		{
			char character = line[i];
			if (character == '/' && i + 1 < line.Length && line[i + 1] == '/')
				break;
			// The closing quote ends the inner loop and continue steps past it; an unterminated
			// literal runs to the end of the line. "Write('{');" leaves "Write();", so that brace
			// is not counted. A backslash skips the next character unless the literal follows '@'.
			if (character == '"' || character == '\'')
			{
				bool verbatim = i > 0 && line[i - 1] == '@';
				for (i++; i < line.Length && line[i] != character; i++)
				{
					if (line[i] == '\\' && !verbatim)
						i++;
				}
				continue;
			}
			code.Append(character);
		}
		return code.ToString();
	}
}

// Layout helpers of the main pass: the indent unit and the state kept per #if branch.
internal static class CodeLayout
{
	public static string Indent => Formatting.Indentation;

	// Each branch of an #if block starts from the state the converter had at the #if (both branches are
	// converted and kept as directives); after #endif the state of the last branch goes on.
	public static void HandleDirective(string directive, List<string> lines, int lineIndex, Stack<ConverterData> directiveData, ref ConverterData instanceData, Stack<ScopeStack> directiveScopes)
	{
		string keyword = directive.TrimStart('#').TrimStart();
		if (keyword.StartsWith("if", StringComparison.Ordinal) && (keyword.Length == 2 || !char.IsLetterOrDigit(keyword[2])))
		{
			// The state at #if is saved. Each #elif and #else starts again from it, and Peek keeps
			// it for later branches.
			directiveData.Push(instanceData.Owner);
			directiveScopes.Push(ScopeStack.Instance.Clone);
		}
		else if (keyword.StartsWith("elif", StringComparison.Ordinal) || keyword.StartsWith("else", StringComparison.Ordinal))
		{
			if (directiveData.Count > 0)
			{
				instanceData = directiveData.Peek().Owner;
				ScopeStack.Restore(directiveScopes);
			}
		}
		else if (keyword.StartsWith("endif", StringComparison.Ordinal))
		{
			if (directiveData.Count > 0)
			{
				// #endif drops the saved state without restoring it, so the state of the last
				// branch goes on.
				directiveData.Pop();
				directiveScopes.Pop();
			}
		}
	}
}

// Output state shared by the main pass and the front end.
public static class OutputState
{
	// the definitions output (.cpp) is written only when it has code
	public static bool IsSourceOnly { get; set; }

	public static string PendingHeaderText { get; set; } = "";
}

// MainPass's names for HeaderFileGenerator.
internal static class HeaderBuilder
{
	public static string BuildIncludes(string path, ConversionType includeTracker, bool needsMathDefines, bool separateDefinitions) => HeaderFileGenerator.GetFileIncludes(path, includeTracker, needsMathDefines, separateDefinitions);

	public static string BuildPreamble(bool separateDefinitions) => HeaderFileGenerator.GetCodeBetweenIncludesAndNamespace(separateDefinitions);

	// the definitions (.cpp) include their declarations (.h) first
	public static string BuildHeaderIncludes(string path)
	{
		string ownHeader = path.Length > 0 ? "#include \"" + Formatting._g2495(System.IO.Path.GetFileNameWithoutExtension(path)) + "\"\r\n" : "";
		string includes = HeaderFileGenerator.GetFileIncludes(path);
		string deferredIncludes = IncludeManager.DeferredIncludes;
		// With no own header and no deferred includes, the include text is returned unchanged.
		// Otherwise an empty include list becomes a single line break.
		if (ownHeader.Length == 0 && deferredIncludes.Length == 0)
			return includes;
		return ownHeader + deferredIncludes + (includes.Length > 0 ? includes : "\r\n");
	}
}

// The C++ names of the integer types that the conversion writes as one-word placeholders
// (TypeConversion, Copyright_LorriVik_g1426, ConverterData), put in when the main pass finishes a file.
internal static class CoreTypeNames
{
	/// <summary>
	/// C# long and ulong are 64-bit, while a C++ long may be 32-bit. Hence "long long" and
	/// "unsigned long long".
	/// </summary>
	private static readonly (string Placeholder, string CppName)[] Names =
	{
		("TangibleCoreTempUnsignedChar", "unsigned char"),
		("TangibleCoreTempSignedChar", "signed char"),
		("TangibleCoreTempUnsignedShort", "unsigned short"),
		("TangibleCoreTempUnsignedInt", "unsigned int"),
		("TangibleCoreTempUnsignedLong", "unsigned long long"),
		("TangibleCoreTempLong", "long long")
	};

	public static string Replace(string code)
	{
		// A single search spares the six replacements when the code holds no placeholder.
		if (code.IndexOf("TangibleCoreTemp", StringComparison.Ordinal) == -1)
			return code;
		foreach (var (placeholder, cppName) in Names)
			code = code.Replace(placeholder, cppName);
		return code;
	}

	public static void Replace(ref string sourceOutput, ref string headerOutput)
	{
		sourceOutput = Replace(sourceOutput);
		headerOutput = Replace(headerOutput);
	}
}
