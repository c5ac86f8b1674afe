/*
 * Rewrites a single C# class, struct, interface or enum declaration line into its C++ form in
 * place. The class, struct and interface paths share one sequence: drop partial, split the text
 * after the base-list colon from the header while keeping any where clause, and pull out the type
 * parameter list. They then apply namespace scoping, strip new, rebuild the line and turn every
 * dot into ::. Base and interface names come back through out parameters and the caller's
 * interfaces list, and the class path registers referenced types with TypeReferences. With module
 * output on, a namespace-scope type that is not local to a using statement gets an export prefix.
 */
using System.Collections.Generic;

namespace LorriVik_Conversion_Logic;

static class TypeDeclarationConverter
{
    /// <summary>
    /// For example, "class Foo&lt;T&gt; : Base&lt;T&gt;, IDisposable where T : new()" splits into
    /// the declaration "class Foo&lt;T&gt; where T : new()" and the base text "Base&lt;T&gt;,
    /// IDisposable". ExtractTypeParameters then leaves "class Foo" and returns "&lt;T&gt; where T :
    /// new()".
    /// </summary>
    public static void ConvertClassDeclaration(ref string line, string className, bool isNamespaceScope, out string baseClass, out bool isStatic, out bool isAbstract, out string typeParameters, List<string> interfaces, out string baseList)
    {
        baseClass = "";
        baseList = "";

        // partial is removed first so it is never carried into the declaration or the base text.
        line = TextUtils.ReplaceWord(line, "partial ", "", false);

        int genericConstraintIndex = TypeLookup.FindBaseListColon(line);
        string declaration;
        string genericConstraintText;

        if (genericConstraintIndex > -1)
        {
            // where is searched for only after the colon, so the base list is exactly the text
            // between the colon and where.
            int whereIndex = TextUtils.FindWord(line, "where", genericConstraintIndex);

            if (whereIndex > -1)
            {
                declaration = line.Substring(0, genericConstraintIndex).TrimEnd() + " " + line.Substring(whereIndex);
                genericConstraintText = line.Substring(genericConstraintIndex + 1, whereIndex - genericConstraintIndex - 1).Trim();
            }
            else
            {
                declaration = line.Substring(0, genericConstraintIndex).TrimEnd();
                genericConstraintText = line.Substring(genericConstraintIndex + 1).TrimStart();
            }

            // A bare Form base is written as the fully qualified name when the resolver maps it
            // there.
            if (genericConstraintText == "Form" && TypeResolver.ResolvesTo("Form", "System.Windows.Forms.Form"))
                genericConstraintText = "System.Windows.Forms.Form";
        }
        else
        {
            declaration = line;
            genericConstraintText = "";
        }

        ExtractTypeParameters(ref declaration, out typeParameters);

        bool isLocalClassInUsingStatement;
        NamespaceScope.Apply(ref declaration, isNamespaceScope, out isLocalClassInUsingStatement);

        if (TypeRegistry.HasNewModifier(declaration))
            declaration = TextUtils.ReplaceWord(declaration, Keywords.New + " ", "", false);

        if (TextUtils.FindWord(declaration, Keywords.Static + " ", 0) > -1)
        {
            declaration = TextUtils.ReplaceWord(declaration, Keywords.Static + " ", "", false);
            isStatic = true;
        }
        else
        {
            isStatic = false;
        }

        // The colon is searched for again in line, which is unchanged so far. Both branches then
        // replace line with the rebuilt declaration.
        genericConstraintIndex = TypeLookup.FindBaseListColon(line);

        if (genericConstraintIndex > -1)
        {
            line = declaration;

            var constraintList = TextUtils.SplitTopLevel(genericConstraintText, ',', false);

            // The first entry decides the layout. If it is an interface, every entry is treated as
            // an interface and there is no base class; otherwise it becomes the base class and the
            // rest are interfaces.
            string primeConstraint = constraintList[0].Trim();
            string primeConstraintArguments;

            // The generic arguments are split off so the interface lookup uses the bare name with
            // the argument count from CountTypeArguments; "IList<int>" is looked up as "IList"
            // with the count for "<int>".
            int argumentIndex = TextUtils.FindToken(primeConstraint, '<');
            if (argumentIndex > -1)
            {
                primeConstraintArguments = primeConstraint.Substring(argumentIndex);
                primeConstraint = primeConstraint.Substring(0, argumentIndex).Trim();
            }
            else
            {
                primeConstraintArguments = "";
            }

            int primeTypeArgumentCount = GenericsHelper.CountTypeArguments(primeConstraintArguments);

            if (TypeLookup.IsInterface(primeConstraint, primeTypeArgumentCount))
            {
                for (int i = 0; i < constraintList.Count; i++)
                {
                    string interfaceName = constraintList[i].Trim();

                    // IDisposable is dropped entirely when the memory option omits it. Otherwise
                    // it is normalised to the short name and its support feature is required.
                    if (interfaceName == "IDisposable" || interfaceName == "System.IDisposable")
                    {
                        if (Options.Memory.OmitDisposableInterface)
                            continue;
                        else
                        {
                            interfaceName = "IDisposable";

                            SupportFeatures.Require(SupportFeature.DisposableInterface);
                        }
                    }

                    if (baseList.Length > 0)
                        baseList = baseList + ", ";
                    baseList = baseList + interfaceName;

                    interfaces.Add(interfaceName);

                    // Each interface is registered under the name part from SplitGenericName
                    // together with its type argument count.
                    TypeParser.SplitGenericName(interfaceName, out string interfaceNamespace, out string typeArguments);
                    TypeReferences.Register(interfaceNamespace, GenericsHelper.CountTypeArguments(typeArguments));
                }
            }
            else
            {
                baseClass = primeConstraint + primeConstraintArguments;
                baseList = baseClass;

                TypeReferences.Register(primeConstraint, primeTypeArgumentCount);

                if (constraintList.Count > 1)
                {
                    for (int i = 1; i < constraintList.Count; i++)
                    {
                        string interfaceName = constraintList[i].Trim();

                        if (interfaceName == "IDisposable" || interfaceName == "System.IDisposable")
                        {
                            if (Options.Memory.OmitDisposableInterface)
                                continue;
                            else
                            {
                                interfaceName = "IDisposable";

                                SupportFeatures.Require(SupportFeature.DisposableInterface);
                            }
                        }

                        baseList = baseList + ", " + interfaceName;
                        interfaces.Add(interfaceName);

                        TypeParser.SplitGenericName(interfaceName, out string interfaceNamespace, out string typeArguments);
                        TypeReferences.Register(interfaceNamespace, GenericsHelper.CountTypeArguments(typeArguments));
                    }
                }
            }
        }
        else
        {
            line = declaration;
        }

        bool isSealed;

        // Static types skip the abstract and sealed checks; static itself was already removed from
        // the declaration above.
        if (isStatic)
        {
            isAbstract = false;
            isSealed = false;
        }
        else
        {
            isAbstract = TextUtils.FindWord(line, Keywords.Abstract, 0) > -1;
            isSealed = TextUtils.FindWord(line, Keywords.Sealed, 0) > -1;
        }

        if (isStatic || isSealed || isAbstract)
        {
            if (isSealed)
                line = TextUtils.ReplaceWord(line, Keywords.Sealed + " ", "", false);
            if (isAbstract)
                line = TextUtils.ReplaceWord(line, Keywords.Abstract + " ", "", false);

            // A space before the first colon is removed and " final" is inserted at the colon, so
            // "A :" becomes "A final:". Without a colon, final is appended to the end.
            int colonIndex = line.IndexOf(':');

            if (colonIndex > -1)
            {
                if (line[colonIndex - 1] == ' ')
                {
                    line = line.Remove(colonIndex - 1, 1);
                    colonIndex--;
                }

                if (isStatic || isSealed)
                    line = line.Insert(colonIndex, " " + Keywords.Final);
            }
            else if (isStatic || isSealed)
                line = line + " " + Keywords.Final;
        }

        // Every dot becomes ::, which turns qualified names into C++ scoped names.
        line = line.Replace(".", "::");

        if (OutputSettings.GenerateModules && isNamespaceScope && !isLocalClassInUsingStatement)
            line = TextUtils.GetIndentation(line) + "export " + line.TrimStart();
    }

