/// <summary>
/// Converts C# field and local variable declaration text into C++ declaration text.
/// TryParseDeclaration splits a declaration into its leading keywords, its type (with generic
/// arguments and array brackets cut out) and each declarator's name and initializer.
/// ConvertLocalDeclaration and ConvertFieldDeclaration both call it, then rebuild the line from its
/// indentation, choosing auto, shared_ptr, pointer, reference or const forms and rewriting
/// initializers. Locals are recorded in ProjectStorage at the method's scope depth; fields are
/// either registered as members (registerFields true) or written out as final text.
/// AppendArrayPointerType is the shared path for arrays when vectors are not used.
/// </summary>
internal static class ProjectVariableOrFieldDeclarationConverter
{
    /// <summary>
    /// Returns false when cancellation is requested, when no type name can be read, when the text
    /// after the type has no '[' and does not begin with a space, or when a declarator has no name.
    /// Every out value is given a default first, so callers can read them after a false result. For
    /// " a = 1, b;" left after the type, the declarators are " a = 1" and " b;", which give names a
    /// and b with values "1" and "" and set hasValues.
    /// </summary>
    public static bool TryParseDeclaration(string declaration, bool allowAccessModifiers, out string modifiers, out string fullTypeName, out string typeName, out string arrayString, out System.Collections.Generic.List<string> variableNames, out bool hasValues, out System.Collections.Generic.List<string> valueStrings, out bool isGeneric, out string templateTypes, out string translatedTemplateTypes, out bool isConst, out bool isVar)
    {
        modifiers = "";
        typeName = "";
        fullTypeName = "";
        arrayString = "";
        variableNames = new System.Collections.Generic.List<string>();
        valueStrings = new System.Collections.Generic.List<string>();
        hasValues = false;
        templateTypes = "";
        translatedTemplateTypes = "";
        isGeneric = false;
        isConst = false;
        isVar = false;
        // Trimming matters here: leading indentation would make the first space-delimited word
        // empty, which matches no keyword and ends keyword stripping at once.
        declaration = declaration.Trim();

        int spaceIndex;
        if (allowAccessModifiers)
        {
            // Strips leading keywords one word at a time, removing each word with its following
            // space. The first word that matches none of them ends the loop and is taken as the
            // start of the type. Modifiers keep their source order, joined by single spaces.
            while ((spaceIndex = StringParser.IndexOfOutsideStrings(declaration, ' ', 0)) > -1)
            {
                // Returning here leaves the out values partly filled; callers only use them on a
                // true result.
                if (AppCore.IsCancellationRequested)
                    return false;

                string temp = declaration.Substring(0, spaceIndex);
                if (temp == Keyword.const_)
                {
                    isConst = true;
                    declaration = declaration.Substring(temp.Length + 1);
                }
                else if (temp == Keyword.public_ || temp == Keyword.private_ || temp == Keyword.internal_ || temp == Keyword.protected_ || temp == Keyword.static_ || temp == Keyword.readonly_ || temp == "volatile")
                {
                    // The first modifier is stored without a leading space; later ones are
                    // appended after a space, e.g. "public static".
                    if (modifiers.Length == 0)
                        modifiers = temp;
                    else
                        modifiers = modifiers + " " + temp;
                    declaration = declaration.Substring(temp.Length + 1);
                }
                else if (IsCheckedKeyword(temp))
                {
                    ConversionNotes.AddWarning(ConversionWarnings.NoEquivalentToWord, temp);
                    declaration = declaration.Substring(temp.Length + 1);
                }
                else
                    break;
            }
        }
        else
            while ((spaceIndex = StringParser.IndexOfOutsideStrings(declaration, ' ', 0)) > -1)
            {
                if (AppCore.IsCancellationRequested)
                    return false;

                string temp = declaration.Substring(0, spaceIndex);
                if (temp == Keyword.const_)
                {
                    isConst = true;
                    declaration = declaration.Substring(temp.Length + 1);
                }
                else if (IsCheckedKeyword(temp))
                {
                    ConversionNotes.AddWarning(ConversionWarnings.NoEquivalentToWord, temp);
                    declaration = declaration.Substring(temp.Length + 1);
                }
                else
                    break;
            }

        // An empty result means the text does not start with a type, so it is not treated as a
        // declaration.
        fullTypeName = IdentifierParser.GetFirstClassName(declaration, 0);
        if (fullTypeName.Length == 0)
            return false;
        // What follows the type name; generic arguments and array brackets are cut out of this
        // text until only the declarators remain.
        string varsAndArrayString = declaration.Substring(fullTypeName.Length);

        if (StringParser.ContainsOutsideStrings(varsAndArrayString, 0, '<', true))
        {
            // templateTypes keeps the C# form including both angle brackets, e.g. "<int, string>",
            // and is what gets stored for the variable. translatedTemplateTypes holds the C++ form
            // used in the emitted text.
            int posStart = StringParser.IndexOfOutsideStrings(varsAndArrayString, '<', 0);
            if (posStart > -1)
            {
                int posEnd = Enclosures.GetClosingAngleIndex(varsAndArrayString, posStart);

                // Inclusive length: '<' at 0 and the matching '>' at 4 give 5 characters.
                int templateLength = 1 + posEnd - posStart;
                templateTypes = varsAndArrayString.Substring(posStart, templateLength);
                isGeneric = true;

                // When the closing '>' is followed by '.', the token read from there is appended
                // to templateTypes after a dot. The token is then removed from the text together
                // with one more character, so it is not later read as a variable name.
                if (varsAndArrayString.Length > posEnd + 1 && varsAndArrayString[posEnd + 1] == '.')
                {
                    string suffix = TokenReader.ReadToken(varsAndArrayString, posEnd + 1, OperatorSets.UnaryOps);
                    templateTypes = templateTypes + "." + suffix;
                    varsAndArrayString = varsAndArrayString.Remove(posEnd + 1, suffix.Length + 1);
                }

                translatedTemplateTypes = TemplateTypeTranslator.Translate(templateTypes);

                // Removal comes last because posStart and posEnd index the text as it was before
                // the generic arguments were taken out.
                varsAndArrayString = varsAndArrayString.Remove(posStart, templateLength);
            }
            else
                translatedTemplateTypes = "";
        }

        // The bracket group from the first '[' to the index that _g304._g325 returns is stored as
        // arrayString, e.g. "[]" or "[,]". Only the text after it is kept. If that index is -1,
        // nothing is cut.
        if (StringParser.ContainsOutsideStrings(varsAndArrayString, 0, '[', true))
        {
            int posStart = varsAndArrayString.IndexOf('[');
            int posEnd = _g304._g325(varsAndArrayString, posStart);

            if (posEnd > -1)
            {
                arrayString = varsAndArrayString.Substring(posStart, posEnd - posStart + 1);
                varsAndArrayString = varsAndArrayString.Substring(posEnd + 1);
            }
        }
        else if (!varsAndArrayString.StartsWith(' '))
            return false;

        // "var" is recognised only for locals; for fields it goes through GetNonGenericTypeName
        // like any other type.
        if (!allowAccessModifiers && fullTypeName == "var")
        {
            isVar = true;
            typeName = "var";
        }
        else
            typeName = TypeNameHelper.GetNonGenericTypeName(fullTypeName);

        System.Collections.Generic.List<string> declarators;

        // A var declaration is never split at commas. The whole remainder is one declarator, so
        // commas inside its initializer stay intact.
        if (!allowAccessModifiers && isVar)
            declarators = new System.Collections.Generic.List<string> { varsAndArrayString };
        else
            declarators = StringParser.SplitOutsideBrackets(varsAndArrayString, ',', false);

        for (int i = 0; i < declarators.Count; i++)
        {
            string declarator = declarators[i].Trim();
            string name = Identifiers.GetNextWord(declarator, 0);
            if (name.Length == 0)
                return false;

            variableNames.Add(name);

            // Each declarator adds exactly one entry to variableNames and one to valueStrings,
            // keeping index j aligned in both lists; "" marks a declarator with no initializer.
            // The value is the text after the first '=', with leading spaces and trailing
            // semicolons removed.
            string valuesString = declarator.Trim().Substring(name.Length);
            if (StringParser.ContainsOutsideStrings(valuesString, 0, '=', true))
            {
                int equalsIndex = valuesString.IndexOf('=');
                valueStrings.Add(valuesString.Substring(equalsIndex + 1).TrimStart().TrimEnd(';'));
                hasValues = true;
            }
            else
                valueStrings.Add("");
        }

        return true;
    }

