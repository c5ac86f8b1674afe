/*
 * Keeps a single shared symbol table of the members seen while converting C# source to C++, and
 * uses it to rewrite later lines. The Add methods read declaration lines or parsed assembly
 * members and file events, fields, methods, constructors, delegates and interfaces in
 * dictionaries. Most of these are keyed by ConversionState.Instance.CurrentTypeFullName, so the
 * current type must be set before each Add call. The Convert methods take a line by ref and let
 * the stored symbols rewrite their uses in place, such as calls, field references, constructor
 * calls and event subscriptions. Reset empties every table between runs.
 */
namespace CSharpToCPlusLogic.Generators.Enums;

using System;
using CSharpToCPlusLogic.Generators.Classes;
using CSharpToCPlusLogic.Generators.Delegates;
using CSharpToCPlusLogic;
using CSharpToCPlusLogic.Generators.Ns;
using CSharpToCPlusLogic.Services;
using CSharpToCPlusLogic.Generators.Variables;
using CSharpToCPlusLogic.Handlers;
using CSharpToCPlusLogic.Handlers.Symbols;
using CSharpToCPlusLogic.Handlers.Errors;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EventSymbol = CSharpToCPlusLogic._g2739;
using DelegateSymbol = CSharpToCPlusLogic._g2747;
using InterfaceSymbol = CSharpToCPlusLogic._g2754;
using BaseTypeReference = CSharpToCPlusLogic._g2749;
using ConstructorSymbol = CSharpToCPlusPlus.TypeCallConverter;
using ParameterSymbol = CSharpToCPlusPlus.ConvertedParameter;
using VariableSymbol = LorriVik_Conversion_Logic.VariableDeclaration;
using ParsedEvent = CSharpToCPlusLogic.AliasMember;

/// <summary>
/// Singleton symbol table: the constructor is private and the only instance is the static Instance
/// property at the end of the class. Fields, Methods, Constructors, LocalVariables and Types come
/// from SymbolTableBase; the four dictionaries below are local to this class.
/// </summary>
internal sealed class MemberRegistry : SymbolTableBase
{
    /// <summary>
    /// Suffixes appended to the name of a variable or field whose generic part ends in
    /// ".Enumerator". They name the extra companion symbols that AddLocalVariable and AddField
    /// register for the item type, or for the key and value types.
    /// </summary>
    public const string EnumeratorListItemSuffix = "TangibleEnumeratorListItem";
    public const string EnumeratorKeySuffix = "TangibleEnumeratorKey";
    public const string EnumeratorValueSuffix = "TangibleEnumeratorValue";


    /// <summary>
    /// Events are keyed by the full name of the type they are registered under. Each list can also
    /// hold copies inherited from a base type.
    /// </summary>
    private readonly Dictionary<string, List<EventSymbol>> events = new Dictionary<string, List<EventSymbol>>();
    /// <summary>
    /// Interfaces are keyed by simple name (see AddInterface), so same-named interfaces from
    /// different namespaces share one list.
    /// </summary>
    private readonly Dictionary<string, List<InterfaceSymbol>> interfaces = new Dictionary<string, List<InterfaceSymbol>>();
    /// <summary>
    /// Delegates are keyed by simple name, and FindDelegate chooses among a list by full name and
    /// parameter count.
    /// </summary>
    private readonly Dictionary<string, List<DelegateSymbol>> delegates = new Dictionary<string, List<DelegateSymbol>>();
    /// <summary>
    /// Names found in lines by RecordReferencedNames, grouped under a key the caller chooses.
    /// </summary>
    private readonly Dictionary<string, List<string>> referencedNames = new Dictionary<string, List<string>>();

    private MemberRegistry()
    {


    }



    /// <summary>
    /// Clears this class's own tables before base.Reset, so no event, interface, delegate or
    /// referenced-name list survives into the next conversion.
    /// </summary>
    public override void Reset()
    {
        delegates.Clear();
        events.Clear();
        interfaces.Clear();
        referencedNames.Clear();
        base.Reset();
    }

    /// <summary>
    /// Writes the collected locals as non-static, non-member declarations with an empty type name,
    /// then hands the same LocalVariables list to DeclarationWriter.
    /// </summary>
    public void WriteDeclarations(int indentLevel, StringBuilder output)
    {
        WriteLocalDeclarations(indentLevel, output, false, "", false);
        DeclarationWriter.WriteDeclarations(indentLevel, LocalVariables);
    }

    /// <summary>
    /// Copies each non-private event of baseTypeName into the current type's list. The copy is made
    /// with a qualified name joined from the non-empty parts, so ("Shop", "", "Book") gives
    /// "Shop.Book". The list is still keyed by CurrentTypeFullName, not by that built name. If the
    /// base type has no registered events, nothing happens.
    /// </summary>
    public void InheritEvents(string baseTypeName, string namespaceName, string outerTypeName, string typeName)
    {
        if (events.TryGetValue(baseTypeName, out var baseEvents))
        {
            string currentType = ConversionState.Instance.CurrentTypeFullName;
            foreach (var baseEvent in baseEvents)
            {
                if (!baseEvent.IsPrivate)
                {
                    string qualifiedName = (namespaceName.Length > 0 ? namespaceName + "." : "")
                        + (outerTypeName.Length > 0 ? outerTypeName + "." : "") + typeName;
                    var inheritedEvent = EventSymbol.Inherit(baseEvent, qualifiedName, baseTypeName);
                    // The list is created only on the first inherited event. The Contains check
                    // keeps a repeated InheritEvents call from adding an equal copy twice.
                    events.TryAdd(currentType, new List<EventSymbol>());
                    if (!events[currentType].Contains(inheritedEvent))
                        events[currentType].Add(inheritedEvent);
                }
            }
        }
    }

    // the fields of a project base class, seen from the derived type: their uses there convert as in the base class
    public void InheritFields(string baseTypeName)
    {
        // Stops when the base name is the current type, since that would copy a list into itself,
        // or when the base type has no registered fields.
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (baseTypeName == currentType || !Fields.TryGetValue(baseTypeName, out var baseFields))
            return;

        Fields.TryAdd(currentType, []);
        foreach (var baseField in baseFields)
        {
            // A derived field with the same name hides the base field, so the base field is
            // skipped. Copies are made at scope depth 0 and record baseTypeName.
            if (!Fields[currentType].Any(field => field._name == baseField._name))
                Fields[currentType].Add(VariableSymbol.CreateCopy(baseField, ConversionState.Instance.GetCurrentTypeName(), 0, currentType, baseTypeName));
        }
    }

    /// <summary>
    /// Registers a local or parameter and returns its symbol, or null for a duplicate or empty
    /// name. For an Enumerator-typed variable, it also registers companion locals through recursive
    /// calls. Those calls pass registerName false, so companions never reach
    /// DeclarationHelper.RegisterLocalName. They also pass false for ref, out, params and foreach.
    /// </summary>
    public VariableSymbol AddLocalVariable(string name, string typeName, bool isConstant, int scopeDepth,
        bool isParameter, string genericPart, string typeSuffix,
        bool isRef, bool isOut, bool isParams, bool isForeachVariable, string originalTypeName,
        bool isPatternVariable, bool registerName)
    {
        if (IsDuplicateLocal(name))
            return null;

        if (name.Length == 0)
            return null;

        if (registerName)
            DeclarationHelper.RegisterLocalName(name);

        // The converted name may be cleared by the conflict check. FormatLocalName then receives
        // the raw name, the possibly empty converted name, and whether any conflict was found.
        string convertedName = NameConverter.ConvertLocalName(name, isParameter);

        NameConflicts.CheckLocal(name, convertedName, out NameConflictKind conflictKind, out bool clearConvertedName);
        if (clearConvertedName)
            convertedName = "";
        var formattedName = Options.Naming.FormatLocalName(name, convertedName,
            conflictKind != NameConflictKind.None);
        if (conflictKind != NameConflictKind.None)
            OnNameConflict(name, conflictKind);

        // For foreach variables, isOut and isParams carry the keys/values flags set further down,
        // not ref/out passing. So the ref-or-out argument is forced to false for them.
        var variable = new VariableSymbol(name, "", "", typeName, scopeDepth, isConstant,
            false, false, genericPart, typeSuffix, false, (isRef || isOut) && !isForeachVariable, isParams, false,
            false, false, false, originalTypeName, false, conflictKind,
            formattedName, isParameter, false, false);
        if (isForeachVariable) // the loop variable belongs to the loop body (scopeDepth), not to the block that holds the loop
            variable.ScopeDepth = scopeDepth;
        variable.VariableType.IsForEachVariable = isForeachVariable;
        variable.VariableType.IteratesKeys = isForeachVariable && isOut; // the foreach conversion passes the keys and values flags as isOut and isParams
        variable.VariableType.IteratesValues = isForeachVariable && isParams;

        if (IsDuplicateLocal(name))
            LocalScope.RemoveDuplicate(name, LocalVariables);
        LocalVariables.Add(variable);
        // Example: a variable "it" with generic part "<string, int>.Enumerator" is split inside
        // the bracket that opens at index 0 into two type arguments. This adds
        // "itTangibleEnumeratorKey" of type string and "itTangibleEnumeratorValue" of type int.
        // With one argument, "itTangibleEnumeratorListItem" is added instead. Any other count adds
        // nothing.
        if (genericPart.Length > 0)
        {
            if (TextHelper.EndsWithText(genericPart, ".Enumerator"))
            {
                if (genericPart.StartsWith('<'))
                {
                    List<string> typeArguments = StringSearch.SplitOutsideBrackets(Brackets.GetContents(genericPart, 0), ',', false);
                    if (typeArguments.Count == 1)
                    {
                        TypeNames.SplitType(typeArguments[0].Trim(), out string itemType, out string itemGenericPart, out string itemSuffix);
                        AddLocalVariable(name + EnumeratorListItemSuffix, itemType, isConstant, scopeDepth, isParameter, itemGenericPart,
                            itemSuffix, false, false, false, false, itemType, isPatternVariable, false);
                    }
                    else if (typeArguments.Count == 2)
                    {
                        TypeNames.SplitType(typeArguments[0].Trim(), out string keyType, out string keyGenericPart, out string keySuffix);
                        AddLocalVariable(name + EnumeratorKeySuffix, keyType, isConstant, scopeDepth, isParameter, keyGenericPart,
                            keySuffix, false, false, false, false, keyType, isPatternVariable, false);
                        TypeNames.SplitType(typeArguments[1].Trim(), out string valueType, out string valueGenericPart, out string valueSuffix);
                        AddLocalVariable(name + EnumeratorValueSuffix, valueType, isConstant, scopeDepth, isParameter, valueGenericPart,
                            valueSuffix, false, false, false, false, valueType, isPatternVariable, false);
                    }
                }
            }
        }
        return variable;
    }

