/*
 * Holds what the converter knows about project members and rewrites C# lines that use them.
 * MethodSymbol records one method or property with its signature and flags. Its Convert* methods
 * edit a line in place: they rename calls to FormattedName, turn a '.' after a call returning a
 * smart pointer into "->", and turn property reads and writes into getter and setter calls when
 * declspec properties are off. DeclaredType carries a parsed type name, or type-parameter
 * positions with the next pair to step to. FromParsedMethod and FromParsedProperty turn a
 * ParsedMember into a MethodSymbol, and Overloads holds two small lookup helpers.
 */
namespace CSharpToCPlusLogic.Handlers.Symbols;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ParameterSymbol = CSharpToCPlusPlus.ConvertedParameter;

internal sealed record MemberModifiers(bool IsStatic, bool IsReadOnly);

// A method or property of a project type, as MemberRegistry records it; renames and qualifies its calls.
internal sealed class MethodSymbol
{
    public string Name { get; }
    public string _g263 { get; private set; }
    public string QualifiedTypeName { get; private set; }
    public string ReturnType { get; }
    public string ReturnGenericPart { get; }
    public string ReturnTypeSuffix { get; }
    public bool IsMethod { get; }
    public bool IsProperty { get; }
    public bool HasGetter { get; }
    public bool HasSetter { get; }
    public bool IsVirtual { get; }
    public bool HasTypeParameters { get; }
    public IReadOnlyList<ParameterSymbol> Parameters { get; }
    public string OriginalReturnType { get; }
    public NameConflictKind ConflictKind { get; }
    public string FormattedName { get; }
    public bool HidesMember { get; }
    public bool IsExtern { get; }
    public bool IsPartial { get; }
    public bool IsInherited { get; private set; }
    public bool IsGenerated { get; }
    public _g360 Signature { get; }
    public string ExtendedTypeName { get; private set; } = "";
    public string ExtendedTypeArguments { get; private set; } = "";
    public bool ExtendsArray { get; private set; }
    public bool IsMarked { get; private set; }
    public bool HasClashingOverload { get; private set; }

    public MethodSymbol(string name, string typeName, string qualifiedTypeName, bool isStatic, bool isVirtual, string returnType, string returnGenericPart,
        string returnTypeSuffix, bool isMethod, bool isProperty, bool hasGetter, bool hasSetter, bool hasStaticKeyword, bool hasTypeParameters,
        int parameterCount, int requiredParameterCount, List<ParameterSymbol> parameters, bool hasParamsArray, bool isInherited, string originalReturnType,
        NameConflictKind conflictKind, string formattedName, bool hidesMember, bool isExtern, bool isPartial, bool isAbstract, bool isGenerated)
    {
        Name = name;
        _g263 = typeName;
        QualifiedTypeName = qualifiedTypeName;
        IsVirtual = isVirtual;
        ReturnType = returnType;
        ReturnGenericPart = returnGenericPart;
        ReturnTypeSuffix = returnTypeSuffix;
        IsMethod = isMethod;
        IsProperty = isProperty;
        HasGetter = hasGetter;
        HasSetter = hasSetter;
        HasTypeParameters = hasTypeParameters;
        Parameters = parameters;
        IsInherited = isInherited;
        OriginalReturnType = originalReturnType;
        ConflictKind = conflictKind;
        FormattedName = formattedName ?? "";
        HidesMember = hidesMember;
        IsExtern = isExtern;
        IsPartial = isPartial;
        IsGenerated = isGenerated;
        // The signature treats the member as returning a value when originalReturnType is
        // non-empty and not "void". It counts the member as static when either static flag is set.
        // Its third argument is always false here.
        Signature = new _g360(name, originalReturnType.Length > 0 && originalReturnType != "void", false, isStatic || hasStaticKeyword, parameterCount, requiredParameterCount, hasParamsArray, isProperty, hasTypeParameters);
        // IsReadOnly is true only for a property with a getter and no setter. Symbols from
        // FromParsedProperty have both accessors, so theirs is false.
        Modifiers = new MemberModifiers(isStatic || hasStaticKeyword, isProperty && hasGetter && !hasSetter);
    }

