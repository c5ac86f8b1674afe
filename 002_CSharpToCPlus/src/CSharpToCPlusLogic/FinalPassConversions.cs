global using Timer = ConversionDiagnostics;
global using IncludeGuardMethods = cppConversion;

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

// The line conversions of the final pass (FinalPass.Execute), run over the C++ text that the main pass wrote.

internal static class cppConversion
{
	/// <summary>
	/// Removing this marker (see ConvertCommentedLine and the loop below) turns a preserved
	/// block-comment line back into a plain line comment.
	/// </summary>
	private const string MultilinePreserveMarker = "//Tangible multiline preserve";

	/// <summary>
	/// A character literal needs at least one character inside the quotes. An escaped quote such as
	/// \" does not end a string literal.
	/// </summary>
	private static readonly Regex StringOrCharLiteral = new Regex(@"(?<prefix>u8|[LuUR])?(?<literal>""(?:[^""\\]|\\.)*""|'(?:[^'\\]|\\.)+')");
	/// <summary>
	/// The lookbehind skips parentheses that follow a name, ')', ']' or '&gt;', so a call such as
	/// "f(int)" is left alone. For example, "(int)x.Length" becomes
	/// "static_cast&lt;int&gt;(x.Length)" and "(double)-a[i]" becomes
	/// "static_cast&lt;double&gt;(-a[i])".
	/// </summary>
	private static readonly Regex CStyleCast = new Regex(@"(?<![\w\)\]>])\((?<type>(?:unsigned |signed )?(?:int|double|float|char|wchar_t|char8_t|char16_t|char32_t|bool|short|long long|long|TangibleCoreTemp\w+))\)\s*(?<operand>-?[\w\.]+(?:::[\w\.]+)*(?:\([^()]*\)|\[[^\[\]]*\])*)");

	public static string ManualCheckText
	{
		get
		{
			return " TODO TASK: check which declarations of this module need to be exported";
		}
	}

	// A trailing comment that starts a preserved block comment: the following preserved lines are made line comments up to the block's end.
	public static void ContinueTrailingComment(ref string line, List<string> lines, int lineIndex, ref string commentClause)
	{
		// The comment clause holds the comment text without its leading "//", so the marker is
		// compared without its first two characters.
		string marker = MultilinePreserveMarker.Substring(2);
		if (commentClause.StartsWith(marker))
		{
			commentClause = commentClause.Substring(marker.Length).Trim();
			if (commentClause.StartsWith("/*"))
				commentClause = commentClause.Substring(2);
			bool closed = commentClause.EndsWith("*/");
			commentClause = commentClause.Replace("*/", "").TrimEnd();
			for (int i = lineIndex + 1; !closed && i < lines.Count && lines[i].TrimStart().StartsWith(MultilinePreserveMarker); i++)
			{
				closed = lines[i].Contains("*/");
				lines[i] = lines[i].Replace(MultilinePreserveMarker, "//").Replace("*/", "").TrimEnd();
			}
		}

		// a line comment ending in a backslash would swallow the next line in C++
		if (commentClause.EndsWith('\\'))
			commentClause += ".";
	}

	public static bool IsTemplateParameterLine(string line)
	{
		string trimmed = line.Trim();
		return trimmed.StartsWith('<') && trimmed.EndsWith('>');
	}

	// C# implicitly typed locals
	public static void ConvertVariables(ref string line)
	{
		// Only at the start of a statement: "var x = 1;" becomes "auto x = 1;".
		line = Regex.Replace(line, @"^(\s*(?:const\s+)?)var(\s+\w+\s*=)", "$1auto$2");
		line = Regex.Replace(line, @"(\bfor\s*\(\s*)var(\s)", "$1auto$2");
	}