    /// <summary>
    /// Registers a field under the current type at scope depth 0 and returns it, or null for an
    /// empty name. Enumerator-typed fields get companion fields the same way AddLocalVariable does.
    /// The companions share the original's static, constant, read-only, new and property-field
    /// flags and its initial value, but are never volatile or event fields.
    /// </summary>
    public VariableSymbol AddField(string name, bool isStatic, string initialValue, string typeName, bool isConstant, bool isReadOnly, bool isVolatile, bool isNew,
        string genericPart, string typeSuffix, bool isEventField, bool isPropertyField, string originalTypeName)
    {

        if (name.Length == 0)
            return null;

        string convertedName = NameConverter.ConvertFieldName(name, isConstant, isStatic);

        // Unlike locals, field conflicts depend on whether the field is static. A cleared
        // converted name makes FormatFieldName fall back on the raw name.
        NameConflicts.CheckField(name, convertedName, isStatic, out NameConflictKind conflictKind, out bool clearConvertedName);
        if (clearConvertedName)
            convertedName = "";

        var formattedName = Options.Naming.FormatFieldName(name, convertedName, isStatic, conflictKind != NameConflictKind.None);
        string currentType = ConversionState.Instance.CurrentTypeFullName;

        var field = new VariableSymbol(name, ConversionState.Instance.GetCurrentTypeName(), currentType, typeName, 0, isConstant, isStatic, isReadOnly, genericPart,
            typeSuffix, false, false, false, false, false, false, false, originalTypeName,
            false, conflictKind, formattedName, false, true, false) { InitialValue = initialValue };

        // Appends to the current type's list, or creates the list when this is the type's first
        // field.
        if (Fields.TryGetValue(currentType, out var existingFields))
            existingFields.Add(field);
        else
            Fields.TryAdd(currentType, [field]);


        if (genericPart.Length > 0)
        {
            if (TextHelper.EndsWithText(genericPart, ".Enumerator"))
            {
                if (genericPart.StartsWith('<'))
                {
                    List<string> typeArguments = StringSearch.SplitOutsideBrackets(Brackets.GetContents(genericPart, 0), ',', false);
                    if (typeArguments.Count == 1)
                    {
                        TypeNames.SplitType(typeArguments[0].Trim(), out string itemType, out string itemGenericPart, out string itemSuffix);
                        AddField(name + EnumeratorListItemSuffix, isStatic, initialValue, itemType, isConstant, isReadOnly, false, isNew, itemGenericPart,
                            itemSuffix, false, isPropertyField, itemType);
                    }
                    else if (typeArguments.Count == 2)
                    {
                        TypeNames.SplitType(typeArguments[0].Trim(), out string keyType, out string keyGenericPart, out string keySuffix);
                        AddField(name + EnumeratorKeySuffix, isStatic, initialValue, keyType, isConstant, isReadOnly, false, isNew, keyGenericPart,
                            keySuffix, false, isPropertyField, keyType);
                        TypeNames.SplitType(typeArguments[1].Trim(), out string valueType, out string valueGenericPart, out string valueSuffix);
                        AddField(name + EnumeratorValueSuffix, isStatic, initialValue, valueType, isConstant, isReadOnly, false, isNew, valueGenericPart,
                            valueSuffix, false, isPropertyField, valueType);
                    }
                }
            }
        }

        return field;
    }

    /// <summary>
    /// Records an enum member as a constant static field whose type and declaring type are both the
    /// enum name, with the member's value text as InitialValue. The stored list is keyed by
    /// enumName, not by the current type. No conflict check runs, so the kind is always None. If
    /// FindType locates the enum with zero type parameters, its TypeSymbol also gets the member
    /// name.
    /// </summary>
    public void AddEnumMember(string name, string value, string enumName)
    {
        if (name.Length == 0)
            return;

        NameConverter.ConvertEnumMemberName(name, out string convertedName);

        var enumType = FindType(enumName, 0);
        if (enumType != null)
            enumType.AddField(name, false, CodeSource.UserCode, false);

        var member = new VariableSymbol(name, enumName, enumName, enumName, 0, true, true, false,
            "", "", false, false, false, false, false, false, false, enumName, false,
            NameConflictKind.None, convertedName, false, true, false) { InitialValue = value };
        Fields.TryAdd(enumName, new List<VariableSymbol>());
        Fields[enumName].Add(member);
    }

