global using VariableInfo = LorriVik_Conversion_Logic.VariableDeclaration;
using System;
using System.Collections.Generic;
using System.Text;

// The declarations helpers that CSToJavaDelegates uses on lambda bodies.
internal static class CommonDeclarations
{
	// C# 9 top-level statements: code lines outside of any namespace or type declaration.
	public static bool HasTopLevelStatements(List<string> lines) => SourceInfoPass.IsStatementSnippet(string.Join("\r\n", lines));

	public static string FormatPointer(string symbol) => _g954._g998(symbol);

	// A declaration or statement that opens its block on the same line ('void Foo() {') is split so that
	// the brace stands on its own line, as the main pass expects. Lambdas and initializers stay as they are.
	public static void MakeFunctionDeclarationEndOfLine(ref string line, List<string> lines, int index)
	{
		string code = SymbolCollector.StripLiterals(line).TrimEnd();
		if (code.Length < 2 || !code.EndsWith("{") || code.TrimStart() == "{")
			return;

		string beforeBrace = code.Substring(0, code.Length - 1).TrimEnd();
		if (beforeBrace.Contains("new ") || !beforeBrace.EndsWith(")") && beforeBrace.Trim() != "else" && beforeBrace.Trim() != "try" && beforeBrace.Trim() != "finally" && beforeBrace.Trim() != "do")
			return;

		int braceIndex = line.LastIndexOf('{');
		string comment = line.Substring(braceIndex + 1).Trim();
		string indent = StringUtilities.GetIndent(line);
		line = line.Substring(0, braceIndex).TrimEnd();
		lines.Insert(index + 1, indent + "{" + (comment.Length > 0 ? " " + comment : ""));
	}

	// Qualifies the names of the types declared in the file (ConverterData.LocalVariables) that a lambda
	// body uses, since the body is converted on its own: in C# form, as the body is still C# that the conversion reads.
	public static void QualifyLocalVariables(ref string line, List<string> typeNames)
	{
		foreach (string fullName in typeNames)
		{
			int lastDot = fullName.LastIndexOf('.');
			if (lastDot == -1)
				continue;
			string name = fullName.Substring(lastDot + 1);
			string qualifiedName = fullName;
			for (int index = -1; (index = StringUtilities.IndexOfWord(line, name, index + 1, true)) > -1;)
			{
				char previous = StringUtilities.GetPreviousNonSpaceChar(line, index - 1);
				if (previous == '.' || previous == ':')
					continue;
				line = line.Substring(0, index) + qualifiedName + line.Substring(index + name.Length);
				index += qualifiedName.Length - 1;
			}
		}
	}
}

internal static class StatementAnalysis
{
	// a statement is complete when its brackets are balanced and it ends with ';' or a closing brace
	public static bool IsCompleteStatement(string statement)
	{
		string code = SymbolCollector.StripLiterals(statement).TrimEnd();
		if (code.Length == 0)
			return false;
		int depth = 0;
		foreach (char character in code)
		{
			if (character == '(' || character == '[' || character == '{')
				depth++;
			else if (character == ')' || character == ']' || character == '}')
				depth--;
		}
		return depth == 0 && (code.EndsWith(";") || code.EndsWith("}"));
	}
}

internal static class LineNavigation
{
	// the index of the next line that holds code (not blank, not a directive, not "ignore"; comments skipped if asked), or -1
	public static int GetNextCodeLineIndex(List<string> lines, int startIndex, bool skipComments)
	{
		for (int index = Math.Max(startIndex, 0); index < lines.Count; index++)
		{
			string trimmed = lines[index].Trim();
			if (trimmed.Length == 0 || trimmed == "ignore" || trimmed[0] == '#')
				continue;
			if (skipComments && (trimmed.StartsWith("//") || trimmed.StartsWith("/*") || trimmed.StartsWith("*")))
				continue;
			return index;
		}
		return -1;
	}
}

internal sealed class VariableScope
{
	public static VariableScope Current { get; } = new VariableScope();

	// the innermost local variable of the current member with this name
	public VariableInfo FindVariable(string name)
	{
		VariableInfo found = null;
		foreach (VariableInfo variable in MemberRegistry.Instance.LocalVariables)
		{
			if (variable.Name == name)
				found = variable;
		}
		return found;
	}
}

internal static class NestedMethodState
{
	// a lambda body is converted as lines of its own: nothing of the enclosing line is pending for it
	public static void Reset()
	{
		Copyright_LorriVik_g851._g103();
	}
}

internal static class StringCaseInsensitiveComparisons
{
	// Removes /* */ comments from the code (outside literals) and normalizes the whitespace they leave.
	public static void RemoveCommentsAndNormalizeCasing(ref string code)
	{
		var result = new StringBuilder();
		for (int i = 0; i < code.Length; i++)
		{
			char character = code[i];
			if (character == '"' || character == '\'')
			{
				int start = i;
				bool verbatim = i > 0 && code[i - 1] == '@';
				for (i++; i < code.Length && code[i] != character; i++)
				{
					if (code[i] == '\\' && !verbatim)
						i++;
				}
				result.Append(code, start, Math.Min(i, code.Length - 1) - start + 1);
				continue;
			}
			if (character == '/' && i + 1 < code.Length && code[i + 1] == '*')
			{
				int end = code.IndexOf("*/", i + 2, StringComparison.Ordinal);
				i = end == -1 ? code.Length : end + 1;
				result.Append(' ');
				continue;
			}
			result.Append(character);
		}
		code = result.ToString();
	}
}

internal static class StringFormatting
{
	// Removes '//' comments (when asked) and #region/#endregion lines from the code.
	public static string RemoveCodeCommentsAndRegions(string code, out int numberOfCommentsRemoved, bool removeComments, bool removeBlankLines, string commentPrefix, bool removeRegions)
	{
		numberOfCommentsRemoved = 0;
		var result = new List<string>();
		foreach (string line in StringUtilities.SplitLines(code))
		{
			string trimmed = line.Trim();
			if (removeRegions && (trimmed.StartsWith("#region") || trimmed.StartsWith("#endregion")))
				continue;
			string codeLine = line;
			if (removeComments)
			{
				int commentIndex = FindLineComment(line);
				if (commentIndex > -1 && line.Substring(commentIndex + 2).StartsWith(commentPrefix, StringComparison.Ordinal))
				{
					codeLine = line.Substring(0, commentIndex).TrimEnd();
					numberOfCommentsRemoved++;
				}
			}
			if (removeBlankLines && codeLine.Trim().Length == 0)
				continue;
			result.Add(codeLine);
		}
		return string.Join("\r\n", result);
	}

	private static int FindLineComment(string line)
	{
		for (int i = 0; i < line.Length; i++)
		{
			char character = line[i];
			if (character == '/' && i + 1 < line.Length && line[i + 1] == '/')
				return i;
			if (character == '"' || character == '\'')
			{
				bool verbatim = i > 0 && line[i - 1] == '@';
				for (i++; i < line.Length && line[i] != character; i++)
				{
					if (line[i] == '\\' && !verbatim)
						i++;
				}
			}
		}
		return -1;
	}
}

// CSToJavaDelegates' names for the comment helpers (_g330).
internal static class DeclarationModification
{
	public static string LineCommentStart => _g330._g332;

	public static string LineCommentToken => _g330._g332;

	public static void RemoveEndOfLineComments(ref string line, out string comments) => _g330._g339(ref line, out comments);
}