    /// <summary>
    /// Matches only the exact words checked and unchecked.
    /// </summary>
    private static bool IsCheckedKeyword(string word)
    {
        if (word == "checked" || word == "unchecked")
            return true;
        return false;
    }

    /// <summary>
    /// Rewrites line in place as a C++ local declaration and registers each variable; when parsing
    /// fails the line is left unchanged. lines and lineIndex are passed on to RequiresReference.
    /// </summary>
    public static void ConvertLocalDeclaration(ref string line, ProjectMethodBuilder method, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        if (TryParseDeclaration(line, false, out string modifiers, out string fullTypeName, out string type, out string arrayString, out System.Collections.Generic.List<string> variableNames, out bool hasValues, out System.Collections.Generic.List<string> valueStrings, out bool isGeneric, out string templateTypes, out string translatedTemplateTypes, out bool isConst, out bool isVar))
        {
            // Captured before the line is rebuilt from its indentation, so a terminating ';' can
            // be restored at the end.
            bool endsWithSemicolon = line.EndsWith(';');

            // The read-only collection warning is raised only when IsReadOnlyCollection also
            // confirms the type.
            if (type == "std::vector_readonly" || type == "std::map_readonly")
            {
                if (GeneralConverter.IsReadOnlyCollection(type, isGeneric))
                    ConversionNotes.AddWarning(ConversionWarnings.ReadOnlyCollection);
            }

            // auto is used for var, and for an initialized non-array Object-typed local unless
            // KeepObjectType is set. A lone "new Object()" or "new System.Object()" initializer
            // keeps the explicit type, because that initializer is dropped further down and auto
            // would then have nothing to deduce from.
            bool useAuto = false;
            if (isVar)
                useAuto = true;
            else if (hasValues && arrayString.Length == 0 && TypeClassifier.GetFrameworkType(type) == FrameworkType.Object && !Options.Current.KeepObjectType)
            {
                if (valueStrings.Count != 1 || (valueStrings[0] != "new Object()" && valueStrings[0] != "new System.Object()"))
                {
                    type = "var";
                    useAuto = true;
                }
            }

            // No pointer or reference suffix for dynamic (with a warning), for var, or for names
            // that IsNonPointerVariable accepts; otherwise GetRefOrPointer derives it from the
            // type.
            string refOrPointer;
            if (type == "dynamic")
            {
                ConversionNotes.AddWarning(ConversionWarnings.DynamicKeyword);
                refOrPointer = "";
            }
            else if (isVar && (useAuto || type == "var"))
                refOrPointer = "";
            else if (GeneralConverter.IsNonPointerVariable(variableNames[0]))
                refOrPointer = "";
            else
                refOrPointer = GeneralConverter.GetRefOrPointer(type, false);

            // From here the line is rebuilt as its indentation followed by appended parts.
            line = StringParser.GetIndentation(line);

            if (modifiers.Length > 0)
                line = line + modifiers + " ";

            // const becomes constexpr, or const for string types. With a pointer suffix this
            // prefix is written only when ConstexprForPointers is set; otherwise const is placed
            // after the pointer in the name loop.
            if (isConst)
            {
                if (refOrPointer.Length == 0 || Options.Current.ConstexprForPointers)
                {
                    if (TypeClassifier.GetFrameworkType(type) != FrameworkType.String)
                        line = line + "constexpr ";
                    else
                        line = line + "const ";
                }
            }
            else if (variableNames.Count == 1)
            {
                if (type == "std::vector" || type == "std::vector_readonly")
                {
                    if (StringSearch.Contains(valueStrings[0], ".AsReadOnly()"))
                    {
                        int asReadOnlyIndex = StringSearch.IndexOf(valueStrings[0], ".AsReadOnly()");
                        valueStrings[0] = valueStrings[0].Remove(asReadOnlyIndex, ".AsReadOnly()".Length);
                        if (type == "std::vector")
                            line = line + "const ";
                    }
                }
            }

            bool hasArray = false;
            bool isSharedPointer = false;

            // For var, the type inferred from the first initializer replaces the parsed one, so
            // the array handling and the stored local use it. If inference fails, type stays
            // "var".
            if (isVar && TypeClassifier.TryInferValueType(valueStrings[0], out string valuesType, out string valuesTemplateTypes, out string valuesArrayString, false, true))
            {
                fullTypeName = valuesType;
                type = TypeNameHelper.GetNonGenericTypeName(fullTypeName);
                templateTypes = valuesTemplateTypes;
                arrayString = valuesArrayString;
            }

            // The base type text is chosen here. It is auto, or a vector type for arrays when
            // UseVectorsForArrays is set, or an element type with pointer stars otherwise. It may
            // also be std::shared_ptr, or the type with '.' turned into '::', so
            // "System.Text.StringBuilder" becomes "System::Text::StringBuilder".
            if (useAuto)
                line = line + "auto";
            else if (arrayString.Length > 0)
            {
                if (Options.Current.UseVectorsForArrays)
                    line = line + GeneralConverter.GetArrayTypeName(type, arrayString, translatedTemplateTypes, refOrPointer);
                else
                {
                    // AppendArrayPointerType may rewrite the first initializer and replaces
                    // refOrPointer with the star string, so both are written back.
                    string initializer = valueStrings[0];
                    hasArray = true;
                    AppendArrayPointerType(ref line, arrayString, type, translatedTemplateTypes, ref initializer, ref refOrPointer, false);
                    valueStrings[0] = initializer;
                }
            }
            else if (Options.Current.UseSharedPointer(refOrPointer))
            {
                line = line + "std::shared_ptr<" + type.Replace(".", "::") + translatedTemplateTypes + ">";
                isSharedPointer = true;
            }
            else
            {
                string optionalStandardType = StandardClassNameConverter.GetTemplateSuffix(type, translatedTemplateTypes);
                line = line + type.Replace(".", "::") + optionalStandardType;
            }

            // Emits each declarator in order, separated by commas, and picks how the name is
            // written. Vector arrays and shared pointers take a plain name, and a const pointer is
            // written as "* const name". Otherwise RequiresReference can switch the name to a
            // reference and supply a rewritten initializer, or the refOrPointer suffix is used.
            for (int j = 0; j < variableNames.Count; j++)
            {
                if (arrayString.Length > 0 && !hasArray && !useAuto)
                    line = line + " " + variableNames[j];
                else if (isConst && refOrPointer.Length > 0)
                {
                    if (isSharedPointer)
                        line = line + " " + variableNames[j];
                    else
                        line = line + " " + refOrPointer + " " + Keyword.const_ + " " + variableNames[j];
                }
                else if (isSharedPointer)
                    line = line + " " + variableNames[j];
                else if (GeneralConverter.RequiresReference(variableNames[j], type, translatedTemplateTypes, arrayString, valueStrings[j], out string updatedValuesString, lines, lineIndex))
                {
                    if (updatedValuesString.Length > 0)
                        valueStrings[j] = updatedValuesString;
                    line = line + GeneralConverter.FormatRefOrPointer("&") + variableNames[j];
                }
                else
                    line = line + GeneralConverter.FormatRefOrPointer(refOrPointer) + variableNames[j];

                // A nullptr initializer is dropped for std:: types and vector arrays, since those
                // are emitted as objects rather than pointers; string types keep it.
                if (valueStrings[j].Length > 0 && valueStrings[j] == "nullptr" && TypeClassifier.GetFrameworkType(fullTypeName) != FrameworkType.String)
                {
                    if (StringSearch.StartsWith(type, "std::") || (arrayString.Length > 0 && Options.Current.UseVectorsForArrays))
                        valueStrings[j] = "";
                }

                if (valueStrings[j].Length > 0)
                {
                    string temp = valueStrings[j];
                    // The initializer is rewritten for the declared type; if conversion fails the
                    // original text is kept.
                    if (new TypeExpressionConverter(type, translatedTemplateTypes, arrayString).TryConvert(ref temp, false))
                        valueStrings[j] = temp;

                    if (valueStrings[j] != "new Object()" && valueStrings[j] != "new System.Object()")
                        line = line + " = " + valueStrings[j];

                    int equalIndex = line.IndexOf('=');
                    // For arrays initialized with a brace list, the elements between '{' and its
                    // matching '}' are converted in place. The search starts at the first '=' in
                    // the rebuilt line.
                    if (equalIndex > -1 && arrayString.Length > 0 && StringParser.NextNonSpaceChar(line, equalIndex + 1) == '{')
                    {
                        int index = line.IndexOf('{', equalIndex + 1);
                        int endIndex = Enclosures.GetClosingIndex(line, index);
                        CSharpToCPlusHelpers.ConvertInitializerElements(ref line, type, _g345.ArrayType, index, ref endIndex);
                    }
                }

                if (j < variableNames.Count - 1)
                    line = line + ",";

                // Every declarator is registered at depth method.Scopes.Count so later lines can
                // look up its type; for var this is the inferred type.
                ProjectStorage.Instance.AddLocalVariable(variableNames[j], type, false, method.Scopes.Count, isConst, templateTypes, arrayString, false, false, false, hasArray, fullTypeName, false, false);
            }

            // Restores a semicolon that the source had but the rebuilt line lacks.
            if (endsWithSemicolon && !line.EndsWith(';'))
                line = line + ";";
        }
    }