    /// <summary>
    /// readonly and ref are removed and reported as unsupported, and struct becomes class. The raw
    /// text after the colon becomes baseList, and each entry is added to interfaces without
    /// IDisposable handling or type registration.
    /// </summary>
    public static void ConvertStructDeclaration(ref string line, string structName, bool isNamespaceScope, out string typeParameters, List<string> interfaces, out string baseList)
    {
        baseList = "";
        if (TextUtils.FindWord(line, Keywords.ReadOnly, 0) > -1)
        {
            line = TextUtils.ReplaceWord(line, Keywords.ReadOnly + " ", "", false);

            UnsupportedFeatures.Report(UnsupportedFeature.ReadOnlyStruct);
        }

        if (TextUtils.FindWord(line, Keywords.Ref, 0) > -1)
        {
            line = TextUtils.ReplaceWord(line, Keywords.Ref + " ", "", false);

            UnsupportedFeatures.Report(UnsupportedFeature.RefStruct);
        }

        line = TextUtils.ReplaceWord(line, "partial ", "", false);

        int genericConstraintIndex = TypeLookup.FindBaseListColon(line);
        string declaration;
        string genericConstraintText;

        if (genericConstraintIndex > -1)
        {
            int whereIndex = TextUtils.FindWord(line, "where", genericConstraintIndex);

            if (whereIndex > -1)
            {
                declaration = line.Substring(0, genericConstraintIndex).TrimEnd() + " " + line.Substring(whereIndex);
                genericConstraintText = line.Substring(genericConstraintIndex + 1, whereIndex - genericConstraintIndex - 1).Trim();
            }
            else
            {
                declaration = line.Substring(0, genericConstraintIndex).TrimEnd();
                genericConstraintText = line.Substring(genericConstraintIndex + 1).TrimStart();
            }
        }
        else
        {
            declaration = line;
            genericConstraintText = "";
        }

        ExtractTypeParameters(ref declaration, out typeParameters);

        bool isLocalClassInUsingStatement;
        NamespaceScope.Apply(ref declaration, isNamespaceScope, out isLocalClassInUsingStatement);

        if (TypeRegistry.HasNewModifier(declaration))
            declaration = TextUtils.ReplaceWord(declaration, Keywords.New + " ", "", false);

        // Only the first occurrence of the struct keyword becomes class.
        declaration = TextUtils.ReplaceFirst(declaration, Keywords.Struct, Keywords.Class, false);

        genericConstraintIndex = TypeLookup.FindBaseListColon(line);

        if (genericConstraintIndex > -1)
        {
            baseList = genericConstraintText;
            line = declaration;

            var constraintList = TextUtils.SplitTopLevel(genericConstraintText, ',', false);

            interfaces.Add(constraintList[0].Trim());

            for (int i = 1; i < constraintList.Count; i++)
                interfaces.Add(constraintList[i].Trim());
        }
        else
        {
            line = declaration;
        }

        line = line.Replace(".", "::");

        if (OutputSettings.GenerateModules && isNamespaceScope && !isLocalClassInUsingStatement)
            line = TextUtils.GetIndentation(line) + "export " + line.TrimStart();
    }

