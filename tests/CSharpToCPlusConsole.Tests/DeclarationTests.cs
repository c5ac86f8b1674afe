/*
 * Tests the parts the converter's main pass relies on. StatementSupport classifies a C# line by
 * kind, SourceInfoPass tells loose statements from type declarations, MemberRegistry holds the
 * gathered members and rewrites references to them, and ScopeStack tracks the namespace, nested
 * types and templates in progress. The registry test needs Gather to read the Account source
 * first, and the scope must then be entered in order (file, namespace, type, member) before its
 * lookups run. The remaining tests convert whole sources and check declarations in the header.
 */
using CSharpToCPlusLogic;
using CSharpToCPlusLogic.Generators.Enums;
using CSharpToCPlusPlus;
using ICSharpCode.CodeConverter.Util.Completion;

namespace CSharpToCPlusConsole.Tests
{
    public class DeclarationTests
    {
        /// <summary>
        /// Account holds a field named delete, a static readonly field, an auto property, an event
        /// and a method named register, so both a field and a method clash with C++ keywords.
        /// </summary>
        private const string Account = @"using System;

namespace Demo
{
    public class Account
    {
        private int total;
        private int delete;
        public static readonly int Limit = 100;
        public string Name { get; set; }
        public event EventHandler Changed;

        public void register(int amount)
        {
            total = total + amount;
        }

        public int Sum()
        {
            return total;
        }
    }
}
";

        private static void Gather(string source) => ProgramRun.Gather(source);

        [Fact]
        public void StatementSupportClassifiesLinesAsTheMainPassAsks()
        {
            // (line, the line opens a block) as the main pass classifies it inside class Account
            var expected = new (string Line, bool SpansBlock, LineType Kind)[]
            {
                ("public class Account : Base, IDisposable", true, LineType.ClassHeader),
                ("public void Deposit(int amount)", true, LineType.StandardMethodHeader),
                ("public Account(string name)", true, LineType.ConstructorMethodHeader),
                ("public string Name", true, LineType.PropertyMethodHeader),
                ("public string Name { get; set; }", false, LineType.PropertyMethodHeader),
                ("private int balance = 0;", false, LineType.FieldDeclaration),
                ("[NonSerialized] private List<string> names;", false, LineType.FieldDeclaration),
                ("public event EventHandler Changed;", false, LineType.EventDeclaration),
                ("public delegate void Handler(int x);", false, LineType.DelegateDeclaration),
                ("public abstract void Run();", false, LineType.StandardMethodHeader),
                ("Console.WriteLine(balance);", false, LineType.MethodLogic),
                ("balance = total;", false, LineType.MethodLogic),
            };
            // The second argument says whether the line opens a block. The same property text
            // counts as a property header either way, and an abstract method without a body still
            // counts as a method header. The line is the assertion message, so a failure shows
            // which line was misclassified.
            foreach (var (line, spansBlock, kind) in expected)
                Assert.True(kind == StatementSupport.GetLineType(line, spansBlock, "Account", false, out _), line);

            // A tuple-typed field sets the out flag, which the loop above discards.
            StatementSupport.GetLineType("private (int, string) pair;", false, "Account", false, out bool hasTupleType);
            Assert.True(hasTupleType);
        }

        [Fact]
        public void TopLevelStatementsAreToldFromTypeDeclarations()
        {
            // Statements with no type around them make a snippet. A class, with or without an
            // attribute above it or a namespace around it, does not.
            Assert.True(SourceInfoPass.IsStatementSnippet("int count = 5;\nConsole.WriteLine(count);\n"));
            Assert.False(SourceInfoPass.IsStatementSnippet("[Serializable]\npublic class Account\n{\n}\n"));
            Assert.False(SourceInfoPass.IsStatementSnippet(Account));
        }

