/*
 * Collects the pieces of a type declaration, merges further pieces into it, and prints the
 * combined type inside its namespace blocks. Small holder classes keep enum members, interpolation
 * positions and groups of adjacent struct nodes. StringInterpolationConverter rewrites each $"..."
 * literal in a line into a String.Format call with numbered placeholders, joining following lines
 * when a literal spans them. A TypeDeclarationInfo is constructed once, takes any number of Merge
 * calls, and then Build returns the text along with the stored file path and encoding. The
 * converter and its scanners stop early when AppCore.CancelRequested is set.
 */
#nullable disable
#pragma warning disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// This class stores type declaration info.
/// </summary>
internal sealed class TypeDeclarationInfo
{
	private readonly List<string> _headerLines;
	private readonly List<string> _leadingLines;
	private readonly List<string> _baseTypes;
	private readonly Encoding _encoding;
	private readonly string _filePath;
	private readonly TypeKind _node;

	/// <summary>
	/// Copying a Stack through its IEnumerable constructor reverses the order, so the first
	/// namespace pushed by the caller is popped first in Build, which makes it the outermost block.
	/// </summary>
	private readonly Stack<string> _namespaces;
	private readonly List<string> _bodyLines;

	private string _declarationLine;
	private string _typeParameters;
	private string _constraints;
	private bool _baseClassMoved = false;

	public TypeDeclarationInfo(TypeKind node, string declarationLine, string typeParameters, string constraints, List<string> headerLines, List<string> leadingLines, string baseTypes, List<string> bodyLines, Stack<string> namespaces, string filePath, Encoding encoding)
	{
		_node = node;
		_declarationLine = declarationLine;
		_typeParameters = typeParameters;
		_constraints = constraints;
		_headerLines = new List<string>(headerLines);
		_leadingLines = new List<string>(leadingLines);
		_bodyLines = new List<string>(bodyLines);
		_namespaces = new Stack<string>(namespaces);
		_filePath = filePath;
		_encoding = encoding;

		_baseTypes = new List<string>();
		// An empty string leaves the list empty; otherwise each comma part from _g1963._g1999 is
		// trimmed and kept.
		if (baseTypes.Length > 0)
		{
			foreach (string baseType in _g1963._g1999(baseTypes, ',', false))
			{
				_baseTypes.Add(baseType.Trim());
			}
		}
	}

	public void Merge(string declarationLine, string typeParameters, string constraints, List<string> headerLines, List<string> leadingLines, string baseTypes, List<string> bodyLines)
	{
		// The longer trimmed declaration line wins, while type parameters and constraints are only
		// filled in when still empty.
		int newLength = declarationLine.AsSpan().Trim().Length;
		int currentLength = _declarationLine.AsSpan().Trim().Length;
		if (newLength > currentLength)
			_declarationLine = declarationLine;

		if (_typeParameters.Length == 0)
			_typeParameters = typeParameters;

		if (_constraints.Length == 0)
			_constraints = constraints;

		foreach (string headerLine in headerLines)
		{
			// Empty lines and lines matching _g1963._g1979 are always appended; any other line is
			// skipped if an identical one is already stored.
			if (headerLine.Length == 0 || _g1963._g1979(headerLine, 0, _g330._g332, true, true) || !_headerLines.Contains(headerLine))
				_headerLines.Add(headerLine);
		}

		foreach (string leadingLine in leadingLines)
		{
			if (leadingLine.Length == 0 || _g1963._g1979(leadingLine, 0, _g330._g332, true, true) || !_leadingLines.Contains(leadingLine))
				_leadingLines.Add(leadingLine);
		}

		if (baseTypes.Length > 0)
		{
			foreach (string baseType in _g1963._g1999(baseTypes, ',', false))
			{
				if (!_baseTypes.Contains(baseType.Trim()))
				{
					// At most one reorder happens: if the first stored base type is an interface
					// and the incoming one is not, the incoming one is put in front. The generic
					// count of the incoming type is used for both IsInterface checks.
					if (!_baseClassMoved && _baseTypes.Count > 0)
					{
						int genericCount;

						if (_g1963._g1980(baseType, baseType.Length - 1, '>', true))
						{
							int closeIndex = baseType.LastIndexOf('>');
							int openIndex = _g304._g328(baseType, closeIndex);

							if (openIndex > -1)
								genericCount = _g1512.Copyright_LorriVik_g1521(baseType.Substring(openIndex).TrimEnd());
							else
								genericCount = 0;
						}
						else
							genericCount = 0;

						if (StatementSupport.IsInterface(_baseTypes[0], genericCount) && !StatementSupport.IsInterface(baseType, genericCount))
						{
							_baseTypes.Insert(0, baseType);
							_baseClassMoved = true;
						}
						else
							_baseTypes.Add(baseType.Trim());
					}
					else
						_baseTypes.Add(baseType.Trim());
				}
			}
		}

		// The extra "\r\n" entry becomes a blank line between the merged body parts, because Build
		// already puts a line break before every entry.
		_bodyLines.Add("\r\n");
		_bodyLines.AddRange(bodyLines);
	}