    public MemberModifiers Modifiers { get; }
    public string DeclaringType => QualifiedTypeName;

    public _g360 _g268 => Signature;
    public IReadOnlyList<ParameterSymbol> _g269 => Parameters;

    // overloads that clash in C++ are marked (MethodGroupParameters)
    public void Copyright_LorriVik_g2866() => IsMarked = true;
    /// <summary>
    /// Sets a flag only. Neither flag is cleared anywhere on this object, and Inherit's
    /// MemberwiseClone carries both flags over.
    /// </summary>
    public void _g2932() => HasClashingOverload = true;

    public void SetExtendedType(string typeName, string typeArguments, bool isArray)
    {
        ExtendedTypeName = typeName;
        ExtendedTypeArguments = typeArguments;
        ExtendsArray = isArray;
    }

    // the same method seen from a derived type
    public MethodSymbol Inherit(string derivedTypeName)
    {
        // MemberwiseClone is shallow, so the copy shares the Parameters list and the Signature
        // with the original. Only QualifiedTypeName and IsInherited differ.
        MethodSymbol copy = (MethodSymbol)MemberwiseClone();
        copy.QualifiedTypeName = derivedTypeName;
        copy.IsInherited = true;
        return copy;
    }

    public static MethodSymbol FromParsedMethod(ParsedMember member, string typeName, bool isInherited)
    {
        List<ParameterSymbol> parameters = member.Parameters;
        // QualifiedTypeName is whatever type ScopeStack holds as current when this runs, while
        // typeName fills _g263. A member whose Signature returns no value gets "void" as
        // originalReturnType even if ReturnType names a type, and then the new Signature also
        // reports no value.
        return new MethodSymbol(member.Name, typeName, ScopeStack.Instance.CurrentTypeFullName, member.IsStatic, member.Signature.IsVirtual,
            member.ReturnType.TypeName, member.ReturnType.GenericArguments, member.ReturnType.IsArray ? "[]" : "", true, false, false, false,
            member.IsStatic, member.HasTypeParameters, parameters?.Count ?? 0, member.RequiredParameterCount, parameters, member.HasParamsArray,
            isInherited, member.Signature.ReturnsValue ? member.ReturnType.TypeName : "void", NameConflictKind.None, "", false, false, false,
            member.Signature.IsAbstract, false);
    }

    public static MethodSymbol FromParsedProperty(ParsedMember member, string typeName, bool isInherited)
    {
        // Properties are always recorded with both accessors and no parameters (a null list).
        // IsMethod is false, so ConvertCalls and ConvertQualifiedCall take their property paths
        // for them.
        return new MethodSymbol(member.Name, typeName, ScopeStack.Instance.CurrentTypeFullName, member.IsStatic, member.Signature.IsVirtual,
            member.ReturnType.TypeName, member.ReturnType.GenericArguments, member.ReturnType.IsArray ? "[]" : "", false, true, true, true,
            member.IsStatic, false, 0, 0, null, false, isInherited, member.ReturnType.TypeName, NameConflictKind.None, "", false, false, false,
            member.Signature.IsAbstract, false);
    }

    /// <summary>
    /// Example: Name "register" with FormattedName "register_" counts as renamed; an empty
    /// FormattedName, or one equal to Name, keeps the name.
    /// </summary>
    private bool IsRenamed => FormattedName.Length > 0 && FormattedName != Name;

    // the name as the clean-up may have escaped it ('@register')
    private string CallPattern(string prefix) => prefix + @"@?" + Regex.Escape(Name) + @"(?=\s*(<[^()]*>)?\s*\()";

