/*
 * Exposes the shared text helpers CodeText, Enclosures and Identifiers under other class and
 * method names, most of them one-line forwards that add no logic. Enclosers maps bracket-matching
 * calls, Identifier maps word and name scans, and TextSupport maps literal-aware searching,
 * splitting and literal tests. StringSupport adds its own logic to split generic names and to find
 * the name before a position, optionally skipping a trailing generic or bracket group. It also
 * forwards line-level lookups to the block and statement helpers.
 */
using System;
using System.Collections.Generic;

namespace ICSharpCode.CodeConverter.Util.Completion
{
    // the text helpers (CodeText, Enclosures, Identifiers) under the names StatementSupport uses
    internal static class TextSupport
    {
        public static bool StartsWithAt(string text, int index, string value, bool ignoreWhitespaceChars, bool charComparisonIsCaseSensitive) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars, charComparisonIsCaseSensitive);
        public static bool StartsWithAt(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.StartsWithAt(text, index, value, ignoreWhitespaceChars);
        public static bool EndsWithAt(string text, int index, char value, bool ignoreWhitespaceChars) => CodeText.EndsWithAt(text, index, value, ignoreWhitespaceChars);
        /// <summary>
        /// Despite its name, this is CodeText's literal-aware whole-word search.
        /// </summary>
        public static int FirstIndexOfBeforeStringOrCharLiteral(string text, string word, int startIndex, bool caseSensitive) => CodeText.IndexOfWord(text, word, startIndex, caseSensitive);
        public static int IndexOfOutsideLiterals(string text, string value, int startIndex, bool caseSensitive) => CodeText.IndexOfCode(text, value, startIndex, caseSensitive);
        public static int IndexOfOutsideLiterals(string text, char value, int startIndex) => CodeText.IndexOfCode(text, value, startIndex);
        public static bool ContainsOutsideLiterals(string text, string value) => CodeText.IndexOfCode(text, value, 0, true) > -1;
        public static string ReplaceOutsideLiterals(string text, string oldText, string newText, bool replaceAll, bool caseSensitive) => CodeText.ReplaceText(text, oldText, newText, replaceAll, caseSensitive);
        public static List<string> SplitString(string text, char separator, bool trimParts) => CodeText.SplitTopLevel(text, separator, trimParts);
        /// <summary>
        /// Blank and whitespace-only parts are not counted, so "a,,b" with ',' gives 2.
        /// </summary>
        public static int CountParts(string text, char separator) => CodeText.SplitTopLevel(text, separator).FindAll(part => part.Trim().Length > 0).Count;
        public static string GetIndentation(string line) => CodeText.GetLeadingWhitespace(line);
        public static char NextNonSpaceChar(string text, int index) => CodeText.NextChar(text, index);
        public static char PreviousNonSpaceChar(string text, int index) => CodeText.PreviousChar(text, index);
        public static bool IsStringLiteral(string text) => CodeText.IsStringLiteral(text);
        public static bool IsCharLiteral(string text) => CodeText.IsCharLiteral(text);
        public static bool IsNumericLiteral(string text) => CodeText.IsNumericLiteral(text);
    }

    internal static class Enclosers
    {
        public static int MatchingCloser(string text, int openIndex) => Enclosures.GetClosingIndex(text, openIndex);
        public static int MatchingOpener(string text, int closeIndex) => Enclosures.GetOpeningIndex(text, closeIndex);
        public static int MatchingCloseAngle(string text, int openIndex) => Enclosures.GetClosingAngleIndex(text, openIndex);
        public static int MatchingCloseBracket(string text, int openIndex) => Enclosures.GetClosingSquareIndex(text, openIndex);
        public static int MatchingOpenBracket(string text, int closeIndex) => Enclosures.GetOpeningSquareIndex(text, closeIndex);
        public static string InnerText(string text, int openIndex) => Enclosures.GetInnerContent(text, openIndex);
        public static string InnerText(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContent(text, openIndex, closeIndex);
        public static string InnerTextRaw(string text, int openIndex, int closeIndex) => Enclosures.GetInnerContentRaw(text, openIndex, closeIndex);
        /// <summary>
        /// The cast goes through int, so EncloserKind and EnclosureKind must keep the same numeric
        /// values in the same order; a member added to only one enum would map to the wrong kind.
        /// </summary>
        public static bool IsEnclosed(string text, int index, EncloserKind kind) => Enclosures.IsEnclosed(text, index, (EnclosureKind)(int)kind);
        public static int NestingDepth(string text, int index) => Enclosures.GetNestingLevel(text, index);
    }

    internal static class Identifier
    {
        public static bool IsIdentifier(string text) => Identifiers.IsIdentifier(text);
        public static bool IsIdentifierChar(char c) => Identifiers.IsIdentifierChar(c);
        public static string WordBefore(string text, int index) => Identifiers.GetPreviousWord(text, index);
        public static string QualifiedWordBefore(string text, int index) => Identifiers.GetPrecedingName(text, index);
        public static string WordAfter(string text, int index) => Identifiers.GetNextWord(text, index);
        public static string NameAfter(string text, int index) => Identifiers.GetNextName(text, index);
    }

    internal static class StringSupport
    {
        public static string WithoutNamespace(string name) => Identifiers.GetShortName(name);

        // "Base<T>" -> "Base" and "<T>"
        public static void SplitGenericName(string typeName, out string name, out string generics)
        {
            // The first '<' outside literals splits the name: "Dictionary<K, List<V>>" gives
            // "Dictionary" and "<K, List<V>>"; with no '<', generics is "".
            int angleIndex = CodeText.IndexOfCode(typeName, '<', 0);
            name = angleIndex == -1 ? typeName.Trim() : typeName.Substring(0, angleIndex).Trim();
            generics = angleIndex == -1 ? "" : typeName.Substring(angleIndex).Trim();
        }

        // the (qualified) name that ends before index (-1: at the end), after a trailing generic or bracket group when asked to skip it
        public static string NameBeforeGivenIndex(string text, int index, SkipMethod skip)
        {
            // A negative index starts at the last character; otherwise the character at index is
            // excluded and the scan begins just before it.
            int endIndex = index < 0 ? text.Length - 1 : index - 1;
            while (endIndex >= 0 && char.IsWhiteSpace(text[endIndex]))
                endIndex--;
            if (endIndex >= 0 && ((skip == SkipMethod.Generics && text[endIndex] == '>') || (skip == SkipMethod.Brackets && (text[endIndex] == ')' || text[endIndex] == ']'))))
                endIndex = Enclosures.GetOpeningIndex(text, endIndex) - 1;
            return endIndex < 0 ? "" : Identifiers.GetPrecedingName(text, endIndex);
        }

        public static string NameEquivalentBeforeGivenIndex(string text, int index, SkipMethod skip) => NameBeforeGivenIndex(text, index, skip);
        public static int NextCodeLine(List<string> lines, int startIndex, bool skipComments) => Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, startIndex, skipComments);
        /// <summary>
        /// The search starts on the line after index; -1 means no "{" line was found.
        /// </summary>
        public static int OpeningBraceLine(List<string> lines, int index) => BlockFinder.FindNextLine(lines, "{", index + 1, false, true, out int braceLine) ? braceLine : -1;
        /// <summary>
        /// True only when GetLineType classifies the statement as a field declaration; hasTupleType
        /// is whatever that call reports.
        /// </summary>
        public static bool DeclarationPatternParts(string statement, out bool hasTupleType) => StatementSupport.GetLineType(statement, false, "", false, out hasTupleType) == LineType.FieldDeclaration;
    }
}
