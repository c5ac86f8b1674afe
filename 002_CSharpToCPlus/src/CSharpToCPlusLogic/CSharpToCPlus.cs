/// <summary>
/// Rewrites C# source text, one line or one block of lines at a time, into the target language's
/// form. Most methods take the line by ref, find a construct by scanning indices, and splice
/// replacement text back in. The methods that also take the line list and an index insert lines
/// into that list, so any index a caller holds past that point shifts. Many loops check
/// AppCore.CancelRequested and return early, which can leave a line partly converted. Constructs
/// with no direct equivalent are reported through ConversionCommentWriter._g1742.
/// ConvertNamedArguments builds parameter lists from reflection for ReorderNamedArguments,
/// ConvertArrayInitializers drives the recursive ConvertInitializerElements, and RestoreTypeAliases
/// maps the targets used by ApplyTypeAliases back to the alias names.
/// </summary>
internal static class CSharpToCPlusHelpers
{
/// <summary>
/// Turns a property whose accessors use the contextual `field` keyword into one with an explicit
/// backing field. It expands the getter, renames `field` inside the accessor block, and appends a
/// field declaration to declarations. Nothing happens unless the block check succeeds, and that
/// check supplies the open, close and getter indices.
/// </summary>
public static void ConvertFieldKeywordProperty(string propertyLine, System.Collections.Generic.List<string> lines, int lineIndex, System.Text.StringBuilder declarations, string currentAccess)
{
	int openIndex, closeIndex, getterIndex;
	if (StatementSupport.IsFieldBackedGetOnlyProperty(lines, lineIndex, out openIndex, out closeIndex, out getterIndex))
	{
	  string backingField = StatementSupport.GetPrivateName(propertyLine);
	  // A getterIndex of -1 means there is no getter line to expand. Otherwise the getter line
	  // ending in ';' becomes the accessor head, followed by three inserted lines: "{", the return
	  // of the backing field, and "}".
	  if (getterIndex > -1)
	  {
		var getterLine = lines[getterIndex];
		string getterComment;
		// The trailing comment is split off first so that TrimEnd(';') reaches the code's
		// semicolon. The comment is then re-attached after the generated return statement.
		_g330._g339(ref getterLine, out getterComment);
		lines[getterIndex] = getterLine.TrimEnd(';');
		var indent = _g1963._g1974(lines[getterIndex]);
		lines.Insert(getterIndex + 1, indent + "{");
		if (getterComment.Length > 0)
		{
			lines.Insert(getterIndex + 2, indent + Formatting.Indentation + "return " + backingField + "; " + _g330._g332 + getterComment);
		}
		else
		{
			lines.Insert(getterIndex + 2, indent + Formatting.Indentation + "return " + backingField + ";");
		}
		lines.Insert(getterIndex + 3, indent + "}");
			// The three inserted lines push the block's closing line down, so closeIndex moves by
			// 3. Without this the loop below would stop three lines short.
			closeIndex += 3;
	  }
	  for (int bodyIndex = openIndex + 1; bodyIndex < closeIndex; bodyIndex++)
	  {
		var bodyLine = lines[bodyIndex];
		// Lines that the check matches against _g330._g332 at position 0 are left untouched, and
		// so are blank lines.
		if (!_g1963._g1979(bodyLine, 0, _g330._g332, true, true) && !string.IsNullOrWhiteSpace(bodyLine))
		{
		  string bodyComment;
		  _g330._g339(ref bodyLine, out bodyComment);
		  // Each `field` word is replaced by the backing name. For example, "field = value;"
		  // becomes "<backingField> = value;".
		  lines[bodyIndex] = _g1963._g1998(bodyLine, "field", backingField, true, true);
		  if (bodyComment.Length > 0)
		  {
			lines[bodyIndex] += " " + _g330._g332 + bodyComment;
		  }
		}
	  }
	  string typeName;
	  string typePartA;
	  string typePartB;
	  // The return type is split into a name and two extra parts. Only the name is mapped through
	  // GetPrimitiveTypeEquivalent, and the parts are appended again unchanged.
	  Copyright_LorriVik_g2121._g2163(StatementSupport.GetReturnType(propertyLine), out typeName, out typePartA, out typePartB);
	  // A static property yields a static field, and the field reuses the prefix the helper takes
	  // from the property line.
	  bool isStatic = _g1963._g2005(propertyLine, "static", 0, true) > -1;
	  string convertedType = TypeConversion.GetPrimitiveTypeEquivalent(typeName);
	  string fieldDeclaration = _g1963._g1974(propertyLine) + (isStatic ? "static " : "") + convertedType + typePartA + typePartB + " " + backingField + ";";
	  // In a private section the field is appended directly. Otherwise a "private:" label precedes
	  // it and the previous label is written again afterwards. For currentAccess "public" this
	  // appends "\r\nprivate:\r\n<field>;\r\npublic:". An empty currentAccess writes no closing
	  // label.
	  if (currentAccess == "private")
	  {
		declarations.Append("\r\n" + fieldDeclaration);
	  }
	  else
	  {
		declarations.Append("\r\nprivate:");
		declarations.Append("\r\n" + fieldDeclaration);
		if (currentAccess.Length > 0)
		{
			declarations.Append("\r\n" + currentAccess + ":");
		}
	  }
	}
}public static void ConvertIndexFromEnd(ref string line)
{
// Rewrites from-end subscripts such as items[^1] as items[items.size() - 1]. The rewrite only
// happens when the offset passes the check and a name is found left of the bracket. Each search
// restarts just after the last '['. A replacement only changes text after that bracket, so the
// next start position stays valid.
int bracketIndex = -1;
	while ((bracketIndex = _g1963._g2002(line, '[', bracketIndex + 1)) > -1)
	{
	  // A '[' at position 0 has nothing before it to name a collection.
	  if (bracketIndex > 0)
	  {
		int closeBracket = _g304._g309(line, bracketIndex);
		if (closeBracket > -1)
		{
		  string indexExpression = _g304.Copyright_LorriVik_g306(line, bracketIndex, closeBracket);
		  // Range expressions containing ".." are excluded. Only an expression starting with '^'
		  // is taken: "^1" gives offset "1", and "^ 2" gives "2" once the carets and spaces are
		  // trimmed.
		  if (!indexExpression.Contains("..") && indexExpression.StartsWith('^'))
		  {
			string offset = indexExpression.TrimStart(['^', ' ']);
			if (Copyright_LorriVik_g1796.Copyright_LorriVik_g1801(offset))
			{
			  string collectionName = _g1530._g1537(line, bracketIndex - 1);
			  if (collectionName.Length > 0)
			  {
				line = _g815._g820(line, bracketIndex + 1, closeBracket - bracketIndex - 1, collectionName + ".size() - " + offset);
			  }
			}
		  }
		}
	  }
	}

	// Ranges are never rewritten here, so a note is recorded. The from-end check runs after the
	// rewrite loop, so only subscripts that were left unconverted still match "[^" and trigger the
	// index note.
	if (_g1963._g2002(line, "..", 0, true) > -1)
	{
	  ConversionCommentWriter._g1742(ConversionNote.RangeOperator);
	}

	if (_g1963._g2002(line, "..^", 0, true) > -1 || _g1963._g2002(line, "[^", 0, true) > -1)
	{
	  ConversionCommentWriter._g1742(ConversionNote.IndexOperator);
	}
}public static void ConvertIsNotPatterns(ref string line)
{
// Handles each "is" keyword. It removes a following " @not", expands "@and @not" chains by
// repeating the left operand, and then restores "is @not" if needed. Tracing "x is @not A @and
// @not B": the first pass removes " @not", replaces "@and " with "&& x is ", and puts back "is
// @not". The result is "x is @not A && x is @not B", and the next "is" is handled the same way.
int isIndex = -1;
	while ((isIndex = _g1963._g2005(line, "is", isIndex + 1, true)) > -1)
	{
		if (AppCore.CancelRequested)
		{
			return;
		}
	  // afterIs is the position right after the two letters of the keyword. The not-marker, the
	  // space and the pattern are all read from there.
	  int afterIs = isIndex + "is".Length;

	  bool negated;
	  if (_g1963._g1979(line, afterIs, " @not", false, true))
	  {
		negated = true;
		line = line.Remove(afterIs, " @not".Length);
	  }
	  else
	  {
		negated = false;
	  }

	  // A space is forced after "is" so that pattern extraction, and the later "is @not"
	  // replacement, work on a separated token.
	  if (line[afterIs] != ' ')
	  {
		line = line.Insert(afterIs, " ");
	  }

	  string pattern = Copyright_LorriVik_g2121._g2185(line, afterIs, OperandBoundary.None);
	  if (pattern.Length > 0)
	  {
		// patternEnd is found by searching for the pattern text from afterIs. The chain check only
		// looks at what follows that pattern.
		int patternEnd = _g815.Copyright_LorriVik_g826(line, pattern, afterIs) + pattern.Length;
		if (_g815._g822(line.Substring(patternEnd).TrimStart(), "@and @not"))
		{
		  int andNotIndex = _g815.Copyright_LorriVik_g826(line, "@and @not", patternEnd);
		  string leftOperand = Copyright_LorriVik_g2121._g2184(line, isIndex, OperandBoundary.None);
		  // Only "@and " (5 characters) is replaced. The "@not" after it stays, so the next loop
		  // pass treats the repeated "is" as negated too.
		  line = _g815._g820(line, andNotIndex, "@and ".Length, "&& " + leftOperand.Trim() + " is ");
		}
	  }

	  if (negated)
	  {
		// The restored text starts at isIndex, and the next search starts at isIndex + 1, so this
		// same keyword is not found again.
		line = _g815._g820(line, isIndex, "is".Length, "is @not");
	  }
	}
}public static bool ConvertIsConstantPattern(ref string line, int isIndex, string pattern, bool negated)
{
if (Copyright_LorriVik_g1796._g1799(pattern))
	{
	  if (negated)
	  {
		line = _g815._g820(line, isIndex, "is".Length, "!=");
	  }
	  else
	  {
		line = _g815._g820(line, isIndex, "is".Length, "==");
	  }
	  return true;
	}
	if (MemberRegistry.Instance.Copyright_LorriVik_g666(pattern))
	{
	  if (negated)
	  {
		line = _g815._g820(line, isIndex, "is".Length, "!=");
	  }
	  else
	  {
		line = _g815._g820(line, isIndex, "is".Length, "==");
	  }
	  return true;
	}

	if (pattern == _g517._g547)
	{
	  if (negated)
	  {
		line = _g815._g820(line, isIndex, "is".Length, "!=");
	  }
	  else
	  {
		line = _g815._g820(line, isIndex, "is".Length, "==");
	  }
	  return true;
	}

	return false;
}public static void RemoveAttributes(ref string line)
{
// Removes the first bracketed group and the whitespace after it. The line must contain '[' and a
// bracket end that the helper can find, because both indices are used in Substring without checks.
int openBracket = line.IndexOf('[');
	int closeBracket = _g304._g325(line, openBracket);
	line = line.Substring(0, openBracket) + line.Substring(closeBracket + 1).TrimStart();
}

/// <summary>
/// Strips consecutive bracket groups, starting from the first '[' in the line. Each group is
/// collected, brackets included, into attributes. "[A][B] void F()" gives attributes "[A]" and
/// "[B]" and leaves "void F()". An unmatched '[' returns with the groups collected so far.
/// </summary>
public static void RemoveAttributes(ref string line, out System.Collections.Generic.List<string> attributes)
{
attributes = new System.Collections.Generic.List<string>();

	int openBracket;
	while ((openBracket = line.IndexOf('[', 0)) > -1)
	{
		if (AppCore.CancelRequested)
		{
			return;
		}
	  int closeBracket = _g304._g309(line, openBracket);
	  if (closeBracket == -1)
	  {
		return;
	  }

	  attributes.Add(line.Substring(openBracket, 1 + closeBracket - openBracket));
	  line = line.Substring(0, openBracket) + line.Substring(closeBracket + 1).TrimStart();

	  // The loop ends once the text left after a removal does not begin with another '['. This
	  // keeps a later '[', such as an indexer, in place.
	  if (_g1963._g2018(line, 0) != '[')
	  {
		break;
	  }
	}
}public static void ConvertNamedArguments(ref string line, out bool hasUnresolvedNamedArguments)
{
// Reorders named arguments in a qualified call such as obj.Run(b: 2, a: 1). It resolves obj's
// declared type, reads the method's parameters by reflection, and passes them to
// ReorderNamedArguments. hasUnresolvedNamedArguments is set when the method name, dot, qualifier
// or declared type cannot be found. A type missing from both catalogs only skips to the end of the
// call.
hasUnresolvedNamedArguments = false;

	// Without a colon there can be no named argument, so the scan is skipped.
	if (line.IndexOf(':') == -1)
	{
	  return;
	}

	// The Java and C++ branches are identical. Both skip lines that start with _g517._g537, bare
	// or after "await ".
	if (TargetLanguage.IsJava)
	{
	  if (_g1963._g1979(line, 0, _g517._g537, true, true))
	  {
		return;
	  }
	  if (_g1963._g1979(line, 0, "await " + _g517._g537, true, true))
	  {
		return;
	  }
	}
	else if (TargetLanguage.IsCPlusPlus)
	{
	  if (_g1963._g1979(line, 0, _g517._g537, true, true))
	  {
		return;
	  }
	  if (_g1963._g1979(line, 0, "await " + _g517._g537, true, true))
	  {
		return;
	  }
	}

	bool unresolved = false;
	int colonIndex = -1;
	while ((colonIndex = _g1963._g2002(line, ':', colonIndex + 1)) > -1)
	{
		if (AppCore.CancelRequested)
		{
			return;
		}
	  if (colonIndex == line.Length - 1)
	  {
		return;
	  }

	  // "::" is a scope operator, so both colons are stepped over.
	  if (line[colonIndex + 1] == ':')
	  {
		colonIndex++;
		continue;
	  }
	  // The colon must sit inside round brackets to be an argument name. A colon outside any call
	  // ends the scan.
	  int openParen = _g304._g308(line, colonIndex, EnclosureKind.Round);
	  if (openParen == -1)
	  {
		return;
	  }
	  // A '?' between the call's '(' and the colon means the colon belongs to a conditional, as in
	  // F(a ? b : c). The scan then moves to the next colon.
	  int questionIndex = _g1963._g2002(line, '?', openParen);
	  if (questionIndex > -1 && questionIndex < colonIndex)
	  {
		continue;
	  }

	  string methodName = _g1530.Copyright_LorriVik_g1536(line, openParen - 1);
	  if (methodName.Length == 0)
	  {
		unresolved = true;
		break;
	  }
	  // The character before the method name must be '.', and unqualified calls count as
	  // unresolved. In "obj.Run(x: 1)", openParen is 7 and "Run" has length 3, so dotIndex is 7 -
	  // 3 - 1 = 3, which is the '.'.
	  int dotIndex = openParen - methodName.Length - 1;
	  if (dotIndex < 1 || line.Substring(dotIndex, 1) != ".")
	  {
		unresolved = true;
		break;
	  }
	  string qualifier = Copyright_LorriVik_g2121._g2184(line, dotIndex, OperandBoundary.None);
	  if (qualifier.Length == 0)
	  {
		unresolved = true;
		break;
	  }

	  VariableDeclaration typeInfo = MemberRegistry.Instance._g2117(qualifier);
	  if (typeInfo == null)
	  {
		unresolved = true;
		break;
	  }

	  // The reference catalog is searched first, and project types are the fallback.
	  CatalogType typeEntry = _g2569._g2570.FindReferenceType(typeInfo._g263, typeInfo._g264);
	  if (typeEntry == null)
	  {
		typeEntry = _g2569._g2570.FindProjectType(typeInfo._g263, typeInfo._g264);
	  }

	  if (typeEntry != null)
	  {
		var method = typeEntry._type.GetMethod(methodName, ReflectionHelper.AllMembersBindingFlags);

		  // Only public, protected or protected internal methods that are not special-name members
		  // are considered. Other methods, and methods not found, move on to the next colon.
		  if (method is null || (!method.IsPublic && !method.IsFamily && !method.IsFamilyOrAssembly) || method.IsSpecialName)
		  {
			continue;
		  }

		var parameters = method.GetParameters();
		if (parameters.Length == 0)
		{
		  continue;
		}

		var arguments = _g304._g305(line, openParen);
		// The call must pass exactly one argument per parameter, so calls that omit optional
		// parameters are skipped.
		if (_g1963._g1999(arguments, ',').Count != parameters.Length)
		{
		  continue;
		}

		System.Collections.Generic.List<ConvertedParameter> parameterInfos = new System.Collections.Generic.List<ConvertedParameter>();
		for (int parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++)
		{
			string defaultValue;
		  if (parameters[parameterIndex].IsOptional)
		  {
			defaultValue = ReflectionHelper.GetDefaultValueText(parameters[parameterIndex]);
		  }
		  else
		  {
			defaultValue = "";
		  }

		  // Only the parameter name and its default-value text are filled in.
		  // ReorderNamedArguments matches arguments by that name.
		  parameterInfos.Add(new ConvertedParameter(parameters[parameterIndex].Name, "", "", "", defaultValue, false, false, new DeclaredType(), false));
		}

		  int originalLength = arguments.Length;
		  // The whole argument text between the brackets is replaced by its original length. The
		  // loop then stops, so at most one call per line is rewritten.
		  if (ReorderNamedArguments(ref arguments, parameters.Length, parameterInfos, out _, out _))
		  {
			line = _g815._g820(line, openParen + 1, originalLength, arguments);
			break;
		  }
	  }

	  // The scan jumps to the call's closing bracket so that colons inside it are not examined
	  // again. The continue branches above skip this jump and resume just after the current colon.
	  int closeParen = _g304._g309(line, openParen);
	  if (closeParen == -1)
	  {
		return;
	  }
	  colonIndex = closeParen;
	}

	if (unresolved)
	{
	  hasUnresolvedNamedArguments = true;
	}
}

public static void SplitMultipleDeclarations(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
{
 // Splits "int a, b = 2;" into "int a;" plus an inserted "int b = 2;". The type is whatever
 // remains of the first declarator once the helper's trailing name is removed. Inserted lines are
 // built from trimmed text, so they carry no leading indentation.
 System.Collections.Generic.List<string> declarators = _g1963._g1999(line, ',');
	if (declarators.Count > 1)
	{
	  line = declarators[0].Trim();
	  string firstName = _g1530.Copyright_LorriVik_g1536(line);
	  string typeName = line.Substring(0, line.Length - firstName.Length).Trim();
	  // The declarators are inserted from last to first at the same position, so they end up in
	  // source order after the first.
	  for (int declaratorIndex = declarators.Count - 1; declaratorIndex > 0; declaratorIndex--)
	  {
		string declaration = typeName + " " + declarators[declaratorIndex].Trim();
		if (!declaration.EndsWith(';'))
		{
			declaration += ";";
		}

		lines.Insert(lineIndex + 1, declaration);
	  }
	  line = line + ";";
	}
}

/// <summary>
/// Static interface members keep their modifiers apart from the _g330 rewrite. A static abstract
/// member also records a note. For other members, "public " and "abstract " are removed, and
/// "protected", "internal" and "protected internal" are kept only for C++.
/// </summary>
public static void ConvertInterfaceMemberModifiers(ref string line, out bool isStatic)
{
if (_g1963._g2005(line, "static", 0, true) > -1)
	{
	  isStatic = true;
	  line = _g330.Copyright_LorriVik_g341(line);

	  if (_g1963._g2005(line, "abstract", 0, true) > -1)
	  {
		ConversionCommentWriter._g1742(ConversionNote.StaticAbstractInterfaceMethod);
	  }
	  return;
	}

	isStatic = false;

	line = _g1963._g1998(line, "public ", "", false, true);
	line = _g1963._g1998(line, "abstract ", "", false, true);
	if (!TargetLanguage.IsCPlusPlus)
	{
	  line = _g1963._g1998(line, "protected ", "", false, true);
	  line = _g1963._g1998(line, "internal ", "", false, true);
	  line = _g1963._g1998(line, "protected internal ", "", false, true);
	}
}

public static void RemoveLambdaAttributes(ref string line)
{
// Removes a bracket attribute group written before a lambda's parameter list, so "[A](x) => x"
// becomes "(x) => x", and records a note. arrowIndex is moved back by the removed length so the
// next search starts just after the same arrow. A "=>" at position 0 ends the loop because the
// test is > 0.
int arrowIndex = -1;
	while ((arrowIndex = _g1963._g2002(line, "=>", arrowIndex + 1, true)) > 0)
	{
		if (AppCore.CancelRequested)
		{
			return;
		}
	  if (_g1963._g2020(line, arrowIndex - 1) == ')')
	  {
		int closeParen = line.LastIndexOf(')', arrowIndex - 1);
		int openParen = _g304._g310(line, closeParen);
		if (openParen > -1 && _g1963._g2020(line, openParen - 1) == ']')
		{
		  int closeBracket = line.LastIndexOf(']', openParen - 1);
		  int openBracket = _g304._g315(line, closeBracket);
		  if (openBracket > -1)
		  {
			int attributeLength = 1 + closeBracket - openBracket;
			line = line.Remove(openBracket, attributeLength);
			ConversionCommentWriter._g1742(ConversionNote.ExpressionLambdaAttributes);
			arrowIndex = arrowIndex - attributeLength;
		  }
		}
	  }
	}
}

public static void RemoveRequiredModifier(ref string line)
{
// "required " is removed only when it comes before the first '=', or when there is no '='. A word
// inside an initializer expression is kept.
int requiredIndex = _g1963._g2005(line, "required ", 0, true);
	if (requiredIndex > -1)
	{
	  int equalsIndex = _g1963._g2002(line, "=", 0, true);
	  if (equalsIndex == -1 || requiredIndex < equalsIndex)
	  {
		ConversionCommentWriter._g1742(ConversionNote.RequiredOperator);
		line = line.Remove(requiredIndex, "required ".Length);
	  }
	}
}

public static void ConvertNameOf(ref string line)
{
// Has two modes. When TargetLanguage._g44 is set, "@nameof(" with a single argument is renamed to
// a NameOf call that keeps its argument. Otherwise "nameof(arg)" is replaced by the name the
// helper extracts, in quotes. Both modes are skipped when MemberRegistry reports a method of the
// program's own named nameof, and also when the argument is empty or has more than one
// comma-separated part.
if (line.IndexOf('(') == -1)
	{
	  return;
	}

	if (TargetLanguage._g44)
	{
	  int escapedIndex = -1;
		while ((escapedIndex = _g1963._g2005(line, "@nameof(", escapedIndex + 1, true)) > -1)
		{
			if (AppCore.CancelRequested)
			{
				return;
			}
		  int escapedOpen = line.IndexOf('(', escapedIndex);
		  int escapedClose = _g304._g309(line, escapedOpen);
		  if (escapedClose > -1)
		  {
			string escapedArgument = _g304.Copyright_LorriVik_g306(line, escapedOpen, escapedClose);
			if (escapedArgument.Length > 0 && _g1963._g1999(escapedArgument, ',').Count == 1 && !MemberRegistry.Instance.HasOwnMethod("nameof"))
			{
			  // Only the 7 characters of "@nameof" are replaced, so the argument and its brackets
			  // stay in place.
			  line = _g815._g820(line, escapedIndex, "@nameof".Length, "NameOf");
			}
		  }
		}
		return;
	}

	int nameofIndex = -1;
		while ((nameofIndex = _g1963._g2005(line, "nameof(", nameofIndex + 1, true)) > -1)
		{
			if (AppCore.CancelRequested)
			{
				return;
			}
	  int openParen = line.IndexOf('(', nameofIndex);
	  int closeParen = _g304._g309(line, openParen);
	  if (closeParen > -1)
	  {
		string argument = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
		if (argument.Length > 0 && _g1963._g1999(argument, ',').Count == 1 && !MemberRegistry.Instance.HasOwnMethod("nameof"))
		{
		  string name = Copyright_LorriVik_g2121._g2170(argument);
		  if (name.Length > 0)
		  {
			// The span from the keyword to the closing bracket, 1 + closeParen - nameofIndex
			// characters, becomes a string literal. If the helper yields Prop, the whole call
			// becomes "Prop" in quotes.
			line = _g815._g820(line, nameofIndex, 1 + closeParen - nameofIndex, "\"" + name + "\"");
		  }
		}
	  }
	}
}

public static bool InsertKeywordArguments(ref string line, string prefix, string suffix, string context)
{
// Inserts " " + prefix + suffix right after each _g1601._g1638 keyword that is directly followed
// by '('. The inserted text separates the keyword from '(', so the same occurrence is not matched
// again. The return value is true once any occurrence was seen on a line ending with '}', even if
// that occurrence received no text.
bool inserted = false;
	if (line.EndsWith('}'))
	{
	  int closeBrace = line.LastIndexOf('}');
	  int openBrace = _g304._g310(line, closeBrace);
	  int keywordIndex = -1;
		while ((keywordIndex = _g1963._g2005(line, Copyright_LorriVik_g1601._g1638 + "(", keywordIndex + 1, true)) > -1)
		{
		  inserted = true;
		  // An occurrence before the trailing block's opening brace, or any occurrence when
		  // context is non-empty, gets the full prefix and suffix. Inside the block with an empty
		  // context, it gets only the suffix as shortened by _g1512._g1518.
		  if (keywordIndex < openBrace)
		  {
			line = line.Insert(keywordIndex + Copyright_LorriVik_g1601._g1638.Length, " " + prefix + suffix);
		  }
		  else if (context.Length > 0)
		  {
			line = line.Insert(keywordIndex + Copyright_LorriVik_g1601._g1638.Length, " " + prefix + suffix);
		  }
		  else if (suffix.Length > 0)
		  {
			var trimmedSuffix = _g1512._g1518(suffix, 1);

			line = line.Insert(keywordIndex + Copyright_LorriVik_g1601._g1638.Length, " " + trimmedSuffix);
		  }
		}
	}
	else
	{
		// On lines not ending in '}', only the first occurrence is handled. It is handled only
		// when context is empty and the round-bracket enclosure check for that position is false.
		if (context.Length == 0)
		{
			int firstKeywordIndex = _g1963._g2005(line, Copyright_LorriVik_g1601._g1638 + "(", 0, true);
			if (firstKeywordIndex > -1 && !_g304.Copyright_LorriVik_g316(line, firstKeywordIndex, EnclosureKind.Round))
			{
				inserted = true;
				line = line.Insert(firstKeywordIndex + Copyright_LorriVik_g1601._g1638.Length, " " + prefix + suffix);
			}
		}
	}

	return inserted;
}public static void ConvertToStaticReadonly(ref string line)
{
// Gives the line _g517._g554 as its access modifier if it has none. It then turns "static" into
// "static readonly", or failing that "const" into "static readonly". A line already containing
// "static readonly" keeps its modifiers.
if (StatementSupport.GetAccessModifier(line).Length == 0)
	{
	  line = _g1963._g1974(line) + _g517._g554 + " " + line.TrimStart();
	}

	if (_g1963._g2005(line, "static readonly", 0, true) == -1)
	{
	  int staticIndex = _g1963._g2005(line, "static", 0, true);
	  if (staticIndex > -1)
	  {
		line = _g815._g820(line, staticIndex, "static".Length, "static readonly");
	  }
	  else
	  {
		int constIndex = _g1963._g2005(line, "const", 0, true);
		if (constIndex > -1)
		{
		  line = _g815._g820(line, constIndex, "const".Length, "static readonly");
		}
	  }
	}
}

public static void RemoveAsyncModifier(ref string line)
{
// "async " is removed only when it comes before the first '(' and the character after the word is
// not '('. A line with no '(' loses it unconditionally. Each removal records a note.
int asyncIndex = _g1963._g2005(line, "async ", 0, true);
	if (asyncIndex > -1)
	{
	  int parenIndex = line.IndexOf('(');
	  if (parenIndex > -1)
	  {
		if (asyncIndex > parenIndex)
		{
		  return;
		}
		if (_g1963._g2018(line, asyncIndex + "async".Length) == '(')
		{
		  return;
		}
	  }

	  line = line.Remove(asyncIndex, "async ".Length);

	  ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAsync);
	}
}

public static void ConvertGotoCase(System.Collections.Generic.List<string> lines, int switchLineIndex, ref int caseLabelCounter)
{
 // Rewrites jumps of the form "_g540 _g522 value;" and "_g540 _g527;" found after the switch line.
 // Each becomes a jump to a generated "CaseLabelN" label inserted on the line after the matching
 // case or default label. caseLabelCounter is passed by ref and starts at 0, so the first label is
 // CaseLabel1, and later calls with the same counter continue the numbering.
 System.Collections.Generic.List<string> gotoLines = new System.Collections.Generic.List<string>();
	BlockFinder._g509(lines, _g517._g540, switchLineIndex + 1, false, true, gotoLines);

	for (int gotoIndex = 0; gotoIndex < gotoLines.Count; gotoIndex++)
	{
	  string gotoLine = gotoLines[gotoIndex];
	  string comment;
	  _g330._g339(ref gotoLine, out comment);
	  if (_g1963._g1979(gotoLine, 0, _g517._g540 + " " + _g517._g522 + " ", true, true))
	  {
		// Cutting off the leading _g540 keyword leaves "_g522 value". With ':' appended, that is
		// the text of the target case label to search for.
		string caseTarget = gotoLine.Trim().Substring(_g517._g540.Length).Trim().TrimEnd(';');
		int caseLineIndex;
		if (BlockFinder._g508(lines, caseTarget + ":", switchLineIndex + 1, true, false, out caseLineIndex))
		{
		  string labelName;
		  // If the line after the case label already holds a CaseLabel, its name is reused so that
		  // several jumps to one case share a single label.
		  if (_g815._g822(lines[caseLineIndex + 1].TrimStart(), "CaseLabel"))
		  {
			labelName = _g1530._g1539(lines[caseLineIndex + 1]);
		  }
		  else
		  {
			caseLabelCounter = caseLabelCounter + 1;

			labelName = "CaseLabel" + caseLabelCounter;
			// The new label takes the prefix the helper reads from the case line. Inserting it
			// shifts later lines, which is why the jump is located again by its text rather than
			// by a stored index.
			lines.Insert(caseLineIndex + 1, _g1963._g1974(lines[caseLineIndex]) + labelName + ":");
		  }

		  int gotoLineIndex;
		  // The search finds the first line after the switch with this jump text. A jump that has
		  // already been rewritten no longer matches, so identical jumps are replaced in turn.
		  if (BlockFinder._g508(lines, gotoLine.Trim(), switchLineIndex + 1, true, false, out gotoLineIndex))
		  {
			lines[gotoLineIndex] = _g1963._g1974(gotoLine) + _g517._g540 + " " + labelName + ";";
			if (comment.Length > 0)
			{
				lines[gotoLineIndex] = lines[gotoLineIndex] + " " + _g330._g333 + comment;
			}
		  }
		}
	  }
	  else if (gotoLine.Trim() == _g517._g540 + " " + _g517._g527 + ";")
	  {
		int defaultLineIndex;
		if (BlockFinder._g508(lines, _g517._g527 + ":", switchLineIndex + 1, true, false, out defaultLineIndex))
		{
		  string defaultLabel;
		  if (_g815._g822(lines[defaultLineIndex + 1].TrimStart(), "CaseLabel"))
		  {
			defaultLabel = _g1530._g1539(lines[defaultLineIndex + 1]);
		  }
		  else
		  {
			caseLabelCounter = caseLabelCounter + 1;

			defaultLabel = "CaseLabel" + caseLabelCounter;
			lines.Insert(defaultLineIndex + 1, _g1963._g1974(lines[defaultLineIndex]) + defaultLabel + ":");
		  }

		  int defaultGotoIndex;
		  if (BlockFinder._g508(lines, gotoLine.Trim(), switchLineIndex + 1, true, false, out defaultGotoIndex))
		  {
			lines[defaultGotoIndex] = _g1963._g1974(gotoLine) + _g517._g540 + " " + defaultLabel + ";";
			if (comment.Length > 0)
			{
				lines[defaultGotoIndex] = lines[defaultGotoIndex] + " " + _g330._g333 + comment;
			}
		  }
		}
	  }
	}
}

public static void ConvertUsingDeclaration(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
{
// Turns a using declaration into a using statement over the rest of the enclosing block. It wraps
// the resource in brackets, adds one indentation level to each line up to the block end, and adds
// braces. Lines already of the form "using(" are left alone, and so are lines that the BlockFinder
// test matches.
int matchIndex;
	if (!_g815._g822(_g815._g819(line), _g517._g567 + "(") && !BlockFinder.Copyright_LorriVik_g506(line, lines, lineIndex, out matchIndex))
	{
	  int scopeEnd = StatementSupport.FindBlockEnd(lines, lineIndex);
	  if (scopeEnd > -1)
	  {
		int resourceStart = _g815.Copyright_LorriVik_g826(line, "using ") + "using ".Length;

		string indent = _g1963._g1974(line);
		// Everything after "using " is kept except trailing ';' and spaces. For example, "using
		// var r = Open();" becomes "using (var r = Open())".
		line = indent + "using (" + line.Substring(resourceStart).TrimEnd([';', ' ']) + ")";

		for (int scopeLine = lineIndex + 1; scopeLine <= scopeEnd; scopeLine++)
		{
			lines[scopeLine] = Formatting.Indentation + lines[scopeLine];
		}

		// The closing brace is inserted first. Inserting the opening brace first would move
		// scopeEnd down by one line.
		lines.Insert(scopeEnd + 1, indent + "}");
		lines.Insert(lineIndex + 1, indent + "{");
	  }
	}
}public static void ConvertNullableReferenceTypes(ref string line)
{
// Replaces System.Nullable<T> with just T when TypeConversion reports T as a reference or enum
// type. Unless ScopeStack.Instance._g1879 is set, it also rewrites that exact text in
// ConversionSettings._g468 as "T?" and records a note. The search continues one character after
// the replaced span, which now starts with T.
int nullableIndex = -1;
	while ((nullableIndex = _g1963._g2005(line, "System.Nullable<", nullableIndex + 1, true)) > -1)
	{
		if (AppCore.CancelRequested)
		{
			return;
		}
	  int openAngle = line.IndexOf('<', nullableIndex);
	  int closeAngle = _g304._g327(line, openAngle);
	  if (closeAngle > -1)
	  {
		string typeArgument = _g304.Copyright_LorriVik_g306(line, openAngle, closeAngle);
		string typeName, typePartA, typePartB;
		Copyright_LorriVik_g2121._g2163(typeArgument, out typeName, out typePartA, out typePartB);
		if (TypeConversion.IsReferenceOrEnumType(typeName))
		{
		  line = _g815._g820(line, nullableIndex, 1 + closeAngle - nullableIndex, typeArgument);
		  if (!ScopeStack.Instance._g1879)
		  {
			ConversionSettings._g468 = ConversionSettings._g468.Replace("System.Nullable<" + typeArgument + ">", typeArgument + "?");
			ConversionCommentWriter._g1742(ConversionNote.NullableReferenceType);
		  }
		}
	  }
	}
}

public static void CollapseAccessorBlock(ref string line, System.Collections.Generic.List<string> lines, int lineIndex, ref string comment)
{
// Joins an auto-property written across lines, such as "P", "{", "_g539;", "_g405;", "}", into the
// single line "P {_g539;_g405;}". Lines that were absorbed are set to "ignore", so the list keeps
// its length and later indices do not move. At least three lines must follow lineIndex.
if (lineIndex + 3 < lines.Count)
	{
	  if (line.AsSpan().Trim().Length > 1 && _g1963._g2002(line, '{', 0) == -1 && _g1963._g2002(line, ';', 0) == -1)
	  {
		// A '(' marks a method and stops the join. When the line starts with a bracket group, only
		// a '(' after that group counts, so attribute arguments do not block the join.
		if (_g1963._g1979(line, 0, '[', true))
		{
		  int openBracket = line.IndexOf('[');
		  int closeBracket = _g304._g325(line, openBracket);
		  if (closeBracket == -1 || line.IndexOf('(', closeBracket) > -1)
		  {
			return;
		  }
		}
		else if (line.IndexOf('(') > -1)
		{
		  return;
		}

		// The helper returns the next line index to read from the given start, or -1, which ends
		// the join.
		int nextIndex = Copyright_LorriVik_g2121._g2174(lines, lineIndex + 1);
		if (nextIndex == -1)
		{
		  return;
		}
		var nextLine = lines[nextIndex].Trim();
		string nextComment;
		_g330._g339(ref nextLine, out nextComment);
		if (nextLine == "{" && nextIndex + 1 < lines.Count)
		{
		  var combined = line + " {";

		  nextIndex = Copyright_LorriVik_g2121._g2174(lines, nextIndex + 1);
		  if (nextIndex == -1)
		  {
			return;
		  }

		  nextLine = lines[nextIndex].Trim();
		  _g330._g339(ref nextLine, out nextComment);

		  // "X ;" is normalised to "X;" so that the accessor can be recognised at the end of the
		  // line.
		  nextLine = _g1963.Copyright_LorriVik_g1996(nextLine, _g517._g539 + " ;", _g517._g539 + ";", false, true);
		  bool hasFirstAccessor = _g1963._g1980(nextLine, nextLine.Length - 1, _g517._g539 + ";", false, true);
		  bool hasSecondAccessor;
		  if (hasFirstAccessor)
		  {
			hasSecondAccessor = false;
		  }
		  else
		  {
			nextLine = _g1963.Copyright_LorriVik_g1996(nextLine, _g517._g405 + " ;", _g517._g405 + ";", false, true);
			hasSecondAccessor = _g1963._g1980(nextLine, nextLine.Length - 1, _g517._g405 + ";", false, true);
		  }

		  if ((hasFirstAccessor || hasSecondAccessor) && nextIndex + 1 < lines.Count)
		  {
			bool hasAttributes = false;

			int firstAccessorIndex = nextIndex;

			// An accessor line beginning with '[' carries attributes and cannot be collapsed into
			// one line.
			if (nextLine.StartsWith('['))
			{
				hasAttributes = true;
			}

			combined += nextLine;

			nextIndex = Copyright_LorriVik_g2121._g2174(lines, nextIndex + 1);
			if (nextIndex == -1)
			{
				return;
			}

			nextLine = lines[nextIndex].Trim();
			_g330._g339(ref nextLine, out nextComment);

			int secondAccessorIndex = -1;
			if (hasFirstAccessor)
			{
			  nextLine = _g1963.Copyright_LorriVik_g1996(nextLine, _g517._g405 + " ;", _g517._g405 + ";", false, true);
			  hasSecondAccessor = _g1963._g1980(nextLine, nextLine.Length - 1, _g517._g405 + ";", false, true);
			  if (hasSecondAccessor)
			  {
				secondAccessorIndex = nextIndex;

				if (nextLine.StartsWith('['))
				{
					hasAttributes = true;
				}
			  }
			}
			else if (hasSecondAccessor)
			{
			  nextLine = _g1963.Copyright_LorriVik_g1996(nextLine, _g517._g539 + " ;", _g517._g539 + ";", false, true);
			  hasFirstAccessor = _g1963._g1980(nextLine, nextLine.Length - 1, _g517._g539 + ";", false, true);
			  if (hasFirstAccessor)
			  {
				secondAccessorIndex = nextIndex;

				if (nextLine.StartsWith('['))
				{
					hasAttributes = true;
				}
			  }
			}

			if (hasAttributes)
			{
				string indent = _g1963._g1974(lines[firstAccessorIndex]);
				// With attributes, each accessor loses its ';' and gets its own "{" and "}" lines,
				// and _g517._g533 + " " is removed from the property line. The second accessor is
				// handled first so that firstAccessorIndex is still valid when it is used.
				if (secondAccessorIndex > -1)
				{
				  lines[secondAccessorIndex] = lines[secondAccessorIndex].TrimEnd(';');

				  lines.Insert(secondAccessorIndex + 1, indent + "{");
				  lines.Insert(secondAccessorIndex + 2, indent + "}");
				}

				lines[firstAccessorIndex] = lines[firstAccessorIndex].TrimEnd(';');

				lines.Insert(firstAccessorIndex + 1, indent + "{");
				lines.Insert(firstAccessorIndex + 2, indent + "}");

				line = _g1963._g1998(line, _g517._g533 + " ", "", false, true);

				return;
			}

			  // With both accessors present, the second one is appended and the scan moves on to
			  // the line that should close the block.
			  if (hasFirstAccessor & hasSecondAccessor)
			  {
				combined += nextLine;

				nextIndex = Copyright_LorriVik_g2121._g2174(lines, nextIndex + 1);
				if (nextIndex == -1)
				{
					return;
				}

				nextLine = lines[nextIndex].Trim();
				_g330._g339(ref nextLine, out nextComment);
			  }

			  // A closing "}" or "};" ends the property. A line whose helper-processed form starts
			  // with "}=" also ends it and carries an initializer, and that whole line is
			  // appended.
			  bool isClosingBrace = nextLine == "}" || nextLine == "};";
			  bool hasInitializer = !isClosingBrace && _g815._g822(_g815._g819(nextLine), "}=");

			  if (isClosingBrace | hasInitializer)
			  {
				if (isClosingBrace)
				{
				  line = combined + "}";
				}
				else
				{
				  line = combined + nextLine;
				}

				// The comment split off the last line read is merged into the caller's comment,
				// joined with " - " when both exist.
				if (nextComment.Length > 0)
				{
				  if (comment.Length > 0)
				  {
					comment = comment + " - " + nextComment;
				  }
				  else
				  {
					  comment = nextComment;
				  }
				}

				for (int ignoredIndex = lineIndex + 1; ignoredIndex <= nextIndex; ignoredIndex++)
				{
					lines[ignoredIndex] = "ignore";
				}
			  }
		  }
		}
	  }
	}
}public static void RemoveCheckedExpressions(ref string line, out bool hadUnchecked)
{
// Unwraps checked(expr) and unchecked(expr) into expr, recording one note for each kind that is
// present. hadUnchecked reports the second kind. For example, "checked(a + b)" becomes "a + b".
hadUnchecked = false;

	if (_g1963._g2005(line, "checked(", 0, true) > -1)
	{
	  ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToChecked);

	  int checkedIndex = -1;
		while ((checkedIndex = _g1963._g2005(line, "checked(", checkedIndex + 1, true)) > -1)
		{
		  int checkedOpen = line.IndexOf('(', checkedIndex);
		  int checkedClose = _g304._g309(line, checkedOpen);
		  if (checkedClose > -1)
		  {
			// The closing bracket is removed before the prefix. Removing the prefix first would
			// shift checkedClose by 8 characters.
			line = line.Remove(checkedClose, 1);
			line = line.Remove(checkedIndex, "checked(".Length);
		  }
		}
	}

	if (_g1963._g2005(line, "unchecked(", 0, true) > -1)
	{
	  ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToUnchecked);

	  hadUnchecked = true;

	  int uncheckedIndex = -1;
		while ((uncheckedIndex = _g1963._g2005(line, "unchecked(", uncheckedIndex + 1, true)) > -1)
		{
		  int uncheckedOpen = line.IndexOf('(', uncheckedIndex);
		  int uncheckedClose = _g304._g309(line, uncheckedOpen);
		  if (uncheckedClose > -1)
		  {
			line = line.Remove(uncheckedClose, 1);
			line = line.Remove(uncheckedIndex, "unchecked(".Length);
		  }
		}
	}
}public static bool RemoveReadonlyModifier(ref string line)
{
// Follows the same rule as RemoveAsyncModifier. "readonly " is removed unless it comes after the
// first '(' or is followed by '('. The method returns true only when something was removed.
int readonlyIndex = _g1963._g2005(line, "readonly ", 0, true);
	if (readonlyIndex > -1)
	{
	  int parenIndex = line.IndexOf('(');
	  if (parenIndex > -1)
	  {
		if (readonlyIndex > parenIndex)
		{
		  return false;
		}
		if (_g1963._g2018(line, readonlyIndex + "readonly".Length) == '(')
		{
		  return false;
		}
	  }

	  line = line.Remove(readonlyIndex, "readonly ".Length);
	  return true;
	}

	return false;
}public static bool ReorderNamedArguments(ref string arguments, int parameterCount, System.Collections.Generic.IReadOnlyList<ConvertedParameter> parameters, out System.Collections.Generic.List<int> argumentPositions, out bool hasUnknownName)
{
// Rewrites a comma-separated argument list into declared parameter order. For parameters (a, b, c)
// and arguments "x, c: 3, b: 2", the result is "x, 2, 3". It returns false and leaves arguments
// unchanged when there is no named argument or a name matches no parameter, and hasUnknownName is
// set in the second case.
argumentPositions = null;
hasUnknownName = false;

	string original = arguments;

	if (_g1963._g2002(arguments, ':', 0) > -1)
	{
	  // "name :" is joined to "name:" so that the prefix match on parameterName + ":" works.
	  arguments = _g1963.Copyright_LorriVik_g1996(arguments, " :", ":", true, true);

 System.Collections.Generic.List<string> argumentList = _g1963._g1999(arguments, ',');
	  string result = "";
	  int namedCount = 0;
	  argumentPositions = new System.Collections.Generic.List<int>();

	  for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
	  {
		argumentList[argumentIndex] = argumentList[argumentIndex].Trim();

		int colonIndex = _g1963._g2002(argumentList[argumentIndex], ':', 0);
		if (colonIndex > -1)
		{
		  // For C++, a colon followed by another colon is scope syntax, not an argument name.
		  // Names containing '?' belong to conditionals and are ignored.
		  if (!TargetLanguage.IsCPlusPlus || argumentList[argumentIndex][colonIndex + 1] != ':')
		  {
			string argumentName = argumentList[argumentIndex].Substring(0, colonIndex).Trim();
			if (argumentName.IndexOf('?') <= -1)
			{
			  bool found = false;
			  for (int parameterIndex = 0; parameterIndex < parameterCount; parameterIndex++)
			  {
				if (parameters[parameterIndex]._name == argumentName)
				{
				  found = true;
				  // argumentPositions records the matched parameter index for each named argument
				  // and -1 for each positional one, in argument order.
				  argumentPositions.Add(parameterIndex);
				  break;
				}
			  }

			  if (!found)
			  {
				hasUnknownName = true;
				arguments = original;
				return false;
			  }
			  namedCount++;
			}
		  }
		}
		else
		{
			argumentPositions.Add(-1);
		}
	  }

	  if (namedCount == 0)
	  {
		arguments = original;
		return false;
	  }

	  for (int position = 0; position < parameterCount; position++)
	  {
		string parameterName = parameters[position]._name;

		bool matched = false;
		for (int searchIndex = 0; searchIndex < argumentList.Count; searchIndex++)
		{
		  if (_g1963._g1979(argumentList[searchIndex], 0, parameterName + ":", false, true))
		  {
			result += argumentList[searchIndex].Substring(parameterName.Length + ":".Length).Trim();
			matched = true;
			break;
		  }
		}

		if (!matched)
		{
		  bool positional = false;
		  if (argumentList.Count > position)
		  {
			int colonPosition = _g1963._g2002(argumentList[position], ":", 0, true);
			int questionPosition = _g1963._g2002(argumentList[position], '?', 0);
			// With no named match, the argument at the same position is used when it has no colon,
			// or when its '?' comes before the colon, as in a ? b : c.
			if (colonPosition <= -1 || (questionPosition != -1 && questionPosition <= colonPosition))
			{
			  positional = true;
			  result += argumentList[position];
			}
		  }

		  if (!positional)
		  {
			if (parameters[position].RawTypeName.Length > 0)
			{
				result += parameters[position].RawTypeName;
			}
			else
			{
				// A parameter with no argument and empty RawTypeName ends the list here. Because
				// ", " is appended only after each parameter, no trailing separator is left.
				break;
			}
		  }
		}

		result += ", ";
	  }

	  // Trimming removes the ", " added after the last parameter.
	  arguments = result.TrimEnd([',', ' ']);
	  return true;
	}

	return false;
}public static void RemoveRefLocals(ref string line)
{
// Strips a leading keyword pair, _g517 members in either order, or the single keyword, and turns
// "= ref " or "=ref " into "= ". The two-word prefixes are tested first so that both words are
// removed together. Lines without a leading keyword only have "= <keyword> " replaced.
if (_g1963._g1979(line, 0, _g517.Copyright_LorriVik_g556 + " " + _g517._g555, true, true))
	{
	  line = _g1963._g1974(line) + line.TrimStart().Substring((_g517.Copyright_LorriVik_g556 + " " + _g517._g555 + " ").Length);

	  line = _g1963.Copyright_LorriVik_g1996(line, "= ref ", "= ", false, true);
	  line = _g1963.Copyright_LorriVik_g1996(line, "=ref ", "= ", false, true);

	  ConversionCommentWriter._g1742(ConversionNote.RefReturnLocalOrMethodCall);
	}
	else if (_g1963._g1979(line, 0, _g517._g555 + " " + _g517.Copyright_LorriVik_g556, true, true))
	{
	  line = _g1963._g1974(line) + line.TrimStart().Substring((_g517._g555 + " " + _g517.Copyright_LorriVik_g556 + " ").Length);

	  line = _g1963.Copyright_LorriVik_g1996(line, "= ref ", "= ", false, true);
	  line = _g1963.Copyright_LorriVik_g1996(line, "=ref ", "= ", false, true);

	  ConversionCommentWriter._g1742(ConversionNote.RefReturnLocalOrMethodCall);
	}
	else if (_g1963._g1979(line, 0, _g517.Copyright_LorriVik_g556 + " ", true, true))
	{
	  line = _g1963._g1974(line) + line.TrimStart().Substring((_g517.Copyright_LorriVik_g556 + " ").Length);

	  line = _g1963.Copyright_LorriVik_g1996(line, "= ref ", "= ", false, true);
	  line = _g1963.Copyright_LorriVik_g1996(line, "=ref ", "= ", false, true);

	  ConversionCommentWriter._g1742(ConversionNote.RefReturnLocalOrMethodCall);
	}
	else
	{
		int refIndex = _g1963._g2002(line, "= " + _g517.Copyright_LorriVik_g556 + " ", 0, true);
		if (refIndex > -1)
		{
			line = _g815._g820(line, refIndex, ("= " + _g517.Copyright_LorriVik_g556 + " ").Length, "= ");

			ConversionCommentWriter._g1742(ConversionNote.RefReturnLocalOrMethodCall);
		}
	}
}public static void ConvertArrayInitializers(ref string line)
{
// For each "{" that the helper sees directly after ']', the element type is taken from the text
// left of the matching '['. The elements are then converted. The loop stops at the first "{" that
// is not preceded by ']'.
int braceIndex = -1;
	while ((braceIndex = _g1963._g2002(line, "{", braceIndex + 1, true)) > -1 && _g1963._g2020(line, braceIndex - 1) == ']')
	{
		if (AppCore.CancelRequested)
		{
			return;
		}
	  int closeBracket = line.LastIndexOf(']', braceIndex - 1);
	  int openBracket = _g304._g315(line, closeBracket);
	  if (openBracket > -1)
	  {
		var elementType = _g1530._g1537(line, openBracket - 1).TrimEnd();
		if (elementType.Length > 0)
		{
		  int closeBrace = _g304._g309(line, braceIndex);
		  ConvertInitializerElements(ref line, elementType, _g345.ArrayType, braceIndex, ref closeBrace);
		}
	  }
	}
}