	public string Build(string unused, out string filePath, out Encoding encoding)
	{
		int namespaceCount = _namespaces.Count;

		var builder = new StringBuilder();

		foreach (string headerLine in _headerLines)
		{
			builder.Append("\r\n" + headerLine);
		}

		// Popping drains the stack, which is why namespaceCount is read before this loop for the
		// closing braces.
		int depth = 0;
		while (_namespaces.Count > 0)
		{
			string namespaceName = _namespaces.Pop();
			depth += 1;
			string indent;
			if (depth == 1)
				indent = "";
			else
				indent = _g1963.Copyright_LorriVik_g2026(depth - 1);

			builder.Append("\r\n" + indent + "namespace " + namespaceName);
			builder.Append("\r\n" + indent + "{");
		}

		if (_leadingLines.Count > 0)
		{
			// For Java targets, a blank line separates a non-empty last header line from the
			// leading lines.
			if (TargetLanguage.IsJava && _headerLines.Count > 0 && _headerLines[_headerLines.Count - 1].Length > 0 == true)
				builder.Append("\r\n");

			foreach (string leadingLine in _leadingLines)
			{
				builder.Append("\r\n" + leadingLine);
			}
		}

		builder.Append("\r\n" + _declarationLine);
		builder.Append(_typeParameters);
		// The indent taken from the declaration line is reused for the type's own braces.
		string typeIndent = _g1963._g1974(_declarationLine);

		if (_baseTypes.Count > 0)
		{
			builder.Append(": ");

			for (int i = 0; i < _baseTypes.Count; i++)
			{
				if (i > 0)
					builder.Append(", ");

				builder.Append(_baseTypes[i]);
			}
		}

		builder.Append(_constraints);

		builder.Append("\r\n" + typeIndent + "{");

		foreach (string bodyLine in _bodyLines)
		{
			builder.Append("\r\n" + bodyLine);
		}

		builder.Append("\r\n" + typeIndent + "}");

		// Closing braces run innermost first. With 3 namespaces, levels 1, 2 and 3 use _g2026(2),
		// _g2026(1) and "", matching the openings at depths 3, 2 and 1.
		for (int level = 1; level <= namespaceCount; level++)
		{
			string indent;
			if (level == namespaceCount)
				indent = "";
			else
				indent = _g1963.Copyright_LorriVik_g2026(namespaceCount - level);

			builder.Append("\r\n" + indent + "}");
		}

		// The file path and encoding are handed back exactly as they were given to the
		// constructor.
		filePath = _filePath;
		encoding = _encoding;
		return builder.ToString();
	}
}

