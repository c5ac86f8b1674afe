/*
 * Exercises the passes that record types, their bases and their members before conversion, and the
 * merging of partial types spread over files. The tests share the MemberRegistry and ScopeStack
 * singletons. Gather fills the registry from a source. EnterType then opens a file, the Demo
 * namespace and one class, so that lookups of bare member names resolve against that class. The
 * Animals source combines a base class, an enum, a derived class with fields that each probe a
 * rule, and a class split into two partial halves.
 */
using System.Text;
using CSharpToCPlusLogic;
using CSharpToCPlusLogic.Generators.Enums;
using CSharpToCPlusPlus;

namespace CSharpToCPlusConsole.Tests
{
    // Stage 2: the four gathering passes (after clean-up, as the program runs them) and the partial types of a folder.
    public class GatheringTests
    {
        /// <summary>
        /// In Dog, count and sizes are static, first is initialised from an indexer, delete is a
        /// C++ keyword, and the event and the override give an event and an own method. Part is
        /// declared twice so its two halves can be checked as one type.
        /// </summary>
        private const string Animals = """
            using System;

            namespace Demo
            {
                public class Animal
                {
                    public virtual string Speak() { return "..."; }
                }

                public enum Color { Red, Green, Blue }

                public class Dog : Animal
                {
                    private int age;
                    private static int count;
                    private static int[] sizes = { 1, 2 };
                    private int first = sizes[0];
                    private int delete;
                    public string Name { get; set; }
                    public event EventHandler Barked;

                    public override string Speak()
                    {
                        return "Woof";
                    }
                }

                public partial class Part
                {
                    public int A;
                }

                public partial class Part
                {
                    public int B;
                }
            }
            """;

        /// <summary>
        /// Runs the same gathering used by the other test classes through ProgramRun, so these
        /// assertions see the registry as the program builds it.
        /// </summary>
        private static void Gather(string source) => ProgramRun.Gather(source);

        /// <summary>
        /// Opens scopes in the order file, namespace, type; the namespace is fixed to Demo, so this
        /// only fits types declared there. The nulls and ClassType are passed as they stand
        /// whatever the entered type is.
        /// </summary>
        private static void EnterType(string name)
        {
            ScopeStack.Instance.BeginFile(true, "");
            ScopeStack.Instance.BeginNamespace("Demo");
            ScopeStack.Instance.BeginType(name, null, null, TypeKind.ClassType, null);
        }

        [Fact]
        public void PassesRecordTypesWithTheirBasesAndMembers()
        {
            Gather(Animals);
            MemberRegistry registry = MemberRegistry.Instance;

            var dog = registry.FindType("Demo.Dog");
            Assert.NotNull(dog);
            Assert.Equal("Animal", dog.BaseClass?.Name);
            Assert.Null(registry.FindType("Demo.Animal").BaseClass);
            Assert.Equal(TypeKind.EnumType, registry.FindType("Demo.Color")?.Kind);
            Assert.Equal(["Red", "Green", "Blue"], registry.FindType("Demo.Color").MemberNames);
            // Both halves of Part resolve to the same registered object, reachable by full or bare
            // name.
            Assert.Same(registry.FindType("Demo.Part"), registry.FindType("Part"));

            EnterType("Dog");
            Assert.True(registry.TryGetVariable("age", out string ageType, out _));
            Assert.Equal("int", ageType);
            Assert.False(registry.FindVariable("age", out _, out _).IsStatic);
            Assert.True(registry.FindVariable("count", out _, out _).IsStatic);
            Assert.True(registry.TryGetVariable("first", out string firstType, out _)); // '[' after '=' is no array suffix
            Assert.Equal("int", firstType);
            Assert.True(registry.TryGetVariable("@delete", out _, out _)); // the clean-up escapes C++ keywords
            Assert.True(registry.TryGetVariable("Name", out _, out _));
            Assert.True(registry.HasEvent("Barked"));
            Assert.True(registry.HasOwnMethod("Speak"));

            // Entering Part after Dog: fields from both halves are found, and Dog's event is not,
            // so variable and event lookups follow the current type.
            EnterType("Part");
            Assert.True(registry.TryGetVariable("A", out _, out _));
            Assert.True(registry.TryGetVariable("B", out _, out _));
            Assert.False(registry.HasEvent("Barked"));
        }

        [Fact]
        public void StatementSnippetsAreToldFromFilesWithTypes()
        {
            // Cleans the source with the same flags as the snippet conversion before asking
            // whether it is bare statements.
            static bool IsStatements(string source) => SourceInfoPass.IsStatementSnippet(Cleaner.Clean(source, out _, true, false, "", false));

            // Declarations and a loop with no enclosing type count as statements; a namespace, a
            // class or an attribute-marked class does not.
            Assert.True(IsStatements("int total = 0;\nfor (int i = 0; i < 3; i++)\n    total += i;\n"));
            Assert.False(IsStatements(Animals));
            Assert.False(IsStatements("namespace Demo\n{\n    public class Box\n    {\n        public int Size;\n    }\n}\n"));
            Assert.False(IsStatements("[Serializable]\npublic class Box\n{\n}\n"));
        }

        [Fact]
        public void PartialTypeCollectorMergesThePartsOfAType()
        {
            ConversionPipeline.BeginConversion(false);
            string first = Cleaner.Clean("using System;\n\nnamespace Demo\n{\n    public partial class Part : IDisposable\n    {\n        public int A;\n        public void Dispose() { }\n    }\n\n    public class Other\n    {\n    }\n}\n", out _, false, false, "First.cs", false);
            string second = Cleaner.Clean("namespace Demo\n{\n    public partial class Part : Base\n    {\n        public int B;\n    }\n}\n", out _, false, false, "Second.cs", false);
            Dictionary<string, TypeDeclarationInfo> partialTypes = [];

            // CollectPartialTypes cuts each partial type out of the source passed by ref, stores
            // it in the shared dictionary under its full name, and reports whether the file had
            // parts and whether it had nothing else. First still holds Other, so firstOnlyParts is
            // false; Second holds only Part, so secondOnlyParts is true.
            PartialTypeCollector.CollectPartialTypes(ref first, "out", Encoding.UTF8, partialTypes, out bool firstHasParts, out bool firstOnlyParts);
            PartialTypeCollector.CollectPartialTypes(ref second, "out", Encoding.UTF8, partialTypes, out bool secondHasParts, out bool secondOnlyParts);

            Assert.True(firstHasParts && secondHasParts);
            Assert.False(firstOnlyParts);
            Assert.True(secondOnlyParts);
            Assert.DoesNotContain("Part", first);
            Assert.Contains("class Other", first);
            // Build joins the stored halves into one declaration and returns the folder given at
            // collection time. The base list puts Base before IDisposable though they came from
            // different files, and members keep file order, A before B.
            string merged = Assert.Single(partialTypes, entry => entry.Key == "Demo.Part").Value.Build("Demo.Part", out string folder, out _);
            Assert.Equal("out", folder);
            Assert.Matches(@"partial class Part\s*:\s*Base, IDisposable", merged); // the base class goes first
            Assert.True(merged.IndexOf("public int A;") < merged.IndexOf("public int B;"));
            Assert.Contains("namespace Demo", merged);
        }
    }
}
