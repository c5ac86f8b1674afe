/*
 * Records library members (methods, constructors, properties and fields) and supplies the helpers
 * that find and rewrite their uses in a line of C#. SourceFileBase keeps a member's facts and
 * builds a _g360 signature from them. Matches filters a candidate by category, generic arity and
 * overloads that differ in return type. DeclarationFinder then searches a line for the member name
 * and accepts a hit only when its Class or Namespace.Class qualifier and its argument count fit.
 * The static helpers work on the span it reports or on its arguments: C++ names for operators and
 * finalizers, 'delete' for Finalize calls, dropped trailing 'default' arguments, nullptr and wide
 * literals, std::optional for nullables. Utilities counts conversions for the summary.
 */
global using CatalogMember = CSharpToCPlusLogic.SourceFile;
global using PreprocessorDefine = CSharpToCPlusPlus.ConvertedParameter;
global using ProcessedNodes = CSharpToCPlusLogic.Handlers.Symbols.DeclaredType;
global using StringHelperMethods = CSharpToCPlusLogic._g2357;

using System;
using System.Collections.Generic;
using System.Text;

namespace CSharpToCPlusLogic;

internal enum BraceState
{
    HeaderState,
    /// <summary>
    /// This has the same value as HeaderState, so the two names compare equal.
    /// </summary>
    WaitingForOpeningBrace = HeaderState,
    WaitingForClosingBrace
}

internal enum Scope
{
    Global,
    Local
}

internal enum MemberKind
{
    Normal,
    Extension
}

// A member of a library type (method, constructor, property or field), as a catalogue records it.
internal abstract class SourceFileBase
{
    /// <summary>
    /// This stays null until _g275 stores a list. The reference itself is kept, so overloads added
    /// to that list later are seen by Matches.
    /// </summary>
    private List<SourceFile> overloads;

    public MemberCategory Category { get; }
    public string MemberName { get; }
    public bool IsProtected { get; }
    public bool IsStatic { get; }
    public string ClassName { get; }
    public string OwnerName { get; }
    public string NamespaceName { get; }
    public int GenericCount { get; }
    public bool CanRead { get; }
    public bool CanWrite { get; }
    public IReadOnlyList<PreprocessorDefine> Parameters { get; }
    public ProcessedNodes ProcessedNodes { get; }
    public bool HasReturnValue { get; }
    public bool IsAbstract { get; }
    public bool IsGeneric { get; }
    public _g360 Signature { get; }

    protected SourceFileBase(ConversionGlobals category, string name, bool isProtected, bool isStatic, string ownerName, string ownerFullName,
        int genericCount, bool canRead, bool canWrite, IReadOnlyList<PreprocessorDefine> parameters, int requiredCount, ProcessedNodes typeParameters,
        bool hasReturnValue, bool isAbstract, bool isGeneric)
    {
        Category = category;
        MemberName = name;
        IsProtected = isProtected;
        IsStatic = isStatic;
        ClassName = ownerName;
        OwnerName = ownerFullName;
        // The namespace is the full owner name minus ".Class". With owner "File" and full name
        // "System.IO.File" (14 characters), it is Substring(0, 14 - 4 - 1) = "System.IO". A full
        // name without that tail, such as plain "File", gives "".
        NamespaceName = ownerFullName.Length > ownerName.Length + 1 && ownerFullName.EndsWith("." + ownerName, StringComparison.Ordinal)
            ? ownerFullName.Substring(0, ownerFullName.Length - ownerName.Length - 1) : "";
        GenericCount = genericCount;
        CanRead = canRead;
        CanWrite = canWrite;
        Parameters = parameters;
        ProcessedNodes = typeParameters;
        HasReturnValue = hasReturnValue;
        IsAbstract = isAbstract;
        IsGeneric = isGeneric;
        // A null parameter list counts as zero parameters. The required count is clamped to the
        // parameter count, so requiredCount 5 with 3 parameters gives 3. The params flag comes
        // from the last parameter only.
        int parameterCount = parameters?.Count ?? 0;
        Signature = new _g360(name, hasReturnValue, isAbstract, isStatic, parameterCount, Math.Min(requiredCount, parameterCount),
            parameterCount > 0 && parameters[parameterCount - 1].IsParams, isGeneric, isProtected);
    }

