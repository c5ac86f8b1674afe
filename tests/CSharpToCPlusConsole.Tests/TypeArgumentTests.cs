/*
 * Each test converts one file through ProgramRun.ConvertFile and checks fragments of the header.
 * Together the tests show which types end up inside std::shared_ptr: classes declared in the file,
 * at any depth of type arguments, and library classes such as StringBuilder. Library structs and
 * enums stay plain values. Number suffixes are dropped or kept depending on the suffix, and text
 * inside string literals is left alone.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Type arguments, library structs and literal suffixes, through the program as a user runs it (smart pointers by default).
    public class TypeArgumentTests
    {
        [Fact]
        public void NestedTypeArgumentsOfAClassTypeAreHeldBySharedPointer()
        {
            string header = ProgramRun.ConvertFile("N", "using System.Collections.Generic;\npublic class Book { }\npublic class Shop\n{\n    public void M()\n    {\n        Dictionary<string, List<Book>> byAuthor = new Dictionary<string, List<Book>>();\n    }\n}\n");

            // Book is wrapped in std::shared_ptr inside the nested type arguments, but the
            // dictionary itself is built as a value, not with std::make_shared.
            Assert.Contains("std::unordered_map<std::wstring, std::vector<std::shared_ptr<Book>>> byAuthor = std::unordered_map<std::wstring, std::vector<std::shared_ptr<Book>>>();", header);
        }

        [Fact]
        public void LibraryStructsAreHeldByValueAndLibraryClassesBySharedPointer()
        {
            string header = ProgramRun.ConvertFile("S", "using System;\nusing System.Text;\npublic class Clock\n{\n    public void M()\n    {\n        Guid g = Guid.NewGuid();\n        TimeSpan t = TimeSpan.FromSeconds(3);\n        StringBuilder sb = new StringBuilder();\n    }\n}\n");

            // Guid and TimeSpan stay plain values, and their static calls are joined with "::".
            Assert.Contains("Guid g = Guid::NewGuid();", header);
            Assert.Contains("TimeSpan t = TimeSpan::FromSeconds(3);", header);
            Assert.Contains("std::shared_ptr<StringBuilder> sb = std::make_shared<StringBuilder>();", header);
            Assert.DoesNotContain("shared_ptr<Guid>", header);
        }

        [Fact]
        public void DecimalLiteralsLoseTheirSuffixOutsideStrings()
        {
            string header = ProgramRun.ConvertFile("D", "public class Price\n{\n    public decimal M(decimal a)\n    {\n        string s = \"5m\";\n        float f = 1.5f;\n        return a * 9.99m + 2M;\n    }\n}\n");

            // The m and M suffixes are dropped in code, the text "5m" inside the string stays, and
            // the f suffix of 1.5f is kept.
            Assert.Contains("return a * 9.99 + 2;", header);
            Assert.Contains("L\"5m\"", header);
            Assert.Contains("1.5f", header);
        }

        [Fact]
        public void LibraryEnumsAreHeldByValue()
        {
            string header = ProgramRun.ConvertFile("E", "using System;\nusing System.IO;\npublic class Paint\n{\n    public void M()\n    {\n        FileAttributes attrs = FileAttributes.Normal;\n        ConsoleColor c = ConsoleColor.Red;\n    }\n}\n");

            // Library enums are declared as values, and their members are written with "::".
            Assert.Contains("FileAttributes attrs = FileAttributes::Normal;", header);
            Assert.Contains("ConsoleColor c = ConsoleColor::Red;", header);
            Assert.DoesNotContain("shared_ptr<ConsoleColor>", header);
        }

        [Fact]
        public void AMemberOfANestedLibraryTypeIsQualifiedThroughItsOuterType()
        {
            string header = ProgramRun.ConvertFile("F", "using System;\npublic class Paths\n{\n    public void M()\n    {\n        var d = Environment.SpecialFolder.Desktop;\n    }\n}\n");

            // The nested enum member is qualified through its outer library type, so every dot of
            // "Environment.SpecialFolder.Desktop" becomes "::".
            Assert.Contains("auto d = Environment::SpecialFolder::Desktop;", header);
        }
    }
}
