/*
 * Rewrites one C# member declaration line (method, constructor, operator, indexer or property)
 * into C++-style declaration text in place through the ref line. Out parameters report the kind of
 * block that follows and the extra data the caller needs. ConvertDeclarationLine removes a
 * method's own generic parameter list and turns it into a template header with GetTemplateHeader.
 * It then settles access modifiers and splits the text before the parameter list into modifiers,
 * return type and name. The parameter list goes to ConvertParameters, which builds the C++
 * parameter text one parameter at a time and can register each parameter in the symbol table. Both
 * methods share state through ClassContext.Instance, Symbols.Instance, InterfaceMembers.Instance,
 * Options and ConversionNotes. Template headers are appended to classDef.TemplateDeclarations and
 * never to the rewritten line.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no fields of its own: everything it reads or changes arrives through parameters, the
/// passed-in lists and classDef, or the shared static helpers and singletons.
/// </summary>
internal static class DeclarationLineConversion
{
    /// <summary>
    /// Edits line in place and may also edit blockLines, the lines of the member's body, when it
    /// reorders indexer accessors or adds access modifiers to property accessors. declarationType
    /// is assigned on every return path. handled becomes true only for explicit interface
    /// implementations and for members that a base-interface mapper converts, and both cases return
    /// early. returnType and property are set only for value-returning members, indexers and
    /// properties. thisParameterName is filled by ConvertParameters for operators whose first
    /// operand becomes the C++ this.
    /// </summary>
    public static void ConvertDeclarationLine(ref string line, List<string> blockLines, int lineIndex, ClassItem classDef, out DeclarationType declarationType, string enclosingClassName, bool isOperator, bool isAbstract, bool isExtern, bool inInterface, bool registerParameters, out string templateHeader, bool inStruct, out bool handled, bool isStatic, bool isDestructor, out string constructorInitializer, bool isConstructor, out ParsedType returnType, out bool isEvent, out ConvertedProperty property, out string thisParameterName)
    {
        // Every out parameter except declarationType gets a default here, so the early returns
        // below leave them defined.
        handled = false;
        constructorInitializer = "";
        returnType = null;
        property = null;
        thisParameterName = "";

        isEvent = false;
        templateHeader = "";

        // A static constructor keeps its line untouched, with no trimming or modifier work, and is
        // reported only as a constructor block; outside any class a note is recorded as well.
        if (isConstructor && isStatic)
        {
            declarationType = DeclarationType.ConstructorBlock;
            if (enclosingClassName.Length == 0)
            {
                ConversionNotes.Add(ConversionNote.ConstructorOutsideOfClass);
            }
            return;
        }

        // Every index computed below refers to the line as trimmed here.
        Conversion_Shared.TrimEndOfLine(ref line);

        // Takes the line by ref, so the event check may also rewrite the text that is parsed
        // below.
        isEvent = Conversion_Shared.IsEventDeclaration(ref line);

        int numberOfParameters = 0;
        string methodParams = "";
        templateHeader = "";

        // Position of the member's parameter list, or -1 when there is none, as for a property. It
        // is computed again further down because the line is edited in between.
        int startOfBlock1 = Member_Shared.IndexOfParameterList(line);

        List<string> parameterDescriptions = [];

        int startOfBlock3;
        int startOfUsingBlock;
        // Looks for the last '>' before the parameter list, or anywhere in the line when there is
        // no list, to find a generic parameter list written just before the name's parentheses.
        if (startOfBlock1 == -1)
        {
            startOfUsingBlock = StringHelper.LastIndexOf(line, '>', -1);
        }
        else
        {
            startOfUsingBlock = StringHelper.LastIndexOf(line, '>', startOfBlock1);
        }

        // startOfBlock3 becomes the '<' that matches that '>', or -1 when no '>' was found.
        if (startOfUsingBlock > -1)
        {
            startOfBlock3 = Convert_Shared.GetIndexOfOpeningAngleBracket(line, startOfUsingBlock);
        }
        else
        {
            startOfBlock3 = -1;
        }

        if (startOfBlock3 > -1)
        {
            int endOfBlock3 = Convert_Shared.GetIndexOfClosingAngleBracket(line, startOfBlock3);
            // Conversion operators are left alone here; their target type is handled in the
            // operator branch further down.
            if (endOfBlock3 > -1 && TextUtility.IndexOfOrdinal(line, "implicit operator") == -1)
            {
                // The angle block counts as the member's own type parameter list only if it ends
                // the line (no parameter list) or sits right before '(' with at most one space
                // between. For "List<int> Get(int i)" the block "<int>" is followed by " Get", so
                // it fails this test and stays in the return type. For "T Get<T>(int i)" the block
                // "<T>" ends right before '(' and is taken.
                if (startOfBlock1 == -1 && endOfBlock3 == line.Length - 1 || startOfBlock1 > -1 && (endOfBlock3 == startOfBlock1 - 1 || endOfBlock3 == startOfBlock1 - 2))
                {
                    // methodParams keeps the brackets, for example "<T, U>", and the block is then
                    // cut out of the line so the name parses on its own.
                    methodParams = line.Substring(startOfBlock3, 1 + endOfBlock3 - startOfBlock3);
                    if (endOfBlock3 != line.Length - 1)
                    {
                        line = line.Substring(0, startOfBlock3) + line.Substring(endOfBlock3 + 1);
                    }
                    else
                    {
                        line = line.Substring(0, startOfBlock3);
                    }

                    // For "<T, U>" this gives "template<typename T, typename U>".
                    templateHeader = GetTemplateHeader(methodParams);

                    int whereIndex = StringHelper.IndexOfWord(line, "where", 0, true);
                    if (whereIndex > -1)
                    {
                        // The constraint clause keeps a leading space and loses any trailing ';'
                        // so it can be glued onto the template header; the clause is then removed
                        // from the declaration line.
                        string whereBlock = " " + line.Substring(whereIndex).TrimEnd(';');
                        ClassContext.Instance.BeginMember(methodParams); // the method's type parameters are no pointers in its constraints
                        Generics.ConvertGenericArguments(ref whereBlock);
                        templateHeader = templateHeader + whereBlock;
                        line = line.Substring(0, whereIndex).TrimEnd();
                    }
                }
                else if (endOfBlock3 + 1 < line.Length && line[endOfBlock3 + 1] != ' ')
                {
                    // Explicit interface name such as "IEnumerable<T>.GetEnumerator()": the text
                    // after the dot is an identifier followed by '(' or '[' or the end of the
                    // line, so "<T>" is removed and "IEnumerable.GetEnumerator()" remains.
                    if (StringHelper.CharAt(line, endOfBlock3 + 1) == '.')
                    {
                        int dotIndex = line.IndexOf('.', endOfBlock3 + 1);
                        string dotSuffix = Identifiers.GetIdentifierAt(line, dotIndex + 1);
                        int indexOfParenthesis = dotIndex + dotSuffix.Length + 1;
                        if (indexOfParenthesis == line.Length || StringHelper.CharAt(line, indexOfParenthesis) == '(' || StringHelper.CharAt(line, indexOfParenthesis) == '[')
                        {
                            line = line.Substring(0, startOfBlock3) + line.Substring(endOfBlock3 + 1);
                        }
                    }
                    else
                    {
                        // Any other glued character, as in "List<int>Name", gets a space inserted
                        // after '>' so the type and the name separate.
                        line = line.Insert(endOfBlock3 + 1, " ");
                    }
                }
            }
        }

        // Runs for every member that gets this far, with an empty string when no method type
        // parameter list was found, and before any generic arguments below are converted.
        ClassContext.Instance.BeginMember(methodParams);
        // Index 0 is skipped because the test is > 0. As at the earlier insertion, "Dictionary<K,
        // V>Name" becomes "Dictionary<K, V> Name", while a following '.' or space is left alone.
        if (line.IndexOf('<') > 0)
        {
            int startOfGenericParamBlock = line.IndexOf('<');
            int endOfGenericParamBlock = Convert_Shared.GetIndexOfClosingAngleBracket(line, startOfGenericParamBlock);
            if (endOfGenericParamBlock > -1 && endOfGenericParamBlock + 1 < line.Length && line[endOfGenericParamBlock + 1] != ' ' && line[endOfGenericParamBlock + 1] != '.')
            {
                line = line.Insert(endOfGenericParamBlock + 1, " ");
            }
        }

        // With the option on, a finalizer is rebuilt from scratch: indentation, public, virtual
        // when the C# text had override or virtual, then "~" plus the class name and "()". All
        // other text of the original line is dropped.
        if (Options.Destructors.ConvertFinalizersToDestructors)
        {
            if (isDestructor)
            {
                bool hasOverrideKeyword = StringHelper.IndexOfWord(line, Keywords.Override, 0, true) > -1;
                bool hasVirtualKeyword = StringHelper.IndexOfWord(line, Keywords.Virtual, 0, true) > -1;

                if (enclosingClassName.Length > 0)
                {
                    line = StringHelper.GetIndentation(line) + Keywords.Public + " " + (hasOverrideKeyword || hasVirtualKeyword ? Keywords.Virtual + " " : "") + "~" + enclosingClassName + "()";
                }
                else
                {
                    ConversionNotes.Add(ConversionNote.DestructorOutsideOfClass);
                    line = StringHelper.GetIndentation(line) + Keywords.Public + " " + (hasOverrideKeyword || hasVirtualKeyword ? Keywords.Virtual + " " : "") + "~ " + TypeContext.CurrentClassName + "()";
                }

                declarationType = DeclarationType.MethodBlock;
                return;
            }
        }

        // Access modifiers are settled three ways: interface members, a static Main that must be
        // public, and every other member.
        if (inInterface)
        {
            AccessModifier_Shared.ConvertAccessModifierWithoutDecidingCPlusVersion(ref line, false);
        }
        else if (isStatic && StringHelper.IndexOfWord(line, "Main", 0, true) > -1)
        {
            // A static Main with no modifier is prefixed with public; any other modifier is
            // replaced as a whole word by public.
            string specifiedAccessModifier = Member_Shared.GetAccessModifier(line);
            if (specifiedAccessModifier.Length == 0)
            {
                line = StringHelper.GetIndentation(line) + "public " + line.TrimStart();
            }
            else if (specifiedAccessModifier != "public")
            {
                line = StringHelper.ReplaceWholeWord(line, specifiedAccessModifier, "public", false, true);
            }
        }
        else
        {
            // addPublicAccessModifier is passed on below for class members; isOutsideClass is used
            // only for structs.
            bool addPublicAccessModifier = false, isOutsideClass = false;
            if (Member_Shared.GetAccessModifier(line).Length == 0)
            {
                // A struct member without a modifier is marked public, and also marked outside a
                // class when no enclosing class name is known.
                if (inStruct)
                {
                    addPublicAccessModifier = true;
                    if (enclosingClassName.Length == 0)
                    {
                        isOutsideClass = true;
                    }
                }
                else if (enclosingClassName.Length > 0)
                {
                    // The class name before the parameter list marks a constructor or a finalizer;
                    // a leading '~' means a finalizer. When finalizers are not turned into
                    // destructors, this is where one becomes "private void finalize()" with a
                    // note, and the method returns at once.
                    int enclosingClassNameIndex = StringHelper.IndexOfText(line, enclosingClassName, 0, true);
                    if (enclosingClassNameIndex > -1 && enclosingClassNameIndex < startOfBlock1)
                    {
                        if (StringHelper.StartsWithAt(line, 0, '~', true))
                        {
                            ConversionNotes.Add(ConversionNote.Finalizer);
                            line = StringHelper.GetIndentation(line) + "private void finalize()";
                            declarationType = DeclarationType.MethodBlock;
                            return;
                        }

                        // Both remaining class branches set the flag, so any class member without
                        // a modifier ends up with addPublicAccessModifier true.
                        addPublicAccessModifier = true;
                    }
                    else
                    {
                        addPublicAccessModifier = true;
                    }
                }
            }

            // Struct members go through the helper that chooses the preferred C++ form and is told
            // whether the member lies outside a class; the flag it reports is discarded.
            if (inStruct)
            {
                AccessModifier_Shared.ConvertAccessModifierToPreferredCPlusVersion(ref line, isOutsideClass, out bool _);
            }
            else
            {
                AccessModifier_Shared.ConvertAccessModifierWithoutDecidingCPlusVersion(ref line, addPublicAccessModifier);
            }
        }

        string indentation = StringHelper.GetIndentation(line);
        List<string> parameterTypes = [];

        bool isIndexer;
        // Indexers are found by "this[" or "this [". The brackets become parentheses and this
        // becomes Indexer, so "public int this[int i]" parses as the method "public int
        // Indexer(int i)". isIndexer keeps the fact for the branch further down.
        int thisIndex = StringHelper.IndexOfText(line, Keywords.This + "[", 0, true);
        if (thisIndex == -1)
        {
            thisIndex = StringHelper.IndexOfText(line, Keywords.This + " [", 0, true);
        }
        if (thisIndex > -1)
        {
            isIndexer = true;
            int openBracketIndex = line.IndexOf('[', thisIndex);
            int closeBracketIndex = Convert_Shared.GetIndexOfClosingBracket(line, openBracketIndex);
            if (closeBracketIndex > -1)
            {
                // ReplaceCharAt swaps a single character, so neither index shifts and the order of
                // the two swaps does not matter.
                line = TextUtility.ReplaceCharAt(line, closeBracketIndex, ')');
                line = TextUtility.ReplaceCharAt(line, openBracketIndex, '(');
            }
            line = StringHelper.ReplaceFirstOccurrence(line, Keywords.This, "Indexer", false, true);
        }
        else
        {
            isIndexer = false;
        }

        // The abstract keyword is removed here and expressed again later: as virtual plus "= 0" on
        // methods, or as an abstract suffix on property accessors.
        if (isAbstract)
        {
            line = StringHelper.ReplaceWholeWord(line, Keywords.Abstract + " ", "", false, true);
        }

        string memberName;
        string returnTypeName = "";
        bool isConversionOperator = false;

        // Computed again because earlier steps may have removed a generic block, inserted spaces,
        // changed modifiers or rewritten an indexer.
        startOfBlock1 = Member_Shared.IndexOfParameterList(line);
        if (startOfBlock1 > -1)
        {
            if (isConstructor && enclosingClassName.Length == 0)
            {
                ConversionNotes.Add(ConversionNote.ConstructorOutsideOfClass);
            }

            // memberName is the last word before '('. For a conversion operator that word is the
            // target type, and for the true and false operators it is that keyword.
            string textBeforeParameters = line.Substring(0, startOfBlock1).Trim();
            memberName = StringHelper.GetLastWord(textBeforeParameters);

            // A constructor initializer such as ": base(x)" is looked for only after the closing
            // ')' of the parameters. It is moved into constructorInitializer without the colon,
            // and the line is cut before the colon.
            if (isConstructor)
            {
                int endOfParameters = Convert_Shared.GetIndexOfClosingBracket(line, startOfBlock1);
                if (endOfParameters > -1)
                {
                    int colonIndex = line.IndexOf(':', endOfParameters);
                    if (colonIndex > -1)
                    {
                        constructorInitializer = line.Substring(colonIndex + 1).Trim();
                        line = line.Substring(0, colonIndex);
                    }
                }
            }

            // Everything before the name: modifiers followed by the return type, or only modifiers
            // for constructors.
            string modifiersAndType = textBeforeParameters.Substring(0, textBeforeParameters.Length - memberName.Length).Trim();
            string modifiers;
            if (isOperator)
            {
                // Removes the trailing "operator" word so only modifiers and, for ordinary
                // operators, the return type remain.
                modifiersAndType = modifiersAndType.Substring(0, modifiersAndType.Length - Keywords.Operator.Length).Trim();
                // For "public static implicit operator int(Foo f)" the name "int" becomes the
                // return type and " implicit" is removed from the modifiers. For explicit
                // operators the word stays among the modifiers, where C++ also accepts it on
                // conversion operators. Both kinds are flagged as conversion operators.
                if (TextUtility.IndexOfOrdinal(modifiersAndType, "implicit") > -1)
                {
                    returnTypeName = memberName;
                    modifiersAndType = StringHelper.ReplaceFirstOccurrence(modifiersAndType, " implicit", "", false, true);
                    modifiers = modifiersAndType;
                    isConversionOperator = true;
                }
                else if (TextUtility.IndexOfOrdinal(modifiersAndType, "explicit") > -1)
                {
                    returnTypeName = memberName;
                    modifiers = modifiersAndType;
                    isConversionOperator = true;
                }
                else
                {
                    // Ordinary operators split like methods: the trailing type is the return type
                    // and the rest is modifiers. Overloads of true and false only get a note.
                    returnTypeName = TypeNames.GetTrailingType(modifiersAndType);
                    modifiers = modifiersAndType.Substring(0, modifiersAndType.Length - returnTypeName.Length).Trim();
                    Generics.ConvertGenericArguments(ref returnTypeName);
                    if (memberName == Keywords.True)
                    {
                        ConversionNotes.Add(ConversionNote.NoEquivalentToOverloadingTrueOperator);
                    }
                    else if (memberName == Keywords.False)
                    {
                        ConversionNotes.Add(ConversionNote.NoEquivalentToOverloadingFalseOperator);
                    }
                }
            }
            else if (isConstructor)
            {
                returnTypeName = "";
                modifiers = modifiersAndType.Trim();
            }
            else
            {
                // For "public static List<int>" this gives returnTypeName "List<int>" and
                // modifiers "public static"; the generic arguments are then converted.
                returnTypeName = TypeNames.GetTrailingType(modifiersAndType);
                modifiers = modifiersAndType.Substring(0, modifiersAndType.Length - returnTypeName.Length).Trim();
                Generics.ConvertGenericArguments(ref returnTypeName);
            }

            // A missing modifier becomes private, except in interfaces.
            if (modifiers.Length == 0 && !inInterface)
            {
                modifiers = Keywords.Private;
            }

            string convertedParameters = "";
            string parameterText = Convert_Shared.GetTextInsideBrackets(line, startOfBlock1);
            if (parameterText.Length > 0)
            {
                // The leading "this " of an extension method's first parameter is dropped, leaving
                // an ordinary parameter.
                if (TextUtility.StartsWithOrdinal(parameterText, Keywords.This + " "))
                {
                    parameterText = parameterText.Substring(Keywords.This.Length + 1);
                }
                // True when an operator's name equals the enclosing class name, which makes it a
                // conversion into the enclosing type; ConvertParameters then keeps the first
                // parameter.
                bool castsFromEnclosingType = isOperator && enclosingClassName == memberName;
                if (castsFromEnclosingType)
                {
                    ConversionNotes.Add(ConversionNote.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType);
                }
                // Also fills parameterTypes, parameterDescriptions and numberOfParameters, which
                // the indexer and base-interface code below use. An empty parameter text skips the
                // call, leaving the count at 0 and the parameter text empty.
                convertedParameters = ConvertParameters(parameterText, out numberOfParameters, isOperator, castsFromEnclosingType, isAbstract, isExtern, inInterface, parameterTypes, parameterDescriptions, registerParameters, enclosingClassName, false, -1, isConstructor, out thisParameterName);
            }

            if (isConstructor)
            {
                declarationType = DeclarationType.ConstructorBlock;
                // Template headers always go into classDef.TemplateDeclarations on a new line with
                // the member's indentation, and never into the rewritten line itself.
                if (templateHeader.Length > 0)
                {
                    classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                }
                line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + memberName + "(" + convertedParameters + ")";
            }
            else if (returnTypeName == Keywords.Void)
            {
                declarationType = DeclarationType.MethodBlock;
                if (templateHeader.Length > 0)
                {
                    classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                }
                line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Void + " " + memberName + "(" + convertedParameters + ")";
                // An abstract method becomes pure virtual, for example "public virtual void Run()
                // = 0". virtual is prefixed only when it is missing and there is no template
                // header, since C++ member templates cannot be virtual.
                if (isAbstract)
                {
                    if (templateHeader.Length == 0 && StringHelper.IndexOfWord(line, Keywords.Virtual, 0, true) == -1)
                    {
                        line = indentation + Keywords.Virtual + " " + line.Trim();
                    }
                    line = line + " = 0";
                }
                // Abstract and interface methods have no body, so the declaration is closed with
                // ';'.
                if (isAbstract || inInterface)
                {
                    line = line + ";";
                }
            }
            else
            {
                // The return type is split into base name, generic part and array suffix, mapped
                // to its C++ name, and arrays become vectors when the option is on. returnType
                // records this parsed form for the caller.
                TypeSplitter.Split(returnTypeName, out string returnBaseTypeName, out string returnGenericPart, out string returnArraySuffix);
                string returnCppTypeName = TypeMap.ToCppType(returnBaseTypeName);
                if (Options.Conversion.ConvertArraysToVectors && returnArraySuffix.Length > 0)
                {
                    CppTypes.ConvertArrayToVector(ref returnArraySuffix, ref returnCppTypeName, ref returnGenericPart);
                }
                string returnPointerSymbol = CppTypes.GetPointerSymbol(returnCppTypeName, false);
                returnType = new ParsedType(returnCppTypeName, returnGenericPart, returnArraySuffix);

                // Three spellings of one type: cppType is the bare type, declaredType is written
                // before a name (pointer symbol formatted, or a trailing space), and
                // rawPointerType is the unformatted form used for unnamed setter parameters.
                string cppType, declaredType, rawPointerType;
                if (returnArraySuffix.Length > 0)
                {
                    string arrayType = CppTypes.GetArrayType(returnCppTypeName, returnArraySuffix, returnGenericPart, returnPointerSymbol);
                    cppType = arrayType;
                    declaredType = arrayType + CppTypes.FormatPointerSymbol("*");
                    rawPointerType = arrayType + "*";
                }
                else
                {
                    string templateArguments = Generics.GetCppTemplateArguments(returnCppTypeName, returnGenericPart);
                    string typeWithArguments = returnCppTypeName + templateArguments;
                    // With shared_ptr the pointer symbol is cleared, because the wrapper replaces
                    // it. '.' becomes '::' in every spelling, so "System.Text.StringBuilder" turns
                    // into "System::Text::StringBuilder".
                    if (Options.Conversion.UseSharedPtr(returnPointerSymbol))
                    {
                        cppType = "std::shared_ptr<" + typeWithArguments.Replace(".", "::") + ">";
                        returnPointerSymbol = "";
                        declaredType = cppType + " ";
                        rawPointerType = declaredType.TrimEnd();
                    }
                    else
                    {
                        cppType = typeWithArguments.Replace(".", "::");
                        declaredType = typeWithArguments.Replace(".", "::") + CppTypes.FormatPointerSymbol(returnPointerSymbol);
                        rawPointerType = typeWithArguments.Replace(".", "::") + returnPointerSymbol;
                    }
                }

                if (isOperator)
                {
                    declarationType = DeclarationType.OperatorBlock;
                    if (templateHeader.Length > 0)
                    {
                        classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                    }
                    // A C++ conversion operator has no return type before it: the target type,
                    // mapped to C++, follows operator, as in "operator int(...)", or "operator
                    // std::shared_ptr<Foo>(...)" when shared pointers are used for it.
                    if (isConversionOperator)
                    {
                        TypeSplitter.Split(memberName, out string targetBaseTypeName, out string targetGenericPart, out _);
                        string targetCppTypeName = TypeMap.ToCppType(targetBaseTypeName);
                        string targetPointerSymbol = CppTypes.GetPointerSymbol(targetCppTypeName, false);
                        if (Options.Conversion.UseSharedPtr(targetPointerSymbol))
                        {
                            line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Operator + " std::shared_ptr<" + targetCppTypeName + targetGenericPart + ">(" + convertedParameters + ")";
                        }
                        else
                        {
                            line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + Keywords.Operator + " " + targetCppTypeName + targetGenericPart + targetPointerSymbol + "(" + convertedParameters + ")";
                        }
                    }
                    else
                    {
                        // Other operators keep the declared return type in front, giving for
                        // example "Foo* operator +(...)" for a type that takes '*'.
                        line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + declaredType + Keywords.Operator + " " + memberName + "(" + convertedParameters + ")";
                    }
                }
                else if (isIndexer)
                {
                    declarationType = DeclarationType.PropertyBlock;
                    bool hasGetter, hasSetter;
                    // Bodiless indexers expect their accessor list to start on this line. It is
                    // cut off, and each present accessor becomes a get or set declaration taking
                    // the index parameters; set takes the value as an extra last parameter, and
                    // abstract indexers get " abstract" after each accessor.
                    if (isAbstract || isExtern || inInterface)
                    {
                        int braceIndex = line.IndexOf('{');
                        string accessorBlock = line.Substring(braceIndex);
                        line = line.Substring(0, braceIndex).TrimEnd(' ');
                        Member_Shared.GetAccessorFlags(accessorBlock, out hasGetter, out hasSetter);
                        string accessors;
                        if (hasGetter && hasSetter)
                        {
                            // IncludeParameterNames decides whether the value parameter is written
                            // as the formatted type plus the value name, or as the raw type only.
                            if (Options.Conversion.IncludeParameterNames)
                            {
                                accessors = "{" + declaredType + Keywords.Get + "(" + convertedParameters + ")" + (isAbstract ? " " + Keywords.Abstract : "") + "; " + Keywords.Void + " " + Keywords.Set + "(" + convertedParameters + ", " + declaredType.Replace(".", "::") + Keywords.Value + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";}";
                            }
                            else
                            {
                                accessors = "{" + declaredType + Keywords.Get + "(" + convertedParameters + ")" + (isAbstract ? " " + Keywords.Abstract : "") + "; " + Keywords.Void + " " + Keywords.Set + "(" + convertedParameters + ", " + rawPointerType.Replace(".", "::") + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";}";
                            }
                        }
                        else if (hasGetter)
                        {
                            accessors = "{" + declaredType + Keywords.Get + "(" + convertedParameters + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";}";
                        }
                        else if (hasSetter)
                        {
                            if (Options.Conversion.IncludeParameterNames)
                            {
                                accessors = "{" + Keywords.Void + " " + Keywords.Set + "(" + convertedParameters + ", " + declaredType.Replace(".", "::") + Keywords.Value + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";}";
                            }
                            else
                            {
                                accessors = "{" + Keywords.Void + " " + Keywords.Set + "(" + convertedParameters + ", " + rawPointerType.Replace(".", "::") + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";}";
                            }
                        }
                        else
                        {
                            accessors = "";
                        }

                        // Comma list of each index parameter's C++ type followed by its pointer
                        // symbol, giving text such as "public property int Indexer[int]{...}".
                        string indexTypes = "";
                        for (int counter = 0; counter < parameterTypes.Count; counter++)
                        {
                            if (counter > 0)
                            {
                                indexTypes += ", ";
                            }
                            indexTypes += parameterTypes[counter];
                            indexTypes += CppTypes.GetPointerSymbol(parameterTypes[counter], false);
                        }

                        if (templateHeader.Length > 0)
                        {
                            classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                        }
                        line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + (isAbstract ? Keywords.Virtual + " " : "") + "property " + declaredType + "Indexer[" + indexTypes + "]" + accessors;
                    }
                    else
                    {
                        Member_Shared.FindAccessorLines(blockLines, lineIndex, out hasGetter, out hasSetter, out int getterLine, out int setterLine);
                        if (hasGetter && hasSetter && setterLine < getterLine && BlockLines.FindLineStartingWith(blockLines, "{", getterLine + 1, true, false, out int getterBodyStart, "", false))
                        {
                            int getterBodyEnd = BlockLines.FindBlockEnd(blockLines, getterBodyStart);
                            if (getterBodyEnd > -1 && BlockLines.FindLineStartingWith(blockLines, "{", setterLine + 1, true, false, out int setterBodyStart, "", false) && BlockLines.FindBlockEnd(blockLines, setterBodyStart) > -1)
                            {
                                List<string> setterLines = [];
                                BlockLines.MoveBlock(blockLines, setterLine, setterLines);
                                blockLines.InsertRange(getterBodyEnd + 1 - setterLines.Count, setterLines);
                            }
                        }

                        string indexTypes = "";
                        for (int counter = 0; counter < parameterTypes.Count; counter++)
                        {
                            if (counter > 0)
                            {
                                indexTypes += ", ";
                            }
                            indexTypes += parameterTypes[counter];
                            indexTypes += CppTypes.GetPointerSymbol(parameterTypes[counter], false);
                        }

                        if (templateHeader.Length > 0)
                        {
                            classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                        }

                        string indexerName;
                        // An explicit interface indexer such as "IList.Indexer" is named
                        // "Indexer_IList", so several interface indexers in one class get distinct
                        // names.
                        if (TextUtility.EndsWithOrdinal(memberName, ".Indexer"))
                        {
                            int lastDotIndex = memberName.LastIndexOf('.');
                            string interfaceName = memberName.Substring(0, lastDotIndex);
                            indexerName = "Indexer_" + interfaceName;
                        }
                        else
                        {
                            indexerName = "Indexer";
                        }

                        line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + "property " + declaredType + indexerName + "[" + indexTypes + "]";
                        // The flags are read from the rebuilt line, before sealed and override are
                        // rewritten below; override is never reported for struct members.
                        bool isSealed = StringHelper.IndexOfWord(line, Keywords.Sealed, 0, true) > -1;
                        bool isVirtual = StringHelper.IndexOfWord(line, Keywords.Virtual, 0, true) > -1;
                        bool isOverride = !ClassContext.Instance.IsStructMember(line) && StringHelper.IndexOfWord(line, Keywords.Override, 0, true) > -1;
                        // An indexer is reported with an empty name and its converted index
                        // parameters as the extra argument list.
                        property = new ConvertedProperty("", returnTypeName, cppType, returnPointerSymbol, convertedParameters, isOverride, isSealed, isVirtual);
                    }
                }
                else
                {
                    declarationType = DeclarationType.MethodBlock;
                    if (templateHeader.Length > 0)
                    {
                        classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                    }
                    // A return type that reaches into a generic type, such as "Outer<T>::Inner",
                    // is a dependent name and needs typename in front in C++.
                    if (declaredType.Contains(">::"))
                    {
                        line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + "typename " + declaredType + memberName + "(" + convertedParameters + ")";
                    }
                    else
                    {
                        line = indentation + (modifiers.Length > 0 ? modifiers + " " : "") + declaredType + memberName + "(" + convertedParameters + ")";
                    }
                    // Same pure virtual and ';' handling as for void methods above.
                    if (isAbstract)
                    {
                        if (templateHeader.Length == 0 && StringHelper.IndexOfWord(line, Keywords.Virtual, 0, true) == -1)
                        {
                            line = indentation + Keywords.Virtual + " " + line.Trim();
                        }
                        line = line + " = 0";
                    }
                    if (isAbstract || inInterface)
                    {
                        line = line + ";";
                    }
                }
            }
        }
        else
        {
            // No parameter list, so this is a property; PreparePropertyDeclaration takes the line
            // by ref before the name and type are read from it.
            declarationType = DeclarationType.PropertyBlock;
            Conversion_Shared.PreparePropertyDeclaration(ref line);

            string accessorBlock = "";
            // Bodiless properties carry their accessors on this line; the matched "{ ... }" is
            // stored and cut off, so the name is the last identifier of what remains.
            if (isAbstract || isExtern || inInterface)
            {
                int braceIndex = line.IndexOf('{');
                int closingBraceIndex = Convert_Shared.GetIndexOfClosingBracket(line, braceIndex);
                if (closingBraceIndex > -1)
                {
                    accessorBlock = line.Substring(braceIndex, 1 + closingBraceIndex - braceIndex);
                    line = line.Substring(0, braceIndex).TrimEnd(' ');
                }
            }

            memberName = Identifiers.GetLastIdentifier(line, -1);
            // Same split as for methods: the trailing type is the property type and the rest is
            // modifiers, with private as the default outside interfaces.
            string propertyModifiersAndType = line.Substring(0, line.Length - memberName.Length).Trim();
            returnTypeName = TypeNames.GetTrailingType(propertyModifiersAndType);
            string propertyModifiers = propertyModifiersAndType.Substring(0, propertyModifiersAndType.Length - returnTypeName.Length).Trim();
            Generics.ConvertGenericArguments(ref returnTypeName);
            if (propertyModifiers.Length == 0 && !inInterface)
            {
                propertyModifiers = Keywords.Private;
            }

            // The type is mapped as for method return types, and returnType records the parsed
            // form.
            TypeSplitter.Split(returnTypeName, out string propertyBaseTypeName, out string propertyGenericPart, out string propertyArraySuffix);
            string propertyCppTypeName = TypeMap.ToCppType(propertyBaseTypeName);
            if (Options.Conversion.ConvertArraysToVectors && propertyArraySuffix.Length > 0)
            {
                CppTypes.ConvertArrayToVector(ref propertyArraySuffix, ref propertyCppTypeName, ref propertyGenericPart);
            }
            string propertyPointerSymbol = CppTypes.GetPointerSymbol(propertyCppTypeName, false);
            returnType = new ParsedType(propertyCppTypeName, propertyGenericPart, propertyArraySuffix);

            bool usesSharedPtr = false;
            string propertyCppType, typePointerSymbol, propertyDeclaredType, propertyArrayType;
            // Array properties use the C++ array type with '*' as the pointer symbol. Otherwise
            // there are two cases: shared_ptr (usesSharedPtr true, no pointer symbol) or the plain
            // mapped type with its pointer symbol.
            if (propertyArraySuffix.Length > 0)
            {
                propertyArrayType = CppTypes.GetArrayType(propertyCppTypeName, propertyArraySuffix, propertyGenericPart, propertyPointerSymbol);
                propertyCppType = propertyArrayType;
                typePointerSymbol = "*";
                propertyDeclaredType = propertyArrayType + CppTypes.FormatPointerSymbol("*");
            }
            else
            {
                propertyArrayType = "";
                string templateArguments = Generics.GetCppTemplateArguments(propertyCppTypeName, propertyGenericPart);
                string typeWithArguments = propertyCppTypeName + templateArguments;
                if (Options.Conversion.UseSharedPtr(propertyPointerSymbol))
                {
                    propertyCppType = "std::shared_ptr<" + typeWithArguments.Replace(".", "::") + ">";
                    typePointerSymbol = "";
                    propertyDeclaredType = propertyCppType + " ";
                    usesSharedPtr = true;
                }
                else
                {
                    propertyCppType = typeWithArguments.Replace(".", "::");
                    typePointerSymbol = propertyPointerSymbol;
                    propertyDeclaredType = typeWithArguments.Replace(".", "::") + CppTypes.FormatPointerSymbol(propertyPointerSymbol);
                }
            }

            if (isAbstract || isExtern || inInterface)
            {
                Member_Shared.GetAccessorFlags(accessorBlock, out bool hasGetter, out bool hasSetter);
                string getter;
                // For a type that takes '*' the getter reads, for example, "Foo* get() abstract;",
                // and the abstract suffix appears only on abstract properties.
                if (hasGetter)
                {
                    getter = propertyDeclaredType + Keywords.Get + "()" + (isAbstract ? " " + Keywords.Abstract : "") + ";";
                }
                else
                {
                    getter = "";
                }

                string setter, accessors;
                if (hasSetter)
                {
                    // The setter's parameter form depends on the type: a pointer to the array
                    // type, the shared_ptr by value, or otherwise const and reference as chosen by
                    // GetConstAndReference.
                    if (propertyArrayType.Length > 0)
                    {
                        if (Options.Conversion.IncludeParameterNames)
                        {
                            setter = Keywords.Void + " " + Keywords.Set + "(" + propertyArrayType + CppTypes.FormatPointerSymbol("*") + Keywords.Value + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";";
                        }
                        else
                        {
                            setter = Keywords.Void + " " + Keywords.Set + "(" + propertyArrayType + "*)" + (isAbstract ? " " + Keywords.Abstract : "") + ";";
                        }
                    }
                    else if (usesSharedPtr)
                    {
                        setter = Keywords.Void + " " + Keywords.Set + "(" + propertyDeclaredType.TrimEnd() + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";";
                    }
                    else
                    {
                        // Strings are kept out of the const-reference test; the mapped type is
                        // split again only to learn whether it has generic arguments.
                        bool isString = propertyCppType == "std::wstring";
                        TypeSplitter.Split(propertyCppType, out string splitTypeName, out string splitGenericPart, out _);
                        bool passedByConstReference = !isString && CppTypes.IsPassedByReference(splitTypeName, splitGenericPart.Length > 0);
                        CppTypes.GetConstAndReference(propertyCppTypeName, isString, passedByConstReference, false, false, true, false, out bool isConst, out bool useReference);
                        // A reference replaces the type's own pointer symbol in the setter
                        // parameter.
                        string setterPointerSymbol = useReference ? "&" : typePointerSymbol;
                        if (Options.Conversion.IncludeParameterNames)
                        {
                            setter = Keywords.Void + " " + Keywords.Set + "(" + (isConst ? "const " : "") + propertyCppType.Replace(".", "::") + CppTypes.FormatPointerSymbol(setterPointerSymbol) + Keywords.Value + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";";
                        }
                        else
                        {
                            setter = Keywords.Void + " " + Keywords.Set + "(" + (isConst ? "const " : "") + propertyCppType.Replace(".", "::") + setterPointerSymbol + ")" + (isAbstract ? " " + Keywords.Abstract : "") + ";";
                        }
                    }
                }
                else
                {
                    setter = "";
                }

                if (hasGetter && hasSetter)
                {
                    accessors = "{" + getter + " " + setter + "}";
                }
                else if (hasGetter)
                {
                    accessors = "{" + getter + "}";
                }
                else if (hasSetter)
                {
                    accessors = "{" + setter + "}";
                }
                else
                {
                    accessors = "";
                }

                if (templateHeader.Length > 0)
                {
                    classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                }
                // virtual is added only for abstract properties without a template header, as for
                // methods.
                line = indentation + (propertyModifiers.Length > 0 ? propertyModifiers + " " : "") + (isAbstract && templateHeader.Length == 0 ? Keywords.Virtual + " " : "") + "property " + propertyDeclaredType + memberName + accessors;
            }
            else
            {
                // Properties with bodies are declared without an access modifier. The declared
                // modifier is copied onto each accessor line that has none, or public is used when
                // the name is dotted as an explicit interface implementation. It is then removed
                // from the property line.
                Member_Shared.FindAccessorLines(blockLines, lineIndex, out bool hasGetter, out bool hasSetter, out int getterLine, out int setterLine);
                string specifiedAccessModifier = Member_Shared.GetAccessModifier(line);
                if (specifiedAccessModifier.Length > 0)
                {
                    string accessorAccessModifier;
                    if (memberName.IndexOf('.') > -1)
                    {
                        accessorAccessModifier = "public";
                    }
                    else
                    {
                        accessorAccessModifier = specifiedAccessModifier;
                    }
                    if (hasGetter && CppTypes.GetAccessModifier(blockLines[getterLine]).Length == 0)
                    {
                        blockLines[getterLine] = StringHelper.GetIndentation(blockLines[getterLine]) + accessorAccessModifier + " " + blockLines[getterLine].TrimStart();
                    }
                    if (hasSetter && CppTypes.GetAccessModifier(blockLines[setterLine]).Length == 0)
                    {
                        blockLines[setterLine] = StringHelper.GetIndentation(blockLines[setterLine]) + accessorAccessModifier + " " + blockLines[setterLine].TrimStart();
                    }
                }

                if (templateHeader.Length > 0)
                {
                    classDef.TemplateDeclarations.Append("\r\n" + indentation + templateHeader);
                }
                line = indentation + (propertyModifiers.Length > 0 ? propertyModifiers + " " : "") + "property " + propertyDeclaredType + memberName;
                if (specifiedAccessModifier.Length > 0)
                {
                    line = StringHelper.ReplaceWholeWord(line, specifiedAccessModifier + " ", "", false, true);
                }

                // The type stored in ConvertedProperty is the whole shared_ptr text with no
                // pointer symbol, or the plain C++ type with its symbol.
                string storedCppType, storedPointerSymbol;
                if (usesSharedPtr)
                {
                    storedCppType = propertyDeclaredType.TrimEnd();
                    storedPointerSymbol = "";
                }
                else
                {
                    storedCppType = propertyCppType;
                    storedPointerSymbol = typePointerSymbol;
                }

                string propertyName;
                // For a dotted explicit interface name such as "IFoo.Count" only "Count" is
                // stored.
                if (memberName.IndexOf('.') > -1)
                {
                    propertyName = Identifiers.GetLastSegment(memberName, -1);
                }
                else
                {
                    propertyName = memberName;
                }

                bool isSealed = StringHelper.IndexOfWord(line, Keywords.Sealed, 0, true) > -1;
                bool isVirtual = StringHelper.IndexOfWord(line, Keywords.Virtual, 0, true) > -1;
                bool isOverride = !ClassContext.Instance.IsStructMember(line) && StringHelper.IndexOfWord(line, Keywords.Override, 0, true) > -1;
                property = new ConvertedProperty(propertyName, returnTypeName, storedCppType, storedPointerSymbol, "", isOverride, isSealed, isVirtual);
            }
        }

        // sealed has no C++ keyword in this position: it is removed, and methods and operators get
        // a trailing final, while properties get nothing.
        if (StringHelper.IndexOfWord(line, Keywords.Sealed, 0, true) > -1)
        {
            line = StringHelper.ReplaceWholeWord(line, Keywords.Sealed + " ", "", false, true);
            if (declarationType != DeclarationType.PropertyBlock)
            {
                line = line + " " + Keywords.Final;
            }
        }

        // override is likewise moved to the end. It is dropped for properties, for special members
        // by IsSpecialMember, and for struct members.
        if (StringHelper.IndexOfWord(line, Keywords.Override, 0, true) > -1)
        {
            line = StringHelper.ReplaceWholeWord(line, Keywords.Override + " ", "", false, true);
            if (declarationType != DeclarationType.PropertyBlock && !CppTypes.IsSpecialMember(line, memberName) && !ClassContext.Instance.IsStructMember(line))
            {
                line = line + " " + Keywords.Override;
            }
        }

        // The C# new modifier for hiding a member is simply removed.
        if (StringHelper.IndexOfWord(line, Keywords.New, 0, true) > -1)
        {
            line = StringHelper.ReplaceWholeWord(line, Keywords.New + " ", "", false, true);
        }

        if (!isOperator)
        {
            // Explicit interface implementation: "IDisposable.Dispose" becomes "Dispose", or
            // "IDisposable_Dispose" when that short name is already in use, and private becomes
            // public. handled is set and the base-interface checks are skipped.
            if (memberName.IndexOf('.') > -1)
            {
                handled = true;
                string implementedName = Identifiers.GetLastSegment(memberName, -1);
                if (Symbols.Instance.IsNameInUse(implementedName))
                {
                    implementedName = memberName.Replace(".", "_");
                }
                line = StringHelper.ReplaceFirstOccurrence(line, memberName, implementedName, false, true);
                line = StringHelper.ReplaceWholeWord(line, Keywords.Private, Keywords.Public, false, true);
                return;
            }

            // Each base type of the current class is tried in turn. "IComparable<Foo>" splits into
            // name "IComparable", argument text "Foo" and one argument.
            if (ClassContext.Instance.BaseTypes != null)
            {
                foreach (string baseType in ClassContext.Instance.BaseTypes)
                {
                    string baseTypeName;
                    int angleIndex = StringHelper.IndexOfText(baseType, '<', 0);
                    string baseTypeArguments;
                    int argumentCount;
                    if (angleIndex > -1)
                    {
                        baseTypeName = baseType.Substring(0, angleIndex).Trim();
                        baseTypeArguments = Convert_Shared.GetTextInsideBrackets(baseType, angleIndex);
                        argumentCount = TypeParameters.CountArguments(baseType.Substring(angleIndex));
                    }
                    else
                    {
                        baseTypeName = baseType;
                        baseTypeArguments = "";
                        argumentCount = 0;
                    }

                    string returnTypeDescription;
                    // Constructors (no return type) and void methods are described as "Void".
                    // Other return types get a description that records whether they are one of
                    // the class's type parameters.
                    if (returnTypeName.Length == 0 || returnTypeName == Keywords.Void)
                    {
                        returnTypeDescription = "Void";
                    }
                    else
                    {
                        TypeSplitter.Split(returnTypeName, out string descriptionTypeName, out string descriptionGenericPart, out string descriptionArraySuffix);
                        bool isTypeParameter = TypeParameters.TryFind(ClassContext.Instance.ClassTypeParameters, descriptionTypeName, descriptionGenericPart, out int typeParameterIndex, out int typeParameterCount);
                        returnTypeDescription = Member_Shared.GetTypeDescription(descriptionTypeName, descriptionGenericPart, descriptionArraySuffix, isTypeParameter, typeParameterIndex, typeParameterCount);
                    }

                    // Once a base type is recognised as an enumerable or comparable interface, a
                    // failed member match moves on to the next base type, and a success sets
                    // handled and returns. handled stays false when no base type matches.
                    if (Symbols.Instance.IsEnumerableInterface(baseTypeName, argumentCount))
                    {
                        if (!Symbols.Instance.TryConvertEnumerableMember(baseTypeName, baseTypeArguments, argumentCount, memberName, numberOfParameters, parameterDescriptions, returnTypeDescription, out _, out _, false))
                        {
                            continue;
                        }
                        handled = true;
                        return;
                    }

                    if (InterfaceMembers.Instance.IsComparableInterface(baseTypeName, argumentCount))
                    {
                        if (!InterfaceMembers.Instance.TryConvertComparableMember(baseTypeName, baseTypeArguments, argumentCount, memberName, numberOfParameters, parameterDescriptions, returnTypeDescription, out _, out _, false))
                        {
                            continue;
                        }
                        handled = true;
                        return;
                    }

                    // The equatable check sits last in the loop, so a failure here also just moves
                    // on to the next base type.
                    if (InterfaceMembers.Instance.IsEquatableInterface(baseTypeName, argumentCount) && InterfaceMembers.Instance.TryConvertEquatableMember(baseTypeName, baseTypeArguments, argumentCount, memberName, numberOfParameters, parameterDescriptions, returnTypeDescription, out _, out _, false))
                    {
                        handled = true;
                        return;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Turns C# parameter text such as "int a, ref Foo b" into C++ parameter text and returns it.
    /// numberOfParameters is the number of comma-separated items, including an operator's first
    /// operand that is left out of the output. parameterTypes and parameterDescriptions are
    /// appended to when not null, and thisParameterName is set for member operators.
    /// </summary>
    public static string ConvertParameters(string line, out int numberOfParameters, bool isOperator, bool castsFromEnclosingType, bool isAbstract, bool isExtern, bool inInterface, List<string> parameterTypes, List<string> parameterDescriptions, bool registerParameters, string enclosingClassName, bool useScopeIndex, int scopeIndex, bool isConstructor, out string thisParameterName)
    {
        thisParameterName = "";

        // Empty input gives an empty list and a count of 0.
        if (line.Length == 0)
        {
            numberOfParameters = 0;
            return "";
        }

        string convertedParameterDeclareList = "";

        List<string> parameterNameList = StringHelper.Split(line, ',', false);

        numberOfParameters = parameterNameList.Count;

        // Counts the parameters actually written, so 1 marks the first one, which is written
        // without a leading comma.
        int paramStartIndex = 0;

        for (int counter = 0; counter < numberOfParameters; counter++)
        {
            parameterNameList[counter] = parameterNameList[counter].Trim();

            // __arglist has no typed form: the whole result becomes "__arglist", a note is
            // recorded and the loop stops.
            if (parameterNameList[counter] == "__arglist")
            {
                convertedParameterDeclareList = "__arglist";
                ConversionNotes.Add(ConversionNote.ArgListKeyword);
                break;
            }

            // An item without a space cannot be split into type and name, so the whole input text
            // replaces anything built so far and is returned unchanged.
            if (!parameterNameList[counter].Contains(' '))
            {
                convertedParameterDeclareList = line;
                break;
            }

            Member_Shared.ParseParameter(parameterNameList[counter], useScopeIndex, out string rawParameterName, out string genericPart, out string typeName, out string arraySuffix, out string modifiers, out _, out string initializationValue, out _, out bool isReadOnly);
            string cppTypeName = TypeMap.ToCppType(typeName);

            if (initializationValue.Length > 0)
            {
                // "default(int)" becomes "int()", a value-initialized object of the named type;
                // without a matching ')' the text is left as it is.
                if (TextUtility.StartsWithOrdinal(initializationValue, "default("))
                {
                    int openParenthesisIndex = initializationValue.IndexOf('(');
                    int closeParenthesisIndex = Convert_Shared.GetIndexOfClosingBracket(initializationValue, openParenthesisIndex);
                    if (closeParenthesisIndex > -1)
                    {
                        initializationValue = Convert_Shared.GetTextInsideBrackets(initializationValue, openParenthesisIndex, closeParenthesisIndex) + "()";
                    }
                }
                else
                {
                    // Other default values are converted as expressions of the parameter's type.
                    // The array-to-vector step here also changes cppTypeName, genericPart and
                    // arraySuffix for the declaration written below.
                    if (Options.Conversion.ConvertArraysToVectors && arraySuffix.Length > 0)
                    {
                        CppTypes.ConvertArrayToVector(ref arraySuffix, ref cppTypeName, ref genericPart);
                    }
                    ExpressionConverter valueConverter = new(cppTypeName, genericPart, arraySuffix);
                    valueConverter.Convert(ref initializationValue, false);
                }
            }
            else
            {
                initializationValue = "";
            }

            // For a member operator the first non-array operand of the enclosing type, or any type
            // when no enclosing class is known, becomes the C++ this. It is omitted from the
            // output, and its name goes to thisParameterName. Any other first operand is kept and
            // a note is recorded.
            if (isOperator && counter == 0 && !castsFromEnclosingType && arraySuffix.Length == 0)
            {
                if (arraySuffix.Length == 0)
                {
                    if (typeName == enclosingClassName || enclosingClassName.Length == 0)
                    {
                        thisParameterName = rawParameterName;
                        continue;
                    }
                }
                ConversionNotes.Add(ConversionNote.OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType);
            }

            paramStartIndex++;

            // The unconverted generic part is kept for the type-parameter lookup and symbol
            // registration below, which need the C# form.
            string originalGenericPart;
            if (genericPart.Length > 0)
            {
                originalGenericPart = genericPart;
                Generics.ConvertGenericArguments(ref genericPart);
            }
            else
            {
                originalGenericPart = "";
            }

            // Removes an [Out] or fully qualified Out attribute, with its brackets, from the
            // modifiers.
            int outIndex = TextUtility.IndexOfOrdinal(modifiers, "[Out");
            if (outIndex == -1)
            {
                outIndex = TextUtility.IndexOfOrdinal(modifiers, "[System.Runtime.InteropServices.Out");
            }
            if (outIndex > -1)
            {
                int indexCloseAttribute = Convert_Shared.GetIndexOfClosingBracket(modifiers, outIndex);
                if (indexCloseAttribute > -1)
                {
                    modifiers = modifiers.Remove(outIndex, 1 + indexCloseAttribute - outIndex);
                }
            }

            bool passedByConstReference = false, isStringParam = false;

            // Only non-array strings count as string parameters, which exempts them from the
            // const-reference rule below.
            if (cppTypeName == "std::wstring" && arraySuffix.Length == 0)
            {
                isStringParam = true;
            }

            bool isByReference;
            string pointerSymbol;
            // ref and out are removed from the modifiers and make the parameter by-reference; the
            // pointer symbol is then asked for in its by-reference form for non-arrays.
            if (StringHelper.IndexOfWord(modifiers, Keywords.Ref, 0, true) > -1 && !StringHelper.StartsWithAt(modifiers, 0, "[Out", false, false) && !StringHelper.StartsWithAt(modifiers, 0, "[System.Runtime.InteropServices.Out", false, false))
            {
                isByReference = true;
                modifiers = StringHelper.ReplaceWholeWord(modifiers, Keywords.Ref, "", false, true);
                StringHelper.NormalizeWhitespace(ref modifiers);
                pointerSymbol = CppTypes.GetPointerSymbol(cppTypeName, arraySuffix.Length == 0);
            }
            else if (StringHelper.IndexOfWord(modifiers, Keywords.Out, 0, true) > -1)
            {
                isByReference = true;
                modifiers = StringHelper.ReplaceWholeWord(modifiers, Keywords.Out, "", false, true);
                StringHelper.NormalizeWhitespace(ref modifiers);
                pointerSymbol = CppTypes.GetPointerSymbol(cppTypeName, arraySuffix.Length == 0);
            }
            else
            {
                isByReference = false;
                // Plain parameters of types that IsPassedByReference selects become const
                // references. Strings and collections get '&' when their options say so. dynamic
                // gets no symbol and a note, and anything else uses the type's own pointer symbol.
                if (!isStringParam && CppTypes.IsPassedByReference(cppTypeName, genericPart.Length > 0))
                {
                    passedByConstReference = true;
                    isByReference = true;
                }

                if (passedByConstReference)
                {
                    pointerSymbol = "&";
                }
                else if (isStringParam && Options.Conversion.PassStringsByReference)
                {
                    pointerSymbol = "&";
                }
                else if (TypeCategories.IsCollection(cppTypeName) && Options.Conversion.PassCollectionsByReference)
                {
                    pointerSymbol = "&";
                }
                else if (cppTypeName == "dynamic")
                {
                    pointerSymbol = "";
                    ConversionNotes.Add(ConversionNote.DynamicKeyword);
                }
                else
                {
                    pointerSymbol = CppTypes.GetPointerSymbol(cppTypeName, isByReference);
                }
            }

            // A remaining attribute at the start of the modifiers is removed and noted, since it
            // is not carried over.
            if (modifiers.StartsWith('['))
            {
                Attributes.Remove(ref modifiers, out _);
                ConversionNotes.Add(ConversionNote.NoEquivalentToAttributes);
            }

            // A params array becomes "std::vector<T> &name" when arrays turn into vectors, or else
            // the element type, name and array suffix. It is described but neither added to
            // parameterTypes nor registered.
            if (StringHelper.IndexOfText(modifiers, "params", 0, true) > -1)
            {
                if (paramStartIndex > 1)
                {
                    convertedParameterDeclareList += ", ";
                }

                if (Options.Conversion.ConvertArraysToVectors)
                {
                    convertedParameterDeclareList = convertedParameterDeclareList + "std::vector<" + cppTypeName + genericPart + "> &" + rawParameterName;
                }
                else
                {
                    convertedParameterDeclareList = convertedParameterDeclareList + cppTypeName + genericPart + " " + rawParameterName + arraySuffix;
                }

                if (parameterDescriptions != null)
                {
                    parameterDescriptions.Add(Member_Shared.GetTypeDescription(typeName, genericPart, arraySuffix, false, -1, -1));
                }
            }
            else
            {
                bool isCopyConstructorParameter = false;
                string convertedParameterDeclare;
                // Array parameters use the C++ array type and '&' for vectors or '*' for raw
                // arrays. The name is left out when the member is extern, or is abstract or in an
                // interface while IncludeParameterNames is off.
                if (arraySuffix.Length > 0)
                {
                    string arrayType = CppTypes.GetArrayType(cppTypeName, arraySuffix, genericPart, pointerSymbol);
                    string arrayPointerSymbol = Options.Conversion.ConvertArraysToVectors ? "&" : "*";
                    if (isExtern || (isAbstract || inInterface) && !Options.Conversion.IncludeParameterNames)
                    {
                        convertedParameterDeclare = (modifiers.Length > 0 ? modifiers + " " : "") + arrayType + arrayPointerSymbol;
                    }
                    else
                    {
                        convertedParameterDeclare = (modifiers.Length > 0 ? modifiers + " " : "") + arrayType + CppTypes.FormatPointerSymbol(arrayPointerSymbol) + rawParameterName;
                    }
                }
                else if (!isOperator && Options.Conversion.UseSharedPtrForParameter(pointerSymbol, cppTypeName))
                {
                    if (isByReference)
                    {
                        convertedParameterDeclare = "std::shared_ptr<" + cppTypeName + genericPart + ">" + CppTypes.FormatPointerSymbol("&") + rawParameterName;
                    }
                    else
                    {
                        convertedParameterDeclare = "std::shared_ptr<" + cppTypeName + genericPart + "> " + rawParameterName;
                    }
                }
                else
                {
                    if (passedByConstReference)
                    {
                        // A read-only or read-only collection type passed by const reference only
                        // gets a note.
                        if (isReadOnly || cppTypeName == "std::vector_readonly" || cppTypeName == "std::map_readonly")
                        {
                            ConversionNotes.Add(ConversionNote.ReadOnlyCollection);
                        }
                    }

                    // A constructor whose single parameter has the enclosing class's type is
                    // treated as a copy constructor when choosing const and reference.
                    isCopyConstructorParameter = isConstructor && numberOfParameters == 1 && enclosingClassName == typeName;
                    CppTypes.GetConstAndReference(cppTypeName, isStringParam, passedByConstReference, isOperator, isByReference, false, isCopyConstructorParameter, out bool isConst, out bool useReference);
                    string templateArguments = Generics.GetCppTemplateArguments(cppTypeName, genericPart);
                    convertedParameterDeclare = (modifiers.Length > 0 ? modifiers + " " : "") + (isConst ? "const " : "") + cppTypeName.Replace(".", "::") + templateArguments;

                    // Unnamed form: '&' or the pointer symbol right after the type, with "const"
                    // glued on for read-only pointers, as in "Foo*const".
                    if (isExtern || (isAbstract || inInterface) && !Options.Conversion.IncludeParameterNames)
                    {
                        if (useReference)
                        {
                            convertedParameterDeclare += "&";
                        }
                        else if (pointerSymbol.Length > 0)
                        {
                            convertedParameterDeclare += pointerSymbol;
                            if (isReadOnly)
                            {
                                convertedParameterDeclare += "const";
                            }
                        }
                    }
                    else
                    {
                        // Named form: a read-only pointer gives "Foo *const name", a read-only
                        // value gives "int const name", and otherwise the type is followed by the
                        // formatted reference or pointer symbol, or a space, and then the name.
                        if (useReference)
                        {
                            convertedParameterDeclare += CppTypes.FormatPointerSymbol("&");
                        }
                        else if (pointerSymbol.Length > 0)
                        {
                            if (isReadOnly)
                            {
                                convertedParameterDeclare = convertedParameterDeclare + " " + pointerSymbol + "const ";
                            }
                            else
                            {
                                convertedParameterDeclare += CppTypes.FormatPointerSymbol(pointerSymbol);
                            }
                        }
                        else if (isReadOnly)
                        {
                            convertedParameterDeclare += " const ";
                        }
                        else
                        {
                            convertedParameterDeclare += " ";
                        }
                        convertedParameterDeclare += rawParameterName;
                    }
                }

                // A default value survives as a C++ default argument, as in "int count = 0".
                if (initializationValue.Length > 0)
                {
                    convertedParameterDeclare = convertedParameterDeclare + " = " + initializationValue;
                }

                // Records the C++ type plus any array suffix; indexer declarations build their
                // index type list from this.
                if (parameterTypes != null)
                {
                    parameterTypes.Add(cppTypeName + arraySuffix);
                }

                if (parameterDescriptions != null)
                {
                    // The type-parameter lookup uses the member's type parameters and the
                    // unconverted generic part.
                    bool isTypeParameter = TypeParameters.TryFind(ClassContext.Instance.MethodTypeParameters, cppTypeName, originalGenericPart, out int typeParameterIndex, out int typeParameterCount);
                    parameterDescriptions.Add(Member_Shared.GetTypeDescription(typeName, genericPart, arraySuffix, isTypeParameter, typeParameterIndex, typeParameterCount));
                }

                // Registration can rename the parameter in the symbol table; the new name then
                // replaces the original as a whole word in this declaration. The scope index is 0
                // unless useScopeIndex is set.
                if (registerParameters)
                {
                    SymbolInfo symbol = Symbols.Instance.AddParameter(rawParameterName, cppTypeName, isOperator, useScopeIndex ? scopeIndex : 0, false, originalGenericPart, arraySuffix, false, false, false, false, typeName, true, isCopyConstructorParameter);
                    if (symbol != null && symbol.NewName.Length > 0)
                    {
                        convertedParameterDeclare = StringHelper.ReplaceWholeWord(convertedParameterDeclare, rawParameterName, symbol.NewName, false, true);
                    }
                }

                if (paramStartIndex == 1)
                {
                    convertedParameterDeclareList = convertedParameterDeclare;
                }
                else
                {
                    convertedParameterDeclareList = convertedParameterDeclareList + ", " + convertedParameterDeclare;
                }

                if (inInterface)
                {
                    ConversionNotes.AddComment("The parameter " + rawParameterName + " was renamed since it is a keyword");
                }
            }
        }
        return convertedParameterDeclareList;
    }


    /// <summary>
    /// Turns "&lt;out T, U&gt;" into "template&lt;typename T, typename U&gt;". Text without a
    /// matching closing '&gt;' is returned unchanged.
    /// </summary>
    private static string GetTemplateHeader(string genericParameters)
    {
        int closingIndex = Convert_Shared.GetIndexOfClosingAngleBracket(genericParameters, 0);
        if (closingIndex == -1)
        {
            return genericParameters;
        }

        string templateParameters = "";
        // The text between the outer brackets is split at commas into one entry per type
        // parameter.
        List<string> typeParameters = StringHelper.Split(genericParameters.Substring(1, closingIndex - 1), ',', false);
        for (int counter = 0; counter < typeParameters.Count; counter++)
        {
            typeParameters[counter] = typeParameters[counter].Trim();
            // Variance markers have no C++ equivalent: "out T" or "in T" is cut to "T" after a
            // note is recorded.
            if (TextUtility.StartsWithOrdinal(typeParameters[counter], "out ") || TextUtility.StartsWithOrdinal(typeParameters[counter], "in "))
            {
                ConversionNotes.Add(ConversionNote.GenericCovarianceContravariance);
                int spaceIndex = typeParameters[counter].IndexOf(' ');
                typeParameters[counter] = typeParameters[counter].Substring(spaceIndex + 1);
            }

            if (counter > 0)
            {
                templateParameters += ", ";
            }
            templateParameters = templateParameters + "typename " + typeParameters[counter].Trim();
        }
        return "template<" + templateParameters + ">";
    }
}
