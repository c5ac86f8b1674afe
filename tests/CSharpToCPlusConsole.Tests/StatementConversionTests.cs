/*
 * Each test converts one file through Convert, a shorthand for ProgramRun.ConvertFile, and checks
 * the header it returns. Most checks are regular expressions in which \s* lets any line breaks and
 * indentation appear between the tokens, so only the order of tokens matters. The inputs are built
 * by concatenating strings with \n line breaks, and each wraps a class in the Demo namespace.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Statements of method bodies as the main pass converts them, checked through Program.Main as a user runs it.
    public class StatementConversionTests
    {
        private static string Convert(string fileName, string code) => ProgramRun.ConvertFile(fileName, code);

        [Fact]
        public void WhileAndDoWhileLoopsKeepTheirConditionInTheLoopHeaderOnly()
        {
            string header = Convert("Loops",
                "using System;\nnamespace Demo\n{\n    public class Loops\n    {\n        public int Run(int n)\n        {\n            int i = 0;\n" +
                "            while (i < n)\n            {\n                i++;\n            }\n            do\n            {\n                i--;\n" +
                "            } while (i > 0);\n            return i;\n        }\n    }\n}\n");

            // The condition stays in the while header only, and the body keeps just the increment.
            Assert.Matches(@"while \(i < n\)\s*\{\s*i\+\+;\s*\}", header);
            Assert.Matches(@"do\s*\{\s*i--;\s*\} while \(i > 0\);", header);
        }

        [Fact]
        public void OnlyAConstantPatternBecomesAnEqualityTest()
        {
            string header = Convert("Shapes",
                "using System;\nnamespace Demo\n{\n    public class Shape { }\n    public class Circle : Shape { public double R; }\n" +
                "    public class Limits { public const int Max = 10; }\n    public class Tool\n    {\n" +
                "        public bool Area(Shape s, int n)\n        {\n            if (s is Circle c)\n            {\n                return true;\n            }\n" +
                "            return n is Limits.Max;\n        }\n    }\n}\n");

            // A constant pattern such as "n is Limits.Max" becomes an equality test with the
            // qualified constant "Limits::Max".
            Assert.Contains("return n == Limits::Max;", header);
            // The type pattern "s is Circle c" must not become an equality test against the type.
            Assert.DoesNotContain("s == Circle", header);
        }

        [Fact]
        public void LocalsGoOutOfScopeWithTheirBlock()
        {
            string header = Convert("Writer",
                "namespace Demo\n{\n    public class Writer\n    {\n        public void First()\n        {\n" +
                "            using (var w = new System.IO.StringWriter())\n            {\n                w.Write(\"x\");\n            }\n        }\n" +
                "        public void Second()\n        {\n        }\n    }\n}\n");

            // the file starts with 'namespace', not with 'using': a normal file, not top-level statements
            Assert.Contains("class Writer", header);
            // The note that w is destroyed must come just before the closing brace of First, with
            // Second next, so the note is placed at the end of w's block.
            Assert.Matches(@"// 'w' is destroyed at the end of its scope\s*\}\s*void Second\(\)", header);
        }

        [Fact]
        public void ParametersOfAnEarlierMethodDoNotHideALaterLocalOfTheSameName()
        {
            string header = Convert("Holder",
                "using System.Collections.Generic;\nnamespace Demo\n{\n    public struct Pt { public void Run() { } }\n    public class Item { public void Run() { } }\n" +
                "    public class Holder\n    {\n        private static List<Pt> pts = new List<Pt>();\n" +
                "        public static void Use(Item maker)\n        {\n            maker.Run();\n        }\n" +
                "        public static void RunAll()\n        {\n            foreach (Pt maker in pts)\n            {\n                maker.Run();\n            }\n        }\n    }\n}\n");

            // The Item parameter "maker" of Use must not affect the foreach variable of the same
            // name in RunAll. Pt is a struct, so that variable is written with auto, and its call
            // keeps the dot.
            Assert.Matches(@"for \(auto maker : pts\)\s*\{\s*maker\.Run\(\);", header);
        }

        [Fact]
        public void RefAndOutArgumentsLoseTheirKeywordAtTheCall()
        {
            string header = Convert("R",
                "namespace Demo\n{\n    public class R\n    {\n        public static void Swap(ref int a, ref int b) { int t = a; a = b; b = t; }\n" +
                "        public static bool Get(int k, out int v) { v = k; return true; }\n        public void Use()\n        {\n            int x = 1, y = 2, v;\n" +
                "            Swap(ref x, ref y);\n            R.Swap(ref x, ref y);\n            Get(3, out v);\n            Get(4, out int w);\n" +
                "            if (Get(6, out v)) x = v;\n        }\n    }\n}\n");

            // Both "ref x" and "ref y" lose their keyword, whether the call is plain or qualified
            // by the class as "R::Swap".
            Assert.Contains("Swap(x, y);", header);
            Assert.Contains("R::Swap(x, y);", header);
            Assert.Contains("Get(3, v);", header);
            // "out int w" splits into a declaration "int w;" placed before the statement, followed
            // by the call with the bare name.
            Assert.Matches(@"int w;\s*Get\(4, w\);", header);
            Assert.Contains("if (Get(6, v))", header);
        }

        [Fact]
        public void TryGetValueDeclaresTheIteratorAndReadsTheValueWhereTheKeyWasFound()
        {
            string header = Convert("Ages",
                "using System.Collections.Generic;\nnamespace Demo\n{\n    public class Ages\n    {\n" +
                "        private Dictionary<string, int> ages = new Dictionary<string, int>();\n        public int Age(string key)\n        {\n" +
                "            int age;\n            if (ages.TryGetValue(key, out age)) return age;\n            return -1;\n        }\n" +
                "        public int Age2(string key)\n        {\n            return ages.TryGetValue(key, out int v) ? v : 0;\n        }\n    }\n}\n");

            // With an existing local, the call becomes a find into an iterator named after the
            // dictionary plus "_iterator". The if then compares that iterator with end(), and the
            // found value is assigned from ->second before the original body runs.
            Assert.Matches(@"std::unordered_map<std::wstring, int>::const_iterator ages_iterator = ages.find\(key\);\s*if \(ages_iterator != ages.end\(\)\)\s*\{\s*age = ages_iterator->second;\s*return age;", header);
            // With an inline "out int v", v is declared from the iterator, falling back to int()
            // when the key is missing, and the original call is replaced by the same comparison
            // with end().
            Assert.Matches(@"const_iterator ages_iterator = ages.find\(key\);\s*int v = ages_iterator != ages.end\(\) \? ages_iterator->second : int\(\);\s*return ages_iterator != ages.end\(\) \? v : 0;", header);
        }
    }
}
