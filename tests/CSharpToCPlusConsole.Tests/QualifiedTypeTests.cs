namespace CSharpToCPlusConsole.Tests
{
    // Locals declared with a namespace-qualified class type, through the program as a user runs it.
    public class QualifiedTypeTests
    {
        [Fact]
        public void NamespaceQualifiedClassTypesAreHeldByOneSharedPointerAndTheRunEnds()
        {
            using ProgramRun run = new();
            // Both a project type and a library type are declared through their namespace.
            string source = run.Write("Q.cs", "namespace Shop\n{\n    public class Book { }\n    public class Use\n    {\n        public void M()\n        {\n            Shop.Book b = new Shop.Book();\n            System.IO.StringWriter w = new System.IO.StringWriter();\n        }\n    }\n}\n");

            // the type arguments of std::shared_ptr are skipped, not converted again on and on
            Task<(int ExitCode, string Output)> conversion = Task.Run(() => run.Run("", source, Path.Combine(run.Folder, "out")));
            // Running on a task with a 60-second wait makes a conversion that never ends fail the
            // test instead of hanging it. The task itself is not stopped.
            Assert.True(conversion.Wait(TimeSpan.FromSeconds(60)), "the conversion did not end");
            Assert.Equal(0, conversion.Result.ExitCode);

            string header = run.Read(Path.Combine("out", "Q.h"));
            // Namespace dots become '::' in both the shared_ptr type and make_shared.
            Assert.Contains("std::shared_ptr<Shop::Book> b = std::make_shared<Shop::Book>();", header);
            Assert.Contains("std::shared_ptr<System::IO::StringWriter> w = std::make_shared<System::IO::StringWriter>();", header);
        }

        [Fact]
        public void MembersOfANestedProjectTypeReachedThroughTheOuterTypeAreScopedAllTheWay()
        {
            // An enum and a class nested in Outer, reached from User as 'Outer.Inner' and
            // 'Outer.Nested'.
            string header = ProgramRun.ConvertFile("N", "namespace Demo\n{\n    public class Outer\n    {\n        public enum Inner { A, B }\n        public class Nested\n        {\n            public static int Size = 2;\n        }\n    }\n    public class User\n    {\n        public int Run()\n        {\n            Outer.Inner i = Outer.Inner.B;\n            return Outer.Nested.Size;\n        }\n    }\n}\n");

            // the outer type written 'Outer::' first still names the nested type for the member after it
            Assert.Contains("Outer::Inner i = Outer::Inner::B;", header);
            Assert.Contains("return Outer::Nested::Size;", header);
        }
    }
}