public static void ConvertInitializerElements(ref string line, string elementType, _g345 initializerKind, int openBrace, ref int closeBrace)
{
// Converts each element between the braces with TypeExpressionConverter. An ArrayType nests by
// recursing into elements ending in '}'. An ObjectType gives up on any element starting with '{'.
// A DictionaryType needs every element to be "{key, value}" and converts only the value.
if (elementType.Length == 0)
	{
	  return;
	}

	string contents = _g304.Copyright_LorriVik_g306(line, openBrace);
	if (contents.Length > 0)
	{
	  TypeExpressionConverter elementConverter = new TypeExpressionConverter(elementType, "", "");
 System.Collections.Generic.List<string> elements = _g1963._g1999(contents, ',');

	  string result = "";
	  bool abort = false;

	  for (int elementIndex = 0; elementIndex < elements.Count; elementIndex++)
	  {
		if (elementIndex > 0)
		{
		  result += ", ";
		}

		string element = elements[elementIndex].Trim();

		if (initializerKind == _g345.ArrayType && element.EndsWith('}'))
		{
		  // The nested group is matched from its last '}' back to its '{', and the recursion
		  // rewrites the element string itself.
		  int innerClose = element.Length - 1;
		  int innerOpen = _g304._g310(element, innerClose);

		  if (AppCore.CancelRequested)
		  {
			return;
		  }
		  ConvertInitializerElements(ref element, elementType, initializerKind, innerOpen, ref innerClose);
		  result += element;
		  continue;
		}
		if (initializerKind == _g345.ObjectType && element.StartsWith('{'))
		{
		  abort = true;
		  break;
		}
		if (initializerKind == _g345.DictionaryType)
		{
		  if (!element.StartsWith('{') || !element.EndsWith('}'))
		  {
			abort = true;
			break;
		  }
		}
		System.Collections.Generic.List<string> pair = null;
		string value;
		if (initializerKind == _g345.ObjectType || initializerKind == _g345.ArrayType)
		{
		  value = element;
		}
		else
		{
			string pairContents = _g304.Copyright_LorriVik_g306(element, 0, element.Length - 1);
			if (pairContents.Length > 0)
			{
				pair = _g1963._g1999(pairContents, ',');
				// A dictionary entry must split into exactly two parts. Anything else abandons the
				// whole initializer unchanged.
				if (pair.Count == 2)
				{
				value = pair[1].Trim();
				}
				else
				{
				  abort = true;
				  break;
				}
			}
			else
			{
				abort = true;
				break;
			}
		}

		// The converter's result flag is ignored, so a value it cannot convert is kept as written.
		elementConverter.TryConvert(ref value, false);

		if (initializerKind == _g345.ObjectType || initializerKind == _g345.ArrayType)
		{
		  result += value;
		}
		else
		{
			result = result + "{" + pair[0].Trim() + ", " + value + "}";
		}
	  }

	  // Text is written back only without an abort and only when something changed. closeBrace is
	  // then found again because the contents changed length.
	  if (!abort && result != contents)
	  {
		if (result.Length > 0)
		{
		  line = _g815._g820(line, openBrace + 1, closeBrace - openBrace - 1, result);
		}
		else
		{
			line = line.Remove(openBrace + 1, closeBrace - openBrace - 1);
		}
		closeBrace = _g304._g309(line, openBrace);
	  }
	}
}

