using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole.Tests
{
    public class CleanupTests
    {
        // stage 1 as the snippet conversion calls it: the per-conversion state is reset, then Cleaner.Clean
        private static string[] Clean(string code, out int codeLineCount)
        {
            ConversionPipeline.BeginConversion(true);
            // The input is joined with "\n", but the result is split on "\r\n", so Clean's output
            // lines are expected to end with CRLF.
            return Cleaner.Clean(code, out codeLineCount, true, false, "Sample.cs", false).Split("\r\n");
        }

        [Fact]
        public void CleanGivesOneStatementALineWithStringsAndCommentsTagged()
        {
            // One sample covers a block comment, a verbatim string with doubled quotes, an
            // auto-property, two statements on one line, and an interpolation with alignment and
            // format.
            string code = string.Join("\n",
                "namespace Demo",
                "{",
                "    /* Greets people",
                "       by name */",
                "    public class Greeter",
                "    {",
                "        private string path = @\"C:\\temp\\\"\"x\"\"\";",
                "        public string Name { get; set; }",
                "",
                "        public string Greet(int count)",
                "        {",
                "            int a = 1; int b = 2;",
                "            return $\"Hello {Name}, {count + a,3:D2} times\";",
                "        }",
                "    }",
                "}");

            string[] lines = Clean(code, out int codeLineCount);

            // The interpolation holes are numbered in order: {Name} becomes {0}, and {count +
            // a,3:D2} becomes {1,3:D2} with its alignment and format kept. The expressions follow
            // the format string as arguments.
            Assert.Equal(new[]
            {
                "namespace Demo",
                "{",
                "    //Tangible multiline preserve/* Greets people",
                "    //Tangible multiline preserve   by name */",
                "    public class Greeter",
                "    {",
                "        private string path = \"TangibleTempVerbatimOpenTagC:TangibleTempVerbatimBackslashtempTangibleTempVerbatimBackslash" +
                    "TangibleTempVerbatimDoubleQuotexTangibleTempVerbatimDoubleQuoteTangibleTempVerbatimCloseTag\";",
                "        public string Name",
                "        {",
                "            get;",
                "            set;",
                "        }",
                "",
                "        public string Greet(int count)",
                "        {",
                "            int a = 1;",
                "            int b = 2;",
                "            return string.Format(\"Hello {0}, {1,3:D2} times\", Name, count + a);",
                "        }",
                "    }",
                "}"
            }, lines);
            // 21 lines after splitting, less one empty line and two comment lines
            Assert.Equal(18, codeLineCount);
        }

        [Fact]
        public void CleanEscapesReservedWordsOnlyAsWholeWordsAndKeepsBlocksApart()
        {
            // 'not' as a whole word gets an @, while 'or' inside a string and 'and' inside a
            // comment are left alone. The constructor, indexer, static constructor and case body
            // are each split onto their own lines.
            string code = string.Join("\n",
                "class C",
                "{",
                "    public C(int not) : this() { X = not; }",
                "    public int this[int i] { get { return i; } }",
                "    static C() { }",
                "    string M(int w)",
                "    {",
                "        switch (w)",
                "        {",
                "            case 1: return string.Format(\"or\"); // and",
                "        }",
                "        return \"\";",
                "    }",
                "}");

            string[] lines = Clean(code, out _);

            Assert.Equal(new[]
            {
                "class C",
                "{",
                "    public C(int @not) : this()",
                "    {",
                "        X = @not;",
                "    }",
                "    public int this[int i]",
                "    {",
                "        get",
                "        {",
                "            return i;",
                "        }",
                "    }",
                "    static C()",
                "    {",
                "    }",
                "    string M(int w)",
                "    {",
                "        switch (w)",
                "        {",
                "            case 1:",
                "                return string.Format(\"or\"); // and",
                "        }",
                "        return \"\";",
                "    }",
                "}"
            }, lines);
        }

        [Fact]
        public void AStaticMemberAfterAConstraintLineStaysStatic()
        {
            // The 'where' line between the class header and its brace must not cost the next
            // member its static.
            string[] lines = Clean(string.Join("\n", "class C<T>", "    where T : new()", "{", "    static T Make()", "    {", "        return new T();", "    }", "}"), out _);

            Assert.Contains("    static T Make()", lines);
        }

        [Fact]
        public void SearchesSkipStringLiteralsCharLiteralsAndComments()
        {
            // Both occurrences of "or" sit in a string or a comment, so none is found.
            Assert.Equal(-1, CodeText.IndexOfWord("s = \"or\" + x; // or", "or", 0, true));
            Assert.Equal(10, CodeText.IndexOfCode("x = @\"a\\\" + y;", "+", 0, true));  // a verbatim string ends at its quote, not at \"
            // The search starts at 9, past the first ';'. The ';' inside ";" at 14 is skipped, and
            // the one at 16 is found.
            Assert.Equal(16, CodeText.IndexOfCode("c = '\"'; d = \";\";", ";", 9, true));  // '"' opens no string
            // Index 3 is the b between the quotes; index 6 is the c after the closing quote.
            Assert.True(CodeText.IsInsideLiteral("a \"b\" c", 3));
            Assert.False(CodeText.IsInsideLiteral("a \"b\" c", 6));

            // The "//" inside the string does not start a comment. The comment text keeps its
            // leading space, and the line loses the space before "//".
            string line = "x = \"http://a\"; // real";
            Comments.ExtractTrailingComment(ref line, out string comment);
            Assert.Equal("x = \"http://a\";", line);
            Assert.Equal(" real", comment);
        }

        [Fact]
        public void NestedBracketsMatchAndSplitsStayAtTopLevel()
        {
            // From f's '(' at 1, the nested brackets and the ")" inside a string are skipped to
            // the matching ')' at 20.
            Assert.Equal(20, Enclosures.GetClosingIndex("f(a(b), \")\", c[d(e)])", 1));
            Assert.Equal(15, Enclosures.GetClosingIndex("{ s = \"}\"; { } }", 0));
            Assert.Equal(1, Enclosures.GetOpeningIndex("f(a(b), c)", 9));
            // The '<' at 10 follows "Dictionary", and the match is the second '>' of ">>" at 28.
            Assert.Equal(28, Enclosures.GetClosingAngleIndex("Dictionary<string, List<int>> x", 10));
            Assert.Equal(-1, Enclosures.GetClosingAngleIndex("if (a < b && c > d)", 6));  // a comparison, not type arguments
            // Commas inside parentheses, angle brackets, square brackets and strings do not split.
            Assert.Equal(new[] { "a", "f(b, c)", "\"d,e\"", "Dictionary<int, int>", "x[1, 2]" },
                CodeText.SplitTopLevel("a, f(b, c), \"d,e\", Dictionary<int, int>, x[1, 2]", ',', true));
        }

        [Fact]
        public void WordsAndTokensMatchOnlyWhole()
        {
            // The "or" inside "Format" is not a whole word, so the first match is at 7.
            Assert.Equal(7, CodeText.IndexOfWord("Format(or)", "or", 0, true));
            // var1 and the string "var" are untouched; only the two whole-word var are replaced.
            Assert.Equal("auto var1 = \"var\"; auto x;", CodeText.ReplaceWord("var var1 = \"var\"; var x;", "var", "auto", true, true));
            Assert.Equal("string.Format(@or)", CodeText.ReplaceText("string.Format(or)", "or", "@or", true, true));
            Assert.True(CodeText.StartsWithAt("  for (;;)", 0, "for", true, true));
            Assert.False(CodeText.StartsWithAt("foreach (var x in y)", 0, "for", true, true));
            Assert.True(CodeText.EndsWithAt("x is (", 3, "is", true, true));
            Assert.False(CodeText.EndsWithAt("this(", 3, "is", false, true));
            // "Offset" ends with "set" at 16 but only as part of a longer word, as "this" does
            // with "is".
            Assert.False(CodeText.EndsWithAt("public int Offset", 16, "set", false, true));
        }
    }
}