    // unqualified (or this.) calls of the method from within its own type
    public void ConvertCalls(ref string line, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position, LineContext context)
    {
        // This runs only when declspec properties are off, and it is skipped when the name is also
        // a registered type, so a type name is never turned into a getter call.
        if (IsProperty && !Options.Current.UseDeclspecProperties && line.IndexOf(Name, StringComparison.Ordinal) > -1 && MemberRegistry.Instance.FindType(Name) == null)
        {
            // The lookbehind rejects a name after a word character, '.', '>', ':' or '@' unless it
            // follows "this." or "this->". Only unqualified or this-qualified uses match, and the
            // lookahead excludes calls.
            var use = new Regex(@"(?<=^|[^\w.>:@]|this\.|this->)" + Regex.Escape(Name) + @"\b(?!\s*\()");
            int at = 0;
            // The line changes inside the loop, so each search restarts at 'at', which
            // ConvertPropertyAccess moves past its replacement. A use inside a literal is stepped
            // over by the name's length.
            for (Match match = use.Match(line); match.Success; match = use.Match(line, at))
            {
                at = match.Index;
                if (CodeText.IsInsideLiteral(line, at))
                    at += Name.Length;
                else
                    ConvertPropertyAccess(ref line, ref at, at + Name.Length, lines, lineIndex, context);
            }
        }
        // Only methods go on from here. The ordinal IndexOf skips the regex work for lines that
        // cannot contain the name.
        if (!IsMethod || line.IndexOf(Name, StringComparison.Ordinal) == -1)
            return;
        // CallPattern's lookahead requires '(' after the name, optionally after type arguments
        // that contain no parentheses. "Foo<int>(" matches; a bare "Foo" does not.
        var call = new Regex(CallPattern(@"(?<=^|[^\w.>:@]|this\.|this->)"));
        // Matches are collected once and handled last to first. Turning a '.' into "->" then
        // lengthens the line only after the earlier match positions, which stay valid.
        foreach (Match match in call.Matches(line).Reverse())
        {
            if (!CodeText.IsInsideLiteral(line, match.Index))
                ConvertResultAccess(ref line, match.Index + match.Length);
        }
        // Renaming runs after the arrow fix-ups, on the edited line, with the same pattern.
        if (IsRenamed)
            line = ReplaceOutsideLiterals(line, call, FormattedName);
    }

    // a member of the call's result, when the method returns a class held by a pointer (smart or raw): "Self().Weight" -> "Self()->Weight"
    private void ConvertResultAccess(ref string line, int nameEnd)
    {
        // The regex consumes the optional type arguments and the '('. The index handed to
        // _g304._g309 is that '(', and its result is treated as the call's closing position.
        Match call = Regex.Match(line.Substring(nameEnd), @"^\s*(<[^()]*>)?\s*\(");
        int close = call.Success ? _g304._g309(line, nameEnd + call.Length - 1) : -1;
        // The '.' is replaced only when the return type, wrapped in a ConvertedType, reports
        // IsSmartPointer; any other return type keeps its '.'.
        if (close > -1 && close + 1 < line.Length && line[close + 1] == '.'
            && new ConvertedType(OriginalReturnType, ReturnType, ReturnGenericPart, ReturnTypeSuffix, false, false, false, false, null, true, false).IsSmartPointer)
            line = line.Remove(close + 1, 1).Insert(close + 1, "->");
    }

    // references to a static method of the enclosing type from a nested type: its reference record qualifies them with the outer type
    public void ConvertOuterCalls(ref string line, string outerTypeName, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position, LineContext context)
    {
        // Only static methods are qualified with the outer type.
        if (!IsMethod || !Modifiers.IsStatic || line.IndexOf(Name, StringComparison.Ordinal) == -1)
            return;
        // Example: outerTypeName "App.Outer" gives "Outer", so the reference's replacement text is
        // "Outer::Name".
        string outerQualifier = outerTypeName.Substring(outerTypeName.LastIndexOf('.') + 1);
        var reference = new FoundationInfoClass(Name, ConversionState.Instance.CurrentTypeFullName, outerTypeName, true, false, Name, outerQualifier, "::", true, false, false, false,
            false, false, 0, 0, null, false, true, outerQualifier + "::" + Name, ContainerKind.None, "", false, false, false, true, false);
        // ReplaceAll needs this as a ref argument; its value is not read afterwards here.
        int lineShift = 0;
        reference.ReplaceAll(ref line, Name, Name, true, null, 0, ref lineShift, new RemoveMethodInfo(ConversionContext.Instance, ""));
        // This pattern matches the name only right after "Outer::", so it renames the calls
        // ReplaceAll has just qualified.
        if (IsRenamed)
            line = ReplaceOutsideLiterals(line, new Regex(CallPattern(@"(?<=" + Regex.Escape(outerQualifier) + "::)")), FormattedName);
    }