	// unprefixed string and character literals get the prefix of the chosen character type
	public static void ConvertStringLiterals(ref string line)
	{
		string prefix = LiteralPrefix;
		// An empty prefix (std::string, or any type not listed in LiteralPrefix) or a line without
		// quotes needs no work.
		if (prefix.Length == 0 || line.IndexOf('"') == -1 && line.IndexOf('\'') == -1)
			return;

		string text = line;
		line = StringOrCharLiteral.Replace(text, match =>
		{
			// a standard exception takes a narrow message: its literal stays as the main pass's thrown-argument code left it, without the prefix given to a library argument
			Match exceptionType = Regex.Match(text.Substring(0, match.Index), @"(std::\w+)\(\s*$");
			if (exceptionType.Success && Copyright_LorriVik_g386._g389(exceptionType.Groups[1].Value) && match.Groups["prefix"].Value != "R" && text.Substring(match.Index + match.Length).TrimStart().StartsWith(')'))
				return match.Groups["literal"].Value;
			// A literal that already has a prefix, or that follows a letter, digit or '_', is kept
			// as it is.
			if (match.Groups["prefix"].Success || (match.Index > 0 && (char.IsLetterOrDigit(text[match.Index - 1]) || text[match.Index - 1] == '_')))
				return match.Value;
			return prefix + match.Value;
		});
	}

	private static string LiteralPrefix
	{
		get
		{
			switch (Options.Current.CharType)
			{
				case CharType.StdWString:
					return "L";
				case CharType.StdU8String:
					return "u8";
				case CharType.StdU16String:
					return "u";
				case CharType.StdU32String:
					return "U";
				default:
					return "";
			}
		}
	}

	// C# operators without a C++ counterpart ('>>>' closing nested type arguments stays)
	public static void ConvertOperators(ref string line)
	{
		// The next search starts two characters after the match. This still finds a later ">>>"
		// after one '>' has been removed.
		for (int index = _g1963._g2002(line, ">>>", 0, true); index > -1; index = _g1963._g2002(line, ">>>", index + 2, true))
		{
			// Removing the first '>' turns ">>>" into ">>".
			if (_g304._g328(line, index + 2) == -1)
				line = line.Remove(index, 1);
		}
	}

	// C-style casts to built-in types become static_cast
	public static void ConvertCastExpressions(ref string line, List<string> lines, int lineIndex)
	{
		// Comment lines and lines without '(' cannot hold a cast.
		if (line.IndexOf('(') == -1 || line.TrimStart().StartsWith("//"))
			return;

		line = CStyleCast.Replace(line, match => "static_cast<" + match.Groups["type"].Value + ">(" + match.Groups["operand"].Value + ")");
	}

	// the underlying type of an enum: C# type keywords to C++ type names
	public static void ConvertEnumExtensionTypes(ref string line)
	{
		// "enum class Color : byte" becomes "enum class Color : unsigned char". Type names that
		// are not in EnumBaseTypes, such as int and short, are kept.
		Match match = Regex.Match(line, @"^(\s*(?:\w+\s+)*enum\s+(?:class\s+|struct\s+)?\w+\s*:\s*)(\w+)(.*)$");
		if (match.Success && EnumBaseTypes.TryGetValue(match.Groups[2].Value, out string cppType))
			line = match.Groups[1].Value + cppType + match.Groups[3].Value;
	}

	private static readonly Dictionary<string, string> EnumBaseTypes = new Dictionary<string, string>()
	{
		{"byte", "unsigned char"},
		{"sbyte", "signed char"},
		{"ushort", "unsigned short"},
		{"uint", "unsigned int"},
		{"long", "long long"},
		{"ulong", "unsigned long long"}
	};

	// C# enums are scoped: they become enum classes
	public static void ConvertEnumTypes(ref string line)
	{
		// The lookahead leaves "enum class" and "enum struct" alone, so running this twice changes
		// nothing.
		line = Regex.Replace(line, @"^(\s*(?:export\s+)?)enum\s+(?!class\b|struct\b)(\w)", "$1enum class $2");
	}