    // The type of the member's value (a method's return type), or null.
    public abstract NodeInfo CurrentNodeInfo { get; }

    public string Name => MemberName;
    public string MemberText => MemberName;
    public string DelegateName => MemberName;
    /// <summary>
    /// A method counts as a constructor when its name equals its class's short name.
    /// </summary>
    public bool IsConstructor => Category == MemberCategory.Methods && MemberName == ClassName;
    public bool IsFinalizer => MemberName == "Finalize";
    public bool IsOperator => MemberName.StartsWith("op_", StringComparison.Ordinal);
    // A delegate type's constructor takes the target object and the method pointer.
    public bool IsDelegate => IsConstructor && Parameters != null && Parameters.Count == 2 && Parameters[1].RawTypeName.EndsWith("IntPtr", StringComparison.Ordinal);
    // The member gives a value: a property, a field, or a method with a return value.
    public bool IsGlobalFile => Category != MemberCategory.Methods || HasReturnValue;
    public bool IsValueMember => Category == MemberCategory.Fields || Category == MemberCategory.Properties;
    /// <summary>
    /// Only a property with a getter and no setter counts as read-only; fields never do.
    /// </summary>
    public bool IsReadOnly => Category == MemberCategory.Properties && CanRead && !CanWrite;
    // FindMember's flag (from _g1645: the qualifier is a type name) asks for the static members, as _g2583's requireFlag does.
    public bool IsCamelCase => IsStatic;
    public NodeInfo MemberType => CurrentNodeInfo;

    public _g360 _g268 => Signature;
    public IReadOnlyList<PreprocessorDefine> _g269 => Parameters;

    // Joins the member to the earlier overloads of the same name.
    public void _g275(List<SourceFile> overloadList) => overloads = overloadList;

    // Is this member the one named in the expression on the owner?
    public bool Matches(string expression, string candidateName, string context, MemberCategory category, bool staticOnly, NodeInfo owner, out bool isAmbiguous)
    {
        isAmbiguous = false;
        // MemberCategory.None accepts a member of any category.
        if (category != MemberCategory.None && category != Category)
            return false;
        // Assumes the generic part keeps its angle brackets: "<int,string>" is cut to
        // "int,string", split at commas by _g1963._g1999, and its count must equal GenericCount.
        if (owner.GenericPart.Length > 0 && GenericCount != _g1963._g1999(owner.GenericPart.Substring(1, owner.GenericPart.Length - 2), ',', false).Count)
            return false;
        // Overloads with the same name and the same return type name are not ambiguous. One whose
        // return type name differs (null counts as a name of its own) makes the name ambiguous.
        if (overloads != null)
        {
            foreach (SourceFile overload in overloads)
            {
                if (overload != this && overload.MemberName == MemberName && overload.CurrentNodeInfo?.Name != CurrentNodeInfo?.Name)
                    isAmbiguous = true;
            }
        }
        // An ambiguous name is rejected, and isAmbiguous tells the caller why.
        return !isAmbiguous;
    }
}

// Finds a library member written in a line as Class.Member or Namespace.Class.Member.
internal static class DeclarationFinder
{
    /// <summary>
    /// Tries each hit of memberName from startIndex onward (through _g1963._g2005). On success,
    /// startIdx is where the qualifier begins and endIdx is just past the member name.
    /// </summary>
    public static bool TryFindMember(string line, string memberName, int startIndex, Scope scope, string className, string namespaceName, string qualifier,
        out string foundName, out int endIdx, out int startIdx, out string fullName, bool requireClass, string classDirective, _g360 signature,
        bool isGlobalFunction, MemberKind kind, IReadOnlyList<PreprocessorDefine> parameters, bool isDelegate, bool isDeclaration, bool isOverride, bool isNested)
    {
        foundName = "";
        fullName = "";
        endIdx = -1;
        startIdx = -1;
        // A negative start is clamped to 0.
        int index = Math.Max(0, startIndex);
        while ((index = _g1963._g2005(line, memberName, index, true)) > -1)
        {
            int memberEnd = index + memberName.Length;
            if (FindQualifier(line, index, className, namespaceName, requireClass, out startIdx, out foundName, out fullName)
                && ArgumentsFit(line, memberEnd, signature))
            {
                endIdx = memberEnd;
                return true;
            }
            // After a rejected hit, the search resumes just past it, so the same text is not tried
            // twice.
            index = memberEnd;
        }
        return false;
    }