    // a call qualified by another project type or instance; afterDot is the index of the method name
    public bool ConvertQualifiedCall(ref string line, ref int afterDot, string qualifier, bool isStatic, List<string> lines, int lineIndex, ref int position, LineContext context)
    {
        // Properties take part only when declspec properties are off. The name must sit exactly at
        // afterDot, compared ordinally.
        if ((!IsMethod && !(IsProperty && !Options.Current.UseDeclspecProperties)) || afterDot + Name.Length > line.Length || string.CompareOrdinal(line, afterDot, Name, 0, Name.Length) != 0)
            return false;
        int after = afterDot + Name.Length;
        // A longer identifier that starts with Name, such as "SizeX" for "Size", is rejected here.
        if (after < line.Length && (char.IsLetterOrDigit(line[after]) || line[after] == '_'))
            return false;
        if (IsProperty)
            ConvertPropertyAccess(ref line, ref afterDot, after, lines, lineIndex, context);
        else if (IsRenamed)
        {
            line = line.Remove(afterDot, Name.Length).Insert(afterDot, FormattedName);
            afterDot += FormattedName.Length;
        }
        else
        {
            afterDot = after;
        }
        // For a method, afterDot now marks the end of the name (renamed or not), which is the
        // position ConvertResultAccess expects.
        if (IsMethod)
            ConvertResultAccess(ref line, afterDot);
        return true;
    }

