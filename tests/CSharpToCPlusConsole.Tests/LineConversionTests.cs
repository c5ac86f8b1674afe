/*
 * Tests the C#-to-C++ conversion in two ways. ConvertFile runs the whole program on one source and
 * reads back the generated header with whitespace collapsed. ConvertMembers feeds one line
 * straight to TypeName.ConvertMemberAccess. Locals and Shape are shared sources that several facts
 * convert again, each fact checking its own slice of the same header.
 */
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
            // The source is written as A.cs inside the run's folder, and the header is expected at
            // out/A.h under that same folder.
            string path = run.Write("A.cs", source);
            var (exitCode, _) = run.Run("", path, Path.Combine(run.Folder, "out"));
            Assert.Equal(0, exitCode);
            // Every whitespace run, line breaks included, becomes one space, so expected text must
            // use single spaces and can never contain "\r\n".
            return Regex.Replace(run.Read("out/A.h"), @"\s+", " ");
        }

        // a member-access line as the main pass hands it to TypeName (g2661: new TypeName(type, C++ type, ...), ConvertMemberAccess)
        private static string ConvertMembers(string typeName, string typeArguments, string line, string variable)
        {
            // The type is built from its C# name and generic arguments alone; the remaining flags
            // and the empty DeclaredType leave it a plain local rather than a field or declared
            // type.
            TypeName type = new(typeName, TypeConversion.GetPrimitiveTypeEquivalent(typeName), typeArguments, "", false, false, false, false, new DeclaredType(), false, false);
            // The first match wins, so the variable must not occur earlier inside another word:
            // for "int n = items.Count;" start is 8 and end is 13, but a variable named "b" would
            // match inside "bool".
            int start = line.IndexOf(variable);
            int end = start + variable.Length;
            // Only a slot for the ref parameter; its value after the call is not checked.
            int unusedIndex = -1;
            TypeName.ConvertMemberAccess(type, ref line, ref start, ref end, null, -1, ref unusedIndex, null, null);
            return line;
        }

        /// <summary>
        /// A verbatim string, so "" is one quote in the converted source.
        /// </summary>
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
        bool late = s.IndexOf(':') > 0;
    }
}
";

        [Fact]
        public void ListLinesBecomeVectorForms()
        {
            // The declaration goes through the whole program; the member calls below go through
            // ConvertMembers without a file.
            Assert.Contains("std::vector<int> items = std::vector<int>();", ConvertFile(Locals));

            Assert.Equal("items.push_back(5);", ConvertMembers("List", "<int>", "items.Add(5);", "items"));
            Assert.Equal("int n = items.size();", ConvertMembers("List", "<int>", "int n = items.Count;", "items"));
            Assert.Equal("int f = items[0];", ConvertMembers("List", "<int>", "int f = items[0];", "items"));
            // RemoveAt takes an offset from begin(), so the index expression is kept as written.
            Assert.Equal("items.erase(items.begin() + 2);", ConvertMembers("List", "<int>", "items.RemoveAt(2);", "items"));
        }

        [Fact]
        public void DictionaryLinesBecomeUnorderedMapForms()
        {
            Assert.Contains("std::unordered_map<std::wstring, int> map = std::unordered_map<std::wstring, int>();", ConvertFile(Locals));

            // Key literals are given already in C++ wide form, since ConvertMembers does only the
            // member-access step.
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
            // an order comparison of a found position is signed, so that "not found" is below position 0
            Assert.Contains("bool late = static_cast<int>(s.find(L':')) > 0;", header);
            // The includes follow from the calls converted above: std::max needs algorithm and
            // std::wcout needs iostream.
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

            // Both ref and out become references, and the params array becomes a vector passed by
            // reference with the & written against the name.
            Assert.Contains("void Run(int& a, int& b, std::vector<int> &rest)", header);
            // A where constraint on an interface becomes a requires clause using
            // std::derived_from, placed after the template head.
            Assert.Contains("template<typename T> requires std::derived_from<T, IComparable<T>> T Find(T value, std::vector<T>& items)", header);
        }

        [Fact]
        public void ClassHeaderInheritsPublicly()
        {
            // A class used as a type argument becomes a shared_ptr, while the base class and
            // interface names stay bare.
            Assert.Contains("class Shape : public Base, public IComparable<std::shared_ptr<Shape>>, public IDisposable {", ConvertFile(Shape));
            // an omitted IDisposable leaves no comma before the interfaces after it
            Assert.Contains("class Sink : public IShape\r\n", ProgramRun.ConvertFile("Sink", "using System;\ninterface IShape { }\nclass Sink : IDisposable, IShape\n{\n    public void Dispose() { }\n}\n", "OmitDisposableInterface=true\n"));
        }

        [Fact]
        public void PropertiesBecomeGetterAndSetter()
        {
            string header = ConvertFile(Shape);

            // The getter is const and its block sits on one line only after collapsing; the field
            // it returns keeps its name.
            Assert.Contains("int getSize() const { return size; }", header);
            Assert.Contains("void setSize(", header);
            Assert.Contains("{ size = value; }", header);
            // No managed-style property declaration is left once the getter and setter are
            // written.
            Assert.DoesNotContain("property ", header);
            // a string auto-property is held by value
            Assert.Contains("std::wstring Name", header);
            Assert.DoesNotContain("std::shared_ptr<std::wstring>", header);
        }

        // g1426._g1045, the late clean-up of each line: enumerator placeholders, Action/Func, Substring
        [Fact]
        public void LateLineCleanupConvertsDelegatesSubstringAndEnumerators()
        {
            // The Func field only has to appear somewhere in the header; it is never used by Run.
            string header = ConvertFile(@"using System;
using System.Collections.Generic;

class A
{
    private Func<int, int> f;

    int Run(Dictionary<string, int> map, string s)
    {
        int total = 0;
        Dictionary<string, int>.Enumerator m = map.GetEnumerator();
        while (m.MoveNext())
        {
            total += m.Current.Value;
        }
        string t = s.Substring(1);
        return total;
    }
}
");

            // Value on a dictionary enumerator's Current becomes the pair's second member, reached
            // through an arrow.
            Assert.Contains("total += m->second;", header);
            Assert.DoesNotContain("TangibleEnumerator", header);
            Assert.Contains("std::function<int(int)>", header);
            // Substring with one argument maps to substr with the same start.
            Assert.Contains("std::wstring t = s.substr(1);", header);
        }

        // g1426._g1444, beside g1454: object, tuples, and the non-generic collections of an imported System.Collections
        [Fact]
        public void ObjectTuplesAndNonGenericCollectionsAreMapped()
        {
            string header = ConvertFile(@"using System;
using System.Collections;

class A
{
    private Tuple<int, string> pair = Tuple.Create(1, ""x"");

    void Run(object tag)
    {
        Queue q = new Queue();
    }
}
");

            Assert.Contains("std::tuple<int, std::wstring> pair = std::make_tuple(1, L\"x\");", header);
            // An object parameter is held as a shared_ptr to Object.
            Assert.Contains("std::shared_ptr<Object> tag", header);
            // The Queue type comes from the imported System.Collections and is written fully
            // qualified inside a shared_ptr.
            Assert.Contains("std::shared_ptr<System::Collections::Queue> q", header);
        }

        // CppConversionHelpers.RemoveRedundantInitializerTypes: "T x = T { ... }" -> "T x = { ... }"
        [Fact]
        public void InitializerTypesAfterTheDeclaredTypeAreDropped()
        {
            string header = ConvertFile(@"using System.Collections.Generic;

class A
{
    private List<int> nums = new List<int> { 1, 2, 3 };

    List<int> Run()
    {
        Dictionary<string, int> map = new Dictionary<string, int>() { { ""a"", 1 } };
        return new List<int> { 4 };
    }
}
");

            // A field initializer whose type repeats the declared type keeps only the braces.
            Assert.Contains("std::vector<int> nums = { 1, 2, 3 };", header);
            Assert.Contains("std::unordered_map<std::wstring, int> map = {{L\"a\", 1}};", header);
            // A return has no declared type before it, so its initializer type stays.
            Assert.Contains("return std::vector<int> { 4 };", header);
        }

        // CSharpToCPlusHelpers.RemoveReadonlyModifier: a readonly struct member is a const member function
        [Fact]
        public void ReadonlyMembersBecomeConstMemberFunctions()
        {
            string header = ConvertFile(@"struct Pt
{
    public int X;

    public readonly int Twice()
    {
        return X * 2;
    }
}
");

            // const follows the parameter list, marking the member function; the next assertion
            // checks it was not put on the return type.
            Assert.Contains("int Twice() const", header);
            Assert.DoesNotContain("const int Twice", header);
        }
    }
}