	// interface leftovers become abstract classes; notes whether the code uses the std string literal suffix
	public static void ConvertInterfaces(ref string line, ref bool requiresStringLiterals)
	{
		line = Regex.Replace(line, @"^(\s*(?:export\s+)?)interface\s+(\w)", "$1class $2");

		// The flag is set when a literal ends in the s suffix ("abc"s). Once set, it stays set.
		if (!requiresStringLiterals && Regex.IsMatch(line, @"""s\b"))
			requiresStringLiterals = true;
	}

	public static void ConvertNull(ref string line)
	{
		if (line.Contains("null"))
			line = ReplaceWordOutsideLiterals(line, "null", "nullptr");
	}

	// commented-out lines keep the C++ type names too
	public static void ConvertFlaggedLine(ref string line)
	{
		csTypeNames.ConvertTypeNames(ref line);
	}

	public static string AddIncludeGuards(string text, string filePath)
	{
		string name = pathHelper.GetNameFromPath(filePath);
		string extension = Path.GetExtension(filePath ?? "");
		// For example, "Point.h" gives POINT_H. An empty or null path gives SNIPPET_H. Any
		// character that isn't a word character becomes '_'.
		string guard = Regex.Replace((name.Length > 0 ? name : "SNIPPET") + (extension.Length > 0 ? extension : ".h"), @"[^\w]", "_").ToUpperInvariant();
		// A C++ identifier cannot start with a digit, so "3d.h" gives _3D_H.
		if (char.IsDigit(guard[0]))
			guard = "_" + guard;

		// Trailing line breaks are trimmed, so exactly one blank line comes before #endif. Lines
		// end in CRLF.
		return "#ifndef " + guard + "\r\n#define " + guard + "\r\n\r\n" + text.TrimEnd('\r', '\n') + "\r\n\r\n#endif\r\n";
	}

	internal static string ReplaceWordOutsideLiterals(string line, string word, string replacement) => CodeText.ReplaceWord(line, word, replacement, true, true);
}

// using directives, namespace aliases and imports left in the C++ text
internal static class csImport
{
	public static void ConvertUsingDirectives(ref string line, List<string> lines, int lineIndex)
	{
		// "using System.Text;" becomes "using namespace System::Text;". "using namespace", "using
		// static" and alias directives do not match.
		Match match = Regex.Match(line, @"^(\s*)using\s+(?!namespace\b|static\b)([\w\.:]+)\s*;(.*)$");
		if (match.Success)
			line = match.Groups[1].Value + "using namespace " + match.Groups[2].Value.Replace(".", "::") + ";" + match.Groups[3].Value;
	}

	public static void ConvertNamespaceAliases(ref string line, List<string> lines, int lineIndex)
	{
		Match match = Regex.Match(line, @"^(\s*namespace\s+\w+\s*=\s*)([\w\.:]+)(\s*;.*)$");
		if (match.Success)
			line = match.Groups[1].Value + match.Groups[2].Value.Replace(".", "::") + match.Groups[3].Value;
	}

	// there is no System namespace in C++: such using directives are dropped
	public static void RemoveUsingDirectives(ref string line, List<string> lines, int lineIndex)
	{
		// Only a line holding nothing but the directive is matched. A trailing comment keeps the
		// line.
		if (Regex.IsMatch(line, @"^\s*using\s+namespace\s+(System|Microsoft)(::\w+)*\s*;\s*$"))
			line = "ignore";
	}

	public static void ConvertImports(ref string line, List<string> lines, int lineIndex)
	{
		ImportTracker.FinishStaticImports(ref line);
		ImportTracker.RemoveRedundantQualifiers(ref line);
	}
}

internal static class csProperty
{
	/// <summary>
	/// Matches lines such as "get;", "{ get; private set; }" and "{ get; init; }". The braces are
	/// optional.
	/// </summary>
	private static readonly Regex AccessorsOnly = new Regex(@"^\s*\{?\s*((public|protected|private|internal)\s+)?(get|set|init)\s*;\s*(((public|protected|private|internal)\s+)?(get|set|init)\s*;\s*)?\}?\s*$");

	// a line holding nothing but auto-property accessors is dropped: the property is already a field
	public static bool TryConvertProperty(string line, List<string> lines, ref int index, string commentClause)
	{
		return AccessorsOnly.IsMatch(line);
	}

	// C# generic constraints have no C++ form
	public static void ConvertGenerics(ref string line)
	{
		if (line.TrimStart().StartsWith("//"))
			return;

		// "class A : B where T : C {" becomes "class A : B {". Group 2 keeps the opening brace.
		Match match = Regex.Match(line, @"^(\s*(?:template\s*<.*>\s*)?(?:\w+\s+)*(?:class|struct)\s+\w+[^:]*?(?::[^{]*?)?)\s+where\s+\w+\s*:.*?(\s*\{?\s*)$");
		if (match.Success)
			line = match.Groups[1].Value + match.Groups[2].Value;
	}

	public static void ReplaceDigitSeparators(ref string line, char separator, char replacement)
	{
		// C++ has no decimal or double literal suffix ("9.99m" -> "9.99", "2.0d" -> "2.0"); f, L, U and UL are C++ suffixes too and stay
		line = Regex.Replace(line, @"(?<=^(?:[^""]*""[^""]*"")*[^""]*)(?<![\w'.])(\d[\d" + Regex.Escape(separator.ToString()) + @"]*(?:\.\d+)?(?:[eE][+-]?\d+)?)[mMdD]\b", "$1");
		// Without a separator there are no digit groups to rewrite.
		if (line.IndexOf(separator) == -1)
			return;

		// With separator '_' and replacement '\'', "1_000_000" becomes "1'000'000".
		line = Regex.Replace(line, @"(?<![\w""'.])(0[xX][0-9A-Fa-f" + Regex.Escape(separator.ToString()) + @"]+|0[bB][01" + Regex.Escape(separator.ToString()) + @"]+|\d[\d" + Regex.Escape(separator.ToString()) + @"]*)",
			match => match.Value.Replace(separator, replacement));
	}
}

// declaration lines: pointer declarations sharing one type are split, reflection lines are left as they are
internal static class convert
{
	/// <summary>
	/// Groups: indent; type ending in '*'; first name with an optional initializer; the remaining
	/// names; trailing text. An initializer may not contain parentheses or commas.
	/// </summary>
	private static readonly Regex PointerDeclaration = new Regex(@"^(\s*)((?:static\s+|const\s+|inline\s+)*[\w:]+(?:<[^;=()]*>)?\s*\*)\s*(\w+(?:\s*=\s*[^,;()]+)?)\s*,\s*([^;]+);(.*)$");

	public static void ConvertDeclaration(ref string line, out string separatedWithCommaClause, out bool isReflectionType, out bool firstConvertedTypeKeywordIsAuto)
	{
		separatedWithCommaClause = "";
		isReflectionType = line.Contains("typeid(");
		// The line holds only the type keyword "auto".
		firstConvertedTypeKeywordIsAuto = line.Trim() == "auto";

		if (firstConvertedTypeKeywordIsAuto)
		{
			line = line.TrimEnd() + " ";
			return;
		}

		// "T* a, b;" declares b as a T in C++: each name gets its own declaration
		Match match = PointerDeclaration.Match(line);
		// Return statements and comments are excluded.
		if (match.Success && !line.TrimStart().StartsWith("return ") && !line.TrimStart().StartsWith("//"))
		{
			string type = match.Groups[2].Value;
			// For example, "Node* a, b;" becomes "Node* a;" and the separated clause becomes
			// "Node* b;".
			line = match.Groups[1].Value + type + " " + match.Groups[3].Value.Trim() + ";" + match.Groups[5].Value;
			foreach (string name in match.Groups[4].Value.Split(','))
			{
				// A leading '*' is stripped from each name, so "*b" is not declared as "Node* *b".
				separatedWithCommaClause += (separatedWithCommaClause.Length > 0 ? " " : "") + type + " " + name.Trim().TrimStart('*').Trim() + ";";
			}
		}
	}

	// commented-out C# generic constraints are dropped
	public static bool SkipTemplateLine(List<string> lines, string line, int lineIndex)
	{
		string text = line.TrimStart().TrimStart('/').TrimStart();
		// A ';' marks a statement, not a constraint, so that line is kept.
		return text.StartsWith("where ") && text.IndexOf(':') > -1 && text.IndexOf(';') == -1;
	}
}

internal static class csMethods
{
	// C# method modifiers that C++ lacks
	public static void ConvertMethodDeclaration(ref string line)
	{
		if (line.IndexOf('(') == -1 || line.TrimStart().StartsWith("//"))
			return;

		// "public async Task f(" becomes "public Task f(". The lookahead requires a return type
		// and a name followed by '('.
		line = Regex.Replace(line, @"^(\s*(?:(?:public|protected|private|static|virtual|inline|const|explicit)\s+)*)(?:(?:async|unsafe|partial|extern)\s+)+(?=[\w:<>]+[\s\*&]+[\w:~]+\s*\()", "$1");
	}
}

internal static class csMacros
{
	public static bool IsMacroLine(string line)
	{
		string trimmed = line.TrimStart();
		// An all-capitals name directly followed by '(' is taken to be a macro call.
		return trimmed.StartsWith('#') || Regex.IsMatch(trimmed, @"^[A-Z_][A-Z0-9_]*\s*\(");
	}
}

internal static class csStaticItems
{
	// readonly fields are const in C++
	public static void ConvertStaticItems(ref string line, List<string> lines, int lineIndex)
	{
		if (line.Contains("readonly"))
			line = Regex.Replace(line, @"^(\s*(?:(?:public|protected|private|static|inline)\s+)*)readonly\s+(?!struct\b|record\b|ref\b)", "$1const ");
	}
}

internal static class CsNonReadOnlyProperty
{
	// "T Name { get; set; } = value;" is a field with an initializer
	public static void ApplyAutoInitAndAssignFromPublicAccessorSupport(ref string line)
	{
		// Both get and set or init are required, so a get-only property is not matched. "int Count
		// { get; set; } = 5;" becomes "int Count = 5;".
		Match match = Regex.Match(line, @"^(.*\S)\s*\{\s*(?:(?:public|protected|private|internal)\s+)?get\s*;\s*(?:(?:public|protected|private|internal)\s+)?(?:set|init)\s*;\s*\}\s*(=\s*[^;]+)?;?(.*)$");
		if (match.Success)
			line = match.Groups[1].Value + (match.Groups[2].Success ? " " + match.Groups[2].Value.Trim() : "") + ";" + match.Groups[3].Value;
	}
}

// the placeholders that the type conversions write for the C++ built-in type names
internal static class csTypeNames
{
	private static readonly Dictionary<string, string> PlaceholderTypeNames = new Dictionary<string, string>()
	{
		{"TangibleCoreTempUnsignedLong", "unsigned long long"},
		{"TangibleCoreTempUnsignedInt", "unsigned int"},
		{"TangibleCoreTempUnsignedShort", "unsigned short"},
		{"TangibleCoreTempUnsignedChar", "unsigned char"},
		{"TangibleCoreTempSignedChar", "signed char"},
		{"TangibleCoreTempLong", "long long"}
	};

	// the conversion writes the wide string, character and stream names; the chosen character type (Options.CharType) replaces them
	private static readonly string[] WideNames = { "std::wstring", "wchar_t", "std::to_wstring", "std::wcout", "std::wcin", "std::wcerr", "std::wostringstream", "std::wistringstream", "std::wstringstream" };
	/// <summary>
	/// Each array pairs with WideNames by index. The shorter arrays replace only the string and
	/// character names, so the wide stream names stay. StdWString has no entry, so nothing is
	/// replaced for it.
	/// </summary>
	private static readonly Dictionary<CharType, string[]> CharacterTypeNames = new Dictionary<CharType, string[]>()
	{
		{CharType.StdString, new[] { "std::string", "char", "std::to_string", "std::cout", "std::cin", "std::cerr", "std::ostringstream", "std::istringstream", "std::stringstream" }},
		{CharType.StdU8String, new[] { "std::u8string", "char8_t" }}, // these have no streams of their own
		{CharType.StdU16String, new[] { "std::u16string", "char16_t" }},
		{CharType.StdU32String, new[] { "std::u32string", "char32_t" }}
	};

	public static void ConvertTypeNames(ref string line)
	{
		ConvertCharacterType(ref line);
		if (line.IndexOf("TangibleCoreTemp", StringComparison.Ordinal) == -1)
			return;

		foreach (KeyValuePair<string, string> placeholder in PlaceholderTypeNames)
		{
			line = line.Replace(placeholder.Key, placeholder.Value);
		}
	}

	private static void ConvertCharacterType(ref string line)
	{
		if (!CharacterTypeNames.TryGetValue(Options.Current.CharType, out string[] names) || (line.IndexOf("std::w", StringComparison.Ordinal) == -1 && line.IndexOf("wchar_t", StringComparison.Ordinal) == -1))
			return;

		// names must never be longer than WideNames.
		for (int i = 0; i < names.Length; i++)
			line = cppConversion.ReplaceWordOutsideLiterals(line, WideNames[i], names[i]);
	}
}

internal static class common
{
	// block comments that the clean-up stage preserved as line comments are restored
	public static void ConvertCommentedLine(ref string line, ref string commentClause)
	{
		int markerIndex = line.IndexOf("//Tangible multiline preserve", StringComparison.Ordinal);
		if (markerIndex > -1)
			line = line.Remove(markerIndex, "//Tangible multiline preserve".Length);
	}
}

internal static class csDocComments
{
	// C# XML documentation comments become Doxygen commands
	public static void FormatCppDocCommentForDoxygen(ref string line)
	{
		if (!line.TrimStart().StartsWith("///"))
			return;

		line = Regex.Replace(line, @"<summary>|</summary>|<remarks>|</remarks>", "");
		// A param element that opens and closes on one line is handled first. The next replacement
		// handles an element that continues onto later lines.
		line = Regex.Replace(line, @"<param name=""(\w+)"">(.*?)</param>", @"\param $1 $2");
		line = Regex.Replace(line, @"<param name=""(\w+)"">", @"\param $1 ");
		line = Regex.Replace(line, @"<returns>(.*?)</returns>", @"\return $1");
		line = Regex.Replace(line, @"<returns>", @"\return ");
		line = Regex.Replace(line, @"<exception cref=""([\w\.]+)"">", @"\throws $1 ");
		line = Regex.Replace(line, @"<see cref=""([\w\.]+)""\s*/>", "$1");
		// Closing tags are removed last, after the one-line forms have used them.
		line = Regex.Replace(line, @"</param>|</returns>|</exception>", "");
		line = line.TrimEnd();
	}
}

internal static class csExperimental
{
	// whole-text clean-ups: blank line runs are collapsed and empty statements removed
	public static void ApplyExperimentalConversions(ref string code)
	{
		// Three or more blank lines become two. The lines in between may hold only spaces or tabs.
		code = Regex.Replace(code, @"(\r\n[ \t]*){3,}\r\n", "\r\n\r\n\r\n");
		// A "};;" at the end of a line becomes "};".
		code = Regex.Replace(code, @"\};;(\r\n|$)", "};$1");
	}
}

internal static class pathHelper
{
	public static string GetNameFromPath(string path)
	{
		return Path.GetFileNameWithoutExtension(path ?? "");
	}
}

internal static class FileNameMethods
{
	public static string GetBaseFileName(string path) => pathHelper.GetNameFromPath(path);
}
