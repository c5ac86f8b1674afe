using System;
using System.Collections.Generic;
using System.Linq;

namespace ICSharpCode.CodeConverter.Util.Completion
{
    internal static class StatementSupport
    {
        /// <summary>
        /// Joins "private" to the name that GetMethodName finds in param, with no separator; a bare
        /// word goes through GetMethodName's last-word fallback, so "Count" becomes "privateCount".
        /// </summary>
        public static string GetPrivateName(string param)
        {
            return "private" + GetMethodName(param);
        }

        /// <summary>
        /// Returns true for a non-static operator declaration whose operator token is ++ or --:
        /// there must be a '(' and no Strings.Static keyword outside literals, and the text before
        /// the first '(' must end with "++" or "--". For example, "public void operator ++()"
        /// yields "public void operator ++" before the parenthesis, so the result is true.
        /// </summary>
        public static bool IsInstanceIncrementOperator(string statement)
        {
            int startingParenthesis = statement.IndexOf('(');
            if (startingParenthesis > -1 && TextSupport.FirstIndexOfBeforeStringOrCharLiteral(statement, Strings.Static, 0, true) == -1)
            {
                // Trailing spaces are trimmed so that "operator ++ ()" is recognised as well as
                // "operator ++()".
                ReadOnlySpan<char> beforeParenthesis = statement.AsSpan().Slice(0, startingParenthesis).TrimEnd();
                if (Ordinal.EndsWith(beforeParenthesis, "++") || Ordinal.EndsWith(beforeParenthesis, "--"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for a non-static compound assignment operator declaration such as "public
        /// void operator +=(int x)". The character just before the parameter list must be '=', and
        /// the character before that '=' must not make the token a comparison (==, !=, &lt;=,
        /// &gt;=). For "bool operator ==(A a)" the character before the last '=' is '=', so the
        /// result is false.
        /// </summary>
        public static bool IsInstanceCompoundAssignmentOperator(string statement)
        {
            int startingParenthesis = statement.IndexOf('(');
            if (startingParenthesis > -1 && TextSupport.PreviousNonSpaceChar(statement, startingParenthesis - 1) == '=' &&
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(statement, Strings.Static, 0, true) == -1)
            {
                // Because the nearest non-space character before '(' was checked to be '=', this
                // LastIndexOf lands on the '=' that ends the operator token.
                int indexOfEquals = statement.LastIndexOf('=', startingParenthesis - 1);
                char charBeforeEquals = TextSupport.PreviousNonSpaceChar(statement, indexOfEquals - 1);
                if (charBeforeEquals != '=' && charBeforeEquals != '!' && charBeforeEquals != '<' && charBeforeEquals != '>')
                {
                    // A plain '=' right after the word "operator" is not a compound assignment
                    // token, so it is excluded.
                    if (!Ordinal.EndsWith(statement.AsSpan().Slice(0, indexOfEquals).TrimEnd(), "operator"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a property uses the 'field' keyword and has a getter but no setter
        /// </summary>
        public static bool IsFieldBackedGetOnlyProperty(List<string> lines, int index, out int openingBraceLine, out int closingBraceLine, out int getterLine)
        {
            // All three out values start at -1. getterLine stays -1 unless a line ending in "get;"
            // is met, so an expression-bodied getter such as "get => field;" leaves it at -1 even
            // when the method returns true.
            getterLine = -1;
            openingBraceLine = StringSupport.OpeningBraceLine(lines, index);
            // With no opening brace there is no body to scan, so both brace lines are reported as
            // -1 and the result is false.
            if (openingBraceLine == -1)
            {
                closingBraceLine = -1;
            }
            else
            {
                closingBraceLine = Blocks.ClosingBraceLine(lines, index);
                if (closingBraceLine > -1)
                {
                    //a member named 'field' hides the keyword
                    if (CodeModel.Instance.HasMember("field"))
                    {
                        return false;
                    }
                    bool hasSetter = false;
                    bool usesField = false;
                    // Only lines strictly between the braces are examined. Block comment lines and
                    // blank lines are skipped, and trailing comments are cut off before the tests
                    // so that a comment mentioning "field" does not count.
                    for (int i = openingBraceLine + 1; i < closingBraceLine; i++)
                    {
                        string line = lines[i];
                        if (!TextSupport.StartsWithAt(line, 0, Comments.BlockComment, true, true) && !string.IsNullOrWhiteSpace(line))
                        {
                            Comments.SplitTrailingComment(ref line, out _);
                            // If several lines end in "get;", the last one wins. Such a line is
                            // never tested for the "field" keyword.
                            if (Ordinal.EndsWith(line.Trim(), "get;"))
                            {
                                getterLine = i;
                            }
                            else
                            {
                                // A setter is recognised only by a line ending in "set;". Once one
                                // is seen, the scan stops, because the result is already false.
                                if (Ordinal.EndsWith(line.Trim(), "set;"))
                                {
                                    hasSetter = true;
                                    break;
                                }
                                // The keyword test uses a whole-word search outside literals. For
                                // body lines "{", "get => field ?? 0;", "}", usesField becomes
                                // true, no setter is found and the method returns true.
                                if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "field", 0, true) > -1)
                                {
                                    usesField = true;
                                }
                            }
                        }
                    }
                    // The non-short-circuit & evaluates both flags, and both are already computed,
                    // so the result is the same as with &&.
                    return !hasSetter & usesField;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits a parameter declaration into its parts
        /// </summary>
        public static void ParseParameter(string parameter, bool allowImplicitType, out string name, out string generics, out string typeName,
            out string arraySuffix, out string modifier, out bool isVoidPointer, out string defaultValue, out bool isArgList, out bool isIn)
        {
            // Every return path below assigns all remaining out parameters. These two flags are
            // set here because only some paths change them.
            isVoidPointer = false;
            isIn = false;
            // The default value is split off at the first '=' that is not inside round
            // parentheses. For "int count = 5", defaultValue becomes "5" and the rest of the
            // parsing works on "int count".
            int indexOfEquals = parameter.IndexOf('=');
            if (indexOfEquals > -1 && !Enclosers.IsEnclosed(parameter, indexOfEquals, EncloserKind.Round))
            {
                defaultValue = parameter.Substring(indexOfEquals + 1).Trim();
                parameter = parameter.Substring(0, indexOfEquals).TrimEnd();
            }
            else
            {
                defaultValue = "";
            }

            // The last qualified word is normally the parameter name, and everything before it is
            // the type with any modifiers.
            string lastWord = Identifier.QualifiedWordBefore(parameter, -1);
            // A C-style variable argument list has no type or name of its own, so it is returned
            // as a fixed set of values with isArgList set.
            if (lastWord == "__arglist")
            {
                isArgList = true;
                name = lastWord;
                typeName = "__arglist";
                generics = "";
                arraySuffix = "";
                modifier = "";
                return;
            }
            isArgList = false;

            // typePart is the text left after the name is removed from the end. Outside the
            // __arglist case, isArgList is false from here on.
            string typePart = parameter.Substring(0, parameter.Length - lastWord.Length).Trim();
            // A one-word parameter has an empty typePart. With implicit types allowed (lambda
            // parameters) that word is the name. Otherwise it is taken as the type and the name is
            // left empty, as in a signature that lists only types.
            if (typePart.Length == 0)
            {
                if (allowImplicitType)
                {
                    name = lastWord;
                    modifier = "";
                    typeName = "";
                    generics = "";
                    arraySuffix = "";
                    return;
                }
                name = "";
                typePart = parameter;
            }
            else
            {
                name = lastWord;
            }

            // When implicit types are allowed, a modifier alone in front of the name ("in x", "ref
            // x", "out x", "scoped x") means there is no type. Only the modifier or the isIn flag
            // is kept, and "ref readonly" is reported as not supported.
            if (allowImplicitType)
            {
                if (typePart == "in")
                {
                    modifier = "";
                    isIn = true;
                    typeName = "";
                    generics = "";
                    arraySuffix = "";
                    return;
                }
                if (typePart == "ref readonly")
                {
                    modifier = "";
                    typeName = "";
                    generics = "";
                    arraySuffix = "";
                    Source.Analysis.NotSupported(SupportedConversion.RefReadOnlyParameter);
                    return;
                }
                if (typePart == "ref" || typePart == "out" || typePart == "scoped")
                {
                    modifier = typePart;
                    typeName = "";
                    generics = "";
                    arraySuffix = "";
                    return;
                }
            }

            bool isPointer;
            // A trailing '*' marks a pointer. It is removed here, together with spaces, so that
            // generics and array parsing see the bare type, and it is added back to typeName at
            // the end.
            if (typePart.EndsWith('*'))
            {
                typePart = typePart.TrimEnd('*', ' ');
                isPointer = true;
            }
            else
            {
                isPointer = false;
            }

            generics = "";
            // A tuple type starts with '('. It is reported and left in typePart unchanged, and no
            // generics are extracted from it.
            if (typePart.StartsWith('('))
            {
                Source.Analysis.NotSupported(SupportedConversion.TupleParameter);
            }
            else
            {
                int genericStart;
                if (Language.IsVisualBasic)
                {
                    // Visual Basic writes type arguments as "(Of ...)" and C# writes them as
                    // "<...>", so the search and the closer matching below depend on the source
                    // language.
                    genericStart = TextSupport.IndexOfOutsideLiterals(typePart, "(Of ", 0, true);
                }
                else
                {
                    genericStart = TextSupport.IndexOfOutsideLiterals(typePart, '<', 0);
                }
                if (genericStart > -1)
                {
                    int genericEnd;
                    if (Language.IsVisualBasic)
                    {
                        genericEnd = Enclosers.MatchingCloser(typePart, genericStart);
                    }
                    else
                    {
                        genericEnd = Enclosers.MatchingCloseAngle(typePart, genericStart);
                    }
                    // Type arguments are split off only when they close the type or are not
                    // followed by '.'. For "Outer<T>.Inner" the arguments belong to the outer
                    // type, so they stay in the type text.
                    if (genericEnd > -1 && (genericEnd + 1 >= typePart.Length || TextSupport.NextNonSpaceChar(typePart, genericEnd + 1) != '.'))
                    {
                        // Worked example: for "List<int>[]", genericStart is 4 and genericEnd is
                        // 8, so generics is "<int>". The text on both sides is rejoined into
                        // "List[]", and the array step below splits it into typeName "List" and
                        // arraySuffix "[]".
                        generics = typePart.Substring(genericStart, 1 + genericEnd - genericStart);
                        if (genericEnd != typePart.Length - 1)
                        {
                            typePart = typePart.Substring(0, genericStart) + typePart.Substring(genericEnd + 1);
                        }
                        else
                        {
                            typePart = typePart.Substring(0, genericStart);
                        }
                    }
                }
            }

            // A void pointer has no element type to convert, so it becomes "Object" with
            // isVoidPointer set. isPointer is cleared so that no '*' is added afterwards.
            if (isPointer && typePart == Strings.Void)
            {
                isPointer = false;
                typeName = "Object";
                arraySuffix = "";
                isVoidPointer = true;
                modifier = "";
            }
            else
            {
                // ParameterTypes.TypeWithoutModifiers gives the type text. The modifier is
                // whatever part of typePart that text does not cover at the end, and the array
                // suffix starts at the first '['.
                string typeText = ParameterTypes.TypeWithoutModifiers(typePart);
                int bracketIndex = typeText.IndexOf('[');
                if (bracketIndex > -1)
                {
                    arraySuffix = typeText.Substring(bracketIndex);
                    typeName = typeText.Substring(0, bracketIndex).Trim();
                }
                else
                {
                    arraySuffix = "";
                    typeName = typeText;
                }
                modifier = typePart.Substring(0, typePart.Length - typeText.Length).Trim();
                // "in" is reported through the isIn flag rather than as a modifier. "ref readonly"
                // is reported as not supported and its modifier is dropped.
                if (modifier == "in")
                {
                    modifier = "";
                    isIn = true;
                }
                else if (modifier == "ref readonly")
                {
                    modifier = "";
                    Source.Analysis.NotSupported(SupportedConversion.RefReadOnlyParameter);
                }
            }

            // The pointer marker goes after the element type, so "int*" comes back as typeName
            // "int*". A pointer to an array type would have its suffix already removed into
            // arraySuffix at this point.
            if (isPointer)
            {
                typeName = typeName + "*";
            }
        }

        /// <summary>
        /// Reports a primary constructor when the first non-space character after keyword is '('.
        /// If keyword is "Point" in "class Point(int x)", the '(' follows directly and the feature
        /// is reported as not supported.
        /// </summary>
        public static void CheckPrimaryConstructor(string line, string keyword)
        {
            int keywordIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, keyword, 0, true);
            if (TextSupport.NextNonSpaceChar(line, keywordIndex + keyword.Length) == '(')
            {
                if (Language.IsVisualBasic)
                {
                    // In Visual Basic a '(' may start a type parameter list "(Of T)" rather than
                    // constructor parameters, so only a '(' that does not begin "(Of " is
                    // reported.
                    int parenthesisIndex = line.IndexOf('(', keywordIndex + keyword.Length);
                    if (!TextSupport.StartsWithAt(line, parenthesisIndex, "(Of ", true, true))
                    {
                        Source.Analysis.NotSupported(SupportedConversion.PrimaryConstructors);
                    }
                }
                else
                {
                    Source.Analysis.NotSupported(SupportedConversion.PrimaryConstructors);
                }
            }
        }

        /// <summary>
        /// Examines the argument of an object creation expression starting at the given 'new'
        /// </summary>
        public static void ParseObjectCreation(string line, int newIndex, out string argument, out bool isMethodGroup, out string methodOwner,
            out int openingParenthesis, out int closingParenthesis, out bool hasLambda)
        {
            // All out values start as "not found". Each early return below leaves the rest at
            // these defaults, so callers can check openingParenthesis and argument without
            // checking which path was taken.
            argument = "";
            isMethodGroup = false;
            methodOwner = "";
            openingParenthesis = -1;
            closingParenthesis = -1;
            hasLambda = false;

            int afterNew = newIndex + "new".Length;
            // newIndex must point at the "new" keyword. The type name is the next word, and
            // afterType is the index just after that name.
            string typeName = Identifier.WordAfter(line, afterNew);
            int afterType = Ordinal.IndexOf(line, typeName, afterNew) + typeName.Length;
            if (afterType == -1 || afterType == line.Length - 1)
            {
                return;
            }

            char nextChar = TextSupport.NextNonSpaceChar(line, afterType);
            // A generic type such as "new Func<int, bool>(IsEven)" has its type argument list
            // skipped using the matching '>', and the parenthesis is taken only if it comes right
            // after that '>'.
            if (nextChar == '<')
            {
                int openingAngle = line.IndexOf('<', afterType);
                int closingAngle = Enclosers.MatchingCloseAngle(line, openingAngle);
                if (closingAngle == -1 || closingAngle == line.Length - 1)
                {
                    return;
                }
                if (TextSupport.NextNonSpaceChar(line, closingAngle + 1) == '(')
                {
                    openingParenthesis = line.IndexOf('(', closingAngle + 1);
                }
            }
            else if (nextChar == '(')
            {
                openingParenthesis = line.IndexOf('(', afterType);
            }

            if (openingParenthesis > -1)
            {
                closingParenthesis = Enclosers.MatchingCloser(line, openingParenthesis);
                // An unmatched parenthesis means the argument list goes on past this line. If a
                // "=>" follows, the argument is a lambda, so only hasLambda is reported.
                if (closingParenthesis == -1 && TextSupport.IndexOfOutsideLiterals(line.Substring(openingParenthesis + 1), "=>", 0, true) > -1)
                {
                    hasLambda = true;
                    return;
                }
                string arguments = Enclosers.InnerText(line, openingParenthesis, closingParenthesis);
                // Empty parentheses "()" leave argument empty and isMethodGroup false.
                if (arguments.Length == 0)
                {
                    return;
                }
                if (arguments.Contains("=>"))
                {
                    hasLambda = true;
                    return;
                }
                // A single argument such as "OnClick" in "new EventHandler(OnClick)" is checked
                // against the code model. When it names a method, isMethodGroup is true, and
                // methodOwner is filled only for a static method, with its declaring type.
                argument = arguments;
                MemberInfo method;
                isMethodGroup = CodeModel.Instance.IsMethod(argument, out method);
                if (method != null && method.Modifiers.IsStatic)
                {
                    methodOwner = method.DeclaringType;
                }
            }
        }

        /// <summary>
        /// Looks up candidates by the name without its namespace, then requires the same generic
        /// arity and either the same full name or a name that TypeNames.AreEquivalent accepts. A
        /// simple name missing from the dictionary gives false without any comparison.
        /// </summary>
        public static bool IsKnownType(string name, int arity, IReadOnlyDictionary<string, List<KnownType>> knownTypes)
        {
            string simpleName = StringSupport.WithoutNamespace(name);
            if (knownTypes.ContainsKey(simpleName))
            {
                foreach (KnownType knownType in knownTypes[simpleName])
                {
                    if (knownType.Arity == arity)
                    {
                        if (knownType.FullName == name || TypeNames.AreEquivalent(name, knownType.FullName))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static bool IsUnsupportedIsPattern(string statement)
        {
            // Property patterns starting with '{' and list patterns starting with '[' are always
            // reported as unsupported and give true.
            if (statement.StartsWith('{'))
            {
                Source.Analysis.NotSupported(SupportedConversion.IsOperatorUnsupportedPattern);
                return true;
            }
            if (statement.StartsWith('['))
            {
                Source.Analysis.NotSupported(SupportedConversion.IsOperatorUnsupportedPattern);
                return true;
            }
            // A parenthesised pattern is unsupported when its inner text has more than one
            // comma-separated part (a positional or tuple pattern), or when it combines patterns
            // with and/or. Empty parentheses "()" fall through to false.
            if (statement.StartsWith('('))
            {
                int endingParenthesis = Enclosers.MatchingCloser(statement, 0);
                if (endingParenthesis > -1)
                {
                    string coreContent = Enclosers.InnerText(statement, 0, endingParenthesis);
                    if (coreContent.Length > 0)
                    {
                        if (TextSupport.SplitString(coreContent, ',', false).Count > 1)
                        {
                            Source.Analysis.NotSupported(SupportedConversion.IsOperatorUnsupportedPattern);
                            return true;
                        }
                        else if (Language.IsVisualBasic || Language.IsJava)
                        {
                            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(coreContent, "@and", 0, true) > -1 ||
                                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(coreContent, "@or", 0, true) > -1)
                            {
                                Source.Analysis.NotSupported(SupportedConversion.IsOperatorUnsupportedPattern);
                                return true;
                            }
                        }
                        else if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(coreContent, "and", 0, true) > -1 ||
                            TextSupport.FirstIndexOfBeforeStringOrCharLiteral(coreContent, "or", 0, true) > -1)
                        {
                            Source.Analysis.NotSupported(SupportedConversion.IsOperatorUnsupportedPattern);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Analyses a "case ...:" label from a switch statement. The "case" keyword is found with a
        /// plain ordinal search, so the label is expected to contain it. Both outs start false, so
        /// a pattern that is neither a tuple nor a declaration pattern reports neither.
        /// </summary>
        public static void GetPatternExpressionParts(string patternExpressionStatement, out bool patternExpressionStatIsGood, out bool unsupported)
        {
            patternExpressionStatIsGood = false;
            unsupported = false;
            int index = Ordinal.IndexOf(patternExpressionStatement, Strings.Case, 0);

            //Strip off the case keyword
            string contentBeforeWhen =
                patternExpressionStatement.Substring(index + Strings.Case.Length).TrimStart()
                .TrimEnd(':', ' ');

            string leftSide;
            if (contentBeforeWhen.StartsWith('('))
            {
                int endingParenthesis = Enclosers.MatchingCloser(contentBeforeWhen, 0);
                if (endingParenthesis > -1)
                {
                    string coreContent = Enclosers.InnerText(contentBeforeWhen, 0, endingParenthesis);
                    // A parenthesised label with more than one comma-separated part, such as "case
                    // (1, 2):", is a tuple pattern. It sets unsupported and stops before any
                    // further checks.
                    if (coreContent.Length > 0 && TextSupport.SplitString(coreContent, ',', false).Count > 1)
                    {
                        //Tuple pattern
                        unsupported = true;
                        return;
                    }
                }
            }

            // The when keyword is spelled "@when" in Visual Basic mode and "when" otherwise.
            if (Language.IsVisualBasic)
            {
                leftSide = "@when";
            }
            else
            {
                leftSide = "when";
            }
            int indexOfCaseElseSyntax = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(contentBeforeWhen, leftSide, 0, true);

            // The when clause is cut off only when something follows the keyword, so that a label
            // ending in a bare "when" is left as it is.
            if (indexOfCaseElseSyntax > -1 && contentBeforeWhen.Substring(indexOfCaseElseSyntax + leftSide.Length).TrimStart().TrimEnd(':', ' ').Length > 0)
            {
                //Strip off the when clause
                contentBeforeWhen = contentBeforeWhen.Substring(0, indexOfCaseElseSyntax).TrimEnd();
            }

            bool csharpDeclPattern;
            // The label counts as a declaration pattern only if it contains a space and
            // StringSupport.DeclarationPatternParts accepts it once a ';' is added. Then a name
            // must be found at its end, and text must remain after that many characters are
            // dropped from the front. For "case int n when n > 0:" the text checked is "int n",
            // the name is "n", and "nt n" remains, so the pattern is good.
            if (contentBeforeWhen.IndexOf(' ') > -1 && StringSupport.DeclarationPatternParts(contentBeforeWhen + ";", out csharpDeclPattern))
            {
                string secondPart = StringSupport.NameEquivalentBeforeGivenIndex(contentBeforeWhen, -1, SkipMethod.None);
                if (secondPart.Length > 0 && contentBeforeWhen.Substring(secondPart.Length).TrimStart().Length > 0)
                {
                    patternExpressionStatIsGood = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Determines whether a '+=' or '-=' statement adds or removes an event handler
        /// </summary>
        public static bool IsEventSubscription(string split, AssignmentChoice choice, bool isKnownEvent)
        {
            // split is the whole statement and choice selects the operator. isKnownEvent lets a
            // single argument, or a plain identifier, count as a handler without further evidence.
            string toBeFound;

            if (choice == AssignmentChoice.Addition)
            {
                toBeFound = "+=";
            }
            else
            {
                toBeFound = "-=";
            }

            // Without the operator outside literals, the statement cannot be an event
            // subscription.
            if (TextSupport.IndexOfOutsideLiterals(split, toBeFound, 0, true) == -1)
            {
                return false;
            }

            // Four spellings of a delegate creation after the operator are tried in turn: "+=
            // new", "+=new", "+= (new" and "+=(new" (or the same forms with "-="). toBeLookedFor
            // ends up at the operator of the first spelling found.
            int toBeLookedFor = TextSupport.IndexOfOutsideLiterals(split, toBeFound + " " + Keywords.New, 0, true);

            if (toBeLookedFor == -1)
            {
                toBeLookedFor = TextSupport.IndexOfOutsideLiterals(split, toBeFound + Keywords.New, 0, true);
            }

            if (toBeLookedFor == -1)
            {
                toBeLookedFor = TextSupport.IndexOfOutsideLiterals(split, toBeFound + " (" + Keywords.New, 0, true);
            }

            if (toBeLookedFor == -1)
            {
                toBeLookedFor = TextSupport.IndexOfOutsideLiterals(split, toBeFound + "(" + Keywords.New, 0, true);
            }

            if (toBeLookedFor > -1)
            {
                // The first '(' after "new" is the delegate constructor's own list, even for the
                // "+= (new X(h))" spellings, because the search starts at the keyword.
                int newIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(split, Keywords.New, toBeLookedFor, true);
                int indexOfFirstLeftParen = split.IndexOf('(', newIndex);

                if (indexOfFirstLeftParen > -1)
                {
                    int typeArity = 0;
                    int endingParenthesis = Enclosers.MatchingCloser(split, indexOfFirstLeftParen);
                    // An unmatched parenthesis means the statement continues on later lines. That
                    // is accepted as a subscription without looking at the argument.
                    if (endingParenthesis == -1)
                    {
                        return true;
                    }

                    string param = Enclosers.InnerText(split, indexOfFirstLeftParen, endingParenthesis);

                    if (param.Length > 0)
                    {
                        // When the target left of the operator is itself a known delegate type,
                        // "+=" combines delegates rather than subscribing to an event, so the
                        // result is false.
                        string eventName = split.Substring(0, toBeLookedFor).Trim();
                        string baseName, typeArguments, remainder;
                        if (TypeNames.TryParse(eventName, out baseName, out typeArguments, out remainder, false, false) &&
                            DelegateTypes.IsDelegate(baseName, Declarations.GenericArity(typeArguments)))
                        {
                            return false;
                        }

                        // For a known event, any single argument is enough to count as a handler.
                        if (isKnownEvent && TextSupport.SplitString(param, ',', false).Count == 1)
                        {
                            return true;
                        }

                        // The type after "new" decides next. A delegate known for its arity, or
                        // any type whose name ends in "EventHandler", makes the statement a
                        // subscription. An unmatched '<' after that type name gives false.
                        int afterNew = newIndex + Strings.New.Length;
                        string delegateName = Identifier.WordAfter(split, afterNew);
                        int afterDelegateName = Ordinal.IndexOf(split, delegateName, afterNew) + delegateName.Length;
                        if (TextSupport.NextNonSpaceChar(split, afterDelegateName) == '<')
                        {
                            int openingAngle = split.IndexOf('<', afterDelegateName);
                            int closingAngle = Enclosers.MatchingCloseAngle(split, openingAngle);
                            if (closingAngle > -1)
                            {
                                typeArity = Declarations.GenericArity(split.Substring(openingAngle, 1 + closingAngle - openingAngle));
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (DelegateTypes.IsDelegate(delegateName, typeArity) || Ordinal.EndsWith(delegateName, "EventHandler"))
                        {
                            return true;
                        }

                        // When the delegate type is not recognised, the argument can still show
                        // that this is a subscription, either by being a method in the code model
                        // or by naming rules.
                        if (CodeModel.Instance.IsMethod(param))
                        {
                            return true;
                        }

                        // Naming rules: the argument ends with the event's member name ("OnClick"
                        // for "Click"). Or the member ends in "ed" and the argument ends with it
                        // minus "ed" or minus "d". For "Closed" the candidates are "Clos" and
                        // "Close", so "OnClose" matches.
                        string memberName = Identifier.WordBefore(eventName, -1);
                        if (Ordinal.EndsWith(param, memberName))
                        {
                            return true;
                        }

                        if (Ordinal.EndsWith(memberName, "ed") && memberName.Length > 2 &&
                            (Ordinal.EndsWith(param, memberName.Substring(0, memberName.Length - 2)) || Ordinal.EndsWith(param, memberName.Substring(0, memberName.Length - 1))))
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // With no "new" after the operator, the right side must be a method group. The
                // operator must not be the last text on the line and must not sit inside round
                // parentheses.
                int symbolIndex = TextSupport.IndexOfOutsideLiterals(split, toBeFound, 0, true);
                if (symbolIndex > -1 && symbolIndex + toBeFound.Length < split.Length && !Enclosers.IsEnclosed(split, symbolIndex, EncloserKind.Round))
                {
                    // The operator's own '=' is at symbolIndex + 1. An earlier '=' means the line
                    // starts with another assignment or a comparison, as in "x = a += b", so the
                    // result is false.
                    if (split.IndexOf('=') < symbolIndex + 1)
                    {
                        return false;
                    }

                    string param = split.Substring(symbolIndex + toBeFound.Length).Trim();

                    if (isKnownEvent && Identifier.IsIdentifier(param))
                    {
                        return true;
                    }
                    // The right side must be a single word once trailing ';', spaces and ')' are
                    // trimmed. For "button.Click += OnClick;", "OnClick" must be a method in the
                    // code model that IsReadOnlyMember does not report as readonly.
                    string endParam = Identifier.WordAfter(param, 0);
                    if (endParam.Length > 0 && endParam == param.TrimEnd(';', ' ', ')') && CodeModel.Instance.IsMethod(endParam) && !IsReadOnlyMember(endParam))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsDeconstruction(string split)
        {
            // A statement starting with '(' is a deconstruction when its matching ')' is followed
            // by '=' that does not begin "=>". An empty list "() =" is not treated as one.
            if (TextSupport.StartsWithAt(split, 0, '(', true))
            {
                int left = split.IndexOf('(');
                int right = Enclosers.MatchingCloser(split, left);
                if (right > -1 && right + 1 < split.Length && TextSupport.NextNonSpaceChar(split, right + 1) == '=' &&
                    !TextSupport.StartsWithAt(split, right + 1, "=>", true, true))
                {
                    string coreContent = Enclosers.InnerText(split, left, right);
                    if (coreContent.Length > 0)
                    {
                        // If the first element contains a space, as in "(int a, int b) = t", it
                        // declares variables. Without a space, as in "(a, b) = t", it assigns to
                        // existing ones. Both forms are reported and give true.
                        if (TextSupport.SplitString(coreContent, ',', false)[0].Trim().Contains(' '))
                        {
                            Source.Analysis.NotSupported(SupportedConversion.DeconstructionDeclarations);
                        }
                        else
                        {
                            Source.Analysis.NotSupported(SupportedConversion.DeconstructionAssignments);
                        }
                        return true;
                    }
                }
            }
            else if (TextSupport.StartsWithAt(split, 0, "var", true, true) && TextSupport.NextNonSpaceChar(split.TrimStart(), "var".Length) == '(')
            {
                int left = split.IndexOf('(');
                int right = Enclosers.MatchingCloser(split, left);
                if (right > -1 && right + 1 < split.Length && TextSupport.NextNonSpaceChar(split, right + 1) == '=' &&
                    !TextSupport.StartsWithAt(split, right + 1, "=>", true, true))
                {
                    Source.Analysis.NotSupported(SupportedConversion.DeconstructionDeclarations);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determine whether the statement is a brace or a keyword standing alone
        /// </summary>
        public static void GetStatementParts(string statement, bool atTypeLevel, out bool isKeywordStatement,
            out bool isTry, out bool isCatch, out bool isFinally, out bool isElse, out bool isDo,
            out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool openingBrace,
            out bool closingBrace, out bool isBreak, out bool isContinue)
        {
            // Trailing semicolons and spaces are removed before comparing, so "break;" matches
            // Strings.Break and "};" is a lone closing brace. isKeywordStatement starts true and
            // is cleared on each path that finds no match.
            string newstatement = statement.TrimEnd(';', ' ').Trim();
            isKeywordStatement = true;
            isTry = false;
            isCatch = false;
            isFinally = false;
            isElse = false;
            isDo = false;
            isChecked = false;
            isUnchecked = false;
            isUnsafe = false;
            openingBrace = false;
            closingBrace = false;
            isBreak = false;
            isContinue = false;

            if (newstatement == "{")
            {
                openingBrace = true;
                return;
            }
            // A '}' followed by more text inside a method body is still a closing brace, unless
            // "while" follows it, as in "} while (x);". That do-while tail falls through to the
            // keyword tests and ends up as not a keyword statement.
            if (newstatement.StartsWith('}'))
            {
                if (newstatement.Length == 1)
                {
                    closingBrace = true;
                    return;
                }

                if (!atTypeLevel)
                {
                    int indexOfRightCurlyBrace = newstatement.IndexOf('}');
                    if (!TextSupport.StartsWithAt(newstatement.Substring(indexOfRightCurlyBrace + 1).TrimStart(), 0, "while", false, true))
                    {
                        closingBrace = true;
                        return;
                    }
                }
            }
            // At type level only braces are recognised. Every other line, including a '}' with
            // text after it, is reported as not a keyword statement.
            if (atTypeLevel)
            {
                isKeywordStatement = false;
                return;
            }
            if (newstatement == Strings.Else)
            {
                isElse = true;
                return;
            }
            // Bare return and throw are keyword statements with no flag of their own, so callers
            // see only isKeywordStatement for them.
            if (newstatement == Strings.Return)
            {
                return;
            }
            if (newstatement == Strings.Try)
            {
                isTry = true;
                return;
            }
            if (newstatement == Strings.Catch)
            {
                isCatch = true;
                return;
            }
            if (newstatement == Strings.Finally)
            {
                isFinally = true;
                return;
            }
            if (newstatement == Strings.Do)
            {
                isDo = true;
                return;
            }
            if (newstatement == Strings.Break)
            {
                isBreak = true;
                return;
            }
            if (newstatement == Strings.Continue)
            {
                isContinue = true;
                return;
            }
            if (newstatement == Strings.Throw)
            {
                return;
            }
            if (newstatement == "checked")
            {
                isChecked = true;
                return;
            }
            if (newstatement == "unchecked")
            {
                isUnchecked = true;
                return;
            }
            if (newstatement == "unsafe")
            {
                isUnsafe = true;
                return;
            }
            isKeywordStatement = false;
        }

        /// <summary>
        /// Attributes are removed before classification, so "[Obsolete] public void Run()" is
        /// classified like "public void Run()". hasTupleType is set only on the field paths that
        /// see a tuple type.
        /// </summary>
        public static LineType GetLineType(string line, bool atTypeLevel, string className, bool ignored, out bool hasTupleType)
        {
            hasTupleType = false;
            Declarations.RemoveAttributes(ref line);
            // The record test runs before the atTypeLevel split, so a record header is recognised
            // in both contexts.
            if (IsRecordHeader(line, atTypeLevel))
            {
                return LineType.RecordHeader;
            }

            if (atTypeLevel)
            {
                // "extension" followed by '(' or '<' opens an extension block. The word on its
                // own, or followed by anything else, is classified by the tests below.
                if (Ordinal.StartsWith(line.TrimStart(), "extension"))
                {
                    int extensionIndex = Ordinal.IndexOf(line, "extension");
                    char charAfterExtension = TextSupport.NextNonSpaceChar(line, extensionIndex + "extension".Length);
                    if (charAfterExtension == '(' || charAfterExtension == '<')
                    {
                        return LineType.ExtensionBlock;
                    }
                }
                // Order matters here because each test only looks for its keyword anywhere on the
                // line. A class header mentioning "interface" inside its body text would still be
                // a class, and an event line is classified before the enum test is tried.
                if (IsClassHeader(line))
                {
                    return LineType.ClassHeader;
                }
                if (IsStructHeader(line))
                {
                    return LineType.StructureHeader;
                }
                if (IsInterfaceHeader(line))
                {
                    return LineType.InterfaceHeader;
                }
                if (IsEventLine(line))
                {
                    return LineType.CustomEventHeader;
                }
                if (IsEnumHeader(line))
                {
                    return LineType.EnumHeader;
                }
                if (TextSupport.StartsWithAt(line, 0, Strings.Namespace + " ", true, true))
                {
                    return LineType.NamespaceStatement;
                }
                // When a method header is found, its kind is chosen in the order constructor,
                // operator, property, and otherwise a standard method.
                bool isConstructor, isOperator, isProperty;
                if (IsMethodHeader(line, className, out isConstructor, out isOperator, out isProperty))
                {
                    if (isConstructor)
                    {
                        return LineType.ConstructorMethodHeader;
                    }
                    if (isOperator)
                    {
                        return LineType.OperatorMethodHeader;
                    }
                    if (isProperty)
                    {
                        return LineType.PropertyMethodHeader;
                    }
                    return LineType.StandardMethodHeader;
                }
            }
            else
            {
                // With atTypeLevel false, declarations are tested first, in this order: event,
                // partial constructor, partial member, auto-property, abstract member, extern
                // declaration, delegate.
                if (IsEventLine(line))
                {
                    return LineType.EventDeclaration;
                }
                if (IsPartialConstructor(line, false))
                {
                    return LineType.PartialConstructorDefinition;
                }
                if (IsPartialMember(line, false))
                {
                    return LineType.StandardMethodHeader;
                }
                if (IsAutoProperty(line))
                {
                    return LineType.PropertyMethodHeader;
                }
                if (IsAbstractMember(line))
                {
                    return LineType.StandardMethodHeader;
                }
                if (IsExternDeclaration(line))
                {
                    return LineType.APIDeclaration;
                }
                if (IsDelegateLine(line))
                {
                    return LineType.DelegateDeclaration;
                }

                // "using Alias = Type;" has one word before '=' and is a directive. "using var x =
                // ..." or "using (var x = ...)" has more words and is method logic. "using
                // System;" has no '=' and is a directive.
                if (TextSupport.StartsWithAt(line, 0, "using ", true, true))
                {
                    int indexOfEqu = line.IndexOf('=');
                    if (indexOfEqu > -1)
                    {
                        if (TextSupport.CountParts(line.Substring(0, indexOfEqu).Trim(), ' ') == 1)
                        {
                            return LineType.UsingDirective;
                        }
                        return LineType.MethodLogic;
                    }
                    return LineType.UsingDirective;
                }

                // From here the line is either a field declaration or a statement. szToBeTrimmed
                // is the name just before '=' (or the last name when there is no '='), and
                // firstSpaceIndex is where that name starts.
                line = line.Trim().TrimEnd(';', ' ');
                int indexOfEquals = TextSupport.IndexOfOutsideLiterals(line, '=', 0);
                int firstSpaceIndex = -1;
                string szToBeTrimmed;
                if (indexOfEquals > -1)
                {
                    szToBeTrimmed = Identifier.QualifiedWordBefore(line, indexOfEquals - 1);
                    // When the whole left side is just one qualified name, as in "x = 5" or
                    // "this.x = 5", the line assigns rather than declares.
                    if (szToBeTrimmed == line.Substring(0, indexOfEquals).Trim())
                    {
                        return LineType.MethodLogic;
                    }
                    if (szToBeTrimmed.Length > 0)
                    {
                        firstSpaceIndex = Ordinal.LastIndexOf(line, szToBeTrimmed, indexOfEquals - 1);
                    }
                }
                else
                {
                    szToBeTrimmed = Identifier.QualifiedWordBefore(line, -1);
                    if (szToBeTrimmed.Length > 0)
                    {
                        firstSpaceIndex = Ordinal.LastIndexOf(line, szToBeTrimmed);
                    }
                }

                int indexOfFirstParen = TextSupport.IndexOfOutsideLiterals(line, '(', 0);
                // With no '(' outside literals, a single word such as "DoWork" is a statement.
                // Anything with more words, such as "int count", is a field.
                if (indexOfFirstParen == -1)
                {
                    if (Identifier.QualifiedWordBefore(line, -1) == line)
                    {
                        return LineType.MethodLogic;
                    }
                    return LineType.FieldDeclaration;
                }

                // Text ending in ')' before the declared name means a tuple type. For "(int a, int
                // b) pair = (1, 2)", the character before "pair" is ')', so the line is a field
                // with hasTupleType set.
                if (firstSpaceIndex > 0)
                {
                    char charBeforePreviousWord = TextSupport.PreviousNonSpaceChar(line, firstSpaceIndex - 1);

                    if (charBeforePreviousWord == ')')
                    {
                        hasTupleType = true;
                        return LineType.FieldDeclaration;
                    }
                    // For a tuple array such as "(int, int)[] pairs", the brackets are skipped and
                    // the character before the '[' is tested instead.
                    if (charBeforePreviousWord == ']')
                    {
                        int indexOfPreviousBracket = line.LastIndexOf(']', firstSpaceIndex - 1);
                        int matchingBracket = Enclosers.MatchingOpenBracket(line, indexOfPreviousBracket);
                        if (matchingBracket > 0)
                        {
                            charBeforePreviousWord = TextSupport.PreviousNonSpaceChar(line, matchingBracket - 1);
                            if (charBeforePreviousWord == ')')
                            {
                                hasTupleType = true;
                                return LineType.FieldDeclaration;
                            }
                        }
                    }
                }
                // An '=' before the first '(' makes the parenthesis part of an initializer, as in
                // "int x = Compute()", so the line is a field. Otherwise, as in
                // "Console.WriteLine(x)", it is method logic.
                if (indexOfEquals > -1 && indexOfEquals < indexOfFirstParen)
                {
                    return LineType.FieldDeclaration;
                }
            }
            return LineType.MethodLogic;
        }

        /// <summary>
        /// These are the four LineType values that GetLineType returns when IsMethodHeader
        /// succeeds.
        /// </summary>
        public static bool IsMethodHeaderType(LineType lineType)
        {
            return lineType == LineType.ConstructorMethodHeader || lineType == LineType.OperatorMethodHeader ||
                lineType == LineType.PropertyMethodHeader || lineType == LineType.StandardMethodHeader;
        }

        /// <summary>
        /// Only the first "class" outside literals is examined. It is not a header when the
        /// previous non-space character is ':', as in "where T : class". "class C&lt;T&gt; where T
        /// : class" is still a header because its first "class" is at index 0.
        /// </summary>
        public static bool IsClassHeader(string line)
        {
            int classIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Class, 0, true);
            if (classIndex > -1)
            {
                //'where T : class' is a constraint
                if (classIndex == 0 || TextSupport.PreviousNonSpaceChar(line, classIndex - 1) != ':')
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsStructHeader(string line)
        {
            int structIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Struct, 0, true);
            if (structIndex > -1)
            {
                // Works the same way as the class test: a "struct" preceded by ':' is a
                // constraint, not a declaration.
                if (structIndex == 0 || TextSupport.PreviousNonSpaceChar(line, structIndex - 1) != ':')
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsRecordHeader(string line, bool atTypeLevel)
        {
            int recordIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "record", 0, true);
            // "record" must be present but not directly after another type keyword, where it would
            // be the name of a class, struct, enum or interface.
            if (recordIndex > -1 &&
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "class record", 0, true) == -1 &&
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "struct record", 0, true) == -1 &&
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "enum record", 0, true) == -1 &&
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "interface record", 0, true) == -1)
            {
                // At type level any word after "record" makes a header. Elsewhere only the
                // single-line positional form counts: a line ending "...)" in Visual Basic, or
                // ");" otherwise, as in "public record Point(int X, int Y);".
                if (atTypeLevel)
                {
                    int afterRecord = recordIndex + "record".Length;
                    return Identifier.WordAfter(line, afterRecord).Length > 0;
                }
                if (Language.IsVisualBasic)
                {
                    if (line.TrimEnd(';').EndsWith(')'))
                    {
                        return true;
                    }
                }
                else if (Ordinal.EndsWith(line, ");"))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInterfaceHeader(string line)
        {
            // Presence of the keyword anywhere outside literals is the whole test. The enum, event
            // and delegate tests below work the same way.
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Interface, 0, true) > -1;
        }

        public static bool IsEnumHeader(string line)
        {
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Enum, 0, true) > -1;
        }

        public static bool IsEventLine(string line)
        {
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "event", 0, true) > -1;
        }

        public static bool IsDelegateLine(string line)
        {
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "delegate", 0, true) > -1;
        }

        /// <summary>
        /// An abstract member such as "public abstract void Run();" has "abstract" but no "class"
        /// keyword, or only a "class" constraint after ':'. "public abstract class Shape" is
        /// therefore not treated as a member.
        /// </summary>
        public static bool IsAbstractMember(string line)
        {
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Abstract, 0, true) > -1)
            {
                int classIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Class, 0, true);
                if (classIndex == -1 || TextSupport.PreviousNonSpaceChar(line, classIndex - 1) == ':')
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsPartialConstructor(string line, bool atTypeLevel)
        {
            // The type name comes from TypeContext.Instance and must be followed directly by '(',
            // so for type Widget the text searched for is "partial Widget(".
            return !atTypeLevel && TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "partial " + TypeContext.Instance.CurrentTypeName() + "(", 0, true) > -1;
        }

        public static bool IsPartialEvent(string line, bool atTypeLevel)
        {
            if (atTypeLevel)
            {
                return false;
            }
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "partial event ", 0, true) > -1;
        }

        public static bool IsPartialMember(string line, bool atTypeLevel)
        {
            if (atTypeLevel)
            {
                return false;
            }
            // "partial" at the very end of the line, or followed by ';' or '=', is used as an
            // identifier, not a modifier. A line that also contains "class" is a partial type, not
            // a partial member.
            int partialIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "partial", 0, true);
            if (partialIndex > -1)
            {
                int afterPartial = partialIndex + "partial".Length;
                if (afterPartial == line.Length)
                {
                    return false;
                }
                char charAfterPartial = TextSupport.NextNonSpaceChar(line, afterPartial);
                if (charAfterPartial == ';')
                {
                    return false;
                }
                if (charAfterPartial == '=')
                {
                    return false;
                }
                if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Class, 0, true) == -1)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsExternDeclaration(string line)
        {
            // extern needs a '(' after it outside literals, so "static extern int GetTickCount();"
            // counts and "extern alias Foo;" does not.
            int externIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Extern, 0, true);
            if (externIndex > -1 && TextSupport.IndexOfOutsideLiterals(line, '(', externIndex) > externIndex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for any line with a parameter list that none of the rules below excludes. A
        /// line without a parameter list counts as a property header when it has more than one
        /// word. Each out flag is set on at most one path.
        /// </summary>
        public static bool IsMethodHeader(string line, string className, out bool isConstructor, out bool isOperator, out bool isProperty)
        {
            isConstructor = false;
            isOperator = false;
            isProperty = false;
            int openingParenthesis = TextSupport.IndexOfOutsideLiterals(line, '(', 0);
            if (openingParenthesis > -1)
            {
                // A "partial " before the parameter list is cut out, and the paren index is moved
                // back by its length, so "partial void OnLoad()" is judged like "void OnLoad()".
                int partialIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "partial ", 0, true);
                if (partialIndex > -1 && partialIndex < openingParenthesis)
                {
                    line = line.Remove(partialIndex, "partial ".Length);
                    openingParenthesis -= "partial ".Length;
                }
                int closingParenthesis = Enclosers.MatchingCloser(line, openingParenthesis);
                // An unmatched parenthesis gives false, so a header whose parameters run on past
                // this line is not recognised here.
                if (closingParenthesis == -1)
                {
                    return false;
                }
                string beforeParenthesis = line.Substring(0, openingParenthesis).Trim();
                if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(beforeParenthesis, Strings.Operator, 0, true) > -1)
                {
                    isOperator = true;
                    return true;
                }
                //finalizer
                if (beforeParenthesis.StartsWith('~'))
                {
                    if (className.Length > 0)
                    {
                        if (beforeParenthesis == "~" + className || beforeParenthesis == "~ " + className)
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                }
                // A single word before '(' is a constructor if it equals the class name. A block
                // keyword such as if or while, or a call ending in ';', is not a header.
                if (beforeParenthesis.IndexOf(' ') == -1)
                {
                    if (className.Length > 0 && beforeParenthesis == className)
                    {
                        isConstructor = true;
                        return true;
                    }
                    if (IsBlockStatementHeader(line))
                    {
                        return false;
                    }
                    if (line.EndsWith(';'))
                    {
                        return false;
                    }
                    // Text after ')' that is not ':' makes the line a method header. With nothing
                    // after ')' or with a ": base(...)" initializer, as in "Widget(int x) :
                    // base(x)", the line is a constructor only when
                    // ConversionContext.AssumeConstructors is set.
                    if (line.Length > closingParenthesis + 1 && TextSupport.NextNonSpaceChar(line, closingParenthesis + 1) != ':')
                    {
                        return true;
                    }
                    if (ConversionContext.AssumeConstructors)
                    {
                        isConstructor = true;
                        return true;
                    }
                    return false;
                }
                // Lines starting with "else if" or "await foreach", or with an '=' before the
                // parenthesis (as in "var x = Foo()") that is not part of an operator, are
                // statements, not headers.
                if (beforeParenthesis == Strings.ElseIf)
                {
                    return false;
                }
                if (beforeParenthesis == "await foreach")
                {
                    return false;
                }
                if (beforeParenthesis.IndexOf('=') > -1 && Ordinal.IndexOf(beforeParenthesis, Strings.Operator) == -1)
                {
                    return false;
                }
                string methodName = GetMethodName(line);
                // "static Name(" can only be a static constructor, so it is accepted without
                // comparing Name to className. The class name matters only when it is unknown, and
                // then AssumeConstructors decides.
                if (TextSupport.StartsWithAt(line, 0, Strings.Static + " " + methodName + "(", true, true))
                {
                    if (className.Length == 0)
                    {
                        if (ConversionContext.AssumeConstructors)
                        {
                            isConstructor = true;
                            return true;
                        }
                        return false;
                    }
                    isConstructor = true;
                    return true;
                }
                string accessModifier = GetAccessModifier(line);
                // An access modifier directly followed by "Name(" has no return type. It is a
                // constructor only when Name is the class name; any other name gives false.
                if (accessModifier.Length > 0 && TextSupport.StartsWithAt(line, 0, accessModifier + " " + methodName + "(", true, true))
                {
                    if (className.Length == 0)
                    {
                        if (ConversionContext.AssumeConstructors)
                        {
                            isConstructor = true;
                            return true;
                        }
                        return false;
                    }
                    if (methodName == className)
                    {
                        isConstructor = true;
                        return true;
                    }
                    return false;
                }
                // Anything else with a parameter list, such as "public int Add(int a, int b)", is
                // a standard method header.
                return true;
            }
            // With no parameter list, a single word is not a header, while something like "public
            // int Count" is treated as a property.
            if (line.Trim().IndexOf(' ') == -1)
            {
                return false;
            }
            isProperty = true;
            return true;
        }

        /// <summary>
        /// Looks for a second parenthesised list after the first. For "Foo(a)(b)" the next '('
        /// comes after the first list with no "where" in between, so the result is true. For
        /// "Foo(a) where T : new()" the "where" comes before the "new()" parentheses, so the result
        /// is false.
        /// </summary>
        public static bool HasSecondParameterList(string line)
        {
            int openingParenthesis = line.IndexOf('(');
            if (openingParenthesis > -1)
            {
                // A Visual Basic type parameter list "(Of T)" is not a parameter list, and a ':'
                // after the first list starts an initializer or base list, so both give false.
                if (Language.IsVisualBasic && TextSupport.StartsWithAt(line, openingParenthesis, "(Of ", false, true))
                {
                    return false;
                }
                int closingParenthesis = Enclosers.MatchingCloser(line, openingParenthesis);
                if (closingParenthesis > -1 && closingParenthesis + 1 < line.Length)
                {
                    if (TextSupport.NextNonSpaceChar(line, closingParenthesis + 1) == ':')
                    {
                        return false;
                    }
                    int nextParenthesis = line.IndexOf('(', closingParenthesis + 1);
                    if (nextParenthesis > -1)
                    {
                        int whereIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "where", closingParenthesis + 1, true);
                        if (whereIndex == -1 || whereIndex > nextParenthesis)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // With no further '(', the result is true only when the text before the
                        // first '(' is a type or modifier keyword.
                        string beforeParenthesis = line.Substring(0, openingParenthesis).Trim();
                        if (Keywords.IsTypeKeyword(beforeParenthesis) || Keywords.IsModifierKeyword(beforeParenthesis))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static bool HasRefModifier(string line)
        {
            // Only text before the first '(' is searched, so a ref parameter does not count. A ref
            // return such as "public ref int Find(int i)" does. Without a parameter list the whole
            // line is searched.
            int openingParenthesis = line.IndexOf('(');
            if (openingParenthesis > -1)
            {
                if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line.Substring(0, openingParenthesis), Strings.Ref, 0, true) > -1)
                {
                    return true;
                }
            }
            else if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Ref, 0, true) > -1)
            {
                return true;
            }
            return false;
        }

        public static void CheckThrowExpression(string line)
        {
            // A throw preceded by non-blank text is a throw expression, as in "x = y ?? throw new
            // E();", and is reported. A statement that starts with "throw" is not.
            int throwIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Throw, 0, true);
            if (throwIndex > -1 && !string.IsNullOrWhiteSpace(line.Substring(0, throwIndex)))
            {
                Source.Analysis.NotSupported(SupportedConversion.ThrowExpression);
            }
        }

        public static bool ContainsIndexerAccess(string statement)
        {
            // Looks for indexer access through "this[", and also "Me[" in Visual Basic mode.
            bool retVal = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(statement, "this[", 0, true) > -1;
            if (!retVal && Language.IsVisualBasic)
            {
                retVal = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(statement, "Me[", 0, true) > -1;
            }

            return retVal;
        }

        /// <summary>
        /// A void method has no return type. For the other cases the access modifier text is
        /// removed and the text before the method name is checked, so "public int Count()" gives
        /// "int" and returns true.
        /// </summary>
        public static bool HasReturnType(string line)
        {
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Void, 0, true) > -1)
            {
                return false;
            }
            Declarations.RemoveAttributes(ref line);
            string methodName = GetMethodName(line);
            if (methodName.Length == 0)
            {
                return false;
            }
            string accessModifier = GetAccessModifier(line);
            if (accessModifier.Length > 0)
            {
                line = line.Replace(accessModifier, "");
            }
            int parameterListIndex = IndexOfParameterList(line);
            if (parameterListIndex == -1)
            {
                return false;
            }
            int methodNameIndex = Ordinal.LastIndexOf(line, methodName, parameterListIndex);
            // A name at index 0 has nothing before it, which is the case for a constructor header
            // without a modifier.
            if (methodNameIndex == 0)
            {
                return false;
            }
            string beforeName = line.Substring(0, methodNameIndex).Trim();
            // A lone "~" before the name marks a finalizer, which has no return type.
            if (beforeName.Length > 0 && beforeName != "~")
            {
                return true;
            }
            return false;
        }

        public static bool IsAutoProperty(string line)
        {
            // Whitespace is removed so that spacing does not matter. The line is an auto-property
            // when it ends with an accessor followed by ";}", or contains ";}=" after an accessor.
            // For "public int X { get; set; } = 5;" the compact form contains "set;}=", so the
            // result is true.
            if (line.IndexOf(';') > -1)
            {
                string compact = Ordinal.RemoveWhitespace(line);
                if (Ordinal.EndsWith(compact, Strings.Get + ";}") || Ordinal.EndsWith(compact, Strings.Set + ";}"))
                {
                    return true;
                }
                if (Ordinal.IndexOf(compact, Strings.Get + ";}=") > -1 || Ordinal.IndexOf(compact, Strings.Set + ";}=") > -1)
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetAccessModifier(string line)
        {
            // Order matters: the two-word modifiers are tested before "protected", "internal" and
            // "private" alone. "private protected int x" therefore returns "private protected"
            // rather than "protected". "public" is tested first and "" means no modifier was
            // found.
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Public, 0, true) > -1)
            {
                return Strings.Public;
            }
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Protected + " " + Strings.Internal, 0, true) > -1)
            {
                return Strings.Protected + " " + Strings.Internal;
            }
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Private + " " + Strings.Protected, 0, true) > -1)
            {
                return Strings.Private + " " + Strings.Protected;
            }
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Protected, 0, true) > -1)
            {
                return Strings.Protected;
            }
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Internal, 0, true) > -1)
            {
                return Strings.Internal;
            }
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Private, 0, true) > -1)
            {
                return Strings.Private;
            }
            return "";
        }

        public static bool HasAccessModifier(string line)
        {
            // True when any single access keyword appears, which covers the two-word forms as
            // well.
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Public, 0, true) > -1 ||
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Protected, 0, true) > -1 ||
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Internal, 0, true) > -1 ||
                TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Private, 0, true) > -1;
        }

        public static bool IsPrivate(string line)
        {
            // No access modifier counts as private, and only exactly "private" does otherwise.
            // "private protected" is not treated as private.
            string accessModifier = GetAccessModifier(line);
            if (accessModifier.Length == 0)
            {
                return true;
            }
            if (accessModifier == Strings.Private)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the colon that starts the base type list, skipping constraint colons
        /// </summary>
        public static int IndexOfBaseListColon(string line)
        {
            // Walks the colons outside literals from the start and stops at the first one whose
            // preceding word has no '.' and is not a type parameter after "where". Constraint
            // colons such as "where T : class" are skipped this way. Returns -1 when every colon
            // is skipped or there is none.
            int colonIndex = -1;
            while ((colonIndex = TextSupport.IndexOfOutsideLiterals(line, ':', colonIndex + 1)) > -1)
            {
                string wordBefore = Identifier.QualifiedWordBefore(line, colonIndex - 1);
                if (wordBefore.IndexOf('.') == -1 && Identifier.WordBefore(line, colonIndex - wordBefore.Length - 2) != "where")
                {
                    break;
                }
            }
            return colonIndex;
        }

        public static string GetDeclaredName(string line)
        {
            // The declared name is the word before the first '=' outside literals, or the last
            // word once ';' is trimmed. "int count = 5;" gives "count" and "event EventHandler
            // Changed;" gives "Changed".
            int indexOfEquals = TextSupport.IndexOfOutsideLiterals(line, '=', 0);
            if (indexOfEquals > -1)
            {
                return Identifier.WordBefore(line, indexOfEquals - 1);
            }
            line = line.TrimEnd(';');
            return Identifier.WordBefore(line, -1);
        }

        public static string GetClassName(string line)
        {
            // The name is read right after the keyword and one space, using the first "class "
            // outside literals. GetStructName and GetInterfaceName below work the same way and
            // return "" when the keyword is missing.
            int classIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Class + " ", 0, true);
            if (classIndex > -1)
            {
                int nameIndex = classIndex + Strings.Class.Length + 1;
                return Identifier.NameAfter(line, nameIndex);
            }
            return "";
        }

        public static string GetStructName(string line)
        {
            int structIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Struct + " ", 0, true);
            if (structIndex > -1)
            {
                int nameIndex = structIndex + Strings.Struct.Length + 1;
                return Identifier.NameAfter(line, nameIndex);
            }
            return "";
        }

        public static string GetInterfaceName(string line)
        {
            int interfaceIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Interface + " ", 0, true);
            if (interfaceIndex > -1)
            {
                int nameIndex = interfaceIndex + Strings.Interface.Length + 1;
                return Identifier.NameAfter(line, nameIndex);
            }
            return "";
        }