        [Fact]
        public void MemberRegistryAnswersLookupsAndRewritesReferences()
        {
            // Gather fills MemberRegistry.Instance from Account, and the lookups below read that
            // shared state.
            Gather(Account);
            MemberRegistry registry = MemberRegistry.Instance;

            // the main pass enters the namespace and the class, then the method and its parameter
            ScopeStack.Instance.BeginFile(true, "");
            ScopeStack.Instance.BeginNamespace("Demo");
            ScopeStack.Instance.PushType("Account", null, null, TypeKind.ClassType, false, false, new List<string>(), false, "");
            ScopeStack.Instance.EnterMember("public void register(int amount)");
            // amount is added as a local of register, so FindVariable reports it as not a field,
            // while total, gathered from the class, is a field.
            registry.AddLocalVariable("amount", "int", false, 1, true, "", "", false, false, false, false, "int", false, true);

            Assert.Equal("Demo.Account", registry.CurrentType?.QualifiedName);
            Assert.Equal(TypeKind.ClassType, registry.FindType("Account").Kind);
            Assert.Equal("int", registry.FindVariable("total", out bool isField, out string declaringType)._g263);
            Assert.True(isField);
            Assert.Equal("Demo.Account", declaringType);
            registry.FindVariable("amount", out bool amountIsField, out _);
            Assert.False(amountIsField);
            // The property Name is found as a variable and not as a method, while Sum is found as
            // a method with its return type.
            Assert.NotNull(registry.FindVariable("Name", out _, out _));
            var limit = registry.FindVariable("Limit", out _, out _);
            Assert.True(limit.IsStatic && limit.IsReadOnly && !registry.FindVariable("total", out _, out _).IsStatic);
            Assert.True(registry.IsMethod("Sum"));
            Assert.Equal("int", registry.FindMethod("Sum").ReturnType);
            Assert.False(registry.IsMethod("Name"));
            Assert.True(registry.HasEvent("Changed"));

            // 'delete' and 'register' are C++ keywords (the clean-up wrote them '@delete', '@register'): references and calls take the new names
            var converter = new ConverterData();
            // insertIndex starts at -1 and is passed by reference to every rewrite below, all of
            // which share one new ConverterData.
            int insertIndex = -1;
            string line = "@delete = @delete + total;";
            registry.ConvertFieldReferences(ref line, "Account", false, null, 0, ref insertIndex, converter);
            // Only the '@' forms are renamed, and total, an ordinary field name, is left as
            // written.
            Assert.Equal("delete_Renamed = delete_Renamed + total;", line);

            line = "@register(amount); Sum();";
            registry.ConvertMethodCalls(ref line, "Account", false, null, 0, ref insertIndex, converter);
            Assert.Equal("register_Renamed(amount); Sum();", line);

            // a local hides the field of the same name
            registry.AddLocalVariable("total", "int", false, 1, false, "", "", false, false, false, false, "int", false, true);
            line = "total = 1;";
            registry.ConvertFieldReferences(ref line, "Account", false, null, 0, ref insertIndex, converter);
            // Now that total is also a local of the method, the line comes back unchanged.
            Assert.Equal("total = 1;", line);
        }

        [Fact]
        public void ScopeStackKeepsNestedTypesAndTheirTemplates()
        {
            ScopeStack scope = ScopeStack.Instance;
            scope.BeginFile(true, "");
            scope.BeginNamespace("Demo");
            // Outer takes T and derives from Base<T> and IDisposable. Inner, nested in it, takes
            // U, and each type carries its own template declaration string.
            scope.PushType("Outer", new List<string> { "T" }, null, TypeKind.ClassType, false, false, new List<string> { "Base<T>", "IDisposable" }, false, "template<typename T>");
            scope.PushType("Inner", new List<string> { "U" }, null, TypeKind.ClassType, false, false, new List<string>(), false, "template<typename U>");

            Assert.Equal("Demo.Outer.Inner", scope.CurrentTypeFullName);
            Assert.Equal("Inner", scope._g1908());
            Assert.Equal(2, scope.ClassNestingDepth);
            Assert.Equal("template<typename U>", scope.CurrentTemplateDeclaration);
            Assert.True(scope.IsInsideTemplate);
            // The prefix spells every enclosing type with its template parameters, outermost
            // first, and ends in ::.
            Assert.Equal("Outer<T>::Inner<U>::", scope.QualifiedScopePrefix);
            Assert.True(scope._g1895("T"));
            Assert.False(scope._g1893("T"));

            scope.EndType();
            Assert.Equal("Outer", scope._g1908());
            Assert.Equal("template<typename T>", scope.CurrentTemplateDeclaration);
            // After EndType the scope is Outer again with its own template declaration, and the
            // base name is the first listed base without its type argument.
            Assert.Equal("Base", scope.CurrentBaseTypeName);

            scope.EndType();
            Assert.False(scope.IsInsideTemplate);
            // Popping the last type leaves no template and an empty type name, even though the
            // namespace Demo was begun.
            Assert.Equal("", scope.CurrentTypeFullName);
        }

