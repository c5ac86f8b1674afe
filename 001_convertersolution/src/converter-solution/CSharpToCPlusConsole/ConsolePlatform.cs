using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole
{
    // The services of the console edition.
    public sealed class ConsolePlatform
    {
        public UpdateManager UpdateManager { get; } = new();
    }
}