        public static string GetInterfaceName(string line, out bool isGeneric)
        {
            int interfaceIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Interface + " ", 0, true);
            if (interfaceIndex > -1)
            {
                int nameIndex = interfaceIndex + Strings.Interface.Length + 1;
                string name = Identifier.NameAfter(line, nameIndex);
                // isGeneric is true when the next non-space character after the name is '<', as in
                // "interface IRepo<T>".
                isGeneric = TextSupport.NextNonSpaceChar(line, nameIndex + name.Length) == '<';
                return name;
            }
            isGeneric = false;
            return "";
        }

        public static string GetNameBeforeBaseList(string line)
        {
            // Uses the first colon outside literals without skipping constraint colons, and falls
            // back to the last word when there is no colon.
            int colonIndex = TextSupport.IndexOfOutsideLiterals(line, ':', 0);
            if (colonIndex > -1)
            {
                return Identifier.WordBefore(line, colonIndex - 1);
            }
            return Identifier.WordBefore(line, -1);
        }

        /// <summary>
        /// Works from the last ')' back to its opener. For "Foo.Bar&lt;T&gt;(x)" the type arguments
        /// before the list are skipped and "Foo.Bar" is returned; without a ')' the result is "".
        /// </summary>
        public static string GetNameBeforeLastParameterList(string line)
        {
            int closingParenthesis = line.LastIndexOf(')');
            if (closingParenthesis == -1)
            {
                return "";
            }
            int openingParenthesis = Enclosers.MatchingOpener(line, closingParenthesis);
            if (TextSupport.PreviousNonSpaceChar(line, openingParenthesis - 1) == '>')
            {
                int closingAngle = line.LastIndexOf('>', openingParenthesis - 1);
                int openingAngle = Enclosers.MatchingOpener(line, closingAngle);
                return Identifier.QualifiedWordBefore(line, openingAngle - 1);
            }
            return Identifier.QualifiedWordBefore(line, openingParenthesis - 1);
        }