    // the property became a getter/setter pair: "x.Size = v;" -> "x.setSize(v);", "x.Size += v;" -> "x.setSize(x.getSize() + v);", other uses "x.getSize()"
    private void ConvertPropertyAccess(ref string line, ref int afterDot, int after, List<string> lines, int lineIndex, LineContext context)
    {
        // "x.Size++;" -> "x.Size = x.Size + 1;" (within an expression the setter call becomes a statement of its own); _g2737 reads the C# form "x.Size"
        string separator = afterDot > 1 && (line.Substring(afterDot - 2, 2) == "->" || line.Substring(afterDot - 2, 2) == "::") ? line.Substring(afterDot - 2, 2) : afterDot > 0 && line[afterDot - 1] == '.' ? "." : "";
        // Example: for "obj->Size" the separator is "->" and for "x.Size" it is "."; "::" is kept
        // the same way. For a bare "Size" it is empty and no instance is looked up. dot is "."
        // whenever a separator exists.
        string instance = separator.Length > 0 ? TypeNames.GetQualifierBefore(line, afterDot - 1, QualifierOptions.None) : "", dot = separator.Length > 0 ? "." : "";
        // The test looks for ++ or -- anywhere on the line.
        if (HasSetter && (line.Contains("++") || line.Contains("--")))
        {
            // shift is the separator's length minus the dot's: 1 for "->" or "::", 0 for ".".
            // Positions move by it before and after _g2727._g2737, so they stay in step with the
            // shortened line.
            int shift = separator.Length - dot.Length, accessStart = afterDot - separator.Length - instance.Length;
            line = line.Remove(afterDot - separator.Length, separator.Length).Insert(afterDot - separator.Length, dot);
            afterDot -= shift;
            after -= shift;
            _g2727._g2737(ref line, Name, ref accessStart, ref afterDot, ref after, instance, lines, ref lineIndex, context._g2679, Modifiers.IsStatic, context);
            // Puts the original separator back in front of the name once _g2727._g2737 has run.
            line = CodeText.ReplaceWord(line, instance + dot + Name, instance + separator + Name, true, true);
            afterDot += shift;
            after += shift;
        }
        string getter = NameConverter.GetterName(Name) + "()";
        // Matches a plain or compound assignment right after the name. (?!=) keeps "==" a
        // comparison, which falls to the getter branch.
        Match assignment = Regex.Match(line.Substring(after), @"^\s*(<<|>>|[-+*/%&|^])?=(?!=)");
        string access;
        if (HasSetter && assignment.Success)
        {
            int valueStart = after + assignment.Length;
            // The value runs to the first ';' found by IndexOfCode, or to the end of the line when
            // there is none.
            int end = CodeText.IndexOfCode(line, ';', valueStart);
            if (end == -1)
                end = line.Length;
            string value = line.Substring(valueStart, end - valueStart).Trim();
            // Example: "x.Size += a + b;" becomes "x.setSize(x.getSize() + (a + b));". A single
            // name or dotted name such as "a" or "p.q" is not wrapped in parentheses.
            if (assignment.Groups[1].Success)
                value = instance + separator + getter + " " + assignment.Groups[1].Value + " " + (Regex.IsMatch(value, @"^[\w\.]+$") ? value : "(" + value + ")");
            access = NameConverter.SetterName(Name) + "(" + value + ")";
            line = line.Substring(0, afterDot) + access + line.Substring(end);
            // The step equals the setter name's length plus one for '(', so afterDot lands on the
            // first character of the value.
            afterDot += access.Length - value.Length - 1; // the value's own property uses are converted next
        }
        else
        {
            // Only the name is replaced; the separator and instance before it stay as written.
            access = getter;
            line = line.Remove(afterDot, Name.Length).Insert(afterDot, access);
            afterDot += access.Length;
        }
    }

    private static string ReplaceOutsideLiterals(string line, Regex pattern, string replacement)
    {
        // Regex.Replace reports match indexes in the original input, so the literal test runs on
        // the unedited line.
        return pattern.Replace(line, match => CodeText.IsInsideLiteral(line, match.Index) ? match.Value : replacement);
    }
}

// The type a parameter or member is declared with; for generic members, where its type parameter sits.
internal sealed class DeclaredType
{
    /// <summary>
    /// This type's position among the declaring type's type parameters, or -1 for none; only _g743
    /// changes it after construction.
    /// </summary>
    private int typeParameterIndex;
    private int methodTypeParameterIndex;
    /// <summary>
    /// The positions _g743 switches to. They are -1 unless passed to the four-argument constructor.
    /// </summary>
    private readonly int nextTypeParameterIndex;
    private readonly int nextMethodTypeParameterIndex;

    public string TypeName { get; } = "";
    public string GenericArguments { get; } = "";
    public bool IsArray { get; }

    /// <summary>
    /// No type parameter at any level, with an empty type name and generic arguments.
    /// </summary>
    public DeclaredType() : this(-1, -1, -1, -1)
    {
    }

    public DeclaredType(int typeParameterIndex, int methodTypeParameterIndex) : this(typeParameterIndex, methodTypeParameterIndex, -1, -1)
    {
    }

    public DeclaredType(int typeParameterIndex, int methodTypeParameterIndex, int nextTypeParameterIndex, int nextMethodTypeParameterIndex)
    {
        this.typeParameterIndex = typeParameterIndex;
        this.methodTypeParameterIndex = methodTypeParameterIndex;
        this.nextTypeParameterIndex = nextTypeParameterIndex;
        this.nextMethodTypeParameterIndex = nextMethodTypeParameterIndex;
    }

    public DeclaredType(string typeName, string genericArguments) : this(-1, -1, -1, -1)
    {
        TypeName = typeName;
        GenericArguments = genericArguments;
        // Example: "int[]" sets IsArray; "List<int>" does not.
        IsArray = typeName.EndsWith(']');
    }