    /// <summary>
    /// The interface keyword becomes class and the text after the colon is returned unchanged as
    /// baseList. The caller's interfaces list is not touched on this path.
    /// </summary>
    public static void ConvertInterfaceDeclaration(ref string line, string interfaceName, bool isNamespaceScope, out string typeParameters, out string baseList)
    {
        baseList = "";
        line = TextUtils.ReplaceWord(line, "partial ", "", false);

        int genericConstraintIndex = TypeLookup.FindBaseListColon(line);
        string declaration;
        string genericConstraintText;

        if (genericConstraintIndex > -1)
        {
            int whereIndex = TextUtils.FindWord(line, "where", genericConstraintIndex);

            if (whereIndex > -1)
            {
                declaration = line.Substring(0, genericConstraintIndex).TrimEnd() + " " + line.Substring(whereIndex);
                genericConstraintText = line.Substring(genericConstraintIndex + 1, whereIndex - genericConstraintIndex - 1).Trim();
            }
            else
            {
                declaration = line.Substring(0, genericConstraintIndex).TrimEnd();
                genericConstraintText = line.Substring(genericConstraintIndex + 1).TrimStart();
            }
        }
        else
        {
            declaration = line;
            genericConstraintText = "";
        }

        ExtractTypeParameters(ref declaration, out typeParameters);

        bool isLocalClassInUsingStatement;
        NamespaceScope.Apply(ref declaration, isNamespaceScope, out isLocalClassInUsingStatement);

        if (TypeRegistry.HasNewModifier(declaration))
            declaration = TextUtils.ReplaceWord(declaration, Keywords.New + " ", "", false);

        declaration = TextUtils.ReplaceFirst(declaration, Keywords.Interface, Keywords.Class, false);

        genericConstraintIndex = TypeLookup.FindBaseListColon(line);

        if (genericConstraintIndex > -1)
        {
            baseList = genericConstraintText;
            line = declaration;
        }
        else
        {
            line = declaration;
        }

        line = line.Replace(".", "::");

        if (OutputSettings.GenerateModules && isNamespaceScope && !isLocalClassInUsingStatement)
            line = TextUtils.GetIndentation(line) + "export " + line.TrimStart();
    }

