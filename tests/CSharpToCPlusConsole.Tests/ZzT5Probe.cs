using System.Text;
using CSharpToCPlusLogic;
namespace CSharpToCPlusConsole.Tests
{
    public class ZzT5Probe
    {
        [Fact]
        public void Probe()
        {
            var log = new StringBuilder();
            EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> handler = (s, e) => log.AppendLine("EXC: " + e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + string.Join("\n", new System.Diagnostics.StackTrace(1, true).ToString().Split('\n').Take(6)));
            AppDomain.CurrentDomain.FirstChanceException += handler;
            try
            {
                ConversionPipeline.BeginConversion(true);
                string code = Cleaner.Clean(File.ReadAllText("/tmp/T5/real.cs"), out _, true, false, "", false);
                log.AppendLine(code);
                foreach (FileTypes pass in new[] { FileTypes.Declarations, FileTypes.BaseClasses, FileTypes.Members, FileTypes.UserBaseClassMembers })
                {
                    log.AppendLine("=== " + pass);
                    SourceInfoPass.AcquireSourceInfo(code, pass, SourceInfoPass.IsStatementSnippet(code), "", "");
                }
            }
            finally { AppDomain.CurrentDomain.FirstChanceException -= handler; }
            var reg = CSharpToCPlusLogic.Generators.Enums.MemberRegistry.Instance;
            foreach (string n in new[] { "Shop.Model.IItem", "Shop.Model.Point", "Shop.Model.ItemBase", "Shop.Model.ItemBase.Note", "Shop.Model.ItemBase.Kind", "Shop.Model.Book", "Shop.Model.Box" })
            {
                var t = reg.FindType(n);
                log.AppendLine(n + " => " + (t == null ? "NULL" : t.QualifiedName + " kind=" + t.Kind + " base=" + t.BaseClass?.Name + " ifaces=" + string.Join(",", t.Interfaces.Select(i => i.QualifiedName)) + " tp=" + t.TypeParameterCount + " lock=" + t.UsesLock + " ops=" + t.Operators.Count + " members=" + string.Join(",", t.MemberNames)));
            }
            File.WriteAllText("/tmp/T5/probe2.txt", log.ToString());
        }
    }
}