    // the type parameter of the declaring type that the type is, or -1
    public int Copyright_LorriVik_g671 => typeParameterIndex;

    /// <summary>
    /// Both aliases read the type-level position; the method-level one shows only through _g745.
    /// </summary>
    public int Index => typeParameterIndex;
    public int ParameterIndex => typeParameterIndex;

    // an array declared as a List (std::vector) needs System.Collections.Generic imported
    public void SetListUsingStatement() => ImportTracker.AddImport("System.Collections.Generic");

    /// <summary>
    /// A shallow copy, so calling _g743 on the copy leaves this object's positions unchanged.
    /// </summary>
    public DeclaredType _g742 => (DeclaredType)MemberwiseClone();

    // move on to the type parameter one level down (the member's type parameter inside the type's)
    public void _g743()
    {
        // The next values are readonly, so a second call sets the same values again; only one
        // level down can be reached.
        typeParameterIndex = nextTypeParameterIndex;
        methodTypeParameterIndex = nextMethodTypeParameterIndex;
    }

    public bool _g744 => typeParameterIndex > -1;
    public bool _g745 => methodTypeParameterIndex > -1;
}

// A member of a custom assembly's type, as the assembly reader hands it to MemberRegistry.
internal sealed class ParsedMember
{
    /// <summary>
    /// ReturnsValue decides whether FromParsedMethod keeps the return type name or records "void".
    /// </summary>
    internal sealed record MemberSignature(bool ReturnsValue, bool IsAbstract, bool IsVirtual, bool IsOverride);

    public string Name { get; }
    public bool IsPublic { get; }
    public bool IsStatic { get; }
    public bool HasTypeParameters { get; }
    public bool HasParamsArray { get; }
    public int RequiredParameterCount { get; }
    public DeclaredType ReturnType { get; }
    public MemberSignature Signature { get; }
    /// <summary>
    /// May be null; FromParsedMethod then records a parameter count of 0.
    /// </summary>
    public List<ParameterSymbol> Parameters { get; }

    public ParsedMember(string name, bool isPublic, bool isStatic, DeclaredType returnType, MemberSignature signature, List<ParameterSymbol> parameters,
        int requiredParameterCount, bool hasParamsArray, bool hasTypeParameters)
    {
        Name = name;
        IsPublic = isPublic;
        IsStatic = isStatic;
        ReturnType = returnType;
        Signature = signature;
        Parameters = parameters;
        RequiredParameterCount = requiredParameterCount;
        HasParamsArray = hasParamsArray;
        HasTypeParameters = hasTypeParameters;
    }
}

// finds the delegate of a name with the given number of type parameters (-1: any), as its callers pass it
internal static class Overloads
{
    /// <summary>
    /// Returns the first candidate in list order whose count matches. With -1 that is simply the
    /// first candidate, and an empty list gives null. name is not compared.
    /// </summary>
    public static CSharpToCPlusLogic._g2747 FindBestMatch(string name, int typeParameterCount, List<CSharpToCPlusLogic._g2747> candidates)
    {
        foreach (CSharpToCPlusLogic._g2747 candidate in candidates)
        {
            if (candidate._g285 == typeParameterCount || typeParameterCount == -1)
                return candidate;
        }
        return null;
    }

    // a type named at a 'new' is the registered type when its qualification is a suffix of the registered name
    public static bool IsAccessibleFrom(string typeText, string typeName)
    {
        // Example: "Outer::Inner<int>" becomes "Outer.Inner". It matches "App.Outer.Inner" through
        // the ".Outer.Inner" suffix but not "App.XOuter.Inner", because the leading dot is part of
        // the suffix.
        string text = typeText.Replace("::", ".");
        int angle = text.IndexOf('<');
        if (angle > -1)
            text = text.Substring(0, angle);
        return typeName == text || typeName.EndsWith("." + text, StringComparison.Ordinal);
    }
}
