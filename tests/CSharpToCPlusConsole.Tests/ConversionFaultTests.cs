/*
 * Converts small classes through ProgramRun.ConvertFile and checks the header text for is
 * patterns, members named after C++ keywords, switch expressions, and indexers whose setter comes
 * first. One test also calls Cleaner.Clean directly to see the C# it passes on.
 */
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole.Tests
{
    // Faults found in the C++ that whole conversions gave, each checked through Program.Main as a user runs it.
    public class ConversionFaultTests
    {
        private static string Convert(string className, string code) => ProgramRun.ConvertFile(className, code);

        [Fact]
        public void IsPatternsLeaveWordsThatContainIsWholeAndNegatedNullBecomesNotEqual()
        {
            string header = Convert("Flags",
                "public class Flags\n{\n    public bool Run(bool isForRange, object x, string registry)\n    {\n" +
                "        if (isForRange && x is not null)\n        {\n            return registry is null;\n        }\n        return false;\n    }\n}\n");

            // isForRange starts with "is" but is left whole, and only the is not null pattern
            // becomes != nullptr.
            Assert.Contains("if (isForRange && x != nullptr)", header);
            Assert.Contains("return registry == nullptr;", header);
            Assert.DoesNotContain("is ", header);
        }

        [Fact]
        public void MemberNamedAfterACppKeywordIsRenamedInItsHeaderAndItsCalls()
        {
            // register is called in three ways: through this, unqualified, and on a Counter from
            // another class. Each call must take the new name, and so must the parameter typename.
            string header = Convert("Counter",
                "public class Counter\n{\n    public int register(int typename)\n    {\n        return typename;\n    }\n\n" +
                "    public int Twice(int x)\n    {\n        return this.register(x) + register(x);\n    }\n}\n\n" +
                "public class User\n{\n    public int Call(Counter c)\n    {\n        return c.register(5);\n    }\n}\n");

            Assert.Contains("int register_Renamed(int typename_Renamed)", header);
            Assert.Contains("return typename_Renamed;", header);
            Assert.Contains("return this->register_Renamed(x) + register_Renamed(x);", header);
            Assert.Contains("register_Renamed(5);", header);
            Assert.DoesNotContain("@", header);
        }

        [Fact]
        public void SwitchExpressionTemporaryIsDeclaredInCSharpByTheCleanUpAndConvertedLikeAnyLocal()
        {
            const string code = "public class Sizes\n{\n    public long Size(int n)\n    {\n        long s = n switch\n        {\n" +
                "            1 => 10L,\n            _ => 20L\n        };\n        return s;\n    }\n}\n";

            ConversionPipeline.BeginConversion(true);
            // Clean rewrites the switch expression into a declared local before conversion, and
            // the header then converts that local like any other long.
            string cleaned = Cleaner.Clean(code, out _, true, false, "Sizes.cs", false);
            Assert.Contains("        long switchResult", cleaned); // the name is numbered on from the last switch expression

            string header = Convert("Sizes", code);
            // The backreference \1 forces the declaration, the first arm's assignment and the
            // initializer of s to use the same generated name, whatever its number. long becomes
            // long long.
            Assert.Matches(@"(?s)long long (switchResult\d*);.*\1 = 10L;.*long long s = \1;", header);
        }

        [Fact]
        public void IndexerWithItsSetterFirstBecomesTheOperatorItsGetterGives()
        {
            string header = Convert("Bag", "public class Bag\n{\n    private int[] items = new int[4];\n    public int this[int i]\n    {\n" +
                "        set\n        {\n            items[i] = value;\n        }\n        get\n        {\n            return items[i];\n        }\n    }\n}\n");

            // The getter body becomes the body of operator[], which returns int& and so serves
            // both reads and writes. The setter's assignment from value is dropped.
            Assert.Matches(@"int& operator \[\]\(int i\)\s*\{\s*return items\[i\];\s*\}", header);
            Assert.DoesNotContain("= value", header);
        }
    }
}