        /// <summary>
        /// Uses the same steps as GetNameBeforeLastParameterList but returns the skipped type
        /// arguments, "&lt;T&gt;" for "Foo.Bar&lt;T&gt;(x)", or "" when the list is not preceded by
        /// '&gt;'.
        /// </summary>
        public static string GetTypeArgumentsBeforeLastParameterList(string line)
        {
            int closingParenthesis = line.LastIndexOf(')');
            if (closingParenthesis == -1)
            {
                return "";
            }
            int openingParenthesis = Enclosers.MatchingOpener(line, closingParenthesis);
            if (TextSupport.PreviousNonSpaceChar(line, openingParenthesis - 1) == '>')
            {
                int closingAngle = line.LastIndexOf('>', openingParenthesis - 1);
                int openingAngle = Enclosers.MatchingOpener(line, closingAngle);
                return line.Substring(openingAngle, 1 + closingAngle - openingAngle);
            }
            return "";
        }

        public static bool IsBlockStatementHeader(string line)
        {
            int openingParenthesis = line.IndexOf('(');
            if (openingParenthesis > -1)
            {
                // The text before the first '(' must be exactly one of these keywords, so "if (x)"
                // matches while "iffy(x)" and "if2(x)" do not.
                switch (line.Substring(0, openingParenthesis).Trim())
                {
                    case "if":
                    case "else if":
                    case "foreach":
                    case "for":
                    case "while":
                    case "catch":
                    case "using":
                    case "fixed":
                    case "switch":
                    case "lock":
                        return true;
                }
            }
            string trimmed = line.Trim();
            if (trimmed.Length < 2)
            {
                return false;
            }
            // An accessor start opens a block unless it is the auto form "get;" or "set;". For
            // example, "get => _x;" and "get {" are block headers.
            if (TextSupport.StartsWithAt(trimmed, 0, Strings.Get, false, true))
            {
                return !TextSupport.StartsWithAt(trimmed, 0, Strings.Get + ";", false, true);
            }
            if (TextSupport.StartsWithAt(trimmed, 0, Strings.Set, false, true))
            {
                return !TextSupport.StartsWithAt(trimmed, 0, Strings.Set + ";", false, true);
            }
            // The remaining block openers are do, else, try, catch, finally, the exact words
            // checked, unchecked and unsafe, and the event accessors add and remove.
            if (TextSupport.StartsWithAt(trimmed, 0, Strings.Do, false, true) ||
                TextSupport.StartsWithAt(trimmed, 0, Strings.Else, false, true) ||
                TextSupport.StartsWithAt(trimmed, 0, Strings.Try, false, true) ||
                TextSupport.StartsWithAt(trimmed, 0, Strings.Catch, false, true) ||
                TextSupport.StartsWithAt(trimmed, 0, Strings.Finally, false, true) ||
                trimmed == "checked" || trimmed == "unchecked" || trimmed == "unsafe" ||
                TextSupport.StartsWithAt(trimmed, 0, "add", false, true) ||
                TextSupport.StartsWithAt(trimmed, 0, "remove", false, true))
            {
                return true;
            }
            return false;
        }

