using CSharpToCPlus;
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole.Tests
{
    // Stage 3: MainPass.Execute after clean-up and the four gathering passes, as the console's snippet conversion runs them.
    public class MainPassTests
    {
        private static (string Main, string Second) Convert(string source, bool separateHeaderFiles)
        {
            bool oldSeparate = Options.Current.SeparateHeaderFiles;
            Options.Current.SeparateHeaderFiles = separateHeaderFiles;
            try
            {
                ConversionPipeline.BeginConversion(true);
                string code = Cleaner.Clean(source, out _, true, false, "", false);
                bool hasTopLevelStatements = SourceInfoPass.IsStatementSnippet(code);
                foreach (FileTypes pass in new[] { FileTypes.Declarations, FileTypes.BaseClasses, FileTypes.Members, FileTypes.UserBaseClassMembers })
                    SourceInfoPass.AcquireSourceInfo(code, pass, hasTopLevelStatements, "", "");

                MainPass.Execute(code, false, false, hasTopLevelStatements, separateHeaderFiles, out string main, out string second, "", "");
                return (main.Replace("\r\n", "\n"), second.Replace("\r\n", "\n"));
            }
            finally
            {
                Options.Current.SeparateHeaderFiles = oldSeparate;
            }
        }

        private const string SmallFile = @"using System;
using System.Collections.Generic;

namespace Demo
{
    public enum Color
    {
        Red,
        Green
    }

    public interface IShape
    {
        double Area();
    }

    public class Counter
    {
        private int count;

        public Counter(int start)
        {
            count = start;
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public int Sum(List<int> values)
        {
            int total = (int)0;
            foreach (int value in values)
            {
                total += value;
            }
            switch (total)
            {
                case 0:
                    return -1;
                default:
                    break;
            }
            return total;
        }
    }
}
";

        [Fact]
        public void SmallFileGivesDeclarationsAndWithSeparateHeadersTheBodiesInTheSecondOutput()
        {
            var (main, second) = Convert(SmallFile, false);

            Assert.Contains("namespace Demo\n{", main);
            Assert.Contains("    enum class Color\n    {\n        Red,\n        Green\n    };", main);
            Assert.Contains("    class IShape\n    {\n    public:\n        virtual double Area() = 0;\n    };", main);
            Assert.Contains("    class Counter\n    {\n    private:\n        int count = 0;\n\n    public:\n        Counter(int start)\n        {\n            count = start;\n        }", main);
            Assert.Contains("        int Sum(", main);
            Assert.Contains("            int total = static_cast<int>(0);\n            for (auto value : ", main);
            Assert.Contains("            switch (total)\n            {\n                case 0:\n                    return -1;", main);
            Assert.EndsWith("        }\n    };\n}\n", main);
            Assert.DoesNotContain("private int", main);
            Assert.Equal("", second);

            var (declarations, definitions) = Convert(SmallFile, true);

            Assert.Contains("    public:\n        Counter(int start);\n", declarations);
            Assert.Matches(@"\n        int Sum\([^)]*values\);\n    };\n}", declarations);
            Assert.DoesNotContain("total", declarations);
            Assert.Contains("namespace Demo\n{", definitions);
            Assert.Contains("    Counter::Counter(int start)\n    {\n        count = start;\n    }", definitions);
            Assert.Matches(@"\n    int Counter::Sum\([^)]*values\)\n    \{\n        int total = static_cast<int>\(0\);", definitions);
            Assert.Contains("        switch (total)\n        {\n            case 0:", definitions);

            // a 'when' guard may leave the switch only from the last section: C# goes on to a later section that takes the value
            (main, _) = Convert(SmallFile.Replace("case 0:", "case 0 when values.Count > 1:"), false);
            Assert.Contains("                case 0 when values.size() > 1:\n                    return -1;\n                default:", main);
            Assert.EndsWith("            }\n            return total;\n        }\n    };\n}\n", main);
            (main, _) = Convert(SmallFile.Replace("case 0:", "case 1:\n                    return 0;\n                case 0 when values.Count > 1:").Replace("                default:\n                    break;\n", ""), false);
            Assert.Contains("                case 0 when values.size() > 1:\n                    if (!(values.size() > 1))\n                    {\n                        break;\n                    }\n                    return -1;\n            }", main);
        }

        [Fact]
        public void IfElseBlockKeepsBothBranchesAsDirectives()
        {
            const string source = @"using System;

namespace Demo
{
    public class Calc
    {
#if DEBUG
        private int mode = 1;

        public int Mode()
        {
            return mode;
        }
#else
        private int mode = 2;

        public int Mode()
        {
            return -mode;
        }
#endif

        public int Twice()
        {
            return 2 * Mode();
        }
    }
}
";
            var (main, _) = Convert(source, false);

            // each branch starts from the state at the #if: both declare their own access section
            Assert.Contains("\n#if defined(DEBUG)\n    private:\n        int mode = 1;\n\n    public:\n        int Mode()\n        {\n            return mode;\n        }\n#else\n    private:\n        int mode = 2;\n\n    public:\n        int Mode()\n", main);
            Assert.Contains("            return -mode;\n        }\n#endif\n\n        int Twice()\n", main);

            // with header files separate, the definitions keep their branch's condition
            var (declarations, definitions) = Convert(source, true);

            Assert.Contains("\n#else\n    private:\n        int mode = 2;\n\n    public:\n        int Mode();\n#endif\n", declarations);
            Assert.Contains("\n#if defined(DEBUG)\n    int Calc::Mode()\n    {\n        return mode;\n    }\n#endif\n", definitions);
            Assert.Contains("\n#if !(defined(DEBUG))\n    int Calc::Mode()\n    {\n        return -mode;\n    }\n#endif\n", definitions);
            Assert.Contains("\n    int Calc::Twice()\n", definitions);
        }

        [Fact]
        public void LambdaBecomesCppLambda()
        {
            const string source = @"using System;
using System.Collections.Generic;

namespace Demo
{
    public class Calc
    {
        public Calc Next;
        public int Apply(List<int> values)
        {
            int sum = 0;
            values.ForEach(v => { sum += v; });
            Func<Calc, Calc> next = c => c?.Next;
            Action<int> add = (int v) =>
            {
                sum += v;
            };
            add(3);
            Func<int, int> fail = x =>
            {
                throw new ArgumentException(""bad"");
            }; // never returns
            Action make = () =>
            {
                Calc made = new Calc();
            };
            return sum;
        }
    }
}
";
            var (main, _) = Convert(source, false);

            Assert.Contains("[&] (void* v)\n            {\n                sum += v;\n            });\n", main);
            Assert.Matches(@"\n            \S.*add = \[&\] \(int v\)\n            \{\n                sum \+= v;\n            \};\n            add\(3\);\n", main);
            Assert.Matches(@"next = \[&\] \(.*\)\s*\{\s*return \(c == null", main); // the value of a null-conditional body is returned
            Assert.Contains("            {\n                throw std::invalid_argument(L\"bad\");\n            }; // never returns\n", main);
            Assert.DoesNotContain("=>", main);

            // in the .cpp the body's project types are qualified as C# before it is converted
            var (_, definitions) = Convert(source, true);
            Assert.Contains("std::shared_ptr<Demo::Calc> made = std::make_shared<Demo::Calc>();", definitions);
        }

        [Fact]
        public void MembersGetAccessSectionsAndArraysOfRankTwoTheRectangularVectorsHelper()
        {
            const string source = @"using System;

namespace Demo
{
    public abstract class Item
    {
        protected static int created;

        public abstract int Price();

        public int Count
        {
            get { return created; }
            private set { created = value; }
        }

        public class Chapter
        {
            public int Number;
        }

        private int[,] cells = new int[3, 4];
        private static readonly double low, high;
    }
}
";
            var (main, _) = Convert(source, false);

            // a modifier after the keywords the declaration conversion puts first, and a nested class's own sections
            Assert.Contains("    {\n    protected:\n        static inline int created = 0;\n\n    public:\n        virtual int Price() = 0;\n", main);
            // an accessor's modifier opens a section as well (the final pass makes the accessors members of the class)
            Assert.Matches(@"\n    public:\n        virtual int Price\(\) = 0;\n[^:]*\n +int get\(\)\n[^:]*\n    private:\n +void set\(int value\)\n", main);
            Assert.Contains("\n    public:\n        class Chapter\n        {\n        public:\n            int Number = 0;\n        };\n\n    private:\n", main);
            Assert.Contains(" cells = RectangularVectors::rectangularIntVector(3, 4);\n", main);
            Assert.Contains("        static inline const double low = 0, high = 0;\n", main);
            Assert.Contains("#include \"fabrikam_rectangular_vectors.h\"\n", main);
            Assert.Contains("static std::vector<std::vector<int>> rectangularIntVector(int size1, int size2)", RectangularVectorsFileGenerator.Contents);
        }

        [Fact]
        public void GenericMethodTemplateLineFollowsItsAccessLabel()
        {
            string header = ProgramRun.ConvertFile("Util", "public class Util { private int count; public static T Pick<T>(T a, T b) { return a; } }\n").Replace("\r\n", "\n");

            Assert.Contains("    int count = 0;\npublic:\n    template<typename T>\n    static T Pick(T a, T b)\n", header);
        }

        [Fact]
        public void ClassWithOnlyInterfacesInItsBaseListInheritsEnableSharedFromThis()
        {
            using ProgramRun run = new();
            run.Write("src/Things.cs", "public interface IThing { int Size(); }\n" +
                "public abstract class Root : IThing { public abstract int Size(); public Root Self() { return this; } }\n" +
                "public class Leaf : Root { public override int Size() { return 1; } }\n");
            run.Run("", Path.Combine(run.Folder, "src"), Path.Combine(run.Folder, "out"));
            string header = run.Read("out/Things.h");

            Assert.Contains("class Root : public IThing, public std::enable_shared_from_this<Root>", header);
            Assert.Contains("return std::static_pointer_cast<Leaf>(Root::shared_from_this());", header);
        }
    }
}
