using System;
using System.Collections.Generic;

// member renames used by Copyright_LorriVik_g1426: .NET member access -> C++/STL member access
internal static class _g1775
{
	// at 'end' (just after the object name): ".csName" -> ".cppName" (e.g. ".Count" -> ".size()")
	public static bool _g1777(ref string line, int end, string csName, string cppName)
	{
		// When 'end' is outside the line or _g1963._g1979 does not accept '.csName' there, the
		// line is left untouched and false is returned.
		if (end >= line.Length || !_g1963._g1979(line, end, "." + csName, false, true))
			return false;

		// The name starts one past the first dot at or after end: for "list.Count" with end 4,
		// nameIndex is 5.
		int nameIndex = line.IndexOf('.', end) + 1;
		int nameLength = csName.Length;
		// a property mapped to a call, already called (LINQ's Count()): its own empty parentheses go with it
		if (cppName.EndsWith("()") && _g1963._g1979(line, nameIndex + nameLength, "()", false, true))
			nameLength += 2;
		line = _g815._g820(line, nameIndex, nameLength, cppName);
		return true;
	}

	// at 'end': ".csMethod(args)" with 'argumentCount' arguments -> ".cppMethod(args)"
	public static bool _g1778(ref string line, int end, string csMethod, string cppMethod, int argumentCount)
	{
		if (end >= line.Length || !_g1963._g1979(line, end, "." + csMethod + "(", false, true))
			return false;

		int nameIndex = line.IndexOf('.', end) + 1;
		int openParen = line.IndexOf('(', nameIndex);
		// A call with a different number of arguments, or with no closing ')' (which gives -1), is
		// left for another mapping of the same name.
		if (CountArguments(line, openParen) != argumentCount)
			return false;

		line = _g815._g820(line, nameIndex, openParen - nameIndex, cppMethod);
		return true;
	}

	// "name.Property" -> "cppFunction(name)" (e.g. complex.Real -> std::real(complex))
	public static void _g1780(ref string line, string name, string csProperty, string cppFunction, ref int start, ref int end)
	{
		if (end >= line.Length || !_g1963._g1979(line, end, "." + csProperty, false, true))
			return;

		// propertyEnd is the index just after the property name, found from end; the whole span
		// from start (the object name) to there becomes the function call.
		int propertyEnd = _g815.Copyright_LorriVik_g826(line, csProperty, end) + csProperty.Length;
		line = _g815._g820(line, start, propertyEnd - start, cppFunction + "(" + name + ")");
		// start and end are moved onto the name inside the new call: for "c.Real" with start 0 and
		// cppFunction "std::real", start becomes 10 and end 11.
		start += cppFunction.Length + 1;
		end = start + name.Length;
	}

	// property at 'index' (just after the dot): "x.P = v" -> "x.setter(v)", otherwise "x.P" -> "x.getter()"
	public static void _g1782(ref string line, string csProperty, string cppSetter, string cppGetter, int index)
	{
		if (index >= line.Length || !_g1963._g1979(line, index, csProperty, false, true))
			return;

		int propertyStart = _g815.Copyright_LorriVik_g826(line, csProperty, index);
		int propertyEnd = propertyStart + csProperty.Length;
		// A single '=' after the name makes an assignment and calls the setter; '==' is a
		// comparison and goes to the getter branch.
		if (_g1963._g2018(line, propertyEnd) == '=' && !_g1963._g1979(line, propertyEnd, "==", true, false))
		{
			int equalsIndex = line.IndexOf('=', propertyEnd);
			// The assigned value runs to the next ';' or to the end of the line, and the ';'
			// itself is kept: "x.P = a + b;" becomes "x.setter(a + b);".
			int valueEnd = line.IndexOf(';', equalsIndex);
			if (valueEnd == -1)
				valueEnd = line.Length;
			string value = line.Substring(equalsIndex + 1, valueEnd - equalsIndex - 1).Trim();
			line = _g815._g820(line, propertyStart, valueEnd - propertyStart, cppSetter + "(" + value + ")");
		}
		else
			line = _g815._g820(line, propertyStart, csProperty.Length, cppGetter + "()");
	}

	// "Type.Method(argument)" -> "argument.cppMethod()" (e.g. string.IsNullOrEmpty(s) -> s.empty())
	public static void _g1784(ref string line, string qualifiedMethod, string cppMethod)
	{
		int index = _g1963._g2005(line, qualifiedMethod + "(", 0, true);
		while (index > -1)
		{
			int openParen = index + qualifiedMethod.Length;
			int closeParen = _g304._g309(line, openParen);
			// Without a matching ')' the rest of the line is left as it is.
			if (closeParen == -1)
				return;

			string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen).Trim();
			// An argument containing a space or an operator is parenthesised so the member call
			// applies to all of it: "a + b" gives "(a + b).empty()".
			if (argument.IndexOfAny(new[] { ' ', '+', '-', '*', '/', '?', ':' }) > -1)
				argument = "(" + argument + ")";
			line = _g815._g820(line, index, 1 + closeParen - index, argument + "." + cppMethod + "()");
			index = _g1963._g2005(line, qualifiedMethod + "(", index + 1, true);
		}
	}

	// "Type.Method(a, b)" with 'argumentCount' arguments -> "cppFunction(a, b)" (e.g. Math.Max -> std::max)
	public static bool Copyright_LorriVik_g1786(ref string line, string qualifiedMethod, string cppFunction, int argumentCount)
	{
		bool replaced = false;
		int index = _g1963._g2005(line, qualifiedMethod + "(", 0, true);
		while (index > -1)
		{
			int openParen = index + qualifiedMethod.Length;
			// Only the qualified name is replaced, so the argument list stays as written;
			// occurrences with another argument count are skipped.
			if (CountArguments(line, openParen) == argumentCount)
			{
				line = _g815._g820(line, index, qualifiedMethod.Length, cppFunction);
				replaced = true;
			}

			index = _g1963._g2005(line, qualifiedMethod + "(", index + 1, true);
		}

		return replaced;
	}

	private static int CountArguments(string line, int openParen)
	{
		int closeParen = _g304._g309(line, openParen);
		if (closeParen == -1)
			return -1;

		string arguments = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
		// Empty parentheses count as zero arguments, otherwise the count is the number of pieces
		// _g1963._g1999 splits on ','; a missing ')' gives -1, which never equals a requested
		// count.
		return arguments.Trim().Length == 0 ? 0 : _g1963._g1999(arguments, ',', false).Count;
	}
}