        public static int IndexOfParameterList(string line)
        {
            // For an auto-property with an initializer, the part from '=' on is cut off, so a '('
            // in "= new List<int>()" is not taken for a parameter list.
            if (IsAutoProperty(line))
            {
                int indexOfEquals = line.IndexOf('=');
                if (indexOfEquals > -1)
                {
                    line = line.Substring(0, indexOfEquals).TrimEnd();
                }
            }
            int openingParenthesis = -1;
            // Walks each '(' outside literals and returns the first one not inside curly braces,
            // so parentheses in an inline body are passed over. Returns -1 when none is left or
            // when cancellation is requested.
            while ((openingParenthesis = TextSupport.IndexOfOutsideLiterals(line, '(', openingParenthesis + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                {
                    return -1;
                }
                if (Language.IsVisualBasic)
                {
                    // In Visual Basic mode a "(Of ...)" group is skipped by jumping to its closer.
                    // An unmatched list gives -1, and when a second parameter list follows, the
                    // position of its '(' is returned.
                    if (TextSupport.StartsWithAt(line, openingParenthesis, "(Of ", false, true))
                    {
                        openingParenthesis = Enclosers.MatchingCloser(line, openingParenthesis);
                        continue;
                    }
                    int closingParenthesis = Enclosers.MatchingCloser(line, openingParenthesis);
                    if (closingParenthesis == -1)
                    {
                        return -1;
                    }
                    if (closingParenthesis < line.Length - 1 && HasSecondParameterList(line))
                    {
                        return line.IndexOf('(', closingParenthesis + 1);
                    }
                }
                if (!Enclosers.IsEnclosed(line, openingParenthesis, EncloserKind.Curly))
                {
                    break;
                }
            }
            return openingParenthesis;
        }

        public static string GetParameterList(string line)
        {
            // Returns the text between the parameter list's parentheses, or "" when there is no
            // list or it is not closed on this line.
            int openingParenthesis = IndexOfParameterList(line);
            if (openingParenthesis > -1)
            {
                int closingParenthesis = Enclosers.MatchingCloser(line, openingParenthesis);
                if (closingParenthesis > -1)
                {
                    return Enclosers.InnerText(line, openingParenthesis, closingParenthesis);
                }
            }
            return "";
        }

        /// <summary>
        /// Counts the parameters of a method or indexer declaration
        /// </summary>
        /// <param name="statement">The declaration</param>
        /// <param name="isIndexer">True if the declaration is an indexer</param>
        /// <param name="originalParameters">The number of parameters</param>
        /// <param name="requiredParameters">The number of parameters without a default value</param>
        public static void GetOriginalParamCounts(string statement, bool isIndexer, out int originalParameters, out int requiredParameters)
        {
            // Both counts stay 0 when no parameter text is found, including an empty list "()".
            originalParameters = 0;
            requiredParameters = 0;

            string methodParams = "";
            if (isIndexer)
            {
                // For an indexer the parameters are the text inside the first '[' on the line, and
                // only when the declaration contains "this[".
                if (Ordinal.IndexOf(statement, Keywords.This + "[") > -1)
                {
                    methodParams = Enclosers.InnerText(statement, statement.IndexOf('['));
                }
            }
            else
            {
                int indexOfOpeningParenthesis = IndexOfParameterList(statement);
                if (indexOfOpeningParenthesis > -1)
                {
                    methodParams = Enclosers.InnerText(statement, indexOfOpeningParenthesis);
                }
            }

            if (methodParams.Length > 0)
            {
                if (methodParams == "__arglist")
                {
                    originalParameters = 1;
                    requiredParameters = 1;
                    return;
                }

                // Commas are counted outside literals, so a default value such as ", " does not
                // split a parameter. For "int a, int b = 2, string c = null" the result is 3
                // parameters with 1 required.
                if (TextSupport.ContainsOutsideLiterals(methodParams, ","))
                {
                    List<string> fullParamSplit = TextSupport.SplitString(methodParams, ',', false);

                    originalParameters = fullParamSplit.Count;
                    for (int parameter = 0; parameter < fullParamSplit.Count; parameter++)
                    {
                        // Leading attributes are removed first so that an '=' in an attribute
                        // argument is not taken for a default value.
                        if (TextSupport.StartsWithAt(fullParamSplit[parameter], 0, '[', true))
                        {
                            string paramToFix = fullParamSplit[parameter];
                            Brackets.RemoveLeadingAttributes(ref paramToFix);
                            fullParamSplit[parameter] = paramToFix;
                        }
                        if (fullParamSplit[parameter].IndexOf('=') == -1)
                        {
                            requiredParameters += 1;
                        }
                    }
                }
                else
                {
                    originalParameters = 1;
                    string singleParam = methodParams;
                    if (TextSupport.StartsWithAt(singleParam, 0, '[', true))
                    {
                        Brackets.RemoveLeadingAttributes(ref singleParam);
                    }
                    if (singleParam.IndexOf('=') == -1)
                    {
                        requiredParameters = 1;
                    }
                }
            }
        }

        public static void FindAccessors(IReadOnlyList<string> lines, int index, out bool hasGetter, out bool hasSetter,
            out int getterLine, out int setterLine)
        {
            // Both searches start on the line after index. The setter search is separate from the
            // getter search, so the outcomes are independent and a missing accessor leaves its
            // flag false.
            hasGetter = Blocks.ContainsAccessor(lines, Strings.Get, index + 1, false, false, out getterLine, "", false);
            hasSetter = Blocks.ContainsAccessor(lines, Strings.Set, index + 1, false, false, out setterLine, "", false);
        }

        public static void HasAccessorDeclarations(string line, out bool hasGetter, out bool hasSetter)
        {
            // Whitespace is removed, so "{ get; private set; }" reports both accessors. A bodied
            // accessor such as "get => x;" contains no "get;" and is not reported.
            string compact = Ordinal.RemoveWhitespace(line);
            hasGetter = compact.Contains(Strings.Get + ";");
            hasSetter = compact.Contains(Strings.Set + ";");
        }

        public static bool IsStatic(string line)
        {
            return TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Static, 0, true) > -1;
        }

        /// <summary>
        /// Returns "" for void methods, finalizers and constructors. Otherwise it reads a dotted,
        /// possibly generic name after the modifiers, plus one array rank. For "public static
        /// List&lt;int&gt;[] Build()" the result is "List&lt;int&gt;[]".
        /// </summary>
        public static string GetReturnType(string line)
        {
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, Strings.Void, 0, true) > -1)
            {
                return "";
            }