    /// <summary>
    /// With registerFields true, each field is recorded through AddMember and static ones in
    /// ConstVariables. With false, the output text gets lock-object mutexes, read-only collection
    /// handling, static inline definitions and const requirements. Both passes rebuild line.
    /// </summary>
    public static void ConvertFieldDeclaration(ref string line, bool registerFields)
    {
        CodeText.CollapseSpaces(ref line);
        // volatile is removed before parsing, with a warning.
        int volatileIndex = StringParser.IndexOfWord(line, "volatile ", 0, true);
        if (volatileIndex > -1)
        {
            line = line.Remove(volatileIndex, "volatile ".Length);
            ConversionNotes.AddWarning(ConversionWarnings.NoEquivalentToVolatileVariables);
        }

        DeclarationPreprocessor.Normalize(ref line, true);

        // A leading new modifier word is removed so it is not read as the type; hadNewModifier is
        // passed on to AddMember.
        bool hadNewModifier;
        if (GeneralConverter.HasNewModifier(line))
        {
            hadNewModifier = true;
            line = StringParser.ReplaceWord(line, Keyword.new_ + " ", "", false, true);
        }
        else
            hadNewModifier = false;

        if (TryParseDeclaration(line, true, out string modifiers, out string fullTypeName, out string type, out string arrayString, out System.Collections.Generic.List<string> variableNames, out bool hasValues, out System.Collections.Generic.List<string> valueStrings, out bool isGeneric, out string templateTypes, out string translatedTemplateTypes, out bool isConst, out bool isVar))
        {
            string refOrPointer;
            bool endsWithSemicolon = line.EndsWith(';');
            if (type == "dynamic")
            {
                ConversionNotes.AddWarning(ConversionWarnings.DynamicKeyword);
                refOrPointer = "";
            }
            else
                refOrPointer = GeneralConverter.GetRefOrPointer(type, false);

            // readonly and static are read from the source line before it is rebuilt. A static
            // word that appears only after the first '=' lies in the initializer and does not make
            // the field static.
            bool isReadOnly = StringParser.IndexOfWord(line, Keyword.readonly_, 0, true) > -1;
            bool isStatic;
            int staticIndex = StringParser.IndexOfWord(line, Keyword.static_, 0, true);
            if (staticIndex > -1)
            {
                int equalsIndex = line.IndexOf('=');
                if (equalsIndex == -1)
                    isStatic = true;
                else if (staticIndex < equalsIndex)
                    isStatic = true;
                else
                    isStatic = false;
            }
            else
                isStatic = false;
            // Saved now because the rebuilt line no longer holds the source '='; it decides below
            // whether const is stripped.
            bool isStaticReadOnlyWithValue = isStatic && isReadOnly && line.IndexOf('=') > -1;

            line = StringParser.GetIndentation(line);

            if (modifiers.Length > 0)
                line = line + modifiers + " ";

            // Output pass only: readonly on a confirmed read-only collection is removed with a
            // warning, and isReadOnly is cleared so no const is added later.
            if (!registerFields)
            {
                if (isReadOnly || type == "std::vector_readonly" || type == "std::map_readonly")
                {
                    if (GeneralConverter.IsReadOnlyCollection(type, isGeneric))
                    {
                        isReadOnly = false;
                        line = StringParser.ReplaceWord(line, Keyword.readonly_ + " ", "", false, true);
                        ConversionNotes.AddWarning(ConversionWarnings.ReadOnlyCollection);
                    }
                }
            }

            // Computed after that clearing, so a dropped readonly no longer makes the pointer
            // const.
            bool isReadOnlyWithRefOrPointer = isReadOnly && refOrPointer.Length > 0;

            bool isConstexpr = false;

            // const fields become static constexpr, or static const for strings. The string case
            // also sets isReadOnly and isStatic so the initializer and AddMember treat it as a
            // static read-only field.
            if (isConst)
            {
                if (TypeClassifier.GetFrameworkType(type) != FrameworkType.String)
                {
                    line = line + Keyword.static_ + " constexpr ";
                    isConstexpr = true;
                }
                else
                {
                    line = line + Keyword.static_ + " const ";
                    isReadOnly = true;
                    isStatic = true;
                }
            }
            else if (variableNames.Count == 1)
            {
                if (type == "std::vector" || type == "std::vector_readonly")
                {
                    if (StringSearch.Contains(valueStrings[0], ".AsReadOnly()"))
                    {
                        int asReadOnlyIndex = StringSearch.IndexOf(valueStrings[0], ".AsReadOnly()");
                        valueStrings[0] = valueStrings[0].Remove(asReadOnlyIndex, ".AsReadOnly()".Length);
                        if (type == "std::vector")
                            line = line + "const ";
                    }
                }
            }

            // Output pass: a single non-array, non-generic Object field that IsLockObject accepts
            // becomes a std::mutex when ConvertLockObjectsToMutex is set. It keeps its access
            // modifier and static, drops any initializer and returns before the rest of the
            // conversion.
            if (!registerFields && arrayString.Length == 0 && templateTypes.Length == 0 && Options.Current.ConvertLockObjectsToMutex && TypeClassifier.GetFrameworkType(type) == FrameworkType.Object && variableNames.Count == 1 && GeneralConverter.IsLockObject(variableNames[0]))
            {
                string accessModifiers = DeclarationParser.GetAccessModifier(line);
                line = StringParser.GetIndentation(line) + (accessModifiers.Length > 0 ? accessModifiers + " " : "") + (isStatic ? Keyword.static_ + " " : "") + "std::mutex " + variableNames[0] + ";";
                return;
            }

            bool hasArray = false;
            bool isSharedPointer = false;

            if (arrayString.Length > 0)
            {
                // In the vector path readonly becomes const. Fields pass suppressWarning as true,
                // so no array-to-pointer warning is raised for them.
                if (Options.Current.UseVectorsForArrays)
                {
                    line = StringParser.ReplaceWord(line, Keyword.readonly_, Keyword.const_, false, true);
                    line = line + GeneralConverter.GetArrayTypeName(type, arrayString, translatedTemplateTypes, refOrPointer);
                }
                else
                {
                    string initializer = valueStrings[0];
                    hasArray = true;
                    AppendArrayPointerType(ref line, arrayString, type, translatedTemplateTypes, ref initializer, ref refOrPointer, true);
                    valueStrings[0] = initializer;
                }
            }
            else if (Options.Current.UseSharedPointer(refOrPointer))
            {
                line = line + "std::shared_ptr<" + type.Replace(".", "::") + translatedTemplateTypes + ">";
                isSharedPointer = true;
            }
            else
            {
                string optionalStandardType = StandardClassNameConverter.GetTemplateSuffix(type, translatedTemplateTypes);
                line = line + type.Replace(".", "::") + optionalStandardType;
            }

            // Static readonly integral scalars are given in-class initializers and defaults the
            // same way as instance fields.
            bool isStaticReadOnlyIntegral = isStatic && isReadOnly && arrayString.Length == 0 && !isGeneric && GeneralConverter.IsIntegralType(type);

            for (int j = 0; j < variableNames.Count; j++)
            {
                if (hasValues && valueStrings[j] == "nullptr" && TypeClassifier.GetFrameworkType(fullTypeName) != FrameworkType.String)
                {
                    if (StringSearch.StartsWith(type, "std::") || (arrayString.Length > 0 && Options.Current.UseVectorsForArrays))
                        valueStrings[j] = "";
                }

                // A readonly pointer field has readonly removed, and const is placed after the
                // pointer so the pointer itself is const. Shared pointers and plain fields turn
                // readonly into const in place.
                if (arrayString.Length > 0 && !hasArray)
                    line = line + " " + variableNames[j];
                else if (isSharedPointer)
                {
                    line = StringParser.ReplaceWord(line, Keyword.readonly_, Keyword.const_, false, true);
                    line = line + " " + variableNames[j];
                }
                else if (GeneralConverter.RequiresReference(variableNames[j], type, translatedTemplateTypes, arrayString, valueStrings[j], out string updatedValuesString, null, -1))
                {
                    if (updatedValuesString.Length > 0)
                        valueStrings[j] = updatedValuesString;
                    line = line + GeneralConverter.FormatRefOrPointer("&") + variableNames[j];
                }
                else if (isReadOnlyWithRefOrPointer)
                {
                    line = StringParser.ReplaceWord(line, " " + Keyword.readonly_, "", false, true);
                    line = line + GeneralConverter.FormatRefOrPointer(refOrPointer) + Keyword.const_ + " " + variableNames[j];
                }
                else
                {
                    line = StringParser.ReplaceWord(line, Keyword.readonly_, Keyword.const_, false, true);
                    line = line + GeneralConverter.FormatRefOrPointer(refOrPointer) + variableNames[j];
                }

                // Without an initializer, instance non-readonly fields and static readonly
                // integrals get GetDefaultValue when the type is a value type and not a pointer or
                // array. Other static fields in the output pass also get a default when one
                // applies, and "static" becomes "static inline" so they are defined in the class.
                if (valueStrings[j].Length == 0)
                {
                    if (isStaticReadOnlyIntegral || (!isStatic && !isReadOnly))
                    {
                        if (refOrPointer.Length == 0 && arrayString.Length == 0 && GeneralConverter.IsValueType(type))
                        {
                            string defaultValue = GeneralConverter.GetDefaultValue(type, translatedTemplateTypes, false);
                            if (defaultValue.Length > 0)
                            {
                                line = line + " = " + defaultValue;
                                if (j == variableNames.Count - 1)
                                    line = line + ";";
                            }
                        }
                    }
                    else if (isStatic)
                    {
                        if (!registerFields)
                        {
                            string defaultValue = GeneralConverter.GetDefaultValue(type, translatedTemplateTypes, false);
                            if (defaultValue.Length > 0 && refOrPointer.Length == 0 && arrayString.Length == 0 && GeneralConverter.IsValueType(type))
                                line = line.TrimEnd(';') + " = " + defaultValue + (j == variableNames.Count - 1 ? ";" : "");
                            if (!line.Contains("static inline"))
                                line = StringParser.ReplaceWord(line, "static", "static inline", false, true);
                        }
                    }
                }
                else
                {
                    // Object-creation initializers are replaced with Keyword.emptyObject_ before
                    // type conversion.
                    valueStrings[j] = valueStrings[j].Replace("new Object()", Keyword.emptyObject_);
                    valueStrings[j] = valueStrings[j].Replace("new System.Object()", Keyword.emptyObject_);
                    string temp = valueStrings[j];
                    if (new TypeExpressionConverter(type, translatedTemplateTypes, arrayString).TryConvert(ref temp, false))
                        valueStrings[j] = temp;

                    // Where the initializer goes: constexpr, static readonly integral, instance
                    // non-const and const integral fields take it in place. Other static or const
                    // fields, or fields outside any type, take it as "static inline" only in the
                    // output pass. Otherwise it is dropped.
                    if (isConstexpr)
                        line = line + " = " + valueStrings[j];
                    else if (isStaticReadOnlyIntegral || (!isStatic && !isConst))
                        line = line + " = " + valueStrings[j];
                    else if ((isConst || (isReadOnly && isStatic)) && arrayString.Length == 0 && GeneralConverter.IsIntegralType(type))
                        line = line + " = " + valueStrings[j];
                    else if (ScopeStack.Instance.GetCurrentTypeName().Length <= 0 || isStatic || isConst)
                    {
                        if (!registerFields)
                        {
                            line = line.TrimEnd(';');
                            if (!line.Contains("static inline"))
                                line = StringParser.ReplaceWord(line, "static", "static inline", false, true);
                            line = line + " = " + valueStrings[j];
                        }
                    }
                }

                if (j < variableNames.Count - 1)
                    line = line + ",";

                // A static readonly field with no initializer anywhere loses its const.
                if (isStatic && isReadOnly && !isConst && !isStaticReadOnlyWithValue && line.IndexOf('=') == -1)
                    line = StringParser.ReplaceWord(line, Keyword.const_ + " ", "", false, true);

                if (registerFields)
                {
                    // A field counts as protected only when it has protected without internal and
                    // is not private.
                    bool isPrivate = StringParser.IndexOfWord(line, Keyword.private_ + " ", 0, true) > -1;
                    bool isProtectedOnly;
                    if (isPrivate)
                        isProtectedOnly = false;
                    else
                        isProtectedOnly = StringParser.IndexOfWord(line, Keyword.protected_, 0, true) > -1 && StringParser.IndexOfWord(line, Keyword.internal_, 0, true) == -1;

                    ProjectStorage.Instance.AddMember(variableNames[j], isPrivate, ScopeStack.Instance.GetCurrentTypeName(), type, isConst, isStatic, hadNewModifier, isReadOnly, templateTypes, arrayString, hasArray, isProtectedOnly, fullTypeName);

                    // Static fields are also added to ConstVariables when that manager exists,
                    // with a flag that marks arrays.
                    if (isStatic)
                    {
                        ProjectConstVariableManager constVariables = ProjectStorage.Instance.ConstVariables;
                        if (constVariables != null)
                            constVariables.Add(variableNames[j], arrayString.Length > 0, ConversionType.UserCode, isPrivate);
                    }
                }
                else
                {
                    // Output pass: a const requirement already recorded for this variable is
                    // applied again through SetRequiresConst.
                    if (ProjectStorage.Instance.TryGetVariable(variableNames[j], out string variableType, out VariableRequiresConstType requiresConstType) && requiresConstType != VariableRequiresConstType.None)
                        ProjectStorage.Instance.SetRequiresConst(variableNames[j], requiresConstType);
                }
            }

            if (endsWithSemicolon && !line.EndsWith(';'))
                line = line + ";";
        }
    }