public static void ApplyTypeAliases(ref string line, System.Collections.Generic.IReadOnlyDictionary<string, string> aliases)
{
// Replaces each alias with its target name and turns "Alias::" into "Alias." first. Namespace and
// enum lines are skipped. In a class, interface or struct header, only the text after the declared
// name is rewritten. For example, in "class Foo : Map" only " : Map" is touched.
if (aliases.Count == 0)
	{
	  return;
	}

	if (_g1963._g2005(line, "namespace", 0, true) > -1)
	{
	  return;
	}

	if (_g1963._g2005(line, "enum", 0, true) > -1)
	{
	  return;
	}

	string keyword = "";

	int keywordIndex = _g1963._g2005(line, "class", 0, true);
	if (keywordIndex > -1)
	{
	  keyword = "class";
	}
	else
	{
		keywordIndex = _g1963._g2005(line, "interface", 0, true);
		if (keywordIndex > -1)
		{
		keyword = "interface";
		}
		else
		{
			keywordIndex = _g1963._g2005(line, "struct", 0, true);
			if (keywordIndex > -1)
			{
				keyword = "struct";
			}
		}
	}

	if (keywordIndex > -1)
	{
	  int nameStart = keywordIndex + keyword.Length;
	  if (nameStart < line.Length)
	  {
		string typeName = _g1530._g1540(line, nameStart);
		if (typeName.Length > 0)
		{
		  int headerEnd = _g815.Copyright_LorriVik_g826(line, typeName, nameStart) + typeName.Length;
		  if (headerEnd < line.Length)
		  {
			string header = line.Substring(0, headerEnd);
			string rest = line.Substring(headerEnd);

			foreach (string alias in aliases.Keys)
			{
			  rest = _g1963._g1998(rest, alias + "::", alias + ".", true, true);
			  rest = _g1963._g1998(rest, alias, aliases[alias], true, true);
			}

			line = header + rest;
		  }
		}
	  }
	  return;
	}

	foreach (string aliasName in aliases.Keys)
	{
	  int aliasIndex = -1;
	  while ((aliasIndex = _g1963._g2005(line, aliasName, aliasIndex + 1, true)) > -1)
	  {
	  // Occurrences that _g2357._g2474 flags are left alone. For the others, a "::" right after
	  // the alias becomes '.' before the alias itself is replaced, since replacing the alias first
	  // would move afterAlias.
	  if (!_g2357._g2474(line, aliasIndex, aliasName, false))
	  {
		int afterAlias = aliasIndex + aliasName.Length;
		if (afterAlias < line.Length && _g1963._g1979(line, afterAlias, "::", false, true))
		{
		  line = _g815._g820(line, afterAlias, "::".Length, ".");
		}

		line = _g815._g820(line, aliasIndex, aliasName.Length, aliases[aliasName]);
	  }
	  }
	}
}