            bool modifierFound = true;
            string[] modifiers = new string[]
            {
                Strings.Public, Strings.Private, Strings.Internal, Strings.Protected, Strings.Static, Strings.Virtual,
                Strings.Override, Strings.Abstract, Strings.Sealed, "async", Keywords.New, "required"
            };
            // Starts after the indentation. Each pass over the modifier list may match several
            // entries, and passes repeat until none matches, so modifiers in any order are
            // skipped. Each match moves past the modifier and one following character.
            int position = TextSupport.GetIndentation(line).Length;

            //skip the modifiers
            while (modifierFound)
            {
                if (AppCore.CancelRequested)
                {
                    return "";
                }
                modifierFound = false;
                for (int i = 0; i < modifiers.Length; i++)
                {
                    if (TextSupport.StartsWithAt(line, position, modifiers[i], false, true))
                    {
                        position += modifiers[i].Length + 1;
                        modifierFound = true;
                    }
                }
            }

            if (TextSupport.NextNonSpaceChar(line, position) == '~')
            {
                return "";
            }

            int typeStart = -1;
            int wordStart;
            while (true)
            {
                // Each loop step reads one word of the type. '.' continues a qualified name, and
                // type arguments in '<...>' are skipped and continue only when '.' follows them.
                string word = Identifier.WordAfter(line, position);
                wordStart = Ordinal.IndexOf(line, word, position);
                position = wordStart + word.Length;
                if (typeStart == -1)
                {
                    typeStart = wordStart;
                }
                char nextChar = TextSupport.NextNonSpaceChar(line, position);
                if (nextChar == '.')
                {
                    position++;
                    continue;
                }
                if (nextChar == '<')
                {
                    int openingAngle = line.IndexOf('<', wordStart);
                    int closingAngle = Enclosers.MatchingCloseAngle(line, openingAngle);
                    if (closingAngle > -1)
                    {
                        position = closingAngle + 1;
                        if (line[position] != '.')
                        {
                            break;
                        }
                        position++;
                        continue;
                    }
                    // An unmatched '<' returns the name up to the current position, because the
                    // type arguments go on past this line.
                    return line.Substring(wordStart, position - wordStart).Trim();
                }
                // Any other next character ends the type, as the space before the name does in
                // "int Add(". A '(' directly after the first word means that word was the member
                // name, so in C# the result is "".
                if (nextChar != '(')
                {
                    break;
                }
                // In Visual Basic mode "(Of ...)" type arguments are skipped like C# angle
                // brackets. An unmatched list returns the name read so far.
                if (!Language.IsVisualBasic || !TextSupport.StartsWithAt(line, position, "(Of ", true, true))
                {
                    return "";
                }
                int ofIndex = Ordinal.IndexOf(line, "(Of ", position);
                int closingParenthesis = Enclosers.MatchingCloser(line, ofIndex);
                if (closingParenthesis <= -1)
                {
                    return line.Substring(wordStart, position - wordStart).Trim();
                }
                position = closingParenthesis + 1;
                if (line[position] != '.')
                {
                    break;
                }
                position++;
            }