    /// <summary>
    /// One star is added per bracket pair and per comma inside brackets, plus one more for
    /// non-collection types. So "[,]" on int gives 1 + 1 + 1 = "***", and "[]" on a collection
    /// gives "*". The stars go into refOrPointer for the name loop; line only gets the type and
    /// template text. A brace initializer becomes a new-expression, so "{1, 2}" for int "[]"
    /// becomes "new int[] {1, 2}".
    /// </summary>
    private static void AppendArrayPointerType(ref string line, string arrayString, string type, string templateTypes, ref string initializer, ref string refOrPointer, bool suppressWarning)
    {
        bool isCollection = TypeNameHelper.IsCollection(type);
        int squareCount = Enclosures.CountEnclosures(arrayString, EnclosureKind.Square);

        int commaCount = StringParser.CountOutsideStrings(arrayString, ',');

        if (isCollection)
            refOrPointer = StringParser.Repeat(squareCount + commaCount, "*");
        else
            refOrPointer = StringParser.Repeat(squareCount + commaCount + 1, "*");

        if (initializer.Length > 0 && initializer.StartsWith('{'))
            initializer = "new " + type + templateTypes + arrayString + " " + initializer;

        line = line + type.Replace(".", "::") + templateTypes;

        if (!suppressWarning && !Options.Current.SuppressArrayPointerWarning)
            ConversionNotes.AddWarning(ConversionWarnings.ArrayConvertedToPointer);
    }
}
