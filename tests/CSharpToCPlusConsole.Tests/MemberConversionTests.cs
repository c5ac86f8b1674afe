/*
 * Runs C# snippets about constructors, properties, uses of properties, base-class fields,
 * interfaces and foreach loops through the converter, then checks the generated C++ text. Four
 * tests use the Convert helper: it writes the snippet into a ProgramRun folder, runs it,
 * optionally with an options file, and reads the header or the .cpp back with line endings
 * normalised to \n. The rest call ProgramRun.ConvertFile directly. The shared Properties source
 * feeds two tests, one that checks declarations and one that checks call sites, the second also
 * under UseDeclspecProperties.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Constructors and properties, through the program as a user runs it.
    public class MemberConversionTests
    {
        /// <summary>
        /// Box holds three property shapes: an auto-property with a private setter and an
        /// initializer, a property with explicit accessors over the field size, and a plain get/set
        /// auto-property. User's Run reads, assigns and compound-assigns them, so declarations and
        /// call sites come from the same text.
        /// </summary>
        private const string Properties = "namespace Demo\n{\n    public class Box\n    {\n        private int size;\n        public int Count { get; private set; } = 7;\n        public int Size\n        {\n            get { return size; }\n            set { size = value; }\n        }\n        public int Simple { get; set; }\n    }\n    public class User\n    {\n        public void Run(Box b)\n        {\n            b.Size = 5; // set\n            int x = b.Size;\n            b.Size += x;\n            b.Size *= x + 1;\n            b.Simple = 3;\n            int y = b.Count;\n        }\n    }\n}\n";

        /// <summary>
        /// Writes code to A.cs, converts it into an out folder and returns the named output file
        /// with \r\n turned into \n, so expected strings can use \n alone. output is A.h by
        /// default, or A.cpp when the options put definitions in a separate file.
        /// </summary>
        private static string Convert(ProgramRun run, string code, string options = null, string output = "A.h")
        {
            string source = run.Write("A.cs", code);
            // When options is given, it is written to a.opt and its path becomes the fourth Run
            // argument. Otherwise Run gets only the source and the output folder.
            var (exitCode, _) = options == null
                ? run.Run("", source, Path.Combine(run.Folder, "out"))
                : run.Run("", source, Path.Combine(run.Folder, "out"), run.Write("a.opt", options));
            // A non-zero exit code fails the test here, before any output file is read.
            Assert.Equal(0, exitCode);
            return run.Read(Path.Combine("out", output)).Replace("\r\n", "\n");
        }

        [Fact]
        public void BaseAndThisInitializersGoToTheMemberInitializerList()
        {
            // Circle has one constructor chained to its base class and one chained to another
            // Circle constructor, so both initializer kinds must reach the member initializer
            // list.
            const string code = "namespace Demo\n{\n    public class Shape\n    {\n        public Shape(string n) { }\n    }\n    public class Circle : Shape\n    {\n        private double radius;\n        public Circle(double r) : base(\"circle\") { radius = r; }\n        public Circle() : this(1.0) { }\n    }\n}\n";
            using ProgramRun run = new();
            string header = Convert(run, code);
            // The base call names the C++ base class Shape, and the string argument becomes the
            // wide literal L"circle".
            Assert.Contains("Circle(double r) : Shape(L\"circle\")\n        {\n            radius = r;\n        }", header);
            // this(1.0) becomes a delegating constructor that names Circle itself.
            Assert.Contains("Circle() : Circle(1.0)\n        {\n        }", header);
            Assert.DoesNotContain("No base class", header);

            using ProgramRun separate = new();
            // With SeparateHeaderFiles=true in the options file, constructor bodies go to A.cpp,
            // so the initializer lists are checked there with the Circle:: qualification.
            string source = Convert(separate, code, "SeparateHeaderFiles=true\n", "A.cpp");
            Assert.Contains("Circle::Circle(double r) : Shape(L\"circle\")", source);
            Assert.Contains("Circle::Circle() : Circle(1.0)", source);

            // 'this.' assignments of parameters move to the list; one that reads a member or needs converting stays in the body, and so do the rest
            using ProgramRun members = new();
            header = Convert(members, "using System.Collections.Generic;\nnamespace Demo\n{\n    public class Span\n    {\n        private int low;\n        private int high;\n        private List<int> items;\n" +
                "        public Span(int h, int w)\n        {\n            this.high = h;\n            this.low = high - w;\n        }\n        public Span()\n        {\n            this.items = new List<int>();\n        }\n    }\n}\n");
            // h is a parameter, so it goes to the list as high(h). The assignment that reads the
            // member high stays in the body, and its this. becomes this->.
            Assert.Contains("Span(int h, int w) : high(h)\n        {\n            this->low = high - w;\n        }", header);
            // new List<int>() becomes std::vector<int>() and stays in the body, so this
            // constructor gets no initializer list at all.
            Assert.Contains("Span()\n        {\n            this->items = std::vector<int>();\n        }", header);
        }

        [Fact]
        public void AutoPropertyWithPrivateSetterGetsItsFieldAndAccessorsTheirSections()
        {
            using ProgramRun run = new();
            string header = Convert(run, Properties);
            // The auto-property Count becomes a private field of the same name that keeps the
            // initializer 7.
            Assert.Contains("    private:\n        int Count = 7;", header);
            // Its getter is public and const, while its private setter opens a private section of
            // its own.
            Assert.Contains("    public:\n        int getCount() const\n", header);
            Assert.Contains("    private:\n        void setCount(", header);
            Assert.Contains("    public:\n        int getSize() const\n", header);
            // No C# access modifier may be left in front of a member; access shows only through
            // the section labels.
            Assert.DoesNotContain("public int", header);
            Assert.DoesNotContain("private void", header);
        }

        [Fact]
        public void PropertyUsesCallTheGetterAndSetterUnlessTheyStayFieldsOrDeclspecProperties()
        {
            using ProgramRun run = new();
            string header = Convert(run, Properties);
            // Whether a member is reached with . or -> is not fixed here, so each pattern accepts
            // either.
            Assert.Matches(@"b(\.|->)setSize\(5\); // set", header);
            Assert.Matches(@"int x = b(\.|->)getSize\(\);", header);
            // b.Size += x expands to a setter call on the getter's value plus x. For *= the right
            // side is parenthesised, so x + 1 keeps its grouping.
            Assert.Matches(@"b(\.|->)setSize\(b(\.|->)getSize\(\) \+ x\);", header);
            Assert.Matches(@"b(\.|->)setSize\(b(\.|->)getSize\(\) \* \(x \+ 1\)\);", header);
            Assert.Matches(@"int y = b(\.|->)getCount\(\);", header);
            // Simple has no accessor bodies and no modifiers, so it stays a field initialised to 0
            // and is assigned directly.
            Assert.Contains("int Simple = 0;", header);
            Assert.Matches(@"b(\.|->)Simple = 3;", header);

            using ProgramRun declspec = new();
            // With UseDeclspecProperties=true, Size is declared through __declspec(property(...))
            // naming its accessors, and its uses keep the plain member syntax.
            string declspecHeader = Convert(declspec, Properties, "UseDeclspecProperties=true\n");
            Assert.Contains("__declspec(property(get=getSize, put=setSize)) Size;", declspecHeader);
            Assert.Matches(@"b(\.|->)Size = 5; // set", declspecHeader);
            Assert.Matches(@"int x = b(\.|->)Size;", declspecHeader);
        }

        [Fact]
        public void FieldsOfAProjectBaseClassConvertInDerivedClassesAsInTheBaseClass()
        {
            // Ring derives from Circle and Circle from Shape, and both come before Shape in the
            // text. The field conversions must therefore come from Shape even though Shape is read
            // after its derived classes.
            const string code = "using System.Collections.Generic;\nnamespace Demo\n{\n    public class Node\n    {\n        public void Touch() { }\n    }\n    public class Ring : Circle\n    {\n        public void Spin() { items.Add(3); }\n    }\n    public class Circle : Shape\n    {\n        public void Grow() { register = 3; items.Add(2); node.Touch(); }\n    }\n    public class Shape\n    {\n        protected int register;\n        protected List<int> items = new List<int>();\n        protected Node node = new Node();\n    }\n}\n";
            using ProgramRun run = new();
            string header = Convert(run, code);
            // The field register is renamed to register_Renamed, and its uses in Circle follow the
            // new name.
            Assert.Contains("int register_Renamed = 0;", header);
            // In Circle, items.Add becomes push_back, and node, a class-typed field, is reached
            // through ->.
            Assert.Contains("register_Renamed = 3;\n            items.push_back(2);\n            node->Touch();", header);
            // Ring reaches items two inheritance levels down and still gets push_back.
            Assert.Contains("items.push_back(3);", header);
            Assert.DoesNotContain("register = 3", header);
            Assert.DoesNotContain("items.Add", header);
        }

        [Fact]
        public void InterfacePropertiesBecomePureVirtualAccessors()
        {
            const string code = "namespace Demo\n{\n    public interface ICounter\n    {\n        int Count { get; }\n        string Name { get; set; }\n        void Reset();\n    }\n}\n";
            string header = ProgramRun.ConvertFile("ICounter", code).Replace("\r\n", "\n");
            // Count has only a getter, so only a const getCount is declared. Name has both
            // accessors and also gets setName taking a const std::wstring&. The method Reset stays
            // pure virtual beside them.
            Assert.Contains("    public:\n        virtual int getCount() const = 0;\n        virtual std::wstring getName() const = 0;\n        virtual void setName(const std::wstring& value) = 0;\n        virtual void Reset() = 0;", header);
            Assert.DoesNotContain("{get;", header);
        }

        [Fact]
        public void VirtualAutoPropertyBecomesAFieldLikeAPlainOne()
        {
            const string code = "namespace Demo\n{\n    public class B\n    {\n        public virtual string Name { get; set; }\n    }\n}\n";
            // A virtual auto-property converts like a non-virtual one: a public std::wstring field
            // with an empty wide-string initializer and no virtual keyword.
            string header = ProgramRun.ConvertFile("B", code).Replace("\r\n", "\n");
            Assert.Contains("    public:\n        std::wstring Name = L\"\";", header);
            Assert.DoesNotContain("virtual", header);
        }

        [Fact]
        public void AutoPropertyImplementingAnInterfaceGetsItsBackingField()
        {
            const string code = "namespace Demo\n{\n    public interface INamed { string Name { get; set; } }\n    public class A : INamed\n    {\n        public string Name { get; set; }\n    }\n    public class C : INamed\n    {\n        string INamed.Name { get; set; }\n    }\n}\n";
            string header = ProgramRun.ConvertFile("A", code).Replace("\r\n", "\n");
            // A implements INamed.Name implicitly and C explicitly. Both must give the same
            // private backing field followed by a public getter.
            Assert.Contains("class A : public INamed\n    {\n    private:\n        std::wstring Name = L\"\";\n\n    public:\n        std::wstring getName() const", header);
            Assert.Contains("class C : public INamed\n    {\n    private:\n        std::wstring Name = L\"\";\n\n    public:\n        std::wstring getName() const", header);
        }

        [Fact]
        public void PropertyUsedInsideItsOwnClassCallsTheGetterAndSetter()
        {
            // P reads its property Name bare, inside a concatenation and through another P, and
            // assigns it bare, so every form of use inside the declaring class is covered.
            const string code = "public class P\n{\n    private string name = \"x\";\n    public string Name { get { return name; } set { name = value; } }\n    public string A() { return Name; }\n    public string B() { return \"n: \" + Name; }\n    public string E(P other) { return other.Name; }\n    public void F() { Name = \"y\"; }\n}\n";
            string header = ProgramRun.ConvertFile("P", code);
            Assert.Contains("return getName();", header);
            Assert.Contains("return L\"n: \" + getName();", header);
            // other is a class-typed parameter, so its getter is reached through ->.
            Assert.Contains("return other->getName();", header);
            Assert.Contains("setName(L\"y\");", header);
        }

        [Fact]
        public void ForeachVariablesOfAClassTypeUseArrowsAndDictionaryPairsTheirMembers()
        {
            // Two loops name the element type and two use var, over a List<Item> and over a
            // Dictionary<string, Item>. The element type must come from the declaration in some
            // loops and from the collection in the others.
            const string code = "using System.Collections.Generic;\npublic class Item\n{\n    public int Weight;\n    public string Label { get; set; }\n}\npublic class Bag\n{\n    private List<Item> items = new List<Item>();\n    private Dictionary<string, Item> byName = new Dictionary<string, Item>();\n    public string M()\n    {\n        int total = 0;\n        string text = \"\";\n        foreach (Item item in items) total += item.Weight;\n        foreach (var each in items) total += each.Weight;\n        foreach (KeyValuePair<string, Item> pair in byName) text += pair.Key + pair.Value.Label;\n        foreach (var entry in byName) text += entry.Key + entry.Value.Label;\n        return text;\n    }\n}\n";
            string header = ProgramRun.ConvertFile("Bag", code);
            Assert.Contains("total += item->Weight;", header);
            Assert.Contains("total += each->Weight;", header);
            // A dictionary pair's Key and Value become first and second. second holds an Item, so
            // its member takes ->.
            Assert.Contains("text += pair.first + pair.second->Label;", header);
            Assert.Contains("text += entry.first + entry.second->Label;", header);
        }

        [Fact]
        public void ForeachOverADictionarysValuesOrKeysReadsThePairsSecondOrFirst()
        {
            const string code = "using System.Collections.Generic;\npublic class Item\n{\n    public int Weight;\n}\npublic class Form\n{\n    private Dictionary<string, Item> items = new Dictionary<string, Item>();\n    public int Total()\n    {\n        int total = 0;\n        foreach (Item v in items.Values)\n            total += v.Weight;\n        foreach (string k in items.Keys)\n            total += k.Length;\n        if (total > 0)\n        {\n            foreach (string k in items.Keys)\n                total -= k.Length;\n        }\n        return total;\n    }\n}\n";
            string header = ProgramRun.ConvertFile("Form", code);
            // .Values and .Keys are dropped from the loop header, so the loop runs over the
            // dictionary's pairs.
            Assert.Contains("for (auto v : items)", header);
            // Each use of the variable then reads .second for values and .first for keys.
            Assert.Contains("total += v.second->Weight;", header);
            // k.Length on the key string becomes .length() after .first.
            Assert.Contains("total += k.first.length();", header);
            Assert.Contains("total -= k.first.length();", header); // a loop variable goes out of scope with its loop: a later 'k' is read once
        }

        [Fact]
        public void MemberOfACallResultOfAClassTypeTakesAnArrow()
        {
            const string code = "public class Item\n{\n    public int Weight;\n    public Item Self() { return this; }\n    public int Heavier() { return Self().Weight + 1; }\n    public int Other(Item o) { return o.Self().Weight; }\n}\n";
            string header = ProgramRun.ConvertFile("Item", code);
            // Self returns an Item, a class type, so a member read off its call result takes ->,
            // whether Self is called bare or through the parameter o.
            Assert.Contains("return Self()->Weight + 1;", header);
            Assert.Contains("return o->Self()->Weight;", header);
        }
    }
}