public static void RestoreTypeAliases(ref string line, System.Collections.Generic.IReadOnlyDictionary<string, string> aliases)
{
// Maps target names back to alias names, and for C++ also the "::"-joined form of each target.
// Unlike ApplyTypeAliases, namespace lines are not skipped, and only class and interface headers
// get the header treatment.
if (aliases.Count == 0)
	{
	  return;
	}

	if (_g1963._g2005(line, "enum", 0, true) > -1)
	{
	  return;
	}

	string keyword = "";

	int keywordIndex = _g1963._g2005(line, "class", 0, true);
	if (keywordIndex > -1)
	{
	  keyword = "class";
	}
	else
	{
		keywordIndex = _g1963._g2005(line, "interface", 0, true);
		if (keywordIndex > -1)
		{
		keyword = "interface";
		}
	}

	if (keywordIndex > -1)
	{
	  int nameStart = keywordIndex + keyword.Length;
	  if (nameStart < line.Length)
	  {
		string typeName = _g1530._g1540(line, nameStart);
		if (typeName.Length > 0)
		{
		  int headerEnd = _g815.Copyright_LorriVik_g826(line, typeName, nameStart) + typeName.Length;
		  if (headerEnd < line.Length)
		  {
			string header = line.Substring(0, headerEnd);
			string rest = line.Substring(headerEnd);

			foreach (string alias in aliases.Keys)
			{
			  rest = _g1963._g1998(rest, aliases[alias], alias, true, true);
			  if (TargetLanguage.IsCPlusPlus)
			  {
				rest = _g1963._g1998(rest, aliases[alias].Replace(".", "::"), alias, true, true);
			  }
			}

			line = header + rest;
		  }
		}
	  }
	  return;
	}

	foreach (string aliasName in aliases.Keys)
	{
	  line = _g1963._g1998(line, aliases[aliasName], aliasName, true, true);
	  if (TargetLanguage.IsCPlusPlus)
	  {
		line = _g1963._g1998(line, aliases[aliasName].Replace(".", "::"), aliasName, true, true);
	  }
	}
}
}