/// <summary>
/// This class stores enum member info.
/// </summary>
sealed class EnumMemberInfo
{
	public string Name { get; }
	public string Value { get; }
	public string LeadingComment { get; }
	public string TrailingComment { get; }

	public EnumMemberInfo(string name, string value, string leadingComment, string trailingComment)
	{
		Name = name;
		Value = value;
		LeadingComment = leadingComment;
		TrailingComment = trailingComment;
	}
}

/// <summary>
/// This class stores the sibling struct nodes that are adjacent and that need to be converted together.
/// </summary>
sealed class AdjacentStructGroup : _g2348
{
	public int LineIndex { get; }
	public string Name { get; }
	public List<IndexerSignature> Structs { get; } = new List<IndexerSignature>();

	/// <summary>
	/// These two members satisfy _g2348 by exposing Name and LineIndex.
	/// </summary>
	public string Copyright_LorriVik_g286 => Name;
	public int _g285 => LineIndex;

	public AdjacentStructGroup(string name, int lineIndex)
	{
		Name = name;
		LineIndex = lineIndex;
	}

	public void AddStruct(IndexerSignature structNode)
	{
		Structs.Add(structNode);
	}
}

/// <summary>
/// This class stores string interpolation info.
/// </summary>
sealed class StringInterpolationInfo
{
	public string Name { get; }
	public int LineIndex { get; }

	public StringInterpolationInfo(string name, int lineIndex)
	{
		Name = name;
		LineIndex = lineIndex;
	}
}

internal static class StringInterpolationConverter
{
	public const string MarkerName = "ConvertedStringInterpolationMarker";

	/// <summary>
	/// Example: $"a {x} b" becomes String.Format("a {0} b", x), and the line is updated through
	/// ref.
	/// </summary>
	public static void ConvertInterpolatedStrings(ref string line, List<string> lines, int lineIndex)
	{
		if (line.IndexOf('$') == -1)
			return;

		if (line.IndexOf('"') == -1)
			return;

		int start = -1;
		while ((start = _g1963._g2002(line, "$\"", start + 1, true)) > -1)
		{
			if (AppCore.CancelRequested) return;

			int stringStart = start + 1;

			int currentLineIndex = lineIndex;

			// While no closing quote is found, the next physical line is appended after trimming
			// its start, and that line is replaced with "ignore".
			while (FindStringEnd(line, stringStart) == -1)
			{
				if (AppCore.CancelRequested) return;

				currentLineIndex += 1;
				// join physical lines of string
				line += lines[currentLineIndex].TrimStart();
				lines[currentLineIndex] = "ignore";
			}

			int formatIndex = -1;

			var arguments = new List<string>();
			// vars and format item indices
			int bracePos = start;

			// get vars and format items
			while ((bracePos = line.IndexOf('{', bracePos + 1)) > -1 && bracePos < FindStringEnd(line, stringStart))
			{
				if (AppCore.CancelRequested) return;
				if (line[bracePos + 1] == '{')
				{
					// pair of braces in literal string
					bracePos += 1;
				}
				else
				{
					int closePos = FindClosingBrace(line, bracePos);
					if (closePos == -1)
						return;
					formatIndex += 1;
					string content = _g304.Copyright_LorriVik_g306(line, bracePos, closePos);
					string argument, formatItem;
					// {x} gives 0 with argument x, {x,5} gives 0,5, {x:N2} gives 0:N2, and
					// {x,5:N2} gives 0,5:N2. The argument is always the text before the first
					// comma.
					List<string> colonParts = _g1963._g1999(content, ':', false);
					if (colonParts.Count == 1)
					{
						List<string> commaParts = _g1963._g1999(content, ',', false);
						if (commaParts.Count == 1)
						{
							argument = content;
							formatItem = formatIndex.ToString();
						}
						else
						{
							argument = commaParts[0].Trim();
							formatItem = formatIndex.ToString() + content.Substring(argument.Length).TrimStart();
						}
					}
					else
					{
						argument = _g1963._g1999(colonParts[0], ',', false)[0].Trim();
						formatItem = formatIndex.ToString() + content.Substring(argument.Length).TrimStart();
					}

					line = _g815._g820(line, bracePos + 1, closePos - bracePos - 1, formatItem);

					// The closing brace is looked up again after the hole is rewritten, so the
					// scan resumes past the new, shorter hole.
					closePos = FindClosingBrace(line, bracePos);
					bracePos = closePos;

					arguments.Add(argument);
				}
			}

			string argumentList = "";
			foreach (string argument in arguments)
			{
				argumentList = argumentList + ", " + argument;
			}

			// For the _g43 and _g44 targets, MarkerName is passed as a final argument.
			if (TargetLanguage._g43 || TargetLanguage._g44)
				argumentList += ", " + MarkerName;

			// insert vars in order to end
			int stringEnd = FindStringEnd(line, stringStart);
			// The argument list is inserted after the closing quote first, then "Format(" at the
			// quote, then the '$' before it is removed. Working right to left keeps the earlier
			// indices valid. With no holes, the call has only the format string.
			line = line.Insert(stringEnd + 1, argumentList + ")");

			// add string.Format part
			if (TargetLanguage._g57)
				line = line.Insert(stringStart, "string.Format(");
			else
				line = line.Insert(stringStart, "String.Format(");

			line = line.Remove(start, 1);
		}
	}