    /// <summary>
    /// Searches for memberText instead of the member name and passes no signature, so the argument
    /// count never rules out a hit.
    /// </summary>
    public static bool TryFindSpecialMember(string line, string memberName, int startIndex, Scope scope, string memberText, string className, string namespaceName,
        string qualifier, out string foundName, out int endIdx, out int startIdx, bool requireClass, string classDirective, bool isGlobalFunction, MemberKind kind, bool isDeclaration) =>
        TryFindMember(line, memberText, startIndex, scope, className, namespaceName, qualifier, out foundName, out endIdx, out startIdx, out _, requireClass,
            classDirective, null, isGlobalFunction, kind, null, false, isDeclaration, false, false);

    private static bool FindQualifier(string line, int memberIndex, string className, string namespaceName, bool requireClass,
        out int startIdx, out string foundName, out string fullName)
    {
        startIdx = memberIndex;
        foundName = "";
        fullName = "";
        int dot = memberIndex - 1;
        // No dot before the member, or a dot at index 0, means no qualifier; such a use is
        // accepted only when requireClass is false.
        if (dot < 1 || line[dot] != '.')
            return !requireClass;
        // The class name must end right at the dot and must not be the tail of a longer
        // identifier: in "MyFile.Exists", class "File" is rejected because 'y' comes before it.
        int classStart = dot - className.Length;
        if (classStart < 0 || string.CompareOrdinal(line, classStart, className, 0, className.Length) != 0
            || (classStart > 0 && (char.IsLetterOrDigit(line[classStart - 1]) || line[classStart - 1] == '_')))
            return false;
        startIdx = classStart;
        foundName = className;
        // the namespace as written, or its end: a nested type's outer type ('Environment.SpecialFolder.Desktop')
        int qualifierStart = classStart - 1;
        // Walks back over identifier characters and dots from the class name.
        while (qualifierStart > 0 && (Identifiers.IsIdentifierChar(line[qualifierStart - 1]) || line[qualifierStart - 1] == '.'))
            qualifierStart--;
        // written is the text before the dot that precedes the class, for example "System.IO" in
        // "System.IO.File.Exists".
        string written = classStart > 1 && line[classStart - 1] == '.' ? line.Substring(qualifierStart, classStart - 1 - qualifierStart) : "";
        // A written namespace counts when it is the whole namespace or a dotted tail of it: "IO"
        // matches "System.IO". Only then does the found span widen to take it in. Otherwise the
        // hit still counts, from the class name on.
        if (namespaceName.Length > 0 && written.Length > 0 && (written == namespaceName || namespaceName.EndsWith("." + written, StringComparison.Ordinal)))
        {
            startIdx = qualifierStart;
            fullName = written + "." + className;
        }
        return true;
    }

    // A call's argument count must fit the signature; without a signature any use fits.
    private static bool ArgumentsFit(string line, int memberEnd, _g360 signature)
    {
        if (signature == null)
            return true;
        // Spaces between the name and '(' are allowed.
        int paren = memberEnd;
        while (paren < line.Length && line[paren] == ' ')
            paren++;
        // A use without parentheses fits only a signature that takes no arguments.
        if (paren >= line.Length || line[paren] != '(')
            return signature.MaxArguments == 0;
        string arguments = _g304.Copyright_LorriVik_g306(line, paren);
        // Empty or blank parentheses count as zero arguments. Otherwise the text is split at
        // commas by _g1963._g1999.
        int count = arguments.Trim().Length == 0 ? 0 : _g1963._g1999(arguments, ',', false).Count;
        // With MinArguments 1 and MaxArguments 2, three arguments fit only when the signature ends
        // in a params array.
        return count >= signature.MinArguments && (signature.HasParamsArray || count <= signature.MaxArguments);
    }
}