        [Fact]
        public void AnExplicitInterfaceImplementationBecomesAPlainMember()
        {
            string header = ProgramRun.ConvertFile("X", "namespace Demo\n{\n    public interface IShape { double Area(); int Count { get; } }\n    public class Sq : IShape\n    {\n" +
                "        double IShape.Area() { return 1; }\n        int IShape.Count { get { return 2; } }\n    }\n}\n");

            // IShape.Area and IShape.Count lose the interface prefix and become overriding
            // members, the get-only property becoming a const getCount.
            Assert.Contains("double Area() override", header);
            Assert.Contains("int getCount() const override", header);
            Assert.DoesNotContain("IShape::", header);
        }

        [Fact]
        public void AnAutoPropertyInitializerTakesTheCppTypeAsAFieldInitializerDoes()
        {
            string header = ProgramRun.ConvertFile("P", "using System.Collections.Generic;\nnamespace Demo\n{\n    public class Sq\n    {\n        public List<int> Items { get; set; } = new List<int>();\n    }\n}\n");

            // The initializer new List<int>() is written with the C++ type std::vector<int>, as a
            // field initializer would be.
            Assert.Contains("std::vector<int> Items = std::vector<int>();", header);
        }

        [Fact]
        public void StructParametersAreConstReferencesAndEnumParametersValues()
        {
            string header = ProgramRun.ConvertFile("D", "namespace Demo\n{\n    public struct Point { public int X; public Point(int x) { X = x; } }\n    public enum Mode { Off, On }\n" +
                "    public class D\n    {\n        public int Plot(Point p, Mode m, int k) { return k; }\n        public int Use() { return Plot(new Point(1), Mode.On, 2); }\n" +
                "        public void Move(ref Point p, out Mode m) { m = Mode.On; }\n    }\n}\n");

            // Point is a struct, so a by-value Point becomes a const reference. Mode is an enum
            // and int is a primitive, so both stay by value, and ref and out parameters become
            // plain references.
            Assert.Contains("int Plot(const Point& p, Mode m, int k)", header);
            Assert.Contains("void Move(Point& p, Mode& m)", header);
        }

        [Fact]
        public void AStringArrayCreationBecomesAVectorOfStrings()
        {
            string header = ProgramRun.ConvertFile("S", "namespace Demo\n{\n    public class S\n    {\n        public void Make(int n)\n        {\n" +
                "            string[] names = new string[n];\n        }\n    }\n}\n");

            // The array size n becomes the vector's constructor argument.
            Assert.Contains("std::vector<std::wstring> names = std::vector<std::wstring>(n);", header);
        }

        [Fact]
        public void ANestedEnumNamedWithItsClassIsAValueType()
        {
            string code = "namespace Demo\n{\n    public class Outer\n    {\n        public enum Mode { A, B }\n    }\n" +
                "    public class F\n    {\n        public Outer.Mode Pick(Outer.Mode m) { return m; }\n    }\n}\n";

            Assert.Contains("Outer::Mode Pick(Outer::Mode m)", ProgramRun.ConvertFile("F", code));
            // The same signature comes out with UseSmartPointers=false, so the nested enum is not
            // treated as a class under either setting.
            Assert.Contains("Outer::Mode Pick(Outer::Mode m)", ProgramRun.ConvertFile("F", code, "UseSmartPointers=false"));
        }
    }
}
