/*
 * Converts small C# snippets through ProgramRun.ConvertFile and checks how class-typed values are
 * reached, cast and pattern-tested in the generated header. Four of the five tests put the shared
 * Animals declarations in front of their snippet. Animal and Dog are classes and Pt is a struct,
 * so a test can set a pointer-held class against a value type. The last test turns smart pointers
 * off to check the raw-pointer form.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Class-type variables are held by std::shared_ptr (the default options): their members, casts and 'is' patterns, through Program.Main.
    public class PointerConversionTests
    {
        /// <summary>
        /// Dog derives from Animal, which gives casts and 'is' patterns a real base–derived pair.
        /// Pt is a struct and must stay a value.
        /// </summary>
        private const string Animals = "public class Animal\n{\n    public string Name;\n}\n\npublic class Dog : Animal\n{\n    public void Bark() { }\n}\n\n" +
            "public struct Pt\n{\n    public int X;\n}\n\n";

        /// <summary>
        /// Every snippet passed through here can use Animal, Dog and Pt without declaring them
        /// itself.
        /// </summary>
        private static string Convert(string className, string code) => ProgramRun.ConvertFile(className, Animals + code);

        [Fact]
        public void MembersOfClassTypeVariablesAreReachedThroughTheArrowAndValueTypesKeepTheDot()
        {
            string header = Convert("Zoo",
                "public class Zoo\n{\n    public int F(Dog d, Pt p, string s)\n    {\n        d.Bark();\n        Dog e = d;\n        e.Name = s;\n" +
                "        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();\n        return s.Length + p.X + list.Count;\n    }\n}\n");

            Assert.Contains("d->Bark();", header);
            Assert.Contains("e->Name = s;", header);
            // The struct parameter is passed as Pt&, and its member keeps the dot. The string and
            // the list keep it too, with Length and Count becoming length() and size().
            Assert.Contains("Pt& p", header);
            Assert.Contains("return s.length() + p.X + list.size();", header);

            // a project class named like a library struct (System.Range) is a class all the same
            string ranges = Convert("Ranges", "public class Range\n{\n    public int Low;\n}\n\npublic class Ranges\n{\n    public int F()\n    {\n        Range a = new Range();\n        a.Low = 5;\n        return a.Low;\n    }\n}\n");
            Assert.Contains("std::shared_ptr<Range> a = std::make_shared<Range>();", ranges);
            Assert.Contains("a->Low = 5;", ranges);
        }

        [Fact]
        public void CastsOfClassTypesArePointerCastsAndTheirMembersUseTheArrow()
        {
            string header = Convert("Casts",
                "public class Casts\n{\n    public int H(Animal a, double x)\n    {\n        Dog d = (Dog)a;\n        ((Dog)a).Bark();\n        int n = (int)-Math.Floor(x);\n        return (int)x;\n    }\n}\n");

            // A cast to a class type becomes std::static_pointer_cast. Casts to int stay
            // static_cast, including one over Math.Floor, which maps to std::floor.
            Assert.Contains("std::shared_ptr<Dog> d = std::static_pointer_cast<Dog>(a);", header);
            Assert.Contains("(std::static_pointer_cast<Dog>(a))->Bark();", header);
            Assert.Contains("int n = static_cast<int>(-std::floor(x));", header);
            Assert.Contains("return static_cast<int>(x);", header);
        }

        [Fact]
        public void IsPatternVariableIsDeclaredFromThePointerCastAndTested()
        {
            string header = Convert("Pat",
                "public class Pat\n{\n    public void H(Animal a)\n    {\n        if (a is Dog d)\n        {\n            d.Bark();\n        }\n" +
                "        if (a is Dog e && e.Name != null)\n        {\n            e.Bark();\n        }\n    }\n}\n");

            // Here d is used only inside the block, so the condition is a dynamic_pointer_cast
            // compared with nullptr, and d is declared inside the block from a
            // static_pointer_cast.
            Assert.Matches(@"if \(std::dynamic_pointer_cast<Dog>\(a\) != nullptr\)\s*\{\s*std::shared_ptr<Dog> d = std::static_pointer_cast<Dog>\(a\);\s*d->Bark\(\);", header);
            // e is read in the same condition, so it is declared before the if from
            // dynamic_pointer_cast, and the condition tests it against nullptr.
            Assert.Matches(@"std::shared_ptr<Dog> e = std::dynamic_pointer_cast<Dog>\(a\);\s*if \(e != nullptr && e->Name", header);
        }

        [Fact]
        public void LinqCountCallOfAListIsItsSizeWithOneCall()
        {
            string header = ProgramRun.ConvertFile("Sq",
                "using System.Linq;\nusing System.Collections.Generic;\npublic class Sq\n{\n    public int Run(List<int> list)\n    {\n        int n = list.Count();\n        return n + list.Count;\n    }\n}\n");

            // The LINQ call Count() and the List property Count both become size().
            Assert.Contains("int n = list.size();", header);
            Assert.Contains("return n + list.size();", header);
        }

        [Fact]
        public void MembersOfAClassReturnedAsARawPointerUseTheArrowAndValueTypesKeepTheDot()
        {
            string header = ProgramRun.ConvertFile("Chain", Animals + "public class Chain\n{\n    public Dog Pet;\n    public Pt Spot;\n    public Dog GetPet() { return Pet; }\n" +
                "    public Pt GetSpot() { return Spot; }\n    public int F(Chain c)\n    {\n        c.GetPet().Bark();\n        return c.GetSpot().X;\n    }\n}\n", "UseSmartPointers=false\n");

            // With UseSmartPointers=false in the options, a class-typed call result still takes
            // ->, while GetSpot's struct result keeps the dot.
            Assert.Contains("c->GetPet()->Bark();", header);
            Assert.Contains("return c->GetSpot().X;", header);
        }
    }
}
