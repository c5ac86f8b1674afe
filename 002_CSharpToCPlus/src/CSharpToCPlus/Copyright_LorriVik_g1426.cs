/*
 * Rewrites single lines of C# source toward C++ by string edits. It maps .NET type names to C++
 * standard types and converts member calls on strings, collections, nullables, complex numbers,
 * StringBuilder and enumerators. It also converts static calls on Math, Console, Convert, char,
 * string and the System.IO types. The static constructor fills two dictionaries, full name to
 * mapping object and short name to full name, which _g1445 and _g1472 read. Most methods take the
 * line by ref, and many also take ref start and end around an identifier, shifting them by
 * whatever text they insert before it so the caller still points at the identifier. Many search
 * loops check AppCore.CancelRequested and return early, leaving the line partly converted; several
 * conversions depend on Options.Current and ask HelperClassLookup or ConversionCommentWriter for
 * helper classes or notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal static class Copyright_LorriVik_g1426
{
	/// <summary>
	/// Keyed by the full .NET name. AddTypeMapping replaces an existing entry, so a later
	/// registration of the same name wins, and _g1472 passes the line to every stored mapping in
	/// turn.
	/// </summary>
	private static readonly Dictionary<string, _g732> TypeMappings = new Dictionary<string, _g732>();
	/// <summary>
	/// Maps a short name such as "List" to the full name registered with it. TryAdd keeps the first
	/// full name that claimed a short name, so _g1445 resolves a shared short name to the earliest
	/// registration.
	/// </summary>
	private static readonly Dictionary<string, string> ShortTypeNames = new Dictionary<string, string>();

	/// <summary>
	/// C++ name given to IReadOnlyList in the constructor, and the next constant to
	/// IReadOnlyDictionary; both are public so code outside this class can use the same text.
	/// </summary>
	public const string _g1427 = "std::vector_readonly";
	public const string _g1428 = "std::map_readonly";

	/// <summary>
	/// Runs once before any member of the class is first used, so the System.Object entry reflects
	/// Options.Current as it stands at that moment.
	/// </summary>
	static Copyright_LorriVik_g1426()
	{
		// Goes first and is public; a later call re-registers System.Object under the current
		// UseStdAny value, replacing the old entry rather than adding a second.
		_g1440();

		AddTypeMapping("System.Nullable", "std::optional");

		AddTypeMapping("System.DateTime", "DateTime");

		AddTypeMapping("System.Type", "std::type_info");

		AddTypeMapping("System.Text.StringBuilder", "StringBuilder");

		AddTypeMapping("System.Numerics.Complex", "std::complex");

		// The exception names are full names, so their short forms, such as "ArgumentException",
		// also become ShortTypeNames keys; both argument exceptions end up as
		// std::invalid_argument.
		AddTypeMapping("System.Exception", "std::runtime_error");
		AddTypeMapping("System.ArgumentNullException", "std::invalid_argument");
		AddTypeMapping("System.ArgumentException", "std::invalid_argument");
		AddTypeMapping("System.OverflowException", "std::overflow_error");
		AddTypeMapping("System.IndexOutOfRangeException", "std::out_of_range");

		AddTypeMapping("System.CharEnumerator", "std::wstring::const_iterator");

		//unordered since .NET doesn't guarantee a particular order
		AddTypeMapping("System.Collections.Generic.Dictionary", "std::unordered_map");
		// The read-only interfaces get the public constant names declared above instead of a
		// standard container name.
		AddTypeMapping("System.Collections.Generic.IReadOnlyDictionary", _g1428);
		AddTypeMapping("System.Collections.Generic.IDictionary", "std::unordered_map");
		AddTypeMapping("System.Collections.Generic.SortedDictionary", "std::map");
		AddTypeMapping("System.Collections.Generic.List", "std::vector");
		AddTypeMapping("System.Collections.Generic.IReadOnlyList", _g1427);
		AddTypeMapping("System.Collections.Generic.IList", "std::vector");
		// IEnumerable is given the same target as List and IList.
		AddTypeMapping("System.Collections.Generic.IEnumerable", "std::vector");
		AddTypeMapping("System.Collections.Generic.LinkedList", "std::list");
		AddTypeMapping("System.Collections.Generic.Queue", "std::deque");
		AddTypeMapping("System.Collections.Generic.Stack", "std::stack");
		AddTypeMapping("System.Collections.Generic.SortedSet", "std::set");
		AddTypeMapping("System.Collections.Generic.HashSet", "std::unordered_set");
	}

	/// <summary>
	/// Stores a pattern-to-replacement rule as a TypeIncludeInfo with its other text fields empty.
	/// Rules are appended, so _g1435 tries them in registration order.
	/// </summary>
	public static void _g1434(string pattern, string replacement, bool ignoreCase)
	{
		CustomReplacements.Add(new TypeIncludeInfo(replacement, "", "", pattern, "", ignoreCase, null));
	}

	private static readonly List<TypeIncludeInfo> CustomReplacements = new List<TypeIncludeInfo>();

	/// <summary>
	/// Asks each stored rule in turn through GetMatchingQualifier and returns the result of the
	/// first rule that reports a match; later rules are not consulted once one matches.
	/// </summary>
	public static string _g1435(string text, out bool found)
	{
		foreach (TypeIncludeInfo replacement in CustomReplacements)
		{
			string result = replacement.GetMatchingQualifier(text, out found);

			if (found)
				return result;
		}

		// Reached when the list is empty or no rule matched; found must be assigned here because
		// an empty list never enters the loop.
		found = false;
		return "";
	}

	/// <summary>
	/// Used by _g1473. Floating keywords map MinValue to lowest(), because
	/// std::numeric_limits&lt;double&gt;::min() is the smallest positive normal value, not the most
	/// negative; integer keywords map it to min().
	/// </summary>
	private static readonly List<string> FloatingPointKeywords = ["double", "float"];
	private static readonly List<string> IntegerKeywords = ["byte", "sbyte", "char", "int", "long", "short", "uint", "ulong", "ushort"];

	/// <summary>
	/// Turns System.Runtime.InteropServices.Marshal.SizeOf(T) into sizeof(T) when T resolves to a
	/// qualifying primitive kind. The argument is classified by _g2357._g2420. When that gives
	/// None, the argument is first passed through _g2357._g2063 and the result is classified again,
	/// so an alias of a primitive can still qualify. Calls that do not qualify stay as written.
	/// </summary>
	public static void Copyright_LorriVik_g1436(ref string line)
	{
		// A call needs both a '.' and a '(', so lines lacking either are skipped before any
		// search.
		if (line.IndexOf('.') == -1 || line.IndexOf('(') == -1)
			return;

		// The short form is widened only when _g2357._g2460 accepts "Marshal" as that full type,
		// so the single search for the full name below covers both spellings.
		if (line.Contains("Marshal.SizeOf") && _g2357._g2460("Marshal", "System.Runtime.InteropServices.Marshal"))
			line = _g1963._g1998(line, "Marshal.SizeOf", "System.Runtime.InteropServices.Marshal.SizeOf", true, true);

		// Each search starts one past the previous hit. A converted call no longer begins with the
		// full name, and an unconverted one is stepped over, so the loop ends.
		for (int index = -1; (index = _g1963._g2005(line, "System.Runtime.InteropServices.Marshal.SizeOf(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			// A -1 from _g304._g309 means no matching ')' was found, and that occurrence is
			// skipped.
			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

				PrimitiveKind argumentType = PrimitiveKind.None;

				PrimitiveKind directType = _g2357._g2420(argument);
				if (directType != PrimitiveKind.None)
					argumentType = directType;
				else
				{
					string aliasedType = _g2357._g2063(argument, false);
					if (aliasedType.Length > 0)
					{
						PrimitiveKind resolvedType = _g2357._g2420(aliasedType);
						if (resolvedType != PrimitiveKind.None)
							argumentType = resolvedType;
					}
				}

				if (argumentType != PrimitiveKind.None)
				{
					// Decimal is excluded even when _g2357._g2415 accepts its kind, while Char
					// passes regardless. The replaced span runs from the first character of the
					// qualified name through ')': with index 8 and closeParen 60 its length is 1 +
					// 60 - 8 = 53.
					if ((_g2357._g2415(argumentType) && argumentType != PrimitiveKind.Decimal) || argumentType == PrimitiveKind.Char)
						line = _g815._g820(line, index, (1 + closeParen - index), "sizeof(" + argument + ")");
				}
			}
		}
	}

	/// <summary>
	/// Rewrites member calls made directly on a string literal. If the literal is followed by
	/// .ToString(), that call is just removed. Otherwise the literal is swapped for the temporary
	/// identifier "uniquetempvar", and the string-member conversion further down runs on it as if
	/// it were a variable. A copy still followed by '.' is wrapped as (std::wstring(literal)). so
	/// the member applies to a std::wstring. Finally every remaining copy of the identifier is
	/// turned back into the literal.
	/// </summary>
	public static void _g1437(ref string line)
	{
		for (int start = -1; (start = _g1963._g2002(line, "\"", start + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			// end is the index of the closing quote that _g1963._g1994 pairs with the quote at
			// start.
			int end = _g1963._g1994(line, start);

			// A literal that ends the line has nothing after it to convert.
			if (end + 1 < line.Length)
			{
				bool followedByMember = (line[end + 1] == '.');
				if (followedByMember && _g1963._g1979(line, end + 1, ".ToString()", false, true))
				{
					// ToString() on a string yields the same string, so the call is dropped and
					// the literal stays.
					line = line.Remove(end + 1, ".ToString()".Length);

					// Continuing from the closing quote makes the next search begin past this
					// literal.
					start = end;
					continue;
				}

				string literal = line.Substring(start, 1 + end - start);

				// A plain identifier lets the string-member conversion, which works on named
				// operands, handle the literal without meeting its quotes and escapes.
				line = _g815._g820(line, start, literal.Length, "uniquetempvar");

				// "uniquetempvar" has 13 characters, so a literal starting at 10 gives tempEnd 23,
				// the index just past the identifier.
				int tempEnd = start + "uniquetempvar".Length;
				int tempStart = start;
				// start and end go by ref so the conversion can move them when it puts text before
				// the identifier, as when it becomes the argument of a helper call.
				Copyright_LorriVik_g1471(ref line, "uniquetempvar", ref tempStart, ref tempEnd);

				// Members the conversion left as plain member access still need a std::wstring
				// receiver, because a bare literal is a character array.
				line = _g1963._g1998(line, "uniquetempvar.", "(std::wstring(" + literal + ")).", true, true);

				// Replace covers every copy, including one now inside a helper call, so the
				// literal reappears wherever the conversion put it.
				line = line.Replace("uniquetempvar", literal);

				// The conversion may have moved the literal, for example into an argument list, so
				// its opening quote is searched again from the old start. end is set from the
				// literal's length: a 7-character literal at 20 gives end 26.
				start = _g1963._g2002(line, "\"", start, true);
				end = start + literal.Length - 1;

				if (followedByMember)
					continue;
			}

			// When no member follows, the search resumes from the closing quote, so quotes inside
			// the literal are not taken as new starts.
			start = end;
		}
	}

	/// <summary>
	/// Dereferences a pointer operand when it stands next to one of the given operators. For each
	/// operator it looks right of the operand first, then left, ignoring an operator that is only
	/// part of a longer one, and leaves member access, indexing and calls alone. A plain use
	/// becomes (*p), or (*(p)) when the other class's check on pointerName returns true. The
	/// operand of a matching static_cast becomes *p. start and end move by the characters inserted
	/// before the name, and the remaining operators are tried with the moved positions. A null
	/// operator list does nothing.
	/// </summary>
	public static void _g1438(ref string line, IReadOnlyList<string> operators, string pointerName, ref int start, ref int end)
	{
		if (operators != null)
		{
			foreach (string op in operators)
			{
				bool needsDereference = false;
				bool isCast = false;

				// Everything after the operand, with leading spaces removed, so "p  + 1" still
				// counts as followed by "+". When end is the line length this is empty and no
				// operator matches.
				string following = line.Substring(end).TrimStart();
				if (_g815._g822(following, op))
				{
					// None of these is a binary use of op on this operand. An '=' that begins '=='
					// is skipped, as are '<' or '>' that begin '<=', '>=', '<<' or '>>'. A '!' or
					// '~' right of an operand is never its unary operator.
					if ((op == "=" && _g815._g822(following, "==")) ||
						(op == "!" || op == "~") ||
						(op == "<" && _g815._g822(following, "<=")) ||
						(op == ">" && _g815._g822(following, ">=")) ||
						(op == "<" && _g815._g822(following, "<<")) ||
						(op == ">" && _g815._g822(following, ">>")))
						continue;

					needsDereference = true;
				}
				else
				{
					// The length check keeps the next-character look-up inside the line.
					if (end < line.Length)
					{
						// A following '.', '[' or '(' means member access, indexing or a call,
						// which this method does not wrap.
						char nextChar = _g1963._g2018(line, end);
						if (nextChar == '.')
							continue;

						if (nextChar == '[')
							continue;

						if (nextChar == '(')
							continue;
					}

					// Text before the operand, with trailing spaces removed, is tested for the
					// operator when the operand is on its right.
					string preceding = line.Substring(0, start).TrimEnd();

					if (_g815._g824(preceding, op))
					{
						// As on the right side, an '=' ending '==', '!=', '<=' or '>=' belongs to
						// a comparison. A '<' or '>' ending '<<', '>>' or '->' belongs to another
						// operator.
						if (op == "=" && (_g815._g824(preceding, "==") || _g815._g824(preceding, "!=") || _g815._g824(preceding, "<=")))
							continue;

						if (op == "=" && _g815._g824(preceding, ">="))
							continue;

						if ((op == "<" && _g815._g824(preceding, "<<")) ||
							(op == ">" && (_g815._g824(preceding, ">>") || _g815._g824(preceding, "->"))))
							continue;

						needsDereference = true;
					}
					else if (_g815._g824(preceding, "static_cast<" + op + ">("))
					{
						// An operand passed straight into static_cast<op>( is marked as a cast,
						// which gets the bare '*' form.
						needsDereference = true;
						isCast = true;
					}
				}

				if (needsDereference)
				{
					if (isCast)
					{
						// "*p" inserts one character before the name, so start and end move by 1.
						line = _g815._g820(line, start, pointerName.Length, "*" + pointerName);

						start += 1;
						end += 1;
					}
					else if (Copyright_LorriVik_g2121.Copyright_LorriVik_g2196(pointerName))
					{
						// "(*(" puts three characters before the name, hence the shift of 3; a
						// name at 12..13 ends up at 15..16.
						line = _g815._g820(line, start, pointerName.Length, "(*(" + pointerName + "))");

						start += 3;
						end += 3;
					}
					else
					{
						// The default form puts the two characters "(*" before the name.
						line = _g815._g820(line, start, pointerName.Length, "(*" + pointerName + ")");

						start += 2;
						end += 2;
					}
				}
			}
		}
	}

	/// <summary>
	/// Splits a dotted .NET name at its last dot, so "System.Collections.Generic.List" gives
	/// namespace "System.Collections.Generic" and short name "List", then records the C++ name
	/// under both. The name must contain a dot: otherwise LastIndexOf returns -1 and Substring(0,
	/// -1) throws.
	/// </summary>
	private static void AddTypeMapping(string fullName, string cplusName)
	{
		int lastDot = fullName.LastIndexOf('.');
		string namespaceName = fullName.Substring(0, lastDot);
		string shortName = fullName.Substring(lastDot + 1);

		// A leading or trailing dot leaves one part empty, and the name is not recorded.
		if (namespaceName.Length > 0 && shortName.Length > 0)
		{
			_g732 mapping = new _g732(fullName, shortName, cplusName);

			// Overwriting instead of adding lets _g1440 run again without Dictionary.Add throwing
			// on the existing key.
			if (TypeMappings.ContainsKey(fullName))
				TypeMappings[fullName] = mapping;
			else
				TypeMappings.Add(fullName, mapping);

			// TryAdd leaves an existing short name pointing at the first full name that registered
			// it.
			ShortTypeNames.TryAdd(shortName, fullName);
		}
	}

	/// <summary>
	/// Registers System.Object as std::any when UseStdAny is set, otherwise as Object. The
	/// constructor calls this first, and any later call replaces that entry.
	/// </summary>
	public static void _g1440()
	{
		if (Options.Current.UseStdAny)
			AddTypeMapping("System.Object", "std::any");
		else
			AddTypeMapping("System.Object", "Object");
	}

	/// <summary>
	/// Moves leading Contract.Requires and Contract.Ensures calls of a method body into C++
	/// contract attributes on the signature. The opening brace is searched from the line after
	/// lineIndex, and statements are read from just after it. The scan stops at the first statement
	/// that is neither call, or whose parentheses do not close. Each condition is wrapped as "x =
	/// condition;" and run through MainPass.ConvertFragment, and the text after the first '=' is
	/// kept. For Contract.Requires(a == b) the fragment is "x = a == b;"; the first '=' is at index
	/// 2, so " [[expects: ...]]" holding the converted "a == b" is appended.
	/// </summary>
	public static void Copyright_LorriVik_g1441(ref string signature, List<string> lines, int lineIndex)
	{
		int bodyStart;
		// Without an opening brace there is no body to read, and the signature stays as it is.
		if (BlockFinder._g508(lines, "{", lineIndex + 1, true, false, out int braceIndex, "", false))
			bodyStart = braceIndex + 1;
		else
			return;

		bool converted = false;

		// Starting the counter one before bodyStart makes the first search begin at bodyStart; the
		// loop ends when the search returns -1.
		for (int current = bodyStart - 1; (current = Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, current + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			string statement = lines[current].Trim();

			if (_g815._g822(statement, "Contract.Requires(") || _g815._g822(statement, "System.Diagnostics.Contracts.Contract.Requires("))
			{
				int openParen = statement.IndexOf('(');
				int closeParen = _g304._g309(statement, openParen);
				if (closeParen <= -1)
					break;

				string condition = _g304.Copyright_LorriVik_g306(statement, openParen, closeParen);

				// The "x = " prefix turns the condition into a complete assignment statement
				// before it goes to ConvertFragment; it is cut off again below.
				string assignment = "x = " + condition + ";";

				assignment = MainPass.ConvertFragment(assignment, true, null, false);

				int equalsIndex = assignment.IndexOf('=');
				if (equalsIndex <= -1)
					break;

				// Trimming removes the space after '=' and the ';' that the wrapper added.
				string convertedCondition = assignment.Substring(equalsIndex + 1).Trim().TrimEnd(';');

				signature += " [[expects: " + convertedCondition + "]]";

				// The consumed statement's line is overwritten with the text "ignore", so the call
				// does not also stay in the converted body.
				lines[current] = "ignore";

				converted = true;
			}
			else if (_g815._g822(statement, "Contract.Ensures(") || _g815._g822(statement, "System.Diagnostics.Contracts.Contract.Ensures("))
			{
				int openParen = statement.IndexOf('(');
				int closeParen = _g304._g309(statement, openParen);
				if (closeParen <= -1)
					break;

				string condition = _g304.Copyright_LorriVik_g306(statement, openParen, closeParen);

				string assignment = "x = " + condition + ";";

				assignment = MainPass.ConvertFragment(assignment, true, null, false);

				int equalsIndex = assignment.IndexOf('=');
				if (equalsIndex <= -1)
					break;

				string convertedCondition = assignment.Substring(equalsIndex + 1).Trim().TrimEnd(';');

				signature += " [[ensures: " + convertedCondition + "]]";

				lines[current] = "ignore";

				converted = true;
			}
			else
				break;
		}

		// A single note is written for the whole method, however many contract calls were moved.
		if (converted)
			ConversionCommentWriter._g1742(ConversionNote.ContractsConverted);
	}

	/// <summary>
	/// Converts uses of a nullable variable, found between start and end, to std::optional forms.
	/// "== nullptr" becomes a leading '!' and "!= nullptr" is dropped. .HasValue is removed and
	/// .Value becomes .value(). GetValueOrDefault becomes value_or, given defaultValue when the
	/// call had no argument. .Equals(x) becomes == x, or != x after a '!'. The nullptr and HasValue
	/// forms rely on std::optional testing true exactly when it holds a value.
	/// </summary>
	public static void _g1442(ref string line, string name, string defaultValue, ref int start, ref int end)
	{
		_g2357._g2465(line, start, end);

		// Every case reads text after the variable, so a variable at the end of the line has
		// nothing to convert.
		if (end < line.Length)
		{
			if (_g1963._g1979(line, end, "== nullptr", true, true))
			{
				// removeEnd is the index just past "nullptr": the match position plus 3 for "== "
				// and 7 for "nullptr". Removing from end also takes the space before "==", so "if
				// (x == nullptr)" becomes "if (x)" and then "if (!x)".
				int removeEnd = _g815.Copyright_LorriVik_g826(line, "== nullptr", end) + "== ".Length + "nullptr".Length;
				line = line.Remove(end, removeEnd - end);
				line = line.Insert(start, "!");

				// The inserted '!' sits before the name, moving it one place right.
				start++;
				end++;
			}
			else if (_g1963._g1979(line, end, "!= nullptr", true, true))
			{
				int removeEnd = _g815.Copyright_LorriVik_g826(line, "!= nullptr", end) + "!= ".Length + "nullptr".Length;
				line = line.Remove(end, removeEnd - end);
			}
			else if (_g1963._g1979(line, end, ".HasValue", false, true))
			{
				// An optional tested in a condition is true exactly when it has a value, so
				// .HasValue can simply go.
				line = line.Remove(end, ".HasValue".Length);
			}
			else if (_g1963._g1979(line, end, ".Value", false, true))
				line = _g815._g820(line, end, ".Value".Length, ".value()");
			else if (_g1963._g1979(line, end, ".GetValueOrDefault()", false, true))
				line = _g815._g820(line, end, ".GetValueOrDefault()".Length, ".value_or(" + defaultValue + ")");
			else if (_g1963._g1979(line, end, ".GetValueOrDefault(", false, true))
				line = _g815._g820(line, end, ".GetValueOrDefault(".Length, ".value_or(");
			else if (_g1963._g1979(line, end, ".Equals(", false, true))
			{
				// "x.Equals(y)" becomes "x == y". The closing parenthesis is removed first, while
				// closeParen is still right, because swapping ".Equals(" for " == " shifts
				// everything after it.
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					line = line.Remove(closeParen, 1);

					// A '!' before the variable makes the comparison != instead, and that '!' is
					// deleted.
					if (_g1963._g2020(line, start - 1) == '!')
					{
						line = _g815._g820(line, end, ".Equals(".Length, " != ");

						// LastIndexOf finds the nearest '!' at or before start - 1, even if spaces
						// lie between it and the name.
						int notIndex = line.LastIndexOf('!', start - 1);
						line = line.Remove(notIndex, 1);

						_g1963.Copyright_LorriVik_g2006(ref line);

						// Deleting the '!' moved the name left, so it is found again by searching
						// from where the '!' stood.
						start = _g1963._g2005(line, name, notIndex, true);
						end = start + name.Length;

						return;
					}

					line = _g815._g820(line, end, ".Equals(".Length, " == ");
				}
			}
		}
	}

	/// <summary>
	/// Normalises object, collection and tuple names. "object" becomes "Object". With
	/// qualifyCollections, each non-generic collection name not followed by '&lt;' gets a
	/// "System.Collections." prefix, unless _g2357._g2474 returns true for it. Tuple.Create(
	/// becomes std::make_tuple, and Tuple&lt; becomes std::tuple when its bracket closes.
	/// </summary>
	public static void _g1444(ref string line, bool qualifyCollections)
	{
		line = _g1963._g1998(line, "object", "Object", true, true);

		if (qualifyCollections)
		{
			foreach (string collectionName in NonGenericCollectionNames)
			{
				for (int index = -1; (index = _g1963._g2005(line, collectionName, index + 1, true)) > -1;)
				{
					if (AppCore.CancelRequested)
						return;

					int afterName = index + collectionName.Length;
					// A following '<' marks the generic type of the same name, which is left alone
					// here.
					if (afterName >= line.Length || _g1963._g2018(line, afterName) != '<')
					{
						if (!_g2357._g2474(line, index, collectionName, false))
							line = line.Insert(index, "System.Collections.");
					}
				}
			}
		}

		// Shortening first lets one search cover both spellings of the call.
		line = _g1963._g1998(line, "System.Tuple.Create(", "Tuple.Create(", true, true);

		for (int index = -1; (index = _g1963._g2005(line, "Tuple.Create(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			// Only calls whose argument list closes are renamed, and only the 12 characters of
			// "Tuple.Create" are replaced, so the arguments stay.
			if (_g304._g309(line, openParen) > -1)
				line = _g815._g820(line, index, "Tuple.Create".Length, "std::make_tuple");
		}

		line = _g1963._g1998(line, "System.Tuple", "Tuple", true, true);

		for (int index = -1; (index = _g1963._g2005(line, "Tuple<", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openAngle = line.IndexOf('<', index);
			// _g304._g327 supplies the '>' matching this '<'; when it returns -1 the name is left
			// alone.
			if (_g304._g327(line, openAngle) > -1)
				line = _g815._g820(line, index, "Tuple".Length, "std::tuple");
		}
	}

	/// <summary>
	/// Names checked by _g1444 when qualifyCollections is set.
	/// </summary>
	private static readonly List<string> NonGenericCollectionNames = new List<string>() { "Comparer", "IEnumerable", "IList", "ICollection",
		"IComparer", "IDictionary", "IEnumerable", "IEnumerator", "IEqualityComparer", "IList", "Queue", "Stack", "SortedList" };

	/// <summary>
	/// Looks up the C++ name for a type, first by full name and then by short name through
	/// ShortTypeNames, so "List" reaches the entry for System.Collections.Generic.List. The mapping
	/// object's conversion method is given the name as written. An unknown name gives "".
	/// </summary>
	public static string _g1445(string typeName)
	{
		if (TypeMappings.ContainsKey(typeName))
			return TypeMappings[typeName].Copyright_LorriVik_g736(typeName);

		if (ShortTypeNames.ContainsKey(typeName))
		{
			string fullName = ShortTypeNames[typeName];
			return TypeMappings[fullName].Copyright_LorriVik_g736(typeName);
		}

		return "";
	}

	/// <summary>
	/// Maps System.IO file, directory and path members to members of the class named by
	/// DotNetToCPlusHelperClasses.FileSystemHelperClassName, and requests that helper once if
	/// anything changed. It returns at once unless Options.Current.ConvertLockObjectsToMutex is
	/// set. For each member the System.IO. prefix is stripped first, so one search covers both
	/// spellings.
	/// </summary>
	public static void Copyright_LorriVik_g1446(ref string line)
	{
		if (!Options.Current.ConvertLockObjectsToMutex)
			return;
		if (line.IndexOf('.') == -1)
			return;

		bool usesFileSystem = false;

		line = _g1963._g1998(line, "System.IO.Directory.CreateDirectory", "Directory.CreateDirectory", true, true);

		int index;
		// Unlike the members below, Directory.CreateDirectory is converted only when it begins the
		// line, and only that one occurrence.
		if (_g1963._g1979(line, 0, "Directory.CreateDirectory(", true, true))
		{
			index = _g1963._g2005(line, "Directory.CreateDirectory(", 0, true);

			line = _g815._g820(line, index, "Directory.CreateDirectory".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".createDirectory");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.File.Exists", "File.Exists", true, true);

		index = -1;
		// Each replacement removes the text just found at index, so searching again from index + 1
		// cannot meet the same call and the loop ends.
		while ((index = _g1963._g2005(line, "File.Exists(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "File.Exists".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".fileExists");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Directory.Exists", "Directory.Exists", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Directory.Exists(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Directory.Exists".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".directoryExists");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Directory.Move", "Directory.Move", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Directory.Move(", index + 1, true)) > -1)
		{
			// Directory.Move and, below, File.Move both become renamePath on the helper.
			line = _g815._g820(line, index, "Directory.Move".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".renamePath");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.File.Move", "File.Move", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "File.Move(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "File.Move".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".renamePath");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Directory.GetCurrentDirectory", "Directory.GetCurrentDirectory", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Directory.GetCurrentDirectory(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Directory.GetCurrentDirectory".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".getCurrentDirectory");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.File.Copy", "File.Copy", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "File.Copy(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "File.Copy".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".copyFile");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.Combine", "Path.Combine", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.Combine(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Path.Combine".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".combine");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.IsPathRooted", "Path.IsPathRooted", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.IsPathRooted(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Path.IsPathRooted".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".isPathRooted");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.GetFullPath", "Path.GetFullPath", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.GetFullPath(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Path.GetFullPath".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".getFullPath");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.GetFileName", "Path.GetFileName", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.GetFileName(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Path.GetFileName".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".getFileName");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.GetDirectoryName", "Path.GetDirectoryName", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.GetDirectoryName(", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Path.GetDirectoryName".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".getDirectoryName");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.DirectorySeparatorChar", "Path.DirectorySeparatorChar", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.DirectorySeparatorChar", index + 1, true)) > -1)
		{
			// Both the main and the alternate separator become preferredSeparator().
			line = _g815._g820(line, index, "Path.DirectorySeparatorChar".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".preferredSeparator()");
			usesFileSystem = true;
		}

		line = _g1963._g1998(line, "System.IO.Path.AltDirectorySeparatorChar", "Path.AltDirectorySeparatorChar", true, true);

		index = -1;
		while ((index = _g1963._g2005(line, "Path.AltDirectorySeparatorChar", index + 1, true)) > -1)
		{
			line = _g815._g820(line, index, "Path.AltDirectorySeparatorChar".Length, DotNetToCPlusHelperClasses.FileSystemHelperClassName + ".preferredSeparator()");
			usesFileSystem = true;
		}

		// Checked once after all members, so the helper is requested at most once per call of this
		// method.
		if (usesFileSystem)
			HelperClassLookup.EnableInsertion(HelperClassKind.FileSystem);
	}

	/// <summary>
	/// Converts static string members: IsNullOrEmpty, IsNullOrWhiteSpace (through the string helper
	/// class), Format with a literal format string (to std::format), Empty, two-argument Equals,
	/// Compare with an ordinal comparison, and CompareOrdinal. String. and System.String. are
	/// folded to "string." first, so each search needs one spelling. Forms that cannot be converted
	/// produce a conversion note and stay unchanged.
	/// </summary>
	public static void _g1447(ref string line)
	{
		if (line.IndexOf('.') == -1)
			return;

		line = _g1963._g1998(line, "String.", "string.", true, true);
		line = _g1963._g1998(line, "System.String.", "string.", true, true);

		_g1775._g1784(ref line, "string.IsNullOrEmpty", "empty");

		// The string helper is requested only when IsNullOrWhiteSpace is actually present.
		if (_g1963._g2005(line, "string.IsNullOrWhiteSpace", 0, true) > -1)
		{
			line = _g1963._g1998(line, "string.IsNullOrWhiteSpace", DotNetToCPlusHelperClasses.StringHelperClassName + "::isEmptyOrWhiteSpace", true, true);
			HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
		}

		for (int index = -1; (index = _g1963._g2005(line, "string.Format(", index + 1, true)) > 0;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

				// An empty argument list ends the search for further Format calls on this line.
				if (argumentList.Length == 0)
					break;

				string formatArgument = _g1963._g1999(argumentList, ',', false)[0].Trim();

				// Only a first argument accepted by both _g2357._g2402 and _g1963._g1985 is
				// rewritten; otherwise the call stays as string.Format.
				if (_g2357._g2402(formatArgument) && _g1963._g1985(formatArgument))
				{
					string convertedFormat = ConvertFormatString(formatArgument);

					// The format literal lies after index, so replacing it leaves index valid for
					// renaming the call next.
					line = _g1963.Copyright_LorriVik_g1996(line, formatArgument, convertedFormat, false, true);

					line = _g815._g820(line, index, "string.Format".Length, "std::format");
				}
			}
		}

		// string.Empty becomes the empty literal "".
		line = _g1963.Copyright_LorriVik_g1996(line, "string.Empty", "\"\"", true, true);

		for (int index = -1; (index = _g1963._g2005(line, "string.Equals(", index + 1, true)) > 0;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

				if (argumentList.Length == 0)
					break;

				List<string> arguments = _g1963._g1999(argumentList, ',', false);
				// Only the two-argument form is rewritten; any other count, such as one with a
				// comparison type, gives a StringEqualsNotConverted note.
				if (arguments.Count == 2)
				{
					// With a '!' before the call, the span from that '!' through ')' is replaced,
					// so "!string.Equals(a, b)" becomes "a != b".
					if (_g1963._g2020(line, index - 1) == '!')
					{
						int notIndex = line.LastIndexOf('!', index - 1);
						line = _g815._g820(line, notIndex, 1 + closeParen - notIndex, arguments[0].Trim() + " != " + arguments[1].Trim());
					}
					else
						line = _g815._g820(line, index, 1 + closeParen - index, arguments[0].Trim() + " == " + arguments[1].Trim());
				}
				else
					ConversionCommentWriter._g1742(ConversionNote.StringEqualsNotConverted);
			}
		}

		// Two-argument Compare always gives a note. Three arguments convert only with an Ordinal
		// comparison, to a.compare(b) on std::basic_string. Six arguments, Compare(a, i, b, j, n,
		// Ordinal), become a.compare(i, n, b) when j is "0", else a.compare(i, n, b, j, n).
		for (int index = -1; (index = _g1963._g2002(line, "string.Compare(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen == -1)
				break;

			string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
			if (argumentList.Length > 0)
			{
				List<string> arguments = _g1963._g1999(argumentList, ',', false);

				if (arguments.Count == 2)
					ConversionCommentWriter._g1742(ConversionNote.StringCompareNotConverted);
				else if (arguments.Count == 3)
				{
					if (arguments[2].Trim() == "StringComparison.Ordinal" || arguments[2].Trim() == "System.StringComparison.Ordinal")
					{
						string first = arguments[0].Trim();
						string second = arguments[1].Trim();

						line = _g815._g820(line, index, 1 + closeParen - index, first + ".compare(" + second + ")");
					}
					else
						ConversionCommentWriter._g1742(ConversionNote.StringCompareNotConverted);
				}
				else if (arguments.Count == 6)
				{
					if (arguments[5].Trim() == "StringComparison.Ordinal" || arguments[5].Trim() == "System.StringComparison.Ordinal")
					{
						string first = arguments[0].Trim();
						string firstIndex = arguments[1].Trim();
						string second = arguments[2].Trim();
						string secondIndex = arguments[3].Trim();
						string length = arguments[4].Trim();

						// Compare(s, 2, t, 0, 5, StringComparison.Ordinal) gives "s.compare(2, 5,
						// t)"; with 3 in place of 0 it gives "s.compare(2, 5, t, 3, 5)".
						if (secondIndex == "0")
							line = _g815._g820(line, index, 1 + closeParen - index, first + ".compare(" + firstIndex + ", " + length + ", " + second + ")");
						else
							line = _g815._g820(line, index, 1 + closeParen - index, first + ".compare(" + firstIndex + ", " + length + ", " + second + ", " + secondIndex + ", " + length + ")");
					}
					else
						ConversionCommentWriter._g1742(ConversionNote.StringCompareNotConverted);
				}
				else
					ConversionCommentWriter._g1742(ConversionNote.StringCompareNotConverted);
			}
		}

		// CompareOrdinal(a, b) becomes a.compare(b); other argument counts are left without a
		// note.
		for (int index = -1; (index = _g1963._g2002(line, "string.CompareOrdinal(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen == -1)
				break;

			string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
			if (argumentList.Length > 0)
			{
				List<string> arguments = _g1963._g1999(argumentList, ',', false);

				if (arguments.Count == 2)
				{
					line = _g815._g820(line, index, 1 + closeParen - index, arguments[0].Trim() + ".compare(" + arguments[1].Trim() + ")");
				}
			}
		}
	}

	/// <summary>
	/// Rewrites two-argument ReferenceEquals(a, b) and Equals(a, b) calls as a == b, or as a != b
	/// when a '!' comes before the call. An unqualified call first gets "this." inserted, so a
	/// qualifier is always at hand. The rewrite happens only when MemberRegistry has nothing
	/// registered under the qualifier plus the method name; otherwise the call stays, keeping any
	/// inserted "this.".
	/// </summary>
	public static void _g1448(ref string line)
	{
		for (int index = -1; (index = _g1963._g2002(line, "ReferenceEquals(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);

					if (arguments.Count == 2)
					{
						string qualifier;
						// _g1530._g1538 reports whether the call at index is qualified; if it is,
						// the qualifier text is read back from index - 1 by the other class.
						if (_g1530._g1538(line, index))
							qualifier = Copyright_LorriVik_g2121._g2184(line, index - 1, OperandBoundary.None);
						else
						{
							qualifier = "this";

							// Inserting "this." moves the call five characters right, so index,
							// openParen and closeParen all move by 5; in "if (ReferenceEquals(a,
							// b))" index goes from 4 to 9.
							line = line.Insert(index, "this.");

							index += "this.".Length;
							openParen += "this.".Length;
							closeParen += "this.".Length;
						}

						if (MemberRegistry.Instance.Copyright_LorriVik_g2116(qualifier + ".ReferenceEquals") == null)
						{
							// For a first argument whose base type is excluded by
							// TypeConversion.IsExcludedFromFormatSpecifiers, only a note is
							// written and the call stays.
							if (_g2357._g133(arguments[0].Trim(), out string baseType, out _, out _, false, false) && TypeConversion.IsExcludedFromFormatSpecifiers(baseType))
								ConversionCommentWriter._g1742(ConversionNote.ReferenceEqualsNotConverted);
							else
							{
								// The span starts at the qualifier, so "object.ReferenceEquals(a,
								// b)" is replaced whole by "a == b".
								int qualifierIndex = _g815.Copyright_LorriVik_g831(line, qualifier, index);

								// The qualifierIndex > 0 test keeps the backward look inside the
								// line.
								if (qualifierIndex > 0 && _g1963._g2020(line, qualifierIndex - 1) == '!')
								{
									int notIndex = line.LastIndexOf('!', qualifierIndex - 1);
									line = _g815._g820(line, notIndex, 1 + closeParen - notIndex, arguments[0].Trim() + " != " + arguments[1].Trim());
								}
								else
									line = _g815._g820(line, qualifierIndex, 1 + closeParen - qualifierIndex, arguments[0].Trim() + " == " + arguments[1].Trim());
							}
						}
					}
				}
			}
		}

		for (int index = -1; (index = _g1963._g2002(line, "Equals(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);
					// A second argument starting with StringComparison marks the string overload,
					// which this pass leaves alone.
					if (arguments.Count == 2 && !_g1963._g1979(arguments[1], 0, "StringComparison.", true, true) && !_g1963._g1979(arguments[1], 0, "System.StringComparison.", true, true))
					{
						string qualifier;
						if (_g1530._g1538(line, index))
							qualifier = Copyright_LorriVik_g2121._g2184(line, index - 1, OperandBoundary.None);
						else
						{
							qualifier = "this";

							line = line.Insert(index, "this.");

							index += "this.".Length;
							openParen += "this.".Length;
							closeParen += "this.".Length;
						}

						// Calls whose qualifier _g2357._g2428 classifies as a string are skipped
						// here.
						if (_g2357._g2428(qualifier) != PrimitiveKind.String && MemberRegistry.Instance.Copyright_LorriVik_g2116(qualifier + ".Equals") == null)
						{
							int qualifierIndex = _g815.Copyright_LorriVik_g831(line, qualifier, index);

							if (qualifierIndex > 0 && _g1963._g2020(line, qualifierIndex - 1) == '!')
							{
								int notIndex = line.LastIndexOf('!', qualifierIndex - 1);
								line = _g815._g820(line, notIndex, 1 + closeParen - notIndex, arguments[0].Trim() + " != " + arguments[1].Trim());
							}
							else
								line = _g815._g820(line, qualifierIndex, 1 + closeParen - qualifierIndex, arguments[0].Trim() + " == " + arguments[1].Trim());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts a .NET composite format literal into std::format syntax one format item at a time,
	/// and returns it in quotes again. Each item is parsed by TypeLookup.ParseFormatSpecifier. D or
	/// d becomes d; E, X, F and G in either case keep their letter; an item with no letter stays
	/// without one. Any other letter gives a FormatSpecifierIsNotConverted note, and that item is
	/// left unchanged. Input that is not a quoted literal gives "".
	/// </summary>
	private static string ConvertFormatString(string formatLiteral)
	{
		string format = formatLiteral;

		if (_g815._g822(format, "\"") && _g815._g824(format, "\""))
			format = format.Substring(1, format.Length - 2);
		else
			return "";

		for (int index = -1; (index = format.IndexOf('{', index + 1)) > -1;)
		{
			if (AppCore.CancelRequested)
				return "";

			// "{{" is an escaped brace in both .NET and std::format, so it is stepped over and
			// kept.
			if (format[index + 1] == '{')
				index++;
			else
			{
				int closeBrace = _g304._g309(format, index);

				// An unclosed brace or an empty item ends the conversion early.
				if (closeBrace == -1)
					return format;

				string placeholder = _g304.Copyright_LorriVik_g306(format, index, closeBrace);

				if (placeholder.Length == 0)
					return format;

				string originalPlaceholder = placeholder;

				TypeLookup.ParseFormatSpecifier(placeholder, out bool notConvertible, out int argumentIndex, out string width, out string precision, out bool leftAligned, out char specifier);

				char cplusSpecifier;

				switch (specifier)
				{
					case '\0':
						cplusSpecifier = '\0';
						break;

					case 'D':
					case 'd':
						cplusSpecifier = 'd';
						break;

					case 'E':
					case 'X':
					case 'e':
					case 'x':
					case 'F':
					case 'f':
					case 'G':
					case 'g':
						cplusSpecifier = specifier;
						break;

					default:
						cplusSpecifier = '\0';
						notConvertible = true;
						break;
				}

				if (notConvertible)
					ConversionCommentWriter._g1742(ConversionNote.FormatSpecifierIsNotConverted, originalPlaceholder);
				else
				{
					// The new item is "{" and then, when an index was given, the index and ':'.
					// "{0}" thus becomes "{0:}", which std::format accepts as an empty format
					// spec; with no index std::format numbers fields automatically.
					string cplusPlaceholder = "{";

					if (argumentIndex > -1)
						cplusPlaceholder += argumentIndex.ToString() + ":";

					// Fill and alignment, "0<" for left or "0>" for right, are added only when the
					// _g954 check accepts the specifier.
					if (_g954.Copyright_LorriVik_g1061(cplusSpecifier))
					{
						if (leftAligned)
							cplusPlaceholder += "0<";
						else
							cplusPlaceholder += "0>";
					}

					// For the integer specifiers a width of "0" means no padding, unless a
					// precision is present. Then the precision becomes a zero-padded width: width
					// "0" with precision "5" gives width "05" and no precision, so a 'd' item ends
					// "05d}".
					if (cplusSpecifier == 'd' || cplusSpecifier == 'x' || cplusSpecifier == 'X')
					{
						if (width == "0")
						{
							if (precision.Length > 0)
							{
								width = "0" + precision;
								precision = "";
							}
							else
								width = "";
						}
					}

					cplusPlaceholder += width;

					if (precision.Length > 0)
						cplusPlaceholder += "." + precision;

					if (cplusSpecifier != '\0')
						cplusPlaceholder += cplusSpecifier;

					cplusPlaceholder += "}";

					// The new item starts with the same '{' at index and holds no other '{', so
					// searching from index + 1 moves on past it.
					format = _g815._g820(format, index, 1 + closeBrace - index, cplusPlaceholder);
				}
			}
		}

		return "\"" + format + "\"";
	}

	/// <summary>
	/// Maps char.IsLetter and the similar tests, plus char.ToLower and ToUpper, to the one-argument
	/// &lt;cctype&gt; functions; Char. and System.Char. are folded to "char." first.
	/// </summary>
	public static void _g1450(ref string line)
	{
		if (line.IndexOf('.') == -1)
			return;

		line = _g1963._g1998(line, "Char.", "char.", true, true);
		line = _g1963._g1998(line, "System.Char.", "char.", true, true);

		if (_g1963._g2005(line, "char.", 0, true) > -1)
		{
			// IsLetterOrDigit is handled before IsLetter, whose name is its prefix.
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsLetterOrDigit", "std::isalnum", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsLetter", "std::isalpha", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsControl", "std::iscntrl", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsDigit", "std::isdigit", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsLower", "std::islower", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsPunctuation", "std::ispunct", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsWhiteSpace", "std::isspace", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.IsUpper", "std::isupper", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.ToLower", "std::tolower", 1);
			_g1775.Copyright_LorriVik_g1786(ref line, "char.ToUpper", "std::toupper", 1);
		}
	}

	/// <summary>
	/// Converts tuple element access name.ItemN into std::get&lt;N-1&gt;(name), since C# numbers
	/// tuple items from 1 and std::get counts from 0: "pair.Item2" becomes
	/// "std::get&lt;1&gt;(pair)". start and end are moved to the name inside the new call.
	/// </summary>
	public static void Copyright_LorriVik_g1451(ref string line, string name, ref int start, ref int end)
	{
		if (end < line.Length && _g815._g822(line.Substring(end), ".Item"))
		{
			string itemName = _g1530._g1540(line, end + 1);

			// Only names longer than "Item" can carry an item number.
			if (itemName.Length > "Item".Length)
			{
				string itemNumber = itemName.Substring("Item".Length);
				if (Copyright_LorriVik_g1796._g1799(itemNumber))
				{
					// itemEnd is the index just past "ItemN": the position where the item name is
					// found from end + 1, plus its length.
					int itemEnd = _g815.Copyright_LorriVik_g826(line, itemName, end + 1) + itemName.Length;

					line = _g815._g820(line, start, itemEnd - start, "std::get<" + (System.Convert.ToInt32(itemNumber) - 1).ToString() + ">(" + name + ")");

					// Searching from start + 9, past "std::get<", finds the name after the number
					// in its new place.
					start = _g1963._g2005(line, name, start + "std::get<".Length, true);
					end = start + name.Length;
				}
			}
		}
	}

	/// <summary>
	/// Converts members of a dictionary variable to std::unordered_map forms. Checks run in a fixed
	/// order, and the first one that changes the line returns; "Count == 0" is tried before
	/// "Count", so it becomes empty() rather than size() == 0. TryGetValue is split into an
	/// iterator declaration, a comparison of that iterator with end(), and a separate assignment of
	/// the found value. typeArguments is spliced straight after "std::unordered_map", so it carries
	/// its own angle brackets.
	/// </summary>
	public static void _g1452(ref string line, string name, string typeArguments, List<string> lines, int lineIndex, StringBuilder declarations, ref int start, ref int end, ConverterData context)
	{
		if (_g954._g1057(ref line, ref start, ref end, "empty"))
			return;

		if (_g1775._g1778(ref line, end, "Add", "emplace", 2))
			return;

		if (Options.Current.UseMapContains)
		{
			// With UseMapContains the call becomes the contains member added to std::unordered_map
			// in C++20; otherwise it is expanded by hand below.
			if (_g1775._g1778(ref line, end, "ContainsKey", "contains", 1))
				return;
		}
		else
		{
			if (end < line.Length && _g1963._g1979(line, end, ".ContainsKey(", false, true))
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					string key = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

					// "d.ContainsKey(k)" becomes "d.find(k) != d.end()". A '!' before it is
					// absorbed, giving "d.find(k) == d.end()", and start moves to where the '!'
					// stood, which is now the name's first character.
					if (start - 1 > 0 && _g1963._g2020(line, start - 1) == '!')
					{
						int notIndex = line.LastIndexOf('!', start - 1);
						line = _g815._g820(line, notIndex, 1 + closeParen - notIndex, name + ".find(" + key + ") == " + name + ".end()");

						start = notIndex;
						end = start + name.Length;
					}
					else
					{
						// The replacement begins at end, after the name, so the name stays put and
						// start and end need no change.
						line = _g815._g820(line, end, 1 + closeParen - end, ".find(" + key + ") != " + name + ".end()");
					}

					return;
				}
			}
		}

		if (_g1775._g1777(ref line, end, "Remove", "erase"))
			return;

		if (_g1775._g1777(ref line, end, "Count == 0", "empty()"))
			return;

		if (_g1775._g1777(ref line, end, "Count", "size()"))
			return;

		if (_g1775._g1777(ref line, end, "Clear()", "clear()"))
			return;

		if (_g1775._g1777(ref line, end, "GetEnumerator()", "begin()"))
			return;

		if (end < line.Length && _g1963._g1979(line, end, ".TryGetValue(", false, true))
		{
			string key, valueTarget;

			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);

					if (arguments.Count == 2)
					{
						key = arguments[0].Trim();
						valueTarget = arguments[1].Trim();

						// An "out v" argument is cut down to "v": the substring skips "out" and
						// the single character after it.
						if (_g815._g822(valueTarget, "out"))
							valueTarget = valueTarget.Substring("out".Length + 1).Trim();

						// The iterator is named after the dictionary with "_iterator" added, so
						// "cache" gets "cache_iterator".
						string iteratorName = name + "_iterator";

						string iteratorDeclaration = "std::unordered_map" + typeArguments + "::const_iterator " + iteratorName + " = " + name + ".find(" + key + ");";

						InsertionPoint statementInfo = Copyright_LorriVik_g2121._g2203(line);
						// When nothing but whitespace precedes the call, as in "d.TryGetValue(k,
						// out v);", the whole line becomes the declaration at its indentation.
						if (string.IsNullOrWhiteSpace(line.Substring(0, start)))
							line = _g1963._g1974(line) + iteratorDeclaration;
						else
						{
							// Otherwise the other class places the declaration according to
							// statementInfo, and the call itself is replaced by a comparison of
							// the iterator with end().
							Copyright_LorriVik_g2121._g2204(ref line, statementInfo, declarations, iteratorDeclaration, lines, lineIndex, out _, context, "", "");

							if (_g1963._g2020(line, start - 1) == '!')
							{
								int notIndex = line.LastIndexOf('!', start - 1);

								// The '!' and one space after it are removed, and start, end and
								// closeParen drop by one for each removed character. That keeps
								// the replaced span exact when "! d.TryGetValue(k, out v)" turns
								// into "d_iterator == d.end()".
								line = line.Remove(notIndex, 1);
								start--;
								end--;
								closeParen--;

								if (line[notIndex] == ' ')
								{
									line = line.Remove(notIndex, 1);
									start--;
									end--;
									closeParen--;
								}

								line = _g815._g820(line, start, 1 + closeParen - start, iteratorName + " == " + name + ".end()");
							}
							else
								line = _g815._g820(line, start, 1 + closeParen - start, iteratorName + " != " + name + ".end()");
						}

						// The value is read through the iterator. For InsertionPoint.Statement the
						// conditional form is used instead; its fallback is the last entry from
						// Generics.SplitArguments on typeArguments followed by "()".
						string valueAssignment = valueTarget + " = " + iteratorName + "->second;";
						if (statementInfo == InsertionPoint.Statement) // the value where the key was found, else its type's default, as C# gives it
							valueAssignment = valueTarget + " = " + iteratorName + " != " + name + ".end() ? " + iteratorName + "->second : " + Generics.SplitArguments(typeArguments)[^1] + "();";

						bool assignmentInserted = false;

						// The last argument to _g2205 depends on statementInfo. Outside OtherBlock
						// it is true unless the line now ends with the iterator declaration; for
						// OtherBlock it is true when the text name_iterator followed by " == " is
						// on the line.
						Copyright_LorriVik_g2121._g2205(ref line, statementInfo, lines, lineIndex, valueAssignment, ref assignmentInserted, statementInfo != InsertionPoint.OtherBlock ? !line.EndsWith(iteratorDeclaration) : _g1963._g2002(line, iteratorName + " == ", 0, true) > -1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts members of an array variable to std::vector forms. These are Length and Length ==
	/// 0, GetEnumerator(), GetLength and GetUpperBound with one dimension argument, and
	/// GetLowerBound, which only gets a note. Array.Sort or Array.Copy calls whose first argument
	/// is this array are converted too. Dimensions above 0 are reached by nested [0] indexing,
	/// treating the array as a vector of vectors.
	/// </summary>
	public static void _g1453(ref string line, string name, ref int start, ref int end)
	{
		if (_g954._g1057(ref line, ref start, ref end, "empty"))
			return;

		if (_g1775._g1777(ref line, end, "Length == 0", "empty()"))
			return;

		if (_g1775._g1777(ref line, end, "GetEnumerator()", "begin()"))
			return;

		if (_g1775._g1777(ref line, end, "Length", "size()"))
			return;

		if (end < line.Length && _g1963._g1979(line, end, ".GetLength(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string dimensionArgument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (dimensionArgument.Length > 0 && _g1963._g1999(dimensionArgument, ',', false).Count == 1)
				{
					// Dimension "0" is the outer vector itself, so GetLength(0) is just .size().
					if (dimensionArgument == "0")
					{
						line = _g815._g820(line, end, 1 + closeParen - end, ".size()");
						return;
					}

					if (Copyright_LorriVik_g1796._g1799(dimensionArgument))
					{
						// For dimension n the expression tests the outer vector and each nested
						// level below n for emptiness, so that [0] is never applied to an empty
						// vector, and yields 0 in that case. Otherwise it gives the size at depth
						// n, reached through _g1963._g2024(n, "[0]").
						int dimension = Copyright_LorriVik_g1796._g1823(dimensionArgument);

						if (dimension > 0)
						{
							string emptyCheck = name + ".size() == 0";

							for (int level = 1; level < dimension; level++)
								emptyCheck += " || " + name + _g1963._g2024(level, "[0]") + ".size() == 0";

							// Several tests joined by || are put in parentheses so the ?: applies
							// to the whole test.
							if (dimension > 1)
								emptyCheck = "(" + emptyCheck + ")";

							line = _g815._g820(line, start, 1 + closeParen - start, "(" + emptyCheck + " ? 0 : " + name + _g1963._g2024(dimension, "[0]") + ".size())");

							// The name is searched for again because the replacement now opens
							// with "(" before it.
							start = _g1963._g2005(line, name, start, true);
							end = start + name.Length;
						}
					}
				}
			}

			return;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".GetUpperBound(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string dimensionArgument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (dimensionArgument.Length > 0 && _g1963._g1999(dimensionArgument, ',', false).Count == 1)
				{
					// The upper bound is size minus one, and an empty level yields -1.
					if (dimensionArgument == "0")
					{
						line = _g815._g820(line, end, 1 + closeParen - end, ".size() - 1");
						return;
					}

					if (Copyright_LorriVik_g1796._g1799(dimensionArgument))
					{
						int dimension = Copyright_LorriVik_g1796._g1823(dimensionArgument);

						if (dimension > 0)
						{
							string emptyCheck = name + ".size() == 0";

							for (int level = 1; level < dimension; level++)
								emptyCheck += " || " + name + _g1963._g2024(level, "[0]") + ".size() == 0";

							if (dimension > 1)
								emptyCheck = "(" + emptyCheck + ")";

							line = _g815._g820(line, start, 1 + closeParen - start, "(" + emptyCheck + " ? -1 : " + name + _g1963._g2024(dimension, "[0]") + ".size() - 1)");

							start = _g1963._g2005(line, name, start, true);
							end = start + name.Length;
						}
					}
				}
			}

			return;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".GetLowerBound", false, true))
		{
			// A std::vector always starts at index 0, so only a note is produced.
			ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToGetLowerBoundForVector);
			return;
		}
		else if (start > 0 && _g1963._g1980(line, start - 1, "Array.Sort(", false, true))
		{
			// LastIndexOf from start finds the '(' just before the name, the one that opens
			// Array.Sort(.
			int openParen = line.LastIndexOf('(', start);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				// Only Array.Sort(name), with the array as the sole argument, becomes std::sort
				// over the whole range.
				if (_g304.Copyright_LorriVik_g306(line, openParen, closeParen) == name)
				{
					int callStart;
					// The replaced span starts at "System" or at "Array", whichever spelling the
					// call used.
					if (_g1963._g1980(line, start - 1, "System.Array.Sort(", false, true))
						callStart = _g815.Copyright_LorriVik_g831(line, "System", start);
					else
						callStart = _g815.Copyright_LorriVik_g831(line, "Array", start);

					line = _g815._g820(line, callStart, 1 + closeParen - callStart, "std::sort(" + name + ".begin(), " + name + ".end())");
				}
			}
		}

		// This is not part of the else chain, so Array.Copy is still checked after the Array.Sort
		// case.
		if (start > 0 && _g1963._g1980(line, start - 1, "Array.Copy(", false, true))
		{
			int openParen = line.LastIndexOf('(', start);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				int callStart;

				if (_g1963._g1980(line, start - 1, "System.Array.Copy(", false, true))
					callStart = _g815.Copyright_LorriVik_g831(line, "System", start);
				else
					callStart = _g815.Copyright_LorriVik_g831(line, "Array", start);

				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);

					// Array.Copy(src, dst, n) becomes "std::copy_n(src.begin(), n, dst.begin())".
					// The five-argument Array.Copy(src, 1, dst, 0, n) becomes
					// "std::copy_n(src.begin() + 1, n, dst.begin())", with an offset of "0" left
					// out. Only the call's source array triggers this.
					if (arguments.Count == 3 && arguments[0].Trim() == name)
						line = _g815._g820(line, callStart, 1 + closeParen - callStart, "std::copy_n(" + arguments[0].Trim() + ".begin(), " + arguments[2].Trim() + ", " + arguments[1].Trim() + ".begin())");
					else if (arguments.Count == 5 && arguments[0].Trim() == name)
						line = _g815._g820(line, callStart, 1 + closeParen - callStart, "std::copy_n(" + arguments[0].Trim() + ".begin()" + (arguments[1].Trim() == "0" ? "" : " + " + arguments[1].Trim()) + ", " + arguments[4].Trim() + ", " + arguments[2].Trim() + ".begin()" + (arguments[3].Trim() == "0" ? "" : " + " + arguments[3].Trim()) + ")");
				}
			}
		}
	}

	/// <summary>
	/// Qualifies bare Action and Func as System.Action and System.Func, except where _g2357._g2474
	/// returns true for the occurrence.
	/// </summary>
	public static void _g1454(ref string line)
	{
		for (int index = -1; (index = _g1963._g2005(line, "Action", index + 1, true)) > -1;)
		{
			if (!_g2357._g2474(line, index, "Action", false))
				line = _g815._g820(line, index, "Action".Length, "System.Action");
		}

		for (int index = -1; (index = _g1963._g2005(line, "Func", index + 1, true)) > -1;)
		{
			if (!_g2357._g2474(line, index, "Func", false))
				line = _g815._g820(line, index, "Func".Length, "System.Func");
		}
	}

	/// <summary>
	/// True when the line holds System::Action in any form, or the generic System::Func&lt;.
	/// </summary>
	public static bool _g1455(string line)
	{
		return _g1963._g2005(line, "System::Action", 0, true) > -1 || _g1963._g2005(line, "System::Func<", 0, true) > -1;
	}

	/// <summary>
	/// For sets, Add becomes insert, and the members shared with the other collections are tried
	/// next; _g1457 below has the same body.
	/// </summary>
	public static void Copyright_LorriVik_g1456(ref string line, string name, ref int start, ref int end)
	{
		if (_g1775._g1777(ref line, end, "Add", "insert"))
			return;

		ConvertCommonCollectionMember(ref line, name, ref start, ref end);
	}

	public static void _g1457(ref string line, string name, ref int start, ref int end)
	{
		if (_g1775._g1777(ref line, end, "Add", "insert"))
			return;

		ConvertCommonCollectionMember(ref line, name, ref start, ref end);
	}

	/// <summary>
	/// Converts members shared by lists, sets, linked lists, queues and stacks, returning true when
	/// one was matched. After the rewrites into std::reverse, find, sort, for_each, find_if or
	/// count_if, the name occurs several times in the new text. start and end are therefore moved
	/// to the end of the line rather than to any one copy.
	/// </summary>
	private static bool ConvertCommonCollectionMember(ref string line, string name, ref int start, ref int end)
	{
		if (_g1775._g1777(ref line, end, "GetEnumerator()", "begin()"))
			return true;

		if (_g1775._g1777(ref line, end, "Clear()", "clear()"))
			return true;

		// ToList().Count is shortened to Count without returning, so the Count checks below then
		// convert it.
		_g1775._g1777(ref line, end, "ToList().Count", "Count");

		// "Count == 0" is tried before "Count" so that it becomes empty().
		if (_g1775._g1777(ref line, end, "Count == 0", "empty()"))
			return true;

		if (_g1775._g1777(ref line, end, "Count", "size()"))
			return true;

		if (end < line.Length && _g1963._g1979(line, end, ".Reverse()", false, true))
		{
			// Reverse() has no arguments, so the first ')' after the name closes the call.
			int closeParen = line.IndexOf(')', end);

			line = _g815._g820(line, start, 1 + closeParen - start, "std::reverse(" + name + ".begin(), " + name + ".end())");

			start = line.Length - 1;
			end = line.Length;

			return true;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".Contains(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
				{
					// "list.Contains(x)" becomes "std::find(list.begin(), list.end(), x) !=
					// list.end()".
					line = _g815._g820(line, start, 1 + closeParen - start, "std::find(" + name + ".begin(), " + name + ".end(), " + argument + ") != " + name + ".end()");

					start = line.Length - 1;
					end = line.Length;
				}
			}

			return true;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".Sort(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

				// Sort() with no argument becomes std::sort over the full range. A single comparer
				// argument becomes the third argument of std::sort and also produces a
				// NoEquivalentToCompareParameterOfSort note.
				if (argument.Length == 0)
				{
					line = _g815._g820(line, start, 1 + closeParen - start, "std::sort(" + name + ".begin(), " + name + ".end())");

					start = line.Length - 1;
					end = line.Length;
				}
				else if (_g1963._g1999(argument, ',', false).Count == 1)
				{
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToCompareParameterOfSort);

					string comparer = argument;

					line = _g815._g820(line, start, 1 + closeParen - start, "std::sort(" + name + ".begin(), " + name + ".end(), " + comparer + ")");

					start = line.Length - 1;
					end = line.Length;
				}

				// Reached only when the parentheses close; otherwise the checks continue with
				// ForEach and the rest.
				return true;
			}
		}

		if (end < line.Length && _g1963._g1979(line, end, ".ForEach(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
				{
					line = _g815._g820(line, start, 1 + closeParen - start, "std::for_each(" + name + ".begin(), " + name + ".end(), " + argument + ")");

					start = line.Length - 1;
					end = line.Length;
				}
			}

			return true;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".Exists(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
				{
					line = _g815._g820(line, start, 1 + closeParen - start, "std::find_if(" + name + ".begin(), " + name + ".end(), " + argument + ") != " + name + ".end()");

					start = line.Length - 1;
					end = line.Length;
				}
			}

			return true;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".TrueForAll(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
				{
					// TrueForAll holds when every element matches, written as the count of matches
					// equal to size().
					line = _g815._g820(line, start, 1 + closeParen - start, "std::count_if(" + name + ".begin(), " + name + ".end(), " + argument + ") == " + name + ".size()");

					start = line.Length - 1;
					end = line.Length;
				}
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Converts members of a list variable to std::vector forms. With UseVectorsForArrays the array
	/// conversions run first, since arrays then use the vector form too. The list-only members
	/// follow, and anything left goes to the shared collection conversions. Several branches return
	/// once their member is seen even if nothing was changed, so later checks never see that
	/// member.
	/// </summary>
	public static void _g1459(ref string line, string name, ref int start, ref int end)
	{
		if (Options.Current.UseVectorsForArrays)
			_g1453(ref line, name, ref start, ref end);

		if (_g954._g1057(ref line, ref start, ref end, "empty"))
			return;

		if (_g1775._g1777(ref line, end, "Add", "push_back"))
			return;

		if (end < line.Length && _g1963._g1979(line, end, ".AddRange(", false, true))
		{
			// AddRange is rewritten only when neither the list name nor the argument contains ')'.
			if (name.IndexOf(')') == -1)
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
					if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1 && argument.IndexOf(')') == -1)
					{
						// Each operand is parenthesised when the other class's check on it returns
						// true, so ".end()" and ".begin()" apply to the whole expression.
						// "a.AddRange(b)" becomes "a.insert(a.end(), b.begin(), b.end())".
						bool nameNeedsParens = Copyright_LorriVik_g2121.Copyright_LorriVik_g2196(name);
						bool argumentNeedsParens = Copyright_LorriVik_g2121.Copyright_LorriVik_g2196(argument);

						line = _g815._g820(line, end, 1 + closeParen - end, ".insert(" +
							(nameNeedsParens ? "(" : "") + name + (nameNeedsParens ? ")" : "") + ".end(), " +
							(argumentNeedsParens ? "(" : "") + argument + (argumentNeedsParens ? ")" : "") + ".begin(), " +
							(argumentNeedsParens ? "(" : "") + argument + (argumentNeedsParens ? ")" : "") + ".end())");
					}
				}
			}

			return;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".IndexOf(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);
					if (arguments.Count == 1 || arguments.Count == 2)
					{
						// IndexOf and LastIndexOf both become static members of the vector helper
						// class, which is requested here. "v.IndexOf(x)" becomes the helper's
						// indexOf(v, x), with a second argument passed on when present.
						HelperClassLookup.EnableInsertion(HelperClassKind.VectorHelper);

						if (arguments.Count == 1)
						{
							line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.VectorHelperClassName +
								"::indexOf(" + name + ", " + arguments[0].Trim() + ")");
						}
						else // == 2
						{
							line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.VectorHelperClassName +
								"::indexOf(" + name + ", " + arguments[0].Trim() + ", " + arguments[1].Trim() + ")");
						}
					}
				}
			}

			return;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".LastIndexOf(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);
					if (arguments.Count == 1 || arguments.Count == 2)
					{
						HelperClassLookup.EnableInsertion(HelperClassKind.VectorHelper);

						if (arguments.Count == 1)
						{
							line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.VectorHelperClassName +
								"::lastIndexOf(" + name + ", " + arguments[0].Trim() + ")");
						}
						else // == 2
						{
							line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.VectorHelperClassName +
								"::lastIndexOf(" + name + ", " + arguments[0].Trim() + ", " + arguments[1].Trim() + ")");
						}
					}
				}
			}

			return;
		}
		else if (end < line.Length && _g1963._g1979(line, end, ".RemoveAt(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
				{
					// The argument, after _g815._g819, is compared with name + ".Count-1" written
					// without spaces; removing the last element becomes pop_back().
					if (_g815._g819(argument) == name + ".Count-1")
					{
						line = _g815._g820(line, end, 1 + closeParen - end, ".pop_back()");
						return;
					}

					// Index "0" becomes erase(name.begin()), and any other index n becomes
					// erase(name.begin() + n).
					if (argument == "0")
					{
						line = _g815._g820(line, end, 1 + closeParen - end, ".erase(" + name + ".begin())");
						return;
					}

					line = _g815._g820(line, end, 1 + closeParen - end, ".erase(" + name + ".begin() + " + argument + ")");
				}
			}

			return;
		}

		// First() and Last() with no arguments become front() and back().
		if (_g1775._g1778(ref line, end, "First", "front", 0))
			return;

		if (_g1775._g1778(ref line, end, "Last", "back", 0))
			return;

		// A space between the name and an indexer bracket is removed.
		line = _g1963.Copyright_LorriVik_g1996(line, name + " [", name + "[", true, true);

		if (end < line.Length && _g1963._g1979(line, end, ".Capacity", false, true))
		{
			// Capacity goes to _g1775._g1782 with "reserve" and "capacity", the std::vector
			// members that set and read it.
			_g1775._g1782(ref line, "Capacity", "reserve", "capacity", end + 1);
			return;
		}

		ConvertCommonCollectionMember(ref line, name, ref start, ref end);
	}

	/// <summary>
	/// Converts LinkedList members to std::list ones. AddLast and AddFirst become push_back and
	/// push_front, RemoveLast() and RemoveFirst() become pop_back() and pop_front(), Last.Value and
	/// First.Value become back() and front(), and Remove becomes remove. The shared members are
	/// tried last.
	/// </summary>
	public static void _g1460(ref string line, string name, ref int start, ref int end)
	{
		if (_g954._g1057(ref line, ref start, ref end, "empty"))
			return;

		if (_g1775._g1777(ref line, end, "AddLast", "push_back"))
			return;

		if (_g1775._g1777(ref line, end, "AddFirst", "push_front"))
			return;

		if (_g1775._g1777(ref line, end, "RemoveLast()", "pop_back()"))
			return;

		if (_g1775._g1777(ref line, end, "RemoveFirst()", "pop_front()"))
			return;

		if (_g1775._g1777(ref line, end, "Last.Value", "back()"))
			return;

		if (_g1775._g1777(ref line, end, "First.Value", "front()"))
			return;

		if (_g1775._g1777(ref line, end, "Remove", "remove"))
			return;

		ConvertCommonCollectionMember(ref line, name, ref start, ref end);
	}

	/// <summary>
	/// Converts Queue members for its std::deque mapping: Enqueue becomes push_back, Dequeue()
	/// pop_front() and Peek() front().
	/// </summary>
	public static void Copyright_LorriVik_g1461(ref string line, string name, ref int start, ref int end)
	{
		if (_g954._g1057(ref line, ref start, ref end, "empty"))
			return;

		if (_g1775._g1777(ref line, end, "Enqueue", "push_back"))
			return;

		if (_g1775._g1777(ref line, end, "Dequeue()", "pop_front()"))
			return;

		if (_g1775._g1777(ref line, end, "Peek()", "front()"))
			return;

		ConvertCommonCollectionMember(ref line, name, ref start, ref end);
	}

	/// <summary>
	/// Converts Stack members to the std::stack ones: Push, Pop() and Peek() become push, pop() and
	/// top().
	/// </summary>
	public static void _g1462(ref string line, string name, ref int start, ref int end)
	{
		if (_g954._g1057(ref line, ref start, ref end, "empty"))
			return;

		if (_g1775._g1777(ref line, end, "Push", "push"))
			return;

		if (_g1775._g1777(ref line, end, "Pop()", "pop()"))
			return;

		if (_g1775._g1777(ref line, end, "Peek()", "top()"))
			return;

		ConvertCommonCollectionMember(ref line, name, ref start, ref end);
	}

	/// <summary>
	/// Converts uses of an enumerator variable into iterator forms. Current is dropped or becomes a
	/// dereference. MoveNext() becomes an increment or a comparison with collectionName's end(),
	/// depending on whether it is a statement, a for header, a while condition or something else.
	/// Dictionary enumerators use -&gt;first and -&gt;second. collectionName is read and written:
	/// an assignment from x.GetEnumerator() or x.begin() sets it, so that line must be converted
	/// before the MoveNext lines that compare against end().
	/// </summary>
	public static void _g1463(ref string line, string name, CollectionKind enumeratedType, ref string collectionName, ref int start, ref int end, bool isValueIterator)
	{
		if (end < line.Length && _g1963._g1979(line, end, ".Current", false, true))
		{
			if (_g1963._g1979(line, end, ".Current.", false, true) || _g1963._g1979(line, end, ".Current->", false, true))
			{
				// Member access through Current keeps the member that follows, and marker text is
				// put in place of Current; _g1045 later turns these markers into "", "->first" or
				// "->second".
				line = line.Remove(end, ".Current".Length);

				if (enumeratedType == CollectionKind.OtherType)
					line = line.Insert(end, "TangibleEnumeratorListItem");
				else if (enumeratedType == CollectionKind.DictionaryType)
				{
					if (_g1963._g1979(line, end, ".Key", false, true))
						line = _g815._g820(line, end, ".Key".Length, "TangibleEnumeratorKey");
					else if (_g1963._g1979(line, end, ".Value", false, true))
						line = _g815._g820(line, end, ".Value".Length, "TangibleEnumeratorValue");
				}
			}
			else if (!isValueIterator)
			{
				// A bare Current value becomes a dereference of the iterator, so "x = e.Current;"
				// becomes "x = *e;", and start and end move one right.
				line = line.Remove(end, ".Current".Length);

				line = line.Insert(start, "*");
				start++;
				end++;
			}

			return;
		}

		if (end < line.Length && _g1963._g1979(line, end, ".MoveNext()", false, true))
		{
			// A statement that is only "e.MoveNext();" becomes "e++;". In other places, outside
			// for and while, the call becomes "e++ != coll.end()", advancing the iterator and
			// comparing in one expression.
			if (line.Trim().TrimEnd(';') == name + ".MoveNext()")
				line = _g1963._g1974(line) + name + "++;";
			else if (_g1963._g1979(line, 0, "for", true, true) && _g815._g824(_g815._g819(line), _g815._g819(name) + ".MoveNext();)"))
			{
				// In "for (; e.MoveNext();)" the call becomes "e != coll.end(); ++e", and the last
				// ';' is then removed, giving "for (; e != coll.end(); ++e)".
				line = _g815._g820(line, start, name.Length + ".MoveNext()".Length, name + " != " + collectionName + ".end(); ++" + name);

				int lastSemicolon = line.LastIndexOf(';');

				line = line.Remove(lastSemicolon, 1);
			}
			else if (_g1963._g1979(line, 0, "while", true, true))
				line = _g815._g820(line, start, name.Length + ".MoveNext()".Length, name + " != " + collectionName + ".end()");
			else
				line = _g815._g820(line, start, name.Length + ".MoveNext()".Length, name + "++ != " + collectionName + ".end()");

			return;
		}

		if (!_g1963._g1979(line, 0, "for", true, true) && !_g1963._g1979(line, 0, "while", true, true))
		{
			// Lines that begin with for or while are left out of this block, so their headers keep
			// the plain iterator.
			if (enumeratedType == CollectionKind.DictionaryType && _g1963._g1979(line, end, ".Key", false, true))
				line = _g815._g820(line, end, ".Key".Length, "->first");
			else if (enumeratedType == CollectionKind.DictionaryType && _g1963._g1979(line, end, ".Value", false, true))
				line = _g815._g820(line, end, ".Value".Length, "->second");
			else if (enumeratedType == CollectionKind.DictionaryKeyCollectionType)
				line = line.Insert(end, "->first");
			else if (enumeratedType == CollectionKind.DictionaryValueCollectionType)
				line = line.Insert(end, "->second");
			else if (!isValueIterator)
			{
				bool needsDereference = false;

				bool followedByDot = false;

				if (end < line.Length)
				{
					// A following '.', '-', ':', '(' or '[' shows the value is used as an object
					// and must be dereferenced; a '.' also selects the (*e). form below.
					char nextChar = _g1963._g2018(line, end);

					if (nextChar == '.')
					{
						needsDereference = true;
						followedByDot = true;
					}
					else if (nextChar == '-' || nextChar == ':' || nextChar == '(' || nextChar == '[')
						needsDereference = true;
				}

				// When the next character did not decide, the one before the name does. After '=',
				// '(', ',', '+', '-', '*', '\\', '<' or '[' the name is an operand.
				if (start > 0 && !needsDereference)
				{
					char previousChar = _g1963._g2020(line, start - 1);

					// After '>', a dereference is added when more of the statement follows the
					// name. When the name ends it, a dereference is added only if _g304._g328
					// returns -1 for that '>'.
					if (previousChar == '>')
					{
						if (end < line.TrimEnd(';').Length)
							needsDereference = true;
						else
						{
							int closeAngle = line.LastIndexOf('>', start - 1);

							if (_g304._g328(line, closeAngle) == -1)
								needsDereference = true;
						}
					}
					else if (previousChar == '=' || previousChar == '(' || previousChar == ',' || previousChar == '+' || previousChar == '-' || previousChar == '*' || previousChar == '\\' || previousChar == '<' || previousChar == '[')
						needsDereference = true;
				}

				if (needsDereference)
				{
					// "e.x" becomes "(*e).x": the '.' is swapped for ")." and "(*" goes before the
					// name, so start and end move two right.
					if (followedByDot && line[end] == '.')
					{
						line = line.Remove(end, 1);
						line = line.Insert(end, ").");
						line = line.Insert(start, "(*");

						start += 2;
						end += 2;
					}
					else
					{
						line = line.Insert(start, "*");
						start++;
						end++;
					}
				}
			}

			// For value iterators, arrow access to the pair members becomes dot access.
			if (isValueIterator)
			{
				line = _g1963._g1998(line, name + "->first", name + ".first", true, true);
				line = _g1963._g1998(line, name + "->second", name + ".second", true, true);
			}
		}

		Copyright_LorriVik_g2121._g2169(ref line, name);

		// Reads an assignment to the enumerator, skipping a leading '*' on the value. In "e =
		// list.GetEnumerator();" the value ends with ".GetEnumerator", so collectionName becomes
		// "list".
		if (end < line.Length && _g1963._g1979(line, end, " = ", false, true))
		{
			int valueStart = end + " = ".Length;
			if (_g1963._g2018(line, valueStart) == '*')
				valueStart = line.IndexOf('*', valueStart) + 1;

			string assignedExpression = _g1530._g1540(line, valueStart);
			if (assignedExpression.Length > 0)
			{
				if (_g815._g824(assignedExpression, ".GetEnumerator") || _g815._g824(assignedExpression, ".begin"))
				{
					int lastDot = assignedExpression.LastIndexOf('.');
					collectionName = assignedExpression.Substring(0, lastDot);
				}
			}
		}
	}

	/// <summary>
	/// Converts complex-number members. Imaginary, Real and Phase become std::imag, std::real and
	/// std::arg. When the variable is the only thing inside a call's parentheses, static Complex
	/// methods such as Abs, Sqrt or Pow are renamed to their std:: functions.
	/// </summary>
	public static void _g1464(ref string line, string name, ref int start, ref int end)
	{
		if (end >= line.Length)
			return;

		_g1775._g1780(ref line, name, "Imaginary", "std::imag", ref start, ref end);
		_g1775._g1780(ref line, name, "Real", "std::real", ref start, ref end);
		_g1775._g1780(ref line, name, "Phase", "std::arg", ref start, ref end);

		if (start > 0 && _g1963._g2020(line, start - 1) == '(' && end < line.Length && _g1963._g2018(line, end) == ')')
		{
			int openParen = line.LastIndexOf('(', start);

			string methodName = _g1530._g1537(line, openParen - 1);

			if (methodName.Length > 0)
			{
				int methodIndex = _g815.Copyright_LorriVik_g831(line, methodName, openParen - 1);

				string cplusFunction;

				// Each method accepts three spellings, one being "std::complex.", the name the
				// type mapping gives Complex.
				switch (methodName)
				{
					case "System.Numerics.Complex.Abs":
					case "Complex.Abs":
					case "std::complex.Abs":
						cplusFunction = "std::abs";
						break;

					case "System.Numerics.Complex.Conjugate":
					case "Complex.Conjugate":
					case "std::complex.Conjugate":
						cplusFunction = "std::conj";
						break;

					case "System.Numerics.Complex.Cos":
					case "Complex.Cos":
					case "std::complex.Cos":
						cplusFunction = "std::cos";
						break;

					case "System.Numerics.Complex.Cosh":
					case "Complex.Cosh":
					case "std::complex.Cosh":
						cplusFunction = "std::cosh";
						break;

					case "System.Numerics.Complex.Exp":
					case "Complex.Exp":
					case "std::complex.Exp":
						cplusFunction = "std::exp";
						break;

					case "System.Numerics.Complex.Log":
					case "Complex.Log":
					case "std::complex.Log":
						cplusFunction = "std::log";
						break;

					case "System.Numerics.Complex.Log10":
					case "Complex.Log10":
					case "std::complex.Log10":
						cplusFunction = "std::log10";
						break;

					case "System.Numerics.Complex.Pow":
					case "Complex.Pow":
					case "std::complex.Pow":
						cplusFunction = "std::pow";
						break;

					case "System.Numerics.Complex.Sin":
					case "Complex.Sin":
					case "std::complex.Sin":
						cplusFunction = "std::sin";
						break;

					case "System.Numerics.Complex.Sinh":
					case "Complex.Sinh":
					case "std::complex.Sinh":
						cplusFunction = "std::sinh";
						break;

					case "System.Numerics.Complex.Sqrt":
					case "Complex.Sqrt":
					case "std::complex.Sqrt":
						cplusFunction = "std::sqrt";
						break;

					case "System.Numerics.Complex.Tan":
					case "Complex.Tan":
					case "std::complex.Tan":
						cplusFunction = "std::tan";
						break;

					case "System.Numerics.Complex.Tanh":
					case "Complex.Tanh":
					case "std::complex.Tanh":
						cplusFunction = "std::tanh";
						break;

					default:
						cplusFunction = "";
						break;
				}

				if (cplusFunction.Length > 0)
				{
					line = _g815._g820(line, methodIndex, methodName.Length, cplusFunction);

					// start and end move by the change in length: "Complex.Abs" (11 characters)
					// becoming "std::abs" (8) moves them by -3.
					int lengthChange = cplusFunction.Length - methodName.Length;

					start += lengthChange;
					end += lengthChange;
				}
			}
		}
	}

	/// <summary>
	/// GetType() on an object becomes type(). With UseStdAny, a static_cast&lt;T&gt;(obj) around
	/// the variable becomes std::any_cast&lt;T&gt;(obj), since a value stored in std::any is read
	/// back with std::any_cast.
	/// </summary>
	public static void _g1465(ref string line, string name, ref int start, ref int end)
	{
		if (_g1775._g1778(ref line, end, "GetType", "type", 0))
			return;

		if (Options.Current.UseStdAny)
		{
			if (_g954._g1058(ref line, ref start, ref end))
				return;

			if (start > 0 && _g1963._g2020(line, start - 1) == '(' && end < line.Length && _g1963._g2018(line, end) == ')')
			{
				// The '(' just before the name must follow a '>' whose matching '<' follows
				// "static_cast"; then "static_cast<int>(o)" becomes "std::any_cast<int>(o)".
				int openParen = line.LastIndexOf('(', start - 1);

				if (openParen > 0 && _g1963._g2020(line, openParen - 1) == '>')
				{
					int closeAngle = line.LastIndexOf('>', openParen - 1);
					int openAngle = _g304._g328(line, closeAngle);

					if (openAngle > 0 && _g1963._g1980(line, openAngle - 1, "static_cast", true, true))
					{
						string castType = _g304.Copyright_LorriVik_g306(line, openAngle, closeAngle);

						if (castType.Length > 0)
						{
							int castStart = _g815.Copyright_LorriVik_g831(line, "static_cast", openAngle - 1);
							int closeParen = line.IndexOf(')', end);

							line = _g815._g820(line, castStart, 1 + closeParen - castStart, "std::any_cast<" + castType + ">(" + name + ")");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Type members map to std::type_info ones: GetHashCode() to hash_code() and Name to name().
	/// </summary>
	public static void Copyright_LorriVik_g1466(ref string line, ref int start, ref int end)
	{
		if (_g1775._g1778(ref line, end, "GetHashCode", "hash_code", 0))
			return;

		_g1775._g1777(ref line, end, "Name", "name()");
	}

	/// <summary>
	/// With ConvertDisposeToDelete, a statement that only disposes the variable, through '.' or
	/// '-&gt;', becomes "delete name;" at the same indentation, and start is found again in the new
	/// line.
	/// </summary>
	public static void _g1467(ref string line, string name, ref int start, ref int end)
	{
		if (line.Trim() == name + ".Dispose();" || line.Trim() == name + "->Dispose();")
		{
			if (Options.Current.ConvertDisposeToDelete)
			{
				line = _g1963._g1974(line) + "delete " + name + ";";

				start = _g815.Copyright_LorriVik_g831(line, name);
				end = start + name.Length;
			}
		}
	}

	/// <summary>
	/// Exception Message and ToString() both become what(), the std::exception member that returns
	/// the message.
	/// </summary>
	public static void _g1468(ref string line, string name, ref int start, ref int end)
	{
		if (end >= line.Length)
			return;

		if (_g1775._g1777(ref line, end, "Message", "what()"))
			return;

		_g1775._g1777(ref line, end, "ToString()", "what()");
	}

	/// <summary>
	/// Converts StringBuilder members to the member names of the StringBuilder type it maps to.
	/// Length and Capacity go through _g1775._g1782 with setter and getter names; MaxCapacity,
	/// EnsureCapacity, Clear and ToString with zero or two arguments are renamed; so are Append,
	/// AppendLine, Remove, Replace and Insert. After those last five, ConvertChainedCall also
	/// converts a member called on their result, as in "sb.Append(a).Append(b)".
	/// </summary>
	public static void _g1469(ref string line, string name, ref int start, ref int end)
	{
		if (end < line.Length && _g1963._g1979(line, end, ".Length", false, true))
		{
			_g1775._g1782(ref line, "Length", "setLength", "length", end + 1);
			return;
		}

		if (_g1775._g1777(ref line, end, "MaxCapacity", "maxCapacity()"))
			return;

		// The explicit ".EnsureCapacity" test comes first, so the rename call runs only when that
		// member is present.
		if ((end < line.Length && _g1963._g1979(line, end, ".EnsureCapacity", false, true)) && _g1775._g1778(ref line, end, "EnsureCapacity", "ensureCapacity", 1))
			return;

		if (end < line.Length && _g1963._g1979(line, end, ".Capacity", false, true))
		{
			_g1775._g1782(ref line, "Capacity", "ensureCapacity", "capacity", end + 1);
			return;
		}

		if (_g1775._g1778(ref line, end, "Clear", "clear", 0))
			return;

		if (_g1775._g1778(ref line, end, "ToString", "toString", 0))
			return;

		if (_g1775._g1778(ref line, end, "ToString", "toString", 2))
			return;

		if (_g1775._g1778(ref line, end, "Append", "append", 1))
		{
			ConvertChainedCall(ref line, "System.Text.StringBuilder", ref start, ref end);
			return;
		}

		if (_g1775._g1778(ref line, end, "AppendLine", "appendLine", 0))
		{
			ConvertChainedCall(ref line, "System.Text.StringBuilder", ref start, ref end);
			return;
		}

		if (_g1775._g1778(ref line, end, "AppendLine", "appendLine", 1))
		{
			ConvertChainedCall(ref line, "System.Text.StringBuilder", ref start, ref end);
			return;
		}

		if (_g1775._g1778(ref line, end, "Remove", "remove", 2))
		{
			ConvertChainedCall(ref line, "System.Text.StringBuilder", ref start, ref end);
			return;
		}

		if (_g1775._g1778(ref line, end, "Replace", "replace", 2))
		{
			ConvertChainedCall(ref line, "System.Text.StringBuilder", ref start, ref end);
			return;
		}

		if (_g1775._g1778(ref line, end, "Insert", "insert", 2))
		{
			ConvertChainedCall(ref line, "System.Text.StringBuilder", ref start, ref end);
			return;
		}
	}

	/// <summary>
	/// Converts members called on a string variable into std::wstring members or static members of
	/// the string helper class. Each branch returns once its member is found, except Remove and
	/// Insert, which fall through to the later checks. After a rewrite into helper form the name
	/// sits inside the call, so start is searched again from the old start and end follows from the
	/// name's length.
	/// </summary>
	public static void Copyright_LorriVik_g1471(ref string line, string name, ref int start, ref int end)
	{
		_g954.Copyright_LorriVik_g1041(ref line, name, ref start, ref end);

		// Every check below reads text after the name.
		if (end >= line.Length)
			return;

		Copyright_LorriVik_g2121._g2169(ref line, name);

		// With UseVectorsForArrays, "s.ToCharArray()" becomes "std::vector<wchar_t>(s.begin(),
		// s.end())".
		if (Options.Current.UseVectorsForArrays && _g1963._g1979(line, end, ".ToCharArray()", false, true))
		{
			int closeParen = line.IndexOf(')', end);

			line = _g815._g820(line, start, 1 + closeParen - start, "std::vector<wchar_t>(" + name + ".begin(), " + name + ".end())");

			return;
		}
		else if (_g1963._g1979(line, end, ".ToLower()", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::toLower(" + name + ")");

				// helperEnd marks the end of the helper class name, so ConvertChainedCall finds
				// the helper call's '(' and converts a member called on its result, as in
				// "s.ToLower().Trim()".
				int helperEnd = start + DotNetToCPlusHelperClasses.StringHelperClassName.Length;

				ConvertChainedCall(ref line, "System.String", ref start, ref helperEnd);
				start = _g1963._g2005(line, name, start, true);

				end = start + name.Length;

				HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
			}

			return;
		}
		else if (_g1963._g1979(line, end, ".ToUpper()", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::toUpper(" + name + ")");

				int helperEnd = start + DotNetToCPlusHelperClasses.StringHelperClassName.Length;

				ConvertChainedCall(ref line, "System.String", ref start, ref helperEnd);
				start = _g1963._g2005(line, name, start, true);

				end = start + name.Length;

				HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
			}

			return;
		}
		else if (_g1963._g1979(line, end, ".Replace(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				// Only the two-argument form is rewritten, and the argument list is copied
				// unchanged into the helper call.
				if (argumentList.Length > 0 && _g1963._g1999(argumentList, ',', false).Count == 2)
				{
					line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::replace(" + name + ", " + argumentList + ")");

					int helperEnd = start + DotNetToCPlusHelperClasses.StringHelperClassName.Length;

					ConvertChainedCall(ref line, "System.String", ref start, ref helperEnd);
					start = _g1963._g2005(line, name, start, true);

					end = start + name.Length;

					HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
				}
			}

			return;
		}

		if (Options.Current.UseStringStartsWith)
		{
			// With UseStringStartsWith the C++20 starts_with member is used, otherwise a helper
			// function; EndsWith below makes the same choice.
			if (_g1775._g1778(ref line, end, "StartsWith", "starts_with", 1))
				return;
		}
		else
		{
			if (_g1963._g1979(line, end, ".StartsWith(", false, true))
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
					if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
					{
						line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::startsWith(" + name + ", " + argument + ")");

						start = _g1963._g2005(line, name, start, true);
						end = start + name.Length;

						HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
					}
				}

				return;
			}
		}

		if (Options.Current.UseStringStartsWith)
		{
			if (_g1775._g1778(ref line, end, "EndsWith", "ends_with", 1))
				return;
		}
		else
		{
			if (_g1963._g1979(line, end, ".EndsWith(", false, true))
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
					if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
					{
						line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::endsWith(" + name + ", " + argument + ")");

						start = _g1963._g2005(line, name, start, true);
						end = start + name.Length;

						HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
					}
				}

				return;
			}
		}

		foreach (string trimMethod in TrimMethodNames.Keys)
		{
			// The "(" in the searched text keeps ".Trim(" from matching ".TrimStart(" or
			// ".TrimEnd(", so the order of the dictionary's keys does not matter.
			if (_g1963._g1979(line, end, "." + trimMethod + "(", false, true))
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
					// With no arguments the call becomes the helper's function on the name alone,
					// so "s.Trim()" becomes the helper's trim(s).
					if (argumentList.Length == 0)
					{
						line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::" + TrimMethodNames[trimMethod] + "(" + name + ")");

						int helperEnd = start + DotNetToCPlusHelperClasses.StringHelperClassName.Length;

						ConvertChainedCall(ref line, "System.String", ref start, ref helperEnd);
						start = _g1963._g2005(line, name, start, true);

						end = start + name.Length;

						HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);

						return;
					}

					List<string> arguments = _g1963._g1999(argumentList, ',', false);
					if (arguments.Count == 1)
					{
						if (_g2357._g2397(argumentList))
						{
							string trimChars;
							// A single argument accepted by _g2357._g2397 is passed as a string.
							// When the _g1963 check on it succeeds, the text between its first and
							// last characters goes inside double quotes; otherwise it is wrapped
							// in the helper's toString.
							if (_g1963.Copyright_LorriVik_g1981(argumentList))
								trimChars = "\"" + argumentList.Substring(1, argumentList.Length - 2) + "\"";
							else
								trimChars = DotNetToCPlusHelperClasses.StringHelperClassName + "::toString(" + argumentList + ")";

							line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::" + TrimMethodNames[trimMethod] + "(" + name + ", " + trimChars + ")");

							int helperEnd = start + DotNetToCPlusHelperClasses.StringHelperClassName.Length;

							ConvertChainedCall(ref line, "System.String", ref start, ref helperEnd);
							start = _g1963._g2005(line, name, start, true);

							end = start + name.Length;

							HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);

							return;
						}
					}
					else
					{
						bool allCharLiterals = true;

						// Several arguments are joined only if every one passes that check, into
						// one string literal, so "s.TrimEnd(',', ';')" gives trimEnd(s, ",;"). If
						// any fails, the call stays as it is.
						string trimChars = "\"";
						foreach (string argument in arguments)
						{
							string trimmedArgument = argument.Trim();

							if (_g1963.Copyright_LorriVik_g1981(trimmedArgument))
								trimChars += trimmedArgument.Substring(1, trimmedArgument.Length - 2);
							else
							{
								allCharLiterals = false;
								break;
							}
						}

						if (allCharLiterals)
						{
							trimChars += "\"";

							line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::" + TrimMethodNames[trimMethod] + "(" + name + ", " + trimChars + ")");

							int helperEnd = start + DotNetToCPlusHelperClasses.StringHelperClassName.Length;

							ConvertChainedCall(ref line, "System.String", ref start, ref helperEnd);
							start = _g1963._g2005(line, name, start, true);

							end = start + name.Length;

							HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
						}
					}
				}

				// Once a trim member has been found the method returns, whether or not it was
				// converted.
				return;
			}
		}

		if (_g1963._g1979(line, end, ".Split(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			if (closeParen > -1)
			{
				string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				// Split with one argument accepted by _g2357._g2397 goes to the helper's split.
				if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1 && _g2357._g2397(argument))
				{
					line = _g815._g820(line, start, 1 + closeParen - start, DotNetToCPlusHelperClasses.StringHelperClassName + "::split(" + name + ", " + argument + ")");

					start = _g1963._g2005(line, name, start, true);
					end = start + name.Length;

					HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
				}
			}

			return;
		}

		if (_g1963._g1979(line, end, ".Equals(", false, true))
		{
			int openParen = line.IndexOf('(', end);
			int closeParen = _g304._g309(line, openParen);

			string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

			if (argumentList.Length > 0)
			{
				if (_g1963._g1999(argumentList, ',', false).Count == 1)
				{
					// With a '!' before the name the call becomes " != argument". The '!' is
					// deleted, together with one following space, so "!s.Equals(t)" becomes "s !=
					// t".
					if (_g1963._g2020(line, start - 1) == '!')
					{
						line = _g815._g820(line, end, 1 + closeParen - end, " != " + argumentList);

						int notIndex = line.LastIndexOf('!', start - 1);
						if (line[notIndex + 1] == ' ')
							line = line.Remove(notIndex, 2);
						else
							line = line.Remove(notIndex, 1);

						start = _g1963._g2005(line, name, notIndex, true);
						end = start + name.Length;

						return;
					}

					line = _g815._g820(line, end, 1 + closeParen - end, " == " + argumentList);
				}
				else
					ConversionCommentWriter._g1742(ConversionNote.StringEqualsNotConverted);
			}

			return;
		}

		if (_g1963._g1979(line, end, ".CompareTo", false, true))
		{
			ConversionCommentWriter._g1742(ConversionNote.StringCompareNotConverted);
			return;
		}

		// The one- and two-argument forms of the four search methods become find, rfind,
		// find_first_of and find_last_of, and _g954._g1054 then processes the result.
		if (_g1775._g1778(ref line, end, "IndexOf", "find", 1) || _g1775._g1778(ref line, end, "IndexOf", "find", 2) ||
			_g1775._g1778(ref line, end, "LastIndexOf", "rfind", 1) || _g1775._g1778(ref line, end, "LastIndexOf", "rfind", 2) ||
			_g1775._g1778(ref line, end, "IndexOfAny", "find_first_of", 1) || _g1775._g1778(ref line, end, "IndexOfAny", "find_first_of", 2) ||
			_g1775._g1778(ref line, end, "LastIndexOfAny", "find_last_of", 1) || _g1775._g1778(ref line, end, "LastIndexOfAny", "find_last_of", 2))
		{
			_g954._g1054(ref line, ref start, ref end);
			return;
		}

		if (_g1963._g1979(line, end, ".Remove(", false, true))
		{
			// std::wstring's erase and insert change the string in place, while the C# methods
			// return a new string. So only a call that begins the statement, or the form "s =
			// s.Remove(...)", is rewritten; "s = s.Remove(2, 3);" becomes "s.erase(2, 3);".
			if (start == 0 || string.IsNullOrWhiteSpace(line.Substring(0, start)) || line.Substring(0, start).Trim() == name + " =")
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				// The other class's check on the text after ')' must also pass before anything is
				// rewritten.
				if (Copyright_LorriVik_g2121._g2160(line, closeParen + 1))
				{
					if (line.Substring(0, start).Trim() == name + " =")
					{
						line = _g1963._g1974(line) + name + ".erase" + line.Substring(openParen);
						start = _g815.Copyright_LorriVik_g826(line, name);
						end = start + name.Length;
					}
					else
						line = _g815._g820(line, end, ".Remove".Length, ".erase");

					ConvertChainedCall(ref line, "System.String", ref start, ref end);
				}
				else if (_g1530._g1535(name) && !_g815._g822(line.TrimStart(), name + " ="))
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentForStringRemoveUnlessAssigningToString);
			}
			else if (_g1530._g1535(name) && !_g815._g822(line.TrimStart(), name + " ="))
				ConversionCommentWriter._g1742(ConversionNote.NoEquivalentForStringRemoveUnlessAssigningToString);
		}

		if (_g1963._g1979(line, end, ".Insert(", false, true))
		{
			if (start == 0 || string.IsNullOrWhiteSpace(line.Substring(0, start)) || line.Substring(0, start).Trim() == name + " =")
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (Copyright_LorriVik_g2121._g2160(line, closeParen + 1))
				{
					if (line.Substring(0, start).Trim() == name + " =")
					{
						line = _g1963._g1974(line) + name + ".insert" + line.Substring(openParen);
						start = _g815.Copyright_LorriVik_g826(line, name);
						end = start + name.Length;
					}
					else
						line = _g815._g820(line, end, ".Insert".Length, ".insert");

					ConvertChainedCall(ref line, "System.String", ref start, ref end);
				}
				else if (_g1530._g1535(name) && !_g815._g822(line.TrimStart(), name + " ="))
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentForStringInsertUnlessAssigningToString);
			}
			else if (_g1530._g1535(name) && !_g815._g822(line.TrimStart(), name + " ="))
				ConversionCommentWriter._g1742(ConversionNote.NoEquivalentForStringInsertUnlessAssigningToString);
		}

		// Length becomes length() and GetEnumerator() becomes begin().
		if (_g1775._g1777(ref line, end, "Length", "length()"))
			return;

		if (_g1775._g1777(ref line, end, "GetEnumerator()", "begin()"))
			return;

		// With UseStringContains, Contains becomes the contains member. Otherwise it becomes find
		// compared with std::wstring::npos, the not-found value, with == used when a '!' before
		// the name is absorbed.
		if (Options.Current.UseStringContains)
		{
			if (_g1775._g1778(ref line, end, "Contains", "contains", 1))
				return;
		}
		else
		{
			if (end < line.Length && _g1963._g1979(line, end, ".Contains(", false, true))
			{
				int openParen = line.IndexOf('(', end);
				int closeParen = _g304._g309(line, openParen);

				if (closeParen > -1)
				{
					string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);

					if (start > 0 && _g1963._g2020(line, start - 1) == '!')
					{
						int notIndex = line.LastIndexOf('!', start);
						line = _g815._g820(line, notIndex, 1 + closeParen - notIndex, name + ".find(" + argument + ") == std::wstring::npos");
					}
					else
						line = _g815._g820(line, start, 1 + closeParen - start, name + ".find(" + argument + ") != std::wstring::npos");
				}
			}
		}
	}

	/// <summary>
	/// Applies type-name conversions to a line. ::Enumerator becomes ::const_iterator, and IntPtr
	/// and UIntPtr, bare or after System::, become std::intptr_t and std::uintptr_t. Then every
	/// registered type mapping gets the line in turn.
	/// </summary>
	public static void _g1472(ref string line)
	{
		line = _g1963.Copyright_LorriVik_g1996(line, "::Enumerator", "::const_iterator", true, true);

		for (int index = -1; (index = _g1963._g2005(line, "IntPtr", index + 1, true)) > -1;)
		{
			int afterName = index + "IntPtr".Length;
			// An IntPtr followed by ':' qualifies a member such as IntPtr::Zero, which _g1045
			// turns into 0, so it is left here.
			if (afterName == line.Length || line[afterName] != ':')
				line = _g815._g820(line, index, "IntPtr".Length, "std::intptr_t");
		}

		for (int index = -1; (index = _g1963._g2005(line, "System::IntPtr", index + 1, true)) > -1;)
		{
			int afterName = index + "System::IntPtr".Length;
			if (afterName == line.Length || line[afterName] != ':')
				line = _g815._g820(line, index, "System::IntPtr".Length, "std::intptr_t");
		}

		for (int index = -1; (index = _g1963._g2005(line, "UIntPtr", index + 1, true)) > -1;)
		{
			int afterName = index + "UIntPtr".Length;
			if (afterName == line.Length || line[afterName] != ':')
				line = _g815._g820(line, index, "UIntPtr".Length, "std::uintptr_t");
		}

		for (int index = -1; (index = _g1963._g2005(line, "System::UIntPtr", index + 1, true)) > -1;)
		{
			int afterName = index + "System::UIntPtr".Length;
			if (afterName == line.Length || line[afterName] != ':')
				line = _g815._g820(line, index, "System::UIntPtr".Length, "std::uintptr_t");
		}

		foreach (string fullName in TypeMappings.Keys)
			TypeMappings[fullName]._g737(ref line);
	}

	/// <summary>
	/// Converts numeric limit constants. double.Epsilon and float.Epsilon become DBL_TRUE_MIN and
	/// FLT_TRUE_MIN, the smallest positive subnormal values, as Epsilon is in .NET. MaxValue,
	/// MinValue and the infinities become std::numeric_limits calls. Each is converted for the
	/// keyword, for its System type name from _g2357._g2413 and for that name's short form.
	/// </summary>
	public static void _g1473(ref string line)
	{
		if (line.IndexOf('.') == -1)
			return;

		line = _g1963._g1998(line, "double.Epsilon", "DBL_TRUE_MIN", true, true);
		line = _g1963._g1998(line, "float.Epsilon", "FLT_TRUE_MIN", true, true);

		// The floating-point block runs only when the line names one of these members, sparing the
		// replacement passes otherwise.
		if (_g815.Copyright_LorriVik_g826(line, ".MaxValue") > -1 || _g815.Copyright_LorriVik_g826(line, ".MinValue") > -1 || _g815.Copyright_LorriVik_g826(line, ".PositiveInfinity") > -1 || _g815.Copyright_LorriVik_g826(line, ".NegativeInfinity") > -1)
		{
			foreach (string keyword in FloatingPointKeywords)
			{
				line = _g1963._g1998(line, keyword + ".MaxValue", "std::numeric_limits<" + keyword + ">::max()", true, true);
				line = _g1963._g1998(line, keyword + ".MinValue", "std::numeric_limits<" + keyword + ">::lowest()", true, true);
				line = _g1963._g1998(line, keyword + ".PositiveInfinity", "std::numeric_limits<" + keyword + ">::infinity()", true, true);
				// NegativeInfinity is written as the negation of infinity(), which numeric_limits
				// does not provide as a separate member.
				line = _g1963._g1998(line, keyword + ".NegativeInfinity", "-std::numeric_limits<" + keyword + ">::infinity()", true, true);

				string systemTypeName = _g2357._g2413(keyword);

				if (systemTypeName.Length > 0)
				{
					line = _g1963._g1998(line, systemTypeName + ".MaxValue", "std::numeric_limits<" + keyword + ">::max()", true, true);
					line = _g1963._g1998(line, systemTypeName + ".MinValue", "std::numeric_limits<" + keyword + ">::lowest()", true, true);
					line = _g1963._g1998(line, systemTypeName + ".PositiveInfinity", "std::numeric_limits<" + keyword + ">::infinity()", true, true);
					line = _g1963._g1998(line, systemTypeName + ".NegativeInfinity", "-std::numeric_limits<" + keyword + ">::infinity()", true, true);

					string shortTypeName = Copyright_LorriVik_g2121._g2170(systemTypeName);

					line = _g1963._g1998(line, shortTypeName + ".MaxValue", "std::numeric_limits<" + keyword + ">::max()", true, true);
					line = _g1963._g1998(line, shortTypeName + ".MinValue", "std::numeric_limits<" + keyword + ">::lowest()", true, true);
					line = _g1963._g1998(line, shortTypeName + ".PositiveInfinity", "std::numeric_limits<" + keyword + ">::infinity()", true, true);
					line = _g1963._g1998(line, shortTypeName + ".NegativeInfinity", "-std::numeric_limits<" + keyword + ">::infinity()", true, true);
				}
			}
		}

		if (_g815.Copyright_LorriVik_g826(line, ".MaxValue") > -1 || _g815.Copyright_LorriVik_g826(line, ".MinValue") > -1)
		{
			foreach (string keyword in IntegerKeywords)
			{
				// "int.MaxValue" becomes "std::numeric_limits<int>::max()"; for integer types
				// min() is the most negative value, unlike the floating case.
				line = _g1963._g1998(line, keyword + ".MaxValue", "std::numeric_limits<" + keyword + ">::max()", true, true);
				line = _g1963._g1998(line, keyword + ".MinValue", "std::numeric_limits<" + keyword + ">::min()", true, true);

				string systemTypeName = _g2357._g2413(keyword);

				if (systemTypeName.Length > 0)
				{
					line = _g1963._g1998(line, systemTypeName + ".MaxValue", "std::numeric_limits<" + keyword + ">::max()", true, true);
					line = _g1963._g1998(line, systemTypeName + ".MinValue", "std::numeric_limits<" + keyword + ">::min()", true, true);

					string shortTypeName = Copyright_LorriVik_g2121._g2170(systemTypeName);

					line = _g1963._g1998(line, shortTypeName + ".MaxValue", "std::numeric_limits<" + keyword + ">::max()", true, true);
					line = _g1963._g1998(line, shortTypeName + ".MinValue", "std::numeric_limits<" + keyword + ">::min()", true, true);
				}
			}
		}
	}

	/// <summary>
	/// Trim method names and the names of the string helper functions they map to.
	/// </summary>
	private static readonly Dictionary<string, string> TrimMethodNames = new Dictionary<string, string>() { { "Trim", "trim" }, { "TrimStart", "trimStart" },
		{ "TrimEnd", "trimEnd" }};

	/// <summary>
	/// Converts Math, MathF and per-type static numeric members and constants to &lt;cmath&gt; and
	/// related forms, calling the includes object's method after each replacement. Math.E and
	/// Math.PI become std::numbers constants with UseStdNumbers; otherwise they become M_E and
	/// M_PI, which are not standard C++, and needsMathDefines is set. System.Math. and
	/// System.MathF. are shortened first. Float spellings map to the f-suffixed functions, and
	/// double and decimal spellings to the plain ones.
	/// </summary>
	public static void Copyright_LorriVik_g1481(ref string line, ConversionType includes, ref bool needsMathDefines)
	{
		if (line.IndexOf('.') == -1)
			return;

		line = _g1963._g1998(line, "System.Math.", "Math.", true, true);
		line = _g1963._g1998(line, "System.MathF.", "MathF.", true, true);

		_g1775.Copyright_LorriVik_g1786(ref line, "System.Numerics.Complex.FromPolarCoordinates", "std::polar", 2);
		_g1775.Copyright_LorriVik_g1786(ref line, "Complex.FromPolarCoordinates", "std::polar", 2);

		// For each floating type spelling, NaN becomes NAN, IsNaN std::isnan and IsInfinity
		// std::isinf.
		foreach (string typeName in FloatingPointTypeNames)
		{
			if (_g1963._g2005(line, typeName + ".NaN", 0, true) > -1)
			{
				line = _g1963._g1998(line, typeName + ".NaN", "NAN", true, true);

				includes.Copyright_LorriVik_g431();
			}

			if (_g1963._g2005(line, typeName + ".IsNaN", 0, true) > -1)
			{
				line = _g1963._g1998(line, typeName + ".IsNaN", "std::isnan", true, true);

				includes.Copyright_LorriVik_g431();
			}

			if (_g1963._g2005(line, typeName + ".IsInfinity", 0, true) > -1)
			{
				line = _g1963._g1998(line, typeName + ".IsInfinity", "std::isinf", true, true);

				includes.Copyright_LorriVik_g431();
			}
		}

		if (_g1963._g2005(line, "Math.E", 0, true) > -1)
		{
			if (Options.Current.UseStdNumbers)
				line = _g1963._g1998(line, "Math.E", "std::numbers::e", true, true);
			else
			{
				line = _g1963._g1998(line, "Math.E", "M_E", true, true);
				needsMathDefines = true;
			}
		}

		if (_g1963._g2005(line, "MathF.E", 0, true) > -1)
		{
			if (Options.Current.UseStdNumbers)
				line = _g1963._g1998(line, "MathF.E", "std::numbers::e", true, true);
			else
			{
				line = _g1963._g1998(line, "MathF.E", "M_E", true, true);
				needsMathDefines = true;
			}
		}

		foreach (string typeName in FloatingPointTypeNames)
		{
			if (_g1963._g2005(line, typeName + ".E", 0, true) > -1)
			{
				if (Options.Current.UseStdNumbers)
					line = _g1963._g1998(line, typeName + ".E", "std::numbers::e", true, true);
				else
				{
					line = _g1963._g1998(line, typeName + ".E", "M_E", true, true);
					needsMathDefines = true;
				}
			}
		}

		if (_g1963._g2005(line, "Math.PI", 0, true) > -1)
		{
			if (Options.Current.UseStdNumbers)
				line = _g1963._g1998(line, "Math.PI", "std::numbers::pi", true, true);
			else
			{
				line = _g1963._g1998(line, "Math.PI", "M_PI", true, true);
				needsMathDefines = true;
			}
		}

		if (_g1963._g2005(line, "MathF.PI", 0, true) > -1)
		{
			if (Options.Current.UseStdNumbers)
				line = _g1963._g1998(line, "MathF.PI", "std::numbers::pi", true, true);
			else
			{
				line = _g1963._g1998(line, "MathF.PI", "M_PI", true, true);
				needsMathDefines = true;
			}
		}

		foreach (string typeName in FloatingPointTypeNames)
		{
			if (_g1963._g2005(line, typeName + ".Pi", 0, true) > -1)
			{
				if (Options.Current.UseStdNumbers)
					line = _g1963._g1998(line, typeName + ".Pi", "std::numbers::pi", true, true);
				else
				{
					line = _g1963._g1998(line, typeName + ".Pi", "M_PI", true, true);
					needsMathDefines = true;
				}
			}
		}

		// Round(x) and Round(x, MidpointRounding.ToEven) both use the banker's rounding helper,
		// matching the .NET default of rounding halves to even. MidpointRounding.AwayFromZero uses
		// std::round, which rounds halves away from zero. Any other second argument is taken as a
		// digit count.
		if (line.Contains(".Round("))
		{
			foreach (string roundMethod in RoundMethodNames)
			{
				for (int index = -1; (index = _g1963._g2005(line, roundMethod + "(", index + 1, true)) > -1;)
				{
					if (AppCore.CancelRequested)
						return;

					int openParen = line.IndexOf('(', index);
					int closeParen = _g304._g309(line, openParen);
					if (closeParen > -1)
					{
						string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
						if (argumentList.Length > 0)
						{
							List<string> arguments = _g1963._g1999(argumentList, ',', false);

							if (arguments.Count == 1 || (arguments.Count == 2 && arguments[1].Contains("MidpointRounding.ToEven")))
							{
								line = _g815._g820(line, index, 1 + closeParen - index, DotNetToCPlusHelperClasses.BankersRoundingHelperClassName + "::round(" + arguments[0].Trim() + ")");

								HelperClassLookup.EnableInsertion(HelperClassKind.BankersRounding);
							}
							else if (arguments.Count == 2)
							{
								// The float spellings use roundf and powf; every other spelling
								// uses round and pow.
								if (roundMethod == "MathF.Round" || roundMethod == "float.Round" || roundMethod == "System.Single.Round" || roundMethod == "Single.Round")
								{
									if (arguments[1].Contains("MidpointRounding.AwayFromZero"))
										line = _g815._g820(line, index, 1 + closeParen - index, "std::roundf(" + arguments[0].Trim() + ")");
									else
									{
										string value = arguments[0].Trim();
										string digits = arguments[1].Trim();

										line = _g815._g820(line, index, 1 + closeParen - index, "std::roundf(" + value + " * std::powf(10, " + digits + ")) / std::powf(10, " + digits + ")");
									}
								}
								else
								{
									if (arguments[1].Contains("MidpointRounding.AwayFromZero"))
										line = _g815._g820(line, index, 1 + closeParen - index, "std::round(" + arguments[0].Trim() + ")");
									else
									{
										string value = arguments[0].Trim();
										string digits = arguments[1].Trim();

										// A digit count scales, rounds and scales back:
										// "Math.Round(x, 2)" becomes "std::round(x * std::pow(10,
										// 2)) / std::pow(10, 2)".
										line = _g815._g820(line, index, 1 + closeParen - index, "std::round(" + value + " * std::pow(10, " + digits + ")) / std::pow(10, " + digits + ")");
									}
								}

								includes.Copyright_LorriVik_g431();
							}
						}
					}
				}
			}
		}

		// "Math." never occurs inside "MathF.", so this block and the next do not overlap.
		if (_g815.Copyright_LorriVik_g826(line, "Math.") > -1)
		{
			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Abs", "std::abs", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Acos", "std::acos", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Asin", "std::asin", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Atan", "std::atan", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Atan2", "std::atan2", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Ceiling", "std::ceil", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Cos", "std::cos", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Cosh", "std::cosh", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Exp", "std::exp", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Floor", "std::floor", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.IEEERemainder", "std::remainder", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Log", "std::log", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Log2", "std::log2", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Log10", "std::log10", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Max", "std::max", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Min", "std::min", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Pow", "std::pow", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Sin", "std::sin", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Sinh", "std::sinh", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Sqrt", "std::sqrt", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Tan", "std::tan", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Tanh", "std::tanh", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "Math.Truncate", "std::trunc", 1))
				includes.Copyright_LorriVik_g431();
		}

		if (_g815.Copyright_LorriVik_g826(line, "MathF.") > -1)
		{
			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Abs", "std::abs", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Acos", "std::acosf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Asin", "std::asinf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Atan", "std::atanf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Atan2", "std::atan2f", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Ceiling", "std::ceilf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Cos", "std::cosf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Cosh", "std::coshf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Exp", "std::expf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Floor", "std::floorf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.IEEERemainder", "std::remainderf", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Log", "std::logf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Log2", "std::log2f", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Log10", "std::log10f", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Max", "std::max", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Min", "std::min", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Pow", "std::powf", 2))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Sin", "std::sinf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Sinh", "std::sinhf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Sqrt", "std::sqrtf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Tan", "std::tanf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Tanh", "std::tanhf", 1))
				includes.Copyright_LorriVik_g431();

			if (_g1775.Copyright_LorriVik_g1786(ref line, "MathF.Truncate", "std::truncf", 1))
				includes.Copyright_LorriVik_g431();
		}

		// float and Single statics use the f-suffixed functions, as MathF does.
		foreach (string typeName in FloatTypeNames)
		{
			if (_g815.Copyright_LorriVik_g826(line, typeName + ".") > -1)
			{
				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Abs", "std::abs", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Acos", "std::acosf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Asin", "std::asinf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Atan", "std::atanf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Atan2", "std::atan2f", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Ceiling", "std::ceilf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Cos", "std::cosf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Cosh", "std::coshf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Exp", "std::expf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Floor", "std::floorf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".IEEERemainder", "std::remainderf", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log", "std::logf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log2", "std::log2f", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log10", "std::log10f", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Max", "std::max", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Min", "std::min", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Pow", "std::powf", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Sin", "std::sinf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Sinh", "std::sinhf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Sqrt", "std::sqrtf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Tan", "std::tanf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Tanh", "std::tanhf", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Truncate", "std::truncf", 1))
					includes.Copyright_LorriVik_g431();
			}
		}

		foreach (string typeName in DoubleTypeNames)
		{
			if (_g815.Copyright_LorriVik_g826(line, typeName + ".") > -1)
			{
				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Abs", "std::abs", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Acos", "std::acos", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Asin", "std::asin", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Atan", "std::atan", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Atan2", "std::atan2", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Ceiling", "std::ceil", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Cos", "std::cos", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Cosh", "std::cosh", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Exp", "std::exp", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Floor", "std::floor", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".IEEERemainder", "std::remainder", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log", "std::log", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log2", "std::log2", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log10", "std::log10", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Max", "std::max", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Min", "std::min", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Pow", "std::pow", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Sin", "std::sin", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Sinh", "std::sinh", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Sqrt", "std::sqrt", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Tan", "std::tan", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Tanh", "std::tanh", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Truncate", "std::trunc", 1))
					includes.Copyright_LorriVik_g431();
			}
		}

		// Only six decimal members are mapped, all to the double functions.
		foreach (string typeName in DecimalTypeNames)
		{
			if (_g815.Copyright_LorriVik_g826(line, typeName + ".") > -1)
			{
				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Abs", "std::abs", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Ceiling", "std::ceil", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Floor", "std::floor", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Max", "std::max", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Min", "std::min", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Truncate", "std::trunc", 1))
					includes.Copyright_LorriVik_g431();
			}
		}

		foreach (string typeName in SignedIntegerTypeNames)
		{
			if (_g815.Copyright_LorriVik_g826(line, typeName + ".") > -1)
			{
				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Abs", "std::abs", 1))
					includes.Copyright_LorriVik_g431();

				// The cast gives an int result from std::log2, matching an integer Log2 in .NET.
				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log2", "(int)std::log2", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Max", "std::max", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Min", "std::min", 2))
					includes.Copyright_LorriVik_g431();
			}
		}

		// Unsigned spellings have no Abs mapping, only Log2, Max and Min.
		foreach (string typeName in UnsignedIntegerTypeNames)
		{
			if (_g815.Copyright_LorriVik_g826(line, typeName + ".") > -1)
			{
				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Log2", "(int)std::log2", 1))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Max", "std::max", 2))
					includes.Copyright_LorriVik_g431();

				if (_g1775.Copyright_LorriVik_g1786(ref line, typeName + ".Min", "std::min", 2))
					includes.Copyright_LorriVik_g431();
			}
		}
	}

	private static readonly IReadOnlyList<string> DoubleTypeNames = ["double", "System.Double", "Double"];
	private static readonly IReadOnlyList<string> FloatTypeNames = ["float", "System.Single", "Single"];
	private static readonly IReadOnlyList<string> FloatingPointTypeNames = ["double", "System.Double", "Double",
		"float", "System.Single", "Single"];
	private static readonly IReadOnlyList<string> DecimalTypeNames = ["decimal", "System.Decimal", "Decimal"];
	private static readonly IReadOnlyList<string> SignedIntegerTypeNames = ["sbyte", "System.SByte", "SByte", "short", "System.Int16", "Int16",
		"int", "System.Int32", "Int32", "long", "System.Int64", "Int64"];
	private static readonly IReadOnlyList<string> UnsignedIntegerTypeNames = ["byte", "System.Byte", "Byte", "ushort", "System.UInt16", "UInt16",
		"uint", "System.UInt32", "UInt32", "ulong", "System.UInt64", "UInt64"];
	/// <summary>
	/// The float spellings here are checked in the two-argument Round case to choose roundf and
	/// powf.
	/// </summary>
	private static readonly IReadOnlyList<string> RoundMethodNames = ["Math.Round", "MathF.Round", "double.Round", "System.Double.Round", "Double.Round",
		"float.Round", "System.Single.Round", "Single.Round", "decimal.Round", "System.Decimal.Round", "Decimal.Round"];

	/// <summary>
	/// Converts assorted calls. DateTimeOffset.Now.ToUnixTimeSeconds() becomes time(NULL), and
	/// typeof(T).IsEnum becomes std::is_enum&lt;T&gt;::value, telling the includes object.
	/// Thread.Sleep becomes delay. With ConvertStringFormat set, Contract.Assert at the line start
	/// becomes a [[assert: ...]] attribute. GetRange on a std::vector becomes a std::vector built
	/// from an iterator range.
	/// </summary>
	public static void _g1482(ref string line, ConversionType includes)
	{
		if (line.IndexOf('.') == -1)
			return;

		line = _g1963._g1998(line, "System.DateTimeOffset.Now.ToUnixTimeSeconds()", "time(NULL)", true, true);
		line = _g1963._g1998(line, "DateTimeOffset.Now.ToUnixTimeSeconds()", "time(NULL)", true, true);

		for (int index = -1; (index = _g1963._g2002(line, ").IsEnum", index + 1, true)) > -1;)
		{
			// _g304._g310 gives the '(' paired with the ')' at index, and it must follow typeof
			// for the rewrite.
			int openParen = _g304._g310(line, index);

			if (openParen > -1 && _g1963._g1980(line, openParen - 1, "typeof", false, true))
			{
				string typeName = _g304.Copyright_LorriVik_g306(line, openParen, index);
				int typeofStart = _g815.Copyright_LorriVik_g831(line, "typeof", openParen);
				int expressionEnd = index + ").IsEnum".Length;

				line = _g815._g820(line, typeofStart, expressionEnd - typeofStart, "std::is_enum<" + typeName + ">::value");

				includes._g432();
			}
		}

		_g1775.Copyright_LorriVik_g1786(ref line, "System.Threading.Thread.Sleep", "delay", 1);
		_g1775.Copyright_LorriVik_g1786(ref line, "Thread.Sleep", "delay", 1);

		if (Options.Current.ConvertStringFormat)
		{
			if (_g1963._g1979(line, 0, "Contract.Assert(", true, true) || _g1963._g1979(line, 0, "System.Diagnostics.Contracts.Contract.Assert(", true, true))
			{
				int openParen = line.IndexOf('(');
				int closeParen = _g304._g309(line, openParen);
				if (closeParen > -1)
				{
					string condition = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
					line = _g1963._g1974(line) + "[[assert: " + condition + "]]";
				}
			}
		}

		line = _g1963._g1998(line, "java.util.Arrays.copyOfRange", "Arrays.copyOfRange", true, true);

		for (int index = -1; (index = _g1963._g2005(line, ".GetRange(", index + 1, true)) > -1;)
		{
			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
				if (argumentList.Length > 0)
				{
					List<string> arguments = _g1963._g1999(argumentList, ',', false);
					if (arguments.Count == 2)
					{
						// The receiver before ".GetRange(" must resolve through _g2357._g133 to
						// base type std::vector; typeArguments then provides the element type of
						// the new vector.
						string collectionName = _g1645._g1655(line, index + 1);

						if (_g2357._g133(collectionName, out string baseType, out string typeArguments, out _, false, false) && baseType == "std::vector")
						{
							int collectionStart = _g815.Copyright_LorriVik_g831(line, collectionName, index);
							string rangeStart = arguments[0].Trim();
							string rangeCount = arguments[1].Trim();

							// GetRange(0, v.Count) copies all; GetRange(0, n) copies the first n
							// elements; a count written "v.Count - s" copies from s to the end.
							// Two numeric arguments are summed here, so GetRange(2, 3) becomes
							// cbegin() + 2 to cbegin() + 5. In other cases the end is written as
							// "s + n".
							if (rangeStart == "0")
							{
								if (rangeCount == collectionName + ".Count")
									line = _g815._g820(line, collectionStart, 1 + closeParen - collectionStart, "std::vector" + typeArguments + "(" + collectionName + ".cbegin(), " + collectionName + ".cend())");
								else
									line = _g815._g820(line, collectionStart, 1 + closeParen - collectionStart, "std::vector" + typeArguments + "(" + collectionName + ".cbegin(), " + collectionName + ".cbegin() + " + rangeCount + ")");
							}
							else if (_g815._g822(rangeCount, collectionName + ".Count - " + rangeStart))
							{
								line = _g815._g820(line, collectionStart, 1 + closeParen - collectionStart, "std::vector" + typeArguments + "(" + collectionName + ".cbegin() + " + rangeStart + ", " + collectionName + ".cend())");
							}
							else if (Copyright_LorriVik_g1796.Copyright_LorriVik_g1801(rangeStart) && Copyright_LorriVik_g1796.Copyright_LorriVik_g1801(rangeCount))
							{
								int rangeEnd = Copyright_LorriVik_g1796._g1823(rangeStart) + Copyright_LorriVik_g1796._g1823(rangeCount);
								line = _g815._g820(line, collectionStart, 1 + closeParen - collectionStart, "std::vector" + typeArguments + "(" + collectionName + ".cbegin() + " + rangeStart + ", " + collectionName + ".cbegin() + " + rangeEnd + ")");
							}
							else
							{
								line = _g815._g820(line, collectionStart, 1 + closeParen - collectionStart, "std::vector" + typeArguments + "(" + collectionName + ".cbegin() + " + rangeStart + ", " + collectionName + ".cbegin() + " + rangeStart + " + " + rangeCount + ")");
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts Console input and output. Spellings through System, Out and In are folded first,
	/// and Console.Read() becomes std::getwchar(). ReadLine becomes std::getline on std::wcin: into
	/// a new temporary when the call stands alone, or into the assigned variable, moving a
	/// declaration into declarations when isDeclaration is set. Write and WriteLine at the start of
	/// the line become std::wcout chains.
	/// </summary>
	public static void _g1483(ref string line, bool isDeclaration, StringBuilder declarations)
	{
		if (line.IndexOf('.') == -1)
			return;

		line = _g1963._g1998(line, "System.Console", "Console", true, true);
		line = _g1963._g1998(line, "Console.Out.Write", "Console.Write", true, true);
		line = _g1963._g1998(line, "Console.Out.WriteLine", "Console.WriteLine", true, true);
		line = _g1963._g1998(line, "Console.In.Read", "Console.Read", true, true);
		line = _g1963._g1998(line, "Console.In.ReadLine", "Console.ReadLine", true, true);
		line = _g1963._g1998(line, "Console.Read()", "std::getwchar()", true, true);

		int readLineIndex = _g1963._g2005(line, "Console.ReadLine()", 0, true);
		if (readLineIndex > -1)
		{
			if (line.Trim().TrimEnd(';') == "Console.ReadLine()")
			{
				// The temporary's declaration is appended to declarations at the line's
				// indentation, because std::getline needs an existing string to fill.
				string tempName = Formatting.Copyright_LorriVik_g2511;
				string indent = _g1963._g1974(line);

				declarations.Append("\r\n" + indent + "std::wstring " + tempName + ";");

				line = _g1963._g1974(line) + "std::getline(std::wcin, " + tempName + ");";
			}
			else if (_g1963._g2020(line, readLineIndex - 1) == '=')
			{
				int equalsIndex = line.LastIndexOf('=', readLineIndex);

				string leftSide = line.Substring(0, equalsIndex).Trim();

				string target;

				// For a declaration the variable name is taken from the left side by _g1530;
				// otherwise the whole left side is the target.
				if (isDeclaration)
					target = _g1530.Copyright_LorriVik_g1536(leftSide, -1);
				else
					target = leftSide;

				if (target.Length > 0)
				{
					int leftSideIndex = _g815.Copyright_LorriVik_g831(line, leftSide, equalsIndex);
					int closeParen = line.IndexOf(')', readLineIndex);

					if (isDeclaration)
					{
						string declaration = line.Substring(0, equalsIndex).TrimEnd() + ";";

						// An auto declaration gets std::wstring, since once its initializer is
						// moved away its type cannot be deduced.
						if (_g1963._g1979(declaration, 0, "auto ", true, true))
							declaration = _g1963._g1998(declaration, "auto ", "std::wstring ", false, true);

						declarations.Append("\r\n" + declaration);
					}

					line = _g815._g820(line, leftSideIndex, 1 + closeParen - leftSideIndex, "std::getline(std::wcin, " + target + ")");
				}
			}
		}

		bool isWrite = _g1963._g1979(line, 0, "Console.Write(", true, true);

		bool isWriteLine = _g1963._g1979(line, 0, "Console.WriteLine(", true, true);
		if (isWrite || isWriteLine)
		{
			int callStart = _g815.Copyright_LorriVik_g826(line, "Console.Write");
			int openParen = line.IndexOf('(', callStart);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen == -1)
				return;

			string argumentList = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
			// WriteLine() with no arguments writes just std::endl, and Write() is left as it is.
			if (argumentList.Length == 0)
			{
				if (isWriteLine)
					line = _g1963._g1974(line) + "std::wcout << std::endl;";

				return;
			}

			List<string> arguments = _g1963._g1999(argumentList, ',', false);
			if (arguments.Count == 1)
			{
				string output = arguments[0].Trim();

				// '+' signs outside brackets and parentheses become '<<', so Console.WriteLine("n
				// = " + n) becomes std::wcout << "n = " << n << std::endl; a "++" is stepped over
				// and kept.
				for (int plusIndex = -1; (plusIndex = _g1963._g2002(output, '+', plusIndex + 1)) > -1;)
				{
					if (plusIndex + 1 < output.Length && output[plusIndex + 1] == '+')
						plusIndex++;
					else if (!_g304.Copyright_LorriVik_g316(output, plusIndex, EnclosureKind.Square) && !_g304.Copyright_LorriVik_g316(output, plusIndex, EnclosureKind.Round))
						output = _g815.Copyright_LorriVik_g821(output, plusIndex, "<<");
				}

				string streamStatement = "std::wcout << " + output;

				if (isWriteLine)
					streamStatement += " << std::endl";

				line = _g815._g820(line, callStart, 1 + closeParen - callStart, streamStatement);
			}
			else if (arguments.Count >= 2)
			{
				// With several arguments the format string is walked one item at a time. The text
				// before each item is streamed as a literal, then manipulators for the item's
				// format, then the argument, then manipulators that restore the stream.
				string streamStatement = "std::wcout";

				int nextArgumentIndex = 0;

				string format = arguments[0].Trim().TrimStart('"').TrimEnd('"');

				for (int braceIndex = -1; (braceIndex = _g1963._g2002(format, "{", braceIndex + 1, true)) > -1;)
				{
					if (AppCore.CancelRequested)
						return;

					// "{{" is an escaped brace, so the search steps past both characters.
					if (format[braceIndex + 1] == '{')
						braceIndex++;
					else
					{
						int closeBrace = _g304._g309(format, braceIndex);

						if (closeBrace == -1)
							return;

						string placeholder = _g304.Copyright_LorriVik_g306(format, braceIndex);

						if (placeholder.Length == 0)
							return;

						if (format.Substring(0, braceIndex).Length > 0)
							streamStatement += " << \"" + format.Substring(0, braceIndex) + "\"";

						// The format is cut after each item and the search restarts at 0, so the
						// text before the next item is again a prefix.
						format = format.Substring(closeBrace + 1);

						braceIndex = -1;

						int argumentIndex = nextArgumentIndex;

						bool foundIndex = false;

						int indexEnd = -1;

						// An explicit index is read when digits run to the end of the item or up
						// to a ','; "1,5" gives index 1 and leaves "5".
						for (int position = 0; position < placeholder.Length; position++)
						{
							if (char.IsWhiteSpace(placeholder[position]))
								continue;

							if (char.IsDigit(placeholder[position]))
							{
								if (position == placeholder.Length - 1)
								{
									foundIndex = true;
									indexEnd = position;
								}
								else
									continue;
							}
							else if (placeholder[position] == ',')
							{
								foundIndex = true;
								indexEnd = position - 1;
							}
							else
								break;

							if (foundIndex)
							{
								argumentIndex = Copyright_LorriVik_g1796._g1823(placeholder.Substring(0, indexEnd + 1));

								placeholder = placeholder.Remove(0, position + 1);

								break;
							}
						}

						bool readingWidth = true;

						string width = "";
						bool afterColon = false;
						string manipulator = "";
						bool readingPrecision = false;
						string precision = "";
						bool leftAligned = false;
						bool uppercase = false;

						// Reads an optional '-' and width digits, then after ':' a format letter
						// or digits. "{0,-8:F2}" gives left alignment, width 8, std::fixed and
						// precision 2, streamed as " << std::fixed << std::setw(8) <<
						// std::setprecision(2) << std::left << arg << std::dec << std::right".
						for (int position = 0; position < placeholder.Length; position++)
						{
							if (char.IsWhiteSpace(placeholder[position]))
								continue;

							if (readingWidth)
							{
								if (placeholder[position] == '-')
								{
									leftAligned = true;
									continue;
								}
								else if (char.IsDigit(placeholder[position]))
								{
									width += placeholder[position];
									continue;
								}

								readingWidth = false;
							}

							if (readingPrecision)
							{
								if (char.IsDigit(placeholder[position]))
								{
									precision += placeholder[position];
									continue;
								}
								else
									readingPrecision = false;
							}

							if (afterColon)
							{
								// Digits right after ':' are a precision, with std::dec as
								// manipulator; ":3" gives precision "3".
								if (char.IsDigit(placeholder[position]))
								{
									afterColon = false;
									manipulator = "std::dec";
									readingPrecision = true;
									precision = placeholder[position].ToString();
									continue;
								}

								afterColon = false;
								readingPrecision = true;

								switch (placeholder[position])
								{
									case 'D':
									case 'd':
										manipulator = "std::dec";
										break;

									case 'X':
									case 'x':
										manipulator = "std::hex";

										if (placeholder[position] == 'X')
											uppercase = true;

										break;

									case 'E':
									case 'e':
										manipulator = "std::scientific";
										break;

									case 'F':
									case 'f':
										manipulator = "std::fixed";
										break;

									default:
										ConversionCommentWriter._g1742(ConversionNote.FormatSpecifierIsNotConverted, placeholder[position].ToString());
										break;
								}

								continue;
							}

							if (placeholder[position] == ':')
								afterColon = true;
						}

						if (manipulator.Length > 0)
							streamStatement += " << " + manipulator;

						if (width.Length > 0)
							streamStatement += " << std::setw(" + width + ")";

						if (precision.Length > 0)
							streamStatement += " << std::setprecision(" + precision + ")";

						if (leftAligned)
							streamStatement += " << std::left";

						if (uppercase)
							streamStatement += " << std::uppercase";

						// An index with no matching argument stops the conversion with a
						// ConsoleMethod note, leaving the line as it was.
						if (argumentIndex == -1 || argumentIndex >= arguments.Count - 1)
						{
							ConversionCommentWriter._g1742(ConversionNote.ConsoleMethod, isWriteLine ? "WriteLine" : "Write");
							return;
						}

						streamStatement += " << " + arguments[argumentIndex + 1].Trim();

						// After the argument, std::dec, std::right and std::nouppercase are
						// streamed as needed to put back the integer base, alignment and case for
						// the next output.
						if (manipulator.Length > 0 && manipulator != "std::dec")
							streamStatement += " << std::dec";

						if (leftAligned)
							streamStatement += " << std::right";

						if (uppercase)
							streamStatement += " << std::nouppercase";

						nextArgumentIndex++;
					}
				}

				if (isWriteLine)
					streamStatement += " << std::endl";

				line = _g815._g820(line, callStart, 1 + closeParen - callStart, streamStatement);
			}
		}
	}

	/// <summary>
	/// Maps '::'-form Parse calls on type spellings used by the converter to std::stod, std::stof,
	/// std::stoi, std::stoll, std::stoul, std::stoull or a static_cast of the same type.
	/// </summary>
	public static void _g1484(ref string line)
	{
		if (!line.Contains("::Parse("))
			return;

		line = _g1963._g1998(line, "short::Parse(", "static_cast<short>(", true, true);
		line = _g1963._g1998(line, "TangibleCoreTempSignedChar::Parse(", "static_cast<TangibleCoreTempSignedChar>(", true, true);
		line = _g1963._g1998(line, "TangibleCoreTempUnsignedChar::Parse(", "static_cast<TangibleCoreTempUnsignedChar>(", true, true);
		line = _g1963._g1998(line, "TangibleCoreTempUnsignedShort::Parse(", "static_cast<TangibleCoreTempUnsignedShort>(", true, true);
		line = _g1963._g1998(line, "double::Parse(", "std::stod(", true, true);
		line = _g1963._g1998(line, "float::Parse(", "std::stof(", true, true);
		line = _g1963._g1998(line, "int::Parse(", "std::stoi(", true, true);
		line = _g1963._g1998(line, "TangibleCoreTempLong::Parse(", "std::stoll(", true, true);
		line = _g1963._g1998(line, "TangibleCoreTempUnsignedInt::Parse(", "std::stoul(", true, true);
		line = _g1963._g1998(line, "TangibleCoreTempUnsignedLong::Parse(", "std::stoull(", true, true);
	}

	/// <summary>
	/// Converts Convert::To* calls. The target type comes from the method name, and ToDecimal or an
	/// unknown name gives a NoEquivalentToConvertClassMethod note. The argument's kind comes from
	/// _g2357._g2428. ToString on a kind accepted by _g2357._g2415 becomes std::to_wstring, unless
	/// the character type is a UTF-8, UTF-16 or UTF-32 string. A string argument uses a std::sto*
	/// function or the helper's fromString&lt;T&gt;. A floating argument to an integer type uses
	/// the floating-point-to-integer helper. Anything else becomes static_cast&lt;T&gt;.
	/// </summary>
	public static void _g1485(ref string line)
	{
		if (!line.Contains("Convert::To"))
			return;

		line = _g1963._g1998(line, "System::Convert", "Convert", true, true);

		for (int index = -1; (index = _g1963._g2004(line, "Convert::To", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			// Only unqualified Convert calls are handled.
			if (!_g1530._g1538(line, index))
			{
				string methodName = _g1530._g1540(line, index + "Convert::".Length);
				if (methodName.Length > 0)
				{
					string targetType;

					switch (methodName)
					{
						case "ToBoolean":
							targetType = "bool";
							break;

						case "ToChar":
							targetType = "wchar_t";
							break;

						case "ToDecimal":
							targetType = "";
							break;

						case "ToDouble":
							targetType = "double";
							break;

						case "ToByte":
							targetType = "TangibleCoreTempUnsignedChar";
							break;

						case "ToSByte":
							targetType = "TangibleCoreTempSignedChar";
							break;

						case "ToInt16":
							targetType = "short";
							break;

						case "ToInt32":
							targetType = "int";
							break;

						case "ToInt64":
							targetType = "TangibleCoreTempLong";
							break;

						case "ToSingle":
							targetType = "float";
							break;

						case "ToString":
							targetType = "std::wstring";
							break;

						case "ToUInt16":
							targetType = "TangibleCoreTempUnsignedShort";
							break;

						case "ToUInt32":
							targetType = "TangibleCoreTempUnsignedInt";
							break;

						case "ToUInt64":
							targetType = "TangibleCoreTempUnsignedLong";
							break;

						default:
							targetType = "";
							break;
					}

					if (targetType.Length > 0)
					{
						int openParen = line.IndexOf('(', index);
						if (openParen > -1)
						{
							int closeParen = _g304._g309(line, openParen);
							if (closeParen > -1)
							{
								string argument = _g304.Copyright_LorriVik_g306(line, openParen);
								if (argument.Length > 0 && _g1963._g1999(argument, ',', false).Count == 1)
								{
									PrimitiveKind argumentType = _g2357._g2428(argument);

									bool converted = false;

									if (methodName == "ToString")
									{
										if (_g2357._g2415(argumentType) && Options.Current.CharType != CharType.StdU8String && Options.Current.CharType != CharType.StdU16String && Options.Current.CharType != CharType.StdU32String)
										{
											// Only the name up to '(' is replaced, keeping the
											// arguments, so a string s in "Convert::ToInt32(s)"
											// gives "std::stoi(s)". The continue skips the
											// static_cast fallback below.
											line = _g815._g820(line, index, openParen - index, "std::to_wstring");
											continue;
										}
										else if (_g954.Copyright_LorriVik_g1056(argument))
										{
											converted = true;

											line = _g815._g820(line, index, openParen - index, DotNetToCPlusHelperClasses.StringHelperClassName + "::toString");

											HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
										}
									}
									else if (argumentType == PrimitiveKind.String)
									{
										if (methodName == "ToInt32")
										{
											line = _g815._g820(line, index, openParen - index, "std::stoi");
											continue;
										}
										else if (methodName == "ToUInt32")
										{
											line = _g815._g820(line, index, openParen - index, "std::stoul");
											continue;
										}
										else if (methodName == "ToInt64")
										{
											line = _g815._g820(line, index, openParen - index, "std::stoll");
											continue;
										}
										else if (methodName == "ToUInt64")
										{
											line = _g815._g820(line, index, openParen - index, "std::stoull");
											continue;
										}
										else if (methodName == "ToSingle")
										{
											line = _g815._g820(line, index, openParen - index, "std::stof");
											continue;
										}
										else if (methodName == "ToDouble")
										{
											line = _g815._g820(line, index, openParen - index, "std::stod");
											continue;
										}
										else
										{
											converted = true;

											line = _g815._g820(line, index, openParen - index, DotNetToCPlusHelperClasses.StringHelperClassName + "::fromString<" + targetType + ">");

											HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
										}
									}
									else if (argumentType == PrimitiveKind.Double || argumentType == PrimitiveKind.Float || argumentType == PrimitiveKind.Decimal)
									{
										string helperMethod = "";
										switch (methodName)
										{
											case "ToSByte":
												helperMethod = "toSByte";
												break;

											case "ToByte":
												helperMethod = "toByte";
												break;

											case "ToInt16":
												helperMethod = "toInt16";
												break;

											case "ToUInt16":
												helperMethod = "toUInt16";
												break;

											case "ToInt32":
												helperMethod = "toInt32";
												break;

											case "ToUInt32":
												helperMethod = "toUInt32";
												break;

											case "ToInt64":
												helperMethod = "toInt64";
												break;

											case "ToUInt64":
												helperMethod = "toUInt64";
												break;
										}
										if (helperMethod.Length > 0)
										{
											HelperClassLookup.EnableInsertion(HelperClassKind.FloatingPointToIntegerHelper);

											converted = true;

											line = _g815._g820(line, index, openParen - index, DotNetToCPlusHelperClasses.FloatingPointToIntegerHelperClassName + "::" + helperMethod);
										}
									}

									// static_cast<targetType> is the fallback, giving
									// "static_cast<int>(c)" for ToInt32 on a char.
									if (!converted)
										line = _g815._g820(line, index, openParen - index, "static_cast<" + targetType + ">");
								}
							}
						}
					}
					else
						ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToConvertClassMethod);
				}
			}
		}
	}

	/// <summary>
	/// Converts receiver.ToString() calls, reading the receiver back from the '.' or '-&gt;' and
	/// dropping a leading "return". A kind accepted by _g2357._g2415 becomes
	/// std::to_wstring(receiver) when the character type is not a UTF-8, UTF-16 or UTF-32 string.
	/// Otherwise a receiver the _g954 check accepts goes through the helper's toString. A
	/// NoEquivalentToToString note is written if any ToString call other than the helper's remains.
	/// </summary>
	public static void Copyright_LorriVik_g1486(ref string line)
	{
		for (int index = -1; (index = _g1963._g2002(line, "ToString()", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int accessIndex;

			if (line[index - 1] == '.')
				accessIndex = index - 1;
			else if (_g1963._g1980(line, index - 1, "->", false, true))
				accessIndex = index - 2;
			else
				accessIndex = -1;

			if (accessIndex > -1)
			{
				string target = Copyright_LorriVik_g2121._g2184(line, accessIndex, OperandBoundary.None).Trim();

				if (target.Length > 0)
				{
					// In "return n.ToString();" the text read back is "return n", so "return" is
					// stripped and the line becomes "return std::to_wstring(n);".
					if (_g1963._g1979(target, 0, "return", false, true))
						target = target.Substring("return".Length).TrimStart();

					int targetStart = _g815.Copyright_LorriVik_g831(line, target, accessIndex);
					int closeParen = line.IndexOf(')', accessIndex);

					target = Copyright_LorriVik_g2121._g2195(target);

					if (_g2357._g2415(_g2357._g2428(target)) && Options.Current.CharType != CharType.StdU8String && Options.Current.CharType != CharType.StdU16String && Options.Current.CharType != CharType.StdU32String)
					{
						line = _g815._g820(line, targetStart, 1 + closeParen - targetStart, "std::to_wstring(" + target + ")");
					}
					else if (_g954.Copyright_LorriVik_g1056(target))
					{
						line = _g815._g820(line, targetStart, 1 + closeParen - targetStart, DotNetToCPlusHelperClasses.StringHelperClassName + "::toString(" + target + ")");

						HelperClassLookup.EnableInsertion(HelperClassKind.StringHelper);
					}
				}
			}
		}

		bool unconvertedToString = false;

		if (_g1963._g2002(line, ".ToString(", 0, true) > -1 || _g1963._g2002(line, "->ToString(", 0, true) > -1)
			unconvertedToString = true;
		else
		{
			for (int index = -1; (index = _g1963._g2002(line, "::ToString(", index + 1, true)) > -1;)
			{
				if (_g1530._g1537(line, index - 1) != DotNetToCPlusHelperClasses.StringHelperClassName)
				{
					unconvertedToString = true;
					break;
				}
			}
		}

		if (unconvertedToString)
			ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToToString);
	}

	/// <summary>
	/// Converts Debug::Assert to assert. An argument list with a comma gets an extra pair of
	/// parentheses, because assert is a macro taking one argument: "assert(ok, msg)" becomes
	/// "assert((ok, msg))".
	/// </summary>
	public static void _g1487(ref string line)
	{
		line = _g1963._g1998(line, "System::Diagnostics::Debug::Assert(", "assert(", true, true);
		line = _g1963._g1998(line, "Debug::Assert(", "assert(", true, true);

		for (int index = -1; (index = _g1963._g2005(line, "assert(", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openParen = line.IndexOf('(', index);
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				string argumentList = _g304._g305(line, openParen, closeParen);

				// The ')' is inserted first so openParen, which lies before it, stays valid for
				// the second insert.
				if (_g1963._g2002(argumentList, ',', 0) > -1)
					line = line.Insert(closeParen, ")").Insert(openParen, "(");
			}
		}
	}

	/// <summary>
	/// Last pass over an already converted line using '::' member syntax. The marker text left by
	/// the enumerator conversion is resolved. Environment::Exit, Environment::NewLine,
	/// System::Action and System::Func become exit, "\r\n" and std::function types. Substring and
	/// the IndexOf family get std::wstring names, invariant-culture case changes give notes, and a
	/// few constants and Dispose() are renamed.
	/// </summary>
	public static void _g1045(ref string line, List<string> lines, int lineIndex)
	{
		line = line.Replace("TangibleEnumeratorListItem", "");
		line = line.Replace("TangibleEnumeratorKey", "->first");
		line = line.Replace("TangibleEnumeratorValue", "->second");

		_g1775.Copyright_LorriVik_g1786(ref line, "System::Environment::Exit", "exit", 1);
		_g1775.Copyright_LorriVik_g1786(ref line, "Environment::Exit", "exit", 1);

		line = _g1963._g1998(line, "System::Environment::NewLine", "\"\\r\\n\"", true, true);
		line = _g1963._g1998(line, "Environment::NewLine", "\"\\r\\n\"", true, true);

		for (int index = -1; (index = _g1963._g2005(line, "System::Action", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			// Action<A, B> becomes std::function<void(A, B)>, each type argument passed through
			// _g954._g1060; a plain Action becomes std::function<void()>.
			if (_g1963._g2018(line, index + "System::Action".Length) == '<')
			{
				int openAngle = line.IndexOf('<', index + "System::Action".Length);
				int closeAngle = _g304._g327(line, openAngle);
				if (closeAngle > -1)
				{
					string typeArgumentList = _g304.Copyright_LorriVik_g306(line, openAngle, closeAngle);

					if (typeArgumentList.Length > 0)
					{
						List<string> typeArguments = _g1963._g1999(typeArgumentList, ',', false);

						string parameterList = "";
						for (int argumentIndex = 0; argumentIndex < typeArguments.Count; argumentIndex++)
						{
							if (argumentIndex > 0)
								parameterList += ", ";
							parameterList += _g954._g1060(typeArguments[argumentIndex].Trim());
						}

						line = _g815._g820(line, index, 1 + closeAngle - index, "std::function<void(" + parameterList + ")>");
					}
				}
			}
			else
				line = _g815._g820(line, index, "System::Action".Length, "std::function<void()>");
		}

		for (int index = -1; (index = _g1963._g2005(line, "System::Func<", index + 1, true)) > -1;)
		{
			if (AppCore.CancelRequested)
				return;

			int openAngle = line.IndexOf('<', index + "System::Func".Length);
			int closeAngle = _g304._g327(line, openAngle);
			if (closeAngle > -1)
			{
				string typeArgumentList = _g304.Copyright_LorriVik_g306(line, openAngle, closeAngle);
				if (typeArgumentList.Length > 0)
				{
					List<string> typeArguments = _g1963._g1999(typeArgumentList, ',', false);

					// The last type argument of Func is the return type, so Func<R> becomes
					// std::function<R()> and Func<A, R> becomes std::function<R(A)>.
					if (typeArguments.Count == 1)
					{
						string returnType = typeArguments[0].Trim();

						// Trailing spaces and '*' are cut from the return type, and one '*' is put
						// back only when it ended with '*' and is not itself a System::Func or
						// System::Action.
						bool returnsPointer = returnType.EndsWith('*') && !_g815._g822(returnType, "System::Func") && !_g815._g822(returnType, "System::Action");

						returnType = returnType.TrimEnd([' ', '*']);

						line = _g815._g820(line, index, 1 + closeAngle - index, "std::function<" + returnType + (returnsPointer ? "*" : "") + "()>");
					}
					else
					{
						string parameterList = "";
						for (int argumentIndex = 0; argumentIndex < typeArguments.Count - 1; argumentIndex++)
						{
							if (argumentIndex > 0)
								parameterList += ", ";
							parameterList += _g954._g1060(typeArguments[argumentIndex].Trim());
						}

						string returnType = typeArguments[typeArguments.Count - 1].Trim();

						bool returnsPointer = returnType.EndsWith('*') && !_g815._g822(returnType, "System::Func") && !_g815._g822(returnType, "System::Action");

						returnType = returnType.TrimEnd([' ', '*']);

						line = _g815._g820(line, index, 1 + closeAngle - index, "std::function<" + returnType + (returnsPointer ? "*" : "") + "(" + parameterList + ")>");
					}
				}
			}
		}

		line = _g1963.Copyright_LorriVik_g1996(line, ".Substring", ".substr", true, true);
		line = _g1963.Copyright_LorriVik_g1996(line, "->Substring", "->substr", true, true);

		for (int index = -1; (index = _g1963._g2002(line, "IndexOf(", index + 1, true)) > -1;)
		{
			// Only calls reached through '.' or '->' are renamed; a ':' just before the name marks
			// a static call, which is left alone.
			if (_g1530._g1538(line, index) && line[index - 1] != ':')
			{
				int openParen = line.IndexOf('(', index);
				int closeParen = _g304._g309(line, openParen);

				List<string> arguments = _g1963._g1999(_g304.Copyright_LorriVik_g306(line, openParen, closeParen), ',', false);
				// IndexOf with one or two arguments becomes find, whose second argument is
				// likewise a start position; other counts give a note.
				if (arguments.Count == 1 || arguments.Count == 2)
					line = _g815._g820(line, index, "IndexOf".Length, "find");
				else
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);
			}
		}

		for (int index = -1; (index = _g1963._g2002(line, "LastIndexOf(", index + 1, true)) > -1;)
		{
			if (_g1530._g1538(line, index) && line[index - 1] != ':')
			{
				int openParen = line.IndexOf('(', index);
				int closeParen = _g304._g309(line, openParen);

				List<string> arguments = _g1963._g1999(_g304.Copyright_LorriVik_g306(line, openParen, closeParen), ',', false);
				if (arguments.Count == 1 || arguments.Count == 2)
					line = _g815._g820(line, index, "LastIndexOf".Length, "rfind");
				else
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);
			}
		}

		for (int index = -1; (index = _g1963._g2002(line, "IndexOfAny(", index + 1, true)) > -1;)
		{
			if (_g1530._g1538(line, index) && line[index - 1] != ':')
			{
				int openParen = line.IndexOf('(', index);
				int closeParen = _g304._g309(line, openParen);

				List<string> arguments = _g1963._g1999(_g304.Copyright_LorriVik_g306(line, openParen, closeParen), ',', false);
				if (arguments.Count == 1 || arguments.Count == 2)
					line = _g815._g820(line, index, "IndexOfAny".Length, "find_first_of");
				else
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);
			}
		}

		for (int index = -1; (index = _g1963._g2002(line, "LastIndexOfAny(", index + 1, true)) > -1;)
		{
			if (_g1530._g1538(line, index) && line[index - 1] != ':')
			{
				int openParen = line.IndexOf('(', index);
				int closeParen = _g304._g309(line, openParen);

				List<string> arguments = _g1963._g1999(_g304.Copyright_LorriVik_g306(line, openParen, closeParen), ',', false);
				if (arguments.Count == 1 || arguments.Count == 2)
					line = _g815._g820(line, index, "LastIndexOfAny".Length, "find_last_of");
				else
					ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);
			}
		}

		if (_g1963._g2002(line, ".ToUpperInvariant()", 0, true) > -1 || _g1963._g2002(line, "->ToUpperInvariant()", 0, true) > -1)
			ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);

		if (_g1963._g2002(line, ".ToLowerInvariant()", 0, true) > -1 || _g1963._g2002(line, "->ToLowerInvariant()", 0, true) > -1)
			ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);

		if (_g1963._g2002(line, "ToUpper(System.Globalization.CultureInfo.InvariantCulture)", 0, true) > -1 || _g1963._g2002(line, "ToUpper(CultureInfo.InvariantCulture)", 0, true) > -1)
			ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);

		if (_g1963._g2002(line, "ToLower(System.Globalization.CultureInfo.InvariantCulture)", 0, true) > -1 || _g1963._g2002(line, "ToLower(CultureInfo.InvariantCulture)", 0, true) > -1)
			ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToDotNetStringMethod);

		// bool::FalseString and bool::TrueString become the literals "False" and "True", and the
		// IntPtr and UIntPtr Zero members become 0.
		line = _g1963._g1998(line, "bool::FalseString", "\"False\"", true, true);
		line = _g1963._g1998(line, "bool::TrueString", "\"True\"", true, true);

		line = _g1963._g1998(line, "System::IntPtr::Zero", "0", true, true);
		line = _g1963._g1998(line, "IntPtr::Zero", "0", true, true);

		line = _g1963._g1998(line, "System::UIntPtr::Zero", "0", true, true);
		line = _g1963._g1998(line, "UIntPtr::Zero", "0", true, true);

		// A GC::SuppressFinalize statement is passed to _g330 and noted, since C++ has no garbage
		// collector to suppress.
		if (_g1963._g1979(line, 0, "GC::SuppressFinalize", true, true))
		{
			line = _g330.Copyright_LorriVik_g341(line);

			ConversionCommentWriter._g1742(ConversionNote.NoGarbageCollector);
		}

		line = _g1963.Copyright_LorriVik_g1996(line, ".Dispose()", ".dispose()", false, true);

		line = _g1963.Copyright_LorriVik_g1996(line, "->Dispose()", "->dispose()", false, true);

		line = _g1963.Copyright_LorriVik_g1996(line, "::Dispose()", "::dispose()", false, true);
	}

	/// <summary>
	/// Converts a member called on the result of the call that follows end, treating that result as
	/// typeName. Nothing happens when the call ends the line or is followed by ';' or ')'.
	/// Otherwise TypeName.ConvertMemberAccess runs from just after ')', and end is moved by as much
	/// as start.
	/// </summary>
	private static void ConvertChainedCall(ref string line, string typeName, ref int start, ref int end)
	{
		int openParen = line.IndexOf('(', end);
		if (openParen > -1)
		{
			int closeParen = _g304._g309(line, openParen);
			if (closeParen > -1)
			{
				int afterCall = closeParen + 1;

				if (afterCall == line.Length || line[afterCall] == ';' || line[afterCall] == ')')
					return;

				int originalStart = start;

				TypeName converter = new TypeName(typeName, TypeConversion.GetPrimitiveTypeEquivalent(typeName), "", "", false, false, false, false, new DeclaredType(), false, false);
				int unusedIndex = -1;
				TypeName.ConvertMemberAccess(converter, ref line, ref start, ref afterCall, null, -1, ref unusedIndex, null, null);

				// If ConvertMemberAccess moved start by inserting text before it, end shifts
				// equally; start going from 10 to 12 moves end by 2.
				end = end + (start - originalStart);
			}
		}
	}
}
