/*
 * Checks how events, delegate values, method-group handlers and class-typed collections come out
 * in the generated C++ header. Each test writes one C# file, runs the whole program on it in a
 * temporary ProgramRun folder and asserts on exact text fragments of the header it reads back, so
 * any change in spacing or naming in the generator breaks these checks.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Events of a project delegate type and collections of a class type, converted as a user runs a file through Program.Main.
    public class EventConversionTests
    {
        /// <summary>
        /// Writes in/&lt;name&gt;.cs, converts that one file into the out folder and returns
        /// out/&lt;name&gt;.h, so the name passed must be the one the header is expected under, not
        /// necessarily the class name. The exit code from Run is ignored, so a failed conversion
        /// shows only as a failed read or failed assertions.
        /// </summary>
        static string ConvertFile(string name, string code)
        {
            using ProgramRun run = new();
            string source = run.Write("in/" + name + ".cs", code);
            run.Run("", source, Path.Combine(run.Folder, "out"));
            return run.Read("out/" + name + ".h");
        }

        [Fact]
        public void EventOfAProjectDelegateBecomesATangibleEventMember()
        {
            string header = ConvertFile("Stock",
                "using System;\nnamespace Shop\n{\n    public delegate void ChangedHandler(object sender, EventArgs e);\n    public class Stock\n    {\n" +
                "        public event ChangedHandler Changed;\n        public void Update()\n        {\n            Changed?.Invoke(this, EventArgs.Empty);\n        }\n    }\n}\n");

            // The event of a project delegate type becomes a shared pointer to a TangibleEvent of
            // that delegate, created in place, and not the comment saying it cannot be converted.
            Assert.Contains("std::shared_ptr<TangibleEvent<ChangedHandler>> Changed = std::make_shared<TangibleEvent<ChangedHandler>>();", header);
            Assert.DoesNotContain("This event cannot be converted", header);
            // The null-conditional Invoke in Update is expected as a loop over the listeners of
            // Changed.
            Assert.Contains("for (auto listener : Changed->listeners())", header);
        }

        [Fact]
        public void CollectionsOfAClassHoldSharedPointersAndTheirElementsUseArrows()
        {
            string header = ConvertFile("Library",
                "using System.Collections.Generic;\nnamespace Shop\n{\n    public class Book\n    {\n        public void AddAuthor(string name) { }\n    }\n" +
                "    public class Library\n    {\n        private Dictionary<string, Book> byName = new Dictionary<string, Book>();\n        public void Fill()\n        {\n" +
                "            var books = new List<Book> { new Book() };\n            books[0].AddAuthor(\"Ann\");\n            byName[\"x\"].AddAuthor(\"Bob\");\n" +
                "            var counts = new List<int>();\n        }\n    }\n}\n");

            // Class elements are wrapped in std::shared_ptr in both the vector and the map value
            // type, and the list initializer's new Book() becomes make_shared.
            Assert.Contains("std::vector<std::shared_ptr<Book>> { std::make_shared<Book>() }", header);
            Assert.Contains("std::unordered_map<std::wstring, std::shared_ptr<Book>> byName", header);
            // Indexing a class-typed list or map yields a pointer, so the member call after it
            // takes an arrow; string literals gain the L prefix.
            Assert.Contains("books[0]->AddAuthor(L\"Ann\");", header);
            Assert.Contains("byName[L\"x\"]->AddAuthor(L\"Bob\");", header);
            // An int list stays a plain value vector, so the wrapping depends on the element being
            // a class.
            Assert.Contains("std::vector<int>()", header);
        }

        [Fact]
        public void DelegateFieldsParametersAndLocalsAreStdFunctionValues()
        {
            string header = ConvertFile("Calc",
                "using System;\nnamespace Demo\n{\n    public delegate int Op(int x);\n    public class Calc\n    {\n        private Func<int, int> square;\n        private Op twice;\n" +
                "        public int Twice(int x) { return x * 2; }\n        public int Run(Op op, Func<int, int> f)\n        {\n            Op local = Twice;\n" +
                "            return op.Invoke(1) + f(2) + local(3);\n        }\n    }\n}\n");

            // Func<int, int> becomes a std::function with the same signature, and a project
            // delegate keeps its own name as a value type.
            Assert.Contains("std::function<int(int)> square", header);
            Assert.Contains("Op twice", header);
            // A method group assigned to a delegate local becomes a [&] lambda.
            Assert.Contains("Op local = [&]", header);
            // No delegate is held by pointer, so none of them is wrapped in a shared pointer and
            // calls on the op parameter never use an arrow.
            Assert.DoesNotContain("std::shared_ptr<", header);
            Assert.DoesNotContain("op->", header);
        }

        [Fact]
        public void MethodGroupHandlersAreBoundAsMembersOfTheirClassAndStaticOnesWithoutThis()
        {
            string header = ConvertFile("Form",
                "using System;\npublic class Button\n{\n    public event EventHandler Clicked;\n}\npublic class Form\n{\n    private Button button = new Button();\n" +
                "    public Form() { button.Clicked += OnClick; }\n    private void OnClick(object sender, EventArgs e) { }\n" +
                "    private static void Log(object sender, EventArgs e) { }\n    public static void Wire(Button b) { b.Clicked += Log; }\n}\n");

            // OnClick is an instance method, so std::bind gets this; Log is static, so it is bound
            // with no object. The two placeholders match the sender and e parameters of
            // EventHandler.
            Assert.Contains("std::bind(&Form::OnClick, this, std::placeholders::_1, std::placeholders::_2)", header);
            Assert.Contains("std::bind(&Form::Log, std::placeholders::_1, std::placeholders::_2)", header);
        }

        [Fact]
        public void ThisQualifiedHandlerIsSubscribedAsTheUnqualifiedOne()
        {
            string header = ConvertFile("Form",
                "using System;\npublic class Form\n{\n    public event EventHandler Clicked;\n" +
                "    public Form() { Clicked += this.OnClicked; }\n    public void Swap() { Clicked += new EventHandler(this.OnClicked); Clicked -= this.OnClicked; }\n    private void OnClicked(object sender, EventArgs e) { }\n}\n");

            // The this-qualified handler, also when wrapped in new EventHandler(...), is added
            // under the bare key L"OnClicked", and removeListener is given only that key.
            Assert.Contains("Clicked->addListener(L\"OnClicked\", std::bind(&Form::OnClicked, this, std::placeholders::_1, std::placeholders::_2));", header);
            Assert.Contains("Clicked->removeListener(L\"OnClicked\");", header);
            // Neither this-qualified spelling may leak into the output as a member pointer or as a
            // call.
            Assert.DoesNotContain("&this::", header);
            Assert.DoesNotContain("this->OnClicked", header);
        }
    }
}
