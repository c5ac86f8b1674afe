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

            Assert.Contains("return n == Limits::Max;", header);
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

            Assert.Matches(@"for \(auto maker : pts\)\s*\{\s*maker\.Run\(\);", header);
        }
    }
}