    /// <summary>
    /// Turns one declaration line into a MethodSymbol stored under the current type, whether it is
    /// a method, a property or an event. Static extension methods also get a second symbol filed as
    /// extension methods. For external members, typeName comes from the caller and the member is
    /// treated as neither static nor virtual. The list is still keyed by CurrentTypeFullName.
    /// </summary>
    public void AddMethod(string line, LineType declaration, IReadOnlyList<string> lines, int lineIndex,
        string externalTypeName, bool isExternal, bool isGenerated)
    {
        // Lines ending in ']' are skipped, and nothing is registered for them.
        if (line.EndsWith(']'))
            return;

        string name = DeclarationParser.GetMemberName(line, out bool hasTypeParameters);
        if (name.Length == 0)
            return;

        string typeName;
        if (isExternal)
            typeName = externalTypeName;
        else
            typeName = ConversionState.Instance.GetCurrentTypeName();

        bool isStatic = !isExternal && DeclarationParser.IsStatic(line);

        // A member counts as virtual only when "virtual" appears without "override", so overrides
        // are not marked virtual here. hasStaticKeyword is kept apart from isStatic because
        // external members always get isStatic false, even when the keyword is present.
        bool isVirtual = !isStatic && !isExternal && StringSearch.IndexOfWord(line, Keywords.Virtual, 0, true) > -1 && StringSearch.IndexOfWord(line, Keywords.Override, 0, true) == -1;
        bool hasStaticKeyword = StringSearch.IndexOfWord(line, Keywords.Static, 0, true) > -1;

        bool isMethod = false;
        bool isProperty = false;
        bool hasGetter = false;
        bool hasSetter = false;
        // Event declarations are neither methods nor properties, so they keep empty return-type
        // parts. Otherwise, a parameter list marks a method and its absence marks a property.
        // Property accessors are read from an inline brace block, such as "int Count { get;
        // private set; }", or from the lines that follow.
        if (StringSearch.IndexOfWord(line, Keywords.Event, 0, true) == -1)
        {
            if (DeclarationParser.IndexOfParameterList(line) > -1)
            {
                isMethod = true;
            }
            else
            {
                isProperty = true;
                int index = line.IndexOf('{');
                if (index > -1)
                {
                    int index2 = Brackets.FindClosing(line, index);
                    DeclarationParser.ParseAccessors(line.Substring(index, 1 + index2 - index), out hasGetter, out hasSetter);
                }
                else
                {
                    DeclarationParser.ParseAccessorLines(lines, lineIndex, out hasGetter, out hasSetter, out _, out _);
                }
            }
        }

        string returnTypeName, returnGenericPart, returnTypeSuffix;
        string convertedReturnType;
        if (isMethod || isProperty)
        {
            TypeNames.SplitType(DeclarationParser.GetReturnType(line), out returnTypeName, out returnGenericPart, out returnTypeSuffix);
            // The return type text is split into name, generic part and suffix. The stored return
            // type is the primitive equivalent of the name.
            convertedReturnType = TypeConversion.GetPrimitiveTypeEquivalent(returnTypeName);
        }
        else
        {
            returnTypeName = "";
            returnGenericPart = "";
            returnTypeSuffix = "";
            convertedReturnType = "";
        }

        int parameterCount, requiredParameterCount;
        List<ParameterSymbol> parameters;
        bool hasParamsArray;
        // Properties never have parameters: the list stays null and both counts stay 0. Methods
        // and events go through ParseParameters.
        if (isProperty)
        {
            parameterCount = 0;
            requiredParameterCount = 0;
            parameters = null;
            hasParamsArray = false;
        }
        else
        {
            ParseParameters(line, out parameterCount, out requiredParameterCount, out parameters, out hasParamsArray);
        }

        // The modifier flags form a chain. Static rules out abstract, extern and partial; abstract
        // rules out extern and partial; extern rules out partial. "new" is ignored on abstract,
        // extern or partial members.
        bool isAbstract = !isStatic && StringSearch.IndexOfWord(line, Keywords.Abstract, 0, true) > -1;
        bool isExtern = !isStatic && !isAbstract && StringSearch.IndexOfWord(line, Keywords.Extern, 0, true) > -1;

        bool isPartial = !isStatic && !isAbstract && !isExtern && StringSearch.IndexOfWord(line, Keywords.Partial, 0, true) > -1;

        bool isNew = !isAbstract && !isExtern && !isPartial
            && StringSearch.IndexOfWord(line, Keywords.New, 0, true) > -1;

        bool hidesMember = !isStatic && !isExtern && NameConflicts.HidesInheritedMember(name, parameters, hasTypeParameters,
            isAbstract, isNew);

        string convertedName;
        NameConflictKind conflictKind;
        // Properties skip name conversion and the conflict check: their converted name stays empty
        // and the conflict kind None. FormatMethodName still runs for them.
        if (isProperty)
        {
            convertedName = "";
            conflictKind = NameConflictKind.None;
        }
        else
        {
            convertedName = NameConverter.ConvertMethodName(name, isStatic);
            NameConflicts.CheckMethod(name, convertedName, isStatic, hidesMember, isExtern, isPartial,
                isExternal, parameters, out conflictKind, out bool clearConvertedName);
            if (clearConvertedName)
                convertedName = "";
        }
        string formattedName = Options.Naming.FormatMethodName(name, convertedName, isStatic,
                conflictKind != NameConflictKind.None);

        // The qualified type name is left empty when there is no type name, for example an
        // external member given an empty typeName.
        string qualifiedTypeName;
        if (typeName.Length > 0)
            qualifiedTypeName = ConversionState.Instance.CurrentTypeFullName;
        else
            qualifiedTypeName = "";

        var method = new MethodSymbol(name, typeName, qualifiedTypeName,
            isStatic, isVirtual, convertedReturnType, returnGenericPart,
            returnTypeSuffix, isMethod, isProperty, hasGetter, hasSetter,
            hasStaticKeyword, hasTypeParameters, parameterCount, requiredParameterCount, parameters,
            hasParamsArray, false, returnTypeName, conflictKind, formattedName,
            hidesMember, isExtern, isPartial, false, isGenerated);
        // Overload clashes are marked against the methods already stored, before this method is
        // added to its own list.
        MethodGroupParameters.MarkClashingMethodOverloads(method, Methods, "");

        // A static member whose text contains "(this " is taken as an extension method. A second
        // symbol drops the first parameter and lowers both counts by one. Its extended type is the
        // first parameter's declared type, so at least one parameter must have been parsed. It has
        // no static keyword, no params array and no name conflict.
        if (hasStaticKeyword && StringSearch.IndexOfWord(line, "(" + Keywords.This + " ", 0, true) > -1)
        {
            List<ParameterSymbol> extensionParameters = [];
            extensionParameters.AddRange(parameters);
            extensionParameters.RemoveAt(0);
            var extensionMethod = new MethodSymbol(name, parameters[0].TypeName, ConversionState.Instance.CurrentTypeFullName,
                isStatic, isVirtual, convertedReturnType, returnGenericPart, returnTypeSuffix,
                isMethod, isProperty, hasGetter, hasSetter, false, hasTypeParameters,
                parameterCount - 1, requiredParameterCount - 1, extensionParameters, false, false, returnTypeName,
                NameConflictKind.None, formattedName, false, false, false, false, isGenerated);
            extensionMethod.SetExtendedType(parameters[0].DeclaredType.TypeName, parameters[0].DeclaredType.GenericArguments, parameters[0].DeclaredType.IsArray);
            AddExtensionMethod(name, extensionMethod);
        }

        // Every method, including external ones, is filed under the current type's full name.
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        Methods.TryAdd(currentType, []);
        Methods[currentType].Add(method);

        // Dispose use is noted only when the option is on, and the declaration ends in a
        // parameterless "Dispose()" once whitespace is removed. The current type's base types must
        // also implement System.IDisposable.
        if (Options.Disposal.ConvertDispose && name == "Dispose" && TextHelper.EndsWithText(TextHelper.RemoveWhitespace(line), "Dispose()") &&
            ImplementsInterface(typeName, ConversionState.Instance.CurrentBaseTypes, "System.IDisposable"))
        {
            DeclarationHelper.MarkDisposeUsed();
        }
    }

    /// <summary>
    /// Registers a constructor of the current type and tells the current TypeSymbol it has one. It
    /// returns without registering when there is no current type name.
    /// </summary>
    public void AddConstructor(string line)
    {
        string typeName = ConversionState.Instance.GetCurrentTypeName();
        if (typeName.Length == 0)
            return;

        bool isStatic = DeclarationParser.IsStatic(line);

        int parameterCount, requiredParameterCount;
        List<ParameterSymbol> parameters;
        bool hasParamsArray;
        ParseParameters(line, out parameterCount, out requiredParameterCount, out parameters, out hasParamsArray);

        string currentType = ConversionState.Instance.CurrentTypeFullName;

        var constructor = new ConstructorSymbol(typeName, currentType, isStatic, parameterCount, requiredParameterCount, parameters, hasParamsArray);
        // Clashing overloads are marked before the new constructor joins the list, then it is
        // appended or starts a new list.
        MethodGroupParameters.MarkClashingTypeOverloads(constructor, Constructors);
        if (Constructors.TryGetValue(currentType, out List<ConstructorSymbol> existingConstructors))
            existingConstructors.Add(constructor);
        else
            Constructors.TryAdd(currentType, [constructor]);


        // The second flag says whether the declaration is parameterless. Whitespace is removed
        // first, so "public Book ( )" becomes "publicBook()" and contains "Book()".
        if (typeName.Length > 0)
            CurrentType?.MarkConstructor(true, TextHelper.RemoveWhitespace(line).Contains(typeName + "()"));
    }

