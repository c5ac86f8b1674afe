using System.Text.RegularExpressions;
using CSharpToCPlusLogic;
using CSharpToCPlusLogic.Handlers.Symbols;
using Types;

namespace CSharpToCPlusConsole.Tests
{
    // The per-line converters that the main pass (ConverterData) hands each line to.
    public class LineConversionTests
    {
        // the program's .h for one C# file, spacing collapsed
        private static string ConvertFile(string source)
        {
            using ProgramRun run = new();
            string path = run.Write("A.cs", source);
            var (exitCode, _) = run.Run("", path, Path.Combine(run.Folder, "out"));
            Assert.Equal(0, exitCode);
            return Regex.Replace(run.Read("out/A.h"), @"\s+", " ");
        }

        // a member-access line as the main pass hands it to TypeName (g2661: new _g2767(type, C++ type, ...), ConvertMemberAccess)
        private static string ConvertMembers(string typeName, string typeArguments, string line, string variable)
        {
            TypeName type = new(typeName, TypeConversion.GetPrimitiveTypeEquivalent(typeName), typeArguments, "", false, false, false, false, new DeclaredType(), false, false);
            int start = line.IndexOf(variable);
            int end = start + variable.Length;
            int unusedIndex = -1;
            TypeName.ConvertMemberAccess(type, ref line, ref start, ref end, null, -1, ref unusedIndex, null, null);
            return line;
        }

        private const string Locals = @"using System;
using System.Collections.Generic;

class Program
{
    static void Main(string s, int a, int b)
    {
        List<int> items = new List<int>();
        Dictionary<string, int> map = new Dictionary<string, int>();
        if (string.IsNullOrEmpty(s))
            Console.WriteLine(""empty"");
        int m = Math.Max(a, b);
        Console.WriteLine(s);
        int n = s.Length;
    }
}
";

        [Fact]
        public void ListLinesBecomeVectorForms()
        {
            Assert.Contains("std::vector<int> items = std::vector<int>();", ConvertFile(Locals));

            Assert.Equal("items.push_back(5);", ConvertMembers("List", "<int>", "items.Add(5);", "items"));
            Assert.Equal("int n = items.size();", ConvertMembers("List", "<int>", "int n = items.Count;", "items"));
            Assert.Equal("int f = items[0];", ConvertMembers("List", "<int>", "int f = items[0];", "items"));
            Assert.Equal("items.erase(items.begin() + 2);", ConvertMembers("List", "<int>", "items.RemoveAt(2);", "items"));
        }

        [Fact]
        public void DictionaryLinesBecomeUnorderedMapForms()
        {
            Assert.Contains("std::unordered_map<std::wstring, int> map = std::unordered_map<std::wstring, int>();", ConvertFile(Locals));

            Assert.Equal("bool b = map.contains(L\"k\");", ConvertMembers("Dictionary", "<string, int>", "bool b = map.ContainsKey(L\"k\");", "map"));
            Assert.Equal("map.emplace(L\"a\", 1);", ConvertMembers("Dictionary", "<string, int>", "map.Add(L\"a\", 1);", "map"));
            Assert.Equal("int c = map.size();", ConvertMembers("Dictionary", "<string, int>", "int c = map.Count;", "map"));
        }

        [Fact]
        public void LibraryCallsBecomeTheirCppForms()
        {
            string header = ConvertFile(Locals);

            Assert.Contains("if (s.empty())", header);
            Assert.Contains("std::wcout << L\"empty\" << std::endl;", header);
            Assert.Contains("int m = std::max(a, b);", header);
            // a typed local in call parentheses: its members convert and the conversion ends
            Assert.Contains("std::wcout << s << std::endl;", header);
            Assert.Contains("int n = s.length();", header);
            Assert.Contains("#include <algorithm>", header);
            Assert.Contains("#include <iostream>", header);
        }

        private const string Shape = @"using System;
using System.Collections.Generic;

namespace Demo
{
    public class Shape : Base, IComparable<Shape>, IDisposable
    {
        private int size;

        public int Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public string Name { get; set; }

        public void Run(ref int a, out int b, params int[] rest)
        {
            b = a;
        }

        public T Find<T>(T value, List<T> items) where T : IComparable<T>
        {
            return value;
        }

        public int CompareTo(Shape other)
        {
            return 0;
        }

        public void Dispose()
        {
        }
    }
}
";

        [Fact]
        public void MethodHeadersBecomeCppDeclarations()
        {
            string header = ConvertFile(Shape);

            Assert.Contains("void Run(int& a, int& b, std::vector<int> &rest)", header);
            Assert.Contains("template<typename T> requires std::derived_from<T, IComparable<T>> T Find(T value, std::vector<T>& items)", header);
        }

        [Fact]
        public void ClassHeaderInheritsPublicly()
        {
            Assert.Contains("class Shape : public Base, public IComparable<std::shared_ptr<Shape>>, public IDisposable {", ConvertFile(Shape));
        }

        [Fact]
        public void PropertiesBecomeGetterAndSetter()
        {
            string header = ConvertFile(Shape);

            Assert.Contains("int getSize() const { return size; }", header);
            Assert.Contains("void setSize(", header);
            Assert.Contains("{ size = value; }", header);
            Assert.DoesNotContain("property ", header);
            // a string auto-property is held by value
            Assert.Contains("std::wstring Name", header);
            Assert.DoesNotContain("std::shared_ptr<std::wstring>", header);
        }
    }
}