internal static class TypeNameResolver
{
    // Where the class was found under another (qualified) name, the type texts name it so.
    public static bool TryResolveClassName(string newClassName, string originalName, string originalClassName, ref string typeName, ref string genericPart,
        ref string arraySuffix, bool force)
    {
        // There is nothing to rename when the new name is missing, the same as the old one, or the
        // old class name is empty.
        if (string.IsNullOrEmpty(newClassName) || newClassName == originalClassName || string.IsNullOrEmpty(originalClassName))
            return false;
        string before = typeName + genericPart + arraySuffix;
        typeName = _g1963._g1998(typeName, originalClassName, newClassName, true, true);
        genericPart = _g1963._g1998(genericPart, originalClassName, newClassName, true, true);
        arraySuffix = _g1963._g1998(arraySuffix, originalClassName, newClassName, true, true);
        // The result is true when forced, when any of the three texts changed, or when the
        // original name is the class name itself, even if no text changed.
        return force || before != typeName + genericPart + arraySuffix || originalName == originalClassName;
    }

    // The qualifier written before the member (from startIdx up to the member at memberIdx).
    public static string GetQualifiedName(string line, int memberIdx, int startIdx, IReadOnlyList<PreprocessorDefine> parameters) =>
        memberIdx > startIdx && startIdx > -1 ? line.Substring(startIdx, memberIdx - startIdx).TrimEnd('.', ' ') : "";
}

internal static class NameFormatter
{
    /// <summary>
    /// Unary and binary forms share one symbol, so op_Subtraction and op_UnaryNegation both map to
    /// "-". GetTypeName turns op_Addition into "operator+" and returns any name not in the table,
    /// including other op_ names, unchanged.
    /// </summary>
    private static readonly Dictionary<string, string> operatorNames = new Dictionary<string, string>
    {
        {"op_Addition", "+"}, {"op_Subtraction", "-"}, {"op_Multiply", "*"}, {"op_Division", "/"}, {"op_Modulus", "%"},
        {"op_Equality", "=="}, {"op_Inequality", "!="}, {"op_LessThan", "<"}, {"op_GreaterThan", ">"}, {"op_LessThanOrEqual", "<="},
        {"op_GreaterThanOrEqual", ">="}, {"op_UnaryNegation", "-"}, {"op_UnaryPlus", "+"}, {"op_Increment", "++"}, {"op_Decrement", "--"},
        {"op_LogicalNot", "!"}, {"op_BitwiseAnd", "&"}, {"op_BitwiseOr", "|"}, {"op_ExclusiveOr", "^"}, {"op_LeftShift", "<<"}, {"op_RightShift", ">>"}
    };

    // The C++ operator for a .NET operator method name.
    public static string GetTypeName(string memberName) => operatorNames.TryGetValue(memberName, out string op) ? "operator" + op : memberName;

    // The name a finalizer is declared under in C++: the destructor.
    public static string GetDeclarationName(string memberName) => memberName == "Finalize" ? "~" : memberName;
}

internal static class DeclarationChecker
{
    // Is the member at index declared here ('Type Member') rather than used?
    public static bool HasDeclaration(string line, string memberName, int index)
    {
        // An index past the end of the line is clamped, so the whole line counts as the text
        // before the member.
        string before = line.Substring(0, Math.Min(index, line.Length)).TrimEnd();
        // A declaration is recognised by what ends the text before the member: a letter or digit
        // ("int Count"), '>' ("List<int> Items") or ']' ("int[] Values"). "x = Count" ends in '='
        // and counts as a use.
        return before.Length > 0 && (char.IsLetterOrDigit(before[before.Length - 1]) || before.EndsWith('>') || before.EndsWith(']'));
    }
}

