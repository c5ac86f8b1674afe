/*
 * Converts namespaces holding classes, structs and enums through ProgramRun.ConvertFile under the
 * class name C, and checks how object creation and type-qualified access come out with the default
 * smart pointers. Class instances are made with std::make_shared and struct values are built in
 * place. Named constructor arguments are put in parameter order, out arguments pick the matching
 * overload, and dotted type paths become :: paths.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Object creation and type-qualified member access with smart pointers (the default), through the program as a user runs it.
    public class CreationConversionTests
    {
        private static string Convert(string code) => ProgramRun.ConvertFile("C", code);

        [Fact]
        public void ClassCreationsAreMadeSharedAndStructCreationsStayPlain()
        {
            // Dog and Book are classes and Pt is a struct, so only Pt keeps a plain constructor
            // call and a plain declared type.
            string header = Convert("namespace Shop\n{\n    public class Dog { }\n    public struct Pt { public int X; }\n    public class Book\n    {\n        public Book(string name) { }\n        public static Book Make(string name)\n        {\n            return new Book(name);\n        }\n        public void Run()\n        {\n            Dog d = new Dog();\n            Pt p = new Pt();\n        }\n    }\n}\n");

            Assert.Contains("return std::make_shared<Book>(name);", header);
            Assert.Contains("std::shared_ptr<Dog> d = std::make_shared<Dog>();", header);
            Assert.Contains("Pt p = Pt();", header);
        }

        [Fact]
        public void NamedArgumentsOfConstructorCallsAreWrittenInParameterOrder()
        {
            // Both calls name height before width, yet the output lists the values in declaration
            // order, width then height, for the delegating constructor and for make_shared alike.
            string header = Convert("namespace Shop\n{\n    public class Item\n    {\n        public Item(int width, int height) { }\n        public Item(int size) : this(height: size, width: 1) { }\n" +
                "        public static Item Make(int w) { return new Item(height: 2, width: w); }\n    }\n}\n");

            Assert.Contains("Item(int size) : Item(1, size)", header);
            Assert.Contains("return std::make_shared<Item>(w, 2);", header);
        }

        [Fact]
        public void ClashingConstructorOverloadsAreChosenByTheirArgumentTypes()
        {
            // Both constructors take two arguments with the second one out. The int literal 5
            // picks the int overload, so the out var is declared as int rather than double.
            string header = Convert("namespace Shop\n{\n    public class Reader\n    {\n        public Reader(string text, out double ratio) { ratio = 0.5; }\n" +
                "        public Reader(int start, out int count) { count = start; }\n        public void Reopen(Reader r)\n        {\n            r = new Reader(5, out var count);\n        }\n    }\n}\n");

            Assert.Contains("int count;", header);
        }

        [Fact]
        public void MembersReachedByATypeNameAndQualifiedTypeNamesTakeScopeOperators()
        {
            string header = Convert("namespace Shop\n{\n    public enum Color { Red, Green }\n    public class Book\n    {\n        public static int Count = 0;\n        public static Book Create(string name) { return null; }\n    }\n}\nnamespace Other\n{\n    public class User\n    {\n        public void Run()\n        {\n            var b = Shop.Book.Create(\"A\");\n            int n = Shop.Book.Count;\n            var c = Shop.Color.Green;\n            var w = new System.IO.StringWriter();\n            var o = new Shop.Book();\n        }\n    }\n}\n");

            Assert.Contains("auto b = Shop::Book::Create(L\"A\");", header);
            Assert.Contains("int n = Shop::Book::Count;", header);
            Assert.Contains("auto c = Shop::Color::Green;", header);
            // A library type is qualified the same way as a project type, with each namespace dot
            // turned into ::.
            Assert.Contains("auto w = std::make_shared<System::IO::StringWriter>();", header);
            Assert.Contains("auto o = std::make_shared<Shop::Book>();", header);
        }
    }
}