            //array rank
            if (TextSupport.StartsWithAt(line, position, '[', true))
            {
                int openingBracket = line.IndexOf('[', position);
                int closingBracket = Enclosers.MatchingCloseBracket(line, openingBracket);
                if (closingBracket > -1)
                {
                    position = closingBracket + 1;
                }
            }
            return line.Substring(typeStart, position - typeStart).Trim();
        }

        public static string GetNamespaceName(string line)
        {
            // Assumes the trimmed line starts with the namespace keyword, whose length is cut off:
            // "namespace A.B" gives "A.B".
            return line.Trim().Substring(Strings.Namespace.Length).Trim();
        }

        public static string GetNameBeforeParenthesis(string line)
        {
            // Uses the first '(' on the line, with no check for literals.
            int openingParenthesis = line.IndexOf('(');
            if (openingParenthesis > -1)
            {
                return Identifier.WordBefore(line, openingParenthesis - 1);
            }
            return "";
        }

        public static string GetMethodName(string line)
        {
            // These two overloads forward to the full version and discard the outputs they do not
            // expose.
            return GetMethodName(line, out _, out _);
        }

        public static string GetMethodName(string line, out bool isQualified)
        {
            return GetMethodName(line, out isQualified, out _);
        }

        /// <summary>
        /// Finds the member name on a header line. isQualified and qualifier describe an explicit
        /// interface prefix, so "IDisposable.Dispose()" gives "Dispose" with qualifier
        /// "IDisposable". The cases are tried in order: parameter list, property with a same-line
        /// body, auto-property, indexer, then the last word.
        /// </summary>
        public static string GetMethodName(string line, out bool isQualified, out string qualifier)
        {
            isQualified = false;
            qualifier = "";
            Declarations.RemoveAttributes(ref line);
            int parameterListIndex = IndexOfParameterList(line);
            int openingBrace = line.IndexOf('{');
            if (parameterListIndex > -1)
            {
                // The parameter list counts only when it comes before any '{', so a '(' inside a
                // same-line body is not mistaken for it.
                if (openingBrace == -1 || parameterListIndex < openingBrace)
                {
                    string name = Identifier.WordBefore(line, parameterListIndex - 1);
                    string qualifiedName = Identifier.QualifiedWordBefore(line, parameterListIndex - 1);
                    isQualified = name != qualifiedName;
                    if (isQualified)
                    {
                        qualifier = qualifiedName.Substring(0, qualifiedName.Length - name.Length).TrimEnd('.');
                    }
                    return name;
                }
            }

            // A line ending in '}' is a property or indexer with its body on the same line, and
            // the name is read before the matching '{'. An indexer header ending in ']' gives
            // "this", or "get_Item" in Visual Basic mode, without setting the qualifier.
            if (line.EndsWith('}'))
            {
                openingBrace = Enclosers.MatchingOpener(line, line.Length - 1);
                string header = line.Substring(0, openingBrace);
                string propertyName = Identifier.WordBefore(header, -1);
                string qualifiedPropertyName = Identifier.QualifiedWordBefore(header, -1);
                isQualified = propertyName != qualifiedPropertyName;
                if (TextSupport.EndsWithAt(header, header.Length - 1, ']', true))
                {
                    if (Language.IsVisualBasic)
                    {
                        return "get_Item";
                    }
                    return Strings.This;
                }
                if (isQualified)
                {
                    qualifier = qualifiedPropertyName.Substring(0, qualifiedPropertyName.Length - propertyName.Length).TrimEnd('.');
                }
                return propertyName;
            }

            if (IsAutoProperty(line))
            {
                openingBrace = line.IndexOf('{');
                string header = line.Substring(0, openingBrace);
                string propertyName = Identifier.WordBefore(header, -1);
                string qualifiedPropertyName = Identifier.QualifiedWordBefore(header, -1);
                isQualified = propertyName != qualifiedPropertyName;
                if (isQualified)
                {
                    qualifier = qualifiedPropertyName.Substring(0, qualifiedPropertyName.Length - propertyName.Length).TrimEnd('.');
                }
                return propertyName;
            }

            // A line ending in ']' is an indexer signature. The qualifier is whatever comes before
            // ".this[" outside literals.
            if (line.EndsWith(']'))
            {
                int thisIndex = TextSupport.IndexOfOutsideLiterals(line, ".this[", 0, true);
                isQualified = thisIndex > -1;
                if (isQualified)
                {
                    qualifier = Identifier.QualifiedWordBefore(line, thisIndex - 1);
                }
                if (Language.IsVisualBasic)
                {
                    return "get_Item";
                }
                return Strings.This;
            }

            // Fallback for fields and properties without braces: the last word, for example
            // "Count" in "public int Count".
            string lastName = Identifier.WordBefore(line, -1);
            string qualifiedLastName = Identifier.QualifiedWordBefore(line, -1);
            isQualified = lastName != qualifiedLastName;
            if (isQualified)
            {
                qualifier = qualifiedLastName.Substring(0, qualifiedLastName.Length - lastName.Length).TrimEnd('.');
            }
            return lastName;
        }

        /// <summary>
        /// Splits a type declaration into header, type parameters, base list and constraints
        /// </summary>
        public static void SplitTypeHeader(string line, out string header, out string typeParameters, out string baseList, out string constraints)
        {
            // header defaults to the whole line and every other out defaults to "". For "class
            // Box<T> : Base, IFoo where T : new()" the base list colon is the one after "Box<T>",
            // giving header "class Box", typeParameters "<T>", baseList "Base, IFoo" and
            // constraints "where T : new()".
            header = line;
            typeParameters = "";
            baseList = "";
            constraints = "";
            int colonIndex = IndexOfBaseListColon(line);
            if (colonIndex > -1)
            {
                // A "where" after the colon ends the base list, and everything from "where" on
                // becomes constraints.
                int whereIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "where", colonIndex, true);
                if (whereIndex > -1)
                {
                    baseList = line.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
                    constraints = line.Substring(whereIndex).Trim();
                }
                else
                {
                    baseList = line.Substring(colonIndex + 1).Trim();
                }
                // Type parameters are split off only when the colon follows '>'. Otherwise the
                // header is everything before the colon.
                if (TextSupport.PreviousNonSpaceChar(line, colonIndex - 1) == '>')
                {
                    int closingAngle = line.LastIndexOf('>', colonIndex);
                    int openingAngle = Enclosers.MatchingOpener(line, closingAngle);
                    if (openingAngle > -1)
                    {
                        typeParameters = line.Substring(openingAngle, 1 + closingAngle - openingAngle);
                        header = line.Substring(0, openingAngle).TrimEnd();
                    }
                }
                else
                {
                    header = line.Substring(0, colonIndex).TrimEnd();
                }
            }
            else
            {
                // Without a base list, text after the type parameters is the constraints part.
                // IndexOfBaseListColon skips constraint colons, so "class Box<T> where T : struct"
                // ends up here with constraints "where T : struct".
                int openingAngle = line.IndexOf('<');
                if (openingAngle > -1)
                {
                    int closingAngle = Enclosers.MatchingCloseAngle(line, openingAngle);
                    if (closingAngle > -1)
                    {
                        typeParameters = line.Substring(openingAngle, 1 + closingAngle - openingAngle);
                        if (closingAngle < line.Length - 1)
                        {
                            header = line.Substring(0, openingAngle).TrimEnd();
                            constraints = line.Substring(closingAngle + 1).Trim();
                            return;
                        }
                        // When the type parameters end the line, the header is cut before '<'
                        // without trimming.
                        header = line.Substring(0, openingAngle);
                    }
                }
            }
        }

        public static void GetBaseTypes(string line, TypeKind kind, out string baseClass, out List<BaseTypeInfo> baseTypes,
            out string baseClassTypeArguments, out List<string> baseClassTypeParameters, out List<string> baseTypeTexts)
        {
            // Every out value starts empty or null. The lists stay null, not empty, when the line
            // has no base list, so callers must check for null.
            baseClass = "";
            baseTypes = null;
            baseClassTypeArguments = "";
            baseClassTypeParameters = null;
            baseTypeTexts = null;
            string baseList;
            SplitTypeHeader(line, out _, out _, out baseList, out _);
            if (baseList.Length > 0)
            {
                baseTypes = new List<BaseTypeInfo>();
                baseTypeTexts = new List<string>();
                List<string> baseListParts = TextSupport.SplitString(baseList, ',', false);
                bool firstChecked = false;
                foreach (string part in baseListParts)
                {
                    string baseType = part.Trim();
                    //only the first base type of a class can be a base class
                    if (kind == TypeKind.Class && !firstChecked)
                    {
                        firstChecked = true;
                        string typeArguments = "";
                        string typeName = baseType;
                        if (typeName.EndsWith('>'))
                        {
                            int openingAngle = Enclosers.MatchingOpener(typeName, typeName.Length - 1);
                            if (openingAngle > -1)
                            {
                                typeArguments = typeName.Substring(openingAngle);
                                typeName = typeName.Substring(0, openingAngle);
                            }
                        }
                        int arity = Declarations.GenericArity(typeArguments);
                        if (!IsInterface(typeName, arity))
                        {
                            // The base class is kept out of baseTypes and baseTypeTexts. For
                            // "class A : Base<T>, IDisposable", baseClass is "Base",
                            // baseClassTypeArguments is "<T>", baseClassTypeParameters comes from
                            // ParseTypeParameters, and only IDisposable goes into the lists.
                            baseClassTypeArguments = typeArguments;
                            int angleIndex = baseType.IndexOf('<');
                            if (angleIndex > -1)
                            {
                                baseClassTypeParameters = ParseTypeParameters(baseType);
                                baseClass = baseType.Substring(0, angleIndex).TrimEnd();
                                continue;
                            }
                            baseClass = baseType;
                            continue;
                        }
                    }
                    // Each remaining entry, or the first one when it looks like an interface or
                    // the type is not a class, gets its simple name, written name, full name for
                    // its arity, and type argument text.
                    string name, generics;
                    StringSupport.SplitGenericName(baseType, out name, out generics);
                    string simpleName = StringSupport.WithoutNamespace(name);
                    string fullName = TypeNames.FullName(name, Declarations.GenericArity(generics));
                    baseTypes.Add(new BaseTypeInfo(simpleName, name, fullName, generics));
                    baseTypeTexts.Add(baseType);
                }
            }
        }

        public static string ToFrameworkTypeName(string typeName)
        {
            // "::" is replaced by '.' so an alias-qualified name is treated as a dotted name. C#
            // keyword aliases map to their framework type names, and any other name loses its
            // namespace.
            typeName = typeName.Replace("::", ".");
            switch (typeName)
            {
                case "void":
                    return "Void";
                case "string":
                    return "String";
                case "float":
                    return "Single";
                case "bool":
                    return "Boolean";
                case "double":
                    return "Double";
                case "byte":
                    return "Byte";
                case "sbyte":
                    return "SByte";
                case "char":
                    return "Char";
                case "decimal":
                    return "Decimal";
                case "object":
                    return "Object";
                case "short":
                    return "Int16";
                case "int":
                    return "Int32";
                case "long":
                    return "Int64";
                case "ushort":
                    return "UInt16";
                case "uint":
                    return "UInt32";
                case "ulong":
                    return "UInt64";
                default:
                    return StringSupport.WithoutNamespace(typeName);
            }
        }

        public static string GetSignatureTypeName(string typeName, string generics, string arraySuffix, bool isGenericParameter,
            int typeParameterIndex, int methodTypeParameterIndex)
        {
            // Builds type text for a signature. Null or empty input gives "". A class type
            // parameter without type arguments becomes "T" plus its index, so index 0 with "[]"
            // gives "T0[]".
            if (string.IsNullOrEmpty(typeName))
            {
                return "";
            }
            if (isGenericParameter)
            {
                if (typeParameterIndex > -1 && generics.Length == 0)
                {
                    return "T" + typeParameterIndex.ToString() + arraySuffix;
                }
                // A generic type whose argument is a method type parameter becomes "Name<T#>". The
                // number is the class type parameter index when it is not -1, and the method index
                // otherwise.
                if (methodTypeParameterIndex > -1 && generics.Length > 0)
                {
                    return typeName + "<T" + (typeParameterIndex > -1 ? typeParameterIndex : methodTypeParameterIndex).ToString() + ">" + arraySuffix;
                }
            }
            // In every other case the framework name is used, with a backtick for generic types
            // (no arity digit) and the array suffix: "int" with "[]" gives "Int32[]", and "List"
            // with "<int>" gives "List`".
            string result = ToFrameworkTypeName(typeName);
            if (generics.Length > 0)
            {
                result += "`";
            }
            result += arraySuffix;
            return result;
        }

        /// <summary>
        /// Finds the closing quote of a verbatim string, skipping doubled quotes
        /// </summary>
        public static int IndexOfVerbatimStringEnd(string text, int startIndex)
        {
            // startIndex must be after the opening quote. For @"a""b" starting at index 2, the
            // doubled quote at 3 and 4 is skipped and 6 is returned. -1 means the string does not
            // end in this text.
            for (int i = startIndex; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    if (i < text.Length - 1 && text[i + 1] == '"')
                    {
                        i++;
                    }
                    else
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Puts each arm of a switch expression on its own line and checks that the arm patterns can be converted
        /// </summary>
        public static bool PrepareSwitchExpression(string line, List<string> lines, int startIndex, out int endLine, out int switchIndex, out string governingExpression)
        {
            // Walks the lines from startIndex, rewriting them so that each arm has a line of its
            // own. Lines can be inserted, removed or replaced with "ignore", so the caller's
            // indices after startIndex change. endLine is the line where the braces first balance,
            // or -1 if they never do.
            endLine = -1;
            bool isSupported = true;
            // The governing expression is the name before the last "switch". Without one, the
            // expression is unsupported and the loop never runs, so endLine stays -1.
            switchIndex = Ordinal.LastIndexOf(line, Strings.Switch);
            governingExpression = StringSupport.NameBeforeGivenIndex(line, switchIndex, SkipMethod.None);
            if (string.IsNullOrWhiteSpace(governingExpression))
            {
                isSupported = false;
            }
            else
            {
                string collected = "";
                for (int i = startIndex; i < lines.Count; i++)
                {
                    string arm = lines[i].TrimEnd();
                    // Lines holding only a comment, and blank lines, are left as they are. A
                    // trailing comment is split off and added back after the line is rewritten.
                    if (TextSupport.StartsWithAt(arm, 0, Comments.LineComment, true, true))
                    {
                        continue;
                    }
                    if (arm.AsSpan().TrimStart().Length == 0)
                    {
                        continue;
                    }
                    string comment;
                    Comments.SplitTrailingComment(ref arm, out comment);
                    if (isSupported)
                    {
                        // On the first line, any text after '{' is moved to a new line with one
                        // more level of indentation. The first arm is then handled like every
                        // other arm, and the comment stays with the brace line.
                        if (i == startIndex)
                        {
                            if (arm.TrimStart() != "{")
                            {
                                int braceIndex = arm.IndexOf('{');
                                string afterBrace = arm.Substring(braceIndex + 1).TrimStart();
                                arm = arm.Substring(0, braceIndex + 1);
                                if (comment.Length > 0)
                                {
                                    arm = arm + " " + Comments.LineComment + comment;
                                }
                                lines[i] = arm;
                                lines.Insert(i + 1, TextSupport.GetIndentation(arm) + Formatting.Indent + afterBrace);
                            }
                            collected += arm;
                            continue;
                        }

                        //join 'or' patterns spread over several lines
                        int offset = 1;
                        while (Ordinal.EndsWith(arm, " or") ||
                            (i + offset < lines.Count && Ordinal.StartsWith(lines[i + offset].TrimStart(), "or ")))
                        {
                            arm = arm + " " + lines[i + offset].TrimStart();
                            lines[i + offset] = "ignore";
                            offset++;
                        }

                        //join lines until the arrow is found
                        int arrowIndex;
                        // Lines without "=>" are joined to the next code line, which is removed,
                        // while the arm ends in ',' or the next line starts with "=>". Otherwise
                        // joining stops and the arm is left without an arrow.
                        while ((arrowIndex = TextSupport.IndexOfOutsideLiterals(arm, "=>", 0, true)) == -1)
                        {
                            int nextLine = StringSupport.NextCodeLine(lines, i + 1, true);
                            if (nextLine <= -1)
                            {
                                break;
                            }
                            if (!arm.EndsWith(',') && !TextSupport.StartsWithAt(lines[nextLine], 0, "=>", true, true))
                            {
                                break;
                            }
                            arm = arm + " " + lines[nextLine].Trim();
                            lines.RemoveAt(nextLine);
                        }

                        if (arrowIndex > -1)
                        {
                            // A closing '}' on the same line as the last arm, as in "_ => 0 };",
                            // is moved to its own line with the same indentation. The arm keeps "_
                            // => 0".
                            if (Ordinal.EndsWith(arm, "};") || arm.EndsWith('}'))
                            {
                                int closingBraceIndex = arm.LastIndexOf('}');
                                lines.Insert(i + 1, TextSupport.GetIndentation(arm) + arm.Substring(closingBraceIndex));
                                arm = arm.Substring(0, closingBraceIndex).TrimEnd();
                            }

                            // Patterns are read left of the arrow, with " or " turned into commas.
                            // "1 or 2 =>" gives "1" and "2", which are supported. A relational
                            // pattern such as "> 5" is neither a name nor a literal, so it marks
                            // the whole switch unsupported.
                            List<string> patterns = TextSupport.SplitString(TextSupport.ReplaceOutsideLiterals(arm.Substring(0, arrowIndex).Trim(), " or ", ", ", true, true), ',', false);
                            for (int p = 0; p < patterns.Count; p++)
                            {
                                string pattern = patterns[p].Trim();
                                // A pattern ending in '_' other than the discard itself is treated
                                // as unsupported.
                                if (pattern.EndsWith('_') && pattern != "_")
                                {
                                    isSupported = false;
                                    break;
                                }
                                if (pattern != "_" && !Identifier.IsIdentifier(pattern) && !Constants.IsConstant(pattern) &&
                                    !TextSupport.IsNumericLiteral(pattern) && !TextSupport.IsStringLiteral(pattern) && !TextSupport.IsCharLiteral(pattern))
                                {
                                    isSupported = false;
                                    break;
                                }
                            }

                            string result = arm.Substring(arrowIndex + "=>".Length);
                            // An arrow with nothing after it takes its result from the next code
                            // line, which is joined on and removed.
                            if (string.IsNullOrWhiteSpace(result))
                            {
                                int nextLine = StringSupport.NextCodeLine(lines, i + 1, true);
                                arm = arm + " " + lines[nextLine].Trim();
                                lines.RemoveAt(nextLine);
                                result = arm.Substring(arrowIndex + "=>".Length);
                            }

                            //move a following arm on the same line to its own line
                            int commaIndex = -1;
                            // A comma at nesting depth 0 that is not the final character separates
                            // two arms. The text after it becomes a new line, so "1 => "a", 2 =>
                            // "b"," is split into two arms. Commas inside calls such as f(a, b)
                            // are left in place.
                            while ((commaIndex = TextSupport.IndexOfOutsideLiterals(result, ',', commaIndex + 1)) > -1)
                            {
                                if (commaIndex == result.AsSpan().TrimEnd().Length - 1)
                                {
                                    break;
                                }
                                if (Enclosers.NestingDepth(result, commaIndex) == 0)
                                {
                                    arm = arm.Substring(0, arrowIndex + "=>".Length) + result.Substring(0, commaIndex + 1);
                                    string remainingArm = result.Substring(commaIndex + 1).TrimStart();
                                    lines.Insert(i + 1, TextSupport.GetIndentation(arm) + remainingArm);
                                    break;
                                }
                            }
                        }
                    }
                    // After an arm turns out unsupported, later lines are not rewritten any more
                    // but are still added to collected, so that the end of the switch can be
                    // found.
                    if (comment.Length > 0)
                    {
                        arm = arm + " " + Comments.LineComment + comment;
                    }
                    lines[i] = arm;
                    collected += arm;
                    // collected holds all processed text. The switch ends on the first line where
                    // the first '{' in that text has a matching closer.
                    if (Enclosers.MatchingCloser(collected, collected.IndexOf('{')) > -1)
                    {
                        endLine = i;
                        break;
                    }
                }
            }
            return isSupported;
        }

        public static bool AwaitCallIsGood(string split, int indexOfStaticallyTypedAwait)
        {
            // indexOfStaticallyTypedAwait is the position of "await". Nothing after the keyword
            // gives false.
            int intialIndexOfAwait = indexOfStaticallyTypedAwait + "await".Length;

            if (intialIndexOfAwait >= split.Length)
            {
                return false;
            }

            char charAfterAwait = TextSupport.NextNonSpaceChar(split, intialIndexOfAwait);

            // "await (" is accepted only when a query ("from ") or an object creation ("new ", or
            // "New " in Visual Basic) follows the parenthesis directly.
            if (charAfterAwait == '(')
            {
                int parenthesisSpot = split.IndexOf('(', intialIndexOfAwait);
                if (parenthesisSpot + 1 < split.Length)
                {
                    if (TextSupport.StartsWithAt(split, parenthesisSpot + 1, "from ", true, true))
                    {
                        return true;
                    }

                    if (Language.IsVisualBasic)
                    {
                        if (TextSupport.StartsWithAt(split, parenthesisSpot + 1, "New ", true, true))
                        {
                            return true;
                        }
                    }
                    else if (TextSupport.StartsWithAt(split, parenthesisSpot + 1, "new ", true, true))
                    {
                        return true;
                    }
                }
                return false;
            }
            // Any identifier character after await is accepted. In Visual Basic mode, " As" right
            // after the word is a type clause, as in "Dim await As Task", and gives false.
            if (Identifier.IsIdentifierChar(charAfterAwait))
            {
                if (Language.IsVisualBasic && TextSupport.StartsWithAt(split, intialIndexOfAwait, " As", false, true))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the text between indexPosition + 1 and the "in" keyword found from
        /// indexPosition, trimmed. For "(var item in list)" with indexPosition at '(', the result
        /// is "var item" and indexOfIn is the position of "in".
        /// </summary>
        public static string CaptureLHSVariableName(string varReference, int indexPosition, out int indexOfIn)
        {
            indexOfIn = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(varReference, "in", indexPosition, true);

            int indexOfNameBeginning = indexPosition + 1;

            return varReference.Substring(indexOfNameBeginning, indexOfIn - indexOfNameBeginning).Trim();
        }

        public static bool ContainsUnsafeCode(string line)
        {
            // The unsafe keyword is reported as not supported, and true is returned so that the
            // caller can stop.
            if (TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "unsafe", 0, true) > -1)
            {
                Source.Analysis.NotSupported(SupportedConversion.CSharpUnsafeCode);
                return true;
            }
            return false;
        }

        public static bool IsForEachStatement(string line, out bool isAwait)
        {
            isAwait = false;
            // Leading indentation is ignored, and both "foreach (" and "foreach(" are accepted.
            // The await form sets isAwait.
            string trimmed = line.TrimStart();
            if (Ordinal.StartsWith(trimmed, Strings.ForEach + " (") || Ordinal.StartsWith(trimmed, Strings.ForEach + "("))
            {
                return true;
            }
            if (Ordinal.StartsWith(trimmed, "await " + Strings.ForEach + " (") || Ordinal.StartsWith(trimmed, "await " + Strings.ForEach + "("))
            {
                isAwait = true;
                return true;
            }
            return false;
        }

        public static void GetEventParts(string line, out string eventName, out string eventType)
        {
            // eventType is the text between the "event" keyword and the last occurrence of the
            // name. "public event EventHandler<int> Changed;" gives "Changed" and
            // "EventHandler<int>", and eventType is "" when no name is found.
            eventName = GetDeclaredName(line);
            eventType = "";
            if (eventName.Length > 0)
            {
                int eventIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "event", 0, true);
                if (eventIndex > -1)
                {
                    int nameIndex = Ordinal.LastIndexOf(line, eventName);
                    int typeStart = eventIndex + "event".Length;
                    eventType = line.Substring(typeStart, nameIndex - typeStart).Trim();
                }
            }
        }

        public static bool IsInterface(string typeName, int arity)
        {
            // Checks are tried in order: code model interface, code model class (an immediate no),
            // referenced interface, referenced generic interface, then the naming rule.
            if (CodeModel.Instance.IsInterface(typeName, arity))
            {
                return true;
            }
            if (CodeModel.Instance.IsClass(typeName, arity))
            {
                return false;
            }
            if (ReferencedTypes.Instance.IsInterface(typeName, arity))
            {
                return true;
            }
            if (ReferencedTypes.Instance.IsGenericInterface(typeName, arity))
            {
                return true;
            }
            //naming convention: 'I' followed by an upper case letter
            string simpleName = StringSupport.WithoutNamespace(typeName);
            // The naming rule needs 'I', an upper-case letter, and then a non-upper-case
            // character. "IList" passes, while "IO" (too short) and "IOStream" (third letter upper
            // case) fail.
            if (simpleName.Length > 2 && simpleName.StartsWith('I') && char.IsUpper(simpleName[1]) && !char.IsUpper(simpleName[2]))
            {
                return true;
            }
            return false;
        }

        public static int FindBlockEnd(IReadOnlyList<string> lines, int index)
        {
            // Only the first non-space character of each line after index is counted. The first
            // line whose leading '}' has no matching leading '{' is returned. For lines "{", "a",
            // "}", "}" with index 0, the result is 2. Without such a line the last index is
            // returned.
            int depth = 0;
            for (int i = index + 1; i < lines.Count; i++)
            {
                string trimmed = lines[i].TrimStart();
                if (trimmed.Length > 0)
                {
                    if (trimmed[0] == '{')
                    {
                        depth++;
                    }
                    else if (trimmed[0] == '}')
                    {
                        depth--;
                        if (depth == -1)
                        {
                            return i;
                        }
                    }
                }
            }
            return lines.Count - 1;
        }

        public static bool IsReadOnlyMember(string name)
        {
            // An ambiguous or inherited match is never reported as readonly, and neither is a name
            // that finds no member.
            bool isAmbiguous, isInherited;
            MemberInfo member = CodeModel.Instance.FindMethod(name, false, out isAmbiguous, out isInherited);
            if (isAmbiguous | isInherited)
            {
                return false;
            }
            return member != null && member.Modifiers.IsReadOnly;
        }

        public static string GetFullTypeName(string typeName)
        {
            string prefix, name, suffix;
            // Joins prefix, name and suffix from the code model, or returns "" when the type is
            // unknown.
            if (CodeModel.Instance.TryGetTypeName(typeName, out prefix, out name, out suffix))
            {
                return prefix + name + suffix;
            }
            return "";
        }

        private static void AddConstraints(string line, IReadOnlyList<string> typeParameters, Dictionary<string, List<string>> constraints)
        {
            foreach (string typeParameter in typeParameters)
            {
                // For each type parameter, the constraint text runs from the colon after "where T"
                // up to the next "where" or the end of the line.
                int whereIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "where " + typeParameter, 0, true);
                if (whereIndex > -1)
                {
                    int colonIndex = line.IndexOf(':', whereIndex);
                    if (colonIndex > -1)
                    {
                        string constraintText;
                        int nextWhereIndex = TextSupport.FirstIndexOfBeforeStringOrCharLiteral(line, "where", colonIndex, true);
                        if (nextWhereIndex > -1)
                        {
                            constraintText = line.Substring(colonIndex + 1, nextWhereIndex - colonIndex - 1).Trim();
                        }
                        else
                        {
                            constraintText = line.Substring(colonIndex + 1).Trim();
                        }
                        if (constraintText.Length > 0)
                        {
                            List<string> parts = TextSupport.SplitString(constraintText, ',', false);
                            for (int i = 0; i < parts.Count; i++)
                            {
                                string constraint = parts[i].Trim();
                                // The class, struct and new() constraints (and "New()" in Visual
                                // Basic mode) are skipped. For "where T : class, IComparable,
                                // new()" only "IComparable" is stored under "T".
                                if (constraint == "class" || constraint == "new()")
                                {
                                    continue;
                                }
                                if (Language.IsVisualBasic && constraint == "New()")
                                {
                                    continue;
                                }
                                if (constraint == "struct")
                                {
                                    continue;
                                }
                                // A list is created the first time a parameter has a kept
                                // constraint, so parameters with only skipped constraints get no
                                // entry.
                                constraints.TryAdd(typeParameter, new List<string>());
                                constraints[typeParameter].Add(constraint);
                            }
                        }
                    }
                }
            }
        }

        public static void GetTypeParameters(string line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints)
        {
            typeParameters = ParseTypeParameters(line);
            // Null type parameters mean the line has no type parameter list, and constraints is
            // null as well. Otherwise the dictionary exists but can be empty.
            if (typeParameters == null)
            {
                constraints = null;
                return;
            }
            constraints = new Dictionary<string, List<string>>();
            AddConstraints(line, typeParameters, constraints);
        }

        public static void GetMethodTypeParameters(string line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints)
        {
            typeParameters = ParseMethodTypeParameters(line);
            if (typeParameters == null)
            {
                constraints = null;
                return;
            }
            constraints = new Dictionary<string, List<string>>();
            AddConstraints(line, typeParameters, constraints);
        }

        public static List<string> ParseTypeParameters(string line)
        {
            int openingAngle = TextSupport.IndexOfOutsideLiterals(line, '<', 0);
            if (openingAngle == -1)
            {
                return null;
            }
            int colonIndex = line.IndexOf(':');
            // A '<' after a colon belongs to the base list, as in "class A : List<int>", so no
            // type parameters are returned.
            if (colonIndex > -1 && openingAngle > colonIndex)
            {
                return null;
            }
            int closingAngle = Enclosers.MatchingCloseAngle(line, openingAngle);
            if (closingAngle == -1)
            {
                return null;
            }
            List<string> typeParameters = new List<string>();
            List<string> parts = TextSupport.SplitString(Enclosers.InnerTextRaw(line, openingAngle, closingAngle), ',', false);
            for (int i = 0; i < parts.Count; i++)
            {
                // Variance modifiers are removed, so "interface IFoo<in T, out U>" gives "T" and
                // "U".
                string typeParameter = parts[i].Trim();
                //drop variance
                if (Ordinal.StartsWith(typeParameter, "out "))
                {
                    typeParameter = typeParameter.Substring("out ".Length);
                }
                else if (Ordinal.StartsWith(typeParameter, "in "))
                {
                    typeParameter = typeParameter.Substring("in ".Length);
                }
                typeParameters.Add(typeParameter);
            }
            return typeParameters;
        }

        private static List<string> ParseMethodTypeParameters(string line)
        {
            int openingAngle = -1;
            // Tries each '<' and takes the first whose '>' ends the line or is followed by '('.
            // For "Dictionary<string, int> Map<T>(T x)" the return type's arguments are passed
            // over and "<T>" is used. An unmatched '<' or a cancellation request gives null.
            while ((openingAngle = TextSupport.IndexOfOutsideLiterals(line, '<', openingAngle + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                {
                    return null;
                }
                int closingAngle = Enclosers.MatchingCloseAngle(line, openingAngle);
                if (closingAngle == -1)
                {
                    return null;
                }
                if (closingAngle + 1 >= line.Length || TextSupport.NextNonSpaceChar(line, closingAngle + 1) == '(')
                {
                    List<string> typeParameters = new List<string>();
                    List<string> parts = TextSupport.SplitString(Enclosers.InnerTextRaw(line, openingAngle, closingAngle), ',', false);
                    for (int i = 0; i < parts.Count; i++)
                    {
                        string typeParameter = parts[i].Trim();
                        if (Ordinal.StartsWith(typeParameter, "out "))
                        {
                            typeParameter = typeParameter.Substring("out ".Length);
                        }
                        else if (Ordinal.StartsWith(typeParameter, "in "))
                        {
                            typeParameter = typeParameter.Substring("in ".Length);
                        }
                        typeParameters.Add(typeParameter);
                    }
                    return typeParameters;
                }
            }
            return null;
        }
    }
}