internal static class MultiNodeReporter
{
    // Notes on the line that the member conversion was made on a library member.
    public static void Report(ref string line, string memberName, string nodeName, string nodeType, int index)
    {
        // The note names the node type if there is one, else the node name, else the member name.
        string note = nodeType.Length > 0 ? nodeType : nodeName.Length > 0 ? nodeName : memberName;
        // _g330._g332 is the same marker CommentHelper exposes as LineCommentStart, so the note
        // sits in a trailing line comment.
        line += " " + _g330._g332 + "converted: " + note;
    }
}

internal static class FinalizerHelper
{
    // 'x.Finalize()' has no C++ counterpart to call: the object's destructor runs on delete.
    public static void ConvertFinalizer(ref string line, string memberName, ref int endIdx, ref int flIdx, ref int startIdx, string foundName,
        List<string> remainingLines, ref int i, StringBuilder convertedCode, string memberText, AnalysisData analysis)
    {
        // The '(' is searched for only after the member name, and its closing ')' comes from
        // _g304._g309.
        int paren = line.IndexOf('(', endIdx);
        int close = paren > -1 ? _g304._g309(line, paren) : -1;
        // Without a closing parenthesis the line is left as it was.
        if (close == -1)
            return;
        string replacement = "delete " + foundName;
        // Everything from the start of the qualifier through ')' is replaced. With startIdx at "x"
        // and foundName "x", "x.Finalize();" becomes "delete x;".
        line = line.Substring(0, startIdx) + replacement + line.Substring(close + 1);
        // Both indexes are moved past the replacement, so scanning resumes after it.
        endIdx = startIdx + replacement.Length;
        flIdx = endIdx;
    }
}

internal static class ArgumentHelper
{
    // Named arguments cannot be passed to C++: a call that uses them is left unconverted.
    public static void RemoveDefaultValues(ref string argumentText, int maxArguments, IReadOnlyList<PreprocessorDefine> parameters, out int removedCount, out bool cannotConvert)
    {
        removedCount = 0;
        cannotConvert = false;
        // Arguments are split at commas by _g1963._g1999, and the spacing of each piece is kept
        // for the rejoin.
        List<string> arguments = _g1963._g1999(argumentText, ',', false);
        List<string> kept = new List<string>();
        foreach (string argument in arguments)
        {
            string trimmed = argument.Trim();
            int colon = trimmed.IndexOf(':');
            // A text before ':' that _g1530._g1535 accepts marks a named argument. "global::X"
            // also has a colon after an identifier, so it is excluded explicitly. On a named
            // argument the method stops at once and argumentText keeps its original text.
            if (colon > 0 && _g1530._g1535(trimmed.Substring(0, colon).Trim()) && !trimmed.StartsWith("global::", StringComparison.Ordinal))
            {
                cannotConvert = true;
                return;
            }
            // Only a 'default' that would sit at or beyond maxArguments among the kept arguments
            // is dropped. With maxArguments 2, "a, b, default" keeps "a" and " b" and drops the
            // third.
            if (trimmed == "default" && kept.Count >= maxArguments)
            {
                removedCount++;
                continue;
            }
            kept.Add(argument);
        }
        // The text is rebuilt only when something was dropped, so otherwise it keeps its exact
        // original form.
        if (removedCount > 0)
            argumentText = string.Join(",", kept);
    }

    // Takes the attribute sections ('[...]') off the start of the text.
    public static void ExtractAttributes(ref string text, out List<string> attributes)
    {
        attributes = new List<string>();
        string rest = text.TrimStart();
        // Repeats while the text starts with '[', so several sections in a row are each taken off:
        // "[Obsolete] [Test] void F()" gives two attributes and "void F()".
        while (rest.StartsWith('['))
        {
            int close = _g304._g309(rest, 0);
            // An unclosed section stops the loop, and it stays in the remaining text.
            if (close == -1)
                break;
            attributes.Add(rest.Substring(0, close + 1));
            rest = rest.Substring(close + 1).TrimStart();
        }
        // The text comes back with its leading whitespace trimmed, even when there were no
        // attributes.
        text = rest;
    }
}