    public static void ConvertEnumDeclaration(ref string line, string enumName)
    {
        TypeRegistry.RegisterEnum(enumName);

        // The enum counts as namespace scope only when no class encloses it.
        bool isNamespaceScope = ConversionState.Instance.ClassNestingDepth == 0;

        NamespaceScope.Apply(ref line, isNamespaceScope, out bool isLocalClassInUsingStatement);

        if (TypeRegistry.HasNewModifier(line))
            line = TextUtils.ReplaceWord(line, Keywords.New + " ", "", false);

        // enum becomes enum class.
        line = TextUtils.ReplaceFirst(line, Keywords.Enum, Keywords.Enum + " " + Keywords.Class, false);

        int colonIndex = line.IndexOf(':');

        if (colonIndex > -1)
        {
            // Everything after the colon is replaced by ": " plus the mapped underlying type.
            // SByte and the unsigned kinds are written as int, and other kinds keep the mapped
            // name; for example, a type the resolver reports as UnsignedInt becomes ": int".
            var mappedValue = TypeConversion.GetPrimitiveTypeEquivalent(line.Substring(colonIndex + 1).Trim());
            switch (TypeResolver.GetPrimitiveKind(mappedValue))
            {
                case PrimitiveKind.SByte:
                case PrimitiveKind.UnsignedInt:
                case PrimitiveKind.UnsignedLong:
                case PrimitiveKind.UnsignedShort:
                    {
                        mappedValue = "int";
                        break;
                    }
                case PrimitiveKind.Int:
                case PrimitiveKind.Long:
                case PrimitiveKind.Short:
                case PrimitiveKind.Byte:
                    break;
            }

            line = StringEditor.ReplaceAt(line, colonIndex, line.Length - colonIndex, ": " + mappedValue);
        }

        // If the enum's name has a primitive alias, every word occurrence of the name is replaced
        // by that alias.
        if (PrimitiveAliases.TryGetAlias(enumName, out string primitiveName))
            line = TextUtils.ReplaceWord(line, enumName, primitiveName, false);

        if (OutputSettings.GenerateModules && isNamespaceScope && !isLocalClassInUsingStatement)
            line = TextUtils.GetIndentation(line) + "export " + line.TrimStart();
    }

    /// <summary>
    /// Everything from the first '&lt;' to the end of the line becomes typeParameters, and the
    /// declaration keeps the trimmed text before it. "class Map&lt;K, V&gt;" yields "class Map" and
    /// "&lt;K, V&gt;"; a declaration with no '&lt;' gives an empty string.
    /// </summary>
    static void ExtractTypeParameters(ref string declaration, out string typeParameters)
    {
        int vectorSizeIndex = declaration.IndexOf('<');

        if (vectorSizeIndex == -1)
        {
            typeParameters = "";
        }
        else
        {
            typeParameters = declaration.Substring(vectorSizeIndex).Trim();
            declaration = declaration.Substring(0, vectorSizeIndex).TrimEnd();
        }
    }
}
