/*
 * Runs the converter as a user would, through ProgramRun, on small C# sources, and looks for
 * expected C++ lines in the header it writes. Convert writes A.cs into the run's folder, adds an
 * options file when options are given, converts into an "out" folder, requires exit code 0 and
 * returns out/A.h. The sub-folder test instead converts a whole "src" folder, to check include
 * paths between headers in different folders. Each test uses its own ProgramRun, and a second one
 * where it compares option settings, so every conversion gets a fresh folder.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Arrays (as std::vector, the default), the entry point's arguments, 'as'/'is' casts and includes across sub-folders,
    // through the program as a user runs it.
    public class ArrayConversionTests
    {
        /// <summary>
        /// options holds lines such as "UseVectorsForArrays=false\n". They are written to a.opt,
        /// whose path is passed as the run's fourth argument.
        /// </summary>
        private static string Convert(ProgramRun run, string code, string options = null)
        {
            string source = run.Write("A.cs", code);
            var (exitCode, _) = options == null
                ? run.Run("", source, Path.Combine(run.Folder, "out"))
                : run.Run("", source, Path.Combine(run.Folder, "out"), run.Write("a.opt", options));
            Assert.Equal(0, exitCode);
            return run.Read(Path.Combine("out", "A.h"));
        }

        [Fact]
        public void ArrayCreationsAndRankTwoArraysBecomeVectors()
        {
            using ProgramRun run = new();
            // The rank-two array is built by RectangularVectors::rectangularIntVector(3, 4), its
            // index [1, 2] becomes [1][2], and an array parameter is taken by reference.
            string header = Convert(run, "namespace Demo\n{\n    public class Grid\n    {\n        private int[] data = new int[3];\n        private int[,] cells = new int[3, 4];\n        public void Run(int[] values)\n        {\n            int[] copy = new int[2];\n            cells[1, 2] = 5;\n        }\n    }\n}\n");

            Assert.Contains("std::vector<int> data = std::vector<int>(3);", header);
            Assert.Contains("std::vector<int> copy = std::vector<int>(2);", header);
            Assert.Contains("std::vector<std::vector<int>> cells = RectangularVectors::rectangularIntVector(3, 4);", header);
            Assert.Contains("cells[1][2] = 5;", header);
            Assert.Contains("void Run(std::vector<int>& values)", header);
        }

        [Fact]
        public void MainArgumentsBecomeAVectorWithOrWithoutVectorsForArrays()
        {
            const string code = "namespace Demo\n{\n    public class App\n    {\n        static void Main(string[] args)\n        {\n        }\n    }\n}\n";
            using ProgramRun run = new();
            Assert.Contains("static void Main(std::vector<std::wstring> &args)", Convert(run, code));
            using ProgramRun native = new();
            // The entry point's args stays a std::vector<std::wstring> reference even with
            // UseVectorsForArrays=false. The expected text "&args" differs in spacing from "&
            // values", and both must match exactly.
            Assert.Contains("static void Main(std::vector<std::wstring> &args)", Convert(native, code, "UseVectorsForArrays=false\n"));
        }

        [Fact]
        public void AsAndIsCastAClassToTheKindOfPointerItIsHeldBy()
        {
            const string code = "namespace Demo\n{\n    public class Animal { }\n    public class Dog : Animal { }\n    public class Vet\n    {\n        public void Check(Animal a)\n        {\n            Dog d = a as Dog;\n            if (a is Dog) { }\n        }\n    }\n}\n";
            using ProgramRun run = new();
            string header = Convert(run, code);
            // With smart pointers, 'as' becomes std::dynamic_pointer_cast, and 'is' compares that
            // cast with nullptr.
            Assert.Contains("std::shared_ptr<Dog> d = std::dynamic_pointer_cast<Dog>(a);", header);
            Assert.Contains("if (std::dynamic_pointer_cast<Dog>(a) != nullptr)", header);

            using ProgramRun raw = new();
            // UseSmartPointers=false switches both casts to dynamic_cast on raw pointers.
            string rawHeader = Convert(raw, code, "UseSmartPointers=false\n");
            Assert.Contains("Dog* d = dynamic_cast<Dog*>(a);", rawHeader);
            Assert.Contains("if (dynamic_cast<Dog*>(a) != nullptr)", rawHeader);
        }

        [Fact]
        public void FileInASubFolderIncludesAnotherFilesHeaderRelativeToItself()
        {
            using ProgramRun run = new();
            // Shapes.cs and Top.cs sit directly in src, and B.cs (class Circle) sits in src/Sub.
            run.Write(Path.Combine("src", "Shapes.cs"), "namespace Demo\n{\n    public class Shape { }\n}\n");
            run.Write(Path.Combine("src", "Sub", "B.cs"), "namespace Demo\n{\n    public class Circle : Shape { }\n}\n");
            run.Write(Path.Combine("src", "Top.cs"), "namespace Demo\n{\n    public class Top { public Circle Inner; }\n}\n");
            var (exitCode, _) = run.Run("", Path.Combine(run.Folder, "src"), Path.Combine(run.Folder, "out"));

            Assert.Equal(0, exitCode);
            // The out folder mirrors src's sub-folders, headers are named after files rather than
            // classes, and each include path is relative to the including header: "../Shapes.h"
            // from Sub/B.h and "Sub/B.h" from Top.h.
            Assert.Contains("#include \"../Shapes.h\"", run.Read(Path.Combine("out", "Sub", "B.h")));
            Assert.Contains("#include \"Sub/B.h\"", run.Read(Path.Combine("out", "Top.h")));
        }
    }
}