    /// <summary>
    /// Parses the parameter list of a declaration line. The list stays null, not empty, when there
    /// is no list or it is "()", so callers must allow for null. Example: "(int a, int b = 2)"
    /// gives count 2 and required 1. "(string f, params object[] args)" gives count 2, required 1
    /// and hasParamsArray true.
    /// </summary>
    private void ParseParameters(string line, out int parameterCount, out int requiredParameterCount,
        out List<ParameterSymbol> parameters, out bool hasParamsArray)
    {
        parameterCount = 0;
        requiredParameterCount = 0;
        parameters = null;
        hasParamsArray = false;

        string temp = "";
        int index = DeclarationParser.IndexOfParameterList(line);
        if (index > -1)
            temp = Brackets.GetContents(line, index);

        if (index > -1 && temp.Length > 0)
        {
            List<string> params_ = StringSearch.SplitOutsideBrackets(temp, ',', false);
            parameterCount = params_.Count;
            parameters = [];

            requiredParameterCount = parameterCount;
            bool foundDefault = false;
            for (int i = 0; i < params_.Count; i++)
            {
                // Only the first parameter whose text holds '=' sets the required count, to its
                // index. A later params parameter sets it again, to its own index.
                if (!foundDefault && params_[i].IndexOf('=') > -1)
                {
                    requiredParameterCount = i;
                    foundDefault = true;
                }

                DeclarationParser.ParseParameter(params_[i], false, out string paramName, out string genericPart, out string typeName, out string typeSuffix, out string modifier,
                    out bool _, out string declaredType, out bool _, out bool _);

                bool isParams = modifier == "params";
                if (isParams)
                {
                    hasParamsArray = true;
                    requiredParameterCount = i;
                }

                DeclaredType declaredTypeType = new DeclaredType(typeName, genericPart);

                bool isRef = false;
                bool isOut = false;
                // Ref is checked before out as whole words in the modifier. A parameter is marked
                // with at most one of them.
                if (StringSearch.IndexOfWord(modifier, Keywords.Ref, 0, true) > -1)
                    isRef = true;
                else if (StringSearch.IndexOfWord(modifier, Keywords.Out, 0, true) > -1)
                    isOut = true;

                // The stored type name is the primitive equivalent. The raw declared type text and
                // a DeclaredType built from name and generic part are kept alongside it.
                parameters.Add(new ParameterSymbol(paramName, TypeConversion.GetPrimitiveTypeEquivalent(typeName), typeSuffix, genericPart, declaredType,
                    isRef, isOut, declaredTypeType, isParams));
            }
        }
    }

    /// <summary>
    /// Fields report IsAssignedInMember and locals report IsAssigned. A name that FindVariable does
    /// not know returns false.
    /// </summary>
    public bool IsVariableAssigned(string name)
    {
        var variable = FindVariable(name, out bool isField, out _);
        if (variable != null)
        {
            if (isField)
                return variable.Usage.IsAssignedInMember;
            return variable.Usage.IsAssigned;
        }
        return false;
    }

    /// <summary>
    /// Splits the delegate type into name and generic part and appends the event to the current
    /// type's list. Nothing checks for duplicates.
    /// </summary>
    public void AddEvent(string name, string accessModifier, bool isStatic, string delegateType, bool isPrivate, bool isAbstract)
    {
        TypeNames.SplitGenericType(delegateType, out string delegateTypeName, out string delegateGenericPart);
        var eventSymbol = new EventSymbol(name, accessModifier, isStatic, delegateTypeName, delegateGenericPart, isPrivate, isAbstract);

        string currentType = ConversionState.Instance.CurrentTypeFullName;
        events.TryAdd(currentType, []);
        events[currentType].Add(eventSymbol);
    }

    /// <summary>
    /// Runs only when events are converted to listeners. Every event of every registered type is
    /// tried against the line. Events declared by the current type are searched at class level,
    /// where invocations can be rewritten; all others are searched globally.
    /// </summary>
    public void ConvertEventUsages(ref string line, LineContext context)
    {
        if (!Options.Events.ConvertToListeners)
            return;

        foreach (string typeName in events.Keys)
        {
            foreach (var eventSymbol in events[typeName])
            {
                if (eventSymbol.DeclaringTypeName == ConversionState.Instance.CurrentTypeFullName)
                    ConvertEventUsage(ref line, eventSymbol, SearchScope.ClassLevel, context.PendingLines);
                else
                    ConvertEventUsage(ref line, eventSymbol, SearchScope.Global, context.PendingLines);
            }
        }
    }

    // a handler written as this.Method is the method itself
    internal static string WithoutThisQualifier(string handler) => StringSearch.IsAt(handler, 0, Keywords.This + ".", false, true) ? handler.Substring(Keywords.This.Length + 1) : handler;

