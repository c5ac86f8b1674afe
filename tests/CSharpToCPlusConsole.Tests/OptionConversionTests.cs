/*
 * Runs whole conversions under different option texts and checks fragments of what they produce.
 * Most tests call Convert, which gives a class name, C# source and optional 'Name=value' option
 * lines to ProgramRun.ConvertFile and gets back the header text. Tests that need several jobs, or
 * separate .cpp files, build a ProgramRun instead. They write the sources and .opt files into its
 * folder, run jobs naming source, target and options file, and then read the output files back
 * from the folder.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Options and per-file state that whole conversions must honour, checked through Program.Main as a user runs it.
    public class OptionConversionTests
    {
        /// <summary>
        /// When options is left null, the conversion runs with ConvertFile's defaults. The
        /// wide-string case at the end of the first test relies on that.
        /// </summary>
        private static string Convert(string className, string code, string options = null) => ProgramRun.ConvertFile(className, code, options);

        /// <summary>
        /// One input covers four mappings at once: a char field with a literal, a string parameter,
        /// a local string built from a literal plus that parameter, and a console write.
        /// </summary>
        private const string Greeter = "using System;\npublic class Greeter\n{\n    public char Initial = 'B';\n    public void Hello(string who)\n    {\n" +
            "        string text = \"Hi \" + who;\n        Console.WriteLine(text);\n    }\n}\n";

        [Fact]
        public void CharTypeOptionChoosesTheStringCharacterAndStreamTypesAndTheLiteralPrefix()
        {
            // With StdString everything is narrow: plain char and unprefixed literals, the
            // parameter passed as const std::string&, and std::cout. The two DoesNotContain checks
            // make sure no wide type or L-prefixed literal appears anywhere in the header.
            string narrow = Convert("Greeter", Greeter, "CharType=StdString\n");
            Assert.Contains("char Initial = 'B';", narrow);
            Assert.Contains("void Hello(const std::string& who)", narrow);
            Assert.Contains("std::string text = \"Hi \" + who;", narrow);
            Assert.Contains("std::cout << text", narrow);
            Assert.DoesNotContain("std::w", narrow);
            Assert.DoesNotContain("L\"", narrow);

            // StdU16String changes both the types and the literal prefixes: char16_t with u'' and
            // std::u16string with u"".
            string utf16 = Convert("Greeter", Greeter, "CharType=StdU16String\n");
            Assert.Contains("char16_t Initial = u'B';", utf16);
            Assert.Contains("std::u16string text = u\"Hi \" + who;", utf16);
            // ToLower on a UTF-16 string needs a generated helper. The assertion checks that the
            // helper feeds a narrow std::istringstream with convert.to_bytes(subject), so the
            // subject becomes bytes before the stream reads it.
            string helper = Convert("Lower", "public class Lower { public string Low(string s) { return s.ToLower(); } }\n", "CharType=StdU16String\n");
            Assert.Contains("std::istringstream ss(convert.to_bytes(subject));", helper);

            // With no options the result is wide: std::wstring and L-prefixed literals.
            string wide = Convert("Greeter", Greeter);
            Assert.Contains("std::wstring text = L\"Hi \" + who;", wide);
        }

        [Fact]
        public void ObjectTypeFollowsTheUseStdAnyOptionOfEachTypedConversion()
        {
            using ProgramRun run = new();
            string source = run.Write("Bag.cs", "public class Bag\n{\n    public void Put(object item)\n    {\n    }\n}\n");
            string options = run.Write("any.opt", "UseStdAny=true\n");
            // Run gets no command-line arguments here, only input text. That text holds two jobs
            // on separate lines that convert the same source into 'plain' and 'any', with only the
            // second naming the options file, and ends with exit. Each output must reflect only
            // its own job's options.
            var (exitCode, _) = run.Run(source + " " + Path.Combine(run.Folder, "plain") + "\n" + source + " " + Path.Combine(run.Folder, "any") + " " + options + "\nexit\n");

            Assert.Equal(0, exitCode);
            Assert.Contains("void Put(std::shared_ptr<Object> item)", run.Read(Path.Combine("plain", "Bag.h")));
            Assert.Contains("void Put(std::any& item)", run.Read(Path.Combine("any", "Bag.h")));
        }

        [Fact]
        public void IdentifierAlreadyEscapedIsNotEscapedAgain()
        {
            // The name is a C# verbatim identifier, and both register and typename are C++
            // keywords. Both therefore get the _Renamed suffix, and the @ must be stripped rather
            // than carried into the name or renamed a second time.
            string header = Convert("Reg", "public class Reg\n{\n    public int @register(int typename)\n    {\n        return typename;\n    }\n}\n");
            Assert.Contains("int register_Renamed(int typename_Renamed)", header);
            Assert.DoesNotContain("@", header);
        }

        [Fact]
        public void SwitchExpressionTemporariesAreNumberedAfreshInEachFile()
        {
            const string code = "public class Sizes\n{\n    public long Size(int n)\n    {\n        long s = n switch\n        {\n" +
                "            1 => 10L,\n            _ => 20L\n        };\n        return s;\n    }\n}\n";
            // This first conversion's result is thrown away. It runs only so that any temporary
            // counter it leaves behind would show up in the second header as switchResult2. The
            // long local also checks the mapping to long long.
            Convert("Sizes", code);
            string header = Convert("Sizes", code);
            Assert.Contains("long long switchResult;", header);
            Assert.DoesNotContain("switchResult2", header);
        }

        [Fact]
        public void IncrementAndDecrementOfAPropertyCallItsSetterWithItsGetter()
        {
            // Size is a property with both get and set. User changes it three ways: postfix ++,
            // prefix --, and an assignment that reads it.
            string header = Convert("Box", "namespace Demo\n{\n    public class Box\n    {\n        private int size;\n        public int Size\n        {\n" +
                "            get { return size; }\n            set { size = value; }\n        }\n    }\n    public class User\n    {\n" +
                "        public void Grow(Box b)\n        {\n            b.Size++;\n            --b.Size;\n            b.Size = b.Size + 2;\n        }\n    }\n}\n");
            // The patterns accept either . or -> because this test is about the setter and getter
            // calls, not the pointer style. Postfix ++ becomes set(get + 1), prefix -- becomes
            // set(get - 1), and the assignment becomes set(get + 2).
            Assert.Matches(@"b(\.|->)setSize\(b(\.|->)getSize\(\) \+ 1\);", header);
            Assert.Matches(@"b(\.|->)setSize\(b(\.|->)getSize\(\) - 1\);", header);
            Assert.Matches(@"b(\.|->)setSize\(b(\.|->)getSize\(\) \+ 2\);", header);
        }

        [Fact]
        public void WithoutSmartPointersMembersOfClassVariablesAreReachedWithArrows()
        {
            // UseSmartPointers=false, so class-type locals and parameters become raw pointers.
            string header = Convert("Drawing", "using System;\nusing System.Collections.Generic;\npublic class Shape\n{\n    private string name;\n" +
                "    public string Name { get { return name; } }\n}\npublic class Circle : Shape\n{\n    public Circle(int r) { }\n}\npublic class Drawing\n{\n" +
                "    private List<Shape> shapes = new List<Shape>();\n    public void Add(Shape shape) { shapes.Add(shape); Console.WriteLine(shape.Name); }\n" +
                "    public static void Main(string[] args) { Drawing drawing = new Drawing(); drawing.Add(new Circle(1)); }\n}\n", "UseSmartPointers=false\n");
            // The read-only property Name becomes a getName() call reached with ->, and
            // Console.WriteLine becomes std::wcout with std::endl. The local Drawing is a raw
            // pointer from new, and its method calls use ->. The member list shapes is a value, so
            // List.Add becomes push_back with a dot.
            Assert.Contains("std::wcout << shape->getName() << std::endl;", header);
            Assert.Contains("Drawing* drawing = new Drawing();", header);
            Assert.Contains("drawing->Add(new Circle(1));", header);
            Assert.Contains("shapes.push_back(shape);", header);
        }

        [Fact]
        public void WithSeparateHeaderFilesAHeaderIncludesTheHeadersOfTheTypesItsDeclarationsName()
        {
            using ProgramRun run = new();
            run.Write(Path.Combine("src", "Shape.cs"), "public class Shape { }\n");
            run.Write(Path.Combine("src", "Circle.cs"), "public class Circle : Shape\n{\n    public int Size() { return 1; }\n}\n");
            run.Write(Path.Combine("src", "Outer.cs"), "public class Outer { public int X; }\n");
            run.Write(Path.Combine("src", "User.cs"), "public class User { public Outer Owner; public Outer Get() { return Owner; } public void Make() { Shape s = new Shape(); } }\n");
            // The whole src folder goes to out with SeparateHeaderFiles=true, so each class gets a
            // .h and a .cpp.
            var (exitCode, _) = run.Run("", Path.Combine(run.Folder, "src"), Path.Combine(run.Folder, "out"), run.Write("a.opt", "SeparateHeaderFiles=true\n"));

            Assert.Equal(0, exitCode);
            // Circle derives from Shape, so its header must include Shape.h.
            Assert.Contains("#include \"Shape.h\"", run.Read(Path.Combine("out", "Circle.h")));
            string user = run.Read(Path.Combine("out", "User.h"));
            // User names Outer in a field and a return type, so Outer.h must be included, and it
            // must come before class User.
            Assert.True(user.IndexOf("#include \"Outer.h\"") > -1 && user.IndexOf("#include \"Outer.h\"") < user.IndexOf("class User"));
            // Shape is used only inside Make's body. Its include therefore belongs in User.cpp,
            // not in the header.
            Assert.DoesNotContain("Shape.h", user);
            Assert.Contains("#include \"Shape.h\"", run.Read(Path.Combine("out", "User.cpp")));
        }

        [Fact]
        public void AClassUsedBeforeItsDeclarationIsDeclaredAhead()
        {
            // IVisitor is declared first but names Node in a parameter. The header needs "class
            // Node;" on the line just before class IVisitor (lines end with \r\n). IVisitor itself
            // is never used before its declaration, so it gets no forward declaration.
            string header = Convert("Visitor", "public interface IVisitor { void Visit(Node node); } public class Node { public int Depth; public void Accept(IVisitor visitor) { visitor.Visit(this); } }\n");
            Assert.Contains("class Node;\r\nclass IVisitor", header);
            Assert.DoesNotContain("class IVisitor;", header);
        }

        [Fact]
        public void AClassUsedBeforeItsDeclarationInsideANamespaceIsDeclaredAheadInItsNamespace()
        {
            string header = Convert("Visitor", "namespace Shop\n{\n    public interface IPricer { int Price(Item item); }\n    public class Item { public int Weight; }\n}\n");
            // Inside a namespace, the forward declaration is wrapped in a one-line "namespace Shop
            // { class Item; }" that comes before the namespace block holding IPricer.
            Assert.Contains("namespace Shop { class Item; }\r\nnamespace Shop\r\n{\r\n    class IPricer", header);
            // a bodiless positional record before it does not take it as a nested type
            header = Convert("Visitor", "namespace Shop\n{\n    public interface IPricer { int Price(Item item); }\n    public record Point(int X, int Y);\n    public class Item { public int Weight; }\n}\n");
            Assert.Contains("namespace Shop { class Item; }", header);
        }

        [Fact]
        public void OutOfLineDefinitionsQualifyTheNestedTypesTheyReturn()
        {
            using ProgramRun run = new();
            string source = run.Write("Outer.cs", "public class Outer\n{\n    public class Inner { public int V; }\n    public enum Mode { A, B }\n" +
                "    public Inner Make() { return new Inner(); }\n    public Mode Current() { return Mode.A; }\n}\n");
            var (exitCode, _) = run.Run("", source, Path.Combine(run.Folder, "out"), run.Write("a.opt", "SeparateHeaderFiles=true\n"));

            Assert.Equal(0, exitCode);
            string definitions = run.Read(Path.Combine("out", "Outer.cpp"));
            // In the .cpp, definitions sit outside the class, so the nested return types must be
            // qualified with Outer::. The class type Inner stays inside std::shared_ptr, and the
            // enum Mode is returned by value. The declaration inside the header's class keeps the
            // unqualified Inner.
            Assert.Contains("std::shared_ptr<Outer::Inner> Outer::Make()", definitions);
            Assert.Contains("Outer::Mode Outer::Current()", definitions);
            Assert.Contains("std::shared_ptr<Inner> Make();", run.Read(Path.Combine("out", "Outer.h")));
        }
    }
}