// The parameter type an argument is passed to.
internal sealed class ArgumentData
{
    public string TypeName { get; }
    public string TypeQualifier { get; }
    public string TypeSuffix { get; }

    public ArgumentData(string typeName, string typeQualifier, string typeSuffix)
    {
        TypeName = typeName;
        TypeQualifier = typeQualifier;
        TypeSuffix = typeSuffix;
    }

    // Converts an argument to what the C++ parameter takes: nullptr for null, wide literals for strings and chars.
    public bool TryConvert(ref string argument, bool force)
    {
        string trimmed = argument.Trim();
        // null becomes nullptr for any parameter type, before the type is looked at.
        if (trimmed == "null")
        {
            argument = "nullptr";
            return true;
        }
        PrimitiveKind kind = _g2357._g2420(TypeName);
        // Only a literal that begins with a quote is prefixed, so "\"hi\"" becomes L"hi". A
        // verbatim @"..." or interpolated $"..." string starts with another character and is left
        // unchanged.
        if ((kind == PrimitiveKind.String && trimmed.StartsWith('"')) || (kind == PrimitiveKind.Char && trimmed.StartsWith('\'')))
        {
            argument = "L" + trimmed;
            return true;
        }
        return false;
    }
}

internal static class NullableHelper
{
    // 'int?' is passed as std::optional<int>.
    public static void Adjust(ref string nullableSuffix, ref string typeName, ref string typeQualifier)
    {
        // Any qualifier goes inside the template ("int" gives "std::optional<int>"). Both the
        // qualifier and the nullable suffix are cleared, so the suffix is not written again after
        // the optional.
        typeName = "std::optional<" + typeName + typeQualifier + ">";
        typeQualifier = "";
        nullableSuffix = "";
    }
}

internal static class StatementConverter
{
    public static string ConvertStatement(string statement, bool resetState, ConverterData instanceData, bool convertInPlace) =>
        MainPass.ConvertFragment(statement, resetState, instanceData, convertInPlace);
}

internal static class StatementExtractor
{
    public static string GetArgumentText(string line, int openIndex) => _g304.Copyright_LorriVik_g306(line, openIndex);
    public static string GetArgumentText(string line, int openIndex, int closeIndex) => _g304.Copyright_LorriVik_g306(line, openIndex, closeIndex);
    public static string GetParenthesizedText(string line, int openIndex) => _g304.Copyright_LorriVik_g306(line, openIndex);
    public static int FindClosingParen(string text, int openIndex) => _g304._g309(text, openIndex);
    public static int FindClosingAngle(string text, int openIndex) => _g304._g327(text, openIndex);
}

internal static class CommentHelper
{
    public const string LineCommentStart = _g330._g332;
    public static string CommentOut(string text) => _g330.Copyright_LorriVik_g341(text);
    public static void StripTrailingComment(ref string text, out string comment) => _g330._g339(ref text, out comment);
}

internal sealed class ConverterSettings
{
    public static ConverterSettings Instance { get; } = new ConverterSettings();

    /// <summary>
    /// This is read from Options.Output on every access, not stored.
    /// </summary>
    public bool KeepAttributes => Options.Output.KeepAttributes;
}

internal enum UsageType
{
    SwitchOnString
}

// Counts of the conversions made, for the conversion summary.
internal static class Utilities
{
    /// <summary>
    /// These counters are static and are only ever raised here, so they add up over every
    /// conversion in the process.
    /// </summary>
    public static Dictionary<UsageType, int> Usages { get; } = new Dictionary<UsageType, int>();
    public static int CaseConversions { get; private set; }

    /// <summary>
    /// The first use of a kind records 1, and each later use adds 1.
    /// </summary>
    public static void RecordUsage(UsageType usage) => Usages[usage] = Usages.TryGetValue(usage, out int count) ? count + 1 : 1;

    public static void RecordCaseConversion() => CaseConversions++;
}