	private static int FindStringEnd(string line, int startIndex)
	{
		int pos = startIndex;
		// Doubled "{{" is treated as literal text. A single '{' skips to the next '}' that is not
		// followed by another '}', so quotes inside holes are never taken as the end of the
		// string.
		while ((pos = line.IndexOfAny(new char[] { '"', '{' }, pos + 1)) > -1)
		{
			if (AppCore.CancelRequested) return -1;

			if (line[pos] == '{')
			{
				if (pos + 1 < line.Length && line[pos + 1] == '{')
				{
					// pair of braces in literal string
					pos += 1;
					continue;
				}

				while ((pos = line.IndexOf('}', pos + 1)) > -1)
				{
					if (AppCore.CancelRequested) return -1;

					if (pos + 1 < line.Length && line[pos + 1] == '}')
					{
						// pair of braces in literal string
						continue;
					}
					break;
				}

				if (pos == -1)
					return -1;
			}
			else if (line[pos] == '"')
			{
				// For _g54 targets, a doubled quote is an escape and scanning goes on; for _g57
				// targets, a quote ends the string unless _g1991 matches at that position.
				if (TargetLanguage._g54)
				{
					if (pos < line.Length - 1 && line[pos + 1] == '"')
						pos += 1;
					else
						return pos;
				}
				else if (TargetLanguage._g57 && !_g1963.Copyright_LorriVik_g1991(line, pos))
					return pos;
			}
		}

		return -1;
	}

	public static int FindClosingBrace(string line, int startIndex)
	{
		int pos = startIndex;
		// Example: for "{a{b}c}" starting at 0, the inner '{' at index 2 skips to '}' at 4, and
		// the '}' at 6 is returned.
		while ((pos = line.IndexOfAny(new char[] { '{', '}' }, pos + 1)) > -1)
		{
			if (AppCore.CancelRequested) return -1;
			if (line[pos] == '{')
			{
				if (pos + 1 < line.Length && line[pos + 1] == '{')
				{
					// pair of braces in literal string
					pos += 1;
					continue;
				}

				while ((pos = line.IndexOf('}', pos + 1)) > -1)
				{
					if (AppCore.CancelRequested) return -1;

					if (pos + 1 < line.Length && line[pos + 1] == '}')
					{
						// pair of braces in literal string
						continue;
					}
					break;
				}

				if (pos == -1)
					return -1;
			}
			else if (line[pos] == '}')
			{
				return pos;
			}
		}

		return -1;
	}
}
