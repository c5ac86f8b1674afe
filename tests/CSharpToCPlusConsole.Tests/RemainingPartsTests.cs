using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole.Tests
{
    // Parts of the first commit that only particular input reaches, as a conversion reaches them.
    public class RemainingPartsTests
    {
        /// <summary>
        /// Unlike the helpers in the other test classes, this one also requires the console output
        /// to contain "Converted ". It returns A.h without changing its line endings.
        /// </summary>
        private static string Convert(ProgramRun run, string code)
        {
            string source = run.Write("A.cs", code);
            var (exitCode, output) = run.Run("", source, Path.Combine(run.Folder, "out"));
            Assert.Equal(0, exitCode);
            Assert.Contains("Converted ", output);
            return run.Read(Path.Combine("out", "A.h"));
        }

        [Fact]
        public void LockThisGivesTheClassTheMutexThatClassDefinitionInfoRecords()
        {
            using ProgramRun run = new();
            // lock (this) needs a mutex in the class, so the header gains a std::mutex member
            // lock_object, and the lock becomes a scoped_lock on it.
            string header = Convert(run, "using System;\nnamespace Demo\n{\n    public class Counter\n    {\n        private int count;\n\n        public void Increment()\n        {\n            lock (this)\n            {\n                count++;\n            }\n        }\n    }\n}\n");

            Assert.Contains("std::mutex lock_object", header);
            Assert.Contains("std::scoped_lock<std::mutex> lock(lock_object);", header);

            // a static object that is locked becomes a mutex that can be locked (not const); one that is never locked stays an object
            using ProgramRun statics = new();
            // sync and Missing are both static readonly object fields. Only sync is locked, in
            // Add, so the lock is all that separates their conversions.
            header = Convert(statics, "public class Counter\n{\n    private static readonly object sync = new object();\n    private static readonly object Missing = new object();\n    private static int count;\n\n" +
                "    public static void Add()\n    {\n        lock (sync)\n        {\n            count++;\n        }\n    }\n}\n");
            Assert.Contains("static inline std::mutex sync", header);
            Assert.DoesNotContain("std::mutex Missing", header);
        }

        [Fact]
        public void FoundationInfoClassQualifiesCallsOfAnOuterStaticMethodFromANestedClassOutsideLiterals()
        {
            using ProgramRun run = new();
            // The literal contains the text Twice(start), which must stay as written. The real
            // call to Twice from Inner gains Outer::, and the already-qualified Outer.Twice
            // becomes Outer::Twice.
            string header = Convert(run, "using System;\nnamespace Demo\n{\n    public class Outer\n    {\n        public static int Twice(int value) { return value * 2; }\n\n        public class Inner\n        {\n            public int Run(int start)\n            {\n                Console.WriteLine(\"Twice(start)\");\n                return Twice(start) + Outer.Twice(1);\n            }\n        }\n    }\n}\n");

            // Console.WriteLine becomes a std::wcout chain that ends in std::endl.
            Assert.Contains("std::wcout << L\"Twice(start)\" << std::endl;", header);
            Assert.Contains("return Outer::Twice(start) + Outer::Twice(1);", header);
        }

        [Fact]
        public void MainPassConvertsPreprocessorLinesAndRemovesAsync()
        {
            using ProgramRun run = new();
            string header = Convert(run, "using System;\nnamespace Demo\n{\n#pragma warning disable 168\n    public class Box\n    {\n        public async void Run()\n        {\n        }\n    }\n#pragma warning restore 168\n}\n");

            // disable keeps its warning number, and restore maps to default.
            Assert.Contains("#pragma warning( disable: 168 )", header);
            Assert.Contains("#pragma warning( default: 168 )", header);
            Assert.Contains("There is no equivalent in C++ to the 'async' keyword", header);
            // The note itself names 'async', so that phrase is cut out before checking that no
            // async keyword remains.
            Assert.DoesNotContain("async ", header.Replace("'async' keyword", ""));
        }

        [Fact]
        public void FinalPassConvertsAccessorDefinitionsIndexersAndConstraints()
        {
            // The pipeline is begun before FinalPass.Execute is called directly, with no earlier
            // pass run on these inputs; the second argument is true for the definition inputs and
            // false for the class template.
            ConversionPipeline.BeginConversion(true);
            string property = FinalPass.Execute("int Box::Size::get()\r\n{\r\n    return size;\r\n}\r\nvoid Box::Size::set(int value)\r\n{\r\n    size = value;\r\n}", true, "");
            // The Indexer pseudo-property's get and set merge into one operator [] that returns a
            // reference, so no set definition is left.
            string indexer = FinalPass.Execute("int Box::Indexer::get(int index)\r\n{\r\n    return items[index];\r\n}\r\nvoid Box::Indexer::set(int index, int value)\r\n{\r\n    items[index] = value;\r\n}", true, "");
            // The where T : new() constraint becomes a requires clause using
            // std::default_constructible.
            string template = FinalPass.Execute("template<typename T> where T : new()\r\nclass Box\r\n{\r\npublic:\r\n    int Size = 0;\r\n};", false, "");
            // A setter whose value parameter is a reference is expected to take a const reference
            // in setItems.
            string reference = FinalPass.Execute("void Box::Items::set(std::vector<int>& value)\r\n{\r\n    items = value;\r\n}", true, "");

            // Box::Size::get becomes the const getter getSize, and set becomes setSize.
            Assert.Contains("int Box::getSize() const", property);
            Assert.Contains("void Box::setSize(", property);
            Assert.Contains("int& Box::operator [](int index)", indexer);
            Assert.DoesNotContain("Indexer::set", indexer);
            Assert.Contains("void Box::setItems(const std::vector<int>& value)", reference);
            Assert.Contains("template<typename T> requires std::default_constructible<T>", template);
        }

        [Fact]
        public void MainPassConvertsAsOperatorToDynamicCast()
        {
            using ProgramRun run = new();
            // Dog derives from Animal, so animal as Dog becomes std::dynamic_pointer_cast, which
            // yields nullptr when animal is not a Dog.
            string header = Convert(run, "using System;\nnamespace Demo\n{\n    public class Animal\n    {\n    }\n    public class Dog : Animal\n    {\n    }\n    public class Kennel\n    {\n        public void Take(Animal animal)\n        {\n            Dog dog = animal as Dog;\n        }\n    }\n}\n");

            Assert.Contains("= std::dynamic_pointer_cast<Dog>(animal);", header);
            Assert.DoesNotContain(" as Dog", header);
        }

        [Fact]
        public void MainPassGivesFieldInitializersNullptr()
        {
            using ProgramRun run = new();
            // nullCount has null inside its name and an int initializer. It checks that only the
            // class-typed field's null literal becomes nullptr.
            string header = Convert(run, "using System;\nnamespace Demo\n{\n    public class Node\n    {\n        private Node next = null;\n        private int nullCount = 0;\n    }\n}\n");

            Assert.Contains("std::shared_ptr<Node> next = nullptr;", header);
            Assert.Contains("int nullCount = 0;", header);
            Assert.DoesNotContain("= null;", header);
        }

        [Fact]
        public void FolderConversionIncludesTheHeaderOfAUserTypeFromAnotherFile()
        {
            using ProgramRun run = new();
            // Circle.cs uses Shape from Shapes.cs. The folder run must add an include of Shapes.h
            // to Circle.h, while Shapes.h, which names no other project type, gets no quoted
            // include.
            run.Write(Path.Combine("src", "Shapes.cs"), "using System;\nnamespace Demo\n{\n    public class Shape\n    {\n        public virtual double Area() { return 0; }\n    }\n}\n");
            run.Write(Path.Combine("src", "Circle.cs"), "using System;\nnamespace Demo\n{\n    public class Circle : Shape\n    {\n        private double radius = 1;\n        public override double Area() { return 3.14 * radius * radius; }\n    }\n}\n");
            var (exitCode, _) = run.Run("", Path.Combine(run.Folder, "src"), Path.Combine(run.Folder, "out"));

            Assert.Equal(0, exitCode);
            // Output from a folder conversion is read without normalising line endings, so the
            // include line is expected to end in \r\n.
            Assert.Contains("#include \"Shapes.h\"\r\n", run.Read(Path.Combine("out", "Circle.h")));
            Assert.DoesNotContain("#include \"", run.Read(Path.Combine("out", "Shapes.h")));
        }
    }
}