    /// <summary>
    /// Rewrites uses of one event in a line, in two passes. The first pass runs only at class level
    /// with a pendingLines buffer. It turns an invocation into a loop over the event's listeners
    /// and then returns. The second pass rewrites "+=" and "-=" subscriptions into addListener and
    /// removeListener calls.
    /// </summary>
    private void ConvertEventUsage(ref string line, EventSymbol eventSymbol, SearchScope scope, StringBuilder pendingLines)
    {
        int position = -1;
        if (scope == SearchScope.ClassLevel && pendingLines != null)
        {
            while ((position = StringSearch.IndexOfOutsideStrings(line, eventSymbol._name, position + 1, true)) > -1)
            {
                int afterName = position + eventSymbol._name.Length;
                // "Changed.Invoke(x)" becomes "Changed(x)". Only ".Invoke" is removed, so the '('
                // stays and both forms take the same invocation path.
                if (StringSearch.IsAt(line, afterName, ".Invoke(", false, true))
                    line = line.Remove(afterName, ".Invoke".Length);

                if (MemberResolver.TryResolveInvocation(line, eventSymbol._name, position, scope, eventSymbol.DeclaringTypeName, 0, null,
                    out _, out _, out int end, out _, false, ConversionState.Instance.GetCurrentTypeName(), eventSymbol.IsExplicit, false,
                    CodeSource.UserCode, null, false, false, false, false))
                {
                    // The resolved invocation must end in ')'. Its argument text is then copied
                    // into the generated loop body, for example "Changed(this, e);" yields a "for
                    // (auto listener : Changed->listeners())" block calling "listener(this, e);".
                    if (line[end - 1] == ')')
                    {
                        int index = end - 1;
                        int openIndex = Brackets.FindOpening(line, index);
                        if (openIndex > -1)
                        {
                            string arguments = Brackets.GetContents(line, openIndex, index);
                            string indent = StringSearch.GetIndent(line);
                            pendingLines.Append("\r\n" + indent + "for (auto listener : " + eventSymbol._name + "->listeners())");
                            pendingLines.Append("\r\n" + indent + "{");
                            pendingLines.Append("\r\n" + indent + Formatting.Indent + "listener("
                                + arguments + ");");
                            pendingLines.Append("\r\n" + indent + "}");
                            // The generated loop exists only in pendingLines. The line itself is
                            // replaced by the literal text "ignore".
                            line = "ignore";
                            return;
                        }
                    }
                }
            }
        }


        // The subscription pass restarts at the start of the line, which the first pass may have
        // shortened by removing ".Invoke".
        position = -1;
        while ((position = StringSearch.IndexOfOutsideStrings(line, eventSymbol._name, position + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            if (MemberResolver.TryResolveMember(line, eventSymbol._name, position, scope, eventSymbol.IsStatic, eventSymbol.DeclaringTypeName, 0, null,
                out string qualifier, out _, out int end, false, ConversionState.Instance.GetCurrentTypeName(), false, CodeSource.UserCode, false))
            {
                if (StringSearch.IsAt(line, end, "+=", true, true))
                {
                    // The handler is the text after the first '=' past the event, with ';' and a
                    // leading "this." stripped. So "Changed += this.OnChanged;" yields
                    // "OnChanged".
                    int valueStart = line.IndexOf('=', end) + 1;
                    string handler = line.Substring(valueStart).Trim().TrimEnd(';');
                    handler = WithoutThisQualifier(handler);

                    bool isLambda = false;
                    // A handler counts as a lambda only when it opens with '(' and its matching
                    // ')' is followed by "=>", as in "(s, e) => Log(e)". Lambdas are passed to
                    // addListener unchanged, with no name key.
                    if (handler.StartsWith('('))
                    {
                        int closeIndex = Brackets.FindClosing(handler, 0);
                        if (closeIndex > -1 && StringSearch.IsAt(handler, closeIndex + 1, "=>", true, true))
                            isLambda = true;
                    }

                    if (isLambda)
                    {
                        line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                             + eventSymbol._name + "->addListener("
                             + handler + ");";
                    }
                    else
                    {
                        string convertedHandler;

                        // The signature used to convert the handler comes from the event's
                        // Delegate if set, otherwise from its DeclaredDelegate. If neither is set,
                        // no signature is passed.
                        if (eventSymbol.Delegate != null)
                        {
                            convertedHandler =
                                DelegateConverter.ConvertHandler(handler, true, eventSymbol.DelegateType, eventSymbol.Delegate.GenericParameters,
                                eventSymbol.Delegate.ReturnsValue, eventSymbol.Delegate.Parameters, eventSymbol.TypeArguments);
                        }
                        else if (eventSymbol.DeclaredDelegate != null)
                        {
                            convertedHandler =
                                DelegateConverter.ConvertHandler(handler, true, eventSymbol.DelegateType, eventSymbol.DeclaredDelegate.GenericParameters,
                                eventSymbol.DeclaredDelegate.ReturnsValue, eventSymbol.DeclaredDelegate.Parameters, eventSymbol.TypeArguments);
                        }
                        else
                        {
                            convertedHandler =
                                DelegateConverter.ConvertHandler(handler, false, eventSymbol.DelegateType, "", false, null, eventSymbol.TypeArguments);
                        }

                        // A plain method name becomes addListener("OnChanged", converted). The
                        // name string is the key that the "-=" branch later hands to
                        // removeListener.
                        if (Identifiers.IsIdentifier(handler))
                        {
                            line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                                 + eventSymbol._name + "->addListener(\""
                                 + handler + "\", " + convertedHandler + ");";
                        }
                        else if (StringSearch.IsAt(handler, 0, Keywords.New, false, true))
                        {
                            // For "new Handler(OnChanged);", index Length - 2 is the ')' before
                            // ';'. The bracket contents, "OnChanged", become the listener key.
                            if (TextHelper.EndsWithText(line, ");"))
                            {
                                int index = line.Length - 2;
                                int openIndex = Brackets.FindOpening(line, index);
                                if (openIndex > -1)
                                {
                                    string methodName = Brackets.GetContents(line, openIndex, index);
                                    line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                                        + eventSymbol._name + "->addListener(\""
                                        + methodName + "\", " + convertedHandler + ");";
                                }
                            }
                        }
                        else if (handler.StartsWith('('))
                        {
                            // For a cast form such as "(EventHandler)OnChanged", the text after
                            // ')' is used as the key, but only if it is an identifier. Handlers of
                            // any other shape leave the line unchanged.
                            int closeIndex = Brackets.FindClosing(handler, 0);
                            if (closeIndex > -1 && closeIndex < handler.Length - 1)
                            {
                                string methodName = handler.Substring(closeIndex + 1);
                                if (Identifiers.IsIdentifier(methodName))
                                {
                                    line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                                        + eventSymbol._name + "->addListener(\""
                                        + methodName + "\", " + convertedHandler + ");";
                                }
                            }
                        }
                    }
                }
                else if (StringSearch.IsAt(line, end, "-=", true, true))
                {
                    // Mirrors the "+=" branch for the same three handler shapes. The result calls
                    // removeListener with only the name key; lambdas are not handled.
                    int valueStart = line.IndexOf('=', end) + 1;
                    string handler = line.Substring(valueStart).Trim().TrimEnd(';');
                    handler = WithoutThisQualifier(handler);
                    if (Identifiers.IsIdentifier(handler))
                    {
                        line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                             + eventSymbol._name + "->removeListener(\"" + handler + "\");";
                    }
                    else if (StringSearch.IsAt(handler, 0, Keywords.New, false, true))
                    {
                        if (TextHelper.EndsWithText(line, ");"))
                        {
                            int index = line.Length - 2;
                            int openIndex = Brackets.FindOpening(line, index);
                            if (openIndex > -1)
                            {
                                string methodName = Brackets.GetContents(line, openIndex, index);
                                line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                                    + eventSymbol._name + "->removeListener(\""
                                    + methodName + "\");";
                            }
                        }
                    }
                    else if (handler.StartsWith('('))
                    {
                        int closeIndex = Brackets.FindClosing(handler, 0);
                        if (closeIndex > -1 && closeIndex < handler.Length - 1)
                        {
                            string methodName = handler.Substring(closeIndex + 1);
                            if (Identifiers.IsIdentifier(methodName))
                            {
                                line = StringSearch.GetIndent(line) + (qualifier.Length > 0 ? qualifier + "." : "")
                                    + eventSymbol._name + "->removeListener(\""
                                    + methodName + "\");";
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always false in snippet mode. Otherwise the check runs against the interface table.
    /// </summary>
    public bool IsInterfaceMember(string line, int lineIndex)
    {
        if (ConversionMode.IsSnippet)
            return false;

        return DeclarationParser.IsInterfaceMember(line, lineIndex, interfaces);
    }

    /// <summary>
    /// Searches the interface table through TypeConversion's hierarchy lookup. Result and result
    /// type come from that search.
    /// </summary>
    public bool TryResolveInterfaceMember(string expression, string memberName, int position, string qualifier,
      int lineIndex, IReadOnlyList<string> lines, string typeName, out string result, out string resultType, bool isStatic)
    {
        return TypeConversion.TryFindMethodInHierarchy(true, expression, memberName, position, qualifier, lineIndex, lines, typeName, out result, out resultType, isStatic, interfaces);
    }

    public bool TryResolveInterfaceProperty(string expression, string memberName, int position, out string result,
        bool isStatic)
    {
        return TypeConversion.TryFindMemberInHierarchy(true, expression, memberName, position, out result, isStatic, interfaces);
    }

    /// <summary>
    /// True only when the current type has a method of that name that was not inherited.
    /// </summary>
    public bool HasOwnMethod(string name)
    {
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (Methods.ContainsKey(currentType))
        {
            var typeMethods = Methods[currentType];
            for (int j = 0; j < typeMethods.Count; j++)
            {
                if (typeMethods[j].Signature._name == name
                    && !typeMethods[j].IsInherited)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// These name lists cover the fields of every registered type, not just the current one.
    /// </summary>
    public IReadOnlyList<string> StaticFieldNames => DeclarationHelper.GetStaticFieldNames(Fields);
    public IReadOnlyList<string> InstanceFieldNames => DeclarationHelper.GetInstanceFieldNames(Fields);

    /// <summary>
    /// Builds a new list on each read, holding the current type's non-static read-only fields. It
    /// is empty when the type has none.
    /// </summary>
    public IReadOnlyList<VariableSymbol> ReadOnlyInstanceFields
    {
        get
        {
            List<VariableSymbol> result = [];
            if (Fields.Count > 0)
            {
                string key = ConversionState.Instance.CurrentTypeFullName;
                if (Fields.ContainsKey(key))
                {
                    var typeFields = Fields[key];
                    for (int i = 0; i < typeFields.Count; i++)
                    {
                        if (!typeFields[i].IsStatic && typeFields[i].IsReadOnly)
                            result.Add(typeFields[i]);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Looks only in the current type's list, which also holds events copied by InheritEvents.
    /// </summary>
    public bool HasEvent(string name)
    {
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (events.ContainsKey(currentType))
        {
            var typeEvents = events[currentType];
            for (int j = 0; j < typeEvents.Count; j++)
            {
                if (typeEvents[j]._name == name)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Registers a delegate type. The word after "delegate" is its return type, and it returns a
    /// value unless that word is "void". The type parameter count comes from the declaration's type
    /// parameter text, or 0 without one. Inside type "Shop.Book", delegate "Handler" is stored as
    /// "Shop.Book.Handler" but filed under "Handler". It is also registered as a type name in the
    /// current namespace.
    /// </summary>
    public void AddDelegate(string line, string name, string modifiers, string documentation)
    {
        int index;
        index = StringSearch.IndexOfWord(line, "delegate", 0, true);
        string type = Identifiers.GetWordAfter(line, index + "delegate".Length);

        ParseParameters(line, out int parameterCount, out int requiredParameterCount, out var parameters, out _);

        string temp = DeclarationParser.GetTypeParameters(line);
        int temp2 = temp.Length > 0 ? Generics.CountTypeParameters(temp) : 0;

        string currentType = ConversionState.Instance.CurrentTypeFullName;
        string qualifiedName;
        if (currentType.Length > 0)
            qualifiedName = currentType + "." + name;
        else
            qualifiedName = name;

        var delegateSymbol = new DelegateSymbol(qualifiedName, temp2, type != "void", temp, parameterCount, requiredParameterCount, parameters);
        delegates.TryAdd(name, []);
        delegates[name].Add(delegateSymbol);

        TypeRegistry.Register(ConversionState.Instance.CurrentNamespace, name);
        DeclarationHelper.RegisterTypeName(ConversionState.Instance.CurrentNamespace, ConversionState.Instance.CurrentNestedTypeName, name, modifiers, documentation, false, null);
    }

    /// <summary>
    /// Adds a method signature to an already-registered interface found by name and type parameter
    /// count. It does nothing when none is found. Parameters are taken from the first '(' in the
    /// line. The parameter type list stays null for an empty list.
    /// </summary>
    public void AddInterfaceMethod(string line, string interfaceName, IReadOnlyList<string> genericParameters)
    {
        // could be generic version with same number of parameters so use class
        var interfaceSymbol = TypeConversion.FindMethodDefinition(interfaceName, genericParameters.Count, interfaces);
        if (interfaceSymbol == null)
            return;

        int parameterCount;
        List<string> parameterTypes = null;

        int stringCheck = line.IndexOf('(');
        if (stringCheck > -1)
        {
            string temp = Brackets.GetContents(line, stringCheck);
            if (temp.Length > 0)
            {
                var params_ = StringSearch.SplitOutsideBrackets(temp, ',', false);
                parameterCount = params_.Count;

                for (int i = 0; i < params_.Count; i++)
                {
                    DeclarationParser.ParseParameter(params_[i], false, out _, out string genericPart2, out string typeName2, out string typeSuffix2, out _, out _, out _, out _, out _);

                    bool paramTypeGeneric;
                    // Parameter types that are one of the interface's type parameters are
                    // formatted with their generic index and depth instead of by name.
                    if (Generics.IsGenericParameter(genericParameters, typeName2, genericPart2, out int genericIndex, out int genericDepth))
                        paramTypeGeneric = true;
                    else
                        paramTypeGeneric = false;

                    parameterTypes ??= [];
                    parameterTypes.Add(DeclarationParser.FormatSignatureType(typeName2, genericPart2, typeSuffix2, paramTypeGeneric, genericIndex, genericDepth));
                }
            }
            else
            {
                parameterCount = 0;
            }
        }
        else
        {
            parameterCount = 0;
        }

        string type = DeclarationParser.GetMemberName(line);
        string returnType = DeclarationParser.GetReturnType(line);
        string typeStr;
        // A member with no return type text is recorded with the return type "Void".
        if (returnType.Length == 0)
        {
            typeStr = "Void";
        }
        else
        {
            TypeNames.SplitType(returnType, out string returnTypeName, out string returnGenericPart, out string returnTypeSuffix);

            bool typeGeneric;
            if (Generics.IsGenericParameter(genericParameters, returnTypeName, returnGenericPart, out int genericIndex, out int genericDepth))
                typeGeneric = true;
            else
                typeGeneric = false;

            typeStr = DeclarationParser.FormatSignatureType(returnTypeName, returnGenericPart, returnTypeSuffix, typeGeneric, genericIndex, genericDepth);
        }

        interfaceSymbol.AddMethod(type, parameterCount, parameterTypes, typeStr);
    }

    /// <summary>
    /// Only the property's type is recorded on the interface. If no matching interface exists, the
    /// line is ignored.
    /// </summary>
    public void AddInterfaceProperty(string line, string interfaceName, int typeParameterCount)
    {
        var interfaceSymbol = TypeConversion.FindMethodDefinition(interfaceName, typeParameterCount, interfaces);
        if (interfaceSymbol != null)
        {
            string propertyType = DeclarationParser.GetPropertyType(line);
            interfaceSymbol.AddProperty(propertyType);
        }
    }

    /// <summary>
    /// Registers an interface the first time its qualified name and type parameter count are seen;
    /// later calls change nothing. The base list is split at top-level commas. Example: "interface
    /// IStore&lt;T&gt; : IEnumerable&lt;T&gt;, IDisposable" has own arguments "T".
    /// "IEnumerable&lt;T&gt;" gets empty arguments because its "T" matches, with the count taken
    /// from "&lt;T&gt;". "IDisposable" gets no arguments.
    /// </summary>
    public void AddInterface(string line, string name, string qualifiedName, int typeParameterCount,
        string modifiers, string documentation, List<string> genericParameters)
    {
        var typeSymbol = FindType(qualifiedName, typeParameterCount);

        if (typeSymbol == null)
        {
            List<BaseTypeReference> baseTypes = [];
            int colonIndex = DeclarationParser.IndexOfBaseList(line);
            if (colonIndex > -1)
            {
                string ownGenericArguments;
                if (genericParameters != null)
                {
                    // Own generic arguments are read from the first '<' in the line, so this runs
                    // only when genericParameters is non-null.
                    int index = line.IndexOf('<');
                    ownGenericArguments = Brackets.GetContents(line, index);
                }
                else
                {
                    ownGenericArguments = "";
                }
                List<string> baseTexts = StringSearch.SplitOutsideBrackets(line[(colonIndex + 1)..].TrimStart(), ',', false);
                for (int i = 0; i < baseTexts.Count; i++)
                {
                    string baseText = baseTexts[i].Trim();

                    string baseGenericArguments = "";
                    string baseName = baseText;
                    string genericSuffix = "";
                    if (baseText.EndsWith('>'))
                    {
                        int index = Brackets.FindOpening(baseText, baseText.Length - 1);
                        if (index > -1)
                        {
                            baseName = baseText[..index].TrimEnd();
                            genericSuffix = baseText[index..];
                            string contents = Brackets.GetContents(baseText, index);
                            if (genericParameters != null)
                            {
                                if (contents != ownGenericArguments)
                                    baseGenericArguments = contents;
                            }
                            else
                            {
                                baseGenericArguments = contents;
                            }
                        }
                    }

                    int baseTypeParameterCount = Generics.CountTypeParameters(genericSuffix);
                    baseTypes.Add(new(baseName, baseGenericArguments, baseTypeParameterCount));
                }
            }
            // The same interface goes into four places: the interface table under its simple name,
            // the declaration helper, the type table as an interface-kind TypeSymbol, and
            // TypeRegistry.
            var interfaceSymbol = new InterfaceSymbol(qualifiedName, baseTypes, genericParameters != null ? genericParameters.Count : 0);
            interfaces.TryAdd(name, []);
            interfaces[name].Add(interfaceSymbol);

            DeclarationHelper.RegisterTypeName(ConversionState.Instance.CurrentNamespace, ConversionState.Instance.CurrentNestedTypeName, name, modifiers, documentation, false, genericParameters);

            typeSymbol = new TypeSymbol(name, qualifiedName, TypeKind.InterfaceType, false, genericParameters);
            AddType(name, typeSymbol);

            TypeRegistry.Register(ConversionState.Instance.CurrentNamespace, name);
        }
    }

    /// <summary>
    /// Lets each method of the current type rewrite its calls in the line. They share one search
    /// position by ref.
    /// </summary>
    public void ConvertMethodCalls(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        if (Methods.Count == 0)
            return;

        if (Methods.TryGetValue(ConversionState.Instance.CurrentTypeFullName, out var typeMethods))
        {
            foreach (var method in typeMethods)
                method.ConvertCalls(ref line, qualifier, isStatic, lines, lineIndex, ref position, context);
        }
    }

    /// <summary>
    /// Runs only inside a nested type, where both the full name and the nested name contain '.'.
    /// The outer type is the full name without its last segment, so "Shop.Book.Page" gives
    /// "Shop.Book", whose methods then rewrite calls.
    /// </summary>
    public void ConvertOuterMethodCalls(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        if (Methods.Count == 0)
            return;

        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (currentType.IndexOf('.') > -1 && ConversionState.Instance.CurrentNestedTypeName.IndexOf('.') > -1)
        {
            int index = currentType.LastIndexOf('.');
            string outerType = currentType[..index];

            if (Methods.TryGetValue(outerType, out var outerMethods))
            {
                foreach (var method in outerMethods)
                    method.ConvertOuterCalls(ref line, outerType, qualifier, isStatic,
                        lines, lineIndex, ref position, context);
            }
        }
    }


    /// <summary>
    /// Rewrites constructor calls in three steps. A "this(" chain is tried against the current
    /// type's constructors. Then "base(" is tried against the base type's constructors. Each step
    /// stops at the first constructor that converts. After that, every "new" expression is checked.
    /// </summary>
    public void ConvertConstructorCalls(ref string line, bool isStatic, List<string> lines, int lineIndex,
        LineContext context)
    {
        int index = -1;
        if (Constructors.Count > 0)
        {
            int stringCheck = StringSearch.IndexOfWord(line, "this(", 0, true);
            if (stringCheck > -1)
            {
                if (Constructors.TryGetValue(ConversionState.Instance.CurrentTypeFullName, out var ownConstructors))
                {
                    foreach (var constructor in ownConstructors)
                    {
                        if (constructor.ConvertThisCall(ref line, stringCheck, isStatic, lines, lineIndex, context))
                            break;
                    }
                }
            }

            if (line.IndexOf('(') > -1)
            {
                if (Constructors.TryGetValue(ConversionState.Instance.CurrentBaseTypeName, out var baseConstructors))
                {
                    int stringCheckBase = StringSearch.IndexOfWord(line, "base(", 0, true);
                    if (stringCheckBase > -1)
                    {
                        foreach (var baseConstructor in baseConstructors)
                        {
                            if (baseConstructor.ConvertBaseCall(ref line, stringCheckBase, ConversionState.Instance.CurrentBaseTypeName, isStatic, lines, lineIndex, context))
                                break;
                        }
                    }
                }
            }

            index = -1;
        }

        while ((index = StringSearch.IndexOfWord(line, Keywords.New, index + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            int afterNew = index + Keywords.New.Length;

            // The word after "new" is compared with every constructor-table key that ends with it.
            // Only constructors whose simple name equals it are tried; private ones count only
            // inside their own type.
            string typeText = Identifiers.GetWordAfter(line, afterNew);
            if (typeText.Length > 0)
            {
                string simpleName = null;
                foreach (string typeName in Constructors.Keys)
                {
                    if (TextHelper.EndsWithText(typeName, typeText))
                    {
                        bool? isAccessible = null;
                        bool converted = false;
                        foreach (var constructor in Constructors[typeName])
                        {
                            if (!constructor.IsPrivate || typeName == ConversionState.Instance.CurrentTypeFullName)
                            {
                                simpleName ??= TypeNames.GetSimpleName(typeText);
                                if (simpleName == constructor.Signature._name)
                                {
                                    // Accessibility is worked out once per matching key. If the
                                    // type is not accessible, its remaining constructors are
                                    // skipped. A successful conversion stops the key scan for this
                                    // "new", and the search moves on from the same index.
                                    isAccessible ??= Overloads.IsAccessibleFrom(typeText, typeName);
                                    if (!isAccessible.Value)
                                    {
                                        break;
                                    }
                                    else if (constructor.ConvertCreation(ref line, simpleName, afterNew, isStatic, lines, lineIndex,
                                        context))
                                    {
                                        converted = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (converted)
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks each member access in the line. The qualifier before the dot is resolved to a type or
    /// an instance. Type-name qualifiers are matched only with static methods, and instance
    /// qualifiers only with instance methods. After a call converts, the search continues from the
    /// index past the dot.
    /// </summary>
    public void ConvertQualifiedMethodCalls(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        int index = -1;
        while ((index = TypeNames.MemberAccessIndex(line, index + 1)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            int afterDot = index + 1;
            string memberName = Identifiers.GetIdentifierAt(line, afterDot);
            if (memberName.Length == 0)
                continue;

            string typeQualifier = TypeNames.GetQualifierBefore(line, index, QualifierOptions.None);
            if (typeQualifier.Length == 0)
                continue;

            var typeReference = MemberResolver.ResolveQualifier(typeQualifier, out bool isTypeName, true);
            int qualifierStart = index - typeQualifier.Length; // a member reached by its (qualified) type's name: "Shop::Book::Create(...)"
            // The qualifier text must sit exactly before the dot, checked with an ordinal
            // comparison, before the qualifier is turned into C++ scope form.
            if (isTypeName && line[index] == '.' && qualifierStart > -1 && string.CompareOrdinal(line, qualifierStart, typeQualifier, 0, typeQualifier.Length) == 0)
            {
                // "Shop.Book" becomes "Shop::Book::", and its 9 characters plus the dot are given
                // to the replacement. Index then becomes qualifierStart + 11, where the last ':'
                // of the new qualifier falls when written at qualifierStart.
                string cppQualifier = typeQualifier.Replace(".", "::") + "::";
                line = _g815._g820(line, qualifierStart, typeQualifier.Length + 1, cppQualifier);
                index = qualifierStart + cppQualifier.Length - 1;
                afterDot = index + 1;
            }

            if (typeReference != null
                && Methods.TryGetValue(typeReference.TypeName, out var typeMethods))
            {
                foreach (var method in typeMethods)
                {
                    if (isTypeName)
                    {
                        if (!method.Signature.IsStatic)
                            continue;
                    }
                    else if (method.Signature.IsStatic)
                    {
                        continue;
                    }


                    if (method.Signature._name == memberName && method.ConvertQualifiedCall(ref line, ref afterDot, qualifier, isStatic, lines, lineIndex, ref position,
                        context))
                    {
                        index = afterDot;
                        break;
                    }
                }
            }
        }
    }

    public void WriteLocalDeclarations(int indentLevel, StringBuilder output, bool isStatic, string typeName, bool isMember)
    {
        DeclarationHelper.WriteLocalDeclarations(LocalVariables, indentLevel, output, isStatic, typeName, isMember);
    }
    public IReadOnlyList<string> FieldDeclarations => DeclarationHelper.GetFieldDeclarations(Fields);

    /// <summary>
    /// Each field of the current type rewrites its own references in the line, sharing the search
    /// position.
    /// </summary>
    public void ConvertFieldReferences(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        if (Fields.Count == 0)
            return;

        if (Fields.TryGetValue(ConversionState.Instance.CurrentTypeFullName, out var typeFields))
        {
            foreach (var field in typeFields)
                field.ConvertReferences(ref line, qualifier, isStatic, lines, lineIndex, ref position, context);
        }
    }

    /// <summary>
    /// Skipped when there is no naming convention. Fields made for a property are looked up under
    /// the current type's full name plus the property name, such as "Shop.Book.Title". Each one
    /// searches from the start with no line list.
    /// </summary>
    public void ConvertPropertyFieldReferences(ref string line, LineContext context)
    {
        if (Fields.Count == 0)
            return;

        if (NameConverter.Convention == NamingConvention.None)
            return;

        string key;
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (currentType.Length == 0)
            key = context.PropertyName;
        else
            key = currentType + "." + context.PropertyName;

        if (Fields.TryGetValue(key, out var propertyFields))
        {
            foreach (var field in propertyFields)
            {
                int position = -1;
                field.ConvertReferences(ref line, "", false, null, -1, ref position, context);
            }
        }
    }

    /// <summary>
    /// Looks for a field with the reserved value name. The value name and a dot are inserted at
    /// position so the field converts as a qualified reference. If that prefix is still there
    /// afterwards, it is removed again. Only the first such field is tried.
    /// </summary>
    public void ConvertValueReferences(ref string line, int position, string qualifier, List<string> lines, int lineIndex,
        ref int searchPosition, bool isStatic, LineContext context)
    {
        if (Fields.Count == 0)
            return;

        if (Fields.TryGetValue(ConversionState.Instance.CurrentTypeFullName, out var typeFields))
        {
            foreach (var field in typeFields)
            {
                if (field._name == ReservedNames.ValueName)
                {
                    line = line.Insert(position, ReservedNames.ValueName + ".");
                    field.ConvertReferences(ref line, qualifier, isStatic, lines, lineIndex, ref searchPosition, context);

                    if (position < line.Length && StringSearch.IsAt(line, position, ReservedNames.ValueName + ".",
                        false, true))
                    {
                        line = line.Remove(position, (ReservedNames.ValueName + ".").Length);
                        return;
                    }
                    else
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The outer-type counterpart of ConvertFieldReferences. It uses the same nested-type test and
    /// outer-name trimming as ConvertOuterMethodCalls.
    /// </summary>
    public void ConvertOuterFieldReferences(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        if (Fields.Count == 0)
            return;

        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (currentType.IndexOf('.') > -1 && ConversionState.Instance.CurrentNestedTypeName.IndexOf('.') > -1)
        {
            int index = currentType.LastIndexOf('.');
            string outerType = currentType[..index];
            if (Fields.TryGetValue(outerType, out var outerFields))
            {
                foreach (var field in outerFields)
                    field.ConvertOuterReferences(ref line, outerType, qualifier,
                        isStatic, lines, lineIndex, ref position, context);
            }
        }
    }


    /// <summary>
    /// Every local rewrites its references with the current type name and the context's scope.
    /// </summary>
    public void ConvertLocalVariableReferences(ref string line, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        string typeName = ConversionState.Instance.GetCurrentTypeName();
        foreach (var variable in LocalVariables)
            variable.ConvertLocalReferences(ref line, typeName, isStatic, context.Scope, lines,
                lineIndex, ref position, context);
    }

    /// <summary>
    /// Works like ConvertQualifiedMethodCalls for fields, but does no "::" rewrite. The current
    /// type is skipped because ConvertFieldReferences handles its fields.
    /// </summary>
    public void ConvertQualifiedFieldReferences(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position,
        LineContext context)
    {
        int index = -1;
        while ((index = TypeNames.MemberAccessIndex(line, index + 1)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            int afterDot = index + 1;
            string memberName = Identifiers.GetIdentifierAt(line, afterDot);
            if (memberName.Length == 0)
                continue;

            string typeQualifier = TypeNames.GetQualifierBefore(line, index, QualifierOptions.None);
            if (typeQualifier.Length == 0)
                continue;

            var typeReference = MemberResolver.ResolveQualifier(typeQualifier, out bool isTypeName, true);

            if (typeReference != null && typeReference.TypeName != ConversionState.Instance.CurrentTypeFullName
                && Fields.TryGetValue(typeReference.TypeName, out var typeFields))
            {
                foreach (var field in typeFields)
                {
                    if (isTypeName)
                    {
                        if (!field.IsStatic)
                            continue;
                    }
                    else if (field.IsStatic)
                    {
                        continue;
                    }


                    if (field._name == memberName && field.ConvertQualifiedReference(ref line, ref afterDot, qualifier, isStatic,
                        lines, lineIndex, ref position, context))
                    {
                        index = afterDot;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Files a method read from an assembly under the current type. Public methods are also added
    /// to the current TypeSymbol as custom assembly code. The generic-return flag is set only when
    /// the method returns a value and its return type has generic arguments.
    /// </summary>
    public void AddAssemblyMethod(ParsedMember member, string typeName, bool isInherited)
    {
        var method = MethodSymbol.FromParsedMethod(member, typeName, isInherited);
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        Methods.TryAdd(currentType, []);
        Methods[currentType].Add(method);

        if (member.IsPublic)
            CurrentType?.AddMethod(member.Name, member.Signature.ReturnsValue, member.Signature.IsAbstract, member.Signature.IsVirtual,
                member.Signature.ReturnsValue && member.ReturnType.GenericArguments.Length > 0, CodeSource.CustomAssemblyCode, false, member.Signature.IsOverride);
    }

    /// <summary>
    /// Property counterpart of AddAssemblyMethod. The property is stored in Methods as well.
    /// </summary>
    public void AddAssemblyProperty(ParsedMember member, string typeName, bool isInherited)
    {
        var property = MethodSymbol.FromParsedProperty(member, typeName, isInherited);
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        Methods.TryAdd(currentType, []);
        Methods[currentType].Add(property);

        if (member.IsPublic)
            CurrentType?.AddProperty(member.Name, member.ReturnType.GenericArguments.Length > 0, CodeSource.CustomAssemblyCode, false);
    }

    /// <summary>
    /// Appends the parsed field to the current type's list, or creates the list. Public fields are
    /// also added to the current TypeSymbol.
    /// </summary>
    public void AddAssemblyField(ParsedMember member, string typeName, bool isInherited)
    {
        var field = VariableSymbol.FromParsed(member, typeName, isInherited);
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (Fields.TryGetValue(currentType, out var typeFields))
            typeFields.Add(field);
        else
            Fields.TryAdd(currentType, [field]);

        if (member.IsPublic)
            CurrentType?.AddField(member.Name, member.ReturnType.GenericArguments.Length > 0, CodeSource.CustomAssemblyCode, false);
    }

    /// <summary>
    /// Events read from an assembly go into the current type's list without InheritEvents'
    /// duplicate check.
    /// </summary>
    public void AddAssemblyEvent(ParsedEvent parsedEvent)
    {
        var eventSymbol = EventSymbol.FromParsed(parsedEvent);
        string currentType = ConversionState.Instance.CurrentTypeFullName;
        if (events.TryGetValue(currentType, out var typeEvents))
            typeEvents.Add(eventSymbol);
        else
            events.TryAdd(currentType, [eventSymbol]);
    }

    /// <summary>
    /// Returns the methods filed under the type's qualified name only when it is an interface.
    /// Otherwise it returns null, never an empty list.
    /// </summary>
    public IReadOnlyList<MethodSymbol> GetInterfaceMethods(string typeName, int typeParameterCount)
    {
        if (TryFindType(typeName, typeParameterCount, out var typeSymbol))
        {
            if (typeSymbol.Kind == TypeKind.InterfaceType && Methods.ContainsKey(typeSymbol.QualifiedName))
                return Methods[typeSymbol.QualifiedName];
        }
        return null;
    }

    /// <summary>
    /// The first local with that name decides the result. An unknown name returns false.
    /// </summary>
    public bool IsCapturedLocal(string name)
    {
        foreach (var variable in LocalVariables)
        {
            if (variable._name == name)
                return variable.IsCaptured;
        }
        return false;
    }

    public void OnNameConflict(string name, NameConflictKind conflictKind)
    {
    }

    /// <summary>
    /// Returns the member names of any type FindType locates, interface or not, or null.
    /// </summary>
    public IReadOnlyList<string> GetInterfaceMembers(string typeName)
    {
        var typeSymbol = FindType(typeName);
        if (typeSymbol != null)
            return typeSymbol.MemberNames;
        return null;
    }

    /// <summary>
    /// Each value of names found as a whole word in the line is added under key. Repeated calls can
    /// add the same name again, which IsNameReferenced does not mind.
    /// </summary>
    public void RecordReferencedNames(string line, IReadOnlyDictionary<string, string> names,
         string key)
    {
        foreach (string nameKey in names.Keys)
        {
            if (StringSearch.IndexOfWord(line, names[nameKey], 0, true) > -1)
            {
                referencedNames.TryAdd(key, []);
                referencedNames[key].Add(names[nameKey]);
            }
        }
    }

    public bool IsNameReferenced(string name, string key)
    {
        return referencedNames.ContainsKey(key) && referencedNames[key].Contains(name);
    }

    /// <summary>
    /// Turns an auto-property line into a private backing field declaration with the same indent.
    /// For "    public int Count { get; set; } = 5;", the initializer is " = 5" and the field is
    /// "tempTangiblePrivatePrefixCount". The type is whatever GetReturnType finds in the text
    /// before '{'. Static and read-only keywords are kept.
    /// </summary>
    public string ConvertAutoProperty(string line, bool isReadOnly)
    {
        int index = line.IndexOf('{');
        int index2 = Brackets.FindClosing(line, index);
        string initializer;
        if (index2 < line.Length - 1)
            initializer = line[(index2 + 1)..].TrimEnd([';', ' ']);
        else
            initializer = "";

        string type = line[..index].TrimEnd();
        string name = Identifiers.GetLastWord(type, -1);
        // An explicit implementation name such as "IFoo.Count" is cut to its last segment.
        if (name.IndexOf('.') > -1)
            name = Identifiers.GetLastSegment(name, -1);


        string fieldName;
        // A reserved-name replacement wins. Otherwise a leading '@' is dropped, and the remainder
        // is escaped when it is itself reserved, before the prefix is added.
        if (NameConverter.TryGetReservedReplacement(name, true, out string replacement))
        {
            fieldName = replacement;
        }
        else if (name.StartsWith('@'))
        {
            if (ReservedNames.IsReserved(name.TrimStart('@')))
                fieldName = "tempTangiblePrivatePrefix" + Options.Identifiers.Escape(name.TrimStart('@'));
            else
                fieldName = "tempTangiblePrivatePrefix" + name.TrimStart('@');
        }
        else
        {
            fieldName = "tempTangiblePrivatePrefix" + name;
        }
        string propertyType = DeclarationParser.GetReturnType(type);
        bool isStatic = StringSearch.IndexOfWord(line, Keywords.Static, 0, true) > -1;
        return StringSearch.GetIndent(line) + "private " + (isStatic ? Keywords.Static + " " : "")
            + (isReadOnly ? Keywords.ReadOnly + " " : "")
            + propertyType + " "
            + fieldName + initializer + ";";
    }

    /// <summary>
    /// Returns the largest type parameter count among types with that exact qualified name. It
    /// returns -1 in snippet mode or when nothing matches.
    /// </summary>
    public int GetMaxTypeParameterCount(string qualifiedName)
    {
        if (ConversionMode.IsSnippet)
            return -1;

        if (Types.TryGetValue(TypeNames.GetSimpleName(qualifiedName), out var candidates))
        {
            int maxCount = -1;
            foreach (var candidate in candidates)
            {
                if (candidate.QualifiedName == qualifiedName && candidate.TypeParameterCount > maxCount)
                    maxCount = candidate.TypeParameterCount;
            }
            return maxCount;
        }
        return -1;
    }

    /// <summary>
    /// Looks up delegates by simple name, then lets FindBestMatch choose by the full name and
    /// parameter count. It returns null in snippet mode.
    /// </summary>
    public DelegateSymbol FindDelegate(string name, int parameterCount)
    {
        if (ConversionMode.IsSnippet)
            return null;

        string type = TypeNames.GetSimpleName(name);
        if (delegates.ContainsKey(type))
        {
            var match = Overloads.FindBestMatch(name, parameterCount, delegates[type]);
            if (match != null)
                return match;
        }

        return null;
    }

    public bool IsDelegate(string name, int parameterCount)
    {
        return IsDelegate(name, parameterCount, out _);
    }

    /// <summary>
    /// On success, type is the delegate's qualified name; otherwise it is empty and the result is
    /// false.
    /// </summary>
    public bool IsDelegate(string name, int parameterCount, out string type)
    {
        var delegateSymbol = FindDelegate(name, parameterCount);
        if (delegateSymbol != null)
        {
            type = delegateSymbol.QualifiedName;
            return true;
        }
        type = "";
        return false;
    }

    public DelegateSymbol GetDelegate(string name, int parameterCount)
    {
        return FindDelegate(name, parameterCount);
    }

    /// <summary>
    /// Created once during type initialization and shared by all callers. Between conversions it
    /// must be cleared with Reset.
    /// </summary>
    public static MemberRegistry Instance { get; } = new MemberRegistry();
}
