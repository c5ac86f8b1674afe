/*
 * Defines the C# keywords the conversion looks for and a few C++ and Visual Basic words it uses,
 * all as compile-time string constants. The four global aliases let any file in the project reach
 * the same class as Keywords, CSharpKeywords, Strings, OriginalCSharpWords or _g517, so a constant
 * has one source of truth under several names. Two private sets classify a word as a type keyword
 * or a modifier keyword through exact, case-sensitive lookups. Many constants are aliases of
 * others, so changing a base string changes every alias with it. The Keyword class repeats some of
 * these values under underscore-suffixed names and adds one C++ expression.
 */
global using _g517 = Keywords;
global using CSharpKeywords = Keywords;
global using Strings = Keywords;
global using OriginalCSharpWords = Keywords;

using System.Collections.Generic;

// The C# keywords that the conversion looks for, and the C++ words that it writes.
internal static class Keywords
{
    internal const string Abstract = "abstract";
    internal const string Base = "base";
    internal const string Break = "break";
    internal const string Case = "case";
    internal const string Catch = "catch";
    internal const string Class = "class";
    internal const string Const = "const";
    internal const string Continue = "continue";
    internal const string Default = "default";
    internal const string Do = "do";
    internal const string Else = "else";
    /// <summary>
    /// Holds two words and a space, so it is a phrase, not a single token that an identifier scan
    /// could return.
    /// </summary>
    internal const string ElseIf = "else if";
    internal const string Enum = "enum";
    internal const string Event = "event";
    internal const string Extern = "extern";
    internal const string False = "false";
    /// <summary>
    /// "final" is a C++ word, not a C# keyword; KeywordConverter treats it as contextual and leaves
    /// it unescaped.
    /// </summary>
    internal const string Final = "final";
    internal const string Finally = "finally";
    internal const string For = "for";
    internal const string Foreach = "foreach";
    /// <summary>
    /// Same string as Foreach, so code that compares against either name matches the same text.
    /// </summary>
    internal const string ForEach = Foreach;
    internal const string Get = "get";
    internal const string Goto = "goto";
    internal const string If = "if";
    internal const string Interface = "interface";
    internal const string Internal = "internal";
    internal const string Namespace = "namespace";
    internal const string New = "new";
    internal const string NewOperator = New;
    internal const string Null = "null";
    /// <summary>
    /// The C++ null pointer literal, kept next to the C# "null" above.
    /// </summary>
    internal const string Nullptr = "nullptr";
    internal const string Operator = "operator";
    internal const string Out = "out";
    internal const string Override = "override";
    internal const string Partial = "partial";
    internal const string Private = "private";
    internal const string Protected = "protected";
    internal const string Public = "public";
    internal const string Readonly = "readonly";
    internal const string ReadOnly = Readonly;
    internal const string Ref = "ref";
    internal const string Return = "return";
    internal const string Sealed = "sealed";
    internal const string Set = "set";
    internal const string Static = "static";
    internal const string Struct = "struct";
    internal const string Switch = "switch";
    internal const string This = "this";
    internal const string Throw = "throw";
    internal const string True = "true";
    internal const string Try = "try";
    internal const string Using = "using";
    /// <summary>
    /// "value" is the implicit parameter of a C# set accessor, so it is a contextual word rather
    /// than a reserved one.
    /// </summary>
    internal const string Value = "value";
    internal const string Virtual = "virtual";
    internal const string Void = "void";
    internal const string While = "while";

    // words of declarations that other passes look for
    internal const string Declaration = Event;
    /// <summary>
    /// Declare and Declaration are aliases: a search for Declare finds "extern", and a search for
    /// Declaration finds "event".
    /// </summary>
    internal const string Declare = Extern;
    internal const string EventHandler = "EventHandler";
    /// <summary>
    /// Inherits and Implements are capitalized Visual Basic words, and an ordinal comparison
    /// matches only that exact spelling.
    /// </summary>
    internal const string Inherits = "Inherits";
    internal const string Implements = "Implements";

    /// <summary>
    /// The default HashSet comparer is case-sensitive, so IsTypeKeyword("int") is true while
    /// "Int32" and "Int" are false; "var" and "dynamic" count as type keywords here.
    /// </summary>
    private static readonly HashSet<string> _TypeKeywords = ["bool", "byte", "sbyte", "char", "decimal", "double", "float", "int", "uint", "nint", "nuint", "long", "ulong", "short", "ushort", "object", "string", "void", "dynamic", "var"];
    /// <summary>
    /// Membership depends only on the word, so IsModifierKeyword("new") is true whether the text is
    /// the member modifier or the object-creation operator.
    /// </summary>
    private static readonly HashSet<string> _ModifierKeywords = [Abstract, "async", Const, Extern, Internal, New, Override, Partial, Private, Protected, Public, Readonly, Ref, Sealed, Static, "unsafe", Virtual, "volatile", "required", "file"];

    internal static bool IsTypeKeyword(string word) => _TypeKeywords.Contains(word);
    internal static bool IsModifierKeyword(string word) => _ModifierKeywords.Contains(word);

    // the numbered names of the same words
    internal const string _g265 = Protected;
    /// <summary>
    /// Each of these is bound to a base constant at compile time, so it always equals that
    /// keyword's string.
    /// </summary>
    internal const string _g364 = Static;
    internal const string _g405 = Set;
    internal const string _g520 = Base;
    internal const string Copyright_LorriVik_g521 = Break;
    internal const string _g522 = Case;
    internal const string _g523 = Catch;
    internal const string _g525 = Const;
    internal const string Copyright_LorriVik_g526 = Continue;
    internal const string _g527 = Default;
    internal const string _g533 = Extern;
    internal const string _g535 = Final;
    internal const string _g537 = For;
    internal const string _g538 = Foreach;
    internal const string _g539 = Get;
    internal const string _g540 = Goto;
    internal const string Copyright_LorriVik_g541 = If;
    internal const string _g544 = Internal;
    internal const string _g545 = Namespace;
    internal const string Copyright_LorriVik_g546 = New;
    internal const string _g547 = Null;
    internal const string _g548 = Nullptr;
    internal const string _g549 = Operator;
    internal const string _g550 = Out;
    internal const string Copyright_LorriVik_g551 = Override;
    internal const string _g553 = Private;
    internal const string _g554 = Public;
    internal const string _g555 = Readonly;
    internal const string Copyright_LorriVik_g556 = Ref;
    internal const string _g557 = Return;
    internal const string Copyright_LorriVik_g561 = Switch;
    internal const string _g562 = This;
    internal const string _g563 = Throw;
    internal const string _g567 = Using;
    internal const string _g568 = Value;
    internal const string _g570 = Virtual;
    internal const string Copyright_LorriVik_g571 = Void;
    internal const string _g572 = While;
}

// the keywords as ProjectVariableOrFieldDeclarationConverter names them
internal static class Keyword
{
    /// <summary>
    /// Each value is the Keywords constant of the same name, so the two classes cannot drift apart.
    /// </summary>
    internal const string const_ = Keywords.Const;
    internal const string internal_ = Keywords.Internal;
    internal const string new_ = Keywords.New;
    internal const string private_ = Keywords.Private;
    internal const string protected_ = Keywords.Protected;
    internal const string public_ = Keywords.Public;
    internal const string readonly_ = Keywords.Readonly;
    internal const string static_ = Keywords.Static;
    /// <summary>
    /// Unlike the others, this is a C++ expression that constructs an empty std::any, not a
    /// keyword.
    /// </summary>
    internal const string emptyObject_ = "std::any()";
}
